/*
 * Manages roots, which each carry a type, a state and a queue location, and also reads related
 * parts, tasks and root events. AddRoot and UpdateRoot choose a location through
 * Helpers.GetAvailableLocationInQueue: the Roll queue for rolls and the Tundish queue for any
 * other type. Both clear the location whenever the root is inactive. Deleting is soft and keeps
 * the row. The date queries build SQL filters from "s"-formatted timestamps and return DTOs or
 * view rows directly, without an ActionResponse.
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
using System.Linq;
using System.Runtime.CompilerServices;

namespace SYTENEX.REF.Services
{
    public class RootDAL
    {
        private readonly Database _db;
        private readonly IConfiguration _cfg;
        private readonly ILogger<RootDAL> _log;

        public RootDAL(ILogger<RootDAL> logger, IConfiguration configuration)
        {
            _db = new Database();
            _cfg = configuration;
            _log = logger;
            _db.OpenWithLogging(_cfg.GetConnectionString("REF"));
        }

        public object getRoots()
        {
            List<Root> rootList = Root.SelectMany(_db, "", "RootId DESC", 200);
            return rootList;
        }

        public ActionResponse AddRoot(CreateRootModel model, string source)
        {

            // A duplicate means the same name and the same type, so one name may exist under
            // another type. A null rootName prints as empty, giving RootName='' in the filter.
            var existingRoots = Root.SelectMany(_db, $"RootName='{model.rootName?.Replace("'", "''")}' and RootTypeId={model.rootTypeId}");
            if (existingRoots.Count > 0)
            {
                return new ActionResponse
                {
                    Success = false,
                    Result = "Root " + model.rootName + " already exists"
                };
            }

            // Tundishes start OnHold, and every other type starts InBuildQueue.
            int? newRootStateId = model.rootTypeId == (int)RootTypeEnum.Tundish ? (int)RootStateEnum.OnHold : (int)RootStateEnum.InBuildQueue;

            var root = new Root(_db);
            root.RootId = model.rootId;
            root.RootName = model.rootName;
            root.RootTypeId = model.rootTypeId;
            root.IsActive = model.isActive;
            // Assume that any roll that is added in will be in the BuildQueue
            // any cup or tundish that is added in will likely be in the PreheatQueue
            root.LocationId = Helpers.GetAvailableLocationInQueue(_db, model.rootTypeId == (int)RootTypeEnum.Roll ? RootTypeEnum.Roll : RootTypeEnum.Tundish)?.LocationId;
            root.RootStateId = newRootStateId;
            root.StateComments = model.stateComments;
            root.NeedsAttention = model.needsAttention;
            root.AttentionComments = model.attentionComments;
            root.SupervisorInstructions = model.supervisorInstructions;
            root.WorkerComments = model.workerComments;
            // This runs after the location pick, so an inactive root is inserted with no location
            // even if one was free.
            if (!root.IsActive)
            {
                root.LocationId = null;
            }

            var ir = root.Insert();
            if (!ir.IdentityValid())
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = "root " + model.rootName + " can not be created (Identity)"
                };
            }

            // This stored procedure runs after every successful insert, whatever the root type.
            _db.Execute("EXEC REF.InitializeTundishMetrics");

            var id = ir.Identity32.Value;
            return new ActionResponse() { Success = true, Result = root };
        }

        public ActionResponse UpdateRoot(int rootId, UpdateRootModel model, string source)
        {
            var root = Root.SelectOne(_db, rootId);
            if (root == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"rootId {rootId} not found"
                };
            }

            // tundish don't change location until they get into the ladle
            var isTundish = (model.rootTypeId == (int)RootTypeEnum.Tundish);

            root.RootId = rootId;
            root.RootName = model.rootName;
            root.RootTypeId = model.rootTypeId;
            root.IsActive = model.isActive;
            // The branch uses the type in the request, not the stored type. For a non-tundish,
            // every update picks a new location and resets the state to InBuildQueue, replacing
            // the current ones. A tundish keeps both.
            if (!isTundish)
            {
                root.LocationId = Helpers.GetAvailableLocationInQueue(_db, model.rootTypeId == (int)RootTypeEnum.Roll ? RootTypeEnum.Roll : RootTypeEnum.Tundish)?.LocationId;

                root.RootStateId = (int)RootStateEnum.InBuildQueue;
            }
            root.StateComments = model.stateComments;
            root.NeedsAttention = model.needsAttention;
            root.AttentionComments = model.attentionComments;
            root.SupervisorInstructions = model.supervisorInstructions;
            root.WorkerComments = model.workerComments;

            // This is applied last, so an inactive root loses the location chosen above.
            if (!root.IsActive)
            {
                root.LocationId = null;
            }

            root.Update();
            // The Result is the request model, not the saved Root.
            return new ActionResponse() { Success = true, Result = model };
        }

        public ActionResponse DeleteRoot(int rootId, string source)
        {
            var root = Root.SelectOne(_db, rootId);
            if (root == null)
            {
                return new ActionResponse
                {
                    Success = false,
                    Result = $"Root with Id {rootId} does not exist"
                };
            }

            // This is a soft delete: the row stays, marked inactive and taken out of its location.
            root.IsActive = false;
            root.LocationId = null;

            root.Update();
            return new ActionResponse
            {
                Success = true,
                Result = null
            };
        }

        public object GetARoot(int rootId)
        {
            var root = Root.SelectOne(_db, rootId);
            if (root == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"rootId = {rootId} not found"
                };
            }
            return new ActionResponse()
            {
                Success = true,
                Result = root
     };
        }

        public List<PartDTO> GetParts(int componentTypeId)
        {
            // Get all Parts for a Component Type
            var partComponentResult = vPartComponentType.SelectMany(_db, $"ComponentTypeId={componentTypeId}", "ComponentTypeId", 0);
            // Several view rows can share a PartId. Grouping keeps the first DTO for each part, in
            // the order the rows came back.
            var Parts = partComponentResult.Select(z => new PartDTO(z)).GroupBy(x => x.PartId).Select(g => g.First()).ToList();

            return Parts;
        }
        public List<TaskDTO> GetTasks(DateTime? start, DateTime? end)
        {
            // Get all Tasks between two dates
            var endDate = end ?? DateTime.UtcNow;
            // With both dates null, the window is the 7 days ending now in UTC. With only start
            // given, the end is still now.
            var startDate = start ?? endDate.Subtract(TimeSpan.FromDays(7));
            var tasks = vTask.SelectMany(_db,
                $"PerformTime between '{startDate.ToString("s")}' and '{endDate.ToString("s")}' and IsRepair=0 ");
            var tasksList = tasks.Select(z => new TaskDTO(z)).ToList();

            return tasksList;
        }

        public List<vRootEvent> GetRootEvents(DateTime? start, DateTime? end, int rootId)
        {
            // Get all State changing events for a Root between two dates
            var startDate = start ?? DateTime.UtcNow.Subtract(TimeSpan.FromDays(365));
            var endDate = end ?? DateTime.UtcNow;
            // Unlike GetTasks, both bounds go through ToUniversalTime, which leaves UTC values
            // alone and treats Local or Unspecified values as local time.
            string query = $"[Timestamp] between '{startDate.ToUniversalTime().ToString("s")}' and '{endDate.ToUniversalTime().ToString("s")}' and RootId = {rootId} ";
            // Passes a count of 100, newest first. The default window is the past 365 days.
            var eventResult = vRootEvent.SelectMany(_db, query, "[Timestamp] DESC", 100);
            return eventResult.ToList();
        }
    }
}
