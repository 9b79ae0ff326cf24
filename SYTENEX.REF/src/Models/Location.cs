using CommonLibrary.Database;
using CommonLibrary;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.SqlClient;
 
 
namespace SYTENEX.REF.Models
{
	public class Location
	{
		public static readonly int LocationNameMaxLength = 50;
		 

		#region Public Properties

		String[] ColumnNames = new String[] {"LocationId","RootTypeId","LocationName","IsActive","LocationTypeId","SortOrder","TemporaryHeatId"};


		/// <summary> 
		/// The dirty bit is used for some minor optimizations. It can be
		/// tripped with various methods, and reset
		/// When the object is created, its value is false
		/// Setting any column property will set it to true
		/// There is no public accessor for the Dirty property
		/// </summary>
		private bool Dirty
		{
			get { return this.dirty; }
		}
 
		
		/// <summary> 
		/// Column Name: LocationId
		/// Description: 
		/// Property:    LocationId (int)
		/// </summary> 
		private int _LocationId = Constants.UNDEFINEDINT;
           
		private int _LocationId_ORIG = Constants.UNDEFINEDINT;

		private bool LocationIdDirty = false;


		/// <summary> 
		/// Column Name: RootTypeId
		/// Description: 
		/// Property:    RootTypeId (int)
		/// </summary> 
		private int _RootTypeId = Constants.UNDEFINEDINT;
           
		private int _RootTypeId_ORIG = Constants.UNDEFINEDINT;

		private bool RootTypeIdDirty = false;


		/// <summary> 
		/// Column Name: LocationName
		/// Description: 
		/// Property:    LocationName (string)
		/// </summary> 
		private string _LocationName = Constants.UNDEFINEDSTRING;
           
		private string _LocationName_ORIG = Constants.UNDEFINEDSTRING;

		private bool LocationNameDirty = false;


		/// <summary> 
		/// Column Name: IsActive
		/// Description: Determines is the sewer is active or inactive in any userface
		/// Property:    IsActive (bool)
		/// </summary> 
		private bool _IsActive;
           
		private bool _IsActive_ORIG;

		private bool IsActiveDirty = false;


		/// <summary> 
		/// Column Name: LocationTypeId
		/// Description: Type 2 versus Type 3
		/// Property:    LocationTypeId (Nullable&lt;int&gt;)
		/// </summary> 
		private int? _LocationTypeId;
           
		private int? _LocationTypeId_ORIG;

		private bool LocationTypeIdDirty = false;


		/// <summary> 
		/// Column Name: SortOrder
		/// Description: 
		/// Property:    SortOrder (Nullable&lt;int&gt;)
		/// </summary> 
		private int? _SortOrder;
           
		private int? _SortOrder_ORIG;

		private bool SortOrderDirty = false;


		/// <summary> 
		/// Column Name: TemporaryHeatId
		/// Description: 
		/// Property:    TemporaryHeatId (Nullable&lt;int&gt;)
		/// </summary> 
		private int? _TemporaryHeatId;
           
		private int? _TemporaryHeatId_ORIG;

		private bool TemporaryHeatIdDirty = false;


		/// <summary> 
		/// If MarkForDelete is set to true, the object will be deleted from the database
		/// on update.
		/// </summary>
		private bool MarkForDelete
		{
			  get { return this.markForDelete; }
			  set { this.markForDelete = value; }
		}

		private bool dirty = false;
		private bool markForDelete = false;
		private CommonLibrary.Database.Database mySQLObject;


		#endregion

			#region "Public Properties"

				public int LocationId
				{
					  get
					  {
						   return this._LocationId;
					  }
					  set
					  {
						   this._LocationId = value;
						   this.dirty = true;
						   this.LocationIdDirty = true;
					  }
				}


				public int RootTypeId
				{
					  get
					  {
						   return this._RootTypeId;
					  }
					  set
					  {
						   this._RootTypeId = value;
						   this.dirty = true;
						   this.RootTypeIdDirty = true;
					  }
				}

				
				/// <summary>
				/// Limited to 50 Unicode Characters
				/// </summary>
				public string LocationName
				{
					  get
					  {
						   return this._LocationName;
					  }
					  set
					  {
						   this._LocationName = CommonLibrary.StringExtention.Left(value, 50);
						   this.dirty = true;
						   this.LocationNameDirty = true;
					  }
				}

				
				/// <summary>
				/// Determines is the sewer is active or inactive in any userface
				/// </summary>
				public bool IsActive
				{
					  get
					  {
						   return this._IsActive;
					  }
					  set
					  {
						   this._IsActive = value;
						   this.dirty = true;
						   this.IsActiveDirty = true;
					  }
				}

				
				/// <summary>
				/// Type 2 versus Type 3
				/// </summary>
				public int? LocationTypeId
				{
					  get
					  {
						   return this._LocationTypeId;
					  }
					  set
					  {
						   this._LocationTypeId = value;
						   this.dirty = true;
						   this.LocationTypeIdDirty = true;
					  }
				}


				public int? SortOrder
				{
					  get
					  {
						   return this._SortOrder;
					  }
					  set
					  {
						   this._SortOrder = value;
						   this.dirty = true;
						   this.SortOrderDirty = true;
					  }
				}


				public int? TemporaryHeatId
				{
					  get
					  {
						   return this._TemporaryHeatId;
					  }
					  set
					  {
						   this._TemporaryHeatId = value;
						   this.dirty = true;
						   this.TemporaryHeatIdDirty = true;
					  }
				}

			#endregion

			#region "Public Methods"
		/// <summary>
		/// Causes the current Location object to be "reset" to the
		/// values it had when it was last pulled from the database.
		/// Child Collections are NOT reset
		/// </summary>
		public void ResetRecord()
		{
			this._LocationId = this._LocationId_ORIG;
			this.LocationIdDirty = false;

			this._RootTypeId = this._RootTypeId_ORIG;
			this.RootTypeIdDirty = false;

			this._LocationName = this._LocationName_ORIG;
			this.LocationNameDirty = false;

			this._IsActive = this._IsActive_ORIG;
			this.IsActiveDirty = false;

			this._LocationTypeId = this._LocationTypeId_ORIG;
			this.LocationTypeIdDirty = false;

			this._SortOrder = this._SortOrder_ORIG;
			this.SortOrderDirty = false;

			this._TemporaryHeatId = this._TemporaryHeatId_ORIG;
			this.TemporaryHeatIdDirty = false;

			this.dirty = false;
			this.markForDelete = false;
		}
		
		public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases) {
			string DataRowColname = "";
			Dictionary<string, string> SqlToDataRowMap = new Dictionary<string, string>();

			if (sourceRow.Table.Columns.Count > ColumnNames.Length) {
				int sColumn = 0;
				int sColumnMax = sourceRow.Table.Columns.Count;
				int cColumn = 0;
				int cColumnMax = ColumnNames.Length;

				while (sColumn < sColumnMax && cColumn < cColumnMax) {
					DataRowColname = GetAlias(aliases, ColumnNames[cColumn]);

					if (sourceRow.Table.Columns[sColumn].ColumnName.StartsWith(DataRowColname)) {
						SqlToDataRowMap.Add(ColumnNames[cColumn], sourceRow.Table.Columns[sColumn].ColumnName);
						sColumn++;
						cColumn++;

					} else {
						if (cColumn == 0) sColumn++;
						cColumn = 0;
						SqlToDataRowMap.Clear();
						
					}
				}
				if (cColumn != ColumnNames.Length) {
					SqlToDataRowMap.Clear();
				}
			}

			if (SqlToDataRowMap.Count == 0) {
				foreach(string cName in ColumnNames) {
					SqlToDataRowMap.Add(cName, GetAlias(aliases, cName));
				}
			}

			return SqlToDataRowMap;
		}

		public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
		{
			if (aliases != null)
			{
				Tuple<string, string> alias = Array.Find(aliases, x => x.Item1 == columnName);
                columnName = (alias != null) ? alias.Item2 : columnName;
			}
			return columnName;
		}
				#endregion
				#region "Constructors"

			public Location()
			{
				//Finished
			}


			/// <summary>
			/// This Creates a new object with a Database Connection, it allows you to do model.Insert(), model.Update() and Delete()
			/// </summary>
			public Location( Database database
)
			{
				this.mySQLObject = database;
				//Finished
			}

		
			public Location(Location source)
			{
				this._LocationId = source.LocationId;
				this._LocationId_ORIG = this._LocationId;

				this._RootTypeId = source.RootTypeId;
				this._RootTypeId_ORIG = this._RootTypeId;

				this._LocationName = source.LocationName;
				this._LocationName_ORIG = this._LocationName;

				this._IsActive = source.IsActive;
				this._IsActive_ORIG = this._IsActive;

				this._LocationTypeId = source.LocationTypeId;
				this._LocationTypeId_ORIG = this._LocationTypeId;

				this._SortOrder = source.SortOrder;
				this._SortOrder_ORIG = this._SortOrder;

				this._TemporaryHeatId = source.TemporaryHeatId;
				this._TemporaryHeatId_ORIG = this._TemporaryHeatId;

				this.mySQLObject = source.mySQLObject;
				//Finished
			}


			/// <summary>
			/// This is called from the SqlHelper
			/// </summary>
			public Location(System.Data.DataRow sourceRow, params Tuple<string, string>[] aliases)
			{
				string Alias = "";
				Dictionary<string, string> SqlToDataRowMap = ResolveColumns(sourceRow, aliases);

				if (SqlToDataRowMap != null) {
					
					SqlToDataRowMap.TryGetValue("LocationId", out Alias);
					if (sourceRow.Table.Columns[Alias] != null) { this._LocationId = sourceRow.Field<int>(Alias); }
					this._LocationId_ORIG = this._LocationId;
        
					SqlToDataRowMap.TryGetValue("RootTypeId", out Alias);
					if (sourceRow.Table.Columns[Alias] != null) { this._RootTypeId = sourceRow.Field<int>(Alias); }
					this._RootTypeId_ORIG = this._RootTypeId;
        
					SqlToDataRowMap.TryGetValue("LocationName", out Alias);
					if (sourceRow.Table.Columns[Alias] != null) { this._LocationName = sourceRow.Field<string>(Alias); }
					this._LocationName_ORIG = this._LocationName;
        
					SqlToDataRowMap.TryGetValue("IsActive", out Alias);
					if (sourceRow.Table.Columns[Alias] != null) { this._IsActive = sourceRow.Field<bool>(Alias); }
					this._IsActive_ORIG = this._IsActive;
        
					SqlToDataRowMap.TryGetValue("LocationTypeId", out Alias);
					if (sourceRow.Table.Columns[Alias] != null) { this._LocationTypeId = sourceRow.Field<int?>(Alias); }
					this._LocationTypeId_ORIG = this._LocationTypeId;
        
					SqlToDataRowMap.TryGetValue("SortOrder", out Alias);
					if (sourceRow.Table.Columns[Alias] != null) { this._SortOrder = sourceRow.Field<int?>(Alias); }
					this._SortOrder_ORIG = this._SortOrder;
        
					SqlToDataRowMap.TryGetValue("TemporaryHeatId", out Alias);
					if (sourceRow.Table.Columns[Alias] != null) { this._TemporaryHeatId = sourceRow.Field<int?>(Alias); }
					this._TemporaryHeatId_ORIG = this._TemporaryHeatId;
				}
				//Finished
			}

		
			/// <summary>
			/// This is called from the SqlHelper, it allows you to do model.Insert(), model.Update() and Delete()
			/// </summary>
			public Location(CommonLibrary.Database.Database database, System.Data.DataRow sourceRow, params Tuple<string, string>[] aliases)
			{
				string Alias = "";
				Dictionary<string, string> SqlToDataRowMap = ResolveColumns(sourceRow, aliases);

				if (SqlToDataRowMap != null) {
					// Assign
					this.mySQLObject = database;
					
					SqlToDataRowMap.TryGetValue("LocationId", out Alias);
					if (sourceRow.Table.Columns[Alias] != null) { this._LocationId = sourceRow.Field<int>(Alias); }
					this._LocationId_ORIG = this._LocationId;
        
					SqlToDataRowMap.TryGetValue("RootTypeId", out Alias);
					if (sourceRow.Table.Columns[Alias] != null) { this._RootTypeId = sourceRow.Field<int>(Alias); }
					this._RootTypeId_ORIG = this._RootTypeId;
        
					SqlToDataRowMap.TryGetValue("LocationName", out Alias);
					if (sourceRow.Table.Columns[Alias] != null) { this._LocationName = sourceRow.Field<string>(Alias); }
					this._LocationName_ORIG = this._LocationName;
        
					SqlToDataRowMap.TryGetValue("IsActive", out Alias);
					if (sourceRow.Table.Columns[Alias] != null) { this._IsActive = sourceRow.Field<bool>(Alias); }
					this._IsActive_ORIG = this._IsActive;
        
					SqlToDataRowMap.TryGetValue("LocationTypeId", out Alias);
					if (sourceRow.Table.Columns[Alias] != null) { this._LocationTypeId = sourceRow.Field<int?>(Alias); }
					this._LocationTypeId_ORIG = this._LocationTypeId;
        
					SqlToDataRowMap.TryGetValue("SortOrder", out Alias);
					if (sourceRow.Table.Columns[Alias] != null) { this._SortOrder = sourceRow.Field<int?>(Alias); }
					this._SortOrder_ORIG = this._SortOrder;
        
					SqlToDataRowMap.TryGetValue("TemporaryHeatId", out Alias);
					if (sourceRow.Table.Columns[Alias] != null) { this._TemporaryHeatId = sourceRow.Field<int?>(Alias); }
					this._TemporaryHeatId_ORIG = this._TemporaryHeatId;
				}
				//Finished
			}

			#endregion
			#region "Static Methods"

			/// <summary>
			/// Selects one record from the database, based on its Primary Key
			/// </summary>
			/// <returns>Location</returns>
			public static Location SelectOne(CommonLibrary.Database.Database database
			, int LocationId
)
			{
				Location returnObject = null;

				string SQL = "SELECT * FROM Location WHERE ";

				       SQL += $"LocationId = {LocationId}";

				System.Data.DataTable NewData = database.ExecuteSelect(SQL);
				if (NewData.Rows.Count > 0)
				{
					 returnObject = new Location(NewData.Rows[0]);
					 returnObject.mySQLObject = database;
				}
			return returnObject;
			//Finished
			}

			/// <summary>
			/// Selects largest key value
			/// </summary>
			/// <returns>Location</returns>
			public static Location SelectMax(CommonLibrary.Database.Database database)
			{
				Location returnObject = null;

				string SQL = "SELECT * FROM Location WHERE LocationId = (SELECT MAX(LocationId) FROM Location) ";

				System.Data.DataTable NewData = database.ExecuteSelect(SQL);
				if (NewData.Rows.Count > 0)
				{
					 returnObject = new Location(NewData.Rows[0]);
					 returnObject.mySQLObject = database;
				}
			return returnObject;
			//Finished
			}



			/// <summary>
			/// Selects records from the database, based on a where clause. If the where clause is left blank
			/// it will return every record in the table
			/// </summary>
			/// <returns>List of Location</returns>
			public static List<Location> SelectMany(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
			{
				List<Location> returnObjectList = new List<Location>();
				string SQL = "";
				if (rowCount > 0)
				{
					if (where.Length > 0) {
						SQL = $"SELECT TOP {rowCount} * FROM Location WHERE {where}";
					} else {
						SQL = $"SELECT TOP {rowCount} * FROM Location";
					}
				}
				else if (where.Length > 0) {
					 SQL = $"SELECT * FROM Location WHERE {where}";
				}
				else {
					 SQL = $"SELECT * FROM Location";
				}

				if (orderBy.Length > 0) {
                    SQL += $"{$" ORDER BY {orderBy}"}"; }

				DataTable NewData = database.ExecuteSelect(SQL);

				foreach (DataRow dr in NewData.Rows)
				{
					 Location row = new Location(dr);
					 row.mySQLObject = database;
				    returnObjectList.Add(row);
				}
			return returnObjectList;
			//Finished
			}

			public static Dictionary<int, Location> SelectManyDictionary(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
			{
				List<Location> returnObjectList = SelectMany(database, where, orderBy, rowCount);
				Dictionary<int, Location> returnObjectDictionary = returnObjectList.ToDictionary(z => z.LocationId, z => z);
                return returnObjectDictionary;
			            //Finished
			}

			#endregion

			#region "Insert, Update, Delete Methods"

			public string CreateInsert()
			{
				string SQL = "INSERT INTO Location";
				string columnsSQL = "(";
				string valuesSQL = " VALUES (";
				string delimiter = "";

				if (this.LocationIdDirty) { 
				columnsSQL += $"{delimiter}LocationId";
				valuesSQL += $"{delimiter}{this._LocationId}";
				delimiter = ",";
			}

				if (this.RootTypeIdDirty) { 
				columnsSQL += $"{delimiter}RootTypeId";
				valuesSQL += $"{delimiter}{this._RootTypeId}";
				delimiter = ",";
			}

				if (this.LocationNameDirty) { 
				columnsSQL += $"{delimiter}LocationName";
				string newString = this.LocationName;
		        newString = newString?.Replace("'", "''");
				valuesSQL += newString == null ? $"{delimiter}null" : $"{delimiter}'{newString}'";
				delimiter = ",";
			}

				if (this.IsActiveDirty) { 
				columnsSQL += $"{delimiter}IsActive";
				valuesSQL += $"{delimiter}{(this._IsActive ? 1 : 0)}";
				delimiter = ",";
			}

				if (this.LocationTypeIdDirty) { 
				columnsSQL += $"{delimiter}LocationTypeId";
				if (this._LocationTypeId == null) {
					valuesSQL += $"{delimiter}null";
				} else {
				valuesSQL += $"{delimiter}{this._LocationTypeId}";
				}
				delimiter = ",";
			}

				if (this.SortOrderDirty) { 
				columnsSQL += $"{delimiter}SortOrder";
				if (this._SortOrder == null) {
					valuesSQL += $"{delimiter}null";
				} else {
				valuesSQL += $"{delimiter}{this._SortOrder}";
				}
				delimiter = ",";
			}

				if (this.TemporaryHeatIdDirty) { 
				columnsSQL += $"{delimiter}TemporaryHeatId";
				if (this._TemporaryHeatId == null) {
					valuesSQL += $"{delimiter}null";
				} else {
				valuesSQL += $"{delimiter}{this._TemporaryHeatId}";
				}
				delimiter = ",";
			}
				SQL = SQL + columnsSQL + ")";	
				SQL = SQL + valuesSQL + ")";	

				return delimiter.Length > 0 ? SQL : "";
			//Finished
			}

			/// <summary>
			/// Inserts the object into the database, if successful, will update the dirty tracking code to reflect a
			/// clean object state.
			/// </summary>
			public InsertResults Insert(CommonLibrary.Database.Database database)
			{
				InsertResults results = null;
				string SQL = CreateInsert();
				if (SQL.Length > 0) {
					results = database.ExecuteInsert(SQL);
					
					if (results != null && results.RowCount > 0)
					{
						
						this.dirty = false;
						this.LocationIdDirty = false;
						this.RootTypeIdDirty = false;
						this.LocationNameDirty = false;
						this.IsActiveDirty = false;
						this.LocationTypeIdDirty = false;
						this.SortOrderDirty = false;
						this.TemporaryHeatIdDirty = false;
						this._LocationId_ORIG = this._LocationId;
						this._RootTypeId_ORIG = this._RootTypeId;
						this._LocationName_ORIG = this._LocationName;
						this._IsActive_ORIG = this._IsActive;
						this._LocationTypeId_ORIG = this._LocationTypeId;
						this._SortOrder_ORIG = this._SortOrder;
						this._TemporaryHeatId_ORIG = this._TemporaryHeatId;
					}
				}
				return results;
			//Finished
			}

			/// <summary>
			/// Inserts the object into the database, if successful, will update the dirty tracking code to reflect a
			/// clean object state.- uses this.mySQLObject is there is one.
			/// </summary>
			public InsertResults Insert()
			{
				InsertResults returnValue = null;
				if (this.mySQLObject != null)
				{
					returnValue = this.Insert(this.mySQLObject
					);
				}
				else
				{
					throw new Exception("SQLObject is null");
				}
				return returnValue;
			//Finished
			}


			public string CreateUpdate()
			{
				String SQL = "";

				//No sense going on if the object is not dirty.
				if (this.dirty)
				{
					this.dirty = false; // set to clean

					String Delimiter = "";
					String PartialSQL = "";

					SQL = "UPDATE Location SET ";

					if (this.LocationIdDirty) {
						this.dirty = true;
						PartialSQL = $"{Delimiter}LocationId = {this._LocationId}";
						Delimiter = ",";
						SQL += PartialSQL;
					}

					if (this.RootTypeIdDirty) {
						this.dirty = true;
						PartialSQL = $"{Delimiter}RootTypeId = {this._RootTypeId}";
						Delimiter = ",";
						SQL += PartialSQL;
					}

					if (this.LocationNameDirty) {
						this.dirty = true;
						if (this._LocationName == Constants.UNDEFINEDSTRING) {
							PartialSQL = $"{Delimiter}LocationName = NULL";
						} else {
							string newString = this.LocationName;
	 						newString = newString?.Replace("'", "''");
							PartialSQL = newString == null ? $"{Delimiter}LocationName = NULL" : $"{Delimiter}LocationName = '{newString}'";
						}
						Delimiter = ",";
						SQL += PartialSQL;
					}

					if (this.IsActiveDirty) {
						this.dirty = true;
						PartialSQL = $"{Delimiter}IsActive = {(this._IsActive ? 1 : 0)}";
						Delimiter = ",";
						SQL += PartialSQL;
					}

					if (this.LocationTypeIdDirty) {
						this.dirty = true;
						if (this._LocationTypeId == null) {
							PartialSQL = $"{Delimiter}LocationTypeId = NULL";
						} else {
							PartialSQL = $"{Delimiter}LocationTypeId = {this._LocationTypeId}";
						}
						Delimiter = ",";
						SQL += PartialSQL;
					}

					if (this.SortOrderDirty) {
						this.dirty = true;
						if (this._SortOrder == null) {
							PartialSQL = $"{Delimiter}SortOrder = NULL";
						} else {
							PartialSQL = $"{Delimiter}SortOrder = {this._SortOrder}";
						}
						Delimiter = ",";
						SQL += PartialSQL;
					}

					if (this.TemporaryHeatIdDirty) {
						this.dirty = true;
						if (this._TemporaryHeatId == null) {
							PartialSQL = $"{Delimiter}TemporaryHeatId = NULL";
						} else {
							PartialSQL = $"{Delimiter}TemporaryHeatId = {this._TemporaryHeatId}";
						}
						Delimiter = ",";
						SQL += PartialSQL;
					}

					SQL += " WHERE ";

				    PartialSQL = $"LocationId = {(this._LocationId_ORIG != Constants.UNDEFINEDINT ? this._LocationId_ORIG : this._LocationId)}";
					SQL += PartialSQL;
				} // if this.dirty

				if (!this.dirty)
				{
					SQL = "";
				}
				return SQL;
			//Finished
			}

			/// <summary>
			/// Updates the database with the new value for this Location
			/// </summary>
			public bool Update(CommonLibrary.Database.Database database)
			{
				bool returnValue = true;
				string SQL = CreateUpdate();

				if (SQL.Length > 0) { 
					returnValue = (database.ExecuteUpdate(SQL) > 0);
					
					if (returnValue)
					{
						//If the update succeeds, the object is now clean.
						this.dirty = false;
						this._LocationId_ORIG = this._LocationId;
						this.LocationIdDirty = false;
						this.RootTypeIdDirty = false;
						this.LocationNameDirty = false;
						this.IsActiveDirty = false;
						this.LocationTypeIdDirty = false;
						this.SortOrderDirty = false;
						this.TemporaryHeatIdDirty = false;
						this._RootTypeId_ORIG = this._RootTypeId;
						this._LocationName_ORIG = this._LocationName;
						this._IsActive_ORIG = this._IsActive;
						this._LocationTypeId_ORIG = this._LocationTypeId;
						this._SortOrder_ORIG = this._SortOrder;
						this._TemporaryHeatId_ORIG = this._TemporaryHeatId;
					}
				}

				return returnValue;
			//Finished
			}

			/// <summary>
			/// Updates the database with the new value for this Location
			/// uses sqlObject
			/// </summary>
			public bool Update()
			{
				bool returnValue = false;
				if (this.mySQLObject != null)
				{
					returnValue = this.Update(this.mySQLObject
					);
				}
				else
				{
					throw new Exception("SQLObject is null");
				}
				return returnValue;
			//Finished
			}

			/// <summary>
			/// This method is used to update a group of records at once, rather than one at a time.
			/// The where clause is used to determine which records to update
			/// only fields that have been changed will be part of the update query.
			/// </summary>
			public bool Update(CommonLibrary.Database.Database database, string where)
			{
				bool returnValue = true;

				string SQL = "";
				String Delimiter = "";
				String PartialSQL = "";

				SQL = "UPDATE Location SET ";

				if (this._LocationId != this._LocationId_ORIG) {
					PartialSQL = $"{Delimiter}LocationId = {this._LocationId}";
					Delimiter = ",";
					SQL += PartialSQL;
				}

				if (this._RootTypeId != this._RootTypeId_ORIG) {
					PartialSQL = $"{Delimiter}RootTypeId = {this._RootTypeId}";
					Delimiter = ",";
					SQL += PartialSQL;
				}

				if (this._LocationName != this._LocationName_ORIG) {
					string newString = this.LocationName;
			        newString = newString?.Replace("'", "''");
					PartialSQL = newString == null ? $"{Delimiter}LocationName = NULL" : $"{Delimiter}LocationName = '{newString}'";
					Delimiter = ",";
					SQL += PartialSQL;
				}

				if (this._IsActive != this._IsActive_ORIG) {
					PartialSQL = $"{Delimiter}IsActive = {(this._IsActive ? 1 : 0)}";
					Delimiter = ",";
					SQL += PartialSQL;
				}

				if (!((_LocationTypeId == null && _LocationTypeId_ORIG == null) || (_LocationTypeId.Equals( _LocationTypeId_ORIG)))) {
					PartialSQL = $"{Delimiter}LocationTypeId = {(this._LocationTypeId == null ? "NULL" : this._LocationTypeId.ToString())}";
					Delimiter = ",";
					SQL += PartialSQL;
				}

				if (!((_SortOrder == null && _SortOrder_ORIG == null) || (_SortOrder.Equals( _SortOrder_ORIG)))) {
					PartialSQL = $"{Delimiter}SortOrder = {(this._SortOrder == null ? "NULL" : this._SortOrder.ToString())}";
					Delimiter = ",";
					SQL += PartialSQL;
				}

				if (!((_TemporaryHeatId == null && _TemporaryHeatId_ORIG == null) || (_TemporaryHeatId.Equals( _TemporaryHeatId_ORIG)))) {
					PartialSQL = $"{Delimiter}TemporaryHeatId = {(this._TemporaryHeatId == null ? "NULL" : this._TemporaryHeatId.ToString())}";
					Delimiter = ",";
					SQL += PartialSQL;
				}

				// Add the where clause
				if (string.IsNullOrWhiteSpace(where) || where.TrimStart().StartsWith("WHERE", StringComparison.OrdinalIgnoreCase)) {
					SQL += " " + where;
				} else {
					SQL += " WHERE " + where;
				}

				if (Delimiter.Length > 0) { 
					returnValue = (database.ExecuteUpdate(SQL) > 0);
				}
				
				return returnValue;
			//Finished
			}

			/// <summary>
			/// Used to insert this onject, if the PK follows the [TableName]ID convention. Update if it already exists
			/// </summary>
			public InsertResults InsertOrUpdate(CommonLibrary.Database.Database database)
			{
				InsertResults results = null;
				bool recordLooksNew = true;
				
				string SQL = $"{String.Format("SELECT COUNT(*) FROM Location ")}";
				SQL += " WHERE ";
				SQL += $"{String.Format($"LocationId = {LocationId} ")}";
				DataTable NewData = database.ExecuteSelect(SQL);
				
				if (NewData.Rows.Count > 0) {
					recordLooksNew = Convert.ToInt32(NewData.Rows[0][0]) == 0;
				}

				if (recordLooksNew)
				{
					// Try to insert it.
					results = this.Insert(database);
					if (results != null && results.IdentityValid())
					{
						this._LocationId = results.Identity32.Value;
					this._LocationId_ORIG = this._LocationId;

					}

                	if (results != null && results.RowCount > 0)
					{
	            		this.dirty = false;
					}
				}
				else
				{
					// Try to update:
					if (this.Update(database))
					{
						results = new InsertResults(1, null, false);
                    	this.dirty = false;
					}
					else
					{
						results = new InsertResults(0, null, false);
					}
				}
				return results;
			//Finished
			}

			/// <summary>
			/// Used to insert this onject, if the PK follows the [TableName]ID convention. Update if it already exists
			/// uses sqlObject
			/// </summary>
			public InsertResults InsertOrUpdate()
			{
				InsertResults results = null;
				if (this.mySQLObject != null)
				{
					results = this.InsertOrUpdate(this.mySQLObject
					);
				}
				else
				{
					throw new Exception("SQLObject is null");
				}
				return results;
			//Finished
			}

			public string CreateDelete()
			{
				String SQL = "DELETE FROM Location ";

				String whereSQL = "";
				SQL += " WHERE ";

				whereSQL = $"LocationId = {(this._LocationId_ORIG != Constants.UNDEFINEDINT ? this._LocationId_ORIG : this._LocationId)}";
				SQL += whereSQL;

				return SQL;
			//Finished
			}

			/// <summary>
			/// Deletes the object from the database.
			/// </summary>
			public bool Delete(CommonLibrary.Database.Database database)
			{
				bool returnValue = true;
				string SQL = CreateDelete();
				
				if (SQL.Length > 0) {
					returnValue = (database.ExecuteDelete(SQL) > 0);
				}
				return returnValue;
			//Finished
			}

			/// <summary>
			/// Deletes the object from the database.
			/// with mySQLObject if not null.
			/// </summary>
			public bool Delete()
			{
				bool returnValue = false;
				if (this.mySQLObject != null)
				{
					returnValue = this.Delete(this.mySQLObject
					);
				}
				else
				{
					throw new Exception("SQLObject is null");
				}
				return returnValue;
			//Finished
			}

			/// <summary>
			/// This method is used to delete a group of records at once, rather than one at a time.
			/// The where clause is used to determine which records to delete
			/// </summary>
			public static bool Delete(CommonLibrary.Database.Database database, string where)
			{
				bool returnValue = true;

				string SQL = $"DELETE FROM Location WHERE {where}";
				if (SQL.Length > 0)
				{
					returnValue = (database.ExecuteDelete(SQL) > 0);
				}
				
				return returnValue;
			//Finished
			}

			/// <summary>
			/// This method is used to delete a group of records at once, rather than one at a time.
			/// The where clause is used to determine which records to delete
			/// Uses mySQLObject if not null.
			/// </summary>
			public bool Delete(string where)
			{
				bool returnValue = false;
				if (this.mySQLObject != null)
				{
					returnValue = Delete(this.mySQLObject
					, where);
				}
				else
				{
					throw new Exception("SQLObject is null");
				}
				return returnValue;
			//Finished
			}
			#endregion
		
	}
}
