/*
 * Gives read-only access to root states over a "REF" database connection opened in the constructor
 * and released by Dispose. One method lists states in descending id order; the other fetches one
 * state by id.
 */
using Microsoft.Extensions.Configuration;
using CommonLibrary.Database;
using Microsoft.Extensions.Logging;
using SYTENEX.REF.Models;
using WELSAVAN.Core.API.Models;
using MES.Framework.API.REF.FormModels;



namespace SYTENEX.REF.Services
{
    public class RootStateDAL : IDisposable
    {
        private readonly Database _db;
        private readonly IConfiguration _cfg;
        private readonly ILogger<RootDAL> _log;
        public void Dispose() { _db.Dispose(); }
        public RootStateDAL(ILogger<RootDAL> logger, IConfiguration configuration)
        {
            _db = new Database(); _cfg = configuration; _log = logger; _db.OpenWithLogging(_cfg.GetConnectionString("REF"));
        }
        public object getRootStates()
        {
            // Empty filter, RootStateId descending, and 200 passed as the last argument.
            return RootState.SelectMany(
                _db, "", "RootStateId DESC", 200);

        }

        public object GetRootStateById(int rootStateId, string[] relationships)
        {
            var rootState = RootState.SelectOne(_db, rootStateId);
            // A missing id returns Success false with a message instead of a null entity.
            if (rootState == null)
            {
                return new ActionResponse { Success = false, Result = $"rootStateId = {rootStateId} not found" };
            }
            else
                return new ActionResponse { Success = true, Result = rootState };
        }
    }
}
