/*
 * While the panel is open, the game is paused and party interaction is blocked. The previous
 * CanInteract value is saved on enable and restored on disable, so closing returns to that state
 * instead of forcing interaction on.
 */
using UnityEngine;


public class LetterBagPanel : MonoBehaviour
{
    private GameManager gm => GameManager.instance;

    bool baseInteract;

    private void OnEnable()
    {
        gm.isPause = true;
        baseInteract = GameManager.instance.party.CanInteract;
        GameManager.instance.party.CanInteract = false;
    }

    private void OnDisable()
    {
        gm.isPause = false;
        GameManager.instance.party.CanInteract = baseInteract;
    }

    public void Open()
    {
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
