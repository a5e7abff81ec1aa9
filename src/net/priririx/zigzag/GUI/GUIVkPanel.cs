/*
 * Drives the social block and sound button on the settings panel. On each enable and on every
 * login or logout, SetVkPanelsValues picks which panels show and rewires the two group buttons.
 * When the user is logged out, or is already a member, a button opens the group. When the user is
 * logged in but not a member, it opens the shared popup, whose Yes joins. A join-complete event
 * then swaps that button to the open action. The sound button's text and colour follow
 * GameResourcesManager's sound state, and each subscription made in OnEnable is removed in
 * OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;
using net.priririx.zigzag;
using System;
using net.priririx.Lang;

namespace net.priririx.zigzag.GUI{

	public class GUIVkPanel : MonoBehaviour {

		[SerializeField]
		private GameObject vkUserInfoPanel;

		[SerializeField]
		private GameObject vkLoginPanel;

		//Значения инфо о профиле
		[SerializeField]
		private Text firstNameLabel;

		[SerializeField]
		private Text secondNameLabel;

		[SerializeField]
		private Image avatarSprite;

		/// <summary>
		/// Sound button colour while sound is on; notActiveButtonColor is used while it is off.
		/// </summary>
		[SerializeField]
		private Color32 activeButtonColor;

		[SerializeField]
		private Color32 notActiveButtonColor;

		[SerializeField]
		private Button groupVkOurGameButton;

		[SerializeField]
		private Button groupVkGameButton;

		[SerializeField]
		private Text groupOurVkGameButtonLabel;

		[SerializeField]
		private Text groupVkGameButtonLabel;

		/// <summary>
		/// A single popup serves both group buttons; its Yes and No listeners are replaced each
		/// time it opens.
		/// </summary>
		[SerializeField]
		private GUIPopupWindow popupWindow;

		[SerializeField]
		private GameObject vkInviteFriendsPanel;

		[SerializeField]
		private Text totalMoneyText;

		[SerializeField]
		private Text soundButtonText;

		[SerializeField]
		private Button soundButton;


		private void OnEnable () {
			// Subscribing before SetVkPanelsValues means a login that finishes later still
			// refreshes the panel.
			VkController.Instance.OnLoginGame += LoggedInHandler;
			VkController.Instance.OnLogoutGame += LoggedOutHandler;
			VkController.Instance.OnAvatarDownloadComplete += AvatarDownloadHandler;
			VkController.Instance.OnJoinGroupComplete += vkController_OnJoinGroupComplete;
			GameResourcesManager.Instance.OnChangeSoundState += GameResourcesManager_OnChangeSoundState;

			SetVkPanelsValues ();
			totalMoneyText.text = "$" + GameResourcesManager.Instance.TotalMoney.ToString ();
			soundButtonText.text = GameResourcesManager.Instance.IsSoundEnable ? LanguageManager.Instance.GetText ("Global", "On") : LanguageManager.Instance.GetText ("Global", "Off");
			soundButton.GetComponent<Image> ().color = GameResourcesManager.Instance.IsSoundEnable ? activeButtonColor : notActiveButtonColor;
		}

		private void OnDisable () {
			if (!VkController.IsNull) {
				VkController.Instance.OnLoginGame -= LoggedInHandler;
				VkController.Instance.OnLogoutGame -= LoggedOutHandler;
				VkController.Instance.OnAvatarDownloadComplete -= AvatarDownloadHandler;
				VkController.Instance.OnJoinGroupComplete -= vkController_OnJoinGroupComplete;
			}
			if (!GameResourcesManager.IsNull) {
				GameResourcesManager.Instance.OnChangeSoundState -= GameResourcesManager_OnChangeSoundState;
			}
		}

		/// <summary>
		/// Login and logout both rebuild the whole panel from VkController's current state.
		/// </summary>
		private void LoggedInHandler (bool flag) {
			SetVkPanelsValues ();
		}

		private void LoggedOutHandler (bool flag) {
			SetVkPanelsValues ();
		}
		// Callback вступления в группу
		private void vkController_OnJoinGroupComplete (long groupId) {
			// если подписались в группу Zig Zag
			if (groupId == VkController.OUR_GAME_GROUP_ID) {
				groupVkOurGameButton.onClick.RemoveAllListeners ();
				groupVkOurGameButton.onClick.AddListener (VkController.Instance.OnOpenOurGroupVkClick);
				groupOurVkGameButtonLabel.text = LanguageManager.Instance.GetText ("SettingsScreen", "Move");
			} else if (groupId == VkController.VK_GAME_GROUP_ID) {
				groupVkGameButton.onClick.RemoveAllListeners ();
				groupVkGameButton.onClick.AddListener (VkController.Instance.OnOpenVkGameClick);
				groupVkGameButtonLabel.text = LanguageManager.Instance.GetText ("SettingsScreen", "Move");
			}
		}
		// Скачана аватарка
		private void AvatarDownloadHandler (Sprite userAvatar) {
			avatarSprite.sprite = userAvatar;
		}
		// Событие включения выключения музыки
		private void GameResourcesManager_OnChangeSoundState (bool value) {
			soundButtonText.text = value ? LanguageManager.Instance.GetText ("Global", "On") : LanguageManager.Instance.GetText ("Global", "Off");
			soundButton.GetComponent<Image> ().color = GameResourcesManager.Instance.IsSoundEnable ? activeButtonColor : notActiveButtonColor;
		}
		// Установка значений соц. панелей
		private void SetVkPanelsValues () {
			// Each branch clears a button's listeners before adding one, so repeated calls never
			// stack handlers on the same click.
			if (VkController.Instance.IsLogged) {
				vkUserInfoPanel.SetActive (true);
				vkLoginPanel.SetActive (false);

				// Если вступил в нашу группу то активировать присоединение к группе Zig Zag, иначе предложить присоединиться
				if (VkController.Instance.CurrentVkProfile.IsMemberOurGameGroup) {
					groupVkOurGameButton.onClick.RemoveAllListeners ();
					groupVkOurGameButton.onClick.AddListener (VkController.Instance.OnOpenOurGroupVkClick);
					groupOurVkGameButtonLabel.text = LanguageManager.Instance.GetText ("SettingsScreen", "Move");
				} else {
					groupVkOurGameButton.onClick.RemoveAllListeners ();
					// The popup is configured at click time because both buttons share it, so the
					// last click decides what Yes does.
					groupVkOurGameButton.onClick.AddListener (delegate {
						popupWindow.gameObject.SetActive (true);
						popupWindow.YesButton.onClick.RemoveAllListeners ();
						popupWindow.YesButton.onClick.AddListener (delegate {
							// The popup closes as soon as the join is requested. The button itself
							// changes only when OnJoinGroupComplete arrives.
							VkController.Instance.JoinVkGroup (VkController.OUR_GAME_GROUP_ID, VkController.OUR_GAME_GROUP_ID);
							popupWindow.gameObject.SetActive (false);
						});
						popupWindow.NoButton.onClick.RemoveAllListeners ();
						popupWindow.NoButton.onClick.AddListener (delegate {
							popupWindow.gameObject.SetActive (false);
						});
						// Environment.NewLine is passed as the format argument of the localized
						// message.
						popupWindow.MessageLabel.text = LanguageManager.Instance.Format ("SettingsScreen", "MessageVkGameGroup", Environment.NewLine);
					});
					groupOurVkGameButtonLabel.text = LanguageManager.Instance.GetText ("SettingsScreen", "Join");
				}
				if (VkController.Instance.CurrentVkProfile.IsMemberVkGameGroup) {
					groupVkGameButton.onClick.RemoveAllListeners ();
					groupVkGameButton.onClick.AddListener (VkController.Instance.OnOpenVkGameClick);
					groupVkGameButtonLabel.text = LanguageManager.Instance.GetText ("SettingsScreen", "Move");
				} else {
					groupVkGameButton.onClick.RemoveAllListeners ();
					groupVkGameButton.onClick.AddListener (delegate {
						popupWindow.gameObject.SetActive (true);
						popupWindow.YesButton.onClick.RemoveAllListeners ();
						popupWindow.YesButton.onClick.AddListener (delegate {
							VkController.Instance.JoinVkGroup (VkController.VK_GAME_GROUP_ID, VkController.VK_GAME_GROUP_ID);
							popupWindow.gameObject.SetActive (false);
						});
						popupWindow.NoButton.onClick.RemoveAllListeners ();
						popupWindow.NoButton.onClick.AddListener (delegate {
							popupWindow.gameObject.SetActive (false);
						});
						popupWindow.MessageLabel.text = LanguageManager.Instance.Format ("SettingsScreen", "MessageVkGameGroup", Environment.NewLine);
					});
					groupVkGameButtonLabel.text = LanguageManager.Instance.GetText ("SettingsScreen", "Join");
				}
				vkInviteFriendsPanel.SetActive (true);

			} else {
				// Logged-out users can still open both groups. The user-info and invite panels are
				// hidden and the login panel is shown.
				groupVkOurGameButton.onClick.RemoveAllListeners ();
				groupVkOurGameButton.onClick.AddListener (VkController.Instance.OnOpenOurGroupVkClick);
				groupOurVkGameButtonLabel.text = LanguageManager.Instance.GetText ("SettingsScreen", "Move");
				groupVkGameButton.onClick.RemoveAllListeners ();
				groupVkGameButton.onClick.AddListener (VkController.Instance.OnOpenVkGameClick);
				groupVkGameButtonLabel.text = LanguageManager.Instance.GetText ("SettingsScreen", "Move");
				vkUserInfoPanel.SetActive (false);
				vkLoginPanel.SetActive (true);
				vkInviteFriendsPanel.SetActive (false);
			}
			// Only the logged-in branch above sets this panel active, so names and avatar are
			// filled only for a logged-in profile.
			if (vkUserInfoPanel.activeSelf) {
				firstNameLabel.text = VkController.Instance.CurrentVkProfile.FirstName.ToUpper ();
				secondNameLabel.text = VkController.Instance.CurrentVkProfile.LastName.ToUpper ();

				// A missing avatar keeps the previous sprite; AvatarDownloadHandler sets it when
				// the download completes.
				if (VkController.Instance.CurrentVkProfile.Avatar != null) {
					avatarSprite.sprite = VkController.Instance.CurrentVkProfile.Avatar;
				}
			}

		}

	}
}
