/*
 * Runs the REF stored procedures against a live database. Each test first clears, then seeds, its
 * own block of a hundred ids through Open. Calls go mostly through Database's
 * ExecuteStoredProcedure, Execute and ExecuteSelect; one test reads raw SqlCommand result sets,
 * one opens an ODBC connection, and two go through ExecutionProcedureService. Assertions join
 * several columns into one string so a single comparison checks a whole row. Queries filter to the
 * test's own id range because other rows may share the tables.
 */
using System.Data;
using System.Globalization;
using CommonLibrary.Database;
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.Configuration;
using WELSAVAN.Core.API.Services;
using Xunit;

namespace CommonLibrary.Tests;

/// <summary>
/// The stored procedures of Database/50_* and 51_*, called the way their callers call them (CommonLibrary's
/// Database as the REF API's DALs use it, SqlCommand as the FeedFromV1/XMLReader feed, ExecutionProcedureService as XmlWriter),
/// through the SQL Server stand-in, on rows each test inserts with ids of its own range.
/// </summary>
public class ProcedureTests
{
    /// <summary>
    /// The port comes from REF_SQL_PORT, with 1433 as the fallback.
    /// </summary>
    private static readonly string ConnectionString =
        $"Server=127.0.0.1,{Environment.GetEnvironmentVariable("REF_SQL_PORT") ?? "1433"};Database=REF;User Id=sa;Password=Ref-StandIn-1;Encrypt=False";

    /// <summary>
    /// Deletes rows in [range, range + 99] from every table the tests touch. Rows that refer to
    /// others go before the rows they point at: change logs, task metrics and task workers before
    /// tasks, and caches before source events. It then returns the still-open Database, which the
    /// caller owns and disposes with using. Cleanup runs at the start, so rows of a test that
    /// failed midway stay until a test with the same range runs again.
    /// </summary>
    private static Database.Database Open(int range)
    {
        var db = new Database.Database();
        db.Open(ConnectionString);
        // Rows a test left behind in its own id range [range, range + 99] go first.
        db.Execute(string.Format(@"
            DELETE FROM TaskGroupInstanceChangeLog WHERE TaskGroupInstanceId BETWEEN {0} AND {1};
            DELETE FROM TaskMetric WHERE TaskId IN (SELECT TaskId FROM Task WHERE RootId BETWEEN {0} AND {1});
            DELETE FROM TaskWorker WHERE TaskId IN (SELECT TaskId FROM Task WHERE RootId BETWEEN {0} AND {1});
            DELETE FROM Task WHERE RootId BETWEEN {0} AND {1};
            DELETE FROM TaskGroupInstance WHERE RootId BETWEEN {0} AND {1} OR TaskGroupInstanceId BETWEEN {0} AND {1};
            DELETE FROM TaskTemplate WHERE TaskGroupId BETWEEN {0} AND {1};
            DELETE FROM TaskGroup WHERE TaskGroupId BETWEEN {0} AND {1};
            DELETE FROM MetricCache WHERE SourceEventId IN (SELECT SourceEventId FROM SourceEvent WHERE RootId BETWEEN {0} AND {1});
            DELETE FROM DressCache WHERE SourceEventId IN (SELECT SourceEventId FROM SourceEvent WHERE RootId BETWEEN {0} AND {1});
            DELETE FROM SourceEvent WHERE RootId BETWEEN {0} AND {1};
            DELETE FROM MetricTypeLimit WHERE MetricTypeId BETWEEN {0} AND {1} OR ComponentTypeId BETWEEN {0} AND {1};
            DELETE FROM MetricType WHERE MetricTypeId BETWEEN {0} AND {1};
            DELETE FROM ComponentType WHERE ComponentTypeId BETWEEN {0} AND {1};
            DELETE FROM Heat WHERE HeatId BETWEEN {0} AND {1};
            DELETE FROM Sequence WHERE SequenceId BETWEEN {0} AND {1};
            DELETE FROM LadleAmepaTest WHERE RootId BETWEEN {0} AND {1};
            DELETE FROM LadleAmepaPendingTest WHERE RootId BETWEEN {0} AND {1};
            DELETE FROM LadleTapTempAlert WHERE HeatId BETWEEN {0} AND {1};
            DELETE FROM TundishReadyForUseAlarm WHERE RootId BETWEEN {0} AND {1};
            DELETE FROM RootEvent WHERE RootId BETWEEN {0} AND {1};
            DELETE FROM Root WHERE RootId BETWEEN {0} AND {1};
            DELETE FROM Location WHERE LocationId BETWEEN {0} AND {1};
            DELETE FROM Worker WHERE WorkerId BETWEEN {0} AND {1};
            DELETE FROM V1RootLog WHERE LogId BETWEEN {0} AND {1};
            DELETE FROM V1TaskGroupLog WHERE LogId BETWEEN {0} AND {1};
            DELETE FROM V1TaskLog WHERE LogId BETWEEN {0} AND {1};", range, range + 99));
        return db;
    }

    /// <summary>
    /// Every parameter the tests pass is an input, and its name is given without the @ prefix.
    /// </summary>
    private static Parameter P(string name, object value) => new() { InputDirection = true, Name = name, value = value };

    /// <summary>
    /// Returns the first column of the first row. An aggregate such as GROUP_CONCAT over no rows
    /// still returns one row holding DBNull, which the tests compare with DBNull.Value.
    /// </summary>
    private static object Scalar(Database.Database db, string sql) => db.ExecuteSelect(sql)!.Rows[0][0];

    [Fact]
    public void UpdateMetricCache_computes_each_ladle_heats_metrics_and_redoes_them_from_the_timestamp_on()
    {
        using var db = Open(9100);
        // Each heat's close time doubles as its source event's timestamp. Tap-to-close durations
        // are 90, 105 and 120 minutes, and heat 9102 has no tap temperature.
        db.Execute(@"
            INSERT INTO Root (RootId, RootName, RootTypeId) VALUES (9100, 'L9100', 2);
            INSERT INTO MetricType (MetricTypeId, RootTypeId, MetricTypeName, CalculationCode) VALUES
              (9100, 2, 'Heats 9100', 'H'), (9101, 2, 'Minutes 9101', 'M'), (9102, 2, 'Tap temperature 9102', 'A');
            INSERT INTO Heat (HeatId, HeatName, LadleId, TapStartTime, LadleCloseTime, TapTemperature) VALUES
              (9100, 'H9100', 9100, '2030-01-01 10:00', '2030-01-01 11:30', 1600),
              (9101, 'H9101', 9100, '2030-01-01 12:00', '2030-01-01 13:45', 1580),
              (9102, 'H9102', 9100, '2030-01-01 14:00', '2030-01-01 16:00', NULL);
            INSERT INTO SourceEvent (SourceEventId, RootId, Timestamp, Identifier) VALUES
              (9100, 9100, '2030-01-01 11:30', 9100), (9101, 9100, '2030-01-01 13:45', 9101), (9102, 9100, '2030-01-01 16:00', 9102);");

        // As Helpers.UpdateLadleMetrics sends it: the event time less one second.
        void Update(DateTime from) => db.ExecuteStoredProcedure("REF.UpdateMetricCache",
            [P("RootId", 9100), P("Timestamp", from.AddSeconds(-1)), P("RootTypeId", 2)]);
        // Renders one cache row as Value/CalcSum/CalcCount, with decimals stripped of trailing
        // zeros and NULL shown as "-". Rows[0] throws if no row was written for that event and
        // metric.
        string Cache(int sourceEventId, int metricTypeId) => string.Join("/", db.ExecuteSelect(
            $"SELECT Value, CalcSum, CalcCount FROM MetricCache WHERE SourceEventId = {sourceEventId} AND MetricTypeId = {metricTypeId}")!
            .Rows[0].ItemArray.Select(v => v is DBNull ? "-" : Convert.ToDecimal(v).ToString("0.##", CultureInfo.InvariantCulture)));

        // Starting before the first event makes all three events compute. The heats metric for
        // event 9102 is 1/1/1. Minutes for event 9101 are 12:00 to 13:45, which is 105. Tap
        // temperature takes heat 9101's 1580, while heat 9102's NULL leaves Value and CalcSum NULL
        // with a count of 0.
        Update(new DateTime(2030, 1, 1, 11, 30, 0));
        Assert.Equal("1/1/1", Cache(9102, 9100));
        Assert.Equal("105/105/1", Cache(9101, 9101));
        Assert.Equal("1580/1580/1", Cache(9101, 9102));
        Assert.Equal("-/-/0", Cache(9102, 9102));

        // Heat 9100 now closes at 11:00 (60 minutes) and heat 9101 at 14:15 (135 minutes).
        db.Execute("UPDATE Heat SET LadleCloseTime = '2030-01-01 11:00' WHERE HeatId = 9100; UPDATE Heat SET LadleCloseTime = '2030-01-01 14:15' WHERE HeatId = 9101");
        // The cut falls at 13:44:59. Event 9100 at 11:30 lies before it and keeps its earlier 90.
        // Event 9101 at exactly 13:45 is included only because of the one-second offset, and
        // becomes 135.
        Update(new DateTime(2030, 1, 1, 13, 45, 0));
        Assert.Equal("90/90/1", Cache(9100, 9101));
        Assert.Equal("135/135/1", Cache(9101, 9101));
    }

    [Fact]
    public void UpdateDressCache_records_the_install_task_in_place_at_each_event()
    {
        using var db = Open(9200);
        // Component 9200 is tracked and 9201 is not. Task 9200 installs 9200 before every event,
        // task 9201 installs 9200 again between events 9201 and 9202, and task 9202 installs 9201
        // between events 9200 and 9201.
        db.Execute(@"
            INSERT INTO Root (RootId, RootName, RootTypeId) VALUES (9200, 'L9200', 2);
            INSERT INTO ComponentType (ComponentTypeId, RootTypeId, ComponentTypeName, IsTracked) VALUES (9200, 2, 'Barrel 9200', 1), (9201, 2, 'Slag Line 9201', 0);
            INSERT INTO SourceEvent (SourceEventId, RootId, Timestamp, Identifier) VALUES
              (9200, 9200, '2030-01-01 10:00', 1), (9201, 9200, '2030-01-02 10:00', 2), (9202, 9200, '2030-01-03 10:00', 3);
            INSERT INTO Task (TaskId, RootId, ComponentTypeId, PerformTime) VALUES
              (9200, 9200, 9200, '2029-12-31 08:00'), (9201, 9200, 9200, '2030-01-02 12:00'), (9202, 9200, 9201, '2030-01-01 12:00');");

        // The timestamp sits one second before the first event, so every event of root 9200 is
        // recomputed.
        db.ExecuteStoredProcedure("REF.UpdateDressCache", [P("RootId", 9200), P("Timestamp", new DateTime(2030, 1, 1, 9, 59, 59))]);

        var rows = db.ExecuteSelect("SELECT SourceEventId, ComponentTypeId, TaskId, InstallSourceEventId FROM DressCache WHERE SourceEventId BETWEEN 9200 AND 9202 AND ComponentTypeId BETWEEN 9200 AND 9299 ORDER BY SourceEventId, ComponentTypeId")!.Rows
            .Cast<DataRow>().Select(r => string.Join(",", r.ItemArray)).ToList();
        // Each row is event, component, task in place and InstallSourceEventId, the first event
        // after that task's perform time. Event 9200 has no row for 9201 because its only task
        // came later. Event 9201 still shows task 9200 for component 9200 because task 9201
        // follows it by two hours. The untracked component is cached like the tracked one.
        Assert.Equal(["9200,9200,9200,9200", "9201,9200,9200,9200", "9201,9201,9202,9201", "9202,9200,9201,9202", "9202,9201,9202,9201"], rows);
    }

    [Fact]
    public void UpdateSequenceHeats_takes_the_casters_heats_inside_the_stopper_rod_window()
    {
        using var db = Open(9300);
        // Heat 9302 runs on another caster. Heat 9303 is already in the sequence but opened at
        // 09:00, before the stopper rod opened at 10:00.
        db.Execute(@"
            INSERT INTO Root (RootId, RootName, RootTypeId) VALUES (9300, 'T9300', 3);
            INSERT INTO Sequence (SequenceId, SequenceName, TundishId, CasterCode, StopperRodOpen) VALUES (9300, 'S9300', 9300, 9300, '2030-01-01 10:00');
            INSERT INTO Heat (HeatId, HeatName, CasterCode, LadleOpenTime, SequenceId) VALUES
              (9300, 'H9300', 9300, '2030-01-01 10:30', NULL), (9301, 'H9301', 9300, '2030-01-01 11:30', NULL),
              (9302, 'H9302', 9301, '2030-01-01 11:00', NULL), (9303, 'H9303', 9300, '2030-01-01 09:00', 9300);");

        // Helpers.UpdateSequenceHeats sends the name in brackets.
        db.ExecuteStoredProcedure("[REF].[UpdateSequenceHeats]", [P("SequenceId", 9300)]);
        // Only heats of caster 9300 opened after 10:00 stay, numbered by open time, so heat 9303
        // is expected to leave the sequence.
        Assert.Equal("9300:1,9301:2", Scalar(db, "SELECT GROUP_CONCAT(CONCAT(HeatId, ':', HeatInSequence) ORDER BY HeatId) FROM Heat WHERE SequenceId = 9300"));
        // Heats is the count, followed by the first and last heat ids.
        Assert.Equal("2,9300,9301", Scalar(db, "SELECT CONCAT(Heats, ',', FirstHeatId, ',', LastHeatId) FROM Sequence WHERE SequenceId = 9300"));

        // Closing the window at 11:00 puts heat 9301 (opened 11:30) outside it.
        db.Execute("UPDATE Sequence SET StopperRodClose = '2030-01-01 11:00' WHERE SequenceId = 9300");
        db.ExecuteStoredProcedure("[REF].[UpdateSequenceHeats]", [P("SequenceId", 9300)]);
        // The heat is detached with a NULL SequenceId, and the totals shrink to one heat, which is
        // both first and last.
        Assert.Equal(DBNull.Value, Scalar(db, "SELECT SequenceId FROM Heat WHERE HeatId = 9301"));
        Assert.Equal("1,9300,9300", Scalar(db, "SELECT CONCAT(Heats, ',', FirstHeatId, ',', LastHeatId) FROM Sequence WHERE SequenceId = 9300"));
    }

    [Fact]
    public void InitializeTundishMetrics_seeds_limits_and_the_metrics_of_tundish_events()
    {
        using var db = Open(9400);
        // Tundish 9400 has a task in group instance 9400 whose TaskMetric holds 2 for metric type
        // 9400, calculation code T.
        db.Execute(@"
            INSERT INTO Root (RootId, RootName, RootTypeId) VALUES (9400, 'T9400', 3);
            INSERT INTO ComponentType (ComponentTypeId, RootTypeId, ComponentTypeName, IsTracked) VALUES (9400, 3, 'Deskull 9400', 0), (9401, 3, 'Lining 9401', 1);
            INSERT INTO MetricType (MetricTypeId, RootTypeId, MetricTypeName, CalculationCode) VALUES (9400, 3, 'Deskull type 9400', 'T');
            INSERT INTO TaskGroup (TaskGroupId, TaskGroupName, RootTypeId) VALUES (9400, 'Group 9400', 3);
            INSERT INTO SourceEvent (SourceEventId, RootId, Timestamp, Identifier) VALUES (9400, 9400, '2030-01-01 10:00', 9400);
            INSERT INTO TaskGroupInstance (TaskGroupInstanceId, TaskGroupId, RootId, SourceEventId, CreationTimestamp) VALUES (9400, 9400, 9400, 9400, '2030-01-01 10:00');
            INSERT INTO Task (TaskId, RootId, ComponentTypeId, TaskGroupInstanceId, PerformTime) VALUES (9400, 9400, 9400, 9400, '2030-01-01 10:00');
            INSERT INTO TaskMetric (TaskId, MetricTypeId, Value) VALUES (9400, 9400, 2);");

        db.Execute("EXEC REF.InitializeTundishMetrics");

        // The cache carries the task metric's value on the source event of the task's group
        // instance.
        Assert.Equal(2m, Convert.ToDecimal(Scalar(db, "SELECT Value FROM MetricCache WHERE SourceEventId = 9400 AND MetricTypeId = 9400")));
        // SequenceDAL's deskull refresh: only @RootTypeId given, the other parameters left out.
        db.Execute("UPDATE TaskMetric SET Value = 3 WHERE TaskId = 9400 AND MetricTypeId = 9400");
        // Only @RootTypeId is named and the other parameters take their defaults, so the refresh
        // has to work by root type alone.
        db.Execute("EXEC REF.UpdateMetricCache @RootTypeId = 3");
        Assert.Equal(3m, Convert.ToDecimal(Scalar(db, "SELECT Value FROM MetricCache WHERE SourceEventId = 9400 AND MetricTypeId = 9400")));
        // Seeding also wrote a limit row marked relevant for each tundish component type,
        // untracked 9400 as well as tracked 9401.
        Assert.Equal("9400:1,9401:1", Scalar(db, "SELECT GROUP_CONCAT(CONCAT(ComponentTypeId, ':', IsRelevant) ORDER BY ComponentTypeId) FROM MetricTypeLimit WHERE MetricTypeId = 9400 AND ComponentTypeId BETWEEN 9400 AND 9499"));
    }

    [Fact]
    public void GetAvailableBuildStands_lists_active_free_build_and_floor_stands()
    {
        using var db = Open(9500);
        // Locations 9500 and 9501 are free active build and floor stands. Location 9502 holds
        // tundish 9500, 9503 is inactive, and 9504 is a preheat location.
        db.Execute(@"
            INSERT INTO Location (LocationId, RootTypeId, LocationName, IsActive) VALUES
              (9500, 3, 'Build Stand 9500', 1), (9501, 3, 'Floor Stand 9501', 1), (9502, 3, 'Build Stand 9502', 1),
              (9503, 3, 'Build Stand 9503', 0), (9504, 3, 'Preheat 9504', 1);
            INSERT INTO Root (RootId, RootName, RootTypeId, LocationId) VALUES (9500, 'T9500', 3, 9502);");

        // The procedure takes an empty parameter list. Its rows are filtered to this test's ids
        // because other locations may exist.
        var stands = db.ExecuteStoredProcedure("REF.GetAvailableBuildStands", [])!.Rows.Cast<DataRow>()
            .Where(r => Convert.ToInt32(r["LocationId"]) is >= 9500 and < 9600).ToList();

        // OrderBy keeps the comparison independent of the procedure's row order.
        Assert.Equal(["Build Stand 9500", "Floor Stand 9501"], stands.Select(r => r["LocationName"].ToString()).OrderBy(n => n));
        Assert.All(stands, r => Assert.True(Convert.ToBoolean(r["IsActive"])));
    }

    [Fact]
    public void InsertLadleAmepaTest_stores_the_test_with_its_root_event_and_closes_the_pending_request()
    {
        using var db = Open(9600);
        db.Execute(@"
            INSERT INTO Root (RootId, RootName, RootTypeId) VALUES (9600, 'L9600', 2);
            INSERT INTO Worker (WorkerId, WorkerName, IsActive) VALUES (9600, 'Worker 9600', 1);");

        // Each call runs in its own transaction, which is committed before the check;
        // BeginTransaction is expected to return true.
        Assert.True(db.BeginTransaction());
        db.ExecuteStoredProcedure("REF.InsertLadleAmepaPendingTest", [P("RootId", 9600), P("CreatedBy", "alice")]);
        db.CommitTransaction();
        // A pending request carries no test id until a test for the same root arrives.
        Assert.Equal(1, Convert.ToInt32(Scalar(db, "SELECT COUNT(*) FROM REF.LadleAmepaPendingTest WHERE RootId = 9600 AND LadleAmepaTestId IS NULL")));

        Assert.True(db.BeginTransaction());
        // Besides the test row, the procedure is expected to add a root event whose Comments
        // repeat the test comment.
        db.ExecuteStoredProcedure("REF.InsertLadleAmepaTest", [P("RootId", 9600), P("Stage", "LG4"), P("Result", "GOOD"),
            P("Comment", "clean"), P("WorkerId", 9600), P("CreatedBy", "alice")]);
        db.CommitTransaction();

        var test = db.ExecuteSelect("SELECT t.LadleAmepaTestId, t.Stage, t.Result, t.Comment, e.RootId AS EventRootId, e.Comments FROM REF.LadleAmepaTest t JOIN REF.RootEvent e ON e.RootEventId = t.RootEventId WHERE t.RootId = 9600")!.Rows[0];
        Assert.Equal("LG4/GOOD/clean/9600/clean", $"{test["Stage"]}/{test["Result"]}/{test["Comment"]}/{test["EventRootId"]}/{test["Comments"]}");
        // The pending request is closed by pointing it at the new test's id.
        Assert.Equal(Convert.ToInt32(test["LadleAmepaTestId"]), Convert.ToInt32(Scalar(db, "SELECT LadleAmepaTestId FROM REF.LadleAmepaPendingTest WHERE RootId = 9600")));
    }

    [Fact]
    public void An_ODBC_connection_calls_the_procedure_with_its_parameters()
    {
        // Open(9600) clears the whole 9600–9699 range, which covers root 9601 and the rows of the
        // Amepa test sharing this range.
        using var db = Open(9600);
        db.Execute("INSERT INTO Root (RootId, RootName, RootTypeId) VALUES (9601, 'L9601', 2);");
        // Straight to the MariaDB behind the stand-in, through its ODBC driver.
        using var odbc = new Database.Database { connectionType = ConnectionType.Odbc };
        odbc.Open($"Driver={{MariaDB Unicode}};Server=127.0.0.1;Port={Environment.GetEnvironmentVariable("REF_DB_PORT") ?? "3306"};Uid=sa;Pwd=Ref-StandIn-1;Database=REF");

        // The ODBC path gets the same schema-qualified name and parameter list as the other calls.
        odbc.ExecuteStoredProcedure("REF.InsertLadleAmepaPendingTest", [P("RootId", 9601), P("CreatedBy", "bob")]);

        // The row is read back through the first connection.
        Assert.Equal("bob", Scalar(db, "SELECT CreatedBy FROM REF.LadleAmepaPendingTest WHERE RootId = 9601 AND LadleAmepaTestId IS NULL"));
    }

    [Fact]
    public void Tap_temperature_alerts_are_configured_raised_below_the_threshold_and_acknowledged()
    {
        using var db = Open(9700);
        // The update returns the saved configuration row. DBNull.Value sends SQL NULL for the
        // email list.
        var config = db.ExecuteStoredProcedure("REF.UpdateLadleTapTempAlertConfiguration", [P("Threshold", 1590.5m), P("IsActive", true),
            P("SendEmailNotifications", false), P("NotificationEmails", DBNull.Value), P("OperatorRequired", true),
            P("CommentsEnabled", false), P("Source", "alice")])!.Rows[0];
        Assert.Equal(1590.5m, Convert.ToDecimal(config["Threshold"]));
        Assert.False(Convert.ToBoolean(config["CommentsEnabled"]));
        Assert.Equal("alice", config["UpdatedBy"]);
        Assert.Equal(DBNull.Value, config["NotificationEmails"]);
        // The getter is expected to return the threshold just stored.
        Assert.Equal(1590.5m, Convert.ToDecimal(db.ExecuteStoredProcedure("REF.GetLadleTapTempAlertConfiguration", [])!.Rows[0]["Threshold"]));

        // Tap times are set relative to UTC_TIMESTAMP, so they fall near the present whenever the
        // test runs. Temperatures 1580 and 1570 lie below the 1590.5 threshold; 1600 lies above
        // it.
        db.Execute(@"
            INSERT INTO Root (RootId, RootName, RootTypeId) VALUES (9700, 'L9700', 2);
            INSERT INTO Heat (HeatId, HeatName, LadleId, TapStartTime, TapTemperature) VALUES
              (9700, 'H9700', 9700, UTC_TIMESTAMP() - INTERVAL 1 HOUR, 1580), (9701, 'H9701', 9700, UTC_TIMESTAMP() - INTERVAL 1 HOUR, 1600),
              (9702, 'H9702', 9700, UTC_TIMESTAMP() - INTERVAL 2 HOUR, 1570);");
        const string active = "SELECT GROUP_CONCAT(HeatId ORDER BY HeatId) FROM REF.LadleTapTempAlert WHERE IsActive = 1 AND HeatId BETWEEN 9700 AND 9799";

        db.ExecuteStoredProcedure("REF.SyncLadleTapTempAlerts", []);
        // Only heats below the threshold get an active alert.
        Assert.Equal("9700,9702", Scalar(db, active));

        // LadleDAL.cs sends heatId, LadleDAL.2.cs HeatId.
        db.ExecuteStoredProcedure("REF.AcknowledgeLadleTapTempAlerts", [P("AlertsJson", "[{\"heatId\":9700}]"),
            P("OperatorWorkerId", 5), P("Comments", "seen"), P("Source", "bob")]);
        // The second call uses the other key spelling, a NULL operator and an empty comment.
        db.ExecuteStoredProcedure("REF.AcknowledgeLadleTapTempAlerts", [P("AlertsJson", "[{\"HeatId\":9702}]"),
            P("OperatorWorkerId", DBNull.Value), P("Comments", ""), P("Source", "carol")]);
        db.ExecuteStoredProcedure("REF.SyncLadleTapTempAlerts", []);
        // After acknowledgement a further sync leaves no alert active, and GROUP_CONCAT over no
        // rows yields NULL.
        Assert.Equal(DBNull.Value, Scalar(db, active));
        // The acknowledgement records the operator id, comment and source of the first call.
        Assert.Equal("5/seen/bob", Scalar(db, "SELECT CONCAT(AcknowledgedByWorkerId, '/', AcknowledgeComments, '/', AcknowledgedBy) FROM REF.LadleTapTempAlert WHERE HeatId = 9700"));
    }

    [Fact]
    public void Ready_for_use_alarms_are_configured_raised_after_the_trigger_days_acknowledged_and_ended()
    {
        using var db = Open(10300);
        // Alarms rise 2 days after a tundish is ready and pop up again every 12 hours.
        var config = db.ExecuteStoredProcedure("REF.UpdateTundishAlarmConfiguration", [P("TriggerAfterDays", 2), P("ExpiresAfterDays", 7),
            P("RepeatPopupAfterHours", 12), P("OperatorRequired", false), P("CommentsEnabled", true), P("Source", "alice")])!.Rows[0];
        // One string checks code, days, hours, operator flag and updater together.
        Assert.Equal("ReadyForUseExpiration/2/7/12/False/alice", $"{config["AlarmCode"]}/{Convert.ToInt32(config["TriggerAfterDays"])}/" +
            $"{Convert.ToInt32(config["ExpiresAfterDays"])}/{Convert.ToInt32(config["RepeatPopupAfterHours"])}/{Convert.ToBoolean(config["OperatorRequired"])}/{config["UpdatedBy"]}");
        Assert.Equal(12, Convert.ToInt32(db.ExecuteStoredProcedure("REF.GetTundishAlarmConfiguration", [])!.Rows[0]["RepeatPopupAfterHours"]));

        // Two tundishes in service whose current (not yet opened) sequence was made ready 3 days and 1 day ago.
        db.Execute(@"
            INSERT INTO Root (RootId, RootName, RootTypeId, IsActive, RootStateId) VALUES (10300, 'T10300', 3, 1, 302), (10301, 'T10301', 3, 1, 302);
            INSERT INTO Sequence (SequenceId, SequenceName, TundishId) VALUES (10300, 'S10300', 10300), (10301, 'S10301', 10301);
            INSERT INTO SourceEvent (SourceEventId, RootId, Timestamp, Identifier) VALUES
              (10300, 10300, UTC_TIMESTAMP() - INTERVAL 4 DAY, 10300), (10301, 10301, UTC_TIMESTAMP() - INTERVAL 4 DAY, 10301);
            INSERT INTO TaskGroupInstance (TaskGroupInstanceId, TaskGroupId, RootId, SourceEventId, CreationTimestamp) VALUES
              (10300, 1, 10300, 10300, UTC_TIMESTAMP()), (10301, 1, 10301, 10301, UTC_TIMESTAMP());
            INSERT INTO Task (TaskId, RootId, ComponentTypeId, TaskGroupInstanceId, PerformTime) VALUES
              (10300, 10300, 1, 10300, UTC_TIMESTAMP(3) - INTERVAL 3 DAY), (10301, 10301, 1, 10301, UTC_TIMESTAMP(3) - INTERVAL 1 DAY);");
        // Lists only active alarms within this test's range, joined to the root for its name.
        const string alarms = @"SELECT a.RootId, r.RootName, a.ReadyForUseSince, a.NextPopupDueAt FROM REF.TundishReadyForUseAlarm a
            INNER JOIN REF.Root r ON r.RootId = a.RootId WHERE a.IsActive = 1 AND a.RootId BETWEEN 10300 AND 10399";

        // Ready 3 days ago exceeds the 2-day trigger, while 1 day ago does not. So only tundish
        // 10300 gets an alarm, already due for its popup.
        db.ExecuteStoredProcedure("REF.SyncTundishReadyForUseAlarms", []);
        var alarm = Assert.Single(db.ExecuteSelect(alarms)!.Rows.Cast<DataRow>());
        Assert.Equal(10300, Convert.ToInt32(alarm["RootId"]));
        Assert.True(Convert.ToDateTime(alarm["NextPopupDueAt"]) <= DateTime.UtcNow);

        // As TundishDAL sends it: Newtonsoft's ISO time of the alarm as read, and a null operator (a default parameter).
        var since = Convert.ToDateTime(alarm["ReadyForUseSince"]);
        // The F format drops trailing zero digits of the fraction, so the JSON time matches the
        // stored ReadyForUseSince that, with RootId, identifies the alarm. The operator is passed
        // as null itself, not DBNull.Value.
        db.ExecuteStoredProcedure("REF.AcknowledgeTundishReadyForUseAlarms", [
            P("AlarmsJson", $"[{{\"RootId\":10300,\"ReadyForUseSince\":\"{since:yyyy-MM-ddTHH:mm:ss.FFFFFFF}\"}}]"),
            P("OperatorWorkerId", null!), P("Comments", "later"), P("Source", "bob")]);
        var acknowledged = db.ExecuteSelect("SELECT NextPopupDueAt, LastAcknowledgedBy, LastAcknowledgeComments, IsActive FROM REF.TundishReadyForUseAlarm WHERE RootId = 10300")!.Rows[0];
        // Acknowledging moves the next popup 12 hours past now, and the alarm stays active. The
        // ±0.1 hour band covers the time the calls take.
        Assert.InRange(Convert.ToDateTime(acknowledged["NextPopupDueAt"]), DateTime.UtcNow.AddHours(11.9), DateTime.UtcNow.AddHours(12.1));
        Assert.Equal("bob/later/True", $"{acknowledged["LastAcknowledgedBy"]}/{acknowledged["LastAcknowledgeComments"]}/{Convert.ToBoolean(acknowledged["IsActive"])}");

        // Moving tundish 10300 from state 302 to 303 makes the next sync end its alarm.
        db.Execute("UPDATE Root SET RootStateId = 303 WHERE RootId = 10300");
        db.ExecuteStoredProcedure("REF.SyncTundishReadyForUseAlarms", []);
        Assert.Empty(db.ExecuteSelect(alarms)!.Rows);
    }

    [Fact]
    public void Changing_a_task_group_keeps_orphans_deletes_and_creates_tasks_and_logs_the_change()
    {
        using var db = Open(9800);
        // Instance 9800 of group 9800 (components 9800, 9801, 9802) has tasks 9800 and 9802
        // performed and task 9801 not yet done. Group 9801 needs components 9800 and 9803. Group
        // 9802 belongs to root type 2 while the root is type 3.
        db.Execute(@"
            INSERT INTO Root (RootId, RootName, RootTypeId) VALUES (9800, 'T9800', 3);
            INSERT INTO ComponentType (ComponentTypeId, RootTypeId, ComponentTypeName) VALUES (9800, 3, 'Nozzle 9800'), (9801, 3, 'Deskull 9801'), (9802, 3, 'Spray 9802'), (9803, 3, 'Lining 9803');
            INSERT INTO TaskGroup (TaskGroupId, TaskGroupName, RootTypeId) VALUES (9800, 'Turnaround 9800', 3), (9801, 'Reline 9801', 3), (9802, 'Ladle 9802', 2);
            INSERT INTO TaskTemplate (TaskGroupId, ComponentTypeId) VALUES (9800, 9800), (9800, 9801), (9800, 9802), (9801, 9800), (9801, 9803);
            INSERT INTO SourceEvent (SourceEventId, RootId, Timestamp, Identifier) VALUES (9800, 9800, '2030-01-01 10:00', 1);
            INSERT INTO TaskGroupInstance (TaskGroupInstanceId, TaskGroupId, RootId, SourceEventId, CreationTimestamp) VALUES (9800, 9800, 9800, 9800, '2030-01-01 10:00');
            INSERT INTO Task (TaskId, RootId, ComponentTypeId, TaskGroupInstanceId, PerformTime) VALUES
              (9800, 9800, 9800, 9800, '2030-01-01 10:00'), (9801, 9800, 9801, 9800, NULL), (9802, 9800, 9802, 9800, '2030-01-01 10:05');");

        // The change to 9802 is refused because that group is for a different root type.
        var refused = db.ExecuteSelect("EXEC REF.sp_PreviewTaskGroupChange @TaskGroupInstanceId = 9800, @NewTaskGroupId = 9802")!.Rows[0];
        Assert.False(Convert.ToBoolean(refused["IsValid"]));
        var preview = db.ExecuteSelect("EXEC REF.sp_PreviewTaskGroupChange @TaskGroupInstanceId = 9800, @NewTaskGroupId = 9801")!.Rows[0];
        Assert.Equal("Turnaround 9800 -> Reline 9801: True", $"{preview["CurrentTaskGroupName"]} -> {preview["NewTaskGroupName"]}: {Convert.ToBoolean(preview["IsValid"])}");

        // Task 9800 matches a component of the new group and is kept. Task 9801 is deleted as
        // listed. Task 9802 has no place in the new group, so it is detached rather than deleted.
        // A task is created for 9803. That gives 1/1/1.
        var result = db.ExecuteSelect("EXEC REF.sp_ChangeTaskGroupInstanceType @TaskGroupInstanceId = 9800, @NewTaskGroupId = 9801, @ChangedBy = 'alice', @Reason = NULL, @TaskIdsToDelete = '9801'")!.Rows[0];
        Assert.True(Convert.ToBoolean(result["Success"]));
        Assert.Equal("1/1/1", $"{result["TasksKept"]}/{result["TasksOrphaned"]}/{result["TasksCreated"]}");
        // NewTaskIds holds a single id here, so it parses as one int.
        var newTaskId = int.Parse(result["NewTaskIds"].ToString()!);

        Assert.Equal(9801, Convert.ToInt32(Scalar(db, "SELECT TaskGroupId FROM REF.TaskGroupInstance WHERE TaskGroupInstanceId = 9800")));
        // COALESCE shows the detached task with an empty TaskGroupInstanceId.
        Assert.Equal($"9800:9800:9800,9802:9802:,{newTaskId}:9803:9800", Scalar(db,
            "SELECT GROUP_CONCAT(CONCAT(TaskId, ':', ComponentTypeId, ':', COALESCE(TaskGroupInstanceId, '')) ORDER BY TaskId) FROM REF.Task WHERE RootId = 9800"));
        // TasksDeleted is logged as the id list that was passed in.
        Assert.Equal("9800>9801 alice 9801", Scalar(db, "SELECT CONCAT(OldTaskGroupId, '>', NewTaskGroupId, ' ', ChangedBy, ' ', TasksDeleted) FROM REF.TaskGroupInstanceChangeLog WHERE TaskGroupInstanceId = 9800"));
    }

    [Fact]
    public void MoveSequenceData_moves_times_heats_and_task_group_instances_to_the_destination_sequence()
    {
        using var db = Open(9900);
        // Source sequence 9900 has a caster, a stopper open time, a skull weight, a heat and a
        // group instance; destination 9901 has none of these.
        db.Execute(@"
            INSERT INTO Root (RootId, RootName, RootTypeId) VALUES (9900, 'T9900', 3), (9901, 'T9901', 3);
            INSERT INTO Sequence (SequenceId, SequenceName, TundishId, CasterCode, StopperRodOpen, SkullWeight) VALUES
              (9900, 'S9900', 9900, 9900, '2030-01-01 10:00', 3.5), (9901, 'S9901', 9901, NULL, NULL, NULL);
            INSERT INTO Heat (HeatId, HeatName, CasterCode, LadleOpenTime, SequenceId) VALUES (9900, 'H9900', 9900, '2030-01-01 10:30', 9900);
            INSERT INTO SourceEvent (SourceEventId, RootId, Timestamp, Identifier) VALUES (9900, 9900, '2030-01-01 09:00', 9900), (9901, 9901, '2030-01-01 09:30', 9901);
            INSERT INTO TaskGroup (TaskGroupId, TaskGroupName, RootTypeId) VALUES (9900, 'Turnaround 9900', 3);
            INSERT INTO TaskGroupInstance (TaskGroupInstanceId, TaskGroupId, RootId, SourceEventId, CreationTimestamp) VALUES (9900, 9900, 9900, 9900, '2030-01-01 09:00');
            INSERT INTO Task (TaskId, RootId, ComponentTypeId, TaskGroupInstanceId) VALUES (9900, 9900, 1, 9900);");

        // SequenceDAL sends it without EXEC.
        db.Execute("REF.MoveSequenceData @SourceSequenceId = 9900, @DestinationSequenceId = 9901");

        // The TRIMs strip the decimal's trailing zeros so the weight reads "3.5". The destination
        // took over the caster and skull weight, and Heats counts the moved heat.
        Assert.Equal("9900|3.5|1", Scalar(db, "SELECT CONCAT(CasterCode, '|', TRIM(TRAILING '.' FROM TRIM(TRAILING '0' FROM SkullWeight)), '|', Heats) FROM Sequence WHERE SequenceId = 9901"));
        // The source's stopper open time is cleared.
        Assert.Equal(DBNull.Value, Scalar(db, "SELECT StopperRodOpen FROM Sequence WHERE SequenceId = 9900"));
        Assert.Equal(9901, Convert.ToInt32(Scalar(db, "SELECT SequenceId FROM Heat WHERE HeatId = 9900")));
        // The instance and its task now belong to root 9901 and source event 9901.
        Assert.Equal("9901/9901/9901", Scalar(db, "SELECT CONCAT(tgi.RootId, '/', tgi.SourceEventId, '/', t.RootId) FROM TaskGroupInstance tgi JOIN Task t ON t.TaskGroupInstanceId = tgi.TaskGroupInstanceId WHERE tgi.TaskGroupInstanceId = 9900"));
    }

    [Fact]
    public void GetTransactionsFromV1_returns_roots_task_group_instances_and_tasks_after_Start()
    {
        // Root log 10000 is stamped after Start, and 10001 the day before. The using block
        // disposes this connection before SqlCommand opens its own.
        using (var db = Open(10000))
            db.Execute(@"
                INSERT INTO V1RootLog (LogId, Timestamp, Heat, Root, Location, State, NeedsAttention, FreeOpen) VALUES
                  (10000, '2099-01-01 10:00', 'H1', 'L10', 'LG4', 'In Service', 1, 'Yes'), (10001, '2098-12-31 10:00', 'H0', 'L10', 'LG4', 'In Service', 0, NULL);
                INSERT INTO V1TaskGroupLog (LogId, Timestamp, TaskGroup, Root, HeatName, SourceEventId) VALUES (10000, '2099-01-01 10:05', 'Ladle Turnaround', 'L10', 'H1', 7);
                INSERT INTO V1TaskLog (LogId, Timestamp, StartTime, PerformedBy, ComponentType, TaskName, TaskGroupLogId) VALUES
                  (10000, '2099-01-01 10:06', '2099-01-01 10:01', 'Smith', 'Nozzle', 'Change nozzle', 10000);");

        // As FeedFromLogsService reads it: three result sets, every value as text, keyed by column name.
        using var connection = new SqlConnection(ConnectionString);
        using var command = new SqlCommand("REF.GetTransactionsFromV1", connection) { CommandType = CommandType.StoredProcedure };
        // Unlike P, this parameter name carries its @.
        command.Parameters.Add(new SqlParameter("@Start", new DateTime(2099, 1, 1)));
        connection.Open();
        using var reader = command.ExecuteReader();
        // Keeps one list per result set, each row a dictionary from column name to the value's
        // ToString. The do-while reads the first set before NextResult moves on.
        var sets = new List<List<Dictionary<string, string>>>();
        do
        {
            var rows = new List<Dictionary<string, string>>();
            while (reader.Read())
                rows.Add(reader.GetColumnSchema().Select((c, i) => (c.ColumnName, Value: reader[i].ToString()!)).ToDictionary(x => x.ColumnName, x => x.Value));
            sets.Add(rows);
        } while (reader.NextResult());

        Assert.Equal(3, sets.Count);
        // Only log 10000 falls after Start.
        var root = Assert.Single(sets[0]);
        // The NeedsAttention bit reads as "True" once turned into text.
        Assert.Equal("L10/H1/True/Yes", $"{root["Root"]}/{root["Heat"]}/{root["NeedsAttention"]}/{root["FreeOpen"]}");
        // ToString used the current culture, so the text is parsed back with the same culture.
        Assert.Equal(new DateTime(2099, 1, 1, 10, 0, 0), DateTime.Parse(root["Timestamp"], DateTimeFormatInfo.CurrentInfo));
        Assert.Equal("Ladle Turnaround/7", $"{Assert.Single(sets[1])["TaskGroup"]}/{sets[1][0]["SourceEventId"]}");
        var task = Assert.Single(sets[2]);
        Assert.Equal("Nozzle/Smith/10000", $"{task["ComponentType"]}/{task["PerformedBy"]}/{task["TaskGroupLogId"]}");
        // Rows stamped 2099 would hold the feeds' read window there: Open clears its range again.
        Open(10000).Dispose();
    }

    /// <summary>
    /// Builds the service on the same connection string the other tests use.
    /// </summary>
    private static ExecutionProcedureService XmlWriterService() =>
        new(new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?> { ["ConnectionStrings:Default"] = ConnectionString }).Build());

    [Fact]
    public void LadleGetStatus_GetList_counts_heats_and_minutes_since_the_barrel_and_slag_line_installs()
    {
        using (var db = Open(10100))
            db.Execute(@"
                INSERT INTO Root (RootId, RootName, RootTypeId, IsActive, RootStateId) VALUES (10100, 'Ladle 10100', 2, 1, NULL);
                INSERT INTO ComponentType (ComponentTypeId, RootTypeId, ComponentTypeName) VALUES (10100, 2, 'Barrel 10100'), (10101, 2, 'Slag Line 10101');
                INSERT INTO Task (TaskId, RootId, ComponentTypeId, PerformTime) VALUES (10100, 10100, 10100, '2030-01-01 00:00'), (10101, 10100, 10101, '2030-01-02 00:00');
                INSERT INTO Heat (HeatId, HeatName, LadleId, TapStartTime, LadleCloseTime) VALUES
                  (10100, 'H10100', 10100, '2030-01-01 10:00', '2030-01-01 11:30'), (10101, 'H10101', 10100, '2030-01-02 10:00', '2030-01-02 10:45');");

        // Method is schema MPS plus the procedure name.
        var response = XmlWriterService().ExecuteWithoutUser(new() { Method = "MPS.LadleGetStatus_GetList" });

        Assert.Null(response.ErrorMessage);
        var row = response.Tables[0].Rows.Single(r => Convert.ToInt32(r["LadleNumber"]) == 10100);
        // The barrel counts both heats, 90 + 45 = 135 minutes. The slag line counts only the heat
        // after its install, 45 minutes.
        Assert.Equal("2/1/135/45", $"{Convert.ToInt32(row["HeatsOnBarrelCount"])}/{Convert.ToInt32(row["HeatsOnSlaglineCount"])}/" +
            $"{Convert.ToInt32(row["MinutesOnBarrelCount"])}/{Convert.ToInt32(row["MinutesOnSlaglineCount"])}");
        // A NULL RootStateId is expected to show as an empty state name.
        Assert.Equal(string.Empty, row["LadleStateName"]);
    }

    [Fact]
    public void GetTundishCarAssignment_gives_each_tundish_car_its_tundish_and_arrival_time()
    {
        // Events put the tundish at the car at 07:00, at preheat at 08:00, then at the car at
        // 09:00 and 10:00.
        using (var db = Open(10200))
            db.Execute(@"
                INSERT INTO Location (LocationId, RootTypeId, LocationName, IsActive, LocationTypeId) VALUES (10200, 3, 'Tundish Car 10200', 1, 6), (10201, 3, 'Preheat 10201', 1, NULL);
                INSERT INTO Root (RootId, RootName, RootTypeId, IsActive, LocationId) VALUES (10200, 'T10200', 3, 1, 10200);
                INSERT INTO RootEvent (RootId, RootEventTypeId, LocationId, Timestamp) VALUES
                  (10200, 1, 10200, '2030-01-01 07:00'), (10200, 1, 10201, '2030-01-01 08:00'), (10200, 1, 10200, '2030-01-01 09:00'), (10200, 1, 10200, '2030-01-01 10:00');");

        var response = XmlWriterService().ExecuteWithoutUser(new() { Method = "SYTENEX.GetTundishCarAssignment" });

        Assert.Null(response.ErrorMessage);
        var row = response.Tables[0].Rows.Single(r => Convert.ToInt32(r["LocationId"]) == 10200);
        Assert.Equal(10200, Convert.ToInt32(row["TundishNumber"]));
        // The arrival is the start of the latest unbroken stay at the car, 09:00. It is neither
        // the first visit at 07:00 nor the latest event at 10:00.
        Assert.Equal(new DateTime(2030, 1, 1, 9, 0, 0), Convert.ToDateTime(row["Timestamp"]));
    }
}
