/*
 * Maps one row of the TaskMetric table, keyed by the pair TaskId and MetricTypeId and holding one
 * decimal Value, to an object, and builds the SQL text to read, insert, update and delete that
 * row. Each property setter raises a per-column flag and the shared dirty flag, while the _ORIG
 * fields keep the values last loaded or saved. CreateInsert and CreateUpdate read the flags, and
 * the WHERE clauses read the _ORIG keys. A successful Insert or Update clears the flags and copies
 * the current values into _ORIG, so later calls see a clean record. Objects built by SelectOne or
 * SelectMany carry their Database, which the parameterless methods need.
 */
using System.Data;
using System.Dynamic;
using System.Globalization;

namespace SYTENEX.REF.Models
{
  public class TaskMetric
  {
    /// <summary>
    /// Shared flag raised by every setter; CreateUpdate tests it before it looks at the per-column
    /// flags.
    /// </summary>
    private Boolean dirty = false;
    private Boolean markForDelete = false;
    /// <summary>
    /// Order matters: ResolveColumns expects these names as consecutive table columns in exactly
    /// this order, and the constructors use these strings as lookup keys.
    /// </summary>
    private String[] ColumnNames = { "TaskId", "MetricTypeId", "Value" };
    private CommonLibrary.Database.Database mySQLObject;
    /// <summary>
    /// Starts at Constants.UNDEFINEDINT, and the DataRow constructors leave it there when the table
    /// has no matching column.
    /// </summary>
    private int _TaskId = Constants.UNDEFINEDINT;
    /// <summary>
    /// Key as last loaded or saved. CreateUpdate and CreateDelete put it in the WHERE clause so
    /// that a changed TaskId still finds the stored row, and they fall back to _TaskId while this
    /// is still undefined.
    /// </summary>
    private int _TaskId_ORIG = Constants.UNDEFINEDINT;
    private int _MetricTypeId = Constants.UNDEFINEDINT;
    private int _MetricTypeId_ORIG = Constants.UNDEFINEDINT;
    private decimal _Value = Constants.UNDEFINEDDECIMAL;
    /// <summary>
    /// Baseline for Value; Update with a where string compares against it instead of reading
    /// ValueDirty.
    /// </summary>
    private decimal _Value_ORIG = Constants.UNDEFINEDDECIMAL;
    /// <summary>
    /// Set only by the TaskId setter and cleared by ResetRecord, Insert and Update; CreateInsert
    /// and CreateUpdate emit TaskId only while it is true.
    /// </summary>
    private Boolean TaskIdDirty = false;
    private Boolean MetricTypeIdDirty = false;
    private Boolean ValueDirty = false;
    private Boolean Dirty { get => dirty; }
    private Boolean MarkForDelete { get => markForDelete; set => markForDelete = value; }
    public int TaskId
    {
      get { return _TaskId; }
      // Any assignment, even of the same value, flags the column, so the next insert or update
      // writes it.
      set { _TaskId = value; dirty = true; TaskIdDirty = true; }
    }
    public int MetricTypeId
    {
      get { return _MetricTypeId; }
      set { _MetricTypeId = value; dirty = true; MetricTypeIdDirty = true; }
    }
    public decimal Value
    {
      get { return _Value; }
      set { _Value = value; dirty = true; ValueDirty = true; }
    }
    /// <summary>
    /// Drops unsaved edits by copying each _ORIG value back and clearing every flag, markForDelete
    /// included; afterwards CreateUpdate returns an empty string.
    /// </summary>
    public void ResetRecord()
    {
      _TaskId = _TaskId_ORIG;
      TaskIdDirty = false;
      _MetricTypeId = _MetricTypeId_ORIG;
      MetricTypeIdDirty = false;
      _Value = _Value_ORIG;
      ValueDirty = false;
      dirty = false;
      markForDelete = false;
    }
    /// <summary>
    /// Returns a map from each entry of ColumnNames to the table column that holds it. When the
    /// table has more than three columns, it looks for three consecutive columns whose names start
    /// with the aliased names, in ColumnNames order. Otherwise, or when no such run exists, each
    /// name maps to its alias as given.
    /// </summary>
    public Dictionary<String, String> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
    {
      String columnCompare = "";
      Dictionary<String, String> columns = new Dictionary<String, String>();
      // With three or fewer columns the search is skipped, and the fallback below supplies the
      // names.
      if (sourceRow.Table.Columns.Count > ColumnNames.Length)
      {
        // Handle wrap around situations
        int i = 0, len = sourceRow.Table.Columns.Count;
        int j = 0, len2 = ColumnNames.Length;
        // Example with columns TaskId, X, TaskId1, MetricTypeId, Value. TaskId matches. X fails
        // against MetricTypeId, so j resets without advancing i. X then fails against TaskId and i
        // moves on. TaskId1, MetricTypeId and Value then match, so TaskId maps to TaskId1.
        while(i < len && j < len2)
        {
          columnCompare = GetAlias(aliases, ColumnNames[j]);
          // Prefix match, so a column such as TaskId1 counts as TaskId.
          if(sourceRow.Table.Columns[i].ColumnName.StartsWith(columnCompare))
          {
            columns.Add(ColumnNames[j], sourceRow.Table.Columns[i].ColumnName);
            i++;
            j++;
          }
          else
          {
            // A failure partway through a run retries the same table column as the start of a new
            // run; the column is skipped only when it cannot even start one.
            if (j == 0) i++;
            j = 0;
            columns.Clear();
          }
        }
        // If we didn't find every column, blank the dictionary
        if (j != ColumnNames.Length)
        {
          columns.Clear();
        }
      }
      // The fallback fills all three keys, so the constructors' TryGetValue calls always find an
      // entry.
      if (columns.Count == 0)
      {
        foreach (String column in ColumnNames)
        {
          columns.Add(column, GetAlias(aliases, column));
        }
      }
      return columns;
    }

    /// <summary>
    /// Returns Item2 of the first pair whose Item1 equals columnName exactly. It returns columnName
    /// unchanged when aliases is null or holds no such pair. Example: the pair ("Value","Amount")
    /// turns "Value" into "Amount".
    /// </summary>
    public static String GetAlias(Tuple<string, string>[] aliases, String columnName)
    {
      if(aliases != null )
      {
        // Array.Find returns null when no element matches, and the next line treats that as no
        // alias.
        Tuple<string, string>? pair = Array.Find(aliases, x=>x.Item1 == columnName);
        columnName = (pair is not null ? pair.Item2 : columnName);
      }
      return columnName;
    }

    // Constructor for empty objects
    public TaskMetric()
    {
    }

    // Constructor for empty objects
    public TaskMetric(CommonLibrary.Database.Database database)
    {
      mySQLObject = database;
    }
    
    // Constructor for deep copies
    public TaskMetric(TaskMetric source)
    {
      // The current values of source become both the value and the baseline, and no flag is set,
      // so the copy reads as clean. CreateInsert on it returns an empty string even when source
      // had unsaved edits.
      _TaskId = source.TaskId;
      _TaskId_ORIG = _TaskId;
      _MetricTypeId = source.MetricTypeId;
      _MetricTypeId_ORIG = _MetricTypeId;
      _Value = source.Value;
      _Value_ORIG = _Value;
      // The copy shares the same Database object as source.
      mySQLObject = source.mySQLObject;
    }
    // Constructor for populated objects
    public TaskMetric(DataRow sourceRow, params Tuple<string, string>[] aliases)
    {
      String alias = "";
      // A column is read only when the resolved name exists in the table. The name indexer returns
      // null otherwise, which leaves the field undefined. Field<int> and Field<decimal> need a
      // non-null value of that type.
      Dictionary<String, String> columns = ResolveColumns(sourceRow, aliases);
      if (columns != null)
      {
        columns.TryGetValue("TaskId", out alias);
        if (sourceRow.Table.Columns[alias] != null)
        {
          _TaskId = sourceRow.Field<int>(alias);
        }
        // The baseline equals the loaded value and no flag is set, so a freshly loaded record
        // yields no UPDATE until a property is assigned.
        _TaskId_ORIG = _TaskId;
        
        columns.TryGetValue("MetricTypeId", out alias);
        if (sourceRow.Table.Columns[alias] != null)
        {
          _MetricTypeId = sourceRow.Field<int>(alias);
        }
        _MetricTypeId_ORIG = _MetricTypeId;
        
        columns.TryGetValue("Value", out alias);
        if (sourceRow.Table.Columns[alias] != null)
        {
          _Value = sourceRow.Field<decimal>(alias);
        }
        _Value_ORIG = _Value; }
    }
    // Constructor for populated objects with connection info
    public TaskMetric(CommonLibrary.Database.Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
    {
      String alias = "";
      Dictionary<String, String> columns = ResolveColumns(sourceRow, aliases);
      if (columns != null)
      {
        // Reads the row as the constructor above does, and also attaches database so the
        // parameterless Insert, Update and Delete work.
        mySQLObject = database; 
        columns.TryGetValue("TaskId", out alias);
        if (sourceRow.Table.Columns[alias] != null)
        {
          _TaskId = sourceRow.Field<int>(alias);
        }
        _TaskId_ORIG = _TaskId;

        columns.TryGetValue("MetricTypeId", out alias);
        if (sourceRow.Table.Columns[alias] != null)
        {
          _MetricTypeId = sourceRow.Field<int>(alias);
        }
        _MetricTypeId_ORIG = _MetricTypeId;

        columns.TryGetValue("Value", out alias);
        if (sourceRow.Table.Columns[alias] != null)
        {
          _Value = sourceRow.Field<decimal>(alias);
        }
        _Value_ORIG = _Value; }
    }
    
    // Query database for certain row.
    public static TaskMetric? SelectOne(CommonLibrary.Database.Database database, int TaskId, int MetricTypeId)
    {
        // Returns null when no row has both keys; otherwise only the first row is used. The keys
        // go into the SQL text as plain numbers.
        TaskMetric? myTaskMetric = null;
        string s = "SELECT * FROM TaskMetric WHERE ";
        
        s += string.Format("TaskId = {0}", TaskId);
        s += string.Format(" AND MetricTypeId = {0}", MetricTypeId);
        DataTable results = database.ExecuteSelect(s);
        if (results.Rows.Count > 0)
        {
          // The row constructor gets no aliases, so the table's own column names must match
          // ColumnNames.
          myTaskMetric = new TaskMetric(results.Rows[0]);
          myTaskMetric.mySQLObject = database;
        }
        return myTaskMetric;
    }

 public static void SelectMax()
    {
    }

    // Retrieve list of TaskMetric with 0 or more where clauses
    public static List<TaskMetric> SelectMany(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
    {
      // A rowCount above zero adds TOP n. The where and orderBy strings are pasted in as given,
      // without their keywords. Example: rowCount 10 and where "Value > 0" give "SELECT TOP 10 *
      // FROM TaskMetric WHERE Value > 0".
      List<TaskMetric> myList = new List<TaskMetric>();
      string s = "";
      if(rowCount > 0)
      {
        if (where.Length > 0)
        {
          s = string.Format("SELECT TOP {0} * FROM TaskMetric WHERE {1}", rowCount, where);
        }
        else
        {
          s = string.Format("SELECT TOP {0} * FROM TaskMetric", rowCount);    
        }
      }
      else
      {
        if (where.Length > 0)
        {
          s = string.Format("SELECT * FROM TaskMetric WHERE {0}", where);
        }
        else
        {
          s = string.Format("SELECT * FROM TaskMetric");    
        }
      }
      if (orderBy.Length > 0)
      {
        s += string.Format(" ORDER BY {0}", orderBy);
      }

      DataTable results = database.ExecuteSelect(s);
      
      foreach (DataRow row in results.Rows)
            {
              TaskMetric myTaskMetric = new TaskMetric(row);
              // Each result keeps the Database so it can save itself later through the
              // parameterless methods.
              myTaskMetric.mySQLObject = database;
              myList.Add(myTaskMetric);
            }
      return myList;
    }

    // Create an Insert SQL statement for the table
    public string CreateInsert()
    {
      // Lists only flagged columns, so a value never assigned is left out. Example: assigning
      // TaskId = 7 and Value = 2.5 gives "INSERT INTO TaskMetric(TaskId,Value) VALUES (7,2.5)".
      string sql = "INSERT INTO TaskMetric";
      string prefix = "(";
      string valuesPrefix = " VALUES (";
      string comma = "";
          if (TaskIdDirty)
          {
            prefix += string.Format("{0}TaskId",comma);
            valuesPrefix += string.Format("{0}{1}", comma, _TaskId);
            comma = ",";
          }
          if (MetricTypeIdDirty)
          {
            prefix += string.Format("{0}MetricTypeId",comma);
            valuesPrefix += string.Format("{0}{1}", comma, _MetricTypeId);
            comma = ",";
          }
          if (ValueDirty)
          {
            prefix += string.Format("{0}Value",comma);
            // InvariantCulture keeps a period as the decimal separator, so 2.5 is not written as
            // 2,5 under a culture that uses commas.
            valuesPrefix += string.Format(CultureInfo.InvariantCulture, "{0}{1}", comma, _Value);
            comma = ",";
          }
      sql += prefix + ")";
      sql += valuesPrefix + ")";
      // comma stays empty only when no column was flagged, and then an empty string is returned.
      return comma.Length > 0 ? sql : "";
    }

    // Insert a record into the database from the TaskMetric object.
    public CommonLibrary.Database.InsertResults? Insert(CommonLibrary.Database.Database database)
    {
      // Returns null without touching the database when nothing is flagged.
      CommonLibrary.Database.InsertResults? ReturnValue = null;
      string sqlInsert;
      sqlInsert = CreateInsert();
      if (sqlInsert.Length > 0)
      {
        ReturnValue = database.ExecuteInsert(sqlInsert);
        if (ReturnValue != null)
        {
          // Only a reported inserted row makes the current values the new baseline; otherwise the
          // flags stay set, so a retry writes the same columns.
          if (ReturnValue.RowCount > 0)
          {
            dirty = false;
            TaskIdDirty = false;
            MetricTypeIdDirty = false;
            ValueDirty = false;
            _TaskId_ORIG = _TaskId;
            _MetricTypeId_ORIG = _MetricTypeId;
            _Value_ORIG = _Value;
          }
        }
      }
      return ReturnValue;
    }
    /// <summary>
    /// Uses the Database attached at construction or by a select, and throws when none is attached;
    /// the parameterless Update, InsertOrUpdate and Delete below follow the same pattern.
    /// </summary>
    public CommonLibrary.Database.InsertResults? Insert()
    {
      CommonLibrary.Database.InsertResults? ReturnValue = null;
      if (mySQLObject != null)
        {
          ReturnValue = Insert(mySQLObject);
        }
        else
        {
          throw new Exception("SQLObject is null");
        }
      return ReturnValue;
    }

    // Create an Update SQL statement for the table based on Dirty fields
    public string CreateUpdate()
    {
      // Returns an empty string when nothing is dirty. Example: a record loaded with TaskId 5 and
      // MetricTypeId 2, then given Value = 9, yields "UPDATE TaskMetric SET Value = 9 WHERE TaskId
      // = 5 AND MetricTypeId = 2".
      string ReturnValue = "";
      if (dirty)
      {
        dirty = false;  // Set to false in case they are still true below
        string comma = "";
        string setValue = "";
        ReturnValue = "UPDATE TaskMetric SET ";
          if (TaskIdDirty)
          {
            dirty = true;  // Still dirty, it wasn't updated
            setValue = string.Format("{0}TaskId = {1}",comma, _TaskId);
            comma = ",";
            ReturnValue += setValue;
          }
          if (MetricTypeIdDirty)
          {
            dirty = true;  // Still dirty, it wasn't updated
            setValue = string.Format("{0}MetricTypeId = {1}",comma, _MetricTypeId);
            comma = ",";
            ReturnValue += setValue;
          }
          if (ValueDirty)
          {
            dirty = true;  // Still dirty, it wasn't updated
            setValue = string.Format(CultureInfo.InvariantCulture, "{0}Value = {1}",comma, _Value);
            comma = ",";
            ReturnValue += setValue;
          }
        ReturnValue += " WHERE ";
        // When a key changes, for example a TaskId loaded as 5 and set to 6, the result is SET
        // TaskId = 6 WHERE TaskId = 5, which moves the stored row to the new key.
        setValue = string.Format("TaskId = {0}", _TaskId_ORIG != Constants.UNDEFINEDINT ? _TaskId_ORIG : _TaskId);
        ReturnValue += setValue;
        ReturnValue += " AND ";
        setValue = string.Format("MetricTypeId = {0}", _MetricTypeId_ORIG != Constants.UNDEFINEDINT ? _MetricTypeId_ORIG : _MetricTypeId);
        ReturnValue += setValue;
      }
      // dirty ends false here only when the shared flag was raised with no column flag, and then
      // the partly built text is discarded.
      if (!dirty)
      {
        ReturnValue = "";
      }
      return ReturnValue;
    }

    // Update a record in the database from the TaskMetric object.
    public bool Update(CommonLibrary.Database.Database database)
    {
      // Starts true, so having nothing to write counts as success without a database call.
      bool ReturnValue = true;
      string sqlUpdate = CreateUpdate();

      if (sqlUpdate.Length > 0)
      {
        // Success means at least one row was affected. On failure the flags and baselines are
        // kept.
        ReturnValue = database.ExecuteUpdate(sqlUpdate) > 0;
        if (ReturnValue)
        {
          _TaskId_ORIG = _TaskId;
          _MetricTypeId_ORIG = _MetricTypeId;
          dirty = false;
          TaskIdDirty = false;
          MetricTypeIdDirty = false;
          ValueDirty = false;
          _Value_ORIG = _Value;
        } 
      }
      return ReturnValue;
    }
    public bool Update()
    {
      bool ReturnValue = false;
      if (mySQLObject != null)
        {
          ReturnValue = this.Update(mySQLObject);
        }
        else
        {
          throw new Exception("SQLObject is null");
        }
      return ReturnValue;
    }

    // Update a record in the database from the TaskMetric object.
    public bool Update(CommonLibrary.Database.Database database, string where)
    {
      // Chooses columns by comparing current values with the baselines instead of reading the
      // flags. It appends where after one space, so where must begin with the WHERE keyword. Flags
      // and baselines are not updated, and true is returned without a call when nothing differs.
      bool ReturnValue = true;
      string comma = "";
      string setValue = "";
      string sqlUpdate = "UPDATE TaskMetric SET ";
      
          if (_TaskId != _TaskId_ORIG)
          {
            setValue = string.Format("{0}TaskId = {1}", comma, _TaskId);
            comma = ",";
            sqlUpdate += setValue;
          }
          if (_MetricTypeId != _MetricTypeId_ORIG)
          {
            setValue = string.Format("{0}MetricTypeId = {1}", comma, _MetricTypeId);
            comma = ",";
            sqlUpdate += setValue;
          }
          if (_Value != _Value_ORIG)
          {
            setValue = string.Format(CultureInfo.InvariantCulture, "{0}Value = {1}", comma, _Value);
            comma = ",";
            sqlUpdate += setValue;
          }
      sqlUpdate += " ";
      sqlUpdate += where;
      if (comma.Length > 0)
      {
        ReturnValue = database.ExecuteUpdate(sqlUpdate) > 0;
      }
      return ReturnValue;
    }

    // Insert or Update a record from the TaskMetric object.
    public CommonLibrary.Database.InsertResults? InsertOrUpdate(CommonLibrary.Database.Database database)
    {
      // Checks existence with the current TaskId and MetricTypeId, whereas Update builds its WHERE
      // from the baseline keys; after a key change the two can differ.
      CommonLibrary.Database.InsertResults? ReturnValue = null;
      bool NeedsInsert = true;
      String s = string.Format("SELECT COUNT(*) FROM TaskMetric ");
      s += " WHERE ";
      s += string.Format(string.Format("TaskId = {0} ", TaskId));
      s += " AND ";
      s += string.Format(string.Format("MetricTypeId = {0} ", MetricTypeId));
      DataTable results = database.ExecuteSelect(s);
      if (results.Rows.Count > 0)
      {
        // With no result row, NeedsInsert stays true and an insert is attempted.
        NeedsInsert = Convert.ToInt32(results.Rows[0][0])==0?true:false;
      }
      if (NeedsInsert)
      {
        // Insert returns null when no column is flagged, so this method can return null as well.
        ReturnValue = Insert(database);
        ReturnValue?.IdentityValid();
        if (ReturnValue != null)
        {
          if (ReturnValue.RowCount > 0)
          {
            dirty = false;
          }
        }
      }
      else
      {
        // Update returns true when nothing is dirty, so an unchanged existing record is still
        // reported as one row.
        if (Update(database))
        {
          // The update path builds its own result with a count of 1 or 0 in place of a database
          // insert result.
          ReturnValue = new CommonLibrary.Database.InsertResults(1);
          dirty = false;
        }
        else
        {
          ReturnValue = new CommonLibrary.Database.InsertResults(0);
        }
      }
      return ReturnValue;
    }
 public CommonLibrary.Database.InsertResults? InsertOrUpdate()
    {
      CommonLibrary.Database.InsertResults? ReturnValue = null;
      if (mySQLObject != null)
        {
          ReturnValue = InsertOrUpdate(mySQLObject);
        }
        else
        {
          throw new Exception("SQLObject is null");
        }
      return ReturnValue;
    }

    // Create a Delete SQL statement for the table
    public string CreateDelete()
    {
      // Always matches by the two baseline keys, falling back to the current keys while a baseline
      // is undefined. The text is never empty, so Delete always runs it.
      string ReturnValue = "DELETE FROM TaskMetric ";
      string setValue = "";
      ReturnValue += " WHERE ";
      setValue = string.Format("TaskId = {0}", _TaskId_ORIG != Constants.UNDEFINEDINT ? _TaskId_ORIG : _TaskId);
      ReturnValue += setValue;
      ReturnValue += " AND ";
      setValue = string.Format("MetricTypeId = {0}", _MetricTypeId_ORIG != Constants.UNDEFINEDINT ? _MetricTypeId_ORIG : _MetricTypeId);
      ReturnValue += setValue;
      return ReturnValue;
    }

    // Delete a record from the database using the object's fields.
    public bool Delete(CommonLibrary.Database.Database database)
    {
      bool ReturnValue = true;
      string sqlDelete = CreateDelete();

      if (sqlDelete.Length > 0)
      {
        // True only when at least one row was deleted. The object's fields and flags are left as
        // they were.
        ReturnValue =  database.ExecuteDelete(sqlDelete) > 0;
      }
      return ReturnValue;
    }
    public bool Delete()
    {
      bool ReturnValue = false;
      if (mySQLObject != null)
        {
          ReturnValue = this.Delete(mySQLObject);
        }
        else
        {
          throw new Exception("SQLObject is null");
        }
      return ReturnValue;
    }

    // Delete records from the database using a where clause.
    public static bool Delete(CommonLibrary.Database.Database database, string where)
    {
      // Unlike Update with a where string, the WHERE keyword is already in the text, so where
      // holds only the condition. Example: "Value = 0" deletes every row whose Value is zero.
      bool ReturnValue = true;
      string sqlDelete = string.Format("DELETE FROM TaskMetric WHERE {0}", where);

      if (sqlDelete.Length > 0)
      {
        ReturnValue =  database.ExecuteDelete(sqlDelete) > 0;
      }
      return ReturnValue;
    }
    public bool Delete(string where)
    {
      bool ReturnValue = false;
      if (mySQLObject != null)
        {
          ReturnValue = Delete(mySQLObject, where);
        }
        else
        {
          throw new Exception("SQLObject is null");
        }
      return ReturnValue;
    }
  }
}
