/*
 * Runs the Database wrapper's open, execute, insert, select, update, delete, stored-procedure and
 * transaction calls against a live server on the port from REF_SQL_PORT, and also reads a
 * procedure's result sets through a raw SqlCommand. A fresh eight-character name prefix per test
 * instance lets the constructor create two tables and Dispose drop them together with any
 * procedure of that prefix. The statements mix T-SQL forms (TOP, brackets, ISNULL, OUTER APPLY,
 * EXEC, sp_getapplock) with MySQL-style ones (AUTO_INCREMENT, TINYINT(1), REPEAT, IFNULL,
 * IS_USED_LOCK, backticks), and the assertions fix how the server answers each.
 */
using System.Data;
using CommonLibrary.Database;
using Microsoft.Data.SqlClient;
using Xunit;

// The tests share one database; one at a time keeps their rows and locks apart.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CommonLibrary.Tests;

/// <summary>
/// Database (CommonLibrary) against the running SQL Server stand-in (bash stubs/start.sh; port from REF_SQL_PORT).
/// Each test makes its own tables and procedures under unique names in REF and drops them.
/// </summary>
public sealed class StandInTests : IDisposable
{
  /// <summary>
  /// The port falls back to 1433 when REF_SQL_PORT is unset, and Encrypt=False asks for an
  /// unencrypted connection.
  /// </summary>
  static readonly string ConnectionString =
    $"Server=127.0.0.1,{Environment.GetEnvironmentVariable("REF_SQL_PORT") ?? "1433"};Database=REF;User Id=sa;Password=Ref-StandIn-1;Encrypt=False";
  /// <summary>
  /// The leading letter keeps the name a valid identifier even when the GUID's hex begins with a
  /// digit; a name looks like "T" plus eight hex characters.
  /// </summary>
  readonly string _n = "T" + Guid.NewGuid().ToString("N")[..8];
  /// <summary>
  /// xUnit builds a new class instance for each test, so every test gets its own wrapper, its own
  /// tables and its own Dispose.
  /// </summary>
  readonly Database.Database _db = new();

  public StandInTests()
  {
    // Asserting on Open makes an unreachable server fail in setup rather than inside a later
    // statement.
    Assert.True(_db.Open(ConnectionString));
    // The auto-numbered Id is what ExecuteInsert reports as the identity; the Link table below has
    // no such column and is used to check the no-identity case.
    _db.Execute($"CREATE TABLE {_n} (Id INT AUTO_INCREMENT PRIMARY KEY, Name VARCHAR(50), IsActive TINYINT(1), Stamp DATETIME(3), Amount DECIMAL(10,2))");
    _db.Execute($"CREATE TABLE {_n}Link (A INT, B INT)");
  }

  public void Dispose()
  {
    _db.Open(ConnectionString);
    // One batch drops everything; IF EXISTS keeps it harmless for tests that never created the
    // procedure.
    _db.Execute($"DROP TABLE IF EXISTS {_n}; DROP TABLE IF EXISTS {_n}Link; DROP PROCEDURE IF EXISTS {_n}P");
    _db.Dispose();
  }

  [Fact]
  public void InsertReturnsTheIdentityOrTheRowCount()
  {
    var first = _db.ExecuteInsert($"INSERT INTO {_n} (Name, IsActive) VALUES ('a', 1)");
    var second = _db.ExecuteInsert($"INSERT INTO {_n} (Name, IsActive) VALUES ('b', 0)");
    Assert.True(first.IdentityValid());
    // For a single-row insert the wrapper reports both a row count of 1 and the new Id, and
    // consecutive inserts get consecutive Ids.
    Assert.Equal((1, first.Identity + 1), (second.RowCount, second.Identity));

    var noIdentity = _db.ExecuteInsert($"INSERT INTO {_n}Link (A, B) VALUES (1, 2), (3, 4)");
    // Without an identity column the insert still reports the affected count, here 2, while
    // IdentityValid stays false.
    Assert.Equal((2, false), (noIdentity.RowCount, noIdentity.IdentityValid()));
    Assert.Equal(2, _db.ExecuteInsert($"INSERT INTO {_n} (Name, IsActive) VALUES ('c', 1), ('d', 1)").RowCount);
  }

  [Fact]
  public void SelectUnderstandsTopBracketsCultureDatesAndBits()
  {
    // The models write a DateTime into SQL as DateTime.ToString() of the current culture.
    var stamp = new DateTime(2026, 12, 18, 14, 5, 0);
    // The interpolated '{stamp}' is the current culture's DateTime text, so the server has to
    // parse whatever format that culture produces.
    _db.ExecuteInsert($"INSERT INTO {_n} (Name, IsActive, Stamp, Amount) VALUES ('a', 1, '{stamp}', 12.5)");
    _db.ExecuteInsert($"INSERT INTO {_n} (Name, IsActive, Stamp, Amount) VALUES (N'b', 0, '{stamp.AddDays(1)}', NULL)");

    // Stamp <= stamp excludes row b, which is one day later, so TOP 1 can only return row a.
    var rows = _db.ExecuteSelect($"SELECT TOP 1 [Name], [IsActive], Stamp, Amount FROM [{_n}] WHERE Stamp <= '{stamp}' ORDER BY [Id] DESC");
    Assert.Single(rows.Rows);
    // TINYINT(1) comes back as bool and DECIMAL(10,2) as decimal, so the typed Field calls
    // succeed.
    Assert.Equal(("a", true, stamp, 12.5m), (rows.Rows[0].Field<string>("Name"), rows.Rows[0].Field<bool>("IsActive"),
      rows.Rows[0].Field<DateTime>("Stamp"), rows.Rows[0].Field<decimal>("Amount")));

    // Both names are one non-numeric character, so Total is 2; MAX skips b's NULL Amount, leaving
    // 12.5, and ISNULL only applies when every Amount is NULL.
    var count = _db.ExecuteSelect($"SELECT Total = COUNT(*), ISNULL(MAX(Amount), 0) AS MaxAmount FROM {_n} WHERE LEN(Name) = 1 AND ISNUMERIC(Name) = 0");
    Assert.Equal((2, 12.5m), (count.Rows[0].Field<int>("Total"), count.Rows[0].Field<decimal>("MaxAmount")));
  }

  [Fact]
  public void LongTextReadsWhereverItsChunksMeetAPacketEnd()
  {
    // Prefixes of every length near a packet's end (with and without an odd-sized int in front) put the
    // value's first chunk length and data at each place around the packet boundary.
    for (int odd = 0; odd < 2; odd++)
      for (int pre = 3900; pre < 4000; pre++)
      {
        // Two passes of 100 prefix lengths give 200 queries, each with a 6000-character value that
        // must span several chunks.
        var row = _db.ExecuteSelect($"SELECT {(odd == 1 ? "1 AS z, " : "")}REPEAT('a', {pre}) AS p, REPEAT('x', 6000) AS v").Rows[0];
        // Only the length is checked; a chunk boundary read wrongly would drop or repeat
        // characters and change it.
        Assert.Equal(6000, row.Field<string>("v").Length);
      }
  }

  [Fact]
  public void UpdateAndDeleteCountMatchedRows()
  {
    _db.ExecuteInsert($"INSERT INTO {_n} (Name, IsActive) VALUES ('a', 1), ('b', 1)");
    // Rows whose values do not change still count, as on SQL Server (Update() returns rows > 0).
    Assert.Equal(2, _db.ExecuteUpdate($"UPDATE {_n} SET IsActive = 1"));
    // 'A' matches the stored 'a', so string comparison here ignores case and exactly one row goes.
    Assert.Equal(1, _db.ExecuteDelete($"DELETE FROM {_n} WHERE Name = 'A'"));
  }

  [Fact]
  public void StoredProcedureTakesNamedParametersAndExecTextToo()
  {
    // IFNULL turns a missing Since into the fixed fallback date, which the assertion after the
    // call uses to prove that Since arrived as NULL.
    _db.Execute($"CREATE PROCEDURE {_n}P(IN Name VARCHAR(50), IN IsActive TINYINT(1), IN Since DATETIME) BEGIN " +
      $"INSERT INTO {_n} (Name, IsActive, Stamp) VALUES (Name, IsActive, IFNULL(Since, '2000-01-01')); " +
      $"SELECT Name AS Name, IsActive AS IsActive, Stamp FROM {_n} ORDER BY Id; END");

    // Named out of order; Since is not sent and comes in as NULL.
    var rows = _db.ExecuteStoredProcedure($"REF.{_n}P", new List<Parameter>
    {
      new() { InputDirection = true, Name = "IsActive", value = true },
      new() { InputDirection = true, Name = "Name", value = "rpc" },
    });
    Assert.Equal(("rpc", true, new DateTime(2000, 1, 1)), (rows.Rows[0].Field<string>("Name"), rows.Rows[0].Field<bool>("IsActive"), rows.Rows[0].Field<DateTime>("Stamp")));

    // The EXEC text passes @-named arguments in another order than the procedure declares them,
    // and the string date is read as month/day/year with PM making hour 3 into 15.
    var text = _db.ExecuteSelect($"EXEC REF.{_n}P @Since = '1/2/2025 3:04:05 PM', @Name = 'text', @IsActive = 0");
    // Row 1 is asked for because the procedure returns every row ordered by Id, and row 0 is the
    // one inserted by the RPC call above.
    Assert.Equal(("text", new DateTime(2025, 1, 2, 15, 4, 5)), (text.Rows[1].Field<string>("Name"), text.Rows[1].Field<DateTime>("Stamp")));
  }

  [Fact]
  public void TransactionRollsBackAndCommits()
  {
    Assert.True(_db.BeginTransaction());
    // EXEC @result captures sp_getapplock's return code, and the trailing SELECT turns it into a
    // one-row result; 0 means the lock was granted at once.
    var applock = _db.ExecuteSelect("DECLARE @result int; EXEC @result = sys.sp_getapplock @Resource = 'REF.StandInTest', " +
      "@LockMode = 'Exclusive', @LockOwner = 'Transaction', @LockTimeout = 10000; SELECT @result AS Result;");
    Assert.Equal(0, Convert.ToInt32(applock.Rows[0]["Result"]));
    _db.ExecuteInsert($"INSERT INTO {_n} (Name) VALUES ('gone')");
    Assert.True(_db.RollbackTransaction());
    // No rows remain after the rollback; the lock check that follows expects NULL, meaning no
    // session holds the named lock.
    Assert.Equal(0, _db.ExecuteSelect($"SELECT * FROM {_n}").Rows.Count);
    // The lock went with the transaction.
    Assert.Equal(DBNull.Value, _db.ExecuteSelect("SELECT IS_USED_LOCK('REF.StandInTest') AS L").Rows[0]["L"]);

    // The second half ignores the returned flags and proves through the row count that a committed
    // insert survives.
    _db.BeginTransaction();
    _db.ExecuteInsert($"INSERT INTO {_n} (Name) VALUES ('kept')");
    _db.CommitTransaction();
    Assert.Equal(1, _db.ExecuteSelect($"SELECT * FROM {_n}").Rows.Count);
  }

  [Fact]
  public void FailingStatementThrowsSqlException()
  {
    // A server error reaches the caller as SqlException rather than as an empty table or a status
    // value.
    var e = Assert.Throws<SqlException>(() => _db.ExecuteSelect("SELECT * FROM NoSuchTable"));
    Assert.Contains("NoSuchTable", e.Message, StringComparison.OrdinalIgnoreCase);
  }

  [Fact]
  public void OuterApplyOverAnAggregateGivesOneRowPerOuterRow()
  {
    _db.ExecuteInsert($"INSERT INTO {_n} (Name) VALUES ('a'), ('b')");
    _db.ExecuteInsert($"INSERT INTO {_n}Link (A, B) VALUES (1, 5), (1, 7)");
    // OUTER APPLY keeps b even though no Link row matches it; COUNT gives 0 and ISNULL turns its
    // NULL SUM into 0. Because the tables are new, a gets Id 1 and matches both links, 5 + 7 = 12.
    var rows = _db.ExecuteSelect($"SELECT t.Name, later.Cnt, later.Total FROM {_n} t OUTER APPLY (" +
      $"SELECT COUNT(*) AS Cnt, ISNULL(SUM(x.B), 0) AS Total FROM (SELECT l.B FROM {_n}Link l WHERE l.A = t.Id) x) later ORDER BY t.Name");
    Assert.Equal(new[] { "a:2:12", "b:0:0" }, rows.Rows.Cast<DataRow>().Select(r => $"{r["Name"]}:{r["Cnt"]}:{r["Total"]}"));
  }

  [Fact]
  public void SqlCommandReadsThreeResultSetsOfAProcedure()
  {
    // The third SELECT has a second column, but only column 0 of each set is collected below, so
    // Comments never reaches the list.
    _db.Execute($"CREATE PROCEDURE {_n}P(IN Start DATETIME) BEGIN SELECT Start AS `Timestamp`; SELECT 'two' AS Name; SELECT 3 AS LogId, NULL AS Comments; END");
    using var connection = new SqlConnection(ConnectionString);
    connection.Open();
    // CommandType.StoredProcedure sends the name as a procedure call, so @Start is bound by name
    // and not written into SQL text.
    using var command = new SqlCommand($"REF.{_n}P", connection) { CommandType = CommandType.StoredProcedure };
    command.Parameters.AddWithValue("@Start", new DateTime(2026, 1, 2, 3, 4, 5));
    using var reader = command.ExecuteReader();
    var sets = new List<string>();
    // do/while reads the first result set before NextResult is called; NextResult returns false
    // after the third set and ends the loop.
    do
    {
      while (reader.Read()) sets.Add($"{reader.GetName(0)}={(reader.GetValue(0) is DateTime d ? d.ToString("s") : reader.GetValue(0))}");
    } while (reader.NextResult());
    // Formatting a DateTime with "s" makes the expected text independent of the current culture.
    Assert.Equal(new[] { "Timestamp=2026-01-02T03:04:05", "Name=two", "LogId=3" }, sets);
  }
}
