using System.Runtime.InteropServices;
using System.Text.Json;

namespace SoundCord;

/// <summary>
/// Lightweight bilingual layer. Picks Chinese or English text by mode,
/// falling back to the Windows user UI language when the mode is "auto".
/// </summary>
public static class L
{
    [DllImport("kernel32.dll")]
    private static extern ushort GetUserDefaultUILanguage();

    /// <summary>
    /// Computed once per process. The low 10 bits of a LANGID are the primary language, and 4 is
    /// Chinese. The culture check also catches any zh-* name.
    /// </summary>
    private static readonly bool SystemZh =
        (GetUserDefaultUILanguage() & 0x3FF) == 4
        || (System.Globalization.CultureInfo.CurrentUICulture.Name ?? "")
            .StartsWith("zh", StringComparison.OrdinalIgnoreCase);

    /// <summary>"auto", "zh", "en"</summary>
    public static string Mode = "auto";

    /// <summary>
    /// Any Mode other than "zh" or "en", including "auto" or a typo, follows the system language.
    /// </summary>
    public static bool Zh => Mode switch
    {
        "zh" => true,
        "en" => false,
        _ => SystemZh,
    };

    public static string T(string zh, string en) => Zh ? zh : en;

    /// <summary>Format string with bilingual templates.</summary>
    public static string F(string zhFormat, string enFormat, params object[] args)
        => string.Format(Zh ? zhFormat : enFormat, args);
}
