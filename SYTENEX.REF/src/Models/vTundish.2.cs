/*
 * Maps a row of the vTundish view onto an object with one property per column, records which
 * properties change, and turns those changes into SQL text run through a Database object. Rows
 * arrive through the DataRow constructors, which ask ResolveColumns and GetAlias where each column
 * lives (by name, by alias, or as part of a run inside a wider row) and store each value with an
 * _ORIG copy. Setters raise a per-column flag and a record flag. CreateInsert and CreateUpdate
 * write only flagged columns, while Update(database, where) compares values with their _ORIG
 * copies. A successful Insert or UpdateNoWhereClause clears the flags and refreshes _ORIG, and
 * ResetRecord rolls back to it.
 */
using System;
using System.Data;
using System.Globalization;
using System.Collections.Generic;
using CommonLibrary;
using CommonLibrary.Database;
using System.Linq;

namespace SYTENEX.REF.Models
{
    /// <summary>
    /// Holds one vTundish row. Each column has a current backing field, an _ORIG copy of the value
    /// as last loaded, copied or saved, and a per-column Dirty flag that only the property setter
    /// raises. Constructors write the backing fields directly, so a freshly loaded or copied object
    /// starts with every flag false and current equal to _ORIG. The static select methods build
    /// objects, and the instance methods write changes back through either the attached Database in
    /// mySQLObject or one passed in.
    /// </summary>
    public class vTundish
    {
        // *******************************************************************************************************
        // * Instance Flags
        //*********************************************************************************************************

        private bool dirty, markForDelete;

        /// <summary>
        /// Database used by the parameterless Insert, UpdateNoWhereClause,
        /// InsertOrUpdateNoWhereClause, DeleteNoWhereClause and Delete(where) overloads, each of
        /// which throws System.Exception while this is null. It is set by the constructors that
        /// take a Database, by the copy constructor, and by SelectOne and SelectMany. The
        /// DataRow-only constructor and the default constructor leave it null.
        /// </summary>
        private Database mySQLObject;

        /// <summary>
        /// True once any setter has run. It becomes false again after a successful Insert,
        /// UpdateNoWhereClause or InsertOrUpdateNoWhereClause, or after ResetRecord. CreateUpdate
        /// also rewrites it: it clears the flag, then raises it again only if some per-column flag
        /// is set.
        /// </summary>
        public bool Dirty { get { return dirty; } }

        /// <summary>
        /// Only stored here and cleared by ResetRecord; no method in this class deletes a record
        /// because of it.
        /// </summary>
        public bool MarkForDelete { get { return markForDelete; } set { markForDelete = value; } }

        // *******************************************************************************************************
        // * Public Instance Variables
        // ********************************************************************************************************

        // Define one public variable for each table column. 

        // Public Variable based on column RootId of type int.                                	
        private int _RootId = Constants.UNDEFINEDINT;           //init value for an int field
        /// <summary>
        /// Value of RootId as last loaded, copied or saved. Update(database, where) compares
        /// _RootId with this copy to decide whether RootId goes into the SET list, and ResetRecord
        /// copies it back into _RootId. Every column below follows the same pattern of current
        /// field, _ORIG copy and flag.
        /// </summary>
        private int _RootId_ORIG = Constants.UNDEFINEDINT;           //init value for an int field
        /// <summary>
        /// Raised only by the RootId setter and read by CreateInsert and CreateUpdate, which
        /// include RootId only while it is true. Assigning RootId its current value still raises
        /// it, because the setter does not compare old and new.
        /// </summary>
        private bool RootIdDirty;
        public int RootId
        {
            get { return _RootId;  }			
            // Writing here marks both the column and the whole record as changed. The constructors
            // bypass this by writing _RootId directly, which is why loading a row leaves the
            // record clean.
            set { _RootId = value; dirty = true; RootIdDirty = true;}         	
        }                                    		

        // Public Variable based on column RootName of type string.                             	
        private string _RootName         = Constants.UNDEFINEDSTRING;        //init value for a string field
        /// <summary>
        /// RootName starts at Constants.UNDEFINEDSTRING rather than null. CreateUpdate checks for
        /// that same value and writes NULL for it; the other text columns start at null and need no
        /// such check.
        /// </summary>
        private string _RootName_ORIG    = Constants.UNDEFINEDSTRING;        //init value for a string field
        private bool RootNameDirty;
        public string RootName
        {
            get { return _RootName;  }			
            // The incoming value goes through the Left extension with 50, the same number as
            // RootNameMaxLength, before it is stored. Values loaded by the DataRow or copy
            // constructors skip this call because those constructors write _RootName directly.
            set {  _RootName = value.Left(50); dirty = true; RootNameDirty = true;}         	
        }                                    		

        // Public Variable based on column LocationId of type int.                              	
        private int? _LocationId;   	
        /// <summary>
        /// A null LocationId is a real state here. CreateInsert writes the word NULL for it,
        /// CreateUpdate writes LocationId = NULL, and Update treats a change between null and a
        /// number as a difference, since the lifted != on int? compares HasValue as well as the
        /// value.
        /// </summary>
        private int? _LocationId_ORIG;   	
        private bool LocationIdDirty;
        public int? LocationId
        {
            get { return _LocationId;  }			
            set { _LocationId = value; dirty = true; LocationIdDirty = true;}         	
        }                                    		

        // Public Variable based on column RootStateId of type int.                             	
        private int? _RootStateId;   	
        private int? _RootStateId_ORIG;   	
        private bool RootStateIdDirty;
        public int? RootStateId
        {
            get { return _RootStateId;  }			
            set { _RootStateId = value; dirty = true; RootStateIdDirty = true;}         	
        }                                    		

        // Public Variable based on column StateComments of type string.                        	
        private string _StateComments;   	
        private string _StateComments_ORIG;   	
        private bool StateCommentsDirty;
        public string StateComments
        {
            get { return _StateComments;  }			
            // Left is called with -1, matching StateCommentsMaxLength. The same pairing is used
            // for the other free-text columns: AttentionComments, SupervisorInstructions,
            // WorkerComments and Components.
            set {  _StateComments = value.Left(-1); dirty = true; StateCommentsDirty = true;}         	
        }                                    		

        // Public Variable based on column NeedsAttention of type bool.                         	
        private bool _NeedsAttention      = Constants.UNDEFINEDBOOL;         //init value for a bool field
        /// <summary>
        /// NeedsAttention is a plain bool with no null state. CreateInsert, CreateUpdate and Update
        /// all write it as the number 1 for true and 0 for false.
        /// </summary>
        private bool _NeedsAttention_ORIG = Constants.UNDEFINEDBOOL;         //init value for a bool field
        private bool NeedsAttentionDirty;
        public bool NeedsAttention
        {
            get { return _NeedsAttention;  }			
            set { _NeedsAttention = value; dirty = true; NeedsAttentionDirty = true;}         	
        }                                    		

        // Public Variable based on column AttentionComments of type string.                    	
        private string _AttentionComments;   	
        private string _AttentionComments_ORIG;   	
        private bool AttentionCommentsDirty;
        public string AttentionComments
        {
            get { return _AttentionComments;  }			
            set {  _AttentionComments = value.Left(-1); dirty = true; AttentionCommentsDirty = true;}         	
        }                                    		

        // Public Variable based on column SupervisorInstructions of type string.               	
        private string _SupervisorInstructions;   	
        private string _SupervisorInstructions_ORIG;   	
        private bool SupervisorInstructionsDirty;
        public string SupervisorInstructions
        {
            get { return _SupervisorInstructions;  }			
            set {  _SupervisorInstructions = value.Left(-1); dirty = true; SupervisorInstructionsDirty = true;}         	
        }                                    		

        // Public Variable based on column WorkerComments of type string.                       	
        private string _WorkerComments;   	
        private string _WorkerComments_ORIG;   	
        private bool WorkerCommentsDirty;
        public string WorkerComments
        {
            get { return _WorkerComments;  }			
            set {  _WorkerComments = value.Left(-1); dirty = true; WorkerCommentsDirty = true;}         	
        }                                    		

        // Public Variable based on column SequenceId of type int.                              	
        private int? _SequenceId;   	
        private int? _SequenceId_ORIG;   	
        private bool SequenceIdDirty;
        public int? SequenceId
        {
            get { return _SequenceId;  }			
            set { _SequenceId = value; dirty = true; SequenceIdDirty = true;}         	
        }                                    		

        // Public Variable based on column SequenceName of type string.                         	
        private string _SequenceName;   	
        private string _SequenceName_ORIG;   	
        private bool SequenceNameDirty;
        public string SequenceName
        {
            get { return _SequenceName;  }			
            // SequenceName goes through Left with 50, matching SequenceNameMaxLength;
            // FirstHeatName and LastHeatName below use the same number.
            set {  _SequenceName = value.Left(50); dirty = true; SequenceNameDirty = true;}         	
        }                                    		

        // Public Variable based on column StopperRodOpen of type DateTime.                     	
        private DateTime? _StopperRodOpen;   	
        private DateTime? _StopperRodOpen_ORIG;   	
        private bool StopperRodOpenDirty;
        public DateTime? StopperRodOpen
        {
            get { return _StopperRodOpen;  }			
            // Date columns are written as quoted text in the invariant culture with the pattern
            // yyyy-MM-dd'T'HH:mm:ss.fff: year, month and day, a literal T, then the time to
            // milliseconds. Null becomes SQL null. The pattern has no offset or Kind part, so that
            // information is not in the text.
            set { _StopperRodOpen = value; dirty = true; StopperRodOpenDirty = true;}         	
        }                                    		

        // Public Variable based on column StopperRodClose of type DateTime.                    	
        private DateTime? _StopperRodClose;   	
        private DateTime? _StopperRodClose_ORIG;   	
        private bool StopperRodCloseDirty;
        public DateTime? StopperRodClose
        {
            get { return _StopperRodClose;  }			
            set { _StopperRodClose = value; dirty = true; StopperRodCloseDirty = true;}         	
        }                                    		

        // Public Variable based on column SequenceStateId of type int.                         	
        private int? _SequenceStateId;   	
        private int? _SequenceStateId_ORIG;   	
        private bool SequenceStateIdDirty;
        public int? SequenceStateId
        {
            get { return _SequenceStateId;  }			
            set { _SequenceStateId = value; dirty = true; SequenceStateIdDirty = true;}         	
        }                                    		

        // Public Variable based on column Heats of type int.                                   	
        private int? _Heats;   	
        private int? _Heats_ORIG;   	
        private bool HeatsDirty;
        public int? Heats
        {
            get { return _Heats;  }			
            set { _Heats = value; dirty = true; HeatsDirty = true;}         	
        }                                    		

        // Public Variable based on column DeskullTime of type DateTime.                        	
        private DateTime? _DeskullTime;   	
        private DateTime? _DeskullTime_ORIG;   	
        private bool DeskullTimeDirty;
        public DateTime? DeskullTime
        {
            get { return _DeskullTime;  }			
            set { _DeskullTime = value; dirty = true; DeskullTimeDirty = true;}         	
        }                                    		

        // Public Variable based on column AimDeskullTime of type DateTime.                     	
        private DateTime? _AimDeskullTime;   	
        private DateTime? _AimDeskullTime_ORIG;   	
        private bool AimDeskullTimeDirty;
        public DateTime? AimDeskullTime
        {
            get { return _AimDeskullTime;  }			
            set { _AimDeskullTime = value; dirty = true; AimDeskullTimeDirty = true;}         	
        }                                    		

        // Public Variable based on column TundishCar of type int.                              	
        private int? _TundishCar;   	
        private int? _TundishCar_ORIG;   	
        private bool TundishCarDirty;
        public int? TundishCar
        {
            get { return _TundishCar;  }			
            set { _TundishCar = value; dirty = true; TundishCarDirty = true;}         	
        }                                    		

        // Public Variable based on column SkullWeight of type decimal.                         	
        private decimal? _SkullWeight;   	
        private decimal? _SkullWeight_ORIG;   	
        private bool SkullWeightDirty;
        public decimal? SkullWeight
        {
            get { return _SkullWeight;  }			
            // Decimal columns are formatted with CultureInfo.InvariantCulture in every writer. So
            // 1.5 is written as 1.5 even under a culture that uses a comma as decimal separator,
            // which would otherwise split the value inside the comma-separated SQL list.
            set { _SkullWeight = value; dirty = true; SkullWeightDirty = true;}         	
        }                                    		

        // Public Variable based on column SlagDepth of type decimal.                           	
        private decimal? _SlagDepth;   	
        private decimal? _SlagDepth_ORIG;   	
        private bool SlagDepthDirty;
        public decimal? SlagDepth
        {
            get { return _SlagDepth;  }			
            set { _SlagDepth = value; dirty = true; SlagDepthDirty = true;}         	
        }                                    		

        // Public Variable based on column HoldMinutes of type decimal.                         	
        private decimal? _HoldMinutes;   	
        private decimal? _HoldMinutes_ORIG;   	
        private bool HoldMinutesDirty;
        public decimal? HoldMinutes
        {
            get { return _HoldMinutes;  }			
            set { _HoldMinutes = value; dirty = true; HoldMinutesDirty = true;}         	
        }                                    		

        // Public Variable based on column CasterName of type string.                           	
        private string _CasterName;   	
        private string _CasterName_ORIG;   	
        private bool CasterNameDirty;
        public string CasterName
        {
            get { return _CasterName;  }			
            // CasterName goes through Left with 4, the same number as CasterNameMaxLength.
            set {  _CasterName = value.Left(4); dirty = true; CasterNameDirty = true;}         	
        }                                    		

        // Public Variable based on column MandrelUsed of type int.                             	
        private int? _MandrelUsed;   	
        private int? _MandrelUsed_ORIG;   	
        private bool MandrelUsedDirty;
        public int? MandrelUsed
        {
            get { return _MandrelUsed;  }			
            set { _MandrelUsed = value; dirty = true; MandrelUsedDirty = true;}         	
        }                                    		

        // Public Variable based on column FirstHeatName of type string.                        	
        private string _FirstHeatName;   	
        private string _FirstHeatName_ORIG;   	
        private bool FirstHeatNameDirty;
        public string FirstHeatName
        {
            get { return _FirstHeatName;  }			
            set {  _FirstHeatName = value.Left(50); dirty = true; FirstHeatNameDirty = true;}         	
        }                                    		

        // Public Variable based on column LastHeatName of type string.                         	
        private string _LastHeatName;   	
        private string _LastHeatName_ORIG;   	
        private bool LastHeatNameDirty;
        public string LastHeatName
        {
            get { return _LastHeatName;  }			
            set {  _LastHeatName = value.Left(50); dirty = true; LastHeatNameDirty = true;}         	
        }                                    		

        // Public Variable based on column TaskGroupInstanceId of type int.                     	
        private int? _TaskGroupInstanceId;   	
        private int? _TaskGroupInstanceId_ORIG;   	
        private bool TaskGroupInstanceIdDirty;
        public int? TaskGroupInstanceId
        {
            get { return _TaskGroupInstanceId;  }			
            set { _TaskGroupInstanceId = value; dirty = true; TaskGroupInstanceIdDirty = true;}         	
        }                                    		

        // Public Variable based on column Components of type string.                          	
        private string _Components;   	
        private string _Components_ORIG;   	
        private bool ComponentsDirty;
        public string Components
        {
            get { return _Components;  }			
            set {  _Components = value.Left(-1); dirty = true; ComponentsDirty = true;}         	
        }                                    		

        // Public Variable based on column LocationStateId of type int.                         	
        private int _LocationStateId      = Constants.UNDEFINEDINT;         //init value for an int field
        /// <summary>
        /// LocationStateId, like RootId, is a non-nullable int starting at Constants.UNDEFINEDINT.
        /// The writers emit its number and never NULL. Loading it from a row that holds DBNull in
        /// that column makes Field&lt;int&gt; throw.
        /// </summary>
        private int _LocationStateId_ORIG = Constants.UNDEFINEDINT;         //init value for an int field
        private bool LocationStateIdDirty;
        public int LocationStateId
        {
            get { return _LocationStateId;  }			
            set { _LocationStateId = value; dirty = true; LocationStateIdDirty = true;}         	
        }                                    		

        // Public Variable based on column TundishFinalSince of type DateTime.                  	
        private DateTime? _TundishFinalSince;   	
        private DateTime? _TundishFinalSince_ORIG;   	
        private bool TundishFinalSinceDirty;
        public DateTime? TundishFinalSince
        {
            get { return _TundishFinalSince;  }			
            set { _TundishFinalSince = value; dirty = true; TundishFinalSinceDirty = true;}         	
        }                                    		

        // Public Variable based on column ReadyForUseSince of type DateTime.                   	
        private DateTime? _ReadyForUseSince;   	
        private DateTime? _ReadyForUseSince_ORIG;   	
        private bool ReadyForUseSinceDirty;
        public DateTime? ReadyForUseSince
        {
            get { return _ReadyForUseSince;  }			
            set { _ReadyForUseSince = value; dirty = true; ReadyForUseSinceDirty = true;}         	
        }                                    		

        // Public Variable based on column PreviousDeskullTime of type DateTime.                	
        private DateTime? _PreviousDeskullTime;   	
        private DateTime? _PreviousDeskullTime_ORIG;   	
        private bool PreviousDeskullTimeDirty;
        public DateTime? PreviousDeskullTime
        {
            get { return _PreviousDeskullTime;  }			
            set { _PreviousDeskullTime = value; dirty = true; PreviousDeskullTimeDirty = true;}         	
        }                                    		


        // ********************************************************************************************************
        // * Constructors / Destructors
        // ********************************************************************************************************

		//Default Constructor
        public vTundish()
        {
		}
		    
		// Constructor with just database.
        public vTundish(Database database)
        {
            // Only attaches the database; every column keeps its initial value and every flag is
            // false. Until a setter runs, the parameterless Insert writes nothing and returns
            // null, and UpdateNoWhereClause writes nothing and returns true.
            mySQLObject = database;
        }
                        
		// Copy Constructor
        public vTundish(vTundish source) 
        {
        	// Reads each column through the source's public getters and sets this object's _ORIG
        	// to that same value. The copy therefore starts clean even if the source had unsaved
        	// changes. The source's own _ORIG values, dirty flags and MarkForDelete are not
        	// carried over, and a null source throws NullReferenceException on the first getter.
        	_RootId = source.RootId;	
        	_RootId_ORIG = _RootId;	
        	_RootName = source.RootName;	
        	_RootName_ORIG = _RootName;	
        	_LocationId = source.LocationId;	
        	_LocationId_ORIG = _LocationId;	
        	_RootStateId = source.RootStateId;	
        	_RootStateId_ORIG = _RootStateId;	
        	_StateComments = source.StateComments;	
        	_StateComments_ORIG = _StateComments;	
        	_NeedsAttention = source.NeedsAttention;	
        	_NeedsAttention_ORIG = _NeedsAttention;	
        	_AttentionComments = source.AttentionComments;	
        	_AttentionComments_ORIG = _AttentionComments;	
        	_SupervisorInstructions = source.SupervisorInstructions;	
        	_SupervisorInstructions_ORIG = _SupervisorInstructions;	
        	_WorkerComments = source.WorkerComments;	
        	_WorkerComments_ORIG = _WorkerComments;	
        	_SequenceId = source.SequenceId;	
        	_SequenceId_ORIG = _SequenceId;	
        	_SequenceName = source.SequenceName;	
        	_SequenceName_ORIG = _SequenceName;	
        	_StopperRodOpen = source.StopperRodOpen;	
        	_StopperRodOpen_ORIG = _StopperRodOpen;	
        	_StopperRodClose = source.StopperRodClose;	
        	_StopperRodClose_ORIG = _StopperRodClose;	
        	_SequenceStateId = source.SequenceStateId;	
        	_SequenceStateId_ORIG = _SequenceStateId;	
        	_Heats = source.Heats;	
        	_Heats_ORIG = _Heats;	
        	_DeskullTime = source.DeskullTime;	
        	_DeskullTime_ORIG = _DeskullTime;	
        	_AimDeskullTime = source.AimDeskullTime;	
        	_AimDeskullTime_ORIG = _AimDeskullTime;	
        	_TundishCar = source.TundishCar;	
        	_TundishCar_ORIG = _TundishCar;	
        	_SkullWeight = source.SkullWeight;	
        	_SkullWeight_ORIG = _SkullWeight;	
        	_SlagDepth = source.SlagDepth;	
        	_SlagDepth_ORIG = _SlagDepth;	
        	_HoldMinutes = source.HoldMinutes;	
        	_HoldMinutes_ORIG = _HoldMinutes;	
        	_CasterName = source.CasterName;	
        	_CasterName_ORIG = _CasterName;	
        	_MandrelUsed = source.MandrelUsed;	
        	_MandrelUsed_ORIG = _MandrelUsed;	
        	_FirstHeatName = source.FirstHeatName;	
        	_FirstHeatName_ORIG = _FirstHeatName;	
        	_LastHeatName = source.LastHeatName;	
        	_LastHeatName_ORIG = _LastHeatName;	
        	_TaskGroupInstanceId = source.TaskGroupInstanceId;	
        	_TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;	
        	_Components = source.Components;	
        	_Components_ORIG = _Components;	
        	_LocationStateId = source.LocationStateId;	
        	_LocationStateId_ORIG = _LocationStateId;	
        	_TundishFinalSince = source.TundishFinalSince;	
        	_TundishFinalSince_ORIG = _TundishFinalSince;	
        	_ReadyForUseSince = source.ReadyForUseSince;	
        	_ReadyForUseSince_ORIG = _ReadyForUseSince;	
        	_PreviousDeskullTime = source.PreviousDeskullTime;	
        	_PreviousDeskullTime_ORIG = _PreviousDeskullTime;	
			// The copy shares the same Database object as the source, so writes from either go
			// through that one instance.
			mySQLObject = source.mySQLObject;			
		}
		
		// Constructor that takes a DataRow as source.
		// Note: the DataRow is assumed to have all the columns for the partiuclar model
		// Columns names in the source DataRow must match ColumnNames, unless aliases are supplied
        // Aliases should supplied as an array of Tuples as (ColumnName, ActualColumnName)   	
        public vTundish(DataRow sourceRow, params Tuple<string, string>[] aliases) 
        {
            // sourceColumn receives, for each model column in turn, the name to look up in the
            // row.
            string sourceColumn = String.Empty;
            // ResolveColumns is an instance method that reads this object's ColumnNames; field
            // initialisers have already run before this body, so the array is available. The
            // dictionary it returns has an entry for every name in ColumnNames, so each
            // TryGetValue below finds a key. The value is the matching column of a wider row, the
            // alias given in aliases, or the name itself.
            var columnAliases = ResolveColumns(sourceRow, aliases);

            if (columnAliases != null)
            {
                // SET All real variables and their backup "_ORIG" variables.
                columnAliases.TryGetValue("RootId", out sourceColumn);
                // DataColumnCollection's string indexer returns null for a name the table lacks. A
                // missing column therefore leaves the field at its initial value instead of
                // throwing, which is what lets SelectSpecificColumns load rows holding only a few
                // columns.
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _RootId = sourceRow.Field<int>(sourceColumn);
                // The _ORIG copy is set whether or not the column was present. Current and
                // original therefore agree for every column, and Update(database, where) sees no
                // change until a setter runs.
                _RootId_ORIG = _RootId;
                
                columnAliases.TryGetValue("RootName", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _RootName = sourceRow.Field<string>(sourceColumn);
                _RootName_ORIG = _RootName;
                
                columnAliases.TryGetValue("LocationId", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _LocationId = sourceRow.Field<int?>(sourceColumn);
                _LocationId_ORIG = _LocationId;
                
                columnAliases.TryGetValue("RootStateId", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _RootStateId = sourceRow.Field<int?>(sourceColumn);
                _RootStateId_ORIG = _RootStateId;

                columnAliases.TryGetValue("StateComments", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _StateComments = sourceRow.Field<string>(sourceColumn);
                _StateComments_ORIG = _StateComments;

                // Field<bool> here, like Field<int> for RootId and LocationStateId, needs a
                // non-null value in the row; DBNull in these columns makes Field throw. The
                // nullable and string columns instead become null when the row holds DBNull.
                columnAliases.TryGetValue("NeedsAttention", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _NeedsAttention = sourceRow.Field<bool>(sourceColumn);
                _NeedsAttention_ORIG = _NeedsAttention;
                
                columnAliases.TryGetValue("AttentionComments", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _AttentionComments = sourceRow.Field<string>(sourceColumn);
                _AttentionComments_ORIG = _AttentionComments;
                
                columnAliases.TryGetValue("SupervisorInstructions", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _SupervisorInstructions = sourceRow.Field<string>(sourceColumn);
                _SupervisorInstructions_ORIG = _SupervisorInstructions;
                
                columnAliases.TryGetValue("WorkerComments", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _WorkerComments = sourceRow.Field<string>(sourceColumn);
                _WorkerComments_ORIG = _WorkerComments;
                
                columnAliases.TryGetValue("SequenceId", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _SequenceId = sourceRow.Field<int?>(sourceColumn);
                _SequenceId_ORIG = _SequenceId;
                
                columnAliases.TryGetValue("SequenceName", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _SequenceName = sourceRow.Field<string>(sourceColumn);
                _SequenceName_ORIG = _SequenceName;
                
                columnAliases.TryGetValue("StopperRodOpen", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _StopperRodOpen = sourceRow.Field<DateTime?>(sourceColumn);
                _StopperRodOpen_ORIG = _StopperRodOpen;
                
                columnAliases.TryGetValue("StopperRodClose", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _StopperRodClose = sourceRow.Field<DateTime?>(sourceColumn);
                _StopperRodClose_ORIG = _StopperRodClose;
                
                columnAliases.TryGetValue("SequenceStateId", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _SequenceStateId = sourceRow.Field<int?>(sourceColumn);
                _SequenceStateId_ORIG = _SequenceStateId;
                
                columnAliases.TryGetValue("Heats", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _Heats = sourceRow.Field<int?>(sourceColumn);
                _Heats_ORIG = _Heats;
                
                columnAliases.TryGetValue("DeskullTime", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _DeskullTime = sourceRow.Field<DateTime?>(sourceColumn);
                _DeskullTime_ORIG = _DeskullTime;
                
                columnAliases.TryGetValue("AimDeskullTime", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _AimDeskullTime = sourceRow.Field<DateTime?>(sourceColumn);
                _AimDeskullTime_ORIG = _AimDeskullTime;
                
                columnAliases.TryGetValue("TundishCar", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _TundishCar = sourceRow.Field<int?>(sourceColumn);
                _TundishCar_ORIG = _TundishCar;
                
                columnAliases.TryGetValue("SkullWeight", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _SkullWeight = sourceRow.Field<decimal?>(sourceColumn);
                _SkullWeight_ORIG = _SkullWeight;
                
                columnAliases.TryGetValue("SlagDepth", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _SlagDepth = sourceRow.Field<decimal?>(sourceColumn);
                _SlagDepth_ORIG = _SlagDepth;
                
                columnAliases.TryGetValue("HoldMinutes", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _HoldMinutes = sourceRow.Field<decimal?>(sourceColumn);
                _HoldMinutes_ORIG = _HoldMinutes;
                
                columnAliases.TryGetValue("CasterName", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _CasterName = sourceRow.Field<string>(sourceColumn);
                _CasterName_ORIG = _CasterName;
                
                columnAliases.TryGetValue("MandrelUsed", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _MandrelUsed = sourceRow.Field<int?>(sourceColumn);
                _MandrelUsed_ORIG = _MandrelUsed;
                
                columnAliases.TryGetValue("FirstHeatName", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _FirstHeatName = sourceRow.Field<string>(sourceColumn);
                _FirstHeatName_ORIG = _FirstHeatName;
                
                columnAliases.TryGetValue("LastHeatName", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _LastHeatName = sourceRow.Field<string>(sourceColumn);
                _LastHeatName_ORIG = _LastHeatName;
                
                columnAliases.TryGetValue("TaskGroupInstanceId", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _TaskGroupInstanceId = sourceRow.Field<int?>(sourceColumn);
                _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
                
                columnAliases.TryGetValue("Components", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _Components = sourceRow.Field<string>(sourceColumn);
                _Components_ORIG = _Components;
                
                columnAliases.TryGetValue("LocationStateId", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _LocationStateId = sourceRow.Field<int>(sourceColumn);
                _LocationStateId_ORIG = _LocationStateId;
                
                columnAliases.TryGetValue("TundishFinalSince", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _TundishFinalSince = sourceRow.Field<DateTime?>(sourceColumn);
                _TundishFinalSince_ORIG = _TundishFinalSince;
                
                columnAliases.TryGetValue("ReadyForUseSince", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _ReadyForUseSince = sourceRow.Field<DateTime?>(sourceColumn);
                _ReadyForUseSince_ORIG = _ReadyForUseSince;
                
                columnAliases.TryGetValue("PreviousDeskullTime", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _PreviousDeskullTime = sourceRow.Field<DateTime?>(sourceColumn);
                _PreviousDeskullTime_ORIG = _PreviousDeskullTime;
                
            }
        }        
        
		// Constructor that takes a database and a DataRow as source.
        public vTundish(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases) 
		{
            string sourceColumn = String.Empty;
            var columnAliases = ResolveColumns(sourceRow, aliases);

            if (columnAliases != null)
			{	
				// The database is attached inside the branch. Apart from that, loading matches the
				// DataRow-only constructor field by field, so the resulting record can use the
				// parameterless write methods straight away.
				mySQLObject = database;				
			    // SET All real variables and their backup "_ORIG" variables.
                columnAliases.TryGetValue("RootId", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _RootId = sourceRow.Field<int>(sourceColumn);
                _RootId_ORIG = _RootId;
                
                columnAliases.TryGetValue("RootName", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _RootName = sourceRow.Field<string>(sourceColumn);
                _RootName_ORIG = _RootName;
                
                columnAliases.TryGetValue("LocationId", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _LocationId = sourceRow.Field<int?>(sourceColumn);
                _LocationId_ORIG = _LocationId;
                
                columnAliases.TryGetValue("RootStateId", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _RootStateId = sourceRow.Field<int?>(sourceColumn);
                _RootStateId_ORIG = _RootStateId;

                columnAliases.TryGetValue("StateComments", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _StateComments = sourceRow.Field<string>(sourceColumn);
                _StateComments_ORIG = _StateComments;

                columnAliases.TryGetValue("NeedsAttention", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _NeedsAttention = sourceRow.Field<bool>(sourceColumn);
                _NeedsAttention_ORIG = _NeedsAttention;
                
                columnAliases.TryGetValue("AttentionComments", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _AttentionComments = sourceRow.Field<string>(sourceColumn);
                _AttentionComments_ORIG = _AttentionComments;
                
                columnAliases.TryGetValue("SupervisorInstructions", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _SupervisorInstructions = sourceRow.Field<string>(sourceColumn);
                _SupervisorInstructions_ORIG = _SupervisorInstructions;
                
                columnAliases.TryGetValue("WorkerComments", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _WorkerComments = sourceRow.Field<string>(sourceColumn);
                _WorkerComments_ORIG = _WorkerComments;
                
                columnAliases.TryGetValue("SequenceId", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _SequenceId = sourceRow.Field<int?>(sourceColumn);
                _SequenceId_ORIG = _SequenceId;
                
                columnAliases.TryGetValue("SequenceName", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _SequenceName = sourceRow.Field<string>(sourceColumn);
                _SequenceName_ORIG = _SequenceName;
                
                columnAliases.TryGetValue("StopperRodOpen", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _StopperRodOpen = sourceRow.Field<DateTime?>(sourceColumn);
                _StopperRodOpen_ORIG = _StopperRodOpen;
                
                columnAliases.TryGetValue("StopperRodClose", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _StopperRodClose = sourceRow.Field<DateTime?>(sourceColumn);
                _StopperRodClose_ORIG = _StopperRodClose;
                
                columnAliases.TryGetValue("SequenceStateId", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _SequenceStateId = sourceRow.Field<int?>(sourceColumn);
                _SequenceStateId_ORIG = _SequenceStateId;
                
                columnAliases.TryGetValue("Heats", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _Heats = sourceRow.Field<int?>(sourceColumn);
                _Heats_ORIG = _Heats;
                
                columnAliases.TryGetValue("DeskullTime", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _DeskullTime = sourceRow.Field<DateTime?>(sourceColumn);
                _DeskullTime_ORIG = _DeskullTime;
                
                columnAliases.TryGetValue("AimDeskullTime", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _AimDeskullTime = sourceRow.Field<DateTime?>(sourceColumn);
                _AimDeskullTime_ORIG = _AimDeskullTime;
                
                columnAliases.TryGetValue("TundishCar", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _TundishCar = sourceRow.Field<int?>(sourceColumn);
                _TundishCar_ORIG = _TundishCar;
                
                columnAliases.TryGetValue("SkullWeight", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _SkullWeight = sourceRow.Field<decimal?>(sourceColumn);
                _SkullWeight_ORIG = _SkullWeight;
                
                columnAliases.TryGetValue("SlagDepth", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _SlagDepth = sourceRow.Field<decimal?>(sourceColumn);
                _SlagDepth_ORIG = _SlagDepth;
                
                columnAliases.TryGetValue("HoldMinutes", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _HoldMinutes = sourceRow.Field<decimal?>(sourceColumn);
                _HoldMinutes_ORIG = _HoldMinutes;
                
                columnAliases.TryGetValue("CasterName", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _CasterName = sourceRow.Field<string>(sourceColumn);
                _CasterName_ORIG = _CasterName;
                
                columnAliases.TryGetValue("MandrelUsed", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _MandrelUsed = sourceRow.Field<int?>(sourceColumn);
                _MandrelUsed_ORIG = _MandrelUsed;
                
                columnAliases.TryGetValue("FirstHeatName", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _FirstHeatName = sourceRow.Field<string>(sourceColumn);
                _FirstHeatName_ORIG = _FirstHeatName;
                
                columnAliases.TryGetValue("LastHeatName", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _LastHeatName = sourceRow.Field<string>(sourceColumn);
                _LastHeatName_ORIG = _LastHeatName;
                
                columnAliases.TryGetValue("TaskGroupInstanceId", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _TaskGroupInstanceId = sourceRow.Field<int?>(sourceColumn);
                _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
                
                columnAliases.TryGetValue("Components", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _Components = sourceRow.Field<string>(sourceColumn);
                _Components_ORIG = _Components;
                
                columnAliases.TryGetValue("LocationStateId", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _LocationStateId = sourceRow.Field<int>(sourceColumn);
                _LocationStateId_ORIG = _LocationStateId;
                
                columnAliases.TryGetValue("TundishFinalSince", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _TundishFinalSince = sourceRow.Field<DateTime?>(sourceColumn);
                _TundishFinalSince_ORIG = _TundishFinalSince;
                
                columnAliases.TryGetValue("ReadyForUseSince", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _ReadyForUseSince = sourceRow.Field<DateTime?>(sourceColumn);
                _ReadyForUseSince_ORIG = _ReadyForUseSince;
                
                columnAliases.TryGetValue("PreviousDeskullTime", out sourceColumn);
                if (sourceRow.Table.Columns[sourceColumn] != null)
                    _PreviousDeskullTime = sourceRow.Field<DateTime?>(sourceColumn);
                _PreviousDeskullTime_ORIG = _PreviousDeskullTime;
            }
		}
                
        //*********************************************************************************************************
        // * Static SELECT methods
        // ********************************************************************************************************
        public static vTundish SelectOne(Database database)
        {
            // Runs a SELECT over the whole view with no WHERE or ORDER BY and builds a record from
            // the first row returned, attaching database to it. When the view returns no rows the
            // result stays null, so callers must check for null.
            vTundish record = null;
            string sqlSelect = "SELECT * FROM vTundish";

            DataTable queryResults = database.ExecuteSelect(sqlSelect);
            if (queryResults.Rows.Count > 0)
            {
                record = new vTundish(queryResults.Rows[0]);
                // Attached after construction because the DataRow-only constructor leaves
                // mySQLObject null.
                record.mySQLObject = database;
            }
            return record;
        }

        public static void SelectMax()
        {
            
        }

        /// <summary>
        /// Builds a SELECT from the optional pieces and returns one record per row, each with
        /// database attached; an empty result gives an empty list, never null. where and orderBy
        /// are pasted into the SQL text as given, after the WHERE and ORDER BY keywords, and must
        /// not be null because their Length is read. For rowCount 5, where Heats &gt; 3 and orderBy
        /// RootId, the text is SELECT TOP 5 * FROM vTundish WHERE Heats &gt; 3 ORDER BY RootId.
        /// </summary>
        public static List<vTundish> SelectMany(Database database, string where="", string orderBy="", int rowCount=0)
        {
            List<vTundish> vTundishList = new List<vTundish>();
            string sqlSelect = "";
            // A rowCount of zero or less (the default is zero) leaves out TOP and returns every
            // matching row.
            if (rowCount > 0)
            {
                if (where.Length > 0)
                    sqlSelect = String.Format("SELECT TOP {0} * FROM vTundish WHERE {1}", rowCount, where);
                else
                    sqlSelect = String.Format("SELECT TOP {0} * FROM vTundish", rowCount);  
            }

            else
            {
                if (where.Length > 0)
                    sqlSelect = String.Format("SELECT * FROM vTundish WHERE {0}", where);
                else
                    sqlSelect = String.Format("SELECT * FROM vTundish");  
            }

            // ORDER BY is appended after whichever WHERE form was chosen, so the clause order
            // stays valid in all four branches.
            if (orderBy.Length > 0)
                sqlSelect += String.Format(" ORDER BY {0}", orderBy);

            DataTable queryResults = database.ExecuteSelect(sqlSelect);

            foreach (DataRow row in queryResults.Rows)
            {
                // Each record starts clean, with current equal to _ORIG, so saving it without
                // changes writes nothing.
                vTundish record = new vTundish(row);
                record.mySQLObject = database;
                vTundishList.Add(record);
            }
            return vTundishList;
        }

        //*********************************************************************************************************
        // * INSERT
        // ********************************************************************************************************

        // Create Insert SQL Command for this object.
        public string CreateInsert()
        {
            // Builds an INSERT that names only columns whose flag is set; unlisted columns get
            // whatever value the database gives columns left out of an INSERT. comma holds the
            // separator for the next item: empty before the first column and a comma after it. For
            // example, with only RootId set to 7 and RootName stored as A'B, the result is INSERT
            // INTO vTundish(RootId,RootName) VALUES (7,'A''B'). Nothing is sent to the database
            // here.
            string sqlInsert = "INSERT INTO vTundish";
            string tableColumns = "(";
            string tableValues = " VALUES (";
            string comma = "";

            // RootId has no null form, so its int is written directly, including the initial
            // Constants.UNDEFINEDINT if the flag was raised while holding that value.
            if (RootIdDirty)
            {
                tableColumns += String.Format("{0}RootId", comma);
                tableValues += String.Format("{0}{1}", comma, _RootId);
                comma = ",";
            }

            if (RootNameDirty)
            {
                tableColumns += String.Format("{0}RootName", comma);
                string RootNameForSQL = this.RootName;
                // Each single quote is doubled so that the value stays inside one SQL string
                // literal. A null value skips Replace through the ?. operator and is written as
                // the bare word null.
                RootNameForSQL = RootNameForSQL?.Replace("'", "''");
                tableValues += RootNameForSQL == null ? String.Format("{0}null", comma) : String.Format ("{0}'{1}'", comma, RootNameForSQL);
                comma = ",";
            }

            if (LocationIdDirty)
            {
                tableColumns += String.Format("{0}LocationId", comma);
                // Nullable ints are written as their digits or as the word NULL; SQL reads null
                // and NULL alike.
                tableValues += String.Format("{0}{1}", comma, _LocationId?.ToString() ?? "NULL");
                comma = ",";
            }

            if (RootStateIdDirty)
            {
                tableColumns += String.Format("{0}RootStateId", comma);
                tableValues += String.Format("{0}{1}", comma, _RootStateId?.ToString() ?? "NULL");
                comma = ",";
            }

            if (StateCommentsDirty)
            {
                tableColumns += String.Format("{0}StateComments", comma);
                string StateCommentsForSQL = this.StateComments;
                StateCommentsForSQL = StateCommentsForSQL?.Replace("'", "''");
                tableValues += StateCommentsForSQL == null ? String.Format("{0}null", comma) : String.Format("{0}'{1}'", comma, StateCommentsForSQL);
                comma = ",";
            }

            if (NeedsAttentionDirty)
            {
                tableColumns += String.Format("{0}NeedsAttention", comma);
                tableValues += String.Format("{0}{1}", comma, _NeedsAttention ? 1 : 0);
                comma = ",";
            }

            if (AttentionCommentsDirty)
            {
                tableColumns += String.Format("{0}AttentionComments", comma);
                string AttentionCommentsForSQL = this.AttentionComments;
                AttentionCommentsForSQL = AttentionCommentsForSQL?.Replace("'", "''");
                tableValues += AttentionCommentsForSQL == null ? String.Format("{0}null", comma) : String.Format("{0}'{1}'", comma, AttentionCommentsForSQL);
                comma = ",";
            }

            if (SupervisorInstructionsDirty)
            {
                tableColumns += String.Format("{0}SupervisorInstructions", comma);
                string SupervisorInstructionsForSQL = this.SupervisorInstructions;
                SupervisorInstructionsForSQL = SupervisorInstructionsForSQL?.Replace("'", "''");
                tableValues += SupervisorInstructionsForSQL == null ? String.Format("{0}null", comma) : String.Format("{0}'{1}'", comma, SupervisorInstructionsForSQL);
                comma = ",";
            }

            if (WorkerCommentsDirty)
            {
                tableColumns += String.Format("{0}WorkerComments", comma);
                string WorkerCommentsForSQL = this.WorkerComments;
                WorkerCommentsForSQL = WorkerCommentsForSQL?.Replace("'", "''");
                tableValues += WorkerCommentsForSQL == null ? String.Format("{0}null", comma) : String.Format("{0}'{1}'", comma, WorkerCommentsForSQL);
                comma = ",";
            }

            if (SequenceIdDirty)
            {
                tableColumns += String.Format("{0}SequenceId", comma);
                tableValues += String.Format("{0}{1}", comma, _SequenceId?.ToString() ?? "NULL");
                comma = ",";
            }

            if (SequenceNameDirty)
            {
                tableColumns += String.Format("{0}SequenceName", comma);
                string SequenceNameForSQL = this.SequenceName;
                SequenceNameForSQL = SequenceNameForSQL?.Replace("'", "''");
                tableValues += SequenceNameForSQL == null ? String.Format("{0}null", comma) : String.Format("{0}'{1}'", comma, SequenceNameForSQL);
                comma = ",";
            }

            if (StopperRodOpenDirty)
            {
                tableColumns += String.Format("{0}StopperRodOpen", comma);
                tableValues += _StopperRodOpen == null ? String.Format("{0}null", comma) : String.Format("{0}'{1}'", comma, _StopperRodOpen.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                comma = ",";
            }

            if (StopperRodCloseDirty)
            {
                tableColumns += String.Format("{0}StopperRodClose", comma);
                tableValues += _StopperRodClose == null ? String.Format("{0}null", comma) : String.Format("{0}'{1}'", comma, _StopperRodClose.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                comma = ",";
            }

            if (SequenceStateIdDirty)
            {
                tableColumns += String.Format("{0}SequenceStateId", comma);
                tableValues += String.Format("{0}{1}", comma, _SequenceStateId?.ToString() ?? "NULL");
                comma = ",";
            }

            if (HeatsDirty)
            {
                tableColumns += String.Format("{0}Heats", comma);
                tableValues += String.Format("{0}{1}", comma, _Heats?.ToString() ?? "NULL");
                comma = ",";
            }

            if (DeskullTimeDirty)
            {
                tableColumns += String.Format("{0}DeskullTime", comma);
                tableValues += _DeskullTime == null ? String.Format("{0}null", comma) : String.Format("{0}'{1}'", comma, _DeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                comma = ",";
            }

            if (AimDeskullTimeDirty)
            {
                tableColumns += String.Format("{0}AimDeskullTime", comma);
                tableValues += _AimDeskullTime == null ? String.Format("{0}null", comma) : String.Format("{0}'{1}'", comma, _AimDeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                comma = ",";
            }

            if (TundishCarDirty)
            {
                tableColumns += String.Format("{0}TundishCar", comma);
                tableValues += String.Format("{0}{1}", comma, _TundishCar?.ToString() ?? "NULL");
                comma = ",";
            }

            if (SkullWeightDirty)
            {
                tableColumns += String.Format("{0}SkullWeight", comma);
                tableValues += String.Format("{0}{1}", comma, _SkullWeight?.ToString(CultureInfo.InvariantCulture) ?? "NULL");
                comma = ",";
            }

            if (SlagDepthDirty)
            {
                tableColumns += String.Format("{0}SlagDepth", comma);
                tableValues += String.Format("{0}{1}", comma, _SlagDepth?.ToString(CultureInfo.InvariantCulture) ?? "NULL");
                comma = ",";
            }

            if (HoldMinutesDirty)
            {
                tableColumns += String.Format("{0}HoldMinutes", comma);
                tableValues += String.Format("{0}{1}", comma, _HoldMinutes?.ToString(CultureInfo.InvariantCulture) ?? "NULL");
                comma = ",";
            }

            if (CasterNameDirty)
            {
                tableColumns += String.Format("{0}CasterName", comma);
                string CasterNameForSQL = this.CasterName;
                CasterNameForSQL = CasterNameForSQL?.Replace("'", "''");
                tableValues += CasterNameForSQL == null ? String.Format("{0}null", comma) : String.Format("{0}'{1}'", comma, CasterNameForSQL);
                comma = ",";
            }

            if (MandrelUsedDirty)
            {
                tableColumns += String.Format("{0}MandrelUsed", comma);
                tableValues += String.Format("{0}{1}", comma, _MandrelUsed?.ToString() ?? "NULL");
                comma = ",";
            }

            if (FirstHeatNameDirty)
            {
                tableColumns += String.Format("{0}FirstHeatName", comma);
                string FirstHeatNameForSQL = this.FirstHeatName;
                FirstHeatNameForSQL = FirstHeatNameForSQL?.Replace("'", "''");
                tableValues += FirstHeatNameForSQL == null ? String.Format("{0}null", comma) : String.Format("{0}'{1}'", comma, FirstHeatNameForSQL);
                comma = ",";
            }

            if (LastHeatNameDirty)
            {
                tableColumns += String.Format("{0}LastHeatName", comma);
                string LastHeatNameForSQL = this.LastHeatName;
                LastHeatNameForSQL = LastHeatNameForSQL?.Replace("'", "''");
                tableValues += LastHeatNameForSQL == null ? String.Format("{0}null", comma) : String.Format("{0}'{1}'", comma, LastHeatNameForSQL);
                comma = ",";
            }

            if (TaskGroupInstanceIdDirty)
            {
                tableColumns += String.Format("{0}TaskGroupInstanceId", comma);
                tableValues += String.Format("{0}{1}", comma, _TaskGroupInstanceId?.ToString() ?? "NULL");
                comma = ",";
            }

            if (ComponentsDirty)
            {
                tableColumns += String.Format("{0}Components", comma);
                string ComponentsForSQL = this.Components;
                ComponentsForSQL = ComponentsForSQL?.Replace("'", "''");
                tableValues += ComponentsForSQL == null ? String.Format("{0}null", comma) : String.Format("{0}'{1}'", comma, ComponentsForSQL);
                comma = ",";
            }

            if (LocationStateIdDirty)
            {
                tableColumns += String.Format("{0}LocationStateId", comma);
                tableValues += String.Format("{0}{1}", comma, _LocationStateId);
                comma = ",";
            }

            if (TundishFinalSinceDirty)
            {
                tableColumns += String.Format("{0}TundishFinalSince", comma);
                tableValues += _TundishFinalSince == null ? String.Format("{0}null", comma) : String.Format("{0}'{1}'", comma, _TundishFinalSince.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                comma = ",";
            }

            if (ReadyForUseSinceDirty)
            {
                tableColumns += String.Format("{0}ReadyForUseSince", comma);
                tableValues += _ReadyForUseSince == null ? String.Format("{0}null", comma) : String.Format("{0}'{1}'", comma, _ReadyForUseSince.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                comma = ",";
            }

            if (PreviousDeskullTimeDirty)
            {
                tableColumns += String.Format("{0}PreviousDeskullTime", comma);
                tableValues += _PreviousDeskullTime == null ? String.Format("{0}null", comma) : String.Format("{0}'{1}'", comma, _PreviousDeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                comma = ",";
            }

            // With no flagged column, comma is still empty and the method returns an empty string
            // rather than an INSERT with empty lists. Insert uses that empty string to skip the
            // database call.
            if (comma.Length == 0) return "";
            // The closing parentheses are added only now, after the last column; both lists were
            // opened with ( at the start.
            sqlInsert +=  tableColumns + ")";
            sqlInsert +=  tableValues + ")";

            return sqlInsert;
        }

        // Write this recordset data to SQL.
        public InsertResults Insert(Database database)
        {
            // Returns null both when there was nothing to insert and when ExecuteInsert itself
            // returns null, so callers must check before reading RowCount.
            InsertResults insertResults = null;
            string sqlInsert = CreateInsert();
            if (sqlInsert.Length > 0)
            {
                insertResults = database.ExecuteInsert(sqlInsert);
                // Only a result reporting at least one row counts as success. On failure the flags
                // and _ORIG copies stay as they were, so the same insert can be built again.
                if (insertResults != null && insertResults.RowCount > 0)
                {
                    // Clears the record flag and each column flag so that a following CreateInsert
                    // or CreateUpdate starts with no columns.
                    dirty = false;
                    
                    RootIdDirty = false; 
                    
                    RootNameDirty = false; 
                    
                    LocationIdDirty = false; 
                    
                    RootStateIdDirty = false; 
                    
                    StateCommentsDirty = false; 
                    
                    NeedsAttentionDirty = false; 
                    
                    AttentionCommentsDirty = false; 
                    
                    SupervisorInstructionsDirty = false; 
                    
                    WorkerCommentsDirty = false; 
                    
                    SequenceIdDirty = false; 
                    
                    SequenceNameDirty = false; 
                    
                    StopperRodOpenDirty = false; 
                    
                    StopperRodCloseDirty = false; 
                    
                    SequenceStateIdDirty = false; 
                    
                    HeatsDirty = false; 
                    
                    DeskullTimeDirty = false; 
                    
                    AimDeskullTimeDirty = false; 
                    
                    TundishCarDirty = false; 
                    
                    SkullWeightDirty = false; 
                    
                    SlagDepthDirty = false; 
                    
                    HoldMinutesDirty = false; 
                    
                    CasterNameDirty = false; 
                    
                    MandrelUsedDirty = false; 
                    
                    FirstHeatNameDirty = false; 
                    
                    LastHeatNameDirty = false; 
                    
                    TaskGroupInstanceIdDirty = false; 
                    
                    ComponentsDirty = false; 
                    
                    LocationStateIdDirty = false; 
                    
                    TundishFinalSinceDirty = false; 
                    
                    ReadyForUseSinceDirty = false; 
                    
                    PreviousDeskullTimeDirty = false; 
                    // Refreshes every _ORIG copy, so Update(database, where) and ResetRecord
                    // afterwards treat the inserted values as the originals.
                    _RootId_ORIG = _RootId;
                    _RootName_ORIG = _RootName;
                    _LocationId_ORIG = _LocationId;
                    _RootStateId_ORIG = _RootStateId;
                    _StateComments_ORIG = _StateComments;
                    _NeedsAttention_ORIG = _NeedsAttention;
                    _AttentionComments_ORIG = _AttentionComments;
                    _SupervisorInstructions_ORIG = _SupervisorInstructions;
                    _WorkerComments_ORIG = _WorkerComments;
                    _SequenceId_ORIG = _SequenceId;
                    _SequenceName_ORIG = _SequenceName;
                    _StopperRodOpen_ORIG = _StopperRodOpen;
                    _StopperRodClose_ORIG = _StopperRodClose;
                    _SequenceStateId_ORIG = _SequenceStateId;
                    _Heats_ORIG = _Heats;
                    _DeskullTime_ORIG = _DeskullTime;
                    _AimDeskullTime_ORIG = _AimDeskullTime;
                    _TundishCar_ORIG = _TundishCar;
                    _SkullWeight_ORIG = _SkullWeight;
                    _SlagDepth_ORIG = _SlagDepth;
                    _HoldMinutes_ORIG = _HoldMinutes;
                    _CasterName_ORIG = _CasterName;
                    _MandrelUsed_ORIG = _MandrelUsed;
                    _FirstHeatName_ORIG = _FirstHeatName;
                    _LastHeatName_ORIG = _LastHeatName;
                    _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
                    _Components_ORIG = _Components;
                    _LocationStateId_ORIG = _LocationStateId;
                    _TundishFinalSince_ORIG = _TundishFinalSince;
                    _ReadyForUseSince_ORIG = _ReadyForUseSince;
                    _PreviousDeskullTime_ORIG = _PreviousDeskullTime;
                    
                    
                }
            }
            return insertResults;
        }

        /// <summary>Write this record into the database that is assigned to this object.</summary>
        public InsertResults Insert()
        {
            // Uses the attached database and throws System.Exception when none is attached.
            // Otherwise it returns whatever Insert(database) returns, null included.
            InsertResults insertResults = null;

            if (mySQLObject != null)
                insertResults = Insert(mySQLObject);
            else
                throw new System.Exception("SQLObject is null");

            return insertResults;
        }

        //*********************************************************************************************************
       // * UPDATE METHODS   
        //*********************************************************************************************************

        // Create an Update command for all dirty fields in the stored in the recordset.
        public string CreateUpdate()
        {
            // Builds an UPDATE listing every column whose flag is set, using the flags rather than
            // the _ORIG comparison that Update uses. The statement has no WHERE clause, so as SQL
            // it applies to every row of vTundish. It also leaves the record flag true only if
            // some column was flagged. Example: after setting Heats to 3 and SkullWeight to 1.5 on
            // a loaded record, it returns UPDATE vTundish SET Heats = 3,SkullWeight = 1.5.
            string sqlUpdate = "";
            // When the record flag is false, the whole block is skipped and the empty string is
            // returned.
            if (dirty) 
            {
                // Cleared first and raised again by each flagged column below. Afterwards it is
                // true exactly when the SET list has at least one item, and the final check blanks
                // sqlUpdate when it is false.
                dirty = false;
                string comma = "";
                string tableValues = "";
                // SET is in place before any column, and each block adds its own leading comma
                // from the second item on.
                sqlUpdate = "UPDATE vTundish SET ";
                
                if (RootIdDirty)
                {
                    dirty = true; 
                    tableValues = String.Format ("{0}RootId = {1}", comma, _RootId);
                    comma = ",";
                    sqlUpdate += tableValues;
                
                }
                
                if (RootNameDirty)
                {
                    dirty = true; 
                    // Only RootName treats the Constants.UNDEFINEDSTRING value as missing and
                    // writes NULL for it; any other value goes through quote doubling.
                    if (_RootName == Constants.UNDEFINEDSTRING)
                        tableValues = String.Format ("{0}RootName = NULL", comma, _RootName);
                    else
                    {
                    string RootNameForSQL = this.RootName;
                    RootNameForSQL = RootNameForSQL?.Replace("'", "''");
                    tableValues = RootNameForSQL == null ? String.Format("{0}RootName = NULL", comma) : String.Format ("{0}RootName = '{1}'", comma, RootNameForSQL);
                    }
                    comma = ",";
                    sqlUpdate += tableValues;
                
                }
                
                if (LocationIdDirty)
                {
                    dirty = true; 
                    // Nullable numeric columns write NULL when they have no value; otherwise
                    // String.Format prints the wrapped number.
                    if (!_LocationId.HasValue) 
                        tableValues = String.Format ("{0}LocationId = NULL", comma, _LocationId);
                    else
                        tableValues = String.Format ("{0}LocationId = {1}", comma, _LocationId);
                    comma = ",";
                    sqlUpdate += tableValues;
                
                }
                
                if (RootStateIdDirty)
                {
                    dirty = true; 
                    if (!_RootStateId.HasValue) 
                        tableValues = String.Format ("{0}RootStateId = NULL", comma, _RootStateId);
                    else
                        tableValues = String.Format ("{0}RootStateId = {1}", comma, _RootStateId);
                    comma = ",";
                    sqlUpdate += tableValues;
                
                }
                
                if (StateCommentsDirty)
                {
                    dirty = true; 
                    // Text columns write NULL for a null value. The null check comes first so that
                    // Replace below is only called on a real string.
                    if (_StateComments == null)
                        tableValues = String.Format ("{0}StateComments = NULL", comma, _StateComments);
                    else
                    {
                    string StateCommentsForSQL = this.StateComments;
                    StateCommentsForSQL = StateCommentsForSQL.Replace("'", "''");
                    tableValues = String.Format ("{0}StateComments = '{1}'", comma, StateCommentsForSQL);
                    }
                    comma = ",";
                    sqlUpdate += tableValues;
                
                }
                
                if (NeedsAttentionDirty)
                {
                    dirty = true; 
                    tableValues = String.Format ("{0}NeedsAttention = {1}", comma, _NeedsAttention ? 1 : 0);
                    comma = ",";
                    sqlUpdate += tableValues;
                
                }
                
                if (AttentionCommentsDirty)
                {
                    dirty = true; 
                    if (_AttentionComments == null)
                        tableValues = String.Format ("{0}AttentionComments = NULL", comma, _AttentionComments);
                    else
                    {
                    string AttentionCommentsForSQL = this.AttentionComments;
                    AttentionCommentsForSQL = AttentionCommentsForSQL.Replace("'", "''");
                    tableValues = String.Format ("{0}AttentionComments = '{1}'", comma, AttentionCommentsForSQL);
                    }
                    comma = ",";
                    sqlUpdate += tableValues;
                
                }
                
                if (SupervisorInstructionsDirty)
                {
                    dirty = true; 
                    if (_SupervisorInstructions == null)
                        tableValues = String.Format ("{0}SupervisorInstructions = NULL", comma, _SupervisorInstructions);
                    else
                    {
                    string SupervisorInstructionsForSQL = this.SupervisorInstructions;
                    SupervisorInstructionsForSQL = SupervisorInstructionsForSQL.Replace("'", "''");
                    tableValues = String.Format ("{0}SupervisorInstructions = '{1}'", comma, SupervisorInstructionsForSQL);
                    }
                    comma = ",";
                    sqlUpdate += tableValues;
                
                }
                
                if (WorkerCommentsDirty)
                {
                    dirty = true; 
                    if (_WorkerComments == null)
                        tableValues = String.Format ("{0}WorkerComments = NULL", comma, _WorkerComments);
                    else
                    {
                    string WorkerCommentsForSQL = this.WorkerComments;
                    WorkerCommentsForSQL = WorkerCommentsForSQL.Replace("'", "''");
                    tableValues = String.Format ("{0}WorkerComments = '{1}'", comma, WorkerCommentsForSQL);
                    }
                    comma = ",";
                    sqlUpdate += tableValues;
                
                }
                
                if (SequenceIdDirty)
                {
                    dirty = true; 
                    if (!_SequenceId.HasValue) 
                        tableValues = String.Format ("{0}SequenceId = NULL", comma, _SequenceId);
                    else
                        tableValues = String.Format ("{0}SequenceId = {1}", comma, _SequenceId);
                    comma = ",";
                    sqlUpdate += tableValues;
                
                }
                
                if (SequenceNameDirty)
                {
                    dirty = true; 
                    if (_SequenceName == null)
                        tableValues = String.Format ("{0}SequenceName = NULL", comma, _SequenceName);
                    else
                    {
                    string SequenceNameForSQL = this.SequenceName;
                    SequenceNameForSQL = SequenceNameForSQL.Replace("'", "''");
                    tableValues = String.Format ("{0}SequenceName = '{1}'", comma, SequenceNameForSQL);
                    }
                    comma = ",";
                    sqlUpdate += tableValues;
                
                }
                
                if (StopperRodOpenDirty)
                {
                    dirty = true; 
                    if (!_StopperRodOpen.HasValue) 
                        tableValues = String.Format ("{0}StopperRodOpen = NULL", comma, _StopperRodOpen);
                    else
                        tableValues = String.Format("{0}StopperRodOpen = '{1}'", comma, _StopperRodOpen.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    comma = ",";
                    sqlUpdate += tableValues;
                
                }
                
                if (StopperRodCloseDirty)
                {
                    dirty = true; 
                    if (!_StopperRodClose.HasValue) 
                        tableValues = String.Format ("{0}StopperRodClose = NULL", comma, _StopperRodClose);
                    else
                        tableValues = String.Format("{0}StopperRodClose = '{1}'", comma, _StopperRodClose.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    comma = ",";
                    sqlUpdate += tableValues;
                
                }
                
                if (SequenceStateIdDirty)
                {
                    dirty = true; 
                    if (!_SequenceStateId.HasValue) 
                        tableValues = String.Format ("{0}SequenceStateId = NULL", comma, _SequenceStateId);
                    else
                        tableValues = String.Format ("{0}SequenceStateId = {1}", comma, _SequenceStateId);
                    comma = ",";
                    sqlUpdate += tableValues;
                
                }
                
                if (HeatsDirty)
                {
                    dirty = true; 
                    if (!_Heats.HasValue) 
                        tableValues = String.Format ("{0}Heats = NULL", comma, _Heats);
                    else
                        tableValues = String.Format ("{0}Heats = {1}", comma, _Heats);
                    comma = ",";
                    sqlUpdate += tableValues;
                
                }
                
                if (DeskullTimeDirty)
                {
                    dirty = true; 
                    if (!_DeskullTime.HasValue) 
                        tableValues = String.Format ("{0}DeskullTime = NULL", comma, _DeskullTime);
                    else
                        tableValues = String.Format("{0}DeskullTime = '{1}'", comma, _DeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    comma = ",";
                    sqlUpdate += tableValues;
                
                }
                
                if (AimDeskullTimeDirty)
                {
                    dirty = true; 
                    if (!_AimDeskullTime.HasValue) 
                        tableValues = String.Format ("{0}AimDeskullTime = NULL", comma, _AimDeskullTime);
                    else
                        tableValues = String.Format("{0}AimDeskullTime = '{1}'", comma, _AimDeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    comma = ",";
                    sqlUpdate += tableValues;
                
                }
                
                if (TundishCarDirty)
                {
                    dirty = true; 
                    if (!_TundishCar.HasValue) 
                        tableValues = String.Format ("{0}TundishCar = NULL", comma, _TundishCar);
                    else
                        tableValues = String.Format ("{0}TundishCar = {1}", comma, _TundishCar);
                    comma = ",";
                    sqlUpdate += tableValues;
                
                }
                
                if (SkullWeightDirty)
                {
                    dirty = true; 
                    // Passing InvariantCulture as the format provider makes the decimal use a dot
                    // separator whatever the thread culture is.
                    if (!_SkullWeight.HasValue) 
                        tableValues = String.Format ("{0}SkullWeight = NULL", comma, _SkullWeight);
                    else
                        tableValues = String.Format(CultureInfo.InvariantCulture, "{0}SkullWeight = {1}", comma, _SkullWeight);
                    comma = ",";
                    sqlUpdate += tableValues;
                
                }
                
                if (SlagDepthDirty)
                {
                    dirty = true; 
                    if (!_SlagDepth.HasValue) 
                        tableValues = String.Format ("{0}SlagDepth = NULL", comma, _SlagDepth);
                    else
                        tableValues = String.Format(CultureInfo.InvariantCulture, "{0}SlagDepth = {1}", comma, _SlagDepth);
                    comma = ",";
                    sqlUpdate += tableValues;
                
                }
                
                if (HoldMinutesDirty)
                {
                    dirty = true; 
                    if (!_HoldMinutes.HasValue) 
                        tableValues = String.Format ("{0}HoldMinutes = NULL", comma, _HoldMinutes);
                    else
                        tableValues = String.Format(CultureInfo.InvariantCulture, "{0}HoldMinutes = {1}", comma, _HoldMinutes);
                    comma = ",";
                    sqlUpdate += tableValues;
                
                }
                
                if (CasterNameDirty)
                {
                    dirty = true; 
                    if (_CasterName == null)
                        tableValues = String.Format ("{0}CasterName = NULL", comma, _CasterName);
                    else
                    {
                    string CasterNameForSQL = this.CasterName;
                    CasterNameForSQL = CasterNameForSQL.Replace("'", "''");
                    tableValues = String.Format ("{0}CasterName = '{1}'", comma, CasterNameForSQL);
                    }
                    comma = ",";
                    sqlUpdate += tableValues;
                
                }
                
                if (MandrelUsedDirty)
                {
                    dirty = true; 
                    if (!_MandrelUsed.HasValue) 
                        tableValues = String.Format ("{0}MandrelUsed = NULL", comma, _MandrelUsed);
                    else
                        tableValues = String.Format ("{0}MandrelUsed = {1}", comma, _MandrelUsed);
                    comma = ",";
                    sqlUpdate += tableValues;
                
                }
                
                if (FirstHeatNameDirty)
                {
                    dirty = true; 
                    if (_FirstHeatName == null)
                        tableValues = String.Format ("{0}FirstHeatName = NULL", comma, _FirstHeatName);
                    else
                    {
                    string FirstHeatNameForSQL = this.FirstHeatName;
                    FirstHeatNameForSQL = FirstHeatNameForSQL.Replace("'", "''");
                    tableValues = String.Format ("{0}FirstHeatName = '{1}'", comma, FirstHeatNameForSQL);
                    }
                    comma = ",";
                    sqlUpdate += tableValues;
                
                }
                
                if (LastHeatNameDirty)
                {
                    dirty = true; 
                    if (_LastHeatName == null)
                        tableValues = String.Format ("{0}LastHeatName = NULL", comma, _LastHeatName);
                    else
                    {
                    string LastHeatNameForSQL = this.LastHeatName;
                    LastHeatNameForSQL = LastHeatNameForSQL.Replace("'", "''");
                    tableValues = String.Format ("{0}LastHeatName = '{1}'", comma, LastHeatNameForSQL);
                    }
                    comma = ",";
                    sqlUpdate += tableValues;
                
                }
                
                if (TaskGroupInstanceIdDirty)
                {
                    dirty = true; 
                    if (!_TaskGroupInstanceId.HasValue) 
                        tableValues = String.Format ("{0}TaskGroupInstanceId = NULL", comma, _TaskGroupInstanceId);
                    else
                        tableValues = String.Format ("{0}TaskGroupInstanceId = {1}", comma, _TaskGroupInstanceId);
                    comma = ",";
                    sqlUpdate += tableValues;
                
                }
                
                if (ComponentsDirty)
                {
                    dirty = true; 
                    if (_Components == null)
                        tableValues = String.Format ("{0}Components = NULL", comma, _Components);
                    else
                    {
                    string ComponentsForSQL = this.Components;
                    ComponentsForSQL = ComponentsForSQL.Replace("'", "''");
                    tableValues = String.Format ("{0}Components = '{1}'", comma, ComponentsForSQL);
                    }
                    comma = ",";
                    sqlUpdate += tableValues;
                
                }
                
                if (LocationStateIdDirty)
                {
                    dirty = true; 
                    // LocationStateId has no null form and is written as its number.
                    tableValues = String.Format ("{0}LocationStateId = {1}", comma, _LocationStateId);
                    comma = ",";
                    sqlUpdate += tableValues;
                
                }
                
                if (TundishFinalSinceDirty)
                {
                    dirty = true; 
                    if (!_TundishFinalSince.HasValue) 
                        tableValues = String.Format ("{0}TundishFinalSince = NULL", comma, _TundishFinalSince);
                    else
                        tableValues = String.Format("{0}TundishFinalSince = '{1}'", comma, _TundishFinalSince.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    comma = ",";
                    sqlUpdate += tableValues;
                
                }
                
                if (ReadyForUseSinceDirty)
                {
                    dirty = true; 
                    if (!_ReadyForUseSince.HasValue) 
                        tableValues = String.Format ("{0}ReadyForUseSince = NULL", comma, _ReadyForUseSince);
                    else
                        tableValues = String.Format("{0}ReadyForUseSince = '{1}'", comma, _ReadyForUseSince.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    comma = ",";
                    sqlUpdate += tableValues;
                
                }
                
                if (PreviousDeskullTimeDirty)
                {
                    dirty = true; 
                    if (!_PreviousDeskullTime.HasValue) 
                        tableValues = String.Format ("{0}PreviousDeskullTime = NULL", comma, _PreviousDeskullTime);
                    else
                        tableValues = String.Format("{0}PreviousDeskullTime = '{1}'", comma, _PreviousDeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    comma = ",";
                    sqlUpdate += tableValues;
                }
                
            }
            // If no column was flagged, the UPDATE prefix built above is discarded, so callers can
            // test for an empty string.
            if (!dirty)
                sqlUpdate = "";



            return sqlUpdate;
        }

        // Update assumes that the database being passed in contains this table.
        public bool UpdateNoWhereClause(Database database)
        {
            // Sends CreateUpdate's statement. Only if the database reports at least one affected
            // row does it clear all flags and refresh the _ORIG copies. With nothing changed the
            // SQL is empty, no call is made, and the result stays true.
            bool success = true;
            string sql = CreateUpdate();     // Get the complete SQL update command.

            if (sql.Length > 0)
            {
                // Zero affected rows counts as failure and leaves the flags set, so a later call
                // sends the same columns again.
                success = database.ExecuteUpdate(sql) > 0;
                if (success)
                {
                    dirty = false;
                    
                    RootIdDirty = false; 
                    
                    RootNameDirty = false; 
                    
                    LocationIdDirty = false; 
                    
                    RootStateIdDirty = false; 
                    
                    StateCommentsDirty = false; 
                    
                    NeedsAttentionDirty = false; 
                    
                    AttentionCommentsDirty = false; 
                    
                    SupervisorInstructionsDirty = false; 
                    
                    WorkerCommentsDirty = false; 
                    
                    SequenceIdDirty = false; 
                    
                    SequenceNameDirty = false; 
                    
                    StopperRodOpenDirty = false; 
                    
                    StopperRodCloseDirty = false; 
                    
                    SequenceStateIdDirty = false; 
                    
                    HeatsDirty = false; 
                    
                    DeskullTimeDirty = false; 
                    
                    AimDeskullTimeDirty = false; 
                    
                    TundishCarDirty = false; 
                    
                    SkullWeightDirty = false; 
                    
                    SlagDepthDirty = false; 
                    
                    HoldMinutesDirty = false; 
                    
                    CasterNameDirty = false; 
                    
                    MandrelUsedDirty = false; 
                    
                    FirstHeatNameDirty = false; 
                    
                    LastHeatNameDirty = false; 
                    
                    TaskGroupInstanceIdDirty = false; 
                    
                    ComponentsDirty = false; 
                    
                    LocationStateIdDirty = false; 
                    
                    TundishFinalSinceDirty = false; 
                    
                    ReadyForUseSinceDirty = false; 
                    
                    PreviousDeskullTimeDirty = false; 
                    // As after Insert, the written values become the new originals for Update and
                    // ResetRecord.
                    _RootId_ORIG = _RootId;
                    _RootName_ORIG = _RootName;
                    _LocationId_ORIG = _LocationId;
                    _RootStateId_ORIG = _RootStateId;
                    _StateComments_ORIG = _StateComments;
                    _NeedsAttention_ORIG = _NeedsAttention;
                    _AttentionComments_ORIG = _AttentionComments;
                    _SupervisorInstructions_ORIG = _SupervisorInstructions;
                    _WorkerComments_ORIG = _WorkerComments;
                    _SequenceId_ORIG = _SequenceId;
                    _SequenceName_ORIG = _SequenceName;
                    _StopperRodOpen_ORIG = _StopperRodOpen;
                    _StopperRodClose_ORIG = _StopperRodClose;
                    _SequenceStateId_ORIG = _SequenceStateId;
                    _Heats_ORIG = _Heats;
                    _DeskullTime_ORIG = _DeskullTime;
                    _AimDeskullTime_ORIG = _AimDeskullTime;
                    _TundishCar_ORIG = _TundishCar;
                    _SkullWeight_ORIG = _SkullWeight;
                    _SlagDepth_ORIG = _SlagDepth;
                    _HoldMinutes_ORIG = _HoldMinutes;
                    _CasterName_ORIG = _CasterName;
                    _MandrelUsed_ORIG = _MandrelUsed;
                    _FirstHeatName_ORIG = _FirstHeatName;
                    _LastHeatName_ORIG = _LastHeatName;
                    _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
                    _Components_ORIG = _Components;
                    _LocationStateId_ORIG = _LocationStateId;
                    _TundishFinalSince_ORIG = _TundishFinalSince;
                    _ReadyForUseSince_ORIG = _ReadyForUseSince;
                    _PreviousDeskullTime_ORIG = _PreviousDeskullTime;
                    
                    
                }
            }
            return success;
        }

        /// <summary>
        /// Parameterless form that uses mySQLObject and throws System.Exception when it is null.
        /// </summary>
        public bool UpdateNoWhereClause ()
        {
            bool success = false;
            if (mySQLObject != null)
                success = UpdateNoWhereClause(mySQLObject);
            else
                throw new System.Exception("SQLObject is null");
            return success;
        }

        // Update the fields that differ from their original values, using the given where clause.
        public bool Update(Database database, string where)
        {
            // Builds the SET list by comparing each current value with its _ORIG copy instead of
            // reading the dirty flags. A column set back to its loaded value is therefore left
            // out, while CreateUpdate would still include it. The where text is appended after one
            // space exactly as given, so it must carry the WHERE keyword itself. Example: a record
            // loaded with Heats 2 then set to 3, called with WHERE RootId = 7, gives UPDATE
            // vTundish SET Heats = 3 WHERE RootId = 7. Flags and _ORIG copies stay unchanged, even
            // after a successful write.
            bool success = true;

            string tableValues = "";
            string comma = "";
            string sqlUpdate = "UPDATE vTundish SET ";

            // Plain int comparison; a RootId that was never loaded or set equals its _ORIG and is
            // skipped.
            if (_RootId != _RootId_ORIG)
            {
                tableValues = String.Format ("{0}RootId = {1}", comma, _RootId);
                comma = ",";
                sqlUpdate += tableValues;
            }

            // String != compares contents, not references, so an equal string loaded separately is
            // not treated as a change.
            if (_RootName != _RootName_ORIG)
            {
                string RootNameForSQL = this.RootName;
                RootNameForSQL = RootNameForSQL?.Replace("'", "''");
                tableValues = RootNameForSQL == null ? String.Format("{0}RootName = NULL", comma) : String.Format ("{0}RootName = '{1}'", comma, RootNameForSQL);
                comma = ",";
                 sqlUpdate += tableValues;
            }

            // Lifted comparison on int?: null against null is equal, and null against a number is
            // a change.
            if (_LocationId != _LocationId_ORIG)
            {
                tableValues = String.Format("{0}LocationId = {1}", comma, _LocationId?.ToString() ?? "NULL");
                comma = ",";
                sqlUpdate += tableValues;
            }

            if (_RootStateId != _RootStateId_ORIG)
            {
                tableValues = String.Format("{0}RootStateId = {1}", comma, _RootStateId?.ToString() ?? "NULL");
                comma = ",";
                sqlUpdate += tableValues;
            }

            if (_StateComments != _StateComments_ORIG)
            {
                string StateCommentsForSQL = this.StateComments;
                StateCommentsForSQL = StateCommentsForSQL?.Replace("'", "''");
                tableValues = StateCommentsForSQL == null ? String.Format("{0}StateComments = NULL", comma) : String.Format("{0}StateComments = '{1}'", comma, StateCommentsForSQL);
                comma = ",";
                sqlUpdate += tableValues;
            }

            if (_NeedsAttention != _NeedsAttention_ORIG)
            {
                tableValues = String.Format ("{0}NeedsAttention = {1}", comma, _NeedsAttention ? 1 : 0);
                comma = ",";
                sqlUpdate += tableValues;
            }

            if (_AttentionComments != _AttentionComments_ORIG)
            {
                string AttentionCommentsForSQL = this.AttentionComments;
                AttentionCommentsForSQL = AttentionCommentsForSQL?.Replace("'", "''");
                tableValues = AttentionCommentsForSQL == null ? String.Format("{0}AttentionComments = NULL", comma) : String.Format("{0}AttentionComments = '{1}'", comma, AttentionCommentsForSQL);
                comma = ",";
                sqlUpdate += tableValues;
            }

            if (_SupervisorInstructions != _SupervisorInstructions_ORIG)
            {
                string SupervisorInstructionsForSQL = this.SupervisorInstructions;
                SupervisorInstructionsForSQL = SupervisorInstructionsForSQL?.Replace("'", "''");
                tableValues = SupervisorInstructionsForSQL == null ? String.Format("{0}SupervisorInstructions = NULL", comma) : String.Format("{0}SupervisorInstructions = '{1}'", comma, SupervisorInstructionsForSQL);
                comma = ",";
                sqlUpdate += tableValues;
            }

            if (_WorkerComments != _WorkerComments_ORIG)
            {
                string WorkerCommentsForSQL = this.WorkerComments;
                WorkerCommentsForSQL = WorkerCommentsForSQL?.Replace("'", "''");
                tableValues = WorkerCommentsForSQL == null ? String.Format("{0}WorkerComments = NULL", comma) : String.Format("{0}WorkerComments = '{1}'", comma, WorkerCommentsForSQL);
                comma = ",";
                sqlUpdate += tableValues;
            }

            if (_SequenceId != _SequenceId_ORIG)
            {
                tableValues = String.Format("{0}SequenceId = {1}", comma, _SequenceId?.ToString() ?? "NULL");
                comma = ",";
                sqlUpdate += tableValues;
            }

            if (_SequenceName != _SequenceName_ORIG)
            {
                string SequenceNameForSQL = this.SequenceName;
                SequenceNameForSQL = SequenceNameForSQL?.Replace("'", "''");
                tableValues = SequenceNameForSQL == null ? String.Format("{0}SequenceName = NULL", comma) : String.Format("{0}SequenceName = '{1}'", comma, SequenceNameForSQL);
                comma = ",";
                sqlUpdate += tableValues;
            }

            // DateTime? compares ticks when both sides have values, so a change only in Kind is
            // not treated as a difference.
            if (_StopperRodOpen != _StopperRodOpen_ORIG)
            {
                tableValues = _StopperRodOpen == null ? String.Format("{0}StopperRodOpen = NULL", comma) : String.Format("{0}StopperRodOpen = '{1}'", comma, _StopperRodOpen.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                comma = ",";
                sqlUpdate += tableValues;
            }

            if (_StopperRodClose != _StopperRodClose_ORIG)
            {
                tableValues = _StopperRodClose == null ? String.Format("{0}StopperRodClose = NULL", comma) : String.Format("{0}StopperRodClose = '{1}'", comma, _StopperRodClose.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                comma = ",";
                sqlUpdate += tableValues;
            }

            if (_SequenceStateId != _SequenceStateId_ORIG)
            {
                tableValues = String.Format("{0}SequenceStateId = {1}", comma, _SequenceStateId?.ToString() ?? "NULL");
                comma = ",";
                sqlUpdate += tableValues;
            }

            if (_Heats != _Heats_ORIG)
            {
                tableValues = String.Format("{0}Heats = {1}", comma, _Heats?.ToString() ?? "NULL");
                comma = ",";
                sqlUpdate += tableValues;
            }

            if (_DeskullTime != _DeskullTime_ORIG)
            {
                tableValues = _DeskullTime == null ? String.Format("{0}DeskullTime = NULL", comma) : String.Format("{0}DeskullTime = '{1}'", comma, _DeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                comma = ",";
                sqlUpdate += tableValues;
            }

            if (_AimDeskullTime != _AimDeskullTime_ORIG)
            {
                tableValues = _AimDeskullTime == null ? String.Format("{0}AimDeskullTime = NULL", comma) : String.Format("{0}AimDeskullTime = '{1}'", comma, _AimDeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                comma = ",";
                sqlUpdate += tableValues;
            }

            if (_TundishCar != _TundishCar_ORIG)
            {
                tableValues = String.Format("{0}TundishCar = {1}", comma, _TundishCar?.ToString() ?? "NULL");
                comma = ",";
                sqlUpdate += tableValues;
            }

            // decimal equality is numeric, so 1.5 and 1.50 compare equal and the column is skipped
            // even though their text forms differ.
            if (_SkullWeight != _SkullWeight_ORIG)
            {
                tableValues = String.Format("{0}SkullWeight = {1}", comma, _SkullWeight?.ToString(CultureInfo.InvariantCulture) ?? "NULL");
                comma = ",";
                sqlUpdate += tableValues;
            }

            if (_SlagDepth != _SlagDepth_ORIG)
            {
                tableValues = String.Format("{0}SlagDepth = {1}", comma, _SlagDepth?.ToString(CultureInfo.InvariantCulture) ?? "NULL");
                comma = ",";
                sqlUpdate += tableValues;
            }

            if (_HoldMinutes != _HoldMinutes_ORIG)
            {
                tableValues = String.Format("{0}HoldMinutes = {1}", comma, _HoldMinutes?.ToString(CultureInfo.InvariantCulture) ?? "NULL");
                comma = ",";
                sqlUpdate += tableValues;
            }

            if (_CasterName != _CasterName_ORIG)
            {
                string CasterNameForSQL = this.CasterName;
                CasterNameForSQL = CasterNameForSQL?.Replace("'", "''");
                tableValues = CasterNameForSQL == null ? String.Format("{0}CasterName = NULL", comma) : String.Format("{0}CasterName = '{1}'", comma, CasterNameForSQL);
                comma = ",";
                sqlUpdate += tableValues;
            }

            if (_MandrelUsed != _MandrelUsed_ORIG)
            {
                tableValues = String.Format("{0}MandrelUsed = {1}", comma, _MandrelUsed?.ToString() ?? "NULL");
                comma = ",";
                sqlUpdate += tableValues;
            }

            if (_FirstHeatName != _FirstHeatName_ORIG)
            {
                string FirstHeatNameForSQL = this.FirstHeatName;
                FirstHeatNameForSQL = FirstHeatNameForSQL?.Replace("'", "''");
                tableValues = FirstHeatNameForSQL == null ? String.Format("{0}FirstHeatName = NULL", comma) : String.Format("{0}FirstHeatName = '{1}'", comma, FirstHeatNameForSQL);
                comma = ",";
                sqlUpdate += tableValues;
            }

            if (_LastHeatName != _LastHeatName_ORIG)
            {
                string LastHeatNameForSQL = this.LastHeatName;
                LastHeatNameForSQL = LastHeatNameForSQL?.Replace("'", "''");
                tableValues = LastHeatNameForSQL == null ? String.Format("{0}LastHeatName = NULL", comma) : String.Format("{0}LastHeatName = '{1}'", comma, LastHeatNameForSQL);
                comma = ",";
                sqlUpdate += tableValues;
            }

            if (_TaskGroupInstanceId != _TaskGroupInstanceId_ORIG)
            {
                tableValues = String.Format("{0}TaskGroupInstanceId = {1}", comma, _TaskGroupInstanceId?.ToString() ?? "NULL");
                comma = ",";
                sqlUpdate += tableValues;
            }

            if (_Components != _Components_ORIG)
            {
                string ComponentsForSQL = this.Components;
                ComponentsForSQL = ComponentsForSQL?.Replace("'", "''");
                tableValues = ComponentsForSQL == null ? String.Format("{0}Components = NULL", comma) : String.Format("{0}Components = '{1}'", comma, ComponentsForSQL);
                comma = ",";
                sqlUpdate += tableValues;
            }

            if (_LocationStateId != _LocationStateId_ORIG)
            {
                tableValues = String.Format ("{0}LocationStateId = {1}", comma, _LocationStateId);
                comma = ",";
                sqlUpdate += tableValues;
            }

            if (_TundishFinalSince != _TundishFinalSince_ORIG)
            {
                tableValues = _TundishFinalSince == null ? String.Format("{0}TundishFinalSince = NULL", comma) : String.Format("{0}TundishFinalSince = '{1}'", comma, _TundishFinalSince.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                comma = ",";
                sqlUpdate += tableValues;
            }

            if (_ReadyForUseSince != _ReadyForUseSince_ORIG)
            {
                tableValues = _ReadyForUseSince == null ? String.Format("{0}ReadyForUseSince = NULL", comma) : String.Format("{0}ReadyForUseSince = '{1}'", comma, _ReadyForUseSince.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                comma = ",";
                sqlUpdate += tableValues;
            }

            if (_PreviousDeskullTime != _PreviousDeskullTime_ORIG)
            {
                tableValues = _PreviousDeskullTime == null ? String.Format("{0}PreviousDeskullTime = NULL", comma) : String.Format("{0}PreviousDeskullTime = '{1}'", comma, _PreviousDeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                comma = ",";
                sqlUpdate += tableValues;
            }


            // The where text is appended even when no column differs; nothing is sent in that case
            // because of the check below.
            sqlUpdate += " " + where;       // Append the where clause

            // comma is non-empty only if some column was added. An unchanged record therefore
            // returns true without touching the database, while a statement that changes no rows
            // returns false.
            if (comma.Length > 0)
            {
                success = database.ExecuteUpdate(sqlUpdate) > 0;
            }
            return success;
        }

        //*********************************************************************************************************
        // * Insert or Update Methods
        //*********************************************************************************************************

// Insert or update the object in the database based on a test of the row's existence.
        public InsertResults InsertOrUpdateNoWhereClause(Database database)
        {
            // Chooses between insert and update by counting all rows of vTundish rather than a row
            // matching this record. An empty view leads to Insert, and any row at all leads to
            // UpdateNoWhereClause. The update branch reports its outcome as a new InsertResults
            // holding 1 for success or 0 for failure.
            InsertResults insertResults = null;

            bool insert = true;
            string query = $"SELECT COUNT(*) FROM vTundish ";

            DataTable result = database.ExecuteSelect(query);
            // If the count query returns no row at all, insert stays true and the record is
            // inserted.
            if (result.Rows.Count > 0)
            {
                // Convert.ToInt32 turns the boxed count into an int; a count of 0 selects the
                // insert path.
                insert = Convert.ToInt32(result.Rows[0][0]) == 0;
            }

            if (insert)
            {
                insertResults = Insert(database);
                // IdentityValid is called on any non-null result before the row count is checked.
                if (insertResults != null) insertResults.IdentityValid();
                if (insertResults != null && insertResults.RowCount > 0)
                    dirty = false;
            }
            else
            {
                if (UpdateNoWhereClause(database))
                {
                    // UpdateNoWhereClause returns true when there is nothing to write, so an
                    // unchanged record still yields InsertResults(1) here.
                    insertResults = new InsertResults(1);
                    dirty = false;
                }
                else
                {
                    // Failure, including zero affected rows, is reported as InsertResults(0), and
                    // the column flags stay set.
                    insertResults = new InsertResults(0);
                }
            }
            return insertResults;
        }

        /// <summary>Insert or update the object in the database based on a test of the row's existence.</summary>
        public InsertResults InsertOrUpdateNoWhereClause()
        {
            // Same as the Database overload, using the attached database; throws System.Exception
            // when none is attached.
            InsertResults insertResults = null;

            if (mySQLObject != null)
                insertResults = InsertOrUpdateNoWhereClause(mySQLObject);
            else
                throw new System.Exception("SQLObject is null");

            return insertResults;
        }


        //*********************************************************************************************************
        // * DELETE METHODS
        //*********************************************************************************************************

        // Create command to delete specific row using primary key in Where clause.
        // If there is no primary key, then an exception is thrown.
        public string CreateDelete()
        {
            string sqlDelete = "DELETE FROM vTundish ";
            string Where = "";
            
            if (Where.Length == 0)
                throw new System.Exception("No unique key exists for this table.  Cannot call CreateDelete");
            return sqlDelete;
        }

        // Create and execute command to delete specific row using primary key in Where clause.
        //If there is no primary key, then an exception is thrown.
        public bool DeleteNoWhereClause(Database database)
        {
            bool success = true;
            // Any exception thrown by CreateDelete reaches the caller unchanged; when a statement
            // is returned, success means ExecuteDelete reported at least one row.
            string sql = CreateDelete();     // Get the complete SQL delete command.

            if (sql.Length > 0)
            {
                success = database.ExecuteDelete(sql) > 0;
            }
            return success;
        }

        /// <summary> Create and execute command to delete specific row using primary key in Where clause.</summary>
        public bool DeleteNoWhereClause()
        {
            // Uses the attached database and throws System.Exception when none is attached.
            bool success = false;
            if (mySQLObject != null)
                success = DeleteNoWhereClause(mySQLObject);
            else
                throw new System.Exception("SQLObject is null");
            return success;
        }

// Create and execute command to delete all rows satisfying where clause.
        public static bool Delete(Database database, string where)
        {
            // Static: deletes every row of vTundish matching where, which is pasted after the
            // WHERE keyword. Unlike Update(database, where), the caller passes only the condition.
            // For where RootId = 7 the text is DELETE FROM vTundish WHERE RootId = 7.
            bool success = true;
            string sql = string.Format("DELETE FROM vTundish WHERE {0}", where);     // Create SQL delete command.

            if (sql.Length > 0)
            {
                // ExecuteDelete's count decides the result, so zero matching rows returns false
                // rather than raising an error.
                success = database.ExecuteDelete(sql) > 0;
            }
            return success;
        }

        // Create and execute command to delete all rows satisfying where clause.
        public bool Delete (string where)
        {
            // Calls the static Delete with the attached database and throws System.Exception when
            // none is attached.
            bool success = false;
            if (mySQLObject != null)
                success = Delete (mySQLObject, where);
            else
                throw new System.Exception("SQLObject is null");

            return success;
        }

        /// <summary>
        /// Selects only the listed columns, with an optional where pasted after WHERE. Each row
        /// goes through the database-taking DataRow constructor. With no more columns than
        /// ColumnNames, ResolveColumns maps names to themselves, and every absent column keeps its
        /// initial value, such as null for nullable fields. Since unloaded fields equal their _ORIG
        /// copies, Update(database, where) on such a record writes only columns set afterwards.
        /// </summary>
        public static List<vTundish> SelectSpecificColumns(Database db, string columnList, string where = "")
        {
            // columnList is pasted as given. No aliases are passed to the constructor, so a column
            // renamed in columnList is not matched and its field stays unset.
            string query = "SELECT " + columnList + " FROM vTundish";
            
            if (!string.IsNullOrEmpty(where))
            {
                query += " WHERE " + where;
            }

            var dataTable = db.ExecuteSelect(query);
            var records = new List<vTundish>();

            // An empty result gives an empty list; every record gets db attached.
            foreach (DataRow row in dataTable.Rows)
            {
                // Create a new record with only the selected columns
                var record = new vTundish(db, row);
                records.Add(record);
            }

            return records;
        }

        //*********************************************************************************************************
        // * Reset Methods
        //*********************************************************************************************************

        // Restore all fields to their original values and clear the dirty flags.
        public void ResetRecord()
        {
            // Rolls every column back to its _ORIG copy and clears all flags, discarding setter
            // changes made since the last load, copy, successful Insert or successful
            // UpdateNoWhereClause. Nothing is sent to the database.
            _RootId = _RootId_ORIG;
            RootIdDirty = false;
            _RootName = _RootName_ORIG;
            RootNameDirty = false;
            _LocationId = _LocationId_ORIG;
            LocationIdDirty = false;
            _RootStateId = _RootStateId_ORIG;
            RootStateIdDirty = false;
            _StateComments = _StateComments_ORIG;
            StateCommentsDirty = false;
            _NeedsAttention = _NeedsAttention_ORIG;
            NeedsAttentionDirty = false;
            _AttentionComments = _AttentionComments_ORIG;
            AttentionCommentsDirty = false;
            _SupervisorInstructions = _SupervisorInstructions_ORIG;
            SupervisorInstructionsDirty = false;
            _WorkerComments = _WorkerComments_ORIG;
            WorkerCommentsDirty = false;
            _SequenceId = _SequenceId_ORIG;
            SequenceIdDirty = false;
            _SequenceName = _SequenceName_ORIG;
            SequenceNameDirty = false;
            _StopperRodOpen = _StopperRodOpen_ORIG;
            StopperRodOpenDirty = false;
            _StopperRodClose = _StopperRodClose_ORIG;
            StopperRodCloseDirty = false;
            _SequenceStateId = _SequenceStateId_ORIG;
            SequenceStateIdDirty = false;
            _Heats = _Heats_ORIG;
            HeatsDirty = false;
            _DeskullTime = _DeskullTime_ORIG;
            DeskullTimeDirty = false;
            _AimDeskullTime = _AimDeskullTime_ORIG;
            AimDeskullTimeDirty = false;
            _TundishCar = _TundishCar_ORIG;
            TundishCarDirty = false;
            _SkullWeight = _SkullWeight_ORIG;
            SkullWeightDirty = false;
            _SlagDepth = _SlagDepth_ORIG;
            SlagDepthDirty = false;
            _HoldMinutes = _HoldMinutes_ORIG;
            HoldMinutesDirty = false;
            _CasterName = _CasterName_ORIG;
            CasterNameDirty = false;
            _MandrelUsed = _MandrelUsed_ORIG;
            MandrelUsedDirty = false;
            _FirstHeatName = _FirstHeatName_ORIG;
            FirstHeatNameDirty = false;
            _LastHeatName = _LastHeatName_ORIG;
            LastHeatNameDirty = false;
            _TaskGroupInstanceId = _TaskGroupInstanceId_ORIG;
            TaskGroupInstanceIdDirty = false;
            _Components = _Components_ORIG;
            ComponentsDirty = false;
            _LocationStateId = _LocationStateId_ORIG;
            LocationStateIdDirty = false;
            _TundishFinalSince = _TundishFinalSince_ORIG;
            TundishFinalSinceDirty = false;
            _ReadyForUseSince = _ReadyForUseSince_ORIG;
            ReadyForUseSinceDirty = false;
            _PreviousDeskullTime = _PreviousDeskullTime_ORIG;
            PreviousDeskullTimeDirty = false;
            dirty = false;
            // Also clears MarkForDelete, so a reset record is no longer marked.
            markForDelete = false;
        }

        //*********************************************************************************************************
        // * Private Instance Methods
        // ********************************************************************************************************

        private string[] ColumnNames = new string[] {
            "RootId",  "RootName",  "LocationId",  "RootStateId",  "StateComments",  "NeedsAttention",  "AttentionComments",  "SupervisorInstructions",  "WorkerComments",  "SequenceId",  "SequenceName",  "StopperRodOpen",  "StopperRodClose",  "SequenceStateId",  "Heats",  "DeskullTime",  "AimDeskullTime",  "TundishCar",  "SkullWeight",  "SlagDepth",  "HoldMinutes",  "CasterName",  "MandrelUsed",  "FirstHeatName",  "LastHeatName",  "TaskGroupInstanceId",  "Components",  "LocationStateId",  "TundishFinalSince",  "ReadyForUseSince",  "PreviousDeskullTime"            			
        };

        // ********************************************************************************************************

        // Map each model column name to the matching column name of the source row.
        public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
        {
            // Returns a map from each name in ColumnNames to the column name to read from
            // sourceRow. When the row has more columns than the model, as in a join, it looks for
            // a run of consecutive columns whose names start with each model name, after aliasing
            // and in ColumnNames order, and uses that run. Otherwise, or if no full run exists,
            // each name maps to its alias or to itself, and the constructors skip absent columns.
            // The result is never null and has one entry per model column.
            string columnName = "";
            var hm = new Dictionary<string, string>();

            // A row with as many columns as the model or fewer is never scanned, so column order
            // does not matter there and lookups go purely by name.
            if (sourceRow.Table.Columns.Count > ColumnNames.Length)
            {
                var sci = 0;
                var sLen = sourceRow.Table.Columns.Count;
                var hci = 0;
                var hLen = ColumnNames.Length;

                // sci walks the source columns and hci the model names. The loop ends when either
                // runs out, and a complete match leaves hci equal to ColumnNames.Length.
                while (sci < sLen && hci < hLen)
                {
                    // Each model name is looked up through GetAlias on every try, so an alias
                    // takes part in the prefix test in place of the model name.
                    columnName = GetAlias(aliases, ColumnNames[hci]);
                    // StartsWith is a prefix test, not equality, so a source column named RootId1
                    // matches RootId.
                    if (sourceRow.Table.Columns[sci].ColumnName.StartsWith(columnName))
                    {
                        // No key is added twice, because hci only grows within a run and hm is
                        // cleared whenever a run breaks.
                        hm.Add(ColumnNames[hci], sourceRow.Table.Columns[sci].ColumnName);
                        sci++; hci++;
                    }
                    else
                    {
                        // If the failure is on the first model name, this source column cannot
                        // start a run and is skipped. If it happens mid-run, sci stays put and the
                        // same column is tried as the start of a new run; the broken run is not
                        // retried from its second column. Example: with a column Extra followed by
                        // the 31 model columns in order, Extra fails with hci 0, sci becomes 1,
                        // and the next 31 columns match one by one until hci reaches 31.
                        if (hci == 0) sci++;
                        hci = 0;
                        hm.Clear();
                    }
                }
                // The loop can end with a partial run when the source columns run out; that
                // partial map is dropped so the fallback below applies.
                if (hci != ColumnNames.Length)
                {
                    hm.Clear();
                }
            }

            // Fallback: each model name goes through GetAlias, which gives the identity map for
            // ordinary rows with no aliases.
            if (hm.Count == 0)
            {
                foreach (string c in ColumnNames)
                {
                    hm.Add(c, GetAlias(aliases, c));
                }
            }

            return hm;

        }

        // Return the alias given for a column name, or the column name itself.
        public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
        {
            // A null aliases array returns the name unchanged. A params call with no aliases
            // passes an empty array, which gives the same result through Array.Find.
            if (aliases != null)
            {
                // Array.Find returns the first tuple whose Item1 equals the name under
                // case-sensitive ordinal string equality, so with duplicates only the first
                // counts. For aliases (RootId, TundishId), RootId maps to TundishId and RootName
                // stays RootName.
                var alias = Array.Find(aliases, x => x.Item1 == columnName);
                columnName = alias !=null ? alias.Item2 : columnName;
            }
            return columnName;
        }
        /// <summary>
        /// Public copies of the numbers the string setters pass to Left, one per text column,
        /// readable without an instance. A change here must be matched in the corresponding setter,
        /// since the setters use literals rather than these fields.
        /// </summary>
        public static readonly int RootNameMaxLength = 50;
        /// <summary>
        /// The -1 entries belong to the same five columns whose setters call Left(-1).
        /// </summary>
        public static readonly int StateCommentsMaxLength = -1;
        public static readonly int AttentionCommentsMaxLength = -1;
        public static readonly int SupervisorInstructionsMaxLength = -1;
        public static readonly int WorkerCommentsMaxLength = -1;
        public static readonly int SequenceNameMaxLength = 50;
        public static readonly int CasterNameMaxLength = 4;
        public static readonly int FirstHeatNameMaxLength = 50;
        public static readonly int LastHeatNameMaxLength = 50;
        public static readonly int ComponentsMaxLength = -1;
    }
}
