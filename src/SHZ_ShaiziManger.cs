/*
 * Shows one sprite for a pair of dice on the first child of this object, choosing it from the
 * unordered pair of faces, and hides that child again on ConcealShaizi.
 */
using UnityEngine;
using UnityEngine.UI;

public class SHZ_ShaiziManger : MonoBehaviour
{
    private Transform shaizi1;

    public Sprite[] shaiziSprites;

    void Start()
    {
        shaizi1 = transform.GetChild(0);
    }

    public void OnEnable()
    {
        // OnEnable runs before Start on the first enable, so the child reference is filled here
        // when it is still missing.
        if (shaizi1 == null)
        {
            Start();
        }
    }
    public void ShowShaizi(int shaizi1Num, int shaizi2Num)
    {
        shaizi1.gameObject.SetActive(true);
        shaizi1.GetComponent<Image>().sprite = SelectSprite(shaizi1Num, shaizi2Num);
    }

    /// <summary>
    /// Sorts the pair so num1 ≤ num2, then numbers the pairs row by row: (1,1)…(1,6) are 0–5,
    /// (2,2)…(2,6) are 6–10, (3,3)…(3,6) are 11–14, (4,4)…(4,6) are 15–17, (5,5) and (5,6) are
    /// 18–19, and any num1 of 6 or more is 20. shaiziSprites therefore needs 21 entries. For
    /// example, (5,2) is swapped to (2,5) and gives 9.
    /// </summary>
    Sprite SelectSprite(int num1, int num2)
    {
        int tmp = 0;
        if (num1 > num2)
        {
            tmp = num1;
            num1 = num2;
            num2 = tmp;
        }
        if (num1 == 1)
        {
            switch (num2)
            {
                case 1:
                    tmp = 0;
                    break;
                case 2:
                    tmp = 1;
                    break;
                case 3:
                    tmp = 2;
                    break;
                case 4:
                    tmp = 3;
                    break;
                case 5:
                    tmp = 4;
                    break;
                case 6:
                    tmp = 5;
                    break;
            }
        }
        else if (num1 == 2)
        {
            switch (num2)
            {
                case 2:
                    tmp = 6;
                    break;
                case 3:
                    tmp = 7;
                    break;
                case 4:
                    tmp = 8;
                    break;
                case 5:
                    tmp = 9;
                    break;
                case 6:
                    tmp = 10;
                    break;
            }
        }
        else if (num1 == 3)
        {
            switch (num2)
            {
                case 3:
                    tmp = 11;
                    break;
                case 4:
                    tmp = 12;
                    break;
                case 5:
                    tmp = 13;
                    break;
                case 6:
                    tmp = 14;
                    break;
            }
        }
        else if (num1 == 4)
        {
            switch (num2)
            {
                case 4:
                    tmp = 15;
                    break;
                case 5:
                    tmp = 16;
                    break;
                case 6:
                    tmp = 17;
                    break;
            }
        }
        else if (num1 == 5)
        {
            switch (num2)
            {
                case 5:
                    tmp = 18;
                    break;
                case 6:
                    tmp = 19;
                    break;
            }
        }
        else
        {
            tmp = 20;
        }
        return shaiziSprites[tmp];
    }

    public void ConcealShaizi()
    {
        shaizi1.gameObject.SetActive(false);
    }

}
