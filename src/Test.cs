/*
 * An editor context-menu check that loads a JSON array of theme words and a dictionary with one
 * word per line, both trimmed and upper-cased. It then finds which theme words are not in the
 * dictionary. It logs, as errors, the theme count, the dictionary line count, the number of new
 * words and the size of the combined set.
 */
using GameDevWare.Serialization;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Test : MonoBehaviour
{
    [SerializeField]
    private TextAsset textAsset;

    [SerializeField]
    private TextAsset dict;

    [ContextMenu("Read")]
    private void ReadTA()
    {
        string json = textAsset.text;

        var theme = Json.Deserialize<string[]>(json);

        int len = theme.Length;

        Debug.LogError(theme.Length);


        string[] a = dict.text.Split("\n");
        Debug.LogError(a.Length);

        int len2 = a.Length;

        HashSet<string> allWords = new();

        List<string> trimmedWords = new();

        int count;

        foreach (string line in a)
        {
            allWords.Add(line.Trim().ToUpper());
        }

        count = 0;
        foreach (string word in theme)
        {
            // Add returns false for a word already in the dictionary or already seen in the theme,
            // so each new word is counted once.
            if(allWords.Add(word.Trim().ToUpper()))
            {
                count++;
                trimmedWords.Add(word.Trim().ToUpper());
            }
        }

        Debug.LogError(trimmedWords.Count);

		Debug.LogError(allWords.Count);
    }
}
