/*
 * Maps rows of the vLadle view to an object with one typed field per column, and builds SQL text
 * for it by formatting values into strings. Each column keeps a current value, an _ORIG snapshot
 * and its own dirty flag: setters raise the flags, the row and copy constructors fill the
 * snapshots, and a successful Insert or UpdateNoWhereClause, or a call to ResetRecord, brings
 * flags and snapshots back in step. CreateInsert and CreateUpdate read the dirty flags, while
 * Update(database, where) compares values with their snapshots. The DataRow constructors locate
 * each column through ResolveColumns and GetAlias. The parameterless methods forward to the
 * Database passed in earlier and throw when there is none.
 */
using System;
using System.Data;

namespace SYTENEX.REF.Models
{
	public class vLadle
	{

		/// <summary>
		/// Set by every public setter and cleared by a successful Insert, UpdateNoWhereClause or
		/// InsertOrUpdateNoWhereClause, or by ResetRecord; CreateUpdate returns an empty string
		/// while it is false.
		/// </summary>
		private bool dirty;
		private bool markForDelete;
		/// <summary>
		/// Used by the parameterless Insert, UpdateNoWhereClause, InsertOrUpdateNoWhereClause,
		/// DeleteNoWhereClause and Delete(where) overloads, which throw while it is null; it is set
		/// by the database constructors, the copy constructor, SelectOne and SelectMany.
		/// </summary>
		private CommonLibrary.Database.Database mySQLObject;

		/// <summary>
		/// ResolveColumns expects aliased columns in exactly this order, and it only tries alias
		/// matching when a table has more columns than this array's 13 entries; the names are also
		/// the keys that both DataRow constructors look up.
		/// </summary>
		private string[] ColumnNames = new string[] {"RootId", "RootName", "RootTypeId", "IsActive", "LocationId", "RootStateId", "StateComments", "NeedsAttention", "AttentionComments", "SupervisorInstructions", "WorkerComments", "SlideGateLeftOpenForPreheat", "Components"};

		/// <summary>
		/// Every column repeats this pattern of a current value, an _ORIG snapshot taken when the
		/// object is loaded, copied or saved, and a flag that only the setter sets to true.
		/// </summary>
		private int _RootId = Constants.UNDEFINEDINT;
		private int _RootId_ORIG = Constants.UNDEFINEDINT;
		private bool RootIdDirty = false;
		private string _RootName = Constants.UNDEFINEDSTRING;
		private string _RootName_ORIG = Constants.UNDEFINEDSTRING;
		private bool RootNameDirty = false;
		public static readonly int RootNameMaxLength = 50;
		private int _RootTypeId = Constants.UNDEFINEDINT;
		private int _RootTypeId_ORIG = Constants.UNDEFINEDINT;
		private bool RootTypeIdDirty = false;
		private bool _IsActive;
		private bool _IsActive_ORIG;
		private bool IsActiveDirty = false;
		private System.Nullable<int> _LocationId;
		private System.Nullable<int> _LocationId_ORIG;
		private bool LocationIdDirty = false;
		private System.Nullable<int> _RootStateId;
		private System.Nullable<int> _RootStateId_ORIG;
		private bool RootStateIdDirty = false;
		private string _StateComments;
		private string _StateComments_ORIG;
		private bool StateCommentsDirty = false;
		public static readonly int StateCommentsMaxLength = -1;
		private bool _NeedsAttention;
		private bool _NeedsAttention_ORIG;
		private bool NeedsAttentionDirty = false;
		private string _AttentionComments;
		private string _AttentionComments_ORIG;
		private bool AttentionCommentsDirty = false;
		public static readonly int AttentionCommentsMaxLength = -1;
		private string _SupervisorInstructions;
		private string _SupervisorInstructions_ORIG;
		private bool SupervisorInstructionsDirty = false;
		public static readonly int SupervisorInstructionsMaxLength = -1;
		private string _WorkerComments;
		private string _WorkerComments_ORIG;
		private bool WorkerCommentsDirty = false;
		public static readonly int WorkerCommentsMaxLength = -1;
		private System.Nullable<int> _SlideGateLeftOpenForPreheat;
		private System.Nullable<int> _SlideGateLeftOpenForPreheat_ORIG;
		private bool SlideGateLeftOpenForPreheatDirty = false;
		private string _Components;
		private string _Components_ORIG;
		private bool ComponentsDirty = false;
		public static readonly int ComponentsMaxLength = -1;

		private bool Dirty
		{
			get
			{
				return dirty;
			}
		}
		private bool MarkForDelete
		{
			get
			{
				return markForDelete;
			}
			set
			{
				markForDelete = value;
			}
		}


		public int RootId
		{
			get
			{
				return _RootId;
			}
			// Setters raise both flags even when the new value equals the old one, so CreateUpdate
			// and CreateInsert still emit the column, while Update(database, where), which
			// compares with the snapshot, leaves it out.
			set
			{
				_RootId = value;
				dirty = true;
				RootIdDirty = true;
			}
		}

		public string RootName
		{
			get
			{
				return _RootName;
			}
			set
			{
				// The same 50 as RootNameMaxLength is passed to Left here; the other string
				// setters pass the -1 their MaxLength fields hold.
				_RootName = CommonLibrary.StringExtention.Left(value, 50);
				dirty = true;
				RootNameDirty = true;
			}
		}

		public int RootTypeId
		{
			get
			{
				return _RootTypeId;
			}
			set
			{
				_RootTypeId = value;
				dirty = true;
				RootTypeIdDirty = true;
			}
		}

		public bool IsActive
		{
			get
			{
				return _IsActive;
			}
			set
			{
				_IsActive = value;
				dirty = true;
				IsActiveDirty = true;
			}
		}

		public System.Nullable<int> LocationId
		{
			get
			{
				return _LocationId;
			}
			set
			{
				_LocationId = value;
				dirty = true;
				LocationIdDirty = true;
			}
		}

		public System.Nullable<int> RootStateId
		{
			get
			{
				return _RootStateId;
			}
			set
			{
				_RootStateId = value;
				dirty = true;
				RootStateIdDirty = true;
			}
		}

		public string StateComments
		{
			get
			{
				return _StateComments;
			}
			set
			{
				_StateComments = CommonLibrary.StringExtention.Left(value, -1);
				dirty = true;
				StateCommentsDirty = true;
			}
		}

		public bool NeedsAttention
		{
			get
			{
				return _NeedsAttention;
			}
			set
			{
				_NeedsAttention = value;
				dirty = true;
				NeedsAttentionDirty = true;
			}
		}

		public string AttentionComments
		{
			get
			{
				return _AttentionComments;
			}
			set
			{
				_AttentionComments = CommonLibrary.StringExtention.Left(value, -1);
				dirty = true;
				AttentionCommentsDirty = true;
			}
		}

		public string SupervisorInstructions
		{
			get
			{
				return _SupervisorInstructions;
			}
			set
			{
				_SupervisorInstructions = CommonLibrary.StringExtention.Left(value, -1);
				dirty = true;
				SupervisorInstructionsDirty = true;
			}
		}

		public string WorkerComments
		{
			get
			{
				return _WorkerComments;
			}
			set
			{
				_WorkerComments = CommonLibrary.StringExtention.Left(value, -1);
				dirty = true;
				WorkerCommentsDirty = true;
			}
		}

		public System.Nullable<int> SlideGateLeftOpenForPreheat
		{
			get
			{
				return _SlideGateLeftOpenForPreheat;
			}
			set
			{
				_SlideGateLeftOpenForPreheat = value;
				dirty = true;
				SlideGateLeftOpenForPreheatDirty = true;
			}
		}

		public string Components
		{
			get
			{
				return _Components;
			}
			set
			{
				_Components = CommonLibrary.StringExtention.Left(value, -1);
				dirty = true;
				ComponentsDirty = true;
			}
		}



		//Constructor
		public vLadle()
		{
		}

		//Passing in the database allows the parameterless Insert, Update and Delete methods to be used.
		public vLadle(CommonLibrary.Database.Database database)
		{
			mySQLObject = database;
		}


		//Copy Constructor
		public vLadle(vLadle source)
		{
			// Values are read through the source's public getters and each one becomes its own
			// snapshot, while every dirty flag stays false, so the source's unsaved edits become
			// the copy's baseline and the copy builds no insert or update until a setter is
			// called.
			this._RootId = source.RootId;
			this._RootId_ORIG = this._RootId;
			this._RootName = source.RootName;
			this._RootName_ORIG = this._RootName;
			this._RootTypeId = source.RootTypeId;
			this._RootTypeId_ORIG = this._RootTypeId;
			this._IsActive = source.IsActive;
			this._IsActive_ORIG = this._IsActive;
			this._LocationId = source.LocationId;
			this._LocationId_ORIG = this._LocationId;
			this._RootStateId = source.RootStateId;
			this._RootStateId_ORIG = this._RootStateId;
			this._StateComments = source.StateComments;
			this._StateComments_ORIG = this._StateComments;
			this._NeedsAttention = source.NeedsAttention;
			this._NeedsAttention_ORIG = this._NeedsAttention;
			this._AttentionComments = source.AttentionComments;
			this._AttentionComments_ORIG = this._AttentionComments;
			this._SupervisorInstructions = source.SupervisorInstructions;
			this._SupervisorInstructions_ORIG = this._SupervisorInstructions;
			this._WorkerComments = source.WorkerComments;
			this._WorkerComments_ORIG = this._WorkerComments;
			this._SlideGateLeftOpenForPreheat = source.SlideGateLeftOpenForPreheat;
			this._SlideGateLeftOpenForPreheat_ORIG = this._SlideGateLeftOpenForPreheat;
			this._Components = source.Components;
			this._Components_ORIG = this._Components;
			// The copy shares the source's Database reference, so its parameterless methods run
			// against the same Database object.
			this.mySQLObject = source.mySQLObject;
		}

		//Populate the object from a datarow in a select type operation.
		public vLadle(System.Data.DataRow sourceRow, params System.Tuple<string, string>[] aliases)
		{
			string columnAlias = "";
			// ResolveColumns is an instance method, which works here because field initialisers,
			// including ColumnNames, run before the constructor body; it returns a key for every
			// name in ColumnNames, mapped either to a matched table column or to the alias or
			// plain name.
			System.Collections.Generic.Dictionary<string, string> columnOrdinals = ResolveColumns(sourceRow, aliases);

			if (columnOrdinals != null)
			{
				columnOrdinals.TryGetValue("RootId", out columnAlias);
				// The DataColumnCollection string indexer returns null for an unknown name, so a
				// column the row lacks leaves the field at its initial value, and that value still
				// becomes the snapshot; no dirty flag is raised either way.
				if (sourceRow.Table.Columns[columnAlias] != null)
				{
					// Field<int> and Field<bool> throw on DBNull, so RootId, RootTypeId, IsActive
					// and NeedsAttention must hold values in the row, whereas the string and
					// Nullable<int> columns come back as null.
					_RootId = sourceRow.Field<int>(columnAlias);
				}
				_RootId_ORIG = _RootId;
				columnOrdinals.TryGetValue("RootName", out columnAlias);
				if (sourceRow.Table.Columns[columnAlias] != null)
				{
					_RootName = sourceRow.Field<string>(columnAlias);
				}
				_RootName_ORIG = _RootName;
				columnOrdinals.TryGetValue("RootTypeId", out columnAlias);
				if (sourceRow.Table.Columns[columnAlias] != null)
				{
					_RootTypeId = sourceRow.Field<int>(columnAlias);
				}
				_RootTypeId_ORIG = _RootTypeId;
				columnOrdinals.TryGetValue("IsActive", out columnAlias);
				if (sourceRow.Table.Columns[columnAlias] != null)
				{
					_IsActive = sourceRow.Field<bool>(columnAlias);
				}
				_IsActive_ORIG = _IsActive;
				columnOrdinals.TryGetValue("LocationId", out columnAlias);
				if (sourceRow.Table.Columns[columnAlias] != null)
				{
					_LocationId = sourceRow.Field<System.Nullable<int>>(columnAlias);
				}
				_LocationId_ORIG = _LocationId;
				columnOrdinals.TryGetValue("RootStateId", out columnAlias);
				if (sourceRow.Table.Columns[columnAlias] != null)
				{
					_RootStateId = sourceRow.Field<System.Nullable<int>>(columnAlias);
				}
				_RootStateId_ORIG = _RootStateId;
				columnOrdinals.TryGetValue("StateComments", out columnAlias);
				if (sourceRow.Table.Columns[columnAlias] != null)
				{
					_StateComments = sourceRow.Field<string>(columnAlias);
				}
				_StateComments_ORIG = _StateComments;
				columnOrdinals.TryGetValue("NeedsAttention", out columnAlias);
				if (sourceRow.Table.Columns[columnAlias] != null)
				{
					_NeedsAttention = sourceRow.Field<bool>(columnAlias);
				}
				_NeedsAttention_ORIG = _NeedsAttention;
				columnOrdinals.TryGetValue("AttentionComments", out columnAlias);
				if (sourceRow.Table.Columns[columnAlias] != null)
				{
					_AttentionComments = sourceRow.Field<string>(columnAlias);
				}
				_AttentionComments_ORIG = _AttentionComments;
				columnOrdinals.TryGetValue("SupervisorInstructions", out columnAlias);
				if (sourceRow.Table.Columns[columnAlias] != null)
				{
					_SupervisorInstructions = sourceRow.Field<string>(columnAlias);
				}
				_SupervisorInstructions_ORIG = _SupervisorInstructions;
				columnOrdinals.TryGetValue("WorkerComments", out columnAlias);
				if (sourceRow.Table.Columns[columnAlias] != null)
				{
					_WorkerComments = sourceRow.Field<string>(columnAlias);
				}
				_WorkerComments_ORIG = _WorkerComments;
				columnOrdinals.TryGetValue("SlideGateLeftOpenForPreheat", out columnAlias);
				if (sourceRow.Table.Columns[columnAlias] != null)
				{
					_SlideGateLeftOpenForPreheat = sourceRow.Field<System.Nullable<int>>(columnAlias);
				}
				_SlideGateLeftOpenForPreheat_ORIG = _SlideGateLeftOpenForPreheat;
				columnOrdinals.TryGetValue("Components", out columnAlias);
				if (sourceRow.Table.Columns[columnAlias] != null)
				{
					_Components = sourceRow.Field<string>(columnAlias);
				}
				_Components_ORIG = _Components;
			}
		}

		public vLadle(CommonLibrary.Database.Database database, System.Data.DataRow sourceRow, params System.Tuple<string, string>[] aliases)
		{
			string columnAlias = "";
			System.Collections.Generic.Dictionary<string, string> columnOrdinals = ResolveColumns(sourceRow, aliases);

			if (columnOrdinals != null)
			{
				// Apart from storing the Database, the loading below matches the DataRow-only
				// constructor, so the resulting object is clean and can use the parameterless
				// methods.
				this.mySQLObject = database;
				columnOrdinals.TryGetValue("RootId", out columnAlias);
				if (sourceRow.Table.Columns[columnAlias] != null)
				{
					_RootId = sourceRow.Field<int>(columnAlias);
				}
				_RootId_ORIG = _RootId;
				columnOrdinals.TryGetValue("RootName", out columnAlias);
				if (sourceRow.Table.Columns[columnAlias] != null)
				{
					_RootName = sourceRow.Field<string>(columnAlias);
				}
				_RootName_ORIG = _RootName;
				columnOrdinals.TryGetValue("RootTypeId", out columnAlias);
				if (sourceRow.Table.Columns[columnAlias] != null)
				{
					_RootTypeId = sourceRow.Field<int>(columnAlias);
				}
				_RootTypeId_ORIG = _RootTypeId;
				columnOrdinals.TryGetValue("IsActive", out columnAlias);
				if (sourceRow.Table.Columns[columnAlias] != null)
				{
					_IsActive = sourceRow.Field<bool>(columnAlias);
				}
				_IsActive_ORIG = _IsActive;
				columnOrdinals.TryGetValue("LocationId", out columnAlias);
				if (sourceRow.Table.Columns[columnAlias] != null)
				{
					_LocationId = sourceRow.Field<System.Nullable<int>>(columnAlias);
				}
				_LocationId_ORIG = _LocationId;
				columnOrdinals.TryGetValue("RootStateId", out columnAlias);
				if (sourceRow.Table.Columns[columnAlias] != null)
				{
					_RootStateId = sourceRow.Field<System.Nullable<int>>(columnAlias);
				}
				_RootStateId_ORIG = _RootStateId;
				columnOrdinals.TryGetValue("StateComments", out columnAlias);
				if (sourceRow.Table.Columns[columnAlias] != null)
				{
					_StateComments = sourceRow.Field<string>(columnAlias);
				}
				_StateComments_ORIG = _StateComments;
				columnOrdinals.TryGetValue("NeedsAttention", out columnAlias);
				if (sourceRow.Table.Columns[columnAlias] != null)
				{
					_NeedsAttention = sourceRow.Field<bool>(columnAlias);
				}
				_NeedsAttention_ORIG = _NeedsAttention;
				columnOrdinals.TryGetValue("AttentionComments", out columnAlias);
				if (sourceRow.Table.Columns[columnAlias] != null)
				{
					_AttentionComments = sourceRow.Field<string>(columnAlias);
				}
				_AttentionComments_ORIG = _AttentionComments;
				columnOrdinals.TryGetValue("SupervisorInstructions", out columnAlias);
				if (sourceRow.Table.Columns[columnAlias] != null)
				{
					_SupervisorInstructions = sourceRow.Field<string>(columnAlias);
				}
				_SupervisorInstructions_ORIG = _SupervisorInstructions;
				columnOrdinals.TryGetValue("WorkerComments", out columnAlias);
				if (sourceRow.Table.Columns[columnAlias] != null)
				{
					_WorkerComments = sourceRow.Field<string>(columnAlias);
				}
				_WorkerComments_ORIG = _WorkerComments;
				columnOrdinals.TryGetValue("SlideGateLeftOpenForPreheat", out columnAlias);
				if (sourceRow.Table.Columns[columnAlias] != null)
				{
					_SlideGateLeftOpenForPreheat = sourceRow.Field<System.Nullable<int>>(columnAlias);
				}
				_SlideGateLeftOpenForPreheat_ORIG = _SlideGateLeftOpenForPreheat;
				columnOrdinals.TryGetValue("Components", out columnAlias);
				if (sourceRow.Table.Columns[columnAlias] != null)
				{
					_Components = sourceRow.Field<string>(columnAlias);
				}
				_Components_ORIG = _Components;
			}
		}


		//This method will return an object populated with the first row returned from the database.
		public static vLadle SelectOne(CommonLibrary.Database.Database database)
		{
			// Runs an unfiltered, unordered select and wraps only row 0, so which row comes back
			// is up to the database; null is returned when the view has no rows. The Database is
			// attached afterwards because the DataRow constructor used here does not store one.
			vLadle returnObj = null;
			string commandString = "SELECT * FROM vLadle";
			System.Data.DataTable selectRows = database.ExecuteSelect(commandString);

			if (selectRows.Rows.Count > 0)
			{
				returnObj = new vLadle(selectRows.Rows[0]);
				returnObj.mySQLObject = database;
			}
			return returnObj;
		}

		public static void SelectMax()
		{
		}

		//This method will return a list of objects populated with rows from the database.
		public static System.Collections.Generic.List<SYTENEX.REF.Models.vLadle> SelectMany(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
		{
			System.Collections.Generic.List<SYTENEX.REF.Models.vLadle> results = new System.Collections.Generic.List<SYTENEX.REF.Models.vLadle>();
			string commandString = "";


			// A rowCount above zero adds TOP, where is placed after the WHERE keyword and orderBy
			// after ORDER BY, each left out when empty; for example 5, "IsActive = 1" and
			// "RootName" give SELECT TOP 5 * FROM vLadle WHERE IsActive = 1 ORDER BY RootName.
			if (rowCount > 0)
			{
				if (where.Length > 0)
				{
					commandString = string.Format("SELECT TOP {0} * FROM vLadle WHERE {1}", rowCount, where);
				}
				else
				{
					commandString = string.Format("SELECT TOP {0} * FROM vLadle", rowCount);
				}
			}
			else
			{
				if (where.Length > 0)
				{
					commandString = string.Format("SELECT * FROM vLadle WHERE {0}", where);
				}
				else
				{
					commandString = string.Format("SELECT * FROM vLadle");
				}
			}

			// Both where and orderBy are read through Length, so passing null instead of an empty
			// string throws.
			if (orderBy.Length > 0)
			{
				commandString += string.Format(" ORDER BY {0}", orderBy);
			}

			System.Data.DataTable selectRows = database.ExecuteSelect(commandString);

			foreach (System.Data.DataRow dr in selectRows.Rows)
			{
				// Each row becomes a clean object with all flags false, bound to the same Database
				// as the query.
				SYTENEX.REF.Models.vLadle newObj = new SYTENEX.REF.Models.vLadle(dr);
				newObj.mySQLObject = database;

				results.Add(newObj);
			}
			return results;
		}




		//This method builds the insert statement from the dirty columns.
		public string CreateInsert()
		{
			// Only flagged columns are listed, in ColumnNames order, and the delimiter becomes a
			// comma after the first; for example, after setting only RootId = 7 and IsActive =
			// true, the result is INSERT INTO vLadle(RootId,IsActive) VALUES (7,1).
			string returnStr = "INSERT INTO vLadle";
			string columns = "(";
			string values = " VALUES (";
			string delimiter = "";

			if (this.RootIdDirty == true)
			{
				columns += string.Format("{0}RootId", delimiter);
				values += string.Format("{0}{1}", delimiter, _RootId);
				delimiter = ",";
			}
			if (this.RootNameDirty == true)
			{
				columns += string.Format("{0}RootName", delimiter);
				string temp = this.RootName;
				// Single quotes are doubled so the text stays one SQL literal, for example it's
				// becomes 'it''s'; a null string is written as the bare keyword null.
				temp = temp?.Replace("'", "''");
				values += temp == null ? string.Format("{0}null", delimiter) : string.Format("{0}'{1}'", delimiter, temp);
				delimiter = ",";
			}
			if (this.RootTypeIdDirty == true)
			{
				columns += string.Format("{0}RootTypeId", delimiter);
				values += string.Format("{0}{1}", delimiter, _RootTypeId);
				delimiter = ",";
			}
			if (this.IsActiveDirty == true)
			{
				columns += string.Format("{0}IsActive", delimiter);
				// Booleans go out as 1 or 0 rather than as true or false.
				values += string.Format("{0}{1}", delimiter, _IsActive ? 1 : 0);
				delimiter = ",";
			}
			if (this.LocationIdDirty == true)
			{
				columns += string.Format("{0}LocationId", delimiter);
				// A Nullable<int> without a value is written as null; otherwise its number is
				// formatted in place.
				if (_LocationId is null)
				{
					values += string.Format("{0}null", delimiter);
				}
				else
				{
					values += string.Format("{0}{1}", delimiter, _LocationId);
				}
				delimiter = ",";
			}
			if (this.RootStateIdDirty == true)
			{
				columns += string.Format("{0}RootStateId", delimiter);
				if (_RootStateId is null)
				{
					values += string.Format("{0}null", delimiter);
				}
				else
				{
					values += string.Format("{0}{1}", delimiter, _RootStateId);
				}
				delimiter = ",";
			}
			if (this.StateCommentsDirty == true)
			{
				columns += string.Format("{0}StateComments", delimiter);
				string temp = this.StateComments;
				temp = temp?.Replace("'", "''");
				values += temp == null ? string.Format("{0}null", delimiter) : string.Format("{0}'{1}'", delimiter, temp);
				delimiter = ",";
			}
			if (this.NeedsAttentionDirty == true)
			{
				columns += string.Format("{0}NeedsAttention", delimiter);
				values += string.Format("{0}{1}", delimiter, _NeedsAttention ? 1 : 0);
				delimiter = ",";
			}
			if (this.AttentionCommentsDirty == true)
			{
				columns += string.Format("{0}AttentionComments", delimiter);
				string temp = this.AttentionComments;
				temp = temp?.Replace("'", "''");
				values += temp == null ? string.Format("{0}null", delimiter) : string.Format("{0}'{1}'", delimiter, temp);
				delimiter = ",";
			}
			if (this.SupervisorInstructionsDirty == true)
			{
				columns += string.Format("{0}SupervisorInstructions", delimiter);
				string temp = this.SupervisorInstructions;
				temp = temp?.Replace("'", "''");
				values += temp == null ? string.Format("{0}null", delimiter) : string.Format("{0}'{1}'", delimiter, temp);
				delimiter = ",";
			}
			if (this.WorkerCommentsDirty == true)
			{
				columns += string.Format("{0}WorkerComments", delimiter);
				string temp = this.WorkerComments;
				temp = temp?.Replace("'", "''");
				values += temp == null ? string.Format("{0}null", delimiter) : string.Format("{0}'{1}'", delimiter, temp);
				delimiter = ",";
			}
			if (this.SlideGateLeftOpenForPreheatDirty == true)
			{
				columns += string.Format("{0}SlideGateLeftOpenForPreheat", delimiter);
				if (_SlideGateLeftOpenForPreheat is null)
				{
					values += string.Format("{0}null", delimiter);
				}
				else
				{
					values += string.Format("{0}{1}", delimiter, _SlideGateLeftOpenForPreheat);
				}
				delimiter = ",";
			}
			if (this.ComponentsDirty == true)
			{
				columns += string.Format("{0}Components", delimiter);
				string temp = this.Components;
				temp = temp?.Replace("'", "''");
				values += temp == null ? string.Format("{0}null", delimiter) : string.Format("{0}'{1}'", delimiter, temp);
				delimiter = ",";
			}
			returnStr += columns + ")";
			returnStr += values + ")";
			// An empty delimiter means no flag was set, so an empty string is returned instead of
			// INSERT INTO vLadle() VALUES ().
			return delimiter.Length > 0 ? returnStr : "";
		}

		public CommonLibrary.Database.InsertResults Insert(CommonLibrary.Database.Database database)
		{
			CommonLibrary.Database.InsertResults results = null;
			// Nothing is executed when CreateInsert returns an empty string, and null is returned.
			// Only a result reporting at least one row clears every flag and copies each value
			// into its snapshot; a null result or zero rows leaves the pending changes in place,
			// so the call can be repeated.
			string insertString = this.CreateInsert();
			if (insertString.Length > 0)
			{
				results = database.ExecuteInsert(insertString);
				if ((results != null) && (results.RowCount > 0))
				{

					this.dirty = false;
					this.RootIdDirty = false;
					this.RootNameDirty = false;
					this.RootTypeIdDirty = false;
					this.IsActiveDirty = false;
					this.LocationIdDirty = false;
					this.RootStateIdDirty = false;
					this.StateCommentsDirty = false;
					this.NeedsAttentionDirty = false;
					this.AttentionCommentsDirty = false;
					this.SupervisorInstructionsDirty = false;
					this.WorkerCommentsDirty = false;
					this.SlideGateLeftOpenForPreheatDirty = false;
					this.ComponentsDirty = false;
					this._RootId_ORIG = this._RootId;
					this._RootName_ORIG = this._RootName;
					this._RootTypeId_ORIG = this._RootTypeId;
					this._IsActive_ORIG = this._IsActive;
					this._LocationId_ORIG = this._LocationId;
					this._RootStateId_ORIG = this._RootStateId;
					this._StateComments_ORIG = this._StateComments;
					this._NeedsAttention_ORIG = this._NeedsAttention;
					this._AttentionComments_ORIG = this._AttentionComments;
					this._SupervisorInstructions_ORIG = this._SupervisorInstructions;
					this._WorkerComments_ORIG = this._WorkerComments;
					this._SlideGateLeftOpenForPreheat_ORIG = this._SlideGateLeftOpenForPreheat;
					this._Components_ORIG = this._Components;
				}
			}
			return results;
		}

		public CommonLibrary.Database.InsertResults Insert()
		{
			CommonLibrary.Database.InsertResults results = null;
			// Throws instead of returning null, so a null result from this overload can only come
			// from Insert(database).
			if (mySQLObject != null)
			{
				results = Insert(mySQLObject);
			}
			else
			{
				throw new System.Exception("SQLObject is null");
			}
			return results;
		}

		//This method builds the update statement based on the dirty flags.
		public string CreateUpdate()
		{
			string returnStr = "";
			// The object-level flag is cleared first and set again by each block that adds a
			// column, so the final check returns an empty string when no column was added. The
			// per-column flags are not touched here; they stay set until UpdateNoWhereClause
			// succeeds, so two calls in a row build the same text.
			if (this.dirty == true)
			{
				this.dirty = false;
				string delimiter = "";
				string updateStr = "";
				// The statement carries no WHERE clause, so when run it applies to every row of
				// vLadle; for example, with only IsActive flagged and set to false, the text is
				// UPDATE vLadle SET IsActive = 0.
				returnStr = "UPDATE vLadle SET ";
				if (RootIdDirty == true)
				{
					dirty = true;
					updateStr = string.Format("{0}RootId = {1}", delimiter, _RootId); delimiter = ",";
					returnStr += updateStr;
				}
				if (RootNameDirty == true)
				{
					dirty = true;
					// A RootName still equal to Constants.UNDEFINEDSTRING, the field's initial
					// value, is sent as NULL rather than as a quoted literal.
					if (_RootName == Constants.UNDEFINEDSTRING)
					{
						updateStr = string.Format("{0}RootName = NULL", delimiter, _RootName); delimiter = ",";
					}
					else
					{
					string temp = this.RootName;
					temp = temp?.Replace("'", "''");
						updateStr = temp == null ? string.Format("{0}RootName = NULL", delimiter) : string.Format("{0}RootName = '{1}'", delimiter, temp); delimiter = ",";
					}
					returnStr += updateStr;
				}
				if (RootTypeIdDirty == true)
				{
					dirty = true;
					updateStr = string.Format("{0}RootTypeId = {1}", delimiter, _RootTypeId); delimiter = ",";
					returnStr += updateStr;
				}
				if (IsActiveDirty == true)
				{
					dirty = true;
					updateStr = string.Format("{0}IsActive = {1}", delimiter, _IsActive ? 1 : 0); delimiter = ",";
					returnStr += updateStr;
				}
				if (LocationIdDirty == true)
				{
					dirty = true;
					if (_LocationId is null)
					{
						updateStr = string.Format("{0}LocationId = NULL", delimiter, _LocationId); delimiter = ",";
					}
					else
					{
						updateStr = string.Format("{0}LocationId = {1}", delimiter, _LocationId); delimiter = ",";
					}
					returnStr += updateStr;
				}
				if (RootStateIdDirty == true)
				{
					dirty = true;
					if (_RootStateId is null)
					{
						updateStr = string.Format("{0}RootStateId = NULL", delimiter, _RootStateId); delimiter = ",";
					}
					else
					{
						updateStr = string.Format("{0}RootStateId = {1}", delimiter, _RootStateId); delimiter = ",";
					}
					returnStr += updateStr;
				}
				if (StateCommentsDirty == true)
				{
					dirty = true;
					// Null strings become NULL; only non-null values reach Replace, which doubles
					// single quotes inside the quoted literal.
					if (_StateComments == null)
					{
						updateStr = string.Format("{0}StateComments = NULL", delimiter, _StateComments); delimiter = ",";
					}
					else
					{
					string temp = this.StateComments;
					temp = temp.Replace("'", "''");
						updateStr = string.Format("{0}StateComments = '{1}'", delimiter, temp); delimiter = ",";
					}
					returnStr += updateStr;
				}
				if (NeedsAttentionDirty == true)
				{
					dirty = true;
					updateStr = string.Format("{0}NeedsAttention = {1}", delimiter, _NeedsAttention ? 1 : 0); delimiter = ",";
					returnStr += updateStr;
				}
				if (AttentionCommentsDirty == true)
				{
					dirty = true;
					if (_AttentionComments == null)
					{
						updateStr = string.Format("{0}AttentionComments = NULL", delimiter, _AttentionComments); delimiter = ",";
					}
					else
					{
					string temp = this.AttentionComments;
					temp = temp.Replace("'", "''");
						updateStr = string.Format("{0}AttentionComments = '{1}'", delimiter, temp); delimiter = ",";
					}
					returnStr += updateStr;
				}
				if (SupervisorInstructionsDirty == true)
				{
					dirty = true;
					if (_SupervisorInstructions == null)
					{
						updateStr = string.Format("{0}SupervisorInstructions = NULL", delimiter, _SupervisorInstructions); delimiter = ",";
					}
					else
					{
					string temp = this.SupervisorInstructions;
					temp = temp.Replace("'", "''");
						updateStr = string.Format("{0}SupervisorInstructions = '{1}'", delimiter, temp); delimiter = ",";
					}
					returnStr += updateStr;
				}
				if (WorkerCommentsDirty == true)
				{
					dirty = true;
					if (_WorkerComments == null)
					{
						updateStr = string.Format("{0}WorkerComments = NULL", delimiter, _WorkerComments); delimiter = ",";
					}
					else
					{
					string temp = this.WorkerComments;
					temp = temp.Replace("'", "''");
						updateStr = string.Format("{0}WorkerComments = '{1}'", delimiter, temp); delimiter = ",";
					}
					returnStr += updateStr;
				}
				if (SlideGateLeftOpenForPreheatDirty == true)
				{
					dirty = true;
					if (_SlideGateLeftOpenForPreheat is null)
					{
						updateStr = string.Format("{0}SlideGateLeftOpenForPreheat = NULL", delimiter, _SlideGateLeftOpenForPreheat); delimiter = ",";
					}
					else
					{
						updateStr = string.Format("{0}SlideGateLeftOpenForPreheat = {1}", delimiter, _SlideGateLeftOpenForPreheat); delimiter = ",";
					}
					returnStr += updateStr;
				}
				if (ComponentsDirty == true)
				{
					dirty = true;
					if (_Components == null)
					{
						updateStr = string.Format("{0}Components = NULL", delimiter, _Components); delimiter = ",";
					}
					else
					{
					string temp = this.Components;
					temp = temp.Replace("'", "''");
						updateStr = string.Format("{0}Components = '{1}'", delimiter, temp); delimiter = ",";
					}
					returnStr += updateStr;
				}
			}
			if(dirty == false)
			{
				returnStr = "";
			}
			return returnStr;
		}

		public bool UpdateNoWhereClause(CommonLibrary.Database.Database database)
		{
			// Returns true without touching the database when CreateUpdate gives an empty string.
			// Otherwise true means the update reported at least one affected row, and only then
			// are the flags cleared and the snapshots refreshed.
			bool returnObj = true;
			string updateString = CreateUpdate();
			if (updateString.Length > 0)
			{
				returnObj = (database.ExecuteUpdate(updateString) > 0);
				if (returnObj)
				{
					this.dirty = false;
					this.RootIdDirty = false;
					this.RootNameDirty = false;
					this.RootTypeIdDirty = false;
					this.IsActiveDirty = false;
					this.LocationIdDirty = false;
					this.RootStateIdDirty = false;
					this.StateCommentsDirty = false;
					this.NeedsAttentionDirty = false;
					this.AttentionCommentsDirty = false;
					this.SupervisorInstructionsDirty = false;
					this.WorkerCommentsDirty = false;
					this.SlideGateLeftOpenForPreheatDirty = false;
					this.ComponentsDirty = false;
					this._RootId_ORIG = this._RootId;
					this._RootName_ORIG = this._RootName;
					this._RootTypeId_ORIG = this._RootTypeId;
					this._IsActive_ORIG = this._IsActive;
					this._LocationId_ORIG = this._LocationId;
					this._RootStateId_ORIG = this._RootStateId;
					this._StateComments_ORIG = this._StateComments;
					this._NeedsAttention_ORIG = this._NeedsAttention;
					this._AttentionComments_ORIG = this._AttentionComments;
					this._SupervisorInstructions_ORIG = this._SupervisorInstructions;
					this._WorkerComments_ORIG = this._WorkerComments;
					this._SlideGateLeftOpenForPreheat_ORIG = this._SlideGateLeftOpenForPreheat;
					this._Components_ORIG = this._Components;
				}
			}
			return returnObj;
		}

		public bool UpdateNoWhereClause()
		{
			// Throws a plain Exception when no Database was stored, rather than returning false.
			bool returnObj = false;
			if (mySQLObject != null)
			{
				returnObj = UpdateNoWhereClause(mySQLObject);
			}
			else
			{
				throw new System.Exception("SQLObject is null");
			}
			return returnObj;
		}
		public bool Update(CommonLibrary.Database.Database database, string where)
		{
			// Ignores the dirty flags and compares each value with its snapshot, so a setter that
			// stored the original value again is skipped. Nothing is reset afterwards: flags and
			// snapshots keep their values, so a second call sends the same changes again.
			bool returnObj = true;
			string delimiter = "";
			string updateStr = "";
			// The where text is appended after a single space with no WHERE keyword of its own, so
			// the caller supplies it; for example, IsActive changed to true and "WHERE RootId = 7"
			// give UPDATE vLadle SET IsActive = 1 WHERE RootId = 7.
			string updateString = "UPDATE vLadle SET ";
			if (_RootId != _RootId_ORIG)
			{
				updateStr = string.Format("{0}RootId = {1}", delimiter, _RootId); delimiter = ",";
				updateString += updateStr;
			}
			if (_RootName != _RootName_ORIG)
			{
				string temp = this.RootName;
				temp = temp?.Replace("'", "''");
				updateStr = temp == null ? string.Format("{0}RootName = NULL", delimiter) : string.Format("{0}RootName = '{1}'", delimiter, temp); delimiter = ",";
				updateString += updateStr;
			}
			if (_RootTypeId != _RootTypeId_ORIG)
			{
				updateStr = string.Format("{0}RootTypeId = {1}", delimiter, _RootTypeId); delimiter = ",";
				updateString += updateStr;
			}
			if (_IsActive != _IsActive_ORIG)
			{
				updateStr = string.Format("{0}IsActive = {1}", delimiter, _IsActive ? 1 : 0); delimiter = ",";
				updateString += updateStr;
			}
			{
				Nullable<int> temp1 = _LocationId;
				Nullable<int> temp2 = _LocationId_ORIG;
				// Two nullables count as equal only when their HasValue matches and their values
				// match. Checking HasValue keeps null and 0 apart: null against 0 gives 0 == 0
				// from GetValueOrDefault but false against true for HasValue, so the column is
				// written.
				if (!(temp1.GetValueOrDefault() == temp2.GetValueOrDefault() & temp1.HasValue == temp2.HasValue))
				{
					// Boxing an empty Nullable<int> yields null, so ?? substitutes the text NULL;
					// otherwise the number itself is formatted.
					updateStr = string.Format("{0}LocationId = {1}", delimiter, (object)_LocationId ?? "NULL"); delimiter = ",";
					updateString += updateStr;
				}
			}
			{
				Nullable<int> temp1 = _RootStateId;
				Nullable<int> temp2 = _RootStateId_ORIG;
				if (!(temp1.GetValueOrDefault() == temp2.GetValueOrDefault() & temp1.HasValue == temp2.HasValue))
				{
					updateStr = string.Format("{0}RootStateId = {1}", delimiter, (object)_RootStateId ?? "NULL"); delimiter = ",";
					updateString += updateStr;
				}
			}
			if (_StateComments != _StateComments_ORIG)
			{
				string temp = this.StateComments;
				temp = temp?.Replace("'", "''");
				updateStr = temp == null ? string.Format("{0}StateComments = NULL", delimiter) : string.Format("{0}StateComments = '{1}'", delimiter, temp); delimiter = ",";
				updateString += updateStr;
			}
			if (_NeedsAttention != _NeedsAttention_ORIG)
			{
				updateStr = string.Format("{0}NeedsAttention = {1}", delimiter, _NeedsAttention ? 1 : 0); delimiter = ",";
				updateString += updateStr;
			}
			if (_AttentionComments != _AttentionComments_ORIG)
			{
				string temp = this.AttentionComments;
				temp = temp?.Replace("'", "''");
				updateStr = temp == null ? string.Format("{0}AttentionComments = NULL", delimiter) : string.Format("{0}AttentionComments = '{1}'", delimiter, temp); delimiter = ",";
				updateString += updateStr;
			}
			if (_SupervisorInstructions != _SupervisorInstructions_ORIG)
			{
				string temp = this.SupervisorInstructions;
				temp = temp?.Replace("'", "''");
				updateStr = temp == null ? string.Format("{0}SupervisorInstructions = NULL", delimiter) : string.Format("{0}SupervisorInstructions = '{1}'", delimiter, temp); delimiter = ",";
				updateString += updateStr;
			}
			if (_WorkerComments != _WorkerComments_ORIG)
			{
				string temp = this.WorkerComments;
				temp = temp?.Replace("'", "''");
				updateStr = temp == null ? string.Format("{0}WorkerComments = NULL", delimiter) : string.Format("{0}WorkerComments = '{1}'", delimiter, temp); delimiter = ",";
				updateString += updateStr;
			}
			{
				Nullable<int> temp1 = _SlideGateLeftOpenForPreheat;
				Nullable<int> temp2 = _SlideGateLeftOpenForPreheat_ORIG;
				if (!(temp1.GetValueOrDefault() == temp2.GetValueOrDefault() & temp1.HasValue == temp2.HasValue))
				{
					updateStr = string.Format("{0}SlideGateLeftOpenForPreheat = {1}", delimiter, (object)_SlideGateLeftOpenForPreheat ?? "NULL"); delimiter = ",";
					updateString += updateStr;
				}
			}
			if (_Components != _Components_ORIG)
			{
				string temp = this.Components;
				temp = temp?.Replace("'", "''");
				updateStr = temp == null ? string.Format("{0}Components = NULL", delimiter) : string.Format("{0}Components = '{1}'", delimiter, temp); delimiter = ",";
				updateString += updateStr;
			}
			updateString += " ";
			updateString += where;
			// With no changed column the command is never run and the initial true is returned.
			if (delimiter.Length > 0)
			{
				returnObj = (database.ExecuteUpdate(updateString) > 0);
			}
			return returnObj;
		}

		//This method emulates an upsert operation.  If the view holds no rows it inserts, otherwise it updates.
		public CommonLibrary.Database.InsertResults InsertOrUpdateNoWhereClause(CommonLibrary.Database.Database database)
		{
			CommonLibrary.Database.InsertResults results = null;

			// The choice rests only on whether the view holds any row at all, not on a key: zero
			// rows leads to an insert, and one or more leads to UpdateNoWhereClause, whose
			// statement has no WHERE clause.
			bool doInsert = true;

			string commandString = string.Format("SELECT COUNT(*) FROM vLadle ");
			System.Data.DataTable selectRows = database.ExecuteSelect(commandString);
			
			if (selectRows.Rows.Count > 0) 
			{
				// COUNT(*) returns a single row whose first cell is converted to int; doInsert
				// stays true if no row comes back.
				doInsert = (Convert.ToInt32(selectRows.Rows[0][0]) == 0);
			}

			if (doInsert)
			{
				results = Insert(database);
					results?.IdentityValid();
					if ((results != null) && (results.RowCount > 0))
				{
					this.dirty = false;
				}
			}
			else
			{
				// UpdateNoWhereClause also returns true when there is nothing to update, so a
				// clean object is reported here as a one-row success even though no statement ran.
				if (UpdateNoWhereClause(database))
				{
					//Update Worked, create results to match expected return type
					results = new CommonLibrary.Database.InsertResults(1, null, false);
					this.dirty = false;
				}
				else
				{
					//Update Failed, create results to match expected return type
					results = new CommonLibrary.Database.InsertResults(0, null, false);
				}
			}
			return results;
		}

		public CommonLibrary.Database.InsertResults InsertOrUpdateNoWhereClause()
		{
			CommonLibrary.Database.InsertResults results = null;
			if (mySQLObject != null)
			{
				results = InsertOrUpdateNoWhereClause(mySQLObject);
			}
			else
			{
				throw new System.Exception("SQLObject is null");
			}
			return results;
		}



		//This view has no unique key, so no keyed delete statement can be built.
		public string CreateDelete()
		{
			string returnStr = "DELETE FROM vLadle ";
			// The key string is never filled in, so the check below always fails and every call
			// throws; DeleteNoWhereClause and its parameterless overload therefore end in that
			// exception before ExecuteDelete.
			string uniqueKey = "";


			if (uniqueKey.Length == 0)
			{
				throw new System.Exception("No unique key exists for this table.  Cannot call CreateDelete");
			}
			return returnStr;
		}


		public bool DeleteNoWhereClause(CommonLibrary.Database.Database database)
		{
			bool returnObj = true;
			string deleteString = this.CreateDelete();
			if (deleteString.Length > 0)
			{
				returnObj = (database.ExecuteDelete(deleteString) > 0);
			}
			return returnObj;
		}

		public bool DeleteNoWhereClause()
		{
			bool returnObj = false;
			if (mySQLObject != null)
			{
				returnObj = DeleteNoWhereClause(mySQLObject);
			}
			else
			{
				throw new System.Exception("SQLObject is null");
			}
			return returnObj;
		}

		public static bool Delete(CommonLibrary.Database.Database database, string where)
		{
			bool returnObj = true;
			// Unlike Update(database, where), the caller passes only the condition because WHERE
			// is already part of the text; for example "RootId = 7" gives DELETE FROM vLadle WHERE
			// RootId = 7. The result is true only when at least one row was removed.
			string deleteString = string.Format("DELETE FROM vLadle WHERE {0}", where);
			if (deleteString.Length > 0)
			{
				returnObj = (database.ExecuteDelete(deleteString) > 0);
			}
			return returnObj;
		}

		public bool Delete(string where)
		{
			// Uses only this object's Database, not its column values, to call the static Delete.
			bool returnObj = false;
			if (mySQLObject != null)
			{
				returnObj = Delete(mySQLObject, where);
			}
			else
			{
				throw new System.Exception("SQLObject is null");
			}
			return returnObj;
		}


		public void ResetRecord()
		{
			// Every column is rolled back to its snapshot and every flag cleared, including
			// markForDelete, so CreateInsert and CreateUpdate return empty strings until a setter
			// is called again.
			this._RootId = this._RootId_ORIG;
			this.RootIdDirty = false;
			this._RootName = this._RootName_ORIG;
			this.RootNameDirty = false;
			this._RootTypeId = this._RootTypeId_ORIG;
			this.RootTypeIdDirty = false;
			this._IsActive = this._IsActive_ORIG;
			this.IsActiveDirty = false;
			this._LocationId = this._LocationId_ORIG;
			this.LocationIdDirty = false;
			this._RootStateId = this._RootStateId_ORIG;
			this.RootStateIdDirty = false;
			this._StateComments = this._StateComments_ORIG;
			this.StateCommentsDirty = false;
			this._NeedsAttention = this._NeedsAttention_ORIG;
			this.NeedsAttentionDirty = false;
			this._AttentionComments = this._AttentionComments_ORIG;
			this.AttentionCommentsDirty = false;
			this._SupervisorInstructions = this._SupervisorInstructions_ORIG;
			this.SupervisorInstructionsDirty = false;
			this._WorkerComments = this._WorkerComments_ORIG;
			this.WorkerCommentsDirty = false;
			this._SlideGateLeftOpenForPreheat = this._SlideGateLeftOpenForPreheat_ORIG;
			this.SlideGateLeftOpenForPreheatDirty = false;
			this._Components = this._Components_ORIG;
			this.ComponentsDirty = false;
			this.dirty = false;
			this.markForDelete = false;
		}
		public System.Collections.Generic.Dictionary<string, string> ResolveColumns(System.Data.DataRow sourceRow, System.Tuple<string, string>[] aliases)
		{
			string columnAlias = "";
			System.Collections.Generic.Dictionary<string, string> returnValues = new System.Collections.Generic.Dictionary<string, string>();

			//First, see if aliasing is possible.
			//If there are more columns than our object has, then the aliasing is most likely being used.  We can attempt to see if the database columns match the alias pattern.
			if (sourceRow.Table.Columns.Count > ColumnNames.Length)
			{
				//AliasTables need to be in order, so we test that each column shows up in the correct order.
				int columnIndex = 0;
				// The scan looks for 13 consecutive table columns whose names start with each
				// expected alias, in ColumnNames order. For example, with 14 columns named Extra,
				// RootId, RootName through Components: Extra fails against RootId while
				// structureIndex is 0, so columnIndex moves to 1, and then the next 13 columns
				// match one by one.
				int totalDatabaseColumns = sourceRow.Table.Columns.Count;

				int structureIndex = 0;
				int totalStructureColumns = ColumnNames.Length;

				while ((columnIndex < totalDatabaseColumns) && (structureIndex < totalStructureColumns))
				{
					//Resolve possible alias
					columnAlias = GetAlias(aliases, ColumnNames[structureIndex]);
					// StartsWith is a prefix test, so a column named RootIdOld would also satisfy
					// RootId, and the first complete run found is the one kept.
					if (sourceRow.Table.Columns[columnIndex].ColumnName.StartsWith(columnAlias))
					{
						//Match: Add mapping, increment both indexes
						returnValues.Add(ColumnNames[structureIndex], sourceRow.Table.Columns[columnIndex].ColumnName);
						columnIndex = columnIndex + 1;
						structureIndex = structureIndex + 1;
					}
					else
					{
						//No match, retry the database column as a new start (or move past it) and reset structure column
						if (structureIndex == 0) columnIndex = columnIndex + 1;
						// When the mismatch comes after a partial run, columnIndex is not
						// advanced, so the same column is tested again as the start of a new run
						// against RootId.
						structureIndex = 0;
						//Reset any added references;
						returnValues.Clear();
					}
				}
				// If the table columns ran out before all 13 names matched, the partial map is
				// discarded so the fallback below replaces it.
				if (structureIndex != ColumnNames.Length)
				{
					returnValues.Clear();
				}
			}
			// This fallback runs when the table has 13 or fewer columns or no complete run was
			// found: each name maps to its alias or to itself, whether or not such a column
			// exists, and the constructors skip names the table lacks.
			if (returnValues.Count == 0)
			{
				foreach (string columnName in ColumnNames)
				{
					returnValues.Add(columnName, GetAlias(aliases, columnName));
				}
			}
			return returnValues;
		}

		public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
		{
			if (aliases != null)
			{
				// Array.Find returns the first tuple whose first item equals the name exactly
				// (case-sensitive), or null; the name comes back unchanged when it has no alias or
				// aliases is null. For example, [("RootId", "l_RootId")] maps RootId to l_RootId.
				Tuple<string, string> item = Array.Find(aliases, x => (x.Item1 == columnName));
				columnName = item != null ? item.Item2 : columnName;

			}
			return columnName;
		}
	}
}
