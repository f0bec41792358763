/*
 * Reports this board cell's grid position through the callback set by Initialize, which must run
 * before any input: a press sends (x, y, true), a drag-over sends (x, y, false), and a release
 * sends (-1, -1, true).
 */
using UnityEngine;

/// <summary>
/// 棋盘预留的碰撞体
/// </summary>
public class WZQ_BoradCollider : MonoBehaviour {

	public delegate void BackDelegate(int x, int y, bool isDown);

	private int x;
	private int y;

	private BackDelegate onBcakXY;

	void Start()
	{
		UIEventListener listener = UIEventListener.Get(this.gameObject);
		listener.onPress = OnPressq;
		listener.onDragOver = OnDragOverq;
	}

	public void Initialize(BackDelegate OnBackXY, int x, int y)
	{
		this.x = x;
		this.y = y;
		this.onBcakXY = OnBackXY;
	}

	private void OnDragOverq(GameObject go)
	{
		onBcakXY(x, y, false);
	}

	private void OnPressq(GameObject go, bool state)
	{
		if(state)
		{
			onBcakXY(x, y, true);
		}else{
			onBcakXY(-1,-1,true);
		}
	}
}
