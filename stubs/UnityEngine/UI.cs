// Stand-in for the Unity engine's UI package (UnityEngine.UI): the state of Text, Image and Slider.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}
