/*
 * Holds one ADO.NET connection, either ODBC or SQL Server, together with its settings, an optional
 * transaction and methods that run SQL text or stored procedures. The public Open and OpenTrusted
 * overloads set connectionString, either directly or through MakeConnectionString, and all of them
 * end in the parameterless Open. That Open reuses an open connection only when the pooled string
 * is unchanged. Each Execute method switches on connectionType, casts dbConn and the stored
 * transaction to that provider's types, and reports the statement through MessageEventHandler; on
 * failure it closes the connection and rethrows. BeginTransaction needs an open connection, and
 * Commit, Rollback and Close clear the transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using Microsoft.Data.SqlClient;


namespace CommonLibrary.Database
{
  public class Database : IDisposable
  {

    #region "Definitions"
    /// <summary>
    /// The four engine names that GetConnectType maps to ConnectionType values. The string switch
    /// there is exact and case-sensitive, so "sqlserver" does not match SqlServer.
    /// </summary>
    public const string ODBC = "Odbc";
    public const string SqlServer = "SqlServer";
    public const string Sybase = "Sybase";
    public const string SqlLite = "SqlLite";
    public const string regUser = "User";
    public const string regDatabase = "Database";
    public const string regServer = "Server";
    public const string regAuthentication = "Authentication";
    public const string regConnectionType = "ConnectionType";
    public const string regVersion = "Version";
    public const string regVersionNo = "1";
    #endregion

    #region "Static Properties"
    /// <summary>
    /// When true, all SQL commands executed on any instance are automatically written to Console
    /// </summary>
    public static bool EnableGlobalConsoleLogging { get; set; } = false;
    #endregion

    #region "IDisposable"

    /// <summary>
    /// Runs the cleanup in Dispose(true), which closes an open connection and drops the reference.
    /// The finalizer call is then suppressed because that work is already done.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The finalizer passes false, so it only marks the object disposed and leaves the managed
    /// connection alone.
    /// </summary>
    ~Database() => Dispose(false);

    private bool _disposed = false;

    /// <summary>
    /// The connection is closed and released only on the explicit Dispose path and only once. The
    /// transaction field is left as it is. Because dbConn becomes null, a later Open builds a new
    /// connection.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (!_disposed)
      {
        if (disposing)
        {
          if (_dbConn != null)
          {
            if (_dbConn.State == System.Data.ConnectionState.Open)
            {
              _dbConn.Close();
            }
            _dbConn = null;
          }
        }
      }
      // Set on both paths, so any later call skips the cleanup.
      _disposed = true;
    }
    #endregion

    /// <summary>
    /// MessageEventHandler fires from the finally block of every Execute method, on success and on
    /// failure. Connected fires only when Open really opens a connection, not when it reuses one.
    /// Disconnected fires from Close whenever a connection object exists, even one that is already
    /// closed.
    /// </summary>
    public event DatabaseMessageEventHandler MessageEventHandler;
    public event EventHandler Connected;
    public event EventHandler Disconnected;

    /// <summary>
    /// Set by BeginTransaction and cleared by CommitTransaction, RollbackTransaction and Close.
    /// Each Execute method casts it to OdbcTransaction or SqlTransaction, so it must come from the
    /// same provider as dbConn.
    /// </summary>
    private IDbTransaction transaction;
    /// <summary>
    /// Null until the first Open. Each Open that does not reuse the current connection replaces it,
    /// and Dispose sets it back to null.
    /// </summary>
    private IDbConnection _dbConn;

    #region "Connection String Properties"
    /// <summary>
    /// Read-only from outside; only Open assigns a new connection.
    /// </summary>
    public IDbConnection dbConn
    {
      get => _dbConn;
      private set => _dbConn = value;
    }

    /// <summary>
    /// Login ID to access SQL server.
    /// </summary>
    public string username { get; set; }
    
    /// <summary>
    /// Database connection pooling setting.  Defaults to pooling disabled.
    /// </summary>
    public string pooling { get; set; }

    /// <summary>
    /// Login password to access SQL server.
    /// </summary>
    public string password { get; set; }
    
    /// <summary>
    /// SQL Server to connect to.  Should include name and port if applicable
    /// </summary>
    public string server { get; set; }
 
    /// <summary>
    /// Autentication Type when connecting.
    /// Default uses system auth
    /// E.g. trusted_connection=yes
    /// </summary>
    private string _authenticationType = "Default";
    /// <summary>
    /// The value is compared with SqlServerAuthentication member names as strings in
    /// MakeConnectionString, TryAutoLogon and Open. It must not be null, because TryAutoLogon calls
    /// Equals on it. A name that matches no branch builds an empty SQL Server connection string.
    /// </summary>
    public string authenticationType
    {
      get => _authenticationType;
      set => _authenticationType = value;
    }

    /// <summary>
    /// Connection string to database.  If set when connection is activiated, overrides all other properties.
    /// </summary>
    public string connectionString { get; set; }

    /// <summary>
    /// Database name.  Needed when connecting to SQL Server
    /// </summary>
    public string database { get; set; }

    /// <summary>
    /// Passed to MakeConnectionString by the Open overloads that build a connection string and by
    /// OpenTrusted; it is not added when connectionString is supplied directly.
    /// </summary>
    public string applicationName { get; set; }
    
    /// <summary>
    /// Read only by Open, and only for SQL Server with AzureActiveDirectoryInteractive
    /// authentication; when it is null or empty, a built-in value is used instead.
    /// </summary>
    public string clientApplicationId { get; set; }

    /// <summary>
    /// Used together with clientApplicationId in the same Open branch. When it is null or empty, a
    /// built-in value is used instead; otherwise it must parse as a Uri, or Open throws.
    /// </summary>
    public string authenticationRedirectUri { get; set; }

    /// <summary>
    /// Type of connection and database engine that will be used.
    /// Can be Odbc or SQLServer.  Sybase and SqlLite are not supported in this build.
    /// </summary>
    private ConnectionType _connectionType;
    /// <summary>
    /// The setter throws for Sybase and SqlLite before assigning, so the previous type stays in
    /// effect. Any Open overload that receives either value fails at this point.
    /// </summary>
    public ConnectionType connectionType
    {
      get => _connectionType;
      set
      {
     
        if (value == ConnectionType.Sybase)
        {
          throw new Exception("Project not built with SYBASE support.  Include SYBASE in Conditional compilation symbols in project properties");
        }
        if (value == ConnectionType.SqlLite)
        {
          throw new Exception("Project not built with SQLITE support.  Include SQLITE in Conditional compilation symbols in project properties");
        }
        _connectionType = value;
      }
    }
    
    /// <summary>
    /// When true, current database connection settings are marked to be saved.
    /// </summary>
    private bool _saveConnectionSettings;
    /// <summary>
    /// Each Open overload that takes the flag overwrites it, with false when the argument is
    /// omitted.
    /// </summary>
    public bool saveConnectionSettings
    {
      get => _saveConnectionSettings;
      set => _saveConnectionSettings = value;
    }

    /// <summary>
    /// Set to true by both OpenTrusted overloads and not cleared by the other Open methods.
    /// </summary>
    private bool trustedConnection;
    #endregion

    #region "Public Methods"
    /// <summary>
    /// Attempts to begin SqlServer transaction.  Can be committed or rolledback
    /// </summary>
    /// <returns></returns>
    public bool BeginTransaction()
    {
      bool rtn = false;

      // dbConn must already exist, so Open has to be called first. When the connection exists but
      // is not open, the method returns false and starts nothing.
      if (dbConn.State == System.Data.ConnectionState.Open)
      {
        try
        {
          // Any transaction object stored earlier is replaced without being committed or rolled
          // back. Commands run after this line are attached to the new transaction.
          transaction = dbConn.BeginTransaction();
          rtn = true;
        }
        catch (Exception ex)
        {
          // Provider errors reach the caller; a false return means only that the connection was
          // not open.
          throw ex;
        }
      }

      return rtn;
    }

    /// <summary>
    /// Attempts to close the database connection
    /// </summary>
    /// <returns></returns>
    public bool Close()
    {
      bool rtn = false;

      // Returns true whenever a connection object exists, whether it was open or not. Disconnected
      // is raised in that case.
      if (dbConn != null)
      {
        rtn = true;
        // The connection object is kept, so the next Open can inspect its state. The transaction
        // reference is dropped without Commit or Rollback being called on it.
        dbConn.Close();
        transaction = null;
        Disconnected?.Invoke(this, EventArgs.Empty);
      }

      return rtn;
    }

    /// <summary>
    /// Attempts to commit current database transaction
    /// </summary>
    /// <returns></returns>
    public bool CommitTransaction()
    {
      bool rtn = false;
      
        // Returns false when no transaction is pending. After a successful commit the field is
        // cleared, so later commands run without a transaction.
        if (transaction != null)
      {
        try
        {
          transaction.Commit();
          transaction = null;
          rtn = true;
        }
        catch (Exception ex)
        {
          throw ex;
        }
      }

      return rtn;
    }

    /// <summary>
    /// Holds the pooled string, connectionString plus pooling, from the last successful open, and
    /// is emptied when an open fails. Close does not clear it, but reuse also requires State to be
    /// Open, so a closed connection is always rebuilt.
    /// </summary>
    private string CurrentOpenConnectionString = string.Empty;

    #endregion

    #region "Constructor and Initializer"
    /// <summary>
    /// Does not initialize database connection. This must be done bu calling Open()
    /// </summary>
    public Database()
    {
      // Defaults are SQL Server, empty credentials and pooling off. The server property stays null
      // and authenticationType stays "Default" until they are set.
      saveConnectionSettings = false;
      username = "";
      password = "";
      connectionType = ConnectionType.SqlServer;
      connectionString = "";
      database = "";
      // Appended to every connection string in Open. It starts with ';', so "Server=s;Database=d;"
      // becomes "Server=s;Database=d;;Pooling='false';".
      pooling = ";Pooling='false';";

    }
    #endregion

    #region "Database Rountines"
    /// <summary>
    /// Executes a select query, returns data set of rows returned by query
    /// </summary>
    /// <param name="command"></param>
    /// <returns></returns>
    public DataSet Execute(string command)
    {
      DataSet ds = new DataSet();
      // Timing starts before logging and adapter creation, and it is stopped in the finally block
      // for the event.
      System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();
      string errorMessage = null;

      // The flag is static, so setting it on one instance turns logging on for all of them. The
      // text is written before it runs, so statements that fail are logged too.
      if (EnableGlobalConsoleLogging)
      {
        Console.WriteLine("SQL: " + command);
      }

      try
      {
        // A connectionType other than Odbc or SqlServer runs nothing and returns an empty DataSet.
        switch (connectionType)
        {
          case ConnectionType.Odbc:
            OdbcDataAdapter odbcDataAdapater = new OdbcDataAdapter(command, (OdbcConnection)dbConn);
            // An adapter built from command text has only a SelectCommand. Of the four checks,
            // only that one finds a command and attaches the transaction.
            if (transaction != null)
            {
              if (odbcDataAdapater.DeleteCommand != null) odbcDataAdapater.DeleteCommand.Transaction = (OdbcTransaction)transaction;
              if (odbcDataAdapater.UpdateCommand != null) odbcDataAdapater.UpdateCommand.Transaction = (OdbcTransaction)transaction;
              if (odbcDataAdapater.InsertCommand != null) odbcDataAdapater.InsertCommand.Transaction = (OdbcTransaction)transaction;
              if (odbcDataAdapater.SelectCommand != null) odbcDataAdapater.SelectCommand.Transaction = (OdbcTransaction)transaction;
            }
            // Each result set in the batch becomes its own table in ds.
            odbcDataAdapater.Fill(ds);
            break;
          case ConnectionType.SqlServer:
            SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(command, (SqlConnection)dbConn);
            if (transaction != null)
            {
              if (sqlDataAdapter.DeleteCommand != null) sqlDataAdapter.DeleteCommand.Transaction = (SqlTransaction)transaction;
              if (sqlDataAdapter.UpdateCommand != null) sqlDataAdapter.UpdateCommand.Transaction = (SqlTransaction)transaction;
              if (sqlDataAdapter.InsertCommand != null) sqlDataAdapter.InsertCommand.Transaction = (SqlTransaction)transaction;
              if (sqlDataAdapter.SelectCommand != null) sqlDataAdapter.SelectCommand.Transaction = (SqlTransaction)transaction;
            }
            sqlDataAdapter.Fill(ds);
            break;
        }
      }
      catch (Exception ex)
      {
        // The message is kept for the finally block. Close drops the connection and any
        // transaction before the exception reaches the caller, so the caller must Open again
        // afterwards.
        errorMessage = ex.Message;
        Close();
        throw ex;
      }
      finally
      {
        sw.Stop();
        // RowsAffected is the row count of the first table only, or null when no table came back.
        // For example, a batch that returns tables of 3 and 5 rows reports 3.
        MessageEventHandler?.Invoke(this, new DatabaseMessageEventArgs()
        {
          MessageType = DatabaseMessageType.SqlStatement,
          Message = command,
          Duration = sw.Elapsed,
          RowsAffected = ds?.Tables.Count > 0 ? (int?)ds.Tables[0].Rows.Count : null,
          IsError = errorMessage != null,
          ErrorMessage = errorMessage,
          DatabaseName = database
        });
      }
      return ds;
    }

    /// <summary>
    /// Unknown or differently cased names give ConnectionType.Error. Passing the Sybase or SqlLite
    /// result to the connectionType setter throws.
    /// </summary>
    public ConnectionType GetConnectType(string connectTypeString)
    {
      ConnectionType ct;

      switch (connectTypeString)
      {
        case ODBC:
          ct = ConnectionType.Odbc;
          break;
        case SqlServer:
          ct = ConnectionType.SqlServer;
          break;
        case SqlLite:
          ct = ConnectionType.SqlLite;
          break;
        case Sybase:
          ct = ConnectionType.Sybase;
          break;
        default:
          ct = ConnectionType.Error;
          break;
      }

      return ct;
    }

    /// <summary>
    /// Get a schema for a given table in the current database.
    /// </summary>
    /// <param name="tableName"></param>
    /// <returns></returns>
    public DataTable GetTableSchema(string tableName)
    {
      // tableName is placed into the query text as given, so it must already be in the form the
      // server expects, such as a schema-qualified name.
      string query = string.Format("SELECT TOP 1 * FROM {0}", tableName);
      DataSet ds = new DataSet();
      DataTable dt = new DataTable();

      try
      {
        switch (connectionType)
        {
          case ConnectionType.Odbc:
            OdbcDataAdapter odbcDataAdapater = new OdbcDataAdapter(query, (OdbcConnection)dbConn);

            // Fill loads the one sample row into ds, which is then discarded. FillSchema then adds
            // the source columns and keys to dt, so the returned table has columns but no rows.
            odbcDataAdapater.Fill(ds);
            odbcDataAdapater.FillSchema(dt, SchemaType.Source);
            break;
          case ConnectionType.SqlServer:
            SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(query, (SqlConnection)dbConn);
            sqlDataAdapter.Fill(ds);
            sqlDataAdapter.FillSchema(dt, SchemaType.Source);
            break;
        }
      }
      catch (Exception ex)
      {
        // The connection is closed as in the Execute methods, but no MessageEventHandler event is
        // raised here.
        Close();
        throw ex;
      }

      return dt;
    }

    /// <summary>
    /// Try's to open database connection.  If it's succesful, it will return true.
    /// If connection fails, it will return false.
    /// </summary>
    private bool TryOpen()
    {
      // Returns Open's result, or false when Open throws.
      bool opened = false;

      try
      {
        if (Open())
        {
          opened = true;
        }
      }
      catch (Exception ex)
      {
        opened = false;

        string message = ex.Message;

        string details = "";
        // Each inner exception adds a line. For example, an outer "A" with inner "B", which in
        // turn has inner "C", gives "A\n\nDetails:\nB\nC".
        for (var inner = ex.InnerException; inner != null; inner = inner.InnerException)
        {
          details += string.Format("\n{0}", inner.Message);
        }

        if (!string.IsNullOrEmpty(details))
        {
          message = message + "\n\nDetails:" + details;
        }
      }
      return opened;
    }

    /// <summary>
    /// Determines if auto logon is possible when on Open() is called, and connection details are empty
    /// </summary>
    /// <returns></returns>
    private bool TryAutoLogon()
    {
      // Reports whether the current properties hold enough to connect with the chosen
      // authentication, without opening anything.
      bool rtn = false;

      switch (connectionType)
      {
        case ConnectionType.Odbc:
          {
            // ODBC qualifies only with Default authentication, and only when server, username and
            // password are all non-empty.
            if (authenticationType.Equals(SqlServerAuthentication.Default.ToString()))
            {
              rtn = (!String.IsNullOrEmpty(server)) && (!String.IsNullOrEmpty(username)) && (!String.IsNullOrEmpty(password));
            }
            break;
          }
        case ConnectionType.SqlServer:
          {
            // For example, with "Windows", server "s" and database "d" the result is true; with an
            // empty database it is false.
            if (authenticationType.Equals(SqlServerAuthentication.Windows.ToString()))
            {
              rtn = (!String.IsNullOrEmpty(server)) && (!String.IsNullOrEmpty(database));
            }
            else if (authenticationType.Equals(SqlServerAuthentication.SQLServer.ToString()))
            {
              // SQL Server logins need server, database, username and password.
              rtn = (!String.IsNullOrEmpty(server)) && (!String.IsNullOrEmpty(database)) && (!String.IsNullOrEmpty(username)) && (!String.IsNullOrEmpty(password));
            }
            else if (authenticationType.Equals(SqlServerAuthentication.AzureActiveDirectoryIntegrated.ToString()))
            {
              // Integrated sign-in needs only server and database; the interactive mode below also
              // needs username.
              rtn = (!String.IsNullOrEmpty(server)) && (!String.IsNullOrEmpty(database));
            }
            else if (authenticationType.Equals(SqlServerAuthentication.AzureActiveDirectoryInteractive.ToString()))
            {
              rtn = (!String.IsNullOrEmpty(server)) && (!String.IsNullOrEmpty(database)) && (!String.IsNullOrEmpty(username));
            }
            else if (authenticationType.Equals(SqlServerAuthentication.AzureActiveDirectoryPassword.ToString()))
            {
              // Password sign-in needs all four values, like the SQL Server login.
              rtn = (!String.IsNullOrEmpty(server)) && (!String.IsNullOrEmpty(database)) && (!String.IsNullOrEmpty(username)) && (!String.IsNullOrEmpty(password));
            }
            else
              rtn = false;

            break;
          }
        // Any other connection type cannot log on automatically.
        default:
          {
            rtn = false;
            break;
          }
      }

      return rtn;
    }

    /// <summary>
    /// Creates database connection string based on parameters
    /// ConnectionType = Enum of ODBC, Sql Server, SQLite or Sybase
    /// </summary>
    /// <param name="username"></param>
    /// <param name="password"></param>
    /// <param name="connectionType"></param>
    /// <param name="server"></param>
    /// <param name="authentication"></param>
    /// <param name="database"></param>
    /// <returns>connection string</returns>
    public static string MakeConnectionString(string username, string password, ConnectionType connectionType, string server, string authentication, string database, string applicationName = "")
    {
      // Builds text only; no connection is made and no instance state is read. Values are copied
      // in without quoting, so they must not contain ';' themselves. An unhandled type or
      // authentication name gives "".
      string connectionString = "";
      switch (connectionType)
      {
        case ConnectionType.Odbc:
          // The server argument is written first, unchanged, and the other ODBC parts are added
          // only when they are not blank or whitespace; authentication is ignored. For example,
          // server "DSN=Sales", username "u", an empty password and database "db" give
          // "DSN=Sales;uid=u;database=db;".
          connectionString = server + ";";
          connectionString = connectionString + ((!string.IsNullOrEmpty(username) && !string.IsNullOrWhiteSpace(username)) ? "uid=" + username + ";" : "");
          connectionString = connectionString + ((!string.IsNullOrEmpty(password) && !string.IsNullOrWhiteSpace(password)) ? "pwd=" + password + ";" : "");
          connectionString = connectionString + ((!string.IsNullOrEmpty(database) && !string.IsNullOrWhiteSpace(database)) ? "database=" + database + ";" : "");
          connectionString = connectionString + ((!string.IsNullOrEmpty(applicationName) && !string.IsNullOrWhiteSpace(applicationName)) ? "App=" + applicationName + ";" : "");
          break;
        case ConnectionType.SqlServer:
          // The branches compare the exact member names and are independent ifs. Because the names
          // differ, at most one of them sets the string. "Default" matches none.
          if (authentication == SqlServerAuthentication.Windows.ToString())
          {
            // For example, server "s", database "d" and applicationName "Tool" give
            // "Server=s;Database=d;Trusted_Connection=true;App=Tool;".
            connectionString = string.Format("Server={0};Database={1};Trusted_Connection=true;", server, database);
            if (applicationName != string.Empty)
            {
              connectionString += string.Format("App={0};", applicationName);
            }
          }
          if (authentication == SqlServerAuthentication.SQLServer.ToString())
          {
            // For example, server "s", user "u", password "p" and database "d" give
            // "Server=s;User=u;Password=p;Database=d;". Database and App are left out only when
            // they are exactly "".
            connectionString = string.Format("Server={0};User={1};Password={2};", server, username, password);
            if (database != string.Empty)
            {
              connectionString += string.Format("Database={0};", database);
            }
            if (applicationName != string.Empty)
            {
              connectionString += string.Format("App={0};", applicationName);
            }
          }
          if (authentication == SqlServerAuthentication.AzureActiveDirectoryInteractive.ToString())
          {
            // The template fills only {0}, the server with fixed TCP port 1433, and {2}, the user;
            // the database argument at {1} is unused there. For example, server "x", user "a" and
            // database "d" give "...Server=tcp:x,1433;...User ID=a;...Initial Catalog=d;".
            connectionString = "Server=tcp:{0},1433;Persist Security Info=False;User ID={2};MultipleActiveResultSets=False;Encrypt=True;TrustServerCertificate=False;Authentication=\"Active Directory Interactive\";";
            connectionString = string.Format(connectionString, server, database, username);
            if (database != string.Empty)
            {
              connectionString += string.Format("Initial Catalog={0};", database);
            }
            if (applicationName != string.Empty)
            {
              connectionString += string.Format("App={0};", applicationName);
            }
          }
          if (authentication == SqlServerAuthentication.AzureActiveDirectoryPassword.ToString())
          {
            // The user and password go in the template; the database is added afterwards as
            // Initial Catalog.
            connectionString = "Server=tcp:{0},1433;Persist Security Info=False;User ID={1};Password={2};MultipleActiveResultSets=False;Encrypt=True;TrustServerCertificate=False;Authentication=\"Active Directory Password\";";
            connectionString = string.Format(connectionString, server, username, password);
            if (database != string.Empty)
            {
              connectionString += string.Format("Initial Catalog={0};", database);
            }
            if (applicationName != string.Empty)
            {
              connectionString += string.Format("App={0};", applicationName);
            }
          }
          if (authentication == SqlServerAuthentication.AzureActiveDirectoryIntegrated.ToString())
          {
            // No user or password is written; only the server is placed in the template.
            connectionString = "Server=tcp:{0},1433;Persist Security Info=False;MultipleActiveResultSets=False;Encrypt=True;TrustServerCertificate=False;Authentication=\"Active Directory Integrated\";";
            connectionString = string.Format(connectionString, server);
            if (database != string.Empty)
            {
              connectionString += string.Format("Initial Catalog={0};", database);
            }
            if (applicationName != string.Empty)
            {
              connectionString += string.Format("App={0};", applicationName);
            }
          }
          break;
        case ConnectionType.Sybase:
          // All five Sybase parts are written even when empty, for example "UID=;".
          connectionString = "Data Source=" + server + ";";
          connectionString = connectionString + "UID=" + username + ";";
          connectionString = connectionString + "PWD=" + password + ";";
          connectionString = connectionString + "Database=" + database + ";";
          connectionString = connectionString + "ApplicationName=" + applicationName + ";";
          break;
        case ConnectionType.SqlLite:
          // SqlLite uses only the server value as the data source and adds no trailing ';'.
          connectionString = "Data Source=" + server;
          break;
      }
      return connectionString;
    }

    /// <summary>
    /// Open connection to SQL server using a trusted connection
    /// 
    /// </summary>
    /// <param name="userName"></param>
    /// <param name="server"></param>
    /// <param name="database"></param>
    /// <param name="connectionType"></param>
    /// <returns></returns>
    public bool OpenTrusted(string userName, string server, string database, ConnectionType connectionType)
    {
      // Builds the SQL Server login form with an empty password and then adds Trusted_Connection.
      // For example, userName "u", server "s", database "d" and applicationName "Tool" give
      // "Server=s;User=u;Password=;Database=d;App=Tool;Trusted_Connection=true;". The username,
      // server and database properties are not updated.
      connectionString = MakeConnectionString(userName, "", connectionType, server, SqlServerAuthentication.SQLServer.ToString(), database, applicationName);
      connectionString = connectionString + "Trusted_Connection=true;";
      trustedConnection = true;
      return Open();
    }

    /// <summary>
    /// Open connection to SQL server using a trusted connection string
    /// </summary>
    ///  <param name="connectionString">Connection string</param>
    /// <returns></returns>
    public bool OpenTrusted(string connectionString)
    {
      // The key is appended directly, so the given string must end with ';'. For example,
      // "Server=s;Database=d;" becomes "Server=s;Database=d;Trusted_Connection=true;".
      this.connectionString = connectionString + "Trusted_Connection=true;";
      trustedConnection = true;
      return Open();
    }

    /// <summary>
    /// Open database connection using preset connectionString
    /// </summary>
    /// <param name="connectionString"></param>
    /// <param name="saveConnectionSettings"></param>
    /// <returns></returns>
    public bool Open(string connectionString, bool saveConnectionSettings = false)
    {
      // Only the string and the flag change. connectionType and authenticationType still choose
      // the provider in Open, so they must match the string.
      this.connectionString = connectionString;
      this.saveConnectionSettings = saveConnectionSettings;
      return Open();
    }

    /// <summary>
    /// Open Database connection with authentication
    /// Default uses system auth.  
    /// E.g. trusted_connection=yes
    /// </summary>
    /// <param name="server"></param>
    /// <param name="database"></param>
    /// <param name="authentication"></param>
    /// <param name="saveConnectionSettings">Save to connection file</param>
    /// <returns></returns>
    public bool Open(string username, string password, ConnectionType connectionType, string server, string authentication, string database, bool saveConnectionSettings = false)
    {
      // The values are stored first so they remain available to TryAutoLogon and to later Open
      // calls. If connectionType throws, username and password are already stored.
      this.username = username;
      this.password = password;
      this.connectionType = connectionType;
      this.server = server;
      this.database = database;
      this.authenticationType = authentication;
      connectionString = MakeConnectionString(username, password, connectionType, server, authentication, database, applicationName);
      this.saveConnectionSettings = saveConnectionSettings;
      return Open();
    }
    /// <summary>
    /// Open Database connection, no authentication parameters
    /// </summary>
    /// <param name="server"></param>
    /// <param name="database"></param>
    /// <param name="saveConnectionSettings">Save to connection file</param>
    /// <returns></returns>
    public bool Open(string username, string password, ConnectionType connectionType, string server, string database, bool saveConnectionSettings = false)
    {
      this.username = username;
      this.password = password;
      this.connectionType = connectionType;
      this.server = server;
      this.database = database;
      // The authentication comes from the authenticationType property, which keeps its earlier
      // value; while that is still Default, the SQL Server login form is built from username and
      // password. The ODBC form ignores it.
      connectionString = MakeConnectionString(username, password, connectionType, server, authenticationType == SqlServerAuthentication.Default.ToString() ? SqlServerAuthentication.SQLServer.ToString() : authenticationType, database, applicationName);
      this.saveConnectionSettings = saveConnectionSettings;
      return Open();
    }

    /// <summary>
    /// Open Database using setting defied by properties
    /// </summary>
    /// <param name="saveConnectionSettings">Save to connection file</param>
    /// <returns></returns>
    private bool Open(bool saveConnectionSettings = false)
    {
      // Only the flag is set here; the connection settings come from the properties as they stand.
      this.saveConnectionSettings = saveConnectionSettings;
      return Open();
    }

    /// <summary>
    /// Main routine to open Sql Server Connection.  
    /// </summary>
    /// <returns></returns>
    public bool Open()
    {
      bool result = false;
      // For example, "Server=s;Database=d;Trusted_Connection=true;" is opened as
      // "Server=s;Database=d;Trusted_Connection=true;;Pooling='false';".
      string connectionStringPooled = connectionString + pooling;
      // Reuse compares the requested string with the one recorded when the current connection
      // opened, so a changed connectionString makes Open reconnect.
      if (dbConn != null && dbConn.State == System.Data.ConnectionState.Open && connectionStringPooled == CurrentOpenConnectionString)
      {
        result = true;
      }
      else
      {
        // Closing first drops any transaction and raises Disconnected when a previous connection
        // existed.
        Close();
        switch (connectionType)
        {
          case ConnectionType.Odbc:
            // Lets the ODBC driver manager free its environment handle once the last underlying
            // connection is released, before a new connection is created.
            OdbcConnection.ReleaseObjectPool();
            dbConn = new OdbcConnection(connectionStringPooled);
            break;
          case ConnectionType.SqlServer:
            // The property decides this, not the connection string. A string passed to
            // Open(connectionString) that uses interactive sign-in therefore also needs
            // authenticationType set for the provider to be registered.
            if(authenticationType == SqlServerAuthentication.AzureActiveDirectoryInteractive.ToString())
            {
              // SetProvider is process-wide, so every SqlConnection in the process that uses
              // interactive sign-in gets this provider. It is built from clientApplicationId and
              // authenticationRedirectUri, or from built-in values when those are empty.
              ActiveDirectoryAuthProvider authenticationProvider = new ActiveDirectoryAuthProvider(string.IsNullOrEmpty(clientApplicationId) ? "00000000-0000-0000-0000-000000000000" : clientApplicationId, new Uri(string.IsNullOrEmpty(authenticationRedirectUri) ? "https://login.live.com/oauth20_desktop.srf" : authenticationRedirectUri));
              SqlAuthenticationProvider.SetProvider(SqlAuthenticationMethod.ActiveDirectoryInteractive, authenticationProvider);
            }
            dbConn = new SqlConnection(connectionStringPooled);
            break;
        }
        try
        {
          
          // If Open throws, dbConn keeps the new, unopened connection object, and the catch below
          // clears the recorded string.
          dbConn.Open();
          if (dbConn.State == System.Data.ConnectionState.Open)
          {
            // Recorded as requested rather than read back from dbConn, because the provider can
            // hand the string back in another form after opening: SqlClient drops the password
            // unless Persist Security Info is true. The reuse check above compares the same form.
            CurrentOpenConnectionString = connectionStringPooled;
            result = true;
            Connected?.Invoke(this, EventArgs.Empty);
          }
        }
        catch (Exception e)
        {
          // With the recorded string emptied, the next Open cannot treat this connection as
          // reusable.
          CurrentOpenConnectionString = string.Empty;
          throw e;
        }
      }
      return result;
    }

    /// <summary>
    /// Attempts to roll back database transaction
    /// </summary>
    /// <returns></returns>
    public bool RollbackTransaction()
    {
      bool rtn = false;
      // Returns false when no transaction is pending. A successful rollback clears the field, as a
      // commit does.
      if (transaction != null)
      {
        try
        {
          transaction.Rollback();
          transaction = null;
          rtn = true;
        }
        catch (Exception ex)
        {
          throw ex;
        }
      }

      return rtn;
    }

    /// <summary>
    /// Get the schema for the database connection.
    /// </summary>
    public void GetSchema()
    {
      if (connectionType == ConnectionType.Sybase)
      {
        OdbcConnection odbcConn = (OdbcConnection)dbConn;
        odbcConn.GetSchema("Tables");
        var result = odbcConn.GetSchema("Columns");
        foreach (DataRow row in result.Rows)
        {

        }
      }
    }

    /// <summary>
    /// Executes an update query against the database.  Returns the number of records effected by update.
    /// </summary>
    /// <param name="command"></param>
    /// <returns></returns>
    public int ExecuteUpdate(string command)
    {
      // The adapter only holds the command, which is run with ExecuteNonQuery. The result is the
      // provider's affected-row count, for example 3 for an UPDATE that changes three rows.
      int result = 0;

      System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();
      string errorMessage = null;
      if (EnableGlobalConsoleLogging)
      {
        Console.WriteLine("SQL: " + command);
      }
      try
      {
        switch (connectionType)
        {
          case ConnectionType.Odbc:
            OdbcDataAdapter odbcDataAdapter = new OdbcDataAdapter();
            odbcDataAdapter.UpdateCommand = ((OdbcConnection)dbConn).CreateCommand();
            if (odbcDataAdapter.UpdateCommand != null)
            {
              odbcDataAdapter.UpdateCommand.CommandText = command;
              if (transaction != null)
              {
                odbcDataAdapter.UpdateCommand.Transaction = (OdbcTransaction)transaction;
              }
              // The transaction must be attached before execution, because the command is
              // otherwise unrelated to it.
              result = odbcDataAdapter.UpdateCommand.ExecuteNonQuery();
            }
            break;
          case ConnectionType.SqlServer:
            SqlDataAdapter sqlDataAdapter = new SqlDataAdapter();
            sqlDataAdapter.UpdateCommand = ((SqlConnection)dbConn).CreateCommand();
            if (sqlDataAdapter.UpdateCommand != null)
            {
              sqlDataAdapter.UpdateCommand.CommandText = command;
              if (transaction != null)
              {
                sqlDataAdapter.UpdateCommand.Transaction = (SqlTransaction)transaction;
              }
              result = sqlDataAdapter.UpdateCommand.ExecuteNonQuery();
            }

            break;
        }
      }
      catch (Exception ex)
      {
        errorMessage = ex.Message;
        Close();
        throw ex;
      }
      finally
      {
        sw.Stop();
        MessageEventHandler?.Invoke(this, new DatabaseMessageEventArgs()
        {
          MessageType = DatabaseMessageType.SqlStatement,
          Message = command,
          Duration = sw.Elapsed,
          RowsAffected = result,
          IsError = errorMessage != null,
          ErrorMessage = errorMessage,
          DatabaseName = database
        });
      }
      return result;
    }

    /// <summary>
    /// Performs a delete against the database and returns the number of records deleted
    /// </summary>
    /// <param name="command"></param>
    /// <returns></returns>
    public int ExecuteDelete(string command)
    {
      // Same flow as ExecuteUpdate; only the adapter slot that holds the command differs.
      int result = 0;

      System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();
      string errorMessage = null;
      if (EnableGlobalConsoleLogging)
      {
        Console.WriteLine("SQL: " + command);
      }
      try
      {
        switch (connectionType)
        {
          case ConnectionType.Odbc:
            OdbcDataAdapter odbcDataAdapter = new OdbcDataAdapter();
            odbcDataAdapter.DeleteCommand = ((OdbcConnection)dbConn).CreateCommand();
            if (odbcDataAdapter.DeleteCommand != null)
            {
              odbcDataAdapter.DeleteCommand.CommandText = command;
              if (transaction != null)
              {
                odbcDataAdapter.DeleteCommand.Transaction = (OdbcTransaction)transaction;
              }
              result = odbcDataAdapter.DeleteCommand.ExecuteNonQuery();
            }
            break;
          case ConnectionType.SqlServer:
            SqlDataAdapter sqlDataAdapter = new SqlDataAdapter();
            sqlDataAdapter.DeleteCommand = ((SqlConnection)dbConn).CreateCommand();
            if (sqlDataAdapter.DeleteCommand != null)
            {
              sqlDataAdapter.DeleteCommand.CommandText = command;
              if (transaction != null)
              {
                sqlDataAdapter.DeleteCommand.Transaction = (SqlTransaction)transaction;
              }
              result = sqlDataAdapter.DeleteCommand.ExecuteNonQuery();
            }

            break;
        }
      }
      catch (Exception ex)
      {
        errorMessage = ex.Message;
        Close();
        throw ex;
      }
      finally
      {
        sw.Stop();
        MessageEventHandler?.Invoke(this, new DatabaseMessageEventArgs()
        {
          MessageType = DatabaseMessageType.SqlStatement,
          Message = command,
          Duration = sw.Elapsed,
          RowsAffected = result,
          IsError = errorMessage != null,
          ErrorMessage = errorMessage,
          DatabaseName = database
        });
      }
      return result;
    }

    /// <summary>
    /// Performs an insert and returns the number of records inserted.  Useful when doing Identity inserts.
    /// </summary>
    /// <param name="command"></param>
    /// <returns></returns>
    public InsertResults ExecuteInsert(string command)
    {
      // rows, result and hasResults feed the returned InsertResults. The ODBC path reads no
      // identity, so result stays null and hasResults stays false.
      int rows = 0;
      object result = null;
      bool hasResults = false;
      System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();
      string errorMessage = null;
      if (EnableGlobalConsoleLogging)
      {
        Console.WriteLine("SQL: " + command);
      }
      try
      {
        switch (connectionType)
        {
          case ConnectionType.Odbc:
            OdbcDataAdapter odbcDataAdapter = new OdbcDataAdapter();
            odbcDataAdapter.InsertCommand = ((OdbcConnection)dbConn).CreateCommand();
            if (odbcDataAdapter.InsertCommand != null)
            {
              odbcDataAdapter.InsertCommand.CommandText = command;
              if (transaction != null)
              {
                odbcDataAdapter.InsertCommand.Transaction = (OdbcTransaction)transaction;
              }
              // ODBC returns only the affected-row count; no identity value is fetched.
              rows = odbcDataAdapter.InsertCommand.ExecuteNonQuery();
            }
            break;
          case ConnectionType.SqlServer:
            SqlDataAdapter sqlDataAdapter = new SqlDataAdapter();
            sqlDataAdapter.InsertCommand = ((SqlConnection)dbConn).CreateCommand();
            if (sqlDataAdapter.InsertCommand != null)
            {
              // Appended to the same batch so SCOPE_IDENTITY sees the identity created by the
              // caller's insert. The first value read is that identity, or DBNull when the insert
              // produced no identity. Example: "INSERT INTO T(A) VALUES (1)" becomes "INSERT INTO
              // T(A) VALUES (1) SELECT SCOPE_IDENTITY() ", and this longer text is what
              // MessageEventHandler reports.
              command = command + " SELECT SCOPE_IDENTITY() ";
              sqlDataAdapter.InsertCommand.CommandText = command;
              if (transaction != null)
              {
                sqlDataAdapter.InsertCommand.Transaction = (SqlTransaction)transaction;
              }

              hasResults = true;
              using (SqlDataReader reader = sqlDataAdapter.InsertCommand.ExecuteReader())
              {
                if (reader.Read())
                {
                  result = reader.GetValue(0);
                }
                // Closing the reader first lets RecordsAffected hold the final count for the
                // batch.
                reader.Close();
                // Rows changed by the whole batch; the appended SELECT adds none.
                rows = reader.RecordsAffected;
              }
              // DBNull is turned into null because Convert.ToInt64 throws on DBNull but returns 0
              // for null.
              if (result == DBNull.Value)
              {
                result = null;
              }
            }

            break;
        }
      }
      catch (Exception ex)
      {
        errorMessage = ex.Message;
        Close();
        throw ex;
      }
      finally
      {
        sw.Stop();
        MessageEventHandler?.Invoke(this, new DatabaseMessageEventArgs()
        {
          MessageType = DatabaseMessageType.SqlStatement,
          Message = command,
          Duration = sw.Elapsed,
          RowsAffected = rows,
          IsError = errorMessage != null,
          ErrorMessage = errorMessage,
          DatabaseName = database
        });
      }
      // SCOPE_IDENTITY comes back as a decimal, which Convert.ToInt64 turns into a long. For
      // example, a one-row insert that creates identity 42 gives InsertResults(1, 42, true), while
      // the ODBC path gives an identity of 0 and false.
      return new InsertResults(rows, Convert.ToInt64(result), hasResults);
    }

    /// <summary>
    /// Performs a select and returns results as a DataTable.
    /// </summary>
    /// <param name="command"></param>
    /// <returns></returns>
    public DataTable? ExecuteSelect(string command)
    {
      // dt starts as an empty table, so when the command returns no result set, the result is an
      // empty DataTable rather than null.
      DataSet ds = new DataSet();
      DataTable dt = new DataTable();

      System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();
      string errorMessage = null;
      if (EnableGlobalConsoleLogging)
      {
        Console.WriteLine("SQL: " + command);
      }
      try
      {
        switch (connectionType)
        {
          case ConnectionType.Odbc:
            OdbcDataAdapter odbcDataAdapter = new OdbcDataAdapter();
            odbcDataAdapter.SelectCommand = ((OdbcConnection)dbConn).CreateCommand();
            if (odbcDataAdapter.SelectCommand != null)
            {
              odbcDataAdapter.SelectCommand.CommandText = command;
              if (transaction != null)
              {
                odbcDataAdapter.SelectCommand.Transaction = (OdbcTransaction)transaction;
              }
              odbcDataAdapter.Fill(ds);
              // Only the first result set is returned; tables after it in ds are dropped.
              if (ds.Tables.Count > 0)
              {
                dt = ds.Tables[0];
              }
            }
            break;
          case ConnectionType.SqlServer:
            SqlDataAdapter sqlDataAdapter = new SqlDataAdapter();
            sqlDataAdapter.SelectCommand = ((SqlConnection)dbConn).CreateCommand();
            if (sqlDataAdapter.SelectCommand != null)
            {
              sqlDataAdapter.SelectCommand.CommandText = command;
              if (transaction != null)
              {
                sqlDataAdapter.SelectCommand.Transaction = (SqlTransaction)transaction;
              }
              sqlDataAdapter.Fill(ds);
              if (ds.Tables.Count > 0)
              {
                dt = ds.Tables[0];
              }
            }
            break;
        }

      }
      catch (Exception ex)
      {
        errorMessage = ex.Message;
        Close();
        throw ex;
      }
      finally
      {
        sw.Stop();
        MessageEventHandler?.Invoke(this, new DatabaseMessageEventArgs()
        {
          MessageType = DatabaseMessageType.SqlStatement,
          Message = command,
          Duration = sw.Elapsed,
          RowsAffected = dt?.Rows.Count,
          IsError = errorMessage != null,
          ErrorMessage = errorMessage,
          DatabaseName = database
        });
      }
      return dt;
    }

    /// <summary>
    /// Executes stored procedure with parameters and returns the result in a datatable
    /// </summary>
    /// <param name="command"></param>
    /// <param name="parameters"></param>
    /// <returns></returns>
    public DataTable? ExecuteStoredProcedure(string command, List<Parameter> parameters)
    {
      // Output values are copied back by index, so the caller's list order must match the order in
      // which parameters are added to the command below, which is the same order.
      DataTable dt = new DataTable();

      System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();
      string errorMessage = null;
      if (EnableGlobalConsoleLogging)
      {
        Console.WriteLine("SQL: " + command);
      }
      try
      {
        switch (connectionType)
        {
          case ConnectionType.Odbc:
            OdbcDataAdapter odbcDataAdapter = new OdbcDataAdapter();
            odbcDataAdapter.SelectCommand = ((OdbcConnection)dbConn).CreateCommand();
            if (odbcDataAdapter.SelectCommand != null)
            {
              // ODBC runs a procedure through its call escape, with one marker per parameter in list
              // order; the names are not matched.
              string markers = "";
              foreach (Parameter p in parameters)
              {
                markers += markers.Length > 0 ? ",?" : "?";
                // A null value is sent as DBNull. Parameters are either Input or Output only.
                odbcDataAdapter.SelectCommand.Parameters.Add(new OdbcParameter(string.Format("@{0}", p.Name), p.value ?? DBNull.Value) { Direction = p.InputDirection ? ParameterDirection.Input : ParameterDirection.Output });
              }
              // For example, command "GetOrders" with two parameters becomes "{call
              // GetOrders(?,?)}".
              odbcDataAdapter.SelectCommand.CommandText = string.Format("{{call {0}({1})}}", command, markers);
              odbcDataAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
              if (transaction != null)
              {
                odbcDataAdapter.SelectCommand.Transaction = (OdbcTransaction)transaction;
              }
              odbcDataAdapter.Fill(dt);
              // Output values are there once the results are read; they go back to the caller's list.
              for (int i = 0; i < parameters.Count; i++)
                if (!parameters[i].InputDirection) parameters[i].value = odbcDataAdapter.SelectCommand.Parameters[i].Value;

            }
            break;
          case ConnectionType.SqlServer:
            SqlDataAdapter sqlDataAdapter = new SqlDataAdapter();
            sqlDataAdapter.SelectCommand = ((SqlConnection)dbConn).CreateCommand();
            if (sqlDataAdapter.SelectCommand != null)
            {
              sqlDataAdapter.SelectCommand.CommandText = command;
              sqlDataAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
              SqlParameter parameter;
              foreach (Parameter p in parameters)
              {
                parameter = new SqlParameter();
                // The value is assigned as is; unlike the ODBC path, null is not replaced with
                // DBNull.
                parameter.Value = p.value;
                if (p.InputDirection)
                {
                  parameter.ParameterName = string.Format("@{0}", p.Name);
                  parameter.Direction = ParameterDirection.Input;
                }
                else
                {
                  parameter.ParameterName = string.Format("@{0}", p.Name);
                  parameter.Direction = ParameterDirection.Output;
                }

                // A null value gets Variant. Otherwise the lowercased CLR type name picks the
                // type: for example, 5 (Int32) gives Int and "abc" gives VarChar. Types not
                // listed, such as Decimal, keep the type that SqlParameter infers from Value.
                if (p.value == null)
                {
                  parameter.SqlDbType = SqlDbType.Variant;
                }
                else
                {
                  switch (p.value.GetType().Name.ToLower())
                  {
                    case "int32":
                      parameter.SqlDbType = SqlDbType.Int;
                      break;
                    case "int16":
                      parameter.SqlDbType = SqlDbType.SmallInt;
                      break;
                    case "int64":
                      parameter.SqlDbType = SqlDbType.BigInt;
                      break;
                    case "string":
                      parameter.SqlDbType = SqlDbType.VarChar;
                      break;
                    case "boolean":
                      parameter.SqlDbType = SqlDbType.Bit;
                      break;
                    case "datetime":
                      parameter.SqlDbType = SqlDbType.DateTime;
                      break;
                    case "byte":
                      parameter.SqlDbType = SqlDbType.TinyInt;
                      break;
                    case "single":
                      parameter.SqlDbType = SqlDbType.Real;
                      break;
                    case "double":
                      parameter.SqlDbType = SqlDbType.Float;
                      break;
                  }
                }
                sqlDataAdapter.SelectCommand.Parameters.Add(parameter);
              }
              if (transaction != null)
              {
                sqlDataAdapter.SelectCommand.Transaction = (SqlTransaction)transaction;
              }
              // Fill reads all rows and closes its reader, so the output parameter values are
              // available afterwards.
              sqlDataAdapter.Fill(dt);
              for (int i = 0; i < parameters.Count; i++)
                if (!parameters[i].InputDirection) parameters[i].value = sqlDataAdapter.SelectCommand.Parameters[i].Value;

            }
            break;
        }
      }
      catch (Exception ex)
      {
        errorMessage = ex.Message;
        Close();
        throw ex;
      }
      finally
      {
        sw.Stop();
        MessageEventHandler?.Invoke(this, new DatabaseMessageEventArgs()
        {
          MessageType = DatabaseMessageType.SqlStatement,
          Message = command,
          Duration = sw.Elapsed,
          RowsAffected = dt?.Rows.Count,
          IsError = errorMessage != null,
          ErrorMessage = errorMessage,
          DatabaseName = database
        });
      }
      return dt;
    }
    #endregion




    /// <summary>
    /// Signature of the MessageEventHandler event; each Execute method passes a
    /// DatabaseMessageEventArgs with the command, duration, row count and any error text.
    /// </summary>
    public delegate void DatabaseMessageEventHandler(object sender, DatabaseMessageEventArgs args);

  }
}
