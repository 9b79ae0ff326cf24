/*
 * Manages casting sequences on tundishes: it queries, creates, updates and deletes Sequence rows
 * and keeps the linked source events, task group instances (TGIs), tasks, heats and cached metrics
 * in step. The constructor opens one Database connection, and every method here shares it. The
 * injected tundish, TGI and task services move tundishes, create or reuse TGIs and edit tasks.
 * Filters are built as SQL text, with string inputs passed through EscapeSql. Some methods chain:
 * XmlStopperRodOpen may call CreateAnonymousSequence and then UpdateStopperRodOpen, UpdateDeskull
 * may end in CreateAnonymousSequence, and XmlStopperRodClose calls UpdateStopperRodClose before
 * rotating tundishes. Failures caught by the checks here come back as an ActionResponse with
 * Success false and a message.
 */
using CommonLibrary.Database;
using MES.Framework.API.REF.FormModels;
using WELSAVAN.API;
using WELSAVAN.Core.API.Helpers;
using WELSAVAN.Core.API.Models;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using SYTENEX.REF.Models;
using SYTENEX.REF.Services;
using SYTENEX.REF.Services.Models;
using bravilor;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Task = SYTENEX.REF.Models.Task;

namespace SYTENEX.REF.Services
{
    public class SequenceDAL
    {

        /// <summary>
        /// Connection owned by this instance. Every query, update and Helpers call in the class
        /// runs on it.
        /// </summary>
        Database _db;
        IConfiguration _cfg;
        TundishDAL _tundishDal;
        TaskGroupInstanceDAL _tgiDAL;
        TaskDAL _taskDAL;

        ILogger<SequenceDAL> _log;
        public SequenceDAL(ILogger<SequenceDAL> logger, IConfiguration configuration, TundishDAL tundishDal, TaskGroupInstanceDAL tgiDAL, TaskDAL taskDAL)
        {
            _db = new Database();
            _cfg = configuration;
            _log = logger;
            // Opened in the constructor with the "REF" connection string, so the methods can use
            // the connection without opening it.
            _db.OpenWithLogging(_cfg.GetConnectionString("REF"));

            // These services keep their own state. This class only passes them ids, rows and the
            // source label.
            _tundishDal = tundishDal;
            _tgiDAL = tgiDAL;
            _taskDAL = taskDAL;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a SQL string literal, for example
        /// ab'c becomes ab''c. A null input gives null back.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Turns a comma-separated list into a quoted list for an IN clause. Trace: " A, 'B''C' ,,"
        /// splits and trims to "A", "'B''C'" and two empty items, which are dropped. The quoted
        /// item is unwrapped and un-doubled to B'C. Both items are then re-escaped and quoted,
        /// giving 'A','B''C'. Items already in quotes are unwrapped first, so they are not quoted
        /// twice. A null csv would fail on Split, so it is called only with a non-empty value.
        /// </summary>
        private static string ToSqlStringList(string csv)
        {
            var items = csv.Split(',')
                .Select(z => z.Trim())
                .Where(z => z.Length > 0)
                .Select(z => z.Length >= 2 && z.StartsWith("'") && z.EndsWith("'") ? z.Substring(1, z.Length - 2).Replace("''", "'") : z)
                .Select(z => "'" + EscapeSql(z) + "'");
            return string.Join(",", items);
        }

        /// <summary>
        /// Returns matching sequences keyed by id, plus an ordered id array. A non-empty
        /// sequenceName wins and skips the tundish and time filters. Otherwise a tundish-name list
        /// and either an interval or a start/end range narrow the rows. With no filters every row
        /// matches.
        /// </summary>
        public SequenceListDTO GetSequences(DateTime? start, DateTime? end, string tundishesCSV, string sequenceName, string interval)
        {
            // The "1=1" seed lets each filter be appended in the same way, as " AND ...".
            var whereText = "1=1";

            if (!string.IsNullOrEmpty(sequenceName))
            {
                // '*' works as a wildcard, so S12* becomes LIKE 'S12%'. Escaping runs before the
                // replace, so quotes inside the name stay doubled.
                whereText += " AND SequenceName like '" + EscapeSql(sequenceName).Replace("*", "%") + "' ";
            }
            else
            {
                // An empty value and the word "All" both mean no tundish filter.
                if (!string.IsNullOrEmpty(tundishesCSV) && tundishesCSV != "All")
                {

                    //find Root IDs based on the names
                    var tundishIds = Root.SelectMany(_db, $@"RootName IN ({ToSqlStringList(tundishesCSV)}) AND RootTypeId = 3").Select(z => z.RootId).ToArray();
                    // If no tundish names match, this list is empty and NULL is used, so no
                    // sequence matches.
                    var tundishIdCSV = tundishIds.Length > 0 ? string.Join(",", tundishIds) : "NULL";
                    whereText += " AND TundishId IN (" + tundishIdCSV + ")";


                }

                // The interval takes precedence over start/end. "72h", "7d" and "30d" move the
                // cutoff back. Any other non-empty value leaves the cutoff at the current time.
                if (!string.IsNullOrEmpty(interval))
                {
                    // Determine the current time
                    DateTime currentDateTime = DateTime.Now;
                    if (interval == "72h")
                    {
                        currentDateTime = currentDateTime.AddHours(-72);
                    }
                    else if (interval == "7d")
                    {
                        currentDateTime = currentDateTime.AddDays(-7);
                    }
                    else if (interval == "30d")
                    {
                        currentDateTime = currentDateTime.AddDays(-30);
                    }


                    // Keeps two kinds of sequence. The first has none of open, close or deskull
                    // time yet. The second has its first non-null event time at or after the
                    // cutoff, with AimDeskullTime as the last fallback. The "s" format writes the
                    // sortable yyyy-MM-ddTHH:mm:ss form.
                    whereText += " AND (COALESCE(StopperRodOpen, StopperRodClose, DeskullTime) IS NULL OR COALESCE(StopperRodOpen, StopperRodClose, DeskullTime, AimDeskullTime) >= '" + currentDateTime.ToString("s") + "')";

                }
                else if (start != null && end != null)
                {
                    // Applied only when both bounds are given, so a single bound is ignored.
                    // Unlike the interval branch, AimDeskullTime is taken first here. BETWEEN
                    // includes both ends.
                    whereText += $" AND (COALESCE(AimDeskullTime, StopperRodClose, StopperRodOpen, DeskullTime)" +
                            $" between '{start.Value.ToString("s")}' and '{end.Value.ToString("s")}')";
                }

            }

            // Sorts by close, then open, then deskull, then aim deskull time. Rows with none of
            // these get a far-future literal and sort last. SequenceId breaks ties.
            var sequences = vSequence.SelectMany(_db, whereText, "COALESCE(StopperRodClose,StopperRodOpen,DeskullTime,AimDeskullTime, '20500101') ASC, SequenceId ASC");
            var sequencesDTO = sequences.Select(z => new SequenceDTO(z));
            // The separate id array keeps the query's sort, because the dictionary below is only
            // for lookup by id.
            var order = sequences.Select(z => z.SequenceId);

            var response = new SequenceListDTO();
            response.order = order.ToArray();
            response.sequences = sequencesDTO.ToDictionary(x => x.SequenceId, x => x);

            return response;

        }

        /// <summary>
        /// Inserts a Sequence with only TundishId set and returns the new identity in Result.
        /// Unlike CreateAnonymousSequence, it creates no source event or TGI.
        /// </summary>
        public ActionResponse CreateSequence(int tundishId, string source)
        {

            Sequence sequence = new Sequence(_db);
            sequence.TundishId = tundishId;
            InsertResults sResult = sequence.Insert();

            // An insert that yields no valid identity is reported as a failure instead of
            // returning an id.
            if (!sResult.IdentityValid())
            {
                return new ActionResponse() { Success = false, Result = $"Sequence for Tundish ID {tundishId} can not be created (Identity)" };
            }

            int newSequenceId = (int)sResult.Identity32;

            return new ActionResponse() { Success = true, Result = newSequenceId, };
        }
       
        /// <summary>
        /// Creates a sequence and wires it into the tundish's history. It inserts the Sequence and
        /// records a SourceEvent at the given timestamp. It then attaches or reuses a Tundish
        /// Turnaround TGI and refreshes the source-event, metric and dress caches. The insert
        /// identity is not checked here, unlike in CreateSequence.
        /// </summary>
        public ActionResponse CreateAnonymousSequence(int tundishId, DateTime timestamp, string source)
        {
            Sequence sequence = new Sequence(_db);
            sequence.TundishId = tundishId;
            InsertResults sResult = sequence.Insert();
            int newSequenceId = (int)sResult.Identity32;
            var tundish = Root.SelectOne(_db, tundishId);

            // The SourceEvent pairs the tundish (RootId) with the sequence (Identifier).
            // DeleteSequence, UpdateTundish and the clearing branch of UpdateDeskull find a
            // sequence's event through this pair.
            SourceEvent se = new SourceEvent(_db);
            se.Timestamp = timestamp;
            se.Identifier = newSequenceId;
            se.RootId = tundishId;
            se.Insert();

            // Re-reads the stored row, so the TGI service gets the database values rather than the
            // object used for the insert.
            Sequence newSequence = Sequence.SelectMany(_db, $@"SequenceId = {newSequenceId}").First();
            TaskGroup turnaroundTg = TaskGroup.SelectMany(_db, $"TaskGroupName='Tundish Turnaround'").FirstOrDefault();
            // A missing task group still returns Success true, with a message in Result instead of
            // the id. In that case the cache refreshes below do not run. XmlStopperRodOpen reads
            // Result as an int, so this case sends it down its failure path.
            if (turnaroundTg == null) return new ActionResponse() { Success = true, Result = "Tundish Turnaround TaskGroup does not exist" };

            var response = _tgiDAL.CreateTgiOrFirstForSequence(newSequence, tundish, turnaroundTg, timestamp);

            // The caches are refreshed last, after both the source event and the TGI exist, and
            // each refresh is given the new event's timestamp.
            Helpers.UpdateSourceEventForTundish(_db, newSequenceId, timestamp);
            Helpers.UpdateTundishMetrics(_db, sequence.TundishId, timestamp);
            Helpers.UpdateDressCache(_db, sequence.TundishId, timestamp);
           

            return new ActionResponse() { Success = true, Result = newSequenceId, };
        }

        /// <summary>
        /// Links a heat to the latest sequence on its caster that opened strictly before the heat's
        /// ladle open. Example: the heat opens at 10:00 and its caster has sequences opened at
        /// 08:00 and 09:30, so the 09:30 one is chosen. LadleOpenTime and CasterCode must both be
        /// set.
        /// </summary>
        public ActionResponse AssignHeatToSequence(int heatId, string source)
        {
            Heat heat = Heat.SelectOne(_db, heatId);
            if (heat == null) return new ActionResponse { Success = false, Result = $"Heat {heatId} does not exist" };
            if (!heat.LadleOpenTime.HasValue) return new ActionResponse { Success = false, Result = $"Heat {heat.HeatName} does not have a LadleOpenTime" };
            if (!heat.CasterCode.HasValue) return new ActionResponse { Success = false, Result = $"Heat {heat.HeatName} does not have a CasterName" };

            Sequence sequence = Sequence.SelectMany(_db, $"CasterCode = {heat.CasterCode} and StopperRodOpen<'{heat.LadleOpenTime.Value.ToString("s")}'", "StopperRodOpen DESC", 1).FirstOrDefault();
            if (sequence == null) return new ActionResponse { Success = false, Result = $"Sequence for heat {heat.HeatName} not found" };

            heat.SequenceId = sequence.SequenceId;
            // The heat is saved first, and then the sequence's heat data is recomputed by Helpers.
            heat.Update();

            Helpers.UpdateSequenceHeats(_db, sequence.SequenceId);
            return new ActionResponse { Success = true };
        }

        /// <summary>
        /// Sets the open time, or clears it when the timestamp is null, and then recomputes the
        /// sequence's heat links.
        /// </summary>
        public ActionResponse UpdateStopperRodOpen(int sequenceId, DateTime? timestamp, string Source)
        {

            var sequence = Sequence.SelectOne(_db, sequenceId);
            if (sequence == null) return new ActionResponse() { Success = false, Result = $"Sequence {sequenceId} does not exist" };
            sequence.StopperRodOpen = timestamp;
            sequence.Update();

            Helpers.UpdateSequenceHeats(_db, sequence.SequenceId);


            return new ActionResponse() { Success = true };

        }

        /// <summary>
        /// Records or clears a deskull. A null timestamp clears DeskullTime and deletes the
        /// sequence's Deskull task. A value ensures a Turnaround TGI and a Deskull task exist, then
        /// upserts the Deskull metric. It then gives the tundish's next waiting sequence its TGI,
        /// or creates an anonymous sequence if none is waiting.
        /// </summary>
        public ActionResponse UpdateDeskull(int sequenceId, DateTime? timestamp, int? deskullType, string source)
        {
            var sequence = Sequence.SelectOne(_db, sequenceId);
            if (sequence == null) return new ActionResponse() { Success = false, Result = $"Sequence {sequenceId} does not exist" };
            // Saved before any check below, so the new DeskullTime stays even when a later step
            // returns a failure.
            sequence.DeskullTime = timestamp;
            sequence.Update();

            if (timestamp == null)
            {
                //This case deletes the Deskull task on this tundish for the sequenceId provided

                int rootId = sequence.TundishId;
                // The nested subqueries go from the SourceEvent for this tundish and sequence, to
                // its TGI, to that TGI's task with the Deskull component type. Each "=" subquery
                // expects a single row.
                string where = $@"TaskGroupInstanceId = (" +
                                $@"SELECT TaskGroupInstanceId from REF.TaskGroupInstance tgi" +
                                $@" where tgi.SourceEventId = (SELECT se.SourceEventId from REF.SourceEvent se where se.RootId = {rootId} and se.Identifier = {sequenceId}))" +
                                $@" AND ComponentTypeId = (SELECT ComponentTypeId FROM REF.ComponentType where ComponentTypeName='Deskull')";

                // Only the first match is deleted per call.
                var taskToDelete = Task.SelectMany(_db, where).FirstOrDefault();   //There migh be more than one tasks available for this sequenceId, because in the past bug, Jmill sprayings were created per heat instead of per sequence
            
                // Reports a failure when no task is found, although DeskullTime has already been
                // cleared.
                if(taskToDelete == null)
                { 
                    //if null task was not found, there is no more tasks to delete
                    return new ActionResponse() { Success = false, Result = $"Task does not exist" };
                }

                var response = _taskDAL.DeleteTask(taskToDelete.TaskId, source);
                return response;
            }



            var componentType = ComponentType.SelectMany(_db, $"ComponentTypeName='Deskull'").FirstOrDefault();
            if (componentType == null) return new ActionResponse() { Success = false, Result = $"Deskull ComponentType does not exist" };


            var taskGroup = TaskGroup.SelectMany(_db, $"TaskGroupName='Tundish Turnaround'").FirstOrDefault();
            // As in CreateAnonymousSequence, a missing task group returns Success true with a
            // message. By this point the deskull time is already saved.
            if (taskGroup == null) return new ActionResponse() { Success = true, Result = $"Tundish Turnaround TaskGroup does not exist" };

            var tundish = Root.SelectMany(_db, $"RootId={sequence.TundishId}").FirstOrDefault();
            // A tundish with no LocationId is treated the same as a missing one.
            if (tundish == null || tundish.LocationId == null)
            {
                _log.LogInformation("RootId {RootId} does not exist. Sequence {SequenceName} can not create TGI  ", sequence.TundishId, sequence.SequenceName);
                return new ActionResponse() { Success = false, Result = $"Root {sequence.TundishId} does not exist" };
            }


            var tgiResult = _tgiDAL.CreateTgiOrFirstForSequence(sequence, tundish, taskGroup, timestamp.Value);
            // A result of 0 means no TGI was created or found.
            if (tgiResult.result == 0) return new ActionResponse() { Success = false, Result = "Failed to create TGI" };

            var tgiId = (int)tgiResult.result;

            var jmillSprayedTaskId = 0;
            
            // Reuses an existing Deskull task on this TGI and tundish, so repeated calls update
            // one task instead of adding more.
            Task jmillSprayedTask = Task.SelectMany(_db, $"TaskGroupInstanceId = {tgiId} AND ComponentTypeId = {componentType.ComponentTypeId} AND RootId = {tundish.RootId}").FirstOrDefault();
            
            if (jmillSprayedTask == null)
            {
                var createTaskResponse = _taskDAL.CreateTask(new CreateTaskModel
                {
                    tgiId = tgiId,
                    componentTypeId = componentType.ComponentTypeId,
                    rootId = tundish.RootId
                }, "Sequence Deskull");

                if (!createTaskResponse.Success) return new ActionResponse { Success = false, Result = $"Could not create Deskull Task" };
                jmillSprayedTaskId = (int)createTaskResponse.Result;
            }
            else
            {
                jmillSprayedTaskId = jmillSprayedTask.TaskId;
            }

            // With no deskullType the metric is set to TaskMetricValueEnum.Deskulled. This
            // response is what the method returns when a waiting sequence exists.
            var taskMetricForSpraying = _taskDAL.UpsertTaskMetric(jmillSprayedTaskId, (int)TaskMetricTypeEnum.Deskull, deskullType ?? (int?)TaskMetricValueEnum.Deskulled, "Sequence Deskull");

            // If the next sequence on the same tundish has not
            // yet experienced a close, then the deskull must be on the prior sequence.

            var whereText = $"TundishId = {sequence.TundishId} AND SequenceId > {sequence.SequenceId} AND (StopperRodOpen is null OR StopperRodOpen > '{sequence.StopperRodClose?.ToString("s")}')";
            // Picks the lowest-id later sequence on the same tundish that has not opened, or that
            // opened after this sequence closed.
            var waitingSequence = Sequence.SelectMany(_db, whereText, $"SequenceId ASC", 1).FirstOrDefault();

            // With no waiting sequence, a new anonymous sequence at the deskull time becomes the
            // tundish's next one. Its response, holding the new id, is returned instead of the
            // metric result.
            if (waitingSequence == null)
            {
                // There must be no associated sequences in the Tundish Car / waiting with heats queued
               var newSequenceResponse = CreateAnonymousSequence(sequence.TundishId, timestamp.Value, source);
                // The metric cache for root type 3 is refreshed on both branches, after the
                // sequence linking.
                _db.Execute($"EXEC REF.UpdateMetricCache @RootTypeId = 3");
                return newSequenceResponse;
            }

            // The waiting sequence gets its Turnaround TGI at the deskull time. This call's
            // response is not returned.
            var addSequenceToTundishResponse = _tgiDAL.CreateTgiOrFirstForSequence(waitingSequence, tundish, taskGroup, timestamp.Value);
            _db.Execute($"EXEC REF.UpdateMetricCache @RootTypeId = 3");
            return taskMetricForSpraying;

        }

        /// <summary>
        /// Same pattern as UpdateStopperRodOpen, for the close time.
        /// </summary>
        public ActionResponse UpdateStopperRodClose(int sequenceId, DateTime? timestamp, string Source)
        {
            var sequence = Sequence.SelectOne(_db, sequenceId);
            if (sequence == null) return new ActionResponse() { Success = false, Result = $"Sequence {sequenceId} does not exist" };
            sequence.StopperRodClose = timestamp;
            sequence.Update();

            Helpers.UpdateSequenceHeats(_db, sequence.SequenceId);
            
            return new ActionResponse() { Success = true };

        }

        /// <summary>
        /// Moves a sequence's data onto the target tundish's current sequence. If the tundish is
        /// unchanged, it succeeds without doing anything. The target must be active and have a
        /// latest SourceEvent that points to a sequence on that tundish. That sequence must have
        /// neither open nor close time. The stored procedure moves the data, and the Sequence row
        /// passed in is not edited here.
        /// </summary>
        public ActionResponse UpdateTundish(int sequenceId, int rootId, string source)
        {
            var sequence = Sequence.SelectOne(_db, sequenceId);
            if (sequence == null) return new ActionResponse() { Success = false, Result = $"sequence {sequenceId} Not found" };

            var rootTundish = Root.SelectMany(_db, $"RootId = {rootId} and IsActive = 1").FirstOrDefault();
            if (rootTundish == null) return new ActionResponse() { Success = false, Result = $"Root {rootId} Not found" };

            var currentRootId = sequence.TundishId;

            if (currentRootId != rootId)
            {
                // The target tundish's newest source event identifies its current sequence.
                // An error is returned if the tundish has no source event, or if that sequence is
                // not on the tundish.
                var sequenceSourceEvent = SourceEvent.SelectMany(_db, $"RootId = {rootId}", "Timestamp DESC").FirstOrDefault();
                if (sequenceSourceEvent == null) return new ActionResponse() { Success = false, Result = $"SourceEvent for Root {rootId} Not found" };
                var targetTundishSequence = Sequence.SelectMany(_db, $"SequenceId = {sequenceSourceEvent.Identifier} and TundishId = {rootId}").FirstOrDefault();
                if (targetTundishSequence == null) return new ActionResponse() { Success = false, Result = $"Sequence for Root {rootId} Not found" };

                // Validate that the Tundish to be moved to does not have sequence being casted
                if (targetTundishSequence.StopperRodOpen != null || targetTundishSequence.StopperRodClose != null)
                {
                    return new ActionResponse()
                    {
                        Success = false,
                        Result =
                            $"Tundish {rootTundish.RootName} is not prepared to receive " +
                            $"Sequence {targetTundishSequence.SequenceName} because it is CASTING/Ready For DESKULL/Waiting for new BUILD.\n" +
                            $"If you still need to reassign this sequence to new tundish, you can: 1) Create a new sequence in target tundish." +
                            $" 2) Apply at least one task to that sequence. 3) Retry this operation. "
                    };
                }

                // The data moves from the given sequence into the target tundish's current
                // sequence.
                var moveResult = _db.Execute($"REF.MoveSequenceData @SourceSequenceId = {sequence.SequenceId}, @DestinationSequenceId = {targetTundishSequence.SequenceId}");

                // Refreshes the destination's source event, then logs the reassignment as a root
                // event and in the application log.
                Helpers.UpdateSourceEventForTundish(_db, targetTundishSequence.SequenceId);
                Helpers.LogRootEvent(_db, rootTundish, RootEventTypeEnum.AssignHeat, $" sequence {sequence.SequenceName} assigned to tundish {rootTundish.RootName} by {source} ", "");
                _log.LogInformation($" sequence {sequence.SequenceName} assigned to tundish {rootTundish.RootName} by {source} ");
            }

            return new ActionResponse() { Success = true, Result = null };
        }

       
        /// <summary>
        /// Checks only that the location exists, not its type, unlike the tundish-car check in
        /// XmlStopperRodOpen.
        /// </summary>
        public ActionResponse UpdateTundishCar(int sequenceId, int locationId, string source)
        {
            var sequence = Sequence.SelectOne(_db, sequenceId);
            if (sequence == null) return new ActionResponse() { Success = false, Result = $"Sequence {sequenceId} does not exist" };

            var location = Location.SelectOne(_db, locationId);
            if (location == null) return new ActionResponse() { Success = false, Result = $"Location {locationId} does not exist" };

            sequence.TundishCar = locationId;
            sequence.Update();

            return new ActionResponse() { Success = true };
        }

        /// <summary>
        /// Same pattern as the other single-field setters: load the row, fail if it is missing,
        /// assign the field, Update.
        /// </summary>
        public ActionResponse UpdateSkullWeight(int sequenceId, decimal skullWeight, string source)
        {
            var sequence = Sequence.SelectOne(_db, sequenceId);
            if (sequence == null) return new ActionResponse() { Success = false, Result = $"Sequence {sequenceId} does not exist" };

            sequence.SkullWeight = skullWeight;
            sequence.Update();

            return new ActionResponse() { Success = true };
        }

        public ActionResponse UpdateSlagDepth(int sequenceId, decimal slagDepth, string source)
        {
            var sequence = Sequence.SelectOne(_db, sequenceId);
            if (sequence == null) return new ActionResponse() { Success = false, Result = $"Sequence {sequenceId} does not exist" };

            sequence.SlagDepth = slagDepth;
            sequence.Update();

            return new ActionResponse() { Success = true };
        }

        public ActionResponse UpdateMandrelUsed(int sequenceId, int mandrelUsed, string source)
        {
            var sequence = Sequence.SelectOne(_db, sequenceId);
            if (sequence == null) return new ActionResponse() { Success = false, Result = $"Sequence {sequenceId} does not exist" };

            sequence.MandrelUsed = mandrelUsed;
            sequence.Update();

            return new ActionResponse() { Success = true };
        }

        /// <summary>
        /// Removes a sequence's SourceEvent for one tundish. It moves that event's TGIs to the
        /// tundish's previous event, clears dress cache rows that reference it, and deletes it. It
        /// then recomputes tundish metrics from the earliest affected time.
        /// </summary>
        private ActionResponse RemoveSourceEventForTundish(int? rootId, int sequenceId)
        {
            var sequenceById = Sequence.SelectOne(_db, sequenceId);
            if (sequenceById == null) return new ActionResponse() { Success = false, Result = $"sequence with sequenceId {sequenceId} not found. Couldn't remove Source Event" };

            var sequenceSE = SourceEvent.SelectMany(_db, $"Identifier = {sequenceById.SequenceId} and RootId = {rootId}").FirstOrDefault();

            if (sequenceSE != null)
            {
                // Starts at the current time and is lowered to the previous event's timestamp. If
                // no TGI is moved, metrics are recomputed from now.
                DateTime needResetDate = DateTime.Now;
                var tgis = TaskGroupInstance.SelectMany(_db, $@"SourceEventId={sequenceSE.SourceEventId}");

                if (tgis != null)
                {
                    foreach (var tgi in tgis)
                    {
                        // The previous event is the tundish's latest one strictly earlier than the
                        // removed event. The query is the same each time round, so every TGI moves
                        // to that one event.
                        var previousSequenceTgi = SourceEvent.SelectMany(_db, $@"RootId = {rootId} and [Timestamp]<'{sequenceSE.Timestamp}'", "Timestamp desc").FirstOrDefault();
                        tgi.SourceEventId = previousSequenceTgi.SourceEventId;
                        tgi.Update();

                        if (previousSequenceTgi.Timestamp < needResetDate)
                        {
                            needResetDate = previousSequenceTgi.Timestamp;
                        }
                    }

                }
                // Dress cache rows that name the event as their source or as their install event
                // are both deleted before the event itself.
                DressCache.Delete(_db, $@"SourceEventId={sequenceSE.SourceEventId}");
                DressCache.Delete(_db, $@"InstallSourceEventId={sequenceSE.SourceEventId}");
                sequenceSE.Delete();
                sequenceSE.Update();
                Helpers.UpdateTundishMetrics(_db, rootId, needResetDate);
            }


            return new ActionResponse() { Success = true, Result = null };

        }

        /// <summary>
        /// Same load, assign, Update pattern, for the caster code.
        /// </summary>
        public ActionResponse UpdateCaster(int sequenceId, int casterCode, string Source)
        {
            var sequence = Sequence.SelectOne(_db, sequenceId);
            if (sequence == null) return new ActionResponse() { Success = false, Result = $"Sequence {sequenceId} does not exist" };

            sequence.CasterCode = casterCode;
            sequence.Update();

            return new ActionResponse() { Success = true };

        }

        //Method used to extract the heats casted in a sequence. This information is used to create the Heat Log Csv that is sent to the ERP
        public ActionResponse GetHeatsCastedInSequence(int sequenceId)
        {
            // Returns an empty list with Success true in several cases: the sequence has not
            // opened, its first or last heat id is missing, a heat row is missing, or a needed
            // ladle time is missing. Note that firstHeatCloseTime holds the first heat's
            // LadleOpenTime, and lastHeatOpenTime holds the last heat's LadleCloseTime.
            var sequence = Sequence.SelectOne(_db, sequenceId);
            if (sequence == null) return new ActionResponse() { Success = false, Result = $"Sequence {sequenceId} does not exist" };
            if (sequence.StopperRodOpen == null) return new ActionResponse() { Success = true, Result = new List<Heat>() };
            if (sequence.FirstHeatId == null || sequence.LastHeatId == null) return new ActionResponse() { Success = true, Result = new List<Heat>() };

            var FirstHeat = Heat.SelectMany(_db, $"HeatId = {sequence.FirstHeatId}").FirstOrDefault();
            var LastHeat = Heat.SelectMany(_db, $"HeatId = {sequence.LastHeatId}").FirstOrDefault();
            if (FirstHeat == null || LastHeat == null) return new ActionResponse() { Success = true, Result = new List<Heat>() };

            string firstHeatCloseTime = FirstHeat.LadleOpenTime == null ? null : FirstHeat.LadleOpenTime.Value.ToString("yyyy-MM-dd HH:mm:ss"); ;
            string lastHeatOpenTime = LastHeat.LadleCloseTime == null ? null : LastHeat.LadleCloseTime.Value.ToString("yyyy-MM-dd HH:mm:ss"); ;
            if (firstHeatCloseTime == null || lastHeatOpenTime == null) return new ActionResponse() { Success = true, Result = new List<Heat>() };

            //Extract all heats casted between Ladle Open of heatOpenTime and LadleClose of heatCloseTime using caster Code as filter

            var heats = Heat.SelectMany(_db,
              $"LadleOpenTime >= '{firstHeatCloseTime}' " +
                $" AND LadleCloseTime <= '{lastHeatOpenTime}'" +
                $" AND CasterCode = {sequence.CasterCode}", "LadleOpenTime ASC");


            return new ActionResponse() { Success = true, Result = heats };
        }
        //Method used by Controller BuildLog/UpdateTask 
        public ActionResponse UpdateTaskByParams(int sequenceId, int componentTypeId, int? taskGroupInstanceId, UpdateTaskFromBuildLog model, String source)
        {

            // Uses the given TGI if it exists. Otherwise it creates or reuses a Turnaround TGI at
            // the model's PerformTime, or at the current time when none is given. It then passes
            // the update to the task service.
            var sequence = Sequence.SelectMany(_db, $"SequenceId = {sequenceId}").FirstOrDefault();
            if (sequence == null) return new ActionResponse { Success = false, Result = $"Sequence {sequenceId} does not exist" };

            var tundish = Root.SelectMany(_db, $"RootId = {sequence.TundishId}").FirstOrDefault();
            if (tundish == null) return new ActionResponse { Success = false, Result = $"Root {sequence.TundishId} does not exist" };

            int tgiId;
            if ((taskGroupInstanceId == null) || (TaskGroupInstance.SelectMany(_db, $"TaskGroupInstanceId = {taskGroupInstanceId}").FirstOrDefault() == null ))
            {
                // First() is used here, so a missing Tundish Turnaround group throws an exception
                // instead of returning a response.
                var taskGroup = TaskGroup.SelectMany(_db, $"TaskGroupName = 'Tundish Turnaround'").First();
                var response = _tgiDAL.CreateTgiOrFirstForSequence(sequence, tundish, taskGroup, model.PerformTime ?? DateTime.Now);
                tgiId = (int)response.result;
            }
            else
            {
                tgiId = (int) taskGroupInstanceId;
            }


            //Locate the responsible TGI and issue change command
           var response2 = _taskDAL.UpdateTaskByParams(tgiId, componentTypeId, model, source);

            return response2;

        }

        /// <summary>
        /// Deletes a sequence together with its tundish SourceEvent and that event's TGIs. If there
        /// is no SourceEvent, nothing is deleted.
        /// </summary>
        public ActionResponse DeleteSequence(int sequenceId, string source)
        {
            // REF-2049: Return error if sequence does not exist
            var sequence = Sequence.SelectOne(_db, sequenceId);

            if (sequence == null)
            {
                return new ActionResponse() { Success = false, Result = $"Sequence {sequenceId} does not exist" };
            }

            var sourceEvent = SourceEvent.SelectMany(_db, $"RootId = {sequence.TundishId} AND Identifier = {sequenceId}").FirstOrDefault();

            if (sourceEvent == null)
            {
                return new ActionResponse() { Success = false, Result = $"SourceEvent for Sequence {sequenceId} does not exist" };
            }

            // TGIs and their tasks go first, then the sequence, then the source event.
            var deleteResult = _tgiDAL.DeleteEntireTgi(sourceEvent.SourceEventId, source, _taskDAL);

            //Delete sequence afterwards
            var deleted = sequence.Delete();
            var deleted2 = sourceEvent.Delete();

            // Success reflects only the Delete result of the sequence row.
            return new ActionResponse() { Success = deleted, Result = deleted ? "Sequence deleted" : "Sequence not deleted" };

        }

        public ActionResponse UpdateSequenceName(int sequenceId, string sequenceName)
        {
            // Names must be unique across all sequences, and this check runs before the sequence
            // is loaded. So renaming a sequence to the name it already has is rejected as a
            // duplicate too.
            var sequenceDuplicated = Sequence.SelectMany(_db, "SequenceName = '" + EscapeSql(sequenceName) + "'").FirstOrDefault();

            if (sequenceDuplicated != null)
            {
                var rootAssociated = Root.SelectOne(_db, sequenceDuplicated.TundishId);
                return new ActionResponse() { Success = false, Result = "Sequence " + sequenceName + " already exists for Tundish " + rootAssociated.RootName  };
            }

            var sequence = Sequence.SelectOne(_db, sequenceId);
            if (sequence == null) return new ActionResponse() { Success = false, Result = $"Sequence {sequenceId} does not exist" };

            sequence.SequenceName = sequenceName;
            sequence.Update();

            return new ActionResponse() { Success = true };
        }

        /// <summary>
        /// Finds the named sequence, sets its last heat (when the heat name matches) and skull
        /// weight, and records the close time. It then rotates tundishes around the named tundish.
        /// Skull weight is assigned even when the value is null. A missing sequence does not stop
        /// the rotation.
        /// </summary>
        public ActionResponse XmlStopperRodClose(string sequenceName, string tundishName, DateTime timestamp, decimal? skullWeight, string lastHeatName, string source)
        {
            var sequence = Sequence.SelectMany(_db, "SequenceName='" + EscapeSql(sequenceName) + "'").FirstOrDefault();
            ActionResponse sequenceResponse;
            var lastHeat = Heat.SelectMany(_db, "HeatName = '" + EscapeSql(lastHeatName) + "'").FirstOrDefault();
            if (sequence != null)
            {
                if (lastHeat != null) sequence.LastHeatId = lastHeat.HeatId;
                sequence.SkullWeight = skullWeight;
                sequence.Update();
                sequenceResponse = UpdateStopperRodClose(sequence.SequenceId, timestamp, source);
            }
            else
            {
                sequenceResponse = new ActionResponse() { Success = false, Result = "Sequence " + sequenceName + $" was not found." };
            }

            var tundish = Root.SelectMany(_db, $"RootName = '{EscapeSql(tundishName)}' and RootTypeId = {((int)RootTypeEnum.Tundish)}").FirstOrDefault();
            // If the sequence was found but the tundish was not, the close is still recorded and
            // its result is returned without rotation.
            if (tundish == null && sequence != null) return sequenceResponse;
            if (tundish == null) return new ActionResponse() { Success = false, Result = $"Tundish " + tundishName + " not found. Could not create Sequence" };
            // Rotation runs after the close time is saved. Its response is dropped, so the result
            // reflects the sequence step.
            _tundishDal.RotateTundishesAfterStopperRodClose(tundish.RootId, source);
            return sequenceResponse;
        }

        /// <summary>
        /// Finds the sequence by name, or else the tundish's newest unnamed sequence, or else
        /// creates an anonymous one. It then stamps name, caster, tundish, tundish car and first
        /// heat, and records the open time through UpdateStopperRodOpen.
        /// </summary>
        public ActionResponse XmlStopperRodOpen(string tundishName, string casterName, string firstHeatName, string sequenceName, string tundishCarName, DateTime timestamp)
        {
            var tundish = Root.SelectMany(_db, $"RootName = '{EscapeSql(tundishName)}' and RootTypeId = {((int)RootTypeEnum.Tundish)}").FirstOrDefault();
            if (tundish == null) return new ActionResponse() { Success = false, Result = $"Tundish  " + tundishName + " does not exist. Can't locate sequence" };

            // Tundish should only receive one FCS.
            // Find by sequenceName, because apply sequence may of moved messages to existing sequence
            // If no sequence match, find last sequence for Tundish

            // Find sequence for current Tundish that matches the sequence name
            // Or, find last sequence for current Tundish
            

            var whereText = $"SequenceName = '{EscapeSql(sequenceName)}' OR (" +
                    $"SequenceName IS NULL AND TundishId = {tundish.RootId} AND SequenceId >= (SELECT MAX(SequenceId) FROM Sequence WHERE TundishId = {tundish.RootId})" +
                $")";
            // Matches the name on any tundish, or an unnamed row whose id is this tundish's
            // highest. Example: the tundish's highest id is 57; if 57 is unnamed it matches, but
            // if it is named, only a name match counts. With several matches, the first row
            // returned is used.
            var sequence = Sequence.SelectMany(_db, whereText).FirstOrDefault();

            if (sequence == null)
            {
                // Make an anonymous
                var newSequenceResponse = CreateAnonymousSequence(tundish.RootId, timestamp.AddMinutes(-315), "api");
                // Only an int Result counts as a created sequence. A message string, such as the
                // missing task group case, leads to the failure below.
                if (newSequenceResponse.Success && newSequenceResponse.Result is int newSequenceId)
                {
                    sequence = Sequence.SelectOne(_db, newSequenceId);
                } else
                {
                    return new ActionResponse() { Success = false, Result = "Anonymous Sequence waiting for open for Tundish " + tundishName + " was not found." };

                }

            }

            Location tundishCar = null;
            if (tundishCarName != null)
            {
                // The location is found by the name "Tundish Car " plus the given name, and must
                // be of the TundishCar type.
                tundishCar = Location.SelectMany(_db, "LocationName = 'Tundish Car " + EscapeSql(tundishCarName) + "' ").FirstOrDefault();
                if (tundishCar == null || tundishCar.LocationTypeId != ((int)LocationTypeEnum.TundishCar))
                {
                    return new ActionResponse() { Success = false, Result = "Location " + tundishCarName + " is not a tundish car" };
                }
                
                // The tundish is moved onto the named car only when it is somewhere else. The
                // sequence is then tagged with that car.
                if (tundishCar.LocationId != tundish.LocationId)
                {
                    //Move Tundish to a Tundish Car if they are on the floor
                    _tundishDal.ChangeTundishLocation(tundish.RootId, tundishCar.LocationId, "xml");
                    _log.LogInformation("Tundish {TundishRootName} Moved by Sequence {SequenceName} open", tundish.RootName, sequenceName);
                }
            }
            else if (tundish.LocationId != null)
            {
                // Tundish started any sequence already on the floor so we tag all subsequent sequences with Tundish car they are on
                tundishCar = Location.SelectOne(_db, (int)tundish.LocationId);
            }

            var firstHeat = Heat.SelectMany(_db, "HeatName = '" + EscapeSql(firstHeatName) + "'").FirstOrDefault();
            if (firstHeat != null)
            {
                sequence.FirstHeatId = firstHeat.HeatId;
            }

            // The given name is written even when the sequence was matched as the tundish's
            // unnamed latest one.
            sequence.SequenceName = sequenceName;
            // "CAS1" gives code 1. Any other value, including null, gives 2.
            sequence.CasterCode = casterName == "CAS1" ? 1 : 2;
            sequence.TundishId = tundish.RootId;
            if (tundishCar != null) sequence.TundishCar = tundishCar.LocationId;

            // These fields are saved first because UpdateStopperRodOpen reloads the row from the
            // database before setting the open time.
            var updated = sequence.Update();
            _log.LogInformation($@"Sequence " + sequenceName + " opened");
            return UpdateStopperRodOpen(sequence.SequenceId, timestamp, "xml");

        }





    }
}
