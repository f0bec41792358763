/*
 * Keeps every AudioSource in AS at the volume of a child Slider, starting both at 0.8; each frame
 * a difference from AS[0]'s volume pushes the slider value to all sources.
 */
using UnityEngine;
using UnityEngine.UI;

public class SHZ_AudioControl : MonoBehaviour
{
    public AudioSource[] AS;
    public Slider bar;

    void Start()
    {
        bar = GetComponentInChildren < Slider>();
        bar.value = .8f;
        SetScuieVolume(.8f);
    }

    void Update()
    {
        if (bar.value!=AS[0].volume)
        {
            SetScuieVolume(bar.value);
        }
        
    }

    public void SetScuieVolume(float vol)
    {
        for (int i = 0; i < AS.Length; i++)
        {
            AS[i].volume = vol;
        }
    }
}
