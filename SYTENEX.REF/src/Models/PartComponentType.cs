/*
 * Maps one row of the PartComponentType table, keyed by ComponentTypeId and PartId, to an object
 * and builds the SQL text that selects, inserts, updates and deletes it through a Database object.
 * Each column has a current value, an _ORIG value set at load or after a successful write, and a
 * dirty flag set by its property setter. CreateUpdate writes only flagged columns and finds the
 * row by the _ORIG values, while CreateDelete finds it by the current values. Rows are read
 * through the DataRow constructors, which map column names with ResolveColumns and GetAlias. The
 * parameterless overloads use the stored Database and throw when it is null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using CommonLibrary;
using CommonLibrary.Database;

namespace SYTENEX.REF.Models
{
    // PartComponentType
    public class PartComponentType
    {
        // field variables

        private bool dirty = false;

        private bool markForDelete = false;

        /// <summary>
        /// Set by the Database constructors, copied by the copy constructor, and assigned by
        /// SelectOne and SelectMany; the parameterless overloads throw when it is null.
        /// </summary>
        private Database mySQLObject = null;

        // field for each class instance variable

        private int _ComponentTypeId = Constants.UNDEFINEDINT;
        /// <summary>
        /// Value as loaded or last written; CreateUpdate matches the stored row on it and
        /// ResetRecord restores the current value from it.
        /// </summary>
        private int _ComponentTypeId_ORIG = Constants.UNDEFINEDINT;
        private int _PartId = Constants.UNDEFINEDINT;
        private int _PartId_ORIG = Constants.UNDEFINEDINT;
        
 

        //isDirty flag for each instance variable

        bool ComponentTypeIdDirty;
        /// <summary>
        /// Both flags start false and are set only by the property setters; ResetRecord and a
        /// successful Insert or Update clear them.
        /// </summary>
        bool PartIdDirty;

        /// <summary>
        /// Base column names in the order ResolveColumns expects them as a consecutive run in a
        /// source table.
        /// </summary>
        private string[] ColumnNames = new string[] {
            "ComponentTypeId",
            "PartId"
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

        public int ComponentTypeId
        {
            get
            {
              return _ComponentTypeId; 
            }
            // Flags are set even when the assigned value equals the current one, so CreateUpdate
            // will still write it.
            set
            {
                _ComponentTypeId = value;
                dirty = true;
                ComponentTypeIdDirty = true;
            }
        }
        public int PartId
        {
            get
            {
              return _PartId; 
            }
            set
            {
                _PartId = value;
                dirty = true;
                PartIdDirty = true;
            }
        }

        /// <summary>
        /// Discards unsaved changes by restoring the _ORIG values and clearing every flag,
        /// including markForDelete.
        /// </summary>
        public void ResetRecord()
        {
            _ComponentTypeId = _ComponentTypeId_ORIG;
            ComponentTypeIdDirty = false;
            _PartId = _PartId_ORIG;
            PartIdDirty = false;

            dirty = false;
            markForDelete = false;
        }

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
                // Looks for the names as a consecutive run of source columns, each starting with
                // the aliased name; for Id, ComponentTypeId1, PartId1, Id fails and is skipped,
                // then ComponentTypeId maps to ComponentTypeId1 and PartId to PartId1.
                while (i < iMax && j < jMax)
                {
                    sourceColumnName = GetAlias(aliases, ColumnNames[j]);
                    if (sourceRow.Table.Columns[i].ColumnName.StartsWith(sourceColumnName))
                    {
                        columns.Add(ColumnNames[j], sourceRow.Table.Columns[i].ColumnName);
                        i++; j++;
                    }
                    else
                    {
                        // Here i always advances, so a column that breaks a run is not retried as
                        // a new start; for ComponentTypeIdA, ComponentTypeIdB, PartIdB, the B
                        // column fails against PartId, PartIdB then fails against ComponentTypeId,
                        // and the fallback is used.
                        i++; j = 0;
                        columns.Clear();
                    }
                }
                // The scan ended before every name matched, so any partial map is dropped.
                if (j != ColumnNames.Length)
                {
                    columns.Clear();
                }
            }
            // Fallback maps each base name to its alias or to itself; in the example above neither
            // base name exists in the table, so both fields stay UNDEFINEDINT.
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
            // Null aliases leave the name unchanged; with duplicate first items, Array.Find
            // returns the first match.
            if (aliases != null)
            {
                var alias = Array.Find(aliases, x => x.Item1 == columnName);
                columnName = alias != null ? alias.Item2 : columnName;
            }
            return columnName;
        }

        public PartComponentType()
        {
        }

        // Create from a Database
        public PartComponentType(Database database)
        {
           mySQLObject = database;
        }
        //Create from a copy
        public PartComponentType(PartComponentType source)
        {
            // Copies through the public getters and makes the copied values the originals, so the
            // copy starts with no flags set.
            _ComponentTypeId = source.ComponentTypeId;
            _ComponentTypeId_ORIG = _ComponentTypeId;
            _PartId = source.PartId;
            _PartId_ORIG = _PartId;

            mySQLObject = source.mySQLObject;
        }
        // create from a DataRow
        public PartComponentType(DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            // A column absent from the row leaves its field at UNDEFINEDINT; either way _ORIG
            // equals the field afterwards, so nothing is pending.
            String qualifiedColumnName = "";
            Dictionary<string, string> columns = ResolveColumns(sourceRow, aliases);

            if (columns != null)
            {
                columns.TryGetValue("ComponentTypeId", out qualifiedColumnName);
                // The column collection indexer returns null for an unknown name, which skips the
                // read instead of throwing.
                if (sourceRow.Table.Columns[qualifiedColumnName] != null)
                {
                  _ComponentTypeId = sourceRow.Field<Int32>(qualifiedColumnName);
                }
                _ComponentTypeId_ORIG = _ComponentTypeId;

                columns.TryGetValue("PartId", out qualifiedColumnName);
                if (sourceRow.Table.Columns[qualifiedColumnName] != null)
                {
                  _PartId = sourceRow.Field<Int32>(qualifiedColumnName);
                }
                _PartId_ORIG = _PartId;

            }

        }
        /// <summary>
        /// Same loading as the DataRow constructor, also storing the database for the parameterless
        /// overloads.
        /// </summary>
        public PartComponentType(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            String qualifiedColumnName = "";
            Dictionary<string, string> columns = ResolveColumns(sourceRow, aliases);
            if (columns != null)
            {
                mySQLObject = database;
                columns.TryGetValue("ComponentTypeId", out qualifiedColumnName);
                if (sourceRow.Table.Columns[qualifiedColumnName] != null)
                {
                  _ComponentTypeId = sourceRow.Field<Int32>(qualifiedColumnName);
                }
                _ComponentTypeId_ORIG = _ComponentTypeId;

                columns.TryGetValue("PartId", out qualifiedColumnName);
                if (sourceRow.Table.Columns[qualifiedColumnName] != null)
                {
                  _PartId = sourceRow.Field<Int32>(qualifiedColumnName);
                }
                _PartId_ORIG = _PartId;

            }

        }


        
        /// <summary>
        /// Matches both key columns; returns null when nothing is found and uses the first row
        /// otherwise.
        /// </summary>
        public static PartComponentType SelectOne(Database database, int ComponentTypeId, int PartId)
        {
            PartComponentType results = null;
            string selectStr = "SELECT * FROM PartComponentType WHERE ";

            selectStr += $"ComponentTypeId = {ComponentTypeId}";
            selectStr += $" AND PartId = {PartId}";

            DataTable table = database.ExecuteSelect(selectStr);

            if (table.Rows.Count > 0)
            {
                results = new PartComponentType(table.Rows[0]);
                results.mySQLObject = database;
            }
            return results;
        }
        public static void SelectMax()
        {
        }

        /// <summary>
        /// where and orderBy are placed as written after WHERE and ORDER BY, so they come without
        /// those keywords; rowCount above zero adds TOP n; an empty result gives an empty list.
        /// </summary>
        public static List<PartComponentType> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            List<PartComponentType> results = new List<PartComponentType>();
            string selectStr = "";

            if (rowCount > 0)
            {
                if (where.Length > 0)
                {
                    selectStr = $"SELECT TOP {rowCount} * FROM PartComponentType WHERE {where}";
                }
                else
                {
                    selectStr = $"SELECT TOP {rowCount} * FROM PartComponentType";
                }

            }
            else
            {
                if (where.Length > 0)
                {
                    selectStr = $"SELECT * FROM PartComponentType WHERE {where}";
                }
                else
                {
                    selectStr = $"SELECT * FROM PartComponentType";
                }

            }
            if (orderBy.Length > 0)
            {
                selectStr += $" ORDER BY {orderBy}";
            }
            DataTable table = database.ExecuteSelect(selectStr);

            foreach (DataRow row in table.Rows)
            {
                PartComponentType desiredResult = new PartComponentType(row);
                desiredResult.mySQLObject = database;
                results.Add(desiredResult);
            }

            return results;
        }

        /// <summary>
        /// Always returns a full statement, so Insert always sends one to the database.
        /// </summary>
        public string CreateInsert()
        {
            // Accumulate properties and values
            string insertStr = "INSERT INTO PartComponentType";
            string columnStr = "(";
            string valueStr = " VALUES (";
            string separator = "";

            // A column is left out only when just the other column is flagged; with neither
            // flagged both are listed with their current values, and with only PartId set to 7 the
            // text is INSERT INTO PartComponentType(PartId) VALUES (7).
            if (ComponentTypeIdDirty || !PartIdDirty)
            {
                columnStr += $"{separator}ComponentTypeId";
                valueStr += $"{separator}{_ComponentTypeId}";
                separator = ",";
            }
            if (PartIdDirty || !ComponentTypeIdDirty)
            {
                columnStr += $"{separator}PartId";
                valueStr += $"{separator}{_PartId}";
                separator = ",";
            }


            insertStr += columnStr + ")";
            insertStr += valueStr + ")";

            return insertStr;
        }

        /// <summary>
        /// On a reported row count above zero the flags are cleared and the _ORIG values advance to
        /// the current ones; otherwise the object is left as it was.
        /// </summary>
        public InsertResults Insert(Database database)
        {
            InsertResults results = null;
            //Create SQL command text
            string cmdText = CreateInsert();

            // Execute Insert command
            if (cmdText.Length > 0)
            {
                results = database.ExecuteInsert(cmdText);
                if (results != null && results.RowCount > 0)
                {
                    dirty = false;
                    _ComponentTypeId_ORIG = _ComponentTypeId;
                    _PartId_ORIG = _PartId;
                    ComponentTypeIdDirty = false;
                    PartIdDirty = false;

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
        /// dirty is cleared first and set again only if a column is flagged, so a dirty object with
        /// no flagged column yields empty text and ends clean; changing PartId from 9 to 10 with
        /// ComponentTypeId 3 gives UPDATE PartComponentType SET PartId = 10 WHERE ComponentTypeId =
        /// 3 AND PartId = 9.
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
                cmdText = "UPDATE PartComponentType SET ";
                if (ComponentTypeIdDirty)
                {
                    dirty = true;
                    columnValueStr = $"{seperator}ComponentTypeId = {_ComponentTypeId}";
                    seperator = ",";
                    cmdText += columnValueStr;
                }
                if (PartIdDirty)
                {
                    dirty = true;
                    columnValueStr = $"{seperator}PartId = {_PartId}";
                    seperator = ",";
                    cmdText += columnValueStr;
                }

                cmdText += " WHERE ";
                // Uses the current value when the _ORIG value is still UNDEFINEDINT, as for an
                // object never loaded or written.
                columnValueStr = $"ComponentTypeId = {(_ComponentTypeId_ORIG != Constants.UNDEFINEDINT ? _ComponentTypeId_ORIG : _ComponentTypeId)}";
                cmdText += columnValueStr;
                cmdText += " AND ";
                columnValueStr = $"PartId = {(_PartId_ORIG != Constants.UNDEFINEDINT ? _PartId_ORIG : _PartId)}";
                cmdText += columnValueStr;

            }

            if (!dirty)
            {
                cmdText = "";
            }
            return cmdText;
        }

        /// <summary>
        /// Returns true when there is nothing to write and false only when no rows were affected;
        /// only success clears the flags and moves the _ORIG values forward.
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
                    dirty = false;
                    _ComponentTypeId_ORIG = _ComponentTypeId;
                    _PartId_ORIG = _PartId;
                    ComponentTypeIdDirty = false;
                    PartIdDirty = false;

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
            // Picks columns by comparing current and _ORIG values rather than the flags; when none
            // differ nothing runs and true is returned; flags and _ORIG values are left unchanged
            // either way.
            bool result = true;
            string seperator = "";
            string columnValueStr = "";


            // UPDATE <TableName> SET <SetCriteria> WHERE <WhereCriteria>
            string cmdText = "UPDATE PartComponentType SET ";
            if (_ComponentTypeId != _ComponentTypeId_ORIG)
            {
                columnValueStr = $"{seperator}ComponentTypeId = {_ComponentTypeId}";
                seperator = ",";
                cmdText += columnValueStr;
            }
            if (_PartId != _PartId_ORIG)
            {
                columnValueStr = $"{seperator}PartId = {_PartId}";
                seperator = ",";
                cmdText += columnValueStr;
            }


            // WHERE is added unless where is blank or already begins with it, so both "PartId = 9"
            // and "WHERE PartId = 9" are accepted.
            cmdText += (string.IsNullOrWhiteSpace(where) || where.TrimStart().StartsWith("WHERE", StringComparison.OrdinalIgnoreCase)) ? " " : " WHERE ";
            cmdText += where;

            // Execute Update command.

            if (seperator.Length > 0)
            {
                result = database.ExecuteUpdate(cmdText) > 0;
            }

            return result;
        }

        /// <summary>
        /// Counts rows with the current key values; a count of zero inserts, otherwise Update runs,
        /// which matches on the _ORIG keys.
        /// </summary>
        public InsertResults InsertOrUpdate(Database database)
        {
            InsertResults results = null;
            bool doInsert = true;

            string cmdText = $"SELECT COUNT(*) FROM PartComponentType ";

            cmdText += " WHERE ";
            cmdText += $"{string.Format("ComponentTypeId = {0} ", ComponentTypeId)}";
            cmdText += " AND ";
            cmdText += $"{string.Format("PartId = {0} ", PartId)}";

            DataTable table = database.ExecuteSelect(cmdText);
            if (table.Rows.Count > 0)
            {
                // COUNT(*) returns a single value; an empty table leaves doInsert true.
                doInsert = (Convert.ToInt32(table.Rows[0][0]) == 0);
            }

            if (doInsert)
            {
                results = Insert(database);
                results.IdentityValid();

                if (results != null && results.RowCount > 0)
                {
                    dirty = false;
                }
            }
            else
            {
                // Update success is reported as an InsertResults of 1 and failure as 0, so callers
                // check both paths the same way.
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
        /// Matches on the current key values, so after a key is changed but not saved, the
        /// statement targets the new key instead of the stored one.
        /// </summary>
        public string CreateDelete()
        {
            // Accumulate properties and values
            string cmdText = "DELETE FROM PartComponentType ";
            string columnValueStr = "";

            cmdText += " WHERE ";
            columnValueStr = $"ComponentTypeId = {_ComponentTypeId}";
            cmdText += columnValueStr;
            cmdText += " AND ";
            columnValueStr = $"PartId = {_PartId}";
            cmdText += columnValueStr;

            return cmdText;
        }
        /// <summary>
        /// The generated text is never empty, so the delete always runs and true means at least one
        /// row was removed.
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
        /// where is required and placed after WHERE exactly as given; true only when at least one
        /// row was deleted.
        /// </summary>
        public static bool Delete(Database database, string where)
        {
            bool result = true;

            // Create text command.
            string cmdText = $"DELETE FROM PartComponentType WHERE {where}";

            // Execute delete command.
            if (cmdText.Length > 0)
            {
                result = database.ExecuteDelete(cmdText) > 0;
            }

            return result;
        }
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

	}   // End of class PartComponentType

} // End of namespace
