/*
 * Serves reference data and worker maintenance over one database connection. The constructor opens
 * the connection and Dispose closes it. Every method uses that shared connection. GetLookupTables
 * gathers many keyed tables into one object. The worker methods check that the rows they refer to
 * exist before writing, and report a failure as an ActionResponse rather than an exception. The
 * proxy methods pass the connection to Helpers.
 */
using CommonLibrary.Database;
using WELSAVAN.Core.API.Models;
using Microsoft.Extensions.Logging;
using SYTENEX.REF.Models;
using System.Data;
using Database = CommonLibrary.Database.Database;

namespace SYTENEX.REF.Services
{
    public class CommonDAL: IDisposable
    {
        /// <summary>
        /// Created and opened in the constructor and released only by Dispose, so whoever creates
        /// this class must dispose it.
        /// </summary>
        private readonly Database _db;
        private readonly IConfiguration _cfg;
        private readonly ILogger<CommonDAL> _log;

        public void Dispose() => _db.Dispose();

        public CommonDAL(ILogger<CommonDAL> logger, IConfiguration configuration)
        {
            _db = new Database();
            _cfg = configuration;
            _log = logger;

            // Opens the connection named "REF" in configuration; OpenWithLogging also attaches it
            // to SqlQueryLogger.Instance when one exists, so slow statements from every method
            // below can be logged.
            _db.OpenWithLogging(_cfg.GetConnectionString("REF"));
        }

        /// <summary>
        /// Runs one query per table, one after another on the shared connection. Roots, Locations,
        /// Workers and TaskGroups keep only rows with IsActive=1; the other tables are loaded
        /// whole.
        /// </summary>
        public LookupTables GetLookupTables()
        {
            LookupTables lookupTables = new LookupTables();
            lookupTables.Roots = Root.SelectManyDictionary(_db, "IsActive=1");
            lookupTables.Locations = Location.SelectManyDictionary(_db, "IsActive=1");
            lookupTables.ComponentTypes = ComponentType.SelectManyDictionary(_db);
            lookupTables.Parts = Part.SelectManyDictionary(_db);
            lookupTables.RootStates = RootState.SelectManyDictionary(_db);
            lookupTables.WorkerTypes = WorkerType.SelectManyDictionary(_db);
            lookupTables.Workers = Worker.SelectManyDictionary(_db, "IsActive=1");
            lookupTables.LadleOpenTypes = LadleOpenType.SelectManyDictionary(_db);
            lookupTables.StirPerformance = StirPerformance.SelectManyDictionary(_db);
            lookupTables.TaskGroups = TaskGroup.SelectManyDictionary(_db, "IsActive=1");
            lookupTables.MetricTypes = MetricType.SelectManyDictionary(_db);
            lookupTables.AmepaTestLocationIds = LadleAmepaRule.GetLocationIdsRequiringTest(_db);
            lookupTables.HeatStates = HeatState.SelectManyDictionary(_db);
            lookupTables.HeatEventTypes = HeatEventType.SelectManyDictionary(_db);
            lookupTables.RootEventTypes = RootEventType.SelectManyDictionary(_db);
            lookupTables.LocationTypes = LocationType.SelectManyDictionary(_db);
            lookupTables.PartStates = PartState.SelectManyDictionary(_db);
            lookupTables.PartLifeStates = PartLifeState.SelectManyDictionary(_db);
            lookupTables.RootTypes = RootType.SelectManyDictionary(_db);
            // These two maps come from enums rather than tables: each member becomes an entry
            // keyed by its numeric value with its name as text, so a member declared as Idle = 2
            // yields 2 -> "Idle". Two members sharing one value would make ToDictionary throw on
            // the duplicate key.
            lookupTables.MetricStates = Enum.GetValues(typeof(MetricStateEnum)).Cast<MetricStateEnum>().ToDictionary(z => (int)z, x => Enum.GetName(typeof(MetricStateEnum), x));
            lookupTables.LocationStates = Enum.GetValues(typeof(LocationStateEnum)).Cast<LocationStateEnum>().ToDictionary(z => (int)z, x => Enum.GetName(typeof(LocationStateEnum), x));
            return lookupTables;
        }

        /// <summary>
        /// Unlike the Workers lookup table, this passes no filter and so returns inactive workers
        /// too.
        /// </summary>
        public Dictionary<int, Worker> GetWorkers()
        {
            return Worker.SelectManyDictionary(_db);
        }

        /// <summary>
        /// An unknown worker type is rejected before anything is inserted; on success Result holds
        /// the new row's identity value instead of a message.
        /// </summary>
        public ActionResponse CreateWorker(string workerName, int workerTypeId)
        {
            var workerType = WorkerType.SelectOne(_db, workerTypeId);
            if (workerType == null)
            {
                return new ActionResponse { Success = false, Result = $"WorkerTypeId {workerTypeId} does not exist" };
            }

            var worker = new Worker(_db)
            {
                WorkerName = workerName,
                WorkerTypeId = workerTypeId
            };
            var insertResults = worker.Insert();

            return new ActionResponse { Success = true, Result = insertResults.Identity32.Value };
        }

        public ActionResponse UpdateWorker(int workerId, string workerName, int workerTypeId)
        {
            // The worker is checked before the type, so when both ids are missing only the worker
            // error is returned.
            var worker = Worker.SelectOne(_db, workerId);
            if (worker == null)
            {
                return new ActionResponse { Success = false, Result = $"WorkerId {workerId} does not exist" };
            }

            var workerType = WorkerType.SelectOne(_db, workerTypeId);
            if (workerType == null)
            {
                return new ActionResponse { Success = false, Result = $"WorkerTypeId {workerTypeId} does not exist" };
            }

            worker.WorkerName = workerName;
            worker.WorkerTypeId = workerTypeId;
            worker.Update();

            return new ActionResponse { Success = true, Result = null };
        }

        public ActionResponse DeleteWorker(int workerId)
        {
            // A missing worker gives Success false instead of an exception; otherwise the row is
            // deleted and Result is null.
            var worker = Worker.SelectOne(_db, workerId);
            if (worker == null)
            {
                return new ActionResponse { Success = false, Result = $"WorkerId {workerId} does not exist" };
            }

            worker.Delete();

            return new ActionResponse { Success = true, Result = null };
        }

        /// <summary>
        /// Each proxy forwards its nullable arguments unchanged to Helpers, which then works on
        /// this class's open connection.
        /// </summary>
        public void UpdateLadleMetricProxy(int? rootId, DateTime? dateTime)
        {
            Helpers.UpdateLadleMetrics(_db, rootId, dateTime);
        }

        public void UpdateTundishMetricProxy(int? rootId, DateTime? dateTime)
        {
            Helpers.UpdateTundishMetrics(_db, rootId, dateTime);
        }

        public void UpdateDressCacheProxy(int? rootId, DateTime? dateTime)
        {
            Helpers.UpdateDressCache(_db, rootId, dateTime);
        }

        public Dictionary<int, Vendor> GetVendors(string condition = "")
        {
            return Vendor.SelectManyDictionary(_db, condition);
        }

        public List<vPartComponentType> GetParts(string condition)
        {
            return vPartComponentType.SelectMany(_db, condition);
        }

        /// <summary>
        /// Filters like GetParts, but reads the vPartStatus view and passes "PartId" as an extra
        /// third argument.
        /// </summary>
        public List<vPartStatus> GetSpecialParts(string condition)
        {
            return vPartStatus.SelectMany(_db, condition, "PartId");
        }
    }
}
