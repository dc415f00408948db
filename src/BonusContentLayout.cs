/*
 * Stacks four description boxes vertically and recenters them. Each box's onChange event calls
 * ReBuild, so the layout follows any text change. Subscriptions are made in Awake and removed in
 * OnDestroy over the same list.
 */
using System.Collections.Generic;
using UnityEngine;

public class BonusContentLayout : MonoBehaviour
{
    private List<BonusDescContainer> bonusDescs;

    [SerializeField] private float spacer = 0.1f;
    [SerializeField] private BonusDescContainer whatBDC;
    [SerializeField] private BonusDescContainer ifBDC;
    [SerializeField] private BonusDescContainer upgradeBDC;
    [SerializeField] private BonusDescContainer currentlyBDC;

    void Awake()
    {
        bonusDescs = new List<BonusDescContainer>() {whatBDC, ifBDC, upgradeBDC, currentlyBDC};
        foreach (var item in bonusDescs)
        {
            item.onChange += ReBuild;
        }
    }

    private void OnDestroy()
    {
        foreach (var item in bonusDescs)
        {
            item.onChange -= ReBuild;
        }
    }

    [ContextMenu("Rebuild")]
    void ReBuild()
    {
        // Boxes are visited in order, and one with zero or negative height is hidden and leaves no
        // gap. Each shown box's centre goes below the previous one by the previous half height,
        // its own half height and spacer. Example: heights 1 and 2 with spacer 0.1 put the first
        // at y 0 and the second at -(0.5 + 1 + 0.1) = -1.6.
        float lastOne = 0;
        Vector3 pos = new Vector3(0, 0, -0.1f);
        float setYSize = 0;
        for (int i = 0; i < bonusDescs.Count; i++)
        {
            var height = bonusDescs[i].GetHeight();
            if (height>0)
            {
                bonusDescs[i].gameObject.SetActive(true);
                if (lastOne > 0)
                {
                    pos.y -= lastOne + height * 0.5f + spacer;
                }
                bonusDescs[i].transform.localPosition = pos;
                setYSize = pos.y;
                lastOne = height * 0.5f;
            }
            else
            {
                bonusDescs[i].gameObject.SetActive(false);
            }
        }

        //Recenter
        for (int i = 0; i < bonusDescs.Count; i++)
        {
            // setYSize holds the last shown box's y, so moving every box by half its magnitude
            // centres the span between the first and last centres. With -1.6 above, every box
            // moves up 0.8.
            bonusDescs[i].transform.Translate(Vector3.up*-setYSize*0.5f);
        }
    }
}
