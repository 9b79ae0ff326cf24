/*
 * Maps rows of the HeatWorker table, keyed by the pair HeatId and WorkerId, to objects and writes
 * changes back as SQL text through a Database object. SelectOne, CreateUpdate, CreateDelete and
 * the existence check in InsertOrUpdate all filter on both ids together. Setters flag changed
 * fields, and the _ORIG fields hold the pair as loaded or last saved. The builders use the flags
 * to choose columns and the originals to target the stored row. Parameterless save and delete
 * overloads use a Database set by a constructor or SelectOne and SelectMany, and throw when none
 * is held.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using Serilog;
using CommonLibrary;
using CommonLibrary.Database;

namespace SYTENEX.REF.Models
{
	public class HeatWorker 
	{
		#region private member fields
		/// <summary>
		/// Raised by every setter, cleared after a successful save or by ResetRecord; CreateUpdate
		/// builds nothing while it is false.
		/// </summary>
		private bool dirty = false;
		private bool markForDelete = false;
		private Database? mySQLObject = null;
		/// <summary>
		/// Expected column order; ResolveColumns searches the source row for these two names as an
		/// adjacent run.
		/// </summary>
		private string[] ColumnNames = new string[] {"HeatId","WorkerId"};
		#endregion

		#region member fields
		private int _HeatId = Constants.UNDEFINEDINT;
		/// <summary>
		/// Original HeatId as loaded or last saved, used with the original WorkerId to locate the
		/// stored row when either key changes.
		/// </summary>
		private int _HeatId_ORIG = Constants.UNDEFINEDINT;
		private int _WorkerId = Constants.UNDEFINEDINT;
		private int _WorkerId_ORIG = Constants.UNDEFINEDINT;
		#endregion

		#region dirty properties
		private bool Dirty {get {	return dirty; } }
		private bool MarkForDelete {get { return markForDelete; } set { markForDelete = value; } }
		private bool HeatIdDirty = false;
		private bool WorkerIdDirty = false;
		#endregion

		#region public properties

		/// <summary>
		/// HeatId - int
		/// </summary>
		public int HeatId
		{
			get
			{
				return _HeatId;
			}
			set
			{
				// Only setters raise the flags; constructors write backing fields directly so a
				// loaded object starts clean.
				_HeatId = value;
				dirty = true;
  				HeatIdDirty = true;
			}
		}
		/// <summary>
		/// WorkerId - int
		/// </summary>
		public int WorkerId
		{
			get
			{
				return _WorkerId;
			}
			set
			{
				_WorkerId = value;
				dirty = true;
  				WorkerIdDirty = true;
			}
		}
		
		public void ResetRecord()
		{
			// Restores both ids to their originals and clears every flag, so CreateUpdate then
			// returns an empty string.
			_HeatId = _HeatId_ORIG;
			HeatIdDirty = false;
			_WorkerId = _WorkerId_ORIG;
			WorkerIdDirty = false;
			dirty = false;
			markForDelete = false;
		}
		#endregion
		
		#region helper functions

		
		/// <summary>
		/// Scans only when the table has more than two columns, looking for an adjacent run whose
		/// names start with the aliases of HeatId and then WorkerId. Example with columns HeatId,
		/// HeatId, WorkerId: the first HeatId matches, the second fails against WorkerId, so the
		/// run resets and that same column is retried, matching HeatId, after which WorkerId
		/// matches.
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
						if (columnNamesIdx == 0) sourceRowIdx++;
						columnNamesIdx = 0;
						ColumnSources.Clear();
					}
				}
				// An incomplete run at the end of the table is dropped, and the fallback below
				// maps each name to its alias or itself.
				if(columnNamesIdx != columnNamesCount)
				{
					ColumnSources.Clear();
				}
			}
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
		/// First pair whose Item1 equals columnName supplies the result; no match or a null aliases
		/// returns columnName unchanged.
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
		public HeatWorker() { }
		public HeatWorker(Database database) { mySQLObject = database; }
		/// <summary>
		/// Copy Ctor
		/// </summary>
		/// <param name="source"></param>
		public HeatWorker(HeatWorker source)
		{
			// Current and original ids are both copied, so the copy has no flags set and shares
			// the source's Database.
			this._HeatId = source.HeatId;
			this._HeatId_ORIG = this._HeatId;
			this._WorkerId = source.WorkerId;
			this._WorkerId_ORIG = this._WorkerId;

			this.mySQLObject = source.mySQLObject;
		}
		public HeatWorker(DataRow sourceRow, params Tuple<string, string>[] aliases)
		{
			string alias = "";
			Dictionary<string, string> colSrc = ResolveColumns(sourceRow, aliases);
			if(colSrc != null)
			{
				colSrc.TryGetValue("HeatId", out alias);
				// An unknown column name gives null from the column indexer, leaving the id at
				// Constants.UNDEFINEDINT; the original is set either way.
				if(sourceRow.Table.Columns[alias] != null) { _HeatId = sourceRow.Field<int>(alias); }
				_HeatId_ORIG = _HeatId;
				colSrc.TryGetValue("WorkerId", out alias);
				if(sourceRow.Table.Columns[alias] != null) { _WorkerId = sourceRow.Field<int>(alias); }
				_WorkerId_ORIG = _WorkerId;
			}
		}
		public HeatWorker(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
		{
			string alias = "";
			Dictionary<string, string> colSrc = ResolveColumns(sourceRow, aliases);
			if(colSrc != null)
			{
				// Holding the Database here lets the parameterless overloads run.
				mySQLObject = database;
				colSrc.TryGetValue("HeatId", out alias);
				if(sourceRow.Table.Columns[alias] != null) { _HeatId = sourceRow.Field<int>(alias); }
				_HeatId_ORIG = _HeatId;
				colSrc.TryGetValue("WorkerId", out alias);
				if(sourceRow.Table.Columns[alias] != null) { _WorkerId = sourceRow.Field<int>(alias); }
				_WorkerId_ORIG = _WorkerId;
			}
		}
		#endregion
		#region Select
		/// <summary>
		/// Select one record
		/// </summary>
		/// <param name="database"></param>
		/// <param name="HeatId"></param>
		/// <param name="WorkerId"></param>
		static public HeatWorker? SelectOne(Database database, int HeatId, int WorkerId)
		{
			HeatWorker? item = null;
			string selectSql = "SELECT * FROM HeatWorker WHERE ";

			selectSql += string.Format("HeatId = {0}", HeatId);
			// Both halves of the key are required; only the first returned row is used, and null
			// comes back when none matches.
			selectSql += string.Format(" AND WorkerId = {0}", WorkerId);
			
			DataTable resultTable = database.ExecuteSelect(selectSql);
			if (resultTable.Rows.Count > 0)
			{
				item = new HeatWorker(resultTable.Rows[0]);
				item.mySQLObject = database;
			}
			return item;
		}
		static public void SelectMax()
		{
		}
		/// <summary>
		/// where and orderBy are inserted after the WHERE and ORDER BY keywords as raw SQL;
		/// rowCount above 0 adds TOP. Example: rowCount 0, where "HeatId = 3" gives SELECT * FROM
		/// HeatWorker WHERE HeatId = 3.
		/// </summary>
		static public List<HeatWorker> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)

		{
			List<HeatWorker> ItemList = new List<HeatWorker>();
			string selectSql = "";

			if(rowCount > 0)
			{
				if (where.Length > 0)
				{
					selectSql = string.Format("SELECT TOP {0} * FROM HeatWorker WHERE {1}", rowCount, where);
				}
				else
				{
					selectSql = string.Format("SELECT TOP {0} * FROM HeatWorker", rowCount);
				}
			}
			else 
			{
				if (where.Length > 0)
				{
					selectSql = string.Format("SELECT * FROM HeatWorker WHERE {0}", where);
				}
				else
				{
					selectSql = string.Format("SELECT * FROM HeatWorker");
				}
			}
			if(orderBy.Length > 0)
			{
				selectSql += string.Format(" ORDER BY {0}",orderBy);
			}
			DataTable resultTable = database.ExecuteSelect(selectSql);
			foreach (DataRow row in resultTable.Rows)
			{
				HeatWorker item = new HeatWorker(row);
				item.mySQLObject = database;
				ItemList.Add(item);
			}
			return ItemList;
		}

		#endregion
		#region Insert
		
		/// <summary>
		/// Create insert statement
		/// </summary>
		/// <returns>Insert statement</returns>
		public string CreateInsert()
		{

			string insertSql = "INSERT INTO HeatWorker";

			string columnListStr = "(";
			string valueListStr = " VALUES (";
			string delimiter = "";

  			// Both columns are integers, so values go in without quoting; only flagged ids are
  			// included.
  			if(HeatIdDirty)
			{
				columnListStr += string.Format("{0}HeatId", delimiter);
				valueListStr += string.Format("{0}{1}", delimiter, HeatId);
				delimiter = ",";
			}
 			if(WorkerIdDirty)
			{
				columnListStr += string.Format("{0}WorkerId", delimiter);
				valueListStr += string.Format("{0}{1}", delimiter, WorkerId);
				delimiter = ",";
			}

			// No flagged column means no statement, and Insert then skips the call and returns
			// null.
			if(delimiter.Length == 0)
			{
				return "";
			}
			insertSql = insertSql + columnListStr + ")";
			insertSql = insertSql + valueListStr + ")";
			return insertSql;
		}
		public InsertResults? Insert(Database database)
		{			
			InsertResults? results = null;
			string insertSql = CreateInsert();

			if(insertSql.Length > 0)
			{
				results = database.ExecuteInsert(insertSql);
				// State is marked saved only when a row was reported written.
				if(results != null && results.RowCount > 0)
				{
					dirty = false;
					HeatIdDirty = false;
					WorkerIdDirty = false;
					_HeatId_ORIG = _HeatId;
					_WorkerId_ORIG = _WorkerId;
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
			if(dirty)
			{
				// dirty is cleared and then raised only by a flagged column, so the method itself
				// changes dirty; an object with no flagged column gives an empty statement.
				dirty = false;
				string delimiter = "";
				string itemSql = "";

				updateSql = "UPDATE HeatWorker SET ";

  				if(HeatIdDirty)
				{
					dirty = true;
					itemSql = string.Format("{0}HeatId = {1}", delimiter, HeatId);
					delimiter = ",";
					updateSql += itemSql;
				}
 				if(WorkerIdDirty)
				{
					dirty = true;
					itemSql = string.Format("{0}WorkerId = {1}", delimiter, WorkerId);
					delimiter = ",";
					updateSql += itemSql;
				}
				updateSql += " WHERE ";
				// Each half of the key uses its original value when known, so changing one id
				// still locates the stored pair. Example: loaded 4 and 11, WorkerId set to 12
				// gives UPDATE HeatWorker SET WorkerId = 12 WHERE HeatId = 4 AND WorkerId = 11.
				itemSql = string.Format("HeatId = {0}", _HeatId_ORIG != Constants.UNDEFINEDINT ? _HeatId_ORIG : _HeatId);
				updateSql += itemSql;
				updateSql += " AND ";
				itemSql = string.Format("WorkerId = {0}", _WorkerId_ORIG != Constants.UNDEFINEDINT ? _WorkerId_ORIG : _WorkerId);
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
			// True is returned without a call when there is nothing to update.
			bool results = true;

			string updateSql = CreateUpdate();
			if(updateSql.Length > 0)
			{
				results = database.ExecuteUpdate(updateSql) > 0;
				if(results)			 
				{
					dirty = false;
					HeatIdDirty = false;
					WorkerIdDirty = false;
					_HeatId_ORIG = _HeatId;
					_WorkerId_ORIG = _WorkerId;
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

			string updateSql = "UPDATE HeatWorker SET ";

  			// Compares current values with originals instead of flags, and leaves flags and
  			// originals unchanged afterwards.
  			if(_HeatId != _HeatId_ORIG)
			{
				itemSql = string.Format("{0}HeatId = {1}", delimiter, HeatId);
				delimiter = ",";
				updateSql += itemSql; 
			}
  			if(_WorkerId != _WorkerId_ORIG)
			{
				itemSql = string.Format("{0}WorkerId = {1}", delimiter, WorkerId);
				delimiter = ",";
				updateSql += itemSql; 
			}
			// where is appended after a single space with no WHERE keyword, so callers must
			// include the keyword themselves; an empty where adds no condition.
			updateSql += " ";
			updateSql += where;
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

			string selectSql = string.Format("SELECT COUNT(*) FROM HeatWorker ");
			selectSql += " WHERE ";
			// The existence check filters on the current pair, not the originals.
			selectSql += string.Format(string.Format("HeatId = {0} ", HeatId));
			selectSql += " AND ";
			selectSql += string.Format(string.Format("WorkerId = {0} ", WorkerId));

			DataTable resultTable = database.ExecuteSelect(selectSql);
			
			if(resultTable.Rows.Count > 0)
			{
				doInsert = System.Convert.ToInt32(resultTable.Rows[0][0]) == 0;
			}

			if(doInsert)
			{
				// The ids are kept as set, with no identity copied into them; only dirty is
				// cleared on success.
				results = Insert(database);
				results?.IdentityValid();
				if(results != null && results.RowCount > 0)
				{
					dirty = false;
				}
			}
			else
			{
				if(Update(database))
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
			string deleteSql = "DELETE FROM HeatWorker ";
			string itemSql = "";

			deleteSql += " WHERE ";

			// The original pair is used when known; the statement always has text, so
			// Delete(Database) always runs it and reports whether any row went.
			itemSql = string.Format("HeatId = {0}", _HeatId_ORIG != Constants.UNDEFINEDINT ? _HeatId_ORIG : _HeatId);
			deleteSql += itemSql;
			deleteSql += " AND ";

			itemSql = string.Format("WorkerId = {0}", _WorkerId_ORIG != Constants.UNDEFINEDINT ? _WorkerId_ORIG : _WorkerId);
			deleteSql += itemSql;
			return deleteSql;
		} 
		
		public bool Delete(Database database)
		{
			bool results = true;

			string deleteSql = CreateDelete();
			if(deleteSql.Length > 0) 
			{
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
			string deleteSql = string.Format("DELETE FROM HeatWorker WHERE {0}", where);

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
				result = HeatWorker.Delete(mySQLObject, where);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}
			return result;
		}
		#endregion
		#endregion
	} // end class HeatWorker
} // end namespace
