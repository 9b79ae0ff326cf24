/*
 * Serves worker reads and edits through the Worker model. Each worker refers to a worker type by
 * WorkerTypeId, so both update and add confirm that the given type exists before writing. The list
 * read returns the model's result unwrapped, while single-row calls answer with an ActionResponse
 * carrying either data or a message naming the failing id or name. All methods share the
 * connection opened in the constructor, and writes log the caller-given source.
 */
using Microsoft.Extensions.Configuration;
using CommonLibrary.Database;
using Microsoft.Extensions.Logging;
using SYTENEX.REF.Models;
using WELSAVAN.Core.API.Models;
using MES.Framework.API.REF.FormModels;

namespace SYTENEX.REF.Services
{
    /// <summary>
    /// Data access for workers over its own "REF" connection. Dispose the instance to close it.
    /// </summary>
    public class WorkerDAL : IDisposable
    {
        private readonly Database _db;
        private readonly IConfiguration _cfg;
        private readonly ILogger<WorkerDAL> _log;

        public void Dispose() { _db.Dispose(); }
        public WorkerDAL(ILogger<WorkerDAL> logger, IConfiguration configuration)
        {
            // The connection opens during construction and is reused by every method until
            // Dispose.
            _db = new Database(); _cfg = configuration; _log = logger; _db.OpenWithLogging(_cfg.GetConnectionString("REF"));
        }

        public object getWorkers()
        {
            // The order text puts the highest WorkerId first; the result is returned without an
            // ActionResponse wrapper.
            return Worker.SelectMany(_db, "", "WorkerId DESC", 200);
        }

        public ActionResponse GetWorkerById(int workerId, string[] relationships)
        {
            var worker = Worker.SelectOne(_db, workerId);
            if (worker == null)
            {
                return new ActionResponse { Success = false, Result = $"workerId = {workerId} not found" };
            }
            return new ActionResponse { Success = true, Result = worker };
        }

        public ActionResponse UpdateWorker(int workerId, UpdateWorkerModel model, string source)
        {
            var worker = Worker.SelectOne(_db, workerId);
            if (worker == null)
            {
                return new ActionResponse { Success = false, Result = $"workerId {workerId} not found" };
            }
            // This runs after the worker lookup, so an unknown worker is reported first even when
            // the type id is also unknown.
            if (WorkerType.SelectOne(_db, model.workerTypeId) == null)
            {
                return new ActionResponse { Success = false, Result = $"WorkerTypeId {model.workerTypeId} does not exist" };
            }
            // All three fields are overwritten, so a null name or false flag in the model replaces
            // the stored value.
            worker.WorkerName = model.workerName;
            worker.WorkerTypeId = model.workerTypeId;
            worker.IsActive = model.isActive;
            worker.Update();
            _log.LogInformation($"Worker {workerId} updated by {source}");
            // Result echoes the submitted model rather than the updated row.
            return new ActionResponse { Success = true, Result = model };
        }

        public ActionResponse AddWorker(CreateWorkerModel model, string source)
        {
            // The name is compared here, not spliced into the SQL.
            if (Worker.SelectMany(_db).Any(x => string.Equals(x.WorkerName, model.workerName, StringComparison.OrdinalIgnoreCase)))
            {
                // The comparison ignores case, so "Smith" and "SMITH" count as the same worker.
                return new ActionResponse { Success = false, Result = $"worker {model.workerName} already exists" };
            }
            // The duplicate-name check runs first, so a repeated name is reported even when the
            // type id is also bad.
            if (WorkerType.SelectOne(_db, model.workerTypeId) == null)
            {
                return new ActionResponse { Success = false, Result = $"WorkerTypeId {model.workerTypeId} does not exist" };
            }
            var worker = new Worker(_db);
            worker.WorkerName = model.workerName;
            worker.WorkerTypeId = model.workerTypeId;
            worker.IsActive = model.isActive;
            // A null result or an invalid identity means no usable key came back; the call fails
            // without logging.
            var newIds = worker.Insert();
            if (newIds == null || !newIds.IdentityValid())
            {
                return new ActionResponse { Success = false, Result = $"worker {model.workerName} can not be created (Identity)" };
            }
            _log.LogInformation($"Worker {model.workerName} created by {source}");
            // On success Result is the new key as an int, taken from Identity32.
            return new ActionResponse { Success = true, Result = newIds.Identity32.Value };
        }

        public ActionResponse DeleteWorker(int workerId, string source)
        {
            var worker = Worker.SelectOne(_db, workerId);
            if (worker == null)
            {
                return new ActionResponse { Success = false, Result = $"worker with Id {workerId} does not exist" };
            }
            // The row is loaded first only so a missing id gets its own message; on success Result
            // is null.
            worker.Delete();
            _log.LogInformation($"Worker {workerId} deleted by {source}");
            return new ActionResponse { Success = true, Result = null };
        }
    }
}
