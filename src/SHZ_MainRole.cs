/*
 * Forwards calls made on the main role's object to the scene controller, the role animator and the
 * highlight, and freezes the role's Animator when isExit is set.
 */
using UnityEngine;


public class SHZ_MainRole : MonoBehaviour
{
    private SHZ_bibeiSceneController bibei;
    private Animator mainRole;
    public bool isExit;
    private SHZ_BibeiAnimator bibeiAnim;
    private SHZ_BibeiHighlight hinghlight;
    private int record;
    void Start()
    {
        bibei = GetComponentInParent<SHZ_bibeiSceneController>();
        mainRole = GetComponent<Animator>();
        isExit = false;
        bibeiAnim = GetComponentInParent<SHZ_BibeiAnimator>();
        // The highlight is found among the children of the parent of the SHZ_BibeiAnimator object.
        hinghlight = bibeiAnim.transform.parent.GetComponentInChildren<SHZ_BibeiHighlight>();
    }

    public void OnEnable()
    {
        // OnEnable runs before Start on the first enable, so Start is called here to fill the
        // references before mainRole is used.
        if (bibei == null)
        {
            Start();
        }
        isExit = false;
        mainRole.speed = 1f;
    }
    public void ShouwShaizi()
    {

        bibei.ShowShaizi();

    }
    public void GetResult()
    {
        StartCoroutine(bibei.GetResult());

    }

    public void ConSealShaizi()
    {
        bibei.ConsealShaizi();
    }

    public void GotuLevel()
    {
        SHZAudio.instance.StopAudio(2);
        SHZ_SceneManager.instance.ActiveLevel();
    }

    public void DefaultWiat()
    {
        bibeiAnim.DefaultWiat();
    }

    /// <summary>
    /// Every fifth call resets the counter and switches the idle animation.
    /// </summary>
    public void RecordDefaultWait()
    {
        record++;
        if (record >= 5)
        {
            record = 0;
            bibeiAnim.ChangeWiat();
        }
    }

    public void ExitBibei()
    {
        // isExit is set by the scene controller's GianReturn; speed 0 holds the role's Animator on
        // its current frame.
        if (isExit)
        {
            mainRole.speed = 0f;
        }
    }

    public void yaowan()
    {
        hinghlight.ShowHint(SHZ_BibeiHighlight.Daxiaohint.quan);
    }
}
