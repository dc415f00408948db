/*
 * Frames a layout and saves it as a cropped PNG. Take first moves the main camera to the midpoint
 * of the layout's start and end positions and grows its orthographic size until both offset points
 * fit vertically. It then starts a coroutine that captures the next finished frame at double
 * resolution and crops it to the rectangle between those points. The coroutine writes the crop to
 * the persistent data folder, opens that folder, and restores the camera and the endless button.
 * The camera state and viewport points saved by the placement step are what the capture reads.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using FMODUnity;
using Color = UnityEngine.Color;

public class ScreenToClipboard : MonoBehaviour
{
    private float previousSize = 5.5f;
    private Vector3 previousPos = new Vector3(0, 1, -50);
    /// <summary>
    /// Viewport positions of the two framed points, set by PlaceCameraForScreenshot and read later
    /// for the crop, so placement must run before the capture.
    /// </summary>
    private Vector3 vpStart = Vector3.zero;
    private Vector3 vpEnd = Vector3.zero;

    [SerializeField]
    private CustomLayout content;
    [SerializeField]
    private Vector3 offsetStart;
    [SerializeField]
    private Vector3 offsetEnd;

    [SerializeField]
    private GameObject endlessBtn;

    /// <summary>
    /// Shows the two offset points in the editor as unit cubes, for tuning offsetStart and
    /// offsetEnd.
    /// </summary>
    private void OnDrawGizmos()
	{
		Gizmos.DrawCube(content.startPosition + offsetStart, Vector3.one);
		Gizmos.DrawCube(content.endPosition + offsetEnd, Vector3.one);
	}

    /// <summary>
    /// Placement runs synchronously before the coroutine, so the camera is already framed when the
    /// captured frame renders.
    /// </summary>
    [ContextMenu("ScreenToClip")]
    public void Take()
    {
        PlaceCameraForScreenshot();
        StartCoroutine(CaptureAndCropScreenshot());
        RuntimeManager.PlayOneShot(SoundManager.Instance.takePhoto);
    }

    [ContextMenu("PlaceCamera")]
	private void PlaceCameraForScreenshot()
	{
        Camera cameraMain = Camera.main;

        previousSize = cameraMain.orthographicSize;
        previousPos = cameraMain.transform.position;

        // The camera keeps its own depth and moves only in x and y.
        Vector3 center = Vector3.Lerp(content.startPosition, content.endPosition, 0.5f);
        center.z = previousPos.z;

        cameraMain.transform.position = center;

        // Tries sizes from 0 upward in steps of 0.1 and keeps the first size that fits; if none
        // fits below 100, the last size tried is kept.
        for(float i = 0; i < 100; i += 0.1f)
        {
			cameraMain.orthographicSize = i;
			vpStart = cameraMain.WorldToViewportPoint(content.startPosition + offsetStart);
			vpEnd = cameraMain.WorldToViewportPoint(content.endPosition + offsetEnd);

			// Only the vertical fit is tested; the horizontal viewport positions may fall outside
			// 0 to 1.
			if (vpStart.y >= 0 && vpStart.y <= 1 && vpEnd.y >= 0 && vpEnd.y <= 1)
				break;
		}
	}

    private IEnumerator CaptureAndCropScreenshot()
    {
        // The button is hidden so it does not appear in the shot; its earlier state is restored at
        // the end.
        bool endlessState = endlessBtn.activeSelf;
        endlessBtn.SetActive(false);

		yield return new WaitForEndOfFrame();
        // The factor 2 doubles both dimensions of the texture, but viewport fractions scale the
        // same way, so the crop still matches.
        Texture2D fullTexture = ScreenCapture.CaptureScreenshotAsTexture(2);

        // Viewport 0..1 corners mapped to pixels of the 2x capture; start must lie left of end or
        // the width goes negative. The listed words run downward, so the lower y is the bottom.
        int startX = Mathf.FloorToInt(vpStart.x * fullTexture.width);
        int startY = Mathf.FloorToInt(Mathf.Min(vpStart.y, vpEnd.y) * fullTexture.height);
        int endX = Mathf.FloorToInt(vpEnd.x * fullTexture.width);
        int endY = Mathf.FloorToInt(Mathf.Max(vpStart.y, vpEnd.y) * fullTexture.height);

        int width = endX - startX;
        int height = endY - startY;

        fullTexture.Apply();

        Texture2D croppedTexture = new Texture2D(width, height);

        Color[] croppedPixels = fullTexture.GetPixels(startX, startY, width, height);
        croppedTexture.SetPixels(croppedPixels);
        croppedTexture.Apply();

        byte[] bytes = croppedTexture.EncodeToPNG();

        string s = Convert.ToBase64String(bytes);

        // The name has a timestamp down to the second, so two captures within the same second
        // write the same file.
        File.WriteAllBytes(Application.persistentDataPath + "/screenshot" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".png", bytes);

		// Asks the operating system to open the output folder.
		Application.OpenURL(Application.persistentDataPath);

		Destroy(fullTexture);
        Destroy(croppedTexture);

        // The camera is restored only after the file is written, within the same coroutine step.
        Camera cameraMain = Camera.main;
		cameraMain.orthographicSize = previousSize;
		cameraMain.transform.position = previousPos;

        endlessBtn.SetActive(endlessState);
	}
}
