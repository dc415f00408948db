using System.Collections.Generic;
using UnityEngine;
[CreateAssetMenu(fileName = "BagSO", menuName = "BagSO", order = 0)]
public class BagSO : ScriptableObject
{
    public List<Vector3Int> letters = new List<Vector3Int>();
    
    [SerializeField]
    private TextAsset file;
    
    [ContextMenu("Generate List From file")]
    private void GenerateFromFile()
    {
        if (file != null)
        {
            var text = file.text;

            var linesString = text.Split("\n");

            letters = new List<Vector3Int>();
            for (int i = 1; i < linesString.Length; i++)
            {
                // A blank line, such as the one after a final newline, holds no letter.
                if (linesString[i].Trim() == string.Empty) continue;
                var lettersString = linesString[i].Split("\t");
                Debug.LogError(lettersString[0]);
                // Letter index is the line number minus one, then columns 1 and 2 become points
                // (y) and copy count (z). A non-number throws here and stops the import.
                letters.Add(new Vector3Int(i - 1, int.Parse(lettersString[1]), int.Parse(lettersString[2])));
            }
        }
    }

    /// <summary>
    /// Indexes past the table fall back to 10 points.
    /// </summary>
    public int GetPointFromIndex(int i)
    {
        if (i < letters.Count)
        {
            return letters[i].y;
        }

        return 10;
    }
}
