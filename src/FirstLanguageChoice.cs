/*
 * Lets the player pick an interface language and a game language. Awake seeds the interface choice
 * from the online service's language name and derives the game language from it; the arrows step
 * either list, and each interface change derives the game language again. Refresh applies the
 * interface language at once, raises TranslateRefresh and stores it in PlayerPrefs, while the game
 * language is written to options only on select.
 */
using UnityEngine;
using TMPro;
using System.Runtime.InteropServices.ComTypes;

public class FirstLanguageChoice : MonoBehaviour
{
    [SerializeField]
    private GameObject flagBtnPrefab;
    [SerializeField]
    private Transform content;
    [SerializeField]
    private TextMeshPro languageName;
    [SerializeField]
    private TextMeshPro interfaceLanguageName;

    int index = 1;
    int interfaceIndex = 1;

    private GameManager gm => GameManager.instance;
    private LanguageDB languageDB => GameManager.instance.gameData.languageDB;

    void Awake()
    {
        SetDefautFromSteam();
        Refresh();
    }

    [ContextMenu("Steam Language")]
    void SetDefautFromSteam()
    {
        // Unlisted names fall back to interface index 1, the same as "english".
        switch(gm.onlineService.GetLanguage())
        {
            case "french": interfaceIndex = 0; break;
            case "english": interfaceIndex = 1; break;
            case "spanish":
            case "latam": interfaceIndex = 2; break;
            case "portuguese":
            case "brazilian": interfaceIndex = 3; break;
            case "german": interfaceIndex = 4; break;
            case "italian": interfaceIndex = 5; break;
            case "schinese": interfaceIndex = 6; break;
            case "russian": interfaceIndex = 7; break;
            case "dutch": interfaceIndex = 8; break;
            default: interfaceIndex = 1; break ;
        }
        SetIndexFromInterfaceLN();
    }

    public void NextInterfaceLN()
    {
        interfaceIndex = Utils.GetNextIndex(interfaceIndex, languageDB.ui.Count);
        SetIndexFromInterfaceLN();
        Refresh();
    }

    public void PrevInterfaceLN()
    {
        interfaceIndex = Utils.GetPreviousIndex(interfaceIndex, languageDB.ui.Count);
        SetIndexFromInterfaceLN();
        Refresh();
    }

    void SetIndexFromInterfaceLN()
    {
        // Maps a ui entry's id, not interfaceIndex, to a language index, so ids must lie in 0 to
        // 10; ids 6 to 9 map to 1 and id 10 maps to 6.
        int[] uiToLanguage = new[] { 0, 1, 2, 3, 4, 5, 1, 1, 1, 1, 6 };
        int ID = languageDB.ui[interfaceIndex].id;
        index = uiToLanguage[ID];
    }

    public void OnClickSelect()
    {
        OnSelect(index);
    }

    public void OnSelect(int languageSelection)
    {
        gm.options.gameLanguage = languageSelection;
        gm.options.Save();
        gm.uiManager.GoToMainMenu();
    }

    public void NextLanguage()
    {
        index = Utils.GetNextIndex(index, languageDB.languages.Count);
        Refresh();
    }
    
    public void PreviousLanguage()
    {
        index = Utils.GetPreviousIndex(index, languageDB.languages.Count);
        Refresh();
    }

    void Refresh()
    {
        // Translation.language is set before the event is raised, so listeners translate with the
        // new value.
        Translation.language = languageDB.ui[interfaceIndex].id;
        EventBus<TranslateRefresh>.Trigger(new TranslateRefresh());
        PlayerPrefs.SetInt("Language", Translation.language);
        languageName.text = languageDB.languages[index].languageName;
        interfaceLanguageName.text = languageDB.ui[interfaceIndex].languageName;
    }
}
