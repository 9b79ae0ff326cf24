/*
 * Maps rows of the vPart table or view onto objects and turns their changes back into SQL text
 * that a Database instance runs. Each column is held as a current value, a snapshot of the value
 * last loaded or written, and a per-column dirty flag. Property setters raise that flag and the
 * class-wide dirty field; the constructors fill values and snapshots directly and raise no flag.
 * Rows reach the fields through ResolveColumns and GetAlias, which pick the DataRow column that
 * feeds each property, either inside SelectOne and SelectMany or when a caller passes a row.
 * CreateInsert and CreateUpdate build statements from the flags, while Update(database, where)
 * builds one from snapshot differences; each successful write copies current values into the
 * snapshots, and the overloads without a Database argument use the instance stored by a
 * constructor or Select method.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;

using CommonLibrary;
using CommonLibrary.Database;

namespace SYTENEX.REF.Models
{
	public class vPart
	{
		/// <summary>
		/// Every string setter passes its value through StringExtention.Left with the constant of
		/// the same column, so the value read back can differ from the one assigned. Values loaded
		/// by the constructors skip this step and are stored exactly as the row holds them.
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
		/// Each column has three fields: the current value, an _ORIG copy of the value last loaded,
		/// copied or written, and a flag that only the property setter raises. PartId and
		/// PartStateId start at Constants.UNDEFINEDINT and PartName at Constants.UNDEFINEDSTRING,
		/// and they keep those values whenever the source row lacks the column.
		/// </summary>
		int _PartId = Constants.UNDEFINEDINT;
		int _PartId_ORIG = Constants.UNDEFINEDINT;
		bool PartIdDirty;
		/// <summary>
		/// CreateUpdate compares this field with Constants.UNDEFINEDSTRING and writes NULL on a
		/// match, so the starting value here also serves as the marker for a null PartName in
		/// updates.
		/// </summary>
		string _PartName = Constants.UNDEFINEDSTRING;
		string _PartName_ORIG = Constants.UNDEFINEDSTRING;
		bool PartNameDirty;
		string _Description;
		string _Description_ORIG;
		bool DescriptionDirty;
		string _SKU;
		string _SKU_ORIG;
		bool SkuDirty;
		string _Unit;
		string _Unit_ORIG;
		bool UnitDirty;
		int? _RootId;
		int? _RootId_ORIG;
		bool RootIdDirty;
		int? _PartLifeStateId;
		int? _PartLifeStateId_ORIG;
		bool PartLifeStateIdDirty;
		int _PartStateId = Constants.UNDEFINEDINT;
		int _PartStateId_ORIG = Constants.UNDEFINEDINT;
		bool PartStateIdDirty;
		int? _RefurbishRequiredByWorkerId;
		int? _RefurbishRequiredByWorkerId_ORIG;
		bool RefurbishRequiredByWorkerIdDirty;
		DateTime? _RefurbishRequiredDate;
		DateTime? _RefurbishRequiredDate_ORIG;
		bool RefurbishRequiredDateDirty;
		DateTime? _DepartureDate;
		DateTime? _DepartureDate_ORIG;
		bool DepartureDateDirty;
		DateTime? _EstimatedArrivalDate;
		DateTime? _EstimatedArrivalDate_ORIG;
		bool EstimatedArrivalDateDirty;
		DateTime? _ArrivalDate;
		DateTime? _ArrivalDate_ORIG;
		bool ArrivalDateDirty;
		string _Comments;
		string _Comments_ORIG;
		bool CommentsDirty;
		bool _IsActive;
		bool _IsActive_ORIG;
		bool IsActiveDirty;
		string _ComponentTypeIds;
		string _ComponentTypeIds_ORIG;
		bool ComponentTypeIdsDirty;
		int? _IsTracked;
		int? _IsTracked_ORIG;
		bool IsTrackedDirty;
		string _Vendor;
		string _Vendor_ORIG;
		bool VendorDirty;
		string _RefurbishVendor;
		string _RefurbishVendor_ORIG;
		bool RefurbishVendorDirty;

		#region properties
		/// <summary>
		/// Like every setter below, this one stores the value and raises both the column flag and
		/// the shared dirty field. An assignment counts as a change even when it repeats the
		/// current value, so CreateInsert and CreateUpdate will still include the column.
		/// </summary>
		public int PartId
		{
			get { return _PartId; }
			set
			{
				_PartId = value;
				// CreateUpdate checks this shared flag before any column flag, so a setter that
				// raised only its own flag would leave its column out of the UPDATE.
				dirty = true;
				PartIdDirty = true;
			}
		}

		public string PartName
		{
			get { return _PartName; }
			set
			{
				// The stored name is the result of StringExtention.Left for PartNameMaxLength.
				// That stored value, not the argument, is what the generated SQL writes and what
				// Update compares with the snapshot.
				_PartName = StringExtention.Left(value, PartNameMaxLength);
				dirty = true;
				PartNameDirty = true;
			}
		}

		public string Description
		{
			get { return _Description; }
			set
			{
				_Description = StringExtention.Left(value, DescriptionMaxLength);
				dirty = true;
				DescriptionDirty = true;
			}
		}

		public string Sku
		{
			get { return _SKU; }
			set
			{
				_SKU = StringExtention.Left(value, SkuMaxLength);
				dirty = true;
				SkuDirty = true;
			}
		}

		public string Unit
		{
			get { return _Unit; }
			set
			{
				_Unit = StringExtention.Left(value, UnitMaxLength);
				dirty = true;
				UnitDirty = true;
			}
		}

		/// <summary>
		/// Nullable: assigning null is a real change, and the SQL builders write it as a bare NULL
		/// rather than as a number.
		/// </summary>
		public int? RootId
		{
			get { return _RootId; }
			set
			{
				_RootId = value;
				dirty = true;
				RootIdDirty = true;
			}
		}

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

		/// <summary>
		/// Non-nullable, so unlike the other state and worker ids it is never written as NULL; an
		/// object that was never loaded carries Constants.UNDEFINEDINT here.
		/// </summary>
		public int PartStateId
		{
			get { return _PartStateId; }
			set
			{
				_PartStateId = value;
				dirty = true;
				PartStateIdDirty = true;
			}
		}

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

		public DateTime? RefurbishRequiredDate
		{
			get { return _RefurbishRequiredDate; }
			set
			{
				_RefurbishRequiredDate = value;
				dirty = true;
				RefurbishRequiredDateDirty = true;
			}
		}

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

		public string Comments
		{
			get { return _Comments; }
			set
			{
				_Comments = StringExtention.Left(value, CommentsMaxLength);
				dirty = true;
				CommentsDirty = true;
			}
		}

		/// <summary>
		/// Written to SQL as the digit 1 or 0, never as True or False.
		/// </summary>
		public bool IsActive
		{
			get { return _IsActive; }
			set
			{
				_IsActive = value;
				dirty = true;
				IsActiveDirty = true;
			}
		}

		public string ComponentTypeIds
		{
			get { return _ComponentTypeIds; }
			set
			{
				_ComponentTypeIds = StringExtention.Left(value, ComponentTypeIdsMaxLength);
				dirty = true;
				ComponentTypeIdsDirty = true;
			}
		}

		/// <summary>
		/// Despite the name this is an int?, so whatever integer it holds is written as it stands,
		/// not only 0 or 1.
		/// </summary>
		public int? IsTracked
		{
			get { return _IsTracked; }
			set
			{
				_IsTracked = value;
				dirty = true;
				IsTrackedDirty = true;
			}
		}

		public string Vendor
		{
			get { return _Vendor; }
			set
			{
				_Vendor = StringExtention.Left(value, VendorMaxLength);
				dirty = true;
				VendorDirty = true;
			}
		}

		public string RefurbishVendor
		{
			get { return _RefurbishVendor; }
			set
			{
				_RefurbishVendor = StringExtention.Left(value, RefurbishVendorMaxLength);
				dirty = true;
				RefurbishVendorDirty = true;
			}
		}
		#endregion

		#region object Constructor
		/// <summary>
		/// No Database is stored, and only constructors and the Select methods ever store one, so
		/// an object built here can use only the overloads that take a Database argument.
		/// </summary>
		public vPart()
		{
		}

		/// <summary>
		/// Every column keeps its starting value and no flag is raised, so until a property is
		/// assigned, CreateInsert returns an empty string and Insert does nothing.
		/// </summary>
		public vPart( Database database )
		{
			mySQLObject = database;
		}

		/// <summary>
		/// Values are read through the source's getters and also become this copy's snapshot, so
		/// the copy starts with no pending changes. The source's flags and its own snapshot values
		/// are not carried over, and a later Update on the copy sends only the edits made after
		/// copying.
		/// </summary>
		public vPart(vPart source)
		{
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

			// The copy uses the same Database as the source for its parameterless overloads.
			mySQLObject = source.mySQLObject;
		}

		/// <summary>
		/// Builds an object from one row without storing a Database; SelectOne and SelectMany
		/// attach theirs after calling this. ResolveColumns always returns an entry for every name
		/// in ColumnNames, so each TryGetValue below finds its key.
		/// </summary>
		public vPart(DataRow sourceRow, params Tuple<string,string>[] aliases)
		{
			string field = "";
			Dictionary<string,string> columnNames = ResolveColumns(sourceRow, aliases);
			
			if (columnNames != null)
			{
				// PartId
				columnNames.TryGetValue("PartId", out field);
				// DataColumnCollection returns null for a name the table does not contain, so an
				// absent column leaves the field at its starting value. The snapshot is copied
				// either way, keeping the current and original values equal.
				if( sourceRow.Table.Columns[field] != null)
				{
					// Field<int> throws when the cell holds DBNull, unlike the int?, DateTime? and
					// string reads below, which yield null.
					_PartId = sourceRow.Field<int>(field);
				}
				_PartId_ORIG = _PartId;

				// PartName
				columnNames.TryGetValue("PartName", out field);
				if( sourceRow.Table.Columns[field] != null)
				{
					_PartName = sourceRow.Field<string>(field);
				}
				_PartName_ORIG = _PartName;

				// Description
				columnNames.TryGetValue("Description", out field);
				if( sourceRow.Table.Columns[field] != null)
				{
					_Description = sourceRow.Field<string>(field);
				}
				_Description_ORIG = _Description;

				// SKU
				columnNames.TryGetValue("SKU", out field);
				if( sourceRow.Table.Columns[field] != null)
				{
					_SKU = sourceRow.Field<string>(field);
				}
				_SKU_ORIG = _SKU;

				// Unit
				columnNames.TryGetValue("Unit", out field);
				if( sourceRow.Table.Columns[field] != null)
				{
					_Unit = sourceRow.Field<string>(field);
				}
				_Unit_ORIG = _Unit;

				// RootId
				columnNames.TryGetValue("RootId", out field);
				if( sourceRow.Table.Columns[field] != null)
				{
					// A DBNull cell becomes null here, which Update later writes as NULL if the
					// value then changes.
					_RootId = sourceRow.Field<int?>(field);
				}
				_RootId_ORIG = _RootId;

				// PartLifeStateId
				columnNames.TryGetValue("PartLifeStateId", out field);
				if( sourceRow.Table.Columns[field] != null)
				{
					_PartLifeStateId = sourceRow.Field<int?>(field);
				}
				_PartLifeStateId_ORIG = _PartLifeStateId;

				// PartStateId
				columnNames.TryGetValue("PartStateId", out field);
				if( sourceRow.Table.Columns[field] != null)
				{
					_PartStateId = sourceRow.Field<int>(field);
				}
				_PartStateId_ORIG = _PartStateId;

				// RefurbishRequiredByWorkerId
				columnNames.TryGetValue("RefurbishRequiredByWorkerId", out field);
				if( sourceRow.Table.Columns[field] != null)
				{
					_RefurbishRequiredByWorkerId = sourceRow.Field<int?>(field);
				}
				_RefurbishRequiredByWorkerId_ORIG = _RefurbishRequiredByWorkerId;

				// RefurbishRequiredDate
				columnNames.TryGetValue("RefurbishRequiredDate", out field);
				if( sourceRow.Table.Columns[field] != null)
				{
					_RefurbishRequiredDate = sourceRow.Field<DateTime?>(field);
				}
				_RefurbishRequiredDate_ORIG = _RefurbishRequiredDate;

				// DepartureDate
				columnNames.TryGetValue("DepartureDate", out field);
				if( sourceRow.Table.Columns[field] != null)
				{
					_DepartureDate = sourceRow.Field<DateTime?>(field);
				}
				_DepartureDate_ORIG = _DepartureDate;

				// EstimatedArrivalDate
				columnNames.TryGetValue("EstimatedArrivalDate", out field);
				if( sourceRow.Table.Columns[field] != null)
				{
					_EstimatedArrivalDate = sourceRow.Field<DateTime?>(field);
				}
				_EstimatedArrivalDate_ORIG = _EstimatedArrivalDate;

				// ArrivalDate
				columnNames.TryGetValue("ArrivalDate", out field);
				if( sourceRow.Table.Columns[field] != null)
				{
					_ArrivalDate = sourceRow.Field<DateTime?>(field);
				}
				_ArrivalDate_ORIG = _ArrivalDate;

				// Comments
				columnNames.TryGetValue("Comments", out field);
				if( sourceRow.Table.Columns[field] != null)
				{
					_Comments = sourceRow.Field<string>(field);
				}
				_Comments_ORIG = _Comments;

				// IsActive
				columnNames.TryGetValue("IsActive", out field);
				if( sourceRow.Table.Columns[field] != null)
				{
					// Field<bool> also throws on DBNull, so the IsActive column must hold a value
					// in every row passed in.
					_IsActive = sourceRow.Field<bool>(field);
				}
				_IsActive_ORIG = _IsActive;

				// ComponentTypeIds
				columnNames.TryGetValue("ComponentTypeIds", out field);
				if( sourceRow.Table.Columns[field] != null)
				{
					_ComponentTypeIds = sourceRow.Field<string>(field);
				}
				_ComponentTypeIds_ORIG = _ComponentTypeIds;

				// IsTracked
				columnNames.TryGetValue("IsTracked", out field);
				if( sourceRow.Table.Columns[field] != null)
				{
					// Field<int?> casts the cell to int?, so the column must hold an integer type;
					// a DBNull gives null.
					_IsTracked = sourceRow.Field<int?>(field);
				}
				_IsTracked_ORIG = _IsTracked;

				// Vendor
				columnNames.TryGetValue("Vendor", out field);
				if( sourceRow.Table.Columns[field] != null)
				{
					_Vendor = sourceRow.Field<string>(field);
				}
				_Vendor_ORIG = _Vendor;

				// RefurbishVendor
				columnNames.TryGetValue("RefurbishVendor", out field);
				if( sourceRow.Table.Columns[field] != null)
				{
					_RefurbishVendor = sourceRow.Field<string>(field);
				}
				_RefurbishVendor_ORIG = _RefurbishVendor;
			}
		}
		#endregion

		#region object Constructor for SQL Objects
		/// <summary>
		/// Loads fields the same way as the constructor above and also stores the Database so the
		/// parameterless overloads work. The Database is stored inside the columnNames check,
		/// together with the values.
		/// </summary>
		public vPart(Database database, DataRow sourceRow, params Tuple<string,string>[] aliases)
		{
			string field = "";
			Dictionary<string,string> columnNames = ResolveColumns(sourceRow, aliases);
			
			if (columnNames != null)
			{
				mySQLObject = database;

				// PartId
				columnNames.TryGetValue("PartId", out field);
				if( sourceRow.Table.Columns[field] != null)
				{
					_PartId = sourceRow.Field<int>(field);
				}
				_PartId_ORIG = _PartId;

				// PartName
				columnNames.TryGetValue("PartName", out field);
				if( sourceRow.Table.Columns[field] != null)
				{
					_PartName = sourceRow.Field<string>(field);
				}
				_PartName_ORIG = _PartName;

				// Description
				columnNames.TryGetValue("Description", out field);
				if( sourceRow.Table.Columns[field] != null)
				{
					_Description = sourceRow.Field<string>(field);
				}
				_Description_ORIG = _Description;

				// SKU
				columnNames.TryGetValue("SKU", out field);
				if( sourceRow.Table.Columns[field] != null)
				{
					_SKU = sourceRow.Field<string>(field);
				}
				_SKU_ORIG = _SKU;

				// Unit
				columnNames.TryGetValue("Unit", out field);
				if( sourceRow.Table.Columns[field] != null)
				{
					_Unit = sourceRow.Field<string>(field);
				}
				_Unit_ORIG = _Unit;

				// RootId
				columnNames.TryGetValue("RootId", out field);
				if( sourceRow.Table.Columns[field] != null)
				{
					_RootId = sourceRow.Field<int?>(field);
				}
				_RootId_ORIG = _RootId;

				// PartLifeStateId
				columnNames.TryGetValue("PartLifeStateId", out field);
				if( sourceRow.Table.Columns[field] != null)
				{
					_PartLifeStateId = sourceRow.Field<int?>(field);
				}
				_PartLifeStateId_ORIG = _PartLifeStateId;

				// PartStateId
				columnNames.TryGetValue("PartStateId", out field);
				if( sourceRow.Table.Columns[field] != null)
				{
					_PartStateId = sourceRow.Field<int>(field);
				}
				_PartStateId_ORIG = _PartStateId;

				// RefurbishRequiredByWorkerId
				columnNames.TryGetValue("RefurbishRequiredByWorkerId", out field);
				if( sourceRow.Table.Columns[field] != null)
				{
					_RefurbishRequiredByWorkerId = sourceRow.Field<int?>(field);
				}
				_RefurbishRequiredByWorkerId_ORIG = _RefurbishRequiredByWorkerId;

				// RefurbishRequiredDate
				columnNames.TryGetValue("RefurbishRequiredDate", out field);
				if( sourceRow.Table.Columns[field] != null)
				{
					_RefurbishRequiredDate = sourceRow.Field<DateTime?>(field);
				}
				_RefurbishRequiredDate_ORIG = _RefurbishRequiredDate;

				// DepartureDate
				columnNames.TryGetValue("DepartureDate", out field);
				if( sourceRow.Table.Columns[field] != null)
				{
					_DepartureDate = sourceRow.Field<DateTime?>(field);
				}
				_DepartureDate_ORIG = _DepartureDate;

				// EstimatedArrivalDate
				columnNames.TryGetValue("EstimatedArrivalDate", out field);
				if( sourceRow.Table.Columns[field] != null)
				{
					_EstimatedArrivalDate = sourceRow.Field<DateTime?>(field);
				}
				_EstimatedArrivalDate_ORIG = _EstimatedArrivalDate;

				// ArrivalDate
				columnNames.TryGetValue("ArrivalDate", out field);
				if( sourceRow.Table.Columns[field] != null)
				{
					_ArrivalDate = sourceRow.Field<DateTime?>(field);
				}
				_ArrivalDate_ORIG = _ArrivalDate;

				// Comments
				columnNames.TryGetValue("Comments", out field);
				if( sourceRow.Table.Columns[field] != null)
				{
					_Comments = sourceRow.Field<string>(field);
				}
				_Comments_ORIG = _Comments;

				// IsActive
				columnNames.TryGetValue("IsActive", out field);
				if( sourceRow.Table.Columns[field] != null)
				{
					_IsActive = sourceRow.Field<bool>(field);
				}
				_IsActive_ORIG = _IsActive;

				// ComponentTypeIds
				columnNames.TryGetValue("ComponentTypeIds", out field);
				if( sourceRow.Table.Columns[field] != null)
				{
					_ComponentTypeIds = sourceRow.Field<string>(field);
				}
				_ComponentTypeIds_ORIG = _ComponentTypeIds;

				// IsTracked
				columnNames.TryGetValue("IsTracked", out field);
				if( sourceRow.Table.Columns[field] != null)
				{
					_IsTracked = sourceRow.Field<int?>(field);
				}
				_IsTracked_ORIG = _IsTracked;

				// Vendor
				columnNames.TryGetValue("Vendor", out field);
				if( sourceRow.Table.Columns[field] != null)
				{
					_Vendor = sourceRow.Field<string>(field);
				}
				_Vendor_ORIG = _Vendor;

				// RefurbishVendor
				columnNames.TryGetValue("RefurbishVendor", out field);
				if( sourceRow.Table.Columns[field] != null)
				{
					_RefurbishVendor = sourceRow.Field<string>(field);
				}
				_RefurbishVendor_ORIG = _RefurbishVendor;
			}
		}
		#endregion

		#region public SelectOne
		public static vPart SelectOne(Database database)
		{
			vPart retVal = null;
			// The statement has no WHERE or ORDER BY, so the result is whichever row the database
			// returns first, or null when the view is empty.
			string sql = string.Format("SELECT * FROM vPart");

			DataTable results = database.ExecuteSelect(sql);
			if (results.Rows.Count > 0)
			{
				// The row goes through the DataRow constructor with no aliases, so with a plain
				// SELECT * the column names match ColumnNames directly.
				retVal = new vPart(results.Rows[0]);
				// The Database is attached after construction because the constructor used here
				// stores none.
				retVal.mySQLObject = database;
			}

			return retVal;
		}
		#endregion

		#region public SelectMax
		public static void SelectMax()
		{
		}
		#endregion

		#region public SelectMany
		/// <summary>
		/// where and orderBy are inserted into the statement as written, without their WHERE or
		/// ORDER BY keyword, and a rowCount of zero or less means no limit. For example, rowCount
		/// 5, where "IsActive = 1" and orderBy "PartName" give "SELECT TOP 5 * FROM vPart WHERE
		/// IsActive = 1 ORDER BY PartName".
		/// </summary>
		public static List<vPart> SelectMany(Database database, string @where = "", string orderBy = "", int rowCount = 0)
		{
			List<vPart> vPartList = new List<vPart>();
			string sql;

			// Build the SQL
			if (rowCount > 0)
			{
				if (where.Length > 0)
				{
					sql = string.Format("SELECT TOP {0} * FROM vPart WHERE {1}", rowCount, where);
				}
				else
				{
					sql = string.Format("SELECT TOP {0} * FROM vPart", rowCount);
				}
			}
			else if (where.Length > 0)
			{
				sql = string.Format("SELECT * FROM vPart WHERE {0}", where);
			}
			else
			{
				sql = string.Format("SELECT * FROM vPart");
			}

			// Order the results
			if (orderBy.Length > 0)
			{
				// ORDER BY is appended after the TOP or WHERE form has been chosen, so it applies
				// to all four shapes of the statement.
				sql += string.Format(" ORDER BY {0}", orderBy);
			}

			DataTable results = database.ExecuteSelect(sql);
			// Each row becomes its own object with the shared Database attached; an empty result
			// yields an empty list, never null.
			foreach (DataRow row in results.Rows)
			{
				vPart vPartObject = new vPart(row);
				vPartObject.mySQLObject = database;

				vPartList.Add(vPartObject);
			}

			return vPartList;
		}
		#endregion

		#region public CreateInsert
		/// <summary>
		/// Builds an INSERT that names only the flagged columns, in ColumnNames order whatever
		/// order the properties were set in. Strings are quoted with each single quote doubled,
		/// nulls become a bare null, dates use the invariant yyyy-MM-ddTHH:mm:ss.fff form in
		/// quotes, and IsActive becomes 1 or 0. With only PartName "O'Ring" and IsActive true set,
		/// the result is "INSERT INTO vPart(PartName,IsActive) VALUES ('O''Ring',1)".
		/// </summary>
		public string CreateInsert()
		{
			string sqlStatement = "INSERT INTO vPart";
			string sqlColumns = "(";
			string sqlValues = " VALUES (";
			// The separator stays empty until the first column is written, which puts commas only
			// between entries. At the end it also tells whether any column was written at all.
			string separator = "";

			if (PartIdDirty)
			{
				sqlColumns += string.Format("{0}PartId", separator);
				sqlValues += string.Format("{0}{1}", separator, _PartId);
				separator = ",";
			}

			if (PartNameDirty)
			{
				sqlColumns += string.Format("{0}PartName", separator);
				string escapedString = PartName;
				// Doubling each single quote keeps the value inside its quoted literal: O'Ring
				// becomes 'O''Ring'.
				escapedString = escapedString.Replace("'", "''");
				sqlValues += string.Format("{0}'{1}'", separator, escapedString);
				separator = ",";
			}

			if (DescriptionDirty)
			{
				sqlColumns += string.Format("{0}Description", separator);
				string escapedString = Description;
				escapedString = escapedString?.Replace("'", "''");
				// A null Description is written as null without quotes, so the column receives SQL
				// NULL rather than empty text.
				sqlValues += escapedString == null ? string.Format("{0}null", separator) : string.Format("{0}'{1}'", separator, escapedString);
				separator = ",";
			}

			if (SkuDirty)
			{
				sqlColumns += string.Format("{0}SKU", separator);
				string escapedString = Sku;
				escapedString = escapedString?.Replace("'", "''");
				sqlValues += escapedString == null ? string.Format("{0}null", separator) : string.Format("{0}'{1}'", separator, escapedString);
				separator = ",";
			}

			if (UnitDirty)
			{
				sqlColumns += string.Format("{0}Unit", separator);
				string escapedString = Unit;
				escapedString = escapedString?.Replace("'", "''");
				sqlValues += escapedString == null ? string.Format("{0}null", separator) : string.Format("{0}'{1}'", separator, escapedString);
				separator = ",";
			}

			if (RootIdDirty)
			{
				sqlColumns += string.Format("{0}RootId", separator);
				// A RootId explicitly set to null is still sent, as null; only an unflagged column
				// is left out of the statement.
				if (!_RootId.HasValue)
				{
					sqlValues += string.Format("{0}null", separator);
				}
				else
				{
					sqlValues += string.Format("{0}{1}", separator, _RootId);
				}
				separator = ",";
			}

			if (PartLifeStateIdDirty)
			{
				sqlColumns += string.Format("{0}PartLifeStateId", separator);
				if (!_PartLifeStateId.HasValue)
				{
					sqlValues += string.Format("{0}null", separator);
				}
				else
				{
					sqlValues += string.Format("{0}{1}", separator, _PartLifeStateId);
				}
				separator = ",";
			}

			if (PartStateIdDirty)
			{
				sqlColumns += string.Format("{0}PartStateId", separator);
				sqlValues += string.Format("{0}{1}", separator, _PartStateId);
				separator = ",";
			}

			if (RefurbishRequiredByWorkerIdDirty)
			{
				sqlColumns += string.Format("{0}RefurbishRequiredByWorkerId", separator);
				if (!_RefurbishRequiredByWorkerId.HasValue)
				{
					sqlValues += string.Format("{0}null", separator);
				}
				else
				{
					sqlValues += string.Format("{0}{1}", separator, _RefurbishRequiredByWorkerId);
				}
				separator = ",";
			}

			if (RefurbishRequiredDateDirty)
			{
				sqlColumns += string.Format("{0}RefurbishRequiredDate", separator);
				if (!_RefurbishRequiredDate.HasValue)
				{
					sqlValues += string.Format("{0}null", separator);
				}
				else
				{
					// The invariant culture and fixed pattern keep the text independent of the
					// machine's regional settings. The value carries milliseconds but no time-zone
					// offset, so the DateTime is written as it stands whatever its Kind.
					sqlValues += string.Format("{0}'{1}'", separator, _RefurbishRequiredDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
				}
				separator = ",";
			}

			if (DepartureDateDirty)
			{
				sqlColumns += string.Format("{0}DepartureDate", separator);
				if (!_DepartureDate.HasValue)
				{
					sqlValues += string.Format("{0}null", separator);
				}
				else
				{
					sqlValues += string.Format("{0}'{1}'", separator, _DepartureDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
				}
				separator = ",";
			}

			if (EstimatedArrivalDateDirty)
			{
				sqlColumns += string.Format("{0}EstimatedArrivalDate", separator);
				if (!_EstimatedArrivalDate.HasValue)
				{
					sqlValues += string.Format("{0}null", separator);
				}
				else
				{
					sqlValues += string.Format("{0}'{1}'", separator, _EstimatedArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
				}
				separator = ",";
			}

			if (ArrivalDateDirty)
			{
				sqlColumns += string.Format("{0}ArrivalDate", separator);
				if (!_ArrivalDate.HasValue)
				{
					sqlValues += string.Format("{0}null", separator);
				}
				else
				{
					sqlValues += string.Format("{0}'{1}'", separator, _ArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
				}
				separator = ",";
			}

			if (CommentsDirty)
			{
				sqlColumns += string.Format("{0}Comments", separator);
				string escapedString = Comments;
				escapedString = escapedString?.Replace("'", "''");
				sqlValues += escapedString == null ? string.Format("{0}null", separator) : string.Format("{0}'{1}'", separator, escapedString);
				separator = ",";
			}

			if (IsActiveDirty)
			{
				sqlColumns += string.Format("{0}IsActive", separator);
				sqlValues += string.Format("{0}{1}", separator, _IsActive ? 1 : 0);
				separator = ",";
			}

			if (ComponentTypeIdsDirty)
			{
				sqlColumns += string.Format("{0}ComponentTypeIds", separator);
				string escapedString = ComponentTypeIds;
				escapedString = escapedString?.Replace("'", "''");
				sqlValues += escapedString == null ? string.Format("{0}null", separator) : string.Format("{0}'{1}'", separator, escapedString);
				separator = ",";
			}

			if (IsTrackedDirty)
			{
				sqlColumns += string.Format("{0}IsTracked", separator);
				if (!_IsTracked.HasValue)
				{
					sqlValues += string.Format("{0}null", separator);
				}
				else
				{
					sqlValues += string.Format("{0}{1}", separator, _IsTracked);
				}
				separator = ",";
			}

			if (VendorDirty)
			{
				sqlColumns += string.Format("{0}Vendor", separator);
				string escapedString = Vendor;
				escapedString = escapedString?.Replace("'", "''");
				sqlValues += escapedString == null ? string.Format("{0}null", separator) : string.Format("{0}'{1}'", separator, escapedString);
				separator = ",";
			}

			if (RefurbishVendorDirty)
			{
				sqlColumns += string.Format("{0}RefurbishVendor", separator);
				string escapedString = RefurbishVendor;
				escapedString = escapedString?.Replace("'", "''");
				sqlValues += escapedString == null ? string.Format("{0}null", separator) : string.Format("{0}'{1}'", separator, escapedString);
				separator = ",";
			}

			sqlStatement += sqlColumns + ")";
			sqlStatement += sqlValues + ")";

			// When no flag is raised, the separator is still empty and the method returns "",
			// which Insert treats as nothing to do.
			return separator.Length > 0 ? sqlStatement : "";
		}
		#endregion

		#region public Insert(database)
		/// <summary>
		/// Runs the statement from CreateInsert against the given database. With nothing flagged it
		/// returns null without touching the database.
		/// </summary>
		public InsertResults Insert(Database database)
		{
			InsertResults retVal = null;
			string sql = CreateInsert();
			if (sql.Length > 0)
			{
				retVal = database.ExecuteInsert(sql);
				// Flags and snapshots are reset only when the result reports at least one row.
				// After a failed or zero-row insert the object keeps its pending changes, so the
				// same INSERT can be rebuilt and retried.
				if (retVal != null && retVal.RowCount > 0)
				{
					//
					// Clear the dirty flags
					//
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
					// Copying the current values into the snapshots makes Update(database, where)
					// see no differences right after the insert.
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

			return retVal;
		}
		#endregion

		#region public Insert()
		/// <summary>
		/// Uses the Database stored by a constructor or Select method; an object without one throws
		/// instead of returning null.
		/// </summary>
		public InsertResults Insert()
		{
			InsertResults retVal = null;

			if (mySQLObject != null)
			{
				retVal = Insert(mySQLObject);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}

			return retVal;
		}
		#endregion

		#region public CreateUpdate()
		/// <summary>
		/// Builds an UPDATE from the column flags, in ColumnNames order and without a WHERE clause,
		/// for UpdateNoWhereClause to run. With only Sku "A'B" and IsActive true set it returns
		/// "UPDATE vPart SET SKU = 'A''B',IsActive = 1"; with nothing set it returns "".
		/// </summary>
		public string CreateUpdate()
		{
			string sql = "";
			string separator = "";
			string results;

			// The shared dirty field gates the whole build: when it is false, no column flag is
			// read, even if one is set.
			if (dirty)
			{
				// dirty is cleared here and raised again by each flagged column, so after this
				// call it is true only if the statement lists at least one column. A call made
				// with dirty set but no column flagged therefore also clears it.
				dirty = false;
				sql = "UPDATE vPart SET ";

				if (PartIdDirty)
				{
					dirty = true;
					results = string.Format("{0}PartId = {1}", separator, _PartId);
					separator = ",";
					sql += results;
				}

				if (PartNameDirty)
				{
					dirty = true;
					// A PartName equal to Constants.UNDEFINEDSTRING, the value it starts with, is
					// written as NULL rather than as that text.
					if (_PartName == Constants.UNDEFINEDSTRING)
					{
						results = string.Format("{0}PartName = NULL", separator, _PartName);
					}
					else
					{
						string escapedString = PartName;
						escapedString = escapedString.Replace("'", "''");
						results = string.Format("{0}PartName = '{1}'", separator, escapedString);
					}
					separator = ",";
					sql += results;
				}

				if (DescriptionDirty)
				{
					dirty = true;
					if (_Description == null)
					{
						results = string.Format("{0}Description = NULL", separator, _Description);
					}
					else
					{
						string escapedString = Description;
						escapedString = escapedString.Replace("'", "''");
						results = string.Format("{0}Description = '{1}'", separator, escapedString);
					}
					separator = ",";
					sql += results;
				}

				if (SkuDirty)
				{
					dirty = true;
					if (_SKU == null)
					{
						results = string.Format("{0}SKU = NULL", separator, _SKU);
					}
					else
					{
						string escapedString = Sku;
						escapedString = escapedString.Replace("'", "''");
						results = string.Format("{0}SKU = '{1}'", separator, escapedString);
					}
					separator = ",";
					sql += results;
				}

				if (UnitDirty)
				{
					dirty = true;
					if (_Unit == null)
					{
						results = string.Format("{0}Unit = NULL", separator, _Unit);
					}
					else
					{
						string escapedString = Unit;
						escapedString = escapedString.Replace("'", "''");
						results = string.Format("{0}Unit = '{1}'", separator, escapedString);
					}
					separator = ",";
					sql += results;
				}

				if (RootIdDirty)
				{
					dirty = true;
					// A null RootId is written as NULL; any other value is written as a bare
					// integer.
					if (!_RootId.HasValue)
					{
						results = string.Format("{0}RootId = NULL", separator, _RootId);
					}
					else
					{
						results = string.Format("{0}RootId = {1}", separator, _RootId);
					}
					separator = ",";
					sql += results;
				}

				if (PartLifeStateIdDirty)
				{
					dirty = true;
					if (!_PartLifeStateId.HasValue)
					{
						results = string.Format("{0}PartLifeStateId = NULL", separator, _PartLifeStateId);
					}
					else
					{
						results = string.Format("{0}PartLifeStateId = {1}", separator, _PartLifeStateId);
					}
					separator = ",";
					sql += results;
				}

				if (PartStateIdDirty)
				{
					dirty = true;
					results = string.Format("{0}PartStateId = {1}", separator, _PartStateId);
					separator = ",";
					sql += results;
				}

				if (RefurbishRequiredByWorkerIdDirty)
				{
					dirty = true;
					if (!_RefurbishRequiredByWorkerId.HasValue)
					{
						results = string.Format("{0}RefurbishRequiredByWorkerId = NULL", separator, _RefurbishRequiredByWorkerId);
					}
					else
					{
						results = string.Format("{0}RefurbishRequiredByWorkerId = {1}", separator, _RefurbishRequiredByWorkerId);
					}
					separator = ",";
					sql += results;
				}

				if (RefurbishRequiredDateDirty)
				{
					dirty = true;
					if (!_RefurbishRequiredDate.HasValue)
					{
						results = string.Format("{0}RefurbishRequiredDate = NULL", separator, _RefurbishRequiredDate);
					}
					else
					{
						// Uses the same invariant date pattern as CreateInsert, so inserted and
						// updated dates are written in one format.
						results = string.Format("{0}RefurbishRequiredDate = '{1}'", separator, _RefurbishRequiredDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
					}
					separator = ",";
					sql += results;
				}

				if (DepartureDateDirty)
				{
					dirty = true;
					if (!_DepartureDate.HasValue)
					{
						results = string.Format("{0}DepartureDate = NULL", separator, _DepartureDate);
					}
					else
					{
						results = string.Format("{0}DepartureDate = '{1}'", separator, _DepartureDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
					}
					separator = ",";
					sql += results;
				}

				if (EstimatedArrivalDateDirty)
				{
					dirty = true;
					if (!_EstimatedArrivalDate.HasValue)
					{
						results = string.Format("{0}EstimatedArrivalDate = NULL", separator, _EstimatedArrivalDate);
					}
					else
					{
						results = string.Format("{0}EstimatedArrivalDate = '{1}'", separator, _EstimatedArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
					}
					separator = ",";
					sql += results;
				}

				if (ArrivalDateDirty)
				{
					dirty = true;
					if (!_ArrivalDate.HasValue)
					{
						results = string.Format("{0}ArrivalDate = NULL", separator, _ArrivalDate);
					}
					else
					{
						results = string.Format("{0}ArrivalDate = '{1}'", separator, _ArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
					}
					separator = ",";
					sql += results;
				}

				if (CommentsDirty)
				{
					dirty = true;
					if (_Comments == null)
					{
						results = string.Format("{0}Comments = NULL", separator, _Comments);
					}
					else
					{
						string escapedString = Comments;
						escapedString = escapedString.Replace("'", "''");
						results = string.Format("{0}Comments = '{1}'", separator, escapedString);
					}
					separator = ",";
					sql += results;
				}

				if (IsActiveDirty)
				{
					dirty = true;
					results = string.Format("{0}IsActive = {1}", separator, _IsActive ? 1 : 0);
					separator = ",";
					sql += results;
				}

				if (ComponentTypeIdsDirty)
				{
					dirty = true;
					if (_ComponentTypeIds == null)
					{
						results = string.Format("{0}ComponentTypeIds = NULL", separator, _ComponentTypeIds);
					}
					else
					{
						string escapedString = ComponentTypeIds;
						escapedString = escapedString.Replace("'", "''");
						results = string.Format("{0}ComponentTypeIds = '{1}'", separator, escapedString);
					}
					separator = ",";
					sql += results;
				}

				if (IsTrackedDirty)
				{
					dirty = true;
					if (!_IsTracked.HasValue)
					{
						results = string.Format("{0}IsTracked = NULL", separator, _IsTracked);
					}
					else
					{
						results = string.Format("{0}IsTracked = {1}", separator, _IsTracked);
					}
					separator = ",";
					sql += results;
				}

				if (VendorDirty)
				{
					dirty = true;
					if (_Vendor == null)
					{
						results = string.Format("{0}Vendor = NULL", separator, _Vendor);
					}
					else
					{
						string escapedString = Vendor;
						escapedString = escapedString.Replace("'", "''");
						results = string.Format("{0}Vendor = '{1}'", separator, escapedString);
					}
					separator = ",";
					sql += results;
				}

				if (RefurbishVendorDirty)
				{
					dirty = true;
					if (_RefurbishVendor == null)
					{
						results = string.Format("{0}RefurbishVendor = NULL", separator, _RefurbishVendor);
					}
					else
					{
						string escapedString = RefurbishVendor;
						escapedString = escapedString.Replace("'", "''");
						results = string.Format("{0}RefurbishVendor = '{1}'", separator, escapedString);
					}
					separator = ",";
					sql += results;
				}
			}

			// dirty is false here either when nothing was pending on entry or when the checks
			// above found no flagged column. Both cases return "", which UpdateNoWhereClause
			// treats as success with nothing to run.
			if (!dirty)
			{
				// Nothing to be updated.  Set the sql statement back to empty
				sql = "";
			}

			return sql;
		}
		#endregion

		#region public UpdateNoWhereClause(database)
		/// <summary>
		/// Runs the flag-based statement from CreateUpdate. It returns true without calling the
		/// database when nothing is pending, and otherwise returns true only when ExecuteUpdate
		/// reports at least one affected row.
		/// </summary>
		public bool UpdateNoWhereClause(Database database)
		{
			bool retVal = true;
			string sql = CreateUpdate();

			if (sql.Length > 0)
			{
				retVal = database.ExecuteUpdate(sql) > 0;
				if (retVal)
				{
					//
					// Clear the dirty flags
					//
					dirty = false;
					// After a successful update the flags are lowered and the snapshots refreshed,
					// as Insert does; on failure both stay, so the same statement can be rebuilt.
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

			return retVal;
		}
		#endregion

		#region public UpdateNoWhereClause()
		/// <summary>
		/// Uses the stored Database and throws when the object has none.
		/// </summary>
		public bool UpdateNoWhereClause()
		{
			bool retVal = false;

			if (mySQLObject != null)
			{
				retVal = UpdateNoWhereClause(mySQLObject);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}

			return retVal;
		}
		#endregion

		#region public Update(database,where)
		/// <summary>
		/// Builds the SET list by comparing each current value with its snapshot rather than by
		/// reading the flags. A property assigned and then set back to its loaded value is left
		/// out, and fields filled by a constructor are sent only if changed. On success only the
		/// snapshots are refreshed: the flags and the dirty field stay raised, so a later
		/// CreateInsert or CreateUpdate still includes those columns.
		/// </summary>
		public bool Update(Database database, string @where)
		{
			// Stays true when no column differs, in which case the database is not called.
			bool retVal = true;
			string sql;
			string separator = "";
			string results;

			sql = "UPDATE vPart SET ";

			// PartId is treated like every other column: a changed PartId is written in the SET
			// list, while the where argument alone decides which rows change.
			if (_PartId != _PartId_ORIG)
			{
				results = string.Format("{0}PartId = {1}", separator, _PartId);
				separator = ",";
				sql += results;
			}

			// String != compares by value, so assigning an equal string produces no entry.
			if (_PartName != _PartName_ORIG)
			{
				string escapedString = PartName;
				escapedString = escapedString.Replace("'", "''");
				results = string.Format("{0}PartName = '{1}'", separator, escapedString);
				separator = ",";
				sql += results;
			}

			if (_Description != _Description_ORIG)
			{
				string escapedString = Description;
				escapedString = escapedString?.Replace("'", "''");
				results = escapedString == null ? string.Format("{0}Description = NULL", separator) : string.Format("{0}Description = '{1}'", separator, escapedString);
				separator = ",";
				sql += results;
			}

			if (_SKU != _SKU_ORIG)
			{
				string escapedString = Sku;
				escapedString = escapedString?.Replace("'", "''");
				results = escapedString == null ? string.Format("{0}SKU = NULL", separator) : string.Format("{0}SKU = '{1}'", separator, escapedString);
				separator = ",";
				sql += results;
			}

			if (_Unit != _Unit_ORIG)
			{
				string escapedString = Unit;
				escapedString = escapedString?.Replace("'", "''");
				results = escapedString == null ? string.Format("{0}Unit = NULL", separator) : string.Format("{0}Unit = '{1}'", separator, escapedString);
				separator = ",";
				sql += results;
			}

			// The lifted != on int? treats null and a value as different, so changing RootId from
			// 3 to null, or from null to 3, produces an entry.
			if (_RootId != _RootId_ORIG)
			{
				// ?. turns a null RootId into a null string, which ?? replaces with NULL: 7 gives
				// "RootId = 7" and null gives "RootId = NULL".
				results = string.Format("{0}RootId = {1}", separator, _RootId?.ToString() ?? "NULL");
				separator = ",";
				sql += results;
			}

			if (_PartLifeStateId != _PartLifeStateId_ORIG)
			{
				results = string.Format("{0}PartLifeStateId = {1}", separator, _PartLifeStateId?.ToString() ?? "NULL");
				separator = ",";
				sql += results;
			}

			if (_PartStateId != _PartStateId_ORIG)
			{
				results = string.Format("{0}PartStateId = {1}", separator, _PartStateId);
				separator = ",";
				sql += results;
			}

			if (_RefurbishRequiredByWorkerId != _RefurbishRequiredByWorkerId_ORIG)
			{
				results = string.Format("{0}RefurbishRequiredByWorkerId = {1}", separator, _RefurbishRequiredByWorkerId?.ToString() ?? "NULL");
				separator = ",";
				sql += results;
			}

			if (_RefurbishRequiredDate != _RefurbishRequiredDate_ORIG)
			{
				// Null becomes NULL, and a value uses the same invariant pattern as CreateInsert
				// and CreateUpdate.
				results = _RefurbishRequiredDate.HasValue ? string.Format("{0}RefurbishRequiredDate = '{1}'", separator, _RefurbishRequiredDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}RefurbishRequiredDate = NULL", separator);
				separator = ",";
				sql += results;
			}

			if (_DepartureDate != _DepartureDate_ORIG)
			{
				results = _DepartureDate.HasValue ? string.Format("{0}DepartureDate = '{1}'", separator, _DepartureDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}DepartureDate = NULL", separator);
				separator = ",";
				sql += results;
			}

			if (_EstimatedArrivalDate != _EstimatedArrivalDate_ORIG)
			{
				results = _EstimatedArrivalDate.HasValue ? string.Format("{0}EstimatedArrivalDate = '{1}'", separator, _EstimatedArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}EstimatedArrivalDate = NULL", separator);
				separator = ",";
				sql += results;
			}

			if (_ArrivalDate != _ArrivalDate_ORIG)
			{
				results = _ArrivalDate.HasValue ? string.Format("{0}ArrivalDate = '{1}'", separator, _ArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}ArrivalDate = NULL", separator);
				separator = ",";
				sql += results;
			}

			if (_Comments != _Comments_ORIG)
			{
				string escapedString = Comments;
				escapedString = escapedString?.Replace("'", "''");
				results = escapedString == null ? string.Format("{0}Comments = NULL", separator) : string.Format("{0}Comments = '{1}'", separator, escapedString);
				separator = ",";
				sql += results;
			}

			if (_IsActive != _IsActive_ORIG)
			{
				results = string.Format("{0}IsActive = {1}", separator, _IsActive ? 1 : 0);
				separator = ",";
				sql += results;
			}

			if (_ComponentTypeIds != _ComponentTypeIds_ORIG)
			{
				string escapedString = ComponentTypeIds;
				escapedString = escapedString?.Replace("'", "''");
				results = escapedString == null ? string.Format("{0}ComponentTypeIds = NULL", separator) : string.Format("{0}ComponentTypeIds = '{1}'", separator, escapedString);
				separator = ",";
				sql += results;
			}

			if (_IsTracked != _IsTracked_ORIG)
			{
				results = string.Format("{0}IsTracked = {1}", separator, _IsTracked?.ToString() ?? "NULL");
				separator = ",";
				sql += results;
			}

			if (_Vendor != _Vendor_ORIG)
			{
				string escapedString = Vendor;
				escapedString = escapedString?.Replace("'", "''");
				results = escapedString == null ? string.Format("{0}Vendor = NULL", separator) : string.Format("{0}Vendor = '{1}'", separator, escapedString);
				separator = ",";
				sql += results;
			}

			if (_RefurbishVendor != _RefurbishVendor_ORIG)
			{
				string escapedString = RefurbishVendor;
				escapedString = escapedString?.Replace("'", "''");
				results = escapedString == null ? string.Format("{0}RefurbishVendor = NULL", separator) : string.Format("{0}RefurbishVendor = '{1}'", separator, escapedString);
				separator = ",";
				sql += results;
			}

			// The caller's where may include the WHERE keyword or leave it out, and the check
			// ignores case and leading spaces. With only PartName "X" changed, where "PartId = 7"
			// gives "UPDATE vPart SET PartName = 'X' WHERE PartId = 7", and "where PartId = 7"
			// gives "UPDATE vPart SET PartName = 'X' where PartId = 7".
			sql += (string.IsNullOrWhiteSpace(where) || where.TrimStart().StartsWith("WHERE", StringComparison.OrdinalIgnoreCase)) ? " " : " WHERE ";
			sql += where;

			// The separator is set only when a column was listed, so a statement with an empty SET
			// list is never sent.
			if (separator.Length > 0)
			{
				retVal = database.ExecuteUpdate(sql) > 0;
				if (retVal)
				{
					// Snapshots are refreshed only on success, so a failed or zero-row update
					// leaves the differences in place for a retry.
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

			return retVal;
		}
		#endregion

		#region public InsertOrUpdateNoWhereClause(database)
		/// <summary>
		/// Chooses between insert and update by counting all rows in vPart: a count of zero leads
		/// to Insert, and any other count leads to UpdateNoWhereClause.
		/// </summary>
		public InsertResults InsertOrUpdateNoWhereClause(Database database)
		{
			InsertResults retVal = null;
			bool doInsert = true;

			string sql = string.Format("SELECT COUNT(*) FROM vPart ");
			DataTable existenceCheck = database.ExecuteSelect(sql);
			if (existenceCheck.Rows.Count > 0)
			{
				// A count of zero, or a result with no rows at all, leaves doInsert true.
				doInsert = Convert.ToInt32(existenceCheck.Rows[0][0]) == 0 ? true : false;
			}

			if (doInsert)
			{
				retVal = Insert(database);
				retVal?.IdentityValid();

				if (retVal != null && retVal.RowCount > 0)
				{
					//
					// Clear the dirty flags
					//
					dirty = false;
				}
			}
			else
			{
				// UpdateNoWhereClause also returns true when nothing was pending, so that case is
				// reported as InsertResults(1) even though no statement ran.
				if (UpdateNoWhereClause(database))
				{
					retVal = new InsertResults(1);
					//
					// Clear the dirty flags
					//
					dirty = false;
				}
				else
				{
					// A failed or zero-row update is reported as InsertResults(0), and the object
					// keeps its column flags for another attempt.
					retVal = new InsertResults(0);
				}
			}

			return retVal;
		}
		#endregion

		#region public InsertOrUpdateNoWhereClause()
		/// <summary>
		/// Uses the stored Database and throws when none was attached.
		/// </summary>
		public InsertResults InsertOrUpdateNoWhereClause()
		{
			InsertResults retVal = null;

			if (mySQLObject != null)
			{
				retVal = InsertOrUpdateNoWhereClause(mySQLObject);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}

			return retVal;
		}
		#endregion

		#region public CreateDelete()
		public string CreateDelete()
		{
			string sql;
			string separator;

			sql = "DELETE FROM vPart ";
			separator = "";

			if (separator.Length == 0)
			{
				throw new Exception("No unique key exists for this table.  Cannot call CreateDelete");
			}

			return sql;
		}
		#endregion

		#region public DeleteNoWhereClause(database)
		public bool DeleteNoWhereClause(Database database)
		{
			bool retVal = true;

			string sql = CreateDelete();
			if (sql.Length > 0)
			{
				retVal = database.ExecuteDelete(sql) > 0;
			}

			return retVal;
		}
		#endregion

		#region public DeleteNoWhereClause()
		public bool DeleteNoWhereClause()
		{
			bool retVal = false;

			if (mySQLObject != null)
			{
				retVal = DeleteNoWhereClause(mySQLObject);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}

			return retVal;
		}
		#endregion

		#region public Delete(database,where)
		/// <summary>
		/// Static, so it needs no object. where is appended after WHERE as written, so "PartId = 7"
		/// gives "DELETE FROM vPart WHERE PartId = 7". Returns true only when ExecuteDelete reports
		/// at least one deleted row.
		/// </summary>
		public static bool Delete(Database database, string @where)
		{
			bool retVal = true;
			string sql;

			sql = string.Format("DELETE FROM vPart WHERE {0}", @where);

			if (sql.Length > 0)
			{
				retVal = database.ExecuteDelete(sql) > 0;
			}

			return retVal;
		}
		#endregion

		#region public Delete(where)
		/// <summary>
		/// Runs the same delete through the stored Database; the object's own values play no part
		/// in which rows are removed.
		/// </summary>
		public bool Delete(string @where)
		{
			bool retVal = false;

			if (mySQLObject != null)
			{
				retVal = Delete(mySQLObject, where);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}

			return retVal;
		}
		#endregion

		/// <summary>
		/// Shared flag raised by every setter and read first by CreateUpdate. It is cleared by a
		/// successful Insert or UpdateNoWhereClause, by ResetRecord, and by CreateUpdate when no
		/// column flag is set.
		/// </summary>
		bool dirty;
		bool markForDelete;
		/// <summary>
		/// The Database used by the parameterless overloads; it is set only by constructors and the
		/// Select methods, never through a public member.
		/// </summary>
		Database mySQLObject;

		bool Dirty
		{
			get { return dirty; }
		}

		bool MarkForDelete
		{
			get { return markForDelete; }
			set { markForDelete = value; }
		}

//---------------------------------------------------------
// This method resets the object so that if the record is
// dirty we can edit a second time.
//---------------------------------------------------------
		public void ResetRecord()
		{
			// Each value returns to its snapshot, which holds what was loaded, copied or last
			// written successfully, and its flag is lowered; the stored Database is kept. Fields
			// never loaded return to their starting values, because those were also copied into
			// the snapshots.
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

			dirty = false;
			markForDelete = false;
		}

		/// <summary>
		/// This method maps each column of the class to the name of the column
		/// in the sourceRow.  If the sourceRow has more columns than the table definition
		/// (which suggests that there is a join) it looks for a run of columns matching
		/// the aliased names.  Otherwise it maps each column to its alias name.
		/// </summary>
		public Dictionary<string,string> ResolveColumns(DataRow sourceRow, Tuple<string,string>[] aliases)
		{
			string aliasName;
			// Keys are the names in ColumnNames; values are the DataRow column names the
			// constructors read.
			Dictionary<string,string> columnNames = new Dictionary<string,string>();

			//
			// If there are more columns in the DataRow than there are in the table definition we 
			// assume a query that basically begins with "SELECT vPart.*, ..." and we
			// default to the first n columns being from the vPart class/view.  
			//
			if (sourceRow.Table.Columns.Count > ColumnNames.Length)
			{
				int sourceIdx = 0;
				int sourceMaxIdx = sourceRow.Table.Columns.Count;
				int idx = 0;
				int maxIdx = ColumnNames.Length;

				// The scan looks for a run of 19 consecutive source columns whose names begin with
				// the aliases of ColumnNames, in order. It stops as soon as a full run is found or
				// the row's columns run out.
				while (sourceIdx < sourceMaxIdx && idx < maxIdx)
				{
					aliasName = GetAlias(aliases, ColumnNames[idx]);
					// StartsWith is a prefix test, so a source column named PartIdOld still
					// matches PartId; the column's own name, not the alias, is what gets stored.
					if (sourceRow.Table.Columns[sourceIdx].ColumnName.StartsWith(aliasName))
					{
						columnNames.Add(ColumnNames[idx], sourceRow.Table.Columns[sourceIdx].ColumnName);
						sourceIdx++;
						idx++;
					}
					else
					{
						// When a partial run breaks, the same source column is retried as the
						// start of a new run; a column is skipped only if it cannot start one. For
						// example, with columns PartId, PartName, Foo, then the full 19, then one
						// more (23 in all), Foo breaks the run at Description, fails against
						// PartId, is skipped, and the next 19 columns match.
						if (idx == 0) sourceIdx++;
						idx = 0;
						columnNames.Clear();
					}
				}

				//
				// If we didn't match all the columns of the object
				// being constructed then we don't even try
				//
				if (idx != ColumnNames.Length)
				{
					// A run cut short by the end of the row is discarded, and the alias fallback
					// below is used instead.
					columnNames.Clear();
				}
			}

			//
			// If we didn't match the columnNames as part of the 
			// test above then we test for the alias name that
			// is passed in.  
			//
			if (columnNames.Count == 0)
			{
				// With aliases ("PartId","Id") this maps PartId to Id and every other name to
				// itself. The constructors then skip any of these names the row does not hold.
				foreach (string columnName in ColumnNames)
				{
					columnNames.Add(columnName, GetAlias(aliases, columnName));
				}
			}

			return columnNames;
		}

		/// <summary>
		/// Returns Item2 of the first tuple whose Item1 equals columnName exactly, with case
		/// counting. It returns columnName itself when no tuple matches or when aliases is null.
		/// </summary>
		public static string GetAlias(Tuple<string,string>[] aliases, string columnName)
		{
			if (aliases != null)
			{
				var alias = Array.Find(aliases, x => (x.Item1 == columnName));
				columnName = alias != null ? alias.Item2 : columnName;
			}

			return columnName;
		}

		/// <summary>
		/// The order matters: the scan in ResolveColumns matches source columns against these names
		/// in exactly this sequence, and each name is the key the constructors look up, so SKU is
		/// spelled here as the column is named rather than as the property Sku. As an instance
		/// field initializer it is assigned before any constructor body runs, which lets the
		/// DataRow constructors call ResolveColumns.
		/// </summary>
		string[] ColumnNames = {"PartId", "PartName", "Description", "SKU", "Unit", "RootId", "PartLifeStateId", "PartStateId", "RefurbishRequiredByWorkerId", "RefurbishRequiredDate", "DepartureDate", "EstimatedArrivalDate", "ArrivalDate", "Comments", "IsActive", "ComponentTypeIds", "IsTracked", "Vendor", "RefurbishVendor"};
	}
}
