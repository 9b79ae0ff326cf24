using CommonLibrary.Database;
using WELSAVAN.Core.API.Models;
using MES.Framework.API.REF.FormModels;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using bravilor;
using SYTENEX.REF.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace SYTENEX.REF.Services
{
    /// <summary>
    /// Holds a single database connection for its whole life. Any method not handed another
    /// Database works on that connection, so a transaction begun by one action also covers nested
    /// calls such as ChangeTundishLocation or GetOpenRefurbishment that fall back to it. Dispose
    /// closes the connection, so an instance cannot be used after disposal.
    /// </summary>
    public class TundishDAL
        : IDisposable
    {
        // Unused reason ("Sent to Vendor") for a build created before the tundish went to the vendor
        // and never cast.
        private const int SentToVendorUnusedReasonId = 3;

        /// <summary>
        /// The connection every query and transaction in this class runs on unless a caller passes
        /// its own; BeginTransaction, CommitTransaction and RollbackTransaction all act on it.
        /// </summary>
        readonly CommonLibrary.Database.Database _db;
        /// <summary>
        /// Read only in the constructor, to get the "REF" connection string.
        /// </summary>
        readonly IConfiguration _cfg;
        /// <summary>
        /// Receives the exception logs from the catch blocks and the informational move and bump
        /// messages.
        /// </summary>
        private readonly ILogger<TundishDAL> _log;
        /// <summary>
        /// Used only when a lining install creates or finds the task group instance of its
        /// sequence.
        /// </summary>
        private readonly TaskGroupInstanceDAL _tgiDAL;

        #region PLRefurbishment (Permanent Lining Refurbishment)

        /// <summary>
        /// Returns the current (most recent open or closed) refurbishment entry for a tundish.
        /// Open entries come first, then the most recently required one.
        /// </summary>
        public PLRefurbishment GetCurrentRefurbishment(int tundishId, CommonLibrary.Database.Database database = null)
        {
            // Lets a caller inside a transaction pass the connection it is using; with no argument
            // the class connection is used.
            var db = database ?? _db;
            // Open rows (no installed lining) sort as 0 and come first, closed rows as 1. Within
            // each group the newest required date wins, and the highest id breaks ties. Example:
            // an open request required a month ago is returned ahead of a closed one required
            // yesterday.
            const string orderBy = "CASE WHEN LiningInstalledDate IS NULL THEN 0 ELSE 1 END, " +
                                   "RefurbishRequiredDate desc, PLRefurbishmentId desc";
            // Limited to one row; FirstOrDefault gives null when the tundish has no refurbishment
            // rows at all.
            return PLRefurbishment.SelectMany(db, $"TundishId = {tundishId}", orderBy, 1).FirstOrDefault();
        }

        /// <summary>
        /// Returns the tundish's open refurbishment request: a request with no installed lining yet.
        /// Both "requested but still in service" and "at the vendor" count as open; only the latter
        /// has a departure date. The tundish's state decides which one it is.
        /// </summary>
        public PLRefurbishment GetOpenRefurbishment(int tundishId, CommonLibrary.Database.Database database = null)
        {
            // Uses the given connection so a caller inside a transaction sees its own uncommitted
            // changes.
            var db = database ?? _db;
            // An open row is one whose LiningInstalledDate is still null. If more than one exists,
            // the highest id wins; null comes back when none is open. Closing a row means setting
            // LiningInstalledDate, which CreateAnonymousSequenceAfterRelining does on install.
            return PLRefurbishment.SelectMany(
                db,
                $"TundishId = {tundishId} AND LiningInstalledDate IS NULL",
                "PLRefurbishmentId desc",
                1).FirstOrDefault();
        }

        // Every operation that reads the refurbishment state and then changes it gets the same
        // workflow lock: SQL Server's application lock, taken in the same transaction and held until
        // commit or rollback. Without it, two users can undo/record/receive on the same tundish at
        // once and end up with an orphan refurbishment row, or change the lining in the same second
        // as the undo, letting the undo delete an open cycle that already contains work.
        private bool AcquireTundishWorkflowLock()
        {
            // sys.sp_getapplock with LockOwner 'Transaction' works only inside an open
            // transaction, so every caller begins one first. The resource name is a fixed string,
            // so the lock serialises workflow actions across all tundishes, not per tundish. A
            // second caller waits up to 10000 ms before the request fails.
            var lockTable = _db.ExecuteSelect(
                "DECLARE @result int; " +
                "EXEC @result = sys.sp_getapplock @Resource = 'REF.TundishWorkflow', " +
                "@LockMode = 'Exclusive', " +
                "@LockOwner = 'Transaction', " +
                "@LockTimeout = 10000; " +
                "SELECT @result AS Result;");
            // sp_getapplock returns 0 or 1 when the lock is granted and a negative value on
            // timeout, cancellation, deadlock or error, so any result of 0 or more counts as
            // acquired. A missing result row also counts as failure.
            return lockTable.Rows.Count == 1 &&
                   (lockTable.Rows[0].GetInt("Result") >= 0);
        }

        // Roll back the open transaction and answer with the same shape every other action uses.
        private ActionResponse RollbackTundishFailure(string result)
        {
            // Rolling back also releases the transaction-owned application lock, so a refused
            // action does not block the next one.
            RollbackTundishTransaction();
            return new ActionResponse { Success = false, Result = result };
        }

        /// <summary>
        /// Undo the refurbishment request of a tundish "At Vendor" (state 301) that has not departed.
        /// Deletes the refurbishment request and puts the tundish back "In Service" on a free
        /// build stand, all in one transaction.
        /// </summary>
        public ActionResponse UndoRefurbishmentRequest(
            int rootId,
            int? locationId,
            int? workerId,
            string source)
        {

            // Tells the catch block whether a rollback is owed. It is set to false again right
            // after commit, so an exception thrown after commit does not try to roll back a
            // finished transaction.
            var transactionStarted = false;
            try
            {
                // Nothing was started yet, so this failure returns directly instead of going
                // through the rollback helper.
                if (!_db.BeginTransaction())
                    return new ActionResponse { Success = false, Result = "Could not start the transaction" };
                transactionStarted = true;

                // Taken before the root is read, so the state and departure checks below see the
                // result of any concurrent workflow action that committed first.
                if (!AcquireTundishWorkflowLock())
                    return RollbackTundishFailure("Could not lock the tundish workflow; please try again");

                // Read inside the lock and the transaction; the earlier snapshot the caller may
                // hold is not trusted.
                var root = Root.SelectOne(_db, rootId);
                if (root == null)
                    return RollbackTundishFailure($"Tundish {rootId} not found");
                // Only a tundish in 'OOS - At Vendor' can have its request undone; any other state
                // is refused with the current state id in the message.
                if (root.RootStateId != (int)TundishRootStateEnum.OOSAtVendor)
                    return RollbackTundishFailure(
                        $"Tundish {rootId} is not in 'OOS - At Vendor' ({(int)TundishRootStateEnum.OOSAtVendor}); current state {root.RootStateId}");

                // May be null: a tundish can be in the vendor state with no open request, and that
                // case is still allowed and only has its state and location repaired.
                var refurbishment = GetOpenRefurbishment(rootId);
                // The null-conditional lets a missing request through. A request whose
                // DepartureDate is set means the tundish has physically left, so the undo is
                // refused.
                if (refurbishment?.DepartureDate != null)
                    return RollbackTundishFailure(
                        $"Tundish {rootId} already departed to the vendor on " +
                        $"{refurbishment.DepartureDate:g}; the refurbishment request can no longer be undone");

                // The tundish goes back In Service only on a free build stand
                if (!locationId.HasValue || !Helpers.IsAvailableBuildStand(_db, locationId.Value))
                    return RollbackTundishFailure("A free build stand is required to put the tundish back In Service");

                // The worker is optional here; the event text falls back to the source string when
                // no worker is given or the id is not found.
                var workerName = workerId.HasValue
                    ? Worker.SelectOne(_db, workerId.Value)?.WorkerName
                    : null;

                // Both branches log a TundishReset event; only the second has a request to delete.
                if (refurbishment == null)
                {
                    // No refurbishment request was ever recorded: only the state and the location
                    // need fixing
                    Helpers.LogRootEvent(_db, root, RootEventTypeEnum.TundishReset,
                        $"Tundish {root.RootName} put back In Service from 'OOS - At Vendor' by {workerName ?? source}. " +
                        $"No open refurbishment request was found to cancel");
                }
                else
                {
                    // Resolved before the delete so the event can still name who required the
                    // refurbishment.
                    var requestedBy = refurbishment.RefurbishRequiredByWorkerId.HasValue
                       ? Worker.SelectOne(_db, refurbishment.RefurbishRequiredByWorkerId.Value)?.WorkerName
                       : null;

                    // Logged before the delete, while the row still exists, so the event keeps the
                    // request id, required date and comments. The request comments go into the
                    // event's comment field.
                    Helpers.LogRootEvent(_db, root, RootEventTypeEnum.TundishReset,
                        $"Refurbishment request canceled for Tundish {root.RootName} by {workerName ?? source}. " +
                        $"Deleted request #{refurbishment.PLRefurbishmentId} " +
                        $"(required on {refurbishment.RefurbishRequiredDate:g} by {requestedBy ?? "unknown worker"})",
                        refurbishment.Comments ?? "");

                    // Nothing was ever done on the request: it is deleted, not stamped with dates
                    if (!refurbishment.Delete(_db))
                        throw new InvalidOperationException("Failed to delete the refurbishment request");
                }

                // Set on the already-loaded root after the request is gone; the update below
                // writes it within the same transaction.
                root.RootStateId = (int)TundishRootStateEnum.InService;
                // A failed update throws rather than returning, so the catch block rolls back the
                // deleted request together with everything else.
                if (!root.Update(_db))
                    throw new InvalidOperationException("Failed to update the tundish state");

                // Same connection, so the move belongs to this transaction. allowBump is false: if
                // the build stand was taken after the availability check, the move fails instead
                // of pushing the other tundish away, and its failure text becomes the exception
                // message that triggers the rollback.
                var locationResult = ChangeTundishLocation(rootId, locationId.Value, source, _db, false);
                if (!locationResult.Success)
                    throw new InvalidOperationException(locationResult.Result?.ToString()
                                                        ?? "Failed to move the tundish");

                // A failed commit throws so the catch can attempt a rollback while
                // transactionStarted is still true.
                if (!_db.CommitTransaction())
                    throw new InvalidOperationException("Failed to commit the transaction");
                transactionStarted = false;

                return new ActionResponse
                {
                    Success = true,
                    Result = $"Refurbishment request canceled. Tundish {rootId} is back In Service"
                };
            }
            catch (Exception ex)
            {
                // Rolls back only a transaction that was begun and not yet committed.
                if (transactionStarted)
                    RollbackTundishTransaction();
                _log.LogError(ex, "Error undoing refurbishment request for Tundish {RootId}", rootId);
                return new ActionResponse
                {
                    Success = false,
                    Result = $"Error undoing the refurbishment request of Tundish {rootId}: {ex.Message}"
                };
            }
        }

        /// <summary>
        /// Put an In Service tundish in maintenance without vendor relining and park it in the
        /// maintenance queue when a location is free.
        /// </summary>
        public ActionResponse PutTundishInMaintenance(
            int rootId,
            int? workerId,
            string comments,
            string source)
        {
            // Unlike the vendor actions, this runs without a transaction or the workflow lock;
            // each step writes on the class connection in turn.
            try
            {
                var root = Root.SelectOne(_db, rootId);
                if (root == null)
                    return new ActionResponse { Success = false, Result = $"Tundish {rootId} not found" };
                // Only an In Service tundish can go to maintenance; the message reports the state
                // it is in.
                if (root.RootStateId != (int)TundishRootStateEnum.InService)
                    return new ActionResponse
                    {
                        Success = false,
                        Result = $"Tundish {rootId} is not 'In Service' " +
                                 $"({(int)TundishRootStateEnum.InService}); current state {root.RootStateId}"
                    };
                // A worker is required here, whereas the undo action accepts a missing worker.
                if (!workerId.HasValue)
                    return new ActionResponse { Success = false, Result = "A worker is required to put the tundish in maintenance" };

                var workerName = Worker.SelectOne(_db, workerId.Value)?.WorkerName;

                // Changed before the event is logged and before the move, so the event is written
                // with the root already in the maintenance state.
                root.RootStateId = (int)TundishRootStateEnum.Maintenance;
                root.Update();

                Helpers.LogRootEvent(_db, root, RootEventTypeEnum.TundishToMaintenance,
                    "Tundish " + root.RootName + " put in maintenance (no vendor refurbishment) by " + (workerName ?? source),
                    comments ?? "");

                // Returns null when the returned-from-vendor maintenance queue has no free
                // location; the tundish then keeps its current location.
                var location = Helpers.GetAvailableTundishLocationInReturnedQueue(_db);
                if (location != null)
                {
                    // allowBump true: if the chosen location is occupied by an active tundish,
                    // that tundish is moved to the next free tundish location first.
                    ChangeTundishLocation(rootId, location.LocationId, source, allowBump: true);
                }
                else
                {
                    // A second event records that the state changed but the tundish was not moved,
                    // so the log explains why it is still in its old place.
                    Helpers.LogRootEvent(_db, root, RootEventTypeEnum.TundishToMaintenance,
                        "Tundish " + root.RootName + " is in maintenance but the maintenance queue is full: it was not relocated");
                }

                // Success is reported whether or not a maintenance location was found.
                return new ActionResponse { Success = true, Result = $"Tundish {rootId} was put in maintenance" };
            }
            catch (Exception ex)
            {
                _log.LogError(ex, "Error putting Tundish {RootId} in maintenance", rootId);
                return new ActionResponse { Success = false, Result = $"Error putting Tundish {rootId} in maintenance: {ex.Message}" };
            }
        }

        /// <summary>
        /// Put back into service a tundish that went in maintenance WITHOUT vendor refurbishment.
        /// Unlike UndoRefurbishmentRequest (which checks the refurbishment record), here there is no record:
        /// only the state and the location need fixing.
        /// </summary>
        public ActionResponse ReturnTundishToService(
            int rootId,
            int? locationId,
            int? workerId,
            string source)
        {
            // Like PutTundishInMaintenance, this works without a transaction or the workflow lock.
            try
            {
                var root = Root.SelectOne(_db, rootId);
                if (root == null)
                    return new ActionResponse { Success = false, Result = $"Tundish {rootId} not found" };
                // Only the Maintenance state is accepted; an At Vendor tundish goes through the
                // undo or the lining change instead.
                if (root.RootStateId != (int)TundishRootStateEnum.Maintenance)
                    return new ActionResponse
                    {
                        Success = false,
                        Result = $"Tundish {rootId} is not in 'OOS - Returned - Maintenance' " +
                                 $"({(int)TundishRootStateEnum.Maintenance}); current state {root.RootStateId}"
                    };

                // A tundish that came back from the vendor keeps an open record (waiting for a new
                // lining) and must go through Change Permanent Lining so the new lining is recorded
                var refurbishment = GetOpenRefurbishment(rootId);
                // Checked before the worker and stand checks, so a tundish back from the vendor is
                // always pointed at Change Permanent Lining, whatever else is missing.
                if (refurbishment != null)
                    return new ActionResponse
                    {
                        Success = false,
                        Result = $"Tundish {rootId} returned from the vendor and needs a new permanent lining: " +
                                 $"use 'Change Permanent Lining' to put it back In Service"
                    };
                // Both a worker and a free build stand are required, in that order of checks.
                if (!workerId.HasValue)
                    return new ActionResponse { Success = false, Result = "A worker is required to put the tundish back In Service" };
                // A missing location id and an occupied or unsuitable stand give the same message.
                if (!locationId.HasValue || !Helpers.IsAvailableBuildStand(_db, locationId.Value))
                    return new ActionResponse { Success = false, Result = "A free build stand is required to put the tundish back In Service" };

                var workerName = Worker.SelectOne(_db, workerId.Value)?.WorkerName;

                // The state is written before the move; the move below uses allowBump true, so an
                // occupant of the stand would be moved to another free location.
                root.RootStateId = (int)TundishRootStateEnum.InService;
                root.Update();

                Helpers.LogRootEvent(_db, root, RootEventTypeEnum.TundishBackToService,
                    "Tundish " + root.RootName + " back In Service from maintenance (no permanent lining change) by " + (workerName ?? source));

                // The move's result is not part of the response: the action reports success once
                // the state is written.
                ChangeTundishLocation(rootId, locationId.Value, source, allowBump: true);

                return new ActionResponse { Success = true, Result = $"Tundish {rootId} is back In Service" };
            }
            catch (Exception ex)
            {
                _log.LogError(ex, "Error returning Tundish {RootId} to service", rootId);
                return new ActionResponse { Success = false, Result = $"Error returning Tundish {rootId} to service: {ex.Message}" };
            }
        }

        /// <summary>
        /// Put a tundish Out Of Service (sends it to the vendor for refurbish)
        /// Creates PLRefurbishment entry with RefurbishRequired = DateTime.Now
        /// Updates Root.RootStateId = 301
        /// Moves the tundish to a free OOS location when there is one
        /// </summary>
        public ActionResponse PutTundishOutOfService(
            int rootId,
            int workerId,
            string comments,
            string source,
            string supervisorInstructions = null,
            string operatorComments = null,
            string stateComments = null)
        {
            // Same transaction bookkeeping as the undo action: the flag decides whether the catch
            // block rolls back.
            var transactionStarted = false;
            try
            {
                if (!_db.BeginTransaction())
                    return new ActionResponse { Success = false, Result = "Could not start the transaction" };
                transactionStarted = true;

                // The lock makes the state check and the insert of the request one step against
                // other workflow actions, so two concurrent requests cannot both create a
                // refurbishment row.
                if (!AcquireTundishWorkflowLock())
                    return RollbackTundishFailure("Could not lock the tundish workflow; please try again");

                // Fetch the root
                var root = Root.SelectMany(_db, $"RootId = {rootId}")
                    .FirstOrDefault();

                // Failures before the insert roll back an empty transaction but also release the
                // lock.
                if (root == null)
                    return RollbackTundishFailure($"Tundish {rootId} not found");

                // Checked before the general In Service test only to give a clearer message when
                // the request already exists.
                if (root.RootStateId == (int)TundishRootStateEnum.OOSAtVendor)
                    return RollbackTundishFailure("Tundish is already out of service");

                // Only an In Service tundish can be requested for refurbishment
                if (root.RootStateId != (int)TundishRootStateEnum.InService)
                    return RollbackTundishFailure(
                        $"Only a tundish 'In Service' ({(int)TundishRootStateEnum.InService}) can be sent to the vendor; " +
                        $"Tundish {rootId} is in state {root.RootStateId}");

                // A new open request: LiningInstalledDate stays null, which is what makes
                // GetOpenRefurbishment find it later.
                var refurbishment = new PLRefurbishment(_db);
                refurbishment.TundishId = root.RootId;
                // Stamped with local server time; InsertHistoricRelining converts this value to
                // UTC before comparing it with UTC install dates.
                refurbishment.RefurbishRequiredDate = DateTime.Now;
                refurbishment.RefurbishRequiredByWorkerId = workerId;
                refurbishment.Comments = (comments ?? "") ;
                // Comments longer than the column limit keep their first CommentsMaxLength
                // characters; shorter text is kept as is. The truncated text is also what the
                // event log receives.
                refurbishment.Comments = refurbishment.Comments.Length > PLRefurbishment.CommentsMaxLength
                                            ? refurbishment.Comments.Substring(0, PLRefurbishment.CommentsMaxLength)
                                            : refurbishment.Comments;

                // The insert result supplies the new request id for the event text; a null result
                // prints an empty id.
                var result = refurbishment.Insert();

                // Update Root state
                root.RootStateId = (int)TundishRootStateEnum.OOSAtVendor;

                // Resolved for the event text only; a missing worker row falls back to the source
                // string.
                var workerName = Worker.SelectOne(_db, workerId)?.WorkerName;
                // The event is logged before the root update; a throw later still rolls the event
                // back with the transaction because it runs on the same connection.
                Helpers.LogRootEvent(_db, root, RootEventTypeEnum.RefurbishRequested,
                    $"Refurbishment requested for Tundish {root.RootName} by {workerName ?? source}. " +
                    $"Request #{result?.Identity32}",
                    refurbishment.Comments ?? "");

                // Each of the three root comment fields goes through Helpers.ChangeRootComment
                // with its label, and the returned value is stored back on the root so the single
                // update below saves all of them.
                root.SupervisorInstructions = Helpers.ChangeRootComment(_db, root,
                    root.SupervisorInstructions,
                    supervisorInstructions,
                    "Supervisor Instructions",
                    source);

                root.StateComments = Helpers.ChangeRootComment(_db, root,
                    root.StateComments,
                    stateComments,
                    "State Comments",
                    source);

                root.WorkerComments = Helpers.ChangeRootComment(_db, root,
                    root.WorkerComments,
                    operatorComments,
                    "Worker Comments",
                    source);

                // The 301 state and the three comments are saved together in this one update. A
                // throw before it rolls the request row back with the transaction.
                root.Update();

                // May be null when no out-of-service location is free; the tundish then stays
                // where it is and the request still commits.
                var locationOOS = Helpers.GetAvailableTundishLocationInOOS(_db);
                if (locationOOS != null)
                {
                    // Move away to OOS to free the queue
                    ChangeTundishLocation(root.RootId, locationOOS.LocationId, source);
                }

                // Commit covers the request row, the events, the root update and the optional
                // move.
                if (!_db.CommitTransaction())
                    throw new InvalidOperationException("Failed to commit the transaction");
                transactionStarted = false;

                return new ActionResponse { Success = true, Result = $"Tundish {rootId} was put Out Of Service" };
            }
            catch (Exception ex)
            {
                if (transactionStarted)
                    RollbackTundishTransaction();
                // The response echoes the comments the caller sent, not the truncated text.
                _log.LogError(ex, $" Error in Change Part State");
                return new ActionResponse { Success = false, Result = $"Set Tundish {rootId} to OOS with Comments: {comments} error {ex.Message}" };
            }
        }

        /// <summary>
        /// Exceptions from the rollback itself are logged and swallowed, so the caller's failure
        /// response or catch block still runs to completion.
        /// </summary>
        private void RollbackTundishTransaction()
        {
            try
            {
                _db.RollbackTransaction();
            }
            catch (Exception rollbackEx)
            {
                _log.LogError(rollbackEx, $"Error rolling back tundish transaction");
            }
        }

        /// <summary>
        /// Change Tundish Current Status
        ///
        /// Workflow transitions (vendor / maintenance / in service) go to their own actions;
        /// any other change moves the tundish to the requested location and logs the new state.
        /// </summary>
        public ActionResponse ChangeTundishCurrentStatus(ChangeRootStatusForm model, string source)
        {
            // A missing id is looked up as 0. The location and state may each be null, and the
            // method then skips the move or the state change respectively.
            var newLocation = Location.SelectOne(_db, model.locationId ?? 0);
            var root = Root.SelectOne(_db, model.rootId ?? 0);
            var newRootState = RootState.SelectOne(_db, model.rootStateId ?? 0);

            // Only the root is mandatory; without it nothing else is touched.
            if (root == null)
                return new ActionResponse { Success = false, Result = $"Tundish {model.rootId} not found" };

            // Captured before any move so the strip-queue rule below can still see where the
            // tundish came from and what state it was in.
            var previousRootStateId = root.RootStateId;
            // Null when the root has no location; the strip-queue rule then does not apply.
            var previousLocation = root.LocationId.HasValue
                ? Location.SelectOne(_db, root.LocationId.Value)
                : null;

            // The refurbishment workflow states (OOS-At Vendor / OOS-Maintenance / In Service) are
            // reached through their own actions, which move the root and log the right events. The
            // generic "change status" path does not know those rules, so it has to delegate.
            if (newRootState != null && newRootState.RootStateId != previousRootStateId)
            {
                // A null previous state is passed as 0. The dispatcher compares the pair against
                // the workflow states and returns null when the pair is not one of them.
                var transitionResult = DispatchTundishStateTransition(
                    root.RootId,
                    previousRootStateId ?? 0,
                    newRootState.RootStateId,
                    model,
                    source);

                // Null means the pair is not a workflow transition, so control falls through to
                // the generic move and state change below.
                if (transitionResult != null)
                {
                    // A refused or failed workflow action is returned as is; no comments or
                    // sequence name are applied.
                    if (!transitionResult.Success)
                        return transitionResult;

                    // Re-read after the action because it changed the state and location on its
                    // own copy of the row.
                    ApplyCommentsAndSequenceName(Root.SelectOne(_db, root.RootId), model, source);

                    // The workflow action's own response is returned, not the generic "State
                    // updated".
                    return transitionResult;
                }
            }

            // Common status changes (OOS, Strip Queue, etc.) are moved to the requested location
            if (newLocation != null)
            {
                // Uses the default allowBump true, so an occupant of the requested location is
                // moved to the next free tundish location.
                ChangeTundishLocation(root.RootId,
                                      newLocation.LocationId,
                                      source);
                // Re-read so the state update below starts from the row as the move left it, with
                // the new LocationId; if the read returns null the old object is kept.
                root = Root.SelectOne(_db, root.RootId) ?? root;
            }

            // Reached for any state change the dispatcher did not handle, including the same state
            // chosen again.
            if (newRootState != null)
            {
                // Written before the event so the logged move carries the new state.
                root.RootStateId = newRootState.RootStateId;
                root.Update();

                // The text uses the state's display name and the source, not the worker.
                var logComment = $"Root {root.RootName} Changed Status to {newRootState.RootStateName} by {source} ";
                Helpers.LogRootEvent(_db, root, RootEventTypeEnum.Move, logComment, "");


                // Reached when a tundish enters the vendor state from a state the dispatcher does
                // not route, such as one other than In Service or Maintenance.
                if (newRootState.RootStateId == (int)TundishRootStateEnum.OOSAtVendor)
                {
                    // Null when no out-of-service location is free; the tundish then stays where
                    // the earlier move put it.
                    var location = Helpers.GetAvailableTundishLocationInOOS(_db);
                    if (location != null)
                    {
                        // If tundish was set to OOS, move away to OOS to free the queue
                        ChangeTundishLocation(root.RootId, location.LocationId, source);
                    }
                }
                else if (newRootState.RootStateId == (int)TundishRootStateEnum.Maintenance)
                {
                    // Same rule for a direct change to Maintenance from a state the dispatcher
                    // does not route.
                    var location = Helpers.GetAvailableTundishLocationInReturnedQueue(_db);
                    if (location != null)
                    {
                        // If tundish went straight to Maintenance (no vendor), park it in the maintenance queue
                        ChangeTundishLocation(root.RootId, location.LocationId, source);
                    }
                }
                else if (previousRootStateId == (int)TundishRootStateEnum.OOSAtVendor &&
                         newRootState.RootStateId != (int)TundishRootStateEnum.OOSAtVendor &&
                         previousLocation?.LocationTypeId == (int)LocationTypeEnum.Strip)
                {
                    // Only a tundish that came back from the vendor is moved out of the strip queue
                    var location = Helpers.GetAvailableLocationInQueue(_db, RootTypeEnum.Tundish);
                    // Applies only when the tundish was at the vendor, is leaving that state, and
                    // was standing on a strip-type location. If no queue location is free it stays
                    // in the strip queue.
                    if (location != null)
                    {
                        // Tundish is back in service and on the strip queue: move it to an available queue location
                        ChangeTundishLocation(root.RootId, location.LocationId, source);
                    }
                }
            }

            // Read again after the moves above, so the comment events carry the location just set.
            ApplyCommentsAndSequenceName(Root.SelectOne(_db, root.RootId) ?? root, model, source);

            // The generic path reports success even when the location or state was not found and
            // nothing changed.
            return new ActionResponse { Success = true, Result = "State updated" };
        }

        // Routes workflow state changes to their dedicated actions; null for any other change
        private ActionResponse DispatchTundishStateTransition(
            int rootId,
            int previousRootStateId,
            int targetRootStateId,
            ChangeRootStatusForm model,
            string source)
        {
            // Four state pairs go to their dedicated actions and two are refused outright; every
            // other pair returns null and is handled by the generic path.
            if (previousRootStateId == (int)TundishRootStateEnum.OOSAtVendor &&
                targetRootStateId == (int)TundishRootStateEnum.InService)
            {
                // The form's location and worker are passed through; the undo validates both
                // itself.
                return UndoRefurbishmentRequest(
                    rootId,
                    model.locationId,
                    model.workerId,
                    source);
            }

            if (previousRootStateId == (int)TundishRootStateEnum.InService &&
                targetRootStateId == (int)TundishRootStateEnum.OOSAtVendor)
            {
                // A missing worker is passed as 0. The form's state comments become the
                // refurbishment comments; the other comment fields are applied afterwards by
                // ApplyCommentsAndSequenceName.
                return PutTundishOutOfService(
                    rootId,
                    model.workerId ?? 0,
                    model.stateComments,
                    source);
            }

            if (previousRootStateId == (int)TundishRootStateEnum.InService &&
                targetRootStateId == (int)TundishRootStateEnum.Maintenance)
            {
                // The state comments become the maintenance event comment; the worker check
                // happens inside the action.
                return PutTundishInMaintenance(
                    rootId,
                    model.workerId,
                    model.stateComments,
                    source);
            }

            if (previousRootStateId == (int)TundishRootStateEnum.Maintenance &&
                targetRootStateId == (int)TundishRootStateEnum.InService)
            {
                // The location must be a free build stand, checked inside the action.
                return ReturnTundishToService(
                    rootId,
                    model.locationId,
                    model.workerId,
                    source);
            }

            // A tundish leaves "At Vendor" through the receive action, never with a state form;
            // a tundish in maintenance cannot go straight back to the vendor
            if (previousRootStateId == (int)TundishRootStateEnum.OOSAtVendor &&
                targetRootStateId == (int)TundishRootStateEnum.Maintenance)
            {
                // Refused with a pointer to the receive action, which records the arrival date and
                // moves the tundish to the returned queue.
                return new ActionResponse
                {
                    Success = false,
                    Result = "A tundish in 'OOS - At Vendor' cannot be moved to 'OOS - Returned - Maintenance' " +
                             "from here. Use the permanent lining receive action."
                };
            }

            if (previousRootStateId == (int)TundishRootStateEnum.Maintenance &&
                targetRootStateId == (int)TundishRootStateEnum.OOSAtVendor)
            {
                // Refused because the vendor request is only created from In Service.
                return new ActionResponse
                {
                    Success = false,
                    Result = "A tundish in 'OOS - Returned - Maintenance' cannot be sent back " +
                             "to 'OOS - At Vendor'. Put it In Service first."
                };
            }

            // Null tells ChangeTundishCurrentStatus to use its generic path.
            return null;
        }

        /// <summary>
        /// Writes the form's three comment fields onto the root in one update, then copies the
        /// form's sequence name onto the sequence of the tundish's cart row, if there is one.
        /// </summary>
        private void ApplyCommentsAndSequenceName(Root root, ChangeRootStatusForm model, string source)
        {
            // Each field goes through Helpers.ChangeRootComment with the root's current value, the
            // form value and a label; the returned value is stored back before the update.
            root.SupervisorInstructions = Helpers.ChangeRootComment(_db, root,
                root.SupervisorInstructions,
                model.supervisorInstructions,
                "Supervisor Instructions",
                source);

            root.StateComments = Helpers.ChangeRootComment(_db, root,
                root.StateComments,
                model.stateComments,
                "State Comments",
                source);

            root.WorkerComments = Helpers.ChangeRootComment(_db, root,
                root.WorkerComments,
                model.operatorComments,
                "Worker Comments",
                source);

            // The single update that saves all three comment fields.
            root.Update();

            // The sequence name is stored on the sequence of the tundish's current cart
            var cartData = vTundishLocation.SelectMany(_db, $"RootId = {root.RootId} AND LocationStateId = 3").FirstOrDefault();

            // With no matching cart row the sequence name in the form is ignored.
            if (cartData != null)
            {
                // Touches only the in-memory view row; the stored name is written through the
                // Sequence row below.
                if (cartData.SequenceName != model.sequenceName)
                {
                    cartData.SequenceName = model.sequenceName;
                }
                // First() throws when the cart row's SequenceId has no Sequence row. The name is
                // written even when it is unchanged or null.
                var seq = Sequence.SelectMany(_db, $"SequenceId = {cartData.SequenceId}").First();
                seq.SequenceName = model.sequenceName;
                seq.Update();
            }
        }
        #endregion

        #region PermanentLining
        /// <summary>
        /// Handles the arrival of a tundish back from the refurbish vendor.
        /// Updates the arrival date, sets the tundish to maintenance and moves it to the returned queue.
        /// Only available when Root.RootStateId is 301 (OOS - At Vendor).
        /// </summary>
        public ActionResponse ReceivePermanentLining(
            int tundishId,
            DateTime? arrivalDate,
            string source)
        {
            // Checked before the transaction is opened, so a missing date costs no lock.
            if (!arrivalDate.HasValue)
                return new ActionResponse { Success = false, Result = "An Arrival Date is required" };

            // The state check (301 -> 303) and the refurbishment update are rechecked inside the lock
            arrivalDate = ToUtc(arrivalDate);

            // Same transaction bookkeeping as the other workflow actions.
            var transactionStarted = false;
            try
            {
                if (!_db.BeginTransaction())
                    return new ActionResponse { Success = false, Result = "Could not start the transaction" };
                transactionStarted = true;

                // Under the lock, the state and open-request checks below cannot race with an
                // undo, a lining change or another receive on the same data.
                if (!AcquireTundishWorkflowLock())
                    return RollbackTundishFailure("Could not lock the tundish workflow; please try again");

                // Re-read inside the lock; only 'OOS - At Vendor' can be received.
                var root = Root.SelectOne(_db, tundishId);
                if (root == null)
                    return RollbackTundishFailure($"Tundish {tundishId} not found");
                if (root.RootStateId != (int)TundishRootStateEnum.OOSAtVendor)
                    return RollbackTundishFailure(
                        $"Tundish {tundishId} is not in 'OOS - At Vendor' ({(int)TundishRootStateEnum.OOSAtVendor}); current state {root.RootStateId}");

                // The receive needs the open request whose arrival it records; a tundish at the
                // vendor with no request is refused.
                var refurbishment = GetOpenRefurbishment(tundishId);
                if (refurbishment == null)
                    return RollbackTundishFailure($"Tundish {tundishId} has no open refurbishment request");

                // Free spot in the maintenance queue for the returned tundish
                var location = Helpers.GetAvailableTundishLocationInReturnedQueue(_db);
                // Checked before any write, so a full queue refuses the receive with nothing
                // changed.
                if (location == null)
                    return RollbackTundishFailure("No free returned-from-vendor maintenance queue location is available");

                // The request stays open because LiningInstalledDate is still null. That open row
                // is what later makes ReturnTundishToService refuse and send the tundish through
                // Change Permanent Lining.
                refurbishment.ArrivalDate = arrivalDate;
                if (!refurbishment.Update(_db))
                    throw new InvalidOperationException("Failed to update the refurbishment arrival date");

                // A failed update throws, so the catch rolls back the arrival date as well.
                root.RootStateId = (int)TundishRootStateEnum.Maintenance;
                if (!root.Update(_db))
                    throw new InvalidOperationException("Failed to update the tundish state");

                // Same transaction and no bumping: if the queue spot was taken in the meantime the
                // move fails and everything is rolled back.
                var locationResult = ChangeTundishLocation(tundishId, location.LocationId, source, _db, false);
                if (!locationResult.Success)
                    throw new InvalidOperationException(locationResult.Result?.ToString() ?? "Failed to move the tundish");

                // Only used in the event text; a missing vendor reads "the vendor".
                var vendorName = refurbishment.RefurbishVendorId.HasValue
                     ? Vendor.SelectOne(_db, refurbishment.RefurbishVendorId.Value)?.VendorName
                     : null;
                // Re-read the root after the move for the event text
                root = Root.SelectOne(_db, tundishId) ?? root;
                // The arrival date is shown in the event as the UTC value produced by ToUtc.
                Helpers.LogRootEvent(_db, root, RootEventTypeEnum.RefurbishReceived,
                    $"Tundish {root.RootName} returned from {vendorName ?? "the vendor"} on {arrivalDate:g}. " +
                    $"It is now waiting for a new permanent lining",
                    refurbishment.Comments ?? "");

                // Commit covers the arrival date, the state, the move and the event.
                if (!_db.CommitTransaction())
                    throw new InvalidOperationException("Failed to commit the transaction");
                transactionStarted = false;

                return new ActionResponse { Success = true, Result = $"Tundish {tundishId} returned from the vendor" };
            }
            catch (Exception ex)
            {
                if (transactionStarted)
                    RollbackTundishTransaction();
                _log.LogError(ex, "Error receiving permanent lining for Tundish {RootId}", tundishId);
                return new ActionResponse { Success = false, Result = $"Error receiving permanent lining for Tundish {tundishId}: {ex.Message}" };
            }
        }

        /// <summary>
        /// Updates the refurbishment record. Used by the UpdatePermanentLining form.
        /// </summary>
        public ActionResponse UpdatePermanentLiningRefurbishment(
            int? tundishId,
            int? plRefurbishmentId,
            ChangePLRefurbishment model,
            string source,
            bool canSetDepartureDate,
            bool canSetArrivalDate)
        {
            // Changed departure and arrival dates are checked against the caller's permissions
            var transactionStarted = false;
            // The lock covers the arrival-date check below, which depends on the tundish's state.
            try
            {
                if (!_db.BeginTransaction())
                    return new ActionResponse { Success = false, Result = "Could not start the transaction" };
                transactionStarted = true;

                if (!AcquireTundishWorkflowLock())
                    return RollbackTundishFailure("Could not lock the tundish workflow; please try again");

                // Chosen by explicit request id when given, otherwise the current request of the
                // tundish.
                var refurbishment = default(PLRefurbishment);
                // With both ids the filter is narrowed to the tundish. Example: request 12 with
                // tundish 5 gives "PLRefurbishmentId = 12 AND TundishId = 5", so a request that
                // belongs to another tundish is reported as no longer available.
                if (plRefurbishmentId.HasValue)
                {
                    var tundishFilter = tundishId.HasValue ? $" AND TundishId = {tundishId.Value}" : "";
                    refurbishment = PLRefurbishment.SelectMany(_db, $"PLRefurbishmentId = {plRefurbishmentId.Value}{tundishFilter}").FirstOrDefault();
                    if (refurbishment == null)
                        return RollbackTundishFailure($"Refurbishment {plRefurbishmentId} is no longer available");
                }
                else if (tundishId.HasValue)
                {
                    // Open requests come first; with none open, the most recently required closed
                    // one is used.
                    refurbishment = GetCurrentRefurbishment(tundishId.Value);
                    if (refurbishment == null)
                        return RollbackTundishFailure($"No refurbishment record found for Tundish {tundishId}");
                }
                else
                {
                    // At least one of the two ids is required.
                    return RollbackTundishFailure("TundishId and PLRefurbishmentId are null. Can't find refurbishment record");
                }

                // Nullable comparison: null to null is equal, so unchanged dates need no
                // permission and only a real change is checked.
                if (refurbishment.DepartureDate != model.DepartureDate && !canSetDepartureDate)
                    return RollbackTundishFailure("The current user cannot change Departure Date");

                // The at-vendor test and the permission test run only when the arrival date
                // changes.
                if (refurbishment.ArrivalDate != model.ArrivalDate)
                {
                    // The tundish's state is the same one the actions check, so this lives under
                    // the same lock: a stale snapshot of "at vendor" must not be able to overwrite
                    // the arrival the receive action just set
                    // Without a tundish id the request's own tundish is checked, so a call by
                    // request id alone gets the same at-vendor test.
                    var tundish = Root.SelectOne(_db, tundishId ?? refurbishment.TundishId);
                    // A missing tundish row passes this test and leaves only the permission check.
                    if (tundish?.RootStateId == (int)TundishRootStateEnum.OOSAtVendor)
                        return RollbackTundishFailure(
                            "Use the receive action to set Arrival Date for a tundish at the vendor");

                    // Checked after the at-vendor test, so a tundish at the vendor gets the
                    // receive-action message even for a permitted user.
                    if (!canSetArrivalDate)
                        return RollbackTundishFailure("The current user cannot change Arrival Date");
                }

                // Every editable field is overwritten from the form, so a field left empty in the
                // form clears the stored value.
                refurbishment.RefurbishVendorId = model.RefurbishVendorId;
                refurbishment.RefurbishRequiredDate = model.RefurbishRequiredDate;
                refurbishment.RefurbishRequiredByWorkerId = model.RefurbishRequiredByWorkerId;
                refurbishment.DepartureDate = model.DepartureDate;
                refurbishment.EstimatedArrivalDate = model.EstimatedArrivalDate;
                refurbishment.ArrivalDate = model.ArrivalDate;
                refurbishment.Comments = (model.Comments ?? "");

                // Written on the transaction connection; a false result rolls back through the
                // helper below.
                var success = refurbishment.Update(_db);

                // Commit only after a successful update; a failed commit throws into the catch.
                if (success)
                {
                    if (!_db.CommitTransaction())
                        throw new InvalidOperationException("Failed to commit the transaction");
                    transactionStarted = false;
                    return new ActionResponse { Success = true, Result = "Refurbishment record updated" };
                }

                // Rolls back and releases the lock when the update reports failure.
                return RollbackTundishFailure("Failed to update refurbishment record");
            }
            catch (Exception ex)
            {
                if (transactionStarted)
                    RollbackTundishTransaction();
                _log.LogError(ex, "Error updating PLRefurbishment. TundishId: {TundishId}, RefurbishmentId: {RefurbishmentId}",
                    tundishId, plRefurbishmentId);
                return new ActionResponse { Success = false, Result = "Error updating refurbishment: " + ex.Message };
            }
        }

        #endregion

        #region "PLPartChange (Permanent Lining Part Change)"
        /// <summary>
        /// Creates the anonymous sequence tied to the next tundish inservice.
        /// Called automatically when permanent lining is changed.
        /// </summary>
        public ActionResponse CreateAnonymousSequenceAfterRelining(
            int tundishId,
            DateTime timestamp,
            int plPartId,
            int? workerId,
            int targetLocationId,
            string source,
            string supervisorInstructions = null,
            string operatorComments = null,
            string stateComments = null,
            CommonLibrary.Database.Database database = null)
        {

            // Works on the caller's connection when given, so inside ChangePermanentLining every
            // write below joins that transaction. Failures are returned, not thrown, and the
            // caller rolls back everything written so far.
            CommonLibrary.Database.Database db = database != null ? database : _db;
            // Read first so an unknown tundish fails before anything is written.
            var root = Root.SelectOne(db, tundishId);
            if (root == null)
                return new ActionResponse { Success = false, Result = $"Tundish {tundishId} not found" };

            // Null when the latest sequence was opened, closed, cast or marked unused; otherwise
            // its id with the number of tasks already attached.
            var emptySequence = FindLatestNeverCastSequence(tundishId, db);
            // Three cases: no never-cast sequence gives a new one; one with zero tasks is reused;
            // one with tasks is marked unused and a new sequence takes its place.
            var reuseAnonymousSequence = emptySequence.HasValue && emptySequence.Value.taskCount == 0;

            // A build created while the tundish was still In Service and never cast cannot
            // survive the install: it is marked as unused and a new sequence takes its place
            if (emptySequence.HasValue && emptySequence.Value.taskCount > 0)
            {
                // Only the build with tasks is marked unused; a failure here stops the install.
                var markedAsUnused = MarkSentToVendorBuildUnused(root, emptySequence.Value.sequenceId, source, db);
                if (!markedAsUnused.Success)
                    return markedAsUnused;
            }

            // Assigned on both paths below and used for every later step.
            int sequenceId;
            if (reuseAnonymousSequence)
            {
                // The empty sequence is reused instead of adding another row.
                sequenceId = emptySequence.Value.sequenceId;

                // Restamps the reused sequence's source event with the install time so it orders
                // as the newest event.
                var reopened = Helpers.UpdateSourceEventForTundish(db, sequenceId, timestamp);

                if (!reopened.Success)
                    return reopened;
            }
            else
            {
                // A new sequence row for the tundish; its id comes back as Identity32.
                var sequence = new Sequence(db);
                sequence.TundishId = tundishId;

                // A null result or missing identity stops the install.
                var insertSequence = sequence.Insert(db);
                if (insertSequence?.Identity32 == null)
                    return new ActionResponse { Success = false, Result = $"Failed to create sequence" };
                sequenceId = insertSequence.Identity32.Value;

                // The source event links back to the sequence through Identifier and to the
                // tundish through RootId, the same pairing FindLatestNeverCastSequence joins on.
                var se = new SourceEvent(db);
                se.Timestamp = timestamp;
                se.Identifier = sequenceId;
                se.RootId = tundishId;
                var insertEvent = se.Insert(db);
                // A null result or zero affected rows counts as failure.
                if (insertEvent == null || insertEvent.RowCount <= 0)
                    return new ActionResponse
                    {
                        Success = false,
                        Result = $"Failed to create source event for sequence {sequenceId}"
                    };
            }

            // ── Create TaskGroupInstance ──────────────────────────
            var sequenceRow = Sequence.SelectMany(db, $"SequenceId = {sequenceId}").FirstOrDefault();
            // Read back so the task group instance step gets the full row and the response can
            // return its id.
            if (sequenceRow == null)
                return new ActionResponse { Success = false, Result = $"Failed to read sequence {sequenceId}" };

            // Looked up by exact name; without that task group no lining task can be created.
            var taskGroup = TaskGroup.SelectMany(db, "TaskGroupName='Tundish Turnaround'").FirstOrDefault();
            if (taskGroup == null)
                return new ActionResponse { Success = false, Result = $"Tundish Turnaround TaskGroup does not exist" };

            // Creates the task group instance for the sequence, or returns the existing first one.
            var tgiResult = _tgiDAL.CreateTgiOrFirstForSequence(sequenceRow, root, taskGroup, timestamp, db);
            // The result must convert to a positive integer. Example: "42" gives id 42, while
            // null, "0" or any non-number fails the install.
            if (tgiResult?.result == null || !int.TryParse(Convert.ToString(tgiResult.result), out var tgiId) || tgiId <= 0)
                return new ActionResponse { Success = false, Result = $"Failed to create TGI for sequence {sequenceId}" };


            // ── Create Task ───────────────────────────────────────
            var task = new Task(db);
            // The lining task ties the part to the tundish and the instance at the install time.
            task.RootId = tundishId;
            task.TaskGroupInstanceId = tgiId;
            task.ComponentTypeId = (int)PartComponentTypeEnum.PermanentLining;
            task.PartId = plPartId;
            task.Comments = "Tundish Back to Service";
            task.PerformTime = timestamp;

            // The new task id is needed for the worker row below.
            var taskResult = task.Insert(db);
            if (taskResult?.Identity32 == null)
                return new ActionResponse { Success = false, Result = $"Failed to create permanent lining task for sequence {sequenceId}" };

            // ── Create TaskWorker (if worker provided) ────────────
            if (workerId.HasValue)
            {
                // Skipped when no worker is given; otherwise a failed insert stops the install.
                var taskWorker = new TaskWorker(db);
                taskWorker.TaskId = taskResult.Identity32.Value;
                taskWorker.WorkerId = workerId.Value;
                var workerResult = taskWorker.Insert(db);
                if (workerResult == null || workerResult.RowCount <= 0)
                    return new ActionResponse
                    {
                        Success = false,
                        Result = $"Failed to record worker for permanent lining task {taskResult.Identity32.Value}"
                    };
            }

            // ── Close open refurbishment record ───────────────────
            var openRefurb = GetOpenRefurbishment(tundishId, db);
            // Checked again here because this method can be called outside ChangePermanentLining.
            if (openRefurb == null)
                return new ActionResponse { Success = false, Result = $"Tundish {tundishId} has no open refurbishment request" };

            // Setting LiningInstalledDate closes the request: GetOpenRefurbishment no longer
            // returns it and GetCurrentRefurbishment sorts it after any open one.
            openRefurb.LiningInstalledDate = timestamp;
            if (!openRefurb.Update(db))
                return new ActionResponse { Success = false, Result = "Failed to close the refurbishment request" };

            // ── Set Root state back to In Service ─────────────────
            root = Root.SelectOne(db, tundishId);
            // Re-read so the state and comment changes start from the row as the earlier steps
            // left it.
            if (root == null)
                return new ActionResponse { Success = false, Result = $"Tundish {tundishId} not found" };
            // Back In Service together with the three comment fields, saved in one update.
            root.RootStateId = (int)TundishRootStateEnum.InService;
            root.SupervisorInstructions = Helpers.ChangeRootComment(db, root,
                 root.SupervisorInstructions, supervisorInstructions, "Supervisor Instructions", source);
            root.StateComments = Helpers.ChangeRootComment(db, root,
                root.StateComments, stateComments, "State Comments", source);
            root.WorkerComments = Helpers.ChangeRootComment(db, root,
                root.WorkerComments, operatorComments, "Worker Comments", source);
            // A failed update stops the install before the move.
            if (!root.Update(db))
                return new ActionResponse { Success = false, Result = "Failed to update the tundish state" };

            // ── Move Root to target location ──────────────────────
            var moveResult = ChangeTundishLocation(tundishId, targetLocationId, source, database: db, allowBump: false);

            // The failure text from the move is passed on unchanged.
            if (!moveResult.Success)
                return new ActionResponse { Success = false, Result = moveResult.Result };

            // Re-read after the move so the events carry the new location.
            root = Root.SelectOne(db, tundishId) ?? root;
            var workerName = workerId.HasValue
                 ? Worker.SelectOne(db, workerId.Value)?.WorkerName
                 : null;
            // The part id is printed when the part name cannot be found.
            var partName = Part.SelectOne(db, plPartId)?.PartName;
            // The event text says whether the sequence was reused or newly created.
            Helpers.LogRootEvent(db, root, RootEventTypeEnum.PermanentLiningInstalled,
                $"Permanent lining {partName ?? plPartId.ToString()} installed on Tundish {root.RootName} " +
                $"by {workerName ?? source}. {(reuseAnonymousSequence ? "Reused empty" : "New")} sequence {sequenceId}; " +
                $"the lining heats start counting from here");

            // Logs the state change under the Move event type with the In Service display name.
            Helpers.LogRootEvent(
                db,
                root,
                RootEventTypeEnum.Move,
                $"Root {root.RootName} Changed Status to {RootState.SelectOne(db, (int)TundishRootStateEnum.InService)?.RootStateName} by {source}");

            // Align the source event of the sequence with the install time
            Console.WriteLine($"Task Insert Result: {taskResult.Identity32}");
            // Stamps the source event with the install time again; on the reuse path this repeats
            // the earlier call with the same time.
            var timestampConfigResult = Helpers.UpdateSourceEventForTundish(db, sequenceId, timestamp);

            // A failure here stops the remaining cache updates.
            if (!timestampConfigResult.Success)
                return timestampConfigResult;

            // Update metrics cache
            Helpers.UpdateTundishMetrics(db, sequenceRow.TundishId, timestamp);

            // Update dress cache
            Helpers.UpdateDressCache(db, sequenceRow.TundishId, timestamp);

            // Success carries the sequence id as the result.
            return new ActionResponse
            {
                Success = true,
                Result = sequenceRow.SequenceId
            };
        }

        // First casting campaign after the given date that has no permanent lining task yet
        private int? FindTaskGroupInstanceForRelining(
            int tundishId,
            DateTime arrival)
        {
            // The caller passes a time already cut to whole seconds, so the seconds-only literal
            // loses nothing. Example: 14:05:09.000 becomes '... 14:05:09', and a campaign whose
            // source event is stamped at exactly 14:05:09 is skipped by the strict compare.
            var when = arrival.ToString("yyyy-MM-dd HH:mm:ss");
            // Only campaigns whose sequence has a Heats value are considered, and the source event
            // must be strictly after the date. A campaign stamped at exactly that second does not
            // match. The lowest SourceEventId wins.
            return TaskGroupInstance.SelectMany(_db,
                $@"RootId = {tundishId}
                   AND SourceEventId IN (SELECT se.SourceEventId FROM REF.SourceEvent se
                                           JOIN REF.[Sequence] s ON s.SequenceId = se.Identifier
                                          WHERE se.RootId = {tundishId}
                                            AND se.[Timestamp] > '{when}'
                                            AND s.Heats IS NOT NULL)
                   AND NOT EXISTS (SELECT 1 FROM REF.Task t
                                    WHERE t.TaskGroupInstanceId = TaskGroupInstance.TaskGroupInstanceId
                                      AND t.ComponentTypeId = {(int)PartComponentTypeEnum.PermanentLining})",
                "SourceEventId",
                1)
                .FirstOrDefault()?.TaskGroupInstanceId;
        }

        /// <summary>
        /// Records a past refurbishment cycle, optionally with its permanent lining change, which is
        /// linked to the first casting campaign after the install date.
        /// </summary>
        public ActionResponse InsertHistoricRelining(
            int tundishId,
            InsertReliningModel model,
            string source)
        {
            // Runs without a transaction or the workflow lock.
            try
            {
                // The tundish must exist before any date checks.
                var root = Root.SelectOne(_db, tundishId);
                if (root == null)
                    return new ActionResponse { Success = false, Result = $"Tundish {tundishId} not found" };

                // The arrival date is the date the permanent lining was installed
                var installDate = ToUtc(model.ArrivalDate);
                // The arrival date doubles as the install date of the historic cycle and is
                // mandatory.
                if (!installDate.HasValue)
                    return new ActionResponse { Success = false, Result = "An Arrival Date is required: it is the date the permanent lining was installed" };

                // Truncated to whole seconds
                var cycleDate = installDate.Value;
                // Removes the sub-second ticks. Example: 10:15:30.750 becomes 10:15:30.000, which
                // keeps the exact-time duplicate check and the seconds-only campaign search
                // consistent.
                cycleDate = cycleDate.AddTicks(-(cycleDate.Ticks % TimeSpan.TicksPerSecond));

                // Null when the tundish has no open request, in which case the date check below is
                // skipped.
                var requestDate = GetOpenRefurbishment(tundishId)?.RefurbishRequiredDate;
                // A historic cycle must end strictly before the open request started; equal times
                // are rejected as well. With no open request, any date is accepted.
                // The request is stamped with local time, so it is taken to UTC before the compare.
                if (requestDate.HasValue &&
                    cycleDate >= DateTime.SpecifyKind(requestDate.Value, DateTimeKind.Local).ToUniversalTime())
                    return new ActionResponse
                    {
                        Success = false,
                        Result = $"Tundish {root.RootName} has an open refurbishment requested on " +
                                 $"{requestDate:g}; a historic " +
                                 $"relining must be dated before it"
                    };

                // Stays null when no lining change is recorded.
                int? reliningTgiId = null;
                // Part, duplicate and campaign checks apply only when a lining change is recorded.
                if (model.ChangePermanentLining)
                {
                    // A lining change needs the part that was installed.
                    if (!model.PartId.HasValue)
                        return new ActionResponse { Success = false, Result = "A Part is required to change the Permanent Lining" };

                    // After truncation the millisecond part is always 000, so the literal matches
                    // a task stored at that exact second.
                    var installFilter = cycleDate.ToString("yyyy-MM-dd HH:mm:ss.fff");
                    // Refuses a second lining task for the same tundish at the same instant.
                    if (Task.SelectMany(_db,
                            $"RootId = {tundishId} AND ComponentTypeId = " +
                            $"{(int)PartComponentTypeEnum.PermanentLining} AND PerformTime = '{installFilter}'", "", 1).FirstOrDefault() != null)
                        return new ActionResponse { Success = false, Result = $"A relining is already recorded for Tundish {tundishId} at that exact date" };

                    // The lining task must belong to a later campaign; without one the relining is
                    // refused.
                    reliningTgiId = FindTaskGroupInstanceForRelining(tundishId, cycleDate);
                    // The message shows the install time converted to server time.
                    if (!reliningTgiId.HasValue)
                        return new ActionResponse
                        {
                            Success = false,
                            Result = $"No casting campaign was found after {ToServerTime(cycleDate)} for Tundish " +
                                     $"{root.RootName}. A historic relining has to be followed by the campaign " +
                                     $"that used the lining"
                        };
                }

                // Comments longer than CommentsMaxLength keep their first CommentsMaxLength
                // characters; the same text goes to the row and the event.
                var comments = model.Comments ?? "";
                if (comments.Length > PLRefurbishment.CommentsMaxLength)
                    comments = comments.Substring(0, PLRefurbishment.CommentsMaxLength);

                // Inserted already closed: ArrivalDate and LiningInstalledDate are both the cycle
                // date, so the row is never treated as an open request. The other dates pass
                // through ToUtc.
                var refurbishment = new PLRefurbishment(_db)
                {
                    TundishId = tundishId,
                    RefurbishVendorId = model.RefurbishVendorId,
                    RefurbishRequiredDate = ToUtc(model.RefurbishRequiredDate),
                    DepartureDate = ToUtc(model.DepartureDate),
                    EstimatedArrivalDate = ToUtc(model.EstimatedArrivalDate),
                    ArrivalDate = cycleDate,
                    LiningInstalledDate = cycleDate,
                    Comments = comments
                };
                // The new refurbishment id is only used in the event and the response text.
                var inserted = refurbishment.Insert();

                // The task, optional worker and cache refreshes happen only for a lining change.
                if (model.ChangePermanentLining)
                {
                    // The task is attached to the campaign found earlier, so that campaign's heats
                    // count against the new lining.
                    var task = new Task(_db)
                    {
                        RootId = tundishId,
                        ComponentTypeId = (int)PartComponentTypeEnum.PermanentLining,
                        PartId = model.PartId,
                        PerformTime = cycleDate,
                        TaskGroupInstanceId = reliningTgiId,
                        Comments = "Historic relining"
                    };
                    // The worker row is added only when the task insert returned an id.
                    var insertedTask = task.Insert();
                    if (insertedTask?.Identity32 != null && model.InstallerWorkerId.HasValue)
                    {
                        // Records the installer against the new task.
                        new TaskWorker(_db)
                        {
                            TaskId = insertedTask.Identity32.Value,
                            WorkerId = model.InstallerWorkerId.Value
                        }.Insert(_db);
                    }

                    // Refresh the heat and dress caches from the relining date
                    Helpers.UpdateTundishMetrics(_db, tundishId, cycleDate);
                    Helpers.UpdateDressCache(_db, tundishId, cycleDate);
                }

                // Both texts show the cycle date in server time.
                var action = model.ChangePermanentLining
                    ? $"permanent lining installed on {ToServerTime(cycleDate)}; the lining heats are recounted from that date"
                    : $"refurbishment cycle closed on {ToServerTime(cycleDate)}, without a permanent lining change";
                // Logged with the truncated comments.
                Helpers.LogRootEvent(_db, root, RootEventTypeEnum.HistoricRefurbishment,
                    $"Historic refurbishment recorded on Tundish {root.RootName}: {action} " +
                    $"(refurbishment #{inserted?.Identity32}). Entered by {source}",
                    comments);

                // The response mirrors the event: it states whether a lining change was recorded.
                return new ActionResponse
                {
                    Success = true,
                    Result = model.ChangePermanentLining
                        ? $"Relining recorded on Tundish {root.RootName} at {ToServerTime(cycleDate)} " +
                          $"(refurbishment #{inserted?.Identity32})"
                        : $"Refurbishment cycle recorded on Tundish {root.RootName} at {ToServerTime(cycleDate)} " +
                          $"(#{inserted?.Identity32}), without a permanent lining change"
                };
            }
            catch (Exception ex)
            {
                _log.LogError(ex, "Error inserting historic relining on Tundish {RootId}", tundishId);
                return new ActionResponse { Success = false, Result = $"Error inserting historic relining on Tundish {tundishId}: {ex.Message}" };
            }
        }

        /// <summary>
        /// A Local value is converted to UTC. A Utc or Unspecified value is only relabelled as UTC,
        /// with no shift. Example: an Unspecified 08:00 stays 08:00 marked UTC, while a Local 08:00
        /// on a server five hours behind UTC becomes 13:00 UTC.
        /// </summary>
        private static DateTime? ToUtc(DateTime? value)
        {
            if (!value.HasValue)
                return null;

            return value.Value.Kind == DateTimeKind.Local
                ? value.Value.ToUniversalTime()
                : DateTime.SpecifyKind(value.Value, DateTimeKind.Utc);
        }

        /// <summary>
        /// Converts a UTC instant to the Eastern time zone and formats it with the current
        /// culture's short date and time pattern. Example: 18:00 UTC in winter, at UTC-5, prints as
        /// 13:00.
        /// </summary>
        private static string ToServerTime(DateTime utcValue)
        {
            const string serverTimeZoneId = "Eastern Standard Time";
            var serverTimeZone = TimeZoneInfo.FindSystemTimeZoneById(serverTimeZoneId);
            return TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(utcValue, DateTimeKind.Utc), serverTimeZone).ToString("g");
        }

        /// <summary>
        /// Permanent lining change for a tundish at the vendor or in maintenance with an open
        /// refurbishment request. From the vendor, the arrival is recorded in the same transaction.
        /// </summary>
        public ActionResponse ChangePermanentLining(
            int tundishId,
            int partId,
            int locationId,
            int? workerId,
            string source,
            string supervisorInstructions = null,
            string operatorComments = null,
            string stateComments = null,
            DateTime? arrivalDate = null,
            bool canReturnFromVendor = false)
        {
            // Checked before the transaction, so a missing worker costs no lock.
            if (!workerId.HasValue)
                return new ActionResponse { Success = false, Result = "A worker is required to install the permanent lining" };

            // Same transaction bookkeeping as the other workflow actions.
            var transactionStarted = false;
            try
            {
                if (!_db.BeginTransaction())
                    return new ActionResponse { Success = false, Result = "Could not start the transaction" };
                transactionStarted = true;

                // Under the lock the state, open request and stand checks cannot race with a
                // receive or an undo.
                if (!AcquireTundishWorkflowLock())
                    return RollbackTundishFailure("Could not lock the tundish workflow; please try again");

                // Re-read inside the lock; its state decides whether this is a direct install from
                // the vendor.
                var currentRoot = Root.SelectOne(_db, tundishId);
                if (currentRoot == null)
                    return RollbackTundishFailure($"Tundish {tundishId} not found");
                var rootState = currentRoot.RootStateId;
                // Only a tundish at the vendor or in maintenance can get a new lining.
                if (rootState != (int)TundishRootStateEnum.OOSAtVendor &&
                    rootState != (int)TundishRootStateEnum.Maintenance)
                    return RollbackTundishFailure(
                        $"Tundish {tundishId} is not in an installable state " +
                        $"({(int)TundishRootStateEnum.OOSAtVendor} or {(int)TundishRootStateEnum.Maintenance}); current state {rootState}");

                // The request closed by the install must still be open.
                var refurbishment = GetOpenRefurbishment(tundishId);
                if (refurbishment == null)
                    return RollbackTundishFailure($"Tundish {tundishId} has no open refurbishment request");

                // The part must be registered with the permanent lining component type.
                var part = PartComponentType.SelectOne(_db, (int)PartComponentTypeEnum.PermanentLining, partId);
                if (part == null)
                    return RollbackTundishFailure($"Part {partId} is not a permanent lining part");

                // Checked here before any write; the later move does not bump, so a stand taken in
                // between fails the install.
                if (!Helpers.IsAvailableBuildStand(_db, locationId))
                    return RollbackTundishFailure($"A free build stand is required to install the permanent lining");

                // True only when installing straight from 'OOS - At Vendor', with no separate
                // receive step.
                var isDirectInstall = rootState == (int)TundishRootStateEnum.OOSAtVendor;
                DateTime? returnedAt = null;

                // From the vendor the return is recorded and re-checked atomically with the
                // install; from maintenance the tundish never left
                if (isDirectInstall)
                {
                    // Skipping the receive means setting the arrival date here, so the same
                    // permission is required.
                    if (!canReturnFromVendor)
                        return RollbackTundishFailure("The current user cannot set Arrival Date");

                    // Goes through ToUtc like the receive action's date.
                    returnedAt = ToUtc(arrivalDate);
                    if (!returnedAt.HasValue)
                        return RollbackTundishFailure("An Arrival Date is required when installing directly from 'OOS - At Vendor'");

                    // Written on the transaction connection; a throw rolls it back with the rest.
                    refurbishment.ArrivalDate = returnedAt;
                    if (!refurbishment.Update(_db))
                        throw new InvalidOperationException("Failed to record the refurbishment arrival date");

                    var vendorName = refurbishment.RefurbishVendorId.HasValue
                         ? Vendor.SelectOne(_db, refurbishment.RefurbishVendorId.Value)?.VendorName
                         : null;
                    // Logged on the root as read before the install, so the event shows its old
                    // location.
                    Helpers.LogRootEvent(_db, currentRoot, RootEventTypeEnum.RefurbishReceived,
                        $"Tundish {currentRoot.RootName} returned from {vendorName ?? "the vendor"} on {returnedAt:g}. " +
                        $"Permanent lining installation started",
                        refurbishment.Comments ?? "");
                }

                // The install time is local server time, used for the task, the request's
                // LiningInstalledDate and the source event.
                var result = CreateAnonymousSequenceAfterRelining(
                    tundishId, DateTime.Now, partId, workerId, locationId, source,
                    supervisorInstructions, operatorComments, stateComments, database: _db);
                // The nested method returns failures without rolling back, so the rollback happens
                // here; the flag is cleared so the catch block does not roll back again.
                if (!result.Success)
                {
                    RollbackTundishTransaction();
                    transactionStarted = false;
                    return result;
                }

                // Commit covers the arrival, the sequence, task, request close, state, move and
                // events.
                if (!_db.CommitTransaction())
                    throw new InvalidOperationException("Failed to commit the transaction");
                transactionStarted = false;
                return result;
            }
            catch (Exception ex)
            {
                if (transactionStarted)
                    RollbackTundishTransaction();
                _log.LogError(ex, "Error changing permanent lining for Tundish {RootId}", tundishId);
                return new ActionResponse
                {
                    Success = false,
                    Result = $"Error changing permanent lining for Tundish {tundishId}: {ex.Message}"
                };
            }
        }

        // A build created before the tundish went to the vendor and never cast is marked as unused
        // with the "Sent to Vendor" reason, so the relining gets a new sequence of its own.
        private static ActionResponse MarkSentToVendorBuildUnused(
            Root root,
            int sequenceId,
            string source,
            CommonLibrary.Database.Database db)
        {
            // The reason row must exist; its name goes into the event text.
            var reason = db.ExecuteSelect(
                $"SELECT UnusedReasonName FROM REF.UnusedReason WHERE UnusedReasonId = {SentToVendorUnusedReasonId}");
            if (reason == null || reason.Rows.Count == 0)
                return new ActionResponse
                {
                    Success = false,
                    Result = $"Unused reason {SentToVendorUnusedReasonId} (Sent to Vendor) does not exist"
                };

            // Single-quoted T-SQL literals: doubled quotes keep names with apostrophes intact and
            // block injection through the user's (free text) source
            var safeSource = (source ?? "").Replace("'", "''");
            // Written both to the sequence and as the event comment.
            const string unusedComment = "Build not cast before the tundish went for refurbishment; " +
                                         "marked unused on permanent lining install";
            // The time is written in UTC with milliseconds. The WHERE clause only matches a
            // sequence not already unused and never opened; otherwise no row changes and the
            // method still reports success.
            db.Execute(
                "UPDATE REF.Sequence SET " +
                $"UnusedTime = '{DateTime.UtcNow:yyyy-MM-ddTHH:mm:ss.fff}', " +
                $"UnusedReasonId = {SentToVendorUnusedReasonId}, " +
                $"UnusedComment = N'{unusedComment}', " +
                $"UnusedBy = N'{safeSource}' " +
                $"WHERE SequenceId = {sequenceId} AND UnusedTime IS NULL AND StopperRodOpen IS NULL");

            // Read for the event text only; the id is printed when no name is found.
            var sequence = Sequence.SelectOne(db, sequenceId);
            Helpers.LogRootEvent(db, root, RootEventTypeEnum.SequenceMarkedUnused,
                $"Build of sequence {sequence?.SequenceName ?? sequenceId.ToString()} on Tundish {root.RootName} " +
                $"marked as unused by {source}. Reason: {reason.Rows[0]["UnusedReasonName"]}. " +
                $"Permanent lining install creates the next row",
                unusedComment);

            // Returns the sequence id as the result on success.
            return new ActionResponse { Success = true, Result = sequenceId };
        }

        /// <summary>
        /// Latest sequence of the tundish, with its task count, when it was never opened, closed,
        /// cast or marked unused; otherwise null.
        /// </summary>
        private static (int sequenceId, int taskCount)? FindLatestNeverCastSequence(
            int tundishId,
            CommonLibrary.Database.Database db)
        {
            // Takes the tundish's newest source event, ordered by timestamp and then id, joined to
            // its sequence. HasHeats checks for heat rows, and Tasks counts tasks on task group
            // instances tied to that source event.
            var source = db.ExecuteSelect(
                "SELECT TOP (1) s.SequenceId, s.StopperRodOpen, s.StopperRodClose, s.Heats, " +
                "s.UnusedTime, " +
                "HasHeats = CASE WHEN EXISTS (SELECT 1 FROM REF.Heat h WHERE h.SequenceId = s.SequenceId) THEN 1 ELSE 0 END, " +
                "Tasks = (SELECT COUNT(*) FROM REF.Task t JOIN REF.TaskGroupInstance tgi ON tgi.TaskGroupInstanceId = t.TaskGroupInstanceId " +
                "WHERE tgi.SourceEventId = se.SourceEventId) " +
                "FROM REF.SourceEvent se " +
                "JOIN REF.Sequence s ON s.SequenceId = se.Identifier AND s.TundishId = se.RootId " +
                $"WHERE se.RootId = {tundishId} " +
                "ORDER BY se.[Timestamp] DESC, se.SourceEventId DESC");

            // Null when the tundish has no source event with a matching sequence.
            if (source == null || source.Rows.Count == 0)
                return null;

            var row = source.Rows[0];
            // The sequence counts as never used only when all five tests hold. Example: a set
            // StopperRodOpen, any heat row, or a set UnusedTime gives null, and the install then
            // creates a new sequence.
            var wasNeverOpened = row["StopperRodOpen"] == DBNull.Value
                                 && row["StopperRodClose"] == DBNull.Value
                                 && row["Heats"] == DBNull.Value
                                 && row["UnusedTime"] == DBNull.Value
                                 && Convert.ToInt32(row["HasHeats"]) == 0;
            if (!wasNeverOpened)
                return null;

            // Returns the sequence id with its task count; zero tasks means it can be reused as
            // is.
            return (Convert.ToInt32(row["SequenceId"]), Convert.ToInt32(row["Tasks"]));
        }

        #endregion

        #region Ctor, dispose, information

        /// <summary>
        /// Closes the connection opened in the constructor; any transaction still open on it ends
        /// with it.
        /// </summary>
        public void Dispose()
        {
            _db.Dispose();
        }

        /// <summary>
        /// Opens the connection at construction, so each instance holds a live connection until
        /// disposed.
        /// </summary>
        public TundishDAL(ILogger<TundishDAL> logger,
            IConfiguration configuration,
            TaskGroupInstanceDAL tgiDal)
        {
            _db = new CommonLibrary.Database.Database();
            _cfg = configuration;
            _tgiDAL = tgiDal;
            _log = logger;
            _db.OpenWithLogging(_cfg.GetConnectionString("REF"));
        }

        public TundishPlantOverviewResponse GetPlantOverview()
        {
            // Builds the location map and the counts of items needing attention.
            var response = new TundishPlantOverviewResponse();

            // Locations: one row per location
            var locationRows = vTundishLocation.SelectMany(_db);
            // One DTO per view row.
            var locationList = locationRows.Select(z => new LocationDTO(z));

            // ToDictionary throws if the view returns the same LocationId twice.
            response.Locations = locationList.ToDictionary(x => x.LocationId, x => x);

            // Parts
            var partRows = vPart.SelectMany(_db, $"PartStateId = {(int)PartStateEnum.InStock} " +
                                                $"and PartLifeStateId = {(int)PartLifeStateEnum.Active}");
            // Keeps one entry per part id, the first row met, so a part in several rows of the
            // view is counted once.
            var partList = partRows
                    .Select(z => new PartDTO(z))
                    .GroupBy(x => x.PartId)
                    .Select(g => g.First());

            // partList is a lazy query, so each Count below runs the projection and grouping again
            // over the rows already in memory.
            response.PartsRequiringAttention = new PartsRequiringAttention
            {
                // Tundishes at the vendor whose last refurbishment has no departure date yet
                Tundishes = vPLStatus.SelectMany(_db, $@"
RootStateId = {(int)TundishRootStateEnum.OOSAtVendor} AND LastRefurbishment IS NOT NULL AND JSON_VALUE(LastRefurbishment,'$.DepartureDate') IS NULL
").Count,
                Lids = partList.Count(x => HasAnyComponentType(x, ((int)PartComponentTypeEnum.NewQuickChange).ToString(), ((int)PartComponentTypeEnum.ReQuickChange).ToString())),
                SERT = partList.Count(x => HasAnyComponentType(x, ((int)PartComponentTypeEnum.NewSERT).ToString())),
                NQC = partList.Count(x => HasAnyComponentType(x, ((int)PartComponentTypeEnum.SternQC).ToString()))
            };

            return response;
        }

        /// <summary>
        /// Splits the comma-separated id list and looks for an exact string match, so " 5" with a
        /// space does not match "5". Example: "3,7" with ids "7" gives true; a null list gives
        /// false.
        /// </summary>
        internal static bool HasAnyComponentType(PartDTO part, params string[] ids)
        {
            return (part.ComponentTypeIds ?? "")
                .Split(',', StringSplitOptions.RemoveEmptyEntries)
                .Intersect(ids)
                .Any();
        }

        /// <summary>
        /// Reconciles durable alarms with REF.Root.RootStateId (cheap set-based pass).
        /// </summary>
        private void SyncTundishReadyForUseAlarms()
        {
            // Runs the set-based procedure with no parameters so the alarm rows match the current
            // root states.
            _db.ExecuteStoredProcedure("REF.SyncTundishReadyForUseAlarms", new List<Parameter>());
        }

        /// <summary>
        /// Tundishes still marked "Ready for use" past the alarm trigger. Whether a popup is due is
        /// decided from the stored next-popup time.
        /// </summary>
        public List<TundishReadyForUseAlarmDTO> GetReadyForUseAlarms()
        {
            // Synced first so the active flags read below reflect root states as they are now.
            SyncTundishReadyForUseAlarms();

            // Read straight from the table; null when no row has the alarm code, and the defaults
            // below then apply.
            var config = GetTundishAlarmConfigurationFromTable();

            // Only active alarm rows, joined to their root for the name.
            var data = _db.ExecuteSelect(@"
                SELECT a.RootId, r.RootName, a.ReadyForUseSince, a.NextPopupDueAt
                FROM REF.TundishReadyForUseAlarm a
                INNER JOIN REF.Root r ON r.RootId = a.RootId
                WHERE a.IsActive = 1");

            var result = new List<TundishReadyForUseAlarmDTO>();
            foreach (DataRow row in data.Rows)
            {
                // Passed through as read and also used for the remaining-time text.
                var readyForUseSince = Convert.ToDateTime(row["ReadyForUseSince"]);
                // A popup is due once the stored next-popup time is at or before UTC now. Without
                // configuration the defaults are 7 days, operator required and comments enabled.
                result.Add(new TundishReadyForUseAlarmDTO
                {
                    RootId = Convert.ToInt32(row["RootId"]),
                    RootName = row["RootName"].ToString(),
                    ReadyForUseSince = readyForUseSince,
                    TundishReadyForUseAlarmActive = true,
                    TundishReadyForUsePopupDue = Convert.ToDateTime(row["NextPopupDueAt"]) <= DateTime.UtcNow,
                    TundishReadyForUseRemainingTime = FormatReadyForUseRemainingTime(
                        readyForUseSince, config?.ExpiresAfterDays ?? 7),
                    TundishReadyForUseOperatorRequired = config?.OperatorRequired ?? true,
                    TundishReadyForUseCommentsEnabled = config?.CommentsEnabled ?? true
                });
            }

            return result;
        }

        /// <summary>
        /// Treats the stored time as UTC, adds the expiry days, and floors the minutes left at
        /// zero. Example: 1590 minutes left gives "26 hours 30 minutes"; 45 minutes gives "45
        /// minutes"; a past expiry gives "0 minutes". Hours are not split into days.
        /// </summary>
        private static string FormatReadyForUseRemainingTime(DateTime readyForUseSince, int expiresAfterDays)
        {
            // Keeps the ticks and relabels them as UTC without any shift.
            var readyForUseSinceUtc = new DateTime(readyForUseSince.Ticks, DateTimeKind.Utc);
            var expiration = readyForUseSinceUtc.AddDays(expiresAfterDays);
            var minutes = Math.Max(0, Math.Floor((expiration - DateTime.UtcNow).TotalMinutes));
            var hours = Math.Floor(minutes / 60d);
            var remainingMinutes = minutes % 60d;

            return hours >= 1
                ? $"{hours:0} hours {remainingMinutes:0} minutes"
                : $"{remainingMinutes:0} minutes";
        }

        /// <summary>
        /// Hands the acknowledgement of one or more alarms to a stored procedure after checking the
        /// operator rule.
        /// </summary>
        public ActionResponse AcknowledgeReadyForUseAlarms(
            AcknowledgeTundishReadyForUseAlarmsDTO model,
            string source)
        {
            // A null model, a null list or an empty list is refused before anything is read.
            if (model?.Alarms == null || model.Alarms.Count == 0)
            {
                return new ActionResponse
                {
                    Success = false,
                    Result = "No alarms were provided."
                };
            }

            // Uses the stored-procedure reader, whereas GetReadyForUseAlarms reads the
            // configuration table directly.
            var config = GetTundishAlarmConfiguration();

            // With no configuration an operator is required by default.
            if ((config?.OperatorRequired ?? true) && model.OperatorWorkerId == null)
            {
                return new ActionResponse
                {
                    Success = false,
                    Result = "Operator is required to acknowledge this alarm."
                };
            }

            // The alarms go to the procedure as one JSON array of RootId and ReadyForUseSince
            // pairs; null comments become an empty string.
            var parms = new List<Parameter>
            {
                new Parameter
                {
                    InputDirection = true,
                    Name = "AlarmsJson",
                    value = JsonConvert.SerializeObject(
                        model.Alarms.Select(x => new
                        {
                            x.RootId,
                            x.ReadyForUseSince
                        }))
                },
                new Parameter
                {
                    InputDirection = true,
                    Name = "OperatorWorkerId",
                    value = model.OperatorWorkerId
                },
                new Parameter
                {
                    InputDirection = true,
                    Name = "Comments",
                    value = model.Comments ?? string.Empty
                },
                new Parameter
                {
                    InputDirection = true,
                    Name = "Source",
                    value = source
                }
            };

            // The response does not depend on any rows the procedure returns.
            _db.ExecuteStoredProcedure("REF.AcknowledgeTundishReadyForUseAlarms", parms);

            return new ActionResponse
            {
                Success = true,
                Result = "Success"
            };
        }

        /// <summary>
        /// Null when the procedure returns no rows.
        /// </summary>
        public TundishAlarmConfigurationDTO GetTundishAlarmConfiguration()
        {
            var data = _db.ExecuteStoredProcedure("REF.GetTundishAlarmConfiguration",
                                                  new List<Parameter>());

            // Only the first row is mapped.
            if (data.Rows.Count == 0)
                return null;

            return MapTundishAlarmConfiguration(data.Rows[0]);
        }

        /// <summary>
        /// Reads the one row with the ready-for-use alarm code; TOP 1 picks a single row if several
        /// match.
        /// </summary>
        private TundishAlarmConfigurationDTO GetTundishAlarmConfigurationFromTable()
        {
            var data = _db.ExecuteSelect(@"
                SELECT TOP 1
                    TundishAlarmConfigurationId,
                    AlarmCode,
                    AlarmName,
                    TriggerAfterDays,
                    ExpiresAfterDays,
                    RepeatPopupAfterHours,
                    OperatorRequired,
                    CommentsEnabled,
                    IsActive,
                    UpdateTimestamp,
                    UpdatedBy
                FROM REF.TundishAlarmConfiguration
                WHERE AlarmCode = 'ReadyForUseExpiration'");

            return data.Rows.Count > 0 ? MapTundishAlarmConfiguration(data.Rows[0]) : null;
        }

        /// <summary>
        /// Passes the five settings and the source to the update procedure and returns the saved
        /// configuration.
        /// </summary>
        public TundishAlarmConfigurationDTO UpdateTundishAlarmConfiguration(
            UpdateTundishAlarmConfigurationDTO model,
            string source)
        {
            var parms = new List<Parameter>
            {
                new Parameter
                {
                    InputDirection = true,
                    Name = "TriggerAfterDays",
                    value = model.TriggerAfterDays
                },
                new Parameter
                {
                    InputDirection = true,
                    Name = "ExpiresAfterDays",
                    value = model.ExpiresAfterDays
                },
                new Parameter
                {
                    InputDirection = true,
                    Name = "RepeatPopupAfterHours",
                    value = model.RepeatPopupAfterHours
                },
                new Parameter
                {
                    InputDirection = true,
                    Name = "OperatorRequired",
                    value = model.OperatorRequired
                },
                new Parameter
                {
                    InputDirection = true,
                    Name = "CommentsEnabled",
                    value = model.CommentsEnabled
                },
                new Parameter
                {
                    InputDirection = true,
                    Name = "Source",
                    value = source
                }
            };

            var data = _db.ExecuteStoredProcedure("REF.UpdateTundishAlarmConfiguration", parms);

            // When the procedure returns no row, the configuration is read again through the
            // stored-procedure reader.
            return data.Rows.Count > 0 ? MapTundishAlarmConfiguration(data.Rows[0]) : GetTundishAlarmConfiguration();
        }

        /// <summary>
        /// Only UpdateTimestamp and UpdatedBy may be null; Convert on a null value in any other
        /// column throws InvalidCastException.
        /// </summary>
        private static TundishAlarmConfigurationDTO MapTundishAlarmConfiguration(DataRow row)
        {
            return new TundishAlarmConfigurationDTO
            {
                TundishAlarmConfigurationId = Convert.ToInt32(row["TundishAlarmConfigurationId"]),
                AlarmCode = row["AlarmCode"].ToString(),
                AlarmName = row["AlarmName"].ToString(),
                TriggerAfterDays = Convert.ToInt32(row["TriggerAfterDays"]),
                ExpiresAfterDays = Convert.ToInt32(row["ExpiresAfterDays"]),
                RepeatPopupAfterHours = Convert.ToInt32(row["RepeatPopupAfterHours"]),
                OperatorRequired = Convert.ToBoolean(row["OperatorRequired"]),
                CommentsEnabled = Convert.ToBoolean(row["CommentsEnabled"]),
                IsActive = Convert.ToBoolean(row["IsActive"]),
                UpdateTimestamp = row["UpdateTimestamp"] == DBNull.Value
                    ? (DateTime?)null
                    : Convert.ToDateTime(row["UpdateTimestamp"]),
                UpdatedBy = row["UpdatedBy"] == DBNull.Value ? null : row["UpdatedBy"].ToString()
            };
        }

        /// <summary>
        /// Reads every row of the tundish view with all its columns.
        /// </summary>
        public List<TundishDTO> GetTundishOverview()
        {
            var rows = vTundish.SelectMany(_db);

            var list = rows
                .Select(z => new TundishDTO(z))
                .ToList();

            return list;
        }

        /// <summary>
        /// Reads only the listed columns. The last two names come from nameof, so they follow the
        /// property names of those types.
        /// </summary>
        public List<TundishDTO> GetTundishesFast()
        {
            var rows = vTundish.SelectSpecificColumns(_db, $@"
	            RootId,
	            RootName,
	            LocationId,
	            RootStateId,
	            StateComments,
	            NeedsAttention,
	            AttentionComments,
	            SupervisorInstructions,
	            WorkerComments,
	            SequenceId,
	            SequenceName,
	            StopperRodOpen,
	            StopperRodClose,
	            SequenceStateId,
	            Heats,
	            DeskullTime,
	            AimDeskullTime,
	            TundishCar,
	            SkullWeight,
	            SlagDepth,
	            HoldMinutes,
	            CasterName,
	            MandrelUsed,
	            FirstHeatName,
	            LastHeatName,
	            TaskGroupInstanceId,
	            LocationStateId,
	            TundishFinalSince,
	            {nameof(Root.ReadyForUseSince)},
	            {nameof(vTundish.PreviousDeskullTime)}", "");

            // One DTO per row.
            var list = rows
                .Select(z => new TundishDTO(z))
                .ToList();

            return list;
        }

        /// <summary>
        /// Parsed invariant-culture strings are taken as UTC when they carry no offset and
        /// converted to UTC when they do. A missing or unparseable bound is dropped, so the query
        /// may be open at either end.
        /// </summary>
        public List<vTaskGroupInstance> GetTasksForRoot(int rootId, DateRangeParams dateRangeParams)
        {
            // Try to parse provided date strings
            bool fromParsed = DateTime.TryParse(dateRangeParams.from, DateTimeFormatInfo.InvariantInfo,
                                       DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out DateTime fromDate);
            bool toParsed = DateTime.TryParse(dateRangeParams.to, DateTimeFormatInfo.InvariantInfo,
                                     DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out DateTime toDate);

            // Each parsed bound adds an inclusive condition with millisecond precision.
            string criteria = "";
            if (fromParsed)
                criteria += $" AND CreationTimestamp >= '{fromDate.ToString("yyyy-MM-dd HH:mm:ss.fff")}'";
            if (toParsed)
                criteria += $" AND CreationTimestamp <= '{toDate.ToString("yyyy-MM-dd HH:mm:ss.fff")}'";


            // At most 100 instances for the root, newest first.
            var rows = vTaskGroupInstance.SelectMany(_db, @$"RootId={rootId} {criteria}",
                                                        "CreationTimestamp desc",
                                                        100);

            return rows;
        }

        /// <summary>
        /// Null when the view has no row for the root.
        /// </summary>
        public TundishDTO GetTundishById(int rootId)
        {
            var row = vTundish.SelectMany(_db, $"RootId={rootId}")
                              .FirstOrDefault();

            if (row == null)
                return null;

            var dto = new TundishDTO(row);
            // The open request decides both flags.
            var openRefurbishment = GetOpenRefurbishment(rootId);
            // "Undo" is possible only while the request is still open; once "Departure" is set the
            // tundish is at the vendor for real and the request can no longer be undone
            dto.HasOpenRefurbishment = openRefurbishment != null;
            dto.CanUndoRefurbishment = openRefurbishment != null && openRefurbishment.DepartureDate == null;
            return dto;
        }

        /// <summary>
        /// Collects every tundish root id, then returns up to 100 campaigns across them, newest
        /// install first.
        /// </summary>
        public List<vTundishCampaign> GetCampaigns()
        {
            var roots = Root.SelectMany(_db, $"RootTypeId={ (int)RootTypeEnum.Tundish }").ConvertAll(root => root.RootId);

            return vTundishCampaign.SelectMany(_db, "RootId in (" + string.Join(" , ", roots.ToArray()) + ")", "InstallTime desc", 100);

        }

        /// <summary>
        /// With AssumeUniversal alone the parsed value comes back in local time; the
        /// ToUniversalTime calls below bring it back to UTC for the query.
        /// </summary>
        public List<vTundishCampaign> GetComponentCampaigns(int rootId, int componentTypeId, DateRangeParams dateRangeParams)
        {
            var hasFrom = DateTime.TryParse(dateRangeParams.from, DateTimeFormatInfo.InvariantInfo,
                                DateTimeStyles.AssumeUniversal, out DateTime fromDate);
            var hasTo = DateTime.TryParse(dateRangeParams.to, DateTimeFormatInfo.InvariantInfo,
                                  DateTimeStyles.AssumeUniversal, out DateTime toDate);

            // The window ends at the to bound or now.
            var displayEnd = hasTo ? toDate : DateTime.UtcNow;
            // Without a from bound the window is the 90 days before its end.
            var displayStart = hasFrom ? fromDate : displayEnd.AddDays(-90);

            // A campaign is relevant when it was active at any point within the requested range.
            var campaignCriteria =
                $" AND InstallTime <= '{displayEnd.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss.fff")}'" +
                $" AND (RemoveTime IS NULL OR RemoveTime >= '{displayStart.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss.fff")}')";

            return vTundishCampaign.SelectMany(_db, $"RootId = {rootId} and ComponentTypeId = {componentTypeId} {campaignCriteria}",
                                               "InstallTime desc", 0);

        }

        #endregion

        #region Location
        /// <summary>
        /// Moves a tundish to a location, clearing an inactive occupant or, when allowed, bumping
        /// an active one to the next free tundish location. Failures are returned, not thrown, so
        /// callers in a transaction decide whether to roll back.
        /// </summary>
        public ActionResponse ChangeTundishLocation(int rootId, int locationId, string source,
            CommonLibrary.Database.Database database = null,
            bool allowBump = true)
        {
            // Uses the caller's connection so a move inside a transaction sees and joins its
            // writes.
            var db = database ?? _db;
            // The root is loaded here even when the caller has its own copy, so the caller must
            // re-read after the move.
            var root = Root.SelectMany(db, $"RootId={rootId}").FirstOrDefault();
            if (root == null)
            {
                return new ActionResponse { Success = false, Result = "Root not found " };
            }

            // An unknown location fails before any write.
            var location = Location.SelectMany(db, $"LocationId={locationId}").FirstOrDefault();
            if (location == null)
            {
                return new ActionResponse { Success = false, Result = "Location not found " };
            }

            // Looked up before the type and active checks; the first root found at the location
            // counts as its occupant.
            var occupantRoot = Root.SelectMany(db, $"LocationId={location.LocationId}").FirstOrDefault();

            // Only tundish roots can be moved here.
            if (root.RootTypeId != (int)RootTypeEnum.Tundish)
                return new ActionResponse { Success = false, Result = "Root " + root.RootName + " is not a Tundish" };

            // An inactive tundish cannot be moved, though it can be released from a location by an
            // incoming one.
            if (!root.IsActive)
                return new ActionResponse { Success = false, Result = "Tundish " + root.RootName + " is inactive and cannot be moved" };
            // Already there counts as success, with no event logged.
            if (root.LocationId == location.LocationId)
                return new ActionResponse { Success = true, Result = $"Root {root.RootName} already in Location {location.LocationName} " };

            // An inactive occupant is released rather than bumped and does not need allowBump.
            if (occupantRoot != null && !occupantRoot.IsActive)
            {
                var releaseResult = ReleaseInactiveTundishLocation(db, occupantRoot, root, location);
                if (!releaseResult.Success)
                    return releaseResult;
            }
            else if (occupantRoot != null)
            {
                // Without bumping, an active occupant makes the move fail and nothing is written.
                if (!allowBump)
                {
                    return new ActionResponse
                    {
                        Success = false,
                        Result = "Location " + location.LocationName + " is already occupied by " + occupantRoot.RootName
                    };
                }

                // Get next non taken location
                var nextLocation = Helpers.GetAvailableLocationForTundish(db);
                // No free location for the occupant means the move fails with nothing written.
                if (nextLocation == null)
                {
                    return new ActionResponse
                    {
                        Success = false,
                        Result = $"Location {location.LocationName} Taken by {occupantRoot.RootName} and not Queue left"
                    };
                }

                // The occupant is moved first so the target is empty when the incoming root is
                // written.
                occupantRoot.LocationId = nextLocation.LocationId;
                if (!occupantRoot.Update(db))
                {
                    return new ActionResponse
                    {
                        Success = false,
                        Result = "Could not move " + occupantRoot.RootName + " to the queue"
                    };
                }

                // The bump event is logged on the incoming root, naming both tundishes and both
                // locations.
                Helpers.LogRootEvent(db, root, RootEventTypeEnum.Bump,
                    $" Root {occupantRoot.RootName} bumped from {location.LocationName} to {nextLocation.LocationName} by {root.RootName} ");

                _log.LogInformation($" Root {occupantRoot.RootName} bumped from {location.LocationName} to {nextLocation.LocationName} by {root.RootName} ");
            }

            // Move root to location
            root.LocationId = location.LocationId;
            // A failed update returns failure after the occupant may already have been moved.
            if (!root.Update(db))
            {
                return new ActionResponse
                {
                    Success = false,
                    Result = "Could not move " + root.RootName + " to " + location.LocationName
                };
            }

            // The move event names the source, while the bump event names the incoming root.
            Helpers.LogRootEvent(db, root, RootEventTypeEnum.Move,
                                 $" Root {root.RootName} moved to {location.LocationName} by {source} ");

            _log.LogInformation($" Root {root.RootName} moved to {location.LocationName} by {source} ");

            // A null Result on success; callers use Result?.ToString() with their own fallback
            // text.
            return new ActionResponse
            {
                Success = true,
                Result = null
            };
        }

        /// <summary>
        /// Clears the inactive root's location so the incoming root can take it, then logs the
        /// release on the inactive root.
        /// </summary>
        private ActionResponse ReleaseInactiveTundishLocation(CommonLibrary.Database.Database db,
                                                              Root inactiveRoot,
                                                              Root incomingRoot,
                                                              Location location)
        {
            // An inactive tundish is a physical placeholder left in a location. It does not count as
            // occupying that location for new moves, so release it before putting the new root there.
            inactiveRoot.LocationId = null;

            // A failed update stops the move before the incoming root is written.
            if (!inactiveRoot.Update(db))
            {
                return new ActionResponse
                {
                    Success = false,
                    Result = "Could not release " + location.LocationName +
                             " from inactive tundish " + inactiveRoot.RootName
                };
            }

            // Logged under the Bump event type on the inactive root.
            Helpers.LogRootEvent(db, inactiveRoot, RootEventTypeEnum.Bump,
                                 $" Inactive Root {inactiveRoot.RootName} removed from {location.LocationName} by {incomingRoot.RootName} ");

            _log.LogWarning($" Inactive Root {inactiveRoot.RootName} removed from {location.LocationName} by {incomingRoot.RootName} ");

            // Success lets the caller continue with the move.
            return new ActionResponse
            {
                Success = true,
                Result = null
            };
        }


        /// <summary>
        /// Moves a tundish to the strip location after its stopper rod closes, bumping any active
        /// occupant, and sets its state from the location types.
        /// </summary>
        public ActionResponse RotateTundishesAfterStopperRodClose(int rootId, string source)
        {
            // First() throws when the root id does not exist.
            var root = Root.SelectMany(_db, $"RootId={rootId}").First();

            if (!root.IsActive)
                return new ActionResponse { Success = false, Result = "Tundish " + root.RootName + " is inactive and cannot be moved" };

            // 1. Locate the strip-out location
            var locationStripOut = Location.SelectMany(_db, $"LocationName LIKE '%Strip%'").First();
            // Null when the root has no location; the state rule then uses only the target's type.
            var previousLocation = Location.SelectMany(_db, $"LocationId={root.LocationId}").FirstOrDefault();
            // The first root at the strip location counts as its occupant.
            var occupantRoot = Root.SelectMany(_db, $"LocationId={locationStripOut.LocationId}").FirstOrDefault();


            // Already there counts as success with no state change.
            if (root.LocationId == locationStripOut.LocationId)
                return new ActionResponse { Success = true, Result = $"Root {root.RootName} already in Location {locationStripOut.LocationName} " };

            // An inactive occupant is released, as in ChangeTundishLocation.
            if (occupantRoot != null && !occupantRoot.IsActive)
            {
                var releaseResult = ReleaseInactiveTundishLocation(_db, occupantRoot, root, locationStripOut);
                if (!releaseResult.Success)
                    return releaseResult;
            }
            else if (occupantRoot != null)
            {
                // An active occupant is always bumped here; there is no flag to refuse.
                var locationTundishAvailable = Helpers.GetAvailableLocationForTundish(_db);
                if (locationTundishAvailable == null)
                    return new ActionResponse
                    {
                        Success = false,
                        Result = $"Location {locationStripOut.LocationName} Taken by {occupantRoot.RootName} and not Queue left"
                    };

                // The occupant is moved before the incoming root is written.
                occupantRoot.LocationId = locationTundishAvailable.LocationId;
                occupantRoot.Update();

                // Logged on the incoming root, naming both tundishes.
                Helpers.LogRootEvent(_db, root, RootEventTypeEnum.Bump,
                    $" Root {occupantRoot.RootName} bumped from {locationStripOut.LocationName} to {locationTundishAvailable.LocationName} by {root.RootName} ");

                _log.LogInformation($" Root {occupantRoot.RootName} bumped from {locationStripOut.LocationName} to {locationTundishAvailable.LocationName} by {root.RootName} ");
            }

            // Move root to location out
            root.LocationId = locationStripOut.LocationId;
            // The target is found by name, so its type is checked here. A strip-type target puts
            // the tundish in 'OOS - At Vendor'; otherwise a tundish leaving a strip-type location
            // goes back In Service; otherwise the state is kept.
            if (locationStripOut.LocationTypeId == (int)LocationTypeEnum.Strip)
                root.RootStateId = (int)TundishRootStateEnum.OOSAtVendor;
            else if (previousLocation != null && previousLocation.LocationTypeId == (int)LocationTypeEnum.Strip)
                root.RootStateId = (int)TundishRootStateEnum.InService;

            // Location and state are saved in one update.
            root.Update();

            Helpers.LogRootEvent(_db, root, RootEventTypeEnum.Move,
                                 $" Root {root.RootName} moved to {locationStripOut.LocationName} by {source} ");

            _log.LogInformation($" Root {root.RootName} moved to {locationStripOut.LocationName} by {source} ");

            // Success with a null Result, matching ChangeTundishLocation.
            return new ActionResponse
            {
                Success = true,
                Result = null
            };

        }
        #endregion
    }
}
