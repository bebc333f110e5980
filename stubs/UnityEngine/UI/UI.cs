// Stands in for the Unity engine's UI: a text and an image that only hold what they show.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
        public Color color;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }
}
