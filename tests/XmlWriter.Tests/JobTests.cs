/*
 * Runs XmlWriter's two jobs end to end against the shared REF database. Each test inserts rows
 * with fixed 99xxx ids, starts an XmlJobWorker over one job, waits for the expected files in a
 * fresh temporary folder and reads them back as XML. Cleanup runs when an instance is made and
 * again when it is disposed, so rows left by a broken run cannot skew the next one. The ladle test
 * checks counts derived from heats and a slag-line task. The tundish test checks which cars get
 * files and when a file the consumer took is written again.
 */
using System.Xml.Linq;
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;
using WELSAVAN.Core.API.Services;
using XmlWriter.Jobs;

// The tests share one database; one at a time keeps their rows and locks apart.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace XmlWriter.Tests;

/// <summary>
/// Each job run by XmlJobWorker as Program.cs joins them, against the stand-in database (stubs/start.sh) with rows
/// inserted here (removed before and after).
/// </summary>
public class JobTests : IDisposable
{
    private static readonly string Connection =
        $"Server=127.0.0.1,{Environment.GetEnvironmentVariable("REF_SQL_PORT") ?? "1433"};Database=REF;User Id=sa;Password=Ref-StandIn-1;Encrypt=False";
    /// <summary>
    /// Component type inserted for the slag-line task and matched again in Cleanup, so the name
    /// must belong to this class alone.
    /// </summary>
    private const string SlagLine = "Slag line L9901";
    /// <summary>
    /// A new folder for each test instance, so files from one test never satisfy another test's
    /// wait.
    /// </summary>
    private readonly string _folder = Directory.CreateTempSubdirectory("xmlwriter-jobs-").FullName;

    public JobTests() => Cleanup();

    public void Dispose()
    {
        Cleanup();
        Directory.Delete(_folder, true);
    }

    [Fact]
    public async Task LadleStatus_WritesOneLadleElementPerActiveLadle()
    {
        AddRoot(99901, "L9901", 2, null, 201);  // reference states 201 'Out Of Service', 204 'Return To Service Now'
        AddRoot(99902, "L9902", 2, null, 204);
        Exec("INSERT INTO ComponentType (RootTypeId, ComponentTypeName) VALUES (2, @name)", ("@name", SlagLine));
        // The slag-line task on L9901 is performed at 11:00, between its two heats.
        Exec("INSERT INTO Task (RootId, ComponentTypeId, PerformTime) SELECT 99901, ComponentTypeId, @at FROM ComponentType WHERE ComponentTypeName = @name",
            ("@at", new DateTime(2026, 12, 1, 11, 0, 0)), ("@name", SlagLine));
        // A heat runs from tap start to ladle close, so 10:00–10:40 is 40 minutes and 12:00–12:25
        // is 25.
        foreach (var (tap, close) in new[] { (10, 40), (12, 25) })
            Exec("INSERT INTO Heat (HeatName, LadleId, TapStartTime, LadleCloseTime) VALUES (@name, 99901, @tap, @close)",
                ("@name", "H99901-" + tap), ("@tap", new DateTime(2026, 12, 1, tap, 0, 0)), ("@close", new DateTime(2026, 12, 1, tap, close, 0)));

        await RunWorker(new LadleStatusJob(new LadleStatusOptions { OutputFolder = _folder }), ["LadleStatus.xml"]);

        var packet = XElement.Load(Path.Combine(_folder, "LadleStatus.xml"));
        Assert.Equal("MPS_StbLadleStatusPacket", packet.Name.LocalName);
        // TimeSent must be the time of writing, within a minute of now.
        Assert.True(DateTime.UtcNow - DateTime.Parse(packet.Element("TimeSent")!.Value) < TimeSpan.FromMinutes(1));
        // Joins the child elements of the Ladle whose n attribute matches into name=value pairs,
        // so each ladle compares as one string.
        string Ladle(int n) => string.Join(",", packet.Elements("Ladle").Single(l => l.Attribute("n")!.Value == n.ToString())
            .Elements().Select(e => e.Name.LocalName + "=" + e.Value));
        // Barrel figures count both heats: 2 heats and 40 + 25 = 65 minutes. Slag-line figures
        // count only the heat after the 11:00 task: 1 heat and 25 minutes.
        Assert.Equal("LadleNumber=9901,LadleStateName=Out Of Service,HeatsOnBarrelCount=2,HeatsOnSlaglineCount=1,MinutesOnBarrelCount=65,MinutesOnSlaglineCount=25", Ladle(9901));
        // A ladle with no heats still gets an element, with every count at zero.
        Assert.Equal("LadleNumber=9902,LadleStateName=Return To Service Now,HeatsOnBarrelCount=0,HeatsOnSlaglineCount=0,MinutesOnBarrelCount=0,MinutesOnSlaglineCount=0", Ladle(9902));
    }

    [Fact]
    public async Task TundishCarAssignment_WritesOneFilePerCarHoldingATundish_NamedByItsSlot()
    {
        // Three car locations; 99102 gets no tundish, so no file is expected for slot 2.
        foreach (var (id, name) in new[] { (99101, "TC99-1"), (99102, "TC99-2"), (99103, "TC99-3") })
            Exec("INSERT INTO Location (LocationId, RootTypeId, LocationName, LocationTypeId) VALUES (@id, 3, @name, 6)", ("@id", id), ("@name", name));
        AddRoot(99907, "T9907", 3, 99103, null);
        AddRoot(99912, "T9912", 3, 99101, null);
        // Only T9907 gets an arrival event, so T9912's file is checked by its tundish and slot
        // alone.
        Exec("INSERT INTO RootEvent (RootId, RootEventTypeId, LocationId, Timestamp) VALUES (99907, 1, 99103, @at)",
            ("@at", new DateTime(2026, 12, 18, 8, 30, 0)));
        // Cars maps a location id to its slot, and {Slot} in FileName becomes that slot number.
        var caster = new CasterOutputOptions
        {
            Caster = 1, OutputFolder = _folder, FileName = "TundishCarAssignment{Slot}.xml",
            Cars = new() { [99103] = 3, [99101] = 1, [99102] = 2 },
        };

        var third = Path.Combine(_folder, "TundishCarAssignment3.xml");

        await RunWorker(new TundishCarAssignmentJob(new TundishCarAssignmentOptions { IntervalSeconds = 1, Casters = [caster] }),
            ["TundishCarAssignment1.xml", "TundishCarAssignment3.xml"], async () =>
            {
                Assert.Equal(["TundishCarAssignment1.xml", "TundishCarAssignment3.xml"],
                    Directory.GetFiles(_folder).Select(Path.GetFileName).Order());
                // The file holds the arrival time, the number from the tundish's name and the
                // slot.
                Assert.Equal("2026-12-18T08:30:00,9907,3", Read("TundishCarAssignment3.xml"));
                Assert.EndsWith(",9912,1", Read("TundishCarAssignment1.xml"));

                // The consumer takes car 3's file: not written again while T9907 stays there.
                File.Delete(third);
                // Two and a half seconds cover more than two 1-second intervals, so any rewrite
                // would have shown by now.
                await Task.Delay(2500);
                Assert.False(File.Exists(third));

                // T9907 leaves the car and comes back: written again with its new arrival.
                Exec("INSERT INTO RootEvent (RootId, RootEventTypeId, LocationId, Timestamp) VALUES (99907, 1, NULL, @left), (99907, 1, 99103, @back)",
                    ("@left", new DateTime(2026, 12, 18, 9, 0, 0)), ("@back", new DateTime(2026, 12, 18, 9, 30, 0)));
                // Waits up to five seconds for the new arrival to bring the file back.
                for (var i = 0; i < 50 && !File.Exists(third); i++) await Task.Delay(100);
                Assert.True(File.Exists(third));
                Assert.Equal("2026-12-18T09:30:00,9907,3", Read("TundishCarAssignment3.xml"));
            });
    }

    /// <summary>
    /// The values of the root's child elements in order, joined by commas.
    /// </summary>
    private string Read(string file) =>
        string.Join(",", XElement.Load(Path.Combine(_folder, file)).Elements().Select(e => e.Value));

    /// <summary>
    /// Starts the job's worker as Program.cs registers it, waits for its first files, runs <paramref name="then"/>
    /// while the worker goes on, stops it.
    /// </summary>
    private async Task RunWorker(IXmlJob job, string[] files, Func<Task> then = null)
    {
        // The Default connection string is the only setting the worker's service gets here.
        var configuration = new ConfigurationBuilder()
            .AddInMemoryCollection(new Dictionary<string, string> { ["ConnectionStrings:Default"] = Connection }).Build();
        using var services = new ServiceCollection().AddSingleton<IConfiguration>(configuration)
            .AddScoped<ExecutionProcedureService>().BuildServiceProvider();
        var worker = new XmlJobWorker(job, services.GetRequiredService<IServiceScopeFactory>(), NullLogger<XmlJobWorker>.Instance);

        await worker.StartAsync(CancellationToken.None);
        // Waits up to ten seconds for every file; if one never appears, the test goes on and its
        // asserts fail.
        for (var i = 0; i < 100 && !files.All(f => File.Exists(Path.Combine(_folder, f))); i++) await Task.Delay(100);
        // then runs while the worker keeps looping, so it can watch later rewrites.
        if (then != null) await then();
        await worker.StopAsync(CancellationToken.None);
    }

    /// <summary>
    /// Nulls become DBNull.Value so that AddWithValue sends SQL NULL for the location and state.
    /// </summary>
    private static void AddRoot(int id, string name, int rootType, int? location, int? state) =>
        Exec("INSERT INTO Root (RootId, RootName, RootTypeId, IsActive, LocationId, RootStateId) VALUES (@id, @name, @type, 1, @location, @state)",
            ("@id", id), ("@name", name), ("@type", rootType), ("@location", (object)location ?? DBNull.Value), ("@state", (object)state ?? DBNull.Value));

    /// <summary>Removes this class's rows only (other test projects use the same database at the same time).</summary>
    private static void Cleanup()
    {
        // Rows that point at a root or location are deleted before that root or location.
        foreach (var sql in new[]
                 {
                     "DELETE FROM RootEvent WHERE RootId IN (99907, 99912)", "DELETE FROM Task WHERE RootId = 99901",
                     "DELETE FROM Heat WHERE LadleId = 99901", "DELETE FROM Root WHERE RootId IN (99901, 99902, 99907, 99912)",
                     "DELETE FROM Location WHERE LocationId IN (99101, 99102, 99103)",
                 })
            Exec(sql);
        // Runs last, after the Task rows that use this component type are gone.
        Exec("DELETE FROM ComponentType WHERE ComponentTypeName = @name", ("@name", SlagLine));
    }

    private static void Exec(string sql, params (string Name, object Value)[] parameters)
    {
        // Opens a new connection for each statement and returns nothing.
        using var connection = new SqlConnection(Connection);
        using var command = new SqlCommand(sql, connection);
        foreach (var (name, value) in parameters) command.Parameters.AddWithValue(name, value);
        connection.Open();
        command.ExecuteNonQuery();
    }
}
