/*
 * Maps one row of the Sequence table, nineteen columns, to an object that tracks its own changes
 * and builds the SQL text to read, insert, update and delete it. Each setter stores its value and
 * raises the record flag and that column's flag. The _ORIG fields keep the last loaded or saved
 * values for ResetRecord, the update and delete WHERE clauses, and the where-based Update. Insert
 * and Update run CreateInsert and CreateUpdate and, on success, clear the flags and refresh the
 * originals. Overloads without a database use the stored one and throw when it is missing.
 */
using CommonLibrary;
using CommonLibrary.Database;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;

namespace SYTENEX.REF.Models
{

    /// <summary>
	/// Sequence - is a Datatable Wrapper Class.
    /// </summary>
    public class Sequence
    {
        /// <summary>
        /// Expected column order for ResolveColumns when a row carries extra columns; the statement
        /// builders emit columns in this same order.
        /// </summary>
        private string[] ColumnNames = {
			"SequenceId","CasterCode","FirstHeatId","LastHeatId","SequenceName","TundishId","StopperRodOpen","StopperRodClose","AimDeskullTime","DeskullTime","TundishCar","SkullWeight","SlagDepth","Heats","IsFirstAfterRelining","MandrelUsed","SequenceStateId","HoldMinutes","CasterName"
		};

        #region Variables
        /// <summary>
        /// Record-level change flag: raised by each setter; cleared by ResetRecord, by successful
        /// saves and by InsertOrUpdate. CreateUpdate recomputes it from the column flags.
        /// </summary>
        private bool dirty = false;
        private bool markForDelete = false;
        /// <summary>
        /// Database for the parameterless Insert, Update, InsertOrUpdate and Delete overloads; set
        /// by the database constructors, the copy constructor and the Select methods.
        /// </summary>
        private CommonLibrary.Database.Database mySQLObject = null;

        #region Property Dirty Flags
        /// <summary>
        /// A set flag puts its column into CreateInsert and CreateUpdate whatever the value, even
        /// when a setter wrote back the value already held.
        /// </summary>
        private bool SequenceIdDirty = false;
        private bool CasterCodeDirty = false;
        private bool FirstHeatIdDirty = false;
        private bool LastHeatIdDirty = false;
        private bool SequenceNameDirty = false;
        private bool TundishIdDirty = false;
        private bool StopperRodOpenDirty = false;
        private bool StopperRodCloseDirty = false;
        private bool AimDeskullTimeDirty = false;
        private bool DeskullTimeDirty = false;
        private bool TundishCarDirty = false;
        private bool SkullWeightDirty = false;
        private bool SlagDepthDirty = false;
        private bool HeatsDirty = false;
        private bool IsFirstAfterReliningDirty = false;
        private bool MandrelUsedDirty = false;
        private bool SequenceStateIdDirty = false;
        private bool HoldMinutesDirty = false;
        private bool CasterNameDirty = false;
        #endregion

        #region Column Properties - Differs from Databse
        /// <summary>
        /// These lengths match the literals passed to Left in the SequenceName and CasterName
        /// setters; the setters do not read these fields.
        /// </summary>
        public static readonly int SequenceNameMaxLength = 50;
        public static readonly int CasterNameMaxLength = 4;
        #endregion

        /// <summary>
        /// Each column keeps a current value and an _ORIG copy. The three non-nullable ints start
        /// at Constants.UNDEFINEDINT, and the nullable columns and strings at null. CreateUpdate
        /// and CreateDelete treat an _ORIG id still equal to UNDEFINEDINT as a record never loaded,
        /// and fall back to the current id.
        /// </summary>
        private int _SequenceId = Constants.UNDEFINEDINT;
        private int _SequenceId_ORIG = Constants.UNDEFINEDINT;
        private System.Nullable<int> _CasterCode;
        private System.Nullable<int> _CasterCode_ORIG;
        private System.Nullable<int> _FirstHeatId;
        private System.Nullable<int> _FirstHeatId_ORIG;
        private System.Nullable<int> _LastHeatId;
        private System.Nullable<int> _LastHeatId_ORIG;
        private string _SequenceName;
        private string _SequenceName_ORIG;
        private int _TundishId = Constants.UNDEFINEDINT;
        private int _TundishId_ORIG = Constants.UNDEFINEDINT;
        private System.Nullable<System.DateTime> _StopperRodOpen;
        private System.Nullable<System.DateTime> _StopperRodOpen_ORIG;
        private System.Nullable<System.DateTime> _StopperRodClose;
        private System.Nullable<System.DateTime> _StopperRodClose_ORIG;
        private System.Nullable<System.DateTime> _AimDeskullTime;
        private System.Nullable<System.DateTime> _AimDeskullTime_ORIG;
        private System.Nullable<System.DateTime> _DeskullTime;
        private System.Nullable<System.DateTime> _DeskullTime_ORIG;
        private System.Nullable<int> _TundishCar;
        private System.Nullable<int> _TundishCar_ORIG;
        private System.Nullable<decimal> _SkullWeight;
        private System.Nullable<decimal> _SkullWeight_ORIG;
        private System.Nullable<decimal> _SlagDepth;
        private System.Nullable<decimal> _SlagDepth_ORIG;
        private System.Nullable<int> _Heats;
        private System.Nullable<int> _Heats_ORIG;
        private System.Nullable<bool> _IsFirstAfterRelining;
        private System.Nullable<bool> _IsFirstAfterRelining_ORIG;
        private System.Nullable<int> _MandrelUsed;
        private System.Nullable<int> _MandrelUsed_ORIG;
        private int _SequenceStateId = Constants.UNDEFINEDINT;
        private int _SequenceStateId_ORIG = Constants.UNDEFINEDINT;
        private System.Nullable<decimal> _HoldMinutes;
        private System.Nullable<decimal> _HoldMinutes_ORIG;
        private string _CasterName;
        private string _CasterName_ORIG;


        /// <summary>
        /// True after any setter call until a successful save, ResetRecord or InsertOrUpdate clears
        /// it.
        /// </summary>
        public bool Dirty
        {
            get { return dirty; }
        }

        public bool MarkForDelete { get => markForDelete; set => markForDelete = value; }
        #endregion
        #region Properties

        /// <summary>
        /// A key change is tracked like any other column: CreateUpdate writes the new id in SET
        /// while still finding the row by _SequenceId_ORIG.
        /// </summary>
        public int SequenceId
        {
            get { return _SequenceId; }

            set
            {
                _SequenceId = value;
                dirty = true;
                SequenceIdDirty = true;
            }
        }

        /// <summary>
        /// Nullable columns accept null, and CreateInsert and CreateUpdate write a null held here
        /// as NULL.
        /// </summary>
        public System.Nullable<int> CasterCode
        {
            get { return _CasterCode; }

            set
            {
                _CasterCode = value;
                dirty = true;
                CasterCodeDirty = true;
            }
        }

        public System.Nullable<int> FirstHeatId
        {
            get { return _FirstHeatId; }

            set
            {
                _FirstHeatId = value;
                dirty = true;
                FirstHeatIdDirty = true;
            }
        }

        public System.Nullable<int> LastHeatId
        {
            get { return _LastHeatId; }

            set
            {
                _LastHeatId = value;
                dirty = true;
                LastHeatIdDirty = true;
            }
        }

        /// <summary>
        /// Stores value.Left(50) rather than value itself; the 50 matches SequenceNameMaxLength but
        /// is written literally.
        /// </summary>
        public string SequenceName
        {
            get { return _SequenceName; }

            set
            {
                _SequenceName = value.Left(50);
                dirty = true;
                SequenceNameDirty = true;
            }
        }

        public int TundishId
        {
            get { return _TundishId; }

            set
            {
                _TundishId = value;
                dirty = true;
                TundishIdDirty = true;
            }
        }

        /// <summary>
        /// Date columns reach SQL through ToSqlLiteral as quoted invariant-culture text with
        /// milliseconds, or NULL when empty.
        /// </summary>
        public System.Nullable<System.DateTime> StopperRodOpen
        {
            get { return _StopperRodOpen; }

            set
            {
                _StopperRodOpen = value;
                dirty = true;
                StopperRodOpenDirty = true;
            }
        }

        public System.Nullable<System.DateTime> StopperRodClose
        {
            get { return _StopperRodClose; }

            set
            {
                _StopperRodClose = value;
                dirty = true;
                StopperRodCloseDirty = true;
            }
        }

        public System.Nullable<System.DateTime> AimDeskullTime
        {
            get { return _AimDeskullTime; }

            set
            {
                _AimDeskullTime = value;
                dirty = true;
                AimDeskullTimeDirty = true;
            }
        }

        public System.Nullable<System.DateTime> DeskullTime
        {
            get { return _DeskullTime; }

            set
            {
                _DeskullTime = value;
                dirty = true;
                DeskullTimeDirty = true;
            }
        }

        public System.Nullable<int> TundishCar
        {
            get { return _TundishCar; }

            set
            {
                _TundishCar = value;
                dirty = true;
                TundishCarDirty = true;
            }
        }

        public System.Nullable<decimal> SkullWeight
        {
            get { return _SkullWeight; }

            set
            {
                _SkullWeight = value;
                dirty = true;
                SkullWeightDirty = true;
            }
        }

        public System.Nullable<decimal> SlagDepth
        {
            get { return _SlagDepth; }

            set
            {
                _SlagDepth = value;
                dirty = true;
                SlagDepthDirty = true;
            }
        }

        public System.Nullable<int> Heats
        {
            get { return _Heats; }

            set
            {
                _Heats = value;
                dirty = true;
                HeatsDirty = true;
            }
        }

        /// <summary>
        /// Written as 1 or 0 through ToSqlLiteral, or NULL when empty.
        /// </summary>
        public System.Nullable<bool> IsFirstAfterRelining
        {
            get { return _IsFirstAfterRelining; }

            set
            {
                _IsFirstAfterRelining = value;
                dirty = true;
                IsFirstAfterReliningDirty = true;
            }
        }

        public System.Nullable<int> MandrelUsed
        {
            get { return _MandrelUsed; }

            set
            {
                _MandrelUsed = value;
                dirty = true;
                MandrelUsedDirty = true;
            }
        }

        /// <summary>
        /// Non-nullable like SequenceId and TundishId, so the statement builders always write it as
        /// a plain number and never as NULL.
        /// </summary>
        public int SequenceStateId
        {
            get { return _SequenceStateId; }

            set
            {
                _SequenceStateId = value;
                dirty = true;
                SequenceStateIdDirty = true;
            }
        }

        public System.Nullable<decimal> HoldMinutes
        {
            get { return _HoldMinutes; }

            set
            {
                _HoldMinutes = value;
                dirty = true;
                HoldMinutesDirty = true;
            }
        }

        /// <summary>
        /// Stores value.Left(4) rather than value itself; the 4 matches CasterNameMaxLength but is
        /// written literally.
        /// </summary>
        public string CasterName
        {
            get { return _CasterName; }

            set
            {
                _CasterName = value.Left(4);
                dirty = true;
                CasterNameDirty = true;
            }
        }

        /// <summary>
        /// Restores each column from its _ORIG copy and clears every flag. This drops all changes
        /// made since the last load, copy or successful save, and leaves CreateUpdate with nothing
        /// to emit.
        /// </summary>
        public void ResetRecord()
        {
            this._SequenceId = this._SequenceId_ORIG;
            this.SequenceIdDirty = false;
            this._CasterCode = this._CasterCode_ORIG;
            this.CasterCodeDirty = false;
            this._FirstHeatId = this._FirstHeatId_ORIG;
            this.FirstHeatIdDirty = false;
            this._LastHeatId = this._LastHeatId_ORIG;
            this.LastHeatIdDirty = false;
            this._SequenceName = this._SequenceName_ORIG;
            this.SequenceNameDirty = false;
            this._TundishId = this._TundishId_ORIG;
            this.TundishIdDirty = false;
            this._StopperRodOpen = this._StopperRodOpen_ORIG;
            this.StopperRodOpenDirty = false;
            this._StopperRodClose = this._StopperRodClose_ORIG;
            this.StopperRodCloseDirty = false;
            this._AimDeskullTime = this._AimDeskullTime_ORIG;
            this.AimDeskullTimeDirty = false;
            this._DeskullTime = this._DeskullTime_ORIG;
            this.DeskullTimeDirty = false;
            this._TundishCar = this._TundishCar_ORIG;
            this.TundishCarDirty = false;
            this._SkullWeight = this._SkullWeight_ORIG;
            this.SkullWeightDirty = false;
            this._SlagDepth = this._SlagDepth_ORIG;
            this.SlagDepthDirty = false;
            this._Heats = this._Heats_ORIG;
            this.HeatsDirty = false;
            this._IsFirstAfterRelining = this._IsFirstAfterRelining_ORIG;
            this.IsFirstAfterReliningDirty = false;
            this._MandrelUsed = this._MandrelUsed_ORIG;
            this.MandrelUsedDirty = false;
            this._SequenceStateId = this._SequenceStateId_ORIG;
            this.SequenceStateIdDirty = false;
            this._HoldMinutes = this._HoldMinutes_ORIG;
            this.HoldMinutesDirty = false;
            this._CasterName = this._CasterName_ORIG;
            this.CasterNameDirty = false;

            dirty = false;
            markForDelete = false;
        }

        /// <summary>
        /// Maps each name in ColumnNames to the column of sourceRow's table that holds it. With
        /// more source columns than expected names, it searches for consecutive columns whose names
        /// start with each expected name or alias, in order. With no complete run, or no extra
        /// columns, each name maps to its alias or to itself. The result is never null and always
        /// holds all nineteen keys.
        /// </summary>
        public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
        {
            string CurrColumnAlias = "";
            Dictionary<string, string> ret = new Dictionary<string, string>();

            if (sourceRow.Table.Columns.Count > this.ColumnNames.Length)
            {
                int curr_SourceColumnNumber = 0;
                int SourceColumnCount = sourceRow.Table.Columns.Count;
                int curr_ColumnNumber = 0;
                int ColumnCount = ColumnNames.Length;
                
                while(curr_SourceColumnNumber < SourceColumnCount && curr_ColumnNumber < ColumnCount)
                {
                    CurrColumnAlias = GetAlias(aliases, ColumnNames[curr_ColumnNumber]);
                    // StartsWith is a prefix test, so a source column named SequenceId1 still
                    // matches the expected SequenceId.
                    if (sourceRow.Table.Columns[curr_SourceColumnNumber].ColumnName.StartsWith(CurrColumnAlias))
                    {
                        ret.Add(ColumnNames[curr_ColumnNumber], sourceRow.Table.Columns[curr_SourceColumnNumber].ColumnName);
                        curr_SourceColumnNumber++;
                        curr_ColumnNumber++;
                    }
                    else
                    {
                        // After a partial run breaks, the same source column is tested again as
                        // the start of a new run; only a mismatch against the first name moves on.
                        // Example, in a table wider than nineteen columns: SequenceId, X,
                        // SequenceId, CasterCode… The first SequenceId matches, then X breaks the
                        // run. X is retried against SequenceId and fails, and the scan moves to
                        // the second SequenceId, where a full run can begin.
                        if (curr_ColumnNumber == 0) curr_SourceColumnNumber++;
                        curr_ColumnNumber = 0;
                        ret.Clear();
                    }
                }

                // Running out of source columns before every expected name matched discards the
                // partial run.
                if (curr_ColumnNumber != this.ColumnNames.Length)
                {
                    ret.Clear();
                }
            }

            if (ret.Count == 0)   //No Query Columns.  No Columns specified. Add All or Aliases
            {
                foreach (string columnName in ColumnNames)  //Add All Columns or Passed Columns/Aliases
                {
                    ret.Add(columnName, GetAlias(aliases, columnName));
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns Item2 of the first pair whose Item1 equals columnName exactly (ordinal,
        /// case-sensitive), or columnName when aliases is null or has no such pair.
        /// </summary>
        public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
        {
            if (aliases != null)  //Passed Column Alias
            {
                var aliasItem = System.Array.Find(aliases, x => x.Item1 == columnName);
                columnName = aliasItem != null ? aliasItem.Item2 : columnName;
            }
            return columnName;
        }

        /// <summary>
        /// Turns a boxed column value into SQL literal text. A Nullable without a value boxes to
        /// null and becomes NULL. One with a value boxes to the underlying type, so the DateTime
        /// and bool tests below also catch the nullable columns.
        /// </summary>
        private static string ToSqlLiteral(object value)
        {
            if (value == null) return "NULL";
            // Writes the date in the form yyyy-MM-ddTHH:mm:ss.fff, quoted, with a literal T and
            // the invariant culture, so the text does not depend on the thread culture.
            if (value is DateTime) return "'" + ((DateTime)value).ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture) + "'";
            if (value is bool) return ((bool)value) ? "1" : "0";
            // Numbers use the invariant culture, so 12.5m gives 12.5 even where the current
            // culture writes 12,5. No quotes are added; string columns are handled by the callers
            // instead.
            return System.Convert.ToString(value, CultureInfo.InvariantCulture);
        }
        #endregion
        #region Constructors
        /// <summary>
        /// Builds an empty record with no database, so the parameterless save and delete overloads
        /// throw on this object.
        /// </summary>
        public Sequence()
        {
        }
        public Sequence(CommonLibrary.Database.Database database)
        {
            mySQLObject = database;
        }

        /// <summary>
        /// Takes the source's current values as both current and original and leaves every flag
        /// false, so the copy starts clean even if the source had unsaved changes; it also shares
        /// the source's database.
        /// </summary>
        public Sequence(Sequence source)
        {
            _SequenceId = source.SequenceId;
            _SequenceId_ORIG = _SequenceId;
            _CasterCode = source.CasterCode;
            _CasterCode_ORIG = _CasterCode;
            _FirstHeatId = source.FirstHeatId;
            _FirstHeatId_ORIG = _FirstHeatId;
            _LastHeatId = source.LastHeatId;
            _LastHeatId_ORIG = _LastHeatId;
            _SequenceName = source.SequenceName;
            _SequenceName_ORIG = _SequenceName;
            _TundishId = source.TundishId;
            _TundishId_ORIG = _TundishId;
            _StopperRodOpen = source.StopperRodOpen;
            _StopperRodOpen_ORIG = _StopperRodOpen;
            _StopperRodClose = source.StopperRodClose;
            _StopperRodClose_ORIG = _StopperRodClose;
            _AimDeskullTime = source.AimDeskullTime;
            _AimDeskullTime_ORIG = _AimDeskullTime;
            _DeskullTime = source.DeskullTime;
            _DeskullTime_ORIG = _DeskullTime;
            _TundishCar = source.TundishCar;
            _TundishCar_ORIG = _TundishCar;
            _SkullWeight = source.SkullWeight;
            _SkullWeight_ORIG = _SkullWeight;
            _SlagDepth = source.SlagDepth;
            _SlagDepth_ORIG = _SlagDepth;
            _Heats = source.Heats;
            _Heats_ORIG = _Heats;
            _IsFirstAfterRelining = source.IsFirstAfterRelining;
            _IsFirstAfterRelining_ORIG = _IsFirstAfterRelining;
            _MandrelUsed = source.MandrelUsed;
            _MandrelUsed_ORIG = _MandrelUsed;
            _SequenceStateId = source.SequenceStateId;
            _SequenceStateId_ORIG = _SequenceStateId;
            _HoldMinutes = source.HoldMinutes;
            _HoldMinutes_ORIG = _HoldMinutes;
            _CasterName = source.CasterName;
            _CasterName_ORIG = _CasterName;
            mySQLObject = source.mySQLObject;
        }

        /// <summary>
        /// Reads every column named by ResolveColumns and takes each read value as the original
        /// too, so a freshly loaded record is clean. No database is stored here; the Select methods
        /// assign one afterwards.
        /// </summary>
        public Sequence(DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string CurrColumnAlias = "";

            // This local dictionary hides the ColumnNames field inside the constructor;
            // ResolveColumns still reads the field.
            Dictionary<string, string> ColumnNames = ResolveColumns(sourceRow, aliases);

            // ResolveColumns never returns null and always fills every key, so this check and each
            // TryGetValue below always succeed.
            if (ColumnNames != null)
            {
                ColumnNames.TryGetValue("SequenceId", out CurrColumnAlias);
                // The column indexer returns null for a name not in the table, so a missing column
                // leaves the field at its initial value; the original is copied from it either
                // way.
                if (sourceRow.Table.Columns[CurrColumnAlias] != null)
                {
                    // Field<int> throws when the cell holds DBNull, unlike the nullable reads
                    // below, which yield null.
                    _SequenceId = sourceRow.Field<int>(CurrColumnAlias);
                }
                this._SequenceId_ORIG = _SequenceId;
                ColumnNames.TryGetValue("CasterCode", out CurrColumnAlias);
                if (sourceRow.Table.Columns[CurrColumnAlias] != null)
                {
                    _CasterCode = sourceRow.Field<System.Nullable<int>>(CurrColumnAlias);
                }
                this._CasterCode_ORIG = _CasterCode;
                ColumnNames.TryGetValue("FirstHeatId", out CurrColumnAlias);
                if (sourceRow.Table.Columns[CurrColumnAlias] != null)
                {
                    _FirstHeatId = sourceRow.Field<System.Nullable<int>>(CurrColumnAlias);
                }
                this._FirstHeatId_ORIG = _FirstHeatId;
                ColumnNames.TryGetValue("LastHeatId", out CurrColumnAlias);
                if (sourceRow.Table.Columns[CurrColumnAlias] != null)
                {
                    _LastHeatId = sourceRow.Field<System.Nullable<int>>(CurrColumnAlias);
                }
                this._LastHeatId_ORIG = _LastHeatId;
                ColumnNames.TryGetValue("SequenceName", out CurrColumnAlias);
                if (sourceRow.Table.Columns[CurrColumnAlias] != null)
                {
                    _SequenceName = sourceRow.Field<string>(CurrColumnAlias);
                }
                this._SequenceName_ORIG = _SequenceName;
                ColumnNames.TryGetValue("TundishId", out CurrColumnAlias);
                if (sourceRow.Table.Columns[CurrColumnAlias] != null)
                {
                    _TundishId = sourceRow.Field<int>(CurrColumnAlias);
                }
                this._TundishId_ORIG = _TundishId;
                ColumnNames.TryGetValue("StopperRodOpen", out CurrColumnAlias);
                if (sourceRow.Table.Columns[CurrColumnAlias] != null)
                {
                    _StopperRodOpen = sourceRow.Field<System.Nullable<System.DateTime>>(CurrColumnAlias);
                }
                this._StopperRodOpen_ORIG = _StopperRodOpen;
                ColumnNames.TryGetValue("StopperRodClose", out CurrColumnAlias);
                if (sourceRow.Table.Columns[CurrColumnAlias] != null)
                {
                    _StopperRodClose = sourceRow.Field<System.Nullable<System.DateTime>>(CurrColumnAlias);
                }
                this._StopperRodClose_ORIG = _StopperRodClose;
                ColumnNames.TryGetValue("AimDeskullTime", out CurrColumnAlias);
                if (sourceRow.Table.Columns[CurrColumnAlias] != null)
                {
                    _AimDeskullTime = sourceRow.Field<System.Nullable<System.DateTime>>(CurrColumnAlias);
                }
                this._AimDeskullTime_ORIG = _AimDeskullTime;
                ColumnNames.TryGetValue("DeskullTime", out CurrColumnAlias);
                if (sourceRow.Table.Columns[CurrColumnAlias] != null)
                {
                    _DeskullTime = sourceRow.Field<System.Nullable<System.DateTime>>(CurrColumnAlias);
                }
                this._DeskullTime_ORIG = _DeskullTime;
                ColumnNames.TryGetValue("TundishCar", out CurrColumnAlias);
                if (sourceRow.Table.Columns[CurrColumnAlias] != null)
                {
                    _TundishCar = sourceRow.Field<System.Nullable<int>>(CurrColumnAlias);
                }
                this._TundishCar_ORIG = _TundishCar;
                ColumnNames.TryGetValue("SkullWeight", out CurrColumnAlias);
                if (sourceRow.Table.Columns[CurrColumnAlias] != null)
                {
                    _SkullWeight = sourceRow.Field<System.Nullable<decimal>>(CurrColumnAlias);
                }
                this._SkullWeight_ORIG = _SkullWeight;
                ColumnNames.TryGetValue("SlagDepth", out CurrColumnAlias);
                if (sourceRow.Table.Columns[CurrColumnAlias] != null)
                {
                    _SlagDepth = sourceRow.Field<System.Nullable<decimal>>(CurrColumnAlias);
                }
                this._SlagDepth_ORIG = _SlagDepth;
                ColumnNames.TryGetValue("Heats", out CurrColumnAlias);
                if (sourceRow.Table.Columns[CurrColumnAlias] != null)
                {
                    _Heats = sourceRow.Field<System.Nullable<int>>(CurrColumnAlias);
                }
                this._Heats_ORIG = _Heats;
                ColumnNames.TryGetValue("IsFirstAfterRelining", out CurrColumnAlias);
                if (sourceRow.Table.Columns[CurrColumnAlias] != null)
                {
                    _IsFirstAfterRelining = sourceRow.Field<System.Nullable<bool>>(CurrColumnAlias);
                }
                this._IsFirstAfterRelining_ORIG = _IsFirstAfterRelining;
                ColumnNames.TryGetValue("MandrelUsed", out CurrColumnAlias);
                if (sourceRow.Table.Columns[CurrColumnAlias] != null)
                {
                    _MandrelUsed = sourceRow.Field<System.Nullable<int>>(CurrColumnAlias);
                }
                this._MandrelUsed_ORIG = _MandrelUsed;
                ColumnNames.TryGetValue("SequenceStateId", out CurrColumnAlias);
                if (sourceRow.Table.Columns[CurrColumnAlias] != null)
                {
                    _SequenceStateId = sourceRow.Field<int>(CurrColumnAlias);
                }
                this._SequenceStateId_ORIG = _SequenceStateId;
                ColumnNames.TryGetValue("HoldMinutes", out CurrColumnAlias);
                if (sourceRow.Table.Columns[CurrColumnAlias] != null)
                {
                    _HoldMinutes = sourceRow.Field<System.Nullable<decimal>>(CurrColumnAlias);
                }
                this._HoldMinutes_ORIG = _HoldMinutes;
                ColumnNames.TryGetValue("CasterName", out CurrColumnAlias);
                if (sourceRow.Table.Columns[CurrColumnAlias] != null)
                {
                    _CasterName = sourceRow.Field<string>(CurrColumnAlias);
                }
                this._CasterName_ORIG = _CasterName;
            }
        }

        /// <summary>
        /// Performs the same reads as the constructor above and also stores the database. That
        /// assignment sits inside the null check, which always passes.
        /// </summary>
        public Sequence(CommonLibrary.Database.Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string CurrColumnAlias = "";

            Dictionary<string, string> ColumnNames = ResolveColumns(sourceRow, aliases);

            if (ColumnNames != null)
            {
                mySQLObject = database;
                ColumnNames.TryGetValue("SequenceId", out CurrColumnAlias);
                if (sourceRow.Table.Columns[CurrColumnAlias] != null)
                {
                    _SequenceId = sourceRow.Field<int>(CurrColumnAlias);
                }
                this._SequenceId_ORIG = _SequenceId;
                ColumnNames.TryGetValue("CasterCode", out CurrColumnAlias);
                if (sourceRow.Table.Columns[CurrColumnAlias] != null)
                {
                    _CasterCode = sourceRow.Field<System.Nullable<int>>(CurrColumnAlias);
                }
                this._CasterCode_ORIG = _CasterCode;
                ColumnNames.TryGetValue("FirstHeatId", out CurrColumnAlias);
                if (sourceRow.Table.Columns[CurrColumnAlias] != null)
                {
                    _FirstHeatId = sourceRow.Field<System.Nullable<int>>(CurrColumnAlias);
                }
                this._FirstHeatId_ORIG = _FirstHeatId;
                ColumnNames.TryGetValue("LastHeatId", out CurrColumnAlias);
                if (sourceRow.Table.Columns[CurrColumnAlias] != null)
                {
                    _LastHeatId = sourceRow.Field<System.Nullable<int>>(CurrColumnAlias);
                }
                this._LastHeatId_ORIG = _LastHeatId;
                ColumnNames.TryGetValue("SequenceName", out CurrColumnAlias);
                if (sourceRow.Table.Columns[CurrColumnAlias] != null)
                {
                    _SequenceName = sourceRow.Field<string>(CurrColumnAlias);
                }
                this._SequenceName_ORIG = _SequenceName;
                ColumnNames.TryGetValue("TundishId", out CurrColumnAlias);
                if (sourceRow.Table.Columns[CurrColumnAlias] != null)
                {
                    _TundishId = sourceRow.Field<int>(CurrColumnAlias);
                }
                this._TundishId_ORIG = _TundishId;
                ColumnNames.TryGetValue("StopperRodOpen", out CurrColumnAlias);
                if (sourceRow.Table.Columns[CurrColumnAlias] != null)
                {
                    _StopperRodOpen = sourceRow.Field<System.Nullable<System.DateTime>>(CurrColumnAlias);
                }
                this._StopperRodOpen_ORIG = _StopperRodOpen;
                ColumnNames.TryGetValue("StopperRodClose", out CurrColumnAlias);
                if (sourceRow.Table.Columns[CurrColumnAlias] != null)
                {
                    _StopperRodClose = sourceRow.Field<System.Nullable<System.DateTime>>(CurrColumnAlias);
                }
                this._StopperRodClose_ORIG = _StopperRodClose;
                ColumnNames.TryGetValue("AimDeskullTime", out CurrColumnAlias);
                if (sourceRow.Table.Columns[CurrColumnAlias] != null)
                {
                    _AimDeskullTime = sourceRow.Field<System.Nullable<System.DateTime>>(CurrColumnAlias);
                }
                this._AimDeskullTime_ORIG = _AimDeskullTime;
                ColumnNames.TryGetValue("DeskullTime", out CurrColumnAlias);
                if (sourceRow.Table.Columns[CurrColumnAlias] != null)
                {
                    _DeskullTime = sourceRow.Field<System.Nullable<System.DateTime>>(CurrColumnAlias);
                }
                this._DeskullTime_ORIG = _DeskullTime;
                ColumnNames.TryGetValue("TundishCar", out CurrColumnAlias);
                if (sourceRow.Table.Columns[CurrColumnAlias] != null)
                {
                    _TundishCar = sourceRow.Field<System.Nullable<int>>(CurrColumnAlias);
                }
                this._TundishCar_ORIG = _TundishCar;
                ColumnNames.TryGetValue("SkullWeight", out CurrColumnAlias);
                if (sourceRow.Table.Columns[CurrColumnAlias] != null)
                {
                    _SkullWeight = sourceRow.Field<System.Nullable<decimal>>(CurrColumnAlias);
                }
                this._SkullWeight_ORIG = _SkullWeight;
                ColumnNames.TryGetValue("SlagDepth", out CurrColumnAlias);
                if (sourceRow.Table.Columns[CurrColumnAlias] != null)
                {
                    _SlagDepth = sourceRow.Field<System.Nullable<decimal>>(CurrColumnAlias);
                }
                this._SlagDepth_ORIG = _SlagDepth;
                ColumnNames.TryGetValue("Heats", out CurrColumnAlias);
                if (sourceRow.Table.Columns[CurrColumnAlias] != null)
                {
                    _Heats = sourceRow.Field<System.Nullable<int>>(CurrColumnAlias);
                }
                this._Heats_ORIG = _Heats;
                ColumnNames.TryGetValue("IsFirstAfterRelining", out CurrColumnAlias);
                if (sourceRow.Table.Columns[CurrColumnAlias] != null)
                {
                    _IsFirstAfterRelining = sourceRow.Field<System.Nullable<bool>>(CurrColumnAlias);
                }
                this._IsFirstAfterRelining_ORIG = _IsFirstAfterRelining;
                ColumnNames.TryGetValue("MandrelUsed", out CurrColumnAlias);
                if (sourceRow.Table.Columns[CurrColumnAlias] != null)
                {
                    _MandrelUsed = sourceRow.Field<System.Nullable<int>>(CurrColumnAlias);
                }
                this._MandrelUsed_ORIG = _MandrelUsed;
                ColumnNames.TryGetValue("SequenceStateId", out CurrColumnAlias);
                if (sourceRow.Table.Columns[CurrColumnAlias] != null)
                {
                    _SequenceStateId = sourceRow.Field<int>(CurrColumnAlias);
                }
                this._SequenceStateId_ORIG = _SequenceStateId;
                ColumnNames.TryGetValue("HoldMinutes", out CurrColumnAlias);
                if (sourceRow.Table.Columns[CurrColumnAlias] != null)
                {
                    _HoldMinutes = sourceRow.Field<System.Nullable<decimal>>(CurrColumnAlias);
                }
                this._HoldMinutes_ORIG = _HoldMinutes;
                ColumnNames.TryGetValue("CasterName", out CurrColumnAlias);
                if (sourceRow.Table.Columns[CurrColumnAlias] != null)
                {
                    _CasterName = sourceRow.Field<string>(CurrColumnAlias);
                }
                this._CasterName_ORIG = _CasterName;
            }
        }
        #endregion

        #region Major CRUD Operations

        #region Select
        /// <summary>
        /// Formats the int id into the WHERE clause and builds the object from the first row only;
        /// returns null when no row matches.
        /// </summary>
        public static Sequence SelectOne(CommonLibrary.Database.Database database, int SequenceId)
        {
            Sequence ret = null;

            string strSQL = "SELECT * FROM Sequence WHERE ";
            strSQL += string.Format("SequenceId = {0}", SequenceId);

            DataTable dt = database.ExecuteSelect(strSQL);
            if (dt.Rows.Count > 0)
            {
                // Uses the constructor without a database and then sets the private mySQLObject
                // directly, which this class's own static method may do.
                ret = new Sequence(dt.Rows[0]);
                ret.mySQLObject = database;
            }
            return ret;
        }

        /// <summary>
        /// Selects the row whose id equals the table's largest SequenceId through a subquery;
        /// returns null when the table is empty.
        /// </summary>
        public static Sequence SelectMax(CommonLibrary.Database.Database database)
        {
            Sequence ret = null;

            string strSQL = "SELECT * FROM Sequence WHERE SequenceId = (SELECT MAX(SequenceId) FROM Sequence) ";

            DataTable dt = database.ExecuteSelect(strSQL);
            if (dt.Rows.Count > 0)
            {
                ret = new Sequence(dt.Rows[0]);
                ret.mySQLObject = database;
            }
            return ret;
        }

        /// <summary>
        /// where and orderBy go into the SQL unchanged: where is a bare condition without WHERE,
        /// and orderBy a bare list without ORDER BY. A null for either throws at its Length check.
        /// Example: where "SequenceStateId = 2", orderBy "SequenceId DESC", rowCount 3 gives SELECT
        /// TOP 3 * FROM Sequence WHERE SequenceStateId = 2 ORDER BY SequenceId DESC. A rowCount of
        /// zero or less leaves out TOP.
        /// </summary>
        public static List<Sequence> SelectMany(CommonLibrary.Database.Database database,  string where = "", string orderBy = "", int rowCount = 0)
        {
            List<Sequence> ret = new List<Sequence>();

            string strSQL = "";

            if (rowCount > 0)
            {
                if (where.Length > 0)
                {
                    strSQL = string.Format("SELECT TOP {0} * FROM Sequence WHERE {1}", rowCount, where);
                }
                else
                {
                    strSQL = string.Format("SELECT TOP {0} * FROM Sequence", rowCount);
                }
            }
            else
            {
                if (where.Length > 0)
                {
                    strSQL = string.Format("SELECT * FROM Sequence WHERE {0}", where);
                }
                else
                {
                    strSQL = string.Format("SELECT * FROM Sequence");
                }
            }

            if (orderBy.Length > 0)
            {
                strSQL += string.Format(" ORDER BY {0}", orderBy);
            }

            DataTable dt = database.ExecuteSelect(strSQL);

            foreach (DataRow dr in dt.Rows)
            {
                // Each row becomes a clean record bound to the same database, so its parameterless
                // save and delete overloads work.
                Sequence newSequence = new Sequence(dr);
                newSequence.mySQLObject = database;
                ret.Add(newSequence);
            }

            return ret;
        }
        #endregion

        #region Create Statements
        /// <summary>
        /// Lists only flagged columns, with values in matching order; delim becomes a comma after
        /// the first column, so no list starts with one. Returns an empty string when no flag is
        /// set, which makes Insert skip the database. Example: only Heats = 4 and CasterName =
        /// "A'B" set gives INSERT INTO Sequence(Heats,CasterName) VALUES (4,'A''B').
        /// </summary>
        public string CreateInsert()
        {
            string ret = "INSERT INTO Sequence";
            string sqlCols = "(";
            string sqlVals = " VALUES (";
            string delim = "";

            if (SequenceIdDirty)  //Column Is Dirty
            {
                sqlCols += string.Format("{0}SequenceId", delim);
                // The non-nullable ints are formatted directly, while the nullable columns go
                // through ToSqlLiteral so an empty value becomes NULL.
                sqlVals += string.Format("{0}{1}", delim, this._SequenceId);
                delim = ",";
            }

            if (CasterCodeDirty)  //Column Is Dirty
            {
                sqlCols += string.Format("{0}CasterCode", delim);
                sqlVals += string.Format("{0}{1}", delim, ToSqlLiteral(this._CasterCode));
                delim = ",";
            }

            if (FirstHeatIdDirty)  //Column Is Dirty
            {
                sqlCols += string.Format("{0}FirstHeatId", delim);
                sqlVals += string.Format("{0}{1}", delim, ToSqlLiteral(this._FirstHeatId));
                delim = ",";
            }

            if (LastHeatIdDirty)  //Column Is Dirty
            {
                sqlCols += string.Format("{0}LastHeatId", delim);
                sqlVals += string.Format("{0}{1}", delim, ToSqlLiteral(this._LastHeatId));
                delim = ",";
            }

            if (SequenceNameDirty)  //Column Is Dirty
            {
                sqlCols += string.Format("{0}SequenceName", delim);
				string sqlSequenceName = this.SequenceName;
				// Single quotes are doubled so the text stays inside its literal, and a null
				// string is written as unquoted null.
				sqlSequenceName = sqlSequenceName?.Replace("'", "''");
                sqlVals += sqlSequenceName == null ? string.Format("{0}null", delim) : string.Format("{0}'{1}'", delim, sqlSequenceName);
                delim = ",";
            }

            if (TundishIdDirty)  //Column Is Dirty
            {
                sqlCols += string.Format("{0}TundishId", delim);
                sqlVals += string.Format("{0}{1}", delim, this._TundishId);
                delim = ",";
            }

            if (StopperRodOpenDirty)  //Column Is Dirty
            {
                sqlCols += string.Format("{0}StopperRodOpen", delim);
                sqlVals += string.Format("{0}{1}", delim, ToSqlLiteral(this._StopperRodOpen));
                delim = ",";
            }

            if (StopperRodCloseDirty)  //Column Is Dirty
            {
                sqlCols += string.Format("{0}StopperRodClose", delim);
                sqlVals += string.Format("{0}{1}", delim, ToSqlLiteral(this._StopperRodClose));
                delim = ",";
            }

            if (AimDeskullTimeDirty)  //Column Is Dirty
            {
                sqlCols += string.Format("{0}AimDeskullTime", delim);
                sqlVals += string.Format("{0}{1}", delim, ToSqlLiteral(this._AimDeskullTime));
                delim = ",";
            }

            if (DeskullTimeDirty)  //Column Is Dirty
            {
                sqlCols += string.Format("{0}DeskullTime", delim);
                sqlVals += string.Format("{0}{1}", delim, ToSqlLiteral(this._DeskullTime));
                delim = ",";
            }

            if (TundishCarDirty)  //Column Is Dirty
            {
                sqlCols += string.Format("{0}TundishCar", delim);
                sqlVals += string.Format("{0}{1}", delim, ToSqlLiteral(this._TundishCar));
                delim = ",";
            }

            if (SkullWeightDirty)  //Column Is Dirty
            {
                sqlCols += string.Format("{0}SkullWeight", delim);
                sqlVals += string.Format("{0}{1}", delim, ToSqlLiteral(this._SkullWeight));
                delim = ",";
            }

            if (SlagDepthDirty)  //Column Is Dirty
            {
                sqlCols += string.Format("{0}SlagDepth", delim);
                sqlVals += string.Format("{0}{1}", delim, ToSqlLiteral(this._SlagDepth));
                delim = ",";
            }

            if (HeatsDirty)  //Column Is Dirty
            {
                sqlCols += string.Format("{0}Heats", delim);
                sqlVals += string.Format("{0}{1}", delim, ToSqlLiteral(this._Heats));
                delim = ",";
            }

            if (IsFirstAfterReliningDirty)  //Column Is Dirty
            {
                sqlCols += string.Format("{0}IsFirstAfterRelining", delim);
                sqlVals += string.Format("{0}{1}", delim, ToSqlLiteral(this._IsFirstAfterRelining));
                delim = ",";
            }

            if (MandrelUsedDirty)  //Column Is Dirty
            {
                sqlCols += string.Format("{0}MandrelUsed", delim);
                sqlVals += string.Format("{0}{1}", delim, ToSqlLiteral(this._MandrelUsed));
                delim = ",";
            }

            if (SequenceStateIdDirty)  //Column Is Dirty
            {
                sqlCols += string.Format("{0}SequenceStateId", delim);
                sqlVals += string.Format("{0}{1}", delim, this._SequenceStateId);
                delim = ",";
            }

            if (HoldMinutesDirty)  //Column Is Dirty
            {
                sqlCols += string.Format("{0}HoldMinutes", delim);
                sqlVals += string.Format("{0}{1}", delim, ToSqlLiteral(this._HoldMinutes));
                delim = ",";
            }

            if (CasterNameDirty)  //Column Is Dirty
            {
                sqlCols += string.Format("{0}CasterName", delim);
				string sqlCasterName = this.CasterName;
				sqlCasterName = sqlCasterName?.Replace("'", "''");
                sqlVals += sqlCasterName == null ? string.Format("{0}null", delim) : string.Format("{0}'{1}'", delim, sqlCasterName);
                delim = ",";
            }

            ret += sqlCols + ")";
            ret += sqlVals + ")";

            return delim.Length > 0 ? ret : "";
        }
        #endregion

        #region Insert 
        /// <summary>
        /// Returns null without touching the database when CreateInsert is empty. The flags are
        /// cleared and the originals refreshed only when the reported row count is above zero.
        /// </summary>
        public InsertResults Insert(CommonLibrary.Database.Database database)
        {
            InsertResults ret = null;

            string sSQL = this.CreateInsert();
            if (sSQL.Length > 0)
            {
                ret = database.ExecuteInsert(sSQL);
                if (ret != null && ret.RowCount > 0)
                {
                    dirty = false;
					SequenceIdDirty = false;
					CasterCodeDirty = false;
					FirstHeatIdDirty = false;
					LastHeatIdDirty = false;
					SequenceNameDirty = false;
					TundishIdDirty = false;
					StopperRodOpenDirty = false;
					StopperRodCloseDirty = false;
					AimDeskullTimeDirty = false;
					DeskullTimeDirty = false;
					TundishCarDirty = false;
					SkullWeightDirty = false;
					SlagDepthDirty = false;
					HeatsDirty = false;
					IsFirstAfterReliningDirty = false;
					MandrelUsedDirty = false;
					SequenceStateIdDirty = false;
					HoldMinutesDirty = false;
					CasterNameDirty = false;
					// A SequenceId never set stays Constants.UNDEFINEDINT in both copies;
					// InsertOrUpdate then replaces it with the returned identity.
					_SequenceId_ORIG = _SequenceId;
					_CasterCode_ORIG = _CasterCode;
					_FirstHeatId_ORIG = _FirstHeatId;
					_LastHeatId_ORIG = _LastHeatId;
					_SequenceName_ORIG = _SequenceName;
					_TundishId_ORIG = _TundishId;
					_StopperRodOpen_ORIG = _StopperRodOpen;
					_StopperRodClose_ORIG = _StopperRodClose;
					_AimDeskullTime_ORIG = _AimDeskullTime;
					_DeskullTime_ORIG = _DeskullTime;
					_TundishCar_ORIG = _TundishCar;
					_SkullWeight_ORIG = _SkullWeight;
					_SlagDepth_ORIG = _SlagDepth;
					_Heats_ORIG = _Heats;
					_IsFirstAfterRelining_ORIG = _IsFirstAfterRelining;
					_MandrelUsed_ORIG = _MandrelUsed;
					_SequenceStateId_ORIG = _SequenceStateId;
					_HoldMinutes_ORIG = _HoldMinutes;
					_CasterName_ORIG = _CasterName;
				}
            }
            return ret;
        }

        /// <summary>
        /// Runs Insert against the stored database and throws when the object has none, so records
        /// from the parameterless or DataRow-only constructor cannot use it.
        /// </summary>
        public InsertResults Insert()
        {
            InsertResults ret = null;

            if (mySQLObject != null)
            {
                ret = Insert(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }

            return ret;
        }
        #endregion

        #region Update
        /// <summary>
        /// Returns an empty string when nothing is dirty. Otherwise it lists each flagged column
        /// after SET, with NULL for empty values, and finds the row by the original SequenceId when
        /// one was loaded, else by the current one. Example: row 42 loaded, Heats set to 3 and
        /// HoldMinutes to null gives UPDATE Sequence SET Heats = 3,HoldMinutes = NULL WHERE
        /// SequenceId = 42.
        /// </summary>
        public string CreateUpdate()
        {
            string ret = "";

            if (dirty)
            {
                // Each flagged column below raises the flag again, so after this call dirty is
                // true only if some column flag is set; the final check blanks the statement
                // otherwise.
                dirty = false;  //Set To False Only If Any Columns Are Dirty

                string delim = "";
                string sqlCols = "";

                ret = "UPDATE Sequence SET ";

                #region Column Update Checks

                if (SequenceIdDirty)  //Column Is Changing
                {
                    dirty = true;
                    sqlCols = string.Format("{0}SequenceId = {1}", delim, this._SequenceId);
                    delim = ",";
                    ret += sqlCols;
                }
                if (CasterCodeDirty)  //Column Is Changing
                {
                    dirty = true;
                    if (!this._CasterCode.HasValue)
                    {
                        sqlCols = string.Format("{0}CasterCode = NULL", delim, this._CasterCode);
                    }
                    else
                    {
                        // string.Format prints the value a nullable int holds, so CasterCode 7
                        // gives CasterCode = 7.
                        sqlCols = string.Format("{0}CasterCode = {1}", delim, this._CasterCode);
                    }
                    delim = ",";
                    ret += sqlCols;
                }
                if (FirstHeatIdDirty)  //Column Is Changing
                {
                    dirty = true;
                    if (!this._FirstHeatId.HasValue)
                    {
                        sqlCols = string.Format("{0}FirstHeatId = NULL", delim, this._FirstHeatId);
                    }
                    else
                    {
                        sqlCols = string.Format("{0}FirstHeatId = {1}", delim, this._FirstHeatId);
                    }
                    delim = ",";
                    ret += sqlCols;
                }
                if (LastHeatIdDirty)  //Column Is Changing
                {
                    dirty = true;
                    if (!this._LastHeatId.HasValue)
                    {
                        sqlCols = string.Format("{0}LastHeatId = NULL", delim, this._LastHeatId);
                    }
                    else
                    {
                        sqlCols = string.Format("{0}LastHeatId = {1}", delim, this._LastHeatId);
                    }
                    delim = ",";
                    ret += sqlCols;
                }
                if (SequenceNameDirty)  //Column Is Changing
                {
                    dirty = true;
                    // Strings test for null instead of HasValue; a non-null name is quoted, with
                    // single quotes doubled.
                    if (this._SequenceName == null)
                    {
                        sqlCols = string.Format("{0}SequenceName = NULL", delim, this._SequenceName);
                    }
                    else
                    {
                        string sqlSequenceName = this.SequenceName;
                        sqlSequenceName = sqlSequenceName.Replace("'", "''");
                        sqlCols = string.Format("{0}SequenceName = '{1}'", delim, sqlSequenceName);
                    }
                    delim = ",";
                    ret += sqlCols;
                }
                if (TundishIdDirty)  //Column Is Changing
                {
                    dirty = true;
                    sqlCols = string.Format("{0}TundishId = {1}", delim, this._TundishId);
                    delim = ",";
                    ret += sqlCols;
                }
                if (StopperRodOpenDirty)  //Column Is Changing
                {
                    dirty = true;
                    if (!this._StopperRodOpen.HasValue)
                    {
                        sqlCols = string.Format("{0}StopperRodOpen = NULL", delim, this._StopperRodOpen);
                    }
                    else
                    {
                        // Dates, decimals and bools go through ToSqlLiteral for
                        // culture-independent text, while nullable ints are formatted directly.
                        sqlCols = string.Format("{0}StopperRodOpen = {1}", delim, ToSqlLiteral(this._StopperRodOpen));
                    }
                    delim = ",";
                    ret += sqlCols;
                }
                if (StopperRodCloseDirty)  //Column Is Changing
                {
                    dirty = true;
                    if (!this._StopperRodClose.HasValue)
                    {
                        sqlCols = string.Format("{0}StopperRodClose = NULL", delim, this._StopperRodClose);
                    }
                    else
                    {
                        sqlCols = string.Format("{0}StopperRodClose = {1}", delim, ToSqlLiteral(this._StopperRodClose));
                    }
                    delim = ",";
                    ret += sqlCols;
                }
                if (AimDeskullTimeDirty)  //Column Is Changing
                {
                    dirty = true;
                    if (!this._AimDeskullTime.HasValue)
                    {
                        sqlCols = string.Format("{0}AimDeskullTime = NULL", delim, this._AimDeskullTime);
                    }
                    else
                    {
                        sqlCols = string.Format("{0}AimDeskullTime = {1}", delim, ToSqlLiteral(this._AimDeskullTime));
                    }
                    delim = ",";
                    ret += sqlCols;
                }
                if (DeskullTimeDirty)  //Column Is Changing
                {
                    dirty = true;
                    if (!this._DeskullTime.HasValue)
                    {
                        sqlCols = string.Format("{0}DeskullTime = NULL", delim, this._DeskullTime);
                    }
                    else
                    {
                        sqlCols = string.Format("{0}DeskullTime = {1}", delim, ToSqlLiteral(this._DeskullTime));
                    }
                    delim = ",";
                    ret += sqlCols;
                }
                if (TundishCarDirty)  //Column Is Changing
                {
                    dirty = true;
                    if (!this._TundishCar.HasValue)
                    {
                        sqlCols = string.Format("{0}TundishCar = NULL", delim, this._TundishCar);
                    }
                    else
                    {
                        sqlCols = string.Format("{0}TundishCar = {1}", delim, this._TundishCar);
                    }
                    delim = ",";
                    ret += sqlCols;
                }
                if (SkullWeightDirty)  //Column Is Changing
                {
                    dirty = true;
                    if (!this._SkullWeight.HasValue)
                    {
                        sqlCols = string.Format("{0}SkullWeight = NULL", delim, this._SkullWeight);
                    }
                    else
                    {
                        sqlCols = string.Format("{0}SkullWeight = {1}", delim, ToSqlLiteral(this._SkullWeight));
                    }
                    delim = ",";
                    ret += sqlCols;
                }
                if (SlagDepthDirty)  //Column Is Changing
                {
                    dirty = true;
                    if (!this._SlagDepth.HasValue)
                    {
                        sqlCols = string.Format("{0}SlagDepth = NULL", delim, this._SlagDepth);
                    }
                    else
                    {
                        sqlCols = string.Format("{0}SlagDepth = {1}", delim, ToSqlLiteral(this._SlagDepth));
                    }
                    delim = ",";
                    ret += sqlCols;
                }
                if (HeatsDirty)  //Column Is Changing
                {
                    dirty = true;
                    if (!this._Heats.HasValue)
                    {
                        sqlCols = string.Format("{0}Heats = NULL", delim, this._Heats);
                    }
                    else
                    {
                        sqlCols = string.Format("{0}Heats = {1}", delim, this._Heats);
                    }
                    delim = ",";
                    ret += sqlCols;
                }
                if (IsFirstAfterReliningDirty)  //Column Is Changing
                {
                    dirty = true;
                    if (!this._IsFirstAfterRelining.HasValue)
                    {
                        sqlCols = string.Format("{0}IsFirstAfterRelining = NULL", delim, this._IsFirstAfterRelining);
                    }
                    else
                    {
                        sqlCols = string.Format("{0}IsFirstAfterRelining = {1}", delim, ToSqlLiteral(this._IsFirstAfterRelining));
                    }
                    delim = ",";
                    ret += sqlCols;
                }
                if (MandrelUsedDirty)  //Column Is Changing
                {
                    dirty = true;
                    if (!this._MandrelUsed.HasValue)
                    {
                        sqlCols = string.Format("{0}MandrelUsed = NULL", delim, this._MandrelUsed);
                    }
                    else
                    {
                        sqlCols = string.Format("{0}MandrelUsed = {1}", delim, this._MandrelUsed);
                    }
                    delim = ",";
                    ret += sqlCols;
                }
                if (SequenceStateIdDirty)  //Column Is Changing
                {
                    dirty = true;
                    sqlCols = string.Format("{0}SequenceStateId = {1}", delim, this._SequenceStateId);
                    delim = ",";
                    ret += sqlCols;
                }
                if (HoldMinutesDirty)  //Column Is Changing
                {
                    dirty = true;
                    if (!this._HoldMinutes.HasValue)
                    {
                        sqlCols = string.Format("{0}HoldMinutes = NULL", delim, this._HoldMinutes);
                    }
                    else
                    {
                        sqlCols = string.Format("{0}HoldMinutes = {1}", delim, ToSqlLiteral(this._HoldMinutes));
                    }
                    delim = ",";
                    ret += sqlCols;
                }
                if (CasterNameDirty)  //Column Is Changing
                {
                    dirty = true;
                    if (this._CasterName == null)
                    {
                        sqlCols = string.Format("{0}CasterName = NULL", delim, this._CasterName);
                    }
                    else
                    {
                        string sqlCasterName = this.CasterName;
                        sqlCasterName = sqlCasterName.Replace("'", "''");
                        sqlCols = string.Format("{0}CasterName = '{1}'", delim, sqlCasterName);
                    }
                    delim = ",";
                    ret += sqlCols;
                }
                #endregion

                ret += " WHERE ";

                // The original key is used when one was loaded, so a changed SequenceId moves the
                // stored row rather than missing it.
                sqlCols = string.Format("SequenceId = {0}", this._SequenceId_ORIG != Constants.UNDEFINEDINT ? this._SequenceId_ORIG : this._SequenceId);
                ret += sqlCols;
            }

            if (!dirty)
            {
                ret = "";
            }
            return ret;
        }
        #endregion
        #region Update
        /// <summary>
        /// Returns true without touching the database when there is nothing to save. A result above
        /// zero from ExecuteUpdate counts as success. On failure the flags and originals stay as
        /// they were, so a retry builds the same statement again.
        /// </summary>
        public bool Update(CommonLibrary.Database.Database database)
        {
            bool ret = true;
            string sSQL = this.CreateUpdate();

            if (sSQL.Length > 0)
            {
                ret = (database.ExecuteUpdate(sSQL) > 0);
                if (ret)
                {
                    dirty = false;
                    SequenceIdDirty = false;
                    CasterCodeDirty = false;
                    FirstHeatIdDirty = false;
                    LastHeatIdDirty = false;
                    SequenceNameDirty = false;
                    TundishIdDirty = false;
                    StopperRodOpenDirty = false;
                    StopperRodCloseDirty = false;
                    AimDeskullTimeDirty = false;
                    DeskullTimeDirty = false;
                    TundishCarDirty = false;
                    SkullWeightDirty = false;
                    SlagDepthDirty = false;
                    HeatsDirty = false;
                    IsFirstAfterReliningDirty = false;
                    MandrelUsedDirty = false;
                    SequenceStateIdDirty = false;
                    HoldMinutesDirty = false;
                    CasterNameDirty = false;
                    // Refreshing every original makes the next CreateUpdate and CreateDelete find
                    // the row by the id just written, and makes Update(database, where) see no
                    // differences.
                    _SequenceId_ORIG = _SequenceId;
                    _CasterCode_ORIG = _CasterCode;
                    _FirstHeatId_ORIG = _FirstHeatId;
                    _LastHeatId_ORIG = _LastHeatId;
                    _SequenceName_ORIG = _SequenceName;
                    _TundishId_ORIG = _TundishId;
                    _StopperRodOpen_ORIG = _StopperRodOpen;
                    _StopperRodClose_ORIG = _StopperRodClose;
                    _AimDeskullTime_ORIG = _AimDeskullTime;
                    _DeskullTime_ORIG = _DeskullTime;
                    _TundishCar_ORIG = _TundishCar;
                    _SkullWeight_ORIG = _SkullWeight;
                    _SlagDepth_ORIG = _SlagDepth;
                    _Heats_ORIG = _Heats;
                    _IsFirstAfterRelining_ORIG = _IsFirstAfterRelining;
                    _MandrelUsed_ORIG = _MandrelUsed;
                    _SequenceStateId_ORIG = _SequenceStateId;
                    _HoldMinutes_ORIG = _HoldMinutes;
                    _CasterName_ORIG = _CasterName;
                }
            }
            return ret;
        }
        /// <summary>
        /// Runs Update against the stored database and throws when the object has none.
        /// </summary>
        public bool Update()
        {
            bool ret = false;

            if (this.mySQLObject != null)
            {
                ret = this.Update(this.mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }

            return ret;
        }
        #endregion

        #region UpdateWhere
        /// <summary>
        /// Compares each current value with its _ORIG copy instead of reading the flags, and runs
        /// only when at least one differs; otherwise it returns true. Neither flags nor originals
        /// are changed, so the same columns are written again on the next call.
        /// </summary>
        public bool Update(CommonLibrary.Database.Database database, string where)
        {
            bool ret = true;
            string delim = "";
            string sqlCols = "";

            string sSQL = "UPDATE Sequence SET ";

            #region Columns
            if (this._SequenceId != this._SequenceId_ORIG)  //Column Value is Different From Last Read
            {
                sqlCols = string.Format("{0}SequenceId = {1}", delim, this._SequenceId);
                delim = ",";
                sSQL += sqlCols;
            }


            // The != on nullables is lifted: null against a value counts as a change, and null
            // against null does not.
            if (this._CasterCode != this._CasterCode_ORIG)  //Column Value is Different From Last Read
            {
                sqlCols = string.Format("{0}CasterCode = {1}", delim, ToSqlLiteral(this._CasterCode));
                delim = ",";
                sSQL += sqlCols;
            }


            if (this._FirstHeatId != this._FirstHeatId_ORIG)  //Column Value is Different From Last Read
            {
                sqlCols = string.Format("{0}FirstHeatId = {1}", delim, ToSqlLiteral(this._FirstHeatId));
                delim = ",";
                sSQL += sqlCols;
            }


            if (this._LastHeatId != this._LastHeatId_ORIG)  //Column Value is Different From Last Read
            {
                sqlCols = string.Format("{0}LastHeatId = {1}", delim, ToSqlLiteral(this._LastHeatId));
                delim = ",";
                sSQL += sqlCols;
            }


            if (this._SequenceName != this._SequenceName_ORIG)  //Column Value is Different From Last Read
            {
                string sqlSequenceName = this.SequenceName;
                sqlSequenceName = sqlSequenceName?.Replace("'", "''");
                // Strings get quote doubling, or NULL when null; the other nullable columns get
                // NULL through ToSqlLiteral.
                sqlCols = sqlSequenceName == null ? string.Format("{0}SequenceName = NULL", delim) : string.Format("{0}SequenceName = '{1}'", delim, sqlSequenceName);
                delim = ",";
                sSQL += sqlCols;
            }


            if (this._TundishId != this._TundishId_ORIG)  //Column Value is Different From Last Read
            {
                sqlCols = string.Format("{0}TundishId = {1}", delim, this._TundishId);
                delim = ",";
                sSQL += sqlCols;
            }


            if (this._StopperRodOpen != this._StopperRodOpen_ORIG)  //Column Value is Different From Last Read
            {
                sqlCols = string.Format("{0}StopperRodOpen = {1}", delim, ToSqlLiteral(this._StopperRodOpen));
                delim = ",";
                sSQL += sqlCols;
            }


            if (this._StopperRodClose != this._StopperRodClose_ORIG)  //Column Value is Different From Last Read
            {
                sqlCols = string.Format("{0}StopperRodClose = {1}", delim, ToSqlLiteral(this._StopperRodClose));
                delim = ",";
                sSQL += sqlCols;
            }


            if (this._AimDeskullTime != this._AimDeskullTime_ORIG)  //Column Value is Different From Last Read
            {
                sqlCols = string.Format("{0}AimDeskullTime = {1}", delim, ToSqlLiteral(this._AimDeskullTime));
                delim = ",";
                sSQL += sqlCols;
            }


            if (this._DeskullTime != this._DeskullTime_ORIG)  //Column Value is Different From Last Read
            {
                sqlCols = string.Format("{0}DeskullTime = {1}", delim, ToSqlLiteral(this._DeskullTime));
                delim = ",";
                sSQL += sqlCols;
            }


            if (this._TundishCar != this._TundishCar_ORIG)  //Column Value is Different From Last Read
            {
                sqlCols = string.Format("{0}TundishCar = {1}", delim, ToSqlLiteral(this._TundishCar));
                delim = ",";
                sSQL += sqlCols;
            }


            if (this._SkullWeight != this._SkullWeight_ORIG)  //Column Value is Different From Last Read
            {
                sqlCols = string.Format("{0}SkullWeight = {1}", delim, ToSqlLiteral(this._SkullWeight));
                delim = ",";
                sSQL += sqlCols;
            }


            if (this._SlagDepth != this._SlagDepth_ORIG)  //Column Value is Different From Last Read
            {
                sqlCols = string.Format("{0}SlagDepth = {1}", delim, ToSqlLiteral(this._SlagDepth));
                delim = ",";
                sSQL += sqlCols;
            }


            if (this._Heats != this._Heats_ORIG)  //Column Value is Different From Last Read
            {
                sqlCols = string.Format("{0}Heats = {1}", delim, ToSqlLiteral(this._Heats));
                delim = ",";
                sSQL += sqlCols;
            }


            if (this._IsFirstAfterRelining != this._IsFirstAfterRelining_ORIG)  //Column Value is Different From Last Read
            {
                sqlCols = string.Format("{0}IsFirstAfterRelining = {1}", delim, ToSqlLiteral(this._IsFirstAfterRelining));
                delim = ",";
                sSQL += sqlCols;
            }


            if (this._MandrelUsed != this._MandrelUsed_ORIG)  //Column Value is Different From Last Read
            {
                sqlCols = string.Format("{0}MandrelUsed = {1}", delim, ToSqlLiteral(this._MandrelUsed));
                delim = ",";
                sSQL += sqlCols;
            }


            if (this._SequenceStateId != this._SequenceStateId_ORIG)  //Column Value is Different From Last Read
            {
                sqlCols = string.Format("{0}SequenceStateId = {1}", delim, this._SequenceStateId);
                delim = ",";
                sSQL += sqlCols;
            }


            if (this._HoldMinutes != this._HoldMinutes_ORIG)  //Column Value is Different From Last Read
            {
                sqlCols = string.Format("{0}HoldMinutes = {1}", delim, ToSqlLiteral(this._HoldMinutes));
                delim = ",";
                sSQL += sqlCols;
            }


            if (this._CasterName != this._CasterName_ORIG)  //Column Value is Different From Last Read
            {
                string sqlCasterName = this.CasterName;
                sqlCasterName = sqlCasterName?.Replace("'", "''");
                sqlCols = sqlCasterName == null ? string.Format("{0}CasterName = NULL", delim) : string.Format("{0}CasterName = '{1}'", delim, sqlCasterName);
                delim = ",";
                sSQL += sqlCols;
            }
            #endregion


            // where follows a single space with no WHERE added, so the caller includes the
            // keyword, as in "WHERE TundishId = 5". An empty where leaves the statement without a
            // WHERE clause, so it applies to every row.
            sSQL += " ";
            sSQL += where;

            if (delim.Length > 0)
            {
                ret = (database.ExecuteUpdate(sSQL) > 0);
            }
            return ret;
        }
        #endregion

        #region InsertOrUpdate
        /// <summary>
        /// Decides by counting rows with the current SequenceId; zero, or no result row, means
        /// insert, and anything else means update. The update path reports its bool as
        /// InsertResults(1) or InsertResults(0). When nothing is flagged for insertion, Insert
        /// returns null and so does this method.
        /// </summary>
        public InsertResults InsertOrUpdate(CommonLibrary.Database.Database database)
        {
            InsertResults ret = null;
            bool bInsertRecord = true;

            string sSQLExists = string.Format("SELECT COUNT(*) FROM Sequence ");
            sSQLExists += " WHERE ";
            sSQLExists += string.Format((string.Format("SequenceId = {0} ", this.SequenceId)));
            System.Data.DataTable table = database.ExecuteSelect(sSQLExists);
            if (table.Rows.Count > 0)
            {
                bInsertRecord = (System.Convert.ToInt32(table.Rows[0][0]) == 0);
            }

            if (bInsertRecord)
            {
                ret = Insert(database);
                // After an insert with a valid identity, that value becomes both the current and
                // the original SequenceId, so later updates and deletes target the new row.
                if (ret != null && ret.IdentityValid())
                {
                    _SequenceId = ret.Identity32.Value;
                    this._SequenceId_ORIG = _SequenceId;
                }
                if (ret != null && ret.RowCount > 0)
                {
                    dirty = false;
                }
            }
            else
            {
                // Update also returns true when nothing was dirty, so an unchanged existing row
                // still yields InsertResults(1).
                if (Update(database))
                {
                    ret = new InsertResults(1);
                    dirty = false;
                }
                else
                {
                    ret = new InsertResults(0);
                }
            }

            return ret;
        }

        /// <summary>
        /// Runs InsertOrUpdate against the stored database and throws when the object has none.
        /// </summary>
        public InsertResults InsertOrUpdate()
        {
            InsertResults ret = null;

            if (mySQLObject != null)
            {
                ret = InsertOrUpdate(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }

            return ret;
        }
        #endregion

        #region Delete
        /// <summary>
        /// Finds the row by the original SequenceId when one was loaded, else by the current one,
        /// so an unsaved key change still deletes the stored row.
        /// </summary>
        public string CreateDelete()
        {
            string sSQL = "DELETE FROM Sequence ";
            string sqlCols = "";

            sSQL += " WHERE ";

            sqlCols = string.Format("SequenceId = {0}", this._SequenceId_ORIG != Constants.UNDEFINEDINT ? this._SequenceId_ORIG : this._SequenceId);
            sSQL += sqlCols;

            return sSQL;

        }
        /// <summary>
        /// CreateDelete never returns an empty string, so the statement always runs. True means
        /// more than zero rows were deleted, and the object's fields and flags stay unchanged.
        /// </summary>
        public bool Delete(CommonLibrary.Database.Database database)
        {
            bool ret = true;

            string sSQL = this.CreateDelete();

            if (sSQL.Length > 0)
            {
                ret = (database.ExecuteDelete(sSQL) > 0);
            }
            return ret;
        }
        public bool Delete()
        {
            bool ret = false;

            if (mySQLObject != null)
            {
                ret = this.Delete(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return ret;
        }
        /// <summary>
        /// where follows WHERE unchanged, so it must be a bare condition, unlike Update(database,
        /// where), which expects the caller to supply the keyword.
        /// </summary>
        public static bool Delete(CommonLibrary.Database.Database database, string where)
        {
            bool ret = true;

            string sSQL = string.Format("DELETE FROM Sequence WHERE {0}", where);

            if (sSQL.Length > 0)
            {
                ret = (database.ExecuteDelete(sSQL) > 0);
            }
            return ret;
        }
        /// <summary>
        /// Runs the static delete against the stored database and throws when the object has none;
        /// none of the object's own values enter the statement.
        /// </summary>
        public bool Delete(string where)
        {
            bool ret = false;

            if (mySQLObject != null)
            {
                ret = Delete(mySQLObject, where);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return ret;
        }
        #endregion
        #endregion
    }
}
