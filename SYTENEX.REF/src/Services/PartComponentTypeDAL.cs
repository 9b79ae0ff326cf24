/*
 * Reads and writes the links between parts and component types, using a Database opened on the
 * "REF" connection string in the constructor and released by Dispose. Each lookup filters the
 * PartComponentType table on one id and wraps the matching rows in an ActionResponse, keyed by the
 * other id. AddPart inserts one link row and returns it.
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
    public class PartComponentTypeDAL :IDisposable
    {
        /// <summary>
        /// Connection owned by this instance; it is opened in the constructor and closed only when
        /// Dispose is called.
        /// </summary>
        private readonly Database _db;
        private readonly IConfiguration _cfg;
        private readonly ILogger<RootDAL> _log;

        public void Dispose() { _db.Dispose(); }
        public PartComponentTypeDAL(ILogger<RootDAL> logger, IConfiguration configuration)
        {
            _db = new Database(); _cfg = configuration; _log = logger; _db.OpenWithLogging(_cfg.GetConnectionString("REF"));
        }
        public object getPartComponentType()
        {
            // Unfiltered read with an empty filter, rows ordered by PartId descending, and 200
            // passed as the last argument.
            return PartComponentType.SelectMany(
                _db, "", "PartId DESC", 200);

        }

        public object GetComponentTypeByPart(int partId)
        {
            // The filter text is built from an int, so it is always a plain numeric comparison.
            var types = PartComponentType.SelectMany(_db, $"PartId = {partId}");
            // A null result becomes a not-found failure. Otherwise the rows are keyed by
            // ComponentTypeId, and ToDictionary throws if two rows share a key, e.g. part 7 linked
            // twice to type 5.
            if (types == null)
            {
                return new ActionResponse { Success = false, Result = $"partId = {partId} not found" };
            }
            else
                return new ActionResponse { Success = true, Result = types.ToDictionary(x => x.ComponentTypeId) };
        }

        /// <summary>
        /// Mirrors GetComponentTypeByPart with the roles swapped: it filters on ComponentTypeId and
        /// keys the rows by PartId, so duplicate PartIds make ToDictionary throw.
        /// </summary>
        public object GetPartByComponentType(int componentTypeId, string[] relationships)
        {
            var parts = PartComponentType.SelectMany(_db, $"ComponentTypeId = {componentTypeId}");
            if (parts == null)
            {
                return new ActionResponse { Success = false, Result = $"componentTypeId = {componentTypeId} not found" };
            }
            else
                return new ActionResponse { Success = true, Result = parts.ToDictionary(x => x.PartId) };
        }

        public ActionResponse AddPart(MES.Framework.API.REF.FormModels.CreatePartComponentTypeModel model, string source)
        {
            // The link takes both ids straight from the form model, with no check that the part or
            // the type exists.
            var newPartComponentType = new PartComponentType(_db)
            {
                ComponentTypeId = model.componentTypeId,
                PartId = model.partId

            };
            var NewIds = newPartComponentType.Insert();
            // Insert reports the generated identity; if it is not valid, the link is treated as
            // not created and a failure naming both ids is returned.
            if (!NewIds.IdentityValid())
            {
                return new ActionResponse { Success = false, Result = $"partComponentType with partId {model.partId} and {model.componentTypeId} can not be created (Identity)" };
            }
            int partId = NewIds.Identity32.Value;
            return new ActionResponse { Success = true, Result = newPartComponentType };
        }


        public ActionResponse UpdatePartByComponentType(int partId, UpdatePartModel model, string source)
        {
            var parts = PartComponentType.SelectMany(_db, $"partId = {partId}");
            if (parts == null)
            {
                return new ActionResponse { Success = false, Result = $"partId {partId} not found" };
            }

            return new ActionResponse { Success = true, Result = model };
        }
    }
}
