/*
 * Fills one bag tile's three labels from a LetterData (an optional count, the letter and its
 * points), then picks the letter's font style from its bonus type.
 */
using UnityEngine;
using TMPro;

public class BagLetter : MonoBehaviour
{
    [SerializeField] private TextMeshPro letterTMP;
    [SerializeField] private TextMeshPro letterPoint;
    [SerializeField] private TextMeshPro letterNumber;

    public void Setup(LetterData ld, int nb = 0)
    {
        // A count of zero or less, which is the default, leaves the count label empty, so callers
        // that omit nb show no number.
        letterNumber.text = nb > 0?nb.ToString():"";
        letterTMP.text = ld.GetLetter();
        letterPoint.text = ld.points.ToString();
        // Uppercase is set before the switch, so bonus types without a case here still render
        // uppercase with no extra style.
        letterTMP.fontStyle = FontStyles.UpperCase;
        switch (ld.letterBonus)
        {
            case LetterData.LetterBonus.NONE:
                letterTMP.fontStyle = FontStyles.UpperCase;
                break;
            case LetterData.LetterBonus.BOLD:
                letterTMP.fontStyle = FontStyles.Bold | FontStyles.UpperCase;
                break;
            case LetterData.LetterBonus.ITALIC:
                letterTMP.fontStyle = FontStyles.Italic | FontStyles.UpperCase;
                break;
            case LetterData.LetterBonus.UNDERLINE:
                letterTMP.fontStyle = FontStyles.Underline | FontStyles.UpperCase;
                break;
        }
    }

}
