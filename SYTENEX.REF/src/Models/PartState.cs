/*
 * Maps PartState table rows to objects, and builds and runs the SQL for selecting, inserting,
 * updating and deleting them through a CommonLibrary Database. Each instance holds its current
 * values, _ORIG snapshots taken at load time, and per-column dirty flags that the property setters
 * raise. CreateInsert and CreateUpdate write only the flagged columns, and a successful Insert or
 * Update(database) clears those flags. The parameterless Insert, Update, InsertOrUpdate and Delete
 * use the Database stored at construction or by a Select method, and throw when none is stored.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CommonLibrary;
using CommonLibrary.Database;

namespace SYTENEX.REF.Models
{
    // =======================================================
    // Class: PartState
    // 
    // Table Name: PartState
    // Primary Key Type: Auto Identity
    // Primary Key Field: N/A
    // =======================================================

    public class PartState
    {
        /// <summary>
        /// Record-wide change flag. It only gates CreateUpdate, which then uses the per-column
        /// flags to decide which columns to write.
        /// </summary>
        private bool dirty;
        private bool Dirty { get { return dirty; } }
        private bool markForDelete; 
        private bool MarkForDelete { get { return markForDelete; } set { markForDelete = value; } }
        /// <summary>
        /// Database used by the parameterless save and delete methods; it is set by the
        /// constructors and by the Select methods.
        /// </summary>
        private Database mySQLObject; 

        public PartState() { }  // BLANK CONSTRUCTOR
        public PartState(Database database)
        {
            mySQLObject = database;
        }
        /// <summary>
        /// The copy takes the source's current values as its snapshots too, so it starts with no
        /// flags set and shares the same Database.
        /// </summary>
        public PartState (PartState source)
        {
            this._PartStateId = source.PartStateId;
            this._PartStateId_ORIG = _PartStateId;
            this._PartStateName = source.PartStateName;
            this._PartStateName_ORIG = _PartStateName;
            this.mySQLObject = source.mySQLObject;
        }


        // CONSTRUCTOR (DataRow)
        public PartState(DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string columnName = "";
            Dictionary<string, string> resolved = ResolveColumns(sourceRow, aliases);

            if (resolved != null)
            {
                resolved.TryGetValue("PartStateId", out columnName);
                // The DataColumnCollection string indexer gives null for an unknown column, so an
                // absent column leaves the field at its default. The snapshot is still copied, so
                // the loaded object counts as unchanged.
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _PartStateId = sourceRow.Field<int>(columnName);
                }
                _PartStateId_ORIG = PartStateId;

                resolved.TryGetValue("PartStateName", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _PartStateName = sourceRow.Field<string>(columnName);
                }
                _PartStateName_ORIG = PartStateName;

            }
        }
        // CONSTRUCTOR (DATABASE, DataRow)
        public PartState(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string columnName = "";
            // Loads the same way as the DataRow constructor, storing the Database once the columns
            // are resolved.
            Dictionary<string, string> resolved = ResolveColumns(sourceRow, aliases);

            if (resolved != null)
            {
                mySQLObject = database;

                resolved.TryGetValue("PartStateId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _PartStateId = sourceRow.Field<int>(columnName);
                }
                _PartStateId_ORIG = PartStateId;

                resolved.TryGetValue("PartStateName", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _PartStateName = sourceRow.Field<string>(columnName);
                }
                _PartStateName_ORIG = PartStateName;

            }
        }


        /// <summary>
        /// Assigning the key raises both the record flag and the key flag, even for an unchanged
        /// value, so the next CreateInsert or CreateUpdate writes PartStateId.
        /// </summary>
        public int PartStateId { get { return _PartStateId; } set { _PartStateId = value; dirty = true; PartStateIdDirty = true; } }
        private int _PartStateId = Constants.UNDEFINEDINT;
        /// <summary>
        /// Key snapshot. While it holds UNDEFINEDINT, CreateUpdate uses the current key in its
        /// WHERE clause.
        /// </summary>
        private int _PartStateId_ORIG = Constants.UNDEFINEDINT;
        private bool PartStateIdDirty = false;
        /// <summary>
        /// Passes the assigned name through Left with the literal 50, the same figure as
        /// PartStateNameMaxLength, so a change to the column size has to be made in both places.
        /// </summary>
        public string PartStateName { get { return _PartStateName; } set { _PartStateName = value.Left(50); dirty = true; PartStateNameDirty = true; } }
        private string _PartStateName;
        private string _PartStateName_ORIG;
        private bool PartStateNameDirty = false;

        private string[] ColumnNames = { "PartStateId", "PartStateName"}; 
        
        public static readonly int PartStateNameMaxLength = 50;
        /// <summary>
        /// Drops unsaved edits by restoring both snapshots and clearing every change flag.
        /// </summary>
        public void ResetRecord()
        {
            this._PartStateId = _PartStateId_ORIG;
            this.PartStateIdDirty = false;
            this._PartStateName = _PartStateName_ORIG;
            this.PartStateNameDirty = false;
            this.dirty = false;
            this.markForDelete = false;
        }





        // ======================================================================
        // *** UTILITY FUNCTIONS ***
        // ======================================================================

        public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
        {
            string alias = "";
            Dictionary<string, string> dict = new Dictionary<string, string>();
            if (sourceRow.Table.Columns.Count > ColumnNames.Length)   // IF MORE QUERYED FIELDS THAN EXISTS, LOOK FOR PREFIX
            {
                int sourceCol = 0, sourceColTotalColumns = sourceRow.Table.Columns.Count;
                int resourceCol = 0, resourceColTotalColumns = ColumnNames.Length;
                while (sourceCol < sourceColTotalColumns && resourceCol < resourceColTotalColumns)
                {
                    alias = GetAlias(aliases, ColumnNames[resourceCol]);
                    // A source column matches when its name starts with the expected name or its
                    // alias, so PartStateId2 matches PartStateId. The matches must run
                    // consecutively, in ColumnNames order.
                    if (sourceRow.Table.Columns[sourceCol].ColumnName.StartsWith(alias))
                    {
                        dict.Add(ColumnNames[resourceCol], sourceRow.Table.Columns[sourceCol].ColumnName);
                        sourceCol++;
                        resourceCol++;
                    }
                    else
                    {
                        // Any miss advances the source column and restarts at the first expected
                        // name, so the column that broke a partial run is not retried as a new
                        // start. Example with columns A, PartStateId, PartStateName: A misses, the
                        // next two match, and the map is complete.
                        sourceCol++;
                        resourceCol = 0;
                        dict.Clear();
                    }
                }
                // A run that stops short of all expected names is discarded, which leaves the name
                // fallback below to fill the map.
                if (resourceCol != ColumnNames.Length)
                {
                    dict.Clear();
                }
            }
            if (dict.Count == 0)  // IF DIDN'T MATCH PREFIX, ASSUME ALL QUERYED FIELDS ARE IN ORDER, BUT ADD ALIAS
            {
                foreach (string str in ColumnNames)
                {
                    dict.Add(str, GetAlias(aliases, str));
                }
            }

            return dict;
        }
        /// <summary>
        /// Returns Item2 of the first tuple whose Item1 equals columnName, otherwise columnName
        /// unchanged, including when aliases is null. For example, with (PartStateName, Name) the
        /// name resolves to Name.
        /// </summary>
        public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
        {
            if (aliases != null)
            {
                Tuple<string, string> alias = Array.Find(aliases, x => x.Item1 == columnName);
                columnName = (alias != null) ? alias.Item2 : columnName;
            }
            return columnName;
        }


        // ======================================================================
        // *** DATABASE FUNCTIONS ***
        // ======================================================================

        // ******************************
        // STATIC SELECT CONSTRUCTORS
        // ******************************
        public static PartState SelectOne(Database database, int PartStateId)
        { 
            // Returns null when no row has this id. A found object keeps the Database for the
            // parameterless methods.
            PartState row = null;
            string sqlCmd = "SELECT * FROM PartState WHERE ";
            sqlCmd += String.Format("PartStateId = {0}", PartStateId);
            DataTable resultsTable = database.ExecuteSelect(sqlCmd);
            if (resultsTable.Rows.Count > 0)
            {
                row = new PartState(resultsTable.Rows[0]);
                row.mySQLObject = database;
            }
            return row;
        }

        public static PartState SelectMax(Database database)
        {
            PartState row = null;
            // The subquery selects the largest PartStateId, so this returns that row, or null when
            // the table is empty.
            string sqlCmd = "SELECT * FROM PartState WHERE PartStateId = (SELECT MAX(PartStateId) FROM PartState) ";
            DataTable resultsTable = database.ExecuteSelect(sqlCmd);
            if (resultsTable.Rows.Count > 0)
            {
                row = new PartState(resultsTable.Rows[0]);
                row.mySQLObject = database;
            }
            return row;
        }

        /// <summary>
        /// The where and orderBy text goes in as written after WHERE and ORDER BY, and a rowCount
        /// above zero adds TOP. Example: rowCount 5 with where PartStateId &gt; 3 gives SELECT TOP
        /// 5 * FROM PartState WHERE PartStateId &gt; 3.
        /// </summary>
        public static List<PartState> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            List<PartState> list = new List<PartState>();
            string sqlCmd = "";
            if (rowCount > 0)
            {
                if (where.Length > 0)
                {
                    sqlCmd = String.Format("SELECT TOP {0} * FROM PartState WHERE {1}", rowCount, where);
                }
                else
                {
                    sqlCmd = String.Format("SELECT TOP {0} * FROM PartState", rowCount);
                }
            }
            else if (where.Length > 0)
            {
                sqlCmd = String.Format("SELECT * FROM PartState WHERE {0}", where);
            }
            else
            {
                sqlCmd = String.Format("SELECT * FROM PartState");
            }
            if (orderBy.Length > 0)
            {
                sqlCmd += String.Format(" ORDER BY {0}", orderBy);
            }
            DataTable resultsTable = database.ExecuteSelect(sqlCmd);
            foreach (DataRow dataRow in resultsTable.Rows)
            {
                PartState row = new PartState(dataRow);
                row.mySQLObject = database;
                list.Add(row);
            }
            return list;
        }

        public static Dictionary<int, PartState> SelectManyDictionary(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            List<PartState> list = SelectMany(database, where, orderBy, rowCount);
            // ToDictionary throws ArgumentException when two rows share a PartStateId.
            return list.ToDictionary(z => z.PartStateId, z => z);
        }

        /// <summary>
        /// Lists only the flagged columns. Example: after setting only PartStateName to Open it
        /// returns INSERT INTO PartState(PartStateName) VALUES ('Open'). The statement is built
        /// even when no flag is set, so the length test in Insert does not stop the call.
        /// </summary>
        public string CreateInsert()
        {
            string sqlCmd;
            string sqlCols = "(";
            string sqlVals = " VALUES (";
            string seperator = "";

            sqlCmd = "INSERT INTO PartState";
            if (PartStateIdDirty)
            {
                sqlCols += String.Format("{0}PartStateId", seperator);
                sqlVals += String.Format("{0}{1}", seperator, _PartStateId);
                seperator = ",";
            }
            if (PartStateNameDirty)
            {
                sqlCols += String.Format("{0}PartStateName", seperator);
                string tempPartStateName = PartStateName;
                // Each single quote is doubled so the value stays inside its SQL literal; O'Brien
                // becomes 'O''Brien'.
                tempPartStateName = tempPartStateName.Replace("'", "''");
                sqlVals += String.Format("{0}'{1}'", seperator, tempPartStateName);
                seperator = ",";
            }
            sqlCmd += sqlCols + ")";
            sqlCmd += sqlVals + ")";
            return sqlCmd;
        }
        public InsertResults Insert(Database database)
        {
            InsertResults returnVal = null;
            string sqlCmd = CreateInsert();
            if (sqlCmd.Length > 0)
            {
                returnVal = database.ExecuteInsert(sqlCmd);
                // Flags clear only when a row was reported inserted. The _ORIG snapshots are not
                // updated here, so a new object's key snapshot stays UNDEFINEDINT unless
                // InsertOrUpdate copies the identity in.
                if (returnVal != null && returnVal.RowCount > 0)
                { dirty = false; PartStateIdDirty = false; PartStateNameDirty = false; }  // RESET WRITE BIT
            }
            return returnVal;
        }
        /// <summary>
        /// Uses the stored Database, and throws when none was stored.
        /// </summary>
        public InsertResults Insert()
        {
            InsertResults returnVal = null;
            if (mySQLObject != null)
            {
                returnVal = Insert(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return returnVal;
        }
        /// <summary>
        /// Clears dirty and lets each flagged column set it again. When dirty is set but no column
        /// flag is, the text is discarded and dirty stays false, so calling this changes object
        /// state.
        /// </summary>
        public string CreateUpdate()
        {
            string sqlCmd = "";
            if (dirty)
            {
                dirty = false; 
                string seperator = "";
                string sqlCols = "";
                sqlCmd = "UPDATE PartState SET ";
                if (PartStateIdDirty)
                {
                    dirty = true;
                    sqlCols = String.Format("{0}PartStateId = {1}", seperator, _PartStateId);
                    seperator = ",";
                    sqlCmd += sqlCols;
                }
                if (PartStateNameDirty)
                {
                    dirty = true;
                    if (_PartStateName == null)
                    {
                        sqlCols = String.Format("{0}PartStateName = NULL", seperator, _PartStateName);
                    }
                    else
                    {
                        string tempPartStateName = PartStateName;
                        tempPartStateName = tempPartStateName.Replace("'", "''");
                        sqlCols = String.Format("{0}PartStateName = '{1}'", seperator, tempPartStateName);
                    }
                    seperator = ",";
                    sqlCmd += sqlCols;
                }
                sqlCmd += " WHERE ";
                // Targets the row by the key snapshot when it is defined, otherwise by the current
                // key. Example: loaded as 5 and changed to 7 gives UPDATE PartState SET
                // PartStateId = 7 WHERE PartStateId = 5.
                sqlCols = String.Format("PartStateId = {0}", (_PartStateId_ORIG != Constants.UNDEFINEDINT) ? _PartStateId_ORIG : _PartStateId);
                sqlCmd += sqlCols;
            }
            if (!dirty)
            { 
                sqlCmd = "";
            }
            return sqlCmd;
        }
        /// <summary>
        /// Returns true without touching the database when CreateUpdate gives nothing; otherwise it
        /// returns true only when a row was affected.
        /// </summary>
        public Boolean Update(Database database)
        {
            Boolean returnVal = true;
            string sqlCmd = CreateUpdate();
            if (sqlCmd.Length > 0)
            {
                returnVal = (database.ExecuteUpdate(sqlCmd) > 0);
                // On success only the key snapshot is refreshed. _PartStateName_ORIG keeps its
                // earlier value, so ResetRecord and Update(database, where) still compare against
                // the name as loaded.
                if (returnVal)
                { dirty = false; PartStateIdDirty = false; PartStateNameDirty = false; _PartStateId_ORIG = _PartStateId; }  // RESET WRITE BIT
            }
            return returnVal;
        }
        public Boolean Update()
        {
            Boolean returnVal = false;
            if (mySQLObject != null)
            {
                returnVal = Update(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return returnVal;
        }
        /// <summary>
        /// Finds changes by comparing each field with its snapshot rather than by the flags, and
        /// leaves the flags and snapshots untouched.
        /// </summary>
        public Boolean Update(Database database, string where)
        {
            Boolean returnVal = true;
            string seperator = "";
            string sqlCols = "";
            string sqlCmd = "UPDATE PartState SET ";

            if (_PartStateId != _PartStateId_ORIG) 
            { 
                sqlCols = String.Format("{0}PartStateId = {1}", seperator, _PartStateId);
                seperator = ",";
                sqlCmd += sqlCols;
            }
            if (_PartStateName != _PartStateName_ORIG) 
            { 
                string tempPartStateName = PartStateName;
                tempPartStateName = tempPartStateName.Replace("'", "''");
                sqlCols = String.Format("{0}PartStateName = '{1}'", seperator, tempPartStateName);
                seperator = ",";
                sqlCmd += sqlCols;
            }
            sqlCmd += " ";
            // The where text is appended after a space with no keyword added, so it must carry
            // WHERE itself, for example WHERE PartStateId = 5.
            sqlCmd += where;
            // Nothing is run, and true is returned, when no field differs from its snapshot.
            if (seperator.Length > 0)
            {
                returnVal = (database.ExecuteUpdate(sqlCmd) > 0);
            }
            return returnVal;
        }
        /// <summary>
        /// Decides between insert and update by counting rows with the current PartStateId. It
        /// returns the insert result, or an InsertResults of 1 or 0 standing for the update
        /// outcome.
        /// </summary>
        public InsertResults InsertOrUpdate(Database database)
        {
            InsertResults returnVal = null;

            Boolean isInsert = true;
            string sqlCmd = String.Format("SELECT COUNT(*) FROM PartState ");
            sqlCmd += " WHERE ";
            sqlCmd += String.Format(String.Format("PartStateId = {0} ", this.PartStateId));
            DataTable resultsTable = database.ExecuteSelect(sqlCmd);
            if (resultsTable.Rows.Count > 0)
            {
                isInsert = (Convert.ToInt32(resultsTable.Rows[0][0])) == 0;
            }
            if (isInsert)
            {
                returnVal = Insert(database);
                if (returnVal.IdentityValid())
                {
                    // A valid identity from the insert becomes both the current key and its
                    // snapshot, so later updates address the new row.
                    _PartStateId = returnVal.Identity32.Value;
                    _PartStateId_ORIG = _PartStateId;
                }

                if (returnVal != null && returnVal.RowCount > 0)
                { dirty = false;  }  // RESET WRITE BIT
            }
            else
            {
                if (Update(database))
                {
                    returnVal = new InsertResults(1);
                    dirty = false;
                }
                else
                {
                    returnVal = new InsertResults(0);
                }
            }
            return returnVal;
        }
        public InsertResults InsertOrUpdate()
        {
            InsertResults returnVal = null;
            if (mySQLObject != null)
            {
                returnVal = InsertOrUpdate(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return returnVal;
        }

        public string CreateDelete()
        {
            string sqlCmd = "DELETE FROM PartState ";
            string sqlCols = "";
            sqlCmd += " WHERE ";
            // The row is addressed by the current key, not the snapshot, so after PartStateId is
            // changed and before it is saved, this targets the new id.
            sqlCols = String.Format("PartStateId = {0}", _PartStateId);
            sqlCmd += sqlCols;
            return sqlCmd;
        }
        public Boolean Delete(Database database)
        {
            Boolean returnVal = true;
            string sqlCmd = CreateDelete();
            if (sqlCmd.Length > 0)
            {
                // Returns true only when a row was deleted; the object's values and flags are left
                // as they were.
                returnVal = (database.ExecuteDelete(sqlCmd) > 0);
            }
            return returnVal;
        }
        public bool Delete()
        {
            bool returnVal = false;
            if (mySQLObject != null)
            {
                returnVal = this.Delete(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return returnVal;
        }
        public static Boolean Delete(Database database, string where)
        {
            Boolean returnVal = true;
            // This form supplies the WHERE keyword itself, so where holds only the condition, such
            // as PartStateId = 5, unlike Update(database, where).
            string sqlCmd = String.Format("DELETE FROM PartState WHERE {0}", where);
            if (sqlCmd.Length > 0)
            {
                returnVal = (database.ExecuteDelete(sqlCmd) > 0);
            }
            return returnVal;
        }
        /// <summary>
        /// Passes the stored Database to the static Delete, and throws when none is stored.
        /// </summary>
        public Boolean Delete(string where)
        {
            Boolean returnVal = false;
            if (mySQLObject != null)
            {
                returnVal = Delete(mySQLObject, where);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return returnVal;
        }
        
    } // *** END OF TABLE CLASS *** 
}
