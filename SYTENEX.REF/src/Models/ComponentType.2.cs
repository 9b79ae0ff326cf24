/*
 * Maps one ComponentType table row to an object with per-column change tracking, and builds the
 * SQL to read, insert, update and delete such rows. Rows come from the Select methods or are
 * passed to the DataRow constructors. Those constructors use ResolveColumns and GetAlias to find
 * each column in the row, then copy every value into its _ORIG twin. Property setters raise a
 * per-column flag plus the shared dirty flag. CreateInsert and CreateUpdate emit only the flagged
 * columns, and a successful Insert or Update clears the flags and takes a new snapshot. The
 * parameterless Insert, Update, InsertOrUpdate and Delete overloads need the stored database
 * object and throw without it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CommonLibrary.Database;
using CommonLibrary;

namespace SYTENEX.REF.Models
{
	public class ComponentType
	{
		private bool dirty;
		private bool markForDelete;
		/// <summary>
		/// Same length as the Left(50) call in the ComponentTypeName setter.
		/// </summary>
		public static readonly int ComponentTypeNameMaxLength = 50;

		/// <summary>
		/// Database used by the parameterless Insert, Update, InsertOrUpdate and Delete overloads.
		/// It is set by the database constructors, copied by the copy constructor and assigned by
		/// each Select method.
		/// </summary>
		CommonLibrary.Database.Database mySQLObject;
		/// <summary>
		/// Expected columns in table order. ResolveColumns matches a run of row columns against
		/// this exact sequence, so reordering it changes which joined columns are found.
		/// </summary>
		private string[] ColumnNames =
		{
			@"ComponentTypeId",
			@"RootTypeId",
			@"ComponentTypeName",
			@"IsRepair",
			@"IsTracked",
			@"SortOrder",
			}
		;

		/// <summary>
		/// Per-column change flags. The setters raise them, and CreateInsert and CreateUpdate read
		/// them to pick which columns go into the SQL.
		/// </summary>
		private bool ComponentTypeIdDirty;
		private bool RootTypeIdDirty;
		private bool ComponentTypeNameDirty;
		private bool IsRepairDirty;
		private bool IsTrackedDirty;
		private bool SortOrderDirty;


		/// <summary>
		/// Each value has an _ORIG twin holding what was last loaded or saved. ResetRecord restores
		/// from it, Update(database, where) compares against it, and the WHERE clauses of
		/// CreateUpdate and CreateDelete use the original id.
		/// </summary>
		private int _ComponentTypeId = Constants.UNDEFINEDINT;

		private int _ComponentTypeId_ORIG = Constants.UNDEFINEDINT;

		private int _RootTypeId = Constants.UNDEFINEDINT;

		private int _RootTypeId_ORIG = Constants.UNDEFINEDINT;

		private string _ComponentTypeName = Constants.UNDEFINEDSTRING;

		private string _ComponentTypeName_ORIG = Constants.UNDEFINEDSTRING;

		private bool _IsRepair;

		private bool _IsRepair_ORIG;

		private bool _IsTracked;

		private bool _IsTracked_ORIG;

		private int? _SortOrder;

		private int? _SortOrder_ORIG;


		private bool Dirty
		{
			get { return dirty;}

			}

		private bool MarkForDelete
		{
			get { return markForDelete; }
			set { markForDelete = value; }
			}

		public int ComponentTypeId
		{
			get { return _ComponentTypeId; }
			set { 
					_ComponentTypeId = value;
					dirty = true;
					ComponentTypeIdDirty = true;
					}
		}

		public int RootTypeId
		{
			get { return _RootTypeId; }
			set { 
					_RootTypeId = value;
					dirty = true;
					RootTypeIdDirty = true;
					}
		}

		public string ComponentTypeName
		{
			get { return _ComponentTypeName; }
			set { 
					// Stores the value after Left(50). Like every setter here, it marks the column
					// changed even when the new value equals the current one.
					_ComponentTypeName = value.Left(50);
					dirty = true;
					ComponentTypeNameDirty = true;
					}
		}

		public bool IsRepair
		{
			get { return _IsRepair; }
			set { 
					_IsRepair = value;
					dirty = true;
					IsRepairDirty = true;
					}
		}

		public bool IsTracked
		{
			get { return _IsTracked; }
			set { 
					_IsTracked = value;
					dirty = true;
					IsTrackedDirty = true;
					}
		}

		public int? SortOrder
		{
			get { return _SortOrder; }
			set { 
					_SortOrder = value;
					dirty = true;
					SortOrderDirty = true;
					}
		}


		/// <summary>
		/// Discards unsaved edits: every value returns to its last loaded or saved snapshot, and
		/// all change flags, including the delete mark, are cleared. A following CreateUpdate then
		/// yields an empty string.
		/// </summary>
		public void ResetRecord()
		{
			_ComponentTypeId = _ComponentTypeId_ORIG;
			ComponentTypeIdDirty = false;
			_RootTypeId = _RootTypeId_ORIG;
			RootTypeIdDirty = false;
			_ComponentTypeName = _ComponentTypeName_ORIG;
			ComponentTypeNameDirty = false;
			_IsRepair = _IsRepair_ORIG;
			IsRepairDirty = false;
			_IsTracked = _IsTracked_ORIG;
			IsTrackedDirty = false;
			_SortOrder = _SortOrder_ORIG;
			SortOrderDirty = false;
			dirty = false;
			markForDelete = false;
		}

		/// <summary>
		/// Returns a map from each name in ColumnNames to the row column that holds it. For a row
		/// wider than ColumnNames, it looks for six consecutive columns whose names start, in
		/// order, with each expected name or its alias. Example: for columns Id, ComponentTypeId,
		/// RootTypeId, ComponentTypeName, IsRepair, IsTracked, SortOrder, x=0 fails, so x moves to
		/// 1. Six matches then bring y to 6, and that run is kept.
		/// </summary>
		public Dictionary<string,string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
		{
			string alias = "";
			Dictionary<string, string> ResolvedColumns = new Dictionary<string, string>();

			if (sourceRow.Table.Columns.Count > ColumnNames.Length)
			{
				// Check for columns coming over with a generic naming convention like "table.column"
				int x = 0;
				int maxcolumns = sourceRow.Table.Columns.Count;
				int y = 0;
				int maxnames = ColumnNames.Length;
				// On a mismatch mid-run, x stays put, so the failing column is retried as the
				// start of a new run. Only a mismatch against the first expected name moves x
				// forward.
				while (x < maxcolumns && y < maxnames)
				{
					alias = GetAlias(aliases, ColumnNames[y]);
					if (sourceRow.Table.Columns[x].ColumnName.StartsWith(alias))
					{
						ResolvedColumns.Add(ColumnNames[y], sourceRow.Table.Columns[x].ColumnName);
						x++;
						y++;
					}
					else
					{
						if (y == 0) x++;
						y = 0;
						ResolvedColumns.Clear();
					}
				}
				// If the columns ran out before all six matched, the partial map is discarded so
				// the fallback below applies.
				if (y != ColumnNames.Length)
				{
					ResolvedColumns.Clear();
				}
			}
			// Fallback for narrow rows or when no full run was found: each name maps to its alias,
			// or to itself without one. The result therefore always holds all six keys.
			if (ResolvedColumns.Count == 0)
			{
				foreach (string ColumnName in ColumnNames)
				{
					ResolvedColumns.Add(ColumnName, GetAlias(aliases, ColumnName));
				}
			}
			return ResolvedColumns;
		}

		/// <summary>
		/// Returns Item2 of the first pair whose Item1 equals columnName exactly. Null aliases or
		/// no match return columnName unchanged. Example: [("SortOrder", "ct_Sort")] maps SortOrder
		/// to ct_Sort and leaves IsRepair as IsRepair.
		/// </summary>
		public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
		{
			if (aliases != null)
			{
				var foundAlias = Array.Find(aliases, x => x.Item1 == columnName);
				columnName = (foundAlias != null) ? foundAlias.Item2 : columnName;
			}
			return columnName;
		}



		public ComponentType()
		{
		}

		public ComponentType(CommonLibrary.Database.Database database)
		{
			mySQLObject = database;
		}



		/// <summary>
		/// Copies the values and makes them the new snapshot, so the copy starts with no change
		/// flags even if the source had unsaved edits. The copy shares the source's database
		/// object.
		/// </summary>
		public ComponentType(ComponentType source)
		{
			_ComponentTypeId = source.ComponentTypeId;
			_ComponentTypeId_ORIG = _ComponentTypeId;
			_RootTypeId = source.RootTypeId;
			_RootTypeId_ORIG = _RootTypeId;
			_ComponentTypeName = source.ComponentTypeName;
			_ComponentTypeName_ORIG = _ComponentTypeName;
			_IsRepair = source.IsRepair;
			_IsRepair_ORIG = _IsRepair;
			_IsTracked = source.IsTracked;
			_IsTracked_ORIG = _IsTracked;
			_SortOrder = source.SortOrder;
			_SortOrder_ORIG = _SortOrder;
			mySQLObject = source.mySQLObject;
}

		/// <summary>
		/// Loads a row without a database object; the Select methods assign one afterwards. Each
		/// value is read under its resolved name and is skipped if the row lacks that column, since
		/// the name indexer then gives null. The value is then copied to _ORIG so a freshly loaded
		/// record is not dirty. Field&lt;int&gt; and Field&lt;bool&gt; throw on a DBNull cell,
		/// while Field&lt;int?&gt; gives null for SortOrder.
		/// </summary>
		public ComponentType(DataRow sourceRow, params Tuple<string, string>[] aliases)
		{
			string alias = "";
			Dictionary<string, string> ResolvedColumns = ResolveColumns(sourceRow, aliases);

			if (ResolvedColumns != null)
			{
				ResolvedColumns.TryGetValue("ComponentTypeId", out alias);
				if (sourceRow.Table.Columns[alias] != null)
				{
					_ComponentTypeId = sourceRow.Field<int>(alias);
				}
				_ComponentTypeId_ORIG = _ComponentTypeId;
				ResolvedColumns.TryGetValue("RootTypeId", out alias);
				if (sourceRow.Table.Columns[alias] != null)
				{
					_RootTypeId = sourceRow.Field<int>(alias);
				}
				_RootTypeId_ORIG = _RootTypeId;
				ResolvedColumns.TryGetValue("ComponentTypeName", out alias);
				if (sourceRow.Table.Columns[alias] != null)
				{
					_ComponentTypeName = sourceRow.Field<string>(alias);
				}
				_ComponentTypeName_ORIG = _ComponentTypeName;
				ResolvedColumns.TryGetValue("IsRepair", out alias);
				if (sourceRow.Table.Columns[alias] != null)
				{
					_IsRepair = sourceRow.Field<bool>(alias);
				}
				_IsRepair_ORIG = _IsRepair;
				ResolvedColumns.TryGetValue("IsTracked", out alias);
				if (sourceRow.Table.Columns[alias] != null)
				{
					_IsTracked = sourceRow.Field<bool>(alias);
				}
				_IsTracked_ORIG = _IsTracked;
				ResolvedColumns.TryGetValue("SortOrder", out alias);
				if (sourceRow.Table.Columns[alias] != null)
				{
					_SortOrder = sourceRow.Field<int?>(alias);
				}
				_SortOrder_ORIG = _SortOrder;
			}
		}

		/// <summary>
		/// Same load as the constructor above, but it also keeps the database so the parameterless
		/// save and delete overloads work.
		/// </summary>
		public ComponentType(CommonLibrary.Database.Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
		{
			string alias = "";
			Dictionary<string, string> ResolvedColumns = ResolveColumns(sourceRow, aliases);

			if (ResolvedColumns != null)
			{
				mySQLObject = database;
				ResolvedColumns.TryGetValue("ComponentTypeId", out alias);
				if (sourceRow.Table.Columns[alias] != null)
				{
					_ComponentTypeId = sourceRow.Field<int>(alias);
				}
				_ComponentTypeId_ORIG = _ComponentTypeId;
				ResolvedColumns.TryGetValue("RootTypeId", out alias);
				if (sourceRow.Table.Columns[alias] != null)
				{
					_RootTypeId = sourceRow.Field<int>(alias);
				}
				_RootTypeId_ORIG = _RootTypeId;
				ResolvedColumns.TryGetValue("ComponentTypeName", out alias);
				if (sourceRow.Table.Columns[alias] != null)
				{
					_ComponentTypeName = sourceRow.Field<string>(alias);
				}
				_ComponentTypeName_ORIG = _ComponentTypeName;
				ResolvedColumns.TryGetValue("IsRepair", out alias);
				if (sourceRow.Table.Columns[alias] != null)
				{
					_IsRepair = sourceRow.Field<bool>(alias);
				}
				_IsRepair_ORIG = _IsRepair;
				ResolvedColumns.TryGetValue("IsTracked", out alias);
				if (sourceRow.Table.Columns[alias] != null)
				{
					_IsTracked = sourceRow.Field<bool>(alias);
				}
				_IsTracked_ORIG = _IsTracked;
				ResolvedColumns.TryGetValue("SortOrder", out alias);
				if (sourceRow.Table.Columns[alias] != null)
				{
					_SortOrder = sourceRow.Field<int?>(alias);
				}
				_SortOrder_ORIG = _SortOrder;
			}
		}




		/// <summary>
		/// Filters on the integer id and returns the first matching row as a clean record bound to
		/// database, or null when no row matches.
		/// </summary>
		public static ComponentType SelectOne(CommonLibrary.Database.Database database, int ComponentTypeId)
		{
			ComponentType obj = null;
			string selectQuery = "SELECT * FROM ComponentType WHERE ";
			selectQuery += string.Format("ComponentTypeId = {0}", ComponentTypeId);
			DataTable results = database.ExecuteSelect(selectQuery);
			if (results.Rows.Count > 0)
			{
				obj = new ComponentType(results.Rows[0]);
				obj.mySQLObject = database;
			}
			return obj;
		}


		/// <summary>
		/// Returns the row with the highest ComponentTypeId, or null when the table is empty.
		/// </summary>
		public static ComponentType SelectMax(CommonLibrary.Database.Database database)
		{
			ComponentType obj = null;
			string selectQuery = "SELECT * FROM ComponentType WHERE ComponentTypeId = (SELECT MAX(ComponentTypeId) FROM ComponentType) ";
			DataTable results = database.ExecuteSelect(selectQuery);
			if (results.Rows.Count > 0)
			{
				obj = new ComponentType(results.Rows[0]);
				obj.mySQLObject = database;
			}
			return obj;
		}


		/// <summary>
		/// where and orderBy are raw SQL fragments without their keywords and must be non-null. A
		/// rowCount above zero adds TOP. Example: (db, "IsRepair = 1", "SortOrder", 10) gives
		/// SELECT TOP 10 * FROM ComponentType WHERE IsRepair = 1 ORDER BY SortOrder.
		/// </summary>
		public static List<ComponentType> SelectMany(CommonLibrary.Database.Database database , string where = "" , string orderBy = "" , int rowCount = 0)
		{
			List<ComponentType> resList = new List<ComponentType>();
			string selectQuery = "";
			if (rowCount > 0)
			{
				if (where.Length > 0)
				{
					selectQuery = string.Format("SELECT TOP {0} * FROM ComponentType WHERE {1}", rowCount, where);
				}
				else
				{
					selectQuery = string.Format("SELECT TOP {0} * FROM ComponentType", rowCount);
				}
			}
			else
			{
				if (where.Length > 0)
				{
					selectQuery = string.Format("SELECT * FROM ComponentType WHERE {0}", where);
				}
				else
				{
					selectQuery = string.Format("SELECT * FROM ComponentType");
				}
			}

			if (orderBy.Length > 0)
			{
				selectQuery += string.Format(" ORDER BY {0}", orderBy);
			}

			DataTable results = database.ExecuteSelect(selectQuery);
			foreach (DataRow row in results.Rows)
			{
				ComponentType Object = new ComponentType(row);
				Object.mySQLObject = database;
				resList.Add(Object);
			}

			return resList;
		}


		/// <summary>
		/// Keys the records by ComponentTypeId. ToDictionary throws if two returned records share
		/// an id.
		/// </summary>
		public static Dictionary<int , ComponentType> SelectManyDictionary(CommonLibrary.Database.Database database , string where = "" , string orderBy = "" , int rowCount = 0)
		{
			List<ComponentType> DataList = SelectMany(database , where , orderBy , rowCount);
			return DataList.ToDictionary(z => z.ComponentTypeId, z => z);
		}


		/// <summary>
		/// Lists only flagged columns, so unset columns are left to the database. comma also marks
		/// whether anything was added: it stays empty when no flag is set, and the method then
		/// returns an empty string. Example: name Valve's and IsRepair true give INSERT INTO
		/// ComponentType(ComponentTypeName,IsRepair) VALUES ('Valve''s',1).
		/// </summary>
		public string CreateInsert()
		{
			string query = "INSERT INTO ComponentType";
			string fieldList = "(";
			string insertValues = " VALUES (";
			string comma = "";

			if (ComponentTypeIdDirty)
			{
				fieldList += string.Format("{0}ComponentTypeId" , comma);
				insertValues += string.Format("{0}{1}" , comma , _ComponentTypeId);
				comma = ",";
			}

			if (RootTypeIdDirty)
			{
				fieldList += string.Format("{0}RootTypeId" , comma);
				insertValues += string.Format("{0}{1}" , comma , _RootTypeId);
				comma = ",";
			}

			if (ComponentTypeNameDirty)
			{
				fieldList += string.Format("{0}ComponentTypeName" , comma);
				string sqlSafeValue = ComponentTypeName;
				// Doubles single quotes so the name stays one SQL string literal.
				sqlSafeValue = sqlSafeValue.Replace("'" , "''");
				insertValues += string.Format("{0}'{1}'" , comma , sqlSafeValue);
				comma = ",";
			}

			if (IsRepairDirty)
			{
				fieldList += string.Format("{0}IsRepair" , comma);
				// Booleans are written as 1 or 0.
				insertValues += string.Format("{0}{1}" , comma , (_IsRepair==true ? 1 : 0));
				comma = ",";
			}

			if (IsTrackedDirty)
			{
				fieldList += string.Format("{0}IsTracked" , comma);
				insertValues += string.Format("{0}{1}" , comma , (_IsTracked==true ? 1 : 0));
				comma = ",";
			}

			if (SortOrderDirty)
			{
				fieldList += string.Format("{0}SortOrder" , comma);
				if (_SortOrder == null)
				{
					insertValues += string.Format("{0}null" , comma);
				}
				else
				{insertValues += string.Format("{0}{1}" , comma , _SortOrder);
}
				comma = ",";
			}

			if (comma.Length == 0) return "";
			query = query + fieldList + ")";
			query = query + insertValues + ")";

			return query;
		}


		/// <summary>
		/// Returns null when no column is flagged. Only when the insert reports affected rows are
		/// the flags cleared and the snapshot refreshed; otherwise the edits stay pending for
		/// another attempt.
		/// </summary>
		public InsertResults Insert(CommonLibrary.Database.Database database)
		{
			InsertResults Identity = null;
			string Query = CreateInsert();
			if (Query.Length > 0)
			{
				Identity = database.ExecuteInsert(Query);
				if (Identity != null && Identity.RowCount > 0)
				{
					dirty = false;
					ComponentTypeIdDirty = false;
					RootTypeIdDirty = false;
					ComponentTypeNameDirty = false;
					IsRepairDirty = false;
					IsTrackedDirty = false;
					SortOrderDirty = false;
					_ComponentTypeId_ORIG = _ComponentTypeId;
					_RootTypeId_ORIG = _RootTypeId;
					_ComponentTypeName_ORIG = _ComponentTypeName;
					_IsRepair_ORIG = _IsRepair;
					_IsTracked_ORIG = _IsTracked;
					_SortOrder_ORIG = _SortOrder;
				}
			}
			return Identity;
		}


		/// <summary>
		/// Uses the stored database and throws when none was given.
		/// </summary>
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
		/// Clears dirty first, then raises it again for each flagged column, so a dirty record with
		/// no column flag yields an empty string and stays clean. The WHERE targets the original id
		/// when one was loaded or saved, so a changed id still finds its row. Example: loaded with
		/// 7 and set to 9, it gives UPDATE ComponentType SET ComponentTypeId = 9 WHERE
		/// ComponentTypeId = 7.
		/// </summary>
		public string CreateUpdate()
		{
			string query = "";
			if (dirty)
			{
				dirty = false;
				string comma = "";
				string item = "";
				query = "UPDATE ComponentType SET ";
				if (ComponentTypeIdDirty)
				{
						dirty = true;
						item = string.Format("{0}ComponentTypeId = {1}", comma, _ComponentTypeId);
						comma = ",";
						query += item;
				}

				if (RootTypeIdDirty)
				{
						dirty = true;
						item = string.Format("{0}RootTypeId = {1}", comma, _RootTypeId);
						comma = ",";
						query += item;
				}

				if (ComponentTypeNameDirty)
				{
						dirty = true;
					// A name equal to Constants.UNDEFINEDSTRING is written as NULL instead of that
					// marker value.
					if(_ComponentTypeName == Constants.UNDEFINEDSTRING)
						{
						item = string.Format("{0}ComponentTypeName = NULL", comma, _ComponentTypeName);
						}
						else
						{
						string sqlSafeValue = ComponentTypeName;
						sqlSafeValue = sqlSafeValue.Replace("'", "''");
						item = string.Format("{0}ComponentTypeName = '{1}'", comma, sqlSafeValue);
						}
						comma = ",";
						query += item;
				}

				if (IsRepairDirty)
				{
						dirty = true;
						item = string.Format("{0}IsRepair = {1}", comma, (_IsRepair==true ? 1 : 0));
						comma = ",";
						query += item;
				}

				if (IsTrackedDirty)
				{
						dirty = true;
						item = string.Format("{0}IsTracked = {1}", comma, (_IsTracked==true ? 1 : 0));
						comma = ",";
						query += item;
				}

				if (SortOrderDirty)
				{
						dirty = true;
					if(_SortOrder == null)
						{
						item = string.Format("{0}SortOrder = NULL", comma, _SortOrder);
						}
						else
						{
						item = string.Format("{0}SortOrder = {1}", comma, _SortOrder);
						}
						comma = ",";
						query += item;
				}
				query += " WHERE ";
				item = string.Format("ComponentTypeId = {0}", _ComponentTypeId_ORIG != Constants.UNDEFINEDINT ? _ComponentTypeId_ORIG : _ComponentTypeId);
				query += item;
			}
			if (dirty == false)
			{
				query = "";
			}
			return query;
		}


		/// <summary>
		/// An empty statement returns true without touching the database. Success means at least
		/// one row was affected, and only then are the flags cleared and the snapshot refreshed.
		/// </summary>
		public bool Update(CommonLibrary.Database.Database database)
		{
			bool result = true;
			string Query = CreateUpdate();
			if (Query.Length > 0)
			{
				result = database.ExecuteUpdate(Query) > 0;
				if (result)
				{
					dirty = false;
					ComponentTypeIdDirty = false;
					RootTypeIdDirty = false;
					ComponentTypeNameDirty = false;
					IsRepairDirty = false;
					IsTrackedDirty = false;
					SortOrderDirty = false;
					_ComponentTypeId_ORIG = _ComponentTypeId;
					_RootTypeId_ORIG = _RootTypeId;
					_ComponentTypeName_ORIG = _ComponentTypeName;
					_IsRepair_ORIG = _IsRepair;
					_IsTracked_ORIG = _IsTracked;
					_SortOrder_ORIG = _SortOrder;
				}
			}
			return result;
		}


		public bool Update()
		{
			bool results = false;
			if (mySQLObject != null)
			{
				results = this.Update(mySQLObject);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}
			return results;
		}


		/// <summary>
		/// Chooses columns by comparing each value with its snapshot rather than by the flags, so a
		/// value set back to its original is left out. where is appended after a space and must
		/// carry its own WHERE keyword; an empty where gives an unconditional UPDATE. Flags and
		/// snapshots are left unchanged, so repeated calls resend the same changes. Returns true
		/// when nothing differs.
		/// </summary>
		public bool Update(CommonLibrary.Database.Database database , string where)
		{
			bool result = true;
			string comma = "";
			string item = "";
			string Query = "UPDATE ComponentType SET ";
			if ( _ComponentTypeId != _ComponentTypeId_ORIG )
			{
				item = string.Format("{0}ComponentTypeId = {1}", comma, _ComponentTypeId);
				comma = ",";
				Query += item;
			}
			if ( _RootTypeId != _RootTypeId_ORIG )
			{
				item = string.Format("{0}RootTypeId = {1}", comma, _RootTypeId);
				comma = ",";
				Query += item;
			}
			if ( _ComponentTypeName != _ComponentTypeName_ORIG )
			{
				string sqlSafeValue = ComponentTypeName;
				sqlSafeValue = sqlSafeValue.Replace("'", "''");
				item = string.Format("{0}ComponentTypeName = '{1}'", comma, sqlSafeValue);
				comma = ",";
				Query += item;
			}
			if ( _IsRepair != _IsRepair_ORIG )
			{
				item = string.Format("{0}IsRepair = {1}", comma, (_IsRepair==true ? 1 : 0));
				comma = ",";
				Query += item;
			}
			if ( _IsTracked != _IsTracked_ORIG )
			{
				item = string.Format("{0}IsTracked = {1}", comma, (_IsTracked==true ? 1 : 0));
				comma = ",";
				Query += item;
			}
			if ( _SortOrder != _SortOrder_ORIG )
			{
				if (_SortOrder == null)
				{
					item = string.Format("{0}SortOrder = NULL", comma);
				}
				else
				{
					item = string.Format("{0}SortOrder = {1}", comma, _SortOrder);
				}
				comma = ",";
				Query += item;
			}
			Query += " ";
			Query += where;
			if (comma.Length > 0)
			{
				result = database.ExecuteUpdate(Query) > 0;
			}
			return result;
		}


		/// <summary>
		/// Counts rows with the current id: zero means insert, otherwise update, whose WHERE uses
		/// the original id. After an insert with a valid identity, the generated value replaces the
		/// id and its snapshot. The update outcome is wrapped in an InsertResults built with 1 on
		/// success and 0 on failure.
		/// </summary>
		public InsertResults InsertOrUpdate( CommonLibrary.Database.Database database)
		{
			InsertResults Identity = null;
			bool dbInsert = true;
			string query = string.Format("SELECT COUNT(*) FROM ComponentType " , string.Empty);
			query += " WHERE ";
			query += string.Format(string.Format("ComponentTypeId = {0} " ,ComponentTypeId) , string.Empty);
			DataTable myDataTable = database.ExecuteSelect(query);
			if (myDataTable.Rows.Count > 0)
			{
				// An empty result table leaves dbInsert true, so the record is inserted.
				dbInsert = Convert.ToInt32(myDataTable.Rows[0][0])==0;
			}

			if (dbInsert)
			{
				Identity = Insert(database);
				if (Identity != null && Identity.IdentityValid())
				{
					// Reset the current id.
					_ComponentTypeId = Identity.Identity32.Value;
					_ComponentTypeId_ORIG = _ComponentTypeId;
				}

				if (Identity != null && Identity.RowCount > 0)
				{
					dirty = false;
				}

			}
			else
			{
				if ( Update(database) )
				{
					Identity = new InsertResults(1, null, false);
					dirty = false;
				}
				else
				{
					Identity = new InsertResults(0, null, false);
				}
			}
			return Identity;
		}


		public InsertResults InsertOrUpdate()
		{
			InsertResults results = null;
			if (mySQLObject != null)
			{
				results = this.InsertOrUpdate(mySQLObject);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}
			return results;
		}


		/// <summary>
		/// The statement is never empty. It targets the original id when known, else the current
		/// one. Deleting leaves this object's values and flags untouched.
		/// </summary>
		public string CreateDelete()
		{
			string query = "DELETE FROM ComponentType ";
			string item = "";

			query += " WHERE ";
			item = string.Format("ComponentTypeId = {0}" , _ComponentTypeId_ORIG != Constants.UNDEFINEDINT ? _ComponentTypeId_ORIG : _ComponentTypeId);
			query += item;
			return query;
		}


		public bool Delete(CommonLibrary.Database.Database database)
		{
			bool result = true;
			string Query = CreateDelete();
			if (Query.Length > 0)
			{
				result = database.ExecuteDelete(Query) > 0;
			}
			return result;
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
		/// where is raw SQL placed after WHERE. The length check always passes because the prefix
		/// is non-empty.
		/// </summary>
		public static bool Delete(CommonLibrary.Database.Database database, string where)
		{
			bool result = true;
			string Query = string.Format("DELETE FROM ComponentType WHERE {0}", where);
			if (Query.Length > 0)
			{
				result = database.ExecuteDelete(Query) > 0;
			}
			return result;
		}


		/// <summary>
		/// Shortcut to the static delete using the stored database. It deletes by where, not by
		/// this record's id.
		/// </summary>
		public bool Delete(string where)
		{
			bool results = false;
			if (mySQLObject != null)
			{
				results = ComponentType.Delete(mySQLObject, where);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}
			return results;
		}
	}
}
