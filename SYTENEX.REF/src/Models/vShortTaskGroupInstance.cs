/*
 * Maps rows of the vShortTaskGroupInstance view onto objects and turns edits back into SQL text
 * that a Database helper runs. Each column keeps a current value, an _ORIG snapshot taken when the
 * object is built from a row, copied or saved, and a per-column dirty flag that only its property setter
 * raises. SelectOne and SelectMany load rows through the DataRow constructor, which uses
 * ResolveColumns to find each column by name or alias. CreateInsert and CreateUpdate build
 * statements from the dirty flags, while Update compares values against the _ORIG snapshots. A
 * successful Insert or UpdateNoWhereClause clears the flags and refreshes the snapshots, and
 * ResetRecord restores the snapshots.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Data;
using CommonLibrary;
using CommonLibrary.Database;
using System.Data.Common;

namespace SYTENEX.REF.Models
{
	public class vShortTaskGroupInstance
	{
		// Some required variables
		private string[] ColumnNames = new string[] { "TaskGroupInstanceId", "RootId", "CreationTimestamp", "TaskGroupId" };

		// Class variables
		private bool dirty;
		/// <summary>
		/// Only read, set and cleared by ResetRecord in this class; no statement builder here acts
		/// on it.
		/// </summary>
		private bool markForDelete;
		/// <summary>
		/// Used by the parameterless write overloads, which throw when it is null. Only the
		/// Database constructors, the copy constructor and the select methods fill it.
		/// </summary>
		private Database mySQLObject;
		/// <summary>
		/// Starts at Constants.UNDEFINEDINT, so an object never loaded from a row still holds that
		/// value. The _ORIG twin holds the value seen at load, copy or save time.
		/// </summary>
		private int _TaskGroupInstanceId = Constants.UNDEFINEDINT;
		private int _TaskGroupInstanceId_ORIG = Constants.UNDEFINEDINT;
		/// <summary>
		/// The per-column flags decide which columns CreateInsert and CreateUpdate emit. Only
		/// ResetRecord or a successful Insert or UpdateNoWhereClause clears them.
		/// </summary>
		private bool TaskGroupInstanceIdDirty;
		private int? _RootId;
		private int? _RootId_ORIG;
		private bool RootIdDirty;
		/// <summary>
		/// While this still equals Constants.UNDEFINEDTIME, CreateUpdate writes NULL for the
		/// column.
		/// </summary>
		private DateTime _CreationTimestamp = Constants.UNDEFINEDTIME;
		private DateTime _CreationTimestamp_ORIG = Constants.UNDEFINEDTIME;
		private bool CreationTimestampDirty;
		private int? _TaskGroupId;
		private int? _TaskGroupId_ORIG;
		private bool TaskGroupIdDirty;

		// public Properites ********************************************

		public bool Dirty { get => dirty; }

		public bool MarkForDelete
		{
			get { return markForDelete; }
			set { markForDelete = value; }
		}

		/// <summary>
		/// Any assignment, even of the current value, marks both this column and the whole record
		/// dirty; the other column setters behave the same way.
		/// </summary>
		public int TaskGroupInstanceId
		{
			get { return _TaskGroupInstanceId; }
			set
			{
				_TaskGroupInstanceId = value;
				dirty = true;
				TaskGroupInstanceIdDirty = true;
			}
		}

				
		public int? RootId
		{
			get { return _RootId; }
			set
			{
				_RootId = value;
				dirty = true;
				RootIdDirty = true;
			}
		}

		public DateTime CreationTimestamp
		{
			get { return _CreationTimestamp; }
			set
			{
				_CreationTimestamp = value;
				dirty = true;
				CreationTimestampDirty = true;
			}
		}

				
		public int? TaskGroupId
		{
			get { return _TaskGroupId; }
			set
			{
				_TaskGroupId = value;
				dirty = true;
				TaskGroupIdDirty = true;
			}
		}

				/// <summary>
				/// Rolls every column back to its load, copy or save snapshot and clears all
				/// flags, including the delete mark, so unsaved edits are discarded. The database
				/// is not touched.
				/// </summary>
				public void ResetRecord()
		{
			// Reset Column Variables
			this._TaskGroupInstanceId = this._TaskGroupInstanceId_ORIG;
			this.TaskGroupInstanceIdDirty = false;
			this._RootId = this._RootId_ORIG;
			this.RootIdDirty = false;
			this._CreationTimestamp = this._CreationTimestamp_ORIG;
			this.CreationTimestampDirty = false;
			this._TaskGroupId = this._TaskGroupId_ORIG;
			this.TaskGroupIdDirty = false;
			// Reset Table variables
			this.dirty = false;
			this.markForDelete = false;
		}

		/// <summary>
		/// Maps each target column name to the source column name to read. When the source table is
		/// wider than ColumnNames, it scans for a consecutive run whose names start with the
		/// targets in order. For example, source columns A, TaskGroupInstanceId, RootId,
		/// CreationTimestamp, TaskGroupId miss on A and then match four times, ending with
		/// targetCounter at 4.
		/// </summary>
		public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
		{
			string sourceColumnName = "";
			Dictionary<string, string> columnMap = new Dictionary<string, string>();

			// With no more source columns than targets, the positional scan is skipped and names
			// are resolved directly below.
			if (sourceRow.Table.Columns.Count > ColumnNames.Length)
			{
				// Try to resolve by moving through source columns in order to target columns.
				// If we don't finish on a match, resolve by column name explicitly
				int sourceCounter = 0;
				int sourceCountMax = sourceRow.Table.Columns.Count;
				int targetCounter = 0;
				int targetCountMax = ColumnNames.Length;

				while (sourceCounter < sourceCountMax && targetCounter < targetCountMax)
				{
					// Deal with column alias
					sourceColumnName = GetAlias(aliases, ColumnNames[targetCounter]);

					// StartsWith also accepts suffixed source names; for example, RootId1 matches
					// the target RootId.
					if (sourceRow.Table.Columns[sourceCounter].ColumnName.StartsWith(sourceColumnName))
					{
						// Match!
						columnMap.Add(ColumnNames[targetCounter], sourceRow.Table.Columns[sourceCounter].ColumnName);
						sourceCounter++;
						targetCounter++;
					}
					else
					{
						if (targetCounter == 0) sourceCounter++;
						targetCounter = 0;
						// A mismatch drops any partial run, so matching starts again from the
						// first target, retrying the source column that broke the run.
						columnMap.Clear();
					}
				}
				// Check to see if we ended on a match
				if (targetCounter != targetCountMax)
				{
					columnMap.Clear();
				}
			}
			// Also reached for narrow tables. The mapped names may be absent from the row, which
			// is why the constructors check each column before reading it.
			if (columnMap.Count == 0)
			{
				// Just do explicit columnName resolution
				foreach (string columnName in ColumnNames)
				{
					columnMap.Add(columnName, GetAlias(aliases, columnName));
				}
			}

			return columnMap;
		}

		/// <summary>
		/// Aliases are (column name, source name) pairs, and the first pair whose Item1 equals the
		/// column wins. A null array or no match returns the name unchanged. For example, with
		/// [(RootId, ParentRootId)], RootId resolves to ParentRootId.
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

		// Constructors *************************************************

		public vShortTaskGroupInstance()
			: base()
		{
		}

		/// <summary>
		/// Columns keep their initializer values and match their _ORIG twins, so nothing is dirty
		/// until a setter runs.
		/// </summary>
		public vShortTaskGroupInstance(Database database)
		  : base()
		{
			this.mySQLObject = database;
		}

		/// <summary>
		/// Both the current and _ORIG fields take the source's current values, so the source's
		/// unsaved edits become the copy's baseline and the copy starts clean. The Database
		/// reference is shared, not copied.
		/// </summary>
		public vShortTaskGroupInstance(vShortTaskGroupInstance source)
		  : base()
		{
			// Copy the values, not the reference
			this._TaskGroupInstanceId = source.TaskGroupInstanceId;
			this._TaskGroupInstanceId_ORIG = this._TaskGroupInstanceId;
			this._RootId = source.RootId;
			this._RootId_ORIG = this._RootId;
			this._CreationTimestamp = source.CreationTimestamp;
			this._CreationTimestamp_ORIG = this._CreationTimestamp;
			this._TaskGroupId = source.TaskGroupId;
			this._TaskGroupId_ORIG = this._TaskGroupId;
			this.mySQLObject = source.mySQLObject;
		}

		/// <summary>
		/// A column whose mapped name is absent keeps its initializer value, and _ORIG is set to
		/// match either way, so the object starts clean. Field&lt;Int32&gt; and
		/// Field&lt;DateTime&gt; need a non-DBNull value, while the Int32? reads turn DBNull into
		/// null. No Database is attached.
		/// </summary>
		public vShortTaskGroupInstance(DataRow sourceRow, params Tuple<string, string>[] aliases)
		  : base()
		{
			// Initalize the class properties from the DataRow
			string aliasColumnName = "";
			Dictionary<string, string> columnMap = ResolveColumns(sourceRow, aliases);

			if (columnMap != null)
			{
				columnMap.TryGetValue("TaskGroupInstanceId", out aliasColumnName);
				if (sourceRow.Table.Columns[aliasColumnName] != null)
				{
					this._TaskGroupInstanceId = sourceRow.Field<Int32>(aliasColumnName);
				}
				this._TaskGroupInstanceId_ORIG = this._TaskGroupInstanceId;
				columnMap.TryGetValue("RootId", out aliasColumnName);
				if (sourceRow.Table.Columns[aliasColumnName] != null)
				{
					this._RootId = sourceRow.Field<Int32?>(aliasColumnName);
				}
				this._RootId_ORIG = this._RootId;
				columnMap.TryGetValue("CreationTimestamp", out aliasColumnName);
				if (sourceRow.Table.Columns[aliasColumnName] != null)
				{
					this._CreationTimestamp = sourceRow.Field<DateTime>(aliasColumnName);
				}
				this._CreationTimestamp_ORIG = this._CreationTimestamp;
				columnMap.TryGetValue("TaskGroupId", out aliasColumnName);
				if (sourceRow.Table.Columns[aliasColumnName] != null)
				{
					this._TaskGroupId = sourceRow.Field<Int32?>(aliasColumnName);
				}
				this._TaskGroupId_ORIG = this._TaskGroupId;
			}
		}

		/// <summary>
		/// Same as the row constructor, but it also stores the Database so the parameterless write
		/// overloads can be used.
		/// </summary>
		public vShortTaskGroupInstance(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
		  : base()
		{
			// Initalize the class properties from the DataRow
			string aliasColumnName = "";
			Dictionary<string, string> columnMap = ResolveColumns(sourceRow, aliases);

			if (columnMap != null)
			{
				this.mySQLObject = database;
				columnMap.TryGetValue("TaskGroupInstanceId", out aliasColumnName);
				if (sourceRow.Table.Columns[aliasColumnName] != null)
				{
					this._TaskGroupInstanceId = sourceRow.Field<Int32>(aliasColumnName);
				}
				this._TaskGroupInstanceId_ORIG = this._TaskGroupInstanceId;
				columnMap.TryGetValue("RootId", out aliasColumnName);
				if (sourceRow.Table.Columns[aliasColumnName] != null)
				{
					this._RootId = sourceRow.Field<Int32?>(aliasColumnName);
				}
				this._RootId_ORIG = this._RootId;
				columnMap.TryGetValue("CreationTimestamp", out aliasColumnName);
				if (sourceRow.Table.Columns[aliasColumnName] != null)
				{
					this._CreationTimestamp = sourceRow.Field<DateTime>(aliasColumnName);
				}
				this._CreationTimestamp_ORIG = this._CreationTimestamp;
				columnMap.TryGetValue("TaskGroupId", out aliasColumnName);
				if (sourceRow.Table.Columns[aliasColumnName] != null)
				{
					this._TaskGroupId = sourceRow.Field<Int32?>(aliasColumnName);
				}
				this._TaskGroupId_ORIG = this._TaskGroupId;
			}
		}

		// Static methods ***********************************************

		public static vShortTaskGroupInstance SelectOne(Database database)
		{
			vShortTaskGroupInstance returnObject = null;
			DataTable dataTable;
			string commandText = $"SELECT * FROM vShortTaskGroupInstance";

			dataTable = database.ExecuteSelect(commandText);
			if (dataTable.Rows.Count > 0)
			{
				// Only the first row is kept. The Database is attached afterwards because this row
				// constructor does not take one.
				returnObject = new vShortTaskGroupInstance(dataTable.Rows[0]);
				returnObject.mySQLObject = database;
			}
			return returnObject;
		}

		public static void SelectMax()
		{
		}

		/// <summary>
		/// The where and orderBy strings are pasted in verbatim after the keywords the method adds,
		/// and a rowCount above zero adds TOP n. For example, where "RootId = 5", orderBy
		/// "CreationTimestamp" and rowCount 10 give SELECT TOP 10 * FROM vShortTaskGroupInstance
		/// WHERE RootId = 5 ORDER BY CreationTimestamp.
		/// </summary>
		public static List<vShortTaskGroupInstance> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
		{
			List<vShortTaskGroupInstance> collection = new List<vShortTaskGroupInstance>();
			string commandText = "";

			if (rowCount > 0)
			{
				if (where.Length > 0)
				{
					commandText = $"SELECT TOP {rowCount} * FROM vShortTaskGroupInstance WHERE {where}";
				}
				else
				{
					commandText = $"SELECT TOP {rowCount} * FROM vShortTaskGroupInstance";
				}
			}
			else
			{
				if (where.Length > 0)
				{
					commandText = $"SELECT * FROM vShortTaskGroupInstance WHERE {where}";
				}
				else
				{
					commandText = $"SELECT * FROM vShortTaskGroupInstance";
				}
			}
			if (orderBy.Length > 0)
			{
				commandText += $" ORDER BY {orderBy}";
			}

			DataTable dataTable = database.ExecuteSelect(commandText);

			foreach (DataRow row in dataTable.Rows)
			{
				vShortTaskGroupInstance newObject = new vShortTaskGroupInstance(row);
				// Each object shares the caller's Database, so its parameterless write overloads
				// work.
				newObject.mySQLObject = database;
				collection.Add(newObject);
			}
			return collection;
		}

		// Insert, Update, and Delete ***********************************

		public string CreateInsert()
		{
			// Lists only dirty columns, with values in the same order. Nullable ints become NULL,
			// and the timestamp is quoted in invariant ISO form. For example, after setting
			// RootId = 7 and TaskGroupId = null, the result is
			// INSERT INTO vShortTaskGroupInstance(RootId,TaskGroupId) VALUES (7,NULL).
			string insertText = "INSERT INTO vShortTaskGroupInstance";
			string columnsText = "(";
			string outputText = " VALUES (";
			// Stays empty until the first column is written, so neither list starts with a comma.
			string commaText = "";

			
			
			if (this.TaskGroupInstanceIdDirty)
			{
				columnsText += $"{commaText}TaskGroupInstanceId";
				outputText += $"{commaText}{this._TaskGroupInstanceId}";
				commaText = ",";
			
			}
			if (this.RootIdDirty)
			{
				columnsText += $"{commaText}RootId";
				outputText += $"{commaText}{(this._RootId.HasValue ? this._RootId.ToString() : "NULL")}";
				commaText = ",";
			
			}
			if (this.CreationTimestampDirty)
			{
				columnsText += $"{commaText}CreationTimestamp";
				outputText += $"{commaText}'{this._CreationTimestamp.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
				commaText = ",";
			
			}
			if (this.TaskGroupIdDirty)
			{
				columnsText += $"{commaText}TaskGroupId";
				outputText += $"{commaText}{(this._TaskGroupId.HasValue ? this._TaskGroupId.ToString() : "NULL")}";
				commaText = ",";
			
			}
			
			
			insertText += columnsText + ")";
			insertText += outputText + ")";
			return commaText.Length > 0 ? insertText : "";
		}

		/// <summary>
		/// The flags are cleared only when the helper reports at least one affected row, so on a
		/// null result or zero rows the same insert can be rebuilt. The _ORIG snapshots are then
		/// refreshed.
		/// </summary>
		public InsertResults Insert(Database database)
		{
			InsertResults results = null;
			string sqlCommand = CreateInsert();

			if (sqlCommand.Length > 0)
			{
				results = database.ExecuteInsert(sqlCommand);

				if (results != null)
				{
					if (results.RowCount > 0)
					{
						this.dirty = false;
						 
						this.TaskGroupInstanceIdDirty = false;
						 
						this.RootIdDirty = false;
						 
						this.CreationTimestampDirty = false;
						 
						this.TaskGroupIdDirty = false;
						 
						this._TaskGroupInstanceId_ORIG = this._TaskGroupInstanceId;
						this._RootId_ORIG = this._RootId;
						this._CreationTimestamp_ORIG = this._CreationTimestamp;
						this._TaskGroupId_ORIG = this._TaskGroupId;
					}
				}
			}
			return results;
		}

		/// <summary>
		/// Runs Insert against the stored Database and throws when none was supplied.
		/// </summary>
		public InsertResults Insert()
		{
			InsertResults results = null;

			if (this.mySQLObject != null)
			{
				results = Insert(mySQLObject);
			}
			else
			{
				throw new System.Exception("SQLObject is null");
			}
			return results;
		}

		/// <summary>
		/// Produces a SET list with no WHERE clause. The record flag is cleared and then raised
		/// again by each dirty column, so it ends true only if a clause was written; otherwise the
		/// result is an empty string. For example, setting RootId to null gives UPDATE
		/// vShortTaskGroupInstance SET RootId = NULL.
		/// </summary>
		public string CreateUpdate()
		{
			string sqlCommand = "";
			
			if (dirty)
			{
				// This flag is set so that we will not
				// Create an update statement with no columns to set
				dirty = false;
				string comma = "";
				string command = "";
				sqlCommand = "UPDATE vShortTaskGroupInstance SET ";
				
				if (this.TaskGroupInstanceIdDirty)
				{
					dirty = true;
					command = $"{comma}TaskGroupInstanceId = {this._TaskGroupInstanceId}";
					comma = ",";
					sqlCommand += command;
				}
				if (this.RootIdDirty)
				{
					dirty = true;
					if (this._RootId == null)
					{
						command = $"{comma}RootId = NULL";
					}
					else
					{
						command = $"{comma}RootId = {this._RootId}";
					}
					comma = ",";
					sqlCommand += command;
				}
				if (this.CreationTimestampDirty)
				{
					dirty = true;
					// Writes the UNDEFINEDTIME marker as NULL; the field holds that same value
					// when the source row had no timestamp column.
					if (this._CreationTimestamp == Constants.UNDEFINEDTIME)
					{
						command = $"{comma}CreationTimestamp = NULL";
					}
					else
					{
						command = $"{comma}CreationTimestamp = '{this._CreationTimestamp.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
					}
					comma = ",";
					sqlCommand += command;
				}
				if (this.TaskGroupIdDirty)
				{
					dirty = true;
					if (this._TaskGroupId == null)
					{
						command = $"{comma}TaskGroupId = NULL";
					}
					else
					{
						command = $"{comma}TaskGroupId = {this._TaskGroupId}";
					}
					comma = ",";
					sqlCommand += command;
				}
			}
			if (!dirty)
			{
				sqlCommand = "";
			}
			return sqlCommand;
		}

		/// <summary>
		/// Returns true without calling the database when CreateUpdate yields nothing. Otherwise it
		/// returns true only when at least one row was affected, and in that case it clears every
		/// dirty flag.
		/// </summary>
		public bool UpdateNoWhereClause(Database database)
		{
			bool results = true;
			string sqlCommand = CreateUpdate();
			if (sqlCommand.Length > 0)
			{
				results = (database.ExecuteUpdate(sqlCommand) > 0);

				if (results)
				{
					this.dirty = false;
					 
					this.TaskGroupInstanceIdDirty = false;
					 
					this.RootIdDirty = false;
					 
					this.CreationTimestampDirty = false;
					 
					this.TaskGroupIdDirty = false;
					 
					this._TaskGroupInstanceId_ORIG = this._TaskGroupInstanceId;
					this._RootId_ORIG = this._RootId;
					this._CreationTimestamp_ORIG = this._CreationTimestamp;
					this._TaskGroupId_ORIG = this._TaskGroupId;
				}
			}
			return results;
		}

		public bool UpdateNoWhereClause()
		{
			bool results = false;

			if (this.mySQLObject != null)
			{
				results = UpdateNoWhereClause(this.mySQLObject);
			}
			else
			{
				throw new System.Exception("SQLObject is null");
			}
			return results;
		}

		/// <summary>
		/// Chooses columns by comparing current values with the _ORIG snapshots rather than the
		/// dirty flags, so resetting a value to its original adds nothing, and the flags are never
		/// cleared. The where string is appended after a space and carries its own keyword. For
		/// example, RootId changing from 3 to 4 with "WHERE TaskGroupInstanceId = 9" gives UPDATE
		/// vShortTaskGroupInstance SET RootId = 4 WHERE TaskGroupInstanceId = 9.
		/// </summary>
		public bool Update(Database database, string where)
		{
			bool results = true;
			string comma = "";
			string command = "";
			string sqlCommand = "UPDATE vShortTaskGroupInstance SET ";

			if (this._TaskGroupInstanceId != this._TaskGroupInstanceId_ORIG)
			{
				command = $"{comma}TaskGroupInstanceId = {this._TaskGroupInstanceId}";
				comma = ",";
				sqlCommand += command;
			}
			if (this._RootId != this._RootId_ORIG)
			{
				command = $"{comma}RootId = {(this._RootId.HasValue ? this._RootId.ToString() : "NULL")}";
				comma = ",";
				sqlCommand += command;
			}
			if (this._CreationTimestamp != this._CreationTimestamp_ORIG)
			{
				command = $"{comma}CreationTimestamp = '{this._CreationTimestamp.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
				comma = ",";
				sqlCommand += command;
			}
			if (this._TaskGroupId != this._TaskGroupId_ORIG)
			{
				command = $"{comma}TaskGroupId = {(this._TaskGroupId.HasValue ? this._TaskGroupId.ToString() : "NULL")}";
				comma = ",";
				sqlCommand += command;
			}
			sqlCommand = sqlCommand + " " + where;

			if (comma.Length > 0)
			{
				results = (database.ExecuteUpdate(sqlCommand) > 0);
			}
			return results;
		}

		/// <summary>
		/// Counts every row in the view, not only rows matching this record. An empty view leads to
		/// Insert, and any existing row leads to an UpdateNoWhereClause with no filter. The update
		/// branch wraps its boolean outcome in an InsertResults built from (1, null, false) or (0,
		/// null, false), so callers always get one result type.
		/// </summary>
		public InsertResults InsertOrUpdateNoWhereClause(Database database)
		{
			InsertResults insertResults = null;
			bool doInsert = true;
			string commandText = $"SELECT COUNT(*) FROM vShortTaskGroupInstance ";

			DataTable table = database.ExecuteSelect(commandText);
			if (table.Rows.Count > 0)
			{
				// If the count query returns no row, doInsert stays true.
				doInsert = (System.Convert.ToInt32(table.Rows[0][0]) == 0);
			}

			if (doInsert)
			{
				insertResults = this.Insert(database);
				insertResults?.IdentityValid();

				if (insertResults != null)
				{
					if (insertResults.RowCount > 0)
					{
						this.dirty = false;
					}
				}                
			}
			else
			{
				bool updateResults;
				updateResults = this.UpdateNoWhereClause(database);

				if (updateResults)
				{
					// If updated, then create an Insert and set the IdentityInsert property to invalid
					insertResults = new InsertResults(1, null, false);
					this.dirty = false;
				}
				else
				{
					// Create an invalid insert
					insertResults = new InsertResults(0, null, false);
				}
			}
			return insertResults;
		}

		/// <summary>
		/// Runs InsertOrUpdateNoWhereClause against the stored Database and throws when none was
		/// supplied.
		/// </summary>
		public InsertResults InsertOrUpdateNoWhereClause()
		{
			InsertResults results = null;

			if (this.mySQLObject != null)
			{
				results = InsertOrUpdateNoWhereClause(this.mySQLObject);
			}
			else
			{
				throw new System.Exception("SQLObject is null");
			}
			return results;
		}

		public string CreateDelete()
		{
			string deleteText = $"DELETE FROM vShortTaskGroupInstance "; 
			string whereText = "";
			if (whereText.Length == 0)
			{
				throw new System.Exception( "No unique key exists for this table.  Cannot call CreateDelete");
			}
			return deleteText;
		}

		public bool DeleteNoWhereClause(Database database)
		{
			bool results = true;
			string sqlCommand = this.CreateDelete();

			if (sqlCommand.Length > 0)
			{
				results = (database.ExecuteDelete(sqlCommand) > 0);
			}
			return results;
		}

		public bool DeleteNoWhereClause()
		{
			bool results = false;

			if (this.mySQLObject != null)
			{
				results = DeleteNoWhereClause(mySQLObject);
			}
			else
			{
				throw new System.Exception("SQLObject is null");
			}
			return results;
		}

		/// <summary>
		/// Puts where after WHERE as given, and returns true only when at least one row was
		/// deleted.
		/// </summary>
		public static bool Delete(Database database, string where)
		{
			bool results = true;
			string sqlCommand = $"DELETE FROM vShortTaskGroupInstance WHERE {where}";

			if (sqlCommand.Length > 0)
			{
				results = (database.ExecuteDelete(sqlCommand) > 0);
			}
			return results;
		}

		/// <summary>
		/// The instance form of Delete, using the stored Database; it throws when none was
		/// supplied.
		/// </summary>
		public bool Delete(string where)
		{
			bool results = false;

			if (this.mySQLObject != null)
			{
				results = Delete(mySQLObject, where);
			}
			else
			{
				throw new System.Exception("SQLObject is null");
			}
			return results;
		}
	}
}
