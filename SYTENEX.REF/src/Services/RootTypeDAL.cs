/*
 * Maintains root types over a "REF" database connection opened in the constructor and released by
 * Dispose. It lists and fetches types, renames a type found by id, adds a type once its name is
 * confirmed free, and deletes a type by id. Each write answers with an ActionResponse that carries
 * either a message or the result.
 */
using Microsoft.Extensions.Configuration;
using CommonLibrary.Database;
using Microsoft.Extensions.Logging;
using SYTENEX.REF.Models;
using WELSAVAN.Core.API.Models;
using MES.Framework.API.REF.FormModels;



namespace SYTENEX.REF.Services
{
    public class RootTypeDAL : IDisposable
    {
        private readonly Database _db;
        private readonly IConfiguration _cfg;
        private readonly ILogger<RootDAL> _log;

        public void Dispose() { _db.Dispose(); }
        public RootTypeDAL(ILogger<RootDAL> logger, IConfiguration configuration)
        {
            _db = new Database(); _cfg = configuration; _log = logger; _db.OpenWithLogging(_cfg.GetConnectionString("REF"));
        }
        public object getRootTypes()
        {
            // Empty filter, RootTypeId descending, and 200 passed as the last argument.
            return RootType.SelectMany(
                _db, "", "RootTypeId DESC", 200);

        }

        public object GetRootTypeById(int rootTypeId, string[] relationships)
        {
            var rootType = RootType.SelectOne(_db, rootTypeId);
            if (rootType == null)
            {
                return new ActionResponse { Success = false, Result = $"rootTypeId = {rootTypeId} not found" };
            }
            else
                return new ActionResponse { Success = true, Result = rootType };
        }

        public ActionResponse UpdateRootType(int rootTypeId, UpdateRootTypeModel model, string source)
        {
            // The lookup both proves the id exists and provides the row that Update writes back.
            var rootType = RootType.SelectOne(_db, rootTypeId);
            if (rootType == null)
            {
                return new ActionResponse { Success = false, Result = $"rootTypeId {rootTypeId} not found" };
            }

            // Unlike AddRootType, the new name is not checked against other types.
            rootType.RootTypeName = model.rootTypeName;
            // The entity's RootTypeId is kept from the lookup, not taken from the model.
            rootType.RootTypeId = rootTypeId;
            rootType.Update();
            // Echoes the request model rather than the updated entity.
            return new ActionResponse { Success = true, Result = model };
        }

        public ActionResponse AddRootType(CreateRootTypeModel model, string source)
        {
            // Exact-name duplicate check with quotes doubled. A null name turns into an empty
            // string during concatenation, so the filter becomes rootTypeName=''.
            var results = RootType.SelectMany(_db, "rootTypeName='" + model.rootTypeName?.Replace("'", "''") + "'");
            if (results.Count > 0)
            {
                return new ActionResponse { Success = false, Result = $"rootType {model.rootTypeName} already exists" };
            }

            // RootTypeId comes from the model together with the name, but the id returned to the
            // caller is the identity reported by the insert.
            var newRootType = new RootType(_db)
            {
                RootTypeName = model.rootTypeName,
                RootTypeId = model.rootTypeId
            };
            var NewIds = newRootType.Insert();
            if (!NewIds.IdentityValid())
            {
                return new ActionResponse { Success = false, Result = $"rootType {model.rootTypeName} can not be created (Identity)" };
            }
           
            int rootTypeId = NewIds.Identity32!.Value;
            // Result holds the generated identity as an int, not the entity.
            return new ActionResponse { Success = true, Result = rootTypeId };
        }
        public ActionResponse DeleteRootType(int rootTypeId, string source)
        {
            var rootType = RootType.SelectOne(_db, rootTypeId);
            if (rootType == null)
            {
                return new ActionResponse { Success = false, Result = $"rootType with Id {rootTypeId} does not exist" };
            }
            // Hard delete: the row is removed, unlike DeleteRoot, which only marks a root
            // inactive.
            rootType.Delete();
            return new ActionResponse { Success = true, Result = null };
        }
    }
}
