// A stand-in for SQL Server, not a product: one TDS connection (MS-TDS 7.4, no encryption) and the
// MariaDB connection it hands its SQL to. PRELOGIN, LOGIN7, SQL batches, RPC (procedures by name,
// sp_executesql), transaction manager requests, attention and the reset-connection flag.
using System.Net.Sockets;
using System.Numerics;
using System.Text;
using MySqlConnector;

namespace SqlServerStandIn;

public sealed class TdsSession : IRewriteContext
{
  const byte Done = 0xFD, DoneInProc = 0xFF, DoneProc = 0xFE;
  readonly TcpClient _client;
  readonly NetworkStream _stream;
  readonly TdsWriter _w;
  readonly string _dbHost;
  readonly int _dbPort;
  MySqlConnection _conn;
  string _loginDb;
  bool _inTx;
  long _tx;
  readonly List<string> _txLocks = new();

  public string Database { get; private set; }
  public object ScopeIdentity { get; private set; }
  public long RowCount { get; private set; }

  public TdsSession(TcpClient client, string dbHost, int dbPort, ushort spid)
  {
    _client = client;
    _stream = client.GetStream();
    _dbHost = dbHost;
    _dbPort = dbPort;
    _w = new TdsWriter { Spid = spid };
  }

  public async Task RunAsync()
  {
    try
    {
      while (true)
      {
        var (type, status, data) = await ReadMessageAsync();
        if (data == null) break;
        try
        {
          if ((status & 0x18) != 0 && _conn != null) await ResetAsync((status & 0x08) != 0);
          switch (type)
          {
            case 0x12: PreLogin(); await _w.FlushAsync(_stream); continue;
            case 0x10:
              int packetSize = await LoginAsync(data);
              await _w.FlushAsync(_stream);
              if (packetSize == 0) return;
              _w.PacketSize = packetSize;
              continue;
            case 0x01: await RunSqlAsync(Encoding.Unicode.GetString(data, SkipHeaders(data), data.Length - SkipHeaders(data)), null, Done); break;
            case 0x03: await RpcAsync(data); break;
            case 0x0E: await TransactionAsync(data); break;
            case 0x06: _w.Done(Done, TdsWriter.DoneAttn, 0); break;
            // Bulk load (type 7) and every other type not listed get error 50000 here, although
            // SQL Server accepts bulk load.
            default: _w.Error(50000, 1, 16, $"TDS packet type {type} is not supported by the stand-in"); break;
          }
        }
        catch (Exception e) when (e is not (IOException or SocketException or EndOfStreamException))
        {
          _w.Error(50000, 1, 16, e.Message);
          _w.Done(Done, TdsWriter.DoneError, 0);
        }
        _w.Final();
        await _w.FlushAsync(_stream);
      }
    }
    catch (Exception e) when (e is IOException or SocketException or EndOfStreamException) { }
    catch (Exception e) { Console.Error.WriteLine(e); }
    finally
    {
      if (_conn != null) await _conn.DisposeAsync();
      _client.Dispose();
    }
  }

  async Task<(byte, byte, byte[])> ReadMessageAsync()
  {
    var payload = new MemoryStream();
    var header = new byte[8];
    byte type = 0, status = 0, first = 0;
    do
    {
      try { await _stream.ReadExactlyAsync(header); } catch (EndOfStreamException) { return (0, 0, null); }
      if (payload.Length == 0) { type = header[0]; first = header[1]; }
      status = header[1];
      var body = new byte[((header[2] << 8) | header[3]) - 8];
      await _stream.ReadExactlyAsync(body);
      payload.Write(body);
    } while ((status & 0x01) == 0);
    return (type, first, payload.ToArray());
  }

  static int SkipHeaders(byte[] d)
  {
    if (d.Length < 4) return 0;
    int total = BitConverter.ToInt32(d, 0);
    return total >= 4 && total <= d.Length ? total : 0;
  }

  void PreLogin()
  {
    // VERSION, ENCRYPTION (NOT_SUP), INSTOPT (matches any instance), MARS off; then the terminator.
    byte[][] options = { new byte[] { 16, 0, 0x10, 0x00, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[] { 0 } };
    byte[] tokens = { 0, 1, 2, 4 };
    int offset = options.Length * 5 + 1;
    for (int i = 0; i < options.Length; i++)
    {
      _w.Byte(tokens[i]); _w.Byte((byte)(offset >> 8)); _w.Byte((byte)offset); _w.Byte(0); _w.Byte((byte)options[i].Length);
      offset += options[i].Length;
    }
    _w.Byte(0xFF);
    foreach (var o in options) _w.Bytes(o);
  }

  /// <summary>Answers LOGIN7; the packet size agreed on, or 0 when the login failed.</summary>
  async Task<int> LoginAsync(byte[] d)
  {
    string Field(int at) => Encoding.Unicode.GetString(d, BitConverter.ToUInt16(d, at), BitConverter.ToUInt16(d, at + 2) * 2);
    int packetSize = Math.Clamp(BitConverter.ToInt32(d, 8), 512, 32767);
    string user = Field(40), db = Field(68);
    // LOGIN7 password: each byte had its nibbles swapped and was XORed with 0xA5.
    var pwd = new byte[BitConverter.ToUInt16(d, 46) * 2];
    for (int i = 0; i < pwd.Length; i++)
    {
      int b = d[BitConverter.ToUInt16(d, 44) + i] ^ 0xA5;
      pwd[i] = (byte)(((b & 0x0F) << 4) | (b >> 4));
    }
    _loginDb = Database = string.IsNullOrEmpty(db) ? "REF" : db;
    var csb = new MySqlConnectionStringBuilder
    {
      Server = _dbHost, Port = (uint)_dbPort, UserID = user, Password = Encoding.Unicode.GetString(pwd), Database = Database,
      AllowUserVariables = true, GuidFormat = MySqlGuidFormat.None, ConvertZeroDateTime = true, Pooling = false,
      SslMode = MySqlSslMode.None, UseAffectedRows = false, DefaultCommandTimeout = 0, NoBackslashEscapes = true,
    };
    try
    {
      _conn = new MySqlConnection(csb.ConnectionString);
      await _conn.OpenAsync();
    }
    catch (Exception e)
    {
      // SQL Server sends the client only the generic login-failed text. Here the MariaDB reason is
      // appended to it.
      _w.Error(18456, 1, 14, $"Login failed for user '{user}'. {e.Message}");
      _w.Done(Done, TdsWriter.DoneError, 0);
      return 0;
    }
    _w.EnvChange(1, Database, "master");
    _w.EnvChange(7, TdsWriter.Collation, Array.Empty<byte>());
    _w.EnvChange(2, "us_english", "");
    _w.LoginAck();
    _w.EnvChange(4, packetSize.ToString(), "4096");
    _w.Done(Done, 0, 0, 0);
    return packetSize;
  }

  /// <summary>
  /// SQL Server's reset also clears SET options, temporary tables and other session state. Here
  /// only the transaction (rolled back when bit 0x08 is set), the app locks it holds and the
  /// current database are reset.
  /// </summary>
  async Task ResetAsync(bool rollback)
  {
    if (rollback && _inTx) { await ExecPlainAsync("ROLLBACK"); _inTx = false; }
    if (!_inTx) await ReleaseLocksAsync();
    if (!string.Equals(Database, _loginDb, StringComparison.OrdinalIgnoreCase)) { await ExecPlainAsync($"USE `{_loginDb}`"); Database = _loginDb; }
    _w.EnvChange(18, Array.Empty<byte>(), Array.Empty<byte>());
  }

  async Task ExecPlainAsync(string sql)
  {
    await using var cmd = new MySqlCommand(sql, _conn);
    await cmd.ExecuteNonQueryAsync();
  }

  async Task ReleaseLocksAsync()
  {
    foreach (var l in _txLocks) await ExecPlainAsync($"DO RELEASE_LOCK({l})");
    _txLocks.Clear();
  }

  public void AppLockTaken(string resourceLiteral, bool transactionOwned)
  {
    if (transactionOwned) _txLocks.Add(resourceLiteral);
  }

  public List<string> ProcParameters(string db, string proc)
  {
    using var cmd = new MySqlCommand("SELECT PARAMETER_NAME FROM information_schema.PARAMETERS WHERE SPECIFIC_SCHEMA = @db AND SPECIFIC_NAME = @proc "
      + "AND ROUTINE_TYPE = 'PROCEDURE' AND ORDINAL_POSITION > 0 ORDER BY ORDINAL_POSITION", _conn);
    cmd.Parameters.AddWithValue("@db", db);
    cmd.Parameters.AddWithValue("@proc", proc);
    var names = new List<string>();
    using var r = cmd.ExecuteReader();
    while (r.Read()) names.Add(r.GetString(0));
    return names;
  }

  /// <summary>Runs a batch statement by statement; stops at the first error. False on error.</summary>
  async Task<bool> RunSqlAsync(string sql, List<(string, object)> args, byte doneToken)
  {
    ScopeIdentity = null;
    bool ok = true;
    foreach (var statement in TSqlRewriter.Split(sql))
    {
      string text;
      try { text = TSqlRewriter.Rewrite(statement, this); }
      catch (Exception e)
      {
        _w.Error(50000, 1, 16, e.Message);
        _w.Done(doneToken, TdsWriter.DoneMore | TdsWriter.DoneError, 0);
        ok = false;
        break;
      }
      if (string.IsNullOrWhiteSpace(text)) continue;
      var verb = statement.FirstOrDefault(t => t.Type == T.Word)?.Text.ToUpperInvariant() ?? "";
      if (!(ok = await ExecAsync(text, args, doneToken, verb))) break;
    }
    if (!_inTx) await ReleaseLocksAsync();
    return ok;
  }

  /// <summary>Runs one MariaDB statement and writes its result sets and row count as TDS tokens.</summary>
  async Task<bool> ExecAsync(string sql, List<(string name, object value)> args, byte doneToken, string verb)
  {
    try
    {
      await using var cmd = new MySqlCommand(sql, _conn);
      foreach (var (name, value) in args ?? new()) cmd.Parameters.AddWithValue(name, value ?? DBNull.Value);
      bool hadResult = false;
      long affected;
      await using (var r = await cmd.ExecuteReaderAsync())
      {
        do
        {
          if (r.FieldCount == 0) continue;
          hadResult = true;
          var schema = r.GetColumnSchema();
          var rows = new List<object[]>();
          while (await r.ReadAsync())
          {
            var values = new object[r.FieldCount];
            r.GetValues(values);
            rows.Add(values);
          }
          var cols = schema.Select((c, i) => Column.From((MySqlDbColumn)c, rows, i)).ToList();
          _w.ColMetadata(cols);
          foreach (var row in rows) _w.Row(cols, row);
          _w.Done(doneToken, TdsWriter.DoneMore | TdsWriter.DoneCount, rows.Count);
        } while (await r.NextResultAsync());
        affected = Math.Max(0, r.RecordsAffected);
      }
      if (verb == "USE")
      {
        string old = Database;
        await using var db = new MySqlCommand("SELECT DATABASE()", _conn);
        Database = (string)await db.ExecuteScalarAsync();
        _w.EnvChange(1, Database, old);
      }
      if (verb is "INSERT" or "UPDATE" or "DELETE" or "REPLACE")
      {
        RowCount = affected;
        if (verb is "INSERT" or "REPLACE" && cmd.LastInsertedId > 0 && affected > 0) ScopeIdentity = cmd.LastInsertedId + affected - 1;
        // SqlClient adds a DONE count to RecordsAffected only when its command is not SELECT (0xC1).
        _w.Done(doneToken, TdsWriter.DoneMore | TdsWriter.DoneCount, affected, (ushort)(verb == "UPDATE" ? 0xC5 : verb == "DELETE" ? 0xC4 : 0xC3));
      }
      else if (!hadResult) _w.Done(doneToken, TdsWriter.DoneMore, 0);
      return true;
    }
    catch (MySqlException e)
    {
      Console.WriteLine($"MariaDB error {e.Number}: {e.Message}\n  in: {sql}");
      // Errors carry MariaDB's number and message, not the number and text SQL Server would give
      // for the same failure.
      _w.Error(e.Number, 1, 16, e.Message);
      _w.Done(doneToken, TdsWriter.DoneMore | TdsWriter.DoneError, 0);
      return false;
    }
  }

  async Task RpcAsync(byte[] d)
  {
    var r = new TdsReader(d, SkipHeaders(d));
    while (r.More)
    {
      int nameLen = r.UShort();
      string name = nameLen == 0xFFFF ? null : r.Unicode(nameLen);
      int procId = nameLen == 0xFFFF ? r.UShort() : 0;
      // Option flags such as no-metadata or recompile are ignored here, though SQL Server acts on
      // them.
      r.UShort(); // option flags
      var args = new List<(string name, object value)>();
      while (r.More && r.Peek is not (0xFF or 0xFE or 0x80))
      {
        string pname = r.Unicode(r.Byte());
        byte flags = r.Byte();
        object value = r.TypedValue();
        // Output parameters get no RETURNVALUE token here, though SQL Server sends one for each.
        // Of the flags, only default-value (0x02) is acted on.
        args.Add((pname, (flags & 0x02) != 0 ? null : value));
      }
      if (r.More) r.Byte();
      ScopeIdentity = null;
      bool ok;
      if (procId == 10 || string.Equals(name, "sp_executesql", StringComparison.OrdinalIgnoreCase))
        ok = await RunSqlAsync(args[0].value as string ?? "", args.Skip(2).ToList(), DoneInProc);
      else if (name != null)
      {
        var parts = TSqlRewriter.Tokenize(name).Where(t => t.IsName).Select(t => t.Bare).ToList();
        // Here a schema other than dbo is taken as the MariaDB database name. In SQL Server it
        // names a schema inside the current database.
        string proc = parts[^1], schema = parts.Count > 1 ? parts[^2] : "dbo";
        string db = schema.Equals("dbo", StringComparison.OrdinalIgnoreCase) ? Database : schema;
        var names = ProcParameters(db, proc);
        var call = new List<(string, object)>();
        for (int k = 0; k < names.Count; k++)
        {
          var match = args.FirstOrDefault(a => string.Equals(a.name?.TrimStart('@'), names[k], StringComparison.OrdinalIgnoreCase));
          // A parameter that was not passed gets null here, where SQL Server would use the
          // declared default or raise an error.
          call.Add(($"@__p{k}", match.name != null ? match.value : k < args.Count && string.IsNullOrEmpty(args[k].name) ? args[k].value : null));
        }
        ok = await ExecAsync($"CALL `{db}`.`{proc}`({string.Join(", ", call.Select(c => c.Item1))})", call, DoneInProc, "CALL");
        if (!_inTx) await ReleaseLocksAsync();
      }
      else
      {
        // Procedure ids other than 10, such as the prepare and cursor procedures that SQL Server
        // serves, get an error here.
        _w.Error(50000, 1, 16, $"RPC procedure id {procId} is not supported by the stand-in");
        ok = false;
      }
      _w.ReturnStatus(ok ? 0 : -6);
      _w.Done(DoneProc, (ok ? 0 : TdsWriter.DoneError) | (r.More ? TdsWriter.DoneMore : 0), 0);
    }
  }

  async Task TransactionAsync(byte[] d)
  {
    var r = new TdsReader(d, SkipHeaders(d));
    int request = r.UShort();
    var old = BitConverter.GetBytes(_tx);
    try
    {
      switch (request)
      {
        case 5: // begin
          // The isolation level and name in the begin request are not read, though SQL Server
          // applies them.
          await ExecPlainAsync("START TRANSACTION");
          _inTx = true;
          _w.EnvChange(8, BitConverter.GetBytes(++_tx), Array.Empty<byte>());
          break;
        case 7: // commit
        case 8: // rollback (to a savepoint when named)
          string savepoint = r.More ? r.Unicode(r.Byte()) : "";
          if (request == 8 && savepoint != "") { await ExecPlainAsync($"ROLLBACK TO SAVEPOINT `{savepoint}`"); break; }
          await ExecPlainAsync(request == 7 ? "COMMIT" : "ROLLBACK");
          _inTx = false;
          await ReleaseLocksAsync();
          _w.EnvChange((byte)(request == 7 ? 9 : 10), Array.Empty<byte>(), old);
          break;
        case 9: // save
          await ExecPlainAsync($"SAVEPOINT `{r.Unicode(r.Byte())}`");
          break;
        default:
          _w.Error(50000, 1, 16, $"Transaction manager request {request} is not supported by the stand-in");
          _w.Done(Done, TdsWriter.DoneError, 0);
          return;
      }
      _w.Done(Done, 0, 0);
    }
    catch (MySqlException e)
    {
      _w.Error(e.Number, 1, 16, e.Message);
      _w.Done(Done, TdsWriter.DoneError, 0);
    }
  }
}

/// <summary>Reads the little-endian values and typed RPC parameters (MS-TDS TYPE_INFO) of a request.</summary>
sealed class TdsReader(byte[] d, int pos)
{
  static readonly Encoding Ansi = Encoding.GetEncoding(1252);
  public bool More => pos < d.Length;
  public byte Peek => d[pos];
  public byte Byte() => d[pos++];
  public int UShort() { pos += 2; return BitConverter.ToUInt16(d, pos - 2); }
  public int Int() { pos += 4; return BitConverter.ToInt32(d, pos - 4); }
  public byte[] Take(int n) { var b = d.AsSpan(pos, n).ToArray(); pos += n; return b; }
  public string Unicode(int chars) => Encoding.Unicode.GetString(Take(chars * 2));

  static long Le(byte[] b) { long v = 0; for (int i = b.Length - 1; i >= 0; i--) v = (v << 8) | b[i]; return v; }

  public object TypedValue()
  {
    byte type = Byte();
    switch (type)
    {
      case 0x30: return Take(1)[0];
      case 0x32: return Take(1)[0] != 0;
      case 0x34: return BitConverter.ToInt16(Take(2));
      case 0x38: return BitConverter.ToInt32(Take(4));
      case 0x7F: return BitConverter.ToInt64(Take(8));
      case 0x3B: return BitConverter.ToSingle(Take(4));
      case 0x3E: return BitConverter.ToDouble(Take(8));
      case 0x3D: return DateTimeValue(Take(8));
      case 0x26: case 0x68: case 0x6D: case 0x6F: case 0x6E: case 0x24:
        {
          Byte(); // max length
          int n = Byte();
          if (n == 0) return null;
          var b = Take(n);
          return type switch
          {
            0x26 => n switch { 1 => b[0], 2 => BitConverter.ToInt16(b), 4 => BitConverter.ToInt32(b), _ => BitConverter.ToInt64(b) },
            0x68 => b[0] != 0,
            0x6D => n == 4 ? BitConverter.ToSingle(b) : BitConverter.ToDouble(b),
            0x6F => DateTimeValue(b),
            0x6E => (decimal)(n == 4 ? BitConverter.ToInt32(b) : (long)((ulong)BitConverter.ToUInt32(b) << 32 | BitConverter.ToUInt32(b, 4))) / 10000m,
            _ => new Guid(b).ToString(),
          };
        }
      case 0x6A: case 0x6C:
        {
          Byte(); Byte(); int scale = Byte();
          int n = Byte();
          if (n == 0) return null;
          byte sign = Byte();
          var m = new BigInteger(Take(n - 1), isUnsigned: true);
          var v = (decimal)m / (decimal)BigInteger.Pow(10, scale);
          return sign == 1 ? v : -v;
        }
      case 0x28:
        {
          int n = Byte();
          return n == 0 ? null : new DateTime(Le(Take(3)) * TimeSpan.TicksPerDay);
        }
      case 0x29: case 0x2A: case 0x2B:
        {
          int scale = Byte();
          int n = Byte();
          if (n == 0) return null;
          int timeLen = scale <= 2 ? 3 : scale <= 4 ? 4 : 5;
          long ticks = Le(Take(timeLen)) * (long)Math.Pow(10, 7 - scale);
          if (type == 0x29) return new TimeSpan(ticks);
          var t = new DateTime(Le(Take(3)) * TimeSpan.TicksPerDay + ticks);
          // The offset is added to the time and then dropped, so a datetimeoffset arrives as a
          // plain DateTime. SQL Server keeps the offset.
          if (type == 0x2B) t = t.AddMinutes(BitConverter.ToInt16(Take(2)));
          return t;
        }
      case 0xA7: case 0xAF: case 0xE7: case 0xEF: case 0xA5: case 0xAD:
        {
          int max = UShort();
          if (type is not (0xA5 or 0xAD)) Take(5); // collation
          byte[] b = max == 0xFFFF ? Plp() : null;
          if (max != 0xFFFF) { int n = UShort(); b = n == 0xFFFF ? null : Take(n); }
          if (b == null) return null;
          // varchar and char are decoded as code page 1252 whatever collation was sent, while SQL
          // Server uses the collation's code page.
          return type switch { 0xE7 or 0xEF => Encoding.Unicode.GetString(b), 0xA7 or 0xAF => Ansi.GetString(b), _ => b };
        }
      case 0x62: // sql_variant: SqlClient sends a null value typed as Variant
        {
          Int();
          int n = Int();
          if (n == 0) return null;
          int start = pos;
          byte baseType = Byte();
          int props = Byte();
          Take(props);
          var b = Take(n - 2 - props);
          // Any sql_variant base type not listed comes back as raw bytes, while SQL Server reads
          // every base type.
          return baseType switch
          {
            0xE7 or 0xEF => Encoding.Unicode.GetString(b),
            0xA7 or 0xAF => Ansi.GetString(b),
            0x38 => BitConverter.ToInt32(b),
            0x7F => BitConverter.ToInt64(b),
            _ => b,
          };
        }
        // xml, table-valued parameters and the other types not listed throw here, though SQL
        // Server accepts them.
        default:
        throw new NotSupportedException($"TDS parameter type 0x{type:X2} is not supported by the stand-in");
    }
  }

  byte[] Plp()
  {
    ulong total = BitConverter.ToUInt64(Take(8));
    if (total == ulong.MaxValue) return null;
    var ms = new MemoryStream();
    for (int n; (n = Int()) != 0;) ms.Write(Take(n));
    return ms.ToArray();
  }

  static DateTime DateTimeValue(byte[] b) => b.Length == 4
    ? new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(b)).AddMinutes(BitConverter.ToUInt16(b, 2))
    : new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(b)).AddTicks((long)Math.Round(BitConverter.ToUInt32(b, 4) * (TimeSpan.TicksPerSecond / 300.0)));
}
