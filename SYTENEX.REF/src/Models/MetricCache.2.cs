/*
 * Maps one row of the MetricCache table, keyed by the pair SourceEventId and MetricTypeId, to an
 * object that tracks its own changes and writes them back as SQL text. Each property setter marks
 * a per-column dirty flag, and each column keeps an _ORIG copy holding the value last loaded or
 * saved. CreateInsert and CreateUpdate build statements from the dirty flags alone. Insert and
 * Update clear those flags and refresh the _ORIG copies only after the database reports affected
 * rows. Rows come in through the DataRow constructors, with ResolveColumns matching table columns
 * to properties. The parameterless overloads need a Database bound at construction or by SelectOne
 * or SelectMany.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using CommonLibrary.Database;
using Serilog;

namespace SYTENEX.REF.Models
{
	public class MetricCache
	{
		/// <summary>
		/// Set by every property setter. CreateUpdate clears it and sets it again only if some
		/// column flag is set.
		/// </summary>
		private bool dirty;
		/// <summary>
		/// Cleared by ResetRecord; no other code here reads or writes it.
		/// </summary>
		private bool markForDelete;
		private Database mySQLObject;
		/// <summary>
		/// The order matters: ResolveColumns looks for these names as one consecutive run of source
		/// columns in this order.
		/// </summary>
		private string[] ColumnNames = new string[] { "SourceEventId","MetricTypeId","Value","CalcSum","CalcCount" };

		//backing fields
		private int _SourceEventId = Constants.UNDEFINEDINT;
		/// <summary>
		/// The _ORIG fields hold the key and values as last loaded or saved. CreateUpdate and
		/// CreateDelete use the key copies so a changed key still finds the stored row.
		/// </summary>
		private int _SourceEventId_ORIG = Constants.UNDEFINEDINT;
		/// <summary>
		/// The column flags record any setter call, even one that assigns the value already held.
		/// </summary>
		private bool SourceEventIdDirty = false;
		private int _MetricTypeId = Constants.UNDEFINEDINT;
		private int _MetricTypeId_ORIG = Constants.UNDEFINEDINT;
		private bool MetricTypeIdDirty = false;
		private decimal? _Value = null;
		private decimal? _Value_ORIG = null;
		private bool ValueDirty = false;
		private decimal? _CalcSum = null;
		private decimal? _CalcSum_ORIG = null;
		private bool CalcSumDirty = false;
		private int? _CalcCount = null;
		private int? _CalcCount_ORIG = null;
		private bool CalcCountDirty = false;
		private bool Dirty
		{
			get { return dirty; }
		}
		private bool MarkForDelete
		{
			get { return markForDelete; }
			set { markForDelete = value; }
		}
		
		//regular fields/properties
		public int SourceEventId
		{
			get { return _SourceEventId; }
			set { _SourceEventId = value; dirty = true; SourceEventIdDirty = true;  }
		}
		public int MetricTypeId
		{
			get { return _MetricTypeId; }
			set { _MetricTypeId = value; dirty = true; MetricTypeIdDirty = true;  }
		}
		public decimal? Value
		{
			get { return _Value; }
			set { _Value = value; dirty = true; ValueDirty = true;  }
		}
		public decimal? CalcSum
		{
			get { return _CalcSum; }
			set { _CalcSum = value; dirty = true; CalcSumDirty = true;  }
		}
		public int? CalcCount
		{
			get { return _CalcCount; }
			set { _CalcCount = value; dirty = true; CalcCountDirty = true;  }
		}


		//end regular fields/properties

		public void ResetRecord()
		{
			// Undoes unsaved edits by restoring every column from its _ORIG copy and clearing all
			// flags.
			_SourceEventId = _SourceEventId_ORIG;
			SourceEventIdDirty = false;
			_MetricTypeId = _MetricTypeId_ORIG;
			MetricTypeIdDirty = false;
			_Value = _Value_ORIG;
			ValueDirty = false;
			_CalcSum = _CalcSum_ORIG;
			CalcSumDirty = false;
			_CalcCount = _CalcCount_ORIG;
			CalcCountDirty = false;
			dirty = false;
			markForDelete = false;
		}
		public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
		{
			string sourceColumnName = "";
			Dictionary<string, string> resolvedColumns = new Dictionary<string, string>();
			// The search runs only when the row has more columns than this class, as in a joined
			// result. Otherwise the plain or aliased names are used directly.
			if (sourceRow.Table.Columns.Count > ColumnNames.Length)
			{
				//we need to try to find our db columns
				int colIndex = 0;
				int colCount = sourceRow.Table.Columns.Count;
				int nameIndex = 0;
				int nameCount = ColumnNames.Length; 
				// Example: with columns Id, SourceEventId, MetricTypeId, Value, CalcSum,
				// CalcCount, Extra, "Id" fails on the first name, so the cursor moves on. The next
				// five columns then match in order, and the loop ends with nameIndex at 5.
				// StartsWith lets a name like "Value2" count as "Value".
				while (colIndex < colCount && nameIndex < nameCount)
				{
					sourceColumnName = GetAlias(aliases, ColumnNames[nameIndex]);
					if (sourceRow.Table.Columns[colIndex].ColumnName.StartsWith(sourceColumnName))
					{
						resolvedColumns.Add(ColumnNames[nameIndex], sourceRow.Table.Columns[colIndex].ColumnName);
						colIndex++;
						nameIndex++;
					}
					else
					{
						// A mismatch part way through a run keeps the current column, so it is
						// tried again as the first name of a new run.
						if (nameIndex == 0) colIndex++;
						nameIndex = 0;
						resolvedColumns.Clear();
					}
				}
				// An unfinished run at the end of the columns is dropped, so the fallback mapping
				// below is used.
				if (nameIndex != ColumnNames.Length)
				{
					resolvedColumns.Clear();
				}
			}
			// The fallback always fills all five keys, so the constructors' TryGetValue lookups
			// find a name.
			if (resolvedColumns.Count == 0)
			{
				foreach (string columnName in ColumnNames)
				{
					resolvedColumns.Add(columnName, GetAlias(aliases, columnName));
				}
			}
			return resolvedColumns;
		}
		public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
		{
			
			if (aliases != null)
			{
				// Array.Find returns the first pair whose Item1 equals the name, or null when none
				// does, and then the name is returned unchanged.
				Tuple<string, string> aliasPair = Array.Find(aliases, x => x.Item1 == columnName);
				columnName = (aliasPair != null) ? aliasPair.Item2 : columnName;
			}
			return columnName;
		}

		//constructor(s)
		public MetricCache()
		{
		}

		/// <summary>
		/// Binds a Database so the parameterless Insert, Update and Delete overloads can run.
		/// </summary>
		public MetricCache(Database database) //no record constructor
		{
			mySQLObject = database;
		}

		/// <summary>
		/// The copied values also become the _ORIG copies, and no flags are set, so the copy starts
		/// clean and uses the source's Database.
		/// </summary>
		public MetricCache(MetricCache source) //copy constructor
		{
			_SourceEventId = source.SourceEventId;
			_SourceEventId_ORIG = _SourceEventId;
			_MetricTypeId = source.MetricTypeId;
			_MetricTypeId_ORIG = _MetricTypeId;
			_Value = source.Value;
			_Value_ORIG = _Value;
			_CalcSum = source.CalcSum;
			_CalcSum_ORIG = _CalcSum;
			_CalcCount = source.CalcCount;
			_CalcCount_ORIG = _CalcCount;
			mySQLObject = source.mySQLObject;
		}

		/// <summary>
		/// Every column read is also stored as its _ORIG copy, so a freshly loaded object has no
		/// dirty flags and CreateUpdate returns an empty string.
		/// </summary>
		public MetricCache(DataRow sourceRow, params Tuple<string,string>[] aliases) //from row constructor
		{
			string sourceColumnName = "";
			Dictionary<string, string> resolvedColumns = ResolveColumns(sourceRow, aliases);
			if (resolvedColumns != null)
			{
				resolvedColumns.TryGetValue("SourceEventId", out sourceColumnName);
				// DataColumnCollection's indexer returns null for an absent name, so a missing
				// column leaves the field at its default.
				if (sourceRow.Table.Columns[sourceColumnName] != null)
					_SourceEventId = sourceRow.Field<int>(sourceColumnName);
				_SourceEventId_ORIG = _SourceEventId;
				resolvedColumns.TryGetValue("MetricTypeId", out sourceColumnName);
				if (sourceRow.Table.Columns[sourceColumnName] != null)
					_MetricTypeId = sourceRow.Field<int>(sourceColumnName);
				_MetricTypeId_ORIG = _MetricTypeId;
				resolvedColumns.TryGetValue("Value", out sourceColumnName);
				// Field<decimal?> turns a database null into a C# null.
				if (sourceRow.Table.Columns[sourceColumnName] != null)
					_Value = sourceRow.Field<decimal?>(sourceColumnName);
				_Value_ORIG = _Value;
				resolvedColumns.TryGetValue("CalcSum", out sourceColumnName);
				if (sourceRow.Table.Columns[sourceColumnName] != null)
					_CalcSum = sourceRow.Field<decimal?>(sourceColumnName);
				_CalcSum_ORIG = _CalcSum;
				resolvedColumns.TryGetValue("CalcCount", out sourceColumnName);
				if (sourceRow.Table.Columns[sourceColumnName] != null)
					_CalcCount = sourceRow.Field<int?>(sourceColumnName);
				_CalcCount_ORIG = _CalcCount;
			}
		}
		/// <summary>
		/// Same as the constructor above, and also binds the Database.
		/// </summary>
		public MetricCache(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases) //from row constructor with db
		{
			string sourceColumnName = "";
			Dictionary<string, string> resolvedColumns = ResolveColumns(sourceRow, aliases);
			if (resolvedColumns != null)
			{
				mySQLObject = database;
				resolvedColumns.TryGetValue("SourceEventId", out sourceColumnName);
				if (sourceRow.Table.Columns[sourceColumnName] != null)
					_SourceEventId = sourceRow.Field<int>(sourceColumnName);
				_SourceEventId_ORIG = _SourceEventId;
				resolvedColumns.TryGetValue("MetricTypeId", out sourceColumnName);
				if (sourceRow.Table.Columns[sourceColumnName] != null)
					_MetricTypeId = sourceRow.Field<int>(sourceColumnName);
				_MetricTypeId_ORIG = _MetricTypeId;
				resolvedColumns.TryGetValue("Value", out sourceColumnName);
				if (sourceRow.Table.Columns[sourceColumnName] != null)
					_Value = sourceRow.Field<decimal?>(sourceColumnName);
				_Value_ORIG = _Value;
				resolvedColumns.TryGetValue("CalcSum", out sourceColumnName);
				if (sourceRow.Table.Columns[sourceColumnName] != null)
					_CalcSum = sourceRow.Field<decimal?>(sourceColumnName);
				_CalcSum_ORIG = _CalcSum;
				resolvedColumns.TryGetValue("CalcCount", out sourceColumnName);
				if (sourceRow.Table.Columns[sourceColumnName] != null)
					_CalcCount = sourceRow.Field<int?>(sourceColumnName);
				_CalcCount_ORIG = _CalcCount;
			}
		}

		//start static methods

		public static MetricCache SelectOne(Database database, int SourceEventId, int MetricTypeId )
		{
			MetricCache holder = null;
			// Filters on both key columns and keeps only the first row. Returns null when nothing
			// matches.
			string selectSQL = "SELECT * FROM MetricCache WHERE ";
			selectSQL += string.Format("SourceEventId = {0}", SourceEventId);
			selectSQL += string.Format(" AND MetricTypeId = {0}", MetricTypeId);
			DataTable results = database.ExecuteSelect(selectSQL);
			if (results.Rows.Count > 0)
			{
				holder = new MetricCache(results.Rows[0]);
				holder.mySQLObject = database;
			}
			return holder;
		}
		public static void SelectMax()
		{
		}

		/// <summary>
		/// The where and orderBy text is inserted verbatim. TOP is added only when rowCount is
		/// above zero. Every returned object is bound to the given Database.
		/// </summary>
		public static List<MetricCache> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
		{
			List<MetricCache> holder = new List<MetricCache>();
			string selectSQL = "";
			if (rowCount > 0)
			{
				if (where.Length > 0)
				{
					selectSQL = string.Format("SELECT TOP {0} * FROM MetricCache WHERE {1}", rowCount, where);
				}
				else
				{
					selectSQL = string.Format("SELECT TOP {0} * FROM MetricCache", rowCount);
				}
			}
			else
			{
				if (where.Length > 0)
				{
					selectSQL = string.Format("SELECT * FROM MetricCache WHERE {0}", where);
				}
				else
				{
					selectSQL = string.Format("SELECT * FROM MetricCache");
				}
			}
			if (orderBy.Length > 0)
			{
				selectSQL += string.Format(" ORDER BY {0}", orderBy);
			}
			DataTable results = database.ExecuteSelect(selectSQL);
			foreach(DataRow sourceRow in results.Rows)
			{
				MetricCache nextItem = new MetricCache(sourceRow);
				nextItem.mySQLObject = database;
				holder.Add(nextItem);
			}
			return holder;
		}

		//end static methods

		public string CreateInsert()
		{
			// Only flagged columns go into the statement. Example: SourceEventId = 7, MetricTypeId
			// = 3 and Value = 1.5 set gives "INSERT INTO
			// MetricCache(SourceEventId,MetricTypeId,Value) VALUES (7,3,1.5)". With no flags it
			// returns an empty string.
			string strSQL = "INSERT INTO MetricCache";
			string column = "(";
			string values = " VALUES (";
			string delimiter = "";
			if (SourceEventIdDirty)
			{
				column += string.Format("{0}SourceEventId", delimiter);
				values += string.Format("{0}{1}", delimiter, _SourceEventId);
				delimiter = ",";
			}
			if (MetricTypeIdDirty)
			{
				column += string.Format("{0}MetricTypeId", delimiter);
				values += string.Format("{0}{1}", delimiter, _MetricTypeId);
				delimiter = ",";
			}
			if (ValueDirty)
			{
				column += string.Format("{0}Value", delimiter);
				if (_Value == null)
				{
					values += string.Format("{0}null", delimiter);
				}
				else
				{
					// The invariant culture keeps the decimal point as "." whatever the thread's
					// culture, so the number stays one SQL literal.
					values += string.Format(CultureInfo.InvariantCulture, "{0}{1}", delimiter, _Value);
				}
				
				delimiter = ",";
			}
			if (CalcSumDirty)
			{
				column += string.Format("{0}CalcSum", delimiter);
				if (_CalcSum == null)
				{
					values += string.Format("{0}null", delimiter);
				}
				else
				{
					values += string.Format(CultureInfo.InvariantCulture, "{0}{1}", delimiter, _CalcSum);
				}
				
				delimiter = ",";
			}
			if (CalcCountDirty)
			{
				column += string.Format("{0}CalcCount", delimiter);
				if (_CalcCount == null)
				{
					values += string.Format("{0}null", delimiter);
				}
				else
				{
					values += string.Format("{0}{1}", delimiter, _CalcCount);
				}
				
				delimiter = ",";
			}
			strSQL += column + ")";
			strSQL += values + ")";
			return (delimiter.Length > 0) ? strSQL : "";
		}

		/// <summary>
		/// Sends nothing when CreateInsert returns an empty string, and then returns null.
		/// </summary>
		public InsertResults Insert(Database database)
		{
			InsertResults results = null;
			string strSQL = CreateInsert();
			if (strSQL.Length > 0)
			{
				results = database.ExecuteInsert(strSQL);
				if (results != null)
				{
					// State is synced only when a row was written, so a failed insert keeps its
					// flags and can be retried with the same columns.
					if (results.RowCount > 0)
					{
						dirty = false;
						SourceEventIdDirty = false;
						MetricTypeIdDirty = false;
						ValueDirty = false;
						CalcSumDirty = false;
						CalcCountDirty = false;
						_SourceEventId_ORIG = _SourceEventId;
						_MetricTypeId_ORIG = _MetricTypeId;
						_Value_ORIG = _Value;
						_CalcSum_ORIG = _CalcSum;
						_CalcCount_ORIG = _CalcCount;
					}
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

		/// <summary>
		/// Example: loaded as (5, 3), then SourceEventId = 9 and Value = 2 are set. That gives
		/// "UPDATE MetricCache SET SourceEventId = 9,Value = 2 WHERE SourceEventId = 5 AND
		/// MetricTypeId = 3".
		/// </summary>
		public string CreateUpdate()
		{
			string strSQL = "";
			if (dirty)
			{
				// Cleared first so the result depends on the column flags. When none is set, this
				// leaves dirty false after the call.
				dirty = false;
				string delimiter = "";
				string setClause = "";
				strSQL = "UPDATE MetricCache SET ";
				if (SourceEventIdDirty)
				{
					dirty = true;
					setClause = string.Format("{0}SourceEventId = {1}", delimiter, _SourceEventId);
					delimiter = ",";
					strSQL += setClause;
				}
				if (MetricTypeIdDirty)
				{
					dirty = true;
					setClause = string.Format("{0}MetricTypeId = {1}", delimiter, _MetricTypeId);
					delimiter = ",";
					strSQL += setClause;
				}
				if (ValueDirty)
				{
					dirty = true;
					if (_Value == null)
					{
						setClause = string.Format("{0}Value = NULL", delimiter, _Value);
					}
					else
					{
						setClause = string.Format(CultureInfo.InvariantCulture, "{0}Value = {1}", delimiter, _Value);
					}
					
					delimiter = ",";
					strSQL += setClause;
				}
				if (CalcSumDirty)
				{
					dirty = true;
					if (_CalcSum == null)
					{
						setClause = string.Format("{0}CalcSum = NULL", delimiter, _CalcSum);
					}
					else
					{
						setClause = string.Format(CultureInfo.InvariantCulture, "{0}CalcSum = {1}", delimiter, _CalcSum);
					}
					
					delimiter = ",";
					strSQL += setClause;
				}
				if (CalcCountDirty)
				{
					dirty = true;
					if (_CalcCount == null)
					{
						setClause = string.Format("{0}CalcCount = NULL", delimiter, _CalcCount);
					}
					else
					{
						setClause = string.Format("{0}CalcCount = {1}", delimiter, _CalcCount);
					}
					
					delimiter = ",";
					strSQL += setClause;
				}
				// An _ORIG key still at Constants.UNDEFINEDINT, as on an object never loaded or
				// saved, falls back to the current key value.
				strSQL += " WHERE ";
				setClause = string.Format("SourceEventId = {0}", _SourceEventId_ORIG != Constants.UNDEFINEDINT ? _SourceEventId_ORIG : _SourceEventId);
				strSQL += setClause;
				strSQL += " AND ";
				setClause = string.Format("MetricTypeId = {0}", _MetricTypeId_ORIG != Constants.UNDEFINEDINT ? _MetricTypeId_ORIG : _MetricTypeId);
				strSQL += setClause;
			}
			if (dirty == false) { strSQL = ""; } //clear the sql if nothing is dirty
			return strSQL;
		}
		/// <summary>
		/// Returns true without touching the database when there is nothing to write. Otherwise
		/// success means at least one affected row.
		/// </summary>
		public bool Update(Database database)
		{
			bool results = true;
			string strSQL = CreateUpdate();
			if (strSQL.Length > 0)
			{
				results = (database.ExecuteUpdate(strSQL) > 0);
				if (results)
				{
					dirty = false;
					SourceEventIdDirty = false;
					MetricTypeIdDirty = false;
					ValueDirty = false;
					CalcSumDirty = false;
					CalcCountDirty = false;
					_SourceEventId_ORIG = _SourceEventId;
					_MetricTypeId_ORIG = _MetricTypeId;
					_Value_ORIG = _Value;
					_CalcSum_ORIG = _CalcSum;
					_CalcCount_ORIG = _CalcCount;
				}
			}
			return results;
		}
		public bool Update()
		{
			bool results = false;
			if (mySQLObject != null)
			{
				results = Update(mySQLObject);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}
			return results;
		}

		/// <summary>
		/// Compares current values with their _ORIG copies, not the dirty flags. It does not clear
		/// flags or refresh the _ORIG copies afterward.
		/// </summary>
		public bool Update(Database database, string where)
		{
			bool results = true;
			string strSQL = "";
			string delimiter = "";
			string setClause = "";
			strSQL = "UPDATE MetricCache SET ";
			if (_SourceEventId != _SourceEventId_ORIG)
			{
				setClause = string.Format("{0}SourceEventId = {1}", delimiter, _SourceEventId);
				delimiter = ",";
				strSQL += setClause;
			}
			if (_MetricTypeId != _MetricTypeId_ORIG)
			{
				setClause = string.Format("{0}MetricTypeId = {1}", delimiter, _MetricTypeId);
				delimiter = ",";
				strSQL += setClause;
			}
			if (_Value != _Value_ORIG)
			{
				setClause = string.Format("{0}Value = {1}", delimiter, _Value?.ToString(CultureInfo.InvariantCulture) ?? "NULL");
				delimiter = ",";
				strSQL += setClause;
			}
			if (_CalcSum != _CalcSum_ORIG)
			{
				setClause = string.Format("{0}CalcSum = {1}", delimiter, _CalcSum?.ToString(CultureInfo.InvariantCulture) ?? "NULL");
				delimiter = ",";
				strSQL += setClause;
			}
			if (_CalcCount != _CalcCount_ORIG)
			{
				setClause = string.Format("{0}CalcCount = {1}", delimiter, _CalcCount?.ToString() ?? "NULL");
				delimiter = ",";
				strSQL += setClause;
			}
			// Accepts a condition with or without a leading WHERE. For example, "SourceEventId =
			// 5" becomes " WHERE SourceEventId = 5". A blank condition leaves the statement
			// without a WHERE clause.
			strSQL += (string.IsNullOrWhiteSpace(where) || where.TrimStart().StartsWith("WHERE", StringComparison.OrdinalIgnoreCase)) ? " " : " WHERE ";
			strSQL += where;
			// With no changed column, nothing is sent and the result stays true.
			if (delimiter.Length > 0)
			{
				results = (database.ExecuteUpdate(strSQL) > 0);
			}
			return results;
		}
		/// <summary>
		/// Checks existence with the current key values, not the _ORIG copies.
		/// </summary>
		public InsertResults InsertOrUpdate(Database database)
		{
			InsertResults results = null;
			bool insert = true;
			string whereClause = string.Format("SELECT COUNT(*) FROM MetricCache ");
			whereClause += " WHERE ";
			whereClause += string.Format(string.Format("SourceEventId = {0} ", SourceEventId));
			whereClause += " AND ";
			whereClause += string.Format(string.Format("MetricTypeId = {0} ", MetricTypeId));
			DataTable checkExists = database.ExecuteSelect(whereClause);
			if (checkExists.Rows.Count > 0)
			{
				// An empty result or a zero count means the row is inserted.
				insert = (Convert.ToInt32(checkExists.Rows[0][0]) == 0);
			}
			if (insert) //insert
			{
				results = Insert(database);
				results?.IdentityValid();
				if (results != null)
				{
					if (results.RowCount > 0)
					{
						dirty = false;
					}
				}
			}
			else //update
			{
				// The update outcome is wrapped as an InsertResults with a row count of 1 or 0, so
				// both paths return the same type.
				if (Update(database))
				{
					results = new InsertResults(1, null, false);
					dirty = false;
				}
				else
				{
					results = new InsertResults(0, null, false);
				}
			}
			return results;
		}
		public InsertResults InsertOrUpdate()
		{
			InsertResults results = null;
			if (mySQLObject != null)
			{
				results = InsertOrUpdate(mySQLObject);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}
			return results;
		}

		/// <summary>
		/// Always targets exactly one row by its composite key, using the same _ORIG fallback as
		/// CreateUpdate.
		/// </summary>
		public string CreateDelete()
		{
			string strSQL = "DELETE FROM MetricCache ";
			string whereClause = "";
			strSQL += " WHERE ";
			whereClause = string.Format("SourceEventId = {0}", _SourceEventId_ORIG != Constants.UNDEFINEDINT ? _SourceEventId_ORIG : _SourceEventId);
			strSQL += whereClause;
			strSQL += " AND ";
			whereClause = string.Format("MetricTypeId = {0}", _MetricTypeId_ORIG != Constants.UNDEFINEDINT ? _MetricTypeId_ORIG : _MetricTypeId);
			strSQL += whereClause;
			return strSQL;
		}
		/// <summary>
		/// Returns false when no row matched. The object's fields and flags are left as they were.
		/// </summary>
		public bool Delete(Database database)
		{
			bool results = true;
			string strSQL = CreateDelete();
			if (strSQL.Length > 0)
			{
				results = (database.ExecuteDelete(strSQL) > 0);
			}
			return results;
		}
		public bool Delete()
		{
			bool results = false;
			if (mySQLObject != null)
			{
				results = this.Delete(mySQLObject);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}
			return results;
		}

		/// <summary>
		/// The where text is a bare condition, because WHERE is already written before it.
		/// </summary>
		public static bool Delete(Database database, string where)
		{
			bool results = true;
			string strSQL = string.Format("DELETE FROM MetricCache WHERE {0}", where);
			if (strSQL.Length > 0)
			{
				results = (database.ExecuteDelete(strSQL) > 0);
			}
			return results;
		}
		public bool Delete(string where)
		{
			bool results = false;
			if (mySQLObject != null)
			{
				results = Delete(mySQLObject, where);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}
			return results;
		}


	}
}
