/*
 * Maps a Heat table row onto an object that holds, for each of its 33 columns, the current value,
 * an _ORIG copy of the value last loaded or saved, and a dirty flag set by the setter.
 * Constructors fill it from a DataRow, finding columns through ResolveColumns, or copy another
 * Heat; the static Select methods run SQL and wrap each row. CreateInsert and CreateUpdate build
 * SQL from the dirty flags, and Insert and Update run it and, when rows change, clear the flags
 * and refresh _ORIG. Update with a where clause compares values with _ORIG instead; the
 * parameterless overloads use the remembered Database or throw.
 */
using CommonLibrary.Database;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using CommonLibrary;
using SYTENEX.REF.Models;

namespace SYTENEX.REF.Models
{
    public class Heat
    {
        /// <summary>
        /// Maximum widths for the text columns. The setters pass the same numbers as literals (50
        /// for HeatName, EAFName and LMFName, 4 for CasterName) and do not read these fields, and
        /// nothing else in this class reads them either.
        /// </summary>
        public static readonly int HeatNameMaxLength = 50;

        public static readonly int EAFNameMaxLength = 50;

        public static readonly int LMFNameMaxLength = 50;

        /// <summary>
        /// CasterName is the only text column whose width differs from 50.
        /// </summary>
        public static readonly int CasterNameMaxLength = 4;

        /// <summary>
        /// Record-level change marker. Every property setter sets it together with that column's
        /// own flag, even when the new value equals the old one. CreateUpdate recomputes it from
        /// the column flags, and ResetRecord, a successful Insert or Update, and InsertOrUpdate
        /// clear it.
        /// </summary>
        private bool dirty = false;

        /// <summary>
        /// Within this class it is only read back through MarkForDelete and cleared by ResetRecord;
        /// none of the insert, update or delete methods look at it.
        /// </summary>
        private bool markForDelete = false;

        /// <summary>
        /// Database used by the parameterless Insert, Update, InsertOrUpdate and Delete overloads.
        /// The constructors that take a Database set it, the copy constructor takes it from the
        /// source, and the Select methods assign it after building each object. There is no public
        /// setter, so an object built with Heat() or Heat(DataRow) can only be saved through the
        /// overloads that take a Database.
        /// </summary>
        private Database mySQLObject;

        /// <summary>
        /// One flag per column, set only by that column's setter. CreateInsert and CreateUpdate
        /// include exactly the columns whose flag is true, so a value written straight into a
        /// backing field, as the constructors do, is never sent by them. Update(database, where)
        /// ignores these flags and compares values instead.
        /// </summary>
        private bool HeatIdDirty;
        private bool HeatNameDirty;
        private bool EAFNameDirty;
        private bool EAFStartTimeDirty;
        private bool LadleIdDirty;
        private bool TapStartTimeDirty;
        private bool CasterCodeDirty;
        private bool SequenceIdDirty;
        private bool HeatInSequenceDirty;
        private bool LadleOpenTimeDirty;
        private bool LadleCloseTimeDirty;
        private bool FinishedTimeDirty;
        private bool IsDumpedDirty;
        private bool ReladledToHeatIdDirty;
        private bool ReladledFromHeatIdDirty;
        private bool StirPerformanceIdDirty;
        private bool LadleOpenTypeIdDirty;
        private bool StirMinutes1Dirty;
        private bool StirMinutes2Dirty;
        private bool LanceMinutesDirty;
        private bool ArcMinutesDirty;
        private bool TapTemperatureDirty;
        private bool ServiceLocationIdDirty;
        private bool SortOrderDirty;
        private bool LMFNameDirty;
        private bool DrainHeatDirty;
        private bool DrainLadleDirty;
        private bool HiddenDirty;
        private bool HeatStateIdDirty;
        private bool CasterNameDirty;
        private bool StirMinutesDirty;
        private bool HoldMinutesDirty;
        private bool CastMinutesDirty;

        /// <summary>
        /// True once any setter has run since the last reset or successful save. Calling
        /// CreateUpdate can also change it, because that method recomputes it.
        /// </summary>
        public bool Dirty
        {
            get
            {
                return dirty;
            }
        }

        /// <summary>
        /// Callers can set it, and ResetRecord clears it; the copy constructor does not carry it
        /// over to the new object.
        /// </summary>
        public bool MarkForDelete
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
        /// <summary>
        /// Canonical column names; there are 33, and ResolveColumns returns exactly these as its
        /// keys. The positional match in ResolveColumns only succeeds when all 33 appear as one
        /// consecutive run of columns in a result, in exactly this order.
        /// </summary>
        private string[] ColumnNames = new string[]
        {
          "HeatId",
          "HeatName",
          "EAFName",
          "EAFStartTime",
          "LadleId",
          "TapStartTime",
          "CasterCode",
          "SequenceId",
          "HeatInSequence",
          "LadleOpenTime",
          "LadleCloseTime",
          "FinishedTime",
          "IsDumped",
          "ReladledToHeatId",
          "ReladledFromHeatId",
          "StirPerformanceId",
          "LadleOpenTypeId",
          "StirMinutes1",
          "StirMinutes2",
          "LanceMinutes",
          "ArcMinutes",
          "TapTemperature",
          "ServiceLocationId",
          "SortOrder",
          "LMFName",
          "DrainHeat",
          "DrainLadle",
          "Hidden",
          "HeatStateId",
          "CasterName",
          "StirMinutes",
          "HoldMinutes",
          "CastMinutes",
        };

        /// <summary>
        /// Discards unsaved edits. Each field goes back to its _ORIG value, which holds what was
        /// last loaded, copied or successfully saved, and every column flag, dirty and
        /// markForDelete are cleared. The stored Database is kept, so the object can still be saved
        /// afterwards.
        /// </summary>
        public void ResetRecord()
        {
            _HeatId = _HeatId_ORIG;
            HeatIdDirty = false;
            _HeatName = _HeatName_ORIG;
            HeatNameDirty = false;
            _EAFName = _EAFName_ORIG;
            EAFNameDirty = false;
            _EAFStartTime = _EAFStartTime_ORIG;
            EAFStartTimeDirty = false;
            _LadleId = _LadleId_ORIG;
            LadleIdDirty = false;
            _TapStartTime = _TapStartTime_ORIG;
            TapStartTimeDirty = false;
            _CasterCode = _CasterCode_ORIG;
            CasterCodeDirty = false;
            _SequenceId = _SequenceId_ORIG;
            SequenceIdDirty = false;
            _HeatInSequence = _HeatInSequence_ORIG;
            HeatInSequenceDirty = false;
            _LadleOpenTime = _LadleOpenTime_ORIG;
            LadleOpenTimeDirty = false;
            _LadleCloseTime = _LadleCloseTime_ORIG;
            LadleCloseTimeDirty = false;
            _FinishedTime = _FinishedTime_ORIG;
            FinishedTimeDirty = false;
            _IsDumped = _IsDumped_ORIG;
            IsDumpedDirty = false;
            _ReladledToHeatId = _ReladledToHeatId_ORIG;
            ReladledToHeatIdDirty = false;
            _ReladledFromHeatId = _ReladledFromHeatId_ORIG;
            ReladledFromHeatIdDirty = false;
            _StirPerformanceId = _StirPerformanceId_ORIG;
            StirPerformanceIdDirty = false;
            _LadleOpenTypeId = _LadleOpenTypeId_ORIG;
            LadleOpenTypeIdDirty = false;
            _StirMinutes1 = _StirMinutes1_ORIG;
            StirMinutes1Dirty = false;
            _StirMinutes2 = _StirMinutes2_ORIG;
            StirMinutes2Dirty = false;
            _LanceMinutes = _LanceMinutes_ORIG;
            LanceMinutesDirty = false;
            _ArcMinutes = _ArcMinutes_ORIG;
            ArcMinutesDirty = false;
            _TapTemperature = _TapTemperature_ORIG;
            TapTemperatureDirty = false;
            _ServiceLocationId = _ServiceLocationId_ORIG;
            ServiceLocationIdDirty = false;
            _SortOrder = _SortOrder_ORIG;
            SortOrderDirty = false;
            _LMFName = _LMFName_ORIG;
            LMFNameDirty = false;
            _DrainHeat = _DrainHeat_ORIG;
            DrainHeatDirty = false;
            _DrainLadle = _DrainLadle_ORIG;
            DrainLadleDirty = false;
            _Hidden = _Hidden_ORIG;
            HiddenDirty = false;
            _HeatStateId = _HeatStateId_ORIG;
            HeatStateIdDirty = false;
            _CasterName = _CasterName_ORIG;
            CasterNameDirty = false;
            _StirMinutes = _StirMinutes_ORIG;
            StirMinutesDirty = false;
            _HoldMinutes = _HoldMinutes_ORIG;
            HoldMinutesDirty = false;
            _CastMinutes = _CastMinutes_ORIG;
            CastMinutesDirty = false;
            dirty = false;
            markForDelete = false;
        }

        /// <summary>
        /// Returns a map from each canonical name to the column name to read in sourceRow's table.
        /// When the table has more columns than ColumnNames, as a join can produce, it first looks
        /// for the Heat columns as one consecutive run in ColumnNames order. Otherwise, or when no
        /// full run is found, each name maps to its alias or to itself, and the constructors skip
        /// names the table lacks.
        /// </summary>
        public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
        {
          // Holds the alias-resolved form of the canonical name currently being searched for.
          string columnName = "";
          Dictionary<string, string> temp = new Dictionary<string, string>();

          // The positional search only runs when there are extra columns; with 33 or fewer columns
          // the table is read by name alone.
          if (sourceRow.Table.Columns.Count > ColumnNames.Length)
            {
                // We may have the preferred colunn name order there is good to guess. "Best Guess" approach
                int sColIndex = 0;
                // The s-indexes walk the result's columns and the d-indexes walk ColumnNames; a
                // match advances both.
                int sColCount = sourceRow.Table.Columns.Count;
                int dColIndex = 0;
                int dColCount = ColumnNames.Length;

                // Example with 35 columns where the first two come from another table: columns 0
                // and 1 fail against HeatId and are skipped, then columns 2 to 34 match all 33
                // names in turn, and the loop stops with dColIndex at 33. If a second set of Heat
                // columns follows in the same result, the first complete run wins because the loop
                // ends as soon as dColIndex reaches the end.
                while ((sColIndex < sColCount) && (dColIndex < dColCount))
                {
                    // Aliases apply here too, so an alias changes the prefix the positional match
                    // looks for.
                    columnName = GetAlias(aliases, ColumnNames[dColIndex]);

                    // Check for a match on the column name.This allows for decendants of column name
                    if (sourceRow.Table.Columns[sColIndex].ColumnName.StartsWith(columnName))
                    {
                        // The key stays the canonical name while the value is the real column
                        // name, which may be longer than the name it matched, for example HeatId2
                        // for HeatId; the constructors read through this value.
                        temp.Add(ColumnNames[dColIndex], sourceRow.Table.Columns[sColIndex].ColumnName);
                        sColIndex++;
                        dColIndex++;
                    }
                    else
                    {
                        // When a partial run breaks, the source index stays put, so the column
                        // that broke the run is tried again as a possible HeatId; only a column
                        // that fails against HeatId itself is skipped. Example: a run matching
                        // HeatId and HeatName that then meets an unrelated column restarts at
                        // HeatId, and that column is skipped on the next pass.
                        if (dColIndex == 0) sColIndex++;
                        dColIndex = 0;
                        // Clear the dictionary on a failure to match
                        temp.Clear();
                    }
                }

                // Later in the code we check for missing columns from the data table
                //   so not including a column one way or another is only a problem
                //   if we were expecting the column in the database and it should
                //   have been given a value.
                if (dColIndex != ColumnNames.Length)
                {
                    // An incomplete run, such as one cut off by the last source column after 20
                    // matches, is dropped so the fallback below starts from an empty map.
                    temp.Clear();
                }
            }

            // Runs for narrow tables and whenever the positional search failed. Either way the map
            // then holds all 33 canonical names, so the constructors' lookups always find a key
            // and only their column test decides whether a value is read.
            if (temp.Count == 0)
            { 
                // In some cases we did not read all columns from the database
                foreach (string columnNameTemp in ColumnNames)
                {
                    temp.Add(columnNameTemp, GetAlias(aliases, columnNameTemp));
                }
            }

            // Should have a list of all column names mapped to their column name or their alias, either way return it
            return temp;
        }

        /// <summary>
        /// Returns Item2 of the first tuple whose Item1 equals columnName under ordinal,
        /// case-sensitive string equality. With no match, with a null array, or with the empty
        /// array the Select methods pass, the name comes back unchanged. Example: with ("HeatId",
        /// "h_HeatId") in aliases, GetAlias(aliases, "HeatId") returns "h_HeatId" and
        /// GetAlias(aliases, "LadleId") returns "LadleId".
        /// </summary>
        public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
        {
            if (aliases != null)
            {
                Tuple<string, string>? t = Array.Find(aliases, x => x.Item1 == columnName);
                columnName = (t != null) ? t.Item2 : columnName;
            }
            return columnName;
        }

        /// <summary>
        /// Each column has a current value and an _ORIG value. _ORIG is what Update(database,
        /// where) compares against and what ResetRecord restores; for HeatId it is also the key
        /// CreateUpdate and CreateDelete use unless it still holds Constants.UNDEFINEDINT. HeatId,
        /// HeatName and HeatStateId start at the Constants sentinels, and the other fields start at
        /// null or false.
        /// </summary>
        private int _HeatId = Constants.UNDEFINEDINT;
        private int _HeatId_ORIG = Constants.UNDEFINEDINT;
        private string _HeatName = Constants.UNDEFINEDSTRING;
        private string _HeatName_ORIG = Constants.UNDEFINEDSTRING;
        private string _EAFName;
        private string _EAFName_ORIG;
        private DateTime? _EAFStartTime;
        private DateTime? _EAFStartTime_ORIG;
        private int? _LadleId;
        private int? _LadleId_ORIG;
        private DateTime? _TapStartTime;
        private DateTime? _TapStartTime_ORIG;
        private int? _CasterCode;
        private int? _CasterCode_ORIG;
        private int? _SequenceId;
        private int? _SequenceId_ORIG;
        private int? _HeatInSequence;
        private int? _HeatInSequence_ORIG;
        private DateTime? _LadleOpenTime;
        private DateTime? _LadleOpenTime_ORIG;
        private DateTime? _LadleCloseTime;
        private DateTime? _LadleCloseTime_ORIG;
        private DateTime? _FinishedTime;
        private DateTime? _FinishedTime_ORIG;
        /// <summary>
        /// IsDumped and Hidden are plain bool, so they never hold NULL and every builder writes
        /// them as 1 or 0; DrainHeat and DrainLadle further down are bool? instead.
        /// </summary>
        private bool _IsDumped;
        private bool _IsDumped_ORIG;
        private int? _ReladledToHeatId;
        private int? _ReladledToHeatId_ORIG;
        private int? _ReladledFromHeatId;
        private int? _ReladledFromHeatId_ORIG;
        private int? _StirPerformanceId;
        private int? _StirPerformanceId_ORIG;
        private int? _LadleOpenTypeId;
        private int? _LadleOpenTypeId_ORIG;
        private decimal? _StirMinutes1;
        private decimal? _StirMinutes1_ORIG;
        private decimal? _StirMinutes2;
        private decimal? _StirMinutes2_ORIG;
        private decimal? _LanceMinutes;
        private decimal? _LanceMinutes_ORIG;
        private decimal? _ArcMinutes;
        private decimal? _ArcMinutes_ORIG;
        private decimal? _TapTemperature;
        private decimal? _TapTemperature_ORIG;
        private int? _ServiceLocationId;
        private int? _ServiceLocationId_ORIG;
        private int? _SortOrder;
        private int? _SortOrder_ORIG;
        private string _LMFName;
        private string _LMFName_ORIG;
        private bool? _DrainHeat;
        private bool? _DrainHeat_ORIG;
        private bool? _DrainLadle;
        private bool? _DrainLadle_ORIG;
        private bool _Hidden;
        private bool _Hidden_ORIG;
        /// <summary>
        /// HeatStateId is a non-nullable int, so a value such as (int)HeatStateEnum.Casting, which
        /// is 4, is stored as is, and no builder ever writes NULL for it.
        /// </summary>
        private int _HeatStateId = Constants.UNDEFINEDINT;
        private int _HeatStateId_ORIG = Constants.UNDEFINEDINT;
        private string _CasterName;
        private string _CasterName_ORIG;
        private decimal? _StirMinutes;
        private decimal? _StirMinutes_ORIG;
        private decimal? _HoldMinutes;
        private decimal? _HoldMinutes_ORIG;
        private decimal? _CastMinutes;
        private decimal? _CastMinutes_ORIG;

        /// <summary>
        /// Setting HeatId puts the key into the statements. CreateInsert then sends the id
        /// explicitly instead of leaving the column out, and CreateUpdate writes HeatId = new value
        /// while its WHERE clause still uses _HeatId_ORIG. Example: a row loaded with id 42 and set
        /// to 43 yields UPDATE Heat SET HeatId = 43 WHERE HeatId = 42.
        /// </summary>
        public int HeatId
        {
            get
            {
                return _HeatId;
            }
            set
            {
                _HeatId = value;
                dirty = true;
                HeatIdDirty = true;
            }
        }
        /// <summary>
        /// Like every setter here, it flags the column even when the value is unchanged, so
        /// CreateUpdate still sends it; only Update(database, where) skips values that equal _ORIG.
        /// </summary>
        public string HeatName
        {
            get
            {
                return _HeatName;
            }
            set
            {
                // Trim any length longer then our field size
                _HeatName = value.Left( 50 );
                dirty = true;
                HeatNameDirty = true;
            }
        }
        /// <summary>
        /// The width 50 matches EAFNameMaxLength. CreateUpdate tests this field against null, while
        /// for HeatName it tests against Constants.UNDEFINEDSTRING.
        /// </summary>
        public string EAFName
        {
            get
            {
                return _EAFName;
            }
            set
            {
                // Trim any length longer then our field size
                _EAFName = value.Left( 50 );
                dirty = true;
                EAFNameDirty = true;
            }
        }
        /// <summary>
        /// The SQL builders write time values as quoted text in the pattern yyyy-MM-ddTHH:mm:ss.fff
        /// with the invariant culture, so any part below a millisecond and the DateTime Kind are
        /// not sent.
        /// </summary>
        public DateTime? EAFStartTime
        {
            get
            {
                return _EAFStartTime;
            }
            set
            {
                _EAFStartTime = value;
                dirty = true;
                EAFStartTimeDirty = true;
            }
        }
        /// <summary>
        /// Nullable ids such as this one are written as bare numbers, or as the word NULL when
        /// empty.
        /// </summary>
        public int? LadleId
        {
            get
            {
                return _LadleId;
            }
            set
            {
                _LadleId = value;
                dirty = true;
                LadleIdDirty = true;
            }
        }
        /// <summary>
        /// Like the other time columns it is nullable; setting it to null writes NULL in every
        /// builder.
        /// </summary>
        public DateTime? TapStartTime
        {
            get
            {
                return _TapStartTime;
            }
            set
            {
                _TapStartTime = value;
                dirty = true;
                TapStartTimeDirty = true;
            }
        }
        public int? CasterCode
        {
            get
            {
                return _CasterCode;
            }
            set
            {
                _CasterCode = value;
                dirty = true;
                CasterCodeDirty = true;
            }
        }
        public int? SequenceId
        {
            get
            {
                return _SequenceId;
            }
            set
            {
                _SequenceId = value;
                dirty = true;
                SequenceIdDirty = true;
            }
        }
        /// <summary>
        /// A plain nullable int with no range check here; 0 or a negative number is written exactly
        /// as given.
        /// </summary>
        public int? HeatInSequence
        {
            get
            {
                return _HeatInSequence;
            }
            set
            {
                _HeatInSequence = value;
                dirty = true;
                HeatInSequenceDirty = true;
            }
        }
        public DateTime? LadleOpenTime
        {
            get
            {
                return _LadleOpenTime;
            }
            set
            {
                _LadleOpenTime = value;
                dirty = true;
                LadleOpenTimeDirty = true;
            }
        }
        public DateTime? LadleCloseTime
        {
            get
            {
                return _LadleCloseTime;
            }
            set
            {
                _LadleCloseTime = value;
                dirty = true;
                LadleCloseTimeDirty = true;
            }
        }
        public DateTime? FinishedTime
        {
            get
            {
                return _FinishedTime;
            }
            set
            {
                _FinishedTime = value;
                dirty = true;
                FinishedTimeDirty = true;
            }
        }
        /// <summary>
        /// Setting false on a row that was already false still flags the column, so CreateUpdate
        /// sends IsDumped = 0.
        /// </summary>
        public bool IsDumped
        {
            get
            {
                return _IsDumped;
            }
            set
            {
                _IsDumped = value;
                dirty = true;
                IsDumpedDirty = true;
            }
        }
        /// <summary>
        /// ReladledToHeatId and ReladledFromHeatId hold other HeatId values; this class writes them
        /// as plain numbers and does not look up the heats they name.
        /// </summary>
        public int? ReladledToHeatId
        {
            get
            {
                return _ReladledToHeatId;
            }
            set
            {
                _ReladledToHeatId = value;
                dirty = true;
                ReladledToHeatIdDirty = true;
            }
        }
        public int? ReladledFromHeatId
        {
            get
            {
                return _ReladledFromHeatId;
            }
            set
            {
                _ReladledFromHeatId = value;
                dirty = true;
                ReladledFromHeatIdDirty = true;
            }
        }
        public int? StirPerformanceId
        {
            get
            {
                return _StirPerformanceId;
            }
            set
            {
                _StirPerformanceId = value;
                dirty = true;
                StirPerformanceIdDirty = true;
            }
        }
        /// <summary>
        /// Takes the numeric id; the LadleOpenTypeEnum values 1, 2 and 3 (Free, Slow, Casted) fit
        /// here after a cast.
        /// </summary>
        public int? LadleOpenTypeId
        {
            get
            {
                return _LadleOpenTypeId;
            }
            set
            {
                _LadleOpenTypeId = value;
                dirty = true;
                LadleOpenTypeIdDirty = true;
            }
        }
        /// <summary>
        /// Decimal minutes are sent with the invariant culture by every builder, so 12.5 is written
        /// as 12.5 even where the current culture uses a decimal comma.
        /// </summary>
        public decimal? StirMinutes1
        {
            get
            {
                return _StirMinutes1;
            }
            set
            {
                _StirMinutes1 = value;
                dirty = true;
                StirMinutes1Dirty = true;
            }
        }
        public decimal? StirMinutes2
        {
            get
            {
                return _StirMinutes2;
            }
            set
            {
                _StirMinutes2 = value;
                dirty = true;
                StirMinutes2Dirty = true;
            }
        }
        public decimal? LanceMinutes
        {
            get
            {
                return _LanceMinutes;
            }
            set
            {
                _LanceMinutes = value;
                dirty = true;
                LanceMinutesDirty = true;
            }
        }
        public decimal? ArcMinutes
        {
            get
            {
                return _ArcMinutes;
            }
            set
            {
                _ArcMinutes = value;
                dirty = true;
                ArcMinutesDirty = true;
            }
        }
        public decimal? TapTemperature
        {
            get
            {
                return _TapTemperature;
            }
            set
            {
                _TapTemperature = value;
                dirty = true;
                TapTemperatureDirty = true;
            }
        }
        /// <summary>
        /// Written as a bare number; the class does not check it against any location table.
        /// </summary>
        public int? ServiceLocationId
        {
            get
            {
                return _ServiceLocationId;
            }
            set
            {
                _ServiceLocationId = value;
                dirty = true;
                ServiceLocationIdDirty = true;
            }
        }
        /// <summary>
        /// Only stored and written here; SelectMany sorts only by the orderBy text a caller passes,
        /// for example SortOrder.
        /// </summary>
        public int? SortOrder
        {
            get
            {
                return _SortOrder;
            }
            set
            {
                _SortOrder = value;
                dirty = true;
                SortOrderDirty = true;
            }
        }
        /// <summary>
        /// The width 50 matches LMFNameMaxLength. A null field is written as NULL by every builder.
        /// </summary>
        public string LMFName
        {
            get
            {
                return _LMFName;
            }
            set
            {
                // Trim any length longer then our field size
                _LMFName = value.Left( 50 );
                dirty = true;
                LMFNameDirty = true;
            }
        }
        /// <summary>
        /// CreateUpdate writes NULL for a null value, while CreateInsert and Update(database,
        /// where) write 0 for it because they test == true.
        /// </summary>
        public bool? DrainHeat
        {
            get
            {
                return _DrainHeat;
            }
            set
            {
                _DrainHeat = value;
                dirty = true;
                DrainHeatDirty = true;
            }
        }
        /// <summary>
        /// Same NULL handling as DrainHeat: NULL from CreateUpdate, 0 from CreateInsert and
        /// Update(database, where).
        /// </summary>
        public bool? DrainLadle
        {
            get
            {
                return _DrainLadle;
            }
            set
            {
                _DrainLadle = value;
                dirty = true;
                DrainLadleDirty = true;
            }
        }
        /// <summary>
        /// Non-nullable like IsDumped. SelectMany returns rows whatever their Hidden value unless
        /// the caller's where text tests it.
        /// </summary>
        public bool Hidden
        {
            get
            {
                return _Hidden;
            }
            set
            {
                _Hidden = value;
                dirty = true;
                HiddenDirty = true;
            }
        }
        /// <summary>
        /// Every builder writes the number directly, so the column is never set to NULL through
        /// this class.
        /// </summary>
        public int HeatStateId
        {
            get
            {
                return _HeatStateId;
            }
            set
            {
                _HeatStateId = value;
                dirty = true;
                HeatStateIdDirty = true;
            }
        }
        /// <summary>
        /// The width 4 matches CasterNameMaxLength.
        /// </summary>
        public string CasterName
        {
            get
            {
                return _CasterName;
            }
            set
            {
                // Trim any length longer then our field size
                _CasterName = value.Left( 4 );
                dirty = true;
                CasterNameDirty = true;
            }
        }
        /// <summary>
        /// StirMinutes, HoldMinutes and CastMinutes are handled exactly like StirMinutes1: nullable
        /// decimals written with the invariant culture or as NULL.
        /// </summary>
        public decimal? StirMinutes
        {
            get
            {
                return _StirMinutes;
            }
            set
            {
                _StirMinutes = value;
                dirty = true;
                StirMinutesDirty = true;
            }
        }
        public decimal? HoldMinutes
        {
            get
            {
                return _HoldMinutes;
            }
            set
            {
                _HoldMinutes = value;
                dirty = true;
                HoldMinutesDirty = true;
            }
        }
        public decimal? CastMinutes
        {
            get
            {
                return _CastMinutes;
            }
            set
            {
                _CastMinutes = value;
                dirty = true;
                CastMinutesDirty = true;
            }
        }
        /// <summary>
        /// Leaves every field at its initializer and stores no Database, so only the overloads that
        /// take a Database can save the object. With HeatIdDirty false, an insert leaves the HeatId
        /// column out of the statement.
        /// </summary>
        public Heat() {}
        /// <summary>
        /// Same starting state as Heat(), but it remembers the Database, so the parameterless
        /// Insert, Update, InsertOrUpdate and Delete can be used.
        /// </summary>
        public Heat(Database database)
        {
            mySQLObject = database;
        }
        /// <summary>
        /// Copies every current value of source through its getters into both the current and _ORIG
        /// fields, so the copy starts clean: no flag is set, CreateUpdate returns an empty string,
        /// and Update(database, where) finds nothing to change until a value changes. Unsaved edits
        /// in source thus become the copy's baseline. The copy takes over the source's Database but
        /// not markForDelete.
        /// </summary>
        public Heat(Heat source)
        {
            _HeatId = source.HeatId;
            _HeatId_ORIG = _HeatId;
            _HeatName = source.HeatName;
            _HeatName_ORIG = _HeatName;
            _EAFName = source.EAFName;
            _EAFName_ORIG = _EAFName;
            _EAFStartTime = source.EAFStartTime;
            _EAFStartTime_ORIG = _EAFStartTime;
            _LadleId = source.LadleId;
            _LadleId_ORIG = _LadleId;
            _TapStartTime = source.TapStartTime;
            _TapStartTime_ORIG = _TapStartTime;
            _CasterCode = source.CasterCode;
            _CasterCode_ORIG = _CasterCode;
            _SequenceId = source.SequenceId;
            _SequenceId_ORIG = _SequenceId;
            _HeatInSequence = source.HeatInSequence;
            _HeatInSequence_ORIG = _HeatInSequence;
            _LadleOpenTime = source.LadleOpenTime;
            _LadleOpenTime_ORIG = _LadleOpenTime;
            _LadleCloseTime = source.LadleCloseTime;
            _LadleCloseTime_ORIG = _LadleCloseTime;
            _FinishedTime = source.FinishedTime;
            _FinishedTime_ORIG = _FinishedTime;
            _IsDumped = source.IsDumped;
            _IsDumped_ORIG = _IsDumped;
            _ReladledToHeatId = source.ReladledToHeatId;
            _ReladledToHeatId_ORIG = _ReladledToHeatId;
            _ReladledFromHeatId = source.ReladledFromHeatId;
            _ReladledFromHeatId_ORIG = _ReladledFromHeatId;
            _StirPerformanceId = source.StirPerformanceId;
            _StirPerformanceId_ORIG = _StirPerformanceId;
            _LadleOpenTypeId = source.LadleOpenTypeId;
            _LadleOpenTypeId_ORIG = _LadleOpenTypeId;
            _StirMinutes1 = source.StirMinutes1;
            _StirMinutes1_ORIG = _StirMinutes1;
            _StirMinutes2 = source.StirMinutes2;
            _StirMinutes2_ORIG = _StirMinutes2;
            _LanceMinutes = source.LanceMinutes;
            _LanceMinutes_ORIG = _LanceMinutes;
            _ArcMinutes = source.ArcMinutes;
            _ArcMinutes_ORIG = _ArcMinutes;
            _TapTemperature = source.TapTemperature;
            _TapTemperature_ORIG = _TapTemperature;
            _ServiceLocationId = source.ServiceLocationId;
            _ServiceLocationId_ORIG = _ServiceLocationId;
            _SortOrder = source.SortOrder;
            _SortOrder_ORIG = _SortOrder;
            _LMFName = source.LMFName;
            _LMFName_ORIG = _LMFName;
            _DrainHeat = source.DrainHeat;
            _DrainHeat_ORIG = _DrainHeat;
            _DrainLadle = source.DrainLadle;
            _DrainLadle_ORIG = _DrainLadle;
            _Hidden = source.Hidden;
            _Hidden_ORIG = _Hidden;
            _HeatStateId = source.HeatStateId;
            _HeatStateId_ORIG = _HeatStateId;
            _CasterName = source.CasterName;
            _CasterName_ORIG = _CasterName;
            _StirMinutes = source.StirMinutes;
            _StirMinutes_ORIG = _StirMinutes;
            _HoldMinutes = source.HoldMinutes;
            _HoldMinutes_ORIG = _HoldMinutes;
            _CastMinutes = source.CastMinutes;
            _CastMinutes_ORIG = _CastMinutes;
            mySQLObject = source.mySQLObject;
        }
        /// <summary>
        /// Builds a clean object from one row. Each column found through ResolveColumns is read
        /// with DataRow.Field&lt;T&gt;, and _ORIG is set from the result, so nothing counts as
        /// changed. No Database is stored, so the Select methods assign one afterwards. Aliases let
        /// a query name columns differently, for example ("HeatName", "Name").
        /// </summary>
        public Heat(DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string columnName = "";

            Dictionary<string, string> temp = ResolveColumns(sourceRow, aliases);

            if (temp != null)
            {
                // The key is always found, because both paths of ResolveColumns fill all 33 names.
                // The name indexer on Columns returns null for a column the table lacks, and the
                // field then keeps its initializer.
                temp.TryGetValue("HeatId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    // HeatId, IsDumped, Hidden and HeatStateId are read with non-nullable Field<T>
                    // types, which throw InvalidCastException when the cell is DBNull, so these
                    // four columns must hold values whenever they are present. The other columns
                    // are read as nullable types or strings and may be NULL.
                    _HeatId = sourceRow.Field<int>(columnName);
                }
                // The _ORIG assignment sits outside the if, so for an absent column _ORIG also
                // equals the initializer and the column reads as unchanged.
                _HeatId_ORIG = _HeatId;
                temp.TryGetValue("HeatName", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _HeatName = sourceRow.Field<string>(columnName);
                }
                _HeatName_ORIG = _HeatName;
                temp.TryGetValue("EAFName", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _EAFName = sourceRow.Field<string>(columnName);
                }
                _EAFName_ORIG = _EAFName;
                temp.TryGetValue("EAFStartTime", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _EAFStartTime = sourceRow.Field<DateTime?>(columnName);
                }
                _EAFStartTime_ORIG = _EAFStartTime;
                temp.TryGetValue("LadleId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _LadleId = sourceRow.Field<int?>(columnName);
                }
                _LadleId_ORIG = _LadleId;
                temp.TryGetValue("TapStartTime", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _TapStartTime = sourceRow.Field<DateTime?>(columnName);
                }
                _TapStartTime_ORIG = _TapStartTime;
                temp.TryGetValue("CasterCode", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _CasterCode = sourceRow.Field<int?>(columnName);
                }
                _CasterCode_ORIG = _CasterCode;
                temp.TryGetValue("SequenceId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _SequenceId = sourceRow.Field<int?>(columnName);
                }
                _SequenceId_ORIG = _SequenceId;
                temp.TryGetValue("HeatInSequence", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _HeatInSequence = sourceRow.Field<int?>(columnName);
                }
                _HeatInSequence_ORIG = _HeatInSequence;
                temp.TryGetValue("LadleOpenTime", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _LadleOpenTime = sourceRow.Field<DateTime?>(columnName);
                }
                _LadleOpenTime_ORIG = _LadleOpenTime;
                temp.TryGetValue("LadleCloseTime", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _LadleCloseTime = sourceRow.Field<DateTime?>(columnName);
                }
                _LadleCloseTime_ORIG = _LadleCloseTime;
                temp.TryGetValue("FinishedTime", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _FinishedTime = sourceRow.Field<DateTime?>(columnName);
                }
                _FinishedTime_ORIG = _FinishedTime;
                temp.TryGetValue("IsDumped", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _IsDumped = sourceRow.Field<bool>(columnName);
                }
                _IsDumped_ORIG = _IsDumped;
                temp.TryGetValue("ReladledToHeatId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _ReladledToHeatId = sourceRow.Field<int?>(columnName);
                }
                _ReladledToHeatId_ORIG = _ReladledToHeatId;
                temp.TryGetValue("ReladledFromHeatId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _ReladledFromHeatId = sourceRow.Field<int?>(columnName);
                }
                _ReladledFromHeatId_ORIG = _ReladledFromHeatId;
                temp.TryGetValue("StirPerformanceId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _StirPerformanceId = sourceRow.Field<int?>(columnName);
                }
                _StirPerformanceId_ORIG = _StirPerformanceId;
                temp.TryGetValue("LadleOpenTypeId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _LadleOpenTypeId = sourceRow.Field<int?>(columnName);
                }
                _LadleOpenTypeId_ORIG = _LadleOpenTypeId;
                temp.TryGetValue("StirMinutes1", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _StirMinutes1 = sourceRow.Field<decimal?>(columnName);
                }
                _StirMinutes1_ORIG = _StirMinutes1;
                temp.TryGetValue("StirMinutes2", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _StirMinutes2 = sourceRow.Field<decimal?>(columnName);
                }
                _StirMinutes2_ORIG = _StirMinutes2;
                temp.TryGetValue("LanceMinutes", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _LanceMinutes = sourceRow.Field<decimal?>(columnName);
                }
                _LanceMinutes_ORIG = _LanceMinutes;
                temp.TryGetValue("ArcMinutes", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _ArcMinutes = sourceRow.Field<decimal?>(columnName);
                }
                _ArcMinutes_ORIG = _ArcMinutes;
                temp.TryGetValue("TapTemperature", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _TapTemperature = sourceRow.Field<decimal?>(columnName);
                }
                _TapTemperature_ORIG = _TapTemperature;
                temp.TryGetValue("ServiceLocationId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _ServiceLocationId = sourceRow.Field<int?>(columnName);
                }
                _ServiceLocationId_ORIG = _ServiceLocationId;
                temp.TryGetValue("SortOrder", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _SortOrder = sourceRow.Field<int?>(columnName);
                }
                _SortOrder_ORIG = _SortOrder;
                temp.TryGetValue("LMFName", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _LMFName = sourceRow.Field<string>(columnName);
                }
                _LMFName_ORIG = _LMFName;
                temp.TryGetValue("DrainHeat", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _DrainHeat = sourceRow.Field<bool?>(columnName);
                }
                _DrainHeat_ORIG = _DrainHeat;
                temp.TryGetValue("DrainLadle", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _DrainLadle = sourceRow.Field<bool?>(columnName);
                }
                _DrainLadle_ORIG = _DrainLadle;
                temp.TryGetValue("Hidden", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _Hidden = sourceRow.Field<bool>(columnName);
                }
                _Hidden_ORIG = _Hidden;
                temp.TryGetValue("HeatStateId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _HeatStateId = sourceRow.Field<int>(columnName);
                }
                _HeatStateId_ORIG = _HeatStateId;
                temp.TryGetValue("CasterName", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _CasterName = sourceRow.Field<string>(columnName);
                }
                _CasterName_ORIG = _CasterName;
                temp.TryGetValue("StirMinutes", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _StirMinutes = sourceRow.Field<decimal?>(columnName);
                }
                _StirMinutes_ORIG = _StirMinutes;
                temp.TryGetValue("HoldMinutes", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _HoldMinutes = sourceRow.Field<decimal?>(columnName);
                }
                _HoldMinutes_ORIG = _HoldMinutes;
                temp.TryGetValue("CastMinutes", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _CastMinutes = sourceRow.Field<decimal?>(columnName);
                }
                _CastMinutes_ORIG = _CastMinutes;
            }
        }
        /// <summary>
        /// Same mapping as Heat(DataRow, aliases), but it also keeps database, so the parameterless
        /// persistence methods work without a Select method assigning it.
        /// </summary>
        public Heat(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases )
        {
            string columnName = "";

            Dictionary<string, string> temp = ResolveColumns(sourceRow, aliases);

            if ( temp != null )
            {
                mySQLObject = database;
                temp.TryGetValue( "HeatId", out columnName );
                if( sourceRow.Table.Columns[ columnName ] != null )
                {
                    _HeatId = sourceRow.Field<int>( columnName );
                }
                _HeatId_ORIG = _HeatId;
                temp.TryGetValue("HeatName", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _HeatName = sourceRow.Field<string>(columnName);
                }
                _HeatName_ORIG = _HeatName;
                temp.TryGetValue("EAFName", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _EAFName = sourceRow.Field<string>(columnName);
                }
                _EAFName_ORIG = _EAFName;
                temp.TryGetValue("EAFStartTime", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _EAFStartTime = sourceRow.Field<DateTime?>(columnName);
                }
                _EAFStartTime_ORIG = _EAFStartTime;
                temp.TryGetValue("LadleId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _LadleId = sourceRow.Field<int?>(columnName);
                }
                _LadleId_ORIG = _LadleId;
                temp.TryGetValue("TapStartTime", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _TapStartTime = sourceRow.Field<DateTime?>(columnName);
                }
                _TapStartTime_ORIG = _TapStartTime;
                temp.TryGetValue("CasterCode", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _CasterCode = sourceRow.Field<int?>(columnName);
                }
                _CasterCode_ORIG = _CasterCode;
                temp.TryGetValue("SequenceId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _SequenceId = sourceRow.Field<int?>(columnName);
                }
                _SequenceId_ORIG = _SequenceId;
                temp.TryGetValue("HeatInSequence", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _HeatInSequence = sourceRow.Field<int?>(columnName);
                }
                _HeatInSequence_ORIG = _HeatInSequence;
                temp.TryGetValue("LadleOpenTime", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _LadleOpenTime = sourceRow.Field<DateTime?>(columnName);
                }
                _LadleOpenTime_ORIG = _LadleOpenTime;
                temp.TryGetValue("LadleCloseTime", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _LadleCloseTime = sourceRow.Field<DateTime?>(columnName);
                }
                _LadleCloseTime_ORIG = _LadleCloseTime;
                temp.TryGetValue("FinishedTime", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _FinishedTime = sourceRow.Field<DateTime?>(columnName);
                }
                _FinishedTime_ORIG = _FinishedTime;
                temp.TryGetValue("IsDumped", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _IsDumped = sourceRow.Field<bool>(columnName);
                }
                _IsDumped_ORIG = _IsDumped;
                temp.TryGetValue("ReladledToHeatId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _ReladledToHeatId = sourceRow.Field<int?>(columnName);
                }
                _ReladledToHeatId_ORIG = _ReladledToHeatId;
                temp.TryGetValue("ReladledFromHeatId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _ReladledFromHeatId = sourceRow.Field<int?>(columnName);
                }
                _ReladledFromHeatId_ORIG = _ReladledFromHeatId;
                temp.TryGetValue("StirPerformanceId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _StirPerformanceId = sourceRow.Field<int?>(columnName);
                }
                _StirPerformanceId_ORIG = _StirPerformanceId;
                temp.TryGetValue("LadleOpenTypeId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _LadleOpenTypeId = sourceRow.Field<int?>(columnName);
                }
                _LadleOpenTypeId_ORIG = _LadleOpenTypeId;
                temp.TryGetValue("StirMinutes1", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _StirMinutes1 = sourceRow.Field<decimal?>(columnName);
                }
                _StirMinutes1_ORIG = _StirMinutes1;
                temp.TryGetValue("StirMinutes2", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _StirMinutes2 = sourceRow.Field<decimal?>(columnName);
                }
                _StirMinutes2_ORIG = _StirMinutes2;
                temp.TryGetValue("LanceMinutes", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _LanceMinutes = sourceRow.Field<decimal?>(columnName);
                }
                _LanceMinutes_ORIG = _LanceMinutes;
                temp.TryGetValue("ArcMinutes", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _ArcMinutes = sourceRow.Field<decimal?>(columnName);
                }
                _ArcMinutes_ORIG = _ArcMinutes;
                temp.TryGetValue("TapTemperature", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _TapTemperature = sourceRow.Field<decimal?>(columnName);
                }
                _TapTemperature_ORIG = _TapTemperature;
                temp.TryGetValue("ServiceLocationId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _ServiceLocationId = sourceRow.Field<int?>(columnName);
                }
                _ServiceLocationId_ORIG = _ServiceLocationId;
                temp.TryGetValue("SortOrder", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _SortOrder = sourceRow.Field<int?>(columnName);
                }
                _SortOrder_ORIG = _SortOrder;
                temp.TryGetValue("LMFName", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _LMFName = sourceRow.Field<string>(columnName);
                }
                _LMFName_ORIG = _LMFName;
                temp.TryGetValue("DrainHeat", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _DrainHeat = sourceRow.Field<bool?>(columnName);
                }
                _DrainHeat_ORIG = _DrainHeat;
                temp.TryGetValue("DrainLadle", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _DrainLadle = sourceRow.Field<bool?>(columnName);
                }
                _DrainLadle_ORIG = _DrainLadle;
                temp.TryGetValue("Hidden", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _Hidden = sourceRow.Field<bool>(columnName);
                }
                _Hidden_ORIG = _Hidden;
                temp.TryGetValue("HeatStateId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _HeatStateId = sourceRow.Field<int>(columnName);
                }
                _HeatStateId_ORIG = _HeatStateId;
                temp.TryGetValue("CasterName", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _CasterName = sourceRow.Field<string>(columnName);
                }
                _CasterName_ORIG = _CasterName;
                temp.TryGetValue("StirMinutes", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _StirMinutes = sourceRow.Field<decimal?>(columnName);
                }
                _StirMinutes_ORIG = _StirMinutes;
                temp.TryGetValue("HoldMinutes", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _HoldMinutes = sourceRow.Field<decimal?>(columnName);
                }
                _HoldMinutes_ORIG = _HoldMinutes;
                temp.TryGetValue("CastMinutes", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _CastMinutes = sourceRow.Field<decimal?>(columnName);
                }
                _CastMinutes_ORIG = _CastMinutes;
            }
        }
        /// <summary>
        /// Looks up one heat by key and returns null when no row matches. The id is formatted into
        /// the SQL text, so for 42 the statement is SELECT * FROM Heat WHERE HeatId = 42. The empty
        /// alias array means columns are found by their own names, or positionally if the result
        /// has more than 33 columns.
        /// </summary>
        public static Heat SelectOne(Database database, int HeatId)
        {
            Heat heatObject = null;

            StringBuilder strSelect = new StringBuilder();

            strSelect.Append("SELECT * FROM Heat WHERE ");
            strSelect.Append(string.Format("HeatId = {0}", HeatId));
            DataTable data = database.ExecuteSelect(strSelect.ToString());

            if (data.Rows.Count > 0)
            {
                heatObject = new Heat(data.Rows[0], Array.Empty<Tuple<string,string>>());
                // Assigned after construction because Heat(DataRow, aliases) stores no Database;
                // without it the parameterless Update and Delete would throw.
                heatObject.mySQLObject = database;
            }
            return heatObject;
        }

        /// <summary>
        /// Returns the heat with the largest HeatId, or null when the table is empty, since MAX
        /// over no rows yields NULL and HeatId = NULL matches nothing.
        /// </summary>
        public static Heat SelectMax(Database database)
        {
            Heat heatObject = null;

            StringBuilder strSelect = new StringBuilder();

            strSelect.Append("SELECT * FROM Heat WHERE HeatId = (SELECT MAX(HeatId) FROM Heat) ");

            DataTable data = database.ExecuteSelect(strSelect.ToString());

            if (data.Rows.Count > 0)
            {
                heatObject = new Heat(data.Rows[0], Array.Empty<Tuple<string, string>>());
                heatObject.mySQLObject = database;
            }
            return heatObject;
        }

        /// <summary>
        /// Runs a filtered query and wraps every row, returning an empty list when none match.
        /// where and orderBy are raw SQL fragments without their keywords, which this method adds,
        /// and neither may be null because their Length is read. A rowCount above 0 adds TOP.
        /// Example: where "HeatStateId = 4", orderBy "HeatId DESC" and rowCount 10 give SELECT TOP
        /// 10 * FROM Heat WHERE HeatStateId = 4 ORDER BY HeatId DESC.
        /// </summary>
        public static List<Heat> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            List<Heat> heatObjects = new List<Heat>();
            string strSelect = "";

            if (rowCount > 0)
            {
                if (where.Length > 0)
                {
                    strSelect = string.Format("SELECT TOP {0} * FROM Heat WHERE {1}", rowCount, where);
                }
                else
                {
                    strSelect = string.Format("SELECT TOP {0} * FROM Heat", rowCount);
                }
            }
            else
            {
                if (where.Length > 0)
                {
                    strSelect = string.Format("SELECT * FROM Heat WHERE {0}", where);
                }
                else
                {
                    strSelect = string.Format("SELECT * FROM Heat");
                }
            }
   
            // ORDER BY is appended last, so it follows the WHERE clause in each of the four forms
            // above.
            if (orderBy.Length > 0)
            {
                strSelect += string.Format(" ORDER BY {0}", orderBy);
            }
            DataTable data = database.ExecuteSelect(strSelect);

            foreach (DataRow dr in data.Rows)
            {
                // Each object gets the same Database, so parameterless saves on any of them go to
                // the database the list came from.
                Heat heat = new Heat(dr, Array.Empty<Tuple<string,string>>());
                heat.mySQLObject = database;
                heatObjects.Add(heat);
            }
            return heatObjects;
        }
        /// <summary>
        /// Builds an INSERT that names only the columns whose flag is set, in ColumnNames order,
        /// growing the field list and the value list side by side so their positions stay aligned.
        /// Example: after HeatName is set to A1 and LadleId to 7 on a new object, the result is
        /// INSERT INTO Heat(HeatName,LadleId) VALUES ('A1',7).
        /// </summary>
        public string CreateInsert()
        {
            StringBuilder strInsert = new StringBuilder();
            StringBuilder strInsertFields = new StringBuilder();
            StringBuilder strInsertValues = new StringBuilder();

            strInsert.Append("INSERT INTO Heat");
            strInsertFields.Append("(");
            strInsertValues.Append(" VALUES (");
            // comma starts empty so the first column gets no separator. After that it is "," and
            // also serves as the marker, read at the end, that at least one column was added.
            string comma = "";
            //KeyField
            if (HeatIdDirty)
            {
                // HeatId is included only if its setter ran. Otherwise the column is left out, and
                // InsertOrUpdate reads an identity value back when the insert result reports one.
                strInsertFields.Append(string.Format("{0}HeatId", comma));
                strInsertValues.Append(string.Format("{0}{1}", comma, _HeatId));
                comma = ",";
            }
            if (HeatNameDirty)
            {
                strInsertFields.Append(string.Format("{0}HeatName", comma));
                string sqlHeatName = HeatName;
                // Single quotes are doubled, so a value such as 12'A becomes '12''A' inside the
                // literal; a null string is written as the bare word NULL rather than quoted.
                sqlHeatName = sqlHeatName?.Replace("'", "''");
                strInsertValues.Append(sqlHeatName == null ? string.Format("{0}NULL", comma) : string.Format("{0}'{1}'", comma, sqlHeatName));
                comma = ",";
            }
            if (EAFNameDirty)
            {
                strInsertFields.Append(string.Format("{0}EAFName", comma));
                string sqlEAFName = EAFName;
                sqlEAFName = sqlEAFName?.Replace("'", "''");
                strInsertValues.Append(sqlEAFName == null ? string.Format("{0}NULL", comma) : string.Format("{0}'{1}'", comma, sqlEAFName));
                comma = ",";
            }
            if (EAFStartTimeDirty)
            {
                strInsertFields.Append(string.Format("{0}EAFStartTime", comma));
                // Invariant culture and the yyyy-MM-ddTHH:mm:ss.fff pattern make the text
                // independent of the machine's culture settings; a missing value becomes NULL.
                strInsertValues.Append(_EAFStartTime.HasValue ? string.Format(CultureInfo.InvariantCulture, "{0}'{1:yyyy-MM-ddTHH:mm:ss.fff}'", comma, _EAFStartTime.Value) : string.Format("{0}NULL", comma));
                comma = ",";
            }
            if (LadleIdDirty)
            {
                strInsertFields.Append(string.Format("{0}LadleId", comma));
                // The ?. and ?? pair turns a null id into the word NULL and a value into its
                // invariant-culture digits.
                strInsertValues.Append(string.Format("{0}{1}", comma, _LadleId?.ToString(CultureInfo.InvariantCulture) ?? "NULL"));
                comma = ",";
            }
            if (TapStartTimeDirty)
            {
                strInsertFields.Append(string.Format("{0}TapStartTime", comma));
                strInsertValues.Append(_TapStartTime.HasValue ? string.Format(CultureInfo.InvariantCulture, "{0}'{1:yyyy-MM-ddTHH:mm:ss.fff}'", comma, _TapStartTime.Value) : string.Format("{0}NULL", comma));
                comma = ",";
            }
            if (CasterCodeDirty)
            {
                strInsertFields.Append(string.Format("{0}CasterCode", comma));
                strInsertValues.Append(string.Format("{0}{1}", comma, _CasterCode?.ToString(CultureInfo.InvariantCulture) ?? "NULL"));
                comma = ",";
            }
            if (SequenceIdDirty)
            {
                strInsertFields.Append(string.Format("{0}SequenceId", comma));
                strInsertValues.Append(string.Format("{0}{1}", comma, _SequenceId?.ToString(CultureInfo.InvariantCulture) ?? "NULL"));
                comma = ",";
            }
            if (HeatInSequenceDirty)
            {
                strInsertFields.Append(string.Format("{0}HeatInSequence", comma));
                strInsertValues.Append(string.Format("{0}{1}", comma, _HeatInSequence?.ToString(CultureInfo.InvariantCulture) ?? "NULL"));
                comma = ",";
            }
            if (LadleOpenTimeDirty)
            {
                strInsertFields.Append(string.Format("{0}LadleOpenTime", comma));
                strInsertValues.Append(_LadleOpenTime.HasValue ? string.Format(CultureInfo.InvariantCulture, "{0}'{1:yyyy-MM-ddTHH:mm:ss.fff}'", comma, _LadleOpenTime.Value) : string.Format("{0}NULL", comma));
                comma = ",";
            }
            if (LadleCloseTimeDirty)
            {
                strInsertFields.Append(string.Format("{0}LadleCloseTime", comma));
                strInsertValues.Append(_LadleCloseTime.HasValue ? string.Format(CultureInfo.InvariantCulture, "{0}'{1:yyyy-MM-ddTHH:mm:ss.fff}'", comma, _LadleCloseTime.Value) : string.Format("{0}NULL", comma));
                comma = ",";
            }
            if (FinishedTimeDirty)
            {
                strInsertFields.Append(string.Format("{0}FinishedTime", comma));
                strInsertValues.Append(_FinishedTime.HasValue ? string.Format(CultureInfo.InvariantCulture, "{0}'{1:yyyy-MM-ddTHH:mm:ss.fff}'", comma, _FinishedTime.Value) : string.Format("{0}NULL", comma));
                comma = ",";
            }
            if (IsDumpedDirty)
            {
                strInsertFields.Append(string.Format("{0}IsDumped", comma));
                // Plain bools are sent as 1 or 0.
                strInsertValues.Append(string.Format("{0}{1}", comma, _IsDumped ? 1 : 0));
                comma = ",";
            }
            if (ReladledToHeatIdDirty)
            {
                strInsertFields.Append(string.Format("{0}ReladledToHeatId", comma));
                strInsertValues.Append(string.Format("{0}{1}", comma, _ReladledToHeatId?.ToString(CultureInfo.InvariantCulture) ?? "NULL"));
                comma = ",";
            }
            if (ReladledFromHeatIdDirty)
            {
                strInsertFields.Append(string.Format("{0}ReladledFromHeatId", comma));
                strInsertValues.Append(string.Format("{0}{1}", comma, _ReladledFromHeatId?.ToString(CultureInfo.InvariantCulture) ?? "NULL"));
                comma = ",";
            }
            if (StirPerformanceIdDirty)
            {
                strInsertFields.Append(string.Format("{0}StirPerformanceId", comma));
                strInsertValues.Append(string.Format("{0}{1}", comma, _StirPerformanceId?.ToString(CultureInfo.InvariantCulture) ?? "NULL"));
                comma = ",";
            }
            if (LadleOpenTypeIdDirty)
            {
                strInsertFields.Append(string.Format("{0}LadleOpenTypeId", comma));
                strInsertValues.Append(string.Format("{0}{1}", comma, _LadleOpenTypeId?.ToString(CultureInfo.InvariantCulture) ?? "NULL"));
                comma = ",";
            }
            if (StirMinutes1Dirty)
            {
                strInsertFields.Append(string.Format("{0}StirMinutes1", comma));
                // ToString with the invariant culture keeps a decimal point, so 3.5 is sent as
                // 3.5.
                strInsertValues.Append(string.Format("{0}{1}", comma, _StirMinutes1?.ToString(CultureInfo.InvariantCulture) ?? "NULL"));
                comma = ",";
            }
            if (StirMinutes2Dirty)
            {
                strInsertFields.Append(string.Format("{0}StirMinutes2", comma));
                strInsertValues.Append(string.Format("{0}{1}", comma, _StirMinutes2?.ToString(CultureInfo.InvariantCulture) ?? "NULL"));
                comma = ",";
            }
            if (LanceMinutesDirty)
            {
                strInsertFields.Append(string.Format("{0}LanceMinutes", comma));
                strInsertValues.Append(string.Format("{0}{1}", comma, _LanceMinutes?.ToString(CultureInfo.InvariantCulture) ?? "NULL"));
                comma = ",";
            }
            if (ArcMinutesDirty)
            {
                strInsertFields.Append(string.Format("{0}ArcMinutes", comma));
                strInsertValues.Append(string.Format("{0}{1}", comma, _ArcMinutes?.ToString(CultureInfo.InvariantCulture) ?? "NULL"));
                comma = ",";
            }
            if (TapTemperatureDirty)
            {
                strInsertFields.Append(string.Format("{0}TapTemperature", comma));
                strInsertValues.Append(string.Format("{0}{1}", comma, _TapTemperature?.ToString(CultureInfo.InvariantCulture) ?? "NULL"));
                comma = ",";
            }
            if (ServiceLocationIdDirty)
            {
                strInsertFields.Append(string.Format("{0}ServiceLocationId", comma));
                strInsertValues.Append(string.Format("{0}{1}", comma, _ServiceLocationId?.ToString(CultureInfo.InvariantCulture) ?? "NULL"));
                comma = ",";
            }
            if (SortOrderDirty)
            {
                strInsertFields.Append(string.Format("{0}SortOrder", comma));
                strInsertValues.Append(string.Format("{0}{1}", comma, _SortOrder?.ToString(CultureInfo.InvariantCulture) ?? "NULL"));
                comma = ",";
            }
            if (LMFNameDirty)
            {
                strInsertFields.Append(string.Format("{0}LMFName", comma));
                string sqlLMFName = LMFName;
                sqlLMFName = sqlLMFName?.Replace("'", "''");
                strInsertValues.Append(sqlLMFName == null ? string.Format("{0}NULL", comma) : string.Format("{0}'{1}'", comma, sqlLMFName));
                comma = ",";
            }
            if (DrainHeatDirty)
            {
                strInsertFields.Append(string.Format("{0}DrainHeat", comma));
                // A null DrainHeat fails == true and is inserted as 0, not NULL; CreateUpdate
                // writes NULL in the same case.
                strInsertValues.Append(string.Format("{0}{1}", comma, _DrainHeat == true ? 1 : 0));
                comma = ",";
            }
            if (DrainLadleDirty)
            {
                strInsertFields.Append(string.Format("{0}DrainLadle", comma));
                strInsertValues.Append(string.Format("{0}{1}", comma, _DrainLadle == true ? 1 : 0));
                comma = ",";
            }
            if (HiddenDirty)
            {
                strInsertFields.Append(string.Format("{0}Hidden", comma));
                strInsertValues.Append(string.Format("{0}{1}", comma, _Hidden ? 1 : 0));
                comma = ",";
            }
            if (HeatStateIdDirty)
            {
                strInsertFields.Append(string.Format("{0}HeatStateId", comma));
                // HeatStateId is written as soon as it is flagged; the field is a non-nullable
                // int, so there is no NULL branch.
                strInsertValues.Append(string.Format("{0}{1}", comma, _HeatStateId));
                comma = ",";
            }
            if (CasterNameDirty)
            {
                strInsertFields.Append(string.Format("{0}CasterName", comma));
                string sqlCasterName = CasterName;
                sqlCasterName = sqlCasterName?.Replace("'", "''");
                // CasterName gets the same quote doubling and NULL handling as HeatName.
                strInsertValues.Append(sqlCasterName == null ? string.Format("{0}NULL", comma) : string.Format("{0}'{1}'", comma, sqlCasterName));
                comma = ",";
            }
            if (StirMinutesDirty)
            {
                strInsertFields.Append(string.Format("{0}StirMinutes", comma));
                strInsertValues.Append(string.Format("{0}{1}", comma, _StirMinutes?.ToString(CultureInfo.InvariantCulture) ?? "NULL"));
                comma = ",";
            }
            if (HoldMinutesDirty)
            {
                strInsertFields.Append(string.Format("{0}HoldMinutes", comma));
                strInsertValues.Append(string.Format("{0}{1}", comma, _HoldMinutes?.ToString(CultureInfo.InvariantCulture) ?? "NULL"));
                comma = ",";
            }
            if (CastMinutesDirty)
            {
                strInsertFields.Append(string.Format("{0}CastMinutes", comma));
                strInsertValues.Append(string.Format("{0}{1}", comma, _CastMinutes?.ToString(CultureInfo.InvariantCulture) ?? "NULL"));
                comma = ",";
            }
            // The two lists are joined only at the end, producing INSERT INTO Heat(...) VALUES
            // (...).
            strInsert.Append(strInsertFields);
            strInsert.Append(")");
            strInsert.Append(strInsertValues);
            strInsert.Append(")");

            // A statement with an empty column list is never returned, and Insert treats the empty
            // string as nothing to do.
            return comma.Length > 0 ? strInsert.ToString() : "";
        }

        /// <summary>
        /// Runs the CreateInsert statement and returns the database's InsertResults, or null when
        /// nothing was flagged. All flags are cleared and current values copied into _ORIG only
        /// when the result reports at least one row; on failure or zero rows the flags remain, so a
        /// retry sends the same columns. The generated key is not copied into HeatId here;
        /// InsertOrUpdate does that.
        /// </summary>
        public InsertResults Insert(Database database)
        {
            InsertResults insertResults = null;
            string strInsert = CreateInsert();

            if (strInsert.Length > 0)
            {
                insertResults = database.ExecuteInsert(strInsert);

                if (insertResults != null && insertResults.RowCount > 0)
                {
                    // From here on the object counts as matching the stored row, so ResetRecord
                    // returns to these values and Update(database, where) compares against them.
                    dirty = false;
                    HeatIdDirty = false;
                    HeatNameDirty = false;
                    EAFNameDirty = false;
                    EAFStartTimeDirty = false;
                    LadleIdDirty = false;
                    TapStartTimeDirty = false;
                    CasterCodeDirty = false;
                    SequenceIdDirty = false;
                    HeatInSequenceDirty = false;
                    LadleOpenTimeDirty = false;
                    LadleCloseTimeDirty = false;
                    FinishedTimeDirty = false;
                    IsDumpedDirty = false;
                    ReladledToHeatIdDirty = false;
                    ReladledFromHeatIdDirty = false;
                    StirPerformanceIdDirty = false;
                    LadleOpenTypeIdDirty = false;
                    StirMinutes1Dirty = false;
                    StirMinutes2Dirty = false;
                    LanceMinutesDirty = false;
                    ArcMinutesDirty = false;
                    TapTemperatureDirty = false;
                    ServiceLocationIdDirty = false;
                    SortOrderDirty = false;
                    LMFNameDirty = false;
                    DrainHeatDirty = false;
                    DrainLadleDirty = false;
                    HiddenDirty = false;
                    HeatStateIdDirty = false;
                    CasterNameDirty = false;
                    StirMinutesDirty = false;
                    HoldMinutesDirty = false;
                    CastMinutesDirty = false;
                    _HeatId_ORIG = _HeatId;
                    _HeatName_ORIG = _HeatName;
                    _EAFName_ORIG = _EAFName;
                    _EAFStartTime_ORIG = _EAFStartTime;
                    _LadleId_ORIG = _LadleId;
                    _TapStartTime_ORIG = _TapStartTime;
                    _CasterCode_ORIG = _CasterCode;
                    _SequenceId_ORIG = _SequenceId;
                    _HeatInSequence_ORIG = _HeatInSequence;
                    _LadleOpenTime_ORIG = _LadleOpenTime;
                    _LadleCloseTime_ORIG = _LadleCloseTime;
                    _FinishedTime_ORIG = _FinishedTime;
                    _IsDumped_ORIG = _IsDumped;
                    _ReladledToHeatId_ORIG = _ReladledToHeatId;
                    _ReladledFromHeatId_ORIG = _ReladledFromHeatId;
                    _StirPerformanceId_ORIG = _StirPerformanceId;
                    _LadleOpenTypeId_ORIG = _LadleOpenTypeId;
                    _StirMinutes1_ORIG = _StirMinutes1;
                    _StirMinutes2_ORIG = _StirMinutes2;
                    _LanceMinutes_ORIG = _LanceMinutes;
                    _ArcMinutes_ORIG = _ArcMinutes;
                    _TapTemperature_ORIG = _TapTemperature;
                    _ServiceLocationId_ORIG = _ServiceLocationId;
                    _SortOrder_ORIG = _SortOrder;
                    _LMFName_ORIG = _LMFName;
                    _DrainHeat_ORIG = _DrainHeat;
                    _DrainLadle_ORIG = _DrainLadle;
                    _Hidden_ORIG = _Hidden;
                    _HeatStateId_ORIG = _HeatStateId;
                    _CasterName_ORIG = _CasterName;
                    _StirMinutes_ORIG = _StirMinutes;
                    _HoldMinutes_ORIG = _HoldMinutes;
                    _CastMinutes_ORIG = _CastMinutes;
                }
            }

            return insertResults;
        }

        /// <summary>
        /// Same as Insert(Database) but uses the remembered Database; when there is none it throws
        /// a plain Exception with the message SQLObject is null.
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
        /// Builds an UPDATE from the column flags and returns an empty string when the record-level
        /// flag is false. Example: HeatName changed to B2 on the row loaded as 42 gives UPDATE Heat
        /// SET HeatName = 'B2' WHERE HeatId = 42. Calling it also rewrites dirty, so Dirty reads
        /// differently afterwards when no column flag was set.
        /// </summary>
        public string CreateUpdate()
        {
            StringBuilder strUpdate = new StringBuilder();
            strUpdate.Clear();
            if (dirty)
            {
                // dirty is cleared before the checks and set again by each flagged column, so it
                // ends true only if at least one SET item was written.
                dirty = false;
                string comma = "";
                string strSet = "";
                strUpdate.Append("UPDATE Heat SET ");
                if (HeatIdDirty)
                {
                    dirty = true;
                    // The SET list uses the new HeatId value, while the WHERE clause further down
                    // uses the old one.
                    strSet = string.Format("{0}HeatId = {1}", comma, _HeatId);
                    comma = ",";
                    strUpdate.Append(strSet);
                }
                if (HeatNameDirty)
                {
                    dirty = true;
                    // For HeatName the NULL branch is chosen when the field still equals
                    // Constants.UNDEFINEDSTRING, its initial value. A real null falls into the
                    // else branch, where ?. and the null test also turn it into NULL.
                    if (_HeatName == Constants.UNDEFINEDSTRING)
                    {
                        strSet = string.Format("{0}HeatName = NULL", comma, _HeatName);
                    }
                    else
                    {
                        string sqlHeatName = HeatName;
                        sqlHeatName = sqlHeatName?.Replace("'", "''");
                        strSet = sqlHeatName == null ? string.Format("{0}HeatName = NULL", comma) : string.Format("{0}HeatName = '{1}'", comma, sqlHeatName);
                    }
                    comma = ",";
                    strUpdate.Append(strSet);
                }
                if (EAFNameDirty)
                {
                    dirty = true;
                    // EAFName, LMFName and CasterName use a plain null test, so the non-null
                    // branch can call Replace directly.
                    if (_EAFName == null)
                    {
                        strSet = string.Format("{0}EAFName = NULL", comma, _EAFName);
                    }
                    else
                    {
                        string sqlEAFName = EAFName;
                        sqlEAFName = sqlEAFName.Replace("'", "''");
                        strSet = string.Format("{0}EAFName = '{1}'", comma, sqlEAFName);
                    }
                    comma = ",";
                    strUpdate.Append(strSet);
                }
                if (EAFStartTimeDirty)
                {
                    dirty = true;
                    if (!_EAFStartTime.HasValue)
                    {
                        strSet = string.Format("{0}EAFStartTime = NULL", comma, _EAFStartTime);
                    }
                    else
                    {
                        // Boxing a DateTime? that has a value yields a boxed DateTime, so the
                        // yyyy-MM-ddTHH:mm:ss.fff specifier applies to the value passed here.
                        strSet = string.Format(CultureInfo.InvariantCulture, "{0}EAFStartTime = '{1:yyyy-MM-ddTHH:mm:ss.fff}'", comma, _EAFStartTime);
                    }
                    comma = ",";
                    strUpdate.Append(strSet);
                }
                if (LadleIdDirty)
                {
                    dirty = true;
                    if (!_LadleId.HasValue)
                    {
                        strSet = string.Format("{0}LadleId = NULL", comma, _LadleId);
                    }
                    else
                    {
                        // Integer ids are formatted without an explicit culture in this method,
                        // while the decimal columns further down pass
                        // CultureInfo.InvariantCulture.
                        strSet = string.Format("{0}LadleId = {1}", comma, _LadleId);
                    }
                    comma = ",";
                    strUpdate.Append(strSet);
                }
                if (TapStartTimeDirty)
                {
                    dirty = true;
                    if (!_TapStartTime.HasValue)
                    {
                        strSet = string.Format("{0}TapStartTime = NULL", comma, _TapStartTime);
                    }
                    else
                    {
                        strSet = string.Format(CultureInfo.InvariantCulture, "{0}TapStartTime = '{1:yyyy-MM-ddTHH:mm:ss.fff}'", comma, _TapStartTime);
                    }
                    comma = ",";
                    strUpdate.Append(strSet);
                }
                if (CasterCodeDirty)
                {
                    dirty = true;
                    if (!_CasterCode.HasValue)
                    {
                        strSet = string.Format("{0}CasterCode = NULL", comma, _CasterCode);
                    }
                    else
                    {
                        strSet = string.Format("{0}CasterCode = {1}", comma, _CasterCode);
                    }
                    comma = ",";
                    strUpdate.Append(strSet);
                }
                if (SequenceIdDirty)
                {
                    dirty = true;
                    if (!_SequenceId.HasValue)
                    {
                        strSet = string.Format("{0}SequenceId = NULL", comma, _SequenceId);
                    }
                    else
                    {
                        strSet = string.Format("{0}SequenceId = {1}", comma, _SequenceId);
                    }
                    comma = ",";
                    strUpdate.Append(strSet);
                }
                if (HeatInSequenceDirty)
                {
                    dirty = true;
                    if (!_HeatInSequence.HasValue)
                    {
                        strSet = string.Format("{0}HeatInSequence = NULL", comma, _HeatInSequence);
                    }
                    else
                    {
                        strSet = string.Format("{0}HeatInSequence = {1}", comma, _HeatInSequence);
                    }
                    comma = ",";
                    strUpdate.Append(strSet);
                }
                if (LadleOpenTimeDirty)
                {
                    dirty = true;
                    if (!_LadleOpenTime.HasValue)
                    {
                        strSet = string.Format("{0}LadleOpenTime = NULL", comma, _LadleOpenTime);
                    }
                    else
                    {
                        strSet = string.Format(CultureInfo.InvariantCulture, "{0}LadleOpenTime = '{1:yyyy-MM-ddTHH:mm:ss.fff}'", comma, _LadleOpenTime);
                    }
                    comma = ",";
                    strUpdate.Append(strSet);
                }
                if (LadleCloseTimeDirty)
                {
                    dirty = true;
                    if (!_LadleCloseTime.HasValue)
                    {
                        strSet = string.Format("{0}LadleCloseTime = NULL", comma, _LadleCloseTime);
                    }
                    else
                    {
                        strSet = string.Format(CultureInfo.InvariantCulture, "{0}LadleCloseTime = '{1:yyyy-MM-ddTHH:mm:ss.fff}'", comma, _LadleCloseTime);
                    }
                    comma = ",";
                    strUpdate.Append(strSet);
                }
                if (FinishedTimeDirty)
                {
                    dirty = true;
                    if (!_FinishedTime.HasValue)
                    {
                        strSet = string.Format("{0}FinishedTime = NULL", comma, _FinishedTime);
                    }
                    else
                    {
                        strSet = string.Format(CultureInfo.InvariantCulture, "{0}FinishedTime = '{1:yyyy-MM-ddTHH:mm:ss.fff}'", comma, _FinishedTime);
                    }
                    comma = ",";
                    strUpdate.Append(strSet);
                }
                if (IsDumpedDirty)
                {
                    dirty = true;
                    // Non-nullable flags have no NULL branch and are always sent as 1 or 0.
                    strSet = string.Format("{0}IsDumped = {1}", comma, _IsDumped ? 1 : 0);
                    comma = ",";
                    strUpdate.Append(strSet);
                }
                if (ReladledToHeatIdDirty)
                {
                    dirty = true;
                    if (!_ReladledToHeatId.HasValue)
                    {
                        strSet = string.Format("{0}ReladledToHeatId = NULL", comma, _ReladledToHeatId);
                    }
                    else
                    {
                        strSet = string.Format("{0}ReladledToHeatId = {1}", comma, _ReladledToHeatId);
                    }
                    comma = ",";
                    strUpdate.Append(strSet);
                }
                if (ReladledFromHeatIdDirty)
                {
                    dirty = true;
                    if (!_ReladledFromHeatId.HasValue)
                    {
                        strSet = string.Format("{0}ReladledFromHeatId = NULL", comma, _ReladledFromHeatId);
                    }
                    else
                    {
                        strSet = string.Format("{0}ReladledFromHeatId = {1}", comma, _ReladledFromHeatId);
                    }
                    comma = ",";
                    strUpdate.Append(strSet);
                }
                if (StirPerformanceIdDirty)
                {
                    dirty = true;
                    if (!_StirPerformanceId.HasValue)
                    {
                        strSet = string.Format("{0}StirPerformanceId = NULL", comma, _StirPerformanceId);
                    }
                    else
                    {
                        strSet = string.Format("{0}StirPerformanceId = {1}", comma, _StirPerformanceId);
                    }
                    comma = ",";
                    strUpdate.Append(strSet);
                }
                if (LadleOpenTypeIdDirty)
                {
                    dirty = true;
                    if (!_LadleOpenTypeId.HasValue)
                    {
                        strSet = string.Format("{0}LadleOpenTypeId = NULL", comma, _LadleOpenTypeId);
                    }
                    else
                    {
                        strSet = string.Format("{0}LadleOpenTypeId = {1}", comma, _LadleOpenTypeId);
                    }
                    comma = ",";
                    strUpdate.Append(strSet);
                }
                if (StirMinutes1Dirty)
                {
                    dirty = true;
                    if (!_StirMinutes1.HasValue)
                    {
                        strSet = string.Format("{0}StirMinutes1 = NULL", comma, _StirMinutes1);
                    }
                    else
                    {
                        // InvariantCulture keeps a decimal point, so 7.25 minutes is written as
                        // StirMinutes1 = 7.25 on any machine.
                        strSet = string.Format(CultureInfo.InvariantCulture, "{0}StirMinutes1 = {1}", comma, _StirMinutes1);
                    }
                    comma = ",";
                    strUpdate.Append(strSet);
                }
                if (StirMinutes2Dirty)
                {
                    dirty = true;
                    if (!_StirMinutes2.HasValue)
                    {
                        strSet = string.Format("{0}StirMinutes2 = NULL", comma, _StirMinutes2);
                    }
                    else
                    {
                        strSet = string.Format(CultureInfo.InvariantCulture, "{0}StirMinutes2 = {1}", comma, _StirMinutes2);
                    }
                    comma = ",";
                    strUpdate.Append(strSet);
                }
                if (LanceMinutesDirty)
                {
                    dirty = true;
                    if (!_LanceMinutes.HasValue)
                    {
                        strSet = string.Format("{0}LanceMinutes = NULL", comma, _LanceMinutes);
                    }
                    else
                    {
                        strSet = string.Format(CultureInfo.InvariantCulture, "{0}LanceMinutes = {1}", comma, _LanceMinutes);
                    }
                    comma = ",";
                    strUpdate.Append(strSet);
                }
                if (ArcMinutesDirty)
                {
                    dirty = true;
                    if (!_ArcMinutes.HasValue)
                    {
                        strSet = string.Format("{0}ArcMinutes = NULL", comma, _ArcMinutes);
                    }
                    else
                    {
                        strSet = string.Format(CultureInfo.InvariantCulture, "{0}ArcMinutes = {1}", comma, _ArcMinutes);
                    }
                    comma = ",";
                    strUpdate.Append(strSet);
                }
                if (TapTemperatureDirty)
                {
                    dirty = true;
                    if (!_TapTemperature.HasValue)
                    {
                        strSet = string.Format("{0}TapTemperature = NULL", comma, _TapTemperature);
                    }
                    else
                    {
                        strSet = string.Format(CultureInfo.InvariantCulture, "{0}TapTemperature = {1}", comma, _TapTemperature);
                    }
                    comma = ",";
                    strUpdate.Append(strSet);
                }
                if (ServiceLocationIdDirty)
                {
                    dirty = true;
                    if (!_ServiceLocationId.HasValue)
                    {
                        strSet = string.Format("{0}ServiceLocationId = NULL", comma, _ServiceLocationId);
                    }
                    else
                    {
                        strSet = string.Format("{0}ServiceLocationId = {1}", comma, _ServiceLocationId);
                    }
                    comma = ",";
                    strUpdate.Append(strSet);
                }
                if (SortOrderDirty)
                {
                    dirty = true;
                    if (!_SortOrder.HasValue)
                    {
                        strSet = string.Format("{0}SortOrder = NULL", comma, _SortOrder);
                    }
                    else
                    {
                        strSet = string.Format("{0}SortOrder = {1}", comma, _SortOrder);
                    }
                    comma = ",";
                    strUpdate.Append(strSet);
                }
                if (LMFNameDirty)
                {
                    dirty = true;
                    if (_LMFName == null)
                    {
                        strSet = string.Format("{0}LMFName = NULL", comma, _LMFName);
                    }
                    else
                    {
                        string sqlLMFName = LMFName;
                        sqlLMFName = sqlLMFName.Replace("'", "''");
                        strSet = string.Format("{0}LMFName = '{1}'", comma, sqlLMFName);
                    }
                    comma = ",";
                    strUpdate.Append(strSet);
                }
                if (DrainHeatDirty)
                {
                    dirty = true;
                    if (!_DrainHeat.HasValue)
                    {
                        strSet = string.Format("{0}DrainHeat = NULL", comma, _DrainHeat);
                    }
                    else
                    {
                        // Here a null DrainHeat becomes NULL, unlike in CreateInsert; a value
                        // becomes 1 or 0.
                        strSet = string.Format("{0}DrainHeat = {1}", comma, ((_DrainHeat == true)?1:0));
                    }
                    comma = ",";
                    strUpdate.Append(strSet);
                }
                if (DrainLadleDirty)
                {
                    dirty = true;
                    if (!_DrainLadle.HasValue)
                    {
                        strSet = string.Format("{0}DrainLadle = NULL", comma, _DrainLadle);
                    }
                    else
                    {
                        strSet = string.Format("{0}DrainLadle = {1}", comma, ((_DrainLadle == true) ? 1 : 0));
                    }
                    comma = ",";
                    strUpdate.Append(strSet);
                }
                if (HiddenDirty)
                {
                    dirty = true;
                    strSet = string.Format("{0}Hidden = {1}", comma, _Hidden ? 1 : 0);
                    comma = ",";
                    strUpdate.Append(strSet);
                }
                if (HeatStateIdDirty)
                {
                    dirty = true;
                    strSet = string.Format("{0}HeatStateId = {1}", comma, _HeatStateId);
                    comma = ",";
                    strUpdate.Append(strSet);
                }
                if (CasterNameDirty)
                {
                    dirty = true;
                    if (_CasterName == null)
                    {
                        strSet = string.Format("{0}CasterName = NULL", comma, _CasterName);
                    }
                    else
                    {
                        string sqlCasterName = CasterName;
                        sqlCasterName = sqlCasterName.Replace("'", "''");
                        strSet = string.Format("{0}CasterName = '{1}'", comma, sqlCasterName);
                    }
                    comma = ",";
                    strUpdate.Append(strSet);
                }
                if (StirMinutesDirty)
                {
                    dirty = true;
                    if (!_StirMinutes.HasValue)
                    {
                        strSet = string.Format("{0}StirMinutes = NULL", comma, _StirMinutes);
                    }
                    else
                    {
                        strSet = string.Format(CultureInfo.InvariantCulture, "{0}StirMinutes = {1}", comma, _StirMinutes);
                    }
                    comma = ",";
                    strUpdate.Append(strSet);
                }
                if (HoldMinutesDirty)
                {
                    dirty = true;
                    if (!_HoldMinutes.HasValue)
                    {
                        strSet = string.Format("{0}HoldMinutes = NULL", comma, _HoldMinutes);
                    }
                    else
                    {
                        strSet = string.Format(CultureInfo.InvariantCulture, "{0}HoldMinutes = {1}", comma, _HoldMinutes);
                    }
                    comma = ",";
                    strUpdate.Append(strSet);
                }
                if (CastMinutesDirty)
                {
                    dirty = true;
                    if (!_CastMinutes.HasValue)
                    {
                        strSet = string.Format("{0}CastMinutes = NULL", comma, _CastMinutes);
                    }
                    else
                    {
                        strSet = string.Format(CultureInfo.InvariantCulture, "{0}CastMinutes = {1}", comma, _CastMinutes);
                    }
                    comma = ",";
                    strUpdate.Append(strSet);
                }
                // The WHERE clause uses the id as last loaded or saved, so a key change in the SET
                // list still finds the old row. Only when _HeatId_ORIG still holds
                // Constants.UNDEFINEDINT, as for an object never loaded, does it fall back to the
                // current HeatId.
                strUpdate.Append(" WHERE ");
                strSet = string.Format("HeatId = {0}", _HeatId_ORIG != Constants.UNDEFINEDINT ? _HeatId_ORIG : _HeatId);
                strUpdate.Append(strSet);
            }

            // Reached with dirty false when nothing was flagged; the partly built text is then
            // discarded and an empty string returned.
            if (!dirty)
            {
                strUpdate.Clear();
            }
            return strUpdate.ToString();
        }

        /// <summary>
        /// Runs the CreateUpdate statement and reports whether a row matched. With nothing to
        /// update no statement runs and true is returned. When no row matches, for instance because
        /// the row was deleted, the result is false and the flags stay set. On success the flags
        /// are cleared and _ORIG refreshed, so after a key change later statements target the new
        /// id.
        /// </summary>
        public bool Update(Database database)
        {
            bool recordFound = true;
            string strUpdate = CreateUpdate();

            if (strUpdate.Length > 0)
            {
                recordFound = database.ExecuteUpdate(strUpdate) > 0;

                if (recordFound)
                {
                    // Clearing the flags and copying the values into _ORIG makes the object count
                    // as matching the stored row again, as after Insert.
                    dirty = false;
                    HeatIdDirty = false;
                    HeatNameDirty = false;
                    EAFNameDirty = false;
                    EAFStartTimeDirty = false;
                    LadleIdDirty = false;
                    TapStartTimeDirty = false;
                    CasterCodeDirty = false;
                    SequenceIdDirty = false;
                    HeatInSequenceDirty = false;
                    LadleOpenTimeDirty = false;
                    LadleCloseTimeDirty = false;
                    FinishedTimeDirty = false;
                    IsDumpedDirty = false;
                    ReladledToHeatIdDirty = false;
                    ReladledFromHeatIdDirty = false;
                    StirPerformanceIdDirty = false;
                    LadleOpenTypeIdDirty = false;
                    StirMinutes1Dirty = false;
                    StirMinutes2Dirty = false;
                    LanceMinutesDirty = false;
                    ArcMinutesDirty = false;
                    TapTemperatureDirty = false;
                    ServiceLocationIdDirty = false;
                    SortOrderDirty = false;
                    LMFNameDirty = false;
                    DrainHeatDirty = false;
                    DrainLadleDirty = false;
                    HiddenDirty = false;
                    HeatStateIdDirty = false;
                    CasterNameDirty = false;
                    StirMinutesDirty = false;
                    HoldMinutesDirty = false;
                    CastMinutesDirty = false;
                    _HeatId_ORIG = _HeatId;
                    _HeatName_ORIG = _HeatName;
                    _EAFName_ORIG = _EAFName;
                    _EAFStartTime_ORIG = _EAFStartTime;
                    _LadleId_ORIG = _LadleId;
                    _TapStartTime_ORIG = _TapStartTime;
                    _CasterCode_ORIG = _CasterCode;
                    _SequenceId_ORIG = _SequenceId;
                    _HeatInSequence_ORIG = _HeatInSequence;
                    _LadleOpenTime_ORIG = _LadleOpenTime;
                    _LadleCloseTime_ORIG = _LadleCloseTime;
                    _FinishedTime_ORIG = _FinishedTime;
                    _IsDumped_ORIG = _IsDumped;
                    _ReladledToHeatId_ORIG = _ReladledToHeatId;
                    _ReladledFromHeatId_ORIG = _ReladledFromHeatId;
                    _StirPerformanceId_ORIG = _StirPerformanceId;
                    _LadleOpenTypeId_ORIG = _LadleOpenTypeId;
                    _StirMinutes1_ORIG = _StirMinutes1;
                    _StirMinutes2_ORIG = _StirMinutes2;
                    _LanceMinutes_ORIG = _LanceMinutes;
                    _ArcMinutes_ORIG = _ArcMinutes;
                    _TapTemperature_ORIG = _TapTemperature;
                    _ServiceLocationId_ORIG = _ServiceLocationId;
                    _SortOrder_ORIG = _SortOrder;
                    _LMFName_ORIG = _LMFName;
                    _DrainHeat_ORIG = _DrainHeat;
                    _DrainLadle_ORIG = _DrainLadle;
                    _Hidden_ORIG = _Hidden;
                    _HeatStateId_ORIG = _HeatStateId;
                    _CasterName_ORIG = _CasterName;
                    _StirMinutes_ORIG = _StirMinutes;
                    _HoldMinutes_ORIG = _HoldMinutes;
                    _CastMinutes_ORIG = _CastMinutes;
                }
            }

            return recordFound;
        }

        /// <summary>
        /// Same as Update(Database) but uses the remembered Database, throwing a plain Exception
        /// with the message SQLObject is null when there is none.
        /// </summary>
        public bool Update()
        {
            bool recordFound = false;

            if (mySQLObject != null )
            {
                recordFound = Update(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }

            return recordFound;
        }

        /// <summary>
        /// Sends every column whose current value differs from _ORIG, whatever the flags say. With
        /// no differences no statement runs and true is returned. Flags and _ORIG are left as they
        /// were, so calling it again sends the same SET list.
        /// </summary>
        public bool Update(Database database, string where)
        {
            bool recordFound = true;
            string comma = "";
            string strSet = "";
            StringBuilder strUpdate = new StringBuilder();

            // We can not trust the dirty flags. A lot of the time we create objects and only put values into fields, not set the fields. 
            strUpdate.Append("UPDATE Heat SET ");
            // HeatId is compared against _HeatId_ORIG like every other column, so a changed key is
            // sent in the SET list, and the caller's where text alone decides which row it lands
            // on.
            if (_HeatId != _HeatId_ORIG)
            {
                strSet = string.Format("{0}HeatId = {1}", comma, _HeatId);
                comma = ",";
                strUpdate.Append(strSet);
            }
            // String != compares contents, so a name replaced by an equal string is not sent.
            if (_HeatName != _HeatName_ORIG)
            {
                string sqlHeatName = HeatName;
                sqlHeatName = sqlHeatName?.Replace("'", "''");
                strSet = sqlHeatName == null ? string.Format("{0}HeatName = NULL", comma) : string.Format("{0}HeatName = '{1}'", comma, sqlHeatName);
                comma = ",";
                strUpdate.Append(strSet);
            }
            if (_EAFName != _EAFName_ORIG)
            {
                string sqlEAFName = EAFName;
                sqlEAFName = sqlEAFName?.Replace("'", "''");
                strSet = sqlEAFName == null ? string.Format("{0}EAFName = NULL", comma) : string.Format("{0}EAFName = '{1}'", comma, sqlEAFName);
                comma = ",";
                strUpdate.Append(strSet);
            }
            if (_EAFStartTime != _EAFStartTime_ORIG)
            {
                strSet = _EAFStartTime.HasValue ? string.Format(CultureInfo.InvariantCulture, "{0}EAFStartTime = '{1:yyyy-MM-ddTHH:mm:ss.fff}'", comma, _EAFStartTime.Value) : string.Format("{0}EAFStartTime = NULL", comma);
                comma = ",";
                strUpdate.Append(strSet);
            }
            // != on a nullable value is lifted: null against a value counts as different and null
            // against null as equal, so clearing a value sends NULL.
            if (_LadleId != _LadleId_ORIG)
            {
                strSet = string.Format("{0}LadleId = {1}", comma, _LadleId?.ToString(CultureInfo.InvariantCulture) ?? "NULL");
                comma = ",";
                strUpdate.Append(strSet);
            }
            if (_TapStartTime != _TapStartTime_ORIG)
            {
                strSet = _TapStartTime.HasValue ? string.Format(CultureInfo.InvariantCulture, "{0}TapStartTime = '{1:yyyy-MM-ddTHH:mm:ss.fff}'", comma, _TapStartTime.Value) : string.Format("{0}TapStartTime = NULL", comma);
                comma = ",";
                strUpdate.Append(strSet);
            }
            if (_CasterCode != _CasterCode_ORIG)
            {
                strSet = string.Format("{0}CasterCode = {1}", comma, _CasterCode?.ToString(CultureInfo.InvariantCulture) ?? "NULL");
                comma = ",";
                strUpdate.Append(strSet);
            }
            if (_SequenceId != _SequenceId_ORIG)
            {
                strSet = string.Format("{0}SequenceId = {1}", comma, _SequenceId?.ToString(CultureInfo.InvariantCulture) ?? "NULL");
                comma = ",";
                strUpdate.Append(strSet);
            }
            if (_HeatInSequence != _HeatInSequence_ORIG)
            {
                strSet = string.Format("{0}HeatInSequence = {1}", comma, _HeatInSequence?.ToString(CultureInfo.InvariantCulture) ?? "NULL");
                comma = ",";
                strUpdate.Append(strSet);
            }
            if (_LadleOpenTime != _LadleOpenTime_ORIG)
            {
                strSet = _LadleOpenTime.HasValue ? string.Format(CultureInfo.InvariantCulture, "{0}LadleOpenTime = '{1:yyyy-MM-ddTHH:mm:ss.fff}'", comma, _LadleOpenTime.Value) : string.Format("{0}LadleOpenTime = NULL", comma);
                comma = ",";
                strUpdate.Append(strSet);
            }
            if (_LadleCloseTime != _LadleCloseTime_ORIG)
            {
                strSet = _LadleCloseTime.HasValue ? string.Format(CultureInfo.InvariantCulture, "{0}LadleCloseTime = '{1:yyyy-MM-ddTHH:mm:ss.fff}'", comma, _LadleCloseTime.Value) : string.Format("{0}LadleCloseTime = NULL", comma);
                comma = ",";
                strUpdate.Append(strSet);
            }
            if (_FinishedTime != _FinishedTime_ORIG)
            {
                strSet = _FinishedTime.HasValue ? string.Format(CultureInfo.InvariantCulture, "{0}FinishedTime = '{1:yyyy-MM-ddTHH:mm:ss.fff}'", comma, _FinishedTime.Value) : string.Format("{0}FinishedTime = NULL", comma);
                comma = ",";
                strUpdate.Append(strSet);
            }
            if (_IsDumped != _IsDumped_ORIG)
            {
                strSet = string.Format("{0}IsDumped = {1}", comma, _IsDumped ? 1 : 0);
                comma = ",";
                strUpdate.Append(strSet);
            }
            if (_ReladledToHeatId != _ReladledToHeatId_ORIG)
            {
                strSet = string.Format("{0}ReladledToHeatId = {1}", comma, _ReladledToHeatId?.ToString(CultureInfo.InvariantCulture) ?? "NULL");
                comma = ",";
                strUpdate.Append(strSet);
            }
            if (_ReladledFromHeatId != _ReladledFromHeatId_ORIG)
            {
                strSet = string.Format("{0}ReladledFromHeatId = {1}", comma, _ReladledFromHeatId?.ToString(CultureInfo.InvariantCulture) ?? "NULL");
                comma = ",";
                strUpdate.Append(strSet);
            }
            if (_StirPerformanceId != _StirPerformanceId_ORIG)
            {
                strSet = string.Format("{0}StirPerformanceId = {1}", comma, _StirPerformanceId?.ToString(CultureInfo.InvariantCulture) ?? "NULL");
                comma = ",";
                strUpdate.Append(strSet);
            }
            if (_LadleOpenTypeId != _LadleOpenTypeId_ORIG)
            {
                strSet = string.Format("{0}LadleOpenTypeId = {1}", comma, _LadleOpenTypeId?.ToString(CultureInfo.InvariantCulture) ?? "NULL");
                comma = ",";
                strUpdate.Append(strSet);
            }
            if (_StirMinutes1 != _StirMinutes1_ORIG)
            {
                strSet = string.Format("{0}StirMinutes1 = {1}", comma, _StirMinutes1?.ToString(CultureInfo.InvariantCulture) ?? "NULL");
                comma = ",";
                strUpdate.Append(strSet);
            }
            if (_StirMinutes2 != _StirMinutes2_ORIG)
            {
                strSet = string.Format("{0}StirMinutes2 = {1}", comma, _StirMinutes2?.ToString(CultureInfo.InvariantCulture) ?? "NULL");
                comma = ",";
                strUpdate.Append(strSet);
            }
            if (_LanceMinutes != _LanceMinutes_ORIG)
            {
                strSet = string.Format("{0}LanceMinutes = {1}", comma, _LanceMinutes?.ToString(CultureInfo.InvariantCulture) ?? "NULL");
                comma = ",";
                strUpdate.Append(strSet);
            }
            if (_ArcMinutes != _ArcMinutes_ORIG)
            {
                strSet = string.Format("{0}ArcMinutes = {1}", comma, _ArcMinutes?.ToString(CultureInfo.InvariantCulture) ?? "NULL");
                comma = ",";
                strUpdate.Append(strSet);
            }
            if (_TapTemperature != _TapTemperature_ORIG)
            {
                strSet = string.Format("{0}TapTemperature = {1}", comma, _TapTemperature?.ToString(CultureInfo.InvariantCulture) ?? "NULL");
                comma = ",";
                strUpdate.Append(strSet);
            }
            if (_ServiceLocationId != _ServiceLocationId_ORIG)
            {
                strSet = string.Format("{0}ServiceLocationId = {1}", comma, _ServiceLocationId?.ToString(CultureInfo.InvariantCulture) ?? "NULL");
                comma = ",";
                strUpdate.Append(strSet);
            }
            if (_SortOrder != _SortOrder_ORIG)
            {
                strSet = string.Format("{0}SortOrder = {1}", comma, _SortOrder?.ToString(CultureInfo.InvariantCulture) ?? "NULL");
                comma = ",";
                strUpdate.Append(strSet);
            }
            if (_LMFName != _LMFName_ORIG)
            {
                string sqlLMFName = LMFName;
                sqlLMFName = sqlLMFName?.Replace("'", "''");
                strSet = sqlLMFName == null ? string.Format("{0}LMFName = NULL", comma) : string.Format("{0}LMFName = '{1}'", comma, sqlLMFName);
                comma = ",";
                strUpdate.Append(strSet);
            }
            // A changed DrainHeat that is now null is sent as 0, because this path tests == true
            // like CreateInsert.
            if (_DrainHeat != _DrainHeat_ORIG)
            {
                strSet = string.Format("{0}DrainHeat = {1}", comma, ((_DrainHeat == true)?1:0));
                comma = ",";
                strUpdate.Append(strSet);
            }
            if (_DrainLadle != _DrainLadle_ORIG)
            {
                strSet = string.Format("{0}DrainLadle = {1}", comma, ((_DrainLadle == true) ? 1 : 0));
                comma = ",";
                strUpdate.Append(strSet);
            }
            if (_Hidden != _Hidden_ORIG)
            {
                strSet = string.Format("{0}Hidden = {1}", comma, _Hidden ? 1 : 0);
                comma = ",";
                strUpdate.Append(strSet);
            }
            if (_HeatStateId != _HeatStateId_ORIG)
            {
                strSet = string.Format("{0}HeatStateId = {1}", comma, _HeatStateId);
                comma = ",";
                strUpdate.Append(strSet);
            }
            if (_CasterName != _CasterName_ORIG)
            {
                string sqlCasterName = CasterName;
                sqlCasterName = sqlCasterName?.Replace("'", "''");
                strSet = sqlCasterName == null ? string.Format("{0}CasterName = NULL", comma) : string.Format("{0}CasterName = '{1}'", comma, sqlCasterName);
                comma = ",";
                strUpdate.Append(strSet);
            }
            if (_StirMinutes != _StirMinutes_ORIG)
            {
                strSet = string.Format("{0}StirMinutes = {1}", comma, _StirMinutes?.ToString(CultureInfo.InvariantCulture) ?? "NULL");
                comma = ",";
                strUpdate.Append(strSet);
            }
            if (_HoldMinutes != _HoldMinutes_ORIG)
            {
                strSet = string.Format("{0}HoldMinutes = {1}", comma, _HoldMinutes?.ToString(CultureInfo.InvariantCulture) ?? "NULL");
                comma = ",";
                strUpdate.Append(strSet);
            }
            if (_CastMinutes != _CastMinutes_ORIG)
            {
                strSet = string.Format("{0}CastMinutes = {1}", comma, _CastMinutes?.ToString(CultureInfo.InvariantCulture) ?? "NULL");
                comma = ",";
                strUpdate.Append(strSet);
            }
            strUpdate.Append(" ");
            // where is appended after a single space with no keyword added, so the caller supplies
            // the whole clause, for example WHERE HeatId = 42, unlike SelectMany and the static
            // Delete, which add WHERE themselves. The text is the statement's only filter: with an
            // empty string the SET list applies to every row of Heat.
            strUpdate.Append(where);
            // comma is non-empty only if at least one SET item was appended, so it serves as the
            // change marker here.
            if (comma.Length > 0)
            {
                recordFound = (database.ExecuteUpdate(strUpdate.ToString()) > 0);
            }
            return recordFound;
        }
        /// <summary>
        /// Chooses between Insert and Update by counting rows whose HeatId equals the current
        /// HeatId, not _HeatId_ORIG. With a count of 0, or no result row, it inserts, and when the
        /// result reports a valid identity it stores that as both HeatId and _HeatId_ORIG so later
        /// updates and deletes target the new row. Otherwise it runs Update(database) and returns
        /// an InsertResults built with 1 on success, or one built with no arguments on failure.
        /// </summary>
        public InsertResults InsertOrUpdate(Database database)
        {
            InsertResults insertResults = null;
            bool doInsert = true;
            StringBuilder strSelect = new StringBuilder();

            strSelect.Append(string.Format("SELECT COUNT(*) FROM Heat "));
            strSelect.Append(" WHERE ");
            strSelect.Append(string.Format(string.Format("HeatId = {0} ", HeatId)));

            DataTable data = database.ExecuteSelect(strSelect.ToString());
            if (data.Rows.Count > 0)
            {
                // Convert.ToInt32 accepts whichever numeric type the provider returns for
                // COUNT(*).
                doInsert = (Convert.ToInt32(data.Rows[0][0]) == 0);
            }

            if (doInsert == true)
            {
                insertResults = Insert(database);
                if (insertResults != null && insertResults.IdentityValid()) // Capture the updated Identity
                {
                    // The identity goes into the backing fields directly, so HeatIdDirty stays
                    // false and the next CreateUpdate does not send the key as a change.
                    _HeatId = insertResults.Identity32.Value;
                    _HeatId_ORIG = _HeatId;
                }
                if (insertResults != null && insertResults.RowCount > 0)
                {
                    dirty = false;
                }
            }
            else
            {
                // Update(database) also returns true when no column was flagged and no statement
                // ran, so an unchanged existing heat still reports success here.
                if (Update(database) == true)
                {
                insertResults = new InsertResults(1);
                    dirty = false;
                }
                else
                {
                    insertResults = new InsertResults();
                }
            }

            return insertResults;
        }
        /// <summary>
        /// Same as InsertOrUpdate(Database) but uses the remembered Database, throwing a plain
        /// Exception with the message SQLObject is null when there is none.
        /// </summary>
        public InsertResults InsertOrUpdate()
        {
            InsertResults insertResults = null;

            if (mySQLObject != null)
            {
                insertResults = InsertOrUpdate(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }

            return insertResults;
        }
        /// <summary>
        /// Builds a DELETE for this heat's key and never returns an empty string. Example: a row
        /// loaded as 42 whose HeatId was set to 43 but not saved gives DELETE FROM Heat  WHERE
        /// HeatId = 42, because _HeatId_ORIG is used unless it still holds Constants.UNDEFINEDINT.
        /// </summary>
        public string CreateDelete()
        {
            StringBuilder strDelete = new StringBuilder();

            strDelete.Append("DELETE FROM Heat ");
            string where = "";
            strDelete.Append(" WHERE ");
            where = string.Format("HeatId = {0}", _HeatId_ORIG != Constants.UNDEFINEDINT ? _HeatId_ORIG : _HeatId);
            strDelete.Append(where);

            return strDelete.ToString();
        }

        /// <summary>
        /// Always executes, since CreateDelete never returns empty text, and returns true when at
        /// least one row was removed. Fields, flags and markForDelete are left untouched, so the
        /// object still holds the deleted row's values.
        /// </summary>
        public bool Delete(Database database)
        {
            bool recordDeleted = true;
            string strDelete = CreateDelete();

            if (strDelete.Length > 0)
            {
                recordDeleted = database.ExecuteDelete(strDelete) > 0;
                }

            return recordDeleted;
        }
        /// <summary>
        /// Same as Delete(Database) but uses the remembered Database, throwing a plain Exception
        /// with the message SQLObject is null when there is none.
        /// </summary>
        public bool Delete()
        {
            bool recordDeleted = false;

            if (mySQLObject != null)
            {
                recordDeleted = this.Delete(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }

            return recordDeleted;
        }
        /// <summary>
        /// Deletes every row matching the caller's condition, which goes after WHERE and is
        /// therefore passed without the keyword. Example: HeatStateId = 5 gives DELETE FROM Heat
        /// WHERE HeatStateId = 5. Returns true when at least one row was removed.
        /// </summary>
        public static bool Delete(Database database, string where)
        {
            bool recordDeleted = true;
            string strDelete = string.Format("DELETE FROM Heat WHERE {0}", where);

            if (strDelete.Length > 0)
            {
                recordDeleted = database.ExecuteDelete(strDelete) > 0;
            }
            return recordDeleted;
        }
        /// <summary>
        /// Instance form of the static overload. It only borrows the remembered Database; this
        /// object's own values play no part in which rows are deleted.
        /// </summary>
        public bool Delete(string where)
        {
            bool recordDeleted = false;

            if (mySQLObject != null)
            {
                recordDeleted = Delete(mySQLObject, where);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }

            return recordDeleted;
        }
    }
}
