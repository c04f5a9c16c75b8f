// Stands in for the SoundCord audio server, which is not part of this project: it serves what
// src/SoundCord/Api.cs calls and computes every answer from its own state. The audio device is
// simulated: the devices come from devices.json, and listeners hear silence.
using System.Collections.Concurrent;
using System.Text.Json;
using QRCoder;

StandInServer.Create(args).Run();

public record Device(string Name, string Host, int In, int Out);

public static class StandInServer
{
    private const int SampleRate = 48000, ChunkFrames = SampleRate / 50;

    public static readonly List<Device> Devices = JsonSerializer.Deserialize<List<Device>>(
        File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "devices.json")), JsonSerializerOptions.Web)!;

    public static WebApplication Create(string[] args)
    {
        var device = Devices.First(d => d.In > 0);
        var micOutput = Devices.First(d => d.Out > 0);
        // Each listener's peer, with what cancels its stream: its leaving or a kick.
        var listeners = new ConcurrentDictionary<string, CancellationTokenSource>();
        long frames = 0, micBytes = 0;
        int Channels() => Math.Min(device.In, 2);

        var app = WebApplication.Create(args);
        app.MapGet("/stream", async (HttpContext http) =>
        {
            var peer = $"{http.Connection.RemoteIpAddress}:{http.Connection.RemotePort}";
            var open = CancellationTokenSource.CreateLinkedTokenSource(http.RequestAborted);
            listeners[peer] = open;
            try
            {
                while (true)
                {
                    await http.Response.Body.WriteAsync(new byte[ChunkFrames * Channels() * 2], open.Token);
                    Interlocked.Add(ref frames, ChunkFrames);
                    await Task.Delay(20, open.Token);
                }
            }
            catch (OperationCanceledException) { }
            finally
            {
                listeners.TryRemove(peer, out _);
                http.Abort();
            }
        });
        app.MapPost("/mic", async (HttpRequest request) =>
        {
            var buffer = new byte[4096];
            for (int n; (n = await request.Body.ReadAsync(buffer)) > 0;) Interlocked.Add(ref micBytes, n);
            return Results.Json(new { ok = true });
        });
        app.MapGet("/info", () => new
        {
            device = device.Name, clients = listeners.Count, frames = Interlocked.Read(ref frames),
            mic_bytes = Interlocked.Read(ref micBytes), sr = SampleRate, ch = Channels(), mic_output = micOutput.Name,
        });
        app.MapGet("/api/devices", () => new { devices = Devices.Select((d, index) => new { index, d.Name, d.Host, d.In, d.Out }) });
        app.MapGet("/admin/api/clients", () =>
        {
            var clients = listeners.Select(l => new { peer = l.Key, alive = !l.Value.IsCancellationRequested }).ToList();
            return new { clients, count = clients.Count };
        });
        app.MapGet("/admin/api/set-device", (string name) =>
        {
            var found = Devices.FirstOrDefault(d => d.Name == name && d.In > 0);
            if (found is null) return Results.Json(new { ok = false, error = $"no input device named {name}" });
            device = found;
            return Results.Json(new { ok = true });
        });
        app.MapGet("/admin/api/kick", (string peer) =>
        {
            if (!listeners.TryGetValue(peer, out var open)) return Results.Json(new { ok = false, error = $"no listener {peer}" });
            open.Cancel();
            return Results.Json(new { ok = true });
        });
        app.MapGet("/admin/qr", (string? u) => string.IsNullOrEmpty(u)
            ? Results.BadRequest(new { error = "u is empty" })
            : Results.File(new PngByteQRCode(QRCodeGenerator.GenerateQrCode(u, QRCodeGenerator.ECCLevel.M)).GetGraphic(8), "image/png"));
        return app;
    }
}
