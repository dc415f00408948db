/*
 * Sizes and places a background polygon and a CustomLayout so the layout's content is framed under
 * a fixed case area. ReBuild runs on enable and from the context menu. It forces the layout to
 * rebuild first, so that size and height are current.
 */
using UnityEngine;

public class CaseContent : MonoBehaviour
{
    [SerializeField] CustomLayout content;
    [SerializeField] Vector2 contentItemSize;
    public PolygonCreator backGround;
    public Vector2 caseSize;
    [SerializeField] float borderSize;

    private void OnEnable()
    {
        ReBuild();
    }

    [ContextMenu("ReBuild")]
    public void ReBuild()
    {
        content.ForceRebuild();

        Vector2 contentSize = content.size;

        // caseCount is 0 with no children and 1 otherwise, so the item row and its border are
        // added at most once. Example: caseSize (2,1), content height 3, item height .5, border .1
        // and one child give height 1+3+.5+.3=4.8 and width 2.2.
        int caseCount = Mathf.Min(content.childCount, 1);

        float widthSize = caseSize.x + borderSize * 2;
        float heightSize = caseSize.y + contentSize.y + contentItemSize.y * caseCount + borderSize * (2 + caseCount);

        Vector2 sizeRect = new Vector2(widthSize, heightSize);
        backGround.SetSize(sizeRect);
        Vector3 posBG = new Vector3(0, 0, .1f);
        // The background centre rises by half of the content height plus the item row and its
        // border.
        posBG.y = (content.height + borderSize * caseCount + contentItemSize.y * caseCount) * .5f;
        backGround.transform.localPosition = posBG;

        content.transform.localPosition = Vector3.forward * -.1f + Vector3.up * (caseSize.y * .5f + contentItemSize.y * .5f + borderSize);
    }
}
