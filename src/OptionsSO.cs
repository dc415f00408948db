/*
 * Player settings: audio volumes, letter font, game speed and several toggles. Setters store a
 * value and apply it at once to an FMOD VCA or a global shader flag. Save writes the serializable
 * fields to PlayerPrefs as JSON; Load reads them back and reapplies audio and background, or calls
 * SetDefault when nothing was saved. The speed getters clamp the stored index before using it.
 */
using FMODUnity;
using UnityEngine;
using Debug = UnityEngine.Debug;
[CreateAssetMenu(fileName = "OptionsSO", menuName = "OptionsSO", order = 0)]

public class OptionsSO : ScriptableObject
{
    /// <summary>
    /// The modulo keeps a saved index usable when there are fewer fonts; the font array must not be
    /// empty.
    /// </summary>
    public TMPro.TMP_FontAsset letterFont => GameManager.instance.gameData.letterFonts[letterFontIndex % GameManager.instance.gameData.letterFonts.Length];

    public int letterFontIndex = 0;
    
    [Header("Music")]
    public float masterVolume=1;
    public float musicVolume=1;
    public float soundVolume=1;
    
    [Header("Game")]
    public bool tooltip = true;
    /// <summary>
    /// Not serialized, so saved JSON never replaces these values. They pair with gameSpeedKeys by
    /// index: 1 with game_SLOW, 0.25 with game_FAST.
    /// </summary>
    [System.NonSerialized]
    public float[] gameSpeedOption = new float[]{1f, 0.5f, 0.25f};
    private string[] gameSpeedKeys = new string[] { "game_SLOW", "game_NORMAL", "game_FAST" };
    public int gameSpeed = 1;
    
    public bool screenshake = true;
    
    public bool movingBackground = true;

    public bool chillMode = false;
    
    public bool showTimer;

    public string twitchChannel="";
    public int gameLanguage = -1;
    public int GameSpeedMult
    {
        get
        {
            if(gameSpeedOption == null || gameSpeedOption.Length == 0) return 1;

            // Writes the clamped index back, so an out-of-range saved value is corrected on read;
            // the result is the rounded inverse: 1 gives 1, 0.5 gives 2, 0.25 gives 4.
            gameSpeed = Mathf.Clamp(gameSpeed, 0, gameSpeedOption.Length - 1);
            return Mathf.RoundToInt(1/gameSpeedOption[gameSpeed]);
        }
    }
    public string gameSpeedKeyName
    {
        get
        {
            gameSpeed = Mathf.Clamp(gameSpeed, 0, gameSpeedKeys.Length - 1);
            return gameSpeedKeys[gameSpeed];
        }
    }
    public float GameSpeed
    {
        get
        {
            if(gameSpeedOption == null || gameSpeedOption.Length == 0) return 1;
            
            gameSpeed = Mathf.Clamp(gameSpeed, 0, gameSpeedOption.Length - 1);
            return gameSpeedOption[gameSpeed];
        }
    }
    
    public void NextLetterFont()
    {
        letterFontIndex = Utils.GetNextIndex(letterFontIndex, GameManager.instance.gameData.letterFonts.Length);
        // Announces the newly selected font on the event bus.
        EventBus<ChangeFontEvent>.Trigger(new ChangeFontEvent(letterFont));
    }

    public void PreviousLetterFont()
    {
        letterFontIndex = Utils.GetPreviousIndex(letterFontIndex, GameManager.instance.gameData.letterFonts.Length);
        EventBus<ChangeFontEvent>.Trigger(new ChangeFontEvent(letterFont));
    }
    
    public void NextGameSpeed()
    {
        gameSpeed = Utils.GetNextIndex(gameSpeed, gameSpeedOption.Length);
    }

    public void PreviousGameSpeed()
    {
        gameSpeed = Utils.GetPreviousIndex(gameSpeed, gameSpeedOption.Length);
    }
    
    public void SetMasterVolume(float value) { 
        masterVolume =value;
        // Stores the value for Save and sets the matching FMOD VCA at once; Master, Music and SFX
        // each have their own.
        RuntimeManager.GetVCA("vca:/Master").setVolume(value);
    }
    public void SetMusicVolume(float value) { 
        musicVolume =value;
        RuntimeManager.GetVCA("vca:/Music").setVolume(value);
    }   
    public void SetSoundVolume(float value) { 
        soundVolume =value;
        RuntimeManager.GetVCA("vca:/SFX").setVolume(value);
    }

    public void SetMovingBackground(bool value)
    {
        movingBackground = value;
        // Shaders read this setting as the global float _MovingBackground, 1 for on and 0 for off.
        Shader.SetGlobalFloat("_MovingBackground",movingBackground?1:0);
    }
    
    public void SetScreenShake(bool value)
    {
        screenshake = value;
    }   
        
    public void SetChillMode(bool value)
    {
        chillMode = value;
    }
    
    [System.NonSerialized]
    private const string PLAYERPREFKEY = "options"; 
    
    public void Load()
    {
        if (!PlayerPrefs.HasKey(PLAYERPREFKEY))
        {
            SetDefault();
            return;
        }

        // FromJsonOverwrite only sets fields, so the setters below are called afterwards to push
        // the loaded values to FMOD and the shader.
        JsonUtility.FromJsonOverwrite(PlayerPrefs.GetString(PLAYERPREFKEY, "{}"), this);
        SetMasterVolume(masterVolume);
        SetMusicVolume(musicVolume);
        SetSoundVolume(soundVolume);
        
        SetMovingBackground(movingBackground);
    }

    [ContextMenu("SetJSONString")]
    public void Save()
    {
        var saveString = JsonUtility.ToJson(this);
        PlayerPrefs.SetString(PLAYERPREFKEY, saveString);
    }

    /// <summary>
    /// Leaves tooltip, chillMode, showTimer and gameLanguage at their current values.
    /// </summary>
    private void SetDefault()
    {
        masterVolume = 1;
        musicVolume = 1;
        soundVolume = 1;
        gameSpeed = 1;
        letterFontIndex = 0;
        screenshake = true;
        movingBackground = true;
        twitchChannel = "";
    }
}
