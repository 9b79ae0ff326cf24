/*
 * Serves ladle data over HTTP under the Ladle route: plant overview, campaigns, heats, task group
 * instances, components, location and status changes, and tap temperature alerts. Every action is
 * marked [Authorize] and first asks HasPermission for a named "Ladle." permission. When that check
 * is denied, the action returns 401 with the check's message and goes no further. Otherwise it
 * calls the injected LadleDAL: reads wrap the DAL result in 200, and writes pass GetUserName to
 * the DAL and, where they test the result's Success flag, map it to 200 or 400. An exception from
 * the check or the DAL becomes a Problem response instead of escaping the action.
 */
using Microsoft.AspNetCore.Mvc;
using MES.Framework.API.REF.FormModels;
using WELSAVAN.Core.API.Models;
using WELSAVAN.Core.API.Services;
using Microsoft.AspNetCore.Authorization;
using SYTENEX.REF.Models;
using SYTENEX.REF.Services;
using Serilog;

namespace SYTENEX.REF.Controllers;

/// <summary>
/// "[controller]" resolves to "Ladle", so each action's template is appended to it, e.g. GET
/// Ladle/plant-overview.
/// </summary>
[ApiController]
[Route("[controller]")]
public class LadleController : ControllerWithLogs
{
    /// <summary>
    /// The single data-access object that every action delegates to; it is injected by the
    /// container and never reassigned.
    /// </summary>
    private readonly LadleDAL _ladleDal;

    /// <summary>
    /// executionService and log are members of ControllerWithLogs, assigned here so the base class
    /// has them before any action runs.
    /// </summary>
    public LadleController(ILogger<LadleController> logger, LadleDAL dataAccess, IExecutionService executionService)
    {
        this.executionService = executionService;
        log = logger;
        _ladleDal = dataAccess;
    }
    
    /// <summary>
    /// Gets Ladle Plant Overview information
    /// </summary>
    [Authorize]
    [HttpGet("plant-overview")]
    public IActionResult GetLadlePlantOverview()
    {
        try
        {
            // The check sits inside the try, so an exception thrown while checking the permission
            // is also turned into a Problem response.
            var permCheck = HasPermission("Ladle.GetPlantOverview");
            if (!permCheck.Value)
            {
                // A denial short-circuits before the DAL is touched, and the permission check's
                // message is sent as a JSON body with the 401.
                return Unauthorized(new
                {
                    message = permCheck.Message
                });
            }

            return Ok(_ladleDal.GetPlantOverview());
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }
    
    /// <summary>
    /// Gets all campaign ids
    /// </summary>
    [Authorize]
    [HttpGet("campaigns")]
    public IActionResult GetCampaigns()
    {
        try
        {
            var permCheck = HasPermission("Ladle.GetCampaigns");
            if (!permCheck.Value)
            {
                return Unauthorized(new { message = permCheck.Message });
            }

            return Ok(_ladleDal.GetCampaigns());
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }

    [Authorize]
    [HttpGet("ladle-campaigns")]
    public IActionResult GetLadleCampaigns([FromQuery] int? ladleId, [FromQuery] string? from, [FromQuery] string? to)
    {
        // Missing from/to query values become empty strings, so DateRangeParams never holds null;
        // e.g. ?to=X without from gives from = "" and to = "X".
        var prms = new DateRangeParams
        {
            from = from ?? "",
            to = to ?? ""
        };
        try
        {
            var permCheck = HasPermission("Ladle.GetLadleCampaigns");
            if (!permCheck.Value)
            {
                return Unauthorized(new { message = permCheck.Message });
            }

            // ladleId is optional; a request without it passes null, which leaves the choice of
            // whether to filter by ladle to the DAL.
            return Ok(_ladleDal.GetLadleCampaigns(ladleId, prms));
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }

    /// <summary>
    /// rootId comes from the path, e.g. GET Ladle/7/heats, and the optional date range is built the
    /// same way as in GetLadleCampaigns.
    /// </summary>
    [Authorize]
    [HttpGet("{rootId}/heats")]
    public IActionResult GetLadleHeats(int rootId, [FromQuery] string? from, [FromQuery] string? to)
    {
        var prms = new DateRangeParams
        {
            from = from ?? "",
            to = to ?? ""
        };
        try
        {
            var permCheck = HasPermission("Ladle.GetHeats");
            if (!permCheck.Value)
            {
                return Unauthorized(new { message = permCheck.Message });
            }

            return Ok(_ladleDal.GetHeatList(rootId, prms));
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }

    /// <summary>
    /// Same shape as GetLadleHeats, but it checks its own permission and asks the DAL for the task
    /// group instances of the root.
    /// </summary>
    [Authorize]
    [HttpGet("{rootId}/tgis")]
    public IActionResult GetLadleTGIs(int rootId, [FromQuery] string? from, [FromQuery] string? to)
    {
        var prms = new DateRangeParams
        {
            from = from ?? "",
            to = to ?? ""
        };
        try
        {
            var permCheck = HasPermission("Ladle.GetTaskGroupInstances");
            if (!permCheck.Value)
            {
                return Unauthorized(new { message = permCheck.Message });
            }

            return Ok(_ladleDal.GetTGIsForRoot(rootId, prms));
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }

    /// <summary>
    /// Both ids are path segments, e.g. Ladle/7/components/3/campaigns passes rootId 7 and
    /// componentTypeId 3.
    /// </summary>
    [Authorize]
    [HttpGet("{rootId}/components/{componentTypeId}/campaigns")]
    public IActionResult GetComponentsDictionary(int rootId, int componentTypeId)
    {
        try
        {
            var permCheck = HasPermission("Ladle.GetComponentCampaigns");
            if (!permCheck.Value)
            {
                return Unauthorized(new {message = permCheck.Message});
            }
            
            return Ok(_ladleDal.GetComponentCampaigns(rootId, componentTypeId));
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }

    /// <summary>
    /// Gets the current components and their campaign ids for a ladle
    /// </summary>
    [Authorize]
    [HttpGet("{rootId}/components")]
    public IActionResult GetComponentsForLadle(int rootId)
    {
        try
        {
            var permCheck = HasPermission("Ladle.GetComponent");
            if (!permCheck.Value)
            {
                return Unauthorized(new { message = permCheck.Message });
            }
            
            return Ok(_ladleDal.GetLadleWithComponents(rootId));
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }

    /// <summary>
    /// rootId and locationId are in neither the route nor the body, so as simple types on an
    /// ApiController they bind from the query string, e.g. PATCH
    /// Ladle/location?rootId=7&amp;locationId=12.
    /// </summary>
    [Authorize]
    [HttpPatch("location")]
    public IActionResult ChangeLadleLocation(int rootId, int locationId)
    {
        try
        {
            var permCheck = HasPermission("Ladle.ChangeLocation");
            if (!permCheck.Value)
            {
                return Unauthorized(new { message = permCheck.Message });
            }

            // The DAL reports a rejected change through result.Success rather than by throwing,
            // and it gets the caller's user name along with the ids.
            var result = _ladleDal.ChangeLadleLocation(rootId, locationId, GetUserName());

            // A failed change returns 400 carrying the whole result object, so the client receives
            // the same payload shape as on success.
            if (!result.Success)
                return BadRequest(result);
            
            return Ok(result);
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }

    /// <summary>
    /// ChangeRootStatusForm's properties are bound from the query string, not from a request body.
    /// </summary>
    [Authorize]
    [HttpPatch("status")]
    public IActionResult ChangeLadleCurrentStatus([FromQuery] ChangeRootStatusForm model)
    {
        try
        {
            var permCheck = HasPermission("Ladle.ChangeCurrentStatus");
            if (!permCheck.Value)
            {
                return Unauthorized(new { message = permCheck.Message });
            }

            var result = _ladleDal.ChangeLadleCurrentStatus(model, GetUserName());
            if (!result.Success)
            {
                // Before returning 400, logs the form's string representation and the result's
                // Result value, giving a trace of the rejected request.
                log.LogError($"ChangeRootStatus FAILED: {model}");
                log.LogError("Result was: " + result.Result);
                return BadRequest(result);
            }

            return Ok(result);
        }
        catch (Exception e)
        {
            // The exception is logged together with the form before being turned into a Problem
            // response; the other actions here do not log in their catch blocks.
            log.LogError(e, $"ChangeRootStatus FAILED: {model}");
            return Problem(e);
        }
    }
    
    /// <summary>
    /// Gets a single ladle by Id
    /// Examples include: <br/>
    /// Get a single ladle <br/>
    /// </summary>
    [Authorize, HttpGet("details")]
    public IActionResult GetLadle(int rootId)
    {
        // rootId binds from the query string, e.g. GET Ladle/details?rootId=7.
        try
        {
            var permCheck = HasPermission("Ladle.GetById");
            if (!permCheck.Value)
            {
                return Unauthorized(new { message = permCheck.Message });
            }
            return Ok(_ladleDal.GetLadleById(rootId));
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }

    /// <summary>
    /// Gets a list of ladles, optionally with component data
    /// Examples include: <br />
    /// Get all ladles <br />
    /// Get all ladles with component data <br />
    /// </summary>
    [Authorize, HttpGet(""), HttpGet("all")]
    public IActionResult GetLadles([FromQuery] string? with)
    {
        // GET Ladle and GET Ladle/all both reach this action through its two route attributes.
        try
        {
            var permCheck = HasPermission("Ladle.GetList");
            if (!permCheck.Value)
            {
                return Unauthorized(new { message = permCheck.Message });
            }
            
            // string.Equals is ordinal and case-sensitive, so only with=components adds component
            // data; with=Components, any other value or no value falls through to the plain list.
            if (!string.IsNullOrWhiteSpace(with) && with.Equals("components"))
            {
                return Ok(_ladleDal.GetLadlesWithComponents());
            }
            
            return Ok(_ladleDal.GetLadles());
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }

    #region Tap Temp Alerts

    /// <summary>
    /// Gets the Ladle Tap Temp Alert Configuration
    /// </summary>
    [Authorize, HttpGet("tap-temp-alert-configuration")]
    public IActionResult GetTapTempAlertConfiguration()
    {
        try
        {
            var permCheck = HasPermission("Ladle.GetTapTempAlertConfiguration");
            if (!permCheck.Value)
            {
                return Unauthorized(new { message = permCheck.Message });
            }
            return Ok(_ladleDal.GetTapTempAlertConfiguration());
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }

    /// <summary>
    /// Updates the ladle tap temp alert configuration
    /// </summary>
    [Authorize, HttpPatch("tap-temp-alert-configuration")]
    public IActionResult UpdateTapTempAlertConfiguration([FromBody] UpdateLadleTapTempAlertConfigurationDTO model)
    {
        try
        {
            var permCheck = HasPermission("Ladle.UpdateTapTempAlertConfiguration");
            if (!permCheck.Value)
            {
                return Unauthorized(new { message = permCheck.Message });
            }
            // The DTO comes from the JSON body, and the DAL result is returned with 200 without
            // checking a Success flag.
            return Ok(_ladleDal.UpdateTapTempAlertConfiguration(model, GetUserName()));
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }

    /// <summary>
    /// Gets all tap temp alerts
    /// </summary>
    [Authorize, HttpGet("tap-temp-alerts")]
    public IActionResult GetTapTempAlerts()
    {
        try
        {
            var permCheck = HasPermission("Ladle.GetTapTempAlerts");
            if (!permCheck.Value)
            {
                return Unauthorized(new { message = permCheck.Message });
            }
            return Ok(_ladleDal.GetTapTempAlerts());
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }

    /// <summary>
    /// Acknowledge Tap Temp Alert
    /// </summary>
    [Authorize, HttpPatch("tap-temp-alert/acknowledge")]
    public IActionResult AcknowledgeTapTempAlert([FromBody] AcknowledgeLadleTapTempAlertsDTO model)
    {
        try
        {
            var permCheck = HasPermission("Ladle.AcknowledgeTapTempAlert");
            if (!permCheck.Value)
            {
                return Unauthorized(new { message = permCheck.Message });
            }

            // The acknowledgement is attributed to the caller through GetUserName, and a result
            // whose Success is false is returned as 400.
            var result = _ladleDal.AcknowledgeTapTempAlerts(model, GetUserName());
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
    
    #endregion

}
