/*
 * Maps rows of the PartEventType table to objects and writes them back as SQL text run through a
 * Database object. Rows come in through the DataRow constructors, which call ResolveColumns and
 * GetAlias to find which result column feeds each field. Each column keeps its current value, a
 * per-column dirty flag and an _ORIG snapshot. Property setters raise the flags, the Create*
 * builders turn them into INSERT, UPDATE or DELETE text, and a successful write copies current
 * values into the snapshots. UPDATE and DELETE locate the row by the snapshot id, so a changed id
 * still reaches the stored row.
 */
using System;
using CommonLibrary;
using CommonLibrary.Database;
using System.Data;
using System.Collections.Generic;
using System.Linq;
namespace SYTENEX.REF.Models
{
	public class PartEventType
	{
    
		/// <summary>
		/// Max Length Attributes
		/// </summary>
		public static readonly int PartEventTypeNameMaxLength = 50;

		#region Fields (Dirty)
		/// <summary>
		/// Set by every property setter; CreateUpdate uses it as the first check before looking at
		/// the per-column flags.
		/// </summary>
		private bool				dirty=false;
		private bool				markForDelete=false;
		/// <summary>
		/// Database used by the parameterless Insert, Update, InsertOrUpdate and Delete overloads,
		/// which throw when it is null; the select methods and some constructors assign it.
		/// </summary>
		private Database			mySQLObject;
		private bool				PartEventTypeIdDirty=false;
		private bool				PartEventTypeNameDirty=false;
		#endregion
    
		#region Fields (Table Definitions)
        /// <summary>
        /// Order matters: ResolveColumns looks for these names as a consecutive run of result
        /// columns in this same order.
        /// </summary>
        private string[]            ColumnNames =
        {   "PartEventTypeId","PartEventTypeName"};
		private int				_PartEventTypeId=Constants.UNDEFINEDINT;
		/// <summary>
		/// Snapshot of the id as last loaded or written; CreateUpdate and CreateDelete put it in
		/// the WHERE clause unless it still holds the undefined marker.
		/// </summary>
		private int				_PartEventTypeId_ORIG=Constants.UNDEFINEDINT;
		private string				_PartEventTypeName=Constants.UNDEFINEDSTRING;
		private string				_PartEventTypeName_ORIG=Constants.UNDEFINEDSTRING;
		#endregion
    
		#region Constructors
		public PartEventType()
		{
		
		}
        
		public PartEventType(Database database)
        {
            mySQLObject = database;
        }
    
		/// <summary>
		/// The snapshots take the copied current values, not the source's snapshots, and all dirty
		/// flags start false, so the copy treats the source's present state as already stored.
		/// </summary>
		public PartEventType(PartEventType source)
		{
		_PartEventTypeId=source._PartEventTypeId;
		_PartEventTypeId_ORIG=_PartEventTypeId;
		_PartEventTypeName=source._PartEventTypeName;
		_PartEventTypeName_ORIG=_PartEventTypeName;
		mySQLObject = source.mySQLObject;
	
		}
    
		/// <summary>
		/// A column missing from the row leaves its field at the undefined default, and that
		/// default also becomes the snapshot.
		/// </summary>
		public PartEventType(DataRow sourceRow, params Tuple<string, string>[] aliases)
		{
			string Column = "";
			Dictionary<string, string> dict = this.ResolveColumns(sourceRow, aliases);
			if(dict!=null)
			{
				dict.TryGetValue("PartEventTypeId", out Column);
				if(sourceRow.Table.Columns[Column]!=null)
				{
					_PartEventTypeId = sourceRow.Field<Int32> (Column);
				}
				_PartEventTypeId_ORIG = _PartEventTypeId;
				dict.TryGetValue("PartEventTypeName", out Column);
				if(sourceRow.Table.Columns[Column]!=null)
				{
					_PartEventTypeName = sourceRow.Field<string> (Column);
				}
				_PartEventTypeName_ORIG = _PartEventTypeName;
	
			}
		}
        
		/// <summary>
		/// Same mapping as the constructor above, but it also attaches the database, so the
		/// parameterless write methods can be used on the result.
		/// </summary>
		public PartEventType(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
		{
			string Column = "";
			Dictionary<string, string> dict = this.ResolveColumns(sourceRow, aliases);
	
			if (dict != null)
			{
				mySQLObject = database;
				dict.TryGetValue("PartEventTypeId", out Column);
				if(sourceRow.Table.Columns[Column]!=null)
				{
					_PartEventTypeId = sourceRow.Field<Int32> (Column);
				}
				_PartEventTypeId_ORIG = _PartEventTypeId;
				dict.TryGetValue("PartEventTypeName", out Column);
				if(sourceRow.Table.Columns[Column]!=null)
				{
					_PartEventTypeName = sourceRow.Field<string> (Column);
				}
				_PartEventTypeName_ORIG = _PartEventTypeName;
	
			}
		}
		#endregion
    
		#region Properties (Dirty)
		private bool Dirty
		{
			get { return dirty; }
		}
		#endregion
    
		#region Properties (Database Access)
		#region Friend
        private bool MarkForDelete
    	{
    		get { return markForDelete; }
    		set { markForDelete = value; }
    	}
		#endregion
		#endregion
    
		#region Properties (Table Columns)
		public int PartEventTypeId
		{
			get {return _PartEventTypeId;}
			set {_PartEventTypeId= value; dirty=true; PartEventTypeIdDirty=true;}
		}
		public string PartEventTypeName
		{
			get {return _PartEventTypeName;}
			// The value passes through StringExtention.Left with 50, the same figure as
			// PartEventTypeNameMaxLength, before it is stored.
			set {_PartEventTypeName= StringExtention.Left(value, 50); dirty=true; PartEventTypeNameDirty=true;}
		}
		#endregion
    
		#region Functions (Reset)
		/// <summary>
		/// Restores both fields from their snapshots and clears every flag, which drops all edits
		/// made since the last load or successful write.
		/// </summary>
		public void ResetRecord()
		{
        
			this._PartEventTypeId = _PartEventTypeId_ORIG;
			this.PartEventTypeIdDirty = false;
			this._PartEventTypeName = _PartEventTypeName_ORIG;
			this.PartEventTypeNameDirty = false;
			this.dirty=false;
			this.markForDelete = false;
        }
		#endregion
    
		#region Functions (Resolve)
        /// <summary>
        /// Resolves the column names for a deserialization from a database record.
        /// </summary>
        /// <param name="sourceRow">DataRow representing reqested object</param>
        /// <param name="aliases">Array of column aliases, column names that end with '_ORIG' don't need
        /// to be aliases, but do need to be passed</param>
        /// <returns>Returns a dictionary that can be interegated for the correct column name.</returns>
        public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
        {
            // resolve the column names
            string Column = "";
            // Maps each name in ColumnNames to the result column that supplies it.
            Dictionary<string, string> ret = new Dictionary<string, string>();
            // The scan runs only for results with more columns than this type has, such as joins;
            // a result with the same number of columns or fewer goes straight to the default
            // mapping below.
            if (sourceRow.Table.Columns.Count > this.ColumnNames.Length)
            {
                // handle table with all fields
                int i = 0, qty_source = sourceRow.Table.Columns.Count;
                int j = 0, qty_target = this.ColumnNames.Length;
                // Looks for a consecutive run of source columns whose names start with each
                // expected name in order. Example with columns Foo, PartEventTypeId,
                // PartEventTypeName: Foo fails at j=0 so i moves to 1, then both names match in
                // turn and j reaches 2.
                while (i < qty_source && j < qty_target)
                {
                    Column = GetAlias(aliases, this.ColumnNames[j]);
                    if (sourceRow.Table.Columns[i].ColumnName.StartsWith(Column))
                    {
                        ret.Add(this.ColumnNames[j], sourceRow.Table.Columns[i].ColumnName);
                        i++;
                        j++;
                    }
                    else
                    {
                        // column mismatch, reset and retry this source column if a run was under way
                        if (j == 0) i++;
                        j=0;
                        ret.Clear();
                    }
                }
                // verify all columns found
                if (j != this.ColumnNames.Length)
                {
                    // A partial run counts as no match, so the default mapping below applies.
                    ret.Clear();
                }
            }
            if (ret.Count == 0)
            {
                // check for straight match, nothing cleared the ret list, default each column
                // to the base name
                foreach(string cName in this.ColumnNames)
                {
                    // Each field falls back to its own name, or to its alias if one is given.
                    ret.Add(cName, GetAlias(aliases, cName));
                }
            }
            return ret;
        }
        /// <summary>
        /// Determines if the input column name matches a name in the alias list. If found
        /// returns the aliased name, otherwise returns the original name. 
        /// </summary>
        /// <param name="aliases">Passed in when instantiating object</param>
        /// <param name="columnName">Original column name</param>
        /// <returns>Transalated column name</returns>
        public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
        {
            if (aliases != null)
            {
                // Takes the first tuple whose Item1 equals the name. Example:
                // ("PartEventTypeName","EventName") turns PartEventTypeName into EventName.
                Tuple<string, string>? entry = Array.Find(aliases, x => x.Item1 == columnName);
                columnName = entry != null ? entry.Item2 : columnName;
            }
            return columnName;
        }
		#endregion
    
        #region Functions (static SelectOne)
		public static PartEventType SelectOne(Database database, Int32 PartEventTypeId)
		{
            PartEventType ret = null;
            // The id is formatted into the statement text as a number.
            string Sql = "SELECT * FROM PartEventType WHERE ";
			Sql += String.Format("PartEventTypeId = {0}", PartEventTypeId);
            DataTable result = database.ExecuteSelect(Sql);
            if (result.Rows.Count > 0)
            {
                // Builds from the first row with no aliases, then attaches the database. Returns
                // null when no row matches.
                ret = new PartEventType(result.Rows[0]);
                ret.mySQLObject = database;
            }
			return ret;
		}
		#endregion
    
        #region Functions (static SelectMax)
		public static PartEventType SelectMax(Database database)
		{
            PartEventType ret = null;
            // Loads the row holding the largest id, or returns null when the table is empty.
            string Sql = "SELECT * FROM PartEventType WHERE PartEventTypeId = (SELECT MAX(PartEventTypeId) FROM PartEventType) ";
            DataTable result = database.ExecuteSelect(Sql);
            if (result.Rows.Count > 0)
            {
                ret = new PartEventType(result.Rows[0]);
                ret.mySQLObject = database;
            }
			return ret;
		}
		#endregion
    
        #region Functions (static SelectMany)
		public static List<PartEventType> SelectMany(Database database,string where="", string orderBy="", Int32 rowCount=0)
		{
            List<PartEventType> ret = new List<PartEventType>();
			string Sql = "";
            // A rowCount above zero adds a TOP limit. The where and orderBy texts are added to the
            // statement exactly as given.
            if (rowCount > 0)
            {
                if (where.Length > 0)
                {
                    Sql = string.Format("SELECT TOP {0} * FROM PartEventType WHERE {1}", rowCount, where);
                }
                else
                {
                    Sql = string.Format("SELECT TOP {0} * FROM PartEventType", rowCount);
                }
            }
            else
            {
                if (where.Length > 0)
                {
                    Sql = string.Format("SELECT * FROM PartEventType WHERE {0}", where);
                }
                else
                {
                    Sql = String.Format("SELECT * FROM PartEventType");
                }
            }
			if (orderBy.Length > 0)
			{
				Sql += string.Format(" ORDER BY {0}",orderBy);
			}
            DataTable result = database.ExecuteSelect(Sql);
            foreach (DataRow row in result.Rows)
            {
                PartEventType Temp = new PartEventType(row);
                Temp.mySQLObject = database;
                ret.Add(Temp);
            }
			return ret;
		}
		public static Dictionary<int, PartEventType> SelectManyDictionary(Database database,string where="", string orderBy="", Int32 rowCount=0)
        {
            List<PartEventType> list = SelectMany(database, where, orderBy, rowCount);
            // ToDictionary throws ArgumentException if two rows share an id.
            return list.ToDictionary(z => z.PartEventTypeId, z=>z);
        }
		#endregion
    
        #region Functions (class Insert)
		/// <summary>
		/// Lists only columns whose dirty flag is set; the name's single quotes are doubled, so
		/// it's becomes 'it''s'. Returns an empty string when no column is dirty.
		/// </summary>
		public string CreateInsert()
		{
			string Sql = "INSERT INTO PartEventType";
			string columns = "(";
			string values = " VALUES (";
			string delim = "";
        
			if (this.PartEventTypeIdDirty)
			{
				columns += string.Format("{0}PartEventTypeId", delim);
				values += string.Format("{0}{1}", delim, this._PartEventTypeId);
				delim = ",";
			}
			if (this.PartEventTypeNameDirty)
			{
				columns += string.Format("{0}PartEventTypeName", delim);
				string PartEventTypeNameMod = this.PartEventTypeName;
				PartEventTypeNameMod = PartEventTypeNameMod?.Replace("'", "''");
				values += PartEventTypeNameMod == null ? string.Format("{0}null", delim) : string.Format("{0}'{1}'", delim, PartEventTypeNameMod);
				delim = ",";
			}
			Sql += columns + ")";
			Sql += values + ")";
			// An empty delim means no column was added, so an empty string is returned in place of
			// INSERT ... () VALUES ().
			return delim.Length > 0 ? Sql : "";
		}
        
		/// <summary>
		/// On a reported row count above zero, clears the flags and moves the current values into
		/// the snapshots; the stored identity is not read here, InsertOrUpdate does that.
		/// </summary>
		public InsertResults Insert(Database database)
		{
			InsertResults ret = null;
            string Sql = this.CreateInsert();
            if (Sql.Length > 0)
            {
                ret = database.ExecuteInsert(Sql);
                if (ret != null && ret.RowCount > 0)
                {
                    this.dirty = false;
			this.PartEventTypeIdDirty = false;
			this.PartEventTypeNameDirty = false;
			this._PartEventTypeId_ORIG = this._PartEventTypeId;
			this._PartEventTypeName_ORIG = this._PartEventTypeName;
                }
            }
			return ret;
		}
        
		public InsertResults Insert()
		{
			InsertResults ret = null;
			if (mySQLObject != null)
			{
        		ret = Insert(mySQLObject);
			}
			else
			{
			    throw new System.Exception("SQLObject is null");
            }
			return ret;
		}
		#endregion
    
    
        #region Functions (class Update)
		/// <summary>
		/// Resets dirty to false and turns it back on only if a column flag is set. So when dirty
		/// was set but no column flag is, the result is an empty string and dirty stays false.
		/// </summary>
		public string CreateUpdate()
		{
			string Sql = "";
			if (dirty)
			{
                dirty = false;
				string delim = "";
				string columns = "";
				Sql = "UPDATE PartEventType SET ";
				if (this.PartEventTypeIdDirty)
				{
					dirty = true;
					columns = string.Format("{0}PartEventTypeId = {1}", delim, this._PartEventTypeId);
					delim = ",";
					Sql += columns;
				}
				if (this.PartEventTypeNameDirty)
				{
					dirty = true;
					if (this._PartEventTypeName == Constants.UNDEFINEDSTRING)
					{
						columns = string.Format("{0}PartEventTypeName = NULL", delim, this._PartEventTypeName);
					}
					else
					{
						string PartEventTypeNameMod = this.PartEventTypeName;
						PartEventTypeNameMod = PartEventTypeNameMod?.Replace("'", "''");
						columns = PartEventTypeNameMod == null ? string.Format("{0}PartEventTypeName = NULL", delim) : string.Format("{0}PartEventTypeName = '{1}'", delim, PartEventTypeNameMod);
					}
					delim = ",";
					Sql += columns;
				}
                Sql += " WHERE ";
                // Locates the row by its snapshot id. Example: loaded with id 7 and then set to 9,
                // this gives SET PartEventTypeId = 9 WHERE PartEventTypeId = 7.
                columns = string.Format("PartEventTypeId = {0}", this._PartEventTypeId_ORIG != Constants.UNDEFINEDINT ? this._PartEventTypeId_ORIG : this._PartEventTypeId);
				Sql += columns;
			}
			if (!dirty) { Sql = ""; }
			return Sql;
		}
        
		/// <summary>
		/// Returns true without running anything when CreateUpdate yields no statement. After a
		/// write that touches at least one row, the snapshots take the current values, so the next
		/// update matches by the new id.
		/// </summary>
		public bool Update(Database database)
		{
            bool ret = true;
            string Sql = this.CreateUpdate();
            if (Sql.Length > 0)
            {
                ret = database.ExecuteUpdate(Sql) > 0;
                if (ret)
                {
                    this._PartEventTypeId_ORIG = this._PartEventTypeId;
                    this._PartEventTypeName_ORIG = this._PartEventTypeName;
                    this.dirty = false;
                	this.PartEventTypeIdDirty = false;
                	this.PartEventTypeNameDirty = false;
                }
            }
            return ret;
		}
        
		public bool Update()
		{
			bool ret = false;
			if (mySQLObject != null)
			{
        		ret = Update(mySQLObject);
			}
			else
			{
			    throw new System.Exception("SQLObject is null");
            }
			return ret;
		}
        
		/// <summary>
		/// Decides which columns to write by comparing each value with its snapshot rather than
		/// reading the dirty flags, and leaves the flags and snapshots as they are afterwards.
		/// </summary>
		public bool Update(Database database, string where)
		{
            bool ret = true;
			string delim = "";
			string columns = "";
            string Sql = "UPDATE PartEventType SET ";
				if (this._PartEventTypeId != this._PartEventTypeId_ORIG)
				{
					columns = string.Format("{0}PartEventTypeId = {1}", delim, this._PartEventTypeId);
					delim = ",";
					Sql += columns;
				}
				if (this._PartEventTypeName != this._PartEventTypeName_ORIG)
				{
					string PartEventTypeNameMod = this.PartEventTypeName;
					PartEventTypeNameMod = PartEventTypeNameMod?.Replace("'", "''");
					columns = PartEventTypeNameMod == null ? string.Format("{0}PartEventTypeName = NULL", delim) : string.Format("{0}PartEventTypeName = '{1}'", delim, PartEventTypeNameMod);
					delim = ",";
					Sql += columns;
				}
            // Adds the WHERE keyword only when the caller's text is non-blank and doesn't already
            // start with it. Example: "PartEventTypeId > 3" becomes WHERE PartEventTypeId > 3.
            Sql += (string.IsNullOrWhiteSpace(where) || where.TrimStart().StartsWith("WHERE", StringComparison.OrdinalIgnoreCase)) ? " " : " WHERE ";
         	Sql += where;
            // Runs nothing and returns true when no column differs from its snapshot.
            if (delim.Length > 0)
            {
                ret = database.ExecuteUpdate(Sql) > 0;
            }
            return ret;
		}
		#endregion
    
        #region Functions (class InsertOrUpdate)
		/// <summary>
		/// Counts rows with the current id and inserts when there are none, otherwise runs Update.
		/// A result with no rows is also treated as an insert.
		/// </summary>
		public InsertResults InsertOrUpdate(Database database)
		{
			InsertResults ret = null;
            bool wasInsert = true;
            string selectCountSql = string.Format("SELECT COUNT(*) FROM PartEventType ");
            selectCountSql += " WHERE ";
            selectCountSql += string.Format(string.Format("PartEventTypeId = {0} ", PartEventTypeId));
            DataTable result = database.ExecuteSelect(selectCountSql);
            if (result.Rows.Count > 0)
            {
                wasInsert = (Convert.ToInt32(result.Rows[0][0]) == 0);
            }
            if(wasInsert)
            {
                ret = Insert(database);
                // When the database reports an identity, it becomes both the current id and the
                // snapshot, so later updates and deletes find the new row.
                if (ret != null && ret.IdentityValid())
                {
                    this._PartEventTypeId = ret.Identity32.Value;
                    this._PartEventTypeId_ORIG = this._PartEventTypeId;
                }

                if (ret != null && ret.RowCount > 0)
                {
                    this.dirty = false;
                }
            }
            else if (Update(database))
            {
                // An update that succeeds reports a row count of 1 with no identity; one that
                // fails or touches no rows reports 0.
                ret = new InsertResults(1, null);
                this.dirty = false;
            }
            else
            {
                ret = new InsertResults(0, null);
            }
			return ret;
		}
        
		public InsertResults InsertOrUpdate()
		{
			InsertResults ret = null;
			if (this.mySQLObject != null)
			{
				ret = this.InsertOrUpdate(this.mySQLObject);
			}
			else
			{
			    throw new System.Exception("SQLObject is null");
            }
			return ret;
		}
		#endregion
    
        #region Functions (class Delete)
		/// <summary>
		/// Matches by the snapshot id unless it still holds the undefined marker, in which case the
		/// current id is used.
		/// </summary>
		public string CreateDelete()
        {
            string Sql = "DELETE FROM PartEventType ";
			string columns = "";
			Sql += " WHERE ";
			columns = string.Format("PartEventTypeId = {0}", this._PartEventTypeId_ORIG != Constants.UNDEFINEDINT ? this._PartEventTypeId_ORIG : this._PartEventTypeId);
			Sql += columns;
			return Sql;
		}
    
        /// <summary>
        /// Returns whether the DELETE removed at least one row. The object's fields, flags and
        /// snapshots are left as they were.
        /// </summary>
        public bool Delete(Database database)
		{
            bool ret = true;
            string Sql = this.CreateDelete();
            if (Sql.Length > 0)
            {
                ret = database.ExecuteDelete(Sql) > 0;
            }
            return ret;
		}
        
		public bool Delete()
		{
			bool ret = false;
			if (mySQLObject != null)
			{
				ret = Delete(mySQLObject);
			}
			else
			{
			    throw new System.Exception("SQLObject is null");
            }
			return ret;
		}
        
        /// <summary>
        /// The where text always follows a WHERE keyword, so the caller passes only the condition.
        /// </summary>
        public static bool Delete(Database database, string where)
        {
            bool ret = true;
            string Sql = string.Format("DELETE FROM PartEventType WHERE {0}", where);
            if (Sql.Length > 0)
            {
                ret = database.ExecuteDelete(Sql) > 0;
            }
            return ret;
        }
        /// <summary>
        /// Runs the static delete on the attached database and throws when none is attached.
        /// </summary>
        public bool Delete(string where)
        {
			bool ret = false;
			if (mySQLObject != null)
			{
				ret = Delete(mySQLObject, where);
			}
			else
			{
			    throw new System.Exception("SQLObject is null");
            }
			return ret;
        }
		#endregion
    
	}
}
