// Stand-in for the game's servers (the validation server and the game server): not the real servers.
// It answers the game's requests from memory; tournaments, clubs and rules come from tournaments.json beside it.
//   dotnet run --project stubs/Server -- --port 8088 --https-port 443
// Settings (argument, else environment variable, else default):
//   --port / SUG_SERVER_PORT (8088)              game server, plain HTTP on localhost
//   --https-port / SUG_SERVER_HTTPS_PORT (443)   validation server, HTTPS with a self-signed certificate made at start
//   --path / SUG_SERVER_PATH (sug)               path prefix of the game server, sent in the status answer
//   --client-version / SUG_SERVER_CLIENT_VERSION (1)   version.ios/android in the status answer (the game refuses > 1)
//   --data / SUG_SERVER_DATA (tournaments.json beside the program)
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using System.Text.RegularExpressions;
using StandIn.Server;

string Setting(string name, string env, string fallback)
{
    int i = Array.IndexOf(args, "--" + name);
    if (i >= 0 && i + 1 < args.Length)
        return args[i + 1];
    return Environment.GetEnvironmentVariable(env) ?? fallback;
}

int port = int.Parse(Setting("port", "SUG_SERVER_PORT", "8088"));
int httpsPort = int.Parse(Setting("https-port", "SUG_SERVER_HTTPS_PORT", "443"));
string basePath = Setting("path", "SUG_SERVER_PATH", "sug").Trim('/');
int clientVersion = int.Parse(Setting("client-version", "SUG_SERVER_CLIENT_VERSION", "1"));
string dataFile = Setting("data", "SUG_SERVER_DATA", Path.Combine(AppContext.BaseDirectory, "tournaments.json"));

var game = new Game(File.ReadAllText(dataFile));
var builder = WebApplication.CreateBuilder(new WebApplicationOptions());
builder.Logging.ClearProviders();
builder.WebHost.ConfigureKestrel(kestrel =>
{
    kestrel.ListenLocalhost(port);
    kestrel.ListenLocalhost(httpsPort, listen => listen.UseHttps(MakeCertificate()));
});
var app = builder.Build();
var secrets = new Regex("((?:password|psk|fb_token)=)[^&]*");

app.Run(async context =>
{
    var request = context.Request;
    var form = request.HasFormContentType ? await request.ReadFormAsync() : null;
    string Param(string key)
    {
        var value = request.Query[key];
        if (value.Count == 0 && form != null)
            value = form[key];
        return value.Count == 0 ? null : value[value.Count - 1];
    }

    string path = request.Path.Value ?? "/";
    Reply reply;
    if (context.Connection.LocalPort == httpsPort)
        reply = path == "/status7.json" || path == "/status-dev2.json" ? new Reply(200, JsonSerializer.Serialize(Status(), Game.Output)) : new Reply(404, null);
    else if (basePath.Length == 0 || path.StartsWith("/" + basePath + "/"))
        reply = game.Handle(path.Substring(basePath.Length + 1).Trim('/'), Param);
    else
        reply = new Reply(404, null);

    string formText = form == null ? string.Empty : " " + string.Join("&", form.Select(f => f.Key + "=" + (f.Value.ToString().Length > 40 ? "<" + f.Value.ToString().Length + " chars>" : f.Value)));
    Console.WriteLine("{0:HH:mm:ss.fff} {1} {2}://{3}{4}{5}{6} -> {7}", DateTime.Now, request.Method, request.Scheme, request.Host,
        path, secrets.Replace(request.QueryString.Value ?? string.Empty, "$1***"), secrets.Replace(formText, "$1***"), reply.Status);

    context.Response.StatusCode = reply.Status;
    if (reply.Bytes != null)
    {
        context.Response.ContentType = "image/png";
        await context.Response.Body.WriteAsync(reply.Bytes);
    }
    else if (reply.Json != null)
    {
        context.Response.ContentType = "application/json";
        await context.Response.WriteAsync(reply.Json);
    }
});

Console.WriteLine("Stand-in validation server on https://localhost:{0} (validation.server.example), game server on http://localhost:{1}/{2}", httpsPort, port, basePath);
app.Run();

// The status answer (ValidationResponse): the version gate, where the game server is, and the map tiles.
object Status()
{
    int running = game.RunningTournamentId();
    return new
    {
        sug = "stand-in",
        version = new { ios = clientVersion, android = clientVersion },
        server = new { fullprefix = string.Format("http://localhost:{0}/{1}", port, basePath), protocol = "http", host = "localhost", port, path = basePath },
        tiles = new { url = "https://b.tiles.mapbox.com", account = "standin", mapId = "streets", accessToken = "none", version = "v4", encoding = "png32" },
        running = running > 0,
        over = game.AllTournamentsOver(),
        current = new { tournament = running }
    };
}

static X509Certificate2 MakeCertificate()
{
    using var rsa = RSA.Create(2048);
    var request = new CertificateRequest("CN=validation.server.example", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
    var names = new SubjectAlternativeNameBuilder();
    names.AddDnsName("validation.server.example");
    names.AddDnsName("localhost");
    names.AddIpAddress(IPAddress.Loopback);
    request.CertificateExtensions.Add(names.Build());
    request.CertificateExtensions.Add(new X509BasicConstraintsExtension(false, false, 0, false));
    request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
    using var certificate = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1));
    return X509CertificateLoader.LoadPkcs12(certificate.Export(X509ContentType.Pfx), null);
}
