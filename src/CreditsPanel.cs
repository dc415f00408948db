/*
 * Rebuilds the credits screen each time it is enabled. For each of the three credit lists, a
 * pooled heading item is placed in its content area, and pooled entries are parented under that
 * heading's anchor. A found name is written as one TextMeshPro sprite tag per character. A name
 * not yet found shows the same placeholder sprite for each character, so only its length is shown.
 */
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CreditsPanel : MonoBehaviour
{
    [SerializeField] private Transform specialContent;
    [SerializeField] private Transform earlyContent;
    [SerializeField] private Transform thanksContent;

    [SerializeField] private CreditItem prefab;

    Pool<CreditItem> creditPool;

    private GameManager gm => GameManager.instance;

    private string ConvertNameToSprite(string theName)
    {
        string result = "";
        foreach (char l in theName)
        {
            result += LetterToSpriteNB(l);
        }

        return result;
    }

    private string ConvertNameToHidden(string theName)
    {
        string result = "";
        foreach (char l in theName)
        {
            // Every character maps to sprite 37, whatever the letter.
            result += $"<sprite=37>";
        }

        return result;
    }

    private string LetterToSpriteNB(char l)
    {
        // The sprite index is the character code minus 89. For example, 'a' (code 97) gives
        // <sprite=8>.
        return $"<sprite={(l - 89)}>";
    }

    private void Awake()
    {
        // The pool is created with 30 CreditItems under this panel.
        creditPool = new Pool<CreditItem>(prefab.gameObject, 30, transform, true);
    }

    private void OnEnable()
    {
        // Returns the items to the pool before respawning, so found flags that changed since the
        // last opening appear.
        creditPool.Clear();
        Spawn(gm.credits.specials, specialContent, "LOVE & SUPPORT");
        Spawn(gm.credits.earlyTester, earlyContent, "EARLY TESTERS");
        Spawn(gm.credits.thanks, thanksContent, "SPECIAL THANKS");
    }

    private void Spawn(List<CreditsKV> credits, Transform content, string creditName)
    {
        var go = creditPool.GetFree();
        go.transform.SetParent(content);
        // The heading sits at the content's origin. Entries get no position here, so their
        // placement is left to the anchor.
        go.transform.localPosition = Vector3.zero;
        go.Setup(creditName, CreditItem.CreditType.H3);
        go.gameObject.SetActive(true);

        foreach (var credit in credits)
        {
            var go_Credit = creditPool.GetFree();
            go_Credit.transform.SetParent(go.anchor);
            
            go_Credit.Setup(credit.found ? ConvertNameToSprite(credit.name) : ConvertNameToHidden((credit.name)), CreditItem.CreditType.P);
            go_Credit.gameObject.SetActive(true);
        }
    }
}
