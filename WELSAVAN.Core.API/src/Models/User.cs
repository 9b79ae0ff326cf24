using System.Collections.Generic;

namespace WELSAVAN.Core.API.Models
{
    /// <summary>
    /// The caller of a request, as the sign-in put it into HttpContext.Items["User"]: the user name and
    /// the permission keys the user holds.
    /// </summary>
    public class User
    {
        public string Username { get; set; }
        public List<string> Permissions { get; set; } = new();
    }
}
