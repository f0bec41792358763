/*
 * Shows a multiplier display: setResult hides everything through close, shows sz_x, then the one
 * of sz_2 to sz_5 matching the result.
 */
using UnityEngine;

public class All_single_jp : MonoBehaviour {

    public GameObject sz_x;
    public GameObject sz_2;
    public GameObject sz_3;
    public GameObject sz_4;
    public GameObject sz_5;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    public void setResult(int result)
    {
        
         close();
         sz_x.SetActive(true);
        // A result other than 2 to 5 leaves only sz_x visible.
        switch (result)
        {
            case 2:
                sz_2.SetActive(true);
                break;
            case 3:
                sz_3.SetActive(true);
                break;
            case 4:
                sz_4.SetActive(true);
                break;
            case 5:
                sz_5.SetActive(true);
                break;


        }
    }

    public void close()
    {
        sz_x.SetActive(false);
        sz_2.SetActive(false);
        sz_3.SetActive(false);
        sz_4.SetActive(false);
        sz_5.SetActive(false);
    }
}
