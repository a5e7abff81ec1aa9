/*
 * Plays through the menu, a run, the car and map shops, the sound toggle and sharing, checking
 * what each button press leaves on screen. Values set on GameResourcesManager are read back
 * through the texts and objects that Scenes lists as active, and Restart checks that they survive
 * a new start. The shop tests set the money first so that prices decide which items can be bought.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ExampleTests : GameTest
{
    [Fact]
    public void TheMenuShowsMoneyTheCarAndMapAndPulsesTapToStart()
    {
        Boot();
        Game.TotalMoney = 250;
        Game.CurrentPlayerTemplateId = 1;
        Game.CurrentGameTemplateId = 2;
        // Restart makes the menu build from the saved values: template 1 shows the taxi and not
        // the hatchback, template 2 the winter map.
        Restart();
        Assert.Equal("$250", Text("totalMoneyText"));
        Assert.True(Shown("noAdsButton").GetComponent<Button>().interactable);
        Assert.NotNull(Shown("IntroTaxi"));
        Assert.Null(Shown("IntroHatchback"));
        Assert.NotNull(Shown("IntroWinter"));
        Transform tap = Shown("tapToStartText").transform;
        Scenes.Wait(0.25f);
        // The label pulses: 0.25 s in, its scale is shrunk into 0.88 to 0.97, and by 1 s it is
        // back within 0.98 to 1.
        Assert.InRange(tap.localScale.x, 0.88f, 0.97f);
        Scenes.Wait(0.75f);
        Assert.InRange(tap.localScale.x, 0.98f, 1f);
    }

    [Fact]
    public void PlayingShowsTheScoreAndGameOverLeadsToRestartOrTheMenu()
    {
        Boot();
        Press("PlayButton");
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.Equal("$0", Text("scoreText"));
        Game.Score = 9;
        // Checked with no Wait in between, so the label has to change as Score is set, not on a
        // later frame.
        Assert.Equal("$9", Text("scoreText"));
        Press("GameOverButton");
        Assert.NotNull(Shown("guiGameOver"));
        Press("restartButton");
        Assert.NotNull(Shown("guiActiveGame"));
        Assert.Equal("$0", Text("scoreText"));
        Press("GameOverButton");
        Press("MainMenuButton");
        Assert.Equal("StartMenu", SceneManager.GetActiveScene().name);
        Assert.NotNull(Shown("guiMenu"));
    }

    [Fact]
    public void TheCarShopBrowsesBuysAndSelectsCars()
    {
        Boot();
        Game.TotalMoney = 150;
        Press("CarShopButton");
        Assert.Equal("HATCHBACK", Text("titleWindowLabel"));
        Assert.NotNull(Shown("alreadySelectedText"));
        Press("leftButton");
        Assert.Equal("TRUCK", Text("titleWindowLabel"));
        // The truck's $300 is over the $150 held, so its buy button shows but cannot be pressed.
        Assert.False(Shown("notBuyButton").GetComponent<Button>().interactable);
        Assert.Equal("BUY" + System.Environment.NewLine + "$300", Text("notBuyButtonText"));
        Press("rightButton");
        Press("rightButton");
        Assert.Equal("TAXI", Text("titleWindowLabel"));
        Assert.Equal("BUY" + System.Environment.NewLine + "$100", Text("buyButtonText"));
        Press("buyButton");
        // 150 - 100 = 50, and the taxi's price then appears nowhere in the listed scene.
        Assert.Equal("$50", Text("totalMoneyText"));
        Assert.DoesNotContain("$100", Scenes.Show());
        Press("selectButton");
        Assert.NotNull(Shown("alreadySelectedText"));
        Assert.Null(Shown("selectButton"));

        Transform camera = Object.FindObjectOfType<FollowCamera>().transform;
        Scenes.Drag(50);
        Scenes.Wait(0.1f);
        // Drag(50) must leave the showroom camera at a yaw of 5 degrees, to three decimals, after
        // 0.1 s.
        Assert.Equal(5f, camera.eulerAngles.y, 3);
        Press("BackButton");
        Assert.NotNull(Shown("IntroTaxi"));
    }

    [Fact]
    public void TheMapShopChangesTheGroundTheRoadAndTheBackground()
    {
        Boot();
        Game.TotalMoney = 200;
        Press("MapShopButton");
        Assert.Equal("DESERT", Text("titleWindowLabel"));
        Press("rightButton");
        net.priririx.zigzag.GameTemplate forest = Game.GameTemplates[1];
        Assert.Equal("FOREST", Text("titleWindowLabel"));
        Assert.StartsWith("ForestGround", Shown("Ground").GetComponent<Renderer>().sharedMaterial.name);
        Assert.Same(forest.roadMaterial, Shown("Surface").GetComponent<Renderer>().sharedMaterial);
        Assert.Equal(forest.backgroundColor, Object.FindObjectOfType<Camera>().backgroundColor);
        Assert.Contains("Surface: material ForestRoad", Scenes.Show());
        Press("buyButton");
        Press("selectButton");
        // 200 - 150 = 50, so the forest costs $150.
        Assert.Equal("$50", Text("totalMoneyText"));
        Press("rightButton");
        Press("rightButton");
        // Two steps right from FOREST come back to DESERT, so browsing wraps round, and DESERT,
        // not being the selected map, shows selectButton.
        Assert.Equal("DESERT", Text("titleWindowLabel"));
        Assert.NotNull(Shown("selectButton"));
        Press("BackButton");
        Assert.NotNull(Shown("IntroForest"));
    }

    [Fact]
    public void TheSoundButtonTogglesTheMusicAndItsLabel()
    {
        Boot();
        AudioSource music = Game.GetComponent<AudioSource>();
        Press("VkButton");
        Press("soundButton");
        Assert.True(music.mute);
        Assert.Contains("GameResourcesManager: music playing, muted", Scenes.Show());
        Assert.Equal("OFF", Text("soundButtonText"));
        Press("soundButton");
        Assert.False(music.mute);
        Assert.Equal("ON", Text("soundButtonText"));
    }

    [Fact]
    public void ShareSavesAPngAndSendsTheLocalisedMessage()
    {
        Boot(russian: true);
        Press("SkipButton");
        Press("PlayButton");
        Game.Score = 21;
        Press("GameOverButton");
        Press("shareButton");
        string png = Directory.GetFiles(DataPath, "*.png").Single();
        // The first four bytes of the PNG signature.
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(png).Take(4));
        Assert.Contains("startActivity: action=android.intent.action.SEND type=image/png", Output.ToString());
        Assert.Contains("android.intent.extra.STREAM=file://" + png, Output.ToString());
        // 21 takes the singular form of the noun, as Russian does for numbers ending in 1 but not
        // in 11.
        Assert.Contains("android.intent.extra.TEXT=Я набрал 21 очко на этой дороге!", Output.ToString());
    }
}
