/*
 * Shows the player's VK friends in two paged lists, one of friends to invite and one of friends
 * already in the game, and two buttons switch which list is visible. Each list asks VkController
 * for a page. The matching completion event then appends one cloned row per profile and advances
 * that list's offset. A y value of 0 or below from the scroll callbacks asks for the next page,
 * but only after the previous reply has arrived and while more friends remain.
 */
using net.priririx.zigzag.WWWRequest;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace net.priririx.zigzag.GUI
{
    public class GUIFriends : MonoBehaviour
    {
        [SerializeField]
        GameObject NotGameFriendsPanel;
        [SerializeField]
        GameObject InGameFriendsPanel;

        [SerializeField]
        Button NotGameFriendsButton;
        [SerializeField]
        Button InGameFriendsButton;
        [SerializeField]
        Color32 activeButtonColor;
        [SerializeField]
        Color32 deactiveButtonColor;

        [SerializeField]
        GUIPopupWindow popupWindow;

        [SerializeField]
        GUIVkUserValue templateVkFriends;

        [SerializeField]
        GameObject NotGameLoadingPanel;
        [SerializeField]
        GameObject InGameLoadingPanel;

        /// <summary>
        /// Page sizes passed to VkController; each completed reply advances its offset by this
        /// amount, not by the number of profiles actually received.
        /// </summary>
        int inviteFriendListLength = 20;
        int inGameFriendListLength = 20;
        /// <summary>
        /// Offsets count friends requested so far; 0 means no page has arrived yet, and both
        /// OnEnable and the paging checks depend on that.
        /// </summary>
        int inviteFriendListOffset;
        int inGameFriendListOffset;
        /// <summary>
        /// True while a request for that list awaits its completion event, so repeated scroll
        /// events cannot send duplicate requests.
        /// </summary>
        bool isLoading;
        bool isInGameLoading;

        /// <summary>
        /// Subscribes on every enable but requests the first page only for a list that has loaded
        /// nothing yet, so reopening keeps the rows already built.
        /// </summary>
        void OnEnable()
        {
            VkController.Instance.OnInviteListFriendsComplete += vkController_OnInviteListFriendsComplete;
            VkController.Instance.OnAlreadyListFriendsComplete += vkController_OnAlreadyGameListFriendsComplete;

            if (inviteFriendListOffset == 0)
            {
                NotGameLoadingPanel.SetActive(true);
                VkController.Instance.GetInviteVkUserFriends(0, inviteFriendListLength, inviteFriendListOffset);
            }
            if (inGameFriendListOffset == 0)
            {
                InGameLoadingPanel.SetActive(true);
                VkController.Instance.GetAlreadyGameVkUserFriends(0, inGameFriendListLength, inGameFriendListOffset);
            }
            // The flags end up true only for lists whose first request was just sent; a list
            // already past offset 0 stays free to page.
            isLoading = inviteFriendListOffset == 0;
            isInGameLoading = inGameFriendListOffset == 0;
        }
        void OnDisable()
        {
            // Unsubscribing is skipped when VkController.IsNull is true, so disabling during
            // teardown does not touch a missing controller.
            if (!VkController.IsNull)
            {
                VkController.Instance.OnInviteListFriendsComplete -= vkController_OnInviteListFriendsComplete;
                VkController.Instance.OnAlreadyListFriendsComplete -= vkController_OnAlreadyGameListFriendsComplete;
            }
        }

        /// <summary>
        /// The two click handlers mirror each other: one panel on and the other off, with the
        /// active colour on the shown list's button and the inactive colour on the other.
        /// </summary>
        public void ClickOnInGameFriendsButton()
        {
            NotGameFriendsPanel.SetActive(false);
            InGameFriendsPanel.SetActive(true);
            InGameFriendsButton.GetComponent<Image>().color = activeButtonColor;
            NotGameFriendsButton.GetComponent<Image>().color = deactiveButtonColor;
        }

        public void ClickOnNotGameFriendsButton()
        {
            NotGameFriendsPanel.SetActive(true);
            InGameFriendsPanel.SetActive(false);
            InGameFriendsButton.GetComponent<Image>().color = deactiveButtonColor;
            NotGameFriendsButton.GetComponent<Image>().color = activeButtonColor;
        }
        public void OnNotGameGridValueChanges(Vector2 pos)
        {
            // Example: with 20 per page, offset 40 and InviteFriendsCount 55, reaching y 0 sends a
            // request at offset 40; after that reply the offset is 60, and since 55 is not above
            // 60 no further request is sent.
            if (pos.y <= 0)
            {
                if (VkController.Instance.InviteFriendsCount > inviteFriendListOffset && !isLoading)
                {
                    NotGameLoadingPanel.SetActive(true);
                    VkController.Instance.GetInviteVkUserFriends(0, inviteFriendListLength , inviteFriendListOffset);
                    isLoading = true;
                    Debug.Log("Send request GetInviteVkUserFriends");
                }
            }
        }
        public void OnAlreadyGameGridValueChanges(Vector2 pos)
        {
            if (pos.y <= 0)
            {
                if (VkController.Instance.AlreadyGameFriendsCount > inGameFriendListOffset && !isInGameLoading)
                {
                    InGameLoadingPanel.SetActive(true);
                    VkController.Instance.GetAlreadyGameVkUserFriends(0, inGameFriendListLength, inGameFriendListOffset);
                    isInGameLoading = true;

                    Debug.Log("Send request GetAlreadyGameVkUserFriends");
                }
            }
        }
        #region VK Callbacks
        /// <summary>
        /// Each profile gets its own clone of the template row, parented under the panel's first
        /// child without keeping world position; false marks it as an invite row, while the in-game
        /// handler below passes true.
        /// </summary>
        void vkController_OnInviteListFriendsComplete(List<VkProfile> data)
        {
            NotGameLoadingPanel.SetActive(false);
            foreach (var itemProfile in data)
            {
                GameObject clone = Instantiate(templateVkFriends.gameObject);
                clone.transform.SetParent(NotGameFriendsPanel.transform.GetChild(0), false);

                GUIVkUserValue vkUser = clone.GetComponent<GUIVkUserValue>();
                vkUser.SetFriendValues(itemProfile, false, VkController.Instance);
                vkUser.SetGUIPopupWindowInstance(popupWindow);
            }
            // Reopens paging for this list; the offset moves forward even when fewer profiles than
            // a full page came back.
            inviteFriendListOffset += inviteFriendListLength;
            isLoading = false;
        }
        void vkController_OnAlreadyGameListFriendsComplete(List<VkProfile> data)
        {
            InGameLoadingPanel.SetActive(false);
            foreach (var itemProfile in data)
            {
                GameObject clone = Instantiate(templateVkFriends.gameObject);
                clone.transform.SetParent(InGameFriendsPanel.transform.GetChild(0), false);

                GUIVkUserValue vkUser = clone.GetComponent<GUIVkUserValue>();
                vkUser.SetFriendValues(itemProfile, true, VkController.Instance);
                vkUser.SetGUIPopupWindowInstance(popupWindow);
            }
            inGameFriendListOffset += inGameFriendListLength;
            isInGameLoading = false;
        }
        #endregion
    }
}
