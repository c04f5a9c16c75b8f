using System.Net;
using System.Net.Sockets;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Xunit;

namespace SoundCord.Tests;

/// <summary>The window's jobs, run through Api against the server stand-in, a fresh one for each test.</summary>
public sealed class ApiTests : IAsyncLifetime
{
    private static readonly List<Device> Devices = StandInServer.Devices;
    private WebApplication _server = null!;

    public async Task InitializeAsync()
    {
        // Port 0 lets the system pick any free port.
        _server = StandInServer.Create(new[] { "--urls", "http://127.0.0.1:0" });
        await _server.StartAsync();
        // After StartAsync the bound address holds the real port the system chose.
        ServerHost.BaseUrl = _server.Urls.Single();
    }

    public async Task DisposeAsync() => await _server.DisposeAsync();

    [Fact]
    public async Task StatusAndDevicesShowTheServersState()
    {
        var devices = (await Api.GetDevicesAsync())!.Devices;
        Assert.Equal(Devices.Select((d, i) => (i, d.Name, d.Host, d.In, d.Out)),
            devices.Select(d => (d.Index, d.Name, d.Host, d.In, d.Out)));
        var info = (await Api.GetInfoAsync())!;
        var input = Devices.First(d => d.In > 0);
        // A fresh server has no listeners, uses the first input device, and caps channels at two.
        Assert.Equal((input.Name, 0, 48000, Math.Min(input.In, 2), Devices.First(d => d.Out > 0).Name),
            (info.Device, info.Clients, info.Sr, info.Ch, info.MicOut));
    }

    [Fact]
    public async Task SetDeviceSwitchesOnlyToAnInputDevice()
    {
        // The name travels as a query parameter, so this checks that it reaches the server whole.
        var input = Devices.Last(d => d.In > 0); // its name holds a space and an &
        Assert.True(await Api.SetDeviceAsync(input.Name));
        Assert.Equal(input.Name, (await Api.GetInfoAsync())!.Device);
        Assert.False(await Api.SetDeviceAsync(Devices.First(d => d.In == 0).Name));
        // A refused switch must leave the earlier device in place.
        Assert.Equal(input.Name, (await Api.GetInfoAsync())!.Device);
    }

    [Fact]
    public async Task KickClosesAListenersStream()
    {
        // IPv4 is forced so the local endpoint text matches the server's peer text, which it
        // builds from the remote address and port.
        using var tcp = new TcpClient(AddressFamily.InterNetwork);
        await tcp.ConnectAsync(IPAddress.Loopback, new Uri(ServerHost.BaseUrl).Port);
        var stream = tcp.GetStream();
        await stream.WriteAsync(Encoding.ASCII.GetBytes("GET /stream HTTP/1.1\r\nHost: localhost\r\n\r\n"));
        var buffer = new byte[65536];
        // The first bytes prove the server's handler has run and registered this connection as a
        // listener.
        Assert.True(await stream.ReadAsync(buffer) > 0);
        var peer = tcp.Client.LocalEndPoint!.ToString()!;
        var clients = (await Api.GetClientsAsync())!;
        Assert.Equal((peer, true, 1), (Assert.Single(clients.Clients).Peer, clients.Clients[0].Alive, clients.Count));

        await Api.KickAsync(peer);
        using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(5));
        // The read loop ends when the kicked stream closes; if it stays open for five seconds, the
        // cancelled read throws and fails the test.
        try { while (await stream.ReadAsync(buffer, timeout.Token) > 0) { } } catch (IOException) { }
        // A kicked listener may still be listed briefly, but never as alive.
        Assert.DoesNotContain((await Api.GetClientsAsync())!.Clients, c => c.Peer == peer && c.Alive);
        Assert.True((await Api.GetInfoAsync())!.Frames > 0);
    }

    [Fact]
    public async Task QrCodeIsAPngOrTheError()
    {
        var (png, err) = await Api.GetQrAsync(ServerHost.BaseUrl);
        Assert.Null(err);
        // The first four bytes of the PNG file signature.
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png![..4]);
        // The server refuses an empty address, which Api must turn into null bytes and an error
        // text.
        var (none, why) = await Api.GetQrAsync("");
        Assert.Null(none);
        Assert.False(string.IsNullOrEmpty(why));
    }

    [Fact]
    public async Task UnreachableServerGivesNullFalseAndAnError()
    {
        // Binding to port 0 and stopping again yields a port on which nothing listens, so every
        // request is refused.
        var closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        ServerHost.BaseUrl = $"http://127.0.0.1:{((IPEndPoint)closed.LocalEndpoint).Port}";
        closed.Stop();
        Assert.Null(await Api.GetInfoAsync());
        Assert.False(await Api.SetDeviceAsync(Devices[0].Name));
        Assert.NotNull((await Api.GetQrAsync("x")).err);
    }
}
