// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform): objects in a parent-child hierarchy with components, driven by Engine.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object obj) => (object)obj != null && !obj.destroyed;

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Engine.copy((GameObject)original, null, map);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                Engine.copy_fields((Component)pair.Key, (Component)pair.Value, map);
            Engine.refresh(copy);
            return copy;
        }

        /// <summary>
        /// Destroy acts at once and only on a GameObject; any other Object gives null here and
        /// throws. Unity waits until the end of the frame, removes a single component when given
        /// one, and calls OnDestroy, which this stub never does.
        /// </summary>
        public static void Destroy(Object obj)
        {
            var go = obj as GameObject;
            go.SetActive(false);
            foreach (var each in go.subtree())
            {
                each.destroyed = true;
                Engine.objects.Remove(each);
            }
            go.transform.parent = null;
        }
    }

    public class GameObject : Object
    {
        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, which throws when the tag is not
        /// defined in the project.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        bool active_self = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf => active_self;
        public bool activeInHierarchy => active_self && !destroyed
            && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active_self = value;
            Engine.refresh(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            Engine.refresh(this);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        internal IEnumerable<GameObject> subtree() =>
            new[] { this }.Concat(transform.children.ToList().SelectMany(child => child.gameObject.subtree()));

        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            if (activeInHierarchy)
                foreach (var component in components.ToList())
                    received |= Engine.call(component, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.objects.Where(obj => obj.tag == tag && obj.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public void SendMessage(string methodName, SendMessageOptions options) => gameObject.SendMessage(methodName, options);
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            gameObject.SendMessage(methodName, value, options);
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        internal List<Transform> children = new List<Transform>();
        Transform parent_transform;

        public Transform parent
        {
            get => parent_transform;
            set
            {
                parent_transform?.children.Remove(this);
                parent_transform = value;
                value?.children.Add(this);
                Engine.refresh(gameObject);
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
    }

    public class Behaviour : Component
    {
        internal bool awoken, started, on;
        internal bool enabled_value = true;

        public bool enabled
        {
            get => enabled_value;
            set
            {
                enabled_value = value;
                Engine.refresh(gameObject);
            }
        }
    }

    public sealed class Coroutine { }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// A coroutine starts here even on an inactive object, unlike Unity, which logs an error
        /// and runs nothing.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Engine.start_routine(this, routine, false);
            return new Coroutine();
        }

        public void Invoke(string methodName, float time) => Engine.start_routine(this, invoke_after(methodName, time), true);

        IEnumerator invoke_after(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.call(this, methodName, null);
        }

        public static void print(object message) => Debug.Log(message);
    }
}
