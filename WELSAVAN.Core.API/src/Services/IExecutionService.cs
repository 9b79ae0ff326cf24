/*
 * Permission-check contract; ExecutionProcedureService implements it by matching the key exactly
 * against the user's held permissions.
 */
using WELSAVAN.Core.API.Models;

namespace WELSAVAN.Core.API.Services
{
    public interface IExecutionService
    {
        IsUserAllowedTo IsUserAllowedTo(string key, User user);
    }
}
