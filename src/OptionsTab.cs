/*
 * Closes the options by deactivating this object's parent, then asks the UI manager for the main
 * menu.
 */
using UnityEngine;

public class OptionsTab : MonoBehaviour
{
    public void GoToMenu()
    {
        this.transform.parent.gameObject.SetActive(false);
        GameManager.instance.uiManager.GoToMainMenu();
    }
}
