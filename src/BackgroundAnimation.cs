/*
 * Drives the background material. Point and mult values arriving as StringEvents tween the
 * shader's _Limit float, and a context-menu action tweens its four colors to one preset index.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class BackgroundAnimation : MonoBehaviour
{
    [SerializeField] private MeshRenderer mr;
    [SerializeField] private Color[] dotBGColor;
    [SerializeField] private Color[] dotColor;
    [SerializeField] private Color[] sqrColor;
    [SerializeField] private Color[] sqrBGColor;


    long point;
    long mult;

    private void Awake()
    {
        EventBus<StringEvent>.Subscribe(OnChange);
    }

    private void OnDestroy()
    {
        EventBus<StringEvent>.Unsubscribe(OnChange);
    }

    private void OnChange(StringEvent se)
    {
        if(se.id == "ui_point")point = se.value;
        else if(se.id == "ui_mult")mult = se.value;
        else return;

        // Uses the latest value of both, e.g. point 30 and mult 45 give 4.95. Events with other
        // IDs return before any tween.
        float toHide = (mult - point) * 0.33f;

        mr.material.DOFloat(toHide, "_Limit", 0.16f);
    }

    [SerializeField] int f;
    [ContextMenu("Change")]
    void Change()
    {
        OnChangeColor(f);
    }

    /// <summary>
    /// i must be a valid index in all four color arrays.
    /// </summary>
    private void OnChangeColor(int i)
    {
        mr.material.DOColor(dotBGColor[i], "_MainColor3", 0.2f);
        mr.material.DOColor(dotColor[i], "_MainColor1", 0.2f);
        mr.material.DOColor(sqrBGColor[i], "_MainColor4", 0.2f);
        mr.material.DOColor(sqrColor[i], "_MainColor2", 0.2f);
    }
}
