/*
 * Binds the options screen's widgets to an OptionsSO asset. Enabling copies the stored values into
 * the widgets. The button handlers change the asset through its Next and Previous methods and
 * refresh the matching label, and disabling saves the asset. For Twitch, a click in the WAIT state
 * starts a connection, and the outcome is reported through twitchManager.onConnection, which
 * updates the toggle and the status marker.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

public class Options : MonoBehaviour
{
    [SerializeField] private OptionsSO optionsSO;

    [Header("Game")]
    [SerializeField] Checkbox fullscreenCB;
    [SerializeField] TMPTranslate gameSpeed;

    [SerializeField] private Slider masterSlider;
    [SerializeField] private Slider musicSlider;
    [SerializeField] private Slider sfxSlider;
    [SerializeField] private Checkbox movingBackground;
    [SerializeField] private Checkbox screenShake;
    [SerializeField] private Checkbox chillMode;
    [SerializeField] private TextMeshPro letterFont;
    [SerializeField] private TextMeshPro version;


    [SerializeField] private ToggleBtn twitchConnection;
    [SerializeField] private InputText3D channelTwitch;
    [SerializeField] private Transform twitchStatus;

    GameManager gm => GameManager.instance;

    private void Awake()
    {
        // Subscribing in Awake rather than OnEnable lets connection results update the toggle even
        // while the screen is disabled. GameManager.instance must already exist at this point.
        gm.twitchManager.onConnection += onTwitchConnection;
    }

    private void OnDestroy()
    {
        gm.twitchManager.onConnection -= onTwitchConnection;
    }

    private void OnEnable()
    {
        Init();
    }

    private void OnDisable()
    {
        optionsSO.Save();
    }

    public void Init()
    {
        // Fullscreen is read from Screen, not from the options asset.
        fullscreenCB.Value = Screen.fullScreen;

        gameSpeed.ChangeKey(optionsSO.gameSpeedKeyName);
        masterSlider.Value = optionsSO.masterVolume;
        musicSlider.Value = optionsSO.musicVolume;
        sfxSlider.Value = optionsSO.soundVolume;
        movingBackground.Value = optionsSO.movingBackground;
        screenShake.Value = optionsSO.screenshake;
        chillMode.Value = optionsSO.chillMode;

        version.text = "v" + Application.version;

        channelTwitch.text = optionsSO.twitchChannel;
        // The toggle shows the live connection state, not the stored channel.
        twitchConnection.state = gm.twitchManager.isConnected ? ToggleBtn.State.ON : ToggleBtn.State.OFF;
        SetTwitchStatus();

        ChangeLetterFont();
    }

    public void GoToDiscord()
    {
        Application.OpenURL(gm.gameData.discordURL);
    }

    public void NextGameSpeed()
    {
        optionsSO.NextGameSpeed();
        SetGameSpeedText();
    }

    public void PreviousGameSpeed()
    {
        optionsSO.PreviousGameSpeed();
        SetGameSpeedText();
    }

    void SetGameSpeedText()
    {
        gameSpeed.ChangeKey(optionsSO.gameSpeedKeyName);
    }

    public void NextLetterFont()
    {
        optionsSO.NextLetterFont();
        ChangeLetterFont();
    }

    public void PreviousLetterFont()
    {
        optionsSO.PreviousLetterFont();
        ChangeLetterFont();
    }

    void ChangeLetterFont()
    {
        letterFont.font = optionsSO.letterFont;
        // Marks the text dirty so TextMeshPro rebuilds its mesh with the new font.
        letterFont.SetAllDirty();
    }



    public void ChangeFullScreenValue(bool value)
    {
        Screen.fullScreen = value;
    }

    public void OnSetTwitchChannel(string tchannel)
    {
        optionsSO.twitchChannel = tchannel;
    }

    public void OnClickTwitch(ToggleBtn.State state)
    {
        if (state == ToggleBtn.State.WAIT)
        {
            // The typed channel is stored even when already connected, but Connect is only called
            // when not connected.
            optionsSO.twitchChannel = channelTwitch.text;
            if (!gm.twitchManager.isConnected)
                gm.twitchManager.Connect(channelTwitch.text);
        }
            
        if (state == ToggleBtn.State.OFF)
        {
            // A disconnect refreshes the status at once, while a successful connection updates it
            // through onTwitchConnection.
            gm.twitchManager.Disconnect();
            SetTwitchStatus();
        }
    }

    private void onTwitchConnection(bool isConnected)
    {
        twitchConnection.state = isConnected ? ToggleBtn.State.ON : ToggleBtn.State.OFF;
        SetTwitchStatus();
    }

    void SetTwitchStatus()
    {
        if (gm.twitchManager.isConnected)
        {
            // When connected, the marker drops from y 0 to -0.75 over 0.4 s. Otherwise it snaps
            // back to 0 with a zero-length tween.
            twitchStatus.DOLocalMoveY(-0.75f, .4f).From(0, true, false);
        }
            
        else
            twitchStatus.DOLocalMoveY(0f, 0);
    }
}
