/*
 * Exposes the casting-sequence HTTP endpoints, each a thin wrapper around one SequenceDAL call.
 * Every action first asks the base class's HasPermission for a named key and returns 401 with that
 * result's message when it fails. Most actions then call the DAL and map an ActionResponse whose
 * Success is false to 400 and any other response to 200, with the same object as the body in both
 * cases. Exceptions from either step go to the base class's Problem(Exception). Write actions pass
 * GetUserName() as the last DAL argument, except the rename.
 */
using WELSAVAN.Core.API.Models;
using WELSAVAN.Core.API.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using MES.Framework.API.REF.FormModels;
using SYTENEX.REF.Models;
using SYTENEX.REF.Services;
using SYTENEX.REF.Attributes;
using SYTENEX.REF.Exceptions;

namespace SYTENEX.REF.Controllers;

/// <summary>
/// The route prefix is the controller name, so each template below sits under /Sequence.
/// [ApiController] binds unattributed simple parameters that are not in a template from the query
/// string, and answers binding or [FromBody] validation errors with 400 before the action runs.
/// </summary>
[ApiController]
[Route("[controller]")]
public class SequenceController : ControllerWithLogs
{
    /// <summary>
    /// Set once by the constructor from dependency injection; every action reaches the data layer
    /// through it.
    /// </summary>
    private readonly SequenceDAL _sequenceDal;

    /// <summary>
    /// Assigns executionService and log, which this class inherits from ControllerWithLogs instead
    /// of declaring, along with the DAL.
    /// </summary>
    public SequenceController(ILogger<SequenceController> logger, SequenceDAL dataAccess, IExecutionService executionService)
    {
        this.executionService = executionService;
        log = logger;
        _sequenceDal = dataAccess;
    }

    /// <summary>
    /// Lists sequences for the all-by-tundish route. The five filters come from the query string
    /// and reach the DAL unchanged. The DAL result is returned as 200 with no Success check, so
    /// only a failed permission or an exception changes the status.
    /// </summary>
    [Authorize]
    [HttpGet("all-by-tundish")]
    public IActionResult GetSequences(DateTime? start, DateTime? end, string tundishesCSV, string sequenceName, string interval)
    {
        try
        {
            var result = this.HasPermission("Sequence.Index");
            // The 401 body is an anonymous object whose single property takes the name Message
            // from the member it projects.
            if (!result.Value)
            {  return this.Unauthorized(new {result.Message }); }

            
            return this.Ok(_sequenceDal.GetSequences(start, end, tundishesCSV, sequenceName,interval));
        }
        catch (Exception ex)
        {
            return this.Problem(ex);
        }
    }

    /// <summary>
    /// The tundish id is a form field, so the POST must be form-encoded; the DAL receives it
    /// together with the caller's user name.
    /// </summary>
    [Authorize]
    [HttpPost("new")]
    public IActionResult CreateSequence([FromForm] int tundishId)
    {
        try
        {
            var result = this.HasPermission("Sequence.Create");
            if (!result.Value)
            {  return this.Unauthorized(new {result.Message }); }

            // A failed ActionResponse is returned whole as the 400 body.
            ActionResponse response = _sequenceDal.CreateSequence(tundishId, GetUserName());
            if (!response.Success)
                return this.BadRequest(response);
            return Ok(response);
        }
        catch (Exception ex)
        {
            return this.Problem(ex);
        }
    }

    /// <summary>
    /// The route has no sequenceId: only the heat id, read from the query string, is sent, so
    /// choosing the sequence is left to the DAL.
    /// </summary>
    [Authorize]
    [HttpPatch("heat")]
    public IActionResult AssignHeatToSequence(int heatId)
    {
        try
        {
            var result = this.HasPermission("Sequence.AssignHeat");
            if (!result.Value)
            {  return this.Unauthorized(new {result.Message }); }

            ActionResponse response = _sequenceDal.AssignHeatToSequence(heatId, GetUserName());
            if (!response.Success)
                return this.BadRequest(response);
            return this.Ok(response);
        }
        catch (Exception ex)
        {
            return this.Problem(ex);
        }
    }

    /// <summary>
    /// sequenceId binds from the route segment; casterCode is not in the template and so comes from
    /// the query string.
    /// </summary>
    [Authorize]
    [HttpPatch("{sequenceId}/caster")]
    public IActionResult UpdateCaster(int sequenceId, int casterCode)
    {
        try
        {
            var result = this.HasPermission("Sequence.UpdateCaster");
            if (!result.Value)
            {  return this.Unauthorized(new {result.Message }); }

            ActionResponse response = _sequenceDal.UpdateCaster(sequenceId, casterCode, GetUserName());
            if (!response.Success)
                return this.BadRequest(response);
            return this.Ok(response);
        }
        catch (Exception ex)
        {
            return this.Problem(ex);
        }
    }

    /// <summary>
    /// The timestamp is an optional nullable query value; a null value is passed to the DAL as it
    /// is.
    /// </summary>
    [Authorize]
    [HttpPatch("{sequenceId}/stopper-rod-open")]
    public IActionResult UpdateStopperRodOpen(int sequenceId, DateTime? timestamp)
    {
        try
        {
            var result = this.HasPermission("Sequence.UpdateStopperRodOpen");
            if (!result.Value)
            {  return this.Unauthorized(new {result.Message }); }

            ActionResponse response = _sequenceDal.UpdateStopperRodOpen(sequenceId, timestamp, GetUserName());
            if (!response.Success)
                return this.BadRequest(response);
            return this.Ok(response);
        }
        catch (Exception ex)
        {
            return this.Problem(ex);
        }
    }

    /// <summary>
    /// Same binding as the open endpoint, recording through UpdateStopperRodClose.
    /// </summary>
    [Authorize]
    [HttpPatch("{sequenceId}/stopper-rod-close")]
    public IActionResult UpdateStopperRodClose(int sequenceId, DateTime? timestamp)
    {
        try
        {
            var result = this.HasPermission("Sequence.UpdateStopperRodOpen");
            if (!result.Value)
            {  return this.Unauthorized(new {result.Message }); }

            ActionResponse response = _sequenceDal.UpdateStopperRodClose(sequenceId, timestamp, GetUserName());
            if (!response.Success)
                return this.BadRequest(response);
            return this.Ok(response);
        }
        catch (Exception ex)
        {
            return this.Problem(ex);
        }
    }

    /// <summary>
    /// Both timestamp and deskullType are form fields, so the PATCH body must be form-encoded while
    /// sequenceId still comes from the route. A missing deskullType binds as 0.
    /// </summary>
    [Authorize]
    [HttpPatch("{sequenceId}/deskull")]
    public IActionResult UpdateDeskull(int sequenceId, [FromForm] DateTime? timestamp, [FromForm] int deskullType)
    {
        try
        {
            var result = this.HasPermission("Sequence.UpdateDeskull");
            if (!result.Value)
            {  return this.Unauthorized(new {result.Message }); }

            ActionResponse response = _sequenceDal.UpdateDeskull(sequenceId, timestamp, deskullType, GetUserName());
            if (!response.Success)
                return this.BadRequest(response);
            return this.Ok(response);
        }
        catch (Exception ex)
        {
            return this.Problem(ex);
        }
    }

    /// <summary>
    /// locationId comes from the query string, since it is neither in the route nor attributed.
    /// </summary>
    [Authorize]
    [HttpPatch("{sequenceId}/tundish-car")]
    public IActionResult UpdateTundishCar(int sequenceId, int locationId)
    {
        try
        {
            var result = this.HasPermission("Sequence.UpdateTundishCar");
            if (!result.Value)
            {  return this.Unauthorized(new {result.Message }); }

            ActionResponse response = _sequenceDal.UpdateTundishCar(sequenceId, locationId, GetUserName());
            if (!response.Success)
                return this.BadRequest(response);
            return this.Ok(response);
        }
        catch (Exception ex)
        {
            return this.Problem(ex);
        }
    }

    /// <summary>
    /// The tundish id is a form field, while sequenceId comes from the route.
    /// </summary>
    [Authorize]
    [HttpPatch("{sequenceId}/tundish")]
    public IActionResult UpdateTundish(int sequenceId, [FromForm] int tundishId)
    {
        try
        {
            var result = this.HasPermission("Sequence.UpdateTundish");
            if (!result.Value)
            {  return this.Unauthorized(new {result.Message }); }

            ActionResponse response = _sequenceDal.UpdateTundish(sequenceId, tundishId, GetUserName());
            if (!response.Success)
                return this.BadRequest(response);
            return this.Ok(response);
        }
        catch (Exception ex)
        {
            return this.Problem(ex);
        }
    }

    /// <summary>
    /// skullWeight is a decimal from the query string; text that does not parse as a decimal fails
    /// model binding, which [ApiController] answers with 400 before this code runs.
    /// </summary>
    [Authorize]
    [HttpPatch("{sequenceId}/skull-weight")]
    public IActionResult UpdateSkullWeight(int sequenceId, decimal skullWeight)
    {
        try
        {
            var result = this.HasPermission("Sequence.UpdateSkullWeight");
            if (!result.Value)
            {  return this.Unauthorized(new {result.Message }); }

            ActionResponse response = _sequenceDal.UpdateSkullWeight(sequenceId, skullWeight, GetUserName());
            if (!response.Success)
                return this.BadRequest(response);
            return this.Ok(response);
        }
        catch (Exception ex)
        {
            return this.Problem(ex);
        }
    }

    /// <summary>
    /// Same binding as the skull-weight endpoint, with slagDepth taken from the query string.
    /// </summary>
    [Authorize]
    [HttpPatch("{sequenceId}/slag-depth")]
    public IActionResult UpdateSlagDepth(int sequenceId, decimal slagDepth)
    {
        try
        {
            var result = this.HasPermission("Sequence.UpdateSlagDepth");
            if (!result.Value)
            {  return this.Unauthorized(new {result.Message }); }

            ActionResponse response = _sequenceDal.UpdateSlagDepth(sequenceId, slagDepth, GetUserName());
            if (!response.Success)
                return this.BadRequest(response);
            return this.Ok(response);
        }
        catch (Exception ex)
        {
            return this.Problem(ex);
        }
    }

    /// <summary>
    /// mandrelUsed is an int form field, binding as 0 when it is missing.
    /// </summary>
    [Authorize]
    [HttpPatch("{sequenceId}/mandrel")]
    public IActionResult UpdateMandrelUsed(int sequenceId, [FromForm] int mandrelUsed)
    {
        try
        {
            var result = this.HasPermission("Sequence.UpdateSlagDepth");
            if (!result.Value)
            {  return this.Unauthorized(new {result.Message }); }

            ActionResponse response = _sequenceDal.UpdateMandrelUsed(sequenceId, mandrelUsed, GetUserName());
            if (!response.Success)
                return this.BadRequest(response);
            return this.Ok(response);
        }
        catch (Exception ex)
        {
            return this.Problem(ex);
        }
    }

    /// <summary>
    /// Gathers input from three sources: sequenceId from the route, componentTypeId and the
    /// optional taskGroupInstanceId from the query, and an UpdateTaskFromBuildLog from the JSON
    /// body. All four go to the DAL with the user name.
    /// </summary>
    [Authorize]
    [HttpPatch("{sequenceId}/task")]
    public IActionResult UpdateTaskByParams(int sequenceId, [FromQuery] int componentTypeId, [FromQuery] int? taskGroupInstanceId, [FromBody] UpdateTaskFromBuildLog model)
    {
        try
        {
            var result = this.HasPermission("Sequence.UpdateTaskByParams");
            if (!result.Value)
            {  return this.Unauthorized(new {result.Message }); }

            ActionResponse response = _sequenceDal.UpdateTaskByParams(sequenceId, componentTypeId, taskGroupInstanceId, model, GetUserName());
            if (!response.Success)
                return this.BadRequest(response);
            return this.Ok(response);
        }
        catch (Exception ex)
        {
            return this.Problem(ex);
        }
    }

    /// <summary>
    /// A read that still goes through the Success check, so a failed lookup returns 400 rather than
    /// an empty 200.
    /// </summary>
    [Authorize]
    [HttpGet("{sequenceId}/heats")]
    public IActionResult GetHeatsCastedInSequence(int sequenceId)
    {
        try
        {
            var result = this.HasPermission("Sequence.Index");
            if (!result.Value)
            {  return this.Unauthorized(new {result.Message }); }

            ActionResponse response = this._sequenceDal.GetHeatsCastedInSequence(sequenceId);
            if (!response.Success)
                return this.BadRequest(response);
            return this.Ok(response);
        }
        catch (Exception ex)
        {
            return this.Problem(ex);
        }
    }

    /// <summary>
    /// The sequence id comes only from the route; this DELETE takes no body.
    /// </summary>
    [Authorize]
    [HttpDelete("{sequenceId}")]
    public IActionResult DeleteSequence(int sequenceId)
    {
        try
        {
            var result = this.HasPermission("Sequence.Create");
            if (!result.Value)
            {  return this.Unauthorized(new {result.Message }); }

            ActionResponse response = this._sequenceDal.DeleteSequence(sequenceId, GetUserName());
            if (!response.Success)
                return this.BadRequest(response);
            return this.Ok(response);
        }
        catch (Exception ex)
        {
            return this.Problem(ex);
        }
    }

    /// <summary>
    /// The new name is a form field. Only the id and the name reach UpdateSequenceName; unlike the
    /// other writes here, no user name is passed.
    /// </summary>
    [Authorize]
    [HttpPatch("{sequenceId}/name")]
    public IActionResult RenameSequence(int sequenceId, [FromForm] string sequenceName)
    {
        try
        {
            var result = this.HasPermission("Sequence.Create");
            if (!result.Value)
            {  return this.Unauthorized(new {result.Message }); }
            
            ActionResponse response = this._sequenceDal.UpdateSequenceName(sequenceId, sequenceName);
            if (!response.Success)
                return this.BadRequest(response);
            return this.Ok(response);
        }
        catch (Exception ex)
        {
            return this.Problem(ex);
        }
    }
}
