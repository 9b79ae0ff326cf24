/*
 * Exposes tundish data over HTTP under the Tundish route, handing each request to TundishDAL.
 * Every action follows one pattern: check a named permission through the inherited HasPermission,
 * answer 401 with the returned message when it is denied, then call one DAL method and wrap its
 * result. Write actions pass the caller's user name from GetUserName along to the DAL, and most of
 * them turn an ActionResponse whose Success is false into a 400. Any exception thrown inside the
 * try block is handed to the base class's Problem overload instead of escaping the action.
 */
using MES.Framework.API.REF.FormModels;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using WELSAVAN.Core.API.Models;
using WELSAVAN.Core.API.Services;
using SYTENEX.REF.DatabaseContexts;
using SYTENEX.REF.Models;
using SYTENEX.REF.Services;

namespace SYTENEX.REF.Controllers;

[ApiController]
[Route("[controller]")]
public class TundishController : ControllerWithLogs
{
    /// <summary>
    /// Data access for every tundish query and change; set once in the constructor and used by
    /// every action below.
    /// </summary>
    private readonly TundishDAL _tundishDal;

    /// <summary>
    /// Besides storing the DAL, this fills the inherited executionService and log fields, so they
    /// are set before any action of this controller runs.
    /// </summary>
    public TundishController(ILogger<TundishController> logger, TundishDAL dataAccess,
        IExecutionService executionService)
    {
        this.executionService = executionService;
        log = logger;
        _tundishDal = dataAccess;
    }

    /// <summary>
    /// The int route constraint limits this to numeric segments: GET /Tundish/42 calls
    /// GetTundishById(42), while a segment such as /Tundish/abc fails the constraint and never
    /// reaches this action.
    /// </summary>
    [Authorize]
    [HttpGet("{tundishId:int}")]
    public IActionResult GetTundishById(int tundishId)
    {
        try
        {
            HasPermissionResponse permission = HasPermission(key: "Tundish.GetById");
            if (permission.Value == false) return Unauthorized(new AuthorizationErrorResult<string>(permission.Message));

            return Ok(_tundishDal.GetTundishById(tundishId));
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }

    [Authorize]
    [HttpGet(template: "plant-overview")]
    public IActionResult GetTundishPlantOverview()
    {
        try
        {
            HasPermissionResponse permission = HasPermission(key: "Tundish.GetPlantOverview");
            if (permission.Value == false) return Unauthorized(new AuthorizationErrorResult<string>(permission.Message));

            return Ok(_tundishDal.GetPlantOverview());
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }

    /// <summary>
    /// Acknowledges the ready-for-use alarms described in the request body under the caller's user
    /// name; the DAL's ActionResponse is the body of both the 400 and the 200, so clients get the
    /// same shape either way.
    /// </summary>
    [Authorize]
    [HttpPatch(template: "ready-for-use-alarm/acknowledge")]
    public IActionResult AcknowledgeReadyForUseAlarm([FromBody] AcknowledgeTundishReadyForUseAlarmsDTO model)
    {
        try
        {
            HasPermissionResponse permission = HasPermission(key: "Tundish.AcknowledgeReadyForUseAlarm");
            if (permission.Value == false) return Unauthorized(new AuthorizationErrorResult<string>(permission.Message));

            ActionResponse result = _tundishDal.AcknowledgeReadyForUseAlarms(model, GetUserName());
            if (result.Success == false) return BadRequest(result);

            return Ok(result);
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }

    [Authorize]
    [HttpGet(template: "ready-for-use-alarms")]
    public IActionResult GetReadyForUseAlarms()
    {
        try
        {
            // Gated by the same Tundish.GetPlantOverview key as the plant-overview route, so a
            // user allowed one of these two reads is allowed the other.
            HasPermissionResponse permission = HasPermission(key: "Tundish.GetPlantOverview");
            if (permission.Value == false) return Unauthorized(new AuthorizationErrorResult<string>(permission.Message));

            return Ok(_tundishDal.GetReadyForUseAlarms());
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }

    [Authorize]
    [HttpGet(template: "alarm-configuration")]
    public IActionResult GetAlarmConfiguration()
    {
        try
        {
            HasPermissionResponse permission = HasPermission(key: "Tundish.GetAlarmConfiguration");

            if (permission.Value == false) return Unauthorized(new AuthorizationErrorResult<string>(permission.Message));

            return Ok(_tundishDal.GetTundishAlarmConfiguration());
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }

    [Authorize]
    [HttpPatch(template: "alarm-configuration")]
    public IActionResult UpdateAlarmConfiguration([FromBody] UpdateTundishAlarmConfigurationDTO model)
    {
        try
        {
            HasPermissionResponse permission = HasPermission(key: "Tundish.UpdateAlarmConfiguration");
            if (permission.Value == false) return Unauthorized(new AuthorizationErrorResult<string>(permission.Message));

            // Whatever UpdateTundishAlarmConfiguration returns is sent back with status 200; no
            // Success check is made in this action.
            return Ok(_tundishDal.UpdateTundishAlarmConfiguration(model, GetUserName()));
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }

    /// <summary>
    /// The route has no rootId placeholder, so rootId is read from the query string, as in GET
    /// /Tundish/details?rootId=5; the result is the same GetTundishById data as the numeric route,
    /// but the required permission is Tundish.GetDetailsById.
    /// </summary>
    [Authorize]
    [HttpGet(template: "details")]
    public IActionResult GetTundish(int rootId)
    {
        try
        {
            HasPermissionResponse permission = HasPermission(key: "Tundish.GetDetailsById");
            if (permission.Value == false) return Unauthorized(new AuthorizationErrorResult<string>(permission.Message));

            return Ok(_tundishDal.GetTundishById(rootId));
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }

    [Authorize]
    [HttpGet(template: "{rootId:int}/tasks")]
    public IActionResult GetTundishTasks(int rootId, [FromQuery] string? from,
        [FromQuery] string? to)
    {
        // Built before the try block so absent bounds become empty strings rather than null:
        // ?from=X with no to gives from = "X" and to = "", and the DAL always receives non-null
        // strings.
        DateRangeParams model = new() { from = from ?? "", to = to ?? "" };
        try
        {
            HasPermissionResponse permission = HasPermission(key: "Tundish.GetTasks");
            if (permission.Value == false) return Unauthorized(new AuthorizationErrorResult<string>(permission.Message));

            return Ok(_tundishDal.GetTasksForRoot(rootId, model));
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }

    [Authorize]
    [HttpGet(template: "all")]
    public IActionResult GetTundishOverview()
    {
        try
        {
            HasPermissionResponse permission = HasPermission(key: "Tundish.GetOverview");
            if (permission.Value == false) return Unauthorized(new AuthorizationErrorResult<string>(permission.Message));

            return Ok(_tundishDal.GetTundishOverview());
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }

    /// <summary>
    /// GET /Tundish and GET /Tundish/all share the Tundish.GetOverview permission but call
    /// different DAL methods, GetTundishesFast here and GetTundishOverview above.
    /// </summary>
    [Authorize]
    [HttpGet(template: "")]
    public IActionResult GetTundishes()
    {
        try
        {
            HasPermissionResponse permission = HasPermission(key: "Tundish.GetOverview");
            if (permission.Value == false) return Unauthorized(new AuthorizationErrorResult<string>(permission.Message));

            return Ok(_tundishDal.GetTundishesFast());
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }

    [Authorize]
    [HttpGet(template: "{rootId:int}/components")]
    public IActionResult GetComponentsForTundish(int rootId)
    {
        try
        {
            HasPermissionResponse permission = HasPermission(key: "Tundish.GetComponents");
            if (permission.Value == false) return Unauthorized(new AuthorizationErrorResult<string>(permission.Message));

            // The response is the GetTundishById(rootId) result, the same data the by-id and
            // details routes return; only the required permission, Tundish.GetComponents, differs.
            return Ok(_tundishDal.GetTundishById(rootId));
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }

    /// <summary>
    /// Both ids come from the query string, e.g. PATCH /Tundish/location?rootId=5&amp;locationId=9;
    /// a failed ActionResponse is returned with 400.
    /// </summary>
    [Authorize]
    [HttpPatch(template: "location")]
    public IActionResult ChangeTundishLocation(int rootId, int locationId)
    {
        try
        {
            HasPermissionResponse permission = HasPermission(key: "Tundish.ChangeLocation");
            if (permission.Value == false) return Unauthorized(new AuthorizationErrorResult<string>(permission.Message));

            ActionResponse result = _tundishDal.ChangeTundishLocation(rootId, locationId, GetUserName(), null, true);
            if (result.Success == false) return BadRequest(result);

            return Ok(result);
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }

    /// <summary>
    /// The status form is bound from query parameters even though the verb is PATCH.
    /// </summary>
    [Authorize]
    [HttpPatch(template: "status")]
    public IActionResult ChangeTundishCurrentStatus([FromQuery] ChangeRootStatusForm model)
    {
        try
        {
            HasPermissionResponse permission = HasPermission(key: "Tundish.ChangeCurrentStatus");
            if (permission.Value == false) return Unauthorized(new AuthorizationErrorResult<string>(permission.Message));

            ActionResponse result = _tundishDal.ChangeTundishCurrentStatus(model, GetUserName());
            // On failure both the form and the DAL's Result value are written to the error log
            // before the 400, so a rejected status change leaves a trace on the server while the
            // client only sees the ActionResponse.
            if (result.Success == false)
            {
                log.LogError($"ChangeStatus FAILED: {model}");
                log.LogError("Result was: " + result.Result);
                return BadRequest(result);
            }

            return Ok(result);
        }
        catch (Exception e)
        {
            // The form is still in scope here because it is a parameter, so the exception is
            // logged together with it before Problem; this is the only action in this controller
            // that logs explicitly in its catch block.
            log.LogError(e, $"ChangeStatus FAILED: {model}");
            return Problem(e);
        }
    }


    [Authorize]
    [HttpGet(template: "campaigns")]
    public IActionResult GetCampaigns()
    {
        try
        {
            HasPermissionResponse permission = HasPermission(key: "Tundish.GetCampaigns");
            if (permission.Value == false) return Unauthorized(new AuthorizationErrorResult<string>(permission.Message));

            return Ok(_tundishDal.GetCampaigns());
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }

    /// <summary>
    /// Both ids come from the path: GET /Tundish/7/components/3/campaigns calls
    /// GetComponentCampaigns(7, 3); if either segment is not an integer, the route does not match.
    /// </summary>
    [Authorize]
    [HttpGet("{rootId:int}/components/{componentTypeId:int}/campaigns")]
    public IActionResult GetComponentsDictionary(int rootId, int componentTypeId)
    {
        try
        {
            HasPermissionResponse permission = HasPermission(key: "Tundish.GetComponentCampaigns");
            if (permission.Value == false) return Unauthorized(new AuthorizationErrorResult<string>(permission.Message));

            return Ok(_tundishDal.GetComponentCampaigns(rootId, componentTypeId));
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }
}
