/*
 * Animates a bar whose size and position follow a 0 to 1 value, set by StringEvents whose id
 * matches eventID and whose value is a percentage. Each update tweens the value over 0.6 s. While
 * an increase runs, it plays start and stop sounds around a looping FMOD instance. It turns a
 * shader highlight on or off when the value crosses 1.
 */
using DG.Tweening;
using UnityEngine;

public class ScoreBar : MonoBehaviour
{
    [SerializeField] Vector2 minSize;
    [SerializeField] Vector3 minPosition;
    [SerializeField] Vector2 maxSize;
    [SerializeField] Vector3 maxPosition;

    [SerializeField] Transform rectangle;
    [SerializeField] MeshRenderer mr;
    [SerializeField] Transform particle;
    [SerializeField] string eventID;

    float _value;

    FMOD.Studio.EventInstance scoreSoundInstance;

    void Start()
    {
        // Created in Start and released in OnDestroy, so the instance lasts as long as the
        // component.
        scoreSoundInstance = FMODUnity.RuntimeManager.CreateInstance(SoundManager.Instance.score);
    }

    private void Awake()
    {
        EventBus<StringEvent>.Subscribe(SetBar);
    }

    private void OnDestroy()
    {
        EventBus<StringEvent>.Unsubscribe(SetBar);
        scoreSoundInstance.release();
    }

    void SetBar(StringEvent se)
    {
        if (se.id != eventID)
            return;

        // The incoming percentage is scaled to the bar's 0 to 1 before the comparison.
        bool isIncreasing = se.value * 0.01f > _value;

        DOTween.To(() => _value, v =>
        {
            // These checks run before _value is overwritten, so they fire only on the tween step
            // that crosses 1, for example on the way from 0.9 to 1.2.
            if (v >= 1 && _value < 1)
                Highlight();
            if (v < 1 && _value >= 1)
                NoLight();

            _value = v;
            SetBarSizeAndPosition();

        }, se.value * 0.01f, 0.6f)
        .OnStart(() =>
        {
            if (!SoundManager.Instance.soundLoadBool)
            {
                if (isIncreasing)
                {
                    FMODUnity.RuntimeManager.PlayOneShot(SoundManager.Instance.scoreStart);
                    scoreSoundInstance.start();
                }
            }
        }).OnComplete(() =>
        {
            // soundLoadBool mutes a tween's sounds and is cleared by the first tween to complete
            // afterwards.
            bool loadingBool = SoundManager.Instance.soundLoadBool;
            SoundManager.Instance.soundLoadBool = false;
            if (!loadingBool)
            {
                if (isIncreasing)
                {
                    FMODUnity.RuntimeManager.PlayOneShot(SoundManager.Instance.scoreStop);
                    scoreSoundInstance.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
                }
            }
        });
    }

    void Highlight()
    {
        // Chill mode skips the shader highlight, but the highlight sound still plays.
        if (!GameManager.instance.options.chillMode)
        {
            mr.material.DOFloat(1, "_Super", 0.2f);
        }
        
        FMODUnity.RuntimeManager.PlayOneShot(SoundManager.Instance.scoreHighLight);
    }

    void NoLight()
    {
        mr.material.DOFloat(0, "_Super", 0.2f);
    }

    void SetBarSizeAndPosition()
    {
        // Quantizes the value to steps of 0.02, so 0.537 shows as 0.52. Lerp clamps, so values
        // above 1 show a full bar.
        float n = Mathf.Floor(_value * 50) * 0.02f;

        Vector2 size = Vector2.Lerp(minSize, maxSize, n);
        rectangle.localScale = new Vector3(size.x, size.y, 1);
        
        Vector3 pos = Vector3.Lerp(minPosition, maxPosition, n);
        rectangle.transform.localPosition = pos;

        if (!GameManager.instance.options.chillMode)
        {
            particle.transform.localPosition = pos + Vector3.right * size.x * 0.5f;
        }
            
    }
}
