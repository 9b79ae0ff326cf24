/*
 * Maps one row of the PartComponentType table, keyed by the pair ComponentTypeId and PartId, to an
 * object and builds the SQL text that selects, inserts, updates and deletes that row through a
 * Database object. Each column keeps a current value, an _ORIG value taken at load or after a
 * successful write, and a per-column dirty flag set by its property setter. CreateInsert and
 * CreateUpdate write only flagged columns, while CreateUpdate and CreateDelete find the row by the
 * _ORIG values, so a changed key still matches the stored row. Rows are read through the DataRow
 * constructors, which map column names with ResolveColumns and GetAlias. The parameterless Insert,
 * Update, InsertOrUpdate and Delete overloads use the Database stored by a constructor or a select
 * method and throw when there is none.
 */
using System;
using CommonLibrary;
using CommonLibrary.Database;
using System.Data;
using System.Collections.Generic;
using System.Linq;
namespace SYTENEX.REF.Models
{
	public class PartComponentType
	{
		#region Fields (Dirty)
		/// <summary>
		/// Set by either property setter and cleared by ResetRecord and by a successful Insert or
		/// Update; CreateUpdate produces no SQL while it is false.
		/// </summary>
		private bool				dirty=false;
		private bool				markForDelete=false;
		/// <summary>
		/// Database used by the parameterless overloads; set by the Database constructors, copied
		/// by the copy constructor, and assigned by SelectOne and SelectMany.
		/// </summary>
		private Database			mySQLObject;
		/// <summary>
		/// Per-column flags that decide which columns CreateInsert lists and CreateUpdate puts in
		/// its SET clause.
		/// </summary>
		private bool				ComponentTypeIdDirty=false;
		private bool				PartIdDirty=false;
		#endregion
    
		#region Fields (Table Definitions)
        /// <summary>
        /// Base column names in the order ResolveColumns expects them to appear as a consecutive
        /// run in a source table.
        /// </summary>
        private string[]            ColumnNames =
        {   "ComponentTypeId","PartId"};
		private int				_ComponentTypeId=Constants.UNDEFINEDINT;
		/// <summary>
		/// Value as loaded or as last written; CreateUpdate and CreateDelete match the stored row
		/// on it, and ResetRecord restores the current value from it.
		/// </summary>
		private int				_ComponentTypeId_ORIG=Constants.UNDEFINEDINT;
		private int				_PartId=Constants.UNDEFINEDINT;
		private int				_PartId_ORIG=Constants.UNDEFINEDINT;
		#endregion
    
		#region Constructors
		public PartComponentType()
		{
		
		}
        
		public PartComponentType(Database database)
        {
            mySQLObject = database;
        }
    
		/// <summary>
		/// The copied values also become the originals and no flag is set, so the copy starts clean
		/// even if the source had unsaved changes.
		/// </summary>
		public PartComponentType(PartComponentType source)
		{
		_ComponentTypeId=source._ComponentTypeId;
		_ComponentTypeId_ORIG=_ComponentTypeId;
		_PartId=source._PartId;
		_PartId_ORIG=_PartId;
		mySQLObject = source.mySQLObject;
	
		}
    
		/// <summary>
		/// A column absent from the row leaves its field at UNDEFINEDINT; in both cases the _ORIG
		/// copy equals the field, so a freshly loaded object has nothing to write.
		/// </summary>
		public PartComponentType(DataRow sourceRow, params Tuple<string, string>[] aliases)
		{
			string Column = "";
			Dictionary<string, string> dict = this.ResolveColumns(sourceRow, aliases);
			if(dict!=null)
			{
				dict.TryGetValue("ComponentTypeId", out Column);
				// The DataColumnCollection indexer returns null for an unknown name, so a missing
				// column is skipped instead of throwing.
				if(sourceRow.Table.Columns[Column]!=null)
				{
					_ComponentTypeId = sourceRow.Field<Int32> (Column);
				}
				_ComponentTypeId_ORIG = _ComponentTypeId;
				dict.TryGetValue("PartId", out Column);
				if(sourceRow.Table.Columns[Column]!=null)
				{
					_PartId = sourceRow.Field<Int32> (Column);
				}
				_PartId_ORIG = _PartId;
	
			}
		}
        
		/// <summary>
		/// Same loading as the DataRow constructor, with the database stored as well so the
		/// parameterless overloads can be used directly.
		/// </summary>
		public PartComponentType(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
		{
			string Column = "";
			Dictionary<string, string> dict = this.ResolveColumns(sourceRow, aliases);
	
			if (dict != null)
			{
				mySQLObject = database;
				dict.TryGetValue("ComponentTypeId", out Column);
				if(sourceRow.Table.Columns[Column]!=null)
				{
					_ComponentTypeId = sourceRow.Field<Int32> (Column);
				}
				_ComponentTypeId_ORIG = _ComponentTypeId;
				dict.TryGetValue("PartId", out Column);
				if(sourceRow.Table.Columns[Column]!=null)
				{
					_PartId = sourceRow.Field<Int32> (Column);
				}
				_PartId_ORIG = _PartId;
	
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
		public int ComponentTypeId
		{
			get {return _ComponentTypeId;}
			// The flags are set even when the new value equals the old one; assigning 5 to a
			// loaded ComponentTypeId of 5 still makes CreateUpdate emit SET ComponentTypeId = 5.
			set {_ComponentTypeId= value; dirty=true; ComponentTypeIdDirty=true;}
		}
		public int PartId
		{
			get {return _PartId;}
			set {_PartId= value; dirty=true; PartIdDirty=true;}
		}
		#endregion
    
		#region Functions (Reset)
		/// <summary>
		/// Discards unsaved changes: current values go back to the _ORIG values and every flag,
		/// including markForDelete, is cleared.
		/// </summary>
		public void ResetRecord()
		{
        
			this._ComponentTypeId = _ComponentTypeId_ORIG;
			this.ComponentTypeIdDirty = false;
			this._PartId = _PartId_ORIG;
			this.PartIdDirty = false;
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
            Dictionary<string, string> ret = new Dictionary<string, string>();
            // Only tables wider than the column list are scanned; a table with two or fewer
            // columns goes straight to the fallback below.
            if (sourceRow.Table.Columns.Count > this.ColumnNames.Length)
            {
                // handle table with all fields
                int i = 0, qty_source = sourceRow.Table.Columns.Count;
                int j = 0, qty_target = this.ColumnNames.Length;
                // Looks for the names as a consecutive run of source columns, each starting with
                // the aliased name; for columns Id, ComponentTypeId1, PartId1, Id fails at j=0 and
                // is skipped, then the next two match, giving ComponentTypeId to ComponentTypeId1
                // and PartId to PartId1.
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
                    ret.Clear();
                }
            }
            // Fallback maps each base name to its alias or to itself; the DataRow constructors
            // then skip any name the table lacks.
            if (ret.Count == 0)
            {
                // check for straight match, nothing cleared the ret list, default each column
                // to the base name
                foreach(string cName in this.ColumnNames)
                {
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
            // With null aliases the name is returned unchanged; if several entries share the same
            // first item, Array.Find returns the first one.
            if (aliases != null)
            {
                Tuple<string, string>? entry = Array.Find(aliases, x => x.Item1 == columnName);
                columnName = entry != null ? entry.Item2 : columnName;
            }
            return columnName;
        }
		#endregion
    
        #region Functions (static SelectOne)
		/// <summary>
		/// Matches on both key columns; returns null when no row is found, and uses the first row
		/// if several come back.
		/// </summary>
		public static PartComponentType SelectOne(Database database, Int32 ComponentTypeId, Int32 PartId)
		{
            PartComponentType ret = null;
            string Sql = "SELECT * FROM PartComponentType WHERE ";
			Sql += String.Format("ComponentTypeId = {0}", ComponentTypeId);
			Sql += String.Format(" AND PartId = {0}", PartId);
            DataTable result = database.ExecuteSelect(Sql);
            if (result.Rows.Count > 0)
            {
                ret = new PartComponentType(result.Rows[0]);
                ret.mySQLObject = database;
            }
			return ret;
		}
		#endregion
    
        #region Functions (static SelectMax)
		public static void SelectMax()
		{
		}
		#endregion
    
        #region Functions (static SelectMany)
		/// <summary>
		/// where and orderBy are inserted as written after WHERE and ORDER BY, so they are passed
		/// without those keywords; rowCount above zero adds TOP n; an empty result gives an empty
		/// list.
		/// </summary>
		public static List<PartComponentType> SelectMany(Database database,string where="", string orderBy="", Int32 rowCount=0)
		{
            List<PartComponentType> ret = new List<PartComponentType>();
			string Sql = "";
            if (rowCount > 0)
            {
                if (where.Length > 0)
                {
                    Sql = string.Format("SELECT TOP {0} * FROM PartComponentType WHERE {1}", rowCount, where);
                }
                else
                {
                    Sql = string.Format("SELECT TOP {0} * FROM PartComponentType", rowCount);
                }
            }
            else
            {
                if (where.Length > 0)
                {
                    Sql = string.Format("SELECT * FROM PartComponentType WHERE {0}", where);
                }
                else
                {
                    Sql = String.Format("SELECT * FROM PartComponentType");
                }
            }
			if (orderBy.Length > 0)
			{
				Sql += string.Format(" ORDER BY {0}",orderBy);
			}
            DataTable result = database.ExecuteSelect(Sql);
            foreach (DataRow row in result.Rows)
            {
                PartComponentType Temp = new PartComponentType(row);
                Temp.mySQLObject = database;
                ret.Add(Temp);
            }
			return ret;
		}
		#endregion
    
        #region Functions (class Insert)
		/// <summary>
		/// Lists only flagged columns; with none flagged delim stays empty and an empty string is
		/// returned, which Insert treats as nothing to run; with only PartId set to 7 the text is
		/// INSERT INTO PartComponentType(PartId) VALUES (7).
		/// </summary>
		public string CreateInsert()
		{
			string Sql = "INSERT INTO PartComponentType";
			string columns = "(";
			string values = " VALUES (";
			string delim = "";
        
			if (this.ComponentTypeIdDirty)
			{
				columns += string.Format("{0}ComponentTypeId", delim);
				values += string.Format("{0}{1}", delim, this._ComponentTypeId);
				delim = ",";
			}
			if (this.PartIdDirty)
			{
				columns += string.Format("{0}PartId", delim);
				values += string.Format("{0}{1}", delim, this._PartId);
				delim = ",";
			}
			Sql += columns + ")";
			Sql += values + ")";
			return delim.Length > 0 ? Sql : "";
		}
        
		/// <summary>
		/// Returns null without touching the database when there is nothing to insert; on a
		/// reported row count above zero the flags are cleared and the _ORIG values advance to the
		/// current ones.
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
			this.ComponentTypeIdDirty = false;
			this.PartIdDirty = false;
			this._ComponentTypeId_ORIG = this._ComponentTypeId;
			this._PartId_ORIG = this._PartId;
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
		/// dirty is cleared first and set again only if a column flag is set, so it ends false when
		/// no column is flagged; changing ComponentTypeId from 3 to 4 on a loaded row with PartId 9
		/// gives UPDATE PartComponentType SET ComponentTypeId = 4 WHERE ComponentTypeId = 3 AND
		/// PartId = 9.
		/// </summary>
		public string CreateUpdate()
		{
			string Sql = "";
			if (dirty)
			{
                dirty = false;
				string delim = "";
				string columns = "";
				Sql = "UPDATE PartComponentType SET ";
				if (this.ComponentTypeIdDirty)
				{
					dirty = true;
					columns = string.Format("{0}ComponentTypeId = {1}", delim, this._ComponentTypeId);
					delim = ",";
					Sql += columns;
				}
				if (this.PartIdDirty)
				{
					dirty = true;
					columns = string.Format("{0}PartId = {1}", delim, this._PartId);
					delim = ",";
					Sql += columns;
				}
                Sql += " WHERE ";
                // Uses the current value when the _ORIG value is still UNDEFINEDINT, as for an
                // object that was never loaded or written.
                columns = string.Format("ComponentTypeId = {0}", this._ComponentTypeId_ORIG != Constants.UNDEFINEDINT ? this._ComponentTypeId_ORIG : this._ComponentTypeId);
				Sql += columns;
				Sql += " AND ";
                columns = string.Format("PartId = {0}", this._PartId_ORIG != Constants.UNDEFINEDINT ? this._PartId_ORIG : this._PartId);
				Sql += columns;
			}
			if (!dirty) { Sql = ""; }
			return Sql;
		}
        
		/// <summary>
		/// Returns true when there is nothing to write and false only when the statement reports no
		/// affected rows; only success clears the flags and advances the _ORIG values.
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
                    this.dirty = false;
                	this.ComponentTypeIdDirty = false;
                	this.PartIdDirty = false;
                	this._ComponentTypeId_ORIG = this._ComponentTypeId;
                	this._PartId_ORIG = this._PartId;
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
		/// Picks columns by comparing current and _ORIG values instead of the flags; WHERE is added
		/// unless where is blank or already starts with it; with no changed column nothing runs and
		/// true is returned, and flags and _ORIG values are never touched.
		/// </summary>
		public bool Update(Database database, string where)
		{
            bool ret = true;
			string delim = "";
			string columns = "";
            string Sql = "UPDATE PartComponentType SET ";
				if (this._ComponentTypeId != this._ComponentTypeId_ORIG)
				{
					columns = string.Format("{0}ComponentTypeId = {1}", delim, this._ComponentTypeId);
					delim = ",";
					Sql += columns;
				}
				if (this._PartId != this._PartId_ORIG)
				{
					columns = string.Format("{0}PartId = {1}", delim, this._PartId);
					delim = ",";
					Sql += columns;
				}
            Sql += (string.IsNullOrWhiteSpace(where) || where.TrimStart().StartsWith("WHERE", StringComparison.OrdinalIgnoreCase)) ? " " : " WHERE ";
         	Sql += where;
            if (delim.Length > 0)
            {
                ret = database.ExecuteUpdate(Sql) > 0;
            }
            return ret;
		}
		#endregion
    
        #region Functions (class InsertOrUpdate)
		/// <summary>
		/// Counts rows with the current key values; a count of zero inserts, otherwise Update runs,
		/// which matches on the _ORIG keys; the update path reports 1 or 0 as an InsertResults.
		/// </summary>
		public InsertResults InsertOrUpdate(Database database)
		{
			InsertResults ret = null;
            bool wasInsert = true;
            string selectCountSql = string.Format("SELECT COUNT(*) FROM PartComponentType ");
            selectCountSql += " WHERE ";
            selectCountSql += string.Format(string.Format("ComponentTypeId = {0} ", ComponentTypeId));
			selectCountSql += " AND ";
            selectCountSql += string.Format(string.Format("PartId = {0} ", PartId));
            DataTable result = database.ExecuteSelect(selectCountSql);
            if (result.Rows.Count > 0)
            {
                wasInsert = (Convert.ToInt32(result.Rows[0][0]) == 0);
            }
            if(wasInsert)
            {
                ret = Insert(database);
                ret?.IdentityValid();

                if (ret != null && ret.RowCount > 0)
                {
                    this.dirty = false;
                }
            }
            else if (Update(database))
            {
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
		/// Matches the stored row by the _ORIG keys, falling back to current values when they are
		/// undefined; fields and flags are left unchanged after deleting.
		/// </summary>
		public string CreateDelete()
        {
            string Sql = "DELETE FROM PartComponentType ";
			string columns = "";
			Sql += " WHERE ";
			columns = string.Format("ComponentTypeId = {0}", this._ComponentTypeId_ORIG != Constants.UNDEFINEDINT ? this._ComponentTypeId_ORIG : this._ComponentTypeId);
			Sql += columns;
			Sql += " AND ";
			columns = string.Format("PartId = {0}", this._PartId_ORIG != Constants.UNDEFINEDINT ? this._PartId_ORIG : this._PartId);
			Sql += columns;
			return Sql;
		}
    
        /// <summary>
        /// The generated text is never empty, so the delete always runs and true means at least one
        /// row was removed.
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
        /// where is required and placed after WHERE exactly as given; true only when at least one
        /// row was deleted.
        /// </summary>
        public static bool Delete(Database database, string where)
        {
            bool ret = true;
            string Sql = string.Format("DELETE FROM PartComponentType WHERE {0}", where);
            if (Sql.Length > 0)
            {
                ret = database.ExecuteDelete(Sql) > 0;
            }
            return ret;
        }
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
