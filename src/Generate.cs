/*
 * Copies to the clipboard a comma-separated list from KeyCode.A to KeyCode.Z, built from character
 * codes 65 to 90, trailing comma included.
 */
using UnityEngine;

public class Generate : MonoBehaviour
{
    [ContextMenu("generate")]
    private void GenerateCode()
    {
        var text = "";
        for (int i = 65; i < 65 + 26; i++)
        {
            var c = (char)i;
            text += string.Format("KeyCode.{0},", c);
        }
        GUIUtility.systemCopyBuffer = text;
    }
}
