/*
 * One interface language option: flag, display name and the id LanguageDB searches by.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "LanguageUISO", menuName = "LanguageUISO", order = 0)]
public class LanguageUISO : ScriptableObject
{
    public Sprite flagSprite;
    public int id;
    public string languageName;
}
