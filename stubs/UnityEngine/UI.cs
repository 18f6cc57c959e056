// Stand-in for the Unity engine's UI (UnityEngine.UI), events (UnityEngine.Events) and the
// UnityScript Array: plain components holding the values the game scripts read and write.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        /// <summary>Calls saved with the scene (target, method, fixed argument or the event's own value).</summary>
        protected List<(object target, string method, object[] args)> persistent = new List<(object, string, object[])>();
        public void AddPersistentListener(object target, string method, params object[] args) { persistent.Add((target, method, args)); }
        public int GetPersistentEventCount() { return persistent.Count; }
        internal UnityEventBase CloneWith(Func<object, object> remap)
        {
            var c = (UnityEventBase)MemberwiseClone();
            c.persistent = persistent.Select(p => (remap(p.target), p.method, p.args)).ToList();
            c.ResetRuntime();
            return c;
        }
        protected abstract void ResetRuntime();
        protected void InvokePersistent(object dynamicArg, bool hasDynamic)
        {
            foreach (var p in persistent.ToList())
            {
                if (p.target is Object o && o == null) continue;
                object[] args = p.args != null && p.args.Length > 0 ? p.args : hasDynamic ? new[] { dynamicArg } : new object[0];
                MethodInfo m = p.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == p.method && x.GetParameters().Length == args.Length);
                if (m == null && hasDynamic && args.Length == 1) { args = new object[0]; m = p.target.GetType().GetMethod(p.method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null); }
                if (m == null) { Debug.LogError("Missing method " + p.method + " on " + p.target); continue; }
                var call = p.target;
                Engine.Guard(() => m.Invoke(call, args));
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveListener(UnityAction call) { calls.Remove(call); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke()
        {
            InvokePersistent(null, false);
            foreach (UnityAction c in calls.ToList()) Engine.Guard(() => c());
        }
        protected override void ResetRuntime() { calls = new List<UnityAction>(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke(T0 arg)
        {
            InvokePersistent(arg, true);
            foreach (UnityAction<T0> c in calls.ToList()) Engine.Guard(() => c(arg));
        }
        protected override void ResetRuntime() { calls = new List<UnityAction<T0>>(); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour { public Color color = Color.white; }
    public class Text : Graphic { public string text = ""; }
    public class Image : Graphic { public Sprite sprite; }
    public class Selectable : Behaviour { public bool interactable = true; }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        /// <summary>What a click does: runs onClick when the button can be used.</summary>
        public void Press() { if (interactable && isActiveAndEnabled) onClick.Invoke(); }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        /// <summary>
        /// minValue and maxValue are plain fields in this stub, so changing them later leaves value
        /// as it was; Unity's Slider re-clamps the current value in their setters.
        /// </summary>
        public float minValue = 0, maxValue = 1;
        /// <summary>
        /// wholeNumbers is also a plain field here, while Unity's setter rounds the current value
        /// again when it changes.
        /// </summary>
        public bool wholeNumbers;
        [SerializeField] float m_Value;
        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (wholeNumbers) v = (float)Math.Round(v);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool m_IsOn = true;
        public bool isOn
        {
            get { return m_IsOn; }
            set { if (value == m_IsOn) return; m_IsOn = value; onValueChanged.Invoke(value); }
        }
    }

    public class ScrollRect : Behaviour { public RectTransform content; }
}

namespace UnityScript.Lang
{
    /// <summary>The growable list of UnityScript, as NetworkGravity uses it.</summary>
    public class Array : System.Collections.ArrayList
    {
        public void Push(object value) { Add(value); }
        public System.Array ToBuiltin(Type type) { return ToArray(type); }
    }
}
