/*
 * Plays the game's background music and sound effects through AudioSources added to one persistent
 * object. Awake makes the first instance the shared G_MusicMngr and keeps its object across scene
 * loads. It then creates one background source, one button source and nine effect sources: the
 * first two go into _AllAudioSrc and the nine into _soundList, the lists the two volume setters
 * walk. Play methods pick a clip and a fixed source, then go through _playSoundBack or _playSound,
 * which stop the source, set clip and loop flag, apply the stored volume and play. Several sounds
 * share one source, so starting one cuts off whatever that source was playing.
 */
using UnityEngine;
using System.Collections;

public class MusicMngr : MonoBehaviour 
{
	/// <summary>
	/// Set by the first Awake only, so later instances leave it pointing at the first one;
	/// GetSingleton returns null until some instance has woken.
	/// </summary>
	public static MusicMngr G_MusicMngr;
	
	private AudioSource mGameAudio;

	/// <summary>
	/// Only selectGame, clickButton and addGun map to clips in playButtonMusic; any other value
	/// plays nothing.
	/// </summary>
	public enum BUTTON_MUSIC
	{
		selectGame,
		clickButton,
		getTestCoin,
		changeTable,
		error,
		common,
		addGun,
		coinUp,
	};

	/// <summary>
	/// Each value is used directly as an index into mGameBgMusicClip, so the inspector array needs
	/// a clip at each position, e.g. GAME_BG_hall reads element 2.
	/// </summary>
	public enum MUSIC_BG_MUSIC
	{
		GAME_BG_selectgame,
		GAME_BG_login,
		GAME_BG_hall,
		GAME_BG_horse1,
		GAME_BG_horse2,
		GAME_BG_horse3,
		GAME_BG_horse4,
		GAME_BG_END,
	};
	public AudioClip[] mGameBgMusicClip;


	public AudioClip button_selectGame;
	public AudioClip button_addGunClip;
	public AudioClip button_buttonClip;
	private AudioClip mButtonClip;
	private AudioSource buttonMusicSource;
	/// <summary>
	/// volumes is the music volume, applied by _playSoundBack and playButtonMusic; voicees is the
	/// effect volume, applied by _playSound. The setters only store values from 0 to 1.
	/// </summary>
	public float volumes=1.0f;
	public float voicees=1.0f;
	//竞猜响的音乐
	private AudioSource audioBG;
	private AudioSource audioBB;
	private AudioSource audioET;
	private AudioSource audioOP;
	private AudioSource audioOS;
	private AudioSource audioHP;
	private AudioSource audioBT;
	private AudioSource audioYZ;
	private AudioSource audioSK;

	//跑马灯声音
	public AudioClip lightSounds;
	//转盘结束后显示结果
	public AudioClip[] showResult;
	//闲家结速声音
	public AudioClip endTime;
	//闲家改注声音
	public AudioClip changeBet;
	//中奖声音
	public AudioClip[] winSound;
	//押住
	public AudioClip startYZ;
	//押注完成
	public AudioClip stopYZ;
	//押住
	public AudioClip YZ;
	//比赛开始
	public AudioClip gameStart;

	//竞猜-开始
	public AudioClip[] cattleWinMusic;
	//竞猜准备下一局声音(和准备炸弹相同)
	public AudioClip readdyGame;
	//竞猜发牌声音
	public AudioClip sendCard;
	//竞猜
	public AudioClip[] gameWin;
	//竞猜开牌（和押住的声音相同）
	public AudioClip openCard;
	//一色通赔声音
	public AudioClip[] onePersonWinColor = new AudioClip[5];

	//游轮声音
	public AudioClip waveStart;
	
 	public AudioClip bigWin;
	public AudioClip[] fishDieMusic;
	public AudioClip buttonDown;
	public AudioClip upScore;
	public AudioClip fireCannon;
	public AudioClip openNet;
	public AudioClip changeCannon;
	public AudioClip getScore;
	public AudioClip getCoin;

	/// <summary>
	/// Positions in mGameBgMusicClip, advanced before use. Horse music runs 4,5,6,7,3,4,... and
	/// fish music runs 8,9,7,8,..., which needs at least ten clips in the array.
	/// </summary>
	public int musicIndex=3;
	public int fishIndex = 7;
	/**************公用*************/
	ArrayList _AllAudioSrc = new ArrayList ();
	ArrayList _soundList = new ArrayList ();
	
	public MusicMngr()
	{
	}
	
	public static MusicMngr GetSingleton()
	{
		return G_MusicMngr;
	}
	
	void Awake()
	{
		// Only the first instance becomes the singleton and survives scene loads; a later instance
		// still runs the rest of Awake and adds its own sources.
		if(G_MusicMngr == null)
		{
			DontDestroyOnLoad(this.gameObject);
			G_MusicMngr = this;
		}

		mGameAudio = this.gameObject.AddComponent<AudioSource>();
		_AllAudioSrc.Add (mGameAudio);
		

		buttonMusicSource = this.gameObject.AddComponent<AudioSource>();
		_AllAudioSrc.Add (buttonMusicSource);
		
	/**离虎**/
		audioBG = this.gameObject.AddComponent<AudioSource>();
		_soundList.Add (audioBG);
		audioBB = this.gameObject.AddComponent<AudioSource>();
		_soundList.Add (audioBB);
		audioET = this.gameObject.AddComponent<AudioSource>();
		_soundList.Add (audioET);
		audioOP = this.gameObject.AddComponent<AudioSource>();
		_soundList.Add (audioOP);
		audioOS = this.gameObject.AddComponent<AudioSource>();
		_soundList.Add (audioOS);
		audioHP = this.gameObject.AddComponent<AudioSource>();
		_soundList.Add (audioHP);
		audioBT = this.gameObject.AddComponent<AudioSource>();
		_soundList.Add (audioBT);
		audioYZ = this.gameObject.AddComponent<AudioSource>();
		_soundList.Add (audioYZ);
		audioSK = this.gameObject.AddComponent<AudioSource>();
		_soundList.Add (audioSK);

	}
	
	void OnDisable()
	{

	}

	/// <summary>
	/// Takes the AudioSource on the given transform out of _soundList so SetGameVoiceVolume no
	/// longer touches it; if the transform has none, or it was never listed, the list stays as it
	/// is.
	/// </summary>
	public void DestroySound(Transform sound)
	{
		_soundList.Remove(sound.GetComponent<AudioSource>());
	}



	public void PlayGameBackMusic(MUSIC_BG_MUSIC typ)
	{
		// The enum value is the array index, so a value past the array's end throws.
		_playSoundBack(mGameAudio, mGameBgMusicClip [(int)typ],true);
	}
	
	public void StopGameBackMusic()
	{
		if(mGameAudio!= null)
		{
			mGameAudio.Stop();
		}
	}

	/// <summary>
	/// Music variant of _playSound; the only difference is that it applies volumes instead of
	/// voicees. A null source or clip only logs and leaves the source untouched.
	/// </summary>
	private void _playSoundBack(AudioSource audio, AudioClip clip,bool isLoop)
	{
		if(audio != null)
		{
			if(clip != null)
			{
				if(audio.isPlaying)
				{
					audio.Stop();
				}

				audio.loop = isLoop;
				audio.clip = clip;
				audio.volume = volumes;
				audio.Play();
			}
			else
			{
				Debug.Log ("_playSound clip null!");
			}
		}
		else
		{
			Debug.Log ("_playSound audio null!");
		}
	}
	/// <summary>
	/// Effect variant used by every effect method and by the horse and fish music cycles, so those
	/// cycles play on mGameAudio at the effect volume voicees.
	/// </summary>
	private void _playSound(AudioSource audio, AudioClip clip,bool isLoop)
	{
		if(audio != null)
		{
			if(clip != null)
			{
				if(audio.isPlaying)
				{
					audio.Stop();
				}
				
				audio.loop = isLoop;
				audio.clip = clip;
				audio.volume = voicees;
				audio.Play();
			}
			else
			{
				Debug.Log ("_playSound clip null!");
			}
		}
		else
		{
			Debug.Log ("_playSound audio null!");
		}
	}
	
	//设置背景音乐声音
	public void SetGameMusicVolume(float fVolume)
	{
		// The range is inclusive, 0 to 1; e.g. 1.2 is only logged, and neither the sources nor
		// volumes change. In range, sources already playing change at once and later plays pick up
		// the stored value.
		if (fVolume <= 1.0f && fVolume >= 0.0f) 
		{
			for(int i=0;i<_AllAudioSrc.Count;i++)
			{
				AudioSource tmp=(AudioSource)_AllAudioSrc[i];
				tmp.volume = fVolume;
			}
			volumes = fVolume;
		}
		else 
		{
			Debug.Log("SetGameMusicVolume params fVolume error: "+fVolume);
		}
	}

	//设置音效声音
	public void SetGameVoiceVolume(float fVolume)
	{
		// Same check as the music setter, applied to the nine effect sources and to voicees.
		if (fVolume <= 1.0f && fVolume >= 0.0f) 
		{
			for(int i=0;i<_soundList.Count;i++)
			{
				AudioSource tmp=(AudioSource)_soundList[i];
				tmp.volume = fVolume;
			}
			voicees = fVolume;
		}
		else 
		{
			Debug.Log("SetGameVoiceVolume params fVolume error: "+fVolume);
		}
	}

		
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.K))
		{

		}

		if(Input.GetKeyDown(KeyCode.R))
		{

		}
	}
	/// <summary>
	/// mButtonClip is a field and keeps the last chosen clip between calls; a null choice skips
	/// playback and leaves the button source as it was.
	/// </summary>
	public void playButtonMusic(BUTTON_MUSIC type)
	{
		switch (type) 
		{
			case BUTTON_MUSIC.selectGame:
				{
					mButtonClip = button_selectGame;
					break;
				}
			case BUTTON_MUSIC.addGun:
				{
					mButtonClip = button_addGunClip;
					break;
				}
			case BUTTON_MUSIC.clickButton:
				{
					mButtonClip = button_buttonClip;
					break;
				}
			default:
				mButtonClip = null;
				break;
		}
		
		if (mButtonClip != null && buttonMusicSource != null)
		{
			if (buttonMusicSource.isPlaying)
			{
				buttonMusicSource.Stop();
			}
			
			buttonMusicSource.clip = mButtonClip;
			buttonMusicSource.loop = false;
			// Button clicks use the music volume volumes, not the effect volume.
			buttonMusicSource.volume = volumes;
			buttonMusicSource.Play();
		}
	}


	/*********离虎***************/
	public void playHorseBackMusic()
	{
		// Advances first, then wraps from 7 back to 3, so every call switches to a different
		// track.
		if(musicIndex<7)
		{
			musicIndex++;
		}
		else
		{
			musicIndex = 3;
		}
		if(mGameAudio != null)
		{
			_playSound(mGameAudio, mGameBgMusicClip [musicIndex],true);
		}
	}
	
	public void stopHorseBackMusic()
	{
		if(mGameAudio!= null)
		{
			mGameAudio.Stop();
		}
	}

	

	//跑马灯声音
	public void playRunLight()
	{
		_playSound (audioBG,lightSounds,true);
	}
	public void stopRunLight()
	{
		if(audioBG!= null)
		{
			audioBG.Stop();
		}
	}
	
	//开出结果
	public void playResult(int result)
	{
		// result indexes showResult directly and must be below its length.
		_playSound (audioBB,showResult[result],false);
	}
	
	//时间结束提示音
	public void playEndTime()
	{
		_playSound (audioET,endTime,false);
	}
	
	//闲家改注音效
	public void playChange()
	{
		_playSound (audioET,changeBet,false);
	}
	
	/// <summary>
	/// The coroutine is started by name so that stopWinSound can cancel it by the same name before
	/// the one-second delay ends.
	/// </summary>
	public void playWinSound(int index)
	{
		StartCoroutine ("delayPlaySound",index);
	}

	IEnumerator delayPlaySound(int index)
	{
		yield return new WaitForSeconds (1f);
		// Loops on audioET, the source also used by playEndTime, playChange and play_getCoin, so
		// any of those replaces the win sound.
		_playSound (audioET,winSound[index],true);
	}

	public void stopWinSound()
	{
		// Cancels every pending delayPlaySound on this object, then silences audioET whether or
		// not the delay had finished.
		StopCoroutine ("delayPlaySound");
		if(audioET != null)
		{
			audioET.Stop();
		}
	}

	//开始押注音乐
	public void playStartYZ()
	{
		_playSound (audioBT,startYZ,false);
	}
	
	//押注完成
	public void playStopYZ()
	{
		_playSound (audioBT,stopYZ,false);
	}
	
	//游戏开始
	public void playGameStart()
	{
		_playSound (audioBT,gameStart,false);
	}

/***************************竞猜*********************************/
	//开始结果
	public void playCattleOpenReault(int index)
	{
		_playSound (audioOP,cattleWinMusic[index],false);
	}
	
	//准备下一局声音
	public void playReaddyGame()
	{
		_playSound (audioOS,readdyGame,false);
	}
	
	//竞猜发牌声音
	public void playSendCard()
	{
		_playSound (audioSK,sendCard,false);
	}
	
	public void stopSendCard()
	{
		audioSK.Stop();
	}
	
	
	
	//竞猜-发牌结束
	public void playGameWin()
	{
		// Unity's integer Random.Range excludes the upper bound, so rand is 0 or 1 and gameWin
		// needs at least two clips.
		int rand = Random.Range (0,2);
		_playSound (audioHP,gameWin[rand],false);
	}
	
	//一色通赔声音
	public void playOnePersonWinColor(int index)
	{
		_playSound (audioOP,onePersonWinColor[index],false);
	}
	
	//竞猜开牌
	public void playOpenCard()
	{
		_playSound (audioOS,openCard,false);
	}
	

	/********************捕鱼*************************/
	//捕鱼背景音乐
	public void playFishBackMusic()
	{
		if(fishIndex < 9)
		{
			fishIndex++;
		}
		else
		{
			fishIndex = 7;
		}

		if(mGameAudio != null)
		{
			_playSound(mGameAudio, mGameBgMusicClip [fishIndex],true);
		}
	}
	public void stopFishBackMusic()
	{
		if(mGameAudio!= null)
		{
			mGameAudio.Stop();
		}
	}

	//游轮波浪音乐
	public void playWaveStart()
	{
		_playSound (audioBB,waveStart,false);
	}

	//大赢家音乐
	public void play_bigwin()
	{
		_playSound (audioOS,bigWin,false);
	}

	//死亡音乐
	public void play_fishDieSound()
	{
		// Picks any clip with equal chance; fishDieMusic must hold at least one clip.
		int rand = Random.Range (0,fishDieMusic.Length);
		_playSound (audioBB,fishDieMusic[rand],false);
	}

	//按钮按下音效
	public void play_buttonDownSound()
	{
		_playSound (audioOP,buttonDown,false);
	}

	//点数升级
	public void play_upScoreSound()
	{
		_playSound (audioOS,upScore,false);
	}

	//发射炮弹音乐
	public void play_fireCannon()
	{
		_playSound (audioHP,fireCannon,false);
	}

	//破网音乐
	public void play_openNet()
	{
		_playSound (audioBT,openNet,false);
	}

	//切换炮台音乐
	public void play_changeCannon()
	{
		_playSound (audioYZ,changeCannon,false);
	}

	//获取金币分数音乐
	public void play_getScore()
	{
		_playSound (audioSK,getScore,false);
	}

	public void play_getCoin()
	{
		_playSound (audioET,getCoin,false);
	}

	/************************捕鱼**************************/
}
