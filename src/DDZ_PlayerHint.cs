using UnityEngine;
using System.Collections;
using UnityEngine.Events;

/// <summary>
/// The seats' countdowns and bubbles (叫地主, 不出 ...) and the round's result. Children are found
/// by name: a countdown label per DownTimePosiT value, MyHint/RightHint/LeftHint and Result.
/// </summary>
public class DDZ_PlayerHint : MonoBehaviour
{
	public static DDZ_PlayerHint instance;

	public enum DownTimePosiT
	{
		MyQiangDiZi,
		MyChuPai,
		right,
		left
	}

	UILabel[] downTime;
	/// <summary>Bubbles by seat: 0 me (posi 1), 1 right (posi 2), 2 left (posi 3).</summary>
	UILabel[] seatHint;
	UILabel result;
	/// <summary>One seat acts at a time, so one countdown runs at a time.</summary>
	Coroutine downTimeCor;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		downTime = new UILabel[4];
		for (int i = 0; i < downTime.Length; i++)
		{
			downTime[i] = transform.Find(((DownTimePosiT)i).ToString()).GetComponent<UILabel>();
		}
		seatHint = new UILabel[3];
		seatHint[0] = transform.Find("MyHint").GetComponent<UILabel>();
		seatHint[1] = transform.Find("RightHint").GetComponent<UILabel>();
		seatHint[2] = transform.Find("LeftHint").GetComponent<UILabel>();
		result = transform.Find("Result").GetComponent<UILabel>();
		ClearAllHint();
	}

	//倒计时 time秒后执行action(可以为null)
	public void StartDownTime(int time, DownTimePosiT posi, UnityAction action)
	{
		StopDownTime();
		downTimeCor = StartCoroutine(DownTimeIE(time, downTime[(int)posi], action));
	}

	IEnumerator DownTimeIE(int time, UILabel label, UnityAction action)
	{
		label.gameObject.SetActive(true);
		while (time > 0)
		{
			label.text = time.ToString();
			yield return new WaitForSeconds(1f);
			time--;
		}
		label.gameObject.SetActive(false);
		downTimeCor = null;
		if (action != null)
		{
			action();
		}
	}

	/// <summary>
	/// A stopped countdown never calls its action.
	/// </summary>
	public void StopDownTime()
	{
		if (downTimeCor != null)
		{
			StopCoroutine(downTimeCor);
			downTimeCor = null;
		}
		for (int i = 0; i < downTime.Length; i++)
		{
			downTime[i].gameObject.SetActive(false);
		}
	}

	//座位的提示 posi 1自己 2右边 3左边
	public void ShowPlayerHint(int posi, string text)
	{
		seatHint[posi - 1].text = text;
		seatHint[posi - 1].gameObject.SetActive(true);
	}

	public void HidePlayerHint(int posi)
	{
		seatHint[posi - 1].gameObject.SetActive(false);
	}

	//输赢
	public void ShowResult(bool isWin)
	{
		result.text = isWin ? "胜利" : "失败";
		result.gameObject.SetActive(true);
	}

	public void ClearAllHint()
	{
		StopDownTime();
		for (int i = 0; i < seatHint.Length; i++)
		{
			seatHint[i].gameObject.SetActive(false);
		}
		result.gameObject.SetActive(false);
	}
}
