/*
 * On Awake, sets its object active to state when the game data version matches, and to the
 * opposite otherwise.
 */
using UnityEngine;

public class VersionSetter : MonoBehaviour
{
    [SerializeField] GameData.Version version;
    [SerializeField] bool state;

    void Awake()
    {
        if (GameManager.instance.gameData.version == version)
            gameObject.SetActive(state);
        else
            gameObject.SetActive(!state);
    }
}
