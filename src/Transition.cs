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
    private bool switched;

    public void SwitchUIPanel(GameObject active, GameObject next, UnityEngine.Events.UnityAction c = null)
    {
        _active = active;
        _next = next;
        callback = c;
        // A request while the animation plays, before its midpoint, only replaces the pending
        // panels and callback; the last request wins. Past the midpoint the animation starts over.
        if (!anim.isPlaying || switched)
        {
            switched = false;
            anim.Stop();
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
        switched = true;
        callback?.Invoke();
    }
}
