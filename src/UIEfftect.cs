/*
 * Shows and hides win effects through a static instance set in Awake. ShowWinfire plays the prize
 * sound and hint, then enables one child of PointsFire chosen by hand type. HideEffect turns all
 * of them off along with FireBig.
 */
using UnityEngine;
using GARSARA.Poker;

public class UIEfftect : MonoBehaviour {
	
	public static UIEfftect instence;
	private Transform firePre;
	private Transform fireBig;
	
	void Awake() {
		instence=this;
		firePre=transform.Find("PointsFire");
		fireBig=transform.Find("FireBig");
	}
	
	/// <summary>
	/// Nothing plays for CardType.Null: no sound, hint or fire.
	/// </summary>
	public void ShowWinfire(CardType type)
	{
		if(type==CardType.Null)
		{
			return;
		}

		AudioHandle.instance.PlayWinPrize(type);
		UIWInHint.instance.ShowHint(type);

		// Types 1–7 use child t−1 and types 8–9 use child t−2, so 8 shares child 6 with 7. Type 11
		// uses child 8, and every other type uses child 9.
		int t=(int)type;
		
		if(t<=7)
		{
			firePre.GetChild(t-1).gameObject.SetActive(true);
		}
		else if(t<=9)
		{
			firePre.GetChild(t-2).gameObject.SetActive(true);
		}
		else if(t==11)
		{
			firePre.GetChild(8).gameObject.SetActive(true);
		}
		else
		{
			firePre.GetChild(9).gameObject.SetActive(true);
		}
	}
	
	public void ShowFireBig()
	{
		fireBig.gameObject.SetActive(true);
	}
	
	public void HideFireBig()
	{
		fireBig.gameObject.SetActive(false);
	}
	
	public void HideEffect()
	{
		// The hint is hidden only when a UIWInHint instance exists.
		if(UIWInHint.instance!=null)
		{
			UIWInHint.instance.Hide();
		}

		AudioHandle.instance.StopSE();

		for(int i=0;i<firePre.childCount;i++)
		{
			firePre.GetChild(i).gameObject.SetActive(false);
		}

		fireBig.gameObject.SetActive(false);
	}
	
}
