using CommonLibrary;
using CommonLibrary.Database;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
namespace SYTENEX.REF.Models
{
	/// <summary>
	/// Class <c>Location</c> is auto generated.
	/// This is a working Class that contains functions for every primary key defined in the SQL table.
	/// The class also is able to run all insert,update and delete SQL commands using the matching
	/// field names in the SQL table.
	/// </summary>
	public class Location
	{	
		/// <summary>
		/// Property <c>dirty</c> is used to track
		/// that at least one setter has been
		/// called and a field has been modified.
		/// </summary>
		private bool dirty = false;
		/// <summary>
		/// Property <c>mySQLObject</c> is a 
		/// CommonLibrary object that returns
		/// data from the database in the form
		/// of a <c>DataRow</c> Object. It can
		/// be initiated at the construction of
		/// the object.
		/// </summary>
		private Database? mySQLObject = null;
		/// <summary>
		/// Property <c>markForDelete</c> is used to track
		/// if the object is being used when it has been
		/// marked for deletion.
		/// </summary>
		private bool markForDelete = false;
		/// <summary>
		/// Property <c>LocationIdDirty</c> is used to track
		/// the setter has been called and a specific field has been modified. Used
		/// when building SQL Update statements only send fields that have
		/// been modified.
		/// </summary>
		private bool LocationIdDirty;
		/// <summary>
		/// Property <c>RootTypeIdDirty</c> is used to track
		/// the setter has been called and a specific field has been modified. Used
		/// when building SQL Update statements only send fields that have
		/// been modified.
		/// </summary>
		private bool RootTypeIdDirty;
		/// <summary>
		/// Property <c>LocationNameDirty</c> is used to track
		/// the setter has been called and a specific field has been modified. Used
		/// when building SQL Update statements only send fields that have
		/// been modified.
		/// </summary>
		private bool LocationNameDirty;
		/// <summary>
		/// Property <c>_IsActive</c> is the current
		/// value of the IsActive column.
		/// </summary>
		private bool _IsActive = false;
		/// <summary>
		/// Property <c>_IsActive_ORIG</c> is the original
		/// value when the class is instantiated. It allows
		/// looking for modifications between the original
		/// load and the current values.
		/// </summary>
		private bool _IsActive_ORIG = false;
		/// <summary>
		/// Property <c>IsActiveDirty</c> is used to track
		/// the setter has been called and a specific field has been modified. Used
		/// when building SQL Update statements only send fields that have
		/// been modified.
		/// </summary>
		private bool IsActiveDirty;
		/// <summary>
		/// Property <c>_LocationTypeId</c> is nullable in SQL
		/// and starts out as null.
		/// </summary>
		private int? _LocationTypeId;
		/// <summary>
		/// Property <c>_LocationTypeId_ORIG</c> is the original
		/// value when the class is instantiated. It allows
		/// looking for modifications between the original
		/// load and the current values.
		/// </summary>
		private int? _LocationTypeId_ORIG;
		/// <summary>
		/// Property <c>LocationTypeIdDirty</c> is used to track
		/// the setter has been called and a specific field has been modified. Used
		/// when building SQL Update statements only send fields that have
		/// been modified.
		/// </summary>
		private bool LocationTypeIdDirty;
		/// <summary>
		/// Property <c>_SortOrder</c> is nullable in SQL
		/// and starts out as null.
		/// </summary>
		private int? _SortOrder;
		/// <summary>
		/// Property <c>_SortOrder_ORIG</c> is the original
		/// value when the class is instantiated. It allows
		/// looking for modifications between the original
		/// load and the current values.
		/// </summary>
		private int? _SortOrder_ORIG;
		/// <summary>
		/// Property <c>SortOrderDirty</c> is used to track
		/// the setter has been called and a specific field has been modified. Used
		/// when building SQL Update statements only send fields that have
		/// been modified.
		/// </summary>
		private bool SortOrderDirty;
		/// <summary>
		/// Property <c>_TemporaryHeatId</c> is nullable in SQL
		/// and starts out as null.
		/// </summary>
		private int? _TemporaryHeatId;
		/// <summary>
		/// Property <c>_TemporaryHeatId_ORIG</c> is the original
		/// value when the class is instantiated. It allows
		/// looking for modifications between the original
		/// load and the current values.
		/// </summary>
		private int? _TemporaryHeatId_ORIG;
		/// <summary>
		/// Property <c>TemporaryHeatIdDirty</c> is used to track
		/// the setter has been called and a specific field has been modified. Used
		/// when building SQL Update statements only send fields that have
		/// been modified.
		/// </summary>
		private bool TemporaryHeatIdDirty;
		/// <summary>
		/// Property <c>ColumnNames</c> is an array of
		/// the table columns.
		/// </summary>
		private string[] ColumnNames = {"LocationId","RootTypeId","LocationName","IsActive","LocationTypeId","SortOrder","TemporaryHeatId"};
		/// <summary>
		/// Property <c>LocationNameMaxLength</c> is from
		/// the SQL column length
		/// </summary>
		public static readonly int LocationNameMaxLength = 50;
		/// <summary>
		/// Property <c>_LocationId</c> is a primary key and
		/// in SQL the column is not nullable. Sets the
		/// initial value to the constant UNDEFINEDINT.
		/// </summary>
		private int _LocationId = Constants.UNDEFINEDINT;
		/// <summary>
		/// Property <c>_LocationId_ORIG</c> is the original
		/// value when the class is instantiated. It allows
		/// looking for modifications between the original
		/// load and the current values.
		/// </summary>
		private int _LocationId_ORIG = Constants.UNDEFINEDINT;
		/// <summary>
		/// Property <c>_RootTypeId</c> is not nullable
		/// in SQL. Sets the
		/// initial value to the constant UNDEFINEDINT.
		/// </summary>
		private int _RootTypeId = Constants.UNDEFINEDINT;
		/// <summary>
		/// Property <c>_RootTypeId_ORIG</c> is the original
		/// value when the class is instantiated. It allows
		/// looking for modifications between the original
		/// load and the current values.
		/// </summary>
		private int _RootTypeId_ORIG = Constants.UNDEFINEDINT;
		/// <summary>
		/// Property <c>_LocationName</c> is not nullable
		/// in SQL. Sets the
		/// initial value to the constant UNDEFINEDSTRING.
		/// </summary>
		private string _LocationName = Constants.UNDEFINEDSTRING;
		/// <summary>
		/// Property <c>_LocationName_ORIG</c> is the original
		/// value when the class is instantiated. It allows
		/// looking for modifications between the original
		/// load and the current values.
		/// </summary>
		private string _LocationName_ORIG = Constants.UNDEFINEDSTRING;
		/// <summary>
		/// Property <c>Dirty</c>
		/// boolean to determine if the data object has
		/// been changed using one of the setters
		/// </summary>
		private bool Dirty {
			get {
				return dirty;
			}
		} // Dirty
		/// <summary>
		/// Property <c>MarkForDelete</c>
		/// boolean to determine if the data object has
		/// been marked for deletion.
		/// </summary>
		private bool MarkForDelete {
			get {
				return markForDelete;
			} set {
				markForDelete = value;
			}
		} // MarkForDelete
		/// <summary>
		/// Parameter <c>LocationId</c>
		/// This is the record primary key.
		/// Set the value before calling data manipulation functions like
		/// Insert,Select ...
		/// </summary>
		public int LocationId {
			get {
				return _LocationId;
			}
			set {
				_LocationId = value;
			dirty = true;
			LocationIdDirty = true;
			}
		} // LocationId
		/// <summary>
		/// Parameter <c>RootTypeId</c>
		/// </summary>
		public int RootTypeId {
			get {
				return _RootTypeId;
			}
			set {
				_RootTypeId = value;
			dirty = true;
			RootTypeIdDirty = true;
			}
		} // RootTypeId
		/// <summary>
		/// Parameter <c>LocationName</c>
		/// </summary>
		public string LocationName {
			get {
				return _LocationName;
			}
			set {
				_LocationName = value.Left(50);
			dirty = true;
			LocationNameDirty = true;
			}
		} // LocationName
		/// <summary>
		/// Parameter <c>IsActive</c>
		/// </summary>
		public bool IsActive {
			get {
				return _IsActive;
			}
			set {
				_IsActive = value;
			dirty = true;
			IsActiveDirty = true;
			}
		} // IsActive
		/// <summary>
		/// Parameter <c>LocationTypeId</c>
		/// </summary>
		public int? LocationTypeId {
			get {
				return _LocationTypeId;
			}
			set {
				_LocationTypeId = value;
			dirty = true;
			LocationTypeIdDirty = true;
			}
		} // LocationTypeId
		/// <summary>
		/// Parameter <c>SortOrder</c>
		/// </summary>
		public int? SortOrder {
			get {
				return _SortOrder;
			}
			set {
				_SortOrder = value;
			dirty = true;
			SortOrderDirty = true;
			}
		} // SortOrder
		/// <summary>
		/// Parameter <c>TemporaryHeatId</c>
		/// </summary>
		public int? TemporaryHeatId {
			get {
				return _TemporaryHeatId;
			}
			set {
				_TemporaryHeatId = value;
			dirty = true;
			TemporaryHeatIdDirty = true;
			}
		} // TemporaryHeatId
		/// <summary>
		/// Property <c>Location</c>
		/// This is the default Class constructor.
		/// </summary>
		public Location() {
		} // constructor Location
		/// <summary>
		/// Property <c>Location</c>
		/// Build from CommonLibrary Database object. This allows reusing
		/// a database connection instead of making a new one since
		/// the default is a pooled connection. This is a secound constructor.
		/// </summary>
		/// <param name="database">is a CommonLibrary.Database connection object</param>
		public Location(Database database) {
			mySQLObject = database;
		} // constructor Location
		/// <summary>
		/// Property <c>Location</c>
		/// Copy a Location object. This Constructor accepts another Location object.
		/// </summary>
		/// <param name="source">Location</param>
		public Location(Location source) {
			_LocationId = source.LocationId;
			_LocationId_ORIG = _LocationId;
			_RootTypeId = source.RootTypeId;
			_RootTypeId_ORIG = _RootTypeId;
			_LocationName = source.LocationName;
			_LocationName_ORIG = _LocationName;
			_IsActive = source.IsActive;
			_IsActive_ORIG = _IsActive;
			_LocationTypeId = source.LocationTypeId;
			_LocationTypeId_ORIG = _LocationTypeId;
			_SortOrder = source.SortOrder;
			_SortOrder_ORIG = _SortOrder;
			_TemporaryHeatId = source.TemporaryHeatId;
			_TemporaryHeatId_ORIG = _TemporaryHeatId;
			mySQLObject = source.mySQLObject;
		} // constructor Location
		// Build Data Constructor
		/// <summary>
		/// Property <c>Location</c>
		/// Loads the object from a DataRow, mapping the columns through the aliases.
		/// </summary>
		/// <param name="sourceRow">DataRow</param>
		/// <param name="aliases">Tuple<string,string>[]</string,string></param>
		public Location(DataRow sourceRow, params Tuple<string,string>[] aliases) {
			string column_name = "";
			Dictionary<string,string> columns = ResolveColumns(sourceRow, aliases);
			if (columns != null) {
			columns.TryGetValue("LocationId", out column_name);
			// Validate Column Name
			if (sourceRow.Table.Columns[column_name] != null) {
			_LocationId = sourceRow.Field<int>(column_name);
			}
			_LocationId_ORIG = _LocationId;
			columns.TryGetValue("RootTypeId", out column_name);
			// Validate Column Name
			if (sourceRow.Table.Columns[column_name] != null) {
			_RootTypeId = sourceRow.Field<int>(column_name);
			}
			_RootTypeId_ORIG = _RootTypeId;
			columns.TryGetValue("LocationName", out column_name);
			// Validate Column Name
			if (sourceRow.Table.Columns[column_name] != null) {
			_LocationName = sourceRow.Field<string>(column_name);
			}
			_LocationName_ORIG = _LocationName;
			columns.TryGetValue("IsActive", out column_name);
			// Validate Column Name
			if (sourceRow.Table.Columns[column_name] != null) {
			_IsActive = sourceRow.Field<bool>(column_name);
			}
			_IsActive_ORIG = _IsActive;
			columns.TryGetValue("LocationTypeId", out column_name);
			// Validate Column Name
			if (sourceRow.Table.Columns[column_name] != null) {
			_LocationTypeId = sourceRow.Field<int?>(column_name);
			}
			_LocationTypeId_ORIG = _LocationTypeId;
			columns.TryGetValue("SortOrder", out column_name);
			// Validate Column Name
			if (sourceRow.Table.Columns[column_name] != null) {
			_SortOrder = sourceRow.Field<int?>(column_name);
			}
			_SortOrder_ORIG = _SortOrder;
			columns.TryGetValue("TemporaryHeatId", out column_name);
			// Validate Column Name
			if (sourceRow.Table.Columns[column_name] != null) {
			_TemporaryHeatId = sourceRow.Field<int?>(column_name);
			}
			_TemporaryHeatId_ORIG = _TemporaryHeatId;
			}
		} // constructor Location
		/// <summary>
		/// Property <c>Location</c>
		/// Loads the object from a DataRow, mapping the columns through the aliases,
		/// and keeps the CommonLibrary.Database object.
		/// </summary>
		/// <param name="database">Database</param>
		/// <param name="sourceRow">DataRow</param>
		/// <param name="aliases">Tuple<string,string>[]</string,string></param>
		public Location(Database database, DataRow sourceRow, params Tuple<string,string>[] aliases) {
			string column_name = "";
			Dictionary<string,string> columns = ResolveColumns(sourceRow, aliases);
			if (columns != null) {
			mySQLObject = database;
			columns.TryGetValue("LocationId", out column_name);
			// Validate Column Name
			if (sourceRow.Table.Columns[column_name] != null) {
			_LocationId = sourceRow.Field<int>(column_name);
			}
			_LocationId_ORIG = _LocationId;
			columns.TryGetValue("RootTypeId", out column_name);
			// Validate Column Name
			if (sourceRow.Table.Columns[column_name] != null) {
			_RootTypeId = sourceRow.Field<int>(column_name);
			}
			_RootTypeId_ORIG = _RootTypeId;
			columns.TryGetValue("LocationName", out column_name);
			// Validate Column Name
			if (sourceRow.Table.Columns[column_name] != null) {
			_LocationName = sourceRow.Field<string>(column_name);
			}
			_LocationName_ORIG = _LocationName;
			columns.TryGetValue("IsActive", out column_name);
			// Validate Column Name
			if (sourceRow.Table.Columns[column_name] != null) {
			_IsActive = sourceRow.Field<bool>(column_name);
			}
			_IsActive_ORIG = _IsActive;
			columns.TryGetValue("LocationTypeId", out column_name);
			// Validate Column Name
			if (sourceRow.Table.Columns[column_name] != null) {
			_LocationTypeId = sourceRow.Field<int?>(column_name);
			}
			_LocationTypeId_ORIG = _LocationTypeId;
			columns.TryGetValue("SortOrder", out column_name);
			// Validate Column Name
			if (sourceRow.Table.Columns[column_name] != null) {
			_SortOrder = sourceRow.Field<int?>(column_name);
			}
			_SortOrder_ORIG = _SortOrder;
			columns.TryGetValue("TemporaryHeatId", out column_name);
			// Validate Column Name
			if (sourceRow.Table.Columns[column_name] != null) {
			_TemporaryHeatId = sourceRow.Field<int?>(column_name);
			}
			_TemporaryHeatId_ORIG = _TemporaryHeatId;
			}
		} // constructor Location
		/// <summary>
		/// Method <c>SelectOne</c>
		/// Static function that returns a single record object based on the table primary key
		/// passed to the function. This will check against the specified parms
		/// if element exits. Return null when not found.
		/// </summary>
		/// <param name="database">Database</param>
		/// <param name="LocationId">int</param>
		/// <returns>Location</returns>
		public static Location? SelectOne(Database database,int LocationId) {
			Location? result = null;
			string sQL = "SELECT * FROM Location WHERE ";
			sQL += $"LocationId = {LocationId}";
			DataTable dataTable = database.ExecuteSelect(sQL);
			if (dataTable.Rows.Count > 0) {
				result = new Location(dataTable.Rows[0]);
				result.mySQLObject = database;
			}
			return result;
		} //  SelectOne
		/// <summary>
		/// Method <c>SelectMax</c>
		/// Static function that returns max record object based on the table column/columns.
		/// This will check against the specified parms and return null when not found.
		/// </summary>
		/// <param name="database">Database</param>
		/// <returns>Location</returns>
		public static Location? SelectMax(Database database) {
			Location? result = null;
			string sQL = "SELECT * FROM Location WHERE LocationId = (SELECT MAX(LocationId) FROM Location) ";
			DataTable dataTable = database.ExecuteSelect(sQL);
			if (dataTable.Rows.Count > 0) {
				result = new Location(dataTable.Rows[0]);
				result.mySQLObject = database;
			}
			return result;
		} //  SelectMax
		/// <summary>
		/// Method <c>SelectMany</c>
		/// Static function that builds multiple object list that can be accessed index or enumerated. This will check against the
		/// <param name="database">Database object</param>
		/// optional <paramref name="where"/> clause string (must) contain valid SQL Code,
		/// <param name="where"></param>optional <paramref name="orderBy"/> clause string (must) contain valid SQL Code,
		/// <param name="orderBy"></param>optional <paramref name="rowCount"/> integer to limit the number of rows returned, 
		/// <param name="rowCount"></param>
		/// </summary>
		/// <returns>List<Location>.</Location></returns>
		public static List<Location> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0) {
			List<Location> locationList = new List<Location>();
			string sQL = "";
			
			if (rowCount > 0) {
				if (where.Length > 0) {
					sQL = $"SELECT TOP {rowCount} * FROM Location WHERE {where}";
				} else {
					sQL = $"SELECT TOP {rowCount} * FROM Location";
				}
			} else if (where.Length > 0) {
				sQL = $"SELECT * FROM Location WHERE {where}";
			} else {
				sQL = $"SELECT * FROM Location";
			}

			if (orderBy.Length > 0) {
				sQL += $" ORDER BY {orderBy}";
			}
			DataTable dataTable = database.ExecuteSelect(sQL);
			foreach (DataRow dataRow in dataTable.Rows) {
				Location location = new Location(dataRow);
				location.mySQLObject = database;
				locationList.Add(location);
			}
			return locationList;
		} //  SelectMany
		/// <summary>
		/// Method <c>SelectManyDictionary</c>
		/// This function will call the SelectMany function above and build a dictionary
		/// object from the list object returned.
		/// </summary>
		/// <param name="database">Database</param>
		/// <param name="@where">(optional) string.</param>
		/// <param name="orderBy">(optional) string.</param>
		/// <param name="rowCount">(optional) int.</param>
		/// <returns>Dictionary<int, Location></int, Location></returns>
		public static Dictionary<int, Location> SelectManyDictionary(Database database, string where = "", string orderBy = "", int rowCount = 0) {
			List<Location> locationList = SelectMany(database, where, orderBy, rowCount);
			return locationList.ToDictionary(z => z.LocationId, z => z);
		} //  SelectManyDictionary
		/// <summary>
		/// Method <c>CreateInsert</c>
		/// This function builds an insert command based
		/// on dirty fields.
		/// </summary>
		/// <returns>string.</returns>
		public string CreateInsert() {
			string sql = "INSERT INTO Location";
			string columns = "(";
			string values = " VALUES (";
			string leadingComma = "";
			if (LocationIdDirty) {
				columns += $"{leadingComma}LocationId";
				values += $"{leadingComma}{LocationId}";
				leadingComma = ",";
			}
			if (RootTypeIdDirty) {
				columns += $"{leadingComma}RootTypeId";
				values += $"{leadingComma}{RootTypeId}";
				leadingComma = ",";
			}
			if (LocationNameDirty) {
				columns += $"{leadingComma}LocationName";
				// Fix Single Quote
				string workString_LocationName = LocationName;
				workString_LocationName = workString_LocationName?.Replace("'", "''");
				values += workString_LocationName == null ? $"{leadingComma}null" : $"{leadingComma}'{workString_LocationName}'";
				leadingComma = ",";
			}
			if (IsActiveDirty) {
				columns += $"{leadingComma}IsActive";
				if (IsActive) {
					values += $"{leadingComma}1";
				} else {
					values += $"{leadingComma}0";
				}
				leadingComma = ",";
			}
			if (LocationTypeIdDirty) {
				columns += $"{leadingComma}LocationTypeId";
				//Nullable Processing
				if (!LocationTypeId.HasValue) {
					values += $"{leadingComma}null";
				} else {
					values += $"{leadingComma}{LocationTypeId}";
				}
				leadingComma = ",";
			}
			if (SortOrderDirty) {
				columns += $"{leadingComma}SortOrder";
				//Nullable Processing
				if (!SortOrder.HasValue) {
					values += $"{leadingComma}null";
				} else {
					values += $"{leadingComma}{SortOrder}";
				}
				leadingComma = ",";
			}
			if (TemporaryHeatIdDirty) {
				columns += $"{leadingComma}TemporaryHeatId";
				//Nullable Processing
				if (!TemporaryHeatId.HasValue) {
					values += $"{leadingComma}null";
				} else {
					values += $"{leadingComma}{TemporaryHeatId}";
				}
				leadingComma = ",";
			}
			sql += columns + ")";
			sql += values + ")";
			return leadingComma.Length > 0 ? sql : "";
		}// Insert SQL
		/// <summary>
		/// Method <c>Insert</c>
		/// This function builds an insert command based
		/// on dirty fields, then returns an InsertResult object
		/// </summary>
		/// <returns>InsertResults</returns>
		public InsertResults? Insert(Database database) {
			InsertResults? results = null;
			string sQL = CreateInsert();
			if (sQL.Length > 0) {
				results = database.ExecuteInsert(sQL);
				if ((results != null) && (results.RowCount > 0)) {
					// All good --> reset dirty
					_LocationId_ORIG = _LocationId;
					_RootTypeId_ORIG = _RootTypeId;
					_LocationName_ORIG = _LocationName;
					_IsActive_ORIG = _IsActive;
					_LocationTypeId_ORIG = _LocationTypeId;
					_SortOrder_ORIG = _SortOrder;
					_TemporaryHeatId_ORIG = _TemporaryHeatId;
					dirty = false;
					LocationIdDirty = false;
					RootTypeIdDirty = false;
					LocationNameDirty = false;
					IsActiveDirty = false;
					LocationTypeIdDirty = false;
					SortOrderDirty = false;
					TemporaryHeatIdDirty = false;
				}
			}
			return results;
		}
		/// <summary>
		/// Method <c>Insert</c>
		/// This function builds an insert command based
		/// on dirty fields, then returns an InsertResult object. This overload
		/// uses a class based database object that was either set in the constructor
		/// or using the setter.
		/// </summary>
		/// <returns>InsertResults</returns>
		public InsertResults? Insert() {
			InsertResults? results = null;
			if (mySQLObject != null) {
				results = Insert(mySQLObject);
			} else {
				throw new Exception("SQLObject is null");
			}
			return results;
		}
		/// <summary>
		/// Method <c>CreateUpdate</c>
		/// This function builds an update command based
		/// on dirty fields.
		/// </summary>
		/// <returns>string.</returns>
		public string CreateUpdate() {
			string sql = "";
			if (dirty) {
				dirty = false;
				string comma = "";
				string where = "";
				sql = "UPDATE Location SET ";
				if (LocationIdDirty) {
					dirty = true;
					where = $"{comma}LocationId = {LocationId}";
					comma = ",";
					sql += where;
				}
				if (RootTypeIdDirty) {
					dirty = true;
					where = $"{comma}RootTypeId = {RootTypeId}";
					comma = ",";
					sql += where;
				}
				if (LocationNameDirty) {
					dirty = true;
					if (_LocationName == Constants.UNDEFINEDSTRING) {
						where = $"{comma}LocationName = NULL";
					} else {
						// Fix Single Quote
						string workString_LocationName = LocationName;
						workString_LocationName = workString_LocationName?.Replace("'", "''");
						where = workString_LocationName == null ? $"{comma}LocationName = NULL" : $"{comma}LocationName = '{workString_LocationName}'";
					}
					comma = ",";
					sql += where;
				}
				if (IsActiveDirty) {
					dirty = true;
					where = $"{comma}IsActive = {(IsActive ? 1 : 0)}";
					comma = ",";
					sql += where;
				}
				if (LocationTypeIdDirty) {
					dirty = true;
					//Nullable Processing
					if (!LocationTypeId.HasValue) {
						where = $"{comma}LocationTypeId = NULL";
					} else {
						where = $"{comma}LocationTypeId = {LocationTypeId}";
					}
					comma = ",";
					sql += where;
				}
				if (SortOrderDirty) {
					dirty = true;
					//Nullable Processing
					if (!SortOrder.HasValue) {
						where = $"{comma}SortOrder = NULL";
					} else {
						where = $"{comma}SortOrder = {SortOrder}";
					}
					comma = ",";
					sql += where;
				}
				if (TemporaryHeatIdDirty) {
					dirty = true;
					//Nullable Processing
					if (!TemporaryHeatId.HasValue) {
						where = $"{comma}TemporaryHeatId = NULL";
					} else {
						where = $"{comma}TemporaryHeatId = {TemporaryHeatId}";
					}
					comma = ",";
					sql += where;
				}
				sql += " WHERE ";
				where = $"LocationId = {(_LocationId_ORIG != Constants.UNDEFINEDINT ? _LocationId_ORIG : _LocationId)}";
				sql += where;
			}
			// Are there any dirty flags set.
			if (!dirty) {
				sql = "";
			}
			return sql;
		} // Update SQL
		/// <summary>
		/// Method <c>CommonLibrary.Database.Update</c>
		/// This function executes a Update SQL command and returns
		/// a true or false value if the row for the primary key was found
		/// and updated.
		/// </summary>
		/// <returns>bool</returns>
		public bool Update(Database database) {
			bool result = true;
			string sQL = CreateUpdate();
			if (sQL.Length > 0) {
				result = database.ExecuteUpdate(sQL) > 0;
				if (result) {
					// All good --> reset dirty
					_LocationId_ORIG = _LocationId;
					_RootTypeId_ORIG = _RootTypeId;
					_LocationName_ORIG = _LocationName;
					_IsActive_ORIG = _IsActive;
					_LocationTypeId_ORIG = _LocationTypeId;
					_SortOrder_ORIG = _SortOrder;
					_TemporaryHeatId_ORIG = _TemporaryHeatId;
					dirty = false;
					LocationIdDirty = false;
					RootTypeIdDirty = false;
					LocationNameDirty = false;
					IsActiveDirty = false;
					LocationTypeIdDirty = false;
					SortOrderDirty = false;
					TemporaryHeatIdDirty = false;
				}
			}
			return result;
		} // Update
		/// <summary>
		/// Method <c>CommonLibrary.Database.Update</c>
		/// This function executes a Update SQL command and returns
		/// a true or false value if the row for the primary key was found
		/// and updated.This overload uses a class based database object
		/// that was either set in the constructor or using the setter.
		/// </summary>
		/// <returns>bool</returns>
		public bool Update() {
			bool result = false;
			if (mySQLObject != null) {
				result = Update(mySQLObject);
			} else {
				throw new Exception("SQLObject is null");
			}
			return result;
		} // Update
		/// <summary>
		/// Method <c>CommonLibrary.Database.Update</c>
		/// This function executes a Update SQL command and returns
		/// a true or false value if the row for the primary key was found
		/// and updated. This overload a where clause. No need to make the object
		/// dirty using the setters.
		/// </summary>
		/// <param name="where">string.</param>
		/// <returns>bool</returns>
		public bool Update(Database database, string where) {
			bool result = true;
			string 
			comma = "";
			string sql = "";
			string updateWhere = "";
			sql = "UPDATE Location SET ";
			if (_LocationId != _LocationId_ORIG) {
				updateWhere = $"{comma}LocationId = {_LocationId}";
				comma = ",";
				sql += updateWhere;
			}
			if (_RootTypeId != _RootTypeId_ORIG) {
				updateWhere = $"{comma}RootTypeId = {_RootTypeId}";
				comma = ",";
				sql += updateWhere;
			}
			if (_LocationName != _LocationName_ORIG) {
				// Fix Single Quote
				string workString_LocationName = LocationName;
				workString_LocationName = workString_LocationName?.Replace("'", "''");
				updateWhere = workString_LocationName == null ? $"{comma}LocationName = NULL" : $"{comma}LocationName = '{workString_LocationName}'";
				comma = ",";
				sql += updateWhere;
			}
			if (_IsActive != _IsActive_ORIG) {
				updateWhere = $"{comma}IsActive = {(_IsActive ? 1 : 0)}";
				comma = ",";
				sql += updateWhere;
			}
			if (_LocationTypeId != _LocationTypeId_ORIG) {
				updateWhere = $"{comma}LocationTypeId = {(_LocationTypeId.HasValue ? _LocationTypeId.Value.ToString() : "NULL")}";
				comma = ",";
				sql += updateWhere;
			}
			if (_SortOrder != _SortOrder_ORIG) {
				updateWhere = $"{comma}SortOrder = {(_SortOrder.HasValue ? _SortOrder.Value.ToString() : "NULL")}";
				comma = ",";
				sql += updateWhere;
			}
			if (_TemporaryHeatId != _TemporaryHeatId_ORIG) {
				updateWhere = $"{comma}TemporaryHeatId = {(_TemporaryHeatId.HasValue ? _TemporaryHeatId.Value.ToString() : "NULL")}";
				comma = ",";
				sql += updateWhere;
			}
			sql += " " + where;
			if (comma.Length > 0) {
				result = database.ExecuteUpdate(sql) > 0;
			}
			return result;
		} // Update
		/// <summary>
		/// Method <c>InsertOrUpdate</c>
		/// This function executes a update or insert statement based
		/// on the result of an Exists call to the database using the 
		/// class primary keys as the where key.
		/// </summary>
		/// <returns>InsertResults</returns>
		public InsertResults InsertOrUpdate(Database database) {
			InsertResults? results = null;
			bool isInsert = true;
			string sql = string.Format("SELECT COUNT(*) FROM Location ");
			sql += " WHERE ";
			sql +=	string.Format($"LocationId = {LocationId} ");
			DataTable dataTable = database.ExecuteSelect(sql);
			if (dataTable.Rows.Count > 0) {
				isInsert = (Convert.ToInt32(dataTable.Rows[0][0]) == 0);
			}
			if (isInsert) {
				results = Insert(database);
				if (results != null && results.IdentityValid()) {
					_LocationId = results.Identity32.Value;
					_LocationId_ORIG = _LocationId;
				}
				if ((results != null) && (results.RowCount > 0)) {
					dirty = false; // All good --> reset dirty
				}
			} else {
				if (Update(database)) {
					results = new InsertResults(1, null);
					// All good --> reset dirty
					dirty = false; 
				} else {
					results = new InsertResults(0, null);
				}
			}
			return results;
		} // InsertOrUpdate
		/// <summary>
		/// Method <c>InsertOrUpdate</c>
		/// This function executes a update or insert statement based
		/// on the result of an Exists call to the database using the 
		/// class primary keys as the where key. This overload uses
		/// a class based database object that was set either through the
		/// class constructor or the setter.
		/// </summary>
		/// <returns>InsertResults</returns>
		public InsertResults? InsertOrUpdate() {
			InsertResults? results = null;
			if (mySQLObject != null) {
				results = InsertOrUpdate(mySQLObject);
			} else {
				throw new Exception("SQLObject is null");
			}
			return results;
		} // InsertOrUpdate
		/// <summary>
		/// Method <c>CreateDelete</c>
		/// This function builds an delete SQL command
		/// on the class populated key values.
		/// </summary>
		/// <returns>string</returns>
		public string CreateDelete() {
			string sql = "DELETE FROM Location ";
			string where = "";
			sql += " WHERE ";
				where = $"LocationId = {(_LocationId_ORIG != Constants.UNDEFINEDINT ? _LocationId_ORIG : _LocationId)}";
			sql += where;
			return sql;
		}// Delete SQL
		/// <summary>
		/// Method <c>Delete</c>
		/// This function builds an delete SQL command
		/// on the class populated key values then executes
		/// the SQL command by calling execute delete and passing
		/// in the SQL generated. A database object need to
		/// be passed to this function.
		/// </summary>
		/// <returns>bool</returns>
		public bool Delete(Database database) {
			bool result = true;
			string sQL = CreateDelete();
			if (sQL.Length > 0) {
				result = database.ExecuteDelete(sQL) > 0;
			}
			return result;
		} // Delete
		/// <summary>
		/// Method <c>Delete</c>
		/// This function builds an delete SQL command
		/// on the class populated key values then executes
		/// the SQL command by calling execute delete and passing
		/// in the SQL generated. This overload uses the 
		/// class based database object set with the constructor or
		/// using the setter.
		/// </summary>
		/// <returns>bool</returns>
		public bool Delete() {
			bool result = false;
			if (mySQLObject != null) {
				result = this.Delete(mySQLObject);
			} else {
				throw new Exception("SQLObject is null");
			}
			return result;
		} // Delete
		/// <summary>
		/// Method <c>Delete</c>
		/// This function builds an delete SQL command
		/// from the where clause passed in, then executes
		/// the SQL command by calling execute delete and passing
		/// in the SQL generated. A database object need to
		/// be passed to this function.
		/// </summary>
		/// <returns>bool</returns>
		public static bool Delete(Database database, string where) {
			bool result = true;
			string sQL = $"DELETE FROM Location WHERE {where}";
			if (sQL.Length > 0) {
				result = database.ExecuteDelete(sQL) > 0;
			}
			return result;
		} // Delete
		/// <summary>
		/// Method <c>Delete</c>
		/// This function builds an delete SQL command
		/// from the where clause passed in, then executes
		/// the SQL command by calling execute delete and passing
		/// in the SQL generated. It uses
		/// the class based database object set with the constructor or
		/// using the setter.
		/// </summary>
		/// <returns>bool</returns>
		public bool Delete(string where) {
			bool result = false;
			if (mySQLObject != null) {
				result = Delete(mySQLObject, where);
			} else {
				throw new Exception("SQLObject is null");
			}
			return result;
		} // Delete
		/// <summary>
		/// Method <c>ResetRecord</c>
		/// This function reset the class back to it original view. 
		/// It will reset all modified fields including primary keys and clear
		/// the dirty and markfordelete flag
		/// </summary>
		public void ResetRecord() {
			_LocationId = _LocationId_ORIG;
			LocationIdDirty = false;
			_RootTypeId = _RootTypeId_ORIG;
			RootTypeIdDirty = false;
			_LocationName = _LocationName_ORIG;
			LocationNameDirty = false;
			_IsActive = _IsActive_ORIG;
			IsActiveDirty = false;
			_LocationTypeId = _LocationTypeId_ORIG;
			LocationTypeIdDirty = false;
			_SortOrder = _SortOrder_ORIG;
			SortOrderDirty = false;
			_TemporaryHeatId = _TemporaryHeatId_ORIG;
			TemporaryHeatIdDirty = false;
			dirty = false;
			markForDelete = false;
		}// ResetRecord
		/// <summary>
		/// Method <c>ResolveColumns</c>
		/// Resolving the aliases estabished by the query passed in via the select. We need to map the alias to the
		/// the column name in the Contract Class instance. 
		/// </summary>
		/// <param name="sourceRow">DataRow</param>
		/// <param name="aliases">Tuple<string,string>array</string,string></param>
		/// <returns>Dictionary<string,string></returns>
		public Dictionary<string,string> ResolveColumns(DataRow sourceRow, Tuple<string,string>[] aliases) {
			string column_name = "";
			Dictionary<string,string> workingColumns = new Dictionary<string, string>();
			if (sourceRow.Table.Columns.Count > ColumnNames.Length) {
				int sourceColumnIndex = 0;
				int sourceColumnCount = sourceRow.Table.Columns.Count;
				int objectColumnIndex = 0;
				int objectColumnCount = ColumnNames.Length;
				// Source column count is larger and object
				// not match exactly so we need to locate a matching pattern 
				// avoid any indexing outofrange errors go through 
				// the columns and align the starting column by exact match
				while (sourceColumnIndex < sourceColumnCount && objectColumnIndex < objectColumnCount) 
				{
					column_name = GetAlias(aliases, ColumnNames[objectColumnIndex]);
					if (sourceRow.Table.Columns[sourceColumnIndex].ColumnName.StartsWith(column_name)) {
						// Found the match building a working dictionary up for response
						workingColumns.Add(ColumnNames[objectColumnIndex], sourceRow.Table.Columns[sourceColumnIndex].ColumnName);
						sourceColumnIndex = sourceColumnIndex + 1;
						objectColumnIndex = objectColumnIndex + 1;
					} else {
						// Reset
						if (objectColumnIndex == 0) sourceColumnIndex = sourceColumnIndex + 1;
						objectColumnIndex = 0;
						workingColumns.Clear();
					}
				}
				// Failed to go through all object columns
				if (objectColumnIndex != objectColumnCount) {
					workingColumns.Clear();
				}
			}
			// Default match
			if (workingColumns.Count == 0) {
				foreach(string colName in ColumnNames) {
					workingColumns.Add(colName,GetAlias(aliases,colName));
				}
			}
			return workingColumns;
		}// Resolve Columns
		/// <summary>
		/// Static Method <c>GetAlias</c>
		/// This Method will take in the alias passed to the constructor in the form of a tuple array. Then search to find
		/// the matching column name, then return the alias
		/// </summary>
		/// <param name="aliases">Tuple<string,string>array</string,string></param>
		/// <param name="columnName">string</param>
		/// <returns>string</returns>
		public static string GetAlias(Tuple<string,string>[] aliases, string columnName) {
			if (aliases != null) {
				// Locate the member of the alias tuple list, where first item (Item1) is the column name and return the alias (Item2)
				Tuple<string,string>? alias = Array.Find(aliases,x => x.Item1 == columnName);
				columnName = alias != null ? alias.Item2 : columnName;
			}
			return columnName;
		} // GetAlias
	}
}
