/*
 * Exercises the ladle endpoints of the hosted API against a fixed set of rows that the class
 * writes straight into the database, then checks both the JSON answers and the stored rows. The
 * static Lazy runs the seeding script once per test process, when the first test instance is
 * built, so every test starts from the same ladles, locations, worker and component type in the
 * 10000..10019 range. Most tests send requests through a client whose token carries the listed
 * permission keys and parse answers with Json, which checks the status first. Sql and Value read
 * and write the database directly. Tests that add heats name them with NewHeatName so reruns never
 * collide with rows left by earlier runs.
 */
using System.Data;
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using Microsoft.Data.SqlClient;

namespace REF.Tests;

/// <summary>
/// Ladles through the API, on rows of ids 10000..10019 that the class inserts first:
/// locations J10-Q1/Q2 (queue), J10-TD (turnaround), J10-A..H; ladles J10-L0..L7; tundish J10-T0;
/// worker J10-W; ladle component type 10000. Each test works on ladles of its own.
/// </summary>
public class LadleJobTests : IClassFixture<RefApi>
{
    /// <summary>
    /// Lazy&lt;T&gt; built from a factory defaults to ExecutionAndPublication, so Seed runs at most
    /// once even if test instances are built concurrently; if Seed throws, the cached exception is
    /// rethrown on every later access and all tests fail the same way.
    /// </summary>
    private static readonly Lazy<bool> Seeded = new(Seed);
    /// <summary>
    /// xUnit builds a new class instance per test, so each test gets its own client with the same
    /// token.
    /// </summary>
    private readonly HttpClient _client;

    public LadleJobTests(RefApi api)
    {
        // Reading Value forces the seed to finish before any request is sent; the result itself is
        // discarded.
        _ = Seeded.Value;
        // The user name "ladler" is what later assertions find in event descriptions and in the
        // UpdatedBy and AcknowledgedBy columns.
        _client = api.ClientFor("ladler", "Ladle.GetPlantOverview", "Ladle.GetList", "Ladle.GetById", "Ladle.GetComponent",
            "Ladle.GetHeats", "Ladle.GetTaskGroupInstances", "Ladle.GetCampaigns", "Ladle.GetLadleCampaigns",
            "Ladle.GetComponentCampaigns", "Ladle.ChangeLocation", "Ladle.ChangeCurrentStatus", "Ladle.GetTapTempAlertConfiguration",
            "Ladle.UpdateTapTempAlertConfiguration", "Ladle.GetTapTempAlerts", "Ladle.AcknowledgeTapTempAlert", "Heat.UpdateEafStart");
    }

    /// <summary>
    /// Runs once and returns true only so it can serve as the Lazy factory.
    /// </summary>
    private static bool Seed()
    {
        // Deletes go from rows that reference roots and locations down to the roots and locations
        // themselves, so the script can be rerun on a database that still holds rows from earlier
        // runs. Ladles L0..L3 stand on J10-A..D, L4..L7 have no location, L8 stands on the
        // inactive J10-OFF, and only L3 gets a source event. Location 331 lies outside the cleared
        // range, so it is inserted only when missing.
        Sql(@"
            DELETE FROM LadleTapTempAlert WHERE RootId BETWEEN 10000 AND 10019;
            DELETE FROM Task WHERE RootId BETWEEN 10000 AND 10019;
            DELETE FROM TaskGroupInstance WHERE RootId BETWEEN 10000 AND 10019;
            DELETE FROM SourceEvent WHERE RootId BETWEEN 10000 AND 10019;
            DELETE FROM RootEvent WHERE RootId BETWEEN 10000 AND 10019;
            DELETE FROM LadleStatus WHERE LadleId BETWEEN 10000 AND 10019;
            DELETE FROM Heat WHERE LadleId BETWEEN 10000 AND 10019;
            DELETE FROM Root WHERE RootId BETWEEN 10000 AND 10019;
            DELETE FROM Location WHERE LocationId BETWEEN 10000 AND 10019;
            DELETE FROM Worker WHERE WorkerId = 10000;
            DELETE FROM ComponentType WHERE ComponentTypeId = 10000;
            INSERT INTO Location (LocationId, RootTypeId, LocationName, LocationTypeId, SortOrder) VALUES
              (10000, 2, 'J10-Q1', 3, 10000), (10001, 2, 'J10-Q2', 3, 10001), (10002, 2, 'J10-TD', 1, 10002),
              (10003, 2, 'J10-A', NULL, 10003), (10004, 2, 'J10-B', NULL, 10004), (10005, 2, 'J10-C', NULL, 10005),
              (10006, 2, 'J10-D', NULL, 10006), (10007, 2, 'J10-E', NULL, 10007), (10008, 2, 'J10-F', NULL, 10008),
              (10009, 2, 'J10-G', NULL, 10009), (10010, 2, 'J10-H', NULL, 10010);
            INSERT INTO Location (LocationId, RootTypeId, LocationName, IsActive) VALUES (10011, 2, 'J10-OFF', 0);
            INSERT INTO Root (RootId, RootName, RootTypeId, LocationId) VALUES
              (10000, 'J10-L0', 2, 10003), (10001, 'J10-L1', 2, 10004), (10002, 'J10-L2', 2, 10005), (10003, 'J10-L3', 2, 10006),
              (10004, 'J10-L4', 2, NULL), (10005, 'J10-L5', 2, NULL), (10006, 'J10-L6', 2, NULL), (10007, 'J10-L7', 2, NULL),
              (10008, 'J10-T0', 3, NULL), (10009, 'J10-L8', 2, 10011);
            INSERT INTO Worker (WorkerId, WorkerName) VALUES (10000, 'J10-W');
            INSERT INTO ComponentType (ComponentTypeId, RootTypeId, ComponentTypeName, IsTracked, SortOrder) VALUES (10000, 2, 'J10 Barrel', 1, 1);
            INSERT INTO SourceEvent (RootId, Timestamp, Identifier) VALUES (10003, UTC_TIMESTAMP(3) - INTERVAL 1 HOUR, 0);
            -- a ladle location the slide-gate rule names by id (RH)
            INSERT INTO Location (LocationId, RootTypeId, LocationName, LocationTypeId)
              SELECT 331, 2, 'J10-RH', NULL FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM Location WHERE LocationId = 331);");
        // The value is never used; only the completed seeding matters.
        return true;
    }

    /// <summary>Runs SQL with named parameters (@a ...) on the stand-in; the first result set.</summary>
    internal static DataTable Sql(string sql, params (string Name, object Value)[] args)
    {
        // A fresh connection per call, so no state or open transaction carries between statements
        // of different calls.
        using var connection = new SqlConnection(RefApi.ConnectionString);
        connection.Open();
        using var command = new SqlCommand(sql, connection);
        // Each (name, value) pair becomes a parameter whose SQL type is inferred from the .NET
        // value.
        foreach (var (name, value) in args) command.Parameters.AddWithValue(name, value);
        var table = new DataTable();
        // In a batch such as "INSERT ...; SELECT ..." the INSERT returns no result set, so the
        // reader's first result set is the SELECT.
        using var reader = command.ExecuteReader();
        // Load reads the first result set into the table; an INSERT-only batch yields a table with
        // no rows.
        table.Load(reader);
        return table;
    }

    /// <summary>
    /// First column of the first row; with no rows, Rows[0] throws instead of returning null.
    /// </summary>
    private static object Value(string sql, params (string, object)[] args) => Sql(sql, args).Rows[0][0];

    /// <summary>
    /// Eight hex characters from a new Guid give names like "J10L" followed by 8 characters, 12 in
    /// all, unique enough to avoid clashes across runs.
    /// </summary>
    private static string NewHeatName() => "J10L" + Guid.NewGuid().ToString("N")[..8];

    private async Task<JsonElement> Json(HttpResponseMessage response, HttpStatusCode expected = HttpStatusCode.OK)
    {
        // The body is read before the status check so a failure message shows both the code and
        // the body.
        var body = await response.Content.ReadAsStringAsync();
        Assert.True(expected == response.StatusCode, $"{(int)response.StatusCode}: {body}");
        // Parse throws on an empty body, so this helper cannot be used for 204 answers.
        return JsonDocument.Parse(body).RootElement;
    }

    /// <summary>
    /// All ladle PATCH endpoints take their arguments from the query string, so no content is sent.
    /// </summary>
    private Task<HttpResponseMessage> Patch(string url) => _client.PatchAsync(url, null);

    [Fact]
    public async Task ListsOverviewAndDetailsShowTheLadleWhereItStands()
    {
        // All three list forms must show L0 at J10-A and list L8 even though its location is
        // inactive.
        foreach (var url in new[] { "/Ladle", "/Ladle/all", "/Ladle?with=components" })
        {
            var ladles = (await Json(await _client.GetAsync(url))).EnumerateArray().ToList();
            var ladle = ladles.Single(l => l.GetProperty("rootId").GetInt32() == 10000);
            Assert.Equal("J10-L0", ladle.GetProperty("rootName").GetString());
            Assert.Equal("J10-A", ladle.GetProperty("location").GetProperty("locationName").GetString());
            // A ladle on an inactive location is listed, without the location.
            Assert.Equal(JsonValueKind.Null, ladles.Single(l => l.GetProperty("rootId").GetInt32() == 10009).GetProperty("location").ValueKind);
        }

        // Locations are keyed by id as a string. Occupied J10-A (10003) reports L0 and one state
        // id, while empty J10-H (10010) reports another.
        var overview = await Json(await _client.GetAsync("/Ladle/plant-overview"));
        var slot = overview.GetProperty("locations").GetProperty("10003");
        Assert.Equal(10000, slot.GetProperty("rootId").GetInt32());
        Assert.Equal(3, slot.GetProperty("locationStateId").GetInt32());
        Assert.Equal(1, overview.GetProperty("locations").GetProperty("10010").GetProperty("locationStateId").GetInt32());

        Assert.Equal("J10-L0", (await Json(await _client.GetAsync("/Ladle/details?rootId=10000"))).GetProperty("rootName").GetString());
        Assert.Equal("J10-A", (await Json(await _client.GetAsync("/Ladle/10000/components"))).GetProperty("location").GetProperty("locationName").GetString());
        // Unlike the lists, the components view still reports the inactive location's id for L8.
        Assert.Equal(10011, (await Json(await _client.GetAsync("/Ladle/10009/components"))).GetProperty("locationId").GetInt32());
    }

    [Fact]
    public async Task UnknownLadleIsNoContentForDetailsAndAProblemForComponents()
    {
        // Id 10019 lies in the cleared range and is never seeded, so no root has it.
        Assert.Equal(HttpStatusCode.NoContent, (await _client.GetAsync("/Ladle/details?rootId=10019")).StatusCode);
        Assert.Equal(HttpStatusCode.InternalServerError, (await _client.GetAsync("/Ladle/10019/components")).StatusCode);
    }

    [Fact]
    public async Task HistoryListsTheLadlesHeatsTgisAndCampaigns()
    {
        // Both heats belong to L7 and are four days apart; the list comes newest first, so late
        // precedes early, and a from filter between them leaves only late.
        string early = NewHeatName(), late = NewHeatName();
        Sql("INSERT INTO Heat (HeatName, LadleId, TapStartTime) VALUES (@a, 10007, '2035-01-01 10:00'), (@b, 10007, '2035-01-05 10:00')",
            ("@a", early), ("@b", late));
        // Value returns MAX(SourceEventId) because the INSERT in the batch produces no result set.
        var sourceEvent = Convert.ToInt32(Value("INSERT INTO SourceEvent (RootId, Timestamp, Identifier) VALUES (10007, '2035-01-01 12:00', 0); SELECT MAX(SourceEventId) FROM SourceEvent WHERE RootId = 10007"));
        // The instance copies its group id from the TaskGroup named "Ladle Turnaround"; if that
        // group is absent nothing is inserted, MAX yields NULL and Convert.ToInt32 throws on
        // DBNull.
        var tgi = Convert.ToInt32(Value(@"INSERT INTO TaskGroupInstance (TaskGroupId, RootId, SourceEventId, CreationTimestamp)
            SELECT TaskGroupId, 10007, @s, '2035-01-02 08:00' FROM TaskGroup WHERE TaskGroupName = 'Ladle Turnaround';
            SELECT MAX(TaskGroupInstanceId) FROM TaskGroupInstance WHERE RootId = 10007", ("@s", sourceEvent)));
        // The task links L7, component type 10000 and the instance, which the campaign endpoints
        // below must find.
        var task = Convert.ToInt32(Value(@"INSERT INTO Task (RootId, ComponentTypeId, TaskGroupInstanceId, PerformTime) VALUES (10007, 10000, @t, '2035-01-02 09:00');
            SELECT MAX(TaskId) FROM Task WHERE RootId = 10007", ("@t", tgi)));

        var heats = (await Json(await _client.GetAsync("/Ladle/10007/heats"))).EnumerateArray().Select(h => h.GetProperty("heatName").GetString());
        Assert.Equal(new[] { late, early }, heats);
        var fromThird = (await Json(await _client.GetAsync("/Ladle/10007/heats?from=2035-01-03T00:00:00Z"))).EnumerateArray();
        Assert.Equal(late, Assert.Single(fromThird).GetProperty("heatName").GetString());

        // The window spans the instance's creation time, so exactly this instance is expected.
        var tgis = await Json(await _client.GetAsync("/Ladle/10007/tgis?from=2035-01-01&to=2035-01-03"));
        Assert.Equal(tgi, Assert.Single(tgis.EnumerateArray()).GetProperty("taskGroupInstanceId").GetInt32());

        Assert.Contains((await Json(await _client.GetAsync("/Ladle/campaigns"))).EnumerateArray(), c => c.GetProperty("taskId").GetInt32() == task);
        var component = Assert.Single((await Json(await _client.GetAsync("/Ladle/10007/components/10000/campaigns"))).EnumerateArray());
        Assert.Equal(tgi, component.GetProperty("taskGroupInstanceId").GetInt32());
        // Of L7's heats in the window, the campaign is expected to count exactly one.
        var campaign = Assert.Single((await Json(await _client.GetAsync("/Ladle/ladle-campaigns?ladleId=10007&from=2035-01-01"))).EnumerateArray());
        Assert.Equal(1, campaign.GetProperty("heatCount").GetInt32());
    }

    [Fact]
    public async Task MovingOntoAnOccupiedLocationBumpsTheOccupantToTheQueue()
    {
        // L1 moves from J10-B onto J10-C, where L2 stands.
        var moved = await Json(await Patch("/Ladle/location?rootId=10001&locationId=10005"));
        Assert.True(moved.GetProperty("success").GetBoolean());

        Assert.Equal(10005, Convert.ToInt32(Value("SELECT LocationId FROM Root WHERE RootId = 10001")));
        // L2 must end on a location of type 3, the type the seed gives J10-Q1 and J10-Q2.
        Assert.Equal(3, Convert.ToInt32(Value("SELECT l.LocationTypeId FROM Root r JOIN Location l ON l.LocationId = r.LocationId WHERE r.RootId = 10002")));
        var events = Sql("SELECT RootEventTypeId, Description FROM RootEvent WHERE RootId = 10001 ORDER BY RootEventId").AsEnumerable().ToList();
        // Two events for the moved ladle, ordered by id; the first names the bumped ladle and the
        // location it left.
        Assert.Equal(new[] { 9, 3 }, events.Select(e => Convert.ToInt32(e[0])));
        Assert.Contains("J10-L2 bumped from J10-C", events[0][1].ToString());
    }

    [Fact]
    public async Task MovingToTheTurnaroundCreatesTheTurnaroundTgiOnce()
    {
        // L3 moves from J10-D to J10-TD, the seeded location of type 1, and the answer reports a
        // newly created instance id.
        var first = await Json(await Patch("/Ladle/location?rootId=10003&locationId=10002"));
        var tgiResult = first.GetProperty("result").GetProperty("tgiResult");
        Assert.True(tgiResult.GetProperty("created").GetBoolean());
        var tgiId = tgiResult.GetProperty("result").GetInt32();
        Assert.Equal("Ladle Turnaround", Value(@"SELECT tg.TaskGroupName FROM TaskGroupInstance tgi JOIN TaskGroup tg ON tg.TaskGroupId = tgi.TaskGroupId
            WHERE tgi.TaskGroupInstanceId = @id AND tgi.RootId = 10003 AND tgi.LocationId = 10002", ("@id", tgiId)));

        // Repeating the move is answered with a message, with its trailing space kept, and creates
        // no second instance; the count stays 1.
        var again = await Json(await Patch("/Ladle/location?rootId=10003&locationId=10002"));
        Assert.Equal("Root J10-L3 already in Location J10-TD ", again.GetProperty("result").GetString());
        Assert.Equal(1, Convert.ToInt32(Value("SELECT COUNT(*) FROM TaskGroupInstance WHERE RootId = 10003")));
    }

    [Fact]
    public async Task SlideGateOpenForPreheatKeepsTheLadleOutOfTheCasterAreas()
    {
        // Sets state 204 with the open-gate flag, which the next two moves depend on.
        await Json(await Patch("/Ladle/status?rootId=10005&rootStateId=204&needsAttention=false&slideGateLeftOpenForPreheat=true"));

        // Location 331 is refused with 400 while J10-G (10009) is accepted for the same ladle.
        var refused = await Json(await Patch("/Ladle/location?rootId=10005&locationId=331"), HttpStatusCode.BadRequest);
        Assert.Equal("Cannot move ladle J10-L5 with open slide gate to target location", refused.GetProperty("result").GetString());
        await Json(await Patch("/Ladle/location?rootId=10005&locationId=10009"));
        Assert.Equal(10009, Convert.ToInt32(Value("SELECT LocationId FROM Root WHERE RootId = 10005")));
    }

    [Fact]
    public async Task UnknownRootNonLadleAndUnknownLocationAreRefused()
    {
        // Three refusals in turn: an unseeded root id, the tundish J10-T0 (root type 3), and an
        // unseeded location id; the messages keep their trailing spaces.
        Assert.Equal("Root not found ", (await Json(await Patch("/Ladle/location?rootId=10019&locationId=10003"), HttpStatusCode.BadRequest)).GetProperty("result").GetString());
        Assert.Equal("Root J10-T0 is not a Ladle", (await Json(await Patch("/Ladle/location?rootId=10008&locationId=10003"), HttpStatusCode.BadRequest)).GetProperty("result").GetString());
        Assert.Equal("location not found ", (await Json(await Patch("/Ladle/location?rootId=10000&locationId=10019"), HttpStatusCode.BadRequest)).GetProperty("result").GetString());
    }

    [Fact]
    public async Task StatusByIdsSetsStateSlideGateCommentsAndLocation()
    {
        // One call sets location J10-E, state 202, the text fields, the attention flag with
        // %20-encoded comments, and the slide-gate flag.
        var result = await Json(await Patch("/Ladle/status?rootId=10004&locationId=10007&rootStateId=202&stateComments=drained" +
            "&supervisorInstructions=reline&needsAttention=true&attentionComments=check%20gate&slideGateLeftOpenForPreheat=true"));
        Assert.Equal("State updated", result.GetProperty("result").GetString());

        var root = Sql("SELECT LocationId, RootStateId, StateComments, SupervisorInstructions, NeedsAttention, AttentionComments FROM Root WHERE RootId = 10004").Rows[0];
        // ItemArray follows the SELECT column order, and the NeedsAttention column is read as a
        // bool.
        Assert.Equal(new object[] { 10007, 202, "drained", "reline", true, "check gate" }, root.ItemArray);
        Assert.Equal(true, Value("SELECT SlideGateLeftOpenForPreheat FROM LadleStatus WHERE LadleId = 10004"));
        var events = Sql("SELECT Description FROM RootEvent WHERE RootId = 10004").AsEnumerable().Select(e => e[0].ToString()).ToList();
        Assert.Contains("Root J10-L4 Changed Status to OOS - Drain by ladler ", events);
        Assert.Contains("Attention Comments [check gate] changed by ladler", events);

        // Later changes without the flag, as the feeds send them, store it as 0.
        await Json(await Patch("/Ladle/status?rootId=10004&rootStateId=203&needsAttention=true"));
        await Json(await Patch("/Ladle/status?rootId=10004&rootStateId=201&needsAttention=true"));
        Assert.Equal(false, Value("SELECT SlideGateLeftOpenForPreheat FROM LadleStatus WHERE LadleId = 10004"));
        Assert.Equal(201, Value("SELECT RootStateId FROM Root WHERE RootId = 10004"));
    }

    [Fact]
    public async Task StatusByNamesAsTheFeedsSendItFillsTheHeatsOpenCloseAndOpenType()
    {
        var heat = NewHeatName();
        // The heat is created through the EAF start endpoint, so the status call below finds it by
        // name.
        await Json(await Patch($"/Heat/eaf-start?heatId=0&eafName=EAF3&heatName={heat}&timeStamp=2035-02-01T08:00:00"));

        // The feed form names root, location and state instead of using ids; timestamp=x and
        // comments=x are accepted as sent.
        await Json(await Patch($"/Ladle/status?timestamp=x&comments=x&rootName=J10-L6&locationName=J10-F&stateName=Return%20To%20Service%20Now" +
            $"&heatName={heat}&LadleOpenTime=2035-02-01%2010:00:00&LadleCloseTime=2035-02-01%2010:45:00&FreeOpen=Slow&needsAttention=false"));

        var row = Sql("SELECT LadleOpenTime, LadleCloseTime, LadleOpenTypeId, CasterCode FROM Heat WHERE HeatName = @h", ("@h", heat)).Rows[0];
        // FreeOpen=Slow is stored as LadleOpenTypeId 2; the times keep the local values sent,
        // without zone shift.
        Assert.Equal(new object[] { new DateTime(2035, 2, 1, 10, 0, 0), new DateTime(2035, 2, 1, 10, 45, 0), 2, 2 }, row.ItemArray);
        // L6 ends in state 204 on J10-F (10008).
        Assert.Equal(new object[] { 204, 10008 }, Sql("SELECT RootStateId, LocationId FROM Root WHERE RootId = 10006").Rows[0].ItemArray);

        // A heat in LD4 that sits in no ladle is put in the ladle named.
        var unplaced = NewHeatName();
        // The heat gets state 11 and no LadleId, so only the status call can set its ladle.
        Sql("INSERT INTO Heat (HeatName, HeatStateId) VALUES (@h, 11)", ("@h", unplaced));
        await Json(await Patch($"/Ladle/status?rootId=10006&heatName={unplaced}&rootStateId=204"));
        Assert.Equal(10006, Value("SELECT LadleId FROM Heat WHERE HeatName = @h", ("@h", unplaced)));
    }

    [Fact]
    public async Task NeitherLadleNorHeatFoundIsRefused()
    {
        // Both names are unknown, so the refusal names both; the message starts with a space.
        var refused = await Json(await Patch("/Ladle/status?rootName=J10-none&heatName=J10-none&stateName=x&needsAttention=false"), HttpStatusCode.BadRequest);
        Assert.Equal(" Heat and Root were not found. RootName J10-none | heat J10-none", refused.GetProperty("result").GetString());
    }

    [Fact]
    public async Task ColdTapRaisesAnAlertThatAnOperatorAcknowledges()
    {
        // The same configuration row is shared by every run; this call sets the 1600 threshold
        // that the alert check below depends on.
        var config = await Json(await _client.PatchAsJsonAsync("/Ladle/tap-temp-alert-configuration",
            new { Threshold = 1600, IsActive = true, SendEmailNotifications = false, OperatorRequired = true, CommentsEnabled = true }));
        Assert.Equal(1600m, config.GetProperty("threshold").GetDecimal());
        Assert.Equal("ladler", (await Json(await _client.GetAsync("/Ladle/tap-temp-alert-configuration"))).GetProperty("updatedBy").GetString());

        string cold = NewHeatName(), warm = NewHeatName();
        // With threshold 1600, only cold (1550) lies below it; warm (1650) raises no alert, so L6
        // is expected to have exactly one.
        Sql(@"INSERT INTO Heat (HeatName, LadleId, TapStartTime, TapTemperature) VALUES
              (@c, 10006, UTC_TIMESTAMP(3) - INTERVAL 1 HOUR, 1550), (@w, 10006, UTC_TIMESTAMP(3) - INTERVAL 2 HOUR, 1650)", ("@c", cold), ("@w", warm));

        var alerts = (await Json(await _client.GetAsync("/Ladle/tap-temp-alerts"))).EnumerateArray().Where(a => a.GetProperty("rootId").GetInt32() == 10006).ToList();
        var alert = Assert.Single(alerts);
        Assert.Equal(cold, alert.GetProperty("heatName").GetString());
        Assert.Equal(1550m, alert.GetProperty("tapTemperature").GetDecimal());
        var heatId = alert.GetProperty("heatId").GetInt32();

        // OperatorRequired was set true above, so acknowledging without an operator id is refused.
        var noOperator = await Json(await _client.PatchAsJsonAsync("/Ladle/tap-temp-alert/acknowledge", new { Alerts = new[] { new { HeatId = heatId } } }), HttpStatusCode.BadRequest);
        Assert.Equal("Operator is required to acknowledge this alert.", noOperator.GetProperty("result").GetString());
        // An empty alert list is refused even when an operator is given.
        var none = await Json(await _client.PatchAsJsonAsync("/Ladle/tap-temp-alert/acknowledge", new { Alerts = Array.Empty<object>(), OperatorWorkerId = 10000 }), HttpStatusCode.BadRequest);
        Assert.Equal("No alerts were provided.", none.GetProperty("result").GetString());

        // Worker 10000 is the seeded J10-W; once acknowledged, the alert leaves the open list and
        // the row stores worker, comments and the token's user.
        await Json(await _client.PatchAsJsonAsync("/Ladle/tap-temp-alert/acknowledge", new { Alerts = new[] { new { HeatId = heatId } }, OperatorWorkerId = 10000, Comments = "ladle preheated" }));
        Assert.DoesNotContain((await Json(await _client.GetAsync("/Ladle/tap-temp-alerts"))).EnumerateArray(), a => a.GetProperty("heatId").GetInt32() == heatId);
        var row = Sql("SELECT AcknowledgedByWorkerId, AcknowledgeComments, AcknowledgedBy FROM LadleTapTempAlert WHERE HeatId = @h", ("@h", heatId)).Rows[0];
        Assert.Equal(new object[] { 10000, "ladle preheated", "ladler" }, row.ItemArray);
    }
}
