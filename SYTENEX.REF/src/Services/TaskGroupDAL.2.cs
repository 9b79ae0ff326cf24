/*
 * Reads task groups from a database view and returns them as TaskGroupDTO objects inside
 * ActionResponse results. The constructor opens one Database connection from the "REF" connection
 * string, and both query methods share it. Each method builds a SQL filter string from its
 * arguments and maps the matching view rows to DTOs.
 */
using System.Collections.Generic;
using System.Linq;
using CommonLibrary.Database;
using CommonLibrary.Database.FilterSort;
using WELSAVAN.Core.API.Models;
using SYTENEX.REF.Models;
using SYTENEX.REF.DTOModels;
using Microsoft.Extensions.Logging;
using bravilor;

namespace SYTENEX.REF.Services
{
    public class TaskGroupDAL
    {
        private readonly Database _db;
        private readonly ILogger<TaskGroupDAL> _log;

        public TaskGroupDAL(ILogger<TaskGroupDAL> logger, Microsoft.Extensions.Configuration.IConfiguration configuration)
        {
            _db = new Database();
            _log = logger;
            _db.OpenWithLogging(configuration.GetConnectionString("REF"));
        }

        public ActionResponse getTaskGroups(int? rootTypeId)
        {
            // An empty filter selects every row. A rootTypeId narrows the result to that root
            // type; for example, 3 gives "RootTypeId = 3".
            string filter = "";

            if(rootTypeId != null)
            {
                filter = $"RootTypeId = {rootTypeId}";
            }

            // Select is deferred, so each TaskGroupDTO is built only when the caller enumerates
            // Result.
            IEnumerable<TaskGroupDTO> taskGroups = vTaskGroup.SelectMany(_db, filter).Select(tg =>
            {
                return new TaskGroupDTO(tg);
            });


            return new ActionResponse
            {
                Success = true,
                Result = taskGroups
            };
        }
        
        public ActionResponse getTaskGroupById(int taskGroupId, int? rootTypeId)
        {
            string filter = $"TaskGroupId = {taskGroupId}";

            if(rootTypeId != null)
            {
                // Both conditions must hold. For example, ids 12 and 3 give "TaskGroupId = 12 and
                // RootTypeId = 3", so a group that has a different root type is reported as not
                // found.
                filter = $"{filter} and RootTypeId = {rootTypeId}";
            }

            vTaskGroup? vtg = vTaskGroup.SelectMany(_db, filter).FirstOrDefault();

            if(vtg == null)
            {
                return new ActionResponse
                {
                    Success = false,
                    Result = $"TaskGroupId = {taskGroupId} not found"
                };
            }

            return new ActionResponse
            {
                Success = true,
                Result = new TaskGroupDTO(vtg)
            };
        }
    }
}
