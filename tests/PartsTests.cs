/*
 * Exercises small standalone components one at a time: the downloader's callback, profile JSON
 * round trips, the rotating cube, the single-instance error UI and the null-safe string helper.
 */
using System.Collections.Generic;
using com.calroRix.VkUnityPlugin;
using net.priririx.zigzag.WWWRequest;
using UnityEngine;
using Xunit;

public class PartsTests : GameTest
{
    [Fact]
    public void DownloaderHandsTheFinishedRequestToOnFinished()
    {
        Boot();
        Downloader downloader = new GameObject("Downloader").AddComponent<Downloader>();
        DownloadRequest finished = null;
        DownloadRequest request = new DownloadRequest { url = VkController().ServerUrl + "/login", CustomData = new object[] { 7 } };
        // The callback captures the request it receives, so the assertion can check it is the very
        // object passed in, with its custom data still attached.
        request.onFinished = d => finished = d;
        downloader.download(request);
        Until(() => finished != null);
        Assert.Same(request, finished);
        Assert.Null(finished.DownloadResult.error);
        Assert.Equal("{\"response\":{\"user_id\":1}}", finished.DownloadResult.text);
    }

    private static net.priririx.zigzag.VkController VkController() => net.priririx.zigzag.VkController.Instance;

    [Fact]
    public void VkProfileKeepsEveryKeyThroughJson()
    {
        VkProfile profile = new VkProfile
        {
            VkId = 5000000001, FirstName = "Anna", LastName = "Ivanova", AvatarLink = "http://127.0.0.1/a.png",
            IsMemberOurGameGroup = true, IsMemberVkGameGroup = false, BestScore = 77, CurrentTemplateId = 2,
            BuyPlayerTemplates = "0,2", BuyGameTemplates = "0", IsBuyNoAds = true, TotalMoney = 1500,
        };
        VkProfile copy = VkProfile.Deserialize(VkProfile.Serialize(profile));
        Assert.Equivalent(profile, copy);
        // A stored value of 2 for the no-ads flag reads back as false.
        Assert.False(VkProfile.Deserialize(new Dictionary<string, object> { { "is_buy_no_ads", 2L } }).IsBuyNoAds);
    }

    [Fact]
    public void RotateCubeTurnsAtItsDegreesPerSecond()
    {
        Boot();
        RotateCube cube = new GameObject("Cube").AddComponent<RotateCube>();
        cube.Degree_per_second = 90;
        Scenes.Wait(0.5f);
        // At 90 degrees per second, half a second gives 45, and the one-degree margin absorbs
        // frame timing.
        Assert.InRange(cube.transform.eulerAngles.y, 44f, 46f);
    }

    [Fact]
    public void OnlyTheFirstErrorUIIsKept()
    {
        Boot();
        GameObject second = new GameObject("ErrorUI");
        second.AddComponent<ErrorUI>();
        // A destroyed Unity object compares equal to false, so this checks that adding a second
        // ErrorUI destroyed its GameObject.
        Assert.False(second);
        SceneManagerLoad("Game");
        Assert.Single(Scenes.ActiveObjects(), go => go.GetComponent<ErrorUI>() != null);
    }

    private static void SceneManagerLoad(string scene)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
        // SceneManager.LoadScene finishes on the following frame, so one frame passes before the
        // scene's objects are inspected.
        Scenes.Wait(Scenes.FrameTime);
    }

    [Fact]
    public void SafeTurnsNullIntoEmpty()
    {
        Assert.Equal("", ((string)null).safe());
        Assert.Equal("a", "a".safe());
    }
}
