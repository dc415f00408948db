/*
 * Binds a card to a BonusSO, keeping the reference and showing its translated name and
 * description.
 */
using UnityEngine;
using TMPro;

public class BonusCard : MonoBehaviour
{
    [SerializeField] private TextMeshPro bonusName;
    [SerializeField] private TextMeshPro bonusDesc;

    public BonusSO bonusSO;

    public void Setup(BonusSO bso)
    {
        bonusSO = bso;
        bonusName.text = Translation.Get(bso.nameKey);
        bonusDesc.text = Translation.Get(bso.descKey);
    }
}
