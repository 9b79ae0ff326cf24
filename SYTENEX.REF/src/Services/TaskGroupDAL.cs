/*
 * Reads task groups from the database named by the "REF" connection string and returns them as
 * TaskGroupDTO values inside an ActionResponse. The constructor opens the connection, both queries
 * build a where text for vTaskGroup.SelectMany, and Dispose releases the connection.
 */
using CommonLibrary.Database;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using WELSAVAN.Core.API.Models;
using SYTENEX.REF.Models;

namespace SYTENEX.REF.Services
{
    public class TaskGroupDAL : IDisposable
    {
        private readonly Database _db;
        private readonly ILogger<TaskGroupDAL> _log;
        public void Dispose()
        {
            _db.Dispose();
        }       
        public TaskGroupDAL(ILogger<TaskGroupDAL> logger, IConfiguration configuration)
        {
            _db = new Database();
            _log = logger;
            _db.OpenWithLogging(configuration.GetConnectionString("REF"));
        }
       
        public ActionResponse getTaskGroups(int? rootTypeId)
        {
           string where = "";
            if (rootTypeId.HasValue) {
                where = $"RootTypeId = {rootTypeId}";
            }
           // Select is lazy, so each TaskGroupDTO is built only when Result is enumerated, not
           // here.
           var taskGroups= vTaskGroup.SelectMany(_db, where).Select(tg => new TaskGroupDTO(tg));
           return new ActionResponse {Success=true,Result = taskGroups };
        }
        
        public ActionResponse getTaskGroupById(int taskGroupId, int? rootTypeId)
        {
            string where=$"TaskGroupId = {taskGroupId}";
            if (rootTypeId.HasValue) {
                where = $"{where} and RootTypeId = {rootTypeId}";
            }
               
            var taskGroup = vTaskGroup.SelectMany(_db, where).FirstOrDefault();
            // On failure, Result holds a message string instead of a TaskGroupDTO.
            if(taskGroup == null)
            {
                return new ActionResponse { Success = false, Result = $"TaskGroupId = {taskGroupId} not found" };
            }
            return new ActionResponse { Success = true, Result = new TaskGroupDTO(taskGroup) };
        }
    }
}
