/*
 * Each time the tab is enabled, refills a pool of bonus items from the party's bonuses, skipping
 * invisible ones. It then keeps the end marker last, moves the content down by 10 units and clamps
 * the scroll.
 */
using UnityEngine;

public class BonusTab : MonoBehaviour
{
    [SerializeField] BonusItem bonusInBag;
    [SerializeField] Transform contentBonuses;
    [SerializeField] Transform endTransform;
    [SerializeField] ScrollContent scrollContent;
    Pool<BonusItem> poolBonus;

    private PartyData pd => GameManager.instance.partyData;

    private void Awake()
    {
        poolBonus = new Pool<BonusItem>(bonusInBag.gameObject, 15, contentBonuses);

    }

    private void OnEnable()
    {
        GenerateBonus();
    }

    private void GenerateBonus()
    {
        poolBonus.Clear();
        foreach (BonusSO bonusSO in pd.bonuses)
        {
            if (bonusSO.invisible)
                continue;

            BonusItem bonusItem = poolBonus.GetFree();
            bonusItem.Setup(bonusSO);
            bonusItem.gameObject.SetActive(true);
        }
        // Puts endTransform after the newly activated items in sibling order.
        endTransform.SetAsLastSibling();
        contentBonuses.Translate(Vector3.down * 10);

        scrollContent.Clamp();
    }

 
}
