/*
 * Maps rows of the HeatState table, which hold an integer id and a name, to objects and writes
 * changes back by building SQL text and passing it to a Database object. Property setters flag
 * changed fields, and the _ORIG fields keep the values as last loaded or saved. The insert and
 * update builders use these two kinds of state to pick the columns to write and the key of the
 * target row. Rows are read through constructors that locate the matching columns in a DataRow,
 * which may come from a wider query. The parameterless Insert, Update, InsertOrUpdate and Delete
 * overloads need a Database set by a constructor or a Select method, and throw when none is held.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Dynamic;
using Serilog;
using CommonLibrary;
using CommonLibrary.Database;

namespace SYTENEX.REF.Models
{
	public class HeatState 
	{
		#region private member fields
		/// <summary>
		/// Raised by every property setter and cleared after a successful save or by ResetRecord;
		/// CreateUpdate builds nothing while it is false.
		/// </summary>
		private bool dirty = false;
		private bool markForDelete = false;
		private Database? mySQLObject = null;
		/// <summary>
		/// Expected column order in a source row; ResolveColumns looks for these names as a
		/// consecutive run of columns in this order.
		/// </summary>
		private string[] ColumnNames = new string[] {"HeatStateId","HeatStateName"};
		#endregion

		#region member fields
		/// <summary>
		/// Constants.UNDEFINEDINT marks an id that was never loaded, and CreateUpdate and
		/// CreateDelete then fall back to the current id in their WHERE clause.
		/// </summary>
		private int _HeatStateId = Constants.UNDEFINEDINT;
		/// <summary>
		/// Snapshot of the id as loaded or last saved; it names the row to change, so setting
		/// HeatStateId rewrites the key instead of choosing another target row.
		/// </summary>
		private int _HeatStateId_ORIG = Constants.UNDEFINEDINT;
		private string? _HeatStateName = null;
		private string? _HeatStateName_ORIG = null;
		#endregion

		#region dirty properties
		private bool Dirty {get {	return dirty; } }
		private bool MarkForDelete {get { return markForDelete; } set { markForDelete = value; } }
		private bool HeatStateIdDirty = false;
		private bool HeatStateNameDirty = false;
		#endregion

		#region public properties

		/// <summary>
		/// Same figure of 50 that the HeatStateName setter passes to StringExtention.Left.
		/// </summary>
		public static readonly int HeatStateNameMaxLength = 50;
		/// <summary>
		/// HeatStateId - int
		/// </summary>
		public int HeatStateId
		{
			get
			{
				return _HeatStateId;
			}
			set
			{
				// Only the setters raise the dirty flags; constructors write the backing fields
				// directly, so a freshly loaded object has nothing to save.
				_HeatStateId = value;
				dirty = true;
  				HeatStateIdDirty = true;
			}
		}
		/// <summary>
		/// HeatStateName - string
		/// </summary>
		public string? HeatStateName
		{
			get
			{
				return _HeatStateName;
			}
			set
			{
				// The column is flagged even when the stored value equals the old one, so it will
				// still be written.
				_HeatStateName = StringExtention.Left(value, 50);
				dirty = true;
  				HeatStateNameDirty = true;
			}
		}
		
		public void ResetRecord()
		{
			// Restores the loaded or last saved values and clears all flags, so a following
			// CreateUpdate returns an empty string.
			_HeatStateId = _HeatStateId_ORIG;
			HeatStateIdDirty = false;
			_HeatStateName = _HeatStateName_ORIG;
			HeatStateNameDirty = false;
			dirty = false;
			markForDelete = false;
		}
		#endregion
		
		#region helper functions

		
		/// <summary>
		/// Walks the table's columns looking for a consecutive run whose names start with the alias
		/// of each expected name in order; a mismatch discards the partial run and restarts at the
		/// first expected name. Example with no aliases and columns Id, HeatStateId, HeatStateName:
		/// Id fails so the scan moves on, then HeatStateId and HeatStateName match and map to
		/// themselves. The scan is only tried when the table has more columns than ColumnNames.
		/// </summary>
		public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
		{
			string alias = "";
			var ColumnSources = new Dictionary<string, string>();
			if(sourceRow.Table.Columns.Count > ColumnNames.Length)
			{
				int sourceRowIdx = 0;
				int sourceColumnCount = sourceRow.Table.Columns.Count;
				int columnNamesIdx = 0;
				int columnNamesCount = ColumnNames.Length;
				while (sourceRowIdx < sourceColumnCount && columnNamesIdx < columnNamesCount)
				{
					alias = GetAlias(aliases, ColumnNames[columnNamesIdx]);
					if(sourceRow.Table.Columns[sourceRowIdx].ColumnName.StartsWith(alias))
					{
						ColumnSources.Add(ColumnNames[columnNamesIdx], sourceRow.Table.Columns[sourceRowIdx].ColumnName);
						sourceRowIdx++;
						columnNamesIdx++;
					}
					else
					{
						// After a partial match the current column is retried as the start of a
						// new run; only a failure on the first expected name advances to the next
						// column.
						if (columnNamesIdx == 0) sourceRowIdx++;
						columnNamesIdx = 0;
						ColumnSources.Clear();
					}
				}
				// A run cut short by the end of the table is discarded so no half mapping
				// survives.
				if(columnNamesIdx != columnNamesCount)
				{
					ColumnSources.Clear();
				}
			}
			// Fallback when no full run was found: each name maps to its alias or to itself, and
			// the constructors look those names up directly.
			if(ColumnSources.Count == 0)
			{
				foreach(var colName in ColumnNames)
				{
					ColumnSources.Add(colName, GetAlias(aliases, colName));
				}
			}
			return ColumnSources;
		}
		/// <summary>
		/// Returns Item2 of the first pair whose Item1 equals columnName, or columnName unchanged
		/// when nothing matches or aliases is null.
		/// </summary>
		public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
		{
			if(aliases != null)
			{
				var result = Array.Find(aliases, x => x.Item1 == columnName);
				columnName = result != null ? result.Item2 : columnName;
			}
			return columnName;
		}

        #region Construct
		/// <summary>
		/// Ctor
		/// </summary>
		public HeatState() { }
		public HeatState(Database database) { mySQLObject = database; }
		/// <summary>
		/// Copy Ctor
		/// </summary>
		/// <param name="source"></param>
		public HeatState(HeatState source)
		{
			// Copies into both the current and _ORIG fields, so the copy starts with no dirty
			// flags and shares the source's Database.
			this._HeatStateId = source.HeatStateId;
			this._HeatStateId_ORIG = this._HeatStateId;
			this._HeatStateName = source.HeatStateName;
			this._HeatStateName_ORIG = this._HeatStateName;

			this.mySQLObject = source.mySQLObject;
		}
		public HeatState(DataRow sourceRow, params Tuple<string, string>[] aliases)
		{
			string alias = "";
			Dictionary<string, string> colSrc = ResolveColumns(sourceRow, aliases);
			if(colSrc != null)
			{
				colSrc.TryGetValue("HeatStateId", out alias);
				// DataColumnCollection's string indexer yields null for an unknown name, so a
				// missing column leaves the field at its default; the _ORIG value is set either
				// way.
				if(sourceRow.Table.Columns[alias] != null) { _HeatStateId = sourceRow.Field<int>(alias); }
				_HeatStateId_ORIG = _HeatStateId;
				colSrc.TryGetValue("HeatStateName", out alias);
				if(sourceRow.Table.Columns[alias] != null) { _HeatStateName = sourceRow.Field<string>(alias); }
				_HeatStateName_ORIG = _HeatStateName;
			}
		}
		public HeatState(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
		{
			string alias = "";
			Dictionary<string, string> colSrc = ResolveColumns(sourceRow, aliases);
			if(colSrc != null)
			{
				// Holding the Database here lets the parameterless save and delete overloads run
				// without one being passed.
				mySQLObject = database;
				colSrc.TryGetValue("HeatStateId", out alias);
				if(sourceRow.Table.Columns[alias] != null) { _HeatStateId = sourceRow.Field<int>(alias); }
				_HeatStateId_ORIG = _HeatStateId;
				colSrc.TryGetValue("HeatStateName", out alias);
				if(sourceRow.Table.Columns[alias] != null) { _HeatStateName = sourceRow.Field<string>(alias); }
				_HeatStateName_ORIG = _HeatStateName;
			}
		}
		#endregion
		#region Select
		/// <summary>
		/// Select one record
		/// </summary>
		/// <param name="database"></param>
		/// <param name="HeatStateId"></param>
		static public HeatState? SelectOne(Database database, int HeatStateId)
		{
			HeatState? item = null;
			string selectSql = "SELECT * FROM HeatState WHERE ";

			// Only the first returned row is used; null is returned when no row has this id.
			selectSql += string.Format("HeatStateId = {0}", HeatStateId);
			
			DataTable resultTable = database.ExecuteSelect(selectSql);
			if (resultTable.Rows.Count > 0)
			{
				item = new HeatState(resultTable.Rows[0]);
				// Attaching the Database lets the caller save or delete through the parameterless
				// overloads.
				item.mySQLObject = database;
			}
			return item;
		}

		static public HeatState? SelectMax(Database database)
		{
			HeatState? item = null;
			// The subquery picks the row with the largest HeatStateId; an empty table gives null.
			string selectSql = "SELECT * FROM HeatState WHERE HeatStateId = (SELECT MAX(HeatStateId) FROM HeatState) ";

			
			DataTable resultTable = database.ExecuteSelect(selectSql);
			if (resultTable.Rows.Count > 0)
			{
				item = new HeatState(resultTable.Rows[0]);
				item.mySQLObject = database;
			}
			return item;
		}

		/// <summary>
		/// where and orderBy are placed as raw SQL right after the WHERE and ORDER BY keywords, so
		/// callers pass only the condition and column list; a rowCount of 0 or less adds no TOP
		/// clause. Example: rowCount 5, where "HeatStateId &gt; 2", orderBy "HeatStateName" gives
		/// SELECT TOP 5 * FROM HeatState WHERE HeatStateId &gt; 2 ORDER BY HeatStateName.
		/// </summary>
		static public List<HeatState> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)

		{
			List<HeatState> ItemList = new List<HeatState>();
			string selectSql = "";

			if(rowCount > 0)
			{
				if (where.Length > 0)
				{
					selectSql = string.Format("SELECT TOP {0} * FROM HeatState WHERE {1}", rowCount, where);
				}
				else
				{
					selectSql = string.Format("SELECT TOP {0} * FROM HeatState", rowCount);
				}
			}
			else 
			{
				if (where.Length > 0)
				{
					selectSql = string.Format("SELECT * FROM HeatState WHERE {0}", where);
				}
				else
				{
					selectSql = string.Format("SELECT * FROM HeatState");
				}
			}
			if(orderBy.Length > 0)
			{
				selectSql += string.Format(" ORDER BY {0}",orderBy);
			}
			DataTable resultTable = database.ExecuteSelect(selectSql);
			foreach (DataRow row in resultTable.Rows)
			{
				HeatState item = new HeatState(row);
				item.mySQLObject = database;
				ItemList.Add(item);
			}
			return ItemList;
		}
		static public Dictionary<int, HeatState> SelectManyDictionary(Database database, string where = "", string orderBy = "", int rowCount = 0)
		{
			List<HeatState> ItemList = SelectMany(database, where, orderBy, rowCount);
			// ToDictionary throws ArgumentException if two rows share an id.
			return ItemList.ToDictionary(z => z.HeatStateId, z => z);
		}
		#endregion
		#region Insert
		
		/// <summary>
		/// Create insert statement
		/// </summary>
		/// <returns>Insert statement</returns>
		public string CreateInsert()
		{

			string insertSql = "INSERT INTO HeatState";

			string columnListStr = "(";
			string valueListStr = " VALUES (";
			string delimiter = "";

  			// Only flagged columns enter the statement, so the id is included only when
  			// HeatStateId was set through its property.
  			if(HeatStateIdDirty)
			{
				columnListStr += string.Format("{0}HeatStateId", delimiter);
				valueListStr += string.Format("{0}{1}", delimiter, HeatStateId);
				delimiter = ",";
			}
 			if(HeatStateNameDirty)
			{
				columnListStr += string.Format("{0}HeatStateName", delimiter);
				if(_HeatStateName == null)
				{
					valueListStr += string.Format("{0}NULL", delimiter);
				}
				else
				{
					string HeatStateNameSql = HeatStateName;
					// Single quotes are doubled for the SQL literal, so O'Neil becomes 'O''Neil'.
					HeatStateNameSql = HeatStateNameSql.Replace("'", "''");
					valueListStr += string.Format("{0}'{1}'", delimiter, HeatStateNameSql);
				}
				delimiter = ",";
			}

			insertSql = insertSql + columnListStr + ")";
			insertSql = insertSql + valueListStr + ")";
			// An empty delimiter means no column was flagged, and an empty string tells Insert to
			// skip the call.
			return delimiter.Length > 0 ? insertSql : "";
		}
		public InsertResults? Insert(Database database)
		{			
			InsertResults? results = null;
			string insertSql = CreateInsert();

			if(insertSql.Length > 0)
			{
				results = database.ExecuteInsert(insertSql);
				// Flags are cleared and originals snapshotted only when a row was reported
				// written; otherwise the object stays dirty for another attempt.
				if(results != null && results.RowCount > 0)
				{
					dirty = false;
					HeatStateIdDirty = false;
					HeatStateNameDirty = false;
					_HeatStateId_ORIG = _HeatStateId;
					_HeatStateName_ORIG = _HeatStateName;
				}
			}
			return results;
		}
		public InsertResults? Insert()
		{
			InsertResults? result = null;
			if(mySQLObject != null)
			{
				result = Insert(mySQLObject);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}
			return result;
		}
		#endregion
		#region Update
		public string CreateUpdate()
		{
			string updateSql = "";
			// dirty is cleared and then raised again only by a flagged column, so the method
			// itself changes dirty. Example: loaded id 7 and HeatStateId set to 9 gives UPDATE
			// HeatState SET HeatStateId = 9 WHERE HeatStateId = 7.
			if(dirty)
			{
				dirty = false;
				string delimiter = "";
				string itemSql = "";

				updateSql = "UPDATE HeatState SET ";

  				if(HeatStateIdDirty)
				{
					dirty = true;
					itemSql = string.Format("{0}HeatStateId = {1}", delimiter, HeatStateId);
					delimiter = ",";
					updateSql += itemSql;
				}
 				if(HeatStateNameDirty)
				{
					dirty = true;
					if(_HeatStateName == null)
					{
						itemSql = string.Format("{0}HeatStateName = NULL", delimiter, HeatStateName);
					}
					else
					{
						string HeatStateNameSql = HeatStateName;
						HeatStateNameSql = HeatStateNameSql.Replace("'", "''");
						itemSql = string.Format("{0}HeatStateName = '{1}'", delimiter, HeatStateNameSql);
					}
					delimiter = ",";
					updateSql += itemSql;
				}
				updateSql += " WHERE ";
				// The original id locates the stored row even after the key was changed; an id
				// never loaded falls back to the current one.
				itemSql = string.Format("HeatStateId = {0}", _HeatStateId_ORIG != Constants.UNDEFINEDINT ? _HeatStateId_ORIG : _HeatStateId);
				updateSql += itemSql;
			}
			if(!dirty)
			{
				updateSql = "";
			}
			return updateSql;
		}
		public bool Update(Database database)
		{
			// Returns true without touching the database when CreateUpdate has nothing to write.
			bool results = true;

			string updateSql = CreateUpdate();
			if(updateSql.Length > 0)
			{
				results = database.ExecuteUpdate(updateSql) > 0;
				if(results)			 
				{
					_HeatStateId_ORIG = _HeatStateId;
					dirty = false;
					HeatStateIdDirty = false;
					HeatStateNameDirty = false;
					_HeatStateName_ORIG = _HeatStateName;
				}
			}
			return results;
		}
		
		
		public bool Update()
		{
			bool result = false;
			if(mySQLObject != null)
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
		/// Update With Where
		/// </summary>
		/// <param name="database"></param>
		public bool Update(Database database, string where)
		{
			bool results = true;

			string delimiter = "";
			string itemSql = "";

			string updateSql = "UPDATE HeatState SET ";

  			// Compares current values with _ORIG instead of the dirty flags, and leaves flags and
  			// originals unchanged afterwards.
  			if(_HeatStateId != _HeatStateId_ORIG)
			{
				itemSql = string.Format("{0}HeatStateId = {1}", delimiter, HeatStateId);
				delimiter = ",";
				updateSql += itemSql; 
			}
  			if(_HeatStateName != _HeatStateName_ORIG)
			{
				if(_HeatStateName == null)
				{
					itemSql = string.Format("{0}HeatStateName = NULL", delimiter);
				}
				else
				{
					string HeatStateNameSql = HeatStateName;
					HeatStateNameSql = HeatStateNameSql.Replace("'", "''");
					itemSql = string.Format("{0}HeatStateName = '{1}'", delimiter, HeatStateNameSql);
				}
				delimiter = ",";
				updateSql += itemSql; 
			}
			// where may be given with or without a leading WHERE keyword; a blank where adds no
			// WHERE clause.
			updateSql += (string.IsNullOrWhiteSpace(where) || where.TrimStart().StartsWith("WHERE", StringComparison.OrdinalIgnoreCase)) ? " " : " WHERE ";
			updateSql += where;
			// With no changed column no statement runs and true is returned.
			if(delimiter.Length > 0)
			{
				results = database.ExecuteUpdate(updateSql) > 0;
			}
			return results;
		}
		#endregion
		#region InsertOrUpdate
		/// <summary>
		/// InsertOrUpdate
		/// Executes a query to check for row existance, then executes Insert or Update as required
		/// </summary>
		/// <param name="database"></param>
		/// <returns>Identity value</returns>
		public InsertResults? InsertOrUpdate(Database database)
		{
			InsertResults? results = null;

			bool doInsert = true;

			string selectSql = string.Format("SELECT COUNT(*) FROM HeatState ");
			selectSql += " WHERE ";
			// The existence check uses the current HeatStateId, not the original one.
			selectSql += string.Format(string.Format("HeatStateId = {0} ", HeatStateId));

			DataTable resultTable = database.ExecuteSelect(selectSql);
			
			if(resultTable.Rows.Count > 0)
			{
				doInsert = System.Convert.ToInt32(resultTable.Rows[0][0]) == 0;
			}

			if(doInsert)
			{
				results = Insert(database);
				// An identity reported by the insert replaces the id and its original, so later
				// updates and deletes target the new row.
				if(results != null && results.IdentityValid())
	            {
					_HeatStateId = results.Identity32!.Value;
					_HeatStateId_ORIG = _HeatStateId;
				}
				if(results != null && results.RowCount > 0)
				{
					dirty = false;
				}
			}
			else
			{
				if(Update(database))
				{
					// The update path is reported as an InsertResults with a row count of 1 or 0,
					// so both branches return the same type.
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
		public InsertResults? InsertOrUpdate()
		{
			InsertResults? result = null;
			if(mySQLObject != null)
			{
				result = InsertOrUpdate(mySQLObject);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}
			return result;
		}
		#endregion
		#region Delete
		public string CreateDelete()
		{
			string deleteSql = "DELETE FROM HeatState ";
			string itemSql = "";

			deleteSql += " WHERE ";

			// The original id is used when known; the statement is never empty, so
			// Delete(Database) always executes it.
			itemSql = string.Format("HeatStateId = {0}", _HeatStateId_ORIG != Constants.UNDEFINEDINT ? _HeatStateId_ORIG : _HeatStateId);
			deleteSql += itemSql;
			return deleteSql;
		} 
		
		public bool Delete(Database database)
		{
			bool results = true;

			string deleteSql = CreateDelete();
			if(deleteSql.Length > 0) 
			{
				// True only when at least one row was removed; the object's fields and flags are
				// left as they are.
				results = database.ExecuteDelete(deleteSql) > 0;
			}
			return  results;
		}

		
		public bool Delete()
		{
			bool result = false;
			if(mySQLObject != null)
			{
				result = this.Delete(mySQLObject);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}
			return result;
		}
		/// <summary>
		/// Delete With Where
		/// </summary>
		/// <param name="database"></param>
		static public bool Delete(Database database, string where)
		{
			bool results = true;
			// where follows the WHERE keyword directly, so it must be a bare condition.
			string deleteSql = string.Format("DELETE FROM HeatState WHERE {0}", where);

			if(deleteSql.Length > 0)
			{
				results = database.ExecuteDelete(deleteSql) > 0;
			}
			return results;
		}
		public bool Delete(string where)
		{
			bool result = false; ;
			if(mySQLObject != null)
			{
				result = HeatState.Delete(mySQLObject, where);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}
			return result;
		}
		#endregion
		#endregion
	} // end class HeatState
} // end namespace
