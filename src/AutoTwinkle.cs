/*
 * Blinks the attached NGUI widget and/or sprite by flipping its alpha between 1 and 0 every
 * freqTime seconds of real time, for as long as twinkle is set.
 */
using UnityEngine;

public class AutoTwinkle : MonoBehaviour 
{
    public float freqTime = 0.5f;
    public bool twinkle = true;

    private UIWidget mUIWidget;
    private SpriteRenderer mSpriteRenderer; 
    private bool mShow;
    private float mNextTime;

    void Start() 
    {
        mUIWidget = GetComponent<UIWidget>();
        mSpriteRenderer = GetComponent<SpriteRenderer>();
        // Zero makes the first Update toggle at once, so mShow goes from false to true and the
        // object shows immediately.
        mNextTime = 0f;
    }

    void Update() 
    {
        if (mNextTime > Time.realtimeSinceStartup || !twinkle)
        {
            return;
        }
        mNextTime = Time.realtimeSinceStartup + freqTime;
        mShow = !mShow;
        if (mUIWidget != null)
        {
            mUIWidget.alpha = mShow ? 1 : 0;
        }
        if (mSpriteRenderer != null)
        {
            // The whole color is replaced, so any tint on the sprite becomes white.
            mSpriteRenderer.color = mShow ? new Color(1, 1, 1, 1) : new Color(1, 1, 1, 0);
        }
    }
}
