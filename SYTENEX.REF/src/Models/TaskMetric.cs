/*
 * Maps one row of the TaskMetric table, identified by TaskId and MetricTypeId and holding a
 * decimal Value, to an object with change tracking, and turns that object into the SQL text for
 * select, insert, update and delete. Setters raise the shared dirty flag and a flag per column,
 * and the _ORIG fields remember the values last read from or written to the table. CreateInsert
 * and CreateUpdate decide which columns to write from the flags, while CreateUpdate and
 * CreateDelete locate the row through the _ORIG keys. A successful save copies the current values
 * into _ORIG and lowers the flags. Objects returned by SelectOne and SelectMany keep their
 * Database, so the parameterless overloads can be called on them.
 */
using Microsoft.Extensions.Primitives;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using CommonLibrary.Database;

namespace SYTENEX.REF.Models
{
public class TaskMetric
{
    /// <summary>
    /// Raised by every property setter together with that column's flag; CreateUpdate checks it
    /// first and may lower it.
    /// </summary>
    private bool dirty = false;
    private bool Dirty
    {
        get { return dirty; }
    }
    
    private bool markForDelete = false;
    private bool MarkForDelete
    {
        get { return markForDelete; }
        set { markForDelete = value; }
    }
    
    // mySQLObject is referenced in the .Insert(), .Update(), .InsertOrUpdate() and .Delete()
    // methods. Assigning the Database instance (when available) to this variable will allow the methods
    // to be called without having to pass the Database instance on each call.
    // See SelectOne() as an example to assign mySQLObject with a Database instance.
    private Database mySQLObject = null;
    
    /// <summary>
    /// ResolveColumns matches table columns against these names in this exact order, and the row
    /// constructors use them as dictionary keys.
    /// </summary>
    private string[] ColumnNames = {
        	"TaskId",
	"MetricTypeId",
	"Value"
    };

    
    /// <summary>
    /// Stays at Constants.UNDEFINEDINT until assigned or read from a matching column.
    /// </summary>
    private int _TaskId = Constants.UNDEFINEDINT;
    /// <summary>
    /// Baseline key for the WHERE clause of CreateUpdate and CreateDelete, so editing TaskId still
    /// targets the stored row. Only a load, a copy, or a successful Insert or Update moves it
    /// forward.
    /// </summary>
    private int _TaskId_ORIG = Constants.UNDEFINEDINT;
    
    // This flag is set to true when the TaskId field is assigned a value
    private bool TaskIdDirty = false;
    
    private int _MetricTypeId = Constants.UNDEFINEDINT;
    private int _MetricTypeId_ORIG = Constants.UNDEFINEDINT;
    
    // This flag is set to true when the MetricTypeId field is assigned a value
    private bool MetricTypeIdDirty = false;
    
    private decimal _Value = Constants.UNDEFINEDDECIMAL;
    /// <summary>
    /// Update with a where string compares _Value against this baseline instead of reading
    /// ValueDirty.
    /// </summary>
    private decimal _Value_ORIG = Constants.UNDEFINEDDECIMAL;
    
    // This flag is set to true when the Value field is assigned a value
    private bool ValueDirty = false;
    
    #region Public Properties

    /// <summary>
    /// Assigning any value, even the current one, flags the column for the next insert or update.
    /// </summary>
    public int TaskId { 
        get { return _TaskId; }
        set {
            _TaskId = value;
            dirty = true;
            TaskIdDirty = true;
        }
    }
    
    public int MetricTypeId { 
        get { return _MetricTypeId; }
        set {
            _MetricTypeId = value;
            dirty = true;
            MetricTypeIdDirty = true;
        }
    }
    
    public decimal Value { 
        get { return _Value; }
        set {
            _Value = value;
            dirty = true;
            ValueDirty = true;
        }
    }    
    #endregion Public Properties

    #region Reset record values

    /// <summary>
    ///  This method resets all of the database record values that have not been saved back 
    ///  to their "original" or database values.
    /// </summary>
    public void ResetRecord()
    {		
        // The record ends up clean, so CreateInsert and CreateUpdate both return empty strings
        // until a property is assigned again.
        _TaskId = _TaskId_ORIG;
        TaskIdDirty = false;

        _MetricTypeId = _MetricTypeId_ORIG;
        MetricTypeIdDirty = false;

        _Value = _Value_ORIG;
        ValueDirty = false;

        dirty = false;
        markForDelete = false;
    }
    #endregion  Reset record values

    #region resolveColumns method

    /// <summary>
    /// Returns a map from each name in ColumnNames to the table column holding it. When the row has
    /// more than three columns, it searches for three adjacent columns whose names begin with the
    /// aliased names in ColumnNames order. Otherwise, or when no such run is found, each name
    /// simply maps to its alias.
    /// </summary>
    public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases) {

        string testColumnName = "";
        Dictionary<string, string> columnList = new();

        if (sourceRow.Table.Columns.Count > ColumnNames.Length)
        {
            // More columns in the datarow provided so we need to find the expected column
            // names provided by the datarow
            int tableIndex = 0;
            int tableCount = sourceRow.Table.Columns.Count;
            int columnNameIndex = 0;
            int columnNamesCount = ColumnNames.Length;

            // Example with columns Id, TaskId, MetricTypeId, Value, Notes. Id fails against TaskId
            // and is skipped. The next three columns match in turn. The loop stops with
            // columnNameIndex at 3, so each name maps to itself.
            while (tableIndex < tableCount && columnNameIndex < columnNamesCount)
            {
                testColumnName = GetAlias(aliases, ColumnNames[columnNameIndex]);
                // The alias serves as a prefix, so a column such as MetricTypeId1 is accepted for
                // MetricTypeId.
                if (sourceRow.Table.Columns[tableIndex].ColumnName.StartsWith(testColumnName))
                {
                    columnList.Add(ColumnNames[columnNameIndex], sourceRow.Table.Columns[tableIndex].ColumnName);
                    tableIndex++;
                    columnNameIndex++;
                }
                else
                {
                    // After a failure partway through a run, the same table column is tried again
                    // as the start of a new run; it is skipped only when it fails against the
                    // first name.
                    if (columnNameIndex == 0) tableIndex++;
                    columnNameIndex = 0;
                    columnList.Clear();
                }
            }

            // The loop can also end because the table ran out mid-run, which leaves the index
            // below three.
            if (columnNameIndex != ColumnNames.Length)
            {
                columnList.Clear();
            }
        }

        // The fallback always supplies all three keys.
        if (columnList.Count == 0)
        {
            // No columns defined in columnList so assume all column names are present
            foreach (string columnName in ColumnNames)
            {
                columnList.Add(columnName, GetAlias(aliases, columnName));
            }
        }

        return columnList;
    }

    #endregion resolveColumns method

    #region Alias methods
    /// <summary>
    /// Returns Item2 of the first pair whose Item1 equals columnName exactly, or columnName itself
    /// when aliases is null or has no such pair. Example: ("TaskId","Tid") maps "TaskId" to "Tid".
    /// </summary>
    public static string GetAlias(Tuple<string, string>[] aliases, string columnName) {
        if (aliases != null)
        {
            Tuple<string, string>? item = Array.Find(aliases, x => x.Item1 == columnName);
            columnName = (item != null) ? item.Item2 : columnName;
        }

        return columnName;
    }
    #endregion Alias methods

    #region Constructors    
    public TaskMetric() { }
    
    public TaskMetric(Database database) {
        mySQLObject = database;
    }
    
    /// <summary>
    /// The source's current values become both the values and the baselines, and no flag is set, so
    /// pending edits on source are not seen as changes on the copy; its CreateInsert returns an
    /// empty string.
    /// </summary>
    public TaskMetric(TaskMetric source) {
        _TaskId = source.TaskId;
        _TaskId_ORIG = _TaskId;
        _MetricTypeId = source.MetricTypeId;
        _MetricTypeId_ORIG = _MetricTypeId;
        _Value = source.Value;
        _Value_ORIG = _Value;        

        // Both objects then refer to the same Database.
        mySQLObject = source.mySQLObject;
    }
    
    public TaskMetric(DataRow sourceRow, params Tuple<string, string>[] aliases) {
        string columnName = "";
        // Always holds the three keys, so each TryGetValue below succeeds.
        Dictionary<string, string> columnList = ResolveColumns(sourceRow, aliases);
        
        if (columnList != null) {
            columnList.TryGetValue("TaskId", out columnName);
            // The name indexer returns null for a column the table lacks, leaving _TaskId
            // undefined. A column that exists must hold a non-null int for Field<int>.
            if (sourceRow.Table.Columns[columnName] != null)
                _TaskId = sourceRow.Field<int>(columnName);
            // Setting the baseline to the loaded value, with no flag raised, means a fresh record
            // produces no UPDATE.
            _TaskId_ORIG = _TaskId;
            columnList.TryGetValue("MetricTypeId", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
                _MetricTypeId = sourceRow.Field<int>(columnName);
            _MetricTypeId_ORIG = _MetricTypeId;
            columnList.TryGetValue("Value", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
                _Value = sourceRow.Field<decimal>(columnName);
            _Value_ORIG = _Value;
        }
    }
    
    public TaskMetric(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases) {
        string columnName = "";
        Dictionary<string, string> columnList = ResolveColumns(sourceRow, aliases);
        
        if (columnList != null) {
            // Besides reading the row like the constructor above, this attaches database for the
            // parameterless methods.
            mySQLObject = database;
            columnList.TryGetValue("TaskId", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
                _TaskId = sourceRow.Field<int>(columnName);
            _TaskId_ORIG = _TaskId;
            columnList.TryGetValue("MetricTypeId", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
                _MetricTypeId = sourceRow.Field<int>(columnName);
            _MetricTypeId_ORIG = _MetricTypeId;
            columnList.TryGetValue("Value", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
                _Value = sourceRow.Field<decimal>(columnName);
            _Value_ORIG = _Value;
        }
    }
    #endregion Constructors

    #region SelectOne method
    public static TaskMetric? SelectOne(
        Database database, 
        int TaskId, int MetricTypeId) {

        TaskMetric? TaskMetricObject = null;

        // Both key values are written into the text as numbers. Only the first returned row is
        // used, and null comes back when there is none.
        string sqlText = "SELECT * FROM TaskMetric WHERE ";
        sqlText += string.Format("TaskId = {0}", TaskId);
        sqlText += string.Format(" AND MetricTypeId = {0}", MetricTypeId);

        DataTable dataTableObject = database.ExecuteSelect(sqlText);
        if (dataTableObject.Rows.Count > 0) {
            // No aliases are passed, so the result's column names must match ColumnNames.
            TaskMetricObject = new TaskMetric(dataTableObject.Rows[0]);
            TaskMetricObject.mySQLObject = database;
        }
        
        return TaskMetricObject;
    }
    #endregion SelectOne method

    #region SelectMax method
    public static void SelectMax() {
    }
    #endregion SelectMax method

    #region SelectAll method 
    /// <summary>
    /// A rowCount above zero adds TOP n. The where and orderBy strings go into the text as given,
    /// after WHERE and ORDER BY. Example: where "TaskId = 4" and orderBy "Value DESC" give "SELECT
    /// * FROM TaskMetric WHERE TaskId = 4 ORDER BY Value DESC".
    /// </summary>
    public static List<TaskMetric> SelectMany(
        Database database,
        string where = "", string orderBy = "", int rowCount = 0) {

        List<TaskMetric> resultList = new List<TaskMetric>();
        string sqlText = "";

        if (rowCount > 0)
        {
            if (where.Length > 0)
            {
                sqlText = string.Format("SELECT TOP {0} * FROM TaskMetric WHERE {1}", rowCount, where);
            }
            else
            {
                sqlText = string.Format("SELECT TOP {0} * FROM TaskMetric", rowCount);
            }
        }
        else
        {
            if (where.Length > 0)
            {
                sqlText = string.Format("SELECT * FROM TaskMetric WHERE {0}", where);
            }
            else
            {
                sqlText = string.Format("SELECT * FROM TaskMetric");
            }
        }


        if (orderBy.Length > 0)
            sqlText += string.Format(" ORDER BY {0}", orderBy);
            
        DataTable dataTableObject = database.ExecuteSelect(sqlText);
        
        foreach (DataRow dataRowObject in dataTableObject.Rows) {
            // Each object keeps the Database that produced it.
            TaskMetric TaskMetricObject = new TaskMetric(dataRowObject);
            TaskMetricObject.mySQLObject = database;
            resultList.Add(TaskMetricObject);
        }
        
        return resultList;
    }
    #endregion SelectAll method 

    #region Insert methods
    /// <summary>
    /// Only flagged columns are written. Example: assigning just MetricTypeId = 3 gives "INSERT
    /// INTO TaskMetric(MetricTypeId) VALUES (3)".
    /// </summary>
    public string CreateInsert()
    {
        string sqlText = "INSERT INTO TaskMetric";
        string sqlColumns = "(";
        string sqlValues = " VALUES (";
        string separator = "";

        if (TaskIdDirty) {
            sqlColumns += string.Format("{0}TaskId", separator);
            sqlValues += string.Format("{0}{1}", separator, _TaskId);
            separator = ",";
        }

        if (MetricTypeIdDirty) {
            sqlColumns += string.Format("{0}MetricTypeId", separator);
            sqlValues += string.Format("{0}{1}", separator, _MetricTypeId);
            separator = ",";
        }

        if (ValueDirty) {
            sqlColumns += string.Format("{0}Value", separator);
            // InvariantCulture writes the decimal with a period, whatever the current culture.
            sqlValues += string.Format(CultureInfo.InvariantCulture, "{0}{1}", separator, _Value);
            separator = ",";
        }

        sqlText += sqlColumns + ")";        
        sqlText += sqlValues + ")";
        if (separator.Length == 0)
            sqlText = "";   // No dirty columns found so no insert needed
        return sqlText;
    }    
    
    /// <summary>
    /// Skips the database and returns null when CreateInsert yields an empty string.
    /// </summary>
    public InsertResults Insert(Database database) {
        InsertResults results = null;
        string sqlText = CreateInsert();

        if (sqlText.Length > 0) {
            results = database.ExecuteInsert(sqlText);
            // Only a reported inserted row makes the current values the baseline and lowers the
            // flags; otherwise they stay for a retry.
            if (results != null && results.RowCount > 0) {
                dirty = false;
                TaskIdDirty = false;
                MetricTypeIdDirty = false;
                ValueDirty = false;
                _TaskId_ORIG = _TaskId;
                _MetricTypeId_ORIG = _MetricTypeId;
                _Value_ORIG = _Value;
            }
        }

        return results;
    }
    
    /// <summary>
    /// Throws when no Database was attached by a constructor or a select; the other parameterless
    /// overloads behave the same way.
    /// </summary>
    public InsertResults Insert() { 
        InsertResults results = null;
        
        if (mySQLObject != null) {
            results = Insert(mySQLObject);
        } else {
            throw new Exception("SQLObject is null");
        }
        
        return results;
    }
    #endregion Insert methods

    #region Update methods
    /// <summary>
    /// Sets only flagged columns. Example: a record read with TaskId 8 and MetricTypeId 1, then
    /// given Value = 0.5, yields "UPDATE TaskMetric SET Value = 0.5 WHERE TaskId = 8 AND
    /// MetricTypeId = 1".
    /// </summary>
    public string CreateUpdate() {
        string sqlText = "";
        
        if (dirty) {
            dirty = false;   // If no dirty columns found flag will be set to false below
            string separator = "";
            string sqlColumns = "";
            sqlText = "UPDATE TaskMetric SET ";

            if (TaskIdDirty) {
                dirty = true;
                sqlColumns = string.Format("{0}TaskId = {1}", separator, _TaskId);
                separator = ",";
                sqlText += sqlColumns;
            }

            if (MetricTypeIdDirty) {
                dirty = true;
                sqlColumns = string.Format("{0}MetricTypeId = {1}", separator, _MetricTypeId);
                separator = ",";
                sqlText += sqlColumns;
            }

            if (ValueDirty) {
                dirty = true;
                sqlColumns = string.Format(CultureInfo.InvariantCulture, "{0}Value = {1}", separator, _Value);
                separator = ",";
                sqlText += sqlColumns;
            }

            sqlText += " WHERE ";
            // Once a key is edited, for example TaskId read as 8 and set to 9, the statement sets
            // 9 WHERE TaskId = 8, moving the stored row.
            sqlText += string.Format("TaskId = {0}", _TaskId_ORIG != Constants.UNDEFINEDINT ? _TaskId_ORIG : _TaskId);
            sqlText += " AND ";
            sqlText += string.Format("MetricTypeId = {0}", _MetricTypeId_ORIG != Constants.UNDEFINEDINT ? _MetricTypeId_ORIG : _MetricTypeId);

            if (!dirty)
                sqlText = "";   // No dirty columns found so no update needed
        }
        
        return sqlText;
    }
    
    public bool Update(Database database) {
        // Starts true, so having nothing to write counts as success without a database call.
        bool result = true;
        string sqlText = CreateUpdate();
        
        if (sqlText.Length > 0) {
            // At least one affected row counts as success; otherwise flags and baselines remain as
            // they were.
            result = database.ExecuteUpdate(sqlText) > 0;

            if (result)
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
        
        return result;
    }

    public bool Update() { 
        bool result = false;
        
        if (mySQLObject != null) {
            result = Update(mySQLObject);
        } else {
            throw new Exception("SQLObject is null");
        }
        
        return result;
    }

    /// <summary>
    /// Picks columns whose current value differs from its baseline, ignoring the flags. It appends
    /// where after a space, so where must include the WHERE keyword. Neither the flags nor the
    /// baselines change, and true is returned with no call when nothing differs.
    /// </summary>
    public bool Update(Database database, string where) {
        bool result = true;
        string separator = "";
        string sqlColumns = "";
        string sqlText = "UPDATE TaskMetric SET ";

        if (_TaskId != _TaskId_ORIG) {
            sqlColumns = string.Format("{0}TaskId = {1}", separator, _TaskId);
            separator = ",";
            sqlText += sqlColumns;
        }

        if (_MetricTypeId != _MetricTypeId_ORIG) {
            sqlColumns = string.Format("{0}MetricTypeId = {1}", separator, _MetricTypeId);
            separator = ",";
            sqlText += sqlColumns;
        }

        if (_Value != _Value_ORIG) {
            sqlColumns = string.Format(CultureInfo.InvariantCulture, "{0}Value = {1}", separator, _Value);
            separator = ",";
            sqlText += sqlColumns;
        }

        sqlText += " ";
        sqlText += where;

        if (separator.Length > 0) {
            result = database.ExecuteUpdate(sqlText) > 0;
        }
        
        return result;
    }    
    #endregion Update methods

    #region InsertOrUpdate methods
    public InsertResults InsertOrUpdate(Database database) {
        InsertResults results = null;
        bool insertRequired = true;
        // The existence check uses the current keys, while Update locates the row by the baseline
        // keys; after a key edit the two can point at different rows.
        string sqlText = string.Format("SELECT COUNT(*) FROM TaskMetric ");
        sqlText += " WHERE ";
        sqlText += string.Format(string.Format("TaskId = {0} ", TaskId));
        sqlText += " AND ";
        sqlText += string.Format(string.Format("MetricTypeId = {0} ", MetricTypeId));

        DataTable dataTableObject = database.ExecuteSelect(sqlText);
        if (dataTableObject.Rows.Count > 0) {
            // If no row comes back, insertRequired stays true.
            insertRequired = (Convert.ToInt32(dataTableObject.Rows[0][0]) == 0);
        }
        
        if (insertRequired) {
            // Insert returns null when nothing is flagged, and that null is returned from here
            // too.
            results = Insert(database);
            results?.IdentityValid();
            
            if (results != null && results.RowCount > 0) {
                dirty = false;
            }
        } else if (Update(database)) {
            results = new InsertResults(1);
            dirty = false;
        } else {
            results = new InsertResults(0);
        }

        return results;
    }

    public InsertResults InsertOrUpdate() {
        InsertResults results = null;
        
        if (mySQLObject != null) {
            results = InsertOrUpdate(mySQLObject);
        } else {
            throw new Exception("SQLObject is null");
        }
        
        return results;
    }    
    #endregion InsertOrUpdate methods

    #region Delete methods
    /// <summary>
    /// Locates the row by the baseline keys, using the current keys while a baseline is undefined;
    /// the text is never empty, so Delete always executes it.
    /// </summary>
    public string CreateDelete() {
        string sqlText = "DELETE FROM TaskMetric ";
        string sqlColumns = "";

        sqlText += " WHERE ";
        sqlColumns = string.Format("TaskId = {0}", _TaskId_ORIG != Constants.UNDEFINEDINT ? _TaskId_ORIG : _TaskId);
        sqlText += sqlColumns;
        sqlText += " AND ";
        sqlColumns = string.Format("MetricTypeId = {0}", _MetricTypeId_ORIG != Constants.UNDEFINEDINT ? _MetricTypeId_ORIG : _MetricTypeId);
        sqlText += sqlColumns;

        return sqlText;
    }

    public bool Delete(Database database) {
        bool result = true;
        string sqlText = CreateDelete();
        
        if (sqlText.Length > 0) {
            // True only when at least one row was removed; fields and flags on the object stay
            // untouched.
            result = database.ExecuteDelete(sqlText) > 0;
        }

        return result;
    }

    public bool Delete() {
        bool result = false;

        if (mySQLObject != null) {
            result = Delete(mySQLObject);
        } else {
            throw new Exception("SQLObject is null");
        }

        return result;
    }

    public static bool Delete(Database database, string where) {
        bool result = true;
        // WHERE is already in the text, unlike Update with a where string, so where must be a bare
        // condition such as "MetricTypeId = 2", which removes every row with that metric type.
        string sqlText = string.Format("DELETE FROM TaskMetric WHERE {0}", where);

        if (sqlText.Length > 0) {
            result = database.ExecuteDelete(sqlText) > 0;
        }
        
        return result;
    }

    /// <summary>
    /// Requires an attached Database and passes where unchanged to the static overload.
    /// </summary>
    public bool Delete(string where) {
        bool result = false;

        if (mySQLObject != null) {
            result = Delete(mySQLObject, where);
        } else {
            throw new Exception("SQLObject is null");
        }

        return result;
    }    
    #endregion Delete methods

    
}

}
