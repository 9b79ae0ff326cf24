/*
 * Exposes part records over HTTP under the "Part" route: listing, fetching one, updating,
 * replacing component types, creating, deleting and putting a part in service. Every action takes
 * the same path. It checks a named permission through the inherited HasPermission and returns 401
 * with the check's message when denied. Otherwise it calls one PartDAL method and maps the result.
 * Write actions pass the name from GetUserName to the DAL and turn ActionResponse.Success into 200
 * or 400 with the same body. Any exception, including one from the permission check, is caught and
 * handed to Problem.
 */
using Microsoft.AspNetCore.Mvc;
using MES.Framework.API.REF.FormModels;
using WELSAVAN.Core.API.Models;
using WELSAVAN.Core.API.Services;
using SYTENEX.REF.Services;

namespace SYTENEX.REF.Controllers;

[ApiController]
[Route("[controller]")]
public class PartController : ControllerWithLogs
{
    /// <summary>
    /// Data-access object; every action reads or writes parts only through it.
    /// </summary>
    private readonly PartDAL _data;

    public PartController(
        ILogger<PartController> logger,
        PartDAL dataAccess,
        IExecutionService executionService
    )
    {
        // executionService and log are fields of ControllerWithLogs, assigned here directly
        // instead of through a base constructor.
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
            // The permission check runs before any DAL call, so a denied caller never reaches the
            // data.
            ControllerWithLogs.HasPermissionResponse permissionResult = HasPermission("Part.Index");
            if (!permissionResult.Value)
            {
                return Unauthorized(new
                { Error = permissionResult.Message });
            }
            return Ok(_data.getParts());
        }
        catch (Exception exc)
        {
            return Problem(exc);
        }
    }

    [Authorize]
    [HttpGet("{partId}")]
    public IActionResult Show(int partId, [FromQuery] string? with = "")
    {
        try
        {
            ControllerWithLogs.HasPermissionResponse permissionResult = HasPermission("Part.GetById");
            if (!permissionResult.Value)
            {
                return Unauthorized(new
                { Error = permissionResult.Message });
            }

            // with is a comma-separated list split into names for the DAL: "a,b" gives ["a","b"],
            // and the default "" gives a one-element array holding an empty string. The ! only
            // silences the nullable warning, so a null value would throw here and be caught below.
            return Ok(_data.GetPartById(partId, with!.Split(",")));
        }
        catch (Exception exc)
        {
            return Problem(exc);
        }
    }

    [Authorize]
    [HttpPatch("{partId}")]
    public IActionResult Update(int partId, [FromBody] UpdatePartModel model)
    {
        try
        {
            HasPermissionResponse permissionResult = HasPermission("Part.Update");
            if (!permissionResult.Value)
            {
                return Unauthorized(new
                { Error = permissionResult.Message });
            }

            // A failure reported by the DAL is not an exception. It comes back in ActionResponse
            // and is sent as 400 with the same body, while thrown exceptions go to Problem.
            ActionResponse actionResult = _data.UpdatePart(partId, model, GetUserName());

            if (actionResult.Success)
            {
                return Ok(actionResult);
            }
            else
            {
                return BadRequest(actionResult);
            }
        }
        catch (Exception exc)
        {
            return Problem(exc);
        }
    }
    
    [Authorize]
    [HttpPatch("{partId}/component-types")]
    public IActionResult UpdateComponentTypes(int partId, [FromQuery] string ids = "")
    {
        try
        {
            HasPermissionResponse permissionResult = HasPermission("Part.UpdateComponentTypes");
            if (!permissionResult.Value)
            {
                return Unauthorized(new
                    { Error = permissionResult.Message });
            }
            // ids is passed through as the raw query value, so "?ids=3,7" arrives as "3,7". Any
            // parsing is left to UpdatePartComponentTypes, and an omitted ids arrives as "".
            ActionResponse actionResult = _data.UpdatePartComponentTypes(partId,ids, this.GetUserName());

            if (actionResult.Success)
            {
                return Ok(actionResult);
            }
            else
            {
                return BadRequest(actionResult);
            }
        }
        catch (Exception exc)
        {
            return Problem(exc);
        }
    }

    [Authorize]
    [HttpPost]
    public IActionResult CreatePart([FromBody] CreatePartModel model)
    {
        try
        {
            HasPermissionResponse permissionResult = HasPermission("Part.Create");
            if (!permissionResult.Value)
            {
                return Unauthorized(new
                { Error = permissionResult.Message });
            }

            ActionResponse actionResult = _data.AddPart(model, GetUserName());

            if (!actionResult.Success)
            {
                return BadRequest(actionResult);
            }

            return Ok(actionResult);
        }
        catch (Exception exc)
        {
            return Problem(exc);
        }
    }

    [Authorize]
    [HttpDelete]
    public IActionResult DeletePartById(int partId)
    {
        try
        {
            HasPermissionResponse permissionResult = HasPermission("Part.Delete");
            if (!permissionResult.Value)
            {
                return Unauthorized(new
                { Error = permissionResult.Message });
            }

            ActionResponse actionResult = _data.DeletePart(partId, GetUserName());

            if (!actionResult.Success)
            {
                return BadRequest(actionResult);
            }

            return Ok(actionResult);
        }
        catch (Exception exc)
        {
            return Problem(exc);
        }
    }
    
    [Authorize]
    [HttpPatch("{partId}/in-service")]
    public IActionResult UpdatePartState(int partId)
    {
        try
        {
            // Putting a part in service checks the same "Part.Update" permission as the general
            // update, so one grant allows both.
            HasPermissionResponse permissionResult = HasPermission("Part.Update");
            if (!permissionResult.Value)
            {
                return Unauthorized(new
                { Error = permissionResult.Message });
            }
            ActionResponse actionResult = _data.PutInService(partId, GetUserName());

            if (!actionResult.Success)
            {
                return BadRequest(actionResult);
            }

            return Ok(actionResult);
        }
        catch (Exception exc)
        {
            return Problem(exc);
        }
    }
}
