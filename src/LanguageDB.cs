/*
 * Holds the playable languages and the interface languages, and looks interface entries up by
 * their id.
 */
using System.Collections.Generic;
using UnityEngine;
[CreateAssetMenu(fileName = "LanguageDB", menuName = "LanguageDB", order = 0)]
public class LanguageDB : ScriptableObject
{
    public List<LanguageSO> languages = new List<LanguageSO>();
    public List<LanguageUISO> ui = new List<LanguageUISO>();

    public int GetIndexFromUIID(int uiid)
    {
        for (int i = 0; i < ui.Count; i++)
        {
            if(ui[i].id == uiid) return i;
        }

        // An unknown id falls back to the first entry, just as GetLanguageUISOFromUIID returns
        // ui[0], which needs a non-empty list.
        return 0;
    }

    public LanguageUISO GetLanguageUISOFromUIID(int uiid)
    {
        for (int i = 0; i < ui.Count; i++)
        {
            if(ui[i].id == uiid) return ui[i];
        }
        
        return ui[0];
    }
}
