/*
 * Maps rows of the vPart table to an in-memory object that tracks changes, and builds and runs the
 * SQL text to select, insert, update and delete those rows through the Database object. Each
 * column has three pieces of state: a current backing field, an _ORIG copy, and a per-column dirty
 * flag. Setters raise that column's flag and the record-level flag. The DataRow and copy
 * constructors write the fields and their _ORIG copies directly, so a freshly loaded object starts
 * clean. CreateInsert and CreateUpdate emit only flagged columns, while Update(database, where)
 * compares current values with their _ORIG copies. After a successful write the _ORIG copies are
 * rebased, and the parameterless overloads use the Database attached at construction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using CommonLibrary;
using CommonLibrary.Database;

namespace SYTENEX.REF.Models
{
    public class vPart
    {
		/// <summary>
		/// These limits mirror the numbers the string setters below pass to StringExtention.Left.
		/// If a column's limit changes, the setter literal and this field must be changed together,
		/// because the setters do not read these fields.
		/// </summary>
		public static readonly int PartNameMaxLength = 50;
		public static readonly int DescriptionMaxLength = -1;
		public static readonly int SkuMaxLength = 50;
		public static readonly int UnitMaxLength = 50;
		public static readonly int CommentsMaxLength = 1000;
		public static readonly int ComponentTypeIdsMaxLength = 8000;
		public static readonly int VendorMaxLength = -1;
		public static readonly int RefurbishVendorMaxLength = -1;

		/// <summary>
		/// Record-level change flag. Any setter raises it. It is cleared after a successful insert
		/// or no-where update, and by ResetRecord. CreateUpdate also recomputes it from the
		/// per-column flags while building its statement.
		/// </summary>
		private bool dirty;
		/// <summary>
		/// Cleared by ResetRecord together with the dirty flags.
		/// </summary>
		private bool markForDelete;
		/// <summary>
		/// Database handle used by the parameterless Insert, UpdateNoWhereClause,
		/// InsertOrUpdateNoWhereClause and Delete overloads. It is set by the Database
		/// constructors, SelectOne, SelectMany and the copy constructor. When it is null those
		/// overloads throw rather than return false.
		/// </summary>
		private Database mySQLObject;
		private bool PartIdDirty = false;
		private bool PartNameDirty = false;
		/// <summary>
		/// Each column follows the same triple: the current value, the _ORIG value as last loaded
		/// or last written, and a dirty flag telling CreateInsert and CreateUpdate to include the
		/// column. PartId, PartName and PartStateId keep their value pairs further down, next to
		/// ColumnNames.
		/// </summary>
		private string _Description;
		private string _Description_ORIG;
		private bool DescriptionDirty = false;
		private string _SKU;
		private string _SKU_ORIG;
		private bool SkuDirty = false;
		private string _Unit;
		private string _Unit_ORIG;
		private bool UnitDirty = false;
		private int? _RootId;
		private int? _RootId_ORIG;
		private bool RootIdDirty = false;
		private int? _PartLifeStateId;
		private int? _PartLifeStateId_ORIG;
		private bool PartLifeStateIdDirty = false;
		private bool PartStateIdDirty = false;
		private int? _RefurbishRequiredByWorkerId;
		private int? _RefurbishRequiredByWorkerId_ORIG;
		private bool RefurbishRequiredByWorkerIdDirty = false;
		private DateTime? _RefurbishRequiredDate;
		private DateTime? _RefurbishRequiredDate_ORIG;
		private bool RefurbishRequiredDateDirty = false;
		private DateTime? _DepartureDate;
		private DateTime? _DepartureDate_ORIG;
		private bool DepartureDateDirty = false;
		private DateTime? _EstimatedArrivalDate;
		private DateTime? _EstimatedArrivalDate_ORIG;
		private bool EstimatedArrivalDateDirty = false;
		private DateTime? _ArrivalDate;
		private DateTime? _ArrivalDate_ORIG;
		private bool ArrivalDateDirty = false;
		private string _Comments;
		private string _Comments_ORIG;
		private bool CommentsDirty = false;
		private bool _IsActive;
		private bool _IsActive_ORIG;
		private bool IsActiveDirty = false;
		private string _ComponentTypeIds;
		private string _ComponentTypeIds_ORIG;
		private bool ComponentTypeIdsDirty = false;
		private int? _IsTracked;
		private int? _IsTracked_ORIG;
		private bool IsTrackedDirty = false;
		private string _Vendor;
		private string _Vendor_ORIG;
		private bool VendorDirty = false;
		private string _RefurbishVendor;
		private string _RefurbishVendor_ORIG;
		private bool RefurbishVendorDirty = false;
		private bool Dirty { get { return dirty; } }
		private bool MarkForDelete { get { return markForDelete; } set { markForDelete = value; } }
		/// <summary>
		/// Every setter raises both flags even when the new value equals the old one. CreateUpdate
		/// will still write such a column, whereas Update(database, where) skips it because the
		/// value still equals its _ORIG copy.
		/// </summary>
		public int PartId { get { return _PartId; } set { _PartId = value; dirty = true; PartIdDirty = true; } }
		/// <summary>
		/// String setters route the value through StringExtention.Left with the same number as the
		/// matching MaxLength field. The stored result, not the assigned value, is what later gets
		/// escaped and quoted into SQL.
		/// </summary>
		public string PartName { get { return _PartName; } set { _PartName = StringExtention.Left(value, 50); dirty = true; PartNameDirty = true; } }
		public string Description { get { return _Description; } set { _Description = StringExtention.Left(value, -1); dirty = true; DescriptionDirty = true; } }
		public string Sku { get { return _SKU; } set { _SKU = StringExtention.Left(value, 50); dirty = true; SkuDirty = true; } }
		public string Unit { get { return _Unit; } set { _Unit = StringExtention.Left(value, 50); dirty = true; UnitDirty = true; } }
		public int? RootId { get { return _RootId; } set { _RootId = value; dirty = true; RootIdDirty = true; } }
		public int? PartLifeStateId { get { return _PartLifeStateId; } set { _PartLifeStateId = value; dirty = true; PartLifeStateIdDirty = true; } }
		/// <summary>
		/// PartId and PartStateId are plain int, unlike the int? columns. They are never written as
		/// NULL, and an unset value stays at Constants.UNDEFINEDINT and is written as that number.
		/// </summary>
		public int PartStateId { get { return _PartStateId; } set { _PartStateId = value; dirty = true; PartStateIdDirty = true; } }
		public int? RefurbishRequiredByWorkerId { get { return _RefurbishRequiredByWorkerId; } set { _RefurbishRequiredByWorkerId = value; dirty = true; RefurbishRequiredByWorkerIdDirty = true; } }
		public DateTime? RefurbishRequiredDate { get { return _RefurbishRequiredDate; } set { _RefurbishRequiredDate = value; dirty = true; RefurbishRequiredDateDirty = true; } }
		public DateTime? DepartureDate { get { return _DepartureDate; } set { _DepartureDate = value; dirty = true; DepartureDateDirty = true; } }
		public DateTime? EstimatedArrivalDate { get { return _EstimatedArrivalDate; } set { _EstimatedArrivalDate = value; dirty = true; EstimatedArrivalDateDirty = true; } }
		public DateTime? ArrivalDate { get { return _ArrivalDate; } set { _ArrivalDate = value; dirty = true; ArrivalDateDirty = true; } }
		public string Comments { get { return _Comments; } set { _Comments = StringExtention.Left(value, 1000); dirty = true; CommentsDirty = true; } }
		/// <summary>
		/// IsActive is a bool. Every statement builder writes it as 1 or 0 rather than as true or
		/// false.
		/// </summary>
		public bool IsActive { get { return _IsActive; } set { _IsActive = value; dirty = true; IsActiveDirty = true; } }
		public string ComponentTypeIds { get { return _ComponentTypeIds; } set { _ComponentTypeIds = StringExtention.Left(value, 8000); dirty = true; ComponentTypeIdsDirty = true; } }
		public int? IsTracked { get { return _IsTracked; } set { _IsTracked = value; dirty = true; IsTrackedDirty = true; } }
		public string Vendor { get { return _Vendor; } set { _Vendor = StringExtention.Left(value, -1); dirty = true; VendorDirty = true; } }
		public string RefurbishVendor { get { return _RefurbishVendor; } set { _RefurbishVendor = StringExtention.Left(value, -1); dirty = true; RefurbishVendorDirty = true; } }

		/// <summary>
		/// Rolls every column back to its _ORIG copy and clears all change flags. The baseline is
		/// the last load or successful write. Example: load PartName "A", set it to "B", then call
		/// ResetRecord. PartName is "A" again and CreateUpdate returns an empty string.
		/// </summary>
		public void ResetRecord()
		{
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
			_RootId = _RootId_ORIG;
			RootIdDirty = false;
			_PartLifeStateId = _PartLifeStateId_ORIG;
			PartLifeStateIdDirty = false;
			_PartStateId = _PartStateId_ORIG;
			PartStateIdDirty = false;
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
			_Comments = _Comments_ORIG;
			CommentsDirty = false;
			_IsActive = _IsActive_ORIG;
			IsActiveDirty = false;
			_ComponentTypeIds = _ComponentTypeIds_ORIG;
			ComponentTypeIdsDirty = false;
			_IsTracked = _IsTracked_ORIG;
			IsTrackedDirty = false;
			_Vendor = _Vendor_ORIG;
			VendorDirty = false;
			_RefurbishVendor = _RefurbishVendor_ORIG;
			RefurbishVendorDirty = false;
				// Clearing the record flag as well keeps CreateUpdate from starting with dirty
				// true after a reset. This is the only place where markForDelete is cleared.
				dirty = false;
				markForDelete = false;
		}

		/// <summary>
		/// Database column names in table order. SKU is spelled in upper case, unlike the Sku
		/// property. ResolveColumns matches source columns against this order, and the DataRow
		/// constructors use these exact strings as dictionary keys, so adding or reordering a
		/// column means changing both places.
		/// </summary>
		private string[] ColumnNames = { "PartId", "PartName", "Description", "SKU", "Unit", "RootId", "PartLifeStateId", "PartStateId", "RefurbishRequiredByWorkerId", "RefurbishRequiredDate", "DepartureDate", "EstimatedArrivalDate", "ArrivalDate", "Comments", "IsActive", "ComponentTypeIds", "IsTracked", "Vendor", "RefurbishVendor" };
		/// <summary>
		/// Only PartId, PartName and PartStateId start at the library's undefined markers. The
		/// other columns start at null or false. A column absent from a loaded DataRow keeps this
		/// starting value, and so does its _ORIG copy.
		/// </summary>
		private int _PartId = Constants.UNDEFINEDINT;
		private int _PartId_ORIG = Constants.UNDEFINEDINT;
		private string _PartName = Constants.UNDEFINEDSTRING;
		private string _PartName_ORIG = Constants.UNDEFINEDSTRING;
		private int _PartStateId = Constants.UNDEFINEDINT;
		private int _PartStateId_ORIG = Constants.UNDEFINEDINT;

		/// <summary>
		/// Builds a map from each name in ColumnNames to the source column that should supply it.
		/// It first looks for one contiguous run of source columns whose names begin, in order,
		/// with the (aliased) names. This serves wide result sets such as joins. If no complete run
		/// exists, it maps every name to its alias, or to itself. The result always holds all
		/// entries of ColumnNames, which the DataRow constructors rely on.
		/// </summary>
		public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
		{
			string value = "";
			Dictionary<string, string> dicColumns = new Dictionary<string, string>();
			// Check if there is a direct column match
			if (sourceRow.Table.Columns.Count > ColumnNames.Length)
			{
				// Direct matching runs only when the source has strictly more columns than
				// ColumnNames. A row with exactly the 19 vPart columns skips to the alias mapping,
				// which gives the same names anyway.
				int sourceColumnIndex = 0;
				int sourceColumnCount = sourceRow.Table.Columns.Count;
				int poccoColumnIndex = 0;
				int poccoColumnCount = ColumnNames.Length;
				// Two cursors walk the source columns and ColumnNames together. Trace: the source
				// columns are "RowNum" followed by the 19 vPart names. "RowNum" does not start
				// with "PartId", so only the source cursor moves. The next 19 columns match one by
				// one, the ColumnNames cursor reaches 19, and the loop ends with a full map.
				while (sourceColumnIndex < sourceColumnCount && poccoColumnIndex < poccoColumnCount)
				{
					value = GetAlias(aliases, ColumnNames[poccoColumnIndex]);
					// A prefix test, not equality. A source column "PartIdX" counts as PartId and
					// "UnitCode" counts as Unit. Columns returned twice with suffixes by a join
					// can therefore still match.
					if (sourceRow.Table.Columns[sourceColumnIndex].ColumnName.StartsWith(value))
					{
						dicColumns.Add(ColumnNames[poccoColumnIndex], sourceRow.Table.Columns[sourceColumnIndex].ColumnName);
						sourceColumnIndex++;
						poccoColumnIndex++;
					}
					else
					{
						// On a mismatch part-way through a run, the source cursor stays put, so
						// the failing column is retried as the start of a new run. Example: with
						// columns "PartId","PartName","PartId",…, the second "PartId" fails
						// against "Description" and then restarts the run. The source cursor only
						// moves when the very first name fails, which keeps the loop from
						// stalling.
						if (poccoColumnIndex == 0) sourceColumnIndex++;
						poccoColumnIndex = 0;
						dicColumns.Clear();
					}
				}
				// A run cut short by the end of the source columns is discarded. A partial map
				// would leave later keys missing for the constructors.
				if (poccoColumnIndex != ColumnNames.Length)
				{
					dicColumns.Clear();
				}
			}
			// If a direct match does not exist, check for an aliased match
			if (dicColumns.Count == 0)
			{
				// Fallback: each column resolves to its alias, or to its own name. The
				// constructors then check whether the row actually has that column.
				foreach (var columnName in ColumnNames)
				{
					dicColumns.Add(columnName, GetAlias(aliases, columnName));
				}
			}
			return dicColumns;
		}

		/// <summary>
		/// Looks up the alias for one column. Item1 holds the vPart column name and Item2 holds the
		/// source column name to read instead. Example: ("SKU","PartSku") makes GetAlias(aliases,
		/// "SKU") return "PartSku". A null array or a name without an alias returns the name
		/// unchanged.
		/// </summary>
		public static String GetAlias(Tuple<string, string>[] aliases, string columnName)
		{
			if (aliases != null)
			{
				// Array.Find returns the first pair whose Item1 matches exactly, case-sensitive,
				// so a later duplicate alias for the same column is ignored.
				Tuple<string, string> alias = Array.Find(aliases, x => x.Item1 == columnName);
				columnName = alias != null ? alias.Item2 : columnName;
			}
			return columnName;
		}

		/// <summary>
		/// Constructs a new blank vPart object
		/// </summary>
		public vPart() { }

		/// <summary>
		/// Contructs a new blank vPart object and attaches a database object to it.
		/// </summary>
		/// <param name="database">database object from Layer 2</param>
		public vPart(Database database)
		{
			// Only attaches the handle. All columns stay at their starting values and no flags are
			// raised, so CreateInsert returns an empty string until a setter is used.
			mySQLObject = database;
		}

		/// <summary>
		/// Constructs a new vPart object identical to the supplied source object
		/// </summary>
		/// <param name="source">source vPart object to clone from</param>
		public vPart(vPart source)
		{
			// Copies the source's current values through its getters and makes them this object's
			// baseline. The source's _ORIG copies and dirty flags are not carried over. A clone of
			// an edited, unsaved object therefore starts clean, with the edits treated as already
			// stored, and CreateUpdate on it returns an empty string.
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
			_RootId = source.RootId;
			_RootId_ORIG = _RootId;
			_PartLifeStateId = source.PartLifeStateId;
			_PartLifeStateId_ORIG = _PartLifeStateId;
			_PartStateId = source.PartStateId;
			_PartStateId_ORIG = _PartStateId;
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
			_Comments = source.Comments;
			_Comments_ORIG = _Comments;
			_IsActive = source.IsActive;
			_IsActive_ORIG = _IsActive;
			_ComponentTypeIds = source.ComponentTypeIds;
			_ComponentTypeIds_ORIG = _ComponentTypeIds;
			_IsTracked = source.IsTracked;
			_IsTracked_ORIG = _IsTracked;
			_Vendor = source.Vendor;
			_Vendor_ORIG = _Vendor;
			_RefurbishVendor = source.RefurbishVendor;
			_RefurbishVendor_ORIG = _RefurbishVendor;

			// The clone shares the same Database reference, so both objects write through one
			// handle.
			mySQLObject = source.mySQLObject;
		}

		/// <summary>
		/// Constructs a new prefilled vPart object from a source DataRow object. 
		/// The query that generated the underlying DataRow must match the columns in the POCO Object.
		/// Use "SELECT * FROM" for best results.
		/// </summary>
		/// <param name="sourceRow">DataRow to prefill POCO object with from DAL</param>
		public vPart(DataRow sourceRow, params Tuple<string, string>[] aliases) 
		{
			string column;
			// Loads a row without raising any dirty flag, so the object starts clean. Aliases are
			// optional. A SELECT * row with the standard names needs none.
			Dictionary<string, string> dicColumns = ResolveColumns(sourceRow, aliases);
			if (dicColumns != null)
			{
				// The key is always present because ResolveColumns fills every entry of
				// ColumnNames. Columns[column] returns null when the row has no such column, and
				// then the field keeps its starting value.
				dicColumns.TryGetValue("PartId", out column);
				if (sourceRow.Table.Columns[column] != null)
				{
					// Field<int> needs a non-null value, so a DBNull in PartId or PartStateId
					// fails here. The int?, DateTime? and string columns read DBNull as null
					// instead.
					_PartId = sourceRow.Field<int>(column);
				}
				// The _ORIG copy is set whether or not the column was present. This keeps current
				// and original equal, so Update(database, where) sees no change right after
				// loading.
				_PartId_ORIG = _PartId;
				dicColumns.TryGetValue("PartName", out column);
				if (sourceRow.Table.Columns[column] != null)
				{
					_PartName = sourceRow.Field<string>(column);
				}
				_PartName_ORIG = _PartName;
				dicColumns.TryGetValue("Description", out column);
				if (sourceRow.Table.Columns[column] != null)
				{
					_Description = sourceRow.Field<string>(column);
				}
				_Description_ORIG = _Description;
				dicColumns.TryGetValue("SKU", out column);
				if (sourceRow.Table.Columns[column] != null)
				{
					_SKU = sourceRow.Field<string>(column);
				}
				_SKU_ORIG = _SKU;
				dicColumns.TryGetValue("Unit", out column);
				if (sourceRow.Table.Columns[column] != null)
				{
					_Unit = sourceRow.Field<string>(column);
				}
				_Unit_ORIG = _Unit;
				dicColumns.TryGetValue("RootId", out column);
				if (sourceRow.Table.Columns[column] != null)
				{
					// Field<int?> turns DBNull into null. CreateInsert and both update builders
					// then write SQL NULL for it.
					_RootId = sourceRow.Field<int?>(column);
				}
				_RootId_ORIG = _RootId;
				dicColumns.TryGetValue("PartLifeStateId", out column);
				if (sourceRow.Table.Columns[column] != null)
				{
					_PartLifeStateId = sourceRow.Field<int?>(column);
				}
				_PartLifeStateId_ORIG = _PartLifeStateId;
				dicColumns.TryGetValue("PartStateId", out column);
				if (sourceRow.Table.Columns[column] != null)
				{
					_PartStateId = sourceRow.Field<int>(column);
				}
				_PartStateId_ORIG = _PartStateId;
				dicColumns.TryGetValue("RefurbishRequiredByWorkerId", out column);
				if (sourceRow.Table.Columns[column] != null)
				{
					_RefurbishRequiredByWorkerId = sourceRow.Field<int?>(column);
				}
				_RefurbishRequiredByWorkerId_ORIG = _RefurbishRequiredByWorkerId;
				dicColumns.TryGetValue("RefurbishRequiredDate", out column);
				if (sourceRow.Table.Columns[column] != null)
				{
					_RefurbishRequiredDate = sourceRow.Field<DateTime?>(column);
				}
				_RefurbishRequiredDate_ORIG = _RefurbishRequiredDate;
				dicColumns.TryGetValue("DepartureDate", out column);
				if (sourceRow.Table.Columns[column] != null)
				{
					_DepartureDate = sourceRow.Field<DateTime?>(column);
				}
				_DepartureDate_ORIG = _DepartureDate;
				dicColumns.TryGetValue("EstimatedArrivalDate", out column);
				if (sourceRow.Table.Columns[column] != null)
				{
					_EstimatedArrivalDate = sourceRow.Field<DateTime?>(column);
				}
				_EstimatedArrivalDate_ORIG = _EstimatedArrivalDate;
				dicColumns.TryGetValue("ArrivalDate", out column);
				if (sourceRow.Table.Columns[column] != null)
				{
					_ArrivalDate = sourceRow.Field<DateTime?>(column);
				}
				_ArrivalDate_ORIG = _ArrivalDate;
				dicColumns.TryGetValue("Comments", out column);
				if (sourceRow.Table.Columns[column] != null)
				{
					_Comments = sourceRow.Field<string>(column);
				}
				_Comments_ORIG = _Comments;
				dicColumns.TryGetValue("IsActive", out column);
				if (sourceRow.Table.Columns[column] != null)
				{
					// IsActive is read as a non-nullable bool, so the column must hold a value in
					// every loaded row.
					_IsActive = sourceRow.Field<bool>(column);
				}
				_IsActive_ORIG = _IsActive;
				dicColumns.TryGetValue("ComponentTypeIds", out column);
				if (sourceRow.Table.Columns[column] != null)
				{
					_ComponentTypeIds = sourceRow.Field<string>(column);
				}
				_ComponentTypeIds_ORIG = _ComponentTypeIds;
				dicColumns.TryGetValue("IsTracked", out column);
				if (sourceRow.Table.Columns[column] != null)
				{
					_IsTracked = sourceRow.Field<int?>(column);
				}
				_IsTracked_ORIG = _IsTracked;
				dicColumns.TryGetValue("Vendor", out column);
				if (sourceRow.Table.Columns[column] != null)
				{
					_Vendor = sourceRow.Field<string>(column);
				}
				_Vendor_ORIG = _Vendor;
				dicColumns.TryGetValue("RefurbishVendor", out column);
				if (sourceRow.Table.Columns[column] != null)
				{
					_RefurbishVendor = sourceRow.Field<string>(column);
				}
				_RefurbishVendor_ORIG = _RefurbishVendor;
			}
		}

		public vPart(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
		{
			string column;
			Dictionary<string, string> dicColumns = ResolveColumns(sourceRow, aliases);
			if (dicColumns != null)
			{
				// Same loading as the constructor above, except that the handle is attached first
				// so the parameterless overloads work on the result.
				mySQLObject = database;
				dicColumns.TryGetValue("PartId", out column);
				if (sourceRow.Table.Columns[column] != null)
				{
					_PartId = sourceRow.Field<int>(column);
				}
				_PartId_ORIG = _PartId;
				dicColumns.TryGetValue("PartName", out column);
				if (sourceRow.Table.Columns[column] != null)
				{
					_PartName = sourceRow.Field<string>(column);
				}
				_PartName_ORIG = _PartName;
				dicColumns.TryGetValue("Description", out column);
				if (sourceRow.Table.Columns[column] != null)
				{
					_Description = sourceRow.Field<string>(column);
				}
				_Description_ORIG = _Description;
				dicColumns.TryGetValue("SKU", out column);
				if (sourceRow.Table.Columns[column] != null)
				{
					_SKU = sourceRow.Field<string>(column);
				}
				_SKU_ORIG = _SKU;
				dicColumns.TryGetValue("Unit", out column);
				if (sourceRow.Table.Columns[column] != null)
				{
					_Unit = sourceRow.Field<string>(column);
				}
				_Unit_ORIG = _Unit;
				dicColumns.TryGetValue("RootId", out column);
				if (sourceRow.Table.Columns[column] != null)
				{
					_RootId = sourceRow.Field<int?>(column);
				}
				_RootId_ORIG = _RootId;
				dicColumns.TryGetValue("PartLifeStateId", out column);
				if (sourceRow.Table.Columns[column] != null)
				{
					_PartLifeStateId = sourceRow.Field<int?>(column);
				}
				_PartLifeStateId_ORIG = _PartLifeStateId;
				dicColumns.TryGetValue("PartStateId", out column);
				if (sourceRow.Table.Columns[column] != null)
				{
					_PartStateId = sourceRow.Field<int>(column);
				}
				_PartStateId_ORIG = _PartStateId;
				dicColumns.TryGetValue("RefurbishRequiredByWorkerId", out column);
				if (sourceRow.Table.Columns[column] != null)
				{
					_RefurbishRequiredByWorkerId = sourceRow.Field<int?>(column);
				}
				_RefurbishRequiredByWorkerId_ORIG = _RefurbishRequiredByWorkerId;
				dicColumns.TryGetValue("RefurbishRequiredDate", out column);
				if (sourceRow.Table.Columns[column] != null)
				{
					_RefurbishRequiredDate = sourceRow.Field<DateTime?>(column);
				}
				_RefurbishRequiredDate_ORIG = _RefurbishRequiredDate;
				dicColumns.TryGetValue("DepartureDate", out column);
				if (sourceRow.Table.Columns[column] != null)
				{
					_DepartureDate = sourceRow.Field<DateTime?>(column);
				}
				_DepartureDate_ORIG = _DepartureDate;
				dicColumns.TryGetValue("EstimatedArrivalDate", out column);
				if (sourceRow.Table.Columns[column] != null)
				{
					_EstimatedArrivalDate = sourceRow.Field<DateTime?>(column);
				}
				_EstimatedArrivalDate_ORIG = _EstimatedArrivalDate;
				dicColumns.TryGetValue("ArrivalDate", out column);
				if (sourceRow.Table.Columns[column] != null)
				{
					_ArrivalDate = sourceRow.Field<DateTime?>(column);
				}
				_ArrivalDate_ORIG = _ArrivalDate;
				dicColumns.TryGetValue("Comments", out column);
				if (sourceRow.Table.Columns[column] != null)
				{
					_Comments = sourceRow.Field<string>(column);
				}
				_Comments_ORIG = _Comments;
				dicColumns.TryGetValue("IsActive", out column);
				if (sourceRow.Table.Columns[column] != null)
				{
					_IsActive = sourceRow.Field<bool>(column);
				}
				_IsActive_ORIG = _IsActive;
				dicColumns.TryGetValue("ComponentTypeIds", out column);
				if (sourceRow.Table.Columns[column] != null)
				{
					_ComponentTypeIds = sourceRow.Field<string>(column);
				}
				_ComponentTypeIds_ORIG = _ComponentTypeIds;
				dicColumns.TryGetValue("IsTracked", out column);
				if (sourceRow.Table.Columns[column] != null)
				{
					_IsTracked = sourceRow.Field<int?>(column);
				}
				_IsTracked_ORIG = _IsTracked;
				dicColumns.TryGetValue("Vendor", out column);
				if (sourceRow.Table.Columns[column] != null)
				{
					_Vendor = sourceRow.Field<string>(column);
				}
				_Vendor_ORIG = _Vendor;
				dicColumns.TryGetValue("RefurbishVendor", out column);
				if (sourceRow.Table.Columns[column] != null)
				{
					_RefurbishVendor = sourceRow.Field<string>(column);
				}
				_RefurbishVendor_ORIG = _RefurbishVendor;
			}
		}

		/// <summary>
		/// Selects one row from the database into a vPart Object.
		/// </summary>
		/// <param name="database">A valid SQLObject to an existing database.</param>
		/// <returns>vPart Object</returns>
		public static vPart SelectOne(Database database)
		{
			vPart objvPart = null;
			// Selects the whole view without a filter and keeps only the first row returned. That
			// row is whichever the database yields first. It returns null when the view is empty
			// and does not throw.
			string strSQL = "SELECT * FROM vPart";
			DataTable dt = database.ExecuteSelect(strSQL);
			if (dt.Rows.Count > 0)
			{
				objvPart = new vPart(dt.Rows[0]);
				objvPart.mySQLObject = database;
			}
			return objvPart;
		}


		public static void SelectMax()
		{

		}

		/// <summary>
		/// Selects any number of rows from the database into a generic List of vPart Objects.
		/// </summary>
		/// <param name="database">A valid SQLObject to an existing database.</param>
		/// <param name="where">A valid SQL where clause.</param>
		/// <param name="orderBy">A valid SQL order by clause</param>
		/// <param name="rowCount">Max number or returned rows. Use '0' to bring back all rows.</param>
		/// <returns>Generic List of vPart Objects</returns>
		public static List<vPart> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
		{
			// Builds one SELECT from optional parts. where and orderBy are inserted verbatim,
			// without their keywords, and must not be null because their Length is read. Example:
			// rowCount 10, where "IsActive = 1", orderBy "PartName" gives "SELECT TOP 10 * FROM
			// vPart WHERE IsActive = 1 ORDER BY PartName". A rowCount of 0 or less means no row
			// limit.
			List<vPart> objvParts = new List<vPart>();
			string strSQL = "";
			if (rowCount > 0)
			{
				if (where.Length > 0)
				{
					strSQL = $"SELECT TOP {rowCount} * FROM vPart WHERE {where}";
				}
				else
				{
					strSQL = $"SELECT TOP {rowCount} * FROM vPart";
				}
			}
			else
			{
				if (where.Length > 0)
				{
					strSQL = $"SELECT * FROM vPart WHERE {where}";
				}
				else
				{
					strSQL = $"SELECT * FROM vPart";
				}
			}
			// ORDER BY is appended after whichever of the four SELECT forms was chosen, so it
			// always follows any WHERE.
			if (orderBy.Length > 0)
			{
				strSQL += $" ORDER BY {orderBy}";
			}
			DataTable dt = database.ExecuteSelect(strSQL);
			foreach (DataRow dr in dt.Rows)
			{
				// Each row is loaded without aliases, so the names must match ColumnNames or
				// satisfy the prefix rule in ResolveColumns.
				vPart objItem = new vPart(dr) { mySQLObject = database };
				objvParts.Add(objItem);
			}
			return objvParts;
		}

		/// <summary>
		/// Creates a valid SQLInsert string that matches the values in this object. Only Dirty fields are 
        /// inserted into this InsertString.
		/// </summary>
		/// <returns>SQLInsert string that matches this object</returns>
		public string CreateInsert()
		{
			// Lists only columns whose dirty flag is raised. Unflagged columns are left to the
			// database. Example: with only Sku = "AB'C" and IsActive = true set, the result is
			// "INSERT INTO vPart(SKU,IsActive) VALUES ('AB''C',1)". Column names and values are
			// appended in the same order, so they stay aligned.
			string strSQLinsert = "INSERT INTO vPart";
			string strSQLcolumns = "(";
			string strSQLvalues = " VALUES (";
			// The delimiter doubles as the "anything added" marker. It is empty until the first
			// column, then a comma, and at the end it decides whether any statement is returned.
			string strSQLdelimiter = "";
			if (PartIdDirty)
			{
				strSQLcolumns += $"{strSQLdelimiter}PartId";
								strSQLvalues += $"{strSQLdelimiter}{_PartId}";
				strSQLdelimiter = ",";
			}
			if (PartNameDirty)
			{
				strSQLcolumns += $"{strSQLdelimiter}PartName";
				string strPartName = PartName;
				// Single quotes are doubled so the value stays inside its SQL literal. PartName is
				// escaped without a null check, so it must be non-null when its flag is raised.
				// The other string columns below go to NULL instead.
				strPartName = strPartName.Replace("'", "''");
				strSQLvalues += $"{strSQLdelimiter}'{strPartName}'";
				strSQLdelimiter = ",";
			}
			if (DescriptionDirty)
			{
				strSQLcolumns += $"{strSQLdelimiter}Description";
				string strDescription = Description;
				// The null-conditional Replace keeps a null Description null, and the next line
				// writes SQL NULL rather than quoted text.
				strDescription = strDescription?.Replace("'", "''");
				strSQLvalues += strDescription == null ? $"{strSQLdelimiter}null" : $"{strSQLdelimiter}'{strDescription}'";
				strSQLdelimiter = ",";
			}
			if (SkuDirty)
			{
				strSQLcolumns += $"{strSQLdelimiter}SKU";
				string strSKU = Sku;
				strSKU = strSKU?.Replace("'", "''");
				strSQLvalues += strSKU == null ? $"{strSQLdelimiter}null" : $"{strSQLdelimiter}'{strSKU}'";
				strSQLdelimiter = ",";
			}
			if (UnitDirty)
			{
				strSQLcolumns += $"{strSQLdelimiter}Unit";
				string strUnit = Unit;
				strUnit = strUnit?.Replace("'", "''");
				strSQLvalues += strUnit == null ? $"{strSQLdelimiter}null" : $"{strSQLdelimiter}'{strUnit}'";
				strSQLdelimiter = ",";
			}
			if (RootIdDirty)
			{
				strSQLcolumns += $"{strSQLdelimiter}RootId";
				if (_RootId == null)
				{
					strSQLvalues += $"{strSQLdelimiter}null";
				}
				else
				{
					strSQLvalues += $"{strSQLdelimiter}{_RootId}";
				}
				strSQLdelimiter = ",";
			}
			if (PartLifeStateIdDirty)
			{
				strSQLcolumns += $"{strSQLdelimiter}PartLifeStateId";
				if (_PartLifeStateId == null)
				{
					strSQLvalues += $"{strSQLdelimiter}null";
				}
				else
				{
					strSQLvalues += $"{strSQLdelimiter}{_PartLifeStateId}";
				}
				strSQLdelimiter = ",";
			}
			if (PartStateIdDirty)
			{
				strSQLcolumns += $"{strSQLdelimiter}PartStateId";
								strSQLvalues += $"{strSQLdelimiter}{_PartStateId}";
				strSQLdelimiter = ",";
			}
			if (RefurbishRequiredByWorkerIdDirty)
			{
				strSQLcolumns += $"{strSQLdelimiter}RefurbishRequiredByWorkerId";
				if (_RefurbishRequiredByWorkerId == null)
				{
					strSQLvalues += $"{strSQLdelimiter}null";
				}
				else
				{
					strSQLvalues += $"{strSQLdelimiter}{_RefurbishRequiredByWorkerId}";
				}
				strSQLdelimiter = ",";
			}
			if (RefurbishRequiredDateDirty)
			{
				strSQLcolumns += $"{strSQLdelimiter}RefurbishRequiredDate";
				if (_RefurbishRequiredDate == null)
				{
					strSQLvalues += $"{strSQLdelimiter}null";
				}
				else
				{
					// Dates are written as quoted text in the fixed pattern year-month-day, a
					// literal T, then hours, minutes, seconds and milliseconds. The invariant
					// culture keeps the digits and separators unaffected by the machine's culture.
					// No time-zone offset is written.
					strSQLvalues += $"{strSQLdelimiter}'{_RefurbishRequiredDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
				}
				strSQLdelimiter = ",";
			}
			if (DepartureDateDirty)
			{
				strSQLcolumns += $"{strSQLdelimiter}DepartureDate";
				if (_DepartureDate == null)
				{
					strSQLvalues += $"{strSQLdelimiter}null";
				}
				else
				{
					strSQLvalues += $"{strSQLdelimiter}'{_DepartureDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
				}
				strSQLdelimiter = ",";
			}
			if (EstimatedArrivalDateDirty)
			{
				strSQLcolumns += $"{strSQLdelimiter}EstimatedArrivalDate";
				if (_EstimatedArrivalDate == null)
				{
					strSQLvalues += $"{strSQLdelimiter}null";
				}
				else
				{
					strSQLvalues += $"{strSQLdelimiter}'{_EstimatedArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
				}
				strSQLdelimiter = ",";
			}
			if (ArrivalDateDirty)
			{
				strSQLcolumns += $"{strSQLdelimiter}ArrivalDate";
				if (_ArrivalDate == null)
				{
					strSQLvalues += $"{strSQLdelimiter}null";
				}
				else
				{
					strSQLvalues += $"{strSQLdelimiter}'{_ArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
				}
				strSQLdelimiter = ",";
			}
			if (CommentsDirty)
			{
				strSQLcolumns += $"{strSQLdelimiter}Comments";
				string strComments = Comments;
				strComments = strComments?.Replace("'", "''");
				strSQLvalues += strComments == null ? $"{strSQLdelimiter}null" : $"{strSQLdelimiter}'{strComments}'";
				strSQLdelimiter = ",";
			}
			if (IsActiveDirty)
			{
				strSQLcolumns += $"{strSQLdelimiter}IsActive";
								// The bool becomes 1 or 0 so it fits a numeric or bit column.
								strSQLvalues += $"{strSQLdelimiter}{(_IsActive ? 1 : 0)}";
				strSQLdelimiter = ",";
			}
			if (ComponentTypeIdsDirty)
			{
				strSQLcolumns += $"{strSQLdelimiter}ComponentTypeIds";
				string strComponentTypeIds = ComponentTypeIds;
				strComponentTypeIds = strComponentTypeIds?.Replace("'", "''");
				strSQLvalues += strComponentTypeIds == null ? $"{strSQLdelimiter}null" : $"{strSQLdelimiter}'{strComponentTypeIds}'";
				strSQLdelimiter = ",";
			}
			if (IsTrackedDirty)
			{
				strSQLcolumns += $"{strSQLdelimiter}IsTracked";
				if (_IsTracked == null)
				{
					strSQLvalues += $"{strSQLdelimiter}null";
				}
				else
				{
					strSQLvalues += $"{strSQLdelimiter}{_IsTracked}";
				}
				strSQLdelimiter = ",";
			}
			if (VendorDirty)
			{
				strSQLcolumns += $"{strSQLdelimiter}Vendor";
				string strVendor = Vendor;
				strVendor = strVendor?.Replace("'", "''");
				strSQLvalues += strVendor == null ? $"{strSQLdelimiter}null" : $"{strSQLdelimiter}'{strVendor}'";
				strSQLdelimiter = ",";
			}
			if (RefurbishVendorDirty)
			{
				strSQLcolumns += $"{strSQLdelimiter}RefurbishVendor";
				string strRefurbishVendor = RefurbishVendor;
				strRefurbishVendor = strRefurbishVendor?.Replace("'", "''");
				strSQLvalues += strRefurbishVendor == null ? $"{strSQLdelimiter}null" : $"{strSQLdelimiter}'{strRefurbishVendor}'";
				strSQLdelimiter = ",";
			}
			// With no column flagged, an empty string is returned instead of a statement with
			// empty lists. Insert checks for this and skips the database call.
			if (strSQLdelimiter.Length == 0) return "";
			strSQLinsert += strSQLcolumns + ")";
			strSQLinsert += strSQLvalues + ")";
			return strSQLinsert;
		}

		/// <summary>
		/// Inserts this vPart Object into the passed in databse
		/// </summary>
		/// <param name="database">Database object from Layer 2 (SQLObject).</param>
		/// <returns></returns>
		public InsertResults Insert(Database database)
		{
			InsertResults insertResult = null;
			// An empty statement means nothing was flagged. insertResult then stays null, and
			// callers must handle a null result as well as a zero RowCount.
			string sqlInsert = CreateInsert();
			if (sqlInsert.Length > 0)
			{
				insertResult = database.ExecuteInsert(sqlInsert);
				if (insertResult != null && insertResult.RowCount > 0)
				{
					// Only after at least one row is reported inserted are the flags cleared and
					// the _ORIG copies rebased to the stored values. After a failure the flags
					// stay raised, so a retry sends the same columns again.
					dirty = false;
					PartIdDirty = false;
					PartNameDirty = false;
					DescriptionDirty = false;
					SkuDirty = false;
					UnitDirty = false;
					RootIdDirty = false;
					PartLifeStateIdDirty = false;
					PartStateIdDirty = false;
					RefurbishRequiredByWorkerIdDirty = false;
					RefurbishRequiredDateDirty = false;
					DepartureDateDirty = false;
					EstimatedArrivalDateDirty = false;
					ArrivalDateDirty = false;
					CommentsDirty = false;
					IsActiveDirty = false;
					ComponentTypeIdsDirty = false;
					IsTrackedDirty = false;
					VendorDirty = false;
					RefurbishVendorDirty = false;
					_Description_ORIG = _Description;
					_SKU_ORIG = _SKU;
					_Unit_ORIG = _Unit;
					_RootId_ORIG = _RootId;
					_PartLifeStateId_ORIG = _PartLifeStateId;
					_RefurbishRequiredByWorkerId_ORIG = _RefurbishRequiredByWorkerId;
					_RefurbishRequiredDate_ORIG = _RefurbishRequiredDate;
					_DepartureDate_ORIG = _DepartureDate;
					_EstimatedArrivalDate_ORIG = _EstimatedArrivalDate;
					_ArrivalDate_ORIG = _ArrivalDate;
					_Comments_ORIG = _Comments;
					_IsActive_ORIG = _IsActive;
					_ComponentTypeIds_ORIG = _ComponentTypeIds;
					_IsTracked_ORIG = _IsTracked;
					_Vendor_ORIG = _Vendor;
					_RefurbishVendor_ORIG = _RefurbishVendor;
					_PartId_ORIG = _PartId;
					_PartName_ORIG = _PartName;
					_PartStateId_ORIG = _PartStateId;
				}
			}
			return insertResult;
		}

		/// <summary>
		/// Inserts this vPart Object into the same databse that it was created with. 
        ///Will throw an Exception if this object was not created with a Database object, or if the Database object is now closed.
		/// </summary>
		public InsertResults Insert()
		{
			InsertResults insertResult = null;
			// Requires the handle attached at construction. Without it this throws instead of
			// returning null.
			if (mySQLObject != null)
			{
				insertResult = Insert(mySQLObject);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}
			return insertResult;
		}


		/// <summary>
		/// Creates a valid SQL Update string that matches this vPart Object.  If this object has not been changed, 
        /// then the resulting string will be blank.
		/// </summary>
		public string CreateUpdate()
		{
			string strSQLupdate = "";
			// Starts by lowering the record flag and raises it again for each flagged column. If
			// no column is flagged the text is blanked, and the record flag stays lowered as a
			// side effect. The statement has no WHERE clause, so when run it sets the flagged
			// columns on every row of vPart.
			if (dirty)
			{
				dirty = false;
				string strDelimiter = "";
				string strUpdateClause = "";
				strSQLupdate = "UPDATE vPart SET ";
				if (PartIdDirty)
				{
					dirty = true;
					strUpdateClause = $"{strDelimiter}PartId = {_PartId}";
					strDelimiter = ",";
					strSQLupdate += strUpdateClause;
				}
				if (PartNameDirty)
				{
					dirty = true;
					// PartName equal to Constants.UNDEFINEDSTRING is written as SQL NULL. Any
					// other value is escaped and quoted. The other string columns test for null
					// instead.
					if (_PartName == Constants.UNDEFINEDSTRING)
					{
						strUpdateClause = $"{strDelimiter}PartName = NULL";
					}
					else
					{
						string strPartName = PartName;
						strPartName = strPartName.Replace("'", "''");
						strUpdateClause = $"{strDelimiter}PartName = '{strPartName}'";
					}
					strDelimiter = ",";
					strSQLupdate += strUpdateClause;
				}
				if (DescriptionDirty)
				{
					dirty = true;
					if (_Description == null)
					{
						strUpdateClause = $"{strDelimiter}Description = NULL";
					}
					else
					{
						string strDescription = Description;
						strDescription = strDescription.Replace("'", "''");
						strUpdateClause = $"{strDelimiter}Description = '{strDescription}'";
					}
					strDelimiter = ",";
					strSQLupdate += strUpdateClause;
				}
				if (SkuDirty)
				{
					dirty = true;
					if (_SKU == null)
					{
						strUpdateClause = $"{strDelimiter}SKU = NULL";
					}
					else
					{
						string strSKU = Sku;
						strSKU = strSKU.Replace("'", "''");
						strUpdateClause = $"{strDelimiter}SKU = '{strSKU}'";
					}
					strDelimiter = ",";
					strSQLupdate += strUpdateClause;
				}
				if (UnitDirty)
				{
					dirty = true;
					if (_Unit == null)
					{
						strUpdateClause = $"{strDelimiter}Unit = NULL";
					}
					else
					{
						string strUnit = Unit;
						strUnit = strUnit.Replace("'", "''");
						strUpdateClause = $"{strDelimiter}Unit = '{strUnit}'";
					}
					strDelimiter = ",";
					strSQLupdate += strUpdateClause;
				}
				if (RootIdDirty)
				{
					dirty = true;
					if (_RootId == null)
					{
						strUpdateClause = $"{strDelimiter}RootId = NULL";
					}
					else
					{
						strUpdateClause = $"{strDelimiter}RootId = {_RootId}";
					}
					strDelimiter = ",";
					strSQLupdate += strUpdateClause;
				}
				if (PartLifeStateIdDirty)
				{
					dirty = true;
					if (_PartLifeStateId == null)
					{
						strUpdateClause = $"{strDelimiter}PartLifeStateId = NULL";
					}
					else
					{
						strUpdateClause = $"{strDelimiter}PartLifeStateId = {_PartLifeStateId}";
					}
					strDelimiter = ",";
					strSQLupdate += strUpdateClause;
				}
				if (PartStateIdDirty)
				{
					dirty = true;
					strUpdateClause = $"{strDelimiter}PartStateId = {_PartStateId}";
					strDelimiter = ",";
					strSQLupdate += strUpdateClause;
				}
				if (RefurbishRequiredByWorkerIdDirty)
				{
					dirty = true;
					if (_RefurbishRequiredByWorkerId == null)
					{
						strUpdateClause = $"{strDelimiter}RefurbishRequiredByWorkerId = NULL";
					}
					else
					{
						strUpdateClause = $"{strDelimiter}RefurbishRequiredByWorkerId = {_RefurbishRequiredByWorkerId}";
					}
					strDelimiter = ",";
					strSQLupdate += strUpdateClause;
				}
				if (RefurbishRequiredDateDirty)
				{
					dirty = true;
					if (_RefurbishRequiredDate == null)
					{
						strUpdateClause = $"{strDelimiter}RefurbishRequiredDate = NULL";
					}
					else
					{
						strUpdateClause = $"{strDelimiter}RefurbishRequiredDate = '{_RefurbishRequiredDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
					}
					strDelimiter = ",";
					strSQLupdate += strUpdateClause;
				}
				if (DepartureDateDirty)
				{
					dirty = true;
					if (_DepartureDate == null)
					{
						strUpdateClause = $"{strDelimiter}DepartureDate = NULL";
					}
					else
					{
						strUpdateClause = $"{strDelimiter}DepartureDate = '{_DepartureDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
					}
					strDelimiter = ",";
					strSQLupdate += strUpdateClause;
				}
				if (EstimatedArrivalDateDirty)
				{
					dirty = true;
					if (_EstimatedArrivalDate == null)
					{
						strUpdateClause = $"{strDelimiter}EstimatedArrivalDate = NULL";
					}
					else
					{
						strUpdateClause = $"{strDelimiter}EstimatedArrivalDate = '{_EstimatedArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
					}
					strDelimiter = ",";
					strSQLupdate += strUpdateClause;
				}
				if (ArrivalDateDirty)
				{
					dirty = true;
					if (_ArrivalDate == null)
					{
						strUpdateClause = $"{strDelimiter}ArrivalDate = NULL";
					}
					else
					{
						strUpdateClause = $"{strDelimiter}ArrivalDate = '{_ArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
					}
					strDelimiter = ",";
					strSQLupdate += strUpdateClause;
				}
				if (CommentsDirty)
				{
					dirty = true;
					if (_Comments == null)
					{
						strUpdateClause = $"{strDelimiter}Comments = NULL";
					}
					else
					{
						string strComments = Comments;
						strComments = strComments.Replace("'", "''");
						strUpdateClause = $"{strDelimiter}Comments = '{strComments}'";
					}
					strDelimiter = ",";
					strSQLupdate += strUpdateClause;
				}
				if (IsActiveDirty)
				{
					dirty = true;
					strUpdateClause = $"{strDelimiter}IsActive = {(_IsActive ? 1 : 0)}";
					strDelimiter = ",";
					strSQLupdate += strUpdateClause;
				}
				if (ComponentTypeIdsDirty)
				{
					dirty = true;
					if (_ComponentTypeIds == null)
					{
						strUpdateClause = $"{strDelimiter}ComponentTypeIds = NULL";
					}
					else
					{
						string strComponentTypeIds = ComponentTypeIds;
						strComponentTypeIds = strComponentTypeIds.Replace("'", "''");
						strUpdateClause = $"{strDelimiter}ComponentTypeIds = '{strComponentTypeIds}'";
					}
					strDelimiter = ",";
					strSQLupdate += strUpdateClause;
				}
				if (IsTrackedDirty)
				{
					dirty = true;
					if (_IsTracked == null)
					{
						strUpdateClause = $"{strDelimiter}IsTracked = NULL";
					}
					else
					{
						strUpdateClause = $"{strDelimiter}IsTracked = {_IsTracked}";
					}
					strDelimiter = ",";
					strSQLupdate += strUpdateClause;
				}
				if (VendorDirty)
				{
					dirty = true;
					if (_Vendor == null)
					{
						strUpdateClause = $"{strDelimiter}Vendor = NULL";
					}
					else
					{
						string strVendor = Vendor;
						strVendor = strVendor.Replace("'", "''");
						strUpdateClause = $"{strDelimiter}Vendor = '{strVendor}'";
					}
					strDelimiter = ",";
					strSQLupdate += strUpdateClause;
				}
				if (RefurbishVendorDirty)
				{
					dirty = true;
					if (_RefurbishVendor == null)
					{
						strUpdateClause = $"{strDelimiter}RefurbishVendor = NULL";
					}
					else
					{
						string strRefurbishVendor = RefurbishVendor;
						strRefurbishVendor = strRefurbishVendor.Replace("'", "''");
						strUpdateClause = $"{strDelimiter}RefurbishVendor = '{strRefurbishVendor}'";
					}
					strDelimiter = ",";
					strSQLupdate += strUpdateClause;
				}
			}
			// With nothing flagged, dirty is false here and the partial "UPDATE vPart SET " text
			// is discarded, so callers see an empty string.
			if (!dirty)
			{
				strSQLupdate = "";
			}
			return strSQLupdate;
		}

		/// <summary>
		/// Runs an Update without a where clause. Updates all Dirty fields.
		/// </summary>
		/// <param name="database">Database object from Layer 2.</param>
		/// <returns>true if the operation was succesful, otherwise false.</returns>
		public bool UpdateNoWhereClause(Database database)
		{
			bool success = true;
			// An empty statement counts as success, so this returns true without touching the
			// database when nothing is flagged.
			string sqlUpdate = CreateUpdate();
			if (sqlUpdate.Length > 0)
			{
				// Success means the database reported at least one affected row. An empty vPart
				// therefore gives false, and the flags stay raised.
				success = database.ExecuteUpdate(sqlUpdate) > 0;
				if (success)
				{
					dirty = false;
					PartIdDirty = false;
					PartNameDirty = false;
					DescriptionDirty = false;
					SkuDirty = false;
					UnitDirty = false;
					RootIdDirty = false;
					PartLifeStateIdDirty = false;
					PartStateIdDirty = false;
					RefurbishRequiredByWorkerIdDirty = false;
					RefurbishRequiredDateDirty = false;
					DepartureDateDirty = false;
					EstimatedArrivalDateDirty = false;
					ArrivalDateDirty = false;
					CommentsDirty = false;
					IsActiveDirty = false;
					ComponentTypeIdsDirty = false;
					IsTrackedDirty = false;
					VendorDirty = false;
					RefurbishVendorDirty = false;
					_Description_ORIG = _Description;
					_SKU_ORIG = _SKU;
					_Unit_ORIG = _Unit;
					_RootId_ORIG = _RootId;
					_PartLifeStateId_ORIG = _PartLifeStateId;
					_RefurbishRequiredByWorkerId_ORIG = _RefurbishRequiredByWorkerId;
					_RefurbishRequiredDate_ORIG = _RefurbishRequiredDate;
					_DepartureDate_ORIG = _DepartureDate;
					_EstimatedArrivalDate_ORIG = _EstimatedArrivalDate;
					_ArrivalDate_ORIG = _ArrivalDate;
					_Comments_ORIG = _Comments;
					_IsActive_ORIG = _IsActive;
					_ComponentTypeIds_ORIG = _ComponentTypeIds;
					_IsTracked_ORIG = _IsTracked;
					_Vendor_ORIG = _Vendor;
					_RefurbishVendor_ORIG = _RefurbishVendor;
					_PartId_ORIG = _PartId;
					_PartName_ORIG = _PartName;
					_PartStateId_ORIG = _PartStateId;
				}
			}
			return success;
		}

		/// <summary>
		/// Runs an Update without a where clause, 
        /// Updates all Dirty fields. Uses the DB object passed into 
        /// the constructor.
		/// </summary>
		/// <returns>true if the operation was succesful, otherwise false.</returns>
		public bool UpdateNoWhereClause()
		{
			bool success = false;
			// Uses the handle attached at construction and throws when there is none.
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
		/// Forces an Update based on a where clause instead of the Primary Key, updates all changed fields.
		/// </summary>
		/// <param name="database">Database object from Layer 2.</param>
		/// <param name="where">A valid SQL where clause</param>
		/// <returns>true if the operation was succesful, otherwise false.</returns>
		public bool Update(Database database, string where)
		{
			bool success = true;
			string stringDelimiter = "";
			string update = "";
			string sqlUpdate = "UPDATE vPart SET ";
			// Unlike CreateUpdate, this ignores the dirty flags and compares each value with its
			// _ORIG copy. A column set back to its original value is skipped. Nullable values
			// compare as lifted values, so null against null counts as unchanged and null against
			// a value counts as changed.
			if (_PartId != _PartId_ORIG)
			{
				update = $"{stringDelimiter}PartId = {_PartId}";
				stringDelimiter = ",";
				sqlUpdate += update;
			}
			if (_PartName != _PartName_ORIG)
			{
				// PartName is always quoted here, with no mapping of Constants.UNDEFINEDSTRING to
				// NULL as CreateUpdate does. It must be non-null whenever it differs from its
				// _ORIG copy.
				string strPartName = PartName;
				strPartName = strPartName.Replace("'", "''");
				update = $"{stringDelimiter}PartName = '{strPartName}'";
				stringDelimiter = ",";
				sqlUpdate += update;
			}
			if (_Description != _Description_ORIG)
			{
				string strDescription = Description;
				strDescription = strDescription?.Replace("'", "''");
				update = strDescription == null ? $"{stringDelimiter}Description = NULL" : $"{stringDelimiter}Description = '{strDescription}'";
				stringDelimiter = ",";
				sqlUpdate += update;
			}
			if (_SKU != _SKU_ORIG)
			{
				string strSKU = Sku;
				strSKU = strSKU?.Replace("'", "''");
				update = strSKU == null ? $"{stringDelimiter}SKU = NULL" : $"{stringDelimiter}SKU = '{strSKU}'";
				stringDelimiter = ",";
				sqlUpdate += update;
			}
			if (_Unit != _Unit_ORIG)
			{
				string strUnit = Unit;
				strUnit = strUnit?.Replace("'", "''");
				update = strUnit == null ? $"{stringDelimiter}Unit = NULL" : $"{stringDelimiter}Unit = '{strUnit}'";
				stringDelimiter = ",";
				sqlUpdate += update;
			}
			if (_RootId != _RootId_ORIG)
			{
				// A null int? becomes the literal NULL and any other value becomes its digits.
				// Example: RootId 42 gives "RootId = 42".
				update = $"{stringDelimiter}RootId = {_RootId?.ToString() ?? "NULL"}";
				stringDelimiter = ",";
				sqlUpdate += update;
			}
			if (_PartLifeStateId != _PartLifeStateId_ORIG)
			{
				update = $"{stringDelimiter}PartLifeStateId = {_PartLifeStateId?.ToString() ?? "NULL"}";
				stringDelimiter = ",";
				sqlUpdate += update;
			}
			if (_PartStateId != _PartStateId_ORIG)
			{
				update = $"{stringDelimiter}PartStateId = {_PartStateId}";
				stringDelimiter = ",";
				sqlUpdate += update;
			}
			if (_RefurbishRequiredByWorkerId != _RefurbishRequiredByWorkerId_ORIG)
			{
				update = $"{stringDelimiter}RefurbishRequiredByWorkerId = {_RefurbishRequiredByWorkerId?.ToString() ?? "NULL"}";
				stringDelimiter = ",";
				sqlUpdate += update;
			}
			if (_RefurbishRequiredDate != _RefurbishRequiredDate_ORIG)
			{
				update = _RefurbishRequiredDate == null ? $"{stringDelimiter}RefurbishRequiredDate = NULL" : $"{stringDelimiter}RefurbishRequiredDate = '{_RefurbishRequiredDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
				stringDelimiter = ",";
				sqlUpdate += update;
			}
			if (_DepartureDate != _DepartureDate_ORIG)
			{
				update = _DepartureDate == null ? $"{stringDelimiter}DepartureDate = NULL" : $"{stringDelimiter}DepartureDate = '{_DepartureDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
				stringDelimiter = ",";
				sqlUpdate += update;
			}
			if (_EstimatedArrivalDate != _EstimatedArrivalDate_ORIG)
			{
				update = _EstimatedArrivalDate == null ? $"{stringDelimiter}EstimatedArrivalDate = NULL" : $"{stringDelimiter}EstimatedArrivalDate = '{_EstimatedArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
				stringDelimiter = ",";
				sqlUpdate += update;
			}
			if (_ArrivalDate != _ArrivalDate_ORIG)
			{
				update = _ArrivalDate == null ? $"{stringDelimiter}ArrivalDate = NULL" : $"{stringDelimiter}ArrivalDate = '{_ArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
				stringDelimiter = ",";
				sqlUpdate += update;
			}
			if (_Comments != _Comments_ORIG)
			{
				string strComments = Comments;
				strComments = strComments?.Replace("'", "''");
				update = strComments == null ? $"{stringDelimiter}Comments = NULL" : $"{stringDelimiter}Comments = '{strComments}'";
				stringDelimiter = ",";
				sqlUpdate += update;
			}
			if (_IsActive != _IsActive_ORIG)
			{
				update = $"{stringDelimiter}IsActive = {(_IsActive ? 1 : 0)}";
				stringDelimiter = ",";
				sqlUpdate += update;
			}
			if (_ComponentTypeIds != _ComponentTypeIds_ORIG)
			{
				string strComponentTypeIds = ComponentTypeIds;
				strComponentTypeIds = strComponentTypeIds?.Replace("'", "''");
				update = strComponentTypeIds == null ? $"{stringDelimiter}ComponentTypeIds = NULL" : $"{stringDelimiter}ComponentTypeIds = '{strComponentTypeIds}'";
				stringDelimiter = ",";
				sqlUpdate += update;
			}
			if (_IsTracked != _IsTracked_ORIG)
			{
				update = $"{stringDelimiter}IsTracked = {_IsTracked?.ToString() ?? "NULL"}";
				stringDelimiter = ",";
				sqlUpdate += update;
			}
			if (_Vendor != _Vendor_ORIG)
			{
				string strVendor = Vendor;
				strVendor = strVendor?.Replace("'", "''");
				update = strVendor == null ? $"{stringDelimiter}Vendor = NULL" : $"{stringDelimiter}Vendor = '{strVendor}'";
				stringDelimiter = ",";
				sqlUpdate += update;
			}
			if (_RefurbishVendor != _RefurbishVendor_ORIG)
			{
				string strRefurbishVendor = RefurbishVendor;
				strRefurbishVendor = strRefurbishVendor?.Replace("'", "''");
				update = strRefurbishVendor == null ? $"{stringDelimiter}RefurbishVendor = NULL" : $"{stringDelimiter}RefurbishVendor = '{strRefurbishVendor}'";
				stringDelimiter = ",";
				sqlUpdate += update;
			}
			// Adds the WHERE keyword unless the caller already wrote it, matched
			// case-insensitively after leading spaces. Example: "PartId = 5" becomes " WHERE
			// PartId = 5", while "where PartId = 5" is kept after a space. An empty or blank where
			// adds no condition, so the update applies to every row.
			sqlUpdate += (string.IsNullOrWhiteSpace(where) || where.TrimStart().StartsWith("WHERE", StringComparison.OrdinalIgnoreCase)) ? " " : " WHERE ";
			sqlUpdate += where;
			// If no value differs from its _ORIG copy, no statement is run and the result stays
			// true.
			if (stringDelimiter.Length > 0)
			{
				success = database.ExecuteUpdate(sqlUpdate) > 0;
				if (success)
				{
					// Only the _ORIG copies are rebased. The dirty flags are left as they were, so
					// a later CreateUpdate or UpdateNoWhereClause still writes the columns whose
					// flags were raised before this call.
					_PartId_ORIG = _PartId;
					_PartName_ORIG = _PartName;
					_Description_ORIG = _Description;
					_SKU_ORIG = _SKU;
					_Unit_ORIG = _Unit;
					_RootId_ORIG = _RootId;
					_PartLifeStateId_ORIG = _PartLifeStateId;
					_PartStateId_ORIG = _PartStateId;
					_RefurbishRequiredByWorkerId_ORIG = _RefurbishRequiredByWorkerId;
					_RefurbishRequiredDate_ORIG = _RefurbishRequiredDate;
					_DepartureDate_ORIG = _DepartureDate;
					_EstimatedArrivalDate_ORIG = _EstimatedArrivalDate;
					_ArrivalDate_ORIG = _ArrivalDate;
					_Comments_ORIG = _Comments;
					_IsActive_ORIG = _IsActive;
					_ComponentTypeIds_ORIG = _ComponentTypeIds;
					_IsTracked_ORIG = _IsTracked;
					_Vendor_ORIG = _Vendor;
					_RefurbishVendor_ORIG = _RefurbishVendor;
				}
			}
			return success;
		}
		/// <summary>
		/// First counts the rows in vPart. 
		/// If any row is found, an update is called. If no row is found, an insert is performed. 
		/// </summary>
		/// <param name="database">Database object from Layer 2.</param>
		/// <returns>InsertResults if the result is an Insert operation.</returns>
		public InsertResults InsertOrUpdateNoWhereClause(Database database)
		{
			InsertResults insertResult = null;
			bool insertFlag = true;
			// Decides between insert and update by counting all rows of vPart, with no key. An
			// empty view gets an insert, and any existing row gets an update without a WHERE
			// clause. If the count query returns no row, the insert path is taken.
			string strSQL = $"SELECT COUNT(*) FROM vPart ";
			DataTable dt = database.ExecuteSelect(strSQL);
			if (dt.Rows.Count > 0)
			{
				insertFlag = Convert.ToInt32(dt.Rows[0][0]) == 0;
			}
			if (insertFlag)
			{
				insertResult = Insert(database);
				if (insertResult != null) insertResult.IdentityValid();
				if (insertResult != null && insertResult.RowCount > 0)
				{
					dirty = false;
				}
			}
			else
			{
				// The update outcome is wrapped in InsertResults, built with 1 on success and 0
				// otherwise, so both paths return the same type. An update with nothing flagged
				// counts as success.
				if (UpdateNoWhereClause(database))
				{
					insertResult = new InsertResults(1);
					dirty = false;
				}
				else
				{
					insertResult = new InsertResults(0);
				}
			}
			return insertResult;
		}

		/// <summary>
		/// Same as InsertOrUpdateNoWhereClause(database), but uses the database object passed in
		/// the constructor.
		/// </summary>
		/// <returns>InsertResults if the result is an Insert operation</returns>
		public InsertResults InsertOrUpdateNoWhereClause()
		{
			// Uses the handle attached at construction and throws when there is none.
			InsertResults insertResult = null;
			if (mySQLObject != null)
			{
				insertResult = InsertOrUpdateNoWhereClause(mySQLObject);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}
			return insertResult;
		}

		/// <summary>
		/// Creates a valid SQL Delete string to remove this vPart from the database based on it's 
        /// primary key.
		/// </summary>
		/// <returns>SQL Delete string; throws an exception if there is no unique key.</returns>
		public string CreateDelete()
		{
			// where starts empty and nothing fills it, so the check always throws with the
			// no-unique-key message. The DELETE text is never returned.
			string sqlDelete = "DELETE FROM vPart ";
			string where = "";
			if (where.Length == 0)
			{
				throw new Exception("No unique key exists for this table.  Cannot call CreateDelete");
			}
			return sqlDelete;
		}

		/// <summary>
		/// Deletes the existing vPart from the database using the string from CreateDelete.
		/// </summary>
		/// <param name="database">Database object from Layer 2.</param>
		/// <returns>true if update succeeded, otherwise false.</returns>
		public bool DeleteNoWhereClause(Database database)
		{
			bool success = true;
			// The exception from CreateDelete propagates from here, so no DELETE is sent.
			string sqlDelete = CreateDelete();
			if (sqlDelete.Length > 0)
			{
				success = database.ExecuteDelete(sqlDelete) > 0;
			}
			return success;
		}

		/// <summary>
		/// Deletes a single vPart using its primary key.  Uses the database object passed in 
	    /// on the constructor. Will throw an exception if there is no database object.
		/// </summary>
		/// <returns>true if the operation was succesful, otherwise false.</returns>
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
		/// Deletes rows from the table that match the supplied where clause
		/// </summary>
		/// <param name="database">Database object from Layer 2.</param>
		/// <param name="where">valid SQL where clause to determine which rows to delete.</param>
		/// <returns>true if the operation was succesful, otherwise false.</returns>
		public static bool Delete(Database database, string where)
		{
			bool success = true;
			// where is inserted verbatim after the WHERE keyword, so callers pass only the
			// condition. Example: "PartId = 5" gives "DELETE FROM vPart WHERE PartId = 5". The
			// statement is never empty, so it always runs, and zero deleted rows gives false.
			string sqlDelete = $"DELETE FROM vPart WHERE {where}";
			if (sqlDelete.Length > 0)
			{
				success = database.ExecuteDelete(sqlDelete) > 0;
			}
			return success;
		}

		/// <summary>
		/// Deletes a row from the table that match the supplied where clause.  
	    /// Uses the database object passed in on the constructor. Will throw an exception if 
        /// there is no database object.
		/// </summary>
		/// <param name="where">valid SQL where clause to determine which rows to delete.</param>
		/// <returns>true if the operation was succesful, otherwise false.</returns>
		public bool Delete(string where)
		{
			bool success = false;
			// Uses the handle attached at construction and throws when there is none.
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
    }
}
