// Stand-in for TextMeshPro's text components (TMP_Text, TextMeshPro, TextMeshProUGUI): they keep
// the text (rich tags raw) and style set on them; nothing is drawn. The bounds are an estimate from
// the visible characters and the font size, for the callers that size boxes around a text.
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

namespace TMPro
{
	[RequireComponent(typeof(RectTransform))]
	public class TMP_Text : MonoBehaviour
	{
		static readonly Regex tags = new Regex("<[^>]*>");
		string textValue = "";
		public string text { get => textValue; set => textValue = value ?? ""; }
		public Color color = Color.white;
		public float alpha { get => color.a; set => color = new Color(color.r, color.g, color.b, value); }
		public FontStyles fontStyle;
		public TMP_FontAsset font;
		public float fontSize = 36;
		public TextAlignmentOptions alignment = TextAlignmentOptions.TopLeft;
		public RectTransform rectTransform => transform as RectTransform;
		public TMP_TextInfo textInfo => new TMP_TextInfo(textValue);

		public Bounds bounds
		{
			get
			{
				var visible = tags.Replace(textValue.Replace("<br>", "\n"), "");
				if (visible.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
				var lines = visible.Split('\n');
				float lineHeight = fontSize * 0.1f;
				return new Bounds(Vector3.zero, new Vector3(lines.Max(l => l.Length) * lineHeight * 0.5f, lines.Length * lineHeight, 0));
			}
		}
		public Bounds textBounds => bounds;

		public void ForceMeshUpdate() { }
		public void SetAllDirty() { }
	}

	public class TextMeshPro : TMP_Text { }
	public class TextMeshProUGUI : TMP_Text { }
}
