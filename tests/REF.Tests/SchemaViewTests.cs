/*
 * Reads every listed database view through its generated model, once per theory row, each time
 * over the same fixture rows written inside a transaction that is rolled back afterwards. Views
 * supplies the rows as pairs of a label and a delegate that calls the model's SelectMany.
 * View_reads_through_its_model opens a Database, begins the transaction, executes Fixture, calls
 * the delegate and rolls back in a finally block, so the next row can insert the fixed ids in
 * Fixture again.
 */
using System.Collections;
using CommonLibrary.Database;
using SYTENEX.REF.Models;

namespace REF.Tests;

/// <summary>
/// Every view of Database/03_views.sql read once through CommonLibrary's Database and the view's own generated model
/// (SelectMany), on a ladle and a tundish with a few tasks, heats and a sequence written in a transaction that is
/// rolled back. The models read each column with Field&lt;T&gt;, so a view that lacks a column or hands it over in
/// another type than the model's fails here. The two views with AsBit flags are sorted on columns of two tables,
/// so that MariaDB runs them through a temporary table, as it does on a small database.
/// </summary>
public class SchemaViewTests
{
    /// <summary>
    /// The rows use fixed ids from 990001 up and are inserted before anything that refers to them:
    /// Vendor before Part, SourceEvent before TaskGroupInstance, TaskGroupInstance before Task,
    /// Sequence before Heat. Some rows lean on data already in the database, namely ComponentTypeId
    /// 301 and the task groups named 'Ladle Turnaround' and 'Tundish Turnaround'. An INSERT ...
    /// SELECT whose task group is absent adds no row instead of failing, and a view that needs that
    /// row would then come back empty and fail the NotEmpty check.
    /// </summary>
    const string Fixture = @"
INSERT INTO REF.Worker (WorkerId, WorkerName, IsActive) VALUES (990001, 'View Test Worker', 1);
INSERT INTO REF.Vendor (VendorId, VendorName, IsActive) VALUES (990001, 'View Test Vendor', 1);
INSERT INTO REF.Location (LocationId, RootTypeId, LocationName, IsActive, LocationTypeId) VALUES
  (990001, 2, 'View Test Ladle Queue', 1, 3), (990002, 3, 'View Test Tundish Car', 1, 6);
INSERT INTO REF.Root (RootId, RootName, RootTypeId, IsActive, LocationId, RootStateId, NeedsAttention) VALUES
  (990001, 'VL1', 2, 1, 990001, 204, 0), (990002, 'VT1', 3, 1, 990002, 302, 0);
INSERT INTO REF.LadleStatus (LadleId, SlideGateLeftOpenForPreheat) VALUES (990001, 1);
INSERT INTO REF.ComponentType (ComponentTypeId, RootTypeId, ComponentTypeName, IsRepair, IsTracked, SortOrder) VALUES
  (990001, 2, 'View Test Barrel', 0, 0, 1);
INSERT INTO REF.Part (PartId, PartName, VendorId, PartStateId, IsActive, PartLifeStateId) VALUES
  (990001, 'View Test Brick', 990001, 3, 1, 1), (990002, 'View Test Lining', 990001, 3, 1, 1);
INSERT INTO REF.PartComponentType (ComponentTypeId, PartId) VALUES (990001, 990001), (301, 990002);
INSERT INTO REF.PartRefurbishment (PartId, RefurbishRequiredDate, PartLifeStateId) VALUES (990002, '2026-01-01', 1);
INSERT INTO REF.PLRefurbishment (TundishId, RefurbishRequiredDate, RefurbishVendorId, PartLifeStateId) VALUES (990002, '2026-01-01', 990001, 1);
INSERT INTO REF.TaskTemplate (TaskTemplateName, TaskGroupId, ComponentTypeId, IsQuantityRequired)
  SELECT 'View Test Lining', TaskGroupId, 301, 0 FROM REF.TaskGroup WHERE TaskGroupName = 'Tundish Turnaround';
INSERT INTO REF.SourceEvent (SourceEventId, RootId, Timestamp, Identifier) VALUES
  (990001, 990001, '2026-01-02 08:00:00', 990001), (990002, 990002, '2026-01-02 08:00:00', 990001);
INSERT INTO REF.TaskGroupInstance (TaskGroupInstanceId, TaskGroupId, RootId, SourceEventId, LocationId, CreationTimestamp)
  SELECT 990001, TaskGroupId, 990001, 990001, 990001, '2026-01-02 08:00:00' FROM REF.TaskGroup WHERE TaskGroupName = 'Ladle Turnaround';
INSERT INTO REF.TaskGroupInstance (TaskGroupInstanceId, TaskGroupId, RootId, SourceEventId, LocationId, CreationTimestamp)
  SELECT 990002, TaskGroupId, 990002, 990002, 990002, '2026-01-02 08:00:00' FROM REF.TaskGroup WHERE TaskGroupName = 'Tundish Turnaround';
INSERT INTO REF.Task (TaskId, RootId, ComponentTypeId, PartId, TaskGroupInstanceId, PerformTime, Quantity) VALUES
  (990001, 990001, 990001, 990001, 990001, '2026-01-02 09:00:00', 1.5), (990002, 990002, 301, 990002, 990002, '2026-01-02 09:00:00', NULL);
INSERT INTO REF.TaskWorker (TaskId, WorkerId) VALUES (990001, 990001);
INSERT INTO REF.TaskMetric (TaskId, MetricTypeId, Value) VALUES (990002, 1, 2);
INSERT INTO REF.Sequence (SequenceId, SequenceName, TundishId, StopperRodOpen, TundishCar, SequenceStateId) VALUES
  (990001, 'VS1', 990002, '2026-01-03 08:00:00', 990002, 1);
INSERT INTO REF.Heat (HeatId, HeatName, EAFName, EAFStartTime, LadleId, TapStartTime, SequenceId, HeatInSequence, HeatStateId, IsDumped, Hidden)
  VALUES (990001, '990001', 'EAF1', '2026-01-03 07:00:00', 990001, '2026-01-03 07:30:00', 990001, 1, 8, 0, 0);
INSERT INTO REF.HeatWorker (HeatId, WorkerId) VALUES (990001, 990001);
INSERT INTO REF.RootEvent (RootId, RootEventTypeId, LocationId, Timestamp, Description) VALUES (990001, 3, 990001, '2026-01-02 10:00:00', 'View test');";

    /// <summary>
    /// Each tuple is turned into an object array, the shape MemberData hands to the theory's two
    /// parameters. The first item only labels the test case and the Open failure message. The two
    /// entries that pass an empty string and a sort text to SelectMany are the sorted reads.
    /// </summary>
    public static IEnumerable<object[]> Views() => new (string, Func<Database, IList>)[]
    {
        ("vEAFStatus", db => vEAFStatus.SelectMany(db)),
        ("vHeat", db => vHeat.SelectMany(db)),
        ("vLadle", db => vLadle.SelectMany(db)),
        ("vLadleCampaign", db => vLadleCampaign.SelectMany(db)),
        ("SYTENEX.vLadleCampaigns", db => vLadleCampaigns.SelectMany(db, "", "StartTime desc, RootName")),
        ("vLadleLocation", db => vLadleLocation.SelectMany(db)),
        ("vLadleWOComponents", db => vLadleWOComponents.SelectMany(db)),
        ("vPLStatus", db => vPLStatus.SelectMany(db)),
        ("vPart", db => vPart.SelectMany(db)),
        ("vPartComponentType", db => vPartComponentType.SelectMany(db)),
        ("vPartStatus", db => vPartStatus.SelectMany(db)),
        ("vPreviewOfChangeAllForTGI", db => vPreviewOfChangeAllForTGI.SelectMany(db)),
        ("vRootEvent", db => vRootEvent.SelectMany(db)),
        ("vSequence", db => vSequence.SelectMany(db)),
        ("vSequenceV2", db => vSequenceV2.SelectMany(db)),
        ("vShortTaskGroupInstance", db => vShortTaskGroupInstance.SelectMany(db)),
        ("vSpecialComponent", db => vSpecialComponent.SelectMany(db)),
        ("vTGIWithMetrics", db => vTGIWithMetrics.SelectMany(db, "", "Timestamp, ComponentTypeName")),
        ("vTask", db => vTask.SelectMany(db)),
        ("vTaskGroup", db => vTaskGroup.SelectMany(db)),
        ("vTaskGroupInstance", db => vTaskGroupInstance.SelectMany(db)),
        ("vTundish", db => vTundish.SelectMany(db)),
        ("vTundishCampaign", db => vTundishCampaign.SelectMany(db)),
        ("vTundishLocation", db => vTundishLocation.SelectMany(db)),
    }.Select(v => new object[] { v.Item1, v.Item2 });

    /// <summary>
    /// Runs once per Views row, so a failing view shows up under its own label without stopping the
    /// others.
    /// </summary>
    [Theory]
    [MemberData(nameof(Views))]
    public void View_reads_through_its_model(string view, Func<Database, IList> selectMany)
    {
        var db = new Database();
        // Open and BeginTransaction report failure by returning false, so they are asserted rather
        // than left to throw.
        Assert.True(db.Open(RefApi.ConnectionString), "open " + view);
        Assert.True(db.BeginTransaction());
        try
        {
            // The fixture goes in on the same connection and inside the transaction, so the
            // rollback below removes it before the next row inserts the same ids.
            db.Execute(Fixture);
            // NotEmpty also fails a view that reads without error but returns no rows, for example
            // when a join in the view finds none of the fixture's rows.
            Assert.NotEmpty(selectMany(db));
        }
        finally
        {
            // A failed statement may have ended the transaction already; its own error is the one to see.
            try { db.RollbackTransaction(); } catch (InvalidOperationException) { }
            // Closing sits in the finally block after the rollback, so it also runs when an
            // assertion above has failed.
            db.Close();
        }
    }
}
