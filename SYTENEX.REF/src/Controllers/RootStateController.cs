/*
 * Read-only access to root states under the "RootState" route: a list and a lookup by id. Both
 * actions check a named permission and answer 401 with the check's message when denied. They pass
 * the RootStateDAL result to 200 and send exceptions to Problem.
 */
using Microsoft.AspNetCore.Mvc;
using WELSAVAN.Core.API.Models;
using WELSAVAN.Core.API.Services;
using SYTENEX.REF.Services;

namespace SYTENEX.REF.Controllers;

[ApiController]
[Route("[controller]")]
public class RootStateController : ControllerWithLogs
{
    private readonly RootStateDAL _data;

    public RootStateController(
        ILogger<RootStateController> logger,
        RootStateDAL dataAccess,
        IExecutionService executionService)
    {
        this.executionService = executionService;
        log = logger;
        _data = dataAccess;
    }

    [Authorize]
    [HttpGet]
    public IActionResult Index()
    {
        try
        {
            ControllerWithLogs.HasPermissionResponse permissionResult = HasPermission("RootState.Index");
            if (!permissionResult.Value)
            {
                return Unauthorized(new
                { Error = permissionResult.Message });
            }

            return Ok(_data.getRootStates());
        }
        catch (Exception exc)
        {
            return Problem(exc);
        }
    }

    [Authorize]
    [HttpGet("{rootStateId}")]
    public IActionResult Show(int rootStateId, [FromQuery] string? with = "")
    {
        try
        {
            ControllerWithLogs.HasPermissionResponse permissionResult = HasPermission("RootState.GetById");
            if (!permissionResult.Value)
            {
                return Unauthorized(new
                { Error = permissionResult.Message });
            }

            // with is split on commas for the DAL, so "x,y" gives ["x","y"]. The default "" yields
            // one empty entry, and null would throw into the catch below.
            return Ok(_data.GetRootStateById(rootStateId, with!.Split(",")));
        }
        catch (Exception exc)
        {
            return Problem(exc);
        }
    }
}
