/*
 * Editor gizmo for an NGUI camera: after the base gizmos it outlines the camera's view in cyan at
 * its own aspect, then forces depth-only clearing and orthographic projection.
 */
using UnityEngine;

public class DDZ_ToolsCameraNGUI : DDZ_ToolsCamera {

    public DDZ_ToolsCameraNGUI()
    {
    }

	void SetUICamera()
    {
        GetComponent<Camera>().clearFlags = CameraClearFlags.Depth;
        GetComponent<Camera>().orthographic = true;
    }
    protected override void OnDrawGizmos()
    {
        base.OnDrawGizmos();
        DrawCameraView(GetComponent<Camera>(), Color.cyan, GetComponent<Camera>().aspect, 1);
        SetUICamera();
    }
}
