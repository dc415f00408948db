// Stand-in for TextMeshPro's input field: keeps its text; setting it from code fires
// onValueChanged when the value changes (SetTextWithoutNotify does not), as the real one does.
using UnityEngine;
using UnityEngine.Events;

namespace TMPro
{
	public class TMP_InputField : MonoBehaviour
	{
		public class OnChangeEvent : UnityEvent<string> { }

		string textValue = "";
		public TMP_Text textComponent;
		public OnChangeEvent onValueChanged = new OnChangeEvent();

		public string text
		{
			get => textValue;
			set
			{
				value = value ?? "";
				if (value == textValue) return;
				SetTextWithoutNotify(value);
				onValueChanged.Invoke(value);
			}
		}

		public void SetTextWithoutNotify(string value)
		{
			textValue = value ?? "";
			if (textComponent != null) textComponent.text = textValue;
		}
	}
}
