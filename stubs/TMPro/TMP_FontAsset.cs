// Stand-in for TextMeshPro's font asset: a ScriptableObject with nothing in it.
using UnityEngine;

namespace TMPro
{
	public class TMP_FontAsset : ScriptableObject { }
}
