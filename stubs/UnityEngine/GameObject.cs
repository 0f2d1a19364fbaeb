// Stands in for Unity's engine (GameObject): not Unity's code, written from what the game's scripts call.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        internal List<Component> components = new List<Component>();
        public Transform transform { get; private set; }

        /// <summary>
        /// A new GameObject enters the scene.
        /// </summary>
        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.scene.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value) Engine.Wake();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            Engine.Wake();
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Calls the named method, with the value as its argument if it takes one, on every
        /// behaviour of this object.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray()) behaviour.Call(methodName, value);
        }

        /// <summary>
        /// Live, active scene objects with the tag; prefabs are never found.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.scene.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }
}
