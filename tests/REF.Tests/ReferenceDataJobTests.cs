/*
 * Drives the reference-data endpoints (workers, vendors, locations, root types, roots, component
 * types, parts and their links) through the hosted API and checks the results partly through
 * answers and partly through direct SQL. Each test builds its own rows with names carrying an
 * eight-character random Tag, so it never depends on rows from other tests or earlier runs and
 * finds its rows again by name or id. Call sends a request and returns status and parsed body. Ok
 * and AssertBadRequest wrap Call with status checks, and the New helpers create rows through POST
 * and return their ids or rows. Several endpoints answer an unknown id with 200 and a success of
 * false or a "not found" result text, and the tests assert exactly that.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using Microsoft.Data.SqlClient;

namespace REF.Tests;

/// <summary>
/// Reference data and lookups, roots, component types and parts, through
/// the API against the stand-in. Every test makes its own rows with unique names.
/// </summary>
public class ReferenceDataJobTests : IClassFixture<RefApi>
{
    /// <summary>
    /// Every endpoint the tests call is covered by one of these keys, which go into the token built
    /// for the client.
    /// </summary>
    private static readonly string[] Keys =
    {
        "LookupTables.Index", "Vendor.Index", "Vendor.GetById", "Vendor.Update", "Vendor.Create", "Vendor.Delete",
        "Worker.Index", "Worker.GetById", "Worker.Update", "Worker.Create", "Worker.Delete",
        "WorkerType.Index", "WorkerType.GetById", "WorkerType.Update", "WorkerType.Create", "WorkerType.Delete",
        "Location.GetList", "Location.GetAvailableBuildStands", "Location.GetById", "Location.Update",
        "Location.CreateLocation", "Location.Delete", "LocationType.Index", "LocationType.GetById",
        "RootState.Index", "RootState.GetById", "PartState.Index", "PartState.GetById",
        "RootType.Index", "RootType.GetById", "RootType.Update", "RootType.Create", "RootType.Delete",
        "Root.Index", "Root.GetById", "Root.Update", "Root.Create", "Root.Delete", "Root.GetEventsById", "Root.GetParts",
        "ComponentType.Index", "ComponentType.Show", "ComponentType.Update", "ComponentType.UpdateParts",
        "ComponentType.Create", "ComponentType.Delete", "Part.Index", "Part.GetById", "Part.Update",
        "Part.UpdateComponentTypes", "Part.Create", "Part.Delete",
        "PartComponent.Index", "PartComponent.GetPartsByComponentTypeId", "PartComponent.GetComponentTypesByPartId",
    };

    private readonly HttpClient _client;

    /// <summary>
    /// One client per test instance, with every key above and the user name "ref-data-tester".
    /// </summary>
    public ReferenceDataJobTests(RefApi api) => _client = api.ClientFor("ref-data-tester", Keys);

    /// <summary>
    /// Eight hex characters of a new Guid, e.g. "3f2a9c1b", appended to names to keep them unique.
    /// </summary>
    private static string Tag() => Guid.NewGuid().ToString("N")[..8];

    private async Task<(HttpStatusCode Status, JsonNode? Body)> Call(HttpMethod method, string url, object? body = null)
    {
        var request = new HttpRequestMessage(method, url);
        // A body is sent as JSON only when given; otherwise the request has no content.
        if (body != null) request.Content = JsonContent.Create(body);
        var response = await _client.SendAsync(request);
        var text = await response.Content.ReadAsStringAsync();
        // An empty body gives null instead of a parse error, which covers answers with no content.
        return (response.StatusCode, text.Length == 0 ? null : JsonNode.Parse(text));
    }

    private async Task<JsonNode> Ok(HttpMethod method, string url, object? body = null)
    {
        var (status, json) = await Call(method, url, body);
        // The failure message carries method, URL, status and body for diagnosis.
        Assert.True(status == HttpStatusCode.OK, $"{method} {url}: {status} {json}");
        // Callers rely on every 200 here having a JSON body.
        return json!;
    }

    private async Task AssertBadRequest(HttpMethod method, string url, object? body, string message)
    {
        var (status, json) = await Call(method, url, body);
        Assert.Equal(HttpStatusCode.BadRequest, status);
        // The message is matched as a substring of the whole serialized body, so it may appear in
        // any field.
        Assert.Contains(message, json!.ToJsonString());
    }

    /// <summary>
    /// Returns the first column of the first row, null when there are no rows, or DBNull when that
    /// value is NULL.
    /// </summary>
    private static async Task<object?> Sql(string sql, params (string Name, object Value)[] args)
    {
        await using var connection = new SqlConnection(RefApi.ConnectionString);
        await connection.OpenAsync();
        await using var command = new SqlCommand(sql, connection);
        foreach (var (name, value) in args) command.Parameters.AddWithValue(name, value);
        return await command.ExecuteScalarAsync();
    }

    /// <summary>
    /// Compares string forms, so int 42 matches a JSON number 42 because both print "42"; returns
    /// null when no element matches.
    /// </summary>
    private static JsonNode? Find(JsonNode list, string field, object value) =>
        list.AsArray().FirstOrDefault(x => x![field]?.ToString() == value.ToString());

    /// <summary>
    /// The new id is the "result" value; root type defaults to 3.
    /// </summary>
    private async Task<int> NewComponentType(string name, int rootTypeId = 3) =>
        (int)(await Ok(HttpMethod.Post, "/ComponentType", new { componentTypeName = name, rootTypeId, isRepair = false, isTracked = true }))["result"]!;

    /// <summary>
    /// Component types are passed as a comma-separated string; the answer's object uses the
    /// lower-case key "partid".
    /// </summary>
    private async Task<int> NewPart(string name, string componentTypeIds, int? vendorId = null) =>
        (int)(await Ok(HttpMethod.Post, "/Part", new { partName = name, isActive = true, vendorId, componentTypeIds }))["result"]!["partid"]!;

    private async Task<int> NewLocation(string name, int rootTypeId, int locationTypeId, bool isActive = true)
    {
        // The create answer is not used for the id; it is read back from the full list by the
        // tagged, unique name.
        await Ok(HttpMethod.Post, "/Location", new { locationName = name, rootTypeId, isActive, locationTypeId, sortOrder = 1 });
        return (int)Find(await Ok(HttpMethod.Get, "/Location"), "locationName", name)!["locationId"]!;
    }

    private async Task<JsonNode> NewRoot(string name, int rootTypeId, bool isActive = true)
    {
        await Ok(HttpMethod.Post, "/Root", RootBody(name, rootTypeId, isActive));
        // Returns the first listed root with that name, whatever its type.
        return Find(await Ok(HttpMethod.Get, "/Root"), "rootName", name)!;
    }

    /// <summary>
    /// rootId 0 for creates; updates pass the route id so body and route agree.
    /// </summary>
    private static object RootBody(string name, int rootTypeId, bool isActive, int rootId = 0) => new
    {
        rootId, rootName = name, rootTypeId, isActive, stateComments = "", needsAttention = false,
        attentionComments = "", supervisorInstructions = "", workerComments = "",
    };

    // ---- reference data and lookups ----

    [Fact]
    public async Task LookupTablesAndPickListsShowTheRowsMade()
    {
        // Builds a worker type, two workers, a vendor, a component type and two parts, all tagged,
        // for the lookups below.
        var t = Tag();
        var type = (int)(await Ok(HttpMethod.Post, "/WorkerType", new { workerTypeName = $"WT {t}" }))["result"]!;
        var active = (int)(await Ok(HttpMethod.Post, "/Worker", new { workerName = $"On {t}", workerTypeId = type, isActive = true }))["result"]!;
        var inactive = (int)(await Ok(HttpMethod.Post, "/Worker", new { workerName = $"Off {t}", workerTypeId = type, isActive = false }))["result"]!;
        var vendor = (int)(await Ok(HttpMethod.Post, "/Vendor", new { vendorName = $"V {t}", isActive = true }))["result"]!;
        var ct = await NewComponentType($"CT {t}");
        var p1 = await NewPart($"P1 {t}", $"{ct}", vendor);
        var p2 = await NewPart($"P2 {t}", $"{ct}");

        var tables = await Ok(HttpMethod.Get, "/Common/lookup-tables");
        // Lookup tables are objects keyed by id strings, and the inactive worker is left out of
        // workers.
        Assert.NotNull(tables["workers"]![$"{active}"]);
        Assert.Null(tables["workers"]![$"{inactive}"]);
        Assert.Equal($"WT {t}", (string)tables["workerTypes"]![$"{type}"]!["workerTypeName"]!);
        Assert.Equal($"CT {t}", (string)tables["componentTypes"]![$"{ct}"]!["componentTypeName"]!);
        Assert.Equal($"P1 {t}", (string)tables["parts"]![$"{p1}"]!["partName"]!);
        Assert.Equal($"V {t}", (string)(await Ok(HttpMethod.Get, "/Common/vendors"))[$"{vendor}"]!["vendorName"]!);

        var parts = (await Ok(HttpMethod.Get, $"/Common/parts?componentTypeId={ct}")).AsArray();
        // Order() sorts the ids, since only the set of parts for the component type is checked
        // here.
        Assert.Equal(new[] { p1, p2 }, parts.Select(x => (int)x!["partId"]!).Order());
        Assert.Equal($"V {t}", (string)Find(parts, "partId", p1)!["vendor"]!);
        var special = (await Ok(HttpMethod.Get, $"/Common/special-parts?componentTypeId={ct}")).AsArray();
        // No sort here: special parts are expected in creation order, p1 before p2.
        Assert.Equal(new[] { p1, p2 }, special.Select(x => (int)x!["partId"]!));
        Assert.All(special, x => Assert.Equal($"CT {t}", (string)x!["componentTypeName"]!));
        Assert.NotNull(Find(await Ok(HttpMethod.Get, "/Common/parts"), "partId", p2));

        // A non-numeric componentTypeId is refused with 400.
        Assert.Equal(HttpStatusCode.BadRequest, (await Call(HttpMethod.Get, "/Common/parts?componentTypeId=x")).Status);
    }

    [Fact]
    public async Task PlantOperatorsAreCreatedUpdatedAndDeleted()
    {
        var t = Tag();
        var typeA = (int)(await Ok(HttpMethod.Post, "/WorkerType", new { workerTypeName = $"WTa {t}" }))["result"]!;
        var typeB = (int)(await Ok(HttpMethod.Post, "/WorkerType", new { workerTypeName = $"WTb {t}" }))["result"]!;

        // This form takes query parameters and answers 201 Created with the new id in "result".
        var created = await Call(HttpMethod.Post, $"/Common/plant-operator?WorkerName=Ann%20{t}&WorkerTypeId={typeA}");
        Assert.Equal(HttpStatusCode.Created, created.Status);
        var ann = (int)created.Body!["result"]!;
        var bob = (int)(await Call(HttpMethod.Post, $"/Common/plant-operator?WorkerName=Bob%20{t}&WorkerTypeId={typeB}")).Body!["result"]!;

        // Ann is renamed and moved to type B, then Bob is deleted; the operator list must reflect
        // both.
        await Ok(HttpMethod.Patch, $"/Common/plant-operator?WorkerId={ann}&WorkerName=Ann2%20{t}&WorkerTypeId={typeB}");
        await Ok(HttpMethod.Delete, $"/Common/plant-operator?WorkerId={bob}");

        var workers = await Ok(HttpMethod.Get, "/Common/plant-operators");
        Assert.Equal($"Ann2 {t}", (string)workers[$"{ann}"]!["workerName"]!);
        Assert.Equal(typeB, (int)workers[$"{ann}"]!["workerTypeId"]!);
        Assert.Null(workers[$"{bob}"]);

        // Type -5 never exists; deleting Bob a second time is refused because he is already gone.
        await AssertBadRequest(HttpMethod.Post, $"/Common/plant-operator?WorkerName=X&WorkerTypeId=-5", null, "WorkerTypeId -5 does not exist");
        await AssertBadRequest(HttpMethod.Patch, $"/Common/plant-operator?WorkerId={ann}&WorkerName=X&WorkerTypeId=-5", null, "WorkerTypeId -5 does not exist");
        await AssertBadRequest(HttpMethod.Delete, $"/Common/plant-operator?WorkerId={bob}", null, $"WorkerId {bob} does not exist");
    }

    [Fact]
    public async Task WorkersAreCreatedShownUpdatedAndDeleted()
    {
        var t = Tag();
        var type = (int)(await Ok(HttpMethod.Post, "/WorkerType", new { workerTypeName = $"WT {t}" }))["result"]!;
        var cid = (int)(await Ok(HttpMethod.Post, "/Worker", new { workerName = $"Cid {t}", workerTypeId = type, isActive = true }))["result"]!;
        var dee = (int)(await Ok(HttpMethod.Post, "/Worker", new { workerName = $"Dee {t}", workerTypeId = type, isActive = true }))["result"]!;

        // Deactivating Cid keeps him in the worker list, while deleting Dee removes her.
        await Ok(HttpMethod.Patch, $"/Worker/{cid}", new { workerName = $"Cid2 {t}", workerTypeId = type, isActive = false });
        await Ok(HttpMethod.Delete, $"/Worker?workerId={dee}");

        var shown = (await Ok(HttpMethod.Get, $"/Worker/{cid}"))["result"]!;
        Assert.Equal($"Cid2 {t}", (string)shown["workerName"]!);
        Assert.False((bool)shown["isActive"]!);
        var list = await Ok(HttpMethod.Get, "/Worker");
        Assert.NotNull(Find(list, "workerId", cid));
        Assert.Null(Find(list, "workerId", dee));

        // The duplicate check uses the renamed name, so the rename is what makes this collide.
        await AssertBadRequest(HttpMethod.Post, "/Worker", new { workerName = $"Cid2 {t}", workerTypeId = type }, "already exists");
        await AssertBadRequest(HttpMethod.Post, "/Worker", new { workerName = $"Eve {t}", workerTypeId = -5 }, "WorkerTypeId -5 does not exist");
        // Once Dee is deleted, update, delete and read all fail, the read with 200 and success
        // false.
        await AssertBadRequest(HttpMethod.Patch, $"/Worker/{dee}", new { workerName = "x", workerTypeId = type }, "not found");
        await AssertBadRequest(HttpMethod.Delete, $"/Worker?workerId={dee}", null, "does not exist");
        Assert.False((bool)(await Ok(HttpMethod.Get, $"/Worker/{dee}"))["success"]!);
    }

    [Fact]
    public async Task WorkerTypesAreCreatedShownUpdatedAndDeleted()
    {
        var t = Tag();
        var mason = (int)(await Ok(HttpMethod.Post, "/WorkerType", new { workerTypeName = $"Mason {t}" }))["result"]!;
        var temp = (int)(await Ok(HttpMethod.Post, "/WorkerType", new { workerTypeName = $"Temp {t}" }))["result"]!;

        // Same pattern as workers: rename one type, delete the other, then check both through
        // reads.
        await Ok(HttpMethod.Patch, $"/WorkerType/{mason}", new { workerTypeName = $"Mason2 {t}" });
        await Ok(HttpMethod.Delete, $"/WorkerType?workerTypeId={temp}");

        Assert.Equal($"Mason2 {t}", (string)(await Ok(HttpMethod.Get, $"/WorkerType/{mason}"))["result"]!["workerTypeName"]!);
        var list = await Ok(HttpMethod.Get, "/WorkerType");
        Assert.NotNull(Find(list, "workerTypeId", mason));
        Assert.Null(Find(list, "workerTypeId", temp));

        await AssertBadRequest(HttpMethod.Post, "/WorkerType", new { workerTypeName = $"Mason2 {t}" }, "already exists");
        await AssertBadRequest(HttpMethod.Patch, $"/WorkerType/{temp}", new { workerTypeName = "x" }, "not found");
        await AssertBadRequest(HttpMethod.Delete, $"/WorkerType?workerTypeId={temp}", null, "does not exist");
        Assert.False((bool)(await Ok(HttpMethod.Get, $"/WorkerType/{temp}"))["success"]!);
    }

    [Fact]
    public async Task VendorsAreCreatedShownUpdatedAndDeleted()
    {
        var t = Tag();
        var acme = (int)(await Ok(HttpMethod.Post, "/Vendor", new { vendorName = $"Acme {t}", nsblVendorId = 77, isActive = true }))["result"]!;
        var brix = (int)(await Ok(HttpMethod.Post, "/Vendor", new { vendorName = $"Brix {t}", isActive = true }))["result"]!;

        // The update changes name, nsblVendorId and active state together; the read below checks
        // name and nsblVendorId.
        await Ok(HttpMethod.Patch, $"/Vendor/{acme}", new { vendorName = $"Acme2 {t}", nsblVendorId = 78, isActive = false });
        await Ok(HttpMethod.Delete, $"/Vendor?vendorId={brix}");

        var shown = (await Ok(HttpMethod.Get, $"/Vendor/{acme}"))["result"]!;
        Assert.Equal($"Acme2 {t}", (string)shown["vendorName"]!);
        Assert.Equal(78, (int)shown["nsblVendorId"]!);
        Assert.Null(Find(await Ok(HttpMethod.Get, "/Vendor"), "vendorId", brix));

        // Duplicate name, then update, delete and read of the deleted vendor, each refused in its
        // own way.
        await AssertBadRequest(HttpMethod.Post, "/Vendor", new { vendorName = $"Acme2 {t}" }, "already exists");
        await AssertBadRequest(HttpMethod.Patch, $"/Vendor/{brix}", new { vendorName = "x" }, "not found");
        await AssertBadRequest(HttpMethod.Delete, $"/Vendor?vendorId={brix}", null, "does not exist");
        Assert.False((bool)(await Ok(HttpMethod.Get, $"/Vendor/{brix}"))["success"]!);
    }

    [Fact]
    public async Task LocationsAreMaintainedAndFreeBuildStandsListed()
    {
        var t = Tag();
        // All four use root type 3; the first two get location type 2 (BuildStand) and the rest
        // type 3 (Queue).
        var build = await NewLocation($"Build Stand {t}", 3, 2);
        var floor = await NewLocation($"Floor Stand {t}", 3, 2);
        var queue = await NewLocation($"Queue {t}", 3, 3);
        var spare = await NewLocation($"Spare {t}", 3, 3);

        // Floor Stand becomes inactive with sort order 5, which excludes it from the build-stand
        // list below.
        await Ok(HttpMethod.Patch, $"/Location/{floor}",
            new { locationId = floor, locationName = $"Floor Stand {t}", rootTypeId = 3, isActive = false, locationTypeId = 2, sortOrder = 5 });
        await Ok(HttpMethod.Delete, $"/Location?locationId={spare}");

        var shown = (await Ok(HttpMethod.Get, $"/Location/{floor}"))["result"]!;
        Assert.False((bool)shown["isActive"]!);
        Assert.Equal(5, (int)shown["sortOrder"]!);
        Assert.Null(Find(await Ok(HttpMethod.Get, "/Location"), "locationId", spare));
        // An update of one location never writes over another whose id the body names.
        await Ok(HttpMethod.Patch, $"/Location/{floor}",
            new { locationId = queue, locationName = $"Other {t}", rootTypeId = 3, isActive = true, locationTypeId = 3 });
        Assert.Equal($"Queue {t}", (string)(await Ok(HttpMethod.Get, $"/Location/{queue}"))["result"]!["locationName"]!);
        Assert.Equal($"Other {t}", (string)(await Ok(HttpMethod.Get, $"/Location/{floor}"))["result"]!["locationName"]!);

        // Only an active tundish location named "Build Stand..."/"Floor Stand..." is a build stand.
        var stands = await Ok(HttpMethod.Get, "/Location/available-build-stands");
        // Build Stand qualifies; Floor Stand is inactive and Queue has the wrong type and name.
        Assert.Equal($"Build Stand {t}", (string)Find(stands, "locationId", build)!["locationName"]!);
        Assert.Null(Find(stands, "locationId", floor));
        Assert.Null(Find(stands, "locationId", queue));

        // Names are unique across locations, so reusing "Queue" is refused.
        await AssertBadRequest(HttpMethod.Post, "/Location", new { locationName = $"Queue {t}", rootTypeId = 3, locationTypeId = 3 }, $"Location Queue {t} already exists");
        await AssertBadRequest(HttpMethod.Patch, $"/Location/{spare}", new { locationId = spare, locationName = "x" }, "not found");
        await AssertBadRequest(HttpMethod.Delete, $"/Location?locationId={spare}", null, $"Location with Id {spare} does not exist");
        // Reading a deleted location answers 200 with a not-found text in "result".
        Assert.Equal($"locationId = {spare} not found", (string)(await Ok(HttpMethod.Get, $"/Location/{spare}"))["result"]!);
    }

    [Fact]
    public async Task LocationTypeRootStateAndPartStateLookups()
    {
        // These ids come from fixed lookup rows that the tests only read, never create.
        Assert.Equal("BuildStand", (string)Find(await Ok(HttpMethod.Get, "/LocationType"), "locationTypeId", 2)!["locationTypeName"]!);
        Assert.Equal("Queue", (string)(await Ok(HttpMethod.Get, "/LocationType/3"))["result"]!["locationTypeName"]!);
        Assert.Equal("In Service", (string)Find(await Ok(HttpMethod.Get, "/RootState"), "rootStateId", 302)!["rootStateName"]!);
        Assert.Equal(2, (int)(await Ok(HttpMethod.Get, "/RootState/204"))["result"]!["rootTypeId"]!);
        Assert.Equal("InStock", (string)Find(await Ok(HttpMethod.Get, "/PartState"), "partStateId", 3)!["partStateName"]!);
        Assert.Equal("InStock", (string)(await Ok(HttpMethod.Get, "/PartState/3"))["result"]!["partStateName"]!);

        // Unknown ids answer 200 with a not-found text instead of an error status.
        Assert.Equal("locationTypeId = 999 not found", (string)(await Ok(HttpMethod.Get, "/LocationType/999"))["result"]!);
        Assert.Equal("rootStateId = 999 not found", (string)(await Ok(HttpMethod.Get, "/RootState/999"))["result"]!);
        Assert.Equal("partStateId = 999 not found", (string)(await Ok(HttpMethod.Get, "/PartState/999"))["result"]!);
    }

    [Fact]
    public async Task RootTypesAreCreatedShownUpdatedAndDeleted()
    {
        var t = Tag();
        var roll = (int)(await Ok(HttpMethod.Post, "/RootType", new { rootTypeName = $"Roll {t}" }))["result"]!;
        var cup = (int)(await Ok(HttpMethod.Post, "/RootType", new { rootTypeName = $"Cup {t}" }))["result"]!;

        // Renames Roll and deletes Cup; the duplicate check below uses the new name.
        await Ok(HttpMethod.Patch, $"/RootType/{roll}", new { rootTypeId = roll, rootTypeName = $"Roll2 {t}" });
        await Ok(HttpMethod.Delete, $"/RootType?rootTypeId={cup}");

        Assert.Equal($"Roll2 {t}", (string)(await Ok(HttpMethod.Get, $"/RootType/{roll}"))["result"]!["rootTypeName"]!);
        Assert.Null(Find(await Ok(HttpMethod.Get, "/RootType"), "rootTypeId", cup));

        await AssertBadRequest(HttpMethod.Post, "/RootType", new { rootTypeName = $"Roll2 {t}" }, $"rootType Roll2 {t} already exists");
        await AssertBadRequest(HttpMethod.Patch, $"/RootType/{cup}", new { rootTypeId = cup, rootTypeName = "x" }, "not found");
        await AssertBadRequest(HttpMethod.Delete, $"/RootType?rootTypeId={cup}", null, "does not exist");
        Assert.False((bool)(await Ok(HttpMethod.Get, $"/RootType/{cup}"))["success"]!);
    }

    // ---- roots, component types and parts ----

    [Fact]
    public async Task RootsAreQueuedRequeuedAndSoftDeleted()
    {
        var t = Tag();
        // Creates a ladle queue location (root type 2, location type 3) so the new ladle has a
        // free queue spot.
        await NewLocation($"Ladle Queue {t}", 2, 3);
        var ladle = await NewRoot($"Ladle {t}", 2);
        // The answer carries the id the new row got.
        var parkedAnswer = (await Ok(HttpMethod.Post, "/Root", RootBody($"Parked {t}", 2, false)))["result"]!;
        var parked = Find(await Ok(HttpMethod.Get, "/Root"), "rootName", $"Parked {t}")!;
        Assert.Equal((int)parked["rootId"]!, (int)parkedAnswer["rootId"]!);
        // Same name as the ladle but root type 3, which the API accepts.
        var tundish = await NewRoot($"Ladle {t}", 3);   // the same name under another type is no duplicate

        // A new ladle goes to a free ladle queue location in the build queue; a tundish starts In Service.
        Assert.Equal(204, (int)ladle["rootStateId"]!);
        var place = (await Ok(HttpMethod.Get, $"/Location/{(int)ladle["locationId"]!}"))["result"]!;
        Assert.Equal((3, 2), ((int)place["locationTypeId"]!, (int)place["rootTypeId"]!));
        Assert.Null(parked["locationId"]);
        Assert.Equal(302, (int)tundish["rootStateId"]!);

        // Every update of a ladle re-queues it; a tundish keeps its state.
        var ladleId = (int)ladle["rootId"]!;
        // Moving the ladle off the queue by SQL shows that the update below puts it back in state
        // 204 with a location.
        await Sql("UPDATE REF.Root SET RootStateId = 201, LocationId = NULL WHERE RootId = @id", ("@id", ladleId));
        await Ok(HttpMethod.Patch, $"/Root/{ladleId}", RootBody($"Ladle {t}", 2, true, ladleId));
        var requeued = (await Ok(HttpMethod.Get, $"/Root/{ladleId}"))["result"]!;
        Assert.Equal(204, (int)requeued["rootStateId"]!);
        Assert.NotNull(requeued["locationId"]);
        var tundishId = (int)tundish["rootId"]!;
        // Renaming the tundish leaves its state at 302.
        await Ok(HttpMethod.Patch, $"/Root/{tundishId}", RootBody($"Tundish {t}", 3, true, tundishId));
        var renamed = (await Ok(HttpMethod.Get, $"/Root/{tundishId}"))["result"]!;
        Assert.Equal((302, $"Tundish {t}"), ((int)renamed["rootStateId"]!, (string)renamed["rootName"]!));

        // Delete keeps the row, inactive and off its location.
        await Ok(HttpMethod.Delete, $"/Root?rootId={ladleId}");
        var deleted = (await Ok(HttpMethod.Get, $"/Root/{ladleId}"))["result"]!;
        Assert.False((bool)deleted["isActive"]!);
        Assert.Null(deleted["locationId"]);

        // The name is still taken after the soft delete, so creating it again is refused.
        await AssertBadRequest(HttpMethod.Post, "/Root", RootBody($"Ladle {t}", 2, true), $"Root Ladle {t} already exists");
        // Id -5 never exists, so update, delete and read each report it missing, the read with
        // 200.
        await AssertBadRequest(HttpMethod.Patch, "/Root/-5", RootBody("x", 2, true, -5), "rootId -5 not found");
        await AssertBadRequest(HttpMethod.Delete, "/Root?rootId=-5", null, "Root with Id -5 does not exist");
        Assert.Equal("rootId = -5 not found", (string)(await Ok(HttpMethod.Get, "/Root/-5"))["result"]!);
    }

    [Fact]
    public async Task CreatingARootInitializesTundishMetricsForEveryTundishComponentType()
    {
        var t = Tag();
        // The component type defaults to root type 3, so creating a tundish must add one relevant
        // limit row for it per type-3 metric type.
        var ct = await NewComponentType($"Nozzle {t}");
        await NewRoot($"Tundish {t}", 3);

        var limits = await Sql("SELECT COUNT(*) FROM REF.MetricTypeLimit WHERE ComponentTypeId = @ct AND IsRelevant = 1", ("@ct", ct));
        var metricTypes = await Sql("SELECT COUNT(*) FROM REF.MetricType WHERE RootTypeId = 3");
        // At least one metric type is required so the equality below is not trivially 0 = 0.
        Assert.True(Convert.ToInt32(metricTypes) > 0);
        Assert.Equal(Convert.ToInt32(metricTypes), Convert.ToInt32(limits));
    }

    [Fact]
    public async Task RootEventsAreListedNewestFirstWithinTheWindow()
    {
        var t = Tag();
        // An inactive ladle, so creating it takes no queue location.
        var root = (int)(await NewRoot($"Ladle {t}", 2, isActive: false))["rootId"]!;
        // Events placed 10, 1 and 100 days back, inserted out of order to test the sort.
        foreach (var (days, text) in new[] { (10, "ten"), (1, "one"), (100, "hundred") })
            await Sql("INSERT INTO REF.RootEvent (RootId, RootEventTypeId, Timestamp, Description) VALUES (@r, 1, @ts, @d)",
                ("@r", root), ("@ts", DateTime.UtcNow.AddDays(-days)), ("@d", text));

        var recent = await Ok(HttpMethod.Get, $"/Root/events?rootId={root}");
        // With no window, the 1- and 10-day events come back newest first and the 100-day one is
        // left out; type 1 is named ChangeState.
        Assert.Equal(new[] { "one", "ten" }, recent.AsArray().Select(x => (string)x!["description"]!));
        Assert.Equal("ChangeState", (string)recent[0]!["rootEventTypeName"]!);

        // Format "s" has no zone, so "Z" is appended to send UTC; the window from 200 to 5 days
        // back holds the 10- and 100-day events.
        var from = DateTime.UtcNow.AddDays(-200).ToString("s");
        var to = DateTime.UtcNow.AddDays(-5).ToString("s");
        var window = await Ok(HttpMethod.Get, $"/Root/events?rootId={root}&from={from}Z&to={to}Z");
        Assert.Equal(new[] { "ten", "hundred" }, window.AsArray().Select(x => (string)x!["description"]!));
    }

    [Fact]
    public async Task ComponentTypesAreMaintainedWithTheirPartLinks()
    {
        var t = Tag();
        var nozzle = await NewComponentType($"Nozzle {t}");
        // Gate uses root type 2; both parts link only to Gate until Nozzle's list is replaced.
        var gate = await NewComponentType($"Gate {t}", 2);
        var p1 = await NewPart($"P1 {t}", $"{gate}");
        var p2 = await NewPart($"P2 {t}", $"{gate}");

        // The update sets isRepair true and isTracked false; the read below checks the name and
        // isRepair.
        await Ok(HttpMethod.Patch, $"/ComponentType/{nozzle}",
            new { componentTypeId = nozzle, componentTypeName = $"Nozzle2 {t}", rootTypeId = 3, isRepair = true, isTracked = false });
        var shown = (await Ok(HttpMethod.Get, $"/ComponentType/{nozzle}"))["result"]!;
        Assert.Equal($"Nozzle2 {t}", (string)shown["componentTypeName"]!);
        Assert.True((bool)shown["isRepair"]!);
        Assert.NotNull(Find(await Ok(HttpMethod.Get, "/ComponentType"), "componentTypeId", gate));

        // The part list of a component type is replaced; no ids clears it.
        await Ok(HttpMethod.Patch, $"/ComponentType/{nozzle}/parts?ids={p1},{p2}");
        Assert.Equal(new[] { $"{p1}", $"{p2}" }, LinkKeys(await Ok(HttpMethod.Get, $"/PartComponentType/{nozzle}/parts")));
        await Ok(HttpMethod.Patch, $"/ComponentType/{nozzle}/parts?ids={p2}");
        Assert.Equal(new[] { $"{p2}" }, LinkKeys(await Ok(HttpMethod.Get, $"/PartComponentType/{nozzle}/parts")));
        await Ok(HttpMethod.Patch, $"/ComponentType/{nozzle}/parts?ids=");
        Assert.Empty(LinkKeys(await Ok(HttpMethod.Get, $"/PartComponentType/{nozzle}/parts")));

        // Delete removes the component type and its links.
        await Ok(HttpMethod.Delete, $"/ComponentType?componentTypeId={gate}");
        Assert.False((bool)(await Ok(HttpMethod.Get, $"/ComponentType/{gate}"))["success"]!);
        Assert.Empty(LinkKeys(await Ok(HttpMethod.Get, $"/PartComponentType/{p1}/component-types")));

        await AssertBadRequest(HttpMethod.Post, "/ComponentType", new { componentTypeName = $"Nozzle2 {t}", rootTypeId = 3 }, "already exists");
        await AssertBadRequest(HttpMethod.Patch, $"/ComponentType/{gate}", new { componentTypeId = gate, componentTypeName = "x" }, "not found");
        // The second delete of Gate is refused because it no longer exists.
        await AssertBadRequest(HttpMethod.Delete, $"/ComponentType?componentTypeId={gate}", null, $"componentType with Id {gate} does not exist");
    }

    /// <summary>
    /// Sorts the keys of the result object as strings, so with equal digit counts numeric order
    /// holds, but "12" would sort before "9".
    /// </summary>
    private static string[] LinkKeys(JsonNode response) =>
        response["result"]!.AsObject().Select(x => x.Key).Order().ToArray();

    [Fact]
    public async Task PartsAreCreatedUpdatedRelinkedAndDeleted()
    {
        var t = Tag();
        var ct1 = await NewComponentType($"CT1 {t}");
        var ct2 = await NewComponentType($"CT2 {t}");
        var vendor = (int)(await Ok(HttpMethod.Post, "/Vendor", new { vendorName = $"V {t}", isActive = true }))["result"]!;
        // Name and description carry surrounding spaces, and the arrival time is written to the
        // part's refurbishment row.
        var created = await Ok(HttpMethod.Post, "/Part", new
        {
            partName = $"  Brick {t} ", description = " d ", sku = "S1", unit = "ea", isActive = true, vendorId = vendor,
            componentTypeIds = $"{ct1},{ct2}", actualArrival = new DateTime(2026, 12, 1, 8, 0, 0),
        });
        // The stored name is trimmed: "  Brick t " comes back as "Brick t".
        Assert.Equal($"Brick {t}", (string)created["result"]!["partName"]!);
        var brick = (int)created["result"]!["partid"]!;
        var plain = await NewPart($"Plain {t}", $"{ct1}");   // no vendor

        var part = (await Ok(HttpMethod.Get, $"/Part/{brick}"))["result"]!;
        Assert.Equal(("d", vendor), ((string)part["description"]!, (int)part["vendorId"]!));
        Assert.Equal(new[] { $"{ct1}", $"{ct2}" }, LinkKeys(await Ok(HttpMethod.Get, $"/PartComponentType/{brick}/component-types")));
        var arrival = await Sql("SELECT ArrivalDate FROM REF.PartRefurbishment WHERE PartId = @p", ("@p", brick));
        Assert.Equal(new DateTime(2026, 12, 1, 8, 0, 0), arrival);
        Assert.Null((await Ok(HttpMethod.Get, $"/Part/{plain}"))["result"]!["vendorId"]);

        // Name and SKU are trimmed on update too, and the part gains a vendor and is deactivated.
        await Ok(HttpMethod.Patch, $"/Part/{plain}", new { partName = $" Plain2 {t} ", sku = " S2 ", isActive = false, vendorId = vendor });
        var updated = (await Ok(HttpMethod.Get, $"/Part/{plain}"))["result"]!;
        Assert.Equal(($"Plain2 {t}", "S2", false), ((string)updated["partName"]!, (string)updated["sku"]!, (bool)updated["isActive"]!));
        // Relinking replaces ct1 with ct2, so only ct2 remains.
        await Ok(HttpMethod.Patch, $"/Part/{plain}/component-types?ids={ct2}");
        Assert.Equal(new[] { $"{ct2}" }, LinkKeys(await Ok(HttpMethod.Get, $"/PartComponentType/{plain}/component-types")));

        // Delete removes both the part and its links.
        await Ok(HttpMethod.Delete, $"/Part?partId={plain}");
        Assert.Null(Find(await Ok(HttpMethod.Get, "/Part"), "partId", plain));
        Assert.Empty(LinkKeys(await Ok(HttpMethod.Get, $"/PartComponentType/{plain}/component-types")));

        // A blank name is refused whether it is spaces only on create or a single space on update.
        await AssertBadRequest(HttpMethod.Post, "/Part", new { partName = "  ", componentTypeIds = $"{ct1}" }, "Part name is required");
        await AssertBadRequest(HttpMethod.Post, "/Part", new { partName = $"Brick {t}", componentTypeIds = $"{ct1}" }, $"Part Brick {t} already exists");
        // A part with no component types is refused and, as the next line checks, nothing is
        // stored.
        await AssertBadRequest(HttpMethod.Post, "/Part", new { partName = $"Lone {t}" }, $"Part Lone {t} needs at least one component type");
        Assert.Null(Find(await Ok(HttpMethod.Get, "/Part"), "partName", $"Lone {t}"));
        await AssertBadRequest(HttpMethod.Patch, $"/Part/{brick}", new { partName = " " }, "Part name is required");
        await AssertBadRequest(HttpMethod.Delete, $"/Part?partId={plain}", null, $"Part with Id {plain} does not exist");
        // A list with an entry that is no id is refused before the part's links are touched.
        await AssertBadRequest(HttpMethod.Patch, $"/Part/{brick}/component-types?ids={ct1},x", null, "invalid");
        Assert.Equal(new[] { $"{ct1}", $"{ct2}" }, LinkKeys(await Ok(HttpMethod.Get, $"/PartComponentType/{brick}/component-types")));
    }

    [Fact]
    public async Task PartLinksAreReadByComponentTypeAndByPart()
    {
        var t = Tag();
        var ct1 = await NewComponentType($"CT1 {t}");
        var ct2 = await NewComponentType($"CT2 {t}");
        var both = await NewPart($"Both {t}", $"{ct1},{ct2}");
        var one = await NewPart($"One {t}", $"{ct1}");

        // The full link list has one entry per part and component type pair, so a part with two
        // types appears twice.
        var links = await Ok(HttpMethod.Get, "/PartComponentType");
        Assert.Equal(2, links.AsArray().Count(x => (int)x!["partId"]! == both));
        Assert.Equal(new[] { $"{both}", $"{one}" }, LinkKeys(await Ok(HttpMethod.Get, $"/PartComponentType/{ct1}/parts")));
        Assert.Equal(new[] { $"{ct1}", $"{ct2}" }, LinkKeys(await Ok(HttpMethod.Get, $"/PartComponentType/{both}/component-types")));

        // Both parts linked to ct1 are listed with part state 3 and active, sorted by id for the
        // check.
        var parts = (await Ok(HttpMethod.Get, $"/Root/parts?componentTypeId={ct1}")).AsArray();
        Assert.Equal(new[] { both, one }, parts.Select(x => (int)x!["partId"]!).Order());
        Assert.All(parts, x => Assert.Equal((3, true), ((int)x!["partStateId"]!, (bool)x["isActive"]!)));

        // An unknown id yields an empty result object, not an error.
        Assert.Empty(LinkKeys(await Ok(HttpMethod.Get, "/PartComponentType/-5/parts")));
    }
}
