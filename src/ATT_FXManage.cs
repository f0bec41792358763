/*
 * Spawns random firework prefabs in front of the attached camera when a winning hand is shown.
 * ShowFX chooses how many rockets go in each burst from the hand type and starts ShowLen. ShowLen
 * fires three timed bursts, then keeps firing until StopFX ends the coroutine stored in playFX.
 * Other classes reach this component through the static instance, which is set in Start, so they
 * can call it only after Start has run.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Camera))]
public class ATT_FXManage : MonoBehaviour
{
    public float near = 20;
    public static ATT_FXManage instance;
    private Camera cam;
    public GameObject[] fxPrefabs;
    public bool isTest;
    int i = 0;
    void Start()
    {
        instance = this;
        cam = GetComponent<Camera>();
        // Overrides any Inspector value, so ShowLen always takes the WaitStopFX branch when
        // auto-dealing is on.
        isTest = true;

    }
    void OOnGUI()
    {
        if (GUILayout.Button("射"))
        {
            GARSARA.Poker.CardType type = (GARSARA.Poker.CardType)(i);
            print(type);
            ShowFX(type);
            i++;
            if (i >= 14)
                i = 0;
        }

    }

    void CrealFireworksFX(GameObject prefabs)
    {
        // Viewport x spans the whole width and y the middle 80 percent of the screen, placed near
        // units in front of the camera.
        Vector3 pos = cam.ViewportToWorldPoint(new Vector3(Random.Range(0f, 1f), Random.Range(0.1f, 0.9f), near));
        GameObject go = (GameObject)Instantiate(prefabs);
        go.transform.position = pos;
        go.transform.localScale = Vector3.one;
        Destroy(go, 5);
    }
    Coroutine playFX;
    public void ShowFX(GARSARA.Poker.CardType winType)
    {
        // Relies on CardType order: a type declared before ThreeOfAKind plays no effect.
        if (winType < GARSARA.Poker.CardType.ThreeOfAKind)
            return;
        if (winType == GARSARA.Poker.CardType.FourOfAKind || winType == GARSARA.Poker.CardType.FourOfAKindB)
        {
            // Rockets per burst: 4 for either four-of-a-kind type, 5 for StrFlush, 6 for
            // FiveOfAKind and 7 for every other type from ThreeOfAKind up; each plays 3 bursts.
            playFX = StartCoroutine(ShowLen(4, 3));
        }
        else if (winType == GARSARA.Poker.CardType.StrFlush)
        {
            playFX = StartCoroutine(ShowLen(5, 3));
        }
        else if (winType == GARSARA.Poker.CardType.FiveOfAKind)
        {
            playFX = StartCoroutine(ShowLen(6, 3));
        }
        else
        {
            playFX = StartCoroutine(ShowLen(7, 3));
        }
    }
    IEnumerator ShowLen(int de, int length)
    {
        // When auto-dealing is on it is switched off; in test mode WaitStopFX switches it off
        // instead and turns it back on after 10 seconds unless a key is pressed.
        if (GARSARA.Poker.ATT_Player.underControlled.dealCommand.isAuto)
        {
            if (!isTest)
            {
                GARSARA.Poker.ATT_Player.underControlled.dealCommand.isAuto = false;
            }
            else
            {
                StartCoroutine(WaitStopFX(10));
            }
        }
        for (int j = 0; j < length; j++)
        {
            for (int i = 0; i < de; i++)
            {
                CrealFireworksFX(fxPrefabs[Random.Range(0, fxPrefabs.Length)]);
                yield return new WaitForSeconds(Random.Range(0.1f, 0.5f));
            }
            yield return new WaitForSeconds(2);
        }
        // After the bursts, one rocket every 0.5 to 5 seconds with no end; only StopFX or
        // destroying this object stops it.
        while (true)
        {
            CrealFireworksFX(fxPrefabs[Random.Range(0, fxPrefabs.Length)]);
            yield return new WaitForSeconds(Random.Range(0.5f, 5f));
        }
    }

    IEnumerator WaitStopFX(float time)
    {
        GARSARA.Poker.ATT_Player.underControlled.dealCommand.isAuto = false;

        float wtime = 0;
        bool touch = false;
        // Polls once per frame; a key press ends the wait and leaves auto-dealing off.
        do
        {
            if (Input.anyKeyDown)
            {
                touch = true;
                yield break;
            }
            wtime += Time.deltaTime;
            yield return null;
        } while (wtime < time);
        if (!touch)
        {
            GARSARA.Poker.ATT_Player.underControlled.dealCommand.isAuto = true;
        }
    }
    public void DoublePassFX()
    {
        // Stored in playFX, so StopFX ends this one too.
        playFX = StartCoroutine(ShowLen(10, 2));
    }
    public void StopFX()
    {
        // Only the last ShowFX or DoublePassFX coroutine is stopped. Rockets already spawned still
        // live out their 5 seconds.
        if (playFX != null)
            StopCoroutine(playFX);
    }
}
