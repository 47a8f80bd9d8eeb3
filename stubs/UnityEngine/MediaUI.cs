// Stand-in for the Unity engine: the UnityEngine.UI graphics the scripts colour and write into (nothing is drawn).
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; }
    }

    public class Image : Graphic
    {
    }
}
