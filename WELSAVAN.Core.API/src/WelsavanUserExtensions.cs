using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using WELSAVAN.Core.API.Models;
using WELSAVAN.Core.API.Services;

namespace WELSAVAN.Core.API
{
    public static class WelsavanUserExtensions
    {
        /// <summary>
        /// Registers the execution service that answers IsUserAllowedTo.
        /// </summary>
        public static IServiceCollection AddWelsavanExecution(this IServiceCollection services)
        {
            services.AddScoped<ExecutionProcedureService>();
            services.AddScoped<IExecutionService>(sp => sp.GetRequiredService<ExecutionProcedureService>());
            return services;
        }

        /// <summary>
        /// After authentication: puts the caller's User (claim "name", one claim "permission" per key) into
        /// HttpContext.Items["User"], where the controllers read it.
        /// </summary>
        public static IApplicationBuilder UseWelsavanUser(this IApplicationBuilder app)
        {
            return app.Use(async (context, next) =>
            {
                if (context.User?.Identity?.IsAuthenticated == true)
                {
                    context.Items["User"] = new User
                    {
                        Username = context.User.FindFirst("name")?.Value ?? context.User.Identity.Name,
                        Permissions = context.User.FindAll("permission").Select(c => c.Value).ToList()
                    };
                }
                await next(context);
            });
        }
    }
}
