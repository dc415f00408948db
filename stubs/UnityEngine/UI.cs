// Stand-in for UnityEngine.UI: the Image and Button components the game holds. They keep their
// values; a Button's onClick keeps the listeners the game adds.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Image : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Button : MonoBehaviour
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}
}
