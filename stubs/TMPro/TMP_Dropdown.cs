// Stand-in for TextMeshPro's dropdown: keeps its option list and chosen index.
using System.Collections.Generic;
using UnityEngine;

namespace TMPro
{
	public class TMP_Dropdown : MonoBehaviour
	{
		public class OptionData
		{
			public string text;
		}

		public List<OptionData> options = new List<OptionData>();
		public int value;

		public void ClearOptions() { options.Clear(); value = 0; }
		public void AddOptions(List<OptionData> list) => options.AddRange(list);
	}
}
