using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace SYTENEX.REF.Models
{	///<summary>
	/// The vTaskGroupInstance object
	///</summary>
	public class vTaskGroupInstance
{
	// Private member for logical state management
	private bool dirty;

	// Private member for logical state management
	private bool markForDelete;

	// A place for a service (such as a database service) to be saved wiht the object.
	private CommonLibrary.Database.Database mySQLObject;

	// Holding area for all the column names in a primary list for programmatic use.
	private string[] ColumnNames = new string[] {"TaskGroupInstanceId","RootId","CreationTimestamp","TaskGroupId","Tasks"};

	// Column name used by DataRow statements
	private const string TaskGroupInstanceIdAlias = "TaskGroupInstanceId";

	// Column name used by DataRow statements
	private const string RootIdAlias = "RootId";

	// Column name used by DataRow statements
	private const string CreationTimestampAlias = "CreationTimestamp";

	// Column name used by DataRow statements
	private const string TaskGroupIdAlias = "TaskGroupId";

	// Column name used by DataRow statements
	private const string TasksAlias = "Tasks";

	// Normal value of TaskGroupInstanceId
	private int _TaskGroupInstanceId = Constants.UNDEFINEDINT;

	// Original value of TaskGroupInstanceId
	private int _TaskGroupInstanceId_ORIG = Constants.UNDEFINEDINT;

	// Official set/get
	private bool Dirty { get { return dirty; } }

	// Official set/get
	private bool MarkForDelete { get { return markForDelete; } set { markForDelete = value; } }

	// Normal value of RootId
	private int? _RootId;

	// Original value of RootId
	private int? _RootId_ORIG;

	// Normal value of CreationTimestamp
	private DateTime _CreationTimestamp = Constants.UNDEFINEDTIME;

	// Original value of CreationTimestamp
	private DateTime _CreationTimestamp_ORIG = Constants.UNDEFINEDTIME;

	// Normal value of TaskGroupId
	private int? _TaskGroupId;

	// Original value of TaskGroupId
	private int? _TaskGroupId_ORIG;

	// Normal value of Tasks
	private string _Tasks;

	// Original value of Tasks
	private string _Tasks_ORIG;

	// Flag to indicate something in the object is dirty - TaskGroupInstanceId
	private bool TaskGroupInstanceIdDirty;

	// Official set/get
	public int TaskGroupInstanceId
	{
		get
		{
			return _TaskGroupInstanceId;
		}
		set
		{
			_TaskGroupInstanceId = value;
			this.dirty = true;
			this.TaskGroupInstanceIdDirty = true;

		}
	}

	// Flag to indicate something in the object is dirty - RootId
	private bool RootIdDirty;

	// Official set/get
	public int? RootId
	{
		get
		{
			return _RootId;
		}
		set
		{
			_RootId = value;
			this.dirty = true;
			this.RootIdDirty = true;

		}
	}

	// Flag to indicate something in the object is dirty - CreationTimestamp
	private bool CreationTimestampDirty;

	// Official set/get
	public DateTime CreationTimestamp
	{
		get
		{
			return _CreationTimestamp;
		}
		set
		{
			_CreationTimestamp = value;
			this.dirty = true;
			this.CreationTimestampDirty = true;

		}
	}

	// Flag to indicate something in the object is dirty - TaskGroupId
	private bool TaskGroupIdDirty;

	// Official set/get
	public int? TaskGroupId
	{
		get
		{
			return _TaskGroupId;
		}
		set
		{
			_TaskGroupId = value;
			this.dirty = true;
			this.TaskGroupIdDirty = true;

		}
	}

	// Flag to indicate something in the object is dirty - Tasks
	private bool TasksDirty;

	// The TasksMaxLength member is used to get the maximum length of the column.
	public static readonly int TasksMaxLength = -1;

	// Official set/get
	public string Tasks
	{
		get
		{
			return _Tasks;
		}
		set
		{
			_Tasks = CommonLibrary.StringExtention.Left(value, -1);
			this.dirty = true;
			this.TasksDirty = true;

		}
	}

	// The ResetRecord method is used to make the original value equal to whatever fields were marked as dirty.
	public void ResetRecord()
	{
		_TaskGroupInstanceId = _TaskGroupInstanceId_ORIG;
		TaskGroupInstanceIdDirty = false;
		_RootId = _RootId_ORIG;
		RootIdDirty = false;
		_CreationTimestamp = _CreationTimestamp_ORIG;
		CreationTimestampDirty = false;
		_TaskGroupId = _TaskGroupId_ORIG;
		TaskGroupIdDirty = false;
		_Tasks = _Tasks_ORIG;
		TasksDirty = false;
		dirty = false;
		markForDelete = false;
	}

	/// <summary>Resolves actual column names from a DataRow, including any assigned aliases</summary>
	/// <param name="sourceRow">The DataRow object to resolve against.</param>
	/// <param name="aliases">A collection of tuples mapping (original - alias) naming.</param>
	/// <returns>A dictionary-based mapping (derived followed by original names)</returns>
	public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
	{
		int mapLength;
		int i, j;

		string colName = "";

		Dictionary<string, string> map = new Dictionary<string, string>();

		// The majority of the time, the actual column names will exactly match the derived ones, but for 
		// the sake of sanity we will always check.
		if (sourceRow.Table.Columns.Count > ColumnNames.Length)
		{
			i = 0;
			j = 0;
			mapLength = sourceRow.Table.Columns.Count;
			while (i < mapLength && j < ColumnNames.Length)
			{
				colName = GetAlias(aliases, ColumnNames[j]);
				if (sourceRow.Table.Columns[i].ColumnName.StartsWith(colName))
				{
					map.Add(ColumnNames[j], sourceRow.Table.Columns[i].ColumnName);
					i++;
					j++;
				}
				else
				{
					if (j == 0) i++;
					j = 0;
					map.Clear();
				}
			}

			if (j != ColumnNames.Length)
			{
				map.Clear();
			}
		}

		// If there is a 1-for-1, we will end up here.
		if (map.Count == 0)
		{
			foreach (string columnName in ColumnNames)
			{
				map.Add(columnName, GetAlias(aliases, columnName));
			}
		}

		return map;
	}

	/// <summary>Finds the alias for a column name  and returns its alias. Otherwise, returns the orignal value</summary>
	/// <param name="aliases">A collection of tuples mapping (original - alias) naming.</param>
	/// <param name="columnName">A column name to check.</param>
	/// <returns></returns>
	public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
	{
		if (aliases != null)
		{
			Tuple<string, string>? aliasMap = Array.Find(aliases, x => x.Item1 == columnName);
			columnName = aliasMap != null ? aliasMap.Item2 : columnName;
		}

		return columnName;
	}

	// Constructor - taking nothing returns an empty object.
	public vTaskGroupInstance()
	{
	}

	// Constructor - taking a database object will give this object such awareness, enabling actions saying "Save(), Delete(), Update()"
	public vTaskGroupInstance(CommonLibrary.Database.Database database)
	{
		this.mySQLObject = database;
	}

	// Constructor - copy a vTaskGroupInstance object
	public vTaskGroupInstance(vTaskGroupInstance source)
	{
		this._TaskGroupInstanceId = source.TaskGroupInstanceId;
		_TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
		this._RootId = source.RootId;
		_RootId_ORIG = _RootId;
		this._CreationTimestamp = source.CreationTimestamp;
		_CreationTimestamp_ORIG = _CreationTimestamp;
		this._TaskGroupId = source.TaskGroupId;
		_TaskGroupId_ORIG = _TaskGroupId;
		this._Tasks = source.Tasks;
		_Tasks_ORIG = _Tasks;
		mySQLObject = source.mySQLObject;
	}

	// Constructor - take a data row result object and interpret the contents into its member variables.
	public vTaskGroupInstance(DataRow sourceRow, params Tuple<string, string>[] aliases)
	{
		string colName = "";

		// Map column names/aliases to actual DataRow names.
		Dictionary<string, string>? map = ResolveColumns(sourceRow, aliases);

		// Since map is unchanging, we can optimize by knowing the exceptions will never happen, thus avoiding the exception throwing penalty/
		if (map != null)
		{
			map.TryGetValue(TaskGroupInstanceIdAlias, out colName);
			if(sourceRow.Table.Columns[colName]!=null)
			{
				_TaskGroupInstanceId = sourceRow.Field<int>(colName);
			}
			_TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;

			map.TryGetValue(RootIdAlias, out colName);
			if(sourceRow.Table.Columns[colName]!=null)
			{
				_RootId = sourceRow.Field<int?>(colName);
			}
			_RootId_ORIG = _RootId;

			map.TryGetValue(CreationTimestampAlias, out colName);
			if(sourceRow.Table.Columns[colName]!=null)
			{
				_CreationTimestamp = sourceRow.Field<DateTime>(colName);
			}
			_CreationTimestamp_ORIG = _CreationTimestamp;

			map.TryGetValue(TaskGroupIdAlias, out colName);
			if(sourceRow.Table.Columns[colName]!=null)
			{
				_TaskGroupId = sourceRow.Field<int?>(colName);
			}
			_TaskGroupId_ORIG = _TaskGroupId;

			map.TryGetValue(TasksAlias, out colName);
			if(sourceRow.Table.Columns[colName]!=null)
			{
				_Tasks = sourceRow.Field<string>(colName);
			}
			_Tasks_ORIG = _Tasks;

		}

	}

	// Constructor - take a database and and data row object
	public vTaskGroupInstance(CommonLibrary.Database.Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
	{
		string colName = "";

		// Map column names/aliases to actual DataRow names.
		Dictionary<string, string>? map = ResolveColumns(sourceRow, aliases);

		// Since map is unchanging, we can optimize by knowing the exceptions will never happen, thus avoiding the exception throwing penalty/
		if (map != null)
		{
			mySQLObject = database;
			map.TryGetValue(TaskGroupInstanceIdAlias, out colName);
			if(sourceRow.Table.Columns[colName]!=null)
			{
				_TaskGroupInstanceId = sourceRow.Field<int>(colName);
			}
			_TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;

			map.TryGetValue(RootIdAlias, out colName);
			if(sourceRow.Table.Columns[colName]!=null)
			{
				_RootId = sourceRow.Field<int?>(colName);
			}
			_RootId_ORIG = _RootId;

			map.TryGetValue(CreationTimestampAlias, out colName);
			if(sourceRow.Table.Columns[colName]!=null)
			{
				_CreationTimestamp = sourceRow.Field<DateTime>(colName);
			}
			_CreationTimestamp_ORIG = _CreationTimestamp;

			map.TryGetValue(TaskGroupIdAlias, out colName);
			if(sourceRow.Table.Columns[colName]!=null)
			{
				_TaskGroupId = sourceRow.Field<int?>(colName);
			}
			_TaskGroupId_ORIG = _TaskGroupId;

			map.TryGetValue(TasksAlias, out colName);
			if(sourceRow.Table.Columns[colName]!=null)
			{
				_Tasks = sourceRow.Field<string>(colName);
			}
			_Tasks_ORIG = _Tasks;

		}

	}

	// Select one row from the database
	public static vTaskGroupInstance? SelectOne(CommonLibrary.Database.Database database)
	{
		vTaskGroupInstance? item = null;

		// Select a single row
		string sql = "SELECT * FROM vTaskGroupInstance";
		DataTable dt = database.ExecuteSelect(sql);
		if (dt.Rows.Count > 0)
		{
			item = new vTaskGroupInstance(dt.Rows[0]);
			item.mySQLObject = database;
		}

		return item;
	}

	// Select scalar values from the database
	public static void SelectMax()
	{
	}

	// Select many instances of this table
	public static List<vTaskGroupInstance> SelectMany(CommonLibrary.Database.Database database, string where="", string orderBy="", int rowCount=0 )
	{
		List<vTaskGroupInstance> results = new List<vTaskGroupInstance>();

		// Build the select statement
		string sql = "";
		if (rowCount > 0)
		{
			if (where.Length > 0)
			{
				sql = $"SELECT TOP {rowCount} * FROM vTaskGroupInstance WHERE {where}";
			}
			else
			{
				sql = $"SELECT TOP {rowCount} * FROM vTaskGroupInstance";
			}
		}
		else
		{
			if (where.Length > 0)
			{
				sql = $"SELECT * FROM vTaskGroupInstance WHERE {where}";
			}
			else
			{
				sql = $"SELECT * FROM vTaskGroupInstance";
			}
		}

		if (orderBy.Length > 0)
		{
			sql += $" ORDER BY {orderBy}";
		}

		DataTable dt = database.ExecuteSelect(sql);
		foreach( DataRow dataRow in dt.Rows )
		{
			vTaskGroupInstance item = new vTaskGroupInstance(dataRow);
			item.mySQLObject = database;
			results.Add(item);
		}

		return results;
	}

	public string CreateInsert()
	{
		string sql = "INSERT INTO vTaskGroupInstance";
		string columns = "(";
		string values = " VALUES (";
		string separator = "";

		if (TaskGroupInstanceIdDirty)
		{
			columns += $"{separator}TaskGroupInstanceId";
			values += $"{separator}{_TaskGroupInstanceId}";
			separator = ",";
		}
		if (RootIdDirty)
		{
			columns += $"{separator}RootId";
			if (!_RootId.HasValue)
			{
				values += $"{separator}null";
			}
			else
			{
				values += $"{separator}{_RootId}";
			}
			separator = ",";
		}
		if (CreationTimestampDirty)
		{
			columns += $"{separator}CreationTimestamp";
			values += $"{separator}'{_CreationTimestamp.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
			separator = ",";
		}
		if (TaskGroupIdDirty)
		{
			columns += $"{separator}TaskGroupId";
			if (!_TaskGroupId.HasValue)
			{
				values += $"{separator}null";
			}
			else
			{
				values += $"{separator}{_TaskGroupId}";
			}
			separator = ",";
		}
		if (TasksDirty)
		{
			columns += $"{separator}Tasks";
			string tempTasks = Tasks;
			tempTasks = tempTasks?.Replace("'", "''");
			values += tempTasks == null ? $"{separator}null" : $"{separator}'{tempTasks}'";
			separator = ",";
		}
		if (separator.Length == 0) return "";
		sql += columns + ")";
		sql += values+ ")";
		return sql;
	}

	// Save the instance
	public CommonLibrary.Database.InsertResults? Insert(CommonLibrary.Database.Database database)
	{
		CommonLibrary.Database.InsertResults? results=null;

			string sql = CreateInsert();
			if(sql.Length>0)
			{
				results = database.ExecuteInsert(sql);
				if((results !=null) && (results.RowCount>0))
				{
					dirty=false;
					TaskGroupInstanceIdDirty = false;
					RootIdDirty = false;
					CreationTimestampDirty = false;
					TaskGroupIdDirty = false;
					TasksDirty = false;
					_TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
					_RootId_ORIG = _RootId;
					_CreationTimestamp_ORIG = _CreationTimestamp;
					_TaskGroupId_ORIG = _TaskGroupId;
					_Tasks_ORIG = _Tasks;
				}
			}


		return results;
	}

	// Save the instance, without specifyinging a database service
	public CommonLibrary.Database.InsertResults? Insert()
	{
		CommonLibrary.Database.InsertResults? results=null;

		if (this.mySQLObject != null)
		{
			results = Insert(mySQLObject);
		}
		else
		{
			throw new Exception("SQLObject is null");
		}

		return results;
	}
	public string CreateUpdate()
	{
		string delimiter = "";
		string columnList = "";
		string sql = "";
		if (dirty)
		{
			dirty = false;
			sql = "UPDATE vTaskGroupInstance SET ";
			if (TaskGroupInstanceIdDirty)
			{
				dirty = true;
				columnList = $"{delimiter}TaskGroupInstanceId = {_TaskGroupInstanceId}";
				delimiter = ",";
				sql += columnList;
			}
			if (RootIdDirty)
			{
				dirty = true;
				if (!_RootId.HasValue)
				{
					columnList = $"{delimiter}RootId = NULL";
				}
				else
				{
					columnList = $"{delimiter}RootId = {_RootId}";
				}
				delimiter = ",";
				sql += columnList;
			}
			if (CreationTimestampDirty)
			{
				dirty = true;
				if(_CreationTimestamp==Constants.UNDEFINEDTIME)
				{
					
				columnList = $"{delimiter}CreationTimestamp = NULL";
				}
				else
				{
					
				columnList = $"{delimiter}CreationTimestamp = '{_CreationTimestamp.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
				}
				delimiter = ",";
				sql += columnList;
			}
			if (TaskGroupIdDirty)
			{
				dirty = true;
				if (!_TaskGroupId.HasValue)
				{
					columnList = $"{delimiter}TaskGroupId = NULL";
				}
				else
				{
					columnList = $"{delimiter}TaskGroupId = {_TaskGroupId}";
				}
				delimiter = ",";
				sql += columnList;
			}
			if (TasksDirty)
			{
				dirty = true;
				if(_Tasks == null)
				{
					
				columnList = $"{delimiter}Tasks = NULL";
				}
				else
				{
					string tempTasks = Tasks;
					tempTasks = tempTasks.Replace("'", "''");
					columnList = $"{delimiter}Tasks = '{tempTasks}'";
				}
				delimiter = ",";
				sql += columnList;
			}
		}

		if (!dirty)
		{
			sql = "";
		}
		return sql;
	}

	// UpdateNoWhereClause
	public Boolean UpdateNoWhereClause(CommonLibrary.Database.Database database)
	{
		Boolean results = true;

		string sql = CreateUpdate();
		if(sql.Length>0)
		{
			results = (database.ExecuteUpdate( sql ) > 0);
			if(results)
			{
				dirty=false;
				TaskGroupInstanceIdDirty = false;
				RootIdDirty = false;
				CreationTimestampDirty = false;
				TaskGroupIdDirty = false;
				TasksDirty = false;
				_TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
				_RootId_ORIG = _RootId;
				_CreationTimestamp_ORIG = _CreationTimestamp;
				_TaskGroupId_ORIG = _TaskGroupId;
				_Tasks_ORIG = _Tasks;
			}
		}
 

		return results;
	}

	// UpdateNoWhereClause
	public Boolean UpdateNoWhereClause()
	{
		Boolean results = false;

		if (this.mySQLObject != null)
		{
			results = UpdateNoWhereClause(mySQLObject);
		}
		else
		{
			throw new Exception("SQLObject is null");
		}

		return results;
	}

	public Boolean Update(CommonLibrary.Database.Database database, string where)
	{
		bool results = true;
		string delimiter = "";
		string columnList = "";
		string sql = "UPDATE vTaskGroupInstance SET ";

		if (this._TaskGroupInstanceId != this._TaskGroupInstanceId_ORIG)
		{
			columnList = $"{delimiter}TaskGroupInstanceId = {_TaskGroupInstanceId}";
			delimiter = ",";
			sql += columnList;
		}		if (this._RootId != this._RootId_ORIG)
		{
			columnList = $"{delimiter}RootId = {_RootId?.ToString() ?? "NULL"}";
			delimiter = ",";
			sql += columnList;
		}		if (this._CreationTimestamp != this._CreationTimestamp_ORIG)
		{
			columnList = $"{delimiter}CreationTimestamp = '{_CreationTimestamp.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
			delimiter = ",";
			sql += columnList;
		}		if (this._TaskGroupId != this._TaskGroupId_ORIG)
		{
			columnList = $"{delimiter}TaskGroupId = {_TaskGroupId?.ToString() ?? "NULL"}";
			delimiter = ",";
			sql += columnList;
		}		if (this._Tasks != this._Tasks_ORIG)
		{
			string tempTasks = Tasks;
			tempTasks = tempTasks?.Replace("'", "''");
			columnList = tempTasks == null ? $"{delimiter}Tasks = NULL" : $"{delimiter}Tasks = '{tempTasks}'";
			delimiter = ",";
			sql += columnList;
		}
		sql += " ";
		sql += where;
		if(delimiter.Length>0)
		{
			results = (database.ExecuteUpdate( sql ) > 0);
		}

		return results;
	}

	// UpdateOrInsert 
	public CommonLibrary.Database.InsertResults? InsertOrUpdateNoWhereClause(CommonLibrary.Database.Database database)
	{
		CommonLibrary.Database.InsertResults? results=null;
		bool insert = true;

		string sql = $"SELECT COUNT(*) FROM vTaskGroupInstance ";
		DataTable dt = database.ExecuteSelect(sql);
		if (dt.Rows.Count > 0)
		{
			insert = (Convert.ToInt32(dt.Rows[0][0])==0);
		}
		if(insert)
		{
			results = Insert(database);
			if (results != null) results.IdentityValid();
			if((results!=null) && (results.RowCount>0))
			{
				dirty=false;
			}
		}
		else
		{
			if(UpdateNoWhereClause(database))
			{
				results = new CommonLibrary.Database.InsertResults(1);
				dirty=false;
			}
			else
			{
				results = new CommonLibrary.Database.InsertResults(0);
			}
		}

		
		return results;
	}

	// InsertOrUpdateNoWhereClause
	public CommonLibrary.Database.InsertResults? InsertOrUpdateNoWhereClause()
	{
		CommonLibrary.Database.InsertResults? results=null;

		if (this.mySQLObject != null)
		{
			results = InsertOrUpdateNoWhereClause(this.mySQLObject);
		}
		else
		{
			throw new Exception("SQLObject is null");
		}

		return results;
	}
		public string CreateDelete()
	{
		string sql = "DELETE FROM vTaskGroupInstance ";
		string delimiter = "";
		if (delimiter.Length == 0) 
		{
			throw new Exception("No unique key exists for this table.  Cannot call CreateDelete");
		}	
		return sql;
	}

	// DeleteNoWhereClause
	public Boolean DeleteNoWhereClause(CommonLibrary.Database.Database database)
	{
		Boolean results = true;

			string sql = CreateDelete();
			if(sql.Length>0)
			{
				results = (database.ExecuteDelete(sql) > 0 );
			}


		return results;
	}

	// DeleteNoWhereClause
	public Boolean DeleteNoWhereClause()
	{
		Boolean results = false;

		if (this.mySQLObject != null)
		{
			results = DeleteNoWhereClause(mySQLObject);
		}
		else
		{
			throw new Exception("SQLObject is null");
		}

		return results;
	}

	// Delete
	public static Boolean Delete(CommonLibrary.Database.Database database, string where)
	{
		bool results = true;
		string sql = $"DELETE FROM vTaskGroupInstance WHERE {where}";

		if(sql.Length>0)
		{
			results = ( database.ExecuteDelete(sql) > 0);
		}

		return results;
	}

	// Delete
	public Boolean Delete(string where)
	{
		Boolean results = false;

		if (this.mySQLObject != null)
		{
			results = Delete(this.mySQLObject, where);
		}
		else
		{
			throw new Exception("SQLObject is null");
		}

		return results;
	}
}
}
