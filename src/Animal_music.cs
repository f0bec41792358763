/*
 * Plays the game's background music and sound effects from one component, reached through a static
 * instance that GetSingleton returns. Awake gives each sound slot its own AudioSource. The
 * background source goes in _backAudio and every effect source goes in _soundList. Public play
 * methods choose a clip by index or id and pass it with its source to _playSound, or to
 * _playSoundBack for the background. These restart the source at the stored effect or music
 * volume. The two volume setters update those stored values and the sources in the matching list,
 * and OnDisable stops everything.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// 根据当前场景完成背景音乐
/// </summary>
public class Animal_music : MonoBehaviour {

	/// <summary>
	/// Set by the first instance to wake; later instances leave it unchanged, so GetSingleton keeps
	/// returning the first one.
	/// </summary>
	public static Animal_music M_MusicAnimal;

	public AudioClip[]	mAnimal_back;
	AudioSource			sAnimal_back;

	public AudioClip[]	mAnimal_normal;
	AudioSource			sAnimal_normal;

	public AudioClip[]	mAnimal_luck;
	AudioSource			sAnimal_luck;

	public AudioClip[]	mLuck_number;
	AudioSource			sLuck_number;

	public AudioClip	mWin_z;
	public AudioClip	mWin_h;
	public AudioClip	mWin_x;
	AudioSource			sWin_zhx;

	public AudioClip[]	mWin_music;
	AudioSource			sWin_music;

	public AudioClip	animalHappyA;
	public AudioClip	animalHappyB;
	public AudioClip	animalHappyC;
	public AudioClip	animalHappyD;
	AudioSource			sAnimalHappy;

	public AudioClip[]	mfx_bigWin;
	AudioSource			sfx_bigWin;

	public AudioClip	mAnimalBing;
	AudioSource			sAnimalBing;

	public AudioClip	mBallOpen;
	AudioSource			sBallOpen;

	public AudioClip	mCoins;
	AudioSource			sCoins;

	public AudioClip	mFlipPlate;
	AudioSource			sFlipPlate;

	public AudioClip	mPlatformSpin;
	AudioSource			sPlatformSpin;

	public AudioClip	mPreWin;
	AudioSource			sPreWin;

	public AudioClip	mShuaDeng;
	AudioSource			sShuaDeng;

	public AudioClip	mTickA;
	AudioSource			sTickA;

	public AudioClip	mTickB;
	AudioSource			sTickB;

	public AudioClip	mFly;
	AudioSource			sFly;

	public AudioClip	mStartYZ;
	AudioSource			sStartYZ;

	public AudioClip	mStopYZ;
	AudioSource			sStopYZ;

	/// <summary>
	/// The volume setters and OnDisable walk these lists, so a source added in Awake must also be
	/// registered in one of them to follow volume changes.
	/// </summary>
	ArrayList _backAudio = new ArrayList();
	private ArrayList _soundList = new ArrayList();
	/// <summary>
	/// Last accepted music and effect volumes; each play call copies one of them onto its source,
	/// so a clip started later picks up the current setting.
	/// </summary>
	public float volumes =1f;
	public float voicees = 1f;
	void Awake()
	{
		if( M_MusicAnimal == null)
		{
			M_MusicAnimal = this;
		}

		// define audio
		sAnimal_back = gameObject.AddComponent<AudioSource>();
		_backAudio.Add (sAnimal_back);
		sAnimal_normal = gameObject.AddComponent<AudioSource>();
		_soundList.Add (sAnimal_normal);
		sAnimal_luck = gameObject.AddComponent<AudioSource>();
		_soundList.Add (sAnimal_luck);
		sLuck_number = gameObject.AddComponent<AudioSource>();
		_soundList.Add (sLuck_number);
		sWin_zhx = gameObject.AddComponent<AudioSource>();
		_soundList.Add (sWin_zhx);
		sWin_music = gameObject.AddComponent<AudioSource>();
		_soundList.Add (sWin_music);
		sAnimalHappy = gameObject.AddComponent<AudioSource>();
		_soundList.Add (sAnimalHappy);
		sfx_bigWin = gameObject.AddComponent<AudioSource>();
		_soundList.Add (sfx_bigWin);
		sAnimalBing = gameObject.AddComponent<AudioSource>();
		_soundList.Add (sAnimalBing);
		sBallOpen = gameObject.AddComponent<AudioSource>();
		_soundList.Add (sBallOpen);
		sCoins = gameObject.AddComponent<AudioSource>();
		_soundList.Add (sCoins);
		sFlipPlate = gameObject.AddComponent<AudioSource>();
		_soundList.Add (sFlipPlate);
		sPlatformSpin = gameObject.AddComponent<AudioSource>();
		_soundList.Add (sPlatformSpin);
		sPreWin = gameObject.AddComponent<AudioSource>();
		_soundList.Add (sPreWin);
		sShuaDeng = gameObject.AddComponent<AudioSource>();
		_soundList.Add (sShuaDeng);
		sTickA = gameObject.AddComponent<AudioSource>();
		_soundList.Add (sTickA);
		sTickB = gameObject.AddComponent<AudioSource>();
		_soundList.Add (sTickB);
		sFly = gameObject.AddComponent<AudioSource>();
		_soundList.Add (sFly);
		sStartYZ = gameObject.AddComponent<AudioSource>();
		_soundList.Add (sStartYZ);
		sStopYZ = gameObject.AddComponent<AudioSource>();
		_soundList.Add (sStopYZ);
	}

	public static Animal_music GetSingleton(){
		return M_MusicAnimal;
	}

	// Use this for initialization
	void Start () {

	}

	/// <summary>
	/// Stopping every source here keeps looping clips such as the background and coins from
	/// continuing after the object is disabled.
	/// </summary>
	void OnDisable(){
		sAnimal_back.Stop ();
		for(int i=0;i<_soundList.Count;i++){
			AudioSource audio = (AudioSource)_soundList[i];
			audio.Stop ();
		}
	}

	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Accepts only 0 to 1 inclusive; a value such as 1.5 is logged and ignored, leaving the
	/// sources and volumes unchanged.
	/// </summary>
	public void SetGameMusicVolume(float fVolume)
	{
		if(fVolume<=1&&fVolume>=0)
		{
			for(int i =0;i<_backAudio.Count;i++)
			{
				AudioSource audio=(AudioSource)_backAudio[i];
				audio.volume=fVolume;
			}
			volumes=fVolume;
		}
		else
		{
			Debug.LogError("SetGameMusicVolume params fVolume error: " + fVolume);
		}
	}
	/// <summary>
	/// Same range check as the music setter, but an out-of-range value sets voicees to 1 without
	/// touching the sources, so the next effect played starts at full volume.
	/// </summary>
	public void SetGameVoiceVolume(float fVolume)
	{
		if(fVolume<=1&&fVolume>=0)
		{
			for(int i =0;i<_soundList.Count;i++)
			{
				AudioSource audio=(AudioSource)_soundList[i];
				audio.volume=fVolume;
			}
			voicees=fVolume;
		}
		else
		{
			voicees=1;
			Debug.LogError("SetGameVoiceVolume params fVolume error: " + fVolume);
		}
	}
	/// <summary>
	/// Restarts the source with the clip, replacing whatever it was playing, and applies voicees as
	/// its volume; a null source or clip only logs an error and plays nothing.
	/// </summary>
	void _playSound( AudioSource audio, AudioClip  clip, bool isLoop = false)
	{
		if( audio!=null )
		{
			if( clip != null )
			{
				if( audio.isPlaying )
				{
					audio.Stop();
				}
				
				audio.loop = isLoop;
				audio.clip = clip;
				audio.volume=voicees;
				audio.Play();
			}
			else
			{
				Debug.LogError("_playSound clip null!");
			}
		}
		else
		{
			Debug.LogError("_playSound audio null!");
		}
	}

	/// <summary>
	/// Differs from _playSound only in applying the music volume, so the background follows
	/// SetGameMusicVolume rather than the effect setting.
	/// </summary>
	void _playSoundBack( AudioSource audio, AudioClip  clip, bool isLoop = false)
	{
		if( audio!=null )
		{
			if( clip != null )
			{
				if( audio.isPlaying )
				{
					audio.Stop();
				}
				
				audio.loop = isLoop;
				audio.clip = clip;
				audio.volume=volumes;
				audio.Play();
			}
			else
			{
				Debug.LogError("_playSound clip null!");
			}
		}
		else
		{
			Debug.LogError("_playSound audio null!");
		}
	}
	/// <summary>
	/// Loops the clip until stop_animalBack or a later call; an index outside mAnimal_back throws
	/// before anything plays, as it does in the other index-taking methods.
	/// </summary>
	public void play_animalBack( int index )
	{
		_playSoundBack (sAnimal_back, mAnimal_back [index],true);
	}
	public void stop_animalBack()
	{
		sAnimal_back.Stop ();
	}

	public void play_animalNormal( int index )
	{
		_playSound (sAnimal_normal, mAnimal_normal[index]);
	}

	public void play_animalLuck( int index )
	{
		_playSound (sAnimal_luck, mAnimal_luck[index]);
	}
	
	public void play_luckNumber( int index )
	{
		_playSound (sLuck_number, mLuck_number[index]);
	}

	/// <summary>
	/// Ids as animal3d_type_zhx: 0 plays mWin_x (闲), 1 plays mWin_h (和), and any other id plays
	/// mWin_z (庄).
	/// </summary>
	public void play_winZHX( int id )
	{
		if ( id == 0) 
		{
			_playSound( sWin_zhx, mWin_x);
		}
		else if( id == 1)
		{
			_playSound( sWin_zhx, mWin_h);
		}
		else
		{
			_playSound( sWin_zhx, mWin_z);
		}
	}
	
	public void play_winBigMusic( int id )
	{
		_playSound (sWin_music, mWin_music[id]);
	}
	/// <summary>
	/// 0 plays animalHappyB, 1 plays C, 2 plays D, and any other id, including negatives, plays A.
	/// </summary>
	public void play_winHappyMusic( int id )
	{
		if(id == 0)
		{
			_playSound (sAnimalHappy, animalHappyB);
		}
		else if(id == 1)
		{
			_playSound (sAnimalHappy, animalHappyC);
		}
		else if(id == 2)
		{
			_playSound (sAnimalHappy, animalHappyD);
		}
		else
		{
			_playSound (sAnimalHappy, animalHappyA);
		}

	}
	public void play_fxBigWin( int id )
	{
		_playSound (sfx_bigWin, mfx_bigWin[id]);
	}

	public void play_animalBing()
	{
		_playSound (sAnimalBing, mAnimalBing);
	}

	public void play_ballOpen()
	{
		_playSound (sBallOpen, mBallOpen);
	}

	/// <summary>
	/// The only effect started as a loop; it keeps playing until stop_coins or OnDisable stops its
	/// source.
	/// </summary>
	public void play_coins()
	{
		_playSound (sCoins, mCoins, true);
	}
	public void stop_coins()
	{
		sCoins.Stop ();
	}
	public void play_flipPlate()
	{
		_playSound (sFlipPlate, mFlipPlate);
	}

	public void play_fly()
	{
		_playSound (sFly, mFly);
	}

	public void play_platformSpin()
	{
		_playSound (sPlatformSpin, mPlatformSpin);
	}

	public void play_preWin()
	{
		_playSound (sPreWin, mPreWin);
	}

	public void play_shuaDeng()
	{
		_playSound (sShuaDeng, mShuaDeng);
	}

	public void play_tickA()
	{
		_playSound (sTickA, mTickA);
	}

	public void play_tickB()
	{
		_playSound (sTickB, mTickB);
	}

	public void play_startYZ()
	{
		_playSound (sStartYZ, mStartYZ);
	}

	public void play_stopYZ()
	{
		_playSound (sStopYZ, mStopYZ);
	}
}
