/*
 * Read-only access to part states: a capped listing and a single lookup by ID, over a connection
 * opened when the instance is built.
 */
using CommonLibrary.Database;
using MES.Framework.API.REF.FormModels;
using WELSAVAN.Core.API.Models;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using SYTENEX.REF.Models;
using bravilor;
using System.Collections.Generic;

namespace SYTENEX.REF.Services
{
    public class PartStateDAL
    {
        private readonly Database _db;
        private readonly IConfiguration _cfg;
        private readonly ILogger<RootDAL> _log;

        public PartStateDAL(ILogger<RootDAL> logger, IConfiguration configuration)
        {
            _db = new Database();
            _cfg = configuration;
            _log = logger;
            _db.OpenWithLogging(_cfg.GetConnectionString("REF"));
        }

        public object getPartStates()
        {
            // Passes an empty filter, the order "PartStateId DESC" and a count of 200. The list is
            // returned unwrapped.
            List<PartState> partStateList = PartState.SelectMany(_db, "", "PartStateId DESC", 200);
            return partStateList;
        }

        public object GetPartStateById(int partStateId, string[] relationships)
        {
            // Looks the state up by primary key. A null result becomes a failure ActionResponse
            // that names the ID; otherwise the state row is the Result.
            var p = PartState.SelectOne(_db, partStateId);
            if (p == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"partStateId = {partStateId} not found"
                };
            }
            return new ActionResponse()
            {
                Success = true,
                Result = p
       };
        }
    }
}
