/*
 * Holds one PartLifeState table row, an integer id and a name, and generates the SQL text to
 * select, insert, update and delete it through CommonLibrary's Database. The DataRow constructors
 * pick source columns with ResolveColumns and GetAlias, and the Select methods bind each record to
 * the Database they used, so the parameterless overloads can save or delete it. Property setters
 * raise a record-level dirty flag and a per-column flag. CreateInsert and CreateUpdate write only
 * flagged columns, and Insert and Update clear those flags after a reported change. Original
 * values kept in the _ORIG fields tell CreateUpdate which row to target and let Update(database,
 * where) detect changes.
 */
using System.Data;
using CommonLibrary;

namespace SYTENEX.REF.Models;

public class PartLifeState
{
    /// <summary>
    /// Undefined defaults mark a value never loaded or set; CreateUpdate targets the current id
    /// while the _ORIG id still holds UNDEFINEDINT.
    /// </summary>
    private int _PartLifeStateId = Constants.UNDEFINEDINT;
    private int _PartLifeStateId_ORIG = Constants.UNDEFINEDINT;
    /// <summary>
    /// Record-level change flag; CreateUpdate returns an empty string while it is false.
    /// </summary>
    private bool dirty;
    private bool markForDelete;
    /// <summary>
    /// Database used by the parameterless Insert, Update, InsertOrUpdate and Delete overloads,
    /// which throw when it is null; the constructors and Select methods set it.
    /// </summary>
    private CommonLibrary.Database.Database mySQLObject;
    /// <summary>
    /// Per-column flags choose which columns CreateInsert and CreateUpdate write; only ResetRecord
    /// and a successful Insert or Update clear them.
    /// </summary>
    private bool PartLifeStateIdDirty;
    private string _PartLifeStateName = Constants.UNDEFINEDSTRING;
    private string _PartLifeStateName_ORIG = Constants.UNDEFINEDSTRING;
    private bool PartLifeStateNameDirty;
    /// <summary>
    /// Length limit for names; the setter passes the literal 50 to StringExtention.Left, matching
    /// this value.
    /// </summary>
    public static readonly int PartLifeStateNameMaxLength = 50;

    public PartLifeState()
    {
    }

    public PartLifeState(CommonLibrary.Database.Database database)
    {
        mySQLObject = database;
    }

    /// <summary>
    /// Copies the source's current values as both current and original, so the copy starts with no
    /// flags set and shares the source's Database.
    /// </summary>
    public PartLifeState(PartLifeState source)
    {
        _PartLifeStateId = source.PartLifeStateId;
        _PartLifeStateId_ORIG = _PartLifeStateId;

        _PartLifeStateName = source.PartLifeStateName;
        _PartLifeStateName_ORIG = _PartLifeStateName;

        mySQLObject = source.mySQLObject;
    }

    /// <summary>
    /// Loads the columns ResolveColumns picks. A name absent from the table makes the Columns
    /// indexer return null and leaves the field at its default. The originals take the loaded
    /// values, so the record starts with no changes. Field&lt;int&gt; throws on a DBNull id, while
    /// Field&lt;string&gt; yields null for a DBNull name.
    /// </summary>
    public PartLifeState(System.Data.DataRow sourceRow,
                  params Tuple<string, string>[] aliases)
    {
        string colName = "";
        Dictionary<string, string> resolvedNames = ResolveColumns(sourceRow, aliases);

        if (resolvedNames != null)
        {
            resolvedNames.TryGetValue("PartLifeStateId", out colName);
            if (sourceRow.Table.Columns[colName] != null)
                _PartLifeStateId = (int)sourceRow.Field<int>(colName);

            _PartLifeStateId_ORIG = _PartLifeStateId;
            resolvedNames.TryGetValue("PartLifeStateName", out colName);
            if (sourceRow.Table.Columns[colName] != null)
                _PartLifeStateName = (string)sourceRow.Field<string>(colName);

            _PartLifeStateName_ORIG = _PartLifeStateName;
        }
    }

    /// <summary>
    /// Same loading as the DataRow constructor, plus binding the record to database.
    /// </summary>
    public PartLifeState(CommonLibrary.Database.Database database, System.Data.DataRow sourceRow,
                  params Tuple<string, string>[] aliases)
    {
        string colName = "";
        Dictionary<string, string> resolvedNames = ResolveColumns(sourceRow, aliases);

        if (resolvedNames != null)
        {
            this.mySQLObject = database;

            resolvedNames.TryGetValue("PartLifeStateId", out colName);
            if (sourceRow.Table.Columns[colName] != null)
                _PartLifeStateId = (int)sourceRow.Field<int>(colName);

            _PartLifeStateId_ORIG = _PartLifeStateId;
            resolvedNames.TryGetValue("PartLifeStateName", out colName);
            if (sourceRow.Table.Columns[colName] != null)
                _PartLifeStateName = (string)sourceRow.Field<string>(colName);

            _PartLifeStateName_ORIG = _PartLifeStateName;
        }
    }

    private bool Dirty => dirty;

    private bool MarkForDelete
    {
        get => markForDelete;
        set => markForDelete = value;
    }

    /// <summary>
    /// Setting the id flags it for writing, while CreateUpdate still locates the row through
    /// _PartLifeStateId_ORIG, so the old key can be replaced.
    /// </summary>
    public int PartLifeStateId
    {
        get => _PartLifeStateId;
        set
        {
            _PartLifeStateId = value;
            dirty = true;
            PartLifeStateIdDirty = true;
        }
    }

    public string PartLifeStateName
    {
        get => _PartLifeStateName;
        set
        {
            // Stores whatever StringExtention.Left returns for the value and 50, and flags the
            // column for the next insert or update.
            _PartLifeStateName = StringExtention.Left(value, 50);
            dirty = true;
            PartLifeStateNameDirty = true;
        }
    }

    /// <summary>
    /// Model columns in the order ResolveColumns must find them consecutively in a wider result
    /// set.
    /// </summary>
    private string[] ColumnNames = new string[]
    {
            "PartLifeStateId",
            "PartLifeStateName"
    };

    /// <summary>
    /// Drops unsaved edits by restoring the _ORIG values and clearing every flag.
    /// </summary>
    public void ResetRecord()
    {
        _PartLifeStateId = _PartLifeStateId_ORIG;
        PartLifeStateIdDirty = false;

        _PartLifeStateName = _PartLifeStateName_ORIG;
        PartLifeStateNameDirty = false;

        dirty = false;
        MarkForDelete = false;
    }

    /// <summary>
    /// Only when the table has more columns than the model does it search for a run of consecutive
    /// columns whose names start with each model name, aliased through GetAlias, in order. Any
    /// mismatch clears the partial map, restarts at the first model name and moves to the next
    /// table column. Without a complete run, each model name maps to its alias or to itself, so the
    /// result is never null or empty.
    /// </summary>
    public Dictionary<string, string> ResolveColumns(System.Data.DataRow sourceRow, Tuple<string, string>[] aliases)
    {
        string orgColName = "";
        // columnNames                  // Ordered columns( database ) to be loaded
        // sourceRow.Table.Columns      // Ordered columns being loaded
        Dictionary<string, string> modelMap = new Dictionary<string, string>();
        // validate match column count to that of incomming data row
        if (sourceRow.Table.Columns.Count > ColumnNames.Length)
        {
            int sourceColCnt = sourceRow.Table.Columns.Count;
            int colIndex = 0;
            int colSourceIndex = 0;
            // Example with columns PartLifeStateId, PartLifeStateId2, PartLifeStateName2: the
            // first matches, then PartLifeStateId2 fails against the name and the search moves on.
            // PartLifeStateName2 fails against the id and the table ends, so the plain names are
            // used. With X, PartLifeStateId1, PartLifeStateName1, the run starting at the second
            // column is found.
            while (colIndex < sourceColCnt && colSourceIndex < ColumnNames.Length)
            {
                orgColName = GetAlias(aliases, ColumnNames[colSourceIndex]);
                if (sourceRow.Table.Columns[colIndex].ColumnName.StartsWith(orgColName))
                {
                    modelMap.Add(ColumnNames[colSourceIndex], sourceRow.Table.Columns[colIndex].ColumnName);
                    colIndex++;
                    colSourceIndex++;
                }
                else
                {
                    colIndex++;
                    colSourceIndex = 0;
                    modelMap.Clear();
                }
            }
            // A run still incomplete when the columns run out counts as no match.
            if (colSourceIndex != ColumnNames.Length)
                modelMap.Clear();
        }
        // if few columns were matched or normal call, 
        // populate the modelMap with resolved column names.
        if (modelMap.Count == 0)
        {
            foreach (string colName in ColumnNames)
                modelMap.Add(colName, GetAlias(aliases, colName));
        }
        return modelMap;
    }

    /// <summary>
    /// Returns the Item2 of the first alias whose Item1 equals the name exactly, or the name itself
    /// when aliases is null or nothing matches.
    /// </summary>
    public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
    {
        if (aliases != null)
        {
            var alias = Array.Find(aliases, x => x.Item1 == columnName);
            columnName = alias != null ? alias.Item2 : columnName;
        }
        return columnName;
    }

    /// <summary>
    /// Returns a record bound to database for the first row with the given id, or null when none
    /// exists.
    /// </summary>
    public static PartLifeState SelectOne(CommonLibrary.Database.Database database,
                  int PartLifeStateId)
    {
        PartLifeState record = null;

        // Build a where clause out of the currid id row that was passed in
        string where = "SELECT * FROM PartLifeState WHERE ";
        where += string.Format("PartLifeStateId = {0}", PartLifeStateId);

        System.Data.DataTable results = database.ExecuteSelect(where);
        // if only one row is returned then lets create our passed 
        // in data with this data
        if (results.Rows.Count > 0)
        {
            record = new PartLifeState(results.Rows[0]);
            record.mySQLObject = database;
        }
        return record;
    }

    /// <summary>
    /// Returns the row with the largest id, or null for an empty table.
    /// </summary>
    public static PartLifeState SelectMax(CommonLibrary.Database.Database database)
    {
        PartLifeState record = null;
        string where = "SELECT * FROM PartLifeState WHERE PartLifeStateId = (SELECT MAX(PartLifeStateId) FROM PartLifeState) ";
        System.Data.DataTable results = database.ExecuteSelect(where);
        // if only one row is returned then lets create our passed 
        // in data with this data
        if (results.Rows.Count > 0)
        {
            record = new PartLifeState(results.Rows[0]);
            record.mySQLObject = database;
        }
        return record;
    }

    /// <summary>
    /// where and orderBy are raw SQL fragments given without their keywords, and they must not be
    /// null; a rowCount above zero adds TOP. For example, where "PartLifeStateId &gt; 3" and
    /// rowCount 5 give SELECT TOP 5 * FROM PartLifeState WHERE PartLifeStateId &gt; 3.
    /// </summary>
    public static List<PartLifeState> SelectMany(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
    {
        List<PartLifeState> recordList = new List<PartLifeState>();

        if (rowCount > 0)
            if (where.Length > 0)
                where = String.Format("SELECT TOP {0} * FROM PartLifeState WHERE {1}", rowCount, where);
            else
                where = String.Format("SELECT TOP {0} * FROM PartLifeState", rowCount);
        else if (where.Length > 0)
            where = String.Format("SELECT * FROM PartLifeState WHERE {0}", where);
        else
            where = String.Format("SELECT * FROM PartLifeState");

        if (orderBy.Length > 0)
            where += String.Format(" ORDER BY {0}", orderBy);

        // Get the results of the query
        System.Data.DataTable results = database.ExecuteSelect(where);
        // populate the datalist
        foreach (System.Data.DataRow row in results.Rows)
        {
            // Each record is bound to the same database for later saves and deletes.
            PartLifeState record = new PartLifeState(row);
            record.mySQLObject = database;
            recordList.Add(record);
        }
        return recordList;
    }

    /// <summary>
    /// ToDictionary throws ArgumentException when two rows share an id.
    /// </summary>
    public static Dictionary<int, PartLifeState> SelectManyDictionary(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
    {
        List<PartLifeState> recordList = SelectMany(database, where, orderBy, rowCount);
        return recordList.ToDictionary(z => z.PartLifeStateId, z => z);
    }

    /// <summary>
    /// Writes only flagged columns, quoting the name and doubling any single quote inside it, so a
    /// name of Pilot's run alone gives INSERT INTO PartLifeState(PartLifeStateName) VALUES
    /// ('Pilot''s run'). The statement is returned even with no flag set, so Insert always sends
    /// one.
    /// </summary>
    public string CreateInsert()
    {
        string sql = "INSERT INTO PartLifeState";
        string fieldList = "(";
        string valueList = " VALUES (";
        string comma = "";

        if (this.PartLifeStateIdDirty)
        {
            fieldList += String.Format("{0}PartLifeStateId", comma);
            valueList += String.Format("{0}{1}", comma, this._PartLifeStateId);
            comma = ",";
        }

        if (this.PartLifeStateNameDirty)
        {
            fieldList += String.Format("{0}PartLifeStateName", comma);
            string _valuePartLifeStateName = PartLifeStateName.Replace("'", "''");
            valueList += String.Format("{0}'{1}'", comma, _valuePartLifeStateName);
            comma = ",";
        }

        sql += fieldList + ")";
        sql += valueList + ")";
        return sql;
    }

    /// <summary>
    /// After a reported insert the flags clear, but the _ORIG fields keep their previous values.
    /// </summary>
    public CommonLibrary.Database.InsertResults Insert(CommonLibrary.Database.Database database)
    {
        CommonLibrary.Database.InsertResults results = null;
        string sql = CreateInsert();
        if (sql.Length > 0)
        {
            results = database.ExecuteInsert(sql);
            if (results != null)
                if (results.RowCount > 0)
                {
                    dirty = false;
                    this.PartLifeStateIdDirty = false;
                    this.PartLifeStateNameDirty = false;
                }
        }
        return results;
    }

    /// <summary>
    /// Uses the bound Database and throws when there is none.
    /// </summary>
    public CommonLibrary.Database.InsertResults Insert()
    {
        CommonLibrary.Database.InsertResults myResults = null;
        if (mySQLObject != null)
        {
            myResults = Insert(mySQLObject);
        }
        else
        {
            throw new Exception("SQLObject is null");
        }
        return myResults;
    }

    /// <summary>
    /// Returns an empty string when dirty is false. dirty is cleared first and set again by each
    /// flagged column, so it stays true only when a SET clause was written. The WHERE uses the
    /// original id, falling back to the current one for a record never loaded, so a record loaded
    /// with id 5 and set to 7 gives UPDATE PartLifeState SET PartLifeStateId = 7 WHERE
    /// PartLifeStateId = 5.
    /// </summary>
    public string CreateUpdate()
    {
        string sql = "";
        if (dirty)
        {
            dirty = false;
            string comma = "";
            string fieldList = "";
            sql = "UPDATE PartLifeState SET ";

            if (this.PartLifeStateIdDirty)
            {
                dirty = true; // Since field is dirty flag record as such.
                fieldList = String.Format("{0}PartLifeStateId = {1}", comma, _PartLifeStateId);
                comma = ",";
                sql += fieldList;
            }

            if (this.PartLifeStateNameDirty)
            {
                dirty = true; // Since field is dirty flag record as such.
                // A name still holding UNDEFINEDSTRING is written as NULL rather than as the
                // placeholder text.
                if (_PartLifeStateName == Constants.UNDEFINEDSTRING)
                {
                    fieldList = String.Format("{0}PartLifeStateName = NULL", comma, _PartLifeStateName);
                }
                else
                {
                    string _valuePartLifeStateName = PartLifeStateName.Replace("'", "''");
                    fieldList = String.Format("{0}PartLifeStateName = '{1}'", comma, _valuePartLifeStateName);
                }
                comma = ",";
                sql += fieldList;
            }

            sql += " WHERE ";
            // Set the key field so we can update the correct row
            fieldList = String.Format("PartLifeStateId = {0}", _PartLifeStateId_ORIG != Constants.UNDEFINEDINT ? _PartLifeStateId_ORIG : this._PartLifeStateId);
            sql += fieldList;
        }
        if (!dirty)
        {
            sql = "";
        }
        return sql;
    }

    /// <summary>
    /// Returns true without a call when there is nothing to write. On a positive row count the
    /// current id becomes the original id and all flags clear, while the name's original is left as
    /// it was. On failure the flags stay set.
    /// </summary>
    public bool Update(CommonLibrary.Database.Database database)
    {
        bool _success = true;
        string sql = CreateUpdate();
        if (sql.Length > 0)
        {
            _success = database.ExecuteUpdate(sql) > 0;
            if (_success)
            {
                _PartLifeStateId_ORIG = _PartLifeStateId;
                dirty = false;
                this.PartLifeStateIdDirty = false;
                this.PartLifeStateNameDirty = false;
            }
        }
        return _success;
    }

    public bool Update()
    {
        bool _success = false;
        if (mySQLObject != null)
        {
            _success = Update(mySQLObject);
        }
        else
        {
            throw new Exception("SQLObject is null");
        }
        return _success;
    }

    /// <summary>
    /// Writes each column whose value differs from its original, ignoring the flags, and appends
    /// where verbatim after a space, so it must include the WHERE keyword. It returns true with no
    /// call when nothing differs and changes no flags or originals.
    /// </summary>
    public bool Update(CommonLibrary.Database.Database database, string where)
    {
        bool _success = true;
        string comma = "";
        string fieldList = "";
        string sql = "UPDATE PartLifeState SET ";

        if (this._PartLifeStateId != _PartLifeStateId_ORIG)
        {
            fieldList = String.Format("{0}PartLifeStateId = {1}", comma, this._PartLifeStateId);
            comma = ",";
            sql += fieldList;
        }

        if (this._PartLifeStateName != _PartLifeStateName_ORIG)
        {
            string _valuePartLifeStateName = PartLifeStateName.Replace("'", "''");
            fieldList = String.Format("{0}PartLifeStateName = '{1}'", comma, _valuePartLifeStateName);
            comma = ",";
            sql += fieldList;
        }
        sql += " ";
        sql += where;

        if (comma.Length > 0)
        {
            _success = database.ExecuteUpdate(sql) > 0;
        }
        return _success;
    }

    /// <summary>
    /// Counts rows holding the current id and inserts when the count is zero or no row comes back;
    /// otherwise it updates. A valid identity from the insert becomes both the id and its original.
    /// The update path returns a new InsertResults built with 1 after success and 0 after failure.
    /// </summary>
    public CommonLibrary.Database.InsertResults InsertOrUpdate(CommonLibrary.Database.Database database)
    {
        CommonLibrary.Database.InsertResults results = null;
        bool _insert = true;
        string select = String.Format("SELECT COUNT(*) FROM PartLifeState ");
        select += " WHERE ";
        select += String.Format($"PartLifeStateId = {this.PartLifeStateId} ");

        System.Data.DataTable results1 =
         database.ExecuteSelect(select);
        if (results1.Rows.Count > 0)
        {
            _insert = (int)Convert.ToInt32(results1.Rows[0][0]) == 0;
        }

        if (_insert)
        {
            // Insert the record
            results = this.Insert(database);
            if (results.IdentityValid())
            {
                _PartLifeStateId = results.Identity32.Value;
                _PartLifeStateId_ORIG = _PartLifeStateId;
            }
            if (results != null)
            {
                if (results.RowCount > 0)
                {
                    dirty = false;
                }
            }
        }
        else
        {
            // Update the record
            if (this.Update(database))
            {
                results = new CommonLibrary.Database.InsertResults(1, null, false);
                dirty = false;
            }
            else
                results = new CommonLibrary.Database.InsertResults(0, null, false);
        }
        return results;
    }

    public CommonLibrary.Database.InsertResults InsertOrUpdate()
    {
        CommonLibrary.Database.InsertResults myResults = null;
        if (mySQLObject != null)
        {
            myResults = InsertOrUpdate(mySQLObject);
        }
        else
        {
            throw new Exception("SQLObject is null");
        }
        return myResults;
    }

    /// <summary>
    /// Keys the delete on the current id rather than the _ORIG id, so it targets whatever id the
    /// record holds now.
    /// </summary>
    public string CreateDelete()
    {
        // Create Delete Statement based on primary key(s)
        string sql = "DELETE FROM PartLifeState ";
        string field = "";
        sql += " WHERE ";
        field = String.Format("PartLifeStateId = {0}", this._PartLifeStateId);
        sql += field;

        return sql;
    }

    /// <summary>
    /// CreateDelete never returns an empty string, so the delete always runs; true means at least
    /// one row was removed.
    /// </summary>
    public bool Delete(CommonLibrary.Database.Database database)
    {
        bool _success = true;
        string sql = CreateDelete();

        if (sql.Length > 0)
        {
            _success = database.ExecuteDelete(sql) > 0;
        }

        return _success;
    }

    public bool Delete()
    {
        bool _success = false;
        if (mySQLObject != null)
        {
            _success = this.Delete(mySQLObject);
        }
        else
        {
            throw new Exception("SQLObject is null");
        }
        return _success;
    }

    /// <summary>
    /// where is placed verbatim after WHERE and must be a complete condition; true means any row
    /// was deleted.
    /// </summary>
    public static bool Delete(CommonLibrary.Database.Database database, string where)
    {
        bool _success = true;
        string sql = String.Format("DELETE FROM PartLifeState WHERE {0}", where);
        if (sql.Length > 0)
        {
            _success = database.ExecuteDelete(sql) > 0;
        }
        return _success;
    }

    /// <summary>
    /// Runs the static where-based delete on the bound Database; the record's id is not used.
    /// </summary>
    public bool Delete(string where)
    {
        bool _success = false;
        if (mySQLObject != null)
        {
            _success = PartLifeState.Delete(mySQLObject, where);
        }
        else
        {
            throw new Exception("SQLObject is null");
        }
        return _success;
    }
}
