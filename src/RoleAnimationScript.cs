using UnityEngine;

/// <summary>
/// Plays a role's legacy animation clips by type. AT_STOP stops the clip that plays.
/// </summary>
public class RoleAnimationScript : MonoBehaviour {

    public enum AnimationType
    {
        AT_STOP = 0,
        AT_JUMP = 1,    //跳动
        AT_WIN = 2,     //获胜
    }

    /// <summary>
    /// Clip names by AnimationType; AT_STOP has none.
    /// </summary>
    static readonly string[] clipNames = { string.Empty, "jump", "win" };

    public Animation roleAnimation;

    public void SetAnimation(AnimationType type)
    {
        if (type == AnimationType.AT_STOP)
        {
            roleAnimation.Stop();
        }
        else
        {
            roleAnimation.Play(clipNames[(int)type]);
        }
    }
}
