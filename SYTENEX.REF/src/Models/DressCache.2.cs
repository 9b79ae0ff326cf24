/*
 * Maps one DressCache table row, keyed by the SourceEventId and ComponentTypeId pair, to an object
 * and writes its changes back as SQL text built by string formatting. Rows are loaded through the
 * DataRow constructors, which call ResolveColumns and GetAlias to find each column, and each
 * loaded value is also copied into an _ORIG field. Property setters raise the object-wide dirty
 * flag and a per-column flag. CreateInsert and CreateUpdate emit only flagged columns, while
 * UPDATE and DELETE target the row by the _ORIG key values. A successful Insert or Update clears
 * the flags and copies current values into _ORIG, so the next change is measured from what was
 * written, and the parameterless overloads need a Database bound by a constructor, SelectOne or
 * SelectMany, or they throw.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CommonLibrary.Database;

namespace SYTENEX.REF.Models
{
    /// <summary>
    /// Object Model for DressCache, presenting the DB record as an object
    /// </summary>
    public class DressCache
    {
        /// <summary>
        /// Object-wide change flag: set by every property setter, cleared by ResetRecord and after
        /// a successful Insert or Update, and also rewritten by CreateUpdate, which leaves it false
        /// when no per-column flag is set.
        /// </summary>
        private bool dirty;
        private bool markForDelete;
        /// <summary>
        /// Database used by the parameterless Insert, Update, InsertOrUpdate and Delete overloads;
        /// the parameterless and DataRow-only constructors leave it null, and SelectOne and
        /// SelectMany set it afterwards.
        /// </summary>
        private Database mySQLObject;

        /// <summary>
        /// Model column names in table order; ResolveColumns looks for them as one consecutive run
        /// in exactly this order, so reordering the array changes which row columns get matched.
        /// </summary>
        private string[] ColumnNames = new string[] { "SourceEventId", "ComponentTypeId", "TaskId", "InstallSourceEventId" };

        /// <summary>
        /// Constants.UNDEFINEDINT marks a key that was never loaded or set; CreateUpdate and
        /// CreateDelete use the current value instead when the _ORIG copy still holds it.
        /// </summary>
        private int _SourceEventId = Constants.UNDEFINEDINT;
        /// <summary>
        /// The _ORIG fields hold the value as last loaded or last written; Update(Database, string)
        /// compares against them, and UPDATE and DELETE key clauses are built from the two key
        /// copies.
        /// </summary>
        private int _SourceEventId_ORIG = Constants.UNDEFINEDINT;
        /// <summary>
        /// Per-column flag, set only by the setter; it decides whether the column appears in
        /// CreateInsert and CreateUpdate.
        /// </summary>
        private bool SourceEventIdDirty;

        private int _ComponentTypeId = Constants.UNDEFINEDINT;
        private int _ComponentTypeId_ORIG = Constants.UNDEFINEDINT;
        private bool ComponentTypeIdDirty;

        /// <summary>
        /// The nullable columns start as null rather than a sentinel, and a null value is written
        /// as SQL null in both INSERT and UPDATE.
        /// </summary>
        private int? _TaskId;
        private int? _TaskId_ORIG;
        private bool TaskIdDirty;

        private int? _InstallSourceEventId;
        private int? _InstallSourceEventId_ORIG;
        private bool InstallSourceEventIdDirty;

        private bool Dirty
        {
            get { return dirty; }
        }

        private bool MarkForDelete
        {
            get { return markForDelete; }
            set { markForDelete = value; }
        }

        public int SourceEventId
        {
            get { return _SourceEventId; }
            // Like the other setters, assigning any value, even the current one, marks the column
            // and the record dirty, so it goes into the next INSERT or UPDATE.
            set
            {
                _SourceEventId = value;
                dirty = true;
                SourceEventIdDirty = true;
            }
        }

        public int ComponentTypeId
        {
            get { return _ComponentTypeId; }
            set
            {
                _ComponentTypeId = value;
                dirty = true;
                ComponentTypeIdDirty = true;
            }
        }

        public int? TaskId
        {
            get { return _TaskId; }
            set
            {
                _TaskId = value;
                dirty = true;
                TaskIdDirty = true;
            }
        }

        public int? InstallSourceEventId
        {
            get { return _InstallSourceEventId; }
            set
            {
                _InstallSourceEventId = value;
                dirty = true;
                InstallSourceEventIdDirty = true;
            }
        }

        /// <summary>
        /// Create New object
        /// </summary>
        public DressCache()
        {
        }

        /// <summary>
        /// Create New object bound to a database
        /// </summary>
        /// <param name="database"> Database</param>
        public DressCache(Database database)
        {
            // Values stay at their defaults and no column is flagged, so CreateInsert returns an
            // empty string until properties are assigned.
            mySQLObject = database;
        }

        /// <summary>
        /// Create a copy of an existing object
        /// </summary>
        /// <param name="source"> Source object</param>
        public DressCache(DressCache source)
        {
            // The copy treats the source's current values as loaded: its _ORIG fields equal them
            // and no flag is set, so it builds no INSERT or UPDATE until a property is assigned,
            // and its key clauses use the source's current key.
            _SourceEventId = source.SourceEventId;
            _SourceEventId_ORIG = _SourceEventId;
            _ComponentTypeId = source.ComponentTypeId;
            _ComponentTypeId_ORIG = _ComponentTypeId;
            _TaskId = source.TaskId;
            _TaskId_ORIG = _TaskId;
            _InstallSourceEventId = source.InstallSourceEventId;
            _InstallSourceEventId_ORIG = _InstallSourceEventId;
            mySQLObject = source.mySQLObject;
        }

        /// <summary>
        /// Create object from a data row
        /// </summary>
        /// <param name="sourceRow"> Source row</param>
        /// <param name="aliases"> Column aliases</param>
        public DressCache(DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string columnName = "";
            // ResolveColumns supplies a name for all four model columns, either a matched row
            // column or the alias or model name.
            Dictionary<string, string> columns = ResolveColumns(sourceRow, aliases);
            if (columns != null)
            {
                columns.TryGetValue("SourceEventId", out columnName);
                // The DataColumnCollection string indexer returns null for an unknown name, so a
                // column absent from the row leaves the field at its default, UNDEFINEDINT or
                // null, instead of failing.
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _SourceEventId = sourceRow.Field<int>(columnName);
                }
                // The _ORIG copy is taken whether or not the column was read, so the value here
                // becomes the baseline for later key clauses and comparisons.
                _SourceEventId_ORIG = _SourceEventId;

                columns.TryGetValue("ComponentTypeId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _ComponentTypeId = sourceRow.Field<int>(columnName);
                }
                _ComponentTypeId_ORIG = _ComponentTypeId;

                columns.TryGetValue("TaskId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    // Field<int?> turns a database null into a C# null.
                    _TaskId = sourceRow.Field<int?>(columnName);
                }
                _TaskId_ORIG = _TaskId;

                columns.TryGetValue("InstallSourceEventId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _InstallSourceEventId = sourceRow.Field<int?>(columnName);
                }
                _InstallSourceEventId_ORIG = _InstallSourceEventId;
            }
        }

        /// <summary>
        /// Create object from a data row, bound to a database
        /// </summary>
        /// <param name="database"> Database</param>
        /// <param name="sourceRow"> Source row</param>
        /// <param name="aliases"> Column aliases</param>
        public DressCache(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            // Reads the row the same way as the DataRow-only constructor but also binds the
            // Database, so the parameterless overloads work on the result directly.
            string columnName = "";
            Dictionary<string, string> columns = ResolveColumns(sourceRow, aliases);
            if (columns != null)
            {
                mySQLObject = database;

                columns.TryGetValue("SourceEventId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _SourceEventId = sourceRow.Field<int>(columnName);
                }
                _SourceEventId_ORIG = _SourceEventId;

                columns.TryGetValue("ComponentTypeId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _ComponentTypeId = sourceRow.Field<int>(columnName);
                }
                _ComponentTypeId_ORIG = _ComponentTypeId;

                columns.TryGetValue("TaskId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _TaskId = sourceRow.Field<int?>(columnName);
                }
                _TaskId_ORIG = _TaskId;

                columns.TryGetValue("InstallSourceEventId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _InstallSourceEventId = sourceRow.Field<int?>(columnName);
                }
                _InstallSourceEventId_ORIG = _InstallSourceEventId;
            }
        }

        /// <summary>
        /// Restore the originally loaded values
        /// </summary>
        public void ResetRecord()
        {
            // Reverts to the loaded values, or those last written by Insert or Update, and clears
            // every change flag, so the next CreateUpdate returns an empty string.
            _SourceEventId = _SourceEventId_ORIG;
            SourceEventIdDirty = false;
            _ComponentTypeId = _ComponentTypeId_ORIG;
            ComponentTypeIdDirty = false;
            _TaskId = _TaskId_ORIG;
            TaskIdDirty = false;
            _InstallSourceEventId = _InstallSourceEventId_ORIG;
            InstallSourceEventIdDirty = false;
            dirty = false;
            markForDelete = false;
        }

        /// <summary>
        /// Map the model's columns to the columns of the source row
        /// </summary>
        /// <param name="sourceRow"> Source row</param>
        /// <param name="aliases"> Column aliases</param>
        public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
        {
            string alias = "";
            Dictionary<string, string> columns = new Dictionary<string, string>();
            // Prefix matching is tried only when the row has more columns than the model; with
            // four or fewer, the fallback below maps every model column to its alias or its own
            // name.
            if (sourceRow.Table.Columns.Count > ColumnNames.Length)
            {
                int rowColumn = 0;
                int rowColumnCount = sourceRow.Table.Columns.Count;
                int modelColumn = 0;
                int modelColumnCount = ColumnNames.Length;
                // Finds the first run of consecutive row columns whose names start, in order, with
                // the aliased model names; StartsWith lets a column such as TaskId2 match TaskId.
                // Example with row columns Id, SourceEventId, ComponentTypeId, TaskId,
                // InstallSourceEventId: Id fails at model column 0, so rowColumn moves to 1, then
                // columns 1 to 4 match and the loop stops with modelColumn at 4.
                while (rowColumn < rowColumnCount && modelColumn < modelColumnCount)
                {
                    alias = GetAlias(aliases, ColumnNames[modelColumn]);
                    if (sourceRow.Table.Columns[rowColumn].ColumnName.StartsWith(alias))
                    {
                        columns.Add(ColumnNames[modelColumn], sourceRow.Table.Columns[rowColumn].ColumnName);
                        rowColumn++;
                        modelColumn++;
                    }
                    else
                    {
                        // A mismatch drops any partial run and starts matching again from the
                        // first model column, at this row column when a run was cut short.
                        if (modelColumn == 0) rowColumn++;
                        modelColumn = 0;
                        columns.Clear();
                    }
                }
                // A run still incomplete when the row columns run out is discarded, so a partial
                // mapping is never returned.
                if (modelColumn != ColumnNames.Length)
                {
                    columns.Clear();
                }
            }
            // Fallback: each model column maps to its alias, or to its own name when none is
            // given; the constructors then read only those names that exist in the row.
            if (columns.Count == 0)
            {
                foreach (string name in ColumnNames)
                {
                    columns.Add(name, GetAlias(aliases, name));
                }
            }
            return columns;
        }

        /// <summary>
        /// Get the alias of a column, or the column name if none is given
        /// </summary>
        /// <param name="aliases"> Column aliases</param>
        /// <param name="columnName"> Column name</param>
        public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
        {
            // A null alias array returns the name unchanged; otherwise the first tuple whose Item1
            // equals the name, compared case-sensitively, supplies Item2. With aliases (TaskId,
            // T_ID), the name TaskId gives T_ID and any other name comes back as is.
            if (aliases != null)
            {
                Tuple<string, string> alias = Array.Find(aliases, x => x.Item1 == columnName);
                columnName = alias != null ? alias.Item2 : columnName;
            }
            return columnName;
        }

        /// <summary>
        /// Returns the first row with the given key pair as an object bound to the database, or
        /// null when none exists; the integer keys are formatted straight into the SQL text.
        /// </summary>
        public static DressCache SelectOne(Database database, int SourceEventId, int ComponentTypeId)
        {
            DressCache result = null;
            string sql = "SELECT * FROM DressCache WHERE ";
            sql += string.Format("SourceEventId = {0}", SourceEventId);
            sql += string.Format(" AND ComponentTypeId = {0}", ComponentTypeId);
            DataTable table = database.ExecuteSelect(sql);
            if (table.Rows.Count > 0)
            {
                // Called without aliases, so columns are matched by the names that SELECT *
                // returns.
                result = new DressCache(table.Rows[0]);
                result.mySQLObject = database;
            }
            return result;
        }

        public static void SelectMax()
        {
        }

        /// <summary>
        /// where and orderBy are inserted verbatim after the WHERE and ORDER BY keywords this
        /// method adds, so they must be bare SQL fragments; a rowCount of zero or less returns
        /// every matching row, and a positive one adds TOP. Example: where TaskId IS NULL with
        /// rowCount 10 gives SELECT TOP 10 * FROM DressCache WHERE TaskId IS NULL.
        /// </summary>
        public static List<DressCache> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            List<DressCache> result = new List<DressCache>();
            string sql = "";
            if (rowCount > 0)
            {
                if (where.Length > 0)
                {
                    sql = string.Format("SELECT TOP {0} * FROM DressCache WHERE {1}", rowCount, where);
                }
                else
                {
                    sql = string.Format("SELECT TOP {0} * FROM DressCache", rowCount);
                }
            }
            else if (where.Length > 0)
            {
                sql = string.Format("SELECT * FROM DressCache WHERE {0}", where);
            }
            else
            {
                sql = "SELECT * FROM DressCache";
            }
            if (orderBy.Length > 0)
            {
                sql += string.Format(" ORDER BY {0}", orderBy);
            }
            DataTable table = database.ExecuteSelect(sql);
            foreach (DataRow row in table.Rows)
            {
                // Each row becomes a separate object bound to the same database, with its loaded
                // values as its _ORIG baseline.
                DressCache item = new DressCache(row);
                item.mySQLObject = database;
                result.Add(item);
            }
            return result;
        }

        /// <summary>
        /// Lists only the columns whose setters were called, so unassigned columns take the table's
        /// defaults. Setting SourceEventId to 5 and TaskId to null yields INSERT INTO
        /// DressCache(SourceEventId,TaskId) VALUES (5,null).
        /// </summary>
        public string CreateInsert()
        {
            string sql = "INSERT INTO DressCache";
            string columns = "(";
            string values = " VALUES (";
            string separator = "";
            if (SourceEventIdDirty)
            {
                columns += string.Format("{0}SourceEventId", separator);
                values += string.Format("{0}{1}", separator, _SourceEventId);
                separator = ",";
            }
            if (ComponentTypeIdDirty)
            {
                columns += string.Format("{0}ComponentTypeId", separator);
                values += string.Format("{0}{1}", separator, _ComponentTypeId);
                separator = ",";
            }
            if (TaskIdDirty)
            {
                columns += string.Format("{0}TaskId", separator);
                if (!_TaskId.HasValue)
                {
                    values += string.Format("{0}null", separator);
                }
                else
                {
                    values += string.Format("{0}{1}", separator, _TaskId);
                }
                separator = ",";
            }
            if (InstallSourceEventIdDirty)
            {
                columns += string.Format("{0}InstallSourceEventId", separator);
                if (!_InstallSourceEventId.HasValue)
                {
                    values += string.Format("{0}null", separator);
                }
                else
                {
                    values += string.Format("{0}{1}", separator, _InstallSourceEventId);
                }
                separator = ",";
            }
            sql = sql + columns + ")";
            sql = sql + values + ")";
            // separator stays empty only when no column was flagged; the empty string then tells
            // Insert to skip the database call.
            return separator.Length > 0 ? sql : "";
        }

        public InsertResults Insert(Database database)
        {
            InsertResults result = null;
            // When nothing is flagged, no SQL runs and null is returned.
            string sql = CreateInsert();
            if (sql.Length > 0)
            {
                result = database.ExecuteInsert(sql);
                if (result != null && result.RowCount > 0)
                {
                    // Only a write that reports affected rows clears the flags and makes the
                    // written values the new _ORIG baseline, so a later UPDATE keys on the
                    // inserted key pair.
                    dirty = false;
                    SourceEventIdDirty = false;
                    ComponentTypeIdDirty = false;
                    TaskIdDirty = false;
                    InstallSourceEventIdDirty = false;
                    _SourceEventId_ORIG = _SourceEventId;
                    _ComponentTypeId_ORIG = _ComponentTypeId;
                    _TaskId_ORIG = _TaskId;
                    _InstallSourceEventId_ORIG = _InstallSourceEventId;
                }
            }
            return result;
        }

        public InsertResults Insert()
        {
            InsertResults result = null;
            // Needs a database bound at construction or by SelectOne or SelectMany.
            if (mySQLObject != null)
            {
                result = Insert(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return result;
        }

        public string CreateUpdate()
        {
            string sql = "";
            if (dirty)
            {
                // dirty is reset here and raised again by any flagged column, so when nothing is
                // flagged the method returns an empty string and leaves dirty false; calling it
                // therefore changes object state.
                dirty = false;
                string separator = "";
                string clause = "";
                sql = "UPDATE DressCache SET ";
                if (SourceEventIdDirty)
                {
                    dirty = true;
                    clause = string.Format("{0}SourceEventId = {1}", separator, _SourceEventId);
                    separator = ",";
                    sql += clause;
                }
                if (ComponentTypeIdDirty)
                {
                    dirty = true;
                    clause = string.Format("{0}ComponentTypeId = {1}", separator, _ComponentTypeId);
                    separator = ",";
                    sql += clause;
                }
                if (TaskIdDirty)
                {
                    dirty = true;
                    if (!_TaskId.HasValue)
                    {
                        clause = string.Format("{0}TaskId = NULL", separator);
                    }
                    else
                    {
                        clause = string.Format("{0}TaskId = {1}", separator, _TaskId);
                    }
                    separator = ",";
                    sql += clause;
                }
                if (InstallSourceEventIdDirty)
                {
                    dirty = true;
                    if (!_InstallSourceEventId.HasValue)
                    {
                        clause = string.Format("{0}InstallSourceEventId = NULL", separator);
                    }
                    else
                    {
                        clause = string.Format("{0}InstallSourceEventId = {1}", separator, _InstallSourceEventId);
                    }
                    separator = ",";
                    sql += clause;
                }
                // The key in the WHERE clause uses the loaded values, so a changed SourceEventId or
                // ComponentTypeId still targets the loaded row.
                sql += " WHERE ";
                // When the _ORIG key still holds UNDEFINEDINT, the current value is used. Example:
                // loaded SourceEventId 7 and ComponentTypeId 3, then SourceEventId set to 9, gives
                // UPDATE DressCache SET SourceEventId = 9 WHERE SourceEventId = 7 AND
                // ComponentTypeId = 3.
                clause = string.Format("SourceEventId = {0}", _SourceEventId_ORIG != Constants.UNDEFINEDINT ? _SourceEventId_ORIG : _SourceEventId);
                sql += clause;
                sql += " AND ";
                clause = string.Format("ComponentTypeId = {0}", _ComponentTypeId_ORIG != Constants.UNDEFINEDINT ? _ComponentTypeId_ORIG : _ComponentTypeId);
                sql += clause;
            }
            if (!dirty)
            {
                sql = "";
            }
            return sql;
        }

        public bool Update(Database database)
        {
            bool result = true;
            // An empty statement means nothing was flagged and counts as success without touching
            // the database.
            string sql = CreateUpdate();
            if (sql.Length > 0)
            {
                // Success needs at least one affected row; a failed update keeps the flags and
                // _ORIG values, so the same change can be retried.
                result = database.ExecuteUpdate(sql) > 0;
                if (result)
                {
                    dirty = false;
                    SourceEventIdDirty = false;
                    ComponentTypeIdDirty = false;
                    TaskIdDirty = false;
                    InstallSourceEventIdDirty = false;
                    _SourceEventId_ORIG = _SourceEventId;
                    _ComponentTypeId_ORIG = _ComponentTypeId;
                    _TaskId_ORIG = _TaskId;
                    _InstallSourceEventId_ORIG = _InstallSourceEventId;
                }
            }
            return result;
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
        /// Unlike Update(Database), this compares current values with the _ORIG ones instead of
        /// reading the flags, and appends where after a single space, so the caller must include
        /// the WHERE keyword. It leaves flags and _ORIG values unchanged, and when no column
        /// differs it returns true without running SQL.
        /// </summary>
        public bool Update(Database database, string where)
        {
            bool result = true;
            string separator = "";
            string clause = "";
            string sql = "UPDATE DressCache SET ";
            if (_SourceEventId != _SourceEventId_ORIG)
            {
                clause = string.Format("{0}SourceEventId = {1}", separator, _SourceEventId);
                separator = ",";
                sql += clause;
            }
            if (_ComponentTypeId != _ComponentTypeId_ORIG)
            {
                clause = string.Format("{0}ComponentTypeId = {1}", separator, _ComponentTypeId);
                separator = ",";
                sql += clause;
            }
            // Lifted int? comparison: null against null counts as unchanged, while null against a
            // number differs.
            if (_TaskId != _TaskId_ORIG)
            {
                if (!_TaskId.HasValue)
                {
                    clause = string.Format("{0}TaskId = NULL", separator);
                }
                else
                {
                    clause = string.Format("{0}TaskId = {1}", separator, _TaskId);
                }
                separator = ",";
                sql += clause;
            }
            if (_InstallSourceEventId != _InstallSourceEventId_ORIG)
            {
                if (!_InstallSourceEventId.HasValue)
                {
                    clause = string.Format("{0}InstallSourceEventId = NULL", separator);
                }
                else
                {
                    clause = string.Format("{0}InstallSourceEventId = {1}", separator, _InstallSourceEventId);
                }
                separator = ",";
                sql += clause;
            }
            sql += " ";
            sql += where;
            if (separator.Length > 0)
            {
                result = database.ExecuteUpdate(sql) > 0;
            }
            return result;
        }

        public InsertResults InsertOrUpdate(Database database)
        {
            InsertResults result = null;
            bool isNew = true;
            // The existence check uses the current key values, while the UPDATE branch keys on the
            // _ORIG values.
            string sql = "SELECT COUNT(*) FROM DressCache ";
            sql += " WHERE ";
            sql += string.Format("SourceEventId = {0} ", SourceEventId);
            sql += " AND ";
            sql += string.Format("ComponentTypeId = {0} ", ComponentTypeId);
            DataTable table = database.ExecuteSelect(sql);
            if (table.Rows.Count > 0)
            {
                // COUNT(*) yields a single row; a count of zero selects the INSERT branch.
                isNew = Convert.ToInt32(table.Rows[0][0]) == 0;
            }
            if (isNew)
            {
                // Insert returns null when no column is flagged, and that null is passed back to
                // the caller.
                result = Insert(database);
                if (result != null)
                {
                    result.IdentityValid();
                }
                if (result != null && result.RowCount > 0)
                {
                    dirty = false;
                }
            }
            else if (Update(database))
            {
                // Update also returns true when nothing was flagged, so this branch can report one
                // row without any write.
                result = new InsertResults(1, null, false);
                dirty = false;
            }
            else
            {
                result = new InsertResults(0, null, false);
            }
            return result;
        }

        public InsertResults InsertOrUpdate()
        {
            InsertResults result = null;
            if (mySQLObject != null)
            {
                result = InsertOrUpdate(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return result;
        }

        /// <summary>
        /// The key pair uses the loaded values, so changing either key before deleting still targets
        /// the loaded row.
        /// </summary>
        public string CreateDelete()
        {
            string sql = "DELETE FROM DressCache ";
            string clause = "";
            sql += " WHERE ";
            // Falls back to the current key when the loaded copy still holds UNDEFINEDINT.
            clause = string.Format("SourceEventId = {0}", _SourceEventId_ORIG != Constants.UNDEFINEDINT ? _SourceEventId_ORIG : _SourceEventId);
            sql += clause;
            sql += " AND ";
            clause = string.Format("ComponentTypeId = {0}", _ComponentTypeId_ORIG != Constants.UNDEFINEDINT ? _ComponentTypeId_ORIG : _ComponentTypeId);
            sql += clause;
            return sql;
        }

        public bool Delete(Database database)
        {
            bool result = true;
            // The generated statement is never empty, so the database is always called; the result
            // is true only when a row was removed, and the object's values and flags stay as they
            // are.
            string sql = CreateDelete();
            if (sql.Length > 0)
            {
                result = database.ExecuteDelete(sql) > 0;
            }
            return result;
        }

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

        public static bool Delete(Database database, string where)
        {
            bool result = true;
            // where follows the WHERE keyword verbatim, so it must be a bare condition; every row
            // it selects is deleted.
            string sql = string.Format("DELETE FROM DressCache WHERE {0}", where);
            if (sql.Length > 0)
            {
                result = database.ExecuteDelete(sql) > 0;
            }
            return result;
        }

        public bool Delete(string where)
        {
            bool result = false;
            // Runs the static overload against the bound database.
            if (mySQLObject != null)
            {
                result = Delete(mySQLObject, where);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return result;
        }
    }
}
