/*
 * Rebuilds the bag display each time the object is enabled. Tiles from the previous showing are
 * destroyed, then one BagLetter is instantiated under bagContent for each entry in the party's
 * letter bag.
 */
using System.Collections.Generic;
using UnityEngine;

public class BagVisual : MonoBehaviour
{
    [SerializeField] private Transform bagContent;
    [SerializeField] BagLetter prefab;

    private List<BagLetter> bagLetters = new List<BagLetter>();

    private void OnEnable()
    {
        foreach (var item in bagLetters)
        {
            Destroy(item.gameObject);
        }

        bagLetters.Clear();

        var letters= GameManager.instance.party.letterBag.bag;

        for (int i = 0; i < letters.Count; i++)
        {
            var bl = Instantiate(prefab, bagContent);
            // Setup gets no count, so every tile's number label stays empty, and repeated letters
            // get separate tiles.
            bl.Setup(letters[i]);
            bagLetters.Add(bl);
            bl.gameObject.SetActive(true);
        }


    }
}
