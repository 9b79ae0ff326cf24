/*
 * Maintains component types and their part links over a single database connection, which the
 * instance opens from the REF connection string and closes in Dispose. Lookups go through
 * ComponentType.SelectOne or SelectMany, and changes go through the entity's Insert, Update and
 * Delete. Each result is wrapped in an ActionResponse carrying either the data or a message. Part
 * links are never edited one by one: they are cleared by ComponentTypeId and reinserted.
 */
using CommonLibrary.Database;
using MES.Framework.API.REF.FormModels;
using WELSAVAN.Core.API.Models;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using SYTENEX.REF.Models;
using System.Security.Principal;
using Database = CommonLibrary.Database.Database;


namespace SYTENEX.REF.Services
{
    public class ComponentTypeDAL: IDisposable
    {
        private readonly Database _db;
        private readonly IConfiguration _cfg;
        private readonly ILogger<RootDAL> _log;
        /// <summary>
        /// The class is registered as scoped, so the DI container calls this when the request scope
        /// ends. It releases the connection opened in the constructor.
        /// </summary>
        public void Dispose() => _db.Dispose();

        public ComponentTypeDAL(ILogger<RootDAL> logger, IConfiguration configuration)
        {
            _db = new Database();
            _cfg = configuration;
            _log = logger;

            // Because the connection opens in the constructor, each instance holds a live
            // connection until Dispose.
            _db.OpenWithLogging(_cfg.GetConnectionString("REF"));
        }
        public object getComponentTypes()
        {
            return ComponentType.SelectMany(_db, "", "ComponentTypeId DESC", 200);
        }
        /// <summary>
        /// A missing id gives Success false with a text Result; a found id gives the entity itself.
        /// </summary>
        public object GetComponentTypeById(int componentTypeId, string[] relationships)
        {
            var type = ComponentType.SelectOne(_db, componentTypeId);
            if (type == null)
            {
                return new ActionResponse { Success = false, Result = $"componentTypeId = {componentTypeId} not found" };
            }

            return new ActionResponse { Success = true, Result = type };
        }

        public ActionResponse UpdateComponentType(int componentTypeId, UpdateComponentTypeModel model, string source)
        {
            var type = ComponentType.SelectOne(_db, componentTypeId);
            if (type == null)
            {
                return new ActionResponse { Success = false, Result = $"componentTypeId {componentTypeId} not found" };
            }

            type.ComponentTypeId = componentTypeId;
            type.ComponentTypeName = model.componentTypeName;
            type.RootTypeId = model.rootTypeId;
            type.IsRepair = model.isRepair;
            type.IsTracked = model.isTracked;
            
            // This writes all five assignments above. Fields the model leaves unset replace the
            // stored values with the model's defaults.
            type.Update();

            return new ActionResponse { Success = true, Result = model };
        }

        public ActionResponse AddComponentType(CreateComponentTypeModel model, string source)
        {

            // check for duplicates
            var types = ComponentType.SelectMany(_db, "componentTypeName='"+ model.componentTypeName?.Replace("'", "''") + "'", "", 0);
            // Any row with the same name blocks creation. The names are compared as SQL text after
            // the quotes are doubled.
            if(types.Count > 0)
            {
                return new ActionResponse { Success = false, Result = $"componentType " + model.componentTypeName + " already exists" };
            }
            var type = new ComponentType(_db);
            type.ComponentTypeId = model.componentTypeId;
            type.ComponentTypeName = model.componentTypeName;
            type.RootTypeId = model.rootTypeId;
            type.IsRepair = model.isRepair;
            type.IsTracked = model.isTracked;

            // The model's ComponentTypeId is set on the entity, but on success the method reports
            // the identity returned by Insert.
            var insertResults = type.Insert();

            if (!insertResults.IdentityValid())
            {
                return new ActionResponse { Success = false, Result = $"componentType " + model.componentTypeName + " can not be created (Identity)" };
            }          

            int identity = insertResults.Identity32.Value;

            return new ActionResponse { Success = true, Result = identity };
        }

        public ActionResponse UpdatePartComponentTypes(int componentTypeId, string parts, string username)
        {
            // ToArray forces all parsing before the delete below, so input such as "4,x" throws
            // and the existing links are kept. Empty entries, as in "4,,9", are dropped.
            var arr = parts.Split(",", StringSplitOptions.RemoveEmptyEntries).Select(s => int.Parse(s)).ToArray();
            // delete existing parts
            PartComponentType.Delete(_db, $"ComponentTypeId = {componentTypeId}");

            // One link is inserted per parsed id, duplicates included. An empty list leaves the
            // type with no links.
            foreach (var item in arr)
            {
                var partComponent = new PartComponentType(_db);
                partComponent.PartId = item;
                partComponent.ComponentTypeId = componentTypeId;
                partComponent.Insert();
            }


            return new ActionResponse { Success = true, Result = null };
        }

        public ActionResponse DeleteComponentType(int componentTypeId, string source)
        {
            var type = ComponentType.SelectOne(_db, componentTypeId);

            // Links are deleted first, even when the type does not exist, so a failed delete still
            // removes them.
            PartComponentType.Delete(_db, $"ComponentTypeId = {componentTypeId}");

            if (type == null)
            {
                return new ActionResponse { Success = false, Result = $"componentType with Id {componentTypeId} does not exist" };
            }
            type.Delete();

            return new ActionResponse { Success = true, Result = null};
        }
    }
}
