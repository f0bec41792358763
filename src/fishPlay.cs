using UnityEngine;

/// <summary>
/// One seat's cannon at the fish table (fishMain.tPlay, by seat from 0): its bet shown as the
/// bullet value, its cannon sprite and its fire rate.
/// </summary>
public class fishPlay : MonoBehaviour
{
	// While set, the bet is locked (fishMainUI sends no bet change) and the cannon uses tiers 2 and 3.
	public bool m_engineFlag;

	public int m_iBet;

	public UISprite cannon;

	public UILabel bullet;

	// Seconds between two shots: short with fast fire, long with slow fire.
	public float fireSpace = 0.2f;

	/// <summary>
	/// Index 0 and 1 are the small and big cannon, 2 and 3 the same with the engine flag.
	/// </summary>
	public void changeCannon(int index)
	{
		this.cannon.spriteName = "cannon" + index;
	}

	public void updateBullet(int bet)
	{
		this.bullet.text = bet.ToString();
	}

	public void changeFastSlowButton(bool fast)
	{
		this.fireSpace = fast ? 0.2f : 0.5f;
	}
}
