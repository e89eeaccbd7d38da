// Stand-in for the Unity player loop, which is not rebuilt: registered scenes built in code, the
// Awake / OnEnable / Start / Update / OnDisable calls, frames, coroutines and the log that the
// example prints.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static float FrameTime = 0.02f;
        public static bool Quitting;
        public static readonly List<string> Log = new List<string>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static int current_scene;
        static bool building;
        static int frame;
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public bool survives_deactivation;
            public object wait;
            public float seconds_left;
            public int frame;
        }

        /// <summary>Registers a scene in build order; a name registered again is replaced.</summary>
        public static void AddScene(string name, Action build)
        {
            scenes.RemoveAll(scene => scene.name == name);
            scenes.Add((name, build));
        }

        public static void Write(string line) => Log.Add(line);

        /// <summary>Runs frames: pending scene loads, Start, Update, then coroutines.</summary>
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames && !Quitting; i++)
            {
                frame++;
                foreach (var load in loads.ToList())
                {
                    if (!load.allowSceneActivation)
                        load.progress = Math.Min(0.9f, load.progress + 0.1f);
                    else
                    {
                        loads.Remove(load);
                        Load(load.scene);
                        load.isDone = true;
                    }
                }
                var live = objects.Where(obj => obj.activeInHierarchy)
                    .SelectMany(obj => obj.components.OfType<MonoBehaviour>()).ToList();
                foreach (var behaviour in live.Where(b => b.on && !b.started))
                {
                    behaviour.started = true;
                    call(behaviour, "Start", null);
                }
                foreach (var behaviour in live.Where(b => b.on && b.started))
                    call(behaviour, "Update", null);
                foreach (var routine in routines.ToList())
                    if (routines.Contains(routine) && ready(routine))
                        advance(routine);
            }
        }

        /// <summary>Leaves the current scene's objects and builds the scene at this build index.</summary>
        public static void Load(int index)
        {
            // Leaving a scene here only marks its objects destroyed and calls no OnDisable or
            // OnDestroy, unlike Unity, which calls both as the scene unloads.
            foreach (var obj in objects.ToList())
                obj.destroyed = true;
            objects.Clear();
            routines.Clear();
            loads.Clear();
            current_scene = index;
            building = true;
            scenes[index].build();
            building = false;
            foreach (var component in objects.SelectMany(obj => obj.components).ToList())
                fill_empty_fields(component);
            foreach (var obj in objects.Where(obj => obj.transform.parent == null).ToList())
                refresh(obj);
        }

        // As Unity's serializer does, a public array or string left unset is empty, not null.
        static void fill_empty_fields(Component component)
        {
            foreach (var field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (field.GetValue(component) != null) continue;
                if (field.FieldType.IsArray)
                    field.SetValue(component, Array.CreateInstance(field.FieldType.GetElementType(), 0));
                else if (field.FieldType == typeof(string))
                    field.SetValue(component, string.Empty);
            }
        }

        /// <summary>Brings each behaviour below obj in line with its active and enabled state.</summary>
        internal static void refresh(GameObject obj)
        {
            if (building) return;
            foreach (var each in obj.subtree())
            {
                bool active = each.activeInHierarchy;
                if (!active)
                    routines.RemoveAll(r => !r.survives_deactivation && r.owner.gameObject == each);
                foreach (var behaviour in each.components.OfType<Behaviour>().ToList())
                {
                    if (active && !behaviour.awoken)
                    {
                        behaviour.awoken = true;
                        call(behaviour, "Awake", null);
                    }
                    bool on = behaviour.enabled && each.activeInHierarchy;
                    if (on == behaviour.on) continue;
                    behaviour.on = on;
                    call(behaviour, on ? "OnEnable" : "OnDisable", null);
                }
            }
        }

        /// <summary>Calls a method of any access with 0 or 1 parameter, logging what it throws as Unity does.</summary>
        internal static bool call(Component target, string name, object value)
        {
            var key = (target.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
            {
                for (var type = target.GetType(); type != null && method == null; type = type.BaseType)
                    method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                methods[key] = method;
            }
            if (method == null) return false;
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
            return true;
        }

        internal static void start_routine(MonoBehaviour owner, IEnumerator body, bool survives_deactivation)
        {
            var routine = new Routine { owner = owner, body = body, survives_deactivation = survives_deactivation };
            routines.Add(routine);
            advance(routine);
        }

        static bool ready(Routine routine)
        {
            if (routine.owner.gameObject.destroyed) return false;
            if (routine.frame == frame) return false;
            switch (routine.wait)
            {
                case WaitForSeconds _:
                    routine.seconds_left -= Time.deltaTime;
                    return routine.seconds_left <= 0f;
                case WWW www:
                    return www.isDone;
                default:
                    return true;
            }
        }

        static void advance(Routine routine)
        {
            bool more;
            try
            {
                more = routine.body.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e.GetType().Name + ": " + e.Message);
                more = false;
            }
            if (!more)
            {
                routines.Remove(routine);
                return;
            }
            routine.wait = routine.body.Current;
            routine.frame = frame;
            if (routine.wait is WaitForSeconds wait)
                routine.seconds_left = wait.seconds;
        }

        /// <summary>Copies obj and its children with their components, mapping each original to its copy.</summary>
        internal static GameObject copy(GameObject obj, Transform parent, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(obj.name) { tag = obj.tag };
            clone.SetActive(obj.activeSelf);
            map[obj] = clone;
            map[obj.transform] = clone.transform;
            clone.transform.position = obj.transform.position;
            clone.transform.rotation = obj.transform.rotation;
            clone.transform.localScale = obj.transform.localScale;
            bool was_building = building;
            building = true;
            clone.transform.parent = parent;
            foreach (var component in obj.components.Where(c => !(c is Transform)))
            {
                var copied = (Component)Activator.CreateInstance(component.GetType());
                copied.gameObject = clone;
                clone.components.Add(copied);
                map[component] = copied;
            }
            building = was_building;
            foreach (var child in obj.transform.children.ToList())
                copy(child.gameObject, clone.transform, map);
            return clone;
        }

        /// <summary>Copies the public fields, pointing references within the copied object at their copies.</summary>
        internal static void copy_fields(Component from, Component to, Dictionary<Object, Object> map)
        {
            object mapped(object value) => value is Object obj && map.TryGetValue(obj, out var copied) ? copied : value;
            // Only public fields are copied, unlike Unity's Instantiate, which also copies private
            // fields marked SerializeField. An array whose elements are not Objects, such as
            // int[], is shared with the original here, while in Unity the clone gets its own copy.
            for (var type = from.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(from);
                    if (value is Array array && typeof(Object).IsAssignableFrom(field.FieldType.GetElementType()))
                    {
                        var copied = Array.CreateInstance(field.FieldType.GetElementType(), array.Length);
                        for (int i = 0; i < array.Length; i++)
                            copied.SetValue(mapped(array.GetValue(i)), i);
                        value = copied;
                    }
                    field.SetValue(to, mapped(value));
                }
            if (from is Behaviour behaviour)
                ((Behaviour)to).enabled_value = behaviour.enabled_value;
        }
    }
}
