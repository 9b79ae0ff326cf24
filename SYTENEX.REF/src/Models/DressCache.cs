/*
 * Holds one row of the DressCache table, keyed by SourceEventId and ComponentTypeId, and turns its
 * state into SQL text that a CommonLibrary Database object runs. Values come from a constructor (a
 * DataRow, a copy or defaults) or from setters. Each setter raises the record-wide dirty flag and
 * a per-column flag, while the _ORIG fields keep the values as loaded or last saved. Insert and the keyed Update
 * build their statements from the per-column flags and clear them once the database reports
 * affected rows, and InsertOrUpdate counts rows with the key to choose between them. The
 * parameterless Insert, Update, InsertOrUpdate and Delete use a Database stored by a constructor
 * or by a Select call, and throw when none is stored.
 */
using System;
using System.Data;
using System.Collections.Generic;

using CommonLibrary.Database;
using System.Data.Common;

namespace SYTENEX.REF.Models
{
	public class DressCache
	{

		/// <summary>
		/// Set by every setter and cleared by ResetRecord and by a successful Insert or keyed
		/// Update; CreateUpdate treats it as the gate for building any statement.
		/// </summary>
		bool dirty = false;

		private bool Dirty
		{
			get { return dirty; }
		}
		/// <summary>
		/// Cleared by ResetRecord; no statement in this class reads it.
		/// </summary>
		private bool markForDelete = false;

		private bool MarkForDelete
		{
			get { return markForDelete; }
			set { this.markForDelete = value; }
		}
		CommonLibrary.Database.Database mySQLObject ;
		/// <summary>
		/// The order matters: ResolveColumns expects the source row's columns in exactly this
		/// sequence.
		/// </summary>
		string[] ColumnNames = { "SourceEventId", "ComponentTypeId", "TaskId", "InstallSourceEventId" };
		bool SourceEventIdDirty = false;
		/// <summary>
		/// The _ORIG fields hold the values captured at construction or at the last successful Insert
		/// or keyed Update; ResetRecord restores them and
		/// Update(database, where) compares against them to pick columns.
		/// </summary>
		private int _SourceEventId = Constants.UNDEFINEDINT;
		private int _SourceEventId_ORIG = Constants.UNDEFINEDINT;
		public int SourceEventId
		{
			get { return _SourceEventId; }
			set
			{
				_SourceEventId = value;
				this.dirty = true;
				SourceEventIdDirty = true;
			}
		}

		bool ComponentTypeIdDirty = false;
		private int _ComponentTypeId = Constants.UNDEFINEDINT;
		private int _ComponentTypeId_ORIG = Constants.UNDEFINEDINT;
		public int ComponentTypeId
		{
			get { return _ComponentTypeId; }
			set
			{
				_ComponentTypeId = value;
				this.dirty = true;
				ComponentTypeIdDirty = true;
			}
		}

		bool TaskIdDirty = false;
		private int? _TaskId = null;
		private int? _TaskId_ORIG = null;
		/// <summary>
		///  (nullable)
		/// </summary>
		public int? TaskId
		{
			get { return _TaskId; }
			set
			{
				_TaskId = value;
				this.dirty = true;
				TaskIdDirty = true;
			}
		}

		bool InstallSourceEventIdDirty = false;
		private int? _InstallSourceEventId = null;
		private int? _InstallSourceEventId_ORIG = null;
		/// <summary>
		///  (nullable)
		/// </summary>
		public int? InstallSourceEventId
		{
			get { return _InstallSourceEventId; }
			set
			{
				_InstallSourceEventId = value;
				this.dirty = true;
				InstallSourceEventIdDirty = true;
			}
		}

		/// <summary>
		/// Rolls every column back to its captured value and clears all flags, including the delete
		/// mark. For a record built by the parameterless or Database-only constructor, this
		/// restores the initial defaults: UNDEFINEDINT for the keys and null for the nullable
		/// columns.
		/// </summary>
		public void ResetRecord()
		{
			this._SourceEventId = this._SourceEventId_ORIG;
			SourceEventIdDirty = false;
			this._ComponentTypeId = this._ComponentTypeId_ORIG;
			ComponentTypeIdDirty = false;
			this._TaskId = this._TaskId_ORIG;
			TaskIdDirty = false;
			this._InstallSourceEventId = this._InstallSourceEventId_ORIG;
			InstallSourceEventIdDirty = false;
			this.dirty = false;
			this.markForDelete = false;
		}

		/// <summary>
		/// Maps each name in ColumnNames to the column of sourceRow that supplies it. When the row
		/// is wider than four columns, it looks for consecutive columns whose names start with each
		/// expected alias in order. For example, a row with Id, SourceEventId, ComponentTypeId,
		/// TaskId and InstallSourceEventId resolves to the last four. Otherwise each name maps to
		/// its alias unchanged.
		/// </summary>
		public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
		{
			// sourceRow may have extra columns than what is needed
			// find the starting index
			string alias = "";
			Dictionary<string, string> resolvedColumns = new Dictionary<string, string>();

			if (sourceRow.Table.Columns.Count > ColumnNames.Length)
			{
				int column = 0;
				int lastColumn = sourceRow.Table.Columns.Count;

				int columnNames = 0;
				int lastColumnNames = ColumnNames.Length;

				// columnNames counts how many expected names have matched in a row so far, and
				// column walks the source columns.
				while ((column < lastColumn) && (columnNames < lastColumnNames))
				{
					alias = GetAlias(aliases, ColumnNames[columnNames]);
					if (sourceRow.Table.Columns[column].ColumnName.StartsWith(alias))
					{
						// found the start of the sourceRow columns
						resolvedColumns.Add(ColumnNames[columnNames], sourceRow.Table.Columns[column].ColumnName);
						column++;
						columnNames++;
					}
					else
					{
						if (columnNames == 0) column++;
						// A mismatch discards the partial run and starts matching again at the
						// first expected name.
						columnNames = 0;
						resolvedColumns.Clear();
					}
				}

				// A run cut off by the end of the columns is incomplete, so it is dropped and the
				// fallback below takes over.
				if (columnNames != ColumnNames.Length)
				{
					resolvedColumns.Clear();
				}
			}

			// An empty map covers two cases: a row no wider than ColumnNames, and a scan that
			// found no complete run.
			if (resolvedColumns.Count == 0)
			{
				// sourceRow has the minimum or fewer number of columns
				foreach (string ColumnName in ColumnNames)
				{
					resolvedColumns.Add(ColumnName, GetAlias(aliases, ColumnName));
				}
			}
			return resolvedColumns;
		}

		/// <summary>
		/// Returns Item2 of the first tuple whose Item1 equals columnName exactly, and otherwise
		/// returns the name unchanged; a null array also gives back the name.
		/// </summary>
		public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
		{
			if (aliases != null)
			{
				Tuple<string, string> t = Array.Find(aliases, x => x.Item1 == columnName);
				columnName = t != null ? t.Item2 : columnName;
			}
			return columnName;
		}

		public DressCache()
		{
		}

		public DressCache(CommonLibrary.Database.Database database)
		{
			this.mySQLObject = database;
		}

		/// <summary>
		/// Takes source's current values as this record's originals, so the copy starts with no
		/// flags set even when source has pending changes; the Database reference is shared.
		/// </summary>
		public DressCache(DressCache source)
		{
			this._SourceEventId = source.SourceEventId;
			this._SourceEventId_ORIG = this._SourceEventId;
			this._ComponentTypeId = source.ComponentTypeId;
			this._ComponentTypeId_ORIG = this._ComponentTypeId;
			this._TaskId = source.TaskId;
			this._TaskId_ORIG = this._TaskId;
			this._InstallSourceEventId = source.InstallSourceEventId;
			this._InstallSourceEventId_ORIG = this._InstallSourceEventId;
			mySQLObject = source.mySQLObject;
		}

		/// <summary>
		/// Reads each column only when its resolved name exists in the table; otherwise the field
		/// keeps its default, and that default becomes the original. Field&lt;int&gt; throws on a
		/// DBNull key, while the nullable columns read DBNull as null. No Database is stored here,
		/// which is why SelectOne and SelectMany attach one afterwards.
		/// </summary>
		public DressCache(DataRow sourceRow, params Tuple<string, string>[] aliases)
		{
			string alias = "";
			Dictionary<string, string> resolvedColumns = ResolveColumns(sourceRow, aliases);
			if (resolvedColumns != null)
			{
				resolvedColumns.TryGetValue("SourceEventId", out alias);
				if (sourceRow.Table.Columns[alias] != null)
				{
					this._SourceEventId = sourceRow.Field<int>(alias);
				}
				this._SourceEventId_ORIG = this._SourceEventId;
				resolvedColumns.TryGetValue("ComponentTypeId", out alias);
				if (sourceRow.Table.Columns[alias] != null)
				{
					this._ComponentTypeId = sourceRow.Field<int>(alias);
				}
				this._ComponentTypeId_ORIG = this._ComponentTypeId;
				resolvedColumns.TryGetValue("TaskId", out alias);
				if (sourceRow.Table.Columns[alias] != null)
				{
					this._TaskId = sourceRow.Field<int?>(alias);
				}
				this._TaskId_ORIG = this._TaskId;
				resolvedColumns.TryGetValue("InstallSourceEventId", out alias);
				if (sourceRow.Table.Columns[alias] != null)
				{
					this._InstallSourceEventId = sourceRow.Field<int?>(alias);
				}
				this._InstallSourceEventId_ORIG = this._InstallSourceEventId;
			}
		}

		/// <summary>
		/// Loads the row the same way as the constructor without a database, and also stores
		/// database for the parameterless Insert, Update and Delete.
		/// </summary>
		public DressCache(CommonLibrary.Database.Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
		{
			string alias = "";
			Dictionary<string, string> resolvedColumns = ResolveColumns(sourceRow, aliases);

			if (resolvedColumns != null)
			{
				this.mySQLObject = database;
				resolvedColumns.TryGetValue("SourceEventId", out alias);
				if (sourceRow.Table.Columns[alias] != null)
				{
					this._SourceEventId = sourceRow.Field<int>(alias);
				}
				this._SourceEventId_ORIG = this._SourceEventId;
				resolvedColumns.TryGetValue("ComponentTypeId", out alias);
				if (sourceRow.Table.Columns[alias] != null)
				{
					this._ComponentTypeId = sourceRow.Field<int>(alias);
				}
				this._ComponentTypeId_ORIG = this._ComponentTypeId;
				resolvedColumns.TryGetValue("TaskId", out alias);
				if (sourceRow.Table.Columns[alias] != null)
				{
					this._TaskId = sourceRow.Field<int?>(alias);
				}
				this._TaskId_ORIG = this._TaskId;
				resolvedColumns.TryGetValue("InstallSourceEventId", out alias);
				if (sourceRow.Table.Columns[alias] != null)
				{
					this._InstallSourceEventId = sourceRow.Field<int?>(alias);
				}
				this._InstallSourceEventId_ORIG = this._InstallSourceEventId;
			}
		}

		/// <summary>
		/// Formats both keys into the WHERE text. For example, (5, 12) gives "SELECT * FROM
		/// DressCache WHERE SourceEventId = 5 AND ComponentTypeId = 12". Returns null when no row
		/// matches, and otherwise the first row with database attached.
		/// </summary>
		public static DressCache SelectOne(CommonLibrary.Database.Database database, int SourceEventId, int ComponentTypeId)
		{
			DressCache retVal = null;
			string SQLCmd = "SELECT * FROM DressCache WHERE ";
			SQLCmd += string.Format("SourceEventId = {0}", SourceEventId);
			SQLCmd += string.Format(" AND ComponentTypeId = {0}", ComponentTypeId);

			DataTable resultTable = database.ExecuteSelect(SQLCmd);
			if (resultTable.Rows.Count > 0)
			{
				retVal = new DressCache(resultTable.Rows[0]);
				retVal.mySQLObject = database;
			}
			return retVal;
		}

		public static void SelectMax()
		{
		}


		/// <summary>
		/// where and orderBy are pasted in as SQL fragments without their keywords. A rowCount
		/// above zero adds TOP: rowCount 10 with where "TaskId IS NULL" gives "SELECT TOP 10 * FROM
		/// DressCache WHERE TaskId IS NULL". Every returned record carries database.
		/// </summary>
		public static List<DressCache> SelectMany(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
		{
			List<DressCache> rows = new List<DressCache>();
			string SQLCmd = "";
			if (rowCount > 0)
			{
				if (where.Length > 0)
				{
					SQLCmd = string.Format("SELECT TOP {0} * FROM DressCache WHERE {1}", rowCount, where);
				}
				else
				{
					SQLCmd = string.Format("SELECT TOP {0} * FROM DressCache", rowCount);
				}
			}
			else
			{
				if (where.Length > 0)
				{
					SQLCmd = string.Format("SELECT * FROM DressCache WHERE {0}", where);
				}
				else
				{
					SQLCmd = string.Format("SELECT * FROM DressCache");
				}
			}
			if (orderBy.Length > 0) { SQLCmd += string.Format(" ORDER BY {0}", orderBy); }
			DataTable resultTable = database.ExecuteSelect(SQLCmd);
			foreach (DataRow aRow in resultTable.Rows)
			{
				DressCache bRow = new DressCache(aRow);
				bRow.mySQLObject = database;
				rows.Add(bRow);
			}
			return rows;
		}

		/// <summary>
		/// Lists only the columns whose flag is set, so a record loaded from a row and left
		/// unchanged gives an empty string. separator is empty before the first column and a comma after
		/// it. Setting SourceEventId 5, ComponentTypeId 12 and TaskId null gives "INSERT INTO
		/// DressCache(SourceEventId,ComponentTypeId,TaskId) VALUES (5,12,null)".
		/// </summary>
		public string CreateInsert()
		{
			string retVal = "INSERT INTO DressCache";
			string columns = "(";
			string values = " VALUES (";
			string separator = "";

			if (SourceEventIdDirty)
			{
				columns += string.Format("{0}SourceEventId", separator);
				values += string.Format("{0}{1}", separator, _SourceEventId);

				separator = ",";
			}
			if (ComponentTypeIdDirty)
			{
				columns += string.Format("{0}ComponentTypeId", separator);
				values += string.Format("{0}{1}", separator, _ComponentTypeId);

				separator = ",";
			}
			if (TaskIdDirty)
			{
				columns += string.Format("{0}TaskId", separator);
				// A null int? formats as an empty string, so the null literal has to be written
				// out explicitly.
				if (!_TaskId.HasValue)
				{
					values += string.Format("{0}null", separator);
				}
				else
				{
					values += string.Format("{0}{1}", separator, _TaskId);
				}

				separator = ",";
			}
			if (InstallSourceEventIdDirty)
			{
				columns += string.Format("{0}InstallSourceEventId", separator);
				if (!_InstallSourceEventId.HasValue)
				{
					values += string.Format("{0}null", separator);
				}
				else
				{
					values += string.Format("{0}{1}", separator, _InstallSourceEventId);
				}

				separator = ",";
			}
			retVal += columns + ")";
			retVal += values + ")";
			return separator.Length > 0 ? retVal : "";
		}

		/// <summary>
		/// The column flags are cleared only when ExecuteInsert returns results with a RowCount
		/// above zero, and the _ORIG values are then refreshed; on failure they stay set, so a retry
		/// sends the same columns.
		/// </summary>
		public CommonLibrary.Database.InsertResults Insert(CommonLibrary.Database.Database database)
		{
			CommonLibrary.Database.InsertResults identity = null;

			string SQLCmd = CreateInsert();
			if (SQLCmd.Length > 0)
			{
				identity = database.ExecuteInsert(SQLCmd);
				if (identity != null && identity.RowCount > 0)
				{
					this.dirty = false;
					SourceEventIdDirty = false;
					ComponentTypeIdDirty = false;
					TaskIdDirty = false;
					InstallSourceEventIdDirty = false;
					this._SourceEventId_ORIG = this._SourceEventId;
					this._ComponentTypeId_ORIG = this._ComponentTypeId;
					this._TaskId_ORIG = this._TaskId;
					this._InstallSourceEventId_ORIG = this._InstallSourceEventId;
				}
			}
			return identity;
		}

		public CommonLibrary.Database.InsertResults Insert()
		{
			CommonLibrary.Database.InsertResults identity = null;
			if (this.mySQLObject != null)
			{
				identity = this.Insert(mySQLObject);

			}
			else
			{
				throw new Exception("SQLObject is null");
			}
			return identity;
		}

		/// <summary>
		/// Builds the SET list from the column flags and the WHERE clause from the _ORIG key
		/// values, or the current ones while no original is set. dirty is cleared on entry and raised again by each flagged
		/// column, so the method returns an empty string unless at least one flag is set. With keys
		/// 5 and 12 and TaskId set to 7, the result is "UPDATE DressCache SET TaskId = 7 WHERE
		/// SourceEventId = 5 AND ComponentTypeId = 12".
		/// </summary>
		public string CreateUpdate()
		{
			string SQLCmd = "";
			if (this.dirty)
			{
				this.dirty = false;
				string separator = "";
				string colValue = "";
				SQLCmd = "UPDATE DressCache SET ";
				if (SourceEventIdDirty)
				{
					this.dirty = true;
					colValue = string.Format("{0}SourceEventId = {1}", separator, _SourceEventId);
					separator = ",";
					SQLCmd += colValue;
				}
				if (ComponentTypeIdDirty)
				{
					this.dirty = true;
					colValue = string.Format("{0}ComponentTypeId = {1}", separator, _ComponentTypeId);
					separator = ",";
					SQLCmd += colValue;
				}
				if (TaskIdDirty)
				{
					this.dirty = true;
					if (!_TaskId.HasValue)
					{
						colValue = string.Format("{0}TaskId = NULL", separator, _TaskId);
					}
					else
					{
						colValue = string.Format("{0}TaskId = {1}", separator, _TaskId);
					}

					separator = ",";
					SQLCmd += colValue;
				}
				if (InstallSourceEventIdDirty)
				{
					this.dirty = true;
					if (!_InstallSourceEventId.HasValue)
					{
						colValue = string.Format("{0}InstallSourceEventId = NULL", separator, _InstallSourceEventId);
					}
					else
					{
						colValue = string.Format("{0}InstallSourceEventId = {1}", separator, _InstallSourceEventId);
					}

					separator = ",";
					SQLCmd += colValue;
				}
				SQLCmd += " WHERE ";
				colValue = string.Format("SourceEventId = {0}", _SourceEventId_ORIG != Constants.UNDEFINEDINT ? _SourceEventId_ORIG : _SourceEventId);
				SQLCmd += colValue;
				SQLCmd += " AND ";
				colValue = string.Format("ComponentTypeId = {0}", _ComponentTypeId_ORIG != Constants.UNDEFINEDINT ? _ComponentTypeId_ORIG : _ComponentTypeId);
				SQLCmd += colValue;
			}
			if (!this.dirty)
			{
				SQLCmd = "";
			}
			return SQLCmd;
		}

		/// <summary>
		/// Returns true when there is nothing to send. Otherwise it returns true only if the
		/// database reports affected rows, and in that case it also clears every flag and
		/// refreshes the _ORIG values.
		/// </summary>
		public bool Update(CommonLibrary.Database.Database database)
		{
			bool retVal = true;
			string SQLCmd = CreateUpdate();
			if (SQLCmd.Length > 0)
			{
				retVal = (database.ExecuteUpdate(SQLCmd) > 0);
				if (retVal)
				{
					this.dirty = false;
					SourceEventIdDirty = false;
					ComponentTypeIdDirty = false;
					TaskIdDirty = false;
					InstallSourceEventIdDirty = false;
					this._SourceEventId_ORIG = this._SourceEventId;
					this._ComponentTypeId_ORIG = this._ComponentTypeId;
					this._TaskId_ORIG = this._TaskId;
					this._InstallSourceEventId_ORIG = this._InstallSourceEventId;
				}
			}
			return retVal;
		}

		public bool Update()
		{
			bool retVal = false;
			if (this.mySQLObject != null)
			{
				retVal = this.Update(mySQLObject);

			}
			else
			{
				throw new Exception("SQLObject is null");
			}
			return retVal;
		}

		/// <summary>
		/// Picks columns by comparing current values with _ORIG instead of using the flags, and
		/// leaves both flags and originals as they are. where is appended after a space and must
		/// carry its own WHERE keyword. TaskId loaded as null, set to 7, with where "WHERE
		/// SourceEventId = 5" gives "UPDATE DressCache SET TaskId = 7 WHERE SourceEventId = 5".
		/// </summary>
		public bool Update(CommonLibrary.Database.Database database, string where)
		{
			bool retVal = true;
			string separator = "";
			string colValue = "";
			string SQLCmd = "UPDATE DressCache SET ";
			if (_SourceEventId != _SourceEventId_ORIG)
			{
				colValue = string.Format("{0}SourceEventId = {1}", separator, _SourceEventId);
				separator = ",";
				SQLCmd += colValue;
			}
			if (_ComponentTypeId != _ComponentTypeId_ORIG)
			{
				colValue = string.Format("{0}ComponentTypeId = {1}", separator, _ComponentTypeId);
				separator = ",";
				SQLCmd += colValue;
			}

			// ***********************************
			// nullable value with possible null values
			// ***********************************
			if (this._TaskId != this._TaskId_ORIG)
			{
				if (!_TaskId.HasValue)
				{
					colValue = string.Format("{0}TaskId = NULL", separator);
				}
				else
				{
					colValue = string.Format("{0}TaskId = {1}", separator, _TaskId);
				}
				separator = ",";
				SQLCmd += colValue;
			}
			// ***********************************
			// nullable value with possible null values
			// ***********************************
			if (this._InstallSourceEventId != this._InstallSourceEventId_ORIG)
			{
				if (!_InstallSourceEventId.HasValue)
				{
					colValue = string.Format("{0}InstallSourceEventId = NULL", separator);
				}
				else
				{
					colValue = string.Format("{0}InstallSourceEventId = {1}", separator, _InstallSourceEventId);
				}
				separator = ",";
				SQLCmd += colValue;
			}
			SQLCmd += " ";
			SQLCmd += where;
			if (separator.Length == 0)
			{
				SQLCmd = "";
			}

			if (SQLCmd.Length > 0)
			{
				retVal = (database.ExecuteUpdate(SQLCmd) > 0);
			}
			return retVal;
		}

		/// <summary>
		/// Counts rows with the current keys. A zero count, or no result row, leads to an insert,
		/// and anything else runs the flag-driven Update. The update branch has no identity, so it
		/// returns a new InsertResults carrying 1 on success and 0 otherwise.
		/// </summary>
		public CommonLibrary.Database.InsertResults InsertOrUpdate(CommonLibrary.Database.Database database)
		{
			CommonLibrary.Database.InsertResults retVal = null;
			bool doInsert = true;
			string SQLCmd = string.Format("SELECT COUNT(*) FROM DressCache ");
			SQLCmd += " WHERE ";
			SQLCmd += string.Format(string.Format("SourceEventId = {0} ", SourceEventId));
			SQLCmd += " AND ";
			SQLCmd += string.Format(string.Format("ComponentTypeId = {0} ", ComponentTypeId));

			DataTable resultTable = database.ExecuteSelect(SQLCmd);
			if (resultTable.Rows.Count > 0)
			{
				// Convert.ToInt32 accepts whichever numeric type the provider returns for
				// COUNT(*).
				doInsert = (Convert.ToInt32(resultTable.Rows[0][0]) == 0) ? true : false;
			}

			if (doInsert)
			{
				retVal = this.Insert(database);
				if (retVal != null)
				{
					retVal.IdentityValid();
				}
				if (retVal != null && retVal.RowCount > 0)
				{
					this.dirty = false;
				}
			}
			else
			{
				// When no flag is set, Update sends nothing and still returns true, so this branch
				// reports 1.
				if (this.Update(database))
				{
					// an update ouccurred, but the identity is not valid
					retVal = new InsertResults(1, null, false);
					this.dirty = false;
				}
				else
				{
					retVal = new InsertResults(0, null, false);
				}
			}
			return retVal;
		}

		public CommonLibrary.Database.InsertResults InsertOrUpdate()
		{
			CommonLibrary.Database.InsertResults retVal = null;
			if (this.mySQLObject != null)
			{
				retVal = this.InsertOrUpdate(this.mySQLObject);

			}
			else
			{
				throw new Exception("SQLObject is null");
			}
			return retVal;
		}

		/// <summary>
		/// Deletes by the _ORIG key values (the current ones while no original is set), for example "DELETE FROM DressCache  WHERE
		/// SourceEventId = 5 AND ComponentTypeId = 12"; markForDelete plays no part.
		/// </summary>
		public string CreateDelete()
		{
			string SQLCmd = "DELETE FROM DressCache ";
			string colValue = "";
			SQLCmd += " WHERE ";
			colValue = string.Format("SourceEventId = {0}", _SourceEventId_ORIG != Constants.UNDEFINEDINT ? _SourceEventId_ORIG : _SourceEventId);
			SQLCmd += colValue;
			SQLCmd += " AND ";
			colValue = string.Format("ComponentTypeId = {0}", _ComponentTypeId_ORIG != Constants.UNDEFINEDINT ? _ComponentTypeId_ORIG : _ComponentTypeId);
			SQLCmd += colValue;
			return SQLCmd;
		}

		/// <summary>
		/// Returns true only when ExecuteDelete reports removed rows; the record's values and flags
		/// stay as they were.
		/// </summary>
		public bool Delete(CommonLibrary.Database.Database database)
		{
			bool retVal = true;

			string SQLCmd = CreateDelete();
			if (SQLCmd.Length > 0)
			{
				retVal = (database.ExecuteDelete(SQLCmd) > 0);
			}
			return retVal;
		}

		public bool Delete()
		{
			bool retVal = false;
			if (this.mySQLObject != null)
			{
				retVal = this.Delete(this.mySQLObject);

			}
			else
			{
				throw new Exception("SQLObject is null");
			}
			return retVal;
		}

		/// <summary>
		/// Unlike Update(database, where), where here is just the condition, because the WHERE
		/// keyword is already in the format string; "TaskId IS NULL" removes every such row.
		/// </summary>
		public static bool Delete(CommonLibrary.Database.Database database, string where)
		{
			bool retVal = true;
			string SQLCmd = string.Format("DELETE FROM DressCache WHERE {0}", where);

			if (SQLCmd.Length > 0)
			{
				retVal = (database.ExecuteDelete(SQLCmd) > 0);
			}
			return retVal;
		}

		/// <summary>
		/// Runs the static delete through the stored Database, and throws when none was stored.
		/// </summary>
		public bool Delete(string where)
		{
			bool retVal = false;
			if (this.mySQLObject != null)
			{
				retVal = DressCache.Delete(this.mySQLObject, where);

			}
			else
			{
				throw new Exception("SQLObject is null");
			}
			return retVal;
		}
	}
}
