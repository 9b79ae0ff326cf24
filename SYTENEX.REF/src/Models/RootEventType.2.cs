/*
 * Maps rows of the RootEventType table to objects and builds the SQL text to read, insert, update
 * and delete them through the CommonLibrary Database object. Each column has a current value, an
 * _ORIG copy holding the value last loaded or saved, and a per-column dirty flag set by the
 * property setters. CreateInsert and CreateUpdate turn the dirty columns into SQL, and Insert and
 * Update then copy current values into the _ORIG fields and clear the flags once rows are
 * affected. Updates and deletes find the row by the _ORIG id, so a changed key still targets the
 * row it was loaded from. Parameterless overloads use the Database attached by a constructor or a
 * Select method and throw when none is attached.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using CommonLibrary.Extensions;
using CommonLibrary;
using CommonLibrary.Database;

namespace SYTENEX.REF.Models
{
    public class RootEventType
    {
        /// <summary>
        /// Fields start at the Constants sentinels. The _ORIG copies are what Update and Delete use
        /// to locate the row, and what ResetRecord restores.
        /// </summary>
        int _RootEventTypeId = Constants.UNDEFINEDINT;
        int _RootEventTypeId_ORIG = Constants.UNDEFINEDINT;
        string _RootEventTypeName = Constants.UNDEFINEDSTRING;
        string _RootEventTypeName_ORIG = Constants.UNDEFINEDSTRING;
        int _RootTypeId = Constants.UNDEFINEDINT;
        int _RootTypeId_ORIG = Constants.UNDEFINEDINT;

        /// <summary>
        /// Order matters: ResolveColumns expects these names as a consecutive run of result columns
        /// in exactly this order.
        /// </summary>
        string[] ColumnNames = new string[] { "RootEventTypeId", "RootEventTypeName", "RootTypeId" };

		#region Constructor
        public RootEventType()
        {
        }

        public RootEventType(CommonLibrary.Database.Database database)
        {
            this.mySQLObject = database;
        }

        /// <summary>
        /// Copies the source's current values into both the current and the _ORIG fields, and
        /// copies no dirty flags, so the copy starts clean and treats the source's current id as
        /// its stored key.
        /// </summary>
        public RootEventType(RootEventType source)
        {
            this._RootEventTypeId = source.RootEventTypeId;
            this._RootEventTypeId_ORIG = this._RootEventTypeId;
            this._RootEventTypeName = source.RootEventTypeName;
            this._RootEventTypeName_ORIG = this._RootEventTypeName;
            this._RootTypeId = source.RootTypeId;
            this._RootTypeId_ORIG = this._RootTypeId;
            this.mySQLObject = source.mySQLObject;
        }

        /// <summary>
        /// Fills the fields from a row whose column names may be aliased or prefixed, with names
        /// chosen by ResolveColumns. A column missing from the row leaves the sentinel default,
        /// since DataColumnCollection's name indexer returns null for an unknown name.
        /// Field&lt;int&gt; throws on a DBNull value, while Field&lt;string&gt; yields null.
        /// </summary>
        public RootEventType(DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string fieldName = "";

            Dictionary<string, string> ColumnLookup = ResolveColumns(sourceRow, aliases);
            if (ColumnLookup != null)
            {

                ColumnLookup.TryGetValue("RootEventTypeId", out fieldName);
                if (sourceRow.Table.Columns[fieldName] != null)
                    this._RootEventTypeId = sourceRow.Field<int>(fieldName);
                // The _ORIG copy is set whether or not the column was found, so a freshly loaded
                // record has no differences and no dirty flags.
                this._RootEventTypeId_ORIG = this._RootEventTypeId;

                ColumnLookup.TryGetValue("RootEventTypeName", out fieldName);
                if (sourceRow.Table.Columns[fieldName] != null)
                    this._RootEventTypeName = sourceRow.Field<string>(fieldName);
                this._RootEventTypeName_ORIG = this._RootEventTypeName;

                ColumnLookup.TryGetValue("RootTypeId", out fieldName);
                if (sourceRow.Table.Columns[fieldName] != null)
                    this._RootTypeId = sourceRow.Field<int>(fieldName);
                this._RootTypeId_ORIG = this._RootTypeId;
            }
        }

        /// <summary>
        /// Same mapping as the DataRow constructor, but also attaches the database, so the
        /// parameterless Insert, Update and Delete work on the result.
        /// </summary>
        public RootEventType(CommonLibrary.Database.Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string fieldName = "";

            Dictionary<string, string> ColumnLookup = ResolveColumns(sourceRow, aliases);
            if (ColumnLookup != null)
            {
                this.mySQLObject = database;

                ColumnLookup.TryGetValue("RootEventTypeId", out fieldName);
                if (sourceRow.Table.Columns[fieldName] != null)
                    this._RootEventTypeId = sourceRow.Field<int>(fieldName);
                this._RootEventTypeId_ORIG = this._RootEventTypeId;

                ColumnLookup.TryGetValue("RootEventTypeName", out fieldName);
                if (sourceRow.Table.Columns[fieldName] != null)
                    this._RootEventTypeName = sourceRow.Field<string>(fieldName);
                this._RootEventTypeName_ORIG = this._RootEventTypeName;

                ColumnLookup.TryGetValue("RootTypeId", out fieldName);
                if (sourceRow.Table.Columns[fieldName] != null)
                    this._RootTypeId = sourceRow.Field<int>(fieldName);
                this._RootTypeId_ORIG = this._RootTypeId;
            }
        }

        /// <summary>
        /// Returns the first row matching the id, or null when none matches, with the database
        /// attached for later saves.
        /// </summary>
        public static RootEventType SelectOne(Database database, int RootEventTypeId)
        {
            RootEventType result = null;
            string sqlWhere = "SELECT * FROM RootEventType WHERE ";

            sqlWhere += string.Format("RootEventTypeId = {0}", RootEventTypeId);

            DataTable dataTable = database.ExecuteSelect(sqlWhere);
            if (dataTable.Rows.Count > 0)
            {
                result = new RootEventType(dataTable.Rows[0]);

                result.mySQLObject = database;
            }
            return result;
        }

        /// <summary>
        /// Loads the row holding the highest RootEventTypeId. On an empty table the subquery yields
        /// NULL, nothing matches and null is returned.
        /// </summary>
        public static RootEventType SelectMax( Database database)
        {
            RootEventType result = null;
            string sqlWhere = "SELECT * FROM RootEventType WHERE RootEventTypeId = (SELECT MAX(RootEventTypeId) FROM RootEventType) ";

            DataTable dataTable = database.ExecuteSelect(sqlWhere);
            if (dataTable.Rows.Count > 0)
            {
                result = new RootEventType(dataTable.Rows[0]);

                result.mySQLObject = database;
            }

            return result;
        }

        /// <summary>
        /// where and orderBy are inserted verbatim as SQL text. For example, rowCount 5, where
        /// "RootTypeId = 2" and orderBy "RootEventTypeName" give "SELECT TOP 5 * FROM RootEventType
        /// WHERE RootTypeId = 2 ORDER BY RootEventTypeName". A rowCount of zero or less means no
        /// TOP clause.
        /// </summary>
        public static List<RootEventType> SelectMany(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            List<RootEventType> resultsList = new List<RootEventType>();

            string sqlWhere = "";
            if (rowCount > 0)
            {
                if (where.Length > 0)
                {
                    sqlWhere = string.Format("SELECT TOP {0} * FROM RootEventType WHERE {1}", rowCount, where);
                }
                else
                {
                    sqlWhere = string.Format("SELECT TOP {0} * FROM RootEventType", rowCount);
                }
            }
            else
            {
                if (where.Length > 0)
                {
                    sqlWhere = string.Format("SELECT * FROM RootEventType WHERE {0}", where);
                }
                else
                {
                    sqlWhere = string.Format("SELECT * FROM RootEventType");
                }
            }

            if (orderBy.Length > 0)
            {
                sqlWhere += string.Format(" ORDER BY {0}", orderBy);
            }

            DataTable dataTable = database.ExecuteSelect(sqlWhere);
            foreach (DataRow dr in dataTable.Rows)
            {
                RootEventType item = new RootEventType(dr);
                item.mySQLObject = database;
                resultsList.Add(item);
            }

            return resultsList;
        }

        public static Dictionary<int, RootEventType> SelectManyDictionary(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            List<RootEventType> tempList = SelectMany(database, where, orderBy, rowCount);

            // ToDictionary throws ArgumentException if two returned rows share a RootEventTypeId.
            return tempList.ToDictionary(z => z.RootEventTypeId, z => z);
        }

        /// <summary>
        /// Lists only columns whose dirty flag is set, and returns an empty string when none is.
        /// For example, setting RootEventTypeName to "Type's" and RootTypeId to 3 gives "INSERT
        /// INTO RootEventType(RootEventTypeName,RootTypeId) VALUES ('Type''s',3)".
        /// </summary>
        public string CreateInsert()
        {
            string sqlStatement = "INSERT INTO RootEventType";
            string strCols = "(";
            string strValues = " VALUES (";
            string prefix = "";


            if (this.RootEventTypeIdDirty)
            {
                strCols += string.Format("{0}RootEventTypeId", prefix);
                strValues += string.Format("{0}{1}", prefix, this._RootEventTypeId);
                prefix = ",";
            }

            if (this.RootEventTypeNameDirty)
            {
                strCols += string.Format("{0}RootEventTypeName", prefix);
                string strValue = this.RootEventTypeName;
                // Doubling single quotes keeps a quote inside the name from ending the SQL string
                // literal.
                strValue = strValue.Replace("'", "''");
                strValues += string.Format("{0}'{1}'", prefix, strValue);
                prefix = ",";
            }

            if (this.RootTypeIdDirty)
            {
                strCols += string.Format("{0}RootTypeId", prefix);
                strValues += string.Format("{0}{1}", prefix, this._RootTypeId);
                prefix = ",";
            }


            sqlStatement += strCols + ")";
            sqlStatement += strValues + ")";
            // prefix is non-empty only when at least one column was added, which makes it the
            // "anything to insert" test.
            return prefix.Length > 0 ? sqlStatement : "";
        }

        /// <summary>
        /// Returns null when nothing is dirty. After rows are inserted it clears every flag and
        /// syncs the _ORIG copies, so a following CreateUpdate produces nothing until a property
        /// changes again.
        /// </summary>
        public InsertResults Insert(CommonLibrary.Database.Database database)
        {
            InsertResults result = null;

            string sqlStatement = CreateInsert();
            if (sqlStatement.Length > 0)
            {
                result = database.ExecuteInsert(sqlStatement);

                if (result != null && result.RowCount > 0)
                {
                    this.dirty = false;
                    this.RootEventTypeIdDirty = false;
                    this.RootEventTypeNameDirty = false;
                    this.RootTypeIdDirty = false;
                    this._RootEventTypeId_ORIG = this._RootEventTypeId;
                    this._RootEventTypeName_ORIG = this._RootEventTypeName;
                    this._RootTypeId_ORIG = this._RootTypeId;
                }
            }


            return result;
        }

        public InsertResults Insert()
        {
            InsertResults result = null;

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
        /// <summary>
        /// Calling this changes state: dirty is cleared and set again only if some column flag is
        /// set, so a record marked dirty without any column flag comes back clean with an empty
        /// result. For example, loaded with id 7 and then given RootEventTypeId = 9, it yields
        /// "UPDATE RootEventType SET RootEventTypeId = 9 WHERE RootEventTypeId = 7".
        /// </summary>
        public string CreateUpdate()
        {
            string sqlStatement = "";
            if (this.dirty)
            {
                this.dirty = false;
                string prefix = "";
                string strItem = "";

                sqlStatement = "UPDATE RootEventType SET ";
                if (this.RootEventTypeIdDirty)
                {
                    this.dirty = true;
                    strItem = string.Format("{0}RootEventTypeId = {1}", prefix, this._RootEventTypeId);
                    prefix = ",";
                    sqlStatement += strItem;
                }

                if (this.RootEventTypeNameDirty)
                {
                    this.dirty = true;
                    // A name still equal to the UNDEFINEDSTRING sentinel is written as SQL NULL
                    // instead of a quoted literal.
                    if (this._RootEventTypeName == Constants.UNDEFINEDSTRING)
                        strItem = string.Format("{0}RootEventTypeName = NULL", prefix, this._RootEventTypeName);
                    else
                    {
                        string strValue = this.RootEventTypeName;
                        strValue = strValue.Replace("'", "''");
                        strItem = string.Format("{0}RootEventTypeName = '{1}'", prefix, strValue);
                    }
                    prefix = ",";
                    sqlStatement += strItem;
                }

                if (this.RootTypeIdDirty)
                {
                    this.dirty = true;
                    strItem = string.Format("{0}RootTypeId = {1}", prefix, this._RootTypeId);
                    prefix = ",";
                    sqlStatement += strItem;
                }

                sqlStatement += " WHERE ";
                // Uses the _ORIG id unless it is still the UNDEFINEDINT sentinel, so changing the
                // key moves the stored row rather than missing it.
                strItem = string.Format("RootEventTypeId = {0}", this._RootEventTypeId_ORIG != Constants.UNDEFINEDINT ? this._RootEventTypeId_ORIG : this._RootEventTypeId);
                sqlStatement += strItem;
            }
            if (!this.dirty)
                sqlStatement = "";

            return sqlStatement;
        }
        /// <summary>
        /// Returns true when there is nothing to update, and false only when the statement affects
        /// no rows. On success the _ORIG copies and flags are reset, as Insert does.
        /// </summary>
        public bool Update(Database database)
        {
            bool result = true;

            string sqlStatement = CreateUpdate();
            if (sqlStatement.Length > 0)
            {
                result = database.ExecuteUpdate(sqlStatement) > 0;
                if (result)
                {
                    this._RootEventTypeId_ORIG = this._RootEventTypeId;
                    this._RootEventTypeName_ORIG = this._RootEventTypeName;
                    this._RootTypeId_ORIG = this._RootTypeId;
                    this.dirty = false;
                    this.RootEventTypeIdDirty = false;
                    this.RootEventTypeNameDirty = false;
                    this.RootTypeIdDirty = false;
                }
            }

            return result;
        }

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
        /// Detects changes by comparing current values with their _ORIG copies instead of using the
        /// dirty flags. The where text is appended after a space, so the caller must include the
        /// WHERE keyword itself. Neither the _ORIG copies nor the flags are reset afterwards, and
        /// the result is true when no column differs.
        /// </summary>
        public bool Update(Database database, string @where)
        {
            bool result = true;

            string prefix = "";
            string strItem = "";

            string sqlStatement = $"UPDATE RootEventType SET ";
            if (this._RootEventTypeId != this._RootEventTypeId_ORIG)
            {
                strItem = $"{prefix}RootEventTypeId = {this._RootEventTypeId}";
                prefix = ",";
                sqlStatement += strItem;
            }

            if (this._RootEventTypeName != this._RootEventTypeName_ORIG)
            {
                string strValue = this.RootEventTypeName;
                    strValue = strValue.Replace("'", "''");
                strItem = $"{prefix}RootEventTypeName = '{strValue}'";
                prefix = ",";
                sqlStatement += strItem;
            }

            if (this._RootTypeId != this._RootTypeId_ORIG)
            {
                strItem = $"{prefix}RootTypeId = {this._RootTypeId}";
                prefix = ",";
                sqlStatement += strItem;
            }


            sqlStatement += " ";
            sqlStatement += where;
            if (prefix.Length > 0)
            {
                result = database.ExecuteUpdate(sqlStatement) > 0;
            }



            return result;
        }

        /// <summary>
        /// Counts the rows holding the current RootEventTypeId, not the _ORIG one, and inserts when
        /// the count is zero, otherwise updates. The update outcome is wrapped as InsertResults
        /// with a row count of 1 or 0. A record that exists but has nothing dirty therefore reports
        /// 1, because Update(database) returns true in that case.
        /// </summary>
        public CommonLibrary.Database.InsertResults InsertOrUpdate(CommonLibrary.Database.Database database)
        {
             CommonLibrary.Database.InsertResults result = null;
             bool doInsert = true;
             string sSQL = string.Format("SELECT COUNT(*) FROM RootEventType ");
             sSQL += " WHERE ";
             sSQL += string.Format($"RootEventTypeId = {this.RootEventTypeId} ");

             DataTable dataTable = database.ExecuteSelect(sSQL);
             if (dataTable.Rows.Count > 0)
             {
                 doInsert = Convert.ToInt32(dataTable.Rows[0][0]) == 0;
             }


             if (doInsert)
             {
                 result = this.Insert(database);
                 // When the database reports a usable identity, that value replaces both the
                 // current and the _ORIG id, so later updates and deletes address the inserted
                 // row.
                 if (result != null && result.IdentityValid())
                 {
                     this._RootEventTypeId = result.Identity32.Value;
                     this._RootEventTypeId_ORIG = this._RootEventTypeId;
                 }
                 if (result != null && result.RowCount > 0)
                     this.dirty = false;
             }
             else
             {
                 if (this.Update(database))
                 {
                     result = new CommonLibrary.Database.InsertResults(1, null, false);
                     this.dirty = false;
                 }
                 else
                     result = new CommonLibrary.Database.InsertResults(0, null, false);
             }

             return result;
        }

        public InsertResults InsertOrUpdate()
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
        /// <summary>
        /// Targets the row by the _ORIG id, falling back to the current id while _ORIG is still the
        /// sentinel, the same rule CreateUpdate uses.
        /// </summary>
        public string CreateDelete()
        {
            string sqlStatement = "DELETE FROM RootEventType ";
            string strItem = "";

            sqlStatement += " WHERE ";
            strItem = string.Format("RootEventTypeId = {0}", this._RootEventTypeId_ORIG != Constants.UNDEFINEDINT ? this._RootEventTypeId_ORIG : this._RootEventTypeId);

            sqlStatement += strItem;

            return sqlStatement;
        }

        /// <summary>
        /// Returns true only when at least one row was deleted. The record's fields and flags are
        /// left as they were.
        /// </summary>
        public bool Delete(Database database)
        {
            bool result = true;

            string sqlStatement = CreateDelete();
            if (sqlStatement.Length > 0)
            {
                result = database.ExecuteDelete(sqlStatement) > 0;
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
        /// Unlike Update(database, where), this overload adds the WHERE keyword itself, so where
        /// holds only the condition, and it removes every matching row.
        /// </summary>
        public static bool Delete(Database database, string @where)
        {
            bool result = true;

            string sqlStatement = string.Format("DELETE FROM RootEventType WHERE {0}", where);

            if (sqlStatement.Length > 0)
            {
                result = database.ExecuteDelete(sqlStatement) > 0;
            }

            return result;
        }

        /// <summary>
        /// Instance form of the static conditional delete, using the attached database and throwing
        /// when none is attached.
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
        #endregion
        /// <summary>
        /// The same limit of 50 is hard-coded in the RootEventTypeName setter.
        /// </summary>
        public static readonly int RootEventTypeNameMaxLength = 50;

        #region Properties
        /// <summary>
        /// Each setter sets the record-level dirty flag and the column's own flag, and those flags
        /// decide what CreateInsert and CreateUpdate include. Assigning an unchanged value still
        /// marks the column dirty.
        /// </summary>
        public int RootEventTypeId
        {
            get { return this._RootEventTypeId; }
            set
            {
                this._RootEventTypeId = value;
                this.dirty = true;
                this.RootEventTypeIdDirty = true;
            }
        }

        public string RootEventTypeName
        {
            get { return this._RootEventTypeName; }
            set
            {
                // Stores what Left(50) returns, matching RootEventTypeNameMaxLength.
                this._RootEventTypeName = value.Left(50);
                this.dirty = true;
                this.RootEventTypeNameDirty = true;
            }
        }

        public int RootTypeId
        {
            get { return this._RootTypeId; }
            set
            {
                this._RootTypeId = value;
                this.dirty = true;
                this.RootTypeIdDirty = true;
            }
        }
        #endregion

        #region Record Management Methods
        /// <summary>
        /// Record-level flag checked first by CreateUpdate; the per-column flags below decide which
        /// columns are written.
        /// </summary>
        private bool dirty;
        private bool markForDelete;
        private bool Dirty { get { return dirty; } }

        private bool MarkForDelete
        {
            set { markForDelete = value; }
            get { return markForDelete; }
        }

        /// <summary>
        /// Database used by the parameterless overloads. It is set by the database-taking
        /// constructors, by the copy constructor and by the Select methods, and stays null after
        /// the DataRow-only constructor.
        /// </summary>
        private CommonLibrary.Database.Database mySQLObject;
        private bool RootEventTypeIdDirty = false;
        private bool RootEventTypeNameDirty = false;
        private bool RootTypeIdDirty = false;

        /// <summary>
        /// Discards unsaved edits by restoring every column from its _ORIG copy and clearing all
        /// flags, including markForDelete.
        /// </summary>
        public void ResetRecord()
        {
            this._RootEventTypeId = this._RootEventTypeId_ORIG;
            this.RootEventTypeIdDirty = false;
            this._RootEventTypeName = this._RootEventTypeName_ORIG;
            this.RootEventTypeNameDirty = false;
            this._RootTypeId = this._RootTypeId_ORIG;
            this.RootTypeIdDirty = false;

            this.dirty = false;
            this.markForDelete = false;
        }

        /// <summary>
        /// Looks for a consecutive run of result columns whose names start with the aliased
        /// ColumnNames in order, which lets a joined result carry suffixed copies. For example,
        /// columns X, RootEventTypeId1, RootEventTypeName1, RootTypeId1 map the three names to the
        /// last three columns. When the row has no more columns than ColumnNames, or no full run is
        /// found, each name maps to its alias directly.
        /// </summary>
        public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
        {
            string strCol = "";
            Dictionary<string, string> Columns = new Dictionary<string, string>();

            if (sourceRow.Table.Columns.Count > this.ColumnNames.Length)
            {

                int colIndex = 0;
                int maxColIndex = sourceRow.Table.Columns.Count;
                int nameIndex = 0;
                int maxNameIndex = this.ColumnNames.Length;

                while (colIndex < maxColIndex && nameIndex < maxNameIndex)
                {
                    strCol = GetAlias(aliases, this.ColumnNames[nameIndex]);
                    if (sourceRow.Table.Columns[colIndex].ColumnName.StartsWith(strCol))
                    {
                        Columns.Add(this.ColumnNames[nameIndex], sourceRow.Table.Columns[colIndex].ColumnName);
                        colIndex++;
                        nameIndex++;
                    }
                    else
                    {
                        // A mismatch on the first name moves to the next column. A mismatch
                        // partway through restarts matching at the same column against the first
                        // name, so a new run can begin there.
                        if (nameIndex == 0) colIndex++;
                        nameIndex = 0;
                        Columns.Clear();
                    }
                }
                // A partial run at the end of the columns is discarded, leaving the fallback
                // mapping below.
                if (nameIndex != this.ColumnNames.Length)
                {
                    Columns.Clear();
                }
            }
            if (Columns.Count == 0)
            {
                foreach (string col in this.ColumnNames)
                {
                    Columns.Add(col, GetAlias(aliases, col));
                }
            }

            return Columns;
        }

        /// <summary>
        /// Lookup the columnName in aliases, to see if there is a new name to use
        /// </summary>
        /// <param name="aliases"></param>
        /// <param name="columnName"></param>
        public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
        {
            if (aliases != null)
            {
                // Item1 is the column name to replace and Item2 the name to use. Only the first
                // matching tuple counts, and a name with no match is returned unchanged.
                var alias = Array.Find(aliases, x => x.Item1 == columnName);
                columnName = alias != null ? alias.Item2 : columnName;
            }
            return columnName;
        }

        #endregion
    }
}
