/*
 * Holds one row of the vPartComponentType view as an object that tracks which of its seventeen
 * values have changed, and turns those changes into SQL text. Rows come in through the DataRow
 * constructors, which use ResolveColumns and GetAlias to find each value's column, or through
 * SelectOne and SelectMany, which run a query and attach the Database they used. Each loaded value
 * is also stored in a matching _ORIG field, and every property setter raises a per-column flag as
 * well as the shared dirty flag. CreateInsert and CreateUpdate read those flags, while Update
 * compares current values with _ORIG instead. A successful Insert or UpdateNoWhereClause lowers
 * the flags and copies the current values into _ORIG.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using CommonLibrary;
using CommonLibrary.Database;

namespace SYTENEX.REF.Models
{
	/// <summary>
	/// Each column has a value field, an _ORIG field holding the value last loaded or saved, and a
	/// flag saying whether its setter has run. The instance-level database methods work only when
	/// mySQLObject has been set.
	/// </summary>
	public class vPartComponentType 
    {
		#region Fields
	    /// <summary>
	    /// Set by every property setter. Cleared by ResetRecord, after a successful Insert,
	    /// UpdateNoWhereClause or InsertOrUpdateNoWhereClause, and by CreateUpdate when no
	    /// per-column flag is up. It summarises the per-column flags but is never recomputed from
	    /// them.
	    /// </summary>
	    private bool dirty;
		/// <summary>
		/// Read and written only through MarkForDelete and reset to false by ResetRecord; none of
		/// the database methods here look at it.
		/// </summary>
		private bool markForDelete;
	    /// <summary>
	    /// Database used by the parameterless Insert, UpdateNoWhereClause,
	    /// InsertOrUpdateNoWhereClause and Delete overloads, which throw when it is null. It is set
	    /// by the Database constructors, taken over by the copy constructor, and attached by
	    /// SelectOne and SelectMany.
	    /// </summary>
	    private Database mySQLObject;
			/// <summary>
			/// Each column follows this pattern: a flag raised by its setter, the current value,
			/// and an _ORIG copy that ResetRecord restores and Update compares against.
			/// </summary>
			private bool ComponentTypeIdDirty;
			/// <summary>
			/// Not nullable, so a record that never reads this column holds Constants.UNDEFINEDINT
			/// rather than null, both here and in _ORIG.
			/// </summary>
			private int _ComponentTypeId = Constants.UNDEFINEDINT;
			private int _ComponentTypeId_ORIG = Constants.UNDEFINEDINT;
				private bool PartIdDirty;
			/// <summary>
			/// Nullable ids such as this one start as null and stay null in both the value and
			/// _ORIG until a setter or a loader assigns them.
			/// </summary>
			private int? _PartId;
			private int? _PartId_ORIG;
				
				
					/// <summary>
					/// The PartName, Sku and Unit setters each pass a literal 50 to Left rather
					/// than reading their MaxLength field, so changing a field here does not change
					/// what its setter does.
					/// </summary>
					public static readonly int PartNameMaxLength = 50;
				private bool PartNameDirty;
			private string _PartName;
			private string _PartName_ORIG;
				
				
					/// <summary>
					/// Kept in step by hand with the literal -1 that the Description setter passes
					/// to Left.
					/// </summary>
					public static readonly int DescriptionMaxLength = -1;
				private bool DescriptionDirty;
			private string _Description;
			private string _Description_ORIG;
				
				
					public static readonly int SkuMaxLength = 50;
				private bool SkuDirty;
			private string _SKU;
			private string _SKU_ORIG;
				
				
					public static readonly int UnitMaxLength = 50;
				private bool UnitDirty;
			private string _Unit;
			private string _Unit_ORIG;
				
				
					public static readonly int RefurbishVendorMaxLength = -1;
				private bool RefurbishVendorDirty;
			private string _RefurbishVendor;
			private string _RefurbishVendor_ORIG;
				
				private bool RefurbishRequiredByWorkerIdDirty;
			private int? _RefurbishRequiredByWorkerId;
			private int? _RefurbishRequiredByWorkerId_ORIG;
				private bool RefurbishRequiredDateDirty;
			private DateTime? _RefurbishRequiredDate;
			private DateTime? _RefurbishRequiredDate_ORIG;
				private bool DepartureDateDirty;
			private DateTime? _DepartureDate;
			private DateTime? _DepartureDate_ORIG;
				private bool EstimatedArrivalDateDirty;
			private DateTime? _EstimatedArrivalDate;
			private DateTime? _EstimatedArrivalDate_ORIG;
				private bool ArrivalDateDirty;
			private DateTime? _ArrivalDate;
			private DateTime? _ArrivalDate_ORIG;
				private bool IsActiveDirty;
			/// <summary>
			/// Nullable so that a database NULL survives a round trip. CreateInsert and both update
			/// builders write true as 1 and false as 0.
			/// </summary>
			private bool? _IsActive;
			private bool? _IsActive_ORIG;
				
				
					public static readonly int VendorMaxLength = -1;
				private bool VendorDirty;
			private string _Vendor;
			private string _Vendor_ORIG;
				private bool PartStateIdDirty;
			private int? _PartStateId;
			private int? _PartStateId_ORIG;
				private bool PartInUseStateIdDirty;
			private int? _PartInUseStateId;
			private int? _PartInUseStateId_ORIG;
				private bool PartLifeStateIdDirty;
			private int? _PartLifeStateId;
			private int? _PartLifeStateId_ORIG;
		#endregion

		#region Properties	
		/// <summary>
		/// Read-only from outside; only the setters, ResetRecord, CreateUpdate and the save methods
		/// change it.
		/// </summary>
		public bool Dirty
		{
			get { return dirty; }
		}

		public bool MarkForDelete
		{
			get { return markForDelete; }
			// Setting it raises no dirty flag, so it never changes what CreateInsert or
			// CreateUpdate produce.
			set { markForDelete = value; }
		}
				
		
				/// <summary>
		/// Original Property Name: ComponentTypeId
		/// 
		/// Original Property Description: 
		/// </summary>
		public int ComponentTypeId
		{
			get { return _ComponentTypeId; } 
			// Any assignment, even of the value already held, raises both flags, so CreateInsert
			// and CreateUpdate will include the column. Update instead compares with _ORIG and
			// would leave an unchanged value out.
			set 
			{ 
				_ComponentTypeId = value; 
				dirty = true;
				ComponentTypeIdDirty = true;
			}
		}
		
				/// <summary>
		/// Original Property Name: PartId
		/// 
		/// Original Property Description: 
		/// </summary>
		public int? PartId
		{
			get { return _PartId; } 
			set 
			{ 
				_PartId = value; 
				dirty = true;
				PartIdDirty = true;
			}
		}
		
				/// <summary>
		/// Original Property Name: PartName
		/// 
		/// Original Property Description: 
		/// </summary>
		public string PartName
		{
			get { return _PartName; } 
			set 
			{ 
				// The value passes through Left(50) before it is stored, and the stored result is
				// what the SQL builders quote. Values loaded from a DataRow bypass this setter and
				// Left.
				_PartName = value.Left(50); 
				dirty = true;
				PartNameDirty = true;
			}
		}
				/// <summary>
		/// Original Property Name: Description
		/// 
		/// Original Property Description: 
		/// </summary>
		public string Description
		{
			get { return _Description; } 
			set 
			{ 
				// Left(-1) here and in the RefurbishVendor and Vendor setters uses the same number
				// as DescriptionMaxLength.
				_Description = value.Left(-1); 
				dirty = true;
				DescriptionDirty = true;
			}
		}
				/// <summary>
		/// Original Property Name: SKU
		/// 
		/// Original Property Description: 
		/// </summary>
		public string Sku
		{
			get { return _SKU; } 
			set 
			{ 
				// The property is named Sku, but the column written in SQL is SKU, as listed in
				// ColumnNames.
				_SKU = value.Left(50); 
				dirty = true;
				SkuDirty = true;
			}
		}
				/// <summary>
		/// Original Property Name: Unit
		/// 
		/// Original Property Description: 
		/// </summary>
		public string Unit
		{
			get { return _Unit; } 
			set 
			{ 
				_Unit = value.Left(50); 
				dirty = true;
				UnitDirty = true;
			}
		}
				/// <summary>
		/// Original Property Name: RefurbishVendor
		/// 
		/// Original Property Description: 
		/// </summary>
		public string RefurbishVendor
		{
			get { return _RefurbishVendor; } 
			set 
			{ 
				_RefurbishVendor = value.Left(-1); 
				dirty = true;
				RefurbishVendorDirty = true;
			}
		}
				/// <summary>
		/// Original Property Name: RefurbishRequiredByWorkerId
		/// 
		/// Original Property Description: 
		/// </summary>
		public int? RefurbishRequiredByWorkerId
		{
			get { return _RefurbishRequiredByWorkerId; } 
			set 
			{ 
				_RefurbishRequiredByWorkerId = value; 
				dirty = true;
				RefurbishRequiredByWorkerIdDirty = true;
			}
		}
				/// <summary>
		/// Original Property Name: RefurbishRequiredDate
		/// 
		/// Original Property Description: 
		/// </summary>
		public DateTime? RefurbishRequiredDate
		{
			get { return _RefurbishRequiredDate; } 
			set 
			{ 
				// Stored exactly as given. No time-zone conversion happens here or when the SQL
				// builders format it.
				_RefurbishRequiredDate = value; 
				dirty = true;
				RefurbishRequiredDateDirty = true;
			}
		}
				/// <summary>
		/// Original Property Name: DepartureDate
		/// 
		/// Original Property Description: 
		/// </summary>
		public DateTime? DepartureDate
		{
			get { return _DepartureDate; } 
			set 
			{ 
				_DepartureDate = value; 
				dirty = true;
				DepartureDateDirty = true;
			}
		}
				/// <summary>
		/// Original Property Name: EstimatedArrivalDate
		/// 
		/// Original Property Description: 
		/// </summary>
		public DateTime? EstimatedArrivalDate
		{
			get { return _EstimatedArrivalDate; } 
			set 
			{ 
				_EstimatedArrivalDate = value; 
				dirty = true;
				EstimatedArrivalDateDirty = true;
			}
		}
				/// <summary>
		/// Original Property Name: ArrivalDate
		/// 
		/// Original Property Description: 
		/// </summary>
		public DateTime? ArrivalDate
		{
			get { return _ArrivalDate; } 
			set 
			{ 
				_ArrivalDate = value; 
				dirty = true;
				ArrivalDateDirty = true;
			}
		}
				/// <summary>
		/// Original Property Name: IsActive
		/// 
		/// Original Property Description: 
		/// </summary>
		public bool? IsActive
		{
			get { return _IsActive; } 
			set 
			{ 
				// Null is a third state here, distinct from false: it is written as SQL NULL, not
				// as 0.
				_IsActive = value; 
				dirty = true;
				IsActiveDirty = true;
			}
		}
				/// <summary>
		/// Original Property Name: Vendor
		/// 
		/// Original Property Description: 
		/// </summary>
		public string Vendor
		{
			get { return _Vendor; } 
			set 
			{ 
				_Vendor = value.Left(-1); 
				dirty = true;
				VendorDirty = true;
			}
		}
				/// <summary>
		/// Original Property Name: PartStateId
		/// 
		/// Original Property Description: 
		/// </summary>
		public int? PartStateId
		{
			get { return _PartStateId; } 
			set 
			{ 
				_PartStateId = value; 
				dirty = true;
				PartStateIdDirty = true;
			}
		}
				/// <summary>
		/// Original Property Name: PartInUseStateId
		/// 
		/// Original Property Description: 
		/// </summary>
		public int? PartInUseStateId
		{
			get { return _PartInUseStateId; } 
			set 
			{ 
				// Like the other nullable ids, null becomes SQL NULL and any number is written
				// unquoted.
				_PartInUseStateId = value; 
				dirty = true;
				PartInUseStateIdDirty = true;
			}
		}
				/// <summary>
		/// Original Property Name: PartLifeStateId
		/// 
		/// Original Property Description: 
		/// </summary>
		public int? PartLifeStateId
		{
			get { return _PartLifeStateId; } 
			set 
			{ 
				_PartLifeStateId = value; 
				dirty = true;
				PartLifeStateIdDirty = true;
			}
		}
		#endregion

		#region Methods
        /// <summary>
        /// Column names in the order ResolveColumns expects them in a wide DataRow. The order
        /// matches the field order, and the names are the SQL column names (SKU, not Sku).
        /// </summary>
        private string[] ColumnNames = new string[]{"ComponentTypeId","PartId","PartName","Description","SKU","Unit","RefurbishVendor","RefurbishRequiredByWorkerId","RefurbishRequiredDate","DepartureDate","EstimatedArrivalDate","ArrivalDate","IsActive","Vendor","PartStateId","PartInUseStateId","PartLifeStateId"};
		
		/// <summary>
		/// Undoes unsaved edits by copying each _ORIG value back and lowering every flag, including
		/// markForDelete; mySQLObject is kept. On a record built with the parameterless
		/// constructor, this returns every value to its default.
		/// </summary>
		public void ResetRecord()
        {
			      // For a record that was never loaded or saved, this brings _ComponentTypeId back
			      // to Constants.UNDEFINEDINT.
			      _ComponentTypeId = _ComponentTypeId_ORIG;
			        ComponentTypeIdDirty = false;
			      _PartId = _PartId_ORIG;
			        PartIdDirty = false;
			      _PartName = _PartName_ORIG;
			        PartNameDirty = false;
			      _Description = _Description_ORIG;
			        DescriptionDirty = false;
			      _SKU = _SKU_ORIG;
			        SkuDirty = false;
			      _Unit = _Unit_ORIG;
			        UnitDirty = false;
			      _RefurbishVendor = _RefurbishVendor_ORIG;
			        RefurbishVendorDirty = false;
			      _RefurbishRequiredByWorkerId = _RefurbishRequiredByWorkerId_ORIG;
			        RefurbishRequiredByWorkerIdDirty = false;
			      _RefurbishRequiredDate = _RefurbishRequiredDate_ORIG;
			        RefurbishRequiredDateDirty = false;
			      _DepartureDate = _DepartureDate_ORIG;
			        DepartureDateDirty = false;
			      _EstimatedArrivalDate = _EstimatedArrivalDate_ORIG;
			        EstimatedArrivalDateDirty = false;
			      _ArrivalDate = _ArrivalDate_ORIG;
			        ArrivalDateDirty = false;
			      _IsActive = _IsActive_ORIG;
			        IsActiveDirty = false;
			      _Vendor = _Vendor_ORIG;
			        VendorDirty = false;
			      _PartStateId = _PartStateId_ORIG;
			        PartStateIdDirty = false;
			      _PartInUseStateId = _PartInUseStateId_ORIG;
			        PartInUseStateIdDirty = false;
			      _PartLifeStateId = _PartLifeStateId_ORIG;
			        PartLifeStateIdDirty = false;

                  dirty = false;
                  // markForDelete is cleared as well, so after a reset the record no longer
                  // carries a caller's delete mark.
                  markForDelete = false;
        }

        /// <summary>
        /// Maps each name in ColumnNames to the column that holds it in sourceRow. When the row's
        /// table is wider than 17 columns, it looks for 17 consecutive columns whose names start,
        /// in order, with each aliased column name, so other columns may come before this view's
        /// block. Otherwise, or when no full run is found, each name maps to its alias or to
        /// itself. Either way the dictionary returned has all 17 keys.
        /// </summary>
        public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
        {
            string columnName = "";
            Dictionary<string, string> columns = new Dictionary<string, string>();

            // Only a wider table is scanned. With 17 or fewer columns, the names are used as they
            // are and are not matched by position.
            if (sourceRow.Table.Columns.Count > ColumnNames.Length)
            {
                int index0 = 0;
                int index0Count = sourceRow.Table.Columns.Count;

                int index1 = 0;
                int index1Count = ColumnNames.Length;

                // Worked example: with columns A and B followed by ComponentTypeId through
                // PartLifeStateId (19 in all), A and B each fail against ComponentTypeId while
                // index1 is 0, so index0 steps to 2. The next 17 columns each match, index1
                // reaches 17, and the loop ends.
                while (index0 < index0Count && index1 < index1Count)
                {
                    columnName = GetAlias(aliases, ColumnNames[index1]);

                    // StartsWith means a suffixed name such as ComponentTypeId2 also matches
                    // ComponentTypeId.
                    if (sourceRow.Table.Columns[index0].ColumnName.StartsWith(columnName))
                    {
                        columns.Add(ColumnNames[index1], sourceRow.Table.Columns[index0].ColumnName);

                        index0++;
                        index1++;
                    }
                    else
                    {
                        // On a mismatch partway through a run, index0 does not move, so the column
                        // that broke the run is tried again as the first name of a new run. Only a
                        // mismatch on the first name moves past a column, which keeps the loop
                        // advancing.
                        if (index1 == 0) index0++;
                        index1 = 0;

                        // Partial matches are dropped so that a broken run leaves no stray entries
                        // behind.
                        columns.Clear();
                    }
                }

                // The loop can also stop because the table's columns ran out partway through a
                // run. Anything short of all 17 matches is discarded.
                if (index1 != ColumnNames.Length)
                {
                    columns.Clear();
                }
            }

            // Fallback for narrow tables and failed scans: each name maps to its alias, so the
            // constructors look columns up by name.
            if (columns.Count == 0)
            {
                foreach (string columnNameLocal in ColumnNames)
                {
                    columns.Add(columnNameLocal, GetAlias(aliases, columnNameLocal));
                }
            }

            return columns;
        }

        /// <summary>
        /// Returns Item2 of the first tuple whose Item1 equals columnName (an ordinal,
        /// case-sensitive string comparison). It returns columnName itself when aliases is null or
        /// nothing matches. For example, with ("SKU", "ItemSku") in aliases, GetAlias(aliases,
        /// "SKU") gives "ItemSku" and GetAlias(aliases, "Unit") gives "Unit".
        /// </summary>
        public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
        {
            if (aliases != null)
            {
                Tuple<string, string> aliasValue = Array.Find(aliases, x => x.Item1 == columnName);

                columnName = (aliasValue != null ? aliasValue.Item2 : columnName);
            }

            return columnName;
        }

        /// <summary>
        /// Leaves every value at its default and mySQLObject null, so only the overloads that take
        /// a Database will work on this record.
        /// </summary>
        public vPartComponentType()
        {
        }

        /// <summary>
        /// Starts an empty record bound to database. Set properties, then call Insert() to write
        /// the flagged columns; every column value keeps its default until a setter runs.
        /// </summary>
        public vPartComponentType(Database database)
        {
            mySQLObject = database;
        }

        /// <summary>
        /// Copies source's current values, including its unsaved edits, and makes them this
        /// record's baseline. Every _ORIG equals the copied value and every flag is down, so the
        /// copy starts clean. markForDelete is not copied.
        /// </summary>
        public vPartComponentType(vPartComponentType source)
        {
			_ComponentTypeId = source.ComponentTypeId;
				_ComponentTypeId_ORIG = _ComponentTypeId;
			_PartId = source.PartId;
				_PartId_ORIG = _PartId;
			_PartName = source.PartName;
				_PartName_ORIG = _PartName;
			_Description = source.Description;
				_Description_ORIG = _Description;
			_SKU = source.Sku;
				_SKU_ORIG = _SKU;
			_Unit = source.Unit;
				_Unit_ORIG = _Unit;
			_RefurbishVendor = source.RefurbishVendor;
				_RefurbishVendor_ORIG = _RefurbishVendor;
			_RefurbishRequiredByWorkerId = source.RefurbishRequiredByWorkerId;
				_RefurbishRequiredByWorkerId_ORIG = _RefurbishRequiredByWorkerId;
			_RefurbishRequiredDate = source.RefurbishRequiredDate;
				_RefurbishRequiredDate_ORIG = _RefurbishRequiredDate;
			_DepartureDate = source.DepartureDate;
				_DepartureDate_ORIG = _DepartureDate;
			_EstimatedArrivalDate = source.EstimatedArrivalDate;
				_EstimatedArrivalDate_ORIG = _EstimatedArrivalDate;
			_ArrivalDate = source.ArrivalDate;
				_ArrivalDate_ORIG = _ArrivalDate;
			_IsActive = source.IsActive;
				_IsActive_ORIG = _IsActive;
			_Vendor = source.Vendor;
				_Vendor_ORIG = _Vendor;
			_PartStateId = source.PartStateId;
				_PartStateId_ORIG = _PartStateId;
			_PartInUseStateId = source.PartInUseStateId;
				_PartInUseStateId_ORIG = _PartInUseStateId;
			_PartLifeStateId = source.PartLifeStateId;
				_PartLifeStateId_ORIG = _PartLifeStateId;
		
            // mySQLObject is taken from source, so the copy can use the parameterless save methods
            // straight away.
            mySQLObject = source.mySQLObject;
        }
        
        /// <summary>
        /// Loads a record from sourceRow without a Database; SelectOne and SelectMany attach theirs
        /// afterwards. Columns are located through ResolveColumns with the given aliases, and a
        /// column the table lacks leaves its field at the default. Every value is also copied into
        /// its _ORIG field and no flag is raised, so the new record is clean.
        /// </summary>
        public vPartComponentType(DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
			string columnName = "";

            Dictionary<string, string> columns = ResolveColumns(sourceRow, aliases);

            // ResolveColumns returns a dictionary on every path, so this block always runs.
            if (columns != null)
            {
				columns.TryGetValue("ComponentTypeId", out columnName);
				// The string indexer of DataColumnCollection returns null for an unknown name,
				// which is how a missing column is skipped rather than causing a throw.
				if (sourceRow.Table.Columns[columnName] != null)
				{


					                    // Field<int> reads into a non-nullable type and throws
					                    // when the cell is DBNull. The int?, DateTime?, bool? and
					                    // string reads below yield null instead.
					                    _ComponentTypeId = sourceRow.Field<int>(columnName);

				}
                  // The baseline is set whether or not the column existed. A skipped column
                  // therefore has _ORIG equal to its default, and Update sees no change for it.
                  _ComponentTypeId_ORIG = _ComponentTypeId;

				columns.TryGetValue("PartId", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{


					                    // Field<int?> yields null for DBNull, so an empty PartId
					                    // cell loads as null.
					                    _PartId = sourceRow.Field<int?>(columnName);

				}
                  _PartId_ORIG = _PartId;

				columns.TryGetValue("PartName", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{


					                    // Strings read from the row are stored as they are,
					                    // without the Left call that the setter would apply.
					                    _PartName = sourceRow.Field<string>(columnName);

				}
                  _PartName_ORIG = _PartName;

				columns.TryGetValue("Description", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{


					                    _Description = sourceRow.Field<string>(columnName);

				}
                  _Description_ORIG = _Description;

				columns.TryGetValue("SKU", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{


					                    _SKU = sourceRow.Field<string>(columnName);

				}
                  _SKU_ORIG = _SKU;

				columns.TryGetValue("Unit", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{


					                    _Unit = sourceRow.Field<string>(columnName);

				}
                  _Unit_ORIG = _Unit;

				columns.TryGetValue("RefurbishVendor", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{


					                    _RefurbishVendor = sourceRow.Field<string>(columnName);

				}
                  _RefurbishVendor_ORIG = _RefurbishVendor;

				columns.TryGetValue("RefurbishRequiredByWorkerId", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{


					                    _RefurbishRequiredByWorkerId = sourceRow.Field<int?>(columnName);

				}
                  _RefurbishRequiredByWorkerId_ORIG = _RefurbishRequiredByWorkerId;

				columns.TryGetValue("RefurbishRequiredDate", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{


					                    // Field<DateTime?> turns DBNull into null.
					                    _RefurbishRequiredDate = sourceRow.Field<DateTime?>(columnName);

				}
                  _RefurbishRequiredDate_ORIG = _RefurbishRequiredDate;

				columns.TryGetValue("DepartureDate", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{


					                    _DepartureDate = sourceRow.Field<DateTime?>(columnName);

				}
                  _DepartureDate_ORIG = _DepartureDate;

				columns.TryGetValue("EstimatedArrivalDate", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{


					                    _EstimatedArrivalDate = sourceRow.Field<DateTime?>(columnName);

				}
                  _EstimatedArrivalDate_ORIG = _EstimatedArrivalDate;

				columns.TryGetValue("ArrivalDate", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{


					                    _ArrivalDate = sourceRow.Field<DateTime?>(columnName);

				}
                  _ArrivalDate_ORIG = _ArrivalDate;

				columns.TryGetValue("IsActive", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{


					                    // A DBNull bit cell becomes null, the third state of
					                    // IsActive.
					                    _IsActive = sourceRow.Field<bool?>(columnName);

				}
                  _IsActive_ORIG = _IsActive;

				columns.TryGetValue("Vendor", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{


					                    _Vendor = sourceRow.Field<string>(columnName);

				}
                  _Vendor_ORIG = _Vendor;

				columns.TryGetValue("PartStateId", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{


					                    _PartStateId = sourceRow.Field<int?>(columnName);

				}
                  _PartStateId_ORIG = _PartStateId;

				columns.TryGetValue("PartInUseStateId", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{


					                    _PartInUseStateId = sourceRow.Field<int?>(columnName);

				}
                  _PartInUseStateId_ORIG = _PartInUseStateId;

				columns.TryGetValue("PartLifeStateId", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{


					                    _PartLifeStateId = sourceRow.Field<int?>(columnName);

				}
                  _PartLifeStateId_ORIG = _PartLifeStateId;
            }       
        }
        
        /// <summary>
        /// Loads values the same way as the DataRow constructor above, but also sets mySQLObject to
        /// database, so the parameterless save methods can be used on the result.
        /// </summary>
        public vPartComponentType(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
			string columnName = "";

            Dictionary<string, string> columns = ResolveColumns(sourceRow, aliases);

            if (columns != null)
            {
                mySQLObject = database;

				columns.TryGetValue("ComponentTypeId", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{


					_ComponentTypeId = sourceRow.Field<int>(columnName);

				}
                _ComponentTypeId_ORIG = _ComponentTypeId;

				columns.TryGetValue("PartId", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{


					_PartId = sourceRow.Field<int?>(columnName);

				}
                _PartId_ORIG = _PartId;

				columns.TryGetValue("PartName", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{


					_PartName = sourceRow.Field<string>(columnName);

				}
                _PartName_ORIG = _PartName;

				columns.TryGetValue("Description", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{


					_Description = sourceRow.Field<string>(columnName);

				}
                _Description_ORIG = _Description;

				columns.TryGetValue("SKU", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{


					_SKU = sourceRow.Field<string>(columnName);

				}
                _SKU_ORIG = _SKU;

				columns.TryGetValue("Unit", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{


					_Unit = sourceRow.Field<string>(columnName);

				}
                _Unit_ORIG = _Unit;

				columns.TryGetValue("RefurbishVendor", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{


					_RefurbishVendor = sourceRow.Field<string>(columnName);

				}
                _RefurbishVendor_ORIG = _RefurbishVendor;

				columns.TryGetValue("RefurbishRequiredByWorkerId", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{


					_RefurbishRequiredByWorkerId = sourceRow.Field<int?>(columnName);

				}
                _RefurbishRequiredByWorkerId_ORIG = _RefurbishRequiredByWorkerId;

				columns.TryGetValue("RefurbishRequiredDate", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{


					_RefurbishRequiredDate = sourceRow.Field<DateTime?>(columnName);

				}
                _RefurbishRequiredDate_ORIG = _RefurbishRequiredDate;

				columns.TryGetValue("DepartureDate", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{


					_DepartureDate = sourceRow.Field<DateTime?>(columnName);

				}
                _DepartureDate_ORIG = _DepartureDate;

				columns.TryGetValue("EstimatedArrivalDate", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{


					_EstimatedArrivalDate = sourceRow.Field<DateTime?>(columnName);

				}
                _EstimatedArrivalDate_ORIG = _EstimatedArrivalDate;

				columns.TryGetValue("ArrivalDate", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{


					_ArrivalDate = sourceRow.Field<DateTime?>(columnName);

				}
                _ArrivalDate_ORIG = _ArrivalDate;

				columns.TryGetValue("IsActive", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{


					_IsActive = sourceRow.Field<bool?>(columnName);

				}
                _IsActive_ORIG = _IsActive;

				columns.TryGetValue("Vendor", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{


					_Vendor = sourceRow.Field<string>(columnName);

				}
                _Vendor_ORIG = _Vendor;

				columns.TryGetValue("PartStateId", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{


					_PartStateId = sourceRow.Field<int?>(columnName);

				}
                _PartStateId_ORIG = _PartStateId;

				columns.TryGetValue("PartInUseStateId", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{


					_PartInUseStateId = sourceRow.Field<int?>(columnName);

				}
                _PartInUseStateId_ORIG = _PartInUseStateId;

				columns.TryGetValue("PartLifeStateId", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{


					_PartLifeStateId = sourceRow.Field<int?>(columnName);

				}
                _PartLifeStateId_ORIG = _PartLifeStateId;
            }
        }

        /// <summary>
        /// Runs SELECT * on the whole view and builds a record from the first row returned, or
        /// returns null when the view is empty. No filter or ordering is applied, so the database
        /// decides which row comes first.
        /// </summary>
        public static vPartComponentType SelectOne(Database database)
        {
            vPartComponentType record = null;
            string sql = @"SELECT * FROM vPartComponentType";

            // The DataTable from ExecuteSelect is read directly; the Rows check below handles an
            // empty view.
            DataTable recordTable = database.ExecuteSelect(sql);

            if (recordTable.Rows.Count > 0)
            {
                // Called with no aliases, so the params array is empty and every column is looked
                // up under its own name.
                record = new vPartComponentType(recordTable.Rows[0]);
                // Attached after construction because the DataRow constructor used here takes no
                // Database.
                record.mySQLObject = database;
            }

            return record;
        }

        public static void SelectMax()
        {
        }

        /// <summary>
        /// Builds a SELECT on the view from text fragments and returns one record per row, each
        /// bound to database. where is inserted after a WHERE keyword that this method adds, and
        /// orderBy after ORDER BY. Both go into the statement verbatim and must not be null, since
        /// their Length is read. A rowCount above 0 adds TOP rowCount; 0 or less returns every
        /// matching row.
        /// </summary>
        public static List<vPartComponentType> SelectMany(Database database, string @where = "", string orderBy = "", int rowCount = 0)
        {
            List<vPartComponentType> collection = new List<vPartComponentType>();
            string sql = "";
            vPartComponentType record = null;

            // The two choices, TOP or not and WHERE or not, give four statement shapes.
            if (rowCount > 0) 
            {
                if (where.Length > 0) 
                {
                    // Example: rowCount 10, where "IsActive = 1" and orderBy "PartName" give
                    // SELECT TOP 10 * FROM vPartComponentType WHERE IsActive = 1 ORDER BY
                    // PartName.
                    sql = string.Format("SELECT TOP {0} * FROM vPartComponentType WHERE {1}", rowCount, where); 
                }
                else 
                {
                    sql = string.Format("SELECT TOP {0} * FROM vPartComponentType", rowCount); 
                }
            }
            else 
            {
                if (where.Length > 0) 
                {
                    sql = string.Format("SELECT * FROM vPartComponentType WHERE {0}", where); 
                } 
                else 
                {
                    sql = string.Format("SELECT * FROM vPartComponentType"); 
                }
            }

            if (orderBy.Length > 0) 
            {
                // ORDER BY is appended after any WHERE, matching SQL clause order.
                sql += string.Format(" ORDER BY {0}", orderBy);
            }

            DataTable recordTable = database.ExecuteSelect(sql);
            
            // An empty result gives an empty list, never null.
            foreach (DataRow recordRow in recordTable.Rows)
            {
                // Each row goes through ResolveColumns on its own, so a wide joined result is
                // scanned once per row.
                record = new vPartComponentType(recordRow);
                record.mySQLObject = database;
                
                collection.Add(record);
            }

            return collection;
        }

        /// <summary>
        /// Builds an INSERT that lists only the columns whose setters have run, with values written
        /// as SQL literals. delimiterInsert doubles as a marker: it becomes a comma after the first
        /// column, so if it is still empty at the end, nothing was set and an empty string is
        /// returned.
        /// </summary>
        public string CreateInsert()
        {
            string sql = "INSERT INTO vPartComponentType";
            string sqlColumns = "(";
            string sqlValues = " VALUES (";
            string delimiterInsert = "";

            // Columns are tested in ColumnNames order, so the INSERT lists them in that order too.
            if (ComponentTypeIdDirty)
            {
                    sqlColumns += string.Format("{0}ComponentTypeId", delimiterInsert);
					// ComponentTypeId is not nullable, so it is always written as a number.
					sqlValues += string.Format("{0}{1}", delimiterInsert, this._ComponentTypeId);
                    delimiterInsert = ",";
            }


            if (PartIdDirty)
            {
                    sqlColumns += string.Format("{0}PartId", delimiterInsert);
					// Nullable ids are written unquoted, or as the word null when they hold no
					// value.
					sqlValues += string.Format("{0}{1}", delimiterInsert, this._PartId?.ToString() ?? "null");
                    delimiterInsert = ",";
            }


            if (PartNameDirty)
            {
                    sqlColumns += string.Format("{0}PartName", delimiterInsert);
					{
						// Strings are quoted with each single quote doubled, and a null string is
						// sent as null without quotes. Setting PartName to 6' cable and IsActive
						// to true gives INSERT INTO vPartComponentType(PartName,IsActive) VALUES
						// ('6'' cable',1).
						string quoteHandler = PartName;
						quoteHandler = quoteHandler?.Replace("'", "''");
						sqlValues += quoteHandler == null ? string.Format("{0}null", delimiterInsert) : string.Format("{0}'{1}'", delimiterInsert, quoteHandler);
					}
                    delimiterInsert = ",";
            }


            if (DescriptionDirty)
            {
                    sqlColumns += string.Format("{0}Description", delimiterInsert);
					{
						string quoteHandler = Description;
						quoteHandler = quoteHandler?.Replace("'", "''");
						sqlValues += quoteHandler == null ? string.Format("{0}null", delimiterInsert) : string.Format("{0}'{1}'", delimiterInsert, quoteHandler);
					}
                    delimiterInsert = ",";
            }


            if (SkuDirty)
            {
                    sqlColumns += string.Format("{0}SKU", delimiterInsert);
					{
						string quoteHandler = Sku;
						quoteHandler = quoteHandler?.Replace("'", "''");
						sqlValues += quoteHandler == null ? string.Format("{0}null", delimiterInsert) : string.Format("{0}'{1}'", delimiterInsert, quoteHandler);
					}
                    delimiterInsert = ",";
            }


            if (UnitDirty)
            {
                    sqlColumns += string.Format("{0}Unit", delimiterInsert);
					{
						string quoteHandler = Unit;
						quoteHandler = quoteHandler?.Replace("'", "''");
						sqlValues += quoteHandler == null ? string.Format("{0}null", delimiterInsert) : string.Format("{0}'{1}'", delimiterInsert, quoteHandler);
					}
                    delimiterInsert = ",";
            }


            if (RefurbishVendorDirty)
            {
                    sqlColumns += string.Format("{0}RefurbishVendor", delimiterInsert);
					{
						string quoteHandler = RefurbishVendor;
						quoteHandler = quoteHandler?.Replace("'", "''");
						sqlValues += quoteHandler == null ? string.Format("{0}null", delimiterInsert) : string.Format("{0}'{1}'", delimiterInsert, quoteHandler);
					}
                    delimiterInsert = ",";
            }


            if (RefurbishRequiredByWorkerIdDirty)
            {
                    sqlColumns += string.Format("{0}RefurbishRequiredByWorkerId", delimiterInsert);
					sqlValues += string.Format("{0}{1}", delimiterInsert, this._RefurbishRequiredByWorkerId?.ToString() ?? "null");
                    delimiterInsert = ",";
            }


            if (RefurbishRequiredDateDirty)
            {
                    sqlColumns += string.Format("{0}RefurbishRequiredDate", delimiterInsert);
					// Dates are written as quoted text in the yyyy-MM-ddTHH:mm:ss.fff pattern with
					// the invariant culture. The output therefore does not depend on the machine's
					// regional settings, and anything finer than a millisecond is dropped. A date
					// with no value becomes null.
					sqlValues += this._RefurbishRequiredDate.HasValue ? string.Format("{0}'{1}'", delimiterInsert, this._RefurbishRequiredDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}null", delimiterInsert);
                    delimiterInsert = ",";
            }


            if (DepartureDateDirty)
            {
                    sqlColumns += string.Format("{0}DepartureDate", delimiterInsert);
					sqlValues += this._DepartureDate.HasValue ? string.Format("{0}'{1}'", delimiterInsert, this._DepartureDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}null", delimiterInsert);
                    delimiterInsert = ",";
            }


            if (EstimatedArrivalDateDirty)
            {
                    sqlColumns += string.Format("{0}EstimatedArrivalDate", delimiterInsert);
					sqlValues += this._EstimatedArrivalDate.HasValue ? string.Format("{0}'{1}'", delimiterInsert, this._EstimatedArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}null", delimiterInsert);
                    delimiterInsert = ",";
            }


            if (ArrivalDateDirty)
            {
                    sqlColumns += string.Format("{0}ArrivalDate", delimiterInsert);
					sqlValues += this._ArrivalDate.HasValue ? string.Format("{0}'{1}'", delimiterInsert, this._ArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}null", delimiterInsert);
                    delimiterInsert = ",";
            }


            if (IsActiveDirty)
            {
                    sqlColumns += string.Format("{0}IsActive", delimiterInsert);
					// IsActive is written as 1 or 0, or as null when it holds no value.
					sqlValues += string.Format("{0}{1}", delimiterInsert, (this._IsActive.HasValue ? (this._IsActive.Value ? "1" : "0") : "null"));
                    delimiterInsert = ",";
            }


            if (VendorDirty)
            {
                    sqlColumns += string.Format("{0}Vendor", delimiterInsert);
					{
						string quoteHandler = Vendor;
						quoteHandler = quoteHandler?.Replace("'", "''");
						sqlValues += quoteHandler == null ? string.Format("{0}null", delimiterInsert) : string.Format("{0}'{1}'", delimiterInsert, quoteHandler);
					}
                    delimiterInsert = ",";
            }


            if (PartStateIdDirty)
            {
                    sqlColumns += string.Format("{0}PartStateId", delimiterInsert);
					sqlValues += string.Format("{0}{1}", delimiterInsert, this._PartStateId?.ToString() ?? "null");
                    delimiterInsert = ",";
            }


            if (PartInUseStateIdDirty)
            {
                    sqlColumns += string.Format("{0}PartInUseStateId", delimiterInsert);
					sqlValues += string.Format("{0}{1}", delimiterInsert, this._PartInUseStateId?.ToString() ?? "null");
                    delimiterInsert = ",";
            }


            if (PartLifeStateIdDirty)
            {
                    sqlColumns += string.Format("{0}PartLifeStateId", delimiterInsert);
					sqlValues += string.Format("{0}{1}", delimiterInsert, this._PartLifeStateId?.ToString() ?? "null");
                    delimiterInsert = ",";
            }

            // The closing parentheses are added even to empty lists; the return below discards
            // that case.
            sql += sqlColumns + ")";
            sql += sqlValues + ")";

            // When no column was set, an empty string is returned, which Insert treats as nothing
            // to do.
            return delimiterInsert.Length > 0 ? sql : "";
        }

        /// <summary>
        /// Runs the statement from CreateInsert on database; when that statement is empty, no call
        /// is made and null is returned. Once at least one row is reported inserted, every flag
        /// drops and every _ORIG takes the current value. A later ResetRecord then returns to the
        /// saved state, and a later CreateInsert or CreateUpdate produces nothing. On zero rows or
        /// a null result the flags stay up, so the same statement would be built again.
        /// </summary>
        public InsertResults Insert(Database database)
        {
            InsertResults insertResults = null;
            string sql = CreateInsert();

            if (sql.Length > 0)
            {
                // A null result is treated like zero rows by the check below.
                insertResults = database.ExecuteInsert(sql);

                if (insertResults != null && insertResults.RowCount > 0)
                {
                    dirty = false;
						ComponentTypeIdDirty = false;
						PartIdDirty = false;
						PartNameDirty = false;
						DescriptionDirty = false;
						SkuDirty = false;
						UnitDirty = false;
						RefurbishVendorDirty = false;
						RefurbishRequiredByWorkerIdDirty = false;
						RefurbishRequiredDateDirty = false;
						DepartureDateDirty = false;
						EstimatedArrivalDateDirty = false;
						ArrivalDateDirty = false;
						IsActiveDirty = false;
						VendorDirty = false;
						PartStateIdDirty = false;
						PartInUseStateIdDirty = false;
						PartLifeStateIdDirty = false;
						// Copying into _ORIG makes the just-inserted values the new baseline for
						// ResetRecord and Update.
						_ComponentTypeId_ORIG = _ComponentTypeId;
						_PartId_ORIG = _PartId;
						_PartName_ORIG = _PartName;
						_Description_ORIG = _Description;
						_SKU_ORIG = _SKU;
						_Unit_ORIG = _Unit;
						_RefurbishVendor_ORIG = _RefurbishVendor;
						_RefurbishRequiredByWorkerId_ORIG = _RefurbishRequiredByWorkerId;
						_RefurbishRequiredDate_ORIG = _RefurbishRequiredDate;
						_DepartureDate_ORIG = _DepartureDate;
						_EstimatedArrivalDate_ORIG = _EstimatedArrivalDate;
						_ArrivalDate_ORIG = _ArrivalDate;
						_IsActive_ORIG = _IsActive;
						_Vendor_ORIG = _Vendor;
						_PartStateId_ORIG = _PartStateId;
						_PartInUseStateId_ORIG = _PartInUseStateId;
						_PartLifeStateId_ORIG = _PartLifeStateId;
                }
            }

            return insertResults;
        }

        /// <summary>
        /// Uses the Database bound to this record and throws when none is bound, rather than
        /// returning null.
        /// </summary>
        public InsertResults Insert()
        {
            InsertResults insertResults = null;

            if (mySQLObject != null)
            {
                insertResults = Insert(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }

            return insertResults;
        }

        /// <summary>
        /// Builds an UPDATE with a SET item for each column whose flag is up, and no WHERE clause.
        /// dirty is lowered first and raised again by each flagged column, so if dirty was set but
        /// no column flag is up, the method returns an empty string and leaves dirty false. The
        /// per-column flags are not touched here; UpdateNoWhereClause lowers them after a
        /// successful run.
        /// </summary>
        public string CreateUpdate()
        {
            string sql = "";

            if (dirty)
            {
                dirty = false;
                string delimiterUpdate = "";
                string sqlSET = "";

                sql = "UPDATE vPartComponentType SET ";

                // Each flagged column raises dirty again, which is how the final check tells an
                // empty SET list from a real one.
                if (ComponentTypeIdDirty)
                {
                    dirty = true;
                    sqlSET = string.Format("{0}ComponentTypeId = {1}", delimiterUpdate, this._ComponentTypeId);
                    delimiterUpdate = ",";

                    sql += sqlSET;
                }

                if (PartIdDirty)
                {
                    dirty = true;

                    if (this._PartId == null)
                    {
                        // The format has no placeholder for the second argument, so string.Format
                        // ignores it and the item reads PartId = NULL.
                        sqlSET = string.Format("{0}PartId = NULL", delimiterUpdate, this._PartId);
                    }
                    else
                    {
                        sqlSET = string.Format("{0}PartId = {1}", delimiterUpdate, this._PartId);
                    }

                    delimiterUpdate = ",";

                    sql += sqlSET;
                }

                if (PartNameDirty)
                {
                    dirty = true;

                    if (this._PartName == null)
                    {
                        sqlSET = string.Format("{0}PartName = NULL", delimiterUpdate, this._PartName);
                    }
                    else
                    {
                        string quoteHandler = PartName;
                        // This branch runs only when the field is non-null, so Replace is called
                        // directly. Single quotes are doubled as in CreateInsert.
                        quoteHandler = quoteHandler.Replace("'", "''");
                        sqlSET = string.Format("{0}PartName = '{1}'", delimiterUpdate, quoteHandler);
                    }

                    delimiterUpdate = ",";

                    sql += sqlSET;
                }

                if (DescriptionDirty)
                {
                    dirty = true;

                    if (this._Description == null)
                    {
                        sqlSET = string.Format("{0}Description = NULL", delimiterUpdate, this._Description);
                    }
                    else
                    {
                        string quoteHandler = Description;
                        quoteHandler = quoteHandler.Replace("'", "''");
                        sqlSET = string.Format("{0}Description = '{1}'", delimiterUpdate, quoteHandler);
                    }

                    delimiterUpdate = ",";

                    sql += sqlSET;
                }

                if (SkuDirty)
                {
                    dirty = true;

                    if (this._SKU == null)
                    {
                        sqlSET = string.Format("{0}SKU = NULL", delimiterUpdate, this._SKU);
                    }
                    else
                    {
                        string quoteHandler = Sku;
                        quoteHandler = quoteHandler.Replace("'", "''");
                        sqlSET = string.Format("{0}SKU = '{1}'", delimiterUpdate, quoteHandler);
                    }

                    delimiterUpdate = ",";

                    sql += sqlSET;
                }

                if (UnitDirty)
                {
                    dirty = true;

                    if (this._Unit == null)
                    {
                        sqlSET = string.Format("{0}Unit = NULL", delimiterUpdate, this._Unit);
                    }
                    else
                    {
                        string quoteHandler = Unit;
                        quoteHandler = quoteHandler.Replace("'", "''");
                        sqlSET = string.Format("{0}Unit = '{1}'", delimiterUpdate, quoteHandler);
                    }

                    delimiterUpdate = ",";

                    sql += sqlSET;
                }

                if (RefurbishVendorDirty)
                {
                    dirty = true;

                    if (this._RefurbishVendor == null)
                    {
                        sqlSET = string.Format("{0}RefurbishVendor = NULL", delimiterUpdate, this._RefurbishVendor);
                    }
                    else
                    {
                        string quoteHandler = RefurbishVendor;
                        quoteHandler = quoteHandler.Replace("'", "''");
                        sqlSET = string.Format("{0}RefurbishVendor = '{1}'", delimiterUpdate, quoteHandler);
                    }

                    delimiterUpdate = ",";

                    sql += sqlSET;
                }

                if (RefurbishRequiredByWorkerIdDirty)
                {
                    dirty = true;

                    if (this._RefurbishRequiredByWorkerId == null)
                    {
                        sqlSET = string.Format("{0}RefurbishRequiredByWorkerId = NULL", delimiterUpdate, this._RefurbishRequiredByWorkerId);
                    }
                    else
                    {
                        sqlSET = string.Format("{0}RefurbishRequiredByWorkerId = {1}", delimiterUpdate, this._RefurbishRequiredByWorkerId);
                    }

                    delimiterUpdate = ",";

                    sql += sqlSET;
                }

                if (RefurbishRequiredDateDirty)
                {
                    dirty = true;

                    if (this._RefurbishRequiredDate == null)
                    {
                        sqlSET = string.Format("{0}RefurbishRequiredDate = NULL", delimiterUpdate, this._RefurbishRequiredDate);
                    }
                    else
                    {
                        // Non-null dates use the same yyyy-MM-ddTHH:mm:ss.fff invariant format as
                        // CreateInsert.
                        sqlSET = string.Format("{0}RefurbishRequiredDate = '{1}'", delimiterUpdate, this._RefurbishRequiredDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }

                    delimiterUpdate = ",";

                    sql += sqlSET;
                }

                if (DepartureDateDirty)
                {
                    dirty = true;

                    if (this._DepartureDate == null)
                    {
                        sqlSET = string.Format("{0}DepartureDate = NULL", delimiterUpdate, this._DepartureDate);
                    }
                    else
                    {
                        sqlSET = string.Format("{0}DepartureDate = '{1}'", delimiterUpdate, this._DepartureDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }

                    delimiterUpdate = ",";

                    sql += sqlSET;
                }

                if (EstimatedArrivalDateDirty)
                {
                    dirty = true;

                    if (this._EstimatedArrivalDate == null)
                    {
                        sqlSET = string.Format("{0}EstimatedArrivalDate = NULL", delimiterUpdate, this._EstimatedArrivalDate);
                    }
                    else
                    {
                        sqlSET = string.Format("{0}EstimatedArrivalDate = '{1}'", delimiterUpdate, this._EstimatedArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }

                    delimiterUpdate = ",";

                    sql += sqlSET;
                }

                if (ArrivalDateDirty)
                {
                    dirty = true;

                    if (this._ArrivalDate == null)
                    {
                        sqlSET = string.Format("{0}ArrivalDate = NULL", delimiterUpdate, this._ArrivalDate);
                    }
                    else
                    {
                        sqlSET = string.Format("{0}ArrivalDate = '{1}'", delimiterUpdate, this._ArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }

                    delimiterUpdate = ",";

                    sql += sqlSET;
                }

                if (IsActiveDirty)
                {
                    dirty = true;

                    if (this._IsActive == null)
                    {
                        sqlSET = string.Format("{0}IsActive = NULL", delimiterUpdate, this._IsActive);
                    }
                    else
                    {
                        // Booleans go out as 1 or 0.
                        sqlSET = string.Format("{0}IsActive = {1}", delimiterUpdate, (this._IsActive.Value ? 1 : 0));
                    }

                    delimiterUpdate = ",";

                    sql += sqlSET;
                }

                if (VendorDirty)
                {
                    dirty = true;

                    if (this._Vendor == null)
                    {
                        sqlSET = string.Format("{0}Vendor = NULL", delimiterUpdate, this._Vendor);
                    }
                    else
                    {
                        string quoteHandler = Vendor;
                        quoteHandler = quoteHandler.Replace("'", "''");
                        sqlSET = string.Format("{0}Vendor = '{1}'", delimiterUpdate, quoteHandler);
                    }

                    delimiterUpdate = ",";

                    sql += sqlSET;
                }

                if (PartStateIdDirty)
                {
                    dirty = true;

                    if (this._PartStateId == null)
                    {
                        sqlSET = string.Format("{0}PartStateId = NULL", delimiterUpdate, this._PartStateId);
                    }
                    else
                    {
                        sqlSET = string.Format("{0}PartStateId = {1}", delimiterUpdate, this._PartStateId);
                    }

                    delimiterUpdate = ",";

                    sql += sqlSET;
                }

                if (PartInUseStateIdDirty)
                {
                    dirty = true;

                    if (this._PartInUseStateId == null)
                    {
                        sqlSET = string.Format("{0}PartInUseStateId = NULL", delimiterUpdate, this._PartInUseStateId);
                    }
                    else
                    {
                        sqlSET = string.Format("{0}PartInUseStateId = {1}", delimiterUpdate, this._PartInUseStateId);
                    }

                    delimiterUpdate = ",";

                    sql += sqlSET;
                }

                if (PartLifeStateIdDirty)
                {
                    dirty = true;

                    if (this._PartLifeStateId == null)
                    {
                        sqlSET = string.Format("{0}PartLifeStateId = NULL", delimiterUpdate, this._PartLifeStateId);
                    }
                    else
                    {
                        sqlSET = string.Format("{0}PartLifeStateId = {1}", delimiterUpdate, this._PartLifeStateId);
                    }

                    delimiterUpdate = ",";

                    sql += sqlSET;
                }
            }

            // This also covers the case where dirty was false on entry, so sql is empty both when
            // nothing was flagged and when dirty was never set.
            if (!dirty)
            {
                sql = "";
            }

            return sql;
        }

        /// <summary>
        /// Sends the statement from CreateUpdate, which has no WHERE clause, and reports whether
        /// the database counted at least one updated row. With nothing to send, it returns true
        /// without calling the database. On success the flags drop and _ORIG takes the current
        /// values, as after Insert. On failure the column flags stay up and CreateUpdate has left
        /// dirty true, so a retry rebuilds the same statement.
        /// </summary>
        public bool UpdateNoWhereClause(Database database)
        {
            bool success = true;
            string sql = CreateUpdate();

            if (sql.Length > 0)
            {
                // Success means the database reported more than zero updated rows; zero rows
                // counts as failure and keeps the flags.
                success = (database.ExecuteUpdate(sql) > 0);	

                if (success)                    
                {
                    dirty = false;
						ComponentTypeIdDirty = false;
						PartIdDirty = false;
						PartNameDirty = false;
						DescriptionDirty = false;
						SkuDirty = false;
						UnitDirty = false;
						RefurbishVendorDirty = false;
						RefurbishRequiredByWorkerIdDirty = false;
						RefurbishRequiredDateDirty = false;
						DepartureDateDirty = false;
						EstimatedArrivalDateDirty = false;
						ArrivalDateDirty = false;
						IsActiveDirty = false;
						VendorDirty = false;
						PartStateIdDirty = false;
						PartInUseStateIdDirty = false;
						PartLifeStateIdDirty = false;
						_ComponentTypeId_ORIG = _ComponentTypeId;
						_PartId_ORIG = _PartId;
						_PartName_ORIG = _PartName;
						_Description_ORIG = _Description;
						_SKU_ORIG = _SKU;
						_Unit_ORIG = _Unit;
						_RefurbishVendor_ORIG = _RefurbishVendor;
						_RefurbishRequiredByWorkerId_ORIG = _RefurbishRequiredByWorkerId;
						_RefurbishRequiredDate_ORIG = _RefurbishRequiredDate;
						_DepartureDate_ORIG = _DepartureDate;
						_EstimatedArrivalDate_ORIG = _EstimatedArrivalDate;
						_ArrivalDate_ORIG = _ArrivalDate;
						_IsActive_ORIG = _IsActive;
						_Vendor_ORIG = _Vendor;
						_PartStateId_ORIG = _PartStateId;
						_PartInUseStateId_ORIG = _PartInUseStateId;
						_PartLifeStateId_ORIG = _PartLifeStateId;
                }
            }

            return success;
        }
        
        /// <summary>
        /// Same as the overload above, using the bound Database; throws when none is bound.
        /// </summary>
        public bool UpdateNoWhereClause()
        {
            bool success = false;

            if (mySQLObject != null)
            {
                success = UpdateNoWhereClause(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            
            return success;
        }

        /// <summary>
        /// Builds a SET item for each column whose current value differs from its _ORIG, ignoring
        /// the flags, and appends where after a space. No WHERE keyword is added here, so where
        /// must contain it, for example "WHERE ComponentTypeId = 7". A column set back to its
        /// original value is left out. Flags and _ORIG are left as they were, so a second call
        /// sends the same changes again.
        /// </summary>
        public bool Update(Database database, string @where)
        {
            bool success = true;
            string columnDelimiter = "";
            string sqlSET = "";
			string sql = "UPDATE vPartComponentType SET ";


				            // Plain int comparison. For the nullable columns below, != is lifted,
				            // so null against a value counts as a change and null against null
				            // does not.
				            if (_ComponentTypeId != _ComponentTypeId_ORIG)
            {
                sqlSET = string.Format("{0}ComponentTypeId = {1}", columnDelimiter, this._ComponentTypeId);
                columnDelimiter = ",";

                sql += sqlSET;
            }

				            if (_PartId != _PartId_ORIG)
            {
                // A null id becomes the keyword NULL; any number is written as its ToString text.
                sqlSET = string.Format("{0}PartId = {1}", columnDelimiter, this._PartId?.ToString() ?? "NULL");
                columnDelimiter = ",";

                sql += sqlSET;
            }

				            // String != compares contents, not references, so a new string equal
				            // to the original is not sent.
				            if (_PartName != _PartName_ORIG)
            {

				{
					string quoteHandler = PartName;
					quoteHandler = quoteHandler?.Replace("'", "''");
					sqlSET = quoteHandler == null ? string.Format("{0}PartName = NULL", columnDelimiter) : string.Format("{0}PartName = '{1}'", columnDelimiter, quoteHandler);
				}
                columnDelimiter = ",";

                sql += sqlSET;
            }

				            if (_Description != _Description_ORIG)
            {

				{
					string quoteHandler = Description;
					quoteHandler = quoteHandler?.Replace("'", "''");
					sqlSET = quoteHandler == null ? string.Format("{0}Description = NULL", columnDelimiter) : string.Format("{0}Description = '{1}'", columnDelimiter, quoteHandler);
				}
                columnDelimiter = ",";

                sql += sqlSET;
            }

				            if (_SKU != _SKU_ORIG)
            {

				{
					string quoteHandler = Sku;
					quoteHandler = quoteHandler?.Replace("'", "''");
					sqlSET = quoteHandler == null ? string.Format("{0}SKU = NULL", columnDelimiter) : string.Format("{0}SKU = '{1}'", columnDelimiter, quoteHandler);
				}
                columnDelimiter = ",";

                sql += sqlSET;
            }

				            if (_Unit != _Unit_ORIG)
            {

				{
					string quoteHandler = Unit;
					quoteHandler = quoteHandler?.Replace("'", "''");
					sqlSET = quoteHandler == null ? string.Format("{0}Unit = NULL", columnDelimiter) : string.Format("{0}Unit = '{1}'", columnDelimiter, quoteHandler);
				}
                columnDelimiter = ",";

                sql += sqlSET;
            }

				            if (_RefurbishVendor != _RefurbishVendor_ORIG)
            {

				{
					string quoteHandler = RefurbishVendor;
					quoteHandler = quoteHandler?.Replace("'", "''");
					sqlSET = quoteHandler == null ? string.Format("{0}RefurbishVendor = NULL", columnDelimiter) : string.Format("{0}RefurbishVendor = '{1}'", columnDelimiter, quoteHandler);
				}
                columnDelimiter = ",";

                sql += sqlSET;
            }

				            if (_RefurbishRequiredByWorkerId != _RefurbishRequiredByWorkerId_ORIG)
            {
                sqlSET = string.Format("{0}RefurbishRequiredByWorkerId = {1}", columnDelimiter, this._RefurbishRequiredByWorkerId?.ToString() ?? "NULL");
                columnDelimiter = ",";

                sql += sqlSET;
            }

				            if (_RefurbishRequiredDate != _RefurbishRequiredDate_ORIG)
            {
                // Formatted like CreateInsert; a date without a value becomes NULL.
                sqlSET = this._RefurbishRequiredDate.HasValue ? string.Format("{0}RefurbishRequiredDate = '{1}'", columnDelimiter, this._RefurbishRequiredDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}RefurbishRequiredDate = NULL", columnDelimiter);
                columnDelimiter = ",";

                sql += sqlSET;
            }

				            if (_DepartureDate != _DepartureDate_ORIG)
            {
                sqlSET = this._DepartureDate.HasValue ? string.Format("{0}DepartureDate = '{1}'", columnDelimiter, this._DepartureDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}DepartureDate = NULL", columnDelimiter);
                columnDelimiter = ",";

                sql += sqlSET;
            }

				            if (_EstimatedArrivalDate != _EstimatedArrivalDate_ORIG)
            {
                sqlSET = this._EstimatedArrivalDate.HasValue ? string.Format("{0}EstimatedArrivalDate = '{1}'", columnDelimiter, this._EstimatedArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}EstimatedArrivalDate = NULL", columnDelimiter);
                columnDelimiter = ",";

                sql += sqlSET;
            }

				            if (_ArrivalDate != _ArrivalDate_ORIG)
            {
                sqlSET = this._ArrivalDate.HasValue ? string.Format("{0}ArrivalDate = '{1}'", columnDelimiter, this._ArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}ArrivalDate = NULL", columnDelimiter);
                columnDelimiter = ",";

                sql += sqlSET;
            }

				            if (_IsActive != _IsActive_ORIG)
            {
                // A change among null, true and false each counts. True and false go out as 1 and
                // 0.
                sqlSET = string.Format("{0}IsActive = {1}", columnDelimiter, (this._IsActive.HasValue ? (this._IsActive.Value ? "1" : "0") : "NULL"));
                columnDelimiter = ",";

                sql += sqlSET;
            }

				            if (_Vendor != _Vendor_ORIG)
            {

				{
					string quoteHandler = Vendor;
					quoteHandler = quoteHandler?.Replace("'", "''");
					sqlSET = quoteHandler == null ? string.Format("{0}Vendor = NULL", columnDelimiter) : string.Format("{0}Vendor = '{1}'", columnDelimiter, quoteHandler);
				}
                columnDelimiter = ",";

                sql += sqlSET;
            }

				            if (_PartStateId != _PartStateId_ORIG)
            {
                sqlSET = string.Format("{0}PartStateId = {1}", columnDelimiter, this._PartStateId?.ToString() ?? "NULL");
                columnDelimiter = ",";

                sql += sqlSET;
            }

				            if (_PartInUseStateId != _PartInUseStateId_ORIG)
            {
                sqlSET = string.Format("{0}PartInUseStateId = {1}", columnDelimiter, this._PartInUseStateId?.ToString() ?? "NULL");
                columnDelimiter = ",";

                sql += sqlSET;
            }

				            if (_PartLifeStateId != _PartLifeStateId_ORIG)
            {
                sqlSET = string.Format("{0}PartLifeStateId = {1}", columnDelimiter, this._PartLifeStateId?.ToString() ?? "NULL");
                columnDelimiter = ",";

                sql += sqlSET;
            }

            // where is appended even when it is empty, which leaves only a trailing space.
            sql += " ";
            sql += where;
           
            // columnDelimiter is still empty only when no column differed. In that case the
            // statement would have an empty SET list, so it is not run and success stays true;
            // otherwise the result is whether at least one row changed.
            if (columnDelimiter.Length > 0)
            {
                success = (database.ExecuteUpdate(sql) > 0);	
            }

            return success;
        }
     
        /// <summary>
        /// Counts every row in the view. When there are none, it inserts this record; otherwise it
        /// runs UpdateNoWhereClause, whose statement has no WHERE clause. The update path reports
        /// its outcome through new InsertResults objects built with 1 for success and 0 for
        /// failure.
        /// </summary>
        public InsertResults InsertOrUpdateNoWhereClause(Database database)
        {
            InsertResults insertResults = null;
            bool insertNeeded = true;
            string sql = string.Format("SELECT COUNT(*) FROM vPartComponentType ");
            
            DataTable recordTable = database.ExecuteSelect(sql);

            if (recordTable.Rows.Count > 0)
            {
                // COUNT(*) comes back as one row with one cell, and Convert.ToInt32 reads it
                // whatever numeric type the provider returns. If no row comes back, insertNeeded
                // stays true.
                insertNeeded = (Convert.ToInt32(recordTable.Rows[0][0]) == 0);
            }

            if (insertNeeded)
            {
                // Insert returns null when nothing is flagged, and that null is passed back
                // unchanged; the null-conditional call skips IdentityValid in that case.
                insertResults = Insert(database);
                insertResults?.IdentityValid();

                if (insertResults != null && insertResults.RowCount > 0)
                {
                    dirty = false;
                }
            }
            else if (UpdateNoWhereClause(database))
            {
                // A successful update is reported as InsertResults constructed with 1, since
                // UpdateNoWhereClause returns only a bool.
                insertResults = new InsertResults(1);
                dirty = false;
            }
            else
            {
                // A failed update yields InsertResults constructed with 0 rather than null.
                insertResults = new InsertResults(0);
            }

            return insertResults;
        }

        /// <summary>
        /// Bound-Database form; throws when none is bound.
        /// </summary>
        public InsertResults InsertOrUpdateNoWhereClause()
        {
            InsertResults insertResults = null;

            if (mySQLObject != null)
            {
                insertResults = InsertOrUpdateNoWhereClause(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }

            return insertResults;
        }
        
        public string CreateDelete()
        {
            string sql = "DELETE FROM vPartComponentType ";
            string delimiter = "";

            if (delimiter.Length == 0)
            {
                throw new Exception("No unique key exists for this table.  Cannot call CreateDelete");
            }
            
            return sql;
        }

        public bool DeleteNoWhereClause(Database database)
        {
            bool success = true;
            string sql = CreateDelete();

            if (sql.Length > 0)
            {
                success = (database.ExecuteDelete(sql) > 0);
            }

            return success;
        }

        public bool DeleteNoWhereClause()
        {
            bool success = false;

            if (mySQLObject != null)
            {
                success = DeleteNoWhereClause(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }

            return success;
        }

        /// <summary>
        /// Deletes the rows matching where and needs no record instance. The WHERE keyword is added
        /// here, so unlike Update the caller passes only the condition, for example "PartStateId =
        /// 3". Returns true when at least one row was deleted.
        /// </summary>
        public static bool Delete(Database database, string @where)
        {
            bool success = true;
            // where goes into the statement verbatim and must be a complete SQL condition.
            string sql = string.Format("DELETE FROM vPartComponentType WHERE {0}", where);
            
            if (sql.Length > 0)
            {
                // The count from ExecuteDelete decides the result: zero rows deleted returns
                // false.
                success = (database.ExecuteDelete(sql) > 0);
            }

            return success;
        }
        
        /// <summary>
        /// Instance form that uses the bound Database and throws when none is bound. It does not
        /// look at this record's values or at markForDelete.
        /// </summary>
        public bool Delete(string @where)
        {
            bool success = false;

            if (mySQLObject != null)
            {
                success = Delete(mySQLObject, where);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
    
            return success;
        }

		#endregion
    }
}
