/*
 * Turns game events into FMOD calls: one-shot sounds for counting and the validate button, and
 * named global parameters (ROUND, ENERGY, LETTERTAG, LETTERPOINTS, STATE, MAINMENU, VALIDATE) set
 * on the Studio system. Callers reach it through the static Instance, which Awake assigns, so
 * Instance is null until this component's Awake has run. Awake also creates the music event
 * instance but does not start it. UpdateEnergyState reads lives from GameManager.instance, so that
 * field must be set before it is called.
 */
using FMODUnity;
using UnityEngine;

/// <summary>
/// Sound director: the game's FMOD events, and the global parameters that drive the music and the
/// counting sounds.
/// </summary>
public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake with no check for an existing one, so if two SoundManagers wake, the later
    /// one wins.
    /// </summary>
    public static SoundManager Instance;

    [Header("Music")]
    public EventReference music;
    public FMOD.Studio.EventInstance musicInstance;

    [Header("Bonus")]
    public EventReference bonusArrive;
    public EventReference bonusButton;
    public EventReference bonusSelect;
    public EventReference bonusShake;

    [Header("Count")]
    public EventReference countBonus;
    public EventReference countGreen;
    public EventReference countYellow;
    public EventReference countRed;
    public EventReference countBlue;
    public EventReference countEnergy;
    public EventReference countReroll;

    [Header("UI")]
    public EventReference click;
    public EventReference hover;
    public EventReference validateBtn;
    public EventReference transition;
    public EventReference takePhoto;
    public EventReference poulet;
    public EventReference tutoRewardHide;
    public EventReference tutoRewardShow;

    [Header("Score")]
    public EventReference score;
    public EventReference scoreHighLight;
    public EventReference scoreStart;
    public EventReference scoreStop;
    public EventReference scoreWriting;
    public EventReference wordTag;

    [Header("End")]
    public EventReference defeatTag;
    public EventReference victoryTag;
    public EventReference EndPanelTag;

    [Header("Tiles")]
    public EventReference setUp;
    public EventReference nextTurnSetUp;
    public EventReference tileArrives;
    public EventReference tileDrop;
    public EventReference tileOnFastClick;
    public EventReference tilePick;
    public EventReference tileReload;
    public EventReference tilesSorting;

    [Header("Travel")]
    public EventReference tourSwitch;
    public EventReference travelIntro;
    public EventReference travelLobby;

    /// <summary>
    /// While set, the next score bar change plays no sound (a loaded game fills its bar silently).
    /// </summary>
    public bool soundLoadBool;
    public int soundLives;

    private void Awake()
    {
        Instance = this;
        musicInstance = RuntimeManager.CreateInstance(music);
    }

    /// <summary>
    /// Sets a global parameter on the FMOD Studio system. The returned RESULT is not checked, so a
    /// name the FMOD project lacks goes unnoticed.
    /// </summary>
    void SetGlobal(string name, float value)
    {
        RuntimeManager.StudioSystem.setParameterByName(name, value);
    }

    /// <summary>
    /// PlayOneShot keeps no instance, so these sounds cannot be stopped or changed once started.
    /// </summary>
    public void CountEnergySound() => RuntimeManager.PlayOneShot(countEnergy);
    public void CountRerollSound() => RuntimeManager.PlayOneShot(countReroll);
    public void CountRedSound() => RuntimeManager.PlayOneShot(countRed);
    public void CountBlueSound() => RuntimeManager.PlayOneShot(countBlue);

    public void UpdateRoundState(int round) => SetGlobal("ROUND", round);

    public void UpdateEnergyState()
    {
        // Lives go to ENERGY as a float: for example, 3 lives sets ENERGY to 3.
        soundLives = GameManager.instance.partyData.lives;
        SetGlobal("ENERGY", soundLives);
    }

    public void SetLetterTag(float value) => SetGlobal("LETTERTAG", value);
    public void SetLetterPoints(float value) => SetGlobal("LETTERPOINTS", value);

    public void OpenMainMenu()
    {
        // Resets STATE to 0 (menu) as well as raising MAINMENU. CloseMainMenu lowers only MAINMENU
        // and leaves STATE for the next screen to set.
        SetGlobal("STATE", 0);
        SetGlobal("MAINMENU", 1);
    }

    public void CloseMainMenu() => SetGlobal("MAINMENU", 0);
    // STATE: 0 menu, 1 playing (set by LevelSelect), 2 lost, 3 won.
    public void OpenLoseScreen() => SetGlobal("STATE", 2);
    public void OpenWinScreen() => SetGlobal("STATE", 3);

    /// <summary>
    /// The validate button's sound, as it becomes usable (true) or not (false).
    /// </summary>
    public void ValidateBtnSound(bool interactable)
    {
        // The parameter is set before the one-shot starts, so the new validate sound already sees
        // the 1 or 0.
        SetGlobal("VALIDATE", interactable ? 1 : 0);
        RuntimeManager.PlayOneShot(validateBtn);
    }
}
