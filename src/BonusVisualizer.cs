/*
 * Editor tool that fills two bonus items from bonusDB, one set up while Translation.language is
 * French and one while it is English, and leaves the language on English. Next shows the bonus at
 * the following index on each call. Screenshot runs a coroutine over indices 0 to numberOfBonuses
 * - 1 and saves a cropped PNG of each bonus.
 */
using System.Collections;
using System.IO;
using UnityEngine;

public class BonusVisualizer : MonoBehaviour
{
    [SerializeField]
    private BonusItem bonusItem;
    [SerializeField]
    private BonusItem bonusItemENG;
    [SerializeField]
    private BonusDB bonusDB;
    [SerializeField]
    private BonusSO bonusSO;
    [SerializeField]
    private Vector2Int textureSize;
    [SerializeField]
    private Vector2Int startPos;

    [ContextMenu("Next")]
    private void Next()
    {
        // index starts at -1, so the first call shows bonus 0.
        index++;
        Translation.language = Language.French;
        bonusSO = bonusDB.GetBonusFromIndex(index);
        bonusItem.Setup(bonusSO);
        Translation.language = Language.English;
        bonusItemENG.Setup(bonusSO);
    }

    [ContextMenu("Screenshot")]
    private void ListAndScreenshotBonus()
    {
        StartCoroutine(ScreenBonuses());
    }

    private IEnumerator ScreenBonuses()
    {
        for (int i = 0; i < bonusDB.numberOfBonuses; i++)
        {
            bonusSO = bonusDB.GetBonusFromIndex(i);
            Translation.language = Language.French;
            bonusItem.Setup(bonusSO);
            Translation.language = Language.English;
            bonusItemENG.Setup(bonusSO);
            // The capture happens at the end of the second frame after both Setup calls.
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            Texture2D sc = ScreenCapture.CaptureScreenshotAsTexture();

            Texture2D t = new Texture2D(textureSize.x, textureSize.y);
            // Copies a textureSize block whose lower-left corner is startPos in the capture, so
            // the block must fit inside the screen.
            var p = sc.GetPixels(startPos.x, startPos.y, textureSize.x, textureSize.y);
            t.SetPixels(p);
            t.Apply();
            // The Bonus folder must already exist under persistentDataPath, because WriteAllBytes
            // does not create it.
            File.WriteAllBytes(Application.persistentDataPath + "/Bonus/" + bonusSO.bonus.ToString() + ".png", t.EncodeToPNG());
            Destroy(sc);
            Destroy(t);
        }
    }


    [SerializeField]
    private int index = -1;


}
