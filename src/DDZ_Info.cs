using UnityEngine;

/// <summary>
/// Shows the player's name and score and the round's rate from DDZ_Data; the labels are the
/// children Name, Score and Rate. They don't update themselves: call UpdateInfo after a change.
/// </summary>
public class DDZ_Info : MonoBehaviour
{
	public static DDZ_Info instance;
	DDZ_Root root{get{return DDZ_Root.instance;}}

	UILabel nameLabel;
	UILabel scoreLabel;
	UILabel rateLabel;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		nameLabel = transform.Find("Name").GetComponent<UILabel>();
		scoreLabel = transform.Find("Score").GetComponent<UILabel>();
		rateLabel = transform.Find("Rate").GetComponent<UILabel>();
	}

	//更新名字 分数 倍数
	public void UpdateInfo()
	{
		nameLabel.text = root.data.playerName[0];
		scoreLabel.text = root.data.playerScore[0].ToString();
		rateLabel.text = root.data.nowRate.ToString();
	}
}
