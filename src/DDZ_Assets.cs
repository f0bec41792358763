/*
 * Holds the prefabs, card sprites and sound clips that the table uses, assigned in the inspector.
 * Other code reaches them through the static instance, which Awake sets.
 */
using UnityEngine;
using UnityEngine.UI;

public class DDZ_Assets : MonoBehaviour
{
    public static DDZ_Assets instance;
    public GameObject myPokerPrefed;
    public GameObject oppPokerBackPrefed;
    public GameObject bombPrefed;
    public GameObject feijiPrefed;
    public GameObject shunZiPrefed;
    public GameObject lianDuiPrefed;
    public Sprite[] pokerSprite;

    /// <summary>
    /// 音效
    /// </summary>
    [Header("声音")]
    public AudioClip [] numSound;
    public AudioClip[] BGSound;
    public AudioClip[] pairSound;
    public AudioClip[] threeSound;
    public AudioClip BombSound;
    public AudioClip feijiSound;
    public AudioClip lianduiSound;
    public AudioClip oneCardSound;
    public AudioClip twoCardSound;
    public AudioClip[] buyaoSound;
    public AudioClip[] daniSound;
    public AudioClip bujiaoSound;
    public AudioClip buQingSound;
    public AudioClip jiaoDiZhuSound;
    public AudioClip[] qiangDiZhuSound;
    public AudioClip AAABSound;
    public AudioClip AAABBSound;
    public AudioClip mingPaiSound;
    public AudioClip shunziSound;
    public AudioClip AAAABCSound;
    public AudioClip AAAABBCCSound;
    public AudioClip wangzhaSound;
    public AudioClip winSound;
    public AudioClip lossSound;
    public AudioClip fapaiSound;
    public AudioClip xuanPaiSound;
    public AudioClip planeSound;
    public AudioClip BombEffectSound;

    void Awake()
    {
        instance = this;
        // Awake replaces pokerSprite with every sprite in the Resources folder PokerSprite, so any
        // sprites assigned in the inspector are discarded.
        pokerSprite = Resources.LoadAll<Sprite>("PokerSprite");
    }
}
