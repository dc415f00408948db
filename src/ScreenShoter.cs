/*
 * Saves a PNG of the screen at four times its resolution into the data folder, named after
 * baseName.
 */
using System.Collections;
using System.IO;
using UnityEngine;

public class ScreenShoter : MonoBehaviour
{
    [SerializeField]
    private string baseName = "title";

    [ContextMenu("Screen")]
    private void Screenshot()
	{
        StartCoroutine(Screen());
	}

    private IEnumerator Screen()
    {
		// Screen capture must wait until the frame has finished rendering.
		yield return new WaitForEndOfFrame();
		var texture = ScreenCapture.CaptureScreenshotAsTexture(4);
		var bytes = texture.EncodeToPNG();
		Destroy(texture);
		File.WriteAllBytes(Application.dataPath + "/" + baseName + ".png", bytes);
	}
}
