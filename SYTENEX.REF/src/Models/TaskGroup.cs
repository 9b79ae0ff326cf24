using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using CommonLibrary;
using CommonLibrary.Database;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Security.Cryptography;
using System.Linq;



namespace SYTENEX.REF.Models;


    public class TaskGroup

    {

        //Set to true if any fields that have updating ability are true
        private bool dirty = false;

        //Set to true to Delete this record in the database, where database acction is never taken unless explicit call to Delete is made.
        private bool markForDelete = false;

        //Get the current dirty value of the record
        private bool Dirty { get { return dirty; } }

        //Mark the record for deletion, default to false
        private bool MarkForDelete { get { return markForDelete; } set { markForDelete = value; } }



        //The main database object, set using the second constructor
        CommonLibrary.Database.Database mySQLObject;

        /// <summary>
        /// Table ID
        /// </summary>
        [Required]
        public int TaskGroupId
        {
            set
            {
                _TaskGroupId = value;
                dirty = true;
                TaskGroupIdDirty = true;
            }
            get
            {
                return _TaskGroupId;
            }
        }
        private bool TaskGroupIdDirty = false;



        /// <summary>
        /// Description/Short Name for Task Group
        /// </summary>
        [Required]

        [StringLength(50)]
        public string TaskGroupName
        {
            set
            {

                _TaskGroupName = value;
                _TaskGroupName = StringExtention.Left(_TaskGroupName,50 );
                dirty = true;
                TaskGroupNameDirty = true;
            }
            get
            {
                return _TaskGroupName;
            }
        }
        private bool TaskGroupNameDirty = false;

    public static readonly int TaskGroupNameMaxLength = 50;



        /// <summary>
        /// FK to Task Roots.TaskRootTypeId
        /// </summary>
        public int? RootTypeId
        {
            set
            {
                _RootTypeId = value;
                dirty = true;
                RootTypeIdDirty = true;
            }
            get
            {
                return _RootTypeId;
            }
        }
        private bool RootTypeIdDirty = false;



        public bool IsActive
        {
            set
            {
                _IsActive = value;
                dirty = true;
                IsActiveDirty = true;
            }
            get
            {
                return _IsActive;
            }
        }
        private bool IsActiveDirty = false;




        //Reset all fields of the record to their native state, so that if no updates have been made no action will take place 
        public void ResetRecord()
        {
            _TaskGroupId = _TaskGroupId_ORIG;
            TaskGroupIdDirty = false;

            _TaskGroupName = _TaskGroupName_ORIG;
            TaskGroupNameDirty = false;

            _RootTypeId = _RootTypeId_ORIG;
            RootTypeIdDirty = false;

            _IsActive = _IsActive_ORIG;
            IsActiveDirty = false;

            dirty = false;
            markForDelete = false;

        }

        /// <summary>
        /// Array of column names
        /// </summary>
        private string[] ColumnNames = { "TaskGroupId", "TaskGroupName", "RootTypeId", "IsActive" };



        /// <summary>
        /// Attempts to try to resolve the correct column name (with or without prefixed aliases) resulting from dynamic or base queries on the database.
        /// </summary>
        /// <param name="sourceRow">Data row that should contain all of the information needed</param>
        /// <param name="aliases">Aliases that are prefixed to the column/field name</param>
        /// <returns>A dictionary containing the column names that were resolved</returns>
        public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
        {
            string checkResult = "";
            Dictionary<string, string> resolveResult = new Dictionary<string, string>();
            if (sourceRow.Table.Columns.Count > ColumnNames.Length)
            {
                int indexSource = 0, maxSource = sourceRow.Table.Columns.Count;
                int indexTarget = 0, maxTarget = ColumnNames.Length;
                while (indexSource < maxSource && indexTarget < maxTarget)
                {
                    checkResult = GetAlias(aliases, ColumnNames[indexTarget]);

                    if (sourceRow.Table.Columns[indexSource].ColumnName.StartsWith(checkResult))
                    {
                        resolveResult.Add(ColumnNames[indexTarget], sourceRow.Table.Columns[indexSource].ColumnName);
                        indexSource++;
                        indexTarget++;
                    }
                    else
                    {
                        if (indexTarget == 0) indexSource++;
                        indexTarget = 0;
                        resolveResult.Clear();
                    }
                }

                if (indexTarget != ColumnNames.Length)
                    resolveResult.Clear();
            }
            if (resolveResult.Count == 0)
            {
                foreach (string name in ColumnNames)
                {
                    resolveResult.Add(name, GetAlias(aliases, name));
                }
            }
            return resolveResult;
        }




        /// <summary>
        /// Attempts to get alias that matches the column name in parameters passed.
        /// </summary>
        /// <param name="aliases">Aliases to attempt to resolve from</param>
        /// <param name="columnName">The short name of the column to attempt lookup for</param>
        /// <returns>The alias found for the column, or the column name itself</returns>
        public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
        {
            if (aliases != null)
            {
                Tuple<string, string> result = Array.Find(aliases, x => x.Item1 == columnName);
                columnName = result != null ? result.Item2 : columnName;
            }

            return columnName;
        }

        
        //Private data storage for all columns and their original values if loaded from the database
        //Private fields

        /// <summary>
        /// Backing store for TaskGroupId
        /// </summary>
        private int _TaskGroupId = Constants.UNDEFINEDINT;
        private int _TaskGroupId_ORIG = Constants.UNDEFINEDINT;

        /// <summary>
        /// Backing store for TaskGroupName
        /// </summary>
        private string _TaskGroupName = Constants.UNDEFINEDSTRING;
        private string _TaskGroupName_ORIG = Constants.UNDEFINEDSTRING;

        /// <summary>
        /// Backing store for RootTypeId
        /// </summary>
        private int? _RootTypeId;
        private int? _RootTypeId_ORIG;

        /// <summary>
        /// Backing store for IsActive
        /// </summary>
        private bool _IsActive;
        private bool _IsActive_ORIG;



        //Default Class Constructor that does nothing
        public TaskGroup()
        {
        }


        //Main Class Constructor that specifies which Database to use
        public TaskGroup(CommonLibrary.Database.Database database)
        {
            mySQLObject = database;
        }


        //
        // Copy constructor that can copy objects of the table it represents.
        //
        public TaskGroup(TaskGroup source)
        {
            _TaskGroupId = source.TaskGroupId;
            _TaskGroupId_ORIG = _TaskGroupId;

            _TaskGroupName = source.TaskGroupName;
            _TaskGroupName_ORIG = _TaskGroupName;

            _RootTypeId = source.RootTypeId;
            _RootTypeId_ORIG = _RootTypeId;

            _IsActive = source.IsActive;
            _IsActive_ORIG = _IsActive;

            mySQLObject = source.mySQLObject;
        }


        //Class Constructor that can specify a SQLObject from an existing SELECT statement or database stored procedure.
        public TaskGroup(System.Data.DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string columnName = "";
            Dictionary<string, string> ResolveResult = ResolveColumns(sourceRow, aliases);

            if (ResolveResult != null)
            {

                //TaskGroupId
                ResolveResult.TryGetValue("TaskGroupId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                    _TaskGroupId = (int)sourceRow.Field<int>(columnName);

                _TaskGroupId_ORIG = _TaskGroupId;

                //TaskGroupName
                ResolveResult.TryGetValue("TaskGroupName", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                    _TaskGroupName = (string)sourceRow.Field<string>(columnName);

                _TaskGroupName_ORIG = _TaskGroupName;

                //RootTypeId
                ResolveResult.TryGetValue("RootTypeId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                    _RootTypeId = (int?)sourceRow.Field<int?>(columnName);

                _RootTypeId_ORIG = _RootTypeId;

                //IsActive
                ResolveResult.TryGetValue("IsActive", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                    _IsActive = (bool)sourceRow.Field<bool>(columnName);

                _IsActive_ORIG = _IsActive;

            }

        }

        //Class Constructor that specifies the Database and assigns the source row members (from an existing SELECT
        //statement or database stored procedure) to the same Attributes in this class object.
        public TaskGroup(CommonLibrary.Database.Database database, System.Data.DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string columnName = "";
            Dictionary<string, string> ResolveResult = ResolveColumns(sourceRow, aliases);

            if (ResolveResult != null)
            {
                mySQLObject = database;

                //TaskGroupId
                ResolveResult.TryGetValue("TaskGroupId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                    _TaskGroupId = (int)sourceRow.Field<int>(columnName);

                _TaskGroupId_ORIG = _TaskGroupId;

                //TaskGroupName
                ResolveResult.TryGetValue("TaskGroupName", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                    _TaskGroupName = (string)sourceRow.Field<string>(columnName);

                _TaskGroupName_ORIG = _TaskGroupName;

                //RootTypeId
                ResolveResult.TryGetValue("RootTypeId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                    _RootTypeId = (int?)sourceRow.Field<int?>(columnName);

                _RootTypeId_ORIG = _RootTypeId;

                //IsActive
                ResolveResult.TryGetValue("IsActive", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                    _IsActive = (bool)sourceRow.Field<bool>(columnName);

                _IsActive_ORIG = _IsActive;

            }

        }


        //Static function to a create a SQLObject by executing a SELECT statement based on the proper database and 
        //requested Primary Key.  The corresponding SQLObject representing the Primary Key is
        //returned if it exists or NULL if it does not.
        public static TaskGroup SelectOne(
        CommonLibrary.Database.Database database,
            int TaskGroupId)
        {
            TaskGroup result = null;

            //Create a Select string and execute it
            string selectString = "SELECT * FROM TaskGroup WHERE ";

            selectString += string.Format("TaskGroupId = {0}", TaskGroupId);


            System.Data.DataTable dataTable = database.ExecuteSelect(selectString);

            //Take the first returned row, any following rows are ignored
            if (dataTable.Rows.Count > 0)
            {

                result = new TaskGroup(dataTable.Rows[0]);
                result.mySQLObject = database;
            }
            //If Count is 0, record was not found so the result is null
            return result;
        }





        /// <summary>
        /// Returns a SQLObject by executing a SELECT statement based on the proper database.  The corresponding 
        /// SQLObject representing the row with the highest Primary Key is returned if it exists or NULL if it
        /// does not.
        /// </summary>
        /// <param name="database">Database object to perform the query on</param>
        /// <returns>TaskGroup</returns>
        public static TaskGroup SelectMax(
        CommonLibrary.Database.Database database)
        {
            TaskGroup result = null;

            //Create a Select string and execute it
            string selectString = "SELECT * FROM TaskGroup WHERE TaskGroupId = " + 
            "(SELECT MAX(TaskGroupId) FROM TaskGroup) ";

            System.Data.DataTable dataTable = database.ExecuteSelect(selectString);

            //Take the first returned row, any following rows are ignored
            if (dataTable.Rows.Count > 0)
            {

                result = new TaskGroup(dataTable.Rows[0]);
                result.mySQLObject = database;
            }
            //If Count is 0, record was not found so the result is null
            return result;
        }






        //Static function to a create a SQLObject List Class by executing a SELECT statement based on the proper database
        //and optional where/order by clause. The corresponding SQLObject representing the returned subset is
        //returned or an empty list is returned if not rows were returned.
        public static System.Collections.Generic.List<TaskGroup> SelectMany(
            CommonLibrary.Database.Database database,
            string where = "",
            string orderBy = "",
            int rowCount = 0)
        {

            System.Collections.Generic.List<TaskGroup> result = new System.Collections.Generic.List<TaskGroup>();

            //Create a Select string and execute it
            string selectString = "";
            if (rowCount > 0)
            {
                if (where.Length > 0)
                    selectString = string.Format("SELECT TOP {0} * FROM TaskGroup WHERE {1}", rowCount, where);
                else
                    selectString = string.Format("SELECT TOP {0} * FROM TaskGroup", rowCount);
            }
            else
            {

                if (where.Length > 0)
                    selectString = string.Format("SELECT * FROM TaskGroup WHERE {0}", where);
                else
                    selectString = string.Format("SELECT * FROM TaskGroup");
            }


            if (orderBy.Length > 0)
            {
                selectString += string.Format(" ORDER BY {0}", orderBy);
            }


            System.Data.DataTable dataTable = database.ExecuteSelect(selectString);

            //Fill the list with object values from each returned row (could be 0)
            foreach (System.Data.DataRow dataTableRow in dataTable.Rows)
            {
                TaskGroup tableRow = new TaskGroup(dataTableRow);
                tableRow.mySQLObject = database;
                result.Add(tableRow);
            }
            return result;
        }


        //Static function to a create a SQLObject Dictionary Class by executing a SELECT statement based on the proper
        //database and optional where/order by clause. The corresponding SQLObject representing the returned subset is
        //returned or an empty list is returned if not rows were returned.  TaskGroupId is used as the key
        //and the Dictionary will have an numeric 32 indexer.
        public static System.Collections.Generic.Dictionary<int, TaskGroup> SelectManyDictionary(
            CommonLibrary.Database.Database database,
            string where = "",
            string orderBy = "",
            int rowCount = 0)
        {

            System.Collections.Generic.List<TaskGroup> tableRowList = TaskGroup.SelectMany(database, where, orderBy, rowCount);

            return tableRowList.ToDictionary(z => z.TaskGroupId, z => z);
        }



        //Function to create a valid INSERT INTO string for the proper database containing values that have been
        //set on the record.
        public string CreateInsert()
        {
            string insertString = "INSERT INTO TaskGroup";

            string myColumns = "(";
            string myValues = " VALUES (";
            string comma = "";



            if (TaskGroupIdDirty)
            {
                myColumns += string.Format("{0}TaskGroupId",comma);
                myValues += string.Format("{0}{1}",comma, _TaskGroupId);
                comma = ",";
            }
            if (TaskGroupNameDirty)
            {
                myColumns += string.Format("{0}TaskGroupName",comma);
                string SQLValue = TaskGroupName;
                SQLValue = SQLValue?.Replace("'", "''");
                myValues += SQLValue == null ? string.Format("{0}null",comma) : string.Format("{0}'{1}'",comma, SQLValue);
                comma = ",";
            }
            if (RootTypeIdDirty)
            {
                myColumns += string.Format("{0}RootTypeId",comma);
                if ( _RootTypeId == null)
                {
                    myValues += string.Format("{0}null",comma);
                }
                else
                {
                    myValues += string.Format("{0}{1}",comma, _RootTypeId);
                }
                comma = ",";
            }
            if (IsActiveDirty)
            {
                myColumns += string.Format("{0}IsActive",comma);
                myValues += string.Format("{0}{1}",comma, ((_IsActive == true) ? "1" : "0"));
                comma = ",";
            }
            if (comma.Length == 0)
                return "";
            insertString += myColumns + ")";
            insertString += myValues + ")";

            return insertString;
        }

        //Run an INSERT INTO Execution using the supplied Database and return the number of rows
        //effected.
        public CommonLibrary.Database.InsertResults Insert(
        CommonLibrary.Database.Database database
            )
        {
            CommonLibrary.Database.InsertResults result = null;
            string insertString = CreateInsert();
            if (insertString.Length > 0)
            {
                result = database.ExecuteInsert(insertString);
                if ( result != null)
                {
                    if (result.RowCount > 0)
                    {
                        dirty = false;

                        TaskGroupIdDirty = false;
                        TaskGroupNameDirty = false;
                        RootTypeIdDirty = false;
                        IsActiveDirty = false;
                        _TaskGroupId_ORIG = _TaskGroupId;
                        _TaskGroupName_ORIG = _TaskGroupName;
                        _RootTypeId_ORIG = _RootTypeId;
                        _IsActive_ORIG = _IsActive;
                    }
                }
            }
            return result;
        }


        /// <summary>
        /// Method to insert a new record using the parent SQLObject as the Database source
        /// </summary>
        /// <returns>CommonLibrary.Database.InsertResults</returns>
        public CommonLibrary.Database.InsertResults Insert()
        {
            CommonLibrary.Database.InsertResults result = null;

            if (mySQLObject != null)
                result = Insert(mySQLObject);
            else
                throw new Exception("SQLObject is null");

            return result;
        }

        //Function to create a valid SQL string for the proper database containing values that are different then
        //default values.  If there are no values that are different then the default, the return string is empty.
        public string CreateUpdate()
        {
            string updateString = "";
            if (dirty == true)
            {

                dirty = false;
                string comma = "";
                string miniString = "";

                updateString = "UPDATE TaskGroup SET ";
                //Columns List

                if ((TaskGroupIdDirty) == true)
                {
                    dirty = true;
                    miniString = string.Format("{0}TaskGroupId = {1}", comma, _TaskGroupId);
                    comma = ",";
                    updateString += miniString;
                }
                if ((TaskGroupNameDirty) == true)
                {
                    dirty = true;
                    if (_TaskGroupName == Constants.UNDEFINEDSTRING)
                    {
                        miniString = string.Format("{0}TaskGroupName = NULL", comma, _TaskGroupName);
                    }
                    else
                    {
                        string SQLValue = TaskGroupName;
                        SQLValue = SQLValue?.Replace("'", "''");
                        miniString = SQLValue == null ? string.Format("{0}TaskGroupName = NULL", comma) : string.Format("{0}TaskGroupName = '{1}'", comma, SQLValue);
                    }
                    comma = ",";
                    updateString += miniString;
                }
                if ((RootTypeIdDirty) == true)
                {
                    dirty = true;
                    if (_RootTypeId == null)
                    {
                        miniString = string.Format("{0}RootTypeId = NULL", comma, _RootTypeId);
                    }
                    else
                    {
                        miniString = string.Format("{0}RootTypeId = {1}", comma, _RootTypeId);
                    }
                    comma = ",";
                    updateString += miniString;
                }
                if ((IsActiveDirty) == true)
                {
                    dirty = true;
                    miniString = string.Format("{0}IsActive = {1}", comma, ((_IsActive == true) ? "1" : "0"));
                    comma = ",";
                    updateString += miniString;
                }

                //End of List
                updateString += " WHERE ";

                miniString = string.Format("TaskGroupId = {0}", (_TaskGroupId_ORIG != Constants.UNDEFINEDINT) ? _TaskGroupId_ORIG : _TaskGroupId);

                updateString += miniString;
            }

            if (dirty == false)
            {
                updateString = "";
            }
            return updateString;
        }

        // Run an UPDATE Execution updating all the changed columns for the Table based on the Primary
        // Key(s) back to the datbase when finished.  Return TRUE if successful or FALSE if rows effected is 0.
        public bool Update(CommonLibrary.Database.Database database)
        {
            bool result = true;
            string updateString = CreateUpdate();
            if (updateString.Length > 0)
            {
                result = database.ExecuteUpdate(updateString) > 0;
                if (result == true)
                {
                    dirty = false;
                    _TaskGroupId_ORIG = _TaskGroupId;

                    TaskGroupIdDirty = false;
                    TaskGroupNameDirty = false;
                    RootTypeIdDirty = false;
                    IsActiveDirty = false;
                    _TaskGroupName_ORIG = _TaskGroupName;
                    _RootTypeId_ORIG = _RootTypeId;
                    _IsActive_ORIG = _IsActive;
                }
            }
            return result;
        }




        /// <summary>
        /// Method to Update a record using the parent SQLObject as Database source
        /// </summary>
        /// <returns>bool</returns>
        public bool Update()
        {
            bool result = false;

            if (mySQLObject != null)
                result = Update(mySQLObject);
            else
                throw new Exception("SQLObject is null");

            return result;
        }




        //Function to create a valid UPDATE WHERE string for the proper database that updates all changed columns of the current 
        //TaskGroup based on a user defined WHERE Clause.
        public bool Update(
            CommonLibrary.Database.Database database,
            string where)
        {
            bool result = true;
            string comma = "";
            string miniString = "";
            string updateString = "UPDATE TaskGroup SET ";
            //Columns List


            if (_TaskGroupId != _TaskGroupId_ORIG)
            {
                miniString = string.Format("{0}TaskGroupId = {1}", comma, _TaskGroupId);
                comma = ",";
                updateString += miniString;
            }
            if (_TaskGroupName != _TaskGroupName_ORIG)
            {
                string SQLValue = TaskGroupName;
                SQLValue = SQLValue?.Replace("'", "''");
                miniString = SQLValue == null ? string.Format("{0}TaskGroupName = NULL", comma) : string.Format("{0}TaskGroupName = '{1}'", comma, SQLValue);
                comma = ",";
                updateString += miniString;
            }
            if (_RootTypeId != _RootTypeId_ORIG)
            {
                if (_RootTypeId == null)
                    miniString = string.Format("{0}RootTypeId = NULL", comma);
                else
                    miniString = string.Format("{0}RootTypeId = {1}", comma, _RootTypeId);
                comma = ",";
                updateString += miniString;
            }
            if (_IsActive != _IsActive_ORIG)
            {
                miniString = string.Format("{0}IsActive = {1}", comma, ((_IsActive == true) ? "1" : "0"));
                comma = ",";
                updateString += miniString;
            }

            //End of List
            updateString += " " + where;
            if (comma.Length > 0)
            {
                result = database.ExecuteUpdate(updateString) > 0;
            }
            return result;
        }

        /// <summary>
        /// Method to attempt an Insert on the record using the Database passed as the Source, or an Update on the table Primary Key if the record already exists in the database
        /// </summary>
        /// <param name="database">Database object to perform the InsertOrUpdate statement on</param>
        /// <returns>CommonInsertResults</returns>
        public CommonLibrary.Database.InsertResults InsertOrUpdate(CommonLibrary.Database.Database database)

        {
            CommonLibrary.Database.InsertResults result = null;
            bool decision = true;

            //First try to see if this record already exists
            string selectString = string.Format("SELECT COUNT(*) FROM TaskGroup ");
            selectString += " WHERE ";
            selectString += string.Format(string.Format("TaskGroupId = {0} ", TaskGroupId));

            System.Data.DataTable dataTable = database.ExecuteSelect(selectString);
            if (dataTable.Rows.Count > 0)
            {
                decision = (Convert.ToInt32(dataTable.Rows[0][0]) == 0);
            }
            //If decision is true , this is an Insert
            if (decision == true)

            {
                result = Insert(database);
                if (result != null && result.IdentityValid())
                {
                    _TaskGroupId = result.Identity32.Value;
                    _TaskGroupId_ORIG = _TaskGroupId;
                }
                if (result != null && result.RowCount > 0)
                    dirty = false;
            }
            else
            {
                if (Update(database) == true)
                {
                    result = new CommonLibrary.Database.InsertResults(1, null, false);
                    dirty = false;
                }

                else
                    result = new CommonLibrary.Database.InsertResults(0, null, false);
            }

            return result;
        }


        /// <summary>
        /// Method to attempt an Insert or Update using the parent SQLObject as source
        /// </summary>
        /// <returns>CommonInsertResults</returns>
        public CommonLibrary.Database.InsertResults InsertOrUpdate()
        {
            CommonLibrary.Database.InsertResults result = null;

            if (mySQLObject != null)
                result = InsertOrUpdate(mySQLObject);
            else
                throw new Exception("SQLObject is null");

            return result;
        }




        //Function to create a valid DELETE string for the proper database containing values based on the Primary key of
        //the table.
        public string CreateDelete()
        {
            string deleteString = "DELETE FROM TaskGroup ";

            string miniString = "";

            deleteString += " WHERE ";

            miniString = string.Format("TaskGroupId = {0}", (_TaskGroupId_ORIG != Constants.UNDEFINEDINT) ? _TaskGroupId_ORIG : _TaskGroupId);

            deleteString += miniString;

            return deleteString;
        }

        //Run an DELETE Execution based on the Primary Key(s) of the table.  Return TRUE if successful or FALSE if rows
        //effected is 0
        public bool Delete(CommonLibrary.Database.Database database)
        {
            bool result = true;
            string deleteString = CreateDelete();
            if (deleteString.Length > 0)
            {
                result = database.ExecuteDelete(deleteString) > 0;
            }
            return result;
        }


        /// <summary>
        /// Method to delete a record using the parent SQLObject as database source
        /// </summary>
        /// <returns>bool</returns>
        public bool Delete()
        {
            bool result = false;

            if (mySQLObject != null)
                result = Delete(mySQLObject);
            else
                throw new Exception("SQLObject is null");

            return result;
        }




        //Function to create a valid DELETE WHERE string for the proper database based on conditions passed to it.
        public static bool Delete(
            CommonLibrary.Database.Database database,
            string where)
        {
            bool result = true;
            string deleteString = string.Format("DELETE FROM TaskGroup WHERE {0}", where);
            if (deleteString.Length > 0)
            {
                result = database.ExecuteDelete(deleteString) > 0;
            }
            return result;
        }



        /// <summary>
        /// Method to delete a record using the parent SQLObject as source
        /// </summary>
        /// <param name="where">Where statement in SQL Format</param>
        /// <returns>bool</returns>
        public bool Delete(string where)
        {
            bool result = false;

            if (mySQLObject != null)
                result = Delete(mySQLObject, where);
            else
                throw new Exception("SQLObject is null");


            return result;
        }


    }
