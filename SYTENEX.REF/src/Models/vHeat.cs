/*
 * Holds one vHeat row in memory and moves it between a DataTable and SQL text built by string
 * concatenation. Rows come in through the DataRow constructors. These map columns via
 * ResolveColumns and copy each value into both a current field and a matching _ORIG baseline,
 * without raising any dirty flag. Property setters change the current value and raise both the
 * object-level dirty flag and a per-column flag. CreateInsert and CreateUpdate emit only flagged
 * columns, while Update(where) compares current values with the baselines instead. After a
 * successful Insert or UpdateNoWhereClause the flags are cleared and the baselines advanced, and
 * ResetRecord rolls current values back to those baselines.
 */
#pragma warning disable CS0414, CS8618, CS8625
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using CommonLibrary;

namespace SYTENEX.REF.Models
{
	/// <summary>
	/// Each instance carries one value per name in ColumnNames, in three layers: the current field,
	/// the _ORIG baseline used by ResetRecord and Update(where), and a per-column Dirty flag used
	/// by CreateInsert and CreateUpdate. The Select methods and the DataRow constructors fill the
	/// first two layers; only the property setters raise the third.
	/// </summary>
	public class vHeat
	{
		/// <summary>
		/// Object-level change marker. Every setter raises it. Insert, UpdateNoWhereClause,
		/// ResetRecord and InsertOrUpdateNoWhereClause lower it, and CreateUpdate, when it starts
		/// with the marker set, recomputes it from the per-column flags.
		/// </summary>
		private bool dirty = false;
		/// <summary>
		/// Read-only from outside, so callers can only clear it by saving successfully or by
		/// calling ResetRecord.
		/// </summary>
		public bool Dirty
		{
			get { return this.dirty; }
		}

		/// <summary>
		/// Flag for callers to note a pending delete. Inside this class it is written only by its
		/// setter and cleared by ResetRecord; none of the SQL builders here reads it.
		/// </summary>
		private bool markForDelete = false;
		public bool MarkForDelete
		{
			get { return this.markForDelete; }
			set { this.markForDelete = value; }
		}

		/// <summary>
		/// The 35 column names, in the order ResolveColumns expects to find them as consecutive
		/// columns of a wider source table. They are also the keys both DataRow constructors look
		/// up in the resulting map. A new column has to be added here, in position, as well as in
		/// each constructor and SQL builder.
		/// </summary>
		private string[] ColumnNames = new string[] {
			  "HeatId",
			  "HeatName",
			  "EAFName",
			  "EAFStartTime",
			  "TapStartTime",
			  "LadleOpenTime",
			  "LadleCloseTime",
			  "FinishedTime",
			  "StirMinutes1",
			  "StirMinutes2",
			  "StirMinutes",
			  "LanceMinutes",
			  "ArcMinutes",
			  "TapTemperature",
			  "HoldMinutes",
			  "LMFName",
			  "CasterCode",
			  "CasterName",
			  "SortOrder",
			  "HeatInSequence",
			  "SequenceId",
			  "LadleId",
			  "TundishId",
			  "StirPerformanceId",
			  "LadleOpenTypeId",
			  "ServiceLocationId",
			  "HeatStateId",
			  "IsDumped",
			  "ReladledToHeatId",
			  "ReladledFromHeatId",
			  "ReladledToHeatName",
			  "ReladledFromHeatName",
			  "Workers",
			  "Components",
			  "PositionInSequence"
			};
		/// <summary>
		/// Database handle used by the parameterless Insert, UpdateNoWhereClause,
		/// InsertOrUpdateNoWhereClause, DeleteNoWhereClause and Delete(where) overloads; each of
		/// them throws while it is null. It is set by the database constructors, the copy
		/// constructor and the Select methods.
		/// </summary>
		private CommonLibrary.Database.Database mySQLObject = null;

		/// <summary>
		/// As a non-nullable int this field cannot hold null, so it starts at
		/// Constants.UNDEFINEDINT, and that value survives when the source row has no matching
		/// column.
		/// </summary>
		private int _HeatId = Constants.UNDEFINEDINT;
		/// <summary>
		/// Baseline copy of HeatId as last loaded or saved. ResetRecord restores from it, and
		/// Update(where) emits HeatId only when the current value differs from it.
		/// </summary>
		private int _HeatId_ORIG = Constants.UNDEFINEDINT;

		public int HeatId
		{
			get
			{
				return _HeatId;
			}

			set
			{
				_HeatId = value;
				// The setter flags the column even when the new value equals the old one, so
				// CreateInsert and CreateUpdate will still write it. Update(where) would not,
				// because it compares against the baseline instead of the flag.
				this.dirty = true;
				this.HeatIdDirty = true;
			}
		}
		/// <summary>
		/// Per-column flag read by CreateInsert and CreateUpdate to decide whether HeatId appears
		/// in the statement.
		/// </summary>
		private bool HeatIdDirty = false;

		/// <summary>
		/// The other string columns start as null, but HeatName starts at
		/// Constants.UNDEFINEDSTRING. CreateUpdate treats that value as the signal to write NULL
		/// for this column.
		/// </summary>
		private string _HeatName = Constants.UNDEFINEDSTRING;
		private string _HeatName_ORIG = Constants.UNDEFINEDSTRING;

		/// <summary>
		/// Published limit for callers. The setter passes the literal 50 to Left rather than
		/// reading this field, so the two must be changed together.
		/// </summary>
		public static readonly int HeatNameMaxLength = 50;

		public string HeatName
		{
			get
			{
				return _HeatName;
			}

			set
			{
				// Incoming text goes through the Left extension with 50 before being stored.
				// Values loaded by the DataRow constructors bypass this setter and are kept
				// exactly as read.
				_HeatName = value.Left(50);
				this.dirty = true;
				this.HeatNameDirty = true;
			}
		}
		private bool HeatNameDirty = false;

		/// <summary>
		/// No initializer, so the value is null until set or loaded. CreateInsert and CreateUpdate
		/// both turn a null here into a SQL NULL.
		/// </summary>
		private string _EAFName;
		private string _EAFName_ORIG;

		public static readonly int EAFNameMaxLength = 50;

		public string EAFName
		{
			get
			{
				return _EAFName;
			}

			set
			{
				_EAFName = value.Left(50);
				this.dirty = true;
				this.EAFNameDirty = true;
			}
		}
		private bool EAFNameDirty = false;

		/// <summary>
		/// Nullable so a missing timestamp can round-trip: a DBNull cell loads as null through
		/// Field&lt;DateTime?&gt;, and the SQL builders write NULL for it.
		/// </summary>
		private DateTime? _EAFStartTime;
		private DateTime? _EAFStartTime_ORIG;

		public DateTime? EAFStartTime
		{
			get
			{
				return _EAFStartTime;
			}

			set
			{
				_EAFStartTime = value;
				this.dirty = true;
				this.EAFStartTimeDirty = true;
			}
		}
		private bool EAFStartTimeDirty = false;

		/// <summary>
		/// Same nullable-timestamp handling as EAFStartTime: a current value, a baseline, and a
		/// flag raised by the setter.
		/// </summary>
		private DateTime? _TapStartTime;
		private DateTime? _TapStartTime_ORIG;

		public DateTime? TapStartTime
		{
			get
			{
				return _TapStartTime;
			}

			set
			{
				_TapStartTime = value;
				this.dirty = true;
				this.TapStartTimeDirty = true;
			}
		}
		private bool TapStartTimeDirty = false;

		private DateTime? _LadleOpenTime;
		private DateTime? _LadleOpenTime_ORIG;

		public DateTime? LadleOpenTime
		{
			get
			{
				return _LadleOpenTime;
			}

			set
			{
				_LadleOpenTime = value;
				this.dirty = true;
				this.LadleOpenTimeDirty = true;
			}
		}
		private bool LadleOpenTimeDirty = false;

		private DateTime? _LadleCloseTime;
		private DateTime? _LadleCloseTime_ORIG;

		public DateTime? LadleCloseTime
		{
			get
			{
				return _LadleCloseTime;
			}

			set
			{
				_LadleCloseTime = value;
				this.dirty = true;
				this.LadleCloseTimeDirty = true;
			}
		}
		private bool LadleCloseTimeDirty = false;

		/// <summary>
		/// FinishedTime is handled like the other timestamps. Nothing in this class checks the
		/// order of any timestamp against the others.
		/// </summary>
		private DateTime? _FinishedTime;
		private DateTime? _FinishedTime_ORIG;

		public DateTime? FinishedTime
		{
			get
			{
				return _FinishedTime;
			}

			set
			{
				_FinishedTime = value;
				this.dirty = true;
				this.FinishedTimeDirty = true;
			}
		}
		private bool FinishedTimeDirty = false;

		/// <summary>
		/// Decimal columns are nullable and written without quotes. CreateInsert, CreateUpdate and
		/// Update(where) format them with the invariant culture, so the decimal separator is always
		/// a period.
		/// </summary>
		private decimal? _StirMinutes1;
		private decimal? _StirMinutes1_ORIG;

		public decimal? StirMinutes1
		{
			get
			{
				return _StirMinutes1;
			}

			set
			{
				_StirMinutes1 = value;
				this.dirty = true;
				this.StirMinutes1Dirty = true;
			}
		}
		private bool StirMinutes1Dirty = false;

		private decimal? _StirMinutes2;
		private decimal? _StirMinutes2_ORIG;

		public decimal? StirMinutes2
		{
			get
			{
				return _StirMinutes2;
			}

			set
			{
				_StirMinutes2 = value;
				this.dirty = true;
				this.StirMinutes2Dirty = true;
			}
		}
		private bool StirMinutes2Dirty = false;

		/// <summary>
		/// StirMinutes is stored and written as its own column. This class never derives it from
		/// StirMinutes1 or StirMinutes2.
		/// </summary>
		private decimal? _StirMinutes;
		private decimal? _StirMinutes_ORIG;

		public decimal? StirMinutes
		{
			get
			{
				return _StirMinutes;
			}

			set
			{
				_StirMinutes = value;
				this.dirty = true;
				this.StirMinutesDirty = true;
			}
		}
		private bool StirMinutesDirty = false;

		private decimal? _LanceMinutes;
		private decimal? _LanceMinutes_ORIG;

		public decimal? LanceMinutes
		{
			get
			{
				return _LanceMinutes;
			}

			set
			{
				_LanceMinutes = value;
				this.dirty = true;
				this.LanceMinutesDirty = true;
			}
		}
		private bool LanceMinutesDirty = false;

		private decimal? _ArcMinutes;
		private decimal? _ArcMinutes_ORIG;

		public decimal? ArcMinutes
		{
			get
			{
				return _ArcMinutes;
			}

			set
			{
				_ArcMinutes = value;
				this.dirty = true;
				this.ArcMinutesDirty = true;
			}
		}
		private bool ArcMinutesDirty = false;

		/// <summary>
		/// TapTemperature is handled exactly like the minute columns: a nullable decimal, written
		/// unquoted with invariant-culture formatting.
		/// </summary>
		private decimal? _TapTemperature;
		private decimal? _TapTemperature_ORIG;

		public decimal? TapTemperature
		{
			get
			{
				return _TapTemperature;
			}

			set
			{
				_TapTemperature = value;
				this.dirty = true;
				this.TapTemperatureDirty = true;
			}
		}
		private bool TapTemperatureDirty = false;

		private decimal? _HoldMinutes;
		private decimal? _HoldMinutes_ORIG;

		public decimal? HoldMinutes
		{
			get
			{
				return _HoldMinutes;
			}

			set
			{
				_HoldMinutes = value;
				this.dirty = true;
				this.HoldMinutesDirty = true;
			}
		}
		private bool HoldMinutesDirty = false;

		/// <summary>
		/// LMFName gets the same 50-character Left cut in its setter and the same null-to-NULL
		/// handling as EAFName.
		/// </summary>
		private string _LMFName;
		private string _LMFName_ORIG;

		public static readonly int LMFNameMaxLength = 50;

		public string LMFName
		{
			get
			{
				return _LMFName;
			}

			set
			{
				_LMFName = value.Left(50);
				this.dirty = true;
				this.LMFNameDirty = true;
			}
		}
		private bool LMFNameDirty = false;

		/// <summary>
		/// CasterCode is a nullable int written unquoted through plain string.Format, with no
		/// explicit culture; null becomes NULL.
		/// </summary>
		private int? _CasterCode;
		private int? _CasterCode_ORIG;

		public int? CasterCode
		{
			get
			{
				return _CasterCode;
			}

			set
			{
				_CasterCode = value;
				this.dirty = true;
				this.CasterCodeDirty = true;
			}
		}
		private bool CasterCodeDirty = false;

		private string _CasterName;
		private string _CasterName_ORIG;

		/// <summary>
		/// CasterName is the short text column: its setter keeps Left(4), while the other name
		/// columns use 50.
		/// </summary>
		public static readonly int CasterNameMaxLength = 4;

		public string CasterName
		{
			get
			{
				return _CasterName;
			}

			set
			{
				_CasterName = value.Left(4);
				this.dirty = true;
				this.CasterNameDirty = true;
			}
		}
		private bool CasterNameDirty = false;

		/// <summary>
		/// SortOrder, HeatInSequence and SequenceId are independent nullable ints here. No code in
		/// this class keeps them consistent with each other or with PositionInSequence.
		/// </summary>
		private int? _SortOrder;
		private int? _SortOrder_ORIG;

		public int? SortOrder
		{
			get
			{
				return _SortOrder;
			}

			set
			{
				_SortOrder = value;
				this.dirty = true;
				this.SortOrderDirty = true;
			}
		}
		private bool SortOrderDirty = false;

		private int? _HeatInSequence;
		private int? _HeatInSequence_ORIG;

		public int? HeatInSequence
		{
			get
			{
				return _HeatInSequence;
			}

			set
			{
				_HeatInSequence = value;
				this.dirty = true;
				this.HeatInSequenceDirty = true;
			}
		}
		private bool HeatInSequenceDirty = false;

		private int? _SequenceId;
		private int? _SequenceId_ORIG;

		public int? SequenceId
		{
			get
			{
				return _SequenceId;
			}

			set
			{
				_SequenceId = value;
				this.dirty = true;
				this.SequenceIdDirty = true;
			}
		}
		private bool SequenceIdDirty = false;

		/// <summary>
		/// LadleId, TundishId, StirPerformanceId, LadleOpenTypeId and ServiceLocationId are
		/// nullable ints loaded via Field&lt;int?&gt;. A DBNull cell becomes null and is written
		/// back as NULL.
		/// </summary>
		private int? _LadleId;
		private int? _LadleId_ORIG;

		public int? LadleId
		{
			get
			{
				return _LadleId;
			}

			set
			{
				_LadleId = value;
				this.dirty = true;
				this.LadleIdDirty = true;
			}
		}
		private bool LadleIdDirty = false;

		private int? _TundishId;
		private int? _TundishId_ORIG;

		public int? TundishId
		{
			get
			{
				return _TundishId;
			}

			set
			{
				_TundishId = value;
				this.dirty = true;
				this.TundishIdDirty = true;
			}
		}
		private bool TundishIdDirty = false;

		private int? _StirPerformanceId;
		private int? _StirPerformanceId_ORIG;

		public int? StirPerformanceId
		{
			get
			{
				return _StirPerformanceId;
			}

			set
			{
				_StirPerformanceId = value;
				this.dirty = true;
				this.StirPerformanceIdDirty = true;
			}
		}
		private bool StirPerformanceIdDirty = false;

		private int? _LadleOpenTypeId;
		private int? _LadleOpenTypeId_ORIG;

		public int? LadleOpenTypeId
		{
			get
			{
				return _LadleOpenTypeId;
			}

			set
			{
				_LadleOpenTypeId = value;
				this.dirty = true;
				this.LadleOpenTypeIdDirty = true;
			}
		}
		private bool LadleOpenTypeIdDirty = false;

		private int? _ServiceLocationId;
		private int? _ServiceLocationId_ORIG;

		public int? ServiceLocationId
		{
			get
			{
				return _ServiceLocationId;
			}

			set
			{
				_ServiceLocationId = value;
				this.dirty = true;
				this.ServiceLocationIdDirty = true;
			}
		}
		private bool ServiceLocationIdDirty = false;

		/// <summary>
		/// HeatStateId, like HeatId, is a non-nullable int starting at Constants.UNDEFINEDINT.
		/// Whenever it is written, the builders emit its number, with no NULL branch.
		/// </summary>
		private int _HeatStateId = Constants.UNDEFINEDINT;
		private int _HeatStateId_ORIG = Constants.UNDEFINEDINT;

		public int HeatStateId
		{
			get
			{
				return _HeatStateId;
			}

			set
			{
				_HeatStateId = value;
				this.dirty = true;
				this.HeatStateIdDirty = true;
			}
		}
		private bool HeatStateIdDirty = false;

		/// <summary>
		/// IsDumped defaults to false and goes to SQL as 1 or 0 rather than as a quoted word.
		/// </summary>
		private bool _IsDumped;
		private bool _IsDumped_ORIG;

		public bool IsDumped
		{
			get
			{
				return _IsDumped;
			}

			set
			{
				_IsDumped = value;
				this.dirty = true;
				this.IsDumpedDirty = true;
			}
		}
		private bool IsDumpedDirty = false;

		/// <summary>
		/// The two reladle id columns are nullable ints. Nothing in this class loads or checks any
		/// record they may refer to.
		/// </summary>
		private int? _ReladledToHeatId;
		private int? _ReladledToHeatId_ORIG;

		public int? ReladledToHeatId
		{
			get
			{
				return _ReladledToHeatId;
			}

			set
			{
				_ReladledToHeatId = value;
				this.dirty = true;
				this.ReladledToHeatIdDirty = true;
			}
		}
		private bool ReladledToHeatIdDirty = false;

		private int? _ReladledFromHeatId;
		private int? _ReladledFromHeatId_ORIG;

		public int? ReladledFromHeatId
		{
			get
			{
				return _ReladledFromHeatId;
			}

			set
			{
				_ReladledFromHeatId = value;
				this.dirty = true;
				this.ReladledFromHeatIdDirty = true;
			}
		}
		private bool ReladledFromHeatIdDirty = false;

		/// <summary>
		/// The reladle name columns are cut with Left(50) in their setters and follow the same
		/// null-to-NULL rule as EAFName.
		/// </summary>
		private string _ReladledToHeatName;
		private string _ReladledToHeatName_ORIG;

		public static readonly int ReladledToHeatNameMaxLength = 50;

		public string ReladledToHeatName
		{
			get
			{
				return _ReladledToHeatName;
			}

			set
			{
				_ReladledToHeatName = value.Left(50);
				this.dirty = true;
				this.ReladledToHeatNameDirty = true;
			}
		}
		private bool ReladledToHeatNameDirty = false;

		private string _ReladledFromHeatName;
		private string _ReladledFromHeatName_ORIG;

		public static readonly int ReladledFromHeatNameMaxLength = 50;

		public string ReladledFromHeatName
		{
			get
			{
				return _ReladledFromHeatName;
			}

			set
			{
				_ReladledFromHeatName = value.Left(50);
				this.dirty = true;
				this.ReladledFromHeatNameDirty = true;
			}
		}
		private bool ReladledFromHeatNameDirty = false;

		private string _Workers;
		private string _Workers_ORIG;

		/// <summary>
		/// Workers and Components both pass -1 to Left in their setters. The number is used as it
		/// stands, and no other code in this class reads it.
		/// </summary>
		public static readonly int WorkersMaxLength = -1;

		public string Workers
		{
			get
			{
				return _Workers;
			}

			set
			{
				_Workers = value.Left(-1);
				this.dirty = true;
				this.WorkersDirty = true;
			}
		}
		private bool WorkersDirty = false;

		private string _Components;
		private string _Components_ORIG;

		public static readonly int ComponentsMaxLength = -1;

		public string Components
		{
			get
			{
				return _Components;
			}

			set
			{
				_Components = value.Left(-1);
				this.dirty = true;
				this.ComponentsDirty = true;
			}
		}
		private bool ComponentsDirty = false;

		/// <summary>
		/// PositionInSequence is the only long column. It loads with Field&lt;long?&gt; and is
		/// written unquoted.
		/// </summary>
		private long? _PositionInSequence;
		private long? _PositionInSequence_ORIG;

		public long? PositionInSequence
		{
			get
			{
				return _PositionInSequence;
			}

			set
			{
				_PositionInSequence = value;
				this.dirty = true;
				this.PositionInSequenceDirty = true;
			}
		}
		private bool PositionInSequenceDirty = false;

		/// <summary>
		/// Rolls every current value back to its _ORIG baseline and clears all per-column flags, so
		/// the next CreateInsert or CreateUpdate returns an empty string. The baselines themselves
		/// are left as they are. A reset after a successful save therefore returns to the saved
		/// values, not to the values first loaded.
		/// </summary>
		public void ResetRecord()
		{
			_HeatId = _HeatId_ORIG;
			this.HeatIdDirty = false;

			_HeatName = _HeatName_ORIG;
			this.HeatNameDirty = false;

			_EAFName = _EAFName_ORIG;
			this.EAFNameDirty = false;

			_EAFStartTime = _EAFStartTime_ORIG;
			this.EAFStartTimeDirty = false;

			_TapStartTime = _TapStartTime_ORIG;
			this.TapStartTimeDirty = false;

			_LadleOpenTime = _LadleOpenTime_ORIG;
			this.LadleOpenTimeDirty = false;

			_LadleCloseTime = _LadleCloseTime_ORIG;
			this.LadleCloseTimeDirty = false;

			_FinishedTime = _FinishedTime_ORIG;
			this.FinishedTimeDirty = false;

			_StirMinutes1 = _StirMinutes1_ORIG;
			this.StirMinutes1Dirty = false;

			_StirMinutes2 = _StirMinutes2_ORIG;
			this.StirMinutes2Dirty = false;

			_StirMinutes = _StirMinutes_ORIG;
			this.StirMinutesDirty = false;

			_LanceMinutes = _LanceMinutes_ORIG;
			this.LanceMinutesDirty = false;

			_ArcMinutes = _ArcMinutes_ORIG;
			this.ArcMinutesDirty = false;

			_TapTemperature = _TapTemperature_ORIG;
			this.TapTemperatureDirty = false;

			_HoldMinutes = _HoldMinutes_ORIG;
			this.HoldMinutesDirty = false;

			_LMFName = _LMFName_ORIG;
			this.LMFNameDirty = false;

			_CasterCode = _CasterCode_ORIG;
			this.CasterCodeDirty = false;

			_CasterName = _CasterName_ORIG;
			this.CasterNameDirty = false;

			_SortOrder = _SortOrder_ORIG;
			this.SortOrderDirty = false;

			_HeatInSequence = _HeatInSequence_ORIG;
			this.HeatInSequenceDirty = false;

			_SequenceId = _SequenceId_ORIG;
			this.SequenceIdDirty = false;

			_LadleId = _LadleId_ORIG;
			this.LadleIdDirty = false;

			_TundishId = _TundishId_ORIG;
			this.TundishIdDirty = false;

			_StirPerformanceId = _StirPerformanceId_ORIG;
			this.StirPerformanceIdDirty = false;

			_LadleOpenTypeId = _LadleOpenTypeId_ORIG;
			this.LadleOpenTypeIdDirty = false;

			_ServiceLocationId = _ServiceLocationId_ORIG;
			this.ServiceLocationIdDirty = false;

			_HeatStateId = _HeatStateId_ORIG;
			this.HeatStateIdDirty = false;

			_IsDumped = _IsDumped_ORIG;
			this.IsDumpedDirty = false;

			_ReladledToHeatId = _ReladledToHeatId_ORIG;
			this.ReladledToHeatIdDirty = false;

			_ReladledFromHeatId = _ReladledFromHeatId_ORIG;
			this.ReladledFromHeatIdDirty = false;

			_ReladledToHeatName = _ReladledToHeatName_ORIG;
			this.ReladledToHeatNameDirty = false;

			_ReladledFromHeatName = _ReladledFromHeatName_ORIG;
			this.ReladledFromHeatNameDirty = false;

			_Workers = _Workers_ORIG;
			this.WorkersDirty = false;

			_Components = _Components_ORIG;
			this.ComponentsDirty = false;

			_PositionInSequence = _PositionInSequence_ORIG;
			this.PositionInSequenceDirty = false;

			this.dirty = false;
			// Reset also withdraws a pending delete mark, which none of the save methods clears.
			this.markForDelete = false;
		}

		/// <summary>
		/// Maps each name in ColumnNames to the source column that should supply it. When the
		/// source table is wider than the 35 known columns, it looks for an unbroken run of source
		/// columns whose names start, in order, with each expected name after aliasing. If no full
		/// run exists, or the table is not wider, each name simply maps to its alias or itself. The
		/// returned dictionary is never null and always holds all 35 keys.
		/// </summary>
		public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
		{
			string aliasTo = "";
			Dictionary<string, string> resolves = new Dictionary<string, string>();
			// The search runs only for tables wider than ColumnNames, such as a result that has
			// other columns before or after this record's columns.
			if (sourceRow.Table.Columns.Count > ColumnNames.Length)
			{
				int sourcePos = 0;
				int sourceCount = sourceRow.Table.Columns.Count;
				int aliasPos = 0;
				int aliasCount = ColumnNames.Length;
				// Walks source columns and expected names together. Example: the source columns
				// are X, HeatId, HeatName and the rest, 36 in all. X fails against HeatId while
				// aliasPos is 0, so sourcePos moves to 1; from there every pair matches and
				// aliasPos reaches 35.
				while (sourcePos < sourceCount && aliasPos < aliasCount)
				{
					aliasTo = GetAlias(aliases, ColumnNames[aliasPos]);
					// This is a prefix test, not equality, so a source column named HeatId2 would
					// also be accepted for HeatId.
					if (sourceRow.Table.Columns[sourcePos].ColumnName.StartsWith(aliasTo))
					{
						resolves.Add(ColumnNames[aliasPos], sourceRow.Table.Columns[sourcePos].ColumnName);
						sourcePos++;
						aliasPos++;
					}
					else
					{
						// A mismatch at the first expected name skips that source column. A
						// mismatch later on abandons the run, but the same source column is
						// retried as a possible start, without advancing sourcePos.
						if (aliasPos == 0) sourcePos++;
						aliasPos = 0;
						// Clearing discards the partial run, which also keeps Add from meeting a
						// key twice when a later run starts over.
						resolves.Clear();
					}
				}
				// If the source ran out before all 35 names were matched, the partial map is
				// dropped so the fallback below applies.
				if (aliasPos != ColumnNames.Length)
				{
					resolves.Clear();
				}
			}
			// Fallback mapping: each column reads from its alias if one is given, otherwise from a
			// column of the same name. A name absent from the table does no harm here, because the
			// constructors check that the column exists before reading it.
			if (resolves.Count == 0)
			{
				foreach (string col in ColumnNames)
				{
					resolves.Add(col, GetAlias(aliases, col));
				}
			}
			return resolves;
		}

		/// <summary>
		/// Returns the Item2 of the first alias whose Item1 equals columnName exactly,
		/// case-sensitive. When aliases is null or has no match, it returns columnName itself.
		/// Example: the alias pair (HeatId, H_Id) turns HeatId into H_Id and leaves HeatName
		/// unchanged.
		/// </summary>
		public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
		{
			if (aliases != null)
			{
				// Array.Find stops at the first match, so if two pairs name the same column, the
				// earlier one wins.
				Tuple<string, string>? match = Array.Find(aliases, x => x.Item1 == columnName);
				columnName = match != null ? match.Item2 : columnName;
			}

			return columnName;
		}

		/// <summary>
		/// Creates an empty record with no database handle. Nothing in the class sets the handle on
		/// an existing instance afterward, so the parameterless save and delete overloads throw on
		/// it.
		/// </summary>
		public vHeat() { }

		/// <summary>
		/// Blank record bound to a database, so the parameterless Insert and the related overloads
		/// can run. All values start at their initializers and nothing is flagged yet.
		/// </summary>
		public vHeat(CommonLibrary.Database.Database database)
		{
			mySQLObject = database;
		}

		/// <summary>
		/// Copies the source's current values, read through its getters, into both the current
		/// fields and the baselines. The copy therefore starts clean even if the source had unsaved
		/// edits. Per-column flags and the dirty and delete markers are not copied.
		/// </summary>
		public vHeat(vHeat source)
		{
			_HeatId = source.HeatId;
			_HeatId_ORIG = _HeatId;
			_HeatName = source.HeatName;
			_HeatName_ORIG = _HeatName;
			_EAFName = source.EAFName;
			_EAFName_ORIG = _EAFName;
			_EAFStartTime = source.EAFStartTime;
			_EAFStartTime_ORIG = _EAFStartTime;
			_TapStartTime = source.TapStartTime;
			_TapStartTime_ORIG = _TapStartTime;
			_LadleOpenTime = source.LadleOpenTime;
			_LadleOpenTime_ORIG = _LadleOpenTime;
			_LadleCloseTime = source.LadleCloseTime;
			_LadleCloseTime_ORIG = _LadleCloseTime;
			_FinishedTime = source.FinishedTime;
			_FinishedTime_ORIG = _FinishedTime;
			_StirMinutes1 = source.StirMinutes1;
			_StirMinutes1_ORIG = _StirMinutes1;
			_StirMinutes2 = source.StirMinutes2;
			_StirMinutes2_ORIG = _StirMinutes2;
			_StirMinutes = source.StirMinutes;
			_StirMinutes_ORIG = _StirMinutes;
			_LanceMinutes = source.LanceMinutes;
			_LanceMinutes_ORIG = _LanceMinutes;
			_ArcMinutes = source.ArcMinutes;
			_ArcMinutes_ORIG = _ArcMinutes;
			_TapTemperature = source.TapTemperature;
			_TapTemperature_ORIG = _TapTemperature;
			_HoldMinutes = source.HoldMinutes;
			_HoldMinutes_ORIG = _HoldMinutes;
			_LMFName = source.LMFName;
			_LMFName_ORIG = _LMFName;
			_CasterCode = source.CasterCode;
			_CasterCode_ORIG = _CasterCode;
			_CasterName = source.CasterName;
			_CasterName_ORIG = _CasterName;
			_SortOrder = source.SortOrder;
			_SortOrder_ORIG = _SortOrder;
			_HeatInSequence = source.HeatInSequence;
			_HeatInSequence_ORIG = _HeatInSequence;
			_SequenceId = source.SequenceId;
			_SequenceId_ORIG = _SequenceId;
			_LadleId = source.LadleId;
			_LadleId_ORIG = _LadleId;
			_TundishId = source.TundishId;
			_TundishId_ORIG = _TundishId;
			_StirPerformanceId = source.StirPerformanceId;
			_StirPerformanceId_ORIG = _StirPerformanceId;
			_LadleOpenTypeId = source.LadleOpenTypeId;
			_LadleOpenTypeId_ORIG = _LadleOpenTypeId;
			_ServiceLocationId = source.ServiceLocationId;
			_ServiceLocationId_ORIG = _ServiceLocationId;
			_HeatStateId = source.HeatStateId;
			_HeatStateId_ORIG = _HeatStateId;
			_IsDumped = source.IsDumped;
			_IsDumped_ORIG = _IsDumped;
			_ReladledToHeatId = source.ReladledToHeatId;
			_ReladledToHeatId_ORIG = _ReladledToHeatId;
			_ReladledFromHeatId = source.ReladledFromHeatId;
			_ReladledFromHeatId_ORIG = _ReladledFromHeatId;
			_ReladledToHeatName = source.ReladledToHeatName;
			_ReladledToHeatName_ORIG = _ReladledToHeatName;
			_ReladledFromHeatName = source.ReladledFromHeatName;
			_ReladledFromHeatName_ORIG = _ReladledFromHeatName;
			_Workers = source.Workers;
			_Workers_ORIG = _Workers;
			_Components = source.Components;
			_Components_ORIG = _Components;
			_PositionInSequence = source.PositionInSequence;
			_PositionInSequence_ORIG = _PositionInSequence;
			// The same database handle is assigned, so the copy saves through whatever connection
			// object the source used.
			mySQLObject = source.mySQLObject;
		}

		/// <summary>
		/// Loads one row through the column map from ResolveColumns. Fields are assigned directly,
		/// not through the setters, so no flag is raised and the Left length cuts are not applied.
		/// Each baseline is set right after its field.
		/// </summary>
		public vHeat(DataRow sourceRow, params Tuple<string, string>[] aliases)
		{
			string valueSource = "";
			Dictionary<string, string> aliasTo = ResolveColumns(sourceRow, aliases);

			if (aliasTo != null)
			{
				// Every key is present in the map ResolveColumns returns, so valueSource always
				// ends up holding a column name to try.
				aliasTo.TryGetValue("HeatId", out valueSource);
				// Looking up a missing column name on the DataColumnCollection yields null, so an
				// absent column leaves the field at its initializer instead of throwing.
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					// Field<int> has no null result, so a DBNull HeatId cell makes this read
					// throw; the nullable columns below use Field<T?> instead.
					_HeatId = sourceRow.Field<int>(valueSource);
				}
				// The baseline is set whether or not the column existed, so it always equals the
				// value the record starts with.
				_HeatId_ORIG = _HeatId;
				aliasTo.TryGetValue("HeatName", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_HeatName = sourceRow.Field<string>(valueSource);
				}
				_HeatName_ORIG = _HeatName;
				aliasTo.TryGetValue("EAFName", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_EAFName = sourceRow.Field<string>(valueSource);
				}
				_EAFName_ORIG = _EAFName;
				aliasTo.TryGetValue("EAFStartTime", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					// Field<DateTime?> turns a DBNull cell into null, which the SQL builders later
					// write back as NULL.
					_EAFStartTime = sourceRow.Field<DateTime?>(valueSource);
				}
				_EAFStartTime_ORIG = _EAFStartTime;
				aliasTo.TryGetValue("TapStartTime", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_TapStartTime = sourceRow.Field<DateTime?>(valueSource);
				}
				_TapStartTime_ORIG = _TapStartTime;
				aliasTo.TryGetValue("LadleOpenTime", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_LadleOpenTime = sourceRow.Field<DateTime?>(valueSource);
				}
				_LadleOpenTime_ORIG = _LadleOpenTime;
				aliasTo.TryGetValue("LadleCloseTime", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_LadleCloseTime = sourceRow.Field<DateTime?>(valueSource);
				}
				_LadleCloseTime_ORIG = _LadleCloseTime;
				aliasTo.TryGetValue("FinishedTime", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_FinishedTime = sourceRow.Field<DateTime?>(valueSource);
				}
				_FinishedTime_ORIG = _FinishedTime;
				aliasTo.TryGetValue("StirMinutes1", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					// Decimal cells are read as decimal?, so the column's stored type has to match
					// for the cast to succeed.
					_StirMinutes1 = sourceRow.Field<decimal?>(valueSource);
				}
				_StirMinutes1_ORIG = _StirMinutes1;
				aliasTo.TryGetValue("StirMinutes2", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_StirMinutes2 = sourceRow.Field<decimal?>(valueSource);
				}
				_StirMinutes2_ORIG = _StirMinutes2;
				aliasTo.TryGetValue("StirMinutes", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_StirMinutes = sourceRow.Field<decimal?>(valueSource);
				}
				_StirMinutes_ORIG = _StirMinutes;
				aliasTo.TryGetValue("LanceMinutes", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_LanceMinutes = sourceRow.Field<decimal?>(valueSource);
				}
				_LanceMinutes_ORIG = _LanceMinutes;
				aliasTo.TryGetValue("ArcMinutes", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_ArcMinutes = sourceRow.Field<decimal?>(valueSource);
				}
				_ArcMinutes_ORIG = _ArcMinutes;
				aliasTo.TryGetValue("TapTemperature", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_TapTemperature = sourceRow.Field<decimal?>(valueSource);
				}
				_TapTemperature_ORIG = _TapTemperature;
				aliasTo.TryGetValue("HoldMinutes", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_HoldMinutes = sourceRow.Field<decimal?>(valueSource);
				}
				_HoldMinutes_ORIG = _HoldMinutes;
				aliasTo.TryGetValue("LMFName", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_LMFName = sourceRow.Field<string>(valueSource);
				}
				_LMFName_ORIG = _LMFName;
				aliasTo.TryGetValue("CasterCode", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_CasterCode = sourceRow.Field<int?>(valueSource);
				}
				_CasterCode_ORIG = _CasterCode;
				aliasTo.TryGetValue("CasterName", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_CasterName = sourceRow.Field<string>(valueSource);
				}
				_CasterName_ORIG = _CasterName;
				aliasTo.TryGetValue("SortOrder", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_SortOrder = sourceRow.Field<int?>(valueSource);
				}
				_SortOrder_ORIG = _SortOrder;
				aliasTo.TryGetValue("HeatInSequence", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_HeatInSequence = sourceRow.Field<int?>(valueSource);
				}
				_HeatInSequence_ORIG = _HeatInSequence;
				aliasTo.TryGetValue("SequenceId", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_SequenceId = sourceRow.Field<int?>(valueSource);
				}
				_SequenceId_ORIG = _SequenceId;
				aliasTo.TryGetValue("LadleId", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_LadleId = sourceRow.Field<int?>(valueSource);
				}
				_LadleId_ORIG = _LadleId;
				aliasTo.TryGetValue("TundishId", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_TundishId = sourceRow.Field<int?>(valueSource);
				}
				_TundishId_ORIG = _TundishId;
				aliasTo.TryGetValue("StirPerformanceId", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_StirPerformanceId = sourceRow.Field<int?>(valueSource);
				}
				_StirPerformanceId_ORIG = _StirPerformanceId;
				aliasTo.TryGetValue("LadleOpenTypeId", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_LadleOpenTypeId = sourceRow.Field<int?>(valueSource);
				}
				_LadleOpenTypeId_ORIG = _LadleOpenTypeId;
				aliasTo.TryGetValue("ServiceLocationId", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_ServiceLocationId = sourceRow.Field<int?>(valueSource);
				}
				_ServiceLocationId_ORIG = _ServiceLocationId;
				aliasTo.TryGetValue("HeatStateId", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					// HeatStateId and IsDumped are read as non-nullable int and bool, so their
					// cells must hold values. An absent column keeps Constants.UNDEFINEDINT or
					// false.
					_HeatStateId = sourceRow.Field<int>(valueSource);
				}
				_HeatStateId_ORIG = _HeatStateId;
				aliasTo.TryGetValue("IsDumped", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_IsDumped = sourceRow.Field<bool>(valueSource);
				}
				_IsDumped_ORIG = _IsDumped;
				aliasTo.TryGetValue("ReladledToHeatId", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_ReladledToHeatId = sourceRow.Field<int?>(valueSource);
				}
				_ReladledToHeatId_ORIG = _ReladledToHeatId;
				aliasTo.TryGetValue("ReladledFromHeatId", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_ReladledFromHeatId = sourceRow.Field<int?>(valueSource);
				}
				_ReladledFromHeatId_ORIG = _ReladledFromHeatId;
				aliasTo.TryGetValue("ReladledToHeatName", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_ReladledToHeatName = sourceRow.Field<string>(valueSource);
				}
				_ReladledToHeatName_ORIG = _ReladledToHeatName;
				aliasTo.TryGetValue("ReladledFromHeatName", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_ReladledFromHeatName = sourceRow.Field<string>(valueSource);
				}
				_ReladledFromHeatName_ORIG = _ReladledFromHeatName;
				aliasTo.TryGetValue("Workers", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					// Workers is read in full; the Left call in the setter is not applied on load.
					_Workers = sourceRow.Field<string>(valueSource);
				}
				_Workers_ORIG = _Workers;
				aliasTo.TryGetValue("Components", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_Components = sourceRow.Field<string>(valueSource);
				}
				_Components_ORIG = _Components;
				aliasTo.TryGetValue("PositionInSequence", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_PositionInSequence = sourceRow.Field<long?>(valueSource);
				}
				_PositionInSequence_ORIG = _PositionInSequence;
			}
		}

		/// <summary>
		/// Same loading as the DataRow constructor, plus binding the database handle so the
		/// parameterless save and delete overloads work.
		/// </summary>
		public vHeat(CommonLibrary.Database.Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
		{
			string valueSource = "";
			Dictionary<string, string> aliasTo = ResolveColumns(sourceRow, aliases);

			if (aliasTo != null)
			{
				mySQLObject = database;
				aliasTo.TryGetValue("HeatId", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_HeatId = sourceRow.Field<int>(valueSource);
				}
				_HeatId_ORIG = _HeatId;
				aliasTo.TryGetValue("HeatName", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_HeatName = sourceRow.Field<string>(valueSource);
				}
				_HeatName_ORIG = _HeatName;
				aliasTo.TryGetValue("EAFName", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_EAFName = sourceRow.Field<string>(valueSource);
				}
				_EAFName_ORIG = _EAFName;
				aliasTo.TryGetValue("EAFStartTime", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_EAFStartTime = sourceRow.Field<DateTime?>(valueSource);
				}
				_EAFStartTime_ORIG = _EAFStartTime;
				aliasTo.TryGetValue("TapStartTime", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_TapStartTime = sourceRow.Field<DateTime?>(valueSource);
				}
				_TapStartTime_ORIG = _TapStartTime;
				aliasTo.TryGetValue("LadleOpenTime", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_LadleOpenTime = sourceRow.Field<DateTime?>(valueSource);
				}
				_LadleOpenTime_ORIG = _LadleOpenTime;
				aliasTo.TryGetValue("LadleCloseTime", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_LadleCloseTime = sourceRow.Field<DateTime?>(valueSource);
				}
				_LadleCloseTime_ORIG = _LadleCloseTime;
				aliasTo.TryGetValue("FinishedTime", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_FinishedTime = sourceRow.Field<DateTime?>(valueSource);
				}
				_FinishedTime_ORIG = _FinishedTime;
				aliasTo.TryGetValue("StirMinutes1", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_StirMinutes1 = sourceRow.Field<decimal?>(valueSource);
				}
				_StirMinutes1_ORIG = _StirMinutes1;
				aliasTo.TryGetValue("StirMinutes2", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_StirMinutes2 = sourceRow.Field<decimal?>(valueSource);
				}
				_StirMinutes2_ORIG = _StirMinutes2;
				aliasTo.TryGetValue("StirMinutes", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_StirMinutes = sourceRow.Field<decimal?>(valueSource);
				}
				_StirMinutes_ORIG = _StirMinutes;
				aliasTo.TryGetValue("LanceMinutes", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_LanceMinutes = sourceRow.Field<decimal?>(valueSource);
				}
				_LanceMinutes_ORIG = _LanceMinutes;
				aliasTo.TryGetValue("ArcMinutes", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_ArcMinutes = sourceRow.Field<decimal?>(valueSource);
				}
				_ArcMinutes_ORIG = _ArcMinutes;
				aliasTo.TryGetValue("TapTemperature", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_TapTemperature = sourceRow.Field<decimal?>(valueSource);
				}
				_TapTemperature_ORIG = _TapTemperature;
				aliasTo.TryGetValue("HoldMinutes", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_HoldMinutes = sourceRow.Field<decimal?>(valueSource);
				}
				_HoldMinutes_ORIG = _HoldMinutes;
				aliasTo.TryGetValue("LMFName", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_LMFName = sourceRow.Field<string>(valueSource);
				}
				_LMFName_ORIG = _LMFName;
				aliasTo.TryGetValue("CasterCode", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_CasterCode = sourceRow.Field<int?>(valueSource);
				}
				_CasterCode_ORIG = _CasterCode;
				aliasTo.TryGetValue("CasterName", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_CasterName = sourceRow.Field<string>(valueSource);
				}
				_CasterName_ORIG = _CasterName;
				aliasTo.TryGetValue("SortOrder", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_SortOrder = sourceRow.Field<int?>(valueSource);
				}
				_SortOrder_ORIG = _SortOrder;
				aliasTo.TryGetValue("HeatInSequence", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_HeatInSequence = sourceRow.Field<int?>(valueSource);
				}
				_HeatInSequence_ORIG = _HeatInSequence;
				aliasTo.TryGetValue("SequenceId", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_SequenceId = sourceRow.Field<int?>(valueSource);
				}
				_SequenceId_ORIG = _SequenceId;
				aliasTo.TryGetValue("LadleId", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_LadleId = sourceRow.Field<int?>(valueSource);
				}
				_LadleId_ORIG = _LadleId;
				aliasTo.TryGetValue("TundishId", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_TundishId = sourceRow.Field<int?>(valueSource);
				}
				_TundishId_ORIG = _TundishId;
				aliasTo.TryGetValue("StirPerformanceId", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_StirPerformanceId = sourceRow.Field<int?>(valueSource);
				}
				_StirPerformanceId_ORIG = _StirPerformanceId;
				aliasTo.TryGetValue("LadleOpenTypeId", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_LadleOpenTypeId = sourceRow.Field<int?>(valueSource);
				}
				_LadleOpenTypeId_ORIG = _LadleOpenTypeId;
				aliasTo.TryGetValue("ServiceLocationId", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_ServiceLocationId = sourceRow.Field<int?>(valueSource);
				}
				_ServiceLocationId_ORIG = _ServiceLocationId;
				aliasTo.TryGetValue("HeatStateId", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_HeatStateId = sourceRow.Field<int>(valueSource);
				}
				_HeatStateId_ORIG = _HeatStateId;
				aliasTo.TryGetValue("IsDumped", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_IsDumped = sourceRow.Field<bool>(valueSource);
				}
				_IsDumped_ORIG = _IsDumped;
				aliasTo.TryGetValue("ReladledToHeatId", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_ReladledToHeatId = sourceRow.Field<int?>(valueSource);
				}
				_ReladledToHeatId_ORIG = _ReladledToHeatId;
				aliasTo.TryGetValue("ReladledFromHeatId", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_ReladledFromHeatId = sourceRow.Field<int?>(valueSource);
				}
				_ReladledFromHeatId_ORIG = _ReladledFromHeatId;
				aliasTo.TryGetValue("ReladledToHeatName", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_ReladledToHeatName = sourceRow.Field<string>(valueSource);
				}
				_ReladledToHeatName_ORIG = _ReladledToHeatName;
				aliasTo.TryGetValue("ReladledFromHeatName", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_ReladledFromHeatName = sourceRow.Field<string>(valueSource);
				}
				_ReladledFromHeatName_ORIG = _ReladledFromHeatName;
				aliasTo.TryGetValue("Workers", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_Workers = sourceRow.Field<string>(valueSource);
				}
				_Workers_ORIG = _Workers;
				aliasTo.TryGetValue("Components", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_Components = sourceRow.Field<string>(valueSource);
				}
				_Components_ORIG = _Components;
				aliasTo.TryGetValue("PositionInSequence", out valueSource);
				if (sourceRow.Table.Columns[valueSource] != null)
				{
					_PositionInSequence = sourceRow.Field<long?>(valueSource);
				}
				_PositionInSequence_ORIG = _PositionInSequence;
			}
		}

		/// <summary>
		/// Runs an unfiltered SELECT and builds a record from the first row only, or returns null
		/// when the result is empty; any further rows are ignored. No aliases are passed, so each
		/// column is matched by its own name.
		/// </summary>
		public static vHeat SelectOne(CommonLibrary.Database.Database database)
		{
			vHeat inst_vHeat = null;
			string sqlText = "SELECT * FROM vHeat";

			DataTable data = database.ExecuteSelect(sqlText);
			if (data.Rows.Count > 0)
			{
				inst_vHeat = new SYTENEX.REF.Models.vHeat(data.Rows[0]);
				// The handle is attached after construction because the DataRow constructor used
				// here does not take one.
				inst_vHeat.mySQLObject = database;
			}

			return inst_vHeat;
		}

		public static void SelectMax()
		{
		}

		/// <summary>
		/// Builds a SELECT from optional pieces and wraps each returned row in a record bound to
		/// the same database. where and orderBy are spliced in as written and must not start with
		/// WHERE or ORDER BY, since this method adds those words. A rowCount above 0 adds a TOP
		/// limit. Example: rowCount 5, where "HeatStateId = 2", orderBy "SortOrder" gives SELECT
		/// TOP 5 * FROM vHeat WHERE HeatStateId = 2 ORDER BY SortOrder.
		/// </summary>
		public static List<vHeat> SelectMany(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
		{
			List<vHeat> instances = new List<vHeat>();
			string sqlText = "";
			// A rowCount of zero or below means no row limit.
			if (rowCount > 0)
			{
				if (where.Length > 0)
				{
					sqlText = string.Format("SELECT TOP {0} * FROM vHeat WHERE {1}", rowCount, where);
				}
				else
				{
					sqlText = string.Format("SELECT TOP {0} * FROM vHeat", rowCount);
				}
			}
			else
			{
				if (where.Length > 0)
				{
					sqlText = string.Format("SELECT * FROM vHeat WHERE {0}", where);
				}
				else
				{
					sqlText = string.Format("SELECT * FROM vHeat");
				}
			}

			// ORDER BY is appended last so it follows both the TOP and the WHERE variants.
			if (orderBy.Length > 0)
			{
				sqlText += string.Format(" ORDER BY {0}", orderBy);
			}

			// An empty result yields an empty list, never null.
			DataTable data = database.ExecuteSelect(sqlText);
			foreach (DataRow row in data.Rows)
			{
				SYTENEX.REF.Models.vHeat inst_vHeat = new SYTENEX.REF.Models.vHeat(row);
				inst_vHeat.mySQLObject = database;
				instances.Add(inst_vHeat);
			}
			return instances;
		}

		/// <summary>
		/// Builds an INSERT naming only the flagged columns, always in ColumnNames order, with each
		/// value rendered as a SQL literal. Returns an empty string when no column is flagged.
		/// Example: after setting HeatId to 7 and IsDumped to true, it yields INSERT INTO
		/// vHeat(HeatId,IsDumped) VALUES (7,1).
		/// </summary>
		public string CreateInsert()
		{
			string sqlText = "INSERT INTO vHeat";
			string sqlColumns = "(";
			string sqlValues = " VALUES (";
			string delimitter = "";

			// delimitter stays empty until the first column is written, so the first entry gets no
			// leading comma. It also tells the end of the method whether anything was added.
			if (this.HeatIdDirty)
			{
				sqlColumns += string.Format("{0}HeatId", delimitter);
				sqlValues += string.Format("{0}{1}", delimitter, _HeatId);
				delimitter = ",";
			}

			if (this.HeatNameDirty)
			{
				sqlColumns += string.Format("{0}HeatName", delimitter);
				string esc_HeatName = HeatName;
				// Single quotes are doubled so the text stays inside its SQL literal: a name A'1
				// becomes 'A''1'.
				esc_HeatName = esc_HeatName.Replace("'", "''");
				sqlValues += string.Format("{0}'{1}'", delimitter, esc_HeatName);
				delimitter = ",";
			}

			if (this.EAFNameDirty)
			{
				sqlColumns += string.Format("{0}EAFName", delimitter);
				string esc_EAFName = EAFName;
				esc_EAFName = esc_EAFName?.Replace("'", "''");
				// A null string becomes the bare word null; anything else is quoted after its
				// quotes are doubled.
				sqlValues += esc_EAFName == null ? string.Format("{0}null", delimitter) : string.Format("{0}'{1}'", delimitter, esc_EAFName);
				delimitter = ",";
			}

			if (this.EAFStartTimeDirty)
			{
				sqlColumns += string.Format("{0}EAFStartTime", delimitter);
				// Timestamps are written as quoted text in year-month-day order, with a T
				// separator and milliseconds. The invariant culture keeps the output independent
				// of the machine's regional settings. The pattern carries no time-zone part, so
				// any Kind or offset is not written.
				sqlValues += (_EAFStartTime == null) ? string.Format("{0}NULL", delimitter) : string.Format("{0}'{1}'", delimitter, _EAFStartTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
				delimitter = ",";
			}

			if (this.TapStartTimeDirty)
			{
				sqlColumns += string.Format("{0}TapStartTime", delimitter);
				sqlValues += (_TapStartTime == null) ? string.Format("{0}NULL", delimitter) : string.Format("{0}'{1}'", delimitter, _TapStartTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
				delimitter = ",";
			}

			if (this.LadleOpenTimeDirty)
			{
				sqlColumns += string.Format("{0}LadleOpenTime", delimitter);
				sqlValues += (_LadleOpenTime == null) ? string.Format("{0}NULL", delimitter) : string.Format("{0}'{1}'", delimitter, _LadleOpenTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
				delimitter = ",";
			}

			if (this.LadleCloseTimeDirty)
			{
				sqlColumns += string.Format("{0}LadleCloseTime", delimitter);
				sqlValues += (_LadleCloseTime == null) ? string.Format("{0}NULL", delimitter) : string.Format("{0}'{1}'", delimitter, _LadleCloseTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
				delimitter = ",";
			}

			if (this.FinishedTimeDirty)
			{
				sqlColumns += string.Format("{0}FinishedTime", delimitter);
				sqlValues += (_FinishedTime == null) ? string.Format("{0}NULL", delimitter) : string.Format("{0}'{1}'", delimitter, _FinishedTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
				delimitter = ",";
			}

			if (this.StirMinutes1Dirty)
			{
				sqlColumns += string.Format("{0}StirMinutes1", delimitter);
				// The invariant culture keeps a period as the decimal separator: 12.5 is written
				// as 12.5 even where the current culture would produce 12,5.
				sqlValues += (_StirMinutes1 == null) ? string.Format("{0}NULL", delimitter) : string.Format(CultureInfo.InvariantCulture, "{0}{1}", delimitter, _StirMinutes1);
				delimitter = ",";
			}

			if (this.StirMinutes2Dirty)
			{
				sqlColumns += string.Format("{0}StirMinutes2", delimitter);
				sqlValues += (_StirMinutes2 == null) ? string.Format("{0}NULL", delimitter) : string.Format(CultureInfo.InvariantCulture, "{0}{1}", delimitter, _StirMinutes2);
				delimitter = ",";
			}

			if (this.StirMinutesDirty)
			{
				sqlColumns += string.Format("{0}StirMinutes", delimitter);
				sqlValues += (_StirMinutes == null) ? string.Format("{0}NULL", delimitter) : string.Format(CultureInfo.InvariantCulture, "{0}{1}", delimitter, _StirMinutes);
				delimitter = ",";
			}

			if (this.LanceMinutesDirty)
			{
				sqlColumns += string.Format("{0}LanceMinutes", delimitter);
				sqlValues += (_LanceMinutes == null) ? string.Format("{0}NULL", delimitter) : string.Format(CultureInfo.InvariantCulture, "{0}{1}", delimitter, _LanceMinutes);
				delimitter = ",";
			}

			if (this.ArcMinutesDirty)
			{
				sqlColumns += string.Format("{0}ArcMinutes", delimitter);
				sqlValues += (_ArcMinutes == null) ? string.Format("{0}NULL", delimitter) : string.Format(CultureInfo.InvariantCulture, "{0}{1}", delimitter, _ArcMinutes);
				delimitter = ",";
			}

			if (this.TapTemperatureDirty)
			{
				sqlColumns += string.Format("{0}TapTemperature", delimitter);
				sqlValues += (_TapTemperature == null) ? string.Format("{0}NULL", delimitter) : string.Format(CultureInfo.InvariantCulture, "{0}{1}", delimitter, _TapTemperature);
				delimitter = ",";
			}

			if (this.HoldMinutesDirty)
			{
				sqlColumns += string.Format("{0}HoldMinutes", delimitter);
				sqlValues += (_HoldMinutes == null) ? string.Format("{0}NULL", delimitter) : string.Format(CultureInfo.InvariantCulture, "{0}{1}", delimitter, _HoldMinutes);
				delimitter = ",";
			}

			if (this.LMFNameDirty)
			{
				sqlColumns += string.Format("{0}LMFName", delimitter);
				string esc_LMFName = LMFName;
				esc_LMFName = esc_LMFName?.Replace("'", "''");
				sqlValues += esc_LMFName == null ? string.Format("{0}null", delimitter) : string.Format("{0}'{1}'", delimitter, esc_LMFName);
				delimitter = ",";
			}

			if (this.CasterCodeDirty)
			{
				sqlColumns += string.Format("{0}CasterCode", delimitter);
				// Integer columns are formatted with plain string.Format and left unquoted; null
				// becomes NULL.
				sqlValues += (_CasterCode == null) ? string.Format("{0}NULL", delimitter) : string.Format("{0}{1}", delimitter, _CasterCode);
				delimitter = ",";
			}

			if (this.CasterNameDirty)
			{
				sqlColumns += string.Format("{0}CasterName", delimitter);
				string esc_CasterName = CasterName;
				esc_CasterName = esc_CasterName?.Replace("'", "''");
				sqlValues += esc_CasterName == null ? string.Format("{0}null", delimitter) : string.Format("{0}'{1}'", delimitter, esc_CasterName);
				delimitter = ",";
			}

			if (this.SortOrderDirty)
			{
				sqlColumns += string.Format("{0}SortOrder", delimitter);
				sqlValues += (_SortOrder == null) ? string.Format("{0}NULL", delimitter) : string.Format("{0}{1}", delimitter, _SortOrder);
				delimitter = ",";
			}

			if (this.HeatInSequenceDirty)
			{
				sqlColumns += string.Format("{0}HeatInSequence", delimitter);
				sqlValues += (_HeatInSequence == null) ? string.Format("{0}NULL", delimitter) : string.Format("{0}{1}", delimitter, _HeatInSequence);
				delimitter = ",";
			}

			if (this.SequenceIdDirty)
			{
				sqlColumns += string.Format("{0}SequenceId", delimitter);
				sqlValues += (_SequenceId == null) ? string.Format("{0}NULL", delimitter) : string.Format("{0}{1}", delimitter, _SequenceId);
				delimitter = ",";
			}

			if (this.LadleIdDirty)
			{
				sqlColumns += string.Format("{0}LadleId", delimitter);
				sqlValues += (_LadleId == null) ? string.Format("{0}NULL", delimitter) : string.Format("{0}{1}", delimitter, _LadleId);
				delimitter = ",";
			}

			if (this.TundishIdDirty)
			{
				sqlColumns += string.Format("{0}TundishId", delimitter);
				sqlValues += (_TundishId == null) ? string.Format("{0}NULL", delimitter) : string.Format("{0}{1}", delimitter, _TundishId);
				delimitter = ",";
			}

			if (this.StirPerformanceIdDirty)
			{
				sqlColumns += string.Format("{0}StirPerformanceId", delimitter);
				sqlValues += (_StirPerformanceId == null) ? string.Format("{0}NULL", delimitter) : string.Format("{0}{1}", delimitter, _StirPerformanceId);
				delimitter = ",";
			}

			if (this.LadleOpenTypeIdDirty)
			{
				sqlColumns += string.Format("{0}LadleOpenTypeId", delimitter);
				sqlValues += (_LadleOpenTypeId == null) ? string.Format("{0}NULL", delimitter) : string.Format("{0}{1}", delimitter, _LadleOpenTypeId);
				delimitter = ",";
			}

			if (this.ServiceLocationIdDirty)
			{
				sqlColumns += string.Format("{0}ServiceLocationId", delimitter);
				sqlValues += (_ServiceLocationId == null) ? string.Format("{0}NULL", delimitter) : string.Format("{0}{1}", delimitter, _ServiceLocationId);
				delimitter = ",";
			}

			if (this.HeatStateIdDirty)
			{
				sqlColumns += string.Format("{0}HeatStateId", delimitter);
				// Non-nullable, so whatever int HeatStateId holds is written unquoted, with no
				// NULL case.
				sqlValues += string.Format("{0}{1}", delimitter, _HeatStateId);
				delimitter = ",";
			}

			if (this.IsDumpedDirty)
			{
				sqlColumns += string.Format("{0}IsDumped", delimitter);
				// Booleans go out as 1 or 0.
				sqlValues += string.Format("{0}{1}", delimitter, _IsDumped ? 1 : 0);
				delimitter = ",";
			}

			if (this.ReladledToHeatIdDirty)
			{
				sqlColumns += string.Format("{0}ReladledToHeatId", delimitter);
				sqlValues += (_ReladledToHeatId == null) ? string.Format("{0}NULL", delimitter) : string.Format("{0}{1}", delimitter, _ReladledToHeatId);
				delimitter = ",";
			}

			if (this.ReladledFromHeatIdDirty)
			{
				sqlColumns += string.Format("{0}ReladledFromHeatId", delimitter);
				sqlValues += (_ReladledFromHeatId == null) ? string.Format("{0}NULL", delimitter) : string.Format("{0}{1}", delimitter, _ReladledFromHeatId);
				delimitter = ",";
			}

			if (this.ReladledToHeatNameDirty)
			{
				sqlColumns += string.Format("{0}ReladledToHeatName", delimitter);
				string esc_ReladledToHeatName = ReladledToHeatName;
				esc_ReladledToHeatName = esc_ReladledToHeatName?.Replace("'", "''");
				sqlValues += esc_ReladledToHeatName == null ? string.Format("{0}null", delimitter) : string.Format("{0}'{1}'", delimitter, esc_ReladledToHeatName);
				delimitter = ",";
			}

			if (this.ReladledFromHeatNameDirty)
			{
				sqlColumns += string.Format("{0}ReladledFromHeatName", delimitter);
				string esc_ReladledFromHeatName = ReladledFromHeatName;
				esc_ReladledFromHeatName = esc_ReladledFromHeatName?.Replace("'", "''");
				sqlValues += esc_ReladledFromHeatName == null ? string.Format("{0}null", delimitter) : string.Format("{0}'{1}'", delimitter, esc_ReladledFromHeatName);
				delimitter = ",";
			}

			if (this.WorkersDirty)
			{
				sqlColumns += string.Format("{0}Workers", delimitter);
				string esc_Workers = Workers;
				esc_Workers = esc_Workers?.Replace("'", "''");
				// Workers has no length cut at this point; the text is written as the setter
				// stored it, with quotes doubled.
				sqlValues += esc_Workers == null ? string.Format("{0}null", delimitter) : string.Format("{0}'{1}'", delimitter, esc_Workers);
				delimitter = ",";
			}

			if (this.ComponentsDirty)
			{
				sqlColumns += string.Format("{0}Components", delimitter);
				string esc_Components = Components;
				esc_Components = esc_Components?.Replace("'", "''");
				sqlValues += esc_Components == null ? string.Format("{0}null", delimitter) : string.Format("{0}'{1}'", delimitter, esc_Components);
				delimitter = ",";
			}

			if (this.PositionInSequenceDirty)
			{
				sqlColumns += string.Format("{0}PositionInSequence", delimitter);
				// PositionInSequence, a long, is written unquoted like the int columns.
				sqlValues += (_PositionInSequence == null) ? string.Format("{0}NULL", delimitter) : string.Format("{0}{1}", delimitter, _PositionInSequence);
				delimitter = ",";
			}

			// The column list and the VALUES list are closed and joined only after every column
			// has been considered.
			sqlText = sqlText + sqlColumns + ")";
			sqlText = sqlText + sqlValues + ")";
			// With no flagged column, the statement would end in empty parentheses, so an empty
			// string is returned instead. Insert treats that as nothing to do.
			return delimitter.Length > 0 ? sqlText : "";
		} // CreateInsert()

		/// <summary>
		/// Executes the statement from CreateInsert and marks the record clean only when the result
		/// reports at least one row: every flag is lowered and every baseline moved to the current
		/// value. With nothing flagged, it returns null without touching the database. On a null
		/// result or zero rows, the flags stay raised, so the same insert can be sent again.
		/// </summary>
		public CommonLibrary.Database.InsertResults Insert(CommonLibrary.Database.Database database)
		{
			CommonLibrary.Database.InsertResults insertResults = null;
			string sqlText = this.CreateInsert();
			if (sqlText.Length > 0)
			{
				insertResults = database.ExecuteInsert(sqlText);
				// A null result is checked before RowCount so a failed call does not throw here.
				if (insertResults != null && insertResults.RowCount > 0)
				{
					this.dirty = false;
					this.HeatIdDirty = false;
					this.HeatNameDirty = false;
					this.EAFNameDirty = false;
					this.EAFStartTimeDirty = false;
					this.TapStartTimeDirty = false;
					this.LadleOpenTimeDirty = false;
					this.LadleCloseTimeDirty = false;
					this.FinishedTimeDirty = false;
					this.StirMinutes1Dirty = false;
					this.StirMinutes2Dirty = false;
					this.StirMinutesDirty = false;
					this.LanceMinutesDirty = false;
					this.ArcMinutesDirty = false;
					this.TapTemperatureDirty = false;
					this.HoldMinutesDirty = false;
					this.LMFNameDirty = false;
					this.CasterCodeDirty = false;
					this.CasterNameDirty = false;
					this.SortOrderDirty = false;
					this.HeatInSequenceDirty = false;
					this.SequenceIdDirty = false;
					this.LadleIdDirty = false;
					this.TundishIdDirty = false;
					this.StirPerformanceIdDirty = false;
					this.LadleOpenTypeIdDirty = false;
					this.ServiceLocationIdDirty = false;
					this.HeatStateIdDirty = false;
					this.IsDumpedDirty = false;
					this.ReladledToHeatIdDirty = false;
					this.ReladledFromHeatIdDirty = false;
					this.ReladledToHeatNameDirty = false;
					this.ReladledFromHeatNameDirty = false;
					this.WorkersDirty = false;
					this.ComponentsDirty = false;
					this.PositionInSequenceDirty = false;
					// Advancing the baselines makes a later Update(where) or ResetRecord start
					// from the inserted values.
					this._HeatId_ORIG = this._HeatId;
					this._HeatName_ORIG = this._HeatName;
					this._EAFName_ORIG = this._EAFName;
					this._EAFStartTime_ORIG = this._EAFStartTime;
					this._TapStartTime_ORIG = this._TapStartTime;
					this._LadleOpenTime_ORIG = this._LadleOpenTime;
					this._LadleCloseTime_ORIG = this._LadleCloseTime;
					this._FinishedTime_ORIG = this._FinishedTime;
					this._StirMinutes1_ORIG = this._StirMinutes1;
					this._StirMinutes2_ORIG = this._StirMinutes2;
					this._StirMinutes_ORIG = this._StirMinutes;
					this._LanceMinutes_ORIG = this._LanceMinutes;
					this._ArcMinutes_ORIG = this._ArcMinutes;
					this._TapTemperature_ORIG = this._TapTemperature;
					this._HoldMinutes_ORIG = this._HoldMinutes;
					this._LMFName_ORIG = this._LMFName;
					this._CasterCode_ORIG = this._CasterCode;
					this._CasterName_ORIG = this._CasterName;
					this._SortOrder_ORIG = this._SortOrder;
					this._HeatInSequence_ORIG = this._HeatInSequence;
					this._SequenceId_ORIG = this._SequenceId;
					this._LadleId_ORIG = this._LadleId;
					this._TundishId_ORIG = this._TundishId;
					this._StirPerformanceId_ORIG = this._StirPerformanceId;
					this._LadleOpenTypeId_ORIG = this._LadleOpenTypeId;
					this._ServiceLocationId_ORIG = this._ServiceLocationId;
					this._HeatStateId_ORIG = this._HeatStateId;
					this._IsDumped_ORIG = this._IsDumped;
					this._ReladledToHeatId_ORIG = this._ReladledToHeatId;
					this._ReladledFromHeatId_ORIG = this._ReladledFromHeatId;
					this._ReladledToHeatName_ORIG = this._ReladledToHeatName;
					this._ReladledFromHeatName_ORIG = this._ReladledFromHeatName;
					this._Workers_ORIG = this._Workers;
					this._Components_ORIG = this._Components;
					this._PositionInSequence_ORIG = this._PositionInSequence;

				}
			}
			return insertResults;
		}

		/// <summary>
		/// Inserts through the stored handle; throws when the record was built without one.
		/// </summary>
		public CommonLibrary.Database.InsertResults Insert()
		{
			CommonLibrary.Database.InsertResults insertResults = null;
			if (mySQLObject != null)
			{
				insertResults = this.Insert(mySQLObject);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}

			return insertResults;
		}

		/// <summary>
		/// Builds an UPDATE with a SET entry for each flagged column and no WHERE clause. When the
		/// dirty marker starts set, it is lowered on entry and raised again by each flagged column,
		/// so it ends true exactly when the text has a SET entry. Example: with only TapTemperature
		/// flagged at 1600.5, the result is UPDATE vHeat SET TapTemperature = 1600.5.
		/// </summary>
		public string CreateUpdate()
		{
			string sqlText = "";

			// Nothing is built unless the object-level marker is set. Every setter raises it
			// together with its column flag.
			if (dirty)
			{
				dirty = false;
				string delimitter = "";
				string sqlWhat = "";

				sqlText = "UPDATE vHeat SET ";

				if (this.HeatIdDirty)
				{
					dirty = true;
					sqlWhat = string.Format("{0}HeatId = {1}", delimitter, _HeatId);
					delimitter = ",";
					sqlText += sqlWhat;
				}

				if (this.HeatNameDirty)
				{
					dirty = true;
					// HeatName is written as NULL when it still holds Constants.UNDEFINEDSTRING,
					// its initial value. The other string columns test for null instead.
					if (_HeatName == Constants.UNDEFINEDSTRING)
					{
						sqlWhat = string.Format("{0}HeatName = NULL", delimitter, _HeatName);
					}
					else
					{
						string esc_HeatName = HeatName;
						esc_HeatName = esc_HeatName.Replace("'", "''");
						sqlWhat = string.Format("{0}HeatName = '{1}'", delimitter, esc_HeatName);
					}
					delimitter = ",";
					sqlText += sqlWhat;
				}

				if (this.EAFNameDirty)
				{
					dirty = true;
					// For nullable string columns, a null value becomes NULL, and quote doubling
					// runs only on a non-null value.
					if (_EAFName == null)
					{
						sqlWhat = string.Format("{0}EAFName = NULL", delimitter, _EAFName);
					}
					else
					{
						string esc_EAFName = EAFName;
						esc_EAFName = esc_EAFName.Replace("'", "''");
						sqlWhat = string.Format("{0}EAFName = '{1}'", delimitter, esc_EAFName);
					}
					delimitter = ",";
					sqlText += sqlWhat;
				}

				if (this.EAFStartTimeDirty)
				{
					dirty = true;
					// Nullable timestamps and numbers test HasValue to choose between NULL and a
					// literal.
					if (!_EAFStartTime.HasValue)
					{
						sqlWhat = string.Format("{0}EAFStartTime = NULL", delimitter, _EAFStartTime);
					}
					else
					{
						sqlWhat = string.Format("{0}EAFStartTime = '{1}'", delimitter, _EAFStartTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
					}
					delimitter = ",";
					sqlText += sqlWhat;
				}

				if (this.TapStartTimeDirty)
				{
					dirty = true;
					if (!_TapStartTime.HasValue)
					{
						sqlWhat = string.Format("{0}TapStartTime = NULL", delimitter, _TapStartTime);
					}
					else
					{
						sqlWhat = string.Format("{0}TapStartTime = '{1}'", delimitter, _TapStartTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
					}
					delimitter = ",";
					sqlText += sqlWhat;
				}

				if (this.LadleOpenTimeDirty)
				{
					dirty = true;
					if (!_LadleOpenTime.HasValue)
					{
						sqlWhat = string.Format("{0}LadleOpenTime = NULL", delimitter, _LadleOpenTime);
					}
					else
					{
						sqlWhat = string.Format("{0}LadleOpenTime = '{1}'", delimitter, _LadleOpenTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
					}
					delimitter = ",";
					sqlText += sqlWhat;
				}

				if (this.LadleCloseTimeDirty)
				{
					dirty = true;
					if (!_LadleCloseTime.HasValue)
					{
						sqlWhat = string.Format("{0}LadleCloseTime = NULL", delimitter, _LadleCloseTime);
					}
					else
					{
						sqlWhat = string.Format("{0}LadleCloseTime = '{1}'", delimitter, _LadleCloseTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
					}
					delimitter = ",";
					sqlText += sqlWhat;
				}

				if (this.FinishedTimeDirty)
				{
					dirty = true;
					if (!_FinishedTime.HasValue)
					{
						sqlWhat = string.Format("{0}FinishedTime = NULL", delimitter, _FinishedTime);
					}
					else
					{
						sqlWhat = string.Format("{0}FinishedTime = '{1}'", delimitter, _FinishedTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
					}
					delimitter = ",";
					sqlText += sqlWhat;
				}

				if (this.StirMinutes1Dirty)
				{
					dirty = true;
					if (!_StirMinutes1.HasValue)
					{
						sqlWhat = string.Format("{0}StirMinutes1 = NULL", delimitter, _StirMinutes1);
					}
					else
					{
						// Like CreateInsert, decimals here use the invariant culture, so the
						// separator is a period.
						sqlWhat = string.Format(CultureInfo.InvariantCulture, "{0}StirMinutes1 = {1}", delimitter, _StirMinutes1);
					}
					delimitter = ",";
					sqlText += sqlWhat;
				}

				if (this.StirMinutes2Dirty)
				{
					dirty = true;
					if (!_StirMinutes2.HasValue)
					{
						sqlWhat = string.Format("{0}StirMinutes2 = NULL", delimitter, _StirMinutes2);
					}
					else
					{
						sqlWhat = string.Format(CultureInfo.InvariantCulture, "{0}StirMinutes2 = {1}", delimitter, _StirMinutes2);
					}
					delimitter = ",";
					sqlText += sqlWhat;
				}

				if (this.StirMinutesDirty)
				{
					dirty = true;
					if (!_StirMinutes.HasValue)
					{
						sqlWhat = string.Format("{0}StirMinutes = NULL", delimitter, _StirMinutes);
					}
					else
					{
						sqlWhat = string.Format(CultureInfo.InvariantCulture, "{0}StirMinutes = {1}", delimitter, _StirMinutes);
					}
					delimitter = ",";
					sqlText += sqlWhat;
				}

				if (this.LanceMinutesDirty)
				{
					dirty = true;
					if (!_LanceMinutes.HasValue)
					{
						sqlWhat = string.Format("{0}LanceMinutes = NULL", delimitter, _LanceMinutes);
					}
					else
					{
						sqlWhat = string.Format(CultureInfo.InvariantCulture, "{0}LanceMinutes = {1}", delimitter, _LanceMinutes);
					}
					delimitter = ",";
					sqlText += sqlWhat;
				}

				if (this.ArcMinutesDirty)
				{
					dirty = true;
					if (!_ArcMinutes.HasValue)
					{
						sqlWhat = string.Format("{0}ArcMinutes = NULL", delimitter, _ArcMinutes);
					}
					else
					{
						sqlWhat = string.Format(CultureInfo.InvariantCulture, "{0}ArcMinutes = {1}", delimitter, _ArcMinutes);
					}
					delimitter = ",";
					sqlText += sqlWhat;
				}

				if (this.TapTemperatureDirty)
				{
					dirty = true;
					if (!_TapTemperature.HasValue)
					{
						sqlWhat = string.Format("{0}TapTemperature = NULL", delimitter, _TapTemperature);
					}
					else
					{
						sqlWhat = string.Format(CultureInfo.InvariantCulture, "{0}TapTemperature = {1}", delimitter, _TapTemperature);
					}
					delimitter = ",";
					sqlText += sqlWhat;
				}

				if (this.HoldMinutesDirty)
				{
					dirty = true;
					if (!_HoldMinutes.HasValue)
					{
						sqlWhat = string.Format("{0}HoldMinutes = NULL", delimitter, _HoldMinutes);
					}
					else
					{
						sqlWhat = string.Format(CultureInfo.InvariantCulture, "{0}HoldMinutes = {1}", delimitter, _HoldMinutes);
					}
					delimitter = ",";
					sqlText += sqlWhat;
				}

				if (this.LMFNameDirty)
				{
					dirty = true;
					if (_LMFName == null)
					{
						sqlWhat = string.Format("{0}LMFName = NULL", delimitter, _LMFName);
					}
					else
					{
						string esc_LMFName = LMFName;
						esc_LMFName = esc_LMFName.Replace("'", "''");
						sqlWhat = string.Format("{0}LMFName = '{1}'", delimitter, esc_LMFName);
					}
					delimitter = ",";
					sqlText += sqlWhat;
				}

				if (this.CasterCodeDirty)
				{
					dirty = true;
					if (!_CasterCode.HasValue)
					{
						sqlWhat = string.Format("{0}CasterCode = NULL", delimitter, _CasterCode);
					}
					else
					{
						// A non-null CasterCode is written unquoted with the default format.
						sqlWhat = string.Format("{0}CasterCode = {1}", delimitter, _CasterCode);
					}
					delimitter = ",";
					sqlText += sqlWhat;
				}

				if (this.CasterNameDirty)
				{
					dirty = true;
					if (_CasterName == null)
					{
						sqlWhat = string.Format("{0}CasterName = NULL", delimitter, _CasterName);
					}
					else
					{
						string esc_CasterName = CasterName;
						esc_CasterName = esc_CasterName.Replace("'", "''");
						sqlWhat = string.Format("{0}CasterName = '{1}'", delimitter, esc_CasterName);
					}
					delimitter = ",";
					sqlText += sqlWhat;
				}

				if (this.SortOrderDirty)
				{
					dirty = true;
					if (!_SortOrder.HasValue)
					{
						sqlWhat = string.Format("{0}SortOrder = NULL", delimitter, _SortOrder);
					}
					else
					{
						sqlWhat = string.Format("{0}SortOrder = {1}", delimitter, _SortOrder);
					}
					delimitter = ",";
					sqlText += sqlWhat;
				}

				if (this.HeatInSequenceDirty)
				{
					dirty = true;
					if (!_HeatInSequence.HasValue)
					{
						sqlWhat = string.Format("{0}HeatInSequence = NULL", delimitter, _HeatInSequence);
					}
					else
					{
						sqlWhat = string.Format("{0}HeatInSequence = {1}", delimitter, _HeatInSequence);
					}
					delimitter = ",";
					sqlText += sqlWhat;
				}

				if (this.SequenceIdDirty)
				{
					dirty = true;
					if (!_SequenceId.HasValue)
					{
						sqlWhat = string.Format("{0}SequenceId = NULL", delimitter, _SequenceId);
					}
					else
					{
						sqlWhat = string.Format("{0}SequenceId = {1}", delimitter, _SequenceId);
					}
					delimitter = ",";
					sqlText += sqlWhat;
				}

				if (this.LadleIdDirty)
				{
					dirty = true;
					if (!_LadleId.HasValue)
					{
						sqlWhat = string.Format("{0}LadleId = NULL", delimitter, _LadleId);
					}
					else
					{
						sqlWhat = string.Format("{0}LadleId = {1}", delimitter, _LadleId);
					}
					delimitter = ",";
					sqlText += sqlWhat;
				}

				if (this.TundishIdDirty)
				{
					dirty = true;
					if (!_TundishId.HasValue)
					{
						sqlWhat = string.Format("{0}TundishId = NULL", delimitter, _TundishId);
					}
					else
					{
						sqlWhat = string.Format("{0}TundishId = {1}", delimitter, _TundishId);
					}
					delimitter = ",";
					sqlText += sqlWhat;
				}

				if (this.StirPerformanceIdDirty)
				{
					dirty = true;
					if (!_StirPerformanceId.HasValue)
					{
						sqlWhat = string.Format("{0}StirPerformanceId = NULL", delimitter, _StirPerformanceId);
					}
					else
					{
						sqlWhat = string.Format("{0}StirPerformanceId = {1}", delimitter, _StirPerformanceId);
					}
					delimitter = ",";
					sqlText += sqlWhat;
				}

				if (this.LadleOpenTypeIdDirty)
				{
					dirty = true;
					if (!_LadleOpenTypeId.HasValue)
					{
						sqlWhat = string.Format("{0}LadleOpenTypeId = NULL", delimitter, _LadleOpenTypeId);
					}
					else
					{
						sqlWhat = string.Format("{0}LadleOpenTypeId = {1}", delimitter, _LadleOpenTypeId);
					}
					delimitter = ",";
					sqlText += sqlWhat;
				}

				if (this.ServiceLocationIdDirty)
				{
					dirty = true;
					if (!_ServiceLocationId.HasValue)
					{
						sqlWhat = string.Format("{0}ServiceLocationId = NULL", delimitter, _ServiceLocationId);
					}
					else
					{
						sqlWhat = string.Format("{0}ServiceLocationId = {1}", delimitter, _ServiceLocationId);
					}
					delimitter = ",";
					sqlText += sqlWhat;
				}

				if (this.HeatStateIdDirty)
				{
					dirty = true;
					// HeatStateId and IsDumped have no NULL case in this builder either.
					sqlWhat = string.Format("{0}HeatStateId = {1}", delimitter, _HeatStateId);
					delimitter = ",";
					sqlText += sqlWhat;
				}

				if (this.IsDumpedDirty)
				{
					dirty = true;
					sqlWhat = string.Format("{0}IsDumped = {1}", delimitter, _IsDumped ? 1 : 0);
					delimitter = ",";
					sqlText += sqlWhat;
				}

				if (this.ReladledToHeatIdDirty)
				{
					dirty = true;
					if (!_ReladledToHeatId.HasValue)
					{
						sqlWhat = string.Format("{0}ReladledToHeatId = NULL", delimitter, _ReladledToHeatId);
					}
					else
					{
						sqlWhat = string.Format("{0}ReladledToHeatId = {1}", delimitter, _ReladledToHeatId);
					}
					delimitter = ",";
					sqlText += sqlWhat;
				}

				if (this.ReladledFromHeatIdDirty)
				{
					dirty = true;
					if (!_ReladledFromHeatId.HasValue)
					{
						sqlWhat = string.Format("{0}ReladledFromHeatId = NULL", delimitter, _ReladledFromHeatId);
					}
					else
					{
						sqlWhat = string.Format("{0}ReladledFromHeatId = {1}", delimitter, _ReladledFromHeatId);
					}
					delimitter = ",";
					sqlText += sqlWhat;
				}

				if (this.ReladledToHeatNameDirty)
				{
					dirty = true;
					if (_ReladledToHeatName == null)
					{
						sqlWhat = string.Format("{0}ReladledToHeatName = NULL", delimitter, _ReladledToHeatName);
					}
					else
					{
						string esc_ReladledToHeatName = ReladledToHeatName;
						esc_ReladledToHeatName = esc_ReladledToHeatName.Replace("'", "''");
						sqlWhat = string.Format("{0}ReladledToHeatName = '{1}'", delimitter, esc_ReladledToHeatName);
					}
					delimitter = ",";
					sqlText += sqlWhat;
				}

				if (this.ReladledFromHeatNameDirty)
				{
					dirty = true;
					if (_ReladledFromHeatName == null)
					{
						sqlWhat = string.Format("{0}ReladledFromHeatName = NULL", delimitter, _ReladledFromHeatName);
					}
					else
					{
						string esc_ReladledFromHeatName = ReladledFromHeatName;
						esc_ReladledFromHeatName = esc_ReladledFromHeatName.Replace("'", "''");
						sqlWhat = string.Format("{0}ReladledFromHeatName = '{1}'", delimitter, esc_ReladledFromHeatName);
					}
					delimitter = ",";
					sqlText += sqlWhat;
				}

				if (this.WorkersDirty)
				{
					dirty = true;
					if (_Workers == null)
					{
						sqlWhat = string.Format("{0}Workers = NULL", delimitter, _Workers);
					}
					else
					{
						string esc_Workers = Workers;
						// Quote doubling happens on the full Workers text, so a value containing
						// single quotes grows by one character per quote.
						esc_Workers = esc_Workers.Replace("'", "''");
						sqlWhat = string.Format("{0}Workers = '{1}'", delimitter, esc_Workers);
					}
					delimitter = ",";
					sqlText += sqlWhat;
				}

				if (this.ComponentsDirty)
				{
					dirty = true;
					if (_Components == null)
					{
						sqlWhat = string.Format("{0}Components = NULL", delimitter, _Components);
					}
					else
					{
						string esc_Components = Components;
						esc_Components = esc_Components.Replace("'", "''");
						sqlWhat = string.Format("{0}Components = '{1}'", delimitter, esc_Components);
					}
					delimitter = ",";
					sqlText += sqlWhat;
				}

				if (this.PositionInSequenceDirty)
				{
					dirty = true;
					if (!_PositionInSequence.HasValue)
					{
						sqlWhat = string.Format("{0}PositionInSequence = NULL", delimitter, _PositionInSequence);
					}
					else
					{
						sqlWhat = string.Format("{0}PositionInSequence = {1}", delimitter, _PositionInSequence);
					}
					delimitter = ",";
					sqlText += sqlWhat;
				}
			}
			// Returns an empty string whenever no SET entry was produced, including when the
			// record was already clean.
			if (!dirty)
			{
				sqlText = "";
			}
			return sqlText;
		} // CreateUpdate()

		/// <summary>
		/// Runs the statement from CreateUpdate, which has no WHERE clause, so it applies to every
		/// row in vHeat. Returns true when at least one row was affected, and then clears every
		/// flag and moves the baselines forward. Also returns true, without touching the database,
		/// when there is nothing to write.
		/// </summary>
		public bool UpdateNoWhereClause(CommonLibrary.Database.Database database)
		{
			// Starting at true makes the nothing-to-write case report success.
			bool retVal = true;
			string sqlText = this.CreateUpdate();
			if (sqlText.Length > 0)
			{
				// Zero affected rows yields false and leaves every flag raised, so the change can
				// be sent again.
				retVal = database.ExecuteUpdate(sqlText) > 0;
				if (retVal)
				{
					this.dirty = false;
					this.HeatIdDirty = false;
					this.HeatNameDirty = false;
					this.EAFNameDirty = false;
					this.EAFStartTimeDirty = false;
					this.TapStartTimeDirty = false;
					this.LadleOpenTimeDirty = false;
					this.LadleCloseTimeDirty = false;
					this.FinishedTimeDirty = false;
					this.StirMinutes1Dirty = false;
					this.StirMinutes2Dirty = false;
					this.StirMinutesDirty = false;
					this.LanceMinutesDirty = false;
					this.ArcMinutesDirty = false;
					this.TapTemperatureDirty = false;
					this.HoldMinutesDirty = false;
					this.LMFNameDirty = false;
					this.CasterCodeDirty = false;
					this.CasterNameDirty = false;
					this.SortOrderDirty = false;
					this.HeatInSequenceDirty = false;
					this.SequenceIdDirty = false;
					this.LadleIdDirty = false;
					this.TundishIdDirty = false;
					this.StirPerformanceIdDirty = false;
					this.LadleOpenTypeIdDirty = false;
					this.ServiceLocationIdDirty = false;
					this.HeatStateIdDirty = false;
					this.IsDumpedDirty = false;
					this.ReladledToHeatIdDirty = false;
					this.ReladledFromHeatIdDirty = false;
					this.ReladledToHeatNameDirty = false;
					this.ReladledFromHeatNameDirty = false;
					this.WorkersDirty = false;
					this.ComponentsDirty = false;
					this.PositionInSequenceDirty = false;
					// Baselines now match the written values, so Update(where) will see no
					// differences until the next edit.
					this._HeatId_ORIG = this._HeatId;
					this._HeatName_ORIG = this._HeatName;
					this._EAFName_ORIG = this._EAFName;
					this._EAFStartTime_ORIG = this._EAFStartTime;
					this._TapStartTime_ORIG = this._TapStartTime;
					this._LadleOpenTime_ORIG = this._LadleOpenTime;
					this._LadleCloseTime_ORIG = this._LadleCloseTime;
					this._FinishedTime_ORIG = this._FinishedTime;
					this._StirMinutes1_ORIG = this._StirMinutes1;
					this._StirMinutes2_ORIG = this._StirMinutes2;
					this._StirMinutes_ORIG = this._StirMinutes;
					this._LanceMinutes_ORIG = this._LanceMinutes;
					this._ArcMinutes_ORIG = this._ArcMinutes;
					this._TapTemperature_ORIG = this._TapTemperature;
					this._HoldMinutes_ORIG = this._HoldMinutes;
					this._LMFName_ORIG = this._LMFName;
					this._CasterCode_ORIG = this._CasterCode;
					this._CasterName_ORIG = this._CasterName;
					this._SortOrder_ORIG = this._SortOrder;
					this._HeatInSequence_ORIG = this._HeatInSequence;
					this._SequenceId_ORIG = this._SequenceId;
					this._LadleId_ORIG = this._LadleId;
					this._TundishId_ORIG = this._TundishId;
					this._StirPerformanceId_ORIG = this._StirPerformanceId;
					this._LadleOpenTypeId_ORIG = this._LadleOpenTypeId;
					this._ServiceLocationId_ORIG = this._ServiceLocationId;
					this._HeatStateId_ORIG = this._HeatStateId;
					this._IsDumped_ORIG = this._IsDumped;
					this._ReladledToHeatId_ORIG = this._ReladledToHeatId;
					this._ReladledFromHeatId_ORIG = this._ReladledFromHeatId;
					this._ReladledToHeatName_ORIG = this._ReladledToHeatName;
					this._ReladledFromHeatName_ORIG = this._ReladledFromHeatName;
					this._Workers_ORIG = this._Workers;
					this._Components_ORIG = this._Components;
					this._PositionInSequence_ORIG = this._PositionInSequence;

				}
			}


			return retVal;
		}

		/// <summary>
		/// Same update through the stored handle; throws when none was given.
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

		/// <summary>
		/// Builds an UPDATE from value differences rather than from flags: a column is included
		/// only when its current value differs from its baseline. The caller's where text is
		/// appended as written, with the WHERE keyword added when missing. Returns true when
		/// nothing differed, otherwise whether any row was affected. Flags and baselines are left
		/// as they are, so calling it again resends the same SET list.
		/// </summary>
		public bool Update(CommonLibrary.Database.Database database, string where)
		{
			bool retVal = true;
			string delimitter = "";
			string sqlWhat = "";

			string sqlText = "UPDATE vHeat SET ";
			// Comparison with _ORIG replaces the per-column flags here. CreateUpdate would include
			// a column that was reassigned its existing value; this method would not.
			if (_HeatId != _HeatId_ORIG)
			{
				sqlWhat = string.Format("{0}HeatId = {1}", delimitter, _HeatId);
				delimitter = ",";
				sqlText += sqlWhat;
			}

			if (_HeatName != _HeatName_ORIG)
			{
				string esc_HeatName = HeatName;
				esc_HeatName = esc_HeatName.Replace("'", "''");
				sqlWhat = string.Format("{0}HeatName = '{1}'", delimitter, esc_HeatName);
				delimitter = ",";
				sqlText += sqlWhat;
			}

			if (_EAFName != _EAFName_ORIG)
			{
				string esc_EAFName = EAFName;
				esc_EAFName = esc_EAFName?.Replace("'", "''");
				// A change from text to null yields EAFName = NULL rather than a quoted empty
				// string.
				sqlWhat = esc_EAFName == null ? string.Format("{0}EAFName = NULL", delimitter) : string.Format("{0}EAFName = '{1}'", delimitter, esc_EAFName);
				delimitter = ",";
				sqlText += sqlWhat;
			}

			if (_EAFStartTime != _EAFStartTime_ORIG)
			{
				// A change to or from null also counts as a difference, so clearing a timestamp
				// yields EAFStartTime = NULL.
				sqlWhat = (_EAFStartTime == null) ? string.Format("{0}EAFStartTime = NULL", delimitter) : string.Format("{0}EAFStartTime = '{1}'", delimitter, _EAFStartTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
				delimitter = ",";
				sqlText += sqlWhat;
			}

			if (_TapStartTime != _TapStartTime_ORIG)
			{
				sqlWhat = (_TapStartTime == null) ? string.Format("{0}TapStartTime = NULL", delimitter) : string.Format("{0}TapStartTime = '{1}'", delimitter, _TapStartTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
				delimitter = ",";
				sqlText += sqlWhat;
			}

			if (_LadleOpenTime != _LadleOpenTime_ORIG)
			{
				sqlWhat = (_LadleOpenTime == null) ? string.Format("{0}LadleOpenTime = NULL", delimitter) : string.Format("{0}LadleOpenTime = '{1}'", delimitter, _LadleOpenTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
				delimitter = ",";
				sqlText += sqlWhat;
			}

			if (_LadleCloseTime != _LadleCloseTime_ORIG)
			{
				sqlWhat = (_LadleCloseTime == null) ? string.Format("{0}LadleCloseTime = NULL", delimitter) : string.Format("{0}LadleCloseTime = '{1}'", delimitter, _LadleCloseTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
				delimitter = ",";
				sqlText += sqlWhat;
			}

			if (_FinishedTime != _FinishedTime_ORIG)
			{
				sqlWhat = (_FinishedTime == null) ? string.Format("{0}FinishedTime = NULL", delimitter) : string.Format("{0}FinishedTime = '{1}'", delimitter, _FinishedTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
				delimitter = ",";
				sqlText += sqlWhat;
			}

			if (_StirMinutes1 != _StirMinutes1_ORIG)
			{
				// Decimal comparison is by numeric value, so 1.50 replacing 1.5 is not treated as
				// a change.
				sqlWhat = (_StirMinutes1 == null) ? string.Format("{0}StirMinutes1 = NULL", delimitter) : string.Format(CultureInfo.InvariantCulture, "{0}StirMinutes1 = {1}", delimitter, _StirMinutes1);
				delimitter = ",";
				sqlText += sqlWhat;
			}

			if (_StirMinutes2 != _StirMinutes2_ORIG)
			{
				sqlWhat = (_StirMinutes2 == null) ? string.Format("{0}StirMinutes2 = NULL", delimitter) : string.Format(CultureInfo.InvariantCulture, "{0}StirMinutes2 = {1}", delimitter, _StirMinutes2);
				delimitter = ",";
				sqlText += sqlWhat;
			}

			if (_StirMinutes != _StirMinutes_ORIG)
			{
				sqlWhat = (_StirMinutes == null) ? string.Format("{0}StirMinutes = NULL", delimitter) : string.Format(CultureInfo.InvariantCulture, "{0}StirMinutes = {1}", delimitter, _StirMinutes);
				delimitter = ",";
				sqlText += sqlWhat;
			}

			if (_LanceMinutes != _LanceMinutes_ORIG)
			{
				sqlWhat = (_LanceMinutes == null) ? string.Format("{0}LanceMinutes = NULL", delimitter) : string.Format(CultureInfo.InvariantCulture, "{0}LanceMinutes = {1}", delimitter, _LanceMinutes);
				delimitter = ",";
				sqlText += sqlWhat;
			}

			if (_ArcMinutes != _ArcMinutes_ORIG)
			{
				sqlWhat = (_ArcMinutes == null) ? string.Format("{0}ArcMinutes = NULL", delimitter) : string.Format(CultureInfo.InvariantCulture, "{0}ArcMinutes = {1}", delimitter, _ArcMinutes);
				delimitter = ",";
				sqlText += sqlWhat;
			}

			if (_TapTemperature != _TapTemperature_ORIG)
			{
				sqlWhat = (_TapTemperature == null) ? string.Format("{0}TapTemperature = NULL", delimitter) : string.Format(CultureInfo.InvariantCulture, "{0}TapTemperature = {1}", delimitter, _TapTemperature);
				delimitter = ",";
				sqlText += sqlWhat;
			}

			if (_HoldMinutes != _HoldMinutes_ORIG)
			{
				sqlWhat = (_HoldMinutes == null) ? string.Format("{0}HoldMinutes = NULL", delimitter) : string.Format(CultureInfo.InvariantCulture, "{0}HoldMinutes = {1}", delimitter, _HoldMinutes);
				delimitter = ",";
				sqlText += sqlWhat;
			}

			if (_LMFName != _LMFName_ORIG)
			{
				string esc_LMFName = LMFName;
				esc_LMFName = esc_LMFName?.Replace("'", "''");
				sqlWhat = esc_LMFName == null ? string.Format("{0}LMFName = NULL", delimitter) : string.Format("{0}LMFName = '{1}'", delimitter, esc_LMFName);
				delimitter = ",";
				sqlText += sqlWhat;
			}

			if (_CasterCode != _CasterCode_ORIG)
			{
				// Nullable int comparison is lifted, so null against 0 counts as a difference and
				// 0 against 0 does not.
				sqlWhat = (_CasterCode == null) ? string.Format("{0}CasterCode = NULL", delimitter) : string.Format("{0}CasterCode = {1}", delimitter, _CasterCode);
				delimitter = ",";
				sqlText += sqlWhat;
			}

			if (_CasterName != _CasterName_ORIG)
			{
				string esc_CasterName = CasterName;
				esc_CasterName = esc_CasterName?.Replace("'", "''");
				sqlWhat = esc_CasterName == null ? string.Format("{0}CasterName = NULL", delimitter) : string.Format("{0}CasterName = '{1}'", delimitter, esc_CasterName);
				delimitter = ",";
				sqlText += sqlWhat;
			}

			if (_SortOrder != _SortOrder_ORIG)
			{
				sqlWhat = (_SortOrder == null) ? string.Format("{0}SortOrder = NULL", delimitter) : string.Format("{0}SortOrder = {1}", delimitter, _SortOrder);
				delimitter = ",";
				sqlText += sqlWhat;
			}

			if (_HeatInSequence != _HeatInSequence_ORIG)
			{
				sqlWhat = (_HeatInSequence == null) ? string.Format("{0}HeatInSequence = NULL", delimitter) : string.Format("{0}HeatInSequence = {1}", delimitter, _HeatInSequence);
				delimitter = ",";
				sqlText += sqlWhat;
			}

			if (_SequenceId != _SequenceId_ORIG)
			{
				sqlWhat = (_SequenceId == null) ? string.Format("{0}SequenceId = NULL", delimitter) : string.Format("{0}SequenceId = {1}", delimitter, _SequenceId);
				delimitter = ",";
				sqlText += sqlWhat;
			}

			if (_LadleId != _LadleId_ORIG)
			{
				sqlWhat = (_LadleId == null) ? string.Format("{0}LadleId = NULL", delimitter) : string.Format("{0}LadleId = {1}", delimitter, _LadleId);
				delimitter = ",";
				sqlText += sqlWhat;
			}

			if (_TundishId != _TundishId_ORIG)
			{
				sqlWhat = (_TundishId == null) ? string.Format("{0}TundishId = NULL", delimitter) : string.Format("{0}TundishId = {1}", delimitter, _TundishId);
				delimitter = ",";
				sqlText += sqlWhat;
			}

			if (_StirPerformanceId != _StirPerformanceId_ORIG)
			{
				sqlWhat = (_StirPerformanceId == null) ? string.Format("{0}StirPerformanceId = NULL", delimitter) : string.Format("{0}StirPerformanceId = {1}", delimitter, _StirPerformanceId);
				delimitter = ",";
				sqlText += sqlWhat;
			}

			if (_LadleOpenTypeId != _LadleOpenTypeId_ORIG)
			{
				sqlWhat = (_LadleOpenTypeId == null) ? string.Format("{0}LadleOpenTypeId = NULL", delimitter) : string.Format("{0}LadleOpenTypeId = {1}", delimitter, _LadleOpenTypeId);
				delimitter = ",";
				sqlText += sqlWhat;
			}

			if (_ServiceLocationId != _ServiceLocationId_ORIG)
			{
				sqlWhat = (_ServiceLocationId == null) ? string.Format("{0}ServiceLocationId = NULL", delimitter) : string.Format("{0}ServiceLocationId = {1}", delimitter, _ServiceLocationId);
				delimitter = ",";
				sqlText += sqlWhat;
			}

			if (_HeatStateId != _HeatStateId_ORIG)
			{
				sqlWhat = string.Format("{0}HeatStateId = {1}", delimitter, _HeatStateId);
				delimitter = ",";
				sqlText += sqlWhat;
			}

			// A changed IsDumped is written as 1 or 0.
			if (_IsDumped != _IsDumped_ORIG)
			{
				sqlWhat = string.Format("{0}IsDumped = {1}", delimitter, _IsDumped ? 1 : 0);
				delimitter = ",";
				sqlText += sqlWhat;
			}

			if (_ReladledToHeatId != _ReladledToHeatId_ORIG)
			{
				sqlWhat = (_ReladledToHeatId == null) ? string.Format("{0}ReladledToHeatId = NULL", delimitter) : string.Format("{0}ReladledToHeatId = {1}", delimitter, _ReladledToHeatId);
				delimitter = ",";
				sqlText += sqlWhat;
			}

			if (_ReladledFromHeatId != _ReladledFromHeatId_ORIG)
			{
				sqlWhat = (_ReladledFromHeatId == null) ? string.Format("{0}ReladledFromHeatId = NULL", delimitter) : string.Format("{0}ReladledFromHeatId = {1}", delimitter, _ReladledFromHeatId);
				delimitter = ",";
				sqlText += sqlWhat;
			}

			if (_ReladledToHeatName != _ReladledToHeatName_ORIG)
			{
				string esc_ReladledToHeatName = ReladledToHeatName;
				esc_ReladledToHeatName = esc_ReladledToHeatName?.Replace("'", "''");
				sqlWhat = esc_ReladledToHeatName == null ? string.Format("{0}ReladledToHeatName = NULL", delimitter) : string.Format("{0}ReladledToHeatName = '{1}'", delimitter, esc_ReladledToHeatName);
				delimitter = ",";
				sqlText += sqlWhat;
			}

			if (_ReladledFromHeatName != _ReladledFromHeatName_ORIG)
			{
				string esc_ReladledFromHeatName = ReladledFromHeatName;
				esc_ReladledFromHeatName = esc_ReladledFromHeatName?.Replace("'", "''");
				sqlWhat = esc_ReladledFromHeatName == null ? string.Format("{0}ReladledFromHeatName = NULL", delimitter) : string.Format("{0}ReladledFromHeatName = '{1}'", delimitter, esc_ReladledFromHeatName);
				delimitter = ",";
				sqlText += sqlWhat;
			}

			if (_Workers != _Workers_ORIG)
			{
				string esc_Workers = Workers;
				esc_Workers = esc_Workers?.Replace("'", "''");
				sqlWhat = esc_Workers == null ? string.Format("{0}Workers = NULL", delimitter) : string.Format("{0}Workers = '{1}'", delimitter, esc_Workers);
				delimitter = ",";
				sqlText += sqlWhat;
			}

			if (_Components != _Components_ORIG)
			{
				string esc_Components = Components;
				esc_Components = esc_Components?.Replace("'", "''");
				sqlWhat = esc_Components == null ? string.Format("{0}Components = NULL", delimitter) : string.Format("{0}Components = '{1}'", delimitter, esc_Components);
				delimitter = ",";
				sqlText += sqlWhat;
			}

			if (_PositionInSequence != _PositionInSequence_ORIG)
			{
				sqlWhat = (_PositionInSequence == null) ? string.Format("{0}PositionInSequence = NULL", delimitter) : string.Format("{0}PositionInSequence = {1}", delimitter, _PositionInSequence);
				delimitter = ",";
				sqlText += sqlWhat;
			}

			// Adds the WHERE keyword unless where is empty or whitespace, or already begins with
			// WHERE in any letter case. Example: "HeatId = 7" becomes " WHERE HeatId = 7", "where
			// HeatId = 7" is appended after a single space, and an empty string leaves the
			// statement with no WHERE.
			sqlText += (string.IsNullOrWhiteSpace(where) || where.TrimStart().StartsWith("WHERE", StringComparison.OrdinalIgnoreCase)) ? " " : " WHERE ";
			sqlText += where;
			// The statement runs only if some SET entry was added; otherwise retVal stays true.
			if (delimitter.Length > 0)
			{
				retVal = database.ExecuteUpdate(sqlText) > 0;
			}

			return retVal;
		}

		/// <summary>
		/// Counts the rows in vHeat and inserts this record when there are none; otherwise it runs
		/// UpdateNoWhereClause against every row. The update outcome is reported as an
		/// InsertResults built here, with 1 for success and 0 for failure. UpdateNoWhereClause
		/// reports success when there is nothing to write, so a clean record on a non-empty table
		/// also comes back as 1.
		/// </summary>
		public CommonLibrary.Database.InsertResults InsertOrUpdateNoWhereClause(CommonLibrary.Database.Database database)
		{
			bool doInsert = true;
			CommonLibrary.Database.InsertResults insertResults = null;
			string sqlText = string.Format("SELECT COUNT(*) FROM vHeat ");
			DataTable data = database.ExecuteSelect(sqlText);
			if (data.Rows.Count > 0)
			{
				// Convert.ToInt32 accepts the COUNT cell whatever integral type it arrives as. An
				// empty result keeps doInsert true.
				doInsert = Convert.ToInt32(data.Rows[0][0]) == 0;
			}

			if (doInsert)
			{
				// Insert returns null when nothing is flagged, so the checks below guard against a
				// null result.
				insertResults = this.Insert(database);
				insertResults?.IdentityValid();
				if (insertResults != null && insertResults.RowCount > 0)
				{
					this.dirty = false;
				}
			}
			else if (this.UpdateNoWhereClause(database))
			{
				// A successful update is reported with a row count of 1, whatever number of rows
				// the statement actually changed.
				insertResults = new CommonLibrary.Database.InsertResults(1, null, false);
				this.dirty = false;
			}
			else
			{
				// A failed update leaves the flags raised, because UpdateNoWhereClause clears them
				// only on success.
				insertResults = new CommonLibrary.Database.InsertResults(0, null, false);
			}

			return insertResults;
		}

		/// <summary>
		/// Stored-handle variant; throws without one.
		/// </summary>
		public CommonLibrary.Database.InsertResults InsertOrUpdateNoWhereClause()
		{
			CommonLibrary.Database.InsertResults insertResults = null;
			if (mySQLObject != null)
			{
				insertResults = this.InsertOrUpdateNoWhereClause(mySQLObject);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}

			return insertResults;
		}

		/// <summary>
		/// Builds a DELETE for a table with no unique key: sqlWhere is never filled, so the length
		/// check always fails and the method throws before returning. Rows can only be removed
		/// through Delete(where).
		/// </summary>
		public string CreateDelete()
		{
			string sqlText = "DELETE FROM vHeat ";
			string sqlWhere = "";

			if (sqlWhere.Length == 0)
			{
				throw new Exception("No unique key exists for this table.  Cannot call CreateDelete");
			}

			return sqlText;
		}

		/// <summary>
		/// Calls CreateDelete, so it ends in the exception raised there before any statement runs.
		/// </summary>
		public bool DeleteNoWhereClause(CommonLibrary.Database.Database database)
		{
			bool retVal = true;
			string sqlText = this.CreateDelete();
			if (sqlText.Length > 0)
			{
				retVal = database.ExecuteDelete(sqlText) > 0;
			}

			return retVal;
		}

		/// <summary>
		/// Stored-handle variant of DeleteNoWhereClause; it throws either for a missing handle or
		/// from CreateDelete.
		/// </summary>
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

		/// <summary>
		/// Deletes the rows matched by the caller's condition, which is placed after WHERE as
		/// written and so must not include the keyword itself. Returns true only when the database
		/// reports at least one deleted row.
		/// </summary>
		public static bool Delete(CommonLibrary.Database.Database database, string where)
		{
			bool retVal = true;
			// The condition is not tied to this record in any way; the same text removes every row
			// it matches.
			string sqlText = string.Format("DELETE FROM vHeat WHERE {0}", where);
			if (sqlText.Length > 0)
			{
				retVal = database.ExecuteDelete(sqlText) > 0;
			}

			return retVal;
		}

		/// <summary>
		/// Instance form that uses the stored handle and throws without one. It deletes by the
		/// given condition, not by this record's values.
		/// </summary>
		public bool Delete(string where)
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
	}
}
