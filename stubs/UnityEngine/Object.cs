// Stands in for Unity's engine (UnityEngine.Object): not Unity's code, written from what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        internal bool destroyed;

        /// <summary>
        /// A destroyed object compares equal to null, as in Unity.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (ReferenceEquals(b, null)) return a.destroyed;
            if (ReferenceEquals(a, null)) return b.destroyed;
            return false;
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);

        /// <summary>
        /// The rotation is ignored here, while Unity applies it to the copy.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, position);

        /// <summary>
        /// Destroys a GameObject with its children, or a component, at the end of the frame or after t seconds.
        /// </summary>
        public static void Destroy(Object obj, float t = 0)
        {
            Engine.destroys.Add((obj, Time.time + t));
        }

        /// <summary>
        /// Copies the whole hierarchy with every field of every component. References into the
        /// hierarchy point at the copies, others stay; lists and arrays are copied.
        /// </summary>
        static Object Clone(Object original, Vector3? position)
        {
            GameObject root = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var objects = new List<GameObject>();
            Collect(root.transform, objects);
            foreach (GameObject go in objects)
            {
                map[go] = (Object)RuntimeHelpers.GetUninitializedObject(typeof(GameObject));
                foreach (Component c in go.components) map[c] = (Object)RuntimeHelpers.GetUninitializedObject(c.GetType());
            }
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                for (Type type = pair.Key.GetType(); type != null; type = type.BaseType)
                {
                    // Every instance field is copied, private ones too, whereas Unity copies only
                    // serialized fields. A non-serialized field keeps its runtime value here but
                    // is reset in Unity.
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        field.SetValue(pair.Value, Copy(field.GetValue(pair.Key), map));
                    }
                }
                if (pair.Value is MonoBehaviour behaviour) behaviour.awoken = behaviour.started = false;
            }
            var copy = (GameObject)map[root];
            copy.name = root.name + "(Clone)";
            copy.transform.parentField = null;
            if (position != null) copy.transform.localPosition = position.Value;
            foreach (GameObject go in objects) Engine.scene.Add((GameObject)map[go]);
            Engine.Wake();
            return map[original];
        }

        static void Collect(Transform t, List<GameObject> objects)
        {
            objects.Add(t.gameObject);
            foreach (Transform child in t.children) Collect(child, objects);
        }

        static object Copy(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out Object c) ? c : o;
                case Array array:
                    var newArray = (Array)array.Clone();
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(Copy(array.GetValue(i), map), i);
                    return newArray;
                case IList list:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) newList.Add(Copy(item, map));
                    return newList;
                default:
                    return value;
            }
        }
    }
}
