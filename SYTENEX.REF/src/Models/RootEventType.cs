/*
 * Maps one row of the RootEventType table to an object and writes changes back as SQL text built
 * from its own fields. Each column keeps a current value, an _ORIG value taken when the object is
 * loaded or copied, and a dirty flag set by its property setter. CreateInsert and CreateUpdate
 * read the flags, while Update with a where clause compares current values with the _ORIG ones.
 * The DataRow constructors use ResolveColumns and GetAlias to find which source column feeds each
 * field, and the Select methods run a query, build one object per row and attach the database.
 * Methods without a database argument use the stored one and throw when none is stored.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

using CommonLibrary;
using CommonLibrary.Database;

namespace SYTENEX.REF.Models
{
	public class RootEventType
	{
		#region Constructor Logic
		/// <summary>
		/// Column names in table order; ResolveColumns matches them in this order against a run of
		/// source columns, so reordering the array changes which columns of a joined row are
		/// picked.
		/// </summary>
		private readonly string[] ColumnNames = new[] { "RootEventTypeId", "RootEventTypeName", "RootTypeId" };
        #region Private fields

        /// <summary>
        /// Record-level flag set by every property setter; CreateUpdate returns an empty string
        /// unless it is set and at least one per-column flag is set too.
        /// </summary>
        private bool dirty;
		private bool markForDelete;
        /// <summary>
        /// Stored by the database constructors and by the Select methods; Insert(), Update(),
        /// InsertOrUpdate() and the instance Delete overloads without a database argument run
        /// against it.
        /// </summary>
        private CommonLibrary.Database.Database mySQLObject;
		/// <summary>
		/// The _ORIG fields hold the values from load or copy time: ResetRecord restores them,
		/// CreateUpdate uses the key one to find the row, and Update with a where clause writes
		/// only the columns that differ from them.
		/// </summary>
		private int _RootEventTypeId		= Constants.UNDEFINEDINT;
		private int _RootEventTypeId_ORIG	= Constants.UNDEFINEDINT;
		/// <summary>
		/// Per-column flags choose which columns CreateInsert and CreateUpdate write; only the
		/// setters raise them, so values filled in by constructors are never written on their own.
		/// </summary>
		private bool RootEventTypeIdDirty	= false; 
		private string _RootEventTypeName		= Constants.UNDEFINEDSTRING;
		private string _RootEventTypeName_ORIG	= Constants.UNDEFINEDSTRING;
		private bool RootEventTypeNameDirty	= false; 
		private int _RootTypeId		= Constants.UNDEFINEDINT;
		private int _RootTypeId_ORIG	= Constants.UNDEFINEDINT;
		private bool RootTypeIdDirty	= false; 
        #endregion
        private bool  Dirty {
			get {
				return dirty;
			}
		}
		private bool  MarkForDelete {
			get {
				return markForDelete;
			}
			set {
				markForDelete = value;
			}
		}
		
		public int RootEventTypeId {
			get {
				return _RootEventTypeId;
			}
			set {
				_RootEventTypeId = value;
				dirty = true;
				RootEventTypeIdDirty = true;
			}
		}
		
		public string RootEventTypeName {
			get {
				return _RootEventTypeName;
			}
			set {
				// The value goes through StringExtention.Left with 50, the same number as
				// RootEventTypeNameMaxLength.
				_RootEventTypeName = StringExtention.Left(value, 50);
				dirty = true;
				RootEventTypeNameDirty = true;
			}
		}
		
		public int RootTypeId {
			get {
				return _RootTypeId;
			}
			set {
				_RootTypeId = value;
				dirty = true;
				RootTypeIdDirty = true;
			}
		}
		
		/// <summary>
		/// Puts every field back to its _ORIG value and clears all change flags, so the object
		/// reads as freshly loaded; nothing is sent to the database.
		/// </summary>
		public void ResetRecord()
		{
			this._RootEventTypeId       = _RootEventTypeId_ORIG;
			RootEventTypeIdDirty = false;
			this._RootEventTypeName       = _RootEventTypeName_ORIG;
			RootEventTypeNameDirty = false;
			this._RootTypeId       = _RootTypeId_ORIG;
			RootTypeIdDirty = false;
			dirty = false;
			markForDelete = false;
		}
		
		/// <summary>
		/// Parses the data row to find columns that match the aliases. Otherwise it tries to find columns named the same as in the aliases
		/// </summary>
		/// <param name="sourceRow">The original source.</param>
		/// <param name="aliases">Sometimes you have a original such as T1.ColumnName. You can make an alias in this case.</param>
		/// <returns></returns>
		public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
		{
			string tryColumnName = "";
			Dictionary<string, string> retVal = new Dictionary<string, string>();
			// In some cases there can be two tables that are joined by a foreign key.
			// This method assumes that the column names from the source match
			// what we want to populate. However there are times when the source has changed
			// the column names because of aliases. (Like ID is T1.ID) 
			
			// In such case we need the aliases to tell us what column we really want. 
			// We can only protect against the situation where the source has more columns than what we want. 
			if (sourceRow.Table.Columns.Count > this.ColumnNames.Length)
			{
				// The scan walks source columns left to right looking for three consecutive
				// columns whose names start with the expected names or their aliases, in
				// ColumnNames order. For example, with columns Extra, RootEventTypeId,
				// RootEventTypeName, RootTypeId, Extra misses and the next three match, so each
				// field maps to one of them.
				int sourceIndex = 0;
				int sourceCount = sourceRow.Table.Columns.Count;
				int thisIndex = 0;
				int thisCount = this.ColumnNames.Length;
				// Try best fit method
				while (sourceIndex < sourceCount && thisIndex < thisCount)
				{
					tryColumnName = GetAlias(aliases, this.ColumnNames[thisIndex]);
					// StartsWith rather than equality, so a source column such as RootTypeId2 also
					// matches RootTypeId.
					if (sourceRow.Table.Columns[sourceIndex].ColumnName.StartsWith(tryColumnName))
					{
						retVal.Add(this.ColumnNames[thisIndex], sourceRow.Table.Columns[sourceIndex].ColumnName);
						sourceIndex++;
						thisIndex++;
					}
					else
					{
						// A miss drops any partial run and moves on to the next source column, so
						// all three matches must sit next to each other.
						sourceIndex++;
						thisIndex = 0;  // keep trying to find a match for the first column.
						retVal.Clear();
					}
				}
				// we did not successfully match all the this columns
				// please make sure your column names or aliases are correct
				if (thisIndex != ColumnNames.Length)
				{
					// Fewer than three matched before the source columns ran out, so the partial
					// map is discarded and the fallback below is used.
					retVal.Clear();
				}
			}
			// best fit did not work
			if (retVal.Count == 0)
			{
				// Fallback, also used when the row has three or fewer columns: each field maps to
				// its alias, or to its own name when no alias is given, whether or not such a
				// column exists; the constructors check that.
				foreach (var colName in ColumnNames)
				{
					retVal.Add(colName, GetAlias(aliases, colName));
				}
			}
			return retVal;
		}
		
		/// <summary>
		/// Returns Item2 of the first tuple whose Item1 equals columnName exactly, or columnName
		/// unchanged when aliases is null or holds no match.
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
        #endregion

        #region Constructors
        public RootEventType()
		{
		} //end of constructor
		public RootEventType(CommonLibrary.Database.Database database)
		{
			mySQLObject = database;
		} //End of Constructor
		
		/// <summary>
		/// Takes source's current values as both the current and _ORIG values, so the copy starts
		/// with no pending changes even if source had some; the database reference is shared.
		/// </summary>
		public RootEventType(RootEventType source)
		{
			this._RootEventTypeId       = source.RootEventTypeId;
			this._RootEventTypeId_ORIG  = _RootEventTypeId;
			this._RootEventTypeName       = source.RootEventTypeName;
			this._RootEventTypeName_ORIG  = _RootEventTypeName;
			this._RootTypeId       = source.RootTypeId;
			this._RootTypeId_ORIG  = _RootTypeId;
			this.mySQLObject = source.mySQLObject;
		} //End of Constructor
		/// <summary>
		/// Reads each field from the column chosen by ResolveColumns; a field whose column is
		/// missing from the table keeps its undefined default. _ORIG is set after each read and no
		/// dirty flag is raised, so a freshly loaded record has nothing to insert or update.
		/// </summary>
		public RootEventType(DataRow sourceRow, params Tuple<string, string>[] aliases) {
			string columnName = "";
			Dictionary<string, string> map = ResolveColumns(sourceRow, aliases);
			if (map != null)
			{
				map.TryGetValue("RootEventTypeId", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_RootEventTypeId = sourceRow.Field<int>(columnName);
				}
				 this._RootEventTypeId_ORIG  = _RootEventTypeId;
				map.TryGetValue("RootEventTypeName", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_RootEventTypeName = sourceRow.Field<string>(columnName);
				}
				 this._RootEventTypeName_ORIG  = _RootEventTypeName;
				map.TryGetValue("RootTypeId", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_RootTypeId = sourceRow.Field<int>(columnName);
				}
				 this._RootTypeId_ORIG  = _RootTypeId;
 			}
		} //End of Constructor
		
		/// <summary>
		/// Same as the constructor above, but also stores database so the parameterless Insert,
		/// Update and Delete calls can run.
		/// </summary>
		public RootEventType(CommonLibrary.Database.Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
		{
			string columnName = "";
			Dictionary<string, string> map = ResolveColumns(sourceRow, aliases);
			if (map != null)
			{
				mySQLObject = database;
				map.TryGetValue("RootEventTypeId", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_RootEventTypeId = sourceRow.Field<int>(columnName);
				}
				 this._RootEventTypeId_ORIG  = _RootEventTypeId;
				map.TryGetValue("RootEventTypeName", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_RootEventTypeName = sourceRow.Field<string>(columnName);
				}
				 this._RootEventTypeName_ORIG  = _RootEventTypeName;
				map.TryGetValue("RootTypeId", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_RootTypeId = sourceRow.Field<int>(columnName);
				}
				 this._RootTypeId_ORIG  = _RootTypeId;
 			}
		} //End of Constructor
		
		#endregion
		#region Select Methods 
		public static RootEventType SelectOne(CommonLibrary.Database.Database database, int RootEventTypeId)
		{
			// Returns null when no row has this key; otherwise the first returned row is loaded
			// with no aliases and gets the database attached.
			RootEventType retVal = null;
			string SQL = "SELECT * FROM RootEventType WHERE ";
			SQL += $"RootEventTypeId = {RootEventTypeId}";

			var tbl = database.ExecuteSelect(SQL);
			if (tbl.Rows.Count > 0)
			{
				retVal = new RootEventType(tbl.Rows[0]);
				retVal.mySQLObject = database;
			}
			return retVal;
		} //End of SelectOne()
		
		public static RootEventType SelectMax(CommonLibrary.Database.Database database)
		{
			RootEventType retVal = null;
			// Loads the row holding the largest RootEventTypeId; an empty table yields null.
			string SQL = "SELECT * FROM RootEventType WHERE RootEventTypeId = (SELECT MAX(RootEventTypeId) FROM RootEventType) ";
			var tbl = database.ExecuteSelect(SQL);
			if (tbl.Rows.Count > 0)
			{
				retVal = new RootEventType(tbl.Rows[0]);
				retVal.mySQLObject = database;
			}
			return retVal;
		} //End of Select Max()
		
		public static List<RootEventType> SelectMany(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
		{
			List<RootEventType> items = new List<RootEventType>();
			string SQL = "";
			// where and orderBy go into the SQL text as given, after the WHERE and ORDER BY
			// keywords added here. Example: rowCount 5, where "RootTypeId = 2", orderBy
			// "RootEventTypeName" gives SELECT TOP 5 * FROM RootEventType WHERE RootTypeId = 2
			// ORDER BY RootEventTypeName; rowCount 0 or less drops TOP.
			if (rowCount > 0)
			{
				if (where.Length > 0)
				{
					SQL = $"SELECT TOP {rowCount} * FROM RootEventType WHERE {where}";
				}
				else
				{
					SQL = $"SELECT TOP {rowCount} * FROM RootEventType";
				}
			}
			else if (where.Length > 0)
			{
				SQL = $"SELECT * FROM RootEventType WHERE {where}";
			}
			else
			{
				SQL = $"SELECT * FROM RootEventType";
			}
			if (orderBy.Length > 0)
			{
				SQL += $" ORDER BY {orderBy}";
			}
			var tbl = database.ExecuteSelect(SQL);
			foreach (var row in tbl.Rows.Cast<DataRow>())
			{
				RootEventType temp = new RootEventType(row);
				temp.mySQLObject = database;
				items.Add(temp);
			}
			return items;
		} //End of SelectMany
        public static Dictionary<int, RootEventType> SelectManyDictionary(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
		{
			List<RootEventType> items = SelectMany(database, where, orderBy, rowCount);
			// ToDictionary throws when two rows share a RootEventTypeId; an empty result gives an
			// empty dictionary.
			return items.ToDictionary(z => z.RootEventTypeId, z => z);
		} //End of SelectMany
		
        #endregion

        #region Insert Methods 
        public string CreateInsert()
		{
			// Lists only columns whose flag is set, so a new object with just RootEventTypeName
			// assigned yields INSERT INTO RootEventType(RootEventTypeName) VALUES ('...') with no
			// key column.
			string SQL = "INSERT INTO RootEventType";
			string fields = "(";
			string values = " VALUES (";
			string sep = "";
			if (RootEventTypeIdDirty)
			{
				fields += $"{sep}RootEventTypeId";
				values += $"{sep}{this._RootEventTypeId}";
				sep = ",";
			}
			if (RootEventTypeNameDirty)
			{
				fields += $"{sep}RootEventTypeName";
				string s = RootEventTypeName;
				// Single quotes are doubled so the name stays one SQL string literal, e.g. it's
				// becomes 'it''s'.
				s = s.Replace("'", "''");
				values += $"{sep}'{s}'";
				sep = ",";
			}
			if (RootTypeIdDirty)
			{
				fields += $"{sep}RootTypeId";
				values += $"{sep}{this._RootTypeId}";
				sep = ",";
			}
			// No flagged column means no statement; Insert treats the empty string as nothing to
			// do and returns null.
			if (sep.Length == 0) return "";
			SQL += fields + ")";
			SQL += values + ")";
			return SQL;

		}
		public InsertResults Insert(CommonLibrary.Database.Database database)
		{
			InsertResults results = null;
			string SQL = CreateInsert();
			if (SQL.Length > 0)
			{
				results = database.ExecuteInsert(SQL);
				// Flags are cleared only when the database reports at least one inserted row; the
				// _ORIG values are left as they were.
				if (results != null && results.RowCount > 0)
				{
					dirty = false;
					RootEventTypeIdDirty = false;
					RootEventTypeNameDirty = false;
					RootTypeIdDirty = false;
				}
			}
			return results;
		}
		
		public InsertResults Insert()
		{
			InsertResults results = null;
			// Uses the stored database and throws when the object was built without one, as with
			// the default or DataRow-only constructor.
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
        #endregion

        #region Update Methods 
        
        /// <summary>
        /// This method can be used in conjunction with SelectMany to create Update 
        /// statements one record at a time. This method uses a primary key for
        /// the update and does not use a where clause. 
        /// </summary>
        /// <returns></returns>
        public string CreateUpdate()
		{
			// dirty is cleared first and raised again for each flagged column, so the result is
			// empty when no column flag is set, and calling this changes dirty as a side effect.
			string SQL = "";
			if (dirty)
			{
				dirty = false;
				string sep = "";
				string parms = "";
				SQL = "UPDATE RootEventType SET ";
				if (RootEventTypeIdDirty)
				{
					dirty = true;
					parms = $"{sep}RootEventTypeId = {this._RootEventTypeId}";
					sep = ",";
					SQL += parms;
				}
				if (RootEventTypeNameDirty)
				{
					dirty = true;
					// A name equal to Constants.UNDEFINEDSTRING, the field's initial value, is
					// written as NULL instead of a literal.
					if (this._RootEventTypeName == Constants.UNDEFINEDSTRING)
					{
						parms = $"{sep}RootEventTypeName = NULL";
					}
					else
					{
						string s = RootEventTypeName;
						s = s.Replace("'", "''");
						parms = $"{sep}RootEventTypeName = '{s}'";
					}
					sep = ",";
					SQL += parms;
				}
				if (RootTypeIdDirty)
				{
					dirty = true;
					parms = $"{sep}RootTypeId = {this._RootTypeId}";
					sep = ",";
					SQL += parms;
				}
				SQL += " WHERE ";
				// The row is found by the key as loaded, falling back to the current key when the
				// original is undefined. Example: loaded with id 7 and then RootEventTypeId set to
				// 9 gives SET RootEventTypeId = 9 WHERE RootEventTypeId = 7.
				parms = $"RootEventTypeId = {(this._RootEventTypeId_ORIG != Constants.UNDEFINEDINT ? this._RootEventTypeId_ORIG : this._RootEventTypeId)}";
				SQL += parms;
			}
			if (!dirty)
			{
				SQL = "";
			}
			return SQL;
		}
		public bool Update(CommonLibrary.Database.Database database)
		{
			// Returns true when there is nothing to update. After a successful update the flags
			// are cleared and only the key's _ORIG moves to the current key, so the next
			// CreateUpdate finds the row under its new id.
			bool retVal = true;
			string SQL = CreateUpdate();
			if (SQL.Length > 0)
			{
				retVal = database.ExecuteUpdate(SQL) > 0; ;
				if (retVal)
				{
					dirty = false;
					RootEventTypeIdDirty = false;
					RootEventTypeNameDirty = false;
					RootTypeIdDirty = false;
					_RootEventTypeId_ORIG = _RootEventTypeId;
				}
			}
			return retVal;
		}
		
		public bool Update()
		{
			bool retVal = false;
			if (mySQLObject != null)
			{
				retVal = Update(mySQLObject);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}
			return retVal;
		}
		/// <summary>
		/// This method creates an update statement for all fields changed since the record was loaded
		/// </summary>
		/// <param name="where"></param>
		/// <returns></returns>
		public bool Update(CommonLibrary.Database.Database database, string where)
		{
			// Compares current values with the _ORIG values instead of the dirty flags, and
			// appends where after a single space with no WHERE keyword, so the caller passes the
			// full clause, e.g. WHERE RootTypeId = 3. Returns true without a query when nothing
			// differs; flags and _ORIG values stay unchanged.
			bool retVal = true;
			string sep = "";
			string parms = "";
			string SQL = "UPDATE RootEventType SET ";
			if (this._RootEventTypeId		!= this._RootEventTypeId_ORIG)
				{
				parms = $"{sep}RootEventTypeId = {this._RootEventTypeId}";
				sep = ",";
				SQL += parms;
				}
			if (this._RootEventTypeName		!= this._RootEventTypeName_ORIG)
				{
				string s = RootEventTypeName;
				s = s.Replace("'", "''");
				parms = $"{sep}RootEventTypeName = '{s}'";
				sep = ",";
				SQL += parms;
				}
			if (this._RootTypeId		!= this._RootTypeId_ORIG)
				{
				parms = $"{sep}RootTypeId = {this._RootTypeId}";
				sep = ",";
				SQL += parms;
				}
			SQL += " ";
			SQL += where;
			if (sep.Length > 0)
			{
				retVal = database.ExecuteUpdate(SQL) > 0;
			}
			return retVal;
		}

        #endregion
        #region InsertOrUpdate Methods 

        public InsertResults InsertOrUpdate(CommonLibrary.Database.Database database)
        {
            InsertResults retVal = null;
            bool recordCreate = true;
            // Checks by the current key whether the row exists; a count of 0 or an empty result
            // takes the insert path.
            string SQL = $"SELECT COUNT(*) FROM RootEventType ";
            SQL += " WHERE ";
            SQL += $@"RootEventTypeId = {this.RootEventTypeId} ";
            var tbl = database.ExecuteSelect(SQL);
            if (tbl.Rows.Count > 0)
            {
                recordCreate = Convert.ToInt32(tbl.Rows[0][0]) == 0;
            }
            if (recordCreate)
            {
                retVal = this.Insert(database);
                // An identity value reported by the insert becomes both the current and original
                // key, so later updates and deletes target the new row.
                if (retVal != null && retVal.IdentityValid())
                {
                    this._RootEventTypeId = retVal.Identity32.Value;
                    this._RootEventTypeId_ORIG	= _RootEventTypeId;
                }
                if (retVal != null && retVal.RowCount > 0)
                {
                    dirty = false;
                }
            }
            else if (Update(database))
            {
                // Update also returns true when nothing changed, so an existing unchanged record
                // still reports a row count of 1 here.
                retVal = new InsertResults(1, null, false);
                dirty = false;
            }
            else
            {
                // The update ran and matched no rows; a zero row count is returned rather than
                // null.
                retVal = new InsertResults(0, null, false);
            }
            return retVal;
        }

        public InsertResults InsertOrUpdate()
        {
            InsertResults retVal = null;
            if (mySQLObject != null)
            {
                retVal = InsertOrUpdate(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return retVal;
        }
        #endregion
        
		#region Delete Methods 
		/// <summary>
		/// Creates the delete statement for this record
		/// </summary>
		public string CreateDelete()
		{
			// Targets the current RootEventTypeId, not the _ORIG one, so a key changed in memory
			// deletes the row with the new key.
			string SQL = "DELETE FROM RootEventType ";
			string parms = "";
			SQL += " WHERE ";
			parms = $"RootEventTypeId = {this._RootEventTypeId}";
			SQL += parms;
			return SQL;
		}

		/// <summary>
		/// Delete. Return True if row deleted
		/// </summary>
		public bool Delete(CommonLibrary.Database.Database database)
		{
			// CreateDelete never returns an empty string, so the statement always runs; the result
			// is true only when at least one row was removed.
			bool retVal = true;
			string SQL = CreateDelete();
			if (SQL.Length > 0)
			{
				retVal = database.ExecuteDelete(SQL) > 0;
			}
			return retVal;
		}

		/// <summary>
		/// Delete. Return True if row deleted
		/// </summary>
		public bool Delete()
		{
			bool retVal = false;
			if (mySQLObject != null)
			{
				retVal = this.Delete(mySQLObject);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}
			return retVal;
		}
		
		public static bool Delete(CommonLibrary.Database.Database database, string where)
		{
			bool retVal = true;
			// Here the WHERE keyword is added by the code, unlike Update with a where clause, so
			// where holds only the condition.
			string SQL = $"DELETE FROM RootEventType WHERE {where}";
			if (SQL.Length > 0)
			{
				retVal = database.ExecuteDelete(SQL) > 0;
			}
			return retVal;
		}
		
		public bool Delete(string where)
		{
			// Runs the static Delete with the stored database; throws when none is stored.
			bool retVal = false;
			if (mySQLObject != null)
			{
				retVal = Delete(mySQLObject, where);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}
			return retVal;
		}
        #endregion

		/// <summary>
		/// Same limit as the number passed to StringExtention.Left in the RootEventTypeName setter.
		/// </summary>
		public static readonly int RootEventTypeNameMaxLength = 50;
    }
}
