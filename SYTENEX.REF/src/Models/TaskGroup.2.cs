/*
 * Maps rows of a TaskGroup table with four columns to objects and builds the SQL text to select,
 * insert, update and delete them. Each column keeps a current value, an original value and a dirty
 * flag. Property setters raise the column flag and the object flag, and CreateInsert and
 * CreateUpdate emit only flagged columns. A successful Insert or Update copies current values into
 * the originals and clears the flags. Rows are read through ResolveColumns, which finds each
 * column's name in the source table, including aliased or prefixed join columns. Parameterless
 * overloads use the Database stored by a constructor or select method and throw when none was
 * stored.
 */
using CommonLibrary.Database;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

/// <summary>
/// TaskGroup
/// </summary>
namespace SYTENEX.REF.Models
{
	public class TaskGroup
	{
		//Object Dirty Flag
		private bool dirty = false;

		/// <summary>
		/// True once any property setter has run since construction, ResetRecord, or a successful
		/// Insert or Update; CreateUpdate clears it and sets it again while building its statement.
		/// </summary>
		private bool Dirty
		{
			get { return this.dirty; }
		}

		//Reset Data
		public void ResetRecord()
		{
			// Restores every column from its original and clears its flag, so CreateInsert and
			// CreateUpdate return empty strings until another setter runs.
			this._TaskGroupId = this._TaskGroupId_ORIG;
			this.TaskGroupIdDirty = false;

			this._TaskGroupName = this._TaskGroupName_ORIG;
			this.TaskGroupNameDirty = false;

			this._RootTypeId = this._RootTypeId_ORIG;
			this.RootTypeIdDirty = false;

			this._IsActive = this._IsActive_ORIG;
			this.IsActiveDirty = false;

			this.dirty = false;
			this.markForDelete = false;
		}

		private bool markForDelete = false;

		private bool MarkForDelete
		{
			get { return this.markForDelete; }
			set { this.markForDelete = value; }
		}

		/// <summary>
		/// Assigning any property, even to the value it already holds, marks both that column and
		/// the object dirty, and those marks are all CreateInsert and CreateUpdate test.
		/// </summary>
		public int TaskGroupId
		{
			get { return this._TaskGroupId; }
			set
			{
				this._TaskGroupId = value;
				this.dirty = true;
				this.TaskGroupIdDirty = true;
			}
		}

		public string TaskGroupName
		{
			get { return this._TaskGroupName; }
			set
			{
				// The value passes through StringExtention.Left with 50, the same number as
				// TaskGroupNameMaxLength, before it is stored.
				this._TaskGroupName = CommonLibrary.StringExtention.Left(value, 50);
				this.dirty = true;
				this.TaskGroupNameDirty = true;
			}
		}

		/// <summary>
		/// A null here is written as null in an INSERT and as NULL in an UPDATE.
		/// </summary>
		public int? RootTypeId
		{
			get { return this._RootTypeId; }
			set
			{
				this._RootTypeId = value;
				this.dirty = true;
				this.RootTypeIdDirty = true;
			}
		}

		public bool IsActive
		{
			get { return this._IsActive; }
			set
			{
				this._IsActive = value;
				this.dirty = true;
				this.IsActiveDirty = true;
			}
		}

		/// <summary>
		/// Order matters: ResolveColumns matches these names against consecutive table columns in
		/// exactly this sequence.
		/// </summary>
		private string[] ColumnNames = ["TaskGroupId", "TaskGroupName", "RootTypeId", "IsActive"];

		/// <summary>
		/// A search is only tried when the table has more than four columns, as with a join. It
		/// looks left to right for four adjacent columns whose names start with the alias (or name)
		/// of TaskGroupId, TaskGroupName, RootTypeId and IsActive, in that order. Example: columns
		/// [X, TaskGroupId, TaskGroupName, RootTypeId, IsActive, Y]; X fails at name 0, so the scan
		/// moves to column 1, which starts a full run, and the map points each name at its column.
		/// </summary>
		public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
		{
			string result = "";
			Dictionary<string, string> aliasResults = new();

			//Test for matching column list
			if (sourceRow.Table.Columns.Count > ColumnNames.Length)
			{
				int sourceColumn = 0;
				int sourceColumnCount = sourceRow.Table.Columns.Count;

				int columnName = 0;
				int columnNameCount = ColumnNames.Length;

				while ((sourceColumn < sourceColumnCount) && (columnName < columnNameCount))
				{
					result = GetAlias(aliases, ColumnNames[columnName]);
					if (sourceRow.Table.Columns[sourceColumn].ColumnName.StartsWith(result))
					{
						aliasResults.Add(ColumnNames[columnName], sourceRow.Table.Columns[sourceColumn].ColumnName);
						sourceColumn++;
						columnName++;
					}
					else
					{
						// After a partial run fails, the failing column is not skipped but retried
						// as the start of a new run; only a failure on the first name advances the
						// table column.
						if (columnName == 0) sourceColumn++;
						columnName = 0;
						aliasResults.Clear();
					}
				}

				// The loop can run out of table columns mid-run, for example when only the last
				// two columns match TaskGroupId and TaskGroupName; such a partial map is
				// discarded.
				if (columnName != ColumnNames.Length)
				{
					aliasResults.Clear();//Failed aliasResults due to incomplete join alias matching
				}
			}

			// An empty map means the table had four or fewer columns or no full run was found.
			// Each column then maps to its alias or own name, so the result always holds exactly
			// four entries.
			if (aliasResults.Count == 0)
			{
				//specified columns
				foreach (var item in ColumnNames)
				{
					aliasResults.Add(item, GetAlias(aliases, item));//Default
				}
			}
			return aliasResults;
		}

		/// <summary>
		/// Aliases are pairs of column name and replacement; the first pair whose Item1 equals
		/// columnName exactly wins. Example: ("IsActive", "tg_IsActive") turns "IsActive" into
		/// "tg_IsActive". A null array or no match returns the name unchanged.
		/// </summary>
		public static string GetAlias(Tuple<string, string>[]? aliases, string columnName)
		{
			if (aliases != null)
			{
				Tuple<string, string>? highlight = Array.Find(aliases, x => x.Item1 == columnName);
				if (highlight != null)
				{
					columnName = highlight.Item2;
				}
			}
			return columnName;
		}

		//vars
		private int _TaskGroupId = Constants.UNDEFINEDINT;
		/// <summary>
		/// The _ORIG fields hold values as last loaded or saved. ResetRecord restores from them,
		/// and CreateUpdate and CreateDelete use the original id in their WHERE clause so that a
		/// changed id still targets the stored row.
		/// </summary>
		private int _TaskGroupId_ORIG = Constants.UNDEFINEDINT;//Origional Value

		private string _TaskGroupName = Constants.UNDEFINEDSTRING;
		private string _TaskGroupName_ORIG = Constants.UNDEFINEDSTRING;//Origional Value
		/// <summary>
		/// Matches the 50 passed to Left in the TaskGroupName setter.
		/// </summary>
		public static readonly int TaskGroupNameMaxLength = 50;

		private int? _RootTypeId = null;
		private int? _RootTypeId_ORIG = null;//Origional Value

		/// <summary>
		/// Defaults to false until a row or setter supplies a value.
		/// </summary>
		private bool _IsActive;
		private bool _IsActive_ORIG;//Origional Value

		//Column Dirty Flags
		private bool TaskGroupIdDirty = false;
		/// <summary>
		/// Per-column flags raised by the setters and read by CreateInsert and CreateUpdate;
		/// ResetRecord and a successful Insert or Update clear them.
		/// </summary>
		private bool TaskGroupNameDirty = false;
		private bool RootTypeIdDirty = false;
		private bool IsActiveDirty = false;

		/// <summary>
		/// Used by the parameterless Insert, Update, InsertOrUpdate and Delete overloads; set by
		/// the constructors taking a Database, by the copy constructor, and by the select methods.
		/// </summary>
		private Database mySQLObject;//Databsae for SELECT and CTOR BYID

		/// <summary>
		/// Initializes a new instance of the <see cref="TaskGroup"/> class.
		/// </summary>
		public TaskGroup()
		{
			//Default Constructor
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TaskGroup"/> class.
		/// </summary>
		/// <param name="database"></param>
		public TaskGroup(Database database)
		{
			//Database for Select and CTOR BYID
			this.mySQLObject = database;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TaskGroup"/> class.
		/// </summary>
		/// <param name="source"></param>
		public TaskGroup(TaskGroup source)
		{
			//CQ Copy Constructor
			this._TaskGroupId = source.TaskGroupId;
			// Writing both current and original fields leaves every flag false, so the copy starts
			// clean with the source's current values as its originals, even if the source held
			// unsaved changes.
			this._TaskGroupId_ORIG = this._TaskGroupId;//Original Value

			this._TaskGroupName = source.TaskGroupName;
			this._TaskGroupName_ORIG = this._TaskGroupName;//Original Value

			this._RootTypeId = source.RootTypeId;
			this._RootTypeId_ORIG = this._RootTypeId;//Original Value

			this._IsActive = source.IsActive;
			this._IsActive_ORIG = this._IsActive;//Original Value
			// Both objects refer to the same Database instance.
			this.mySQLObject = source.mySQLObject;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TaskGroup"/> class.
		/// </summary>
		/// <param name="sourceRow"></param>
		/// <param name="aliases"></param>
		public TaskGroup(DataRow sourceRow, params Tuple<string, string>[] aliases)
		{
			string result = "";
			//CQ DataRow Copy Constructor
			Dictionary<string, string> aliasResults = ResolveColumns(sourceRow, aliases);

			// ResolveColumns always returns four entries, so each lookup below finds a name to
			// try.
			if (aliasResults != null)
			{
				aliasResults.TryGetValue("TaskGroupId", out result);
				// The DataColumnCollection indexer returns null for an unknown name, so a missing
				// column keeps the field's default value instead of failing.
				if (sourceRow.Table.Columns[result] != null)
					this._TaskGroupId = sourceRow.Field<int>(result);
				// Originals are set whether or not the column was found, so the new object starts
				// with no changes pending.
				this._TaskGroupId_ORIG = this._TaskGroupId;//Original Value

				aliasResults.TryGetValue("TaskGroupName", out result);
				if (sourceRow.Table.Columns[result] != null)
					this._TaskGroupName = sourceRow.Field<string>(result);
				this._TaskGroupName_ORIG = this._TaskGroupName;//Original Value

				aliasResults.TryGetValue("RootTypeId", out result);
				// Field<int?> turns a DBNull column into null, which this property accepts.
				if (sourceRow.Table.Columns[result] != null)
					this._RootTypeId = sourceRow.Field<int?>(result);
				this._RootTypeId_ORIG = this._RootTypeId;//Original Value

				aliasResults.TryGetValue("IsActive", out result);
				if (sourceRow.Table.Columns[result] != null)
					this._IsActive = sourceRow.Field<bool>(result);
				this._IsActive_ORIG = this._IsActive;//Original Value
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TaskGroup"/> class.
		/// </summary>
		/// <param name="database"></param>
		/// <param name="sourceRow"></param>
		/// <param name="aliases"></param>
		public TaskGroup(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
		{
			// Same reading as the constructor above, but it also keeps the database so the
			// parameterless overloads work.
			string result = "";
			//CQ DataRow Copy Constructor
			Dictionary<string, string> aliasResults = ResolveColumns(sourceRow, aliases);

			if (aliasResults != null)
			{
				//Database for Select and CTOR BYID
				this.mySQLObject = database;

				aliasResults.TryGetValue("TaskGroupId", out result);
				if (sourceRow.Table.Columns[result] != null)
					this._TaskGroupId = sourceRow.Field<int>(result);
				this._TaskGroupId_ORIG = this._TaskGroupId;//Original Value

				aliasResults.TryGetValue("TaskGroupName", out result);
				if (sourceRow.Table.Columns[result] != null)
					this._TaskGroupName = sourceRow.Field<string>(result);
				this._TaskGroupName_ORIG = this._TaskGroupName;//Original Value

				aliasResults.TryGetValue("RootTypeId", out result);
				if (sourceRow.Table.Columns[result] != null)
					this._RootTypeId = sourceRow.Field<int?>(result);
				this._RootTypeId_ORIG = this._RootTypeId;//Original Value

				aliasResults.TryGetValue("IsActive", out result);
				if (sourceRow.Table.Columns[result] != null)
					this._IsActive = sourceRow.Field<bool>(result);
				this._IsActive_ORIG = this._IsActive;//Original Value
			}
		}

		/// <summary>
		/// SelectOne
		/// </summary>
		/// <param name="database"></param>
		public static TaskGroup SelectOne(Database database, int TaskGroupId)
		{
			//create the select statement
			TaskGroup? result = null;

			// The integer id is formatted straight into the WHERE clause; only the first returned
			// row is used, and null is returned when none matches.
			string selectQuery = "SELECT * FROM TaskGroup WHERE ";

			selectQuery += $"TaskGroupId = {TaskGroupId}";

			DataTable dtbl = database.ExecuteSelect(selectQuery);
			if (dtbl.Rows.Count > 0)
			{
				//Create Copy Constructor
				result = new TaskGroup(dtbl.Rows[0]);
				// Storing the database lets the returned object call the parameterless Update,
				// Delete and Insert overloads.
				result.mySQLObject = database;
			}
			return result;
		}

		/// <summary>
		/// SelectMax
		/// </summary>
		/// <param name="database"></param>
		public static TaskGroup SelectMax(Database database)
		{
			//create the select statement
			TaskGroup? result = null;

			// The subquery selects the row with the largest TaskGroupId; an empty table yields no
			// row, and the result is null.
			string selectQuery = "SELECT * FROM TaskGroup WHERE TaskGroupId = (SELECT MAX(TaskGroupId) FROM TaskGroup) ";

			DataTable dtbl = database.ExecuteSelect(selectQuery);
			if (dtbl.Rows.Count > 0)
			{
				//Create Copy Constructor
				result = new TaskGroup(dtbl.Rows[0]);
				result.mySQLObject = database;
			}
			return result;
		}

		/// <summary>
		/// SelectMany
		/// </summary>
		/// <param name="database"></param>
		/// <param name="where"></param>
		/// <param name="orderBy"></param>
		/// <param name="rowCount"></param>
		public static List<TaskGroup> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
		{
			List<TaskGroup> results = new List<TaskGroup>();

			//create the select statement
			string selectQuery = "";

			// TOP n is used only when rowCount is positive, and WHERE only when the text is
			// non-empty; where and orderBy are inserted as given. Example: rowCount 5, where
			// "IsActive = 1", orderBy "TaskGroupName" gives "SELECT TOP 5 * FROM TaskGroup WHERE
			// IsActive = 1 ORDER BY TaskGroupName".
			if (rowCount > 0)
			{
				if (where.Length > 0)
				{
					selectQuery = String.Format("SELECT TOP {0} * FROM TaskGroup WHERE {1}", rowCount, where);
				}
				else
				{
					selectQuery = String.Format("SELECT TOP {0} * FROM TaskGroup", rowCount);
				}
			}
			else
			{
				if (where.Length > 0)
				{
					selectQuery = String.Format("SELECT * FROM TaskGroup WHERE {0}", where);
				}
				else
				{
					selectQuery = String.Format("SELECT * FROM TaskGroup");
				}
			}

			if (orderBy.Length > 0)
			{
				selectQuery += String.Format(" ORDER BY {0}", orderBy);
			}

			DataTable dtbl = database.ExecuteSelect(selectQuery);

			//For each Dictionary
			foreach (DataRow currentRow in dtbl.Rows)
			{
				//Create Copy Constructor
				TaskGroup aTask = new TaskGroup(currentRow);
				// Each object keeps the database, as in SelectOne.
				aTask.mySQLObject = database;
				results.Add(aTask);
			}
			return results;
		}

		/// <summary>
		/// SelectManyDictionary
		/// </summary>
		/// <param name="database"></param>
		/// <param name="where"></param>
		/// <param name="orderBy"></param>
		/// <param name="rowCount"></param>
		public static Dictionary<int, TaskGroup> SelectManyDictionary(Database database, string where = "", string orderBy = "", int rowCount = 0)
		{
			List<TaskGroup> dbResults = SelectMany(database, where, orderBy, rowCount);
			// ToDictionary keys on TaskGroupId and throws an ArgumentException if two rows share
			// an id.
			return dbResults.ToDictionary(z => z.TaskGroupId, z => z);
		}

		/// <summary>
		/// CreateInsert
		/// </summary>
		public string CreateInsert()
		{
			// Only flagged columns are listed, in fixed order, with a comma before every one after
			// the first. Example: only TaskGroupName "A'B" and IsActive true flagged gives "INSERT
			// INTO TaskGroup(TaskGroupName,IsActive) VALUES ('A''B',1)".
			string insCmd = "INSERT INTO TaskGroup";
			string columns = "(";
			string valueKeys = " VALUES (";
			string comma = "";

			//test each public field
			if (this.TaskGroupIdDirty == true)
			{
				columns += String.Format("{0}TaskGroupId", comma);
				valueKeys += String.Format("{0}{1}", comma, this._TaskGroupId);
				comma = ",";
			}

			if (this.TaskGroupNameDirty == true)
			{
				columns += String.Format("{0}TaskGroupName", comma);
				string InsertSafeText = this.TaskGroupName;
				// Single quotes are doubled so the name stays inside its SQL string literal.
				InsertSafeText = System.Text.RegularExpressions.Regex.Replace(InsertSafeText, @"'", @"''");
				valueKeys += String.Format("{0}'{1}'", comma, InsertSafeText);
				comma = ",";
			}

			if (this.RootTypeIdDirty == true)
			{
				columns += String.Format("{0}RootTypeId", comma);
				if (this._RootTypeId == null)
				{
					valueKeys += String.Format("{0}null", comma);
				}
				else
				{
					valueKeys += String.Format("{0}{1}", comma, this._RootTypeId);
				}
				comma = ",";
			}

			if (this.IsActiveDirty == true)
			{
				columns += String.Format("{0}IsActive", comma);
				// The boolean is written as 1 or 0.
				valueKeys += String.Format("{0}{1}", comma, (this._IsActive == true ? 1 : 0));
				comma = ",";
			}

			insCmd = insCmd + columns + ")";
			insCmd = insCmd + valueKeys + ")";
			// An empty comma means no column was flagged, so no statement is returned.
			return comma.Length > 0 ? insCmd : "";
		}

		/// <summary>
		/// Insert
		/// </summary>
		/// <param name="database"></param>
		public InsertResults? Insert(Database database)
		{
			InsertResults? results = null;

			string insertQuery = CreateInsert();

			// With nothing flagged no statement is run and null is returned.
			if (insertQuery.Length > 0)
			{
				results = database.ExecuteInsert(insertQuery);
				// State changes only when at least one row was inserted, so after a failure the
				// same statement can be rebuilt and retried.
				if (results != null && results.RowCount > 0)
				{
					//reset the flags since we succeeded.
					this.dirty = false;

					this.TaskGroupIdDirty = false;
					this.TaskGroupNameDirty = false;
					this.RootTypeIdDirty = false;
					this.IsActiveDirty = false;
					this._TaskGroupId_ORIG = this._TaskGroupId;
					this._TaskGroupName_ORIG = this._TaskGroupName;
					this._RootTypeId_ORIG = this._RootTypeId;
					this._IsActive_ORIG = this._IsActive;
				}
			}
			return results;
		}

		/// <summary>
		/// Insert
		/// </summary>
		public InsertResults? Insert()
		{
			InsertResults? results = null;
			// Throws when no database was stored.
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
		/// CreateUpdate
		/// </summary>
		public string CreateUpdate()
		{
			string updCmd = "";

			// The object flag is cleared and then raised again by each flagged column, so with no
			// column flagged it ends false and an empty string is returned below. The flag stays
			// raised after building a statement until Update succeeds.
			if (this.dirty == true)
			{
				this.dirty = false;


				string comma = "";
				string setValue = "";
				updCmd = "UPDATE TaskGroup SET ";

				if (this.TaskGroupIdDirty == true)
				{
					this.dirty = true;//Always do updates for the whole list

					setValue = String.Format("{0}TaskGroupId = {1}", comma, this._TaskGroupId);
					comma = ",";
					updCmd += setValue;
				}

				if (this.TaskGroupNameDirty == true)
				{
					this.dirty = true;//Always do updates for the whole list
															//If Value Type
					if (this._TaskGroupName == Constants.UNDEFINEDSTRING)
					{
						// A name equal to UNDEFINEDSTRING is written as NULL rather than as a
						// quoted string.
						setValue = String.Format("{0}TaskGroupName = NULL", comma, this._TaskGroupName);
					}
					else
					{
						string UpdateSafeText = this.TaskGroupName;
						UpdateSafeText = System.Text.RegularExpressions.Regex.Replace(UpdateSafeText, @"'", @"''");
						setValue = String.Format("{0}TaskGroupName = '{1}'", comma, UpdateSafeText);
					}

					comma = ",";
					updCmd += setValue;
				}

				if (this.RootTypeIdDirty == true)
				{
					this.dirty = true;//Always do updates for the whole list

					if (this._RootTypeId == null)
					{
						setValue = String.Format("{0}RootTypeId = NULL", comma, this._RootTypeId);
					}
					else
					{
						setValue = String.Format("{0}RootTypeId = {1}", comma, this._RootTypeId);
					}

					comma = ",";
					updCmd += setValue;
				}

				if (this.IsActiveDirty == true)
				{
					this.dirty = true;//Always do updates for the whole list
					setValue = String.Format("{0}IsActive = {1}", comma, (this._IsActive == true ? 1 : 0));
					comma = ",";
					updCmd += setValue;
				}

				//Where clause
				updCmd += " WHERE ";//add where
				// The WHERE clause uses the original id unless it is still UNDEFINEDINT, meaning
				// never loaded or saved. Example: loaded with id 7 and then set to 9 gives "UPDATE
				// TaskGroup SET TaskGroupId = 9 WHERE TaskGroupId = 7".
				setValue = String.Format("TaskGroupId = {0}", (this._TaskGroupId_ORIG != Constants.UNDEFINEDINT ? this._TaskGroupId_ORIG : this._TaskGroupId));
				updCmd += setValue;
			}

			if (!this.dirty)
			{
				//Not dirty so don't do an update;
				updCmd = "";
			}
			return updCmd;
		}

		/// <summary>
		/// Update
		/// </summary>
		/// <param name="database"></param>
		public Boolean Update(Database database)
		{
			// True when there is nothing to update; otherwise true only if ExecuteUpdate reports
			// more than zero rows.
			Boolean result = true;

			string updateQuery = CreateUpdate();
			if (updateQuery.Length > 0)
			{
				result = (database.ExecuteUpdate(updateQuery) > 0);

				if (result)
				{

					//reset the flags since we succeeded.
					this.dirty = false;
					// Refreshing the original id means the next CreateUpdate or CreateDelete
					// targets the id just written.
					this._TaskGroupId_ORIG = this._TaskGroupId;

					this.TaskGroupIdDirty = false;
					this.TaskGroupNameDirty = false;
					this.RootTypeIdDirty = false;
					this.IsActiveDirty = false;
					this._TaskGroupName_ORIG = this._TaskGroupName;
					this._RootTypeId_ORIG = this._RootTypeId;
					this._IsActive_ORIG = this._IsActive;
				}
			}
			return result;
		}

		/// <summary>
		/// Update
		/// </summary>
		public Boolean Update()
		{
			Boolean result = false;

			// Throws when no database was stored.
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
		/// <summary>
		/// Update
		/// </summary>
		/// <param name="database"></param>
		/// <param name="where"></param>
		public Boolean Update(Database database, string where)
		{
			// Compares current values with their originals instead of reading the flags, so a
			// column set back to its original value is skipped. Neither flags nor originals are
			// changed afterwards. Returns true without running anything when no value differs.
			Boolean result = true;

			string updateQuery = "";
			string comma = "";
			string setValue = "";
			updateQuery = "UPDATE TaskGroup SET ";
			//Only set modifed fields
			if (this._TaskGroupId != this._TaskGroupId_ORIG)
			{
				setValue = String.Format("{0}TaskGroupId = {1}", comma, this._TaskGroupId);
				comma = ",";
				updateQuery += setValue;
			}

			//Only set modifed fields

			//If Value Type
			if (this._TaskGroupName != this._TaskGroupName_ORIG)
			{
				string UpdateSafeText = this.TaskGroupName;
				UpdateSafeText = System.Text.RegularExpressions.Regex.Replace(UpdateSafeText, @"'", @"''");
				setValue = String.Format("{0}TaskGroupName = '{1}'", comma, UpdateSafeText);
				comma = ",";
				updateQuery += setValue;
			}

			//Only set modifed fields
			if (this._RootTypeId != this._RootTypeId_ORIG)
			{
				if (this._RootTypeId == null)
				{
					setValue = String.Format("{0}RootTypeId = NULL", comma);
				}
				else
				{
					setValue = String.Format("{0}RootTypeId = {1}", comma, this._RootTypeId);
				}
				comma = ",";
				updateQuery += setValue;
			}

			//Only set modifed fields
			if (this._IsActive != this._IsActive_ORIG)
			{
				setValue = String.Format("{0}IsActive = {1}", comma, (this._IsActive == true ? 1 : 0));
				comma = ",";
				updateQuery += setValue;
			}

			//Where clause
			updateQuery += " ";
			// The where text is appended after one space with no WHERE keyword added, so the
			// caller must supply the keyword.
			updateQuery += where;
			if (comma.Length > 0)
			{
				result = (database.ExecuteUpdate(updateQuery) > 0);
			}
			return result;
		}

		/// <summary>
		/// InsertOrUpdate
		/// </summary>
		/// <param name="database"></param>
		public InsertResults? InsertOrUpdate(Database database)
		{
			InsertResults? results = null;
			bool insert = true;
			//perform a small query to see if the rows new or not
			string selectQuery = String.Format("SELECT COUNT(*) FROM TaskGroup ");
			selectQuery += " WHERE ";
			selectQuery += String.Format(String.Format("TaskGroupId = {0} ", TaskGroupId));
			DataTable dtbl = database.ExecuteSelect(selectQuery);
			if (dtbl.Rows.Count > 0)
			{
				// If the count query returns no rows, insert stays true.
				insert = (Convert.ToInt32(dtbl.Rows[0][0]) == 0);
			}
			if (insert)
			{
				results = Insert(database);
				// When the database reports a valid identity, it replaces both the current and
				// original id; Insert has already copied the other originals.
				if (results != null && results.IdentityValid())
				{
					this._TaskGroupId = (int)results.Identity32;
					this._TaskGroupId_ORIG = this._TaskGroupId;
				}
				if (results != null && results.RowCount > 0)
				{
					//reset the flags since we succeeded.
					this.dirty = false;
				}
			}
			else
			{
				if (this.Update(database))
				{
					// The boolean from Update is wrapped as an InsertResults built with 1 on
					// success and 0 otherwise.
					results = new InsertResults(1);
					this.dirty = false;
				}
				else
				{
					results = new InsertResults(0);
				}
			}
			return results;
		}

		/// <summary>
		/// InsertOrUpdate
		/// </summary>
		public InsertResults? InsertOrUpdate()
		{
			InsertResults? results = null;
			if (mySQLObject != null)
			{
				// Throws when no database was stored.
				results = InsertOrUpdate(mySQLObject);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}
			return results;
		}

		/// <summary>
		/// CreateDelete
		/// </summary>
		public string CreateDelete()
		{
			string updCmd = "DELETE FROM TaskGroup ";
			string setValue = "";
			updCmd += " WHERE ";
			// Same WHERE rule as CreateUpdate: original id unless it is UNDEFINEDINT, else current
			// id; the returned string is never empty.
			setValue = String.Format("TaskGroupId = {0}", (this._TaskGroupId_ORIG != Constants.UNDEFINEDINT ? this._TaskGroupId_ORIG : this._TaskGroupId));
			updCmd += setValue;
			return updCmd;
		}

		/// <summary>
		/// Delete
		/// </summary>
		/// <param name="database"></param>
		public Boolean Delete(Database database)
		{
			Boolean result = true;

			string deleteQuery = CreateDelete();

			if (deleteQuery.Length > 0)
			{
				// True only if ExecuteDelete reports more than zero rows.
				result = (database.ExecuteDelete(deleteQuery) > 0);
			}
			return result;
		}

		/// <summary>
		/// Delete
		/// </summary>
		public Boolean Delete()
		{
			Boolean result = false;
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
		/// Delete
		/// </summary>
		/// <param name="database"></param>
		/// <param name="where"></param>
		public static Boolean Delete(Database database, string where)
		{
			Boolean result = true;

			string deleteQuery = "";

			// Unlike Update(database, where), this adds the WHERE keyword itself; for example
			// "IsActive = 0" gives "DELETE FROM TaskGroup WHERE IsActive = 0".
			deleteQuery = String.Format("DELETE FROM TaskGroup WHERE {0}", where);

			if (deleteQuery.Length > 0)
			{
				result = (database.ExecuteDelete(deleteQuery) > 0);
			}
			return result;
		}

		/// <summary>
		/// Delete
		/// </summary>
		/// <param name="where"></param>
		public Boolean Delete(string where)
		{
			Boolean result = false;
			if (mySQLObject != null)
			{
				// Forwards to the static overload with the stored database; throws when none was
				// stored.
				result = TaskGroup.Delete(mySQLObject, where);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}
			return result;
		}
	}
}
