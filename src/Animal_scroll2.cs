/*
 * Uses the same scroll-and-blink scheme as Animal_scroll, but planeMove keeps the value as given,
 * starts from 10 and steps by thirds.
 */
using UnityEngine;
using DG.Tweening;

public class Animal_scroll2 : MonoBehaviour {
	
	/// <summary>
	/// 0-1s变化
	/// </summary>
	private float start_value = 10;
	
	public MeshRenderer mRender;
	[HideInInspector]
	public bool up_or_down;
	
	private float number = 0;
	private float endValue;
	private int MAX_NUMBER = 3;

	public Texture mainTexture;
	public Texture lightTexture;
	private bool bEnd;

	private bool bShow;
	
	// Use this for initialization
	void Start () {
		DOTween.Init ();
		init ();
		InvokeRepeating ("updateTexture", 1, 0.5f);
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void init()
	{
		bEnd = false;
		mRender.material.SetTexture ("_MainTex", mainTexture);
	}
	
	/// <summary>
	/// endValue is 10 plus value/3, so value 2 gives about 10.67. Each call restarts number at 0,
	/// and blinking from an earlier run continues until init clears bEnd.
	/// </summary>
	public void planeMove(int value, float tm)
	{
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
