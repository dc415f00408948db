// Stand-in for UnityEngine.UI: the graphic and selectable components the game holds. They keep
// their values; a Button's onClick runs its listeners when the host clicks it.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public Material material;
		public bool raycastTarget = true;
		public RectTransform rectTransform => transform as RectTransform;
		public virtual void SetAllDirty() { }
		public virtual void SetVerticesDirty() { }
		public void CrossFadeAlpha(float a, float d, bool ignoreTimeScale) { color.a = a; }
	}
	public abstract class MaskableGraphic : Graphic { public bool maskable = true; }
	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
		public Sprite sprite;
		public Type type;
		public FillMethod fillMethod;
		public float fillAmount = 1;
		public bool preserveAspect;
		public void SetNativeSize() { }
	}
	public class RawImage : MaskableGraphic { public Texture texture; public Rect uvRect = new Rect(0, 0, 1, 1); }
	public class Text : MaskableGraphic { public string text = ""; public int fontSize = 14; public Font font; }

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
		public Graphic targetGraphic;
		public virtual void Select() { }
	}
	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		public void Press() { if (interactable && isActiveAndEnabled) onClick.Invoke(); }
	}
	public class Toggle : Selectable
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		bool on;
		public bool isOn { get => on; set { if (on == value) return; on = value; onValueChanged.Invoke(value); } }
		public void SetIsOnWithoutNotify(bool v) => on = v;
	}
	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
		public float minValue, maxValue = 1;
		public bool wholeNumbers;
		float v;
		public float value { get => v; set { var n = Mathf.Clamp(value, minValue, maxValue); if (n == v) return; v = n; onValueChanged.Invoke(n); } }
		public void SetValueWithoutNotify(float n) => v = Mathf.Clamp(n, minValue, maxValue);
	}
	public class ScrollRect : MonoBehaviour { public RectTransform content; public Vector2 normalizedPosition; public float verticalNormalizedPosition, horizontalNormalizedPosition; }
	public class LayoutElement : MonoBehaviour { public float minWidth, minHeight, preferredWidth, preferredHeight, flexibleWidth, flexibleHeight; public bool ignoreLayout; }
	public abstract class LayoutGroup : MonoBehaviour { }
	public class HorizontalLayoutGroup : LayoutGroup { public float spacing; }
	public class VerticalLayoutGroup : LayoutGroup { public float spacing; }
	public class GridLayoutGroup : LayoutGroup { public Vector2 cellSize, spacing; }
	public class ContentSizeFitter : MonoBehaviour { }
	public class Mask : MonoBehaviour { }
	public class CanvasScaler : MonoBehaviour { public Vector2 referenceResolution; }
	public static class LayoutRebuilder { public static void ForceRebuildLayoutImmediate(RectTransform t) { } public static void MarkLayoutForRebuild(RectTransform t) { } }
}
