// Stand-in for Unity's UI module, not Unity's code: only the members that the game's scripts call.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}
