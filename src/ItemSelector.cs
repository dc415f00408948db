/*
 * Component with enable, disable and select hooks whose bodies are empty.
 */
using UnityEngine;

public class ItemSelector : MonoBehaviour
{
    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    public void OnSelect()
    {
    }
}
