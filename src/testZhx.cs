/*
 * Test behaviour that, when T is pressed, slides rotate_zxh vertically to one of three stopping
 * positions chosen at random. set_zxh_value first snaps the object to a start height that depends
 * on where the last tween stopped, then tweens its local Y to the new target.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class testZhx : MonoBehaviour {
    public GameObject rotate_zxh;
    /// <summary>
    /// Index into position_value of the last target; 0 before any call.
    /// </summary>
    private int index=0;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
    void Update()
    {
    
        if (Input.GetKeyDown(KeyCode.T))
        {
            set_zxh_value(Random.Range(0, 3));
        }
    }
    /// <summary>
    /// 停止在指定的位置上（庄家，天，地）
    /// </summary>
    /// <param name="value">庄、天、地</param>
    public void set_zxh_value(int value)
    {
        Vector3 end_tiaozheng_postion = new Vector3(0, 35, 0);
        // Values above 2 are rejected before anything moves.
        if (value>2)
        {
            Debug.LogError("传入的参数值错误");
            return;
        }
        // Picks the start Y from the previous target: after index 19 (Y 1085) it restarts at -175,
        // after 20 at -105, after 21 at -245; otherwise it starts at 35.
        if (index == 19)
            end_tiaozheng_postion = new Vector3(0, -175, 0);
        else if (index == 20)
            end_tiaozheng_postion = new Vector3(0, -105, 0);
        else if (index == 21)
            end_tiaozheng_postion = new Vector3(0, -245, 0);
        rotate_zxh.transform.localPosition = end_tiaozheng_postion;
        // Heights 70 apart from -245 to 1225; only entries 19, 20 and 21 (1085, 1155 and 1225) are
        // used as targets.
        int[] position_value = {-245,-175,-105,-35,35,105,175,245,315,385,455,525,595,665,735,805,875,945,1015,1085,1155,1225};
        // 0 maps to index 19, 1 to 21 and 2 to 20.
        switch(value)
        {
            case 0:index=19;
                break;
            case 1:
                index = 21;
                break;
            case 2:
                index = 20;
                break;
        }

        Tweener tw = rotate_zxh.transform.DOLocalMoveY(position_value[index], 8.5f);

        // Updating independently of Time.timeScale keeps the 8.5-second slide running while the
        // game is paused or slowed.
        tw.SetUpdate(true);

        tw.SetEase(Ease.InOutSine);

        tw.OnComplete(scrolRotateCentEnd);

    }
    void updateTweenZxh()
    {
        if (rotate_zxh.transform.localPosition.y > 245)
        {
            rotate_zxh.transform.localPosition = new Vector3(0,-245, 0);
        }
    }
    void scrolRotateCentEnd() 
    {
    }
}
