/*
 * Holds a word list that CreateList splits into buckets keyed by word length. Compare and the
 * word-finding methods read those buckets, so CreateList must run first. Merge is an editor tool
 * that unions a JSON word list with a newline-separated one and writes the sorted result as a text
 * file under the project's Data/Dictionnary folder.
 */
using GameDevWare.Serialization;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

[CreateAssetMenu(fileName = "Dictionnary", menuName = "Dictionnary", order = 0)]
public class Dictionnary : ScriptableObject
{
    [SerializeField]
    TextAsset textAsset;

    [SerializeField]
    TextAsset file1;
    [SerializeField]
    TextAsset file2;
    [SerializeField]
    string finalFileName;

    /// <summary>
    /// Words grouped by length; only CreateList fills it.
    /// </summary>
    Dictionary<int, List<string>> words;

    [ContextMenu("Merge")]
    void Merge()
    {
        List<string> words1 = Json.Deserialize<List<string>>(file1.text);
        List<string> words2 = file2.text.Split("\n").ToList();
        
        for(int i = 0; i < words2.Count; i++)
        {
            words2[i] = words2[i].Trim();
        }

        HashSet<string> hashWords1 = new HashSet<string>(words1);

        hashWords1.UnionWith(words2);

        Debug.LogError(words2.Count);
        Debug.LogError(words1.Count);
        Debug.LogError(hashWords1.Count);

        using (StreamWriter writer = new StreamWriter(Application.dataPath + $"/Data/Dictionnary/{finalFileName}.txt", false))
        {
            foreach(string s in hashWords1.OrderBy(v => v))
                writer.WriteLine(s);
        }
    }

    /// <summary>
    /// Keeps non-empty lines shorter than 13 characters that contain no space, lowercased.
    /// AddToDict then trims each one and drops any longer than 11.
    /// </summary>
    [ContextMenu("test")]
    public void CreateList()
    {
        words = new Dictionary<int, List<string>>();
        string[] w = textAsset.text.Split("\n");

        foreach (string s in w)
        {
            if (string.IsNullOrEmpty(s)) continue;
            if (s.Length >= 13) continue;
            if (s.Contains(" ")) continue;
            AddToDict(s.ToLower());
        }
    }

    void AddToDict(string word)
    {
        word = word.Trim();
        int length = word.Trim().Length;
        if (length > 11) return;
        if(!words.ContainsKey(length))
        {
            words.Add(length, new List<string>());
        }
        words[length].Add(word);
    }

    public bool Compare(string word)
    {
        // On récupère le nombre de lettres afin d'trouver plus vite le mot
        int size = word.Length;
        // Si je ne met pas de lettre je part pas
        if (size < 2) return false;
        // Each '*' becomes a letter class, so "c*t" becomes "c[A-Za-z]t" and matches "cat". size
        // is read before this, so the bucket still matches the typed length, and a match inside a
        // word of that same length must span the whole word.
        word = word.Replace("*", "[A-Za-z]");
        // Je créer une expression qui va me permettre de facilement recommencer
        Regex r = new Regex(word);
        foreach (string s in words[size])
        {
            if (r.IsMatch(s))
            {
                return true;
            }
        }

        return false;
    }
    public string GetTutoWord(string letters)
    {
        return GetWordFromLetterAndSize(letters, 4);
    }
    public string GetBestWord(string letters)
    {
        return GetWordFromLetterAndSize(letters, 9);
    }

    /// <summary>
    /// Searches lengths from maxSize down to 3 and returns the first word whose letters can all be
    /// taken from the pool. Each pool letter is used once, and '*' stands in for a missing letter.
    /// For example, pool "tca*" at length 4 accepts "cats", with '*' standing for 's'. Returns an
    /// empty string when nothing fits.
    /// </summary>
    private string GetWordFromLetterAndSize(string letters, int maxSize)
    {
        for (int j = maxSize; j >= 3; j--)
        {
            foreach (string wordInDict in words[j])
            {
                bool valid = true;
                string tempLetter = letters;
                string wordComp = wordInDict;
                for (int i = 0; i < wordComp.Length; i++)
                {
                    char c = wordComp[i];
                    int index = tempLetter.IndexOf(c);
                    if (index == -1)
                    {
                        index = tempLetter.IndexOf('*');
                    }
                    if (index == -1)
                    {
                        valid = false;
                        break;
                    }
                    tempLetter = tempLetter.Remove(index, 1);
                }
                if (valid)
                {
                    wordComp = wordInDict;
                    return wordComp;
                }
            }
        }

        return "";
    }
}
