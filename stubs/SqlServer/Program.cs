// A stand-in for SQL Server, not a product: it listens on 127.0.0.1, speaks TDS 7.4 (MS-TDS) to
// Microsoft.Data.SqlClient and hands the SQL on to MariaDB, one MariaDB connection per TDS connection.
using System.Net;
using System.Net.Sockets;
using System.Text.Json;

namespace SqlServerStandIn;

public static class Program
{
  public static async Task Main()
  {
    System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
    using var settings = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "appsettings.json")));
    var root = settings.RootElement;
    int port = int.TryParse(Environment.GetEnvironmentVariable("REF_SQL_PORT"), out var p) ? p : root.GetProperty("Port").GetInt32();
    int dbPort = int.TryParse(Environment.GetEnvironmentVariable("REF_DB_PORT"), out var d) ? d : root.GetProperty("MariaDbPort").GetInt32();
    string dbHost = root.GetProperty("MariaDbHost").GetString();

    var listener = new TcpListener(IPAddress.Loopback, port);
    listener.Start();
    Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{port}, MariaDB at {dbHost}:{dbPort}");
    int spid = 50;
    while (true)
    {
      var client = await listener.AcceptTcpClientAsync();
      var session = new TdsSession(client, dbHost, dbPort, (ushort)Interlocked.Increment(ref spid));
      _ = Task.Run(session.RunAsync);
    }
  }
}
