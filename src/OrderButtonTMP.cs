/*
 * Sets its label to one of four fixed letter orders when a ui_order StringEvent arrives.
 */
using System;
using TMPro;
using UnityEngine;

public class OrderButtonTMP : MonoBehaviour
{
    [SerializeField] private TextMeshPro tmp;

    private void Awake()
    {
        EventBus<StringEvent>.Subscribe(SetText);
    }

    private void OnDestroy()
    {
        EventBus<StringEvent>.Unsubscribe(SetText);
    }

    private void SetText(StringEvent se)
    {
        if (se.id != "ui_order")
            return;

        // se.value is used as an index into orderTxt, so it must be from 0 to 3.
        tmp.text = orderTxt[se.value];
    }

    string[] orderTxt = new string[]
    {
        "ABCDE",
        "BCDAE",
        "AEBCD",
        "DACEB"
    };
}
