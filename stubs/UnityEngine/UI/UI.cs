// Stand-in of Unity's UI (not Unity): the members that the game's scripts call.
namespace UnityEngine.UI
{
    /// <summary>
    /// Plain fields, not Unity's properties, so setting them redraws nothing.
    /// </summary>
    public class Text : Behaviour
    {
        public string text;
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}
