/*
 * Reads and writes tundish casting sequences, the pouring records (source events) that tie each
 * sequence to its tundish, and the task group instances and tasks hung on those records. Most
 * public methods load a sequence and return a failed ActionResponse with a message when a row is
 * missing or the sequence is marked unused. Otherwise they save the change and call Helpers or a
 * stored procedure to refresh heat links, metrics and dress caches. The caster feed methods
 * XmlStopperRodOpen and XmlStopperRodClose find sequences by name and tundish, create an anonymous
 * sequence when none is waiting, and pass tundish moves and rotation to TundishDAL. Marking a
 * sequence unused and undoing that mark each run in one database transaction under an application
 * lock, and listings read the unused state back through a single set-based query.
 */
using CommonLibrary.Database;
using MES.Framework.API.REF.FormModels;
using WELSAVAN.Core.API.Models;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using SYTENEX.REF.Models;
using bravilor;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace SYTENEX.REF.Services
{
    /// <summary>
    /// Holds one database connection, opened in the constructor and closed by Dispose, so each
    /// instance should be disposed after use.
    /// </summary>
    public class SequenceDAL : IDisposable
    {
        /// <summary>
        /// Every query in this class goes through this one instance. The transaction methods depend
        /// on this: the reads and writes they make between BeginTransaction and commit or rollback
        /// use the same connection that holds the lock.
        /// </summary>
        private readonly Database _db;
        private readonly IConfiguration _cfg;
        /// <summary>
        /// Used only by the caster feed methods, to rotate tundishes after a stopper rod close and
        /// to move a tundish to its tundish car after an open.
        /// </summary>
        private readonly TundishDAL _tundishDal;
        /// <summary>
        /// Creates or finds the Tundish Turnaround task group instance for a sequence and deletes
        /// whole instances when a sequence is deleted.
        /// </summary>
        private readonly TaskGroupInstanceDAL _tgiDAL;
        /// <summary>
        /// Creates, deletes and updates tasks and task metrics. DeleteSequence also passes it to
        /// the task group instance service.
        /// </summary>
        private readonly TaskDAL _taskDAL;
        /// <summary>
        /// Written to with both structured templates and preformatted strings; errors in the
        /// transaction methods are logged here before a failure response is returned.
        /// </summary>
        private readonly Microsoft.Extensions.Logging.ILogger<SequenceDAL> _log;

        /// <summary>
        /// Opens the connection at once with the "REF" connection string, so the instance holds an
        /// open connection for its whole life.
        /// </summary>
        public SequenceDAL(Microsoft.Extensions.Logging.ILogger<SequenceDAL> logger, IConfiguration configuration, TundishDAL tundishDal, TaskGroupInstanceDAL tgiDAL, TaskDAL taskDAL)
        {
            _db = new Database();
            _cfg = configuration;
            _log = logger;
            _db.OpenWithLogging(_cfg.GetConnectionString("REF"));
            _tundishDal = tundishDal;
            _tgiDAL = tgiDAL;
            _taskDAL = taskDAL;
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a '...' SQL literal, for example a'b
        /// becomes a''b; null comes back as null.
        /// </summary>
        private static string SqlText(string value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Returns the sequences that match the filters as DTOs keyed by id, plus an order array,
        /// because the dictionary does not keep the query order. A sequence name takes precedence
        /// over every other argument. Without a name, an optional tundish filter applies together
        /// with either a relative interval or an absolute start/end range.
        /// </summary>
        public SequenceListDTO GetSequences(DateTime? start, DateTime? end, string tundishesCSV, string sequenceName, string interval)
        {
            // Neutral seed so each optional condition below can be appended with " AND ...".
            var filter = "1=1";
            if (!string.IsNullOrEmpty(sequenceName))
            {
                // A '*' typed by the user becomes the SQL LIKE wildcard, so "A12*" matches every
                // name that starts with A12. The tundish and time arguments are ignored in this
                // branch.
                filter += " AND SequenceName like '" + SqlText(sequenceName.Replace("*", "%")) + "' ";
            }
            else
            {
                // An empty list or the word "All" means no tundish filter.
                if (tundishesCSV != null && tundishesCSV != "" && tundishesCSV != "All")
                {
                    // Each entry is trimmed of spaces and surrounding single quotes, then
                    // re-quoted. For example, the input T1, 'T2' becomes 'T1','T2'.
                    var names = string.Join(",", tundishesCSV.Split(',').Select(z => "'" + SqlText(z.Trim().Trim('\'')) + "'"));
                    // Turns the names into root ids, limited to roots of tundish type, so a
                    // non-tundish root with the same name is not picked up.
                    var rootIds = Root.SelectMany(_db, $"RootName IN ({names}) AND RootTypeId = {(int)RootTypeEnum.Tundish}").Select(z => z.RootId).ToArray();
                    // When no name matches, the filter becomes IN (NULL), which matches no row, so
                    // the result is empty rather than unfiltered.
                    var ids = rootIds.Length == 0 ? "NULL" : string.Join(",", rootIds);
                    filter += " AND TundishId IN (" + ids + ")";
                }
                // Recognised intervals are 72h, 7d and 30d. Any other non-empty value leaves the
                // cutoff at the current time, and the filter still applies.
                if (!string.IsNullOrEmpty(interval))
                {
                    // Local time, formatted with the sortable "s" pattern (seconds precision) when
                    // it goes into the SQL literal.
                    DateTime now = DateTime.Now;
                    if (interval == "72h")
                    {
                        now = now.AddHours(-72);
                    }
                    else if (interval == "7d")
                    {
                        now = now.AddDays(-7);
                    }
                    else if (interval == "30d")
                    {
                        now = now.AddDays(-30);
                    }

                    // Keeps sequences still waiting (no open, close or deskull time and no unused
                    // time) whatever their age. It also keeps those whose first non-null of the
                    // five times is at or after the cutoff. With "7d" asked at 12:00, a sequence
                    // closed eight days earlier is dropped, while one only opened six days earlier
                    // stays.
                    filter += " AND ((COALESCE(StopperRodOpen, StopperRodClose, DeskullTime) IS NULL AND UnusedTime IS NULL)" +
                              $" OR COALESCE(StopperRodOpen, StopperRodClose, DeskullTime, AimDeskullTime, UnusedTime) >= '{now.ToString("s")}')";
                }
                else if (start != null && end != null)
                {
                    // Used only when no interval is given and both bounds are present. BETWEEN
                    // includes both ends, and here AimDeskullTime is checked first, unlike in the
                    // interval filter.
                    filter += $" AND (COALESCE(AimDeskullTime, StopperRodClose, StopperRodOpen, DeskullTime, UnusedTime)" +
                        $" between '{start.Value.ToString("s")}' and '{end.Value.ToString("s")}')";
                }
            }
            // Sorted by the first known of close, open, deskull, aim deskull and unused time. Rows
            // with none of these sort as a fixed far literal date and so come after dated rows;
            // ties fall back to SequenceId.
            var sequences = vSequence.SelectMany(_db, filter, "COALESCE(StopperRodClose,StopperRodOpen,DeskullTime,AimDeskullTime,UnusedTime, '20500101') ASC, SequenceId ASC");

            var dtos = sequences.Select(z => new SequenceDTO(z)).ToList();
            // Adds the unused mark fields to the DTOs with one extra query instead of one per
            // sequence.
            MergeUnusedInfo(dtos);
            // Keeps the query order, which the dictionary below does not preserve, so the caller
            // can show sequences in sort order.
            var order = sequences.Select(z => z.SequenceId);
            return new SequenceListDTO { order = order.ToArray(), sequences = dtos.ToDictionary(x => x.SequenceId, x => x) };
        }

        /// <summary>
        /// Inserts a bare sequence with only its tundish set. No pouring record or task group
        /// instance is created here, unlike CreateAnonymousSequence. Result holds the new id on
        /// success.
        /// </summary>
        public ActionResponse CreateSequence(int tundishId, string source)
        {
            var seq = new Sequence(_db);
            seq.TundishId = tundishId;

            var insertResults = seq.Insert();

            // Without a valid identity no id can be returned, so the call reports failure with the
            // tundish id in the message.
            if (!insertResults.IdentityValid())
            {
                return new ActionResponse
                {
                    Success = false,
                    Result = $"Sequence for Tundish ID {tundishId} can not be created (Identity)"
                };
            }
            var identity = insertResults.Identity32.Value;
            return new ActionResponse { Success = true, Result = identity };
        }

        /// <summary>
        /// Creates a nameless sequence, its pouring record and its first Tundish Turnaround task
        /// group instance, all stamped at the given time, then refreshes the tundish's derived
        /// data. XmlStopperRodOpen later finds such a row because its name is null and it is the
        /// tundish's newest sequence.
        /// </summary>
        public ActionResponse CreateAnonymousSequence(int tundishId, DateTime timestamp, string source)
        {
            // Create Sequence without name, so later method XmlStopperRodOpen will look for it!
            var seq = new Sequence(_db);
            seq.TundishId = tundishId;

            var insertResults = seq.Insert();
            // The identity is used both as the sequence id and as the pouring record's Identifier
            // below.
            var identity = insertResults.Identity32.Value;

            // The tundish root is needed later for task group instance creation.
            var tundish = Root.SelectOne(_db, tundishId);
            var sourceEvent = new SourceEvent(_db);
            sourceEvent.Timestamp = timestamp;
            // The (RootId, Identifier) pair is how DeleteSequence, UpdateDeskull and the unused
            // queries find a sequence's pouring record.
            sourceEvent.Identifier = identity;
            sourceEvent.RootId = tundishId;
            sourceEvent.Insert();

            // Refresh sequence
            var resultSeq = Sequence.SelectMany(_db, $"SequenceId = {identity}").First();
            // The task group is found by its fixed name. When it is missing, the sequence and
            // pouring record already exist and the call still reports Success, but Result is a
            // message instead of an id.
            var tundishTurnaround = TaskGroup.SelectMany(_db, "TaskGroupName='Tundish Turnaround'").FirstOrDefault();
            if (tundishTurnaround == null)
            {
                return new ActionResponse { Success = true, Result = "Tundish Turnaround TaskGroup does not exist" };
            }

            // Passes null for the database argument, whereas CreateNextSequenceInTransaction
            // passes this instance's connection.
            var tgiCreation = _tgiDAL.CreateTgiOrFirstForSequence(resultSeq, tundish, tundishTurnaround, timestamp, null);
            // Refreshes run after the instance is created, in this order: source event data for
            // the sequence, tundish metrics, then the dress cache, each from the given time.
            Helpers.UpdateSourceEventForTundish(_db, identity, timestamp);
            Helpers.UpdateTundishMetrics(_db, seq.TundishId, timestamp);
            Helpers.UpdateDressCache(_db, seq.TundishId, timestamp);

            return new ActionResponse { Success = true, Result = identity };
        }

        /// <summary>
        /// Links a heat to the sequence on the same caster whose stopper rod opened last before the
        /// heat's ladle opened. With opens at 08:00 and 10:00 and a ladle open at 09:30, the heat
        /// goes to the 08:00 sequence.
        /// </summary>
        public ActionResponse AssignHeatToSequence(int heatId, string source)
        {
            var heat = Heat.SelectOne(_db, heatId);
            if (heat == null)
            {
                return new ActionResponse { Success = false, Result = $"Heat {heatId} does not exist" };
            }
            // Both the ladle open time and the caster code are needed for the lookup, so a heat
            // missing either is rejected before any query.
            if (!heat.LadleOpenTime.HasValue)
            {
                return new ActionResponse { Success = false, Result = $"Heat {heat.HeatName} does not have a LadleOpenTime" };
            }
            if (!heat.CasterCode.HasValue)
            {
                return new ActionResponse { Success = false, Result = $"Heat {heat.HeatName} does not have a CasterName" };
            }
            // Only one row is fetched, newest open first. The open time must be strictly earlier,
            // and sequences with no open time never match because a comparison with NULL is not
            // true.
            var seq = Sequence.SelectMany(_db, $"CasterCode = {heat.CasterCode} and StopperRodOpen<'{heat.LadleOpenTime.Value.ToString("s")}'", "StopperRodOpen DESC", 1).FirstOrDefault();
            if (seq == null)
            {
                return new ActionResponse { Success = false, Result = $"Sequence for heat {heat.HeatName} not found" };
            }
            // The heat row is saved first, then the sequence's heat data is recomputed from the
            // stored links.
            heat.SequenceId = seq.SequenceId;
            heat.Update();
            Helpers.UpdateSequenceHeats(_db, seq.SequenceId);

            return new ActionResponse { Success = true };
        }

        /// <summary>
        /// Sets or clears (null timestamp) the open time and recomputes the sequence's heats. An
        /// unused sequence is rejected so its history stays untouched.
        /// </summary>
        public ActionResponse UpdateStopperRodOpen(int sequenceId, DateTime? timestamp, string Source)
        {
            var seq = Sequence.SelectOne(_db, sequenceId);
            if (seq == null)
            {
                return new ActionResponse { Success = false, Result = $"Sequence {sequenceId} does not exist" };
            }
            if (IsSequenceUnused(sequenceId))
            {
                return UnusedSequenceResponse(sequenceId);
            }
            seq.StopperRodOpen = timestamp;
            seq.Update();
            Helpers.UpdateSequenceHeats(_db, seq.SequenceId);

            return new ActionResponse { Success = true };
        }

        /// <summary>
        /// Sets the deskull time. A null time undoes it by deleting the Deskull task from the
        /// sequence's own task group instance. A real time makes sure a Deskull task with a
        /// DeskullType metric exists and makes sure the tundish has a next sequence with a
        /// Turnaround instance. It then refreshes the tundish metric cache.
        /// </summary>
        public ActionResponse UpdateDeskull(int sequenceId, DateTime? timestamp, int? deskullType, string source)
        {
            var seq = Sequence.SelectOne(_db, sequenceId);
            if (seq == null)
            {
                return new ActionResponse { Success = false, Result = $"Sequence {sequenceId} does not exist" };
            }
            if (IsSequenceUnused(sequenceId))
            {
                return UnusedSequenceResponse(sequenceId);
            }
            seq.DeskullTime = timestamp;
            // The time is saved before either branch, so later failures in both branches leave it
            // stored.
            seq.Update();

            if (timestamp == null)
            {
                // Timestamp=NULL  - Means its a rollback of this method
                var tundishId = seq.TundishId;
                // The subqueries go from the pouring record (tundish root plus sequence id) to its
                // task group instance, then filter tasks of the Deskull component type.
                var fromTundishTgi = $"TaskGroupInstanceId = (" +
                    $"SELECT TaskGroupInstanceId from REF.TaskGroupInstance tgi" +
                    $" where tgi.SourceEventId = (SELECT se.SourceEventId from REF.SourceEvent se where se.RootId = {tundishId} and se.Identifier = {sequenceId}))" +
                    $" AND ComponentTypeId = (SELECT ComponentTypeId FROM REF.ComponentType where ComponentTypeName='Deskull')";
                var deleteTask = Task.SelectMany(_db, fromTundishTgi).FirstOrDefault();
                if (deleteTask == null)
                {
                    return new ActionResponse { Success = false, Result = "Task does not exist" };
                }
                // Task deletion and its result are handed to TaskDAL.
                return _taskDAL.DeleteTask(deleteTask.TaskId, source);
            }

            // Component type and task group are looked up by fixed names. A missing Turnaround
            // group still returns Success, with only the deskull time saved.
            var deskullComponent = ComponentType.SelectMany(_db, "ComponentTypeName='Deskull'").FirstOrDefault();
            if (deskullComponent == null)
            {
                return new ActionResponse { Success = false, Result = $"Deskull ComponentType does not exist" };
            }
            var tundishTurnaround = TaskGroup.SelectMany(_db, "TaskGroupName='Tundish Turnaround'").FirstOrDefault();
            if (tundishTurnaround == null)
            {
                return new ActionResponse { Success = true, Result = "Tundish Turnaround TaskGroup does not exist" };
            }
            var tundish = Root.SelectMany(_db, $"RootId={seq.TundishId}").FirstOrDefault();

            // A tundish that exists but has no location also stops here, after the deskull time is
            // already saved.
            if (tundish == null || !tundish.LocationId.HasValue)
            {
                _log.LogInformation("RootId {RootId} does not exist. Sequence {SequenceName} can not create TGI  ", seq.TundishId, seq.SequenceName);
                return new ActionResponse { Success = false, Result = $"Root {seq.TundishId} does not exist" };
            }

            var tgiCreation = _tgiDAL.CreateTgiOrFirstForSequence(seq, tundish, tundishTurnaround, timestamp.Value, null);
            // A result of 0 is treated as no instance; otherwise the result is cast to the
            // instance id.
            if (tgiCreation.result == 0)
            {
                return new ActionResponse { Success = false, Result = "Failed to create TGI" };
            }
            var tgiId = (int)tgiCreation.result;

            int deskullTaskId = 0;
            // Reuses a Deskull task already present in that instance for this tundish, so
            // repeating the call does not add a second task.
            var deskullTask = Task.SelectMany(_db, $"TaskGroupInstanceId = {tgiId} AND ComponentTypeId = {deskullComponent.ComponentTypeId} AND RootId = {tundish.RootId}").FirstOrDefault();
            if (deskullTask == null)
            {
                var taskResponse = _taskDAL.CreateTask(new CreateTaskModel { tgiId = tgiId, componentTypeId = deskullComponent.ComponentTypeId, rootId = tundish.RootId }, "Sequence Deskull");
                if (!taskResponse.Success)
                {
                    return new ActionResponse { Success = false, Result = $"Could not create Deskull Task" };
                }
                deskullTaskId = (int)taskResponse.Result;
            }
            else
            {
                deskullTaskId = deskullTask.TaskId;
            }
            // When no type is given the metric is stored as 1. The upsert updates the value of an
            // existing metric rather than adding another.
            var taskMetricResponse = _taskDAL.UpsertTaskMetric(deskullTaskId, (int)MetricsEnum.DeskullType, deskullType ?? 1, "Sequence Deskull");
            // The next sequence must be on the same tundish, have a higher id, and be either not
            // opened or opened after this sequence's close.
            var filterSeq = $"TundishId = {seq.TundishId} AND SequenceId > {seq.SequenceId} AND (StopperRodOpen is null OR StopperRodOpen > '{seq.StopperRodClose?.ToString("s")}')";
            var nextSeq = Sequence.SelectMany(_db, filterSeq, "SequenceId ASC", 1).FirstOrDefault();
            // With no next sequence, an anonymous one is created stamped at the deskull time. Its
            // response, which holds the new id, is returned instead of the metric response.
            if (nextSeq == null)
            {
                var response = CreateAnonymousSequence(seq.TundishId, timestamp.Value, source);

                // Refreshes the metric cache for every tundish, since no @RootId is passed, unlike
                // RefreshTundishCaches.
                _db.Execute($"EXEC REF.UpdateMetricCache @RootTypeId = {(int)RootTypeEnum.Tundish}");

                return response;
            }
            // Makes sure the existing next sequence also has a Turnaround instance, stamped at the
            // deskull time.
            var tgiOtherCreation = _tgiDAL.CreateTgiOrFirstForSequence(nextSeq, tundish, tundishTurnaround, timestamp.Value, null);

            _db.Execute($"EXEC REF.UpdateMetricCache @RootTypeId = {(int)RootTypeEnum.Tundish}");

            return taskMetricResponse;
        }

        /// <summary>
        /// Same pattern as UpdateStopperRodOpen: rejects missing or unused sequences, stores the
        /// close time (null clears it) and recomputes the sequence's heats.
        /// </summary>
        public ActionResponse UpdateStopperRodClose(int sequenceId, DateTime? timestamp, string Source)
        {
            var seq = Sequence.SelectOne(_db, sequenceId);
            if (seq == null)
            {
                return new ActionResponse { Success = false, Result = $"Sequence {sequenceId} does not exist" };
            }
            if (IsSequenceUnused(sequenceId))
            {
                return UnusedSequenceResponse(sequenceId);
            }
            seq.StopperRodClose = timestamp;
            seq.Update();
            Helpers.UpdateSequenceHeats(_db, seq.SequenceId);

            return new ActionResponse { Success = true };
        }

        /// <summary>
        /// Moves a sequence's recorded data to another active tundish, into that tundish's latest
        /// sequence. If the sequence already belongs to that tundish, nothing changes and Success
        /// is returned.
        /// </summary>
        public ActionResponse UpdateTundish(int sequenceId, int rootId, string source)
        {
            var seq = Sequence.SelectOne(_db, sequenceId);
            if (seq == null)
            {
                return new ActionResponse { Success = false, Result = $"sequence {sequenceId} Not found" };
            }
            if (IsSequenceUnused(sequenceId))
            {
                return UnusedSequenceResponse(sequenceId);
            }
            // The target must be an active root; inactive ones are reported as not found.
            var tundish = Root.SelectMany(_db, $"RootId = {rootId} and IsActive = 1").FirstOrDefault();
            if (tundish == null)
            {
                return new ActionResponse { Success = false, Result = $"Root {rootId} Not found" };
            }
            //is that sequence belongs to sequence?
            var tundishId = seq.TundishId;
            if (tundishId != rootId)
            {
                //Need to move all pouring records from sequence to last sequence of destination
                //First locate the tundish last sequence:
                var sequenceSE = SourceEvent.SelectMany(_db, $"RootId = {rootId}", "Timestamp DESC").FirstOrDefault();
                if (sequenceSE == null)
                {
                    return new ActionResponse { Success = false, Result = $"Tundish {tundish.RootName} has no sequence to receive Sequence {seq.SequenceName ?? seq.SequenceId.ToString()}" };
                }
                // Expects the latest record's Identifier to be a sequence of the destination
                // tundish.
                var lastSeqDest = Sequence.SelectMany(_db, $"SequenceId = {sequenceSE.Identifier} and TundishId = {rootId}").First();

                //Check move is allowed:
                if (lastSeqDest.StopperRodOpen != null || lastSeqDest.StopperRodClose != null)
                {
                    return new ActionResponse { Success = false, Result = $"Tundish {tundish.RootName} is not prepared to receive " +
                        $"Sequence {lastSeqDest.SequenceName} because it is CASTING/Ready For DESKULL/Waiting for new BUILD.\n" +
                        $"If you still need to reassign this sequence to new tundish, you can: 1) Create a new sequence in target tundish." +
                        $" 2) Apply at least one task to that sequence. 3) Retry this operation. " };
                }

                //Move all sourceEvents from current sequence to last sequence of destination tundish.
                var response = _db.Execute($"REF.MoveSequenceData @SourceSequenceId = {seq.SequenceId}, @DestinationSequenceId = {lastSeqDest.SequenceId}");

                // Refreshes the destination sequence's source event data, with no start time
                // given.
                Helpers.UpdateSourceEventForTundish(_db, lastSeqDest.SequenceId);
                // The move is written both as a root event on the destination tundish and to the
                // application log.
                Helpers.LogRootEvent(_db, tundish, RootEventTypeEnum.AssignHeat, $" sequence {seq.SequenceName} assigned to tundish {tundish.RootName} by {source} ");
                _log.LogInformation($" sequence {seq.SequenceName} assigned to tundish {tundish.RootName} by {source} ");
            }
            return new ActionResponse { Success = true, Result = null };
        }

        /// <summary>
        /// Any existing location is accepted here; the tundish car type check is done only in
        /// XmlStopperRodOpen.
        /// </summary>
        public ActionResponse UpdateTundishCar(int sequenceId, int locationId, string source)
        {
            var seq = Sequence.SelectOne(_db, sequenceId);
            if (seq == null)
            {
                return new ActionResponse { Success = false, Result = $"Sequence {sequenceId} does not exist" };
            }
            var location = Location.SelectOne(_db, locationId);

            if (location == null)
            {
                return new ActionResponse { Success = false, Result = $"Location {locationId} does not exist" };
            }
            seq.TundishCar = locationId;
            seq.Update();
            return new ActionResponse { Success = true };
        }

        /// <summary>
        /// Like UpdateSlagDepth, UpdateMandrelUsed and UpdateCaster, this sets one column with no
        /// unused check, so these fields can still be edited on a sequence marked unused.
        /// </summary>
        public ActionResponse UpdateSkullWeight(int sequenceId, decimal skullWeight, string source)
        {
            var seq = Sequence.SelectOne(_db, sequenceId);
            if (seq == null)
            {
                return new ActionResponse { Success = false, Result = $"Sequence {sequenceId} does not exist" };
            }
            seq.SkullWeight = skullWeight;
            seq.Update();
            return new ActionResponse { Success = true };
        }

        public ActionResponse UpdateSlagDepth(int sequenceId, decimal slagDepth, string source)
        {
            var seq = Sequence.SelectOne(_db, sequenceId);
            if (seq == null)
            {
                return new ActionResponse { Success = false, Result = $"Sequence {sequenceId} does not exist" };
            }
            seq.SlagDepth = slagDepth;
            seq.Update();
            return new ActionResponse { Success = true };
        }

        public ActionResponse UpdateMandrelUsed(int sequenceId, int mandrelUsed, string source)
        {
            var seq = Sequence.SelectOne(_db, sequenceId);
            if (seq == null)
            {
                return new ActionResponse { Success = false, Result = $"Sequence {sequenceId} does not exist" };
            }
            seq.MandrelUsed = mandrelUsed;
            seq.Update();
            return new ActionResponse { Success = true };
        }

        /// <summary>
        /// Removes a sequence's pouring record. It first moves its task group instances to the
        /// previous record of the same root, because those instances may hold data, and drops the
        /// dress cache rows tied to it. Tundish metrics are then recomputed from the earliest
        /// affected time.
        /// </summary>
        private ActionResponse RemoveSourceEventForTundish(int? rootId, int sequenceId)
        {
            var seq = Sequence.SelectOne(_db, sequenceId);
            if (seq == null)
            {
                return new ActionResponse { Success = false, Result = $"sequence with sequenceId {sequenceId} not found. Couldn't remove Source Event" };
            }
            var sourceEvent = SourceEvent.SelectMany(_db, $"Identifier = {seq.SequenceId} and RootId = {rootId}").FirstOrDefault();

            if (sourceEvent != null)
            {
                // We need to re-assign TGI to the last event, because TGI might have data.
                // We stamp updated sourceevents to stamp the tundish as dirty. (If recent is sequence, no need for tundish)
                DateTime updatedSourceEventDate = DateTime.Now;
                var tgis = TaskGroupInstance.SelectMany(_db, $"SourceEventId={sourceEvent.SourceEventId}");
                if (tgis != null)
                {
                    foreach (var tgi in tgis)
                    {
                        // The previous record is the latest one of the same root with an earlier
                        // timestamp, and is the same for each instance in the loop.
                        var prevSourceEvent = SourceEvent.SelectMany(_db, $"RootId = {rootId} and [Timestamp]<'{sourceEvent.Timestamp}'", "Timestamp desc").FirstOrDefault();
                        tgi.SourceEventId = prevSourceEvent.SourceEventId;
                        tgi.Update();
                        if (prevSourceEvent.Timestamp < updatedSourceEventDate) updatedSourceEventDate = prevSourceEvent.Timestamp;
                    }
                }
                // Dress cache rows can point at the record either as their own event or as their
                // install event, so both are deleted.
                DressCache.Delete(_db, $"SourceEventId={sourceEvent.SourceEventId}");
                DressCache.Delete(_db, $"InstallSourceEventId={sourceEvent.SourceEventId}");
                sourceEvent.Delete();
                sourceEvent.Update();

                Helpers.UpdateTundishMetrics(_db, rootId, updatedSourceEventDate);
            }

            return new ActionResponse { Success = true, Result = null };
        }

        public ActionResponse UpdateCaster(int sequenceId, int casterCode, string Source)
        {
            var seq = Sequence.SelectOne(_db, sequenceId);
            if (seq == null)
            {
                return new ActionResponse { Success = false, Result = $"Sequence {sequenceId} does not exist" };
            }
            seq.CasterCode = casterCode;
            seq.Update();
            return new ActionResponse { Success = true };
        }

        /// <summary>
        /// Lists the heats cast in a sequence: heats on its caster whose ladle opened no earlier
        /// than the first heat's open and closed no later than the last heat's close. A
        /// never-opened sequence, missing heat ids, missing heats or missing times all give Success
        /// with an empty list.
        /// </summary>
        public ActionResponse GetHeatsCastedInSequence(int sequenceId)
        {
            var seq = Sequence.SelectOne(_db, sequenceId);
            if (seq == null)
            {
                return new ActionResponse { Success = false, Result = $"Sequence {sequenceId} does not exist" };
            }
            if (!seq.StopperRodOpen.HasValue)
            {
                return new ActionResponse { Success = true, Result = new List<Heat>() };
            }
            if (!seq.FirstHeatId.HasValue || !seq.LastHeatId.HasValue)
            {
                return new ActionResponse { Success = true, Result = new List<Heat>() };
            }

            var firstHeat = Heat.SelectMany(_db, $"HeatId = {seq.FirstHeatId}").FirstOrDefault();
            var lastHeat = Heat.SelectMany(_db, $"HeatId = {seq.LastHeatId}").FirstOrDefault();

            if (firstHeat == null || lastHeat == null)
            {
                return new ActionResponse { Success = true, Result = new List<Heat>() };
            }
            // Times are sent with seconds precision, so fractions of a second are cut off at both
            // bounds.
            var firstHeatTime = firstHeat.LadleOpenTime.HasValue ? firstHeat.LadleOpenTime.Value.ToString("yyyy-MM-dd HH:mm:ss") : null;
            var lastHeatTime = lastHeat.LadleCloseTime.HasValue ? lastHeat.LadleCloseTime.Value.ToString("yyyy-MM-dd HH:mm:ss") : null;
            if (firstHeatTime == null || lastHeatTime == null)
            {
                return new ActionResponse { Success = true, Result = new List<Heat>() };
            }

            // With the first heat opening at 08:00 and the last heat closing at 14:00, a heat that
            // opened at 08:00 and closed at 09:00 on the same caster is returned. A heat still
            // open is excluded, because its close time is NULL.
            var heats = Heat.SelectMany(_db, $"LadleOpenTime >= '{firstHeatTime}' " +
                $" AND LadleCloseTime <= '{lastHeatTime}'" +
                $" AND CasterCode = {seq.CasterCode}", "LadleOpenTime ASC");

            return new ActionResponse { Success = true, Result = heats };
        }

        /// <summary>
        /// Finds the task group instance to update, then passes the task change to TaskDAL. A given
        /// id is used if that instance exists; otherwise the Tundish Turnaround instance for the
        /// sequence is created or found, stamped at PerformTime or now.
        /// </summary>
        public ActionResponse UpdateTaskByParams(int sequenceId, int componentTypeId, int? taskGroupInstanceId, UpdateTaskFromBuildLog model, string source)
        {
            var seq = Sequence.SelectMany(_db, $"SequenceId = {sequenceId}").FirstOrDefault();
            if (seq == null)
            {
                return new ActionResponse { Success = false, Result = $"Sequence {sequenceId} does not exist" };
            }
            var tundish = Root.SelectMany(_db, $"RootId = {seq.TundishId}").FirstOrDefault();
            if (tundish == null)
            {
                return new ActionResponse { Success = false, Result = $"Root {seq.TundishId} does not exist" };
            }

            int tgiId;
            if (taskGroupInstanceId != null)
            {
                var tgiSelect = TaskGroupInstance.SelectMany(_db, $"TaskGroupInstanceId = {taskGroupInstanceId}").FirstOrDefault();
                if (tgiSelect == null)
                {
                    var deskullTg = TaskGroup.SelectMany(_db, $"TaskGroupName = 'Tundish Turnaround'").First();
                    // Result is cast straight to the instance id.
                    var tgiCreation = _tgiDAL.CreateTgiOrFirstForSequence(seq, tundish, deskullTg, model.PerformTime ?? DateTime.Now);
                    tgiId = (int)tgiCreation.result;
                }
                else
                {
                    tgiId = taskGroupInstanceId.Value;
                }
            }
            else
            {
                //Create Anonymous Sequence and anonymous TGI
                var deskullTg = TaskGroup.SelectMany(_db, $"TaskGroupName = 'Tundish Turnaround'").First();
                // Same as the missing-instance branch above: the Turnaround instance for this
                // sequence is created or found.
                var tgiCreation = _tgiDAL.CreateTgiOrFirstForSequence(seq, tundish, deskullTg, model.PerformTime ?? DateTime.Now);
                tgiId = (int)tgiCreation.result;
            }
            return _taskDAL.UpdateTaskByParams(tgiId, componentTypeId, model, source);
        }

        /// <summary>
        /// Deletes a sequence created by mistake, together with its task group instances and
        /// pouring record, once GetDeleteBlocker finds nothing in the way. A sequence without a
        /// pouring record is refused.
        /// </summary>
        public ActionResponse DeleteSequence(int sequenceId, string source)
        {
            var seq = Sequence.SelectOne(_db, sequenceId);
            if (seq == null)
            {
                return new ActionResponse { Success = false, Result = $"Sequence {sequenceId} does not exist" };
            }
            var sourceEvent = SourceEvent.SelectMany(_db, $"RootId = {seq.TundishId} AND Identifier = {sequenceId}").FirstOrDefault();

            if (sourceEvent == null)
            {
                return new ActionResponse { Success = false, Result = $"SourceEvent for Sequence {sequenceId} does not exist" };
            }

            // The checks run in a fixed order: unused mark, then recorded tasks, then the unused
            // previous build. The first match becomes the failure message.
            var blocker = GetDeleteBlocker(seq, sourceEvent);
            if (blocker != null)
            {
                return new ActionResponse { Success = false, Result = blocker };
            }

            //2. Delete TGIs
            var tgiResponse = _tgiDAL.DeleteEntireTgi(sourceEvent.SourceEventId, source, _taskDAL);

            //3. Delete Sequence
            var seqDeleted = seq.Delete();
            // The pouring record goes after the sequence, and its delete result is not reflected
            // in the response.
            var seDeleted = sourceEvent.Delete();


            // Success reflects only whether the sequence row was deleted.
            return new ActionResponse { Success = seqDeleted, Result = (seqDeleted ? "Sequence deleted" : "Sequence not deleted") };
        }

        /// <summary>
        /// Renames a sequence after trimming the name. A null or blank name skips the duplicate
        /// check and is stored as trimmed. Unused sequences cannot be renamed.
        /// </summary>
        public ActionResponse UpdateSequenceName(int sequenceId, string sequenceName)
        {
            sequenceName = sequenceName?.Trim();
            var seq = Sequence.SelectOne(_db, sequenceId);
            if (seq == null)
            {
                return new ActionResponse { Success = false, Result = $"Sequence {sequenceId} does not exist" };
            }
            if (IsSequenceUnused(sequenceId))
            {
                return new ActionResponse { Success = false, Result = $"This build is marked as unused, so it cannot be renamed. Use \"Undo unused\" first" };
            }
            if (!string.IsNullOrEmpty(sequenceName))
            {
                // Only names of other sequences not marked unused count as duplicates, so an
                // unused build may share a name with a live one.
                var seqExists = Sequence.SelectMany(_db, $"SequenceName = '{sequenceName.Replace("'", "''")}'" +
                    $" AND SequenceId <> {sequenceId} AND UnusedTime IS NULL", "SequenceId DESC", 1).FirstOrDefault();
                if (seqExists != null)
                {
                    var tundish = Root.SelectOne(_db, seqExists.TundishId);
                    // The message names the tundish holding the name and adds a note when that
                    // tundish is inactive.
                    return new ActionResponse { Success = false, Result = $"Sequence {sequenceName} already exists for Tundish " + tundish.RootName + (tundish.IsActive ? "" : " (inactive). Ask an admin to fix it") };
                }
            }
            seq.SequenceName = sequenceName;
            seq.Update();
            return new ActionResponse { Success = true };
        }

        /// <summary>
        /// Maximum length accepted for the unused mark comment.
        /// </summary>
        public const int UnusedCommentMaxLength = 500;

        /// <summary>
        /// Unused information of a sequence, joined with its own pouring record
        /// and the later rows of its tundish.
        /// </summary>
        public class UnusedInfo
        {
            /// <summary>
            /// Rows come only from sequences marked unused, because the SQL filters on UnusedTime
            /// and joins the reason table.
            /// </summary>
            public int SequenceId { get; set; }
            public int TundishId { get; set; }
            public DateTime UnusedTime { get; set; }
            public int UnusedReasonId { get; set; }
            public string UnusedReasonName { get; set; }
            public string UnusedComment { get; set; }
            public string UnusedBy { get; set; }
            /// <summary>
            /// Null when the sequence has no pouring record on its tundish, because of the LEFT
            /// JOIN.
            /// </summary>
            public int? SourceEventId { get; set; }
            public DateTime? SourceEventTime { get; set; }
            /// <summary>
            /// Number of pouring records of the tundish that come after this sequence's record, by
            /// timestamp with the record id as tie-break.
            /// </summary>
            public int LaterCount { get; set; }
            /// <summary>
            /// Taken with MAX, so with several later rows only the highest id is kept. Undo acts on
            /// it only when CanUndo, meaning there is at most one later row.
            /// </summary>
            public int? LaterSourceEventId { get; set; }
            public int? LaterSequenceId { get; set; }
            /// <summary>
            /// True when there is no later row, or exactly one and it is not blocked (it has a
            /// sequence that has not opened, is not unused, and has no heats and no tasks).
            /// </summary>
            public bool CanUndo { get; set; }
        }

        /// <summary>
        /// Id and name of an active unused reason, as returned by GetUnusedReasons for the mark
        /// dialog.
        /// </summary>
        public class UnusedReasonDTO
        {
            public int UnusedReasonId { get; set; }
            public string UnusedReasonName { get; set; }
        }

        /// <summary>
        /// One query per sequence filter: the unused data of the sequence and,
        /// for the undo check, the later rows of its tundish (any event after
        /// the sequence pouring record, however late it was recorded).
        /// Blocked: there is no sequence for an event (deleted sequence),
        /// casting data at sequence or task level, or the sequence is unused.
        /// </summary>
        const string UnusedInfoSql = @"
SELECT s.SequenceId, s.TundishId, s.UnusedTime, s.UnusedReasonId, ur.UnusedReasonName,
       s.UnusedComment, s.UnusedBy, se.SourceEventId, se.[Timestamp] AS SourceEventTime,
       later.LaterCount, later.LaterSourceEventId, later.LaterSequenceId,
       CASE WHEN later.LaterCount = 0 OR (later.LaterCount = 1 AND later.Blocked = 0)
            THEN 1 ELSE 0 END AS CanUndo
FROM REF.Sequence s
JOIN REF.UnusedReason ur ON ur.UnusedReasonId = s.UnusedReasonId
LEFT JOIN REF.SourceEvent se ON se.RootId = s.TundishId AND se.Identifier = s.SequenceId
OUTER APPLY (
    SELECT COUNT(*) AS LaterCount, ISNULL(SUM(x.Blocked), 0) AS Blocked,
           MAX(x.SourceEventId) AS LaterSourceEventId, MAX(x.SequenceId) AS LaterSequenceId
    FROM (
        SELECT se2.SourceEventId, s2.SequenceId,
               CASE WHEN s2.SequenceId IS NULL
                      OR s2.StopperRodOpen IS NOT NULL
                      OR s2.UnusedTime IS NOT NULL
                      OR EXISTS (SELECT 1 FROM REF.Heat h WHERE h.SequenceId = s2.SequenceId)
                      OR EXISTS (SELECT 1 FROM REF.Task t
                                 JOIN REF.TaskGroupInstance tgi ON tgi.TaskGroupInstanceId = t.TaskGroupInstanceId
                                 WHERE tgi.SourceEventId = se2.SourceEventId)
                    THEN 1 ELSE 0 END AS Blocked
        FROM REF.SourceEvent se2
        LEFT JOIN REF.Sequence s2 ON s2.SequenceId = se2.Identifier AND s2.TundishId = se2.RootId
        WHERE se2.RootId = s.TundishId
          AND (se2.[Timestamp] > se.[Timestamp]
               OR (se2.[Timestamp] = se.[Timestamp] AND se2.SourceEventId > se.SourceEventId))
    ) x
) later
WHERE s.UnusedTime IS NOT NULL AND ({0})";

        /// <summary>
        /// Maps DBNull to null and any other value to an int.
        /// </summary>
        private static int? NullableInt(DataRow row, string column)
        {
            return row[column] == DBNull.Value ? null : (int?)Convert.ToInt32(row[column]);
        }

        /// <summary>
        /// Unused information for the sequences matching a SQL filter, keyed by sequence id.
        /// </summary>
        private Dictionary<int, UnusedInfo> GetUnusedInfo(string sequenceFilter)
        {
            // The filter is placed into {0} of UnusedInfoSql, so it must be a SQL fragment written
            // against the sequence alias s.
            var table = _db.ExecuteSelect(string.Format(UnusedInfoSql, sequenceFilter));
            var info = new Dictionary<int, UnusedInfo>();
            // A null table gives an empty dictionary, so callers treat every sequence as not
            // unused.
            if (table == null)
            {
                return info;
            }
            foreach (DataRow row in table.Rows)
            {
                var item = new UnusedInfo
                {
                    SequenceId = Convert.ToInt32(row["SequenceId"]),
                    TundishId = Convert.ToInt32(row["TundishId"]),
                    UnusedTime = Convert.ToDateTime(row["UnusedTime"]),
                    UnusedReasonId = Convert.ToInt32(row["UnusedReasonId"]),
                    UnusedReasonName = row["UnusedReasonName"] as string,
                    UnusedComment = row["UnusedComment"] as string,
                    UnusedBy = row["UnusedBy"] as string,
                    SourceEventId = NullableInt(row, "SourceEventId"),
                    SourceEventTime = row["SourceEventTime"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(row["SourceEventTime"]),
                    LaterCount = Convert.ToInt32(row["LaterCount"]),
                    LaterSourceEventId = NullableInt(row, "LaterSourceEventId"),
                    LaterSequenceId = NullableInt(row, "LaterSequenceId"),
                    CanUndo = Convert.ToInt32(row["CanUndo"]) == 1
                };
                // Indexer assignment: if the join yields several rows for one sequence, the last
                // row read wins.
                info[item.SequenceId] = item;
            }
            return info;
        }

        /// <summary>
        /// Fills the unused fields of the given sequences with a single query.
        /// </summary>
        private void MergeUnusedInfo(IEnumerable<SequenceDTO> dtos)
        {
            // Materialised once so the list is not enumerated again, and an empty list skips the
            // query.
            var list = dtos.ToList();
            if (list.Count == 0)
            {
                return;
            }
            // One query covers the id range from the lowest to the highest id. For ids 5, 9 and 40
            // it asks for 5 to 40, and rows for ids not in the list are simply not looked up.
            var info = GetUnusedInfo($"s.SequenceId BETWEEN {list.Min(z => z.SequenceId)} AND {list.Max(z => z.SequenceId)}");
            foreach (var dto in list)
            {
                // Sequences not marked unused have no entry and keep the DTO's default unused
                // values.
                if (info.TryGetValue(dto.SequenceId, out var item))
                {
                    dto.UnusedTime = item.UnusedTime;
                    dto.UnusedReasonId = item.UnusedReasonId;
                    dto.UnusedReasonName = item.UnusedReasonName;
                    dto.UnusedComment = item.UnusedComment;
                    dto.UnusedBy = item.UnusedBy;
                    dto.CanUndoUnused = item.CanUndo;
                }
            }
        }

        /// <summary>
        /// Queries the database on each call and is not cached, so inside a transaction it sees the
        /// rows that transaction has just written.
        /// </summary>
        public bool IsSequenceUnused(int sequenceId)
        {
            var table = _db.ExecuteSelect($"SELECT 1 AS X FROM REF.Sequence WHERE SequenceId = {sequenceId} AND UnusedTime IS NOT NULL");
            return table != null && table.Rows.Count > 0;
        }

        /// <summary>
        /// Shared refusal for edits to a sequence marked unused; it points the user to the undo
        /// action.
        /// </summary>
        private static ActionResponse UnusedSequenceResponse(int sequenceId)
        {
            return new ActionResponse
            {
                Success = false,
                Result = $"Sequence {sequenceId} is marked as unused (scrapped without casting). " +
                         $"Use \"Undo unused\" first if this build was actually used"
            };
        }

        /// <summary>
        /// Counts tasks across every task group instance of the pouring record. COUNT always
        /// returns one row, so reading row 0 is enough.
        /// </summary>
        private int CountTasksOfSourceEvent(int sourceEventId)
        {
            var table = _db.ExecuteSelect("SELECT COUNT(*) AS Cnt FROM REF.Task t JOIN REF.TaskGroupInstance tgi ON tgi.TaskGroupInstanceId = t.TaskGroupInstanceId " +
                $"WHERE tgi.SourceEventId = {sourceEventId}");
            return Convert.ToInt32(table.Rows[0]["Cnt"]);
        }

        /// <summary>
        /// Counts heats linked to the sequence; MarkSequenceUnused uses it to prove the build never
        /// cast.
        /// </summary>
        private int CountHeatsOfSequence(int sequenceId)
        {
            var table = _db.ExecuteSelect($"SELECT COUNT(*) AS Cnt FROM REF.Heat WHERE SequenceId = {sequenceId}");
            return Convert.ToInt32(table.Rows[0]["Cnt"]);
        }

        /// <summary>
        /// Latest by timestamp, with the higher record id as tie-break, the same order
        /// UnusedInfoSql uses to decide which rows are later.
        /// </summary>
        private SourceEvent GetLatestSourceEvent(int rootId)
        {
            return SourceEvent.SelectMany(_db, $"RootId = {rootId}", "[Timestamp] DESC, SourceEventId DESC", 1).FirstOrDefault();
        }

        /// <summary>
        /// Normal delete is only for mistakes at creation time: a sequence without
        /// casting, without a stopper rod time and with no recorded task.
        /// The source event must be the last one of its tundish as well.
        /// </summary>
        private string GetDeleteBlocker(Sequence seq, SourceEvent sourceEvent)
        {
            // Returns the first reason the sequence cannot be deleted, or null when deletion may
            // go ahead.
            if (IsSequenceUnused(seq.SequenceId))
            {
                return "This build is marked as unused and keeps its history. Use \"Undo unused\" instead of deleting it";
            }
            var taskCount = CountTasksOfSourceEvent(sourceEvent.SourceEventId);
            if (taskCount > 0)
            {
                return $"This build has {taskCount} task(s) recorded. Deleting it would erase that history; " +
                       "if the build was scrapped without casting, use \"Mark as unused\" instead";
            }
            var latest = GetLatestSourceEvent(seq.TundishId);
            // Only checked when this record is the tundish's latest. If sequence A was marked
            // unused and that created B, deleting B is refused; undoing A removes B instead.
            if (latest?.SourceEventId == sourceEvent.SourceEventId)
            {
                // The previous record is the most recent other record of the tundish, in the same
                // timestamp-then-id order.
                var previous = SourceEvent.SelectMany(_db, $"RootId = {seq.TundishId} AND SourceEventId <> {sourceEvent.SourceEventId}", "[Timestamp] DESC, SourceEventId DESC", 1).FirstOrDefault();
                // The previous record's Identifier is read as a sequence id.
                if (previous != null && IsSequenceUnused(previous.Identifier))
                {
                    return "The previous build of this tundish is marked as unused. Use \"Undo unused\" on that row instead of deleting this one";
                }
            }
            return null;
        }

        /// <summary>
        /// Active reasons ordered by id, for the mark-unused dialog.
        /// </summary>
        public List<UnusedReasonDTO> GetUnusedReasons()
        {
            return _db.ExecuteSelect("SELECT UnusedReasonId, UnusedReasonName FROM REF.UnusedReason WHERE IsActive = 1 ORDER BY UnusedReasonId")
                .Rows.Cast<DataRow>().Select(row => new UnusedReasonDTO
                {
                    UnusedReasonId = Convert.ToInt32(row["UnusedReasonId"]),
                    UnusedReasonName = (string)row["UnusedReasonName"]
                }).ToList();
        }

        /// <summary>
        /// Session lock on the tundish workflow. The mark creates the next sequence
        /// of the tundish and the undo destroys later rows of another tundish:
        /// both decide the next sequence from SELECT MAX, so they are serialized.
        /// </summary>
        private bool AcquireTundishWorkflowLock()
        {
            // Takes an exclusive application lock owned by the transaction, waiting up to 10000
            // ms. It must be called after BeginTransaction, and commit or rollback releases it.
            var table = _db.ExecuteSelect("DECLARE @result int; EXEC @result = sys.sp_getapplock @Resource = 'REF.TundishWorkflow', " +
                                          "@LockMode = 'Exclusive', @LockOwner = 'Transaction', @LockTimeout = 10000; SELECT @result AS Result;");
            // Negative return codes from sp_getapplock mean the lock was not granted; zero or more
            // means it is held.
            return table.Rows.Count == 1 && table.Rows[0].GetInt("Result") >= 0;
        }

        /// <summary>
        /// A failure during rollback is only logged, so the caller still returns its own failure
        /// response.
        /// </summary>
        private void RollbackSequenceTransaction()
        {
            try
            {
                _db.RollbackTransaction();
            }
            catch (Exception ex)
            {
                _log.LogError(ex, "Error rolling back sequence transaction");
            }
        }

        /// <summary>
        /// Rolls back, then wraps the message in a failed response; it is used for the refusals
        /// that occur after the lock is taken.
        /// </summary>
        private ActionResponse RollbackSequenceFailure(string result)
        {
            RollbackSequenceTransaction();
            return new ActionResponse { Success = false, Result = result };
        }

        /// <summary>
        /// Refreshes only this tundish's metric cache and its dress cache from the given time. The
        /// transaction methods call it after commit, outside the transaction.
        /// </summary>
        private void RefreshTundishCaches(int tundishId, DateTime from)
        {
            _db.Execute($"EXEC REF.UpdateMetricCache @RootTypeId = {(int)RootTypeEnum.Tundish}, @RootId = {tundishId}");
            Helpers.UpdateDressCache(_db, tundishId, from);
        }

        /// <summary>
        /// Creates the next sequence of the tundish and its first task group instance
        /// inside the open transaction.
        /// </summary>
        private WELSAVAN.Core.API.Models.ActionResponse CreateNextSequenceInTransaction(SYTENEX.REF.Models.Root root, DateTime timestamp)
        {
            // Inserts through this instance's connection, so the row is part of the open
            // transaction.
            var next = new SYTENEX.REF.Models.Sequence(_db) { TundishId = root.RootId };
            var insert = next.Insert(_db);
            if (insert == null || !insert.Identity32.HasValue)
            {
                return new WELSAVAN.Core.API.Models.ActionResponse { Success = false, Result = "Failed to create the next sequence" };
            }
            var nextSeq = SYTENEX.REF.Models.Sequence.SelectOne(_db, insert.Identity32.Value);
            // Failures from here on return Success false; MarkSequenceUnused then throws, and the
            // rollback also removes the sequence inserted above.
            var tundishTG = SYTENEX.REF.Models.TaskGroup.SelectMany(_db, $"TaskGroupName='Tundish Turnaround'").FirstOrDefault();
            if (tundishTG == null)
            {
                return new WELSAVAN.Core.API.Models.ActionResponse { Success = false, Result = "Tundish Turnaround TaskGroup does not exist" };
            }
            // Passes this instance's connection so the task group instance is written through the
            // same connection as the new sequence.
            var tgiCreation = _tgiDAL.CreateTgiOrFirstForSequence(nextSeq, root, tundishTG, timestamp, _db);
            // A null result means failure, and its message is passed on; UpdateDeskull tests for 0
            // instead.
            if (tgiCreation.result == null)
            {
                return new WELSAVAN.Core.API.Models.ActionResponse { Success = false, Result = tgiCreation.message };
            }
            return new WELSAVAN.Core.API.Models.ActionResponse { Success = true, Result = nextSeq.SequenceId };
        }

        /// <summary>
        /// Marks a sequence as unused: it was scrapped (broken, scrap) without ever
        /// pouring metal, so the next sequence of its tundish must be created.
        ///
        /// The row keeps its pouring record and its history. The next row is created
        /// inside the same transaction, after that record and never before it, so the
        /// caller does not have to wait for another hardware event.
        /// </summary>
        public ActionResponse MarkSequenceUnused(int sequenceId, int reasonId, string comment, string source)
        {
            // Comment, reason and author are checked before any transaction is opened.
            comment = comment?.Trim();
            if (string.IsNullOrEmpty(comment))
            {
                return new ActionResponse { Success = false, Result = "A comment is required" };
            }
            if (comment.Length > UnusedCommentMaxLength)
            {
                return new ActionResponse { Success = false, Result = $"The comment can not exceed {UnusedCommentMaxLength} characters" };
            }
            var reasonRows = _db.ExecuteSelect($"SELECT UnusedReasonName FROM REF.UnusedReason WHERE UnusedReasonId = {reasonId} AND IsActive = 1");
            if (reasonRows == null || reasonRows.Rows.Count == 0)
            {
                return new ActionResponse { Success = false, Result = $"Unused reason {reasonId} does not exist" };
            }
            // The reason name is kept for the root event text written later.
            var reasonName = (string)reasonRows.Rows[0]["UnusedReasonName"];
            // A missing source is recorded as "unknown", and any value is cut to 100 characters.
            var markedBy = string.IsNullOrEmpty(source) ? "unknown" : source;
            if (markedBy.Length > 100)
            {
                markedBy = markedBy.Substring(0, 100);
            }
            // Tells the catch block whether a rollback is still needed. It is cleared once the
            // transaction has ended.
            var inTransaction = false;
            try
            {
                if (!_db.BeginTransaction())
                {
                    return new ActionResponse { Success = false, Result = "Could not start the transaction" };
                }
                inTransaction = true;
                // The lock is taken after the transaction starts because it is owned by the
                // transaction.
                if (!AcquireTundishWorkflowLock())
                {
                    return RollbackSequenceFailure("Could not lock the tundish workflow; please try again");
                }
                var seq = Sequence.SelectOne(_db, sequenceId);
                if (seq == null)
                {
                    return RollbackSequenceFailure($"Sequence {sequenceId} does not exist");
                }
                // Marking an already unused sequence succeeds without change. The empty
                // transaction is committed, which releases the lock.
                if (IsSequenceUnused(sequenceId))
                {
                    inTransaction = false; // Nothing has to be undone
                    _db.CommitTransaction();
                    return new ActionResponse { Success = true, Result = "Build was already marked as unused" };
                }
                var tundish = Root.SelectOne(_db, seq.TundishId);
                if (tundish == null || !tundish.LocationId.HasValue)
                {
                    return RollbackSequenceFailure($"Tundish {seq.TundishId} does not exist or has no location");
                }
                // Only a build that never cast qualifies: no open or close time and no linked
                // heats.
                if (seq.StopperRodOpen != null || seq.StopperRodClose != null || CountHeatsOfSequence(sequenceId) > 0)
                {
                    return RollbackSequenceFailure("Only builds that never cast can be marked as unused; this one has stopper rod times or heats");
                }
                // The sequence must own the tundish's latest pouring record, so only the current
                // build can be marked.
                var latest = GetLatestSourceEvent(tundish.RootId);
                if (latest == null || latest.Identifier != sequenceId)
                {
                    return RollbackSequenceFailure($"Only the current build of Tundish {tundish.RootName} can be marked as unused");
                }

                // UTC, written with millisecond precision.
                var markTime = DateTime.UtcNow;
                // The WHERE clause repeats the not-unused and not-opened conditions, so the row
                // changes only if they still hold at write time.
                _db.Execute("UPDATE REF.Sequence SET " +
                    $"UnusedTime = '{markTime:yyyy-MM-ddTHH:mm:ss.fff}', UnusedReasonId = {reasonId}, " +
                    $"UnusedComment = N'{comment.Replace("'", "''")}', UnusedBy = N'{markedBy.Replace("'", "''")}' " +
                    $"WHERE SequenceId = {sequenceId} AND UnusedTime IS NULL AND StopperRodOpen IS NULL");

                // Reading the row back confirms the update. If nothing changed, the exception
                // leads to a rollback in the catch block.
                if (!IsSequenceUnused(sequenceId))
                {
                    throw new InvalidOperationException("Failed to mark the sequence as unused");
                }
                // The next record must come strictly after the latest one. If the latest is at
                // 10:00:05 and the mark at 10:00:02, the new record gets 10:00:06; otherwise it
                // gets the mark time.
                var recordTime = latest.Timestamp >= markTime ? latest.Timestamp.AddSeconds(1) : markTime;
                // The next sequence and its Turnaround instance are created in the same
                // transaction, so a failure here also undoes the mark.
                var next = CreateNextSequenceInTransaction(tundish, recordTime);
                if (!next.Success)
                {
                    throw new InvalidOperationException((next.Result ?? "Failed to create the next row").ToString());
                }
                // The root event keeps the reason, the author, the new sequence id and the comment
                // in the tundish history.
                Helpers.LogRootEvent(_db, tundish, RootEventTypeEnum.SequenceMarkedUnused,
                    $"Build of sequence {seq.SequenceName ?? seq.SequenceId.ToString()} on Tundish {tundish.RootName} " +
                    $"marked as unused by {markedBy}. Reason: {reasonName}. New row {next.Result} created",
                    comment);
                if (!_db.CommitTransaction())
                {
                    throw new InvalidOperationException("Failed to commit the transaction");
                }
                inTransaction = false;
                // Caches are refreshed after commit. An exception here is reported as an error,
                // but nothing is rolled back, since inTransaction is already false.
                RefreshTundishCaches(tundish.RootId, markTime);
                // Result is the id of the newly created next sequence.
                return new ActionResponse { Success = true, Result = next.Result };
            }
            catch (Exception ex)
            {
                if (inTransaction)
                {
                    RollbackSequenceTransaction();
                }
                _log.LogError(ex, "Error marking sequence {SequenceId} as unused", sequenceId);
                return new ActionResponse { Success = false, Result = $"Error marking sequence {sequenceId} as unused: {ex.Message}" };
            }
        }

        /// <summary>
        /// Undoes the unused mark: the later rows of the tundish (the next sequence
        /// and its empty caches and metrics) are destroyed, so reports never see them.
        /// Only possible while the next sequence has not been used yet.
        /// </summary>
        public ActionResponse UndoSequenceUnused(int sequenceId, string source)
        {
            var inTransaction = false;
            try
            {
                if (!_db.BeginTransaction())
                {
                    return new ActionResponse { Success = false, Result = "Could not start the transaction" };
                }
                inTransaction = true;
                if (!AcquireTundishWorkflowLock())
                {
                    return RollbackSequenceFailure("Could not lock the tundish workflow; please try again");
                }
                var seq = Sequence.SelectOne(_db, sequenceId);
                if (seq == null)
                {
                    return RollbackSequenceFailure($"Sequence {sequenceId} does not exist");
                }
                // No entry means the sequence is not treated as unused: either UnusedTime is null,
                // or its reason row is missing from the join. The empty transaction is committed
                // as a success.
                if (!GetUnusedInfo($"s.SequenceId = {sequenceId}").TryGetValue(sequenceId, out var info))
                {
                    inTransaction = false; // Nothing has to be undone
                    _db.CommitTransaction();
                    return new ActionResponse { Success = true, Result = "Build is not marked as unused" };
                }
                // CanUndo comes from the SQL: no later record, or exactly one that has no tasks,
                // heats, open time or unused mark.
                if (!info.CanUndo)
                {
                    return RollbackSequenceFailure("Can not undo: the next build of this tundish already has tasks, casting data or newer rows");
                }
                var tundish = Root.SelectOne(_db, seq.TundishId);
                // Null when there is no later record; then only the mark is cleared.
                if (info.LaterSourceEventId != null)
                {
                    // Destroy the later event of the tundish whole: its TGIs, caches and next sequence.
                    var laterId = info.LaterSourceEventId.Value;
                    // Child rows go before the record: the instances' change log, the instances,
                    // the dress and metric caches, then the record itself.
                    _db.Execute("DELETE FROM REF.TaskGroupInstanceChangeLog WHERE TaskGroupInstanceId IN " +
                        $"(SELECT TaskGroupInstanceId FROM REF.TaskGroupInstance WHERE SourceEventId = {laterId}); " +
                        $"DELETE FROM REF.TaskGroupInstance WHERE SourceEventId = {laterId}; " +
                        $"DELETE FROM REF.DressCache WHERE SourceEventId = {laterId} OR InstallSourceEventId = {laterId}; " +
                        $"DELETE FROM REF.MetricCache WHERE SourceEventId = {laterId}; " +
                        $"DELETE FROM REF.SourceEvent WHERE SourceEventId = {laterId};");
                    // Under the CanUndo rule, a single unblocked later record always has a
                    // sequence, so this is set whenever a record was removed.
                    if (info.LaterSequenceId != null)
                    {
                        _db.Execute($"DELETE FROM REF.Sequence WHERE SequenceId = {info.LaterSequenceId.Value}");
                    }
                }
                // All four unused columns are cleared together, so the sequence no longer matches
                // UnusedTime IS NOT NULL.
                _db.Execute("UPDATE REF.Sequence SET UnusedTime = NULL, UnusedReasonId = NULL, " +
                            $"UnusedComment = NULL, UnusedBy = NULL WHERE SequenceId = {sequenceId}");
                // The history keeps who marked the build, when (in UTC "u" format), the reason,
                // the removed row and the original comment.
                Helpers.LogRootEvent(_db, tundish, RootEventTypeEnum.SequenceUnusedUndone,
                    $"Unused mark of sequence {seq.SequenceName ?? seq.SequenceId.ToString()} on Tundish {tundish.RootName} " +
                    $"undone by {source}. It was marked by {info.UnusedBy} on {info.UnusedTime.ToString("u")} " +
                    $"({info.UnusedReasonName})" +
                    (info.LaterSequenceId != null ? $"; row {info.LaterSequenceId} removed" : ""),
                    info.UnusedComment);
                if (!_db.CommitTransaction())
                {
                    throw new InvalidOperationException("Failed to commit the transaction");
                }
                inTransaction = false;
                // Caches are rebuilt from the sequence's own pouring record time, or from the mark
                // time when it has no record.
                RefreshTundishCaches(tundish.RootId, info.SourceEventTime ?? info.UnusedTime);
                return new ActionResponse { Success = true, Result = sequenceId };
            }
            catch (Exception ex)
            {
                if (inTransaction)
                {
                    RollbackSequenceTransaction();
                }
                _log.LogError(ex, "Error undoing unused mark of sequence {SequenceId}", sequenceId);
                return new ActionResponse { Success = false, Result = $"Error undoing the unused mark of sequence {sequenceId}: {ex.Message}" };
            }
        }

        /// <summary>
        /// Handles a stopper rod close from the caster feed. It finds the sequence by name, stores
        /// the last heat and skull weight, records the close, then rotates the tundish. The tundish
        /// is still looked up and rotated when the sequence is not found.
        /// </summary>
        public ActionResponse XmlStopperRodClose(string sequenceName, string tundishName, DateTime timestamp, decimal? skullWeight, string lastHeatName, string source)
        {
            // Among sequences with that name that are not unused, those on the named tundish rank
            // first, then the highest id.
            var seq = Sequence.SelectMany(_db, "SequenceName='" + SqlText(sequenceName) + "' AND UnusedTime IS NULL",
                $"CASE WHEN TundishId = (SELECT RootId FROM REF.Root WHERE RootName = '{SqlText(tundishName)}'" +
                $" AND RootTypeId = {(int)RootTypeEnum.Tundish}) THEN 0 ELSE 1 END, SequenceId DESC", 1).FirstOrDefault();
            ActionResponse response;
            var lastHeat = Heat.SelectMany(_db, "HeatName = '" + SqlText(lastHeatName) + "'").FirstOrDefault();

            if (seq != null)
            {
                if (lastHeat != null)
                {
                    seq.LastHeatId = lastHeat.HeatId;
                }
                // Assigned even when null, so a close without a weight clears any stored weight.
                seq.SkullWeight = skullWeight;
                seq.Update();
                // Goes through UpdateStopperRodClose so the sequence's heats are recomputed.
                response = UpdateStopperRodClose(seq.SequenceId, timestamp, source);
            }
            else
            {
                response = new ActionResponse { Success = false, Result = "Sequence " + sequenceName + " was not found." };
            }
            
            // The rotation target is found by name, limited to tundish roots.
            var tundish = Root.SelectMany(_db, $"RootName = '{SqlText(tundishName)}' and RootTypeId = {(int)RootTypeEnum.Tundish}").FirstOrDefault();
            if (tundish == null)
            {
                // An unknown tundish skips rotation. The close response is kept when a sequence
                // was closed; otherwise the message says no sequence can be created.
                if (seq != null)
                {
                    return response;
                }
                return new ActionResponse { Success = false, Result = "Tundish " + tundishName + " not found. Could not create Sequence" };
            }
            // An inactive named tundish gives way to the sequence's own tundish, which is rotated
            // if it is active.
            if (!tundish.IsActive && seq != null)
            {
                //inactives do not rotate, but their sequence is closed with its own identity
                tundish = Root.SelectOne(_db, seq.TundishId);
            }
            if (tundish == null || !tundish.IsActive)
            {
                _log.LogWarning("Tundish {TundishName} is inactive; not rotated after Sequence {SequenceName} close", tundishName, sequenceName);
                return response;
            }
            // Rotation happens whether or not the close itself succeeded.
            _tundishDal.RotateTundishesAfterStopperRodClose(tundish.RootId, source);

            return response;
        }

        /// <summary>
        /// If tundishCar is null use the Tundish current Location Id.
        /// That happens when the Tundish changes location because there is not a Tundish Car to receive Metal. 
        /// </summary>
        public ActionResponse XmlStopperRodOpen(string tundishName, string casterName, string firstHeatName, string sequenceName, string tundishCarName, DateTime timestamp)
        {
            var tundish = Root.SelectMany(_db, $"RootName = '{SqlText(tundishName)}' and RootTypeId = {(int)RootTypeEnum.Tundish}").FirstOrDefault();

            if (tundish == null)
            {
                return new ActionResponse { Success = false, Result = "Tundish  " + tundishName + " does not exist. Can't locate sequence" };
            }
            // Inactive tundishes are refused so the open is not recorded against the wrong
            // tundish.
            if (!tundish.IsActive)
            {
                return new ActionResponse { Success = false, Result = $"Tundish {tundishName} is inactive. Sequence {sequenceName} was not opened: " +
                    $"check the tundish number at the caster" };
            }

            Location tundishCar = null;
            // A car name maps to the location named "Tundish Car " plus that name; for example "3"
            // looks up "Tundish Car 3", which must be of the tundish car type.
            if (tundishCarName != null)
            {
                tundishCar = Location.SelectMany(_db, "LocationName = 'Tundish Car " + SqlText(tundishCarName) + "' ").FirstOrDefault();
                if (tundishCar == null || tundishCar.LocationTypeId != (int)LocationTypeEnum.TundishCar)
                {
                    return new ActionResponse { Success = false, Result = "Location " + tundishCarName + " is not a tundish car" };
                }
            }
            else if (tundish.LocationId != null)
            {
                tundishCar = Location.SelectOne(_db, (int)tundish.LocationId);
            }

            //How many sequences open with this name ?
            var seqs = Sequence.SelectMany(_db, $"SequenceName = '{SqlText(sequenceName)}' AND TundishId <> {tundish.RootId} AND UnusedTime IS NULL");
            foreach (var otherSeq in seqs)
            {
                if (otherSeq.StopperRodOpen.HasValue)
                {
                    _log.LogWarning("Sequence {SequenceName} opened on Tundish {TundishName} but already opened on Sequence {SequenceId}",
                        sequenceName, tundishName, otherSeq.SequenceId);
                }
                else
                {
                    otherSeq.SequenceName = null;
                    otherSeq.Update();
                    _log.LogWarning("Sequence {SequenceName} opened on Tundish {TundishName}; name removed from unopened Sequence {SequenceId} of Tundish {OtherTundishId}",
                        sequenceName, tundishName, otherSeq.SequenceId, otherSeq.TundishId);
                }
            }

            // If an open event fires when the tundish is arriving to its new location, the anonymous sequence wouldn't be found, so it is created.

            // So find an anonymous sequence:
            var searchAnonymous = $"TundishId = {tundish.RootId} AND UnusedTime IS NULL AND (SequenceName = '{SqlText(sequenceName)}' OR (" +
                $"SequenceName IS NULL" +
                $" AND SequenceId >= (SELECT MAX(SequenceId) FROM REF.Sequence WHERE TundishId = {tundish.RootId})" +
                $"))";
            // A sequence already carrying the name is preferred over a nameless one, then the
            // higher id.
            var seq = Sequence.SelectMany(_db, searchAnonymous, $"CASE WHEN SequenceName = '" + SqlText(sequenceName) + "' THEN 0 ELSE 1 END, SequenceId DESC", 1).FirstOrDefault();
            if (seq == null)
            {
                // Create an Anonymous sequence 315 minutes before timestamp:
                var response = CreateAnonymousSequence(tundish.RootId, timestamp.AddMinutes(-315), "api");
                // Only an int Result counts. When the Turnaround group is missing,
                // CreateAnonymousSequence returns a message with Success true, which lands in the
                // failure branch here.
                if (response.Success && response.Result is int newSequenceId)
                {
                    seq = Sequence.SelectOne(_db, newSequenceId);
                }
                else
                {
                    return new ActionResponse { Success = false, Result = "Anonymous Sequence waiting for open for Tundish " + tundishName + " was not found." };
                }
            }
            // The first heat is optional; an unknown name leaves FirstHeatId as it was.
            var firstHeat = Heat.SelectMany(_db, "HeatName = '" + SqlText(firstHeatName) + "'").FirstOrDefault();
            if (firstHeat != null)
            {
                seq.FirstHeatId = firstHeat.HeatId;
            }
            
            seq.SequenceName = sequenceName;
            // "CAS1" maps to caster code 1; any other caster name maps to 2.
            seq.CasterCode = casterName == "CAS1" ? 1 : 2;
            if (tundishCar != null)
            {
                seq.TundishCar = tundishCar.LocationId;
            }
            // These fields must be saved first, because UpdateStopperRodOpen reloads the row
            // before setting the open time.
            var ret = seq.Update();
            _log.LogInformation("Sequence " + sequenceName + " opened");
            
            // Also refuses unused sequences and recomputes the heats; its response is what this
            // method returns.
            var result = UpdateStopperRodOpen(seq.SequenceId, timestamp, "xml");

            // The move happens only for an explicitly named car that differs from the tundish's
            // current location. A failed move or an exception is only logged, and the open result
            // is still returned.
            if (tundishCarName != null && tundishCar.LocationId != tundish.LocationId)
            {
                //Move tundish to destination:
                try
                {
                    var moveResponse = _tundishDal.ChangeTundishLocation(tundish.RootId, tundishCar.LocationId, "xml", null, true);
                    if (!moveResponse.Success)
                    {
                        _log.LogWarning("Tundish {TundishRootName} not moved by Sequence {SequenceName} open: {Result}", tundish.RootName, sequenceName, moveResponse.Result);
                    }
                    else
                    {
                        _log.LogInformation("Tundish {TundishRootName} Moved by Sequence {SequenceName} open", tundish.RootName, sequenceName);
                    }
                }
                catch (Exception ex)
                {
                    _log.LogError(ex, "Tundish {TundishRootName} not moved by Sequence {SequenceName} open", tundish.RootName, sequenceName);
                }
            }
            return result;
        }

        /// <summary>
        /// Closes the connection opened in the constructor.
        /// </summary>
        public void Dispose()
        {
            _db.Dispose();
        }
    }
}
