// Stand-in for Grafana Loki, which can't be had on this machine: a tiny HTTP listener on 127.0.0.1 that
// accepts POST /loki/api/v1/push and appends each body it receives (one line per push, after the time and the
// Authorization header if any) to a file, so the Loki sink of WELSAVAN.Core.ServiceDefaults can be seen
// working. It stores and queries nothing else. Settings (environment): LOKI_PORT (default 3100), LOKI_FILE
// (default loki-push.log).
using System.Net;
using System.Text;

var port = Environment.GetEnvironmentVariable("LOKI_PORT") ?? "3100";
var file = Path.GetFullPath(Environment.GetEnvironmentVariable("LOKI_FILE") ?? "loki-push.log");
var listener = new HttpListener();
listener.Prefixes.Add($"http://127.0.0.1:{port}/");
listener.Start();
Console.WriteLine($"Loki stand-in on http://127.0.0.1:{port}/loki/api/v1/push, writing to {file}");

while (true)
{
    var context = listener.GetContext();
    var request = context.Request;
    if (request.HttpMethod == "POST" && request.Url!.AbsolutePath == "/loki/api/v1/push")
    {
        using var reader = new StreamReader(request.InputStream, Encoding.UTF8);
        var body = reader.ReadToEnd().ReplaceLineEndings(" ");
        var auth = request.Headers["Authorization"];
        File.AppendAllText(file, $"{DateTime.UtcNow:O} {(auth is null ? "" : "Authorization: " + auth + " ")}{body}\n");
        context.Response.StatusCode = 204;
    }
    else
    {
        context.Response.StatusCode = 404;
    }
    context.Response.Close();
}
