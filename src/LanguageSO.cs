/*
 * Bundles one playable language: dictionary, letter bag, flag, names and a culture code defaulting
 * to en-US.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "LanguageSO", menuName = "LanguageSO", order = 0)]
public class LanguageSO : ScriptableObject
{
    public Dictionnary dictionnary;
    public LetterBag letterBag;
    public Sprite flagSprite;
    public string dictionaryString;
    public string languageName;
    public string culture = "en-US";
}
