// Stand-in for Unity's UI package (UnityEngine.UI) and the pointer event it clicks with
// (UnityEngine.EventSystems): texts, images and toggles, with toggle groups, as the game uses them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = new Color(1, 1, 1);
    }

    public class Image : Behaviour { }

    public class RawImage : Behaviour
    {
        public Texture texture;
    }

    public class ToggleGroup : Behaviour
    {
        public bool allowSwitchOff;
        internal readonly List<Toggle> m_toggles = new List<Toggle>();

        public IEnumerable<Toggle> ActiveToggles() { return m_toggles.Where(t => t.isOn); }
    }

    public class Toggle : Behaviour
    {
        public class ToggleEvent
        {
            private readonly List<Action<bool>> m_listeners = new List<Action<bool>>();
            public void AddListener(Action<bool> p_listener) { m_listeners.Add(p_listener); }
            public void Invoke(bool p_value) { m_listeners.ForEach(l => l(p_value)); }
        }

        public readonly ToggleEvent onValueChanged = new ToggleEvent();
        private ToggleGroup m_group;
        private bool m_isOn;

        public ToggleGroup group
        {
            get { return m_group; }
            set
            {
                m_group?.m_toggles.Remove(this);
                m_group = value;
                m_group?.m_toggles.Add(this);
            }
        }

        // Turning one on turns the others of its group off; each change is reported.
        public bool isOn
        {
            get { return m_isOn; }
            set
            {
                if (m_isOn == value) return;
                m_isOn = value;
                if (value && m_group) foreach (Toggle _other in m_group.ActiveToggles().Where(t => t != this).ToArray()) _other.isOn = false;
                onValueChanged.Invoke(value);
            }
        }

        // A click flips it, unless it is disabled, or on in a group that keeps one on.
        public void OnPointerClick(PointerEventData p_eventData)
        {
            if (!enabled || m_isOn && m_group && !m_group.allowSwitchOff) return;
            isOn = !isOn;
        }
    }
}
