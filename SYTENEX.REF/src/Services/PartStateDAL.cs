/*
 * Gives read-only access to part states over a "REF" database connection opened in the constructor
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
    public class PartStateDAL : IDisposable
    {
        private readonly Database _db;
        private readonly IConfiguration _cfg;
        private readonly ILogger<RootDAL> _log;
        public void Dispose() { _db.Dispose(); }
        public PartStateDAL(ILogger<RootDAL> logger, IConfiguration configuration)
        {
            _db = new Database(); _cfg = configuration; _log = logger; _db.OpenWithLogging(_cfg.GetConnectionString("REF"));
        }
        public object getPartStates()
        {
            // Empty filter, PartStateId descending, and 200 passed as the last argument.
            return PartState.SelectMany(
                _db, "", "PartStateId DESC", 200);

        }

        public object GetPartStateById(int partStateId, string[] relationships)
        {
            var partState = PartState.SelectOne(_db, partStateId);
            // A missing id returns Success false with a message instead of a null entity.
            if (partState == null)
            {
                return new ActionResponse { Success = false, Result = $"partStateId = {partStateId} not found" };
            }
            else
                return new ActionResponse { Success = true, Result = partState };
        }
    }
}
