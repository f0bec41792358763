/*
 * Every half second, a coroutine started in Start walks mListShowTip, shows each tip whose
 * predicate returns true and hides the rest. It then stacks the shown tips that have chain set
 * upward, while tips without chain keep their own position. Entries added to the list take effect
 * on the next pass.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace GARSARA.Poker
{
	public class UIShowTip : MonoBehaviour {
		public class ShowTip {
			public Transform body;
			public System.Func<bool> funcTrue;
			public bool chain;

			public ShowTip(Transform body, System.Func<bool> funcTrue, bool chain = true) {
				this.body = body;
				this.funcTrue = funcTrue;
				this.chain = chain;
			}
		}

		protected List<ShowTip> mListShowTip = new List<ShowTip>();

		private void Start() {
			StartCoroutine (CShowTip ());
		}

		private IEnumerator CShowTip() {
			List<Transform> show = new List<Transform> ();
			while(true) {
				show.Clear ();
				for(int i = 0; i < mListShowTip.Count; i++) {
					if(mListShowTip[i].funcTrue ()) {
						mListShowTip [i].body.gameObject.SetActive (true);
						if(mListShowTip[i].chain) {
							show.Add (mListShowTip[i].body);
						}
					} else {
						mListShowTip [i].body.gameObject.SetActive (false);
					}
				}

				for(int i = 0; i < show.Count; i++) {
					// Chained tips sit 38 units apart from y 120, so the third one gets 120 + 38*2
					// = 196.
					show [i].localPosition = Vector3.up * (120 + 38 * i);
				}
				yield return new WaitForSeconds (0.5f);
			}
		}

	}
}
