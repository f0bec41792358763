/*
 * Deactivates its GameObject once delayForInactive seconds of real time have passed since it was
 * last enabled; re-enabling it restarts the countdown.
 */
using UnityEngine;

public class AutoInactive : MonoBehaviour 
{
    public float delayForInactive = 0.5f;

    private float mInactiveTime;

    void OnEnable() 
    {
        mInactiveTime = Time.realtimeSinceStartup + delayForInactive;
    }

    void Update()
    {
        if (Time.realtimeSinceStartup >= mInactiveTime)
        {
            gameObject.SetActive(false);
        }
    }
}
