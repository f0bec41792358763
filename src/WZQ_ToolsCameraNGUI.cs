/*
 * During the editor's gizmo pass, draws this camera's view in cyan through the base class, then
 * makes it a depth-only orthographic camera using the viewport rect of a Main Camera under this
 * object's root, when one exists.
 */
using UnityEngine;

public class WZQ_ToolsCameraNGUI : WZQ_ToolsCamera {

	void SetUICamera()
	{
		Transform mainCamera = transform.root.Find("Main Camera");
		if(mainCamera == null)return;
		Camera UICamera = mainCamera.GetComponent<Camera>();
		if(UICamera == null)return;
		gameObject.GetComponent<Camera>().clearFlags = CameraClearFlags.Depth;
		gameObject.GetComponent<Camera>().orthographic = true;
		gameObject.GetComponent<Camera>().rect = UICamera.rect;
	}

	protected override void OnDrawGizmos()
	{
		base.OnDrawGizmos();
		DrawCameraView(gameObject.GetComponent<Camera>(), Color.cyan, gameObject.GetComponent<Camera>().aspect, 1);
		SetUICamera();
	}
}
