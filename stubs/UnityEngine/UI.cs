// Stand-in for Unity's UI and TextMeshPro components: each keeps its values, nothing is drawn.
// Written from how the game's scripts call them. Not Unity's or TextMeshPro's code.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    /// <summary>A control's change event: the scene wires its listeners, as Unity's Inspector does.</summary>
    public class UnityEvent<T>
    {
        Action<T> listeners;

        public void AddListener(Action<T> call) => listeners += call;

        public void Invoke(T value) => listeners?.Invoke(value);
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        float fill = 1f;
        public Color color = Color.white;

        /// <summary>Kept between 0 and 1.</summary>
        public float fillAmount
        {
            get => fill;
            set => fill = Mathf.Clamp(value, 0, 1);
        }
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    /// <summary>Setting isOn to a new value raises onValueChanged.</summary>
    public class Toggle : Behaviour
    {
        bool on;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    /// <summary>Setting value to a new index raises onValueChanged.</summary>
    public class Dropdown : Behaviour
    {
        public List<OptionData> options = new List<OptionData>();
        int index;
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();

        public int value
        {
            get => index;
            set
            {
                if (index == value) return;
                index = value;
                onValueChanged.Invoke(value);
            }
        }

        public void RefreshShownValue() { }

        public class OptionData
        {
            public string text;
        }
    }
}

namespace TMPro
{
    using UnityEngine;

    public class TextMeshPro : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class TextMeshProUGUI : Behaviour
    {
        public string text = "";
    }

    public class TMP_Dropdown : Behaviour
    {
        public int value;
    }

    public abstract class TMP_InputValidator : ScriptableObject
    {
        public abstract char Validate(ref string text, ref int pos, char ch);
    }
}
