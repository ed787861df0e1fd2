// Stand-in for Unity's UI package (UnityEngine.UI): Text, Image, Button and Outline as plain data that the
// game's scripts set and the host reads; nothing is drawn.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
		public int fontSize = 14;
		public float lineSpacing = 1;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
		public void SetNativeSize() { }
	}

	public class Button : Behaviour { }

	public class Outline : Behaviour
	{
		public Color effectColor = Color.black;
	}
}
