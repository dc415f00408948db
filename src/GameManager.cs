/*
 * Central scene component reached through the static instance, holding data assets, managers and
 * the camera. Awake sets the instance, shader colour, software cursor, random seed, frame rate,
 * analytics and options. Start runs after every Awake in the scene and initialises achievements,
 * credits and used bonuses.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so only code running after that Awake can use it.
    /// </summary>
    public static GameManager instance;

    public Transform padCursor;

    public VersionSO version;
    public CreditsSO credits;
    public GameData gameData;
    public OptionsSO options;
    public PartyData partyData;
    public Camera cam;

    public ParticleManager particleManager;
    public UIManager uiManager;
    public PartyManager party;
    public AchievementsManager achievementsManager;
    public Wordy wordy;
    public SteamScript steam;
    public OnlineService onlineService = new OnlineService();
    public TooltipManager tooltipManager;
    bool _isPause;

    public Texture2D cursor;

    /// <summary>
    /// The setter also writes the Pause parameter of the party state machine, so party must already
    /// be assigned.
    /// </summary>
    public bool isPause
    {
        get => _isPause;

        set
        {
            _isPause = value;
            party.fsm.SetBool("Pause", _isPause);
        }
    }

    public TwitchIRCManager twitchManager;
    public ContextManager contextManager;

    void Awake()
    {
        instance = this;

        Shader.SetGlobalColor("overrideBGColor", new Color(0, 0, 0, 0));
        Cursor.SetCursor(cursor, Vector2.one * .5f, CursorMode.ForceSoftware);

        MyRandom.Init(System.DateTime.Now.ToLongTimeString(), 0);
        // The refresh rate is truncated, so 59.94 Hz gives a target of 59 fps.
        Application.targetFrameRate = (int)Screen.currentResolution.refreshRateRatio.value;

        GameAnalyticsSDK.GameAnalytics.Initialize();
        options?.Load();
        QualitySettings.antiAliasing = 4;
    }

    void Start()
    {
        achievementsManager.Init();

        credits?.Init();
        gameData.LoadUsedBonus();
    }

    public void InitGame()
    {
        partyData.InitParty(gameData);
    }

    void OnDestroy()
    {
        partyData.firstLaunch = true;
    }

    public Vector3 GetMouseOrTouchWpos()
    {
        if (SystemInfo.deviceType == DeviceType.Desktop)
            return cam.ScreenToWorldPoint(Input.mousePosition);

        // With no touches, a screen point left of the visible area is converted, so callers get a
        // position off screen.
        if (Input.touchCount == 0)
            return cam.ScreenToWorldPoint(new Vector3(-100, 100, 0));

        return cam.ScreenToWorldPoint(Input.GetTouch(0).position);
    }

    public void SetFirstPanel()
    {
        // A value of -1 means no language has been saved, which sends the player to language
        // selection first.
        int lang = PlayerPrefs.GetInt("Language", -1);
        if(lang == -1)
        {
            uiManager.GoToLanguageSelect();
        }
        else
        {
            Translation.language = lang;
            uiManager.GoToMainMenu();
        }
    }   

    void Screenshot()
    {
        StartCoroutine(CaptureScreen());
    }

    IEnumerator CaptureScreen()
    {
        // Capturing waits for the end of the frame so rendering has finished. The saved image is
        // twice the screen size.
        yield return new WaitForEndOfFrame();
        System.IO.File.WriteAllBytes(Application.persistentDataPath + $"/{DateTime.UtcNow.ToOADate()}.png", ScreenCapture.CaptureScreenshotAsTexture(2).EncodeToPNG());
    }
}
