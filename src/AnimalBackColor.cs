/*
 * Switches the texture on 12 child renderers together: setLightFlash starts a timed
 * red/green/yellow cycle in Update, while reset and setColor stop that cycle and apply either the
 * normal texture or one fixed colour.
 */
using UnityEngine;

public class AnimalBackColor : MonoBehaviour {

    private float fCurTime = 0;

    private float fAnimTime = 0.333f;

    private int index = 10;

	private GameObject[] childObj;

	public Texture normal;
	public Texture red;
	public Texture green;
	public Texture yellow;

	private bool bLight = false;

	// Use this for initialization
	void Start () {
	
		childObj = new GameObject[12];
		for(int i=0;i<12;i++)
		{
			childObj[i] = gameObject.transform.GetChild(i).gameObject;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
		if(bLight)
		{
			fCurTime += Time.deltaTime;
			
			if(fCurTime>fAnimTime)
			{
				fCurTime = 0;
				
				index--;
				
				if(index<0)
				{
					index = 10;
				}
				
				// Every fAnimTime (0.333 s) the index steps 9, 8, …, 0, then wraps to 10, and
				// index%3 picks the texture for all children: 9 is red, 8 yellow, 7 green.
				for(int i=0;i<12;i++)
				{
					if(index%3 == 0)
					{
						childObj[i].transform.renderer.material.SetTexture("_MainTex",red);
					}
					else if(index%3 == 1)
					{
						childObj[i].transform.renderer.material.SetTexture("_MainTex",green);
					}
					else
					{
						childObj[i].transform.renderer.material.SetTexture("_MainTex",yellow);
					}
				}
				
			}
		}
		
	}
	
	public void setLightFlash()
	{
		bLight = true;
	}
	
	public void reset()
	{
		bLight = false;
		for(int i=0;i<12;i++)
		{
			childObj[i].transform.renderer.material.SetTexture("_MainTex",normal);
		}
	}
	
	public void setColor(int index)
	{
		// 0 is red, 1 green and any other value yellow; the parameter hides the index field, so a
		// later flash resumes the cycle where it stopped.
		bLight = false;
		for(int i=0;i<12;i++)
		{
			if(index == 0)
			{
				childObj[i].transform.renderer.material.SetTexture("_MainTex",red);
			}
			else if(index == 1)
			{
				childObj[i].transform.renderer.material.SetTexture("_MainTex",green);
			}
			else
			{
				childObj[i].transform.renderer.material.SetTexture("_MainTex",yellow);
			}
		}
	}
}
