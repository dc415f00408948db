/*
 * Lets a gamepad drive the in-game board alongside the mouse. Each frame CheckMouse, ProcessPad
 * and SetCursor run in that order. Any mouse movement switches to mouse mode, a fresh stick push
 * switches to pad mode, and in pad mode the system cursor is hidden and locked while the fake
 * cursor object eases toward the selected object. InGameControl runs only in pad mode with the
 * INGAME state, which holds while the component is enabled. It turns presses into moves between
 * letters, cases and bonus items, and into calls on the party manager.
 */
using UnityEngine;

public class PadManager : MonoBehaviour
{
    [SerializeField] Transform fakeCursor;
    [SerializeField] Vector3 cursorOffset;

    public enum PadManagerState
    {
        NONE,
        MAINMENU,
        OPTION,
        CREDITS,
        ACHIEVEMENTS,
        INGAME,
        PROGRESSION,
        BONUSPANEL,
    }

    PartyManager pm => GameManager.instance.party;

    // _zone 
    // 0 : letterZone
    // 1 : caseZone
    // 2 : itemZone
    int zone = 0;

    /// <summary>
    /// Each zone keeps its own selection, so moving away and back returns to the same letter, case
    /// or item.
    /// </summary>
    LetterScripts activeLS;
    CasesScript activeCS;
    BonusItem activeBI; 
    Vector3 lastMousePosition;

    /// <summary>
    /// These are edge flags, true only on the frame the stick or trigger crosses the threshold.
    /// padShift is the exception and stays true while the trigger is held.
    /// </summary>
    bool padLeft;
    bool padRight;
    bool padUp;
    bool padDown;
    bool padShift;
    bool padOrder;
    float lastTrigger;
    bool isPad = false;

    Vector2 lastDirection = Vector2.zero;

    void ProcessPad()
    {
        var _direction = new Vector2();
        _direction.x = Input.GetAxisRaw("Horizontal");
        _direction.y = Input.GetAxisRaw("Vertical");
        // Only near-full deflection counts, and only on the crossing. If x goes 0, -1, -1 over
        // three frames, padLeft is set on the second frame only, so holding the stick moves one
        // step.
        float directionMinSensibility = 0.95f;
        padLeft = _direction.x <= -directionMinSensibility && lastDirection.x > -directionMinSensibility;
        padRight = _direction.x >= directionMinSensibility && lastDirection.x < directionMinSensibility;
        padUp = _direction.y >= directionMinSensibility && lastDirection.y < directionMinSensibility;
        padDown = _direction.y <= -directionMinSensibility && lastDirection.y > -directionMinSensibility;
        lastDirection = _direction;
        var _trigger = UnityEngine.Input.GetAxisRaw("Trigger");
        // One trigger axis does two jobs: pulled to the negative end it holds shift, and pushed to
        // the positive end it fires a single order.
        padShift = _trigger <= -directionMinSensibility;
        padOrder = _trigger >= directionMinSensibility && lastTrigger < directionMinSensibility;
        lastTrigger = _trigger;

        // Only directions enter pad mode; triggers and buttons alone leave mouse mode in place.
        if (padLeft || padRight || padUp || padDown)
        {
            isPad = true;
        }
    }

    void SetCursor()
    {
        // fake cursor management
        Transform target = null;
        switch (zone)
        {
            case 0:
                target = activeLS?.transform;
                break;
            case 1:
                target = activeCS?.transform;
                break;
            case 2:
                target = activeBI?.transform;
                break;
        }


        // With nothing selected in the zone, the fake cursor stays visible where it last was.
        if (isPad)
        {
            fakeCursor.gameObject.SetActive(true);
            if (target != null)
            {
                // The cursor eases through Utils.ExpDecay, using rate 13 and the frame time,
                // toward the target shifted by cursorOffset.
                fakeCursor.position = Utils.ExpDecay(fakeCursor.position, target.position + cursorOffset, 13, Time.deltaTime);
            }
            Cursor.visible = false;
            Cursor.lockState = CursorLockMode.Locked;

        }
        else
        {
            fakeCursor.gameObject.SetActive(false);
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }
    }

    void CheckMouse()
    {
        Vector3 mousePosition = Input.mousePosition;
        // Any change of mouse position, even one pixel, ends pad mode until the stick is pushed
        // again.
        if (mousePosition != lastMousePosition)
        {
            isPad = false;
        }
        lastMousePosition = mousePosition;
    }

    void Update()
    {
        CheckMouse();
        ProcessPad();
        SetCursor();

        // In mouse mode none of the control keys below are read, Space included.
        if (!isPad)
            return;

        switch (state)
        {
            case PadManagerState.MAINMENU:
                MainMenuControl();
                break;
            case PadManagerState.INGAME:
                InGameControl();
                break;
            case PadManagerState.OPTION:
                break;
            case PadManagerState.CREDITS:
                break;
            case PadManagerState.ACHIEVEMENTS:
                break;
            case PadManagerState.PROGRESSION:
                break;
            case PadManagerState.BONUSPANEL:
                break;
        }
    }

    PadManagerState state = PadManagerState.NONE;

    // The pad manager sits on the game panel: the run starts and ends with it.
    void OnEnable() => SetState(PadManagerState.INGAME);
    void OnDisable() => SetState(PadManagerState.NONE);

    public void SetState(PadManagerState newState)
    {
        state = newState;
        switch (state)
        {
            case PadManagerState.MAINMENU:
                break;
            case PadManagerState.OPTION:
                break;
            case PadManagerState.CREDITS:
                break;
            case PadManagerState.ACHIEVEMENTS:
                break;
            case PadManagerState.INGAME:
                break;
            case PadManagerState.PROGRESSION:
                break;
            case PadManagerState.BONUSPANEL:
                break;
        }
    }

    void MainMenuControl()
    {
    }
    void InGameControl()
    {
        #region input management
        // Vertical
        if (padUp)
        {
            // Up cycles zones 0, 1, 2, 0, and down cycles 0, 2, 1, 0. Arriving in a zone with
            // nothing selected asks for the next object after null.
            zone+=1;
            zone %= 3;
            // The item tooltip is closed on any move, so none stays open after the selection
            // leaves it.
            activeBI?.ForceCloseTooltip();
            switch (zone)
            {
                case 0:
                    if (activeLS == null)
                        activeLS = pm.letter.GetNextLetter(null);
                    break;
                case 1:
                    if (activeCS == null)
                        activeCS = pm.cases.GetNextCase(null);
                    break;
                case 2:
                    if (activeBI == null)
                        activeBI = pm.getBonus.GetNextBonus(null);

                    // if no item after all, go back to letter
                    if (activeBI == null)
                    {
                        zone = 0;
                        if (activeLS == null)
                            activeLS = pm.letter.GetNextLetter(activeLS);
                    }
                    break;
                default:
                    break;
            }
            
        }
        if (padDown)
        {
            zone-=1;
            if (zone < 0)
            {
                zone = 2;
            }
            activeBI?.ForceCloseTooltip();
            switch (zone)
            {
                case 0:
                    if (activeLS == null)
                        activeLS = pm.letter.GetNextLetter(activeLS);
                    break;
                case 1:
                    if (activeCS == null)
                        activeCS = pm.cases.GetNextCase(activeCS);
                    break;
                case 2:
                    if (activeBI == null)
                        activeBI = pm.getBonus.GetNextBonus(null);
                    // if no item after all, go back to case
                    if (activeBI == null)
                    {
                        zone = 1;
                        if (activeCS == null)
                            activeCS = pm.cases.GetNextCase(activeCS);
                    }
                    break;
                default:
                    break;
            }
        }



        // Horizontal
        if (padRight)
        {
            activeBI?.ForceCloseTooltip();
            // Left and right step within the current zone only, and the other zones keep their
            // selection.
            switch (zone)
            {
                case 0:
                    activeLS = pm.letter.GetNextLetter(activeLS);
                    break;
                case 1:
                    activeCS = pm.cases.GetNextCase(activeCS);
                    break;
                case 2:
                    activeBI = pm.getBonus.GetNextBonus(activeBI);
                    break;
                default:
                    break;
            }
        }

        if (padLeft)
        {
            activeBI?.ForceCloseTooltip();
            switch (zone)
            {
                case 0:
                    activeLS = pm.letter.GetPreviousLetter(activeLS);
                    break;
                case 1:
                    activeCS = pm.cases.GetPreviousCase(activeCS);
                    break;
                case 2:
                    activeBI = pm.getBonus.GetPreviousBonus(activeBI);
                    break;
                default:
                    break;
            }
        }

        // Action
        if (Input.GetKeyDown(KeyCode.Space) || Input.GetButtonDown("MainBtn"))
        {
            switch (zone)
            {
                case 0:
                    // The next letter is taken before the click runs, from the hand as it stood,
                    // and becomes the selection afterward.
                    LetterScripts nextLS = pm.letter.GetNextLetter(activeLS);
                // With an empty hand no letter is selected, and the press does nothing.
                if (padShift)
                    activeLS?.OnShiftClick();
                else
                    activeLS?.OnClick();
                    activeLS = nextLS;
                    break;
                case 1:
                    // The selected case is handed on as the preferred index, and the selection
                    // itself stays.
                    pm.cases.SetPreferedIndex(activeCS);
                    break;
                case 2:
                activeBI?.ToggleTooltip();
                    break;
                default:
                    break;
            }
            
        }

        // Held shift turns each action into its discard-side twin: validate becomes discard, undo
        // takes back the last discarded letter, and undo-all takes back every discarded one.
        if (Input.GetButtonDown("Validate"))
        {
            if (padShift)
                pm.Discard();
            else
                pm.OnClickValidate();
        }

        if (Input.GetButtonDown("Undo"))
        {
            if (padShift)
                pm.discardZone.RemoveLastDiscardedLetter();
            else
                pm.cases.UndoRightLetter();
        }

        if (Input.GetButtonDown("UndoAll"))
        {
            if (padShift)
                pm.discardZone.RemoveAllDiscardedLetter();
            else
                pm.cases.UndoAllLetters();
        }

        // This fires once per trigger push, because ProcessPad sets padOrder only on the crossing.
        if (padOrder)
        {
            pm.OrderLetter();
        }


        #endregion
    }
}
