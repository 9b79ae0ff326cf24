/*
 * Reads and writes component types and their part links through one database connection, opened in
 * the constructor from the REF connection string. Each method loads rows with the ComponentType or
 * PartComponentType static selectors and changes them with Insert, Update or Delete. It reports
 * the outcome as an ActionResponse whose Result holds either the data or a message. Replacing or
 * deleting a type rewrites its PartComponentType rows by ComponentTypeId.
 */
using WELSAVAN.Core.API.Models;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using SYTENEX.REF.Models;
using MES.Framework.API.REF.FormModels;
using System;
using System.Linq;
using bravilor;

namespace SYTENEX.REF.Services
{
    public class ComponentTypeDAL
    {
        private readonly CommonLibrary.Database.Database _db;
        private readonly IConfiguration _cfg;
        private readonly ILogger<RootDAL> _log;

        public ComponentTypeDAL(ILogger<RootDAL> logger, IConfiguration configuration)
        {
            _db = new CommonLibrary.Database.Database();
            _cfg = configuration;
            _log = logger;
            // The connection opens during construction, so a failure here makes resolving the
            // class fail. The ! only silences the null warning; a missing REF string is still
            // passed on.
            _db.OpenWithLogging(_cfg.GetConnectionString("REF")!);
        }
        public object getComponentTypes()
        {
            // Returns up to 200 rows, highest ComponentTypeId first.
            return ComponentType.SelectMany(_db, "", "ComponentTypeId DESC", 200);
        }
        public object GetComponentTypeById(int componentTypeId, string[] relationships)
        {
            var componentType = ComponentType.SelectOne(_db, componentTypeId);
            if (componentType == null)
                return new ActionResponse { Success = false, Result = $"componentTypeId = {componentTypeId} not found" };
            else
                return new ActionResponse { Success = true, Result = componentType };
        }
        /// <summary>
        /// Every editable field is copied from the model, so any field the caller leaves unset
        /// overwrites the stored value with the model's default. The Result is the input model, not
        /// a reloaded row.
        /// </summary>
        public ActionResponse UpdateComponentType(int componentTypeId, UpdateComponentTypeModel model, string source)
        {
            var componentType = ComponentType.SelectOne(_db, componentTypeId);
            if (componentType == null)
                return new ActionResponse { Success = false, Result = $"componentTypeId {componentTypeId} not found"};

            componentType.ComponentTypeId = componentTypeId;
            componentType.ComponentTypeName = model.componentTypeName;
            componentType.RootTypeId = model.rootTypeId;
            componentType.IsRepair = model.isRepair;
            componentType.IsTracked = model.isTracked;
            componentType.Update();
            return new ActionResponse { Success = true, Result = model };
        }

        public ActionResponse AddComponentType(CreateComponentTypeModel model, string source)
        {
            // The duplicate check goes by name. Single quotes are doubled, so a name like A'B
            // becomes A''B inside the SQL literal. A null name interpolates as empty text.
            var componentTypes = ComponentType.SelectMany(_db, $"componentTypeName='{model.componentTypeName?.Replace("'", "''")}'", "", 0);
            if (componentTypes.Count > 0)
                return new ActionResponse { Success = false, Result = $"componentType {model.componentTypeName} already exists" };
            else
            {
                var componentType = new ComponentType(_db)
                {
                    ComponentTypeId = model.componentTypeId,
                    ComponentTypeName = model.componentTypeName,
                    RootTypeId = model.rootTypeId,
                    IsRepair = model.isRepair,
                    IsTracked = model.isTracked,
                };
                var results = componentType.Insert();
                // On failure the type is reported as not created. On success, Result is the
                // identity returned by Insert, not the model's ComponentTypeId.
                if (!results.IdentityValid())
                    return new ActionResponse { Success = false, Result = $"componentType {model.componentTypeName} can not be created (Identity)" };
                int AddComponentTypeId = results.Identity32!.Value;
                return new ActionResponse { Success = true, Result = AddComponentTypeId };
            }
        }
        public ActionResponse UpdatePartComponentTypes(int componentTypeId, string parts, string username)
        {
            // All terms are parsed before anything is deleted, so a non-numeric term throws and
            // the existing links stay untouched. For example, "3,,7" gives ids 3 and 7.
            string[] terms = parts.Split(",", StringSplitOptions.RemoveEmptyEntries).ToArray();
            int[] partIds = terms.Select(s => Int32.Parse(s)).ToArray();
            // This replaces the whole link set: every link of the type is removed, then one row is
            // inserted per id, so a repeated id is inserted once per occurrence.
            PartComponentType.Delete(_db, $"ComponentTypeId = {componentTypeId}");
            foreach (int partId in partIds)
            {
                var componentTypePart = new PartComponentType(_db);
                componentTypePart.PartId = partId;
                componentTypePart.ComponentTypeId = componentTypeId;
                componentTypePart.Insert();
            }
            return new ActionResponse { Success = true, Result = null };
        }
        public ActionResponse DeleteComponentType(int componentTypeId, string source)
        {
            var componentType = ComponentType.SelectOne(_db, componentTypeId);
            // Links are removed before the existence check, so an unknown id still clears any
            // PartComponentType rows carrying it, and the method then returns a failure.
            PartComponentType.Delete(_db, $"ComponentTypeId = {componentTypeId}");
                if (componentType == null)
                    return new ActionResponse { Success = false, Result = $"componentType with Id {componentTypeId} does not exist" };
            componentType.Delete();
            return new ActionResponse { Success = true, Result = null };
        }
    }
}
