/*
 * Holds one row of vPartComponentType in memory, tracks which of its 17 columns have changed, and
 * turns those changes into SQL text run through a Database object. Rows come in through the
 * DataRow constructors, usually from SelectOne or SelectMany. ResolveColumns and GetAlias decide
 * which table column feeds each field. Property setters mark per-column flags, which CreateInsert
 * and CreateUpdate read. Insert and UpdateNoWhereClause run that SQL and, on success, copy current
 * values into the _ORIG snapshots. ResetRecord rolls back to those snapshots, and Update(where)
 * compares against them instead of reading the flags. Each parameterless overload needs a Database
 * attached by a constructor or a select, and throws without one.
 */
namespace SYTENEX.REF.Models {
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Globalization;
	using CommonLibrary;
	using CommonLibrary.Database;
	
	/// <summary>
	/// Each column is held three ways: a current value, an _ORIG snapshot and a per-column dirty
	/// flag. The constructors, the setters, ResetRecord and the successful-save paths keep the
	/// three in step, so a new column needs all of them updated together.
	/// </summary>
	public class vPartComponentType {
		/// <summary>
		/// Record-level change flag. Every setter raises it, and ResetRecord and a successful
		/// Insert or UpdateNoWhereClause clear it. CreateUpdate recomputes it from the per-column
		/// flags each time it runs.
		/// </summary>
		private bool dirty =	false;
		/// <summary>
		/// Flag callers set through MarkForDelete; ResetRecord sets it back to false.
		/// </summary>
		private bool markForDelete = false;
		/// <summary>
		/// Database used by the parameterless Insert, UpdateNoWhereClause,
		/// InsertOrUpdateNoWhereClause, DeleteNoWhereClause and Delete(where) overloads. It stays
		/// null after the default or plain DataRow constructor until SelectOne, SelectMany or a
		/// database-taking constructor sets it.
		/// </summary>
		private Database mySQLObject;
		/// <summary>
		/// Per-column flags decide which columns CreateInsert and CreateUpdate emit. Only the
		/// setters raise them, and they do so even when the assigned value equals the current one.
		/// </summary>
		private bool ComponentTypeIdDirty =	false;
		/// <summary>
		/// The only non-nullable column; it starts at Constants.UNDEFINEDINT, while every other
		/// column starts as null.
		/// </summary>
		private int _ComponentTypeId = Constants.UNDEFINEDINT;
		/// <summary>
		/// The _ORIG fields hold each column as last loaded or last saved by Insert or
		/// UpdateNoWhereClause. ResetRecord restores from them, and Update(where) compares the
		/// current values against them.
		/// </summary>
		private int _ComponentTypeId_ORIG = Constants.UNDEFINEDINT;

		private bool PartIdDirty =	false;
		private int? _PartId = null;
		private int? _PartId_ORIG = null;

		private bool PartNameDirty =	false;
		private string _PartName = null;
		private string _PartName_ORIG = null;

		private bool DescriptionDirty =	false;
		private string _Description = null;
		private string _Description_ORIG = null;

		private bool SkuDirty =	false;
		private string _SKU = null;
		private string _SKU_ORIG = null;

		private bool UnitDirty =	false;
		private string _Unit = null;
		private string _Unit_ORIG = null;

		private bool RefurbishVendorDirty =	false;
		private string _RefurbishVendor = null;
		private string _RefurbishVendor_ORIG = null;

		private bool RefurbishRequiredByWorkerIdDirty =	false;
		private int? _RefurbishRequiredByWorkerId = null;
		private int? _RefurbishRequiredByWorkerId_ORIG = null;

		private bool RefurbishRequiredDateDirty =	false;
		private DateTime? _RefurbishRequiredDate = null;
		private DateTime? _RefurbishRequiredDate_ORIG = null;

		private bool DepartureDateDirty =	false;
		private DateTime? _DepartureDate = null;
		private DateTime? _DepartureDate_ORIG = null;

		private bool EstimatedArrivalDateDirty =	false;
		private DateTime? _EstimatedArrivalDate = null;
		private DateTime? _EstimatedArrivalDate_ORIG = null;

		private bool ArrivalDateDirty =	false;
		private DateTime? _ArrivalDate = null;
		private DateTime? _ArrivalDate_ORIG = null;

		private bool IsActiveDirty =	false;
		private bool? _IsActive = null;
		private bool? _IsActive_ORIG = null;

		private bool VendorDirty =	false;
		private string _Vendor = null;
		private string _Vendor_ORIG = null;

		private bool PartStateIdDirty =	false;
		private int? _PartStateId = null;
		private int? _PartStateId_ORIG = null;

		private bool PartInUseStateIdDirty =	false;
		private int? _PartInUseStateId = null;
		private int? _PartInUseStateId_ORIG = null;

		private bool PartLifeStateIdDirty =	false;
		private int? _PartLifeStateId = null;
		private int? _PartLifeStateId_ORIG = null;

		/* Default Constructor */
		public vPartComponentType() {
		}
		
		/* Constructor with database */
		public vPartComponentType(Database database) {
			// Only attaches the database; all values stay at their defaults and every flag is
			// false.
			this.mySQLObject = database;
		}
		
		/* Copy Constructor */
		public vPartComponentType(vPartComponentType source) {
			// Reads the source through its public getters, so it copies current values, including
			// unsaved edits, and makes them this copy's originals. With every dirty flag false,
			// the copy's CreateInsert returns an empty string until a setter runs. MarkForDelete
			// is not carried over.
			this._ComponentTypeId = source.ComponentTypeId;
			this._ComponentTypeId_ORIG = this._ComponentTypeId;
			this._PartId = source.PartId;
			this._PartId_ORIG = this._PartId;
			this._PartName = source.PartName;
			this._PartName_ORIG = this._PartName;
			this._Description = source.Description;
			this._Description_ORIG = this._Description;
			this._SKU = source.Sku;
			this._SKU_ORIG = this._SKU;
			this._Unit = source.Unit;
			this._Unit_ORIG = this._Unit;
			this._RefurbishVendor = source.RefurbishVendor;
			this._RefurbishVendor_ORIG = this._RefurbishVendor;
			this._RefurbishRequiredByWorkerId = source.RefurbishRequiredByWorkerId;
			this._RefurbishRequiredByWorkerId_ORIG = this._RefurbishRequiredByWorkerId;
			this._RefurbishRequiredDate = source.RefurbishRequiredDate;
			this._RefurbishRequiredDate_ORIG = this._RefurbishRequiredDate;
			this._DepartureDate = source.DepartureDate;
			this._DepartureDate_ORIG = this._DepartureDate;
			this._EstimatedArrivalDate = source.EstimatedArrivalDate;
			this._EstimatedArrivalDate_ORIG = this._EstimatedArrivalDate;
			this._ArrivalDate = source.ArrivalDate;
			this._ArrivalDate_ORIG = this._ArrivalDate;
			this._IsActive = source.IsActive;
			this._IsActive_ORIG = this._IsActive;
			this._Vendor = source.Vendor;
			this._Vendor_ORIG = this._Vendor;
			this._PartStateId = source.PartStateId;
			this._PartStateId_ORIG = this._PartStateId;
			this._PartInUseStateId = source.PartInUseStateId;
			this._PartInUseStateId_ORIG = this._PartInUseStateId;
			this._PartLifeStateId = source.PartLifeStateId;
			this._PartLifeStateId_ORIG = this._PartLifeStateId;

			// Both objects now hold the same Database instance, so either one can save through it.
			this.mySQLObject = source.mySQLObject;
		}

		/// <summary>
		/// Order matters: ResolveColumns looks for these 17 names as one consecutive run of row
		/// columns in exactly this order. The names also serve as the keys of the column map that
		/// the DataRow constructors read.
		/// </summary>
		private string[] ColumnNames = new string[17] {
			"ComponentTypeId",
			"PartId",
			"PartName",
			"Description",
			"SKU",
			"Unit",
			"RefurbishVendor",
			"RefurbishRequiredByWorkerId",
			"RefurbishRequiredDate",
			"DepartureDate",
			"EstimatedArrivalDate",
			"ArrivalDate",
			"IsActive",
			"Vendor",
			"PartStateId",
			"PartInUseStateId",
			"PartLifeStateId"
		};

		/* DataRow Constructor */
		public vPartComponentType(DataRow sourceRow, params Tuple<string, string>[] aliases) {
			// ResolveColumns always returns a map holding all 17 keys, so each TryGetValue below
			// finds a name. If that name is not a column of the row's table, Columns[column]
			// yields null and the field keeps its default. Each value read also becomes its _ORIG
			// with no flag raised, so a freshly loaded record starts clean.
			string column = "";
			Dictionary<string, string> columnMap = this.ResolveColumns(sourceRow, aliases);

			if (columnMap != null) {
				columnMap.TryGetValue("ComponentTypeId", out column);
				// Field<int> throws on a DBNull value because int is not nullable. The other
				// columns use nullable types, so a DBNull there becomes null.
				if ((sourceRow.Table.Columns[column] != null)) {
					this._ComponentTypeId = sourceRow.Field<int>(column);
				}
				// The snapshot is taken whether or not the column was present, so a missing
				// column's default also counts as its original value.
				this._ComponentTypeId_ORIG = this._ComponentTypeId;
				columnMap.TryGetValue("PartId", out column);
				if ((sourceRow.Table.Columns[column] != null)) {
					// Field<int?> maps DBNull to null, so a NULL PartId stays null rather than
					// becoming zero.
					this._PartId = sourceRow.Field<int?>(column);
				}
				this._PartId_ORIG = this._PartId;
				columnMap.TryGetValue("PartName", out column);
				if ((sourceRow.Table.Columns[column] != null)) {
					this._PartName = sourceRow.Field<string>(column);
				}
				this._PartName_ORIG = this._PartName;
				columnMap.TryGetValue("Description", out column);
				if ((sourceRow.Table.Columns[column] != null)) {
					this._Description = sourceRow.Field<string>(column);
				}
				this._Description_ORIG = this._Description;
				columnMap.TryGetValue("SKU", out column);
				if ((sourceRow.Table.Columns[column] != null)) {
					this._SKU = sourceRow.Field<string>(column);
				}
				this._SKU_ORIG = this._SKU;
				columnMap.TryGetValue("Unit", out column);
				if ((sourceRow.Table.Columns[column] != null)) {
					this._Unit = sourceRow.Field<string>(column);
				}
				this._Unit_ORIG = this._Unit;
				columnMap.TryGetValue("RefurbishVendor", out column);
				if ((sourceRow.Table.Columns[column] != null)) {
					this._RefurbishVendor = sourceRow.Field<string>(column);
				}
				this._RefurbishVendor_ORIG = this._RefurbishVendor;
				columnMap.TryGetValue("RefurbishRequiredByWorkerId", out column);
				if ((sourceRow.Table.Columns[column] != null)) {
					this._RefurbishRequiredByWorkerId = sourceRow.Field<int?>(column);
				}
				this._RefurbishRequiredByWorkerId_ORIG = this._RefurbishRequiredByWorkerId;
				columnMap.TryGetValue("RefurbishRequiredDate", out column);
				if ((sourceRow.Table.Columns[column] != null)) {
					this._RefurbishRequiredDate = sourceRow.Field<DateTime?>(column);
				}
				this._RefurbishRequiredDate_ORIG = this._RefurbishRequiredDate;
				columnMap.TryGetValue("DepartureDate", out column);
				if ((sourceRow.Table.Columns[column] != null)) {
					this._DepartureDate = sourceRow.Field<DateTime?>(column);
				}
				this._DepartureDate_ORIG = this._DepartureDate;
				columnMap.TryGetValue("EstimatedArrivalDate", out column);
				if ((sourceRow.Table.Columns[column] != null)) {
					this._EstimatedArrivalDate = sourceRow.Field<DateTime?>(column);
				}
				this._EstimatedArrivalDate_ORIG = this._EstimatedArrivalDate;
				columnMap.TryGetValue("ArrivalDate", out column);
				if ((sourceRow.Table.Columns[column] != null)) {
					this._ArrivalDate = sourceRow.Field<DateTime?>(column);
				}
				this._ArrivalDate_ORIG = this._ArrivalDate;
				columnMap.TryGetValue("IsActive", out column);
				if ((sourceRow.Table.Columns[column] != null)) {
					// IsActive is read as bool?; a NULL in the row leaves the three-state value
					// unset.
					this._IsActive = sourceRow.Field<bool?>(column);
				}
				this._IsActive_ORIG = this._IsActive;
				columnMap.TryGetValue("Vendor", out column);
				if ((sourceRow.Table.Columns[column] != null)) {
					this._Vendor = sourceRow.Field<string>(column);
				}
				this._Vendor_ORIG = this._Vendor;
				columnMap.TryGetValue("PartStateId", out column);
				if ((sourceRow.Table.Columns[column] != null)) {
					this._PartStateId = sourceRow.Field<int?>(column);
				}
				this._PartStateId_ORIG = this._PartStateId;
				columnMap.TryGetValue("PartInUseStateId", out column);
				if ((sourceRow.Table.Columns[column] != null)) {
					this._PartInUseStateId = sourceRow.Field<int?>(column);
				}
				this._PartInUseStateId_ORIG = this._PartInUseStateId;
				columnMap.TryGetValue("PartLifeStateId", out column);
				if ((sourceRow.Table.Columns[column] != null)) {
					this._PartLifeStateId = sourceRow.Field<int?>(column);
				}
				this._PartLifeStateId_ORIG = this._PartLifeStateId;

			}
		}
		
		/* DataRow Constructor with database */
		public vPartComponentType(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases) {
			string column = "";
			// Same mapping and snapshot steps as the constructor above, and it also attaches the
			// given database, so the parameterless save overloads work on the result.
			Dictionary<string, string> columnMap = this.ResolveColumns(sourceRow, aliases);

			if (columnMap != null) {
				// Since the map is never null, the database is attached on every call of this
				// constructor.
				this.mySQLObject = database;
				columnMap.TryGetValue("ComponentTypeId", out column);
				if ((sourceRow.Table.Columns[column] != null)) {
					// A DBNull ComponentTypeId throws here too, because the field type is int.
					this._ComponentTypeId = sourceRow.Field<int>(column);
				}
				this._ComponentTypeId_ORIG = this._ComponentTypeId;
				columnMap.TryGetValue("PartId", out column);
				if ((sourceRow.Table.Columns[column] != null)) {
					this._PartId = sourceRow.Field<int?>(column);
				}
				this._PartId_ORIG = this._PartId;
				columnMap.TryGetValue("PartName", out column);
				if ((sourceRow.Table.Columns[column] != null)) {
					this._PartName = sourceRow.Field<string>(column);
				}
				this._PartName_ORIG = this._PartName;
				columnMap.TryGetValue("Description", out column);
				if ((sourceRow.Table.Columns[column] != null)) {
					this._Description = sourceRow.Field<string>(column);
				}
				this._Description_ORIG = this._Description;
				columnMap.TryGetValue("SKU", out column);
				if ((sourceRow.Table.Columns[column] != null)) {
					this._SKU = sourceRow.Field<string>(column);
				}
				this._SKU_ORIG = this._SKU;
				columnMap.TryGetValue("Unit", out column);
				if ((sourceRow.Table.Columns[column] != null)) {
					this._Unit = sourceRow.Field<string>(column);
				}
				this._Unit_ORIG = this._Unit;
				columnMap.TryGetValue("RefurbishVendor", out column);
				if ((sourceRow.Table.Columns[column] != null)) {
					this._RefurbishVendor = sourceRow.Field<string>(column);
				}
				this._RefurbishVendor_ORIG = this._RefurbishVendor;
				columnMap.TryGetValue("RefurbishRequiredByWorkerId", out column);
				if ((sourceRow.Table.Columns[column] != null)) {
					this._RefurbishRequiredByWorkerId = sourceRow.Field<int?>(column);
				}
				this._RefurbishRequiredByWorkerId_ORIG = this._RefurbishRequiredByWorkerId;
				columnMap.TryGetValue("RefurbishRequiredDate", out column);
				if ((sourceRow.Table.Columns[column] != null)) {
					this._RefurbishRequiredDate = sourceRow.Field<DateTime?>(column);
				}
				this._RefurbishRequiredDate_ORIG = this._RefurbishRequiredDate;
				columnMap.TryGetValue("DepartureDate", out column);
				if ((sourceRow.Table.Columns[column] != null)) {
					this._DepartureDate = sourceRow.Field<DateTime?>(column);
				}
				this._DepartureDate_ORIG = this._DepartureDate;
				columnMap.TryGetValue("EstimatedArrivalDate", out column);
				if ((sourceRow.Table.Columns[column] != null)) {
					this._EstimatedArrivalDate = sourceRow.Field<DateTime?>(column);
				}
				this._EstimatedArrivalDate_ORIG = this._EstimatedArrivalDate;
				columnMap.TryGetValue("ArrivalDate", out column);
				if ((sourceRow.Table.Columns[column] != null)) {
					this._ArrivalDate = sourceRow.Field<DateTime?>(column);
				}
				this._ArrivalDate_ORIG = this._ArrivalDate;
				columnMap.TryGetValue("IsActive", out column);
				if ((sourceRow.Table.Columns[column] != null)) {
					this._IsActive = sourceRow.Field<bool?>(column);
				}
				this._IsActive_ORIG = this._IsActive;
				columnMap.TryGetValue("Vendor", out column);
				if ((sourceRow.Table.Columns[column] != null)) {
					this._Vendor = sourceRow.Field<string>(column);
				}
				this._Vendor_ORIG = this._Vendor;
				columnMap.TryGetValue("PartStateId", out column);
				if ((sourceRow.Table.Columns[column] != null)) {
					this._PartStateId = sourceRow.Field<int?>(column);
				}
				this._PartStateId_ORIG = this._PartStateId;
				columnMap.TryGetValue("PartInUseStateId", out column);
				if ((sourceRow.Table.Columns[column] != null)) {
					this._PartInUseStateId = sourceRow.Field<int?>(column);
				}
				this._PartInUseStateId_ORIG = this._PartInUseStateId;
				columnMap.TryGetValue("PartLifeStateId", out column);
				if ((sourceRow.Table.Columns[column] != null)) {
					this._PartLifeStateId = sourceRow.Field<int?>(column);
				}
				this._PartLifeStateId_ORIG = this._PartLifeStateId;

			}
		}

		/// <summary>
		/// Read-only from outside; it changes only through the setters, ResetRecord, the save
		/// methods and CreateUpdate's recount.
		/// </summary>
		public bool Dirty {
			get {
				return dirty;
			}
		}
		
		/// <summary>
		/// Plain flag with no side effects; setting it changes no SQL built by this class.
		/// </summary>
		public bool MarkForDelete {
			get {
				return markForDelete;
			}
			set {
				this.markForDelete = value;
			}
		}
		
		/// <summary>
		/// The setter raises both flags without comparing against the current value, so assigning
		/// the same number still puts ComponentTypeId into the next INSERT or flag-driven UPDATE.
		/// </summary>
		public int ComponentTypeId {
			get {
				return this._ComponentTypeId;
			}
			set {
				this._ComponentTypeId = value;
				dirty = true;
				ComponentTypeIdDirty = true;
				
			}
		}
		
		/// <summary>
		/// Assigning null is allowed and is written as NULL by both statement builders.
		/// </summary>
		public int? PartId {
			get {
				return this._PartId;
			}
			set {
				this._PartId = value;
				dirty = true;
				PartIdDirty = true;
				
			}
		}
		
		public string PartName {
			get {
				return this._PartName;
			}
			set {
				// The value goes through Left with 50, the same figure as PartNameMaxLength. If
				// the column size changes, both places need to change together.
				this._PartName = value.Left(50);
				dirty = true;
				PartNameDirty = true;
				
			}
		}
		
		public string Description {
			get {
				return this._Description;
			}
			set {
				// The Left argument here matches DescriptionMaxLength; change them together.
				this._Description = value.Left(-1);
				dirty = true;
				DescriptionDirty = true;
				
			}
		}
		
		public string Sku {
			get {
				return this._SKU;
			}
			set {
				// The stored field is _SKU while the property is Sku; the SQL builders use the
				// column name SKU from the field side. The Left argument matches SkuMaxLength.
				this._SKU = value.Left(50);
				dirty = true;
				SkuDirty = true;
				
			}
		}
		
		public string Unit {
			get {
				return this._Unit;
			}
			set {
				// The Left argument matches UnitMaxLength.
				this._Unit = value.Left(50);
				dirty = true;
				UnitDirty = true;
				
			}
		}
		
		public string RefurbishVendor {
			get {
				return this._RefurbishVendor;
			}
			set {
				// The Left argument matches RefurbishVendorMaxLength.
				this._RefurbishVendor = value.Left(-1);
				dirty = true;
				RefurbishVendorDirty = true;
				
			}
		}
		
		public int? RefurbishRequiredByWorkerId {
			get {
				return this._RefurbishRequiredByWorkerId;
			}
			set {
				this._RefurbishRequiredByWorkerId = value;
				dirty = true;
				RefurbishRequiredByWorkerIdDirty = true;
				
			}
		}
		
		public DateTime? RefurbishRequiredDate {
			get {
				return this._RefurbishRequiredDate;
			}
			set {
				this._RefurbishRequiredDate = value;
				dirty = true;
				RefurbishRequiredDateDirty = true;
				
			}
		}
		
		public DateTime? DepartureDate {
			get {
				return this._DepartureDate;
			}
			set {
				this._DepartureDate = value;
				dirty = true;
				DepartureDateDirty = true;
				
			}
		}
		
		public DateTime? EstimatedArrivalDate {
			get {
				return this._EstimatedArrivalDate;
			}
			set {
				this._EstimatedArrivalDate = value;
				dirty = true;
				EstimatedArrivalDateDirty = true;
				
			}
		}
		
		public DateTime? ArrivalDate {
			get {
				return this._ArrivalDate;
			}
			set {
				this._ArrivalDate = value;
				dirty = true;
				ArrivalDateDirty = true;
				
			}
		}
		
		/// <summary>
		/// A three-state value: the builders write true as 1, false as 0 and null as NULL.
		/// </summary>
		public bool? IsActive {
			get {
				return this._IsActive;
			}
			set {
				this._IsActive = value;
				dirty = true;
				IsActiveDirty = true;
				
			}
		}
		
		public string Vendor {
			get {
				return this._Vendor;
			}
			set {
				// The Left argument matches VendorMaxLength.
				this._Vendor = value.Left(-1);
				dirty = true;
				VendorDirty = true;
				
			}
		}
		
		public int? PartStateId {
			get {
				return this._PartStateId;
			}
			set {
				this._PartStateId = value;
				dirty = true;
				PartStateIdDirty = true;
				
			}
		}
		
		public int? PartInUseStateId {
			get {
				return this._PartInUseStateId;
			}
			set {
				this._PartInUseStateId = value;
				dirty = true;
				PartInUseStateIdDirty = true;
				
			}
		}
		
		public int? PartLifeStateId {
			get {
				return this._PartLifeStateId;
			}
			set {
				this._PartLifeStateId = value;
				dirty = true;
				PartLifeStateIdDirty = true;
				
			}
		}
		
		/// <summary>
		/// Rolls every column back to its _ORIG value, which is the value from the constructor or
		/// from the last successful Insert or UpdateNoWhereClause. It also clears all change flags
		/// and MarkForDelete. Nothing is sent to the database.
		/// </summary>
		public void ResetRecord() {
			this._ComponentTypeId = this._ComponentTypeId_ORIG;
			ComponentTypeIdDirty = false;
			this._PartId = this._PartId_ORIG;
			PartIdDirty = false;
			this._PartName = this._PartName_ORIG;
			PartNameDirty = false;
			this._Description = this._Description_ORIG;
			DescriptionDirty = false;
			this._SKU = this._SKU_ORIG;
			SkuDirty = false;
			this._Unit = this._Unit_ORIG;
			UnitDirty = false;
			this._RefurbishVendor = this._RefurbishVendor_ORIG;
			RefurbishVendorDirty = false;
			this._RefurbishRequiredByWorkerId = this._RefurbishRequiredByWorkerId_ORIG;
			RefurbishRequiredByWorkerIdDirty = false;
			this._RefurbishRequiredDate = this._RefurbishRequiredDate_ORIG;
			RefurbishRequiredDateDirty = false;
			this._DepartureDate = this._DepartureDate_ORIG;
			DepartureDateDirty = false;
			this._EstimatedArrivalDate = this._EstimatedArrivalDate_ORIG;
			EstimatedArrivalDateDirty = false;
			this._ArrivalDate = this._ArrivalDate_ORIG;
			ArrivalDateDirty = false;
			this._IsActive = this._IsActive_ORIG;
			IsActiveDirty = false;
			this._Vendor = this._Vendor_ORIG;
			VendorDirty = false;
			this._PartStateId = this._PartStateId_ORIG;
			PartStateIdDirty = false;
			this._PartInUseStateId = this._PartInUseStateId_ORIG;
			PartInUseStateIdDirty = false;
			this._PartLifeStateId = this._PartLifeStateId_ORIG;
			PartLifeStateIdDirty = false;
			// With the record-level and per-column flags all cleared, a CreateUpdate right after a
			// reset returns an empty string.
			dirty = false;
			this.MarkForDelete = false;
		}

		/// <summary>
		/// Builds a map from each of the 17 names in ColumnNames to the actual column name to read
		/// in sourceRow. If the row has enough columns, it first tries to find all 17 as one
		/// consecutive, in-order run of columns whose names start with the expected alias.
		/// Otherwise, or if no full run is found, each name maps to its alias or to itself. Either
		/// way, the map returned always has 17 entries.
		/// </summary>
		public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases) {
			string alias = "";
			Dictionary<string, string> resolvedColumns = new Dictionary<string, string>();

			// The test is strictly greater than 17, so a row with exactly 17 columns skips the
			// scan and uses the plain alias mapping.
			if (sourceRow.Table.Columns.Count > ColumnNames.Length)
			{
				int sourceColumnIndex = 0;
				int sourceColumnCount = sourceRow.Table.Columns.Count;
				int columnNameIndex = 0;
				int columnNameCount = ColumnNames.Length;

				// Two cursors advance together while they match: one over the row's columns and
				// one over ColumnNames.
				while (sourceColumnIndex < sourceColumnCount && columnNameIndex < columnNameCount)
				{
					alias = GetAlias(aliases, ColumnNames[columnNameIndex]);
					// This is a prefix test, so a row column named "PartName2" still matches the
					// expected "PartName". With an alias ("SKU","s_") passed in, any column
					// starting with "s_" matches at that position.
					if (sourceRow.Table.Columns[sourceColumnIndex].ColumnName.StartsWith(alias))
					{
						// Dictionary.Add is used; a key cannot repeat within one run because the
						// map is cleared whenever a run restarts.
						resolvedColumns.Add(ColumnNames[columnNameIndex], sourceRow.Table.Columns[sourceColumnIndex].ColumnName);

						sourceColumnIndex += 1;
						columnNameIndex += 1;
					}
					else
					{
						// On a mismatch, the partial run is thrown away. If nothing had matched
						// yet, the row cursor moves on. Otherwise the same row column is retried
						// as a possible first column. Example with columns [Id, ComponentTypeId,
						// PartId, Foo, ...]: Id fails, so the cursor moves to 1; two matches
						// follow; Foo fails against PartName, the run resets, and Foo is retried
						// against ComponentTypeId, fails, and is skipped.
						if (columnNameIndex == 0) sourceColumnIndex += 1;
						columnNameIndex = 0;
						resolvedColumns.Clear();
					}
				}

				// The loop can also stop because the row columns ran out partway through a run; a
				// run shorter than 17 is dropped here.
				if (columnNameIndex != ColumnNames.Length)
				{
					// didn't find all columns.
					resolvedColumns.Clear();
				}
			}
			else
			{
				// no way to have all columns so don't bother.
			}

			// Fallback mapping: each name maps to its alias, or to itself when no alias is given,
			// even if the table has no such column. The DataRow constructors then check that each
			// column exists before reading it.
			if (resolvedColumns.Count == 0)
			{
				foreach (string colName in ColumnNames)
				{
					resolvedColumns.Add(colName, GetAlias(aliases, colName));
				}
			}

			return resolvedColumns;
		}

		/// <summary>
		/// Returns Item2 of the first tuple whose Item1 equals columnName, using ordinal,
		/// case-sensitive string equality. A null array or no match returns the name unchanged. For
		/// example, aliases [("SKU","PartSku")] turn "SKU" into "PartSku" and leave "Unit" as
		/// "Unit".
		/// </summary>
		public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
		{
			if (aliases != null) {
				Tuple<string, string> myalias = Array.Find(aliases,
					delegate (Tuple<string, string> x) { return x.Item1 == columnName; });
				columnName = (myalias == null) ? columnName : myalias.Item2;
			}
			return columnName;
		}

		/// <summary>
		/// These constants mirror the arguments passed to Left in the string setters, and both
		/// should stay in step.
		/// </summary>
		public static readonly int PartNameMaxLength = 50;

		public static readonly int DescriptionMaxLength = -1;

		public static readonly int SkuMaxLength = 50;

		public static readonly int UnitMaxLength = 50;

		public static readonly int RefurbishVendorMaxLength = -1;

		public static readonly int VendorMaxLength = -1;

		/* Accessor Functions Sort/Filter */
		public static vPartComponentType SelectOne(Database database) {
			vPartComponentType result = null;
			string sqlStatement = string.Format("SELECT * FROM vPartComponentType");
			DataTable dTable = database.ExecuteSelect(sqlStatement);

			if (dTable.Rows.Count > 0)
			{
				result = new vPartComponentType(dTable.Rows[0]);
				result.mySQLObject = database;
			}

			return result;
		}

		/* Accessor Functions (no Sort/Filter) */
		public static void SelectMax() {
		}
		
		/// <summary>
		/// The where and orderBy strings are spliced into the SQL as given, without their keywords,
		/// and must not be null because their Length is read. A rowCount of zero or less means no
		/// TOP limit. For example, rowCount 10, where "IsActive = 1" and orderBy "PartName" give
		/// "SELECT TOP 10 * FROM vPartComponentType WHERE IsActive = 1 ORDER BY PartName".
		/// </summary>
		public static List<vPartComponentType> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0) {
			List<vPartComponentType> returnArray = new List<vPartComponentType>();

			string sqlStatement = "";
			if (rowCount > 0 && where.Length > 0) {
				sqlStatement = string.Format("SELECT TOP {0} * FROM vPartComponentType WHERE {1}", rowCount, where);
			} else if (rowCount > 0) {
				sqlStatement = string.Format("SELECT TOP {0} * FROM vPartComponentType", rowCount);
			}
			else if (where.Length > 0) {
				sqlStatement = string.Format("SELECT * FROM vPartComponentType WHERE {0}", where);
			} else {
				sqlStatement = string.Format("SELECT * FROM vPartComponentType");
			}

			if (orderBy.Length > 0) {
				sqlStatement += string.Format(" ORDER BY {0}", orderBy);
			}

			DataTable dTable = database.ExecuteSelect(sqlStatement);
			foreach (DataRow dRow in dTable.Rows) {
				// Each row goes through ResolveColumns with no aliases; the database is attached
				// afterwards, one record at a time.
				vPartComponentType fetchedItem = new vPartComponentType(dRow);
				fetchedItem.mySQLObject = database;
				returnArray.Add(fetchedItem);
			}

			return returnArray;
		}
		
		/// <summary>
		/// Emits only the columns whose flag is set, in ColumnNames order. columnPrefix doubles as
		/// a marker that at least one column was written. For example, setting PartName to "5'
		/// cable" and IsActive to true yields "INSERT INTO vPartComponentType(PartName,IsActive)
		/// VALUES ('5'' cable',1)".
		/// </summary>
		public string CreateInsert() {
			string insertStatement = "INSERT INTO vPartComponentType";
			string sqlColumns = "(";
			string sqlValues = " VALUES (";
			string columnPrefix = "";

			if (this.ComponentTypeIdDirty) {

				sqlColumns += string.Format("{0}ComponentTypeId", columnPrefix);
				// ComponentTypeId is written as a bare number; being non-nullable, it has no NULL
				// case.
				sqlValues += string.Format("{0}{1}", columnPrefix, this._ComponentTypeId);
				columnPrefix = ",";
			}

			if (this.PartIdDirty) {

				sqlColumns += string.Format("{0}PartId", columnPrefix);
				// A nullable integer prints its digits, or the literal NULL when it has no value.
				sqlValues += string.Format("{0}{1}", columnPrefix, this._PartId?.ToString() ?? "NULL");
				columnPrefix = ",";
			}

			if (this.PartNameDirty) {
				string newPartName = this.PartName;
				// Doubling each single quote keeps the text inside its SQL string literal, so
				// "it's" is written as 'it''s'.
				newPartName = newPartName?.Replace("'", "''");

				sqlColumns += string.Format("{0}PartName", columnPrefix);
				sqlValues += newPartName == null ? string.Format("{0}null", columnPrefix) : string.Format("{0}'{1}'", columnPrefix, newPartName);
				columnPrefix = ",";
			}

			if (this.DescriptionDirty) {
				string newDescription = this.Description;
				newDescription = newDescription?.Replace("'", "''");

				sqlColumns += string.Format("{0}Description", columnPrefix);
				sqlValues += newDescription == null ? string.Format("{0}null", columnPrefix) : string.Format("{0}'{1}'", columnPrefix, newDescription);
				columnPrefix = ",";
			}

			if (this.SkuDirty) {
				string newSku = this.Sku;
				newSku = newSku?.Replace("'", "''");

				sqlColumns += string.Format("{0}SKU", columnPrefix);
				sqlValues += newSku == null ? string.Format("{0}null", columnPrefix) : string.Format("{0}'{1}'", columnPrefix, newSku);
				columnPrefix = ",";
			}

			if (this.UnitDirty) {
				string newUnit = this.Unit;
				newUnit = newUnit?.Replace("'", "''");

				sqlColumns += string.Format("{0}Unit", columnPrefix);
				sqlValues += newUnit == null ? string.Format("{0}null", columnPrefix) : string.Format("{0}'{1}'", columnPrefix, newUnit);
				columnPrefix = ",";
			}

			if (this.RefurbishVendorDirty) {
				string newRefurbishVendor = this.RefurbishVendor;
				newRefurbishVendor = newRefurbishVendor?.Replace("'", "''");

				sqlColumns += string.Format("{0}RefurbishVendor", columnPrefix);
				sqlValues += newRefurbishVendor == null ? string.Format("{0}null", columnPrefix) : string.Format("{0}'{1}'", columnPrefix, newRefurbishVendor);
				columnPrefix = ",";
			}

			if (this.RefurbishRequiredByWorkerIdDirty) {

				sqlColumns += string.Format("{0}RefurbishRequiredByWorkerId", columnPrefix);
				sqlValues += string.Format("{0}{1}", columnPrefix, this._RefurbishRequiredByWorkerId?.ToString() ?? "NULL");
				columnPrefix = ",";
			}

			if (this.RefurbishRequiredDateDirty) {

				sqlColumns += string.Format("{0}RefurbishRequiredDate", columnPrefix);
				// Dates use a fixed invariant pattern with a literal T and milliseconds, so the
				// text does not depend on the thread's culture settings.
				sqlValues += this._RefurbishRequiredDate == null ? string.Format("{0}null", columnPrefix) : string.Format("{0}'{1}'", columnPrefix, this._RefurbishRequiredDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
				columnPrefix = ",";
			}

			if (this.DepartureDateDirty) {

				sqlColumns += string.Format("{0}DepartureDate", columnPrefix);
				sqlValues += this._DepartureDate == null ? string.Format("{0}null", columnPrefix) : string.Format("{0}'{1}'", columnPrefix, this._DepartureDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
				columnPrefix = ",";
			}

			if (this.EstimatedArrivalDateDirty) {

				sqlColumns += string.Format("{0}EstimatedArrivalDate", columnPrefix);
				sqlValues += this._EstimatedArrivalDate == null ? string.Format("{0}null", columnPrefix) : string.Format("{0}'{1}'", columnPrefix, this._EstimatedArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
				columnPrefix = ",";
			}

			if (this.ArrivalDateDirty) {

				sqlColumns += string.Format("{0}ArrivalDate", columnPrefix);
				sqlValues += this._ArrivalDate == null ? string.Format("{0}null", columnPrefix) : string.Format("{0}'{1}'", columnPrefix, this._ArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
				columnPrefix = ",";
			}

			if (this.IsActiveDirty) {

				sqlColumns += string.Format("{0}IsActive", columnPrefix);
				// The boolean is written as 1 or 0, and NULL when unset.
				sqlValues += string.Format("{0}{1}", columnPrefix, this._IsActive.HasValue ? (this._IsActive.Value ? "1" : "0") : "NULL");
				columnPrefix = ",";
			}

			if (this.VendorDirty) {
				string newVendor = this.Vendor;
				newVendor = newVendor?.Replace("'", "''");

				sqlColumns += string.Format("{0}Vendor", columnPrefix);
				sqlValues += newVendor == null ? string.Format("{0}null", columnPrefix) : string.Format("{0}'{1}'", columnPrefix, newVendor);
				columnPrefix = ",";
			}

			if (this.PartStateIdDirty) {

				sqlColumns += string.Format("{0}PartStateId", columnPrefix);
				sqlValues += string.Format("{0}{1}", columnPrefix, this._PartStateId?.ToString() ?? "NULL");
				columnPrefix = ",";
			}

			if (this.PartInUseStateIdDirty) {

				sqlColumns += string.Format("{0}PartInUseStateId", columnPrefix);
				sqlValues += string.Format("{0}{1}", columnPrefix, this._PartInUseStateId?.ToString() ?? "NULL");
				columnPrefix = ",";
			}

			if (this.PartLifeStateIdDirty) {

				sqlColumns += string.Format("{0}PartLifeStateId", columnPrefix);
				sqlValues += string.Format("{0}{1}", columnPrefix, this._PartLifeStateId?.ToString() ?? "NULL");
				columnPrefix = ",";
			}

			
			// An empty string means no column was flagged, and Insert uses that to skip the
			// database call.
			if (columnPrefix.Length == 0) return "";
			insertStatement += sqlColumns + ")";
			insertStatement += sqlValues + ")";
			return insertStatement;
		}
		
		/// <summary>
		/// Returns null without touching the database when nothing is flagged, or returns whatever
		/// ExecuteInsert gives back. Only when that result reports more than zero rows are the
		/// flags cleared and the current values copied into _ORIG. After that, ResetRecord keeps
		/// the inserted values, and a failed insert leaves the flags set so the same columns are
		/// sent on the next try.
		/// </summary>
		public InsertResults Insert(Database database) {
			InsertResults newID = null;
			string insertStatement = CreateInsert();
			if (insertStatement.Length > 0) {
				newID = database.ExecuteInsert(insertStatement);

				if (newID != null && newID.RowCount > 0) {
					this.dirty = false;
					this.ComponentTypeIdDirty = false;
					this.PartIdDirty = false;
					this.PartNameDirty = false;
					this.DescriptionDirty = false;
					this.SkuDirty = false;
					this.UnitDirty = false;
					this.RefurbishVendorDirty = false;
					this.RefurbishRequiredByWorkerIdDirty = false;
					this.RefurbishRequiredDateDirty = false;
					this.DepartureDateDirty = false;
					this.EstimatedArrivalDateDirty = false;
					this.ArrivalDateDirty = false;
					this.IsActiveDirty = false;
					this.VendorDirty = false;
					this.PartStateIdDirty = false;
					this.PartInUseStateIdDirty = false;
					this.PartLifeStateIdDirty = false;
					this._ComponentTypeId_ORIG = this._ComponentTypeId;
					this._PartId_ORIG = this._PartId;
					this._PartName_ORIG = this._PartName;
					this._Description_ORIG = this._Description;
					this._SKU_ORIG = this._SKU;
					this._Unit_ORIG = this._Unit;
					this._RefurbishVendor_ORIG = this._RefurbishVendor;
					this._RefurbishRequiredByWorkerId_ORIG = this._RefurbishRequiredByWorkerId;
					this._RefurbishRequiredDate_ORIG = this._RefurbishRequiredDate;
					this._DepartureDate_ORIG = this._DepartureDate;
					this._EstimatedArrivalDate_ORIG = this._EstimatedArrivalDate;
					this._ArrivalDate_ORIG = this._ArrivalDate;
					this._IsActive_ORIG = this._IsActive;
					this._Vendor_ORIG = this._Vendor;
					this._PartStateId_ORIG = this._PartStateId;
					this._PartInUseStateId_ORIG = this._PartInUseStateId;
					this._PartLifeStateId_ORIG = this._PartLifeStateId;
				}
			}
			return newID;
		}
		
		/// <summary>
		/// Delegates to Insert(Database) using the attached database, and throws when none has been
		/// attached.
		/// </summary>
		public InsertResults Insert() {
			InsertResults newID = null;
			if (this.mySQLObject != null) {
				newID = this.Insert(this.mySQLObject);
			} else {
				throw new Exception("SQLObject is null");
			}
			return newID;
		}
		
		/// <summary>
		/// Has a side effect: dirty is cleared first and raised again for each flagged column, so
		/// after the call it reflects only the per-column flags. It returns an empty string when
		/// dirty was false on entry or no column is flagged. The statement carries no WHERE clause.
		/// For example, PartId set to null and Sku set to "A'1" give "UPDATE vPartComponentType SET
		/// PartId = NULL,SKU = 'A''1'".
		/// </summary>
		public string CreateUpdate() {
			string updateStatement = "";
			string columnPrefix = "";
			string sqlColumns = "";
			if (dirty) {
				dirty = false; //Clear this on the off chance that nothing is actually dirty and we want to avoid the update.
				updateStatement = "UPDATE vPartComponentType SET ";
				if (this.ComponentTypeIdDirty) {
					dirty = true;
					// Each flagged column appends its assignment, with columnPrefix adding the
					// comma from the second column onward.
					sqlColumns = string.Format("{0}ComponentTypeId = {1}", columnPrefix, this._ComponentTypeId);
					columnPrefix = ",";
					updateStatement += sqlColumns;
				}

				if (this.PartIdDirty) {
					dirty = true;
					if (!this._PartId.HasValue) {
						sqlColumns = string.Format("{0}PartId = NULL", columnPrefix, this._PartId);
					}
					else {
						sqlColumns = string.Format("{0}PartId = {1}", columnPrefix, this._PartId);
					}
					columnPrefix = ",";
					updateStatement += sqlColumns;
				}

				if (this.PartNameDirty) {
					dirty = true;
					if (this._PartName == null) {
						sqlColumns = string.Format("{0}PartName = NULL", columnPrefix, this._PartName);
					}
					else {
						string newPartName = this.PartName;
						// The null case is handled in the branch above, so Replace is reached only
						// with a non-null string.
						newPartName = newPartName.Replace("'", "''");
						sqlColumns = string.Format("{0}PartName = '{1}'", columnPrefix, newPartName);
					}
					columnPrefix = ",";
					updateStatement += sqlColumns;
				}

				if (this.DescriptionDirty) {
					dirty = true;
					if (this._Description == null) {
						sqlColumns = string.Format("{0}Description = NULL", columnPrefix, this._Description);
					}
					else {
						string newDescription = this.Description;
						newDescription = newDescription.Replace("'", "''");
						sqlColumns = string.Format("{0}Description = '{1}'", columnPrefix, newDescription);
					}
					columnPrefix = ",";
					updateStatement += sqlColumns;
				}

				if (this.SkuDirty) {
					dirty = true;
					if (this._SKU == null) {
						sqlColumns = string.Format("{0}SKU = NULL", columnPrefix, this._SKU);
					}
					else {
						string newSku = this.Sku;
						newSku = newSku.Replace("'", "''");
						sqlColumns = string.Format("{0}SKU = '{1}'", columnPrefix, newSku);
					}
					columnPrefix = ",";
					updateStatement += sqlColumns;
				}

				if (this.UnitDirty) {
					dirty = true;
					if (this._Unit == null) {
						sqlColumns = string.Format("{0}Unit = NULL", columnPrefix, this._Unit);
					}
					else {
						string newUnit = this.Unit;
						newUnit = newUnit.Replace("'", "''");
						sqlColumns = string.Format("{0}Unit = '{1}'", columnPrefix, newUnit);
					}
					columnPrefix = ",";
					updateStatement += sqlColumns;
				}

				if (this.RefurbishVendorDirty) {
					dirty = true;
					if (this._RefurbishVendor == null) {
						sqlColumns = string.Format("{0}RefurbishVendor = NULL", columnPrefix, this._RefurbishVendor);
					}
					else {
						string newRefurbishVendor = this.RefurbishVendor;
						newRefurbishVendor = newRefurbishVendor.Replace("'", "''");
						sqlColumns = string.Format("{0}RefurbishVendor = '{1}'", columnPrefix, newRefurbishVendor);
					}
					columnPrefix = ",";
					updateStatement += sqlColumns;
				}

				if (this.RefurbishRequiredByWorkerIdDirty) {
					dirty = true;
					if (!this._RefurbishRequiredByWorkerId.HasValue) {
						sqlColumns = string.Format("{0}RefurbishRequiredByWorkerId = NULL", columnPrefix, this._RefurbishRequiredByWorkerId);
					}
					else {
						sqlColumns = string.Format("{0}RefurbishRequiredByWorkerId = {1}", columnPrefix, this._RefurbishRequiredByWorkerId);
					}
					columnPrefix = ",";
					updateStatement += sqlColumns;
				}

				if (this.RefurbishRequiredDateDirty) {
					dirty = true;
					if (!this._RefurbishRequiredDate.HasValue) {
						sqlColumns = string.Format("{0}RefurbishRequiredDate = NULL", columnPrefix, this._RefurbishRequiredDate);
					}
					else {
						// Uses the same invariant date pattern as CreateInsert, so both statements
						// write dates identically.
						sqlColumns = string.Format("{0}RefurbishRequiredDate = '{1}'", columnPrefix, this._RefurbishRequiredDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
					}
					columnPrefix = ",";
					updateStatement += sqlColumns;
				}

				if (this.DepartureDateDirty) {
					dirty = true;
					if (!this._DepartureDate.HasValue) {
						sqlColumns = string.Format("{0}DepartureDate = NULL", columnPrefix, this._DepartureDate);
					}
					else {
						sqlColumns = string.Format("{0}DepartureDate = '{1}'", columnPrefix, this._DepartureDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
					}
					columnPrefix = ",";
					updateStatement += sqlColumns;
				}

				if (this.EstimatedArrivalDateDirty) {
					dirty = true;
					if (!this._EstimatedArrivalDate.HasValue) {
						sqlColumns = string.Format("{0}EstimatedArrivalDate = NULL", columnPrefix, this._EstimatedArrivalDate);
					}
					else {
						sqlColumns = string.Format("{0}EstimatedArrivalDate = '{1}'", columnPrefix, this._EstimatedArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
					}
					columnPrefix = ",";
					updateStatement += sqlColumns;
				}

				if (this.ArrivalDateDirty) {
					dirty = true;
					if (!this._ArrivalDate.HasValue) {
						sqlColumns = string.Format("{0}ArrivalDate = NULL", columnPrefix, this._ArrivalDate);
					}
					else {
						sqlColumns = string.Format("{0}ArrivalDate = '{1}'", columnPrefix, this._ArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
					}
					columnPrefix = ",";
					updateStatement += sqlColumns;
				}

				if (this.IsActiveDirty) {
					dirty = true;
					if (!this._IsActive.HasValue) {
						sqlColumns = string.Format("{0}IsActive = NULL", columnPrefix, this._IsActive);
					}
					else {
						// The boolean is written as 1 or 0, matching CreateInsert.
						sqlColumns = string.Format("{0}IsActive = {1}", columnPrefix, this._IsActive.Value ? 1 : 0);
					}
					columnPrefix = ",";
					updateStatement += sqlColumns;
				}

				if (this.VendorDirty) {
					dirty = true;
					if (this._Vendor == null) {
						sqlColumns = string.Format("{0}Vendor = NULL", columnPrefix, this._Vendor);
					}
					else {
						string newVendor = this.Vendor;
						newVendor = newVendor.Replace("'", "''");
						sqlColumns = string.Format("{0}Vendor = '{1}'", columnPrefix, newVendor);
					}
					columnPrefix = ",";
					updateStatement += sqlColumns;
				}

				if (this.PartStateIdDirty) {
					dirty = true;
					if (!this._PartStateId.HasValue) {
						sqlColumns = string.Format("{0}PartStateId = NULL", columnPrefix, this._PartStateId);
					}
					else {
						sqlColumns = string.Format("{0}PartStateId = {1}", columnPrefix, this._PartStateId);
					}
					columnPrefix = ",";
					updateStatement += sqlColumns;
				}

				if (this.PartInUseStateIdDirty) {
					dirty = true;
					if (!this._PartInUseStateId.HasValue) {
						sqlColumns = string.Format("{0}PartInUseStateId = NULL", columnPrefix, this._PartInUseStateId);
					}
					else {
						sqlColumns = string.Format("{0}PartInUseStateId = {1}", columnPrefix, this._PartInUseStateId);
					}
					columnPrefix = ",";
					updateStatement += sqlColumns;
				}

				if (this.PartLifeStateIdDirty) {
					dirty = true;
					if (!this._PartLifeStateId.HasValue) {
						sqlColumns = string.Format("{0}PartLifeStateId = NULL", columnPrefix, this._PartLifeStateId);
					}
					else {
						sqlColumns = string.Format("{0}PartLifeStateId = {1}", columnPrefix, this._PartLifeStateId);
					}
					columnPrefix = ",";
					updateStatement += sqlColumns;
				}

			}
			// Blanks the statement when no per-column flag was found, so callers get an empty
			// string and skip the database.
			if (dirty == false) {
				updateStatement = "";
			}
			return updateStatement;
		}
		
		/// <summary>
		/// success starts as true, so having nothing to update counts as success. After an update
		/// reporting more than zero rows, the flags are cleared and current values become the new
		/// _ORIG. Otherwise the per-column flags stay set, although CreateUpdate has already
		/// recomputed dirty.
		/// </summary>
		public bool UpdateNoWhereClause(Database database) {
			bool success = true;
			string updateStatement = CreateUpdate();
			if (updateStatement.Length > 0) {
				// Success means the value returned by ExecuteUpdate is greater than zero.
				success = (database.ExecuteUpdate(updateStatement) > 0);
				if (success) {
					this.dirty = false;
					this.ComponentTypeIdDirty = false;
					this.PartIdDirty = false;
					this.PartNameDirty = false;
					this.DescriptionDirty = false;
					this.SkuDirty = false;
					this.UnitDirty = false;
					this.RefurbishVendorDirty = false;
					this.RefurbishRequiredByWorkerIdDirty = false;
					this.RefurbishRequiredDateDirty = false;
					this.DepartureDateDirty = false;
					this.EstimatedArrivalDateDirty = false;
					this.ArrivalDateDirty = false;
					this.IsActiveDirty = false;
					this.VendorDirty = false;
					this.PartStateIdDirty = false;
					this.PartInUseStateIdDirty = false;
					this.PartLifeStateIdDirty = false;
					this._ComponentTypeId_ORIG = this._ComponentTypeId;
					this._PartId_ORIG = this._PartId;
					this._PartName_ORIG = this._PartName;
					this._Description_ORIG = this._Description;
					this._SKU_ORIG = this._SKU;
					this._Unit_ORIG = this._Unit;
					this._RefurbishVendor_ORIG = this._RefurbishVendor;
					this._RefurbishRequiredByWorkerId_ORIG = this._RefurbishRequiredByWorkerId;
					this._RefurbishRequiredDate_ORIG = this._RefurbishRequiredDate;
					this._DepartureDate_ORIG = this._DepartureDate;
					this._EstimatedArrivalDate_ORIG = this._EstimatedArrivalDate;
					this._ArrivalDate_ORIG = this._ArrivalDate;
					this._IsActive_ORIG = this._IsActive;
					this._Vendor_ORIG = this._Vendor;
					this._PartStateId_ORIG = this._PartStateId;
					this._PartInUseStateId_ORIG = this._PartInUseStateId;
					this._PartLifeStateId_ORIG = this._PartLifeStateId;
				}
			}
			return success;
		}
		
		/// <summary>
		/// Uses the attached database and throws when none is set.
		/// </summary>
		public bool UpdateNoWhereClause() {
			bool success = false;
			if (this.mySQLObject != null) {
				success = this.UpdateNoWhereClause(this.mySQLObject);
			} else {
				throw new Exception("SQLObject is null");
			}
			return success;
		}
		
		/// <summary>
		/// Finds changes by comparing each current value with its _ORIG, not by reading the flags,
		/// so a column set back to its original value is left out. The where text is added after
		/// one space and must include the WHERE keyword. For example, where "WHERE ComponentTypeId
		/// = 3" gives "UPDATE vPartComponentType SET PartName = 'x' WHERE ComponentTypeId = 3".
		/// Flags and _ORIG values are left as they are after the call.
		/// </summary>
		public bool Update(Database database, string where) {
			bool success = true;
			string columnPrefix = "";
			string sqlColumns = "";

			string updateStatement = "UPDATE vPartComponentType SET ";
			// The comparison uses the int value, so a record still holding Constants.UNDEFINEDINT
			// in both fields emits no ComponentTypeId.
			if (this._ComponentTypeId != this._ComponentTypeId_ORIG) {
				sqlColumns = string.Format("{0}ComponentTypeId = {1}", columnPrefix, this._ComponentTypeId);
				columnPrefix = ",";
				updateStatement += sqlColumns;
			}

			if (this._PartId != this._PartId_ORIG) {
				sqlColumns = string.Format("{0}PartId = {1}", columnPrefix, this._PartId?.ToString() ?? "NULL");
				columnPrefix = ",";
				updateStatement += sqlColumns;
			}

			// String != compares contents, so assigning an equal string through the setter
			// produces no SET entry here, although the flag is raised.
			if (this._PartName != this._PartName_ORIG) {
				string newPartName = this.PartName;
				newPartName = newPartName?.Replace("'", "''");
				sqlColumns = newPartName == null ? string.Format("{0}PartName = NULL", columnPrefix) : string.Format("{0}PartName = '{1}'", columnPrefix, newPartName);
				columnPrefix = ",";
				updateStatement += sqlColumns;
			}

			if (this._Description != this._Description_ORIG) {
				string newDescription = this.Description;
				newDescription = newDescription?.Replace("'", "''");
				sqlColumns = newDescription == null ? string.Format("{0}Description = NULL", columnPrefix) : string.Format("{0}Description = '{1}'", columnPrefix, newDescription);
				columnPrefix = ",";
				updateStatement += sqlColumns;
			}

			if (this._SKU != this._SKU_ORIG) {
				string newSku = this.Sku;
				newSku = newSku?.Replace("'", "''");
				sqlColumns = newSku == null ? string.Format("{0}SKU = NULL", columnPrefix) : string.Format("{0}SKU = '{1}'", columnPrefix, newSku);
				columnPrefix = ",";
				updateStatement += sqlColumns;
			}

			if (this._Unit != this._Unit_ORIG) {
				string newUnit = this.Unit;
				newUnit = newUnit?.Replace("'", "''");
				sqlColumns = newUnit == null ? string.Format("{0}Unit = NULL", columnPrefix) : string.Format("{0}Unit = '{1}'", columnPrefix, newUnit);
				columnPrefix = ",";
				updateStatement += sqlColumns;
			}

			if (this._RefurbishVendor != this._RefurbishVendor_ORIG) {
				string newRefurbishVendor = this.RefurbishVendor;
				newRefurbishVendor = newRefurbishVendor?.Replace("'", "''");
				sqlColumns = newRefurbishVendor == null ? string.Format("{0}RefurbishVendor = NULL", columnPrefix) : string.Format("{0}RefurbishVendor = '{1}'", columnPrefix, newRefurbishVendor);
				columnPrefix = ",";
				updateStatement += sqlColumns;
			}

			if (this._RefurbishRequiredByWorkerId != this._RefurbishRequiredByWorkerId_ORIG) {
				sqlColumns = string.Format("{0}RefurbishRequiredByWorkerId = {1}", columnPrefix, this._RefurbishRequiredByWorkerId?.ToString() ?? "NULL");
				columnPrefix = ",";
				updateStatement += sqlColumns;
			}

			// The nullable DateTime comparison treats two nulls as equal and null against a value
			// as different.
			if (this._RefurbishRequiredDate != this._RefurbishRequiredDate_ORIG) {
				sqlColumns = this._RefurbishRequiredDate == null ? string.Format("{0}RefurbishRequiredDate = NULL", columnPrefix) : string.Format("{0}RefurbishRequiredDate = '{1}'", columnPrefix, this._RefurbishRequiredDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
				columnPrefix = ",";
				updateStatement += sqlColumns;
			}

			if (this._DepartureDate != this._DepartureDate_ORIG) {
				sqlColumns = this._DepartureDate == null ? string.Format("{0}DepartureDate = NULL", columnPrefix) : string.Format("{0}DepartureDate = '{1}'", columnPrefix, this._DepartureDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
				columnPrefix = ",";
				updateStatement += sqlColumns;
			}

			if (this._EstimatedArrivalDate != this._EstimatedArrivalDate_ORIG) {
				sqlColumns = this._EstimatedArrivalDate == null ? string.Format("{0}EstimatedArrivalDate = NULL", columnPrefix) : string.Format("{0}EstimatedArrivalDate = '{1}'", columnPrefix, this._EstimatedArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
				columnPrefix = ",";
				updateStatement += sqlColumns;
			}

			if (this._ArrivalDate != this._ArrivalDate_ORIG) {
				sqlColumns = this._ArrivalDate == null ? string.Format("{0}ArrivalDate = NULL", columnPrefix) : string.Format("{0}ArrivalDate = '{1}'", columnPrefix, this._ArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
				columnPrefix = ",";
				updateStatement += sqlColumns;
			}

			if (this._IsActive != this._IsActive_ORIG) {
				sqlColumns = string.Format("{0}IsActive = {1}", columnPrefix, this._IsActive.HasValue ? (this._IsActive.Value ? "1" : "0") : "NULL");
				columnPrefix = ",";
				updateStatement += sqlColumns;
			}

			if (this._Vendor != this._Vendor_ORIG) {
				string newVendor = this.Vendor;
				newVendor = newVendor?.Replace("'", "''");
				sqlColumns = newVendor == null ? string.Format("{0}Vendor = NULL", columnPrefix) : string.Format("{0}Vendor = '{1}'", columnPrefix, newVendor);
				columnPrefix = ",";
				updateStatement += sqlColumns;
			}

			if (this._PartStateId != this._PartStateId_ORIG) {
				sqlColumns = string.Format("{0}PartStateId = {1}", columnPrefix, this._PartStateId?.ToString() ?? "NULL");
				columnPrefix = ",";
				updateStatement += sqlColumns;
			}

			if (this._PartInUseStateId != this._PartInUseStateId_ORIG) {
				sqlColumns = string.Format("{0}PartInUseStateId = {1}", columnPrefix, this._PartInUseStateId?.ToString() ?? "NULL");
				columnPrefix = ",";
				updateStatement += sqlColumns;
			}

			if (this._PartLifeStateId != this._PartLifeStateId_ORIG) {
				sqlColumns = string.Format("{0}PartLifeStateId = {1}", columnPrefix, this._PartLifeStateId?.ToString() ?? "NULL");
				columnPrefix = ",";
				updateStatement += sqlColumns;
			}

			// The where text is appended even when no column changed, but in that case the
			// statement is never run.
			updateStatement += " ";
			updateStatement += where;
			// The database is called only when at least one column differs; otherwise the method
			// returns true without any query.
			if (columnPrefix.Length > 0) {
				success = (database.ExecuteUpdate(updateStatement) > 0);
			}
			return success;
		}
		
		/// <summary>
		/// Decides between insert and update by counting every row of vPartComponentType. Zero rows
		/// leads to Insert; any row leads to UpdateNoWhereClause, whose statement has no WHERE
		/// clause. If the count query returns no result row, the insert path is taken.
		/// </summary>
		public InsertResults InsertOrUpdateNoWhereClause(Database database) {
			InsertResults newID = null;
			bool Insert = true;
			string selectClause = string.Format("SELECT COUNT(*) FROM vPartComponentType ");
			DataTable dTable = database.ExecuteSelect(selectClause);

			if (dTable.Rows.Count > 0) {
				// Convert.ToInt32 turns the scalar count into an int; only an exact zero selects
				// the insert branch.
				Insert = (Convert.ToInt32(dTable.Rows[0][0]) == 0);
			}
			if (Insert) {
				// Insert returns null when nothing is flagged, and the null checks below keep that
				// case from being dereferenced.
				newID = this.Insert(database);
				if (newID != null) newID.IdentityValid();
				if (newID != null && newID.RowCount > 0) {
					this.dirty = false;
				}
			}
			else {
				if (this.UpdateNoWhereClause(database)) {
					// The update outcome is wrapped as InsertResults(1) on success or
					// InsertResults(0) on failure, so both branches return the same type.
					newID = new InsertResults(1);
					this.dirty = false;
				}
				else {
					newID = new InsertResults(0);
				}
			}
			return newID;
		}
		
		/// <summary>
		/// Uses the attached database and throws when none is set.
		/// </summary>
		public InsertResults InsertOrUpdateNoWhereClause() {
			InsertResults newID = null;
			if (this.mySQLObject != null) {
				newID = this.InsertOrUpdateNoWhereClause(this.mySQLObject);
			} else {
				throw new Exception("SQLObject is null");
			}
			return newID;
		}
		
		public string CreateDelete() {
			string deleteStatement = "DELETE FROM vPartComponentType ";
			string whereClause = "";
			if (whereClause.Length == 0) {
				throw new Exception("No unique key exists for this table.  Cannot call CreateDelete");
			}
			return deleteStatement;
		}
		
		public bool DeleteNoWhereClause(Database database) {
			bool success = true;
			string deleteStatement = CreateDelete();
			if (deleteStatement.Length > 0) {
				success = (database.ExecuteDelete(deleteStatement) > 0);
			}
			return success;
		}
		
		/// <summary>
		/// Uses the attached database and throws when none is set.
		/// </summary>
		public bool DeleteNoWhereClause() {
			bool success = false;
			if (this.mySQLObject != null) {
				success = this.DeleteNoWhereClause(this.mySQLObject);
			} else {
				throw new Exception("SQLObject is null");
			}
			return success;
		}
		
		/// <summary>
		/// Adds the WHERE keyword itself, so the caller passes only the condition. For example,
		/// "PartId = 5" gives "DELETE FROM vPartComponentType WHERE PartId = 5". The result is true
		/// only when ExecuteDelete reports more than zero rows, so a delete matching no rows
		/// returns false.
		/// </summary>
		public static bool Delete(Database database, string where) {
			bool success = true;
			string deleteStatement = string.Format("DELETE FROM vPartComponentType WHERE {0}", where);
			if (deleteStatement.Length > 0) {
				success = (database.ExecuteDelete(deleteStatement) > 0);
			}
			return success;
		}
		
		/// <summary>
		/// Runs the static Delete through the attached database. The condition comes only from the
		/// where argument, not from this record's values.
		/// </summary>
		public bool Delete(string where) {
			bool success = false;
			if (this.mySQLObject != null) {
				success = vPartComponentType.Delete(this.mySQLObject, where);
			} else {
				throw new Exception("SQLObject is null");
			}
			return success;
		}
	}
}
