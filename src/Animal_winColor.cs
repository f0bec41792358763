/*
 * Animates a vehicle model each time it is enabled. It slows its "Take 001" animation and grows it
 * from 0.2 to full scale with iTween. It then cycles the textures on two renderer groups through
 * red, green and yellow every 0.4 seconds, until disChangeColor fixes one colour or the object is
 * disabled.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 动物载具的旋转
/// </summary>
public class Animal_winColor : MonoBehaviour {

	public Texture text_red;

	public Texture text_green;

	public Texture text_yellow;

	public Texture text2_red;
	
	public Texture text2_green;
	
	public Texture text2_yellow;

	public MeshRenderer[] msRender;

	public MeshRenderer[] msRender3;

	int index = 0;

	bool bCanChangeColor = true;

	// Use this for initialization
	void OnEnable () {
		Animation anim = gameObject.transform.GetComponent<Animation>();
		anim["Take 001"].speed = 0.3f;
		// Starting at 0.2 lets the iTween below grow the model to 1 over one second after a
		// half-second delay.
		gameObject.transform.localScale = new Vector3 (0.2f, 0.2f, 0.2f);
		Hashtable args = new Hashtable ();

		args.Add ("easeType", iTween.EaseType.easeInOutSine);

		args.Add ("scale", new Vector3 (1f, 1f, 1f));

		args.Add ("delay", 0.5f);

		args.Add ("time", 1f);
		
		args.Add ("oncompletetarget", gameObject);

		iTween.ScaleTo (gameObject, args);
		InvokeRepeating ("changeColor", 1f, 0.4f);
		bCanChangeColor = true;
	}

	void OnDisable()
	{
		CancelInvoke ("changeColor");
	}
	/// <summary>
	/// index steps 1, 2, 3, 0 and repeats, and 2 and 3 both fall to yellow, so each cycle shows
	/// green, yellow, yellow, red. msRender changes material slot 0 and msRender3 changes slot 1.
	/// </summary>
	void changeColor()
	{
		if (!bCanChangeColor)
			return;
		if (index < 3) {
			index++;
		} else {
			index = 0;
		}
		for (int i = 0; i < msRender.Length; i++) {
			if(index == 0)
			{
				msRender[i].materials[0].mainTexture = text_red;
			}
			else if(index == 1)
			{
				msRender[i].materials[0].mainTexture = text_green;
			}
			else
			{
				msRender[i].materials[0].mainTexture = text_yellow;
			}
		}
		for (int i = 0; i < msRender3.Length; i++) {
			if(index == 0)
			{
				msRender3[i].materials[1].mainTexture = text2_red;
			}
			else if(index == 1)
			{
				msRender3[i].materials[1].mainTexture = text2_green;
			}
			else
			{
				msRender3[i].materials[1].mainTexture = text2_yellow;
			}
		}
	}

	/// <summary>
	/// The parameter shadows the field, so the cycle position is kept: 0 is red, 1 green and any
	/// other value yellow. OnEnable sets bCanChangeColor again, so re-enabling resumes cycling.
	/// </summary>
	public void disChangeColor(int index)
	{
		bCanChangeColor = false;
		for (int i = 0; i < msRender.Length; i++) {
			if(index == 0)
			{
				msRender[i].materials[0].mainTexture = text_red;
			}
			else if(index == 1)
			{
				msRender[i].materials[0].mainTexture = text_green;
			}
			else
			{
				msRender[i].materials[0].mainTexture = text_yellow;
			}
		}
		for (int i = 0; i < msRender3.Length; i++) {
			if(index == 0)
			{
				msRender3[i].materials[1].mainTexture = text2_red;
			}
			else if(index == 1)
			{
				msRender3[i].materials[1].mainTexture = text2_green;
			}
			else
			{
				msRender3[i].materials[1].mainTexture = text2_yellow;
			}
		}
	}
}
