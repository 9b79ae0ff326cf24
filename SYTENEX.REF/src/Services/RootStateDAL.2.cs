/*
 * Read-only access to root states: a capped listing and a lookup by ID, over a connection opened
 * in the constructor with the "REF" connection string.
 */
using CommonLibrary.Database;
using WELSAVAN.Core.API.Models;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using SYTENEX.REF.Models;
using bravilor;
using System.Collections.Generic;

namespace SYTENEX.REF.Services
{
    public class RootStateDAL
    {
        private readonly Database _db;
        private readonly IConfiguration _cfg;
        private readonly ILogger<RootDAL> _log;

        public RootStateDAL(ILogger<RootDAL> logger, IConfiguration configuration)
        {
            _db = new Database();
            _cfg = configuration;
            _log = logger;
            _db.OpenWithLogging(_cfg.GetConnectionString("REF"));
        }

        public object getRootStates()
        {
            // Passes an empty filter, the order "RootStateId DESC" and a count of 200. The list
            // goes back unwrapped.
            List<RootState> rootStateList = RootState.SelectMany(_db, "", "RootStateId DESC", 200);
            return rootStateList;
        }

        public object GetRootStateById(int rootStateId, string[] relationships)
        {
            // Looks the state up by primary key. Null gives a failure ActionResponse that names
            // the ID; otherwise the RootState is the Result.
            var p = RootState.SelectOne(_db, rootStateId);
            if (p == null)
            {
                return new ActionResponse()
                {
                    Success = false,
                    Result = $"rootStateId = {rootStateId} not found"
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
