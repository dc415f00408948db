/*
 * Lays out the active children in a grid every frame, in edit mode as well. Each child's column
 * and row index are multiplied by the matching part of space.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[ExecuteAlways]
public class CustomGridLayout : MonoBehaviour
{
    [SerializeField] private Vector3 space;
    [SerializeField] private int maxCol = 0;

    [SerializeField] List<Transform> childs = new List<Transform>();

    private void Update()
    {
        Gridify();
    }

    void Gridify()
    {
        GetChilds();

        // Without maxCol, the column count is the rounded-up square root of the child count. For
        // example, 10 children give 4 columns and 3 rows.
        int col = Mathf.CeilToInt(Mathf.Sqrt(childs.Count));
        if(maxCol > 0)
        {
            col = maxCol;
        }

        for (int i = 0; i < childs.Count; i++)
        {
            int indexX = i % col;
            // Rows are counted upward, so a negative space.y is needed to stack rows downward.
            float indexY = Mathf.Floor(i / (float)col);
            childs[i].localPosition = new Vector3(space.x * indexX, space.y * indexY, 0);
        }
    }

    void GetChilds()
    {
        childs.Clear();
        for (int i = 0; i < transform.childCount; i++)
        {
            var child = transform.GetChild(i);
            if(child.gameObject.activeSelf == true)
            {
                childs.Add(child);
            }
        }
    }
}
