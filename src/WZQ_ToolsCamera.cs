/// <summary>
/// Camera helper base of the five-in-a-row scene.
/// </summary>
public class WZQ_ToolsCamera : ToolsCamera
{
}
