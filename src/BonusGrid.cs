/*
 * Every half second, lays the children of content onto the matching bonusSlot positions when their
 * count has changed, then moves this object to target plus one offset for each row the children
 * fill. Children beyond the end of bonusSlot keep their position.
 */
using System.Collections.Generic;
using UnityEngine;

public class BonusGrid : MonoBehaviour
{
    [SerializeField] List<Transform> bonusSlot;
    [SerializeField] Transform content;
    [SerializeField] Vector3 target;
    [SerializeField] Vector3 offset;

    [SerializeField] int cols = 3;
    /// <summary>
    /// Starts at -1 so the first check always reorders, even when content has no children.
    /// </summary>
    int lastChilds = -1;
    float nextCheck;

    private void Update()
    {
        int childs = content.childCount;
        float t = Time.time;
        if (t > nextCheck)
        {
            if (lastChilds != childs)
                ReOrder();

            lastChilds = childs;
            nextCheck = t + 0.5f;
            Positionner();
        }
    }

    [ContextMenu("ReOrder")]
    private void ReOrder()
    {
        for (int i = 0; i < content.childCount; i++)
        {
            // Each child is placed 0.01 along negative z from its slot.
            if (i < bonusSlot.Count)
                content.GetChild(i).localPosition = bonusSlot[i].localPosition + Vector3.back * 0.01f;
        }
    }

    [ContextMenu("Positionner")]
    private void Positionner()
    {
        // Rows are rounded up: 7 children with 3 cols gives ceil(2.33) = 3, so target + 3 *
        // offset, while 0 children gives target.
        this.transform.localPosition = target + Mathf.Ceil((float)content.childCount / (float)cols) * offset;

    }

}
