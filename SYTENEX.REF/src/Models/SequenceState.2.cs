/*
 * Maps rows of the SequenceState table to objects and builds the SQL text to read, insert, update
 * and delete them through a CommonLibrary.Database.Database. ResolveColumns matches DataRow
 * columns to the two column names, optionally through aliases, and the DataRow constructors store
 * the loaded values in both the working fields and the _ORIG fields. Property setters raise
 * per-column dirty flags, and CreateInsert and CreateUpdate write only the flagged columns. A
 * successful Insert or Update clears the flags and copies the current values into _ORIG, and
 * update and delete statements target the _ORIG id when one is set. Overloads without a Database
 * argument use the instance's stored database and throw when it is null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace SYTENEX.REF.Models
{
    public class SequenceState
    {
        /// <summary>
        /// The order here matters: ResolveColumns looks for a run of consecutive table columns in
        /// exactly this order, and CreateInsert writes columns in the same order.
        /// </summary>
        private string[] ColumnNames = new string[]{
            "SequenceStateId",
            "SequenceStateName"
};
        /// <summary>
        /// The SequenceStateName setter passes this value to StringExtention.Left along with every
        /// assigned name.
        /// </summary>
        public static readonly int SequenceStateNameMaxLength = 50;

        /// <summary>
        /// Set by either property setter and cleared by ResetRecord and by a successful Insert or
        /// Update. CreateUpdate reads it first and returns an empty string while it is false.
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
        /// Set by the database constructors, the copy constructor and every Select method. The
        /// Insert, Update, InsertOrUpdate and Delete overloads without a Database argument read it
        /// and throw when it is null.
        /// </summary>
        private CommonLibrary.Database.Database mySQLObject = null;

        private int _SequenceStateId = Constants.UNDEFINEDINT;
        /// <summary>
        /// Holds the id as last loaded or saved. While it differs from Constants.UNDEFINEDINT,
        /// CreateUpdate and CreateDelete use it in their WHERE clause instead of the current id.
        /// </summary>
        private int _SequenceStateId_ORIG = Constants.UNDEFINEDINT;
        public int SequenceStateId
        {
            get { return _SequenceStateId; }
            // Any assignment, even of the value already held, marks the record and this column as
            // dirty, so CreateInsert and CreateUpdate will include the column.
            set
            {
                _SequenceStateId = value;
                this.dirty = true;
                this.SequenceStateIdDirty = true;
            }
        }
        private bool SequenceStateIdDirty = false;

        private string _SequenceStateName = null;
        /// <summary>
        /// Holds the name as last loaded or saved. ResetRecord restores it, and Update(database,
        /// where) compares against it to decide whether the column is written.
        /// </summary>
        private string _SequenceStateName_ORIG = null;
        public string SequenceStateName
        {
            get { return _SequenceStateName; }
            // Assignments go through StringExtention.Left with SequenceStateNameMaxLength and then
            // set both dirty flags, the same way as the id setter.
            set
            {
                _SequenceStateName = CommonLibrary.StringExtention.Left(value, SequenceStateNameMaxLength);
                this.dirty = true;
                this.SequenceStateNameDirty = true;
            }
        }
        private bool SequenceStateNameDirty = false;

        /// <summary>
        /// Restores the last loaded or saved values and clears every flag, so a following
        /// CreateUpdate returns an empty string. For example, if the name was loaded as Idle and
        /// set to Run, after this call it is Idle again and Update sends nothing. The database
        /// itself is not touched.
        /// </summary>
        public void ResetRecord()
        {
            _SequenceStateId = _SequenceStateId_ORIG;
            SequenceStateIdDirty = false;
            _SequenceStateName = _SequenceStateName_ORIG;
            SequenceStateNameDirty = false;
            dirty = false;
            MarkForDelete = false;
        }

        /// <summary>
        /// No database is stored, so the overloads without a Database argument throw for an
        /// instance built here until a Select method supplies one.
        /// </summary>
        public SequenceState()
        {
        }

        public SequenceState(CommonLibrary.Database.Database database)
        {
            mySQLObject = database;
        }

        /// <summary>
        /// The copied values also become the copy's _ORIG values and no dirty flag is set, so the
        /// copy reports no changes until a property is assigned. The database reference is shared
        /// with the source.
        /// </summary>
        public SequenceState(SequenceState source)
        {
            _SequenceStateId = source.SequenceStateId;
            _SequenceStateId_ORIG = _SequenceStateId;
            _SequenceStateName = source.SequenceStateName;
            _SequenceStateName_ORIG = _SequenceStateName;
            this.mySQLObject = source.mySQLObject;
        }

        /// <summary>
        /// Returns a map from each name in ColumnNames to the DataRow column that should supply it.
        /// A prefix scan runs only when the table has more columns than ColumnNames. Example: for
        /// columns Other, SequenceStateId, SequenceStateName, the first column fails and is
        /// skipped, and the next two match in order, so both names map to those columns. If no
        /// complete run is found, each name maps to its alias, or to itself when no alias applies.
        /// </summary>
        public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
        {
            string tempSourceName = "";
            Dictionary<string, string> foundColNames = new Dictionary<string, string>();
            // Loop through all columns and try to find one with tableName+'_' start to it. If found, update all remaining column names with the found table name
            // otherwise, try the columns without the table name.
            if (sourceRow.Table.Columns.Count > ColumnNames.Length)
            {
                // colIdx walks the table's columns and seqIdx walks ColumnNames. A match advances
                // both, so only an unbroken run of columns in ColumnNames order can complete.
                int colIdx = 0;
                int colCount = sourceRow.Table.Columns.Count;
                int seqIdx = 0;
                int seqCount = ColumnNames.Length;
                while (colIdx < colCount && seqIdx < seqCount)
                {
                    tempSourceName = GetAlias(aliases, ColumnNames[seqIdx]);
                    if (sourceRow.Table.Columns[colIdx].ColumnName.StartsWith(tempSourceName))
                    {
                        foundColNames.Add(ColumnNames[seqIdx], sourceRow.Table.Columns[colIdx].ColumnName);
                        seqIdx++;
                        colIdx++;
                    }
                    else
                    {
                        // On a mismatch the run starts over from the first column name, and the
                        // column that broke a partial run is tested against it again.
                        if (seqIdx == 0) colIdx++;
                        seqIdx = 0;
                        foundColNames.Clear();
                    }
                }
                // A run cut short by the end of the table, for example only SequenceStateId
                // matched on the last column, is discarded so that the fallback below applies.
                if (seqIdx != ColumnNames.Length)
                {
                    foundColNames.Clear();
                }
            }
            // no table found, try names as passed or mapped
            if (foundColNames.Count == 0)
            {
                // The dictionary is empty at this point, so Add cannot meet a duplicate key here.
                foreach (string col in ColumnNames)
                {
                    foundColNames.Add(col, GetAlias(aliases, col));
                }
            }
            return foundColNames;
        }

        /// <summary>
        /// Returns Item2 of the first tuple whose Item1 equals columnName exactly (case-sensitive).
        /// When aliases is null or no tuple matches, the name comes back unchanged.
        /// </summary>
        public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
        {
            if (aliases != null)
            {
                Tuple<string, string> tpl = Array.Find(aliases, x => x.Item1 == columnName);
                columnName = (tpl == null) ? columnName : tpl.Item2;
            }
            return columnName;
        }

        /// <summary>
        /// Loads both fields from the row and copies them into the _ORIG fields. The dirty flags
        /// stay false, so a freshly loaded object has nothing to insert or update.
        /// </summary>
        public SequenceState(DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            // Allocate working variables
            string sourceColName = "";

            {
                Dictionary<string, string> foundColNames = ResolveColumns(sourceRow, aliases);
                if (foundColNames != null)
                {
                    foundColNames.TryGetValue("SequenceStateId", out sourceColName);
                    // When the resolved column is absent, the Columns indexer yields null and the
                    // field keeps its default. The _ORIG value is copied either way.
                    if (sourceRow.Table.Columns[sourceColName] != null) _SequenceStateId = sourceRow.Field<int>(sourceColName);
                    _SequenceStateId_ORIG = _SequenceStateId;
                    foundColNames.TryGetValue("SequenceStateName", out sourceColName);
                    if (sourceRow.Table.Columns[sourceColName] != null) _SequenceStateName = sourceRow.Field<string>(sourceColName);
                    _SequenceStateName_ORIG = _SequenceStateName;
                }
            }
        }

        /// <summary>
        /// Same loading as the constructor above, and it also stores the database so that the
        /// overloads without a Database argument work.
        /// </summary>
        public SequenceState(CommonLibrary.Database.Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            // Allocate working variables
            string sourceColName = "";

            {
                Dictionary<string, string> foundColNames = ResolveColumns(sourceRow, aliases);
                if (foundColNames != null)
                {
                    mySQLObject = database;
                    foundColNames.TryGetValue("SequenceStateId", out sourceColName);
                    if (sourceRow.Table.Columns[sourceColName] != null) _SequenceStateId = sourceRow.Field<int>(sourceColName);
                    _SequenceStateId_ORIG = _SequenceStateId;
                    foundColNames.TryGetValue("SequenceStateName", out sourceColName);
                    if (sourceRow.Table.Columns[sourceColName] != null) _SequenceStateName = sourceRow.Field<string>(sourceColName);
                    _SequenceStateName_ORIG = _SequenceStateName;
                }
            }
        }

        /// <summary>
        /// Builds the WHERE clause from the integer id, for example SequenceStateId = 7. It returns
        /// null when no row matches and otherwise uses only the first row. The result keeps the
        /// database for later saves.
        /// </summary>
        public static SequenceState SelectOne(CommonLibrary.Database.Database database, int SequenceStateId)
        {
            SequenceState output = null;
            string sqlString = "SELECT * FROM SequenceState WHERE ";
            sqlString += string.Format("SequenceStateId = {0}", SequenceStateId);
            DataTable dataTable = database.ExecuteSelect(sqlString);
            if (dataTable.Rows.Count > 0)
            {
                output = new SequenceState(dataTable.Rows[0]);
                output.mySQLObject = database;
            }
            return output;
        }

        /// <summary>
        /// Select the SequenceState with the maximum identity value
        /// </summary>
        public static SequenceState SelectMax(CommonLibrary.Database.Database database)
        {
            SequenceState output = null;
            // On an empty table the subquery yields NULL, no row matches and the method returns
            // null. When rows come back, only the first is used.
            string sqlString = "SELECT * FROM SequenceState WHERE SequenceStateId = (SELECT MAX(SequenceStateId) FROM SequenceState) ";
            DataTable dataTable = database.ExecuteSelect(sqlString);
            if (dataTable.Rows.Count > 0)
            {
                output = new SequenceState(dataTable.Rows[0]);
                output.mySQLObject = database;
            }
            return output;
        }

        /// <summary>
        /// The where and orderBy arguments are pasted into the SQL as given, without their
        /// keywords. Example: rowCount 5, where SequenceStateName = 'A' and orderBy SequenceStateId
        /// give SELECT TOP 5 * FROM SequenceState WHERE SequenceStateName = 'A' ORDER BY
        /// SequenceStateId.
        /// </summary>
        public static List<SequenceState> SelectMany(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            var output = new List<SequenceState>();
            string sqlString = "";
            // A rowCount of zero or less adds no TOP clause, so every matching row is returned.
            if (rowCount > 0)
            {
                if (where.Length > 0)
                {
                    sqlString = string.Format("SELECT TOP {0} * FROM SequenceState WHERE {1}", rowCount, where);
                }
                else
                {
                    sqlString = string.Format("SELECT TOP {0} * FROM SequenceState", rowCount);
                }
            }
            else
            {
                if (where.Length > 0)
                {
                    sqlString = string.Format("SELECT * FROM SequenceState WHERE {0}", where);
                }
                else
                {
                    sqlString = string.Format("SELECT * FROM SequenceState");
                }
            }
            if (orderBy.Length > 0) sqlString += string.Format(" ORDER BY {0}", orderBy);
            DataTable dataTable = database.ExecuteSelect(sqlString);
            foreach (DataRow row in dataTable.Rows)
            {
                var obj = new SequenceState(row);
                obj.mySQLObject = database;
                output.Add(obj);
            }
            return output;
        }

        /// <summary>
        /// Select list of SequenceState as Dictionary
        /// </summary>

        public static Dictionary<int, SequenceState> SelectManyDictionary(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            List<SequenceState> list = SelectMany(database, where, orderBy, rowCount);
            // Keys are SequenceStateId. ToDictionary throws ArgumentException if two returned rows
            // share an id.
            return list.ToDictionary(z => z.SequenceStateId, z => z);
        }

        //-------------------------------------------------------------------------
        // Insert
        //-------------------------------------------------------------------------
        public string CreateInsert()
        {
            // Builds the column list and the value list in parallel and includes only the columns
            // whose dirty flags are set. For example, if only the name was set to Idle, the result
            // is INSERT INTO SequenceState(SequenceStateName) VALUES ('Idle').
            string sqlString = "INSERT INTO SequenceState";
            string columns = "(";
            string values = " VALUES (";
            string delimiter = "";
            // The id is written only if it was assigned through the property. A loaded or copied
            // id is not dirty and is left out.
            if (SequenceStateIdDirty)
            {
                columns += string.Format("{0}SequenceStateId", delimiter);
                values += string.Format("{0}{1}", delimiter, _SequenceStateId);
                delimiter = ",";
            }
            if (SequenceStateNameDirty)
            {
                columns += string.Format("{0}SequenceStateName", delimiter);
                var tempSequenceStateName = SequenceStateName;
                // Doubling single quotes keeps the value inside the SQL string literal, for
                // example O'Neil becomes 'O''Neil'. A null name is written as NULL.
                if (tempSequenceStateName == null)
                {
                    values += string.Format("{0}NULL", delimiter);
                }
                else
                {
                    tempSequenceStateName = tempSequenceStateName.Replace("'", "''");
                    values += string.Format("{0}'{1}'", delimiter, tempSequenceStateName);
                }
                delimiter = ",";
            }
            sqlString += columns + ")";
            sqlString += values + ")";
            // An empty delimiter means no column was flagged, so an empty string is returned
            // instead of an INSERT with empty lists.
            return delimiter.Length > 0 ? sqlString : "";
        }
        /// <summary>
        /// Returns null without touching the database when CreateInsert produces nothing. After an
        /// insert that affects at least one row, the current values become the _ORIG values and all
        /// flags are cleared. A failed insert leaves the flags set, so the call can be repeated.
        /// </summary>
        public CommonLibrary.Database.InsertResults Insert(CommonLibrary.Database.Database database)
        {
            CommonLibrary.Database.InsertResults result = null;
            string sqlString = CreateInsert();
            if (sqlString.Length > 0)
            {
                result = database.ExecuteInsert(sqlString);
                if ((result != null) && (result.RowCount > 0))
                {
                    this.dirty = false;
                    this.SequenceStateIdDirty = false;
                    this.SequenceStateNameDirty = false;
                    this._SequenceStateId_ORIG = this._SequenceStateId;
                    this._SequenceStateName_ORIG = this._SequenceStateName;
                }
            }
            return result;
        }
        public CommonLibrary.Database.InsertResults Insert()
        {
            CommonLibrary.Database.InsertResults result = null;
            if (this.mySQLObject != null)
            {
                result = Insert(this.mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return result;
        }


        //-------------------------------------------------------------------------
        // Update
        //-------------------------------------------------------------------------
        public string CreateUpdate()
        {
            // Emits only flagged columns and targets the row by the _ORIG id when one exists.
            // Example: an id loaded as 7 and set to 9, with the name untouched, gives UPDATE
            // SequenceState SET SequenceStateId = 9 WHERE SequenceStateId = 7.
            string sqlString = "";
            if (this.dirty)
            {
                // dirty is dropped here and raised again only by a flagged column. If no column
                // flag is set, the record ends up clean and the empty string is returned below.
                this.dirty = false;
                string delim = "";
                string column = "";
                sqlString = "UPDATE SequenceState SET ";
                if (SequenceStateIdDirty)
                {
                    this.dirty = true;
                    column = string.Format("{0}SequenceStateId = {1}", delim, _SequenceStateId);
                    delim = ",";
                    sqlString += column;
                }
                if (SequenceStateNameDirty)
                {
                    this.dirty = true;
                    if (_SequenceStateName == null)
                    {
                        column = string.Format("{0}SequenceStateName = NULL", delim, _SequenceStateName);
                    }
                    else
                    {
                        var tempSequenceStateName = SequenceStateName;
                        tempSequenceStateName = tempSequenceStateName.Replace("'", "''");
                        column = string.Format("{0}SequenceStateName = '{1}'", delim, tempSequenceStateName);
                    }
                    delim = ",";
                    sqlString += column;
                }
                sqlString += " WHERE ";
                // The WHERE uses the loaded id when there is one, so a changed SequenceStateId
                // still targets the row that was loaded.
                column = string.Format("SequenceStateId = {0}", (_SequenceStateId_ORIG != Constants.UNDEFINEDINT) ? _SequenceStateId_ORIG : _SequenceStateId);
                sqlString += column;
            }
            if (!this.dirty) sqlString = "";
            return sqlString;
        }
        /// <summary>
        /// Returns true without running anything when there is nothing to update. After a
        /// successful update the current id becomes the _ORIG id, so later updates and deletes
        /// target the row under its new id. When no row is affected, the flags stay set.
        /// </summary>
        public bool Update(CommonLibrary.Database.Database database)
        {
            bool result = true;
            string sqlString = CreateUpdate();
            if (sqlString.Length > 0)
            {
                result = (database.ExecuteUpdate(sqlString) > 0);
                if (result)
                {
                    this._SequenceStateId_ORIG = this._SequenceStateId;
                    this.dirty = false;
                    this.SequenceStateIdDirty = false;
                    this.SequenceStateNameDirty = false;
                    this._SequenceStateName_ORIG = this._SequenceStateName;
                }
            }
            return result;
        }
        /// <summary>
        /// Throws when no database was stored by a constructor or Select method.
        /// </summary>
        public bool Update()
        {
            bool result = false;
            if (this.mySQLObject != null)
            {
                result = Update(this.mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return result;
        }
        /// <summary>
        /// This overload compares against the _ORIG values instead of the dirty flags, and the
        /// caller's "where" must include the WHERE keyword. If nothing changed, no statement is
        /// sent and the call returns true.
        /// </summary>
        public bool Update(CommonLibrary.Database.Database database, string where)
        {
            bool result = true;
            string delim = "";
            string column = "";
            string sqlString = "UPDATE SequenceState SET ";
            // Changes are found by comparing values with their _ORIG copies. This overload neither
            // clears dirty flags nor refreshes the _ORIG values, so a later CreateUpdate still
            // sees the same changes.
            if (_SequenceStateId != _SequenceStateId_ORIG)
            {
                column = string.Format("{0}SequenceStateId = {1}", delim, _SequenceStateId);
                delim = ",";
                sqlString += column;
            }
            if (_SequenceStateName != _SequenceStateName_ORIG)
            {
                var tempSequenceStateName = SequenceStateName;
                if (tempSequenceStateName == null)
                {
                    column = string.Format("{0}SequenceStateName = NULL", delim);
                }
                else
                {
                    tempSequenceStateName = tempSequenceStateName.Replace("'", "''");
                    column = string.Format("{0}SequenceStateName = '{1}'", delim, tempSequenceStateName);
                }
                delim = ",";
                sqlString += column;
            }
            sqlString += " ";
            sqlString += where;
            // With no changed column the statement is not executed and the initial true is
            // returned.
            if (delim.Length > 0)
            {
                result = (database.ExecuteUpdate(sqlString) > 0);
            }
            return result;
        }


        //-------------------------------------------------------------------------
        // InsertOrUpdate
        //-------------------------------------------------------------------------
        public CommonLibrary.Database.InsertResults InsertOrUpdate(CommonLibrary.Database.Database database)
        {
            // Checks for a row with the current SequenceStateId. A count of zero, or no result
            // rows, leads to Insert. Otherwise it calls Update, which targets the _ORIG id when
            // one is set. On the update path the bool result is wrapped as InsertResults with a
            // row count of 1 or 0.
            CommonLibrary.Database.InsertResults result = null;
            bool doInsert = true;
            string sqlString = string.Format("SELECT COUNT(*) FROM SequenceState ");
            sqlString += " WHERE ";
            sqlString += string.Format(string.Format("SequenceStateId = {0} ", SequenceStateId));
            DataTable results = database.ExecuteSelect(sqlString);
            if (results.Rows.Count > 0)
            {
                doInsert = (Convert.ToInt32(results.Rows[0][0]) == 0);
            }
            if (doInsert)
            {
                // Insert returns null when no column is flagged, and in that case this method also
                // returns null.
                result = Insert(database);
                // A null result skips this step. A valid identity
                // returned by the insert replaces the id and also becomes its _ORIG value.
                if (result != null && result.IdentityValid()) { _SequenceStateId = result.Identity32.Value; _SequenceStateId_ORIG = _SequenceStateId; }
                if ((result != null) && (result.RowCount > 0))
                {
                    this.dirty = false;
                }
            }
            else
            {
                // The Update overload without a where argument is used, so only flagged columns
                // are written.
                if (Update(database))
                {
                    result = new CommonLibrary.Database.InsertResults(1, null);
                    this.dirty = false;
                }
                else
                {
                    result = new CommonLibrary.Database.InsertResults(0, null);
                }
            }
            return result;
        }
        /// <summary>
        /// Throws when no database was stored, like the other overloads without a Database
        /// argument.
        /// </summary>
        public CommonLibrary.Database.InsertResults InsertOrUpdate()
        {
            CommonLibrary.Database.InsertResults result = null;
            if (this.mySQLObject != null)
            {
                result = InsertOrUpdate(this.mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return result;
        }


        //-------------------------------------------------------------------------
        // Delete
        //-------------------------------------------------------------------------
        public string CreateDelete()
        {
            // The statement always has a WHERE clause on one id. For example, an object loaded
            // with id 7 builds DELETE FROM SequenceState WHERE SequenceStateId = 7.
            string sqlString = "DELETE FROM SequenceState ";
            string column = "";
            sqlString += " WHERE ";
            // The delete targets the loaded id when there is one, so a changed SequenceStateId
            // still deletes the row that was loaded. MarkForDelete is not consulted here.
            column = string.Format("SequenceStateId = {0}", (_SequenceStateId_ORIG != Constants.UNDEFINEDINT) ? _SequenceStateId_ORIG : _SequenceStateId);
            sqlString += column;
            return sqlString;
        }
        /// <summary>
        /// Returns true only when at least one row was deleted. The object's fields and flags are
        /// left as they were.
        /// </summary>
        public bool Delete(CommonLibrary.Database.Database database)
        {
            bool result = true;
            string sqlString = CreateDelete();
            if (sqlString.Length > 0)
            {
                result = (database.ExecuteDelete(sqlString) > 0);
            }
            return result;
        }
        public bool Delete()
        {
            bool result = false;
            if (this.mySQLObject != null)
            {
                result = Delete(this.mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return result;
        }

        /// <summary>
        /// Unlike Update(database, where), this method adds the WHERE keyword itself, so where must
        /// hold only the condition, for example SequenceStateId &gt; 10.
        /// </summary>
        public static bool Delete(CommonLibrary.Database.Database database, string where)
        {
            bool result = true;
            string sqlString = string.Format("DELETE FROM SequenceState WHERE {0}", where);
            if (sqlString.Length > 0)
            {
                result = (database.ExecuteDelete(sqlString) > 0);
            }
            return result;
        }
        /// <summary>
        /// Uses the stored database and throws when there is none. The condition is applied as
        /// given and ignores this object's own id.
        /// </summary>
        public bool Delete(string where)
        {
            bool result = false;
            if (this.mySQLObject != null)
            {
                result = Delete(this.mySQLObject, where);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return result;
        }

    }
}
