/*
 * Maps rows of the HeatEventType table to objects and builds the SQL text to read, insert, update
 * and delete those rows through a CommonLibrary Database object. DataRows come in through the
 * constructors, which use ResolveColumns to match their columns to the three table columns. Each
 * loaded value is kept twice: once as a current field and once as an _ORIG snapshot. Property
 * setters raise a general dirty flag and a per-column flag, and CreateInsert and CreateUpdate emit
 * only the flagged columns. A successful Insert or Update clears the flags and copies the current
 * values into the snapshots, and Update and Delete locate the row by the snapshot id, so an id can
 * be changed and written back.
 */
using CommonLibrary;
using CommonLibrary.Database;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace SYTENEX.REF.Models {
    public class HeatEventType {
        #region dbDescription
        // Table Name: HeatEventType
        // - HeatEventTypeId int Not NULL
        // - HeatEventTypeName varchar(50) NULL
        // - IsRelevantToQuality tinyint Not NULL

        public static readonly int HeatEventTypeNameMaxLength = 50;

        /// <summary>
        /// ResolveColumns relies on this order: it looks for these three names as consecutive
        /// columns in exactly this sequence.
        /// </summary>
        private string[] ColumnNames = { "HeatEventTypeId", "HeatEventTypeName", "IsRelevantToQuality" };
        #endregion

        #region FieldVariables
        /// <summary>
        /// Set by the Database constructors, the clone constructor and the Select methods; the
        /// parameterless Insert, Update, InsertOrUpdate and Delete use it and throw when it is
        /// null.
        /// </summary>
        private Database mySQLObject;
        private int _HeatEventTypeId = Constants.UNDEFINEDINT;
        /// <summary>
        /// The _ORIG fields hold the values as last loaded or saved. ResetRecord restores them, and
        /// CreateUpdate and CreateDelete use the id snapshot in their WHERE clause.
        /// </summary>
        private int _HeatEventTypeId_ORIG = Constants.UNDEFINEDINT;
        private string _HeatEventTypeName = Constants.UNDEFINEDSTRING;
        private string _HeatEventTypeName_ORIG = Constants.UNDEFINEDSTRING;
        private bool _IsRelevantToQuality;
        private bool _IsRelevantToQuality_ORIG;
        #endregion

        #region DirtyVariables
        /// <summary>
        /// Raised by any setter. CreateUpdate returns an empty string unless at least one column
        /// flag below is also set.
        /// </summary>
        private bool dirty = false;
        private bool markForDelete = false;
        /// <summary>
        /// Per-column flags decide which columns CreateInsert and CreateUpdate write, so an object
        /// built straight from a row writes nothing until a property is assigned.
        /// </summary>
        private bool HeatEventTypeIdDirty = false;
        private bool HeatEventTypeNameDirty = false;
        private bool IsRelevantToQualityDirty = false;
        #endregion

        #region Properties
        private bool Dirty { get { return dirty; } }

        private bool MarkForDelete {
            get { return markForDelete; }
            set { markForDelete = value; }
        }

        // Name: HeatEventTypeId, Type: int, Nullable: False
        public int HeatEventTypeId {
            get {
                return _HeatEventTypeId;
            }
            // The flags are raised even when the assigned value equals the current one, so
            // re-assigning a value still causes that column to be written.
            set {
                _HeatEventTypeId = value;
                dirty = true;
                HeatEventTypeIdDirty = true;
            }
        }

        // Name: HeatEventTypeName, Type: varchar(50), Nullable: True
        public string HeatEventTypeName {
            get { return _HeatEventTypeName; }
            set {
                // The name is cut to HeatEventTypeNameMaxLength characters before it is stored, so
                // the generated SQL never carries a longer value.
                _HeatEventTypeName = value.Left(50);
                dirty = true;
                HeatEventTypeNameDirty = true;
            }
        }

        // Name: IsRelevantToQuality, Type: tinyint, Nullable: False
        public bool IsRelevantToQuality {
            get { return _IsRelevantToQuality; }
            // Stored in a tinyint column; the SQL builders write true as 1 and false as 0.
            set {
                _IsRelevantToQuality = value;
                dirty = true;
                IsRelevantToQualityDirty = true;
            }
        }

        #endregion

        // Function to reset all values to values when read in.
        public void ResetRecord() {
            // Restores every field to its _ORIG snapshot and clears all flags, including
            // markForDelete, so a later CreateUpdate returns an empty string.
            _HeatEventTypeId = _HeatEventTypeId_ORIG;
            HeatEventTypeIdDirty = false;

            _HeatEventTypeName = _HeatEventTypeName_ORIG;
            HeatEventTypeNameDirty = false;

            _IsRelevantToQuality = _IsRelevantToQuality_ORIG;
            IsRelevantToQualityDirty = false;

            dirty = false;
            markForDelete = false;
        }

        // function to keep loading dataset working.
        public Dictionary<String, String> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases) {

            String testColumn = "";
            Dictionary<string, string> activeColumnNames = new Dictionary<string, string>();
            // Matching is tried only when the row has more columns than this class, as in a joined
            // result set; otherwise the plain (aliased) names are used directly.
            if (sourceRow.Table.Columns.Count > ColumnNames.Length) {
                int i = 0, ilen = sourceRow.Table.Columns.Count, j = 0, jlen = ColumnNames.Length;
                // Scans for a run of consecutive table columns whose names start with the aliased
                // names in ColumnNames order. For example, with columns [A, HeatEventTypeId,
                // HeatEventTypeName, IsRelevantToQuality, B], "A" fails with j = 0 and moves i to
                // 1, then three matches give i = 4 and j = 3.
                while (i < ilen && j < jlen) {
                    testColumn = GetAlias(aliases, ColumnNames[j]);
                    if (sourceRow.Table.Columns[i].ColumnName.StartsWith(testColumn)) {
                        activeColumnNames.Add(ColumnNames[j], sourceRow.Table.Columns[i].ColumnName);
                        i++;
                        j++;
                    } else {
                        // On a mismatch part-way through a run, i is not advanced, so the same
                        // table column is retried as the start of a new run with j reset to 0.
                        if (j == 0) i++;
                        j = 0;
                        activeColumnNames.Clear();
                    }
                }
                // A run that ends before all three names were found is discarded.
                if (j != ColumnNames.Length) {
                    activeColumnNames.Clear();
                }
            }

            // Fallback: each class column maps to its alias or its own name, so the dictionary
            // always holds all three keys.
            if (activeColumnNames.Count == 0) {
                foreach (String columnName in ColumnNames) {
                    activeColumnNames.Add(columnName, GetAlias(aliases, columnName));
                }
            }
            return activeColumnNames;
        }

        /// <summary>
        /// Returns Item2 of the first tuple whose Item1 equals columnName. For example, aliases
        /// [("HeatEventTypeName","Name")] turn "HeatEventTypeName" into "Name"; with null aliases
        /// or no match, the name is returned unchanged.
        /// </summary>
        public static string GetAlias(Tuple<string, string>[] aliases, string columnName) {
            if (aliases != null) {
                var alias = Array.Find(aliases, x => x.Item1 == columnName);
                columnName = (alias != null) ? alias.Item2 : columnName;
            }
            return columnName;
        }

        #region Constructors
        public HeatEventType() { }

        // Minimal Constructor when the Database is needed
        // Generate the database object once, then pass it around from then on.
        public HeatEventType(Database database) {
            mySQLObject = database;
        }

        // Clone method
        public HeatEventType(HeatEventType source) {

            // Copy Each Field
            _HeatEventTypeId = source.HeatEventTypeId;
            // Current values are copied into the snapshots too, and no dirty flag is set, so the
            // clone starts clean and CreateInsert on it returns an empty string until a property
            // is assigned.
            _HeatEventTypeId_ORIG = _HeatEventTypeId;
            _HeatEventTypeName = source.HeatEventTypeName;
            _HeatEventTypeName_ORIG = _HeatEventTypeName;
            _IsRelevantToQuality = source.IsRelevantToQuality;
            _IsRelevantToQuality_ORIG = _IsRelevantToQuality;

            // Copy the Database object (which is a pointer)
            mySQLObject = source.mySQLObject;
        }

        /// <summary>
        /// Missing columns leave a field at its default; a DBNull in the int column makes
        /// Field&lt;int&gt; throw, while Field&lt;string&gt; yields null for the name.
        /// </summary>
        public HeatEventType(DataRow sourceRow, params Tuple<string, string>[] aliases) { // By Convention Only

            string columnName = "";
            Dictionary<String, String> activeColumnNames = ResolveColumns(sourceRow, aliases);

            if (activeColumnNames != null) {
                activeColumnNames.TryGetValue("HeatEventTypeId", out columnName);
                // The DataColumnCollection string indexer returns null for an unknown name, which
                // is how absent columns are skipped.
                if (sourceRow.Table.Columns[columnName] != null) {
                    _HeatEventTypeId = sourceRow.Field<int>(columnName);
                }
                _HeatEventTypeId_ORIG = _HeatEventTypeId;

                activeColumnNames.TryGetValue("HeatEventTypeName", out columnName);
                if (sourceRow.Table.Columns[columnName] != null) {
                    _HeatEventTypeName = sourceRow.Field<string>(columnName);
                }
                _HeatEventTypeName_ORIG = _HeatEventTypeName;

                activeColumnNames.TryGetValue("IsRelevantToQuality", out columnName);
                if (sourceRow.Table.Columns[columnName] != null) {
                    // Convert.ToBoolean turns the tinyint value into a bool, so any nonzero value
                    // reads as true.
                    _IsRelevantToQuality = Convert.ToBoolean(sourceRow[columnName]);
                }
                _IsRelevantToQuality_ORIG = _IsRelevantToQuality;
            }
        }

        /// <summary>
        /// Same loading steps as the row-only constructor, but the database object is also stored
        /// so that the parameterless CRUD methods work.
        /// </summary>
        public HeatEventType(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases) {

            string columnName = "";
            Dictionary<String, String> activeColumnNames = ResolveColumns(sourceRow, aliases);

            if (activeColumnNames != null) {
                mySQLObject = database;

                activeColumnNames.TryGetValue("HeatEventTypeId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null) {
                    _HeatEventTypeId = sourceRow.Field<int>(columnName);
                }
                _HeatEventTypeId_ORIG = _HeatEventTypeId;

                activeColumnNames.TryGetValue("HeatEventTypeName", out columnName);
                if (sourceRow.Table.Columns[columnName] != null) {
                    _HeatEventTypeName = sourceRow.Field<string>(columnName);
                }
                _HeatEventTypeName_ORIG = _HeatEventTypeName;

                activeColumnNames.TryGetValue("IsRelevantToQuality", out columnName);
                if (sourceRow.Table.Columns[columnName] != null) {
                    _IsRelevantToQuality = Convert.ToBoolean(sourceRow[columnName]);
                }
                _IsRelevantToQuality_ORIG = _IsRelevantToQuality;
            }
        }

        #endregion
        #region SelectFunctions
        public static HeatEventType SelectOne(Database database, int HeatEventTypeId) {

            HeatEventType activeSQLObject = null;

            // The id is formatted directly into the SQL text. Only the first returned row is used,
            // and null is returned when no row matches.
            string sql = "SELECT * FROM HeatEventType WHERE ";
            sql += string.Format("HeatEventTypeId = {0}", HeatEventTypeId);

            DataTable results = database.ExecuteSelect(sql);

            if (results.Rows.Count > 0) {
                DataRow row = results.Rows[0];

                activeSQLObject = new HeatEventType(row);
                activeSQLObject.mySQLObject = database;
            }

            return activeSQLObject;
        }

        /// <summary> Get the only the most recent item as reported by the database's highest ID (as an assumed Auto-Incrementor) </summary>
        /// <param name="database">The database connection in use</param>
        /// <returns>Default Element if there is no max ID</returns>
        public static HeatEventType SelectMax(Database database) {

            HeatEventType activeSQLObject = null;

            string sql = "SELECT * ";
            sql += "FROM HeatEventType ";
            // The subquery picks the highest id, so the single row returned is the one with the
            // largest HeatEventTypeId; null is returned when the table is empty.
            sql += "WHERE HeatEventTypeId = (SELECT MAX(HeatEventTypeId)";
            sql += " FROM HeatEventType) ";

            DataTable results = database.ExecuteSelect(sql);

            if (results.Rows.Count > 0) {
                DataRow row = results.Rows[0];

                activeSQLObject = new HeatEventType(row);
                activeSQLObject.mySQLObject = database;
            }

            return activeSQLObject;
        }

        public static List<HeatEventType> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0) {

            List<HeatEventType> resultList = new List<HeatEventType>();

            string sql = "";

            // A rowCount of 0 or less means no TOP limit. For example, rowCount 10, where
            // "IsRelevantToQuality = 1" and orderBy "HeatEventTypeName" give "SELECT TOP 10 * FROM
            // HeatEventType WHERE IsRelevantToQuality = 1 ORDER BY HeatEventTypeName"; where and
            // orderBy are inserted as given and must not be null.
            if (rowCount > 0) {
                if (where.Length > 0) {
                    sql = string.Format("SELECT TOP {0} * FROM HeatEventType WHERE {1}", rowCount, where);
                } else {
                    sql = string.Format("SELECT TOP {0} * FROM HeatEventType", rowCount);
                }
            } else {
                if (where.Length > 0) {
                    sql = string.Format("SELECT * FROM HeatEventType WHERE {0}", where);
                } else {
                    sql = $"SELECT * FROM HeatEventType";
                }
            }

            if (orderBy.Length > 0) {
                sql += string.Format(" ORDER BY {0}", orderBy);
            }

            DataTable results = database.ExecuteSelect(sql);
            foreach (DataRow row in results.Rows) {
                HeatEventType activeSQLObject = new HeatEventType(row);
                activeSQLObject.mySQLObject = database;

                resultList.Add(activeSQLObject);
            }

            return resultList;
        }

        public static Dictionary<int, HeatEventType> SelectManyDictionary(Database database, string where = "", string orderBy = "", int rowCount = 0) {
            var query = SelectMany(database, where, orderBy, rowCount);
            // Keys the results by id; ToDictionary throws ArgumentException if two rows share an
            // id.
            return query.ToDictionary(x => x.HeatEventTypeId, z => z);
        }
        #endregion

        #region CRUDFunctions
        /// <summary>
        /// Writes only the flagged columns. For example, a new object with HeatEventTypeName "Tap"
        /// and IsRelevantToQuality true gives "INSERT INTO
        /// HeatEventType(HeatEventTypeName,IsRelevantToQuality) VALUES ('Tap',1)", leaving the id
        /// to the database.
        /// </summary>
        public string CreateInsert() {

            string result = "INSERT INTO ";
            result += "HeatEventType";
            string columnList = "(";
            string valueList = " VALUES (";
            string delimiter = "";

            if (HeatEventTypeIdDirty) {
                columnList += string.Format("{0}HeatEventTypeId", delimiter);
                valueList += string.Format("{0}{1}", delimiter, _HeatEventTypeId);
                delimiter = ",";
            }
            if (HeatEventTypeNameDirty) {
                columnList += string.Format("{0}HeatEventTypeName", delimiter);
                string tempField = HeatEventTypeName;
                // Single quotes are doubled so that a name like O'Brien stays inside its SQL
                // string literal; a null name is written as null.
                tempField = tempField?.Replace("'", "''");
                valueList += tempField == null ? string.Format("{0}null", delimiter) : string.Format("{0}'{1}'", delimiter, tempField);
                delimiter = ",";
            }
            if (IsRelevantToQualityDirty) {
                columnList += string.Format("{0}IsRelevantToQuality", delimiter);
                valueList += string.Format("{0}{1}", delimiter, _IsRelevantToQuality ? 1 : 0);
                delimiter = ",";
            }

            result += columnList + ")";
            result += valueList + ")";

            // An empty delimiter means no column was flagged, and the empty string tells Insert to
            // skip the database call.
            return delimiter.Length > 0 ? result : "";
        }
        public InsertResults Insert(Database database) {
            InsertResults results = null;
            string sql = CreateInsert();

            if (sql.Length > 0) {
                results = database.ExecuteInsert(sql);

                // Only a positive row count clears the flags and moves the current values into the
                // snapshots; on failure the object stays dirty and can be retried.
                if (results != null && results.RowCount > 0) {
                    dirty = false;
                    HeatEventTypeIdDirty = false;
                    HeatEventTypeNameDirty = false;
                    IsRelevantToQualityDirty = false;
                    _HeatEventTypeId_ORIG = _HeatEventTypeId;
                    _HeatEventTypeName_ORIG = _HeatEventTypeName;
                    _IsRelevantToQuality_ORIG = _IsRelevantToQuality;
                }
            }
            return results;
        }
        public InsertResults Insert() {
            InsertResults results = null;
            if (mySQLObject != null) {
                results = Insert(mySQLObject);
            } else {
                throw new Exception("SQLObject is null");
            }
            return results;
        }
        /// <summary>
        /// Builds "UPDATE HeatEventType SET ... WHERE HeatEventTypeId = n" from the flagged
        /// columns. For example, after loading id 5 and setting the name to "X", it gives "UPDATE
        /// HeatEventType SET HeatEventTypeName = 'X' WHERE HeatEventTypeId = 5".
        /// </summary>
        public string CreateUpdate() {
            string result = "";

            if (dirty) {
                // dirty is cleared here and raised again only by a flagged column, so a dirty
                // object with no column flags yields an empty string.
                dirty = false;

                string delimiter = "";
                string pairValue = "";

                result = "UPDATE HeatEventType SET ";

                if (HeatEventTypeIdDirty) {
                    dirty = true; // If HeatEventTypeId is part of the key we need the dirty flag
                    pairValue = string.Format("{0}HeatEventTypeId = {1}", delimiter, _HeatEventTypeId);
                    delimiter = ",";
                    result += pairValue;
                }
                if (HeatEventTypeNameDirty) {
                    dirty = true; // If HeatEventTypeName is part of the key we need the dirty flag
                    // A name still equal to Constants.UNDEFINEDSTRING is written as NULL.
                    if (_HeatEventTypeName == Constants.UNDEFINEDSTRING) {
                        pairValue = string.Format("{0}HeatEventTypeName = NULL", delimiter, _HeatEventTypeName);
                    } else {
                        string tempField = HeatEventTypeName;
                        tempField = tempField?.Replace("'", "''");
                        pairValue = tempField == null ? string.Format("{0}HeatEventTypeName = NULL", delimiter) : string.Format("{0}HeatEventTypeName = '{1}'", delimiter, tempField);
                    }
                    delimiter = ",";
                    result += pairValue;
                }
                if (IsRelevantToQualityDirty) {
                    dirty = true; // If IsRelevantToQuality is part of the key we need the dirty flag
                    pairValue = string.Format("{0}IsRelevantToQuality = {1}", delimiter, _IsRelevantToQuality ? 1 : 0);
                    delimiter = ",";
                    result += pairValue;
                }

                result += " WHERE ";
                // The row is found by the snapshot id, so changing the id from 5 to 7 gives "SET
                // HeatEventTypeId = 7 WHERE HeatEventTypeId = 5". The current id is used only when
                // the snapshot is still Constants.UNDEFINEDINT.
                pairValue = string.Format("HeatEventTypeId = {0}", _HeatEventTypeId_ORIG != Constants.UNDEFINEDINT ? _HeatEventTypeId_ORIG : _HeatEventTypeId);
                result += pairValue;
            }

            if (!dirty) {
                result = "";
            }

            return result;
        }
        public bool Update(Database database) {
            bool results = true;
            string sql = CreateUpdate();

            if (sql.Length > 0) {
                // A positive count from ExecuteUpdate counts as success. With nothing to write, no
                // call is made and true is returned.
                results = database.ExecuteUpdate(sql) > 0;

                if (results) {
                    _HeatEventTypeId_ORIG = _HeatEventTypeId;
                    dirty = false;
                    HeatEventTypeIdDirty = false;
                    HeatEventTypeNameDirty = false;
                    IsRelevantToQualityDirty = false;
                    _HeatEventTypeName_ORIG = _HeatEventTypeName;
                    _IsRelevantToQuality_ORIG = _IsRelevantToQuality;
                }
            }
            return results;
        }
        public bool Update() {
            bool results = false;

            if (mySQLObject != null) {
                results = Update(mySQLObject);
            } else {
                throw new Exception("SQLObject is null");
            }
            return results;
        }

        /// <summary>
        /// Detects changes by comparing fields with their snapshots instead of using the flags, and
        /// leaves both flags and snapshots unchanged afterwards.
        /// </summary>
        public bool Update(Database database, String where) {
            bool results = true;
            string delimiter = "";
            string pairValue = "";

            string sql = "UPDATE HeatEventType SET ";
            if (_HeatEventTypeId != _HeatEventTypeId_ORIG) {
                pairValue = string.Format("{0}HeatEventTypeId = {1}", delimiter, _HeatEventTypeId);
                delimiter = ",";
                sql += pairValue;
            }
            if (_HeatEventTypeName != _HeatEventTypeName_ORIG) {
                string tempField = HeatEventTypeName;
                tempField = tempField?.Replace("'", "''");
                pairValue = tempField == null ? string.Format("{0}HeatEventTypeName = NULL", delimiter) : string.Format("{0}HeatEventTypeName = '{1}'", delimiter, tempField);
                delimiter = ",";
                sql += pairValue;
            }
            if (_IsRelevantToQuality != _IsRelevantToQuality_ORIG) {
                pairValue = string.Format("{0}IsRelevantToQuality = {1}", delimiter, _IsRelevantToQuality ? 1 : 0);
                delimiter = ",";
                sql += pairValue;
            }
            // The caller's text is appended after a space and the SET list, so it must include the
            // WHERE keyword itself.
            sql += " ";
            sql += where;

            // When no field differs from its snapshot, the statement is not run and true is
            // returned.
            if (delimiter.Length > 0) {
                results = database.ExecuteUpdate(sql) > 0;
            }
            return results;
        }

        public InsertResults InsertOrUpdate(Database database) {
            InsertResults results = null;
            bool retVal = true;

            // Counts rows with the current id; zero, or no result row, leads to an insert, and
            // otherwise the row is updated.
            string sql = string.Format("SELECT COUNT(*) FROM HeatEventType ");
            sql += " WHERE ";
            sql += string.Format("HeatEventTypeId = {0} ", _HeatEventTypeId);

            DataTable count = database.ExecuteSelect(sql);
            if (count.Rows.Count > 0) {
                retVal = Convert.ToInt32(count.Rows[0][0]) == 0;
            }

            if (retVal) {
                results = Insert(database);
                // An identity returned by the database replaces both the current id and its
                // snapshot, so later updates and deletes target the new row.
                if (results != null && results.IdentityValid()) {
                    _HeatEventTypeId = results.Identity32.Value;
                    _HeatEventTypeId_ORIG = _HeatEventTypeId;
                }
                if (results != null && results.RowCount > 0) {
                    dirty = false;
                }
            } else {
                // Update also returns true when nothing was dirty, so this branch reports a count
                // of 1 even if no statement ran.
                if (Update(database)) {
                    results = new InsertResults(1, null, false);
                    dirty = false;
                } else {
                    results = new InsertResults(0, null, false);
                }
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
        public string CreateDelete() {
            string result = "DELETE FROM ";
            result += "HeatEventType ";
            string pairValue = "";

            result += " WHERE ";
            // Like CreateUpdate, the row is chosen by the snapshot id, or by the current id while
            // the snapshot is still Constants.UNDEFINEDINT.
            pairValue = string.Format("HeatEventTypeId = {0}", _HeatEventTypeId_ORIG != Constants.UNDEFINEDINT ? _HeatEventTypeId_ORIG : _HeatEventTypeId);
            result += pairValue;

            return result;
        }
        public bool Delete(Database database) {
            bool results = true;
            string sql = CreateDelete();

            if (sql.Length > 0) {
                results = database.ExecuteDelete(sql) > 0;
            }
            return results;
        }
        public bool Delete() {
            bool results = false;
            if (mySQLObject != null) {
                results = Delete(mySQLObject);
            } else {
                throw new Exception("SQLObject is null");
            }
            return results;
        }
        public static bool Delete(Database database, string where) {
            bool results = true;
            // The caller's text follows the WHERE keyword as is, and true is returned only when
            // ExecuteDelete reports at least one deleted row.
            string sql = string.Format("DELETE FROM HeatEventType WHERE {0}", where);

            if (sql.Length > 0) {
                results = database.ExecuteDelete(sql) > 0;
            }
            return results;
        }
        public bool Delete(string where) {
            bool results = false;
            if (mySQLObject != null) {
                results = Delete(mySQLObject, where);
            } else {
                throw new Exception("SQLObject is null");
            }
            return results;
        }
        #endregion
    }
}
