/*
 * Enables the button only when both the discard count and the discard-zone amount are above zero;
 * the count comes from StringEvents with id "ui_discard". The subscriptions last from Awake to
 * OnDestroy, so updates still arrive while the component is disabled.
 */
using System;
using UnityEngine;

public class DiscardBtnBehavior : MonoBehaviour
{
    Button3D btn;
    bool interactability;

    long _discard;
    long _discardZoneAmount;

    private void Awake()
    {
        btn = GetComponent<Button3D>();
        EventBus<StringEvent>.Subscribe(DiscardChanged);
        EventBus<DiscardZoneAmount>.Subscribe(DiscardZoneChanged);
    }

    private void OnDestroy()
    {
        EventBus<StringEvent>.Unsubscribe(DiscardChanged);
        EventBus<DiscardZoneAmount>.Unsubscribe(DiscardZoneChanged);
    }

    void DiscardChanged(StringEvent se)
    {
        if (se.id != "ui_discard") return;
        _discard = se.value;
        RefreshInteractability();
    }
    void DiscardZoneChanged(DiscardZoneAmount dza)
    {
        _discardZoneAmount = dza.value;
        RefreshInteractability();
    }

    void RefreshInteractability()
    {
        interactability = _discard > 0 && _discardZoneAmount > 0;
        btn.interactable = interactability;
    }
}
