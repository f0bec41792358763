/// <summary>
/// The scene's main camera.
/// </summary>
public class ToolsCameraMain : ToolsCamera
{
}
