/*
 * Animates a button's polygon top in step with its Button3D interactable state. Awake subscribes
 * to the button's interactability event and applies the current state once. SetOn and SetOff fade
 * the top's colour, spin the optional icon and set the flag that gates hover and press. Hover
 * plays a sound and a shake, and press dips the top and plays particles. Both kill the previous
 * sequence and reset the top first, so effects never stack.
 */
using DG.Tweening;
using Shapes;
using UnityEngine;
using UnityEngine.Events;

public class ButtonInteractor : MonoBehaviour
{
    [SerializeField] RegularPolygon top;
    [SerializeField] ParticleSystem ps;
    [SerializeField] private Color activeColor;
    [SerializeField] private Color inactiveColor;

    [SerializeField] private float enterEffetDuration = .2f;
    [SerializeField] private float enterEffetRotation = 15;
    [SerializeField] private float enterEffetScale = .2f;
    [SerializeField] private float onOffEffectDuration = .2f;

    [SerializeField] Transform icon;
    bool interactability;

    Button3D btn;
    Vector3 initscale;
    Sequence seq;
    [SerializeField] float startIconRotation;
    void Awake()
    {
        // Button3D must sit on the same GameObject. The subscription made here is removed in
        // OnDestroy.
        btn = GetComponent<Button3D>();
        btn.OnChangeInteractbility += ChangeInteractbility;
        if (icon != null)
            initscale = icon.transform.localScale;
        // When an icon exists, its current z angle replaces the serialized startIconRotation. The
        // inspector value only stays when icon is null.
        if (icon != null)
            startIconRotation = icon.localRotation.eulerAngles.z;
        // Applying the starting state here sets interactability and colours before any mouse event
        // can arrive.
        ChangeInteractbility(btn.interactable);
    }

    private void OnDestroy()
    {
        btn.OnChangeInteractbility -= ChangeInteractbility;
    }

    void ReInit()
    {
        // This is the top's rest pose: offset (-.04, .1, -.1), no rotation, unit scale. The press
        // sequence returns to this same position.
        top.transform.SetLocalPositionAndRotation(new Vector3(-.04f, .1f, -.1f), Quaternion.identity);
        top.transform.localScale = Vector3.one;
    }

    private void OnMouseEnter()
    {
        if (!interactability) return;
        FMODUnity.RuntimeManager.PlayOneShot(SoundManager.Instance.hover);
        // Killing the running tween and resetting the pose makes each hover shake start from rest
        // rather than from a half-shaken pose.
        seq.Kill();
        ReInit();
        ShakeAnim();
    }

    public void ShakeAnim()
    {
        seq = DOTween.Sequence();
        // The punch angle is drawn at random from ±enterEffetRotation (±15 degrees by default), so
        // each hover tilts differently.
        seq.Append(top.transform.DOPunchRotation(Vector3.forward * Random.Range(-enterEffetRotation, enterEffetRotation), enterEffetDuration, 10, 1));
        seq.Join(top.transform.DOShakeScale(enterEffetDuration, enterEffetScale, 10));

        seq.Play();
    }

    private void OnMouseDown()
    {
        if (!interactability) return;
        seq.Kill();
        ReInit();

        seq = DOTween.Sequence();
        // A press moves the top to (0,0,-.1) with a -2 degree tilt over .1s. It then moves back to
        // rest over .05s while its rotation returns over .1s.
        seq.Append(top.transform.DOLocalMove(new Vector3(0, 0, -.1f), .1f));
        seq.Join(top.transform.DOLocalRotate(Vector3.forward * -2, .1f));
        seq.Append(top.transform.DOLocalMove(new Vector3(-.04f, .1f, -.1f), .05f));
        seq.Join(top.transform.DOLocalRotate(Vector3.zero, .1f));
        ps.Play();
    }

    void ChangeInteractbility(bool status)
    {
        if (status)
        {
            SetOn();
            return;
        }
        SetOff();
    }

    [ContextMenu("SetOn")]
    void SetOn()
    {
        interactability = true;
        // The top's colour changes with or without an icon.
        DOTween.To(() => top.Color, (Color v) => top.Color = v, activeColor, onOffEffectDuration);
        if (icon == null) return;
        Sequence seq = DOTween.Sequence();
        // SetOn turns the icon to its start angle, and SetOff turns it to start+359. With
        // FastBeyond360 and linear ease, each toggle spins it almost a full turn.
        seq.Append(icon.transform.DOLocalRotate(Vector3.forward * startIconRotation, onOffEffectDuration, RotateMode.FastBeyond360).SetEase(Ease.Linear));
        // The scale shake lasts .5s and uses onOffEffectDuration as its strength. On completion
        // the scale returns to the value recorded in Awake.
        seq.Join(icon.DOShakeScale(.5f, onOffEffectDuration, 10));
        seq.OnComplete(delegate { icon.transform.localScale = initscale; });
        seq.Play();
    }

    [ContextMenu("SetOff")]
    void SetOff()
    {
        interactability = false;
        DOTween.To(() => top.Color, (Color v) => top.Color = v, inactiveColor, onOffEffectDuration);
        if (icon == null) return;
        Sequence seq = DOTween.Sequence();
        seq.Append(icon.transform.DOLocalRotate(Vector3.forward * (startIconRotation + 359), onOffEffectDuration, RotateMode.FastBeyond360).SetEase(Ease.Linear));
        seq.Join(icon.DOShakeScale(.5f, onOffEffectDuration, 10));
        seq.OnComplete(delegate { icon.transform.localScale = initscale; });
        seq.Play();
    }
}
