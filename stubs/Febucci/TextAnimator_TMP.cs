// Stand-in for Febucci's Text Animator (TextAnimator_TMP): no animation; SetText puts the text on
// the TMP text of the same GameObject at once, without the animator's own effect tags.
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;

namespace Febucci.UI
{
	public class TextAnimator_TMP : MonoBehaviour
	{
		static readonly Regex effectTags = new Regex(@"</?(wiggle|wave|rot|swing|shake|incr|bounce|slide|rainb|fade|dangle|pend)\b[^>]*>");

		public void SetText(string text)
		{
			var tmp = GetComponent<TMP_Text>();
			if (tmp != null) tmp.text = effectTags.Replace(text ?? "", "");
		}
	}
}

// The game's scripts name these namespaces in using directives only; each needs a type to exist.
namespace Febucci.UI.Core.Parsing { internal static class NamespaceMarker { } }
namespace Febucci.UI.Examples { internal static class NamespaceMarker { } }
namespace Febucci.TextAnimatorForUnity { internal static class NamespaceMarker { } }
