/*
 * Scrolls a textured mesh to a chosen digit position by tweening the shader's _OffsetY, then
 * blinks between two textures once the scroll ends. planeMove starts the tween, updateTween writes
 * each value, and endTween sets bEnd. The repeating updateTexture swaps textures while bEnd holds,
 * and init clears it.
 */
using UnityEngine;
using DG.Tweening;

public class Animal_scroll : MonoBehaviour {

	/// <summary>
	/// 0-1s变化
	/// </summary>
	public float start_value = 5;
	
	public MeshRenderer mRender;
	public bool up_or_down;
	
	private float number = 0;
	private float endValue;
	private int MAX_NUMBER = 10;

	public float times = 5f;

	public Texture mainTexture;
	public Texture lightTexture;
	private bool bEnd;

	private bool bShow;

	// Use this for initialization
	void Start () {
		InvokeRepeating ("updateTexture", 1f, 0.5f);
		DOTween.Init ();
		init ();
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Call before a new planeMove to stop blinking, since bEnd otherwise stays true from the last
	/// tween; bShow is not reset.
	/// </summary>
	public void init()
	{
		bEnd = false;
		mRender.material.SetTexture ("_MainTex", mainTexture);
	}

	/// <summary>
	/// Inputs 0 to 9 are remapped (0 to 5, 1 to 9, then 2 to 8 down to 9 to 0), and other values
	/// pass through. With start_value 5, input 2 becomes 8 and the tween ends at 5.8 after tm
	/// seconds.
	/// </summary>
	public void planeMove(int value,float tm)
	{
		switch (value) {
		case 0:
			value = 5;
			break;
		case 1:
			value = 9;
			break;
		case 2:
			value = 8;
			break;
		case 3:
			value = 7;
			break;
		case 4:
			value = 6;
			break;
		case 5:
			value = 4;
			break;
		case 6:
			value = 3;
			break;
		case 7:
			value = 2;
			break;
		case 8:
			value = 1;
			break;
		case 9:
			value = 0;
			break;
		default:
			break;
		}
		number = 0;
		endValue = start_value + 1f / MAX_NUMBER * value;

		Tweener tweener = DOTween.To (() => number, delegate(float x) {
			number = x;
		}, endValue, tm);
		tweener.OnUpdate (delegate() {
			updateTween(number);
		});
		tweener.OnComplete (delegate() {
			endTween(number);
		});
	}

	private void updateTween(float value)
	{
		
		if(up_or_down)
		{
			value = -value;
		}
		
		mRender.material.SetFloat("_OffsetY", value);
	}

	private void endTween(float value)
	{
		bEnd = true;
	}

	private void updateTexture()
	{
		if (bEnd) {
			if (bShow) {
				bShow = false;
				mRender.material.SetTexture ("_MainTex", mainTexture);
			} else {
				bShow = true;
				mRender.material.SetTexture ("_MainTex", lightTexture);
			}
		}
	}
}
