/*
 * Each LadleStatus object mirrors one row of the LadleStatus table. A row is loaded through the
 * DataRow constructors, which use ResolveColumns to find the columns. Each field keeps its current
 * value, the value it was loaded or last saved with (_ORIG) and a per-field dirty flag. Setters
 * raise the flags. CreateInsert and CreateUpdate turn the flagged fields into SQL text. Insert and
 * UpdateNoWhereClause send that text and reset the baseline on success. The overloads without a
 * database argument delegate to the database bound by a constructor or a Select method, and throw
 * when none is bound.
 */
#pragma warning disable 1591

namespace SYTENEX.REF.Models
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    /// <summary>
    /// Record for the LadleStatus table, which has no unique key. Updates and inserts therefore act
    /// on the whole table, and the single-row delete always throws.
    /// </summary>
    public class LadleStatus
    {
        /// <summary>
        /// Fields keep their defaults: the undefined marker for LadleId, false for the flag, and no
        /// bound database. The parameterless Insert, UpdateNoWhereClause,
        /// InsertOrUpdateNoWhereClause and Delete therefore throw until a database is bound.
        /// </summary>
        public LadleStatus()
        { }

        /// <summary>
        /// Nothing is dirty after this constructor, so CreateInsert and CreateUpdate return empty
        /// strings until a setter runs.
        /// </summary>
        public LadleStatus(CommonLibrary.Database.Database database)
        {
            mySQLObject = database;
        }

        /// <summary>
        /// Values are read through the public getters and become the copy's baseline, while no
        /// dirty flag is copied. A source with unsaved edits therefore yields a copy that sees
        /// nothing to save.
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
        /// Loads from a row as LadleOpenType does. A column that is missing leaves the flag false.
        /// </summary>
        public LadleStatus(DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string columnName = "";
            Dictionary<string, string> columnList = ResolveColumns(sourceRow, aliases);
            if (columnList != null)
            {
                columnList.TryGetValue("LadleId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    // Field<int> throws when the cell holds DBNull, so a NULL LadleId in the
                    // database fails the whole load.
                    _LadleId = sourceRow.Field<int>(columnName);
                }

                // The baseline is taken whether or not the column was found, so Update with a
                // where clause compares against exactly what was loaded.
                _LadleId_ORIG = _LadleId;
                columnList.TryGetValue("SlideGateLeftOpenForPreheat", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    // Field<bool> also throws on DBNull, so a NULL flag column cannot be loaded.
                    _SlideGateLeftOpenForPreheat = sourceRow.Field<bool>(columnName);
                }

                _SlideGateLeftOpenForPreheat_ORIG = _SlideGateLeftOpenForPreheat;
            }
        }

        public LadleStatus(CommonLibrary.Database.Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string columnName = "";
            Dictionary<string, string> columnList = ResolveColumns(sourceRow, aliases);
            if (columnList != null)
            {
                // The database is bound only inside this branch, after column resolution has
                // produced a map.
                mySQLObject = database;
                columnList.TryGetValue("LadleId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _LadleId = sourceRow.Field<int>(columnName);
                }

                _LadleId_ORIG = _LadleId;
                columnList.TryGetValue("SlideGateLeftOpenForPreheat", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _SlideGateLeftOpenForPreheat = sourceRow.Field<bool>(columnName);
                }

                _SlideGateLeftOpenForPreheat_ORIG = _SlideGateLeftOpenForPreheat;
            }
        }

        /// <summary>
        /// The statement has no condition, because there is no key, so the first row of the table
        /// is loaded.
        /// </summary>
        public static LadleStatus SelectOne(CommonLibrary.Database.Database database)
        {
            LadleStatus instanceLadleStatus = null;
            // There is no WHERE and no ORDER BY, so which row comes first is whatever order the
            // database returns.
            string commandString = "SELECT * FROM LadleStatus";
            DataTable dataTable = database.ExecuteSelect(commandString);
            if (dataTable.Rows.Count > 0)
            {
                instanceLadleStatus = new LadleStatus(dataTable.Rows[0]);
                // Binding the query's database lets the parameterless write methods work on the
                // returned record.
                instanceLadleStatus.mySQLObject = database;
            }

            return instanceLadleStatus;
        }

        public static void SelectMax()
        { }

        /// <summary>
        /// where and orderBy are read through Length, so neither may be null. For example, rowCount
        /// 3 with orderBy "LadleId" gives "SELECT TOP 3 * FROM LadleStatus ORDER BY LadleId".
        /// </summary>
        public static List<LadleStatus> SelectMany(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            List<LadleStatus> recordsLadleStatus = new List<LadleStatus>();
            string commandString = "";
            if (rowCount > 0)
            {
                if (where.Length > 0)
                {
                    commandString = string.Format("SELECT TOP {0} * FROM LadleStatus WHERE {1}", rowCount, where);
                }
                else
                {
                    commandString = string.Format("SELECT TOP {0} * FROM LadleStatus", rowCount);
                }
            }
            else if (where.Length > 0)
            {
                commandString = string.Format("SELECT * FROM LadleStatus WHERE {0}", where);
            }
            else
            {
                commandString = string.Format("SELECT * FROM LadleStatus");
            }

            if (orderBy.Length > 0)
            {
                commandString += string.Format(" ORDER BY {0}", orderBy);
            }

            DataTable dataTable = database.ExecuteSelect(commandString);

            foreach (DataRow dataRowLadleStatus in dataTable.Rows)
            {
                // Each row is mapped with no aliases, so column names must start with the plain
                // logical names or match them.
                LadleStatus instanceLadleStatus = new LadleStatus(dataRowLadleStatus);
                instanceLadleStatus.mySQLObject = database;
                recordsLadleStatus.Add(instanceLadleStatus);
            }

            return recordsLadleStatus;
        }

        /// <summary>
        /// For example, after setting LadleId to 7 and the flag to true, this builds "INSERT INTO
        /// LadleStatus(LadleId,SlideGateLeftOpenForPreheat) VALUES (7,1)". With only LadleId set,
        /// it builds "INSERT INTO LadleStatus(LadleId) VALUES (7)".
        /// </summary>
        public string CreateInsert()
        {
            string commandString = "INSERT INTO LadleStatus";
            string columnList = "(";
            string valueList = " VALUES (";
            string separator = "";
            if (LadleIdDirty)
            {
                columnList += string.Format("{0}LadleId", separator);
                valueList += string.Format("{0}{1}", separator, _LadleId);
                separator = ",";
            }

            if (SlideGateLeftOpenForPreheatDirty)
            {
                columnList += string.Format("{0}SlideGateLeftOpenForPreheat", separator);
                // Booleans are written as 1 and 0 for the bit column.
                valueList += string.Format("{0}{1}", separator, _SlideGateLeftOpenForPreheat == true ? 1 : 0);
                separator = ",";
            }

            commandString += columnList + ")";
            commandString += valueList + ")";
            // An empty separator means no column was added, so an INSERT with empty lists is never
            // returned.
            return separator.Length > 0 ? commandString : "";
        }

        /// <summary>
        /// Returns null without calling the database when nothing is dirty. A null result or a zero
        /// row count leaves the flags and baseline untouched, so the same insert can be retried.
        /// </summary>
        public CommonLibrary.Database.InsertResults Insert(CommonLibrary.Database.Database database)
        {
            CommonLibrary.Database.InsertResults results = null;
            string commandString = CreateInsert();
            if (commandString.Length > 0)
            {
                results = database.ExecuteInsert(commandString);
                if (results != null)
                {
                    if (results.RowCount > 0)
                    {
                        dirty = false;
                        LadleIdDirty = false;
                        SlideGateLeftOpenForPreheatDirty = false;
                        _LadleId_ORIG = _LadleId;
                        _SlideGateLeftOpenForPreheat_ORIG = _SlideGateLeftOpenForPreheat;
                    }
                }
            }

            return results;
        }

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
        /// The generated UPDATE has no WHERE clause, so it sets the dirty columns on every row of
        /// LadleStatus.
        /// </summary>
        public string CreateUpdate()
        {
            string commandString = "";
            if (dirty)
            {
                // dirty is cleared and then set again only by a flagged field, so it ends up true
                // only if the SET list has at least one column.
                dirty = false;
                string separator = "";
                string subString = "";
                commandString = "UPDATE LadleStatus SET ";
                if (LadleIdDirty)
                {
                    dirty = true;
                    subString = string.Format("{0}LadleId = {1}", separator, _LadleId);
                    separator = ",";
                    commandString += subString;
                }

                if (SlideGateLeftOpenForPreheatDirty)
                {
                    dirty = true;
                    // For example, with only the flag set to true, the result is "UPDATE
                    // LadleStatus SET SlideGateLeftOpenForPreheat = 1".
                    subString = string.Format("{0}SlideGateLeftOpenForPreheat = {1}", separator, _SlideGateLeftOpenForPreheat == true ? 1 : 0);
                    separator = ",";
                    commandString += subString;
                }
            }

            if (!dirty)
            {
                commandString = "";
            }

            return commandString;
        }

        /// <summary>
        /// Applies the unfiltered update from CreateUpdate to all rows. Returns true without a
        /// database call when nothing is dirty.
        /// </summary>
        public bool UpdateNoWhereClause(CommonLibrary.Database.Database database)
        {
            bool returnValue = true;
            string commandString = CreateUpdate();
            if (commandString.Length > 0)
            {
                // On an empty table the update affects zero rows, so this returns false and the
                // flags and baseline stay pending.
                returnValue = database.ExecuteUpdate(commandString) > 0;
                if (returnValue)
                {
                    dirty = false;
                    LadleIdDirty = false;
                    SlideGateLeftOpenForPreheatDirty = false;
                    _LadleId_ORIG = _LadleId;
                    _SlideGateLeftOpenForPreheat_ORIG = _SlideGateLeftOpenForPreheat;
                }
            }

            return returnValue;
        }

        public bool UpdateNoWhereClause()
        {
            bool returnValue = false;
            if (mySQLObject != null)
            {
                returnValue = UpdateNoWhereClause(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }

            return returnValue;
        }

        /// <summary>
        /// Only values that differ from the loaded ones are set. where must include its own WHERE
        /// keyword, and an empty where updates every row.
        /// </summary>
        public bool Update(CommonLibrary.Database.Database database, string where)
        {
            // Flags are neither read nor cleared, and the baseline is not refreshed, so repeating
            // the call sends the same statement. For example, LadleId loaded as 4 and set to 9,
            // with where "WHERE LadleId = 4", gives "UPDATE LadleStatus SET LadleId = 9 WHERE
            // LadleId = 4".
            bool returnValue = true;
            string separator = "";
            string subString = "";
            string commandString = "UPDATE LadleStatus SET ";
            // A setter that assigns the loaded value again raises the dirty flag, but it produces
            // no column here, because only differences from the baseline count.
            if (_LadleId != _LadleId_ORIG)
            {
                subString = string.Format("{0}LadleId = {1}", separator, _LadleId);
                separator = ",";
                commandString += subString;
            }

            if (_SlideGateLeftOpenForPreheat != _SlideGateLeftOpenForPreheat_ORIG)
            {
                subString = string.Format("{0}SlideGateLeftOpenForPreheat = {1}", separator, _SlideGateLeftOpenForPreheat == true ? 1 : 0);
                separator = ",";
                commandString += subString;
            }

            commandString += " ";
            commandString += where;
            // With no differing field, the method returns true without a database call.
            if (separator.Length > 0)
            {
                returnValue = database.ExecuteUpdate(commandString) > 0;
            }

            return returnValue;
        }

        /// <summary>
        /// Inserts only when the table is empty, otherwise updates every row. This makes
        /// LadleStatus act as a single-row table.
        /// </summary>
        public CommonLibrary.Database.InsertResults InsertOrUpdateNoWhereClause(CommonLibrary.Database.Database database)
        {
            CommonLibrary.Database.InsertResults results = null;
            bool insertCommand = true;
            string commandString = string.Format("SELECT COUNT(*) FROM LadleStatus ");
            DataTable dataTable = database.ExecuteSelect(commandString);
            // If the count query returns no row, insertCommand stays true and an insert is
            // attempted.
            if (dataTable.Rows.Count > 0)
            {
                insertCommand = Convert.ToInt32(dataTable.Rows[0][0]) == 0;
            }

            if (insertCommand == true)
            {
                results = Insert(database);
                // The result of IdentityValid is discarded.
                if (results != null) results.IdentityValid();
                if (results != null)
                {
                    if (results.RowCount > 0)
                    {
                        // Insert has already cleared the field flags on success; this repeats only
                        // the overall flag.
                        dirty = false;
                    }
                }
            }
            else if (UpdateNoWhereClause(database))
            {
                results = new CommonLibrary.Database.InsertResults(1);
                dirty = false;
            }
            else
            {
                // A result of 0 means the update ran but changed no rows.
                results = new CommonLibrary.Database.InsertResults(0);
            }

            return results;
        }

        public CommonLibrary.Database.InsertResults InsertOrUpdateNoWhereClause()
        {
            CommonLibrary.Database.InsertResults results = null;
            if (mySQLObject != null)
            {
                results = InsertOrUpdateNoWhereClause(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }

            return results;
        }

        /// <summary>
        /// Always throws, because there is no key to identify a single row; DeleteNoWhereClause
        /// propagates this exception.
        /// </summary>
        public string CreateDelete()
        {
            string commandString = "DELETE FROM LadleStatus ";
            string subString = "";
            // subString is always empty at this point, so the throw is always taken and the return
            // below is never reached.
            if (subString.Length == 0)
            {
                throw new Exception("No unique key exists for this table.  Cannot call CreateDelete");
            }

            return commandString;
        }

        /// <summary>
        /// The exception from CreateDelete escapes before any database call, so this method and its
        /// parameterless overload never delete anything.
        /// </summary>
        public bool DeleteNoWhereClause(CommonLibrary.Database.Database database)
        {
            bool returnValue = true;
            string commandString = CreateDelete();
            if (commandString.Length > 0)
            {
                returnValue = database.ExecuteDelete(commandString) > 0;
            }

            return returnValue;
        }

        public bool DeleteNoWhereClause()
        {
            bool returnValue = false;
            if (mySQLObject != null)
            {
                returnValue = DeleteNoWhereClause(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }

            return returnValue;
        }

        /// <summary>
        /// where is pasted in after WHERE verbatim. Returns false when no row matched.
        /// </summary>
        public static bool Delete(CommonLibrary.Database.Database database, string where)
        {
            bool returnValue = true;
            // where is formatted in verbatim, so an empty where leaves a bare trailing WHERE in
            // the statement text.
            string commandString = string.Format("DELETE FROM LadleStatus WHERE {0}", where);
            if (commandString.Length > 0)
            {
                returnValue = database.ExecuteDelete(commandString) > 0;
            }

            return returnValue;
        }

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
        /// Restores the loaded values and clears every flag and the delete mark. The bound database
        /// is kept.
        /// </summary>
        public void ResetRecord()
        {
            _LadleId = _LadleId_ORIG;
            LadleIdDirty = false;
            _SlideGateLeftOpenForPreheat = _SlideGateLeftOpenForPreheat_ORIG;
            SlideGateLeftOpenForPreheatDirty = false;
            dirty = false;
            this.markForDelete = false;
        }

        /// <summary>
        /// Same consecutive-run, prefix-based column matching as LadleOpenType.ResolveColumns, with
        /// the same fallback to the plain names or aliases.
        /// </summary>
        public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
        {
            // Example: table columns Extra, LadleId1, SlideGateLeftOpenForPreheat1. Extra fails
            // while no run is under way, so the search moves to LadleId1. LadleId1 starts with
            // LadleId and maps to it. The next column starts with SlideGateLeftOpenForPreheat and
            // completes the run.
            string aliasName = "";
            Dictionary<string, string> columnList = new Dictionary<string, string>();
            // A table with exactly two columns skips the search and uses the plain names, even if
            // their order differs.
            if (sourceRow.Table.Columns.Count > ColumnNames.Length)
            {
                int tableColumnIndex = 0;
                int tableColumnCount = sourceRow.Table.Columns.Count;
                int nameIndex = 0;
                int nameCount = ColumnNames.Length;
                while (tableColumnIndex < tableColumnCount && nameIndex < nameCount)
                {
                    aliasName = GetAlias(aliases, ColumnNames[nameIndex]);
                    // The match is by prefix, so a column such as LadleIdOld would also be taken
                    // for LadleId.
                    if (sourceRow.Table.Columns[tableColumnIndex].ColumnName.StartsWith(aliasName))
                    {
                        columnList.Add(ColumnNames[nameIndex], sourceRow.Table.Columns[tableColumnIndex].ColumnName);
                        tableColumnIndex++;
                        nameIndex++;
                    }
                    else
                    {
                        // After a partial run, the same table column is tried again as the start
                        // of a new run. Only a failure on the first name advances the column.
                        if (nameIndex == 0) tableColumnIndex++;
                        nameIndex = 0;
                        columnList.Clear();
                    }
                }

                // The loop can end because it ran out of table columns. A run that did not cover
                // every name is discarded here.
                if (nameIndex != ColumnNames.Length)
                {
                    columnList.Clear();
                }
            }

            // The fallback maps each logical name to its alias or to itself. The constructors then
            // skip any name the table lacks.
            if (columnList.Count == 0)
            {
                foreach (string name in ColumnNames)
                {
                    columnList.Add(name, GetAlias(aliases, name));
                }
            }

            return columnList;
        }

        /// <summary>
        /// The first pair whose Item1 equals the name exactly, case-sensitive, wins. A null or
        /// empty alias array returns the name unchanged.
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
        /// The order here is the order in which ResolveColumns expects the columns to appear
        /// consecutively in a wider table.
        /// </summary>
        private string[] ColumnNames = new string[] { "LadleId", "SlideGateLeftOpenForPreheat" };
        /// <summary>
        /// Any setter raises this flag. A successful write or ResetRecord clears it, and
        /// CreateUpdate also uses it as a working flag while building the statement.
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
        /// The undefined marker stays when no LadleId column is loaded, and CreateInsert writes it
        /// only if the setter ran.
        /// </summary>
        private int _LadleId = Constants.UNDEFINEDINT;
        private int _LadleId_ORIG = Constants.UNDEFINEDINT;
        /// <summary>
        /// There is no undefined marker for the flag, so a missing column reads as false, the same
        /// as a stored false.
        /// </summary>
        private bool _SlideGateLeftOpenForPreheat;
        private bool _SlideGateLeftOpenForPreheat_ORIG;
        private CommonLibrary.Database.Database mySQLObject;
        public int LadleId
        {
            get
            {
                return _LadleId;
            }

            // Any assignment marks the field dirty, even one with an unchanged value, so
            // CreateUpdate and CreateInsert still write the column.
            set
            {
                _LadleId = value;
                dirty = true;
                LadleIdDirty = true;
            }
        }

        public bool SlideGateLeftOpenForPreheat
        {
            get
            {
                return _SlideGateLeftOpenForPreheat;
            }

            set
            {
                _SlideGateLeftOpenForPreheat = value;
                dirty = true;
                SlideGateLeftOpenForPreheatDirty = true;
            }
        }

        /// <summary>
        /// These per-field flags alone choose the columns listed by CreateInsert and CreateUpdate.
        /// </summary>
        private bool LadleIdDirty;
        private bool SlideGateLeftOpenForPreheatDirty;
    }
}
#pragma warning restore 1591
