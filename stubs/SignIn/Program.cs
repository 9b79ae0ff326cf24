// Stand-in for the sign-in service (a service that can't be had here): a console tool that mints a signed
// bearer token (JWT, HS256) for a user name and a list of permission keys, with the key, issuer and audience
// of configuration section "SignIn" that the REF web API validates. No permission is granted by default.
//   dotnet run --project stubs/SignIn -- <user> [permission key ...]
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text;
using Microsoft.Extensions.Configuration;
using Microsoft.IdentityModel.Tokens;

namespace SignIn;

public static class SignInToken
{
    public static void Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.Error.WriteLine("usage: SignIn <user> [permission key ...]");
            Environment.Exit(2);
        }
        var config = new ConfigurationBuilder()
            .AddJsonFile(Path.Combine(AppContext.BaseDirectory, "appsettings.json"))
            .AddEnvironmentVariables()
            .Build();
        Console.WriteLine(Create(config, args[0], args[1..]));
    }

    /// <summary>
    /// A token holding claim "name" = user and one claim "permission" per key.
    /// </summary>
    public static string Create(IConfiguration config, string user, params string[] permissions)
    {
        var section = config.GetSection("SignIn");
        var claims = new List<Claim> { new("name", user) };
        claims.AddRange(permissions.Select(p => new Claim("permission", p)));
        var credentials = new SigningCredentials(
            new SymmetricSecurityKey(Encoding.UTF8.GetBytes(section["Key"])), SecurityAlgorithms.HmacSha256);
        var token = new JwtSecurityToken(section["Issuer"], section["Audience"], claims,
            expires: DateTime.UtcNow.AddHours(section.GetValue("Hours", 8)), signingCredentials: credentials);
        return new JwtSecurityTokenHandler().WriteToken(token);
    }
}
