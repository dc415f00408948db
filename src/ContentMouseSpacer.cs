/*
 * While the left mouse button is held, shows the spacer and moves it to the index of the first
 * active child right of the pointer; releasing the button hides it.
 */
using UnityEngine;

public class ContentMouseSpacer : MonoBehaviour
{
    [SerializeField]
    GameObject spacerGO;

    private void Update()
    {
        if (!Input.GetMouseButton(0))
        {
            spacerGO.SetActive(false);
            return;
        }

        spacerGO.SetActive(true);

        for(int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if(t.gameObject.activeSelf && Input.mousePosition.x < t.position.x)
            {
                spacerGO.transform.SetSiblingIndex(i);
                break;
            }
        }
    }
}
