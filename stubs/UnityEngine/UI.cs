// Stands in for Unity's engine (UnityEngine.UI): not Unity's code, written from what the game's scripts call. Nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Text : Component
    {
        public string text = "";
    }
}
