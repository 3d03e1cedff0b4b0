// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// MonoBehaviour, Transform): only the members this project's scripts call. Host runs them.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// Copies a game object, placed where the original stands.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            Transform from = ((GameObject)(Object)original).transform;
            return Instantiate(original, from.position, from.WorldRotation());
        }

        /// <summary>
        /// Copies a game object with its components and children into the scene, places the copy,
        /// then runs Awake on it; Start follows before the next frame.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject copy = ((GameObject)(Object)original).Copy(null);
            copy.name = original.name + "(Clone)";
            copy.transform.localPosition = position;
            copy.transform.localRotation = rotation;
            Host.Wake(copy);
            return (T)(Object)copy;
        }

        /// <summary>
        /// Ends a game object and its children, and their invokes.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject gameObject = (GameObject)obj;
            gameObject.transform.SetParent(null, false);
            Host.End(gameObject);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return Attach(new T());
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>
        /// Copies the public fields of each component, as the engine copies what the inspector
        /// holds, so references to prefabs stay.
        /// </summary>
        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name);
            Transform from = transform, to = copy.transform;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            to.SetParent(parent, false);
            foreach (Component component in components.GetRange(1, components.Count - 1))
            {
                Component made = copy.Attach((Component)Activator.CreateInstance(component.GetType()));
                foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    field.SetValue(made, field.GetValue(component));
                }
            }
            foreach (Transform child in from.children)
            {
                child.gameObject.Copy(to);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        /// <summary>
        /// Calls the named method at game time now + time, then every repeatRate seconds.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Host.Repeat(this, methodName, time, repeatRate);
        }
    }

    public class Transform : Component
    {
        internal Transform parent;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPosition;
        internal Quaternion localRotation = Quaternion.identity;

        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
            set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
        }

        internal Quaternion WorldRotation()
        {
            return parent == null ? localRotation : Quaternion.Mul(parent.WorldRotation(), localRotation);
        }

        /// <summary>
        /// Turns the object about its own axes, in degrees.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation = Quaternion.Mul(localRotation, Quaternion.Euler(xAngle, yAngle, zAngle));
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 at = position;
            Quaternion turn = WorldRotation();
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                position = at;
                localRotation = parent == null ? turn : Quaternion.Mul(parent.WorldRotation().Inverse(), turn);
            }
        }

        /// <summary>
        /// Maps a local point through scale, rotation and position, and on through each parent.
        /// </summary>
        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 turned = localRotation.Rotate(new Vector3(point.x * localScale.x, point.y * localScale.y, point.z * localScale.z));
            Vector3 placed = new Vector3(localPosition.x + turned.x, localPosition.y + turned.y, localPosition.z + turned.z);
            return parent == null ? placed : parent.TransformPoint(placed);
        }

        internal Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = parent == null ? point : parent.InverseTransformPoint(point);
            Vector3 turned = localRotation.Inverse().Rotate(new Vector3(local.x - localPosition.x, local.y - localPosition.y, local.z - localPosition.z));
            return new Vector3(turned.x / localScale.x, turned.y / localScale.y, turned.z / localScale.z);
        }
    }
}
