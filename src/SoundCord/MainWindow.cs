/*
 * Builds the one window in code, then keeps it current by polling the server every two seconds
 * through Api. The device list is loaded only at start and after a language change, while status
 * and listeners are refreshed on every tick and after each action. Lists are rebuilt from scratch
 * on every fill, so Fill and Chosen keep the user's choice by the server's name for the row
 * instead of by position. Changing the language rewrites every text, saves the choice to
 * App.UiJsonPath, and refills both lists, whose row texts are built in the language at fill time.
 */
using System.IO;
using System.Text.Json;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media.Imaging;

namespace SoundCord;

/// <summary>
/// The program's one screen, built in code: the server's status, its capture device, its listeners,
/// the QR code of the address listeners open, and the language.
/// </summary>
public sealed class MainWindow : Window
{
    /// <summary>
    /// Same order as the combo box items added in the constructor, so an index into one is an index
    /// into the other.
    /// </summary>
    private static readonly string[] Modes = { "auto", "zh", "en" };

    private readonly TextBlock _statusHeader = Header(), _deviceHeader = Header(), _clientHeader = Header(),
        _qrHeader = Header(), _langHeader = Header();
    private readonly TextBlock _status = new(), _deviceResult = new(), _qrError = new();
    private readonly ListView _devices = new() { MaxHeight = 200 }, _clients = new() { MaxHeight = 160 };
    private readonly Button _setDevice = new(), _kick = new(), _showQr = new();
    /// <summary>
    /// Starts at the server's address but can be edited, so the QR code can carry a different
    /// address than the one this window polls.
    /// </summary>
    private readonly TextBox _url = new() { Text = ServerHost.BaseUrl };
    private readonly Image _qr = new() { Width = 240, Height = 240 };
    /// <summary>
    /// Kept as a field because ApplyTexts must rewrite its text; the other two items name their
    /// languages and never change.
    /// </summary>
    private readonly ComboBoxItem _auto = new();
    private readonly ComboBox _lang = new();
    private readonly DispatcherTimer _timer = new() { Interval = TimeSpan.FromSeconds(2) };

    public MainWindow()
    {
        Title = "SoundCord";
        _lang.Items.Add(_auto);
        _lang.Items.Add(new ComboBoxItem { Content = "中文" });
        _lang.Items.Add(new ComboBoxItem { Content = "English" });
        // Array.IndexOf gives -1 for a mode not in Modes, which leaves nothing chosen. This runs
        // before the handler is attached so the first selection does not write the settings file.
        _lang.SelectedIndex = Array.IndexOf(Modes, L.Mode);
        _lang.SelectionChanged += ChangeLanguage;
        _setDevice.Click += SetDevice;
        _kick.Click += Kick;
        _showQr.Click += ShowQr;
        var panel = new StackPanel { Spacing = 8, Padding = new Thickness(16) };
        foreach (var part in new UIElement[]
        {
            _statusHeader, _status,
            _deviceHeader, _devices, _setDevice, _deviceResult,
            _clientHeader, _clients, _kick,
            _qrHeader, _url, _showQr, _qrError, _qr,
            _langHeader, _lang,
        })
            panel.Children.Add(part);
        // The ScrollViewer lets the tall stack scroll when the window is shorter than its
        // contents.
        Content = new ScrollViewer { Content = panel };
        ApplyTexts();
        // Each tick reloads status and listeners but never the devices; overlapping refreshes are
        // not prevented.
        _timer.Tick += async (_, _) => await RefreshAsync();
        _timer.Start();
        // Both loads run without being awaited, so the window shows before the first answers
        // arrive.
        _ = LoadDevicesAsync();
        _ = RefreshAsync();
    }

    private static TextBlock Header() => new() { FontSize = 18, Margin = new Thickness(0, 12, 0, 0) };

    private void ApplyTexts()
    {
        _statusHeader.Text = L.T("状态", "Status");
        _deviceHeader.Text = L.T("采集设备", "Capture device");
        _setDevice.Content = L.T("使用所选设备", "Use the chosen device");
        _kick.Content = L.T("踢出所选听众", "Kick the chosen listener");
        _qrHeader.Text = L.T("二维码", "QR code");
        _url.Header = L.T("听众打开的地址", "The address listeners open");
        _showQr.Content = L.T("显示二维码", "Show QR code");
        _langHeader.Text = L.T("语言", "Language");
        _auto.Content = L.T("自动", "Auto");
    }

    /// <summary>Shows the server's status and its listeners; null from the server means it cannot be reached.</summary>
    private async Task RefreshAsync()
    {
        var info = await Api.GetInfoAsync();
        // A null info means the request failed; the status then names the address that was tried.
        _status.Text = info is null
            ? L.F("无法连接服务器 {0}", "Cannot reach the server at {0}", ServerHost.BaseUrl)
            : L.F("设备：{0}\n听众：{1}\n帧数：{2}\n麦克风字节：{3}\n采样率：{4} Hz，{5} 声道\n麦克风输出：{6}",
                "Device: {0}\nListeners: {1}\nFrames: {2}\nMic bytes: {3}\nSample rate: {4} Hz, {5} channels\nMic output: {6}",
                info.Device, info.Clients, info.Frames, info.MicBytes, info.Sr, info.Ch, info.MicOut);
        var clients = await Api.GetClientsAsync();
        // A failed clients request counts as zero listeners and an empty list rather than leaving
        // the old rows.
        _clientHeader.Text = L.F("听众（{0}）", "Listeners ({0})", clients?.Count ?? 0);
        Fill(_clients, (clients?.Clients ?? new()).Select(c =>
            (c.Peer, L.F("{0}（{1}）", "{0} ({1})", c.Peer, c.Alive ? L.T("在线", "alive") : L.T("已断开", "gone")))));
    }

    private async Task LoadDevicesAsync()
    {
        var devices = await Api.GetDevicesAsync();
        Fill(_devices, (devices?.Devices ?? new()).Select(d =>
            (d.Name, L.F("{0}（{1}，输入 {2} / 输出 {3} 声道）", "{0} ({1}, {2} in / {3} out channels)", d.Name, d.Host, d.In, d.Out))));
    }

    /// <summary>Lists the rows, each keyed by the name the server knows it by, and keeps the chosen row chosen.</summary>
    private static void Fill(ListView list, IEnumerable<(string Key, string Text)> rows)
    {
        // Read before clearing, because clearing the items drops the selection.
        var kept = Chosen(list);
        list.Items.Clear();
        foreach (var (key, text) in rows)
        {
            list.Items.Add(new ListViewItem { Content = text, Tag = key });
            // Every row whose key matches sets the selection, so with duplicate keys the last one
            // stays chosen; e.g. a chosen peer that moved to the third row gets index 2.
            if (key == kept) list.SelectedIndex = list.Items.Count - 1;
        }
    }

    /// <summary>
    /// Null when nothing is chosen or the tag is not a string.
    /// </summary>
    private static string? Chosen(ListView list) => (list.SelectedItem as ListViewItem)?.Tag as string;

    private async void SetDevice(object sender, RoutedEventArgs e)
    {
        // Without a chosen device the click does nothing.
        if (Chosen(_devices) is not { } name) return;
        _deviceResult.Text = await Api.SetDeviceAsync(name)
            ? L.F("已切换到 {0}", "Switched to {0}", name)
            : L.F("无法切换到 {0}", "Could not switch to {0}", name);
        // Refreshes at once so the status shows the new device without waiting for the timer.
        await RefreshAsync();
    }

    private async void Kick(object sender, RoutedEventArgs e)
    {
        if (Chosen(_clients) is not { } peer) return;
        // The result is ignored; the refresh shows whether the listener left or is marked gone.
        await Api.KickAsync(peer);
        await RefreshAsync();
    }

    private async void ShowQr(object sender, RoutedEventArgs e)
    {
        var (bytes, err) = await Api.GetQrAsync(_url.Text);
        // Cleared on success so an old error does not stay beside a new code.
        _qrError.Text = err is null ? "" : L.F("无法生成二维码：{0}", "Could not make the QR code: {0}", err);
        // On failure the old image is removed too, so a stale code is never shown for a new
        // address.
        if (bytes is null) { _qr.Source = null; return; }
        var image = new BitmapImage();
        using var stream = new MemoryStream(bytes);
        // The stream is disposed at the end of the method, after the image has finished reading
        // it.
        await image.SetSourceAsync(stream.AsRandomAccessStream());
        _qr.Source = image;
    }

    /// <summary>Sets the language, saves it where App reads it at start, and shows the window in it.</summary>
    private void ChangeLanguage(object sender, SelectionChangedEventArgs e)
    {
        L.Mode = Modes[_lang.SelectedIndex];
        // Creates the folder first, since writing a file into a missing folder throws.
        Directory.CreateDirectory(Path.GetDirectoryName(App.UiJsonPath)!);
        File.WriteAllText(App.UiJsonPath, JsonSerializer.Serialize(new { lang = L.Mode }));
        ApplyTexts();
        // Lists are refilled because their row texts were built in the old language.
        _ = LoadDevicesAsync();
        _ = RefreshAsync();
    }
}
