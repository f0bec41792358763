using UnityEngine;

/// <summary>
/// Base of the camera helpers: the camera on this object, the conversions between world and view
/// space, and the editor gizmos the subclasses draw (nothing is drawn outside the editor).
/// </summary>
[RequireComponent(typeof(Camera))]
public class ToolsCamera : MonoBehaviour
{
    protected Camera mCamera;
    protected Vector3[] corners = new Vector3[4];

    protected virtual void Awake()
    {
        mCamera = GetComponent<Camera>();
    }

    public Vector3 WorldToView(Vector3 position)
    {
        return mCamera.WorldToScreenPoint(position);
    }

    public Vector3 ViewToWorld(Vector3 position)
    {
        return mCamera.ScreenToWorldPoint(position);
    }

    /// <summary>
    /// The world point that shows at the same place of the screen through another camera, at the
    /// given depth in front of it.
    /// </summary>
    public Vector3 WorldToCameraWorld(Vector3 position, ToolsCamera other, float depth)
    {
        Vector3 view = WorldToView(position);
        view.z = depth;
        return other.ViewToWorld(view);
    }

    protected virtual void OnDrawGizmos()
    {
    }

    protected void DrawCameraView(Camera camera, Color color, float aspect, float distance)
    {
    }

    protected void DrawAreaPlane(Camera camera, Color color, float y, Vector3[] area)
    {
    }
}
