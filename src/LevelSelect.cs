/*
 * Drives the pre-game menu: starting a daily or classic run, resuming a stored one, and a
 * dictionary explanation popup. Each start path seeds MyRandom, records mode and seed in the party
 * data, switches the UI to the game and sets the FMOD STATE parameter and sound flag. Update
 * refreshes a countdown to the next UTC midnight. It also watches typed keys for a fixed word that
 * reveals the seed field a classic start reads.
 */
using FMODUnity;
using System;
using TMPro;
using UnityEngine;

public class LevelSelect : MonoBehaviour
{
    [Header("Common")]
    [SerializeField] TextMeshPro resetinTMP;
    [SerializeField] TextMeshPro language;

    [Header("Category")]
    [SerializeField] GameObject classicGO;
    [SerializeField] GameObject dailyGO;
    [SerializeField] GameObject dictPopup;

    [Header("LoadGame")]
    [SerializeField] GameObject loadGameGO;
    [SerializeField] TextMeshPro dictPopupTMP;
    
    [Header("Seed code")]
    [SerializeField] Canvas seedCanvas;
    [SerializeField] TMP_InputField seedIF;
    
    GameManager gm => GameManager.instance;
    PartyData pd => GameManager.instance.partyData;
    void OnEnable()
    {
        seedCanvas.worldCamera = Camera.main;
        seedCanvas.gameObject.SetActive(false);
        seedIF.text = "";
        CheckSaveGame();
        language.text = gm.gameData.languageDB.languages[gm.options.gameLanguage].languageName;
        // A popup left open is closed on return, which also brings the entries back.
        if(dictPopup.activeInHierarchy)
            ToggleDictPopUp();
    }

    void CheckSaveGame()
    {
        // The file from Steam storage wins, and PlayerPrefs is read only when it comes back empty.
        // The load button shows if either one holds text.
        string dataFileContent = gm.steam.LoadFile("currentgame.dat");
        if(dataFileContent == string.Empty)
            dataFileContent = PlayerPrefs.GetString("CURRENTGAME", string.Empty);

        loadGameGO.SetActive(dataFileContent != string.Empty);
    }

    #region Dictionnary popup

    public void ToggleDictPopUp()
    {
        dictPopupTMP.text = string.Format(Translation.Get("game_DICTEXPLAIN"), language.text);
        dictPopup.SetActive(!dictPopup.activeInHierarchy);
        // This is read after the toggle, so the daily and classic entries are hidden exactly while
        // the popup is shown.
        dailyGO.SetActive(!dictPopup.activeInHierarchy);
        classicGO.SetActive(!dictPopup.activeInHierarchy);
    }
    #endregion

    #region Start a new game
    [ContextMenu("Daily")]
    public void OnClickDaily()
    {
        PlayerPrefs.SetString("CURRENTGAME", "");
        gm.gameData.difficultyIndex = gm.gameData.dailyDifficultyIndex;
        string seed = gm.gameData.dailySeed;
        MyRandom.Init(seed, 0);
        pd.gameMode = PartyData.GameMode.DAILY;
        pd.seed = seed;
        gm.uiManager.GoToGame("NewGame");
        RuntimeManager.StudioSystem.setParameterByName("STATE", 1);
        SoundManager.Instance.soundLoadBool = false;
    }

    public void OnClicClassic()
    {
        PlayerPrefs.SetString("CURRENTGAME", "");
        // The default seed is the UTC time of day as a culture-formatted string, so starts within
        // the same second share a seed. A non-empty field counts only while the seed canvas is
        // visible.
        string seed = System.DateTime.UtcNow.ToLongTimeString();
        if (seedCanvas.gameObject.activeSelf && seedIF.text != string.Empty)
        {
            seed = seedIF.text;
            Debug.Log("custom seed :" + seed);
        }
        MyRandom.Init(seed, 0);

        pd.gameMode = PartyData.GameMode.CLASSIC;
        pd.seed = seed;
        gm.uiManager.GoToGame("NewGame");
        gm.wordy.Clear();
        RuntimeManager.StudioSystem.setParameterByName("STATE", 1);
        SoundManager.Instance.soundLoadBool = false;
        gm.gameData.SaveLastDifficultyIndex();
        gm.achievementsManager.OnStartNewGame();
    }

    [ContextMenu("LoadGame")]
    public void OnLoadGame()
    {
        // Loading neither clears the stored run nor seeds MyRandom, and the sound state follows
        // pd.rounds as it stands.
        gm.uiManager.GoToGame("LoadGame");
        SoundManager.Instance.UpdateRoundState(pd.rounds);
        SoundManager.Instance.soundLoadBool = true;
        gm.achievementsManager.OnStartNewGame();
    }
    #endregion


    #region misc

    public void BackToMenu()
    {
        gm.uiManager.GoToMainMenu();
    }

    void Update()
    {
        RefreshTimer();
        CheckCode();
    }

    void CheckCode()
    {
        if (Input.anyKeyDown)
        {
            // Only the first character typed this frame counts, and a key with no text, such as an
            // arrow, adds a space.
            char newChar = Input.inputString.Length>0 ? Input.inputString[0] : ' ';
            // Past 8 keys the oldest is dropped, so the buffer holds the last 8 characters. After
            // typing x and then the word, the x is gone and the match succeeds.
            if (circularBufferIndex >= 8) circularBuffer.RemoveAt(0);
            circularBuffer.Add(newChar);
            circularBufferIndex++;
            string textBuffer = "";
            foreach (var c in circularBuffer)
            {
                textBuffer += c.ToString();
            }
            if (textBuffer == "lepoulet")
            {
                seedCanvas.gameObject.SetActive(true);
            }
        }
    }

    int circularBufferIndex = 0;
    System.Collections.Generic.List<char> circularBuffer = new System.Collections.Generic.List<char>();

    void RefreshTimer()
    {
        var hours = System.DateTime.UtcNow.Hour;
        var minutes = System.DateTime.UtcNow.Minute;
        var secondes = System.DateTime.UtcNow.Second;
        // Shows the time left until UTC midnight: at 13:20:45 it reads 10:39:14, and hours are not
        // zero-padded.
        resetinTMP.text = $"{23-hours}:{(59-minutes).ToString("D2")}:{(59-secondes).ToString("D2")}";
    }
    #endregion
}
