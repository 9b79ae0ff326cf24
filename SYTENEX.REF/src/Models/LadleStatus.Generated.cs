/*
 * Maps the LadleStatus table, which has no key column, to an object holding a ladle id and a
 * slide-gate preheat flag, with per-column change tracking. SelectOne and SelectMany read rows
 * through ResolveColumns and GetAlias, record the loaded values as originals and bind the
 * database. Setters flag columns, and CreateInsert and CreateUpdate write only flagged columns,
 * with booleans as 1 or 0. The update carries no WHERE, so it changes every row.
 * InsertOrUpdateNoWhereClause inserts only into an empty table and otherwise updates all rows, and
 * rows can be removed only through Delete(where).
 */
using CommonLibrary;
using System;
using System.Data;
using System.Collections.Generic;
using CommonLibrary.Database;

namespace SYTENEX.REF.Models
{
    public class LadleStatus
    {
        #region fields
        /// <summary>
        /// Raised by the setters; CreateUpdate recomputes it from the column flags, and successful
        /// saves clear it.
        /// </summary>
        private bool dirty;
        private bool markForDelete;
        private CommonLibrary.Database.Database mySQLObject;
        /// <summary>
        /// Per-column flags choose which columns CreateInsert and CreateUpdate emit; only the
        /// setters raise them.
        /// </summary>
        private bool LadleIdDirty;
        /// <summary>
        /// Defaults to false, unlike LadleId, which starts at Constants.UNDEFINEDINT, so a flag
        /// that was never read looks the same as a stored false.
        /// </summary>
        private bool _SlideGateLeftOpenForPreheat;
        private bool _SlideGateLeftOpenForPreheat_ORIG;
        private bool SlideGateLeftOpenForPreheatDirty;

        /// <summary>
        /// When the source row has extra columns, ResolveColumns expects these names consecutively
        /// and in this order.
        /// </summary>
        private string[] ColumnNames = new string[] { "LadleId", "SlideGateLeftOpenForPreheat" };
        private int _LadleId = Constants.UNDEFINEDINT;
        private int _LadleId_ORIG = Constants.UNDEFINEDINT;
        #endregion fields

        #region properties
        private bool Dirty
        {
            get { return dirty; }
        }

        private bool MarkForDelete
        {
            get { return markForDelete; }
            set { markForDelete = value; }
        }

        public int LadleId
        {
            get { return _LadleId; }
            set
            {
                _LadleId = value;
                dirty = true;
                LadleIdDirty = true;
            }
        }

        public bool SlideGateLeftOpenForPreheat
        {
            get { return _SlideGateLeftOpenForPreheat; }
            set
            {
                _SlideGateLeftOpenForPreheat = value;
                dirty = true;
                SlideGateLeftOpenForPreheatDirty = true;
            }
        }
        #endregion properties

        #region constructors
        public LadleStatus()
        {
        }

        /// <summary>
        /// Binds the database used by the parameterless Insert, UpdateNoWhereClause,
        /// InsertOrUpdateNoWhereClause and Delete overloads.
        /// </summary>
        public LadleStatus(CommonLibrary.Database.Database database)
        {
            mySQLObject = database;
        }

        /// <summary>
        /// Copies the current values into both current and original fields, so the copy has no
        /// pending changes; it shares the source's database object.
        /// </summary>
        public LadleStatus(LadleStatus source)
        {
            _LadleId = source.LadleId;
            _LadleId_ORIG = _LadleId;
            _SlideGateLeftOpenForPreheat = source.SlideGateLeftOpenForPreheat;
            _SlideGateLeftOpenForPreheat_ORIG = _SlideGateLeftOpenForPreheat;

            mySQLObject = source.mySQLObject;
        }

        /// <summary>
        /// Values read from the row become the originals and no flags are raised; no database is
        /// bound here, so SelectOne and SelectMany assign it afterwards.
        /// </summary>
        public LadleStatus(DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            String name = "";
            Dictionary<string, string> nameMapping = ResolveColumns(sourceRow, aliases);

            if (nameMapping != null)
            {
                nameMapping.TryGetValue("LadleId", out name);
                // An absent column returns null here, which leaves the default value in place.
                if (sourceRow.Table.Columns[name] != null)
                    _LadleId = sourceRow.Field<int>(name);
                _LadleId_ORIG = _LadleId;
                nameMapping.TryGetValue("SlideGateLeftOpenForPreheat", out name);
                if (sourceRow.Table.Columns[name] != null)
                    _SlideGateLeftOpenForPreheat = sourceRow.Field<bool>(name);
                _SlideGateLeftOpenForPreheat_ORIG = _SlideGateLeftOpenForPreheat;
            }
        }

        /// <summary>
        /// Same as the row constructor, but it also binds the database.
        /// </summary>
        public LadleStatus(CommonLibrary.Database.Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            String name = "";
            Dictionary<string, string> nameMapping = ResolveColumns(sourceRow, aliases);

            if (nameMapping != null)
            {
                mySQLObject = database;

                nameMapping.TryGetValue("LadleId", out name);
                if (sourceRow.Table.Columns[name] != null)
                    _LadleId = sourceRow.Field<int>(name);
                _LadleId_ORIG = _LadleId;
                nameMapping.TryGetValue("SlideGateLeftOpenForPreheat", out name);
                if (sourceRow.Table.Columns[name] != null)
                    _SlideGateLeftOpenForPreheat = sourceRow.Field<bool>(name);
                _SlideGateLeftOpenForPreheat_ORIG = _SlideGateLeftOpenForPreheat;
            }
        }
        #endregion constructors

        #region select methods
        /// <summary>
        /// Has no filter: it returns the first row the table yields, or null when the table is
        /// empty.
        /// </summary>
        public static LadleStatus SelectOne(CommonLibrary.Database.Database database)
        {
            LadleStatus result = null;
            string sqlCommand = "SELECT * FROM LadleStatus";

            DataTable results = database.ExecuteSelect(sqlCommand);

            if (results.Rows.Count > 0)
            {
                result = new LadleStatus(results.Rows[0]);
                result.mySQLObject = database;
            }

            return result;
        }

        public static void SelectMax()
        {
        }

        /// <summary>
        /// where and orderBy are raw SQL fragments without their keywords, and rowCount above zero
        /// adds TOP. Example: (db, "SlideGateLeftOpenForPreheat = 1", "", 1) gives SELECT TOP 1 *
        /// FROM LadleStatus WHERE SlideGateLeftOpenForPreheat = 1.
        /// </summary>
        public static List<LadleStatus> SelectMany(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            List<LadleStatus> list = new List<LadleStatus>();
            string sqlCommand = "";

            if (rowCount > 0)
            {
                if (where.Length > 0) sqlCommand = String.Format("SELECT TOP {0} * FROM LadleStatus WHERE {1}", rowCount, where);
                else sqlCommand = String.Format("SELECT TOP {0} * FROM LadleStatus", rowCount);
            }
            else
            {
                if (where.Length > 0) sqlCommand = string.Format("SELECT * FROM LadleStatus WHERE {0}", where);
                else sqlCommand = string.Format("SELECT * FROM LadleStatus");
            }

            if (orderBy.Length > 0) sqlCommand += String.Format(" ORDER BY {0}", orderBy);

            DataTable results = database.ExecuteSelect(sqlCommand);

            foreach (DataRow dr in results.Rows)
            {
                LadleStatus row = new LadleStatus(dr);
                row.mySQLObject = database;
                list.Add(row);
            }
            return list;
        }
        #endregion select methods

        #region instance methods
        #region insert
        /// <summary>
        /// Only flagged columns are written, with the bool as 1 or 0. Example: LadleId set to 7 and
        /// the flag set to true give INSERT INTO LadleStatus(LadleId,SlideGateLeftOpenForPreheat)
        /// VALUES (7,1).
        /// </summary>
        public string CreateInsert()
        {

            string sqlCommand = "INSERT INTO LadleStatus";

            string sqlColumns = "(";
            string sqlValues = " VALUES (";
            string delim = "";
            if (LadleIdDirty)
            {
                sqlColumns += String.Format("{0}LadleId", delim);
                sqlValues += String.Format("{0}{1}", delim, LadleId);
                delim = ",";
            }
            if (SlideGateLeftOpenForPreheatDirty)
            {
                sqlColumns += String.Format("{0}SlideGateLeftOpenForPreheat", delim);
                sqlValues += String.Format("{0}{1}", delim, (SlideGateLeftOpenForPreheat == true ? 1 : 0));
                delim = ",";
            }
            if (delim.Length == 0) return "";
            sqlCommand += sqlColumns + ")";
            sqlCommand += sqlValues + ")";

            return sqlCommand;
        }

        /// <summary>
        /// Flags clear only when a row is reported inserted, and the originals are then refreshed.
        /// </summary>
        public InsertResults Insert(CommonLibrary.Database.Database database)
        {
            InsertResults result = null;
            string sqlCommand = CreateInsert();

            if (sqlCommand.Length > 0)
            {
                result = database.ExecuteInsert(sqlCommand);

                if (result != null && result.RowCount > 0)
                {
                    dirty = false;
                    LadleIdDirty = false;
                    SlideGateLeftOpenForPreheatDirty = false;
                    _LadleId_ORIG = _LadleId;
                    _SlideGateLeftOpenForPreheat_ORIG = _SlideGateLeftOpenForPreheat;
                }
            }
            return result;
        }

        /// <summary>
        /// Needs a database bound by a constructor or a select, and throws otherwise.
        /// </summary>
        public InsertResults Insert()
        {
            InsertResults result = null;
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
        #endregion insert

        #region update
        /// <summary>
        /// Emits a SET list with no WHERE clause, so running it changes every row of the table.
        /// Returns an empty string when no column is flagged, and recomputes dirty as a side
        /// effect. Example: with only the flag set to false, it gives UPDATE LadleStatus SET
        /// SlideGateLeftOpenForPreheat = 0.
        /// </summary>
        public string CreateUpdate()
        {
            string sqlCommand = "";

            if (dirty)
            {
                dirty = false;

                string delim = "";
                string thisColumn = "";
                sqlCommand = "UPDATE LadleStatus SET ";
                if (LadleIdDirty)
                {
                    dirty = true;
                    thisColumn = String.Format("{0}LadleId = {1}", delim, LadleId);
                    delim = ",";
                    sqlCommand += thisColumn;
                }
                if (SlideGateLeftOpenForPreheatDirty)
                {
                    dirty = true;
                    thisColumn = String.Format("{0}SlideGateLeftOpenForPreheat = {1}", delim, (SlideGateLeftOpenForPreheat == true ? 1 : 0));
                    delim = ",";
                    sqlCommand += thisColumn;
                }
            }

            if (dirty == false) sqlCommand = "";

            return sqlCommand;
        }

        /// <summary>
        /// Returns true without a database call when nothing is flagged, and false when no row was
        /// affected; the flags stay set on failure.
        /// </summary>
        public bool UpdateNoWhereClause(CommonLibrary.Database.Database database)
        {
            bool success = true;
            string sqlCommand = CreateUpdate();

            if (sqlCommand.Length > 0)
            {
                success = (database.ExecuteUpdate(sqlCommand) > 0 ? true : false);
                if (success)
                {
                    dirty = false;
                    LadleIdDirty = false;
                    SlideGateLeftOpenForPreheatDirty = false;
                    _LadleId_ORIG = _LadleId;
                    _SlideGateLeftOpenForPreheat_ORIG = _SlideGateLeftOpenForPreheat;
                }
            }
            return success;
        }

        public bool UpdateNoWhereClause()
        {
            bool result = false;
            if (mySQLObject != null)
            {
                result = UpdateNoWhereClause(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return result;
        }

        /// <summary>
        /// Picks columns by comparing them with the originals and appends where after a space, so
        /// where must carry the WHERE keyword, or be empty to change every row. Example: LadleId
        /// moved from 4 to 9 with "WHERE LadleId = 4" gives UPDATE LadleStatus SET LadleId = 9
        /// WHERE LadleId = 4. Flags and originals are left unchanged.
        /// </summary>
        public bool Update(CommonLibrary.Database.Database database, string where)
        {
            bool success = true;
            string delim = "";
            string thisColumn = "";
            string sqlCommand = "UPDATE LadleStatus SET ";
            if (_LadleId != _LadleId_ORIG)
            {
                thisColumn = String.Format("{0}LadleId = {1}", delim, LadleId);
                delim = ",";
                sqlCommand += thisColumn;
            }
            if (_SlideGateLeftOpenForPreheat != _SlideGateLeftOpenForPreheat_ORIG)
            {
                thisColumn = String.Format("{0}SlideGateLeftOpenForPreheat = {1}", delim, (SlideGateLeftOpenForPreheat == true ? 1 : 0));
                delim = ",";
                sqlCommand += thisColumn;
            }
            sqlCommand += " ";
            sqlCommand += where;

            if (delim.Length > 0)
            {
                success = (database.ExecuteUpdate(sqlCommand) > 0 ? true : false);
            }
            return success;
        }
        #endregion update

        #region insert or update
        /// <summary>
        /// Counts every row in the table: an empty table gets an insert, and otherwise
        /// UpdateNoWhereClause rewrites all rows with the flagged columns. A successful or empty
        /// update returns InsertResults(1, null, false), and a failed one returns InsertResults(0,
        /// null, false).
        /// </summary>
        public InsertResults InsertOrUpdateNoWhereClause(CommonLibrary.Database.Database database)
        {
            InsertResults result = null;

            bool insertRow = true;

            string sqlCommand = String.Format("SELECT COUNT(*) FROM LadleStatus ");
            DataTable results = database.ExecuteSelect(sqlCommand);
            if (results.Rows.Count > 0)
            {
                insertRow = (Convert.ToInt32(results.Rows[0][0]) == 0);
            }

            if (insertRow)
            {
                result = Insert(database);
                if (result != null) result.IdentityValid();

                if (result != null && result.RowCount > 0)
                {
                    dirty = false;
                }
            }
            else if (UpdateNoWhereClause(database) == true)
            {
                result = new InsertResults(1, null, false);
                dirty = false;
            }
            else
            {
                result = new InsertResults(0, null, false);
            }

            return result;
        }

        public InsertResults InsertOrUpdateNoWhereClause()
        {
            InsertResults result = null;
            if (mySQLObject != null)
            {
                result = InsertOrUpdateNoWhereClause(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return result;
        }

        #endregion insert or update

        #region delete
        /// <summary>
        /// There is no key column to build a condition from, so thisColumn stays empty and this
        /// throws on every call; DeleteNoWhereClause therefore raises that exception instead of
        /// deleting.
        /// </summary>
        public string CreateDelete()
        {
            string sqlCommand = "DELETE FROM LadleStatus ";

            string thisColumn = "";

            if (thisColumn.Length == 0)
                throw new Exception("No unique key exists for this table.  Cannot call CreateDelete");

            return sqlCommand;
        }

        public bool DeleteNoWhereClause(CommonLibrary.Database.Database database)
        {
            bool success = true;
            string sqlCommand = CreateDelete();

            if (sqlCommand.Length > 0)
            {
                success = (database.ExecuteDelete(sqlCommand) > 0 ? true : false);
            }
            return success;
        }

        public bool DeleteNoWhereClause()
        {
            bool result = false;
            if (mySQLObject != null)
            {
                result = DeleteNoWhereClause(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return result;
        }

        /// <summary>
        /// where is the condition only, because WHERE is already in the text; returns true when at
        /// least one row was deleted.
        /// </summary>
        public static bool Delete(CommonLibrary.Database.Database database, string where)
        {
            bool success = true;
            string sqlCommand = String.Format("DELETE FROM LadleStatus WHERE {0}", where);
            if (sqlCommand.Length > 0)
            {
                success = (database.ExecuteDelete(sqlCommand) > 0 ? true : false);
            }
            return success;
        }

        /// <summary>
        /// Uses the bound database, and throws when none is bound.
        /// </summary>
        public bool Delete(string where)
        {
            bool result = false;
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
        #endregion delete

        #region other instance methods
        /// <summary>
        /// Restores the values loaded at construction or last saved, and clears every flag.
        /// </summary>
        public void ResetRecord()
        {
            _LadleId = _LadleId_ORIG;
            LadleIdDirty = false;
            _SlideGateLeftOpenForPreheat = _SlideGateLeftOpenForPreheat_ORIG;
            SlideGateLeftOpenForPreheatDirty = false;
            dirty = false;
            markForDelete = false;
        }
        #endregion other instance methods

        #region util methods
        /// <summary>
        /// Maps each name in ColumnNames to a source column. With more source columns than names,
        /// it looks for a consecutive run whose names start with each expected alias, restarts
        /// after a mismatch and drops an incomplete run. Example: for columns LadleId,
        /// SlideGateLeftOpenForPreheat, Extra, both names match at once and the mapping is
        /// complete. Otherwise each name maps to its alias or to itself.
        /// </summary>
        public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
        {
            String tableColumnAlias = "";
            Dictionary<string, string> nameMapping = new Dictionary<string, string>();

            if (sourceRow.Table.Columns.Count > ColumnNames.Length)
            {
                int sourceIndex = 0;
                int sourceMax = sourceRow.Table.Columns.Count;
                int targetIndex = 0;
                int targetMax = ColumnNames.Length;

                while (sourceIndex < sourceMax && targetIndex < targetMax)
                {
                    tableColumnAlias = GetAlias(aliases, ColumnNames[targetIndex]);
                    if (sourceRow.Table.Columns[sourceIndex].ColumnName.StartsWith(tableColumnAlias))
                    {
                        nameMapping.Add(ColumnNames[targetIndex], sourceRow.Table.Columns[sourceIndex].ColumnName);
                        sourceIndex++;
                        targetIndex++;
                    }
                    else
                    {
                        // The failed column is tried again as the start of a new run.
                        if (targetIndex == 0) sourceIndex++;
                        targetIndex = 0;
                        nameMapping.Clear();
                    }
                }
                if (targetIndex != ColumnNames.Length)
                {
                    nameMapping.Clear();
                }
            }
            // Fallback for when the row has no more columns than ColumnNames or no complete run
            // was found.
            if (nameMapping.Count == 0)
            {
                foreach (string colName in ColumnNames)
                {
                    nameMapping.Add(colName, GetAlias(aliases, colName));
                }
            }

            return nameMapping;
        }

        /// <summary>
        /// Returns the Item2 of the first pair whose Item1 equals columnName; a null array or no
        /// match returns columnName unchanged. Example: [(LadleId, Id)] turns LadleId into Id.
        /// </summary>
        public static String GetAlias(Tuple<string, string>[] aliases, String columnName)
        {
            if (aliases != null)
            {
                Tuple<string, string> foundAlias = Array.Find(aliases, x => x.Item1 == columnName);
                columnName = (foundAlias != null ? foundAlias.Item2 : columnName);
            }
            return columnName;
        }

        #endregion util methods
        #endregion instance methods
    }
}
