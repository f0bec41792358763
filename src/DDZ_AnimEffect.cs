/*
 * Plays short table effects for a seat, where 1 is the local player, 2 the right and 3 the left.
 * The effects are a bomb flying along marker transforms, a plane crossing the screen, and pop-up
 * straight or pair-run badges. Each effect instantiates a prefab from DDZ_Root's assets under this
 * transform, animates it with DOTween, plays a sound through DDZ_Root, and destroys the copy when
 * done. Awake sets the static instance and Start reads the bomb paths, so bomb effects need Start
 * to have run.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class DDZ_AnimEffect : MonoBehaviour {

    public static DDZ_AnimEffect instance;
    Transform[] myBombPath;
    Transform[] rightBombPath;
    Transform[] leftBombPath;

    /// <summary>
    /// The plane starts just off one side in local units, and feijiMoveX carries it to the mirrored
    /// spot on the other side. For example, a start of 821 ends at 821 - 1970 = -1149.
    /// </summary>
    Vector3 leftStartFly = new Vector3(-821, 0, 0);
    Vector3 rightStartFly = new Vector3(821, 0, 0);
    Vector3 myPlayVec = new Vector3(0, -70f, 0);
    Vector3 rightPlayVec = new Vector3(305, 60, 0);
    Vector3 leftPlayVec = new Vector3(-328, 60, 0);
    float feijiMoveX = 1970f;
    private DDZ_Root root { get { return DDZ_Root.instance; } }

    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        Transform parent = transform.Find("MyBombPath");
        Transform parentLeft = transform.Find("LeftBombPath");
        Transform parentRight = transform.Find("RightBombPath");
        myBombPath = new Transform[parent.childCount];
        rightBombPath = new Transform[parentRight.childCount];
        leftBombPath = new Transform[parentLeft.childCount];
        // All three arrays are filled using the child count of MyBombPath, so LeftBombPath and
        // RightBombPath need the same number of children.
        for (int i = 0; i < parent.childCount; i++)
        {
            myBombPath[i] = parent.GetChild(i);
            rightBombPath[i] = parentRight.GetChild(i);
            leftBombPath[i] = parentLeft.GetChild(i);
        }
    }

	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Test buttons that fire each effect. The method is not named OnGUI, so Unity does not call it
    /// by itself.
    /// </summary>
    public void OOnGUI()
    {
        if (GUILayout.Button("bomb1"))
        {
            StartCoroutine(PlayBombEffectIE(1));
        }
        if (GUILayout.Button("bomb2"))
        {
            StartCoroutine(PlayBombEffectIE(2));
        }
        if (GUILayout.Button("bomb3"))
        {
            StartCoroutine(PlayBombEffectIE(3));
        }
        if (GUILayout.Button("左边起飞"))
        {
            PlayFeiji(false);
        }
        if (GUILayout.Button("右边起飞"))
        {
            PlayFeiji(true);
        }
    }

    public void PlayBombEffect(int posi)
    {
        StartCoroutine(PlayBombEffectIE(posi));
    }
    /// <summary>
    /// 播放炸弹效果
    /// </summary>
    public IEnumerator PlayBombEffectIE(int posi)
    {
        yield return new WaitForSeconds(0.2f);
        Transform[] parentPatn = null;
        if (posi == 1)
        {
            parentPatn = myBombPath;
        }
        else if (posi == 2)
        {
            parentPatn = rightBombPath;
        }
        else if (posi == 3)
        {
            parentPatn = leftBombPath;
        }
        else
        {
            Debug.LogError("播放炸弹参数错误" + posi);
        }
        // Takes the markers' world positions in child order. The bomb starts on the first marker
        // and moves through the rest in 0.4 seconds as an open path.
        Vector3[] path = new Vector3[parentPatn.Length];
        for (int i = 0; i < parentPatn.Length; i++)
        {
            path[i] = parentPatn[i].position;
        }
        GameObject bomb = Object.Instantiate(root.ass.bombPrefed);
        bomb.transform.SetParent(transform);
        bomb.transform.localScale = Vector3.one;
        bomb.transform.position = path[0];
        bomb.transform.DOPath(path, 0.4f, PathType.Linear, PathMode.Full3D).plugOptions.isClosedPath = false;
        UI2DSpriteAnimation anim = bomb.GetComponent<UI2DSpriteAnimation>();
        root.sound.PlayBombEffect(0.4f);
        // The copy is kept alive, checked once per frame, until its sprite animation stops.
        while (anim.isPlaying)
        {
            yield return null;
        }
        Destroy(bomb);
    }

    /// <summary>
    /// 播放飞机
    /// </summary>
    public void PlayFeiji(bool isRight)
    {
        GameObject feiji = Object.Instantiate(root.ass.feijiPrefed);
        feiji.transform.SetParent(transform);

        // A plane flying from the left uses the same prefab mirrored on x.
        feiji.transform.localScale = isRight ? Vector3.one : new Vector3(-1, 1, 1);
        Vector3 startPos = isRight ? rightStartFly : leftStartFly;
        feiji.transform.localPosition = startPos;
        float endX = isRight ? startPos.x - feijiMoveX : startPos.x + feijiMoveX;
        feiji.transform.DOLocalMoveX(endX, 3f).OnComplete(delegate {
            Destroy(feiji);
        });
        root.sound.PlayPlaneFly();
    }

    /// <summary>
    /// Shunzie
    /// </summary>
    public void PlayShunZi(int posi)
    {
        InsShunlian(posi, root.ass.shunZiPrefed);
    }

    public void PlayLiandui(int posi)
    {
        InsShunlian(posi, root.ass.lianDuiPrefed);
    }
    /// <summary>
    /// Position 1 uses the own spot, 2 the right spot and 3 the left spot. Any other value keeps
    /// the own spot.
    /// </summary>
    void InsShunlian(int posi, GameObject go)
    {
        GameObject effe = Object.Instantiate(go);
        effe.transform.SetParent(transform);
        // The badge starts at zero scale and springs to full size in 0.8 seconds. It is destroyed
        // at 1.2 seconds whatever state the tween is in.
        effe.transform.localScale = Vector3.zero;
        Vector3 v = myPlayVec;
        if (posi == 1) v = myPlayVec;
        if (posi == 2) v = rightPlayVec;
        if (posi == 3) v = leftPlayVec;
        effe.transform.localPosition = v;
        effe.transform.DOScale(1f, 0.8f).SetEase(Ease.OutElastic);
        Destroy(effe.gameObject, 1.2f);
    }
}
