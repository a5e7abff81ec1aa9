/*
 * Checks the persistent state held by Game: settings, purchases and scores surviving a restart,
 * the screen stack and its music, the Russian start screen, money-checked purchases and a best
 * score that never falls. Each test starts with Boot and then drives Game directly through its
 * public members and events.
 */
using System.Collections.Generic;
using net.priririx.zigzag;
using UnityEngine;
using Xunit;

public class StateTests : GameTest
{
    [Fact]
    public void GameStateSurvivesARestart()
    {
        Boot();
        Assert.True(Game.IsSoundEnable);
        // A fresh profile owns only template 0 of each kind, kept as a comma-separated id list.
        Assert.Equal("0", Game.GetBuyPlayerTemplates());
        Assert.Equal("0", Game.GetBuyGameTemplates());
        Game.TotalMoney = 1000;
        Game.BuyPlayerTemplate(2);
        Game.BuyGameTemplate(1);
        Game.CurrentPlayerTemplateId = 2;
        Game.CurrentGameTemplateId = 1;
        Game.BestScore = 42;
        Game.IsSoundEnable = false;
        Game.IsNoAds = true;
        Game.CountGameOver = 7;

        Restart();

        // The expected balance implies player template 2 costs 300 and game template 1 costs 150,
        // so 1000 becomes 550.
        Assert.Equal(1000 - 300 - 150, Game.TotalMoney);
        Assert.Equal("0,2", Game.GetBuyPlayerTemplates());
        Assert.Equal("0,1", Game.GetBuyGameTemplates());
        Assert.Equal(2, Game.CurrentPlayerTemplateId);
        Assert.Equal(1, Game.CurrentGameTemplateId);
        Assert.Equal(42, Game.BestScore);
        Assert.False(Game.IsSoundEnable);
        // The saved sound flag must also reach the AudioSource after the restart, not only the
        // property.
        Assert.True(Game.GetComponent<AudioSource>().mute);
        Assert.True(Game.IsNoAds);
        Assert.Equal(7, Game.CountGameOver);
    }

    [Fact]
    public void ScreensStackAndMusicFollowTheFlow()
    {
        Boot();
        AudioSource music = Game.GetComponent<AudioSource>();
        Assert.Equal(GameProcess.Menu, Game.Process);
        Assert.True(music.isPlaying);

        Game.ChangeGameProcess(GameProcess.VkPanel);
        Game.ChangeGameProcess(GameProcess.VkFriends);
        Game.BackProcessFromStack();
        Assert.Equal(GameProcess.VkPanel, Game.Process);
        Game.BackProcessFromStack();
        Assert.Equal(GameProcess.Menu, Game.Process);
        // Going back with only the menu left keeps the menu.
        Game.BackProcessFromStack();
        Assert.Equal(GameProcess.Menu, Game.Process);

        Game.ChangeGameProcess(GameProcess.Settings);
        Game.ChangeGameProcess(GameProcess.Loading);
        Game.ChangeGameProcess(GameProcess.Loading);
        // Entering Loading twice still returns straight to Settings, so the second Loading does
        // not become a step to go back through.
        Game.BackProcessLoader();
        Assert.Equal(GameProcess.Settings, Game.Process);

        Game.ChangeGameProcess(GameProcess.Active);
        // Music stops during active play and resumes on return to the menu.
        Assert.False(music.isPlaying);
        Game.ChangeGameProcess(GameProcess.Menu);
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void ARussianSystemOpensOnTheVkLoginScreen()
    {
        Boot(russian: true);
        Assert.Equal(GameProcess.VkLoginScreen, Game.Process);
        Assert.NotNull(Shown("guiLogin"));
        Assert.Null(Shown("guiMenu"));
        Assert.True(Game.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void BuyingTakesTheCostOnlyWhenTheMoneyIsEnough()
    {
        Boot();
        List<string> events = new List<string>();
        Game.OnChangeTotalMoney += money => events.Add("money " + money);
        Game.OnBuyPlayerTemplate += id => events.Add("car " + id);
        Game.OnBuyGameTemplate += id => events.Add("map " + id);
        Game.TotalMoney = 200;
        events.Clear();

        // With 200 against a cost of 300, the purchase fails with no event, no charge and no
        // change of ownership.
        Assert.False(Game.BuyPlayerTemplate(2));
        Assert.Empty(events);
        Assert.Equal(200, Game.TotalMoney);
        Assert.False(Game.PlayerTemplates[2].isBuy);

        Assert.True(Game.BuyPlayerTemplate(1));
        // Template 1 costs 100: the money event fires first with the new balance, then the
        // purchase event. Game template 1, at 150, then fails against the remaining 100.
        Assert.Equal(new[] { "money 100", "car 1" }, events);
        Assert.False(Game.BuyGameTemplate(1));
        Assert.Equal(100, Game.TotalMoney);
        Assert.False(Game.GameTemplates[1].isBuy);
        Assert.True(Game.PlayerTemplates[1].isBuy);
    }

    [Fact]
    public void TheBestScoreOnlyRises()
    {
        Boot();
        List<int> raised = new List<int>();
        Game.OnChangeBestScore += raised.Add;
        Game.BestScore = 10;
        Game.BestScore = 5;
        Game.BestScore = 10;
        Assert.Equal(10, Game.BestScore);
        // Lower and equal values are ignored and raise no event, so only the first 10 is reported.
        Assert.Equal(new[] { 10 }, raised);
    }
}
