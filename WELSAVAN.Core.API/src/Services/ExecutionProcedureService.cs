using System.Data;
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.Configuration;
using WELSAVAN.Core.API.Models;

namespace WELSAVAN.Core.API.Services
{
    /// <summary>
    /// Runs stored procedures on the database (ConnectionStrings:Default, as XmlWriter names it) and
    /// answers permission questions from the permission keys the user holds.
    /// </summary>
    public class ExecutionProcedureService : IExecutionService
    {
        private readonly string _connectionString;

        public ExecutionProcedureService(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("Default");
        }

        public IsUserAllowedTo IsUserAllowedTo(string key, User user)
        {
            if (user == null)
                return new IsUserAllowedTo { IsAllowed = false, ErrorMessage = $"No user: permission '{key}' refused." };
            if (user.Permissions.Contains(key))
                return new IsUserAllowedTo { IsAllowed = true };
            return new IsUserAllowedTo { IsAllowed = false, ErrorMessage = $"User '{user.Username}' does not hold permission '{key}'." };
        }

        /// <summary>
        /// Runs the stored procedure request.Method ("schema.procedure") and returns each result set.
        /// A failure is reported in ErrorMessage, not thrown.
        /// </summary>
        public ExecutionResponse ExecuteWithoutUser(ExecutionRequest request)
        {
            var response = new ExecutionResponse();
            try
            {
                using var connection = new SqlConnection(_connectionString);
                using var command = new SqlCommand(request.Method, connection) { CommandType = CommandType.StoredProcedure };
                connection.Open();
                using var reader = command.ExecuteReader();
                do
                {
                    var table = new ExecutionTable();
                    while (reader.Read())
                    {
                        var row = new ExecutionRow();
                        for (int i = 0; i < reader.FieldCount; i++)
                            row[reader.GetName(i)] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                        table.Rows.Add(row);
                    }
                    response.Tables.Add(table);
                } while (reader.NextResult());
            }
            catch (Exception ex)
            {
                response.ErrorMessage = ex.Message;
            }
            return response;
        }
    }

    public class ExecutionRequest
    {
        public string Method { get; set; }
    }

    public class ExecutionResponse
    {
        public string ErrorMessage { get; set; }
        public List<ExecutionTable> Tables { get; } = new();
    }

    public class ExecutionTable
    {
        public List<ExecutionRow> Rows { get; } = new();
    }

    /// <summary>
    /// One row of a result set; the indexer gives a column's value by name (null for SQL NULL).
    /// </summary>
    public class ExecutionRow : Dictionary<string, object>
    {
        public ExecutionRow() : base(StringComparer.OrdinalIgnoreCase) { }
    }
}
