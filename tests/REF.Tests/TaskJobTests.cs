/*
 * Integration tests drive the task, task-group-instance (TGI), task-group and sequence-task
 * endpoints over HTTP. They check each outcome both in the JSON reply and by reading the database
 * tables directly. A static lazy seed runs once, when the first test instance is built, and every
 * test then sends JSON or form bodies through Send and reads tables back through Rows as
 * pipe-joined strings. Each test that writes uses a ladle, or a ladle and task group pair, that no
 * other test writes to, so their TGIs, tasks and heat changes do not overlap. Many expected ids
 * follow from how a TGI is placed on the latest source event of its root before the given
 * timestamp.
 */
using System.Globalization;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;

namespace REF.Tests;

/// <summary>
/// Tasks and task group instances (TGIs) through the API, on rows of ids 13300..13399 that the
/// class inserts first (ladles L13300..L13306 with two tapped heats each, tundish T13307 with sequence 13300,
/// tundish T13308 whose latest source event is its sequence 13302, the id of heat H13302 too,
/// component types, task groups and their templates, workers, parts, metric types).
/// </summary>
public class TaskJobTests : IClassFixture<RefApi>
{
    /// <summary>
    /// Lazy&lt;T&gt; built from a factory is thread-safe by default, so Seed runs at most once per
    /// process however many test instances xUnit creates. If Seed throws, the exception is cached
    /// and rethrown to every later constructor.
    /// </summary>
    private static readonly Lazy<bool> Seeded = new(Seed);
    private readonly HttpClient _client;

    public TaskJobTests(RefApi api)
    {
        // xUnit creates a new instance for each test, so this line runs every time, but only the
        // first access runs Seed; no request is sent before the rows exist.
        _ = Seeded.Value;
        // The client is created for the user name "tasker" with the permissions the endpoints
        // below need. The group-change test expects "tasker" in the change log's ChangedBy column.
        _client = api.ClientFor("tasker", "Task.Index", "Task.GetById", "Task.Create", "Task.Update", "Task.Delete",
            "Task.UpdateByParams", "Task.UpdateByNames", "Task.UpsertMetrics", "TaskGroup.Index", "TaskGroup.GetById",
            "TaskGroupInstance.Index", "TaskGroupInstance.GetById", "TaskGroupInstance.Create", "TaskGroupInstance.CreateByNames",
            "TaskGroupInstance.Update", "TaskGroupInstance.GetPreviewOfChangeAllForTgis", "TaskGroupInstance.ChangeAll",
            "TaskGroupInstance.PreviewTaskGroupChange", "TaskGroupInstance.ChangeTaskGroup", "Sequence.UpdateTaskByParams");
    }

    /// <summary>
    /// Builds the seed SQL as one script: seven ladles, two heats per ladle and one source event
    /// per heat, then deletes and inserts. It returns true only so it can back the Lazy field.
    /// </summary>
    private static bool Seed()
    {
        // Ladle i gets root id 13300+i with root type 2; the tundishes T13307 and T13308 are added
        // with type 3 in the script.
        var ladles = string.Join(",", Enumerable.Range(0, 7).Select(i => $"({13300 + i}, 'L{13300 + i}', 2)"));
        // Ladle 13300+i owns heats 13300+2i and 13301+2i, tapped a day apart at the same hour. For
        // ladle 13302 (i = 2) that gives heats 13304 and 13305, which the by-ids test relies on.
        var heats = string.Join(",", Enumerable.Range(0, 7).Select(i =>
            $"({13300 + 2 * i}, 'H{13300 + 2 * i}', {13300 + i}, '2031-01-01 10:00'), ({13301 + 2 * i}, 'H{13301 + 2 * i}', {13300 + i}, '2031-01-02 10:00')"));
        // Each heat gets a source event with the same id, on its ladle, at its tap time, with the
        // heat id as Identifier. A TGI's timestamp is matched against these events.
        var events = string.Join(",", Enumerable.Range(0, 7).Select(i =>
            $"({13300 + 2 * i}, {13300 + i}, '2031-01-01 10:00', {13300 + 2 * i}), ({13301 + 2 * i}, {13300 + i}, '2031-01-02 10:00', {13301 + 2 * i})"));
        // Deletes run from dependent rows (change log, metrics, workers, caches) to the rows they
        // reference, so the same fixed ids can be inserted on every run. Event 13314 gives tundish
        // T13308 a latest event whose Identifier, 13302, is both a sequence id and a heat id.
        // Groups 13300 and 13301 share the gate type but differ in their second template (well
        // versus plug), which the group-change test uses.
        Execute(@"
            DELETE FROM TaskGroupInstanceChangeLog WHERE TaskGroupInstanceId IN (SELECT TaskGroupInstanceId FROM TaskGroupInstance WHERE RootId BETWEEN 13300 AND 13399);
            DELETE FROM TaskMetric WHERE TaskId IN (SELECT TaskId FROM Task WHERE RootId BETWEEN 13300 AND 13399);
            DELETE FROM TaskWorker WHERE TaskId IN (SELECT TaskId FROM Task WHERE RootId BETWEEN 13300 AND 13399);
            DELETE FROM DressCache WHERE SourceEventId IN (SELECT SourceEventId FROM SourceEvent WHERE RootId BETWEEN 13300 AND 13399);
            DELETE FROM MetricCache WHERE SourceEventId IN (SELECT SourceEventId FROM SourceEvent WHERE RootId BETWEEN 13300 AND 13399);
            DELETE FROM Task WHERE RootId BETWEEN 13300 AND 13399;
            DELETE FROM TaskGroupInstance WHERE RootId BETWEEN 13300 AND 13399;
            DELETE FROM SourceEvent WHERE RootId BETWEEN 13300 AND 13399;
            DELETE FROM HeatEvent WHERE HeatId BETWEEN 13300 AND 13399;
            DELETE FROM Heat WHERE HeatId BETWEEN 13300 AND 13399;
            DELETE FROM Sequence WHERE SequenceId BETWEEN 13300 AND 13399;
            DELETE FROM RootEvent WHERE RootId BETWEEN 13300 AND 13399;
            DELETE FROM Root WHERE RootId BETWEEN 13300 AND 13399;
            DELETE FROM TaskTemplate WHERE TaskGroupId BETWEEN 13300 AND 13399;
            DELETE FROM TaskGroup WHERE TaskGroupId BETWEEN 13300 AND 13399;
            DELETE FROM ComponentType WHERE ComponentTypeId BETWEEN 13300 AND 13399;
            DELETE FROM MetricType WHERE MetricTypeId BETWEEN 13300 AND 13399;
            DELETE FROM Worker WHERE WorkerId BETWEEN 13300 AND 13399;
            DELETE FROM Part WHERE PartId BETWEEN 13300 AND 13399;
            DELETE FROM Location WHERE LocationId BETWEEN 13300 AND 13399;
            INSERT INTO Location (LocationId, RootTypeId, LocationName) VALUES (13300, 2, 'LOC13300'), (13301, 2, 'LOC13301');
            INSERT INTO Root (RootId, RootName, RootTypeId) VALUES " + ladles + @", (13307, 'T13307', 3), (13308, 'T13308', 3);
            INSERT INTO Heat (HeatId, HeatName, LadleId, TapStartTime) VALUES " + heats + @";
            INSERT INTO SourceEvent (SourceEventId, RootId, Timestamp, Identifier) VALUES " + events + @", (13314, 13308, '2031-01-03 08:00', 13302);
            INSERT INTO Sequence (SequenceId, SequenceName, TundishId, StopperRodOpen) VALUES (13300, 'S13300', 13307, '2031-01-03 08:00'), (13302, 'S13302', 13308, NULL);
            INSERT INTO ComponentType (ComponentTypeId, RootTypeId, ComponentTypeName, IsTracked, SortOrder) VALUES
              (13300, 2, 'CT13300 Gate', 1, 1), (13301, 2, 'CT13301 Well', 1, 2), (13302, 2, 'CT13302 Plug', 1, 3), (13303, 3, 'CT13303 Cover', 1, 1);
            INSERT INTO TaskGroup (TaskGroupId, TaskGroupName, RootTypeId) VALUES (13300, 'TG13300', 2), (13301, 'TG13301', 2), (13302, 'TG13302', 3);
            INSERT INTO TaskTemplate (TaskTemplateId, TaskTemplateName, TaskGroupId, ComponentTypeId) VALUES
              (13300, 'Change gate', 13300, 13300), (13301, 'Change well', 13300, 13301), (13302, 'Gate', 13301, 13300), (13303, 'Plug', 13301, 13302);
            INSERT INTO Worker (WorkerId, WorkerName) VALUES (13300, 'W13300'), (13301, 'W13301');
            INSERT INTO Part (PartId, PartName) VALUES (13300, 'P13300'), (13301, 'P13301');
            INSERT INTO MetricType (MetricTypeId, RootTypeId, MetricTypeName, CalculationCode) VALUES
              (13300, 2, 'MT13300', 'T'), (13301, 2, 'MT13301', 'H'), (13302, 3, 'MT13302', 'T');");
        return true;
    }

    /// <summary>
    /// Opens a new connection for each call and runs the whole script on it; the using declaration
    /// disposes the connection when the method returns.
    /// </summary>
    private static void Execute(string sql)
    {
        using var db = new CommonLibrary.Database.Database();
        db.Open(RefApi.ConnectionString);
        db.Execute(sql);
    }

    /// <summary>Each row of the query as its values joined by "|" (NULL as "-", times as yyyy-MM-dd HH:mm).</summary>
    private static List<string> Rows(string sql)
    {
        using var db = new CommonLibrary.Database.Database();
        db.Open(RefApi.ConnectionString);
        // Cells are formatted with the invariant culture so asserts do not depend on the machine's
        // locale. NULL becomes "-", times lose their seconds, and decimals lose trailing zeros
        // (7.50 gives "7.5", 9.00 gives "9"). The ! means a null result throws here rather than
        // returning an empty list.
        return db.ExecuteSelect(sql)!.Rows.Cast<System.Data.DataRow>().Select(r => string.Join("|", r.ItemArray.Select(v => v switch
        {
            DBNull => "-",
            DateTime d => d.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture),
            decimal m => m.ToString("0.##", CultureInfo.InvariantCulture),
            _ => Convert.ToString(v, CultureInfo.InvariantCulture)
        }))).ToList();
    }

    /// <summary>
    /// Returns the numeric status and the parsed body. An empty body yields default(JsonElement),
    /// whose ValueKind is Undefined, so callers must not read properties of it. A body that is not
    /// JSON makes Parse throw.
    /// </summary>
    private async Task<(int Status, JsonElement Body)> Send(HttpMethod method, string url, HttpContent? content = null)
    {
        var response = await _client.SendAsync(new HttpRequestMessage(method, url) { Content = content });
        var text = await response.Content.ReadAsStringAsync();
        // Clone gives an element that stays usable without the JsonDocument, which is not kept.
        return ((int)response.StatusCode, text.Length == 0 ? default : JsonDocument.Parse(text).RootElement.Clone());
    }

    /// <summary>
    /// UTF-8 JSON body. The $$ raw strings in the tests fill values in through {{ }} holes.
    /// </summary>
    private static StringContent Json(string json) => new(json, Encoding.UTF8, "application/json");

    /// <summary>
    /// Form-url-encoded body for the endpoints that bind form fields: the by-names task update, the
    /// location change and change-all.
    /// </summary>
    private static FormUrlEncodedContent Form(params (string Key, string Value)[] fields) =>
        new(fields.Select(f => KeyValuePair.Create(f.Key, f.Value)));

    /// <summary>
    /// Posts a by-names create and returns the TGI id from the nested result.result field, whether
    /// the TGI is new or reused. The assert ends the calling test at once if the reply is not 200.
    /// </summary>
    private async Task<int> CreateTgiByNames(string rootName, string taskGroup, string timestamp)
    {
        var (status, body) = await Send(HttpMethod.Post, "/task-group-instance/by-names",
            Json($$"""{"timestamp":"{{timestamp}}","taskGroup":"{{taskGroup}}","rootName":"{{rootName}}"}"""));
        Assert.Equal(200, status);
        return body.GetProperty("result").GetProperty("result").GetInt32();
    }

    /// <summary>
    /// Single throws unless the TGI has exactly one task of that component type, so a duplicate
    /// task also fails the test.
    /// </summary>
    private static int TaskIdOf(int tgiId, int componentTypeId) =>
        int.Parse(Rows($"SELECT TaskId FROM Task WHERE TaskGroupInstanceId = {tgiId} AND ComponentTypeId = {componentTypeId}").Single());

    // Create a TGI by names, as FeedFromV1's TaskService.CreateTGIs posts it (no locationName, extra fields).
    [Fact]
    public async Task CreateByNames_puts_the_tgi_on_the_latest_heat_before_it_finishes_that_heat_and_reuses_it()
    {
        // The body also carries heatName, description and sourceEventId. The asserts show source
        // event 13301, the latest event of L13300 before the timestamp, and not the 77 sent in the
        // body.
        const string body = """{"timestamp":"2031-01-02 14:00:00","taskGroup":"TG13300","rootName":"L13300","heatName":"H13301","description":"turnaround","sourceEventId":"77"}""";
        var (status, first) = await Send(HttpMethod.Post, "/task-group-instance/by-names", Json(body));

        Assert.Equal(200, status);
        Assert.True(first.GetProperty("success").GetBoolean());
        var tgiId = first.GetProperty("result").GetProperty("result").GetInt32();
        Assert.True(first.GetProperty("result").GetProperty("created").GetBoolean());
        // One TGI on the ladle, with group 13300, source event 13301 and the request timestamp cut
        // to minutes by Rows.
        Assert.Equal([$"{tgiId}|13300|13301|2031-01-02 14:00"],
            Rows("SELECT TaskGroupInstanceId, TaskGroupId, SourceEventId, CreationTimestamp FROM TaskGroupInstance WHERE RootId = 13300"));
        // Only the heat the TGI sits on is finished, at the TGI timestamp; the earlier heat 13300
        // stays open.
        Assert.Equal(["13300|-", "13301|2031-01-02 14:00"], Rows("SELECT HeatId, FinishedTime FROM Heat WHERE LadleId = 13300 ORDER BY HeatId"));
        Assert.Equal(["12"], Rows("SELECT HeatEventTypeId FROM HeatEvent WHERE HeatId = 13301"));
        // Exactly one root event of type 10 past the filter time is written for the ladle.
        Assert.Single(Rows("SELECT RootEventId FROM RootEvent WHERE RootId = 13300 AND RootEventTypeId = 10 AND Timestamp > '2026-01-01'"));

        // No heat between: the same TGI comes back, not created.
        var (againStatus, again) = await Send(HttpMethod.Post, "/task-group-instance/by-names", Json(body));
        Assert.Equal(200, againStatus);
        Assert.Equal(tgiId, again.GetProperty("result").GetProperty("result").GetInt32());
        // created false is what tells a reused TGI from a new one, since the id is the same either
        // way.
        Assert.False(again.GetProperty("result").GetProperty("created").GetBoolean());
    }

    [Fact]
    public async Task CreateByNames_names_an_unknown_task_group_or_root_with_400()
    {
        var (groupStatus, group) = await Send(HttpMethod.Post, "/task-group-instance/by-names",
            Json("""{"timestamp":"2031-01-02 14:00:00","taskGroup":"No such group","rootName":"L13300"}"""));
        var (rootStatus, root) = await Send(HttpMethod.Post, "/task-group-instance/by-names",
            Json("""{"timestamp":"2031-01-02 14:00:00","taskGroup":"TG13300","rootName":"No such root"}"""));

        // An unknown name is a 400 whose message quotes the name given, checked for the group and
        // the root separately; neither request writes a row.
        Assert.Equal(400, groupStatus);
        Assert.Equal("taskgroup No such group not found", group.GetProperty("result").GetString());
        Assert.Equal(400, rootStatus);
        Assert.Equal("root No such root not found", root.GetProperty("result").GetString());
    }

    // Update by names: the form FeedFromV1's TaskService.PerformTask sends for each V1 task row.
    [Fact]
    public async Task UpdateByNames_records_each_build_log_task_with_its_part_and_worker()
    {
        // The by-names update finds the task by TGI and component type name and resolves the
        // worker and part names to ids, as the joined row below shows.
        var tgiId = await CreateTgiByNames("L13301", "TG13300", "2031-01-02 14:00:00");

        var (gate, _) = await Send(HttpMethod.Patch, $"/Task/by-names?tgiId={tgiId}&componentTypeName=CT13300%20Gate",
            Form(("PerformTime", "2031-01-02 14:30:00"), ("Comments", "gate in"), ("OperatorsNames", "W13300"), ("PartName", "P13300")));
        var (well, _) = await Send(HttpMethod.Patch, $"/Task/by-names?tgiId={tgiId}&componentTypeName=CT13301%20Well",
            Form(("PerformTime", "2031-01-02 14:40:00"), ("Comments", ""), ("OperatorsNames", "W13301"), ("PartName", "P13301")));
        var (unknown, body) = await Send(HttpMethod.Patch, $"/Task/by-names?tgiId={tgiId}&componentTypeName=No%20such%20type",
            Form(("PerformTime", "2031-01-02 14:50:00")));

        Assert.Equal(200, gate);
        Assert.Equal(200, well);
        // Comments sent as an empty string are stored as NULL ("-"). The join yields one row per
        // task because each task got exactly one worker.
        Assert.Equal(["13300|13300|2031-01-02 14:30|gate in|13300", "13301|13301|2031-01-02 14:40|-|13301"], Rows(
            $"SELECT t.ComponentTypeId, t.PartId, t.PerformTime, t.Comments, tw.WorkerId FROM Task t JOIN TaskWorker tw ON tw.TaskId = t.TaskId WHERE t.TaskGroupInstanceId = {tgiId} ORDER BY t.ComponentTypeId"));
        // The unknown component type is refused with 400 and adds no third task.
        Assert.Equal(400, unknown);
        Assert.False(body.GetProperty("success").GetBoolean());
        Assert.Equal(2, Rows($"SELECT TaskId FROM Task WHERE TaskGroupInstanceId = {tgiId}").Count);
    }

    // Create by ids, set location, show, tasks, list.
    [Fact]
    public async Task Tgi_created_by_ids_is_listed_shown_with_its_tasks_and_moved_to_another_location()
    {
        // Root 13302 is ladle L13302 with heats 13304 and 13305. A timestamp after the first tap
        // but before the second places the TGI on source event 13304.
        var (status, created) = await Send(HttpMethod.Post, "/task-group-instance",
            Json("""{"taskGroupId":13300,"rootId":13302,"locationId":13300,"timestamp":"2031-01-01T12:00:00"}"""));
        Assert.Equal(200, status);
        var tgiId = created.GetProperty("result").GetProperty("result").GetInt32();
        Assert.Equal([$"13304|13300|2031-01-01 12:00"], Rows($"SELECT SourceEventId, LocationId, CreationTimestamp FROM TaskGroupInstance WHERE TaskGroupInstanceId = {tgiId}"));
        // Creating by ids also finishes heat 13304 at the TGI timestamp and stores the given
        // location as its service location.
        Assert.Equal(["2031-01-01 12:00|13300"], Rows("SELECT FinishedTime, ServiceLocationId FROM Heat WHERE HeatId = 13304"));
        // The gate task is made through the by-params update, so the TGI has exactly one task to
        // show below.
        await Send(HttpMethod.Patch, $"/Task?taskGroupInstanceId={tgiId}&componentTypeId=13300", Json("""{"performTime":"2031-01-01T12:30:00"}"""));

        // The location is sent as a form field, not JSON.
        var (moved, _) = await Send(HttpMethod.Patch, $"/task-group-instance/{tgiId}", Form(("locationId", "13301")));
        var (_, shown) = await Send(HttpMethod.Get, $"/task-group-instance/{tgiId}");
        var (_, withTasks) = await Send(HttpMethod.Get, $"/task-group-instance/{tgiId}/tasks");
        var (_, list) = await Send(HttpMethod.Get, "/task-group-instance");

        Assert.Equal(200, moved);
        var tgi = shown.GetProperty("result");
        Assert.Equal(13301, tgi.GetProperty("locationId").GetInt32());
        // identifier is the source event's Identifier, here heat id 13304.
        Assert.Equal(13304, tgi.GetProperty("identifier").GetInt32());
        Assert.Equal("CT13300 Gate", Assert.Single(tgi.GetProperty("tasks").EnumerateArray()).GetProperty("componentTypeName").GetString());
        // The /tasks view returns its tasks as one string, so only containment is checked.
        Assert.Contains("CT13300 Gate", withTasks.GetProperty("tasks").GetString());
        Assert.Contains(list.EnumerateArray(), t => t.GetProperty("taskGroupInstanceId").GetInt32() == tgiId);

        // An unknown instance, root or task group is answered with success false, not a 500.
        var (unknownStatus, unknown) = await Send(HttpMethod.Get, "/task-group-instance/0");
        // An unknown TGI id is answered 200 with the message in result, and the PATCH on id 0 also
        // returns 200. An unknown root on create is a 400; root 13399 lies in the cleared range
        // but is never inserted.
        Assert.Equal((200, "task group instance 0 not found"), (unknownStatus, unknown.GetProperty("result").GetString()));
        Assert.Equal(200, (await Send(HttpMethod.Patch, "/task-group-instance/0", Form(("locationId", "13301")))).Status);
        var (noRoot, _) = await Send(HttpMethod.Post, "/task-group-instance", Json("""{"taskGroupId":13300,"rootId":13399,"locationId":13300,"timestamp":"2031-01-01T12:00:00"}"""));
        Assert.Equal(400, noRoot);

        // A tundish's latest source event names a sequence, so the heat that shares its id is left alone.
        var (tundishStatus, _) = await Send(HttpMethod.Post, "/task-group-instance", Json("""{"taskGroupId":13302,"rootId":13308,"locationId":13300,"timestamp":"2031-01-03T12:00:00"}"""));
        // For a tundish the latest event's Identifier 13302 names sequence 13302. Heat 13302 of
        // ladle 13301 therefore keeps no finish time and no service location.
        Assert.Equal(200, tundishStatus);
        Assert.Equal(["-|-"], Rows("SELECT FinishedTime, ServiceLocationId FROM Heat WHERE HeatId = 13302"));
    }

    [Fact]
    public async Task Tgi_before_any_heat_of_the_root_is_not_created()
    {
        // The timestamp precedes both heats of root 13302, so there is no source event to place
        // the TGI on.
        var (status, body) = await Send(HttpMethod.Post, "/task-group-instance",
            Json("""{"taskGroupId":13300,"rootId":13302,"locationId":13300,"timestamp":"2030-06-01T12:00:00"}"""));

        // No TGI is made, yet the status is 200; the refusal is carried in result.message, with
        // result.result set to 0.
        Assert.Equal(200, status);
        Assert.Equal("Can't find source event", body.GetProperty("result").GetProperty("message").GetString());
        Assert.Equal(0, body.GetProperty("result").GetProperty("result").GetInt32());
    }

    // Task maintenance.
    [Fact]
    public async Task Task_is_created_updated_shown_listed_and_deleted()
    {
        var tgiId = await CreateTgiByNames("L13303", "TG13300", "2031-01-02 14:00:00");

        // No performTime is sent, so the task takes the TGI timestamp, as the next assert shows.
        var (createStatus, created) = await Send(HttpMethod.Post, "/Task", Json($$"""{"tgiId":{{tgiId}},"rootId":13303,"componentTypeId":13300}"""));
        Assert.Equal(200, createStatus);
        var taskId = created.GetProperty("result").GetInt32();
        Assert.Equal(["2031-01-02 14:00"], Rows($"SELECT PerformTime FROM Task WHERE TaskId = {taskId}"));

        // The same body is sent twice, the second time listing only worker 13301. The single
        // TaskWorker row left shows the operators list replaces the earlier set rather than adding
        // to it.
        var update = $$"""{"performTime":"2031-01-02T15:00:00","operators":[13300,13301],"part":13300,"quantity":2,"installComments":"in","removeComments":"out"}""";
        Assert.Equal(200, (await Send(HttpMethod.Patch, $"/Task/{taskId}", Json(update))).Status);
        Assert.Equal(200, (await Send(HttpMethod.Patch, $"/Task/{taskId}", Json(update.Replace("13300,13301", "13301")))).Status);
        Assert.Equal(["13300|2031-01-02 15:00|2|in|out"], Rows($"SELECT PartId, PerformTime, Quantity, Comments, RemoveComments FROM Task WHERE TaskId = {taskId}"));
        Assert.Equal(["13301"], Rows($"SELECT WorkerId FROM TaskWorker WHERE TaskId = {taskId}"));

        // with= asks for the related part, template and workers. These come back under PascalCase
        // names, while each worker's own fields are camelCase.
        var (_, shown) = await Send(HttpMethod.Get, $"/Task/{taskId}?with=part,template,workers");
        var task = shown.GetProperty("result");
        Assert.Equal("P13300", task.GetProperty("Part").GetProperty("PartName").GetString());
        Assert.Equal("Change gate", task.GetProperty("Template").GetProperty("TaskTemplateName").GetString());
        Assert.Equal("W13301", Assert.Single(task.GetProperty("Workers").EnumerateArray()).GetProperty("workerName").GetString());
        var (_, list) = await Send(HttpMethod.Get, "/Task");
        Assert.Contains(list.EnumerateArray(), t => t.GetProperty("taskId").GetInt32() == taskId);

        // The first delete removes the task and its worker rows; the second is a 400 whose message
        // names the id.
        var (deleted, _) = await Send(HttpMethod.Delete, $"/Task/{taskId}");
        var (again, body) = await Send(HttpMethod.Delete, $"/Task/{taskId}");
        Assert.Equal(200, deleted);
        Assert.Empty(Rows($"SELECT TaskId FROM Task WHERE TaskId = {taskId} UNION ALL SELECT TaskId FROM TaskWorker WHERE TaskId = {taskId}"));
        Assert.Equal(400, again);
        Assert.Equal($"The task #{taskId} does not exist.", body.GetProperty("result").GetString());

        // A task without a task group instance is deleted too.
        Execute("INSERT INTO Task (RootId, ComponentTypeId, PerformTime) VALUES (13303, 13301, '2031-01-02 16:00')");
        // MAX reads back the id, which the plain INSERT does not return.
        var loose = Rows("SELECT MAX(TaskId) FROM Task WHERE RootId = 13303 AND TaskGroupInstanceId IS NULL").Single();
        Assert.Equal(200, (await Send(HttpMethod.Delete, $"/Task/{loose}")).Status);
    }

    [Fact]
    public async Task Task_update_refuses_an_unknown_task_and_a_perform_time_of_another_tgi()
    {
        // Ladle 13303 has heats 13306 and 13307, and these two TGIs of group 13301 sit one on each
        // heat. The task is created on the second.
        await CreateTgiByNames("L13303", "TG13301", "2031-01-01 16:00:00");
        var tgiId = await CreateTgiByNames("L13303", "TG13301", "2031-01-02 16:00:00");
        var (_, created) = await Send(HttpMethod.Post, "/Task", Json($$"""{"tgiId":{{tgiId}},"rootId":13303,"componentTypeId":13302}"""));
        var taskId = created.GetProperty("result").GetInt32();

        // 01-01 17:00 falls after the first heat, whose TGI is another one.
        var (moved, movedBody) = await Send(HttpMethod.Patch, $"/Task/{taskId}", Json("""{"performTime":"2031-01-01T17:00:00","operators":[]}"""));
        // No task has id int.MaxValue, so the update is refused with that id in the message.
        var (unknown, unknownBody) = await Send(HttpMethod.Patch, "/Task/2147483647", Json("""{"operators":[]}"""));

        Assert.Equal(400, moved);
        Assert.EndsWith("does not belong to this TGI", movedBody.GetProperty("result").GetString());
        // The refused move leaves the perform time at the TGI timestamp the task was created with.
        Assert.Equal(["2031-01-02 16:00"], Rows($"SELECT PerformTime FROM Task WHERE TaskId = {taskId}"));
        Assert.Equal(400, unknown);
        Assert.Equal("TaskId 2147483647 not found", unknownBody.GetProperty("result").GetString());
    }

    // Task-group catalogue.
    [Fact]
    public async Task Task_groups_are_listed_by_root_type_and_shown_with_their_templates()
    {
        // rootTypeId 2 lists the ladle groups; TG13302 is of type 3 and so is absent.
        var (_, ladleGroups) = await Send(HttpMethod.Get, "/task-groups?rootTypeId=2");
        var (_, shown) = await Send(HttpMethod.Get, "/task-groups/13301?rootTypeId=2");
        // Asking for group 13301 under root type 3 is a 200 with success false, because that group
        // is of type 2.
        var (otherTypeStatus, otherType) = await Send(HttpMethod.Get, "/task-groups/13301?rootTypeId=3");

        var names = ladleGroups.GetProperty("result").EnumerateArray().Select(g => g.GetProperty("taskGroupName").GetString()).ToList();
        Assert.Contains("TG13300", names);
        Assert.DoesNotContain("TG13302", names);
        Assert.Equal("TG13301", shown.GetProperty("result").GetProperty("taskGroupName").GetString());
        // template is one string holding the component type names of the group's templates: gate
        // and plug for 13301.
        var template = shown.GetProperty("result").GetProperty("template").GetString()!;
        Assert.Contains("CT13300 Gate", template);
        Assert.Contains("CT13302 Plug", template);
        Assert.Equal(200, otherTypeStatus);
        Assert.False(otherType.GetProperty("success").GetBoolean());
        Assert.Equal("TaskGroupId = 13301 not found", otherType.GetProperty("result").GetString());
    }

    // A task metric is inserted, changed, deleted; only a 'T' metric of the task's root type is allowed.
    [Fact]
    public async Task Task_metric_is_upserted_and_deleted_and_only_an_entered_metric_of_the_roots_type_is_allowed()
    {
        // The task's root is ladle 13304, of root type 2.
        var tgiId = await CreateTgiByNames("L13304", "TG13300", "2031-01-01 14:00:00");
        var (_, created) = await Send(HttpMethod.Post, "/Task", Json($$"""{"tgiId":{{tgiId}},"rootId":13304,"componentTypeId":13300}"""));
        var taskId = created.GetProperty("result").GetInt32();
        // Joins every value of metric 13300 for the task; an empty string means no row is left.
        string Metric() => string.Join(",", Rows($"SELECT Value FROM TaskMetric WHERE TaskId = {taskId} AND MetricTypeId = 13300"));

        // value 7.5 inserts a row, 9 replaces it, and a request without value deletes it.
        Assert.Equal(200, (await Send(HttpMethod.Patch, $"/Task/task-metric?taskId={taskId}&metricTypeId=13300&value=7.5")).Status);
        Assert.Equal("7.5", Metric());
        Assert.Equal(200, (await Send(HttpMethod.Patch, $"/Task/task-metric?taskId={taskId}&metricTypeId=13300&value=9")).Status);
        Assert.Equal("9", Metric());
        Assert.Equal(200, (await Send(HttpMethod.Patch, $"/Task/task-metric?taskId={taskId}&metricTypeId=13300")).Status);
        Assert.Equal("", Metric());

        // 13301 is a type-2 metric with code 'H' and 13302 is a type-3 metric. Both are refused,
        // while the type-2 'T' metric 13300 above was accepted.
        foreach (var refused in new[] { 13301, 13302 })
        {
            var (status, body) = await Send(HttpMethod.Patch, $"/Task/task-metric?taskId={taskId}&metricTypeId={refused}&value=1");
            Assert.Equal(400, status);
            Assert.Equal($"MetricTypeId {refused} not allowed", body.GetProperty("result").GetString());
        }
        // An unknown task is refused with its own message, checked word for word.
        var (unknown, unknownBody) = await Send(HttpMethod.Patch, "/Task/task-metric?taskId=2147483647&metricTypeId=13300&value=1");
        Assert.Equal(400, unknown);
        Assert.Equal("TaskId 2147483647 Not found", unknownBody.GetProperty("result").GetString());
    }

    // Update by ids: finds or creates the task, applies only the fields given, upserts its metrics.
    [Fact]
    public async Task UpdateByParams_creates_the_task_then_changes_only_the_fields_sent()
    {
        var tgiId = await CreateTgiByNames("L13304", "TG13301", "2031-01-02 14:00:00");
        // The same URL addresses the plug task of this TGI: the first call creates it and the
        // second updates it.
        var url = $"/Task?taskGroupInstanceId={tgiId}&componentTypeId=13302";

        var (first, _) = await Send(HttpMethod.Patch, url, Json(
            """{"performTime":"2031-01-02T14:20:00","comments":"plug in","operators":[13300,13301],"partName":"P13301","taskMetrics":[{"metricTypeId":13300,"metricValue":3}]}"""));
        // The second body sends only operator names and a metric; part, perform time and comments
        // are left out.
        var (second, _) = await Send(HttpMethod.Patch, url, Json(
            """{"operatorsNames":"W13300","taskMetrics":[{"metricTypeId":13300,"metricValue":4}]}"""));

        Assert.Equal(200, first);
        Assert.Equal(200, second);
        var taskId = TaskIdOf(tgiId, 13302);
        // Fields left out of the second call keep the first call's values, and RootId comes from
        // the TGI's ladle.
        Assert.Equal(["13304|13301|2031-01-02 14:20|plug in"], Rows($"SELECT RootId, PartId, PerformTime, Comments FROM Task WHERE TaskId = {taskId}"));
        // Operators given by name replace the earlier pair with W13300 alone.
        Assert.Equal(["13300"], Rows($"SELECT WorkerId FROM TaskWorker WHERE TaskId = {taskId}"));
        // Metric 13300 keeps a single row, its value changed from 3 to 4.
        Assert.Equal(["13300|4"], Rows($"SELECT MetricTypeId, Value FROM TaskMetric WHERE TaskId = {taskId}"));
    }

    // Update by sequence: the sequence's Tundish Turnaround TGI is made on a source event of the sequence.
    [Fact]
    public async Task UpdateTask_of_a_sequence_makes_its_turnaround_tgi_and_records_the_task()
    {
        // Sequence 13300 has tundish 13307, and type 13303 is the type-3 cover. Metric 13302 is a
        // type-3 'T' metric, so it is accepted.
        var (status, _) = await Send(HttpMethod.Patch, "/Sequence/13300/task?componentTypeId=13303", Json(
            """{"performTime":"2031-01-03T20:00:00","comments":"cover on","operators":[13300],"taskMetrics":[{"metricTypeId":13302,"metricValue":2}]}"""));
        var (unknown, body) = await Send(HttpMethod.Patch, "/Sequence/2147483647/task?componentTypeId=13303", Json("{}"));

        Assert.Equal(200, status);
        // The task's TGI is in the group named Tundish Turnaround. It sits on a source event whose
        // Identifier is sequence id 13300 and whose timestamp equals the perform time.
        Assert.Equal(["13300|2031-01-03 20:00|Tundish Turnaround|cover on|2"], Rows(@"
            SELECT se.Identifier, se.Timestamp, tg.TaskGroupName, t.Comments, tm.Value FROM Task t
            JOIN TaskGroupInstance tgi ON tgi.TaskGroupInstanceId = t.TaskGroupInstanceId JOIN TaskGroup tg ON tg.TaskGroupId = tgi.TaskGroupId
            JOIN SourceEvent se ON se.SourceEventId = tgi.SourceEventId JOIN TaskMetric tm ON tm.TaskId = t.TaskId
            WHERE t.RootId = 13307"));
        // The metric value is also written to MetricCache against the tundish's source event.
        Assert.Equal(["2"], Rows("SELECT mc.Value FROM MetricCache mc JOIN SourceEvent se ON se.SourceEventId = mc.SourceEventId WHERE se.RootId = 13307 AND mc.MetricTypeId = 13302"));
        Assert.Equal(400, unknown);
        // An unknown sequence is a 400 whose message names it.
        Assert.Equal("Sequence 2147483647 does not exist", body.GetProperty("result").GetString());
    }

    // "Change all" previews each template with the part now on the root, then records them all.
    [Fact]
    public async Task Change_all_installs_the_previewed_parts_with_the_operators()
    {
        // The first TGI, on ladle 13305's first heat, installs P13300 on the gate and P13301 on
        // the well. The second TGI, on the next heat, starts with no tasks.
        var firstTgi = await CreateTgiByNames("L13305", "TG13300", "2031-01-01 14:00:00");
        await Send(HttpMethod.Patch, $"/Task?taskGroupInstanceId={firstTgi}&componentTypeId=13300", Json("""{"performTime":"2031-01-01T14:10:00","partId":13300}"""));
        await Send(HttpMethod.Patch, $"/Task?taskGroupInstanceId={firstTgi}&componentTypeId=13301", Json("""{"performTime":"2031-01-01T14:20:00","partId":13301}"""));
        var tgiId = await CreateTgiByNames("L13305", "TG13300", "2031-01-02 14:00:00");

        // The preview pairs each template's component type with the part the earlier tasks put on
        // the root. Its order is not asserted, so the pairs are sorted first.
        var (_, preview) = await Send(HttpMethod.Get, $"/task-group-instance/{tgiId}/preview-change-all");
        // change-all takes the operators as one comma-separated form field.
        var (status, body) = await Send(HttpMethod.Post, $"/task-group-instance/{tgiId}/change-all", Form(("operatorsCSV", "13300,13301")));

        Assert.Equal(["13300:P13300", "13301:P13301"], preview.EnumerateArray()
            .Select(p => $"{p.GetProperty("componentTypeId").GetInt32()}:{p.GetProperty("partName").GetString()}").OrderBy(p => p));
        Assert.Equal(200, status);
        Assert.Equal("Success", body.GetProperty("result").GetString());
        // Both tasks get the previewed parts, the TGI timestamp as perform time and both workers.
        // TaskWorkerIds reads the worker ids back as one comma-joined value.
        Assert.Equal(["13300|13300|2031-01-02 14:00|13300,13301", "13301|13301|2031-01-02 14:00|13300,13301"], Rows(
            $"SELECT ComponentTypeId, PartId, PerformTime, TaskWorkerIds(TaskId) FROM Task WHERE TaskGroupInstanceId = {tgiId} ORDER BY ComponentTypeId"));
    }

    // A TGI changes task group: tasks of the new templates stay, the rest orphan or go, missing ones are made.
    [Fact]
    public async Task Task_group_change_is_previewed_then_keeps_deletes_and_creates_tasks()
    {
        // TG13300 has gate and well templates and TG13301 has gate and plug. A switch therefore
        // keeps the gate task, leaves the well task without a template and needs a new plug task.
        var tgiId = await CreateTgiByNames("L13306", "TG13300", "2031-01-02 14:00:00");
        await Send(HttpMethod.Patch, $"/Task?taskGroupInstanceId={tgiId}&componentTypeId=13300", Json("""{"performTime":"2031-01-02T14:10:00"}"""));
        await Send(HttpMethod.Patch, $"/Task?taskGroupInstanceId={tgiId}&componentTypeId=13301", Json("""{"performTime":"2031-01-02T14:20:00"}"""));
        var gateTask = TaskIdOf(tgiId, 13300);
        var wellTask = TaskIdOf(tgiId, 13301);

        // The switch to 13301 is previewed. A switch to the group the TGI already has is a 400
        // with isValid false.
        var (previewStatus, preview) = await Send(HttpMethod.Get, $"/task-group-instance/{tgiId}/preview-task-group-change?newTaskGroupId=13301");
        var (sameStatus, same) = await Send(HttpMethod.Get, $"/task-group-instance/{tgiId}/preview-task-group-change?newTaskGroupId=13300");

        Assert.Equal(200, previewStatus);
        var p = preview.GetProperty("result");
        Assert.Equal("TG13300>TG13301", $"{p.GetProperty("currentTaskGroupName").GetString()}>{p.GetProperty("newTaskGroupName").GetString()}");
        Assert.Equal(gateTask, Assert.Single(p.GetProperty("tasksToKeep").EnumerateArray()).GetProperty("taskId").GetInt32());
        Assert.Equal(wellTask, Assert.Single(p.GetProperty("tasksToOrphan").EnumerateArray()).GetProperty("taskId").GetInt32());
        Assert.Equal(13302, Assert.Single(p.GetProperty("tasksToCreate").EnumerateArray()).GetProperty("componentTypeId").GetInt32());
        Assert.Equal(400, sameStatus);
        Assert.False(same.GetProperty("result").GetProperty("isValid").GetBoolean());

        // taskIdsToDelete turns the would-be orphan into a deletion, which gives 1 kept, 0
        // orphaned and 1 created.
        var (status, changed) = await Send(HttpMethod.Patch, $"/task-group-instance/{tgiId}/task-group",
            Json($$"""{"newTaskGroupId":13301,"reason":"gate and plug only","taskIdsToDelete":[{{wellTask}}]}"""));
        var (againStatus, _) = await Send(HttpMethod.Patch, $"/task-group-instance/{tgiId}/task-group", Json("""{"newTaskGroupId":13301}"""));

        Assert.Equal(200, status);
        var r = changed.GetProperty("result");
        // JsonElement.ToString gives a number's raw text, so the three counts join as 1/0/1.
        Assert.Equal("1/0/1", $"{r.GetProperty("tasksKept")}/{r.GetProperty("tasksOrphaned")}/{r.GetProperty("tasksCreated")}");
        var newTask = Assert.Single(r.GetProperty("newTaskIds").EnumerateArray()).GetInt32();
        Assert.Equal(["13301"], Rows($"SELECT TaskGroupId FROM TaskGroupInstance WHERE TaskGroupInstanceId = {tgiId}"));
        // The kept gate task keeps its id and the new plug task joins it; the well task is gone.
        Assert.Equal([$"{gateTask}|13300", $"{newTask}|13302"], Rows($"SELECT TaskId, ComponentTypeId FROM Task WHERE TaskGroupInstanceId = {tgiId} ORDER BY ComponentTypeId"));
        // The change log records the old and new groups, the client's user name and the reason.
        Assert.Equal(["13300|13301|tasker|gate and plug only"], Rows($"SELECT OldTaskGroupId, NewTaskGroupId, ChangedBy, Reason FROM TaskGroupInstanceChangeLog WHERE TaskGroupInstanceId = {tgiId}"));
        // The TGI is already on 13301, so repeating the change is refused.
        Assert.Equal(400, againStatus);
    }
}
