/*
 * Each time it is enabled, shows the flag sprite and dictionary text of the game language selected
 * by gm.options.gameLanguage.
 */
using TMPro;
using UnityEngine;

public class LanguageOptionBtn : MonoBehaviour
{
    [SerializeField] SpriteRenderer icon;
    [SerializeField] TextMeshPro dictionary;

    GameManager gm => GameManager.instance;

    private void OnEnable()
    {
        LanguageSO lso = gm.gameData.languageDB.languages[gm.options.gameLanguage];
        icon.sprite = lso.flagSprite;
        dictionary.text = lso.dictionaryString;
    }
}
