/*
 * Provides read-only lookups linking parts and component types under the PartComponentType route,
 * backed by PartComponentTypeDAL. Every action is [Authorize] and checks a permission prefixed
 * "PartComponent." rather than the controller name. A denied check returns 401 with the check's
 * message, and exceptions become Problem responses.
 */
using Microsoft.AspNetCore.Mvc;
using WELSAVAN.Core.API.Services;
using Microsoft.AspNetCore.Authorization;
using SYTENEX.REF.Services;
using Serilog;


namespace SYTENEX.REF.Controllers;

[ApiController]
[Route("[controller]")]
public class PartComponentTypeController : ControllerWithLogs
{
    private readonly PartComponentTypeDAL _data;

    public PartComponentTypeController(ILogger<PartComponentTypeController> logger, PartComponentTypeDAL dataAccess, IExecutionService executionService)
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
            var permCheck = HasPermission("PartComponent.Index");
            if (!permCheck.Value)
            {
                return Unauthorized(new { message = permCheck.Message });
            }
            return Ok(_data.getPartComponentType());
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }

    /// <summary>
    /// Here the leading id is a component type id, while in GetComponentTypesByPartId it is a part
    /// id; the trailing segment, parts or component-types, selects the action.
    /// </summary>
    [Authorize]
    [HttpGet("{componentTypeId}/parts")]
    public IActionResult GetPartsByComponentTypeId(int componentTypeId, [FromQuery]string with="")
    {
        try
        {
            var permCheck = HasPermission("PartComponent.GetPartsByComponentTypeId");
            if (!permCheck.Value)
            {
                return Unauthorized(new { message = permCheck.Message });
            }
            // with defaults to empty and is split on commas, e.g. with=a,b becomes ["a","b"],
            // before being passed to the DAL with the component type id.
            return Ok(_data.GetPartByComponentType(componentTypeId, with.Split(",")));
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }
    
    [Authorize]
    [HttpGet("{partId}/component-types")]
    public IActionResult GetComponentTypesByPartId(int partId)
    {
        try
        {
            var permCheck = HasPermission("PartComponent.GetComponentTypesByPartId");
            if (!permCheck.Value)
            {
                return Unauthorized(new { message = permCheck.Message });
            }
            return Ok(_data.GetComponentTypeByPart(partId));
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }
}
