using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;

namespace SYTENEX.REF
{
    /// <summary>The logger category Helpers logs under.</summary>
    public class Startup
    {
    }

    /// <summary>
    /// [Authorize] on the controllers: the request needs a signed-in caller, the User that
    /// UseWelsavanUser puts into HttpContext.Items["User"]; otherwise 401. What the caller may do
    /// is checked by each action's permission key.
    /// </summary>
    public class AuthorizeAttribute : System.Attribute, IAuthorizationFilter
    {
        public void OnAuthorization(AuthorizationFilterContext context)
        {
            if (context.HttpContext.Items["User"] == null)
                context.Result = new UnauthorizedResult();
        }
    }
}

// Namespaces the files open with a using, from which nothing is used.
namespace MES.Framework.API.Helpers.TypeExtensions { }
namespace MES.Framework.Shared.REF.QueryModels { }
namespace SYTENEX.REF.Attributes { }
namespace SYTENEX.REF.DatabaseContexts { }
namespace SYTENEX.REF.DTOModels { }
namespace SYTENEX.REF.Exceptions { }
namespace SYTENEX.REF.Models.Mapping { }
namespace SYTENEX.REF.Properties { }
namespace Utilities.Extensions { }
namespace WELSAVAN.CommonLibrary.Extensions { }
namespace CommonLibrary.CommonModels { }
namespace CommonLibrary.DataAccess { }
namespace CommonLibrary.Extensions { }
namespace CommonLibrary.IO { }
namespace CommonLibrary.SqlServer { }
