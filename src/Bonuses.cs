/*
 * Shows an item for each AddBonusEvent whose bonus has its trigger or second trigger in this
 * instance's list, so several instances can each show their own subset. Items fill content, then
 * content2 and content3 once a column holds max. They can be stepped through forwards and
 * backwards with wraparound.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

public class Bonuses : MonoBehaviour
{
    [SerializeField] private BonusItem prefab;
    /// <summary>
    /// -1 means no column limit, so every item goes to content.
    /// </summary>
    [SerializeField] private int max = -1;
    [SerializeField] private List<BonusSO.Trigger> triggers;
    [SerializeField] private Transform content;
    [SerializeField] private Transform content2;
    [SerializeField] private Transform content3;

    private List<BonusItem> bonusItems = new List<BonusItem>();

    private void Awake()
    {
        EventBus<AddBonusEvent>.Subscribe(Add);
    }

    private void OnDestroy()
    {
        EventBus<AddBonusEvent>.Unsubscribe(Add);
    }

    public void Clear()
    {
        for (int i = 0; i < bonusItems.Count; i++)
        {
            bonusItems[i].Kill();
        }
        bonusItems.Clear();

    }

    public List<BonusSO> GetBonusSOs()
    {
        List<BonusSO> bonusSOs = new List<BonusSO>();
        foreach (var item in bonusItems)
        {
            bonusSOs.Add(item.BonusSO);
        }
        return bonusSOs;
    }

    public void Add(AddBonusEvent abe)
    {
        // A null or empty trigger list makes this instance accept no bonus.
        if (triggers == null || triggers.Count==0)
        {
            return;
        }

        if (!triggers.Contains(abe.bonusSO.trigger) && !triggers.Contains(abe.bonusSO.trigger2))
        {
            return;
        }

        var ct = content;
        // Example with max 4: items 0–3 go to content, 4–7 to content2 and 8 on to content3.
        // Overflow happens only when content2 is assigned.
        if (max != -1 && bonusItems.Count >= max && content2 != null)
        {
            ct = content2;
        }

        // content3 is considered only after content2 was chosen.
        if (ct == content2 && bonusItems.Count >= max * 2)
        {
            ct = content3;
        }

        var newbonus = Instantiate(prefab, ct);
        newbonus.Setup(abe.bonusSO);
        newbonus.gameObject.SetActive(true);

        // Offset uses the count before adding, less the items of the columns before this one, so
        // the new item's slot follows those already placed in its column.
        int count = bonusItems.Count;
        if (ct == content2) count -= max;
        if (ct == content3) count -= max * 2;
        float yOffset = Utils.TargetXPos(1.5f, 0.15f, count - 1, count);
        // The computed offset is negated and applied on y, so later items sit lower in their
        // column.
        newbonus.transform.localPosition = new Vector3(0, -yOffset, 0);

        bonusItems.Add(newbonus);
    }

    public BonusItem GetNextBonus(BonusItem bonusItem)
    {
        if (bonusItem == null)
        {
            // With no current item, stepping starts at the first item, or gives null when the list
            // is empty.
            if (bonusItems.Count > 0)
            {
                return bonusItems[0];
            }
            return null;
        }

        for (int i = 0; i < bonusItems.Count; i++)
        {
            if (bonusItems[i] == bonusItem)
            {
                // Steps forward with wraparound, so the last item leads to the first. An item not
                // in the list gives the first.
                return bonusItems[(i + 1) % bonusItems.Count];
            }
        }

        return bonusItems[0];
    }

    public BonusItem GetPreviousBonus(BonusItem bonusItem)
    {
        if (bonusItem == null)
        {
            if (bonusItems.Count > 0)
            {
                return bonusItems[bonusItems.Count-1];
            }
            return null;
        }

        for (int i = 0; i < bonusItems.Count; i++)
        {
            if (bonusItems[i] == bonusItem)
            {
                // Count is added before the modulo so the index stays non-negative: from index 0
                // this gives the last item.
                return bonusItems[(i - 1+ bonusItems.Count) % bonusItems.Count];
            }
        }

        return bonusItems[bonusItems.Count - 1];
    }
}
