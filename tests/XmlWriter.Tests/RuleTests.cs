/*
 * Checks XmlWriter's rules without a database: the configuration checks at start-up, how tundish
 * car rows become output files, and when XmlFileWriter writes or skips a file.
 */
using Microsoft.Extensions.Logging.Abstractions;
using XmlWriter.Helpers;
using XmlWriter.Jobs;

namespace XmlWriter.Tests;

public class RuleTests
{
    [Fact]
    public void Startup_ReportsEveryProblemOfEveryEnabledJob_AndStops()
    {
        var folder = Directory.CreateTempSubdirectory("xmlwriter-").FullName;
        // Every enabled job is misconfigured here: LadleStatus has a blank folder and file name,
        // and the caster has number 0, a file name without {Slot} and no Cars.
        File.WriteAllText(Path.Combine(folder, "appsettings.json"), """
            { "Service": { "Project": "ref" },
              "XmlWriter": {
                "LadleStatus": { "OutputFolder": " ", "FileName": "" },
                "TundishCarAssignment": { "Casters": [ { "Caster": 0, "OutputFolder": "out", "FileName": "T.xml" } ] } } }
            """);

        // Start-up gathers every problem into one message, a header and one line per fault,
        // instead of stopping at the first.
        var error = Assert.Throws<InvalidOperationException>(() => Program.Main(["--contentRoot", folder]));

        Assert.Equal(
            [
                "Invalid XmlWriter configuration in appsettings:",
                " - XmlWriter:LadleStatus:OutputFolder is required",
                " - XmlWriter:LadleStatus:FileName is required",
                " - XmlWriter:TundishCarAssignment:Casters:0:Caster is required",
                " - XmlWriter:TundishCarAssignment:Casters:0:FileName must contain {Slot}",
                " - XmlWriter:TundishCarAssignment:Casters:0:Cars is required",
            ],
            error.Message.Split(Environment.NewLine));
        // Default options with no casters give a single problem.
        Assert.Equal(["XmlWriter:TundishCarAssignment:Casters is required"], new TundishCarAssignmentOptions().Validate());
        Directory.Delete(folder, true);
    }

    [Fact]
    public void TundishCars_AreWrittenToTheirSlot_InAscendingCarNumber_OnlyWhileTheyHoldATundish()
    {
        var caster = new CasterOutputOptions
        {
            Caster = 2, OutputFolder = "out", FileName = "C2_Car{Slot}.xml",
            Cars = new() { [12] = 3, [11] = 1, [13] = 2 },
        };
        var at = new DateTime(2026, 12, 18, 10, 5, 0);
        // Rows are car location, tundish and time: car 11 has two rows, car 99 is not configured
        // and car 13 has none.
        TundishCarRow[] rows = [new(12, 7, at), new(11, 5, at), new(11, 9, at), new(99, 4, at)];

        var outputs = TundishCarAssignmentJob.BuildOutputs(rows, [caster], NullLogger.Instance);

        // Car 13 (slot 2) has no row, so no file, and car 99 is dropped; car 11 comes ahead of car
        // 12.
        Assert.Equal(["C2_Car1.xml", "C2_Car3.xml"], outputs.Select(o => o.FileName));
        Assert.All(outputs, o => Assert.False(o.RewriteIfMissing));
        Assert.Equal("""
            <TundishCarAssignment>
              <Timestamp>2026-12-18T10:05:00</Timestamp>
              <TundishNumber>7</TundishNumber>
              <TundishCarNumber>3</TundishCarNumber>
            </TundishCarAssignment>
            """.ReplaceLineEndings(), outputs[1].Content.ReplaceLineEndings());
        // Of car 11's two rows, the first one, tundish 5, is written.
        Assert.Equal("(C2: tundish 5 on car 1)", outputs[0].Context);
    }

    [Fact]
    public void Writer_SkipsUnchangedContent_RewritesChangedOrMissingFiles_UnlessTheOutputSaysNot()
    {
        var folder = Directory.CreateTempSubdirectory("xmlwriter-").FullName;
        var writer = new XmlFileWriter(NullLogger.Instance);
        var path = Path.Combine(folder, "a.xml");
        var old = new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        // Sets the file's time back before each call, so a changed write time means the writer
        // wrote the file.
        bool Written(XmlOutput output)
        {
            if (File.Exists(path)) File.SetLastWriteTimeUtc(path, old);
            writer.WriteIfChanged("job", output);
            return File.Exists(path) && File.GetLastWriteTimeUtc(path) != old;
        }

        Assert.True(Written(new(folder, "a.xml", "<a/>")));                 // new destination
        Assert.False(Written(new(folder, "a.xml", "<a/>")));                // same bytes
        Assert.True(Written(new(folder, "a.xml", "<b/>")));                 // changed bytes
        File.Delete(path);
        Assert.True(Written(new(folder, "a.xml", "<b/>")));                 // missing: written again

        // With a Context, a present file is rewritten only when the Context changes, whatever the
        // content.
        Assert.True(Written(new(folder, "a.xml", "<c/>", "car 1")));
        Assert.False(Written(new(folder, "a.xml", "<d/>", "car 1")));       // same Context, file present
        File.Delete(path);
        // With RewriteIfMissing false and the same Context, a file the consumer took stays gone.
        Assert.False(Written(new(folder, "a.xml", "<c/>", "car 1", RewriteIfMissing: false)));
        Assert.True(Written(new(folder, "a.xml", "<e/>", "car 2", RewriteIfMissing: false)));   // new Context
        File.Delete(path);
        Assert.True(Written(new(folder, "a.xml", "<e/>", "car 2")));        // same Context, missing, rewrite

        // A blank folder makes the writer skip the output without creating anything.
        writer.WriteIfChanged("job", new(" ", "b.xml", "<a/>"));             // no folder: skipped
        Assert.Equal(["a.xml"], Directory.GetFiles(folder).Select(Path.GetFileName));
        Directory.Delete(folder, true);
    }
}
