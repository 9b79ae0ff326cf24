/*
 * Maps one row of the vTaskGroupInstance view to an object and builds SQL text for it by string
 * concatenation. Rows come in through the DataRow constructors, which call ResolveColumns to find
 * the five column names, or through SelectOne and SelectMany, which also attach the Database that
 * the parameterless overloads use. Each property setter marks its column dirty, and each loaded
 * value is kept in an _ORIG copy. CreateInsert and CreateUpdate emit only the dirty columns,
 * Update(database, where) emits the columns that differ from their copies, and a successful Insert
 * or UpdateNoWhereClause clears the flags and refreshes the copies that ResetRecord rolls back to.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using CommonLibrary;
using CommonLibrary.Database;
using System.Data;

namespace SYTENEX.REF.Models
{
    public class vTaskGroupInstance
	{
		#region Constant Data

        public static readonly int TasksMaxLength = -1;
		#endregion Constant Data
		#region Attributes

		/// <summary>
		/// dirty is set by every setter. It is cleared by ResetRecord, by a successful save, and by
		/// CreateUpdate when no column flag is set.
		/// </summary>
		private bool dirty = false;
		private bool markForDelete = false;
		private Database mySQLObject;
		/// <summary>
		/// Order matters: when a row has extra columns, ResolveColumns expects these names to
		/// appear as a consecutive run in this order. The array's length of five decides whether
		/// that scan runs at all.
		/// </summary>
		private string[] ColumnNames = new string[] { "TaskGroupInstanceId", "RootId", "CreationTimestamp", "TaskGroupId", "Tasks"
		};
		/// <summary>
		/// Each column has a value field, an _ORIG copy holding the last loaded or saved value, and
		/// a Dirty flag that only its setter sets. The insert and NoWhereClause update paths read
		/// the flags, while Update(database, where) compares each value with its copy instead.
		/// </summary>
		private bool TaskGroupInstanceIdDirty = false;
		/// <summary>
		/// The UNDEFINEDINT and UNDEFINEDTIME defaults stay in place when a loaded row lacks the
		/// column or the object was never loaded.
		/// </summary>
		private int _TaskGroupInstanceId = Constants.UNDEFINEDINT;
		private int _TaskGroupInstanceId_ORIG = Constants.UNDEFINEDINT;
		private int? _RootId = null;
		private int? _RootId_ORIG = null;
		private bool RootIdDirty = false;
		private bool CreationTimestampDirty = false;
		private System.DateTime _CreationTimestamp = Constants.UNDEFINEDTIME;
		private System.DateTime _CreationTimestamp_ORIG = Constants.UNDEFINEDTIME;
		private int? _TaskGroupId = null;
		private int? _TaskGroupId_ORIG = null;
		private bool TaskGroupIdDirty = false;
		private string _Tasks = null;
		private string _Tasks_ORIG = null;
		private bool TasksDirty = false;

		private bool Dirty
		{
			get
			{
				return this.dirty;
			}
		}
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
		/// PK_Property: This property should correspond to the primary key of the table.
		/// </summary>
		public int TaskGroupInstanceId
		{
			get
			{
				return this._TaskGroupInstanceId;
			}
			set
			{
				this._TaskGroupInstanceId = value;
				this.dirty = true;
				this.TaskGroupInstanceIdDirty = true;
			}
		}
		public int? RootId
		{
			get
			{
				return this._RootId;
			}
			set
			{
				this._RootId = value;
				this.dirty = true;
				this.RootIdDirty = true;
			}
		}
		public System.DateTime CreationTimestamp
		{
			get
			{
				return this._CreationTimestamp;
			}
			set
			{
				this._CreationTimestamp = value;
				this.dirty = true;
				this.CreationTimestampDirty = true;
			}
		}
		public int? TaskGroupId
		{
			get
			{
				return this._TaskGroupId;
			}
			set
			{
				this._TaskGroupId = value;
				this.dirty = true;
				this.TaskGroupIdDirty = true;
			}
		}
		public string Tasks
		{
			get
			{
				return this._Tasks;
			}
			set
			{
				this._Tasks = value.Left(-1);
				this.dirty = true;
				this.TasksDirty = true;
			}
		}

		#endregion Data

        #region Methods

        /// <summary>
        /// Restores every column to its _ORIG copy and clears all flags, including markForDelete.
        /// After a load this discards edits; after a successful save the values are already equal
        /// to their copies.
        /// </summary>
        public void ResetRecord()
		{
			this._TaskGroupInstanceId = this._TaskGroupInstanceId_ORIG;
			this.TaskGroupInstanceIdDirty = false;
			this._RootId = this._RootId_ORIG;
			this.RootIdDirty = false;
			this._CreationTimestamp = this._CreationTimestamp_ORIG;
			this.CreationTimestampDirty = false;
			this._TaskGroupId = this._TaskGroupId_ORIG;
			this.TaskGroupIdDirty = false;
			this._Tasks = this._Tasks_ORIG;
			this.TasksDirty = false;
			this.dirty = false;
			this.markForDelete = false;
		}
		/// <summary>
		/// original constructor
		/// </summary>
		public vTaskGroupInstance()
		{
		}
		/// <summary>
		/// Gives an empty record a database so the parameterless Insert, Update and Delete
		/// overloads can be called on it; every column keeps its default.
		/// </summary>
		public vTaskGroupInstance(Database database)
		{
			this.mySQLObject = database;
		}
		/// <summary>
		/// New constructor
		/// </summary>
		/// <param name="source"></param>
		public vTaskGroupInstance(vTaskGroupInstance source)
		{
			// The source values become the new originals, so the copy starts with no dirty flags
			// and produces no INSERT or UPDATE text until a setter is used. The database reference
			// is shared, not cloned.
			this._TaskGroupInstanceId = source.TaskGroupInstanceId;
			this._TaskGroupInstanceId_ORIG = this._TaskGroupInstanceId;
			this._RootId = source.RootId;
			this._RootId_ORIG = this._RootId;
			this._CreationTimestamp = source.CreationTimestamp;
			this._CreationTimestamp_ORIG = this._CreationTimestamp;
			this._TaskGroupId = source.TaskGroupId;
			this._TaskGroupId_ORIG = this._TaskGroupId;
			this._Tasks = source.Tasks;
			this._Tasks_ORIG = this._Tasks;
			this.mySQLObject = source.mySQLObject;
		}
		/// <summary>
		/// Load by Row.
		/// compatibile with sproc results
		/// </summary>
		/// <param name="sourceRow"></param>
		public vTaskGroupInstance(DataRow sourceRow, params Tuple<string,string>[] aliases)
		{
            // ResolveColumns returns a dictionary with all five keys, so each TryGetValue finds
            // its key. A column the row's table lacks is skipped by the null check and keeps its
            // default, and the _ORIG copy is still set, so every field starts clean.
            string column = "";
            Dictionary<string, string> columns = ResolveColumns(sourceRow, aliases);
            if ( columns != null )
            {
                columns.TryGetValue("TaskGroupInstanceId", out column);
                if (sourceRow.Table.Columns[column] != null)
                {
                    this._TaskGroupInstanceId = (int)sourceRow.Field<int>(column);
                }
                this._TaskGroupInstanceId_ORIG = this._TaskGroupInstanceId;
                columns.TryGetValue("RootId", out column);
                if (sourceRow.Table.Columns[column] != null)
                {
                    this._RootId = (int?)sourceRow.Field<int?>(column);
                }
                this._RootId_ORIG = this._RootId;
                columns.TryGetValue("CreationTimestamp", out column);
                if (sourceRow.Table.Columns[column] != null)
                {
                    this._CreationTimestamp = (System.DateTime)sourceRow.Field<System.DateTime>(column);
                }
                this._CreationTimestamp_ORIG = this._CreationTimestamp;
                columns.TryGetValue("TaskGroupId", out column);
                if (sourceRow.Table.Columns[column] != null)
                {
                    this._TaskGroupId = (int?)sourceRow.Field<int?>(column);
                }
                this._TaskGroupId_ORIG = this._TaskGroupId;
                columns.TryGetValue("Tasks", out column);
                if (sourceRow.Table.Columns[column] != null)
                {
                    this._Tasks = (string)sourceRow.Field<string>(column);
                }
                this._Tasks_ORIG = this._Tasks;
            }
        }
		/// <summary>
		/// Load by Row.
		/// compatibile with sproc results
		/// Gives this object a connection to the mySQLObject.
		/// </summary>
		/// <param name="database"></param>
		/// <param name="sourceRow"></param>
		public vTaskGroupInstance(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
		{
            // Same mapping as the constructor without a database, except that the Database is
            // stored so the record can save itself through the parameterless overloads.
            string column = "";
            Dictionary<string, string> columns = ResolveColumns(sourceRow, aliases);
            if (columns != null)
            {
                this.mySQLObject = database;
                columns.TryGetValue("TaskGroupInstanceId", out column);
                if (sourceRow.Table.Columns[column] != null)
                {
                    this._TaskGroupInstanceId = (int)sourceRow.Field<int>(column);
                }
                this._TaskGroupInstanceId_ORIG = this._TaskGroupInstanceId;
                columns.TryGetValue("RootId", out column);
                if (sourceRow.Table.Columns[column] != null)
                {
                    this._RootId = (int?)sourceRow.Field<int?>(column);
                }
                this._RootId_ORIG = this._RootId;
                columns.TryGetValue("CreationTimestamp", out column);
                if (sourceRow.Table.Columns[column] != null)
                {
                    this._CreationTimestamp = (System.DateTime)sourceRow.Field<System.DateTime>(column);
                }
                this._CreationTimestamp_ORIG = this._CreationTimestamp;
                columns.TryGetValue("TaskGroupId", out column);
                if (sourceRow.Table.Columns[column] != null)
                {
                    this._TaskGroupId = (int?)sourceRow.Field<int?>(column);
                }
                this._TaskGroupId_ORIG = this._TaskGroupId;
                columns.TryGetValue("Tasks", out column);
                if (sourceRow.Table.Columns[column] != null)
                {
                    this._Tasks = (string)sourceRow.Field<string>(column);
                }
                this._Tasks_ORIG = this._Tasks;
            }
        }

        /// <summary>
        /// Maps each of the five column names to the name actually used in the row. When the row's
        /// table has more than five columns, as from a join, it looks for five consecutive columns
        /// whose names start with each expected name, after alias substitution, in order.
        /// Otherwise, or if no full run is found, each name maps to its alias or to itself.
        /// </summary>
        public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
        {
            string check = "";
            Dictionary<string, string> d = new Dictionary<string, string>();
            // jump through hoops to see if this is a generic query or not...
            if (sourceRow.Table.Columns.Count > this.ColumnNames.Length)
            {
                int i = 0;
                int iMax = sourceRow.Table.Columns.Count;
                int j = 0;
                int jMax = ColumnNames.Length;
                // j counts how many names of the current run have matched. For columns [X,
                // TaskGroupInstanceId, RootId, CreationTimestamp, TaskGroupId, Tasks, Y], column 0
                // fails with j = 0, so i moves to 1; columns 1 to 5 then match, and the loop ends
                // with j = 5.
                while (i < iMax && j < jMax)
                {
                    check = GetAlias(aliases, this.ColumnNames[j]);
                    if (sourceRow.Table.Columns[i].ColumnName.StartsWith(check))
                    {
                        d.Add(this.ColumnNames[j], sourceRow.Table.Columns[i].ColumnName);
                        ++i;
                        ++j;
                    }
                    else
                    {
                        // On a mismatch part way through a run, i is not advanced, so the same
                        // column is retried against the first name as the start of a new run.
                        if (j == 0) ++i;
                        j = 0;
                        d.Clear();
                    }
                }
                // A run cut off by the end of the columns is discarded. The dictionary is
                // therefore either complete from the scan or filled by the fallback below.
                if (j != this.ColumnNames.Length)
                {
                    d.Clear();
                }
            }
            // Fall through.  If we found an even match, this will be skipped.
            if (d.Count == 0)
            {
                // Used for rows with five or fewer columns. The names are not checked against the
                // table here, so absent columns are handled by the constructors' null checks.
                foreach (string name in this.ColumnNames)
                {
                    d.Add(name, GetAlias(aliases, name));
                }
            }
            return d;
        }

        /// <summary>
        /// Each tuple maps a column name (Item1) to the name used in the result (Item2), and the
        /// first matching tuple wins. A null array or no match returns the name unchanged.
        /// </summary>
        public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
        {
            if (aliases != null)
            {
                Tuple<string, string> temp = Array.Find(aliases, x => x.Item1 == columnName);
                columnName = temp != null ? temp.Item2 : columnName;
            }
            return columnName;
        }


        /// <summary>
        /// Runs an unfiltered SELECT and builds the record from the first row returned, or returns
        /// null when the view is empty. Which row comes first is left to the database.
        /// </summary>
        public static vTaskGroupInstance SelectOne(Database database)
		{
			vTaskGroupInstance returnData = null;
			string mySQL = "SELECT * FROM vTaskGroupInstance";
			DataTable results = database.ExecuteSelect(mySQL);
			if( results.Rows.Count > 0)
			{
				returnData = new vTaskGroupInstance(results.Rows[0]);
				returnData.mySQLObject = database;
			}
			return returnData;
		}
		public static void SelectMax()
		{
		}
		/// <summary>
		/// where and orderBy are inserted verbatim without their keywords, and a rowCount above
		/// zero adds TOP n. For example, where "RootId = 3", orderBy "CreationTimestamp" and
		/// rowCount 10 give SELECT TOP 10 * FROM vTaskGroupInstance WHERE RootId = 3 ORDER BY
		/// CreationTimestamp.
		/// </summary>
		public static List<vTaskGroupInstance> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
		{
			List<vTaskGroupInstance> returnData = new List<vTaskGroupInstance>();
			string mySQL = "";
			if (rowCount > 0 )
			{
				if (where.Length > 0 )
				{
					mySQL = string.Format("SELECT TOP {0} * FROM vTaskGroupInstance WHERE {1}", rowCount, where);
				}
				else
				{
					mySQL = string.Format("SELECT TOP {0} * FROM vTaskGroupInstance", rowCount);
				}
			}
			else
			{
				if (where.Length > 0 )
				{
					mySQL = string.Format("SELECT * FROM vTaskGroupInstance WHERE {0}", where);
				}
				else
				{
					mySQL = string.Format("SELECT * FROM vTaskGroupInstance");
				}
			}
			if (orderBy.Length > 0)
			{
				mySQL += string.Format(" ORDER BY {0}", orderBy);
			}
			DataTable results = database.ExecuteSelect(mySQL);
			foreach( DataRow row in results.Rows )
			{
				vTaskGroupInstance temp = new vTaskGroupInstance(row);
				temp.mySQLObject = database;
				returnData.Add(temp);
			}
			return returnData;
		}
		/// <summary>
		/// Lists only the columns whose flag is set, in declaration order. commaNeeded also records
		/// whether any column was added, and the method returns an empty string when none was.
		/// </summary>
		public string CreateInsert()
		{
			string returnData = "INSERT INTO vTaskGroupInstance";
			string columns = "(";
			string values = " VALUES (";
			string commaNeeded = "";
			if (this.TaskGroupInstanceIdDirty)
			{
				columns += string.Format("{0}TaskGroupInstanceId", commaNeeded);
				values += string.Format("{0}{1}", commaNeeded, this._TaskGroupInstanceId);
				commaNeeded = ",";
			}
			if (this.RootIdDirty)
			{
				columns += string.Format("{0}RootId", commaNeeded);
				if (this._RootId == null)
				{
					values += string.Format("{0}null", commaNeeded);
				}
				else
				{
					values += string.Format("{0}{1}", commaNeeded, this._RootId);
				}
				commaNeeded = ",";
			}
			if (this.CreationTimestampDirty)
			{
				columns += string.Format("{0}CreationTimestamp", commaNeeded);
				// The timestamp is written as ISO 8601 text with milliseconds using the invariant
				// culture, so the text does not depend on the current thread's culture.
				values += string.Format("{0}'{1}'", commaNeeded, this._CreationTimestamp.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
				commaNeeded = ",";
			}
			if (this.TaskGroupIdDirty)
			{
				columns += string.Format("{0}TaskGroupId", commaNeeded);
				if (this._TaskGroupId == null)
				{
					values += string.Format("{0}null", commaNeeded);
				}
				else
				{
					values += string.Format("{0}{1}", commaNeeded, this._TaskGroupId);
				}
				commaNeeded = ",";
			}
			if (this.TasksDirty)
			{
				columns += string.Format("{0}Tasks", commaNeeded);
				string valueTasks = this.Tasks;
				// Single quotes are doubled so the value stays inside the SQL string literal; a
				// null Tasks becomes the keyword null.
				valueTasks = valueTasks?.Replace("'", "''");
				values += valueTasks == null ? string.Format("{0}null", commaNeeded) : string.Format("{0}'{1}'", commaNeeded, valueTasks);
				commaNeeded = ",";
			}
			returnData += columns + ")";
			returnData += values + ")";
			return commaNeeded.Length > 0 ? returnData : "";
		}
		/// <summary>
		/// Runs the generated INSERT. Only when at least one row is reported does it clear every
		/// flag and make the current values the new originals. An empty statement returns null
		/// without calling the database.
		/// </summary>
		public InsertResults Insert(Database database)
		{
			InsertResults returnData = null;
			string mySQL = CreateInsert();
			if ( mySQL.Length > 0 )
			{
				returnData = database.ExecuteInsert(mySQL);
				if (returnData != null && returnData.RowCount > 0)
				{
					this.dirty = false;
					this.TaskGroupInstanceIdDirty = false;
					this.RootIdDirty = false;
					this.CreationTimestampDirty = false;
					this.TaskGroupIdDirty = false;
					this.TasksDirty = false;
					this._TaskGroupInstanceId_ORIG = this._TaskGroupInstanceId;
					this._RootId_ORIG = this._RootId;
					this._CreationTimestamp_ORIG = this._CreationTimestamp;
					this._TaskGroupId_ORIG = this._TaskGroupId;
					this._Tasks_ORIG = this._Tasks;
				}
			}
			return returnData;
		}
		/// <summary>
		/// Uses the Database attached by a constructor or a Select method and throws when none is
		/// attached; the other parameterless overloads follow the same rule.
		/// </summary>
		public InsertResults Insert ()
		{
			InsertResults returnData = null;
			if ( this.mySQLObject != null )
			{
				returnData = Insert(this.mySQLObject);
			}
			else
			{
				throw new System.Exception("SQLObject is null");
			}
			return returnData;
		}
		/// <summary>
		/// Builds an UPDATE with no WHERE clause from the flagged columns, so the statement applies
		/// to every row in the view. It clears dirty and sets it again for each flagged column, so
		/// a record that is dirty but has no flags ends up cleared and yields an empty string.
		/// </summary>
		public string CreateUpdate()
		{
			string returnData = "";
			if ( this.dirty == true )
			{
				this.dirty = false;
				string comma = "";
				string pair = "";
				returnData = "UPDATE vTaskGroupInstance SET ";
				if ( this.TaskGroupInstanceIdDirty == true )
				{
					this.dirty = true;
					pair = string.Format("{0}TaskGroupInstanceId = {1}", comma, this._TaskGroupInstanceId);
					comma = ",";
					returnData += pair;
				}
				if ( this.RootIdDirty == true )
				{
					this.dirty = true;
					if (this._RootId == null )
					{
						pair = string.Format("{0}RootId = NULL", comma, this._RootId);
					}
					else
					{
						pair = string.Format("{0}RootId = {1}", comma, this._RootId);
					}
					comma = ",";
					returnData += pair;
				}
				if ( this.CreationTimestampDirty == true )
				{
					this.dirty = true;
					// The UNDEFINEDTIME default is written as NULL rather than as a timestamp.
					if (this._CreationTimestamp == Constants.UNDEFINEDTIME)
					{
						pair = string.Format("{0}CreationTimestamp = NULL", comma, this._CreationTimestamp);
					}
					else
					{
						pair = string.Format("{0}CreationTimestamp = '{1}'", comma, this._CreationTimestamp.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
					}
					comma = ",";
					returnData += pair;
				}
				if ( this.TaskGroupIdDirty == true )
				{
					this.dirty = true;
					if (this._TaskGroupId == null )
					{
						pair = string.Format("{0}TaskGroupId = NULL", comma, this._TaskGroupId);
					}
					else
					{
						pair = string.Format("{0}TaskGroupId = {1}", comma, this._TaskGroupId);
					}
					comma = ",";
					returnData += pair;
				}
				if ( this.TasksDirty == true )
				{
					this.dirty = true;
					if (this._Tasks == null )
					{
						pair = string.Format("{0}Tasks = NULL", comma, this._Tasks);
					}
					else
					{
						string valueTasks = this.Tasks;
						valueTasks = valueTasks.Replace("'", "''");
						pair = string.Format("{0}Tasks = '{1}'", comma, valueTasks);
					}
					comma = ",";
					returnData += pair;
				}
			}
			if ( this.dirty == false )
			{
				returnData = "";
			}
			return returnData;
		}
		/// <summary>
		/// Returns true without touching the database when there is nothing to update. After a
		/// statement that affects at least one row, the flags are cleared and the originals
		/// refreshed, as in Insert.
		/// </summary>
		public bool UpdateNoWhereClause(Database database)
		{
			bool returnData = true;
			string mySQL = CreateUpdate();
			if (mySQL.Length > 0)
			{
				returnData = (database.ExecuteUpdate(mySQL) > 0);
                if (returnData == true)
                {
                    this.dirty = false;
					this.TaskGroupInstanceIdDirty = false;
					this.RootIdDirty = false;
					this.CreationTimestampDirty = false;
					this.TaskGroupIdDirty = false;
					this.TasksDirty = false;
					this._TaskGroupInstanceId_ORIG = this._TaskGroupInstanceId;
					this._RootId_ORIG = this._RootId;
					this._CreationTimestamp_ORIG = this._CreationTimestamp;
					this._TaskGroupId_ORIG = this._TaskGroupId;
					this._Tasks_ORIG = this._Tasks;
                }
			}
			return returnData;
		}
		public bool UpdateNoWhereClause ()
		{
			bool returnData = false;
			if ( this.mySQLObject != null )
			{
				returnData = UpdateNoWhereClause(this.mySQLObject);
			}
			else
			{
				throw new System.Exception("SQLObject is null");
			}
			return returnData;
		}
		/// <summary>
		/// Unlike the flag-driven methods, this compares each value with its _ORIG copy, so a value
		/// set back to its original is left out. where is appended after a space exactly as given,
		/// so it must include the WHERE keyword. With no changed column nothing runs and true is
		/// returned; flags and originals are not reset afterwards.
		/// </summary>
		public bool Update(Database database, string where)
		{
			bool returnData = true;
			string commaNeeded = "";
			string pair = "";
			string mySQL = "UPDATE vTaskGroupInstance SET ";
			if ( this._TaskGroupInstanceId != this._TaskGroupInstanceId_ORIG )
			{
				pair = string.Format("{0}TaskGroupInstanceId = {1}", commaNeeded, this._TaskGroupInstanceId);
				commaNeeded = ",";
				mySQL += pair;
			}
			if ( this._RootId != this._RootId_ORIG )
			{
				pair = string.Format("{0}RootId = {1}", commaNeeded, this._RootId?.ToString() ?? "NULL");
				commaNeeded = ",";
				mySQL += pair;
			}
			if ( this._CreationTimestamp != this._CreationTimestamp_ORIG )
			{
				pair = string.Format("{0}CreationTimestamp = '{1}'", commaNeeded, this._CreationTimestamp.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
				commaNeeded = ",";
				mySQL += pair;
			}
			if ( this._TaskGroupId != this._TaskGroupId_ORIG )
			{
				pair = string.Format("{0}TaskGroupId = {1}", commaNeeded, this._TaskGroupId?.ToString() ?? "NULL");
				commaNeeded = ",";
				mySQL += pair;
			}
			if ( this._Tasks != this._Tasks_ORIG )
			{
				string valueTasks = this._Tasks;
				valueTasks = valueTasks?.Replace("'", "''");
				pair = valueTasks == null ? string.Format("{0}Tasks = NULL", commaNeeded) : string.Format("{0}Tasks = '{1}'", commaNeeded, valueTasks);
				commaNeeded = ",";
				mySQL += pair;
			}
			mySQL += " ";
			mySQL += where;
			if (commaNeeded.Length > 0)
			{
				returnData = (database.ExecuteUpdate(mySQL) > 0);
			}
			return returnData;
		}
		/// <summary>
		/// This update routine first tries an UpdateNoWhereClause.
		/// If no results come back, then it reverts to an insert.
		/// The net is that this should end up being an insert or an update.
		/// </summary>
		/// <param name="database"></param>
		/// <returns></returns>
		public InsertResults InsertOrUpdateNoWhereClause(Database database)
		{
			InsertResults updateResults = null;
			bool doInsert = true;
			// The count covers the whole view, so an insert happens only when the view holds no
			// rows; otherwise the NoWhereClause update runs.
			string mySQL = string.Format("SELECT COUNT(*) FROM vTaskGroupInstance ");
			DataTable results = database.ExecuteSelect(mySQL);
			if (results.Rows.Count > 0)
			{
				doInsert = (System.Convert.ToInt32(results.Rows[0][0]) == 0);
			}
			if (doInsert == true)
			{
				updateResults = Insert(database);
				updateResults?.IdentityValid();
				if (updateResults != null && updateResults.RowCount > 0)
				{
					this.dirty = false;
				}
			}
			else if (UpdateNoWhereClause(database) == true)
			{
				// A successful update is reported as an InsertResults with 1 as its first argument
				// and a failed one with 0, so callers get the same result type from either path.
				updateResults = new InsertResults(1, null, false);
				this.dirty = false;
			}
			else
			{
				updateResults = new InsertResults(0, null, false);
			}
			return updateResults;
		}
		public InsertResults InsertOrUpdateNoWhereClause ()
		{
			InsertResults returnData = null;
			if ( this.mySQLObject != null )
			{
				returnData = InsertOrUpdateNoWhereClause(this.mySQLObject);
			}
			else
			{
				throw new System.Exception("SQLObject is null");
			}
			return returnData;
		}

		/// <summary>
		/// where stays empty, so the method throws before returning any DELETE text, and
		/// DeleteNoWhereClause passes that exception on before the database is called.
		/// </summary>
		public string CreateDelete()
		{
			string returnData = "DELETE FROM vTaskGroupInstance ";
			string where = "";
			if ( where.Length == 0 )
			{
				throw new System.Exception("No unique key exists for this table.  Cannot call CreateDelete");
			}
			return returnData;
		}
		public bool DeleteNoWhereClause(Database database)
		{
			bool returnData = true;
			string mySQL = CreateDelete();
			if (mySQL.Length > 0)
			{
				returnData = (database.ExecuteDelete(mySQL) > 0);
			}
			return returnData;
		}
		public bool DeleteNoWhereClause ()
		{
			bool returnData = false;
			if ( this.mySQLObject != null )
			{
				returnData = DeleteNoWhereClause (this.mySQLObject);
			}
			else
			{
				throw new System.Exception("SQLObject is null");
			}
			return returnData;
		}

		/// <summary>
		/// where is the condition alone, without the keyword, and is inserted verbatim. The result
		/// is true when at least one row was deleted.
		/// </summary>
		public static bool Delete(Database database, string where)
		{
			bool returnData = true;
			string mySQL = string.Format("DELETE FROM vTaskGroupInstance WHERE {0}", where);
			if (mySQL.Length > 0)
			{
				returnData = (database.ExecuteDelete(mySQL) > 0);
			}
			return returnData;
		}
		/// <summary>
		/// Instance form of Delete that uses the attached Database; the record's own values play no
		/// part in which rows are removed.
		/// </summary>
		public bool Delete (string where)
		{
			bool returnData = false;
			if ( this.mySQLObject != null )
			{
				returnData = Delete(this.mySQLObject, where);
			}
			else
			{
				throw new System.Exception("SQLObject is null");
			}
			return returnData;
		}
        #endregion Methods
    }
}
