/*
 * Reads and writes the links between parts and component types over one database connection, which
 * each instance opens in its constructor and releases in Dispose. The two lookups filter the link
 * table by part or by component type. They wrap the rows in an ActionResponse, keyed by the ID on
 * the other side of the link. AddPart inserts a single link row. Callers should dispose the
 * instance so the connection is released.
 */
using CommonLibrary.Database;
using MES.Framework.API.REF.FormModels;
using WELSAVAN.Core.API.Models;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using SYTENEX.REF.Models;
using bravilor;
using System.Collections.Generic;
using System.Linq;

namespace SYTENEX.REF.Services
{
    public class PartComponentTypeDAL : System.IDisposable
    {
        /// <summary>
        /// The connection belongs to this instance. The constructor opens it with the "REF"
        /// connection string, and only Dispose releases it.
        /// </summary>
        private readonly Database _db;
        private readonly IConfiguration _cfg;
        private readonly ILogger<RootDAL> _log;

        public PartComponentTypeDAL(ILogger<RootDAL> logger, IConfiguration configuration)
        {
            _db = new Database();
            _cfg = configuration;
            _log = logger;
            _db.OpenWithLogging(_cfg.GetConnectionString("REF"));
        }
        public void Dispose() { _db.Dispose(); }
        public object getPartComponentType()
        {
            // Passes an empty filter, the order "PartId DESC" and the number 200. It returns the
            // plain list, not an ActionResponse.
            List<PartComponentType> partComponentTypeList = PartComponentType.SelectMany(_db, "", "PartId DESC", 200);
            return partComponentTypeList;
        }

        public object GetComponentTypeByPart(int partId)
        {
            // partId is an int, so the filter text is always a plain number, for example "PartId =
            // 42".
            var partComponenttypeList = PartComponentType.SelectMany(_db, $"PartId = {partId}");
            // Only a null result counts as not found. An empty list goes on to the success branch
            // and gives an empty dictionary.
            if (partComponenttypeList == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"partId = {partId} not found"
                };
            }
            return new ActionResponse()
            {
                Success = true,
                Result = partComponenttypeList.ToDictionary(x => x.ComponentTypeId)
       };
        }

        public object GetPartByComponentType(int componentTypeId, string[] relationships)
        {
            // Works like GetComponentTypeByPart with the roles swapped: it filters by component
            // type and keys the result by PartId.
            var partComponentTypeList = PartComponentType.SelectMany(_db, $"ComponentTypeId = {componentTypeId}");
            if (partComponentTypeList == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"componentTypeId = {componentTypeId} not found"
                };
            }
            return new ActionResponse()
            {
                Success = true,
                Result = partComponentTypeList.ToDictionary(x => x.PartId)
            };
        }

        public ActionResponse AddPart(CreatePartComponentTypeModel model, string source)
        {
            int id;
            // Both IDs are copied from the model as given and written as one new link row on this
            // instance's connection.
            var p = new PartComponentType(_db);
            p.ComponentTypeId = model.componentTypeId;
            p.PartId = model.partId;
            var ir = p.Insert();
            // If the identity from Insert is not valid, a failure response comes back. On success
            // the inserted entity itself becomes the Result.
            if (!ir.IdentityValid())
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"partComponentType with partId {model.partId} and {model.componentTypeId} can not be created (Identity)"
                };
            }
            else
            {
                id = ir.Identity32.Value;
            }
            return new ActionResponse() { Success = true, Result = p };
        }

        public ActionResponse UpdatePartByComponentType(int partId, UpdatePartModel model, string source)
        {
            // Only checks that the query result is not null. No row is changed, and on success the
            // given model is returned as the Result.
            var partComponentTypeList = PartComponentType.SelectMany(_db, $"partId = {partId}");
            if (partComponentTypeList == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"partId {partId} not found"
                };
            }
            return new ActionResponse() { Success = true, Result = model };
        }
    }
}
