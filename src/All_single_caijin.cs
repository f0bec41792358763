/*
 * Shows a number as five digit textures on five materials of one mesh. showResult calls init,
 * which maps the material slots and replays an iTween scale-up from zero over one second, then
 * writes the digits.
 */
using UnityEngine;

public class All_single_caijin : MonoBehaviour {


    public MeshRenderer meshRend;



    public Texture[] numPic = new Texture[10];
    int length = 5;

    Material[] mt = new Material[5];  

   
    void init()
    {
        if (meshRend == null)
        {
            meshRend = gameObject.transform.FindChild("showNumber").GetComponent<MeshRenderer>();
        }
        mt[0] = meshRend.materials[3];
        mt[1] = meshRend.materials[4];
        mt[2] = meshRend.materials[2];
        mt[3] = meshRend.materials[6];
        mt[4] = meshRend.materials[5];
        transform.localScale = new Vector3(1, 1, 1);
        iTween.ScaleFrom(this.gameObject, Vector3.zero, 1f);

    }

	// Update is called once per frame
	void Update () {
       
	}
   
    public void showResult(int num)
    {
        init();
        int[] resultNum = new int[length];
        int tem = num;

        for (int i = 0; i < length; i++)
        {
            mt[i].mainTexture = null;
            resultNum[i] = -1;
            if (tem == 0)
            {
                break;
            }
            else
            {
                // Digits are taken least significant first: 305 gives 5, 0, 3, then -1 where the
                // loop stopped at zero.
                resultNum[i] = tem % 10;
                
                tem = tem / 10;
            }
        }

        for (int j = 0; j < length; j++)
        {
            if (resultNum[j] > 0)
            {
                // The reversed index puts the lowest digit in mt[4], so 305 shows as 00305. Zeros
                // and unused places take numPic[0], and digits beyond five places are dropped.
                mt[length - 1 - j].mainTexture = numPic[resultNum[j]];
            }
            else
            {
                mt[length - 1 - j].mainTexture = numPic[0];
            }
        }
    }
}
