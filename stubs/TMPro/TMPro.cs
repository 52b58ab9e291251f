// Stand-in for TextMeshPro: text and an input field's state, with no drawing.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
	public class TextMeshProUGUI : Behaviour
	{
		public string text = "";
	}

	public class TMP_InputField : Selectable
	{
		public string text = "";
		public UnityEvent<string> onEndEdit = new UnityEvent<string>();
	}
}
