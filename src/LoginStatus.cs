using UnityEngine;

/// <summary>
/// Idle is -1, so a zero-initialized field reads Logining, not Idle.
/// </summary>
public enum LoginStatus
{
	//idle
	Idle = -1,
	//logining
	Logining = 0,
	//login successed
	Success = 1, 
	//login failed by user name invalid
	UserNameInvalid = 2, 
	//login failed user password error
	UserPasswordError = 3, 
}
