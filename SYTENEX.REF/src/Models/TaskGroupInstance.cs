/*
 * Maps one row of the TaskGroupInstance table to an object and builds the SQL text to read,
 * insert, update and delete it through a CommonLibrary Database wrapper. Rows come in through the
 * DataRow constructors, which use ResolveColumns and GetAlias to find each column by its name or
 * alias. The static Select methods attach the wrapper to each record, so the parameterless Insert,
 * Update, InsertOrUpdate and Delete overloads can reuse it. Property setters raise a shared dirty
 * flag plus one flag per column, and CreateInsert and CreateUpdate emit only the flagged columns.
 * The _ORIG fields keep the values as last loaded or saved: the original id locates the row for
 * UPDATE and DELETE, and ResetRecord restores all of them.
 */
using CommonLibrary;
using CommonLibrary.Database;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;


namespace SYTENEX.REF.Models
{	
  public class TaskGroupInstance
  {
    #region Class data members.
    /// <summary>
    /// Each column has a current value and an _ORIG snapshot. The snapshot is taken when a row is
    /// loaded or copied and again after a successful Insert or Update. Update(database, where) and
    /// ResetRecord compare against it or restore from it.
    /// </summary>
    private int     _TaskGroupInstanceId            = Constants.UNDEFINEDINT;
    private int     _TaskGroupInstanceId_ORIG       = Constants.UNDEFINEDINT;
    private int     _TaskGroupId                    = Constants.UNDEFINEDINT;
    private int     _TaskGroupId_ORIG               = Constants.UNDEFINEDINT;
    private int     _RootId                         = Constants.UNDEFINEDINT;
    private int     _RootId_ORIG                    = Constants.UNDEFINEDINT;
    private int     _SourceEventId                  = Constants.UNDEFINEDINT;
    private int     _SourceEventId_ORIG             = Constants.UNDEFINEDINT;
    private int?    _LocationId                     = null;
    private int?    _LocationId_ORIG                = null;
    private DateTime _CreationTimestamp             = Constants.UNDEFINEDTIME;
    private DateTime _CreationTimestamp_ORIG        = Constants.UNDEFINEDTIME;

    /// <summary>
    /// Per-column flags, set only by the property setters. CreateInsert and CreateUpdate read them
    /// to decide which columns appear in the generated SQL.
    /// </summary>
    private bool TaskGroupInstanceIdDirty = false;
    private bool TaskGroupIdDirty = false;
    private bool RootIdDirty = false;
    private bool SourceEventIdDirty = false;
    private bool LocationIdDirty = false;
    private bool CreationTimestampDirty = false;

    /// <summary>
    /// Set by every property setter together with the matching column flag. CreateUpdate returns an
    /// empty string while this is false.
    /// </summary>
    private bool dirty       = false;
    private bool markForDelete = false;
    /// <summary>
    /// The database wrapper used by the parameterless Insert, Update, InsertOrUpdate and Delete
    /// overloads. Those overloads throw when it is null.
    /// </summary>
    private Database mySQLObject;

    /// <summary>
    /// ResolveColumns matches these names in this exact order against a run of neighbouring
    /// result-set columns, so the order must follow the table's column order.
    /// </summary>
    private string[] ColumnNames = new string[]{
      "TaskGroupInstanceId",
      "TaskGroupId",
      "RootId",
      "SourceEventId",
      "LocationId",
      "CreationTimestamp"
    };
    #endregion
    
    
    #region Public Properties
    private bool     Dirty                  
    {
      get
      {
        return dirty;
      }
    }
    private bool     MarkForDelete          
    {
      get
      {
        return markForDelete;
      }
      set
      {
        markForDelete = value;
      }
    }
    public int   TaskGroupInstanceId  
    {
      get
      {
        return _TaskGroupInstanceId;
      }
      // Any assignment, even of the same value, marks the column dirty, so it will be written by
      // the next CreateInsert or CreateUpdate.
      set
      {
        _TaskGroupInstanceId = value;
        dirty             = true;
        TaskGroupInstanceIdDirty = true;
      }
    }
    public int   TaskGroupId          
    {
      get
      {
        return _TaskGroupId;
      }
      set
      {
        _TaskGroupId = value;
        dirty             = true;
        TaskGroupIdDirty = true;
      }
    }
    public int   RootId               
    {
      get
      {
        return _RootId;
      }
      set
      {
        _RootId = value;
        dirty             = true;
        RootIdDirty = true;
      }
    }
    public int   SourceEventId        
    {
      get
      {
        return _SourceEventId;
      }
      set
      {
        _SourceEventId = value;
        dirty             = true;
        SourceEventIdDirty = true;
      }
    }
    public int? LocationId           
    {
      get
      {
        return _LocationId;
      }
      // Assigning null is written as a SQL NULL by CreateInsert and by both Update paths.
      set
      {
        _LocationId = value;
        dirty             = true;
        LocationIdDirty = true;
      }
    }
    public DateTime CreationTimestamp  
    {
      get
      {
        return _CreationTimestamp;
      }
      set
      {
        _CreationTimestamp = value;
        dirty             = true;
        CreationTimestampDirty = true;
      }
    }
    #endregion
    
    
    #region Constructors.
    /// <summary>
    /// No database wrapper is stored here, so the parameterless Insert, Update and Delete overloads
    /// throw on an object built this way.
    /// </summary>
    public TaskGroupInstance()
    {
    }
    
    
    /// <summary>
    /// This constructor allows you to pass in the SQLObject to be used for database operations.
    /// </summary>
    /// <param name="database">Wrapper for database connection and functions.</param>
    public TaskGroupInstance(Database database)
    {
      mySQLObject = database;
    }


    /// <summary>
    /// Copies the values and shares the same database wrapper. The source values become the copy's
    /// snapshot, and no dirty flags are set, so CreateUpdate on a fresh copy returns an empty
    /// string until a property is assigned.
    /// </summary>
    public TaskGroupInstance(TaskGroupInstance source)
    {
      this._TaskGroupInstanceId = source.TaskGroupInstanceId;
      this._TaskGroupInstanceId_ORIG = this._TaskGroupInstanceId;
      this._TaskGroupId = source.TaskGroupId;
      this._TaskGroupId_ORIG = this._TaskGroupId;
      this._RootId = source.RootId;
      this._RootId_ORIG = this._RootId;
      this._SourceEventId = source.SourceEventId;
      this._SourceEventId_ORIG = this._SourceEventId;
      this._LocationId = source.LocationId;
      this._LocationId_ORIG = this._LocationId;
      this._CreationTimestamp = source.CreationTimestamp;
      this._CreationTimestamp_ORIG = this._CreationTimestamp;
      this.mySQLObject = source.mySQLObject;
    }


    /// <summary>
    /// Constructor builds object based on the DataRow paramater.
    /// </summary>
    /// <param name="sourceRow">Result set from another function.</param>
    /// <param name="aliases">List of column aliases (column name specified by string in the Item1 and the alias specified by the Item2 of the Tuple).</param>
    public TaskGroupInstance(System.Data.DataRow sourceRow, params System.Tuple<string, string>[] aliases)
    {
      string columnAlias = "";
      // Maps each logical column name to the actual result-set column name. The columns may be
      // prefixed or aliased, as decided by ResolveColumns.
      Dictionary<string, string> columns = ResolveColumns(sourceRow, aliases);
      if (columns != null)
      {
        columns.TryGetValue("TaskGroupInstanceId", out columnAlias);
        // The DataColumnCollection name indexer yields null for a missing column. A column absent
        // from the row leaves the field at its sentinel default, and that default also becomes the
        // snapshot.
        if (sourceRow.Table.Columns[columnAlias] != null)
        {
          // Field<int> throws on a database NULL, so this column must not be NULL in the row.
          _TaskGroupInstanceId = sourceRow.Field<int>(columnAlias);
        }
        _TaskGroupInstanceId_ORIG = this._TaskGroupInstanceId;
        columns.TryGetValue("TaskGroupId", out columnAlias);
        if (sourceRow.Table.Columns[columnAlias] != null)
        {
          _TaskGroupId = sourceRow.Field<int>(columnAlias);
        }
        _TaskGroupId_ORIG = this._TaskGroupId;
        columns.TryGetValue("RootId", out columnAlias);
        if (sourceRow.Table.Columns[columnAlias] != null)
        {
          _RootId = sourceRow.Field<int>(columnAlias);
        }
        _RootId_ORIG = this._RootId;
        columns.TryGetValue("SourceEventId", out columnAlias);
        if (sourceRow.Table.Columns[columnAlias] != null)
        {
          _SourceEventId = sourceRow.Field<int>(columnAlias);
        }
        _SourceEventId_ORIG = this._SourceEventId;
        columns.TryGetValue("LocationId", out columnAlias);
        if (sourceRow.Table.Columns[columnAlias] != null)
        {
          // Read as a nullable int, so a database NULL becomes a null LocationId instead of
          // throwing.
          _LocationId = sourceRow.Field<int?>(columnAlias);
        }
        _LocationId_ORIG = this._LocationId;
        columns.TryGetValue("CreationTimestamp", out columnAlias);
        if (sourceRow.Table.Columns[columnAlias] != null)
        {
          _CreationTimestamp = sourceRow.Field<DateTime>(columnAlias);
        }
        _CreationTimestamp_ORIG = this._CreationTimestamp;
      }
    }


    /// <summary>
    /// Constructor builds database wrapper and object based on DataRow paramater.
    /// </summary>
    /// <param name="sourceRow">Result set from another function.</param>
    public TaskGroupInstance(Database database, System.Data.DataRow sourceRow, params System.Tuple<string, string>[] aliases)
    {
      string columnAlias = "";
      // Same mapping as the row-only constructor. The wrapper is stored inside the block, together
      // with the field loads.
      Dictionary<string, string> columns = ResolveColumns(sourceRow, aliases);
      if (columns != null)
      {
        mySQLObject = database;
        columns.TryGetValue("TaskGroupInstanceId", out columnAlias);
        if (sourceRow.Table.Columns[columnAlias] != null)
        {
          _TaskGroupInstanceId = sourceRow.Field<int>(columnAlias);
        }
        _TaskGroupInstanceId_ORIG = this._TaskGroupInstanceId;
        columns.TryGetValue("TaskGroupId", out columnAlias);
        if (sourceRow.Table.Columns[columnAlias] != null)
        {
          _TaskGroupId = sourceRow.Field<int>(columnAlias);
        }
        _TaskGroupId_ORIG = this._TaskGroupId;
        columns.TryGetValue("RootId", out columnAlias);
        if (sourceRow.Table.Columns[columnAlias] != null)
        {
          _RootId = sourceRow.Field<int>(columnAlias);
        }
        _RootId_ORIG = this._RootId;
        columns.TryGetValue("SourceEventId", out columnAlias);
        if (sourceRow.Table.Columns[columnAlias] != null)
        {
          _SourceEventId = sourceRow.Field<int>(columnAlias);
        }
        _SourceEventId_ORIG = this._SourceEventId;
        columns.TryGetValue("LocationId", out columnAlias);
        if (sourceRow.Table.Columns[columnAlias] != null)
        {
          _LocationId = sourceRow.Field<int?>(columnAlias);
        }
        _LocationId_ORIG = this._LocationId;
        columns.TryGetValue("CreationTimestamp", out columnAlias);
        if (sourceRow.Table.Columns[columnAlias] != null)
        {
          _CreationTimestamp = sourceRow.Field<DateTime>(columnAlias);
        }
        _CreationTimestamp_ORIG = this._CreationTimestamp;
      }
    }
    #endregion


    #region Public Methods
    #region Static Methods
    public static TaskGroupInstance SelectOne(Database database, int TaskGroupInstanceId)
    {
      TaskGroupInstance result = null;
      // The id is formatted as an integer literal into the WHERE clause. Only the first returned
      // row is used, and null is returned when no row matches.
      string SQL = @"SELECT * FROM TaskGroupInstance WHERE ";
      SQL += string.Format("TaskGroupInstanceId = {0}", TaskGroupInstanceId);
      DataTable dataTable = database.ExecuteSelect(SQL);
      if (dataTable.Rows.Count > 0)
      {
        // The row-only constructor is used, so the wrapper is attached afterwards to enable the
        // parameterless save and delete overloads.
        result = new TaskGroupInstance(dataTable.Rows[0]);
        result.mySQLObject = database;
      }
      return result;
    }


    public static TaskGroupInstance SelectMax(Database database)
    {
      TaskGroupInstance result = null;
      // Loads the row with the highest TaskGroupInstanceId through a subquery. On an empty table
      // no row comes back and the result is null.
      string SQL = @"SELECT * FROM TaskGroupInstance WHERE TaskGroupInstanceId = (SELECT MAX(TaskGroupInstanceId) FROM TaskGroupInstance) ";
      DataTable dataTable = database.ExecuteSelect(SQL);
      if (dataTable.Rows.Count > 0)
      {
        result = new TaskGroupInstance(dataTable.Rows[0]);
        result.mySQLObject = database;
      }
      return result;
    }


    /// <summary>
    /// The where and orderBy strings are inserted verbatim, without their keywords, so they must be
    /// SQL fragments. For example, SelectMany(db, "RootId = 5", "CreationTimestamp DESC", 10)
    /// produces "SELECT TOP 10 * FROM TaskGroupInstance WHERE RootId = 5 ORDER BY CreationTimestamp
    /// DESC". A rowCount of zero or less means no TOP limit.
    /// </summary>
    public static List<TaskGroupInstance> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
    {
      List<TaskGroupInstance> results = new List<TaskGroupInstance>();
      string SQL = "";
      if (rowCount > 0)
      {
        if (where.Length > 0)
        {
          SQL = string.Format("SELECT TOP {0} * FROM TaskGroupInstance WHERE {1}", rowCount, where);
        }
        else
        {
          SQL = string.Format("SELECT TOP {0} * FROM TaskGroupInstance", rowCount);
        }
      }
      else
      {
        if (where.Length > 0)
        {
          SQL = string.Format("SELECT * FROM TaskGroupInstance WHERE {0}", where);
        }
        else
        {
          SQL = string.Format("SELECT * FROM TaskGroupInstance");
        }
      }
      if (orderBy.Length > 0)
      {
        SQL += string.Format(" ORDER BY {0}", orderBy);
      }
      DataTable dataTable = database.ExecuteSelect(SQL);
      foreach (DataRow dataRow in dataTable.Rows)
      {
        TaskGroupInstance record = new TaskGroupInstance(dataRow);
        record.mySQLObject = database;
        results.Add(record);
      }
      return results;
    }


    public static Dictionary<int, TaskGroupInstance> SelectManyDictionary(Database database, string where = "", string orderBy = "", int rowCount = 0)
    {
      List<TaskGroupInstance> results = SelectMany(database, where, orderBy, rowCount);
      // Keyed by TaskGroupInstanceId. ToDictionary throws an ArgumentException if two returned
      // records carry the same id.
      Dictionary<int, TaskGroupInstance> returnValue = results.ToDictionary(z => z.TaskGroupInstanceId, z => z);
      return returnValue;

    }
    #endregion


    /// <summary>
    /// Lists only the columns whose flags are set. For example, after setting TaskGroupId = 3 and
    /// RootId = 7 it returns "INSERT INTO TaskGroupInstance(TaskGroupId,RootId) VALUES (3,7)". A
    /// record loaded from a row and not modified has no flags set, so the result is an empty
    /// string.
    /// </summary>
    public string CreateInsert()
    {
      string SQL = "INSERT INTO TaskGroupInstance";
      string SQLFirstPart = "(";
      string SQLSecondPart = " VALUES (";
      string commaSeparator = "";
      if (TaskGroupInstanceIdDirty)
      {
        SQLFirstPart += string.Format("{0}TaskGroupInstanceId", commaSeparator);
        SQLSecondPart += string.Format("{0}{1}", commaSeparator, TaskGroupInstanceId);
        commaSeparator = ",";
      }
      if (TaskGroupIdDirty)
      {
        SQLFirstPart += string.Format("{0}TaskGroupId", commaSeparator);
        SQLSecondPart += string.Format("{0}{1}", commaSeparator, TaskGroupId);
        commaSeparator = ",";
      }
      if (RootIdDirty)
      {
        SQLFirstPart += string.Format("{0}RootId", commaSeparator);
        SQLSecondPart += string.Format("{0}{1}", commaSeparator, RootId);
        commaSeparator = ",";
      }
      if (SourceEventIdDirty)
      {
        SQLFirstPart += string.Format("{0}SourceEventId", commaSeparator);
        SQLSecondPart += string.Format("{0}{1}", commaSeparator, SourceEventId);
        commaSeparator = ",";
      }
      if (LocationIdDirty)
      {
        SQLFirstPart += string.Format("{0}LocationId", commaSeparator);
        if (LocationId == null)
        {
          SQLSecondPart += string.Format("{0}null", commaSeparator);
        }
        else
        {
          SQLSecondPart += string.Format("{0}{1}", commaSeparator, LocationId);
        }
        commaSeparator = ",";
      }
      if (CreationTimestampDirty)
      {
        SQLFirstPart += string.Format("{0}CreationTimestamp", commaSeparator);
        // Timestamps are written as quoted ISO-style text with milliseconds, in the invariant
        // culture, so the output does not depend on the thread's locale.
        SQLSecondPart += string.Format("{0}'{1}'", commaSeparator, CreationTimestamp.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture));
        commaSeparator = ",";
      }

      SQL += SQLFirstPart + ")";
      SQL += SQLSecondPart + ")";
      // An empty separator means no column was flagged, so an empty string tells Insert to skip
      // the database call.
      return commaSeparator.Length > 0 ? SQL : "";
    }


    /// <summary>
    /// Returns null when there is nothing to insert or the wrapper returns null. Only when at least
    /// one row is reported does it snapshot the current values and clear every dirty flag;
    /// otherwise the flags stay set for a retry.
    /// </summary>
    public InsertResults Insert(Database database)
    {
      InsertResults results = null;
      string SQL = CreateInsert();
      if (SQL.Length > 0)
      {
        results = database.ExecuteInsert(SQL);
        if (results != null)
        {
          if (results.RowCount > 0)
          {
            dirty = false;
            _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
            _TaskGroupId_ORIG = _TaskGroupId;
            _RootId_ORIG = _RootId;
            _SourceEventId_ORIG = _SourceEventId;
            _LocationId_ORIG = _LocationId;
            _CreationTimestamp_ORIG = _CreationTimestamp;
            TaskGroupInstanceIdDirty = false;
            TaskGroupIdDirty = false;
            RootIdDirty = false;
            SourceEventIdDirty = false;
            LocationIdDirty = false;
            CreationTimestampDirty = false;
          }
        }
      }
      return results;
    }

    // Insert using the database details saved during object creation.
    // Commit data to database.
    public InsertResults Insert()
    {
      InsertResults results = null;
      if (mySQLObject != null)
      {
        results = Insert(mySQLObject);
      }
      else
      {
        throw new System.Exception("SQLObject is null");
      }
      return results;
    }


    /// <summary>
    /// Builds the statement from the per-column flags. dirty is cleared first and set again by each
    /// flagged column, so it ends true only if at least one SET clause was written.
    /// </summary>
    public string CreateUpdate()
    {
      string SQL = "";
      if (dirty)
      {
        dirty = false;
        string setSeparator = "";
        string SQLSetValues = "";
        SQL = "UPDATE TaskGroupInstance SET ";
        if (TaskGroupInstanceIdDirty)
        {
          dirty = true;
          SQLSetValues = string.Format("{0}TaskGroupInstanceId = {1}", setSeparator, TaskGroupInstanceId);
          setSeparator = ",";
          SQL += SQLSetValues;
        }
        if (TaskGroupIdDirty)
        {
          dirty = true;
          SQLSetValues = string.Format("{0}TaskGroupId = {1}", setSeparator, TaskGroupId);
          setSeparator = ",";
          SQL += SQLSetValues;
        }
        if (RootIdDirty)
        {
          dirty = true;
          SQLSetValues = string.Format("{0}RootId = {1}", setSeparator, RootId);
          setSeparator = ",";
          SQL += SQLSetValues;
        }
        if (SourceEventIdDirty)
        {
          dirty = true;
          SQLSetValues = string.Format("{0}SourceEventId = {1}", setSeparator, SourceEventId);
          setSeparator = ",";
          SQL += SQLSetValues;
        }
        if (LocationIdDirty)
        {
          dirty = true;
          if (LocationId == null)
          {
            SQLSetValues = string.Format("{0}LocationId = NULL", setSeparator, LocationId);
          }
          else
          {
            SQLSetValues = string.Format("{0}LocationId = {1}", setSeparator, LocationId);
          }
          setSeparator = ",";
          SQL += SQLSetValues;
        }
        if (CreationTimestampDirty)
        {
          dirty = true;
          // A timestamp equal to the Constants.UNDEFINEDTIME sentinel is written as NULL instead
          // of a date.
          if (CreationTimestamp == Constants.UNDEFINEDTIME)
          {
            SQLSetValues = string.Format("{0}CreationTimestamp = NULL", setSeparator, CreationTimestamp);
          }
          else
          {
            SQLSetValues = string.Format("{0}CreationTimestamp = '{1}'", setSeparator, CreationTimestamp.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture));
          }
          setSeparator = ",";
          SQL += SQLSetValues;
        }

        SQL += " WHERE ";
        // The row is located by the original id unless that is the sentinel. For example, a record
        // loaded with id 12 and then given id 15 yields "UPDATE TaskGroupInstance SET
        // TaskGroupInstanceId = 15 WHERE TaskGroupInstanceId = 12".
        SQLSetValues = string.Format("TaskGroupInstanceId = {0}", _TaskGroupInstanceId_ORIG != Constants.UNDEFINEDINT ? _TaskGroupInstanceId_ORIG : _TaskGroupInstanceId);
        SQL += SQLSetValues;
      }
      if (!dirty)
      {
        SQL = "";
      }
      return SQL;
    }


    /// <summary>
    /// Returns true without touching the database when there is nothing to update. Otherwise it
    /// returns whether any row was affected. Only on success are the snapshot taken and the flags
    /// cleared.
    /// </summary>
    public bool Update(Database database)
    {
      bool results = true;
      string SQL = CreateUpdate();
      if (SQL.Length > 0)
      {
        results = database.ExecuteUpdate(SQL) > 0;
        if (results)
        {
          dirty = false;
          _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
          _TaskGroupId_ORIG = _TaskGroupId;
          _RootId_ORIG = _RootId;
          _SourceEventId_ORIG = _SourceEventId;
          _LocationId_ORIG = _LocationId;
          _CreationTimestamp_ORIG = _CreationTimestamp;
          TaskGroupInstanceIdDirty = false;
          TaskGroupIdDirty = false;
          RootIdDirty = false;
          SourceEventIdDirty = false;
          LocationIdDirty = false;
          CreationTimestampDirty = false;
        }
      }
      return results;
    }

    // Update using the database details saved during object creation.
    public bool Update()
    {
      bool results = false;
      if (mySQLObject != null)
      {
        results = Update(mySQLObject);
      }
      else
      {
        throw new System.Exception("SQLObject is null");
      }
      return results;
    }


    /// <summary>
    /// Chooses columns by comparing current values with the snapshot rather than by the dirty
    /// flags. The where text is appended after a single space, so it must include the WHERE keyword
    /// itself. For example, RootId changed from 4 to 9 with where "WHERE TaskGroupId = 2" gives
    /// "UPDATE TaskGroupInstance SET RootId = 9 WHERE TaskGroupId = 2". The snapshot and the flags
    /// are left as they are.
    /// </summary>
    public bool Update(Database database, string where)
    {
      bool results = true;
      string setSeparator = "";
      string SQLSetValues = "";
      string SQL = @"UPDATE TaskGroupInstance SET ";
      if (_TaskGroupInstanceId != _TaskGroupInstanceId_ORIG)
      {
        SQLSetValues = string.Format("{0}TaskGroupInstanceId = {1}", setSeparator, TaskGroupInstanceId);
        setSeparator = ",";
        SQL += SQLSetValues;
      }
      if (_TaskGroupId != _TaskGroupId_ORIG)
      {
        SQLSetValues = string.Format("{0}TaskGroupId = {1}", setSeparator, TaskGroupId);
        setSeparator = ",";
        SQL += SQLSetValues;
      }
      if (_RootId != _RootId_ORIG)
      {
        SQLSetValues = string.Format("{0}RootId = {1}", setSeparator, RootId);
        setSeparator = ",";
        SQL += SQLSetValues;
      }
      if (_SourceEventId != _SourceEventId_ORIG)
      {
        SQLSetValues = string.Format("{0}SourceEventId = {1}", setSeparator, SourceEventId);
        setSeparator = ",";
        SQL += SQLSetValues;
      }
      if (_LocationId != _LocationId_ORIG)
      {
        if (LocationId == null)
        {
          SQLSetValues = string.Format("{0}LocationId = NULL", setSeparator);
        }
        else
        {
          SQLSetValues = string.Format("{0}LocationId = {1}", setSeparator, LocationId);
        }
        setSeparator = ",";
        SQL += SQLSetValues;
      }
      if (_CreationTimestamp != _CreationTimestamp_ORIG)
      {
        // Unlike CreateUpdate, this path always writes the timestamp as a quoted date, even when
        // it is the sentinel.
        SQLSetValues = string.Format("{0}CreationTimestamp = '{1}'", setSeparator, CreationTimestamp.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture));
        setSeparator = ",";
        SQL += SQLSetValues;
      }

      SQL +=  @" " + where;
      // When no column differs from the snapshot, no statement runs and the result stays true.
      if (setSeparator.Length > 0)
      {
        results = database.ExecuteUpdate(SQL) > 0;
      }
      return results;
    }


    /// <summary>
    /// Decides between INSERT and UPDATE by counting rows that have the current
    /// TaskGroupInstanceId. The UPDATE itself locates the row by the original id through
    /// CreateUpdate.
    /// </summary>
    public InsertResults InsertOrUpdate(Database database)
    {
      InsertResults insertResult = null;
      bool needToInsert = true;
      string SQL = string.Format("SELECT COUNT(*) FROM TaskGroupInstance ");
      SQL += @" WHERE ";
      SQL += string.Format(@"TaskGroupInstanceId = {0} ", TaskGroupInstanceId);
      DataTable dataTable = database.ExecuteSelect(SQL);
      if (dataTable.Rows.Count > 0)
      {
        // If the count query returns no rows, needToInsert keeps its initial true value.
        needToInsert = Convert.ToInt32(dataTable.Rows[0][0]) == 0;
      }
      if (needToInsert == true)
      {
        insertResult = Insert(database);
        // Set record to assigned id value.
        if ((insertResult != null && insertResult.IdentityValid()))
        {
          // Stores the database-assigned identity in both the field and the snapshot, bypassing
          // the setter so that no dirty flag is raised.
          _TaskGroupInstanceId = insertResult.Identity32.Value;
          _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
        }
        if (insertResult != null)
        {
          if (insertResult.RowCount > 0)
          {
            dirty = false;
          }
        }
      }
      else
      {
        // Update existing record.
        if (this.Update(database) == true)
        {
          // The bool from Update is wrapped as a row count of 1 or 0. An unchanged record makes
          // Update return true without running a statement, so it still reports 1.
          insertResult = new InsertResults(1, null);
          dirty = false;
        }
        else
        {
          insertResult = new InsertResults(0, null);
        }
      }
      return insertResult;
    }

    // InsertOrUpdate using the database details saved during object creation.
    // Insert the record, or update it if it already exists.
    public InsertResults InsertOrUpdate()
    {
      InsertResults results = null;
      if (mySQLObject != null)
      {
        results = InsertOrUpdate(mySQLObject);
      }
      else
      {
        throw new System.Exception("SQLObject is null");
      }
      return results;
    }


    /// <summary>
    /// Always produces a statement, keyed by the original id unless that is the sentinel, in which
    /// case the current id is used.
    /// </summary>
    public string CreateDelete()
    {
      string SQL = @"DELETE FROM TaskGroupInstance ";
      string SQLSetValues = "";
      SQL += " WHERE ";
      SQLSetValues = string.Format("TaskGroupInstanceId = {0}", _TaskGroupInstanceId_ORIG != Constants.UNDEFINEDINT ? _TaskGroupInstanceId_ORIG : _TaskGroupInstanceId);
      SQL += SQLSetValues;
      return SQL;
    }


    /// <summary>
    /// Returns true only when at least one row was deleted. The object's values, snapshot and flags
    /// are not changed.
    /// </summary>
    public bool Delete(Database database)
    {
      bool results = true;
      string SQL = CreateDelete();
      if (SQL.Length > 0)
      {
        results = (database.ExecuteDelete(SQL) > 0);
      }
      return results;
    }

    // Delete using the database details saved during object creation.
    public bool Delete()
    {
      bool results = false;
      if (mySQLObject != null)
      {
        results = Delete(mySQLObject);
      }
      else
      {
        throw new System.Exception("SQLObject is null");
      }
      return results;
    }


    /// <summary>
    /// Here the where text is placed after a WHERE the method writes itself, unlike
    /// Update(database, where), which expects the keyword in its argument.
    /// </summary>
    public static bool Delete(Database database, string where)
    {
      bool results = true;
      string SQL = string.Format ("DELETE FROM TaskGroupInstance WHERE {0}", where);
      if (SQL.Length > 0)
      {
        results = (database.ExecuteDelete(SQL) > 0);
      }
      return results;
    }

    // Delete using the database details saved during object creation.
    public bool Delete(string where)
    {
      bool results = false;
      if (mySQLObject != null)
      {
        results = Delete(mySQLObject, where);
      }
      else
      {
        throw new System.Exception("SQLObject is null");
      }
      return results;
    }
    #endregion


    /// <summary>
    /// Restores every column from the snapshot and clears all flags, so CreateUpdate returns an
    /// empty string afterwards.
    /// </summary>
    public void ResetRecord()
    {
      _TaskGroupInstanceId = _TaskGroupInstanceId_ORIG;
      TaskGroupInstanceIdDirty = false;
      _TaskGroupId = _TaskGroupId_ORIG;
      TaskGroupIdDirty = false;
      _RootId = _RootId_ORIG;
      RootIdDirty = false;
      _SourceEventId = _SourceEventId_ORIG;
      SourceEventIdDirty = false;
      _LocationId = _LocationId_ORIG;
      LocationIdDirty = false;
      _CreationTimestamp = _CreationTimestamp_ORIG;
      CreationTimestampDirty = false;

      dirty = false;
      markForDelete = false;
    }


    /// <summary>
    /// Handles result sets wider than this table, such as joins, by looking for a run of
    /// neighbouring columns whose names start with each expected name (or its alias), in
    /// ColumnNames order. With six or fewer columns, or with no complete run, each name maps
    /// directly to its alias or to itself.
    /// </summary>
    public Dictionary<string, string> ResolveColumns(System.Data.DataRow sourceRow, Tuple<string, string>[] aliases)
    {
      string columnAlias = "";
      Dictionary<string, string> results = new Dictionary<string, string>();
      if (sourceRow.Table.Columns.Count > ColumnNames.Length)
      {
        // Scans columns while tracking how many expected names have matched in a row. For example,
        // with columns "Id","TaskGroupInstanceId","TaskGroupId",… the first column does not match,
        // so the scan moves on and the run then matches from the second column.
        for (int column = 0, found = 0; column < sourceRow.Table.Columns.Count && found < ColumnNames.Length;)
        {
          // Try to find aliased columns.
          columnAlias = GetAlias(aliases, ColumnNames[found]);
          // StartsWith allows suffixed names, so a column named "RootId2" also matches "RootId".
          if (sourceRow.Table.Columns[column].ColumnName.StartsWith(columnAlias))
          {
            // I found a matching column.
            results.Add(ColumnNames[found], sourceRow.Table.Columns[column].ColumnName);
            // Next column.
            column++;
            // Next ColumnNames.
            found++;
          }
          else
          {
            // Reset
            if (found == 0) column++;
            // On a mismatch part-way through a run, the same column is retried as the start of a
            // new run. Only a mismatch on the first expected name advances the column.
            found = 0;
            results.Clear();
          }
        }
        // A partial run at the end of the columns is discarded, and the direct name mapping below
        // is used instead.
        if (results.Count != ColumnNames.Length)
        {
         results.Clear();
        } 
      }
      if (results.Count == 0)
      {
        foreach (string columnName in ColumnNames)
        {
          results.Add(columnName, GetAlias(aliases, columnName));
        }
      }
      return results;
    }


    /// <summary>
    /// Returns the Item2 alias of the first tuple whose Item1 equals columnName exactly
    /// (case-sensitive), or the name unchanged when aliases is null or has no match. For example,
    /// ("RootId","R") maps "RootId" to "R".
    /// </summary>
    public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
    {
      if (aliases != null)
      {
        var alias = Array.Find(aliases, x => x.Item1 == columnName);
        columnName = ((alias == null) ? columnName : alias.Item2);
      }
      return columnName;
    }
  }
}
