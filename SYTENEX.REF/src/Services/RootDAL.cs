/*
 * Manages roots and several read-only views over a "REF" database connection opened in the
 * constructor and released by Dispose. AddRoot and UpdateRoot take a queue location from
 * Helpers.GetAvailableLocationInQueue and choose the root state from the root type, and an
 * inactive root always ends with no location. DeleteRoot only marks the row inactive. The
 * remaining methods read parts for a component type, tasks in a time window and events for one
 * root, and fill in default date ranges when none are given.
 */
using Microsoft.Extensions.Configuration;
using CommonLibrary.Database;
using Microsoft.Extensions.Logging;
using SYTENEX.REF.Models;
using MES.Framework.API.REF.FormModels;
using WELSAVAN.Core.API.Models;

using Serilog;
using System.Text.Json;



namespace SYTENEX.REF.Services
{
    public class RootDAL : IDisposable
    {
        private readonly Database _db;
        private readonly IConfiguration _cfg;
        private readonly ILogger<RootDAL> _log;

        public void Dispose() { _db.Dispose(); }
        public RootDAL(ILogger<RootDAL> logger, IConfiguration configuration)
        {
            _db = new Database(); _cfg = configuration; _log = logger; _db.OpenWithLogging(_cfg.GetConnectionString("REF"));
        }
        public object getRoots()
        {
            return Root.SelectMany(
                _db, "", "RootId DESC", 200);

        }

        public ActionResponse AddRoot(CreateRootModel model, string source)
        {
            // A name is unique only within its root type, so the same name can exist under another
            // type. Quotes in the name are doubled before it goes into the filter.
            var results = Root.SelectMany(_db, $"RootName='{model.rootName?.Replace("'", "''")}' and RootTypeId={model.rootTypeId}");
            if (results.Count > 0)
            {
                return new ActionResponse { Success = false, Result = $"Root {model.rootName} already exists" };
            }
            // A Tundish root starts InService; every other type starts as ReturnToServiceNow.
            int rootStateId = model.rootTypeId == (int)RootTypeEnum.Tundish ? (int)RootStateEnum.InService : (int)RootStateEnum.ReturnToServiceNow;

            // Create the new root
            var newRoot = new Root(_db)
            {
                RootId= model.rootId,
                RootName = model.rootName,
                RootTypeId = model.rootTypeId,
                IsActive = model.isActive,
                LocationId = Helpers.GetAvailableLocationInQueue(_db, model.rootTypeId == (int)RootTypeEnum.Ladle ? RootTypeEnum.Ladle : RootTypeEnum.Tundish)?.LocationId,
                RootStateId = rootStateId,
                StateComments = model.stateComments,
                NeedsAttention = model.needsAttention,
                AttentionComments = model.attentionComments,
                SupervisorInstructions = model.supervisorInstructions,
                WorkerComments = model.workerComments
            };
            // The location above comes from the ladle queue for Ladle roots and the tundish queue
            // for any other type, and is null when nothing is free. An inactive root drops it here
            // before the insert, so it never holds a queue place.
            if (!newRoot.IsActive)
            {
                newRoot.LocationId = null;
            }
           
            // If the insert does not yield a valid identity, a failure is returned before the
            // tundish metrics procedure runs.
            var NewIds = newRoot.Insert();
            if (!NewIds.IdentityValid())
            {
                return new ActionResponse { Success = false, Result = $"root {model.rootName} can not be created (Identity)" };
            }

            // Initialize Tundish Metric Values
            _db.Execute($"EXEC REF.InitializeTundishMetrics");
            // The generated identity overwrites the RootId taken from the model, so the returned
            // entity carries the stored id.
            newRoot.RootId = NewIds.Identity32!.Value;
            return new ActionResponse { Success = true, Result = newRoot };

        }

        public ActionResponse UpdateRoot(int rootId, UpdateRootModel model, string source)
        {
           var root = Root.SelectOne(_db, rootId);
            if (root == null)
            {
                return new ActionResponse { Success = false, Result = $"rootId {rootId} not found" };
            }
            // isTundish is taken from the requested type, not from the stored row.
            bool isTundish = model.rootTypeId == (int)RootTypeEnum.Tundish;
            root.RootId= rootId;
            root.RootName = model.rootName;
            root.RootTypeId = model.rootTypeId;
            root.IsActive = model.isActive;
            // A root that is not a tundish is re-queued: it gets a fresh location and is reset to
            // ReturnToServiceNow. A tundish keeps its current location and state.
            if (!isTundish)
            {
                root.LocationId = Helpers.GetAvailableLocationInQueue(_db, model.rootTypeId == (int)RootTypeEnum.Ladle ? RootTypeEnum.Ladle : RootTypeEnum.Tundish)?.LocationId;
                root.RootStateId = (int)RootStateEnum.ReturnToServiceNow;
            }
            
            root.StateComments = model.stateComments;
            root.NeedsAttention = model.needsAttention;
            root.AttentionComments = model.attentionComments;
            root.SupervisorInstructions = model.supervisorInstructions;
            root.WorkerComments = model.workerComments;
            // This runs after the assignment above, so an inactive root loses any location it was
            // just given.
            if (!root.IsActive)
            {
                root.LocationId = null;
            }
           
            root.Update();
            // Echoes the request model rather than the updated entity.
            return new ActionResponse { Success = true, Result = model };
        }

        public ActionResponse DeleteRoot(int rootId, string source)
        {
            var root = Root.SelectOne(_db, rootId);
            if (root == null)
            {
                return new ActionResponse { Success = false, Result = $"Root with Id {rootId} does not exist" };
            }

            // Soft delete: the row stays, marked inactive and with no location.
            root.IsActive = false;
            root.LocationId = null;
            root.Update();
            return new ActionResponse { Success = true, Result = null };
        }

        public object GetARoot(int rootId)
        {
            var root = Root.SelectOne(_db, rootId);
            if (root == null)
            {
                return new ActionResponse { Success = false, Result = $"rootId = {rootId} not found" };
            }
            else
                return new ActionResponse { Success = true, Result = root };
        }

        public List<PartDTO> GetParts(int componentTypeId)
        {
            // Reads the view rows for the component type, sorted by ComponentTypeId.
            List<vPartComponentType> parts = vPartComponentType.SelectMany(_db, $"ComponentTypeId={componentTypeId}", "ComponentTypeId" );
            // A part can appear in several view rows; grouping by PartId keeps the first DTO of
            // each, so rows for parts 4, 4 and 9 give two entries.
            return parts.Select(z => new PartDTO(z)).GroupBy(x => x.PartId).Select(g => g.First()).ToList();
           
        }

        public List<TaskDTO> GetTasks(DateTime? start=null, DateTime? end=null)
        {
            // Defaults: end is the current UTC time and start is seven days before end. For
            // example, an end at noon on day 10 gives a start at noon on day 3.
            var endDate = end ?? DateTime.UtcNow;
            var startDate = start ?? endDate.Subtract(TimeSpan.FromDays(7));
            // The "s" format writes sortable yyyy-MM-ddTHH:mm:ss text. BETWEEN includes both ends,
            // and only rows with IsRepair=0 are kept.
            List<vTask> Tasks = vTask.SelectMany(_db, $"PerformTime between '{startDate.ToString("s")}' and '{endDate.ToString("s")}' and IsRepair=0 ");
            return Tasks.Select(z=> new TaskDTO(z)).ToList();

        }

        public List<vRootEvent> GetRootEvents(DateTime? start, DateTime? end, int rootId)
        {
            DateTime endDate = end ?? DateTime.UtcNow;
            // With no start given, the window covers the 90 days before the end.
            DateTime startDate = start ?? endDate.AddDays(-90);
            // ToUniversalTime leaves a Utc value as it is, shifts a Local value, and treats an
            // Unspecified value as local time.
            var filter = $"[Timestamp] between '{startDate.ToUniversalTime().ToString("s")}' and '{endDate.ToUniversalTime().ToString("s")}' and RootId = {rootId} ";
                // Events come back newest first.
                var events = vRootEvent.SelectMany(_db, filter, "[Timestamp] DESC");
            return events.ToList();
        }

    }
}
