/*
 * Drives the advertising parts of the game through its buttons and checks the banner, the rewarded
 * video, the continue offer and the interstitial against the counters and flags kept on
 * GameResourcesManager. Each test boots through GameTest and sets those counters or the Ads and
 * Store stub switches first. It then presses buttons, each press advancing one frame, and reads
 * the shown texts, while Scenes.Wait moves the clock by fixed amounts for the timed checks.
 */
using AdNetwork;
using net.priririx.ads;
using net.priririx.zigzag;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zigzag;
using Xunit;

public class AdsTests : GameTest
{
    /// <summary>
    /// Sets how many game overs came before and ends a run with the given score; the score is set
    /// only after PlayButton, since a new run starts at $0, as ExampleTests shows.
    /// </summary>
    private void GameOverAfter(int gameOvers, int score = 0)
    {
        Game.CountGameOver = gameOvers;
        Press("PlayButton");
        Game.Score = score;
        Press("GameOverButton");
    }

    [Fact]
    public void TheBannerShowsUntilNoAdsIsSet()
    {
        Boot();
        Assert.True(Ads.BannerVisible);
        Game.IsNoAds = true;
        Assert.False(Ads.BannerVisible);
        Restart();
        Scenes.Wait(0.1f);
        Assert.False(Ads.BannerVisible);
    }

    [Fact]
    public void GameOverShowsTheScoresAndAWatchedVideoPays500()
    {
        Boot();
        Game.TotalMoney = 70;
        GameOverAfter(0, 12);
        Assert.Equal("$12", Text("scoreText"));
        Assert.Equal("$12", Text("bestScoreText"));
        Assert.Equal("$70", Text("totalMoneyText"));
        Press("showRewardedButton");
        Assert.Equal("$570", Text("totalMoneyText"));
        Assert.Null(Shown("showRewardedButton"));
    }

    [Fact]
    public void EveryThirdGameOverOffersToContinueForOneAndAHalfSeconds()
    {
        Boot();
        GameOverAfter(2);
        Assert.NotNull(Shown("continueRect"));
        Assert.Null(Shown("bgTopRect"));
        Scenes.Wait(0.75f);
        // 0.75 s into the 1.5 s offer the radial fill is near half, 0.75 / 1.5 = 0.5, and the
        // range leaves room for the frame that Press already advanced.
        Assert.InRange(Shown("continueRadiusImage").GetComponent<Image>().fillAmount, 0.4f, 0.6f);
        // 0.75 + 0.8 = 1.55 s passes the 1.5 s limit, so the offer closes and the game over
        // screen's top background shows.
        Scenes.Wait(0.8f);
        Assert.Null(Shown("continueRect"));
        Assert.NotNull(Shown("bgTopRect"));
    }

    [Fact]
    public void AnInterstitialPlaysEveryFifthGameOverUnlessNoAds()
    {
        Boot();
        Game.CountForShowInterstitial = 4;
        // With 3 earlier game overs this one is not a third that offers to continue; the counter
        // of 4 makes the interstitial play, and the counter goes back to 0.
        GameOverAfter(3);
        Assert.Contains("Ads: interstitial plays", Output.ToString());
        Assert.Equal(0, Game.CountForShowInterstitial);
        Assert.False(FyberIntegration.Instance.IsLoadedInterstitial);
        Press("restartButton");
        Press("GameOverButton");
        Assert.True(FyberIntegration.Instance.IsLoadedInterstitial);

        Game.IsNoAds = true;
        Game.CountForShowInterstitial = 4;
        Press("restartButton");
        Press("GameOverButton");
        Assert.Equal(5, Game.CountForShowInterstitial);
    }

    [Fact]
    public void AWatchedVideoContinuesTheGameWithItsScoreAndSpeed()
    {
        Boot();
        Game.CountGameOver = 2;
        Press("PlayButton");
        Object.FindObjectOfType<ZIRGameController>().gameSpeed = 2.5f;
        Game.Score = 30;
        Press("GameOverButton");
        Press("ContinueButton");
        // Half a second in, each later check of the countdown falls midway through its one-second
        // step: 3, 2, 1, then GO!, after which the label hides.
        Scenes.Wait(0.5f);
        Assert.Equal(GameProcess.Active, Game.Process);
        Assert.Equal(2.5f, Object.FindObjectOfType<ZIRGameController>().gameSpeed);
        Assert.Equal("$30", Text("scoreText"));
        foreach (string count in new[] { "3", "2", "1", "GO!" })
        {
            Assert.Equal(count, Text("timeText"));
            Scenes.Wait(1f);
        }
        Assert.Null(Shown("timeText"));
    }

    [Fact]
    public void AVideoNotWatchedToItsEndKeepsTheGameOverScreen()
    {
        // Set after the GameTest constructor turned it on, so this video stops short of its end.
        Ads.VideoPlaysToEnd = false;
        Boot();
        GameOverAfter(2, 30);
        Press("ContinueButton");
        Scenes.Wait(0.1f);
        Assert.Equal(GameProcess.GameOver, Game.Process);
        Assert.NotNull(Shown("guiGameOver"));
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void NoAdsIsSetOnlyByAPaidPurchase()
    {
        Boot();
        Press("noAdsButton");
        Assert.False(Game.IsNoAds);
        Assert.True(Ads.BannerVisible);
        Store.AppStore.AnswersPaid = true;
        Press("noAdsButton");
        Assert.True(Game.IsNoAds);
        Assert.False(Ads.BannerVisible);
        Assert.False(Shown("noAdsButton").GetComponent<Button>().interactable);
    }
}
