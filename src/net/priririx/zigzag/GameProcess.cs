/*
 * States of the game, one per screen or phase, passed to GameResourcesManager.ChangeGameProcess.
 */
namespace net.priririx.zigzag{
	public enum GameProcess {
		Menu,
		VkLoginScreen,
		Active,
		Loading,
		GameOver,
		VkPanel,
		VkRateTable,
		VkFriends,
		Settings,
		Pause,
		Shop,
		VkInviteFriendsForRewarded
	}
}
