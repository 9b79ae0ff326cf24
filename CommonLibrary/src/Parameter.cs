namespace CommonLibrary.Database
{
  /// <summary>
  /// A stored procedure parameter for Database.ExecuteStoredProcedure.
  /// </summary>
  public class Parameter
  {
    public string Name { get; set; }
    public object value { get; set; }
    public bool InputDirection { get; set; }
  }
}
