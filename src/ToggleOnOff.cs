/*
 * Flips its own object's active state on each call.
 */
using UnityEngine;

public class ToggleOnOff : MonoBehaviour
{
    public void Toggle()
    {
        gameObject.SetActive(!gameObject.activeSelf);
    }
}
