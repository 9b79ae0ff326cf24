/*
 * Maps rows of the LadleOpenType table, an integer id and a name, to objects and writes changes
 * back as SQL text built by string concatenation. Each field keeps a current value, a loaded value
 * (_ORIG) and a per-field dirty flag. The static Select methods run queries, build records from
 * the rows and attach the database. Insert, Update and Delete build their statements through the
 * matching Create method, run them, and refresh the loaded values on success. The overloads
 * without a database argument use the attached one and throw when none is attached.
 */
#pragma warning disable 1591

namespace SYTENEX.REF.Models
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    public class LadleOpenType
    {
        /// <summary>
        /// Holds the same figure as the 50 passed to Left in the LadleOpenTypeName setter, but the
        /// setter does not read this field, so changing one leaves the other as it is.
        /// </summary>
        public static readonly int LadleOpenTypeNameMaxLength = 50;
        /// <summary>
        /// Both fields keep their undefined markers and no database is attached, so the
        /// parameterless Insert, Update and Delete overloads throw until a database is supplied.
        /// </summary>
        public LadleOpenType()
        { }

        /// <summary>
        /// Fields stay at their undefined markers; the database is kept for the parameterless
        /// overloads.
        /// </summary>
        public LadleOpenType(CommonLibrary.Database.Database database)
        {
            mySQLObject = database;
        }

        /// <summary>
        /// The source's current values become both the current and the loaded values here, and its
        /// dirty flags are not copied, so the copy starts with no pending changes even if the
        /// source had some. The database reference is shared, not cloned.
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
        /// No database is attached here; the static Select methods set it right after construction.
        /// Field&lt;int&gt; throws if the id cell holds DBNull.
        /// </summary>
        public LadleOpenType(DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string columnName = "";
            Dictionary<string, string> columnList = ResolveColumns(sourceRow, aliases);
            if (columnList != null)
            {
                // If the mapped name is not a column of the table, the indexer yields null and the
                // field keeps its undefined marker.
                columnList.TryGetValue("LadleOpenTypeId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _LadleOpenTypeId = sourceRow.Field<int>(columnName);
                }

                // The loaded value is set outside the check, so it equals the current value even
                // when the column was absent.
                _LadleOpenTypeId_ORIG = _LadleOpenTypeId;
                columnList.TryGetValue("LadleOpenTypeName", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _LadleOpenTypeName = sourceRow.Field<string>(columnName);
                }

                _LadleOpenTypeName_ORIG = _LadleOpenTypeName;
            }
        }

        /// <summary>
        /// Same mapping as the constructor without a database, but it also attaches the given
        /// database.
        /// </summary>
        public LadleOpenType(CommonLibrary.Database.Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string columnName = "";
            Dictionary<string, string> columnList = ResolveColumns(sourceRow, aliases);
            if (columnList != null)
            {
                mySQLObject = database;
                columnList.TryGetValue("LadleOpenTypeId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _LadleOpenTypeId = sourceRow.Field<int>(columnName);
                }

                _LadleOpenTypeId_ORIG = _LadleOpenTypeId;
                columnList.TryGetValue("LadleOpenTypeName", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _LadleOpenTypeName = sourceRow.Field<string>(columnName);
                }

                _LadleOpenTypeName_ORIG = _LadleOpenTypeName;
            }
        }

        /// <summary>
        /// For id 7 the query is "SELECT * FROM LadleOpenType WHERE LadleOpenTypeId = 7". It
        /// returns null when no row matches, and uses only the first row if several do.
        /// </summary>
        public static LadleOpenType SelectOne(CommonLibrary.Database.Database database, int LadleOpenTypeId)
        {
            LadleOpenType instanceLadleOpenType = null;
            string commandString = "SELECT * FROM LadleOpenType WHERE ";
            commandString += string.Format("LadleOpenTypeId = {0}", LadleOpenTypeId);
            DataTable dataTable = database.ExecuteSelect(commandString);
            if (dataTable.Rows.Count > 0)
            {
                instanceLadleOpenType = new LadleOpenType(dataTable.Rows[0]);
                instanceLadleOpenType.mySQLObject = database;
            }

            return instanceLadleOpenType;
        }

        /// <summary>
        /// The subquery picks the largest id, so this returns that row, or null on an empty table.
        /// </summary>
        public static LadleOpenType SelectMax(CommonLibrary.Database.Database database)
        {
            LadleOpenType instanceLadleOpenType = null;
            string commandString = "SELECT * FROM LadleOpenType WHERE LadleOpenTypeId = (SELECT MAX(LadleOpenTypeId) FROM LadleOpenType) ";
            DataTable dataTable = database.ExecuteSelect(commandString);
            if (dataTable.Rows.Count > 0)
            {
                instanceLadleOpenType = new LadleOpenType(dataTable.Rows[0]);
                instanceLadleOpenType.mySQLObject = database;
            }

            return instanceLadleOpenType;
        }

        /// <summary>
        /// where and orderBy are inserted verbatim without their keywords, and an empty string
        /// omits the clause. For where "LadleOpenTypeId &gt; 3", orderBy "LadleOpenTypeName" and
        /// rowCount 5 the query is "SELECT TOP 5 * FROM LadleOpenType WHERE LadleOpenTypeId &gt; 3
        /// ORDER BY LadleOpenTypeName". A rowCount of 0 or less means no TOP. A null where or
        /// orderBy throws on .Length.
        /// </summary>
        public static List<LadleOpenType> SelectMany(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            List<LadleOpenType> recordsLadleOpenType = new List<LadleOpenType>();
            string commandString = "";
            if (rowCount > 0)
            {
                if (where.Length > 0)
                {
                    commandString = string.Format("SELECT TOP {0} * FROM LadleOpenType WHERE {1}", rowCount, where);
                }
                else
                {
                    commandString = string.Format("SELECT TOP {0} * FROM LadleOpenType", rowCount);
                }
            }
            else if (where.Length > 0)
            {
                commandString = string.Format("SELECT * FROM LadleOpenType WHERE {0}", where);
            }
            else
            {
                commandString = string.Format("SELECT * FROM LadleOpenType");
            }

            if (orderBy.Length > 0)
            {
                commandString += string.Format(" ORDER BY {0}", orderBy);
            }

            DataTable dataTable = database.ExecuteSelect(commandString);

            // Each row becomes a record with the database attached; an empty result gives an empty
            // list.
            foreach (DataRow dataRowLadleOpenType in dataTable.Rows)
            {
                LadleOpenType instanceLadleOpenType = new LadleOpenType(dataRowLadleOpenType);
                instanceLadleOpenType.mySQLObject = database;
                recordsLadleOpenType.Add(instanceLadleOpenType);
            }

            return recordsLadleOpenType;
        }

        public static Dictionary<int, LadleOpenType> SelectManyDictionary(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            List<LadleOpenType> recordsLadleOpenTypeList = SelectMany(database, where, orderBy, rowCount);
            // ToDictionary throws ArgumentException if two returned rows share an id.
            return recordsLadleOpenTypeList.ToDictionary(z => z.LadleOpenTypeId, z => z);
        }

        /// <summary>
        /// Only fields whose setters ran are listed, so untouched columns take the database
        /// defaults. With nothing dirty the result is an empty string.
        /// </summary>
        public string CreateInsert()
        {
            string commandString = "INSERT INTO LadleOpenType";
            string columnList = "(";
            string valueList = " VALUES (";
            string separator = "";
            // The id is written only if its setter ran, so a record built with only a name leaves
            // the id column to the database.
            if (LadleOpenTypeIdDirty)
            {
                columnList += string.Format("{0}LadleOpenTypeId", separator);
                valueList += string.Format("{0}{1}", separator, _LadleOpenTypeId);
                separator = ",";
            }

            if (LadleOpenTypeNameDirty)
            {
                columnList += string.Format("{0}LadleOpenTypeName", separator);
                string tmpLadleOpenTypeName = LadleOpenTypeName;
                // Single quotes are doubled to stay inside the SQL literal: Ladle's top becomes
                // 'Ladle''s top'.
                tmpLadleOpenTypeName = tmpLadleOpenTypeName?.Replace("'", "''");
                // A null name is written as the unquoted null keyword.
                valueList += tmpLadleOpenTypeName == null ? string.Format("{0}null", separator) : string.Format("{0}'{1}'", separator, tmpLadleOpenTypeName);
                separator = ",";
            }

            commandString += columnList + ")";
            commandString += valueList + ")";
            // The separator becomes non-empty only when at least one column was appended, so it
            // tells whether anything was dirty.
            return separator.Length > 0 ? commandString : "";
        }

        /// <summary>
        /// Dirty flags are cleared, and the loaded values refreshed, only when a row was actually
        /// written, so a failed insert can be retried with the same pending fields.
        /// </summary>
        public CommonLibrary.Database.InsertResults Insert(CommonLibrary.Database.Database database)
        {
            CommonLibrary.Database.InsertResults results = null;
            string commandString = CreateInsert();
            // An empty command means nothing was dirty; the database is not called and null is
            // returned.
            if (commandString.Length > 0)
            {
                results = database.ExecuteInsert(commandString);
                if (results != null)
                {
                    if (results.RowCount > 0)
                    {
                        dirty = false;
                        LadleOpenTypeIdDirty = false;
                        LadleOpenTypeNameDirty = false;
                        // The written values become the loaded values, which CreateUpdate and
                        // CreateDelete then use to target the row.
                        _LadleOpenTypeId_ORIG = _LadleOpenTypeId;
                        _LadleOpenTypeName_ORIG = _LadleOpenTypeName;
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Throws when no database was attached, for example after the parameterless or copy
        /// constructor of an unattached record.
        /// </summary>
        public CommonLibrary.Database.InsertResults Insert()
        {
            CommonLibrary.Database.InsertResults results = null;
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

        /// <summary>
        /// dirty is cleared first and set again by each dirty field, so a record marked dirty with
        /// no field flags yields an empty string and Update skips the database call. The WHERE uses
        /// the loaded id (the current one while none is loaded), so after changing LadleOpenTypeId
        /// the statement still targets the loaded row.
        /// </summary>
        public string CreateUpdate()
        {
            string commandString = "";
            if (dirty)
            {
                dirty = false;
                string separator = "";
                string subString = "";
                commandString = "UPDATE LadleOpenType SET ";
                if (LadleOpenTypeIdDirty)
                {
                    dirty = true;
                    // The new id goes in SET while the WHERE below keeps the loaded id. Loaded 4
                    // and current 9 give "UPDATE LadleOpenType SET LadleOpenTypeId = 9 WHERE
                    // LadleOpenTypeId = 4".
                    subString = string.Format("{0}LadleOpenTypeId = {1}", separator, _LadleOpenTypeId);
                    separator = ",";
                    commandString += subString;
                }

                if (LadleOpenTypeNameDirty)
                {
                    dirty = true;
                    // A name equal to the undefined marker is written as SQL NULL instead of as a
                    // quoted string.
                    if (_LadleOpenTypeName == Constants.UNDEFINEDSTRING)
                    {
                        subString = string.Format("{0}LadleOpenTypeName = NULL", separator, _LadleOpenTypeName);
                    }
                    else
                    {
                        string tmpLadleOpenTypeName = LadleOpenTypeName;
                        tmpLadleOpenTypeName = tmpLadleOpenTypeName?.Replace("'", "''");
                        subString = tmpLadleOpenTypeName == null ? string.Format("{0}LadleOpenTypeName = NULL", separator) : string.Format("{0}LadleOpenTypeName = '{1}'", separator, tmpLadleOpenTypeName);
                    }

                    separator = ",";
                    commandString += subString;
                }

                commandString += " WHERE ";
                // The loaded id is used unless it is still the undefined marker, as for a record
                // that was never loaded or written.
                subString = string.Format("LadleOpenTypeId = {0}", _LadleOpenTypeId_ORIG != Constants.UNDEFINEDINT ? _LadleOpenTypeId_ORIG : _LadleOpenTypeId);
                commandString += subString;
            }

            if (!dirty)
            {
                commandString = "";
            }

            return commandString;
        }

        /// <summary>
        /// Returns true without calling the database when there is nothing to write. It returns
        /// false when no row was affected, and then leaves the flags set so the same update can be
        /// retried.
        /// </summary>
        public bool Update(CommonLibrary.Database.Database database)
        {
            bool returnValue = true;
            string commandString = CreateUpdate();
            if (commandString.Length > 0)
            {
                returnValue = database.ExecuteUpdate(commandString) > 0;
                if (returnValue)
                {
                    dirty = false;
                    LadleOpenTypeIdDirty = false;
                    LadleOpenTypeNameDirty = false;
                    _LadleOpenTypeId_ORIG = _LadleOpenTypeId;
                    _LadleOpenTypeName_ORIG = _LadleOpenTypeName;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Throws when no database is attached.
        /// </summary>
        public bool Update()
        {
            bool returnValue = false;
            if (mySQLObject != null)
            {
                returnValue = Update(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }

            return returnValue;
        }

        /// <summary>
        /// Picks columns by comparing current against loaded values, not by dirty flags. It leaves
        /// flags and loaded values unchanged afterwards. where is appended after a space verbatim,
        /// so it must include the WHERE keyword itself. With no differences the database is not
        /// called and true is returned. Unlike CreateUpdate, a name equal to the undefined marker
        /// is not turned into NULL.
        /// </summary>
        public bool Update(CommonLibrary.Database.Database database, string where)
        {
            bool returnValue = true;
            string separator = "";
            string subString = "";
            string commandString = "UPDATE LadleOpenType SET ";
            // For loaded 4, current 9 and where "WHERE LadleOpenTypeName = 'x'" the command is
            // "UPDATE LadleOpenType SET LadleOpenTypeId = 9 WHERE LadleOpenTypeName = 'x'".
            if (_LadleOpenTypeId != _LadleOpenTypeId_ORIG)
            {
                subString = string.Format("{0}LadleOpenTypeId = {1}", separator, _LadleOpenTypeId);
                separator = ",";
                commandString += subString;
            }

            if (_LadleOpenTypeName != _LadleOpenTypeName_ORIG)
            {
                string tmpLadleOpenTypeName = LadleOpenTypeName;
                tmpLadleOpenTypeName = tmpLadleOpenTypeName?.Replace("'", "''");
                subString = tmpLadleOpenTypeName == null ? string.Format("{0}LadleOpenTypeName = NULL", separator) : string.Format("{0}LadleOpenTypeName = '{1}'", separator, tmpLadleOpenTypeName);
                separator = ",";
                commandString += subString;
            }

            commandString += " ";
            commandString += where;
            if (separator.Length > 0)
            {
                returnValue = database.ExecuteUpdate(commandString) > 0;
            }

            return returnValue;
        }

        /// <summary>
        /// Counts rows with the current id and inserts when none exist, otherwise updates. The
        /// update's WHERE uses the loaded id, so the two can target different ids when the id
        /// property was changed.
        /// </summary>
        public CommonLibrary.Database.InsertResults InsertOrUpdate(CommonLibrary.Database.Database database)
        {
            CommonLibrary.Database.InsertResults results = null;
            bool insertCommand = true;
            string commandString = string.Format("SELECT COUNT(*) FROM LadleOpenType ");
            commandString += " WHERE ";
            commandString += string.Format(string.Format("LadleOpenTypeId = {0} ", LadleOpenTypeId));
            DataTable dataTable = database.ExecuteSelect(commandString);
            // If the count query returns no rows, insertCommand stays true and the record is
            // inserted.
            if (dataTable.Rows.Count > 0)
            {
                insertCommand = Convert.ToInt32(dataTable.Rows[0][0]) == 0;
            }

            if (insertCommand == true)
            {
                results = Insert(database);
                // The generated id is taken only when Insert returned a result.
                if (results != null && results.IdentityValid())
                {
                    // The generated identity replaces the current id and becomes the loaded id, so
                    // later updates and deletes target the new row.
                    _LadleOpenTypeId = results.Identity32.Value;
                    _LadleOpenTypeId_ORIG = _LadleOpenTypeId;
                }

                if (results != null)
                {
                    if (results.RowCount > 0)
                    {
                        dirty = false;
                    }
                }
            }
            else if (Update(database))
            {
                // Update's bool is wrapped as InsertResults(1) or InsertResults(0), so callers get
                // one result type. Update also returns true when it had nothing to write.
                results = new CommonLibrary.Database.InsertResults(1);
                dirty = false;
            }
            else
            {
                results = new CommonLibrary.Database.InsertResults(0);
            }

            return results;
        }

        /// <summary>
        /// Throws when no database is attached.
        /// </summary>
        public CommonLibrary.Database.InsertResults InsertOrUpdate()
        {
            CommonLibrary.Database.InsertResults results = null;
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

        /// <summary>
        /// Deletes by the loaded id value (the current one while none is loaded), even if the
        /// property was changed.
        /// </summary>
        public string CreateDelete()
        {
            // Loaded 4 and current 9 give "DELETE FROM LadleOpenType  WHERE LadleOpenTypeId = 4".
            string commandString = "DELETE FROM LadleOpenType ";
            string subString = "";
            commandString += " WHERE ";
            subString = string.Format("LadleOpenTypeId = {0}", _LadleOpenTypeId_ORIG != Constants.UNDEFINEDINT ? _LadleOpenTypeId_ORIG : _LadleOpenTypeId);
            commandString += subString;
            return commandString;
        }

        /// <summary>
        /// Returns true only when at least one row was deleted; the record's fields, flags and
        /// loaded values are left unchanged.
        /// </summary>
        public bool Delete(CommonLibrary.Database.Database database)
        {
            bool returnValue = true;
            string commandString = CreateDelete();
            if (commandString.Length > 0)
            {
                returnValue = database.ExecuteDelete(commandString) > 0;
            }

            return returnValue;
        }

        public bool Delete()
        {
            bool returnValue = false;
            if (mySQLObject != null)
            {
                returnValue = Delete(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }

            return returnValue;
        }

        /// <summary>
        /// Unlike Update(database, where), this adds the WHERE keyword itself, so where holds only
        /// the condition, such as "LadleOpenTypeId &gt; 10".
        /// </summary>
        public static bool Delete(CommonLibrary.Database.Database database, string where)
        {
            bool returnValue = true;
            string commandString = string.Format("DELETE FROM LadleOpenType WHERE {0}", where);
            if (commandString.Length > 0)
            {
                returnValue = database.ExecuteDelete(commandString) > 0;
            }

            return returnValue;
        }

        /// <summary>
        /// Throws when no database is attached; otherwise it runs the static condition-based
        /// delete.
        /// </summary>
        public bool Delete(string where)
        {
            bool returnValue = false;
            if (mySQLObject != null)
            {
                returnValue = Delete(mySQLObject, where);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }

            return returnValue;
        }

        /// <summary>
        /// Pending changes are discarded by copying the loaded values back, and every flag is
        /// cleared; the attached database is kept.
        /// </summary>
        public void ResetRecord()
        {
            _LadleOpenTypeId = _LadleOpenTypeId_ORIG;
            LadleOpenTypeIdDirty = false;
            _LadleOpenTypeName = _LadleOpenTypeName_ORIG;
            LadleOpenTypeNameDirty = false;
            dirty = false;
            this.markForDelete = false;
        }

        /// <summary>
        /// Matches the record's columns against the table as a consecutive run, in ColumnNames
        /// order, by name prefix. This lets a joined result whose columns carry suffixes still map.
        /// A mismatch restarts the search at the same table column, or at the next one when no run
        /// was under way. A table with no more
        /// columns than ColumnNames, or a run that never completes, falls back to the plain names
        /// or aliases.
        /// </summary>
        public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
        {
            string aliasName = "";
            Dictionary<string, string> columnList = new Dictionary<string, string>();
            // A table with only as many columns as ColumnNames skips matching and goes straight to
            // the fallback.
            if (sourceRow.Table.Columns.Count > ColumnNames.Length)
            {
                int tableColumnIndex = 0;
                int tableColumnCount = sourceRow.Table.Columns.Count;
                int nameIndex = 0;
                int nameCount = ColumnNames.Length;
                // Example: the columns X, LadleOpenTypeId1 and LadleOpenTypeName1. X fails with
                // nameIndex 0, so the table index moves to 1. LadleOpenTypeId1 starts with
                // LadleOpenTypeId and LadleOpenTypeName1 with LadleOpenTypeName, so both names map
                // to the suffixed columns.
                while (tableColumnIndex < tableColumnCount && nameIndex < nameCount)
                {
                    aliasName = GetAlias(aliases, ColumnNames[nameIndex]);
                    if (sourceRow.Table.Columns[tableColumnIndex].ColumnName.StartsWith(aliasName))
                    {
                        columnList.Add(ColumnNames[nameIndex], sourceRow.Table.Columns[tableColumnIndex].ColumnName);
                        tableColumnIndex++;
                        nameIndex++;
                    }
                    else
                    {
                        // Mid-run, the table index is not advanced, so the column that broke the
                        // run is tried again as the start of a new one.
                        if (nameIndex == 0) tableColumnIndex++;
                        nameIndex = 0;
                        columnList.Clear();
                    }
                }

                // The loop can also stop because the table columns ran out partway through a run,
                // and a partial mapping is discarded here.
                if (nameIndex != ColumnNames.Length)
                {
                    columnList.Clear();
                }
            }

            if (columnList.Count == 0)
            {
                // Each name maps to its alias or to itself. The constructors then check that the
                // column exists, so unmatched fields keep their undefined markers.
                foreach (string name in ColumnNames)
                {
                    columnList.Add(name, GetAlias(aliases, name));
                }
            }

            return columnList;
        }

        /// <summary>
        /// Item1 is the record's column name and Item2 the name to look for in the result. The
        /// first matching tuple wins. Tuple("LadleOpenTypeName", "Name") turns LadleOpenTypeName
        /// into Name. With no aliases the name is returned unchanged.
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

        /// <summary>
        /// The order matters: ResolveColumns expects the table columns to appear as a consecutive
        /// run in this order.
        /// </summary>
        private string[] ColumnNames = new string[] { "LadleOpenTypeId", "LadleOpenTypeName" };
        /// <summary>
        /// Set by any setter and cleared after a successful write or ResetRecord; CreateUpdate also
        /// rewrites it from the field flags.
        /// </summary>
        private bool dirty = false;
        private bool Dirty => this.dirty;
        private bool markForDelete = false;
        private bool MarkForDelete
        {
            get
            {
                return this.markForDelete;
            }

            set
            {
                this.markForDelete = value;
            }
        }

        /// <summary>
        /// The current values start at the undefined markers. The _ORIG fields hold the values as
        /// last loaded or written, and CreateUpdate and CreateDelete prefer the loaded id once it
        /// is not the marker.
        /// </summary>
        private int _LadleOpenTypeId = Constants.UNDEFINEDINT;
        private int _LadleOpenTypeId_ORIG = Constants.UNDEFINEDINT;
        private string _LadleOpenTypeName = Constants.UNDEFINEDSTRING;
        private string _LadleOpenTypeName_ORIG = Constants.UNDEFINEDSTRING;
        /// <summary>
        /// Set by the constructors that take a database and by the Select methods; the
        /// parameterless overloads throw while it is null.
        /// </summary>
        private CommonLibrary.Database.Database mySQLObject;
        public int LadleOpenTypeId
        {
            get
            {
                return _LadleOpenTypeId;
            }

            // The record is marked dirty even when the new value equals the old one.
            set
            {
                _LadleOpenTypeId = value;
                dirty = true;
                LadleOpenTypeIdDirty = true;
            }
        }

        public string LadleOpenTypeName
        {
            get
            {
                return _LadleOpenTypeName;
            }

            set
            {
                // The value passes through CommonLibrary.StringExtention.Left with 50 before it is
                // stored, and the field is flagged for the next insert or update.
                _LadleOpenTypeName = CommonLibrary.StringExtention.Left(value, 50);
                dirty = true;
                LadleOpenTypeNameDirty = true;
            }
        }

        /// <summary>
        /// These per-field flags choose which columns CreateInsert and CreateUpdate write;
        /// successful writes and ResetRecord clear them together.
        /// </summary>
        private bool LadleOpenTypeIdDirty;
        private bool LadleOpenTypeNameDirty;
    }
}
#pragma warning restore 1591
