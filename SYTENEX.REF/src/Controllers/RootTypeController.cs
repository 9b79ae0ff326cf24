/*
 * Serves HTTP endpoints on the controller's route to list, read, update, create and delete root
 * types through the injected RootTypeDAL. Each action first checks its own permission name with
 * HasPermission. A denied check returns 401 with the permission's message. Write actions pass
 * GetUserName() to the data layer and return 200 or 400 from the response's Success flag. Any
 * exception is caught and turned into a Problem response.
 */
using Microsoft.AspNetCore.Mvc;
using MES.Framework.API.REF.FormModels;
using WELSAVAN.Core.API.Services;
using SYTENEX.REF.Services;

namespace SYTENEX.REF.Controllers;

[ApiController]
[Route("[controller]")]
public class RootTypeController : ControllerWithLogs
{
    private readonly RootTypeDAL _data;

    public RootTypeController(ILogger<RootTypeController> logger, RootTypeDAL dataAccess, IExecutionService executionService)
    {
        // executionService and log are not declared here, so they are members of
        // ControllerWithLogs; the constructor sets them before any action can run.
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
            // The permission result carries a Value flag for the decision and a Message that is
            // shown to the caller when access is denied.
            var permission = HasPermission("RootType.Index");
            if (!permission.Value)
            {
                return Unauthorized(new { error = permission.Message });
            }
            return Ok(_data.getRootTypes());
        }
        catch (Exception ex)
        {
            return Problem(ex);
        }
    }

    [Authorize]
    [HttpGet("{rootTypeId}")]
    public IActionResult Show(int rootTypeId, [FromQuery] string with = "")
    {
        try
        {
            var permission = HasPermission("RootType.GetById");
            if (!permission.Value)
            {
                return Unauthorized(new { error = permission.Message });
            }
            // The comma-separated with query is split into names for the data layer; "a,b" becomes
            // ["a","b"], while the default empty string becomes a single empty entry.
            return Ok(_data.GetRootTypeById(rootTypeId, with.Split(",")));
        }
        catch (Exception ex)
        {
            return Problem(ex);
        }
    }

    [Authorize]
    [HttpPatch("{rootTypeId}")]
    public IActionResult Update(int rootTypeId, [FromBody] UpdateRootTypeModel model)
    {
        try
        {
            var permission = HasPermission("RootType.Update");
            if (!permission.Value)
            {
                return Unauthorized(new { error = permission.Message });
            }
            // The whole response object is returned on both success and failure, so clients get
            // the same shape either way.
            var response = _data.UpdateRootType(rootTypeId, model, GetUserName());
            if (response.Success)
            {
                return Ok(response);
            }
            else
            {
                return BadRequest(response);
            }
        }
        catch (Exception ex)
        {
            return Problem(ex);
        }
    }

    [Authorize]
    [HttpPost]
    public IActionResult CreateRootType([FromBody] CreateRootTypeModel model)
    {
        try
        {
            var permission = HasPermission("RootType.Create");
            if (!permission.Value)
            {
                return Unauthorized(new { error = permission.Message });
            }
            var response = _data.AddRootType(model, GetUserName());
            if (!response.Success)
                return BadRequest(response);
            return Ok(response);
        }
        catch (Exception ex)
        {
            return Problem(ex);
        }
    }

    /// <summary>
    /// No route template binds rootTypeId, so it comes from the query string, as in DELETE
    /// /RootType?rootTypeId=5.
    /// </summary>
    [Authorize]
    [HttpDelete]
    public IActionResult DeleteRootTypeById(int rootTypeId)
    {
        try
        {
            var permission = HasPermission("RootType.Delete");
            if (!permission.Value)
            {
                return Unauthorized(new { error = permission.Message });
            }
            var response = _data.DeleteRootType(rootTypeId, GetUserName());
            if (!response.Success)
                return BadRequest(response);
            return Ok(response);
        }
        catch (Exception ex)
        {
            return Problem(ex);
        }
    }
}
