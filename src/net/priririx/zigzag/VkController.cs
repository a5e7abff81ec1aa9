/*
 * Calls methods on a VK server over HTTP and reports the results through events. Every call goes
 * through Request, which builds ServerUrl/method?query, hands it to the Downloader added in Awake,
 * and either unwraps the JSON response member or reports the failure. Login chains two requests,
 * login and then users.get, and only then sets CurrentVkProfile and IsLogged; the rate table and
 * group joins rely on that profile. Avatars are fetched after each profile arrives and are stored
 * on the profile.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Facebook.MiniJSON;
using com.calroRix.VkUnityPlugin;
using net.priririx.zigzag.WWWRequest;

namespace net.priririx.zigzag{
	/// <summary>
	/// Talks to the VK server: login, the player's profile, friends, invites, groups and the rate table.
	/// </summary>
	public class VkController : MonoBehaviour {

		/// <summary>
		/// These are the two group ids JoinVkGroup recognises when it sets the profile's membership
		/// flags, and the clubs the two open handlers link to.
		/// </summary>
		public const long OUR_GAME_GROUP_ID = 104124284;
		public const long VK_GAME_GROUP_ID = 78616012;

		public event Action<bool> OnLoginGame;
		public event Action<bool> OnLogoutGame;
		public event Action<Sprite> OnAvatarDownloadComplete;
		public event Action<long> OnJoinGroupComplete;
		public event Action<bool> OnInviteFriendResult;
		public event Action<List<VkProfile>> OnInviteListFriendsComplete;
		public event Action<List<VkProfile>> OnAlreadyListFriendsComplete;
		public event Action<List<VkProfile>> OnRateTableComplete;

		// Address of the VK server, e.g. http://127.0.0.1:8090
		public string ServerUrl;

		public bool IsLogged { get; private set; }

		public VkProfile CurrentVkProfile { get; private set; }

		public int InviteFriendsCount { get; private set; }

		public int AlreadyGameFriendsCount { get; private set; }

		private Downloader downloader;

		/// <summary>
		/// The best score the rate table was last requested for. Starting at -1 lets a best score
		/// of 0 trigger the first request.
		/// </summary>
		private int rateTableBestScore = -1;

		private static VkController instance;

		void Awake(){
			instance = this;
			DontDestroyOnLoad(this.gameObject);
			downloader = gameObject.AddComponent<Downloader>();
		}

		public static bool IsNull{
			get{
				return instance == null;
			}
		}

		/// <summary>
		/// Falls back to an existing VkController in the scene, and then to a new _VkController
		/// object, so Instance does not return null. IsNull checks without creating one.
		/// </summary>
		public static VkController Instance{
			get{
				if(instance == null){
					instance = FindObjectOfType<VkController>();
					if(instance == null){
						instance = new GameObject("_VkController").AddComponent<VkController>();
					}
				}
				return instance;
			}
		}

		/*

		Login

		*/
		public void Login(){
			// The game shows Loading while the two requests run; success and failure both call
			// BackProcessLoader to leave that state.
			GameResourcesManager.Instance.ChangeGameProcess(GameProcess.Loading);
			Request("login", "", login => {
				// Convert.ToInt64 accepts whichever numeric type the JSON parser produces for
				// user_id.
				long userId = Convert.ToInt64(((Dictionary<string, object>)login)["user_id"]);
				Request("users.get", "user_id=" + userId, user => {
					CurrentVkProfile = VkProfile.Deserialize(user);
					// IsLogged becomes true only after CurrentVkProfile is set, so code that sees
					// it true can use the profile.
					IsLogged = true;
					GameResourcesManager.Instance.BackProcessLoader();
					if(OnLoginGame != null){
						OnLoginGame(true);
					}
					// OnLoginGame fires before the avatar arrives. The avatar follows through
					// OnAvatarDownloadComplete; a failed download logs an error and fires nothing.
					DownloadAvatar(CurrentVkProfile, avatar => {
						if(OnAvatarDownloadComplete != null){
							OnAvatarDownloadComplete(avatar);
						}
					});
				}, LoginFailed);
			}, LoginFailed);
		}

		private void LoginFailed(string error){
			GameResourcesManager.Instance.BackProcessLoader();
			if(OnLoginGame != null){
				OnLoginGame(false);
			}
		}

		/// <summary>
		/// Logging out clears local state only; no request is sent.
		/// </summary>
		public void LogOut(){
			IsLogged = false;
			CurrentVkProfile = null;
			if(OnLogoutGame != null){
				OnLogoutGame(true);
			}
		}

		/*

		Friends

		*/
		public void GetInviteVkUserFriends(long userId, int count, int offset){
			// InviteFriendsCount is the server's total, not the page size: a count of 20 at offset
			// 40 hands on up to 20 profiles while the total may be 130.
			GetFriends(userId, count, offset, false, (total, friends) => {
				InviteFriendsCount = total;
				if(OnInviteListFriendsComplete != null){
					OnInviteListFriendsComplete(friends);
				}
			});
		}

		public void GetAlreadyGameVkUserFriends(long userId, int count, int offset){
			GetFriends(userId, count, offset, true, (total, friends) => {
				AlreadyGameFriendsCount = total;
				if(OnAlreadyListFriendsComplete != null){
					OnAlreadyListFriendsComplete(friends);
				}
			});
		}

		// A user id of 0 stands for the logged in player. Avatars are downloaded after the list is handed on.
		private void GetFriends(long userId, int count, int offset, bool inGame, Action<int, List<VkProfile>> onComplete){
			// in_game is 1 for friends already in the game and 0 for the rest. With no error
			// handler, a failed request is only logged and onComplete does not run.
			Request("friends.get", "user_id=" + userId + "&count=" + count + "&offset=" + offset + "&in_game=" + (inGame ? 1 : 0), response => {
				Dictionary<string, object> page = (Dictionary<string, object>)response;
				List<VkProfile> friends = new List<VkProfile>();
				foreach(object item in (List<object>)page["items"]){
					friends.Add(VkProfile.Deserialize(item));
				}
				// onComplete gets the list before any avatar download starts. Each avatar later
				// lands in its profile's Avatar without an event.
				onComplete(Convert.ToInt32(page["count"]), friends);
				foreach(VkProfile friend in friends){
					DownloadAvatar(friend, null);
				}
			}, null);
		}

		// A refused invite makes the button usable again
		public void InviteFriends(long vkId, Button inviteButton){
			Request("apps.sendRequest", "user_id=" + vkId, response => {
				if(OnInviteFriendResult != null){
					OnInviteFriendResult(true);
				}
			}, error => {
				inviteButton.interactable = true;
				if(OnInviteFriendResult != null){
					OnInviteFriendResult(false);
				}
			});
		}

		/*

		Groups

		*/
		public void JoinVkGroup(long groupId, long id){
			// id is handed back unchanged through OnJoinGroupComplete, and a group id other than
			// the two constants sets no flag. The two known ids need a logged-in profile, since
			// the flag is set on CurrentVkProfile.
			Request("groups.join", "group_id=" + groupId, response => {
				if(groupId == OUR_GAME_GROUP_ID){
					CurrentVkProfile.IsMemberOurGameGroup = true;
				}else if(groupId == VK_GAME_GROUP_ID){
					CurrentVkProfile.IsMemberVkGameGroup = true;
				}
				if(OnJoinGroupComplete != null){
					OnJoinGroupComplete(id);
				}
			}, null);
		}

		public void OnOpenOurGroupVkClick(){
			Application.OpenURL("https://vk.com/club" + OUR_GAME_GROUP_ID);
		}

		public void OnOpenVkGameClick(){
			Application.OpenURL("https://vk.com/club" + VK_GAME_GROUP_ID);
		}

		/*

		Rate table

		*/
		public void GetRateTable(){
			int bestScore = GameResourcesManager.Instance.BestScore;
			// GUIRateTable keeps its rows until the best score rises, so the table is asked for only then.
			if(!IsLogged || bestScore <= rateTableBestScore){
				return;
			}
			// The score is stored before the answer arrives, so a failed request is not repeated
			// until the best score rises.
			rateTableBestScore = bestScore;
			// Up to 1000 in-game friends, starting from the first, are ranked.
			GetFriends(CurrentVkProfile.VkId, 1000, 0, true, (total, friends) => {
				// The player's profile gets the local best score and joins the list, which is
				// sorted highest first: scores of 30, 50 and 10 become 50, 30, 10. List.Sort is
				// unstable, so equal scores may come in any order.
				CurrentVkProfile.BestScore = bestScore;
				friends.Add(CurrentVkProfile);
				friends.Sort((a, b) => b.BestScore.CompareTo(a.BestScore));
				if(OnRateTableComplete != null){
					OnRateTableComplete(friends);
				}
			});
		}

		/*

		Requests

		*/
		private void Download(string url, Action<WWW> onDone){
			DownloadRequest request = new DownloadRequest();
			request.url = url;
			request.onFinished = d => onDone(d.DownloadResult);
			downloader.download(request);
		}

		// The server answers {"response": ...} or {"error": ...}; a failure is logged and handed to onError.
		private void Request(string method, string query, Action<object> onResponse, Action<string> onError){
			// The URL is ServerUrl, then the method as the path, then the query: users.get with
			// user_id=5 becomes ServerUrl/users.get?user_id=5.
			Download(ServerUrl + "/" + method + "?" + query, www => {
				// answer is null after a transport error or when the body is not a JSON object. An
				// object without a response member also counts as a failure.
				Dictionary<string, object> answer = www.error == null ? Json.Deserialize(www.text) as Dictionary<string, object> : null;
				if(answer != null && answer.ContainsKey("response")){
					onResponse(answer["response"]);
					return;
				}
				// The reported error is the transport error, or otherwise the whole body, such as
				// the server's error object.
				string error = www.error ?? www.text;
				Debug.LogError("VK " + method + " failed: " + error);
				if(onError != null){
					onError(error);
				}
			});
		}

		private void DownloadAvatar(VkProfile profile, Action<Sprite> onDownloaded){
			Download(profile.AvatarLink, www => {
				if(www.error != null){
					Debug.LogError("VK avatar failed: " + www.error);
					return;
				}
				Texture2D texture = www.texture;
				// The sprite covers the whole texture, with its pivot at the centre.
				profile.Avatar = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
				if(onDownloaded != null){
					onDownloaded(profile.Avatar);
				}
			});
		}
	}
}
