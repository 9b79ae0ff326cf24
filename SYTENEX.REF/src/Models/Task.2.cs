using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using CommonLibrary;
using CommonLibrary.Database;

namespace SYTENEX.REF.Models
{
    public class Task 
    {
        #region Members

        #region Column Names Array

        private string[] ColumnNames = { "TaskId","RootId","ComponentTypeId","PartId","TaskGroupInstanceId","PerformTime","Quantity","Comments","RemoveComments" };

        #endregion

        #region Keys


        #region Foreign Keys
        private int? _PartId;
        private int? _PartId_ORIG;
        private int? _TaskGroupInstanceId;
        private int? _TaskGroupInstanceId_ORIG;

        #endregion

        #endregion

        #region Record Status and Memory members

        private bool dirty = false;
        private bool markForDelete = false;

        /// <summary>
        /// Implementation of SQLObject for owner usage.
        /// </summary>
		private Database mySQLObject;
		
		/// <summary>
		/// Gets if the record is dirty.
		/// </summary>
		private bool Dirty
		{
			get { return dirty; }
		}

        /// <summary>
        /// Will determine if the record will be deleted when the ExecuteCRUD is called.
        /// </summary>
		private bool MarkForDelete
		{
			get { return markForDelete; }
			set { markForDelete = value; }
		}

        #endregion

        #endregion

        #region Properties

        #region TaskId
		private int _TaskId = Constants.UNDEFINEDINT;
		private int _TaskId_ORIG = Constants.UNDEFINEDINT;
		
		/// <summary>
		/// Gets or sets value for the TaskId column in the Task table.
        /// Data Type: INT
		/// </summary>
		public int TaskId
		{
			get { return _TaskId; }
			set
			{ 
				_TaskId = value;
				dirty = true;
				TaskIdDirty = true;
			}
		}

		
		private bool TaskIdDirty = false;
        #endregion

		#region RootId
		private int _RootId = Constants.UNDEFINEDINT;
		private int _RootId_ORIG = Constants.UNDEFINEDINT;
		
		/// <summary>
		/// Gets or sets value for the RootId column in the Task table.
        /// Data Type: INT
		/// </summary>
		public int RootId
		{
			get { return _RootId; }
			set
			{ 
				_RootId = value;
				dirty = true;
				RootIdDirty = true;
			}
		}

		
		private bool RootIdDirty = false;
        #endregion

		#region ComponentTypeId
		private int _ComponentTypeId = Constants.UNDEFINEDINT;
		private int _ComponentTypeId_ORIG = Constants.UNDEFINEDINT;
		
		/// <summary>
		/// Gets or sets value for the ComponentTypeId column in the Task table.
        /// Data Type: INT
		/// </summary>
		public int ComponentTypeId
		{
			get { return _ComponentTypeId; }
			set
			{ 
				_ComponentTypeId = value;
				dirty = true;
				ComponentTypeIdDirty = true;
			}
		}

		
		private bool ComponentTypeIdDirty = false;
        #endregion

        #region PartId
		
		/// <summary>
		/// Gets or sets value for the PartId column in the Task table.
        /// Data Type: INT
		/// </summary>
		public int? PartId
		{
			get { return _PartId; }
			set
			{ 
				_PartId = value;
				dirty = true;
				PartIdDirty = true;
			}
		}

		
		private bool PartIdDirty = false;
        #endregion

        #region TaskGroupInstanceId
		
		/// <summary>
		/// Gets or sets value for the TaskGroupInstanceId column in the Task table.
        /// Data Type: INT
		/// </summary>
		public int? TaskGroupInstanceId
		{
			get { return _TaskGroupInstanceId; }
			set
			{ 
				_TaskGroupInstanceId = value;
				dirty = true;
				TaskGroupInstanceIdDirty = true;
			}
		}

		
		private bool TaskGroupInstanceIdDirty = false;
        #endregion

        #region PerformTime
		private DateTime? _PerformTime = null;
		private DateTime? _PerformTime_ORIG = null;
		
		/// <summary>
		/// Gets or sets value for the PerformTime column in the Task table.
        /// Data Type: DATETIME
		/// </summary>
		public DateTime? PerformTime
		{
			get { return _PerformTime; }
			set
			{ 
				_PerformTime = value;
				dirty = true;
				PerformTimeDirty = true;
			}
		}

		
		private bool PerformTimeDirty = false;
        #endregion

        #region Quantity
		private double? _Quantity = null;
		private double? _Quantity_ORIG = null;
		
		/// <summary>
		/// Gets or sets value for the Quantity column in the Task table.
        /// Data Type: REAL
		/// </summary>
		public double? Quantity
		{
			get { return _Quantity; }
			set
			{ 
				_Quantity = value;
				dirty = true;
				QuantityDirty = true;
			}
		}

		
		private bool QuantityDirty = false;
        #endregion

        #region Comments
		private string _Comments = null;
		private string _Comments_ORIG = null;
		
		/// <summary>
		/// Gets or sets value for the Comments column in the Task table.
        /// Data Type: NVARCHAR
		/// </summary>
		public string Comments
		{
			get { return _Comments; }
			set
			{ 
                _Comments = value.Left(Task.CommentsMaxLength);
				dirty = true;
				CommentsDirty = true;
			}
		}

		
		private bool CommentsDirty = false;
        #endregion

        #region RemoveComments
		private string _RemoveComments = null;
		private string _RemoveComments_ORIG = null;
		
		/// <summary>
		/// Gets or sets value for the RemoveComments column in the Task table.
        /// Data Type: NVARCHAR
		/// </summary>
		public string RemoveComments
		{
			get { return _RemoveComments; }
			set
			{ 
                _RemoveComments = value.Left(Task.RemoveCommentsMaxLength);
				dirty = true;
				RemoveCommentsDirty = true;
			}
		}

		
		private bool RemoveCommentsDirty = false;
        #endregion


        #endregion

        #region Reset Record and Reset Calctype Members.

        /// <summary>
        /// Restores all field members to the values they were initialized to.
        /// </summary>
        public void ResetRecord()
		{
			_TaskId = _TaskId_ORIG;
			TaskIdDirty = false;
			_RootId = _RootId_ORIG;
			RootIdDirty = false;
			_ComponentTypeId = _ComponentTypeId_ORIG;
			ComponentTypeIdDirty = false;
			_PartId = _PartId_ORIG;
			PartIdDirty = false;
			_TaskGroupInstanceId = _TaskGroupInstanceId_ORIG;
			TaskGroupInstanceIdDirty = false;
			_PerformTime = _PerformTime_ORIG;
			PerformTimeDirty = false;
			_Quantity = _Quantity_ORIG;
			QuantityDirty = false;
			_Comments = _Comments_ORIG;
			CommentsDirty = false;
			_RemoveComments = _RemoveComments_ORIG;
			RemoveCommentsDirty = false;
		


			dirty = false;
			markForDelete = false;
		}
		
		#endregion

		#region LoadAliases

		/// <summary>
		/// Resolve the aliases to a valid ColumnName array
		/// </summary>
		/// <param name="sourceRow"></param>
		/// <param name="aliases"></param>
		/// <returns></returns>
		public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
		{
			var strValue = "";
			var CN = new Dictionary<string, string>();

			//Figure out the storedProc columns collection length
			if (sourceRow.Table.Columns.Count > ColumnNames.Length)
			{
				//if the numbers dont match, search for the list
				int sc = 0, sp = sourceRow.Table.Columns.Count;
				int tc = 0, tp = ColumnNames.Length;

				while (sc < sp && tc < tp)
				{
					strValue = GetAlias(aliases, ColumnNames[tc]);

					if (sourceRow.Table.Columns[sc].ColumnName.StartsWith(strValue))
					{
						CN.Add(ColumnNames[tc], sourceRow.Table.Columns[sc].ColumnName);

						sc++;
						tc++;

					}
					else
					{
						if (tc == 0) sc++;
						tc = 0;
						CN.Clear();

					}

				}

				if (tc != ColumnNames.Length)
				{
					CN.Clear();

				}
			}

			if (CN.Count == 0)
			{
				foreach (var columnName in ColumnNames)
				{
					CN.Add(columnName, GetAlias(aliases, columnName));

				}
			}

			return CN;
		}


		/// <summary>
		/// Determines what the alias should be for the column name
		/// </summary>
		/// <param name="aliases"></param>
		/// <param name="columnName"></param>
		/// <returns></returns>
		public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
		{
			if (aliases != null)
			{
				var tup = Array.Find(aliases, x => x.Item1 == columnName);

				columnName = tup != null ? tup.Item2 : columnName;
			}

			return columnName;
		}



        #endregion

        #region Constructors
        /// <summary>
        /// Default Constructor for Task
        /// </summary>
        public Task()
        {
        }

        /// <summary>
        /// Constructor for Task that takes a database object
        /// </summary>
        /// <param name="database">The database in which to use</param>
        public Task(Database database)
        {
            mySQLObject = database;
        }

        /// <summary>
        /// Copy constructor for Task
        /// </summary>
        /// <param name="source">The object to copy from</param>
        public Task(Task source)
		{
			_TaskId = source.TaskId;
			_TaskId_ORIG = _TaskId;
			_RootId = source.RootId;
			_RootId_ORIG = _RootId;
			_ComponentTypeId = source.ComponentTypeId;
			_ComponentTypeId_ORIG = _ComponentTypeId;
			_PartId = source.PartId;
			_PartId_ORIG = _PartId;
			_TaskGroupInstanceId = source.TaskGroupInstanceId;
			_TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
			_PerformTime = source.PerformTime;
			_PerformTime_ORIG = _PerformTime;
			_Quantity = source.Quantity;
			_Quantity_ORIG = _Quantity;
			_Comments = source.Comments;
			_Comments_ORIG = _Comments;
			_RemoveComments = source.RemoveComments;
			_RemoveComments_ORIG = _RemoveComments;
			mySQLObject = source.mySQLObject;
        }
        /// <summary>
        /// Constructor for Task that takes a DataRow
        /// </summary>
        /// <param name="sourceRow">The source row to get the data from</param>
        /// <param name="aliases">List of aliases for column name (tableColumn, desiredColumn)</param>
		public Task(DataRow sourceRow, params Tuple<string, string>[] aliases)
		{
			var strCol = "";
			var CN = ResolveColumns(sourceRow, aliases);
			if(CN != null)
			{
				CN.TryGetValue("TaskId", out strCol);
				if(sourceRow.Table.Columns[strCol] != null)
					_TaskId = sourceRow.Field<int>(strCol);
				_TaskId_ORIG = _TaskId;

				CN.TryGetValue("RootId", out strCol);
				if(sourceRow.Table.Columns[strCol] != null)
					_RootId = sourceRow.Field<int>(strCol);
				_RootId_ORIG = _RootId;

				CN.TryGetValue("ComponentTypeId", out strCol);
				if(sourceRow.Table.Columns[strCol] != null)
					_ComponentTypeId = sourceRow.Field<int>(strCol);
				_ComponentTypeId_ORIG = _ComponentTypeId;

				CN.TryGetValue("PartId", out strCol);
				if(sourceRow.Table.Columns[strCol] != null)
					_PartId = sourceRow.Field<int?>(strCol);
				_PartId_ORIG = _PartId;

				CN.TryGetValue("TaskGroupInstanceId", out strCol);
				if(sourceRow.Table.Columns[strCol] != null)
					_TaskGroupInstanceId = sourceRow.Field<int?>(strCol);
				_TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;

				CN.TryGetValue("PerformTime", out strCol);
				if(sourceRow.Table.Columns[strCol] != null)
					_PerformTime = sourceRow.Field<DateTime?>(strCol);
				_PerformTime_ORIG = _PerformTime;

				CN.TryGetValue("Quantity", out strCol);
				if(sourceRow.Table.Columns[strCol] != null)
					_Quantity = sourceRow.Field<double?>(strCol);
				_Quantity_ORIG = _Quantity;

				CN.TryGetValue("Comments", out strCol);
				if(sourceRow.Table.Columns[strCol] != null)
					_Comments = sourceRow.Field<string>(strCol);
				_Comments_ORIG = _Comments;

				CN.TryGetValue("RemoveComments", out strCol);
				if(sourceRow.Table.Columns[strCol] != null)
					_RemoveComments = sourceRow.Field<string>(strCol);
				_RemoveComments_ORIG = _RemoveComments;

			}
		}
		
        /// <summary>
        /// Constructor for Task that takes a database object and a DataRow
        /// </summary>
        /// <param name="database">The database in which to use</param>
        /// <param name="sourceRow">The source row to get the data from</param>
        /// <param name="aliases">List of aliases for column name (tableColumn, desiredColumn)</param>
		public Task(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
		{
			var strCol = "";
			var CN = ResolveColumns(sourceRow, aliases);
			if(CN != null)
			{
				mySQLObject = database;
				CN.TryGetValue("TaskId", out strCol);
				if(sourceRow.Table.Columns[strCol] != null)
					_TaskId = sourceRow.Field<int>(strCol);
				_TaskId_ORIG = _TaskId;

				CN.TryGetValue("RootId", out strCol);
				if(sourceRow.Table.Columns[strCol] != null)
					_RootId = sourceRow.Field<int>(strCol);
				_RootId_ORIG = _RootId;

				CN.TryGetValue("ComponentTypeId", out strCol);
				if(sourceRow.Table.Columns[strCol] != null)
					_ComponentTypeId = sourceRow.Field<int>(strCol);
				_ComponentTypeId_ORIG = _ComponentTypeId;

				CN.TryGetValue("PartId", out strCol);
				if(sourceRow.Table.Columns[strCol] != null)
					_PartId = sourceRow.Field<int?>(strCol);
				_PartId_ORIG = _PartId;

				CN.TryGetValue("TaskGroupInstanceId", out strCol);
				if(sourceRow.Table.Columns[strCol] != null)
					_TaskGroupInstanceId = sourceRow.Field<int?>(strCol);
				_TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;

				CN.TryGetValue("PerformTime", out strCol);
				if(sourceRow.Table.Columns[strCol] != null)
					_PerformTime = sourceRow.Field<DateTime?>(strCol);
				_PerformTime_ORIG = _PerformTime;

				CN.TryGetValue("Quantity", out strCol);
				if(sourceRow.Table.Columns[strCol] != null)
					_Quantity = sourceRow.Field<double?>(strCol);
				_Quantity_ORIG = _Quantity;

				CN.TryGetValue("Comments", out strCol);
				if(sourceRow.Table.Columns[strCol] != null)
					_Comments = sourceRow.Field<string>(strCol);
				_Comments_ORIG = _Comments;

				CN.TryGetValue("RemoveComments", out strCol);
				if(sourceRow.Table.Columns[strCol] != null)
					_RemoveComments = sourceRow.Field<string>(strCol);
				_RemoveComments_ORIG = _RemoveComments;

			}
		}
		
		#endregion

        #region SelectOne

        /// <summary>
        /// Returns an instance of a Task class based on a query
        /// </summary>
        /// <param name="database">The database in which to use</param>
        /// <param name="TaskId">TaskId matching value</param>
        /// <returns>An instance of the Task</returns>
        public static Task SelectOne(Database database, int TaskId)
        {
            Task returnValue = null;
            //CompleteSelect begin
			var sql = "SELECT * FROM Task WHERE ";
			sql += string.Format("TaskId = {0}", TaskId);

            var tb = database.ExecuteSelect(sql);
            if (tb.Rows.Count > 0)
            {
                returnValue = new Task(tb.Rows[0]);
                returnValue.mySQLObject = database;
            }
            //CompleteSelect End
            return returnValue;
        }
        #endregion

        #region SelectMax

        /// <summary>
        /// Returns an instance of the Task last created
        /// </summary>
        /// <param name="database">The database in which to use</param>
        /// <returns>An instance of the Task</returns>
        public static Task SelectMax(Database database)
        {
            Task returnValue = null;
            var sql = "SELECT * FROM Task WHERE TaskId = (SELECT MAX(TaskId) FROM Task) ";
            var tb = database.ExecuteSelect(sql);
            if (tb.Rows.Count > 0)
            {
                returnValue = new Task(tb.Rows[0]);
                returnValue.mySQLObject = database;
            }
            return returnValue;
        }
        #endregion

        #region SelectMany
        /// <summary>
        /// Returns a List<Task> objects where there is a match in the database.
        /// </summary>
        /// <param name="database">The database in which to use</param>
        /// <param name="where">The where clause of the query. If a where clause is not given all rows will be returned.</param>
        /// <returns>The objects which match the supplied where clause.</returns>
        public static List<Task> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            var rc = new List<Task>();
            string q = "";
            if (rowCount > 0)
            {
                if (where.Length > 0)
                    q = $"SELECT TOP {rowCount} * FROM Task WHERE {where}";
                else
                    q = $"SELECT TOP {rowCount} * FROM Task";
            }
            else
            {
                if (where.Length > 0)
                    q = $"SELECT * FROM Task WHERE {where}";
                else
                    q = $@"SELECT * FROM Task";

            }
            if (orderBy.Length > 0)
            {
                q += $" ORDER BY {orderBy}";
            }
            //SelectMany
            var tb = database.ExecuteSelect(q);
            foreach (DataRow row in tb.Rows)
            {
                var obj = new Task(row);
                obj.mySQLObject = database;
                rc.Add(obj);
            }
            //SelectMany End
            return rc;

        }
        #region SelectManyDictionary
        /// <summary>
        /// Returns a Dictionary<int, Task> objects where there is a match in the database.
        /// </summary>
        /// <param name="database">The database in which to use</param>
        /// <param name="where">The where clause of the query. If a where clause is not given all rows will be returned.</param>
        /// <returns>The objects which match the supplied where clause.</returns>
        public static Dictionary<int, Task> SelectManyDictionary(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            var items = SelectMany(database, where, orderBy, rowCount);
            var dictionary = items.ToDictionary(z => z.TaskId, z=> z);
            return dictionary;

        }
        #endregion
        #endregion

        #region Insert

        /// <summary>
        /// Creates the string needed for inserting to the database
        /// </summary>
        /// <returns>An insert query string</returns>
        public string CreateInsert()
        {
            var insert = "INSERT INTO Task";

            var sqlCmd = "(";
            var sqlCmdValue = " VALUES (";
            var delim = "";

            if (TaskIdDirty)
            {
                sqlCmd += string.Format("{0}TaskId", delim);
                sqlCmdValue += string.Format("{0}{1}", delim, _TaskId);
                delim = ",";
            }
            if (RootIdDirty)
            {
                sqlCmd += string.Format("{0}RootId", delim);
                sqlCmdValue += string.Format("{0}{1}", delim, _RootId);
                delim = ",";
            }
            if (ComponentTypeIdDirty)
            {
                sqlCmd += string.Format("{0}ComponentTypeId", delim);
                sqlCmdValue += string.Format("{0}{1}", delim, _ComponentTypeId);
                delim = ",";
            }
            if (PartIdDirty)
            {
                sqlCmd += string.Format("{0}PartId", delim);

                //SqlCmdValue
                if(!_PartId.HasValue)
                    sqlCmdValue += $"{delim}null";
                else
                    sqlCmdValue += string.Format("{0}{1}", delim, _PartId);

                delim = ",";
            }
            if (TaskGroupInstanceIdDirty)
            {
                sqlCmd += string.Format("{0}TaskGroupInstanceId", delim);

                //SqlCmdValue
                if(!_TaskGroupInstanceId.HasValue)
                    sqlCmdValue += $"{delim}null";
                else
                    sqlCmdValue += string.Format("{0}{1}", delim, _TaskGroupInstanceId);

                delim = ",";
            }
            if (PerformTimeDirty)
            {
                sqlCmd += string.Format("{0}PerformTime", delim);

                //SqlCmdValue
                if(!_PerformTime.HasValue)
                    sqlCmdValue += $"{delim}null";
                else
                    sqlCmdValue += string.Format("{0}'{1}'", delim, _PerformTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));

                delim = ",";
            }
            if (QuantityDirty)
            {
                sqlCmd += string.Format("{0}Quantity", delim);

                //SqlCmdValue
                if(!_Quantity.HasValue)
                    sqlCmdValue += $"{delim}null";
                else
                    sqlCmdValue += string.Format(CultureInfo.InvariantCulture, "{0}{1}", delim, _Quantity);

                delim = ",";
            }
            if (CommentsDirty)
            {
				var stValue = Comments;
				stValue = stValue?.Replace("'", "''");
                sqlCmd += string.Format("{0}Comments", delim);
                sqlCmdValue += stValue == null ? string.Format("{0}null", delim) : string.Format("{0}'{1}'", delim, stValue);
                delim = ",";
            }
            if (RemoveCommentsDirty)
            {
				var stValue = RemoveComments;
				stValue = stValue?.Replace("'", "''");
                sqlCmd += string.Format("{0}RemoveComments", delim);
                sqlCmdValue += stValue == null ? string.Format("{0}null", delim) : string.Format("{0}'{1}'", delim, stValue);
                delim = ",";
            }

            insert += sqlCmd + ")";
            insert += sqlCmdValue + ")";

            return delim.Length > 0 ? insert : "";
        }


        /// <summary>
        /// Executes an insert against the database with a given Database
        /// </summary>
        /// <param name="database">Database to use for query</param>
        /// <returns>Either the identity or rows affected of the query</returns>
        public InsertResults Insert(Database database)
        {
            InsertResults rc = null;

            var sql = CreateInsert();

            if (sql.Length > 0)
            {
                rc = database.ExecuteInsert(sql);
                if (rc != null && rc.RowCount > 0)
                {
                    dirty = false;
                    TaskIdDirty = false;
                    RootIdDirty = false;
                    ComponentTypeIdDirty = false;
                    PartIdDirty = false;
                    TaskGroupInstanceIdDirty = false;
                    PerformTimeDirty = false;
                    QuantityDirty = false;
                    CommentsDirty = false;
                    RemoveCommentsDirty = false;
                    _TaskId_ORIG = _TaskId;
                    _RootId_ORIG = _RootId;
                    _ComponentTypeId_ORIG = _ComponentTypeId;
                    _PartId_ORIG = _PartId;
                    _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
                    _PerformTime_ORIG = _PerformTime;
                    _Quantity_ORIG = _Quantity;
                    _Comments_ORIG = _Comments;
                    _RemoveComments_ORIG = _RemoveComments;
                    //Insert No Key
                }
            }
            return rc;
        }


        /// <summary>
        /// Executes an insert against the database
        /// </summary>
        /// <returns>Either the identity or rows affected of the query</returns>
        public InsertResults Insert()
        {
            InsertResults rc = null;

            if (mySQLObject != null)
            {
                rc = Insert(this.mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");

            }

            return rc;
        }
        #endregion

        #region Update

        /// <summary>
        /// Creates an update string for updating the database
        /// </summary>
        /// <returns>An update query string</returns>
        public string CreateUpdate()
        {
            //Don't update rows that are not dirty
            var rc = "";
            if (dirty)
            {
                dirty = false;
                var delim = "";
                var colValue = "";

                rc = "UPDATE Task SET ";


                if (TaskIdDirty)
                {
                    dirty = true;
                    colValue = string.Format("{0}TaskId = {1}", delim, _TaskId);
                    delim = ",";
                    rc += colValue;
                }
                if (RootIdDirty)
                {
                    dirty = true;
                    colValue = string.Format("{0}RootId = {1}", delim, _RootId);
                    delim = ",";
                    rc += colValue;
                }
                if (ComponentTypeIdDirty)
                {
                    dirty = true;
                    colValue = string.Format("{0}ComponentTypeId = {1}", delim, _ComponentTypeId);
                    delim = ",";
                    rc += colValue;
                }
                if (PartIdDirty)
                {
                    dirty = true;

                    if (_PartId == null)
                    {
						colValue = string.Format("{0}PartId = NULL", delim, _PartId);
					}
                    else
                    {
						colValue = string.Format("{0}PartId = {1}", delim, _PartId);
					}

                    delim = ",";
                    rc += colValue;
                }
                if (TaskGroupInstanceIdDirty)
                {
                    dirty = true;

                    if (_TaskGroupInstanceId == null)
                    {
						colValue = string.Format("{0}TaskGroupInstanceId = NULL", delim, _TaskGroupInstanceId);
					}
                    else
                    {
						colValue = string.Format("{0}TaskGroupInstanceId = {1}", delim, _TaskGroupInstanceId);
					}

                    delim = ",";
                    rc += colValue;
                }
                if (PerformTimeDirty)
                {
                    dirty = true;

                    if (_PerformTime == null)
                    {
						colValue = string.Format("{0}PerformTime = NULL", delim, _PerformTime);
					}
                    else
                    {
						colValue = string.Format("{0}PerformTime = '{1}'", delim, _PerformTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
					}

                    delim = ",";
                    rc += colValue;
                }
                if (QuantityDirty)
                {
                    dirty = true;

                    if (_Quantity == null)
                    {
						colValue = string.Format("{0}Quantity = NULL", delim, _Quantity);
					}
                    else
                    {
						colValue = string.Format(CultureInfo.InvariantCulture, "{0}Quantity = {1}", delim, _Quantity);
					}

                    delim = ",";
                    rc += colValue;
                }
                if (CommentsDirty)
                {
                    dirty = true;

                    if (_Comments == null)
                    {
						colValue = string.Format("{0}Comments = NULL", delim, _Comments);
					}
                    else
                    {
						var stValue = Comments;
						stValue = stValue.Replace("'", "''");
						colValue = string.Format("{0}Comments = '{1}'", delim, stValue);
					}

                    delim = ",";
                    rc += colValue;
                }
                if (RemoveCommentsDirty)
                {
                    dirty = true;

                    if (_RemoveComments == null)
                    {
						colValue = string.Format("{0}RemoveComments = NULL", delim, _RemoveComments);
					}
                    else
                    {
						var stValue = RemoveComments;
						stValue = stValue.Replace("'", "''");
						colValue = string.Format("{0}RemoveComments = '{1}'", delim, stValue);
					}

                    delim = ",";
                    rc += colValue;
                }

            	rc += " WHERE ";

				colValue = string.Format("TaskId = {0}", _TaskId_ORIG != Constants.UNDEFINEDINT ? _TaskId_ORIG : _TaskId);

                rc += colValue;

            }

            if (!dirty)
                rc = "";

            return rc;
        }
        /// <summary>
        /// Executes an update against the database
        /// </summary>
        /// <param name="database">Database to use for query</param>
        /// <returns>Returns if the query executed and the record was updated.</returns>
        public bool Update(Database database)
        {
            bool rc = true;
            var sql = CreateUpdate();
            if (sql.Length > 0)
            {
                rc = (database.ExecuteUpdate(sql) > 0);
                if (rc)
                {
                    dirty = false;
                    _TaskId_ORIG = _TaskId;
                    TaskIdDirty = false;
                    RootIdDirty = false;
                    ComponentTypeIdDirty = false;
                    PartIdDirty = false;
                    TaskGroupInstanceIdDirty = false;
                    PerformTimeDirty = false;
                    QuantityDirty = false;
                    CommentsDirty = false;
                    RemoveCommentsDirty = false;
                    _RootId_ORIG = _RootId;
                    _ComponentTypeId_ORIG = _ComponentTypeId;
                    _PartId_ORIG = _PartId;
                    _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
                    _PerformTime_ORIG = _PerformTime;
                    _Quantity_ORIG = _Quantity;
                    _Comments_ORIG = _Comments;
                    _RemoveComments_ORIG = _RemoveComments;
                }
            }
            return rc;
        }

        /// <summary>
        /// Executes an update against the database
        /// </summary>
        /// <returns>Returns if the query executed and the record was updated.</returns>
        public bool Update()
        {
            bool rc = false;

            if (mySQLObject != null)
            {
                rc = Update(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");

            }
            return rc;
        }
        /// <summary>
        /// Updates specified columns based on where clause.
        /// </summary>
        /// <param name="database">Database object to use for update.</param>
        /// <param name="where">Where clause of update.</param>
        /// <returns>True if the records were updated.</returns>
        public bool Update(Database database, string where)
        {
            bool rc = true;
            var delim = "";
            var colValue = "";
            var update = "UPDATE Task SET ";

            if (_TaskId != _TaskId_ORIG)
            {
                colValue = string.Format("{0}TaskId = {1}", delim, _TaskId);
                delim = ",";
                update += colValue;
            }

            if (_RootId != _RootId_ORIG)
            {
                colValue = string.Format("{0}RootId = {1}", delim, _RootId);
                delim = ",";
                update += colValue;
            }

            if (_ComponentTypeId != _ComponentTypeId_ORIG)
            {
                colValue = string.Format("{0}ComponentTypeId = {1}", delim, _ComponentTypeId);
                delim = ",";
                update += colValue;
            }

            if (_PartId != _PartId_ORIG)
            {
                if (_PartId == null)
                    colValue = string.Format("{0}PartId = NULL", delim, _PartId);
                else
                    colValue = string.Format("{0}PartId = {1}", delim, _PartId);
                delim = ",";
                update += colValue;
            }

            if (_TaskGroupInstanceId != _TaskGroupInstanceId_ORIG)
            {
                if (_TaskGroupInstanceId == null)
                    colValue = string.Format("{0}TaskGroupInstanceId = NULL", delim, _TaskGroupInstanceId);
                else
                    colValue = string.Format("{0}TaskGroupInstanceId = {1}", delim, _TaskGroupInstanceId);
                delim = ",";
                update += colValue;
            }

            if (_PerformTime != _PerformTime_ORIG)
            {
                if (_PerformTime == null)
                    colValue = string.Format("{0}PerformTime = NULL", delim, _PerformTime);
                else
                    colValue = string.Format("{0}PerformTime = '{1}'", delim, _PerformTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                delim = ",";
                update += colValue;
            }

            if (_Quantity != _Quantity_ORIG)
            {
                if (_Quantity == null)
                    colValue = string.Format("{0}Quantity = NULL", delim, _Quantity);
                else
                    colValue = string.Format(CultureInfo.InvariantCulture, "{0}Quantity = {1}", delim, _Quantity);
                delim = ",";
                update += colValue;
            }

            if (_Comments != _Comments_ORIG)
            {
				var stValue = Comments;
				stValue = stValue?.Replace("'", "''");
				colValue = stValue == null ? string.Format("{0}Comments = NULL", delim) : string.Format("{0}Comments = '{1}'", delim, stValue);
                delim = ",";
                update += colValue;
            }

            if (_RemoveComments != _RemoveComments_ORIG)
            {
				var stValue = RemoveComments;
				stValue = stValue?.Replace("'", "''");
				colValue = stValue == null ? string.Format("{0}RemoveComments = NULL", delim) : string.Format("{0}RemoveComments = '{1}'", delim, stValue);
                delim = ",";
                update += colValue;
            }
                
            update += " ";
            update += where;
            if(delim.Length > 0)
                rc = (database.ExecuteUpdate(update) > 0);
            
            return rc;
        }
        #endregion
        #region InsertOrUpdate

        /// <summary>
        /// Based on if the record exists, either insert if it doesnt, or update if it does.
        /// </summary>
        /// <param name="database">The database to use for the query.</param>
        /// <returns>Either the identity or row count for Insert, or if the query was executed for Update.</returns>
        public InsertResults InsertOrUpdate(Database database)
        {
            //Return value
            InsertResults rc = null;
            var needToInsert = true;
            var cmds = "SELECT COUNT(*) FROM Task ";
            cmds += " WHERE ";
            cmds += $"TaskId = {TaskId} ";
            var tb = database.ExecuteSelect(cmds);
            if (tb.Rows.Count > 0)
                needToInsert = (Convert.ToInt32(tb.Rows[0][0]) == 0);

            if (needToInsert)
            {
                rc = Insert(database);
                if (rc != null && rc.IdentityValid())
                {
                    _TaskId = rc.Identity32.Value;
					_TaskId_ORIG = TaskId;
				}
                if (rc != null && rc.RowCount > 0)
                    dirty = false;
            }
            else
            {
                if (Update(database))
                {
					rc = new InsertResults(1);
                    dirty = false;
                }
                else
					rc = new InsertResults(0);
            }
            return rc;
        }

        /// <summary>
        /// Based on if the record exists, either insert if it doesnt, or update if it does.
        /// </summary>
        /// <returns>Either the identity or row count for Insert, or if the query was executed for Update.</returns>
        public InsertResults InsertOrUpdate()
        {
            InsertResults rc = null;

            if (mySQLObject != null)
            {
                rc = InsertOrUpdate(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");

            }
            return rc;
        }
        #endregion
        #region Delete


        /// <summary>
        /// Returns the string needed to delete from the database.
        /// </summary>
        /// <returns>Delete query string</returns>
        public string CreateDelete()
        {
            //CreateDelete begin

            var cmd = "DELETE FROM Task ";
            var colValue = "";

            cmd += " WHERE ";

            colValue = string.Format("TaskId = {0}", _TaskId_ORIG != Constants.UNDEFINEDINT ? _TaskId_ORIG : _TaskId);

            cmd += colValue;

            //CreateDelete end

            return cmd;
        }


        /// <summary>
        /// Executes a delete query against a database
        /// </summary>
        /// <param name="database">Database to use for delete query</param>
        /// <returns>If the record was deleted or not</returns>
        public bool Delete(Database database)
        {
            bool rc = true;

            //Delete begin
            var sql = CreateDelete();
            if (sql.Length > 0)
            {
                rc = (database.ExecuteDelete(sql) > 0);
            }
            //Delete end
            
            return rc;
        }


        /// <summary>
        /// Executes a delete query against a database from the SQLObject object
        /// </summary>
        /// <returns>If the record was deleted or not</returns>
        public bool Delete()
        {
            bool rc = false;

            if (mySQLObject != null)
            {
                rc = this.Delete(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");

            }

            return rc;
        }
        /// <summary>
        /// Deletes rows from the database based on the where clause.
        /// </summary>
        /// <param name="database">The database to execute against</param>
        /// <param name="where">The where clause to execute</param>
        /// <returns>True if the records were deleted.</returns>
        public static bool Delete(Database database, string where)
        {
            bool rc = true;

            //DeleteWhere begin

            var cmd = $"DELETE FROM Task WHERE {where}";
			if(cmd.Length > 0)
			{
				rc = (database.ExecuteDelete(cmd) > 0);
			}

            //DeleteWhere end

            return rc;
        }
        /// <summary>
        /// Deletes rows from the database based on the where clause.
        /// </summary>
        /// <param name="where">The where clause to execute</param>
        /// <returns>True if the records were deleted.</returns>
        public bool Delete(string where)
        {
            bool rc = false;

            if (mySQLObject != null)
            {
                rc = Task.Delete(mySQLObject, where);
            }
            else
            {
                throw new Exception("SQLObject is null");

            }
            return rc;
        }
        #endregion

        #region ImplementedColumnMetaDataAttributes
        public static readonly int CommentsMaxLength = -1;

        public static readonly int RemoveCommentsMaxLength = -1;

        #endregion

        #region ImplementedForeignKeys

        #endregion


		#region Implemented Cross References

		#endregion

    }
}
