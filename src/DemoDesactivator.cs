/*
 * Outside the demo, sets this object's active state to demoState; in the demo it is left alone.
 */
using UnityEngine;

public class DemoDesactivator : MonoBehaviour
{
    [SerializeField] private bool demoState;

    void Awake()
    {
        if (!GameManager.instance.gameData.IsDemo)
        {
            gameObject.SetActive(demoState);
        }
    }
}
