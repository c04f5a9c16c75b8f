namespace SoundCord;

/// <summary>The SoundCord server's address: the SOUNDCORD_URL setting, else this machine's default port.</summary>
public static class ServerHost
{
    public static string BaseUrl = Environment.GetEnvironmentVariable("SOUNDCORD_URL") ?? "http://127.0.0.1:8765";
}
