/*
 * Maps rows of the PartEventType table to objects and builds SQL text for select, insert, update
 * and delete by string concatenation. Objects are made from a DataRow (column names resolved
 * through optional aliases by ResolveColumns), copied, or created empty. The _ORIG fields keep the
 * values as loaded; ResetRecord restores them, and UPDATE and DELETE use the loaded Id in their
 * WHERE clause. Property setters raise per-column dirty flags, CreateInsert and CreateUpdate emit
 * only flagged columns, and a successful Insert or Update clears the flags. The parameterless
 * Insert, Update, Delete and InsertOrUpdate use the Database stored by a constructor or a Select
 * method and throw when none was stored.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using CommonLibrary;
using CommonLibrary.Database;

namespace SYTENEX.REF.Models
{
    // PartEventType
    public class PartEventType
    {
        // field variables

        private bool dirty = false;

        private bool markForDelete = false;

        /// <summary>
        /// Used by the parameterless overloads; set by the Database constructors, the copy
        /// constructor and the Select methods, but left null by the empty and DataRow-only
        /// constructors.
        /// </summary>
        private Database mySQLObject = null;

        // field for each class instance variable

        private int _PartEventTypeId = Constants.UNDEFINEDINT;
        /// <summary>
        /// Snapshot of the values as loaded or copied, which ResetRecord restores; a successful
        /// Insert or Update refreshes only the Id snapshot, never the name one.
        /// </summary>
        private int _PartEventTypeId_ORIG = Constants.UNDEFINEDINT;
        private string _PartEventTypeName = Constants.UNDEFINEDSTRING;
        private string _PartEventTypeName_ORIG = Constants.UNDEFINEDSTRING;


        /// <summary>
        /// Same limit that the PartEventTypeName setter passes to Left.
        /// </summary>
        public static readonly int PartEventTypeNameMaxLength = 50;

        //isDirty flag for each instance variable

        bool PartEventTypeIdDirty;
        /// <summary>
        /// Raised only by the setters; constructors fill fields directly, so loaded values count as
        /// unchanged.
        /// </summary>
        bool PartEventTypeNameDirty;

        /// <summary>
        /// Order matters: ResolveColumns expects these names on consecutive DataRow columns in this
        /// order.
        /// </summary>
        private string[] ColumnNames = new string[] {
            "PartEventTypeId",
            "PartEventTypeName"
        };


        //properties for field variables
        private bool Dirty
        {
            get { return dirty; }
        }
        private bool MarkForDelete
        {
            get { return markForDelete; }
            set { markForDelete = value; }
        }

        // get/set for each instance variable

        public int PartEventTypeId
        {
            get
            {
              return _PartEventTypeId; 
            }
            set
            {
                // Marks the record dirty even when the new value equals the old one.
                _PartEventTypeId = value;
                dirty = true;
                PartEventTypeIdDirty = true;
            }
        }
        public string PartEventTypeName
        {
            get
            {
              return _PartEventTypeName; 
            }
            set
            {

                // Left(50) is applied before storing.
                _PartEventTypeName = value.Left(50);

                dirty = true;
                PartEventTypeNameDirty = true;
            }
        }

        /// <summary>
        /// Reverts both values to the snapshot and clears every flag, including markForDelete;
        /// after an Insert the name reverts to its value at load time, not the inserted one.
        /// </summary>
        public void ResetRecord()
        {
            _PartEventTypeId = _PartEventTypeId_ORIG;
            PartEventTypeIdDirty = false;
            _PartEventTypeName = _PartEventTypeName_ORIG;
            PartEventTypeNameDirty = false;

            dirty = false;
            markForDelete = false;
        }

        /// <summary>
        /// Returns a map from each expected name to the DataRow column holding it. When the table
        /// has more columns than ColumnNames (as from a join), it looks for a run of consecutive
        /// columns whose names start with each aliased name in order; for columns [X,
        /// PartEventTypeId, PartEventTypeName, Y] the scan fails at X, then matches index 1 and 2
        /// and returns those names. Otherwise it maps each name to its alias. The result is never
        /// null.
        /// </summary>
        public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
        {
            string sourceColumnName = "";
            //starting dictionary of columns will have fixed names
            Dictionary<string, string> columns = new Dictionary<string, string>();

            //if the DataRow contains the specific field list, use it
            if (sourceRow.Table.Columns.Count > ColumnNames.Length)
            {
                int i = 0;
                int iMax = sourceRow.Table.Columns.Count;
                int j = 0;
                int jMax = ColumnNames.Length;
                while (i < iMax && j < jMax)
                {
                    sourceColumnName = GetAlias(aliases, ColumnNames[j]);
                    // StartsWith lets a column with a suffix, such as PartEventTypeId1, match too.
                    if (sourceRow.Table.Columns[i].ColumnName.StartsWith(sourceColumnName))
                    {
                        columns.Add(ColumnNames[j], sourceRow.Table.Columns[i].ColumnName);
                        i++; j++;
                    }
                    else
                    {
                        // A mismatch discards the partial run and starts over from the first
                        // expected name at the next column.
                        i++; j = 0;
                        columns.Clear();
                    }
                }
                // The loop can stop mid-run when the table's columns run out; that partial match
                // is dropped so the fallback below applies.
                if (j != ColumnNames.Length)
                {
                    columns.Clear();
                }
            }
            if (columns.Count == 0)
            {
                foreach (string y in ColumnNames)
                {
                    columns.Add(y, GetAlias(aliases, y));
                }
            }
            return columns;
        }

        // static Method to apply aliases to column names. If an alias exists for the column
        // we return it, otherwise we return the original column name
        public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
        {
            // Array.Find returns the first tuple whose Item1 equals columnName exactly; with
            // [("PartEventTypeName","Name")] the name maps to "Name" and the Id keeps its own
            // name. A null array means no renaming.
            if (aliases != null)
            {
                var alias = Array.Find(aliases, x => x.Item1 == columnName);
                columnName = alias != null ? alias.Item2 : columnName;
            }
            return columnName;
        }

        /// <summary>
        /// Fields stay at the UNDEFINED constants and no Database is stored, so the parameterless
        /// database methods throw until one is set.
        /// </summary>
        public PartEventType()
        {
        }

        // Create from a Database
        public PartEventType(Database database)
        {
           mySQLObject = database;
        }
        //Create from a copy
        public PartEventType(PartEventType source)
        {
            // Copies the source's current values and takes them as this object's snapshot, so the
            // copy starts with no dirty flags even when the source had some; the Database
            // reference is shared.
            _PartEventTypeId = source.PartEventTypeId;
            _PartEventTypeId_ORIG = _PartEventTypeId;
            _PartEventTypeName = source.PartEventTypeName;
            _PartEventTypeName_ORIG = _PartEventTypeName;

            mySQLObject = source.mySQLObject;
        }
        // create from a DataRow
        public PartEventType(DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            String qualifiedColumnName = "";
            // ResolveColumns never returns null and always maps both names, so the block below
            // always runs.
            Dictionary<string, string> columns = ResolveColumns(sourceRow, aliases);

            if (columns != null)
            {
                columns.TryGetValue("PartEventTypeId", out qualifiedColumnName);
                // Columns[name] yields null for an absent column, which leaves the field at its
                // UNDEFINED default; Field<Int32> throws on a DBNull value, while Field<String>
                // returns null.
                if (sourceRow.Table.Columns[qualifiedColumnName] != null)
                {
                  _PartEventTypeId = sourceRow.Field<Int32>(qualifiedColumnName);
                }
                _PartEventTypeId_ORIG = _PartEventTypeId;

                columns.TryGetValue("PartEventTypeName", out qualifiedColumnName);
                if (sourceRow.Table.Columns[qualifiedColumnName] != null)
                {
                  _PartEventTypeName = sourceRow.Field<String>(qualifiedColumnName);
                }
                _PartEventTypeName_ORIG = _PartEventTypeName;

            }

        }
        /// <summary>
        /// Same loading as the DataRow constructor, but also stores the Database so the
        /// parameterless methods work.
        /// </summary>
        public PartEventType(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            String qualifiedColumnName = "";
            Dictionary<string, string> columns = ResolveColumns(sourceRow, aliases);
            if (columns != null)
            {
                mySQLObject = database;
                columns.TryGetValue("PartEventTypeId", out qualifiedColumnName);
                if (sourceRow.Table.Columns[qualifiedColumnName] != null)
                {
                  _PartEventTypeId = sourceRow.Field<Int32>(qualifiedColumnName);
                }
                _PartEventTypeId_ORIG = _PartEventTypeId;

                columns.TryGetValue("PartEventTypeName", out qualifiedColumnName);
                if (sourceRow.Table.Columns[qualifiedColumnName] != null)
                {
                  _PartEventTypeName = sourceRow.Field<String>(qualifiedColumnName);
                }
                _PartEventTypeName_ORIG = _PartEventTypeName;

            }

        }


        
        /// <summary>
        /// Returns null when no row has this Id, otherwise an object built from the first row with
        /// the Database attached.
        /// </summary>
        public static PartEventType SelectOne(Database database, int PartEventTypeId)
        {
            PartEventType results = null;
            string selectStr = "SELECT * FROM PartEventType WHERE ";

            selectStr += $"PartEventTypeId = {PartEventTypeId}";

            DataTable table = database.ExecuteSelect(selectStr);

            if (table.Rows.Count > 0)
            {
                results = new PartEventType(table.Rows[0]);
                results.mySQLObject = database;
            }
            return results;
        }
        /// <summary>
        /// Loads the row with the highest Id through a subquery; null when the table is empty.
        /// </summary>
        public static PartEventType SelectMax(Database database)
        {
            PartEventType results = null;
            string selectStr = "SELECT * FROM PartEventType WHERE PartEventTypeId = (SELECT MAX(PartEventTypeId) FROM PartEventType) ";

            DataTable table = database.ExecuteSelect(selectStr);

            if (table.Rows.Count > 0)
            {
                results = new PartEventType(table.Rows[0]);
                results.mySQLObject = database;
            }
            return results;
        }

        /// <summary>
        /// where and orderBy are pasted in as raw SQL after the WHERE and ORDER BY keywords;
        /// rowCount above zero adds TOP. For where "PartEventTypeId &gt; 3", orderBy
        /// "PartEventTypeName" and rowCount 5 the text is SELECT TOP 5 * FROM PartEventType WHERE
        /// PartEventTypeId &gt; 3 ORDER BY PartEventTypeName.
        /// </summary>
        public static List<PartEventType> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            List<PartEventType> results = new List<PartEventType>();
            string selectStr = "";

            if (rowCount > 0)
            {
                if (where.Length > 0)
                {
                    selectStr = $"SELECT TOP {rowCount} * FROM PartEventType WHERE {where}";
                }
                else
                {
                    selectStr = $"SELECT TOP {rowCount} * FROM PartEventType";
                }

            }
            else
            {
                if (where.Length > 0)
                {
                    selectStr = $"SELECT * FROM PartEventType WHERE {where}";
                }
                else
                {
                    selectStr = $"SELECT * FROM PartEventType";
                }

            }
            if (orderBy.Length > 0)
            {
                selectStr += $" ORDER BY {orderBy}";
            }
            DataTable table = database.ExecuteSelect(selectStr);

            foreach (DataRow row in table.Rows)
            {
                PartEventType desiredResult = new PartEventType(row);
                desiredResult.mySQLObject = database;
                results.Add(desiredResult);
            }

            return results;
        }

        public static Dictionary<int, PartEventType> SelectManyDictionary(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            List<PartEventType> list = SelectMany(database, where, orderBy, rowCount);
            // Keyed by Id; ToDictionary throws ArgumentException if two rows share an Id.
            return list.ToDictionary(z => z.PartEventTypeId, z => z);
        }

        /// <summary>
        /// Lists only flagged columns, with the separator placed before every column after the
        /// first. With only the name set to O'Brien the result is INSERT INTO
        /// PartEventType(PartEventTypeName) VALUES ('O''Brien'), the doubled quote keeping the
        /// value inside the SQL literal.
        /// </summary>
        public string CreateInsert()
        {
            // Accumulate properties and values
            string insertStr = "INSERT INTO PartEventType";
            string columnStr = "(";
            string valueStr = " VALUES (";
            string separator = "";

            if (PartEventTypeIdDirty)
            {
                columnStr += $"{separator}PartEventTypeId";
                valueStr += $"{separator}{_PartEventTypeId}";
                separator = ",";
            }
            if (PartEventTypeNameDirty)
            {
                columnStr += $"{separator}PartEventTypeName";
                string tempStr = PartEventTypeName;
                tempStr = tempStr.Replace("'", "''");
                valueStr += $"{separator}'{tempStr}'";
                separator = ",";
            }


            insertStr += columnStr + ")";
            insertStr += valueStr + ")";

            return insertStr;
        }

        public InsertResults Insert(Database database)
        {
            InsertResults results = null;
            //Create SQL command text
            string cmdText = CreateInsert();

            // Execute Insert command
            if (cmdText.Length > 0)
            {
                results = database.ExecuteInsert(cmdText);
                // On success only the Id snapshot and the flags are reset; any identity the
                // database returns is not copied here, InsertOrUpdate does that.
                if (results != null && results.RowCount > 0)
                {
                    _PartEventTypeId_ORIG = _PartEventTypeId;
                    dirty = false;
                    PartEventTypeIdDirty = false;
                    PartEventTypeNameDirty = false;

                }
            }
            return results;
        }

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

        /// <summary>
        /// Returns empty text when nothing is flagged. dirty is cleared first and raised again by
        /// each flagged column, so the final check empties the command if no column flag was set;
        /// otherwise dirty stays true until Update succeeds.
        /// </summary>
        public string CreateUpdate()
        {
            string cmdText = "";
            if (dirty)
            {
                dirty = false;
                string seperator = "";
                string columnValueStr = "";
                // UPDATE <TableName> SET <SetCriteria> WHERE <WhereCriteria>
                cmdText = "UPDATE PartEventType SET ";
                if (PartEventTypeIdDirty)
                {
                    dirty = true;
                    columnValueStr = $"{seperator}PartEventTypeId = {_PartEventTypeId}";
                    seperator = ",";
                    cmdText += columnValueStr;
                }
                if (PartEventTypeNameDirty)
                {
                    dirty = true;
                    // An undefined name is written as SQL NULL instead of as its placeholder text.
                    if (_PartEventTypeName == Constants.UNDEFINEDSTRING)
                    {
                        columnValueStr = $"{seperator}PartEventTypeName = NULL";
                    }
                    else
                    {
                        string tempStr = PartEventTypeName;
                        tempStr = tempStr.Replace("'", "''");
                        columnValueStr = $"{seperator}PartEventTypeName = '{tempStr}'";
                    }

                    seperator = ",";
                    cmdText += columnValueStr;
                }

                cmdText += " WHERE ";
                // Targets the loaded Id when one is known, so a changed Id still updates the
                // stored row: a row loaded with Id 4 then set to 9 gives UPDATE PartEventType SET
                // PartEventTypeId = 9 WHERE PartEventTypeId = 4.
                columnValueStr = $"PartEventTypeId = {(_PartEventTypeId_ORIG != Constants.UNDEFINEDINT ? _PartEventTypeId_ORIG : _PartEventTypeId)}";
                cmdText += columnValueStr;

            }

            if (!dirty)
            {
                cmdText = "";
            }
            return cmdText;
        }

        /// <summary>
        /// Returns true without touching the database when there is nothing to update, and false
        /// when the statement affects no rows.
        /// </summary>
        public bool Update(Database database)
        {
            bool result = true;
            // Update to Database
            string cmdText = CreateUpdate();
            if (cmdText.Length > 0)
            {
                result = database.ExecuteUpdate(cmdText) > 0;

                //if we updated it, set dirty false
                if (result)
                {
                    _PartEventTypeId_ORIG = _PartEventTypeId;
                    dirty = false;
                    PartEventTypeIdDirty = false;
                    PartEventTypeNameDirty = false;

                }
            }
            return result;
        }
        public bool Update()
        {
            bool result = false;
            // Update to Database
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

        // Update with arbitrary where clause (must create whole thing)
        public bool Update(Database database, string where)
        {
            bool result = true;
            string seperator = "";
            string columnValueStr = "";


            // UPDATE <TableName> SET <SetCriteria> WHERE <WhereCriteria>
            string cmdText = "UPDATE PartEventType SET ";
            if (_PartEventTypeId != _PartEventTypeId_ORIG)
            {
                columnValueStr = $"{seperator}PartEventTypeId = {_PartEventTypeId}";
                seperator = ",";
                cmdText += columnValueStr;
            }
            if (_PartEventTypeName != _PartEventTypeName_ORIG)
            {
                string tempStr = PartEventTypeName;
                tempStr = tempStr.Replace("'", "''");
                columnValueStr = $"{seperator}PartEventTypeName = '{tempStr}'";
                seperator = ",";
                cmdText += columnValueStr;
            }


            cmdText += " ";
            cmdText += where;

            // Execute Update command.

            if (cmdText.Length > 0)
            {
                result = database.ExecuteUpdate(cmdText) > 0;
            }

            return result;
        }

        /// <summary>
        /// Counts rows with the current Id, whereas a resulting UPDATE targets the snapshot Id.
        /// With no match it inserts and, when the insert reports an identity, adopts it as both the
        /// current and snapshot Id; otherwise it updates and reports the outcome as
        /// InsertResults(1) or InsertResults(0).
        /// </summary>
        public InsertResults InsertOrUpdate(Database database)
        {
            InsertResults results = null;
            bool doInsert = true;

            string cmdText = $"SELECT COUNT(*) FROM PartEventType ";

            cmdText += " WHERE ";
            cmdText += $"{string.Format("PartEventTypeId = {0} ", PartEventTypeId)}";

            DataTable table = database.ExecuteSelect(cmdText);
            if (table.Rows.Count > 0)
            {
                doInsert = (Convert.ToInt32(table.Rows[0][0]) == 0);
            }

            if (doInsert)
            {
                results = Insert(database);
                if (results.IdentityValid())
                {
                    _PartEventTypeId = results.Identity32.Value;
                    _PartEventTypeId_ORIG = _PartEventTypeId;
                }

                if (results != null && results.RowCount > 0)
                {
                    dirty = false;
                }
            }
            else
            {
                if (Update(database))
                {
                    results = new InsertResults(1);
                    dirty = false;
                }
                else
                {
                    results = new InsertResults(0);
                }
            }

            return results;
        }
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
        /// <summary>
        /// Picks the key the same way CreateUpdate does: the loaded Id if known, else the current
        /// one.
        /// </summary>
        public string CreateDelete()
        {
            // Accumulate properties and values
            string cmdText = "DELETE FROM PartEventType ";
            string columnValueStr = "";

            cmdText += " WHERE ";
            columnValueStr = $"PartEventTypeId = {(_PartEventTypeId_ORIG != Constants.UNDEFINEDINT ? _PartEventTypeId_ORIG : _PartEventTypeId)}";
            cmdText += columnValueStr;

            return cmdText;
        }
        /// <summary>
        /// True only when at least one row was deleted.
        /// </summary>
        public bool Delete(Database database)
        {
            bool result = true;

            // Create text command.
            string cmdText = CreateDelete();

            // Execute delete command.
            if (cmdText.Length > 0)
            {
                result = database.ExecuteDelete(cmdText) > 0;
            }

            return result;
        }
        public bool Delete()
        {
            bool result = false;

            // Execute delete command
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
        /// Unlike Update(database, where), where here is only the condition; the WHERE keyword is
        /// supplied.
        /// </summary>
        public static bool Delete(Database database, string where)
        {
            bool result = true;

            // Create text command.
            string cmdText = $"DELETE FROM PartEventType WHERE {where}";

            // Execute delete command.
            if (cmdText.Length > 0)
            {
                result = database.ExecuteDelete(cmdText) > 0;
            }

            return result;
        }
        /// <summary>
        /// Runs the static conditional delete against the stored Database, throwing when none was
        /// stored.
        /// </summary>
        public bool Delete(string where)
        {
            bool result = false;

            // Execute delete command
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

	}   // End of class PartEventType

} // End of namespace
