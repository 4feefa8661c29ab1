// Stand-in for the Unity engine's core services: Application paths, PlayerPrefs, Debug (to Player.log),
// JsonUtility (handed on to Newtonsoft.Json), Resources, Input and the small value types.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// These paths have setters, unlike Unity's Application paths, which are read-only.
        /// </summary>
        public static string dataPath { get; set; }
        public static string persistentDataPath { get; set; }
        public static string temporaryCachePath { get; set; }
        public static string streamingAssetsPath => dataPath + "/StreamingAssets";
        /// <summary>
        /// This only sets the Engine.QuitRequested flag and nothing shuts down here, whereas
        /// Unity's Application.Quit closes the player.
        /// </summary>
        public static void Quit() => Engine.QuitRequested = true;
    }

    /// <summary>Kept in PlayerPrefs.json under persistentDataPath, saved on every change.</summary>
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, string> Strings = new Dictionary<string, string>();
            public Dictionary<string, int> Ints = new Dictionary<string, int>();
        }

        static Store store;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Store Prefs
        {
            get
            {
                if (store == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    store = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(FilePath)) : new Store();
                }
                return store;
            }
        }

        /// <summary>
        /// Every SetString, SetInt and DeleteAll calls this, so each change is written to disk at
        /// once; Unity keeps changes in memory until PlayerPrefs.Save or a normal quit, and this
        /// stub has no public Save.
        /// </summary>
        static void Save() => File.WriteAllText(FilePath, JsonConvert.SerializeObject(Prefs, Formatting.Indented));

        public static string GetString(string key) => Prefs.Strings.TryGetValue(key, out string v) ? v : "";
        public static int GetInt(string key) => Prefs.Ints.TryGetValue(key, out int v) ? v : 0;

        public static void SetString(string key, string value)
        {
            Prefs.Strings[key] = value;
            Save();
        }

        public static void SetInt(string key, int value)
        {
            Prefs.Ints[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            store = new Store();
            Save();
        }
    }

    /// <summary>Writes to Player.log under persistentDataPath, as a built player does.</summary>
    public static class Debug
    {
        /// <summary>
        /// This only appends the level prefix and the message to Player.log, with no stack trace
        /// such as Unity adds and nothing shown on a console.
        /// </summary>
        static void Write(string level, object message) =>
            File.AppendAllText(Path.Combine(Application.persistentDataPath, "Player.log"), level + message + Environment.NewLine);

        public static void Log(object message) => Write("", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogException(Exception exception) => Write("Exception: ", exception);
    }

    /// <summary>The public fields of [Serializable] classes.</summary>
    public static class JsonUtility
    {
        class UnityLike : DefaultContractResolver
        {
            // Like Unity, a class without a parameterless constructor is read without calling one.
            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract contract = base.CreateObjectContract(objectType);
                if (objectType.GetConstructor(Type.EmptyTypes) == null && !objectType.IsValueType)
                {
                    contract.OverrideCreator = null;
                    contract.CreatorParameters.Clear();
                    contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
                }
                return contract;
            }
        }

        /// <summary>
        /// Newtonsoft's default resolver also writes public properties and does not know this
        /// SerializeField attribute, so private fields marked with it are skipped; Unity's
        /// JsonUtility handles fields only, public ones or ones marked SerializeField.
        /// </summary>
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new UnityLike() };

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint) =>
            JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);

        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);
    }

    public class Sprite : Object { }

    /// <summary>
    /// Load only checks that a .png exists under dataPath/Resources and returns a new T that holds
    /// no image data, with the path as its name; Unity loads the actual asset, of any supported
    /// type.
    /// </summary>
    public static class Resources
    {
        /// <summary>The file Application.dataPath/Resources/name.png as a Sprite, null when absent.</summary>
        public static T Load<T>(string path) where T : Object, new() =>
            File.Exists(Path.Combine(Application.dataPath, "Resources", path + ".png")) ? new T { name = path } : null;
    }

    public enum KeyCode { Tab, Return, UpArrow, DownArrow, RightArrow, LeftArrow }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Mathf
    {
        public static float Min(float a, float b) => Math.Min(a, b);
        public static float Max(float a, float b) => Math.Max(a, b);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Vector4
    {
        public float x, y, z, w;
        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red => new Color(1f, 0f, 0f);
        public static Color white => new Color(1f, 1f, 1f);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>At the end of the frame the scene is destroyed and build index sceneBuildIndex built.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestScene(sceneBuildIndex);

        /// <summary>As LoadScene: the stand-in builds a scene within the frame, so the load is done at once.</summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            Engine.RequestScene(sceneBuildIndex);
            return new AsyncOperation();
        }
    }
}
