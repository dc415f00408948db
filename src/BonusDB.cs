/*
 * Asset listing every BonusSO, with lookups by bonus value or index and random draws. The
 * list-returning draw keeps only bonuses whose minSpawnRound has been reached by the party's
 * current round and that the player does not already hold.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "BonusDB", menuName = "BonusDB")]
public class BonusDB : ScriptableObject
{
    [SerializeField] private List<BonusSO> bonuses;
    public int numberOfBonuses => bonuses.Count;

    PartyData pd => GameManager.instance.partyData;

    public Sprite GetSpriteFromBonus(BonusSO.Bonus bonus)
    {
        // Gives null when no entry has this bonus, because GetBonusSOFromBonus does.
        return GetBonusSOFromBonus(bonus)?.sprite;
    }

    public BonusSO GetBonusSOFromBonus(BonusSO.Bonus bonus)
    {
        foreach (var bs in bonuses)
        {
            if (bs.bonus == bonus)
            {
                return bs;
            }
        }
        return null;
    }

    public bool ContainBonus(BonusSO.Bonus bonus)
    {
        foreach (var bs in bonuses)
        {
            if (bs.bonus == bonus)
            {
                return true;
            }
        }
        return false;
    }

    public BonusSO GetBonusFromIndex(int index)
    {
        // The index is clamped, so a negative index returns the first entry and one past the end
        // returns the last.
        return bonuses[Mathf.Clamp(index, 0, bonuses.Count - 1)];
    }

    public List<BonusSO> GetRandomBonus(int size, List<BonusSO> currentBonuses = null)
    {
        List<BonusSO.Bonus> containBonuses = new List<BonusSO.Bonus>();

        if (currentBonuses != null)
        {
            foreach (var item in currentBonuses)
            {
                containBonuses.Add(item.bonus);
            }
        }
        
        List<BonusSO> returnedBonus = new List<BonusSO>();
        List<int> foundIndex = new List<int>();

        if (size>bonuses.Count)
        {
            // Asking for more than exist returns the stored list itself, with no round or
            // ownership filtering.
            return bonuses;
        }

        // No more are asked for than pass the round and ownership filters, so the rerolls below
        // always end.
        int eligible = 0;
        foreach (var b in bonuses)
            if (b.minSpawnRound <= pd.rounds && !containBonuses.Contains(b.bonus)) eligible++;
        // When nothing passes the filters, size becomes 0 and an empty list is returned.
        size = Mathf.Min(size, eligible);

        for (int i = foundIndex.Count; i < size; i++)
        {
            // Indices are drawn until size distinct ones pass both filters. foundIndex stops the
            // same entry being picked twice.
            int rand = MyRandom.Range(0, bonuses.Count);
            // Rerolls until valid.
            while (foundIndex.Contains(rand) || bonuses[rand].minSpawnRound> pd.rounds || containBonuses.Contains(bonuses[rand].bonus))
            {
                rand = MyRandom.Range(0, bonuses.Count);
            }

            returnedBonus.Add(bonuses[rand]);
            foundIndex.Add(rand);
        }

        return returnedBonus;
    }

    public BonusSO GetRandomBonus()
    {
        // Uses UnityEngine.Random instead of MyRandom, and applies no round or ownership filter.
        return bonuses[Random.Range(0, bonuses.Count)];
    }
}
