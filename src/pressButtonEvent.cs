/*
 * Logs a message every deltaTime seconds while the button is held: OnPressed starts timing,
 * OnReleased stops it, and Update checks the elapsed time each frame.
 */
using UnityEngine;

public class pressButtonEvent : MonoBehaviour {
    public float deltaTime = 0.3f;
    UIButton button;
    bool pressed;
    float pressTime;

    void Start() {
        button = GetComponent<UIButton>();
    }

    void Update() {
        if (pressed && Time.time - pressTime> deltaTime) {
            pressTime = Time.time;
            Debug.Log("press button event");
        }
    }

    public void OnPressed() {
        pressed = true;
        pressTime = Time.time;
    }

    public void OnReleased() {
        pressed = false;
    }
}
