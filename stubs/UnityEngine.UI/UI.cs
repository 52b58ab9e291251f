// Stand-in for UnityEngine.UI (uGUI): the components' state, with no drawing.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = new Color(1, 1, 1);
	}

	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public UnityEvent onClick = new UnityEvent();
	}

	public class InputField : Selectable
	{
		public Text textComponent;
		public UnityEvent<string> onEndEdit = new UnityEvent<string>();

		/// <summary>
		/// Setting the text shows it in textComponent too.
		/// </summary>
		public string text
		{
			get => textComponent.text;
			set => textComponent.text = value;
		}
	}

	public class AspectRatioFitter : Behaviour
	{
		public float aspectRatio = 1;
	}

	public class VerticalLayoutGroup : Behaviour {}
}
