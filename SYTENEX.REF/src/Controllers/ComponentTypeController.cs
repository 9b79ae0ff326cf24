/*
 * Exposes HTTP endpoints under the ComponentType route that list, show, create, update and delete
 * component types and replace the parts linked to one. Each action follows the same path: check a
 * named permission through the base class, return 498 with its message when refused, otherwise
 * call ComponentTypeDAL and wrap the outcome. Write actions pass the caller's name and turn the
 * DAL's Success flag into 200 or 400, and any exception becomes a logged problem response.
 */
using MES.Framework.API.REF;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using SYTENEX.REF.Services;
using System;
using Microsoft.Extensions.Logging;

namespace SYTENEX.REF.Controllers
{
    [ApiController]
    [Route("[controller]")]
    public class ComponentTypeController: ControllerWithLogs
    {
        private readonly ComponentTypeDAL _data;
        /// <summary>
        /// The base-class fields executionService and log must be set here, because HasPermission,
        /// Unauthorized, BadRequest and Problem all use them.
        /// </summary>
        public ComponentTypeController(ILogger<ComponentTypeController> logger, ComponentTypeDAL dataAccess, WELSAVAN.Core.API.Services.IExecutionService executionService)
        {
            this.executionService = executionService;
            log = logger;
            _data = dataAccess;
        }
        
        [Authorize]
        [HttpGet]
        public IActionResult index()
        {
            try
            {
                var permission = HasPermission("ComponentType.Index");
                // Value is a plain bool, so this test is the same as !permission.Value.
                if(permission.Value != true)
                    return Unauthorized(new { Message = permission.Message });
                else
                    return Ok(_data.getComponentTypes());
            }
            catch (Exception ex)
            {
                return Problem(ex);
            }
        }
        [Authorize]
        [HttpGet("{componentTypeId}")]
        public IActionResult show(int componentTypeId, [FromQuery] string with="")
        {
            try
            {
                var permission = HasPermission("ComponentType.Show");
                if(permission.Value != true)
                    return Unauthorized(new { Message = permission.Message });
                else
                    return Ok(_data.GetComponentTypeById(componentTypeId, with.Split(",")));
            }
            catch (Exception ex)
            {
                return Problem(ex);
            }
        }
        [Authorize]
        [HttpPatch("{componentTypeId}")]
        public IActionResult Update(int componentTypeId, [FromBody] MES.Framework.API.REF.FormModels.UpdateComponentTypeModel model)
        {
            try
            {
                var permission = HasPermission("ComponentType.Update");
                if(permission.Value != true)
                    return Unauthorized(new { Message = permission.Message });
                else
                {
                    // The acting user comes from GetUserName, which yields "No User" when the
                    // request has none; a response with Success false is returned whole with
                    // status 400.
                    var actionResponse = _data.UpdateComponentType(componentTypeId, model, GetUserName());
                    if(actionResponse.Success)
                        return Ok(actionResponse);
                    else
                        return BadRequest(actionResponse);
                }
            }
            catch (Exception ex)
            {
                return Problem(ex);
            }
        }
        [Authorize]
        [HttpPatch("{componentTypeId}/parts")]
        public IActionResult UpdateParts(int componentTypeId, [FromQuery] string ids="")
        {
            try
            {
                var permission = HasPermission("ComponentType.UpdateParts");
                if(permission.Value != true)
                    return Unauthorized(new { Message = permission.Message });
                else
                {
                    var actionResponse = _data.UpdatePartComponentTypes(componentTypeId, ids, GetUserName());
                    if(actionResponse.Success)
                        return Ok(actionResponse);
                    else
                        return BadRequest(actionResponse);
                }
            }
            catch (Exception ex)
            {
                return Problem(ex);
            }
        }
        [Authorize]
        [HttpPost]
        public IActionResult CreateComponentType([FromBody] MES.Framework.API.REF.FormModels.CreateComponentTypeModel model)
        {
            try
            {
                var permission = HasPermission("ComponentType.Create");
                if(permission.Value != true)
                    return Unauthorized(new { Message = permission.Message });
                else
                {
                    // The test is written the other way round from Update, but the mapping is the
                    // same: failure gives 400, success gives 200, both carrying the full response.
                    var actionResponse = _data.AddComponentType(model, GetUserName());
                    if(!actionResponse.Success)
                        return BadRequest(actionResponse);
                    else
                        return Ok(actionResponse);
                }
            }
            catch (Exception ex)
            {
                return Problem(ex);
            }
        }
        [Authorize]
        [HttpDelete]
        public IActionResult DeleteComponentTypeById(int componentTypeId)
        {
            try
            {
                var permission = HasPermission("ComponentType.Delete");
                if(permission.Value != true)
                    return Unauthorized(new { Message = permission.Message });
                else
                {
                    var actionResponse = _data.DeleteComponentType(componentTypeId, GetUserName());
                    if(!actionResponse.Success)
                        return BadRequest(actionResponse);
                    else
                        return Ok(actionResponse);
                }
            }
            catch (Exception ex)
            {
                return Problem(ex);
            }
        }
    }
}
