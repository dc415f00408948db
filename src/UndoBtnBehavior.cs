/*
 * Enables the undo button only while the latest CasesAmount event reports a positive amount.
 */
using UnityEngine;

public class UndoBtnBehavior : MonoBehaviour
{
    private Button3D btn;
    private bool _interactability;

    private void Awake()
    {
        btn = GetComponent<Button3D>();
        _interactability = btn.interactable;
        EventBus<CasesAmount>.Subscribe(OnCasesAmountChanged);
    }

    private void OnDestroy()
    {
        EventBus<CasesAmount>.Unsubscribe(OnCasesAmountChanged);
    }

    private void OnCasesAmountChanged(CasesAmount ca)
    {
        bool newInteractability = ca.amount > 0;
        // The cached state starts from the button's own, so an unchanged state is never
        // re-applied.
        if (_interactability == newInteractability) return;
        btn.interactable = newInteractability;
        _interactability = newInteractability;
    }
}
