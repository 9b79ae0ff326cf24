namespace CommonLibrary.Database
{
  /// <summary>
  /// The kinds of connection Database knows; Database.GetConnectType returns Error for an unknown name.
  /// </summary>
  public enum ConnectionType
  {
    Odbc,
    SqlServer,
    Sybase,
    SqlLite,
    Error
  }

  /// <summary>
  /// SQL Server authentication modes; Database compares them by name (ToString()).
  /// </summary>
  public enum SqlServerAuthentication
  {
    Default,
    Windows,
    SQLServer,
    AzureActiveDirectoryIntegrated,
    AzureActiveDirectoryInteractive,
    AzureActiveDirectoryPassword
  }

  /// <summary>
  /// What a DatabaseMessageEventArgs reports.
  /// </summary>
  public enum DatabaseMessageType
  {
    SqlStatement,
    StopWatch
  }
}
