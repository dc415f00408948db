/*
 * Panel that triggers a window resize event when enabled, and whose buttons open two serialized
 * links or return to the main menu.
 */
using UnityEngine;

public class WishlistPanel : MonoBehaviour
{
    [SerializeField] string urlToOpen;
    [SerializeField] string urlToDiscord;

    void OnEnable(){
        EventBus<ResizeWindowEvent>.Trigger(new ResizeWindowEvent());
    }
    public void OnClickWishlist(){
        Application.OpenURL(urlToOpen);
    }

    public void OnClickDiscord(){
        Application.OpenURL(urlToDiscord);
    }

    public void QuitApp()
    {
        GameManager.instance.uiManager.GoToMainMenu();
    }
}
