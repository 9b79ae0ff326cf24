/*
 * Integration tests that seed rows straight into the database with parameterised SQL, call the
 * tundish and special-component HTTP endpoints, then check both the JSON replies and the rows left
 * behind. Every call goes through a client from the shared RefApi fixture that carries only the
 * permission keys the test names. The seed helpers (Location, Worker, Part, NewTundish) all go
 * through Insert and Sql and return new ids. RootRow and LocationType read state back. Json
 * asserts the status code before parsing, and Find picks one tundish out of a list reply by its
 * rootId.
 */
using System.Net;
using System.Text;
using System.Text.Json;
using Microsoft.Data.SqlClient;

namespace REF.Tests;

/// <summary>
/// Tundishes (overview, history, moves, status workflow, ready-for-use alarms), the
/// permanent-lining refurbishment cycle and special components, through the API. Each test makes
/// its own locations, tundishes, workers and parts (names carry a per-run suffix) and reads back
/// only those.
/// </summary>
public class TundishJobTests : IClassFixture<RefApi>
{
    /// <summary>
    /// Location type ids passed to Location and compared against LocationType; the tests rely on
    /// these matching the rows the API looks up.
    /// </summary>
    private const int Tundish = 3, BuildStand = 2, Queue = 3, OutOfService = 4, ReturnedQueue = 7;
    private readonly RefApi _api;
    /// <summary>
    /// Six hex characters from a fresh GUID. xUnit builds a new class instance for each test, so
    /// each test gets its own suffix, and names it creates cannot collide with other runs or other
    /// tests.
    /// </summary>
    private readonly string _u = Guid.NewGuid().ToString("N")[..6];

    public TundishJobTests(RefApi api) => _api = api;

    // ---- set-up rows (parameterised SQL through the stand-in) ----

    private static object Sql(string sql, params object[] values)
    {
        // Opens a new connection per call so seed and read-back statements run outside the API's
        // own connections and see only committed data.
        using var connection = new SqlConnection(RefApi.ConnectionString);
        connection.Open();
        using var command = new SqlCommand(sql, connection);
        // Parameters are named @p0, @p1 and so on by position, matching the placeholders in the
        // SQL text. A null is sent as DBNull.Value because ADO.NET treats a parameter whose Value
        // is null as not supplied.
        for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
        // Returns the first column of the first row, or null when the statement yields no row.
        return command.ExecuteScalar();
    }

    /// <summary>
    /// Appends SELECT SCOPE_IDENTITY() so the scalar is the id just generated. That comes back as a
    /// decimal, hence Convert.ToInt32.
    /// </summary>
    private static int Insert(string sql, params object[] values) => Convert.ToInt32(Sql(sql + "; SELECT SCOPE_IDENTITY()", values));

    /// <summary>
    /// Creates an active location whose name carries the per-test suffix and returns its id.
    /// </summary>
    private int Location(string name, int locationTypeId) =>
        Insert("INSERT INTO Location (RootTypeId, LocationName, IsActive, LocationTypeId) VALUES (3, @p0, 1, @p1)", $"{name} {_u}", locationTypeId);

    private int Worker(string name) => Insert("INSERT INTO Worker (WorkerName, WorkerTypeId, IsActive) VALUES (@p0, 1, 1)", $"{name} {_u}");

    private int Part(string name, int componentTypeId)
    {
        // The part is created with fixed state ids and then linked to a component type in a second
        // insert. Without that link the component-type filters would not see it.
        int partId = Insert("INSERT INTO Part (PartName, PartStateId, IsActive, PartLifeStateId) VALUES (@p0, 3, 1, 1)", $"{name} {_u}");
        Sql("INSERT INTO PartComponentType (ComponentTypeId, PartId) VALUES (@p0, @p1)", componentTypeId, partId);
        return partId;
    }

    /// <summary>A tundish in the given state and place, with a built (not yet cast) sequence as every tundish in use has.</summary>
    private int NewTundish(string name, int? locationId, int rootStateId = 302, DateTime? builtAt = null)
    {
        // The comment columns are set to empty strings rather than left null. locationId may be
        // null for a tundish not placed anywhere.
        int rootId = Insert(@"INSERT INTO Root (RootName, RootTypeId, IsActive, LocationId, RootStateId, StateComments, AttentionComments,
            SupervisorInstructions, WorkerComments) VALUES (@p0, 3, 1, @p1, @p2, '', '', '', '')", $"{name} {_u}", locationId, rootStateId);
        // The sequence name is the tundish name prefixed with "S-". Tests assert on it through the
        // overview endpoints.
        int sequenceId = Insert("INSERT INTO Sequence (SequenceName, TundishId) VALUES (@p0, @p1)", $"S-{name} {_u}", rootId);
        // The SourceEvent's Identifier points at the sequence, and its Timestamp is the build
        // time, defaulting to one day ago. Later tests hang task groups and campaigns off this
        // event.
        Insert("INSERT INTO SourceEvent (RootId, Timestamp, Identifier) VALUES (@p0, @p1, @p2)", rootId, builtAt ?? DateTime.UtcNow.AddDays(-1), sequenceId);
        return rootId;
    }

    private static (int? LocationId, int? StateId) RootRow(int rootId)
    {
        // Both nullable columns are read in one scalar by concatenating them around a slash, with
        // NULL turned into an empty string. A tundish at location 17 in state 302 gives "17/302";
        // one with no location gives "/302".
        var row = (string)Sql("SELECT CONCAT(COALESCE(LocationId, ''), '/', COALESCE(RootStateId, '')) FROM Root WHERE RootId = @p0", rootId);
        var parts = row.Split('/');
        // An empty side of the split becomes null. "/302" therefore yields (null, 302), which lets
        // tests compare against (int?) tuples directly.
        return (parts[0] == "" ? null : int.Parse(parts[0]), parts[1] == "" ? null : int.Parse(parts[1]));
    }

    /// <summary>
    /// Tests assert on the kind of place a tundish ends up in rather than a specific location id,
    /// because the API picks the place itself.
    /// </summary>
    private static int LocationType(int? locationId) => Convert.ToInt32(Sql("SELECT LocationTypeId FROM Location WHERE LocationId = @p0", locationId));

    // ---- calls ----

    private HttpClient Client(params string[] keys) => _api.ClientFor("tundish-tester", keys);

    /// <summary>
    /// The body is read before asserting so a wrong status fails with the code and the server's
    /// text in the message.
    /// </summary>
    private static async Task<JsonElement> Json(HttpResponseMessage response, HttpStatusCode expected = HttpStatusCode.OK)
    {
        var body = await response.Content.ReadAsStringAsync();
        Assert.True(expected == response.StatusCode, $"{(int)response.StatusCode}: {body}");
        // Clone copies the root element out of the parsed document so it stays usable after the
        // document is gone.
        return JsonDocument.Parse(body).RootElement.Clone();
    }

    /// <summary>
    /// PatchAsync needs content, so calls without a body send an empty string.
    /// </summary>
    private static Task<HttpResponseMessage> Patch(HttpClient client, string url, HttpContent content = null) =>
        client.PatchAsync(url, content ?? new StringContent(""));

    /// <summary>
    /// Values are formatted with the invariant culture so numbers and booleans post the same on any
    /// machine. A bool posts as "True" or "False".
    /// </summary>
    private static FormUrlEncodedContent Form(params (string, object)[] fields) =>
        new(fields.Select(f => new KeyValuePair<string, string>(f.Item1, Convert.ToString(f.Item2, System.Globalization.CultureInfo.InvariantCulture))));

    /// <summary>
    /// Single also asserts presence: it throws when the id is missing from the list or appears more
    /// than once.
    /// </summary>
    private static JsonElement Find(JsonElement list, int rootId) => list.EnumerateArray().Single(x => x.GetProperty("rootId").GetInt32() == rootId);

    // ---- overview and details ----

    [Fact]
    public async Task Overview_lists_details_and_plant_overview_show_each_tundish()
    {
        // One tundish on a build stand and one in a queue, so the list covers both kinds of place.
        int stand = Location("Build Stand D1", BuildStand), queue = Location("Queue D1", Queue);
        int a = NewTundish("D1a", stand), b = NewTundish("D1b", queue);
        var client = Client("Tundish.GetOverview", "Tundish.GetById", "Tundish.GetDetailsById", "Tundish.GetComponents", "Tundish.GetPlantOverview");

        var fast = await Json(await client.GetAsync("/Tundish"));
        // Both tundishes are checked in one assertion by joining name@location for each, in the
        // order a then b.
        Assert.Equal($"D1a {_u}@{stand}/D1b {_u}@{queue}", string.Join("/", new[] { a, b }.Select(id => Find(fast, id))
            .Select(t => $"{t.GetProperty("rootName").GetString()}@{t.GetProperty("locationId").GetInt32()}")));
        Assert.Equal($"S-D1a {_u}", Find(fast, a).GetProperty("sequenceName").GetString());

        var all = await Json(await client.GetAsync("/Tundish/all"));
        // The /all variant carries a components text, which is expected to mention the permanent
        // lining even for a freshly built tundish.
        Assert.Contains("Permanent Lining", Find(all, b).GetProperty("components").GetString());

        // All three single-tundish endpoints must agree on the name and report no open
        // refurbishment, since none has been created.
        foreach (var url in new[] { $"/Tundish/{a}", $"/Tundish/details?rootId={a}", $"/Tundish/{a}/components" })
        {
            var one = await Json(await client.GetAsync(url));
            Assert.Equal($"D1a {_u}/False", $"{one.GetProperty("rootName").GetString()}/{one.GetProperty("hasOpenRefurbishment").GetBoolean()}");
        }

        var overview = await Json(await client.GetAsync("/Tundish/plant-overview"));
        // Plant-overview locations are an object keyed by location id as a string.
        var place = overview.GetProperty("locations").GetProperty(stand.ToString());
        Assert.Equal($"{a}/S-D1a {_u}/InUse", $"{place.GetProperty("rootId").GetInt32()}/{place.GetProperty("sequenceName").GetString()}/{place.GetProperty("locationStateName").GetString()}");
        // Only the presence of the lids key under parts requiring attention is checked, not its
        // contents.
        Assert.True(overview.GetProperty("partsRequiringAttention").TryGetProperty("lids", out _));
    }

    [Fact]
    public async Task Unknown_tundish_is_no_content_and_a_non_numeric_id_is_not_found()
    {
        var client = Client("Tundish.GetById", "Tundish.GetDetailsById");

        // A numeric id that matches nothing answers 204 on both the route form and the query form.
        Assert.Equal(HttpStatusCode.NoContent, (await client.GetAsync("/Tundish/987654321")).StatusCode);
        Assert.Equal(HttpStatusCode.NoContent, (await client.GetAsync("/Tundish/details?rootId=987654321")).StatusCode);
        // A non-numeric id in the route answers 404 rather than 204.
        Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("/Tundish/abc")).StatusCode);
    }

    // ---- moves ----

    [Fact]
    public async Task Moving_onto_an_occupied_stand_bumps_the_occupant_to_a_free_place()
    {
        int from = Location("Build Stand D3a", BuildStand), to = Location("Build Stand D3b", BuildStand);
        // The queue exists so the displaced occupant has somewhere to go besides the second stand.
        Location("Queue D3", Queue);
        int mover = NewTundish("D3m", from), occupant = NewTundish("D3o", to);
        var client = Client("Tundish.ChangeLocation");

        var moved = await Json(await Patch(client, $"/Tundish/location?rootId={mover}&locationId={to}"));

        Assert.True(moved.GetProperty("success").GetBoolean());
        // The mover takes the target stand, and the occupant must move to another build stand or a
        // queue.
        Assert.Equal(to, RootRow(mover).LocationId);
        var bumpedTo = RootRow(occupant).LocationId;
        Assert.NotEqual(to, bumpedTo);
        Assert.Contains(LocationType(bumpedTo), new[] { BuildStand, Queue });
        // Exactly two events of these types are expected for the mover within the last hour.
        Assert.Equal(2, Convert.ToInt32(Sql("SELECT COUNT(*) FROM RootEvent WHERE RootId = @p0 AND RootEventTypeId IN (3, 9) AND Timestamp > UTC_TIMESTAMP() - INTERVAL 1 HOUR", mover)));

        // Repeating the same move still answers 200 (Json's default expectation) but explains in
        // result that nothing changed.
        var again = await Json(await Patch(client, $"/Tundish/location?rootId={mover}&locationId={to}"));
        Assert.StartsWith($"Root D3m {_u} already in Location", again.GetProperty("result").GetString());
    }

    [Fact]
    public async Task A_ladle_or_an_unknown_location_is_refused()
    {
        int stand = Location("Build Stand D3x", BuildStand);
        // A root of a different type, with no location, is used to test the type check.
        int ladle = Insert("INSERT INTO Root (RootName, RootTypeId, IsActive) VALUES (@p0, 2, 1)", $"L-D3 {_u}");
        var client = Client("Tundish.ChangeLocation");

        var notTundish = await Json(await Patch(client, $"/Tundish/location?rootId={ladle}&locationId={stand}"), HttpStatusCode.BadRequest);
        Assert.Equal($"Root L-D3 {_u} is not a Tundish", notTundish.GetProperty("result").GetString());
        // An unplaced tundish is sent to an id that matches no location. The expected message ends
        // in a trailing space exactly as asserted.
        var noLocation = await Json(await Patch(client, $"/Tundish/location?rootId={NewTundish("D3x", null)}&locationId=987654321"), HttpStatusCode.BadRequest);
        Assert.Equal("Location not found ", noLocation.GetProperty("result").GetString());
    }

    // ---- status workflow ----

    [Fact]
    public async Task Status_change_to_the_vendor_requests_the_refurbishment_moves_to_out_of_service_and_keeps_the_comments()
    {
        int stand = Location("Build Stand D4", BuildStand);
        // The out-of-service location gives the status change a place to move the tundish to.
        Location("OOS D4", OutOfService);
        int tundish = NewTundish("D4", stand);

        // Supervisor instructions and a new sequence name ride along in the query string and must
        // end up on the Root and Sequence rows.
        var changed = await Json(await Patch(Client("Tundish.ChangeCurrentStatus"),
            $"/Tundish/status?rootId={tundish}&rootStateId=301&supervisorInstructions=reline%20it&sequenceName=Seq-D4-{_u}"));

        Assert.Equal($"Tundish {tundish} was put Out Of Service", changed.GetProperty("result").GetString());
        // The request opens exactly one refurbishment record, marked open by a null ArrivalDate.
        Assert.Equal(1, Convert.ToInt32(Sql("SELECT COUNT(*) FROM PLRefurbishment WHERE TundishId = @p0 AND ArrivalDate IS NULL", tundish)));
        var (locationId, stateId) = RootRow(tundish);
        Assert.Equal(301, stateId);
        Assert.Equal(OutOfService, LocationType(locationId));
        Assert.Equal($"reline it/Seq-D4-{_u}", Sql(@"SELECT CONCAT(r.SupervisorInstructions, '/', s.SequenceName) FROM Root r
            JOIN Sequence s ON s.TundishId = r.RootId WHERE r.RootId = @p0", tundish));
    }

    [Fact]
    public async Task Workflow_transitions_need_a_worker_and_a_free_stand_and_refuse_shortcuts()
    {
        int stand = Location("Build Stand D4w", BuildStand), taken = Location("Build Stand D4w2", BuildStand);
        Location("Returned D4w", ReturnedQueue);
        Location("OOS D4w", OutOfService);
        int worker = Worker("D4w"), tundish = NewTundish("D4w", stand);
        NewTundish("D4w-other", taken);
        var client = Client("Tundish.ChangeCurrentStatus");
        // Sends a status change for this tundish and returns the result text, asserting the
        // expected status code first.
        async Task<string> Status(string query, HttpStatusCode expected) =>
            (await Json(await Patch(client, $"/Tundish/status?rootId={tundish}&{query}"), expected)).GetProperty("result").GetString();

        // Going to 303 without a worker is refused. With a worker it succeeds and moves the
        // tundish to the returned queue.
        Assert.Equal("A worker is required to put the tundish in maintenance", await Status("rootStateId=303", HttpStatusCode.BadRequest));
        Assert.Equal($"Tundish {tundish} was put in maintenance", await Status($"rootStateId=303&workerId={worker}", HttpStatusCode.OK));
        Assert.Equal(ReturnedQueue, LocationType(RootRow(tundish).LocationId));

        // From 303 the tundish cannot go back to 301, and returning to 302 needs a stand that is
        // not occupied.
        Assert.StartsWith("A tundish in 'OOS - Returned - Maintenance' cannot be sent back", await Status("rootStateId=301", HttpStatusCode.BadRequest));
        Assert.Equal("A free build stand is required to put the tundish back In Service",
            await Status($"rootStateId=302&workerId={worker}&locationId={taken}", HttpStatusCode.BadRequest));
        Assert.Equal($"Tundish {tundish} is back In Service", await Status($"rootStateId=302&workerId={worker}&locationId={stand}", HttpStatusCode.OK));
        Assert.Equal(((int?)stand, (int?)302), RootRow(tundish));

        // From in-service, 301 is allowed again. From there 303 is refused, and 302 cancels the
        // refurbishment request instead of completing it.
        Assert.Equal($"Tundish {tundish} was put Out Of Service", await Status("rootStateId=301", HttpStatusCode.OK));
        Assert.StartsWith("A tundish in 'OOS - At Vendor' cannot be moved to 'OOS - Returned - Maintenance'", await Status("rootStateId=303", HttpStatusCode.BadRequest));
        Assert.Equal($"Refurbishment request canceled. Tundish {tundish} is back In Service",
            await Status($"rootStateId=302&workerId={worker}&locationId={stand}", HttpStatusCode.OK));
        Assert.Equal(((int?)stand, (int?)302), RootRow(tundish));

        // A status change for an unknown id is a 400 with a message, not a 204.
        var unknown = await Json(await Patch(client, "/Tundish/status?rootId=987654321&rootStateId=302"), HttpStatusCode.BadRequest);
        Assert.Equal("Tundish 987654321 not found", unknown.GetProperty("result").GetString());
    }

    [Fact]
    public async Task Two_concurrent_undos_of_one_request_are_serialised_by_the_workflow_lock()
    {
        int oos = Location("OOS D4l", OutOfService), stand = Location("Build Stand D4l", BuildStand), stand2 = Location("Build Stand D4l2", BuildStand);
        // The tundish starts in state 301 in an out-of-service place, with an open refurbishment
        // inserted directly to stand in for a pending request.
        int worker = Worker("D4l"), tundish = NewTundish("D4l", oos, 301);
        Sql("INSERT INTO PLRefurbishment (TundishId, RefurbishRequiredDate, RefurbishRequiredByWorkerId, Comments) VALUES (@p0, UTC_TIMESTAMP(), @p1, 'undo me')", tundish, worker);
        var client = Client("Tundish.ChangeCurrentStatus");

        // Both undo requests start at once, each aiming at a different free stand. Only the
        // serialisation in the API keeps both from succeeding.
        var responses = await System.Threading.Tasks.Task.WhenAll(new[] { stand, stand2 }.Select(s =>
            Patch(client, $"/Tundish/status?rootId={tundish}&rootStateId=302&workerId={worker}&locationId={s}")));

        // HttpStatusCode orders by its number, so the sorted codes are 200 then 400 whichever
        // request won.
        Assert.Equal(new[] { HttpStatusCode.OK, HttpStatusCode.BadRequest }, responses.Select(r => r.StatusCode).OrderBy(c => c));
        Assert.Equal(302, RootRow(tundish).StateId);
        // The winning undo deletes the refurbishment row outright and writes one event of type 14.
        // The loser leaves no second event.
        Assert.Equal(0, Convert.ToInt32(Sql("SELECT COUNT(*) FROM PLRefurbishment WHERE TundishId = @p0", tundish)));
        Assert.Equal(1, Convert.ToInt32(Sql("SELECT COUNT(*) FROM RootEvent WHERE RootId = @p0 AND RootEventTypeId = 14", tundish)));
    }

    // ---- ready-for-use alarms ----

    [Fact]
    public async Task Ready_for_use_alarms_are_configured_listed_and_acknowledged()
    {
        var client = Client("Tundish.UpdateAlarmConfiguration", "Tundish.GetAlarmConfiguration", "Tundish.GetPlantOverview", "Tundish.AcknowledgeReadyForUseAlarm");
        // The values the procedure tests also set, so that the two may run at once.
        var config = await Json(await Patch(client, "/Tundish/alarm-configuration", new StringContent(
            "{\"TriggerAfterDays\":2,\"ExpiresAfterDays\":7,\"RepeatPopupAfterHours\":12,\"OperatorRequired\":false,\"CommentsEnabled\":true}",
            Encoding.UTF8, "application/json")));
        // The reply echoes the alarm code and the trigger and expiry days just set.
        Assert.Equal("ReadyForUseExpiration/2/7", $"{config.GetProperty("alarmCode").GetString()}/{config.GetProperty("triggerAfterDays").GetInt32()}/{config.GetProperty("expiresAfterDays").GetInt32()}");
        Assert.Equal(12, (await Json(await client.GetAsync("/Tundish/alarm-configuration"))).GetProperty("repeatPopupAfterHours").GetInt32());

        // Two tundishes in service, dressed 3 days and 1 day ago (the trigger is 2 days).
        int[] tundishes = { NewTundish("D5old", null, 302, DateTime.UtcNow.AddDays(-4)), NewTundish("D5new", null, 302, DateTime.UtcNow.AddDays(-4)) };
        // The first tundish was dressed 71.5 hours ago. With a 7-day (168-hour) expiry that leaves
        // 96.5 hours, asserted as "96 hours"; the extra 30 minutes keep it from slipping to 95
        // while the test runs. The second, dressed one day ago, is under the 2-day trigger.
        var dressed = new[] { DateTime.UtcNow.AddDays(-3).AddMinutes(30), DateTime.UtcNow.AddDays(-1) };
        for (int i = 0; i < 2; i++)
        {
            // Attaches a task group to the tundish's latest source event, since each tundish has
            // only the one built by NewTundish.
            int tgi = Insert("INSERT INTO TaskGroupInstance (TaskGroupId, RootId, SourceEventId, CreationTimestamp) SELECT 2, @p0, MAX(SourceEventId), UTC_TIMESTAMP() FROM SourceEvent WHERE RootId = @p0", tundishes[i]);
            // The dressing time is stored as the task's PerformTime, which the alarm timing counts
            // from.
            Sql("INSERT INTO Task (RootId, ComponentTypeId, TaskGroupInstanceId, PerformTime) VALUES (@p0, 302, @p1, @p2)", tundishes[i], tgi, dressed[i]);
        }

        var alarms = await Json(await client.GetAsync("/Tundish/ready-for-use-alarms"));
        var alarm = Find(alarms, tundishes[0]);
        // Only the tundish past the trigger appears in the alarm list.
        Assert.DoesNotContain(alarms.EnumerateArray(), x => x.GetProperty("rootId").GetInt32() == tundishes[1]);
        Assert.True(alarm.GetProperty("tundishReadyForUsePopupDue").GetBoolean());
        Assert.StartsWith("96 hours", alarm.GetProperty("tundishReadyForUseRemainingTime").GetString());

        // The acknowledgement echoes readyForUseSince exactly as listed, naming the operator by a
        // freshly made worker.
        var ack = new { Alarms = new[] { new { RootId = tundishes[0], ReadyForUseSince = alarm.GetProperty("readyForUseSince").GetString() } }, OperatorWorkerId = Worker("D5"), Comments = "seen" };
        await Json(await Patch(client, "/Tundish/ready-for-use-alarm/acknowledge", new StringContent(JsonSerializer.Serialize(ack), Encoding.UTF8, "application/json")));

        // After acknowledging, the tundish stays listed but no popup is due until the repeat
        // interval passes.
        Assert.False(Find(await Json(await client.GetAsync("/Tundish/ready-for-use-alarms")), tundishes[0]).GetProperty("tundishReadyForUsePopupDue").GetBoolean());
        // LastAcknowledgedBy records the API client's user name, not the operator worker id.
        Assert.Equal("seen/tundish-tester", Sql("SELECT CONCAT(LastAcknowledgeComments, '/', LastAcknowledgedBy) FROM TundishReadyForUseAlarm WHERE RootId = @p0", tundishes[0]));
    }

    [Fact]
    public async Task Acknowledging_no_alarms_is_refused()
    {
        // An empty Alarms array is sent with an otherwise valid body.
        var response = await Patch(Client("Tundish.AcknowledgeReadyForUseAlarm"), "/Tundish/ready-for-use-alarm/acknowledge",
            new StringContent("{\"Alarms\":[],\"OperatorWorkerId\":1}", Encoding.UTF8, "application/json"));

        Assert.Equal("No alarms were provided.", (await Json(response, HttpStatusCode.BadRequest)).GetProperty("result").GetString());
    }

    // ---- refurbishment cycle ----

    [Fact]
    public async Task Refurbishment_cycle_sends_edits_receives_and_installs_a_new_lining()
    {
        int stand = Location("Build Stand D6", BuildStand), newStand = Location("Build Stand D6n", BuildStand);
        Location("OOS D6", OutOfService);
        Location("Returned D6", ReturnedQueue);
        int worker = Worker("D6"), lining = Part("PL-D6", 301), tundish = NewTundish("D6", stand);
        // A vendor row is needed for the edit step that sends the lining out.
        int vendor = Insert("INSERT INTO Vendor (VendorName, IsActive) VALUES (@p0, 1)", $"Vendor D6 {_u}");
        var client = Client("SpecialComponent.ChangePartState", "Tundish.SetDepartureDate", "Tundish.ReturnFromVendor");

        // Sending the tundish out of service through the special-components route sets state 301
        // and moves it to an out-of-service place.
        await Json(await client.PostAsync($"/special-components/{tundish}/oos", Form(("workerId", worker), ("comments", "worn"))));
        Assert.Equal(301, RootRow(tundish).StateId);
        Assert.Equal(OutOfService, LocationType(RootRow(tundish).LocationId));

        var open = (await Json(await client.GetAsync($"/special-components/permanent-lining/{tundish}"))).GetProperty("result");
        // The open record keeps the comments and requesting worker from the out-of-service call.
        Assert.Equal($"worn/{worker}", $"{open.GetProperty("comments").GetString()}/{open.GetProperty("refurbishRequiredByWorkerId").GetInt32()}");
        // The edit resends the required date and worker read from the open record alongside the
        // vendor, dates and comments.
        await Json(await Patch(client, $"/special-components/permanent-lining/{tundish}", Form(("RefurbishVendorId", vendor),
            ("RefurbishRequiredDate", open.GetProperty("refurbishRequiredDate").GetString()), ("RefurbishRequiredByWorkerId", worker),
            ("DepartureDate", "2026-03-02T08:00:00"), ("EstimatedArrivalDate", "2026-03-20T08:00:00"), ("Comments", "sent"))));

        // Receiving with an arrival date sets state 303 and moves the tundish to the returned
        // queue.
        await Json(await client.PostAsync($"/special-components/permanent-lining/{tundish}/receive", Form(("ArrivalDate", "2026-03-18T09:00:00"))));
        Assert.Equal(303, RootRow(tundish).StateId);
        Assert.Equal(ReturnedQueue, LocationType(RootRow(tundish).LocationId));

        var installed = await Json(await client.PostAsync($"/special-components/permanent-lining/{tundish}/install",
            Form(("partId", lining), ("locationId", newStand), ("workerId", worker), ("stateComments", "relined"))));
        // Installing returns the id of a new sequence for the tundish, checked against the
        // Sequence table below.
        int sequenceId = installed.GetProperty("result").GetInt32();

        Assert.Equal(((int?)newStand, (int?)302), RootRow(tundish));
        // The record keeps the vendor, departure, the received (not estimated) arrival and the
        // last comments. The trailing 1 is the IS NOT NULL test on LiningInstalledDate.
        Assert.Equal($"{vendor}/2026-03-02 08:00:00/2026-03-18 09:00:00/sent/1", Sql(@"SELECT CONCAT(RefurbishVendorId, '/', DATE_FORMAT(DepartureDate, '%Y-%m-%d %T'), '/',
            DATE_FORMAT(ArrivalDate, '%Y-%m-%d %T'), '/', Comments, '/', LiningInstalledDate IS NOT NULL) FROM PLRefurbishment WHERE TundishId = @p0", tundish));
        Assert.Equal(tundish, Convert.ToInt32(Sql("SELECT TundishId FROM Sequence WHERE SequenceId = @p0", sequenceId)));
        var status = Find((await Json(await client.GetAsync("/special-components/permanent-lining"))).GetProperty("result"), tundish);
        // The permanent-lining status list shows the installed part's name in its last task.
        Assert.Contains($"PL-D6 {_u}", status.GetProperty("lastTask").GetString());
    }

    [Fact]
    public async Task Two_concurrent_requests_to_send_one_tundish_make_one_refurbishment()
    {
        int worker = Worker("D6c"), tundish = NewTundish("D6c", Location("Build Stand D6c", BuildStand));
        var client = Client("SpecialComponent.ChangePartState");

        // Two out-of-service requests for one tundish start at once with different comments.
        var responses = await System.Threading.Tasks.Task.WhenAll(new[] { "worn", "cracked" }.Select(comments =>
            client.PostAsync($"/special-components/{tundish}/oos", Form(("workerId", worker), ("comments", comments)))));

        // One succeeds and one is refused, and only one refurbishment row exists afterwards.
        Assert.Equal(new[] { HttpStatusCode.OK, HttpStatusCode.BadRequest }, responses.Select(r => r.StatusCode).OrderBy(c => c));
        Assert.Equal(1, Convert.ToInt32(Sql("SELECT COUNT(*) FROM PLRefurbishment WHERE TundishId = @p0", tundish)));
    }

    [Fact]
    public async Task Each_step_checks_its_state_date_worker_and_permission()
    {
        int stand = Location("Build Stand D6r", BuildStand);
        Location("OOS D6r", OutOfService);
        int worker = Worker("D6r"), lining = Part("PL-D6r", 301), tundish = NewTundish("D6r", stand);
        var client = Client("SpecialComponent.ChangePartState", "Tundish.ReturnFromVendor", "Tundish.GetById");
        // Refusals carry their text in result, or in message when the reply has no result
        // property.
        async Task<string> Refused(Task<HttpResponseMessage> call, HttpStatusCode code = HttpStatusCode.BadRequest)
        {
            var body = await Json(await call, code);
            return (body.TryGetProperty("result", out var r) ? r : body.GetProperty("message")).GetString();
        }

        // Editing before any request exists is refused because there is no record to edit.
        Assert.Equal($"No refurbishment record found for Tundish {tundish}",
            await Refused(Patch(client, $"/special-components/permanent-lining/{tundish}", Form(("Comments", "x")))));
        await Json(await client.PostAsync($"/special-components/{tundish}/oos", Form(("workerId", worker), ("comments", "worn"))));
        var requested = await Json(await client.GetAsync($"/Tundish/{tundish}"));
        // Once requested, the tundish reports an open refurbishment that can still be undone.
        Assert.True(requested.GetProperty("hasOpenRefurbishment").GetBoolean() && requested.GetProperty("canUndoRefurbishment").GetBoolean());
        Assert.Equal("Tundish is already out of service", await Refused(client.PostAsync($"/special-components/{tundish}/oos", Form(("workerId", worker), ("comments", "again")))));
        // Setting an arrival date through the edit is refused while the tundish is at the vendor;
        // the receive route must be used.
        Assert.Equal("Use the receive action to set Arrival Date for a tundish at the vendor",
            await Refused(Patch(client, $"/special-components/permanent-lining/{tundish}", Form(("ArrivalDate", "2026-03-18T09:00:00")))));
        // Setting a departure date needs the Tundish.SetDepartureDate key this client lacks. The
        // reply uses status 498 and names the key.
        Assert.Contains("Tundish.SetDepartureDate", await Refused(Patch(client, $"/special-components/permanent-lining/{tundish}",
            Form(("DepartureDate", "2026-03-02T08:00:00"))), (HttpStatusCode)498));
        // Receive without an arrival date and install without a worker are both refused.
        Assert.Equal("An Arrival Date is required", await Refused(client.PostAsync($"/special-components/permanent-lining/{tundish}/receive", Form())));
        Assert.Equal("A worker is required to install the permanent lining",
            await Refused(client.PostAsync($"/special-components/permanent-lining/{tundish}/install", Form(("partId", lining), ("locationId", stand)))));

        // Straight from the vendor to a stand: the install records the arrival as well.
        await Json(await client.PostAsync($"/special-components/permanent-lining/{tundish}/install",
            Form(("partId", lining), ("locationId", stand), ("workerId", worker), ("arrivalDate", "2026-03-18T09:00:00"))));
        // Installing straight from the vendor places the tundish and sets state 302 without a
        // receive step.
        Assert.Equal(((int?)stand, (int?)302), RootRow(tundish));
        Assert.Equal("2026-03-18 09:00:00", Sql("SELECT DATE_FORMAT(ArrivalDate, '%Y-%m-%d %T') FROM PLRefurbishment WHERE TundishId = @p0", tundish));
    }

    [Fact]
    public async Task Historic_relining_joins_the_next_campaign_or_closes_a_cycle_without_a_lining()
    {
        // The tundish was built on 2025-01-10 at 06:00, which anchors the casting campaign created
        // below.
        int worker = Worker("D6h"), lining = Part("PL-D6h", 301), tundish = NewTundish("D6h", null, 302, new DateTime(2025, 1, 10, 6, 0, 0));
        Sql("UPDATE Sequence SET Heats = 12 WHERE TundishId = @p0", tundish);
        // The campaign's task group shares the build event's id and timestamp, making it the
        // campaign after any relining that arrived before that date.
        int campaign = Insert("INSERT INTO TaskGroupInstance (TaskGroupId, RootId, SourceEventId, CreationTimestamp) SELECT 2, @p0, SourceEventId, Timestamp FROM SourceEvent WHERE RootId = @p0", tundish);
        var client = Client("Tundish.InsertHistoricRelining");
        // Builds a historic relining form for a given arrival date, with or without a lining
        // change.
        FormUrlEncodedContent Relining(string arrival, bool lining_) => Form(("ArrivalDate", arrival), ("RefurbishRequiredDate", "2025-01-01T08:00:00"),
            ("ChangePermanentLining", lining_), ("PartId", lining), ("InstallerWorkerId", worker), ("Comments", "historic"));

        // An arrival on 2025-01-05 precedes the 2025-01-10 campaign, so the lining task joins it
        // with the arrival as PerformTime and the installer as worker.
        var recorded = await Json(await client.PostAsync($"/special-components/permanent-lining/{tundish}/relining", Relining("2025-01-05T10:00:00", true)));
        Assert.StartsWith($"Relining recorded on Tundish D6h {_u}", recorded.GetProperty("result").GetString());
        Assert.Equal($"{lining}/2025-01-05 10:00:00/{worker}", Sql(@"SELECT CONCAT(t.PartId, '/', DATE_FORMAT(t.PerformTime, '%Y-%m-%d %T'), '/', tw.WorkerId)
            FROM Task t JOIN TaskWorker tw ON tw.TaskId = t.TaskId WHERE t.TaskGroupInstanceId = @p0 AND t.ComponentTypeId = 301", campaign));

        // An arrival on 2025-02-05 has no campaign after it, so a lining change is refused.
        var noCampaign = await Json(await client.PostAsync($"/special-components/permanent-lining/{tundish}/relining", Relining("2025-02-05T10:00:00", true)), HttpStatusCode.BadRequest);
        Assert.StartsWith("No casting campaign was found after", noCampaign.GetProperty("result").GetString());
        // The same date without a lining change is accepted and closes a cycle. Both records then
        // count as installed.
        var cycle = await Json(await client.PostAsync($"/special-components/permanent-lining/{tundish}/relining", Relining("2025-02-05T10:00:00", false)));
        Assert.Contains("without a permanent lining change", cycle.GetProperty("result").GetString());
        Assert.Equal(2, Convert.ToInt32(Sql("SELECT COUNT(*) FROM PLRefurbishment WHERE TundishId = @p0 AND LiningInstalledDate IS NOT NULL", tundish)));

        // A form with no arrival date is refused.
        var noDate = await Json(await client.PostAsync($"/special-components/permanent-lining/{tundish}/relining", Form(("Comments", "x"))), HttpStatusCode.BadRequest);
        Assert.StartsWith("An Arrival Date is required", noDate.GetProperty("result").GetString());
    }

    // ---- special components ----

    [Fact]
    public async Task Special_components_go_out_of_service_get_edited_and_return_to_service()
    {
        int first = Worker("D7a"), second = Worker("D7b"), lid = Part("Lid-D7", 301), sert = Part("Sert-D7", 301);
        int vendor = Insert("INSERT INTO Vendor (VendorName, IsActive) VALUES (@p0, 1)", $"Vendor D7 {_u}");
        var client = Client("SpecialComponent.ChangePartState", "SpecialComponent.Index", "Part.Update");

        // Part ids and worker ids are comma-separated lists in one form.
        await Json(await Patch(client, "/special-components/multiple/oos", Form(("partsIds", $"{lid},{sert}"), ("workers", $"{first},{second}"), ("comments", "cracked"))));
        // Both refurbishment rows are expected to carry the first listed worker and the shared
        // comments. Each part also gets one event.
        Assert.Equal($"{first}/cracked,{first}/cracked", Sql(@"SELECT GROUP_CONCAT(CONCAT(RefurbishRequiredByWorkerId, '/', Comments) ORDER BY PartId)
            FROM PartRefurbishment WHERE PartId IN (@p0, @p1) AND ArrivalDate IS NULL", lid, sert));
        Assert.Equal(2, Convert.ToInt32(Sql("SELECT COUNT(*) FROM PartEvent WHERE PartId IN (@p0, @p1)", lid, sert)));

        // The edit replaces the vendor, requesting worker and comments on the lid's open record.
        await Json(await Patch(client, $"/special-components/{lid}", Form(("RefurbishVendorId", vendor), ("RefurbishRequiredByWorkerId", second),
            ("DepartureDate", "2026-04-01T08:00:00"), ("Comments", "to vendor"))));
        await Json(await Patch(client, $"/Part/{lid}/in-service"));

        // Returning the lid to service sets its ArrivalDate to now, which the trailing 1 checks as
        // falling within the last day.
        Assert.Equal($"{vendor}/{second}/to vendor/1", Sql(@"SELECT CONCAT(RefurbishVendorId, '/', RefurbishRequiredByWorkerId, '/', Comments, '/',
            ArrivalDate > UTC_TIMESTAMP() - INTERVAL 1 DAY) FROM PartRefurbishment WHERE PartId = @p0", lid));
        // The other part's record stays open.
        Assert.Equal(1, Convert.ToInt32(Sql("SELECT COUNT(*) FROM PartRefurbishment WHERE PartId = @p0 AND ArrivalDate IS NULL", sert)));

        // The list shows the tracked component installed on the tundish.
        int tundish = NewTundish("D7", null);
        // A task on the tundish records the lid as installed for component type 301.
        Sql("INSERT INTO Task (RootId, ComponentTypeId, PartId, PerformTime) VALUES (@p0, 301, @p1, UTC_TIMESTAMP())", tundish, lid);
        var list = await Json(await client.GetAsync($"/special-components?tundishId={tundish}"));
        // Filtered by tundish, the list holds exactly one entry for that component type, naming
        // the lid.
        Assert.Contains($"Lid-D7 {_u}", Assert.Single(list.EnumerateArray(), x => x.GetProperty("componentTypeId").GetInt32() == 301).GetProperty("part").GetString());
    }

    [Fact]
    public async Task No_parts_or_no_refurbishment_is_refused()
    {
        int spare = Part("Spare-D7", 301);
        var client = Client("SpecialComponent.ChangePartState", "Part.Update");

        // An empty part list is refused before any worker is considered.
        var none = await Json(await Patch(client, "/special-components/multiple/oos", Form(("partsIds", ""), ("workers", "1"), ("comments", "x"))), HttpStatusCode.BadRequest);
        Assert.Equal("At least one part is required", none.GetProperty("result").GetString());
        // A part with no refurbishment record cannot be returned to service.
        var notOut = await Json(await Patch(client, $"/Part/{spare}/in-service"), HttpStatusCode.BadRequest);
        Assert.Equal($"Part Refurbishment with PartId {spare} does not exist", notOut.GetProperty("result").GetString());
    }

    // ---- tasks and campaigns ----

    [Fact]
    public async Task Tasks_and_campaigns_follow_each_lining()
    {
        int stand = Location("Build Stand D2", BuildStand);
        Location("OOS D2", OutOfService);
        int worker = Worker("D2"), lining = Part("PL-D2", 301), tundish = NewTundish("D2", stand);
        var work = Client("SpecialComponent.ChangePartState", "Tundish.ReturnFromVendor");
        // Sending out and installing straight away leaves one lining task on the tundish, timed
        // now.
        await Json(await work.PostAsync($"/special-components/{tundish}/oos", Form(("workerId", worker), ("comments", "worn"))));
        await Json(await work.PostAsync($"/special-components/permanent-lining/{tundish}/install",
            Form(("partId", lining), ("locationId", stand), ("workerId", worker), ("arrivalDate", DateTime.UtcNow.ToString("s")))));
        var client = Client("Tundish.GetTasks", "Tundish.GetCampaigns", "Tundish.GetComponentCampaigns");

        // The unparseable to value is accepted, and the task from the last hour is returned in a
        // single group.
        var tasks = await Json(await client.GetAsync($"/Tundish/{tundish}/tasks?from={DateTime.UtcNow.AddHours(-1):s}&to=not-a-date"));
        Assert.Contains($"PL-D2 {_u}", Assert.Single(tasks.EnumerateArray()).GetProperty("tasks").GetString());
        // A from date in the future yields no groups.
        Assert.Empty((await Json(await client.GetAsync($"/Tundish/{tundish}/tasks?from={DateTime.UtcNow.AddDays(1):s}"))).EnumerateArray());

        var campaign = Find(await Json(await client.GetAsync($"/Tundish/{tundish}/components/301/campaigns")), tundish);
        // The component campaign names the installed part and its installer, whose id comes back
        // as a string.
        Assert.Equal($"PL-D2 {_u}/{worker}", $"{campaign.GetProperty("partName").GetString()}/{campaign.GetProperty("installWorkerId").GetString()}");
        Assert.Contains((await Json(await client.GetAsync("/Tundish/campaigns"))).EnumerateArray(), c => c.GetProperty("rootId").GetInt32() == tundish);
    }
}
