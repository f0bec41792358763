/*
 * Holds the 24 turntable animals named dizuo_0 to dizuo_23, lays them on a circle of radius
 * radios, and forwards play, ring colour, stop and gold effects to each animal's AnimalScript.
 * Start finds every animal and calls reSetGame(true), which computes the circle positions and
 * saves them for later reSetGame(false) calls to restore. The play methods take an index from 0 to
 * 23 and only log an error for anything outside that range.
 */
using UnityEngine;

public class AnimalManage : MonoBehaviour {

    /// <summary>
    /// 转盘动物总数
    /// </summary>
    public const int MAX_ANIMAL = 24;

    /// <summary>
    /// 动物根节点数组
    /// </summary>
    private GameObject[] _AnimalRootList = new GameObject[MAX_ANIMAL];

    /// <summary>
    /// 归位坐标值
    /// </summary>
    private Vector3[] m_tempPosition = new Vector3[MAX_ANIMAL];

    /// <summary>
    /// 动物脚本数组
    /// </summary>
    private AnimalScript[] _AnimalCode = new AnimalScript[MAX_ANIMAL];

    /// <summary>
    /// 圆半径
    /// </summary>
    public float radios = 3.5f;
    

	// Use this for initialization
	void Start () {

        //获取转盘上所有的动物预设对象
        getAllAnimal();

	}
	
	// Update is called once per frame
	void Update () {

       
	
	}

    /// <summary>
    /// 在Start里面调用自己的初始化
    /// </summary>
    private void getAllAnimal()
    {
        string str = string.Empty;

        for (int i = 0; i < MAX_ANIMAL; i++)
        {
            str = "dizuo_" + i;

            // Find returns null for a missing child, so each of the 24 names must exist or the
            // .gameObject access throws.
            _AnimalRootList[i] = gameObject.transform.Find(str).gameObject;

            _AnimalCode[i] = _AnimalRootList[i].GetComponent<AnimalScript>();
        }

        // Called with true so the circle layout is computed and saved before any reset with false
        // can restore it.
        reSetGame(true);
    }

    /// <summary>
    /// 一次播放一个动物动画
    /// </summary>
    /// <param name="index"></param>
    public void setPlayAnimal(int index,GameCommon.AnimalColor color, bool singleRing)
    {
        // singleRing picks the bounce-and-go-to-centre action; otherwise the animal only bounces,
        // and both branches set the ring colour.
        if (singleRing)
        {
            if (index >= 0 && index <= (MAX_ANIMAL - 1))
            {

                _AnimalCode[index].SetAnimalActionState(GameCommon.Animal_Action_State.Animal_Bounce_And_GoCenter);
                _AnimalCode[index].SetColorOfAnimalRing(color);
            }
            else
            {
                Debug.LogError("播放动作的INDEX错误");
            }
        }
        else
        {
            if (index >= 0 && index <= (MAX_ANIMAL - 1))
            {

                _AnimalCode[index].SetAnimalActionState(GameCommon.Animal_Action_State.Animal_Bounce);
                _AnimalCode[index].SetColorOfAnimalRing(color);
            }
            else
            {
                Debug.LogError("播放动作的INDEX错误");
            }
        }
    }

    public void setPlayAnimal_SameColor(int index, GameCommon.AnimalColor color)
    {
        if (index >= 0 && index <= (MAX_ANIMAL - 1))
        {

            _AnimalCode[index].SetAnimalActionState(GameCommon.Animal_Action_State.Animal_Bounce);
            _AnimalCode[index].SetColorOfAnimalRing(color);
        }
        else
        {
            Debug.LogError("播放动作的INDEX错误");
        }
    }

    /// <summary>
    /// Bounces the animal without changing its ring colour, unlike setPlayAnimal_SameColor.
    /// </summary>
    public void setPlayAnimal_Big(int index)
    {
        if (index >= 0 && index <= (MAX_ANIMAL - 1))
        {
            _AnimalCode[index].SetAnimalActionState(GameCommon.Animal_Action_State.Animal_Bounce);
        }
        else
        {
            Debug.LogError("播放动作的INDEX错误");
        }
    }

    public void setPlayAnimal_Color(int index, GameCommon.AnimalColor color)
    {
        if (index >= 0 && index <= (MAX_ANIMAL - 1))
        {
            _AnimalCode[index].SetColorOfAnimalRing(color);
        }
        else
        {
            Debug.LogError("播放动作的INDEX错误");
        }
    }

    public void stopGame()
    {
        for (int i = 0; i < MAX_ANIMAL; i++)
        {
            _AnimalCode[i].SetAnimation(RoleAnimationScript.AnimationType.AT_STOP);
        }
    }

    public void reSetGame(bool result)
    {
        float angle = 0;
        float x = 0;
        float z = 0;

        for (int i = 0; i < MAX_ANIMAL; i++)
        {
            if (result)
            {
                // The angle is 2π·(24−i)/24, so with radius 3.5, animal 0 sits at (3.5, 0, 0) and
                // animal 6 at angle 1.5π, which is (0, 0, −3.5).
                angle = 2 * Mathf.PI * ((float)(MAX_ANIMAL - i) / MAX_ANIMAL);

                x = radios * Mathf.Cos(angle);

                z = radios * Mathf.Sin(angle);

                // The world position is set here but the local position is stored, and the false
                // branch restores local positions from that store.
                _AnimalRootList[i].transform.position = new Vector3(x, 0, z);

                m_tempPosition[i] = _AnimalRootList[i].transform.localPosition;
            }
            else
            {
                _AnimalRootList[i].transform.localPosition = m_tempPosition[i];
            }

            _AnimalCode[i].Reset();
            
            _AnimalCode[i].ShowGold(false);
        }
    }

    /// <summary>
    /// 物品球表面效果
    /// </summary>
    /// <param name="result"></param>
    public void showGoldAll(bool result)
    {
        for (int i = 0; i < MAX_ANIMAL; i++)
        {
            _AnimalCode[i].ShowGoldShine(result);
        }
    }

    /// <summary>
    /// index is used without a range check, so it must be 0 to 23; shine is cleared on all animals
    /// before ShowGold, a separate effect, is turned on for that one.
    /// </summary>
    public void showGoldSingle(int index)
    {
        for (int i = 0; i < MAX_ANIMAL; i++)
        {
           
        _AnimalCode[i].ShowGoldShine(false);
        }
        _AnimalCode[index].ShowGold(true);
    }
}
