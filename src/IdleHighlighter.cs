/*
 * Sweeps an x position from -limit to limit at speed units per second, wraps back, and broadcasts
 * it each frame as an IdleHighlightEvent. While the party can't be interacted with, it parks at
 * -limit and sends nothing.
 */
using UnityEngine;

public class IdleHighlighter : MonoBehaviour
{
    [SerializeField] private float speed = 2f;
    [SerializeField] private float limit = 25f;
    

    private float xPos = -10f;

    GameManager gm { get { return GameManager.instance; } }

    void Awake()
    {
        xPos = -limit; 
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.magenta;
        Gizmos.DrawLine(new Vector3(xPos, -5f, 0), new Vector3(xPos, 5f, 0));
    }

    // Update is called once per frame
    void Update()
    {
        if (!gm.party.CanInteract)
        {
            xPos = -limit;
            return;
        }
        
        
        xPos += speed * Time.deltaTime;

        // With limit 25 and speed 2, for example, one pass takes 50 / 2 = 25 seconds before
        // jumping back to -25.
        if (xPos >= limit)
        {
            xPos = -limit;
        }

        EventBus<IdleHighlightEvent>.Trigger(new IdleHighlightEvent(xPos));
    }
}
