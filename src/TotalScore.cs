/*
 * Displays the total score and glides the text toward a side chosen by SetAnchor.
 */
using Shapes;
using TMPro;
using UnityEngine;

public class TotalScore : MonoBehaviour
{
    [SerializeField] private TextMeshPro totalScoreTMP;
    [SerializeField] private Vector3 offset;
    [SerializeField] private float margin = 1.2f;
    [SerializeField] private Rectangle bgRect;
    private Vector3 targetPos;

    public void SetScore(int score)
    {
        totalScoreTMP.text = score.ToString();
    }

    public void SetAnchor(int anchor)
    {
        if (anchor < 0)
        {
            totalScoreTMP.alignment = TextAlignmentOptions.Left;
        }
        if (anchor == 0)
        {
            totalScoreTMP.alignment = TextAlignmentOptions.Center;
        }
        if (anchor > 0)
        {
            totalScoreTMP.alignment = TextAlignmentOptions.Right;
        }
        // Only the anchor's sign picks the alignment, but its size scales the shift: anchor 1
        // aligns right and targets x = -1.2 plus offset, while anchor -1 aligns left at +1.2.
        targetPos = Vector3.right * margin * -anchor + offset;
    }

    private void Update()
    {
        totalScoreTMP.transform.localPosition = Utils.ExpDecay(totalScoreTMP.transform.localPosition, targetPos, 10f, Time.deltaTime);
    }
}
