/*
 * Keeps a UI CanvasScaler's reference resolution at 720 units tall, with the width following the
 * screen's aspect, and recomputes it only when the screen size changes. In the editor, it reads
 * the canvas camera's aspect into the serialized aspect field.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToolsCameraCanvas : MonoBehaviour 
{
    [SerializeField]
    protected float aspect;

    private Camera mCamera;
    private CanvasScaler mCanvasScaler;
    private int mOldWidth;
    private int mOldHeight;
    private float rate;

    void Start() 
    {
        mCanvasScaler = GetComponent<CanvasScaler>();
    }

    void Update() 
    {
        // The cached size starts at zero, so the first Update always applies the resolution.
        if (Screen.width != mOldWidth || Screen.height != mOldHeight)
        {
            mOldWidth = Screen.width;
            mOldHeight = Screen.height;
            rate = (float)Screen.width / (float)Screen.height;
            if (mCanvasScaler != null)
            {
                // A 1920x1080 screen gives a rate of 1.777 and a reference resolution of 1280x720.
                mCanvasScaler.referenceResolution = new Vector2(720 * rate, 720);
            }
        }
    }

    protected virtual void OnDrawGizmos()
    {
        mCamera = GetComponent<Canvas>().worldCamera;
        // Logs an error and leaves aspect unchanged when the canvas has no world camera.
        if (mCamera == null)
        {
            Debug.LogError("You must attach a camera");
            return;
        }
        aspect = mCamera.aspect;
    }

    private void SetCamera()
    {
        GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
        GetComponent<Canvas>().pixelPerfect = true;
        GetComponent<Canvas>().planeDistance = 0f;
        GetComponent<CanvasScaler>().uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        GetComponent<CanvasScaler>().referenceResolution = new Vector2(aspect * 720, 720);
        GetComponent<CanvasScaler>().screenMatchMode = CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;
        GetComponent<CanvasScaler>().matchWidthOrHeight = 0f;
        GetComponent<CanvasScaler>().referencePixelsPerUnit = 100f;
    }
}
