/*
 * Exposes HTTP endpoints under the special-components route that list special components and
 * change the state of parts and of tundish permanent linings. Every action first checks a named
 * permission through HasPermission and answers Unauthorized with that check's message when it
 * fails. It then hands the work to SpecialComponentDAL or TundishDAL. Most actions receive an
 * ActionResponse whose Success flag chooses between Ok and BadRequest, and any exception is passed
 * to Problem. Permanent-lining actions add more permission checks, keyed on the tundish's root
 * state or on which dates change, and some forward those permission outcomes to the DAL.
 */
using WELSAVAN.Core.API.Models;
using WELSAVAN.Core.API.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using MES.Framework.API.REF.FormModels;
using SYTENEX.REF.Attributes;
using SYTENEX.REF.Exceptions;
using SYTENEX.REF.Models;
using SYTENEX.REF.Services;

namespace SYTENEX.REF.Controllers;

/// <summary>
/// Beyond the two DALs, the controller uses executionService and log, which it does not declare,
/// and GetUserName, which supplies the acting user to every DAL write.
/// </summary>
[ApiController]
[Route("special-components")]
public class SpecialComponentController : ControllerWithLogs
{
    /// <summary>
    /// Data access for special component parts: listing, taking parts out of service,
    /// permanent-lining part lists and part refurbishment updates.
    /// </summary>
    private readonly SpecialComponentDAL _scDal;
    /// <summary>
    /// Data access for tundish records and permanent-lining refurbishments, used where an action
    /// depends on the tundish's current state.
    /// </summary>
    private readonly TundishDAL _tundishDal;

    /// <summary>
    /// Assigns the inherited executionService and log members alongside the two DALs.
    /// </summary>
    public SpecialComponentController(ILogger<SpecialComponentController> logger, SpecialComponentDAL scDal, IExecutionService executionService, TundishDAL tundishDal)
    {
        this.executionService = executionService;
        log = logger;
        _scDal = scDal;
        _tundishDal = tundishDal;
    }

    /// <summary>
    /// tundishId is optional; when it is absent, null goes straight to GetSpecialComponents. Unlike
    /// the other actions, the DAL result is returned in Ok without inspecting a Success flag.
    /// </summary>
    [Authorize]
    [HttpGet("")]
    public IActionResult Index([FromQuery] int? tundishId)
    {
        try
        {
            // The permission pattern used throughout: Value is the granted flag, and Message is
            // echoed in the 401 body as an anonymous object.
            var result = this.HasPermission("SpecialComponent.Index");
            if (!result.Value)
            {  return this.Unauthorized(new {result.Message }); }

            return this.Ok(_scDal.GetSpecialComponents(tundishId));
        }
        catch (Exception ex)
        {
            return this.Problem(ex);
        }
    }

    /// <summary>
    /// partsIds, workers and comments arrive as raw form strings and reach the DAL unparsed, so
    /// their format is whatever TakePartsOutOfService expects.
    /// </summary>
    [Authorize]
    [HttpPatch("multiple/oos")]
    public IActionResult TakePartsOos([FromForm] string partsIds, [FromForm] string workers, [FromForm] string comments)
    {
        try
        {
            var result = this.HasPermission("SpecialComponent.ChangePartState");
            if (!result.Value)
            {  return this.Unauthorized(new {result.Message }); }

            // A false Success becomes a 400 carrying the same response object, so the caller sees
            // the DAL's message either way.
            ActionResponse response = _scDal.TakePartsOutOfService(partsIds, workers, comments, GetUserName());
            if (response.Success)
                return this.Ok(response);
            return this.BadRequest(response);
        }
        catch (Exception ex)
        {
            return this.Problem(ex);
        }
    }

    /// <summary>
    /// Beyond ChangePartState, a changed departure date needs Tundish.SetDepartureDate and a
    /// changed arrival date needs Tundish.ReturnFromVendor, while unchanged dates need neither. For
    /// example, sending the stored departure date with a new arrival date requires only
    /// ReturnFromVendor.
    /// </summary>
    [Authorize]
    [HttpPatch("permanent-lining/{tundishId}")]
    public IActionResult UpdatePLRefurbishmentByTundishId(int tundishId, [FromForm] ChangePLRefurbishment model)
    {
        try
        {
            // General permission here and then check for the departure date or arrival date see written below with comment
            var permission = this.HasPermission("SpecialComponent.ChangePartState");
            if (!permission.Value)
            {  return this.Unauthorized(new {permission.Message }); }

            if (model == null)
            {  return this.BadRequest(new { Message = "A refurbishment model is required" }); }

            // 1. Check if SetDeparture permission
            var setDeparturePerm = this.HasPermission("Tundish.SetDepartureDate");
            // Both extra permissions are evaluated up front even when no date changes, because
            // their Value flags are also forwarded to the DAL below.
            var returnFromVendorPerm = this.HasPermission("Tundish.ReturnFromVendor");

            // Fetch the current refurbishment state to allow partial updates
            PLRefurbishment? existingRefurb = _tundishDal.GetCurrentRefurbishment(tundishId, null);
            // Without a current refurbishment there is nothing to compare the submitted dates
            // against, so the request is rejected before any date-specific permission check.
            if (existingRefurb == null)
            {
                return this.BadRequest(new { Message = $"No refurbishment record found for Tundish {tundishId}" });
            }

            // 2. Validate Departure Date change
            if (existingRefurb.DepartureDate != model.DepartureDate && !setDeparturePerm.Value)
            {   return this.Unauthorized(new {setDeparturePerm.Message }); }

            // 3. Validate Arrival Date change
            if (existingRefurb.ArrivalDate != model.ArrivalDate)
            {
                TundishDTO? tundish = _tundishDal.GetTundishById(tundishId);
                // If the tundish lookup returns null, the vendor-state check is skipped and only
                // the ReturnFromVendor permission decides.
                if (tundish != null)
                {
                    // A tundish at the vendor gets its Arrival Date through the receive action
                    if (tundish.RootStateId == (int)RootStateEnum.OOSAtVendor)
                    {   return this.BadRequest(new { Message = "Use the receive action to set Arrival Date for a tundish at the vendor" }); }
                }
                // Reached for any arrival date change not rejected above, including when the
                // tundish was not found.
                if (!returnFromVendorPerm.Value)
                {   return this.Unauthorized(new {returnFromVendorPerm.Message }); }
            }

            // Pass the permission booleans to the DAL method
            ActionResponse response = _tundishDal.UpdatePermanentLiningRefurbishment(tundishId, existingRefurb.PLRefurbishmentId, model, GetUserName(), setDeparturePerm.Value, returnFromVendorPerm.Value);

            if (response.Success)
            {
                return this.Ok(response);
            }

            return this.BadRequest(response);
        }
        catch (Exception ex)
        {
            return this.Problem(ex);
        }
    }

    /// <summary>
    /// Records the arrival date of a permanent lining coming back from the vendor. Both permissions
    /// are required, and they are checked in order so that the first failing one supplies the 401
    /// message.
    /// </summary>
    [Authorize]
    [HttpPost("permanent-lining/{tundishId}/receive")]
    public IActionResult ReceivePermanentLining(int tundishId, [FromForm] ReceivePermanentLiningModel model)
    {
        try
        {
            var result = this.HasPermission("SpecialComponent.ChangePartState");
            if (!result.Value) { return this.Unauthorized(new { result.Message }); }

            var returnResult = this.HasPermission("Tundish.ReturnFromVendor");
            if (!returnResult.Value) { return this.Unauthorized(new { returnResult.Message }); }

            // A null model or an ArrivalDate without a value gives a 400 before the DAL is called,
            // so from here the DAL always receives a date.
            if (model == null || !model.ArrivalDate.HasValue)
            {
                return this.BadRequest(new { Message = "An Arrival Date is required" });
            }

            ActionResponse response = _tundishDal.ReceivePermanentLining(
                tundishId,
                model.ArrivalDate,
                GetUserName()
            );

            if (response.Success)
                return this.Ok(response);
            return this.BadRequest(response);
        }
        catch (Exception ex)
        {
            return this.Problem(ex);
        }
    }

    /// <summary>
    /// Installs a permanent-lining part on a tundish at a location. ReturnFromVendor is enforced
    /// only when the tundish is in the OOSAtVendor root state; in any other state, or when the
    /// tundish is not found, lacking it does not block the call.
    /// </summary>
    [Authorize]
    [HttpPost("permanent-lining/{tundishId}/install")]
    public IActionResult ChangePermanentLining(int tundishId,
        [FromForm] int partId,
        [FromForm] int locationId,
        [FromForm] int? workerId,
        [FromForm] string? supervisorInstructions = null,
        [FromForm] string? operatorComments = null,
        [FromForm] string? stateComments = null,
        [FromForm] DateTime? arrivalDate = null)
    {
        try
        {
            var result = this.HasPermission("SpecialComponent.ChangePartState");
            if (!result.Value)
            {  return this.Unauthorized(new {result.Message }); }

            var returnFromVendorPerm = this.HasPermission("Tundish.ReturnFromVendor");
            var tundish = _tundishDal.GetTundishById(tundishId);
            if (tundish != null)
            {
                if (tundish.RootStateId == (int)RootStateEnum.OOSAtVendor)
                {
                    if (!returnFromVendorPerm.Value)
                    {  return this.Unauthorized(new {returnFromVendorPerm.Message }); }
                }
            }

            // The ReturnFromVendor flag is forwarded with the optional arrivalDate and comment
            // fields, so the DAL receives the permission outcome even when it did not stop the
            // request here.
            ActionResponse response = _tundishDal.ChangePermanentLining(tundishId, partId, locationId, workerId, GetUserName(), supervisorInstructions, operatorComments, stateComments, arrivalDate, returnFromVendorPerm.Value);
            if (response.Success)
                return this.Ok(response);
            return this.BadRequest(response);
        }
        catch (Exception ex)
        {
            return this.Problem(ex);
        }
    }

    /// <summary>
    /// Adds a past relining record for a tundish and is guarded only by
    /// Tundish.InsertHistoricRelining, not by ChangePartState as the other lining actions are.
    /// </summary>
    [Authorize]
    [HttpPost("permanent-lining/{tundishId}/relining")]
    public IActionResult InsertHistoricRelining(int tundishId, [FromForm] InsertReliningModel model)
    {
        try
        {
            var permission = this.HasPermission("Tundish.InsertHistoricRelining");
            if (!permission.Value)
            {  return this.Unauthorized(new {permission.Message }); }

            ActionResponse response = _tundishDal.InsertHistoricRelining(tundishId, model, GetUserName());

            if (response.Success)
                return this.Ok(response);
            return this.BadRequest(response);
        }
        catch (Exception ex)
        {
            return this.Problem(ex);
        }
    }

    /// <summary>
    /// Lists permanent-lining parts; it takes no parameters and is gated on ChangePartState.
    /// </summary>
    [Authorize]
    [HttpGet("permanent-lining")]
    public IActionResult PermanentLiningParts()
    {
        try
        {
            var result = this.HasPermission("SpecialComponent.ChangePartState");
            if (!result.Value)
            {  return this.Unauthorized(new {result.Message }); }

            ActionResponse response = _scDal.GetPermanentLiningParts();
            if (response.Success)
                return this.Ok(response);
            return this.BadRequest(response);
        }
        catch (Exception ex)
        {
            return this.Problem(ex);
        }
    }

    /// <summary>
    /// Reads the refurbishment through SpecialComponentDAL, while the PATCH on the same route reads
    /// the current refurbishment through TundishDAL.
    /// </summary>
    [Authorize]
    [HttpGet("permanent-lining/{tundishId}")]
    public IActionResult GetPermanentLiningRefurbishment(int tundishId)
    {
        try
        {
            var result = this.HasPermission("SpecialComponent.ChangePartState");
            if (!result.Value)
            {  return this.Unauthorized(new {result.Message }); }

            ActionResponse response = _scDal.GetPermanentLiningRefurbishment(tundishId);
            if (response.Success)
                return this.Ok(response);
            return this.BadRequest(response);
        }
        catch (Exception ex)
        {
            return this.Problem(ex);
        }
    }

    /// <summary>
    /// Puts a whole tundish out of service, unlike the multiple/oos route, which works on
    /// individual parts; workerId and comments have no defaults, while the three comment-type
    /// fields default to null.
    /// </summary>
    [Authorize]
    [HttpPost("{tundishId}/oos")]
    public IActionResult PutTundishOutOfService(int tundishId, [FromForm] int workerId, [FromForm] string comments, [FromForm] string? supervisorInstructions = null, [FromForm] string? operatorComments = null, [FromForm] string? stateComments = null)
    {
        try
        {
            var result = this.HasPermission("SpecialComponent.ChangePartState");
            if (!result.Value)
            {  return this.Unauthorized(new {result.Message }); }

            ActionResponse response = _tundishDal.PutTundishOutOfService(tundishId, workerId, comments, GetUserName(), supervisorInstructions, operatorComments, stateComments);
            if (response.Success)
                return this.Ok(response);
            return this.BadRequest(response);
        }
        catch (Exception ex)
        {
            return this.Problem(ex);
        }
    }

    /// <summary>
    /// Null is passed as the DAL's second argument, so the refurbishment update is addressed by
    /// partId alone.
    /// </summary>
    [Authorize]
    [HttpPatch("{partId}")]
    public IActionResult UpdateRefurbishmentByPartId(int partId, [FromForm] ChangePartRefurbishment model)
    {
        try
        {
            var result = this.HasPermission("SpecialComponent.ChangePartState");
            if (!result.Value)
            {  return this.Unauthorized(new {result.Message }); }

            ActionResponse response = _scDal.UpdateRefurbishment(partId, null, model, GetUserName());
            if (response.Success)
                return this.Ok(response);
            return this.BadRequest(response);
        }
        catch (Exception ex)
        {
            return this.Problem(ex);
        }
    }
}
