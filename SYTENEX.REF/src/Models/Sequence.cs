/*
 * Maps one row of the Sequence table to an object with change tracking, and builds the SQL text
 * that reads, inserts, updates and deletes that row. Each column has a current field, an _ORIG
 * copy captured at construction and a per-column dirty flag that the property setters raise.
 * CreateInsert and CreateUpdate emit only the flagged columns, while Update(database, where)
 * compares current values with the _ORIG copies instead. Rows come in through the DataRow
 * constructors, where ResolveColumns maps logical column names to the row's actual columns, and
 * the static Select methods attach the Database. The parameterless Insert, Update, InsertOrUpdate
 * and Delete overloads need that stored Database and throw when it is missing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using CommonLibrary.Database;
using CommonLibrary;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Globalization;

namespace SYTENEX.REF.Models
{
    /// <summary>
	///This is a class module that declares all the properties and
	///methodes used for data access.
	///</summary>
	///<remarks>
	///This class holds one record from the following table(s):
	///          Sequence
	///</remarks>
	public class Sequence
    {
        #region	"Table/Column Constants & Member Data"
        /// <summary>
        /// Maximum length available for the SequenceName field.
        /// </summary>
        public static readonly int SequenceNameMaxLength = 50;
        /// <summary>
        /// Maximum length available for the CasterName field.
        /// </summary>
        public static readonly int CasterNameMaxLength = 4;
        #endregion	// Table/Column Constants & Member Data

        #region	"Instance variables for C# Model Class"
        /// <summary>
        /// Record-level change flag. Every property setter raises it, and a successful
        /// Insert(database), Update(database) or InsertOrUpdate clears it, as does ResetRecord.
        /// CreateUpdate recomputes it from the per-column flags, so reading Dirty after
        /// CreateUpdate can show false if no column flag was set.
        /// </summary>
        private bool dirty = false;
        /// <summary>
        /// Gets whether or not the current record is dirty and needs to be saved to the database
        /// </summary>
        public bool Dirty { get { return dirty; } }

        /// <summary>
        /// Caller-owned flag that is set only through MarkForDelete. ResetRecord clears it together
        /// with the change flags.
        /// </summary>
        private bool markForDelete;
        /// <summary>
        /// Marks the instance of this C# object for deletion (does not remove the record from the database)
        /// </summary>
        public bool MarkForDelete { get { return markForDelete; } set { markForDelete = value; } }

        /// <summary>
        /// Database object used by the parameterless data access methods
        /// </summary>
        private Database mySQLObject;

        /// <summary>
        /// The order of these 19 names matters: ResolveColumns matches them one by one against
        /// consecutive columns of a DataRow. When no such run is found, they also become the key
        /// set of the fallback mapping. Adding a column means keeping this array, the fields, both
        /// DataRow constructors and all statement builders in step.
        /// </summary>
        private string[] ColumnNames = { "SequenceId", "CasterCode", "FirstHeatId", "LastHeatId", "SequenceName", "TundishId", "StopperRodOpen", "StopperRodClose", "AimDeskullTime", "DeskullTime", "TundishCar", "SkullWeight", "SlagDepth", "Heats", "IsFirstAfterRelining", "MandrelUsed", "SequenceStateId", "HoldMinutes", "CasterName" };
        #endregion	// Instance variables for C# Model Class

        #region "Table - Sequence"
        /// <summary>
        /// The non-nullable key starts at Constants.UNDEFINEDINT, so an instance that was never
        /// loaded or assigned keeps that marker. The _ORIG twin holds the value captured at
        /// construction. ResetRecord reads it, and so does Update(database, where).
        /// </summary>
        private int _SequenceId = Constants.UNDEFINEDINT;
        private int _SequenceId_ORIG = Constants.UNDEFINEDINT;
        /// <summary>
        /// Gets the current value for SequenceId
        /// </summary>
        public int SequenceId
        {
            get { return _SequenceId; }
            // Every setter in this class follows this pattern: store the value, then raise both
            // the record flag and the column flag. There is no comparison with the old value, so
            // assigning an unchanged value still puts the column into the next CreateInsert or
            // CreateUpdate.
            set
            {
                _SequenceId = value;
                dirty = true;
                SequenceIdDirty = true;
            }
        }
        /// <summary>
        /// Column flag that CreateInsert and CreateUpdate read to decide whether SequenceId appears
        /// in the statement. A successful Insert(database) or Update(database) clears it, and so
        /// does ResetRecord.
        /// </summary>
        private bool SequenceIdDirty = false;

        /// <summary>
        /// Nullable columns start at null. The statement builders write a null as the SQL keyword
        /// NULL rather than leaving the column out, so a flagged null still changes the row.
        /// </summary>
        private int? _CasterCode = null;
        private int? _CasterCode_ORIG = null;
        /// <summary>
        /// Gets the current value for CasterCode
        /// </summary>
        public int? CasterCode
        {
            get { return _CasterCode; }
            set
            {
                _CasterCode = value;
                dirty = true;
                CasterCodeDirty = true;
            }
        }
        private bool CasterCodeDirty = false;

        private int? _FirstHeatId = null;
        private int? _FirstHeatId_ORIG = null;
        /// <summary>
        /// Gets the current value for FirstHeatId
        /// </summary>
        public int? FirstHeatId
        {
            get { return _FirstHeatId; }
            set
            {
                _FirstHeatId = value;
                dirty = true;
                FirstHeatIdDirty = true;
            }
        }
        private bool FirstHeatIdDirty = false;

        private int? _LastHeatId = null;
        private int? _LastHeatId_ORIG = null;
        /// <summary>
        /// Gets the current value for LastHeatId
        /// </summary>
        public int? LastHeatId
        {
            get { return _LastHeatId; }
            set
            {
                _LastHeatId = value;
                dirty = true;
                LastHeatIdDirty = true;
            }
        }
        private bool LastHeatIdDirty = false;

        private string _SequenceName = null;
        private string _SequenceName_ORIG = null;
        /// <summary>
        /// Gets the current value for SequenceName
        /// </summary>
        public string SequenceName
        {
            get { return _SequenceName; }
            set
            {
                // The length limit is the literal 50 here, separate from SequenceNameMaxLength, so
                // both must be changed together. Only this setter applies Left; the DataRow
                // constructors write _SequenceName directly, so loaded values are not shortened.
                _SequenceName = value.Left(50);
                dirty = true;
                SequenceNameDirty = true;
            }
        }
        private bool SequenceNameDirty = false;

        /// <summary>
        /// TundishId is one of three non-nullable columns, together with SequenceId and
        /// SequenceStateId. Like them, it starts at Constants.UNDEFINEDINT and is read from a row
        /// with Field&lt;Int32&gt;, which cannot take DBNull, so a loaded row must hold a value
        /// here.
        /// </summary>
        private int _TundishId = Constants.UNDEFINEDINT;
        private int _TundishId_ORIG = Constants.UNDEFINEDINT;
        /// <summary>
        /// Gets the current value for TundishId
        /// </summary>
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
        private bool TundishIdDirty = false;

        /// <summary>
        /// The four DateTime? columns are written into SQL as quoted text in the fixed pattern
        /// yyyy-MM-dd'T'HH:mm:ss.fff, formatted with InvariantCulture, or as NULL when empty.
        /// </summary>
        private DateTime? _StopperRodOpen = null;
        private DateTime? _StopperRodOpen_ORIG = null;
        /// <summary>
        /// Gets the current value for StopperRodOpen
        /// </summary>
        public DateTime? StopperRodOpen
        {
            get { return _StopperRodOpen; }
            set
            {
                _StopperRodOpen = value;
                dirty = true;
                StopperRodOpenDirty = true;
            }
        }
        private bool StopperRodOpenDirty = false;

        private DateTime? _StopperRodClose = null;
        private DateTime? _StopperRodClose_ORIG = null;
        /// <summary>
        /// Gets the current value for StopperRodClose
        /// </summary>
        public DateTime? StopperRodClose
        {
            get { return _StopperRodClose; }
            set
            {
                _StopperRodClose = value;
                dirty = true;
                StopperRodCloseDirty = true;
            }
        }
        private bool StopperRodCloseDirty = false;

        private DateTime? _AimDeskullTime = null;
        private DateTime? _AimDeskullTime_ORIG = null;
        /// <summary>
        /// Gets the current value for AimDeskullTime
        /// </summary>
        public DateTime? AimDeskullTime
        {
            get { return _AimDeskullTime; }
            set
            {
                _AimDeskullTime = value;
                dirty = true;
                AimDeskullTimeDirty = true;
            }
        }
        private bool AimDeskullTimeDirty = false;

        private DateTime? _DeskullTime = null;
        private DateTime? _DeskullTime_ORIG = null;
        /// <summary>
        /// Gets the current value for DeskullTime
        /// </summary>
        public DateTime? DeskullTime
        {
            get { return _DeskullTime; }
            set
            {
                _DeskullTime = value;
                dirty = true;
                DeskullTimeDirty = true;
            }
        }
        private bool DeskullTimeDirty = false;

        private int? _TundishCar = null;
        private int? _TundishCar_ORIG = null;
        /// <summary>
        /// Gets the current value for TundishCar
        /// </summary>
        public int? TundishCar
        {
            get { return _TundishCar; }
            set
            {
                _TundishCar = value;
                dirty = true;
                TundishCarDirty = true;
            }
        }
        private bool TundishCarDirty = false;

        /// <summary>
        /// Decimal columns are written into SQL through their own ToString with no quoting.
        /// SlagDepth and HoldMinutes are handled the same way.
        /// </summary>
        private decimal? _SkullWeight = null;
        private decimal? _SkullWeight_ORIG = null;
        /// <summary>
        /// Gets the current value for SkullWeight
        /// </summary>
        public decimal? SkullWeight
        {
            get { return _SkullWeight; }
            set
            {
                _SkullWeight = value;
                dirty = true;
                SkullWeightDirty = true;
            }
        }
        private bool SkullWeightDirty = false;

        private decimal? _SlagDepth = null;
        private decimal? _SlagDepth_ORIG = null;
        /// <summary>
        /// Gets the current value for SlagDepth
        /// </summary>
        public decimal? SlagDepth
        {
            get { return _SlagDepth; }
            set
            {
                _SlagDepth = value;
                dirty = true;
                SlagDepthDirty = true;
            }
        }
        private bool SlagDepthDirty = false;

        private int? _Heats = null;
        private int? _Heats_ORIG = null;
        /// <summary>
        /// Gets the current value for Heats
        /// </summary>
        public int? Heats
        {
            get { return _Heats; }
            set
            {
                _Heats = value;
                dirty = true;
                HeatsDirty = true;
            }
        }
        private bool HeatsDirty = false;

        /// <summary>
        /// The nullable bool is stored in SQL as the number 1 or 0, or as NULL, by every statement
        /// builder.
        /// </summary>
        private bool? _IsFirstAfterRelining = null;
        private bool? _IsFirstAfterRelining_ORIG = null;
        /// <summary>
        /// Gets the current value for IsFirstAfterRelining
        /// </summary>
        public bool? IsFirstAfterRelining
        {
            get { return _IsFirstAfterRelining; }
            set
            {
                _IsFirstAfterRelining = value;
                dirty = true;
                IsFirstAfterReliningDirty = true;
            }
        }
        private bool IsFirstAfterReliningDirty = false;

        private int? _MandrelUsed = null;
        private int? _MandrelUsed_ORIG = null;
        /// <summary>
        /// Gets the current value for MandrelUsed
        /// </summary>
        public int? MandrelUsed
        {
            get { return _MandrelUsed; }
            set
            {
                _MandrelUsed = value;
                dirty = true;
                MandrelUsedDirty = true;
            }
        }
        private bool MandrelUsedDirty = false;

        /// <summary>
        /// This is the third non-nullable integer column. CreateInsert and both Update forms write
        /// it through ToString without a null branch.
        /// </summary>
        private int _SequenceStateId = Constants.UNDEFINEDINT;
        private int _SequenceStateId_ORIG = Constants.UNDEFINEDINT;
        /// <summary>
        /// Gets the current value for SequenceStateId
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
        private bool SequenceStateIdDirty = false;

        private decimal? _HoldMinutes = null;
        private decimal? _HoldMinutes_ORIG = null;
        /// <summary>
        /// Gets the current value for HoldMinutes
        /// </summary>
        public decimal? HoldMinutes
        {
            get { return _HoldMinutes; }
            set
            {
                _HoldMinutes = value;
                dirty = true;
                HoldMinutesDirty = true;
            }
        }
        private bool HoldMinutesDirty = false;

        private string _CasterName = null;
        private string _CasterName_ORIG = null;
        /// <summary>
        /// Gets the current value for CasterName
        /// </summary>
        public string CasterName
        {
            get { return _CasterName; }
            set
            {
                // The literal 4 mirrors CasterNameMaxLength but is independent of it. Values
                // loaded from a DataRow bypass this setter, so they keep their full length.
                _CasterName = value.Left(4);
                dirty = true;
                CasterNameDirty = true;
            }
        }
        private bool CasterNameDirty = false;

        /// <summary>
        /// Resets the local column values to the original values (the way they were when loaded from table)
        /// </summary>
        public void ResetRecord()
        {
            // Each column goes back to the value captured at construction, and its flag is
            // cleared. For example, if TundishId was loaded as 3 and then set to 5, this gives 3
            // with TundishIdDirty false. Only InsertOrUpdate's identity step refreshes an _ORIG
            // copy after construction, so after a successful Update the reset still returns to
            // load-time values; the database is not touched.
            _SequenceId = _SequenceId_ORIG;
            SequenceIdDirty = false;

            _CasterCode = _CasterCode_ORIG;
            CasterCodeDirty = false;

            _FirstHeatId = _FirstHeatId_ORIG;
            FirstHeatIdDirty = false;

            _LastHeatId = _LastHeatId_ORIG;
            LastHeatIdDirty = false;

            _SequenceName = _SequenceName_ORIG;
            SequenceNameDirty = false;

            _TundishId = _TundishId_ORIG;
            TundishIdDirty = false;

            _StopperRodOpen = _StopperRodOpen_ORIG;
            StopperRodOpenDirty = false;

            _StopperRodClose = _StopperRodClose_ORIG;
            StopperRodCloseDirty = false;

            _AimDeskullTime = _AimDeskullTime_ORIG;
            AimDeskullTimeDirty = false;

            _DeskullTime = _DeskullTime_ORIG;
            DeskullTimeDirty = false;

            _TundishCar = _TundishCar_ORIG;
            TundishCarDirty = false;

            _SkullWeight = _SkullWeight_ORIG;
            SkullWeightDirty = false;

            _SlagDepth = _SlagDepth_ORIG;
            SlagDepthDirty = false;

            _Heats = _Heats_ORIG;
            HeatsDirty = false;

            _IsFirstAfterRelining = _IsFirstAfterRelining_ORIG;
            IsFirstAfterReliningDirty = false;

            _MandrelUsed = _MandrelUsed_ORIG;
            MandrelUsedDirty = false;

            _SequenceStateId = _SequenceStateId_ORIG;
            SequenceStateIdDirty = false;

            _HoldMinutes = _HoldMinutes_ORIG;
            HoldMinutesDirty = false;

            _CasterName = _CasterName_ORIG;
            CasterNameDirty = false;

            // The record flag and the delete mark are cleared after the columns, leaving the
            // instance as if freshly loaded.
            dirty = false;
            markForDelete = false;
        }
        #endregion	// Table - Sequence

        #region	"Constructors"
        /// <summary>
        /// Constructor - Creates a new instance of the Sequence class.
        /// </summary>
        public Sequence()
        {
        }

        /// <summary>
        /// Constructor - Creates a new instance of the Sequence class and initializes the database object stored in mySQLObject.
        /// </summary>
        public Sequence(Database database)
        {
            // Stores the Database used by the parameterless Insert, Update, InsertOrUpdate and
            // Delete overloads. All columns stay at their initial values, and every flag starts
            // cleared.
            this.mySQLObject = database;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="source">Object to copy</param>
        public Sequence(Sequence source)
        {
            // Reads the source through its public getters and stores each value as both current
            // and _ORIG. The copy's baseline is therefore the source's current state, including
            // unsaved edits. Because the copy's flags stay cleared, CreateUpdate on it returns an
            // empty string until a setter runs.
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

            // The Database reference is shared rather than duplicated. The source's dirty and
            // markForDelete flags are not carried over, so the copy starts clean.
            mySQLObject = source.mySQLObject;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sourceRow">Source data row</param>
        /// <param name="aliases">Aliases for columns (if any)</param>
        public Sequence(DataRow sourceRow, params Tuple<string,string>[] aliases)
        {
            string currColName = "";
            // ResolveColumns fills all 19 logical keys in both of its paths, so each TryGetValue
            // below finds an actual column name. The column may still be missing from the table
            // when the fallback path produced it.
            Dictionary<string, string> columns = ResolveColumns(sourceRow, aliases);
            if (columns != null)
            {
                columns.TryGetValue("SequenceId", out currColName);
                // DataColumnCollection returns null for a name the table does not have. The field
                // then keeps its initial value, and the _ORIG line below still records that value.
                if (sourceRow.Table.Columns[currColName] != null)
                {
                    // Field<Int32> throws InvalidCastException on DBNull, so the row must hold a
                    // value for this non-nullable column. Nullable columns below use Field<Int32?>
                    // and accept DBNull as null.
                    _SequenceId = sourceRow.Field<Int32>(currColName);
                }
                // The _ORIG copy is set whether or not the column was present. A later ResetRecord
                // or Update(database, where) then compares against exactly what this constructor
                // stored.
                _SequenceId_ORIG = _SequenceId;

                columns.TryGetValue("CasterCode", out currColName);
                if (sourceRow.Table.Columns[currColName] != null)
                {
                    _CasterCode = sourceRow.Field<Int32?>(currColName);
                }
                _CasterCode_ORIG = _CasterCode;

                columns.TryGetValue("FirstHeatId", out currColName);
                if (sourceRow.Table.Columns[currColName] != null)
                {
                    _FirstHeatId = sourceRow.Field<Int32?>(currColName);
                }
                _FirstHeatId_ORIG = _FirstHeatId;

                columns.TryGetValue("LastHeatId", out currColName);
                if (sourceRow.Table.Columns[currColName] != null)
                {
                    _LastHeatId = sourceRow.Field<Int32?>(currColName);
                }
                _LastHeatId_ORIG = _LastHeatId;

                columns.TryGetValue("SequenceName", out currColName);
                if (sourceRow.Table.Columns[currColName] != null)
                {
                    // Strings are assigned to the backing field directly, so neither the setter's
                    // Left nor its dirty flags are involved. A fresh instance therefore reports
                    // Dirty as false.
                    _SequenceName = sourceRow.Field<String>(currColName);
                }
                _SequenceName_ORIG = _SequenceName;

                columns.TryGetValue("TundishId", out currColName);
                if (sourceRow.Table.Columns[currColName] != null)
                {
                    _TundishId = sourceRow.Field<Int32>(currColName);
                }
                _TundishId_ORIG = _TundishId;

                columns.TryGetValue("StopperRodOpen", out currColName);
                if (sourceRow.Table.Columns[currColName] != null)
                {
                    _StopperRodOpen = sourceRow.Field<DateTime?>(currColName);
                }
                _StopperRodOpen_ORIG = _StopperRodOpen;

                columns.TryGetValue("StopperRodClose", out currColName);
                if (sourceRow.Table.Columns[currColName] != null)
                {
                    _StopperRodClose = sourceRow.Field<DateTime?>(currColName);
                }
                _StopperRodClose_ORIG = _StopperRodClose;

                columns.TryGetValue("AimDeskullTime", out currColName);
                if (sourceRow.Table.Columns[currColName] != null)
                {
                    _AimDeskullTime = sourceRow.Field<DateTime?>(currColName);
                }
                _AimDeskullTime_ORIG = _AimDeskullTime;

                columns.TryGetValue("DeskullTime", out currColName);
                if (sourceRow.Table.Columns[currColName] != null)
                {
                    _DeskullTime = sourceRow.Field<DateTime?>(currColName);
                }
                _DeskullTime_ORIG = _DeskullTime;

                columns.TryGetValue("TundishCar", out currColName);
                if (sourceRow.Table.Columns[currColName] != null)
                {
                    _TundishCar = sourceRow.Field<Int32?>(currColName);
                }
                _TundishCar_ORIG = _TundishCar;

                columns.TryGetValue("SkullWeight", out currColName);
                if (sourceRow.Table.Columns[currColName] != null)
                {
                    _SkullWeight = sourceRow.Field<Decimal?>(currColName);
                }
                _SkullWeight_ORIG = _SkullWeight;

                columns.TryGetValue("SlagDepth", out currColName);
                if (sourceRow.Table.Columns[currColName] != null)
                {
                    _SlagDepth = sourceRow.Field<Decimal?>(currColName);
                }
                _SlagDepth_ORIG = _SlagDepth;

                columns.TryGetValue("Heats", out currColName);
                if (sourceRow.Table.Columns[currColName] != null)
                {
                    _Heats = sourceRow.Field<Int32?>(currColName);
                }
                _Heats_ORIG = _Heats;

                columns.TryGetValue("IsFirstAfterRelining", out currColName);
                if (sourceRow.Table.Columns[currColName] != null)
                {
                    // The nullable bool is read with Field<bool?>, so a DBNull becomes null rather
                    // than false.
                    _IsFirstAfterRelining = sourceRow.Field<bool?>(currColName);
                }
                _IsFirstAfterRelining_ORIG = _IsFirstAfterRelining;

                columns.TryGetValue("MandrelUsed", out currColName);
                if (sourceRow.Table.Columns[currColName] != null)
                {
                    _MandrelUsed = sourceRow.Field<Int32?>(currColName);
                }
                _MandrelUsed_ORIG = _MandrelUsed;

                columns.TryGetValue("SequenceStateId", out currColName);
                if (sourceRow.Table.Columns[currColName] != null)
                {
                    _SequenceStateId = sourceRow.Field<Int32>(currColName);
                }
                _SequenceStateId_ORIG = _SequenceStateId;

                columns.TryGetValue("HoldMinutes", out currColName);
                if (sourceRow.Table.Columns[currColName] != null)
                {
                    _HoldMinutes = sourceRow.Field<Decimal?>(currColName);
                }
                _HoldMinutes_ORIG = _HoldMinutes;

                columns.TryGetValue("CasterName", out currColName);
                if (sourceRow.Table.Columns[currColName] != null)
                {
                    _CasterName = sourceRow.Field<String>(currColName);
                }
                _CasterName_ORIG = _CasterName;
            }
        }

        /// <summary>
        /// Constructor - Creates a new instance of the Sequence class and initializes the member variables from the data row.
        /// </summary>
        /// <remarks>
        /// The database object is stored in mySQLObject when the columns could be resolved.
        /// </remarks>
        public Sequence(Database database, DataRow sourceRow, params Tuple<string,string>[] aliases)
        {
            string currColName = "";
            Dictionary<string, string> columns = ResolveColumns(sourceRow, aliases);
            if (columns != null)
            {
                // This constructor stores the Database inside the same block as the column reads.
                // Its per-column steps match the constructor without a Database and must be kept
                // in step with it.
                mySQLObject = database;
                columns.TryGetValue("SequenceId", out currColName);
                if (sourceRow.Table.Columns[currColName] != null)
                {
                    // Same rule as the other constructor: Field<Int32> requires a non-null
                    // SequenceId in the row.
                    _SequenceId = sourceRow.Field<Int32>(currColName);
                }
                _SequenceId_ORIG = _SequenceId;

                columns.TryGetValue("CasterCode", out currColName);
                if (sourceRow.Table.Columns[currColName] != null)
                {
                    _CasterCode = sourceRow.Field<Int32?>(currColName);
                }
                _CasterCode_ORIG = _CasterCode;

                columns.TryGetValue("FirstHeatId", out currColName);
                if (sourceRow.Table.Columns[currColName] != null)
                {
                    _FirstHeatId = sourceRow.Field<Int32?>(currColName);
                }
                _FirstHeatId_ORIG = _FirstHeatId;

                columns.TryGetValue("LastHeatId", out currColName);
                if (sourceRow.Table.Columns[currColName] != null)
                {
                    _LastHeatId = sourceRow.Field<Int32?>(currColName);
                }
                _LastHeatId_ORIG = _LastHeatId;

                columns.TryGetValue("SequenceName", out currColName);
                if (sourceRow.Table.Columns[currColName] != null)
                {
                    _SequenceName = sourceRow.Field<String>(currColName);
                }
                _SequenceName_ORIG = _SequenceName;

                columns.TryGetValue("TundishId", out currColName);
                if (sourceRow.Table.Columns[currColName] != null)
                {
                    _TundishId = sourceRow.Field<Int32>(currColName);
                }
                _TundishId_ORIG = _TundishId;

                columns.TryGetValue("StopperRodOpen", out currColName);
                if (sourceRow.Table.Columns[currColName] != null)
                {
                    _StopperRodOpen = sourceRow.Field<DateTime?>(currColName);
                }
                _StopperRodOpen_ORIG = _StopperRodOpen;

                columns.TryGetValue("StopperRodClose", out currColName);
                if (sourceRow.Table.Columns[currColName] != null)
                {
                    _StopperRodClose = sourceRow.Field<DateTime?>(currColName);
                }
                _StopperRodClose_ORIG = _StopperRodClose;

                columns.TryGetValue("AimDeskullTime", out currColName);
                if (sourceRow.Table.Columns[currColName] != null)
                {
                    _AimDeskullTime = sourceRow.Field<DateTime?>(currColName);
                }
                _AimDeskullTime_ORIG = _AimDeskullTime;

                columns.TryGetValue("DeskullTime", out currColName);
                if (sourceRow.Table.Columns[currColName] != null)
                {
                    _DeskullTime = sourceRow.Field<DateTime?>(currColName);
                }
                _DeskullTime_ORIG = _DeskullTime;

                columns.TryGetValue("TundishCar", out currColName);
                if (sourceRow.Table.Columns[currColName] != null)
                {
                    _TundishCar = sourceRow.Field<Int32?>(currColName);
                }
                _TundishCar_ORIG = _TundishCar;

                columns.TryGetValue("SkullWeight", out currColName);
                if (sourceRow.Table.Columns[currColName] != null)
                {
                    _SkullWeight = sourceRow.Field<Decimal?>(currColName);
                }
                _SkullWeight_ORIG = _SkullWeight;

                columns.TryGetValue("SlagDepth", out currColName);
                if (sourceRow.Table.Columns[currColName] != null)
                {
                    _SlagDepth = sourceRow.Field<Decimal?>(currColName);
                }
                _SlagDepth_ORIG = _SlagDepth;

                columns.TryGetValue("Heats", out currColName);
                if (sourceRow.Table.Columns[currColName] != null)
                {
                    _Heats = sourceRow.Field<Int32?>(currColName);
                }
                _Heats_ORIG = _Heats;

                columns.TryGetValue("IsFirstAfterRelining", out currColName);
                if (sourceRow.Table.Columns[currColName] != null)
                {
                    _IsFirstAfterRelining = sourceRow.Field<bool?>(currColName);
                }
                _IsFirstAfterRelining_ORIG = _IsFirstAfterRelining;

                columns.TryGetValue("MandrelUsed", out currColName);
                if (sourceRow.Table.Columns[currColName] != null)
                {
                    _MandrelUsed = sourceRow.Field<Int32?>(currColName);
                }
                _MandrelUsed_ORIG = _MandrelUsed;

                columns.TryGetValue("SequenceStateId", out currColName);
                if (sourceRow.Table.Columns[currColName] != null)
                {
                    _SequenceStateId = sourceRow.Field<Int32>(currColName);
                }
                _SequenceStateId_ORIG = _SequenceStateId;

                columns.TryGetValue("HoldMinutes", out currColName);
                if (sourceRow.Table.Columns[currColName] != null)
                {
                    _HoldMinutes = sourceRow.Field<Decimal?>(currColName);
                }
                _HoldMinutes_ORIG = _HoldMinutes;

                columns.TryGetValue("CasterName", out currColName);
                if (sourceRow.Table.Columns[currColName] != null)
                {
                    _CasterName = sourceRow.Field<String>(currColName);
                }
                _CasterName_ORIG = _CasterName;
            }
        }
        #endregion	// Constructors

        #region	"Public Methods - Static (shared)"
        /// <summary>
        /// Returns the alias paired with columnName, or columnName unchanged when aliases is null
        /// or has no match. For example, with aliases [("SequenceName","SeqName")], the name
        /// SequenceName gives SeqName, and the name Heats gives Heats. The match uses exact string
        /// equality, so case must agree.
        /// </summary>
        public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
        {
            if(aliases != null)
            {
                // Array.Find returns the first tuple whose Item1 equals the name, so when a name
                // is aliased twice the earlier entry wins. It returns null when nothing matches.
                Tuple<string, string> tempVar = Array.Find(aliases, x => x.Item1 == columnName);
                columnName = tempVar != null ? tempVar.Item2 : columnName;
            }
            return columnName;
        }
        /// <summary>
        /// Builds a map from each logical name in ColumnNames to the column name to read from
        /// sourceRow. It first looks for 19 consecutive row columns that each start with the
        /// matching alias, in ColumnNames order. If no such run exists, every name maps to its
        /// alias.
        /// </summary>
        public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
        {
            string columnName = "";
            Dictionary<string, string> columns = new Dictionary<string, string>();
            // The positional search runs only when the row has strictly more columns than the 19
            // names, as with a joined or widened result. With 19 or fewer columns, the method goes
            // straight to the fallback below.
            if(sourceRow.Table.Columns.Count > ColumnNames.Length)
            {
                int a = 0;
                int maxA = sourceRow.Table.Columns.Count;
                int t = 0;
                int maxT = ColumnNames.Length;
                // a walks the row's columns and t walks ColumnNames. The loop ends when a full run
                // is found (t reaches 19) or the row's columns run out.
                while (a < maxA && t < maxT)
                {
                    columnName = GetAlias(aliases, ColumnNames[t]);
                    // StartsWith makes this a prefix match, so a row column named SequenceId2 also
                    // satisfies SequenceId. Matching pairs are recorded while the run continues.
                    if (sourceRow.Table.Columns[a].ColumnName.StartsWith(columnName))
                    {
                        columns.Add(ColumnNames[t], sourceRow.Table.Columns[a].ColumnName);
                        ++a;
                        ++t;
                    }
                    else
                    {
                        // On a mismatch, the search restarts one column after where the current
                        // run began, and the partial map is discarded. For example, a run that
                        // began at a=4 and matched three names (a=7, t=3) restarts at a = 7 - 3 +
                        // 1 = 5 with t = 0. With 21 columns [X, SequenceId ... CasterName, Y], the
                        // mismatch at a=0 moves to a=1, and 19 matches follow.
                        a = a - t + 1;
                        t = 0;
                        columns.Clear();
                    }
                }
                // If the row's columns ran out partway through a run, the partial map is discarded
                // so that the fallback below takes over.
                if(t != ColumnNames.Length)
                {
                    columns.Clear();
                }
            }
            // Fallback used when there was no positional search or it found no complete run. Each
            // logical name maps to its alias, or to itself with no alias.
            if(columns.Count == 0)
            {
                foreach (string colName in ColumnNames)
                {
                    columns.Add(colName, GetAlias(aliases, colName));
                }
            }
            return columns;
        }
        /// <summary>
        /// Retrieves a single record and returns a new instance of the Sequence class.
        /// </summary>
        /// <remarks>
        /// This method attempts to retrieve a single record from the database and returns an
        /// instance of this class that encapsulates that data.
        /// </remarks>
        public static Sequence SelectOne(Database database, Int32 SequenceId)
        {
            // The key is formatted into the SQL text as an integer. Only the first returned row is
            // used, and null is returned when no row matches.
            Sequence retVal = null;
            string strSQL = "SELECT * FROM Sequence WHERE ";
            strSQL += string.Format("SequenceId = {0}", SequenceId);
            DataTable sourceTable = database.ExecuteSelect(strSQL);
            if (sourceTable.Rows.Count > 0)
            {
                // With an empty alias array, names resolve to themselves unless the positional
                // search in ResolveColumns applies. This constructor stores no Database, so the
                // next line attaches one.
                retVal = new Sequence(sourceTable.Rows[0], new Tuple<string, string>[]{ });
                // Attaching the Database lets the parameterless Update, Insert and Delete work on
                // the returned instance.
                retVal.mySQLObject = database;
            }
            return retVal;
        }

        /// <summary>
        /// Retreieves the maximum record identity and returns a new instance of the Sequence class.
        /// </summary>
        /// <remarks> This method attempts to retrieve a single record from the database and returns an 
        /// instance of this class that encapsulates that data.
        /// </remarks>
        public static Sequence SelectMax(Database database)
        {
            Sequence retVal = null;
            // On an empty table the subquery yields NULL, and SequenceId = NULL matches no row, so
            // the method returns null.
            string strSQL = "SELECT * FROM Sequence WHERE SequenceId = (SELECT MAX(SequenceId) FROM Sequence) ";
            DataTable sourceTable = database.ExecuteSelect(strSQL);
            if (sourceTable.Rows.Count > 0)
            {
                retVal = new Sequence(sourceTable.Rows[0], new Tuple<string, string>[] { });
                retVal.mySQLObject = database;
            }
            return retVal;
        }

        /// <summary>
        /// Retrieves multiple records and returns a List (typed) of Sequence objects.
        /// </summary>
        /// <remarks>
        /// This method attempts to retrieve all records that match the filter and sort options specified.
        /// </remarks>
        /// <param name="database">database object.</param>
        /// <param name="where">Option filter statement. This is the WHERE part of the database select statement.</param>
        /// <param name="orderBy">Option sorting statement. This is the ORDER BY part of the database select statement.</param>
        /// <param name="rowCount">If 0 (zero), returns ALL rows. Otherwise, just returns the specified number of rows (SELECT TOP).</param>		
        public static List<Sequence> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            // Returns an empty list, never null, when no row matches.
            List<Sequence> retVal = new List<Sequence>();
            string strSQL = "";
            // A positive rowCount adds TOP. For example, SelectMany(db, "TundishId = 3",
            // "SequenceId DESC", 10) builds SELECT TOP 10 * FROM Sequence WHERE TundishId = 3
            // ORDER BY SequenceId DESC. A rowCount of zero or below returns every matching row.
            if (rowCount > 0)
            {
                // where is the bare condition without the WHERE keyword, which this method adds
                // itself. It must be an empty string rather than null, because .Length is read on
                // it.
                if (where.Length > 0)
                    strSQL = string.Format("SELECT TOP {0} * FROM Sequence WHERE {1}", rowCount, where);
                else
                    strSQL = string.Format("SELECT TOP {0} * FROM Sequence", rowCount);
            }
            else
            {
                if (where.Length > 0)
                    strSQL = string.Format("SELECT * FROM Sequence WHERE {0}", where);
                else
                    strSQL = string.Format("SELECT * FROM Sequence");
            }
            // orderBy is the bare column list without ORDER BY; like where, it must be non-null.
            if (orderBy.Length > 0)
            {
                strSQL += string.Format(" ORDER BY {0}", orderBy);
            }
            DataTable sourceTable = database.ExecuteSelect(strSQL);
            foreach(DataRow dr in sourceTable.Rows)
            {
                // Each row becomes its own instance with the shared Database attached and every
                // flag cleared.
                Sequence instance = new Sequence(dr, new Tuple<string, string>[] { });
                instance.mySQLObject = database;
                retVal.Add(instance);
            }
            return retVal;
        }
        #endregion	// Public Methods - Static (shared)

        #region	"Public Methods - Instance"
        /// <summary>
        /// Creates a SQL insert statement used to insert one row using the current instance value. Since this
        /// method is custom generated, the insert statement may not include all fields.  It is important to remember
        /// that the insert method will execute this create insert method; therefore, this method should NEVER alter
        /// the dirty flags of this class module.
        /// </summary>
        public string CreateInsert()
        {
            // Lists only flagged columns, in the fixed order below. For example, after setting
            // SequenceName to A'B and TundishId to 7 on a fresh instance, the result is INSERT
            // INTO Sequence(SequenceName,TundishId) VALUES ('A''B',7). This method reads the flags
            // but does not change them.
            string strSql = "INSERT INTO Sequence";
            string sqlPart1 = "(";
            string sqlPart2 = " VALUES (";
            string sep = "";

            // SequenceId is included only when it was assigned through the property. An instance
            // whose key was never set leaves the column out of the statement.
            if (SequenceIdDirty)
            {
                sqlPart1 += string.Format("{0}SequenceId", sep);
                // Non-nullable integers are written with plain ToString and no quotes.
                sqlPart2 += string.Format("{0}{1}", sep, _SequenceId.ToString());	// This is a number column...
                sep = ",";
            }
            if (CasterCodeDirty)
            {
                sqlPart1 += string.Format("{0}CasterCode", sep);
                // A flagged nullable number is written as NULL when empty, so the column is still
                // named in the column list.
                sqlPart2 += string.Format("{0}{1}", sep, _CasterCode.HasValue ? _CasterCode.ToString() : "NULL");	// This is a number column...
                sep = ",";
            }
            if (FirstHeatIdDirty)
            {
                sqlPart1 += string.Format("{0}FirstHeatId", sep);
                sqlPart2 += string.Format("{0}{1}", sep, _FirstHeatId.HasValue ? _FirstHeatId.ToString() : "NULL");	// This is a number column...
                sep = ",";
            }
            if (LastHeatIdDirty)
            {
                sqlPart1 += string.Format("{0}LastHeatId", sep);
                sqlPart2 += string.Format("{0}{1}", sep, _LastHeatId.HasValue ? _LastHeatId.ToString() : "NULL");	// This is a number column...
                sep = ",";
            }
            if (SequenceNameDirty)
            {
                sqlPart1 += string.Format("{0}SequenceName", sep);
                // Single quotes are doubled before the value is wrapped in quotes, so A'B becomes
                // 'A''B'. The value is read through the getter.
                string tempVar_SequenceName = SequenceName;
                tempVar_SequenceName = tempVar_SequenceName.Replace("'", "''");
                sqlPart2 += string.Format("{0}'{1}'", sep, tempVar_SequenceName);
                sep = ",";
            }
            if (TundishIdDirty)
            {
                sqlPart1 += string.Format("{0}TundishId", sep);
                sqlPart2 += string.Format("{0}{1}", sep, _TundishId.ToString());	// This is a number column...
                sep = ",";
            }
            if (StopperRodOpenDirty)
            {
                sqlPart1 += string.Format("{0}StopperRodOpen", sep);
                // Dates are written as a quoted string in the sortable pattern with milliseconds,
                // using InvariantCulture so the text does not depend on the machine's regional
                // settings.
                sqlPart2 += string.Format("{0}{1}", sep, _StopperRodOpen.HasValue ? "'" + _StopperRodOpen.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture) + "'" : "NULL");
                sep = ",";
            }
            if (StopperRodCloseDirty)
            {
                sqlPart1 += string.Format("{0}StopperRodClose", sep);
                sqlPart2 += string.Format("{0}{1}", sep, _StopperRodClose.HasValue ? "'" + _StopperRodClose.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture) + "'" : "NULL");
                sep = ",";
            }
            if (AimDeskullTimeDirty)
            {
                sqlPart1 += string.Format("{0}AimDeskullTime", sep);
                sqlPart2 += string.Format("{0}{1}", sep, _AimDeskullTime.HasValue ? "'" + _AimDeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture) + "'" : "NULL");
                sep = ",";
            }
            if (DeskullTimeDirty)
            {
                sqlPart1 += string.Format("{0}DeskullTime", sep);
                sqlPart2 += string.Format("{0}{1}", sep, _DeskullTime.HasValue ? "'" + _DeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture) + "'" : "NULL");
                sep = ",";
            }
            if (TundishCarDirty)
            {
                sqlPart1 += string.Format("{0}TundishCar", sep);
                sqlPart2 += string.Format("{0}{1}", sep, _TundishCar.HasValue ? _TundishCar.ToString() : "NULL");	// This is a number column...
                sep = ",";
            }
            if (SkullWeightDirty)
            {
                sqlPart1 += string.Format("{0}SkullWeight", sep);
                sqlPart2 += string.Format("{0}{1}", sep, _SkullWeight.HasValue ? _SkullWeight.ToString() : "NULL");	// This is a number column...
                sep = ",";
            }
            if (SlagDepthDirty)
            {
                sqlPart1 += string.Format("{0}SlagDepth", sep);
                sqlPart2 += string.Format("{0}{1}", sep, _SlagDepth.HasValue ? _SlagDepth.ToString() : "NULL");	// This is a number column...
                sep = ",";
            }
            if (HeatsDirty)
            {
                sqlPart1 += string.Format("{0}Heats", sep);
                sqlPart2 += string.Format("{0}{1}", sep, _Heats.HasValue ? _Heats.ToString() : "NULL");	// This is a number column...
                sep = ",";
            }
            if (IsFirstAfterReliningDirty)
            {
                sqlPart1 += string.Format("{0}IsFirstAfterRelining", sep);
                // The nullable bool becomes 1, 0 or NULL.
                sqlPart2 += string.Format("{0}{1}", sep, _IsFirstAfterRelining.HasValue ? (_IsFirstAfterRelining.Value ? "1" : "0") : "NULL");	// This is a number column...
                sep = ",";
            }
            if (MandrelUsedDirty)
            {
                sqlPart1 += string.Format("{0}MandrelUsed", sep);
                sqlPart2 += string.Format("{0}{1}", sep, _MandrelUsed.HasValue ? _MandrelUsed.ToString() : "NULL");	// This is a number column...
                sep = ",";
            }
            if (SequenceStateIdDirty)
            {
                sqlPart1 += string.Format("{0}SequenceStateId", sep);
                sqlPart2 += string.Format("{0}{1}", sep, _SequenceStateId.ToString());	// This is a number column...
                sep = ",";
            }
            if (HoldMinutesDirty)
            {
                sqlPart1 += string.Format("{0}HoldMinutes", sep);
                sqlPart2 += string.Format("{0}{1}", sep, _HoldMinutes.HasValue ? _HoldMinutes.ToString() : "NULL");	// This is a number column...
                sep = ",";
            }
            if (CasterNameDirty)
            {
                sqlPart1 += string.Format("{0}CasterName", sep);
                string tempVar_CasterName = CasterName;
                tempVar_CasterName = tempVar_CasterName.Replace("'", "''");
                sqlPart2 += string.Format("{0}'{1}'", sep, tempVar_CasterName);
                sep = ",";
            }
            // The two halves are closed and joined so that the column list and the value list line
            // up one for one.
            strSql += sqlPart1 + ")";
            strSql += sqlPart2 + ")";
            return strSql;
        }

        /// <summary>
        /// Saves the current data row by inserting the data into the database.
        /// </summary>
        /// <returns>
        /// The insert results, holding the number of rows that were inserted (should always be one, but could be zero).
        /// </returns>
        /// <remarks> This method uses the create insert SQL method.
        /// </remarks>
        public InsertResults Insert(Database database)
        {
            // Builds the statement from the current flags, then runs it. Flags are cleared only
            // when the result reports at least one inserted row, so after a zero-row result or a
            // null result a retry sends the same columns. The _ORIG copies are not updated here.
            InsertResults retVal = null;
            string strInsertSQL = CreateInsert();
            // CreateInsert returns non-empty text even when no column is flagged, so this test
            // lets every call through.
            if (strInsertSQL.Length > 0)
            {
                retVal = database.ExecuteInsert(strInsertSQL);
                // The flags stay set when the result is null or reports no rows. The same
                // InsertResults is returned to the caller either way.
                if (retVal != null && retVal.RowCount > 0)
                {
                    this.dirty = false;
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
                }
            }
            return retVal;
        }
        /// <summary>
        /// Uses the Database stored by a constructor or a Select method, and throws a plain
        /// Exception when none was stored.
        /// </summary>
        public InsertResults Insert()
        {
            InsertResults retVal = null;
            if (this.mySQLObject != null)
            {
                retVal = Insert(this.mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return retVal;
        }
        /// <summary>
        /// Creates a SQL update statement used to update one row using the current instance value. Since this
        /// method is custom generated, the update statement may not include all fields. It is important to remember
        /// that the update method will execute this create update method; therefore, this method should NEVER alter
        /// the dirty flags of this class module.
        /// </summary>
        public string CreateUpdate()
        {
            // Returns an empty string when nothing is flagged. It also recomputes the record flag:
            // dirty is cleared first and raised again by each flagged column. For example, if
            // SequenceId was loaded as 12, setting HoldMinutes to null and CasterName to A'B gives
            // UPDATE Sequence SET HoldMinutes = NULL,CasterName = 'A''B' WHERE SequenceId = 12.
            string retVal = "";
            if(this.dirty)
            { 
                // This reset is why Dirty can change just from calling CreateUpdate. When dirty
                // was set but no column flag is, it ends false and the result is blanked.
                this.dirty = false;
                string strSep = "";
                string strPart = "";
                retVal = "UPDATE Sequence SET ";

                if (SequenceIdDirty)
                {
                    this.dirty = true;
                    // strSep is empty for the first flagged column and a comma afterwards, so the
                    // SET list needs no trimming.
                    strPart = string.Format("{0}SequenceId = {1}", strSep, _SequenceId.ToString());
                    strSep = ",";
                    retVal += strPart;
                }
                if (CasterCodeDirty)
                {
                    this.dirty = true;
                    if(_CasterCode == null)
                    {
                        // A null writes the NULL keyword; the extra argument to string.Format has
                        // no placeholder and does not appear in the text.
                        strPart = string.Format("{0}CasterCode = NULL", strSep, _CasterCode);
                    }
                    else
                    {
                        // Nullable ints are formatted through string.Format, which uses the
                        // value's own ToString.
                        strPart = string.Format("{0}CasterCode = {1}", strSep, _CasterCode);
                    }
                    strSep = ",";
                    retVal += strPart;
                }
                if (FirstHeatIdDirty)
                {
                    this.dirty = true;
                    if(_FirstHeatId == null)
                    {
                        strPart = string.Format("{0}FirstHeatId = NULL", strSep, _FirstHeatId);
                    }
                    else
                    {
                        strPart = string.Format("{0}FirstHeatId = {1}", strSep, _FirstHeatId);
                    }
                    strSep = ",";
                    retVal += strPart;
                }
                if (LastHeatIdDirty)
                {
                    this.dirty = true;
                    if(_LastHeatId == null)
                    {
                        strPart = string.Format("{0}LastHeatId = NULL", strSep, _LastHeatId);
                    }
                    else
                    {
                        strPart = string.Format("{0}LastHeatId = {1}", strSep, _LastHeatId);
                    }
                    strSep = ",";
                    retVal += strPart;
                }
                if (SequenceNameDirty)
                {
                    this.dirty = true;
                    if(_SequenceName == null)
                    {
                        strPart = string.Format("{0}SequenceName = NULL", strSep, _SequenceName);
                    }
                    else
                    {
                        // Quotes are doubled here just as in CreateInsert, so the value stays one
                        // SQL string literal.
                        string tempVar_SequenceName = SequenceName;
                        tempVar_SequenceName = tempVar_SequenceName.Replace("'", "''");
                        strPart = string.Format("{0}SequenceName = '{1}'", strSep, tempVar_SequenceName);
                    }
                    strSep = ",";
                    retVal += strPart;
                }
                if (TundishIdDirty)
                {
                    this.dirty = true;
                    strPart = string.Format("{0}TundishId = {1}", strSep, _TundishId.ToString());
                    strSep = ",";
                    retVal += strPart;
                }
                if (StopperRodOpenDirty)
                {
                    this.dirty = true;
                    if(_StopperRodOpen == null)
                    {
                        strPart = string.Format("{0}StopperRodOpen = NULL", strSep, _StopperRodOpen);
                    }
                    else
                    {
                        // Same invariant date pattern as CreateInsert, so inserts and updates
                        // write identical text for the same value.
                        strPart = string.Format("{0}StopperRodOpen = '{1}'", strSep, _StopperRodOpen.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    strSep = ",";
                    retVal += strPart;
                }
                if (StopperRodCloseDirty)
                {
                    this.dirty = true;
                    if(_StopperRodClose == null)
                    {
                        strPart = string.Format("{0}StopperRodClose = NULL", strSep, _StopperRodClose);
                    }
                    else
                    {
                        strPart = string.Format("{0}StopperRodClose = '{1}'", strSep, _StopperRodClose.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    strSep = ",";
                    retVal += strPart;
                }
                if (AimDeskullTimeDirty)
                {
                    this.dirty = true;
                    if(_AimDeskullTime == null)
                    {
                        strPart = string.Format("{0}AimDeskullTime = NULL", strSep, _AimDeskullTime);
                    }
                    else
                    {
                        strPart = string.Format("{0}AimDeskullTime = '{1}'", strSep, _AimDeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    strSep = ",";
                    retVal += strPart;
                }
                if (DeskullTimeDirty)
                {
                    this.dirty = true;
                    if(_DeskullTime == null)
                    {
                        strPart = string.Format("{0}DeskullTime = NULL", strSep, _DeskullTime);
                    }
                    else
                    {
                        strPart = string.Format("{0}DeskullTime = '{1}'", strSep, _DeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    strSep = ",";
                    retVal += strPart;
                }
                if (TundishCarDirty)
                {
                    this.dirty = true;
                    if(_TundishCar == null)
                    {
                        strPart = string.Format("{0}TundishCar = NULL", strSep, _TundishCar);
                    }
                    else
                    {
                        strPart = string.Format("{0}TundishCar = {1}", strSep, _TundishCar);
                    }
                    strSep = ",";
                    retVal += strPart;
                }
                if (SkullWeightDirty)
                {
                    this.dirty = true;
                    if(_SkullWeight == null)
                    {
                        strPart = string.Format("{0}SkullWeight = NULL", strSep, _SkullWeight);
                    }
                    else
                    {
                        strPart = string.Format("{0}SkullWeight = {1}", strSep, _SkullWeight);
                    }
                    strSep = ",";
                    retVal += strPart;
                }
                if (SlagDepthDirty)
                {
                    this.dirty = true;
                    if(_SlagDepth == null)
                    {
                        strPart = string.Format("{0}SlagDepth = NULL", strSep, _SlagDepth);
                    }
                    else
                    {
                        strPart = string.Format("{0}SlagDepth = {1}", strSep, _SlagDepth);
                    }
                    strSep = ",";
                    retVal += strPart;
                }
                if (HeatsDirty)
                {
                    this.dirty = true;
                    if(_Heats == null)
                    {
                        strPart = string.Format("{0}Heats = NULL", strSep, _Heats);
                    }
                    else
                    {
                        strPart = string.Format("{0}Heats = {1}", strSep, _Heats);
                    }
                    strSep = ",";
                    retVal += strPart;
                }
                if (IsFirstAfterReliningDirty)
                {
                    this.dirty = true;
                    if(_IsFirstAfterRelining == null)
                    {
                        strPart = string.Format("{0}IsFirstAfterRelining = NULL", strSep, _IsFirstAfterRelining);
                    }
                    else
                    {
                        // The bool is written as the integer 1 or 0.
                        strPart = string.Format("{0}IsFirstAfterRelining = {1}", strSep, _IsFirstAfterRelining.Value ? 1 : 0);
                    }
                    strSep = ",";
                    retVal += strPart;
                }
                if (MandrelUsedDirty)
                {
                    this.dirty = true;
                    if(_MandrelUsed == null)
                    {
                        strPart = string.Format("{0}MandrelUsed = NULL", strSep, _MandrelUsed);
                    }
                    else
                    {
                        strPart = string.Format("{0}MandrelUsed = {1}", strSep, _MandrelUsed);
                    }
                    strSep = ",";
                    retVal += strPart;
                }
                if (SequenceStateIdDirty)
                {
                    this.dirty = true;
                    strPart = string.Format("{0}SequenceStateId = {1}", strSep, _SequenceStateId.ToString());
                    strSep = ",";
                    retVal += strPart;
                }
                if (HoldMinutesDirty)
                {
                    this.dirty = true;
                    if(_HoldMinutes == null)
                    {
                        strPart = string.Format("{0}HoldMinutes = NULL", strSep, _HoldMinutes);
                    }
                    else
                    {
                        strPart = string.Format("{0}HoldMinutes = {1}", strSep, _HoldMinutes);
                    }
                    strSep = ",";
                    retVal += strPart;
                }
                if (CasterNameDirty)
                {
                    this.dirty = true;
                    if(_CasterName == null)
                    {
                        strPart = string.Format("{0}CasterName = NULL", strSep, _CasterName);
                    }
                    else
                    {
                        string tempVar_CasterName = CasterName;
                        tempVar_CasterName = tempVar_CasterName.Replace("'", "''");
                        strPart = string.Format("{0}CasterName = '{1}'", strSep, tempVar_CasterName);
                    }
                    strSep = ",";
                    retVal += strPart;
                }
                // The row is selected by the current _SequenceId, not _SequenceId_ORIG. After
                // assigning a new SequenceId, both the SET list and the WHERE clause carry the new
                // value.
                retVal += " WHERE ";
                strPart = string.Format("SequenceId = {0}", _SequenceId.ToString());
                retVal += strPart;
            }
            // Clears the result when no column flag raised dirty again, which turns the whole call
            // into a no-op.
            if (!this.dirty)
                retVal = "";
            return retVal;
        }

        /// <summary>
        /// Saves the instance variables into the database using an SQL update statement.
        /// </summary>
        /// <returns>True if rows were updated or nothing needed to be saved.</returns>
        /// <remarks>This method uses the custom update SQL method.
        /// </remarks>
        public bool Update(Database database)
        {
            // Starts as true, so an instance with nothing flagged reports success without running
            // any SQL.
            bool retVal = true;
            string strUpdateSQL = CreateUpdate();
            if (strUpdateSQL.Length > 0)
            {
                // Success means the database reported at least one affected row. For example, zero
                // rows for a SequenceId that no longer exists returns false and keeps the flags.
                retVal = (database.ExecuteUpdate(strUpdateSQL) > 0);
                if (retVal)
                {
                    // Clears the flags only after a successful update. The _ORIG copies are left
                    // as loaded, so ResetRecord afterwards returns to load-time values.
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
                }
            }
            return retVal;
        }
        /// <summary>
        /// Needs the Database stored at construction or by a Select method, and throws a plain
        /// Exception otherwise.
        /// </summary>
        public bool Update()
        {
            bool retVal = false;
            if (this.mySQLObject != null)
            {
                retVal = Update(this.mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return retVal;
        }

        /// <summary>
        /// Saves the instance variables into the database using an SQL update statement.
        /// </summary>
        /// <param name="where">The WHERE clause for the update statement.</param>
        /// <returns>True if rows were updated.</returns>
        /// <remarks>This method always uses a non-parameterized SQL statement.
        /// Only the columns whose values differ from the originally loaded values are updated.
        /// </remarks>
        public bool Update(Database database, string where)
        {
            // Ignores the dirty flags and instead compares each current value with its _ORIG copy.
            // Assigning an unchanged value therefore adds nothing here, unlike CreateUpdate. It
            // starts as true, so no differences means success without a database call.
            bool retVal = true;
            string strSep = "";
            string strPart = "";
            string strUpdateSQL = "UPDATE Sequence SET ";
            // Nullable comparisons treat null and a value as different, so clearing a loaded
            // CasterCode adds CasterCode = NULL.
            if (this._SequenceId != _SequenceId_ORIG)
            {
                strPart = string.Format("{0}SequenceId = {1}", strSep, _SequenceId.ToString());
                strSep = ",";
                strUpdateSQL += strPart;
            }
            if (this._CasterCode != _CasterCode_ORIG)
            {
                strPart = string.Format("{0}CasterCode = {1}", strSep, _CasterCode.HasValue ? _CasterCode.ToString() : "NULL");
                strSep = ",";
                strUpdateSQL += strPart;
            }
            if (this._FirstHeatId != _FirstHeatId_ORIG)
            {
                strPart = string.Format("{0}FirstHeatId = {1}", strSep, _FirstHeatId.HasValue ? _FirstHeatId.ToString() : "NULL");
                strSep = ",";
                strUpdateSQL += strPart;
            }
            if (this._LastHeatId != _LastHeatId_ORIG)
            {
                strPart = string.Format("{0}LastHeatId = {1}", strSep, _LastHeatId.HasValue ? _LastHeatId.ToString() : "NULL");
                strSep = ",";
                strUpdateSQL += strPart;
            }
            if (this._SequenceName != _SequenceName_ORIG)
            {
                string tempVar__SequenceName = SequenceName;
                // A null name is written as NULL; any other value has its quotes doubled and is
                // wrapped in quotes.
                strPart = tempVar__SequenceName == null ? string.Format("{0}SequenceName = NULL", strSep) : string.Format("{0}SequenceName = '{1}'", strSep, tempVar__SequenceName.Replace("'", "''"));
                strSep = ",";
                strUpdateSQL += strPart;
            }
            if (this._TundishId != _TundishId_ORIG)
            {
                strPart = string.Format("{0}TundishId = {1}", strSep, _TundishId.ToString());
                strSep = ",";
                strUpdateSQL += strPart;
            }
            if (this._StopperRodOpen != _StopperRodOpen_ORIG)
            {
                strPart = string.Format("{0}StopperRodOpen = {1}", strSep, _StopperRodOpen.HasValue ? "'" + _StopperRodOpen.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture) + "'" : "NULL");
                strSep = ",";
                strUpdateSQL += strPart;
            }
            if (this._StopperRodClose != _StopperRodClose_ORIG)
            {
                strPart = string.Format("{0}StopperRodClose = {1}", strSep, _StopperRodClose.HasValue ? "'" + _StopperRodClose.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture) + "'" : "NULL");
                strSep = ",";
                strUpdateSQL += strPart;
            }
            if (this._AimDeskullTime != _AimDeskullTime_ORIG)
            {
                strPart = string.Format("{0}AimDeskullTime = {1}", strSep, _AimDeskullTime.HasValue ? "'" + _AimDeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture) + "'" : "NULL");
                strSep = ",";
                strUpdateSQL += strPart;
            }
            if (this._DeskullTime != _DeskullTime_ORIG)
            {
                strPart = string.Format("{0}DeskullTime = {1}", strSep, _DeskullTime.HasValue ? "'" + _DeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture) + "'" : "NULL");
                strSep = ",";
                strUpdateSQL += strPart;
            }
            if (this._TundishCar != _TundishCar_ORIG)
            {
                strPart = string.Format("{0}TundishCar = {1}", strSep, _TundishCar.HasValue ? _TundishCar.ToString() : "NULL");
                strSep = ",";
                strUpdateSQL += strPart;
            }
            if (this._SkullWeight != _SkullWeight_ORIG)
            {
                strPart = string.Format("{0}SkullWeight = {1}", strSep, _SkullWeight.HasValue ? _SkullWeight.ToString() : "NULL");
                strSep = ",";
                strUpdateSQL += strPart;
            }
            if (this._SlagDepth != _SlagDepth_ORIG)
            {
                strPart = string.Format("{0}SlagDepth = {1}", strSep, _SlagDepth.HasValue ? _SlagDepth.ToString() : "NULL");
                strSep = ",";
                strUpdateSQL += strPart;
            }
            if (this._Heats != _Heats_ORIG)
            {
                strPart = string.Format("{0}Heats = {1}", strSep, _Heats.HasValue ? _Heats.ToString() : "NULL");
                strSep = ",";
                strUpdateSQL += strPart;
            }
            if (this._IsFirstAfterRelining != _IsFirstAfterRelining_ORIG)
            {
                strPart = string.Format("{0}IsFirstAfterRelining = {1}", strSep, _IsFirstAfterRelining.HasValue ? (_IsFirstAfterRelining.Value ? "1" : "0") : "NULL");
                strSep = ",";
                strUpdateSQL += strPart;
            }
            if (this._MandrelUsed != _MandrelUsed_ORIG)
            {
                strPart = string.Format("{0}MandrelUsed = {1}", strSep, _MandrelUsed.HasValue ? _MandrelUsed.ToString() : "NULL");
                strSep = ",";
                strUpdateSQL += strPart;
            }
            if (this._SequenceStateId != _SequenceStateId_ORIG)
            {
                strPart = string.Format("{0}SequenceStateId = {1}", strSep, _SequenceStateId.ToString());
                strSep = ",";
                strUpdateSQL += strPart;
            }
            if (this._HoldMinutes != _HoldMinutes_ORIG)
            {
                strPart = string.Format("{0}HoldMinutes = {1}", strSep, _HoldMinutes.HasValue ? _HoldMinutes.ToString() : "NULL");
                strSep = ",";
                strUpdateSQL += strPart;
            }
            if (this._CasterName != _CasterName_ORIG)
            {
                string tempVar__CasterName = CasterName;
                strPart = tempVar__CasterName == null ? string.Format("{0}CasterName = NULL", strSep) : string.Format("{0}CasterName = '{1}'", strSep, tempVar__CasterName.Replace("'", "''"));
                strSep = ",";
                strUpdateSQL += strPart;
            }
            // where is appended after a single space with no keyword added, so the caller must
            // include WHERE, as in WHERE SequenceId = 12. This differs from SelectMany and the
            // static Delete, which add the keyword themselves.
            strUpdateSQL += " ";
            strUpdateSQL += where;
            // A non-empty separator means at least one column differed. Neither the flags nor the
            // _ORIG copies are changed, so repeating the call sends the same differences again.
            if (strSep.Length > 0)
            {
                retVal = (database.ExecuteUpdate(strUpdateSQL) > 0);
            }
            return retVal;
        }

        /// <summary>
        /// Checks whether the record is already in the database. If the record is not in the database,
        /// it performs an insert; otherwise, it performs an update.
        /// </summary>
        public InsertResults InsertOrUpdate(Database database)
        {
            // Counts rows with the current SequenceId to choose between Insert and Update. If the
            // count query returns no rows at all, doInsert stays true and an insert is attempted.
            InsertResults returnValue = null;
            bool doInsert = true;
            string strCountSQL = string.Format("SELECT COUNT(*) FROM Sequence ");
            strCountSQL += " WHERE ";
            strCountSQL += string.Format(string.Format("SequenceId = {0} ", SequenceId));
            DataTable rsSource = database.ExecuteSelect(strCountSQL);
            if (rsSource.Rows.Count > 0)
                doInsert = (Convert.ToInt32(rsSource.Rows[0][0]) == 0);
            if (doInsert)
            {
                returnValue = this.Insert(database);
                // When the insert result reports a valid identity, that identity replaces both
                // _SequenceId and its _ORIG copy. Later CreateUpdate and CreateDelete calls then
                // target the new row.
                if (returnValue.IdentityValid())
                {
                    _SequenceId = returnValue.Identity32.Value;
                    _SequenceId_ORIG = _SequenceId;
                }
                // Insert(database) has already cleared the flags on success, so this only repeats
                // the record flag reset.
                if(returnValue != null && returnValue.RowCount > 0)
                {
                    dirty = false;
                }
            }
            else
            {
                // The update path goes through CreateUpdate and its flags. The result is wrapped
                // as an InsertResults built with 1 on success or 0 on failure, so both paths
                // return the same type.
                if (Update(database))
                {
                    returnValue = new InsertResults(1);
                    dirty = false;
                }
                else
                {
                    returnValue = new InsertResults(0);
                }
            }
            return returnValue;
        }
        /// <summary>
        /// Needs the stored Database, and throws a plain Exception without one.
        /// </summary>
        public InsertResults InsertOrUpdate()
        {
            InsertResults retVal = null;
            if (this.mySQLObject != null)
            {
                retVal = InsertOrUpdate(this.mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return retVal;
        }

        /// <summary>
        /// Creates a SQL delete statement used to delete one row using the current instance value. Since this
        /// method is custom generated, the delete statement may not include all fields. It is important to remember
        /// that the delete method will execute this create delete method; therefore, this method should NEVER alter
        /// the dirty flags of this class module.
        /// </summary>
        public string CreateDelete()
        {
            // Targets the single row whose SequenceId equals the current _SequenceId, whatever the
            // flags say. The returned text is never empty.
            string strSql = "DELETE FROM Sequence ";
            string strWhere = "";
            strSql += " WHERE ";
            strWhere = string.Format("SequenceId = {0}", _SequenceId.ToString());
            strSql += strWhere;
            return strSql;
        }
        /// <summary>
        /// Returns true when at least one row was removed. The instance's fields and flags are left
        /// as they were.
        /// </summary>
        public bool Delete(Database database)
        {
            bool retVal = true;
            string strDeleteSQL = CreateDelete();
            if (strDeleteSQL.Length > 0)
            {
                retVal = (database.ExecuteDelete(strDeleteSQL)) > 0;
            }
            return retVal;
        }
        /// <summary>
        /// Uses the stored Database, and throws a plain Exception when none was stored.
        /// </summary>
        public bool Delete()
        {
            bool retVal = false;
            if (this.mySQLObject != null)
            {
                retVal = this.Delete(this.mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return retVal;
        }
        /// <summary>
        /// Static form that deletes every row matching where. where is the bare condition, because
        /// WHERE is already part of the text. The length check always passes, so the statement
        /// always runs.
        /// </summary>
        public static bool Delete(Database database, string where)
        {
            bool retVal = true;
            string strDeleteSQL = string.Format("DELETE FROM Sequence WHERE {0}", where);
            if (strDeleteSQL.Length > 0)
            {
                retVal = (database.ExecuteDelete(strDeleteSQL)) > 0;
            }
            return retVal;
        }
        /// <summary>
        /// Instance convenience for the static Delete above, using the stored Database; it throws
        /// when none was stored.
        /// </summary>
        public bool Delete(string where)
        {
            bool retVal = false;
            if(this.mySQLObject != null)
            {
                retVal = Delete(this.mySQLObject, where);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return retVal;
        }
        #endregion	// Public Methods - Instance
    }
}
