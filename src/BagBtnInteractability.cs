/*
 * Keeps the bag button's interactable state equal to party.canSeeBag. It is set on Start and on
 * each enable, and polled in Update, which writes only when the value changed.
 */
using UnityEngine;

public class BagBtnInteractability : MonoBehaviour
{
    [SerializeField] private Button3D button;

    private bool _canInteract;

    void Start()
    {
        _canInteract = GameManager.instance.party.canSeeBag;
        button.interactable = _canInteract;
    }

    private void OnEnable()
    {
        // OnEnable can run before GameManager.instance is set; Start then fills the state.
        if(GameManager.instance == null)return;
        _canInteract = GameManager.instance.party.canSeeBag;
        button.interactable = _canInteract;
    }

    void Update()
    {
        if(GameManager.instance.party.canSeeBag == _canInteract)return;

        _canInteract = GameManager.instance.party.canSeeBag;
        button.interactable = _canInteract;
    }
}
