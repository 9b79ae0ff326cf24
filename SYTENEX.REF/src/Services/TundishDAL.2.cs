/*
 * Runs the tundish lifecycle in the REF database. It moves a tundish between the In Service, 'OOS
 * - At Vendor' and 'OOS - Returned - Maintenance' states together with its refurbishment records,
 * installs permanent linings, relocates tundishes between locations, and reads overviews,
 * campaigns and ready-for-use alarms. All methods work through the one Database connection opened
 * in the constructor, and methods that take a Database argument fall back to it, so calls made
 * inside a workflow run on the connection that holds its transaction. The vendor workflow methods
 * begin a transaction, take an exclusive application lock, check the tundish state and its open
 * refurbishment, write, and commit; they roll back on any refusal or caught exception.
 * ChangeTundishCurrentStatus is the generic entry point: it hands the workflow transitions to
 * their own methods and otherwise sets location and state directly.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using System.Globalization;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using WELSAVAN.Core.API.Models;

using SYTENEX.REF.Models;
using MES.Framework.API.REF.FormModels;
using CommonLibrary.Database;
using bravilor;

namespace SYTENEX.REF.Services
{
    public class TundishDAL : IDisposable
    {
        /// <summary>
        /// Disposes only the connection this instance opened in its constructor; the injected
        /// TaskGroupInstanceDAL is not disposed here.
        /// </summary>
        public void Dispose() { _db.Dispose(); }
        /// <summary>
        /// The single connection every method uses. Transactions begun by the workflow methods live
        /// on it, and the optional Database parameters default to it, so nested calls made with it
        /// stay inside the caller's transaction.
        /// </summary>
        private readonly Database _db;
        private readonly IConfiguration _cfg;
        private readonly ILogger<TundishDAL> _log;
        /// <summary>
        /// Used only by CreateAnonymousSequenceAfterRelining, to create or reuse the task group
        /// instance of the new sequence.
        /// </summary>
        private readonly TaskGroupInstanceDAL _tgiDAL;

        public TundishDAL(ILogger<TundishDAL> logger, IConfiguration configuration, TaskGroupInstanceDAL tgiDal)
        {
            _db = new Database();
            _cfg = configuration;
            _tgiDAL = tgiDal;
            _log = logger;
            // The connection is opened here with the "REF" connection string, so an instance can
            // query at once and holds the connection until Dispose.
            _db.OpenWithLogging(_cfg.GetConnectionString("REF"));
        }

        /// <summary>
        /// The refurbishment the tundish is currently in: the most recently requested record that has
        /// not been installed yet. Falls back to the most recently requested record when the tundish
        /// has no open one.
        /// </summary>
        public PLRefurbishment GetCurrentRefurbishment(int tundishId, Database database = null)
        {
            // The sort puts records with no LiningInstalledDate first, because the CASE yields 0
            // for them and 1 otherwise. Ties are broken by newest RefurbishRequiredDate, then
            // highest id, and the limit of 1 keeps the top row. Example: an open record required
            // last month and an installed one required last week gives the open one. With no open
            // record the newest installed one is returned, and null only when the tundish has no
            // records.
            var database_ = database ?? _db;
            return PLRefurbishment.SelectMany(database_, $"TundishId = {tundishId}", "CASE WHEN LiningInstalledDate IS NULL THEN 0 ELSE 1 END, RefurbishRequiredDate desc, PLRefurbishmentId desc", 1).FirstOrDefault();
        }

        /// <summary>
        /// The open refurbishment of a tundish: the one that has not been installed yet.
        /// Null when there is no open request.
        /// </summary>
        public PLRefurbishment GetOpenRefurbishment(int tundishId, Database database = null)
        {
            var database_ = database ?? _db;
            // If several records are open, the one with the highest PLRefurbishmentId wins. The
            // workflow methods use a non-null result as the sign that a vendor cycle is in
            // progress.
            return PLRefurbishment.SelectMany(database_, $"TundishId = {tundishId} AND LiningInstalledDate IS NULL", "PLRefurbishmentId desc", 1).FirstOrDefault();
        }

        /// <summary>
        /// Serializes every tundish service transition. Taken inside the transaction as an Exclusive
        /// transaction-owned applock, so it is released when the transaction commits or rolls back.
        /// </summary>
        private bool AcquireTundishWorkflowLock()
        {
            // sp_getapplock returns 0 when the lock is granted at once and 1 when granted after
            // waiting; it returns a negative value on timeout, cancel, deadlock or error. The
            // resource name is fixed, so transitions on different tundishes also wait for each
            // other, up to 10 seconds. Because the owner is the transaction, this must be called
            // after BeginTransaction.
            var result = _db.ExecuteSelect("DECLARE @result int; EXEC @result = sys.sp_getapplock @Resource = 'REF.TundishWorkflow', @LockMode = 'Exclusive', @LockOwner = 'Transaction', @LockTimeout = 10000; SELECT @result AS Result;");
            // Success needs exactly one returned row with a non-negative Result.
            return result.Rows.Count == 1 && result.Rows[0].GetInt("Result") >= 0;
        }

        /// <summary>
        /// Used for refusals after the transaction has begun. It rolls back, which also releases
        /// the applock, and builds the failed response. Callers return it directly, so the catch
        /// block's rollback does not run a second time on these paths.
        /// </summary>
        private ActionResponse RollbackTundishFailure(string result)
        {
            RollbackTundishTransaction();

            return new ActionResponse { Success = false, Result = result };
        }

        /// <summary>
        /// Undoes a refurbishment request before the tundish leaves for the vendor:
        /// the refurbishment record is deleted, the tundish goes from 'OOS - At Vendor' back to
        /// 'In Service' and it is moved to a free build stand.
        /// </summary>
        public ActionResponse UndoRefurbishmentRequest(int rootId, int? locationId, int? workerId, string source)
        {
            // Records whether a rollback is still owed. It is set once BeginTransaction succeeds
            // and cleared right after commit, so the catch block rolls back only a live
            // transaction and never undoes committed work.
            bool transactionStarted = false;

            try
            {
                if (!_db.BeginTransaction())
                {
                    return new ActionResponse { Success = false, Result = "Could not start the transaction" };
                }

                transactionStarted = true;

                // The lock is taken before the tundish is read, so the state check and the writes
                // below cannot interleave with another transition.
                if (!AcquireTundishWorkflowLock())
                {
                    return RollbackTundishFailure("Could not lock the tundish workflow; please try again");
                }

                var root = Root.SelectOne(_db, rootId);
                if (root == null)
                {
                    return RollbackTundishFailure($"Tundish {rootId} not found");
                }

                // Only a tundish in 301 can have its request undone; any other state is refused
                // before anything is written.
                if (root.RootStateId != (int)RootStateEnum.OOSAtVendor)
                {
                    return RollbackTundishFailure($"Tundish {rootId} is not in 'OOS - At Vendor' (301); current state {root.RootStateId}");
                }

                var refurbishment = GetOpenRefurbishment(rootId);
                // A missing open record is allowed and handled further down. An open record that
                // already has a DepartureDate means the tundish has left, so the undo is refused.
                if (refurbishment?.DepartureDate != null)
                {
                    return RollbackTundishFailure($"Tundish {rootId} already departed to the vendor on {refurbishment.DepartureDate:g}; the refurbishment request can no longer be undone");
                }

                // The build stand is checked before any write, so a missing or taken stand leaves
                // everything unchanged after the rollback.
                if (!locationId.HasValue || !Helpers.IsAvailableBuildStand(_db, locationId.Value))
                {
                    return RollbackTundishFailure("A free build stand is required to put the tundish back In Service");
                }

                var workerName = workerId.HasValue ? Worker.SelectOne(_db, workerId.Value)?.WorkerName : null;

                if (refurbishment != null)
                {
                    var requestedByName = refurbishment.RefurbishRequiredByWorkerId.HasValue
                        ? Worker.SelectOne(_db, refurbishment.RefurbishRequiredByWorkerId.Value)?.WorkerName
                        : null;

                    // The event is written before the delete so its text can still quote the
                    // record's id, required date and requester. Both are in the transaction, so a
                    // failed delete or a later failure rolls the event back as well.
                    Helpers.LogRootEvent(_db, root, RootEventTypeEnum.UndoRefurbishmentRequest,
                        $"Refurbishment request canceled for Tundish {root.RootName} by {workerName ?? source}. " +
                        $"Deleted request #{refurbishment.PLRefurbishmentId} " +
                        $"(required on {refurbishment.RefurbishRequiredDate:g} by {requestedByName ?? "unknown worker"})",
                        refurbishment.Comments ?? "");

                    // Failures after writes throw instead of returning, so that the catch block
                    // rolls back and logs the exception.
                    if (!refurbishment.Delete(_db))
                    {
                        throw new InvalidOperationException("Failed to delete the refurbishment request");
                    }
                }
                else
                {
                    // With no open record the tundish is still put back In Service; only the event
                    // text differs.
                    Helpers.LogRootEvent(_db, root, RootEventTypeEnum.UndoRefurbishmentRequest,
                        $"Tundish {root.RootName} put back In Service from 'OOS - At Vendor' by {workerName ?? source}. " +
                        "No open refurbishment request was found to cancel", "");
                }

                root.RootStateId = (int)RootStateEnum.InService;
                if (!root.Update(_db))
                {
                    throw new InvalidOperationException("Failed to update the tundish state");
                }

                // The move runs on the transaction's connection with allowBump false. If another
                // tundish took the stand after the check above, the move fails instead of bumping
                // it, and the throw rolls back the deletion and the state change.
                var move = ChangeTundishLocation(rootId, locationId.Value, source, _db, false);
                if (!move.Success)
                {
                    throw new InvalidOperationException(move.Result?.ToString() ?? "Failed to move the tundish");
                }

                if (!_db.CommitTransaction())
                {
                    throw new InvalidOperationException("Failed to commit the transaction");
                }

                transactionStarted = false;

                return new ActionResponse { Success = true, Result = $"Refurbishment request canceled. Tundish {rootId} is back In Service" };
            }
            catch (Exception ex)
            {
                if (transactionStarted)
                {
                    RollbackTundishTransaction();
                }

                _log.LogError(ex, "Error undoing refurbishment request for Tundish {RootId}", rootId);
                // The exception message is passed to the caller in Result as well as being logged.
                return new ActionResponse { Success = false, Result = $"Error undoing the refurbishment request of Tundish {rootId}: {ex.Message}" };
            }
        }

        /// <summary>
        /// Takes an In Service tundish out of service for maintenance, without sending it to the vendor.
        /// </summary>
        public ActionResponse PutTundishInMaintenance(int rootId, int? workerId, string comments, string source)
        {
            try
            {
                // Runs without a transaction or the workflow lock, so each write below is saved as
                // soon as it is made.
                var root = Root.SelectOne(_db, rootId);
                if (root == null)
                {
                    return new ActionResponse { Success = false, Result = $"Tundish {rootId} not found" };
                }

                if (root.RootStateId != (int)RootStateEnum.InService)
                {
                    return new ActionResponse { Success = false, Result = $"Tundish {rootId} is not 'In Service' (302); current state {root.RootStateId}" };
                }

                // The worker is required only after the state check, so a tundish in the wrong
                // state reports its state first.
                if (!workerId.HasValue)
                {
                    return new ActionResponse { Success = false, Result = "A worker is required to put the tundish in maintenance" };
                }

                var workerName = Worker.SelectOne(_db, workerId.Value)?.WorkerName;

                // The state is saved before a location is sought. A full maintenance queue
                // therefore still leaves the tundish in 303 at its old location, with a second
                // event recording that.
                root.RootStateId = (int)RootStateEnum.OOSReturnedMaintenance;
                root.Update();

                Helpers.LogRootEvent(_db, root, RootEventTypeEnum.TundishToMaintenance,
                    $"Tundish {root.RootName} put in maintenance (no vendor refurbishment) by {workerName ?? source}",
                    comments ?? "");

                var location = Helpers.GetAvailableTundishLocationInReturnedQueue(_db);
                if (location != null)
                {
                    // Bumping is allowed here, and the move's response is not used, so the method
                    // reports success whether or not the move happened.
                    ChangeTundishLocation(rootId, location.LocationId, source, null, true);
                }
                else
                {
                    Helpers.LogRootEvent(_db, root, RootEventTypeEnum.TundishToMaintenance,
                        $"Tundish {root.RootName} is in maintenance but the maintenance queue is full: it was not relocated",
                        "");
                }

                return new ActionResponse { Success = true, Result = $"Tundish {rootId} was put in maintenance" };
            }
            catch (Exception ex)
            {
                _log.LogError(ex, "Error putting Tundish {RootId} in maintenance", rootId);
                return new ActionResponse { Success = false, Result = $"Error putting Tundish {rootId} in maintenance: {ex.Message}" };
            }
        }

        /// <summary>
        /// Puts a tundish that is in maintenance back In Service without changing its lining.
        /// </summary>
        public ActionResponse ReturnTundishToService(int rootId, int? locationId, int? workerId, string source)
        {
            try
            {
                var root = Root.SelectOne(_db, rootId);
                if (root == null)
                {
                    return new ActionResponse { Success = false, Result = $"Tundish {rootId} not found" };
                }

                if (root.RootStateId != (int)RootStateEnum.OOSReturnedMaintenance)
                {
                    return new ActionResponse { Success = false, Result = $"Tundish {rootId} is not in 'OOS - Returned - Maintenance' (303); current state {root.RootStateId}" };
                }

                // An open record means the tundish came back from the vendor. This path would not
                // close that record, so such tundishes must use ChangePermanentLining, which
                // closes it and starts a new sequence.
                if (GetOpenRefurbishment(rootId) != null)
                {
                    return new ActionResponse { Success = false, Result = $"Tundish {rootId} returned from the vendor and needs a new permanent lining: " +
                            "use 'Change Permanent Lining' to put it back In Service" };
                }

                if (!workerId.HasValue)
                {
                    return new ActionResponse { Success = false, Result = "A worker is required to put the tundish back In Service" };
                }

                // The stand must be named and free before the state changes; the checks run in
                // this order, so a missing worker is reported before a missing stand.
                if (!locationId.HasValue || !Helpers.IsAvailableBuildStand(_db, locationId.Value))
                {
                    return new ActionResponse { Success = false, Result = "A free build stand is required to put the tundish back In Service" };
                }

                var workerName = Worker.SelectOne(_db, workerId.Value)?.WorkerName;

                // The state is saved before the move. If the move below does not happen, the
                // tundish is In Service at its previous location.
                root.RootStateId = (int)RootStateEnum.InService;
                root.Update();

                Helpers.LogRootEvent(_db, root, RootEventTypeEnum.TundishBackToService,
                    $"Tundish {root.RootName} back In Service from maintenance (no permanent lining change) by {workerName ?? source}",
                    "");

                // Bumping is allowed, and the response is not used.
                ChangeTundishLocation(rootId, locationId.Value, source, null, true);

                return new ActionResponse { Success = true, Result = $"Tundish {rootId} is back In Service" };
            }
            catch (Exception ex)
            {
                _log.LogError(ex, "Error returning Tundish {RootId} to service", rootId);
                return new ActionResponse { Success = false, Result = $"Error returning Tundish {rootId} to service: {ex.Message}" };
            }
        }

        /// <summary>
        /// Sends an In Service tundish to the vendor. It creates the open refurbishment record,
        /// sets state 301, and moves the tundish to a free OOS location when one exists. It runs
        /// in one transaction under the tundish workflow lock.
        /// </summary>
        public ActionResponse PutTundishOutOfService(int rootId, int workerId, string comments, string source, string supervisorInstructions = null, string operatorComments = null, string stateComments = null)
        {
            var transactionStarted = false;

            try
            {
                if (!_db.BeginTransaction())
                {
                    return new ActionResponse { Success = false, Result = "Could not start the transaction" };
                }

                transactionStarted = true;

                if (!AcquireTundishWorkflowLock())
                {
                    return RollbackTundishFailure("Could not lock the tundish workflow; please try again");
                }

                // The tundish is read through a where clause; a missing id gives no rows, which is
                // treated as not found.
                var ssql = $"RootId = {rootId}";
                var root = Root.SelectMany(_db, ssql, "").FirstOrDefault();
                if (root == null)
                {
                    return RollbackTundishFailure($"Tundish {rootId} not found");
                }
                // A tundish already in 301 gets its own message; any other state than In Service
                // is then refused with its state id.
                if (root.RootStateId == (int)RootStateEnum.OOSAtVendor)
                {
                    return RollbackTundishFailure($"Tundish is already out of service");
                }
                if (root.RootStateId != (int)RootStateEnum.InService)
                {
                    return RollbackTundishFailure($"Only a tundish 'In Service' (302) can be sent to the vendor; " +
                            $"Tundish {rootId} is in state {root.RootStateId}");
                }

                var refurbishment = new PLRefurbishment(_db);
                refurbishment.TundishId = root.RootId;
                // The required date is the server's local time from DateTime.Now.
                // InsertHistoricRelining reads this field as local time when it compares against
                // it.
                refurbishment.RefurbishRequiredDate = DateTime.Now;
                refurbishment.RefurbishRequiredByWorkerId = workerId;
                refurbishment.Comments = comments ?? "";
                // A comment longer than the limit keeps only its first CommentsMaxLength
                // characters; the same cut text goes into the event logged below.
                if (refurbishment.Comments.Length > PLRefurbishment.CommentsMaxLength)
                {
                    refurbishment.Comments = refurbishment.Comments.Substring(0, PLRefurbishment.CommentsMaxLength);
                }

                // The insert and the root update share one transaction, so a later failure
                // rolls the refurbishment record back.
                var insertRes = refurbishment.Insert();

                // The state is only set in memory here. The single root.Update further down saves
                // it together with any comment changes.
                root.RootStateId = (int)RootStateEnum.OOSAtVendor;

                var workerName = Worker.SelectOne(_db, workerId)?.WorkerName;
                // The request number is the identity returned by the insert; it is left empty in
                // the text when the insert returned none.
                Helpers.LogRootEvent(_db, root, RootEventTypeEnum.TundishToRefurbish,
                    $"Refurbishment requested for Tundish {root.RootName} by {workerName ?? source}. " +
                    $"Request #{insertRes?.Identity32}",
                    refurbishment.Comments ?? "");

                // Each of these three text fields changes only when the new value is not blank and
                // differs from the stored one, so blank inputs keep the existing text. Each change
                // logs its own ChangeState event.
                if (!string.IsNullOrWhiteSpace(supervisorInstructions) && root.SupervisorInstructions != supervisorInstructions)
                {
                    root.SupervisorInstructions = supervisorInstructions;
                    Helpers.LogRootEvent(_db, root, RootEventTypeEnum.ChangeState, "Supervisor Instructions [" + root.SupervisorInstructions + "] changed by " + source, "");
                }
                if (!string.IsNullOrWhiteSpace(stateComments) && root.StateComments != stateComments)
                {
                    root.StateComments = stateComments;
                    Helpers.LogRootEvent(_db, root, RootEventTypeEnum.ChangeState, "State Comments [" + root.StateComments + "] changed by " + source, "");
                }
                if (!string.IsNullOrWhiteSpace(operatorComments) && root.WorkerComments != operatorComments)
                {
                    root.WorkerComments = operatorComments;
                    Helpers.LogRootEvent(_db, root, RootEventTypeEnum.ChangeState, "Worker Comments [" + root.WorkerComments + "] changed by " + source, "");
                }

                root.Update();

                // An OOS location is optional. When none is free, the tundish keeps its location
                // but is still committed in 301 with its open record.
                var availableLocation = Helpers.GetAvailableTundishLocationInOOS(_db);

                if (availableLocation != null)
                {
                    // A null database resolves to _db, the connection that holds the transaction.
                    // Bumping is allowed, so an occupant may be moved to a queue, and the response
                    // is not used.
                    ChangeTundishLocation(root.RootId, availableLocation.LocationId, source, null, true);
                }

                if (!_db.CommitTransaction())
                {
                    throw new InvalidOperationException("Failed to commit the transaction");
                }

                transactionStarted = false;

                return new ActionResponse { Success = true, Result = $"Tundish {rootId} was put Out Of Service" };

            }
            catch (Exception ex)
            {
                if (transactionStarted)
                {
                    RollbackTundishTransaction();
                }

                _log.LogError(ex, " Error in Change Part State");
                return new ActionResponse { Success = false, Result = $"Set Tundish {rootId} to OOS with Comments: {comments} error {ex.Message}" };
            }
        }

        /// <summary>
        /// Errors raised by the rollback are logged and swallowed, so the caller can still return
        /// its own failure response. The applock belongs to the transaction and is released with
        /// it.
        /// </summary>
        private void RollbackTundishTransaction()
        {
            try
            {
                _db.RollbackTransaction();
            }
            catch (Exception ex)
            {
                _log.LogError(ex, "Error rolling back tundish transaction");
            }
        }

        /// <summary>
        /// Records the arrival of the tundish from the vendor and moves it to a maintenance location,
        /// so it can be put back In Service with ChangePermanentLining.
        /// </summary>
        public ActionResponse ReceivePermanentLining(int tundishId, DateTime? arrivalDate, string source)
        {
            var transactionStarted = false;
            // The date is converted and checked before any database work, so a missing Arrival
            // Date returns without starting a transaction.
            var arrivalDateUtc = ToUtc(arrivalDate);

            if (!arrivalDateUtc.HasValue)
            {
                return new ActionResponse { Success = false, Result = "An Arrival Date is required" };
            }

            try
            {
                if (!_db.BeginTransaction())
                {
                    return new ActionResponse { Success = false, Result = "Could not start the transaction" };
                }

                transactionStarted = true;

                if (!AcquireTundishWorkflowLock())
                {
                    return RollbackTundishFailure("Could not lock the tundish workflow; please try again");
                }

                var root = Root.SelectOne(_db, tundishId);
                if (root == null)
                {
                    return RollbackTundishFailure($"Tundish {tundishId} not found");
                }

                if (root.RootStateId != (int)RootStateEnum.OOSAtVendor)
                {
                    return RollbackTundishFailure($"Tundish {tundishId} is not in 'OOS - At Vendor' (301); current state {root.RootStateId}");
                }

                // The open record is required, because the arrival date is written onto it.
                var refurbishment = GetOpenRefurbishment(tundishId);
                if (refurbishment == null)
                {
                    return RollbackTundishFailure($"Tundish {tundishId} has no open refurbishment request");
                }

                // The queue location is looked up before any write. A full queue refuses the
                // receive and leaves the record, the state and the location untouched.
                var location = Helpers.GetAvailableTundishLocationInReturnedQueue(_db);
                if (location == null)
                {
                    return RollbackTundishFailure("No free returned-from-vendor maintenance queue location is available");
                }

                // ToUtc stores a Local input converted to UTC; any other kind is stored with its
                // clock value unchanged.
                refurbishment.ArrivalDate = arrivalDateUtc;
                if (!refurbishment.Update(_db))
                {
                    throw new InvalidOperationException("Failed to update the refurbishment arrival date");
                }

                root.RootStateId = (int)RootStateEnum.OOSReturnedMaintenance;
                if (!root.Update(_db))
                {
                    throw new InvalidOperationException("Failed to update the tundish state");
                }

                // allowBump is false, so a location taken since the lookup makes the move fail.
                // The throw then rolls back the arrival date and the state.
                var move = ChangeTundishLocation(tundishId, location.LocationId, source, _db, false);
                if (!move.Success)
                {
                    throw new InvalidOperationException(move.Result?.ToString() ?? "Failed to move the tundish");
                }

                var vendorName = refurbishment.RefurbishVendorId.HasValue
                    ? Vendor.SelectOne(_db, refurbishment.RefurbishVendorId.Value)?.VendorName
                    : null;

                // The tundish is read again after the move so the event carries its new location;
                // the in-memory object is used if that read returns null.
                var refreshed = Root.SelectOne(_db, tundishId) ?? root;
                Helpers.LogRootEvent(_db, refreshed, RootEventTypeEnum.ReceiveTundishFromVendor,
                    $"Tundish {refreshed.RootName} returned from {vendorName ?? "the vendor"} on {arrivalDateUtc:g}. " +
                    "It is now waiting for a new permanent lining",
                    refurbishment.Comments ?? "");

                if (!_db.CommitTransaction())
                {
                    throw new InvalidOperationException("Failed to commit the transaction");
                }

                transactionStarted = false;

                return new ActionResponse { Success = true, Result = $"Tundish {tundishId} returned from the vendor" };
            }
            catch (Exception ex)
            {
                if (transactionStarted)
                {
                    RollbackTundishTransaction();
                }

                _log.LogError(ex, "Error receiving permanent lining for Tundish {RootId}", tundishId);
                return new ActionResponse { Success = false, Result = $"Error receiving permanent lining for Tundish {tundishId}: {ex.Message}" };
            }
        }

        /// <summary>
        /// Edits the dates and comments of a refurbishment record; the tundish state is not changed.
        /// The Arrival Date of a tundish still at the vendor is set by the receive action, not here.
        /// </summary>
        public ActionResponse UpdatePermanentLiningRefurbishment(int? tundishId, int? plRefurbishmentId, ChangePLRefurbishment model, string source, bool canSetDepartureDate, bool canSetArrivalDate)
        {
            var transactionStarted = false;

            try
            {
                if (!_db.BeginTransaction())
                {
                    return new ActionResponse { Success = false, Result = "Could not start the transaction" };
                }

                transactionStarted = true;

                if (!AcquireTundishWorkflowLock())
                {
                    return RollbackTundishFailure("Could not lock the tundish workflow; please try again");
                }

                PLRefurbishment refurbishment = null;
                if (plRefurbishmentId != null)
                {
                    // When both ids are given, the tundish id narrows the match, so a record
                    // belonging to another tundish is reported as no longer available.
                    var where = tundishId != null ? $" AND TundishId = {tundishId}" : "";
                    refurbishment = PLRefurbishment.SelectMany(_db, $"PLRefurbishmentId = {plRefurbishmentId}{where}", "").FirstOrDefault();
                    if (refurbishment == null)
                    {
                        return RollbackTundishFailure($"Refurbishment {plRefurbishmentId} is no longer available");
                    }
                }
                else if (tundishId != null)
                {
                    // Without a record id the current refurbishment is edited. When the tundish
                    // has no open record, that is its newest installed one.
                    refurbishment = GetCurrentRefurbishment((int)tundishId);
                    if (refurbishment == null)
                    {
                        return RollbackTundishFailure($"No refurbishment record found for Tundish {tundishId}");
                    }
                }
                else
                {
                    return RollbackTundishFailure("TundishId and PLRefurbishmentId are null. Can't find refurbishment record");
                }

                // Nullable DateTime comparison is exact, so any difference counts as a change,
                // down to the tick. Matching values, including both null, need no permission.
                if (refurbishment.DepartureDate != model.DepartureDate && !canSetDepartureDate)
                {
                    return RollbackTundishFailure("The current user cannot change Departure Date");
                }

                // This rule applies only when the Arrival Date actually changes. Tundishes in 301
                // must go through ReceivePermanentLining so that state and location change as
                // well. Without a tundish id the record's own tundish is checked.
                if (refurbishment.ArrivalDate != model.ArrivalDate)
                {
                    // The record's own tundish is used when no tundish id was given. If no tundish
                    // is found, the state rule is skipped and only the permission below applies.
                    Root root_ = Root.SelectOne(_db, tundishId ?? refurbishment.TundishId);
                    if (root_ != null)
                    {
                        if (root_.RootStateId == (int)RootStateEnum.OOSAtVendor)
                        {
                            return RollbackTundishFailure("Use the receive action to set Arrival Date for a tundish at the vendor");
                        }
                    }
                    if (!canSetArrivalDate)
                    {
                        return RollbackTundishFailure("The current user cannot change Arrival Date");
                    }
                }

                // Every field is overwritten from the model, so null model values clear the stored
                // ones; a null Comments becomes an empty string.
                refurbishment.RefurbishVendorId = model.RefurbishVendorId;
                refurbishment.RefurbishRequiredDate = model.RefurbishRequiredDate;
                refurbishment.RefurbishRequiredByWorkerId = model.RefurbishRequiredByWorkerId;
                refurbishment.DepartureDate = model.DepartureDate;
                refurbishment.EstimatedArrivalDate = model.EstimatedArrivalDate;
                refurbishment.ArrivalDate = model.ArrivalDate;
                refurbishment.Comments = model.Comments ?? "";

                var resultUpdate = refurbishment.Update(_db);
                if (resultUpdate)
                {
                    if (!_db.CommitTransaction())
                    {
                        throw new InvalidOperationException("Failed to commit the transaction");
                    }

                    transactionStarted = false;
                    return new ActionResponse { Success = true, Result = "Refurbishment record updated" };
                }

                // An Update that returns false is refused with a rollback rather than a thrown
                // exception.
                return RollbackTundishFailure("Failed to update refurbishment record");
            }
            catch (Exception ex)
            {
                if (transactionStarted)
                {
                    RollbackTundishTransaction();
                }

                _log.LogError(ex, "Error updating PLRefurbishment. TundishId: {TundishId}, RefurbishmentId: {RefurbishmentId}", tundishId, plRefurbishmentId);
                return new ActionResponse { Success = false, Result = "Error updating refurbishment: " + ex.Message };
            }
        }

        /// <summary>
        /// Starts a new lining session after a permanent lining change: creates a new sequence, the
        /// source event the heats are counted from, the TGI in the 'Tundish Turnaround' task group and
        /// the permanent lining task with its worker. The open refurbishment is closed, the tundish is
        /// put In Service and moved to the target location, and its metrics and dress cache are
        /// recalculated.
        /// </summary>
        public ActionResponse CreateAnonymousSequenceAfterRelining(int tundishId, DateTime timestamp, int plPartId, int? workerId, int targetLocationId, string source, string supervisorInstructions = null, string operatorComments = null, string stateComments = null, Database database = null)
        {
            // This method starts no transaction and takes no lock itself; callers pass the
            // connection that holds theirs. A failed response returned part way leaves the earlier
            // inserts for the caller to roll back, as ChangePermanentLining does.
            var database_ = database ?? _db;

            var newId = new Sequence(database_);
            newId.TundishId = tundishId;

            // The new sequence is given only its TundishId. The generated id is the key that the
            // source event, the task group instance and the returned Result all use.
            var insertRes = newId.Insert(database_);

            if (insertRes == null || insertRes.Identity32 == null)
            {
                return new ActionResponse { Success = false, Result = "Failed to create sequence" };
            }

            var newSequenceId = insertRes.Identity32.Value;

            var root = Root.SelectOne(database_, tundishId);

            if (root == null)
            {
                return new ActionResponse { Success = false, Result = $"Tundish {tundishId} not found" };
            }

            // The session boundary the heats of the new sequence are counted from
            var sourceEvent = new SourceEvent(database_);
            sourceEvent.Timestamp = timestamp;
            // The Identifier links the source event to the new sequence.
            // FindTaskGroupInstanceForRelining joins SourceEvent to Sequence on this same link.
            sourceEvent.Identifier = newSequenceId;
            sourceEvent.RootId = tundishId;

            var sourceEventInsert = sourceEvent.Insert(database_);

            // The source event insert is checked by its affected row count rather than by an
            // identity.
            if (sourceEventInsert == null || sourceEventInsert.RowCount <= 0)
            {
                return new ActionResponse { Success = false, Result = $"Failed to create source event for sequence {newSequenceId}" };
            }

            // The sequence is read back so that the object passed to the task group instance
            // creation carries its stored values.
            var newSequence = Sequence.SelectMany(database_, $"SequenceId = {newSequenceId}").FirstOrDefault();

            if (newSequence == null)
            {
                return new ActionResponse { Success = false, Result = $"Failed to read sequence {newSequenceId}" };
            }

            // The task group is found by its exact name; without it no instance can be created.
            var turnaroundGroup = TaskGroup.SelectMany(database_, "TaskGroupName='Tundish Turnaround'").FirstOrDefault();

            if (turnaroundGroup == null)
            {
                return new ActionResponse { Success = false, Result = "Tundish Turnaround TaskGroup does not exist" };
            }

            var tgiRes = _tgiDAL.CreateTgiOrFirstForSequence(newSequence, root, turnaroundGroup, timestamp, database_);

            // The result is turned into text and parsed, so any value whose text is a positive
            // integer is accepted. Example: 57 or "57" gives tgiId 57, while null, "0" or "abc"
            // fails.
            if (tgiRes?.result == null || !int.TryParse(Convert.ToString(tgiRes.result), out var tgiId) || tgiId <= 0)
            {
                return new ActionResponse { Success = false, Result = $"Failed to create TGI for sequence {newSequenceId}" };
            }

            // The lining task ties the installed part to the new task group instance at the
            // install timestamp.
            var task = new Models.Task(database_);
            task.RootId = tundishId;
            task.TaskGroupInstanceId = tgiId;
            task.ComponentTypeId = 301; // Permanent Lining
            task.PartId = plPartId;
            task.Comments = "Tundish Back to Service";
            task.PerformTime = timestamp;

            var taskInsert = task.Insert(database_);

            if (taskInsert == null || taskInsert.Identity32 == null)
            {
                return new ActionResponse { Success = false, Result = $"Failed to create permanent lining task for sequence {newSequenceId}" };
            }

            // A worker row is written only when a worker id is given; ChangePermanentLining
            // refuses calls without one.
            if (workerId != null)
            {
                var taskWorker = new TaskWorker(database_);
                taskWorker.TaskId = taskInsert.Identity32.Value;
                taskWorker.WorkerId = (int)workerId;

                var workerInsert = taskWorker.Insert(database_);

                if (workerInsert == null || workerInsert.RowCount <= 0)
                {
                    return new ActionResponse { Success = false, Result = $"Failed to record worker for permanent lining task {taskInsert.Identity32.Value}" };
                }
            }

            // The open record is looked up only after the inserts. Setting its LiningInstalledDate
            // below closes it, so GetOpenRefurbishment returns null for this tundish afterwards.
            var refurbishment = GetOpenRefurbishment(tundishId, database_);
            if (refurbishment == null)
            {
                return new ActionResponse { Success = false, Result = $"Tundish {tundishId} has no open refurbishment request" };
            }

            refurbishment.LiningInstalledDate = timestamp;
            if (!refurbishment.Update(database_))
            {
                return new ActionResponse { Success = false, Result = "Failed to close the refurbishment request" };
            }

            // The tundish is read again so the state and comment changes apply to the current row,
            // not to the object read before the inserts.
            root = Root.SelectOne(database_, tundishId);
            if (root == null)
            {
                return new ActionResponse { Success = false, Result = $"Tundish {tundishId} not found" };
            }

            root.RootStateId = (int)RootStateEnum.InService;
            if (!string.IsNullOrWhiteSpace(supervisorInstructions) && root.SupervisorInstructions != supervisorInstructions)
            {
                root.SupervisorInstructions = supervisorInstructions;
                Helpers.LogRootEvent(database_, root, RootEventTypeEnum.ChangeState, "Supervisor Instructions [" + root.SupervisorInstructions + "] changed by " + source, "");
            }
            if (!string.IsNullOrWhiteSpace(stateComments) && root.StateComments != stateComments)
            {
                root.StateComments = stateComments;
                Helpers.LogRootEvent(database_, root, RootEventTypeEnum.ChangeState, "State Comments [" + root.StateComments + "] changed by " + source, "");
            }
            if (!string.IsNullOrWhiteSpace(operatorComments) && root.WorkerComments != operatorComments)
            {
                root.WorkerComments = operatorComments;
                Helpers.LogRootEvent(database_, root, RootEventTypeEnum.ChangeState, "Worker Comments [" + root.WorkerComments + "] changed by " + source, "");
            }
            if (!root.Update(database_))
            {
                return new ActionResponse { Success = false, Result = "Failed to update the tundish state" };
            }

            // allowBump is false, so the target must be free. ChangePermanentLining checks
            // IsAvailableBuildStand before calling.
            var move = ChangeTundishLocation(tundishId, targetLocationId, source, database_, false);
            if (!move.Success)
            {
                return new ActionResponse { Success = false, Result = move.Result };
            }

            // After the move, so the log reports the final location too
            root = Root.SelectOne(database_, tundishId) ?? root;

            var workerName = workerId != null ? Worker.SelectOne(database_, (int)workerId)?.WorkerName : null;
            var partName = Part.SelectOne(database_, plPartId)?.PartName;
            Helpers.LogRootEvent(database_, root, RootEventTypeEnum.TundishLiningInstalled,
                $"Permanent lining {(partName ?? plPartId.ToString())} installed on Tundish {root.RootName} " +
                $"by {workerName ?? source}. New sequence {newSequenceId}; the lining heats start counting from here",
                "");

            var stateName = RootState.SelectOne(database_, (int)RootStateEnum.InService)?.RootStateName;
            Helpers.LogRootEvent(database_, root, RootEventTypeEnum.ChangeStatus, $"Root {root.RootName} Changed Status to {stateName} by {source}", "");

            Console.WriteLine($"Task Insert Result: {taskInsert.Identity32}");

            // A failed source event update is returned unchanged to the caller, which then rolls
            // back.
            var sourceEventUpdate = Helpers.UpdateSourceEventForTundish(database_, newSequenceId, timestamp);
            if (!sourceEventUpdate.Success)
            {
                return sourceEventUpdate;
            }

            // Metrics and dress cache are recalculated from the install timestamp; their results
            // are not used.
            Helpers.UpdateTundishMetrics(database_, newSequence.TundishId, timestamp);
            Helpers.UpdateDressCache(database_, newSequence.TundishId, timestamp);

            // Result holds the new SequenceId as a number, not as text, and ChangePermanentLining
            // passes this response on unchanged.
            return new ActionResponse { Success = true, Result = newSequence.SequenceId };
        }

        /// <summary>
        /// Inserts a record of a refurbishment that already happened: a relining that was not recorded
        /// when it was done, or a refurbishment cycle that returned with the same lining.
        /// The new refurbishment record is the source of truth for the lining cycle, and the metrics of
        /// the tundish are recalculated from that date.
        ///
        /// The record is inserted with its arrival and installation dates already set, truncated to
        /// whole seconds.
        /// </summary>
        public ActionResponse InsertHistoricRelining(int tundishId, InsertReliningModel model, string source)
        {
            try
            {
                // Runs without a transaction or the workflow lock, so each insert below stands on
                // its own.
                var root = Root.SelectOne(_db, tundishId);
                if (root == null)
                {
                    return new ActionResponse { Success = false, Result = $"Tundish {tundishId} not found" };
                }

                var arrival = ToUtc(model.ArrivalDate);
                if (!arrival.HasValue)
                {
                    return new ActionResponse { Success = false, Result = "An Arrival Date is required: it is the date the permanent lining was installed" };
                }

                var arrivalValue = arrival.Value;
                // Drops the sub-second part. Example: 10:15:30.750 becomes 10:15:30.000, which
                // makes the duplicate check below and the stored dates compare at whole seconds.
                arrivalValue = arrivalValue.AddTicks(-(arrivalValue.Ticks % TimeSpan.TicksPerSecond));

                var openRefurbishment = GetOpenRefurbishment(tundishId);
                // The open request's date was stored as local time by PutTundishOutOfService, so
                // it is marked Local and converted to UTC before comparing. Example: a request at
                // local 08:00 on a server at UTC-5 becomes 13:00 UTC. A historic arrival at
                // 13:00:00 UTC or later is then refused, and 12:59:59 is accepted.
                if (openRefurbishment?.RefurbishRequiredDate != null
                    && arrivalValue >= ToUtc(DateTime.SpecifyKind(openRefurbishment.RefurbishRequiredDate.Value, DateTimeKind.Local)).Value)
                {
                    return new ActionResponse { Success = false, Result = $"Tundish {root.RootName} has an open refurbishment requested on {openRefurbishment.RefurbishRequiredDate:g}; a historic relining must be dated before it" };
                }

                int? taskGroupInstanceId = null;
                if (model.ChangePermanentLining)
                {
                    // After the truncation the milliseconds always print as ".000", so only a task
                    // at the same whole second counts as a duplicate.
                    var arrivalIso = arrivalValue.ToString("yyyy-MM-dd HH:mm:ss.fff");

                    var existingRelining = Models.Task.SelectMany(_db, $"RootId = {tundishId} AND ComponentTypeId = 301 AND PerformTime = '{arrivalIso}'", "", 1).FirstOrDefault();
                    if (existingRelining != null)
                    {
                        return new ActionResponse { Success = false, Result = $"A relining is already recorded for Tundish {tundishId} at that exact date" };
                    }

                    // The relining task belongs to the first casting campaign after it without a lining task of its own
                    taskGroupInstanceId = FindTaskGroupInstanceForRelining(tundishId, arrivalValue);
                    // Refused before anything is inserted, so a lining task is not written without
                    // a task group instance.
                    if (taskGroupInstanceId == null)
                    {
                        return new ActionResponse { Success = false, Result = $"No casting campaign was found after {ToServerTime(arrivalValue)} for Tundish {root.RootName}. " +
                                "A historic relining has to be followed by the campaign that used the lining" };
                    }
                }

                var comments = model.Comments ?? "";
                if (comments.Length > PLRefurbishment.CommentsMaxLength)
                {
                    comments = comments.Substring(0, PLRefurbishment.CommentsMaxLength);
                }

                var refurbishment = new PLRefurbishment(_db);
                refurbishment.TundishId = tundishId;
                refurbishment.RefurbishVendorId = model.RefurbishVendorId;
                // The optional dates pass through ToUtc. The arrival value is both ArrivalDate and
                // LiningInstalledDate, so the record is created already closed and
                // GetOpenRefurbishment never returns it.
                refurbishment.RefurbishRequiredDate = ToUtc(model.RefurbishRequiredDate);
                refurbishment.DepartureDate = ToUtc(model.DepartureDate);
                refurbishment.EstimatedArrivalDate = ToUtc(model.EstimatedArrivalDate);
                refurbishment.ArrivalDate = arrivalValue;
                refurbishment.LiningInstalledDate = arrivalValue;
                refurbishment.Comments = comments;

                // The insert result is used only for the record number shown in the event and the
                // response.
                var refurbInsert = refurbishment.Insert();

                // Without ChangePermanentLining only the refurbishment record and its event are
                // written: no task, metrics or dress cache.
                if (model.ChangePermanentLining)
                {
                    var task = new Models.Task(_db);
                    task.RootId = tundishId;
                    task.ComponentTypeId = 301; // Permanent Lining
                    task.PartId = model.PartId;
                    task.PerformTime = arrivalValue;
                    task.TaskGroupInstanceId = taskGroupInstanceId;
                    task.Comments = "Historic relining";

                    var taskInsert = task.Insert();

                    // The installer is recorded only when the task insert returned an identity and
                    // an installer was given; the insert result of the worker row is not used.
                    if (taskInsert?.Identity32 != null && model.InstallerWorkerId != null)
                    {
                        var taskWorker = new TaskWorker(_db);
                        taskWorker.TaskId = taskInsert.Identity32.Value;
                        taskWorker.WorkerId = (int)model.InstallerWorkerId;
                        taskWorker.Insert(_db);
                    }

                    // Recalculated from the arrival value so that heats counted after the historic
                    // relining belong to the new lining.
                    Helpers.UpdateTundishMetrics(_db, tundishId, arrivalValue);
                    Helpers.UpdateDressCache(_db, tundishId, arrivalValue);
                }

                // Dates in messages are shown in Eastern time through ToServerTime, while the
                // stored values are UTC.
                var kind = model.ChangePermanentLining
                    ? $"permanent lining installed on {ToServerTime(arrivalValue)}; the lining heats are recounted from that date"
                    : $"refurbishment cycle closed on {ToServerTime(arrivalValue)}, without a permanent lining change";

                Helpers.LogRootEvent(_db, root, RootEventTypeEnum.Refurbish,
                    $"Historic refurbishment recorded on Tundish {root.RootName}: {kind} " +
                    $"(refurbishment #{refurbInsert?.Identity32}). Entered by {source}",
                    comments);

                return new ActionResponse
                {
                    Success = true,
                    Result = model.ChangePermanentLining
                        ? $"Relining recorded on Tundish {root.RootName} at {ToServerTime(arrivalValue)} (refurbishment #{refurbInsert?.Identity32})"
                        : $"Refurbishment cycle recorded on Tundish {root.RootName} at {ToServerTime(arrivalValue)} (#{refurbInsert?.Identity32}), without a permanent lining change"
                };
            }
            catch (Exception ex)
            {
                _log.LogError(ex, "Error inserting historic relining on Tundish {RootId}", tundishId);
                return new ActionResponse { Success = false, Result = $"Error inserting historic relining on Tundish {tundishId}: {ex.Message}" };
            }
        }

        /// <summary>
        /// Installs a permanent lining after a refurbishment cycle and puts the tundish back In Service.
        /// It runs on a tundish in 'OOS - Returned - Maintenance', or directly on one still in
        /// 'OOS - At Vendor', in which case the arrival date is recorded first.
        /// The open refurbishment is closed, the tundish is moved to a build stand and a new empty
        /// sequence is created (CreateAnonymousSequenceAfterRelining). Everything happens in one
        /// transaction.
        /// </summary>
        public ActionResponse ChangePermanentLining(int tundishId, int partId, int locationId, int? workerId, string source, string supervisorInstructions = null, string operatorComments = null, string stateComments = null, DateTime? arrivalDate = null, bool canReturnFromVendor = false)
        {
            // The worker is checked before the transaction, so this refusal needs no rollback.
            if (workerId == null)
            {
                return new ActionResponse { Success = false, Result = "A worker is required to install the permanent lining" };
            }

            var transactionStarted = false;

            try
            {
                if (!_db.BeginTransaction())
                {
                    return new ActionResponse { Success = false, Result = "Could not start the transaction" };
                }

                transactionStarted = true;

                if (!AcquireTundishWorkflowLock())
                {
                    return RollbackTundishFailure("Could not lock the tundish workflow; please try again");
                }

                var tundish = Root.SelectOne(_db, tundishId);
                if (tundish == null)
                {
                    return RollbackTundishFailure($"Tundish {tundishId} not found");
                }

                var currentState = tundish.RootStateId;
                // Both vendor-cycle states are accepted: 303 after a receive, or 301 when
                // receiving and installing in one step.
                if (currentState != (int)RootStateEnum.OOSAtVendor && currentState != (int)RootStateEnum.OOSReturnedMaintenance)
                {
                    return RollbackTundishFailure($"Tundish {tundishId} is not in an installable state (301 or 303); current state {currentState}");
                }

                var refurbishment = GetOpenRefurbishment(tundishId, _db);
                if (refurbishment == null)
                {
                    return RollbackTundishFailure($"Tundish {tundishId} has no open refurbishment request");
                }

                // The part must be registered for component type 301, the type given to the lining
                // task.
                var plPart = PartComponentType.SelectOne(_db, 301, partId);
                if (plPart == null)
                {
                    return RollbackTundishFailure($"Part {partId} is not a permanent lining part");
                }

                // The stand is checked here because CreateAnonymousSequenceAfterRelining moves
                // without bumping and would fail on an occupied stand.
                if (!Helpers.IsAvailableBuildStand(_db, locationId))
                {
                    return RollbackTundishFailure("A free build stand is required to install the permanent lining");
                }

                // Stays null for a tundish in 303, whose arrival date was recorded by
                // ReceivePermanentLining.
                DateTime? arrivalUtc = null;
                if (currentState == (int)RootStateEnum.OOSAtVendor)
                {
                    // Installing directly from 301 also sets the Arrival Date, so it needs the
                    // same permission as setting that date.
                    if (!canReturnFromVendor)
                    {
                        return RollbackTundishFailure("The current user cannot set Arrival Date");
                    }

                    arrivalUtc = ToUtc(arrivalDate);
                    if (!arrivalUtc.HasValue)
                    {
                        return RollbackTundishFailure("An Arrival Date is required when installing directly from 'OOS - At Vendor'");
                    }
                }

                // A tundish still at the vendor is received first, in the same transaction as the installation
                if (currentState == (int)RootStateEnum.OOSAtVendor)
                {
                    // The arrival date is written on the same open record that
                    // CreateAnonymousSequenceAfterRelining closes.
                    refurbishment.ArrivalDate = arrivalUtc;
                    if (!refurbishment.Update(_db))
                    {
                        throw new InvalidOperationException("Failed to record the refurbishment arrival date");
                    }

                    var vendorName = refurbishment.RefurbishVendorId.HasValue
                        ? Vendor.SelectOne(_db, refurbishment.RefurbishVendorId.Value)?.VendorName
                        : null;
                    Helpers.LogRootEvent(_db, tundish, RootEventTypeEnum.ReceiveTundishFromVendor,
                        $"Tundish {tundish.RootName} returned from {vendorName ?? "the vendor"} on {arrivalUtc:g}. " +
                        "Permanent lining installation started",
                        refurbishment.Comments ?? "");
                }

                // DateTime.Now, the server's local time, becomes the source event timestamp, the
                // task perform time and the LiningInstalledDate. Passing _db keeps every write of
                // the inner method in this transaction.
                var createSequenceResult = CreateAnonymousSequenceAfterRelining(tundishId, DateTime.Now, partId, workerId, locationId, source, supervisorInstructions, operatorComments, stateComments, _db);
                if (!createSequenceResult.Success)
                {
                    // The inner method returns failures without throwing, so the rollback happens
                    // here. Clearing the flag keeps the catch block from rolling back a second
                    // time.
                    RollbackTundishTransaction();
                    transactionStarted = false;

                    return createSequenceResult;
                }

                if (!_db.CommitTransaction())
                {
                    throw new InvalidOperationException("Failed to commit the transaction");
                }

                transactionStarted = false;

                return createSequenceResult;
            }
            catch (Exception ex)
            {
                if (transactionStarted)
                {
                    RollbackTundishTransaction();
                }

                _log.LogError(ex, "Error changing permanent lining for Tundish {RootId}", tundishId);
                return new ActionResponse { Success = false, Result = $"Error changing permanent lining for Tundish {tundishId}: {ex.Message}" };
            }
        }

        /// <summary>
        /// Local values are converted to UTC; Utc and Unspecified values keep their clock time and
        /// are only marked Utc. Example: an Unspecified 08:00 stays 08:00 UTC, while a Local 08:00
        /// on a server at UTC-5 becomes 13:00 UTC. A null input gives null.
        /// </summary>
        private static DateTime? ToUtc(DateTime? value)
        {
            if (value == null)
            {
                return null;
            }

            return value.Value.Kind == DateTimeKind.Local
                ? value.Value.ToUniversalTime()
                : DateTime.SpecifyKind(value.Value, DateTimeKind.Utc);
        }

        /// <summary>
        /// The input's kind is forced to Utc before converting, and the conversion follows Eastern
        /// daylight saving. Example: 17:30 UTC in winter shows as 12:30, in the "g" short date and
        /// time format of the current culture.
        /// </summary>
        private static string ToServerTime(DateTime utcValue)
        {
            var timeZone = TimeZoneInfo.FindSystemTimeZoneById("Eastern Standard Time");
            return TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(utcValue, DateTimeKind.Utc), timeZone).ToString("g");
        }

        /// <summary>
        /// A relining replaces the lining part of a casting campaign: the first campaign started after
        /// the relining date without a lining part of its own, which ran with heat data on the tundish.
        /// </summary>
        private int? FindTaskGroupInstanceForRelining(int tundishId, DateTime arrival)
        {
            // Formatted without fractions; the SQL compares with '>' and so accepts only source
            // events strictly after the relining second.
            var arrivalIso = arrival.ToString("yyyy-MM-dd HH:mm:ss");

            // A candidate campaign is a task group instance of this tundish that meets two
            // conditions. Its source event must be later than the relining and belong to a
            // sequence with a non-null Heats. No task of component type 301 may already point at
            // it. The lowest SourceEventId among the candidates is kept.
            var campaign = TaskGroupInstance.SelectMany(_db, $@"
RootId = {tundishId}
AND SourceEventId IN (SELECT se.SourceEventId FROM REF.SourceEvent se
                        JOIN REF.[Sequence] s ON s.SequenceId = se.Identifier
                       WHERE se.RootId = {tundishId}
                         AND se.[Timestamp] > '{arrivalIso}'
                         AND s.Heats IS NOT NULL)
AND NOT EXISTS (SELECT 1 FROM REF.Task t
                 WHERE t.TaskGroupInstanceId = TaskGroupInstance.TaskGroupInstanceId
                   AND t.ComponentTypeId = 301)", "SourceEventId", 1).FirstOrDefault();

            // Null when no campaign qualifies; InsertHistoricRelining refuses the relining in that
            // case.
            return campaign?.TaskGroupInstanceId;
        }

        public TundishPlantOverviewResponse GetPlantOverview()
        {
            var response = new TundishPlantOverviewResponse();

            var locationsList = vTundishLocation.SelectMany(_db).Select(z => new LocationDTO(z)).ToList();
            // ToDictionary throws if two locations share a LocationId.
            response.Locations = locationsList.ToDictionary(x => x.LocationId, x => x);

            // The GroupBy keeps the first row per PartId, so a part appearing in several rows is
            // counted once in each count below.
            var partsList = vPart.SelectMany(_db, "PartStateId = 3 and PartLifeStateId = 1", "").Select(z => new PartDTO(z)).GroupBy(x => x.PartId).Select(g => g.First());

            response.PartsRequiringAttention = new Models.PartsRequiringAttention
            {
                Tundishes = vPLStatus.SelectMany(_db, $@"
RootStateId = {(short)RootStateEnum.OOSAtVendor} AND LastRefurbishment IS NOT NULL AND JSON_VALUE(LastRefurbishment,'$.DepartureDate') IS NULL
", "").Count,
                Lids = partsList.Count(x => HasComponentType(x, new[] { "314", "315" })),
                SERT = partsList.Count(x => HasComponentType(x, new[] { "313" })),
                NQC = partsList.Count(x => HasComponentType(x, new[] { "312" }))
            };

            return response;
        }

        internal static bool HasComponentType(PartDTO x, string[] ids)
        {
            // Splits the comma list and keeps empty entries out, then tests for any shared id.
            // Example: "312,314" with {"314","315"} gives true. A null list counts as empty and
            // gives false. Ids are compared exactly as written.
            return (x.ComponentTypeIds ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries).Intersect(ids).Any();
        }

        /// <summary>
        /// Recomputes the dress-ready alarms in SQL before they are read.
        /// </summary>
        private void SyncTundishReadyForUseAlarms()
        {
            // Called with no parameters, and its result is not used.
            _db.ExecuteStoredProcedure("REF.SyncTundishReadyForUseAlarms", new List<Parameter>());
        }

        public List<TundishReadyForUseAlarmDTO> GetReadyForUseAlarms()
        {
            // The stored procedure runs first so the rows read below reflect the current tundish
            // states.
            SyncTundishReadyForUseAlarms();

            // The configuration is read straight from the table. When no row exists the defaults
            // below apply: 7 days, operator required, comments enabled.
            var config = GetTundishAlarmConfigurationFromTable();

            var result = _db.ExecuteSelect(@"
                SELECT a.RootId, r.RootName, a.ReadyForUseSince, a.NextPopupDueAt
                FROM REF.TundishReadyForUseAlarm a
                INNER JOIN REF.Root r ON r.RootId = a.RootId
                WHERE a.IsActive = 1");

            var alarms = new List<TundishReadyForUseAlarmDTO>();

            foreach (DataRow row in result.Rows)
            {
                var rootId = Convert.ToInt32(row["RootId"]);
                var readyForUseSince = Convert.ToDateTime(row["ReadyForUseSince"]);
                var nextPopupDueAt = Convert.ToDateTime(row["NextPopupDueAt"]);

                alarms.Add(new TundishReadyForUseAlarmDTO
                {
                    RootId = rootId,
                    RootName = row["RootName"].ToString(),
                    ReadyForUseSince = readyForUseSince,
                    TundishReadyForUseAlarmActive = true,
                    TundishReadyForUsePopupDue = nextPopupDueAt <= DateTime.UtcNow,
                    TundishReadyForUseRemainingTime = FormatReadyForUseRemainingTime(readyForUseSince, config?.ExpiresAfterDays ?? 7),
                    TundishReadyForUseOperatorRequired = config?.OperatorRequired ?? true,
                    TundishReadyForUseCommentsEnabled = config?.CommentsEnabled ?? true
                });
            }

            return alarms;
        }

        private static string FormatReadyForUseRemainingTime(DateTime readyForUseSince, int expiresAfterDays)
        {
            // The stored value is given the Utc kind without shifting its clock time.
            var readyForUseUtc = new DateTime(readyForUseSince.Ticks, DateTimeKind.Utc);
            var expirationTimeUtc = readyForUseUtc.AddDays(expiresAfterDays);
            // Floors to whole minutes and never goes below 0. Example: with 7 days allowed and 6
            // days 22 h 14.6 min elapsed, 105.4 minutes remain. That floors to 105 and prints "1
            // hours 45 minutes"; 45 minutes prints "45 minutes", and an expired alarm prints "0
            // minutes".
            var remainingMinutes = Math.Max(0, Math.Floor((expirationTimeUtc - DateTime.UtcNow).TotalMinutes));
            var hours = Math.Floor(remainingMinutes / 60.0);
            var minutes = remainingMinutes % 60.0;

            return hours >= 1
                ? $"{hours:0} hours {minutes:0} minutes"
                : $"{minutes:0} minutes";
        }

        public ActionResponse AcknowledgeReadyForUseAlarms(AcknowledgeTundishReadyForUseAlarmsDTO model, string source)
        {
            // A null model, a null list and an empty list are all refused before the database is
            // touched.
            if (model?.Alarms == null || model.Alarms.Count == 0)
            {
                return new ActionResponse { Success = false, Result = "No alarms were provided." };
            }

            var config = GetTundishAlarmConfiguration();
            // Unlike GetReadyForUseAlarms, the configuration here comes from the stored procedure.
            // An operator is required by default when no configuration exists.
            var operatorRequired = config?.OperatorRequired ?? true;

            if (operatorRequired && model.OperatorWorkerId == null)
            {
                return new ActionResponse { Success = false, Result = "Operator is required to acknowledge this alarm." };
            }

            // Only RootId and ReadyForUseSince of each alarm are sent, serialized as one JSON
            // array.
            var alarmsForTvp = model.Alarms.Select(x => new
            {
                RootId = x.RootId,
                ReadyForUseSince = x.ReadyForUseSince
            }).ToList();

            var alarmsJson = JsonConvert.SerializeObject(alarmsForTvp);

            var parameters = new List<Parameter>
            {
                new Parameter { InputDirection = true, Name = "AlarmsJson", value = alarmsJson },
                new Parameter { InputDirection = true, Name = "OperatorWorkerId", value = model.OperatorWorkerId },
                new Parameter { InputDirection = true, Name = "Comments", value = model.Comments ?? string.Empty },
                new Parameter { InputDirection = true, Name = "Source", value = source }
            };

            // The procedure's result is not read; success is reported unless it throws.
            _db.ExecuteStoredProcedure("REF.AcknowledgeTundishReadyForUseAlarms", parameters);

            return new ActionResponse { Success = true, Result = "Success" };
        }

        public TundishAlarmConfigurationDTO GetTundishAlarmConfiguration()
        {
            var result = _db.ExecuteStoredProcedure("REF.GetTundishAlarmConfiguration", new List<Parameter>());

            // No row gives null, and callers then fall back to their defaults.
            if (result.Rows.Count == 0)
            {
                return null;
            }

            return MapTundishAlarmConfiguration(result.Rows[0]);
        }

        private TundishAlarmConfigurationDTO GetTundishAlarmConfigurationFromTable()
        {
            var result = _db.ExecuteSelect(@"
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

            if (result.Rows.Count == 0)
            {
                return null;
            }

            return MapTundishAlarmConfiguration(result.Rows[0]);
        }

        public TundishAlarmConfigurationDTO UpdateTundishAlarmConfiguration(UpdateTundishAlarmConfigurationDTO model, string source)
        {
            var parameters = new List<Parameter>
            {
                new Parameter { InputDirection = true, Name = "TriggerAfterDays", value = model.TriggerAfterDays },
                new Parameter { InputDirection = true, Name = "ExpiresAfterDays", value = model.ExpiresAfterDays },
                new Parameter { InputDirection = true, Name = "RepeatPopupAfterHours", value = model.RepeatPopupAfterHours },
                new Parameter { InputDirection = true, Name = "OperatorRequired", value = model.OperatorRequired },
                new Parameter { InputDirection = true, Name = "CommentsEnabled", value = model.CommentsEnabled },
                new Parameter { InputDirection = true, Name = "Source", value = source }
            };

            var result = _db.ExecuteStoredProcedure("REF.UpdateTundishAlarmConfiguration", parameters);

            // When the procedure returns no row, the configuration is read again, which may itself
            // return null.
            if (result.Rows.Count == 0)
            {
                return GetTundishAlarmConfiguration();
            }

            return MapTundishAlarmConfiguration(result.Rows[0]);
        }

        private static TundishAlarmConfigurationDTO MapTundishAlarmConfiguration(DataRow row)
        {
            // Only UpdateTimestamp and UpdatedBy accept DBNull. A DBNull in any other column makes
            // the Convert call throw InvalidCastException.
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
                UpdateTimestamp = row["UpdateTimestamp"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(row["UpdateTimestamp"]),
                UpdatedBy = row["UpdatedBy"] == DBNull.Value ? null : row["UpdatedBy"].ToString()
            };
        }

        public List<TundishDTO> GetTundishOverview()
        {
            return vTundish.SelectMany(_db).Select(z => new TundishDTO(z)).ToList();
        }

        public List<TundishDTO> GetTundishesFast()
        {
            // Only the listed columns are read, so TundishDTO gets only these fields from the
            // view.
            var result = vTundish.SelectSpecificColumns(_db, @"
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
	            ReadyForUseSince,
	            PreviousDeskullTime", "").Select(z => new TundishDTO(z)).ToList();
            return result;
        }

        public List<vTaskGroupInstance> GetTasksForRoot(int rootId, DateRangeParams dateRangeParams)
        {
            // Parsed with the invariant culture. A value without an offset is taken as UTC, and a
            // value with one is converted to UTC. A missing or unparsable bound is left out of the
            // filter.
            var fromIsValid = DateTime.TryParse(dateRangeParams.from, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out var from);
            var toIsValid = DateTime.TryParse(dateRangeParams.to, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out var to);
            var whereClause = "";

            if (fromIsValid)
            {
                whereClause += $" AND CreationTimestamp >= '{from:yyyy-MM-dd HH:mm:ss.fff}'";
            }

            if (toIsValid)
            {
                whereClause += $" AND CreationTimestamp <= '{to:yyyy-MM-dd HH:mm:ss.fff}'";
            }

            // At most 100 instances are returned, newest first.
            return vTaskGroupInstance.SelectMany(_db, $"RootId={rootId} {whereClause}", "CreationTimestamp desc", 100);
        }

        public TundishDTO GetTundishById(int rootId)
        {
            var item = vTundish.SelectMany(_db, $"RootId={rootId}").FirstOrDefault();
            if (item == null)
            {
                return null;
            }
            var dto = new TundishDTO(item);

            var refurbishment = GetOpenRefurbishment(rootId);
            dto.HasOpenRefurbishment = refurbishment != null;
            // Mirrors the check in UndoRefurbishmentRequest: an open request can be undone only
            // while it has no DepartureDate.
            dto.CanUndoRefurbishment = refurbishment != null && refurbishment.DepartureDate == null;

            return dto;
        }
        public List<vTundishCampaign> GetCampaigns()
        {
            var roots = Root.SelectMany(_db, $"RootTypeId={(int)RootTypeEnum.Tundish}");

            var tundish_ids = roots.ConvertAll(root => root.RootId);

            // Every tundish id goes into one IN list; the 100 newest campaigns by InstallTime are
            // returned.
            return vTundishCampaign.SelectMany(_db, "RootId in (" + string.Join(" , ", tundish_ids.ToArray()) + ")", "InstallTime desc", 100);
        }

        public List<vTundishCampaign> GetComponentCampaigns(int rootId, int componentTypeId)
        {
            return vTundishCampaign.SelectMany(_db, $"RootId = {rootId} and ComponentTypeId = {componentTypeId}", "InstallTime desc", 100);
        }


        /// <summary>
        /// Moves a tundish to a location on the given connection, or on _db when none is given.
        /// With allowBump true an occupant is first moved to a free tundish location; with false an
        /// occupied target is refused.
        /// </summary>
        public ActionResponse ChangeTundishLocation(int rootId, int locationId, string source, Database database = null, bool allowBump = true)
        {
            var database_ = database ?? _db;

            var root = Root.SelectMany(database_, $"RootId={rootId}", "").FirstOrDefault();
            if (root == null)
            {
                return new ActionResponse { Success = false, Result = "Root not found " };
            }

            var location = Location.SelectMany(database_, $"LocationId={locationId}", "").FirstOrDefault();
            if (location == null)
            {
                return new ActionResponse { Success = false, Result = "Location not found " };
            }

            // The occupant is looked up by location before the root type is checked; it is used
            // only when the move goes ahead.
            var locationOccupiedByRoot = Root.SelectMany(database_, $"LocationId={location.LocationId}", "").FirstOrDefault();

            if (root.RootTypeId != (int)RootTypeEnum.Tundish)
            {
                return new ActionResponse { Success = false, Result = "Root " + root.RootName + " is not a Tundish" };
            }

            if (root.LocationId == location.LocationId)
            {
                // Already at the target: success without an update or an event.
                return new ActionResponse { Success = true, Result = $"Root {root.RootName} already in Location {location.LocationName} " };
            }

            if (locationOccupiedByRoot != null)
            {
                if (!allowBump)
                {
                    return new ActionResponse { Success = false, Result = "Location " + location.LocationName + " is already occupied by " + locationOccupiedByRoot.RootName };
                }

                // The occupant is moved first, because the target must be free before the root
                // takes it; with no free location nothing is changed.
                var availableLocation = Helpers.GetAvailableLocationForTundish(database_);
                if (availableLocation == null)
                {
                    return new ActionResponse { Success = false, Result = $"Location {location.LocationName} Taken by {locationOccupiedByRoot.RootName} and not Queue left" };
                }

                locationOccupiedByRoot.LocationId = availableLocation.LocationId;
                if (!locationOccupiedByRoot.Update(database_))
                {
                    return new ActionResponse { Success = false, Result = "Could not move " + locationOccupiedByRoot.RootName + " to the queue" };
                }

                // The bump event is logged on the moving tundish, while its text names the bumped
                // one.
                Helpers.LogRootEvent(database_, root, RootEventTypeEnum.Bump, $" Root {locationOccupiedByRoot.RootName} bumped from {location.LocationName} to {availableLocation.LocationName} by {root.RootName} ", "");
                _log.LogInformation($" Root {locationOccupiedByRoot.RootName} bumped from {location.LocationName} to {availableLocation.LocationName} by {root.RootName} ");
            }

            root.LocationId = location.LocationId;
            if (!root.Update(database_))
            {
                return new ActionResponse { Success = false, Result = "Could not move " + root.RootName + " to " + location.LocationName };
            }

            Helpers.LogRootEvent(database_, root, RootEventTypeEnum.Move, $" Root {root.RootName} moved to {location.LocationName} by {source} ", "");

            _log.LogInformation($" Root {root.RootName} moved to {location.LocationName} by {source} ");

            // A successful move returns a null Result. Callers read Result only when Success is
            // false.
            return new ActionResponse { Success = true, Result = null };
        }

        public ActionResponse RotateTundishesAfterStopperRodClose(int rootId, string source)
        {
            // First throws when the tundish is missing, and the location lookup below throws when
            // no location name contains "Strip".
            var root = Root.SelectMany(_db, $"RootId={rootId}", "").First();

            // The target is the first location whose name contains "Strip", whatever its type.
            var out_of_service_location = Location.SelectMany(_db, "LocationName LIKE '%Strip%'", "").First();

            var location = Location.SelectMany(_db, $"LocationId={root.LocationId}", "").FirstOrDefault();

            var locationOccupiedByRoot = Root.SelectMany(_db, $"LocationId={out_of_service_location.LocationId}", "").FirstOrDefault();

            if (root.LocationId == out_of_service_location.LocationId)
            {
                return new ActionResponse { Success = true, Result = $"Root {root.RootName} already in Location {out_of_service_location.LocationName} " };
            }

            if (locationOccupiedByRoot != null)
            {
                // The occupant is moved before the root, without a transaction.
                var availableLocation = Helpers.GetAvailableLocationForTundish(_db);
                if (availableLocation == null)
                {
                    return new ActionResponse { Success = false, Result = $"Location {out_of_service_location.LocationName} Taken by {locationOccupiedByRoot.RootName} and not Queue left" };
                }

                locationOccupiedByRoot.LocationId = availableLocation.LocationId;
                locationOccupiedByRoot.Update();

                Helpers.LogRootEvent(_db, root, RootEventTypeEnum.Bump, $" Root {locationOccupiedByRoot.RootName} bumped from {out_of_service_location.LocationName} to {availableLocation.LocationName} by {root.RootName} ", "");
                _log.LogInformation($" Root {locationOccupiedByRoot.RootName} bumped from {out_of_service_location.LocationName} to {availableLocation.LocationName} by {root.RootName} ");
            }

            root.LocationId = out_of_service_location.LocationId;


            // The state follows the move. Moving into a Queue location gives 301, and leaving a
            // Queue location for any other type gives In Service. Otherwise the state is left
            // unchanged.
            if (out_of_service_location.LocationTypeId == (int)LocationTypeEnum.Queue)
            {
                root.RootStateId = (int)RootStateEnum.OOSAtVendor;
            }
            else if (location != null && location.LocationTypeId == (int)LocationTypeEnum.Queue)
            {
                root.RootStateId = (int)RootStateEnum.InService;
            }

            // Location and state are saved in one update, after the occupant's separate update
            // above.
            root.Update();

            Helpers.LogRootEvent(_db, root, RootEventTypeEnum.Move, $" Root {root.RootName} moved to {out_of_service_location.LocationName} by {source} ", "");
            _log.LogInformation($" Root {root.RootName} moved to {out_of_service_location.LocationName} by {source} ");

            return new ActionResponse { Success = true, Result = null };
        }

        /// <summary>
        /// Routes the state changes that have a workflow of their own to it, and refuses the ones that
        /// skip a step. Returns null when the transition has no workflow and the generic update applies.
        /// </summary>
        private ActionResponse DispatchTundishStateTransition(int rootId, int previousRootStateId, int targetRootStateId, ChangeRootStatusForm model, string source)
        {
            // Lifts the open request and puts the tundish back In Service at a build stand
            if (previousRootStateId == (int)RootStateEnum.OOSAtVendor
                && targetRootStateId == (int)RootStateEnum.InService)
            {
                return UndoRefurbishmentRequest(rootId, model.locationId, model.workerId, source);
            }

            // From In Service to the vendor, with its open refurbishment request
            if (previousRootStateId == (int)RootStateEnum.InService
                && targetRootStateId == (int)RootStateEnum.OOSAtVendor)
            {
                // A missing worker is passed as 0, and the state comments become the refurbishment
                // comments. The other texts are applied afterwards by
                // ApplyCommentsAndSequenceName.
                return PutTundishOutOfService(rootId, model.workerId ?? 0, model.stateComments, source);
            }

            // From In Service to maintenance, without a vendor refurbishment
            if (previousRootStateId == (int)RootStateEnum.InService
                && targetRootStateId == (int)RootStateEnum.OOSReturnedMaintenance)
            {
                return PutTundishInMaintenance(rootId, model.workerId, model.stateComments, source);
            }

            // In Service again without a lining change
            if (previousRootStateId == (int)RootStateEnum.OOSReturnedMaintenance
                && targetRootStateId == (int)RootStateEnum.InService)
            {
                return ReturnTundishToService(rootId, model.locationId, model.workerId, source);
            }

            // Shortcuts that skip the receive action or the return to service are refused
            if (previousRootStateId == (int)RootStateEnum.OOSAtVendor
                && targetRootStateId == (int)RootStateEnum.OOSReturnedMaintenance)
            {
                return new ActionResponse { Success = false, Result = "A tundish in 'OOS - At Vendor' cannot be moved to 'OOS - Returned - Maintenance' from here. Use the permanent lining receive action." };
            }

            if (previousRootStateId == (int)RootStateEnum.OOSReturnedMaintenance
                && targetRootStateId == (int)RootStateEnum.OOSAtVendor)
            {
                return new ActionResponse { Success = false, Result = "A tundish in 'OOS - Returned - Maintenance' cannot be sent back to 'OOS - At Vendor'. Put it In Service first." };
            }

            // Null tells ChangeTundishCurrentStatus to use its generic location and state update.
            return null;
        }

        private void ApplyCommentsAndSequenceName(Root root, ChangeRootStatusForm model, string source)
        {
            // Each field changes only when the new value is not blank and differs from the stored
            // one, and each change logs its own ChangeState event.
            if (!string.IsNullOrWhiteSpace(model.supervisorInstructions) && root.SupervisorInstructions != model.supervisorInstructions)
            {
                root.SupervisorInstructions = model.supervisorInstructions;
                Helpers.LogRootEvent(_db, root, RootEventTypeEnum.ChangeState, "Supervisor Instructions [" + root.SupervisorInstructions + "] changed by " + source, "");
            }
            if (!string.IsNullOrWhiteSpace(model.stateComments) && root.StateComments != model.stateComments)
            {
                root.StateComments = model.stateComments;
                Helpers.LogRootEvent(_db, root, RootEventTypeEnum.ChangeState, "State Comments [" + root.StateComments + "] changed by " + source, "");
            }
            if (!string.IsNullOrWhiteSpace(model.operatorComments) && root.WorkerComments != model.operatorComments)
            {
                root.WorkerComments = model.operatorComments;
                Helpers.LogRootEvent(_db, root, RootEventTypeEnum.ChangeState, "Worker Comments [" + root.WorkerComments + "] changed by " + source, "");
            }

            // The tundish is saved even when no field changed.
            root.Update();

            // The view row with LocationStateId 3 gives the sequence to rename; when there is
            // none, no sequence is touched.
            var sequence_ = vTundishLocation.SelectMany(_db, $"RootId = {root.RootId} AND LocationStateId = 3").FirstOrDefault();
            if (sequence_ != null)
            {
                if (sequence_.SequenceName != model.sequenceName)
                {
                    sequence_.SequenceName = model.sequenceName;
                }

                // First throws if the sequence row is missing. The name is set from the model
                // without a check, so a null name is saved as given.
                var sequenceDb = Sequence.SelectMany(_db, $"SequenceId = {sequence_.SequenceId}").First();
                sequenceDb.SequenceName = model.sequenceName;
                sequenceDb.Update();
            }
        }

        public ActionResponse ChangeTundishCurrentStatus(ChangeRootStatusForm model, string source)
        {
            // Missing ids are looked up as 0; a null tundish is refused, while a null location or
            // state just skips its step.
            var location = Location.SelectOne(_db, model.locationId ?? 0);
            var tundish = Root.SelectOne(_db, model.rootId ?? 0);
            var rootState = RootState.SelectOne(_db, model.rootStateId ?? 0);

            if (tundish == null)
            {
                return new ActionResponse { Success = false, Result = $"Tundish {model.rootId} not found" };
            }

            var previousRootStateId = tundish.RootStateId;
            // The location before any move is kept for the queue rule at the end.
            var oldLocation = tundish.LocationId != null ? Location.SelectOne(_db, (int)tundish.LocationId) : null;

            if (rootState != null && rootState.RootStateId != previousRootStateId)
            {
                // The workflows are tried only when the requested state differs from the current
                // one. Their response is final, and the comments are applied only after a success,
                // on a freshly read tundish.
                var transition = DispatchTundishStateTransition(tundish.RootId, previousRootStateId ?? 0, rootState.RootStateId, model, source);
                if (transition != null)
                {
                    if (transition.Success)
                    {
                        ApplyCommentsAndSequenceName(Root.SelectOne(_db, tundish.RootId), model, source);
                    }
                    return transition;
                }
            }

            if (location != null)
            {
                // The generic move allows bumping, and its response is not used; the tundish is
                // read again so the state update does not overwrite the new location.
                ChangeTundishLocation(tundish.RootId, location.LocationId, source);
                tundish = Root.SelectOne(_db, tundish.RootId) ?? tundish;
            }

            if (rootState != null)
            {
                tundish.RootStateId = rootState.RootStateId;
                tundish.Update();

                string text = $"Root {tundish.RootName} Changed Status to {rootState.RootStateName} by {source} ";
                // The status change is logged with the Move event type.
                Helpers.LogRootEvent(_db, tundish, RootEventTypeEnum.Move, text, "");

                // After the state is set, some targets also place the tundish. State 301 goes to a
                // free OOS location and 303 to a free returned-queue location. Leaving 301 from a
                // Queue location goes to another free tundish queue location, and none of these
                // moves happens when no location is free.
                if (rootState.RootStateId == (int)RootStateEnum.OOSAtVendor)
                {
                    var availableLocation = Helpers.GetAvailableTundishLocationInOOS(_db);

                    if (availableLocation != null)
                    {
                        ChangeTundishLocation(tundish.RootId, availableLocation.LocationId, source);
                    }
                }
                else if (rootState.RootStateId == (int)RootStateEnum.OOSReturnedMaintenance)
                {
                    var availableLocation = Helpers.GetAvailableTundishLocationInReturnedQueue(_db);

                    if (availableLocation != null)
                    {
                        ChangeTundishLocation(tundish.RootId, availableLocation.LocationId, source);
                    }
                }
                else if (previousRootStateId == (int)RootStateEnum.OOSAtVendor && oldLocation != null && oldLocation.LocationTypeId == (int)LocationTypeEnum.Queue)
                {
                    var availableLocation = Helpers.GetAvailableLocationInQueue(_db, RootTypeEnum.Tundish);

                    if (availableLocation != null)
                    {
                        ChangeTundishLocation(tundish.RootId, availableLocation.LocationId, source);
                    }
                }
            }

            // The tundish is read again after the moves above, so the comment events carry the
            // location just set.
            ApplyCommentsAndSequenceName(Root.SelectOne(_db, tundish.RootId) ?? tundish, model, source);

            return new ActionResponse { Success = true, Result = "State updated" };
        }
    }
}
