/*
 * Moves between UI panels by handing the visible panel and the target to Transition, which swaps
 * them at its midpoint and then runs the callback. activeGameObject tracks the visible panel and
 * changes only inside that callback. A second request before the midpoint therefore still hides
 * the panel actually shown. GoToGame also raises a named trigger on the party FSM once its panel
 * is in place.
 */
using UnityEngine;
using UnityEngine.Events;

public class UIManager : MonoBehaviour
{
    [SerializeField]
    private GameObject pouletVideo;
    [SerializeField]
    private GameObject mainMenu;
    [SerializeField]
    private GameObject options;
    [SerializeField]
    private GameObject game;
    [SerializeField]
    private GameObject levelSelect;
    [SerializeField]
    private GameObject dailyLB;
    [SerializeField]
    private GameObject Achievements;
    [SerializeField]
    private GameObject Credits;
    [SerializeField]
    private GameObject Demo;
    [SerializeField]
    private GameObject LanguageSelection;
    public TabSelector optionsTab;
    [SerializeField]
    private Transition transition;

    private GameObject activeGameObject;

    public void GoToMainMenu()
    {
        GameManager.instance.wordy.ForceExit();
        Switch(mainMenu);
    }
    public void GoToOptions()
    {
        Switch(options);

    }
    public void GoToLevelSelection()
    {
        Switch(levelSelect);
    }
    public void GoToAchievement()
    {
        Switch(Achievements);
    }
    public void GoToCredits()
    {
        Switch(Credits);
    }
    public void GoToDemo()
    {
        Switch(Demo);
    }
    public void GoToLanguageSelect()
    {
        Switch(LanguageSelection);
    }

    public void GoToGame(string trigger)
    {
        Switch(game, trigger);
    }


    private void Awake()
    {
        // pouletVideo starts visible and is recorded as the active panel, while several other
        // panels start hidden.
        pouletVideo.SetActive(true);
        mainMenu.SetActive(false);
        options.SetActive(false);
        game.SetActive(false);
        Achievements.SetActive(false);
        Credits.SetActive(false);
        activeGameObject = pouletVideo;
    }

    private void Switch(GameObject target, string trigger = "")
    {
        transition.SwitchUIPanel(activeGameObject, target, () =>
         {
             activeGameObject = target;
             // An empty trigger, which is the default, skips the FSM call.
             if (trigger != "")
             {
                 GameManager.instance.party.fsm.SetTrigger(trigger);
             }
         });
    }

}
