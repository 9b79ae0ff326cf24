/*
 * Read-only HTTP access to part states under the "PartState" route, with GET listing all states
 * and GET with an id returning one. Each action checks its named permission first and returns 401
 * with the check's message when denied. It hands the PartStateDAL result to 200 and sends any
 * exception to Problem.
 */
using Microsoft.AspNetCore.Mvc;
using WELSAVAN.Core.API.Models;
using WELSAVAN.Core.API.Services;
using SYTENEX.REF.Services;

namespace SYTENEX.REF.Controllers;

[ApiController]
[Route("[controller]")]
public class PartStateController : ControllerWithLogs
{
    private readonly PartStateDAL _data;

    public PartStateController(
        ILogger<PartStateController> logger,
        PartStateDAL dataAccess,
        IExecutionService executionService
    )
    {
        this.executionService = executionService;
        this.log = logger;
        this._data = dataAccess;
    }

    [Authorize]
    [HttpGet]
    public IActionResult Index()
    {
        try
        {
            ControllerWithLogs.HasPermissionResponse permissionResult = HasPermission("PartState.Index");
            if (!permissionResult.Value)
            {
                return Unauthorized(new
                { Error = permissionResult.Message });
            }
            return Ok(_data.getPartStates());
        }
        catch (Exception exc)
        {
            return Problem(exc);
        }
    }

    [Authorize]
    [HttpGet("{partStateId}")]
    public IActionResult Show(int partStateId, [FromQuery] string? with = "")
    {
        try
        {
            ControllerWithLogs.HasPermissionResponse permissionResult = HasPermission("PartState.GetById");
            if (!permissionResult.Value)
            {
                return Unauthorized(new
                { Error = permissionResult.Message });
            }

            // The with query value is split on commas before reaching the DAL. The default ""
            // becomes a single empty entry, and a null value would throw here and land in the
            // catch.
            return Ok(_data.GetPartStateById(partStateId, with!.Split(",")));
        }
        catch (Exception exc)
        {
            return Problem(exc);
        }
    }
}
