// Stand-in for the engine's UI components (text, image, button, mask, scroll view): plain holders, nothing is drawn.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = new Color(1f, 1f, 1f, 1f);
	}

	public class Text : Graphic
	{
		public string text;
		public Font font;
		public int fontSize;
		public TextAnchor alignment;
	}

	public class Image : Graphic
	{
		/// <summary>
		/// Unity also has Sliced and Filled image types, which this stub lacks.
		/// </summary>
		public enum Type { Simple, Tiled }

		public Sprite sprite;
		public Type type;
	}

	public class Button : MonoBehaviour
	{
		public class ButtonClickedEvent : UnityEvent { }

		public bool interactable = true;
		public Image image;
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Mask : MonoBehaviour
	{
		public bool showMaskGraphic = true;
	}

	public class ScrollRect : MonoBehaviour
	{
		public RectTransform content;
		public Scrollbar verticalScrollbar;
	}

	public class Scrollbar : MonoBehaviour { }
}
