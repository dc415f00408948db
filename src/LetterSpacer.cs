/*
 * Moves a spacer child among its siblings to show where a dragged letter would land. It does this
 * only while a LetterSpacerEvent has switched it on and supplied the letter's transform.
 */
using UnityEngine;

public class LetterSpacer : MonoBehaviour
{
    [SerializeField] private Transform spacer = default;
    public bool activateSpacer = false;

    Camera m_camera = default;
    Transform letter;

    public int spacerIndex
    {
        get => spacer.GetSiblingIndex();
    }


    private void Awake()
    {
        EventBus<LetterSpacerEvent>.Subscribe(OnValueChange);
    }

    private void OnDestroy()
    {
        EventBus<LetterSpacerEvent>.Unsubscribe(OnValueChange);
    }

    void OnValueChange(LetterSpacerEvent lse)
    {
        activateSpacer = lse.value;
        letter = lse.transform;
    }

    void Update()
    {
        if(!activateSpacer)
        {
            spacer.gameObject.SetActive(false);
            return;
        }

        int newIdx = transform.childCount;

        Vector3 dragPosition = letter.position;

        int myIndex = spacer.GetSiblingIndex();

        // The new index is the first sibling lying right of the letter. Siblings after the spacer
        // count one lower because the spacer's own slot disappears when it moves. For example, A
        // at x=0, the spacer, B at x=2 and C at x=4, with the letter at x=3, give index 2, between
        // B and C.
        for (int i = 0; i < transform.childCount; i++)
        {
            if(i < myIndex)
            {
                if(transform.GetChild(i).position.x > dragPosition.x)
                {
                    newIdx = i;
                    break;
                }
            }
            else if(i > myIndex)
            {
                if(transform.GetChild(i).position.x > dragPosition.x)
                {
                    newIdx = i - 1;
                    break;
                }
            }                

        }

        spacer.SetSiblingIndex(newIdx);
        spacer.gameObject.SetActive(true);
    }
}
