// A stand-in for NCALayer, the local signing service, for running ElneVex where NCALayer and its
// key stores can't be had. It listens on wss://127.0.0.1:13579 with a self-signed certificate,
// reports the token types given on its command line as connected, and makes real CMS signatures
// with a key and certificate that it makes at start.
//
//   dotnet run --project stubs/NCALayer -- [--subject "CN=..., C=KZ"] [TOKEN_TYPE ...]

using System.Net;
using System.Net.WebSockets;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

var subject = "CN=ТЕСТОВ ТЕСТ, C=KZ";
var tokenTypes = new List<string>();
for (var i = 0; i < args.Length; i++)
{
    if (args[i] == "--subject" && i + 1 < args.Length)
        subject = args[++i];
    else
        tokenTypes.Add(args[i]);
}

X509Certificate2 MakeCertificate(string name)
{
    using var key = RSA.Create(2048);
    var request = new CertificateRequest(name, key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
    using var certificate = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1));
    return X509CertificateLoader.LoadPkcs12(certificate.Export(X509ContentType.Pkcs12), null);
}

var signer = MakeCertificate(subject);

var builder = WebApplication.CreateBuilder();
builder.WebHost.ConfigureKestrel(kestrel =>
    kestrel.Listen(IPAddress.Loopback, 13579, listen => listen.UseHttps(MakeCertificate("CN=127.0.0.1"))));
var app = builder.Build();
app.UseWebSockets();

app.Run(async context =>
{
    if (!context.WebSockets.IsWebSocketRequest)
    {
        context.Response.StatusCode = 400;
        return;
    }
    using var socket = await context.WebSockets.AcceptWebSocketAsync();
    await Send(socket, new JsonObject { ["result"] = new JsonObject { ["version"] = "stand-in" } });

    var buffer = new byte[64 * 1024];
    while (socket.State == WebSocketState.Open)
    {
        using var message = new MemoryStream();
        WebSocketReceiveResult received;
        do
        {
            received = await socket.ReceiveAsync(buffer, CancellationToken.None);
            message.Write(buffer, 0, received.Count);
        } while (!received.EndOfMessage);

        if (received.MessageType == WebSocketMessageType.Close)
        {
            await socket.CloseAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None);
            break;
        }
        await Send(socket, Answer(Encoding.UTF8.GetString(message.ToArray())));
    }
});

app.Run();

JsonObject Answer(string text)
{
    try
    {
        var request = JsonNode.Parse(text)!;
        var method = (string?)request["method"];
        if (method == "getActiveTokens")
            return new JsonObject { ["code"] = "200", ["responseObject"] = new JsonArray(tokenTypes.Select(t => (JsonNode?)t).ToArray()) };
        if (method != "createCMSSignatureFromBase64")
            return Error($"Неизвестный метод \"{method}\".");

        var arguments = request["args"]!.AsArray();
        var storageType = (string?)arguments[0];
        if (storageType != "PKCS12" && !tokenTypes.Contains(storageType!))
            return Error($"Хранилище \"{storageType}\" не подключено.");

        byte[] data;
        try
        {
            data = Convert.FromBase64String((string)arguments[2]!);
        }
        catch (FormatException)
        {
            return Error("Данные для подписи не в формате base64.");
        }

        var attached = arguments.Count > 3 && (bool)arguments[3]!;
        var cms = new SignedCms(new ContentInfo(data), detached: !attached);
        // This stub signs at once with the key that it made at start. It ignores the key type in
        // arguments[1] and asks for no key store or password, whereas NCALayer has the user pick
        // the key and enter its password before it signs.
        cms.ComputeSignature(new CmsSigner(signer) { IncludeOption = X509IncludeOption.EndCertOnly });
        return new JsonObject { ["code"] = "200", ["responseObject"] = Convert.ToBase64String(cms.Encode()) };
    }
    catch (Exception exception)
    {
        return Error(exception.Message);
    }
}

static JsonObject Error(string message) => new() { ["code"] = "500", ["message"] = message };

static Task Send(WebSocket socket, JsonObject message) =>
    socket.SendAsync(Encoding.UTF8.GetBytes(message.ToJsonString()), WebSocketMessageType.Text, true, CancellationToken.None);
