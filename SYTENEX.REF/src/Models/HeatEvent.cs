/*
 * Maps one HeatEvent table row to an object that tracks its own changes, and builds the row's SQL
 * as text. Each column has three fields: a current value, an _ORIG snapshot taken when the row is
 * loaded, copied or saved, and a dirty flag set by the property setter. Rows come in through the
 * static Select methods or the DataRow constructors, which use ResolveColumns to map the expected
 * column names to the table's actual names. Insert, Update, InsertOrUpdate and Delete generate SQL
 * from the dirty flags or the snapshots, and on success they clear the flags and refresh the
 * snapshots. The parameterless save methods need a database stored by a constructor or a Select
 * method, and they throw otherwise.
 */
using System;
using System.Data;
using System.Globalization;
using System.Collections.Generic;
using CommonLibrary;
namespace SYTENEX.REF.Models
{
	public class HeatEvent
	{
		/// <summary>
		/// Length limits per column. The string setters pass the same numbers to Left as literals,
		/// so changing a limit here does not change what the setters do.
		/// </summary>
		public static readonly int HeatNameMaxLength = 50;
		public static readonly int LadleNameMaxLength = 50;
		public static readonly int LocationNameMaxLength = 50;
		public static readonly int DescriptionMaxLength = -1;
		public static readonly int CommentsMaxLength = -1;
		public static readonly int ValueMaxLength = -1;

		#region Private Instance Fields
			/// <summary>
			/// Record-level change flag, set by every setter. CreateUpdate clears it and derives it
			/// again from the per-column flags, and successful saves and ResetRecord clear it.
			/// </summary>
			private bool dirty;
			private bool markForDelete;
			/// <summary>
			/// Database handle used by the parameterless Insert, Update, InsertOrUpdate and Delete
			/// overloads. The database constructors, the copy constructor and the static Select
			/// methods set it.
			/// </summary>
			private CommonLibrary.Database.Database mySQLObject;
			/// <summary>
			/// Expected column names, in order. ResolveColumns matches them as one unbroken run in
			/// exactly this order, so reordering or adding entries changes which table columns are
			/// picked.
			/// </summary>
			private string[] ColumnNames = new string[] { "HeatEventId","HeatId","HeatName","HeatEventTypeId","LadleName","LocationName","Timestamp","Description","Comments","Value"};
			/// <summary>
			/// Integer and time fields start at the Constants sentinels. CreateUpdate and
			/// CreateDelete read these sentinels as "not set".
			/// </summary>
			private int _HeatEventId=Constants.UNDEFINEDINT;
			private int _HeatEventId_ORIG=Constants.UNDEFINEDINT;
			private bool HeatEventIdDirty;
			private int _HeatId=Constants.UNDEFINEDINT;
			private int _HeatId_ORIG=Constants.UNDEFINEDINT;
			private bool HeatIdDirty;
			private string _HeatName;
			private string _HeatName_ORIG;
			private bool HeatNameDirty;
			private int _HeatEventTypeId=Constants.UNDEFINEDINT;
			private int _HeatEventTypeId_ORIG=Constants.UNDEFINEDINT;
			private bool HeatEventTypeIdDirty;
			private string _LadleName;
			private string _LadleName_ORIG;
			private bool LadleNameDirty;
			private string _LocationName;
			private string _LocationName_ORIG;
			private bool LocationNameDirty;
			/// <summary>
			/// CreateUpdate writes the UNDEFINEDTIME sentinel as NULL, but CreateInsert and the
			/// where-based Update format it like any other time.
			/// </summary>
			private DateTime _Timestamp=Constants.UNDEFINEDTIME;
			private DateTime _Timestamp_ORIG=Constants.UNDEFINEDTIME;
			private bool TimestampDirty;
			private string _Description;
			private string _Description_ORIG;
			private bool DescriptionDirty;
			private string _Comments;
			private string _Comments_ORIG;
			private bool CommentsDirty;
			private string _Value;
			private string _Value_ORIG;
			private bool ValueDirty;
		#endregion
		#region Public Properties
			private bool Dirty { get { return dirty; } }
			private bool MarkForDelete
			{
				get { return markForDelete; }
				set { markForDelete = value; }
			}
			public int HeatEventId
			{
				get { return _HeatEventId; }
				// Every setter marks its column even when the new value equals the old one, so
				// CreateInsert and CreateUpdate will still write that column.
				set { _HeatEventId = value;
					dirty = true;
					HeatEventIdDirty = true; }
			}
			public int HeatId
			{
				get { return _HeatId; }
				set { _HeatId = value;
					dirty = true;
					HeatIdDirty = true; }
			}
			public string HeatName
			{
				get { return _HeatName; }
				// The string setters pass value through the Left extension with the column's
				// limit; here 50 matches HeatNameMaxLength.
				set { _HeatName = value.Left(50);
					dirty = true;
					HeatNameDirty = true; }
			}
			public int HeatEventTypeId
			{
				get { return _HeatEventTypeId; }
				set { _HeatEventTypeId = value;
					dirty = true;
					HeatEventTypeIdDirty = true; }
			}
			public string LadleName
			{
				get { return _LadleName; }
				set { _LadleName = value.Left(50);
					dirty = true;
					LadleNameDirty = true; }
			}
			public string LocationName
			{
				get { return _LocationName; }
				set { _LocationName = value.Left(50);
					dirty = true;
					LocationNameDirty = true; }
			}
			public DateTime Timestamp
			{
				get { return _Timestamp; }
				set { _Timestamp = value;
					dirty = true;
					TimestampDirty = true; }
			}
			public string Description
			{
				get { return _Description; }
				set { _Description = value.Left(-1);
					dirty = true;
					DescriptionDirty = true; }
			}
			public string Comments
			{
				get { return _Comments; }
				set { _Comments = value.Left(-1);
					dirty = true;
					CommentsDirty = true; }
			}
			public string Value
			{
				get { return _Value; }
				set { _Value = value.Left(-1);
					dirty = true;
					ValueDirty = true; }
			}
		#endregion
		#region Reset

			/// <summary>
			/// Restore the original values and clear the dirty flags.
			/// </summary>
			public void ResetRecord()
			{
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
				// Also clears the whole-record flag and the delete mark. The stored database is
				// left in place.
				dirty = false;
				markForDelete = false;
			}

		#endregion
		#region Constructors

			public HeatEvent() { }
			public HeatEvent(CommonLibrary.Database.Database database)
			{
				mySQLObject = database;
			}
			/// <summary>
			/// Takes the source's current values as both the current values and the snapshot, and
			/// leaves every dirty flag false. Pending edits on the source are therefore not carried
			/// over as changes. The copy also takes the source's database.
			/// </summary>
			public HeatEvent(HeatEvent source)
			{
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
			/// <summary>
			/// Loads a row without a database, finding columns through ResolveColumns. A column
			/// missing from the table leaves its field at the default, and the snapshot is still
			/// set from that default.
			/// </summary>
			public HeatEvent(DataRow sourceRow, params Tuple<string, string>[] aliases)
			{
				string columnName = "";
				Dictionary<string,string> columnLookup = ResolveColumns(sourceRow, aliases);
				if (columnLookup != null)
				{
					// Load property values from DataRow
					columnLookup.TryGetValue("HeatEventId", out columnName);
					// Field<int> and Field<DateTime> throw on a DBNull cell, so the integer and
					// time columns must be non-null. String columns simply yield null.
					if (sourceRow.Table.Columns[columnName] != null)
						_HeatEventId = sourceRow.Field<int> ( columnName );
					// The snapshot equals the loaded value, so the new object starts clean and
					// CreateUpdate has nothing to write until a setter runs.
					_HeatEventId_ORIG = _HeatEventId;

					columnLookup.TryGetValue("HeatId", out columnName);
					if (sourceRow.Table.Columns[columnName] != null)
						_HeatId = sourceRow.Field<int> ( columnName );
					_HeatId_ORIG = _HeatId;

					columnLookup.TryGetValue("HeatName", out columnName);
					if (sourceRow.Table.Columns[columnName] != null)
						_HeatName = sourceRow.Field<string> ( columnName );
					_HeatName_ORIG = _HeatName;

					columnLookup.TryGetValue("HeatEventTypeId", out columnName);
					if (sourceRow.Table.Columns[columnName] != null)
						_HeatEventTypeId = sourceRow.Field<int> ( columnName );
					_HeatEventTypeId_ORIG = _HeatEventTypeId;

					columnLookup.TryGetValue("LadleName", out columnName);
					if (sourceRow.Table.Columns[columnName] != null)
						_LadleName = sourceRow.Field<string> ( columnName );
					_LadleName_ORIG = _LadleName;

					columnLookup.TryGetValue("LocationName", out columnName);
					if (sourceRow.Table.Columns[columnName] != null)
						_LocationName = sourceRow.Field<string> ( columnName );
					_LocationName_ORIG = _LocationName;

					columnLookup.TryGetValue("Timestamp", out columnName);
					if (sourceRow.Table.Columns[columnName] != null)
						_Timestamp = sourceRow.Field<DateTime> ( columnName );
					_Timestamp_ORIG = _Timestamp;

					columnLookup.TryGetValue("Description", out columnName);
					if (sourceRow.Table.Columns[columnName] != null)
						_Description = sourceRow.Field<string> ( columnName );
					_Description_ORIG = _Description;

					columnLookup.TryGetValue("Comments", out columnName);
					if (sourceRow.Table.Columns[columnName] != null)
						_Comments = sourceRow.Field<string> ( columnName );
					_Comments_ORIG = _Comments;

					columnLookup.TryGetValue("Value", out columnName);
					if (sourceRow.Table.Columns[columnName] != null)
						_Value = sourceRow.Field<string> ( columnName );
					_Value_ORIG = _Value;

				}
			}
			/// <summary>
			/// Same loading as the constructor above, plus the database handle, so the
			/// parameterless save methods work on the result.
			/// </summary>
			public HeatEvent(CommonLibrary.Database.Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
			{
				string columnName = "";

				Dictionary<string,string> columnLookup = ResolveColumns(sourceRow, aliases);
				if (columnLookup != null)
				{
					mySQLObject = database;
					// Load property values from DataRow
					columnLookup.TryGetValue("HeatEventId", out columnName);
					if (sourceRow.Table.Columns[columnName] != null)
						_HeatEventId = sourceRow.Field<int> ( columnName );
					_HeatEventId_ORIG = _HeatEventId;
					columnLookup.TryGetValue("HeatId", out columnName);
					if (sourceRow.Table.Columns[columnName] != null)
						_HeatId = sourceRow.Field<int> ( columnName );
					_HeatId_ORIG = _HeatId;
					columnLookup.TryGetValue("HeatName", out columnName);
					if (sourceRow.Table.Columns[columnName] != null)
						_HeatName = sourceRow.Field<string> ( columnName );
					_HeatName_ORIG = _HeatName;
					columnLookup.TryGetValue("HeatEventTypeId", out columnName);
					if (sourceRow.Table.Columns[columnName] != null)
						_HeatEventTypeId = sourceRow.Field<int> ( columnName );
					_HeatEventTypeId_ORIG = _HeatEventTypeId;
					columnLookup.TryGetValue("LadleName", out columnName);
					if (sourceRow.Table.Columns[columnName] != null)
						_LadleName = sourceRow.Field<string> ( columnName );
					_LadleName_ORIG = _LadleName;
					columnLookup.TryGetValue("LocationName", out columnName);
					if (sourceRow.Table.Columns[columnName] != null)
						_LocationName = sourceRow.Field<string> ( columnName );
					_LocationName_ORIG = _LocationName;
					columnLookup.TryGetValue("Timestamp", out columnName);
					if (sourceRow.Table.Columns[columnName] != null)
						_Timestamp = sourceRow.Field<DateTime> ( columnName );
					_Timestamp_ORIG = _Timestamp;
					columnLookup.TryGetValue("Description", out columnName);
					if (sourceRow.Table.Columns[columnName] != null)
						_Description = sourceRow.Field<string> ( columnName );
					_Description_ORIG = _Description;
					columnLookup.TryGetValue("Comments", out columnName);
					if (sourceRow.Table.Columns[columnName] != null)
						_Comments = sourceRow.Field<string> ( columnName );
					_Comments_ORIG = _Comments;
					columnLookup.TryGetValue("Value", out columnName);
					if (sourceRow.Table.Columns[columnName] != null)
						_Value = sourceRow.Field<string> ( columnName );
					_Value_ORIG = _Value;
				}
			}

		#endregion
		#region Object Factory / Fetch
			/// <summary>
			/// Returns null when no row has the given id. Otherwise it returns the first row, with
			/// the database attached so the parameterless overloads can save it.
			/// </summary>
			public static HeatEvent SelectOne(CommonLibrary.Database.Database database, int HeatEventId)
			{
				HeatEvent retVal = null;
				string sql = "SELECT * FROM HeatEvent WHERE ";
				sql += string.Format("HeatEventId = {0}",HeatEventId);

				DataTable dt = database.ExecuteSelect(sql);
				if (dt.Rows.Count > 0)
				{
					// watch out for nulls in the columns
					retVal = new HeatEvent(dt.Rows[0]);
					retVal.mySQLObject = database;
				}
				return retVal;
			}


			/// <summary>
			/// Fetches the row with the largest HeatEventId, or null when the table is empty.
			/// </summary>
			public static HeatEvent SelectMax( CommonLibrary.Database.Database database )
			{
				HeatEvent retVal = null;
				string sql = "SELECT * FROM HeatEvent WHERE HeatEventId = (SELECT MAX(HeatEventId) FROM HeatEvent) ";
				
				DataTable dt = database.ExecuteSelect( sql );

				if ( dt.Rows.Count > 0 )
				{
					// watch out for nulls in the columns
					retVal = new HeatEvent( dt.Rows[0] );
					retVal.mySQLObject = database;
				}
				return retVal;
			}

			/// <summary>
			/// where and orderBy are appended as raw SQL text without their keywords; they must not
			/// be null, and empty means omitted. A rowCount above zero adds TOP n. For example,
			/// rowCount 5, where "HeatId = 3" and orderBy "Timestamp" give SELECT TOP 5 * FROM
			/// HeatEvent WHERE HeatId = 3 ORDER BY Timestamp.
			/// </summary>
			public static List<HeatEvent> SelectMany(CommonLibrary.Database.Database database, string where="", string orderBy="", int rowCount=0)
			{
				List<HeatEvent> resultSet = new List<HeatEvent>();
				string sql = "";

				if (rowCount > 0)
				{
					if (where.Length > 0)
						sql = string.Format("SELECT TOP {0} * FROM HeatEvent WHERE {1}",rowCount,where);
					else
						sql = string.Format("SELECT TOP {0} * FROM HeatEvent",rowCount);
				}
				else
				{
					if (where.Length > 0)
						sql = string.Format("SELECT * FROM HeatEvent WHERE {0}",where);
					else
						sql = string.Format("SELECT * FROM HeatEvent");
				}
				if (orderBy.Length > 0) 
					sql += string.Format(" ORDER BY {0}",orderBy);
				
				DataTable dt = database.ExecuteSelect(sql);

				// Each row becomes its own object, and all of them share the same database handle.
				// An empty result gives an empty list, not null.
				foreach(DataRow row in dt.Rows) 
				{
					// watch out for nulls in the columns
					HeatEvent tmp = new HeatEvent(row);
					tmp.mySQLObject = database;
					resultSet.Add(tmp);
				}

				return resultSet;
			}

		#endregion

		#region Save
		#region Insert
		/// <summary>
		/// Builds an INSERT that lists only the columns whose dirty flag is set, in ColumnNames
		/// order. Strings are wrapped in single quotes with inner quotes doubled, null strings
		/// become null, and numbers are written as they are. Example: HeatId set to 7 and LadleName
		/// set to L'1 give INSERT INTO HeatEvent(HeatId,LadleName) VALUES (7,'L''1').
		/// </summary>
		public string CreateInsert()
		{
			string sql = "INSERT INTO HeatEvent";
			string fieldNames = "(";
			string fieldValues = " VALUES (";
			string comma = "";
			if (HeatEventIdDirty)
			{
				fieldNames += string.Format("{0}HeatEventId",comma);
				fieldValues += string.Format("{0}{1}",comma,_HeatEventId);
				comma = ",";
			}
			if (HeatIdDirty)
			{
				fieldNames += string.Format("{0}HeatId",comma);
				fieldValues += string.Format("{0}{1}",comma,_HeatId);
				comma = ",";
			}
			if (HeatNameDirty)
			{
				fieldNames += string.Format("{0}HeatName",comma);
				 string _val = HeatName;
				_val=_val?.Replace("'","''");
				fieldValues += _val == null ? string.Format("{0}null",comma) : string.Format("{0}'{1}'",comma,_val);
				comma = ",";
			}
			if (HeatEventTypeIdDirty)
			{
				fieldNames += string.Format("{0}HeatEventTypeId",comma);
				fieldValues += string.Format("{0}{1}",comma,_HeatEventTypeId);
				comma = ",";
			}
			if (LadleNameDirty)
			{
				fieldNames += string.Format("{0}LadleName",comma);
				 string _val = LadleName;
				_val=_val?.Replace("'","''");
				fieldValues += _val == null ? string.Format("{0}null",comma) : string.Format("{0}'{1}'",comma,_val);
				comma = ",";
			}
			if (LocationNameDirty)
			{
				fieldNames += string.Format("{0}LocationName",comma);
				 string _val = LocationName;
				_val=_val?.Replace("'","''");
				fieldValues += _val == null ? string.Format("{0}null",comma) : string.Format("{0}'{1}'",comma,_val);
				comma = ",";
			}
			if (TimestampDirty)
			{
				fieldNames += string.Format("{0}Timestamp",comma);
				// The time is written with the invariant culture in ISO form with milliseconds, so
				// the text does not depend on the machine's culture settings.
				fieldValues += string.Format("{0}'{1}'",comma,_Timestamp.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
				comma = ",";
			}
			if (DescriptionDirty)
			{
				fieldNames += string.Format("{0}Description",comma);
				 string _val = Description;
				_val=_val?.Replace("'","''");
				fieldValues += _val == null ? string.Format("{0}null",comma) : string.Format("{0}'{1}'",comma,_val);
				comma = ",";
			}
			if (CommentsDirty)
			{
				fieldNames += string.Format("{0}Comments",comma);
				 string _val = Comments;
				_val=_val?.Replace("'","''");
				fieldValues += _val == null ? string.Format("{0}null",comma) : string.Format("{0}'{1}'",comma,_val);
				comma = ",";
			}
			if (ValueDirty)
			{
				fieldNames += string.Format("{0}Value",comma);
				 string _val = Value;
				_val=_val?.Replace("'","''");
				fieldValues += _val == null ? string.Format("{0}null",comma) : string.Format("{0}'{1}'",comma,_val);
				comma = ",";
			}
			sql += fieldNames + ")";
			sql += fieldValues + ")";

			// comma becomes non-empty only after a column is added. A record with no dirty flags
			// therefore yields an empty string, not an INSERT with empty lists.
			return comma.Length > 0 ? sql : "";
		}

		/// <summary>
		/// Insert new HeatEvent record.
		/// </summary>
		/// <param name="database"></param>
		/// <returns></returns>
		public CommonLibrary.Database.InsertResults Insert(CommonLibrary.Database.Database database)
		{
			CommonLibrary.Database.InsertResults results = null;
			string sql = CreateInsert();
			// An empty statement skips the database and returns null.
			if (sql.Length > 0)
			{
				results = database.ExecuteInsert(sql);
				// Flags are cleared and snapshots refreshed only when at least one row was
				// reported inserted. On a null result or zero rows, the pending changes stay
				// marked for another attempt.
				if ( results != null && results.RowCount > 0 )
				{
				dirty = false;
				// Reset Dirty Flags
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

			return results;
		}
		
		/// <summary>
		/// Insert new HeatEvent record.
		/// </summary>
		/// <returns></returns>
		public CommonLibrary.Database.InsertResults Insert()
		{
			CommonLibrary.Database.InsertResults retVal = null;
			// Throws when no database was stored, instead of returning null.
			if ( this.mySQLObject != null)
				retVal = this.Insert(this.mySQLObject);
			else
				throw new System.Exception( "SQLObject is null");

			return retVal;
		}

		#endregion
	
		#region Update
		/// <summary>
		/// Generate SQL for Update
		/// </summary>
		/// <returns></returns>
		public string CreateUpdate()
		{
			string retVal = "";
			if (dirty)
			{
				// dirty is cleared here and set again by each column whose flag is set. If the
				// record-level flag was set but no column flag is, the method returns an empty
				// string and leaves dirty false. Calling it therefore changes object state, not
				// just text.
				dirty = false;
				string comma = "";
				string fieldValue = "";

				retVal = "UPDATE HeatEvent SET ";
				if (HeatEventIdDirty)
				{
					dirty = true;
				fieldValue = string.Format("{0}HeatEventId = {1}",comma,_HeatEventId);
				comma = ",";
					retVal += fieldValue;
				}

				if (HeatIdDirty)
				{
					dirty = true;
				fieldValue = string.Format("{0}HeatId = {1}",comma,_HeatId);
				comma = ",";
					retVal += fieldValue;
				}

				if (HeatNameDirty)
				{
					dirty = true;
					if (_HeatName == null)
					{
				fieldValue = string.Format("{0}HeatName = NULL",comma,_HeatName);
					}
					else
					{
						 string _val = HeatName;
						_val=_val.Replace("'","''");
				fieldValue = string.Format("{0}HeatName = '{1}'",comma,_val);
					}
				comma = ",";
					retVal += fieldValue;
				}

				if (HeatEventTypeIdDirty)
				{
					dirty = true;
				fieldValue = string.Format("{0}HeatEventTypeId = {1}",comma,_HeatEventTypeId);
				comma = ",";
					retVal += fieldValue;
				}

				if (LadleNameDirty)
				{
					dirty = true;
					if (_LadleName == null)
					{
				fieldValue = string.Format("{0}LadleName = NULL",comma,_LadleName);
					}
					else
					{
						 string _val = LadleName;
						_val=_val.Replace("'","''");
				fieldValue = string.Format("{0}LadleName = '{1}'",comma,_val);
					}
				comma = ",";
					retVal += fieldValue;
				}

				if (LocationNameDirty)
				{
					dirty = true;
					if (_LocationName == null)
					{
				fieldValue = string.Format("{0}LocationName = NULL",comma,_LocationName);
					}
					else
					{
						 string _val = LocationName;
						_val=_val.Replace("'","''");
				fieldValue = string.Format("{0}LocationName = '{1}'",comma,_val);
					}
				comma = ",";
					retVal += fieldValue;
				}

				if (TimestampDirty)
				{
					dirty = true;
					// Here the time sentinel becomes NULL rather than a formatted value.
					if (_Timestamp == Constants.UNDEFINEDTIME)
					{
				fieldValue = string.Format("{0}Timestamp = NULL",comma,_Timestamp);
					}
					else
					{
				fieldValue = string.Format("{0}Timestamp = '{1}'",comma,_Timestamp.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
					}
				comma = ",";
					retVal += fieldValue;
				}

				if (DescriptionDirty)
				{
					dirty = true;
					if (_Description == null)
					{
				fieldValue = string.Format("{0}Description = NULL",comma,_Description);
					}
					else
					{
						 string _val = Description;
						_val=_val.Replace("'","''");
				fieldValue = string.Format("{0}Description = '{1}'",comma,_val);
					}
				comma = ",";
					retVal += fieldValue;
				}

				if (CommentsDirty)
				{
					dirty = true;
					if (_Comments == null)
					{
				fieldValue = string.Format("{0}Comments = NULL",comma,_Comments);
					}
					else
					{
						 string _val = Comments;
						_val=_val.Replace("'","''");
				fieldValue = string.Format("{0}Comments = '{1}'",comma,_val);
					}
				comma = ",";
					retVal += fieldValue;
				}

				if (ValueDirty)
				{
					dirty = true;
					if (_Value == null)
					{
				fieldValue = string.Format("{0}Value = NULL",comma,_Value);
					}
					else
					{
						 string _val = Value;
						_val=_val.Replace("'","''");
				fieldValue = string.Format("{0}Value = '{1}'",comma,_val);
					}
				comma = ",";
					retVal += fieldValue;
				}


				retVal += " WHERE ";
				// The row is located by the snapshot id when there is one, so changing HeatEventId
				// moves the row. Loaded with id 5 and then set to 9, the record gives SET
				// HeatEventId = 9 WHERE HeatEventId = 5. Without a snapshot the current id is
				// used.
				fieldValue = string.Format("HeatEventId = {0}",_HeatEventId_ORIG != Constants.UNDEFINEDINT ? _HeatEventId_ORIG : _HeatEventId);
				retVal += fieldValue;

			}
			if (!dirty)
			{
				retVal = "";
			}
			return retVal;
		}


		/// <summary>
		/// Update HeatEvent record.
		/// </summary>
		/// <param name="database"></param>
		/// <returns></returns>
		public bool Update(CommonLibrary.Database.Database database)
		{
			bool retVal = true;
			string sql = CreateUpdate();
			if (sql.Length > 0)
			{
				// Returns true when there is nothing to write; otherwise it is true only if at
				// least one row was updated.
				retVal = database.ExecuteUpdate(sql) > 0 ? true : false;
				if (retVal) {
				dirty = false;
				// The id snapshot is refreshed along with the rest, so the next update targets the
				// new id.
				_HeatEventId_ORIG = _HeatEventId;
				// Reset Dirty Flags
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

			return retVal;
		}
		
		/// <summary>Update HeatEvent using stored SQLObject .
		/// </summary>
		/// <returns></returns>
		public bool Update()
		{
			bool retVal = false;
			// Throws when no database was stored.
			if ( this.mySQLObject != null)
				retVal = Update(this.mySQLObject);
			else
				throw new System.Exception( "SQLObject is null");

			return retVal;
		}
		
		/// <summary>
		/// Update using a WHERE clause... this can be very dangerous.
		/// </summary>
		/// <param name="database"></param>
		/// <param name="where"></param>
		/// <returns></returns>
		public bool Update(CommonLibrary.Database.Database database, string where)
		{
			// Picks columns by comparing current values with the snapshots, not by dirty flags, so
			// setting a column back to its old value writes nothing. Strings are compared by
			// value. It neither clears flags nor refreshes snapshots.
			bool retVal = true;
			string comma = "";
			string fieldValue = "";

			string sql = "UPDATE HeatEvent SET ";
			if ( this.HeatEventId != _HeatEventId_ORIG )
			{
				fieldValue = string.Format("{0}HeatEventId = {1}",comma,_HeatEventId);
				comma = ",";
					sql += fieldValue;
			}
			if ( this.HeatId != _HeatId_ORIG )
			{
				fieldValue = string.Format("{0}HeatId = {1}",comma,_HeatId);
				comma = ",";
					sql += fieldValue;
			}
			if ( this.HeatName != _HeatName_ORIG )
			{
				 string _val = HeatName;
				_val=_val?.Replace("'","''");
				fieldValue = _val == null ? string.Format("{0}HeatName = NULL",comma) : string.Format("{0}HeatName = '{1}'",comma,_val);
				comma = ",";
					sql += fieldValue;
			}
			if ( this.HeatEventTypeId != _HeatEventTypeId_ORIG )
			{
				fieldValue = string.Format("{0}HeatEventTypeId = {1}",comma,_HeatEventTypeId);
				comma = ",";
					sql += fieldValue;
			}
			if ( this.LadleName != _LadleName_ORIG )
			{
				 string _val = LadleName;
				_val=_val?.Replace("'","''");
				fieldValue = _val == null ? string.Format("{0}LadleName = NULL",comma) : string.Format("{0}LadleName = '{1}'",comma,_val);
				comma = ",";
					sql += fieldValue;
			}
			if ( this.LocationName != _LocationName_ORIG )
			{
				 string _val = LocationName;
				_val=_val?.Replace("'","''");
				fieldValue = _val == null ? string.Format("{0}LocationName = NULL",comma) : string.Format("{0}LocationName = '{1}'",comma,_val);
				comma = ",";
					sql += fieldValue;
			}
			if ( this.Timestamp != _Timestamp_ORIG )
			{
				// Unlike CreateUpdate, this always formats the time, including the sentinel.
				fieldValue = string.Format("{0}Timestamp = '{1}'",comma,_Timestamp.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
				comma = ",";
					sql += fieldValue;
			}
			if ( this.Description != _Description_ORIG )
			{
				 string _val = Description;
				_val=_val?.Replace("'","''");
				fieldValue = _val == null ? string.Format("{0}Description = NULL",comma) : string.Format("{0}Description = '{1}'",comma,_val);
				comma = ",";
					sql += fieldValue;
			}
			if ( this.Comments != _Comments_ORIG )
			{
				 string _val = Comments;
				_val=_val?.Replace("'","''");
				fieldValue = _val == null ? string.Format("{0}Comments = NULL",comma) : string.Format("{0}Comments = '{1}'",comma,_val);
				comma = ",";
					sql += fieldValue;
			}
			if ( this.Value != _Value_ORIG )
			{
				 string _val = Value;
				_val=_val?.Replace("'","''");
				fieldValue = _val == null ? string.Format("{0}Value = NULL",comma) : string.Format("{0}Value = '{1}'",comma,_val);
				comma = ",";
					sql += fieldValue;
			}
			// A where that already starts with WHERE, in any case, is appended as is; otherwise
			// WHERE is added in front of it. A blank where adds no WHERE clause, so the update
			// applies to every row. Example: where "HeatId = 3" ends the statement with WHERE
			// HeatId = 3.
			sql += ((string.IsNullOrWhiteSpace(where) || where.TrimStart().StartsWith("WHERE", StringComparison.OrdinalIgnoreCase)) ? " " : " WHERE ") + where;
			// With no changed column, no SQL runs and the method returns true.
			if (comma.Length > 0)
			{
				retVal = database.ExecuteUpdate(sql) > 0 ? true : false;			
			}
			return retVal;
		}
		#endregion

		#region InsertOrUpdate 

		/// <summary>
		/// Insert/Update data record.
		/// </summary>
		/// <param name="database"></param>
		/// <returns></returns>
		public CommonLibrary.Database.InsertResults InsertOrUpdate(CommonLibrary.Database.Database database)
		{
			CommonLibrary.Database.InsertResults retVal = null;
			// recexist is true when no row with the current id is counted, which sends the record
			// down the insert path. It also stays true if the count query returns no rows.
			bool recexist = true;

			// Look to see if the key exists
			string SQL = string.Format( "SELECT COUNT(*) FROM HeatEvent ");
			SQL += " WHERE ";
			// Looks up the current HeatEventId, not the snapshot.
			SQL += string.Format( string.Format("HeatEventId = {0} ",HeatEventId));
			DataTable results = database.ExecuteSelect(SQL);
			if (results.Rows.Count > 0)
				recexist = (Convert.ToInt32(results.Rows[0][0]) > 0 ? false : true);	

			if (recexist)
			{
				// record does not exist, do an insert
				retVal = Insert(database);
				// When the insert results carry a valid identity, the generated key becomes both
				// the current and the snapshot id, so later updates and deletes target the new
				// row.
				if (retVal != null && retVal.IdentityValid())
				{
					// Update Identity
				_HeatEventId = retVal.Identity32.Value;
					_HeatEventId_ORIG = _HeatEventId;
				}
				if ( retVal != null && retVal.RowCount > 0 )
				{
				dirty = false;
				}
			}
			else
			{
				// record does exist, do an update
				if (Update(database))
				{
					retVal = new CommonLibrary.Database.InsertResults(1);
					dirty = false;
				}
				else
					retVal = new CommonLibrary.Database.InsertResults(0);
			}


			return retVal;
		}

		/// <summary>
		/// Use SQLObject to Insert/Update.
		/// </summary>
		/// <returns></returns>
		public CommonLibrary.Database.InsertResults InsertOrUpdate()
		{
			CommonLibrary.Database.InsertResults retVal = null;
			if ( this.mySQLObject != null)
				retVal = InsertOrUpdate(this.mySQLObject);
			else
				throw new System.Exception( "SQLObject is null");

			return retVal;
		}




		#endregion

		#region Delete
	
		/// <summary>
		/// Generate the Delete SQL.
		/// </summary>
		/// <returns></returns>
		public string CreateDelete()
		{
	
			// Builds a single-row delete keyed by the snapshot id when one exists, otherwise by
			// the current id; this is the same rule CreateUpdate uses.
			string sql = "DELETE FROM HeatEvent ";
			string retVal = "";
			sql += " WHERE ";
			retVal = string.Format("HeatEventId = {0}",_HeatEventId_ORIG != Constants.UNDEFINEDINT ? _HeatEventId_ORIG : _HeatEventId);
			sql += retVal;
			return sql;
		}
		
		/// <summary>
		/// Delete HeatEvent record.
		/// </summary>
		/// <param name="database"></param>
		/// <returns></returns>
		public bool Delete(CommonLibrary.Database.Database database)
		{
			bool retVal = true;
			string sql = CreateDelete();
			if (sql.Length > 0)
			{
				// True only when at least one row was deleted. The object's fields and flags are
				// left untouched.
				retVal = database.ExecuteDelete(sql) > 0 ? true : false;			
			}
			return retVal;
		}
		
		/// <summary>
		/// Delete HeatEvent record.
		/// </summary>
		/// <returns></returns>
		public bool Delete()
		{
			bool retVal = false;
			if ( this.mySQLObject != null)
				retVal = this.Delete(this.mySQLObject);
			else
				throw new System.Exception( "SQLObject is null");

			return retVal;
		}

		/// <summary>
		/// Delete HeatEvent records.
		/// </summary>
		/// <param name="database"></param>
		/// <param name="where"></param>
		/// <returns></returns>
		public static bool Delete(CommonLibrary.Database.Database database, string where)
		{
			// where is placed after WHERE as raw SQL, so it must hold only the condition. It runs
			// against the given database, not a stored one.
			bool retVal = true;

			string sql = string.Format("DELETE FROM HeatEvent WHERE {0}",where);
			if (sql.Length > 0)
			{
				retVal = database.ExecuteDelete(sql) > 0 ? true : false;			
			}
			return retVal;
		}
		
		/// <summary>
		/// Delete HeatEvent records using the stored SQLObject.
		/// </summary>
		/// <param name="where"></param>
		/// <returns></returns>
		public bool Delete(string where)
		{
			bool retVal = false;
			// Throws when no database was stored; otherwise it passes where to the static
			// overload.
			if ( this.mySQLObject != null)
				retVal = Delete(this.mySQLObject, where);
			else
				throw new System.Exception( "SQLObject is null");

			return retVal;
		}

		#endregion
		#endregion

		#region Resolve Columns

        /// <summary>
        /// Use this method to resolve incoming columns and push the data into the appropriate slots.
        /// This method sets up in instance column lookup by matching the incoming column name with the name provided.
        /// The protocol is this, first compare the column name to the provided column. if it matches, use it, If it does not,
        /// compare it to the column list provided.  If it also does not match, you are obligated to convert the column, (split Fn_1 
        /// away from the source column for example).  If the incoming column contains a known alias, replace it with the known column name.
        /// </summary>
        /// <param name="sourceRow">Source Data Row</param>
        /// <param name="aliases">a provided array of tuples of column aliases</param>
        /// <returns></returns>
        public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
        {
            string currColumn = "";
            Dictionary<string, string> myLookup = new Dictionary<string, string>();

            // The positional match is tried only when the table has more columns than the ten
            // expected, for example a joined result. Otherwise the alias route below is used
            // directly.
            if (sourceRow.Table.Columns.Count > ColumnNames.Length)
            {
                int j = 0; 
                int columnCount = sourceRow.Table.Columns.Count; 
                int j2 = 0; 
                int columnNamesLength = ColumnNames.Length;
                // j walks the table's columns and j2 walks the expected names. A match is a table
                // column name that starts with the expected name after alias substitution, so all
                // ten must appear one after another and in ColumnNames order.
                while (j < columnCount && j2 < columnNamesLength)
                {
                    currColumn = GetAlias(aliases, ColumnNames[j2]);
                    if (sourceRow.Table.Columns[j].ColumnName.StartsWith(currColumn))
                    {
                        myLookup.Add(ColumnNames[j2], sourceRow.Table.Columns[j].ColumnName);
                        j++;
                        j2++;
                    }
                    else
                    {
                        // On a mismatch the partial run is discarded. The table column is skipped
                        // only if it failed against the first expected name; otherwise it is
                        // retried as the possible start of a new run. Example: with columns X,
                        // HeatEventId, HeatId and so on through Value (eleven in all), X fails at
                        // j2 0 and is skipped, then the next ten match and j2 reaches 10.
                        if (j2 == 0) j++;
                        j2 = 0;
                        myLookup.Clear();
                    }
                }
                // A run cut off by the end of the table is discarded, so a partial match never
                // survives.
                if (j2 != ColumnNames.Length)
                {
                    myLookup.Clear();
                }

            }

            // go the alias route here.
            if (myLookup.Count == 0)
            {
                // Fallback: each expected name maps to its alias, or to itself, without checking
                // that the table has such a column. The constructors perform that check before
                // reading.
                foreach (string column in ColumnNames)
                {
                    myLookup.Add(column, GetAlias(aliases, column));
                }
            }

            return myLookup;
        }


        /// <summary>
        /// Returns Item2 of the first tuple whose Item1 equals the name exactly and
        /// case-sensitively. The name comes back unchanged when aliases is null or has no such
        /// tuple. Example: the tuple (Timestamp, EventTime) turns Timestamp into EventTime.
        /// </summary>
        public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
        {
            if (aliases != null)
            {
                Tuple<string, string> item = Array.Find(aliases, x => x.Item1 == columnName);
                columnName = item != null ? item.Item2 : columnName;
            }
            return columnName;
        }

		#endregion
	}
}
