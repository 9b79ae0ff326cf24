/*
 * Maps rows of the vSequence view to change-tracking objects and writes them back as SQL text,
 * applying the same pattern to all twenty-four columns. Each column keeps a current value, an
 * _ORIG snapshot set on load or after a successful save, and a flag raised by its setter.
 * SelectOne and SelectMany read through the Database object and build instances from DataRows,
 * with ResolveColumns matching source columns to properties. CreateInsert and CreateUpdate emit
 * only flagged columns, and Insert and UpdateNoWhereClause reset flags and snapshots on success.
 * Update(database, where) compares values with their snapshots instead, writing nullable columns
 * as SQL NULL and decimals and times in invariant culture.
 */
namespace SYTENEX.REF.Models
{
    using Serilog;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using CommonLibrary;
    using CommonLibrary.Database;
    using System.Data;
    using System.Globalization;
    using System.Data.Common;
    using WELSAVAN.Models;

    ///<summary>
    /// Title: vSequenceEntity
    /// Created: 12/3/2023 7:18:24 PM
    /// Unit of Measure (UOM) Type: SYTENEX Standard UOM Types
    ///</summary>
    public class vSequence
    {
        /// <summary>
        /// CasterNameMaxLength is 4 and the other name limits are 50, matching the arguments the
        /// setters pass to Left. Components uses -1 in both places.
        /// </summary>
        public static readonly int SequenceNameMaxLength = 50;
        public static readonly int CasterNameMaxLength = 4;
        public static readonly int FirstHeatNameMaxLength = 50;
        public static readonly int LastHeatNameMaxLength = 50;
        public static readonly int ComponentsMaxLength = -1;

        /// <summary>
        /// Order matters here: ResolveColumns looks for these 24 names as one contiguous run in
        /// this order when the result set is wider.
        /// </summary>
        private string[] ColumnNames = new string[24] {
            "SequenceId","SequenceName","CasterCode","CasterName","TundishId","StopperRodOpen","StopperRodClose","DeskullTime","HoldMinutes","TundishCar",
            "SkullWeight","SlagDepth","MandrelUsed","Heats","SequenceStateId","FirstHeatId","LastHeatId","AimDeskullTime","FirstHeatName","LastHeatName","TaskGroupInstanceId","Components","PreviousDeskullTime","FromDeskullTimeToDryVibe"
        };

        /// <summary>
        /// Raised by any setter and recomputed by CreateUpdate; cleared by ResetRecord and after
        /// successful saves.
        /// </summary>
        private bool dirty = false;
        /// <summary>
        /// Only stored and exposed through MarkForDelete; ResetRecord is the only other method here
        /// that changes it.
        /// </summary>
        private bool markForDelete = false;
        /// <summary>
        /// The database for the parameterless overloads. It stays null for instances built without
        /// one, and those overloads then throw.
        /// </summary>
        private Database mySQLObject = null;

        /// <summary>
        /// SequenceId, TundishId and SequenceStateId are the only non-nullable ints and start at
        /// Constants.UNDEFINEDINT. Each is loaded with Field&lt;int&gt;, so a NULL cell in those
        /// columns throws.
        /// </summary>
        private int _SequenceId = Constants.UNDEFINEDINT;
        private int _SequenceId_ORIG = Constants.UNDEFINEDINT;
        private bool SequenceIdDirty = false;

        /// <summary>
        /// null! only silences nullable warnings. The string fields really start as null, which
        /// CreateInsert and CreateUpdate write as SQL NULL.
        /// </summary>
        private string _SequenceName = null!;
        private string _SequenceName_ORIG = null!;
        private bool SequenceNameDirty = false;

        /// <summary>
        /// Nullable columns start as null, so an unloaded or cleared value is saved as NULL.
        /// </summary>
        private int? _CasterCode = null;
        private int? _CasterCode_ORIG = null;
        private bool CasterCodeDirty = false;

        /// <summary>
        /// Truncation to 4 happens only in the setter; values read from a row are stored as they
        /// come.
        /// </summary>
        private string _CasterName = null!;
        private string _CasterName_ORIG = null!;
        private bool CasterNameDirty = false;

        private int _TundishId = Constants.UNDEFINEDINT;
        private int _TundishId_ORIG = Constants.UNDEFINEDINT;
        private bool TundishIdDirty = false;

        /// <summary>
        /// The times here are nullable, so null rather than a sentinel marks an absent time.
        /// </summary>
        private DateTime? _StopperRodOpen = null;
        private DateTime? _StopperRodOpen_ORIG = null;
        private bool StopperRodOpenDirty = false;

        private DateTime? _StopperRodClose = null;
        private DateTime? _StopperRodClose_ORIG = null;
        private bool StopperRodCloseDirty = false;

        private DateTime? _DeskullTime = null;
        private DateTime? _DeskullTime_ORIG = null;
        private bool DeskullTimeDirty = false;

        /// <summary>
        /// The three decimal columns are formatted with the invariant culture when saved, so 12.5
        /// is written as 12.5 and never as 12,5 under a comma-decimal culture.
        /// </summary>
        private decimal? _HoldMinutes = null;
        private decimal? _HoldMinutes_ORIG = null;
        private bool HoldMinutesDirty = false;

        private int? _TundishCar = null;
        private int? _TundishCar_ORIG = null;
        private bool TundishCarDirty = false;

        private decimal? _SkullWeight = null;
        private decimal? _SkullWeight_ORIG = null;
        private bool SkullWeightDirty = false;

        private decimal? _SlagDepth = null;
        private decimal? _SlagDepth_ORIG = null;
        private bool SlagDepthDirty = false;

        private int? _MandrelUsed = null;
        private int? _MandrelUsed_ORIG = null;
        private bool MandrelUsedDirty = false;

        private int? _Heats = null;
        private int? _Heats_ORIG = null;
        private bool HeatsDirty = false;

        private int _SequenceStateId = Constants.UNDEFINEDINT;
        private int _SequenceStateId_ORIG = Constants.UNDEFINEDINT;
        private bool SequenceStateIdDirty = false;

        private int? _FirstHeatId = null;
        private int? _FirstHeatId_ORIG = null;
        private bool FirstHeatIdDirty = false;

        private int? _LastHeatId = null;
        private int? _LastHeatId_ORIG = null;
        private bool LastHeatIdDirty = false;

        private DateTime? _AimDeskullTime = null;
        private DateTime? _AimDeskullTime_ORIG = null;
        private bool AimDeskullTimeDirty = false;

        private string _FirstHeatName = null!;
        private string _FirstHeatName_ORIG = null!;
        private bool FirstHeatNameDirty = false;

        private string _LastHeatName = null!;
        private string _LastHeatName_ORIG = null!;
        private bool LastHeatNameDirty = false;

        private int? _TaskGroupInstanceId = null;
        private int? _TaskGroupInstanceId_ORIG = null;
        private bool TaskGroupInstanceIdDirty = false;

        private string _Components = null!;
        private string _Components_ORIG = null!;
        private bool ComponentsDirty = false;

        private DateTime? _PreviousDeskullTime = null;
        private DateTime? _PreviousDeskullTime_ORIG = null;
        private bool PreviousDeskullTimeDirty = false;

        /// <summary>
        /// The last entry of ColumnNames; the contiguous run that ResolveColumns searches for ends
        /// with this column.
        /// </summary>
        private int? _FromDeskullTimeToDryVibe = null;
        private int? _FromDeskullTimeToDryVibe_ORIG = null;
        private bool FromDeskullTimeToDryVibeDirty = false;

        /// <summary>
        /// True once any setter has run since the last load, reset or successful save.
        /// </summary>
        public bool Dirty
        {
            get { return dirty; }
        }

        /// <summary>
        /// Only a stored flag; nothing in this class deletes a row because of it.
        /// </summary>
        public bool MarkForDelete
        {
            set { markForDelete = value; }
            get { return markForDelete; }
        }

        /// <summary>
        /// Setters store the value and raise both flags without comparing it to the old one, so
        /// assigning the same number still puts the column into CreateInsert and CreateUpdate.
        /// </summary>
        public int SequenceId
        {
            set { _SequenceId = value; dirty = true; SequenceIdDirty = true; }
            get { return _SequenceId; }
        }

        public string SequenceName
        {
            set 
            { 
                // Passed through Left with 50, the same figure as SequenceNameMaxLength.
                _SequenceName = value.Left(50);
                dirty = true;
                SequenceNameDirty = true;
            }
            get { return _SequenceName; }
        }

        public int? CasterCode
        {
            set { _CasterCode = value; dirty = true; CasterCodeDirty = true; }
            get { return _CasterCode; }
        }

        public string CasterName
        {
            set 
            { 
                // Left with 4, the same figure as CasterNameMaxLength.
                _CasterName = value.Left(4);
                dirty = true;
                CasterNameDirty = true;
            }
            get { return _CasterName; }
        }

        public int TundishId
        {
            set { _TundishId = value; dirty = true; TundishIdDirty = true; }
            get { return _TundishId; }
        }

        /// <summary>
        /// Nullable setters accept null, which the save methods turn into SQL NULL.
        /// </summary>
        public DateTime? StopperRodOpen
        {
            set { _StopperRodOpen = value; dirty = true; StopperRodOpenDirty = true; }
            get { return _StopperRodOpen; }
        }

        public DateTime? StopperRodClose
        {
            set { _StopperRodClose = value; dirty = true; StopperRodCloseDirty = true; }
            get { return _StopperRodClose; }
        }

        public DateTime? DeskullTime
        {
            set { _DeskullTime = value; dirty = true; DeskullTimeDirty = true; }
            get { return _DeskullTime; }
        }

        public decimal? HoldMinutes
        {
            // Stored as given; invariant-culture formatting is applied only when the value is
            // written into SQL.
            set { _HoldMinutes = value; dirty = true; HoldMinutesDirty = true; }
            get { return _HoldMinutes; }
        }

        public int? TundishCar
        {
            set { _TundishCar = value; dirty = true; TundishCarDirty = true; }
            get { return _TundishCar; }
        }

        public decimal? SkullWeight
        {
            set { _SkullWeight = value; dirty = true; SkullWeightDirty = true; }
            get { return _SkullWeight; }
        }

        public decimal? SlagDepth
        {
            set { _SlagDepth = value; dirty = true; SlagDepthDirty = true; }
            get { return _SlagDepth; }
        }

        public int? MandrelUsed
        {
            set { _MandrelUsed = value; dirty = true; MandrelUsedDirty = true; }
            get { return _MandrelUsed; }
        }

        public int? Heats
        {
            set { _Heats = value; dirty = true; HeatsDirty = true; }
            get { return _Heats; }
        }

        /// <summary>
        /// Non-nullable like SequenceId, so the save methods always write it as a number.
        /// </summary>
        public int SequenceStateId
        {
            set { _SequenceStateId = value; dirty = true; SequenceStateIdDirty = true; }
            get { return _SequenceStateId; }
        }

        public int? FirstHeatId
        {
            set { _FirstHeatId = value; dirty = true; FirstHeatIdDirty = true; }
            get { return _FirstHeatId; }
        }

        public int? LastHeatId
        {
            set { _LastHeatId = value; dirty = true; LastHeatIdDirty = true; }
            get { return _LastHeatId; }
        }

        public DateTime? AimDeskullTime
        {
            set { _AimDeskullTime = value; dirty = true; AimDeskullTimeDirty = true; }
            get { return _AimDeskullTime; }
        }

        public string FirstHeatName
        {
            set 
            { 
                // Left with 50, matching FirstHeatNameMaxLength.
                _FirstHeatName = value.Left(50);
                dirty = true;
                FirstHeatNameDirty = true;
            }
            get { return _FirstHeatName; }
        }

        public string LastHeatName
        {
            set 
            { 
                _LastHeatName = value.Left(50);
                dirty = true;
                LastHeatNameDirty = true;
            }
            get { return _LastHeatName; }
        }

        public int? TaskGroupInstanceId
        {
            set { _TaskGroupInstanceId = value; dirty = true; TaskGroupInstanceIdDirty = true; }
            get { return _TaskGroupInstanceId; }
        }

        public string Components
        {
            set 
            {
                // Left with -1, matching ComponentsMaxLength.
                _Components = value.Left(-1);
                dirty = true;
                ComponentsDirty = true;
            }
            get { return _Components; }
        }

        public DateTime? PreviousDeskullTime
        {
            set { _PreviousDeskullTime = value; dirty = true; PreviousDeskullTimeDirty = true; }
            get { return _PreviousDeskullTime; }
        }

        public int? FromDeskullTimeToDryVibe
        {
            set { _FromDeskullTimeToDryVibe = value; dirty = true; FromDeskullTimeToDryVibeDirty = true; }
            get { return _FromDeskullTimeToDryVibe; }
        }

        /// <summary>
        /// Restores every value from its snapshot and clears all flags and MarkForDelete,
        /// discarding the edits made since the load or the last successful save.
        /// </summary>
        public void ResetRecord()
        {
            _SequenceId = _SequenceId_ORIG;
            SequenceIdDirty = false;
            _SequenceName = _SequenceName_ORIG;
            SequenceNameDirty = false;
            _CasterCode = _CasterCode_ORIG;
            CasterCodeDirty = false;
            _CasterName = _CasterName_ORIG;
            CasterNameDirty = false;
            _TundishId = _TundishId_ORIG;
            TundishIdDirty = false;
            _StopperRodOpen = _StopperRodOpen_ORIG;
            StopperRodOpenDirty = false;
            _StopperRodClose = _StopperRodClose_ORIG;
            StopperRodCloseDirty = false;
            _DeskullTime = _DeskullTime_ORIG;
            DeskullTimeDirty = false;
            _HoldMinutes = _HoldMinutes_ORIG;
            HoldMinutesDirty = false;
            _TundishCar = _TundishCar_ORIG;
            TundishCarDirty = false;
            _SkullWeight = _SkullWeight_ORIG;
            SkullWeightDirty = false;
            _SlagDepth = _SlagDepth_ORIG;
            SlagDepthDirty = false;
            _MandrelUsed = _MandrelUsed_ORIG;
            MandrelUsedDirty = false;
            _Heats = _Heats_ORIG;
            HeatsDirty = false;
            _SequenceStateId = _SequenceStateId_ORIG;
            SequenceStateIdDirty = false;
            _FirstHeatId = _FirstHeatId_ORIG;
            FirstHeatIdDirty = false;
            _LastHeatId = _LastHeatId_ORIG;
            LastHeatIdDirty = false;
            _AimDeskullTime = _AimDeskullTime_ORIG;
            AimDeskullTimeDirty = false;
            _FirstHeatName = _FirstHeatName_ORIG;
            FirstHeatNameDirty = false;
            _LastHeatName = _LastHeatName_ORIG;
            LastHeatNameDirty = false;
            _TaskGroupInstanceId = _TaskGroupInstanceId_ORIG;
            TaskGroupInstanceIdDirty = false;
            _Components = _Components_ORIG;
            ComponentsDirty = false;
            _PreviousDeskullTime = _PreviousDeskullTime_ORIG;
            PreviousDeskullTimeDirty = false;
            _FromDeskullTimeToDryVibe = _FromDeskullTimeToDryVibe_ORIG;
            FromDeskullTimeToDryVibeDirty = false;

            // The record-level flag is cleared along with the field flags, so Dirty agrees with
            // them afterwards.
            dirty = false;
            markForDelete = false;
        }

        /// <summary>
        /// Maps property names to source columns. Only when the row has more than 24 columns does
        /// it search for 24 consecutive columns whose names start with the aliased expected names
        /// in order; for example, a result with one extra leading column matches from index 1. With
        /// 24 or fewer columns, or when no complete run exists, each name maps to its alias or to
        /// itself.
        /// </summary>
        public Dictionary<string, string> ResolveColumns(System.Data.DataRow sourceRow, Tuple<string, string>[] aliases)
        {
            string u;
            Dictionary<string, string> columnAliases = new Dictionary<string, string>();

            if (sourceRow.Table.Columns.Count > ColumnNames.Length)
            {
                int i = 0;
                int c = sourceRow.Table.Columns.Count;
                int j = 0;
                int columnCount = ColumnNames.Length;

                while (i < c && j < columnCount)
                {
                    u = GetAlias(aliases, ColumnNames[j]);
                    // StartsWith also accepts suffixed names such as SequenceId1.
                    if (sourceRow.Table.Columns[i].ColumnName.StartsWith(u))
                    {
                        columnAliases.Add(ColumnNames[j], sourceRow.Table.Columns[i].ColumnName);
                        i++;
                        j++;
                    }
                    else
                    {
                        // A mismatch after a partial run restarts j without advancing i, so the
                        // failing column is tested as a possible new first column. Only a failure
                        // at j equal to 0 advances i, which guarantees the loop ends.
                        if (j == 0) i++;
                        j = 0;
                        columnAliases.Clear();
                    }
                }

                // A run still incomplete when the columns run out is thrown away, so no partial
                // map is returned.
                if (j != ColumnNames.Length)
                {
                    columnAliases.Clear();
                }
            }

            // The returned map therefore always holds all 24 names.
            if (columnAliases.Count == 0)
            {
                foreach (string columnName in ColumnNames)
                {
                    columnAliases.Add(columnName, GetAlias(aliases, columnName));
                }
            }

            return columnAliases;
        }

        /// <summary>
        /// The first exact, case-sensitive Item1 match wins. With null aliases or no match, the
        /// name comes back unchanged, and every element of aliases must be non-null.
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

        /// <summary>
        /// No database is attached, so the parameterless write overloads throw on such an instance.
        /// </summary>
        public vSequence()
        {
        }

        /// <summary>
        /// Only sets the database; the values stay at their defaults and nothing is flagged.
        /// </summary>
        public vSequence(Database database)
        {
            mySQLObject = database;
        }

        /// <summary>
        /// Takes the source's current values as both value and snapshot. The source's unsaved edits
        /// therefore become the copy's baseline, and its flags start clear.
        /// </summary>
        public vSequence(vSequence source)
        {
            _SequenceId = source.SequenceId;
            _SequenceId_ORIG = _SequenceId;
            _SequenceName = source.SequenceName;
            _SequenceName_ORIG = _SequenceName;
            _CasterCode = source.CasterCode;
            _CasterCode_ORIG = _CasterCode;
            _CasterName = source.CasterName;
            _CasterName_ORIG = _CasterName;
            _TundishId = source.TundishId;
            _TundishId_ORIG = _TundishId;
            _StopperRodOpen = source.StopperRodOpen;
            _StopperRodOpen_ORIG = _StopperRodOpen;
            _StopperRodClose = source.StopperRodClose;
            _StopperRodClose_ORIG = _StopperRodClose;
            _DeskullTime = source.DeskullTime;
            _DeskullTime_ORIG = _DeskullTime;
            _HoldMinutes = source.HoldMinutes;
            _HoldMinutes_ORIG = _HoldMinutes;
            _TundishCar = source.TundishCar;
            _TundishCar_ORIG = _TundishCar;
            _SkullWeight = source.SkullWeight;
            _SkullWeight_ORIG = _SkullWeight;
            _SlagDepth = source.SlagDepth;
            _SlagDepth_ORIG = _SlagDepth;
            _MandrelUsed = source.MandrelUsed;
            _MandrelUsed_ORIG = _MandrelUsed;
            _Heats = source.Heats;
            _Heats_ORIG = _Heats;
            _SequenceStateId = source.SequenceStateId;
            _SequenceStateId_ORIG = _SequenceStateId;
            _FirstHeatId = source.FirstHeatId;
            _FirstHeatId_ORIG = _FirstHeatId;
            _LastHeatId = source.LastHeatId;
            _LastHeatId_ORIG = _LastHeatId;
            _AimDeskullTime = source.AimDeskullTime;
            _AimDeskullTime_ORIG = _AimDeskullTime;
            _FirstHeatName = source.FirstHeatName;
            _FirstHeatName_ORIG = _FirstHeatName;
            _LastHeatName = source.LastHeatName;
            _LastHeatName_ORIG = _LastHeatName;
            _TaskGroupInstanceId = source.TaskGroupInstanceId;
            _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
            _Components = source.Components;
            _Components_ORIG = _Components;
            _PreviousDeskullTime = source.PreviousDeskullTime;
            _PreviousDeskullTime_ORIG = _PreviousDeskullTime;
            _FromDeskullTimeToDryVibe = source.FromDeskullTimeToDryVibe;
            _FromDeskullTimeToDryVibe_ORIG = _FromDeskullTimeToDryVibe;
            // A shared reference, so the copy saves through the same Database object.
            mySQLObject = source.mySQLObject;
        }

        /// <summary>
        /// Loads a row without a database; the select methods attach one afterwards. An alias such
        /// as Tuple("SequenceId", "SeqId") reads SequenceId from column SeqId.
        /// </summary>
        public vSequence(DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string u;
            Dictionary<string,string> columnAliases = this.ResolveColumns(sourceRow, aliases);

            if (columnAliases != null)
            {
                // Each line looks up the resolved name and reads the cell only when the table has
                // that column, since the name indexer returns null otherwise. It then snapshots
                // the value whether or not the column was present. Field<int> throws on DBNull,
                // while the nullable reads return null.
                columnAliases.TryGetValue("SequenceId", out u);if (sourceRow.Table.Columns[u] != null)_SequenceId = sourceRow.Field<int>(u);
                _SequenceId_ORIG = _SequenceId;
                columnAliases.TryGetValue("SequenceName", out u);if (sourceRow.Table.Columns[u] != null)_SequenceName = sourceRow.Field<string>(u);
                _SequenceName_ORIG = _SequenceName;
                columnAliases.TryGetValue("CasterCode", out u);if (sourceRow.Table.Columns[u] != null)_CasterCode = sourceRow.Field<int?>(u);
                _CasterCode_ORIG = _CasterCode;
                columnAliases.TryGetValue("CasterName", out u);if (sourceRow.Table.Columns[u] != null)_CasterName = sourceRow.Field<string>(u);
                _CasterName_ORIG = _CasterName;
                columnAliases.TryGetValue("TundishId", out u);if (sourceRow.Table.Columns[u] != null)_TundishId = sourceRow.Field<int>(u);
                _TundishId_ORIG = _TundishId;
                columnAliases.TryGetValue("StopperRodOpen", out u);if (sourceRow.Table.Columns[u] != null)_StopperRodOpen = sourceRow.Field<DateTime?>(u);
                _StopperRodOpen_ORIG = _StopperRodOpen;
                columnAliases.TryGetValue("StopperRodClose", out u);if (sourceRow.Table.Columns[u] != null)_StopperRodClose = sourceRow.Field<DateTime?>(u);
                _StopperRodClose_ORIG = _StopperRodClose;
                columnAliases.TryGetValue("DeskullTime", out u);if (sourceRow.Table.Columns[u] != null)_DeskullTime = sourceRow.Field<DateTime?>(u);
                _DeskullTime_ORIG = _DeskullTime;
                columnAliases.TryGetValue("HoldMinutes", out u);if (sourceRow.Table.Columns[u] != null)_HoldMinutes = sourceRow.Field<decimal?>(u);
                _HoldMinutes_ORIG = _HoldMinutes;
                columnAliases.TryGetValue("TundishCar", out u);if (sourceRow.Table.Columns[u] != null)_TundishCar = sourceRow.Field<int?>(u);
                _TundishCar_ORIG = _TundishCar;
                columnAliases.TryGetValue("SkullWeight", out u);if (sourceRow.Table.Columns[u] != null)_SkullWeight = sourceRow.Field<decimal?>(u);
                _SkullWeight_ORIG = _SkullWeight;
                columnAliases.TryGetValue("SlagDepth", out u);if (sourceRow.Table.Columns[u] != null)_SlagDepth = sourceRow.Field<decimal?>(u);
                _SlagDepth_ORIG = _SlagDepth;
                columnAliases.TryGetValue("MandrelUsed", out u);if (sourceRow.Table.Columns[u] != null)_MandrelUsed = sourceRow.Field<int?>(u);
                _MandrelUsed_ORIG = _MandrelUsed;
                columnAliases.TryGetValue("Heats", out u);if (sourceRow.Table.Columns[u] != null)_Heats = sourceRow.Field<int?>(u);
                _Heats_ORIG = _Heats;
                // SequenceStateId is read with Field<int>, so its column must hold no NULL.
                columnAliases.TryGetValue("SequenceStateId", out u);if (sourceRow.Table.Columns[u] != null)_SequenceStateId = sourceRow.Field<int>(u);
                _SequenceStateId_ORIG = _SequenceStateId;
                columnAliases.TryGetValue("FirstHeatId", out u);if (sourceRow.Table.Columns[u] != null)_FirstHeatId = sourceRow.Field<int?>(u);
                _FirstHeatId_ORIG = _FirstHeatId;
                columnAliases.TryGetValue("LastHeatId", out u);if (sourceRow.Table.Columns[u] != null)_LastHeatId = sourceRow.Field<int?>(u);
                _LastHeatId_ORIG = _LastHeatId;
                columnAliases.TryGetValue("AimDeskullTime", out u);if (sourceRow.Table.Columns[u] != null)_AimDeskullTime = sourceRow.Field<DateTime?>(u);
                _AimDeskullTime_ORIG = _AimDeskullTime;
                columnAliases.TryGetValue("FirstHeatName", out u);if (sourceRow.Table.Columns[u] != null)_FirstHeatName = sourceRow.Field<string>(u);
                _FirstHeatName_ORIG = _FirstHeatName;
                columnAliases.TryGetValue("LastHeatName", out u);if (sourceRow.Table.Columns[u] != null)_LastHeatName = sourceRow.Field<string>(u);
                _LastHeatName_ORIG = _LastHeatName;
                columnAliases.TryGetValue("TaskGroupInstanceId", out u);if (sourceRow.Table.Columns[u] != null)_TaskGroupInstanceId = sourceRow.Field<int?>(u);
                _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
                // Read whole; Left is applied only in the setter, not on load.
                columnAliases.TryGetValue("Components", out u);if (sourceRow.Table.Columns[u] != null)_Components = sourceRow.Field<string>(u);
                _Components_ORIG = _Components;
                columnAliases.TryGetValue("PreviousDeskullTime", out u);if (sourceRow.Table.Columns[u] != null)_PreviousDeskullTime = sourceRow.Field<DateTime?>(u);
                _PreviousDeskullTime_ORIG = _PreviousDeskullTime;
                columnAliases.TryGetValue("FromDeskullTimeToDryVibe", out u);if (sourceRow.Table.Columns[u] != null)_FromDeskullTimeToDryVibe = sourceRow.Field<int?>(u);
                // No flag is raised while loading, so a freshly loaded record saves nothing until
                // a setter runs.
                _FromDeskullTimeToDryVibe_ORIG = _FromDeskullTimeToDryVibe;

            }
        }

        /// <summary>
        /// Stores the database first and then loads the row exactly as the constructor above, so
        /// the result can save itself.
        /// </summary>
        public vSequence(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string u;
            Dictionary<string,string> columnAliases = this.ResolveColumns(sourceRow, aliases);

            if (columnAliases != null)
            {
                mySQLObject = database;
                columnAliases.TryGetValue("SequenceId", out u);if (sourceRow.Table.Columns[u] != null)_SequenceId = sourceRow.Field<int>(u);
                _SequenceId_ORIG = _SequenceId;
                columnAliases.TryGetValue("SequenceName", out u);if (sourceRow.Table.Columns[u] != null)_SequenceName = sourceRow.Field<string>(u);
                _SequenceName_ORIG = _SequenceName;
                columnAliases.TryGetValue("CasterCode", out u);if (sourceRow.Table.Columns[u] != null)_CasterCode = sourceRow.Field<int?>(u);
                _CasterCode_ORIG = _CasterCode;
                columnAliases.TryGetValue("CasterName", out u);if (sourceRow.Table.Columns[u] != null)_CasterName = sourceRow.Field<string>(u);
                _CasterName_ORIG = _CasterName;
                columnAliases.TryGetValue("TundishId", out u);if (sourceRow.Table.Columns[u] != null)_TundishId = sourceRow.Field<int>(u);
                _TundishId_ORIG = _TundishId;
                columnAliases.TryGetValue("StopperRodOpen", out u);if (sourceRow.Table.Columns[u] != null)_StopperRodOpen = sourceRow.Field<DateTime?>(u);
                _StopperRodOpen_ORIG = _StopperRodOpen;
                columnAliases.TryGetValue("StopperRodClose", out u);if (sourceRow.Table.Columns[u] != null)_StopperRodClose = sourceRow.Field<DateTime?>(u);
                _StopperRodClose_ORIG = _StopperRodClose;
                columnAliases.TryGetValue("DeskullTime", out u);if (sourceRow.Table.Columns[u] != null)_DeskullTime = sourceRow.Field<DateTime?>(u);
                _DeskullTime_ORIG = _DeskullTime;
                columnAliases.TryGetValue("HoldMinutes", out u);if (sourceRow.Table.Columns[u] != null)_HoldMinutes = sourceRow.Field<decimal?>(u);
                _HoldMinutes_ORIG = _HoldMinutes;
                columnAliases.TryGetValue("TundishCar", out u);if (sourceRow.Table.Columns[u] != null)_TundishCar = sourceRow.Field<int?>(u);
                _TundishCar_ORIG = _TundishCar;
                columnAliases.TryGetValue("SkullWeight", out u);if (sourceRow.Table.Columns[u] != null)_SkullWeight = sourceRow.Field<decimal?>(u);
                _SkullWeight_ORIG = _SkullWeight;
                columnAliases.TryGetValue("SlagDepth", out u);if (sourceRow.Table.Columns[u] != null)_SlagDepth = sourceRow.Field<decimal?>(u);
                _SlagDepth_ORIG = _SlagDepth;
                columnAliases.TryGetValue("MandrelUsed", out u);if (sourceRow.Table.Columns[u] != null)_MandrelUsed = sourceRow.Field<int?>(u);
                _MandrelUsed_ORIG = _MandrelUsed;
                columnAliases.TryGetValue("Heats", out u);if (sourceRow.Table.Columns[u] != null)_Heats = sourceRow.Field<int?>(u);
                _Heats_ORIG = _Heats;
                columnAliases.TryGetValue("SequenceStateId", out u);if (sourceRow.Table.Columns[u] != null)_SequenceStateId = sourceRow.Field<int>(u);
                _SequenceStateId_ORIG = _SequenceStateId;
                columnAliases.TryGetValue("FirstHeatId", out u);if (sourceRow.Table.Columns[u] != null)_FirstHeatId = sourceRow.Field<int?>(u);
                _FirstHeatId_ORIG = _FirstHeatId;
                columnAliases.TryGetValue("LastHeatId", out u);if (sourceRow.Table.Columns[u] != null)_LastHeatId = sourceRow.Field<int?>(u);
                _LastHeatId_ORIG = _LastHeatId;
                columnAliases.TryGetValue("AimDeskullTime", out u);if (sourceRow.Table.Columns[u] != null)_AimDeskullTime = sourceRow.Field<DateTime?>(u);
                _AimDeskullTime_ORIG = _AimDeskullTime;
                columnAliases.TryGetValue("FirstHeatName", out u);if (sourceRow.Table.Columns[u] != null)_FirstHeatName = sourceRow.Field<string>(u);
                _FirstHeatName_ORIG = _FirstHeatName;
                columnAliases.TryGetValue("LastHeatName", out u);if (sourceRow.Table.Columns[u] != null)_LastHeatName = sourceRow.Field<string>(u);
                _LastHeatName_ORIG = _LastHeatName;
                columnAliases.TryGetValue("TaskGroupInstanceId", out u);if (sourceRow.Table.Columns[u] != null)_TaskGroupInstanceId = sourceRow.Field<int?>(u);
                _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
                columnAliases.TryGetValue("Components", out u);if (sourceRow.Table.Columns[u] != null)_Components = sourceRow.Field<string>(u);
                _Components_ORIG = _Components;
                columnAliases.TryGetValue("PreviousDeskullTime", out u);if (sourceRow.Table.Columns[u] != null)_PreviousDeskullTime = sourceRow.Field<DateTime?>(u);
                _PreviousDeskullTime_ORIG = _PreviousDeskullTime;
                columnAliases.TryGetValue("FromDeskullTimeToDryVibe", out u);if (sourceRow.Table.Columns[u] != null)_FromDeskullTimeToDryVibe = sourceRow.Field<int?>(u);
                _FromDeskullTimeToDryVibe_ORIG = _FromDeskullTimeToDryVibe;

            }
        }


        /// <summary>
        /// No WHERE or ORDER BY, so the database decides which row comes first. Returns null when
        /// the view is empty.
        /// </summary>
        public static vSequence? SelectOne(Database database)
        {
            vSequence? obj = null;

            string selectCommand = "SELECT * FROM vSequence";

            DataTable dt = database.ExecuteSelect(selectCommand);

            if (dt.Rows.Count > 0)
            {
                // Built with the one-argument constructor, then given the database.
                obj = new vSequence(dt.Rows[0]);
                obj.mySQLObject = database;
            }

            return obj;
        }

        public static void SelectMax()
        {
        }

        /// <summary>
        /// where and orderBy go in after WHERE and ORDER BY and must not be null. Example: (db,
        /// "SequenceStateId = 2", "SequenceId", 5) gives SELECT TOP 5 * FROM vSequence WHERE
        /// SequenceStateId = 2 ORDER BY SequenceId. A rowCount of 0 or below means no TOP clause.
        /// </summary>
        public static List<vSequence> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            List<vSequence> objList = new List<vSequence>();
            vSequence? obj = null;
            string sCommand = "";

            if (rowCount > 0)
            {
                if (where.Length > 0)
                {
                    sCommand = string.Format("SELECT TOP {0} * FROM vSequence WHERE {1}", rowCount, where);
                }
                else
                {
                    sCommand = string.Format("SELECT TOP {0} * FROM vSequence", rowCount);
                }
            }
            else
            {
                if (where.Length > 0)
                {
                    sCommand = string.Format("SELECT * FROM vSequence WHERE {0}", where);
                }
                else
                {
                    sCommand = string.Format("SELECT * FROM vSequence");
                }
            }

            if (orderBy.Length > 0)
            {
                // ORDER BY is appended last, after any WHERE.
                sCommand += string.Format(" ORDER BY {0}", orderBy);
            }

            DataTable dt = database.ExecuteSelect(sCommand);

            foreach (DataRow row in dt.Rows)
            {
                // Each record receives the database, so it can call the parameterless save
                // methods; an empty result yields an empty list.
                obj = new vSequence(row);
                obj.mySQLObject = database;

                objList.Add(obj);
            }

            return objList;
        }

        /// <summary>
        /// Builds INSERT INTO vSequence(cols) VALUES (vals) from flagged columns only, in
        /// ColumnNames order. separator is empty before the first column and a comma afterwards,
        /// and it also records whether anything was added.
        /// </summary>
        public string CreateInsert()
        {
            string sCommand = "INSERT INTO vSequence";
            string insertValues;
            string insertColumns;
            string separator = "";

            insertColumns = "(";
            insertValues = " VALUES (";

            if (SequenceIdDirty)
            {
                insertColumns += string.Format("{0}SequenceId", separator);
                // Non-nullable ints are written unquoted, exactly as set.
                insertValues += string.Format("{0}{1}", separator, _SequenceId);
                separator = ",";
            }

            if (SequenceNameDirty)
            {
                insertColumns += string.Format("{0}SequenceName", separator);
                string sTmp = SequenceName;
                // Single quotes are doubled, so it's is written as 'it''s'; a null string becomes
                // the keyword null.
                sTmp = sTmp?.Replace("'", "''");
                insertValues += sTmp == null ? string.Format("{0}null", separator) : string.Format("{0}'{1}'", separator, sTmp);
                separator = ",";
            }

            if (CasterCodeDirty)
            {
                insertColumns += string.Format("{0}CasterCode", separator);
                // Nullable ints write their value or the keyword NULL.
                insertValues += string.Format("{0}{1}", separator, _CasterCode?.ToString() ?? "NULL");
                separator = ",";
            }

            if (CasterNameDirty)
            {
                insertColumns += string.Format("{0}CasterName", separator);
                string sTmp = CasterName;
                sTmp = sTmp?.Replace("'", "''");
                insertValues += sTmp == null ? string.Format("{0}null", separator) : string.Format("{0}'{1}'", separator, sTmp);
                separator = ",";
            }

            if (TundishIdDirty)
            {
                insertColumns += string.Format("{0}TundishId", separator);
                insertValues += string.Format("{0}{1}", separator, _TundishId);
                separator = ",";
            }

            if (StopperRodOpenDirty)
            {
                insertColumns += string.Format("{0}StopperRodOpen", separator);
                // A nullable time becomes null or a quoted invariant-culture literal with a
                // literal T and milliseconds, giving the same text in every thread culture.
                insertValues += _StopperRodOpen == null ? string.Format("{0}null", separator) : string.Format("{0}'{1}'", separator, _StopperRodOpen.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                separator = ",";
            }

            if (StopperRodCloseDirty)
            {
                insertColumns += string.Format("{0}StopperRodClose", separator);
                insertValues += _StopperRodClose == null ? string.Format("{0}null", separator) : string.Format("{0}'{1}'", separator, _StopperRodClose.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                separator = ",";
            }

            if (DeskullTimeDirty)
            {
                insertColumns += string.Format("{0}DeskullTime", separator);
                insertValues += _DeskullTime == null ? string.Format("{0}null", separator) : string.Format("{0}'{1}'", separator, _DeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                separator = ",";
            }

            if (HoldMinutesDirty)
            {
                insertColumns += string.Format("{0}HoldMinutes", separator);
                // The invariant culture keeps the dot as the decimal separator.
                insertValues += string.Format("{0}{1}", separator, _HoldMinutes?.ToString(CultureInfo.InvariantCulture) ?? "NULL");
                separator = ",";
            }

            if (TundishCarDirty)
            {
                insertColumns += string.Format("{0}TundishCar", separator);
                insertValues += string.Format("{0}{1}", separator, _TundishCar?.ToString() ?? "NULL");
                separator = ",";
            }

            if (SkullWeightDirty)
            {
                insertColumns += string.Format("{0}SkullWeight", separator);
                insertValues += string.Format("{0}{1}", separator, _SkullWeight?.ToString(CultureInfo.InvariantCulture) ?? "NULL");
                separator = ",";
            }

            if (SlagDepthDirty)
            {
                insertColumns += string.Format("{0}SlagDepth", separator);
                insertValues += string.Format("{0}{1}", separator, _SlagDepth?.ToString(CultureInfo.InvariantCulture) ?? "NULL");
                separator = ",";
            }

            if (MandrelUsedDirty)
            {
                insertColumns += string.Format("{0}MandrelUsed", separator);
                insertValues += string.Format("{0}{1}", separator, _MandrelUsed?.ToString() ?? "NULL");
                separator = ",";
            }

            if (HeatsDirty)
            {
                insertColumns += string.Format("{0}Heats", separator);
                insertValues += string.Format("{0}{1}", separator, _Heats?.ToString() ?? "NULL");
                separator = ",";
            }

            if (SequenceStateIdDirty)
            {
                insertColumns += string.Format("{0}SequenceStateId", separator);
                insertValues += string.Format("{0}{1}", separator, _SequenceStateId);
                separator = ",";
            }

            if (FirstHeatIdDirty)
            {
                insertColumns += string.Format("{0}FirstHeatId", separator);
                insertValues += string.Format("{0}{1}", separator, _FirstHeatId?.ToString() ?? "NULL");
                separator = ",";
            }

            if (LastHeatIdDirty)
            {
                insertColumns += string.Format("{0}LastHeatId", separator);
                insertValues += string.Format("{0}{1}", separator, _LastHeatId?.ToString() ?? "NULL");
                separator = ",";
            }

            if (AimDeskullTimeDirty)
            {
                insertColumns += string.Format("{0}AimDeskullTime", separator);
                insertValues += _AimDeskullTime == null ? string.Format("{0}null", separator) : string.Format("{0}'{1}'", separator, _AimDeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                separator = ",";
            }

            if (FirstHeatNameDirty)
            {
                insertColumns += string.Format("{0}FirstHeatName", separator);
                string sTmp = FirstHeatName;
                sTmp = sTmp?.Replace("'", "''");
                insertValues += sTmp == null ? string.Format("{0}null", separator) : string.Format("{0}'{1}'", separator, sTmp);
                separator = ",";
            }

            if (LastHeatNameDirty)
            {
                insertColumns += string.Format("{0}LastHeatName", separator);
                string sTmp = LastHeatName;
                sTmp = sTmp?.Replace("'", "''");
                insertValues += sTmp == null ? string.Format("{0}null", separator) : string.Format("{0}'{1}'", separator, sTmp);
                separator = ",";
            }

            if (TaskGroupInstanceIdDirty)
            {
                insertColumns += string.Format("{0}TaskGroupInstanceId", separator);
                insertValues += string.Format("{0}{1}", separator, _TaskGroupInstanceId?.ToString() ?? "NULL");
                separator = ",";
            }

            if (ComponentsDirty)
            {
                insertColumns += string.Format("{0}Components", separator);
                string sTmp = Components;
                sTmp = sTmp?.Replace("'", "''");
                // Uses the same quoting and null handling as the other text columns.
                insertValues += sTmp == null ? string.Format("{0}null", separator) : string.Format("{0}'{1}'", separator, sTmp);
                separator = ",";
            }

            if (PreviousDeskullTimeDirty)
            {
                insertColumns += string.Format("{0}PreviousDeskullTime", separator);
                insertValues += _PreviousDeskullTime == null ? string.Format("{0}null", separator) : string.Format("{0}'{1}'", separator, _PreviousDeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                separator = ",";
            }

            if (FromDeskullTimeToDryVibeDirty)
            {
                insertColumns += string.Format("{0}FromDeskullTimeToDryVibe", separator);
                insertValues += string.Format("{0}{1}", separator, _FromDeskullTimeToDryVibe?.ToString() ?? "NULL");
                separator = ",";
            }


            // Returns an empty string when no column is flagged, instead of emitting an empty
            // column list.
            if (separator.Length == 0) return "";
            // The closing parentheses are added only here, after every column is known.
            sCommand = sCommand + insertColumns + ")";
            sCommand = sCommand + insertValues + ")";

            return sCommand;

        }

        /// <summary>
        /// Returns null when nothing is flagged. Only a reported row count above zero clears the
        /// flags and moves every snapshot to the saved value.
        /// </summary>
        public InsertResults Insert(Database database)
        {
            InsertResults? results = null;

            string sCommand = CreateInsert();

            if (sCommand.Length > 0)
            {
                results = database.ExecuteInsert(sCommand);

                // A null result or zero rows leaves every flag and snapshot unchanged, keeping the
                // edits pending.
                if (results != null && results.RowCount > 0)
                {
                    dirty = false;
                    SequenceIdDirty = false;
                    SequenceNameDirty = false;
                    CasterCodeDirty = false;
                    CasterNameDirty = false;
                    TundishIdDirty = false;
                    StopperRodOpenDirty = false;
                    StopperRodCloseDirty = false;
                    DeskullTimeDirty = false;
                    HoldMinutesDirty = false;
                    TundishCarDirty = false;
                    SkullWeightDirty = false;
                    SlagDepthDirty = false;
                    MandrelUsedDirty = false;
                    HeatsDirty = false;
                    SequenceStateIdDirty = false;
                    FirstHeatIdDirty = false;
                    LastHeatIdDirty = false;
                    AimDeskullTimeDirty = false;
                    FirstHeatNameDirty = false;
                    LastHeatNameDirty = false;
                    TaskGroupInstanceIdDirty = false;
                    ComponentsDirty = false;
                    PreviousDeskullTimeDirty = false;
                    FromDeskullTimeToDryVibeDirty = false;
                    // The new snapshots mean Update(database, where) sees no change until the next
                    // edit.
                    _SequenceId_ORIG = _SequenceId;
                    _SequenceName_ORIG = _SequenceName;
                    _CasterCode_ORIG = _CasterCode;
                    _CasterName_ORIG = _CasterName;
                    _TundishId_ORIG = _TundishId;
                    _StopperRodOpen_ORIG = _StopperRodOpen;
                    _StopperRodClose_ORIG = _StopperRodClose;
                    _DeskullTime_ORIG = _DeskullTime;
                    _HoldMinutes_ORIG = _HoldMinutes;
                    _TundishCar_ORIG = _TundishCar;
                    _SkullWeight_ORIG = _SkullWeight;
                    _SlagDepth_ORIG = _SlagDepth;
                    _MandrelUsed_ORIG = _MandrelUsed;
                    _Heats_ORIG = _Heats;
                    _SequenceStateId_ORIG = _SequenceStateId;
                    _FirstHeatId_ORIG = _FirstHeatId;
                    _LastHeatId_ORIG = _LastHeatId;
                    _AimDeskullTime_ORIG = _AimDeskullTime;
                    _FirstHeatName_ORIG = _FirstHeatName;
                    _LastHeatName_ORIG = _LastHeatName;
                    _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
                    _Components_ORIG = _Components;
                    _PreviousDeskullTime_ORIG = _PreviousDeskullTime;
                    _FromDeskullTimeToDryVibe_ORIG = _FromDeskullTimeToDryVibe;
                }
            }

            return results;
        }

        /// <summary>
        /// Throws if the instance has no database.
        /// </summary>
        public InsertResults Insert()
        {
            InsertResults? results = null;

            if (mySQLObject != null)
            {
                results = Insert(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }

            return results;
        }

        /// <summary>
        /// Builds UPDATE vSequence SET for flagged columns with no WHERE clause, so executing it
        /// changes every row of the view. The statement is otherwise empty when nothing is flagged.
        /// </summary>
        public string CreateUpdate()
        {
            string sCommand = "";
            if (dirty)
            {
                // Cleared first and raised again by each flagged column below, so it ends true
                // exactly when something is written.
                dirty = false;
                string separator = "";
                string sTmp;

                sCommand = "UPDATE vSequence SET ";


                if (SequenceIdDirty)
                {
                    dirty = true;
                    sTmp = string.Format("{0}SequenceId = {1}", separator, _SequenceId);
                    separator = ",";

                    sCommand += sTmp;
                }

                if (SequenceNameDirty)
                {
                    dirty = true;
                    // The null check uses the backing field, and the quote doubling matches
                    // CreateInsert.
                    if (_SequenceName == null)
                    {
                        sTmp = string.Format("{0}SequenceName = NULL", separator, _SequenceName);
                    }
                    else
                    {
                        string sValue = SequenceName;
                        sValue = sValue.Replace("'", "''");
                        sTmp = string.Format("{0}SequenceName = '{1}'", separator, sValue);
                    }
                    separator = ",";

                    sCommand += sTmp;
                }

                if (CasterCodeDirty)
                {
                    dirty = true;
                    // A nullable number writes NULL when empty and otherwise its value unquoted.
                    if (!_CasterCode.HasValue)
                    {
                        sTmp = string.Format("{0}CasterCode = NULL", separator, _CasterCode);
                    }
                    else
                    {
                        sTmp = string.Format("{0}CasterCode = {1}", separator, _CasterCode);
                    }
                    separator = ",";

                    sCommand += sTmp;
                }

                if (CasterNameDirty)
                {
                    dirty = true;
                    if (_CasterName == null)
                    {
                        sTmp = string.Format("{0}CasterName = NULL", separator, _CasterName);
                    }
                    else
                    {
                        string sValue = CasterName;
                        sValue = sValue.Replace("'", "''");
                        sTmp = string.Format("{0}CasterName = '{1}'", separator, sValue);
                    }
                    separator = ",";

                    sCommand += sTmp;
                }

                if (TundishIdDirty)
                {
                    dirty = true;
                    sTmp = string.Format("{0}TundishId = {1}", separator, _TundishId);
                    separator = ",";

                    sCommand += sTmp;
                }

                if (StopperRodOpenDirty)
                {
                    dirty = true;
                    if (!_StopperRodOpen.HasValue)
                    {
                        sTmp = string.Format("{0}StopperRodOpen = NULL", separator, _StopperRodOpen);
                    }
                    else
                    {
                        // Quoted with the same invariant time format as CreateInsert.
                        sTmp = string.Format("{0}StopperRodOpen = '{1}'", separator, _StopperRodOpen.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    separator = ",";

                    sCommand += sTmp;
                }

                if (StopperRodCloseDirty)
                {
                    dirty = true;
                    if (!_StopperRodClose.HasValue)
                    {
                        sTmp = string.Format("{0}StopperRodClose = NULL", separator, _StopperRodClose);
                    }
                    else
                    {
                        sTmp = string.Format("{0}StopperRodClose = '{1}'", separator, _StopperRodClose.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    separator = ",";

                    sCommand += sTmp;
                }

                if (DeskullTimeDirty)
                {
                    dirty = true;
                    if (!_DeskullTime.HasValue)
                    {
                        sTmp = string.Format("{0}DeskullTime = NULL", separator, _DeskullTime);
                    }
                    else
                    {
                        sTmp = string.Format("{0}DeskullTime = '{1}'", separator, _DeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    separator = ",";

                    sCommand += sTmp;
                }

                if (HoldMinutesDirty)
                {
                    dirty = true;
                    if (!_HoldMinutes.HasValue)
                    {
                        sTmp = string.Format("{0}HoldMinutes = NULL", separator, _HoldMinutes);
                    }
                    else
                    {
                        // The invariant format provider applies to the decimal argument, keeping a
                        // dot as the separator.
                        sTmp = string.Format(CultureInfo.InvariantCulture, "{0}HoldMinutes = {1}", separator, _HoldMinutes);
                    }
                    separator = ",";

                    sCommand += sTmp;
                }

                if (TundishCarDirty)
                {
                    dirty = true;
                    if (!_TundishCar.HasValue)
                    {
                        sTmp = string.Format("{0}TundishCar = NULL", separator, _TundishCar);
                    }
                    else
                    {
                        sTmp = string.Format("{0}TundishCar = {1}", separator, _TundishCar);
                    }
                    separator = ",";

                    sCommand += sTmp;
                }

                if (SkullWeightDirty)
                {
                    dirty = true;
                    if (!_SkullWeight.HasValue)
                    {
                        sTmp = string.Format("{0}SkullWeight = NULL", separator, _SkullWeight);
                    }
                    else
                    {
                        sTmp = string.Format(CultureInfo.InvariantCulture, "{0}SkullWeight = {1}", separator, _SkullWeight);
                    }
                    separator = ",";

                    sCommand += sTmp;
                }

                if (SlagDepthDirty)
                {
                    dirty = true;
                    if (!_SlagDepth.HasValue)
                    {
                        sTmp = string.Format("{0}SlagDepth = NULL", separator, _SlagDepth);
                    }
                    else
                    {
                        sTmp = string.Format(CultureInfo.InvariantCulture, "{0}SlagDepth = {1}", separator, _SlagDepth);
                    }
                    separator = ",";

                    sCommand += sTmp;
                }

                if (MandrelUsedDirty)
                {
                    dirty = true;
                    if (!_MandrelUsed.HasValue)
                    {
                        sTmp = string.Format("{0}MandrelUsed = NULL", separator, _MandrelUsed);
                    }
                    else
                    {
                        sTmp = string.Format("{0}MandrelUsed = {1}", separator, _MandrelUsed);
                    }
                    separator = ",";

                    sCommand += sTmp;
                }

                if (HeatsDirty)
                {
                    dirty = true;
                    if (!_Heats.HasValue)
                    {
                        sTmp = string.Format("{0}Heats = NULL", separator, _Heats);
                    }
                    else
                    {
                        sTmp = string.Format("{0}Heats = {1}", separator, _Heats);
                    }
                    separator = ",";

                    sCommand += sTmp;
                }

                if (SequenceStateIdDirty)
                {
                    dirty = true;
                    // Always numeric, since SequenceStateId cannot be null.
                    sTmp = string.Format("{0}SequenceStateId = {1}", separator, _SequenceStateId);
                    separator = ",";

                    sCommand += sTmp;
                }

                if (FirstHeatIdDirty)
                {
                    dirty = true;
                    if (!_FirstHeatId.HasValue)
                    {
                        sTmp = string.Format("{0}FirstHeatId = NULL", separator, _FirstHeatId);
                    }
                    else
                    {
                        sTmp = string.Format("{0}FirstHeatId = {1}", separator, _FirstHeatId);
                    }
                    separator = ",";

                    sCommand += sTmp;
                }

                if (LastHeatIdDirty)
                {
                    dirty = true;
                    if (!_LastHeatId.HasValue)
                    {
                        sTmp = string.Format("{0}LastHeatId = NULL", separator, _LastHeatId);
                    }
                    else
                    {
                        sTmp = string.Format("{0}LastHeatId = {1}", separator, _LastHeatId);
                    }
                    separator = ",";

                    sCommand += sTmp;
                }

                if (AimDeskullTimeDirty)
                {
                    dirty = true;
                    if (!_AimDeskullTime.HasValue)
                    {
                        sTmp = string.Format("{0}AimDeskullTime = NULL", separator, _AimDeskullTime);
                    }
                    else
                    {
                        // The same time format as the other timestamp columns.
                        sTmp = string.Format("{0}AimDeskullTime = '{1}'", separator, _AimDeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    separator = ",";

                    sCommand += sTmp;
                }

                if (FirstHeatNameDirty)
                {
                    dirty = true;
                    if (_FirstHeatName == null)
                    {
                        sTmp = string.Format("{0}FirstHeatName = NULL", separator, _FirstHeatName);
                    }
                    else
                    {
                        string sValue = FirstHeatName;
                        sValue = sValue.Replace("'", "''");
                        sTmp = string.Format("{0}FirstHeatName = '{1}'", separator, sValue);
                    }
                    separator = ",";

                    sCommand += sTmp;
                }

                if (LastHeatNameDirty)
                {
                    dirty = true;
                    if (_LastHeatName == null)
                    {
                        sTmp = string.Format("{0}LastHeatName = NULL", separator, _LastHeatName);
                    }
                    else
                    {
                        string sValue = LastHeatName;
                        sValue = sValue.Replace("'", "''");
                        sTmp = string.Format("{0}LastHeatName = '{1}'", separator, sValue);
                    }
                    separator = ",";

                    sCommand += sTmp;
                }

                if (TaskGroupInstanceIdDirty)
                {
                    dirty = true;
                    if (!_TaskGroupInstanceId.HasValue)
                    {
                        sTmp = string.Format("{0}TaskGroupInstanceId = NULL", separator, _TaskGroupInstanceId);
                    }
                    else
                    {
                        sTmp = string.Format("{0}TaskGroupInstanceId = {1}", separator, _TaskGroupInstanceId);
                    }
                    separator = ",";

                    sCommand += sTmp;
                }

                if (ComponentsDirty)
                {
                    dirty = true;
                    if (_Components == null)
                    {
                        sTmp = string.Format("{0}Components = NULL", separator, _Components);
                    }
                    else
                    {
                        string sValue = Components;
                        sValue = sValue.Replace("'", "''");
                        sTmp = string.Format("{0}Components = '{1}'", separator, sValue);
                    }
                    separator = ",";

                    sCommand += sTmp;
                }

                if (PreviousDeskullTimeDirty)
                {
                    dirty = true;
                    if (!_PreviousDeskullTime.HasValue)
                    {
                        sTmp = string.Format("{0}PreviousDeskullTime = NULL", separator, _PreviousDeskullTime);
                    }
                    else
                    {
                        sTmp = string.Format("{0}PreviousDeskullTime = '{1}'", separator, _PreviousDeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    separator = ",";

                    sCommand += sTmp;
                }

                if (FromDeskullTimeToDryVibeDirty)
                {
                    dirty = true;
                    if (!_FromDeskullTimeToDryVibe.HasValue)
                    {
                        sTmp = string.Format("{0}FromDeskullTimeToDryVibe = NULL", separator, _FromDeskullTimeToDryVibe);
                    }
                    else
                    {
                        sTmp = string.Format("{0}FromDeskullTimeToDryVibe = {1}", separator, _FromDeskullTimeToDryVibe);
                    }
                    separator = ",";

                    sCommand += sTmp;
                }

            }

            // Empty when no column was flagged, which UpdateNoWhereClause treats as nothing to do.
            if (!dirty)
            {
                sCommand = "";
            }

            return sCommand;

        }

        /// <summary>
        /// Does not contain a Where clause and should not be used.
        /// </summary>
        public bool UpdateNoWhereClause(Database database)
        {
            // Starts true, so a record with nothing flagged reports success without executing
            // anything.
            bool bReturn = true;

            string sCommand = CreateUpdate();

            if (sCommand.Length > 0)
            {
                // Success means at least one row changed, and then the flags are cleared and the
                // snapshots re-taken. With zero rows the method returns false and the edits stay
                // pending.
                bReturn = database.ExecuteUpdate(sCommand) > 0;

                if (bReturn == true)
                {
                    dirty = false;
                    SequenceIdDirty = false;
                    SequenceNameDirty = false;
                    CasterCodeDirty = false;
                    CasterNameDirty = false;
                    TundishIdDirty = false;
                    StopperRodOpenDirty = false;
                    StopperRodCloseDirty = false;
                    DeskullTimeDirty = false;
                    HoldMinutesDirty = false;
                    TundishCarDirty = false;
                    SkullWeightDirty = false;
                    SlagDepthDirty = false;
                    MandrelUsedDirty = false;
                    HeatsDirty = false;
                    SequenceStateIdDirty = false;
                    FirstHeatIdDirty = false;
                    LastHeatIdDirty = false;
                    AimDeskullTimeDirty = false;
                    FirstHeatNameDirty = false;
                    LastHeatNameDirty = false;
                    TaskGroupInstanceIdDirty = false;
                    ComponentsDirty = false;
                    PreviousDeskullTimeDirty = false;
                    FromDeskullTimeToDryVibeDirty = false;
                    // The snapshots follow the saved values, so later Update(database, where)
                    // calls compare against what was written.
                    _SequenceId_ORIG = _SequenceId;
                    _SequenceName_ORIG = _SequenceName;
                    _CasterCode_ORIG = _CasterCode;
                    _CasterName_ORIG = _CasterName;
                    _TundishId_ORIG = _TundishId;
                    _StopperRodOpen_ORIG = _StopperRodOpen;
                    _StopperRodClose_ORIG = _StopperRodClose;
                    _DeskullTime_ORIG = _DeskullTime;
                    _HoldMinutes_ORIG = _HoldMinutes;
                    _TundishCar_ORIG = _TundishCar;
                    _SkullWeight_ORIG = _SkullWeight;
                    _SlagDepth_ORIG = _SlagDepth;
                    _MandrelUsed_ORIG = _MandrelUsed;
                    _Heats_ORIG = _Heats;
                    _SequenceStateId_ORIG = _SequenceStateId;
                    _FirstHeatId_ORIG = _FirstHeatId;
                    _LastHeatId_ORIG = _LastHeatId;
                    _AimDeskullTime_ORIG = _AimDeskullTime;
                    _FirstHeatName_ORIG = _FirstHeatName;
                    _LastHeatName_ORIG = _LastHeatName;
                    _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
                    _Components_ORIG = _Components;
                    _PreviousDeskullTime_ORIG = _PreviousDeskullTime;
                    _FromDeskullTimeToDryVibe_ORIG = _FromDeskullTimeToDryVibe;
                }
            }

            return bReturn;
        }

        /// <summary>
        /// Does not contain a Where clause and should not be used.
        /// </summary>
        public bool UpdateNoWhereClause()
        {
            bool bReturn = false;



            // Needs the database from a constructor or select method, and throws otherwise.
            if (mySQLObject != null)
            {
                bReturn = UpdateNoWhereClause(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }

            return bReturn;
        }

        /// <summary>
        /// Includes a column when its value differs from its snapshot, ignoring the flags, so a
        /// value set back to what was loaded is skipped. where is appended after a space with no
        /// keyword, so it must start with WHERE, e.g. "WHERE SequenceId = 12". Flags and snapshots
        /// are left as they are afterwards.
        /// </summary>
        public bool Update(Database database, string where)
        {
            bool bReturn = true;
            string separator = "";
            string sTmp;

            string sCommand = "UPDATE vSequence SET ";



            if (this._SequenceId != _SequenceId_ORIG)
            {
                sTmp = string.Format("{0}SequenceId = {1}", separator, _SequenceId);
                separator = ",";

                sCommand += sTmp;
            }

            // String != compares contents, so an equal string counts as unchanged.
            if (this._SequenceName != _SequenceName_ORIG)
            {
                string sValue = SequenceName;
                sValue = sValue?.Replace("'", "''");
                sTmp = sValue == null ? string.Format("{0}SequenceName = NULL", separator) : string.Format("{0}SequenceName = '{1}'", separator, sValue);
                separator = ",";

                sCommand += sTmp;
            }

            if (this._CasterCode != _CasterCode_ORIG)
            {
                // Nullable ints fall back to the keyword NULL when empty.
                sTmp = string.Format("{0}CasterCode = {1}", separator, _CasterCode?.ToString() ?? "NULL");
                separator = ",";

                sCommand += sTmp;
            }

            if (this._CasterName != _CasterName_ORIG)
            {
                string sValue = CasterName;
                sValue = sValue?.Replace("'", "''");
                sTmp = sValue == null ? string.Format("{0}CasterName = NULL", separator) : string.Format("{0}CasterName = '{1}'", separator, sValue);
                separator = ",";

                sCommand += sTmp;
            }

            if (this._TundishId != _TundishId_ORIG)
            {
                sTmp = string.Format("{0}TundishId = {1}", separator, _TundishId);
                separator = ",";

                sCommand += sTmp;
            }

            // Lifted != on DateTime? treats two nulls as equal and null as unequal to any time.
            if (this._StopperRodOpen != _StopperRodOpen_ORIG)
            {
                // Null becomes NULL; otherwise the invariant-culture time is written in quotes.
                sTmp = _StopperRodOpen == null ? string.Format("{0}StopperRodOpen = NULL", separator) : string.Format("{0}StopperRodOpen = '{1}'", separator, _StopperRodOpen.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                separator = ",";

                sCommand += sTmp;
            }

            if (this._StopperRodClose != _StopperRodClose_ORIG)
            {
                sTmp = _StopperRodClose == null ? string.Format("{0}StopperRodClose = NULL", separator) : string.Format("{0}StopperRodClose = '{1}'", separator, _StopperRodClose.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                separator = ",";

                sCommand += sTmp;
            }

            if (this._DeskullTime != _DeskullTime_ORIG)
            {
                sTmp = _DeskullTime == null ? string.Format("{0}DeskullTime = NULL", separator) : string.Format("{0}DeskullTime = '{1}'", separator, _DeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                separator = ",";

                sCommand += sTmp;
            }

            if (this._HoldMinutes != _HoldMinutes_ORIG)
            {
                // The same invariant decimal formatting as the insert path.
                sTmp = string.Format("{0}HoldMinutes = {1}", separator, _HoldMinutes?.ToString(CultureInfo.InvariantCulture) ?? "NULL");
                separator = ",";

                sCommand += sTmp;
            }

            if (this._TundishCar != _TundishCar_ORIG)
            {
                sTmp = string.Format("{0}TundishCar = {1}", separator, _TundishCar?.ToString() ?? "NULL");
                separator = ",";

                sCommand += sTmp;
            }

            if (this._SkullWeight != _SkullWeight_ORIG)
            {
                sTmp = string.Format("{0}SkullWeight = {1}", separator, _SkullWeight?.ToString(CultureInfo.InvariantCulture) ?? "NULL");
                separator = ",";

                sCommand += sTmp;
            }

            if (this._SlagDepth != _SlagDepth_ORIG)
            {
                sTmp = string.Format("{0}SlagDepth = {1}", separator, _SlagDepth?.ToString(CultureInfo.InvariantCulture) ?? "NULL");
                separator = ",";

                sCommand += sTmp;
            }

            if (this._MandrelUsed != _MandrelUsed_ORIG)
            {
                sTmp = string.Format("{0}MandrelUsed = {1}", separator, _MandrelUsed?.ToString() ?? "NULL");
                separator = ",";

                sCommand += sTmp;
            }

            if (this._Heats != _Heats_ORIG)
            {
                sTmp = string.Format("{0}Heats = {1}", separator, _Heats?.ToString() ?? "NULL");
                separator = ",";

                sCommand += sTmp;
            }

            // Non-nullable, so a changed value is always written as a number.
            if (this._SequenceStateId != _SequenceStateId_ORIG)
            {
                sTmp = string.Format("{0}SequenceStateId = {1}", separator, _SequenceStateId);
                separator = ",";

                sCommand += sTmp;
            }

            if (this._FirstHeatId != _FirstHeatId_ORIG)
            {
                sTmp = string.Format("{0}FirstHeatId = {1}", separator, _FirstHeatId?.ToString() ?? "NULL");
                separator = ",";

                sCommand += sTmp;
            }

            if (this._LastHeatId != _LastHeatId_ORIG)
            {
                sTmp = string.Format("{0}LastHeatId = {1}", separator, _LastHeatId?.ToString() ?? "NULL");
                separator = ",";

                sCommand += sTmp;
            }

            if (this._AimDeskullTime != _AimDeskullTime_ORIG)
            {
                sTmp = _AimDeskullTime == null ? string.Format("{0}AimDeskullTime = NULL", separator) : string.Format("{0}AimDeskullTime = '{1}'", separator, _AimDeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                separator = ",";

                sCommand += sTmp;
            }

            if (this._FirstHeatName != _FirstHeatName_ORIG)
            {
                string sValue = FirstHeatName;
                sValue = sValue?.Replace("'", "''");
                sTmp = sValue == null ? string.Format("{0}FirstHeatName = NULL", separator) : string.Format("{0}FirstHeatName = '{1}'", separator, sValue);
                separator = ",";

                sCommand += sTmp;
            }

            if (this._LastHeatName != _LastHeatName_ORIG)
            {
                string sValue = LastHeatName;
                sValue = sValue?.Replace("'", "''");
                sTmp = sValue == null ? string.Format("{0}LastHeatName = NULL", separator) : string.Format("{0}LastHeatName = '{1}'", separator, sValue);
                separator = ",";

                sCommand += sTmp;
            }

            if (this._TaskGroupInstanceId != _TaskGroupInstanceId_ORIG)
            {
                sTmp = string.Format("{0}TaskGroupInstanceId = {1}", separator, _TaskGroupInstanceId?.ToString() ?? "NULL");
                separator = ",";

                sCommand += sTmp;
            }

            // Components follows the same quoting and NULL rules as the other strings.
            if (this._Components != _Components_ORIG)
            {
                string sValue = Components;
                sValue = sValue?.Replace("'", "''");
                sTmp = sValue == null ? string.Format("{0}Components = NULL", separator) : string.Format("{0}Components = '{1}'", separator, sValue);
                separator = ",";

                sCommand += sTmp;
            }

            if (this._PreviousDeskullTime != _PreviousDeskullTime_ORIG)
            {
                sTmp = _PreviousDeskullTime == null ? string.Format("{0}PreviousDeskullTime = NULL", separator) : string.Format("{0}PreviousDeskullTime = '{1}'", separator, _PreviousDeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                separator = ",";

                sCommand += sTmp;
            }

            if (this._FromDeskullTimeToDryVibe != _FromDeskullTimeToDryVibe_ORIG)
            {
                sTmp = string.Format("{0}FromDeskullTimeToDryVibe = {1}", separator, _FromDeskullTimeToDryVibe?.ToString() ?? "NULL");
                separator = ",";

                sCommand += sTmp;
            }


            // With no change the text ends in SET followed by the clause, but it is never
            // executed.
            sCommand += " ";
            sCommand += where;

            // Executes only when some column changed; otherwise the method returns true.
            if (separator.Length > 0)
            {
                bReturn = database.ExecuteUpdate(sCommand) > 0;
            }

            return bReturn;
        }

        /// <summary>
        /// Counts all rows in the view: zero means Insert, and otherwise UpdateNoWhereClause runs
        /// over every row. The update's outcome is reported as InsertResults(1) or
        /// InsertResults(0).
        /// </summary>
        public InsertResults? InsertOrUpdateNoWhereClause(Database database)
        {
            InsertResults? results = null;
            bool bInsert = true;

            string sCommand = string.Format("SELECT COUNT(*) FROM vSequence ");

            DataTable dt = database.ExecuteSelect(sCommand);
            if (dt.Rows.Count > 0)
            {
                // COUNT(*) returns one row, and only its single cell is converted.
                bInsert = Convert.ToInt32(dt.Rows[0][0]) == 0;
            }

            if (bInsert)
            {
                results = Insert(database);
                // Insert returns null when no column was flagged, so IdentityValid runs only on a
                // real result.
                if (results != null) results.IdentityValid();

                if (results != null && results.RowCount > 0)
                {
                    dirty = false;
                }

            }
            else //update
            {
                // A true result has already cleared the flags and snapshots inside
                // UpdateNoWhereClause.
                if (UpdateNoWhereClause(database))
                {
                    results = new InsertResults(1);
                    dirty = false;
                }
                else
                {
                    results = new InsertResults(0);
                }
            }

            return results;
        }

        /// <summary>
        /// Throws when no database is attached.
        /// </summary>
        public InsertResults? InsertOrUpdateNoWhereClause()
        {
            InsertResults? results = null;

            if (mySQLObject != null)
            {
                results = InsertOrUpdateNoWhereClause(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }

            return results;
        }

        public string CreateDelete()
        {
            string sCommand = "DELETE FROM vSequence ";
            string sWhere = "";

            //
            // Contains no unique key
            //
            if (sWhere.Length == 0)
            {
                throw (new Exception("No unique key exists for this table.  Cannot call CreateDelete"));
            }

            return (sCommand);
        }

        /// <summary>
        /// Does not contain a Where clause and should not be used.
        /// </summary>
        /// <returns></returns>
        public bool DeleteNoWhereClause(Database database)
        {
            bool bReturn = true;

            string sCommand = CreateDelete();

            if (sCommand.Length > 0)
            {
                bReturn = database.ExecuteDelete(sCommand) > 0;
            }

            return bReturn;
        }

        /// <summary>
        /// Does not contain a Where clause and should not be used.
        /// </summary>
        /// <returns></returns>
        public bool DeleteNoWhereClause()
        {
            bool bReturn = false;

            if (mySQLObject != null)
            {
                bReturn = DeleteNoWhereClause(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }

            return bReturn;
        }

        /// <summary>
        /// where follows the WHERE keyword, so pass just the condition, e.g. "SequenceId = 12",
        /// unlike Update. Returns true only when at least one row is deleted.
        /// </summary>
        public static bool Delete(Database database, string where)
        {
            bool bReturn = true;
            string sCommand = string.Format("DELETE FROM vSequence WHERE {0}", where);

            if (sCommand.Length > 0)
            {
                bReturn = database.ExecuteDelete(sCommand) > 0;
            }

            return bReturn;
        }

        /// <summary>
        /// Delegates to the static overload with the stored database, and throws if there is none.
        /// </summary>
        public bool Delete(string where)
        {
            bool bReturn = false;

            if (mySQLObject != null)
            {
                bReturn = Delete(mySQLObject, where);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }

            return bReturn;
        }

    }
}
