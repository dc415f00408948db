/*
 * Fills a bag entry with a bonus's translated name and sets up its tooltip, which starts hidden.
 */
using TMPro;
using UnityEngine;

public class BonusInBag : MonoBehaviour
{
    [SerializeField] private BonusToolTip bonusToolTip;
    [SerializeField] private TextMeshPro bonusTitle;

    public void Setup(BonusSO bonusSO)
    {
        bonusTitle.text = Translation.Get(bonusSO.nameKey);
        bonusToolTip.Setup(bonusSO);
        bonusToolTip.gameObject.SetActive(false); 
    }
}
