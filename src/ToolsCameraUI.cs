/*
 * In the editor, fits this child camera to its parent perspective camera as an orthographic
 * overlay for the UI layer, sized to the parent's view at height uiY.
 */
using UnityEngine;

public class ToolsCameraUI : ToolsCamera 
{
    public float uiY = 25f;

    void SetUICamera(float uiYPos)
    {
        Camera partentCam = transform.parent.GetComponent<Camera>();
        if (partentCam == null)
        {
            return;
        }
        float halfViewYAngle = partentCam.fieldOfView / 2 * Mathf.Deg2Rad;
        // This gives half the frustum height at that distance: an FOV of 60, camera y of 35 and
        // uiY of 25 give 10 × tan 30° ≈ 5.77.
        float orthSize = Mathf.Abs(uiYPos - transform.position.y) * Mathf.Tan(halfViewYAngle);
        mCamera.clearFlags = CameraClearFlags.Depth;
        mCamera.cullingMask = 1 << LayerMask.NameToLayer("UI");
        mCamera.orthographic = true;
        mCamera.orthographicSize = orthSize;
        mCamera.nearClipPlane = partentCam.nearClipPlane;
        mCamera.farClipPlane = partentCam.farClipPlane;
        mCamera.rect = partentCam.rect;
    }

    protected override void OnDrawGizmos()
    {
        // An aspect of exactly 1 skips both drawing and setup.
        if (GetComponent<Camera>().aspect == 1)
        {
            return;
        }
        base.OnDrawGizmos();
        Color color = new Color(0.3f, 0.3f, 0.3f, 0.3f);
        DrawAreaPlane(GetComponent<Camera>(), color, uiY, corners);
        SetUICamera(uiY);
    }
}
