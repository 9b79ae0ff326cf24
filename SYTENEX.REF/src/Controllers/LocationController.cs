/*
 * Exposes locations under the Location route: listing, lookup by id with optional related data,
 * creation, update, deletion and a list of available build stands. Every action is [Authorize] and
 * checks a "Location." permission through HasPermission, returning 401 with the check's message
 * when denied. Only after that check does it call LocationDAL. Create, update and delete pass
 * GetUserName to the DAL and map its Success flag to 200 or 400, and exceptions become Problem
 * responses.
 */
using Microsoft.AspNetCore.Mvc;
using MES.Framework.API.REF.FormModels;
using WELSAVAN.Core.API.Services;
using Microsoft.AspNetCore.Authorization;
using SYTENEX.REF.Services;
using Serilog;

namespace SYTENEX.REF.Controllers;

/// <summary>
/// ASP.NET Core routing prefers the literal segment "available-build-stands" over the
/// "{locationId}" template, so GET Location/available-build-stands reaches GetAvailableBuildStands
/// and not show.
/// </summary>
[ApiController]
[Route("[controller]")]
public class LocationController : ControllerWithLogs
{
    private readonly LocationDAL _locationDal;


    public LocationController(ILogger<LocationController> logger, LocationDAL dataAccess, IExecutionService executionService)
    {
        this.executionService = executionService;
        log = logger;
        _locationDal = dataAccess;
    }

    [Authorize]
    [HttpGet]
    public IActionResult Index()
    {
        try
        {
            var permCheck = HasPermission("Location.GetList");
            if (!permCheck.Value)
            {
                return Unauthorized(new { message = permCheck.Message });
            }
            return Ok(_locationDal.GetLocations());
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }

    /// <summary>
    /// Gets a list of available build stands
    /// </summary>
    [Authorize]
    [HttpGet("available-build-stands")]
    public IActionResult GetAvailableBuildStands()
    {
        try
        {
            var permCheck = HasPermission("Location.GetAvailableBuildStands");
            if (!permCheck.Value)
            {
                return Unauthorized(new { message = permCheck.Message });
            }
            return Ok(_locationDal.GetAvailableBuildStands());
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }

    /// <summary>
    /// with is a comma-separated list that defaults to empty when absent; e.g. ?with=a,b is split
    /// into ["a","b"] and passed to GetLocationById.
    /// </summary>
    [Authorize]
    [HttpGet("{locationId}")]
    public IActionResult show(int locationId, [FromQuery]string with = "")
    {
        try
        {
            var permCheck = HasPermission("Location.GetById");
            if (!permCheck.Value)
            {
                return Unauthorized(new { message = permCheck.Message });
            }
            return Ok(_locationDal.GetLocationById(locationId, with.Split(",")));
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }

    /// <summary>
    /// locationId comes from the path and the changes from the JSON body.
    /// </summary>
    [Authorize]
    [HttpPatch("{locationId}")]
    public IActionResult update(int locationId, [FromBody] UpdateLocationModel model)
    {
        try
        {
            var permCheck = HasPermission("Location.Update");
            if (!permCheck.Value)
            {
                return Unauthorized(new { message = permCheck.Message });
            }
            // Success selects between 200 and 400, and both carry the DAL result.
            var res = _locationDal.UpdateLocation(locationId, model, GetUserName());
            if (res.Success)
            {
                return Ok(res);
            }
            return BadRequest(res);
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }
    
    /// <summary>
    /// Creates a new location
    /// </summary>
    [Authorize]
    [HttpPost]
    public IActionResult CreateLocation([FromBody] CreateLocationModel model)
    {
        try
        {
            var permCheck = HasPermission("Location.CreateLocation");
            if (!permCheck.Value)
            {
                return Unauthorized(new { message = permCheck.Message });
            }

            // A create that the DAL rejects comes back as 400 with the DAL's result rather than as
            // an exception.
            var result = _locationDal.AddLocation(model, GetUserName());
            if (!result.Success)
            {
                return BadRequest(result);
            }

            return Ok(result);
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }

    /// <summary>
    /// Deletes a location.
    /// </summary>
    [Authorize]
    [HttpDelete]
    public IActionResult DeleteLocationById(int locationId)
    {
        // With no route template, locationId binds from the query string, e.g. DELETE
        // Location?locationId=5.
        try
        {
            var permCheck = HasPermission("Location.Delete");
            if (!permCheck.Value)
            {
                return Unauthorized(new { message = permCheck.Message });
            }

            var result = _locationDal.DeleteLocation(locationId, GetUserName());
            if (!result.Success)
            {
                return BadRequest(result);
            }

            return Ok(result);
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }
}
