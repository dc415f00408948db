/*
 * Keeps the validate button enabled only when interaction is allowed, the current word is valid
 * and no tutorial is active. Each of three events updates one of these flags and recomputes the
 * result.
 */
using UnityEngine;

public class ValidateBtnBehavior : MonoBehaviour
{
    private Button3D btn;
    /// <summary>
    /// The word validity and tutorial flags start false, so the button stays disabled until a valid
    /// word is reported.
    /// </summary>
    private bool _wordValidity;
    private bool _interactability;
    private bool _tutoIsActive;

    private void Awake()
    {
        btn = GetComponent<Button3D>();
        _interactability = btn.interactable;
        EventBus<WordValidity>.Subscribe(OnWordValidityChanged);
        EventBus<CanInteractEvent>.Subscribe(OnInteractionChanged);
        EventBus<TutoIsActiveEvent>.Subscribe(OnTutoActivityChanged);
    }

    private void OnDestroy()
    {
        EventBus<WordValidity>.Unsubscribe(OnWordValidityChanged);
        EventBus<CanInteractEvent>.Unsubscribe(OnInteractionChanged);
        EventBus<TutoIsActiveEvent>.Unsubscribe(OnTutoActivityChanged);
    }
    private void OnTutoActivityChanged(TutoIsActiveEvent tiae)
    {
        _tutoIsActive = tiae.value;
        SetInteractability();
    }

    private void OnInteractionChanged(CanInteractEvent cie)
    {
        _interactability = cie.value;
        SetInteractability();
    }

    private void OnWordValidityChanged(WordValidity wv)
    {
        _wordValidity = wv.value;
        SetInteractability();
    }

    private void SetInteractability()
    {
        bool calculatedInteractability = _interactability && _wordValidity && !_tutoIsActive;
        // The button sound plays only when the state actually flips, not on every event.
        if (btn.interactable != calculatedInteractability)
        {
            btn.interactable = calculatedInteractability;
            SoundManager.Instance.ValidateBtnSound(calculatedInteractability);
        }
    }
}
