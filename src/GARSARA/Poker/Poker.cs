/*
 * Shows one card on screen and flips it to a face sprite. Start looks up the sprite table, the
 * components, an Outline child and a sibling hold marker numbered after the object's name. A flag
 * lets Init call Start early without repeating it. OpenOnce, OpenTwice and the B key flip the card
 * through TurnAndShow, which records the face index. PreHold and the Hold methods switch the
 * marker, and ShowDouHistory and ShowDouble set a face directly.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using DG.Tweening;

namespace GARSARA.Poker {
    public class Poker : MonoBehaviour {
        public ATT_Player mPlayer;
        Sprite[] mPoker;
        Sprite beimianPoker;
        public SpriteRenderer mSpriteRenderer;
        public Animator mAnimator;
        public int id { get; set; }
        int mIndex = 0;
        public Transform mHold;
        public Transform mOutline;

        bool mInit;
        /// <summary>
        /// Guarded so it runs once, whether Unity or Init calls it first.
        /// </summary>
        void Start() {
            if (mInit) return;
            mInit = true;

            mPlayer = ATT_Player.underControlled;

            mPoker = PokerSprite.Instance.sprite;
            mSpriteRenderer = GetComponent<SpriteRenderer>();
            mAnimator = GetComponent<Animator>();

            mOutline = transform.Find("Outline");

            int id = 0;
            // "Poker3" gives id 3. A name that does not parse leaves id at -1, and the lookup then
            // searches for "Hold-1".
            if (Int32.TryParse(transform.name.Replace("Poker", string.Empty), out id)) {
                this.id = id;
            }
            else {
                this.id = -1;
            }
            mHold = transform.parent.Find("Hold" + this.id);

            // The renderer's starting sprite is kept, and TurnAndShow shows it again before each
            // flip.
            beimianPoker = mSpriteRenderer.sprite;
        }

        void Update() {
            // Pressing B flips this card to sprite index 2.
            if (Input.GetKeyDown(KeyCode.B)) {
                TurnAndShow(2);
            }
        }

        public void Init() {
            Start();
            mAnimator.enabled = true;
            Hold(false);
        }

        public void OpenOnce() {
            TurnAndShow(LibAlg.player.onceCard[id]);
        }

        /// <summary>
        /// Compares with mIndex, the last face index given to TurnAndShow, and only ever turns the
        /// marker on.
        /// </summary>
        public void PreHold(List<int> list) {
            foreach (var item in list) {
                if (item == mIndex) Hold(true);
            }
        }

        public void OpenTwice() {
            TurnAndShow(LibAlg.player.twiceCard[id]);
        }

        public bool isHold {
            get {
                return mHold.gameObject.activeSelf;
            }
        }

        public void Hold() {
            if (mHold != null)
                mHold.gameObject.SetActive(!isHold);
        }

        public void Hold(bool hold) {
            if (mHold != null)
                mHold.gameObject.SetActive(hold);
        }

        public void ShowDouHistory() {
            int index = LibAlg.player.doubleHistory[id];
            // Index 52 plays the joker animation. For other faces the animator is disabled so it
            // does not overwrite the static sprite.
            if (index == 52) {
                mAnimator.enabled = true;
                mAnimator.Play("joker");
            }
            else {
                mAnimator.enabled = false;
                mSpriteRenderer.sprite = mPoker[index];
            }

            // The outline shows on cards whose id is below the player's doubleTimes.
            mOutline.gameObject.SetActive(id < mPlayer.doubleTimes);
        }

        public void ShowDouble() {
            // Always reads entry [4, 0] of doubleCards, whatever this card's id is.
            int index = LibAlg.player.doubleCards[4, 0];
            if (index == 52) {
                mAnimator.enabled = true;
                mAnimator.Play("joker");
            }
            else {
                mAnimator.enabled = false;
                mSpriteRenderer.sprite = mPoker[index];
            }
        }

        /// <summary>
        /// mIndex is set after Turn starts, but SwitchSprite reads it only after its delay, so the
        /// new index is the face shown.
        /// </summary>
        void TurnAndShow(int index) {
            mSpriteRenderer.sprite = beimianPoker;
            AudioHandle.instance.PlayPoker(id);
            mAnimator.enabled = false;
            Turn();
            mIndex = index;
        }


        void Turn() {
            // Starts turned away and tweens back over 0.3 s. The x scale is mirrored while the
            // card faces away.
            transform.localEulerAngles = new Vector3(0, -180, 0);
            float time = 0.3f;
            transform.DORotate(Vector3.zero, time, RotateMode.Fast);

            transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
            StartCoroutine(SwitchSprite(time));
        }
        /// <summary>
        /// Runs at half the turn time, 0.15 s for 0.3, undoing the mirror and putting on the face
        /// sprite.
        /// </summary>
        IEnumerator SwitchSprite(float time) {
            yield return new WaitForSeconds(time / 2);
            transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
            mSpriteRenderer.sprite = mPoker[mIndex];
        }



        public void OnTurn() {
            mAnimator.enabled = false;
        }

        public void OnTurnSwitchSprite() {
            print("黄牌");
        }
    }
}
