/*
 * Maps rows of the vPLStatus view to objects that track their loaded values and which columns
 * changed since, and turns those changes into SQL text. Rows enter through the DataRow
 * constructors, which use ResolveColumns and GetAlias to find each column and copy every value
 * into a matching _ORIG snapshot. Setters raise per-column flags read by CreateInsert and
 * CreateUpdate, while Update(where) compares values with the snapshots instead. A successful
 * Insert or UpdateNoWhereClause folds current values into the snapshots and clears the flags, and
 * ResetRecord rolls values back to them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using CommonLibrary;
using CommonLibrary.Database;

namespace SYTENEX.REF.Models

{
    /// <summary>
    /// Each instance stands for one row. Every column has three fields: the current value, an _ORIG
    /// copy taken at load time or after the last successful write, and a flag raised by its
    /// property setter. Overloads that take no database argument use the connection stored in
    /// mySQLObject and throw when none was stored.
    /// </summary>
    public class vPLStatus
   {
      #region Private Constants

      /// <summary>
      /// The order of these 17 names matters. When a source table has extra columns, ResolveColumns
      /// expects these names, or their aliases, as prefixes of 17 consecutive columns in exactly
      /// this order. The DataRow constructors also use the names as keys into the resolved map.
      /// </summary>
      private string[] ColumnNames = new string[]
         {
            "RootId"
            ,"RootName"
            ,"IsActive"
            ,"RootStateId"
            ,"LocationId"
            ,"LocationName"
            ,"SequenceId"
            ,"SequenceName"
            ,"LocationStateId"
            ,"LocationStateName"
            ,"TundishFinalSince"
            ,"ReadyForUseSince"
            ,"AimDeskullTime"
            ,"SupervisorComments"
            ,"OperatorComments"
            ,"Metrics"
            ,"LastRefurbishment"
         };

      #endregion Constants

      #region Private Variables

      /// <summary>
      /// Record-wide change flag. Every property setter raises it. ResetRecord, a successful Insert
      /// and a successful UpdateNoWhereClause clear it, and so does CreateUpdate when no per-column
      /// flag is set. CreateUpdate produces no SQL while it is false.
      /// </summary>
      private bool dirty = false;
      /// <summary>
      /// Cleared by ResetRecord. The copy constructor does not carry it over.
      /// </summary>
      private bool markForDelete = false;
      /// <summary>
      /// Set by the two database constructors and by SelectOne and SelectMany on each row they
      /// build; the copy constructor shares the source's value. The parameterless Insert,
      /// UpdateNoWhereClause, InsertOrUpdateNoWhereClause, DeleteNoWhereClause and Delete(where)
      /// throw "SQLObject is null" while it is unset.
      /// </summary>
      private Database mySQLObject;
      /// <summary>
      /// Non-nullable columns start at the library's Constants undefined markers rather than at
      /// zero or an empty string. CreateUpdate checks RootName and LocationName against
      /// Constants.UNDEFINEDSTRING and writes NULL when they still hold it.
      /// </summary>
      private int _RootId = Constants.UNDEFINEDINT;
      private int _RootId_ORIG = Constants.UNDEFINEDINT;
      private bool RootIdDirty = false;
      private string _RootName = Constants.UNDEFINEDSTRING;
      private string _RootName_ORIG = Constants.UNDEFINEDSTRING;
      private bool RootNameDirty = false;
      private bool _IsActive = false;
      private bool _IsActive_ORIG = false;
      private bool IsActiveDirty = false;
       /// <summary>
       /// RootStateId, SequenceId and the three DateTime columns are nullable. A null value is
       /// written as a bare null or NULL by CreateInsert, CreateUpdate and Update, never as a
       /// number or a quoted date.
       /// </summary>
       private int? _RootStateId = null;
       private int? _RootStateId_ORIG = null;
      private bool RootStateIdDirty = false;
      private int _LocationId = Constants.UNDEFINEDINT;
      private int _LocationId_ORIG = Constants.UNDEFINEDINT;
      private bool LocationIdDirty = false;
      private string _LocationName = Constants.UNDEFINEDSTRING;
      private string _LocationName_ORIG = Constants.UNDEFINEDSTRING;
      private bool LocationNameDirty = false;
       private int? _SequenceId = null;
       private int? _SequenceId_ORIG = null;
      private bool SequenceIdDirty = false;
       /// <summary>
       /// From SequenceName on, text columns start at null instead of the undefined marker. All
       /// three SQL builders test these for null to decide between NULL and a quoted literal.
       /// </summary>
       private string _SequenceName = null;
       private string _SequenceName_ORIG = null;
      private bool SequenceNameDirty = false;
      private int _LocationStateId = Constants.UNDEFINEDINT;
      private int _LocationStateId_ORIG = Constants.UNDEFINEDINT;
      private bool LocationStateIdDirty = false;
       private string _LocationStateName = null;
       private string _LocationStateName_ORIG = null;
      private bool LocationStateNameDirty = false;
       private DateTime? _TundishFinalSince = null;
       private DateTime? _TundishFinalSince_ORIG = null;
      private bool TundishFinalSinceDirty = false;
       private DateTime? _ReadyForUseSince = null;
       private DateTime? _ReadyForUseSince_ORIG = null;
      private bool ReadyForUseSinceDirty = false;
       private DateTime? _AimDeskullTime = null;
       private DateTime? _AimDeskullTime_ORIG = null;
      private bool AimDeskullTimeDirty = false;
       private string _SupervisorComments = null;
       private string _SupervisorComments_ORIG = null;
      private bool SupervisorCommentsDirty = false;
       private string _OperatorComments = null;
       private string _OperatorComments_ORIG = null;
      private bool OperatorCommentsDirty = false;
       private string _Metrics = null;
       private string _Metrics_ORIG = null;
      private bool MetricsDirty = false;
       private string _LastRefurbishment = null;
       private string _LastRefurbishment_ORIG = null;
      private bool LastRefurbishmentDirty = false;

      #endregion Private Variables

      #region Public Constants

      /// <summary>
      /// Each of these is passed to the Left extension by the matching property setter. Values
      /// loaded from a DataRow or copied by the copy constructor go straight into the fields and
      /// never pass through Left.
      /// </summary>
      public static readonly int RootNameMaxLength = 50;
      public static readonly int LocationNameMaxLength = 50;
      public static readonly int SequenceNameMaxLength = 50;
      public static readonly int LocationStateNameMaxLength = 50;
      /// <summary>
      /// The four free-text columns use -1 here. It is handed to Left unchanged, like the other
      /// lengths.
      /// </summary>
      public static readonly int SupervisorCommentsMaxLength = -1;
      public static readonly int OperatorCommentsMaxLength = -1;
      public static readonly int MetricsMaxLength = -1;
      public static readonly int LastRefurbishmentMaxLength = -1;

      #endregion Constants

      #region Public Properties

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
      /// <summary>
      /// Setters never compare with the old value. Assigning the value already held still raises
      /// dirty and RootIdDirty, so CreateInsert and CreateUpdate will include the column.
      /// Update(where) compares with _RootId_ORIG instead and would leave it out.
      /// </summary>
      public int RootId
      {
         get
         {
            return _RootId;
         }
         set
         {
            _RootId = value;
            dirty = true;
            RootIdDirty = true;
         }
      }

      /// <summary>
      /// The value goes through Left with RootNameMaxLength before being stored. Once RootNameDirty
      /// is raised, CreateInsert and CreateUpdate emit the column as a quoted literal with single
      /// quotes doubled.
      /// </summary>
      public string RootName
      {
         get
         {
            return _RootName;
         }
         set
         {
            _RootName = value.Left(RootNameMaxLength);
            dirty = true;
            RootNameDirty = true;
         }
      }

      /// <summary>
      /// Stored as a bool. CreateInsert, CreateUpdate and Update all write it as the number 1 or 0.
      /// </summary>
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

       /// <summary>
       /// Assigning null still raises the flag. CreateInsert then writes null and CreateUpdate
       /// writes RootStateId = NULL for this column.
       /// </summary>
       public int? RootStateId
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

      /// <summary>
      /// Non-nullable, so a loaded row needs a non-DBNull value here. Field&lt;int&gt; in the
      /// DataRow constructors throws on DBNull.
      /// </summary>
      public int LocationId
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

      /// <summary>
      /// Cut by Left with LocationNameMaxLength. CreateUpdate writes NULL only while the field
      /// equals Constants.UNDEFINEDSTRING; any other value is quoted.
      /// </summary>
      public string LocationName
      {
         get
         {
            return _LocationName;
         }
         set
         {
            _LocationName = value.Left(LocationNameMaxLength);
            dirty = true;
            LocationNameDirty = true;
         }
      }

       /// <summary>
       /// Like RootStateId, null is a legal value and is written as NULL.
       /// </summary>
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
       /// Unlike RootName, this field starts at null. CreateInsert and CreateUpdate write NULL when
       /// it is null after Left has run.
       /// </summary>
       public string SequenceName
      {
         get
         {
            return _SequenceName;
         }
         set
         {
            _SequenceName = value.Left(SequenceNameMaxLength);
            dirty = true;
            SequenceNameDirty = true;
         }
      }

      /// <summary>
      /// Written unquoted as a plain integer by every SQL builder.
      /// </summary>
      public int LocationStateId
      {
         get
         {
            return _LocationStateId;
         }
         set
         {
            _LocationStateId = value;
            dirty = true;
            LocationStateIdDirty = true;
         }
      }

       /// <summary>
       /// Starts at null. The builders quote any non-null value after doubling its single quotes.
       /// </summary>
       public string LocationStateName
      {
         get
         {
            return _LocationStateName;
         }
         set
         {
            _LocationStateName = value.Left(LocationStateNameMaxLength);
            dirty = true;
            LocationStateNameDirty = true;
         }
      }

       /// <summary>
       /// Non-null values are written by all three SQL builders as quoted text in the invariant
       /// pattern yyyy-MM-dd'T'HH:mm:ss.fff. That pattern keeps milliseconds but carries no time
       /// zone or DateTime.Kind.
       /// </summary>
       public DateTime? TundishFinalSince
      {
         get
         {
            return _TundishFinalSince;
         }
         set
         {
            _TundishFinalSince = value;
            dirty = true;
            TundishFinalSinceDirty = true;
         }
      }

       /// <summary>
       /// Same handling as TundishFinalSince: null becomes NULL, otherwise a quoted invariant
       /// timestamp with milliseconds.
       /// </summary>
       public DateTime? ReadyForUseSince
      {
         get
         {
            return _ReadyForUseSince;
         }
         set
         {
            _ReadyForUseSince = value;
            dirty = true;
            ReadyForUseSinceDirty = true;
         }
      }

       /// <summary>
       /// Same handling as the other nullable DateTime columns.
       /// </summary>
       public DateTime? AimDeskullTime
      {
         get
         {
            return _AimDeskullTime;
         }
         set
         {
            _AimDeskullTime = value;
            dirty = true;
            AimDeskullTimeDirty = true;
         }
      }

       /// <summary>
       /// Left gets SupervisorCommentsMaxLength, which is -1. CreateInsert, CreateUpdate and Update
       /// write NULL whenever the stored value is null.
       /// </summary>
       public string SupervisorComments
      {
         get
         {
            return _SupervisorComments;
         }
         set
         {
            _SupervisorComments = value.Left(SupervisorCommentsMaxLength);
            dirty = true;
            SupervisorCommentsDirty = true;
         }
      }

       /// <summary>
       /// Same pattern as SupervisorComments, with OperatorCommentsMaxLength passed to Left.
       /// </summary>
       public string OperatorComments
      {
         get
         {
            return _OperatorComments;
         }
         set
         {
            _OperatorComments = value.Left(OperatorCommentsMaxLength);
            dirty = true;
            OperatorCommentsDirty = true;
         }
      }

       /// <summary>
       /// Free text passed through Left with MetricsMaxLength. Single quotes are doubled when it is
       /// written.
       /// </summary>
       public string Metrics
      {
         get
         {
            return _Metrics;
         }
         set
         {
            _Metrics = value.Left(MetricsMaxLength);
            dirty = true;
            MetricsDirty = true;
         }
      }

       /// <summary>
       /// Held as a string, not a DateTime, so it is written as a quoted literal rather than in the
       /// timestamp pattern.
       /// </summary>
       public string LastRefurbishment
      {
         get
         {
            return _LastRefurbishment;
         }
         set
         {
            _LastRefurbishment = value.Left(LastRefurbishmentMaxLength);
            dirty = true;
            LastRefurbishmentDirty = true;
         }
      }

      #endregion Properties

      #region Public Methods

      /// <summary>
      /// Rolls every column back to its _ORIG snapshot and clears every flag, including
      /// markForDelete. After a load, that means the loaded values. After a successful Insert or
      /// UpdateNoWhereClause, it means the values just written, because those methods refresh the
      /// snapshots. The stored connection is kept.
      /// </summary>
      public void ResetRecord()
      {
         _RootId = _RootId_ORIG;
         RootIdDirty = false;
         _RootName = _RootName_ORIG;
         RootNameDirty = false;
         _IsActive = _IsActive_ORIG;
         IsActiveDirty = false;
         _RootStateId = _RootStateId_ORIG;
         RootStateIdDirty = false;
         _LocationId = _LocationId_ORIG;
         LocationIdDirty = false;
         _LocationName = _LocationName_ORIG;
         LocationNameDirty = false;
         _SequenceId = _SequenceId_ORIG;
         SequenceIdDirty = false;
         _SequenceName = _SequenceName_ORIG;
         SequenceNameDirty = false;
         _LocationStateId = _LocationStateId_ORIG;
         LocationStateIdDirty = false;
         _LocationStateName = _LocationStateName_ORIG;
         LocationStateNameDirty = false;
         _TundishFinalSince = _TundishFinalSince_ORIG;
         TundishFinalSinceDirty = false;
         _ReadyForUseSince = _ReadyForUseSince_ORIG;
         ReadyForUseSinceDirty = false;
         _AimDeskullTime = _AimDeskullTime_ORIG;
         AimDeskullTimeDirty = false;
         _SupervisorComments = _SupervisorComments_ORIG;
         SupervisorCommentsDirty = false;
         _OperatorComments = _OperatorComments_ORIG;
         OperatorCommentsDirty = false;
         _Metrics = _Metrics_ORIG;
         MetricsDirty = false;
         _LastRefurbishment = _LastRefurbishment_ORIG;
         LastRefurbishmentDirty = false;
         dirty = false;
         markForDelete = false;
      }

      /// <summary>
      /// Returns a map from each name in ColumnNames to the source column to read. With 17 or fewer
      /// source columns it goes straight to the default map. With more, it looks for 17 consecutive
      /// columns whose names start with the expected names, after aliasing, in ColumnNames order. A
      /// partial run is discarded; when no full run exists, the default map is used. Either way,
      /// the result holds all 17 keys.
      /// </summary>
      public Dictionary<string, string> ResolveColumns(System.Data.DataRow sourceRow, Tuple<string, string>[] aliases)
      {
         //Resolve the column names based on the count of columns
         //First determine if the number of columns match exactly what we have here
         //If so no need to handle any complicated logic need to just handle default case
         string currentColumnBase = "";
         Dictionary<string, string> resolvedColumns = new Dictionary<string, string>();
         // Example: a join yields 20 columns, 3 from another table followed by RootId1, RootName1
         // and so on. The first 3 fail to match RootId and are skipped. The next 17 match by
         // prefix, so "RootId" maps to "RootId1", "RootName" to "RootName1", and so on.
         if (sourceRow.Table.Columns.Count > ColumnNames.Length)
         {
            //In here we need to handle resolving the aliases
            //Loop through the columns until we find the first base string match
            //Once we find a match every following column should match as well or the row is improper
            //Unfortunately we have to restart in this case if we don't find the full set of columns

            int currentPosition = 0;
            int positionLimit = sourceRow.Table.Columns.Count;

            int baseStringSearchIndex = 0;
            int baseStringSearchLimit = ColumnNames.Length;
            // The loop stops when the columns run out or when all 17 names have been matched in
            // sequence.
            while (currentPosition < positionLimit && baseStringSearchIndex < baseStringSearchLimit)
            {
               currentColumnBase = GetAlias(aliases, ColumnNames[baseStringSearchIndex]);
               // StartsWith lets a suffixed name such as RootId2 match RootId. Any column whose
               // name begins with the expected text is accepted as that column.
               if (sourceRow.Table.Columns[currentPosition].ColumnName.StartsWith(currentColumnBase))
               {
                  resolvedColumns.Add(ColumnNames[baseStringSearchIndex], sourceRow.Table.Columns[currentPosition].ColumnName);
                  currentPosition++;
                  baseStringSearchIndex++;
               }
               else
               {
                  // After a mismatch partway through a run, the same column is retried against the
                  // first name, because it may itself start a new run. Only a mismatch against the
                  // first name moves the position on. The position therefore advances at least
                  // every second pass, and the loop ends.
                  if (baseStringSearchIndex == 0) currentPosition++;
                  baseStringSearchIndex = 0;
                  resolvedColumns.Clear();
               }
            }

            //After processing make sure that we have every possible match
            if (baseStringSearchIndex != ColumnNames.Length)
            {
               //We did not hit every base column string means the source is incorrect somehow so clear the resolved list
               resolvedColumns.Clear();
            }
         }

         //In this case the resolved columns will not have anything if the counts match
         if (resolvedColumns.Count == 0)
         {
            //When this happens the fault is aliasing and requires executing aliasing logic but
            //Default column names can be used
            foreach (var columnBase in ColumnNames)
            {
               resolvedColumns.Add(columnBase, GetAlias(aliases, columnBase));
            }
         }

         return resolvedColumns;
      }

      /// <summary>
      /// Returns Item2 of the first tuple whose Item1 equals columnName exactly, a case-sensitive
      /// ordinal comparison. When aliases is null, empty or has no match, columnName comes back
      /// unchanged. Example: aliases [("RootId","Id")] turns "RootId" into "Id" and leaves
      /// "RootName" alone.
      /// </summary>
      public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
      {
         if (aliases != null)
         {
            var alias = Array.Find(aliases, x => x.Item1 == columnName);
            columnName = alias != null ? alias.Item2 : columnName;
         }

         return columnName;
      }

      /// <summary>
      /// Every column keeps its initial value and no connection is stored, so the parameterless
      /// write and delete overloads throw for such an instance.
      /// </summary>
      public vPLStatus() : base()
      {
      }

      /// <summary>
      /// Stores only the connection. No flag is raised, so CreateInsert returns an empty string
      /// until properties are assigned.
      /// </summary>
      public vPLStatus(CommonLibrary.Database.Database database) : base()
      {
         mySQLObject = database;
      }

      /// <summary>
      /// Copies values through the source's getters and makes them the new object's snapshots. All
      /// flags and dirty stay false, so the copy looks freshly loaded even when the source had
      /// pending changes. markForDelete is not copied, and the connection reference is shared.
      /// </summary>
      public vPLStatus(vPLStatus source) : base()
      {
         _RootId = source.RootId;
         _RootId_ORIG = _RootId;
         _RootName = source.RootName;
         _RootName_ORIG = _RootName;
         _IsActive = source.IsActive;
         _IsActive_ORIG = _IsActive;
         _RootStateId = source.RootStateId;
         _RootStateId_ORIG = _RootStateId;
         _LocationId = source.LocationId;
         _LocationId_ORIG = _LocationId;
         _LocationName = source.LocationName;
         _LocationName_ORIG = _LocationName;
         _SequenceId = source.SequenceId;
         _SequenceId_ORIG = _SequenceId;
         _SequenceName = source.SequenceName;
         _SequenceName_ORIG = _SequenceName;
         _LocationStateId = source.LocationStateId;
         _LocationStateId_ORIG = _LocationStateId;
         _LocationStateName = source.LocationStateName;
         _LocationStateName_ORIG = _LocationStateName;
         _TundishFinalSince = source.TundishFinalSince;
         _TundishFinalSince_ORIG = _TundishFinalSince;
         _ReadyForUseSince = source.ReadyForUseSince;
         _ReadyForUseSince_ORIG = _ReadyForUseSince;
         _AimDeskullTime = source.AimDeskullTime;
         _AimDeskullTime_ORIG = _AimDeskullTime;
         _SupervisorComments = source.SupervisorComments;
         _SupervisorComments_ORIG = _SupervisorComments;
         _OperatorComments = source.OperatorComments;
         _OperatorComments_ORIG = _OperatorComments;
         _Metrics = source.Metrics;
         _Metrics_ORIG = _Metrics;
         _LastRefurbishment = source.LastRefurbishment;
         _LastRefurbishment_ORIG = _LastRefurbishment;
         mySQLObject = source.mySQLObject;
      }

      /// <summary>
      /// Reads each column through the name chosen by ResolveColumns. A column absent from the
      /// table leaves its field at the initial value. Each _ORIG is set right after its field and
      /// no flag is raised, so the record starts clean. SelectOne and SelectMany call this overload
      /// without aliases, which gives an empty aliases array.
      /// </summary>
      public vPLStatus(System.Data.DataRow sourceRow, params Tuple<string, string>[] aliases) : base()
      {
         string columnName = "";
         Dictionary<string, string> resolvedColumns = ResolveColumns(sourceRow, aliases);

         if (resolvedColumns != null)
         {
            // DataColumnCollection's string indexer returns null for an unknown name, and this
            // check relies on that. Field<int> throws on a DBNull value, whereas the int? and
            // DateTime? reads further down turn DBNull into null.
            resolvedColumns.TryGetValue("RootId", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
            {
               _RootId = sourceRow.Field<int>(columnName);
            }
         }
         // Taking the snapshot right after each read means Update(where) sees no difference for
         // this column until it is reassigned.
         _RootId_ORIG = _RootId;
         if (resolvedColumns != null)
         {
            resolvedColumns.TryGetValue("RootName", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
            {
               // Field<string> returns null for DBNull, so RootName can end up null here even
               // though it otherwise starts at the undefined marker.
               _RootName = sourceRow.Field<string>(columnName);
            }
         }
         _RootName_ORIG = _RootName;
         if (resolvedColumns != null)
         {
            resolvedColumns.TryGetValue("IsActive", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
            {
               // A DBNull in this column throws, as with the other non-nullable reads.
               _IsActive = sourceRow.Field<bool>(columnName);
            }
         }
         _IsActive_ORIG = _IsActive;
         if (resolvedColumns != null)
         {
            resolvedColumns.TryGetValue("RootStateId", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
            {
               // DBNull becomes null here, and CreateInsert and CreateUpdate later write that null
               // as NULL.
               _RootStateId = sourceRow.Field<int?>(columnName);
            }
         }
         _RootStateId_ORIG = _RootStateId;
         if (resolvedColumns != null)
         {
            resolvedColumns.TryGetValue("LocationId", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
            {
               _LocationId = sourceRow.Field<int>(columnName);
            }
         }
         _LocationId_ORIG = _LocationId;
         if (resolvedColumns != null)
         {
            resolvedColumns.TryGetValue("LocationName", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
            {
               _LocationName = sourceRow.Field<string>(columnName);
            }
         }
         _LocationName_ORIG = _LocationName;
         if (resolvedColumns != null)
         {
            resolvedColumns.TryGetValue("SequenceId", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
            {
               _SequenceId = sourceRow.Field<int?>(columnName);
            }
         }
         _SequenceId_ORIG = _SequenceId;
         if (resolvedColumns != null)
         {
            resolvedColumns.TryGetValue("SequenceName", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
            {
               _SequenceName = sourceRow.Field<string>(columnName);
            }
         }
         _SequenceName_ORIG = _SequenceName;
         if (resolvedColumns != null)
         {
            resolvedColumns.TryGetValue("LocationStateId", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
            {
               _LocationStateId = sourceRow.Field<int>(columnName);
            }
         }
         _LocationStateId_ORIG = _LocationStateId;
         if (resolvedColumns != null)
         {
            resolvedColumns.TryGetValue("LocationStateName", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
            {
               _LocationStateName = sourceRow.Field<string>(columnName);
            }
         }
         _LocationStateName_ORIG = _LocationStateName;
         if (resolvedColumns != null)
         {
            resolvedColumns.TryGetValue("TundishFinalSince", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
            {
               // Nullable timestamp read; DBNull yields null.
               _TundishFinalSince = sourceRow.Field<DateTime?>(columnName);
            }
         }
         _TundishFinalSince_ORIG = _TundishFinalSince;
         if (resolvedColumns != null)
         {
            resolvedColumns.TryGetValue("ReadyForUseSince", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
            {
               _ReadyForUseSince = sourceRow.Field<DateTime?>(columnName);
            }
         }
         _ReadyForUseSince_ORIG = _ReadyForUseSince;
         if (resolvedColumns != null)
         {
            resolvedColumns.TryGetValue("AimDeskullTime", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
            {
               _AimDeskullTime = sourceRow.Field<DateTime?>(columnName);
            }
         }
         _AimDeskullTime_ORIG = _AimDeskullTime;
         if (resolvedColumns != null)
         {
            resolvedColumns.TryGetValue("SupervisorComments", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
            {
               _SupervisorComments = sourceRow.Field<string>(columnName);
            }
         }
         _SupervisorComments_ORIG = _SupervisorComments;
         if (resolvedColumns != null)
         {
            resolvedColumns.TryGetValue("OperatorComments", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
            {
               _OperatorComments = sourceRow.Field<string>(columnName);
            }
         }
         _OperatorComments_ORIG = _OperatorComments;
         if (resolvedColumns != null)
         {
            resolvedColumns.TryGetValue("Metrics", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
            {
               // Metrics is read as raw text, and no length cut by Left is applied on this path.
               _Metrics = sourceRow.Field<string>(columnName);
            }
         }
         _Metrics_ORIG = _Metrics;
         if (resolvedColumns != null)
         {
            resolvedColumns.TryGetValue("LastRefurbishment", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
            {
               _LastRefurbishment = sourceRow.Field<string>(columnName);
            }
         }
         _LastRefurbishment_ORIG = _LastRefurbishment;
      }

      /// <summary>
      /// Same reading logic as the constructor above, but it also stores the connection, so the
      /// parameterless overloads work on the resulting object.
      /// </summary>
      public vPLStatus(CommonLibrary.Database.Database database, System.Data.DataRow sourceRow, params Tuple<string, string>[] aliases) : base()
      {
         string columnName = "";
         Dictionary<string, string> resolvedColumns = ResolveColumns(sourceRow, aliases);

         if (resolvedColumns != null)
         {
            mySQLObject = database;
            resolvedColumns.TryGetValue("RootId", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
            {
               _RootId = sourceRow.Field<int>(columnName);
            }
         }
         _RootId_ORIG = _RootId;
         if (resolvedColumns != null)
         {
            resolvedColumns.TryGetValue("RootName", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
            {
               _RootName = sourceRow.Field<string>(columnName);
            }
         }
         _RootName_ORIG = _RootName;
         if (resolvedColumns != null)
         {
            resolvedColumns.TryGetValue("IsActive", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
            {
               _IsActive = sourceRow.Field<bool>(columnName);
            }
         }
         _IsActive_ORIG = _IsActive;
         if (resolvedColumns != null)
         {
            resolvedColumns.TryGetValue("RootStateId", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
            {
               _RootStateId = sourceRow.Field<int?>(columnName);
            }
         }
         _RootStateId_ORIG = _RootStateId;
         if (resolvedColumns != null)
         {
            resolvedColumns.TryGetValue("LocationId", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
            {
               _LocationId = sourceRow.Field<int>(columnName);
            }
         }
         _LocationId_ORIG = _LocationId;
         if (resolvedColumns != null)
         {
            resolvedColumns.TryGetValue("LocationName", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
            {
               _LocationName = sourceRow.Field<string>(columnName);
            }
         }
         _LocationName_ORIG = _LocationName;
         if (resolvedColumns != null)
         {
            resolvedColumns.TryGetValue("SequenceId", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
            {
               _SequenceId = sourceRow.Field<int?>(columnName);
            }
         }
         _SequenceId_ORIG = _SequenceId;
         if (resolvedColumns != null)
         {
            resolvedColumns.TryGetValue("SequenceName", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
            {
               _SequenceName = sourceRow.Field<string>(columnName);
            }
         }
         _SequenceName_ORIG = _SequenceName;
         if (resolvedColumns != null)
         {
            resolvedColumns.TryGetValue("LocationStateId", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
            {
               _LocationStateId = sourceRow.Field<int>(columnName);
            }
         }
         _LocationStateId_ORIG = _LocationStateId;
         if (resolvedColumns != null)
         {
            resolvedColumns.TryGetValue("LocationStateName", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
            {
               _LocationStateName = sourceRow.Field<string>(columnName);
            }
         }
         _LocationStateName_ORIG = _LocationStateName;
         if (resolvedColumns != null)
         {
            resolvedColumns.TryGetValue("TundishFinalSince", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
            {
               _TundishFinalSince = sourceRow.Field<DateTime?>(columnName);
            }
         }
         _TundishFinalSince_ORIG = _TundishFinalSince;
         if (resolvedColumns != null)
         {
            resolvedColumns.TryGetValue("ReadyForUseSince", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
            {
               _ReadyForUseSince = sourceRow.Field<DateTime?>(columnName);
            }
         }
         _ReadyForUseSince_ORIG = _ReadyForUseSince;
         if (resolvedColumns != null)
         {
            resolvedColumns.TryGetValue("AimDeskullTime", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
            {
               _AimDeskullTime = sourceRow.Field<DateTime?>(columnName);
            }
         }
         _AimDeskullTime_ORIG = _AimDeskullTime;
         if (resolvedColumns != null)
         {
            resolvedColumns.TryGetValue("SupervisorComments", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
            {
               _SupervisorComments = sourceRow.Field<string>(columnName);
            }
         }
         _SupervisorComments_ORIG = _SupervisorComments;
         if (resolvedColumns != null)
         {
            resolvedColumns.TryGetValue("OperatorComments", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
            {
               _OperatorComments = sourceRow.Field<string>(columnName);
            }
         }
         _OperatorComments_ORIG = _OperatorComments;
         if (resolvedColumns != null)
         {
            resolvedColumns.TryGetValue("Metrics", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
            {
               _Metrics = sourceRow.Field<string>(columnName);
            }
         }
         _Metrics_ORIG = _Metrics;
         if (resolvedColumns != null)
         {
            resolvedColumns.TryGetValue("LastRefurbishment", out columnName);
            if (sourceRow.Table.Columns[columnName] != null)
            {
               _LastRefurbishment = sourceRow.Field<string>(columnName);
            }
         }
         _LastRefurbishment_ORIG = _LastRefurbishment;
      }

      /// <summary>
      /// Runs SELECT * with no filter or ordering and builds a record from the first returned row,
      /// so which row is chosen is up to the database. Returns null when the view is empty. The
      /// record keeps the connection for later writes.
      /// </summary>
      public static vPLStatus SelectOne(CommonLibrary.Database.Database database)
      {
         vPLStatus row = null;
         string sql = "SELECT * FROM vPLStatus";

         DataTable table = database.ExecuteSelect(sql);
         if (table.Rows.Count > 0)
         {
            row = new vPLStatus(table.Rows[0]);
            row.mySQLObject = database;
         }

         return row;
      }

      public static void SelectMax()
      {
      }

      /// <summary>
      /// Builds the query as text, adding TOP n only when rowCount is above 0. where and orderBy
      /// are spliced in verbatim after WHERE and ORDER BY and are omitted when empty. Example:
      /// rowCount 5, where "LocationId = 3", orderBy "RootName" gives "SELECT TOP 5 * FROM
      /// vPLStatus WHERE LocationId = 3 ORDER BY RootName". A null where or orderBy throws on
      /// Length.
      /// </summary>
      public static List<vPLStatus> SelectMany(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
      {
         List<vPLStatus> row = new List<vPLStatus>();
         string sql;

         if (rowCount > 0)
         {
            if (where.Length > 0)
            {
               sql = string.Format("SELECT TOP {0} * FROM vPLStatus WHERE {1}", rowCount, where);
            }
            else
            {
               sql = string.Format("SELECT TOP {0} * FROM vPLStatus", rowCount);
            }
         }
         else
         {
            if (where.Length > 0)
            {
               sql = string.Format("SELECT * FROM vPLStatus WHERE {0}", where);
            }
            else
            {
               sql = string.Format("SELECT * FROM vPLStatus");
            }
         }

         if (orderBy.Length > 0)
         {
            sql += string.Format(" ORDER BY {0}", orderBy);
         }

         DataTable table = database.ExecuteSelect(sql);
         foreach (DataRow dataRow in table.Rows)
         {
            // Each row is read with the default column names and then given the connection.
            vPLStatus tRow = new vPLStatus(dataRow);
            tRow.mySQLObject = database;
            row.Add(tRow);
         }

         return row;
      }

      /// <summary>
      /// Lists only flagged columns, in ColumnNames order, in both the field and the value parts.
      /// Example: RootId = 7 and RootName = "A'B" flagged gives "INSERT INTO
      /// vPLStatus(RootId,RootName) VALUES (7,'A''B')". Returns an empty string when no column is
      /// flagged; Insert treats that as nothing to do.
      /// </summary>
      public string CreateInsert()
      {
         string sql = "INSERT INTO vPLStatus";

         string fields = "(";
         string values = " VALUES (";

         // delimiter is empty until the first column is written and "," afterwards. Its length
         // also tells the end of the method whether any column was added.
         string delimiter = "";

         if (RootIdDirty)
         {
            fields += string.Format("{0}RootId", delimiter);
            values += string.Format("{0}{1}", delimiter, _RootId);

            delimiter = ",";
         }

         if (RootNameDirty)
         {
            fields += string.Format("{0}RootName", delimiter);
            string tempRootName = RootName;
            // Doubling single quotes keeps the value inside its SQL string literal: A'B is written
            // as 'A''B'.
            tempRootName = tempRootName.Replace("'", "''");
            values += string.Format("{0}'{1}'", delimiter, tempRootName);

            delimiter = ",";
         }

         if (IsActiveDirty)
         {
            fields += string.Format("{0}IsActive", delimiter);
            // bool becomes the number 1 or 0.
            values += string.Format("{0}{1}", delimiter, _IsActive == true ? 1 : 0);

            delimiter = ",";
         }

         if (RootStateIdDirty)
         {
            fields += string.Format("{0}RootStateId", delimiter);
            // A missing value is written as a bare null so the column is explicitly set to null.
            if (_RootStateId.HasValue == false)
               values += string.Format("{0}null", delimiter);
            else
               values += string.Format("{0}{1}", delimiter, _RootStateId);

            delimiter = ",";
         }

         if (LocationIdDirty)
         {
            fields += string.Format("{0}LocationId", delimiter);
            values += string.Format("{0}{1}", delimiter, _LocationId);

            delimiter = ",";
         }

         if (LocationNameDirty)
         {
            fields += string.Format("{0}LocationName", delimiter);
            string tempLocationName = LocationName;
            tempLocationName = tempLocationName.Replace("'", "''");
            values += string.Format("{0}'{1}'", delimiter, tempLocationName);

            delimiter = ",";
         }

         if (SequenceIdDirty)
         {
            fields += string.Format("{0}SequenceId", delimiter);
            if (_SequenceId.HasValue == false)
               values += string.Format("{0}null", delimiter);
            else
               values += string.Format("{0}{1}", delimiter, _SequenceId);

            delimiter = ",";
         }

         if (SequenceNameDirty)
         {
            fields += string.Format("{0}SequenceName", delimiter);
            string tempSequenceName = SequenceName;
            tempSequenceName = tempSequenceName?.Replace("'", "''");
            // The null test comes after the null-conditional Replace, so a null name yields null
            // instead of the quoted text 'null'.
            values += tempSequenceName == null ? string.Format("{0}null", delimiter) : string.Format("{0}'{1}'", delimiter, tempSequenceName);

            delimiter = ",";
         }

         if (LocationStateIdDirty)
         {
            fields += string.Format("{0}LocationStateId", delimiter);
            values += string.Format("{0}{1}", delimiter, _LocationStateId);

            delimiter = ",";
         }

         if (LocationStateNameDirty)
         {
            fields += string.Format("{0}LocationStateName", delimiter);
            string tempLocationStateName = LocationStateName;
            tempLocationStateName = tempLocationStateName?.Replace("'", "''");
            values += tempLocationStateName == null ? string.Format("{0}null", delimiter) : string.Format("{0}'{1}'", delimiter, tempLocationStateName);

            delimiter = ",";
         }

         if (TundishFinalSinceDirty)
         {
            fields += string.Format("{0}TundishFinalSince", delimiter);
            // Non-null timestamps are quoted in the invariant culture, so the output does not
            // depend on the machine's regional settings.
            if (_TundishFinalSince.HasValue == false)
               values += string.Format("{0}null", delimiter);
            else
               values += string.Format("{0}'{1}'", delimiter, _TundishFinalSince.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));

            delimiter = ",";
         }

         if (ReadyForUseSinceDirty)
         {
            fields += string.Format("{0}ReadyForUseSince", delimiter);
            if (_ReadyForUseSince.HasValue == false)
               values += string.Format("{0}null", delimiter);
            else
               values += string.Format("{0}'{1}'", delimiter, _ReadyForUseSince.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));

            delimiter = ",";
         }

         if (AimDeskullTimeDirty)
         {
            fields += string.Format("{0}AimDeskullTime", delimiter);
            if (_AimDeskullTime.HasValue == false)
               values += string.Format("{0}null", delimiter);
            else
               values += string.Format("{0}'{1}'", delimiter, _AimDeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));

            delimiter = ",";
         }

         if (SupervisorCommentsDirty)
         {
            fields += string.Format("{0}SupervisorComments", delimiter);
            string tempSupervisorComments = SupervisorComments;
            tempSupervisorComments = tempSupervisorComments?.Replace("'", "''");
            values += tempSupervisorComments == null ? string.Format("{0}null", delimiter) : string.Format("{0}'{1}'", delimiter, tempSupervisorComments);

            delimiter = ",";
         }

         if (OperatorCommentsDirty)
         {
            fields += string.Format("{0}OperatorComments", delimiter);
            string tempOperatorComments = OperatorComments;
            tempOperatorComments = tempOperatorComments?.Replace("'", "''");
            values += tempOperatorComments == null ? string.Format("{0}null", delimiter) : string.Format("{0}'{1}'", delimiter, tempOperatorComments);

            delimiter = ",";
         }

         if (MetricsDirty)
         {
            fields += string.Format("{0}Metrics", delimiter);
            string tempMetrics = Metrics;
            tempMetrics = tempMetrics?.Replace("'", "''");
            values += tempMetrics == null ? string.Format("{0}null", delimiter) : string.Format("{0}'{1}'", delimiter, tempMetrics);

            delimiter = ",";
         }

         if (LastRefurbishmentDirty)
         {
            fields += string.Format("{0}LastRefurbishment", delimiter);
            string tempLastRefurbishment = LastRefurbishment;
            tempLastRefurbishment = tempLastRefurbishment?.Replace("'", "''");
            values += tempLastRefurbishment == null ? string.Format("{0}null", delimiter) : string.Format("{0}'{1}'", delimiter, tempLastRefurbishment);

            delimiter = ",";
         }

         //This is added at the end
         if (delimiter.Length == 0) return "";
         // Reached only when at least one column was flagged. Both lists get their closing
         // parentheses here.
         sql += fields + ")";
         sql += values + ")";

         return sql;
      }

      /// <summary>
      /// Executes CreateInsert's text. When the database reports at least one affected row, every
      /// flag is cleared and every snapshot refreshed, so a second Insert sends nothing and
      /// Update(where) sees no differences. Returns null when nothing was flagged and no statement
      /// ran. Otherwise returns the database's result; if that result reports zero rows, the flags
      /// stay raised.
      /// </summary>
      public InsertResults Insert(CommonLibrary.Database.Database database)
      {
         InsertResults result = null;
         string sql = CreateInsert();
         if (sql.Length > 0)
         {
            result = database.ExecuteInsert(sql);

            if (result != null)
            {
               //If the insert did not error reset the record or we could get duplicate keys
               if (result.RowCount > 0)
               {
                  dirty = false;
                  RootIdDirty = false;
                  RootNameDirty = false;
                  IsActiveDirty = false;
                  RootStateIdDirty = false;
                  LocationIdDirty = false;
                  LocationNameDirty = false;
                  SequenceIdDirty = false;
                  SequenceNameDirty = false;
                  LocationStateIdDirty = false;
                  LocationStateNameDirty = false;
                  TundishFinalSinceDirty = false;
                  ReadyForUseSinceDirty = false;
                  AimDeskullTimeDirty = false;
                  SupervisorCommentsDirty = false;
                  OperatorCommentsDirty = false;
                  MetricsDirty = false;
                  LastRefurbishmentDirty = false;
                  // Refreshing the snapshots makes later ResetRecord calls return to the inserted
                  // values rather than the loaded ones.
                  _RootId_ORIG = _RootId;
                  _RootName_ORIG = _RootName;
                  _IsActive_ORIG = _IsActive;
                  _RootStateId_ORIG = _RootStateId;
                  _LocationId_ORIG = _LocationId;
                  _LocationName_ORIG = _LocationName;
                  _SequenceId_ORIG = _SequenceId;
                  _SequenceName_ORIG = _SequenceName;
                  _LocationStateId_ORIG = _LocationStateId;
                  _LocationStateName_ORIG = _LocationStateName;
                  _TundishFinalSince_ORIG = _TundishFinalSince;
                  _ReadyForUseSince_ORIG = _ReadyForUseSince;
                  _AimDeskullTime_ORIG = _AimDeskullTime;
                  _SupervisorComments_ORIG = _SupervisorComments;
                  _OperatorComments_ORIG = _OperatorComments;
                  _Metrics_ORIG = _Metrics;
                  _LastRefurbishment_ORIG = _LastRefurbishment;
               }
            }
         }

         return result;
      }

      /// <summary>
      /// Uses the stored connection and throws when none was stored.
      /// </summary>
      public InsertResults Insert()
      {
         InsertResults results = null;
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
      /// Builds "UPDATE vPLStatus SET ..." from the flagged columns with no WHERE clause. dirty is
      /// cleared first and raised again by each flagged column, so a record that was dirty with no
      /// flag left ends up clean and gets an empty string. Example: IsActive = true and SequenceId
      /// = null flagged gives "UPDATE vPLStatus SET IsActive = 1,SequenceId = NULL".
      /// </summary>
      public string CreateUpdate()
      {
         string sql = "";
         if (dirty)
         {
            dirty = false;
            string delimiter = "";
            string tempSQL = "";
            sql = "UPDATE vPLStatus SET ";

            if (RootIdDirty)
            {
               dirty = true;
               tempSQL = string.Format("{0}RootId = {1}", delimiter, _RootId);
               delimiter = ",";
               sql += tempSQL;
            }

            if (RootNameDirty)
            {
               dirty = true;

               // A RootName still equal to Constants.UNDEFINEDSTRING is sent as NULL rather than
               // as that marker text.
               if (_RootName == Constants.UNDEFINEDSTRING)
               {
                  tempSQL = string.Format("{0}RootName = NULL", delimiter, _RootName);
               }
               else
               {
                  string tempRootName = RootName;
                  tempRootName = tempRootName.Replace("'", "''");
                  tempSQL = string.Format("{0}RootName = '{1}'", delimiter, tempRootName);
               }
               delimiter = ",";
               sql += tempSQL;
            }

            if (IsActiveDirty)
            {
               dirty = true;
               tempSQL = string.Format("{0}IsActive = {1}", delimiter, _IsActive == true ? 1 : 0);
               delimiter = ",";
               sql += tempSQL;
            }

            if (RootStateIdDirty)
            {
               dirty = true;

               if (_RootStateId.HasValue == false)
               {
                  tempSQL = string.Format("{0}RootStateId = NULL", delimiter, _RootStateId);
               }
               else
               {
                  tempSQL = string.Format("{0}RootStateId = {1}", delimiter, _RootStateId);
               }
               delimiter = ",";
               sql += tempSQL;
            }

            if (LocationIdDirty)
            {
               dirty = true;
               tempSQL = string.Format("{0}LocationId = {1}", delimiter, _LocationId);
               delimiter = ",";
               sql += tempSQL;
            }

            if (LocationNameDirty)
            {
               dirty = true;

               if (_LocationName == Constants.UNDEFINEDSTRING)
               {
                  tempSQL = string.Format("{0}LocationName = NULL", delimiter, _LocationName);
               }
               else
               {
                  string tempLocationName = LocationName;
                  tempLocationName = tempLocationName.Replace("'", "''");
                  tempSQL = string.Format("{0}LocationName = '{1}'", delimiter, tempLocationName);
               }
               delimiter = ",";
               sql += tempSQL;
            }

            if (SequenceIdDirty)
            {
               dirty = true;

               if (_SequenceId.HasValue == false)
               {
                  tempSQL = string.Format("{0}SequenceId = NULL", delimiter, _SequenceId);
               }
               else
               {
                  tempSQL = string.Format("{0}SequenceId = {1}", delimiter, _SequenceId);
               }
               delimiter = ",";
               sql += tempSQL;
            }

            if (SequenceNameDirty)
            {
               dirty = true;

               // Text columns from SequenceName on are tested against null instead of the
               // undefined marker.
               if (_SequenceName == null)
               {
                  tempSQL = string.Format("{0}SequenceName = NULL", delimiter, _SequenceName);
               }
               else
               {
                  string tempSequenceName = SequenceName;
                  tempSequenceName = tempSequenceName.Replace("'", "''");
                  tempSQL = string.Format("{0}SequenceName = '{1}'", delimiter, tempSequenceName);
               }
               delimiter = ",";
               sql += tempSQL;
            }

            if (LocationStateIdDirty)
            {
               dirty = true;
               tempSQL = string.Format("{0}LocationStateId = {1}", delimiter, _LocationStateId);
               delimiter = ",";
               sql += tempSQL;
            }

            if (LocationStateNameDirty)
            {
               dirty = true;

               if (_LocationStateName == null)
               {
                  tempSQL = string.Format("{0}LocationStateName = NULL", delimiter, _LocationStateName);
               }
               else
               {
                  string tempLocationStateName = LocationStateName;
                  tempLocationStateName = tempLocationStateName.Replace("'", "''");
                  tempSQL = string.Format("{0}LocationStateName = '{1}'", delimiter, tempLocationStateName);
               }
               delimiter = ",";
               sql += tempSQL;
            }

            if (TundishFinalSinceDirty)
            {
               dirty = true;

               // Nullable timestamps use the same invariant pattern here as in CreateInsert, so
               // both statements write identical literals.
               if (_TundishFinalSince.HasValue == false)
               {
                  tempSQL = string.Format("{0}TundishFinalSince = NULL", delimiter, _TundishFinalSince);
               }
               else
               {
                  tempSQL = string.Format("{0}TundishFinalSince = '{1}'", delimiter, _TundishFinalSince.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
               }
               delimiter = ",";
               sql += tempSQL;
            }

            if (ReadyForUseSinceDirty)
            {
               dirty = true;

               if (_ReadyForUseSince.HasValue == false)
               {
                  tempSQL = string.Format("{0}ReadyForUseSince = NULL", delimiter, _ReadyForUseSince);
               }
               else
               {
                  tempSQL = string.Format("{0}ReadyForUseSince = '{1}'", delimiter, _ReadyForUseSince.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
               }
               delimiter = ",";
               sql += tempSQL;
            }

            if (AimDeskullTimeDirty)
            {
               dirty = true;

               if (_AimDeskullTime.HasValue == false)
               {
                  tempSQL = string.Format("{0}AimDeskullTime = NULL", delimiter, _AimDeskullTime);
               }
               else
               {
                  tempSQL = string.Format("{0}AimDeskullTime = '{1}'", delimiter, _AimDeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
               }
               delimiter = ",";
               sql += tempSQL;
            }

            if (SupervisorCommentsDirty)
            {
               dirty = true;

               if (_SupervisorComments == null)
               {
                  tempSQL = string.Format("{0}SupervisorComments = NULL", delimiter, _SupervisorComments);
               }
               else
               {
                  string tempSupervisorComments = SupervisorComments;
                  tempSupervisorComments = tempSupervisorComments.Replace("'", "''");
                  tempSQL = string.Format("{0}SupervisorComments = '{1}'", delimiter, tempSupervisorComments);
               }
               delimiter = ",";
               sql += tempSQL;
            }

            if (OperatorCommentsDirty)
            {
               dirty = true;

               if (_OperatorComments == null)
               {
                  tempSQL = string.Format("{0}OperatorComments = NULL", delimiter, _OperatorComments);
               }
               else
               {
                  string tempOperatorComments = OperatorComments;
                  tempOperatorComments = tempOperatorComments.Replace("'", "''");
                  tempSQL = string.Format("{0}OperatorComments = '{1}'", delimiter, tempOperatorComments);
               }
               delimiter = ",";
               sql += tempSQL;
            }

            if (MetricsDirty)
            {
               dirty = true;

               if (_Metrics == null)
               {
                  tempSQL = string.Format("{0}Metrics = NULL", delimiter, _Metrics);
               }
               else
               {
                  string tempMetrics = Metrics;
                  tempMetrics = tempMetrics.Replace("'", "''");
                  tempSQL = string.Format("{0}Metrics = '{1}'", delimiter, tempMetrics);
               }
               delimiter = ",";
               sql += tempSQL;
            }

            if (LastRefurbishmentDirty)
            {
               dirty = true;

               if (_LastRefurbishment == null)
               {
                  tempSQL = string.Format("{0}LastRefurbishment = NULL", delimiter, _LastRefurbishment);
               }
               else
               {
                  string tempLastRefurbishment = LastRefurbishment;
                  tempLastRefurbishment = tempLastRefurbishment.Replace("'", "''");
                  tempSQL = string.Format("{0}LastRefurbishment = '{1}'", delimiter, tempLastRefurbishment);
               }
               delimiter = ",";
               sql += tempSQL;
            }
         }

         // Guarantees an empty string whenever no column flag was found, even though the SET
         // prefix was already built.
         if (!dirty)
         {
            sql = "";
         }

         return sql;
      }

      /// <summary>
      /// Runs CreateUpdate's statement, which has no WHERE clause and so applies to every row the
      /// view exposes. Returns true without touching the database when there is nothing to send.
      /// Flags are cleared and snapshots refreshed only when a statement ran and at least one row
      /// was reported affected.
      /// </summary>
      public bool UpdateNoWhereClause(CommonLibrary.Database.Database database)
      {
         bool success = true;

         string sql = CreateUpdate();
         if (sql.Length > 0)
         {
            success = database.ExecuteUpdate(sql) > 0;


         // This check sits inside the block that runs the statement, so it is only reached after
         // an update was actually sent.
         if (success)
            {
               //If the update did not error reset the record
                  dirty = false;
                  RootIdDirty = false;
                  RootNameDirty = false;
                  IsActiveDirty = false;
                  RootStateIdDirty = false;
                  LocationIdDirty = false;
                  LocationNameDirty = false;
                  SequenceIdDirty = false;
                  SequenceNameDirty = false;
                  LocationStateIdDirty = false;
                  LocationStateNameDirty = false;
                  TundishFinalSinceDirty = false;
                  ReadyForUseSinceDirty = false;
                  AimDeskullTimeDirty = false;
                  SupervisorCommentsDirty = false;
                  OperatorCommentsDirty = false;
                  MetricsDirty = false;
                  LastRefurbishmentDirty = false;
                  // Refreshing snapshots keeps Update(where) and ResetRecord consistent with what
                  // was just written.
                  _RootId_ORIG = _RootId;
                  _RootName_ORIG = _RootName;
                  _IsActive_ORIG = _IsActive;
                  _RootStateId_ORIG = _RootStateId;
                  _LocationId_ORIG = _LocationId;
                  _LocationName_ORIG = _LocationName;
                  _SequenceId_ORIG = _SequenceId;
                  _SequenceName_ORIG = _SequenceName;
                  _LocationStateId_ORIG = _LocationStateId;
                  _LocationStateName_ORIG = _LocationStateName;
                  _TundishFinalSince_ORIG = _TundishFinalSince;
                  _ReadyForUseSince_ORIG = _ReadyForUseSince;
                  _AimDeskullTime_ORIG = _AimDeskullTime;
                  _SupervisorComments_ORIG = _SupervisorComments;
                  _OperatorComments_ORIG = _OperatorComments;
                  _Metrics_ORIG = _Metrics;
                  _LastRefurbishment_ORIG = _LastRefurbishment;
            }
         }
         return success;
      }

      /// <summary>
      /// Throws when no connection was stored; otherwise forwards to the overload above.
      /// </summary>
      public bool UpdateNoWhereClause()
      {
         bool result = false;
         if (mySQLObject != null)
         {
            result = UpdateNoWhereClause(mySQLObject);
         }
         else
         {
            throw new Exception("SQLObject is null");
         }
         return result;
      }
      /// <summary>
      /// Compares current values with their _ORIG snapshots rather than reading flags, so a column
      /// that was changed and then set back is left out. where is appended after a space exactly as
      /// given, so it must carry its own WHERE keyword, e.g. "WHERE RootId = 7". Returns true
      /// without contacting the database when nothing differs; otherwise returns true only when at
      /// least one row was affected. Flags and snapshots are left as they are.
      /// </summary>
      public bool Update(CommonLibrary.Database.Database database, string where)
      {
         bool success = true;
         string delimiter = "";
         string tempSQL = "";
         string sql = "UPDATE vPLStatus SET ";
         if (_RootId != _RootId_ORIG)
         {
            tempSQL = string.Format("{0}RootId = {1}", delimiter, _RootId);
            delimiter = ",";
            sql += tempSQL;
         }

         // string != compares contents, not references, so an equal but separately built string
         // does not count as a change.
         if (_RootName != _RootName_ORIG)
         {
            string tempRootName = RootName;
            tempRootName = tempRootName.Replace("'", "''");
            tempSQL = string.Format("{0}RootName = '{1}'", delimiter, tempRootName);
            delimiter = ",";
            sql += tempSQL;
         }

         if (_IsActive != _IsActive_ORIG)
         {
            tempSQL = string.Format("{0}IsActive = {1}", delimiter, _IsActive == true ? 1 : 0);
            delimiter = ",";
            sql += tempSQL;
         }

         // The lifted != treats null against a value as different and null against null as equal.
         // A change to null is written as NULL.
         if (_RootStateId != _RootStateId_ORIG)
         {
            tempSQL = string.Format("{0}RootStateId = {1}", delimiter, _RootStateId?.ToString() ?? "NULL");
            delimiter = ",";
            sql += tempSQL;
         }

         if (_LocationId != _LocationId_ORIG)
         {
            tempSQL = string.Format("{0}LocationId = {1}", delimiter, _LocationId);
            delimiter = ",";
            sql += tempSQL;
         }

         if (_LocationName != _LocationName_ORIG)
         {
            string tempLocationName = LocationName;
            tempLocationName = tempLocationName.Replace("'", "''");
            tempSQL = string.Format("{0}LocationName = '{1}'", delimiter, tempLocationName);
            delimiter = ",";
            sql += tempSQL;
         }

         if (_SequenceId != _SequenceId_ORIG)
         {
            tempSQL = string.Format("{0}SequenceId = {1}", delimiter, _SequenceId?.ToString() ?? "NULL");
            delimiter = ",";
            sql += tempSQL;
         }

         if (_SequenceName != _SequenceName_ORIG)
         {
            string tempSequenceName = SequenceName;
            tempSequenceName = tempSequenceName?.Replace("'", "''");
            tempSQL = tempSequenceName == null ? string.Format("{0}SequenceName = NULL", delimiter) : string.Format("{0}SequenceName = '{1}'", delimiter, tempSequenceName);
            delimiter = ",";
            sql += tempSQL;
         }

         if (_LocationStateId != _LocationStateId_ORIG)
         {
            tempSQL = string.Format("{0}LocationStateId = {1}", delimiter, _LocationStateId);
            delimiter = ",";
            sql += tempSQL;
         }

         if (_LocationStateName != _LocationStateName_ORIG)
         {
            string tempLocationStateName = LocationStateName;
            tempLocationStateName = tempLocationStateName?.Replace("'", "''");
            tempSQL = tempLocationStateName == null ? string.Format("{0}LocationStateName = NULL", delimiter) : string.Format("{0}LocationStateName = '{1}'", delimiter, tempLocationStateName);
            delimiter = ",";
            sql += tempSQL;
         }

         // Same lifted comparison for DateTime?. Timestamps are compared to the tick, while the
         // written literal keeps milliseconds.
         if (_TundishFinalSince != _TundishFinalSince_ORIG)
         {
            tempSQL = _TundishFinalSince == null ? string.Format("{0}TundishFinalSince = NULL", delimiter) : string.Format("{0}TundishFinalSince = '{1}'", delimiter, _TundishFinalSince.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
            delimiter = ",";
            sql += tempSQL;
         }

         if (_ReadyForUseSince != _ReadyForUseSince_ORIG)
         {
            tempSQL = _ReadyForUseSince == null ? string.Format("{0}ReadyForUseSince = NULL", delimiter) : string.Format("{0}ReadyForUseSince = '{1}'", delimiter, _ReadyForUseSince.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
            delimiter = ",";
            sql += tempSQL;
         }

         if (_AimDeskullTime != _AimDeskullTime_ORIG)
         {
            tempSQL = _AimDeskullTime == null ? string.Format("{0}AimDeskullTime = NULL", delimiter) : string.Format("{0}AimDeskullTime = '{1}'", delimiter, _AimDeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
            delimiter = ",";
            sql += tempSQL;
         }

         if (_SupervisorComments != _SupervisorComments_ORIG)
         {
            string tempSupervisorComments = SupervisorComments;
            tempSupervisorComments = tempSupervisorComments?.Replace("'", "''");
            tempSQL = tempSupervisorComments == null ? string.Format("{0}SupervisorComments = NULL", delimiter) : string.Format("{0}SupervisorComments = '{1}'", delimiter, tempSupervisorComments);
            delimiter = ",";
            sql += tempSQL;
         }

         if (_OperatorComments != _OperatorComments_ORIG)
         {
            string tempOperatorComments = OperatorComments;
            tempOperatorComments = tempOperatorComments?.Replace("'", "''");
            tempSQL = tempOperatorComments == null ? string.Format("{0}OperatorComments = NULL", delimiter) : string.Format("{0}OperatorComments = '{1}'", delimiter, tempOperatorComments);
            delimiter = ",";
            sql += tempSQL;
         }

         if (_Metrics != _Metrics_ORIG)
         {
            string tempMetrics = Metrics;
            tempMetrics = tempMetrics?.Replace("'", "''");
            tempSQL = tempMetrics == null ? string.Format("{0}Metrics = NULL", delimiter) : string.Format("{0}Metrics = '{1}'", delimiter, tempMetrics);
            delimiter = ",";
            sql += tempSQL;
         }

         if (_LastRefurbishment != _LastRefurbishment_ORIG)
         {
            string tempLastRefurbishment = LastRefurbishment;
            tempLastRefurbishment = tempLastRefurbishment?.Replace("'", "''");
            tempSQL = tempLastRefurbishment == null ? string.Format("{0}LastRefurbishment = NULL", delimiter) : string.Format("{0}LastRefurbishment = '{1}'", delimiter, tempLastRefurbishment);
            delimiter = ",";
            sql += tempSQL;
         }

         //This is added at the end
         sql += " ";
         // Nothing is inserted between the SET list and where except this space.
         sql += where;
         // A non-empty delimiter means at least one column differed. Otherwise no statement is
         // sent and success stays true.
         if (delimiter.Length > 0)
         {
            success = database.ExecuteUpdate(sql) > 0;
         }

         return success;
      }

      /// <summary>
      /// Chooses between insert and update by counting every row in the view: zero rows leads to
      /// Insert, any other count to UpdateNoWhereClause, which changes all rows. On the update path
      /// it returns a new InsertResults built with 1 on success, which includes the case of nothing
      /// to update, or 0 on failure. On the insert path it returns Insert's result, which is null
      /// when no column was flagged.
      /// </summary>
      public InsertResults InsertOrUpdateNoWhereClause(CommonLibrary.Database.Database database)
      {
         InsertResults result = null;
         bool insert = true;

         string sql = string.Format("SELECT COUNT(*) FROM vPLStatus ");

         DataTable table = database.ExecuteSelect(sql);
         // If the count query returns no row, insert stays true. Convert.ToInt32 accepts whatever
         // numeric type the count arrives as.
         if (table.Rows.Count > 0)
         {
            //If we count of this record is 0 we will do an insert otherwise update
            insert = Convert.ToInt32(table.Rows[0][0]) == 0;
         }

         if (insert)
         {
            result = Insert(database);

            if (result != null) result.IdentityValid();
            if (result != null)
            {
               //If the insert did not error reset the record or we could get duplicate keys
               if (result.RowCount > 0)
               {
                  dirty = false;
               }
            }
         }
         else
         {
            // UpdateNoWhereClause has already cleared flags and refreshed snapshots on success, so
            // only the record-wide flag is set here again.
            if (UpdateNoWhereClause(database))
            {
               result = new InsertResults(1, null, false);

               dirty = false;
            }
            else
            {
               result = new InsertResults(0, null, false);
            }
         }

         return result;
      }

      /// <summary>
      /// Same flow as the overload above, using the stored connection. Throws when none was stored.
      /// </summary>
      public InsertResults InsertOrUpdateNoWhereClause()
      {
         InsertResults results = null;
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
         string sql = "DELETE FROM vPLStatus ";

         string where = "";
         if (where.Length == 0)
         {
            throw (new Exception("No unique key exists for this table.  Cannot call CreateDelete"));
         }

         return sql;
      }

      public bool DeleteNoWhereClause(CommonLibrary.Database.Database database)
      {
         bool success = true;
         string sql = CreateDelete();
         if (sql.Length > 0)
         {
            success = database.ExecuteDelete(sql) > 0;
         }

         return success;
      }

      public bool DeleteNoWhereClause()
      {
         bool result = false;
         if (mySQLObject != null)
         {
            result = DeleteNoWhereClause(mySQLObject);
         }
         else
         {
            throw new Exception("SQLObject is null");
         }
         return result;
      }

      /// <summary>
      /// Splices where verbatim after WHERE: where "RootId = 7" gives "DELETE FROM vPLStatus WHERE
      /// RootId = 7". Returns true only when the database reports at least one deleted row. Static,
      /// so it needs no loaded record.
      /// </summary>
      public static bool Delete(CommonLibrary.Database.Database database, string where)
      {
         bool success = true;

         string sql = string.Format("DELETE FROM vPLStatus WHERE {0}", where);
         if (sql.Length > 0)
         {
            success = database.ExecuteDelete(sql) > 0;
         }

         return success;
      }

      /// <summary>
      /// Instance form of the static Delete, using the stored connection. Throws when none was
      /// stored.
      /// </summary>
      public bool Delete(string where)
      {
         bool result = false;
         if (mySQLObject != null)
         {
            result = Delete(mySQLObject, where);
         }
         else
         {
            throw new Exception("SQLObject is null");
         }
         return result;
      }
      #endregion Methods
   }
}
