/*
 * Holds one HeatEvent row in memory, tracks edits column by column, and turns those edits into SQL
 * text that is run through a CommonLibrary Database. Each column has a current field, an _ORIG
 * copy taken when the row is loaded or saved, and a dirty flag set by its property setter. The
 * static Select methods build records from DataRows, using ResolveColumns to find each column in
 * the result set. CreateInsert and CreateUpdate build statements from the dirty flags, and
 * CreateDelete builds one from the original key. Insert, Update, InsertOrUpdate and Delete run
 * those statements, and a successful insert or flag-driven update clears the flags and copies
 * current values into the originals. The parameterless overloads use the stored Database and throw
 * when none was given.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Reflection.Emit;
using CommonLibrary;
    using CommonLibrary.Database;    
using CommonLibrary.Models;
namespace SYTENEX.REF.Models
{
	public class HeatEvent     {
		#region

        /// <summary>
        /// Logical column names in table order. ResolveColumns matches them against a result set in
        /// exactly this sequence, and the constructors look up each of these names in the map it
        /// returns, so the order and spelling must follow the table.
        /// </summary>
        private string[] ColumnNames = { "HeatEventId","HeatId","HeatName","HeatEventTypeId","LadleName","LocationName","Timestamp","Description","Comments","Value" };
	    /// <summary>
	    /// Each column has a current value, an _ORIG value and a dirty flag. Setters raise the
	    /// flag, the DataRow and copy constructors fill both copies, and ResetRecord or a
	    /// successful save brings them back in step. Integer and time columns start at the
	    /// Constants undefined markers, which CreateUpdate and CreateDelete test against.
	    /// </summary>
	    private int _HeatEventId = Constants.UNDEFINEDINT, _HeatEventId_ORIG = Constants.UNDEFINEDINT;
        private bool HeatEventIdDirty = false;
	    private int _HeatId = Constants.UNDEFINEDINT, _HeatId_ORIG = Constants.UNDEFINEDINT;
        private bool HeatIdDirty = false;
	    private string _HeatName, _HeatName_ORIG;
	            /// <summary>
	            /// The MaxLength values repeat the argument the matching setter passes to Left.
	            /// Description, Comments and Value use -1.
	            /// </summary>
	            public static readonly int HeatNameMaxLength = 50;
        private bool HeatNameDirty = false;
	    private int _HeatEventTypeId = Constants.UNDEFINEDINT, _HeatEventTypeId_ORIG = Constants.UNDEFINEDINT;
        private bool HeatEventTypeIdDirty = false;
	    private string _LadleName, _LadleName_ORIG;
	            public static readonly int LadleNameMaxLength = 50;
        private bool LadleNameDirty = false;
	    private string _LocationName, _LocationName_ORIG;
	            public static readonly int LocationNameMaxLength = 50;
        private bool LocationNameDirty = false;
	    private DateTime _Timestamp = Constants.UNDEFINEDTIME, _Timestamp_ORIG = Constants.UNDEFINEDTIME;
        private bool TimestampDirty = false;
	    private string _Description, _Description_ORIG;
	            public static readonly int DescriptionMaxLength = -1;
        private bool DescriptionDirty = false;
	    private string _Comments, _Comments_ORIG;
	            public static readonly int CommentsMaxLength = -1;
        private bool CommentsDirty = false;
	    private string _Value, _Value_ORIG;
	            public static readonly int ValueMaxLength = -1;
        private bool ValueDirty = false;

        /// <summary>
        /// Record-wide flag set by every setter. CreateUpdate produces no statement while this is
        /// false, and it recomputes the flag from the per-column flags each time it runs.
        /// </summary>
        private bool dirty = false;
        private bool Dirty { get { return dirty; } }

        private bool markForDelete;
        private bool MarkForDelete { get => markForDelete; set => markForDelete = value; }

        #endregion
        #region Field Properties
		
        
		//TABLE SOURCE=HeatEvent COLUMN=HeatEventId
        // non-nullable
        public int HeatEventId
        {
            get { return _HeatEventId; }
            // Any assignment marks the column, even when the value is unchanged, so CreateInsert
            // and CreateUpdate will write it. For the key this allows a rename: CreateUpdate
            // writes the new id in SET and matches on _HeatEventId_ORIG in WHERE.
            set { _HeatEventId = value; dirty = true; HeatEventIdDirty = true; 
            }
        }
        
		//TABLE SOURCE=HeatEvent COLUMN=HeatId
        // non-nullable
        public int HeatId
        {
            get { return _HeatId; }
            set { _HeatId = value; dirty = true; HeatIdDirty = true; 
            }
        }
        
		//TABLE SOURCE=HeatEvent COLUMN=HeatName
        // nullable
        public string HeatName
        {
            get { return _HeatName; }
            // Text is passed through Left(50), the same limit as HeatNameMaxLength, before it is
            // stored. Like every setter, it marks both this column and the whole record dirty.
            set { _HeatName = value.Left(50); dirty = true; HeatNameDirty = true; 
            }
        }
        
		//TABLE SOURCE=HeatEvent COLUMN=HeatEventTypeId
        // non-nullable
        public int HeatEventTypeId
        {
            get { return _HeatEventTypeId; }
            set { _HeatEventTypeId = value; dirty = true; HeatEventTypeIdDirty = true; 
            }
        }
        
		//TABLE SOURCE=HeatEvent COLUMN=LadleName
        // nullable
        public string LadleName
        {
            get { return _LadleName; }
            set { _LadleName = value.Left(50); dirty = true; LadleNameDirty = true; 
            }
        }
        
		//TABLE SOURCE=HeatEvent COLUMN=LocationName
        // nullable
        public string LocationName
        {
            get { return _LocationName; }
            set { _LocationName = value.Left(50); dirty = true; LocationNameDirty = true; 
            }
        }
        
		//TABLE SOURCE=HeatEvent COLUMN=Timestamp
        // non-nullable
        public DateTime Timestamp
        {
            get { return _Timestamp; }
            // Timestamp starts at Constants.UNDEFINEDTIME. When a dirty Timestamp still holds that
            // value, CreateUpdate writes NULL, while CreateInsert formats whatever value is
            // stored.
            set { _Timestamp = value; dirty = true; TimestampDirty = true; 
            }
        }
        
		//TABLE SOURCE=HeatEvent COLUMN=Description
        // nullable
        public string Description
        {
            get { return _Description; }
            set { _Description = value.Left(-1); dirty = true; DescriptionDirty = true; 
            }
        }
        
		//TABLE SOURCE=HeatEvent COLUMN=Comments
        // nullable
        public string Comments
        {
            get { return _Comments; }
            set { _Comments = value.Left(-1); dirty = true; CommentsDirty = true; 
            }
        }
        
		//TABLE SOURCE=HeatEvent COLUMN=Value
        // nullable
        public string Value
        {
            get { return _Value; }
            set { _Value = value.Left(-1); dirty = true; ValueDirty = true; 
            }
        }
        		#endregion
        #region ResetRecord
        // Resets the original values
        public void ResetRecord()
        {
			// Copying each _ORIG back and clearing its flag discards every edit since the last
			// load or successful save. A CreateInsert or CreateUpdate issued right after this
			// returns an empty string.
			_HeatEventId = _HeatEventId_ORIG; 
			HeatEventIdDirty = false;
			_HeatId = _HeatId_ORIG; 
			HeatIdDirty = false;
			_HeatName = _HeatName_ORIG; 
			HeatNameDirty = false;
			_HeatEventTypeId = _HeatEventTypeId_ORIG; 
			HeatEventTypeIdDirty = false;
			_LadleName = _LadleName_ORIG; 
			LadleNameDirty = false;
			_LocationName = _LocationName_ORIG; 
			LocationNameDirty = false;
			_Timestamp = _Timestamp_ORIG; 
			TimestampDirty = false;
			_Description = _Description_ORIG; 
			DescriptionDirty = false;
			_Comments = _Comments_ORIG; 
			CommentsDirty = false;
			_Value = _Value_ORIG; 
			ValueDirty = false;

			dirty = false;
            markForDelete = false;
		}
		#endregion

		#region Column Resolution
        // Maps each column name to the table column holding it, honouring aliases
        public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
        {
            // When the row's table has more columns than ColumnNames, as a joined query can
            // return, the loop looks for a run of consecutive table columns whose names start with
            // each expected name (after alias lookup) in order. A mismatch restarts the run at the
            // first name and clears the partial map.
            string alias = "";
            Dictionary<string, string> columnMap = new Dictionary<string, string>();
            // If the table has the same number of columns as ColumnNames or fewer, the positional
            // scan is skipped and the fallback below maps plain names or aliases.
            if (sourceRow.Table.Columns.Count > ColumnNames.Length)
            {
                int tableIndex = 0;
                int tableCount = sourceRow.Table.Columns.Count;
                int nameIndex = 0;
                int nameCount = ColumnNames.Length;
                while (tableIndex < tableCount && nameIndex < nameCount)
                {
                    alias = GetAlias(aliases, ColumnNames[nameIndex]);
                    if (sourceRow.Table.Columns[tableIndex].ColumnName.StartsWith(alias))
                    {
                        columnMap.Add(ColumnNames[nameIndex], sourceRow.Table.Columns[tableIndex].ColumnName);
                        tableIndex++;
                        nameIndex++;
                    }
                    else
                    {
                        // The table index advances only when the very first name failed. A failure
                        // later in the run keeps the same column and retests it as a possible
                        // start. Example: for columns [Id, HeatEventId, HeatId, ...], 'Id' fails
                        // against HeatEventId with nameIndex 0, so tableIndex moves to 1 and the
                        // next ten columns match in order.
                        if (nameIndex == 0) tableIndex++;
                        nameIndex = 0;
                        columnMap.Clear();
                    }
                }
                // The loop can stop because the table columns ran out before all ten names
                // matched. A partial map is discarded here so that the fallback fills it.
                if (nameIndex != ColumnNames.Length)
                {
                    columnMap.Clear();
                }
            }
            // The fallback maps each name to its alias, or to itself. A name missing from the
            // table then yields a null column in the constructors, and that field keeps its
            // initial value.
            if (columnMap.Count == 0)
            {
                foreach (string name in ColumnNames)
                {
                    columnMap.Add(name, GetAlias(aliases, name));
                }
            }
            return columnMap;
        }

        /// <summary>
        /// Returns Item2 of the first pair whose Item1 equals the column name exactly (string ==,
        /// case-sensitive). Otherwise it returns the name unchanged, including when aliases is
        /// null. Example: with [("Value","EvValue")], Value maps to EvValue and HeatId stays
        /// HeatId.
        /// </summary>
        public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
        {
            if (aliases != null)
            {
                var match = Array.Find(aliases, x => x.Item1 == columnName);
                columnName = match != null ? match.Item2 : columnName;
            }
            return columnName;
        }
		#endregion

		#region Properties

		#endregion

		#region Constructors
		// Default Constructor
		public HeatEvent()  {}
	    /// <summary>
	    /// Database used by the parameterless Insert, Update, InsertOrUpdate and Delete overloads.
	    /// It is set by the Database constructors, copied by the copy constructor and assigned by
	    /// the Select methods after each record is built.
	    /// </summary>
	    private CommonLibrary.Database.Database mySQLObject;

        public HeatEvent(CommonLibrary.Database.Database database)
        {
            mySQLObject = database;
        }

        // Copy Constructor
		public HeatEvent(HeatEvent source)  
		{ 
			// Both the current and the _ORIG fields take the source's current values, and no dirty
			// flag is set. A copy of a record with unsaved edits therefore starts clean, with
			// those edits treated as its originals.
			_HeatEventId = source.HeatEventId;
			_HeatEventId_ORIG = _HeatEventId;
	
			_HeatId = source.HeatId;
			_HeatId_ORIG = _HeatId;
	
			_HeatName = source.HeatName;
			_HeatName_ORIG = _HeatName;
	
			_HeatEventTypeId = source.HeatEventTypeId;
			_HeatEventTypeId_ORIG = _HeatEventTypeId;
	
			_LadleName = source.LadleName;
			_LadleName_ORIG = _LadleName;
	
			_LocationName = source.LocationName;
			_LocationName_ORIG = _LocationName;
	
			_Timestamp = source.Timestamp;
			_Timestamp_ORIG = _Timestamp;
	
			_Description = source.Description;
			_Description_ORIG = _Description;
	
			_Comments = source.Comments;
			_Comments_ORIG = _Comments;
	
			_Value = source.Value;
			_Value_ORIG = _Value;
	
			mySQLObject = source.mySQLObject;
		}

		// Specific Constructor
		public HeatEvent(DataRow sourceRow, params Tuple<string, string>[] aliases)
		{
            // Every _ORIG is set whether or not its column was found, and no flag is raised, so a
            // freshly loaded record produces no UPDATE until a property is assigned.
            string colRef = "";
            var colDict = ResolveColumns(sourceRow, aliases);
            if (colDict != null)
            {

				colDict.TryGetValue("HeatEventId", out colRef);
				// TryGetValue finds every name, because ResolveColumns returns either a complete
				// scan or the complete fallback. The DataColumnCollection indexer returns null for
				// an absent column, which leaves the field at its default. Field<int> and
				// Field<DateTime> throw on DBNull, while Field<string> gives null.
				if (sourceRow.Table.Columns[colRef] != null) _HeatEventId = sourceRow.Field<int>(colRef);
				_HeatEventId_ORIG = _HeatEventId;

				colDict.TryGetValue("HeatId", out colRef);
				if (sourceRow.Table.Columns[colRef] != null) _HeatId = sourceRow.Field<int>(colRef);
				_HeatId_ORIG = _HeatId;

				colDict.TryGetValue("HeatName", out colRef);
				// A null string read here is kept as null and later written back as NULL by the
				// update builders.
				if (sourceRow.Table.Columns[colRef] != null) _HeatName = sourceRow.Field<string>(colRef);
				_HeatName_ORIG = _HeatName;

				colDict.TryGetValue("HeatEventTypeId", out colRef);
				if (sourceRow.Table.Columns[colRef] != null) _HeatEventTypeId = sourceRow.Field<int>(colRef);
				_HeatEventTypeId_ORIG = _HeatEventTypeId;

				colDict.TryGetValue("LadleName", out colRef);
				if (sourceRow.Table.Columns[colRef] != null) _LadleName = sourceRow.Field<string>(colRef);
				_LadleName_ORIG = _LadleName;

				colDict.TryGetValue("LocationName", out colRef);
				if (sourceRow.Table.Columns[colRef] != null) _LocationName = sourceRow.Field<string>(colRef);
				_LocationName_ORIG = _LocationName;

				colDict.TryGetValue("Timestamp", out colRef);
				if (sourceRow.Table.Columns[colRef] != null) _Timestamp = sourceRow.Field<DateTime>(colRef);
				_Timestamp_ORIG = _Timestamp;

				colDict.TryGetValue("Description", out colRef);
				if (sourceRow.Table.Columns[colRef] != null) _Description = sourceRow.Field<string>(colRef);
				_Description_ORIG = _Description;

				colDict.TryGetValue("Comments", out colRef);
				if (sourceRow.Table.Columns[colRef] != null) _Comments = sourceRow.Field<string>(colRef);
				_Comments_ORIG = _Comments;

				colDict.TryGetValue("Value", out colRef);
				if (sourceRow.Table.Columns[colRef] != null) _Value = sourceRow.Field<string>(colRef);
				_Value_ORIG = _Value;

}
		}
        /// <summary>
        /// Loads the fields the same way as the constructor above and also stores the Database, so
        /// the parameterless save and delete overloads can be called on the result.
        /// </summary>
        public HeatEvent(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string colRef = "";
            var colDict = ResolveColumns(sourceRow, aliases);
            if (colDict != null)
            {
                mySQLObject = database;
                
				colDict.TryGetValue("HeatEventId", out colRef);
				if (sourceRow.Table.Columns[colRef] != null) _HeatEventId = sourceRow.Field<int>(colRef);
				_HeatEventId_ORIG = _HeatEventId;

				colDict.TryGetValue("HeatId", out colRef);
				if (sourceRow.Table.Columns[colRef] != null) _HeatId = sourceRow.Field<int>(colRef);
				_HeatId_ORIG = _HeatId;

				colDict.TryGetValue("HeatName", out colRef);
				if (sourceRow.Table.Columns[colRef] != null) _HeatName = sourceRow.Field<string>(colRef);
				_HeatName_ORIG = _HeatName;

				colDict.TryGetValue("HeatEventTypeId", out colRef);
				if (sourceRow.Table.Columns[colRef] != null) _HeatEventTypeId = sourceRow.Field<int>(colRef);
				_HeatEventTypeId_ORIG = _HeatEventTypeId;

				colDict.TryGetValue("LadleName", out colRef);
				if (sourceRow.Table.Columns[colRef] != null) _LadleName = sourceRow.Field<string>(colRef);
				_LadleName_ORIG = _LadleName;

				colDict.TryGetValue("LocationName", out colRef);
				if (sourceRow.Table.Columns[colRef] != null) _LocationName = sourceRow.Field<string>(colRef);
				_LocationName_ORIG = _LocationName;

				colDict.TryGetValue("Timestamp", out colRef);
				if (sourceRow.Table.Columns[colRef] != null) _Timestamp = sourceRow.Field<DateTime>(colRef);
				_Timestamp_ORIG = _Timestamp;

				colDict.TryGetValue("Description", out colRef);
				if (sourceRow.Table.Columns[colRef] != null) _Description = sourceRow.Field<string>(colRef);
				_Description_ORIG = _Description;

				colDict.TryGetValue("Comments", out colRef);
				if (sourceRow.Table.Columns[colRef] != null) _Comments = sourceRow.Field<string>(colRef);
				_Comments_ORIG = _Comments;

				colDict.TryGetValue("Value", out colRef);
				if (sourceRow.Table.Columns[colRef] != null) _Value = sourceRow.Field<string>(colRef);
				_Value_ORIG = _Value;

            }
        }

        #endregion
            #region SELECT
			// CAN BE NULL
			public static HeatEvent SelectOne(Database database, int HeatEventId) 
			{
				// Setup Selection
				HeatEvent rval = null;
				// The integer key is formatted directly into the WHERE clause. Only the first
				// returned row is used, and null is returned when no row matches.
				string sqlCmd = "SELECT * FROM HeatEvent WHERE ";
				sqlCmd += string.Format("HeatEventId = {0}", HeatEventId);

				DataTable dt = database.ExecuteSelect(sqlCmd);
				if (dt.Rows.Count > 0)
				{
					// The single-argument constructor gets an empty alias array, so columns
					// resolve by their plain names.
					rval = new HeatEvent(dt.Rows[0]);
					rval.mySQLObject = database;
				}
				return rval;
			}

			public static HeatEvent SelectMax(Database database) 
			{
				// Setup Selection
				HeatEvent rval = null;
                // The subquery picks the highest HeatEventId and the outer query returns that row.
                // On an empty table MAX yields NULL, the equality matches nothing, and the method
                // returns null.
                string sqlCmd = "SELECT * FROM HeatEvent WHERE HeatEventId = (SELECT MAX(HeatEventId) FROM HeatEvent) ";

				DataTable dt = database.ExecuteSelect(sqlCmd);
				if (dt.Rows.Count > 0)
				{
					rval = new HeatEvent(dt.Rows[0]);
					rval.mySQLObject = database;
				}
				return rval;
            }


			/// <summary>
			/// where and orderBy are inserted as raw SQL text, and a rowCount above zero adds TOP
			/// n. Example: where "HeatId = 5", orderBy "Timestamp" and rowCount 10 build SELECT TOP
			/// 10 * FROM HeatEvent WHERE HeatId = 5 ORDER BY Timestamp. No rows gives an empty
			/// list.
			/// </summary>
			public static List<HeatEvent> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0) 
            {
                List<HeatEvent> rval = new List<HeatEvent>();

                // Setup Selection
                string sqlCmd = "";
                if (rowCount > 0)
                {
                    if (where.Length > 0)
                    {
                        sqlCmd = string.Format("SELECT TOP {0} * FROM HeatEvent WHERE {1}", rowCount, where);
                    }
                    else
                    {
                        sqlCmd = string.Format("SELECT TOP {0} * FROM HeatEvent", rowCount);
                    }
                }
                else
                {
                    if (where.Length > 0)
                    {
                        sqlCmd = string.Format("SELECT * FROM HeatEvent WHERE {0}", where);
                    }
                    else
                    {
                        sqlCmd = string.Format("SELECT * FROM HeatEvent");
                    }
                }

                if (orderBy.Length > 0)
                {
                    sqlCmd += string.Format(" ORDER BY {0}", orderBy);
                }
                DataTable dt = database.ExecuteSelect(sqlCmd);
                // Each record gets the same Database so its parameterless save methods work
                // without passing one.
                foreach (DataRow dr in dt.Rows)
                {
                    var rec = new HeatEvent(dr);
                    rec.mySQLObject = database;
                    rval.Add(rec);
                }
                return rval;
            }
            #endregion

            #region INSERT
			/// <summary>
			/// Only columns whose dirty flag is set are listed. Example: a new record with only
			/// HeatId = 7 and Timestamp assigned gives INSERT INTO HeatEvent(HeatId,Timestamp)
			/// VALUES (7,'&lt;time as yyyy-MM-ddTHH:mm:ss.fff&gt;').
			/// </summary>
			public string CreateInsert()
			{
				// setup the initial insert syntax
				string sqlInsert = "INSERT INTO HeatEvent";
				string sqlFields = "(";
				string sqlValues = " VALUES (";
				string sqlSeparator = "";

				// An unassigned HeatEventId is left out of the column list. InsertOrUpdate then
				// reads the identity back from the insert result.
				if (HeatEventIdDirty)
				{
					sqlFields += string.Format("{0}HeatEventId", sqlSeparator);
					sqlValues += string.Format("{0}{1}", sqlSeparator, _HeatEventId);
					sqlSeparator = ",";
				}

				if (HeatIdDirty)
				{
					sqlFields += string.Format("{0}HeatId", sqlSeparator);
					sqlValues += string.Format("{0}{1}", sqlSeparator, _HeatId);
					sqlSeparator = ",";
				}

				if (HeatNameDirty)
				{
					sqlFields += string.Format("{0}HeatName", sqlSeparator);
                    var sqlCleanedString = HeatName;
                    // Single quotes are doubled so the text stays inside one quoted SQL literal,
                    // e.g. Ladle 'A' becomes 'Ladle ''A'''. A null value is written as the bare
                    // keyword null.
                    sqlCleanedString = sqlCleanedString?.Replace("'", "''");
					sqlValues += sqlCleanedString == null ? string.Format("{0}null", sqlSeparator) : string.Format("{0}'{1}'", sqlSeparator, sqlCleanedString);
					sqlSeparator = ",";
				}

				if (HeatEventTypeIdDirty)
				{
					sqlFields += string.Format("{0}HeatEventTypeId", sqlSeparator);
					sqlValues += string.Format("{0}{1}", sqlSeparator, _HeatEventTypeId);
					sqlSeparator = ",";
				}

				if (LadleNameDirty)
				{
					sqlFields += string.Format("{0}LadleName", sqlSeparator);
                    var sqlCleanedString = LadleName;
                    sqlCleanedString = sqlCleanedString?.Replace("'", "''");
					sqlValues += sqlCleanedString == null ? string.Format("{0}null", sqlSeparator) : string.Format("{0}'{1}'", sqlSeparator, sqlCleanedString);
					sqlSeparator = ",";
				}

				if (LocationNameDirty)
				{
					sqlFields += string.Format("{0}LocationName", sqlSeparator);
                    var sqlCleanedString = LocationName;
                    sqlCleanedString = sqlCleanedString?.Replace("'", "''");
					sqlValues += sqlCleanedString == null ? string.Format("{0}null", sqlSeparator) : string.Format("{0}'{1}'", sqlSeparator, sqlCleanedString);
					sqlSeparator = ",";
				}

				if (TimestampDirty)
				{
					sqlFields += string.Format("{0}Timestamp", sqlSeparator);
					// Invariant culture and a fixed pattern keep the literal independent of
					// regional settings. Fractions finer than milliseconds are dropped.
					sqlValues += string.Format("{0}'{1}'", sqlSeparator, _Timestamp.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture));
					sqlSeparator = ",";
				}

				if (DescriptionDirty)
				{
					sqlFields += string.Format("{0}Description", sqlSeparator);
                    var sqlCleanedString = Description;
                    sqlCleanedString = sqlCleanedString?.Replace("'", "''");
					sqlValues += sqlCleanedString == null ? string.Format("{0}null", sqlSeparator) : string.Format("{0}'{1}'", sqlSeparator, sqlCleanedString);
					sqlSeparator = ",";
				}

				if (CommentsDirty)
				{
					sqlFields += string.Format("{0}Comments", sqlSeparator);
                    var sqlCleanedString = Comments;
                    sqlCleanedString = sqlCleanedString?.Replace("'", "''");
					sqlValues += sqlCleanedString == null ? string.Format("{0}null", sqlSeparator) : string.Format("{0}'{1}'", sqlSeparator, sqlCleanedString);
					sqlSeparator = ",";
				}

				if (ValueDirty)
				{
					sqlFields += string.Format("{0}Value", sqlSeparator);
                    var sqlCleanedString = Value;
                    sqlCleanedString = sqlCleanedString?.Replace("'", "''");
					sqlValues += sqlCleanedString == null ? string.Format("{0}null", sqlSeparator) : string.Format("{0}'{1}'", sqlSeparator, sqlCleanedString);
					sqlSeparator = ",";
				}

				sqlInsert = sqlInsert + sqlFields + ")";
				sqlInsert = sqlInsert + sqlValues + ")";

				// sqlSeparator stays empty until the first column is added, so when nothing is
				// dirty the method returns an empty string instead of an empty INSERT.
				return sqlSeparator.Length > 0 ? sqlInsert : "";
			}

			/// <summary>
			/// Returns null without touching the database when CreateInsert produced nothing. After
			/// a reported row count above zero it clears every flag and makes _ORIG match the
			/// current values, so later updates and deletes target the saved key.
			/// </summary>
			public InsertResults Insert(Database database)
			{
				InsertResults rval = null;
				string sqlCmd = CreateInsert();
				if (sqlCmd.Length > 0)
				{
					rval = database.ExecuteInsert(sqlCmd);

					// This resolves issue where if there is a dirty timestamp - that will be set
					if (rval != null && rval.RowCount > 0)
					{
						dirty = false;
						HeatEventIdDirty = false;
						HeatIdDirty = false;
						HeatNameDirty = false;
						HeatEventTypeIdDirty = false;
						LadleNameDirty = false;
						LocationNameDirty = false;
						TimestampDirty = false;
						DescriptionDirty = false;
						CommentsDirty = false;
						ValueDirty = false;
						_HeatEventId_ORIG = _HeatEventId;
						_HeatId_ORIG = _HeatId;
						_HeatName_ORIG = _HeatName;
						_HeatEventTypeId_ORIG = _HeatEventTypeId;
						_LadleName_ORIG = _LadleName;
						_LocationName_ORIG = _LocationName;
						_Timestamp_ORIG = _Timestamp;
						_Description_ORIG = _Description;
						_Comments_ORIG = _Comments;
						_Value_ORIG = _Value;
					}
				}
				return rval;
			}

			/// <summary>
			/// Uses the stored Database and throws when none was supplied through a constructor or
			/// a Select method.
			/// </summary>
			public InsertResults Insert()
			{
				InsertResults rval = null;
				if (mySQLObject != null)
				{
					rval = Insert(mySQLObject);
				}
				else
				{
					throw new Exception("SQLObject is null");
				}
				return rval;
			}
            #endregion

            #region UPDATE
			/// <summary>
			/// dirty is cleared first and set again by each flagged column, so it ends up true only
			/// when at least one SET item was written. Otherwise the partly built text is replaced
			/// by an empty string. The record is left with that recomputed dirty value.
			/// </summary>
			public string CreateUpdate()
			{
				// set the initial sql-update statement
				string sqlCmd = "";
				if (dirty)
				{
					// ensure dirty set for this level
					dirty = false;
					// temp strings
					string separator = "";
					string tmpCmd = "";

					// Setup Update command
					sqlCmd = "UPDATE HeatEvent SET ";

					if (HeatEventIdDirty)
					{
						dirty = true;
						tmpCmd = string.Format("{0}HeatEventId = {1}", separator, _HeatEventId);
						separator = ",";
						sqlCmd += tmpCmd;
					}

					if (HeatIdDirty)
					{
						dirty = true;
						tmpCmd = string.Format("{0}HeatId = {1}", separator, _HeatId);
						separator = ",";
						sqlCmd += tmpCmd;
					}

					if (HeatNameDirty)
					{
						dirty = true;
                        // A null string is written as SQL NULL. Other text is quote-doubled inside
                        // a literal, as in CreateInsert.
                        if (_HeatName == null)
                        {
						    tmpCmd = string.Format("{0}HeatName = NULL", separator, _HeatName);
                        }
                        else
                        {
                            var cleanedString = HeatName;
                            cleanedString = cleanedString.Replace("'", "''");
						    tmpCmd = string.Format("{0}HeatName = '{1}'", separator, cleanedString);
                        }
						separator = ",";
						sqlCmd += tmpCmd;
					}

					if (HeatEventTypeIdDirty)
					{
						dirty = true;
						tmpCmd = string.Format("{0}HeatEventTypeId = {1}", separator, _HeatEventTypeId);
						separator = ",";
						sqlCmd += tmpCmd;
					}

					if (LadleNameDirty)
					{
						dirty = true;
                        if (_LadleName == null)
                        {
						    tmpCmd = string.Format("{0}LadleName = NULL", separator, _LadleName);
                        }
                        else
                        {
                            var cleanedString = LadleName;
                            cleanedString = cleanedString.Replace("'", "''");
						    tmpCmd = string.Format("{0}LadleName = '{1}'", separator, cleanedString);
                        }
						separator = ",";
						sqlCmd += tmpCmd;
					}

					if (LocationNameDirty)
					{
						dirty = true;
                        if (_LocationName == null)
                        {
						    tmpCmd = string.Format("{0}LocationName = NULL", separator, _LocationName);
                        }
                        else
                        {
                            var cleanedString = LocationName;
                            cleanedString = cleanedString.Replace("'", "''");
						    tmpCmd = string.Format("{0}LocationName = '{1}'", separator, cleanedString);
                        }
						separator = ",";
						sqlCmd += tmpCmd;
					}

					if (TimestampDirty)
					{
						dirty = true;
                        // A Timestamp still at Constants.UNDEFINEDTIME is written as NULL instead
                        // of a date literal.
                        if (_Timestamp == Constants.UNDEFINEDTIME)
                        {
						    tmpCmd = string.Format("{0}Timestamp = NULL", separator, _Timestamp);
                        }
                        else
                        {
						    tmpCmd = string.Format("{0}Timestamp = '{1}'", separator, _Timestamp.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture));
                        }
						separator = ",";
						sqlCmd += tmpCmd;
					}

					if (DescriptionDirty)
					{
						dirty = true;
                        if (_Description == null)
                        {
						    tmpCmd = string.Format("{0}Description = NULL", separator, _Description);
                        }
                        else
                        {
                            var cleanedString = Description;
                            cleanedString = cleanedString.Replace("'", "''");
						    tmpCmd = string.Format("{0}Description = '{1}'", separator, cleanedString);
                        }
						separator = ",";
						sqlCmd += tmpCmd;
					}

					if (CommentsDirty)
					{
						dirty = true;
                        if (_Comments == null)
                        {
						    tmpCmd = string.Format("{0}Comments = NULL", separator, _Comments);
                        }
                        else
                        {
                            var cleanedString = Comments;
                            cleanedString = cleanedString.Replace("'", "''");
						    tmpCmd = string.Format("{0}Comments = '{1}'", separator, cleanedString);
                        }
						separator = ",";
						sqlCmd += tmpCmd;
					}

					if (ValueDirty)
					{
						dirty = true;
                        if (_Value == null)
                        {
						    tmpCmd = string.Format("{0}Value = NULL", separator, _Value);
                        }
                        else
                        {
                            var cleanedString = Value;
                            cleanedString = cleanedString.Replace("'", "''");
						    tmpCmd = string.Format("{0}Value = '{1}'", separator, cleanedString);
                        }
						separator = ",";
						sqlCmd += tmpCmd;
					}

					// if dirty - complete update, else this will be skipped
					sqlCmd += " WHERE ";
					// The row is matched on the key as last loaded or saved, and on the current
					// key only while _ORIG is still undefined. Example: loaded with id 12, then
					// HeatEventId set to 15, gives ... SET HeatEventId = 15 WHERE HeatEventId =
					// 12.
					tmpCmd = string.Format("HeatEventId = {0}", _HeatEventId_ORIG != Constants.UNDEFINEDINT ? _HeatEventId_ORIG : _HeatEventId);
					sqlCmd += tmpCmd;
				}
				// Nothing is dirty - don't return an update command
				if (!dirty)
				{
					sqlCmd = "";
				}

				return sqlCmd;
			}

   			/// <summary>
   			/// Returns true without a database call when nothing is dirty. Otherwise success means
   			/// at least one row was affected, after which the flags are cleared and every _ORIG
   			/// catches up with its current value.
   			/// </summary>
   			public bool Update(Database database)
			{
				bool rval = true;
				string sqlCmd = CreateUpdate();
				if (sqlCmd.Length > 0)
				{
					rval = (database.ExecuteUpdate(sqlCmd) > 0);
					if (rval)
					{
						dirty = false;
						HeatEventIdDirty = false;
						HeatIdDirty = false;
						HeatNameDirty = false;
						HeatEventTypeIdDirty = false;
						LadleNameDirty = false;
						LocationNameDirty = false;
						TimestampDirty = false;
						DescriptionDirty = false;
						CommentsDirty = false;
						ValueDirty = false;
						_HeatEventId_ORIG = _HeatEventId;
						_HeatId_ORIG = _HeatId;
						_HeatName_ORIG = _HeatName;
						_HeatEventTypeId_ORIG = _HeatEventTypeId;
						_LadleName_ORIG = _LadleName;
						_LocationName_ORIG = _LocationName;
						_Timestamp_ORIG = _Timestamp;
						_Description_ORIG = _Description;
						_Comments_ORIG = _Comments;
						_Value_ORIG = _Value;
					}

				}
				return rval;
			}
   			/// <summary>
   			/// Uses the stored Database and throws when it is null.
   			/// </summary>
   			public bool Update()
			{
				bool rval = false;
				if (mySQLObject != null)
				{
					rval = Update(mySQLObject);
				}
				else
				{
					throw new Exception("SQLObject is null");
				}
				return rval;
			}


			// Update and use the suppliedstring as a complete where clause
            public bool Update(Database database, string where)
			{
				bool rval = true;

				// temp strings
				string separator = "";
				string tmpCmd = "";
				string sqlCmd = "UPDATE HeatEvent SET ";

				if (_HeatEventId != _HeatEventId_ORIG)
				{
					tmpCmd = string.Format("{0}HeatEventId = {1}", separator, _HeatEventId);
					separator = ",";
					sqlCmd += tmpCmd;
				}

				if (_HeatId != _HeatId_ORIG)
				{
					tmpCmd = string.Format("{0}HeatId = {1}", separator, _HeatId);
					separator = ",";
					sqlCmd += tmpCmd;
				}

				if (_HeatName != _HeatName_ORIG)
				{
                    var cleanedString = HeatName;
                    cleanedString = cleanedString?.Replace("'", "''");
					tmpCmd = cleanedString == null ? string.Format("{0}HeatName = NULL", separator) : string.Format("{0}HeatName = '{1}'", separator, cleanedString);
					separator = ",";
					sqlCmd += tmpCmd;
				}

				if (_HeatEventTypeId != _HeatEventTypeId_ORIG)
				{
					tmpCmd = string.Format("{0}HeatEventTypeId = {1}", separator, _HeatEventTypeId);
					separator = ",";
					sqlCmd += tmpCmd;
				}

				if (_LadleName != _LadleName_ORIG)
				{
                    var cleanedString = LadleName;
                    cleanedString = cleanedString?.Replace("'", "''");
					tmpCmd = cleanedString == null ? string.Format("{0}LadleName = NULL", separator) : string.Format("{0}LadleName = '{1}'", separator, cleanedString);
					separator = ",";
					sqlCmd += tmpCmd;
				}

				if (_LocationName != _LocationName_ORIG)
				{
                    var cleanedString = LocationName;
                    cleanedString = cleanedString?.Replace("'", "''");
					tmpCmd = cleanedString == null ? string.Format("{0}LocationName = NULL", separator) : string.Format("{0}LocationName = '{1}'", separator, cleanedString);
					separator = ",";
					sqlCmd += tmpCmd;
				}

				// In this overload Timestamp is written as a date literal whenever it changed,
				// with no NULL case for the undefined marker.
				if (_Timestamp != _Timestamp_ORIG)
				{
					tmpCmd = string.Format("{0}Timestamp = '{1}'", separator, _Timestamp.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture));
					separator = ",";
					sqlCmd += tmpCmd;
				}

				if (_Description != _Description_ORIG)
				{
                    var cleanedString = Description;
                    cleanedString = cleanedString?.Replace("'", "''");
					tmpCmd = cleanedString == null ? string.Format("{0}Description = NULL", separator) : string.Format("{0}Description = '{1}'", separator, cleanedString);
					separator = ",";
					sqlCmd += tmpCmd;
				}

				if (_Comments != _Comments_ORIG)
				{
                    var cleanedString = Comments;
                    cleanedString = cleanedString?.Replace("'", "''");
					tmpCmd = cleanedString == null ? string.Format("{0}Comments = NULL", separator) : string.Format("{0}Comments = '{1}'", separator, cleanedString);
					separator = ",";
					sqlCmd += tmpCmd;
				}

				if (_Value != _Value_ORIG)
				{
                    var cleanedString = Value;
                    cleanedString = cleanedString?.Replace("'", "''");
					tmpCmd = cleanedString == null ? string.Format("{0}Value = NULL", separator) : string.Format("{0}Value = '{1}'", separator, cleanedString);
					separator = ",";
					sqlCmd += tmpCmd;
				}

				// With no changed column the command is emptied, and the method returns true
				// without running anything. A where text that is blank or already starts with
				// WHERE (any case) is joined with a space, and any other text gets WHERE put in
				// front. Example: "HeatId = 3" gives ... WHERE HeatId = 3, while a blank where
				// leaves no WHERE clause at all.
				sqlCmd = separator.Length > 0 ? sqlCmd + ((string.IsNullOrWhiteSpace(where) || where.TrimStart().StartsWith("WHERE", StringComparison.OrdinalIgnoreCase)) ? " " : " WHERE ") + where : "";

				if (sqlCmd.Length > 0)
				{
					rval = (database.ExecuteUpdate(sqlCmd) > 0);
				}

				return rval;
			}
			#endregion

            #region INSERT OR UPDATE
			/// <summary>
			/// A COUNT(*) on the current HeatEventId chooses the path: a zero count inserts, any
			/// other count runs the flag-driven Update. The check uses the current key, not
			/// _HeatEventId_ORIG.
			/// </summary>
			public InsertResults InsertOrUpdate(Database database)
			{
				InsertResults rval = null;
				bool performInsert = true;

				// Issue a select to determine if an insert or update should be occuring
				string sqlCmd = string.Format("SELECT COUNT(*) FROM HeatEvent ");
				sqlCmd += " WHERE ";
				sqlCmd += string.Format(string.Format("HeatEventId = {0} ", HeatEventId));

				DataTable dt = database.ExecuteSelect(sqlCmd);
				if (dt.Rows.Count > 0)
				{
					// Convert.ToInt32 accepts whichever numeric type the provider returns for
					// COUNT(*). If no row comes back at all, the insert path stays chosen.
					performInsert = (Convert.ToInt32(dt.Rows[0][0]) == 0);
				}

				if (performInsert)
				{
					rval = Insert(database);
                    if (rval != null && rval.IdentityValid())
                    {
                        // Storing the generated identity in both the current and the original key
                        // makes later CreateUpdate and CreateDelete calls target the newly
                        // inserted row.
                        _HeatEventId = (int)rval.Identity32;
                        _HeatEventId_ORIG = _HeatEventId;
					}

					if (rval != null && rval.RowCount > 0)
					{
						dirty = false;
					}
                }
				else
				{
					// Update returns true when nothing is dirty, so an existing unchanged row also
					// reports a count of 1 here.
					if (Update(database))
					{
						rval = (new InsertResults(1));
						dirty = false;
					}
                    else
                    {
                        rval = (new InsertResults(0));
                    }
                }
				return rval;
			}

			/// <summary>
			/// Uses the stored Database and throws when it is null.
			/// </summary>
			public InsertResults InsertOrUpdate() {
				InsertResults rval = null;
				if (mySQLObject != null)
				{
					rval = InsertOrUpdate(mySQLObject);
				}
				else
				{
					throw new Exception("SQLObject is null");
				}
				return rval;

				}

            #endregion
            #region DELETE
			/// <summary>
			/// The statement always filters on a single key. It uses the original key when defined,
			/// so a record whose key was edited but not saved still deletes the row it was loaded
			/// from.
			/// </summary>
			public string CreateDelete()
			{
				// set the initial sql-delete statement
				string sqlCmd = "DELETE FROM HeatEvent ";
				string tmpCmd = "";

				sqlCmd += " WHERE ";
				tmpCmd = string.Format("HeatEventId = {0}", _HeatEventId_ORIG != Constants.UNDEFINEDINT ? _HeatEventId_ORIG : _HeatEventId);
				sqlCmd += tmpCmd;

				return sqlCmd;
			}

			/// <summary>
			/// Returns true only when at least one row was removed. The in-memory record, its flags
			/// and its values are not changed.
			/// </summary>
			public bool Delete(Database database)
			{
				bool rval = true;
				string sqlCmd = CreateDelete();
				if (sqlCmd.Length > 0)
				{
					rval = (database.ExecuteDelete(sqlCmd) > 0);
				}

				return rval;
			}
			

			/// <summary>
			/// Uses the stored Database and throws when it is null.
			/// </summary>
			public bool Delete()
			{
				bool rval = false;
				if (mySQLObject != null)
				{
					rval = Delete(mySQLObject);
				}
				else
				{
					throw new Exception("SQLObject is null");
				}
				return rval;
			}

			/// <summary>
			/// where is inserted as raw text after a fixed WHERE, so unlike Update(database, where)
			/// it must not begin with WHERE itself. Returns whether any row was removed.
			/// </summary>
			public static bool Delete(Database database, string where)
            {
                bool rval = true;
                string sqlCmd = string.Format("DELETE FROM HeatEvent WHERE {0}", where);

				if (sqlCmd.Length > 0)
				{
					rval = (database.ExecuteDelete(sqlCmd) > 0);
				}

				return rval;
			}

			/// <summary>
			/// Runs the static where-based Delete with the stored Database and throws when it is
			/// null.
			/// </summary>
			public bool Delete(string where)
			{
				bool rval = false;
				if (mySQLObject != null)
				{
					rval = Delete(mySQLObject, where);
				}
				else
				{
					throw new Exception("SQLObject is null");
				}
				return rval;
			}
            #endregion


	}
}
