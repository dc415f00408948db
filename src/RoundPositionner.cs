/*
 * Places progression rounds along a sine curve and fills each gap between neighbouring rounds with
 * evenly spaced discs taken from the panel. The rounds list belongs to the panel, so its count
 * before adding is the new round's slot: with spacer 2, the third round sits at x = 4.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoundPositionner : MonoBehaviour
{
    [SerializeField] private float sinMult = 1;
    [SerializeField] private float vSize = 1;
    [SerializeField] private float spacer;
    [SerializeField] private ProgressionPanel progressionPanel;
    [SerializeField] private uint discBetween = 4;
    private List<ProgressionItem> rounds => progressionPanel.rounds;
    public void AddRound(ProgressionItem round)
    {
        round.transform.parent = transform;
        Vector3 pos = GetPosFromX(rounds.Count * spacer);
        round.transform.localPosition = pos;
        rounds.Add(round);
        AddDots();
    }
    
    private Vector3 GetPosFromX(float x)
    {
        Vector3 output = Vector3.right * x;
        // Height is vSize × sin(x × sinMult), so vSize sets the amplitude and sinMult the
        // frequency.
        output.y = vSize * Mathf.Sin(x * sinMult);
        output.z = 0;
        return output;
    }
    
    private void AddDots()
    {
        // Discs go only between the two newest rounds, so the first round gets none.
        if (rounds.Count <= 1)  return;
        float xFrom = rounds[rounds.Count - 2].transform.localPosition.x;
        float xSpan = rounds[rounds.Count - 1].transform.localPosition.x - xFrom;
        for (int i = 0; i < discBetween; i++)
        {
            // Dividing by discBetween + 1 keeps every disc strictly inside the span and the gaps
            // even; with 4 discs the ratios are 1/5 to 4/5.
            float ratio = (i + 1) / (discBetween + 1f);
            var disc = progressionPanel.GetFreeDisc();
            disc.transform.SetParent(transform);
            disc.transform.localPosition = GetPosFromX(xFrom + xSpan * ratio);
            disc.gameObject.SetActive(true);
        }
    }
}
