using System;
using System.Data;

namespace CommonLibrary.Database
{
  /// <summary>
  /// row.GetInt("Column"): the column's value as an int (whatever integer type the driver returned).
  /// </summary>
  public static class DataRowExtention
  {
    public static int GetInt(this DataRow row, string column)
    {
      return Convert.ToInt32(row[column]);
    }
  }
}
