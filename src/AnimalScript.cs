using UnityEngine;
using GameCommon;

/// <summary>
/// One of the 24 animals on the turntable (dizuo_0 to dizuo_23): its action, the colour of its
/// ring, and its gold ball and shine. AnimalManage drives it.
/// </summary>
public class AnimalScript : RoleAnimationScript {

    public Renderer ring;
    public GameObject gold;
    public GameObject goldShine;

    /// <summary>
    /// Speed, in units a second, of the walk to the centre of the turntable.
    /// </summary>
    public float goCenterSpeed = 3f;

    private Animal_Action_State m_state = Animal_Action_State.Animal_Wait;

    // Update is called once per frame
    void Update () {

        //走到转盘中心, 到了播放获胜动画
        if (m_state == Animal_Action_State.Animal_Bounce_And_GoCenter)
        {
            Vector3 center = transform.parent.position;
            transform.position = Vector3.MoveTowards(transform.position, center, goCenterSpeed * Time.deltaTime);
            if (transform.position == center)
            {
                SetAnimalActionState(Animal_Action_State.Animal_Play_Win);
            }
        }
    }

    /// <summary>
    /// Wait stops the animation, Play_Win plays the win clip, and the other states jump (going to
    /// the centre also walks there in Update).
    /// </summary>
    public void SetAnimalActionState(Animal_Action_State state)
    {
        m_state = state;
        if (state == Animal_Action_State.Animal_Wait)
        {
            SetAnimation(AnimationType.AT_STOP);
        }
        else if (state == Animal_Action_State.Animal_Play_Win)
        {
            SetAnimation(AnimationType.AT_WIN);
        }
        else
        {
            SetAnimation(AnimationType.AT_JUMP);
        }
    }

    public void SetColorOfAnimalRing(AnimalColor color)
    {
        if (color == AnimalColor.Animal_Red)
        {
            ring.material.color = Color.red;
        }
        else if (color == AnimalColor.Animal_Green)
        {
            ring.material.color = Color.green;
        }
        else
        {
            ring.material.color = Color.yellow;
        }
    }

    /// <summary>
    /// Back to waiting with a white ring and no shine; AnimalManage restores the position.
    /// </summary>
    public void Reset()
    {
        SetAnimalActionState(Animal_Action_State.Animal_Wait);
        ring.material.color = Color.white;
        ShowGoldShine(false);
    }

    public void ShowGold(bool show)
    {
        gold.SetActive(show);
    }

    public void ShowGoldShine(bool show)
    {
        goldShine.SetActive(show);
    }
}
