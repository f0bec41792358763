using UnityEngine;

/// <summary>
/// Plays the background music and the effect sounds of WZQ_GmeAsset; both follow
/// WZQ_Root.isPlaySound.
/// </summary>
public class WZQ_Sound : MonoBehaviour
{
	public static WZQ_Sound instance;
	public enum SoundEffect
	{
		give,
		Click,
		Win,
		loss
	}
	private WZQ_GmeAsset ass{get{return WZQ_GmeAsset.instance;}}
	private AudioSource audioBG;
	private AudioSource audioEffect;

	void Awake()
	{
		instance = this;
		// Relies on component order: 0 for music, 1 for effects.
		AudioSource[] sources = GetComponents<AudioSource>();
		audioBG = sources[0];
		audioEffect = sources[1];
	}

	void Start()
	{
		audioBG.clip = ass.audioBG;
		audioBG.loop = true;
		UpdateSoundPlay();
		audioBG.Play();
	}

	public void UpdateSoundPlay()
	{
		audioBG.mute = !WZQ_Root.isPlaySound;
		audioEffect.mute = !WZQ_Root.isPlaySound;
	}

	public void PlaySoundEffect(SoundEffect effect)
	{
		switch (effect)
		{
			case SoundEffect.give:
				audioEffect.PlayOneShot(ass.audioGive);
				break;
			case SoundEffect.Click:
				audioEffect.PlayOneShot(ass.audioClick);
				break;
			case SoundEffect.Win:
				audioEffect.PlayOneShot(ass.audioWin);
				break;
			case SoundEffect.loss:
				audioEffect.PlayOneShot(ass.audioLoss);
				break;
		}
	}
}
