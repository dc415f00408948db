/*
 * Fills a text field with the translated name of the given BonusRound's bonus.
 */
using TMPro;
using UnityEngine;

public class EndItemBonus : MonoBehaviour
{
    [SerializeField]
    private TextMeshPro bonusName;

    public void Setup(BonusRound br)
    {
        bonusName.text = Translation.Get(br.bonus);
    }
}
