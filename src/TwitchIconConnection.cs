/*
 * Shows a translated connected or disconnected status when enabled. Every 1.5 seconds it plays a
 * shake and a particle burst chosen by the Twitch manager's current connection state. GoToOptions
 * opens the options on panel 4.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class TwitchIconConnection : MonoBehaviour
{
    [SerializeField] Transform twitchIcon;
    [SerializeField] ParticleSystem ps;
    [SerializeField] ParticleSystem psZ;
    [SerializeField] TextMeshPro connectionStatus;
    private float nextAnim;

    private GameManager gm => GameManager.instance;
    private void OnEnable()
    {
        // The status text is set only on enable, so it does not follow a change of state while the
        // object stays shown.
        connectionStatus.text = gm.twitchManager.isConnected ? Translation.Get("game_CONNECTED") : Translation.Get("game_DISCONNECTED");
    }

    public void GoToOptions()
    {
        gm.uiManager.optionsTab.OpenInPanel(4);
        gm.uiManager.GoToOptions();
    }
    private void Update()
    {
        if (Time.time > nextAnim)
        {
            nextAnim = Time.time + 1.5f;
            // The state is read on each tick, so the animation switches within 1.5 s of a
            // connection change.
            if (gm.twitchManager.isConnected)
                AnimConnected();
            else
                AnimDisconnected();
        }
    }

    private void AnimConnected()
    {
        twitchIcon.DOShakeScale(0.65f, 0.1f, fadeOut: true);
        ps.Play();
    }

    private void AnimDisconnected()
    {
        twitchIcon.DOShakePosition(1f, 0.025f, 10, 0f, false);
        psZ.Play();
    }
}
