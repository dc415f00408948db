/*
 * Refreshes a clock label at most once every three seconds with the local short time, or clears it
 * when showTimer is off.
 */
using System;
using TMPro;
using UnityEngine;

public class PlayTimer : MonoBehaviour
{
    [SerializeField]
    private TextMeshPro text;
    private float nextCheck;

    private void Update()
    {
        SetTimer();
    }

    private void SetTimer()
    {
        // nextCheck starts at 0, so the first Update sets the text.
        if (Time.time > nextCheck)
        {
            nextCheck = Time.time + 3f;
            if (GameManager.instance.options.showTimer)
            {
                text.text = DateTime.Now.ToShortTimeString();
            }
            else
            {
                text.text = "";
            }
        }
    }
}
