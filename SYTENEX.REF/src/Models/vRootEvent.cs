/*
 * Maps rows of the vRootEvent view to objects that track edits field by field and write them back
 * as SQL text built by string concatenation. Each of the nine columns has a current value, an
 * _ORIG snapshot taken when the row is loaded or last saved, and a flag raised by its property
 * setter. SelectOne and SelectMany run SELECT on the shared Database object and build instances
 * from DataRows, with ResolveColumns deciding which source column feeds each property. Insert and
 * UpdateNoWhereClause emit only flagged columns and, on success, clear the flags and re-take the
 * snapshots. Update with a caller-supplied clause compares each value with its snapshot instead,
 * and the overloads without a Database argument need the instance to carry one from a constructor
 * or a select.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Globalization;
using CommonLibrary;
using CommonLibrary.Database;

namespace SYTENEX.REF.Models {

	public class vRootEvent {
		/// <summary>
		/// Set by every property setter and recomputed by CreateUpdate. ResetRecord, a successful
		/// Insert and a successful UpdateNoWhereClause clear it.
		/// </summary>
		private bool dirty;
		/// <summary>
		/// Only stored and read back through MarkForDelete and cleared by ResetRecord; no method in
		/// this class acts on it.
		/// </summary>
		private bool markForDelete;
		/// <summary>
		/// The database used by the parameterless Insert, UpdateNoWhereClause,
		/// InsertOrUpdateNoWhereClause and Delete overloads. It stays null unless a constructor,
		/// the copy constructor or a select method sets it, and those overloads throw while it is
		/// null.
		/// </summary>
		private Database mySQLObject;

	  	/// <summary>
	  	/// The expected column order for ResolveColumns: in a wider result set these nine names are
	  	/// searched for as one contiguous run in exactly this order.
	  	/// </summary>
	  	private string[] ColumnNames = new string[] {
			"RootId"
		   ,"RootEventId"
		   ,"RootEventTypeId"
		   ,"RootEventTypeName"
		   ,"LocationId"
		   ,"LocationName"
		   ,"Timestamp"
		   ,"Description"
		   ,"Comments"};

	  	/// <summary>
	  	/// Each column follows the same pattern: the value, its _ORIG snapshot (the baseline for
	  	/// Update and ResetRecord), and a flag raised by the setter that decides whether
	  	/// CreateInsert and CreateUpdate include the column. Ints and Timestamp start at the
	  	/// Constants undefined values and keep them when the source row lacks the column.
	  	/// </summary>
	  	private int _RootId = Constants.UNDEFINEDINT;
		private int _RootId_ORIG = Constants.UNDEFINEDINT; 
		private bool RootIdDirty;
	
		private int _RootEventId = Constants.UNDEFINEDINT;
		private int _RootEventId_ORIG = Constants.UNDEFINEDINT; 
		private bool RootEventIdDirty;
	
		private int _RootEventTypeId = Constants.UNDEFINEDINT;
		private int _RootEventTypeId_ORIG = Constants.UNDEFINEDINT; 
		private bool RootEventTypeIdDirty;
	
		private string _RootEventTypeName;
		private string _RootEventTypeName_ORIG;
		private bool RootEventTypeNameDirty;
	
		/// <summary>
		/// LocationId is nullable, so CreateInsert and both update builders write SQL NULL when it
		/// has no value.
		/// </summary>
		private int? _LocationId;
		private int? _LocationId_ORIG;
		private bool LocationIdDirty;
	
		private string _LocationName;
		private string _LocationName_ORIG;
		private bool LocationNameDirty;
	
		/// <summary>
		/// Constants.UNDEFINEDTIME serves as the empty value here. CreateUpdate turns it into NULL,
		/// while CreateInsert and Update(database, where) write it as a quoted literal.
		/// </summary>
		private DateTime _Timestamp = Constants.UNDEFINEDTIME;
		private DateTime _Timestamp_ORIG = Constants.UNDEFINEDTIME; 
		private bool TimestampDirty;
	
		private string _Description;
		private string _Description_ORIG;
		private bool DescriptionDirty;
	
		private string _Comments;
		private string _Comments_ORIG;
		private bool CommentsDirty;
	

		/// <summary>
		/// The 50 limits match the argument each text setter passes to Left. Description and
		/// Comments pass -1 in the same way.
		/// </summary>
		public static readonly int RootEventTypeNameMaxLength = 50;
		public static readonly int LocationNameMaxLength = 50;
		public static readonly int DescriptionMaxLength = -1;
		public static readonly int CommentsMaxLength = -1;	


	#region Ctors
		/// <summary>
		/// Leaves every field at its default and mySQLObject null, so the parameterless write
		/// overloads throw on such an instance; use the overloads that take a Database instead.
		/// </summary>
		public vRootEvent() {}

		/// <summary>
		/// Only stores the database for the parameterless overloads. Every field stays at its
		/// default and no dirty flag is set.
		/// </summary>
		public vRootEvent(Database database)
		{
			this.mySQLObject = database;
		}

		/// <summary>
		/// Copies the source's current values and makes them this copy's baseline. Any unsaved
		/// edits on the source therefore count as unchanged here: the flags start false, and
		/// Update(database, where) sees no difference until a setter runs. The database reference
		/// is shared, not copied.
		/// </summary>
		public vRootEvent(vRootEvent source) {
			
			this._RootId = source.RootId;
			this._RootId_ORIG = this._RootId;
			this._RootEventId = source.RootEventId;
			this._RootEventId_ORIG = this._RootEventId;
			this._RootEventTypeId = source.RootEventTypeId;
			this._RootEventTypeId_ORIG = this._RootEventTypeId;
			this._RootEventTypeName = source.RootEventTypeName;
			this._RootEventTypeName_ORIG = this._RootEventTypeName;
			this._LocationId = source.LocationId;
			this._LocationId_ORIG = this._LocationId;
			this._LocationName = source.LocationName;
			this._LocationName_ORIG = this._LocationName;
			this._Timestamp = source.Timestamp;
			this._Timestamp_ORIG = this._Timestamp;
			this._Description = source.Description;
			this._Description_ORIG = this._Description;
			this._Comments = source.Comments;
			this._Comments_ORIG = this._Comments;
			this.mySQLObject = source.mySQLObject;
		}

		/// <summary>
		/// Loads a row without attaching a database; SelectOne and SelectMany assign mySQLObject
		/// afterwards. An alias maps a property name to the column name the row uses, e.g.
		/// Tuple("RootId", "ParentId") reads RootId from column ParentId.
		/// </summary>
		public vRootEvent(DataRow sourceRow, params Tuple<string, string>[] aliases) {
			string columnName = "";
			// ResolveColumns always returns a map holding all nine names, so each TryGetValue
			// below finds an entry.
			Dictionary<string,string> resolvedColumns = ResolveColumns(sourceRow, aliases);

			if (resolvedColumns != null) {

				resolvedColumns.TryGetValue("RootId", out columnName);
				// DataColumnCollection returns null for an unknown name. A missing column
				// therefore leaves the field at its default instead of throwing.
				if (sourceRow.Table.Columns[columnName] != null) {
					// Field<int> throws on a DBNull cell, so this column must not hold NULL.
					// LocationId is read with Field<int?> and so does accept NULL.
					this._RootId = sourceRow.Field<int>(columnName);
				}
				// The snapshot is taken whether or not the column was present, which makes the
				// loaded state the baseline for Update and ResetRecord.
				this._RootId_ORIG = this._RootId;

				resolvedColumns.TryGetValue("RootEventId", out columnName);
				if (sourceRow.Table.Columns[columnName] != null) {
					this._RootEventId = sourceRow.Field<int>(columnName);
				}
				this._RootEventId_ORIG = this._RootEventId;

				resolvedColumns.TryGetValue("RootEventTypeId", out columnName);
				if (sourceRow.Table.Columns[columnName] != null) {
					this._RootEventTypeId = sourceRow.Field<int>(columnName);
				}
				this._RootEventTypeId_ORIG = this._RootEventTypeId;

				resolvedColumns.TryGetValue("RootEventTypeName", out columnName);
				if (sourceRow.Table.Columns[columnName] != null) {
					this._RootEventTypeName = sourceRow.Field<string>(columnName);
				}
				this._RootEventTypeName_ORIG = this._RootEventTypeName;

				resolvedColumns.TryGetValue("LocationId", out columnName);
				if (sourceRow.Table.Columns[columnName] != null) {
					this._LocationId = sourceRow.Field<int?>(columnName);
				}
				this._LocationId_ORIG = this._LocationId;

				resolvedColumns.TryGetValue("LocationName", out columnName);
				if (sourceRow.Table.Columns[columnName] != null) {
					this._LocationName = sourceRow.Field<string>(columnName);
				}
				this._LocationName_ORIG = this._LocationName;

				resolvedColumns.TryGetValue("Timestamp", out columnName);
				if (sourceRow.Table.Columns[columnName] != null) {
					// Field<DateTime> also throws on DBNull, so a row with a NULL Timestamp cannot
					// be loaded.
					this._Timestamp = sourceRow.Field<DateTime>(columnName);
				}
				this._Timestamp_ORIG = this._Timestamp;

				resolvedColumns.TryGetValue("Description", out columnName);
				if (sourceRow.Table.Columns[columnName] != null) {
					this._Description = sourceRow.Field<string>(columnName);
				}
				this._Description_ORIG = this._Description;

				resolvedColumns.TryGetValue("Comments", out columnName);
				if (sourceRow.Table.Columns[columnName] != null) {
					this._Comments = sourceRow.Field<string>(columnName);
				}
				this._Comments_ORIG = this._Comments;
			}
		}
		
		/// <summary>
		/// Loads the row exactly as the constructor above does and also stores the database, so the
		/// parameterless overloads work on the result.
		/// </summary>
		public vRootEvent(Database database, DataRow sourceRow, params Tuple<string,string>[] aliases) {
            string columnName = "";
            Dictionary<string,string> resolvedColumns = ResolveColumns(sourceRow, aliases);

			if (resolvedColumns != null) {
                this.mySQLObject = database;

				resolvedColumns.TryGetValue("RootId", out columnName);
				if (sourceRow.Table.Columns[columnName] != null) {
					this._RootId = sourceRow.Field<int>(columnName);
				}
				this._RootId_ORIG = this._RootId;

				resolvedColumns.TryGetValue("RootEventId", out columnName);
				if (sourceRow.Table.Columns[columnName] != null) {
					this._RootEventId = sourceRow.Field<int>(columnName);
				}
				this._RootEventId_ORIG = this._RootEventId;

				resolvedColumns.TryGetValue("RootEventTypeId", out columnName);
				if (sourceRow.Table.Columns[columnName] != null) {
					this._RootEventTypeId = sourceRow.Field<int>(columnName);
				}
				this._RootEventTypeId_ORIG = this._RootEventTypeId;

				resolvedColumns.TryGetValue("RootEventTypeName", out columnName);
				if (sourceRow.Table.Columns[columnName] != null) {
					this._RootEventTypeName = sourceRow.Field<string>(columnName);
				}
				this._RootEventTypeName_ORIG = this._RootEventTypeName;

				resolvedColumns.TryGetValue("LocationId", out columnName);
				if (sourceRow.Table.Columns[columnName] != null) {
					this._LocationId = sourceRow.Field<int?>(columnName);
				}
				this._LocationId_ORIG = this._LocationId;

				resolvedColumns.TryGetValue("LocationName", out columnName);
				if (sourceRow.Table.Columns[columnName] != null) {
					this._LocationName = sourceRow.Field<string>(columnName);
				}
				this._LocationName_ORIG = this._LocationName;

				resolvedColumns.TryGetValue("Timestamp", out columnName);
				if (sourceRow.Table.Columns[columnName] != null) {
					this._Timestamp = sourceRow.Field<DateTime>(columnName);
				}
				this._Timestamp_ORIG = this._Timestamp;

				resolvedColumns.TryGetValue("Description", out columnName);
				if (sourceRow.Table.Columns[columnName] != null) {
					this._Description = sourceRow.Field<string>(columnName);
				}
				this._Description_ORIG = this._Description;

				resolvedColumns.TryGetValue("Comments", out columnName);
				if (sourceRow.Table.Columns[columnName] != null) {
					this._Comments = sourceRow.Field<string>(columnName);
				}
				this._Comments_ORIG = this._Comments;
			}
		}

	#endregion
 
		/// <summary>
		/// Builds the map from property name to source column name. Only when the row has more than
		/// nine columns does it look for a contiguous run whose names start with the expected names
		/// (after aliasing) in order. Otherwise, or when no complete run is found, each name maps
		/// to its alias or to itself.
		/// </summary>
		public Dictionary<string,string> ResolveColumns(DataRow sourceRow, Tuple<string,string>[] aliases) {
			string resolvedName = "";
			
			Dictionary<string,string> resolvedColumns = new Dictionary<string,string>();

			// With nine or fewer columns the scan is skipped and the fallback mapping below is
			// used directly.
			if (sourceRow.Table.Columns.Count > ColumnNames.Length) {
				int colPos = 0;
				int colCount = sourceRow.Table.Columns.Count;
				int resPos = 0;
				int resCount = ColumnNames.Length;

				while (colPos < colCount && resPos < resCount) {
					resolvedName = GetAlias(aliases, ColumnNames[resPos]);

					// StartsWith lets a suffixed name such as RootId1 match RootId. Trace with ten
					// columns X, RootId, RootEventId and so on: X fails at expected index 0, so
					// colPos moves to 1; then nine matches in a row end the loop with resPos at 9.
					if (sourceRow.Table.Columns[colPos].ColumnName.StartsWith(resolvedName)) {
						resolvedColumns.Add(ColumnNames[resPos], sourceRow.Table.Columns[colPos].ColumnName);
						colPos++; resPos++;
					}
					else {
						// After a partial match, the failing column is retried against the first
						// expected name rather than skipped, because it may start a new run. Only
						// a failure at index 0 advances colPos, which still guarantees that the
						// loop progresses and ends.
						if (resPos == 0) colPos++;
						resPos = 0;
						resolvedColumns.Clear();
					}
				}

				// A run cut off by the end of the columns is discarded, so a partial mapping is
				// never returned.
				if (resPos != ColumnNames.Length) {
					resolvedColumns.Clear();
				}
			}

			// In this fallback the map holds every name, which is what lets the constructors call
			// TryGetValue without checking its result.
			if (resolvedColumns.Count == 0) {
				foreach(string columnName in ColumnNames) {
					resolvedColumns.Add(columnName, GetAlias(aliases, columnName));
				}
			}

			return resolvedColumns;
		}

		/// <summary>
		/// Returns the Item2 of the first alias whose Item1 equals columnName exactly (the
		/// comparison is case-sensitive). It returns columnName unchanged when aliases is null or
		/// nothing matches. Every element of aliases must be non-null, because the lambda reads
		/// Item1.
		/// </summary>
		public static string GetAlias(Tuple<string,string>[] aliases, string columnName) {
			if (aliases != null) {
				var tuple = Array.Find(aliases, x => x.Item1 == columnName);
				columnName = tuple != null ? tuple.Item2 : columnName;	
			}
			return columnName;
		}
	
	#region Properties

		/// <summary>
		/// Read-only from outside; only the setters, CreateUpdate, ResetRecord and the save methods
		/// change it.
		/// </summary>
		public bool Dirty {
			get { return dirty; }
		}

		public bool MarkForDelete {
			get { return markForDelete; }
			set { this.markForDelete = value; }
		}
		
		/// <summary>
		/// Each setter marks the field and the record dirty even when the new value equals the old
		/// one. The column is then written by the next CreateInsert or CreateUpdate regardless.
		/// </summary>
		public int RootId
		{
			get {
				return _RootId;
			}
			set {
				
				this._RootId = value;
				this.dirty = true;
				this.RootIdDirty = true;
			}
		}
	
		public int RootEventId
		{
			get {
				return _RootEventId;
			}
			set {
				
				this._RootEventId = value;
				this.dirty = true;
				this.RootEventIdDirty = true;
			}
		}
	
		public int RootEventTypeId
		{
			get {
				return _RootEventTypeId;
			}
			set {
				
				this._RootEventTypeId = value;
				this.dirty = true;
				this.RootEventTypeIdDirty = true;
			}
		}
	
		public string RootEventTypeName
		{
			get {
				return _RootEventTypeName;
			}
			set {
				
				// Passes the value through the Left extension with 50, the same figure as
				// RootEventTypeNameMaxLength, before storing it.
				this._RootEventTypeName = value.Left(50);
				this.dirty = true;
				this.RootEventTypeNameDirty = true;
			}
		}
	
		public int? LocationId
		{
			get {
				return _LocationId;
			}
			set {
				
				this._LocationId = value;
				this.dirty = true;
				this.LocationIdDirty = true;
			}
		}
	
		public string LocationName
		{
			get {
				return _LocationName;
			}
			set {
				
				// Left with 50, matching LocationNameMaxLength.
				this._LocationName = value.Left(50);
				this.dirty = true;
				this.LocationNameDirty = true;
			}
		}
	
		public DateTime Timestamp
		{
			get {
				return _Timestamp;
			}
			set {
				
				this._Timestamp = value;
				this.dirty = true;
				this.TimestampDirty = true;
			}
		}
	
		public string Description
		{
			get {
				return _Description;
			}
			set {
				
				// Passes -1, the same value as DescriptionMaxLength.
				this._Description = value.Left(-1);
				this.dirty = true;
				this.DescriptionDirty = true;
			}
		}
	
		public string Comments
		{
			get {
				return _Comments;
			}
			set {
				
				this._Comments = value.Left(-1);
				this.dirty = true;
				this.CommentsDirty = true;
			}
		}
	#endregion

	#region ResetRecord Function
				
		/// <summary>
		/// Restores every field from its snapshot and clears every flag, including MarkForDelete.
		/// The values loaded or last saved come back; constructor defaults return only if nothing
		/// was ever loaded.
		/// </summary>
		public void ResetRecord() {
			this._RootId = this._RootId_ORIG;
			this.RootIdDirty = false;
			this._RootEventId = this._RootEventId_ORIG;
			this.RootEventIdDirty = false;
			this._RootEventTypeId = this._RootEventTypeId_ORIG;
			this.RootEventTypeIdDirty = false;
			this._RootEventTypeName = this._RootEventTypeName_ORIG;
			this.RootEventTypeNameDirty = false;
			this._LocationId = this._LocationId_ORIG;
			this.LocationIdDirty = false;
			this._LocationName = this._LocationName_ORIG;
			this.LocationNameDirty = false;
			this._Timestamp = this._Timestamp_ORIG;
			this.TimestampDirty = false;
			this._Description = this._Description_ORIG;
			this.DescriptionDirty = false;
			this._Comments = this._Comments_ORIG;
			this.CommentsDirty = false;

			this.dirty = false;
			this.markForDelete = false;
		}
		
	#endregion
		
	#region Select Methods

		/// <summary>
		/// Runs SELECT * with no WHERE or ORDER BY and wraps the first row, so the database decides
		/// which row is returned. Returns null when the view is empty.
		/// </summary>
		public static vRootEvent SelectOne(Database database)
		{
			vRootEvent returnObj = null;
			string sql = "SELECT * FROM vRootEvent";
			DataTable results = database.ExecuteSelect(sql);

			if (results.Rows.Count > 0) {
				returnObj = new vRootEvent(results.Rows[0]);
				returnObj.mySQLObject = database;
			}
			return returnObj;
		}
		
		public static void SelectMax()
		{
		}
		
		/// <summary>
		/// where and orderBy are pasted into the SQL after WHERE and ORDER BY, so pass only the
		/// condition and the sort list, and never null because Length is read. Example: (db,
		/// "LocationId = 3", "Timestamp DESC", 10) gives SELECT TOP 10 * FROM vRootEvent WHERE
		/// LocationId = 3 ORDER BY Timestamp DESC. A rowCount of 0 or less means no TOP.
		/// </summary>
		public static List<vRootEvent> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
		{
            List<vRootEvent> returnList = new List<vRootEvent>();			
			string sql = "";
			
			if (rowCount > 0) {
				if (where.Length > 0) {
				sql = string.Format("SELECT TOP {0} * FROM vRootEvent WHERE {1}", rowCount, where);
				} else {
					sql = string.Format("SELECT TOP {0} * FROM vRootEvent", rowCount);
				}
			}
			else if (where.Length > 0){
				sql = string.Format("SELECT * FROM vRootEvent WHERE {0}", where);
			} else {
				sql = $"SELECT * FROM vRootEvent";
			}
			
			if (orderBy.Length > 0) {
				sql += string.Format(" ORDER BY {0}", orderBy);				
			}
			
			DataTable results = database.ExecuteSelect(sql);

			// Every row is given the database, so the parameterless write overloads work on the
			// returned records.
			foreach(DataRow row in results.Rows) {
				vRootEvent rec = new vRootEvent(row);
				rec.mySQLObject = database;
				returnList.Add(rec);
			}
			return returnList;			
		}
	#endregion

	#region Insert

        /// <summary>
        /// Builds the INSERT from flagged columns only. csvSpr is empty until the first column is
        /// added and a comma from then on. Text values have their single quotes doubled, so it's is
        /// written as 'it''s', and a null string becomes the bare keyword null.
        /// </summary>
        public string CreateInsert() {
            string sql = "INSERT INTO vRootEvent";

			string columnList = "(";
			string valueList = " VALUES (";
			string csvSpr = "";

			if (RootIdDirty) {
				columnList += string.Format("{0}RootId", csvSpr);
				// Ints are written unquoted, exactly as set.
				valueList += string.Format("{0}{1}", csvSpr, _RootId);
				csvSpr = ",";
			}

			if (RootEventIdDirty) {
				columnList += string.Format("{0}RootEventId", csvSpr);
				valueList += string.Format("{0}{1}", csvSpr, _RootEventId);
				csvSpr = ",";
			}

			if (RootEventTypeIdDirty) {
				columnList += string.Format("{0}RootEventTypeId", csvSpr);
				valueList += string.Format("{0}{1}", csvSpr, _RootEventTypeId);
				csvSpr = ",";
			}

			if (RootEventTypeNameDirty) {
				columnList += string.Format("{0}RootEventTypeName", csvSpr);
				string sqlValue = this.RootEventTypeName;
				sqlValue = sqlValue?.Replace("'", "''");
				valueList += sqlValue == null ? string.Format("{0}null", csvSpr) : string.Format("{0}'{1}'", csvSpr, sqlValue);
				csvSpr = ",";
			}

			if (LocationIdDirty) {
				columnList += string.Format("{0}LocationId", csvSpr);
				valueList += string.Format("{0}{1}", csvSpr, _LocationId?.ToString() ?? "null");
				csvSpr = ",";
			}

			if (LocationNameDirty) {
				columnList += string.Format("{0}LocationName", csvSpr);
				string sqlValue = this.LocationName;
				sqlValue = sqlValue?.Replace("'", "''");
				valueList += sqlValue == null ? string.Format("{0}null", csvSpr) : string.Format("{0}'{1}'", csvSpr, sqlValue);
				csvSpr = ",";
			}

			if (TimestampDirty) {
				columnList += string.Format("{0}Timestamp", csvSpr);
				// Written as an invariant-culture literal with a T separator and milliseconds, so
				// the thread culture does not change the text.
				valueList += string.Format("{0}'{1}'", csvSpr, _Timestamp.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture));
				csvSpr = ",";
			}

			if (DescriptionDirty) {
				columnList += string.Format("{0}Description", csvSpr);
				string sqlValue = this.Description;
				sqlValue = sqlValue?.Replace("'", "''");
				valueList += sqlValue == null ? string.Format("{0}null", csvSpr) : string.Format("{0}'{1}'", csvSpr, sqlValue);
				csvSpr = ",";
			}

			if (CommentsDirty) {
				columnList += string.Format("{0}Comments", csvSpr);
				string sqlValue = this.Comments;
				sqlValue = sqlValue?.Replace("'", "''");
				valueList += sqlValue == null ? string.Format("{0}null", csvSpr) : string.Format("{0}'{1}'", csvSpr, sqlValue);
				csvSpr = ",";
			}

            sql += String.Format("{0})", columnList);
            sql += String.Format("{0})", valueList);
			
			// Even with no flagged column, sql holds an INSERT with empty parentheses. The
			// separator therefore decides the return value, and an empty string means nothing to
			// insert.
			return csvSpr.Length > 0 ? sql : "";
        }	
		
		/// <summary>
		/// Returns null when nothing is flagged. Only when ExecuteInsert reports at least one row
		/// does it clear all flags and move the snapshots to the saved values; otherwise the edits
		/// stay pending for another attempt.
		/// </summary>
		public InsertResults Insert(Database database) {
			InsertResults results = null;
			string sql = CreateInsert();
			
			if (sql.Length > 0) {
                results = database.ExecuteInsert(sql);
				
				if (results != null && results.RowCount > 0) {
					this.dirty = false;

					this.RootIdDirty = false;
					this.RootEventIdDirty = false;
					this.RootEventTypeIdDirty = false;
					this.RootEventTypeNameDirty = false;
					this.LocationIdDirty = false;
					this.LocationNameDirty = false;
					this.TimestampDirty = false;
					this.DescriptionDirty = false;
					this.CommentsDirty = false;
					this._RootId_ORIG = this._RootId;
					this._RootEventId_ORIG = this._RootEventId;
					this._RootEventTypeId_ORIG = this._RootEventTypeId;
					this._RootEventTypeName_ORIG = this._RootEventTypeName;
					this._LocationId_ORIG = this._LocationId;
					this._LocationName_ORIG = this._LocationName;
					this._Timestamp_ORIG = this._Timestamp;
					this._Description_ORIG = this._Description;
					this._Comments_ORIG = this._Comments;
				}
			}
			return results;
		}
		
		/// <summary>
		/// Throws when no database came from a constructor or a select method.
		/// </summary>
		public InsertResults Insert() {
			InsertResults results = null;
			
			if (mySQLObject != null) {
				results = Insert(mySQLObject);
			} else {
				throw new Exception("SQLObject is null");
			}
			return results;
		}
		
	#endregion

	#region Update
		
		/// <summary>
		/// Builds UPDATE vRootEvent SET for flagged columns with no WHERE clause, so executing it
		/// changes every row the view exposes. dirty is cleared first and set again by each flagged
		/// column. It therefore ends true exactly when some column is written; otherwise the result
		/// is an empty string.
		/// </summary>
		public string CreateUpdate() {
			string sql = "";

			if (this.dirty) {
				this.dirty = false;

				string csvSpr = "";
				string valueList = "";

                sql = "UPDATE vRootEvent SET ";
				
				if (this.RootIdDirty) {
					this.dirty = true;
					valueList = string.Format("{0}RootId = {1}", csvSpr, _RootId);
					csvSpr = ",";
					sql += valueList;
				}
				
				if (this.RootEventIdDirty) {
					this.dirty = true;
					valueList = string.Format("{0}RootEventId = {1}", csvSpr, _RootEventId);
					csvSpr = ",";
					sql += valueList;
				}
				
				if (this.RootEventTypeIdDirty) {
					this.dirty = true;
					valueList = string.Format("{0}RootEventTypeId = {1}", csvSpr, _RootEventTypeId);
					csvSpr = ",";
					sql += valueList;
				}
				
				if (this.RootEventTypeNameDirty) {
					this.dirty = true;
					// A null string becomes NULL; otherwise quotes are doubled as in CreateInsert.
					if (this.RootEventTypeName == null) {
						valueList = string.Format("{0}RootEventTypeName = NULL", csvSpr, _RootEventTypeName);
					} else {
						string sqlValue = this.RootEventTypeName;
						sqlValue = sqlValue.Replace("'", "''");
						valueList = string.Format("{0}RootEventTypeName = '{1}'", csvSpr, sqlValue);
					}
					csvSpr = ",";
					sql += valueList;
				}
				
				if (this.LocationIdDirty) {
					this.dirty = true;
					if (this.LocationId == null) {
						valueList = string.Format("{0}LocationId = NULL", csvSpr, _LocationId);
					} else {
						valueList = string.Format("{0}LocationId = {1}", csvSpr, _LocationId);
					}
					csvSpr = ",";
					sql += valueList;
				}
				
				if (this.LocationNameDirty) {
					this.dirty = true;
					if (this.LocationName == null) {
						valueList = string.Format("{0}LocationName = NULL", csvSpr, _LocationName);
					} else {
						string sqlValue = this.LocationName;
						sqlValue = sqlValue.Replace("'", "''");
						valueList = string.Format("{0}LocationName = '{1}'", csvSpr, sqlValue);
					}
					csvSpr = ",";
					sql += valueList;
				}

				if (this.TimestampDirty) {
					this.dirty = true;
					// Unlike CreateInsert, this writes the undefined time constant as NULL.
					if (this.Timestamp == Constants.UNDEFINEDTIME) {
						valueList = string.Format("{0}Timestamp = NULL", csvSpr, _Timestamp);
					} else {
						valueList = string.Format("{0}Timestamp = '{1}'", csvSpr, _Timestamp.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture));
					}
					csvSpr = ",";
					sql += valueList;
				}
				
				if (this.DescriptionDirty) {
					this.dirty = true;
					if (this.Description == null) {
						valueList = string.Format("{0}Description = NULL", csvSpr, _Description);
					} else {
						string sqlValue = this.Description;
						sqlValue = sqlValue.Replace("'", "''");
						valueList = string.Format("{0}Description = '{1}'", csvSpr, sqlValue);
					}
					csvSpr = ",";
					sql += valueList;
				}
				
				if (this.CommentsDirty) {
					this.dirty = true;
					if (this.Comments == null) {
						valueList = string.Format("{0}Comments = NULL", csvSpr, _Comments);
					} else {
						string sqlValue = this.Comments;
						sqlValue = sqlValue.Replace("'", "''");
						valueList = string.Format("{0}Comments = '{1}'", csvSpr, sqlValue);
					}
					csvSpr = ",";
					sql += valueList;
				}
			}
			
			if (this.dirty == false) {
				sql = "";
			}
			
			return sql;
		}
		
		/// <summary>
		/// Returns true without touching the database when nothing is flagged. On a positive row
		/// count it clears the flags and re-takes the snapshots. When zero rows are affected it
		/// returns false and keeps the edits pending.
		/// </summary>
		public bool UpdateNoWhereClause(Database database) {
			bool OK = true;
			int retVal = 0;
			
			string sql = CreateUpdate();
			
			if (sql.Length > 0) {

				retVal = database.ExecuteUpdate(sql);
				OK = (retVal > 0);
				if (OK) {
					this.dirty = false;
					this.RootIdDirty = false;
					this.RootEventIdDirty = false;
					this.RootEventTypeIdDirty = false;
					this.RootEventTypeNameDirty = false;
					this.LocationIdDirty = false;
					this.LocationNameDirty = false;
					this.TimestampDirty = false;
					this.DescriptionDirty = false;
					this.CommentsDirty = false;
					this._RootId_ORIG = this._RootId;
					this._RootEventId_ORIG = this._RootEventId;
					this._RootEventTypeId_ORIG = this._RootEventTypeId;
					this._RootEventTypeName_ORIG = this._RootEventTypeName;
					this._LocationId_ORIG = this._LocationId;
					this._LocationName_ORIG = this._LocationName;
					this._Timestamp_ORIG = this._Timestamp;
					this._Description_ORIG = this._Description;
					this._Comments_ORIG = this._Comments;
				}
			}
			return OK;
		}
		
		public bool UpdateNoWhereClause() {
			bool returnVal = false;
			
			if (mySQLObject != null) {
				returnVal = UpdateNoWhereClause(mySQLObject);
			} else {
				throw new Exception("SQLObject is null");
			}
			return returnVal;
		}
		
		/// <summary>
		/// Detects changes by comparing each value with its _ORIG snapshot rather than by the
		/// flags, so a field set back to its loaded value is left out. where is appended after a
		/// single space with no keyword, so it must include WHERE itself, e.g. "WHERE RootEventId =
		/// 7". Flags and snapshots are not updated afterwards.
		/// </summary>
		public bool Update(Database database, string where) {
			bool OK = true;
			int retVal = 0;
			
			string valueList = "";
			string csvSpr = "";

			string sql = "UPDATE vRootEvent SET ";
			
			if (this._RootId != this._RootId_ORIG) {
				valueList = string.Format("{0}RootId = {1}", csvSpr, _RootId);
				csvSpr = ",";
				sql += valueList;
			}

			if (this._RootEventId != this._RootEventId_ORIG) {
				valueList = string.Format("{0}RootEventId = {1}", csvSpr, _RootEventId);
				csvSpr = ",";
				sql += valueList;
			}

			if (this._RootEventTypeId != this._RootEventTypeId_ORIG) {
				valueList = string.Format("{0}RootEventTypeId = {1}", csvSpr, _RootEventTypeId);
				csvSpr = ",";
				sql += valueList;
			}

			if (this._RootEventTypeName != this._RootEventTypeName_ORIG) {
				string sqlValue = this.RootEventTypeName;
				sqlValue = sqlValue?.Replace("'", "''");
				valueList = sqlValue == null ? string.Format("{0}RootEventTypeName = NULL", csvSpr) : string.Format("{0}RootEventTypeName = '{1}'", csvSpr, sqlValue);
				csvSpr = ",";
				sql += valueList;
			}

			// Lifted != on int? treats two nulls as equal and null as unequal to any number.
			if (this._LocationId != this._LocationId_ORIG) {
				valueList = string.Format("{0}LocationId = {1}", csvSpr, _LocationId?.ToString() ?? "NULL");
				csvSpr = ",";
				sql += valueList;
			}

			if (this._LocationName != this._LocationName_ORIG) {
				string sqlValue = this.LocationName;
				sqlValue = sqlValue?.Replace("'", "''");
				valueList = sqlValue == null ? string.Format("{0}LocationName = NULL", csvSpr) : string.Format("{0}LocationName = '{1}'", csvSpr, sqlValue);
				csvSpr = ",";
				sql += valueList;
			}
			
			// Always written quoted here, even when the value is the undefined time constant.
			if (this._Timestamp != this._Timestamp_ORIG) {
				valueList = string.Format("{0}Timestamp = '{1}'", csvSpr, _Timestamp.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture));
				csvSpr = ",";
				sql += valueList;
			}

			if (this._Description != this._Description_ORIG) {
				string sqlValue = this.Description;
				sqlValue = sqlValue?.Replace("'", "''");
				valueList = sqlValue == null ? string.Format("{0}Description = NULL", csvSpr) : string.Format("{0}Description = '{1}'", csvSpr, sqlValue);
				csvSpr = ",";
				sql += valueList;
			}

			if (this._Comments != this._Comments_ORIG) {
				string sqlValue = this.Comments;
				sqlValue = sqlValue?.Replace("'", "''");
				valueList = sqlValue == null ? string.Format("{0}Comments = NULL", csvSpr) : string.Format("{0}Comments = '{1}'", csvSpr, sqlValue);
				csvSpr = ",";
				sql += valueList;
			}
			
			sql += " ";
			sql += where;
					
			// When no column changed, the statement is never executed and the method returns true.
			if (csvSpr.Length > 0) {
				retVal = database.ExecuteUpdate(sql);
				OK = (retVal > 0);
			}
				
			return OK;
		}

	#endregion
	 
	#region Custom 
		
		/// <summary>
		/// Chooses by the row count of the whole view: zero rows means Insert, and any rows means
		/// UpdateNoWhereClause across all of them. The update's outcome is reported as an
		/// InsertResults built with 1 on success or 0 on failure.
		/// </summary>
		public InsertResults InsertOrUpdateNoWhereClause(Database database) {
			InsertResults results = null;			 
			bool insert = true;
			string sql = string.Format("SELECT COUNT(*) FROM vRootEvent ");
			DataTable dt = database.ExecuteSelect(sql);

			if (dt.Rows.Count > 0) {
				// COUNT(*) yields a single row, and only its first cell is converted.
				insert =  Convert.ToInt32(dt.Rows[0][0]) == 0 ? true : false;
			}

			if (insert) {
				results = Insert(database);
				results?.IdentityValid();

				if (results != null && results.RowCount > 0) {
					dirty = false;
				}
			} else {
				if (UpdateNoWhereClause(database)) {
					results = new InsertResults(1,null,false);
					dirty = false;
				} else {
					results = new InsertResults(0,null,false);
				}
			}
			return results;
		}
		
		public InsertResults InsertOrUpdateNoWhereClause() {
			InsertResults results = null;

			if (mySQLObject != null) {
				results = InsertOrUpdateNoWhereClause(mySQLObject);
			} else {
				throw new Exception("SQLObject is null");
			}
			return results;			
		}	
		
	#endregion

	#region Delete
		public string CreateDelete() {
			string sql = "DELETE FROM vRootEvent ";
			string whereClause = "";
			
			if (whereClause.Length == 0) {
				throw new Exception("No unique key exists for this table.  Cannot call CreateDelete");
			}

			return sql;
		}

		public bool DeleteNoWhereClause(Database database) {
			bool OK = true;
			int retVal = 0;

			string sql = CreateDelete();
			
			if (sql.Length > 0) {
				retVal = database.ExecuteDelete(sql);
				OK = (retVal > 0);
			}
			return OK;
		}
		
		public bool DeleteNoWhereClause() {
			bool returnVal = false;
			
			if (mySQLObject != null) {
				returnVal = DeleteNoWhereClause(mySQLObject);
			} else {
				throw new Exception("SQLObject is null");
			}
			return returnVal;
		}
		
		/// <summary>
		/// Static. where is placed after the WHERE keyword, so unlike Update it takes only the
		/// condition, e.g. "RootEventId = 7". Returns true only when at least one row is deleted.
		/// </summary>
		public static bool Delete(Database database, string where) {
			bool OK = true;
			int retVal = 0;
			string sql = string.Format("DELETE FROM vRootEvent WHERE {0}", where);
			
			if (sql.Length > 0) {
				 retVal = database.ExecuteDelete(sql);
				 OK = (retVal > 0);
			}
			return OK;
		}
		
		/// <summary>
		/// Delegates to the static overload with the stored database, and throws when there is
		/// none.
		/// </summary>
		public bool Delete(string where) {
			bool returnVal = false;
			
			if (mySQLObject != null) {
				returnVal = Delete(mySQLObject, where);
			} else {
				throw new Exception("SQLObject is null");
			}
			return returnVal;
		}
	#endregion

	}
}
