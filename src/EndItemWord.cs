/*
 * Shows a scored word and its point total in two text fields, filled from a WordAndPoint by Setup.
 */
using TMPro;
using UnityEngine;

public class EndItemWord : MonoBehaviour
{
    [SerializeField]
    private TextMeshPro word;
    [SerializeField]
    private TextMeshPro score;

    public void Setup(WordAndPoint wap)
    {
        word.text = wap.word;
        score.text = wap.points.ToString();         
    }
}
