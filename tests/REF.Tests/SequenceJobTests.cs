/*
 * Drives the build (sequence) endpoints of SequenceController over HTTP and checks both the JSON
 * answers and the database rows behind them. Setup rows for tundishes, queue locations, cars and
 * heats are written straight to the database through Sql, and their ids are read back by their
 * unique names. Everything else goes through Call, which sends the request on the fully permitted
 * client and parses the body. Many tests start from BuildWaitingAfterDeskull, because a deskull is
 * what leaves a second, waiting build on the tundish. The class never removes the rows it writes
 * through Sql, so names and caster codes are made fresh for each test.
 */
using System.Net;
using System.Text.Json;
using Microsoft.Data.SqlClient;

namespace REF.Tests;

/// <summary>
/// The sequence (caster build) jobs of SequenceController through the API. Each test makes its own
/// tundishes (queue location + root) and heats on a caster code of its own, so the heat windows of other
/// tests never reach them.
/// </summary>
public class SequenceJobTests : IClassFixture<RefApi>
{
    /// <summary>
    /// Carries every Sequence permission the tests use. All calls through Call go out on it, so its
    /// user name is what the API records as the one who marked a build unused.
    /// </summary>
    private readonly HttpClient _client;
    private readonly HttpClient _reader;

    public SequenceJobTests(RefApi api)
    {
        _client = api.ClientFor("seqtester", "Sequence.Index", "Sequence.Create",
            "Sequence.AssignHeat", "Sequence.UpdateCaster", "Sequence.UpdateStopperRodOpen", "Sequence.UpdateDeskull",
            "Sequence.UpdateTundishCar", "Sequence.UpdateTundish", "Sequence.UpdateSkullWeight", "Sequence.UpdateSlagDepth",
            "Sequence.MarkUnused", "Sequence.UndoUnused");
        // Holds only Sequence.Index, which lets the rename and delete checks show that a reading
        // user is turned away with status 498.
        _reader = api.ClientFor("seqreader", "Sequence.Index");
    }

    /// <summary>
    /// Six hex characters of a new GUID, fixed for the whole test run, so names made in this run
    /// differ from those that earlier runs left in the database.
    /// </summary>
    private static readonly string Run = Guid.NewGuid().ToString("N")[..6];
    private static int _counter;
    /// <summary>
    /// Combines the prefix, the run tag and an atomically increased counter, so tests running in
    /// parallel still get distinct names; with run tag a1b2c3, the first call Unique("T") gives
    /// Ta1b2c31.
    /// </summary>
    private static string Unique(string prefix) => $"{prefix}{Run}{Interlocked.Increment(ref _counter)}";
    /// <summary>
    /// A random caster code from 100000 to 999999999. Heats are tied to a build through its caster
    /// code, as the heats test shows, so a code shared with another test would let its heats into
    /// this one's windows.
    /// </summary>
    private static int UniqueCaster() => Random.Shared.Next(100_000, 1_000_000_000);

    /// <summary>
    /// Opens a connection of its own for each call and returns the first column of the first row,
    /// or null when there is none. Inserts use it too and ignore the result.
    /// </summary>
    private static object? Sql(string sql)
    {
        using var connection = new SqlConnection(RefApi.ConnectionString);
        connection.Open();
        return new SqlCommand(sql, connection).ExecuteScalar();
    }

    /// <summary>An active tundish standing on a queue location of its own: (RootId, RootName).</summary>
    private static (int Id, string Name) NewTundish()
    {
        var name = Unique("T");
        // The queue location is named after the tundish, so the Root insert below can look it up
        // by that name.
        Sql($"INSERT INTO Location (RootTypeId, LocationName, IsActive, LocationTypeId) VALUES (3, 'Q {name}', 1, 3)");
        Sql($"INSERT INTO Root (RootName, RootTypeId, IsActive, LocationId, RootStateId) " +
            $"SELECT '{name}', 3, 1, LocationId, 302 FROM Location WHERE LocationName = 'Q {name}'");
        // The id is read back by the unique name rather than taken from the insert.
        return (Convert.ToInt32(Sql($"SELECT RootId FROM Root WHERE RootName = '{name}'")), name);
    }

    private static int NewHeat(string name, int caster, string? open, string? close)
    {
        // A null open or close time is written as SQL NULL rather than as a quoted string; the
        // test of a heat that was never opened relies on that.
        Sql("INSERT INTO Heat (HeatName, CasterCode, LadleOpenTime, LadleCloseTime, HeatStateId) VALUES " +
            $"('{name}', {caster}, {(open == null ? "NULL" : $"'{open}'")}, {(close == null ? "NULL" : $"'{close}'")}, 9)");
        return Convert.ToInt32(Sql($"SELECT HeatId FROM Heat WHERE HeatName = '{name}'"));
    }

    private async Task<(HttpStatusCode Status, JsonElement Body)> Call(HttpMethod method, string url, Dictionary<string, string>? form = null)
    {
        var request = new HttpRequestMessage(method, url);
        if (form != null) request.Content = new FormUrlEncodedContent(form);
        var response = await _client.SendAsync(request);
        var text = await response.Content.ReadAsStringAsync();
        // An empty body becomes a default JsonElement, so reading a property from it throws. Clone
        // keeps the element readable apart from the parsed JsonDocument.
        return (response.StatusCode, text.Length == 0 ? default : JsonDocument.Parse(text).RootElement.Clone());
    }

    /// <summary>
    /// Creates a build on the tundish through POST /Sequence/new and returns the id found in
    /// result.
    /// </summary>
    private async Task<int> NewSequence(int tundishId)
    {
        var (status, body) = await Call(HttpMethod.Post, "/Sequence/new", new() { ["tundishId"] = tundishId.ToString() });
        Assert.Equal(HttpStatusCode.OK, status);
        return body.GetProperty("result").GetInt32();
    }

    /// <summary>The tundish's builds as GET /Sequence/all-by-tundish lists them, in the order it gives.</summary>
    private async Task<List<JsonElement>> List(string tundishName)
    {
        var (status, body) = await Call(HttpMethod.Get, $"/Sequence/all-by-tundish?tundishesCSV={tundishName}");
        Assert.Equal(HttpStatusCode.OK, status);
        // The answer keeps builds in a sequences object keyed by id as text, and keeps their order
        // in a separate order array. Each id in order is looked up in sequences to rebuild the
        // list in that order.
        return body.GetProperty("order").EnumerateArray()
            .Select(id => body.GetProperty("sequences").GetProperty(id.GetInt32().ToString())).ToList();
    }

    private static int Id(JsonElement sequence) => sequence.GetProperty("sequenceId").GetInt32();

    /// <summary>A build with its pouring record and turnaround instance, as the deskull of the one before
    /// leaves it: the next build waiting on the tundish. Returns (first build, waiting build).</summary>
    private async Task<(int First, int Waiting)> BuildWaitingAfterDeskull(int tundishId, string deskullTime)
    {
        // The first build is created directly; its deskull then creates the waiting one.
        var first = await NewSequence(tundishId);
        return (first, await Deskull(first, deskullTime));
    }

    /// <summary>Deskulls the build; returns the next build the deskull created.</summary>
    private async Task<int> Deskull(int sequenceId, string time)
    {
        // The deskull is sent as a form with a time and deskull type 2, and its result is the id
        // of the build it created.
        var (status, body) = await Call(HttpMethod.Patch, $"/Sequence/{sequenceId}/deskull",
            new() { ["timestamp"] = time, ["deskullType"] = "2" });
        Assert.Equal(HttpStatusCode.OK, status);
        return body.GetProperty("result").GetInt32();
    }

    [Fact]
    public async Task ListsTheTundishsBuildsByTimeAndFindsANameWithWildcard()
    {
        var tundish = NewTundish();
        // The waiting build is created first, so it has the lower id.
        var waiting = await NewSequence(tundish.Id);
        var cast = await NewSequence(tundish.Id);
        var name = Unique("S");
        await Call(HttpMethod.Patch, $"/Sequence/{cast}/name", new() { ["sequenceName"] = name });
        // Only the later build gets a stopper-rod-open time, which is what moves it ahead of the
        // earlier one in the list.
        await Call(HttpMethod.Patch, $"/Sequence/{cast}/stopper-rod-open?timestamp=2020-03-01T08:00:00");

        // Builds with a time first, the ones without any last, whatever their ids.
        Assert.Equal(new[] { cast, waiting }, (await List(tundish.Name)).Select(Id));
        // Only unknown tundish names: no builds, in the same shape.
        Assert.Empty(await List(Unique("T")));

        // The search is the name without its last character plus '*'. For Sa1b2c37 it is Sa1b2c3*,
        // which matches the renamed build. Other builds of this run may match too, so only the
        // cast build's entry is checked.
        var (status, body) = await Call(HttpMethod.Get, $"/Sequence/all-by-tundish?sequenceName={name[..^1]}*");
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal(name, body.GetProperty("sequences").GetProperty(cast.ToString()).GetProperty("sequenceName").GetString());
    }

    [Fact]
    public async Task HeatsCastInASequenceAreTheCastersHeatsFromFirstToLast()
    {
        var tundish = NewTundish();
        var caster = UniqueCaster();
        var seq = await NewSequence(tundish.Id);
        // The stopper rod opens at 08:00 and closes at 10:00. The heats opening at 08:10 and 09:00
        // fall inside that window and the one at 12:00 falls after it, so only h1 and h2 are
        // expected, in that order.
        var h1 = NewHeat(Unique("H"), caster, "2020-03-02 08:10", "2020-03-02 08:50");
        var h2 = NewHeat(Unique("H"), caster, "2020-03-02 09:00", "2020-03-02 09:40");
        NewHeat(Unique("H"), caster, "2020-03-02 12:00", "2020-03-02 12:40");
        await Call(HttpMethod.Patch, $"/Sequence/{seq}/caster?casterCode={caster}");
        await Call(HttpMethod.Patch, $"/Sequence/{seq}/stopper-rod-open?timestamp=2020-03-02T08:00:00");
        await Call(HttpMethod.Patch, $"/Sequence/{seq}/stopper-rod-close?timestamp=2020-03-02T10:00:00");

        var (status, body) = await Call(HttpMethod.Get, $"/Sequence/{seq}/heats");

        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal(new[] { h1, h2 }, body.GetProperty("result").EnumerateArray().Select(h => h.GetProperty("heatId").GetInt32()));
        // An id that matches no build gives 400 with a message naming the id.
        var unknown = await Call(HttpMethod.Get, "/Sequence/987654321/heats");
        Assert.Equal(HttpStatusCode.BadRequest, unknown.Status);
        Assert.Equal("Sequence 987654321 does not exist", unknown.Body.GetProperty("result").GetString());
    }

    [Fact]
    public async Task CreateRenameAndDeleteASequence()
    {
        var tundish = NewTundish();
        var (first, waiting) = await BuildWaitingAfterDeskull(tundish.Id, "2020-03-03T10:00:00");
        var name = Unique("S");

        // The name is sent with spaces around it; the check on the list below expects it stored
        // without them.
        var renamed = await Call(HttpMethod.Patch, $"/Sequence/{first}/name", new() { ["sequenceName"] = $"  {name} " });
        // Reading sequences does not let a user rename or delete one.
        var byReader = new FormUrlEncodedContent(new Dictionary<string, string> { ["sequenceName"] = Unique("S") });
        Assert.Equal(498, (int)(await _reader.PatchAsync($"/Sequence/{first}/name", byReader)).StatusCode);
        Assert.Equal(498, (int)(await _reader.DeleteAsync($"/Sequence/{waiting}")).StatusCode);
        // The waiting build has no task yet, unlike the first one, which the deskull gave a task,
        // so the waiting build is the one that can be deleted.
        var deleted = await Call(HttpMethod.Delete, $"/Sequence/{waiting}");

        Assert.Equal(HttpStatusCode.OK, renamed.Status);
        Assert.Equal(HttpStatusCode.OK, deleted.Status);
        Assert.Equal("Sequence deleted", deleted.Body.GetProperty("result").GetString());
        var list = await List(tundish.Name);
        Assert.Equal(new[] { first }, list.Select(Id));
        Assert.Equal(name, list[0].GetProperty("sequenceName").GetString());
        // Deleting the build also removed the SourceEvent on its tundish whose Identifier held the
        // build's id.
        Assert.Equal(0L, Convert.ToInt64(Sql($"SELECT COUNT(*) FROM SourceEvent WHERE RootId = {tundish.Id} AND Identifier = {waiting}")));
    }

    [Fact]
    public async Task RenameAndDeleteRefuseDuplicatesRecordedTasksAndUnknownIds()
    {
        var tundish = NewTundish();
        var other = NewTundish();
        var (first, _) = await BuildWaitingAfterDeskull(tundish.Id, "2020-03-04T10:00:00");
        var taken = await NewSequence(other.Id);
        var name = Unique("S");
        await Call(HttpMethod.Patch, $"/Sequence/{taken}/name", new() { ["sequenceName"] = name });

        // The name sits on a build of another tundish and still blocks the rename; the message
        // names that other tundish.
        var duplicate = await Call(HttpMethod.Patch, $"/Sequence/{first}/name", new() { ["sequenceName"] = name });
        Assert.Equal(HttpStatusCode.BadRequest, duplicate.Status);
        Assert.Equal($"Sequence {name} already exists for Tundish {other.Name}", duplicate.Body.GetProperty("result").GetString());

        // The deskull recorded a task on the first build: deleting it would erase that history.
        var withTask = await Call(HttpMethod.Delete, $"/Sequence/{first}");
        Assert.Equal(HttpStatusCode.BadRequest, withTask.Status);
        Assert.StartsWith("This build has 1 task(s) recorded", withTask.Body.GetProperty("result").GetString());

        var unknown = await Call(HttpMethod.Delete, "/Sequence/987654321");
        Assert.Equal("Sequence 987654321 does not exist", unknown.Body.GetProperty("result").GetString());
        var unknownRename = await Call(HttpMethod.Patch, "/Sequence/987654321/name", new() { ["sequenceName"] = name });
        Assert.Equal(HttpStatusCode.BadRequest, unknownRename.Status);
    }

    [Fact]
    public async Task CastingTimelineAssignsHeatsSetsTheCarAndDeskullStartsTheNextBuild()
    {
        var tundish = NewTundish();
        var caster = UniqueCaster();
        var car = Unique("Car ");
        // A location of type 6 made for this test to serve as the tundish car; its id is read back
        // by name.
        Sql($"INSERT INTO Location (RootTypeId, LocationName, IsActive, LocationTypeId) VALUES (3, '{car}', 1, 6)");
        var carId = Convert.ToInt32(Sql($"SELECT LocationId FROM Location WHERE LocationName = '{car}'"));
        var seq = await NewSequence(tundish.Id);
        // h1 and h2 exist before the caster code and stopper-rod-open time are set. h3 is only
        // added afterwards, to show that a heat can be assigned to a build that is already
        // casting.
        var h1 = NewHeat(Unique("H"), caster, "2020-03-05 08:10", "2020-03-05 08:50");
        var h2 = NewHeat(Unique("H"), caster, "2020-03-05 09:00", "2020-03-05 09:40");

        Assert.Equal(HttpStatusCode.OK, (await Call(HttpMethod.Patch, $"/Sequence/{seq}/caster?casterCode={caster}")).Status);
        Assert.Equal(HttpStatusCode.OK, (await Call(HttpMethod.Patch, $"/Sequence/{seq}/tundish-car?locationId={carId}")).Status);
        Assert.Equal(HttpStatusCode.OK, (await Call(HttpMethod.Patch, $"/Sequence/{seq}/stopper-rod-open?timestamp=2020-03-05T08:00:00")).Status);
        // A heat that arrives while the sequence casts is assigned to it.
        var h3 = NewHeat(Unique("H"), caster, "2020-03-05 09:50", "2020-03-05 10:30");
        Assert.Equal(HttpStatusCode.OK, (await Call(HttpMethod.Patch, $"/Sequence/heat?heatId={h3}")).Status);
        // CONCAT turns HeatInSequence into text, so ExecuteScalar returns the string 3 whatever
        // the column's numeric type. The value is 3 because h1 and h2 hold places 1 and 2.
        Assert.Equal("3", Sql($"SELECT CONCAT(HeatInSequence) FROM Heat WHERE HeatId = {h3} AND SequenceId = {seq}"));
        Assert.Equal(HttpStatusCode.OK, (await Call(HttpMethod.Patch, $"/Sequence/{seq}/stopper-rod-close?timestamp=2020-03-05T11:00:00")).Status);
        var deskull = await Call(HttpMethod.Patch, $"/Sequence/{seq}/deskull", new() { ["timestamp"] = "2020-03-05T11:30:00", ["deskullType"] = "3" });

        Assert.Equal(HttpStatusCode.OK, deskull.Status);
        // The build the deskull created has no times yet, so the list puts it last.
        var list = await List(tundish.Name);
        var cast = list.Single(s => Id(s) == seq);
        Assert.Equal(3, cast.GetProperty("heats").GetInt32());
        Assert.Equal(h1, cast.GetProperty("firstHeatId").GetInt32());
        Assert.Equal(h3, cast.GetProperty("lastHeatId").GetInt32());
        Assert.Equal(carId, cast.GetProperty("tundishCar").GetInt32());
        Assert.Equal(new DateTime(2020, 3, 5, 11, 30, 0), cast.GetProperty("deskullTime").GetDateTime());
        Assert.Equal(2, Convert.ToInt32(Sql($"SELECT HeatInSequence FROM Heat WHERE HeatId = {h2}")));
        // The deskull created the next build, waiting for its stopper rod.
        Assert.Equal(deskull.Body.GetProperty("result").GetInt32(), Id(list.Last()));
        // The Deskull task on the tundish carries a metric of 3, the deskullType that this deskull
        // sent.
        Assert.Equal(3m, Convert.ToDecimal(Sql("SELECT tm.Value FROM TaskMetric tm JOIN Task t ON t.TaskId = tm.TaskId " +
            $"JOIN ComponentType ct ON ct.ComponentTypeId = t.ComponentTypeId WHERE t.RootId = {tundish.Id} AND ct.ComponentTypeName = 'Deskull'")));

        // A deskull without a time takes the deskull back: its task goes.
        var undone = await Call(HttpMethod.Patch, $"/Sequence/{seq}/deskull", new() { ["deskullType"] = "3" });
        Assert.Equal(HttpStatusCode.OK, undone.Status);
        Assert.Equal(0L, Convert.ToInt64(Sql($"SELECT COUNT(*) FROM Task WHERE RootId = {tundish.Id}")));
    }

    [Fact]
    public async Task TimelineRefusesUnknownHeatsSequencesAndLocationsAndHeatsNotOpened()
    {
        var tundish = NewTundish();
        var seq = await NewSequence(tundish.Id);
        var notOpened = Unique("H");
        // A heat with no open or close time and a fresh caster code, for the LadleOpenTime
        // refusal.
        var heat = NewHeat(notOpened, UniqueCaster(), null, null);

        // Sends a PATCH without a form, asserts 400 and returns the message in result.
        async Task<string?> Refused(string url)
        {
            var (status, body) = await Call(HttpMethod.Patch, url);
            Assert.Equal(HttpStatusCode.BadRequest, status);
            return body.GetProperty("result").GetString();
        }

        Assert.Equal("Heat 987654321 does not exist", await Refused("/Sequence/heat?heatId=987654321"));
        Assert.Equal($"Heat {notOpened} does not have a LadleOpenTime", await Refused($"/Sequence/heat?heatId={heat}"));
        Assert.Equal("Sequence 987654321 does not exist", await Refused("/Sequence/987654321/stopper-rod-open?timestamp=2020-03-06T08:00:00"));
        Assert.Equal("Sequence 987654321 does not exist", await Refused("/Sequence/987654321/caster?casterCode=1"));
        Assert.Equal("Location 987654321 does not exist", await Refused($"/Sequence/{seq}/tundish-car?locationId=987654321"));
    }

    [Fact]
    public async Task MeasurementsAreStoredOnTheSequence()
    {
        var tundish = NewTundish();
        var seq = await NewSequence(tundish.Id);

        // Skull weight and slag depth go in the query string, while the mandrel goes in a form.
        // The values are read back as decimals, so 3.25 and 12.5 must come back exactly.
        Assert.Equal(HttpStatusCode.OK, (await Call(HttpMethod.Patch, $"/Sequence/{seq}/skull-weight?skullWeight=3.25")).Status);
        Assert.Equal(HttpStatusCode.OK, (await Call(HttpMethod.Patch, $"/Sequence/{seq}/slag-depth?slagDepth=12.5")).Status);
        Assert.Equal(HttpStatusCode.OK, (await Call(HttpMethod.Patch, $"/Sequence/{seq}/mandrel", new() { ["mandrelUsed"] = "2" })).Status);

        // Single holds because the tundish was made with no build other than seq.
        var stored = (await List(tundish.Name)).Single();
        Assert.Equal(3.25m, stored.GetProperty("skullWeight").GetDecimal());
        Assert.Equal(12.5m, stored.GetProperty("slagDepth").GetDecimal());
        Assert.Equal(2, stored.GetProperty("mandrelUsed").GetInt32());
        var unknown = await Call(HttpMethod.Patch, "/Sequence/987654321/mandrel", new() { ["mandrelUsed"] = "1" });
        Assert.Equal(HttpStatusCode.BadRequest, unknown.Status);
        Assert.Equal("Sequence 987654321 does not exist", unknown.Body.GetProperty("result").GetString());
    }

    [Fact]
    public async Task MovingASequenceTakesItsNameTimesAndHeatsToTheTargetsWaitingBuild()
    {
        var wrong = NewTundish();
        var right = NewTundish();
        var caster = UniqueCaster();
        // On the wrong tundish, the deskull at 06:00 leaves moved as the waiting build.
        var (_, moved) = await BuildWaitingAfterDeskull(wrong.Id, "2020-03-07T06:00:00");
        // On the right tundish, two deskulls at 05:00 and 06:00 leave three builds, and target is
        // the newest of them.
        var target = await Deskull((await BuildWaitingAfterDeskull(right.Id, "2020-03-07T05:00:00")).Waiting, "2020-03-07T06:00:00");
        var name = Unique("S");
        await Call(HttpMethod.Patch, $"/Sequence/{moved}/name", new() { ["sequenceName"] = name });
        await Call(HttpMethod.Patch, $"/Sequence/{moved}/caster?casterCode={caster}");
        var heat = NewHeat(Unique("H"), caster, "2020-03-07 08:10", "2020-03-07 08:50");
        await Call(HttpMethod.Patch, $"/Sequence/{moved}/stopper-rod-open?timestamp=2020-03-07T08:00:00");

        var (status, _) = await Call(HttpMethod.Patch, $"/Sequence/{moved}/tundish", new() { ["tundishId"] = right.Id.ToString() });

        Assert.Equal(HttpStatusCode.OK, status);
        // What was set on moved now shows on target, and moved is left without a name or
        // stopper-rod-open time.
        var received = (await List(right.Name)).Single(s => Id(s) == target);
        Assert.Equal(name, received.GetProperty("sequenceName").GetString());
        Assert.Equal(new DateTime(2020, 3, 7, 8, 0, 0), received.GetProperty("stopperRodOpen").GetDateTime());
        Assert.Equal(heat, received.GetProperty("firstHeatId").GetInt32());
        var left = (await List(wrong.Name)).Single(s => Id(s) == moved);
        Assert.Equal(JsonValueKind.Null, left.GetProperty("sequenceName").ValueKind);
        Assert.Equal(JsonValueKind.Null, left.GetProperty("stopperRodOpen").ValueKind);
        // The move is recorded as a RootEvent of type 4 on the receiving tundish, and its
        // description names both the sequence and the tundish.
        Assert.Contains($"sequence {name} assigned to tundish {right.Name}",
            (string)Sql($"SELECT Description FROM RootEvent WHERE RootId = {right.Id} AND RootEventTypeId = 4")!);
    }

    [Fact]
    public async Task MoveRefusesAnUnknownTundishAndATargetThatIsCasting()
    {
        var source = NewTundish();
        var casting = NewTundish();
        var (_, moved) = await BuildWaitingAfterDeskull(source.Id, "2020-03-08T06:00:00");
        // busy is the casting tundish's newest build, left waiting after two deskulls. Giving it a
        // stopper-rod-open time below puts it in a cast, so it can no longer receive.
        var busy = await Deskull((await BuildWaitingAfterDeskull(casting.Id, "2020-03-08T05:00:00")).Waiting, "2020-03-08T06:00:00");
        await Call(HttpMethod.Patch, $"/Sequence/{busy}/stopper-rod-open?timestamp=2020-03-08T08:00:00");

        // An id that matches no root gets a Root not-found message rather than a Tundish one.
        var unknown = await Call(HttpMethod.Patch, $"/Sequence/{moved}/tundish", new() { ["tundishId"] = "987654321" });
        var refused = await Call(HttpMethod.Patch, $"/Sequence/{moved}/tundish", new() { ["tundishId"] = casting.Id.ToString() });

        Assert.Equal(HttpStatusCode.BadRequest, unknown.Status);
        Assert.Equal("Root 987654321 Not found", unknown.Body.GetProperty("result").GetString());
        Assert.Equal(HttpStatusCode.BadRequest, refused.Status);
        Assert.StartsWith($"Tundish {casting.Name} is not prepared to receive", refused.Body.GetProperty("result").GetString());
        // A tundish with no build yet has none to receive the sequence.
        var bare = await Call(HttpMethod.Patch, $"/Sequence/{moved}/tundish", new() { ["tundishId"] = NewTundish().Id.ToString() });
        Assert.Equal(HttpStatusCode.BadRequest, bare.Status);
        Assert.False(bare.Body.GetProperty("success").GetBoolean());
    }

    [Fact]
    public async Task MarkABuildUnusedAndUndoIt()
    {
        var tundish = NewTundish();
        var (first, scrapped) = await BuildWaitingAfterDeskull(tundish.Id, "2020-03-09T06:00:00");
        var reasons = await Call(HttpMethod.Get, "/Sequence/unused-reasons");
        // The reasons list is a bare JSON array. Reason 3 below is the one named Sent to Vendor,
        // as the check on the marked build shows.
        Assert.Contains(reasons.Body.EnumerateArray(), r => r.GetProperty("unusedReasonName").GetString() == "Sent to Vendor");

        // Marking creates a further build and returns its id in result; the comment is sent padded
        // with spaces.
        var marked = await Call(HttpMethod.Patch, $"/Sequence/{scrapped}/unused", new() { ["reasonId"] = "3", ["comment"] = " cracked lining " });

        Assert.Equal(HttpStatusCode.OK, marked.Status);
        var next = marked.Body.GetProperty("result").GetInt32();
        var list = await List(tundish.Name);
        // The unused build keeps its place between the first build and the new one.
        Assert.Equal(new[] { first, scrapped, next }, list.Select(Id));
        var unused = list[1];
        Assert.Equal("Sent to Vendor", unused.GetProperty("unusedReasonName").GetString());
        Assert.Equal("cracked lining", unused.GetProperty("unusedComment").GetString());
        // unusedBy is the user name of the client that marked the build.
        Assert.Equal("seqtester", unused.GetProperty("unusedBy").GetString());
        Assert.True(unused.GetProperty("canUndoUnused").GetBoolean());

        var undone = await Call(HttpMethod.Delete, $"/Sequence/{scrapped}/unused");

        Assert.Equal(HttpStatusCode.OK, undone.Status);
        // The undo returns the id of the build it restored.
        Assert.Equal(scrapped, undone.Body.GetProperty("result").GetInt32());
        list = await List(tundish.Name);
        Assert.Equal(new[] { first, scrapped }, list.Select(Id));
        Assert.Equal(JsonValueKind.Null, list[1].GetProperty("unusedTime").ValueKind);
        // The build made by the mark is gone from the list, and its SourceEvent, which held its id
        // as Identifier, is deleted too.
        Assert.Equal(0L, Convert.ToInt64(Sql($"SELECT COUNT(*) FROM SourceEvent WHERE RootId = {tundish.Id} AND Identifier = {next}")));
    }

    [Fact]
    public async Task MarkRefusesBadInputAndCastBuildsAndAnUnusedBuildIsLockedUntilUndone()
    {
        var tundish = NewTundish();
        var (first, scrapped) = await BuildWaitingAfterDeskull(tundish.Id, "2020-03-10T06:00:00");
        // Giving the first build a stopper-rod-open time makes it a build that has cast, for the
        // refusal below.
        await Call(HttpMethod.Patch, $"/Sequence/{first}/stopper-rod-open?timestamp=2020-03-10T05:00:00");

        async Task<string?> Refused(HttpMethod method, string url, Dictionary<string, string>? form = null)
        {
            var (status, body) = await Call(method, url, form);
            Assert.Equal(HttpStatusCode.BadRequest, status);
            return body.GetProperty("result").GetString();
        }

        // A comment of only spaces counts as missing, and each refused mark gives its own reason
        // in result.
        Assert.Equal("A comment is required", await Refused(HttpMethod.Patch, $"/Sequence/{scrapped}/unused", new() { ["reasonId"] = "3", ["comment"] = "  " }));
        Assert.Equal("Unused reason 987654321 does not exist", await Refused(HttpMethod.Patch, $"/Sequence/{scrapped}/unused", new() { ["reasonId"] = "987654321", ["comment"] = "x" }));
        Assert.StartsWith("Only builds that never cast", await Refused(HttpMethod.Patch, $"/Sequence/{first}/unused", new() { ["reasonId"] = "3", ["comment"] = "x" }));

        // A good mark returns the next build. From here the unused build refuses rename, delete
        // and stopper-rod times, and the build after it refuses delete.
        var next = (await Call(HttpMethod.Patch, $"/Sequence/{scrapped}/unused", new() { ["reasonId"] = "3", ["comment"] = "broken" })).Body.GetProperty("result").GetInt32();
        Assert.StartsWith("This build is marked as unused", await Refused(HttpMethod.Patch, $"/Sequence/{scrapped}/name", new() { ["sequenceName"] = Unique("S") }));
        Assert.StartsWith("This build is marked as unused", await Refused(HttpMethod.Delete, $"/Sequence/{scrapped}"));
        Assert.StartsWith("The previous build of this tundish is marked as unused", await Refused(HttpMethod.Delete, $"/Sequence/{next}"));
        Assert.StartsWith($"Sequence {scrapped} is marked as unused", await Refused(HttpMethod.Patch, $"/Sequence/{scrapped}/stopper-rod-open?timestamp=2020-03-10T08:00:00"));

        // Once the next build has a task the mark can no longer be undone.
        await Deskull(next, "2020-03-10T09:00:00");
        // canUndoUnused in the list turns false at the same point where the undo endpoint starts
        // to refuse.
        Assert.False((await List(tundish.Name)).Single(s => Id(s) == scrapped).GetProperty("canUndoUnused").GetBoolean());
        Assert.StartsWith("Can not undo", await Refused(HttpMethod.Delete, $"/Sequence/{scrapped}/unused"));
    }
}
