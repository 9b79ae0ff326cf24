/*
 * Serves reads and edits of worker types, the rows that WorkerDAL checks before it stores a
 * worker's WorkerTypeId. The list read returns the model's result as is, while single-row calls
 * answer with an ActionResponse whose Result holds the row, the echoed input, the new id or a
 * message. All methods share the connection opened in the constructor, and writes log the
 * caller-given source.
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
    /// Data access for worker types over its own "REF" connection. Dispose the instance to close it.
    /// </summary>
    public class WorkerTypeDAL : IDisposable
    {
        private readonly Database _db;
        private readonly IConfiguration _cfg;
        private readonly ILogger<WorkerTypeDAL> _log;

        public void Dispose() { _db.Dispose(); }
        public WorkerTypeDAL(ILogger<WorkerTypeDAL> logger, IConfiguration configuration)
        {
            // The connection opens during construction and is reused by every method until
            // Dispose.
            _db = new Database(); _cfg = configuration; _log = logger; _db.OpenWithLogging(_cfg.GetConnectionString("REF"));
        }

        public object getWorkerTypes()
        {
            // The order text puts the highest WorkerTypeId first; the result is returned without
            // an ActionResponse wrapper.
            return WorkerType.SelectMany(_db, "", "WorkerTypeId DESC", 200);
        }

        public ActionResponse GetWorkerTypeById(int workerTypeId, string[] relationships)
        {
            var workerType = WorkerType.SelectOne(_db, workerTypeId);
            if (workerType == null)
            {
                return new ActionResponse { Success = false, Result = $"workerTypeId = {workerTypeId} not found" };
            }
            return new ActionResponse { Success = true, Result = workerType };
        }

        public ActionResponse UpdateWorkerType(int workerTypeId, UpdateWorkerTypeModel model, string source)
        {
            var workerType = WorkerType.SelectOne(_db, workerTypeId);
            if (workerType == null)
            {
                return new ActionResponse { Success = false, Result = $"workerTypeId {workerTypeId} not found" };
            }

            // The name is the only field written, and a null name in the model is stored as given.
            workerType.WorkerTypeName = model.workerTypeName;
            workerType.Update();
            _log.LogInformation($"WorkerType {workerTypeId} updated by {source}");
            // Result echoes the submitted model rather than the updated row.
            return new ActionResponse { Success = true, Result = model };
        }

        public ActionResponse AddWorkerType(CreateWorkerTypeModel model, string source)
        {
            // The name is compared here, not spliced into the SQL.
            if (WorkerType.SelectMany(_db).Any(x => string.Equals(x.WorkerTypeName, model.workerTypeName, StringComparison.OrdinalIgnoreCase)))
            {
                // The comparison ignores case, so "Welder" and "WELDER" count as the same type.
                return new ActionResponse { Success = false, Result = $"workerType {model.workerTypeName} already exists" };
            }

            var workerType = new WorkerType(_db);
            workerType.WorkerTypeName = model.workerTypeName;
            // A null result or an invalid identity means no usable key came back; the call fails
            // without logging.
            var newIds = workerType.Insert();
            if (newIds == null || !newIds.IdentityValid())
            {
                return new ActionResponse { Success = false, Result = $"workerType {model.workerTypeName} can not be created (Identity)" };
            }
            _log.LogInformation($"WorkerType {model.workerTypeName} created by {source}");
            // On success Result is the new key as an int, taken from Identity32.
            return new ActionResponse { Success = true, Result = newIds.Identity32.Value };
        }

        public ActionResponse DeleteWorkerType(int workerTypeId, string source)
        {
            var workerType = WorkerType.SelectOne(_db, workerTypeId);
            if (workerType == null)
            {
                return new ActionResponse { Success = false, Result = $"workerType with Id {workerTypeId} does not exist" };
            }
            // The row is loaded first so a missing id gets its own message; on success Result is
            // null.
            workerType.Delete();
            _log.LogInformation($"WorkerType {workerTypeId} deleted by {source}");
            return new ActionResponse { Success = true, Result = null };
        }
    }
}
