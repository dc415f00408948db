/*
 * Cycles the UI language or the game language forwards or backwards and shows the selected
 * language's name in a label. The UI language is stored as an id in Translation.language, so each
 * step turns the id into an index in languageDB.ui and back, broadcasts TranslateRefresh and saves
 * the id to PlayerPrefs. The game language is an index kept directly in gm.options.gameLanguage.
 */
using TMPro;
using UnityEngine;

public class LanguageButton : MonoBehaviour
{
    [SerializeField] SpriteRenderer icon;
    [SerializeField] LanguageType languageType;
    [SerializeField] TextMeshPro languageName;

    public enum LanguageType
    {
        GAME,
        UI
    }

    GameManager gm => GameManager.instance;

    private void OnEnable()
    {
        SetSprite();
    }

    public void ChangeLanguage()
    {
        if (languageType == LanguageType.UI)
        {
            int i = gm.gameData.languageDB.GetIndexFromUIID(Translation.language);
            i++;
            // Wraps past the end, so with 3 UI languages index 2 becomes 0.
            i %= gm.gameData.languageDB.ui.Count;
            Translation.language = gm.gameData.languageDB.ui[i].id;
            EventBus<TranslateRefresh>.Trigger(new TranslateRefresh());

            PlayerPrefs.SetInt("Language", Translation.language);
        }

        if (languageType == LanguageType.GAME)
        {
            gm.options.gameLanguage++;
            gm.options.gameLanguage %= gm.gameData.languageDB.languages.Count;
        }

        SetSprite();
    }

    public void NextLanguage() => ChangeLanguage();
    public void PreviousLanguage()
    {
        if (languageType == LanguageType.UI)
        {
            int i = gm.gameData.languageDB.GetIndexFromUIID(Translation.language);
            i--;
            // Wraps below zero to the last entry, the mirror of the modulo in ChangeLanguage.
            if (i < 0)
                i = gm.gameData.languageDB.ui.Count - 1;
            Translation.language = gm.gameData.languageDB.ui[i].id;
            EventBus<TranslateRefresh>.Trigger(new TranslateRefresh());
            PlayerPrefs.SetInt("Language", Translation.language);
        }

        if (languageType == LanguageType.GAME)
        {
            gm.options.gameLanguage--;
            if (gm.options.gameLanguage < 0)
                gm.options.gameLanguage = gm.gameData.languageDB.languages.Count - 1;
        }

        SetSprite();
    }

    void SetSprite()
    {
        // Sets the label text only. In UI mode the id is resolved through GetLanguageUISOFromUIID
        // instead of by index.
        if (languageType == LanguageType.GAME)
            languageName.text = gm.gameData.languageDB.languages[gm.options.gameLanguage].languageName;
        if (languageType == LanguageType.UI)
            languageName.text = gm.gameData.languageDB.GetLanguageUISOFromUIID(Translation.language).languageName;

    }
}
