/*
 * Lists the bonuses of one trigger type as small info entries and grows an optional background
 * polygon by 0.75 per entry. Init subscribes to new bonuses and new games. A new game destroys
 * every entry, shrinks the polygon by the same amount for each, and unsubscribes, so Init must run
 * again.
 */
using System.Collections.Generic;
using UnityEngine;
using static BonusSO;

public class RoundRewards : MonoBehaviour
{
    [SerializeField] private Transform content;
    [SerializeField] private BonusSmallInfo bonusPrefab;
    [SerializeField] private BonusSO.Trigger trigger;
    [SerializeField] private PolygonCreator polygonCreator;
    private List<BonusSmallInfo> bonuses = new List<BonusSmallInfo>();

    public void Init()
    {
        EventBus<NewGameEvent>.Subscribe(ResetAllBonuses);
        EventBus<AddBonusEvent>.Subscribe(AddBonus);
    }

    public void Unsubscribe()
    {
        EventBus<AddBonusEvent>.Unsubscribe(AddBonus);
        EventBus<NewGameEvent>.Unsubscribe(ResetAllBonuses);
    }

    public void ResetAllBonuses(NewGameEvent nge)
    {
        foreach (var bsi in bonuses)
        {
            bsi.Clear();
            Destroy(bsi.gameObject);
            polygonCreator?.Extend(new Vector2(0, -0.75f));
        }
        bonuses.Clear();
        Unsubscribe();
    }

    private void AddBonus(AddBonusEvent abe)
    {
        if (trigger != abe.bonusSO.trigger) return;

        BonusSmallInfo newBonus = Instantiate(bonusPrefab, content);
        newBonus.Setup(abe.bonusSO, this);
        bonuses.Add(newBonus);
        polygonCreator?.Extend(new Vector2(0, 0.75f));
    }

    public void RemoveBonusFromList(BonusSmallInfo bsi)
    {
        // Entries get this panel in Setup; removing one here keeps later resets and activation
        // toggles from touching it.
        bonuses.Remove(bsi);
    }

    public void SetRoundRewardActivation(bool value)
    {
        foreach (var b in bonuses)
        {
            b.canActivate = value;
        }
    }
}
