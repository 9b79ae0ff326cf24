/*
 * Maps rows of the WorkerType table to objects and builds the SQL text to read, insert, update and
 * delete them through a Database object. Each column keeps a current value, an original value and
 * a dirty flag. Setters raise the flags, and the Create methods read those flags to decide which
 * columns to write. A successful Insert or Update copies current values into the originals and
 * clears the flags. Instance methods called without a Database argument use the one stored by a
 * constructor or a Select method, and throw when none is stored.
 */
namespace SYTENEX.REF.Models
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Data;
	using CommonLibrary;
	using CommonLibrary.Database;

	/// <summary>
	/// A partially implemented record object for manipulating the following tables/resultset(s):
	/// - WorkerType
	/// </summary>

	public class WorkerType
	{
		/// <summary>
		/// The order matters: ResolveColumns looks for these names as a consecutive run of result
		/// columns, in this order.
		/// </summary>
		private string[] ColumnNames = new string[] { "WorkerTypeId", "WorkerTypeName" };
		private int _WorkerTypeId = Constants.UNDEFINEDINT;
		/// <summary>
		/// The _ORIG values hold what was last loaded or saved. CreateUpdate and CreateDelete use
		/// the original key in their WHERE clause, and Update(database, where) compares current
		/// values against these.
		/// </summary>
		private int _WorkerTypeId_ORIG = Constants.UNDEFINEDINT;
		private string _WorkerTypeName = Constants.UNDEFINEDSTRING;
		private string _WorkerTypeName_ORIG = Constants.UNDEFINEDSTRING;

		private bool dirty = false;
		private bool markForDelete = false;
		private Database mySQLObject = null;

		private bool WorkerTypeIdDirty = false;
		private bool WorkerTypeNameDirty = false;

		public static readonly int WorkerTypeNameMaxLength = 50;

		private bool Dirty
		{
			get { return dirty; }
		}

		private bool MarkForDelete
		{
			get { return markForDelete; }
			set { markForDelete = value; }
		}

		public int WorkerTypeId { get => _WorkerTypeId; set { _WorkerTypeId = value; dirty = true; WorkerTypeIdDirty = true; } }
		/// <summary>
		/// Names longer than WorkerTypeNameMaxLength are cut to that length before storing, so a
		/// 60-character name keeps its first 50 characters.
		/// </summary>
		public string WorkerTypeName { get => _WorkerTypeName; set { _WorkerTypeName = StringExtention.Left(value, WorkerTypeNameMaxLength); dirty = true; WorkerTypeNameDirty = true; } }
		/// <summary>
		/// Discards local edits by restoring the originals and clearing every flag, so a following
		/// CreateInsert or CreateUpdate returns an empty string.
		/// </summary>
		public void ResetRecord()
		{
			_WorkerTypeId = _WorkerTypeId_ORIG; WorkerTypeIdDirty = false;
			_WorkerTypeName = _WorkerTypeName_ORIG; WorkerTypeNameDirty = false;

			dirty = false;
			markForDelete = false;
		}
		/// <summary>
		/// Maps each required column to the result column that holds it. The mapping is only
		/// searched when the row has more columns than the two required names, as in a joined
		/// result.
		/// </summary>
		public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
		{
			string column = "";
			Dictionary<string, string> response = new Dictionary<string, string>();
			// Example: the columns are [Code, WorkerTypeId1, WorkerTypeName1]. Code does not match
			// at reqIndex 0, so colIndex moves on. The next two columns match by prefix, and the
			// map becomes WorkerTypeId→WorkerTypeId1 and WorkerTypeName→WorkerTypeName1.
			if (sourceRow.Table.Columns.Count > ColumnNames.Length)
			{

				int colIndex = 0;
				int colCount = sourceRow.Table.Columns.Count;
				int reqIndex = 0;
				int reqCount = ColumnNames.Length;
				while (colIndex < colCount && reqIndex < reqCount)
				{
					column = GetAlias(aliases, ColumnNames[reqIndex]);
					if (sourceRow.Table.Columns[colIndex].ColumnName.StartsWith(column))
					{
						response.Add(ColumnNames[reqIndex], sourceRow.Table.Columns[colIndex].ColumnName);
						colIndex++; reqIndex++;
					}
					else
					{
						// After a partial run breaks, colIndex stays on the failing column and
						// matching restarts from the first required name, so that column is
						// retried as the start of a new run.
						if (reqIndex == 0) colIndex++; reqIndex = 0;
						response.Clear();
					}
				}
				if (reqIndex != reqCount)
				{
					response.Clear();
				}
			}
			// When no full run was found, or the row has too few columns, it falls back to the
			// alias, or else the plain column name, for each column.
			if (response.Count == 0)
			{
				foreach (string columnName in ColumnNames)
				{
					response.Add(columnName, GetAlias(aliases, columnName));
				}
			}
			return response;
		}
			public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
			{

				if (aliases != null)
				{
					// The first tuple whose Item1 equals the column name wins, and its Item2
					// replaces the name. With no match or null aliases, the name is returned
					// unchanged.
					Tuple<string, string> tempArray = Array.Find(aliases, x => x.Item1 == columnName);
					columnName = (tempArray == null) ? columnName : tempArray.Item2;
				}
				return columnName;
			}

		public WorkerType()
		{
		}
		public WorkerType(Database database)
		{
			mySQLObject = database;
		}
		public WorkerType(WorkerType source)
		{
			// The copied values also become the originals and the flags stay false, so the copy
			// starts with nothing to save.
			_WorkerTypeId = source.WorkerTypeId; _WorkerTypeId_ORIG = _WorkerTypeId;
			_WorkerTypeName = source.WorkerTypeName; _WorkerTypeName_ORIG = _WorkerTypeName;

			mySQLObject = source.mySQLObject;
		}
		public WorkerType(DataRow sourceRow, params Tuple<string, string>[] aliases)
		{
			string column = "";
			Dictionary<string, string> map = ResolveColumns(sourceRow, aliases);
			if (map != null)
			{

				map.TryGetValue("WorkerTypeId", out column); // - int
				// The column indexer returns null for a name the table lacks, in which case the
				// field keeps its undefined default. The original is set either way.
				if (sourceRow.Table.Columns[column] != null) { _WorkerTypeId = sourceRow.Field<int>(column); } _WorkerTypeId_ORIG = _WorkerTypeId;
				map.TryGetValue("WorkerTypeName", out column); // - string
				if (sourceRow.Table.Columns[column] != null) { _WorkerTypeName = sourceRow.Field<string>(column); } _WorkerTypeName_ORIG = _WorkerTypeName;

			}
		}
		public WorkerType(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
		{
			string column = "";
			Dictionary<string, string> map = ResolveColumns(sourceRow, aliases);
			if (map != null)
			{
				mySQLObject = database;

				map.TryGetValue("WorkerTypeId", out column); // - int
				if (sourceRow.Table.Columns[column] != null) { _WorkerTypeId = sourceRow.Field<int>(column); } _WorkerTypeId_ORIG = _WorkerTypeId;
				map.TryGetValue("WorkerTypeName", out column); // - string
				if (sourceRow.Table.Columns[column] != null) { _WorkerTypeName = sourceRow.Field<string>(column); } _WorkerTypeName_ORIG = _WorkerTypeName;

			}
	}

		public static WorkerType SelectOne(Database database, int WorkerTypeId)
		{
			WorkerType response = null;
			string where = "SELECT * FROM WorkerType WHERE ";

			where += $"WorkerTypeId = {WorkerTypeId}";
			DataTable dataTable = database.ExecuteSelect(where);
			if (dataTable.Rows.Count > 0)
			{
				// Only the first row is used. The database is attached afterwards so that
				// parameterless Insert, Update and Delete work on the result.
				response = new WorkerType(dataTable.Rows[0]);
				response.mySQLObject = database;
			}
			return response;
		}
		public static WorkerType SelectMax(Database database)
		{
			WorkerType response = null;
			string where = "SELECT * FROM WorkerType WHERE WorkerTypeId = (SELECT MAX(WorkerTypeId) FROM WorkerType) ";
			DataTable dataTable = database.ExecuteSelect(where);
			if (dataTable.Rows.Count > 0)
			{
				response = new WorkerType(dataTable.Rows[0]); 
				response.mySQLObject = database;
			}
			return response;
		}
		public static List<WorkerType> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
		{
			List<WorkerType> response = new List<WorkerType>();
			string select = "";
			if (rowCount > 0)
			{
				// rowCount > 0 adds TOP n. The where and orderBy texts are appended exactly as
				// given.
				if (where.Length > 0) { select = $"SELECT TOP {rowCount} * FROM WorkerType WHERE {where}"; }
				else { select = $"SELECT TOP {rowCount} * FROM WorkerType"; }
			}
			else if (where.Length > 0) { select = $"SELECT * FROM WorkerType WHERE {where}"; }
			else { select = $"SELECT * FROM WorkerType"; }
			if (orderBy.Length > 0) { select += $" ORDER BY {orderBy}"; }

			DataTable dataTable = database.ExecuteSelect(select);
			foreach (DataRow row in dataTable.Rows)
			{
				WorkerType temp = new WorkerType(row);
				temp.mySQLObject = database;

				response.Add(temp);
			}
			return response;
		}
		public static Dictionary<int, WorkerType> SelectManyDictionary(Database database, string where = "", string orderBy = "", int rowCount = 0)
		{
			List<WorkerType> tempResults = SelectMany(database, where, orderBy, rowCount);
			// ToDictionary throws when two rows share a WorkerTypeId.
			return tempResults.ToDictionary(z => z.WorkerTypeId, z => z);
		}
		public string CreateInsert()
		{
			string insert = $"INSERT INTO WorkerType";
			string columns = $"(";
			string values = $" VALUES (";
			string separator = "";

			// Only flagged columns are written. If no flag is set, the method returns an empty
			// string and Insert executes nothing.
			if (WorkerTypeIdDirty) { columns += $"{separator}WorkerTypeId"; values += $"{separator}{_WorkerTypeId}"; separator = ","; }
			// Single quotes are doubled, so a name of it's becomes 'it''s'.
			if (WorkerTypeNameDirty) { columns += $"{separator}WorkerTypeName"; string sqlInsert = WorkerTypeName; sqlInsert = sqlInsert.Replace("'", "''"); values += $"{separator}'{sqlInsert}'"; separator = ","; }
			if (separator.Length == 0) { return ""; }
			insert += columns + ")";
			insert += values + ")";
			return insert;
		}
		public InsertResults Insert(Database database)
		{
			InsertResults results = null;
			string insert = CreateInsert();
			if (insert.Length > 0)
			{
				results = database.ExecuteInsert(insert);
				// The state is marked as saved only when a result exists and it reports at least
				// one row. Otherwise the flags remain for a retry.
				if (results != null && results.RowCount > 0)
				{
					dirty = false;
					WorkerTypeIdDirty = false;
					WorkerTypeNameDirty = false;
					_WorkerTypeId_ORIG = _WorkerTypeId;
					_WorkerTypeName_ORIG = _WorkerTypeName;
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
		public string CreateUpdate()
		{
			string update = "";
			// dirty is cleared and then set again only by a column flag. A record that is dirty
			// but has no flagged column therefore yields an empty string and ends up not dirty.
			if ( dirty )
			{
				dirty = false;
				string separator = "";
				string set = "";
				update = $"UPDATE WorkerType SET ";

				if (WorkerTypeIdDirty) { dirty = true; set = $"{separator}WorkerTypeId = {_WorkerTypeId}"; separator = ","; update += set; } 
				if (WorkerTypeNameDirty) {
					dirty = true;
					// The undefined string is written as NULL rather than as its literal value.
					if (_WorkerTypeName == Constants.UNDEFINEDSTRING) { set = $"{separator}WorkerTypeName = NULL"; } else { string sqlUpdate = WorkerTypeName; sqlUpdate = sqlUpdate.Replace("'", "''"); set = $"{separator}WorkerTypeName = '{sqlUpdate}'"; } separator = ","; update += set;
				} 


				update += " WHERE ";
				// The original key is used unless it was never loaded. Example: a record loaded as
				// 3 and then set to 5 gives "UPDATE WorkerType SET WorkerTypeId = 5 WHERE
				// WorkerTypeId = 3".
				set = $"WorkerTypeId = {(_WorkerTypeId_ORIG == Constants.UNDEFINEDINT ? _WorkerTypeId : _WorkerTypeId_ORIG)}"; update += set;
			}
			if ( !dirty )
			{
				update = "";
			}
			return update;
		}
		public bool Update(Database database)
		{
			// Starts as true, so the method reports success when there is nothing to write.
			bool response = true;
			string update = CreateUpdate();
			if (update.Length > 0)
			{
				response = (database.ExecuteUpdate(update) > 0);
				if (response)
				{
					dirty = false;
					_WorkerTypeId_ORIG = _WorkerTypeId;
					WorkerTypeIdDirty = false;
					WorkerTypeNameDirty = false;
					_WorkerTypeName_ORIG = _WorkerTypeName;
				}
			}
			return response;
		}
		public bool Update()
		{
			bool response = false;
			if (mySQLObject != null)
			{
				response = Update(mySQLObject);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}
			return response;
		}
		/// <summary>
		/// Columns are chosen by comparing against the originals instead of the dirty flags. A
		/// where text not already starting with WHERE gets the keyword added. If nothing differs,
		/// nothing executes and the result is true. The originals and flags are left unchanged.
		/// </summary>
		public bool Update(Database database, string where)
		{
			bool response = true;
			string separator = "";
			string set = "";
			string update = $"UPDATE WorkerType SET ";

			if (_WorkerTypeId != _WorkerTypeId_ORIG) { set = $"{separator}WorkerTypeId = {_WorkerTypeId}"; separator = ","; update += set; } 
			
			if (_WorkerTypeName != _WorkerTypeName_ORIG) { string sqlUpdate = WorkerTypeName; sqlUpdate = sqlUpdate.Replace("'", "''"); set = $"{separator}WorkerTypeName = '{sqlUpdate}'"; separator = ","; update += set; } 
			update += (string.IsNullOrWhiteSpace(where) || where.TrimStart().StartsWith("WHERE", System.StringComparison.OrdinalIgnoreCase)) ? " " : " WHERE ";
			update += where;

			if (separator.Length > 0)
			{
				response = (database.ExecuteUpdate(update) > 0);
			}
			return response;
		}
		public InsertResults InsertOrUpdate(Database database)
		{
			InsertResults response = null;
			bool doInsert = true;
			string select = $"SELECT COUNT(*) FROM WorkerType ";
			select += " WHERE ";
			// The existence check uses the current WorkerTypeId, not the original key.
			select += $"{String.Format($"WorkerTypeId = {WorkerTypeId} ")}";
			DataTable dataTable = database.ExecuteSelect(select);
			if (dataTable.Rows.Count > 0)
			{
				doInsert = (Convert.ToInt32(dataTable.Rows[0][0]) == 0);
			}
			if (doInsert)
			{
				response = Insert(database);

				if (response != null && response.IdentityValid())
				{
					// An identity returned by the insert replaces the key and becomes the
					// original, so later updates target the new row.
					_WorkerTypeId = response.Identity32.Value;
					_WorkerTypeId_ORIG = _WorkerTypeId;
				}
				if (response != null && response.RowCount > 0) { dirty = false; }
			}
			else if (Update(database))
			{
				// Update results are reported as an InsertResults built from 1 or 0, so callers
				// handle both paths through one type.
				response = new InsertResults(1);
				dirty = false;
			}
			else
			{
				response = new InsertResults(0);
			}
			return response;
		}
		public InsertResults InsertOrUpdate()
		{
			InsertResults response = null;
			if (mySQLObject != null)
			{
				response = InsertOrUpdate(mySQLObject);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}
			return response;
		}

		public string CreateDelete()
		{
			string delete = $"DELETE FROM WorkerType ";
			string set = "";
			delete += " WHERE ";
			// The key comes from the same choice as CreateUpdate, so a changed but unsaved id
			// still deletes the row that was loaded.
			set = $"WorkerTypeId = {(_WorkerTypeId_ORIG == Constants.UNDEFINEDINT ? _WorkerTypeId : _WorkerTypeId_ORIG)}"; delete += set;
			return delete;
		}
		public bool Delete(Database database)
		{
			bool response = true;
			string delete = CreateDelete();
			// CreateDelete always returns text, so the delete always executes. True means at least
			// one row was removed.
			if (delete.Length > 0)
			{
				response = (database.ExecuteDelete(delete) > 0);
			}
			return response;
		}
		public bool Delete()
		{
			bool response = false;
			if (mySQLObject != null)
			{
				response = Delete(mySQLObject);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}
			return response;
		}

		public static bool Delete(Database database, string where)
		{
			bool response = true;
			// The caller's where text follows a fixed WHERE keyword as given.
			string delete = $"DELETE FROM WorkerType WHERE {where}";
			if (delete.Length > 0)
			{
				response = (database.ExecuteDelete(delete) > 0);
			}
			return response;
		}
		public bool Delete(string where)
		{
			bool response = false;
			if (mySQLObject != null)
			{
				response = Delete(mySQLObject, where);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}
			return response;
		}
	}
}
