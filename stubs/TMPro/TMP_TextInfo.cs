// Stand-in for TextMeshPro's text info and link look-up: the <link> tags of the raw text are
// parsed for real; with no layout, a pointer on the text's position is on its first link.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

namespace TMPro
{
	public struct TMP_LinkInfo
	{
		internal string id;
		public string GetLinkID() => id;
	}

	public class TMP_TextInfo
	{
		public TMP_LinkInfo[] linkInfo;
		public int linkCount => linkInfo.Length;

		static readonly Regex link = new Regex("<link=\"?([^\">]*)\"?>(.*?)</link>", RegexOptions.Singleline);

		internal TMP_TextInfo(string text)
		{
			var list = new List<TMP_LinkInfo>();
			foreach (Match m in link.Matches(text))
				list.Add(new TMP_LinkInfo { id = m.Groups[1].Value });
			linkInfo = list.ToArray();
		}
	}

	public static class TMP_TextUtilities
	{
		/// <summary>With no layout, the pointer is on the text's first link when it points at the text's position.</summary>
		public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera)
		{
			if (camera == null || text.textInfo.linkCount == 0) return -1;
			return Vector2.Distance(camera.WorldToScreenPoint(text.transform.position), position) < 1f ? 0 : -1;
		}
	}
}
