/*
 * Maps rows of the LadleOpenType table to objects that track their own changes and build SQL text
 * for them. The static selects build each object from a DataRow, using ResolveColumns and GetAlias
 * to find its columns, record the loaded values as originals and bind the database passed in.
 * Property setters flag the record and the column; CreateInsert and CreateUpdate write only
 * flagged columns, and Insert and Update clear the flags once a row is affected. InsertOrUpdate
 * first counts rows with the current id to choose between the two. The parameterless overloads use
 * the bound database and throw when none is bound.
 */
using CommonLibrary;
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using CommonLibrary.Database;

namespace SYTENEX.REF.Models
{
    public class LadleOpenType
    {
        #region fields
        /// <summary>
        /// Raised by any property setter; CreateUpdate recomputes it from the column flags, and a
        /// successful Insert, Update or InsertOrUpdate clears it.
        /// </summary>
        private bool dirty;
        private bool markForDelete;
        private CommonLibrary.Database.Database mySQLObject;
        /// <summary>
        /// Per-column flags choose which columns CreateInsert and CreateUpdate write; only the
        /// setters raise them, so values loaded from a row are never written until they are
        /// reassigned.
        /// </summary>
        private bool LadleOpenTypeIdDirty;
        private bool LadleOpenTypeNameDirty;

        /// <summary>
        /// Order matters: when the source row has extra columns, ResolveColumns expects these names
        /// to appear consecutively and in this order.
        /// </summary>
        private string[] ColumnNames = new string[] { "LadleOpenTypeId", "LadleOpenTypeName" };
        private int _LadleOpenTypeId = Constants.UNDEFINEDINT;
        /// <summary>
        /// The _ORIG fields snapshot the values at construction and after a save; Update(database,
        /// where) compares against them and ResetRecord restores them.
        /// </summary>
        private int _LadleOpenTypeId_ORIG = Constants.UNDEFINEDINT;
        private string _LadleOpenTypeName = Constants.UNDEFINEDSTRING;
        private string _LadleOpenTypeName_ORIG = Constants.UNDEFINEDSTRING;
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

        public int LadleOpenTypeId
        {
            get { return _LadleOpenTypeId; }
            set
            {
                _LadleOpenTypeId = value;
                dirty = true;
                LadleOpenTypeIdDirty = true;
            }
        }

        public string LadleOpenTypeName
        {
            get { return _LadleOpenTypeName; }
            set
            {
                // Passes the value through StringExtention.Left with 50, the same limit as
                // LadleOpenTypeNameMaxLength, before storing and flagging it.
                _LadleOpenTypeName = StringExtention.Left(value, 50);
                dirty = true;
                LadleOpenTypeNameDirty = true;
            }
        }
        #endregion properties

        #region constructors
        /// <summary>
        /// Leaves the database unbound, so the parameterless Insert, Update, InsertOrUpdate and
        /// Delete overloads throw on this object; use the overloads that take a database.
        /// </summary>
        public LadleOpenType()
        {
        }

        public LadleOpenType(CommonLibrary.Database.Database database)
        {
            mySQLObject = database;
        }

        /// <summary>
        /// Copies the current values into both the current and the original fields, so the copy
        /// starts with no dirty flags and no pending changes; it shares the source's database
        /// object.
        /// </summary>
        public LadleOpenType(LadleOpenType source)
        {
            _LadleOpenTypeId = source.LadleOpenTypeId;
            _LadleOpenTypeId_ORIG = _LadleOpenTypeId;
            _LadleOpenTypeName = source.LadleOpenTypeName;
            _LadleOpenTypeName_ORIG = _LadleOpenTypeName;

            mySQLObject = source.mySQLObject;
        }

        /// <summary>
        /// Values read from the row become the originals and no dirty flag is raised; columns the
        /// row lacks keep their undefined defaults. No database is bound here, which is why the
        /// selects assign mySQLObject afterwards.
        /// </summary>
        public LadleOpenType(DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            String name = "";
            Dictionary<string, string> nameMapping = ResolveColumns(sourceRow, aliases);

            if (nameMapping != null)
            {
                nameMapping.TryGetValue("LadleOpenTypeId", out name);
                // Columns[name] returns null for an absent column, so a row without it is skipped
                // rather than read.
                if (sourceRow.Table.Columns[name] != null)
                    _LadleOpenTypeId = sourceRow.Field<int>(name);
                _LadleOpenTypeId_ORIG = _LadleOpenTypeId;
                nameMapping.TryGetValue("LadleOpenTypeName", out name);
                if (sourceRow.Table.Columns[name] != null)
                    _LadleOpenTypeName = sourceRow.Field<string>(name);
                _LadleOpenTypeName_ORIG = _LadleOpenTypeName;
            }
        }

        /// <summary>
        /// Same as the row constructor, but it also binds the database for the parameterless
        /// overloads.
        /// </summary>
        public LadleOpenType(CommonLibrary.Database.Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            String name = "";
            Dictionary<string, string> nameMapping = ResolveColumns(sourceRow, aliases);

            if (nameMapping != null)
            {
                mySQLObject = database;

                nameMapping.TryGetValue("LadleOpenTypeId", out name);
                if (sourceRow.Table.Columns[name] != null)
                    _LadleOpenTypeId = sourceRow.Field<int>(name);
                _LadleOpenTypeId_ORIG = _LadleOpenTypeId;
                nameMapping.TryGetValue("LadleOpenTypeName", out name);
                if (sourceRow.Table.Columns[name] != null)
                    _LadleOpenTypeName = sourceRow.Field<string>(name);
                _LadleOpenTypeName_ORIG = _LadleOpenTypeName;
            }
        }
        #endregion constructors

        #region select methods
        /// <summary>
        /// Formats the integer id straight into the SQL text; returns null when no row matches and
        /// uses only the first row otherwise.
        /// </summary>
        public static LadleOpenType SelectOne(CommonLibrary.Database.Database database, int LadleOpenTypeId)
        {
            LadleOpenType result = null;
            string sqlCommand = "SELECT * FROM LadleOpenType WHERE ";

            sqlCommand += String.Format("LadleOpenTypeId = {0}", LadleOpenTypeId);
            DataTable results = database.ExecuteSelect(sqlCommand);

            if (results.Rows.Count > 0)
            {
                result = new LadleOpenType(results.Rows[0]);
                result.mySQLObject = database;
            }

            return result;
        }

        /// <summary>
        /// Reads the row with the highest LadleOpenTypeId through a subquery; returns null on an
        /// empty table.
        /// </summary>
        public static LadleOpenType SelectMax(CommonLibrary.Database.Database database)
        {
            LadleOpenType result = null;
            string sqlCommand = "SELECT * FROM LadleOpenType WHERE LadleOpenTypeId = (SELECT MAX(LadleOpenTypeId) FROM LadleOpenType) ";

            DataTable results = database.ExecuteSelect(sqlCommand);

            if (results.Rows.Count > 0)
            {
                result = new LadleOpenType(results.Rows[0]);
                result.mySQLObject = database;
            }

            return result;
        }

        /// <summary>
        /// where and orderBy are inserted verbatim as SQL fragments without their keywords, and
        /// rowCount above zero adds TOP. Example: (db, "LadleOpenTypeId &gt; 3",
        /// "LadleOpenTypeName", 5) gives SELECT TOP 5 * FROM LadleOpenType WHERE LadleOpenTypeId
        /// &gt; 3 ORDER BY LadleOpenTypeName.
        /// </summary>
        public static List<LadleOpenType> SelectMany(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            List<LadleOpenType> list = new List<LadleOpenType>();
            string sqlCommand = "";

            if (rowCount > 0)
            {
                if (where.Length > 0) sqlCommand = String.Format("SELECT TOP {0} * FROM LadleOpenType WHERE {1}", rowCount, where);
                else sqlCommand = String.Format("SELECT TOP {0} * FROM LadleOpenType", rowCount);
            }
            else
            {
                if (where.Length > 0) sqlCommand = string.Format("SELECT * FROM LadleOpenType WHERE {0}", where);
                else sqlCommand = string.Format("SELECT * FROM LadleOpenType");
            }

            if (orderBy.Length > 0) sqlCommand += String.Format(" ORDER BY {0}", orderBy);

            DataTable results = database.ExecuteSelect(sqlCommand);

            foreach (DataRow dr in results.Rows)
            {
                LadleOpenType row = new LadleOpenType(dr);
                row.mySQLObject = database;
                list.Add(row);
            }
            return list;
        }

        public static Dictionary<int, LadleOpenType> SelectManyDictionary(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            List<LadleOpenType> rows = SelectMany(database, where, orderBy, rowCount);
            // ToDictionary throws ArgumentException if two returned rows share an id.
            return rows.ToDictionary(z => z.LadleOpenTypeId, z => z);
        }
        #endregion select methods

        #region instance methods
        #region insert
        /// <summary>
        /// Builds the column and value lists from the flagged columns only, in ColumnNames order.
        /// Example: with only the name set to Top'n, it gives INSERT INTO
        /// LadleOpenType(LadleOpenTypeName) VALUES ('Top''n').
        /// </summary>
        public string CreateInsert()
        {

            string sqlCommand = "INSERT INTO LadleOpenType";

            string sqlColumns = "(";
            string sqlValues = " VALUES (";
            string delim = "";
            if (LadleOpenTypeIdDirty)
            {
                sqlColumns += String.Format("{0}LadleOpenTypeId", delim);
                sqlValues += String.Format("{0}{1}", delim, LadleOpenTypeId);
                delim = ",";
            }
            if (LadleOpenTypeNameDirty)
            {
                sqlColumns += String.Format("{0}LadleOpenTypeName", delim);
                string LadleOpenTypeName_ = LadleOpenTypeName;
                // Doubling single quotes keeps a quote inside the name from ending the SQL string
                // literal.
                LadleOpenTypeName_ = LadleOpenTypeName_?.Replace("'", "''");

                sqlValues += LadleOpenTypeName_ == null ? String.Format("{0}null", delim) : String.Format("{0}'{1}'", delim, LadleOpenTypeName_);
                delim = ",";
            }
            sqlCommand += sqlColumns + ")";
            sqlCommand += sqlValues + ")";

            return delim.Length > 0 ? sqlCommand : "";
        }

        /// <summary>
        /// Flags are cleared only when the database reports an affected row, so a failed insert can
        /// be retried with the same columns; the originals are then refreshed.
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
                    LadleOpenTypeIdDirty = false;
                    LadleOpenTypeNameDirty = false;
                    _LadleOpenTypeId_ORIG = _LadleOpenTypeId;
                    _LadleOpenTypeName_ORIG = _LadleOpenTypeName;
                }
            }
            return result;
        }

        /// <summary>
        /// Uses the database bound by a constructor or a select, and throws when none is bound.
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
        /// Returns an empty string when no column is flagged, and callers treat that as nothing to
        /// write. As a side effect it resets dirty and raises it again only for a flagged column.
        /// </summary>
        public string CreateUpdate()
        {
            string sqlCommand = "";

            if (dirty)
            {
                // Cleared first so that dirty ends true only if a column below is flagged; the
                // final check then blanks the command otherwise.
                dirty = false;

                string delim = "";
                string thisColumn = "";
                sqlCommand = "UPDATE LadleOpenType SET ";
                if (LadleOpenTypeIdDirty)
                {
                    dirty = true;
                    thisColumn = String.Format("{0}LadleOpenTypeId = {1}", delim, LadleOpenTypeId);
                    delim = ",";
                    sqlCommand += thisColumn;
                }
                if (LadleOpenTypeNameDirty)
                {
                    dirty = true;
                    // A name equal to Constants.UNDEFINEDSTRING is written as SQL NULL instead of
                    // as a quoted literal.
                    if (_LadleOpenTypeName == Constants.UNDEFINEDSTRING) thisColumn = String.Format("{0}LadleOpenTypeName = NULL", delim, LadleOpenTypeName);
                    else
                    {
                        string LadleOpenTypeName_ = LadleOpenTypeName;
                        LadleOpenTypeName_ = LadleOpenTypeName_?.Replace("'", "''");

                        thisColumn = LadleOpenTypeName_ == null ? String.Format("{0}LadleOpenTypeName = NULL", delim) : String.Format("{0}LadleOpenTypeName = '{1}'", delim, LadleOpenTypeName_);
                    }
                    delim = ",";
                    sqlCommand += thisColumn;
                }
                sqlCommand += " WHERE ";

                thisColumn = String.Format("LadleOpenTypeId = {0}", _LadleOpenTypeId_ORIG != Constants.UNDEFINEDINT ? _LadleOpenTypeId_ORIG : _LadleOpenTypeId);
                sqlCommand += thisColumn;
            }

            if (dirty == false) sqlCommand = "";

            return sqlCommand;
        }

        /// <summary>
        /// Returns true without calling the database when there is nothing to write. Returns false
        /// when the update affects no rows, and then leaves the flags set so the update can be
        /// retried.
        /// </summary>
        public bool Update(CommonLibrary.Database.Database database)
        {
            bool success = true;
            string sqlCommand = CreateUpdate();

            if (sqlCommand.Length > 0)
            {
                success = (database.ExecuteUpdate(sqlCommand) > 0 ? true : false);
                if (success)
                {
                    dirty = false;
                    LadleOpenTypeIdDirty = false;
                    LadleOpenTypeNameDirty = false;
                    _LadleOpenTypeId_ORIG = _LadleOpenTypeId;
                    _LadleOpenTypeName_ORIG = _LadleOpenTypeName;
                }
            }
            return success;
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
        /// Chooses columns by comparing them with the originals, not by dirty flags, and appends
        /// where after a space, so the caller must include the WHERE keyword. Example: a name
        /// changed from A to B with "WHERE LadleOpenTypeId = 3" gives UPDATE LadleOpenType SET
        /// LadleOpenTypeName = 'B' WHERE LadleOpenTypeId = 3. Neither flags nor originals are
        /// reset.
        /// </summary>
        public bool Update(CommonLibrary.Database.Database database, string where)
        {
            bool success = true;
            string delim = "";
            string thisColumn = "";
            string sqlCommand = "UPDATE LadleOpenType SET ";
            if (_LadleOpenTypeId != _LadleOpenTypeId_ORIG)
            {
                thisColumn = String.Format("{0}LadleOpenTypeId = {1}", delim, LadleOpenTypeId);
                delim = ",";
                sqlCommand += thisColumn;
            }
            if (_LadleOpenTypeName != _LadleOpenTypeName_ORIG)
            {
                string LadleOpenTypeName_ = LadleOpenTypeName;
                LadleOpenTypeName_ = LadleOpenTypeName_?.Replace("'", "''");

                thisColumn = LadleOpenTypeName_ == null ? String.Format("{0}LadleOpenTypeName = NULL", delim) : String.Format("{0}LadleOpenTypeName = '{1}'", delim, LadleOpenTypeName_);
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
        /// Counts rows with the current id: zero means insert, any other count means
        /// Update(database). After an insert with a valid identity, the generated value replaces
        /// both the id and its original. A successful update, including one with nothing to write,
        /// returns InsertResults(1, null, false); a failed one returns InsertResults(0, null,
        /// false).
        /// </summary>
        public InsertResults InsertOrUpdate(CommonLibrary.Database.Database database)
        {
            InsertResults result = null;

            bool insertRow = true;

            string sqlCommand = String.Format("SELECT COUNT(*) FROM LadleOpenType ");
            sqlCommand += " WHERE ";
            sqlCommand += String.Format(String.Format("LadleOpenTypeId = {0} ", LadleOpenTypeId));
            DataTable results = database.ExecuteSelect(sqlCommand);
            if (results.Rows.Count > 0)
            {
                insertRow = (Convert.ToInt32(results.Rows[0][0]) == 0);
            }

            if (insertRow)
            {
                result = Insert(database);
                if (result != null && result.IdentityValid())
                {
                    _LadleOpenTypeId = result.Identity32.Value;
                    _LadleOpenTypeId_ORIG = _LadleOpenTypeId;
                }

                if (result != null && result.RowCount > 0)
                {
                    dirty = false;
                }
            }
            else if (Update(database) == true)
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

        #endregion insert or update

        #region delete
        /// <summary>
        /// Keys the delete on the loaded id, so assigning LadleOpenTypeId beforehand does not change
        /// which row is removed.
        /// </summary>
        public string CreateDelete()
        {
            string sqlCommand = "DELETE FROM LadleOpenType ";

            string thisColumn = "";
            sqlCommand += " WHERE ";

            thisColumn = String.Format("LadleOpenTypeId = {0}", _LadleOpenTypeId_ORIG != Constants.UNDEFINEDINT ? _LadleOpenTypeId_ORIG : _LadleOpenTypeId);
            sqlCommand += thisColumn;

            return sqlCommand;
        }

        /// <summary>
        /// True only when at least one row was deleted; the object's fields and flags are left as
        /// they were.
        /// </summary>
        public bool Delete(CommonLibrary.Database.Database database)
        {
            bool success = true;
            string sqlCommand = CreateDelete();

            if (sqlCommand.Length > 0)
            {
                success = (database.ExecuteDelete(sqlCommand) > 0 ? true : false);
            }
            return success;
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

        /// <summary>
        /// where is the condition only, because WHERE is already in the text; this differs from
        /// Update(database, where).
        /// </summary>
        public static bool Delete(CommonLibrary.Database.Database database, string where)
        {
            bool success = true;
            string sqlCommand = String.Format("DELETE FROM LadleOpenType WHERE {0}", where);
            if (sqlCommand.Length > 0)
            {
                success = (database.ExecuteDelete(sqlCommand) > 0 ? true : false);
            }
            return success;
        }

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
        /// Originals are set by the constructors, by a successful Insert or Update and by
        /// InsertOrUpdate's identity step, so this returns to the values last loaded or saved.
        /// </summary>
        public void ResetRecord()
        {
            _LadleOpenTypeId = _LadleOpenTypeId_ORIG;
            LadleOpenTypeIdDirty = false;
            _LadleOpenTypeName = _LadleOpenTypeName_ORIG;
            LadleOpenTypeNameDirty = false;
            dirty = false;
            markForDelete = false;
        }
        #endregion other instance methods

        #region util methods
        /// <summary>
        /// Maps each name in ColumnNames to the source column it is read from. With more source
        /// columns than names, it scans for a consecutive run whose names start with each expected
        /// alias and drops an incomplete run. Example: for columns X, LadleOpenTypeId,
        /// LadleOpenTypeName, X fails and then both names match, giving Id→LadleOpenTypeId and
        /// Name→LadleOpenTypeName. Otherwise each name maps to its alias or to itself.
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
                    // StartsWith is a prefix test, so a column named with the alias plus a suffix
                    // also matches; after a mismatch, the failed column is retried as the start of
                    // a new run.
                    if (sourceRow.Table.Columns[sourceIndex].ColumnName.StartsWith(tableColumnAlias))
                    {
                        nameMapping.Add(ColumnNames[targetIndex], sourceRow.Table.Columns[sourceIndex].ColumnName);
                        sourceIndex++;
                        targetIndex++;
                    }
                    else
                    {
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
            // was found; the constructors then skip any names the table lacks.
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
        /// Each pair in aliases links a column name (Item1) to the name used in the source row
        /// (Item2), and the first matching pair wins. Example: [(LadleOpenTypeName, Name)] turns
        /// LadleOpenTypeName into Name; a null array or no match returns the name unchanged.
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

        /// <summary>
        /// The same limit the name setter applies when it stores a value.
        /// </summary>
        public static readonly int LadleOpenTypeNameMaxLength = 50;

        #endregion util methods
        #endregion instance methods
    }
}
