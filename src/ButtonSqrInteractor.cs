/*
 * Works like ButtonInteractor for a Polygon top, with a few differences. Hover uses a rotation
 * shake instead of a random punch and plays no sound. The colour fades on a separate topColor
 * polygon inside the on/off sequence. The icon is required and spins between 0 and 359 degrees.
 * Awake links to the same-object Button3D and applies its current state, and OnDestroy unlinks it.
 */
using DG.Tweening;
using Shapes;
using UnityEngine;
using UnityEngine.Events;

public class ButtonSqrInteractor : MonoBehaviour
{
    [SerializeField] Polygon top;
    [SerializeField] Polygon topColor;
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
    void Awake()
    {
        btn = GetComponent<Button3D>();
        btn.OnChangeInteractbility += ChangeInteractbility;
        // The icon's starting scale is stored so that each on/off shake can restore it.
        initscale = icon.transform.localScale;
        ChangeInteractbility(btn.interactable);
    }

    private void OnDestroy()
    {
        btn.OnChangeInteractbility -= ChangeInteractbility;
    }

    void ReInit()
    {
        // This rest pose matches the end point of the press sequence below.
        top.transform.SetLocalPositionAndRotation(new Vector3(-.04f, .1f, -.1f), Quaternion.identity);
        top.transform.localScale = Vector3.one;
    }

    private void OnMouseEnter()
    {
        if (!interactability) return;
        seq.Kill();
        ReInit();

        seq = DOTween.Sequence();
        // The rotation shake has a strength of enterEffetRotation degrees (15 by default) and a
        // vibrato of 10, over enterEffetDuration.
        seq.Append(top.transform.DOShakeRotation(enterEffetDuration, enterEffetRotation, 10));
        seq.Join(top.transform.DOShakeScale(enterEffetDuration, enterEffetScale, 10));

        seq.Play();
    }

    private void OnMouseDown()
    {
        if (!interactability) return;
        seq.Kill();
        ReInit();

        seq = DOTween.Sequence();
        // A press dips the top to (0,0,-.1) with a -2 degree tilt, then returns it to rest.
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
        // This local sequence is separate from the field seq, so the Kill calls in hover and press
        // never stop the on/off animation.
        Sequence seq = DOTween.Sequence();
        // Turning to 0 here, and to 359 in SetOff with FastBeyond360, makes each toggle spin the
        // icon nearly a full turn.
        seq.Append(icon.transform.DOLocalRotate(Vector3.zero, onOffEffectDuration, RotateMode.FastBeyond360).SetEase(Ease.Linear));
        seq.Join(DOTween.To(() => topColor.Color, (Color v) => topColor.Color = v, activeColor, onOffEffectDuration));
        seq.Join(icon.DOShakeScale(.5f, onOffEffectDuration, 10));
        // The scale resets once the whole sequence ends. With the defaults, the .5s shake outlasts
        // the .2s rotation and fade.
        seq.OnComplete(delegate { icon.transform.localScale = initscale; });
        seq.Play();
        // The flag changes as soon as the sequence starts, so hover and press respond to the new
        // state straight away.
        interactability = true;
    }

    [ContextMenu("SetOff")]
    void SetOff()
    {
        Sequence seq = DOTween.Sequence();
        seq.Append(icon.transform.DOLocalRotate(Vector3.forward * 359, onOffEffectDuration, RotateMode.FastBeyond360).SetEase(Ease.Linear));
        seq.Join(DOTween.To(() => topColor.Color, (Color v) => topColor.Color = v, inactiveColor, onOffEffectDuration));
        seq.Join(icon.DOShakeScale(.5f, onOffEffectDuration, 10));
        seq.OnComplete(delegate { icon.transform.localScale = initscale; });
        seq.Play();
        interactability = false;
    }
}
