/// <summary>
/// Callback signature with no parameters and no return value, for warning windows.
/// </summary>
public delegate void WarningWindowCallBack();
