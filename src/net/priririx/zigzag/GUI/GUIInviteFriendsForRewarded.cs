/*
 * Lists VK friends who can be invited for a reward. It asks VkController for pages of up to 100
 * friends, shuffles each reply and shows at most 20 of them as cloned rows under the panel's first
 * child. When an invite succeeds it adds 500 to the total money and sends the game back to the
 * game-over process. Scrolling to y 0 or below requests the next page while more friends remain
 * and no request is pending.
 */
using net.priririx.zigzag.WWWRequest;
using System.Collections.Generic;
using UnityEngine;

namespace net.priririx.zigzag.GUI
{
    public class GUIInviteFriendsForRewarded : MonoBehaviour
    {
        [SerializeField]
        GameObject NotGameFriendsPanel;

        [SerializeField]
        GUIPopupWindow popupWindow;

        [SerializeField]
        GUIVkUserValue templateVkFriends;

        [SerializeField]
        GameObject NotGameLoadingPanel;

        /// <summary>
        /// Page size requested; the offset advances by this amount after each reply, whatever its
        /// actual size.
        /// </summary>
        int inviteFriendListLength = 100;
        int inviteFriendListOffset;
        bool isLoading;

        void OnEnable()
        {
            VkController.Instance.OnInviteListFriendsComplete += vkController_OnInviteListFriendsComplete;
            VkController.Instance.OnInviteFriendResult += vkController_OnInviteFriendResult;

            if (inviteFriendListOffset == 0)
            {
                NotGameLoadingPanel.SetActive(true);
                VkController.Instance.GetInviteVkUserFriends(0, inviteFriendListLength, inviteFriendListOffset);
            }
            // True only when the first page was just requested.
            isLoading = inviteFriendListOffset == 0;
        }
        void OnDisable()
        {
            if (!VkController.IsNull)
            {
                VkController.Instance.OnInviteListFriendsComplete -= vkController_OnInviteListFriendsComplete;
                VkController.Instance.OnInviteFriendResult -= vkController_OnInviteFriendResult;
            }
        }
        #region UI
        public void OnNotGameGridValueChanges(Vector2 pos)
        {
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
        #endregion
        #region VK Callbacks
        void vkController_OnInviteListFriendsComplete(List<VkProfile> data)
        {
            NotGameLoadingPanel.SetActive(false);
            // Fisher-Yates shuffle done in place, so the caller's list is reordered: each step
            // swaps position n with a random index from 0 to n inclusive. Example: 100 profiles
            // are shuffled and the loop below shows the first 20, while 7 profiles show all 7.
            int n = data.Count;
            while (n > 1)
            {
                n--;
                int k = UnityEngine.Random.Range(0, n + 1);
                VkProfile value = data[k];
                data[k] = data[n];
                data[n] = value;
            }
            for (int i = 0; i < 20 && i < data.Count; i++)
            {
                GameObject clone = Instantiate(templateVkFriends.gameObject);
                clone.transform.SetParent(NotGameFriendsPanel.transform.GetChild(0), false);

                GUIVkUserValue vkUser = clone.GetComponent<GUIVkUserValue>();
                vkUser.SetFriendValues(data[i], false, VkController.Instance);
                vkUser.SetGUIPopupWindowInstance(popupWindow);
            }
            inviteFriendListOffset += inviteFriendListLength;
            isLoading = false;
        }

        /// <summary>
        /// A false result changes nothing, leaving the player on this screen.
        /// </summary>
        void vkController_OnInviteFriendResult(bool isInvite)
        {
            if (isInvite)
            {
                GameResourcesManager.Instance.TotalMoney += 500;
                GameResourcesManager.Instance.ChangeGameProcess(GameProcess.GameOver);
            }
        }
        #endregion
    }
}
