using Microsoft.AspNetCore.Mvc;
using WELSAVAN.Core.API.Services;
using SYTENEX.REF.Services;

namespace SYTENEX.REF.Controllers;

/// <summary>
/// Heat events the feeds (FeedFromV1, XMLReader) report from the V1 logs.
/// </summary>
[ApiController]
[Route("[controller]")]
public class HeatController : ControllerWithLogs
{
    private readonly HeatDAL _heatDal;

    public HeatController(ILogger<HeatController> logger, HeatDAL heatDal, IExecutionService executionService)
    {
        this.executionService = executionService;
        log = logger;
        _heatDal = heatDal;
    }

    /// <summary>
    /// Sets the EAF start of a heat, creating the heat from heatName when heatId matches none
    /// (the feeds send heatId 0).
    /// </summary>
    [Authorize]
    [HttpPatch("eaf-start")]
    public IActionResult UpdateEafStart([FromQuery] int heatId, [FromQuery] string eafName, [FromQuery] string heatName, [FromQuery] DateTime? timeStamp)
    {
        try
        {
            var permCheck = HasPermission("Heat.UpdateEafStart");
            if (!permCheck.Value)
            {
                return Unauthorized(new { message = permCheck.Message });
            }

            var result = _heatDal.UpdateEafStart(heatId, heatName, eafName, timeStamp, "", GetUserName());
            if (!result.Success)
                return BadRequest(result);

            return Ok(result);
        }
        catch (Exception e)
        {
            return Problem(e);
        }
    }
}
