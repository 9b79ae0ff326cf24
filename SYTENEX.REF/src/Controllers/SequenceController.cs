/*
 * Serves the Sequence HTTP endpoints: listing and creating sequences, assigning heats, recording
 * caster, stopper-rod, deskull, tundish, skull, slag, mandrel and task data, listing a sequence's
 * heats, deleting, renaming, and marking a sequence unused or undoing that. Each action runs the
 * same pipeline: HasPermission with a named key, a 401 whose JSON body carries the permission
 * message under error, one SequenceDAL call, then 400 or 200 with the DAL's response depending on
 * its Success flag. The two actions that return a DAL result directly skip the Success check. Any
 * exception goes to the base class's Problem(Exception).
 */
using Microsoft.AspNetCore.Mvc;
using MES.Framework.API.REF.FormModels;
using WELSAVAN.Core.API.Services;
using SYTENEX.REF.Services;

namespace SYTENEX.REF.Controllers;

/// <summary>
/// Routed under /Sequence. [ApiController] lets unattributed simple parameters outside the route
/// template bind from the query string, and it rejects failed binding with 400 before an action
/// runs.
/// </summary>
[ApiController]
[Route("[controller]")]
public class SequenceController : ControllerWithLogs
{
    /// <summary>
    /// The only dependency the actions use; it is assigned once in the constructor.
    /// </summary>
    private readonly SequenceDAL _sequenceDal;

    /// <summary>
    /// executionService and log are inherited fields of ControllerWithLogs and are filled here from
    /// dependency injection; this class does not declare them.
    /// </summary>
    public SequenceController(ILogger<SequenceController> logger, SequenceDAL dataAccess, IExecutionService executionService)
    {
        this.executionService = executionService;
        log = logger;
        _sequenceDal = dataAccess;
    }

    /// <summary>
    /// Every filter is nullable, so any of them may be left out of the query and then arrives as
    /// null. The DAL receives them unchanged and decides what an absent filter means.
    /// </summary>
    [Authorize]
    [HttpGet("all-by-tundish")]
    public IActionResult GetSequences(DateTime? start, DateTime? end, string? tundishesCSV, string? sequenceName, string? interval)
    {
        try
        {
            var permission = HasPermission("Sequence.Index");
            if (!permission.Value)
            {
                // The body is an object with one error property holding the permission message,
                // the same shape in every action of this class.
                return Unauthorized(new { error = permission.Message });
            }
            // No Success check here: whatever the DAL returns goes out as 200.
            return Ok(_sequenceDal.GetSequences(start, end, tundishesCSV, sequenceName, interval));
        }
        catch (Exception ex)
        {
            return Problem(ex);
        }
    }

    /// <summary>
    /// tundishId is read from a form field, so the POST body must be form-encoded.
    /// </summary>
    [Authorize]
    [HttpPost("new")]
    public IActionResult CreateSequence([FromForm] int tundishId)
    {
        try
        {
            var permission = HasPermission("Sequence.Create");
            if (!permission.Value)
            {
                return Unauthorized(new { error = permission.Message });
            }
            // The caller's user name, taken from the base class, goes to the DAL together with the
            // tundish id.
            var response = _sequenceDal.CreateSequence(tundishId, GetUserName());
            if (!response.Success)
            {
                return BadRequest(response);
            }
            return Ok(response);
        }
        catch (Exception ex)
        {
            return Problem(ex);
        }
    }

    /// <summary>
    /// Takes only a heatId from the query string and no sequence id, so deciding which sequence
    /// gets the heat is up to AssignHeatToSequence.
    /// </summary>
    [Authorize]
    [HttpPatch("heat")]
    public IActionResult AssignHeatToSequence(int heatId)
    {
        try
        {
            var permission = HasPermission("Sequence.AssignHeat");
            if (!permission.Value)
            {
                return Unauthorized(new { error = permission.Message });
            }
            var response = _sequenceDal.AssignHeatToSequence(heatId, GetUserName());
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
    /// sequenceId comes from the route and casterCode from the query string.
    /// </summary>
    [Authorize]
    [HttpPatch("{sequenceId}/caster")]
    public IActionResult UpdateCaster(int sequenceId, int casterCode)
    {
        try
        {
            var permission = HasPermission("Sequence.UpdateCaster");
            if (!permission.Value)
            {
                return Unauthorized(new { error = permission.Message });
            }
            var response = _sequenceDal.UpdateCaster(sequenceId, casterCode, GetUserName());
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
    /// The optional timestamp comes from the query; when it is omitted, null goes to the DAL.
    /// </summary>
    [Authorize]
    [HttpPatch("{sequenceId}/stopper-rod-open")]
    public IActionResult UpdateStopperRodOpen(int sequenceId, DateTime? timestamp)
    {
        try
        {
            var permission = HasPermission("Sequence.UpdateStopperRodOpen");
            if (!permission.Value)
            {
                return Unauthorized(new { error = permission.Message });
            }
            var response = _sequenceDal.UpdateStopperRodOpen(sequenceId, timestamp, GetUserName());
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
    /// Binds exactly like the open endpoint and records through UpdateStopperRodClose.
    /// </summary>
    [Authorize]
    [HttpPatch("{sequenceId}/stopper-rod-close")]
    public IActionResult UpdateStopperRodClose(int sequenceId, DateTime? timestamp)
    {
        try
        {
            var permission = HasPermission("Sequence.UpdateStopperRodOpen");
            if (!permission.Value)
            {
                return Unauthorized(new { error = permission.Message });
            }
            var response = _sequenceDal.UpdateStopperRodClose(sequenceId, timestamp, GetUserName());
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
    /// timestamp and deskullType are form fields while sequenceId is a route value. An omitted
    /// deskullType binds as 0, and an omitted timestamp as null.
    /// </summary>
    [Authorize]
    [HttpPatch("{sequenceId}/deskull")]
    public IActionResult UpdateDeskull(int sequenceId, [FromForm] DateTime? timestamp, [FromForm] int deskullType)
    {
        try
        {
            var permission = HasPermission("Sequence.UpdateDeskull");
            if (!permission.Value)
            {
                return Unauthorized(new { error = permission.Message });
            }
            var response = _sequenceDal.UpdateDeskull(sequenceId, timestamp, deskullType, GetUserName());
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
    /// locationId is read from the query string.
    /// </summary>
    [Authorize]
    [HttpPatch("{sequenceId}/tundish-car")]
    public IActionResult UpdateTundishCar(int sequenceId, int locationId)
    {
        try
        {
            var permission = HasPermission("Sequence.UpdateTundishCar");
            if (!permission.Value)
            {
                return Unauthorized(new { error = permission.Message });
            }
            var response = _sequenceDal.UpdateTundishCar(sequenceId, locationId, GetUserName());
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
    /// The new tundish id is a form field; sequenceId stays a route value.
    /// </summary>
    [Authorize]
    [HttpPatch("{sequenceId}/tundish")]
    public IActionResult UpdateTundish(int sequenceId, [FromForm] int tundishId)
    {
        try
        {
            var permission = HasPermission("Sequence.UpdateTundish");
            if (!permission.Value)
            {
                return Unauthorized(new { error = permission.Message });
            }
            var response = _sequenceDal.UpdateTundish(sequenceId, tundishId, GetUserName());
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
    /// skullWeight is a decimal query value. Text that cannot parse as a decimal fails binding and
    /// yields 400 without reaching the DAL.
    /// </summary>
    [Authorize]
    [HttpPatch("{sequenceId}/skull-weight")]
    public IActionResult UpdateSkullWeight(int sequenceId, decimal skullWeight)
    {
        try
        {
            var permission = HasPermission("Sequence.UpdateSkullWeight");
            if (!permission.Value)
            {
                return Unauthorized(new { error = permission.Message });
            }
            var response = _sequenceDal.UpdateSkullWeight(sequenceId, skullWeight, GetUserName());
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
    /// slagDepth binds from the query the same way skullWeight does.
    /// </summary>
    [Authorize]
    [HttpPatch("{sequenceId}/slag-depth")]
    public IActionResult UpdateSlagDepth(int sequenceId, decimal slagDepth)
    {
        try
        {
            var permission = HasPermission("Sequence.UpdateSlagDepth");
            if (!permission.Value)
            {
                return Unauthorized(new { error = permission.Message });
            }
            var response = _sequenceDal.UpdateSlagDepth(sequenceId, slagDepth, GetUserName());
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
    /// mandrelUsed is an int form field and binds as 0 when it is missing.
    /// </summary>
    [Authorize]
    [HttpPatch("{sequenceId}/mandrel")]
    public IActionResult UpdateMandrelUsed(int sequenceId, [FromForm] int mandrelUsed)
    {
        try
        {
            var permission = HasPermission("Sequence.UpdateSlagDepth");
            if (!permission.Value)
            {
                return Unauthorized(new { error = permission.Message });
            }
            var response = _sequenceDal.UpdateMandrelUsed(sequenceId, mandrelUsed, GetUserName());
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
    /// sequenceId is from the route, componentTypeId and the optional taskGroupInstanceId are from
    /// the query, and the UpdateTaskFromBuildLog model is from the JSON body. All of them reach
    /// UpdateTaskByParams together with the user name.
    /// </summary>
    [Authorize]
    [HttpPatch("{sequenceId}/task")]
    public IActionResult UpdateTaskByParams(int sequenceId, [FromQuery] int componentTypeId, [FromQuery] int? taskGroupInstanceId, [FromBody] UpdateTaskFromBuildLog model)
    {
        try
        {
            var permission = HasPermission("Sequence.UpdateTaskByParams");
            if (!permission.Value)
            {
                return Unauthorized(new { error = permission.Message });
            }
            var response = _sequenceDal.UpdateTaskByParams(sequenceId, componentTypeId, taskGroupInstanceId, model, GetUserName());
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
    /// A read whose DAL response is still checked for Success, so a failed lookup becomes 400.
    /// </summary>
    [Authorize]
    [HttpGet("{sequenceId}/heats")]
    public IActionResult GetHeatsCastedInSequence(int sequenceId)
    {
        try
        {
            var permission = HasPermission("Sequence.Index");
            if (!permission.Value)
            {
                return Unauthorized(new { error = permission.Message });
            }
            var response = _sequenceDal.GetHeatsCastedInSequence(sequenceId);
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
    /// Deletes by route id alone; the request carries no body.
    /// </summary>
    [Authorize]
    [HttpDelete("{sequenceId}")]
    public IActionResult DeleteSequence(int sequenceId)
    {
        try
        {
            var permission = HasPermission("Sequence.Create");
            if (!permission.Value)
            {
                return Unauthorized(new { error = permission.Message });
            }
            var response = _sequenceDal.DeleteSequence(sequenceId, GetUserName());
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
    /// Needs only the read key Sequence.Index. The result of GetUnusedReasons goes out as 200 with
    /// no Success check.
    /// </summary>
    [Authorize]
    [HttpGet("unused-reasons")]
    public IActionResult GetUnusedReasons()
    {
        try
        {
            var permission = HasPermission("Sequence.Index");
            if (!permission.Value)
            {
                return Unauthorized(new { error = permission.Message });
            }
            return Ok(_sequenceDal.GetUnusedReasons());
        }
        catch (Exception ex)
        {
            return Problem(ex);
        }
    }

    /// <summary>
    /// reasonId and comment arrive as form fields, so the PATCH must be form-encoded; they reach
    /// MarkSequenceUnused with the route id and the user name.
    /// </summary>
    [Authorize]
    [HttpPatch("{sequenceId}/unused")]
    public IActionResult MarkSequenceUnused(int sequenceId, [FromForm] int reasonId, [FromForm] string comment)
    {
        try
        {
            var permission = HasPermission("Sequence.MarkUnused");
            if (!permission.Value)
            {
                return Unauthorized(new { error = permission.Message });
            }
            var response = _sequenceDal.MarkSequenceUnused(sequenceId, reasonId, comment, GetUserName());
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
    /// Undoing uses HTTP DELETE on the same /unused path that the PATCH marks, under its own
    /// permission key. Only the route id and the user name go to the DAL.
    /// </summary>
    [Authorize]
    [HttpDelete("{sequenceId}/unused")]
    public IActionResult UndoSequenceUnused(int sequenceId)
    {
        try
        {
            var permission = HasPermission("Sequence.UndoUnused");
            if (!permission.Value)
            {
                return Unauthorized(new { error = permission.Message });
            }
            var response = _sequenceDal.UndoSequenceUnused(sequenceId, GetUserName());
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
    /// sequenceName is a form field.
    /// </summary>
    [Authorize]
    [HttpPatch("{sequenceId}/name")]
    public IActionResult RenameSequence(int sequenceId, [FromForm] string sequenceName)
    {
        try
        {
            var permission = HasPermission("Sequence.Create");
            if (!permission.Value)
            {
                return Unauthorized(new { error = permission.Message });
            }
            // Only the id and the name reach UpdateSequenceName; this write passes no user name.
            var response = _sequenceDal.UpdateSequenceName(sequenceId, sequenceName);
            if (!response.Success)
            {
                return BadRequest(response);
            }
            return Ok(response);
        }
        catch (Exception ex)
        {
            return Problem(ex);
        }
    }
}
