/// <summary>
/// Callback signature with no parameters and no return value, for timeouts.
/// </summary>
public delegate void TimeOutDelegate();
