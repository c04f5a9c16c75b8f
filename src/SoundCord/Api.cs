/*
 * Thin HTTP client for a server. It fetches status, device and client lists as JSON, changes the
 * device, kicks clients and fetches QR images. Every call goes through one shared HttpClient to
 * ServerHost.BaseUrl and swallows failures. Network errors, timeouts and bad JSON come back as
 * null, false, an error string or nothing, so callers must treat those results as the server being
 * unavailable.
 */
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace SoundCord;

/// <summary>
/// Status from /info. JsonPropertyName maps the server's short snake-case keys, such as mic_bytes
/// and sr, onto these properties.
/// </summary>
public sealed class InfoDto
{
    [JsonPropertyName("device")] public string Device { get; set; } = "";
    [JsonPropertyName("clients")] public int Clients { get; set; }
    [JsonPropertyName("frames")] public long Frames { get; set; }
    [JsonPropertyName("mic_bytes")] public long MicBytes { get; set; }
    [JsonPropertyName("sr")] public int Sr { get; set; }
    [JsonPropertyName("ch")] public int Ch { get; set; }
    [JsonPropertyName("mic_output")] public string MicOut { get; set; } = "";
}

public sealed class DeviceDto
{
    [JsonPropertyName("index")] public int Index { get; set; }
    [JsonPropertyName("name")] public string Name { get; set; } = "";
    [JsonPropertyName("host")] public string Host { get; set; } = "";
    [JsonPropertyName("in")] public int In { get; set; }
    [JsonPropertyName("out")] public int Out { get; set; }
}
public sealed class DevicesDto
{
    [JsonPropertyName("devices")] public List<DeviceDto> Devices { get; set; } = new();
}

public sealed class ClientDto
{
    [JsonPropertyName("peer")] public string Peer { get; set; } = "";
    [JsonPropertyName("alive")] public bool Alive { get; set; }
}
public sealed class ClientsDto
{
    [JsonPropertyName("clients")] public List<ClientDto> Clients { get; set; } = new();
    [JsonPropertyName("count")] public int Count { get; set; }
}

public static class Api
{
    /// <summary>
    /// Shared by all requests. The 4-second timeout makes a stalled server end as a caught
    /// exception rather than an await that never finishes.
    /// </summary>
    private static readonly HttpClient Http = new() { Timeout = TimeSpan.FromSeconds(4) };
    private static readonly JsonSerializerOptions Opt = new() { PropertyNameCaseInsensitive = true };
    public static async Task<InfoDto?> GetInfoAsync()
    {
        try { return JsonSerializer.Deserialize<InfoDto>(await Http.GetStringAsync(ServerHost.BaseUrl + "/info"), Opt); } catch { return null; }
    }
    public static async Task<DevicesDto?> GetDevicesAsync()
    {
        try { return JsonSerializer.Deserialize<DevicesDto>(await Http.GetStringAsync(ServerHost.BaseUrl + "/api/devices"), Opt); } catch { return null; }
    }
    public static async Task<ClientsDto?> GetClientsAsync()
    {
        try { return JsonSerializer.Deserialize<ClientsDto>(await Http.GetStringAsync(ServerHost.BaseUrl + "/admin/api/clients"), Opt); } catch { return null; }
    }
    /// <summary>
    /// Returns true only when the reply is a JSON object whose ok property is the boolean true. A
    /// missing ok, a non-boolean ok or a reply that is not an object all end as false through the
    /// catch.
    /// </summary>
    public static async Task<bool> SetDeviceAsync(string name)
    {
        try
        {
            // Escaping keeps device names with spaces or symbols intact, e.g. Mic 1 is sent as
            // Mic%201.
            var r = await Http.GetStringAsync(ServerHost.BaseUrl + "/admin/api/set-device?name=" + Uri.EscapeDataString(name));
            using var j = JsonDocument.Parse(r);
            return j.RootElement.TryGetProperty("ok", out var ok) && ok.GetBoolean();
        }
        catch { return false; }
    }
    /// <summary>
    /// The reply is ignored and failures are swallowed, so the caller cannot tell whether the kick
    /// took effect.
    /// </summary>
    public static async Task KickAsync(string peer)
    {
        try { await Http.GetStringAsync(ServerHost.BaseUrl + "/admin/api/kick?peer=" + Uri.EscapeDataString(peer)); } catch { }
    }
    /// <summary>
    /// Exactly one side of the tuple is set: the image bytes on success, or the exception message
    /// on failure.
    /// </summary>
    public static async Task<(byte[]? bytes, string? err)> GetQrAsync(string url)
    {
        try
        {
            var b = await Http.GetByteArrayAsync(ServerHost.BaseUrl + "/admin/qr?u=" + Uri.EscapeDataString(url));
            return (b, null);
        }
        catch (Exception ex) { return (null, ex.Message); }
    }
}
