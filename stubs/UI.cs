// Stand-in for Unity's UI components (UnityEngine.UI): they hold what the scripts set; nothing is drawn.
namespace UnityEngine.UI {
	public class Image : Behaviour {
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Text : Behaviour {
		public string text = "";
	}

	public class ScrollRect : Behaviour {
		public float verticalNormalizedPosition = 1f;
	}
}
