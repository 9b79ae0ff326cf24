/*
 * Maps one row of the vEAFStatus view to an object that keeps both the loaded value and the
 * current value of each of its four columns, plus a dirty flag per column that its property setter
 * sets. Rows come in through the DataRow constructors, which use ResolveColumns to find the real
 * column names and copy each value into both the current and the _ORIG field. The SQL builders
 * then emit only changed columns, judged either by the dirty flags (CreateInsert, CreateUpdate) or
 * by comparing current values with originals (Update). The parameterless overloads use the
 * database object stored at construction or selection, and throw when none was stored.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using CommonLibrary;

namespace SYTENEX.REF.Models
{
    public class vEAFStatus
    {
        /// <summary>
        /// Limits used by the EAFName and HeatName setters, which pass input through Left with
        /// these values before storing it; values loaded from a DataRow skip the setters and are
        /// not limited.
        /// </summary>
        public static readonly int EAFNameMaxLength = 50;
        public static readonly int HeatNameMaxLength = 50;
        /// <summary>
        /// Record-level flag set by every property setter; CreateUpdate returns an empty statement
        /// while it is false, and successful Insert or UpdateNoWhereClause calls and ResetRecord
        /// clear it.
        /// </summary>
        private bool dirty;
        private bool markForDelete;
        /// <summary>
        /// Database used by the parameterless overloads; set by the database constructors, the copy
        /// constructor and the Select methods, and left null by the plain and DataRow-only
        /// constructors.
        /// </summary>
        private CommonLibrary.Database.Database mySQLObject;
        /// <summary>
        /// Logical column names, in the order ResolveColumns expects them to appear consecutively
        /// in a wide source table; they are also the keys of the dictionary it returns.
        /// </summary>
        private string[] ColumnNames = { "EAFName", "EAFStartTime", "HeatName", "HeatId" };
        /// <summary>
        /// Each column has a current value, an _ORIG value captured at load or at the last Insert or
        /// UpdateNoWhereClause for ResetRecord and Update to compare against, and a flag that marks it for CreateInsert and CreateUpdate.
        /// </summary>
        private string _EAFName;
        private string _EAFName_ORIG;
        private bool EAFNameDirty;
        private DateTime? _EAFStartTime;
        private DateTime? _EAFStartTime_ORIG;
        private bool EAFStartTimeDirty;
        /// <summary>
        /// HeatName and HeatId start at library-defined undefined markers rather than null or zero,
        /// and CreateUpdate turns the HeatName marker into SQL NULL.
        /// </summary>
        private string _HeatName = Constants.UNDEFINEDSTRING;
        private string _HeatName_ORIG = Constants.UNDEFINEDSTRING;
        private bool HeatNameDirty;
        private int _HeatId = Constants.UNDEFINEDINT;
        private int _HeatId_ORIG = Constants.UNDEFINEDINT;
        private bool HeatIdDirty;

        private bool Dirty { get => dirty; }
        private bool MarkForDelete { get => markForDelete; set => markForDelete = value; }

        public string EAFName 
        { 
            get => _EAFName; 
            // Assigning the same value still sets both flags, so the column is written even when
            // nothing really changed.
            set { _EAFName = value.Left(maxLength: EAFNameMaxLength); dirty = true; EAFNameDirty = true; } 
        }
        public DateTime? EAFStartTime 
        { 
            get => _EAFStartTime; 
            // No length limit applies here; null is allowed and becomes SQL null or NULL in the
            // generated statements.
            set { _EAFStartTime = value; dirty = true; EAFStartTimeDirty = true; } 
        }
        public string HeatName 
        { 
            get => _HeatName; 
            set { _HeatName = value.Left(maxLength: HeatNameMaxLength); dirty = true; HeatNameDirty = true; } 
        }
        public int HeatId 
        { 
            get => _HeatId; 
            // Any int is accepted, including the undefined marker, which is then written as a
            // plain number.
            set { _HeatId = value; dirty = true; HeatIdDirty = true; } 
        }

        /// <summary>
        /// Restores every column to the value captured at load and clears all flags, so a following
        /// CreateUpdate yields an empty statement; for a record built without a source row the
        /// originals are null or the undefined markers.
        /// </summary>
        public void ResetRecord()
        {
            this._EAFName = this._EAFName_ORIG;
            this.EAFNameDirty = false;
            this._EAFStartTime = this._EAFStartTime_ORIG;
            this.EAFStartTimeDirty = false;
            this._HeatName = this._HeatName_ORIG;
            this.HeatNameDirty = false;
            this._HeatId = this._HeatId_ORIG;
            this.HeatIdDirty = false;
            this.dirty = false;
            this.markForDelete = false;
        }

        /// <summary>
        /// Maps each logical column name to the source column to read. When the source table has
        /// more columns than ColumnNames, it looks for four consecutive source columns whose names
        /// start with the aliases of EAFName, EAFStartTime, HeatName and HeatId, in that order, and
        /// the first full run wins. Otherwise, or when no full run is found, each logical name maps
        /// to its alias.
        /// </summary>
        public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
        {
            string alias = "";
            Dictionary<string, string> columns = new Dictionary<string, string>();
            if(sourceRow.Table.Columns.Count > ColumnNames.Length)
            {
                int source = 0;
                int sourceMax = sourceRow.Table.Columns.Count;
                int column = 0;
                int columnMax = ColumnNames.Length;
                // Example with no aliases and source columns Id, EAFName, EAFStartTime, HeatName,
                // HeatId: "Id" does not start with "EAFName", so source moves to 1 with column
                // still 0; the next four columns each match, column reaches 4 and the loop stops
                // with a complete mapping.
                while (source < sourceMax && column < columnMax) 
                {
                    alias = GetAlias(aliases, ColumnNames[column]);
                    // This is a prefix test, so a source column named with extra trailing text
                    // after the alias also matches.
                    if (sourceRow.Table.Columns[source].ColumnName.StartsWith(alias))
                    {
                        columns.Add(ColumnNames[column], sourceRow.Table.Columns[source].ColumnName);
                        ++source;
                        ++column;
                    }
                    else
                    {
                        // A mismatch partway through a run discards the partial mapping, and
                        // matching starts again from EAFName at the same source column (the next
                        // one when no run was under way).
                        if (column == 0) ++source;
                        column = 0;
                        columns.Clear();
                    }
                }
                // The loop can stop because the source columns ran out in the middle of a run; a
                // partial mapping is dropped so the fallback below applies.
                if (column != ColumnNames.Length)
                {
                    columns.Clear();
                }
            }
            if(columns.Count == 0)
            {
                //Normal conditions where all columns exist as defined
                foreach (string column in ColumnNames)
                {
                    // The name is the alias, or the logical name when no alias applies; the
                    // constructors check that the table has it before reading.
                    columns.Add(column, GetAlias(aliases, column));
                }
            }
            return columns;
        }
        /// <summary>
        /// Returns Item2 of the first tuple whose Item1 equals columnName exactly, with case
        /// sensitivity, or columnName itself when aliases is null or has no match; for example,
        /// ("HeatId","Id") maps "HeatId" to "Id" and leaves "HeatName" unchanged.
        /// </summary>
        public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
        {
            if (aliases != null)
            {
                Tuple<string, string>? alias = Array.Find(aliases, x => x.Item1 == columnName);
                columnName = alias != null ? alias.Item2 : columnName;
            }
            return columnName;
        }
        // Constructors
        public vEAFStatus()
        {
        }
        /// <summary>
        /// Stores the database for the parameterless overloads; every column keeps its field
        /// default.
        /// </summary>
        public vEAFStatus(CommonLibrary.Database.Database database)
        {
            this.mySQLObject = database;
        }
        /// <summary>
        /// Copies the source's current values into both the current and the original fields, so the
        /// copy starts with no flags set even if the source had pending changes; it shares the
        /// source's database object.
        /// </summary>
        public vEAFStatus(vEAFStatus source)
        {
            this._EAFName = source.EAFName;
            this._EAFName_ORIG = this._EAFName;
            this._EAFStartTime = source.EAFStartTime;
            this._EAFStartTime_ORIG = this._EAFStartTime;
            this._HeatName = source.HeatName;
            this._HeatName_ORIG = this._HeatName;
            this._HeatId = source.HeatId;
            this._HeatId_ORIG = this._HeatId;
            this.mySQLObject = source.mySQLObject;
        }
        /// <summary>
        /// Each column is read only when the table contains the resolved name; the
        /// DataColumnCollection indexer returns null for a missing name, which leaves the field at
        /// its default. The original is then set to the same value, so a freshly loaded record has
        /// nothing pending.
        /// </summary>
        public vEAFStatus(DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string alias = "";
            Dictionary<string, string> columns = ResolveColumns(sourceRow, aliases);
            if (columns != null)
            {
                columns.TryGetValue("EAFName", out alias);
                if (sourceRow.Table.Columns[alias] != null) { this._EAFName = sourceRow.Field<string>(alias); }
                this._EAFName_ORIG = this._EAFName;
                columns.TryGetValue("EAFStartTime", out alias);
                if (sourceRow.Table.Columns[alias] != null) { this._EAFStartTime = sourceRow.Field<DateTime?>(alias); }
                this._EAFStartTime_ORIG = this._EAFStartTime;
                columns.TryGetValue("HeatName", out alias);
                if (sourceRow.Table.Columns[alias] != null) { this._HeatName = sourceRow.Field<string>(alias); }
                this._HeatName_ORIG = this._HeatName;
                columns.TryGetValue("HeatId", out alias);
                if (sourceRow.Table.Columns[alias] != null) { this._HeatId = sourceRow.Field<int>(alias); }
                this._HeatId_ORIG = this._HeatId;
            }
        }
        /// <summary>
        /// Same loading as the DataRow constructor, but it also stores the database so the
        /// parameterless overloads work.
        /// </summary>
        public vEAFStatus(CommonLibrary.Database.Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string alias = "";
            Dictionary<string, string> columns = ResolveColumns(sourceRow, aliases);
            if (columns != null)
            {
                this.mySQLObject = database;
                columns.TryGetValue("EAFName", out alias);
                if (sourceRow.Table.Columns[alias] != null) { this._EAFName = sourceRow.Field<string>(alias); }
                this._EAFName_ORIG = this._EAFName;
                columns.TryGetValue("EAFStartTime", out alias);
                if (sourceRow.Table.Columns[alias] != null) { this._EAFStartTime = sourceRow.Field<DateTime?>(alias); }
                this._EAFStartTime_ORIG = this._EAFStartTime;
                columns.TryGetValue("HeatName", out alias);
                if (sourceRow.Table.Columns[alias] != null) { this._HeatName = sourceRow.Field<string>(alias); }
                this._HeatName_ORIG = this._HeatName;
                columns.TryGetValue("HeatId", out alias);
                if (sourceRow.Table.Columns[alias] != null) { this._HeatId = sourceRow.Field<int>(alias); }
                this._HeatId_ORIG = this._HeatId;
            }
        }

        // Select methods
        public static vEAFStatus? SelectOne(CommonLibrary.Database.Database database)
        {
            vEAFStatus? objT = null;
            string sqlStmt = "SELECT * FROM vEAFStatus";
            System.Data.DataTable results = database.ExecuteSelect(sqlStmt);
            if (results.Rows.Count > 0)
            {
                objT = new vEAFStatus(results.Rows[0]);
                objT.mySQLObject = database;
            }
            return objT;
        }
        public static void SelectMax()
        {
        }
        /// <summary>
        /// Builds the query with optional TOP, WHERE and ORDER BY, and inserts where and orderBy as
        /// SQL text. For example, rowCount 5, where "HeatId &gt; 10" and orderBy "EAFName" give
        /// SELECT TOP 5 * FROM vEAFStatus WHERE HeatId &gt; 10 ORDER BY EAFName. A rowCount of zero
        /// or less omits TOP, and an empty result gives an empty list.
        /// </summary>
        public static List<vEAFStatus> SelectMany(CommonLibrary.Database.Database database, string where = "", string orderBy = "",
            int rowCount = 0)
        {
            List<vEAFStatus> objList = new List<vEAFStatus>();
            string sqlStmt = "";
            if (rowCount > 0)
            {
                if (where.Length > 0)
                    sqlStmt = string.Format("SELECT TOP {0} * FROM vEAFStatus WHERE {1}", rowCount, where);
                else
                    sqlStmt = string.Format("SELECT TOP {0} * FROM vEAFStatus", rowCount);
            }
            else
            {
                if (where.Length > 0)
                    sqlStmt = string.Format("SELECT * FROM vEAFStatus WHERE {0}", where);
                else
                    sqlStmt = string.Format("SELECT * FROM vEAFStatus");
            }
            if (orderBy.Length > 0) sqlStmt += string.Format(" ORDER BY {0}", orderBy);
            System.Data.DataTable results = database.ExecuteSelect(sqlStmt);
            foreach (System.Data.DataRow dataRow in results.Rows)
            {
                // Uses the alias-free DataRow constructor and attaches the database afterwards, so
                // each record supports the parameterless overloads.
                vEAFStatus objT = new vEAFStatus(dataRow);
                objT.mySQLObject = database;
                objList.Add(objT);
            }
            return objList;
        }

        // Insert methods
        public string CreateInsert()
        {
            string sqlStmt = "INSERT INTO vEAFStatus";
            string columns = "(";
            string value = " VALUES (";
            string _delimiter = "";

            if (this.EAFNameDirty)
            {
                columns = String.Format("{0}{1}EAFName", columns, _delimiter);
                string val = this.EAFName;
                // Doubling single quotes keeps the value inside its SQL string literal.
                val = val?.Replace("'", "''");
                value = val == null ? String.Format("{0}{1}null", value, _delimiter) : String.Format("{0}{1}'{2}'", value, _delimiter, val);
                _delimiter = ",";
            }
            if (this.EAFStartTimeDirty)
            {
                columns = String.Format("{0}{1}EAFStartTime", columns, _delimiter);
                if (this._EAFStartTime == null)
                {
                    value = String.Format("{0}{1}null", value, _delimiter);
                }
                else
                {
                    value = String.Format("{0}{1}'{2}'", value, _delimiter, this._EAFStartTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                }
                _delimiter = ",";
            }
            if (this.HeatNameDirty)
            {
                columns = String.Format("{0}{1}HeatName", columns, _delimiter);
                string val = this.HeatName;
                val = val?.Replace("'", "''");
                value = val == null ? String.Format("{0}{1}null", value, _delimiter) : String.Format("{0}{1}'{2}'", value, _delimiter, val);
                _delimiter = ",";
            }
            if (this.HeatIdDirty)
            {
                columns = String.Format("{0}{1}HeatId", columns, _delimiter);
                value = String.Format("{0}{1}{2}", value, _delimiter, this._HeatId);
                _delimiter = ",";
            }
            sqlStmt += columns + ")";
            sqlStmt += value + ")";
            return _delimiter.Length > 0 ? sqlStmt : "";
        }
        /// <summary>
        /// Flags are cleared only when the database reports at least one inserted row; after a
        /// failure they stay set, so a retry sends the same columns.
        /// </summary>
        public CommonLibrary.Database.InsertResults? Insert(CommonLibrary.Database.Database database)
        {
            CommonLibrary.Database.InsertResults? _results = null;
            string sqlStmt = this.CreateInsert();
            if (sqlStmt.Length > 0)
            {
                _results = database.ExecuteInsert(sqlStmt);
                if (_results != null && _results.RowCount > 0)
                {
                    this.dirty = false;
                    this.EAFNameDirty = false;
                    this.EAFStartTimeDirty = false;
                    this.HeatNameDirty = false;
                    this.HeatIdDirty = false;
                    this._EAFName_ORIG = this._EAFName;
                    this._EAFStartTime_ORIG = this._EAFStartTime;
                    this._HeatName_ORIG = this._HeatName;
                    this._HeatId_ORIG = this._HeatId;
                }
            }
            return _results;
        }
        /// <summary>
        /// Uses the stored database and throws when none was stored.
        /// </summary>
        public CommonLibrary.Database.InsertResults? Insert()
        {
            CommonLibrary.Database.InsertResults? _results = null;
            if (this.mySQLObject != null)
            {
                _results = this.Insert(this.mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return _results;
        }

        // Update methods
        public string CreateUpdate()
        {
            string sqlStmt = "";
            if (dirty)
            {
                dirty = false;
                string _delimiter = "";
                string values = "";
                sqlStmt = "UPDATE vEAFStatus SET ";
                if (this.EAFNameDirty)
                {
                    dirty = true;
                    // A null EAFName is written as SQL NULL instead of a quoted string.
                    if (this._EAFName == null)
                    {
                        values = String.Format("{0}EAFName = NULL", _delimiter, this._EAFName);
                    }
                    else
                    {
                        string val = this.EAFName;
                        val = val.Replace("'", "''");
                        values = String.Format("{0}EAFName = '{1}'", _delimiter, val);
                    }
                    _delimiter = ",";
                    sqlStmt += values;
                }
                if (this.EAFStartTimeDirty)
                {
                    dirty = true;
                    if (this._EAFStartTime == null)
                    {
                        values = String.Format("{0}EAFStartTime = NULL", _delimiter, this._EAFStartTime);
                    }
                    else
                    {
                        values = String.Format("{0}EAFStartTime = '{1}'", _delimiter, this._EAFStartTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    _delimiter = ",";
                    sqlStmt += values;
                }
                if (this.HeatNameDirty)
                {
                    dirty = true;
                    // HeatName holding the undefined marker is written as NULL, so the marker
                    // itself never reaches the column.
                    if (this._HeatName == Constants.UNDEFINEDSTRING)
                    {
                        values = String.Format("{0}HeatName = NULL", _delimiter, this._HeatName);
                    }
                    else
                    {
                        string val = this.HeatName;
                        val = val?.Replace("'", "''");
                        values = val == null ? String.Format("{0}HeatName = NULL", _delimiter) : String.Format("{0}HeatName = '{1}'", _delimiter, val);
                    }
                    _delimiter = ",";
                    sqlStmt += values;
                }
                if (this.HeatIdDirty)
                {
                    dirty = true;
                        values = String.Format("{0}HeatId = {1}", _delimiter, this._HeatId);
                    _delimiter = ",";
                    sqlStmt += values;
                }
            }
            if (!dirty) { sqlStmt = ""; }   // set sqlStmt to empty string if all variables match the database values
            return sqlStmt;
        }
        /// <summary>
        /// Returns true without contacting the database when nothing is flagged. Otherwise it
        /// returns true only when at least one row was affected, and then clears all flags. Because
        /// the statement has no WHERE clause, it applies to every row of vEAFStatus.
        /// </summary>
        public bool UpdateNoWhereClause(CommonLibrary.Database.Database database)
        {
            bool _results = true;
            string sqlStmt = this.CreateUpdate();
            if (sqlStmt.Length > 0)
            {
                _results = (database.ExecuteUpdate(sqlStmt) > 0);
                if (_results)
                {
                    this.dirty = false;
                    this.EAFNameDirty = false;
                    this.EAFStartTimeDirty = false;
                    this.HeatNameDirty = false;
                    this.HeatIdDirty = false;
                    this._EAFName_ORIG = this._EAFName;
                    this._EAFStartTime_ORIG = this._EAFStartTime;
                    this._HeatName_ORIG = this._HeatName;
                    this._HeatId_ORIG = this._HeatId;
                }
            }
            return _results;
        }
        /// <summary>
        /// Uses the stored database and throws when none was stored.
        /// </summary>
        public bool UpdateNoWhereClause()
        {
            bool _results = false;
            if (this.mySQLObject != null)
            {
                _results = this.UpdateNoWhereClause(this.mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return _results;
        }

        /// <summary>
        /// Picks columns by comparing current values with the _ORIG values captured at load or at
        /// the last save, so a column set back to its original value is left out. It neither reads nor clears the dirty
        /// flags and does not refresh the originals. where is appended after a space as given, so
        /// it must include the WHERE keyword. Example: HeatId changed from 3 to 4 with where "WHERE
        /// EAFName = 'X'" gives UPDATE vEAFStatus SET HeatId = 4 WHERE EAFName = 'X'.
        /// </summary>
        public bool Update(CommonLibrary.Database.Database database, string where)
        {
            bool _results = true;
            string _delimiter = "";
            string values = "";
            string sqlStmt = "UPDATE vEAFStatus SET ";
            if (this._EAFName != this._EAFName_ORIG)
            {
                string val = this.EAFName;
                val = val?.Replace("'", "''");
                values = val == null ? String.Format("{0}EAFName = NULL", _delimiter) : String.Format("{0}EAFName = '{1}'", _delimiter, val);
                _delimiter = ",";
                sqlStmt += values;
            }
            // The values count as different when exactly one side is null or both have values that
            // differ; two nulls count as equal.
            if(this._EAFStartTime.HasValue != this._EAFStartTime_ORIG.HasValue ||
                (this._EAFStartTime.HasValue
                    && this._EAFStartTime.GetValueOrDefault() != this._EAFStartTime_ORIG.GetValueOrDefault()))
                {
                values = this._EAFStartTime == null ? String.Format("{0}EAFStartTime = NULL", _delimiter) : String.Format("{0}EAFStartTime = '{1}'", _delimiter, this._EAFStartTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                _delimiter = ",";
                sqlStmt += values;
            }
            if (this._HeatName != this._HeatName_ORIG)
            {
                string val = this.HeatName;
                val = val?.Replace("'", "''");
                values = val == null ? String.Format("{0}HeatName = NULL", _delimiter) : String.Format("{0}HeatName = '{1}'", _delimiter, val);
                _delimiter = ",";
                sqlStmt += values;
            }
            if (this._HeatId != this._HeatId_ORIG)
            {
                values = String.Format("{0}HeatId = {1}", _delimiter, this._HeatId);
                _delimiter = ",";
                sqlStmt += values;
            }
            sqlStmt += " ";
            sqlStmt += where;
            if (_delimiter.Length > 0)
            {
                _results = (database.ExecuteUpdate(sqlStmt) > 0);
            }
            return _results;
        }
        /// <summary>
        /// Counts every row in the view. When the view is empty, or the count query returns no row,
        /// it inserts this record; otherwise it runs the unfiltered update. An update outcome is
        /// wrapped as an InsertResults with a row count of 1 or 0 and no identity.
        /// </summary>
        public CommonLibrary.Database.InsertResults? InsertOrUpdateNoWhereClause(CommonLibrary.Database.Database database)
        {
            CommonLibrary.Database.InsertResults? _results = null;
            bool bInsert = true;
            string sqlStmt = $"SELECT COUNT(*) FROM vEAFStatus ";
            System.Data.DataTable results = database.ExecuteSelect(sqlStmt);
            if (results.Rows.Count > 0) { bInsert = Convert.ToInt32(results.Rows[0][0]) == 0; }
            if (bInsert)
            {
                _results = Insert(database);
                _results?.IdentityValid();
                if (_results != null && _results.RowCount > 0) { this.dirty = false; }
            }
            else
            {
                // When nothing is flagged, UpdateNoWhereClause returns true without touching the
                // database, so this path still reports one row.
                if (this.UpdateNoWhereClause(database))
                {
                    _results = new CommonLibrary.Database.InsertResults(1, null, false);
                    this.dirty = false;
                }
                else
                {
                    _results = new CommonLibrary.Database.InsertResults(0, null, false);
                }
            }
            return _results;
        }
        /// <summary>
        /// Uses the stored database and throws when none was stored.
        /// </summary>
        public CommonLibrary.Database.InsertResults? InsertOrUpdateNoWhereClause()
        {
            CommonLibrary.Database.InsertResults? _results = null;
            if (this.mySQLObject != null)
            {
                _results = this.InsertOrUpdateNoWhereClause(this.mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return _results;
        }

        // Delete methods
        public string CreateDelete()
        {
            string sqlStmt = "DELETE FROM vEAFStatus ";
            string where = $"";
            if (where.Length == 0)
                throw new Exception("No unique key exists for this table.  Cannot call CreateDelete");
            return sqlStmt;
        }

        /// <summary>
        /// Runs CreateDelete's statement and returns true only when at least one row was removed;
        /// any exception from CreateDelete reaches the caller unhandled.
        /// </summary>
        public bool DeleteNoWhereClause(CommonLibrary.Database.Database database)
        {
            bool _results = true;
            string sqlStmt = this.CreateDelete();
            if (sqlStmt.Length > 0)
            {
                _results = (database.ExecuteDelete(sqlStmt) > 0);
            }
            return _results;
        }
        public bool DeleteNoWhereClause()
        {
            bool _results = false;
            if (this.mySQLObject != null)
            {
                _results = this.DeleteNoWhereClause(this.mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return _results;
        }

        /// <summary>
        /// Unlike Update, this adds the WHERE keyword itself, so where holds only the condition;
        /// for example, "HeatId = 4" gives DELETE FROM vEAFStatus WHERE HeatId = 4. It returns true
        /// only when at least one row was deleted.
        /// </summary>
        public static bool Delete(CommonLibrary.Database.Database database, string where)
        {
            bool _results = true;
            string sqlStmt = string.Format("DELETE FROM vEAFStatus WHERE {0}", where);
            if (sqlStmt.Length > 0)
            {
                _results = (database.ExecuteDelete(sqlStmt) > 0);
            }
            return _results;
        }

        /// <summary>
        /// Uses the stored database and throws when none was stored; this record's own values play
        /// no part in the condition.
        /// </summary>
        public bool Delete(string where)
        {
            bool _results = false;
            if (this.mySQLObject != null)
            {
                _results = vEAFStatus.Delete(this.mySQLObject, where);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return _results;
        }

    }
}
