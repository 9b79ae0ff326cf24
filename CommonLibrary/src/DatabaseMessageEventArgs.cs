using System;

namespace CommonLibrary.Database
{
  /// <summary>
  /// What Database reports through its MessageEventHandler after each statement.
  /// </summary>
  public class DatabaseMessageEventArgs : EventArgs
  {
    public DatabaseMessageType MessageType { get; set; }
    public string Message { get; set; }
    public TimeSpan? Duration { get; set; }
    public int? RowsAffected { get; set; }
    public bool IsError { get; set; }
    public string ErrorMessage { get; set; }
    public string DatabaseName { get; set; }
  }
}
