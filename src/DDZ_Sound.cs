using UnityEngine;
using System.Collections;

/// <summary>
/// Plays music and voice cues. Every effect shares one source, so a new cue cuts off the one
/// playing.
/// </summary>
public class DDZ_Sound : MonoBehaviour
{
	public static DDZ_Sound instance;
	private DDZ_Root root{get{return DDZ_Root.instance;}}
	private AudioSource audioBG;
	private AudioSource audioEffect;
	private AudioSource audioAnimEffect;
	private int bgNow;//bg music

	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start ()
	{
		// Relies on component order with at least three sources: 0 for music, 1 for effects, 2 for
		// animation sounds.
		AudioSource[] sources = GetComponents<AudioSource>();
		audioBG = sources[0];
		audioEffect = sources[1];
		audioAnimEffect = sources[2];
		// With looping off, Update sees each track end and SetBG moves to the next one.
		audioBG.loop = false;
		UpdateSoundPaly();
		SetBG();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(!audioBG.isPlaying)
		{
			SetBG();
		}
	}

	/// <summary>
	/// Only music and effects have toggles. The animation source is never muted here.
	/// </summary>
	public void UpdateSoundPaly()
	{
		SetBGPlay(DDZ_Data.isPlaySoundGB);
		SetEffectPlay(DDZ_Data.isPlaySoundEffect);
	}
	//set bg music on or off
	public void SetBGPlay(bool isPlay)
	{
		audioBG.mute = !isPlay;
	}
	public void SetEffectPlay(bool isPlay)
	{
		audioEffect.mute = !isPlay;
	}
	//set bg music
	public void SetBG()
	{
		// Incrementing before playing makes the first track index 1. With 3 tracks the order runs
		// 1, 2, 0, 1 and so on.
		bgNow ++;
		int count = root.ass.BGSound.Length;
		if(bgNow >= count)
		{
			bgNow = 0;
		}
		audioBG.clip = root.ass.BGSound[bgNow];
		audioBG.Play();
	}
	//play din~~
	public void PlayOneNum(int num)
	{
		// numSound needs 15 entries for indices 0 to 14.
		if(num < 0 || num > 14)
		{
			Debug.LogError("一张牌报数参数错误" + num);
			return;
		}
		PlayEffect(root.ass.numSound[num]);
	}
	//play duizi
	public void PlayPairNum(int num)
	{
		// pairSound needs 13 entries for indices 0 to 12.
		if(num < 0 || num > 12)
		{
			Debug.LogError("一对牌报数参数错误" + num);
			return;
		}
		PlayEffect(root.ass.pairSound[num]);
	}
	//play three
	public void PlayThreeNum(int num)
	{
		if(num < 0 || num > 12)
		{
			Debug.LogError("一对牌报数参数错误" + num);
			return;
		}
		PlayEffect(root.ass.threeSound[num]);
	}
	//play bomb sound
	public void PlayBomb()
	{
		PlayEffect(root.ass.BombSound);
	}
	//play feiji
	public void PlayFeiji()
	{
		PlayEffect(root.ass.feijiSound);
	}
	//play lianduo
	public void PlayLiandu()
	{
		PlayEffect(root.ass.lianduiSound);
	}
	//play 1
	public void PlayOnlyOneCard()
	{
		PlayEffect(root.ass.oneCardSound);
	}
	//play 1~2
	public void PlayOnlyTwoCard()
	{
		PlayEffect(root.ass.twoCardSound);
	}

	//play buyao sound
	public void PlayBuyao()
	{
		// Range's upper bound is exclusive for ints, so every index it returns is valid.
		PlayEffect(root.ass.buyaoSound[Random.Range(0,root.ass.buyaoSound.Length)]);
	}
	//打你
	public void PlayDani()
	{
		PlayEffect(root.ass.daniSound[Random.Range(0,root.ass.daniSound.Length)]);
	}

	//play bujiao
	public void PlayBujiao()
	{
		PlayEffect(root.ass.bujiaoSound);
	}
	//play buqing
	public void PlayBuQing()
	{
		PlayEffect(root.ass.buQingSound);
	}

	//play qiangdizhu
	public void PlayQiangDiZhu(int len)
	{
		PlayEffect(root.ass.qiangDiZhuSound[len]);
	}

	//play jiao di zhu
	public void PlayJiaoDiZhu()
	{
		PlayEffect(root.ass.jiaoDiZhuSound);
	}

	//play AAAB
	public void PlayAAAB()
	{
		PlayEffect(root.ass.AAABSound);
	}
	
	//play AAABB
	public void PlayAAABB()
	{
		PlayEffect(root.ass.AAABBSound);
	}

	//play mingpai
	public void PlayMingPai()
	{
		PlayEffect(root.ass.mingPaiSound);
	}
	//play shunzi
	public void PlayShunzi()
	{
		PlayEffect(root.ass.shunziSound);
	}

	//play AAAABC
	public void PlayAAAABC()
	{
		PlayEffect(root.ass.AAAABCSound);
	}
	//play AAAABBC
	public void PlayAAAABBCC()
	{
		PlayEffect(root.ass.AAAABBCCSound);
	}

	//play wangzha
	public void PlayWangzha()
	{
		PlayEffect(root.ass.wangzhaSound);
	}

	//play win
	public void PlayWin()
	{
		PlayEffect(root.ass.winSound);
	}
	//play loss
	public void PlayLoss()
	{
		PlayEffect(root.ass.lossSound);
	}
	//play fapai
	public void PlayFapai()
	{
		PlayEffect(root.ass.fapaiSound);
	}
	//play dingduo
	public void PlayXuanPai()
	{
		PlayEffect(root.ass.xuanPaiSound);
	}
	
	//play plane fly anim
	public void PlayPlaneFly()
	{
		audioAnimEffect.clip = root.ass.planeSound;
		audioAnimEffect.Play();
	}

	//play  bomb
	public void PlayBombEffect(float waitTime)
	{
		StartCoroutine(PlayAnimEffectWiatIE(waitTime,root.ass.BombEffectSound));
	}


	//声音
	void PlayEffect(AudioClip clip)
	{
		audioEffect.clip = clip;
		audioEffect.Play();
	}

	void PlayEffectAnim(AudioClip clip)
	{
		audioAnimEffect.clip = clip;
		audioAnimEffect.Play();
	}

	IEnumerator PlayAnimEffectWiatIE(float waitTime,AudioClip clip)
	{
		yield return new WaitForSeconds(waitTime);
		audioAnimEffect.clip = clip;
		audioAnimEffect.Play();
	}
}
