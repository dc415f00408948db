/*
 * Shows or hides the connector line object of one round disc.
 */
using UnityEngine;

public class RoundItem : MonoBehaviour
{
    [SerializeField] private GameObject lines;

    public void SetLine(bool value)
    {
        lines.SetActive(value);
    }
}
