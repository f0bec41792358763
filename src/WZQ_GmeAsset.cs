/*
 * Publishes inspector-assigned board, chess piece and audio assets through a static instance set
 * in Awake.
 */
using UnityEngine;
public class WZQ_GmeAsset : MonoBehaviour
{
    public static WZQ_GmeAsset instance;
    //游戏资源类
    public GameObject boradCollider;
    public GameObject chessSprite;
    public AudioClip audioBG;
    public AudioClip audioGive;
    public AudioClip audioWin;
    public AudioClip audioLoss;
    public AudioClip audioClick;
    void Awake()
    {
        instance = this;
    }
}
