// Stand-in: interactive Azure Active Directory sign-in is a sign-in service that can't be had on this
// machine. Database registers this provider for AzureActiveDirectoryInteractive; it refuses every token.
using System;
using System.Threading.Tasks;
using Microsoft.Data.SqlClient;

namespace CommonLibrary.Database
{
  public class ActiveDirectoryAuthProvider : SqlAuthenticationProvider
  {
    private readonly string _clientId;
    private readonly Uri _redirectUri;

    public ActiveDirectoryAuthProvider(string clientId, Uri redirectUri)
    {
      _clientId = clientId;
      _redirectUri = redirectUri;
    }

    public override Task<SqlAuthenticationToken> AcquireTokenAsync(SqlAuthenticationParameters parameters)
    {
      throw new NotSupportedException($"Interactive Azure AD sign-in (client {_clientId}, redirect {_redirectUri}) is not available here.");
    }

    public override bool IsSupported(SqlAuthenticationMethod authenticationMethod)
    {
      return authenticationMethod == SqlAuthenticationMethod.ActiveDirectoryInteractive;
    }
  }
}
