// A stand-in for the BELRIRO web service, for running ElneVex where the service can't be had.
// It serves the document API that ElneVex calls on http://127.0.0.1:PORT (18181 by default) and
// keeps its documents in memory until it stops.
//
//   dotnet run --project stubs/Belriro -- [PORT]

using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;

var builder = WebApplication.CreateBuilder();
builder.WebHost.UseUrls("http://127.0.0.1:" + (args.Length > 0 ? args[0] : "18181"));
var app = builder.Build();

var documents = new ConcurrentDictionary<string, Document>();

app.MapPost("/api/documents", (Registration registration) =>
{
    if (SignatureSubject(registration.Signature) is not string subject)
        return Results.Text("Подпись не удалось декодировать как CMS.", statusCode: 400);

    var document = new Document(registration.FileName, registration.Description, registration.EmailNotificationsRecipients);
    document.Signatures.Add(new Signature(DateTime.UtcNow, subject));
    string id;
    do
        id = RandomNumberGenerator.GetString("ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789", 8);
    while (!documents.TryAdd(id, document));

    Console.WriteLine($"Документ {id} ({registration.FileName}): уведомления получателям: "
        + string.Join(" ", registration.EmailNotificationsRecipients ?? []));
    return Results.Json(new { id });
});

app.MapPost("/api/documents/{id}/hashes", (string id, Hash hash) =>
{
    if (!documents.TryGetValue(id, out var document))
        return NotFound(id);
    lock (document)
        document.Hashes.Add(hash.Sha256);
    return Results.Ok();
});

app.MapPost("/api/documents/{id}/signatures", (string id, Registration registration) =>
{
    if (!documents.TryGetValue(id, out var document))
        return NotFound(id);
    if (SignatureSubject(registration.Signature) is not string subject)
        return Results.Text("Подпись не удалось декодировать как CMS.", statusCode: 400);
    lock (document)
        document.Signatures.Add(new Signature(DateTime.UtcNow, subject));
    return Results.Ok();
});

app.MapGet("/api/documents/{id}", (string id) =>
{
    if (!documents.TryGetValue(id, out var document))
        return NotFound(id);
    lock (document)
        return Results.Json(new
        {
            id,
            signatures = document.Signatures.Select(s => new { storedAt = s.StoredAt, subject = s.Subject }).ToArray(),
        });
});

app.Run();

static IResult NotFound(string id) => Results.Text($"Документ \"{id}\" не найден.", statusCode: 404);

static string? SignatureSubject(string? signatureBase64)
{
    try
    {
        var cms = new SignedCms();
        cms.Decode(Convert.FromBase64String(signatureBase64 ?? ""));
        return cms.SignerInfos[0].Certificate?.Subject;
    }
    catch (Exception exception) when (exception is FormatException or CryptographicException or ArgumentException or InvalidOperationException)
    {
        return null;
    }
}

record Registration(string? FileName, string? Description, string? Signature, string[]? EmailNotificationsRecipients);
record Hash(string? Sha256);
record Signature(DateTime StoredAt, string Subject);
record Document(string? FileName, string? Description, string[]? EmailNotificationsRecipients)
{
    public List<Signature> Signatures { get; } = [];
    public List<string?> Hashes { get; } = [];
}
