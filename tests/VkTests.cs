/*
 * Drives the VK integration through the UI: login and the fallback when the server is down, group
 * joining and logout, paged friend lists with confirmed invites, the game-over invite reward and
 * the rating table. Replies arrive over time, so the tests poll with Until.
 */
using System.Linq;
using net.priririx.zigzag;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class VkTests : GameTest
{
    private static VkController Vk => VkController.Instance;

    [Fact]
    public void LoginFromTheLoginScreenGoesOnToTheMenuAndTheAvatarFollows()
    {
        Boot(russian: true);
        Press("LoginButton");
        // The loading panel appears as soon as login starts and is gone once the menu shows.
        Assert.NotNull(Shown("guiLoadingPanel"));
        Until(() => Shown("guiMenu") != null);
        Assert.Null(Shown("guiLoadingPanel"));
        Assert.True(Vk.IsLogged);
        Assert.Equal("Petrov", Vk.CurrentVkProfile.LastName);
        Assert.False(Vk.CurrentVkProfile.IsMemberOurGameGroup);
        Assert.True(Vk.CurrentVkProfile.IsMemberVkGameGroup);
        Until(() => Vk.CurrentVkProfile.Avatar != null);
        // The avatar arrives after the profile, so it needs its own wait. The served image is 200
        // pixels wide.
        Assert.Equal(200, Vk.CurrentVkProfile.Avatar.texture.width);
    }

    [Fact]
    public void WithTheServerDownThePlayerGoesOnWithoutVk()
    {
        Boot(russian: true, withServer: false);
        Press("LoginButton");
        Until(() => Shown("guiMenu") != null);
        Assert.Null(Shown("guiLoadingPanel"));
        Assert.False(Vk.IsLogged);
        // Without a server, login still ends on the menu, unlogged, and the failure is only
        // written to the output.
        Assert.Contains("VK login failed", Output.ToString());
    }

    [Fact]
    public void VkPanelJoinsGroupsOpensTheirPagesAndLogsOut()
    {
        Boot();
        LogIn();
        Assert.Equal("IVAN", Text("firstNameLabel"));
        Assert.Equal("PETROV", Text("secondNameLabel"));
        Until(() => Shown("avatarSprite").GetComponent<Image>().sprite != null);
        Assert.Equal("JOIN", Text("groupOurVkGameButtonLabel"));
        Press("groupVkOurGameButton");
        // Carriage returns are removed so the check holds whichever line ending the text uses.
        Assert.Equal("Join the group?\nNews and prizes are waiting for you there.", Text("MessageLabel").Replace("\r", ""));
        Press("NoButton");
        Assert.Null(Shown("PopupWindow"));
        Assert.Equal("JOIN", Text("groupOurVkGameButtonLabel"));

        Press("groupVkOurGameButton");
        Press("YesButton");
        // The label turns to OPEN only once the join reply arrives. After that, pressing the
        // button opens the group page instead of asking again.
        Until(() => Text("groupOurVkGameButtonLabel") == "OPEN");
        Assert.True(Vk.CurrentVkProfile.IsMemberOurGameGroup);
        Press("groupVkOurGameButton");
        Assert.Contains("OpenURL: https://vk.com/club104124284", Output.ToString());

        Press("LogoutButton");
        Assert.NotNull(Shown("vkLoginPanel"));
        Assert.Null(Shown("vkUserInfoPanel"));
        // After logout, no visible text may still show the player's surname.
        Assert.DoesNotContain("PETROV", Scenes.Show());
    }

    [Fact]
    public void FriendsListsComeTwentyAtATimeAndAnInviteIsConfirmedFirst()
    {
        Boot();
        LogIn();
        Press("FriendsButton");
        // The first page holds 20 friends who are not in the game. In-game friends show their best
        // scores in descending order, with no invite buttons.
        Until(() => Count("inviteButton") == 20);
        Assert.Equal(0, Count("bestScoreLabel"));
        Press("InGameFriendsButton");
        Until(() => Count("bestScoreLabel") == 5);
        Assert.Equal(new[] { "120", "75", "33", "18", "5" }, Texts("bestScoreLabel"));
        Assert.Equal(0, Count("inviteButton"));
        Press("BackButton");
        Press("FriendsButton");
        Press("NotGameFriendsButton");
        Scenes.Scroll("invite");
        Until(() => Count("inviteButton") == 27);
        Scenes.Scroll("invite");
        Scenes.Wait(0.3f);
        // Scrolling loads the remaining 7, for 27 in all, and a further scroll at the end adds
        // nothing.
        Assert.Equal(27, Count("inviteButton"));

        Press("inviteButton", 3);
        Assert.Equal("Invite JULIA NOVIKOVA to the game?", Text("MessageLabel"));
        Press("YesButton");
        Button invite = Scenes.ActiveObjects().Where(go => go.name == "inviteButton").ElementAt(2).GetComponent<Button>();
        Assert.False(invite.interactable);
        Assert.Equal("INVITING", invite.transform.GetChild(0).GetComponent<Text>().text);
        Scenes.Wait(0.3f);
        // The button stays disabled after the reply, unlike a refused invite in the next test.
        Assert.False(invite.interactable);
    }

    [Fact]
    public void ARefusedInviteMakesTheButtonUsableAgain()
    {
        Boot();
        LogIn();
        Button button = new GameObject("inviteButton").AddComponent<Button>();
        button.interactable = false;
        bool? invited = null;
        Vk.OnInviteFriendResult += ok => invited = ok;
        // The expected result is a refusal for friend 2, which must re-enable the button passed in
        // and report false.
        Vk.InviteFriends(2, button);
        Until(() => invited != null);
        Assert.False(invited.Value);
        Assert.True(button.interactable);
    }

    [Fact]
    public void InvitingAFriendFromTheGameOverScreenEarns500()
    {
        Boot();
        LogIn();
        Press("BackButton");
        Press("PlayButton");
        Press("GameOverButton");
        Assert.Null(Shown("showRewardedButton"));
        int money = Game.TotalMoney;
        Press("inviteFriendsButton");
        Until(() => Count("inviteButton") == 20);
        Scenes.Wait(0.3f);
        Assert.Equal(20, Count("inviteButton"));
        Press("inviteButton", 5);
        Press("YesButton");
        Until(() => Shown("guiGameOver") != null);
        // A confirmed invite from game over returns to that screen and adds 500, both to the
        // balance and to its dollar label.
        Assert.Equal(money + 500, Game.TotalMoney);
        Assert.Equal("$" + (money + 500), Text("totalMoneyText"));
    }

    [Fact]
    public void TheRateTableListsThePlayersBestFirstOnce()
    {
        Boot();
        LogIn();
        Press("BackButton");
        Game.BestScore = 50;
        Press("RateTableButton");
        Until(() => Count("bestScoreLabel") == 6);
        // The player's own best of 50 is merged in order among the friends' scores, at index 2.
        Assert.Equal(new[] { "120", "75", "50", "33", "18", "5" }, Texts("bestScoreLabel"));
        Assert.Equal("IVAN", Texts("firstNameLabel")[2]);

        Press("BackButton");
        Press("RateTableButton");
        Scenes.Wait(0.3f);
        // Reopening the table does not add the player a second time.
        Assert.Equal(6, Count("bestScoreLabel"));

        Press("BackButton");
        Game.BestScore = 100;
        Press("RateTableButton");
        // Raising the best to 100 moves the player's row up to second place.
        Until(() => Texts("bestScoreLabel").SequenceEqual(new[] { "120", "100", "75", "33", "18", "5" }));
    }
}
