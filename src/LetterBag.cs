/*
 * Builds and manages the shuffled pool of letter tiles drawn during play. GenerateBag expands the
 * BagSO entries, read as (letter index, points, copies), into one LetterData per copy and keeps a
 * copy of the entries in letters. Draws take from the front of bag, rotating unsuitable tiles to
 * the back, and the improve and bonus methods change tiles in place. SaveToString and
 * LoadFromString turn both lists into slash-separated text and back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
[CreateAssetMenu(fileName = "LetterBag", menuName = "LetterBag", order = 0)]
public class LetterBag : ScriptableObject
{
    [SerializeField] private BagSO bagSO;
    
    public List<LetterData> bag = new List<LetterData>();
    /// <summary>
    /// Per-letter entries copied from BagSO; GetRandomIndex samples from them and they are saved
    /// with the bag.
    /// </summary>
    private List<Vector3Int> letters = new List<Vector3Int>();

    public BagSO myBag => bagSO;
    public void ClearBag()
    {
        bag.Clear();
        letters.Clear();
    }
    
    [ContextMenu("Generate")]
    public void GenerateBag()
    {
        bag.Clear();
        letters.Clear();
        // An entry (3, 2, 4) adds four tiles of letter index 3 worth 2 points each; an entry with
        // zero copies adds none.
        foreach (var vector3Int in bagSO.letters)
        {
            for (int i = 0; i < vector3Int.z; i++)
            {
                LetterData letterData = new LetterData(vector3Int.x, vector3Int.y);
                bag.Add(letterData);
            }
        }
        for (int i = 0; i < bagSO.letters.Count; i++)
        {
            letters.Add(bagSO.letters[i]);
        }
        Shuffle();
    }
    
    [ContextMenu("Shuffle")]
    public void Shuffle()
    {
        BetterShuffle();
    }

    public void BetterShuffle()
    {
        // Each index is in intList once and is removed once picked, so newBag holds every tile
        // exactly once in random order; an empty bag gives an empty list.
        List<int> intList = new List<int>();
        for (int i = 0; i < bag.Count; i++)
        {
            intList.Add(i);
        }

        List<LetterData> newBag = new List<LetterData>();
        
        while (intList.Count > 0)
        {
            int index = intList[MyRandom.Range(0, intList.Count)];
            newBag.Add(bag[index]);
            intList.Remove(index);
        }
        
        bag = newBag;
    }
    
    [ContextMenu("List")]
    public void List()
    {
        string s = "";
        for (int i = 0; i < bag.Count; i++)
        {
            s+=bag[i].GetLetter() + " ";
        }
        Debug.LogError(s);
    }

    public LetterData GetFromBag(string letters="", bool isUnique = false, string forbidden="", bool isCool = false)
    {
        // Ratio is the consonant share of the given letters and needVowel is true with that
        // probability: a hand of only vowels never asks for one, and more consonants make a vowel
        // likelier.
        float ratio = Ratio(letters);

        bool needVowel = MyRandom.Range(0f, 1f) < ratio;
        var nextLetter = bag[0];
        bool isValid = IsValid(nextLetter, needVowel, isUnique, letters, forbidden);
        bool isTempCool = isCool && nextLetter.letterBonus==LetterData.LetterBonus.NONE;
        isTempCool = false;
        int attempt = 0;
        // Up to 15 rotations move the front tile to the back and test the new front; if none fits,
        // the last tile inspected is still returned.
        while (!isValid && attempt++ <15)
        {
            if(bag.Count>0) {bag.RemoveAt(0); bag.Add(nextLetter);}
            nextLetter = bag[0];
            isValid = IsValid(nextLetter, needVowel, isUnique, letters, forbidden);
            isTempCool = isCool && nextLetter.letterBonus==LetterData.LetterBonus.NONE;
        }
        
        attempt = 0;
        // Each further pass can rotate up to 15 more tiles, but only when isCool is set, no match
        // has been found and the last tile inspected has no bonus.
        if (isTempCool)
        {
            while (!isValid && attempt++ < 15)
            {
                if(bag.Count>0) {bag.RemoveAt(0); bag.Add(nextLetter);}
                nextLetter = bag[0];
                isValid = IsValid(nextLetter, needVowel, isUnique, letters, forbidden);
                isTempCool = isCool && nextLetter.letterBonus==LetterData.LetterBonus.NONE;
            }
        }
        
        attempt = 0;
        if (isTempCool)
        {
            while (!isValid && attempt++ <15)
            {
                if(bag.Count>0) {bag.RemoveAt(0); bag.Add(nextLetter);}
                nextLetter = bag[0];
                isValid = IsValid(nextLetter, needVowel, isUnique, letters, forbidden);
                isTempCool = isCool && nextLetter.letterBonus==LetterData.LetterBonus.NONE;
            }
        }
        
        // nextLetter is always bag[0] at this point, so this removes exactly the tile being
        // returned.
        if(bag.Count>0) bag.RemoveAt(0);
        
        return nextLetter;
    }

    private bool IsValid(LetterData ld, bool needVowel, bool isUnique, string letters, string forbidden)
    {
        // A tile fails when its vowel status differs from the one requested, when isUnique is set
        // and its letter is already in letters, or when its letter is in forbidden.
        if(ld.IsVoyelle != needVowel) return false;
        
        var l = ld.GetLetter();
        
        if(isUnique && letters.Contains(l)) return false;
        
        if(forbidden.Contains(l)) return false;
        
        return true;
    }

    public float Ratio(string letters)
    {
        int consonneCount = 0;
        int VoyelleCount = 0;
        foreach (var c in letters)
        {
            if (LetterData.consonne.Contains(c.ToString())) consonneCount++;
            if (LetterData.voyelle.Contains(c.ToString())) VoyelleCount++;
        }

        float ratio;
        
        if (consonneCount == 0 && VoyelleCount == 0)
        {
            ratio = 0.5f;
        }else if (consonneCount == 0)
        {
            ratio = 0;
        }else if (VoyelleCount == 0)
        {
            ratio = 1;
        }
        else
        {
            // Divides by the full string length, so characters in neither set lower the ratio; two
            // consonants and one vowel in three characters give 2/3.
            ratio = ((float)consonneCount / (float)letters.Length);
        }

        return ratio;
    }

    public void ImproveSpecificLetter(string l, int value)
    {
        for (int i = 0; i < bag.Count; i++)
        {
            if(bag[i].GetLetter()==l) bag[i].AddPoint(value);
        }
    }

    public void ImproveAllConsonant(int value)
    {
        for (int i = 0; i < bag.Count; i++)
        {
            if(bag[i].IsConsonne) bag[i].AddPoint(value);
        }
    }
    
    public void ImproveAllVowel(int value)
    {
        for (int i = 0; i < bag.Count; i++)
        {
            if(bag[i].IsVoyelle) bag[i].AddPoint(value);
        }
    }
    
    /// <summary>
    /// Counts tiles that are neither improved nor special, stopping at numberOfLetter, then picks
    /// random indices and skips ineligible tiles until that many assignments are made.
    /// </summary>
    public void SetRandomLetterInBagTo(int numberOfLetter, LetterData.LetterBonus type)
    {
        if (numberOfLetter <= 0) return;
        var count = 0;
        foreach (var ld in bag)
        {
            if (!ld.IsImprove && !ld.IsSpecial)
            {
                count++;
            }
            if (count >= numberOfLetter)
            {
                break;
            }
        }

        while (count > 0)
        {
            int index = MyRandom.Range(0, bag.Count);
            if (!bag[index].IsImprove && !bag[index].IsSpecial)
            {
                bag[index].letterBonus = type;
                count--;
            }
        }
    }

    public void AddToBag(LetterData ld)
    {
        bag.Add(ld);
    }

    [ContextMenu("GetAllRandom")]
    private void TestAllRandom()
    {
        Dictionary<int, int> indexIterations = new Dictionary<int, int>();

        // Samples 10000 indices and logs how often each came up, ordered by index.
        for (int i = 0; i < 10000; i++)
        {
             int index = GetRandomIndex();
             if (!indexIterations.ContainsKey(index))
             {
                 indexIterations.Add(index, 0);
             }

             indexIterations[index]++;
        }

        foreach (var kvp in indexIterations.OrderBy(v => v.Key))
        {
            Debug.LogError($"{kvp.Key} - {kvp.Value}");
        }
    }
    
    /// <summary>
    /// Rejection sampling: any entry with y == 0 is redrawn, so at least one entry must have
    /// nonzero points or the loop does not end.
    /// </summary>
    public int GetRandomIndex()
    {
        int index = -1;
        while(index == -1)
        {
            index = MyRandom.Range(0, letters.Count);
            if (letters[index].y == 0)
            {
                index = -1;
            }
        }

        return index;
    }

    [ContextMenu("SaveToString")]
    public string SaveToString()
    {
        string result = "";
        
        Dictionary<string, int> alreadyCount = new Dictionary<string, int>();

        // Identical save strings are counted rather than repeated, so three equal tiles become one
        // record of the form 3/text//.
        foreach (var letter in bag.OrderBy(v => v.indexOfLetter))
        {
            var s = letter.ToSaveString();
            if (!alreadyCount.TryAdd(s, 1))
            {
                alreadyCount[s]++;
            }
        }

        foreach (var keyValue in alreadyCount)
        {
            result += $"{keyValue.Value}/{keyValue.Key}//";
        }

        for (int i = 0; i < letters.Count; i++)
        {
            // Entries follow the tile records as LETTERS/x/y/z//, and LoadFromString tells them
            // apart by the LETTERS prefix.
            result+=$"LETTERS/{letters[i].x}/{letters[i].y}/{letters[i].z}//";
        }
        return result;
    }
    
    public void LoadFromString(string load)
    {
        bag = new List<LetterData>();
        bag.Clear();
        letters = new List<Vector3Int>();
        letters.Clear();
        
        string[] sans = load.Split("//");

        foreach (var san in sans)
        {
            if(san=="")continue;
            
            string[] san2 = san.Split("/");

            if (san2[0] == "LETTERS")
            {
                Vector3Int vector3Int = new Vector3Int(int.Parse(san2[1]), int.Parse(san2[2]), int.Parse(san2[3]));
                letters.Add(vector3Int);
            }
            else
            {
                // Recreates each record's count of copies from its saved text, so the loaded bag
                // is grouped by identical tiles rather than shuffled.
                for (int j = 0; j < int.Parse(san2[0]); j++)
                {
                    LetterData ld = new LetterData(san2[1]);
                    AddToBag(ld);
                }
            }
        }
    }
}
