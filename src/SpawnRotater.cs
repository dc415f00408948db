/*
 * Turns the object by a random angle between -5 and 5 degrees about Z once, on Awake.
 */
using UnityEngine;

public class SpawnRotater : MonoBehaviour
{
    private void Awake()
    {
        transform.localRotation = Quaternion.Euler(0, 0, Random.Range(-5f, 5f));
    }
}
