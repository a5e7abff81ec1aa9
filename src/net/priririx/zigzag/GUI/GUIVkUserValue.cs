/*
 * Renders one profile row for the friends or rating lists: upper-case names, an avatar, and either
 * the best score or an invite button. A row whose avatar has not arrived polls the profile about
 * once a second from Update. Polling stops once the avatar appears or after six empty checks. The
 * invite button opens the popup given through SetGUIPopupWindowInstance, which must be set before
 * a click. Yes sends the invite through the VkController passed to SetFriendValues and locks the
 * button.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using net.priririx.zigzag.WWWRequest;
using net.priririx.Lang;
using net.priririx.zigzag;

namespace net.priririx.zigzag.GUI{

	public class GUIVkUserValue : MonoBehaviour {

		//Элементы UI
		[SerializeField]
		private Text positionLabel;

		[SerializeField]
		private Text firstNameLabel;

		[SerializeField]
		private Text secondNameLabel;

		[SerializeField]
		private Image avatarSprite;

		[SerializeField]
		private Button inviteButton;

		[SerializeField]
		private Text bestScoreLabel;

		private GUIPopupWindow popupWindow;

		private VkProfile vkProfile;

		private VkController vkController;

		private bool isNeedCheckAvatar = false;

		private bool isCheckLevelValue = false;

		private float timeIsNeedCheckAvatar;

		private float timeIsNeedCheckBestScore;

		private float attemptsIsNeedCheckAvatar;

		private float attemptsIsNeedCheckBestScore;

		/// <summary>
		/// The timer resets after each check. After the sixth empty check, attempts return to 0 and
		/// polling stops.
		/// </summary>
		private void Update () {
			if (isNeedCheckAvatar) {
				timeIsNeedCheckAvatar += Time.deltaTime;
				if (timeIsNeedCheckAvatar >= 1) {
					if (vkProfile.Avatar != null) {
						avatarSprite.sprite = vkProfile.Avatar;
						isNeedCheckAvatar = false;
					} else {
						attemptsIsNeedCheckAvatar++;
						if (attemptsIsNeedCheckAvatar > 5) {
							isNeedCheckAvatar = false;
							attemptsIsNeedCheckAvatar = 0;
						}
					}
					timeIsNeedCheckAvatar = 0f;
				}
			}
		}

		/// <summary>
		/// Re-enabling a row that still lacks an avatar restarts polling with a fresh timer and
		/// count; rows not yet given a profile are skipped.
		/// </summary>
		private void OnEnable () {
			if (vkProfile != null) {
				if (vkProfile.Avatar == null) {
					timeIsNeedCheckAvatar = 0;
					attemptsIsNeedCheckAvatar = 0;
					isNeedCheckAvatar = true;
				}
			}
		}

		private void OnDisable () {}

		// Установка значений соц. профиля
		public void SetFriendValues (VkProfile vkFr, bool isInGame, VkController vkCont) {
			inviteButton.transform.GetChild (0).GetComponent<Text> ().text = LanguageManager.Instance.GetText ("FriendsScreen", "Invite");

			vkProfile = vkFr;
			firstNameLabel.text = vkFr.FirstName.ToUpper ();
			secondNameLabel.text = vkFr.LastName.ToUpper ();
			vkController = vkCont;

			if (vkFr.Avatar == null) {
				isNeedCheckAvatar = true;
			} else {
				avatarSprite.sprite = vkProfile.Avatar;
			}

			// true shows the score and hides invite; false shows invite and adds a click listener
			// that opens the popup with the friend's names.
			if (isInGame) {
				bestScoreLabel.gameObject.SetActive (true);
				inviteButton.gameObject.SetActive (false);
				bestScoreLabel.text = vkProfile.BestScore.ToString ();
			} else {
				bestScoreLabel.gameObject.SetActive (false);
				inviteButton.gameObject.SetActive (true);
				inviteButton.onClick.AddListener (delegate {
					ShowPopupInviteFriend (vkFr.FirstName.ToUpper (), vkFr.LastName.ToUpper ());
				});
			}
		}

		public void SetGUIPopupWindowInstance (GUIPopupWindow pWindow) {
			popupWindow = pWindow;
		}

		/// <summary>
		/// Yes and No listeners are replaced on each show because every row shares one popup.
		/// </summary>
		private void ShowPopupInviteFriend (string firstName, string secondName) {
			popupWindow.gameObject.SetActive (true);
			popupWindow.MessageLabel.text = LanguageManager.Instance.Format ("FriendsScreen", "InviteMessagePopup", firstName, secondName);
			popupWindow.NoButton.onClick.RemoveAllListeners ();
			popupWindow.NoButton.onClick.AddListener (delegate {
				popupWindow.gameObject.SetActive (false);
			});
			popupWindow.YesButton.onClick.RemoveAllListeners ();
			popupWindow.YesButton.onClick.AddListener (delegate {
				popupWindow.gameObject.SetActive (false);
				OnClickInviteButton ();
			});
		}

		private void OnClickInviteButton () {
			// The button is disabled and relabelled Inviting once the request is handed on, so
			// this row cannot send it twice.
			vkController.InviteFriends (vkProfile.VkId, inviteButton);
			inviteButton.interactable = false;
			inviteButton.transform.GetChild (0).GetComponent<Text> ().text = LanguageManager.Instance.GetText ("FriendsScreen", "Inviting");
		}

		/// <summary>
		/// Coroutine form of the same wait: up to five one-second waits, then it sets the avatar if
		/// it has arrived.
		/// </summary>
		private IEnumerator CheckFriendAvatar () {
			int count = 0;
			while ((vkProfile.Avatar == null) && (count < 5)) {
				count++;
				yield return new WaitForSeconds (1.0f);
			}
			if (vkProfile.Avatar != null) {
				avatarSprite.sprite = vkProfile.Avatar;
			}
		}
	}
}
