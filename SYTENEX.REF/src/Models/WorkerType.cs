using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CommonLibrary;
using CommonLibrary.Database;
using static CommonLibrary.Database.Database;
using System.Security;
using Serilog;
namespace SYTENEX.REF.Models
{
    /// <summary>
    /// Define a Class object to hold the properties of a WorkerType
    /// </summary>
    public class WorkerType
    {
        #region Pubic Properties      
        /// <summary>
        /// Public property for the WorkerTypeId
        /// </summary>
        public int WorkerTypeId
        {
            get { return _WorkerTypeId; }
            set
            {
                _WorkerTypeId = value;
                dirty = true;
                WorkerTypeIdDirty = true;
            }
        }

        /// <summary>
        /// Public property for the WorkerTypeName
        /// </summary>
        public string WorkerTypeName
        {
            get { return _WorkerTypeName; }
            set
            {
                _WorkerTypeName = value.Left(WorkerTypeNameMaxLength);
                dirty = true;
                WorkerTypeNameDirty = true;
            }
        }


        /// <summary>
        /// Indicates if this class instance has unsaved changes that need to be saved to the database.
        /// </summary>
        private bool Dirty
        {
            get { return dirty; }
        }

        /// <summary>
        /// Indicates if this class instance has been marked for deletion from the database
        /// </summary>
        private bool MarkForDelete
        {
            get { return markForDelete; }
            set { markForDelete = value; }
        }

        #endregion Properties

        #region Public Functions

        /// <summary>
        /// Reset all properties to the original values retrieved from the database
        /// This will discard local changes
        /// Also resets the Dirty flag
        /// </summary>
        public void ResetRecord()
        {
            _WorkerTypeId = _WorkerTypeId_ORIG;
            WorkerTypeIdDirty = false;
            _WorkerTypeName = _WorkerTypeName_ORIG;
            WorkerTypeNameDirty = false;
            dirty = false;
            markForDelete = false;
        }

        /// <summary>
        /// Resolves any alias column names
        /// </summary>
        /// <param name="sourceRow"></param>
        /// <param name="aliases"></param>
        /// <returns></returns>
        public Dictionary<string, string> ResolveColumns(DataRow sourceRow, System.Tuple<string, string>[] aliases)
        {
            string columnName = "";
            Dictionary<string, string> columns = new Dictionary<string, string>();
            if (sourceRow.Table.Columns.Count > ColumnNames.Length)
            {
                int sourceCount = sourceRow.Table.Columns.Count;
                int sourceIndex = 0;
                int aliasCount = ColumnNames.Length;
                int aliasIndex = 0;
                while (sourceIndex < sourceCount && aliasIndex < aliasCount)
                {
                    columnName = GetAlias(aliases, ColumnNames[aliasIndex]);
                    if (sourceRow.Table.Columns[sourceIndex].ColumnName.StartsWith(columnName))
                    {
                        columns.Add(ColumnNames[aliasIndex], sourceRow.Table.Columns[sourceIndex].ColumnName);
                        sourceIndex++;
                        aliasIndex++;
                    }
                    else
                    {
                        if (aliasIndex == 0) sourceIndex++;
                        aliasIndex = 0;
                        columns.Clear();
                    }
                }

                if (aliasIndex != ColumnNames.Length)
                {
                    columns.Clear();
                }
            }

            if(columns.Count == 0)
            {
                foreach (string columnNameLocal in ColumnNames) 
                {
                    columns.Add(columnNameLocal, GetAlias(aliases, columnNameLocal));
                }
            }

            return columns;
        }

        public static string GetAlias(System.Tuple<string, string>[]? aliases, string columnName)
        {
            if(aliases != null)
            {
                var matchedTuple = Array.Find(aliases, x => x.Item1 == columnName);
                columnName = matchedTuple != null ? matchedTuple.Item2 : columnName;
            }
            return columnName;
        }

        #endregion Functions

        #region Functions
        private bool dirty = false;
        private bool markForDelete = false;
        private Database? mySQLObject;

        /// <summary>
        /// Define an array containing the column names
        /// </summary>
        string[] ColumnNames = new string[] 
        { "WorkerTypeId", "WorkerTypeName" };

        int _WorkerTypeId = Constants.UNDEFINEDINT;
        int _WorkerTypeId_ORIG = Constants.UNDEFINEDINT;
        bool WorkerTypeIdDirty;
        string _WorkerTypeName = Constants.UNDEFINEDSTRING;
        string _WorkerTypeName_ORIG = Constants.UNDEFINEDSTRING;
        bool WorkerTypeNameDirty;
        public static readonly int WorkerTypeNameMaxLength = 50;

        /// <summary>
        ///  Default Constructor
        /// </summary>
        public WorkerType()
        {
        }

        /// <summary>
        /// Define a constructor that will accept the MySQLObject
        /// </summary>
        /// <param name="database"></param>
        public WorkerType(Database database)
        {
            this.mySQLObject = database;
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="source"></param>
        public WorkerType(WorkerType source)
        {
            _WorkerTypeId = source.WorkerTypeId;
            _WorkerTypeId_ORIG = _WorkerTypeId;
            _WorkerTypeName = source.WorkerTypeName;
            _WorkerTypeName_ORIG = _WorkerTypeName;
            this.mySQLObject = source.mySQLObject;
        }

        /// <summary>
        /// Define a constructor that will accept a DataRow of the table's columns
        /// </summary>
        /// <param name="sourceRow"></param>
        public WorkerType(DataRow sourceRow, params System.Tuple<string, string>[] aliases)
        {
            string columnName = "";
            Dictionary<string, string> columns = ResolveColumns(sourceRow, aliases);
            if(columns != null)
            {
                columns.TryGetValue("WorkerTypeId", out columnName);
                if(sourceRow.Table.Columns[columnName] != null)
                {
                    this._WorkerTypeId = sourceRow.Field<int>(columnName);
                }
                _WorkerTypeId_ORIG = _WorkerTypeId;
                columns.TryGetValue("WorkerTypeName", out columnName);
                if(sourceRow.Table.Columns[columnName] != null)
                {
                    this._WorkerTypeName = sourceRow.Field<string>(columnName);
                }
                _WorkerTypeName_ORIG = _WorkerTypeName;
            }

        }

        /// <summary>
        /// Define a constructor that accepts the MySQLObject and a DataRow of the table's columns
        /// </summary>
        /// <param name="database"></param>
        /// <param name="sourceRow"></param>
        public WorkerType(Database database, DataRow sourceRow, params System.Tuple<string, string>[] aliases)
        {
            string columnName = "";
            Dictionary<string, string> columns = ResolveColumns(sourceRow, aliases);
            if (columns != null)
            {
                this.mySQLObject = database;
                columns.TryGetValue("WorkerTypeId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._WorkerTypeId = sourceRow.Field<int>(columnName);
                }
                _WorkerTypeId_ORIG = _WorkerTypeId;
                columns.TryGetValue("WorkerTypeName", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._WorkerTypeName = sourceRow.Field<string>(columnName);
                }
                _WorkerTypeName_ORIG = _WorkerTypeName;
            }
        }


    /// <summary>
    /// Retrieve a WorkerType based on it's primary key
    /// </summary>
    /// <param name="WorkerTypeId">Primary Key (WorkerTypeId)</param>
    public static WorkerType? SelectOne(Database database, int WorkerTypeId)
    {
            WorkerType? selected = null;
            string selectQuery = "SELECT * FROM WorkerType WHERE ";
            selectQuery += string.Format("WorkerTypeId = {0}", WorkerTypeId);
            DataTable selectedRows = database.ExecuteSelect(selectQuery);
            if (selectedRows.Rows.Count > 0) 
            { 
                selected = new WorkerType(selectedRows.Rows[0]);
                selected.mySQLObject = database;
            }
            return selected;
        }

        /// <summary>
        /// Retrieve the largest WorkerType based on it's primary key
        /// </summary>
        public static WorkerType? SelectMax(Database database)
        {
            WorkerType? selected = null;
            string selectQuery = "SELECT * FROM WorkerType WHERE WorkerTypeId = (SELECT MAX(WorkerTypeId) FROM WorkerType) ";
            DataTable selectedRows = database.ExecuteSelect(selectQuery);
            if (selectedRows.Rows.Count > 0)
            {
                selected = new WorkerType(selectedRows.Rows[0]);
                selected.mySQLObject = database;
            }
            return selected;
        }

        /// <summary>
        /// Retrieve a list of WorkerType records  
        /// </summary>
        /// <param name="where">Ad hoc where string</param>
        /// <param name="orderBy">Ad hoc ORDER BY string</param>
        /// <param name="rowCount">Number of rows to return</param>
        public static List<WorkerType> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            List<WorkerType> selected = new List<WorkerType>();
            string selectQuery = "";

            if (rowCount > 0)
            {
                if (where.Length > 0) { selectQuery = string.Format("SELECT TOP {0} * FROM WorkerType WHERE {1}", rowCount, where); }
                else { selectQuery = string.Format("SELECT TOP {0} * FROM WorkerType", rowCount); }
            }
            else
            {
                if (where.Length > 0) { selectQuery = string.Format("SELECT * FROM WorkerType WHERE {0}", where); }
                else { selectQuery = string.Format("SELECT * FROM WorkerType"); }
            }

            if (orderBy.Length > 0)
            {
                selectQuery += string.Format(" ORDER BY {0}", orderBy);
            }

            DataTable selectedRows = database.ExecuteSelect(selectQuery);
            foreach(DataRow selectedRow in selectedRows.Rows)
            {
                WorkerType selectedObject = new WorkerType(selectedRow);
                selectedObject.mySQLObject = database;
                selected.Add(selectedObject);
            }

            return selected;
        }

        /// <summary>Retrieve a Dictionary of WorkerType objects with WorkerTypeId as a key</summary>
        /// <param name="where">Ad hoc where string</param>
        public static Dictionary<int, WorkerType> SelectManyDictionary(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            List<WorkerType> queryList = SelectMany(database, where, orderBy, rowCount);
            return queryList.ToDictionary(z => z.WorkerTypeId, z => z);
        }

        /// <summary>
        /// Build the INSERT statement for this WorkerType instance
        /// </summary>
        /// <returns>The INSERT statement</returns>
        public string CreateInsert()
        {
            string insert = "INSERT INTO WorkerType";
            string columns = "(";
            string parameters = " VALUES (";
            string seperator = "";

            if (WorkerTypeIdDirty)
            {
                columns += string.Format("{0}WorkerTypeId", seperator);
                parameters += string.Format("{0}{1}", seperator, _WorkerTypeId);
                seperator = ",";
            }

            if (WorkerTypeNameDirty)
            {
                columns += string.Format("{0}WorkerTypeName", seperator);
                string setWorkerTypeName = WorkerTypeName;
                setWorkerTypeName = setWorkerTypeName?.Replace("'", "''");
                parameters += setWorkerTypeName == null ? string.Format("{0}null", seperator) : string.Format("{0}'{1}'", seperator, setWorkerTypeName);
                seperator = ",";
            }

            insert += columns + ")";
            insert += parameters + ")";
            return seperator.Length > 0 ? insert : "";
        }

        /// <summary>
        /// Perform an INSERT on this WorkerType instance's database
        /// </summary>
        /// <param name="database">The database object which defines the connection</param>
        /// <returns>An CommonLibrary.InsertResults object with details about the insertion</returns>
        public InsertResults? Insert(Database database)
        {
            InsertResults? InsertResults = null;
            string insert = CreateInsert();
            if (insert.Length > 0)
            {
                InsertResults = database.ExecuteInsert(insert);
                if(InsertResults != null && InsertResults.RowCount > 0)
                {
                    dirty = false;
                    WorkerTypeIdDirty = false;
                    WorkerTypeNameDirty = false;
                    _WorkerTypeId_ORIG = _WorkerTypeId;
                    _WorkerTypeName_ORIG = _WorkerTypeName;
                }
            }
            return InsertResults;
        }

        /// <summary>
        /// Perform an INSERT on this WorkerType instance's database
        /// This Insert function will insert using the internal Connection object. If the internal connection object is null, an exception will be thrown
        /// </summary>
        /// <returns>An CommonLibrary.InsertResults object with details about the insertion</returns>
        public InsertResults? Insert()
        {
            InsertResults? InsertResults = null;
            if (mySQLObject != null)
            {
                InsertResults = Insert(mySQLObject);
            }
            else { throw new Exception("SQLObject is null"); }
            return InsertResults;
        }

        /// <summary>
        /// Build the UPDATE statement for this WorkerType instance
        /// </summary>
        /// <returns>The UPDATE statement, or an empty string when nothing has changed</returns>
        public string CreateUpdate()
        {
            string update = "";
            if (dirty)
            {
                dirty = false;
                string updates = "";
                string seperator = "";
                update = "UPDATE WorkerType SET ";

                if (WorkerTypeIdDirty)
                {
                    dirty = true;
                    updates = string.Format("{0}WorkerTypeId = {1}", seperator, _WorkerTypeId);
                    seperator = ",";
                    update += updates;
                }

                if (WorkerTypeNameDirty)
                {
                    dirty = true;
                    if (_WorkerTypeName == Constants.UNDEFINEDSTRING)
                        updates = string.Format("{0}WorkerTypeName = NULL", seperator, _WorkerTypeName);
                    else
                    {
                        string setWorkerTypeName = WorkerTypeName;
                        setWorkerTypeName = setWorkerTypeName?.Replace("'", "''");
                        updates = setWorkerTypeName == null ? string.Format("{0}WorkerTypeName = NULL", seperator) : string.Format("{0}WorkerTypeName = '{1}'", seperator, setWorkerTypeName);
                    }

                    seperator = ",";
                    update += updates;
                }


                update += " WHERE ";
                updates = string.Format("WorkerTypeId = {0}", _WorkerTypeId_ORIG != Constants.UNDEFINEDINT ? _WorkerTypeId_ORIG : _WorkerTypeId);
                update += updates;
            }

            if (!dirty)
            {
                update = "";
            }

            return update;
        }

        /// <summary>
        /// Perform an UPDATE on this WorkerType instance's database
        /// </summary>
        /// <param name="database">The database object which defines the connection</param>
        /// <returns>true if the update succeeded or nothing needed updating</returns>
        public bool Update(Database database)
        {
            bool success = true;
            string update = CreateUpdate();
            if (update.Length > 0)
            {
                if(database.ExecuteUpdate(update) <= 0)
                    success = false;
                else
                {
                    dirty = false;
                    WorkerTypeIdDirty = false;
                    WorkerTypeNameDirty = false;
                    _WorkerTypeId_ORIG = _WorkerTypeId;
                    _WorkerTypeName_ORIG = _WorkerTypeName;
                }
            }
            return success;
        }

        /// <summary>
        /// Perform an UPDATE on this WorkerType instance's database
        /// The connection object must already exist
        /// </summary>
        /// <returns>true if the update succeeded or nothing needed updating</returns>
        public bool Update()
        {
            bool success = false;
            if (mySQLObject != null)
            {
                success = Update(mySQLObject);
            }
            else { throw new Exception("SQLObject is null"); }
            return success;
        }

        /// <summary>
        /// Perform an UPDATE  on this WorkerType instance's database using a ad hoc WHERE clause
        /// </summary>
        /// <returns>true if any rows were affected</returns>
        public bool Update(Database database, string where)
        {
            bool success = true;
            string seperator = "";
            string updates = "";
            string update = "UPDATE WorkerType SET ";
            if(_WorkerTypeId != _WorkerTypeId_ORIG)
            {
                updates = string.Format("{0}WorkerTypeId = {1}", seperator, _WorkerTypeId);
                seperator = ",";
                update += updates;
            }
            if(_WorkerTypeName != _WorkerTypeName_ORIG)
            {
                string setWorkerTypeName = WorkerTypeName;
                setWorkerTypeName = setWorkerTypeName?.Replace("'", "''");
                updates = setWorkerTypeName == null ? string.Format("{0}WorkerTypeName = NULL", seperator) : string.Format("{0}WorkerTypeName = '{1}'", seperator, setWorkerTypeName);
                seperator = ",";
                update += updates;
            }
            update += (string.IsNullOrWhiteSpace(where) || where.TrimStart().StartsWith("WHERE", StringComparison.OrdinalIgnoreCase)) ? " " : " WHERE ";
            update += where;

            if (seperator.Length > 0)
                success = database.ExecuteUpdate(update) > 0;
            return success;
        }

        /// <summary>
        /// Perform an INSERT or UPDATE as needed based on this WorkerType instance's primary key(s)
        /// </summary>
        /// <returns>An CommonLibrary.InsertResults object with details about the operation</returns>
        public InsertResults? InsertOrUpdate(Database database)
        {
            InsertResults? InsertResults = null;
            bool doInsert = true;
            string selectQuery = string.Format("SELECT COUNT(*) FROM WorkerType ");
            selectQuery += " WHERE ";
            selectQuery += string.Format(string.Format("WorkerTypeId = {0} ", WorkerTypeId));

            DataTable selectedRows = database.ExecuteSelect(selectQuery);
            if(selectedRows.Rows.Count > 0)
            {
                doInsert = Convert.ToInt32(selectedRows.Rows[0][0]) == 0;
            }

            if (doInsert)
            {
                InsertResults = Insert(database);

                if(InsertResults != null && InsertResults.IdentityValid())
                {
                    _WorkerTypeId = InsertResults.Identity32.Value;
                    _WorkerTypeId_ORIG = _WorkerTypeId;
                }

                if(InsertResults != null && InsertResults.RowCount > 0)
                {
                    dirty = false;
                }
            }
            else
            {
                if (Update(database))
                {
                    InsertResults = new InsertResults(1, null, false);
                    dirty = false;
                }
                else
                {
                    InsertResults = new InsertResults(0,null, false);
                }
            }
            return InsertResults;
        }

        /// <summary>
        /// Perform an INSERT or UPDATE as needed based on this WorkerType instance's primary key(s)
        /// This function uses the internal Connection object. If the internal connection object is null, an exception will be thrown
        /// </summary>
        /// <returns>An CommonLibrary.InsertResults object with details about the operation</returns>
        public InsertResults? InsertOrUpdate()
        {
            InsertResults? InsertResults = null;
            if (mySQLObject != null)
            {
                InsertResults = InsertOrUpdate(mySQLObject);
            }
            else { throw new Exception("SQLObject is null"); }
            return InsertResults;
        }

        public string CreateDelete()
        {
            string delete = "DELETE FROM WorkerType ";
            string where = "";
            delete += " WHERE ";
            where = string.Format("WorkerTypeId = {0}", _WorkerTypeId_ORIG != Constants.UNDEFINEDINT ? _WorkerTypeId_ORIG : _WorkerTypeId);
            delete += where;

            return delete;
        }

        /// <summary>
        /// Perform a DELETE on this WorkerType instance's database
        /// </summary>
        /// <param name="database">The database object which defines the connection</param>
        /// <returns>true if any rows were deleted</returns>
        public bool Delete(Database database)
        {
            bool success = true;
            string delete = CreateDelete();
            if (delete.Length > 0)
            {
                success = database.ExecuteDelete(delete) > 0;
            }
            return success;
        }

        /// <summary>
        /// Perform a DELETE on this WorkerType instance's database
        /// The connection object must already exist
        /// </summary>
        /// <returns>true if any rows were deleted</returns>
        public bool Delete()
        {
            bool success = false;
            if (mySQLObject != null)
            {
                success = Delete(mySQLObject);
            }
            else { throw new Exception("SQLObject is null"); }
            return success;
        }

        /// <summary>
        /// Perform a DELETE on the WorkerType database using a ad hoc WHERE clause
        /// </summary>
        /// <param name="where">Ad hoc where string</param>
        public static bool Delete(Database database, string where)
        {
            bool success = true;
            string delete = string.Format("DELETE FROM WorkerType WHERE {0}", where);
            if (delete.Length > 0)
            {
                success = database.ExecuteDelete(delete) > 0;
            }
            return success;
        }

        /// <summary>
        /// Perform a DELETE on this WorkerType instance using a ad hoc WHERE clause
        /// This function uses the internal Connection object. If the internal connection object is null, an exception will be thrown
        /// </summary>
        /// <param name="where">Ad hoc where string</param>
        public bool Delete(string where)
        {
            bool success = false;
            if (mySQLObject != null)
            {
                success = Delete(mySQLObject, where);
            }
            else { throw new Exception("SQLObject is null"); }
            return success;
        }
        #endregion  Functions

    }//End of class WorkerType
}//End of namespace
