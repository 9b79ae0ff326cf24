/*
 * Tests the XML reading side against temporary folders and an ApiRecorder in place of the REF API.
 * Static checks cover source folder binding and refused start-ups, and direct
 * XmlService.ReadFilesAndQueue calls cover the read window. Full worker runs cover posting order,
 * resending after a failed post and the FeedFromV1 worker. Every file gets an explicit write time,
 * because the window and the queue order go by last-write time, not by name. Worker tests wait for
 * counts of recorded calls before stopping the worker, so the asserts see each post made up to
 * then.
 */
extern alias v1;

using Microsoft.Extensions.DependencyInjection;
using XMLReader.Models;
using XMLReader.Services;
using static XMLReader.Tests.Harness;

namespace XMLReader.Tests;

/// <summary>The rules the reading jobs rest on: source folder binding, start-up checks, queue order and the
/// read window.</summary>
public class WorkerRuleTests
{
    /// <summary>
    /// Worker settings with no AuthToken; the ProcessLadleTrackV1Logs flag is off unless asked for,
    /// so only the XML folders are read.
    /// </summary>
    private static string XMLReaderConfig(string folders, bool logs = false) => $$"""
        { "APIConfig": { "URL": "http://127.0.0.1/", "SecondsBetweenLoops": 1, "ProcessLadleTrackV1Logs": {{(logs ? "true" : "false")}} },
          "XML": { "SourceFolders": {{folders}} } }
        """;

    [Fact]
    public void SourceFolders_bind_by_id_name_and_path_with_fallbacks()
    {
        // Expected binding: a missing or empty id takes the path, and a missing name takes the id,
        // or the path through it. An entry without a path is dropped, so five entries give four
        // folders.
        var folders = XmlSourceFolder.ReadFrom(Config("""
            { "XML": { "SourceFolders": [
                { "id": "eaf", "name": "EAF", "path": "/data/eaf" },
                { "path": "/data/lmf" },
                { "id": "cas", "path": "/data/cas" },
                { "id": "", "path": "/data/ccm" },
                { "id": "nopath", "name": "No path" } ] } }
            """));

        Assert.Equal(new[] { ("eaf", "EAF", "/data/eaf"), ("/data/lmf", "/data/lmf", "/data/lmf"), ("cas", "cas", "/data/cas"), ("/data/ccm", "/data/ccm", "/data/ccm") },
            folders.Select(f => (f.Id, f.Name, f.Path)));
        // Plain string entries, the form FeedFromV1 takes, bind to no folder here.
        Assert.Empty(XmlSourceFolder.ReadFrom(Config("""{ "XML": { "SourceFolders": [ "/data/eaf", "/data/lmf" ] } }""")));
    }

    [Theory]
    [InlineData("[]")]
    [InlineData("""[ { "id": "rel", "path": "relative/folder" } ]""")]
    public void Startup_is_refused_without_a_valid_source_folder(string folders)
    {
        // Main gets its own content root so it reads this appsettings.json. Both the empty list
        // and a lone relative path must stop start-up with an error that names the XML source.
        var root = TempDir();
        File.WriteAllText(Path.Combine(root, "appsettings.json"),
            $$"""{ "Service": { "Project": "ref" }, "XML": { "SourceFolders": {{folders}} } }""");

        var refused = Assert.Throws<InvalidOperationException>(() => XMLReader.Main(new[] { "--contentRoot", root }));
        Assert.Contains("XML source", refused.Message);
    }

    [Fact]
    public async Task Unreadable_folder_is_reported_while_the_others_are_read()
    {
        var good = TempDir();
        var missing = Path.Combine(good, "not-there");
        // The window starts at from, so old.xml, an hour earlier, stays out and new.xml, one
        // second later, is queued.
        var from = DateTime.UtcNow;
        WriteXml(good, "old.xml", "<old/>", from.AddHours(-1));
        WriteXml(good, "new.xml", "<new/>", from.AddSeconds(1));
        using var services = XMLReaderServices(Config(XMLReaderConfig($$"""
            [ { "id": "good", "path": "{{good}}" }, { "id": "gone", "path": "{{missing}}" } ]
            """)), new ApiRecorder());
        var queue = new List<QueueElement>();

        var results = await services.CreateScope().ServiceProvider.GetRequiredService<XmlService>().ReadFilesAndQueue(from, queue);

        // Each configured folder gets a result; the missing one is reported unreadable with its
        // error while the good one is still read.
        Assert.Equal(new[] { ("good", true, null), ("gone", false, "Folder not found") },
            results.Select(r => (r.Source.Id, r.IsReadable, r.Error)));
        Assert.Equal(new[] { from.AddSeconds(1) }, queue.Select(q => q.timestamp));
    }

    [Fact]
    public async Task File_locked_past_its_checks_is_read_in_a_later_pass_though_the_window_moved_past_it()
    {
        var (a, from) = (TempDir(), DateTime.UtcNow);
        var locked = WriteXml(a, "locked.xml", "<locked/>", from.AddSeconds(1));
        WriteXml(a, "newer.xml", "<newer/>", from.AddSeconds(2));
        using var services = XMLReaderServices(Config(XMLReaderConfig($$"""[ { "id": "a", "path": "{{a}}" } ]""")), new ApiRecorder());
        var reader = services.CreateScope().ServiceProvider.GetRequiredService<XmlService>();
        var (first, second) = (new List<QueueElement>(), new List<QueueElement>());

        // FileShare.None keeps the reader from opening locked.xml during the first pass, so only
        // newer.xml is queued.
        using (new FileStream(locked, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            await reader.ReadFilesAndQueue(from, first);
        // This pass starts at newer.xml's own time, past locked.xml's, yet it still picks up the
        // file that failed before and does not queue newer.xml again.
        await reader.ReadFilesAndQueue(from.AddSeconds(2), second);

        Assert.Equal(new[] { from.AddSeconds(2) }, first.Select(q => q.timestamp));
        Assert.Equal(new[] { from.AddSeconds(1) }, second.Select(q => q.timestamp));
    }

    [Fact]
    public async Task Worker_posts_in_time_order_across_folders_and_moves_the_window_on()
    {
        // Write times lie a minute ahead of now; old.xml, an hour before them, must never be
        // posted.
        var (a, b, t0) = (TempDir(), TempDir(), DateTime.UtcNow.AddMinutes(1));
        WriteXml(a, "a3.xml", "<a3/>", t0.AddSeconds(3));
        WriteXml(b, "b1.xml", "<b1/>", t0.AddSeconds(1));
        WriteXml(b, "b2.xml", "<b2/>", t0.AddSeconds(2));
        WriteXml(a, "old.xml", "<old/>", t0.AddHours(-1));
        var api = new ApiRecorder();
        using var services = XMLReaderServices(Config(XMLReaderConfig($$"""[ { "id": "a", "path": "{{a}}" }, { "id": "b", "path": "{{b}}" } ]""")), api);

        var worker = await StartWorker(services);
        // Four source-status calls show the worker has been through its folders more than once, so
        // b1, b2 and a3 are handled before the late files appear.
        await Until(() => api.To("/broker/source-status").Count >= 4);
        // b-late falls between b2 and a3, which are already posted, so the moved window skips it;
        // a4 comes after a3 and is posted.
        WriteXml(b, "b-late.xml", "<late/>", t0.AddSeconds(2.5));
        WriteXml(a, "a4.xml", "<a4/>", t0.AddSeconds(4));
        await Until(() => api.To("/broker/message").Count >= 4);
        await Until(() => api.To("/broker/source-status").Count >= 8);
        await worker.StopAsync(CancellationToken.None);

        // Posts follow write-time order across both folders, not folder by folder, and each body
        // carries its source id.
        Assert.Equal(new[] { """{"message":"<b1/>","sourceId":"b"}""", """{"message":"<b2/>","sourceId":"b"}""",
            """{"message":"<a3/>","sourceId":"a"}""", """{"message":"<a4/>","sourceId":"a"}""" },
            api.To("/broker/message").Select(c => c.Body));
    }

    [Fact]
    public async Task Worker_sends_again_an_event_whose_post_failed_on_the_network()
    {
        var (a, t0) = (TempDir(), DateTime.UtcNow.AddMinutes(1));
        WriteXml(a, "a1.xml", "<a1/>", t0.AddSeconds(1));
        WriteXml(a, "a2.xml", "<a2/>", t0.AddSeconds(2));
        WriteXml(a, "a3.xml", "<a3/>", t0.AddSeconds(3));
        // The post holding <a2/> is recorded and then throws once, as a dropped connection would.
        var api = new ApiRecorder { FailOnce = "<a2/>" };
        using var services = XMLReaderServices(Config(XMLReaderConfig($$"""[ { "id": "a", "path": "{{a}}" } ]""")), api);

        var worker = await StartWorker(services);
        await Until(() => api.To("/broker/message").Count >= 5);
        await worker.StopAsync(CancellationToken.None);

        // Splitting {"message":"<a1/>","sourceId":"a"} on quotes gives {, message, :, <a1/> and so
        // on, so index 3 is the message. The pass goes on to a3 after the failure, then the failed
        // a2 and the a3 after it are sent again.
        Assert.Equal(new[] { "<a1/>", "<a2/>", "<a3/>", "<a2/>", "<a3/>" },
            api.To("/broker/message").Take(5).Select(c => c.Body.Split('"')[3]));
    }

    [Fact]
    public async Task FeedFromV1_worker_posts_in_time_order_across_folders_and_moves_the_window_on()
    {
        var (a, b, t0) = (TempDir(), TempDir(), DateTime.UtcNow.AddMinutes(1));
        WriteXml(a, "a2.xml", "<a2/>", t0.AddSeconds(2));
        WriteXml(b, "b1.xml", "<b1/>", t0.AddSeconds(1));
        var api = new ApiRecorder();
        // FeedFromV1 takes source folders as plain paths, and its bodies hold only the message.
        using var services = FeedFromV1Services(Config($$"""
            { "APIConfig": { "URL": "http://127.0.0.1/", "SecondsBetweenLoops": 1 }, "XML": { "SourceFolders": [ "{{a}}", "{{b}}" ] } }
            """), api);

        var worker = await StartWorker(services);
        await Until(() => api.To("/broker/message").Count >= 2);
        // Waiting past one 1-second loop lets the worker move its window past a2 before the late
        // files are written.
        await Task.Delay(1500);
        // b-late falls between b1 and a2, both posted, so it is skipped; b3 comes after a2 and is
        // posted.
        WriteXml(b, "b-late.xml", "<late/>", t0.AddSeconds(1.5));
        WriteXml(b, "b3.xml", "<b3/>", t0.AddSeconds(3));
        await Until(() => api.To("/broker/message").Count >= 3);
        // This wait gives any wrongly posted file time to appear before the exact list is checked.
        await Task.Delay(1500);
        await worker.StopAsync(CancellationToken.None);

        Assert.Equal(new[] { """{"message":"<b1/>"}""", """{"message":"<a2/>"}""", """{"message":"<b3/>"}""" },
            api.To("/broker/message").Select(c => c.Body));
    }
}
