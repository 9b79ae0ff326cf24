/*
 * Maps the HeatState and HeatWorker tables to classes that load rows into fields and write changes
 * back as SQL text, built by string formatting and run on a CommonLibrary Database object. Each
 * setter marks the object dirty and flags its own column. Each loaded or saved value is also kept
 * in an _ORIG copy, so the Create* builders know which columns to write and which key finds the
 * stored row. Rows come in through the DataRow constructors, which use ResolveColumns and GetAlias
 * to find their source columns. Instance methods without a database argument use the one attached
 * by a constructor or a Select method, and throw when none is attached.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CommonLibrary;

namespace SYTENEX.REF.Models
{
	/// <summary>
	/// Holds one HeatState row, an integer key and a name, together with the change tracking that
	/// drives its INSERT, UPDATE and DELETE text.
	/// </summary>
	public class HeatState
	{
		/// <summary>
		/// Set by every setter. CreateUpdate builds nothing unless it is true. A successful Insert
		/// or Update clears it, and so does ResetRecord.
		/// </summary>
		private bool dirty = false;
		private bool markForDelete = false;
		/// <summary>
		/// Used by the parameterless Insert, Update, InsertOrUpdate and Delete overloads. It stays
		/// null after the parameterless and DataRow-only constructors until a Select method
		/// attaches one.
		/// </summary>
		private CommonLibrary.Database.Database mySQLObject = null;
					/// <summary>
					/// HeatStateNameMaxLength matches the 50 passed to Left in the HeatStateName
					/// setter. HeatStateIdDirty records that the key was assigned through its
					/// setter, which is what puts the key column into INSERT and UPDATE SET lists.
					/// </summary>
					public static readonly int HeatStateNameMaxLength = 50;	private bool HeatStateIdDirty = false;
		private bool Dirty { get { return dirty; } } 
		private bool MarkForDelete { get { return markForDelete; } set { markForDelete = value; } } 

		public int HeatStateId
		{
			get { return _HeatStateId; }
			set
			{
				_HeatStateId = value;
				dirty = true;
				HeatStateIdDirty = true;
			}
		}
		/// <summary>
		/// Starts as Constants.UNDEFINEDINT. The _ORIG copy holds the key as last loaded or saved,
		/// and CreateUpdate and CreateDelete match on it unless it is still UNDEFINEDINT.
		/// </summary>
		private int _HeatStateId = Constants.UNDEFINEDINT;
		private int _HeatStateId_ORIG = Constants.UNDEFINEDINT;
		private bool HeatStateNameDirty = false;

		public string HeatStateName
		{
			get { return _HeatStateName; }
			set
			{
				// The stored value is value.Left(50), the same 50 as HeatStateNameMaxLength.
				_HeatStateName = value.Left(50);
				dirty = true;
				HeatStateNameDirty = true;
			}
		}
		private string _HeatStateName;
		private string _HeatStateName_ORIG;

		/// <summary>
		/// Drops unsaved edits by copying the _ORIG values back and clearing every flag. After
		/// this, CreateInsert and CreateUpdate return empty strings until a setter is used again.
		/// </summary>
		public void ResetRecord()
		{
			_HeatStateId = _HeatStateId_ORIG;
			HeatStateIdDirty = false;
			_HeatStateName = _HeatStateName_ORIG;
			HeatStateNameDirty = false;
			dirty = false;
			markForDelete = false;
		}

		/// <summary>
		/// Expected column order for ResolveColumns: a match needs these names, after aliasing, to
		/// appear as adjacent table columns in this order.
		/// </summary>
		private string[] ColumnNames = {"HeatStateId","HeatStateName"};

		/// <summary>
		/// Finds which DataRow column feeds each property. It searches only when the table has more
		/// columns than ColumnNames, as a joined result would. It walks table columns with i and
		/// expected names with j, accepting a column whose name starts with the aliased expected
		/// name and advancing both. Example: columns X, HeatStateId, HeatStateName. X misses and i
		/// becomes 1, then both names match in turn, so each name maps to itself.
		/// </summary>
		public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
		{
			string testForStartsWith = "";
			Dictionary<string, string> resolvedColumnNames = new Dictionary<string, string>();
			// this checks to see if the sourceRow has more columns than the alias lenth, then it check's to see if the alais values are contained with sourceRow columns in the order that they are stored in the table and checks if the sourceRow column starts with the alias
			if (sourceRow.Table.Columns.Count > ColumnNames.Length)
			{
				int i = 0;
				int Columncount = sourceRow.Table.Columns.Count;
				int j = 0;
				int ColumnNamecount = ColumnNames.Length;
				while (i < Columncount && j < ColumnNamecount)
				{
					testForStartsWith = GetAlias(aliases, ColumnNames[j]);
					if (sourceRow.Table.Columns[i].ColumnName.StartsWith(testForStartsWith) == true)
					{
						resolvedColumnNames.Add(ColumnNames[j], sourceRow.Table.Columns[i].ColumnName);
						i++;
						j++;
					}
					else
					{
						// After a partial match, i stays where it is, so the column that broke the
						// run is retested against the first expected name.
						if (j == 0) i++;
						j = 0;
						resolvedColumnNames.Clear();
					}
				}

				// A scan that ran out of table columns before matching the whole list counts as no
				// match.
				if (j != ColumnNamecount)
				{
					resolvedColumnNames.Clear();
				}
			}

			// Fallback, also taken when the table has no extra columns: each name maps to its
			// alias, or to itself when it has none.
			if (resolvedColumnNames.Count == 0)
			{
				foreach (string column in ColumnNames)
				{
					resolvedColumnNames.Add(column, GetAlias(aliases, column));
				}
			}

			return resolvedColumnNames;
		}
		
		/// <summary>
		/// Returns Item2 of the first pair whose Item1 equals columnName, compared
		/// case-sensitively. An empty array or no matching pair leaves the name unchanged. Example:
		/// the pair (HeatStateName, Name) turns HeatStateName into Name.
		/// </summary>
		public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
		{
			// lets assume that there are no aliases if aliases does not exist
			// otherwise resolve the alias. If a columnName alias is specified then replace with the Item2 value
			if (aliases != null)
			{
				Tuple<string, string> aliasedColumn = Array.Find<Tuple<string, string>>(aliases, x => x.Item1 == columnName);
				columnName = aliasedColumn != null ? aliasedColumn.Item2 : columnName;
			}
			return columnName;
		}

				public HeatState()
		{
		}

		public HeatState(CommonLibrary.Database.Database database)
		{
			mySQLObject = database;
		}

		/// <summary>
		/// Copies the values and the database, and takes the copied values as the originals with
		/// every flag false. The copy therefore starts clean, and CreateInsert on it returns an
		/// empty string until a setter is used.
		/// </summary>
		public HeatState(HeatState source)
		{
			_HeatStateId = source.HeatStateId;
			_HeatStateId_ORIG = _HeatStateId;
			_HeatStateName = source.HeatStateName;
			_HeatStateName_ORIG = _HeatStateName;
			mySQLObject = source.mySQLObject;
		}

		/// <summary>
		/// Writes straight into the backing fields, bypassing the setters, so the new object is
		/// clean. If a resolved name is absent from the table, the Columns indexer returns null and
		/// that field keeps its default, but its _ORIG copy is still taken. Field&lt;int&gt; throws
		/// InvalidCastException when the column holds DBNull. The dictionary null check always
		/// passes, because ResolveColumns always returns a dictionary.
		/// </summary>
		public HeatState(DataRow sourceRow, params Tuple<string, string>[] aliases)
		{
			string sourceColumn = "";

			Dictionary<string, string> resolvedColumnNames = ResolveColumns(sourceRow, aliases);
			if (resolvedColumnNames != null)
			{
				resolvedColumnNames.TryGetValue("HeatStateId", out sourceColumn);
				if (sourceRow.Table.Columns[sourceColumn] != null)
				{
					_HeatStateId = sourceRow.Field<int>(sourceColumn);
				}
				_HeatStateId_ORIG = _HeatStateId;
				resolvedColumnNames.TryGetValue("HeatStateName", out sourceColumn);
				if (sourceRow.Table.Columns[sourceColumn] != null)
				{
					_HeatStateName = sourceRow.Field<string>(sourceColumn);
				}
				_HeatStateName_ORIG = _HeatStateName;
			}
		}

		/// <summary>
		/// Same as the DataRow constructor, and also attaches the database so the parameterless
		/// save methods work.
		/// </summary>
		public HeatState(CommonLibrary.Database.Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
		{
			string sourceColumn = "";

			Dictionary<string, string> resolvedColumnNames = ResolveColumns(sourceRow, aliases);
			if (resolvedColumnNames != null)
			{
				mySQLObject = database;
				resolvedColumnNames.TryGetValue("HeatStateId", out sourceColumn);
				if (sourceRow.Table.Columns[sourceColumn] != null)
				{
					_HeatStateId = sourceRow.Field<int>(sourceColumn);
				}
				_HeatStateId_ORIG = _HeatStateId;
				resolvedColumnNames.TryGetValue("HeatStateName", out sourceColumn);
				if (sourceRow.Table.Columns[sourceColumn] != null)
				{
					_HeatStateName = sourceRow.Field<string>(sourceColumn);
				}
				_HeatStateName_ORIG = _HeatStateName;
			}
		}

		/// <summary>
		/// Returns null when no row has the key. Otherwise it returns the first row, read without
		/// aliases, with the database attached. Example: key 4 gives SELECT * FROM HeatState WHERE
		/// HeatStateId = 4.
		/// </summary>
		public static HeatState SelectOne(CommonLibrary.Database.Database database, int HeatStateId)
		{
			HeatState objectHeatState = null;

			string Query = @"SELECT * FROM HeatState WHERE ";
			Query += string.Format("HeatStateId = {0}", HeatStateId);
			DataTable dataTable;

			dataTable = database.ExecuteSelect(Query);

			if (dataTable.Rows.Count > 0)
			{
				objectHeatState = new HeatState(dataTable.Rows[0]);
				objectHeatState.mySQLObject = database;
			}

			return objectHeatState;
		}

		/// <summary>
		/// The subquery picks the largest key. An empty table yields no row and a null result.
		/// </summary>
		public static HeatState SelectMax(CommonLibrary.Database.Database database)
		{
			HeatState objectHeatState = null;

			string Query = @"SELECT * FROM HeatState WHERE HeatStateId = (SELECT MAX(HeatStateId) FROM HeatState) ";
			DataTable dataTable;

			dataTable = database.ExecuteSelect(Query);

			if (dataTable.Rows.Count > 0)
			{
				objectHeatState = new HeatState(dataTable.Rows[0]);
				objectHeatState.mySQLObject = database;
			}

			return objectHeatState;
		}

		/// <summary>
		/// Builds one of four query shapes, depending on whether rowCount is positive and whether
		/// where is non-empty, then appends ORDER BY when orderBy is non-empty. where and orderBy
		/// are inserted after their keywords exactly as given, so callers pass only the condition
		/// and the column list. Neither may be null, since Length is read on both. Example:
		/// rowCount 5 with where HeatStateId &gt; 2 gives SELECT TOP 5 * FROM HeatState WHERE
		/// HeatStateId &gt; 2.
		/// </summary>
		public static List<HeatState> SelectMany(CommonLibrary.Database.Database database,
			string where = "",
			string orderBy = "",
			int rowCount = 0)
		{
			List<HeatState> objectHeatState = new List<HeatState>();
			string Query = "";


			if (rowCount > 0)
			{
				if (where.Length > 0)
				{
					Query = @"SELECT TOP {0} * FROM HeatState WHERE {1}";
					Query = string.Format(Query, rowCount, where);
				}
				else
				{
					Query += @"SELECT TOP {0} * FROM HeatState";
					Query = string.Format(Query, rowCount);
				}
			}
			else
			{
				if (where.Length > 0)
				{
					Query = @"SELECT * FROM HeatState WHERE {0}";
					Query = string.Format(Query, where);
				}
				else
				{
					Query += @"SELECT * FROM HeatState";
				}
			}

			if (orderBy.Length > 0)
			{
				Query += string.Format(" ORDER BY {0}", orderBy);
			}

			DataTable dataTable = database.ExecuteSelect(Query);

			foreach (DataRow item in dataTable.Rows)
			{
				HeatState tempHeatState = new HeatState(item);
				tempHeatState.mySQLObject = database;
				objectHeatState.Add(tempHeatState);
			}

			return objectHeatState;
		}public static Dictionary<int, HeatState> SelectManyDictionary(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
		{
			var result = SelectMany(database, where, orderBy, rowCount);
			// ToDictionary throws ArgumentException if two rows share a HeatStateId. An empty
			// result gives an empty dictionary.
			return result.ToDictionary(z => z.HeatStateId, z => z);
		}

		/// <summary>
		/// Lists only flagged columns, so a value that was loaded but never assigned is left out.
		/// Quotes in the name are doubled, and a null name becomes SQL null. Example: only
		/// HeatStateName set to a'b gives INSERT INTO HeatState(HeatStateName) VALUES ('a''b').
		/// With no flag set, Separator stays empty and the method returns an empty string.
		/// </summary>
		public string CreateInsert()
		{
			string Query = "INSERT INTO HeatState";
			string Columns = "(";
			string ValuesFormat = " VALUES (";
			string Separator = "";

			if (HeatStateIdDirty)
			{
				Columns += string.Format("{0}HeatStateId", Separator);
				ValuesFormat += string.Format("{0}{1}", Separator, _HeatStateId);
				Separator = ",";
			}
			if (HeatStateNameDirty)
			{
				Columns += string.Format("{0}HeatStateName", Separator);
				string tempHeatStateName = HeatStateName;
				tempHeatStateName = tempHeatStateName?.Replace("'", "''");
				ValuesFormat += tempHeatStateName == null ? string.Format("{0}null", Separator) : string.Format("{0}'{1}'", Separator, tempHeatStateName);
				Separator = ",";
			}
			Query += Columns + ")";
			Query += ValuesFormat + ")";

			return Separator.Length > 0 ? Query : "";
		}

		/// <summary>
		/// Returns null without touching the database when CreateInsert has nothing to write. Once
		/// at least one row is reported inserted, the written values become the originals and the
		/// flags clear, so a following Update builds nothing.
		/// </summary>
		public CommonLibrary.Database.InsertResults Insert(CommonLibrary.Database.Database database)
		{
			CommonLibrary.Database.InsertResults result = null;
			string query = CreateInsert();
			if (query.Length > 0)
			{
				result = database.ExecuteInsert(query);
				if (result != null && result.RowCount > 0)
				{
					dirty = false;
							HeatStateIdDirty = false;
							HeatStateNameDirty = false;
							_HeatStateId_ORIG = _HeatStateId;
							_HeatStateName_ORIG = _HeatStateName;
				}
			}
			return result;
		}

		/// <summary>
		/// Like the other parameterless overloads, this throws when no database is attached instead
		/// of returning null.
		/// </summary>
		public CommonLibrary.Database.InsertResults Insert()
		{
			CommonLibrary.Database.InsertResults result = null;

			if (mySQLObject != null)
			{
				result = Insert(mySQLObject);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}
			return result;
		}

		/// <summary>
		/// Clears dirty, then sets it again for each flagged column. If no column is flagged, the
		/// result is an empty string and the object is left clean. The WHERE clause uses the
		/// original key, so a changed key updates the row it was loaded with. Example: loaded as 3
		/// and set to 7 gives UPDATE HeatState SET HeatStateId = 7 WHERE HeatStateId = 3. Flags are
		/// not cleared here; Update clears them after the database confirms the change.
		/// </summary>
		public string CreateUpdate()
		{
			string Query = "";

			if (dirty)
			{
				dirty = false;

				// build update set clause
				string Separator = "";
				string Value = "";
				Query = "UPDATE HeatState SET ";
						if (HeatStateIdDirty)
						{
							dirty = true;
			
							Value = string.Format("{0}HeatStateId = {1}", Separator, _HeatStateId);
							Separator = ",";
							Query += Value;
						}
						if (HeatStateNameDirty)
						{
							dirty = true;
							
							if (_HeatStateName == null)
							{
								Value = string.Format("{0}HeatStateName = NULL", Separator, _HeatStateName);
							}
							else
							{
								string tempHeatStateName = HeatStateName;
								tempHeatStateName = tempHeatStateName.Replace("'", "''");
								Value = string.Format("{0}HeatStateName = '{1}'", Separator, tempHeatStateName);
							}
							Separator = ",";
							Query += Value;
						}

				Query += " WHERE ";
								// An original key still at UNDEFINEDINT, as after the
								// parameterless constructor, falls back to the current key.
								Value = string.Format("HeatStateId = {0}", _HeatStateId_ORIG != Constants.UNDEFINEDINT ? _HeatStateId_ORIG : _HeatStateId);
				Query += Value;
			} // if(dirty)

			if (!dirty)
			{
				Query = "";
			}

			return Query;
		}

		/// <summary>
		/// Returns true without a database call when nothing is flagged. Otherwise it returns true
		/// only if at least one row was affected, and then the current values become the originals.
		/// </summary>
		public bool Update(CommonLibrary.Database.Database database)
		{
			bool result = true;

			string query = CreateUpdate();
			if (query.Length > 0)
			{
				result = database.ExecuteUpdate(query) > 0;
				if (result)
				{
					dirty = false;
							HeatStateIdDirty = false;
							_HeatStateId_ORIG = _HeatStateId;
							HeatStateNameDirty = false;
							_HeatStateName_ORIG = _HeatStateName;
				}
			}
			return result;
		}

		public bool Update()
		{
			bool returnVal = false;

			if (mySQLObject != null)
			{
				returnVal = Update(mySQLObject);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}
			return returnVal;
		}

		/// <summary>
		/// Picks columns by comparing current values with their originals instead of reading flags.
		/// where is appended after a single space with no WHERE keyword, so the caller must include
		/// it, for example WHERE HeatStateId = 3. Flags and originals are left unchanged. The
		/// result is true when nothing differs.
		/// </summary>
		public bool Update(CommonLibrary.Database.Database database, string where)
		{
			bool result = true;

			// build update set clause
			string Separator = "";
			string Value = "";
			string Query = "UPDATE HeatState SET ";
						if (_HeatStateId != _HeatStateId_ORIG)
						{
							Value = string.Format("{0}HeatStateId = {1}", Separator, _HeatStateId);
							Separator = ",";
							Query += Value;
						}
						if (_HeatStateName != _HeatStateName_ORIG)
						{
							string tempHeatStateName = HeatStateName;
							tempHeatStateName = tempHeatStateName?.Replace("'", "''");
							Value = tempHeatStateName == null ? string.Format("{0}HeatStateName = NULL", Separator) : string.Format("{0}HeatStateName = '{1}'", Separator, tempHeatStateName);
							Separator = ",";
							Query += Value;
						}

			Query += " ";
			Query += where;

			if (Separator.Length > 0)
			{
				result = database.ExecuteUpdate(Query) > 0;
			}

			return result;
		}

		/// <summary>
		/// Counts rows with the current key, not the original, to choose between Insert and Update.
		/// On insert, a valid identity from the database replaces the key and its original.
		/// Insert's null result, returned when nothing is flagged, is passed back as is. On update,
		/// Update's bool becomes InsertResults(1) or InsertResults(0). Because Update reports true
		/// when nothing is flagged, an unchanged existing row also yields 1.
		/// </summary>
		public CommonLibrary.Database.InsertResults InsertOrUpdate(CommonLibrary.Database.Database database)
		{
			CommonLibrary.Database.InsertResults result = null;
			bool insert = true;
			string selectQuery = string.Format("SELECT COUNT(*) FROM HeatState ");
			selectQuery += " WHERE ";

			selectQuery += (string.Format($"HeatStateId = {HeatStateId} "));

			DataTable dataTable = database.ExecuteSelect(selectQuery);

			if (dataTable.Rows.Count > 0)
			{
				// If the count query returns no rows, insert stays true.
				insert = Convert.ToInt32(dataTable.Rows[0][0]) == 0;
			}
			if (insert)
			{
				result = Insert(database);
				if(result != null && result.IdentityValid())
				{
					// save the inserted identity value
							_HeatStateId = result.Identity32.Value;
						_HeatStateId_ORIG = _HeatStateId;
				}
				if (result != null && result.RowCount > 0)
				{
					dirty = false;
				}
			}
			else
			{
				if (Update(database))
				{
					result = new CommonLibrary.Database.InsertResults(1);
					dirty = false;
				}
				else
				{
					result = new CommonLibrary.Database.InsertResults(0);
				}
			}

			return result;
		}

		public CommonLibrary.Database.InsertResults InsertOrUpdate()
		{
			CommonLibrary.Database.InsertResults result = null;

			if (mySQLObject != null)
			{
				result = InsertOrUpdate(mySQLObject);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}
			return result;
		}

		/// <summary>
		/// Matches on the original key, falling back to the current one while the original is
		/// UNDEFINEDINT. The result is never empty, so Delete always runs it.
		/// </summary>
		public string CreateDelete()
		{
			string Query = "DELETE FROM HeatState ";
			string Value = "";
			Query += " WHERE ";
						Value = string.Format("HeatStateId = {0}", _HeatStateId_ORIG != Constants.UNDEFINEDINT ? _HeatStateId_ORIG : _HeatStateId);
								Query += Value;
			return Query;
		}

		/// <summary>
		/// Returns true only if the database reports at least one deleted row. The object's fields
		/// and flags are left as they were.
		/// </summary>
		public bool Delete(CommonLibrary.Database.Database database)
		{
			bool result = true;

			string query = CreateDelete();
			if (query.Length > 0)
			{
				result = database.ExecuteDelete(query) > 0;
			}
			return result;
		}

		public bool Delete()
		{
			bool returnVal = false;

			if (mySQLObject != null)
			{
				returnVal = Delete(mySQLObject);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}
			return returnVal;
		}

		/// <summary>
		/// where follows the WHERE keyword, so callers pass only the condition. Query always
		/// contains the fixed prefix, so the length test always passes.
		/// </summary>
		public static bool Delete(CommonLibrary.Database.Database database, string where)
		{
			bool result = true;

			string Query = string.Format(@"DELETE FROM HeatState WHERE {0}", where);

			if (Query.Length > 0)
			{
				result = database.ExecuteDelete(Query) > 0;
			}
			return result;
		}

		public bool Delete(string where)
		{
			bool returnVal = false;

			if (mySQLObject != null)
			{
				returnVal = Delete(mySQLObject, where);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}
			return returnVal;
		}
	}
	/// <summary>
	/// Holds one HeatWorker row, whose only columns are HeatId and WorkerId. Together they form the
	/// key in every generated WHERE clause, and the class follows HeatState's tracking and
	/// SQL-building pattern for two integer columns.
	/// </summary>
	public class HeatWorker
	{
		private bool dirty = false;
		private bool markForDelete = false;
		private CommonLibrary.Database.Database mySQLObject = null;
		private bool HeatIdDirty = false;
		private bool Dirty { get { return dirty; } } 
		private bool MarkForDelete { get { return markForDelete; } set { markForDelete = value; } } 

		public int HeatId
		{
			get { return _HeatId; }
			set
			{
				_HeatId = value;
				dirty = true;
				HeatIdDirty = true;
			}
		}
		/// <summary>
		/// The _ORIG copies of both ids locate the stored row in CreateUpdate and CreateDelete.
		/// </summary>
		private int _HeatId = Constants.UNDEFINEDINT;
		private int _HeatId_ORIG = Constants.UNDEFINEDINT;
		private bool WorkerIdDirty = false;

		public int WorkerId
		{
			get { return _WorkerId; }
			set
			{
				_WorkerId = value;
				dirty = true;
				WorkerIdDirty = true;
			}
		}
		private int _WorkerId = Constants.UNDEFINEDINT;
		private int _WorkerId_ORIG = Constants.UNDEFINEDINT;

		public void ResetRecord()
		{
			_HeatId = _HeatId_ORIG;
			HeatIdDirty = false;
			_WorkerId = _WorkerId_ORIG;
			WorkerIdDirty = false;
			dirty = false;
			markForDelete = false;
		}

		private string[] ColumnNames = {"HeatId","WorkerId"};

		/// <summary>
		/// Same scan as HeatState.ResolveColumns, over HeatId then WorkerId. A table with exactly
		/// these two columns goes straight to the alias fallback.
		/// </summary>
		public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
		{
			string testForStartsWith = "";
			Dictionary<string, string> resolvedColumnNames = new Dictionary<string, string>();
			// this checks to see if the sourceRow has more columns than the alias lenth, then it check's to see if the alais values are contained with sourceRow columns in the order that they are stored in the table and checks if the sourceRow column starts with the alias
			if (sourceRow.Table.Columns.Count > ColumnNames.Length)
			{
				int i = 0;
				int Columncount = sourceRow.Table.Columns.Count;
				int j = 0;
				int ColumnNamecount = ColumnNames.Length;
				while (i < Columncount && j < ColumnNamecount)
				{
					testForStartsWith = GetAlias(aliases, ColumnNames[j]);
					if (sourceRow.Table.Columns[i].ColumnName.StartsWith(testForStartsWith) == true)
					{
						resolvedColumnNames.Add(ColumnNames[j], sourceRow.Table.Columns[i].ColumnName);
						i++;
						j++;
					}
					else
					{
						if (j == 0) i++;
						j = 0;
						resolvedColumnNames.Clear();
					}
				}

				if (j != ColumnNamecount)
				{
					resolvedColumnNames.Clear();
				}
			}

			if (resolvedColumnNames.Count == 0)
			{
				foreach (string column in ColumnNames)
				{
					resolvedColumnNames.Add(column, GetAlias(aliases, column));
				}
			}

			return resolvedColumnNames;
		}
		
		public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
		{
			// lets assume that there are no aliases if aliases does not exist
			// otherwise resolve the alias. If a columnName alias is specified then replace with the Item2 value
			if (aliases != null)
			{
				Tuple<string, string> aliasedColumn = Array.Find<Tuple<string, string>>(aliases, x => x.Item1 == columnName);
				columnName = aliasedColumn != null ? aliasedColumn.Item2 : columnName;
			}
			return columnName;
		}

				public HeatWorker()
		{
		}

		public HeatWorker(CommonLibrary.Database.Database database)
		{
			mySQLObject = database;
		}

		public HeatWorker(HeatWorker source)
		{
			_HeatId = source.HeatId;
			_HeatId_ORIG = _HeatId;
			_WorkerId = source.WorkerId;
			_WorkerId_ORIG = _WorkerId;
			mySQLObject = source.mySQLObject;
		}

		/// <summary>
		/// A column absent from the table leaves its id at UNDEFINEDINT, and the copy into _ORIG
		/// still happens.
		/// </summary>
		public HeatWorker(DataRow sourceRow, params Tuple<string, string>[] aliases)
		{
			string sourceColumn = "";

			Dictionary<string, string> resolvedColumnNames = ResolveColumns(sourceRow, aliases);
			if (resolvedColumnNames != null)
			{
				resolvedColumnNames.TryGetValue("HeatId", out sourceColumn);
				if (sourceRow.Table.Columns[sourceColumn] != null)
				{
					_HeatId = sourceRow.Field<int>(sourceColumn);
				}
				_HeatId_ORIG = _HeatId;
				resolvedColumnNames.TryGetValue("WorkerId", out sourceColumn);
				if (sourceRow.Table.Columns[sourceColumn] != null)
				{
					_WorkerId = sourceRow.Field<int>(sourceColumn);
				}
				_WorkerId_ORIG = _WorkerId;
			}
		}

		public HeatWorker(CommonLibrary.Database.Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
		{
			string sourceColumn = "";

			Dictionary<string, string> resolvedColumnNames = ResolveColumns(sourceRow, aliases);
			if (resolvedColumnNames != null)
			{
				mySQLObject = database;
				resolvedColumnNames.TryGetValue("HeatId", out sourceColumn);
				if (sourceRow.Table.Columns[sourceColumn] != null)
				{
					_HeatId = sourceRow.Field<int>(sourceColumn);
				}
				_HeatId_ORIG = _HeatId;
				resolvedColumnNames.TryGetValue("WorkerId", out sourceColumn);
				if (sourceRow.Table.Columns[sourceColumn] != null)
				{
					_WorkerId = sourceRow.Field<int>(sourceColumn);
				}
				_WorkerId_ORIG = _WorkerId;
			}
		}

		/// <summary>
		/// Both parts of the key are required. Example: 2 and 9 give SELECT * FROM HeatWorker WHERE
		/// HeatId = 2 AND WorkerId = 9. Returns null when nothing matches.
		/// </summary>
		public static HeatWorker SelectOne(CommonLibrary.Database.Database database, int HeatId, int WorkerId)
		{
			HeatWorker objectHeatWorker = null;

			string Query = @"SELECT * FROM HeatWorker WHERE ";
			Query += string.Format("HeatId = {0}", HeatId);
			Query += string.Format(" AND WorkerId = {0}", WorkerId);
			DataTable dataTable;

			dataTable = database.ExecuteSelect(Query);

			if (dataTable.Rows.Count > 0)
			{
				objectHeatWorker = new HeatWorker(dataTable.Rows[0]);
				objectHeatWorker.mySQLObject = database;
			}

			return objectHeatWorker;
		}

		public static void SelectMax()
		{
		}

		/// <summary>
		/// Same four query shapes and keyword rules as HeatState.SelectMany, run against
		/// HeatWorker.
		/// </summary>
		public static List<HeatWorker> SelectMany(CommonLibrary.Database.Database database,
			string where = "",
			string orderBy = "",
			int rowCount = 0)
		{
			List<HeatWorker> objectHeatWorker = new List<HeatWorker>();
			string Query = "";


			if (rowCount > 0)
			{
				if (where.Length > 0)
				{
					Query = @"SELECT TOP {0} * FROM HeatWorker WHERE {1}";
					Query = string.Format(Query, rowCount, where);
				}
				else
				{
					Query += @"SELECT TOP {0} * FROM HeatWorker";
					Query = string.Format(Query, rowCount);
				}
			}
			else
			{
				if (where.Length > 0)
				{
					Query = @"SELECT * FROM HeatWorker WHERE {0}";
					Query = string.Format(Query, where);
				}
				else
				{
					Query += @"SELECT * FROM HeatWorker";
				}
			}

			if (orderBy.Length > 0)
			{
				Query += string.Format(" ORDER BY {0}", orderBy);
			}

			DataTable dataTable = database.ExecuteSelect(Query);

			foreach (DataRow item in dataTable.Rows)
			{
				HeatWorker tempHeatWorker = new HeatWorker(item);
				tempHeatWorker.mySQLObject = database;
				objectHeatWorker.Add(tempHeatWorker);
			}

			return objectHeatWorker;
		}

		/// <summary>
		/// Example: both ids set through their setters to 2 and 9 gives INSERT INTO
		/// HeatWorker(HeatId,WorkerId) VALUES (2,9). An id never assigned through its setter is
		/// left out.
		/// </summary>
		public string CreateInsert()
		{
			string Query = "INSERT INTO HeatWorker";
			string Columns = "(";
			string ValuesFormat = " VALUES (";
			string Separator = "";

			if (HeatIdDirty)
			{
				Columns += string.Format("{0}HeatId", Separator);
				ValuesFormat += string.Format("{0}{1}", Separator, _HeatId);
				Separator = ",";
			}
			if (WorkerIdDirty)
			{
				Columns += string.Format("{0}WorkerId", Separator);
				ValuesFormat += string.Format("{0}{1}", Separator, _WorkerId);
				Separator = ",";
			}
			Query += Columns + ")";
			Query += ValuesFormat + ")";

			return Separator.Length > 0 ? Query : "";
		}

		public CommonLibrary.Database.InsertResults Insert(CommonLibrary.Database.Database database)
		{
			CommonLibrary.Database.InsertResults result = null;
			string query = CreateInsert();
			if (query.Length > 0)
			{
				result = database.ExecuteInsert(query);
				if (result != null && result.RowCount > 0)
				{
					dirty = false;
							HeatIdDirty = false;
							WorkerIdDirty = false;
							_HeatId_ORIG = _HeatId;
							_WorkerId_ORIG = _WorkerId;
				}
			}
			return result;
		}

		public CommonLibrary.Database.InsertResults Insert()
		{
			CommonLibrary.Database.InsertResults result = null;

			if (mySQLObject != null)
			{
				result = Insert(mySQLObject);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}
			return result;
		}

		/// <summary>
		/// Either key column may appear in SET, while WHERE matches the original pair. Example:
		/// loaded as HeatId 2 and WorkerId 9, then HeatId set to 5, gives UPDATE HeatWorker SET
		/// HeatId = 5 WHERE HeatId = 2 AND WorkerId = 9.
		/// </summary>
		public string CreateUpdate()
		{
			string Query = "";

			if (dirty)
			{
				dirty = false;

				// build update set clause
				string Separator = "";
				string Value = "";
				Query = "UPDATE HeatWorker SET ";
						if (HeatIdDirty)
						{
							dirty = true;
			
							Value = string.Format("{0}HeatId = {1}", Separator, _HeatId);
							Separator = ",";
							Query += Value;
						}
						if (WorkerIdDirty)
						{
							dirty = true;
			
							Value = string.Format("{0}WorkerId = {1}", Separator, _WorkerId);
							Separator = ",";
							Query += Value;
						}

				Query += " WHERE ";
								Value = string.Format("HeatId = {0}", _HeatId_ORIG != Constants.UNDEFINEDINT ? _HeatId_ORIG : _HeatId);
				Query += Value;
				Query += " AND ";
								Value = string.Format("WorkerId = {0}", _WorkerId_ORIG != Constants.UNDEFINEDINT ? _WorkerId_ORIG : _WorkerId);
				Query += Value;
			} // if(dirty)

			if (!dirty)
			{
				Query = "";
			}

			return Query;
		}

		public bool Update(CommonLibrary.Database.Database database)
		{
			bool result = true;

			string query = CreateUpdate();
			if (query.Length > 0)
			{
				result = database.ExecuteUpdate(query) > 0;
				if (result)
				{
					dirty = false;
							HeatIdDirty = false;
							WorkerIdDirty = false;
							_HeatId_ORIG = _HeatId;
							_WorkerId_ORIG = _WorkerId;
				}
			}
			return result;
		}

		public bool Update()
		{
			bool returnVal = false;

			if (mySQLObject != null)
			{
				returnVal = Update(mySQLObject);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}
			return returnVal;
		}

		/// <summary>
		/// Uses the same change detection and caller-supplied WHERE rule as
		/// HeatState.Update(database, where).
		/// </summary>
		public bool Update(CommonLibrary.Database.Database database, string where)
		{
			bool result = true;

			// build update set clause
			string Separator = "";
			string Value = "";
			string Query = "UPDATE HeatWorker SET ";
						if (_HeatId != _HeatId_ORIG)
						{
							Value = string.Format("{0}HeatId = {1}", Separator, _HeatId);
							Separator = ",";
							Query += Value;
						}
						if (_WorkerId != _WorkerId_ORIG)
						{
							Value = string.Format("{0}WorkerId = {1}", Separator, _WorkerId);
							Separator = ",";
							Query += Value;
						}

			Query += " ";
			Query += where;

			if (Separator.Length > 0)
			{
				result = database.ExecuteUpdate(Query) > 0;
			}

			return result;
		}

		/// <summary>
		/// Chooses between insert and update by counting rows that have the current HeatId and
		/// WorkerId pair. The results follow the same rules as HeatState.InsertOrUpdate.
		/// </summary>
		public CommonLibrary.Database.InsertResults InsertOrUpdate(CommonLibrary.Database.Database database)
		{
			CommonLibrary.Database.InsertResults result = null;
			bool insert = true;
			string selectQuery = string.Format("SELECT COUNT(*) FROM HeatWorker ");
			selectQuery += " WHERE ";

			selectQuery += (string.Format($"HeatId = {HeatId} "));

			selectQuery += " AND ";

			selectQuery += (string.Format($"WorkerId = {WorkerId} "));

			DataTable dataTable = database.ExecuteSelect(selectQuery);

			if (dataTable.Rows.Count > 0)
			{
				insert = Convert.ToInt32(dataTable.Rows[0][0]) == 0;
			}
			if (insert)
			{
				result = Insert(database);
				// The IdentityValid result is not read, so after an insert both ids keep the
				// values that were written.
				result?.IdentityValid();
				if (result != null && result.RowCount > 0)
				{
					dirty = false;
				}
			}
			else
			{
				if (Update(database))
				{
					result = new CommonLibrary.Database.InsertResults(1);
					dirty = false;
				}
				else
				{
					result = new CommonLibrary.Database.InsertResults(0);
				}
			}

			return result;
		}

		public CommonLibrary.Database.InsertResults InsertOrUpdate()
		{
			CommonLibrary.Database.InsertResults result = null;

			if (mySQLObject != null)
			{
				result = InsertOrUpdate(mySQLObject);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}
			return result;
		}

		/// <summary>
		/// Deletes by the original pair, each part falling back to its current value while it is
		/// still UNDEFINEDINT.
		/// </summary>
		public string CreateDelete()
		{
			string Query = "DELETE FROM HeatWorker ";
			string Value = "";
			Query += " WHERE ";
						Value = string.Format("HeatId = {0}", _HeatId_ORIG != Constants.UNDEFINEDINT ? _HeatId_ORIG : _HeatId);
								Query += Value;
			Query += " AND ";
						Value = string.Format("WorkerId = {0}", _WorkerId_ORIG != Constants.UNDEFINEDINT ? _WorkerId_ORIG : _WorkerId);
								Query += Value;
			return Query;
		}

		public bool Delete(CommonLibrary.Database.Database database)
		{
			bool result = true;

			string query = CreateDelete();
			if (query.Length > 0)
			{
				result = database.ExecuteDelete(query) > 0;
			}
			return result;
		}

		public bool Delete()
		{
			bool returnVal = false;

			if (mySQLObject != null)
			{
				returnVal = Delete(mySQLObject);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}
			return returnVal;
		}

		/// <summary>
		/// Same as HeatState.Delete(database, where), run against HeatWorker.
		/// </summary>
		public static bool Delete(CommonLibrary.Database.Database database, string where)
		{
			bool result = true;

			string Query = string.Format(@"DELETE FROM HeatWorker WHERE {0}", where);

			if (Query.Length > 0)
			{
				result = database.ExecuteDelete(Query) > 0;
			}
			return result;
		}

		public bool Delete(string where)
		{
			bool returnVal = false;

			if (mySQLObject != null)
			{
				returnVal = Delete(mySQLObject, where);
			}
			else
			{
				throw new Exception("SQLObject is null");
			} 
			return returnVal;
		}
	}
}
