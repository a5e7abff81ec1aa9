/*
 * Checks localisation: texts follow the system culture, Russian counts pick the right plural form,
 * and the loading label animates its dots.
 */
using System.Globalization;
using net.priririx.Lang;
using Xunit;

public class LanguageTests : GameTest
{
    [Fact]
    public void TextsComeInTheSystemLanguage()
    {
        Boot(russian: true);
        Press("SkipButton");
        Press("VkButton");
        Assert.Equal("ВКЛ", Text("soundButtonText"));
        Assert.Equal("ПЕРЕЙТИ", Text("groupVkGameButtonLabel"));
        Assert.Equal("Пригласить АННА ИВАНОВА в игру?", LanguageManager.Instance.Format("FriendsScreen", "InviteMessagePopup", "АННА", "ИВАНОВА"));

        // Only the culture changes here, with no new boot, so the language must follow the current
        // culture without a restart.
        CultureInfo.CurrentCulture = new CultureInfo("en-GB");
        Assert.Equal(Languagelist.ENG, LanguageManager.Instance.currentLang);
        Assert.Equal("Invite ANNA IVANOVA to the game?", LanguageManager.Instance.Format("FriendsScreen", "InviteMessagePopup", "ANNA", "IVANOVA"));
    }

    /// <summary>
    /// The cases follow the Russian rule: 1 and 21 end in one, and 2, 4 and 22 end in two to four.
    /// 11 to 14 and 0 take the many form despite their last digit.
    /// </summary>
    [Theory]
    [InlineData(1, "очко")]
    [InlineData(21, "очко")]
    [InlineData(2, "очка")]
    [InlineData(4, "очка")]
    [InlineData(22, "очка")]
    [InlineData(5, "очков")]
    [InlineData(11, "очков")]
    [InlineData(14, "очков")]
    [InlineData(0, "очков")]
    public void RussianCountsTakeTheirPluralForm(int count, string form)
    {
        Assert.Equal(form, Helpers.PluralForm(count, "очко", "очка", "очков"));
    }

    [Fact]
    public void TheLoadingTextCyclesItsDots()
    {
        Boot();
        Game.ChangeGameProcess(net.priririx.zigzag.GameProcess.Loading);
        Scenes.Wait(0.5f);
        Assert.Equal("LOADING", Text("LoadingText"));
        // Half a second in, the label has no dots. Each further second adds one, and after three
        // it wraps back to none.
        foreach (string dots in new[] { ".", "..", "...", "" })
        {
            Scenes.Wait(1f);
            Assert.Equal("LOADING" + dots, Text("LoadingText"));
        }
    }
}
