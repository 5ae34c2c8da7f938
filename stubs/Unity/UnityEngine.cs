// Stand-in for the Unity engine, which is not rebuilt here: only the members this program calls.
// Nothing is drawn; objects live as plain C# objects.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEditor;

namespace UnityEngine
{
    public class Object
    {
        static int lastInstanceID;
        readonly int instanceID = ++lastInstanceID;

        public int GetInstanceID() => instanceID;

        // A prefab is copied by building it again from its asset.
        public static GameObject Instantiate(GameObject original) => AssetDatabase.LoadAssetAtPath<GameObject>(original.assetPath);

        /// <summary>
        /// Unity destroys the object, and it then compares equal to null; this stub only
        /// deactivates a GameObject and does nothing to any other Object.
        /// </summary>
        public static void Destroy(Object obj) => (obj as GameObject)?.SetActive(false);
    }

    public class GameObject : Object
    {
        internal string assetPath;
        internal readonly List<Component> components = new List<Component>();

        public bool activeSelf { get; private set; } = true;

        /// <summary>
        /// Unity also runs OnEnable or OnDisable on the object's components and changes what is
        /// active under it; this stub only sets the flag.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        // As in Unity, the new component's Awake runs at once.
        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            type.GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public struct Color
    {
        public float r, g, b, a;
        public static Color white => new Color { r = 1f, g = 1f, b = 1f, a = 1f };
        public static Color yellow => new Color { r = 1f, g = 0.92f, b = 0.016f, a = 1f };
    }

    public static class Debug
    {
        /// <summary>
        /// Unity writes to its own console and log file; this stub writes the message to standard
        /// output.
        /// </summary>
        public static void Log(object message) => Console.WriteLine(message);
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase<TAction> where TAction : Delegate
    {
        protected TAction calls;

        public void AddListener(TAction call) => calls = (TAction)Delegate.Combine(calls, call);

        public void RemoveAllListeners() => calls = null;
    }

    public class UnityEvent : UnityEventBase<UnityAction>
    {
        public void Invoke() => calls?.Invoke();
    }

    public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
    {
        public void Invoke(T0 arg0) => calls?.Invoke(arg0);
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class ToggleGroup : MonoBehaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();
    }

    public class Toggle : MonoBehaviour
    {
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        ToggleGroup m_Group;
        bool m_IsOn;

        public ToggleGroup group
        {
            get => m_Group;
            set
            {
                m_Group?.toggles.Remove(this);
                m_Group = value;
                m_Group?.toggles.Add(this);
            }
        }

        // Fires onValueChanged only on a change; turning on first turns off the group's others.
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value)
                    return;
                if (value)
                    m_Group?.toggles.FindAll(other => other != this).ForEach(other => other.isOn = false);
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text = "";
        public UnityEngine.Color color = UnityEngine.Color.white;
    }
}
