// Stand-in for the Unity engine: its object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, RectTransform). Only what the project and its host call; 2D only:
// rotation is about z, and parents neither rotate nor scale their children.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// Object has no == overload in this stub, so a destroyed object does not equal null as it
        /// does in Unity; code has to test this flag.
        /// </summary>
        internal bool destroyed;

        public virtual string name { get; set; }

        public static void Destroy(Object obj, float t = 0)
        {
            PlayerLoop.destroys.Add((obj, Time.time + t));
        }

        public static Object FindObjectOfType(Type type)
        {
            // Inactive objects are searched too, unlike Unity's FindObjectOfType, which skips them
            // by default.
            return PlayerLoop.objects.SelectMany(o => o.components).FirstOrDefault(type.IsInstanceOfType);
        }

        // Clones the original's object with its children and components, points the clones'
        // references at the clones' own parts and runs their Awake. Prefabs are kept as inactive
        // objects here, so a clone comes out active.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject clone = Clone(source, map);
            foreach (Object copy in map.Values)
            {
                for (Type type = copy.GetType(); type != null; type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(copy) is Object value && map.TryGetValue(value, out Object replacement))
                        {
                            field.SetValue(copy, replacement);
                        }
                    }
                }
            }
            clone.name = source.name + "(Clone)";
            clone.activeSelf = true;
            clone.transform.parentTransform = null;
            clone.transform.localPosition = position;
            clone.transform.localRotation = rotation;
            foreach (Object copy in map.Values.ToList())
            {
                if (copy is Component component) PlayerLoop.Awake(component);
            }
            return (T)map[original];
        }

        private static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = (GameObject)source.MemberwiseClone();
            map[source] = clone;
            clone.components = source.components.Select(c => map[c] = (Component)c.MemberwiseClone()).Cast<Component>().ToList();
            PlayerLoop.objects.Add(clone);
            clone.transform.children = source.transform.children.Select(child => Clone(child.gameObject, map).transform).ToList();
            return clone;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();

        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            // Every object starts with a RectTransform in this stub, while Unity gives a plain
            // Transform.
            AddComponent<RectTransform>();
            PlayerLoop.objects.Add(this);
        }

        public bool activeSelf { get; internal set; } = true;

        internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        private string path => transform.parent == null ? name : transform.parent.gameObject.path + "/" + name;

        // Every object's transform is a RectTransform here.
        public Transform transform => (Transform)components[0];

        public GameObject gameObject => this;

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (PlayerLoop.loaded) PlayerLoop.Awake(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        // An active object by its name or by the end of its path ("Player/LeftHand").
        public static GameObject Find(string name)
        {
            return PlayerLoop.objects.FirstOrDefault(o => o.activeInHierarchy && (o.path == name || o.path.EndsWith("/" + name)));
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public bool CompareTag(string tag)
        {
            return gameObject.tag == tag;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time)
        {
            PlayerLoop.invokes.Add((this, methodName, Time.time + time));
        }

        public void CancelInvoke()
        {
            PlayerLoop.invokes.RemoveAll(i => i.target == this);
        }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        internal Transform parentTransform;

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        // Setting the parent keeps the world position, as Unity does.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 worldPosition = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = worldPosition;
            }
        }

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Quaternion rotation
        {
            get => localRotation;
            set => localRotation = value;
        }

        public Vector3 up => localRotation * Vector3.up;
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin;
        public Vector2 anchorMax;
        public Vector2 pivot;

        public Vector2 anchoredPosition
        {
            get => localPosition;
            // Setting it here also zeroes localPosition.z and takes no account of anchors or
            // pivot, while Unity measures it from the anchors and keeps z.
            set => localPosition = value;
        }
    }
}
