/*
 * Holds one ComponentType row as an object that keeps both its current values and its last loaded
 * or saved values, and builds the SQL text to select, insert, update and delete such rows. Select
 * methods run a query and hand each DataRow to a constructor, which locates the six columns
 * through ResolveColumns and GetAlias and records every value twice. Setters raise the shared
 * dirty flag and a per-column flag. CreateInsert and CreateUpdate turn those flags into column
 * lists, and successful saves clear them and refresh the snapshot. Overloads without a Database
 * argument use mySQLObject and throw when it is null.
 */
namespace SYTENEX.REF.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using CommonLibrary;
using CommonLibrary.Database;
using System.Data;

public class ComponentType
{
    /// <summary>
    /// Same limit as the Left(50) call in the ComponentTypeName setter.
    /// </summary>
    public static readonly int ComponentTypeNameMaxLength = 50;

    /// <summary>
    /// Order matters: ResolveColumns searches the row for columns in exactly this sequence.
    /// </summary>
    private string[] ColumnNames = { "ComponentTypeId",  "RootTypeId",  "ComponentTypeName",  "IsRepair",  "IsTracked",  "SortOrder" };

    /// <summary>
    /// Each _ORIG field holds the value last loaded or saved. ResetRecord restores from it,
    /// Update(database, where) diffs against it, and the original id picks the row in UPDATE and
    /// DELETE statements.
    /// </summary>
    private int _ComponentTypeId = Constants.UNDEFINEDINT;
    private int _ComponentTypeId_ORIG = Constants.UNDEFINEDINT;
    private int _RootTypeId = Constants.UNDEFINEDINT;
    private int _RootTypeId_ORIG = Constants.UNDEFINEDINT;
    private string _ComponentTypeName = Constants.UNDEFINEDSTRING;
    private string _ComponentTypeName_ORIG = Constants.UNDEFINEDSTRING;

    /// <summary>
    /// Raised by every setter together with that column's own flag. CreateUpdate returns an empty
    /// string while it is false.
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

    /// <summary>
    /// Stays null for records built by the parameterless or DataRow-only constructors until a
    /// Select method assigns it. The no-argument Insert, Update, InsertOrUpdate and Delete throw
    /// while it is null.
    /// </summary>
    private Database? mySQLObject = null;

    public int ComponentTypeId
    {
        get { return _ComponentTypeId; }
        set { 
                this._ComponentTypeId = value;
                dirty = true;
                ComponentTypeIdDirty = true;
        }
    }

    public int RootTypeId
    {
        get { return _RootTypeId; }
        set { 
                this._RootTypeId = value;
                dirty = true;
                RootTypeIdDirty = true;
        }
    }

    public string ComponentTypeName
    {
        get { return _ComponentTypeName; }
        set { 
                // Stores the value after Left(50) and flags the column even if the value did not
                // change.
                this._ComponentTypeName = value.Left(50);
                dirty = true;
                ComponentTypeNameDirty = true;
        }
    }

    /// <summary>
    /// Per-column flags that decide which columns CreateInsert and CreateUpdate write. Insert,
    /// Update and ResetRecord clear them all.
    /// </summary>
    private bool ComponentTypeIdDirty = false;
    private bool RootTypeIdDirty = false;
    private bool ComponentTypeNameDirty = false;

    private bool _IsRepair = false;
    private bool _IsRepair_ORIG = false;

    public bool IsRepair
    {
        get { return _IsRepair; }
        set
        {
            this._IsRepair = value;
            dirty = true;
            IsRepairDirty = true;
        }
    }

    private bool IsRepairDirty = false;

    private bool _IsTracked = false;
    private bool _IsTracked_ORIG = false;

    public bool IsTracked
    {
        get { return _IsTracked; }
        set
        {
            this._IsTracked = value;
            dirty = true;
            IsTrackedDirty = true;
        }
    }

    private bool IsTrackedDirty = false;

    private int? _SortOrder = null;
    private int? _SortOrder_ORIG = null;

    public int? SortOrder
    {
        get { return _SortOrder; }
        set
        {
            this._SortOrder = value;
            dirty = true;
            SortOrderDirty = true;
        }
    }

    private bool SortOrderDirty = false;

    /// <summary>
    /// Rolls every value back to its snapshot and clears each change flag and the delete mark, so
    /// nothing is pending afterwards.
    /// </summary>
    public void ResetRecord()
    {
        _ComponentTypeId = this._ComponentTypeId_ORIG;
        ComponentTypeIdDirty = false;
        _RootTypeId = this._RootTypeId_ORIG;
        RootTypeIdDirty = false;
        _ComponentTypeName = this._ComponentTypeName_ORIG;
        ComponentTypeNameDirty = false;
        _IsRepair = this._IsRepair_ORIG;
        IsRepairDirty = false;
        _IsTracked = this._IsTracked_ORIG;
        IsTrackedDirty = false;
        _SortOrder = this._SortOrder_ORIG;
        SortOrderDirty = false;
        dirty = false;
        MarkForDelete = false;
    }

    /// <summary>
    /// Maps each expected name to the row column holding it. For rows wider than six columns, it
    /// scans for six consecutive columns whose names begin, in order, with each expected name or
    /// alias. Because this is a prefix test, a column named ComponentTypeId2 counts as
    /// ComponentTypeId. Narrow rows, or rows with no complete run, fall back to alias-or-name for
    /// every key, so all six keys are always present.
    /// </summary>
    public Dictionary<string, string> ResolveColumns(System.Data.DataRow sourceRow, Tuple<string, string>[]? aliases)
    {
        var columnName = "";
        var columns = new Dictionary<string, string>();
        if (sourceRow.Table.Columns.Count > ColumnNames.Length)
        {
            int i = 0;
            int count = sourceRow.Table.Columns.Count;
            int j = 0;
            int maxCount = ColumnNames.Length;
            // Example: columns ComponentTypeId, Name, ComponentTypeId, RootTypeId,
            // ComponentTypeName, IsRepair, IsTracked, SortOrder (8 > 6). i=0 matches and j becomes
            // 1. Name then fails against RootTypeId, so j resets while i stays 1. Name fails again
            // against ComponentTypeId, so i moves to 2. Columns 2 through 7 then match and j
            // reaches 6.
            while (i < count && j < maxCount)
            {
                columnName = GetAlias(aliases, ColumnNames[j]);
                if(sourceRow.Table.Columns[i].ColumnName.StartsWith(columnName))
                {
                    columns.Add(ColumnNames[j], sourceRow.Table.Columns[i].ColumnName);
                    i++;
                    j++;
                }
                else
                {
                    if (j == 0) i++;
                    j = 0;
                    columns.Clear();
                }
            }
            // A run cut short by the end of the columns is dropped so the fallback below fills the
            // map.
            if (j != this.ColumnNames.Length)
            {
                columns.Clear();
            }
        }

        if (columns.Count == 0)
        {
            foreach (var columnNeeded in ColumnNames)
            {
                columns.Add(columnNeeded, GetAlias(aliases, columnNeeded));
            }
        }
        return columns;
    }

    /// <summary>
    /// Returns Item2 of the first pair whose Item1 equals columnName exactly. With null aliases or
    /// no match, the name comes back unchanged. Example: [("RootTypeId", "rt")] turns RootTypeId
    /// into rt.
    /// </summary>
    public static string GetAlias(Tuple<string, string>[]? aliases, string columnName)
    {
        if (aliases != null)
        {
            var found = Array.Find(aliases, x => x.Item1 == columnName);
            columnName = found != null ? found.Item2 : columnName;
        }

        return columnName;
    }

    public ComponentType()
    {
    }

    public ComponentType(Database database)
    {
        mySQLObject = database;
    }

    /// <summary>
    /// The copy's snapshot equals its copied values and its flags start false, so pending edits in
    /// the source are treated as already saved. The database reference is shared, not duplicated.
    /// </summary>
    public ComponentType(ComponentType source)
    {
        _ComponentTypeId = source.ComponentTypeId;
        _ComponentTypeId_ORIG = _ComponentTypeId;
        _RootTypeId = source.RootTypeId;
        _RootTypeId_ORIG = _RootTypeId;
        _ComponentTypeName = source.ComponentTypeName;
        _ComponentTypeName_ORIG = _ComponentTypeName;
        _IsRepair = source.IsRepair;
        _IsRepair_ORIG = _IsRepair;
        _IsTracked = source.IsTracked;
        _IsTracked_ORIG = _IsTracked;
        _SortOrder = source.SortOrder;
        _SortOrder_ORIG = _SortOrder;

        mySQLObject = source.mySQLObject;
    }

    /// <summary>
    /// Reads each resolved column only if the row has it, since the name indexer gives null for a
    /// missing column, and otherwise keeps the default. Every value is mirrored into _ORIG so the
    /// loaded record starts clean. Field&lt;int&gt; and Field&lt;bool&gt; throw on DBNull,
    /// Field&lt;string&gt; gives null, and Field&lt;int?&gt; gives null for SortOrder. No database
    /// is stored here.
    /// </summary>
    public ComponentType(System.Data.DataRow sourceRow, params Tuple<string, string>[] aliases)
    {
        var columnName = "";

        var columns = ResolveColumns(sourceRow, aliases);
        if (columns != null)
        {
            columns.TryGetValue("ComponentTypeId", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
            {
                _ComponentTypeId = sourceRow.Field<int>(columnName); 
            }
            _ComponentTypeId_ORIG= _ComponentTypeId;
            columns.TryGetValue("RootTypeId", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
            {
                _RootTypeId = sourceRow.Field<int>(columnName); 
            }
            _RootTypeId_ORIG= _RootTypeId;
            columns.TryGetValue("ComponentTypeName", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
            {
                _ComponentTypeName = sourceRow.Field<string>(columnName); 
            }
            _ComponentTypeName_ORIG= _ComponentTypeName;
            columns.TryGetValue("IsRepair", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
            {
                _IsRepair = sourceRow.Field<bool>(columnName); 
            }
            _IsRepair_ORIG= _IsRepair;
            columns.TryGetValue("IsTracked", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
            {
                _IsTracked = sourceRow.Field<bool>(columnName); 
            }
            _IsTracked_ORIG= _IsTracked;
            columns.TryGetValue("SortOrder", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
            {
                _SortOrder = sourceRow.Field<int?>(columnName); 
            }
            _SortOrder_ORIG= _SortOrder;
        }
    }

    /// <summary>
    /// Same column loading as the constructor above, plus storing database for the parameterless
    /// overloads.
    /// </summary>
    public ComponentType(Database database, System.Data.DataRow sourceRow, params Tuple<string, string>[] aliases)
    {
        var columnName = "";

        var columns = ResolveColumns(sourceRow, aliases);
        if (columns != null)
        {
            mySQLObject = database;
            columns.TryGetValue("ComponentTypeId", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
            {
                _ComponentTypeId = sourceRow.Field<int>(columnName); 
            }
            _ComponentTypeId_ORIG= _ComponentTypeId;
            columns.TryGetValue("RootTypeId", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
            {
                _RootTypeId = sourceRow.Field<int>(columnName); 
            }
            _RootTypeId_ORIG= _RootTypeId;
            columns.TryGetValue("ComponentTypeName", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
            {
                _ComponentTypeName = sourceRow.Field<string>(columnName); 
            }
            _ComponentTypeName_ORIG= _ComponentTypeName;
            columns.TryGetValue("IsRepair", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
            {
                _IsRepair = sourceRow.Field<bool>(columnName); 
            }
            _IsRepair_ORIG= _IsRepair;
            columns.TryGetValue("IsTracked", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
            {
                _IsTracked = sourceRow.Field<bool>(columnName); 
            }
            _IsTracked_ORIG= _IsTracked;
            columns.TryGetValue("SortOrder", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
            {
                _SortOrder = sourceRow.Field<int?>(columnName); 
            }
            _SortOrder_ORIG= _SortOrder;
        }
    }

    /// <summary>
    /// Embeds the integer id in the WHERE clause and returns the first row found, bound to
    /// database, or null.
    /// </summary>
    public static ComponentType? SelectOne(Database database, int ComponentTypeId)
    {
        ComponentType? newObject = null;
        string sql = "SELECT * FROM ComponentType WHERE ";
        sql += $"ComponentTypeId = {ComponentTypeId}";
        System.Data.DataTable dataTable = database.ExecuteSelect(sql);
        if (dataTable.Rows.Count > 0)
        {
            newObject = new(dataTable.Rows[0]);
            newObject.mySQLObject = database;
        }
        return newObject;
    }

    /// <summary>
    /// Picks the row whose id equals the table's maximum. Returns null if the table is empty.
    /// </summary>
    public static ComponentType? SelectMax(Database database)
    {
        ComponentType? newObject = null;
        string sql = "SELECT * FROM ComponentType WHERE ComponentTypeId = (SELECT MAX(ComponentTypeId) FROM ComponentType) ";
        System.Data.DataTable dataTable = database.ExecuteSelect(sql);
        if (dataTable.Rows.Count > 0)
        {
            newObject = new(dataTable.Rows[0]);
            newObject.mySQLObject = database;
        }
        return newObject;
    }

    /// <summary>
    /// where and orderBy are spliced in verbatim, without their keywords, and must not be null.
    /// rowCount 0 or below means no TOP. Example: (db, "RootTypeId = 4", "", 5) gives SELECT TOP 5
    /// * FROM ComponentType WHERE RootTypeId = 4.
    /// </summary>
    public static List<ComponentType> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
    {
        List<ComponentType> objects = new();
        string sql = "";

        if (rowCount > 0)
        {
            if (where.Length > 0)
            {
                sql = $"SELECT TOP {rowCount} * FROM ComponentType WHERE {where}";
            }
            else
            {
                sql = $"SELECT TOP {rowCount} * FROM ComponentType";
            }
        }
        else 
        {
            if (where.Length > 0)
            {
                sql = $"SELECT * FROM ComponentType WHERE {where}";
            }
            else
            {
                sql = $"SELECT * FROM ComponentType";
            }
        }
        if (orderBy.Length > 0)
        {
            sql += $" ORDER BY {orderBy}";
        }
        System.Data.DataTable dataTable = database.ExecuteSelect(sql);
        foreach(System.Data.DataRow row in dataTable.Rows)
        {
            var newObject = new ComponentType(row);
            newObject.mySQLObject = database;
            objects.Add(newObject);
        }
        return objects;
    }

    /// <summary>
    /// Builds a map by id. Duplicate ids among the returned records make ToDictionary throw.
    /// </summary>
    public static Dictionary<int, ComponentType> SelectManyDictionary(Database database, string where = "", string orderBy = "", int rowCount = 0)
    {
        List<ComponentType> objects = SelectMany(database, where, orderBy, rowCount);
        return objects.ToDictionary(z => z.ComponentTypeId, z => z);
    }

    /// <summary>
    /// Writes only flagged columns, each column and value prefixed by separator, which is empty
    /// before the first. The statement is always assembled, but an empty separator at the end means
    /// nothing was flagged, so an empty string is returned. Example: only SortOrder set to null
    /// gives INSERT INTO ComponentType(SortOrder) VALUES (null).
    /// </summary>
    public string CreateInsert()
    {
        string insertStatement = "INSERT INTO ComponentType";
        string columns = "(";
        string values = " VALUES (";
        string separator = "";

        if (this.ComponentTypeIdDirty)
        {
            columns += $"{separator}ComponentTypeId";
            values += $"{separator}{_ComponentTypeId}";
            separator = ",";
        }

        if (this.RootTypeIdDirty)
        {
            columns += $"{separator}RootTypeId";
            values += $"{separator}{_RootTypeId}";
            separator = ",";
        }

        if (this.ComponentTypeNameDirty)
        {
            columns += $"{separator}ComponentTypeName";
            string escapedString = ComponentTypeName;
            // Quotes are doubled to keep the name a single literal; a null name becomes the SQL
            // null keyword.
            escapedString = escapedString?.Replace("'", "''");
            values += escapedString == null ? $"{separator}null" : $"{separator}'{escapedString}'";
            separator = ",";
        }

        if (this.IsRepairDirty)
        {
            columns += $"{separator}IsRepair";
            values += $"{separator}{(_IsRepair == true ? 1 : 0)}";
            separator = ",";
        }

        if (this.IsTrackedDirty)
        {
            columns += $"{separator}IsTracked";
            values += $"{separator}{(_IsTracked == true ? 1 : 0)}";
            separator = ",";
        }

        if (this.SortOrderDirty)
        {
            columns += $"{separator}SortOrder";
            if (!_SortOrder.HasValue)
            {
                values += $"{separator}null";
            }
            else
            {
                values += $"{separator}{_SortOrder}";
            }
            separator = ",";
        }

        insertStatement += columns + ")";
        insertStatement += values + ")";

        return separator.Length > 0 ? insertStatement : "";
    }

    /// <summary>
    /// Returns null when nothing is flagged. Flags are cleared and snapshots refreshed only if the
    /// database reports affected rows, so a failed insert can be retried with the same edits.
    /// </summary>
    public InsertResults? Insert(Database database)
    {
        InsertResults? insertResults = null;
        string sql = this.CreateInsert();
        if (sql.Length > 0)
        {
            insertResults = database.ExecuteInsert(sql);
            if (insertResults != null && insertResults.RowCount > 0)
            {
                this.dirty = false;
                this.ComponentTypeIdDirty = false;
                this.RootTypeIdDirty = false;
                this.ComponentTypeNameDirty = false;
                this.IsRepairDirty = false;
                this.IsTrackedDirty = false;
                this.SortOrderDirty = false;
                this._ComponentTypeId_ORIG = _ComponentTypeId;
                this._RootTypeId_ORIG = _RootTypeId;
                this._ComponentTypeName_ORIG = _ComponentTypeName;
                this._IsRepair_ORIG = _IsRepair;
                this._IsTracked_ORIG = _IsTracked;
                this._SortOrder_ORIG = _SortOrder;
            }
        }
        return insertResults;
    }

    /// <summary>
    /// Delegates to Insert(Database) with mySQLObject and throws if it is null.
    /// </summary>
    public InsertResults? Insert()
    {
        InsertResults? insertResults = null;
        if (mySQLObject != null)
        {
            insertResults = this.Insert(mySQLObject);
        }
        else
        {
            throw new Exception("SQLObject is null");
        }
        return insertResults;
    }

    /// <summary>
    /// dirty is cleared on entry and set again by each flagged column, so when no column flag is
    /// set the method returns an empty string and leaves dirty false. The WHERE uses the original
    /// id unless it is still Constants.UNDEFINEDINT. Example: loaded with id 3 and renamed, it
    /// gives UPDATE ComponentType SET ComponentTypeName = 'x' WHERE ComponentTypeId = 3.
    /// </summary>
    public string CreateUpdate()
    {
        string updateStatement = "";

        if (this.dirty)
        {
            this.dirty = false;

            var separator = "";
            var update = "";
            updateStatement = "UPDATE ComponentType SET ";

            if (this.ComponentTypeIdDirty)
            {
                this.dirty = true;
                update = $"{separator}ComponentTypeId = {_ComponentTypeId}";
                separator = ",";
                updateStatement += update;
            }

            if (this.RootTypeIdDirty)
            {
                this.dirty = true;
                update = $"{separator}RootTypeId = {_RootTypeId}";
                separator = ",";
                updateStatement += update;
            }

            if (this.ComponentTypeNameDirty)
            {
                this.dirty = true;
                // A name equal to Constants.UNDEFINEDSTRING is written as NULL rather than as that
                // marker text.
                if (_ComponentTypeName == Constants.UNDEFINEDSTRING)
                {
                    update = $"{separator}ComponentTypeName = NULL";
                }
                else
                {
                    string escapedString = ComponentTypeName;
                    escapedString = escapedString?.Replace("'", "''");
                    update = escapedString == null ? $"{separator}ComponentTypeName = NULL" : $"{separator}ComponentTypeName = '{escapedString}'";
                }
                separator = ",";
                updateStatement += update;
            }

            if (this.IsRepairDirty)
            {
                this.dirty = true;
                update = $"{separator}IsRepair = {(_IsRepair == true ? 1 : 0)}";
                separator = ",";
                updateStatement += update;
            }
            if (this.IsTrackedDirty)
            {
                this.dirty = true;
                update = $"{separator}IsTracked = {(_IsTracked == true ? 1 : 0)}";
                separator = ",";
                updateStatement += update;
            }
            if (this.SortOrderDirty)
            {
                this.dirty = true;
                if (!_SortOrder.HasValue)
                {
                    update = $"{separator}SortOrder = NULL";
                }
                else
                {
                    update = $"{separator}SortOrder = {_SortOrder}";
                }
                separator = ",";
                updateStatement += update;
            }
            
            updateStatement += " WHERE ";
            update = $"ComponentTypeId = {(_ComponentTypeId_ORIG != Constants.UNDEFINEDINT ? _ComponentTypeId_ORIG : _ComponentTypeId)}";
            updateStatement += update;
        }

        if (!this.dirty)
        {
            updateStatement = "";
        }

        return updateStatement;
    }

    /// <summary>
    /// With nothing to write, it returns true and sends no SQL. On at least one affected row, every
    /// flag is cleared and each snapshot takes the current value; on zero rows, the flags stay set.
    /// </summary>
    public bool Update(Database database)
    {
        bool results = true;
        string sql = this.CreateUpdate();
        if (sql.Length > 0)
        {
            results = database.ExecuteUpdate(sql) > 0;
            if (results)
            {
                this.dirty = false;
                this.ComponentTypeIdDirty = false;
                this.RootTypeIdDirty = false;
                this.ComponentTypeNameDirty = false;
                this.IsRepairDirty = false;
                this.IsTrackedDirty = false;
                this.SortOrderDirty = false;
                this._ComponentTypeId_ORIG = _ComponentTypeId;
                this._RootTypeId_ORIG = _RootTypeId;
                this._ComponentTypeName_ORIG = _ComponentTypeName;
                this._IsRepair_ORIG = _IsRepair;
                this._IsTracked_ORIG = _IsTracked;
                this._SortOrder_ORIG = _SortOrder;
            }
        }
        return results;
    }

    /// <summary>
    /// Delegates to Update(Database) with mySQLObject and throws if it is null.
    /// </summary>
    public bool Update()
    {
        bool updateResult = false;
        if (mySQLObject != null)
        {
            updateResult = this.Update(mySQLObject);
        }
        else
        {
            throw new Exception("SQLObject is null");
        }
        return updateResult;
    }

    /// <summary>
    /// Picks columns by comparing each value with its snapshot instead of using the flags, and
    /// never changes flags or snapshots afterwards. Returns true without running anything when no
    /// value differs.
    /// </summary>
    public bool Update(Database database, string where)
    {
        bool results = true;

        var separator = "";
        var update = "";
        var updateStatement = "UPDATE ComponentType SET ";

        if (_ComponentTypeId != _ComponentTypeId_ORIG)
        {
            update = $"{separator}ComponentTypeId = {_ComponentTypeId}";
            separator = ",";
            updateStatement += update;
        }
        if (_RootTypeId != _RootTypeId_ORIG)
        {
            update = $"{separator}RootTypeId = {_RootTypeId}";
            separator = ",";
            updateStatement += update;
        }
        if (_ComponentTypeName != _ComponentTypeName_ORIG)
        {
            string escapedString = ComponentTypeName;
            escapedString = escapedString?.Replace("'", "''");
            update = escapedString == null ? $"{separator}ComponentTypeName = NULL" : $"{separator}ComponentTypeName = '{escapedString}'";
            separator = ",";
            updateStatement += update;
        }
        if (_IsRepair != _IsRepair_ORIG)
        {
            update = $"{separator}IsRepair = {(_IsRepair == true ? 1 : 0)}";
            separator = ",";
            updateStatement += update;
        }
        if (_IsTracked != _IsTracked_ORIG)
        {
            update = $"{separator}IsTracked = {(_IsTracked == true ? 1 : 0)}";
            separator = ",";
            updateStatement += update;
        }
        if (_SortOrder != _SortOrder_ORIG)
        {
            // Null SortOrder becomes the SQL NULL keyword; otherwise the number is written.
            update = $"{separator}SortOrder = {(_SortOrder.HasValue ? _SortOrder.Value.ToString() : "NULL")}";
            separator = ",";
            updateStatement += update;
        }

        // Adds the WHERE keyword unless the trimmed text already starts with "WHERE " in any
        // letter case. Example: "RootTypeId = 3" becomes " WHERE RootTypeId = 3". An empty where
        // leaves the UPDATE without any condition, so it applies to every row.
        var whereClause = where.TrimStart();
        if (whereClause.Length > 0 && !whereClause.StartsWith("WHERE ", StringComparison.OrdinalIgnoreCase))
        {
            whereClause = "WHERE " + whereClause;
        }
        updateStatement += " " + whereClause;

        if(separator.Length > 0)
        {
            results = database.ExecuteUpdate(updateStatement) > 0;
        }

        return results;
    }

    /// <summary>
    /// Decides by counting rows with the current id: zero leads to Insert, and any other count
    /// leads to Update, whose WHERE uses the original id. The update result is reported as an
    /// InsertResults built with 1 on success or 0 on failure.
    /// </summary>
    public InsertResults? InsertOrUpdate(Database database)
    {
        InsertResults? updateResult = null;
        bool newObject = true;
        string testSql = $"SELECT COUNT(*) FROM ComponentType ";
        testSql += " WHERE ";
        testSql += $"ComponentTypeId = {ComponentTypeId} ";
        System.Data.DataTable testDataTable = database.ExecuteSelect(testSql);
        if (testDataTable.Rows.Count > 0)
        {
            // With no result row, newObject stays true and the record is inserted.
            newObject = Convert.ToInt32(testDataTable.Rows[0][0]) == 0;
        }
        if (newObject)
        {
            updateResult = this.Insert(database);
            if (updateResult != null && updateResult.IdentityValid())
            {
                // The database-generated identity replaces the id and its snapshot, so later
                // updates and deletes target the new row.
                _ComponentTypeId = updateResult.Identity32.Value;
                _ComponentTypeId_ORIG = _ComponentTypeId;
            }
            if (updateResult != null && updateResult.RowCount > 0)
            {
                this.dirty = false;
            }
        }
        else
        {
            bool updatesuccessful = Update(database);
            if (updatesuccessful)
            {
                updateResult = new InsertResults(1);
                this.dirty = false;
            }
            else
            {
                updateResult = new InsertResults(0);
            }
        }
        return updateResult;
    }

    public InsertResults? InsertOrUpdate()
    {
        InsertResults? updateResults = null;
        if (mySQLObject != null)
        {
            updateResults = this.InsertOrUpdate(mySQLObject);
        }
        else
        {
            throw new Exception("SQLObject is null");
        }
        return updateResults;
    }

    /// <summary>
    /// Always non-empty. The id comes from the snapshot when one exists, so an unsaved id change
    /// still deletes the stored row.
    /// </summary>
    public string CreateDelete()
    {
        string deleteStatement = "DELETE FROM ComponentType ";
        string separator = "";

        deleteStatement += " WHERE ";
        separator = $"ComponentTypeId = {(_ComponentTypeId_ORIG != Constants.UNDEFINEDINT ? _ComponentTypeId_ORIG : _ComponentTypeId)}";
        deleteStatement += separator;
        return deleteStatement;
    }

    /// <summary>
    /// Success means at least one row was deleted. The object's values and flags are left as they
    /// were.
    /// </summary>
    public bool Delete(Database database)
    {
        bool results = true;

        string deletesql = this.CreateDelete();
        if(deletesql.Length > 0)
        {
            results = database.ExecuteDelete(deletesql) > 0;
        }

        return results;
    }

    public bool Delete()
    {
        bool deleteResult = false;
        if (mySQLObject != null)
        {
            deleteResult = this.Delete(mySQLObject);
        }
        else
        {
            throw new Exception("SQLObject is null");
        }
        return deleteResult;
    }

    /// <summary>
    /// where must not include the WHERE keyword, which is added here. The length check always
    /// passes because the text has a fixed prefix.
    /// </summary>
    public static bool Delete(Database database, string where)
    {
        bool results = true;

        string deletesql = $"DELETE FROM ComponentType WHERE {where}";
        if(deletesql.Length > 0)
        {
            results = database.ExecuteDelete(deletesql) > 0;
        }

        return results;
    }

    /// <summary>
    /// Deletes by the given condition using mySQLObject rather than by this record's id, and throws
    /// if mySQLObject is null.
    /// </summary>
    public bool Delete(string where)
    {
        bool deleteResult = false;
        if (mySQLObject != null)
        {
            deleteResult = Delete(mySQLObject, where);
        }
        else
        {
            throw new Exception("SQLObject is null");
        }
        return deleteResult;
    }
}
