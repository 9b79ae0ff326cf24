/*
 * Maps one row of the MetricTypeLimit table, keyed by the pair MetricTypeId and ComponentTypeId,
 * to an object, and builds SQL text to read, insert, update and delete such rows through a
 * Database object. Each column has a current value, an _ORIG baseline taken at load or after the
 * last successful save, and a per-column dirty flag that its setter raises. Instances come from a
 * DataRow, with ResolveColumns matching plain, aliased or prefixed column names, or from a copy.
 * The Create methods turn the flags into SQL, and Insert and Update run it, then clear the flags
 * and refresh the baselines. The parameterless Insert, Update, InsertOrUpdate and Delete overloads
 * need a Database stored by a constructor or by SelectOne or SelectMany.
 */
using System;
using System.Collections.Generic;
using CommonLibrary.Database;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Xml.Serialization;

namespace SYTENEX.REF.Models
{
    //#version: 1.0.0 [DO NOT DELETE OR MODIFY THIS LINE]
    public class MetricTypeLimit
    {
        #region Fields
        /// <summary>
        /// True once any property setter has run since load or the last successful save.
        /// CreateUpdate returns no SQL unless this flag and at least one per-column flag are set.
        /// </summary>
        private bool dirty = false;
        private bool markForDelete = false;
        /// <summary>
        /// Database used by the parameterless CRUD overloads. It stays null after the default
        /// constructor and the DataRow-only constructor until SelectOne or SelectMany assigns it.
        /// </summary>
        private Database mySQLObject = null;

        // MetricTypeLimit: Property dirty flags
        private bool MetricTypeIdDirty = false;
        private bool ComponentTypeIdDirty = false;
        private bool _IsRelevant = false;
        /// <summary>
        /// The _ORIG fields are the baseline. ResetRecord restores them, the WHERE clauses of
        /// CreateUpdate and CreateDelete use the key baselines to find the stored row, and
        /// Update(database, where) compares against them.
        /// </summary>
        private bool _IsRelevant_ORIG = false;
        private bool IsRelevantDirty = false;
        private decimal? _Limit1 = null;
        private decimal? _Limit1_ORIG = null;
        private bool Limit1Dirty = false;
        private decimal? _Limit2 = null;
        private decimal? _Limit2_ORIG = null;
        private bool Limit2Dirty = false;
        /// <summary>
        /// The order matters to ResolveColumns, which looks for source columns in exactly this
        /// sequence.
        /// </summary>
        private string[] ColumnNames = new string[] { "MetricTypeId", "ComponentTypeId", "IsRelevant", "Limit1", "Limit2" };
        #endregion //Fields

        #region Properties

        // DB Column: MetricTypeId
        // Type: int
        private int _MetricTypeId = Constants.UNDEFINEDINT;
        private int _MetricTypeId_ORIG = Constants.UNDEFINEDINT;
        /// <summary>
        /// Only read inside the class. The public setters and the save methods write the backing
        /// field directly.
        /// </summary>
        private bool Dirty
        {
            get { return dirty; }
        }
        private bool MarkForDelete
        {
            get { return markForDelete; }
            set { markForDelete = value; }
        }

        public int MetricTypeId
        {
            get { return _MetricTypeId; }
            // Every assignment marks the column dirty, even when the value is unchanged, so that
            // column is then written by CreateInsert and CreateUpdate.
            set { _MetricTypeId = value; dirty = true; MetricTypeIdDirty = true; }
        }
        // DB Column: ComponentTypeId
        // Type: int
        private int _ComponentTypeId = Constants.UNDEFINEDINT;
        private int _ComponentTypeId_ORIG = Constants.UNDEFINEDINT;

        public int ComponentTypeId
        {
            get { return _ComponentTypeId; }
            set { _ComponentTypeId = value; dirty = true; ComponentTypeIdDirty = true; }
        }
        // DB Column: IsRelevant
        // Type: bool
        public bool IsRelevant
        {
            get { return _IsRelevant; }
            set { _IsRelevant = value; dirty = true; IsRelevantDirty = true; }
        }
        // DB Column: Limit1
        // Type: decimal
        public decimal? Limit1
        {
            get { return _Limit1; }
            set { _Limit1 = value; dirty = true; Limit1Dirty = true; }
        }
        // DB Column: Limit2
        // Type: decimal
        public decimal? Limit2
        {
            get { return _Limit2; }
            set { _Limit2 = value; dirty = true; Limit2Dirty = true; }
        }


        #endregion //Properties

        #region Business Logic
        /// <summary>
        /// Discards unsaved property changes by restoring the values loaded at construction or last
        /// saved and clearing all flags, including the delete mark.
        /// </summary>
        public void ResetRecord()
        {
            _MetricTypeId = _MetricTypeId_ORIG;
            MetricTypeIdDirty = false;
            _ComponentTypeId = _ComponentTypeId_ORIG;
            ComponentTypeIdDirty = false;
            _IsRelevant = _IsRelevant_ORIG;
            IsRelevantDirty = false;
            _Limit1 = _Limit1_ORIG;
            Limit1Dirty = false;
            _Limit2 = _Limit2_ORIG;
            Limit2Dirty = false;
            dirty = false;
            markForDelete = false;
        }

        /// <summary>
        /// Maps each name in ColumnNames to the source column that holds it. A scan is tried only
        /// when the table has more columns than this class, for example a joined result. Otherwise,
        /// or when no complete run is found, each name maps to its alias or to itself. The result
        /// never is null and always holds all five keys.
        /// </summary>
        public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
        {
            var targetCol = "";
            Dictionary<string, string> columns = new Dictionary<string, string>();
            // Example: columns Id, MetricTypeId1, ComponentTypeId1, IsRelevant1, Limit11, Limit21.
            // That is 6 columns against 5, so scanning runs. Id fails against MetricTypeId at
            // index 0 and is skipped. The next five columns match in order by StartsWith, so
            // MetricTypeId maps to MetricTypeId1, Limit1 maps to Limit11, and so on.
            if (sourceRow.Table.Columns.Count > ColumnNames.Length)
            {
                int sourceIdx = 0;
                var sourceMax = sourceRow.Table.Columns.Count;
                int targetIdx = 0;
                var targetMax = ColumnNames.Length;
                // The loop ends at the first full run of five, because targetIdx then reaches
                // targetMax, so an earlier matching group wins over a later one.
                while (sourceIdx < sourceMax && targetIdx < targetMax)
                {
                    targetCol = GetAlias(aliases, ColumnNames[targetIdx]);
                    // StartsWith is a prefix test. A source column passes when its name begins
                    // with the expected name, so extra trailing characters are accepted.
                    if (sourceRow.Table.Columns[sourceIdx].ColumnName.StartsWith(targetCol))
                    {
                        columns.Add(ColumnNames[targetIdx], sourceRow.Table.Columns[sourceIdx].ColumnName);
                        sourceIdx++;
                        targetIdx++;
                        // found match - move on
                    }
                    else
                    {
                        // On a mismatch the run restarts from the first name, retrying this source
                        // column when a partial run is discarded.
                        if (targetIdx == 0) sourceIdx++;
                        targetIdx = 0;
                        columns.Clear();
                    }
                }
                // A run cut off by the end of the source columns is discarded, which sends control
                // to the fallback below.
                if (targetIdx != ColumnNames.Length)
                {
                    columns.Clear();
                }
            }
            if (columns.Count == 0)
            {
                foreach (string columnName in ColumnNames)
                {
                    columns.Add(columnName, GetAlias(aliases, columnName));
                }
            }
            return columns;
        }

        /// <summary>
        /// Returns Item2 of the first alias whose Item1 equals columnName exactly, which is
        /// case-sensitive. If aliases is null or nothing matches, the name is returned unchanged.
        /// </summary>
        public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
        {
            if (aliases != null)
            {
                Tuple<string, string> alias = Array.Find(aliases, x => x.Item1 == columnName);
                columnName = alias != null ? alias.Item2 : columnName;
            }
            return columnName;
        }
        #endregion //Business Logic

        #region Constructors

        /// <summary>
        /// All fields keep their defaults. Keys are Constants.UNDEFINEDINT and no Database is
        /// attached, so the parameterless CRUD overloads throw until one is set.
        /// </summary>
        public MetricTypeLimit() { }

        public MetricTypeLimit(Database database)
        {
            this.mySQLObject = database;
        }

        /// <summary>
        /// Copies the source's current values into both the current and the _ORIG fields, with
        /// every dirty flag left false. Any unsaved edits in the source become the baseline of the
        /// copy, and CreateInsert and CreateUpdate on the copy return empty strings until a
        /// property is set again.
        /// </summary>
        public MetricTypeLimit(MetricTypeLimit source)
        {
            _MetricTypeId = source.MetricTypeId;
            _MetricTypeId_ORIG = this._MetricTypeId;

            _ComponentTypeId = source.ComponentTypeId;
            _ComponentTypeId_ORIG = this._ComponentTypeId;

            _IsRelevant = source.IsRelevant;
            _IsRelevant_ORIG = this._IsRelevant;

            _Limit1 = source.Limit1;
            _Limit1_ORIG = this._Limit1;

            _Limit2 = source.Limit2;
            _Limit2_ORIG = this._Limit2;

            mySQLObject = source.mySQLObject;
        }

        /// <summary>
        /// Because ResolveColumns always returns all five keys, each TryGetValue yields a name. A
        /// column the table lacks makes the indexer return null, and the field keeps its default.
        /// Each _ORIG is set after its value, so a freshly loaded object has no dirty flags.
        /// </summary>
        public MetricTypeLimit(DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string targetCol = "";
            var columns = ResolveColumns(sourceRow, aliases);
            if (columns != null)
            {
                columns.TryGetValue("MetricTypeId", out targetCol);
                if (sourceRow.Table.Columns[targetCol] != null)
                {
                    // Field<int> throws on a DBNull value, so a null key or IsRelevant cell fails
                    // construction. The Limit columns use decimal? and read DBNull as null.
                    _MetricTypeId = sourceRow.Field<int>(targetCol);
                }
                _MetricTypeId_ORIG = this._MetricTypeId;

                columns.TryGetValue("ComponentTypeId", out targetCol);
                if (sourceRow.Table.Columns[targetCol] != null)
                {
                    _ComponentTypeId = sourceRow.Field<int>(targetCol);
                }
                _ComponentTypeId_ORIG = this._ComponentTypeId;

                columns.TryGetValue("IsRelevant", out targetCol);
                if (sourceRow.Table.Columns[targetCol] != null)
                {
                    _IsRelevant = sourceRow.Field<bool>(targetCol);
                }
                _IsRelevant_ORIG = this._IsRelevant;

                columns.TryGetValue("Limit1", out targetCol);
                if (sourceRow.Table.Columns[targetCol] != null)
                {
                    _Limit1 = sourceRow.Field<decimal?>(targetCol);
                }
                _Limit1_ORIG = this._Limit1;

                columns.TryGetValue("Limit2", out targetCol);
                if (sourceRow.Table.Columns[targetCol] != null)
                {
                    _Limit2 = sourceRow.Field<decimal?>(targetCol);
                }
                _Limit2_ORIG = this._Limit2;

            }
        }

        /// <summary>
        /// Same loading as the DataRow constructor, and it also stores the database for the
        /// parameterless overloads. The check on columns always passes because ResolveColumns never
        /// returns null.
        /// </summary>
        public MetricTypeLimit(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string targetCol = "";
            var columns = ResolveColumns(sourceRow, aliases);
            if (columns != null)
            {
                this.mySQLObject = database;
                columns.TryGetValue("MetricTypeId", out targetCol);
                if (sourceRow.Table.Columns[targetCol] != null)
                {
                    _MetricTypeId = sourceRow.Field<int>(targetCol);
                }
                _MetricTypeId_ORIG = this._MetricTypeId;

                columns.TryGetValue("ComponentTypeId", out targetCol);
                if (sourceRow.Table.Columns[targetCol] != null)
                {
                    _ComponentTypeId = sourceRow.Field<int>(targetCol);
                }
                _ComponentTypeId_ORIG = this._ComponentTypeId;

                columns.TryGetValue("IsRelevant", out targetCol);
                if (sourceRow.Table.Columns[targetCol] != null)
                {
                    _IsRelevant = sourceRow.Field<bool>(targetCol);
                }
                _IsRelevant_ORIG = this._IsRelevant;

                columns.TryGetValue("Limit1", out targetCol);
                if (sourceRow.Table.Columns[targetCol] != null)
                {
                    _Limit1 = sourceRow.Field<decimal?>(targetCol);
                }
                _Limit1_ORIG = this._Limit1;

                columns.TryGetValue("Limit2", out targetCol);
                if (sourceRow.Table.Columns[targetCol] != null)
                {
                    _Limit2 = sourceRow.Field<decimal?>(targetCol);
                }
                _Limit2_ORIG = this._Limit2;

            }
        }

        #endregion //Constructors

        #region Database CRUD Operations

        // Select Single
        public static MetricTypeLimit SelectOne(Database database, int MetricTypeId, int ComponentTypeId)
        {
            // Returns null when no row matches. When several rows match, only the first is used.
            MetricTypeLimit result = null;

            string sql = "SELECT * FROM MetricTypeLimit WHERE ";
            sql += $"MetricTypeId = {MetricTypeId}";
            sql += $" AND ComponentTypeId = {ComponentTypeId}";
            DataTable sqlResults = database.ExecuteSelect(sql);

            if (sqlResults.Rows.Count > 0)
            {
                // No aliases are passed, so the column names come from the ResolveColumns scan or
                // from its plain-name fallback.
                result = new MetricTypeLimit(sqlResults.Rows[0]);
                result.mySQLObject = database;
            }
            return result;
        }

        public static void SelectMax()
        {
        }

        // Select Many
        public static List<MetricTypeLimit> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            // where and orderBy are inserted as raw SQL text without the keywords, and rowCount
            // above zero adds TOP. Example: rowCount 10, where "IsRelevant = 1", orderBy "Limit1"
            // gives "SELECT TOP 10 * FROM MetricTypeLimit WHERE IsRelevant = 1 ORDER BY Limit1".
            // No rows gives an empty list.
            var objects = new List<MetricTypeLimit>();

            string sql = "";
            if (rowCount > 0)
            {
                if (where.Length > 0)
                {
                    sql = $"SELECT TOP {rowCount} * FROM MetricTypeLimit WHERE {where}";
                }
                else
                {
                    sql = $"SELECT TOP {rowCount} * FROM MetricTypeLimit";
                }
            }
            else
            {
                if (where.Length > 0)
                {
                    sql = $"SELECT * FROM MetricTypeLimit WHERE {where}";
                }
                else
                {
                    sql = $"SELECT * FROM MetricTypeLimit";
                }
            }
            if (orderBy.Length > 0)
            {
                sql += $" ORDER BY {orderBy}";
            }
            DataTable sqlResults = database.ExecuteSelect(sql);
            foreach (DataRow record in sqlResults.Rows)
            {
                var sqlObject = new MetricTypeLimit(record);
                sqlObject.mySQLObject = database;
                objects.Add(sqlObject);
            }
            return objects;
        }

        // Insert Single
        public string CreateInsert()
        {

            // Only dirty columns are listed, so columns never set are left out and take the
            // table's defaults. Example: MetricTypeId = 3 and Limit1 = null give "INSERT INTO
            // MetricTypeLimit(MetricTypeId,Limit1) VALUES (3,null)".
            string sql = "INSERT INTO MetricTypeLimit";
            string fields = $"(";
            string values = $" VALUES (";
            string delimiter = "";

            if (MetricTypeIdDirty)
            {
                fields += $"{delimiter}MetricTypeId";
                values += $"{delimiter}{_MetricTypeId}";
                delimiter = ",";
            }

            if (ComponentTypeIdDirty)
            {
                fields += $"{delimiter}ComponentTypeId";
                values += $"{delimiter}{_ComponentTypeId}";
                delimiter = ",";
            }

            if (IsRelevantDirty)
            {
                fields += $"{delimiter}IsRelevant";
                // Booleans are written as 1 or 0.
                values += $"{delimiter}{(_IsRelevant ? 1 : 0)}";
                delimiter = ",";
            }

            if (Limit1Dirty)
            {
                fields += $"{delimiter}Limit1";
                if (_Limit1 == null)
                {
                    values += $"{delimiter}null";
                }
                else
                {
                    // InvariantCulture keeps the decimal point a dot whatever the thread culture,
                    // so 2.5 is never written as 2,5.
                    values += $"{delimiter}{_Limit1.Value.ToString(CultureInfo.InvariantCulture)}";
                }
                delimiter = ",";
            }

            if (Limit2Dirty)
            {
                fields += $"{delimiter}Limit2";
                if (_Limit2 == null)
                {
                    values += $"{delimiter}null";
                }
                else
                {
                    values += $"{delimiter}{_Limit2.Value.ToString(CultureInfo.InvariantCulture)}";
                }
                delimiter = ",";
            }

            // An empty delimiter means no column was dirty. That is the case for objects just
            // loaded or copied, and Insert then skips the database and returns null.
            if (delimiter.Length == 0)
            {
                return "";
            }
            sql += fields + ")";
            sql += values + ")";
            return sql;
        }
        /// <summary>
        /// Returns null when there was nothing to insert. It also returns null if ExecuteInsert
        /// does so, and then the flags are not cleared.
        /// </summary>
        public InsertResults Insert(Database database)
        {
            InsertResults results = null;
            string sql = CreateInsert();
            if (sql.Length > 0)
            {
                results = database.ExecuteInsert(sql);
                if (results != null && results.RowCount > 0)
                {
                    // After a reported insert the written values become the new baseline, so later
                    // updates locate the row by these keys.
                    dirty = false;
                    MetricTypeIdDirty = false;
                    ComponentTypeIdDirty = false;
                    IsRelevantDirty = false;
                    Limit1Dirty = false;
                    Limit2Dirty = false;
                    _MetricTypeId_ORIG = _MetricTypeId;
                    _ComponentTypeId_ORIG = _ComponentTypeId;
                    _IsRelevant_ORIG = _IsRelevant;
                    _Limit1_ORIG = _Limit1;
                    _Limit2_ORIG = _Limit2;
                }

            }
            return results;
        }
        /// <summary>
        /// Throws when no Database was attached by a constructor or a Select method.
        /// </summary>
        public InsertResults Insert()
        {
            InsertResults results = null;
            if (mySQLObject != null)
            {
                results = Insert(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return results;
        }

        // Update
        public string CreateUpdate()
        {
            // The dirty flag is cleared and then set again by each column flag found. If dirty was
            // set with no column flag, it stays false and the SQL is blanked below.
            string sql = "";

            if (dirty)
            {
                dirty = false;
                string delimiter = "";
                string set = "";

                sql = $"UPDATE MetricTypeLimit SET ";
                // Example: only Limit2 changed to 7 on a row loaded with keys 4 and 9 gives
                // "UPDATE MetricTypeLimit SET Limit2 = 7 WHERE MetricTypeId = 4 AND
                // ComponentTypeId = 9".
                if (MetricTypeIdDirty)
                {
                    dirty = true;
                    set = $"{delimiter}MetricTypeId = {_MetricTypeId}";
                    delimiter = ",";
                    sql += set;
                }

                if (ComponentTypeIdDirty)
                {
                    dirty = true;
                    set = $"{delimiter}ComponentTypeId = {_ComponentTypeId}";
                    delimiter = ",";
                    sql += set;
                }

                if (IsRelevantDirty)
                {
                    dirty = true;
                    set = $"{delimiter}IsRelevant = {(_IsRelevant ? 1 : 0)}";
                    delimiter = ",";
                    sql += set;
                }

                if (Limit1Dirty)
                {
                    dirty = true;
                    if (_Limit1 == null)
                    {
                        set = $"{delimiter}Limit1 = NULL";
                    }
                    else
                    {
                        set = $"{delimiter}Limit1 = {_Limit1.Value.ToString(CultureInfo.InvariantCulture)}";
                    }
                    delimiter = ",";
                    sql += set;
                }

                if (Limit2Dirty)
                {
                    dirty = true;
                    if (_Limit2 == null)
                    {
                        set = $"{delimiter}Limit2 = NULL";
                    }
                    else
                    {
                        set = $"{delimiter}Limit2 = {_Limit2.Value.ToString(CultureInfo.InvariantCulture)}";
                    }
                    delimiter = ",";
                    sql += set;
                }


            // The row is located by the loaded key values, so a changed key is set in SET (when
            // dirty) while WHERE still finds the loaded row.
            sql += " WHERE ";
            set = $"MetricTypeId = {(_MetricTypeId_ORIG != Constants.UNDEFINEDINT ? _MetricTypeId_ORIG : _MetricTypeId)}";
            sql += set;
            sql += " AND ";
            set = $"ComponentTypeId = {(_ComponentTypeId_ORIG != Constants.UNDEFINEDINT ? _ComponentTypeId_ORIG : _ComponentTypeId)}";
            sql += set;

            }
            // An empty string is the signal that Update(database) treats as nothing to do.
            if(!dirty)
            {
                sql = "";
            }

            return sql;
        }
        /// <summary>
        /// Returns true without touching the database when CreateUpdate produced no SQL. Flags are
        /// cleared and the _ORIG values refreshed only when at least one row was affected.
        /// </summary>
        public bool Update(Database database)
        {
            bool result = true;
            string sql = CreateUpdate();
            if (sql.Length > 0)
            {
                result = (database.ExecuteUpdate(sql) > 0);
                if (result)
                {
                    dirty = false;
                    MetricTypeIdDirty = false;
                    ComponentTypeIdDirty = false;
                    IsRelevantDirty = false;
                    Limit1Dirty = false;
                    Limit2Dirty = false;
                    _MetricTypeId_ORIG = _MetricTypeId;
                    _ComponentTypeId_ORIG = _ComponentTypeId;
                    _IsRelevant_ORIG = _IsRelevant;
                    _Limit1_ORIG = _Limit1;
                    _Limit2_ORIG = _Limit2;
                }
            }
            return result;
        }
        /// <summary>
        /// Throws when no Database is attached. A result of false means the statement ran but
        /// reported no affected rows.
        /// </summary>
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
        /// Decides what to write by comparing each value with its _ORIG, not by the dirty flags.
        /// The where text is appended after a space, so it must supply its own WHERE keyword. Flags
        /// and baselines are not changed here. With nothing changed, no SQL runs and the method
        /// returns true.
        /// </summary>
        public bool Update(Database database, string where)
        {
            bool result = true;

            string delimiter = "";
            string set = "";
            string sql = $"UPDATE MetricTypeLimit SET ";

            if (_MetricTypeId != _MetricTypeId_ORIG)
            {
                set = $"{delimiter}MetricTypeId = {_MetricTypeId}";
                delimiter = ",";
                sql += set;
            }

            if (_ComponentTypeId != _ComponentTypeId_ORIG)
            {
                set = $"{delimiter}ComponentTypeId = {_ComponentTypeId}";
                delimiter = ",";
                sql += set;
            }

            if (_IsRelevant != _IsRelevant_ORIG)
            {
                set = $"{delimiter}IsRelevant = {(_IsRelevant ? 1 : 0)}";
                delimiter = ",";
                sql += set;
            }

            // Lifted comparison of decimal? values: null against a value counts as changed, and
            // null against null does not.
            if (_Limit1 != _Limit1_ORIG)
            {
                set = $"{delimiter}Limit1 = {(_Limit1 == null ? "NULL" : _Limit1.Value.ToString(CultureInfo.InvariantCulture))}";
                delimiter = ",";
                sql += set;
            }

            if (_Limit2 != _Limit2_ORIG)
            {
                set = $"{delimiter}Limit2 = {(_Limit2 == null ? "NULL" : _Limit2.Value.ToString(CultureInfo.InvariantCulture))}";
                delimiter = ",";
                sql += set;
            }


            sql += " ";
            sql += where;

            if (delimiter.Length > 0)
            {
                result = (database.ExecuteUpdate(sql) > 0);
            }
            return result;
        }

        // Insert Or Update
        public InsertResults InsertOrUpdate(Database database)
        {
            // The existence check uses the current key values, not the _ORIG baselines. If the
            // count query returns no rows, doInsert stays true.
            InsertResults results = null;
            bool doInsert = true;
            var checkSql = $"SELECT COUNT(*) FROM MetricTypeLimit ";
            checkSql += " WHERE ";
            checkSql += $"MetricTypeId = {MetricTypeId} ";
            checkSql += " AND ";
            checkSql += $"ComponentTypeId = {ComponentTypeId} ";
            DataTable checkResults = database.ExecuteSelect(checkSql);
            if (checkResults.Rows.Count > 0)
            {
                // Example: a count of 0 chooses Insert, and a count of 1 or more chooses Update.
                doInsert = (Convert.ToInt32(checkResults.Rows[0][0]) == 0);
            }
            if (doInsert)
            {
                results = Insert(database);
                results?.IdentityValid();
                if (results != null && results.RowCount > 0)
                {
                    dirty = false;
                }

            }
            else
            {
                // Update(database) returns true without running SQL when nothing is dirty, so an
                // unchanged existing row is also reported as one row.
                if (Update(database))
                {
                    // The bool outcome of the update path is wrapped in an InsertResults with a
                    // row count of 1 or 0, so callers check a single result type.
                    results = new InsertResults(1, null, false);
                    dirty = false;
                }
                else
                {
                    results = new InsertResults(0, null, false);
                }
            }
            return results;
        }
        /// <summary>
        /// Throws when no Database is attached.
        /// </summary>
        public InsertResults InsertOrUpdate()
        {
            InsertResults results = null;
            if (mySQLObject != null)
            {
                results = InsertOrUpdate(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return results;
        }

        // Delete
        public string CreateDelete()
        {
            // Each key uses its _ORIG unless that still equals Constants.UNDEFINEDINT. That
            // happens for an object built with the default constructor and never saved, and then
            // the current value is used.
            string sql = $"DELETE FROM MetricTypeLimit ";
            string set = "";
            sql += " WHERE ";
            set = $"MetricTypeId = {(_MetricTypeId_ORIG != Constants.UNDEFINEDINT ? _MetricTypeId_ORIG : _MetricTypeId)}";
            sql += set;
            sql += " AND ";
            set = $"ComponentTypeId = {(_ComponentTypeId_ORIG != Constants.UNDEFINEDINT ? _ComponentTypeId_ORIG : _ComponentTypeId)}";
            sql += set;

            return sql;

        }
        /// <summary>
        /// The generated SQL is never empty, so the statement always runs. True means at least one
        /// row was deleted. Flags, baselines and the delete mark are left unchanged.
        /// </summary>
        public bool Delete(Database database)
        {
            bool result = true;
            string sql = CreateDelete();
            if (sql.Length > 0)
            {
                result = (database.ExecuteDelete(sql) > 0);
            }
            return result;
        }
        /// <summary>
        /// Throws when no Database is attached.
        /// </summary>
        public bool Delete()
        {
            bool result = false;
            if (mySQLObject != null)
            {
                result = Delete(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return result;
        }
        /// <summary>
        /// where is the condition only, without the WHERE keyword. The length check always passes
        /// because the statement text is fixed, so the delete always runs.
        /// </summary>
        public static bool Delete(Database database, string where)
        {
            bool result = true;
            string sql = $"DELETE FROM MetricTypeLimit WHERE {where}";
            if (sql.Length > 0)
            {
                result = (database.ExecuteDelete(sql) > 0);
            }
            return result;
        }
        /// <summary>
        /// Uses the stored Database with the static overload, so it acts on every row that matches
        /// where, not on this object's keys.
        /// </summary>
        public bool Delete(string where)
        {
            bool result = false;
            if (mySQLObject != null)
            {
                result = MetricTypeLimit.Delete(mySQLObject, where);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return result;
        }
        #endregion
    }

}
