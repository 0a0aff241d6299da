// A plain stand-in for the Unity engine: the UI image, which only keeps its colour.
namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color = new Color(1, 1, 1, 1);
    }
}
