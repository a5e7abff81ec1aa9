/*
 * Shows the player's money and pulses the tap-to-start text, shrinking it to 0.85 scale and back
 * every half second without end. While enabled it listens to GameResourcesManager, so the no-ads
 * button is interactable only while no-ads is off.
 */
using UnityEngine;
using UnityEngine.UI;
using net.priririx.zigzag;
using net.priririx.Lang;
using DG.Tweening;

namespace net.priririx.zigzag.GUI{
	public class GUIMainMenu : MonoBehaviour {

		[SerializeField]
		private Text totalMoneyText;

		[SerializeField]
		private Button noAdsButton;

		[SerializeField]
		private Text tapToStartText;

		void Start () {	
			tapToStartText.GetComponent<RectTransform>().DOScale (new Vector3 (0.85f, 0.85f, 0.85f), 0.5f).SetLoops (-1, LoopType.Yoyo).SetEase (Ease.InOutSine);
		}

		void OnEnable () {
			totalMoneyText.text = "$" + GameResourcesManager.Instance.TotalMoney.ToString ();
			GameResourcesManager.Instance.OnNoAdsChangeState += GameResourcesManager_OnNoAdsChangeState;

			// The event reports only later changes, so the current no-ads state is applied by hand
			// right after subscribing.
			GameResourcesManager_OnNoAdsChangeState (GameResourcesManager.Instance.IsNoAds);
		}

		void OnDisable () {
			if (!GameResourcesManager.IsNull) {
				GameResourcesManager.Instance.OnNoAdsChangeState -= GameResourcesManager_OnNoAdsChangeState;
			}
		}

		private void GameResourcesManager_OnChangeSoundState (bool value) {
		}

		private void GameResourcesManager_OnNoAdsChangeState(bool value) {
			noAdsButton.interactable = !value;
		}
	}
}
