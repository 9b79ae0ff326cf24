/*
 * Serves vendor records under the Vendor route by checking a Vendor.* permission through
 * HasPermission and then delegating to VendorDAL. Reads return the DAL result with 200; create,
 * update and delete pass the caller's user name to the DAL and return its ActionResponse with 200
 * or 400 depending on Success. Exceptions raised inside an action go to the inherited Problem
 * overload.
 */
using MES.Framework.API.REF.FormModels;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using WELSAVAN.Core.API.Models;
using WELSAVAN.Core.API.Services;
using SYTENEX.REF.DatabaseContexts;
using SYTENEX.REF.Properties;
using SYTENEX.REF.Services;

namespace SYTENEX.REF.Controllers;

[ApiController]
[Route("[controller]")]
public class VendorController : ControllerWithLogs
{
    //
    // GET: /vendor/
    private readonly VendorDAL _data;

    /// <summary>
    /// Assigns the inherited executionService and log fields along with the DAL, before any action
    /// of this controller runs.
    /// </summary>
    public VendorController(ILogger<VendorController> logger, VendorDAL dataAccess, IExecutionService executionService)
    {
        this.executionService = executionService;
        log = logger;
        _data = dataAccess;
    }

    [Authorize]
    [HttpGet()]
    public IActionResult Index()
    {
        try
        {
            HasPermissionResponse permission = HasPermission(key: "Vendor.Index");
            if (permission.Value == false) return Unauthorized(new AuthorizationErrorResult<string>(permission.Message));

            return Ok(_data.getVendors());
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }

    /// <summary>
    /// vendorId has no int constraint, so a non-numeric segment still matches this route and then
    /// fails binding, which the ApiController attribute answers with an automatic 400.
    /// </summary>
    [Authorize]
    [HttpGet("{vendorId}")]
    public IActionResult Show(int vendorId, [FromQuery] string with = "")
    {
        try
        {
            HasPermissionResponse permission = HasPermission(key: "Vendor.GetById");
            if (permission.Value == false) return Unauthorized(new AuthorizationErrorResult<string>(permission.Message));

            // The with value is split on commas before it reaches GetVendorById: with=a,b gives
            // ["a", "b"], and leaving it out gives the default empty string, which splits into one
            // empty element rather than an empty array.
            return Ok(_data.GetVendorById(vendorId, with.Split(",")));
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }

    [Authorize]
    [HttpPatch("{vendorId}")]
    public IActionResult Update(int vendorId, [FromBody] UpdateVendorModel model)
    {
        try
        {
            HasPermissionResponse permission = HasPermission(key: "Vendor.Update");
            if (permission.Value == false) return Unauthorized(new AuthorizationErrorResult<string>(permission.Message));

            ActionResponse result = _data.UpdateVendor(vendorId, model, GetUserName());
            // Tests Success == true first, the reverse of the create and delete actions, but the
            // outcome is the same: 200 on success, 400 with the same ActionResponse otherwise.
            if (result.Success == true) return Ok(result);

            return BadRequest(result);
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }

    [Authorize]
    [HttpPost]
    public IActionResult CreateVendor([FromBody] CreateVendorModel model)
    {
        try
        {
            HasPermissionResponse permission = HasPermission(key: "Vendor.Create");
            if (permission.Value == false) return Unauthorized(new AuthorizationErrorResult<string>(permission.Message));

            ActionResponse result = _data.AddVendor(model, GetUserName());
            if (result.Success == false) return BadRequest(result);

            return Ok(result);
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }

    /// <summary>
    /// HttpDelete has no template, so the id is read from the query string: DELETE
    /// /Vendor?vendorId=5 asks the DAL to delete vendor 5.
    /// </summary>
    [Authorize]
    [HttpDelete()]
    public IActionResult DeleteVendorById(int vendorId)
    {
        try
        {
            HasPermissionResponse permission = HasPermission(key: "Vendor.Delete");
            if (permission.Value == false) return Unauthorized(new AuthorizationErrorResult<string>(permission.Message));

            ActionResponse result = _data.DeleteVendor(vendorId, GetUserName());
            if (result.Success == false) return BadRequest(result);

            return Ok(result);
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }
}
