/*
 * Provides read-only lookup of location types under the LocationType route, backed by the same
 * LocationDAL as locations. Both actions are [Authorize] and check a "LocationType." permission,
 * returning 401 with the check's message when denied and a Problem response on exceptions.
 */
using Microsoft.AspNetCore.Mvc;
using WELSAVAN.Core.API.Services;
using Microsoft.AspNetCore.Authorization;
using SYTENEX.REF.Services;
using Serilog;

namespace SYTENEX.REF.Controllers;

[ApiController]
[Route("[controller]")]
public class LocationTypeController : ControllerWithLogs
{
    private readonly LocationDAL data;


    public LocationTypeController(ILogger<LocationTypeController> logger, LocationDAL dataAccess, IExecutionService executionService)
    {
        this.executionService = executionService;
        log = logger;
        data = dataAccess;
    }

    [Authorize]
    [HttpGet]
    public IActionResult Index()
    {
        try
        {
            var permCheck = HasPermission("LocationType.Index");
            if (!permCheck.Value)
            {
                return Unauthorized(new { message = permCheck.Message });
            }
            return Ok(data.GetLocationTypes());
        } 
        catch (Exception e)
        {
            return Problem(e);
        }
    }

    [Authorize]
    [HttpGet("{locationTypeId}")]
    public IActionResult Show(int locationTypeId, [FromQuery]string with = "")
    {
        try
        {
            var permCheck = HasPermission("LocationType.GetById");
            if (!permCheck.Value)
            {
                return Unauthorized(new { message = permCheck.Message });
            }
            // with defaults to empty when absent and is split on commas, so ?with=a,b passes
            // ["a","b"] to GetLocationTypeById.
            return Ok(data.GetLocationTypeById(locationTypeId, with.Split(",")));
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }
}
