/*
 * Clicking this object's collider activates the party's bonus list panel through the GameManager
 * instance.
 */
using UnityEngine;

public class SquareBonusOpenPanel : MonoBehaviour
{
    void OnMouseDown()
    {
        GameManager.instance.party.bonusListPanel.SetActive(true);
    }
}
