namespace CommonLibrary.Database
{
  /// <summary>
  /// The outcome of Database.ExecuteInsert: the rows inserted and the identity the insert produced
  /// (0 or null when there was none).
  /// </summary>
  public class InsertResults
  {
    public int RowCount { get; }
    public long? Identity { get; }
    public bool HasResults { get; }

    public InsertResults() { }

    public InsertResults(int rowCount, long? identity = null, bool hasResults = false)
    {
      RowCount = rowCount;
      Identity = identity;
      HasResults = hasResults;
    }

    public int? Identity32 => IdentityValid() ? (int?)Identity.Value : null;

    public bool IdentityValid()
    {
      return Identity.HasValue && Identity.Value > 0;
    }
  }
}
