/*
 * Create, read, update and delete for RootType rows, each method running on the one connection the
 * constructor opens. Each public method does its own lookup and returns an ActionResponse whose
 * Success flag tells callers how to read Result: a RootType or list, the new id, the submitted
 * model, or an error message. The methods share no state beyond that connection and can be called
 * in any order.
 */
using CommonLibrary.Database;
using SYTENEX.REF.Models;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using WELSAVAN.Core.API.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.OpenApi.Extensions;
using MES.Framework.API.REF.FormModels;
using bravilor;

namespace SYTENEX.REF.Services
{
    /// <summary>
    /// Data access for root types; each instance opens its own connection to the "REF" connection
    /// string.
    /// </summary>
    public class RootTypeDAL
    {
        private readonly Database _db;
        private readonly IConfiguration _cfg;
        private readonly ILogger<RootDAL> _log;

        /// <summary>
        /// The connection is opened here, before any method runs, so every method uses _db as an
        /// already open connection.
        /// </summary>
        public RootTypeDAL(ILogger<RootDAL> logger, IConfiguration configuration)
        {
            _db = new Database();
            _cfg = configuration;
            _log = logger;
            _db.OpenWithLogging(_cfg.GetConnectionString("REF"));
        }

        public object getRootTypes()
        {
            // Returns at most 200 types, highest RootTypeId first.
            List<RootType> rootTypeList = RootType.SelectMany(_db, "", "RootTypeId DESC", 200);
            return rootTypeList;
        }

        /// <summary>
        /// An unknown id gives Success false with a message string in Result, so callers must check
        /// Success before treating Result as a RootType.
        /// </summary>
        public object GetRootTypeById(int rootTypeId, string[] relationships)
        {
            var p = RootType.SelectOne(_db, rootTypeId);
            if (p == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"rootTypeId = {rootTypeId} not found"
                };
            }
            return new ActionResponse()
            {
                Success = true,
                Result = p
            };
        }

        /// <summary>
        /// Only the name is changed. Result echoes the submitted model, not the saved row.
        /// </summary>
        public ActionResponse UpdateRootType(int rootTypeId, UpdateRootTypeModel model, string source)
        {
            var p = RootType.SelectOne(_db, rootTypeId);
            if (p == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"rootTypeId {rootTypeId} not found"
                };
            }
            p.RootTypeName = model.rootTypeName;
            // The id is kept from the lookup, not taken from the model.
            p.RootTypeId = rootTypeId;
            p.Update();
            return new ActionResponse() { Success = true, Result = model };
        }

        /// <summary>
        /// Duplicates are judged by name alone, across all root types, unlike roots, which are
        /// checked by name together with type.
        /// </summary>
        public ActionResponse AddRootType(CreateRootTypeModel model, string source)
        {
            // Names are compared after doubling quotes so an apostrophe stays inside the SQL
            // literal.
            var existingRootType = RootType.SelectMany(_db, "rootTypeName='" + model.rootTypeName?.Replace("'", "''") + "'");
            if (existingRootType.Count > 0)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = "rootType " + model.rootTypeName + " already exists"
                };
            }
            var p = new RootType(_db);
            p.RootTypeName = model.rootTypeName;
            // RootTypeId is copied from the model before the insert. The value returned below is
            // the identity the insert reports.
            p.RootTypeId = model.rootTypeId;
            var ir = p.Insert();
            // When no valid identity comes back, the failure response is returned and Identity32
            // is never read.
            if (!ir.IdentityValid())
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = "rootType " + model.rootTypeName + " can not be created (Identity)"
                };
            }
            var id = ir.Identity32.Value;
            // Returns only the new identity, not the created row.
            return new ActionResponse() { Success = true, Result = id };
        }
        /// <summary>
        /// The row is loaded first, so an unknown id gives a failure message. Once the row is
        /// found, Success is true without checking the result of Delete.
        /// </summary>
        public ActionResponse DeleteRootType(int rootTypeId, string source)
        {
            var root = RootType.SelectOne(_db, rootTypeId);
            if (root == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"rootType with Id {rootTypeId} does not exist"
                };
            }
            // A hard delete, unlike roots, which are only deactivated.
            root.Delete();
            return new ActionResponse()
            {
                Success = true,
                Result = null
            };
        }
    }
}
