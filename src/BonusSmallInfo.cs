/*
 * Shows a bonus's short description and reacts when that bonus fires. Setup binds the item to a
 * BonusSO and its owning RoundRewards. It subscribes to value changes, which refresh the text, and
 * to activations, which play a shake, a particle effect and an event. Clear removes both
 * subscriptions. Self-destruction first removes the item from the parent's list.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class BonusSmallInfo : MonoBehaviour
{
    public bool canActivate = true;
    [SerializeField] private TextMeshPro textMeshPro;
    [SerializeField] private UnityEvent onActivate;
    [SerializeField] private bool destroyAfterActivation;

    private RoundRewards parentScript;
    private BonusSO _bonusSO;

    public void Setup(BonusSO bonusSO, RoundRewards rr)
    {
        _bonusSO = bonusSO;
        textMeshPro.text = _bonusSO.coockedShortDesc;


        // Each Setup call adds one more handler to each event, so every Setup should be matched by
        // a Clear.
        _bonusSO.OnValueChange += OnValueChange;
        gameObject.SetActive(true);
        _bonusSO.OnBonusActivate += OnActivate;

        parentScript = rr;
    }

    void OnValueChange(float newValue)
    {
        textMeshPro.text = _bonusSO.coockedShortDesc;
    }

    void OnActivate(BonusSO.EffectType et, float v)
    {
        // With canActivate false nothing plays, but the subscriptions stay in place.
        if (!canActivate) return;

        Sequence seq = DOTween.Sequence();

        // The rotation and scale shakes run together for .3s. Their completions snap back to
        // identity rotation and unit scale, since a shake can stop away from the rest pose.
        seq.Append(transform.DOShakeRotation(.3f, 15, 10).OnComplete(delegate
        {
            transform.localRotation = Quaternion.identity;
        }));
        seq.Join(transform.DOShakeScale(.3f, .2f, 10).OnComplete(delegate
        {
            transform.localScale = Vector3.one;
        }));

        if (destroyAfterActivation)
        {
            // AppendCallback runs only after both .3s shakes finish. The particle effect and
            // onActivate below fire at once, not at the end.
            seq.AppendCallback(DestroyAfterActivation);
        }

        seq.Play();
        GameManager.instance.particleManager.ThrowEffect(et, transform.position + new Vector3(-1, 0, -1), v);
        onActivate?.Invoke();
    }

    public void Clear()
    {
        _bonusSO.OnBonusActivate -= OnActivate;
        _bonusSO.OnValueChange -= OnValueChange;
    }

    void DestroyAfterActivation()
    {
        // The item leaves the parent's list before it is destroyed, so RoundRewards does not keep
        // a reference to it.
        parentScript.RemoveBonusFromList(this);
        Clear();
        Destroy(gameObject);
    }
}
