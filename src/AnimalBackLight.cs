/*
 * Scrolls the texture of the second shared material on 12 children every fAnimTime seconds, giving
 * a continuous chase effect.
 */
using UnityEngine;

public class AnimalBackLight : MonoBehaviour {

    private float fCurTime = 0;

    public float fAnimTime = 0.133f;

    private int index = 10;

	private GameObject[] childObj;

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
	
		fCurTime += Time.deltaTime;
		
		if(fCurTime>fAnimTime)
		{
			fCurTime = 0;
			
			index--;
			
			if(index<0)
			{
				index = 10;
			}
			
			for(int i=0;i<12;i++)
			{
				// The offset runs 0.9 down to 0.0, then 1.0, in steps of 0.1; sharedMaterials
				// changes the material for every renderer that uses it.
				childObj[i].transform.renderer.sharedMaterials[1].SetTextureOffset("_MainTex",new Vector2((float)index/10f,0));
			}
			
		}
	}
}
