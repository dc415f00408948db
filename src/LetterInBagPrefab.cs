/*
 * Shows one letter type of the bag with its count and fills its tooltip. The tooltip key is the
 * base letter text plus, for bonus letters, a line chosen from Translation.tooltipKey by the
 * bonus's enum value, and its arguments are filled from party data.
 */
using UnityEngine;
using TMPro;

public class LetterInBagPrefab : MonoBehaviour
{
    [SerializeField] private LetterVisual letterVisual;
    [SerializeField] private TextMeshPro number;
    [SerializeField] private Tooltip tooltip;

    GameManager gm => GameManager.instance;
    PartyData pd => GameManager.instance.partyData;

    public void Setup(LetterData letterData, int nb)
    {
        letterVisual.Setup(letterData, overrideTooltip: true);
        // Count is shown with a leading x, for example "x3".
        number.text= $"x{nb}";

        SetTooltip(letterData);

    }

    private void SetTooltip(LetterData _letterData)
    {
        tooltip.tipKey = Translation.Get("tooltip_letter");

        if (_letterData.letterBonus != LetterData.LetterBonus.NONE)
        {
            // tooltipKey is indexed by the enum's integer value, so its entries must follow the
            // LetterBonus order.
            tooltip.tipKey += '\n' + Translation.Get(Translation.tooltipKey[(int)_letterData.letterBonus]);

            
        }

        // arg0 is the letter's points and arg1 the amount for its bonus type. arg2 is always
        // empty.
        tooltip.arg0 = _letterData.points.ToString();
        tooltip.arg1 = "";
        tooltip.arg2 = "";

        switch (_letterData.letterBonus)
        {
            case LetterData.LetterBonus.BOLD:
                tooltip.arg1 = pd.boldBonus.ToString();
                break;
            case LetterData.LetterBonus.ITALIC:
                tooltip.arg1 = pd.italicBonus.ToString();
                break;
            case LetterData.LetterBonus.UNDERLINE:
                // The underline amount is divided by 100 before display: 150 shows as 1.5.
                tooltip.arg1 = (pd.underlineBonus *0.01f).ToString();
                break;
            case LetterData.LetterBonus.SPECIALLETTER:
                tooltip.arg1 = pd.specialLetterBonus.ToString();
                break;
            case LetterData.LetterBonus.SPECIALJOKER:
            // Joker and exclamation letters get no arg1.
            case LetterData.LetterBonus.SPECIALEXCLAMATION:
                break;
            default:
                break;
        }

    }
}
