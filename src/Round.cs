/*
 * Shows round progress as a row of child discs, updated by the StringEvent whose id matches
 * eventID.
 */
using Shapes;
using System.Collections.Generic;
using UnityEngine;

public class Round : MonoBehaviour
{
    [SerializeField] private string eventID;
    [SerializeField] private float activeSize = 1.2f;
    [SerializeField] private float inactiveSize = 1f;
    [SerializeField] private Color activeColor;
    [SerializeField] private Color inactiveColor;
    private List<Disc> discs = new List<Disc>();

    private void Awake()
    {
        discs.AddRange(GetComponentsInChildren<Disc>());
        EventBus<StringEvent>.Subscribe(OnRoundChange);
    }

    private void OnDestroy()
    {
        EventBus<StringEvent>.Unsubscribe(OnRoundChange);
    }

    private void OnRoundChange(StringEvent se)
    {
        if (se.id != eventID) return;
        // Discs are taken in hierarchy order. With value 3 and five discs, the first three grow
        // and take activeColor, and only the first two show their line, so lines join active discs
        // only.
        for (int i = 0; i < discs.Count; i++)
        {
            bool active = (i + 1 <= se.value);
            bool needLine = (i + 1 < se.value);
            discs[i].Radius = (active) ? activeSize : inactiveSize;
            discs[i].Color = (active) ? activeColor : inactiveColor;
            discs[i].GetComponentInChildren<RoundItem>().SetLine(needLine);
        }
    }
}
