using System;
using System.Globalization;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using CommonLibrary.Database;

namespace SYTENEX.REF.Models
{
    /// <summary>
    /// Business object definition for the TaskGroupInstance database table.
    /// </summary>
    public class TaskGroupInstance
    {
		private bool dirty = false;
		private bool markForDelete = false;
		private Database mySQLObject;
        private bool TaskGroupInstanceIdDirty = false;
        private bool TaskGroupIdDirty = false;
        private bool RootIdDirty = false;
        private bool SourceEventIdDirty = false;
        private int? _LocationId = null;
        private int? _LocationId_ORIG = null;
        private bool LocationIdDirty = false;
        private bool CreationTimestampDirty = false;
		private string[] ColumnNames = { "TaskGroupInstanceId", "TaskGroupId", "RootId", "SourceEventId", "LocationId", "CreationTimestamp" };

		/// <summary>
		/// Indicates whether or not the business object has been modified and needs to be saved.
		/// </summary>
		private bool Dirty
		{
			get { return dirty; }
		}

		/// <summary>
		/// Internal property specifically for flagging a business object for deletion on the next save.
		/// </summary>
		private bool MarkForDelete
		{
			get { return markForDelete; }
			set { markForDelete = value; }
		}
        /// <summary>
        /// Property returning/setting the value for the field TaskGroupInstanceId in the database.
        /// </summary>
        public int TaskGroupInstanceId
        {
            get { return _TaskGroupInstanceId; }
            set { _TaskGroupInstanceId = value; dirty = true; TaskGroupInstanceIdDirty = true; }
        }
        private int _TaskGroupInstanceId = Constants.UNDEFINEDINT;
        private int _TaskGroupInstanceId_ORIG = Constants.UNDEFINEDINT;

        /// <summary>
        /// Property returning/setting the value for the field TaskGroupId in the database.
        /// </summary>
        public int TaskGroupId
        {
            get { return _TaskGroupId; }
            set { _TaskGroupId = value; dirty = true; TaskGroupIdDirty = true; }
        }
        private int _TaskGroupId = Constants.UNDEFINEDINT;
        private int _TaskGroupId_ORIG = Constants.UNDEFINEDINT;

        /// <summary>
        /// Property returning/setting the value for the field RootId in the database.
        /// </summary>
        public int RootId
        {
            get { return _RootId; }
            set { _RootId = value; dirty = true; RootIdDirty = true; }
        }
        private int _RootId = Constants.UNDEFINEDINT;
        private int _RootId_ORIG = Constants.UNDEFINEDINT;

        /// <summary>
        /// Property returning/setting the value for the field SourceEventId in the database.
        /// </summary>
        public int SourceEventId
        {
            get { return _SourceEventId; }
            set { _SourceEventId = value; dirty = true; SourceEventIdDirty = true; }
        }
        private int _SourceEventId = Constants.UNDEFINEDINT;
        private int _SourceEventId_ORIG = Constants.UNDEFINEDINT;

        /// <summary>
        /// Property returning/setting the value for the field LocationId in the database.
        /// </summary>
        public int? LocationId
        {
            get { return _LocationId; }
            set { _LocationId = value; dirty = true; LocationIdDirty = true; }
        }

        /// <summary>
        /// Property returning/setting the value for the field CreationTimestamp in the database.
        /// </summary>
        public DateTime CreationTimestamp
        {
            get { return _CreationTimestamp; }
            set { _CreationTimestamp = value; dirty = true; CreationTimestampDirty = true; }
        }
        private DateTime _CreationTimestamp = Constants.UNDEFINEDTIME;
        private DateTime _CreationTimestamp_ORIG = Constants.UNDEFINEDTIME;

        /// <summary>
        /// Default constructor
        /// </summary>
        public TaskGroupInstance()
        {
        }

        /// <summary>
        /// Constructor for TaskGroupInstance requiring a Database object
        /// </summary>
        public TaskGroupInstance(Database database)
        {
            this.mySQLObject = database;
        }

        /// <summary>
        /// Constructor for TaskGroupInstance taking properties from given object
        /// </summary>
        public TaskGroupInstance(TaskGroupInstance source)
        {
            _TaskGroupInstanceId = source.TaskGroupInstanceId;
            _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
            _TaskGroupId = source.TaskGroupId;
            _TaskGroupId_ORIG = _TaskGroupId;
            _RootId = source.RootId;
            _RootId_ORIG = _RootId;
            _SourceEventId = source.SourceEventId;
            _SourceEventId_ORIG = _SourceEventId;
            _LocationId = source.LocationId;
            _LocationId_ORIG = _LocationId;
            _CreationTimestamp = source.CreationTimestamp;
            _CreationTimestamp_ORIG = _CreationTimestamp;
            mySQLObject = source.mySQLObject;
        }

        /// <summary>
        /// Constructor which extracts the values of the TaskGroupInstance fields from the given
        /// DataRow, which must contain columns for the appropriate table fields named the same 
        /// as they are defined in the database.
        /// </summary>
        public TaskGroupInstance(DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            String columnName = "";
            Dictionary<String, String> columnLookup = this.ResolveColumns(sourceRow, aliases);
            if (columnLookup != null)
            {
                columnLookup.TryGetValue("TaskGroupInstanceId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _TaskGroupInstanceId = (Int32)sourceRow.Field<Int32>(columnName);
                }
                _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
                columnLookup.TryGetValue("TaskGroupId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _TaskGroupId = (Int32)sourceRow.Field<Int32>(columnName);
                }
                _TaskGroupId_ORIG = _TaskGroupId;
                columnLookup.TryGetValue("RootId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _RootId = (Int32)sourceRow.Field<Int32>(columnName);
                }
                _RootId_ORIG = _RootId;
                columnLookup.TryGetValue("SourceEventId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _SourceEventId = (Int32)sourceRow.Field<Int32>(columnName);
                }
                _SourceEventId_ORIG = _SourceEventId;
                columnLookup.TryGetValue("LocationId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _LocationId = (Int32?)sourceRow.Field<Int32?>(columnName);
                }
                _LocationId_ORIG = _LocationId;
                columnLookup.TryGetValue("CreationTimestamp", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _CreationTimestamp = (DateTime)sourceRow.Field<DateTime>(columnName);
                }
                _CreationTimestamp_ORIG = _CreationTimestamp;
            }
        }

        /// <summary>
        /// Constructor which extracts the values of the TaskGroupInstance fields from the given
        /// DataRow, which must contain columns for the appropriate table fields named the same 
        /// as they are defined in the database.
        /// Also includes a required reference to the properly configured (potentially transactional) database object.
        /// </summary>
        public TaskGroupInstance(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            String columnName = "";
            Dictionary<String, String> columnLookup = this.ResolveColumns(sourceRow, aliases);
            if (columnLookup != null)
            {
                this.mySQLObject = database;
                columnLookup.TryGetValue("TaskGroupInstanceId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _TaskGroupInstanceId = (Int32)sourceRow.Field<Int32>(columnName);
                }
                _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
                columnLookup.TryGetValue("TaskGroupId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _TaskGroupId = (Int32)sourceRow.Field<Int32>(columnName);
                }
                _TaskGroupId_ORIG = _TaskGroupId;
                columnLookup.TryGetValue("RootId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _RootId = (Int32)sourceRow.Field<Int32>(columnName);
                }
                _RootId_ORIG = _RootId;
                columnLookup.TryGetValue("SourceEventId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _SourceEventId = (Int32)sourceRow.Field<Int32>(columnName);
                }
                _SourceEventId_ORIG = _SourceEventId;
                columnLookup.TryGetValue("LocationId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _LocationId = (Int32?)sourceRow.Field<Int32?>(columnName);
                }
                _LocationId_ORIG = _LocationId;
                columnLookup.TryGetValue("CreationTimestamp", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _CreationTimestamp = (DateTime)sourceRow.Field<DateTime>(columnName);
                }
                _CreationTimestamp_ORIG = _CreationTimestamp;
            }
        }

		/// <summary>
        /// Returns a Dictionary object - the keys of which are the column names associated with
        /// the current TaskGroupInstance object and the values are the actual column
        /// names to be used in value assignment. If a suitable assignment cannot be made, then the value will be null.
        /// </summary>
        public Dictionary<String, String> ResolveColumns(DataRow sourceRow, Tuple<String, String>[] aliases)
        {
			String columnName = "";
			Dictionary<String, String> columnLookup = new Dictionary<String, String>();
			if (sourceRow.Table.Columns.Count > ColumnNames.Length)
			{
				// The sourceRow is likely a result of a join. So we want to be more specific and look for full name matches..
				int fieldIdx = 0;
				int fieldCount = sourceRow.Table.Columns.Count;
				int colIdx = 0;
				int colCount = ColumnNames.Length;
				while (fieldIdx < fieldCount && colIdx < colCount)
				{
					columnName = GetAlias(aliases, this.ColumnNames[colIdx]);
					if (sourceRow.Table.Columns[fieldIdx].ColumnName.StartsWith(columnName))
					{
						columnLookup.Add(this.ColumnNames[colIdx], sourceRow.Table.Columns[fieldIdx].ColumnName);
						fieldIdx++;
						colIdx++;
					}
					else
					{
						if (colIdx == 0)
						{
							fieldIdx++;
						}
						colIdx = 0;
                        columnLookup.Clear();
                    }
				}
				// Make sure we have a resolution for every required column, otherwise set back to null...
				if (colIdx != ColumnNames.Length)
				{
                    columnLookup.Clear();
                }
			}
			if (columnLookup.Count == 0)
			{
				// Default setting.. all the columns (using alias if applicable).
				foreach (String colName in this.ColumnNames)
				{
					columnLookup.Add(colName, GetAlias(aliases, colName));
				}
			}
			return columnLookup;
        }

		/// <summary>
        /// Static method that returns the value to use for a table column - given the columnName and aliases
        /// associated with those columns. If there is an alias - the alias is returned, otherwise
        /// the columnName is returned.
        /// </summary>
        public static String GetAlias(Tuple<String, String>[] aliases, String columnName)
        {
            if (aliases != null)
            {
                Tuple<String, String> alias = Array.Find<Tuple<String, String>>(aliases, x => x.Item1 == columnName);
                columnName = alias != null ? alias.Item2 : columnName;
            }
            return columnName;
        }

        /// <summary>
        /// Static method to retrieve a specific TaskGroupInstance record from the database.
        /// Returns null if the record is not found in the database.
        /// </summary>
        public static TaskGroupInstance SelectOne(Database database, int TaskGroupInstanceId)
        {
            TaskGroupInstance target = null;
            string sql = "";
            sql = "SELECT * FROM TaskGroupInstance WHERE ";
            sql += String.Format("TaskGroupInstanceId = {0}", TaskGroupInstanceId);
            DataTable data = database.ExecuteSelect(sql);
            if (data.Rows.Count > 0)
            {
                target = new TaskGroupInstance(data.Rows[0]);
                target.mySQLObject = database;
            }
            return target;
        }

        /// <summary>
        /// Static method to retrieve the TaskGroupInstance record associated with the maximum value of 
        /// TaskGroupInstanceId. Returns null if no records are found in the database.
        /// </summary>
        public static TaskGroupInstance SelectMax(Database database)
        {
            TaskGroupInstance target = null;
            string sql = "";
            sql = "SELECT * FROM TaskGroupInstance WHERE TaskGroupInstanceId = (SELECT MAX(TaskGroupInstanceId) FROM TaskGroupInstance) ";
            DataTable data = database.ExecuteSelect(sql);
            if (data.Rows.Count > 0)
            {
                target = new TaskGroupInstance(data.Rows[0]);
                target.mySQLObject = database;
            }
            return target;
        }

		/// <summary>
        /// Static method returning a List of TaskGroupInstance objects selected from the database matching the optional
        /// SQL where clause and optionally limited by the rowCount.
        /// </summary>
        public static List<TaskGroupInstance> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            List<TaskGroupInstance> targets = new List<TaskGroupInstance>();
            string sql = "";
            if (rowCount > 0)
            {
                if (where.Length > 0)
                {
                    sql = String.Format("SELECT TOP {0} * FROM TaskGroupInstance WHERE {1}", rowCount, where);
                }
                else
                {
                    sql = String.Format("SELECT TOP {0} * FROM TaskGroupInstance", rowCount);
                }
            }
            else
            {
                if (where.Length > 0)
                {
                    sql = String.Format("SELECT * FROM TaskGroupInstance WHERE {0}", where);
                }
                else
                {
                    sql = String.Format("SELECT * FROM TaskGroupInstance");
                }
            }
            if (orderBy.Length > 0)
            {
                sql += String.Format(" ORDER BY {0}", orderBy);
            }

            DataTable data = database.ExecuteSelect(sql);
            foreach (DataRow row in data.Rows)
            {
                TaskGroupInstance target = new TaskGroupInstance(row);
                target.mySQLObject = database;
                targets.Add(target);
            }
            return targets;
        }

		/// <summary>
        /// Static method returning a Dictionary of TaskGroupInstance objects keyed by the TaskGroupInstanceId selected from the database matching the optional
        /// SQL where clause and optionally limited by the rowCount.
        /// </summary>
        public static Dictionary<int, TaskGroupInstance> SelectManyDictionary(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
			List<TaskGroupInstance> targets = SelectMany(database, where, orderBy, rowCount);
			return targets.ToDictionary(z => z.TaskGroupInstanceId, z => z);
        }

		/// <summary>
        /// Method for creating an INSERT statement to persist a new TaskGroupInstance record to the database.
        /// </summary>
        public string CreateInsert()
        {
            string sql = "INSERT INTO TaskGroupInstance";
            string fields = "(";
            string values = " VALUES (";
            string delimiter = "";
            if (this.TaskGroupInstanceIdDirty)
            {
                fields += String.Format("{0}TaskGroupInstanceId", delimiter);
                values += String.Format("{0}{1}", delimiter, this._TaskGroupInstanceId);
                delimiter = ",";
            }
            if (this.TaskGroupIdDirty)
            {
                fields += String.Format("{0}TaskGroupId", delimiter);
                values += String.Format("{0}{1}", delimiter, this._TaskGroupId);
                delimiter = ",";
            }
            if (this.RootIdDirty)
            {
                fields += String.Format("{0}RootId", delimiter);
                values += String.Format("{0}{1}", delimiter, this._RootId);
                delimiter = ",";
            }
            if (this.SourceEventIdDirty)
            {
                fields += String.Format("{0}SourceEventId", delimiter);
                values += String.Format("{0}{1}", delimiter, this._SourceEventId);
                delimiter = ",";
            }
            if (this.LocationIdDirty)
            {
                fields += String.Format("{0}LocationId", delimiter);
                if (this._LocationId == null)
                {
                    values += String.Format("{0}null", delimiter);
                }
                else
                {
                    values += String.Format("{0}{1}", delimiter, this._LocationId);
                }
                delimiter = ",";
            }
            if (this.CreationTimestampDirty)
            {
                fields += String.Format("{0}CreationTimestamp", delimiter);
                values += String.Format("{0}'{1}'", delimiter, this._CreationTimestamp.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                delimiter = ",";
            }
            if (delimiter.Length == 0)
            {
                return "";
            }
            sql += fields + ")";
            sql += values + ")";
            return sql;
        }
		
		/// <summary>
        /// Method for inserting a TaskGroupInstance record to the database.
        /// </summary>
        public InsertResults Insert(Database database)
        {
            InsertResults results = null;
            string sql = this.CreateInsert();
            if (sql.Length > 0)
            {
                results = database.ExecuteInsert(sql);
                if (results != null)
                {
					if (results.RowCount > 0)
					{
						this.dirty = false;
                        this.TaskGroupInstanceIdDirty = false;
                        this.TaskGroupIdDirty = false;
                        this.RootIdDirty = false;
                        this.SourceEventIdDirty = false;
                        this.LocationIdDirty = false;
                        this.CreationTimestampDirty = false;
                        this._TaskGroupInstanceId_ORIG = this._TaskGroupInstanceId;
                        this._TaskGroupId_ORIG = this._TaskGroupId;
                        this._RootId_ORIG = this._RootId;
                        this._SourceEventId_ORIG = this._SourceEventId;
                        this._LocationId_ORIG = this._LocationId;
                        this._CreationTimestamp_ORIG = this._CreationTimestamp;
                    }
				}
            }
            return results;
        }

        /// <summary>
        /// Method for inserting a TaskGroupInstance record to the database.
        /// </summary>
        public InsertResults Insert()
        {
            InsertResults results = null;
            if(this.mySQLObject != null)
            {
                results = this.Insert(this.mySQLObject);
			}
            else
            {
                throw new Exception("SQLObject is null");
            }
            return results;
        }

		/// <summary>
        /// Method for creating an UPDATE statement to persist changes for the current TaskGroupInstance object to an existing record in the database.
        /// </summary>
        public string CreateUpdate()
        {
            string sql = "";
			if (this.dirty)
			{	
                dirty = false;
				string delimiter = "";
				string clause = "";
				sql = "UPDATE TaskGroupInstance SET ";			
                if (this.TaskGroupInstanceIdDirty)
                {
                    dirty = true;
                    clause = String.Format("{0}TaskGroupInstanceId = {1}", delimiter, this.TaskGroupInstanceId);
                    delimiter = ",";
                    sql += clause;
                }
                if (this.TaskGroupIdDirty)
                {
                    dirty = true;
                    clause = String.Format("{0}TaskGroupId = {1}", delimiter, this.TaskGroupId);
                    delimiter = ",";
                    sql += clause;
                }
                if (this.RootIdDirty)
                {
                    dirty = true;
                    clause = String.Format("{0}RootId = {1}", delimiter, this.RootId);
                    delimiter = ",";
                    sql += clause;
                }
                if (this.SourceEventIdDirty)
                {
                    dirty = true;
                    clause = String.Format("{0}SourceEventId = {1}", delimiter, this.SourceEventId);
                    delimiter = ",";
                    sql += clause;
                }
                if (this.LocationIdDirty)
                {
                    dirty = true;
                    if (this.LocationId == null)
                    {
                        clause = String.Format("{0}LocationId = NULL", delimiter, this.LocationId);
                    }
                    else
                    {
                        clause = String.Format("{0}LocationId = {1}", delimiter, this.LocationId);
                    }
                    delimiter = ",";
                    sql += clause;
                }
                if (this.CreationTimestampDirty)
                {
                    dirty = true;
                    if (this.CreationTimestamp == Constants.UNDEFINEDTIME)
                    {
                        clause = String.Format("{0}CreationTimestamp = NULL", delimiter, this.CreationTimestamp);
                    }
                    else
                    {
                        clause = String.Format("{0}CreationTimestamp = '{1}'", delimiter, this.CreationTimestamp.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    delimiter = ",";
                    sql += clause;
                }
                sql += " WHERE ";
                clause = String.Format("TaskGroupInstanceId = {0}", this._TaskGroupInstanceId_ORIG != Constants.UNDEFINEDINT ? this._TaskGroupInstanceId_ORIG : this._TaskGroupInstanceId);
                sql += clause;
            }
            if(!dirty)
            {
                sql = "";
            }
            return sql;
        }

		/// <summary>
        /// Method for saving changes for the current TaskGroupInstance object to an existing record in the database.
        /// </summary>
        public bool Update(Database database)
        {
            bool results = true;
            string sql = this.CreateUpdate();
            if (sql.Length > 0)
            {
                results = database.ExecuteUpdate(sql) > 0;
				if (results)
                {
                    dirty = false;
                    this._TaskGroupInstanceId_ORIG = this._TaskGroupInstanceId;
                    this.TaskGroupInstanceIdDirty = false;
                    this.TaskGroupIdDirty = false;
                    this.RootIdDirty = false;
                    this.SourceEventIdDirty = false;
                    this.LocationIdDirty = false;
                    this.CreationTimestampDirty = false;
                    this._TaskGroupId_ORIG = this._TaskGroupId;
                    this._RootId_ORIG = this._RootId;
                    this._SourceEventId_ORIG = this._SourceEventId;
                    this._LocationId_ORIG = this._LocationId;
                    this._CreationTimestamp_ORIG = this._CreationTimestamp;
                }
            }
            return results;
        }

		/// <summary>
        /// Method for saving changes for the current TaskGroupInstance object to an existing record in the database.
        /// </summary>
        public bool Update()
        {
            bool results = false;
            if (this.mySQLObject != null)
            {
                results = this.Update(this.mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return results;
        }
		
		/// <summary>
        /// Method for direct data updates to the TaskGroupInstance table. The update parameter values must
        /// be formatted as required for direct use in the UPDATE sql statement.
        /// </summary>
        public bool Update(Database database, string where)
        {
            bool results = true;
            string delimiter = "";
            string clause = "";
            string sql = "UPDATE TaskGroupInstance SET ";			
            if (this._TaskGroupInstanceId != _TaskGroupInstanceId_ORIG)
            {
                clause = String.Format("{0}TaskGroupInstanceId = {1}", delimiter, this._TaskGroupInstanceId);
                delimiter = ",";
                sql += clause;
            }
            if (this._TaskGroupId != _TaskGroupId_ORIG)
            {
                clause = String.Format("{0}TaskGroupId = {1}", delimiter, this._TaskGroupId);
                delimiter = ",";
                sql += clause;
            }
            if (this._RootId != _RootId_ORIG)
            {
                clause = String.Format("{0}RootId = {1}", delimiter, this._RootId);
                delimiter = ",";
                sql += clause;
            }
            if (this._SourceEventId != _SourceEventId_ORIG)
            {
                clause = String.Format("{0}SourceEventId = {1}", delimiter, this._SourceEventId);
                delimiter = ",";
                sql += clause;
            }
            if (this._LocationId != _LocationId_ORIG)
            {
                if (this._LocationId == null)
                {
                    clause = String.Format("{0}LocationId = NULL", delimiter);
                }
                else
                {
                    clause = String.Format("{0}LocationId = {1}", delimiter, this._LocationId);
                }
                delimiter = ",";
                sql += clause;
            }
            if (this._CreationTimestamp != _CreationTimestamp_ORIG)
            {
                clause = String.Format("{0}CreationTimestamp = '{1}'", delimiter, this._CreationTimestamp.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                delimiter = ",";
                sql += clause;
            }
            sql += " ";
            sql += where;
            if (delimiter.Length > 0)
            {
                results = database.ExecuteUpdate(sql) > 0;
            }
            return results;
        }

		/// <summary>
        /// Method for resetting the values of a TaskGroupInstance object to their original values (the values when
        /// the object was built by a select operation.
        /// </summary>
        public void ResetRecord()
        {
            _TaskGroupInstanceId = _TaskGroupInstanceId_ORIG;
            TaskGroupInstanceIdDirty = false;
            _TaskGroupId = _TaskGroupId_ORIG;
            TaskGroupIdDirty = false;
            _RootId = _RootId_ORIG;
            RootIdDirty = false;
            _SourceEventId = _SourceEventId_ORIG;
            SourceEventIdDirty = false;
            _LocationId = _LocationId_ORIG;
            LocationIdDirty = false;
            _CreationTimestamp = _CreationTimestamp_ORIG;
            CreationTimestampDirty = false;
            dirty = false;
            markForDelete = false;
        }

		/// <summary>
        /// Method for inserting a TaskGroupInstance record or updating it if it exists.
        /// </summary>
        public InsertResults InsertOrUpdate(Database database)
        {
            InsertResults results = null;
            bool dbInsert = true;
            string test = String.Format("SELECT COUNT(*) FROM TaskGroupInstance ");
            test += " WHERE ";
            test += String.Format(String.Format("TaskGroupInstanceId = {0} ", this.TaskGroupInstanceId));
            DataTable count = database.ExecuteSelect(test);
            if (count.Rows.Count > 0)
            {
                dbInsert = Convert.ToInt32(count.Rows[0][0]) == 0;
            }
            if (dbInsert)
            {
                results = this.Insert(database);
				if (results != null && results.IdentityValid())
                {
                    _TaskGroupInstanceId = (Int32)results.Identity32;
                    _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
                }
                if (results != null)
                {
                    if (results.RowCount > 0)
                    {
                        this.dirty = false;
                    }
                }
            }
            else
            {
                if (this.Update(database))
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

		/// <summary>
        /// Method for inserting a TaskGroupInstance record or updating it if it exists.
        /// </summary>
        public InsertResults InsertOrUpdate()
        {
            InsertResults results = null;
            if(this.mySQLObject != null)
            {
                results = this.InsertOrUpdate(this.mySQLObject);
			}
            else
            {
                throw new Exception("SQLObject is null");
            }
            return results;
        }

		/// <summary>
        /// Method for creating a DELETE statement to remove the current TaskGroupInstance object from the database.
        /// </summary>
        public string CreateDelete()
        {
            string sql = "DELETE FROM TaskGroupInstance ";
            string clause = "";
            sql += " WHERE ";
            clause = String.Format("TaskGroupInstanceId = {0}", this._TaskGroupInstanceId_ORIG != Constants.UNDEFINEDINT ? this._TaskGroupInstanceId_ORIG : this._TaskGroupInstanceId);
            sql += clause;
            return sql;
        }
		
		/// <summary>
        /// Method for removing a TaskGroupInstance record from the database.
        /// </summary>
        public bool Delete(Database database)
        {
            bool results = true;
            string sql = this.CreateDelete();
            if (sql.Length > 0)
            {
                results = database.ExecuteDelete(sql) > 0;
            }
            return results;
        }

		/// <summary>
        /// Method for deleting a TaskGroupInstance record from the database (the current object).
        /// </summary>
        public bool Delete()
        {
            bool results = false;
            if(this.mySQLObject != null)
            {
                results = this.Delete(this.mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return results;
        }

		/// <summary>
        /// Static method for deleting TaskGroupInstance records using a where clause.
        /// </summary>
        public static bool Delete(Database database, string where)
        {
            bool results = true;
            string sql = String.Format("DELETE FROM TaskGroupInstance WHERE {0}", where);
            if (sql.Length > 0)
            {
                results = database.ExecuteDelete(sql) > 0;
            }
            return results;
        }

        /// <summary>
        /// Method for deleting TaskGroupInstance record(s) (the current object) using a where clause.
        /// </summary>
        public bool Delete(string where)
        {
            bool results = false;
            if(this.mySQLObject != null)
            {
                results = TaskGroupInstance.Delete(this.mySQLObject, where);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return results;
        }
    }
}
