/*
 * Maps one row of the MetricCache table, keyed by the pair SourceEventId and MetricTypeId, to an
 * object and builds SQL text to read, insert, update and delete it. Each column has a current
 * value, an _ORIG snapshot and a per-column dirty flag. Property setters raise the flags. The
 * constructors and successful Insert or Update(database) calls set the snapshot equal to the
 * current values, and ResetRecord copies the snapshot back. CreateInsert and CreateUpdate send
 * only flagged columns, while update and delete WHERE clauses address the row by its snapshot key.
 * Rows arrive through SelectOne, SelectMany or the DataRow constructors, which use ResolveColumns
 * and GetAlias to find each column in a wider or aliased result. Overloads without a database
 * argument use the database stored on the object and throw when none is stored.
 */
namespace SYTENEX.REF.Models
{
  using SYTENEX.REF;
  using System;
  using System.Data;
  using System.Globalization;
  using System.Collections.Generic;
  using CommonLibrary.Database;
  using System.ComponentModel.DataAnnotations;

[Serializable]
  public class MetricCache
  {
    /// <summary>
    /// Leaves both keys at Constants.UNDEFINEDINT and the nullable columns null, with no database,
    /// so the parameterless persistence overloads throw on this instance.
    /// </summary>
    public MetricCache() { }
    public MetricCache(CommonLibrary.Database.Database database)
    {
      mySQLObject = database;
    }

    /// <summary>
    /// Copies current values through the getters, which leave flags untouched, and makes them the
    /// new snapshot. The copy therefore starts with every flag false even when the source had
    /// pending edits, and its update and delete statements address the source's current key rather
    /// than its snapshot key.
    /// </summary>
    public MetricCache(MetricCache source)
    {
      _SourceEventId = source.SourceEventId;
_SourceEventId_ORIG = _SourceEventId;
      _MetricTypeId = source.MetricTypeId;
_MetricTypeId_ORIG = _MetricTypeId;
      _Value = source.Value;
      _Value_ORIG = _Value;
      _CalcSum = source.CalcSum;
      _CalcSum_ORIG = _CalcSum;
      _CalcCount = source.CalcCount;
      _CalcCount_ORIG = _CalcCount;

      mySQLObject = source.mySQLObject;
    }

    /// <summary>
    /// Reads each column through the name ResolveColumns maps it to. A name missing from the table
    /// leaves the field at its default: UNDEFINEDINT for keys, null for the rest. Every snapshot is
    /// set equal to the loaded value, so the record starts with no changes. Keys are read as
    /// non-nullable int, so a DBNull key makes Field&lt;int&gt; throw.
    /// </summary>
    public MetricCache(DataRow sourceRow, params Tuple<string, string>[] aliases)
    {
      string columnName = "";
      Dictionary<string, string> columnAliases = ResolveColumns(sourceRow, aliases);
      // ResolveColumns always returns a dictionary holding all five names, so this branch always
      // runs and each TryGetValue finds an entry.
      if (columnAliases != null)
      {
        columnAliases.TryGetValue("SourceEventId", out columnName);
        if (sourceRow.Table.Columns[columnName] != null)
        {
          _SourceEventId = sourceRow.Field<int>(columnName);
        }
        _SourceEventId_ORIG = _SourceEventId;
        columnAliases.TryGetValue("MetricTypeId", out columnName);
        if (sourceRow.Table.Columns[columnName] != null)
        {
          _MetricTypeId = sourceRow.Field<int>(columnName);
        }
        _MetricTypeId_ORIG = _MetricTypeId;
        columnAliases.TryGetValue("Value", out columnName);
        if (sourceRow.Table.Columns[columnName] != null)
        {
          _Value = sourceRow.Field<decimal?>(columnName);
        }
        _Value_ORIG = _Value;
        columnAliases.TryGetValue("CalcSum", out columnName);
        if (sourceRow.Table.Columns[columnName] != null)
        {
          _CalcSum = sourceRow.Field<decimal?>(columnName);
        }
        _CalcSum_ORIG = _CalcSum;
        columnAliases.TryGetValue("CalcCount", out columnName);
        if (sourceRow.Table.Columns[columnName] != null)
        {
          _CalcCount = sourceRow.Field<int?>(columnName);
        }
        _CalcCount_ORIG = _CalcCount;
      }
    }

    /// <summary>
    /// Same mapping as the DataRow constructor above, and the database is also stored so the
    /// parameterless overloads work on the result.
    /// </summary>
    public MetricCache(CommonLibrary.Database.Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
    {
      string columnName = "";
      Dictionary<string, string> columnAliases = ResolveColumns(sourceRow, aliases);
      if (columnAliases != null)
      {
        mySQLObject = database;
        columnAliases.TryGetValue("SourceEventId", out columnName);
        if (sourceRow.Table.Columns[columnName] != null)
        {
          _SourceEventId = sourceRow.Field<int>(columnName);
        }
        _SourceEventId_ORIG = _SourceEventId;
        columnAliases.TryGetValue("MetricTypeId", out columnName);
        if (sourceRow.Table.Columns[columnName] != null)
        {
          _MetricTypeId = sourceRow.Field<int>(columnName);
        }
        _MetricTypeId_ORIG = _MetricTypeId;
        columnAliases.TryGetValue("Value", out columnName);
        if (sourceRow.Table.Columns[columnName] != null)
        {
          _Value = sourceRow.Field<decimal?>(columnName);
        }
        _Value_ORIG = _Value;
        columnAliases.TryGetValue("CalcSum", out columnName);
        if (sourceRow.Table.Columns[columnName] != null)
        {
          _CalcSum = sourceRow.Field<decimal?>(columnName);
        }
        _CalcSum_ORIG = _CalcSum;
        columnAliases.TryGetValue("CalcCount", out columnName);
        if (sourceRow.Table.Columns[columnName] != null)
        {
          _CalcCount = sourceRow.Field<int?>(columnName);
        }
        _CalcCount_ORIG = _CalcCount;
      }
    }

    /// <summary>
    /// Returns null when no row has this key pair. Otherwise it builds the record from the first
    /// row without aliases and binds it to database. Both integers are written straight into the
    /// statement text.
    /// </summary>
    public static MetricCache SelectOne(CommonLibrary.Database.Database database, int SourceEventId, int MetricTypeId)
    {
      MetricCache temp = null;
      string CommandText = "SELECT * FROM MetricCache WHERE ";
      CommandText += $"SourceEventId = {SourceEventId}";
      CommandText += $" AND MetricTypeId = {MetricTypeId}";
      DataTable selectResult = database.ExecuteSelect(CommandText);
      if (selectResult.Rows.Count > 0)
      {
        temp = new MetricCache(selectResult.Rows[0]);
        temp.mySQLObject = database;
      }
      return temp;
    }

    public static void SelectMax()
    {
    }

    /// <summary>
    /// where and orderBy are inserted as given, without their keywords, and a rowCount above zero
    /// adds TOP. For example, where "MetricTypeId = 4", orderBy "Value DESC" and rowCount 10 give
    /// SELECT TOP 10 * FROM MetricCache WHERE MetricTypeId = 4 ORDER BY Value DESC. An empty result
    /// gives an empty list, not null.
    /// </summary>
    public static List<MetricCache> SelectMany(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
    {
      List<MetricCache> recordsReturned = new List<MetricCache>();
      string CommandText = "";
      if (rowCount > 0)
      {
        if (where.Length > 0)
        {
          CommandText = $"SELECT TOP {rowCount} * FROM MetricCache WHERE {where}";
        }
        else
        {
          CommandText = $"SELECT TOP {rowCount} * FROM MetricCache";
        }
      }
      else if (where.Length > 0)
      {
        CommandText = $"SELECT * FROM MetricCache WHERE {where}";
      }
      else
      {
        CommandText = $"SELECT * FROM MetricCache";
      }
      if (orderBy.Length > 0)
      {
        CommandText += $" ORDER BY {orderBy}";
      }
      DataTable selectResult = database.ExecuteSelect(CommandText);
      foreach (DataRow dr in selectResult.Rows)
      {
        MetricCache record = new MetricCache(dr);
        record.mySQLObject = database;
        recordsReturned.Add(record);
      }
      return recordsReturned;
    }

    /// <summary>
    /// Lists only columns whose flag a setter raised. Separator stays empty until a column is
    /// added, so a record with no flagged column yields an empty string instead of a statement with
    /// empty lists. Example: setting SourceEventId = 5 and Value = 1.5 gives INSERT INTO
    /// MetricCache(SourceEventId,Value) VALUES (5,1.5).
    /// </summary>
    public string CreateInsert()
    {
      string CommandText = "INSERT INTO MetricCache";
      string Columns = "(";
      string Values = " VALUES (";
      string Separator = "";
      if (SourceEventIdDirty)
      {
        Columns += $"{Separator}SourceEventId";
        Values += $"{Separator}{_SourceEventId}";
        Separator = ",";
      }
      if (MetricTypeIdDirty)
      {
        Columns += $"{Separator}MetricTypeId";
        Values += $"{Separator}{_MetricTypeId}";
        Separator = ",";
      }
      if (ValueDirty)
      {
        Columns += $"{Separator}Value";
        if (_Value == null)
        {
          Values += $"{Separator}null";
        }
        else
        {
          // Invariant culture keeps '.' as the decimal separator, so 1.5 is never written as 1,5
          // under a culture that uses a comma.
          Values += $"{Separator}{_Value.Value.ToString(CultureInfo.InvariantCulture)}";
        }
        Separator = ",";
      }
      if (CalcSumDirty)
      {
        Columns += $"{Separator}CalcSum";
        if (_CalcSum == null)
        {
          Values += $"{Separator}null";
        }
        else
        {
          Values += $"{Separator}{_CalcSum.Value.ToString(CultureInfo.InvariantCulture)}";
        }
        Separator = ",";
      }
      if (CalcCountDirty)
      {
        Columns += $"{Separator}CalcCount";
        if (_CalcCount == null)
        {
          Values += $"{Separator}null";
        }
        else
        {
          Values += $"{Separator}{_CalcCount}";
        }
        Separator = ",";
      }
      CommandText += Columns + ")";
      CommandText += Values + ")";
      return Separator.Length > 0 ? CommandText : "";
    }

    /// <summary>
    /// Returns null without touching the database when no column is flagged. After a reported row
    /// it copies current values into the snapshot and clears every flag, so a later CreateUpdate
    /// sees no changes and targets the key just inserted. A null result or a zero RowCount leaves
    /// the flags set.
    /// </summary>
    public InsertResults Insert(CommonLibrary.Database.Database database)
    {
      InsertResults inserted = null;
      string CommandText = CreateInsert();
      if (CommandText.Length > 0)
      {
        inserted = database.ExecuteInsert(CommandText);
        if (inserted != null && inserted.RowCount > 0)
        {
          dirty = false;
          _SourceEventId_ORIG = _SourceEventId;
          _MetricTypeId_ORIG = _MetricTypeId;
          _Value_ORIG = _Value;
          _CalcSum_ORIG = _CalcSum;
          _CalcCount_ORIG = _CalcCount;
          SourceEventIdDirty = false;
          MetricTypeIdDirty = false;
          ValueDirty = false;
          CalcSumDirty = false;
          CalcCountDirty = false;
        }
      }
      return inserted;
    }

    /// <summary>
    /// Uses the database stored by a constructor, SelectOne or SelectMany, and throws when there is
    /// none.
    /// </summary>
    public InsertResults Insert()
    {
      InsertResults inserted = null;
      if (mySQLObject != null)
      {
        inserted = Insert(mySQLObject);
      }
      else
      {
        throw new Exception("SQLObject is null");
      }
      return inserted;
    }

    /// <summary>
    /// Returns an empty string unless dirty is set. dirty is cleared first and raised again only by
    /// a flagged column. A record that is dirty but has no column flags therefore gets an empty
    /// string and also loses its dirty mark. Only flagged columns go into SET.
    /// </summary>
    public string CreateUpdate()
    {
      string CommandText = "";
      if (dirty)
      {
        dirty = false;
        string delim = "";
        string updateSet = "";
          CommandText = "UPDATE MetricCache SET ";
        if (SourceEventIdDirty)
        {
          dirty = true;
          updateSet = $"{delim}SourceEventId = {_SourceEventId}";
          delim = ",";
          CommandText += updateSet;
        }
        if (MetricTypeIdDirty)
        {
          dirty = true;
          updateSet = $"{delim}MetricTypeId = {_MetricTypeId}";
          delim = ",";
          CommandText += updateSet;
        }
        if (ValueDirty)
        {
          dirty = true;
          if (_Value == null)
          {
            updateSet = $"{delim}Value = NULL";
          }
          else
          {
            updateSet = $"{delim}Value = {_Value.Value.ToString(CultureInfo.InvariantCulture)}";
          }
          delim = ",";
          CommandText += updateSet;
        }
        if (CalcSumDirty)
        {
          dirty = true;
          if (_CalcSum == null)
          {
            updateSet = $"{delim}CalcSum = NULL";
          }
          else
          {
            updateSet = $"{delim}CalcSum = {_CalcSum.Value.ToString(CultureInfo.InvariantCulture)}";
          }
          delim = ",";
          CommandText += updateSet;
        }
        if (CalcCountDirty)
        {
          dirty = true;
          if (_CalcCount == null)
          {
            updateSet = $"{delim}CalcCount = NULL";
          }
          else
          {
            updateSet = $"{delim}CalcCount = {_CalcCount}";
          }
          delim = ",";
          CommandText += updateSet;
        }
        CommandText += " WHERE ";
        // The WHERE clause uses the snapshot key, or the current key while the snapshot is still
        // UNDEFINEDINT. For example, a row loaded with SourceEventId 7 and changed to 9 gives SET
        // SourceEventId = 9 WHERE SourceEventId = 7 AND ..., so the stored row is the one rekeyed.
        updateSet = $"SourceEventId = {(_SourceEventId_ORIG != Constants.UNDEFINEDINT ? _SourceEventId_ORIG : _SourceEventId)}";
        CommandText += updateSet;
        CommandText += " AND ";
        updateSet = $"MetricTypeId = {(_MetricTypeId_ORIG != Constants.UNDEFINEDINT ? _MetricTypeId_ORIG : _MetricTypeId)}";
        CommandText += updateSet;
      }
      if (!dirty) { CommandText = ""; }
        return CommandText;
    }

    /// <summary>
    /// Reports true without touching the database when CreateUpdate returns nothing. When a row
    /// changes, it updates the snapshot and clears the flags as Insert does. When no row changes,
    /// it returns false and keeps both, so the same statement is built again.
    /// </summary>
    public bool Update(CommonLibrary.Database.Database database)
    {
      bool updated = true;
      string CommandText = CreateUpdate();
      if (CommandText.Length > 0)
      {
        updated = database.ExecuteUpdate(CommandText) > 0;
        if(updated)
        {
          dirty = false;
          _SourceEventId_ORIG = _SourceEventId;
          _MetricTypeId_ORIG = _MetricTypeId;
          _Value_ORIG = _Value;
          _CalcSum_ORIG = _CalcSum;
          _CalcCount_ORIG = _CalcCount;
          SourceEventIdDirty = false;
          MetricTypeIdDirty = false;
          ValueDirty = false;
          CalcSumDirty = false;
          CalcCountDirty = false;
        }
      }
      return updated;
    }

    public bool Update()
    {
      bool result = false;
      if (mySQLObject != null)
      {
        result = Update(mySQLObject);
      }
      else
      {
        throw new Exception("SQLObject is null");
      }
      return result;
    }
    
    /// <summary>
    /// Picks columns by comparing each value with its snapshot rather than by flags, so a value set
    /// back to its original is skipped. Nullable comparison treats null against null as equal and
    /// null against a number as different. When nothing differs, no statement runs and the result
    /// is true. Snapshot and flags stay as they were, so a later call sends the same SET list.
    /// </summary>
    public bool Update(CommonLibrary.Database.Database database, string where)
    {
      bool updated = true;
      string delim = "";
      string updateSet = "";
      string CommandText = "UPDATE MetricCache SET ";
      if (_SourceEventId != _SourceEventId_ORIG)
      {
        updateSet = $"{delim}SourceEventId = {_SourceEventId}";
        delim = ",";
        CommandText += updateSet;
      }
      if (_MetricTypeId != _MetricTypeId_ORIG)
      {
        updateSet = $"{delim}MetricTypeId = {_MetricTypeId}";
        delim = ",";
        CommandText += updateSet;
      }
      if (_Value != _Value_ORIG)
      {
        updateSet = _Value == null ? $"{delim}Value = NULL" : $"{delim}Value = {_Value.Value.ToString(CultureInfo.InvariantCulture)}";
        delim = ",";
        CommandText += updateSet;
      }
      if (_CalcSum != _CalcSum_ORIG)
      {
        updateSet = _CalcSum == null ? $"{delim}CalcSum = NULL" : $"{delim}CalcSum = {_CalcSum.Value.ToString(CultureInfo.InvariantCulture)}";
        delim = ",";
        CommandText += updateSet;
      }
      if (_CalcCount != _CalcCount_ORIG)
      {
        updateSet = _CalcCount == null ? $"{delim}CalcCount = NULL" : $"{delim}CalcCount = {_CalcCount}";
        delim = ",";
        CommandText += updateSet;
      }
      // where may come with or without its keyword: "MetricTypeId = 4" gets " WHERE " placed
      // before it, while "WHERE MetricTypeId = 4" gets only a space. A blank where leaves the
      // statement without a condition, so it applies to every row in the table.
      CommandText += (string.IsNullOrWhiteSpace(where) || where.TrimStart().StartsWith("WHERE", System.StringComparison.OrdinalIgnoreCase)) ? " " : " WHERE ";
      CommandText += where;
      if (delim.Length > 0)
      {
        updated = database.ExecuteUpdate(CommandText) > 0;
      }
      return updated;
    }

    /// <summary>
    /// Counts rows matching the current key values. No result row or a zero count leads to Insert,
    /// and any other count leads to Update. The count uses the current key while Update's WHERE
    /// uses the snapshot key, so after a key change they can refer to different rows. Because
    /// Update reports true when nothing is dirty, an unchanged existing row still yields
    /// InsertResults(1).
    /// </summary>
    public InsertResults InsertOrUpdate(CommonLibrary.Database.Database database)
    {
      InsertResults inserted = null;
      bool doInsert = true;
      string where = $"SELECT COUNT(*) FROM MetricCache ";
      where += " WHERE ";
      where += $"{$"SourceEventId = {SourceEventId} "}";
      where += " AND ";
      where += $"{$"MetricTypeId = {MetricTypeId} "}";
      DataTable selectResult = database.ExecuteSelect(where);
      if (selectResult.Rows.Count > 0)
      {
        // Convert.ToInt32 accepts whichever numeric type the provider returns for COUNT(*).
        doInsert = Convert.ToInt32(selectResult.Rows[0][0]) == 0;
      }
      if (doInsert)
      {
        inserted = Insert(database);
        inserted?.IdentityValid();
        if (inserted != null && inserted.RowCount > 0)
        {
          dirty = false;
        }
      }
      else
      {
        if( Update(database) )
        {
          inserted = new InsertResults(1);
          dirty = false;
        }
        else
        {
          inserted = new InsertResults(0);
        }
      }
      return inserted;
    }

    /// <summary>
    /// Same as InsertOrUpdate(database), but with the stored database; throws when none is stored.
    /// </summary>
    public InsertResults InsertOrUpdate()
    {
      InsertResults inserted = null;
      if (mySQLObject != null)
      {
        inserted = InsertOrUpdate(mySQLObject);
      }
      else
      {
        throw new Exception("SQLObject is null");
      }
      return inserted;
    }

    /// <summary>
    /// Always returns a statement keyed on the snapshot key, or on the current key while the
    /// snapshot is UNDEFINEDINT, so the delete below always runs.
    /// </summary>
    public string CreateDelete()
    {
      string CommandText = "DELETE FROM MetricCache ";
      string deleteClause = "";
      CommandText += " WHERE ";
      deleteClause = $"SourceEventId = {(_SourceEventId_ORIG != Constants.UNDEFINEDINT ? _SourceEventId_ORIG : _SourceEventId)}";
      CommandText += deleteClause;
      CommandText += " AND ";
      deleteClause = $"MetricTypeId = {(_MetricTypeId_ORIG != Constants.UNDEFINEDINT ? _MetricTypeId_ORIG : _MetricTypeId)}";
      CommandText += deleteClause;
      return CommandText;
    }

    /// <summary>
    /// Returns true only when at least one row was removed. The length check always passes because
    /// CreateDelete never returns an empty string.
    /// </summary>
    public bool Delete(CommonLibrary.Database.Database database) 
    {
      bool deleted = true;
      string CommandText = CreateDelete();
      if (CommandText.Length > 0)
      {
        deleted = database.ExecuteDelete(CommandText) > 0;
      }
      return deleted;
    }

    /// <summary>
    /// Deletes the row that CreateDelete addresses, through the stored database.
    /// </summary>
    public bool Delete()
    {
      bool result = false;
      if (mySQLObject != null)
      {
        result = this.Delete(mySQLObject);
      }
      else
      {
        throw new Exception("SQLObject is null");
      }
      return result;
    }

    /// <summary>
    /// where goes after a WHERE that is already written, so unlike in Update(database, where) it
    /// must be passed without the keyword. The result is true when at least one row was removed.
    /// </summary>
    public static bool Delete(CommonLibrary.Database.Database database, string where)
    {
      bool deleted = true;
      string CommandText = $"DELETE FROM MetricCache WHERE {where}";
      if (CommandText.Length > 0)
      {
        deleted = database.ExecuteDelete(CommandText) > 0;
      }
      return deleted;
    }

    /// <summary>
    /// Only where selects the rows; this record's own key plays no part.
    /// </summary>
    public bool Delete(string where)
    {
      bool result = false;
      if (mySQLObject != null)
      {
        result = MetricCache.Delete(mySQLObject, where);
      }
      else
      {
        throw new Exception("SQLObject is null");
      }
      return result;
    }

    /// <summary>
    /// Record-level change mark. Any setter raises it. A successful Insert, Update(database) or
    /// InsertOrUpdate clears it, as do ResetRecord and a CreateUpdate call that finds no flagged
    /// column.
    /// </summary>
    private bool dirty = false;
    private bool markForDelete = false;
    private bool Dirty { get { return dirty; } }
    private bool MarkForDelete { get { return markForDelete; } set { markForDelete = value; } }
    private CommonLibrary.Database.Database mySQLObject;
    /// <summary>
    /// Order matters: ResolveColumns matches these names against consecutive result columns in this
    /// sequence, and their count decides when that matching is tried.
    /// </summary>
    private string[] ColumnNames = {
    "SourceEventId", "MetricTypeId", "Value", "CalcSum", "CalcCount" };
    /// <summary>
    /// Keys start at Constants.UNDEFINEDINT. When a snapshot still holds that value, the WHERE
    /// builders use the current key instead.
    /// </summary>
    private int _SourceEventId = Constants.UNDEFINEDINT;
    public int SourceEventId
    {
      get { return _SourceEventId; }
      // Raises the record flag and the column flag even when the value is unchanged, so assigning
      // the same number still puts the column into the next insert or update.
      set
      {
        _SourceEventId = value;
        dirty = true;
        SourceEventIdDirty = true;
      }
    }
    /// <summary>
    /// Snapshot of the key as last loaded or saved. Update and delete statements address the row by
    /// it, so a changed key still finds the stored row.
    /// </summary>
    private int _SourceEventId_ORIG = Constants.UNDEFINEDINT;
    private bool SourceEventIdDirty = false;
    private int _MetricTypeId = Constants.UNDEFINEDINT;
    public int MetricTypeId
    {
      get { return _MetricTypeId; }
      set
      {
        _MetricTypeId = value;
        dirty = true;
        MetricTypeIdDirty = true;
      }
    }
    private int _MetricTypeId_ORIG = Constants.UNDEFINEDINT;
    private bool MetricTypeIdDirty = false;
    private decimal? _Value;
    public decimal? Value
    {
      get { return _Value; }
      set
      {
        _Value = value;
        dirty = true;
        ValueDirty = true;
      }
    }
    private decimal? _Value_ORIG;
    private bool ValueDirty = false;
    private decimal? _CalcSum;
    public decimal? CalcSum
    {
      get { return _CalcSum; }
      set
      {
        _CalcSum = value;
        dirty = true;
        CalcSumDirty = true;
      }
    }
    private decimal? _CalcSum_ORIG;
    private bool CalcSumDirty = false;
    private int? _CalcCount;
    public int? CalcCount
    {
      get { return _CalcCount; }
      set
      {
        _CalcCount = value;
        dirty = true;
        CalcCountDirty = true;
      }
    }
    private int? _CalcCount_ORIG;
    private bool CalcCountDirty = false;

    /// <summary>
    /// Discards unsaved edits by copying every snapshot back and clearing all flags, markForDelete
    /// included. On a record from the parameterless or database-only constructor, this returns keys
    /// to UNDEFINEDINT and the other columns to null.
    /// </summary>
    public void ResetRecord()
    {
      _SourceEventId = _SourceEventId_ORIG;
      SourceEventIdDirty = false;
      _MetricTypeId = _MetricTypeId_ORIG;
      MetricTypeIdDirty = false;
      _Value = _Value_ORIG;
      ValueDirty = false;
      _CalcSum = _CalcSum_ORIG;
      CalcSumDirty = false;
      _CalcCount = _CalcCount_ORIG;
      CalcCountDirty = false;
      dirty = false;
      markForDelete = false;
    }

    /// <summary>
    /// Maps each name in ColumnNames to the result column to read. Only when the table has more
    /// than five columns does it look for five consecutive columns whose names start with the
    /// expected names, aliased through GetAlias, in ColumnNames order. A run shorter than five is
    /// discarded. When nothing matched, each name maps to its alias, or to itself, whether or not
    /// the table has such a column.
    /// </summary>
    public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
    {
      string columnName = "";
      Dictionary<string, string> columnAliases = new Dictionary<string, string>();
      if (sourceRow.Table.Columns.Count > ColumnNames.Length)
      {
        int sourceIndex = 0;
        var sourceMax = sourceRow.Table.Columns.Count;
        int columnIndex = 0;
        var columnMax = ColumnNames.Length;
        while (sourceIndex < sourceMax && columnIndex < columnMax)
        {
          columnName = GetAlias(aliases, this.ColumnNames[columnIndex]);
          // StartsWith means a column whose name only begins with the expected name, such as
          // CalcSumTotal for CalcSum, also counts as a match.
          if (sourceRow.Table.Columns[sourceIndex].ColumnName.StartsWith(columnName))
          {
            columnAliases.Add(ColumnNames[columnIndex], sourceRow.Table.Columns[sourceIndex].ColumnName);
            sourceIndex++;
            columnIndex++;
          }
          else
          {
            // After a mismatch in a partial run, the same source column is retried as a new start;
            // only a mismatch at index 0 moves on. Example: with columns Id, SourceEventId,
            // MetricTypeId, Value, CalcSum, CalcCount, Name, the Id mismatch at index 0 moves
            // sourceIndex to 1, then five matches end the loop with columnIndex 5.
            if (columnIndex == 0) sourceIndex++;
            columnIndex = 0;
            columnAliases.Clear();
          }
        }
        if (columnIndex != this.ColumnNames.Length)
        {
          columnAliases.Clear();
        }
      }
      if (columnAliases.Count == 0)
      {
        foreach (string columnNameValue in ColumnNames)
        {
          columnAliases.Add(columnNameValue, GetAlias(aliases, columnNameValue));
        }
      }
      return columnAliases;
    }

    /// <summary>
    /// Returns Item2 of the first pair whose Item1 equals columnName exactly, by case-sensitive
    /// comparison; otherwise columnName is returned unchanged. For example, with (Value, AvgValue),
    /// Value becomes AvgValue and CalcSum stays CalcSum. A params call without aliases passes an
    /// empty array, which also leaves names unchanged.
    /// </summary>
    public static string GetAlias(Tuple<string, string>[]? aliases, string columnName)
    {
      if (aliases != null)
      {
        var tuple = System.Array.Find<Tuple<string, string>>(aliases, x => x.Item1 == columnName);
        columnName = tuple != null ? tuple.Item2 : columnName;
      }
      return columnName;
    }

  }
}
