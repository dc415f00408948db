/*
 * Builds a letter tooltip's text directly from its points, a line for its bonus type using party
 * values, and extra lines for three special letter indices. The text is not passed through
 * Translation.
 */
using UnityEngine;
using TMPro;

public class LetterInBagToolTip : MonoBehaviour
{
    [SerializeField] private TextMeshPro tooltip;

    PartyData pd => GameManager.instance.partyData;

    public void Setup(LetterData letterData)
    {
        // Letters worth zero points get no points line.
        if (letterData.points!=0)
        {
            tooltip.text = $"{letterData.points}<sprite=1>";
        }

        switch (letterData.letterBonus)
        {
            case LetterData.LetterBonus.BOLD:
                tooltip.text += $"\nReplay {pd.boldBonus} times";
                break;
            case LetterData.LetterBonus.ITALIC:
                tooltip.text += $"\n+{pd.italicBonus}<sprite=0>";
                break;
            case LetterData.LetterBonus.UNDERLINE:
                // The underline amount is divided by 100 before display: 150 shows as x1.5.
                tooltip.text += $"\nx{pd.underlineBonus*0.01f}<sprite=0>";
                break;
            case LetterData.LetterBonus.NONE:
                break;
            default:
                break;
        }


        // The special-index checks are separate ifs, and each adds its own line.
        if (letterData.indexOfLetter == LetterData.JOKER)
        {
            tooltip.text += "\nJOKER, replace any letter\nDestroyed after played";
        }

        if (letterData.indexOfLetter == LetterData.EXCLAMATION)
        {
            tooltip.text += "\nWith this, any letters count as a valid word\nDestroyed after played";
        }

        if (letterData.indexOfLetter == 28)
        {
            tooltip.text += "\nPlay it alone to get the best word with your letters\nDestroyed after played";
        }
    }
}
