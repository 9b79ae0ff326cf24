/*
 * A diagnostic endpoint that authenticates the caller through the CustomScheme scheme, then logs
 * and returns the claim values of the resulting identity. It has no permission check.
 */
using System;
using System.Linq;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using WELSAVAN.Core.API.Services;
using Microsoft.Extensions.Logging;
using System.Security.Claims;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SYTENEX.REF.Controllers;

/// <summary>
/// [Controller] rather than [ApiController], so the automatic 400 for invalid models and
/// binding-source inference do not apply.
/// </summary>
[Controller]
[Route("[controller]")]
public class TestController : ControllerWithLogs
{
    // Constructor for dependency injection
    public TestController(ILogger<TestController> logger, IExecutionService ExecutionService)
    {
        executionService = ExecutionService;
        log = logger;
    }


	[Microsoft.AspNetCore.Authorization.Authorize(AuthenticationSchemes = "CustomScheme")]
	[HttpGet("")]
	public Task<IActionResult> AuthenticateWithWindowsAuthentication()
	{
		try
		{
			string userName = this.User.Identity?.Name;

			this.log.LogInformation($"type: {this.User.GetType()}");

			this.log.LogInformation("UserName: " + userName);

			//get claims objects
			ClaimsIdentity claimsIdentity = this.User.Identity as ClaimsIdentity;
			// Each claim's value is prefixed with ObjectID whatever its claim type. If Identity is
			// not a ClaimsIdentity, the cast gives null, and the resulting exception lands in the
			// catch, which returns the 400.
			List<string> claimValues = [.. claimsIdentity.Claims
	                                .Select(c => "ObjectID: " + c.Value)];

			claimValues.ForEach(claim => { this.log.LogInformation(claim); });


			// The work runs synchronously; Task.FromResult only satisfies the Task return type.
			return Task.FromResult<IActionResult>(Ok(claimValues));
		}
		catch (Exception ex)
		{
			this.log.LogError(ex, "Authenticate Method");
			return Task.FromResult<IActionResult>(BadRequest(new { error = "Could not login with Windows Auth" }));
		}
	}

}
