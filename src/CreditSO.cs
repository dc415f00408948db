/*
 * Keeps three lists of credit names, each with a found flag, and persists them as JSON through the
 * Steam wrapper's file API. Init collects all names into one list for wildcard checks, then loads
 * saved flags. IsValid tests a pattern against that list. AddCredit marks a lowercase name as
 * found, fires credit and achievement events and saves. Load also reports the found count to the
 * achievements manager.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

[CreateAssetMenu(fileName = "CreditsSO", menuName = "CreditsSO", order = 0)]
public class CreditsSO : ScriptableObject
{
    public List<CreditsKV> specials;
    public List<CreditsKV> earlyTester;
    public List<CreditsKV> thanks;

    private List<string> names;

    public void Init()
    {
        names = new List<string>();
        foreach (var kv in specials)
        {
            names.Add(kv.name);
        }
        foreach (var kv in earlyTester)
        {
            names.Add(kv.name);
        }
        foreach (var kv in thanks)
        {
            names.Add(kv.name);
        }
        
        // Names are gathered before Load, so the list comes from the asset's lists, not from the
        // ones that Load overwrites.
        Load();
    }

    public bool IsValid(string n)
    {
        // The length is read before '*' is expanded. Each '*' stands for one letter, so only names
        // of the typed length are tried. For example, "t*rin" matches a five-letter "torin".
        int length = n.Length;
        n = n.Replace("*", "[A-Za-z]");
        Regex re = new Regex(n);

        foreach(string creditName in names)
        {
            if (creditName.Length != length)
                continue;
            
            if (re.IsMatch(creditName))
                return true;
        }

        return false;
    }

    [ContextMenu("Test")]
    void Test()
    {
        var re = new Regex("torin");
        Debug.LogError(re.IsMatch("t"));
        Debug.LogError(re.IsMatch("tor"));
        Debug.LogError(re.IsMatch("torin"));

        var re1 = new Regex("to");
        Debug.LogError(re1.IsMatch("to"));
        Debug.LogError(re1.IsMatch("torin"));
    }

    public void AddCredit(string n)
    {
        // The lists are searched in order, and the search stops at the first newly found match.
        // Events fire and the save runs only for a name not yet found.
        if(FoundCredit(n, specials) || FoundCredit(n, earlyTester) || FoundCredit(n, thanks))
        {
            EventBus<CreditEvent>.Trigger(new CreditEvent());
            EventBus<AchEventCredit>.Trigger(new AchEventCredit());
            Save();
        }
    }

    private bool FoundCredit(string n, List<CreditsKV> l)
    {
        foreach (var creditsKV in l)
        {
            // The stored name is lowercased but n is not, so callers must pass lowercase text.
            if (creditsKV.name.ToLower() == n)
            {
                if (!creditsKV.found)
                {
                    creditsKV.found = true;
                    return true;
                }
                // A name that was already found returns false, so it cannot raise the events
                // twice.
                return false;
            }
        }

        return false;
    }

    public void Load()
    {
        string data = GameManager.instance.steam.LoadFile("credits.dat");

        // Returns early on an empty load, which leaves the asset's own flags and skips the
        // achievement update.
        if (data == string.Empty)
            return;
        
        // Overwrites the three public lists, including their names, with the saved data.
        JsonUtility.FromJsonOverwrite(data, this);
        int c = 0;
        foreach (var creditsKV in specials)
        {
            if (creditsKV.found) c++;
        }
        foreach (var creditsKV in earlyTester)
        {
            if (creditsKV.found) c++;
        }
        foreach (var creditsKV in thanks)
        {
            if (creditsKV.found) c++;
        }
        
        GameManager.instance.achievementsManager.UpdateCredit(c);
    }

    [ContextMenu("Save")]
    public void Save()
    {
        // Serialises the three public lists. The private name list is not included.
        string json = JsonUtility.ToJson(this);
        GameManager.instance.steam.SaveFile("credits.dat", json);
    }

    [ContextMenu("Clear Credits")]
    public void ClearAllCredits()
    {
        foreach (var creditsKV in specials)
        {
            creditsKV.found = false;
        }
        foreach (var creditsKV in earlyTester)
        {
            creditsKV.found = false;
        }
        foreach (var creditsKV in thanks)
        {
            creditsKV.found = false;
        }
    }
}

/// <summary>
/// Marked Serializable so JsonUtility writes each entry's found flag and name.
/// </summary>
[Serializable]
public class CreditsKV
{
    public bool found;
    public string name;

    public CreditsKV(string n)
    {
        found = false;
        name = n;
    }
}
