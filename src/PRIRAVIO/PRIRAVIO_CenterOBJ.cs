/*
 * Drives a pointer that steps over 28 animal slots with DOTween, then reveals the drawn prize. Run
 * starts runLights, which steps to the AppConst.prizes[0] slot and shows the result through the
 * scene manager. An animal with ID 9 leads instead to showBigPrize, which plays a fish-and-spark
 * burst and chains runBigPrizeLights for prizes[1] and, if present, prizes[2]. All runs start from
 * lastWinAnimalIndex and share isFree: backToLastPos clears it when a run starts, and each ending
 * path sets it again so FixedUpdate resumes idle spinning.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System;

namespace PRIRAVIO
{
    public class PRIRAVIO_CenterOBJ : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, which Unity runs before any Start in the scene, so other scripts can read
        /// it from their Start.
        /// </summary>
        public static PRIRAVIO_CenterOBJ instance;
        public PRIRAVIO_MusicManager msManager;
        public PRIRAVIO_SceneManager scManager;
        public PRIRAVIO_Animal[] Animals;
        public GameObject flashObj;
        public float MaxRotateSpeed = 0.6f;
        /// <summary>
        /// Seconds the pointer waits on each slot; each run resets it to 0.6, and it is never left
        /// below MaxRotateSpeed.
        /// </summary>
        private float rotateSpeed = 0.6f;
        /// <summary>
        /// Set back to -1 when a run stops; the coroutines step toward their own stopIndex
        /// parameter, not this field.
        /// </summary>
        public int stopIndex = -1;
        private int rotateCount = 7;
        /// <summary>
        /// The slot the next run starts from, and the slot whose passes are counted as laps.
        /// </summary>
        public int lastWinAnimalIndex = 0;
        public bool isFree = true;

        /// <summary>
        /// Time.time of the last idle spin, so FixedUpdate spins at most once a second.
        /// </summary>
        public float lastFreeRotateTime = 0;

        public int roundCount = 0;
        public GameObject sparkPrefab, Fish_BigPrizePrefab, circleEffect, fxCamera, bigPrizeObj;
        public Animator bigPrizeAmt = null;
        private float prizeShowTimeLong = 5f;

        void Awake()
        {
            instance = this;
        }

        // Use this for initialization
        void Start()
        {
            msManager = PRIRAVIO_MusicManager.instance;
            isFree = true;
            // Run uses these references, so it must not be called before Start.
            flashObj = this.transform.GetChild(0).GetChild(0).gameObject;
            scManager = PRIRAVIO_SceneManager.instance;
        }




        public void Run()
        {
            resetAllAnimals();
            // Random.Range with int arguments excludes the upper bound, so this plays run00 or
            // run01.
            msManager.playEffectMusic("run0" + UnityEngine.Random.Range(0, 2), false);
            flashObj.SetActive(true);
            bigPrizeObj.SetActive(false);
            // The target slot comes from the first prize entry; the lap count comes from
            // rotateCount (7).
            StartCoroutine(runLights(AppConst.prizes[0].animaGameIndex, rotateCount));
        }
        /// <summary>
        /// Moves the pointer one slot at a time and stops on stopIndex once it has slowed down over
        /// the six slots before it. The stopIndex parameter hides the field of the same name, and
        /// only the field is reset at the end.
        /// </summary>
        public IEnumerator runLights(int stopIndex, int rotateCount)
        {
            backToLastPos();
            Animals[lastWinAnimalIndex].AnimalWinOff();
            Animals[lastWinAnimalIndex].AnimalOff();
            roundCount = 0;
            rotateSpeed = 0.6f;
            int index = lastWinAnimalIndex;
            float offset = -0.07f;
            backToLastPos();
            yield return new WaitForSeconds(0.1f);
            // After the 0.1 s pause the pointer is snapped again to the previous winner's angle.
            // The flash then grows from a flat 0.3-wide bar to full size over 1.7 s and blinks off
            // for 0.2 s before stepping begins.
            transform.localRotation = Quaternion.Euler(new Vector3(0, 0, Animals[index].lookAngle));
            flashObj.transform.localScale = new Vector3(0.3f, 0, 1);
            flashObj.transform.DOScale(1, 1.7f);
            yield return new WaitForSeconds(2f);
            flashObj.SetActive(false);
            yield return new WaitForSeconds(0.2f);
            flashObj.SetActive(true);
            while (true)
            {
                // Each tween lasts 0.1 s longer than the wait, so a slot lights 0.1 s before the
                // pointer reaches its angle.
                transform.DORotate(new Vector3(0, 0, Animals[index].lookAngle), rotateSpeed + 0.1f, RotateMode.Fast).SetEase(Ease.Linear);
                yield return new WaitForSeconds(rotateSpeed);
                Animals[index].AnimalOn();
                if (index == lastWinAnimalIndex)
                {
                    // The first step is already on the start slot and counts. With rotateCount 7,
                    // slowing therefore cannot begin until six full laps of 28 slots have passed.
                    roundCount++;
                }
                // Stop rule: once slowing has begun, the target slot is the winner.
                if (offset > 0 && index == stopIndex % 28)
                {
                    Animals[index].AnimalWin();
                    lastWinAnimalIndex = index;
                    stopIndex = stopIndex % 28;
                    // ID 9 branches to showBigPrize, started from the flash tween's OnComplete;
                    // isFree stays false until that chain ends.
                    if (Animals[lastWinAnimalIndex].AnimalID == 9)
                    {
                        scManager.showHistory(Animals[lastWinAnimalIndex].AnimalID, false);
                        msManager.playEffectMusic("animal0" + Animals[lastWinAnimalIndex].AnimalID, false);
                        yield return new WaitForSeconds(3f);
                        flashObj.transform.DOScaleX(0, 0.3f).OnComplete(() => { StartCoroutine(showBigPrize()); });
                    }
                    else
                    {
                        yield return new WaitForSeconds(2f);
                        flashObj.transform.DOScaleX(0, 0.3f);
                        yield return new WaitForSeconds(0.3f);
                        isFree = true;
                        scManager.showKaijiangResult(Animals[index].AnimalID, true);
                        msManager.playEffectMusic("animal0" + Animals[lastWinAnimalIndex].AnimalID, false);
                        // Three and a half seconds later, changMusicDelay switches to a random
                        // background track.
                        Invoke("changMusicDelay", 3.5f);
                        yield return new WaitForSeconds(prizeShowTimeLong);
                        scManager.hidKaijiangResult(true);
                        scManager.showHistory(Animals[lastWinAnimalIndex].AnimalID, true);
                    }
                    this.stopIndex = -1;
                    break;
                }

                index++;
                index = index % 28;
                if (rotateSpeed <= MaxRotateSpeed && stopIndex != -1)
                {
                    offset = 0;
                    // Targets below 6 get 28 added so that stopIndex - 6 names a real slot: target
                    // 3 becomes 31, and slowing starts when the pointer reaches slot 25.
                    stopIndex = stopIndex < 6 ? stopIndex + 28 : stopIndex;
                    // Slowing starts six slots before the target and adds 0.1 s per slot up to the
                    // target.
                    if (roundCount >= rotateCount && index == stopIndex - 6)
                    {
                        offset = 0.1f;
                    }
                }

                // Once offset is 0.1, the speed exceeds MaxRotateSpeed, so the block above is
                // skipped and offset stays 0.1. With MaxRotateSpeed 0.6 and target 3, slots 25
                // through 3 wait 0.7, 0.8 and so on up to 1.3 s. An initial -0.07 is clamped away
                // by the next line.
                rotateSpeed += offset;

                rotateSpeed = rotateSpeed < MaxRotateSpeed ? MaxRotateSpeed : rotateSpeed;
            }

        }

        /// <summary>
        /// Uses the same stepping and slowing rule as runLights for the big-prize round; the
        /// bigPrize animator plays "open" at the start and "close" when slowing begins. With
        /// isSecond false, this run follows prizes[1] and may start a second run for prizes[2].
        /// With isSecond true, it ends the round with result 8 and the winning animal's history.
        /// </summary>
        public IEnumerator runBigPrizeLights(int stopIndex, int rotateCount, bool isSecond)
        {
            msManager.playEffectMusic("run0" + UnityEngine.Random.Range(0, 2), true);
            backToLastPos();
            Animals[lastWinAnimalIndex].AnimalWinOff();
            Animals[lastWinAnimalIndex].AnimalOff();
            roundCount = 0;
            rotateSpeed = 0.6f;
            int index = lastWinAnimalIndex;
            float offset = -0.07f;
            Debug.Log(stopIndex);
            backToLastPos();
            flashObj.transform.DOScale(1, 0.5f);
            flashObj.SetActive(false);
            bigPrizeObj.SetActive(true);
            bigPrizeAmt = bigPrizeObj.GetComponent<Animator>();
            bigPrizeAmt.Play("open");
            while (true)
            {
                transform.DORotate(new Vector3(0, 0, Animals[index].lookAngle), rotateSpeed + 0.1f, RotateMode.Fast).SetEase(Ease.Linear);
                yield return new WaitForSeconds(rotateSpeed);
                Animals[index].AnimalOn();
                if (index == lastWinAnimalIndex)
                {
                    roundCount++;
                }
                if (offset > 0 && index == stopIndex % 28)
                {
                    Animals[index].AnimalWin();
                    lastWinAnimalIndex = index;
                    stopIndex = stopIndex % 28;
                    // A first big-prize run only plays its animal's sound. It then either starts
                    // the second run without waiting for it, or ends the round itself when prizes
                    // has no usable third entry.
                    if (!isSecond)
                    {
                        yield return new WaitForSeconds(1f);
                        bigPrizeObj.SetActive(false);
                        msManager.playEffectMusic("animal0" + Animals[lastWinAnimalIndex].AnimalID, false);
                        yield return new WaitForSeconds(3f);
                        if (AppConst.prizes.Length > 2 && AppConst.prizes[2] != null)
                        {
                            StartCoroutine(runBigPrizeLights(AppConst.prizes[2].animaGameIndex, 6, true));
                        }
                        else
                        {
                            isFree = true;
                            scManager.showKaijiangResult(8, true);
                            msManager.playEffectMusic("caijin", false);
                            Invoke("changMusicDelay", 3.5f);
                            yield return new WaitForSeconds(2f);
                            bigPrizeObj.SetActive(false);
                            flashObj.transform.DOScaleX(0, 0.3f);
                            yield return new WaitForSeconds(prizeShowTimeLong);
                            scManager.hidKaijiangResult(true);
                            scManager.showHistory(8, true);
                        }
                    }
                    else
                    {
                        yield return new WaitForSeconds(2f);
                        flashObj.transform.DOScaleX(0, 0.3f);
                        yield return new WaitForSeconds(0.3f);
                        bigPrizeObj.SetActive(false);
                        isFree = true;
                        scManager.showKaijiangResult(8, true);
                        msManager.playEffectMusic("caijin", false);
                        Invoke("changMusicDelay", 3.5f);
                        yield return new WaitForSeconds(prizeShowTimeLong);
                        scManager.hidKaijiangResult(true);
                        scManager.showHistory(Animals[lastWinAnimalIndex].AnimalID, true);
                    }
                    this.stopIndex = -1;
                    break;
                }

                index++;
                index = index % 28;
                if (rotateSpeed <= MaxRotateSpeed && stopIndex != -1)
                {
                    offset = 0;
                    stopIndex = stopIndex < 6 ? stopIndex + 28 : stopIndex;
                    if (roundCount >= rotateCount && index == stopIndex - 6)
                    {
                        offset = 0.1f;
                        //显示动画
                        bigPrizeAmt.Play("close");
                    }
                }

                rotateSpeed += offset;

                rotateSpeed = rotateSpeed < MaxRotateSpeed ? MaxRotateSpeed : rotateSpeed;
            }
        }

        /// <summary>
        /// Big-prize burst: first a circle effect that lives 0.95 s. Then come 20 rounds 0.6 s
        /// apart, about 12 s in all; each spins the pointer by a random angle, sends one fish out
        /// along the pointer and places two sparks under the effects camera. Afterwards it starts
        /// runBigPrizeLights for prizes[1], or ends the round with result 8 when there is no second
        /// entry.
        /// </summary>
        public IEnumerator showBigPrize()
        {
            GameObject circle = (GameObject)Instantiate(circleEffect);
            circle.transform.SetParent(this.transform);
            Destroy(circle, 0.95f);
            yield return new WaitForSeconds(1f);
            msManager.playEffectMusic("bigprzie", true);
            for (int i = 0; i < 20; i++)
            {
                yield return new WaitForSeconds(0.6f);
                msManager.playBGMusic("shootfish");
                this.transform.Rotate(-transform.forward, UnityEngine.Random.Range(-180, 180));
                GameObject Fish_bigPrize = (GameObject)Instantiate(Fish_BigPrizePrefab, transform.position, Quaternion.identity);
                Transform tf_Fish = Fish_bigPrize.transform;
                // Rotating about the cross product of two directions, by the angle between them,
                // turns the first direction onto the second. Here that puts the fish's -up along
                // the pointer's up.
                tf_Fish.Rotate(Vector3.Cross(-tf_Fish.up, this.transform.up), Vector3.Angle(-tf_Fish.up, this.transform.up));
                tf_Fish.SetParent(this.transform.parent);
                tf_Fish.localScale = Vector3.one * 0.3f;
                tf_Fish.DOScale(1, 2);
                // The fish grows to full size over 2 s while drifting 8 units along its -up. It is
                // destroyed at 2 s, before the 3 s move ends.
                tf_Fish.DOMove(tf_Fish.position + -tf_Fish.up * 8, 3, false);
                Destroy(Fish_bigPrize, 2);
                GameObject spark = (GameObject)Instantiate(sparkPrefab, Vector3.zero, Quaternion.identity);
                spark.transform.SetParent(fxCamera.transform);
                // Integer Random.Range excludes the top value, so sparks land at x -4 to 3 and y
                // -2 to 1 in the camera's local space.
                spark.transform.localPosition = new Vector3(UnityEngine.Random.Range(-4, 4), UnityEngine.Random.Range(-2, 2), 0);
                Destroy(spark, 2);
                spark = (GameObject)Instantiate(sparkPrefab, Vector3.zero, Quaternion.identity);
                spark.transform.SetParent(fxCamera.transform);
                spark.transform.localPosition = new Vector3(UnityEngine.Random.Range(-4, 4), UnityEngine.Random.Range(-2, 2), 0);
                Destroy(spark, 2);
            }
            yield return new WaitForSeconds(2f);
            if (AppConst.prizes.Length > 1 && AppConst.prizes[1] != null)
            {
                StartCoroutine(runBigPrizeLights(AppConst.prizes[1].animaGameIndex, 6, false));
            }
            else
            {
                isFree = true;
                scManager.showKaijiangResult(8, true);
                msManager.playEffectMusic("caijin", false);
                Invoke("changMusicDelay", 3.5f);
                yield return new WaitForSeconds(2f);
                bigPrizeObj.SetActive(false);
                flashObj.transform.DOScaleX(0, 0.3f);
                yield return new WaitForSeconds(prizeShowTimeLong);
                scManager.hidKaijiangResult(true);
                scManager.showHistory(8, true);
            }
        }
        /// <summary>
        /// Plays one of bg00 to bg09 at random; it is reached through Invoke after each result.
        /// </summary>
        void changMusicDelay()
        {
            msManager.playEffectMusic("bg0" + UnityEngine.Random.Range(0, 10), true);
        }

        /// <summary>
        /// Idle spin to a random angle from -180 to 179 degrees, done only while isFree is true.
        /// </summary>
        public void freeTimeRotate()
        {
            if (isFree)
            {
                msManager.playBGMusic("JC");
                transform.DORotate(new Vector3(0, 0, UnityEngine.Random.Range(-180, 180)), 0.5f, RotateMode.Fast);
            }
        }

        public void startAnimalFloat()
        {
            for (int i = 0; i < Animals.Length; i++)
            {
                Animals[i].GetComponent<FloatObject>().enabled = true;
            }
        }
        /// <summary>
        /// Turns float off and puts each animal back at its recorded start position.
        /// </summary>
        public void stopAnimalFloat()
        {
            for (int i = 0; i < Animals.Length; i++)
            {
                Animals[i].GetComponent<FloatObject>().enabled = false;
                Animals[i].transform.localPosition = Animals[i].GetComponent<FloatObject>().m_StartPosition;
            }
        }

        /// <summary>
        /// Clearing isFree stops FixedUpdate's idle spins. DOKill stops any running rotation tween
        /// so it cannot override the snap to the last winner's angle.
        /// </summary>
        public void backToLastPos()
        {
            isFree = false;
            transform.DOKill();
            transform.localRotation = Quaternion.Euler(new Vector3(0, 0, Animals[lastWinAnimalIndex].lookAngle));
        }
        public void resetAllAnimals()
        {
            foreach (var animal in Animals)
                animal.AnimalWinOff();
        }

        void FixedUpdate()
        {
            //频繁转动
            if (isFree && Time.time - lastFreeRotateTime > 1f)
            {
                freeTimeRotate();
                lastFreeRotateTime = Time.time;
            }
        }
    }
}
