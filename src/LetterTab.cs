/*
 * Rebuilds a summary of the party's letter bag each time the tab is enabled. It clears the pool,
 * sorts and counts equal letters, then sets up one pooled entry per distinct letter with its
 * count.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using TMPro;

public class LetterTab : MonoBehaviour
{
    [SerializeField] private LetterInBagPrefab letterInBag;
    [SerializeField] private Transform contentLetter;
    Pool<LetterInBagPrefab> poolLetter;

    void Awake()
    {
        poolLetter = new Pool<LetterInBagPrefab>(letterInBag.gameObject, 120, contentLetter, true);
    }

    private void OnEnable()
    {
        GenerateLetter();
    }

    void GenerateLetter()
    {
        poolLetter.Clear();

        var list = GameManager.instance.party.letterBag.bag;
        // Sorting by ClassicValue then points places equal letters next to each other, which the
        // run counting below needs. The sort builds a new list and leaves the bag unchanged.
        list = list.OrderBy(v => v.ClassicValue).ThenBy(v => v.points).ToList();
        Dictionary<LetterData, int> lettersInBag = new Dictionary<LetterData, int>();

        LetterData currentLetter = null;
        for (int i = 0; i < list.Count; i++)
        {
            // A new run starts whenever a letter differs from the previous one and is keyed by the
            // run's first LetterData, so A, A, B gives A with 2 and B with 1.
            if (currentLetter == null || !currentLetter.IsTheSame(list[i]))
            {
                lettersInBag.Add(list[i], 1);
                currentLetter = list[i];
            }
            else
            {
                lettersInBag[currentLetter]++;
            }
        }

        foreach (var l in lettersInBag)
        {
            var letter = poolLetter.GetFree();
            letter.Setup(l.Key, l.Value);
            letter.gameObject.SetActive(true);
        }
    }
}
