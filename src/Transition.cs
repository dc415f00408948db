using UnityEngine;

/// <summary>
/// Plays the transition animation and swaps panels when the animation calls OnSwitch.
/// </summary>
public class Transition : MonoBehaviour
{
    [ContextMenu("TestSwitch")]
    private void TestSwitch()
    {
        SwitchUIPanel(null, null, null);
    }

    [SerializeField]
    private Animation anim;
    private GameObject _active;
    private GameObject _next;
    private UnityEngine.Events.UnityAction callback;

    public void SwitchUIPanel(GameObject active, GameObject next, UnityEngine.Events.UnityAction c = null)
    {
        _active = active;
        _next = next;
        callback = c;
        // A request while the animation plays only replaces the pending panels and callback; the
        // last request wins.
        if (!anim.isPlaying)
        {
            anim.Play();
            FMODUnity.RuntimeManager.PlayOneShot(SoundManager.Instance.transition);
        }
    }
    /// <summary>
    /// Meant to be called from an animation event at the covered midpoint; null panels are skipped.
    /// </summary>
    public void OnSwitch()
    {
        _active?.SetActive(false);
        _next?.SetActive(true);
        callback?.Invoke();
    }
}
