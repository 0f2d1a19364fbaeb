// Stands in for Unity's engine (sprites, sound, camera, input, resources, inspector attributes): not Unity's code, written from what the game's scripts call.
// Nothing is drawn and no sound is made.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
        public int sortingOrder;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying;

        /// <summary>
        /// There is no sound device: playing only marks the clip as playing.
        /// </summary>
        public void Play() => isPlaying = clip != null;
    }

    /// <summary>
    /// An orthographic camera: orthographicSize world units from the centre to the top of the screen.
    /// </summary>
    public class Camera : Component
    {
        public float orthographicSize = 5;
        public int pixelWidth = 1920, pixelHeight = 1080;

        public static Camera main => Engine.Active<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera");

        float unitsPerPixel => 2 * orthographicSize / pixelHeight;

        public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + new Vector3((p.x - pixelWidth / 2f) * unitsPerPixel, (p.y - pixelHeight / 2f) * unitsPerPixel, p.z);

        public Vector3 WorldToScreenPoint(Vector3 p) => new Vector3((p.x - transform.position.x) / unitsPerPixel + pixelWidth / 2f, (p.y - transform.position.y) / unitsPerPixel + pixelHeight / 2f, p.z - transform.position.z);
    }

    public static class Input
    {
        /// <summary>
        /// The mouse in screen pixels; the host sets it.
        /// </summary>
        public static Vector3 mousePosition;
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object => prefabs.TryGetValue(path, out Object o) ? o as T : null;
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }
}
