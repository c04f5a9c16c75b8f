/*
 * Checks that L.Mode picks between the two texts, and that auto agrees with the system language.
 */
using System.Globalization;
using Xunit;

namespace SoundCord.Tests;

public sealed class LanguageTests
{
    [Fact]
    public void ModeChoosesTheTextAndAutoFollowsTheSystem()
    {
        L.Mode = "zh";
        Assert.Equal(("听众", "听众 3"), (L.T("听众", "Listeners"), L.F("听众 {0}", "Listeners {0}", 3)));
        L.Mode = "en";
        Assert.Equal(("Listeners", "Listeners 3"), (L.T("听众", "Listeners"), L.F("听众 {0}", "Listeners {0}", 3)));
        L.Mode = "auto";
        // Expects Chinese when LANG or the current UI culture starts with zh, so the test passes
        // on any machine.
        var systemZh = (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("zh")
            || CultureInfo.CurrentUICulture.Name.StartsWith("zh");
        Assert.Equal(systemZh ? "中文" : "English", L.T("中文", "English"));
    }
}
