using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The part Unity plays at start: the folders, the scenes (objects, components and wired fields),
/// the frames, and the user's clicks and typing, given as commands.
/// </summary>
public class Player
{
    /// <summary>
    /// The outer index is the build index. Order inside a row matters: BuildScene casts the first
    /// script of scene 1 to AppController and the second of scene 2 to Example.
    /// </summary>
    static readonly Type[][] SceneScripts =
    {
        new[] { typeof(login) },
        new[] { typeof(AppController), typeof(JsonToSqlite), typeof(PrintingManager), typeof(productAddView), typeof(ProductListView),
                typeof(AdminProductListView), typeof(patientAddScript), typeof(PatientListView), typeof(SalesViewScript), typeof(SupplierListView) },
        new[] { typeof(jsonReadWrite), typeof(Example), typeof(DropdownSample), typeof(Test_FileIOUtility) },
    };

    // AppController's view fields and the views they open.
    static readonly Dictionary<string, Type> Views = new Dictionary<string, Type>
    {
        ["productAddView"] = typeof(productAddView), ["productListView"] = typeof(ProductListView),
        ["AdminproductListView"] = typeof(AdminProductListView), ["patientAddDetailsView"] = typeof(patientAddScript),
        ["patientListDetailView"] = typeof(PatientListView), ["salesView"] = typeof(SalesViewScript),
        ["SupplierListView"] = typeof(SupplierListView),
    };

    const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    /// <summary>
    /// Static and replaced at each scene build, so Script only finds the scripts of the scene built
    /// last.
    /// </summary>
    static List<MonoBehaviour> scripts = new List<MonoBehaviour>();

    public bool Quit { get; private set; }

    public Player(string dir)
    {
        // Resolved once, so a relative DIR is taken from the working directory at start.
        string root = Path.GetFullPath(dir);
        Application.dataPath = Path.Combine(root, "Data");
        Application.persistentDataPath = Path.Combine(root, "Persistent");
        Application.temporaryCachePath = Path.Combine(root, "Temp");
        // Each shipped file missing from Data is copied in; one already there is kept.
        foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Assets"), "*", SearchOption.AllDirectories))
        {
            string target = Path.Combine(Application.dataPath, Path.GetRelativePath(Path.Combine(AppContext.BaseDirectory, "Assets"), file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            // Existing files are kept, so data the app changed under Data survives a restart.
            if (!File.Exists(target))
                File.Copy(file, target);
        }
        Directory.CreateDirectory(Application.persistentDataPath);
        Directory.CreateDirectory(Application.temporaryCachePath);
        // Clears the objects and state of an earlier Player before the new scenes are registered.
        Engine.Reset();
        for (int i = 0; i < SceneScripts.Length; i++)
        {
            // A copy per pass; otherwise the lambdas would share i and all see
            // SceneScripts.Length, which is out of range.
            int index = i;
            Engine.Scenes[i] = () => BuildScene(index);
        }
    }

    /// <summary>Loads build index 0, as the player does at launch.</summary>
    public void Start()
    {
        Engine.LoadScene(0);
        // LoadScene runs only Awake and OnEnable; Start and the first Update need frames.
        RunPendingFrames();
    }

    static void RunPendingFrames()
    {
        while (Engine.Pending)
            Engine.RunFrame();
    }

    static void BuildScene(int index)
    {
        scripts = SceneScripts[index].Select(t => (MonoBehaviour)new GameObject(t.Name).AddComponent(t)).ToList();
        if (index == 1)
        {
            var app = (AppController)scripts[0];
            foreach (var view in Views)
            {
                // First throws unless every Views type is in scene 1's row. For a key that is not
                // a public AppController field, GetField gives null and the call below throws.
                GameObject viewObject = scripts.First(s => s.GetType() == view.Value).gameObject;
                // Made inactive before Awake runs at the end of LoadScene, so a view gets Awake
                // and OnEnable only when it is activated.
                viewObject.SetActive(false);
                typeof(AppController).GetField(view.Key).SetValue(app, viewObject);
            }
            // Set before Wire, which fills only null fields, so this stays a plain inactive
            // object.
            app.SecurityKeyScreen = new GameObject("SecurityKeyScreen");
            app.SecurityKeyScreen.SetActive(false);
        }
        // Runs after the view fields are set, so Wire does not replace them with generic elements.
        foreach (MonoBehaviour script in scripts)
            Wire(script);
        if (index == 2)
        {
            // Runs after Wire, which gave AgedropDown its Label caption.
            var example = (Example)scripts[1];
            example.dropDownText0 = example.AgedropDown.captionText;
        }
    }

    // Every public or [SerializeField] field the scene file would fill and that is still empty. A
    // list's content (a field named ...Content) starts with no rows.
    static void Wire(MonoBehaviour script)
    {
        // Stops before MonoBehaviour, so engine fields are never filled. DeclaredOnly reaches each
        // class's own private fields once.
        for (Type t = script.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (FieldInfo field in t.GetFields(InstanceFields | BindingFlags.DeclaredOnly))
            {
                if (!field.IsPublic && !field.IsDefined(typeof(SerializeField)))
                    continue;
                object value = field.GetValue(script);
                // The cast uses Object's ==, so a destroyed object counts as empty. An empty list
                // of GameObjects gets ten rows, named the field name plus 0 to 9.
                if (field.FieldType == typeof(GameObject) && (GameObject)value == null)
                    field.SetValue(script, field.Name.EndsWith("Content") ? new GameObject(field.Name) : Element(field.Name));
                else if (typeof(Component).IsAssignableFrom(field.FieldType) && (Component)value == null)
                    field.SetValue(script, Control(field.Name, field.FieldType));
                else if (value is List<GameObject> list && list.Count == 0)
                    list.AddRange(Enumerable.Range(0, 10).Select(i => new GameObject(field.Name + i)));
                else if (field.FieldType == typeof(string) && value == null)
                    field.SetValue(script, "");
            }
    }

    // An input, text, button, image or dropdown; a dropdown with its caption label as a child.
    static Component Control(string name, Type type)
    {
        // Creates the field's declared type, so that type must be a concrete component with a
        // parameterless constructor.
        var control = new GameObject(name).AddComponent(type);
        if (control is TMP_Dropdown dropdown)
        {
            var label = new GameObject("Label");
            label.transform.parent = dropdown.transform;
            dropdown.captionText = label.AddComponent<TMP_Text>();
        }
        return control;
    }

    // A generic element: 26 children, each with 4 children, each of those with 1 more, every one
    // with a TMP_Text, TMP_InputField, Image and Button; enough for every child index the scripts read.
    static GameObject Element(string name, int depth = 0)
    {
        var element = new GameObject(name);
        if (depth > 0)
        {
            element.AddComponent<TMP_Text>();
            element.AddComponent<TMP_InputField>();
            element.AddComponent<Image>();
            element.AddComponent<Button>();
        }
        // For example, one element has 26 children, 104 grandchildren and 104 below those: 234
        // objects. The top object has only its Transform.
        int children = depth == 0 ? 26 : depth == 1 ? 4 : depth == 2 ? 1 : 0;
        for (int i = 0; i < children; i++)
            Element(i.ToString(), depth + 1).transform.parent = element.transform;
        return element;
    }

    /// <summary>Runs one command line; returns what it prints, or null.</summary>
    public string Execute(string line)
    {
        // Two parts at most: the command word and everything after it, spaces included.
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return null;
        string rest = words.Length > 1 ? words[1] : "";
        // The target holds no spaces and the value is the rest, so "set A.b hello world" sets
        // "hello world".
        string[] targetAndValue = rest.Split(' ', 2);
        string output = null;
        try
        {
            switch (words[0])
            {
                case "scene":
                    // Goes through SceneManager, so the load waits for the end of the RunFrame
                    // below, like the app's own loads.
                    UnityEngine.SceneManagement.SceneManager.LoadScene(int.Parse(rest));
                    break;
                case "set":
                    Set(targetAndValue[0], targetAndValue.Length > 1 ? targetAndValue[1] : "");
                    break;
                case "click":
                    Click(targetAndValue[0], targetAndValue.Length > 1 ? targetAndValue[1] : "");
                    break;
                case "press":
                    ((GameObject)Resolve(rest, out _)).GetComponent<Button>().onClick.Invoke();
                    break;
                case "show":
                    output = Show(rest);
                    break;
                case "rows":
                    output = Rows((GameObject)Resolve(rest, out _));
                    break;
                case "key":
                    Engine.RunFrame(Enum.Parse<KeyCode>(rest));
                    break;
                case "wait":
                    // Polls every 10 ms, running one frame each time, until no coroutine waits on
                    // an AsyncOperation.
                    while (Engine.WaitingForWeb)
                    {
                        Thread.Sleep(10);
                        Engine.RunFrame();
                    }
                    break;
                case "quit":
                    Quit = true;
                    // Returns before any frame runs.
                    return null;
                default:
                    throw new ArgumentException("unknown command: " + words[0]);
            }
        }
        catch (Exception e)
        {
            // A failed command is reported, and the frames below still run.
            Engine.Report(e);
        }
        // Frames go on between two actions of the user: at least one, then until nothing is pending.
        Engine.RunFrame();
        RunPendingFrames();
        // Also set when a script called Application.Quit; once true, it stays true.
        Quit |= Engine.QuitRequested;
        return output;
    }

    /// <summary>
    /// b != null uses Object's ==, which skips destroyed scripts; the first script with that type
    /// name wins.
    /// </summary>
    static MonoBehaviour Script(string name) =>
        scripts.FirstOrDefault(b => b != null && b.GetType().Name == name)
        ?? throw new ArgumentException("no script " + name + " in this scene");

    /// <summary>What TARGET names: a field's value, a list element or a child.</summary>
    public static object Resolve(string target) => Resolve(target, out _);

    // Script.field[/index...]: the field's value, then a list element or child by each index.
    static object Resolve(string target, out bool indexed)
    {
        // For example, PatientListView.content/3/0 is child 0 of child 3 of that field's object.
        string[] parts = target.Split('/');
        string[] names = parts[0].Split('.');
        MonoBehaviour script = Script(names[0]);
        FieldInfo field = null;
        for (Type t = script.GetType(); field == null && t != null; t = t.BaseType)
            field = t.GetField(names[1], InstanceFields | BindingFlags.DeclaredOnly);
        // A field that holds null also fails here, as "no field".
        object value = field?.GetValue(script) ?? throw new ArgumentException("no field " + parts[0]);
        indexed = false;
        foreach (string part in parts.Skip(1))
        {
            int i = int.Parse(part);
            if (value is IList list)
                value = list[i];
            else
            {
                // indexed turns true only on a child step, not a list step. Show uses it to tell
                // an object from a row cell.
                value = (value is Component c ? c.transform : ((GameObject)value).transform).GetChild(i).gameObject;
                indexed = true;
            }
        }
        return value;
    }

    static void Set(string target, string text)
    {
        object value = Resolve(target, out _);
        if (value is GameObject go)
            value = (object)go.GetComponentInChildren<TMP_InputField>() ?? go.GetComponentInChildren<TMP_Text>();
        switch (value)
        {
            case TMP_InputField input: input.text = text; break;
            case TMP_Text label: label.text = text; break;
            case InputField input: input.text = text; break;
            case TMP_Dropdown dropdown: dropdown.value = int.Parse(text); break;
            default:
                // Any other value sets the field itself, so TARGET must be Script.field.
                // Convert.ChangeType turns "5" into an int and throws for types it cannot convert
                // to.
                string[] names = target.Split('.');
                MonoBehaviour script = Script(names[0]);
                FieldInfo field = script.GetType().GetField(names[1], InstanceFields);
                field.SetValue(script, Convert.ChangeType(text, field.FieldType));
                break;
        }
    }

    static void Click(string target, string args)
    {
        string[] names = target.Split('.');
        MonoBehaviour script = Script(names[0]);
        string[] words = args.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Only public methods, picked by name and argument count. Arguments are single words,
        // converted to the parameter types.
        MethodInfo method = script.GetType().GetMethods()
            .First(m => m.Name == names[1] && m.GetParameters().Length == words.Length);
        object[] values = method.GetParameters().Select((p, i) => Convert.ChangeType(words[i], p.ParameterType)).ToArray();
        method.Invoke(script, values);
    }

    static string Show(string target)
    {
        object value = Resolve(target, out bool indexed);
        if (value is GameObject go)
        {
            // A field's object or a list element shows its state. A child shows its first
            // TMP_Text, or an empty line when it has none.
            if (!indexed)
                return go.activeSelf ? "active" : "inactive";
            value = go.GetComponentInChildren<TMP_Text>();
        }
        switch (value)
        {
            case TMP_InputField input: return input.text;
            case TMP_Text label: return label.text;
            case InputField input: return input.text;
            case TMP_Dropdown dropdown: return dropdown.value.ToString();
            default: return Convert.ToString(value);
        }
    }

    // One line a child: its index, active or inactive, and child=text for each of its children
    // that shows a text (the first non-empty TMP_Text in that child).
    static string Rows(GameObject list)
    {
        var lines = new List<string>();
        for (int i = 0; i < list.transform.childCount; i++)
        {
            Transform row = list.transform.GetChild(i);
            // For example, "3 active 0=Paracetamol 2=12" means row 3 is active and its children 0
            // and 2 show texts.
            var line = new StringBuilder(i + (row.gameObject.activeSelf ? " active" : " inactive"));
            for (int k = 0; k < row.childCount; k++)
            {
                string text = FirstText(row.GetChild(k));
                // Children without text are left out, so the numbers may skip.
                if (text != "")
                    line.Append(' ').Append(k).Append('=').Append(text);
            }
            lines.Add(line.ToString());
        }
        return string.Join(Environment.NewLine, lines);
    }

    static string FirstText(Transform t)
    {
        // The object's own text comes first, then its children depth first, until one is
        // non-empty.
        string text = t.GetComponent<TMP_Text>()?.text ?? "";
        for (int i = 0; text == "" && i < t.childCount; i++)
            text = FirstText(t.GetChild(i));
        return text;
    }
}
