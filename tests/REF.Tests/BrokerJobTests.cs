/*
 * Drives the REF API's broker, heat and test endpoints over HTTP and checks the database rows they
 * leave behind. A static Lazy runs Seed once for all instances of the class: it clears leftovers
 * from earlier runs and inserts the fixed locations, ladles, tundishes, worker and stir
 * performance. Each test names its heats with a GUID suffix, builds LadleTrackMessage XML with
 * Xml, posts it through Post or Ok, and reads results back with Sql and HeatRow, which query the
 * database directly through LadleJobTests.Sql. One client per instance carries the permission keys
 * the endpoints check.
 */
using System.Data;
using System.Net;
using System.Net.Http.Json;
using System.Security;
using System.Text.Json;

namespace REF.Tests;

/// <summary>
/// Heats through the XML broker, the heat's EAF start, feed status, archived messages,
/// broker settings and GET /Test, on rows of ids 10050..10069 that the class inserts first: queue
/// J10-BQ1/BQ2, LMF-J10, caster bay J10-BCAS, "Tundish Car J10", J10-Strip, tundish queue J10-TQ; ladles J10-BL0 (standing at EAF1)
/// ..BL4; tundishes J10-BT0/BT1; worker J10-BW; stir performance J10-Good. Heats are named J10B... and made by
/// the messages. EventTime is plant time (Eastern): 08:00 on a December day is 13:00 UTC.
/// </summary>
public class BrokerJobTests : IClassFixture<RefApi>
{
    /// <summary>
    /// Lazy's default thread-safe mode runs Seed at most once even when several instances are
    /// constructed; later reads get the cached true.
    /// </summary>
    private static readonly Lazy<bool> Seeded = new(Seed);
    private readonly RefApi _api;
    private readonly HttpClient _client;

    public BrokerJobTests(RefApi api)
    {
        // Reading Value forces the seed before any test of this instance touches the fixed rows.
        _ = Seeded.Value;
        _api = api;
        // These are the permission keys of every endpoint this class calls; a call whose key is
        // absent from the token is refused before it reaches the controller.
        _client = api.ClientFor("j10-broker", "Broker.WriteXmlMessage", "Broker.WriteXmlSourceStatus", "Broker.GetStatus",
            "Broker.ReadXmlMessages", "Broker.GetSettings", "Broker.SetSetting", "Heat.UpdateEafStart");
    }

    private static bool Seed()
    {
        // Deletes run from heat workers, events, tasks and sequences down to Root and Location, so
        // that rows referring to the fixed ids are gone before those ids are inserted again.
        // Locations 10052 and 10053 get no LocationTypeId.
        Sql(@"
            DELETE FROM HeatWorker WHERE HeatId IN (SELECT HeatId FROM Heat WHERE HeatName LIKE 'J10B%');
            DELETE FROM HeatEvent WHERE HeatName LIKE 'J10B%';
            DELETE FROM Heat WHERE HeatName LIKE 'J10B%';
            DELETE FROM Task WHERE RootId BETWEEN 10050 AND 10069;
            DELETE FROM TaskGroupInstance WHERE RootId BETWEEN 10050 AND 10069;
            DELETE FROM SourceEvent WHERE RootId BETWEEN 10050 AND 10069;
            DELETE FROM RootEvent WHERE RootId BETWEEN 10050 AND 10069;
            DELETE FROM Sequence WHERE TundishId BETWEEN 10050 AND 10069;
            DELETE FROM Root WHERE RootId BETWEEN 10050 AND 10069;
            DELETE FROM Location WHERE LocationId BETWEEN 10050 AND 10069;
            DELETE FROM Worker WHERE WorkerId = 10050;
            DELETE FROM StirPerformance WHERE StirPerformanceName = 'J10-Good';
            INSERT INTO Location (LocationId, RootTypeId, LocationName, LocationTypeId, SortOrder) VALUES
              (10050, 2, 'J10-BQ1', 3, 10050), (10051, 2, 'J10-BQ2', 3, 10051), (10052, 2, 'LMF-J10', NULL, 10052),
              (10053, 2, 'J10-BCAS', NULL, 10053), (10054, 3, 'Tundish Car J10', 6, 10054), (10055, 3, 'J10-Strip', 5, 10055),
              (10056, 3, 'J10-TQ', 3, 10056);
            INSERT INTO Root (RootId, RootName, RootTypeId, LocationId) VALUES
              (10050, 'J10-BL0', 2, 56), (10051, 'J10-BL1', 2, NULL), (10052, 'J10-BL2', 2, NULL), (10053, 'J10-BL3', 2, NULL),
              (10054, 'J10-BL4', 2, NULL), (10060, 'J10-BT0', 3, NULL), (10061, 'J10-BT1', 3, NULL);
            INSERT INTO Worker (WorkerId, WorkerName) VALUES (10050, 'J10-BW');
            INSERT INTO StirPerformance (StirPerformanceName) VALUES ('J10-Good');");
        // The value only gives Lazy something to cache.
        return true;
    }

    private static DataTable Sql(string sql, params (string Name, object Value)[] args) => LadleJobTests.Sql(sql, args);

    /// <summary>
    /// Only the first row is returned; a heat that does not exist fails the test at the Rows[0]
    /// indexer.
    /// </summary>
    private static DataRow HeatRow(string heat, string columns) =>
        Sql($"SELECT {columns} FROM Heat WHERE HeatName = @h", ("@h", heat)).Rows[0];

    /// <summary>
    /// The name is the prefix plus eight hex characters, so "J10B" yields a 12-character name
    /// matched by the seed's LIKE 'J10B%'.
    /// </summary>
    private static string NewName(string prefix) => prefix + Guid.NewGuid().ToString("N")[..8];

    /// <summary>
    /// Only each item Value passes through SecurityElement.Escape, so a value containing "&lt;" or
    /// "&amp;" still yields well-formed XML; every item carries an empty Comment element.
    /// </summary>
    private static string Xml(string ev, string heat, string location, string ladle, string eventTime, params (string Name, string Value)[] data) =>
        $"<LadleTrackMessage><Header><Event>{ev}</Event><HeatNo>{heat}</HeatNo><Location>{location}</Location>" +
        $"<ComponentName>{ladle}</ComponentName><EventTime>{eventTime}</EventTime></Header><Data>" +
        string.Concat(data.Select(d => $"<Item><Name>{d.Name}</Name><Value>{SecurityElement.Escape(d.Value)}</Value><Comment /></Item>")) +
        "</Data></LadleTrackMessage>";

    /// <summary>Posts the message as XMLReader does; the broker always answers 200 and tells the outcome in the body.</summary>
    private async Task<JsonElement> Post(string message)
    {
        // The fixed sourceId "j10-feed" is the value the archive test later expects on a stored
        // message.
        var response = await _client.PostAsJsonAsync("/Broker/message", new { message, sourceId = "j10-feed" });
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        // The status is 200 even for a refused message, so callers read success and result from
        // the parsed body.
        return JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;
    }

    private async Task<JsonElement> Ok(string ev, string heat, string location, string ladle, string eventTime, params (string, string)[] data)
    {
        var result = await Post(Xml(ev, heat, location, ladle, eventTime, data));
        // On failure the whole JSON body becomes the assertion message.
        Assert.True(result.GetProperty("success").GetBoolean(), result.ToString());
        return result;
    }

    private static async Task<JsonElement> Json(HttpResponseMessage response, HttpStatusCode expected = HttpStatusCode.OK)
    {
        var body = await response.Content.ReadAsStringAsync();
        // The status is compared to the expected one, 200 by default, and a mismatch shows the
        // code together with the body.
        Assert.True(expected == response.StatusCode, $"{(int)response.StatusCode}: {body}");
        return JsonDocument.Parse(body).RootElement;
    }

    [Fact]
    public async Task HeatStartCreatesTheHeatAtItsEafInUtc()
    {
        var heat = NewName("J10B");
        // An accepted HeatStart answers with a null result.
        Assert.Equal(JsonValueKind.Null, (await Ok("HeatStart", heat, "EAF3", "", "351203080000")).GetProperty("result").ValueKind);

        var row = HeatRow(heat, "HeatId, EAFName, EAFStartTime");
        Assert.Equal("EAF3", row["EAFName"]);
        // The message's EventTime reads as two-digit year, month, day, hour, minute and second;
        // its 08:00 is stored five hours later as 13:00.
        Assert.Equal(new DateTime(2035, 12, 3, 13, 0, 0), row["EAFStartTime"]);
        var events = Sql("SELECT HeatId, HeatEventTypeId FROM HeatEvent WHERE HeatName = @h ORDER BY HeatEventId", ("@h", heat)).AsEnumerable();
        // Ordering by HeatEventId fixes the expectation of two events on the new heat, of type 2
        // and then type 5.
        Assert.Equal(new[] { (row["HeatId"], (object)2), (row["HeatId"], 5) }, events.Select(e => (e[0], e[1])));
    }

    [Fact]
    public async Task DataItemsOfAKnownHeatGoToItsFieldsWorkersAndEvents()
    {
        var heat = NewName("J10B");
        // The first message creates the heat so that the second is handled as data for a known
        // heat.
        await Ok("HeatStart", heat, "EAF3", "", "351203081000");
        await Ok("HeatStart", heat, "EAF3", "", "351203081000", ("TapTemperature", "1610"), ("ArgonBubbleMinutes", "6"),
            ("PowerOnMinutes", "41"), ("LanceMinutes", "2.5"), ("DrainHeat", "1"), ("DrainLadle", "1"), ("StirPerformance", "J10-Good"),
            ("SandingOperator", "J10-BW"), ("FreeOpen", "Free"), ("FirstHeatSequence", "true"), ("Vibration", "3"));

        var row = HeatRow(heat, "TapTemperature, StirMinutes1, StirMinutes2, ArcMinutes, LanceMinutes, DrainHeat, DrainLadle, LadleOpenTypeId, HeatInSequence, " +
            "(SELECT StirPerformanceName FROM StirPerformance s WHERE s.StirPerformanceId = Heat.StirPerformanceId), " +
            "(SELECT GROUP_CONCAT(WorkerId) FROM HeatWorker w WHERE w.HeatId = Heat.HeatId)");
        // ArgonBubbleMinutes fills both stir-minute columns, PowerOnMinutes becomes ArcMinutes,
        // "Free" becomes open type 1, FirstHeatSequence sets HeatInSequence, the stir name
        // resolves to its id and the sanding operator becomes a HeatWorker row for worker 10050.
        Assert.Equal(new object[] { 1610m, 6m, 6m, 41m, 2.5m, true, true, 1, 1, "J10-Good", "10050" }, row.ItemArray);
        // Vibration, which has no column of its own, is stored as a type 1 HeatEvent whose
        // Description is the item name and whose Value is the text.
        Assert.Equal("3", Sql("SELECT Value FROM HeatEvent WHERE HeatName = @h AND HeatEventTypeId = 1 AND Description = 'Vibration'", ("@h", heat)).Rows[0][0]);

        // Lowercase "true" gives 0.1 lance minutes and "True" gives 0, so LanceUsed is matched on
        // its exact text.
        await Ok("HeatStart", heat, "EAF3", "", "351203081000", ("LanceUsed", "true"));
        Assert.Equal(0.1m, HeatRow(heat, "LanceMinutes")[0]);
        await Ok("HeatStart", heat, "EAF3", "", "351203081000", ("LanceUsed", "True"));
        Assert.Equal(0m, HeatRow(heat, "LanceMinutes")[0]);
    }

    [Fact]
    public async Task DataSectionStopsAtTheFirstItemItCannotStore()
    {
        var heat = NewName("J10B");
        await Ok("HeatStart", heat, "EAF3", "", "351203082000");
        // An empty ArcMinutes stops the data section before TapTemperature is read, yet the
        // message still reports success.
        await Ok("HeatStart", heat, "EAF3", "", "351203082000", ("ArcMinutes", ""), ("TapTemperature", "1600"));
        // An unknown stir performance name stops the section in the same way.
        await Ok("HeatStart", heat, "EAF3", "", "351203082000", ("StirPerformance", "J10-None"), ("TapTemperature", "1600"));

        // Neither message reached TapTemperature, so it stays NULL.
        Assert.Equal(DBNull.Value, HeatRow(heat, "TapTemperature")[0]);
    }

    [Fact]
    public async Task HeatTapPutsTheHeatInTheLadleAtTheEafOrLeavesItOrphanAtTheEaf()
    {
        string heat = NewName("J10B"), orphan = NewName("J10B");
        await Ok("HeatStart", heat, "EAF1", "", "351203090000");
        // A tap with a ladle named in the header answers with this fixed text.
        Assert.Equal("EAF tap updated", (await Ok("HeatTap", heat, "EAF1", "J10-BL0", "351203093000")).GetProperty("result").GetString());

        var row = HeatRow(heat, "HeatId, LadleId, TapStartTime, EAFName");
        // The heat gets ladle 10050, which is J10-BL0, and the 09:30 tap is stored as 14:30.
        Assert.Equal(new object[] { row[0], 10050, new DateTime(2035, 12, 3, 14, 30, 0), "EAF1" }, row.ItemArray);
        // The ladle's type 4 RootEvent records the assignment in a sentence naming heat, ladle and
        // EAF.
        Assert.Contains($"Heat {heat} assigned to Ladle J10-BL0 by tapping on EAF1",
            Sql("SELECT Description FROM RootEvent WHERE RootId = 10050 AND RootEventTypeId = 4").AsEnumerable().Select(e => e[0]));

        // With no ladle the heat's id goes into EAF2's TemporaryHeatId and its LadleId stays NULL.
        await Ok("HeatTap", orphan, "EAF2", "", "351203094000");
        Assert.Equal(HeatRow(orphan, "HeatId")[0], Sql("SELECT TemporaryHeatId FROM Location WHERE LocationName = 'EAF2'").Rows[0][0]);
        Assert.Equal(DBNull.Value, HeatRow(orphan, "LadleId")[0]);
    }

    [Fact]
    public async Task HeatTapIntoTheFreeLadleAtTheEafNeedsNoFreeQueueSlot()
    {
        var heat = NewName("J10B");
        // This collects the ids of active, empty ladle queue locations; appending 0 keeps the IN
        // list valid when there are none, for example "10050,10051,0".
        var free = string.Join(",", Sql(@"SELECT LocationId FROM Location l WHERE RootTypeId = 2 AND LocationTypeId = 3 AND IsActive = 1
            AND NOT EXISTS (SELECT 1 FROM Root r WHERE r.LocationId = l.LocationId)").AsEnumerable().Select(r => r[0]).Append(0));
        // With every free queue slot deactivated, the tap can only succeed if it keeps the ladle
        // where it stands.
        Sql($"UPDATE Location SET IsActive = 0 WHERE LocationId IN ({free})");
        try
        {
            await Ok("HeatTap", heat, "EAF1", "J10-BL0", "351203100000");
        }
        finally
        {
            // finally restores the slots even when the post fails, because other tests need them.
            Sql($"UPDATE Location SET IsActive = 1 WHERE LocationId IN ({free})");
        }
        // The heat takes ladle 10050 and that ladle stays at location 56.
        Assert.Equal(new object[] { 10050, 56 }, HeatRow(heat, "LadleId, (SELECT LocationId FROM Root WHERE RootId = 10050)").ItemArray);
    }

    [Fact]
    public async Task LadleOpenAndCloseTimeTheHeatOnItsCasterAndFlagAWronglyReportedLadle()
    {
        var heat = NewName("J10B");
        await Ok("HeatStart", heat, "EAF3", "", "351204080000");
        await Ok("Arrive", heat, "LMF-J10", "J10-BL1", "351204083000");
        // An Arrive that names a ladle assigns the heat to it, here J10-BL1.
        Assert.Equal(10051, HeatRow(heat, "LadleId")[0]);

        // The open reports J10-BL2, not the heat's ladle; the close then reports the right one.
        await Ok("LadleOpen", heat, "CasterInboard", "J10-BL2", "351204090000");
        await Ok("LadleClose", heat, "CasterInboard", "J10-BL1", "351204094500");

        var row = HeatRow(heat, "HeatId, CasterCode, LadleOpenTime, LadleCloseTime");
        // "CasterInboard" maps to caster code 1, and the 09:00 open and 09:45 close are stored as
        // 14:00 and 14:45.
        Assert.Equal(new object[] { row[0], 1, new DateTime(2035, 12, 4, 14, 0, 0), new DateTime(2035, 12, 4, 14, 45, 0) }, row.ItemArray);
        var ladle = Sql("SELECT NeedsAttention, AttentionComments FROM Root WHERE RootId = 10051").Rows[0];
        // The heat's real ladle J10-BL1 is flagged, and the comment names the wrongly reported
        // J10-BL2; the trailing space is part of the stored text.
        Assert.Equal(new object[] { true, $"Ladle J10-BL2 was assigned to this very heat {heat} by xml " }, ladle.ItemArray);
        // The close also writes a SourceEvent on J10-BL1 keyed by the heat's id and carrying the
        // close time.
        Assert.Equal(new DateTime(2035, 12, 4, 14, 45, 0), Sql("SELECT Timestamp FROM SourceEvent WHERE RootId = 10051 AND Identifier = @id", ("@id", row[0])).Rows[0][0]);
    }

    [Fact]
    public async Task ArriveMovesTheHeatAndItsLadleAndDepartFromTheCasterClosesAndQueuesIt()
    {
        var heat = NewName("J10B");
        await Ok("HeatStart", heat, "EAF3", "", "351205080000");
        await Ok("Arrive", heat, "LMF-J10", "J10-BL3", "351205083000");
        // Arriving at LMF-J10 sets LMFName as well as the ladle.
        Assert.Equal(new object[] { 10053, "LMF-J10" }, HeatRow(heat, "LadleId, LMFName").ItemArray);

        await Ok("Arrive", heat, "J10-BCAS", "J10-BL3", "351205090000");
        // Arriving at the caster bay moves ladle 10053 onto location 10053.
        Assert.Equal(10053, Sql("SELECT RootId FROM Root WHERE LocationId = 10053").Rows[0][0]);
        await Ok("LadleOpen", heat, "J10-BCAS", "J10-BL3", "351205091000");

        var depart = await Ok("Depart", heat, "J10-BCAS", "J10-BL3", "351205100000");
        // The reply claims that nothing moved, but the checks below show the heat's close time set
        // and the ladle in a type 3 queue location.
        Assert.Equal("Depart does not move roots or heats", depart.GetProperty("result").GetString());
        Assert.NotEqual(DBNull.Value, HeatRow(heat, "LadleCloseTime")[0]);
        Assert.Equal(3, Sql("SELECT l.LocationTypeId FROM Root r JOIN Location l ON l.LocationId = r.LocationId WHERE r.RootId = 10053").Rows[0][0]);
    }

    [Fact]
    public async Task ReladlePassesTheHeatToTheNewLadle()
    {
        string old = NewName("J10B"), heat = NewName("J10B");
        await Ok("HeatStart", old, "EAF3", "", "351206080000");
        await Ok("Arrive", old, "LMF-J10", "J10-BL4", "351206083000");

        // Without a LadleNo item the reladle is refused even though HeatNo names the old heat.
        var refused = await Post(Xml("Reladle", heat, "LMF-J10", "J10-BL2", "351206090000", ("HeatNo", old)));
        Assert.Equal("No LadleNo in data section", refused.GetProperty("result").GetString());
        var wrongLadle = await Post(Xml("Reladle", heat, "LMF-J10", "J10-BL2", "351206090000", ("HeatNo", old), ("LadleNo", "J10-BL0")));
        // A LadleNo that is not the old heat's ladle is refused; the leading space is part of the
        // text.
        Assert.Equal($" Old Ladle J10-BL0 was not assigned to {old}", wrongLadle.GetProperty("result").GetString());

        // With the old heat's ladle named, the new heat is created and linked to the old one.
        await Ok("Reladle", heat, "LMF-J10", "J10-BL2", "351206090000", ("HeatNo", old), ("LadleNo", "J10-BL4"));
        var oldRow = HeatRow(old, "HeatId, FinishedTime, ReladledToHeatId");
        var newRow = HeatRow(heat, "HeatId, LadleId, TapStartTime, ReladledFromHeatId");
        var at = new DateTime(2035, 12, 6, 14, 0, 0);
        // The old heat is finished at the reladle time, stored as 14:00 from the message's 09:00,
        // and points to the new heat.
        Assert.Equal(new object[] { oldRow[0], at, newRow[0] }, oldRow.ItemArray);
        // The new heat takes the header's ladle J10-BL2 (10052), starts its tap at the same moment
        // and points back to the old heat.
        Assert.Equal(new object[] { newRow[0], 10052, at, oldRow[0] }, newRow.ItemArray);
    }

    [Fact]
    public async Task StopperRodOpenAndCloseRunTheSequenceOnTheTundish()
    {
        string heat = NewName("J10B"), sequence = NewName("J10S");
        await Ok("HeatStart", heat, "EAF3", "", "351210050000");
        // TundishCarNumber "J10" resolves to the location named "Tundish Car J10", and the tundish
        // J10-BT0 is moved onto it.
        await Ok("StopperRodOpen", heat, "CAS2", "J10-BT0", "351210060000", ("SequenceName", sequence), ("TundishCarNumber", "J10"));
        Assert.Equal(10054, Sql("SELECT LocationId FROM Root WHERE RootId = 10060").Rows[0][0]);
        // An empty ladle field is accepted for a LadleOpen at the caster bay.
        await Ok("LadleOpen", heat, "J10-BCAS", "", "351210063000");
        await Ok("StopperRodClose", heat, "CAS2", "J10-BT0", "351210080000", ("SequenceName", sequence), ("SkullWeight", "2.5"), ("SlagDepth", "4"));

        var heatId = HeatRow(heat, "HeatId")[0];
        var row = Sql(@"SELECT TundishId, CasterCode, TundishCar, StopperRodOpen, StopperRodClose, SkullWeight, Heats, FirstHeatId, LastHeatId
            FROM Sequence WHERE SequenceName = @s", ("@s", sequence)).Rows[0];
        // CAS2 becomes caster code 2, the tundish car is recorded, the open and close are stored
        // five hours later, and the single heat counts once as both first and last heat.
        Assert.Equal(new object[] { 10060, 2, 10054, new DateTime(2035, 12, 10, 11, 0, 0), new DateTime(2035, 12, 10, 13, 0, 0), 2.5m, 1, heatId, heatId },
            row.ItemArray);
        // After the close the tundish stands at a location whose name contains "Strip".
        Assert.Contains("Strip", Sql("SELECT l.LocationName FROM Root r JOIN Location l ON l.LocationId = r.LocationId WHERE r.RootId = 10060").Rows[0][0].ToString());
    }

    [Fact]
    public async Task ManualAndUpdateAreHandledAsStopperRodOpen()
    {
        string heat = NewName("J10B"), sequence = NewName("J10S");
        // An Update event with a tundish opens the sequence as StopperRodOpen does, with CAS1
        // giving caster code 1.
        await Ok("Update", heat, "CAS1", "J10-BT1", "351211060000", ("SequenceName", sequence));
        Assert.Equal(new object[] { 1, new DateTime(2035, 12, 11, 11, 0, 0) },
            Sql("SELECT CasterCode, StopperRodOpen FROM Sequence WHERE SequenceName = @s AND TundishId = 10061", ("@s", sequence)).Rows[0].ItemArray);

        var manual = await Post(Xml("Manual", heat, "CAS1", "", "351211060000", ("SequenceName", sequence)));
        // Manual without a component is refused with text that differs from HeatStart's "Event
        // lacks attributes".
        Assert.Equal("Event lack of attributes", manual.GetProperty("result").GetString());
        Assert.False(manual.GetProperty("success").GetBoolean());
    }

    [Fact]
    public async Task MessagesTheBrokerRejects()
    {
        // The local helper asserts the refusal and returns the result text for an exact
        // comparison.
        async Task<string> Rejected(string message)
        {
            var result = await Post(message);
            Assert.False(result.GetProperty("success").GetBoolean());
            return result.GetProperty("result").GetString();
        }

        // Plain text fails the XML load; the leading space belongs to the returned text.
        Assert.Equal(" Message can not be loaded as xml document", await Rejected("HeatStart J10B1 EAF1"));
        // A root element without a Header cannot be parsed.
        Assert.Equal("File can not be parsed", await Rejected("<LadleTrackMessage />"));
        Assert.Equal("File No Event specified", await Rejected("<LadleTrackMessage><Header><HeatNo>J10B1</HeatNo></Header></LadleTrackMessage>"));
        // Heat names starting with 98 are skipped, and the next line confirms that no Heat row was
        // written.
        Assert.Equal("Event had heat number starting with 98, skipping", await Rejected(Xml("HeatStart", "98J10B", "EAF1", "", "351203080000")));
        Assert.Equal(0, Convert.ToInt32(Sql("SELECT COUNT(*) FROM Heat WHERE HeatName = '98J10B'").Rows[0][0]));
        // An empty location counts as missing attributes.
        Assert.Equal("Event lacks attributes", await Rejected(Xml("HeatStart", NewName("J10B"), "", "", "351203080000")));
        // HeatTap and Arrive report an unknown location in different wording.
        Assert.Equal("Event not received Location J10-NoEaf does not exist", await Rejected(Xml("HeatTap", NewName("J10B"), "J10-NoEaf", "", "351203080000")));
        Assert.Equal("LocationName J10-Nowhere does not exist", await Rejected(Xml("Arrive", NewName("J10B"), "J10-Nowhere", "", "351203080000")));
    }

    [Fact]
    public async Task AnUnknownEventIsLoggedOnTheHeat()
    {
        var heat = NewName("J10B");
        await Ok("HeatStart", heat, "EAF3", "", "351203083000");
        var logged = await Ok("Weigh", heat, "", "", "351203084000", ("Weight", "12"));

        // An event type the broker does not handle is still accepted and logged on the heat.
        Assert.Equal($"Event Weigh logged into heat {heat} from xml", logged.GetProperty("result").GetString());
        var row = Sql("SELECT Comments, Value FROM HeatEvent WHERE HeatName = @h AND HeatEventTypeId = 1 AND Description = 'Weigh'", ("@h", heat)).Rows[0];
        // Comments holds the items as name=value pairs and Value holds the value text.
        Assert.Equal(new object[] { "Weight=12", "12" }, row.ItemArray);
    }

    [Fact]
    public async Task EafStart_CreatesOrUpdatesTheHeatAsTheFeedsSendIt()
    {
        string created = NewName("J10B"), existing = NewName("J10B");
        await Ok("HeatStart", existing, "EAF3", "", "351203080000");

        // heatId=0 with an unknown heat name creates the heat; both the space-separated and the
        // ISO "T" time forms are accepted and stored as sent, without the broker's five-hour
        // shift.
        await Json(await _client.PatchAsync($"/Heat/eaf-start?heatId=0&eafName=EAF2&heatName={created}&timeStamp=2035-12-03%2009:15:00", null));
        await Json(await _client.PatchAsync($"/Heat/eaf-start?heatId=0&eafName=EAF1&heatName={existing}&timeStamp=2035-12-03T10:20:00", null));

        Assert.Equal(new object[] { "EAF2", new DateTime(2035, 12, 3, 9, 15, 0) }, HeatRow(created, "EAFName, EAFStartTime").ItemArray);
        Assert.Equal(new object[] { "EAF1", new DateTime(2035, 12, 3, 10, 20, 0) }, HeatRow(existing, "EAFName, EAFStartTime").ItemArray);

        // Omitting timeStamp clears EAFStartTime on the existing heat.
        await Json(await _client.PatchAsync($"/Heat/eaf-start?heatId=0&eafName=EAF1&heatName={existing}", null));
        Assert.Equal(DBNull.Value, HeatRow(existing, "EAFStartTime")[0]);
    }

    [Fact]
    public async Task FeedsReportTheirStatusInEitherCasing()
    {
        string meltshop = NewName("j10-"), caster = NewName("j10-");
        // The first post uses camelCase properties and the next two PascalCase; both bind, and the
        // caster's second report makes it unreadable.
        await Json(await _client.PostAsJsonAsync("/Broker/source-status", new { sourceId = meltshop, sourceName = "Meltshop", isReadable = true, loopSeconds = 30 }));
        await Json(await _client.PostAsJsonAsync("/Broker/source-status", new { SourceId = caster, SourceName = "Caster", IsReadable = true, LoopSeconds = 45 }));
        await Json(await _client.PostAsJsonAsync("/Broker/source-status", new { SourceId = caster, SourceName = "Caster", IsReadable = false, LastError = "Folder not found", LoopSeconds = 45 }));

        // The latest-status list is filtered to this test's two sources; the response uses
        // PascalCase property names.
        var latest = (await Json(await _client.GetAsync("/Broker/source-status"))).EnumerateArray()
            .Where(s => s.GetProperty("SourceId").GetString() is var id && (id == meltshop || id == caster))
            .ToDictionary(s => s.GetProperty("SourceId").GetString(), s => s.GetProperty("IsReadable").GetBoolean());
        Assert.Equal(new Dictionary<string, bool> { [meltshop] = true, [caster] = false }, latest);

        var history = (await Json(await _client.GetAsync($"/Broker/source-status/history?sourceId={caster}"))).EnumerateArray()
            .Select(s => s.GetProperty("LastError").GetString());
        // History runs newest first: the error report, then the first report with no error.
        Assert.Equal(new[] { "Folder not found", null }, history);

        // A whitespace-only sourceId is refused with 400.
        var blank = await Json(await _client.PostAsJsonAsync("/Broker/source-status", new { sourceId = " ", isReadable = true }), HttpStatusCode.BadRequest);
        Assert.Equal("sourceId is required", blank.GetProperty("message").GetString());
    }

    [Fact]
    public async Task ArchivedMessagesKeepTheTextAndTheOutcome()
    {
        // The "O" round-trip format gives the listing a lower bound one second before the post.
        var from = DateTime.UtcNow.AddSeconds(-1).ToString("O");
        var heat = NewName("J10B");
        // With an empty location this message is refused, which shows that refused messages are
        // archived together with their outcome.
        var message = Xml("HeatStart", heat, "", "", "351203080000");
        await Post(message);

        // The unique heat name makes the exact message text identify a single archive row.
        var id = Convert.ToInt64(Sql("SELECT XmlFileId FROM XmlFiles WHERE Message = @m", ("@m", message)).Rows[0][0]);

        var listed = await Json(await _client.GetAsync($"/Broker/messages?fromReceivedAt={from}&maxRows=5000"));
        var ids = listed.GetProperty("messages").EnumerateArray().Select(m => m.GetProperty("XmlFileId").GetInt64()).ToList();
        Assert.Contains(id, ids);
        // maxRows of 5000 lets the whole window fit on one page, so totalCount equals the number
        // of ids listed.
        Assert.Equal(ids.Count, listed.GetProperty("totalCount").GetInt32());
        var mine = await Json(await _client.GetAsync($"/Broker/messages/{id}"));
        // The archived record keeps the message text, event name, source id, the false outcome and
        // its result text.
        Assert.Equal(new object[] { message, "HeatStart", "j10-feed", false, "Event lacks attributes" },
            new[] { "Message", "EventName", "SourceId", "Success", "Result" }.Select(p => (object)(p == "Success" ? mine.GetProperty(p).GetBoolean() : mine.GetProperty(p).GetString())));

        // An unknown id answers 404 with a message naming it.
        var missing = await Json(await _client.GetAsync("/Broker/messages/999999999"), HttpStatusCode.NotFound);
        Assert.Equal("XML message 999999999 not found", missing.GetProperty("message").GetString());
    }

    [Fact]
    public async Task SettingsAreValidatedAndThePurgeImpactCountsOlderMessages()
    {
        // The lowercase name and padded value are accepted; the setting is read back under an
        // uppercase key with the value trimmed.
        await Json(await _client.PostAsJsonAsync("/Broker/settings", new { settingName = "xml_files_retention_days", value = " 21 " }));
        var settings = await Json(await _client.GetAsync("/Broker/settings"));
        Assert.Equal("21", settings.GetProperty("settings").GetProperty("XML_FILES_RETENTION_DAYS").GetString());

        // A source with a 50-second loop is posted first, so one is known when the silence setting
        // is checked.
        await Json(await _client.PostAsJsonAsync("/Broker/source-status", new { sourceId = NewName("j10-"), isReadable = true, loopSeconds = 50 }));
        async Task<string> Refused(object body) =>
            (await Json(await _client.PostAsJsonAsync("/Broker/settings", body), HttpStatusCode.BadRequest)).GetProperty("message").GetString();
        Assert.Equal("J10_NOPE is not an editable setting", await Refused(new { settingName = "J10_NOPE", value = "1" }));
        Assert.Equal("value must be a whole number", await Refused(new { settingName = "XML_SOURCE_FAILURE_THRESHOLD", value = "two" }));
        Assert.Equal("Retention must be 1 day or greater", await Refused(new { settingName = "XML_FILES_RETENTION_DAYS", value = "0" }));
        // Only part of this refusal text is checked; it names a three-times rule.
        Assert.Contains("three times the", await Refused(new { settingName = "XML_SERVICE_SILENCE_SECONDS", value = "61" }));

        // purge-impact answers with a bare integer, the number of messages older than the given
        // days.
        async Task<int> Purge(int days) => (await Json(await _client.GetAsync($"/Broker/settings/purge-impact?days={days}"))).GetInt32();
        int before9 = await Purge(9), before11 = await Purge(11);
        // A message 10 days old is counted by the 9-day check but not by the 11-day one, so the
        // counts move by one and by none.
        Sql("INSERT INTO XmlFiles (EventName, Message, SourceId, ReceivedAt) VALUES ('J10', 'old', 'j10-old', UTC_TIMESTAMP(3) - INTERVAL 10 DAY)");
        Assert.Equal((before9 + 1, before11), (await Purge(9), await Purge(11)));
        // Zero days is refused with 400.
        Assert.Equal("days must be 1 or greater",
            (await Json(await _client.GetAsync("/Broker/settings/purge-impact?days=0"), HttpStatusCode.BadRequest)).GetProperty("message").GetString());
    }

    [Fact]
    public async Task TestListsTheCustomSchemeCallersClaimValues()
    {
        // A token with no permission keys still signs in, and /Test returns claim strings such as
        // "ObjectID: j10-tester".
        var claims = await Json(await _api.ClientFor("j10-tester").GetAsync("/Test"));
        Assert.Contains("ObjectID: j10-tester", claims.EnumerateArray().Select(c => c.GetString()));
        // Without a token the same endpoint answers 401.
        Assert.Equal(HttpStatusCode.Unauthorized, (await _api.CreateClient().GetAsync("/Test")).StatusCode);
    }
}
