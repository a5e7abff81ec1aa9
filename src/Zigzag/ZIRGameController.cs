using UnityEngine;
using net.priririx.zigzag;

namespace Zigzag{
	/// <summary>
	/// The Game scene's controller. Only its speed is read by the menus; the driving itself is not part of these scripts.
	/// </summary>
	public class ZIRGameController : MonoBehaviour {

		public float gameSpeed = 1f;

		void Start () {
			// A game continued after a rewarded video goes on with the score and the speed it had.
			if (GameResourcesManager.Instance.IsAfterRewardedVideo) {
				GameResourcesManager.Instance.IsAfterRewardedVideo = false;
				GameResourcesManager.Instance.Score = GameResourcesManager.Instance.ContinueScore;
				gameSpeed = GameResourcesManager.Instance.ContinueGameSpeed;
			} else {
				GameResourcesManager.Instance.Score = 0;
			}
		}
	}
}
