/*
 * Base controller that supplies permission checks, the caller's name and logging overrides of the
 * error results; derived controllers must assign log and executionService before any of these run.
 */
using System;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace SYTENEX.REF.Controllers
{
    public class ControllerWithLogs: Controller
    {
        public ILogger<ControllerWithLogs> log;
        public WELSAVAN.Core.API.Services.IExecutionService executionService;
        /// <summary>
        /// Reads the User object stored in HttpContext.Items under "User" and asks executionService
        /// whether it may perform key; a refusal carries the service's error message for the
        /// response.
        /// </summary>
        internal HasPermissionResponse HasPermission(string key)
        {
            var user = (WELSAVAN.Core.API.Models.User)HttpContext.Items["User"];
            WELSAVAN.Core.API.Models.IsUserAllowedTo response = executionService.IsUserAllowedTo(
                key, user);

            if (response.IsAllowed)
            {
                return new HasPermissionResponse()
                {
                    Value = true
                };
            }
            else
            {
                return new HasPermissionResponse()
                {
                    Value = false,
                    Message = response.ErrorMessage
                };
            }
        }
        internal string GetUserName()
        {
            var user = (WELSAVAN.Core.API.Models.User)HttpContext.Items["User"];
            if (user == null)
                return "No User";
            else
                return user.Username;
        }
        public class HasPermissionResponse
        {
            public bool Value;
            public string Message;
        }
        /// <summary>
        /// Logs the payload and replaces the usual 401 status with 498, so clients of every derived
        /// controller see 498 on a refused permission.
        /// </summary>
        public override UnauthorizedObjectResult Unauthorized(object obj)
        {
            log.LogInformation($"Unauthorized {obj}");
            UnauthorizedObjectResult result = base.Unauthorized(obj);
            result.StatusCode = 498;
            return result;
        }
        public override BadRequestObjectResult BadRequest(object obj)
        {
            log.LogWarning($"Bad Request {obj}");
            return base.BadRequest(obj);
        }
        /// <summary>
        /// The exception message, inner exception and stack trace go only to the log; the client
        /// gets a problem response whose detail is just ex.Message.
        /// </summary>
        internal ObjectResult Problem(Exception ex)
        {
            log.LogError(ex, $"Exception {ex.Message} {ex.InnerException} {ex.StackTrace}");
            return base.Problem(ex.Message);
        }
    }
}
