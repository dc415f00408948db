/*
 * Keeps a windowed game's aspect ratio between a minimum (1.6) and a maximum (16:9) after the user
 * resizes the window. Update watches the screen size, and each change restarts a half-second wait.
 * Once the wait has passed, AdjustResolution runs every frame and returns early while the ratio is
 * in range. When the ratio is out of range, the side that changed most since the last adjustment
 * is kept, the other side is recomputed from the clamped ratio, and a ResizeWindowEvent is
 * published. Fullscreen is left alone.
 */
using UnityEngine;

public class ResizeWindow : MonoBehaviour
{
    [SerializeField]
    private float minTargetAspectRatio = 1.6f;

    [SerializeField]
    private float maxTargetAspectRatio = 16f / 9;

    private int lastWidth, lastHeight;
    private int currentWidth, currentHeight;
    private float changedResolution = -1;

	private void Start()
	{
        lastWidth = Screen.width;
        lastHeight = Screen.height;
        // The first adjustment compares against the size at start.
        currentWidth = Screen.width;
        currentHeight = Screen.height;
        QualitySettings.vSyncCount = 1;
    }

	void Update()
    {
        if(Screen.fullScreen)
			return;

		if(Screen.width != lastWidth || Screen.height != lastHeight)
        {
            lastWidth = Screen.width;
            lastHeight = Screen.height;
            // While the user keeps dragging, every size change pushes this deadline another half
            // second forward.
            changedResolution = Time.time + 0.5f;
        }

        if(changedResolution != -1 && Time.time > changedResolution)
        {
			AdjustResolution();
            currentWidth = Screen.width;
            currentHeight = Screen.height;
        }
    }

    private void AdjustResolution()
    {
        float aspectRatio = (float)Screen.width / Screen.height;
		if(aspectRatio >= minTargetAspectRatio && aspectRatio <= maxTargetAspectRatio)
			return;

		aspectRatio = Mathf.Clamp(aspectRatio, minTargetAspectRatio, maxTargetAspectRatio);

		// Example: the last size was 1600x900 and the window is now 2000x900. factorW is 0.25 and
		// factorH is 0, so the width is kept, the ratio 2.22 is clamped to 1.78, and the height
		// becomes 1125.
		float factorW = Mathf.Abs(1 - (float)Screen.width / currentWidth);
		float factorH = Mathf.Abs(1 - (float)Screen.height / currentHeight);

        // When both factors are equal, the height is kept.
        if(factorW > factorH)
        {
            ChangedFromWidth(aspectRatio);
            return;
        }

        ChangedFromHeight(aspectRatio);
    }

    private void ChangedFromWidth(float aspectRatio)
    {
        int width = Screen.width;
        int height = Mathf.RoundToInt(width / aspectRatio);

        Screen.SetResolution(width, height, FullScreenMode.Windowed);

		EventBus<ResizeWindowEvent>.Trigger(new());
	}

    private void ChangedFromHeight(float aspectRatio)
    {
		int height = Screen.height;
		int width = Mathf.RoundToInt(height * aspectRatio);

		Screen.SetResolution(width, height, FullScreenMode.Windowed);

		EventBus<ResizeWindowEvent>.Trigger(new());
	}
}
