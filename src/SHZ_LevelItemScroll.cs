/*
 * Scrolls one reel strip vertically and brings it to rest on a chosen symbol. While spinning,
 * Update moves it down at runSpeed and wraps it from -550 to 550; StopRun snaps it to the symbol's
 * y, then it creeps down 11 units at a fifth of the speed before settling 13 units above the
 * target. OnEnable restarts the spin from a random position.
 */
using System;
using UnityEngine;

public class SHZ_LevelItemScroll : MonoBehaviour
{
    public float runSpeed = 2000;

    private bool wantStop = false;
    private float StopY;

    public int m = 9;

    public bool test = false;

    private bool isLeap = false;

    void Update()
    {
        // Setting test with m below 8 stops on symbol m once; the default m of 9 keeps it idle.
        if (m < 8 && test)
        {
            StopRun(m);
            test = false;
        }

        if (!wantStop)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - runSpeed * Time.deltaTime);
            if (transform.localPosition.y <= -550f)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, 550);
            }
        }
        else if (!isLeap)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - runSpeed * 0.2f * Time.deltaTime);
            if (transform.localPosition.y < StopY - 11f)
            {
                isLeap = true;
            }
        }
        else
        {
            // Mathf.Lerp clamps its factor to 1, so at runSpeed 2000 and 60 fps (2000 * 0.1 / 60 ≈
            // 3.3) it jumps straight to StopY + 13.
            transform.localPosition = new Vector3(transform.localPosition.x, Mathf.Lerp(transform.localPosition.y, StopY + 13, runSpeed * 0.1f * Time.deltaTime));
        }

    }

    /// <summary>
    /// 开始停止转动
    /// </summary>
    public void StopRun(int num)
    {
        StopY = NumY(num);
        transform.localPosition = new Vector3(transform.localPosition.x, StopY);
        wantStop = true;
        isLeap = false;
    }

    private void OnEnable()
    {
        // Random.Range(0, 8) yields 0–7, so a start never uses position 8.
        float startPosY = NumY(UnityEngine.Random.Range(0, 8));
        transform.localPosition = new Vector3(transform.localPosition.x, startPosY);
        wantStop = false;
    }

    //返回编号对应的y坐标
    private float NumY(int num)
    {
        // Numbers not listed map to 0.
        switch (num)
        {
            case 0:
                return 527;
            case 1:
                return 247;
            case 2:
                return -45;
            case 3:
                return 110;
            case 4:
                return 390;
            case 5:
                return -287;
            case 6:
                return -167;
            case 7:
                return -420;
            case 8:
                return -560;
        }
        return 0;
    }
}
