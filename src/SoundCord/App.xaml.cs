/*
 * Application entry point. It allows one running instance by holding a named mutex, applies the
 * saved UI language and opens the main window. A second launch shows a localized notice that is
 * kept on top and then exits without opening a window.
 */
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Markup;
using System.Text.Json;
using WinRT;

namespace SoundCord;

[WinRTExposedType(typeof(WinRT.SoundCordVtableClasses.SoundCord_AppWinRTTypeDetails))]
[WinRTRuntimeClassName("Microsoft.UI.Xaml.IApplicationOverrides")]
public partial class App : Application, IXamlMetadataProvider
{
    public App() { this.InitializeComponent(); }
    protected override void OnLaunched(LaunchActivatedEventArgs args)
    {
        bool created;
        // Kept in a static field so the handle stays open while the process runs. created is false
        // when another process already owns this name in the session's Local namespace.
        _singleInstanceMutex = new Mutex(true, @"Local\SoundCord.WinUI.SingleInstance", out created);
        if (!created)
        {
            // The language is loaded here too, so the notice appears in the user's saved language.
            LoadSavedLanguage();
            ShowMessage(
                IntPtr.Zero,
                L.T(
                    "当前已打开 SoundCord，您可以检查托盘后尝试。如果未开启，请发送电子邮件至 support@mail.example，我们将在 18 小时内回复。",
                    "SoundCord is already running. Check the system tray and try again. If it is not there, email support@mail.example. We will reply within 18 hours."),
                "SoundCord",
                MessageBoxInformation | MessageBoxSetForeground | MessageBoxTopMost);
            Exit();
            return;
        }
        LoadSavedLanguage();
        _window = new MainWindow();
        _window.Activate();
    }

    private static Mutex? _singleInstanceMutex;
    private MainWindow? _window;

    /// <summary>
    /// These three flags are combined with | into the MessageBoxW style: information icon, brought
    /// to the foreground, kept above other windows.
    /// </summary>
    private const uint MessageBoxInformation = 0x00000040;
    private const uint MessageBoxSetForeground = 0x00010000;
    private const uint MessageBoxTopMost = 0x00040000;

    /// <summary>Where the chosen language is saved; MainWindow writes it.</summary>
    internal static readonly string UiJsonPath = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SoundCord", "ui.json");

    /// <summary>
    /// Reads the lang property from ui.json and applies it only when it is zh, en or auto. A
    /// missing file, unreadable JSON or a non-string value leaves L.Mode unchanged.
    /// </summary>
    private static void LoadSavedLanguage()
    {
        try
        {
            if (!File.Exists(UiJsonPath)) return;
            using var doc = JsonDocument.Parse(File.ReadAllText(UiJsonPath));
            if (doc.RootElement.TryGetProperty("lang", out var v))
            {
                var lang = v.GetString();
                if (lang is "zh" or "en" or "auto") L.Mode = lang;
            }
        }
        catch { }
    }

    [DllImport("user32.dll", EntryPoint = "MessageBoxW", CharSet = CharSet.Unicode)]
    private static extern int ShowMessage(nint owner, string text, string caption, uint type);
}
