/*
 * An editor context-menu command that builds a credits layout from a tab-separated text asset.
 * Each line's first non-empty column decides what is made. Columns 0 to 2 create headings stacked
 * downward by a running offset, and column 2 can instead move one of three fixed sections into
 * place. Column 3 puts a paragraph under the anchor of the last heading. The offset is multiplied
 * by indexMult to get the local Y position.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;

public class CreditMaker : MonoBehaviour
{
    [SerializeField] private TextAsset textAsset;
    [SerializeField] private CreditItem prefab;
    [SerializeField] private GameObject emptyGO;
    [SerializeField] private Transform content;
    [SerializeField] private Transform love;
    [SerializeField] private Transform early;
    [SerializeField] private Transform special;
    [SerializeField] private float indexMult = 0.8f;

    [ContextMenu("MakeWIthoutLayout")]
    void MakeWitoutLayout()
    {
        // Splits on newline only, so each line may keep a trailing carriage return until it is
        // trimmed.
        var split = textAsset.text.Split('\n');
        
        Transform lastAnchor = null;
        float posOffset = 0;
        foreach (var line in split)
        {
            // Trimmed, so a blank line saved with Windows line endings is skipped too.
            if(line.Trim() == string.Empty) continue;
            var lineSplit = line.Split('\t');
            // Every non-blank line must have at least four tab-separated fields, or
            // lineSplit[index] throws.
            for (var index = 0; index < 4; index++)
            {
                var s = lineSplit[index].Trim();
                if(s == string.Empty) continue;

                switch (index)
                {
                    // An H1 adds 0.25 of space before it and 1 after. The first H1 lands at 0.25 ×
                    // 0.8 = 0.2 below the origin, and the offset becomes 1.25.
                    case 0:
                        posOffset += 0.25f;

                        var item = Instantiate(prefab, content);
                        item.transform.localPosition = Vector3.down * (posOffset * indexMult);
                        item.Setup(s, (CreditItem.CreditType)index);
                        item.gameObject.SetActive(true);
                        
                        lastAnchor = item.anchor;
                        posOffset += 1;
                        break;
                    case 1:
                        // An H2 gets only 0.125 of space before it.
                        posOffset += 0.125f;
                        var item1 = Instantiate(prefab, content);
                        item1.transform.localPosition = Vector3.down * (posOffset * indexMult);
                        item1.Setup(s, (CreditItem.CreditType)index);
                        item1.gameObject.SetActive(true);
                        lastAnchor = item1.anchor;
                        posOffset += 1;
                        break;
                    case 2:
                        // These marker words reposition existing section transforms instead of
                        // spawning. Each reserves its own height: 1.5, 4.5 or 17.5 offset units.
                        if (s == "LOVE")
                        {
                            love.localPosition = Vector3.down * (posOffset * indexMult);
                            // Moves the section to the end of its sibling order, after everything
                            // placed so far.
                            love.SetAsLastSibling();
                            posOffset += (1 + 0.5f);
                            break;
                        }

                        if (s == "EARLYTESTERS")
                        {
                            early.localPosition = Vector3.down * (posOffset * indexMult);
                            early.SetAsLastSibling();
                            posOffset += (1 + 3.5f);
                            break;
                        }
                        if (s == "SPECIALTHANKS")
                        {
                            special.localPosition = Vector3.down * (posOffset * indexMult);
                            special.SetAsLastSibling();
                            posOffset += (1 + 16.5f);
                            break;
                        }
                        var item2 = Instantiate(prefab, content);
                        item2.transform.localPosition = Vector3.down * (posOffset * indexMult);
                        item2.Setup(s, (CreditItem.CreditType)index);
                        item2.gameObject.SetActive(true);
                        lastAnchor = item2.anchor;
                        posOffset += 1;
                        break;
                    case 3:
                        // The paragraph is placed inside the last heading's anchor and gets no
                        // position of its own. Even so, it still pushes the running offset down by
                        // 1.
                        var itemL = Instantiate(prefab, lastAnchor);
                        itemL.Setup(s, (CreditItem.CreditType)index);
                        itemL.gameObject.SetActive(true);
                        posOffset += 1;
                        break;
                }
            }
        }
    }
}
