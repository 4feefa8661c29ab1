// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events) and TextMesh Pro (TMPro): the state the
// scripts read and write, and the events they listen to. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
                call();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray())
                call(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;

        // Marks the mesh for rebuilding; there is no renderer here to rebuild it.
        public virtual void SetVerticesDirty() { }
    }

    public class Image : Graphic { }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class InputField : Behaviour
    {
        public string text { get; set; } = "";
    }
}

namespace TMPro
{
    using UnityEngine;
    using UnityEngine.Events;

    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text { get; set; } = "";
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : Behaviour
    {
        public enum ContentType { Standard }

        static TMP_InputField focused;

        public string text { get; set; } = "";
        public ContentType contentType { get; set; }
        public bool isFocused => focused == this;
        public void ActivateInputField() => focused = this;
    }

    public class TMP_Dropdown : Behaviour
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) => this.text = text;
        }

        public class DropdownEvent : UnityEvent<int> { }

        int selected;
        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();

        /// <summary>The label that shows the chosen option.</summary>
        public TMP_Text captionText;

        public int value
        {
            get => selected;
            set
            {
                // Unlike TMP_Dropdown, which ignores a set while there are no options and clamps
                // the value to the option range, this stub stores any number and still raises
                // onValueChanged.
                if (selected == value)
                    return;
                selected = value;
                RefreshShownValue();
                onValueChanged.Invoke(value);
            }
        }

        public void ClearOptions()
        {
            options.Clear();
            RefreshShownValue();
        }

        public void AddOptions(List<string> newOptions)
        {
            newOptions.ForEach(o => options.Add(new OptionData(o)));
            RefreshShownValue();
        }

        void RefreshShownValue()
        {
            if (captionText != null)
                captionText.text = selected >= 0 && selected < options.Count ? options[selected].text : "";
        }
    }
}

// Namespaces the scripts import and take nothing from.
namespace UnityEngine.EventSystems
{
    class EventSystem { }
}

namespace UnityEngine.Audio
{
    class AudioMixer { }
}
