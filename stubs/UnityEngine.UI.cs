// Stand-in for Unity's UI controls (UnityEngine.UI) and events (UnityEngine.Events), not Unity's
// own: the values the scripts set and read, and the wiring a scene gives its controls. Setting a
// value from code runs its onValueChanged when the value changes, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> _calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { _calls.Add(call); }
        public void RemoveListener(UnityAction call) { _calls.Remove(call); }
        public void RemoveAllListeners() { _calls.Clear(); }
        public void Invoke() { foreach (UnityAction call in _calls.ToArray()) call(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> _calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { _calls.Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in _calls.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
        public bool resizeTextForBestFit;
        public HorizontalWrapMode horizontalOverflow;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        internal override Component CloneFor(GameObject owner)
        {
            Button b = (Button)base.CloneFor(owner);
            b.onClick = new ButtonClickedEvent();
            return b;
        }
    }

    public class Toggle : Selectable
    {
        bool _isOn = true;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        public bool isOn
        {
            get { return _isOn; }
            set { if (_isOn != value) { _isOn = value; onValueChanged.Invoke(value); } }
        }
    }

    public class Slider : Selectable
    {
        float _value;
        public float maxValue = 1;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        public float value
        {
            get { return _value; }
            set
            {
                float v = Math.Max(0, Math.Min(maxValue, value));
                if (_value != v) { _value = v; onValueChanged.Invoke(v); }
            }
        }
    }

    public class Dropdown : Selectable
    {
        int _value;
        public readonly List<string> options = new List<string>();
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();
        public int value
        {
            get { return _value; }
            set
            {
                int v = Math.Max(0, Math.Min(options.Count - 1, value));
                if (_value != v) { _value = v; onValueChanged.Invoke(v); }
            }
        }
        /// <summary>
        /// ClearOptions here only empties the list and keeps the current value, whereas Unity's
        /// ClearOptions also sets the value back to 0 and refreshes the shown caption.
        /// </summary>
        public void ClearOptions() { options.Clear(); }
        public void AddOptions(List<string> list) { options.AddRange(list); }
    }

    public class InputField : Selectable
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    /// <summary>Loads a scene at the start of the next frame; the host hears it through Host.BuildScene.</summary>
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { Host.RequestScene(sceneBuildIndex); }
        public static Scene GetActiveScene() { return new Scene { buildIndex = Host.sceneIndex }; }
    }
}
