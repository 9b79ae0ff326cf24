/*
 * Checks, without opening any connection, how Database maps connection-type names and builds
 * connection strings. The name lookup is case-sensitive. The connectionType setter rejects two of
 * the enum values. MakeConnectionString picks its format from the connection type and, for SQL
 * Server, from the authentication name.
 */
using CommonLibrary.Database;
using Xunit;

namespace CommonLibrary.Tests;

public class ConnectionStringTests
{
    /// <summary>
    /// "SQLServer" differs from "SqlServer" only in letter case and still maps to Error.
    /// </summary>
    [Theory]
    [InlineData("Odbc", ConnectionType.Odbc)]
    [InlineData("SqlServer", ConnectionType.SqlServer)]
    [InlineData("Sybase", ConnectionType.Sybase)]
    [InlineData("SqlLite", ConnectionType.SqlLite)]
    [InlineData("SQLServer", ConnectionType.Error)]
    public void GetConnectType_matches_the_names_exactly(string name, ConnectionType expected)
    {
        Assert.Equal(expected, new Database.Database().GetConnectType(name));
    }

    [Fact]
    public void Sybase_and_SqlLite_are_refused_as_connection_type()
    {
        var db = new Database.Database();
        // The setter throws the base Exception type, which Assert.Throws requires exactly.
        Assert.Throws<Exception>(() => db.connectionType = ConnectionType.Sybase);
        Assert.Throws<Exception>(() => db.connectionType = ConnectionType.SqlLite);
    }

    [Fact]
    public void MakeConnectionString_builds_each_kind()
    {
        // A one-space password leaves no password entry in the ODBC string, and the DSN argument
        // is copied as given.
        Assert.Equal("DSN=Sales;uid=u;database=d;",
            Database.Database.MakeConnectionString("u", " ", ConnectionType.Odbc, "DSN=Sales", "", "d"));
        // Windows authentication drops the user and password but keeps an empty Database entry.
        Assert.Equal("Server=s;Database=;Trusted_Connection=true;",
            Database.Database.MakeConnectionString("u", "p", ConnectionType.SqlServer, "s", "Windows", ""));
        Assert.Equal("Server=s;User=u;Password=p;Database=d;App=a;",
            Database.Database.MakeConnectionString("u", "p", ConnectionType.SqlServer, "s", "SQLServer", "d", "a"));
        Assert.StartsWith("Server=tcp:s,1433;Persist Security Info=False;User ID=u;",
            Database.Database.MakeConnectionString("u", "p", ConnectionType.SqlServer, "s", "AzureActiveDirectoryInteractive", "d"));
        Assert.EndsWith("Initial Catalog=d;",
            Database.Database.MakeConnectionString("u", "p", ConnectionType.SqlServer, "s", "AzureActiveDirectoryPassword", "d"));
        // An authentication name with no matching format gives an empty string.
        Assert.Equal("", Database.Database.MakeConnectionString("u", "p", ConnectionType.SqlServer, "s", "Default", "d"));
        Assert.Equal("Data Source=f.db", Database.Database.MakeConnectionString("", "", ConnectionType.SqlLite, "f.db", "", ""));
    }
}
