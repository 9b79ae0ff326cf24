/*
 * Holds one row of the vSequence view in memory and turns changes to it into SQL text, which it
 * runs through a CommonLibrary Database object. Rows come in through the DataRow constructors,
 * which use ResolveColumns and GetAlias to find the column for each field. They also come in
 * through SelectOne and SelectMany, which attach the Database so the parameterless save and delete
 * overloads can run. Each field keeps a current value, an _ORIG copy of the last loaded or saved
 * value, and a per-field dirty flag that its setter raises. CreateInsert and CreateUpdate build
 * statements from the dirty flags, while Update(database, where) compares current values with
 * their _ORIG copies. A successful Insert or UpdateNoWhereClause clears the flags and moves _ORIG
 * forward, and ResetRecord copies _ORIG back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Data.SqlClient;
using CommonLibrary.Database;
using CommonLibrary;

namespace SYTENEX.REF.Models
{
    /// <summary>
    /// Instances start empty, wrap a Database, copy another instance, or load from a DataRow. Only
    /// the constructors and the save methods write the _ORIG fields. The public setters write the
    /// current values and the dirty flags.
    /// </summary>
    public class vSequence
    {
        /// <summary>
        /// Equals the 50 that the SequenceName setter passes to Left. The setter uses the literal
        /// number, so changing this constant alone does not change what the setter stores.
        /// </summary>
        public static readonly int SequenceNameMaxLength = 50;
        /// <summary>
        /// Equals the 4 that the CasterName setter passes to Left.
        /// </summary>
        public static readonly int CasterNameMaxLength = 4;
        /// <summary>
        /// The FirstHeatName and LastHeatName setters both pass 50 to Left, the same as this
        /// constant and LastHeatNameMaxLength.
        /// </summary>
        public static readonly int FirstHeatNameMaxLength = 50;
        public static readonly int LastHeatNameMaxLength = 50;
        /// <summary>
        /// The Components setter passes the same -1 to Left. What a negative count does is decided
        /// inside Left.
        /// </summary>
        public static readonly int ComponentsMaxLength = -1;

        /// <summary>
        /// Record-level change flag. Every setter raises it, and CreateUpdate reads it before it
        /// looks at the per-field flags.
        /// </summary>
        private bool dirty;
        /// <summary>
        /// Flag set by the caller and carried with the record. ResetRecord clears it, and the copy
        /// constructor does not copy it.
        /// </summary>
        private bool markForDelete;
        /// <summary>
        /// Connection used by the parameterless Insert, UpdateNoWhereClause,
        /// InsertOrUpdateNoWhereClause, DeleteNoWhereClause and Delete(string). It stays null after
        /// the default and DataRow-only constructors unless SelectOne or SelectMany set it. Those
        /// overloads throw when it is null.
        /// </summary>
        private Database mySQLObject;

        /// <summary>
        /// Each XDirty flag means the setter for X ran since the last load, successful save or
        /// ResetRecord, even if it stored the same value as before. CreateInsert and CreateUpdate
        /// emit only the columns whose flag is set.
        /// </summary>
        private bool SequenceIdDirty;
        /// <summary>
        /// Each backing field X is paired with X_ORIG, the value as last loaded or saved.
        /// Update(database, where) emits a column only where X differs from X_ORIG, and ResetRecord
        /// copies X_ORIG back into X.
        /// </summary>
        private String _SequenceName;
        private String _SequenceName_ORIG;
        private bool SequenceNameDirty;
        /// <summary>
        /// Nullable fields start as null. CreateInsert leaves a field out until its setter runs,
        /// and after that it writes null if the field is still null.
        /// </summary>
        private int? _CasterCode;
        private int? _CasterCode_ORIG;
        private bool CasterCodeDirty;
        private String _CasterName;
        private String _CasterName_ORIG;
        private bool CasterNameDirty;
        private bool TundishIdDirty;
        /// <summary>
        /// Date-time fields are written to SQL as quoted text in the invariant pattern
        /// yyyy-MM-dd'T'HH:mm:ss.fff. The text carries no offset or Kind, and anything finer than
        /// milliseconds is dropped.
        /// </summary>
        private DateTime? _StopperRodOpen;
        private DateTime? _StopperRodOpen_ORIG;
        private bool StopperRodOpenDirty;
        private DateTime? _StopperRodClose;
        private DateTime? _StopperRodClose_ORIG;
        private bool StopperRodCloseDirty;
        private DateTime? _DeskullTime;
        private DateTime? _DeskullTime_ORIG;
        private bool DeskullTimeDirty;
        /// <summary>
        /// Decimal fields are rendered with the invariant culture, so 2.5 is written as 2.5 even
        /// when the current culture uses a comma as the decimal separator.
        /// </summary>
        private decimal? _HoldMinutes;
        private decimal? _HoldMinutes_ORIG;
        private bool HoldMinutesDirty;
        private int? _TundishCar;
        private int? _TundishCar_ORIG;
        private bool TundishCarDirty;
        private decimal? _SkullWeight;
        private decimal? _SkullWeight_ORIG;
        private bool SkullWeightDirty;
        private decimal? _SlagDepth;
        private decimal? _SlagDepth_ORIG;
        private bool SlagDepthDirty;
        private int? _MandrelUsed;
        private int? _MandrelUsed_ORIG;
        private bool MandrelUsedDirty;
        private int? _Heats;
        private int? _Heats_ORIG;
        private bool HeatsDirty;
        private bool SequenceStateIdDirty;
        private int? _FirstHeatId;
        private int? _FirstHeatId_ORIG;
        private bool FirstHeatIdDirty;
        private int? _LastHeatId;
        private int? _LastHeatId_ORIG;
        private bool LastHeatIdDirty;
        private DateTime? _AimDeskullTime;
        private DateTime? _AimDeskullTime_ORIG;
        private bool AimDeskullTimeDirty;
        private String _FirstHeatName;
        private String _FirstHeatName_ORIG;
        private bool FirstHeatNameDirty;
        private String _LastHeatName;
        private String _LastHeatName_ORIG;
        private bool LastHeatNameDirty;
        private int? _TaskGroupInstanceId;
        private int? _TaskGroupInstanceId_ORIG;
        private bool TaskGroupInstanceIdDirty;
        private String _Components;
        private String _Components_ORIG;
        private bool ComponentsDirty;
        private DateTime? _PreviousDeskullTime;
        private DateTime? _PreviousDeskullTime_ORIG;
        private bool PreviousDeskullTimeDirty;
        private int? _FromDeskullTimeToDryVibe;
        private int? _FromDeskullTimeToDryVibe_ORIG;
        private bool FromDeskullTimeToDryVibeDirty;

        /// <summary>
        /// Field names in the exact order in which ResolveColumns expects to find them as a run of
        /// consecutive table columns. Each entry is also the key the DataRow constructors look up
        /// in the column map. Renaming or reordering an entry therefore changes which source column
        /// a field is read from.
        /// </summary>
        private String[] ColumnNames = {
            "SequenceId"
            , "SequenceName"
            , "CasterCode"
            , "CasterName"
            , "TundishId"
            , "StopperRodOpen"
            , "StopperRodClose"
            , "DeskullTime"
            , "HoldMinutes"
            , "TundishCar"
            , "SkullWeight"
            , "SlagDepth"
            , "MandrelUsed"
            , "Heats"
            , "SequenceStateId"
            , "FirstHeatId"
            , "LastHeatId"
            , "AimDeskullTime"
            , "FirstHeatName"
            , "LastHeatName"
            , "TaskGroupInstanceId"
            , "Components"
            , "PreviousDeskullTime"
            , "FromDeskullTimeToDryVibe"
        };

        /// <summary>
        /// The three non-nullable int fields start at Constants.UNDEFINEDINT in both their current
        /// and _ORIG copies. Update(database, where) skips them until a setter changes the current
        /// value, and a DataRow without their column leaves them at this starting value.
        /// </summary>
        private int _SequenceId = Constants.UNDEFINEDINT;
        private int _SequenceId_ORIG = Constants.UNDEFINEDINT;
        private int _TundishId = Constants.UNDEFINEDINT;
        private int _TundishId_ORIG = Constants.UNDEFINEDINT;
        private int _SequenceStateId = Constants.UNDEFINEDINT;
        private int _SequenceStateId_ORIG = Constants.UNDEFINEDINT;

        /// <summary>
        /// Cleared by ResetRecord, by a successful Insert or UpdateNoWhereClause, and by a
        /// successful InsertOrUpdateNoWhereClause. Update(database, where) leaves it set, and
        /// CreateUpdate recalculates it.
        /// </summary>
        public bool Dirty
        {
            get { return dirty; }
        }

        public bool MarkForDelete
        {
            get { return markForDelete; }
            set { markForDelete = value; }
        }

        public int SequenceId
        {
            get { return _SequenceId; }
            // Raises both the record flag and the field flag without comparing with the old value.
            // Assigning the value the field already holds still makes CreateInsert and
            // CreateUpdate include the column.
            set { _SequenceId = value; dirty = true; SequenceIdDirty = true; }
        }

        public String SequenceName
        {
            get { return  _SequenceName ; }
            set { 
                
                // Stores whatever Left returns for 50. Left is called as an extension method on
                // value, so a null assignment reaches Left itself instead of failing at this call
                // site.
                _SequenceName = value.Left(50); dirty = true; SequenceNameDirty = true;
             }
        }

        public int? CasterCode
        {
            get { return  _CasterCode ; }
            // Nullable setter: null is stored and flagged like any other value, and CreateUpdate
            // then writes CasterCode = NULL.
            set {  _CasterCode = value; dirty = true; CasterCodeDirty = true;
             }
        }

        public String CasterName
        {
            get { return  _CasterName ; }
            set { 
                
                // Uses 4, the same as CasterNameMaxLength. CreateInsert and CreateUpdate later
                // quote the stored text and double any single quotes in it.
                _CasterName = value.Left(4); dirty = true; CasterNameDirty = true;
             }
        }

        public int TundishId
        {
            get { return _TundishId; }
            // Non-nullable like SequenceId. The DataRow constructors read it with Field<Int32>, so
            // it never holds null.
            set { _TundishId = value; dirty = true; TundishIdDirty = true; }
        }

        public DateTime? StopperRodOpen
        {
            get { return  _StopperRodOpen ; }
            // Date setters store the value unchanged. Their milliseconds-only precision applies
            // only when the SQL text is built.
            set {  _StopperRodOpen = value; dirty = true; StopperRodOpenDirty = true;
             }
        }

        public DateTime? StopperRodClose
        {
            get { return  _StopperRodClose ; }
            set {  _StopperRodClose = value; dirty = true; StopperRodCloseDirty = true;
             }
        }

        public DateTime? DeskullTime
        {
            get { return  _DeskullTime ; }
            set {  _DeskullTime = value; dirty = true; DeskullTimeDirty = true;
             }
        }

        public decimal? HoldMinutes
        {
            get { return  _HoldMinutes ; }
            // No range check is made here: any decimal, negative values included, is stored and
            // later written as it is.
            set {  _HoldMinutes = value; dirty = true; HoldMinutesDirty = true;
             }
        }

        public int? TundishCar
        {
            get { return  _TundishCar ; }
            set {  _TundishCar = value; dirty = true; TundishCarDirty = true;
             }
        }

        public decimal? SkullWeight
        {
            get { return  _SkullWeight ; }
            set {  _SkullWeight = value; dirty = true; SkullWeightDirty = true;
             }
        }

        public decimal? SlagDepth
        {
            get { return  _SlagDepth ; }
            set {  _SlagDepth = value; dirty = true; SlagDepthDirty = true;
             }
        }

        public int? MandrelUsed
        {
            get { return  _MandrelUsed ; }
            set {  _MandrelUsed = value; dirty = true; MandrelUsedDirty = true;
             }
        }

        public int? Heats
        {
            get { return  _Heats ; }
            set {  _Heats = value; dirty = true; HeatsDirty = true;
             }
        }

        public int SequenceStateId
        {
            get { return _SequenceStateId; }
            // Cannot be null. A DBNull in its source column makes the DataRow constructors throw
            // before any value reaches this field.
            set { _SequenceStateId = value; dirty = true; SequenceStateIdDirty = true; }
        }

        public int? FirstHeatId
        {
            get { return  _FirstHeatId ; }
            // No check ties FirstHeatId to LastHeatId or to the heat names. Each is stored and
            // flagged on its own.
            set {  _FirstHeatId = value; dirty = true; FirstHeatIdDirty = true;
             }
        }

        public int? LastHeatId
        {
            get { return  _LastHeatId ; }
            set {  _LastHeatId = value; dirty = true; LastHeatIdDirty = true;
             }
        }

        public DateTime? AimDeskullTime
        {
            get { return  _AimDeskullTime ; }
            set {  _AimDeskullTime = value; dirty = true; AimDeskullTimeDirty = true;
             }
        }

        public String FirstHeatName
        {
            get { return  _FirstHeatName ; }
            set { 
                
                // FirstHeatName and LastHeatName both pass through Left with 50 before they are
                // stored.
                _FirstHeatName = value.Left(50); dirty = true; FirstHeatNameDirty = true;
             }
        }

        public String LastHeatName
        {
            get { return  _LastHeatName ; }
            set { 
                
                _LastHeatName = value.Left(50); dirty = true; LastHeatNameDirty = true;
             }
        }

        public int? TaskGroupInstanceId
        {
            get { return  _TaskGroupInstanceId ; }
            set {  _TaskGroupInstanceId = value; dirty = true; TaskGroupInstanceIdDirty = true;
             }
        }

        public String Components
        {
            get { return  _Components ; }
            set { 
                
                // Passes -1 to Left, the same value as ComponentsMaxLength. The result is what
                // CreateInsert and CreateUpdate quote.
                _Components = value.Left(-1); dirty = true; ComponentsDirty = true;
             }
        }

        public DateTime? PreviousDeskullTime
        {
            get { return  _PreviousDeskullTime ; }
            // Stored independently of DeskullTime and AimDeskullTime. Setting one never changes
            // the others.
            set {  _PreviousDeskullTime = value; dirty = true; PreviousDeskullTimeDirty = true;
             }
        }

        public int? FromDeskullTimeToDryVibe
        {
            get { return  _FromDeskullTimeToDryVibe ; }
            set {  _FromDeskullTimeToDryVibe = value; dirty = true; FromDeskullTimeToDryVibeDirty = true;
             }
        }


        /// <summary>
        /// Discards unsaved edits by copying each _ORIG value back and clearing its field flag,
        /// then clears the record flag and markForDelete. After a DataRow load this restores the
        /// loaded values, and after a successful Insert or UpdateNoWhereClause it restores the
        /// values just written. Update(database, where) does not move _ORIG forward, so this method
        /// also reverts its changes in memory.
        /// </summary>
        public void ResetRecord()
        {
            // The non-nullable ints go back to their loaded value, or to Constants.UNDEFINEDINT if
            // they were never loaded.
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

            // Cleared last so the record reads as unchanged. A CreateUpdate call made next returns
            // an empty string.
            dirty = false;
            markForDelete = false;
        }

        /// <summary>
        /// Maps each name in ColumnNames to the source column it is read from. If the table has
        /// more columns than ColumnNames, it looks for consecutive columns whose names start, in
        /// order, with the aliased names, and uses their real names. This lets a wider result with
        /// extra or suffixed columns load. Otherwise each name maps to its alias, or to itself. The
        /// returned dictionary holds one entry per name in ColumnNames.
        /// </summary>
        public Dictionary<String, String> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
        {
            string sAlias = "";
            Dictionary<String, String> tableColumns = new Dictionary<string, string>();

            // The test is strictly greater, so a table with exactly 24 columns skips the scan and
            // uses the mapping by name below.
            if (sourceRow.Table.Columns.Count > ColumnNames.Length)
            {
                int ixT = 0;
                int tColumns = sourceRow.Table.Columns.Count;

                int ixC = 0;
                int cColumns = ColumnNames.Length;

                // ixT walks the table columns and ixC walks ColumnNames. The loop stops when the
                // table runs out or when every name has matched in one unbroken run.
                while (ixT < tColumns && ixC < cColumns)
                {
                    // Determine our value using aliases
                    sAlias = GetAlias(aliases, ColumnNames[ixC]);

                    // Uses StartsWith instead of equality, so a column such as SequenceIdX still
                    // matches SequenceId. Within a run, the first column that begins with the
                    // alias is the one taken.
                    if (sourceRow.Table.Columns[ixT].ColumnName.StartsWith(sAlias))
                    {
                        // Records the real column name for this field and moves both cursors
                        // forward to continue the run.
                        tableColumns.Add(ColumnNames[ixC], sourceRow.Table.Columns[ixT].ColumnName);
                        ++ixT;
                        ++ixC;
                    }
                    else
                    {
                        // A mismatch restarts the run at the first name, but the table cursor
                        // moves only if the run was empty. After a broken run the same column is
                        // retried as a possible start, and columns the broken run consumed are not
                        // revisited. Example with columns [X, SequenceId, SequenceName, ... all 24
                        // in order]: X fails while ixC is 0, so ixT moves to 1, then 24 matches
                        // bring ixC to 24.
                        if (ixC == 0) ++ixT;
                        ixC = 0;
                        tableColumns.Clear();
                    }
                }

                // A run cut off by the end of the table leaves ixC below 24. The partial map is
                // dropped so the fallback below applies.
                if (ixC != cColumns)
                {
                    tableColumns.Clear();
                }
            }

            // Fallback used when the scan was skipped or failed. For example, with aliases
            // [("Heats", "HeatCount")], Heats maps to HeatCount and every other name maps to
            // itself.
            if (tableColumns.Count == 0)
            {
                foreach(String sC in  ColumnNames)
                {
                    tableColumns.Add(sC, GetAlias(aliases, sC));
                }
            }

            return tableColumns;
        }

        /// <summary>
        /// Returns the Item2 of the first tuple whose Item1 equals columnName under the
        /// case-sensitive string ==. It returns columnName unchanged when aliases is null or has no
        /// matching tuple. It is static, so it can be called without an instance.
        /// </summary>
        public static String GetAlias(Tuple<string, string>[] aliases, String columnName)
        {
            if (aliases != null)
            {
                var sAlias = Array.Find(
                aliases,
                  element => element.Item1 == columnName);
                // A null tuple inside aliases would make element.Item1 throw inside the predicate.
                columnName = sAlias is null ? columnName : sAlias.Item2;
            }
            return columnName;
        }

        /// <summary>Initializes a new instance of the class with default values.</summary>
        public vSequence()
        {
        }

        /// <summary>Initializes a new instance of the class with the specified database object.</summary>
        /// <param name="database">An object of the Database class that wraps a database connection.</param>
        public vSequence(Database database)
        {
            // Only attaches the connection and leaves every field at its default. A first
            // CreateInsert then lists just the columns whose setters are called afterwards.
            mySQLObject = database;
        }

        /// <summary>Initializes a new instance of the class with the specified source object.</summary>
        /// <param name="source">An object of the vSequence class.</param>
        public vSequence(vSequence source)
        {
            // Reads the source through its public getters and uses each value as both the current
            // and the _ORIG copy. The copy starts clean: no field flag is set even if the source
            // had unsaved edits, and Dirty is false. markForDelete is not carried over. source
            // must not be null.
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
            // Takes the source's Database so the parameterless save methods work on the copy.
            mySQLObject = source.mySQLObject;
        }


        /// <summary>Initializes a new instance of the class with the specified DataRow and alias.</summary>
        /// 
        /// <param name="sourceRow">An object of the class containing the record information..</param>
        /// <param name="aliases">An tuple of aliases types and column names for the fields.</param>
        public vSequence(DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            // Fills fields from sourceRow through the map from ResolveColumns. When no aliases are
            // passed, the params array is empty and names are matched as they are. No field flag
            // is raised and each _ORIG copy equals the loaded value, so a freshly loaded record
            // yields no UPDATE until a setter runs.
            Dictionary<String, String> sourceColumns = new Dictionary<string, string>();
            String sMapToColumn = "";

            // ResolveColumns reads only ColumnNames, and field initializers run before this
            // constructor body, so the array is already filled.
            sourceColumns = ResolveColumns(sourceRow, aliases);
            if (!(sourceColumns is null))
            {
                // Every name in ColumnNames is a key in the map, so TryGetValue finds a column
                // name. The Columns indexer returns null when the table has no column of that
                // name, and the field then keeps its default.
                sourceColumns.TryGetValue("SequenceId", out sMapToColumn);
                if (sourceRow.Table.Columns[sMapToColumn] != null)
                {
                    // Field<Int32> throws when the value is DBNull. The SequenceId, TundishId and
                    // SequenceStateId columns must therefore hold a value whenever they are
                    // present.
                    _SequenceId = sourceRow.Field<Int32>(sMapToColumn);
                }
                // _ORIG is set even when the column was absent. Both copies then hold the starting
                // value, and Update(database, where) skips the field.
                _SequenceId_ORIG = _SequenceId;
                sourceColumns.TryGetValue("SequenceName", out sMapToColumn);
                if (sourceRow.Table.Columns[sMapToColumn] != null)
                {
                    // Values are written to the backing fields, not through the setters, so
                    // loading applies no Left call and raises no flag.
                    _SequenceName = sourceRow.Field<String>(sMapToColumn);
                }
                _SequenceName_ORIG = _SequenceName;
                sourceColumns.TryGetValue("CasterCode", out sMapToColumn);
                if (sourceRow.Table.Columns[sMapToColumn] != null)
                {
                    // Field<Int32?> turns DBNull into null instead of throwing.
                    _CasterCode = sourceRow.Field<Int32?>(sMapToColumn);
                }
                _CasterCode_ORIG = _CasterCode;
                sourceColumns.TryGetValue("CasterName", out sMapToColumn);
                if (sourceRow.Table.Columns[sMapToColumn] != null)
                {
                    _CasterName = sourceRow.Field<String>(sMapToColumn);
                }
                _CasterName_ORIG = _CasterName;
                sourceColumns.TryGetValue("TundishId", out sMapToColumn);
                if (sourceRow.Table.Columns[sMapToColumn] != null)
                {
                    _TundishId = sourceRow.Field<Int32>(sMapToColumn);
                }
                _TundishId_ORIG = _TundishId;
                sourceColumns.TryGetValue("StopperRodOpen", out sMapToColumn);
                if (sourceRow.Table.Columns[sMapToColumn] != null)
                {
                    _StopperRodOpen = sourceRow.Field<DateTime?>(sMapToColumn);
                }
                _StopperRodOpen_ORIG = _StopperRodOpen;
                sourceColumns.TryGetValue("StopperRodClose", out sMapToColumn);
                if (sourceRow.Table.Columns[sMapToColumn] != null)
                {
                    _StopperRodClose = sourceRow.Field<DateTime?>(sMapToColumn);
                }
                _StopperRodClose_ORIG = _StopperRodClose;
                sourceColumns.TryGetValue("DeskullTime", out sMapToColumn);
                if (sourceRow.Table.Columns[sMapToColumn] != null)
                {
                    _DeskullTime = sourceRow.Field<DateTime?>(sMapToColumn);
                }
                _DeskullTime_ORIG = _DeskullTime;
                sourceColumns.TryGetValue("HoldMinutes", out sMapToColumn);
                if (sourceRow.Table.Columns[sMapToColumn] != null)
                {
                    // Field<Decimal?> needs the stored value to be a decimal. A column of another
                    // numeric type, such as double, raises an InvalidCastException.
                    _HoldMinutes = sourceRow.Field<Decimal?>(sMapToColumn);
                }
                _HoldMinutes_ORIG = _HoldMinutes;
                sourceColumns.TryGetValue("TundishCar", out sMapToColumn);
                if (sourceRow.Table.Columns[sMapToColumn] != null)
                {
                    _TundishCar = sourceRow.Field<Int32?>(sMapToColumn);
                }
                _TundishCar_ORIG = _TundishCar;
                sourceColumns.TryGetValue("SkullWeight", out sMapToColumn);
                if (sourceRow.Table.Columns[sMapToColumn] != null)
                {
                    _SkullWeight = sourceRow.Field<Decimal?>(sMapToColumn);
                }
                _SkullWeight_ORIG = _SkullWeight;
                sourceColumns.TryGetValue("SlagDepth", out sMapToColumn);
                if (sourceRow.Table.Columns[sMapToColumn] != null)
                {
                    _SlagDepth = sourceRow.Field<Decimal?>(sMapToColumn);
                }
                _SlagDepth_ORIG = _SlagDepth;
                sourceColumns.TryGetValue("MandrelUsed", out sMapToColumn);
                if (sourceRow.Table.Columns[sMapToColumn] != null)
                {
                    _MandrelUsed = sourceRow.Field<Int32?>(sMapToColumn);
                }
                _MandrelUsed_ORIG = _MandrelUsed;
                sourceColumns.TryGetValue("Heats", out sMapToColumn);
                if (sourceRow.Table.Columns[sMapToColumn] != null)
                {
                    _Heats = sourceRow.Field<Int32?>(sMapToColumn);
                }
                _Heats_ORIG = _Heats;
                sourceColumns.TryGetValue("SequenceStateId", out sMapToColumn);
                if (sourceRow.Table.Columns[sMapToColumn] != null)
                {
                    _SequenceStateId = sourceRow.Field<Int32>(sMapToColumn);
                }
                _SequenceStateId_ORIG = _SequenceStateId;
                sourceColumns.TryGetValue("FirstHeatId", out sMapToColumn);
                if (sourceRow.Table.Columns[sMapToColumn] != null)
                {
                    _FirstHeatId = sourceRow.Field<Int32?>(sMapToColumn);
                }
                _FirstHeatId_ORIG = _FirstHeatId;
                sourceColumns.TryGetValue("LastHeatId", out sMapToColumn);
                if (sourceRow.Table.Columns[sMapToColumn] != null)
                {
                    _LastHeatId = sourceRow.Field<Int32?>(sMapToColumn);
                }
                _LastHeatId_ORIG = _LastHeatId;
                sourceColumns.TryGetValue("AimDeskullTime", out sMapToColumn);
                if (sourceRow.Table.Columns[sMapToColumn] != null)
                {
                    _AimDeskullTime = sourceRow.Field<DateTime?>(sMapToColumn);
                }
                _AimDeskullTime_ORIG = _AimDeskullTime;
                sourceColumns.TryGetValue("FirstHeatName", out sMapToColumn);
                if (sourceRow.Table.Columns[sMapToColumn] != null)
                {
                    _FirstHeatName = sourceRow.Field<String>(sMapToColumn);
                }
                _FirstHeatName_ORIG = _FirstHeatName;
                sourceColumns.TryGetValue("LastHeatName", out sMapToColumn);
                if (sourceRow.Table.Columns[sMapToColumn] != null)
                {
                    _LastHeatName = sourceRow.Field<String>(sMapToColumn);
                }
                _LastHeatName_ORIG = _LastHeatName;
                sourceColumns.TryGetValue("TaskGroupInstanceId", out sMapToColumn);
                if (sourceRow.Table.Columns[sMapToColumn] != null)
                {
                    _TaskGroupInstanceId = sourceRow.Field<Int32?>(sMapToColumn);
                }
                _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
                sourceColumns.TryGetValue("Components", out sMapToColumn);
                if (sourceRow.Table.Columns[sMapToColumn] != null)
                {
                    // Components is read in full, because loading bypasses the setter and its Left
                    // call.
                    _Components = sourceRow.Field<String>(sMapToColumn);
                }
                _Components_ORIG = _Components;
                sourceColumns.TryGetValue("PreviousDeskullTime", out sMapToColumn);
                if (sourceRow.Table.Columns[sMapToColumn] != null)
                {
                    _PreviousDeskullTime = sourceRow.Field<DateTime?>(sMapToColumn);
                }
                _PreviousDeskullTime_ORIG = _PreviousDeskullTime;
                sourceColumns.TryGetValue("FromDeskullTimeToDryVibe", out sMapToColumn);
                if (sourceRow.Table.Columns[sMapToColumn] != null)
                {
                    _FromDeskullTimeToDryVibe = sourceRow.Field<Int32?>(sMapToColumn);
                }
                // Last field. From here the object matches the row and Dirty is false.
                _FromDeskullTimeToDryVibe_ORIG = _FromDeskullTimeToDryVibe;
            }
        }

        /// <summary>Initializes a new instance of the class with the specified DataRow and alias.</summary>
        /// 
        /// <param name="database">An object of the Database class that wraps a database connection.</param>
        /// <param name="sourceRow">An object of the class containing the record information..</param>
        /// <param name="aliases">An tuple of aliases types and column names for the fields.</param>
        public vSequence(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            // Same loading as the DataRow-only constructor, and it also attaches database. The
            // parameterless save methods then work without SelectOne or SelectMany.
            Dictionary<String, String> sourceColumns = new Dictionary<string, string>();
            String sMapToColumn = "";

            sourceColumns = ResolveColumns(sourceRow, aliases);
            if (!(sourceColumns is null))
            {
                // ResolveColumns returns its dictionary on every path, so the connection is
                // attached whenever this constructor runs.
                mySQLObject = database;

                // These field reads mirror the DataRow-only constructor one for one. A change to
                // any loading rule has to be made in both constructors.
                sourceColumns.TryGetValue("SequenceId", out sMapToColumn);
                if (sourceRow.Table.Columns[sMapToColumn] != null)
                {
                    // Same non-null requirement as in the other DataRow constructor applies to the
                    // three Int32 fields.
                    _SequenceId = sourceRow.Field<Int32>(sMapToColumn);
                }
                _SequenceId_ORIG = _SequenceId;
                sourceColumns.TryGetValue("SequenceName", out sMapToColumn);
                if (sourceRow.Table.Columns[sMapToColumn] != null)
                {
                    _SequenceName = sourceRow.Field<String>(sMapToColumn);
                }
                _SequenceName_ORIG = _SequenceName;
                sourceColumns.TryGetValue("CasterCode", out sMapToColumn);
                if (sourceRow.Table.Columns[sMapToColumn] != null)
                {
                    _CasterCode = sourceRow.Field<Int32?>(sMapToColumn);
                }
                _CasterCode_ORIG = _CasterCode;
                sourceColumns.TryGetValue("CasterName", out sMapToColumn);
                if (sourceRow.Table.Columns[sMapToColumn] != null)
                {
                    _CasterName = sourceRow.Field<String>(sMapToColumn);
                }
                _CasterName_ORIG = _CasterName;
                sourceColumns.TryGetValue("TundishId", out sMapToColumn);
                if (sourceRow.Table.Columns[sMapToColumn] != null)
                {
                    _TundishId = sourceRow.Field<Int32>(sMapToColumn);
                }
                _TundishId_ORIG = _TundishId;
                sourceColumns.TryGetValue("StopperRodOpen", out sMapToColumn);
                if (sourceRow.Table.Columns[sMapToColumn] != null)
                {
                    _StopperRodOpen = sourceRow.Field<DateTime?>(sMapToColumn);
                }
                _StopperRodOpen_ORIG = _StopperRodOpen;
                sourceColumns.TryGetValue("StopperRodClose", out sMapToColumn);
                if (sourceRow.Table.Columns[sMapToColumn] != null)
                {
                    _StopperRodClose = sourceRow.Field<DateTime?>(sMapToColumn);
                }
                _StopperRodClose_ORIG = _StopperRodClose;
                sourceColumns.TryGetValue("DeskullTime", out sMapToColumn);
                if (sourceRow.Table.Columns[sMapToColumn] != null)
                {
                    _DeskullTime = sourceRow.Field<DateTime?>(sMapToColumn);
                }
                _DeskullTime_ORIG = _DeskullTime;
                sourceColumns.TryGetValue("HoldMinutes", out sMapToColumn);
                if (sourceRow.Table.Columns[sMapToColumn] != null)
                {
                    _HoldMinutes = sourceRow.Field<Decimal?>(sMapToColumn);
                }
                _HoldMinutes_ORIG = _HoldMinutes;
                sourceColumns.TryGetValue("TundishCar", out sMapToColumn);
                if (sourceRow.Table.Columns[sMapToColumn] != null)
                {
                    _TundishCar = sourceRow.Field<Int32?>(sMapToColumn);
                }
                _TundishCar_ORIG = _TundishCar;
                sourceColumns.TryGetValue("SkullWeight", out sMapToColumn);
                if (sourceRow.Table.Columns[sMapToColumn] != null)
                {
                    _SkullWeight = sourceRow.Field<Decimal?>(sMapToColumn);
                }
                _SkullWeight_ORIG = _SkullWeight;
                sourceColumns.TryGetValue("SlagDepth", out sMapToColumn);
                if (sourceRow.Table.Columns[sMapToColumn] != null)
                {
                    _SlagDepth = sourceRow.Field<Decimal?>(sMapToColumn);
                }
                _SlagDepth_ORIG = _SlagDepth;
                sourceColumns.TryGetValue("MandrelUsed", out sMapToColumn);
                if (sourceRow.Table.Columns[sMapToColumn] != null)
                {
                    _MandrelUsed = sourceRow.Field<Int32?>(sMapToColumn);
                }
                _MandrelUsed_ORIG = _MandrelUsed;
                sourceColumns.TryGetValue("Heats", out sMapToColumn);
                if (sourceRow.Table.Columns[sMapToColumn] != null)
                {
                    _Heats = sourceRow.Field<Int32?>(sMapToColumn);
                }
                _Heats_ORIG = _Heats;
                sourceColumns.TryGetValue("SequenceStateId", out sMapToColumn);
                if (sourceRow.Table.Columns[sMapToColumn] != null)
                {
                    _SequenceStateId = sourceRow.Field<Int32>(sMapToColumn);
                }
                _SequenceStateId_ORIG = _SequenceStateId;
                sourceColumns.TryGetValue("FirstHeatId", out sMapToColumn);
                if (sourceRow.Table.Columns[sMapToColumn] != null)
                {
                    _FirstHeatId = sourceRow.Field<Int32?>(sMapToColumn);
                }
                _FirstHeatId_ORIG = _FirstHeatId;
                sourceColumns.TryGetValue("LastHeatId", out sMapToColumn);
                if (sourceRow.Table.Columns[sMapToColumn] != null)
                {
                    _LastHeatId = sourceRow.Field<Int32?>(sMapToColumn);
                }
                _LastHeatId_ORIG = _LastHeatId;
                sourceColumns.TryGetValue("AimDeskullTime", out sMapToColumn);
                if (sourceRow.Table.Columns[sMapToColumn] != null)
                {
                    _AimDeskullTime = sourceRow.Field<DateTime?>(sMapToColumn);
                }
                _AimDeskullTime_ORIG = _AimDeskullTime;
                sourceColumns.TryGetValue("FirstHeatName", out sMapToColumn);
                if (sourceRow.Table.Columns[sMapToColumn] != null)
                {
                    _FirstHeatName = sourceRow.Field<String>(sMapToColumn);
                }
                _FirstHeatName_ORIG = _FirstHeatName;
                sourceColumns.TryGetValue("LastHeatName", out sMapToColumn);
                if (sourceRow.Table.Columns[sMapToColumn] != null)
                {
                    _LastHeatName = sourceRow.Field<String>(sMapToColumn);
                }
                _LastHeatName_ORIG = _LastHeatName;
                sourceColumns.TryGetValue("TaskGroupInstanceId", out sMapToColumn);
                if (sourceRow.Table.Columns[sMapToColumn] != null)
                {
                    _TaskGroupInstanceId = sourceRow.Field<Int32?>(sMapToColumn);
                }
                _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
                sourceColumns.TryGetValue("Components", out sMapToColumn);
                if (sourceRow.Table.Columns[sMapToColumn] != null)
                {
                    _Components = sourceRow.Field<String>(sMapToColumn);
                }
                _Components_ORIG = _Components;
                sourceColumns.TryGetValue("PreviousDeskullTime", out sMapToColumn);
                if (sourceRow.Table.Columns[sMapToColumn] != null)
                {
                    _PreviousDeskullTime = sourceRow.Field<DateTime?>(sMapToColumn);
                }
                _PreviousDeskullTime_ORIG = _PreviousDeskullTime;
                sourceColumns.TryGetValue("FromDeskullTimeToDryVibe", out sMapToColumn);
                if (sourceRow.Table.Columns[sMapToColumn] != null)
                {
                    _FromDeskullTimeToDryVibe = sourceRow.Field<Int32?>(sMapToColumn);
                }
                // After the last read the record is clean, and its Database is set for the
                // parameterless overloads.
                _FromDeskullTimeToDryVibe_ORIG = _FromDeskullTimeToDryVibe;
            }
        }

        /// <summary>Selects a single record from the database.</summary>
        /// 
        /// <param name="database">An object of the Database class that wraps a database connection.</param>
        /// 
        /// <returns>An object of the vSequence class.</returns>
        public static vSequence SelectOne(Database database)
        {
            // Runs an unfiltered SELECT * and keeps only the first row returned. With no ORDER BY,
            // the database decides which row comes first. Returns null when the view has no rows.
            vSequence entity = null;
            string sql = "SELECT * FROM vSequence";

            DataTable dataTable = database.ExecuteSelect(sql);
            if (dataTable.Rows.Count > 0)
            {
                // Loaded with no aliases, so the column map comes from ResolveColumns applied to
                // the raw view columns.
                entity = new vSequence(dataTable.Rows[0]);
                // Attached afterwards so the parameterless save methods on the result use the same
                // connection.
                entity.mySQLObject = database;
            }
            return entity;
        }

        /// <summary>Not yet implemented.</summary>
        public static void SelectMax()
        {
        }

        /// <summary>Selects a multiple records from the database.</summary>
        /// 
        /// <param name="database">An object of the Database class that wraps a database connection.</param>
        /// <param name="where">A SQL WHERE filter using field name.</param>
        /// <param name="orderBy">A SQL ORDER BY clase using field name.</param>
        /// <param name="rowCount">An integer indicating the number of records to include in the select statement.</param>
        /// 
        /// <returns>A list of the vSequence class.</returns>
        public static List<vSequence> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            // Builds the query from three optional parts and wraps each returned row in a new
            // vSequence. where and orderBy are inserted after the WHERE and ORDER BY keywords, so
            // they must be SQL fragments without those keywords, and they must not be null because
            // .Length is read. Example: rowCount 5, where "Heats > 2" and orderBy "SequenceId
            // DESC" give SELECT TOP 5 * FROM vSequence WHERE Heats > 2 ORDER BY SequenceId DESC.
            List<vSequence> entities = new List<vSequence>();
            string sql = "";

            // A rowCount of zero or below means no TOP clause, so every matching row is returned.
            if (rowCount > 0)
            {
                if (where.Length > 0)
                {
                    sql = string.Format("SELECT TOP {0} * FROM vSequence WHERE {1}", rowCount, where);
                }
                else
                {
                    sql = string.Format("SELECT TOP {0} * FROM vSequence", rowCount);
                }
            }
            else
            if (where.Length > 0)
            {
                sql = string.Format("SELECT * FROM vSequence WHERE {0}", where);
            }
            else
            {
                sql = string.Format("SELECT * FROM vSequence");
            }
            // ORDER BY is added last, after any WHERE, in every branch.
            if (orderBy.Length > 0)
            {
                sql += string.Format(" ORDER BY {0}", orderBy);
            }

            // An empty result gives an empty list, not null.
            DataTable dataTable = database.ExecuteSelect(sql);
            foreach (DataRow row in dataTable.Rows)
            {
                vSequence entity = new vSequence(row);
                // Each entity gets the passed Database so its parameterless save methods work.
                entity.mySQLObject = database;
                entities.Add(entity);
            }
            return entities;
        }

        /// <summary>Creates a SQL INSERT statement.</summary>
        /// 
        /// <returns>String containing the SQL INSERT statement.</returns>
        public string CreateInsert()
        {
            // Builds an INSERT that lists only the flagged columns, in ColumnNames order, with
            // each value written inline as SQL text. Strings are quoted with single quotes
            // doubled, dates use the quoted invariant pattern, decimals use the invariant culture,
            // and nulls become null. Example: after only SequenceName = "A'1" the result is INSERT
            // INTO vSequence(SequenceName) VALUES ('A''1').
            string sql = "INSERT INTO vSequence";
            string columns = "(";
            string values = " VALUES (";
            // Empty before the first column and a comma after it. The final return also uses it to
            // tell whether any column was added.
            string sDelimiter = "";

            if (SequenceIdDirty)
            {
                columns += string.Format("{0}SequenceId", sDelimiter);
                // Non-nullable ints are written as bare numbers and never as null.
                values += string.Format("{0}{1}", sDelimiter, _SequenceId);
                sDelimiter = ",";
            }

            if (SequenceNameDirty)
            {
                columns += string.Format("{0}SequenceName", sDelimiter);
                String sSQLfriendly;
                // Read through the getter, so the value is the one already passed through Left.
                sSQLfriendly = SequenceName;
                // The null-conditional keeps a null name as null, so the next line writes the
                // literal null instead of quoted text.
                sSQLfriendly = sSQLfriendly?.Replace("'", "''");
                values += sSQLfriendly == null ? string.Format("{0}null", sDelimiter) : string.Format("{0}'{1}'", sDelimiter, sSQLfriendly);
                sDelimiter = ",";
            }

            if (CasterCodeDirty)
            {
                columns += string.Format("{0}CasterCode", sDelimiter);
                // Nullable ints are written unquoted, and a null becomes the word null.
                values += string.Format("{0}{1}", sDelimiter, _CasterCode?.ToString() ?? "null");
                sDelimiter = ",";
            }

            if (CasterNameDirty)
            {
                columns += string.Format("{0}CasterName", sDelimiter);
                String sSQLfriendly;
                sSQLfriendly = CasterName;
                sSQLfriendly = sSQLfriendly?.Replace("'", "''");
                values += sSQLfriendly == null ? string.Format("{0}null", sDelimiter) : string.Format("{0}'{1}'", sDelimiter, sSQLfriendly);
                sDelimiter = ",";
            }

            if (TundishIdDirty)
            {
                columns += string.Format("{0}TundishId", sDelimiter);
                values += string.Format("{0}{1}", sDelimiter, _TundishId);
                sDelimiter = ",";
            }

            if (StopperRodOpenDirty)
            {
                columns += string.Format("{0}StopperRodOpen", sDelimiter);
                // Example of the pattern: a time of 14:05:09.123 is written inside quotes as the
                // date, then T14:05:09.123. Any fraction finer than milliseconds is lost.
                values += _StopperRodOpen.HasValue ? string.Format("{0}'{1}'", sDelimiter, _StopperRodOpen.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}null", sDelimiter);
                sDelimiter = ",";
            }

            if (StopperRodCloseDirty)
            {
                columns += string.Format("{0}StopperRodClose", sDelimiter);
                values += _StopperRodClose.HasValue ? string.Format("{0}'{1}'", sDelimiter, _StopperRodClose.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}null", sDelimiter);
                sDelimiter = ",";
            }

            if (DeskullTimeDirty)
            {
                columns += string.Format("{0}DeskullTime", sDelimiter);
                values += _DeskullTime.HasValue ? string.Format("{0}'{1}'", sDelimiter, _DeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}null", sDelimiter);
                sDelimiter = ",";
            }

            if (HoldMinutesDirty)
            {
                columns += string.Format("{0}HoldMinutes", sDelimiter);
                // ToString(CultureInfo.InvariantCulture) keeps a dot as the decimal separator, so
                // 12.5 stays 12.5 and does not become 12,5.
                values += string.Format("{0}{1}", sDelimiter, _HoldMinutes?.ToString(CultureInfo.InvariantCulture) ?? "null");
                sDelimiter = ",";
            }

            if (TundishCarDirty)
            {
                columns += string.Format("{0}TundishCar", sDelimiter);
                values += string.Format("{0}{1}", sDelimiter, _TundishCar?.ToString() ?? "null");
                sDelimiter = ",";
            }

            if (SkullWeightDirty)
            {
                columns += string.Format("{0}SkullWeight", sDelimiter);
                values += string.Format("{0}{1}", sDelimiter, _SkullWeight?.ToString(CultureInfo.InvariantCulture) ?? "null");
                sDelimiter = ",";
            }

            if (SlagDepthDirty)
            {
                columns += string.Format("{0}SlagDepth", sDelimiter);
                values += string.Format("{0}{1}", sDelimiter, _SlagDepth?.ToString(CultureInfo.InvariantCulture) ?? "null");
                sDelimiter = ",";
            }

            if (MandrelUsedDirty)
            {
                columns += string.Format("{0}MandrelUsed", sDelimiter);
                values += string.Format("{0}{1}", sDelimiter, _MandrelUsed?.ToString() ?? "null");
                sDelimiter = ",";
            }

            if (HeatsDirty)
            {
                columns += string.Format("{0}Heats", sDelimiter);
                values += string.Format("{0}{1}", sDelimiter, _Heats?.ToString() ?? "null");
                sDelimiter = ",";
            }

            if (SequenceStateIdDirty)
            {
                columns += string.Format("{0}SequenceStateId", sDelimiter);
                values += string.Format("{0}{1}", sDelimiter, _SequenceStateId);
                sDelimiter = ",";
            }

            if (FirstHeatIdDirty)
            {
                columns += string.Format("{0}FirstHeatId", sDelimiter);
                values += string.Format("{0}{1}", sDelimiter, _FirstHeatId?.ToString() ?? "null");
                sDelimiter = ",";
            }

            if (LastHeatIdDirty)
            {
                columns += string.Format("{0}LastHeatId", sDelimiter);
                values += string.Format("{0}{1}", sDelimiter, _LastHeatId?.ToString() ?? "null");
                sDelimiter = ",";
            }

            if (AimDeskullTimeDirty)
            {
                columns += string.Format("{0}AimDeskullTime", sDelimiter);
                values += _AimDeskullTime.HasValue ? string.Format("{0}'{1}'", sDelimiter, _AimDeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}null", sDelimiter);
                sDelimiter = ",";
            }

            if (FirstHeatNameDirty)
            {
                columns += string.Format("{0}FirstHeatName", sDelimiter);
                String sSQLfriendly;
                sSQLfriendly = FirstHeatName;
                sSQLfriendly = sSQLfriendly?.Replace("'", "''");
                values += sSQLfriendly == null ? string.Format("{0}null", sDelimiter) : string.Format("{0}'{1}'", sDelimiter, sSQLfriendly);
                sDelimiter = ",";
            }

            if (LastHeatNameDirty)
            {
                columns += string.Format("{0}LastHeatName", sDelimiter);
                String sSQLfriendly;
                sSQLfriendly = LastHeatName;
                sSQLfriendly = sSQLfriendly?.Replace("'", "''");
                values += sSQLfriendly == null ? string.Format("{0}null", sDelimiter) : string.Format("{0}'{1}'", sDelimiter, sSQLfriendly);
                sDelimiter = ",";
            }

            if (TaskGroupInstanceIdDirty)
            {
                columns += string.Format("{0}TaskGroupInstanceId", sDelimiter);
                values += string.Format("{0}{1}", sDelimiter, _TaskGroupInstanceId?.ToString() ?? "null");
                sDelimiter = ",";
            }

            if (ComponentsDirty)
            {
                columns += string.Format("{0}Components", sDelimiter);
                String sSQLfriendly;
                sSQLfriendly = Components;
                sSQLfriendly = sSQLfriendly?.Replace("'", "''");
                // Components is quoted and escaped the same way as the shorter strings, and no
                // length limit is applied here.
                values += sSQLfriendly == null ? string.Format("{0}null", sDelimiter) : string.Format("{0}'{1}'", sDelimiter, sSQLfriendly);
                sDelimiter = ",";
            }

            if (PreviousDeskullTimeDirty)
            {
                columns += string.Format("{0}PreviousDeskullTime", sDelimiter);
                values += _PreviousDeskullTime.HasValue ? string.Format("{0}'{1}'", sDelimiter, _PreviousDeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}null", sDelimiter);
                sDelimiter = ",";
            }

            if (FromDeskullTimeToDryVibeDirty)
            {
                columns += string.Format("{0}FromDeskullTimeToDryVibe", sDelimiter);
                // No trailing comma appears, because the delimiter is written before each item,
                // not after it.
                values += string.Format("{0}{1}", sDelimiter, _FromDeskullTimeToDryVibe?.ToString() ?? "null");
                sDelimiter = ",";
            }

            // The parentheses are closed even when nothing was added, giving INSERT INTO
            // vSequence() VALUES (). The next line then discards that text.
            sql += columns + ")";
            sql += values + ")";

            // Returns an empty string when no field flag was set, which Insert treats as nothing
            // to do.
            return sDelimiter.Length > 0 ? sql : "";
        }

        /// <summary>Inserts the record using the specified Database object.</summary>
        /// <param name="database">An object of the Database class that wraps a database connection.</param>
        /// 
        /// <returns>InsertResults containing the keys and rows affected by the INSERT statement.</returns>
        public InsertResults Insert(Database database)
        {
            // Runs the statement from CreateInsert on database. Only when ExecuteInsert reports at
            // least one row does it clear every flag and copy the current values into _ORIG. On
            // zero rows or a null result the flags stay set, so the same INSERT can be built
            // again. Returns null without touching the database when no field is flagged.
            InsertResults insertResults = null;

            string sql = CreateInsert();
            if (sql.Length > 0)
            {
                insertResults = database.ExecuteInsert(sql);
                if (insertResults != null && insertResults.RowCount > 0)
                {
                    // The flags are cleared here, not in CreateInsert, so building a statement
                    // alone does not lose track of pending changes.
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
                    // Moving _ORIG forward makes a later Update(database, where) compare against
                    // the inserted values, and a later ResetRecord return to them.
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
            return insertResults;
        }

        /// <summary>Inserts the record using the internal Database object.</summary>
        /// 
        /// <returns>InsertResults containing the keys and rows affected by the INSERT statement.</returns>
        public InsertResults Insert()
        {
            // Delegates to Insert(Database) with the attached connection. A plain Exception is
            // thrown when no connection is attached.
            InsertResults insertResults = null;

            if (!(mySQLObject is null))
            {
                insertResults = Insert(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return insertResults;
        }

        /// <summary>Creates a SQL UPDATE statement.</summary>
        /// 
        /// <returns>String containing the SQL UPDATE statement text.</returns>
        public string CreateUpdate()
        {
            // Builds an UPDATE of vSequence with a SET list of the flagged fields and no WHERE
            // clause, so when run it applies to every row of the view. It also recalculates the
            // record-level dirty flag: the flag is set to false, then back to true for each
            // flagged field. It ends true only if at least one column was emitted.
            string sql = "";

            // The field flags are read only when the record flag is set. With dirty false the
            // method returns an empty string straight away.
            if (dirty)
            {
                // Cleared before the checks so that, when no field flag is set, the test at the
                // end turns the bare UPDATE vSequence SET prefix into an empty string.
                dirty = false;
                String delimiter = "";
                String fieldUpdate = "";

                sql = "UPDATE vSequence SET ";
                if (SequenceIdDirty)
                {
                    dirty = true;
                    // Example: with only SequenceId and Heats flagged, holding 7 and null, the
                    // result is UPDATE vSequence SET SequenceId = 7,Heats = NULL.
                    fieldUpdate = string.Format("{0}SequenceId = {1}", delimiter, _SequenceId);
                    delimiter = ",";
                    sql += fieldUpdate;
                }

                if (SequenceNameDirty)
                {
                    dirty = true;
                    // The null test is made on the backing field, which is what the getter
                    // returns, so the else branch can call Replace without its own null check.
                    if (_SequenceName == null)
                    {
                        // string.Format ignores the extra argument because this format has no {1}.
                        fieldUpdate = string.Format("{0}SequenceName = NULL", delimiter, _SequenceName);
                    }
                    else
                    {
                        String sSQLfriendly;
                        sSQLfriendly = SequenceName;
                        sSQLfriendly = sSQLfriendly.Replace("'", "''");
                        fieldUpdate = string.Format("{0}SequenceName = '{1}'", delimiter, sSQLfriendly);
                    }
                    delimiter = ",";
                    sql += fieldUpdate;
                }

                if (CasterCodeDirty)
                {
                    dirty = true;
                    if (_CasterCode == null)
                    {
                        fieldUpdate = string.Format("{0}CasterCode = NULL", delimiter, _CasterCode);
                    }
                    else
                    {
                        fieldUpdate = string.Format("{0}CasterCode = {1}", delimiter, _CasterCode);
                    }
                    delimiter = ",";
                    sql += fieldUpdate;
                }

                if (CasterNameDirty)
                {
                    dirty = true;
                    if (_CasterName == null)
                    {
                        fieldUpdate = string.Format("{0}CasterName = NULL", delimiter, _CasterName);
                    }
                    else
                    {
                        String sSQLfriendly;
                        sSQLfriendly = CasterName;
                        sSQLfriendly = sSQLfriendly.Replace("'", "''");
                        fieldUpdate = string.Format("{0}CasterName = '{1}'", delimiter, sSQLfriendly);
                    }
                    delimiter = ",";
                    sql += fieldUpdate;
                }

                if (TundishIdDirty)
                {
                    dirty = true;
                    fieldUpdate = string.Format("{0}TundishId = {1}", delimiter, _TundishId);
                    delimiter = ",";
                    sql += fieldUpdate;
                }

                if (StopperRodOpenDirty)
                {
                    dirty = true;
                    if (_StopperRodOpen == null)
                    {
                        fieldUpdate = string.Format("{0}StopperRodOpen = NULL", delimiter, _StopperRodOpen);
                    }
                    else
                    {
                        // .Value is read only after the null test above, and it is written in the
                        // same quoted invariant pattern as in CreateInsert.
                        fieldUpdate = string.Format("{0}StopperRodOpen = '{1}'", delimiter, _StopperRodOpen.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    delimiter = ",";
                    sql += fieldUpdate;
                }

                if (StopperRodCloseDirty)
                {
                    dirty = true;
                    if (_StopperRodClose == null)
                    {
                        fieldUpdate = string.Format("{0}StopperRodClose = NULL", delimiter, _StopperRodClose);
                    }
                    else
                    {
                        fieldUpdate = string.Format("{0}StopperRodClose = '{1}'", delimiter, _StopperRodClose.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    delimiter = ",";
                    sql += fieldUpdate;
                }

                if (DeskullTimeDirty)
                {
                    dirty = true;
                    if (_DeskullTime == null)
                    {
                        fieldUpdate = string.Format("{0}DeskullTime = NULL", delimiter, _DeskullTime);
                    }
                    else
                    {
                        fieldUpdate = string.Format("{0}DeskullTime = '{1}'", delimiter, _DeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    delimiter = ",";
                    sql += fieldUpdate;
                }

                if (HoldMinutesDirty)
                {
                    dirty = true;
                    if (_HoldMinutes == null)
                    {
                        fieldUpdate = string.Format("{0}HoldMinutes = NULL", delimiter, _HoldMinutes);
                    }
                    else
                    {
                        // The invariant provider passed to string.Format makes the decimal print
                        // with a dot, for example HoldMinutes = 2.5.
                        fieldUpdate = string.Format(CultureInfo.InvariantCulture, "{0}HoldMinutes = {1}", delimiter, _HoldMinutes);
                    }
                    delimiter = ",";
                    sql += fieldUpdate;
                }

                if (TundishCarDirty)
                {
                    dirty = true;
                    if (_TundishCar == null)
                    {
                        fieldUpdate = string.Format("{0}TundishCar = NULL", delimiter, _TundishCar);
                    }
                    else
                    {
                        fieldUpdate = string.Format("{0}TundishCar = {1}", delimiter, _TundishCar);
                    }
                    delimiter = ",";
                    sql += fieldUpdate;
                }

                if (SkullWeightDirty)
                {
                    dirty = true;
                    if (_SkullWeight == null)
                    {
                        fieldUpdate = string.Format("{0}SkullWeight = NULL", delimiter, _SkullWeight);
                    }
                    else
                    {
                        fieldUpdate = string.Format(CultureInfo.InvariantCulture, "{0}SkullWeight = {1}", delimiter, _SkullWeight);
                    }
                    delimiter = ",";
                    sql += fieldUpdate;
                }

                if (SlagDepthDirty)
                {
                    dirty = true;
                    if (_SlagDepth == null)
                    {
                        fieldUpdate = string.Format("{0}SlagDepth = NULL", delimiter, _SlagDepth);
                    }
                    else
                    {
                        fieldUpdate = string.Format(CultureInfo.InvariantCulture, "{0}SlagDepth = {1}", delimiter, _SlagDepth);
                    }
                    delimiter = ",";
                    sql += fieldUpdate;
                }

                if (MandrelUsedDirty)
                {
                    dirty = true;
                    if (_MandrelUsed == null)
                    {
                        fieldUpdate = string.Format("{0}MandrelUsed = NULL", delimiter, _MandrelUsed);
                    }
                    else
                    {
                        fieldUpdate = string.Format("{0}MandrelUsed = {1}", delimiter, _MandrelUsed);
                    }
                    delimiter = ",";
                    sql += fieldUpdate;
                }

                if (HeatsDirty)
                {
                    dirty = true;
                    if (_Heats == null)
                    {
                        fieldUpdate = string.Format("{0}Heats = NULL", delimiter, _Heats);
                    }
                    else
                    {
                        fieldUpdate = string.Format("{0}Heats = {1}", delimiter, _Heats);
                    }
                    delimiter = ",";
                    sql += fieldUpdate;
                }

                if (SequenceStateIdDirty)
                {
                    dirty = true;
                    // Non-nullable, so there is no NULL branch and the number is always written.
                    fieldUpdate = string.Format("{0}SequenceStateId = {1}", delimiter, _SequenceStateId);
                    delimiter = ",";
                    sql += fieldUpdate;
                }

                if (FirstHeatIdDirty)
                {
                    dirty = true;
                    if (_FirstHeatId == null)
                    {
                        fieldUpdate = string.Format("{0}FirstHeatId = NULL", delimiter, _FirstHeatId);
                    }
                    else
                    {
                        fieldUpdate = string.Format("{0}FirstHeatId = {1}", delimiter, _FirstHeatId);
                    }
                    delimiter = ",";
                    sql += fieldUpdate;
                }

                if (LastHeatIdDirty)
                {
                    dirty = true;
                    if (_LastHeatId == null)
                    {
                        fieldUpdate = string.Format("{0}LastHeatId = NULL", delimiter, _LastHeatId);
                    }
                    else
                    {
                        fieldUpdate = string.Format("{0}LastHeatId = {1}", delimiter, _LastHeatId);
                    }
                    delimiter = ",";
                    sql += fieldUpdate;
                }

                if (AimDeskullTimeDirty)
                {
                    dirty = true;
                    if (_AimDeskullTime == null)
                    {
                        fieldUpdate = string.Format("{0}AimDeskullTime = NULL", delimiter, _AimDeskullTime);
                    }
                    else
                    {
                        fieldUpdate = string.Format("{0}AimDeskullTime = '{1}'", delimiter, _AimDeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    delimiter = ",";
                    sql += fieldUpdate;
                }

                if (FirstHeatNameDirty)
                {
                    dirty = true;
                    if (_FirstHeatName == null)
                    {
                        fieldUpdate = string.Format("{0}FirstHeatName = NULL", delimiter, _FirstHeatName);
                    }
                    else
                    {
                        String sSQLfriendly;
                        sSQLfriendly = FirstHeatName;
                        sSQLfriendly = sSQLfriendly.Replace("'", "''");
                        fieldUpdate = string.Format("{0}FirstHeatName = '{1}'", delimiter, sSQLfriendly);
                    }
                    delimiter = ",";
                    sql += fieldUpdate;
                }

                if (LastHeatNameDirty)
                {
                    dirty = true;
                    if (_LastHeatName == null)
                    {
                        fieldUpdate = string.Format("{0}LastHeatName = NULL", delimiter, _LastHeatName);
                    }
                    else
                    {
                        String sSQLfriendly;
                        sSQLfriendly = LastHeatName;
                        sSQLfriendly = sSQLfriendly.Replace("'", "''");
                        fieldUpdate = string.Format("{0}LastHeatName = '{1}'", delimiter, sSQLfriendly);
                    }
                    delimiter = ",";
                    sql += fieldUpdate;
                }

                if (TaskGroupInstanceIdDirty)
                {
                    dirty = true;
                    if (_TaskGroupInstanceId == null)
                    {
                        fieldUpdate = string.Format("{0}TaskGroupInstanceId = NULL", delimiter, _TaskGroupInstanceId);
                    }
                    else
                    {
                        fieldUpdate = string.Format("{0}TaskGroupInstanceId = {1}", delimiter, _TaskGroupInstanceId);
                    }
                    delimiter = ",";
                    sql += fieldUpdate;
                }

                if (ComponentsDirty)
                {
                    dirty = true;
                    if (_Components == null)
                    {
                        fieldUpdate = string.Format("{0}Components = NULL", delimiter, _Components);
                    }
                    else
                    {
                        String sSQLfriendly;
                        sSQLfriendly = Components;
                        sSQLfriendly = sSQLfriendly.Replace("'", "''");
                        // The escaped Components text is quoted in full. No length limit applies
                        // here.
                        fieldUpdate = string.Format("{0}Components = '{1}'", delimiter, sSQLfriendly);
                    }
                    delimiter = ",";
                    sql += fieldUpdate;
                }

                if (PreviousDeskullTimeDirty)
                {
                    dirty = true;
                    if (_PreviousDeskullTime == null)
                    {
                        fieldUpdate = string.Format("{0}PreviousDeskullTime = NULL", delimiter, _PreviousDeskullTime);
                    }
                    else
                    {
                        fieldUpdate = string.Format("{0}PreviousDeskullTime = '{1}'", delimiter, _PreviousDeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    delimiter = ",";
                    sql += fieldUpdate;
                }

                if (FromDeskullTimeToDryVibeDirty)
                {
                    dirty = true;
                    if (_FromDeskullTimeToDryVibe == null)
                    {
                        fieldUpdate = string.Format("{0}FromDeskullTimeToDryVibe = NULL", delimiter, _FromDeskullTimeToDryVibe);
                    }
                    else
                    {
                        fieldUpdate = string.Format("{0}FromDeskullTimeToDryVibe = {1}", delimiter, _FromDeskullTimeToDryVibe);
                    }
                    delimiter = ",";
                    sql += fieldUpdate;
                }
            }

            // Also covers the case where dirty was false on entry: sql is still empty then.
            if (!dirty)
            {
                sql = "";
            }

            return sql;
        }

        /// <summary>Updates the record that has been changed using the internal database connection.</summary>
        /// 
        /// <param name="database">An object of the Database class that wraps a database connection.</param>
        /// 
        /// <returns>True is successful; False otherwise.</returns>
        public bool UpdateNoWhereClause(Database database)
        {
            // Runs the statement from CreateUpdate and counts it as a success when ExecuteUpdate
            // reports more than zero rows. With no WHERE, that count covers every row it changed.
            // Returns true without calling the database when nothing is flagged. On success it
            // clears all flags and moves _ORIG forward, as Insert does.
            bool success = true;

            string sql = CreateUpdate();

            if (sql.Length > 0)
            {
                // A result of zero, for example from an empty view, leaves the field flags set.
                // CreateUpdate has already set dirty back to true, so the next call builds the
                // same statement.
                success = database.ExecuteUpdate(sql) > 0;
                if (success)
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
            return success;
        }

        /// <summary>Updates the record that has been changed using the internal database connection.</summary>
        /// 
        /// <returns>True is successful; False otherwise.</returns>
        public bool UpdateNoWhereClause()
        {
            // Delegates to the overload with the attached connection and throws a plain Exception
            // when none is attached.
            bool success = false;

            if (!(mySQLObject is null))
            {
                success = UpdateNoWhereClause(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }

            return success;
        }

        /// <summary>Updates the record that has been changed using the internal database connection.</summary>
        /// 
        /// <param name="database">An object of the Database class that wraps a database connection.</param>
        /// <param name="where">A SQL WHERE filter using field name.</param>
        /// 
        /// <returns>True is successful; False otherwise.</returns>
        public bool Update(Database database, string where)
        {
            // Builds the SET list by comparing each current value with its _ORIG copy instead of
            // reading the flags. A field set and then set back to its original value is left out.
            // where is added after one space with no keyword, so it must carry its own WHERE, for
            // example "WHERE SequenceId = 7". Flags and _ORIG are not updated after success, so
            // calling again sends the same changes.
            bool success = true;

            String delimiter = "";
            String fieldUpdate = "";
            string sql = "UPDATE vSequence SET ";
            // For ints != compares values. For strings it compares content ordinally, and for
            // nullable types two nulls count as equal.
            if (_SequenceId != _SequenceId_ORIG)
            {
                fieldUpdate = string.Format("{0}SequenceId = {1}", delimiter, _SequenceId);
                delimiter = ",";
                sql += fieldUpdate;
            }

            // Compares the stored value, which has already passed through Left. A setter call that
            // stores text equal to the loaded text emits nothing.
            if (_SequenceName != _SequenceName_ORIG)
            {
                    String sSQLfriendly;
                    sSQLfriendly = SequenceName;
                    // The null-conditional Replace lets a null name fall through to the NULL
                    // branch on the next line.
                    sSQLfriendly = sSQLfriendly?.Replace("'", "''");
                    fieldUpdate = sSQLfriendly == null ? string.Format("{0}SequenceName = NULL", delimiter) : string.Format("{0}SequenceName = '{1}'", delimiter, sSQLfriendly);
                delimiter = ",";
                sql += fieldUpdate;
            }

            if (_CasterCode != _CasterCode_ORIG)
            {
                // ?? "NULL" writes the keyword when the new value is null, for example CasterCode
                // = NULL.
                fieldUpdate = string.Format("{0}CasterCode = {1}", delimiter, _CasterCode?.ToString() ?? "NULL");
                delimiter = ",";
                sql += fieldUpdate;
            }

            if (_CasterName != _CasterName_ORIG)
            {
                    String sSQLfriendly;
                    sSQLfriendly = CasterName;
                    sSQLfriendly = sSQLfriendly?.Replace("'", "''");
                    fieldUpdate = sSQLfriendly == null ? string.Format("{0}CasterName = NULL", delimiter) : string.Format("{0}CasterName = '{1}'", delimiter, sSQLfriendly);
                delimiter = ",";
                sql += fieldUpdate;
            }

            if (_TundishId != _TundishId_ORIG)
            {
                fieldUpdate = string.Format("{0}TundishId = {1}", delimiter, _TundishId);
                delimiter = ",";
                sql += fieldUpdate;
            }

            if (_StopperRodOpen != _StopperRodOpen_ORIG)
            {
                    // Dates use the same quoted invariant pattern as CreateInsert and
                    // CreateUpdate.
                    fieldUpdate = _StopperRodOpen.HasValue ? string.Format("{0}StopperRodOpen = '{1}'", delimiter, _StopperRodOpen.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}StopperRodOpen = NULL", delimiter);
                delimiter = ",";
                sql += fieldUpdate;
            }

            if (_StopperRodClose != _StopperRodClose_ORIG)
            {
                    fieldUpdate = _StopperRodClose.HasValue ? string.Format("{0}StopperRodClose = '{1}'", delimiter, _StopperRodClose.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}StopperRodClose = NULL", delimiter);
                delimiter = ",";
                sql += fieldUpdate;
            }

            if (_DeskullTime != _DeskullTime_ORIG)
            {
                    fieldUpdate = _DeskullTime.HasValue ? string.Format("{0}DeskullTime = '{1}'", delimiter, _DeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}DeskullTime = NULL", delimiter);
                delimiter = ",";
                sql += fieldUpdate;
            }

            if (_HoldMinutes != _HoldMinutes_ORIG)
            {
                // Decimals use the invariant culture here as well, so the separator is always a
                // dot.
                fieldUpdate = string.Format("{0}HoldMinutes = {1}", delimiter, _HoldMinutes?.ToString(CultureInfo.InvariantCulture) ?? "NULL");
                delimiter = ",";
                sql += fieldUpdate;
            }

            if (_TundishCar != _TundishCar_ORIG)
            {
                fieldUpdate = string.Format("{0}TundishCar = {1}", delimiter, _TundishCar?.ToString() ?? "NULL");
                delimiter = ",";
                sql += fieldUpdate;
            }

            if (_SkullWeight != _SkullWeight_ORIG)
            {
                fieldUpdate = string.Format("{0}SkullWeight = {1}", delimiter, _SkullWeight?.ToString(CultureInfo.InvariantCulture) ?? "NULL");
                delimiter = ",";
                sql += fieldUpdate;
            }

            if (_SlagDepth != _SlagDepth_ORIG)
            {
                fieldUpdate = string.Format("{0}SlagDepth = {1}", delimiter, _SlagDepth?.ToString(CultureInfo.InvariantCulture) ?? "NULL");
                delimiter = ",";
                sql += fieldUpdate;
            }

            if (_MandrelUsed != _MandrelUsed_ORIG)
            {
                fieldUpdate = string.Format("{0}MandrelUsed = {1}", delimiter, _MandrelUsed?.ToString() ?? "NULL");
                delimiter = ",";
                sql += fieldUpdate;
            }

            if (_Heats != _Heats_ORIG)
            {
                fieldUpdate = string.Format("{0}Heats = {1}", delimiter, _Heats?.ToString() ?? "NULL");
                delimiter = ",";
                sql += fieldUpdate;
            }

            if (_SequenceStateId != _SequenceStateId_ORIG)
            {
                fieldUpdate = string.Format("{0}SequenceStateId = {1}", delimiter, _SequenceStateId);
                delimiter = ",";
                sql += fieldUpdate;
            }

            if (_FirstHeatId != _FirstHeatId_ORIG)
            {
                fieldUpdate = string.Format("{0}FirstHeatId = {1}", delimiter, _FirstHeatId?.ToString() ?? "NULL");
                delimiter = ",";
                sql += fieldUpdate;
            }

            if (_LastHeatId != _LastHeatId_ORIG)
            {
                fieldUpdate = string.Format("{0}LastHeatId = {1}", delimiter, _LastHeatId?.ToString() ?? "NULL");
                delimiter = ",";
                sql += fieldUpdate;
            }

            if (_AimDeskullTime != _AimDeskullTime_ORIG)
            {
                    fieldUpdate = _AimDeskullTime.HasValue ? string.Format("{0}AimDeskullTime = '{1}'", delimiter, _AimDeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}AimDeskullTime = NULL", delimiter);
                delimiter = ",";
                sql += fieldUpdate;
            }

            if (_FirstHeatName != _FirstHeatName_ORIG)
            {
                    String sSQLfriendly;
                    sSQLfriendly = FirstHeatName;
                    sSQLfriendly = sSQLfriendly?.Replace("'", "''");
                    fieldUpdate = sSQLfriendly == null ? string.Format("{0}FirstHeatName = NULL", delimiter) : string.Format("{0}FirstHeatName = '{1}'", delimiter, sSQLfriendly);
                delimiter = ",";
                sql += fieldUpdate;
            }

            if (_LastHeatName != _LastHeatName_ORIG)
            {
                    String sSQLfriendly;
                    sSQLfriendly = LastHeatName;
                    sSQLfriendly = sSQLfriendly?.Replace("'", "''");
                    fieldUpdate = sSQLfriendly == null ? string.Format("{0}LastHeatName = NULL", delimiter) : string.Format("{0}LastHeatName = '{1}'", delimiter, sSQLfriendly);
                delimiter = ",";
                sql += fieldUpdate;
            }

            if (_TaskGroupInstanceId != _TaskGroupInstanceId_ORIG)
            {
                fieldUpdate = string.Format("{0}TaskGroupInstanceId = {1}", delimiter, _TaskGroupInstanceId?.ToString() ?? "NULL");
                delimiter = ",";
                sql += fieldUpdate;
            }

            if (_Components != _Components_ORIG)
            {
                    String sSQLfriendly;
                    sSQLfriendly = Components;
                    sSQLfriendly = sSQLfriendly?.Replace("'", "''");
                    fieldUpdate = sSQLfriendly == null ? string.Format("{0}Components = NULL", delimiter) : string.Format("{0}Components = '{1}'", delimiter, sSQLfriendly);
                delimiter = ",";
                sql += fieldUpdate;
            }

            if (_PreviousDeskullTime != _PreviousDeskullTime_ORIG)
            {
                    fieldUpdate = _PreviousDeskullTime.HasValue ? string.Format("{0}PreviousDeskullTime = '{1}'", delimiter, _PreviousDeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}PreviousDeskullTime = NULL", delimiter);
                delimiter = ",";
                sql += fieldUpdate;
            }

            if (_FromDeskullTimeToDryVibe != _FromDeskullTimeToDryVibe_ORIG)
            {
                fieldUpdate = string.Format("{0}FromDeskullTimeToDryVibe = {1}", delimiter, _FromDeskullTimeToDryVibe?.ToString() ?? "NULL");
                delimiter = ",";
                sql += fieldUpdate;
            }


            // The space separates the SET list from the caller's clause. When nothing changed, sql
            // still holds the bare prefix, but the check below stops it from being run.
            sql += " ";
            sql += where;
            // Runs only when at least one column differs from _ORIG. Otherwise it returns true
            // without calling the database. Success means at least one row was affected.
            if (delimiter.Length > 0)
            {
                success = database.ExecuteUpdate(sql) > 0;
            }

            return success;
        }

        /// <summary>Inserts the record if it is new and updates the record that has been changed using the internal database connection.</summary>
        /// 
        /// <param name="database">An object of the Database class that wraps a database connection.</param>
        /// 
        /// <returns>InsertResults of the INSERT statement if a record was inserted; otherwise InsertResults with a row count of 1 if the UPDATE succeeded, 0 if not.</returns>
        public InsertResults InsertOrUpdateNoWhereClause(Database database)
        {
            // Chooses between an INSERT and a whole-view UPDATE by counting the rows in vSequence.
            // A count of 0 means Insert, and any other count means UpdateNoWhereClause. The choice
            // ignores this record's values, so once the view has any row this method updates and
            // never adds a row.
            InsertResults insertResults = null;
            bool insert = true;

            // Count(*) returns an int
            string sql = string.Format("SELECT COUNT(*) FROM vSequence ");
            // COUNT(*) returns a single row. The Rows.Count guard keeps insert true if the result
            // comes back empty.
            DataTable dataTable = database.ExecuteSelect(sql);
            if (dataTable.Rows.Count > 0)
            {
                // Convert.ToInt32 accepts the boxed integer in the first cell.
                insert = (Convert.ToInt32(dataTable.Rows[0][0]) == 0);
            }

            if (insert)
            {
                insertResults = Insert(database);
                // Called only when Insert returned a result. Insert returns null when nothing is
                // flagged, and this method then returns null too.
                insertResults?.IdentityValid();
                if (insertResults != null && insertResults.RowCount > 0)
                {
                    // Insert has already cleared dirty on success, so this assignment leaves the
                    // state as it was.
                    dirty = false;
                }
            }
            else
            {
                if (UpdateNoWhereClause(database))
                {
                    // UpdateNoWhereClause also returns true when nothing was flagged, so this
                    // branch reports success in that case without running any statement.
                    insertResults = new InsertResults(1, null, false);
                    dirty = false;
                }
                else
                {
                    // Reached when ExecuteUpdate reported zero rows. The field flags are left as
                    // they were.
                    insertResults = new InsertResults(0, null, false);
                }
            }

            return insertResults;
        }

        /// <summary>Inserts the record if it is new and updates the record that has been changed using the internal database connection.</summary>
        /// 
        /// <returns>InsertResults of the INSERT statement if a record was inserted; otherwise InsertResults with a row count of 1 if the UPDATE succeeded, 0 if not.</returns>
        public InsertResults InsertOrUpdateNoWhereClause()
        {
            // Uses the attached connection and throws a plain Exception when none is attached.
            InsertResults insertResults = null;

            if (!(mySQLObject is null))
            {
                insertResults = InsertOrUpdateNoWhereClause(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }

            return insertResults;
        }

        /// <summary>Creates a SQL DELETE statement.</summary>
        /// 
        /// <returns>String containing the SQL DELETE statement text.</returns>
        public string CreateDelete()
        {
            string sql = "DELETE FROM vSequence ";
            string where = "";



            if (where.Length == 0)
            {
                throw new Exception("No unique key exists for this table.  Cannot call CreateDelete");
            }
            return sql;
        }

        /// <summary>Deletes the record using the internal database connection.</summary>
        /// 
        /// <param name="database">An object of the Database class that wraps a database connection.</param>
        /// 
        /// <returns>True is successful; False otherwise.</returns>
        public bool DeleteNoWhereClause(Database database)
        {
            // Returns true without calling the database if CreateDelete returns empty text.
            // Exceptions raised by CreateDelete are not caught here and reach the caller.
            bool success = true;

            string sql = CreateDelete();

            if (sql.Length > 0)
            {
                success = database.ExecuteDelete(sql) > 0;
            }
            return success;
        }

        /// <summary>Deletes the record using the internal database connection.</summary>
        /// 
        /// <returns>True is successful; False otherwise.</returns>
        public bool DeleteNoWhereClause()
        {
            // Delegates with the attached connection and throws a plain Exception when none is
            // attached.
            bool success = false;

            if (!(mySQLObject is null))
            {
                success = DeleteNoWhereClause(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }

            return success;
        }

        /// <summary>Deletes record that meet that filter criteria using the internal Database object.</summary>
        /// <param name="database">An object of the Database class that wraps a database connection.</param>
        /// <param name="where">The where filter for the delete.</param>
        /// 
        /// <returns>True is successful; False otherwise.</returns>
        public static bool Delete(Database database, string where)
        {
            // Deletes the rows of vSequence that match where, placed after the WHERE keyword as
            // given. For example, "SequenceId = 7" gives DELETE FROM vSequence WHERE SequenceId =
            // 7. Unlike Update(database, where), the caller leaves the keyword out here. Success
            // means at least one row was removed.
            bool success = true;

            string sql = string.Format("DELETE FROM vSequence WHERE {0}", where);

            if (sql.Length > 0)
            {
                success = database.ExecuteDelete(sql) > 0;
            }
            return success;
        }

        /// <summary>Deletes record that meet that filter criteria using the internal Database object.</summary>
        /// <param name="where">The where filter for the delete.</param>
        /// 
        /// <returns>True is successful; False otherwise.</returns>
        public bool Delete(string where)
        {
            // Instance form that uses the attached connection. It deletes by the where text alone
            // and does not use this record's values or markForDelete.
            bool success = false;

            if (!(mySQLObject is null))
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
