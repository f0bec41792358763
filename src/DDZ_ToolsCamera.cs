/// <summary>
/// Camera helper base of the landlord game's scene.
/// </summary>
public class DDZ_ToolsCamera : ToolsCamera
{
}
