// A stand-in for SQL Server, not a product: writes the TDS response tokens (MS-TDS 2.2.7) into
// packets of the negotiated size, and maps MariaDB column types to the TDS types SqlClient reads.
using System.Numerics;
using System.Text;
using MySqlConnector;

namespace SqlServerStandIn;

public enum Kind { Bit, Int1, Int2, Int4, Int8, Dec, Flt4, Flt8, DateTime2, Date, Time, NVarChar, VarBin }

public sealed class Column
{
  public string Name;
  public Kind Kind;
  public byte Precision, Scale;
  public int MaxLen;   // bytes for NVarChar/VarBin; 0xFFFF means PLP (MAX)
  public bool Plp => MaxLen == 0xFFFF;

  /// <summary>Type of a MariaDB result column as SqlClient should see it (rows decide the string widths).</summary>
  public static Column From(MySqlDbColumn c, List<object[]> rows, int ordinal)
  {
    var col = new Column { Name = c.ColumnName };
    bool computed = string.IsNullOrEmpty(c.BaseTableName);
    col.Kind = c.ProviderType switch
    {
      MySqlDbType.Bool => Kind.Bit,
      MySqlDbType.Bit => c.ColumnSize == 1 ? Kind.Bit : Kind.Int8,
      MySqlDbType.Byte or MySqlDbType.UByte => Kind.Int1,
      MySqlDbType.Int16 => Kind.Int2,
      MySqlDbType.UInt16 or MySqlDbType.Int24 or MySqlDbType.UInt24 or MySqlDbType.Int32 or MySqlDbType.Year or MySqlDbType.Null => Kind.Int4,
      // An expression such as COUNT(*) is bigint in MariaDB and int in SQL Server.
      MySqlDbType.Int64 => computed && rows.TrueForAll(r => r[ordinal] is DBNull || (long)r[ordinal] is >= int.MinValue and <= int.MaxValue) ? Kind.Int4 : Kind.Int8,
      MySqlDbType.UInt32 => Kind.Int8,
      MySqlDbType.UInt64 or MySqlDbType.Decimal or MySqlDbType.NewDecimal => Kind.Dec,
      MySqlDbType.Float => Kind.Flt4,
      MySqlDbType.Double => Kind.Flt8,
      MySqlDbType.DateTime or MySqlDbType.Timestamp or MySqlDbType.Newdate => Kind.DateTime2,
      MySqlDbType.Date => Kind.Date,
      MySqlDbType.Time => Kind.Time,
      MySqlDbType.TinyBlob or MySqlDbType.Blob or MySqlDbType.MediumBlob or MySqlDbType.LongBlob or MySqlDbType.Binary
        or MySqlDbType.VarBinary or MySqlDbType.Geometry => Kind.VarBin,
      _ => Kind.NVarChar,
    };
    if (col.Kind == Kind.Dec)
    {
      col.Precision = (byte)Math.Clamp(c.NumericPrecision ?? 38, 1, 38);
      col.Scale = (byte)Math.Min(c.NumericScale ?? 0, col.Precision);
    }
    if (col.Kind is Kind.NVarChar or Kind.VarBin)
    {
      int width = Math.Max(1, c.ColumnSize ?? 0);
      foreach (var r in rows)
        width = Math.Max(width, r[ordinal] is string s ? s.Length : r[ordinal] is byte[] b ? b.Length : 0);
      int bytes = col.Kind == Kind.NVarChar ? width * 2 : width;
      col.MaxLen = bytes > 8000 ? 0xFFFF : bytes;
    }
    return col;
  }

  public static Column Of(string name, Kind kind) => new() { Name = name, Kind = kind };
}

public sealed class TdsWriter
{
  // SQL_Latin1_General_CP1_CI_AS: LCID 0x0409, ignore case/kana/width, sort id 52 (code page 1252).
  public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
  readonly MemoryStream _buf = new();
  // Positions where a packet ends before it is full (see Blob).
  readonly List<long> _breaks = new();
  public int PacketSize = 4096;
  public ushort Spid;

  public void Byte(byte b) => _buf.WriteByte(b);
  public void Bytes(byte[] b) => _buf.Write(b);
  public void UShort(int v) { Byte((byte)v); Byte((byte)(v >> 8)); }
  public void Int(int v) => Bytes(BitConverter.GetBytes(v));
  public void Long(long v) => Bytes(BitConverter.GetBytes(v));
  public void BVarChar(string s) { s ??= ""; Byte((byte)s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
  public void USVarChar(string s) { s ??= ""; UShort(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }

  /// <summary>Sends what was written as one message of packets of the given type, then clears the buffer.</summary>
  public async Task FlushAsync(Stream stream, byte type = 0x04)
  {
    var data = _buf.ToArray();
    _buf.SetLength(0);
    _lastDone = -1;
    int chunk = PacketSize - 8, offset = 0, id = 1;
    do
    {
      int n = Math.Min(chunk, data.Length - offset);
      foreach (long b in _breaks)
        if (b > offset && b < offset + n) n = (int)(b - offset);
      bool last = offset + n >= data.Length;
      var header = new byte[] { type, (byte)(last ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), (byte)(Spid >> 8), (byte)Spid, (byte)id++, 0 };
      await stream.WriteAsync(header);
      await stream.WriteAsync(data.AsMemory(offset, n));
      offset += n;
    } while (offset < data.Length);
    _breaks.Clear();
    await stream.FlushAsync();
  }

  /// <summary>A token with a 2-byte length in front of its body.</summary>
  void Sized(byte token, Action body)
  {
    Byte(token);
    long at = _buf.Position;
    UShort(0);
    body();
    long end = _buf.Position;
    _buf.Position = at;
    UShort((int)(end - at - 2));
    _buf.Position = end;
  }

  public void EnvChange(byte type, string newValue, string oldValue) => Sized(0xE3, () => { Byte(type); BVarChar(newValue); BVarChar(oldValue); });
  public void EnvChange(byte type, byte[] newValue, byte[] oldValue) => Sized(0xE3, () =>
  {
    Byte(type); Byte((byte)newValue.Length); Bytes(newValue); Byte((byte)oldValue.Length); Bytes(oldValue);
  });

  public void LoginAck() => Sized(0xAD, () =>
  {
    Byte(1); Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 }); BVarChar("Microsoft SQL Server"); Bytes(new byte[] { 16, 0, 0x10, 0x00 });
  });

  public void Error(int number, byte state, byte severity, string message, string proc = "") => Sized(0xAA, () =>
  {
    Int(number); Byte(state); Byte(severity); USVarChar(message); BVarChar("SqlServerStandIn"); BVarChar(proc); Int(1);
  });

  public const int DoneMore = 0x1, DoneError = 0x2, DoneCount = 0x10, DoneAttn = 0x20;
  long _lastDone = -1;
  public void Done(byte token, int status, long rows, ushort curCmd = 0xC1)
  {
    Byte(token); _lastDone = _buf.Position; UShort(status); UShort(curCmd); Long(rows);
  }

  /// <summary>Marks the last DONE of the response as final (no DONE_MORE), or adds one.</summary>
  public void Final()
  {
    if (_lastDone < 0) Done(0xFD, 0, 0);
    else _buf.GetBuffer()[_lastDone] &= 0xFE;
  }

  public void ReturnStatus(int value) { Byte(0x79); Int(value); }

  public void ColMetadata(List<Column> cols)
  {
    Byte(0x81); UShort(cols.Count);
    foreach (var c in cols)
    {
      Int(0); UShort(0x0009); // user type; flags: nullable, updatable unknown
      switch (c.Kind)
      {
        case Kind.Bit: Byte(0x68); Byte(1); break;
        case Kind.Int1: Byte(0x26); Byte(1); break;
        case Kind.Int2: Byte(0x26); Byte(2); break;
        case Kind.Int4: Byte(0x26); Byte(4); break;
        case Kind.Int8: Byte(0x26); Byte(8); break;
        case Kind.Dec: Byte(0x6A); Byte(DecLen(c.Precision)); Byte(c.Precision); Byte(c.Scale); break;
        case Kind.Flt4: Byte(0x6D); Byte(4); break;
        case Kind.Flt8: Byte(0x6D); Byte(8); break;
        case Kind.DateTime2: Byte(0x2A); Byte(7); break;
        case Kind.Date: Byte(0x28); break;
        case Kind.Time: Byte(0x29); Byte(7); break;
        case Kind.NVarChar: Byte(0xE7); UShort(c.MaxLen); Bytes(Collation); break;
        case Kind.VarBin: Byte(0xA5); UShort(c.MaxLen); break;
      }
      BVarChar(c.Name);
    }
  }

  static byte DecLen(byte precision) => (byte)(precision <= 9 ? 5 : precision <= 19 ? 9 : precision <= 28 ? 13 : 17);

  public void Row(List<Column> cols, object[] values)
  {
    Byte(0xD1);
    for (int i = 0; i < cols.Count; i++) Value(cols[i], values[i]);
  }

  void Value(Column c, object v)
  {
    if (v is null or DBNull)
    {
      if (c.Kind is Kind.NVarChar or Kind.VarBin) { if (c.Plp) Long(-1); else UShort(0xFFFF); }
      else Byte(0);
      return;
    }
    switch (c.Kind)
    {
      case Kind.Bit: Byte(1); Byte((byte)(Convert.ToInt64(v) != 0 ? 1 : 0)); break;
      case Kind.Int1: Byte(1); Byte(unchecked((byte)Convert.ToInt64(v))); break;
      case Kind.Int2: Byte(2); UShort(Convert.ToInt16(v)); break;
      case Kind.Int4: Byte(4); Int(Convert.ToInt32(v)); break;
      case Kind.Int8: Byte(8); Long(v is ulong u ? unchecked((long)u) : Convert.ToInt64(v)); break;
      case Kind.Flt4: Byte(4); Bytes(BitConverter.GetBytes(Convert.ToSingle(v))); break;
      case Kind.Flt8: Byte(8); Bytes(BitConverter.GetBytes(Convert.ToDouble(v))); break;
      case Kind.Dec:
        {
          var (sign, magnitude) = Scaled(Convert.ToDecimal(v), c.Scale);
          byte len = DecLen(c.Precision);
          var bytes = new byte[len - 1];
          var mb = magnitude.ToByteArray(isUnsigned: true, isBigEndian: false);
          Array.Copy(mb, bytes, Math.Min(mb.Length, bytes.Length));
          Byte(len); Byte(sign); Bytes(bytes);
          break;
        }
      case Kind.DateTime2:
        {
          var t = Epoch((DateTime)v);
          Byte(8); Bytes(BitConverter.GetBytes(t.TimeOfDay.Ticks).AsSpan(0, 5).ToArray()); Day(t);
          break;
        }
      case Kind.Date: Byte(3); Day(Epoch((DateTime)v)); break;
      case Kind.Time:
        {
          var ts = (TimeSpan)v;
          long ticks = ((ts.Ticks % TimeSpan.TicksPerDay) + TimeSpan.TicksPerDay) % TimeSpan.TicksPerDay;
          Byte(5); Bytes(BitConverter.GetBytes(ticks).AsSpan(0, 5).ToArray());
          break;
        }
      case Kind.NVarChar:
        {
          var b = Encoding.Unicode.GetBytes(v is DateTime dt ? dt.ToString("yyyy-MM-dd HH:mm:ss") : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture));
          Blob(c, b);
          break;
        }
      case Kind.VarBin: Blob(c, v as byte[] ?? Encoding.UTF8.GetBytes(v.ToString())); break;
    }
  }

  /// <summary>MariaDB's zero date (what '' written into a date column becomes) reads as SQL Server reads '': 1900-01-01.</summary>
  static DateTime Epoch(DateTime t) => t == DateTime.MinValue ? new DateTime(1900, 1, 1) : t;

  void Day(DateTime t) => Bytes(BitConverter.GetBytes((int)(t.Date.Ticks / TimeSpan.TicksPerDay)).AsSpan(0, 3).ToArray());

  void Blob(Column c, byte[] b)
  {
    if (!c.Plp) { UShort(b.Length); Bytes(b); return; }
    Long(b.Length);
    // Each chunk ends where a packet ends: SqlClient 6.1 fails on a chunk that crosses packets, and on one
    // whose length ends a packet. Where the data would start in the last byte of a packet or just after
    // it, that packet ends early, before the chunk's length.
    int payload = PacketSize - 8;
    for (int at = 0; at < b.Length;)
    {
      long packetStart = _breaks.Count > 0 ? _breaks[^1] : 0;
      int room = payload - (int)((_buf.Position + 4 - packetStart) % payload);
      if (room < 2 || room == payload) { _breaks.Add(_buf.Position); room = payload - 4; }
      int n = Math.Min(room & ~1, b.Length - at);
      Int(n); _buf.Write(b, at, n);
      at += n;
    }
    Int(0);
  }

  /// <summary>A decimal as sign (1 = positive) and its magnitude times 10^scale.</summary>
  static (byte, BigInteger) Scaled(decimal d, int scale)
  {
    d = Math.Round(d, Math.Min(scale, 28), MidpointRounding.AwayFromZero);
    int[] bits = decimal.GetBits(d);
    int s = (bits[3] >> 16) & 0xFF;
    var m = new BigInteger((uint)bits[0]) | (new BigInteger((uint)bits[1]) << 32) | (new BigInteger((uint)bits[2]) << 64);
    m *= BigInteger.Pow(10, scale - s);
    return ((byte)(d < 0 ? 0 : 1), m);
  }
}
