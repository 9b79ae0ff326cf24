/*
 * Serves lookup tables, plant operators, vendors and parts over HTTP through the injected
 * CommonDAL. Each action first checks a named permission with the inherited HasPermission and
 * returns the base class's Unauthorized result when it is denied. Operator writes turn a failed
 * action response into 400 with its Result as the message. Any exception becomes a problem
 * response through the inherited Problem. Create, update and delete of an operator share one route
 * and differ only by HTTP verb.
 */
using MES.Framework.API.REF;
using Microsoft.AspNetCore.Mvc;
using SYTENEX.REF.Services;
using System;
using Microsoft.Extensions.Logging;
using Serilog;

namespace SYTENEX.REF.Controllers
{
    [ApiController]
    [Route("[controller]")]
    public class CommonController : ControllerWithLogs
    {
        /// <summary>
        /// Every action reads and writes through this one data-access object, which is assigned
        /// only in the constructor.
        /// </summary>
        private readonly CommonDAL _data;
        public CommonController(ILogger<CommonController> logger, CommonDAL dataAccess, WELSAVAN.Core.API.Services.IExecutionService executionService)
        {
            // Both base-class fields must be set here: HasPermission calls executionService, and
            // the Unauthorized, BadRequest and Problem overrides write to log. Without them every
            // action would throw before doing its work.
            this.executionService = executionService;
            log = logger;
            _data = dataAccess;
        }

        [Authorize]
        [HttpGet("lookup-tables")]
        public IActionResult GetLookupTables()
        {
            try
            {
                var permission = HasPermission("LookupTables.Index");

                // Comparing with true treats only an explicit grant as allowed.
                if (permission.Value != true)
                    return Unauthorized(new { Message = permission.Message });
                else
                    return Ok(_data.GetLookupTables());
            }
            catch (Exception ex)
            {
                return Problem(ex);
            }
        }
        [Authorize]
        [HttpGet("plant-operators")]
        public IActionResult GetOperators()
        {
            try
            {
                var permission = HasPermission("Worker.Index");
                if (permission.Value != true)
                    return Unauthorized(new { Message = permission.Message });
                else
                    return Ok(_data.GetWorkers());
            }
            catch (Exception ex)
            { return Problem(ex); }
        }
        /// <summary>
        /// The name and type id are simple parameters with no binding attribute, so under
        /// ApiController they bind from the query string rather than the body.
        /// </summary>
        [Authorize]
        [HttpPost("plant-operator")]
        public IActionResult CreateWorker(string WorkerName, int WorkerTypeId)
        {
            try
            {
                var permission = HasPermission("Worker.Create");
                if (permission.Value != true)
                    return Unauthorized(new { Message = permission.Message });
                else
                {
                    var actionResponse = _data.CreateWorker(WorkerName, WorkerTypeId);
                    // On success the response is 201 and its location points at the operator list
                    // route. If no URL can be generated for that route, the location is an empty
                    // string.
                    if (!actionResponse.Success)
                        return BadRequest(new { Message = actionResponse.Result });
                    else
                        return Created(this.Url.Action(nameof(GetOperators)) ?? string.Empty, new { Result = actionResponse.Result });
                }
            }
            catch (Exception ex)
            { return Problem(ex); }
        }
        /// <summary>
        /// The update and create actions use the same route and permission prefix but different
        /// verbs, and the update needs the id of an existing operator.
        /// </summary>
        [Authorize]
        [HttpPatch("plant-operator")]
        public IActionResult UpdateWorker(int WorkerId, string WorkerName, int WorkerTypeId)
        {
            try
            {
                var permission = HasPermission("Worker.Update");
                if (permission.Value != true)
                    return Unauthorized(new { Message = permission.Message });
                else
                {
                    var actionResponse = _data.UpdateWorker(WorkerId, WorkerName, WorkerTypeId);
                    // Unlike create, a successful update returns the whole action response object,
                    // not just its Result wrapped in a new object.
                    if (!actionResponse.Success)
                        return BadRequest(new { Message = actionResponse.Result });
                    else
                        return Ok(actionResponse);

                }
            }
            catch (Exception ex)
            { return Problem(ex); }
        }
        /// <summary>
        /// The id binds from the query string because the route has no id segment.
        /// </summary>
        [Authorize]
        [HttpDelete("plant-operator")]
        public IActionResult DeleteWorker(int WorkerId)
        {
            try
            {
                var permission = HasPermission("Worker.Delete");
                if (permission.Value != true)
                    return Unauthorized(new { Message = permission.Message });
                else
                {
                    var actionResponse = _data.DeleteWorker(WorkerId);
                    if (!actionResponse.Success)
                        return BadRequest(new { Message = actionResponse.Result });
                    else
                        return Ok(actionResponse);
                }

            }
            catch (Exception ex)
            { return Problem(ex); }
        }
        [Authorize]
        [HttpGet("vendors")]
        public IActionResult GetVendors()
        {
            try
            {
                // Reading the vendor list uses its own Vendor.Index permission, separate from the
                // worker and part permissions.
                var permission = HasPermission("Vendor.Index");
                if (permission.Value != true)
                    return Unauthorized(new { Message = permission.Message });
                else
                    return Ok(_data.GetVendors(""));
            }
            catch (Exception ex)
            {
                return Problem(ex);
            }
        }
        [Authorize]
        [HttpGet("parts")]
        public IActionResult GetParts([FromQuery] int? componentTypeId)
        {
            try
            {
                var permission = HasPermission("Part.Index");
                if (permission.Value != true)
                    return Unauthorized(new { Message = permission.Message });
                else
                {
                    string filter = "";
                    // The filter is built from the nullable int, so only a number can reach the
                    // string. With no id the filter stays empty.
                    if (componentTypeId != null)
                    { filter = $"ComponentTypeId = {componentTypeId}"; }
                    // With componentTypeId=5 the filter passed on is "ComponentTypeId = 5".
                    return Ok(_data.GetParts(filter));

                }
            }
            catch (Exception ex)
            {
                return Problem(ex);
            }
        }
        [Authorize]
        [HttpGet("special-parts")]
        public IActionResult GetSpecialParts([FromQuery] int? componentTypeId)
        {
            try
            {
                // The same Part.Index permission guards this list and the one in GetParts, so any
                // caller allowed to read one can read the other.
                var permission = HasPermission("Part.Index");
                if (permission.Value != true)
                    return Unauthorized(new { Message = permission.Message });
                else
                {
                    string filter = "";
                    // Built the same way as in GetParts, so an absent id gives an empty filter.
                    if (componentTypeId != null)
                    { filter = $"ComponentTypeId = {componentTypeId}"; }
                    return Ok(_data.GetSpecialParts(filter));

                }
            }
            catch (Exception ex)
            {
                return Problem(ex);
            }
        }


    }
}
