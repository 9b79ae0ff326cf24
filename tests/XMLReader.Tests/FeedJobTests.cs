/*
 * Runs XMLReader's worker and FeedFromV1's worker, reached through the v1 extern alias because
 * their types share names. Each runs against the API hosted in the test and the shared database. A
 * test seeds SQL rows or XML files, builds the worker's services with an ApiRecorder wrapping the
 * API's handler, starts the worker, and waits with Until for the expected calls. It then stops the
 * worker, deletes its V1 log rows and queries the tables the API wrote. Every seeded name ends in
 * the run's random suffix S.
 */
extern alias v1;

using Microsoft.Extensions.DependencyInjection;
using XMLReader.Models;
using XMLReader.Services;
using static XMLReader.Tests.Harness;
using static XMLReader.Tests.RefApi;

namespace XMLReader.Tests;

/// <summary>Each job of XMLReader and FeedFromV1 through the worker's own services, against the API hosted in the test and
/// the stand-in database: the rows the API writes are read back.</summary>
public class FeedJobTests(RefApi api) : IClassFixture<RefApi>
{
    /// <summary>
    /// A six-digit suffix keeps this run's heats, ladles and sources apart from rows left in the
    /// database by other runs.
    /// </summary>
    private static readonly string S = Random.Shared.Next(100000, 999999).ToString();

    /// <summary>A heat-start message for <paramref name="heat"/> at EAF3, 15 Jan 2030 08:00 plant (Eastern) time.</summary>
    private static string HeatStart(string heat) =>
        $"<LadleTrackMessage><Header><Event>heatstart</Event><HeatNo>{heat}</HeatNo><Location>EAF3</Location><ComponentName></ComponentName><EventTime>300115080000</EventTime></Header><Data></Data></LadleTrackMessage>";

    [Fact]
    public async Task XMLReader_xml_events_reach_the_broker_with_their_source_and_every_folder_reports_its_status()
    {
        // The second source points to a folder that doesn't exist, so a failing status is reported
        // too.
        var (dir, id) = (TempDir(), "xr-" + S);
        WriteXml(dir, "heat.xml", HeatStart("XRH" + S), DateTime.UtcNow.AddSeconds(30));
        // Requests still reach the hosted API, and the recorder lets the test count them by path.
        var recorder = new ApiRecorder(api.Server.CreateHandler());
        using var services = XMLReaderServices(Config(api.Settings($$"""
            [ { "id": "{{id}}", "name": "Reader test", "path": "{{dir}}" }, { "id": "{{id}}-gone", "path": "{{dir}}/gone" } ]
            """, false)), recorder);

        var worker = await StartWorker(services);
        // Waits for exactly one broker message and at least two status reports, one per configured
        // folder.
        await Until(() => recorder.To("/broker/message").Count == 1 && recorder.To("/broker/source-status").Count >= 2);
        await worker.StopAsync(CancellationToken.None);

        // [..24] keeps "EAF3 2030-01-15 13:00:00", exactly 24 characters, dropping anything after
        // the seconds. 13:00 is five hours after the message's 08:00.
        Assert.Equal("EAF3 2030-01-15 13:00:00", Sql("SELECT CONCAT(EAFName, ' ', EAFStartTime) FROM Heat WHERE HeatName = @p0", "XRH" + S)?.ToString()?[..24]);
        Assert.Equal(id, Sql("SELECT SourceId FROM XmlFiles WHERE Message LIKE @p0", $"%XRH{S}%"));
        // LIMIT 1 because a folder's status can be reported more than once while the worker runs.
        Assert.Equal("1 Reader test", Sql("SELECT CONCAT(IsReadable, ' ', SourceName) FROM XmlSourceStatus WHERE SourceId = @p0 LIMIT 1", id));
        // The missing folder is stored as unreadable, with "Folder not found" as its error.
        Assert.Equal("0 Folder not found", Sql("SELECT CONCAT(IsReadable, ' ', LastError) FROM XmlSourceStatus WHERE SourceId = @p0 LIMIT 1", id + "-gone"));
    }

    [Fact]
    public async Task XMLReader_v1_logs_change_the_ladle_start_the_eaf_and_create_task_group_instances_and_tasks()
    {
        var ladle = Ladle("XRL" + S);
        var logIds = V1Rows(ladle, "XRE" + S);
        var recorder = new ApiRecorder(api.Server.CreateHandler());
        using var services = XMLReaderServices(Config(api.Settings($$"""[ { "id": "xr-v1", "path": "{{TempDir()}}" } ]""", true)), recorder);

        var worker = await StartWorker(services);
        // A call to /Task/by-names serves as the sign that the worker has reached the task rows.
        await Until(() => recorder.To("/Task/by-names").Count > 0);
        await worker.StopAsync(CancellationToken.None);
        // Deleted after stopping so other tests' workers don't read these V1 rows again.
        DeleteV1Rows(logIds);

        AssertV1Jobs(ladle, "XRE" + S);
    }

    [Fact]
    public async Task FeedFromV1_posts_xml_events_and_v1_logs()
    {
        var (dir, ladle) = (TempDir(), Ladle("XRM" + S));
        WriteXml(dir, "heat.xml", HeatStart("XRF" + S), DateTime.UtcNow.AddSeconds(30));
        var logIds = V1Rows(ladle, "XRG" + S);
        var recorder = new ApiRecorder(api.Server.CreateHandler());
        // FeedFromV1 takes its folders as a plain array of paths, not as source objects with ids.
        using var services = FeedFromV1Services(Config(api.Settings($"""[ "{dir}" ]""", true)), recorder);

        var worker = await StartWorker(services);
        await Until(() => recorder.To("/broker/message").Count > 0 && recorder.To("/Task/by-names").Count > 0);
        await worker.StopAsync(CancellationToken.None);
        DeleteV1Rows(logIds);

        Assert.Equal("EAF3 2030-01-15 13:00:00", Sql("SELECT CONCAT(EAFName, ' ', EAFStartTime) FROM Heat WHERE HeatName = @p0", "XRF" + S)?.ToString()?[..24]);
        AssertV1Jobs(ladle, "XRG" + S);
    }

    [Fact]
    public async Task V1_log_rows_a_fraction_of_a_second_after_the_start_are_queued_by_XMLReader_and_FeedFromV1()
    {
        // Five minutes ahead, rounded down to a whole second, so the row lies after any other
        // test's data.
        var t = DateTime.UtcNow.AddMinutes(5);
        t = t.AddTicks(-(t.Ticks % TimeSpan.TicksPerSecond));
        // Trace: with t at 12:05:07.000, the row is at .500 and reading starts at .200, so the row
        // is only 300 ms after the start. It must still be queued, which fails if the start is
        // compared at whole-second precision. SCOPE_IDENTITY returns the new LogId for cleanup.
        var logId = Sql("INSERT INTO V1RootLog (Timestamp, Root) VALUES (@p0, @p1); SELECT SCOPE_IDENTITY()", t.AddMilliseconds(500), "XRS" + S);
        var config = Config(api.Settings("[]", true));
        using var xmlReaderServices = XMLReaderServices(config, new ApiRecorder());
        using var feedFromV1Services = FeedFromV1Services(config, new ApiRecorder());
        var (xmlReaderQueue, feedFromV1Queue) = (new List<QueueElement>(), new List<v1::FeedFromV1.Models.QueueElement>());

        // ReadLogsAndQueue is called directly from a scope; no worker is started.
        await xmlReaderServices.CreateScope().ServiceProvider.GetRequiredService<FeedFromLogsService>().ReadLogsAndQueue(t.AddMilliseconds(200), xmlReaderQueue);
        await feedFromV1Services.CreateScope().ServiceProvider.GetRequiredService<v1::FeedFromV1.Services.FeedFromLogsService>().ReadLogsAndQueue(t.AddMilliseconds(200), feedFromV1Queue);
        // Deleted before the assertions so a failing assertion doesn't leave the row behind.
        Sql("DELETE FROM V1RootLog WHERE LogId = @p0", logId);

        // The match is exact, so the 500 ms must survive the read in both workers.
        Assert.Contains(t.AddMilliseconds(500), xmlReaderQueue.Select(q => q.timestamp));
        Assert.Contains(t.AddMilliseconds(500), feedFromV1Queue.Select(q => q.timestamp));
    }

    /// <summary>A ladle with its own location, component type, worker and a source event an hour ago.</summary>
    private static string Ladle(string name)
    {
        Sql("INSERT INTO Location (RootTypeId, LocationName, IsActive, LocationTypeId) VALUES (2, @p0, 1, 1)", name + "-LMF");
        Sql("INSERT INTO Root (RootName, RootTypeId, IsActive, LocationId, RootStateId) VALUES (@p0, 2, 1, 56, 204)", name);
        Sql("INSERT INTO ComponentType (RootTypeId, ComponentTypeName, IsRepair, IsTracked) VALUES (2, @p0, 0, 1)", name + "-Slag");
        Sql("INSERT INTO Worker (WorkerName, IsActive) VALUES (@p0, 1)", name + "-Op");
        // Inserted through a SELECT on the root name so the SourceEvent gets the RootId generated
        // just above.
        Sql("INSERT INTO SourceEvent (RootId, Timestamp, Identifier) SELECT RootId, @p1, 0 FROM Root WHERE RootName = @p0", name, DateTime.UtcNow.AddHours(-1));
        return name;
    }

    /// <summary>V1 log rows after now: a status change of the ladle, an EAF start, a task group instance and its task.</summary>
    private static object[] V1Rows(string ladle, string heat)
    {
        var t = DateTime.UtcNow.AddSeconds(30);
        // Truncating the ticks rounds down to a whole second; the rows are then placed 1 to 4 s
        // later, so their order is fixed.
        t = t.AddTicks(-(t.Ticks % TimeSpan.TicksPerSecond));
        // The state, its comments, the attention flag and the attention comments are what
        // AssertV1Jobs later reads back from Root.
        var root = Sql("INSERT INTO V1RootLog (Timestamp, Heat, Root, Location, State, StateComments, NeedsAttention, SupervisorInstructions, OperatorComments, AttentionComments, FreeOpen) VALUES (@p0, @p1, @p2, @p3, 'OOS - Other', 'relining', 1, '', '', 'check nozzle', ''); SELECT SCOPE_IDENTITY()",
            t.AddSeconds(1), heat, ladle, ladle + "-LMF");
        // An EAF2 row carrying the same heat, which must end up as that heat's EAFName.
        var eaf = Sql("INSERT INTO V1RootLog (Timestamp, Heat, Root, Location, State, StateComments, NeedsAttention, SupervisorInstructions, OperatorComments, AttentionComments, FreeOpen) VALUES (@p0, @p1, 'EAF2', 'EAF2', '', '', '', '', '', '', ''); SELECT SCOPE_IDENTITY()",
            t.AddSeconds(2), heat);
        var tgi = Sql("INSERT INTO V1TaskGroupLog (Timestamp, TaskGroup, Root, HeatName, Description, SourceEventId) VALUES (@p0, 'Ladle Turnaround', @p1, @p2, '', 0); SELECT SCOPE_IDENTITY()",
            t.AddSeconds(3), ladle, heat);
        // TaskGroupLogId ties the task to the group log just inserted. PerformedBy and
        // ComponentType name the worker and component type that Ladle created.
        var task = Sql("INSERT INTO V1TaskLog (Timestamp, StartTime, Comments, PerformedBy, Name, ComponentType, TaskName, TaskGroupLogId) VALUES (@p0, @p1, 'slag line patched', @p2, '', @p3, 'Patch', @p4); SELECT SCOPE_IDENTITY()",
            t.AddSeconds(4), t.AddMinutes(-10), ladle + "-Op", ladle + "-Slag", tgi);
        // DeleteV1Rows relies on this order: two V1RootLog ids, then the task group log, then the
        // task log.
        return new[] { root, eaf, tgi, task };
    }

    private static void DeleteV1Rows(object[] ids)
    {
        Sql("DELETE FROM V1RootLog WHERE LogId IN (@p0, @p1)", ids[0], ids[1]);
        Sql("DELETE FROM V1TaskGroupLog WHERE LogId = @p0", ids[2]);
        Sql("DELETE FROM V1TaskLog WHERE LogId = @p0", ids[3]);
    }

    private static void AssertV1Jobs(string ladle, string heat)
    {
        // CONCAT turns the NeedsAttention flag into "1".
        Assert.Equal("OOS - Other|relining|1|check nozzle", Sql("SELECT CONCAT(s.RootStateName, '|', r.StateComments, '|', r.NeedsAttention, '|', r.AttentionComments) FROM Root r JOIN RootState s ON s.RootStateId = r.RootStateId WHERE r.RootName = @p0", ladle));
        Assert.Equal("EAF2", Sql("SELECT EAFName FROM Heat WHERE HeatName = @p0", heat));
        Assert.Equal("Ladle Turnaround", Sql("SELECT g.TaskGroupName FROM TaskGroupInstance i JOIN TaskGroup g ON g.TaskGroupId = i.TaskGroupId JOIN Root r ON r.RootId = i.RootId WHERE r.RootName = @p0", ladle));
        // The worker is found through the TaskWorker link, so this checks that the task was
        // created and that its worker was assigned.
        Assert.Equal("slag line patched|" + ladle + "-Op", Sql("SELECT CONCAT(t.Comments, '|', w.WorkerName) FROM Task t JOIN Root r ON r.RootId = t.RootId JOIN TaskWorker tw ON tw.TaskId = t.TaskId JOIN Worker w ON w.WorkerId = tw.WorkerId WHERE r.RootName = @p0", ladle));
    }
}
