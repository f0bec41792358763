/*
 * In the editor, while gizmos draw, sets this camera up as an orthographic, depth-only overlay
 * that shares the viewport rect of the root's Main Camera.
 */
using UnityEngine;

public class ToolsCameraNGUI : ToolsCamera 
{
    void SetUICamera()
    {
        Camera mainCamera = transform.root.Find("Main Camera")?.GetComponent<Camera>();
        if (mainCamera == null)
        {
            // With no Main Camera under the root, the settings are left untouched.
            return;
        }
        GetComponent<Camera>().clearFlags = CameraClearFlags.Depth;
        GetComponent<Camera>().orthographic = true;
        GetComponent<Camera>().rect = mainCamera.rect;
    }

    protected override void OnDrawGizmos()
    {
        base.OnDrawGizmos();
        DrawCameraView(GetComponent<Camera>(), Color.cyan, GetComponent<Camera>().aspect, 1f);
        SetUICamera();
    }
}
