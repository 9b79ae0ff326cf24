/*
 * Maps one row of the vPartStatus table or view to an object and builds the SQL text that reads,
 * inserts, updates and deletes it through the CommonLibrary Database object. Each column has three
 * parts: a current value, an _ORIG copy taken when the row was loaded, copied or last saved, and a
 * per-column dirty flag set by its property setter. A shared dirty flag records that some setter
 * ran. SelectOne and SelectMany pass each DataRow to a constructor, which resolves column names
 * with ResolveColumns and GetAlias. CreateInsert and CreateUpdate emit only flagged columns, while
 * Update(database, where) compares current values with _ORIG; successful Insert and
 * UpdateNoWhereClause calls clear the flags and take a new _ORIG snapshot, and ResetRecord rolls
 * values back to it.
 */
using System;
using System.Data;
using System.Globalization;
using CommonLibrary;
using CommonLibrary.Database;

namespace SYTENEX.REF.Models
{
    /// <summary>
    /// No column is used as a row key anywhere in this class. Updates without a where string
    /// therefore reach the whole table, and CreateDelete refuses to build a statement.
    /// </summary>
    public class vPartStatus
    {
        // Local transaction members
        private bool dirty;
        /// <summary>
        /// Exposed only through the private MarkForDelete property; ResetRecord clears it along
        /// with the dirty flags.
        /// </summary>
        private bool markForDelete;
        /// <summary>
        /// Database handle for the parameterless Insert, UpdateNoWhereClause,
        /// InsertOrUpdateNoWhereClause, DeleteNoWhereClause and Delete(string) overloads, each of
        /// which throws when it is null. The Database constructors, the copy constructor, SelectOne
        /// and SelectMany fill it in.
        /// </summary>
        private Database mySQLObject;
        /// <summary>
        /// Non-nullable columns start at the Constants.UNDEFINEDINT or UNDEFINEDSTRING sentinels
        /// instead of null. CreateUpdate treats a PartName or ComponentTypeName equal to
        /// UNDEFINEDSTRING as SQL NULL.
        /// </summary>
        private int _PartId = Constants.UNDEFINEDINT;
        /// <summary>
        /// The _ORIG fields hold the value as last loaded, copied or saved. Update(database, where)
        /// compares against them, and ResetRecord copies them back.
        /// </summary>
        private int _PartId_ORIG = Constants.UNDEFINEDINT;
        /// <summary>
        /// The setter raises this per-column flag on every assignment, even when the new value
        /// equals the old one. CreateInsert and CreateUpdate include a column only when its flag is
        /// set.
        /// </summary>
        private bool PartIdDirty;
        private string _PartName = Constants.UNDEFINEDSTRING;
        private string _PartName_ORIG = Constants.UNDEFINEDSTRING;
        /// <summary>
        /// Public length limit. The setter truncates with the literal 50 instead of reading this
        /// field, so a change to one must be repeated in the other.
        /// </summary>
        public static readonly int PartNameMaxLength = 50;
        private bool PartNameDirty;
        /// <summary>
        /// Nullable columns start as null. A loaded row whose result lacks this column therefore
        /// keeps null, which the statement builders write as SQL NULL.
        /// </summary>
        private int? _RootId;
        private int? _RootId_ORIG;
        private bool RootIdDirty;
        private string _RootName;
        private string _RootName_ORIG;
        public static readonly int RootNameMaxLength = 50;
        private bool RootNameDirty;
        private int _ComponentTypeId = Constants.UNDEFINEDINT;
        private int _ComponentTypeId_ORIG = Constants.UNDEFINEDINT;
        private bool ComponentTypeIdDirty;
        private string _ComponentTypeName = Constants.UNDEFINEDSTRING;
        private string _ComponentTypeName_ORIG = Constants.UNDEFINEDSTRING;
        public static readonly int ComponentTypeNameMaxLength = 50;
        private bool ComponentTypeNameDirty;
        private int? _LocationStateId;
        private int? _LocationStateId_ORIG;
        private bool LocationStateIdDirty;
        private string _LocationStateName;
        private string _LocationStateName_ORIG;
        public static readonly int LocationStateNameMaxLength = 50;
        private bool LocationStateNameDirty;
        private int? _TaskId;
        private int? _TaskId_ORIG;
        private bool TaskIdDirty;
        private int? _TaskGroupInstanceId;
        private int? _TaskGroupInstanceId_ORIG;
        private bool TaskGroupInstanceIdDirty;
        private System.DateTime? _PerformTime;
        private System.DateTime? _PerformTime_ORIG;
        private bool PerformTimeDirty;
        private System.DateTime? _RefurbishRequiredDate;
        private System.DateTime? _RefurbishRequiredDate_ORIG;
        private bool RefurbishRequiredDateDirty;
        private int? _RefurbishRequiredByWorkerId;
        private int? _RefurbishRequiredByWorkerId_ORIG;
        private bool RefurbishRequiredByWorkerIdDirty;
        private int? _RefurbishVendorId;
        private int? _RefurbishVendorId_ORIG;
        private bool RefurbishVendorIdDirty;
        private System.DateTime? _DepartureDate;
        private System.DateTime? _DepartureDate_ORIG;
        private bool DepartureDateDirty;
        private System.DateTime? _EstimatedArrivalDate;
        private System.DateTime? _EstimatedArrivalDate_ORIG;
        private bool EstimatedArrivalDateDirty;
        private System.DateTime? _ArrivalDate;
        private System.DateTime? _ArrivalDate_ORIG;
        private bool ArrivalDateDirty;
        private string _Comments;
        private string _Comments_ORIG;
        /// <summary>
        /// Comments allows 1000 characters, against 50 for the name columns; the setter repeats the
        /// literal 1000.
        /// </summary>
        public static readonly int CommentsMaxLength = 1000;
        private bool CommentsDirty;
        private int? _PartLifeStateId;
        private int? _PartLifeStateId_ORIG;
        private bool PartLifeStateIdDirty;
        private int _PartStateId = Constants.UNDEFINEDINT;
        private int _PartStateId_ORIG = Constants.UNDEFINEDINT;
        private bool PartStateIdDirty;
        private int? _PartInUseStateId;
        private int? _PartInUseStateId_ORIG;
        private bool PartInUseStateIdDirty;

        // Private db members
        private bool Dirty
        {
            // Private read-only view of the shared dirty flag. CreateUpdate and the save methods
            // use the field directly.
            get
            {
                return this.dirty;
            }
        }

        /// <summary>
        /// Private accessor for markForDelete. ResetRecord clears the flag along with the column
        /// flags.
        /// </summary>
        private bool MarkForDelete
        {
            get
            {
                return this.markForDelete;
            }
            set
            {
                this.markForDelete = value;
            }
        }

        /// <summary>
        /// Any assignment raises both the shared flag and the PartId flag. Rewriting the loaded
        /// value therefore still makes CreateInsert and CreateUpdate emit PartId.
        /// </summary>
        public int PartId
        {
            get
            {
                return this._PartId;
            }
            set
            {
                this._PartId = value;
                this.dirty = true;
                this.PartIdDirty = true;
            }
        }

        public string PartName
        {
            get
            {
                return this._PartName;
            }
            set
            {
                // The value passes through Left with the same limit as PartNameMaxLength before it
                // is stored and before the shared and column flags are raised.
                this._PartName = value.Left(50);
                this.dirty = true;
                this.PartNameDirty = true;
            }
        }

        /// <summary>
        /// A null RootId is written as SQL NULL by all three statement builders.
        /// </summary>
        public int? RootId
        {
            get
            {
                return this._RootId;
            }
            set
            {
                this._RootId = value;
                this.dirty = true;
                this.RootIdDirty = true;
            }
        }

        /// <summary>
        /// Unlike PartName, RootName starts as null and may be null. The builders check for null
        /// and then write SQL NULL instead of quoted text.
        /// </summary>
        public string RootName
        {
            get
            {
                return this._RootName;
            }
            set
            {
                this._RootName = value.Left(50);
                this.dirty = true;
                this.RootNameDirty = true;
            }
        }

        /// <summary>
        /// Non-nullable int like PartId and PartStateId. The DataRow constructors read it with
        /// Field&lt;int&gt;, which needs a non-null cell.
        /// </summary>
        public int ComponentTypeId
        {
            get
            {
                return this._ComponentTypeId;
            }
            set
            {
                this._ComponentTypeId = value;
                this.dirty = true;
                this.ComponentTypeIdDirty = true;
            }
        }

        /// <summary>
        /// Shares PartName's treatment: it starts at the UNDEFINEDSTRING sentinel, goes through
        /// Left with a limit of 50, and CreateUpdate writes NULL when it equals the sentinel.
        /// </summary>
        public string ComponentTypeName
        {
            get
            {
                return this._ComponentTypeName;
            }
            set
            {
                this._ComponentTypeName = value.Left(50);
                this.dirty = true;
                this.ComponentTypeNameDirty = true;
            }
        }

        /// <summary>
        /// Nullable id; any value, including zero or a negative number, goes into the SQL text
        /// unchanged, since no range is checked here.
        /// </summary>
        public int? LocationStateId
        {
            get
            {
                return this._LocationStateId;
            }
            set
            {
                this._LocationStateId = value;
                this.dirty = true;
                this.LocationStateIdDirty = true;
            }
        }

        /// <summary>
        /// Nullable string truncated like RootName. A null here becomes SQL NULL in every statement
        /// builder.
        /// </summary>
        public string LocationStateName
        {
            get
            {
                return this._LocationStateName;
            }
            set
            {
                this._LocationStateName = value.Left(50);
                this.dirty = true;
                this.LocationStateNameDirty = true;
            }
        }

        /// <summary>
        /// Nullable id without range checks. Assigning null and saving writes TaskId = NULL or the
        /// keyword null.
        /// </summary>
        public int? TaskId
        {
            get
            {
                return this._TaskId;
            }
            set
            {
                this._TaskId = value;
                this.dirty = true;
                this.TaskIdDirty = true;
            }
        }

        /// <summary>
        /// Same pattern as TaskId: the value is stored as given and the flags are raised.
        /// </summary>
        public int? TaskGroupInstanceId
        {
            get
            {
                return this._TaskGroupInstanceId;
            }
            set
            {
                this._TaskGroupInstanceId = value;
                this.dirty = true;
                this.TaskGroupInstanceIdDirty = true;
            }
        }

        /// <summary>
        /// Date columns are written as quoted text in the yyyy-MM-dd'T'HH:mm:ss.fff pattern with
        /// the invariant culture. The output does not depend on the machine's regional settings,
        /// and the DateTime Kind is not part of the text.
        /// </summary>
        public System.DateTime? PerformTime
        {
            get
            {
                return this._PerformTime;
            }
            set
            {
                this._PerformTime = value;
                this.dirty = true;
                this.PerformTimeDirty = true;
            }
        }

        /// <summary>
        /// Nullable date. The builders write null or NULL when it has no value, otherwise the fixed
        /// pattern text.
        /// </summary>
        public System.DateTime? RefurbishRequiredDate
        {
            get
            {
                return this._RefurbishRequiredDate;
            }
            set
            {
                this._RefurbishRequiredDate = value;
                this.dirty = true;
                this.RefurbishRequiredDateDirty = true;
            }
        }

        /// <summary>
        /// Nullable id stored as given; the flags make the next CreateInsert or CreateUpdate
        /// include it.
        /// </summary>
        public int? RefurbishRequiredByWorkerId
        {
            get
            {
                return this._RefurbishRequiredByWorkerId;
            }
            set
            {
                this._RefurbishRequiredByWorkerId = value;
                this.dirty = true;
                this.RefurbishRequiredByWorkerIdDirty = true;
            }
        }

        /// <summary>
        /// Nullable id stored as given, with no lookup or check that the value exists anywhere.
        /// </summary>
        public int? RefurbishVendorId
        {
            get
            {
                return this._RefurbishVendorId;
            }
            set
            {
                this._RefurbishVendorId = value;
                this.dirty = true;
                this.RefurbishVendorIdDirty = true;
            }
        }

        /// <summary>
        /// Nullable date with the same formatting rules as PerformTime. The three date setters here
        /// do not compare this value with EstimatedArrivalDate or ArrivalDate.
        /// </summary>
        public System.DateTime? DepartureDate
        {
            get
            {
                return this._DepartureDate;
            }
            set
            {
                this._DepartureDate = value;
                this.dirty = true;
                this.DepartureDateDirty = true;
            }
        }

        /// <summary>
        /// Nullable date stored as given, independent of DepartureDate and ArrivalDate.
        /// </summary>
        public System.DateTime? EstimatedArrivalDate
        {
            get
            {
                return this._EstimatedArrivalDate;
            }
            set
            {
                this._EstimatedArrivalDate = value;
                this.dirty = true;
                this.EstimatedArrivalDateDirty = true;
            }
        }

        /// <summary>
        /// Nullable date stored as given; the builders format it like the other dates.
        /// </summary>
        public System.DateTime? ArrivalDate
        {
            get
            {
                return this._ArrivalDate;
            }
            set
            {
                this._ArrivalDate = value;
                this.dirty = true;
                this.ArrivalDateDirty = true;
            }
        }

        public string Comments
        {
            get
            {
                return this._Comments;
            }
            set
            {
                // Uses the 1000 limit of CommentsMaxLength, not the 50 used by the name columns.
                // The builders escape quotes in the stored text, not in the value passed in.
                this._Comments = value.Left(1000);
                this.dirty = true;
                this.CommentsDirty = true;
            }
        }

        /// <summary>
        /// Nullable id stored as given; null is saved as SQL NULL.
        /// </summary>
        public int? PartLifeStateId
        {
            get
            {
                return this._PartLifeStateId;
            }
            set
            {
                this._PartLifeStateId = value;
                this.dirty = true;
                this.PartLifeStateIdDirty = true;
            }
        }

        /// <summary>
        /// Non-nullable int read with Field&lt;int&gt;. It starts at UNDEFINEDINT until loaded or
        /// assigned.
        /// </summary>
        public int PartStateId
        {
            get
            {
                return this._PartStateId;
            }
            set
            {
                this._PartStateId = value;
                this.dirty = true;
                this.PartStateIdDirty = true;
            }
        }

        /// <summary>
        /// Nullable id stored as given and flagged for the next insert or update.
        /// </summary>
        public int? PartInUseStateId
        {
            get
            {
                return this._PartInUseStateId;
            }
            set
            {
                this._PartInUseStateId = value;
                this.dirty = true;
                this.PartInUseStateIdDirty = true;
            }
        }

        /// <summary>
        /// Discards every change since the last load, copy or successful save: it copies each _ORIG
        /// value back and clears all flags. No SQL is issued. After a successful Insert or
        /// UpdateNoWhereClause the _ORIG values equal the saved ones, so a reset returns to the
        /// saved state, not to the values first loaded.
        /// </summary>
        public void ResetRecord()
        {
            this._PartId = this._PartId_ORIG;
            this.PartIdDirty = false;
            this._PartName = this._PartName_ORIG;
            this.PartNameDirty = false;
            this._RootId = this._RootId_ORIG;
            this.RootIdDirty = false;
            this._RootName = this._RootName_ORIG;
            this.RootNameDirty = false;
            this._ComponentTypeId = this._ComponentTypeId_ORIG;
            this.ComponentTypeIdDirty = false;
            this._ComponentTypeName = this._ComponentTypeName_ORIG;
            this.ComponentTypeNameDirty = false;
            this._LocationStateId = this._LocationStateId_ORIG;
            this.LocationStateIdDirty = false;
            this._LocationStateName = this._LocationStateName_ORIG;
            this.LocationStateNameDirty = false;
            this._TaskId = this._TaskId_ORIG;
            this.TaskIdDirty = false;
            this._TaskGroupInstanceId = this._TaskGroupInstanceId_ORIG;
            this.TaskGroupInstanceIdDirty = false;
            this._PerformTime = this._PerformTime_ORIG;
            this.PerformTimeDirty = false;
            this._RefurbishRequiredDate = this._RefurbishRequiredDate_ORIG;
            this.RefurbishRequiredDateDirty = false;
            this._RefurbishRequiredByWorkerId = this._RefurbishRequiredByWorkerId_ORIG;
            this.RefurbishRequiredByWorkerIdDirty = false;
            this._RefurbishVendorId = this._RefurbishVendorId_ORIG;
            this.RefurbishVendorIdDirty = false;
            this._DepartureDate = this._DepartureDate_ORIG;
            this.DepartureDateDirty = false;
            this._EstimatedArrivalDate = this._EstimatedArrivalDate_ORIG;
            this.EstimatedArrivalDateDirty = false;
            this._ArrivalDate = this._ArrivalDate_ORIG;
            this.ArrivalDateDirty = false;
            this._Comments = this._Comments_ORIG;
            this.CommentsDirty = false;
            this._PartLifeStateId = this._PartLifeStateId_ORIG;
            this.PartLifeStateIdDirty = false;
            this._PartStateId = this._PartStateId_ORIG;
            this.PartStateIdDirty = false;
            this._PartInUseStateId = this._PartInUseStateId_ORIG;
            this.PartInUseStateIdDirty = false;
            // With the shared flag cleared, CreateUpdate returns an empty string until a setter
            // runs again.
            this.dirty = false;
            // The delete mark is also dropped, so a reset object carries no pending action of any
            // kind.
            this.markForDelete = false;
        }

        /// <summary>
        /// Order matters here. ResolveColumns looks for these 21 names as one unbroken run of table
        /// columns in exactly this order, and the fallback mapping walks the array in the same
        /// order.
        /// </summary>
        private string[] ColumnNames = new string[] { "PartId", "PartName", "RootId", "RootName", "ComponentTypeId", "ComponentTypeName", "LocationStateId", "LocationStateName", "TaskId", "TaskGroupInstanceId", "PerformTime", "RefurbishRequiredDate", "RefurbishRequiredByWorkerId", "RefurbishVendorId", "DepartureDate", "EstimatedArrivalDate", "ArrivalDate", "Comments", "PartLifeStateId", "PartStateId", "PartInUseStateId" };

        /// <summary>
        /// Returns a map from each of the 21 property column names to the column to read in
        /// sourceRow. When the row's table is wider than 21 columns, as with a joined result, it
        /// looks for a contiguous block matching the names in order. Otherwise, or when no complete
        /// block is found, each name maps to its alias or to itself. The result is never null and,
        /// in both paths, ends up holding all 21 keys.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> ResolveColumns(System.Data.DataRow sourceRow, System.Tuple<string, string>[] aliases)
        {
            string assumedColumnName = "";
            System.Collections.Generic.Dictionary<string, string> dictionaryColumnNames = new System.Collections.Generic.Dictionary<string, string>();

            // Only a wider table is scanned. A table with 21 or fewer columns goes straight to the
            // name-for-name fallback, whatever order its columns are in.
            if (sourceRow.Table.Columns.Count > ColumnNames.Length)
            {
                int thisDataRowpointer = 0;
                int thisDataRowLength = sourceRow.Table.Columns.Count;
                int thisColumnNamePointer = 0;
                int thisColumnNamesLength = ColumnNames.Length;
                // Two pointers walk the table columns and ColumnNames together. Example with
                // aliases null and table columns Id followed by all 21 names in order: Id does not
                // start with PartId, so only the table pointer moves. From PartId on, each column
                // matches and both pointers advance until the name pointer reaches 21.
                while ((thisDataRowpointer < thisDataRowLength) && (thisColumnNamePointer < thisColumnNamesLength))
                {
                    // Each expected name is first translated through the alias list, so the scan
                    // compares against the caller's column names.
                    assumedColumnName = GetAlias(aliases, ColumnNames[thisColumnNamePointer]);
                    // StartsWith uses its default culture-sensitive, case-sensitive comparison and
                    // matches a prefix. A table column named PartName2, for example, is accepted
                    // for PartName.
                    if (sourceRow.Table.Columns[thisDataRowpointer].ColumnName.StartsWith(assumedColumnName))
                    {
                        // this column has been requested
                        dictionaryColumnNames.Add(ColumnNames[thisColumnNamePointer], sourceRow.Table.Columns[thisDataRowpointer].ColumnName);
                        // A match consumes one table column and one expected name, which keeps the
                        // run contiguous.
                        thisDataRowpointer++;
                        thisColumnNamePointer++;
                    }
                    else
                    {
                        // ignore this column, or retry it as the start of a run
                        if (thisColumnNamePointer == 0) thisDataRowpointer++;
                        // After a partial run, a mismatch restarts the search at ColumnNames[0]
                        // without moving the table pointer, and the partial mapping is dropped.
                        // Example: with PartId, PartName and then Id in the table, Id fails
                        // against RootId; it is then tested against PartId, fails again, and only
                        // then does the table pointer move past it.
                        thisColumnNamePointer = 0;
                        dictionaryColumnNames.Clear();
                    }
                }

                // A run cut off by the end of the table leaves the name pointer short of 21. The
                // partial map is emptied so that the fallback below applies.
                if (thisColumnNamePointer != ColumnNames.Length)
                {
                    // messed up, reset
                    dictionaryColumnNames.Clear();
                }
            }
            // An empty map means either the table was not wider or the scan found no complete run.
            // Each name then maps through GetAlias, so a table with renamed columns still resolves
            // when the aliases supply the names.
            if (dictionaryColumnNames.Count == 0)
            {
                // either the same count or dictionaryColumnNames failed
                foreach (string n in ColumnNames)
                {
                    // Every one of the 21 names gets an entry here, so the constructors'
                    // TryGetValue calls always find their key.
                    dictionaryColumnNames.Add(n, GetAlias(aliases, n));
                }
            }

            return dictionaryColumnNames;
        }

        /// <summary>
        /// Each alias tuple is (property column name, table column name). Array.Find returns the
        /// first tuple whose Item1 equals columnName under ordinal, case-sensitive string equality,
        /// and its Item2 is returned. With no match, or a null array, the name comes back
        /// unchanged. Example: aliases [("PartName", "Name")] turn PartName into Name and leave
        /// RootId as it is.
        /// </summary>
        public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
        {
            if (aliases != null)
            {
                // When several tuples share an Item1, only the first one in the array counts.
                Tuple<string, string> alias = Array.Find(aliases, x => x.Item1 == columnName);
                columnName = ((alias != null) ? alias.Item2 : columnName);
            }

            return columnName;
        }

        ////////////////////////////////////////
        //
        // Constructors
        //
        ////////////////////////////////////////
        public vPartStatus()
        {
        }

        /// <summary>
        /// Creates an empty record bound to a database, so the caller can fill it through setters
        /// and call the parameterless Insert. Values start at the sentinels or null, and no flags
        /// are set.
        /// </summary>
        public vPartStatus(Database database)
        {
            this.mySQLObject = database;
        }

        /// <summary>
        /// Copies the source's current values through its getters and makes them the new _ORIG
        /// baseline. The copy therefore starts with no flags even if the source had unsaved
        /// changes, and the source's delete mark is not carried over. Strings are immutable and the
        /// other fields are value types, so later edits to either object leave the other unchanged.
        /// </summary>
        public vPartStatus(vPartStatus source)
        {
            this._PartId = source.PartId;
            this._PartId_ORIG = this._PartId;
            this._PartName = source.PartName;
            this._PartName_ORIG = this._PartName;
            this._RootId = source.RootId;
            this._RootId_ORIG = this._RootId;
            this._RootName = source.RootName;
            this._RootName_ORIG = this._RootName;
            this._ComponentTypeId = source.ComponentTypeId;
            this._ComponentTypeId_ORIG = this._ComponentTypeId;
            this._ComponentTypeName = source.ComponentTypeName;
            this._ComponentTypeName_ORIG = this._ComponentTypeName;
            this._LocationStateId = source.LocationStateId;
            this._LocationStateId_ORIG = this._LocationStateId;
            this._LocationStateName = source.LocationStateName;
            this._LocationStateName_ORIG = this._LocationStateName;
            this._TaskId = source.TaskId;
            this._TaskId_ORIG = this._TaskId;
            this._TaskGroupInstanceId = source.TaskGroupInstanceId;
            this._TaskGroupInstanceId_ORIG = this._TaskGroupInstanceId;
            this._PerformTime = source.PerformTime;
            this._PerformTime_ORIG = this._PerformTime;
            this._RefurbishRequiredDate = source.RefurbishRequiredDate;
            this._RefurbishRequiredDate_ORIG = this._RefurbishRequiredDate;
            this._RefurbishRequiredByWorkerId = source.RefurbishRequiredByWorkerId;
            this._RefurbishRequiredByWorkerId_ORIG = this._RefurbishRequiredByWorkerId;
            this._RefurbishVendorId = source.RefurbishVendorId;
            this._RefurbishVendorId_ORIG = this._RefurbishVendorId;
            this._DepartureDate = source.DepartureDate;
            this._DepartureDate_ORIG = this._DepartureDate;
            this._EstimatedArrivalDate = source.EstimatedArrivalDate;
            this._EstimatedArrivalDate_ORIG = this._EstimatedArrivalDate;
            this._ArrivalDate = source.ArrivalDate;
            this._ArrivalDate_ORIG = this._ArrivalDate;
            this._Comments = source.Comments;
            this._Comments_ORIG = this._Comments;
            this._PartLifeStateId = source.PartLifeStateId;
            this._PartLifeStateId_ORIG = this._PartLifeStateId;
            this._PartStateId = source.PartStateId;
            this._PartStateId_ORIG = this._PartStateId;
            this._PartInUseStateId = source.PartInUseStateId;
            this._PartInUseStateId_ORIG = this._PartInUseStateId;

            // The Database reference is shared, not duplicated, so both objects save through the
            // same instance.
            this.mySQLObject = source.mySQLObject;
        }

        /// <summary>
        /// Loads one row, reading each column under the name ResolveColumns chose and taking what
        /// it read as the _ORIG baseline, so a freshly loaded object has no dirty flags. No
        /// Database is attached here; SelectOne and SelectMany set it afterwards. Aliases let a
        /// caller read from a result whose columns have other names.
        /// </summary>
        public vPartStatus(System.Data.DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string columnName = "";
            // Column names are resolved once for the row and then looked up per field.
            System.Collections.Generic.Dictionary<string, string> cNames = ResolveColumns(sourceRow, aliases);

            // ResolveColumns always returns a dictionary, so this block runs for every row.
            if (cNames != null)
            {
                // TryGetValue finds the key because the map holds all 21 names, and columnName
                // receives the resolved table column name.
                cNames.TryGetValue("PartId", out columnName);
                // DataColumnCollection's string indexer returns null for an absent column. A
                // column missing from the result therefore leaves the field at its default instead
                // of throwing.
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    // Field<int> throws when the cell holds DBNull, so PartId must be non-null in
                    // any result that contains the column.
                    this._PartId = sourceRow.Field<int>(columnName);
                }
                // The baseline is set even when the column was absent, so the default itself
                // becomes the original value.
                this._PartId_ORIG = this._PartId;
                cNames.TryGetValue("PartName", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    // Field<string> yields null for DBNull, which then replaces the
                    // UNDEFINEDSTRING default.
                    this._PartName = sourceRow.Field<string>(columnName);
                }
                this._PartName_ORIG = this._PartName;
                cNames.TryGetValue("RootId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    // Field<int?> maps DBNull to null, so a missing reference stays null rather
                    // than failing.
                    this._RootId = sourceRow.Field<int?>(columnName);
                }
                this._RootId_ORIG = this._RootId;
                cNames.TryGetValue("RootName", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._RootName = sourceRow.Field<string>(columnName);
                }
                this._RootName_ORIG = this._RootName;
                cNames.TryGetValue("ComponentTypeId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    // ComponentTypeId is read as a plain int like PartId and PartStateId; these
                    // three are the only non-nullable integer columns here.
                    this._ComponentTypeId = sourceRow.Field<int>(columnName);
                }
                this._ComponentTypeId_ORIG = this._ComponentTypeId;
                cNames.TryGetValue("ComponentTypeName", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._ComponentTypeName = sourceRow.Field<string>(columnName);
                }
                this._ComponentTypeName_ORIG = this._ComponentTypeName;
                cNames.TryGetValue("LocationStateId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._LocationStateId = sourceRow.Field<int?>(columnName);
                }
                this._LocationStateId_ORIG = this._LocationStateId;
                cNames.TryGetValue("LocationStateName", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._LocationStateName = sourceRow.Field<string>(columnName);
                }
                this._LocationStateName_ORIG = this._LocationStateName;
                cNames.TryGetValue("TaskId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._TaskId = sourceRow.Field<int?>(columnName);
                }
                this._TaskId_ORIG = this._TaskId;
                cNames.TryGetValue("TaskGroupInstanceId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._TaskGroupInstanceId = sourceRow.Field<int?>(columnName);
                }
                this._TaskGroupInstanceId_ORIG = this._TaskGroupInstanceId;
                cNames.TryGetValue("PerformTime", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    // Field<T> casts the cell rather than converting it, so a date column must
                    // hold DateTime values, and DBNull becomes null.
                    this._PerformTime = sourceRow.Field<System.DateTime?>(columnName);
                }
                this._PerformTime_ORIG = this._PerformTime;
                cNames.TryGetValue("RefurbishRequiredDate", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._RefurbishRequiredDate = sourceRow.Field<System.DateTime?>(columnName);
                }
                this._RefurbishRequiredDate_ORIG = this._RefurbishRequiredDate;
                cNames.TryGetValue("RefurbishRequiredByWorkerId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._RefurbishRequiredByWorkerId = sourceRow.Field<int?>(columnName);
                }
                this._RefurbishRequiredByWorkerId_ORIG = this._RefurbishRequiredByWorkerId;
                cNames.TryGetValue("RefurbishVendorId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._RefurbishVendorId = sourceRow.Field<int?>(columnName);
                }
                this._RefurbishVendorId_ORIG = this._RefurbishVendorId;
                cNames.TryGetValue("DepartureDate", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._DepartureDate = sourceRow.Field<System.DateTime?>(columnName);
                }
                this._DepartureDate_ORIG = this._DepartureDate;
                cNames.TryGetValue("EstimatedArrivalDate", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._EstimatedArrivalDate = sourceRow.Field<System.DateTime?>(columnName);
                }
                this._EstimatedArrivalDate_ORIG = this._EstimatedArrivalDate;
                cNames.TryGetValue("ArrivalDate", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._ArrivalDate = sourceRow.Field<System.DateTime?>(columnName);
                }
                this._ArrivalDate_ORIG = this._ArrivalDate;
                cNames.TryGetValue("Comments", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    // Comments is read as given; text longer than CommentsMaxLength is not
                    // truncated on load, because the setter is bypassed.
                    this._Comments = sourceRow.Field<string>(columnName);
                }
                this._Comments_ORIG = this._Comments;
                cNames.TryGetValue("PartLifeStateId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._PartLifeStateId = sourceRow.Field<int?>(columnName);
                }
                this._PartLifeStateId_ORIG = this._PartLifeStateId;
                cNames.TryGetValue("PartStateId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    // Field<int> again: a DBNull PartStateId throws here, ending construction of
                    // this row.
                    this._PartStateId = sourceRow.Field<int>(columnName);
                }
                this._PartStateId_ORIG = this._PartStateId;
                cNames.TryGetValue("PartInUseStateId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._PartInUseStateId = sourceRow.Field<int?>(columnName);
                }
                // After the last baseline assignment, every current value equals its _ORIG and all
                // flags are still false.
                this._PartInUseStateId_ORIG = this._PartInUseStateId;
            }
        }

        /// <summary>
        /// Same load as the DataRow-only constructor, but the database is bound in the same step,
        /// so the parameterless save overloads work at once.
        /// </summary>
        public vPartStatus(Database database, System.Data.DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string columnName = "";
            System.Collections.Generic.Dictionary<string, string> cNames = ResolveColumns(sourceRow, aliases);

            if (cNames != null)
            {
                // The database is stored before the columns are read. The reads below match the
                // other constructor one for one, so a change to one must be made in both.
                this.mySQLObject = database;

                cNames.TryGetValue("PartId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    // Same non-null requirement as in the other constructor: Field<int> throws on
                    // DBNull.
                    this._PartId = sourceRow.Field<int>(columnName);
                }
                this._PartId_ORIG = this._PartId;
                cNames.TryGetValue("PartName", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._PartName = sourceRow.Field<string>(columnName);
                }
                this._PartName_ORIG = this._PartName;
                cNames.TryGetValue("RootId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._RootId = sourceRow.Field<int?>(columnName);
                }
                this._RootId_ORIG = this._RootId;
                cNames.TryGetValue("RootName", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._RootName = sourceRow.Field<string>(columnName);
                }
                this._RootName_ORIG = this._RootName;
                cNames.TryGetValue("ComponentTypeId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._ComponentTypeId = sourceRow.Field<int>(columnName);
                }
                this._ComponentTypeId_ORIG = this._ComponentTypeId;
                cNames.TryGetValue("ComponentTypeName", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._ComponentTypeName = sourceRow.Field<string>(columnName);
                }
                this._ComponentTypeName_ORIG = this._ComponentTypeName;
                cNames.TryGetValue("LocationStateId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._LocationStateId = sourceRow.Field<int?>(columnName);
                }
                this._LocationStateId_ORIG = this._LocationStateId;
                cNames.TryGetValue("LocationStateName", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._LocationStateName = sourceRow.Field<string>(columnName);
                }
                this._LocationStateName_ORIG = this._LocationStateName;
                cNames.TryGetValue("TaskId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._TaskId = sourceRow.Field<int?>(columnName);
                }
                this._TaskId_ORIG = this._TaskId;
                cNames.TryGetValue("TaskGroupInstanceId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._TaskGroupInstanceId = sourceRow.Field<int?>(columnName);
                }
                this._TaskGroupInstanceId_ORIG = this._TaskGroupInstanceId;
                cNames.TryGetValue("PerformTime", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._PerformTime = sourceRow.Field<System.DateTime?>(columnName);
                }
                this._PerformTime_ORIG = this._PerformTime;
                cNames.TryGetValue("RefurbishRequiredDate", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._RefurbishRequiredDate = sourceRow.Field<System.DateTime?>(columnName);
                }
                this._RefurbishRequiredDate_ORIG = this._RefurbishRequiredDate;
                cNames.TryGetValue("RefurbishRequiredByWorkerId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._RefurbishRequiredByWorkerId = sourceRow.Field<int?>(columnName);
                }
                this._RefurbishRequiredByWorkerId_ORIG = this._RefurbishRequiredByWorkerId;
                cNames.TryGetValue("RefurbishVendorId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._RefurbishVendorId = sourceRow.Field<int?>(columnName);
                }
                this._RefurbishVendorId_ORIG = this._RefurbishVendorId;
                cNames.TryGetValue("DepartureDate", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._DepartureDate = sourceRow.Field<System.DateTime?>(columnName);
                }
                this._DepartureDate_ORIG = this._DepartureDate;
                cNames.TryGetValue("EstimatedArrivalDate", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._EstimatedArrivalDate = sourceRow.Field<System.DateTime?>(columnName);
                }
                this._EstimatedArrivalDate_ORIG = this._EstimatedArrivalDate;
                cNames.TryGetValue("ArrivalDate", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._ArrivalDate = sourceRow.Field<System.DateTime?>(columnName);
                }
                this._ArrivalDate_ORIG = this._ArrivalDate;
                cNames.TryGetValue("Comments", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._Comments = sourceRow.Field<string>(columnName);
                }
                this._Comments_ORIG = this._Comments;
                cNames.TryGetValue("PartLifeStateId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._PartLifeStateId = sourceRow.Field<int?>(columnName);
                }
                this._PartLifeStateId_ORIG = this._PartLifeStateId;
                cNames.TryGetValue("PartStateId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._PartStateId = sourceRow.Field<int>(columnName);
                }
                this._PartStateId_ORIG = this._PartStateId;
                cNames.TryGetValue("PartInUseStateId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._PartInUseStateId = sourceRow.Field<int?>(columnName);
                }
                // At this point the object matches the row, carries the database handle and has no
                // pending changes.
                this._PartInUseStateId_ORIG = this._PartInUseStateId;
            }
        }

        ////////////////////////////////////////
        //
        // From Select
        //
        ////////////////////////////////////////
        public static vPartStatus SelectOne(Database database)
        {
            // Runs SELECT * with no WHERE or ORDER BY and keeps only the first row returned; which
            // row that is depends on the database. It returns null for an empty result. No aliases
            // are passed, so the result's columns must carry the property names.
            vPartStatus retItem = null;
            string selectStatement = "SELECT * FROM vPartStatus";
            DataTable selectResult = database.ExecuteSelect(selectStatement);
            if (selectResult.Rows.Count > 0)
            {
                // The table returned for SELECT * has the view's own columns, so ResolveColumns
                // normally takes the name-for-name path here.
                retItem = new vPartStatus(selectResult.Rows[0]);
                // The DataRow constructor leaves mySQLObject unset, so the handle is attached here
                // for later parameterless saves.
                retItem.mySQLObject = database;
            }

            return retItem;
        }

        public static void SelectMax()
        {
        }

        /// <summary>
        /// Builds a SELECT from optional parts and loads every returned row. where and orderBy are
        /// raw SQL fragments placed into the text as given, without the WHERE or ORDER BY keyword,
        /// so they must be valid SQL with any literals already escaped by the caller. A rowCount of
        /// zero or less means no TOP limit.
        /// </summary>
        public static System.Collections.Generic.List<vPartStatus> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            System.Collections.Generic.List<vPartStatus> retItems = new System.Collections.Generic.List<vPartStatus>();
            string selectStatement = "";
            if (rowCount > 0)
            {
                if (where.Length > 0)
                {
                    // Example: rowCount 5, where "PartStateId = 2" and orderBy "PerformTime DESC"
                    // give SELECT TOP 5 * FROM vPartStatus WHERE PartStateId = 2 ORDER BY
                    // PerformTime DESC.
                    selectStatement = string.Format("SELECT TOP {0} * FROM vPartStatus WHERE {1}", rowCount, where);
                }
                else
                {
                    selectStatement = string.Format("SELECT TOP {0} * FROM vPartStatus", rowCount);
                }
            }
            else if (where.Length > 0)
            {
                // Without a row limit, the condition follows directly after WHERE.
                selectStatement = string.Format("SELECT * FROM vPartStatus WHERE {0}", where);
            }
            else
            {
                selectStatement = string.Format("SELECT * FROM vPartStatus");
            }

            if (orderBy.Length > 0)
            {
                // ORDER BY is appended after the WHERE in every branch, matching the order SQL
                // requires for these clauses.
                selectStatement += string.Format(" ORDER BY {0}", orderBy);
            }

            // An empty result yields an empty list, never null.
            DataTable selectResult = database.ExecuteSelect(selectStatement);
            foreach (System.Data.DataRow dataRow in selectResult.Rows)
            {
                // Each row gets its own object with a clean baseline, and every object is bound to
                // the same database.
                vPartStatus vpartStatus = new vPartStatus(dataRow);
                vpartStatus.mySQLObject = database;
                retItems.Add(vpartStatus);
            }
            return retItems;
        }

        ////////////////////////////////////////
        //
        // Insert
        //
        ////////////////////////////////////////

        public string CreateInsert()
        {
            // Builds an INSERT that names only flagged columns. A record made with the Database
            // constructor inserts just what the caller assigned and leaves the other columns to
            // the database. Values are inlined as SQL text: strings quoted with single quotes
            // doubled, dates in the fixed invariant pattern, and missing values as the keyword
            // null. No flags are changed here.
            string insertStatement = "INSERT INTO vPartStatus";
            string insertColumnList = "(";
            string insertValueList = " VALUES (";
            // delimiter stays empty until the first column is added. This avoids a leading comma
            // and, at the end, tells whether any column was included.
            string delimiter = "";

            if (this.PartIdDirty)
            {
                insertColumnList += string.Format("{0}PartId", delimiter);
                // Integers are written unquoted through string.Format.
                insertValueList += string.Format("{0}{1}", delimiter, this._PartId);
                delimiter = ",";
            }

            if (this.PartNameDirty)
            {
                insertColumnList += string.Format("{0}PartName", delimiter);
                string PartNameclean = this.PartName;
                // Doubling each single quote keeps an apostrophe inside the SQL string literal:
                // won't becomes 'won''t'.
                PartNameclean = PartNameclean.Replace("'", "''");
                insertValueList += string.Format("{0}'{1}'", delimiter, PartNameclean);
                delimiter = ",";
            }

            if (this.RootIdDirty)
            {
                insertColumnList += string.Format("{0}RootId", delimiter);
                // A nullable column without a value is written as the keyword null, not as empty
                // text.
                if (!this._RootId.HasValue)
                {
                    insertValueList += string.Format("{0}null", delimiter);
                }
                else
                {
                    insertValueList += string.Format("{0}{1}", delimiter, this._RootId);
                }
                delimiter = ",";
            }

            if (this.RootNameDirty)
            {
                insertColumnList += string.Format("{0}RootName", delimiter);
                string RootNameclean = this.RootName;
                // The null-conditional Replace keeps a null RootName null, so the next line can
                // choose the null keyword.
                RootNameclean = RootNameclean?.Replace("'", "''");
                insertValueList += RootNameclean == null ? string.Format("{0}null", delimiter) : string.Format("{0}'{1}'", delimiter, RootNameclean);
                delimiter = ",";
            }

            if (this.ComponentTypeIdDirty)
            {
                insertColumnList += string.Format("{0}ComponentTypeId", delimiter);
                // Unlike the nullable ids, ComponentTypeId has no null branch and is written as a
                // number.
                insertValueList += string.Format("{0}{1}", delimiter, this._ComponentTypeId);
                delimiter = ",";
            }

            if (this.ComponentTypeNameDirty)
            {
                insertColumnList += string.Format("{0}ComponentTypeName", delimiter);
                string ComponentTypeNameclean = this.ComponentTypeName;
                ComponentTypeNameclean = ComponentTypeNameclean.Replace("'", "''");
                insertValueList += string.Format("{0}'{1}'", delimiter, ComponentTypeNameclean);
                delimiter = ",";
            }

            if (this.LocationStateIdDirty)
            {
                insertColumnList += string.Format("{0}LocationStateId", delimiter);
                if (!this._LocationStateId.HasValue)
                {
                    insertValueList += string.Format("{0}null", delimiter);
                }
                else
                {
                    insertValueList += string.Format("{0}{1}", delimiter, this._LocationStateId);
                }
                delimiter = ",";
            }

            if (this.LocationStateNameDirty)
            {
                insertColumnList += string.Format("{0}LocationStateName", delimiter);
                string LocationStateNameclean = this.LocationStateName;
                LocationStateNameclean = LocationStateNameclean?.Replace("'", "''");
                insertValueList += LocationStateNameclean == null ? string.Format("{0}null", delimiter) : string.Format("{0}'{1}'", delimiter, LocationStateNameclean);
                delimiter = ",";
            }

            if (this.TaskIdDirty)
            {
                insertColumnList += string.Format("{0}TaskId", delimiter);
                if (!this._TaskId.HasValue)
                {
                    insertValueList += string.Format("{0}null", delimiter);
                }
                else
                {
                    insertValueList += string.Format("{0}{1}", delimiter, this._TaskId);
                }
                delimiter = ",";
            }

            if (this.TaskGroupInstanceIdDirty)
            {
                insertColumnList += string.Format("{0}TaskGroupInstanceId", delimiter);
                if (!this._TaskGroupInstanceId.HasValue)
                {
                    insertValueList += string.Format("{0}null", delimiter);
                }
                else
                {
                    insertValueList += string.Format("{0}{1}", delimiter, this._TaskGroupInstanceId);
                }
                delimiter = ",";
            }

            if (this.PerformTimeDirty)
            {
                insertColumnList += string.Format("{0}PerformTime", delimiter);
                if (!this._PerformTime.HasValue)
                {
                    insertValueList += string.Format("{0}null", delimiter);
                }
                else
                {
                    // The quoted 'T' puts a literal T between date and time, giving ISO 8601 style
                    // text with milliseconds. The invariant culture fixes the digits and
                    // separators.
                    insertValueList += string.Format("{0}'{1}'", delimiter, this._PerformTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                }
                delimiter = ",";
            }

            if (this.RefurbishRequiredDateDirty)
            {
                insertColumnList += string.Format("{0}RefurbishRequiredDate", delimiter);
                if (!this._RefurbishRequiredDate.HasValue)
                {
                    insertValueList += string.Format("{0}null", delimiter);
                }
                else
                {
                    insertValueList += string.Format("{0}'{1}'", delimiter, this._RefurbishRequiredDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                }
                delimiter = ",";
            }

            if (this.RefurbishRequiredByWorkerIdDirty)
            {
                insertColumnList += string.Format("{0}RefurbishRequiredByWorkerId", delimiter);
                if (!this._RefurbishRequiredByWorkerId.HasValue)
                {
                    insertValueList += string.Format("{0}null", delimiter);
                }
                else
                {
                    insertValueList += string.Format("{0}{1}", delimiter, this._RefurbishRequiredByWorkerId);
                }
                delimiter = ",";
            }

            if (this.RefurbishVendorIdDirty)
            {
                insertColumnList += string.Format("{0}RefurbishVendorId", delimiter);
                if (!this._RefurbishVendorId.HasValue)
                {
                    insertValueList += string.Format("{0}null", delimiter);
                }
                else
                {
                    insertValueList += string.Format("{0}{1}", delimiter, this._RefurbishVendorId);
                }
                delimiter = ",";
            }

            if (this.DepartureDateDirty)
            {
                insertColumnList += string.Format("{0}DepartureDate", delimiter);
                if (!this._DepartureDate.HasValue)
                {
                    insertValueList += string.Format("{0}null", delimiter);
                }
                else
                {
                    insertValueList += string.Format("{0}'{1}'", delimiter, this._DepartureDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                }
                delimiter = ",";
            }

            if (this.EstimatedArrivalDateDirty)
            {
                insertColumnList += string.Format("{0}EstimatedArrivalDate", delimiter);
                if (!this._EstimatedArrivalDate.HasValue)
                {
                    insertValueList += string.Format("{0}null", delimiter);
                }
                else
                {
                    insertValueList += string.Format("{0}'{1}'", delimiter, this._EstimatedArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                }
                delimiter = ",";
            }

            if (this.ArrivalDateDirty)
            {
                insertColumnList += string.Format("{0}ArrivalDate", delimiter);
                if (!this._ArrivalDate.HasValue)
                {
                    insertValueList += string.Format("{0}null", delimiter);
                }
                else
                {
                    insertValueList += string.Format("{0}'{1}'", delimiter, this._ArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                }
                delimiter = ",";
            }

            if (this.CommentsDirty)
            {
                insertColumnList += string.Format("{0}Comments", delimiter);
                string Commentsclean = this.Comments;
                Commentsclean = Commentsclean?.Replace("'", "''");
                // Comments uses the same null-or-quoted choice as RootName, on text already
                // limited by its setter.
                insertValueList += Commentsclean == null ? string.Format("{0}null", delimiter) : string.Format("{0}'{1}'", delimiter, Commentsclean);
                delimiter = ",";
            }

            if (this.PartLifeStateIdDirty)
            {
                insertColumnList += string.Format("{0}PartLifeStateId", delimiter);
                if (!this._PartLifeStateId.HasValue)
                {
                    insertValueList += string.Format("{0}null", delimiter);
                }
                else
                {
                    insertValueList += string.Format("{0}{1}", delimiter, this._PartLifeStateId);
                }
                delimiter = ",";
            }

            if (this.PartStateIdDirty)
            {
                insertColumnList += string.Format("{0}PartStateId", delimiter);
                // PartStateId, like PartId, is written as a number with no null branch.
                insertValueList += string.Format("{0}{1}", delimiter, this._PartStateId);
                delimiter = ",";
            }

            if (this.PartInUseStateIdDirty)
            {
                insertColumnList += string.Format("{0}PartInUseStateId", delimiter);
                if (!this._PartInUseStateId.HasValue)
                {
                    insertValueList += string.Format("{0}null", delimiter);
                }
                else
                {
                    insertValueList += string.Format("{0}{1}", delimiter, this._PartInUseStateId);
                }
                delimiter = ",";
            }

            // build the insert statement
            insertStatement += insertColumnList + ")";
            // Column and value lists are closed separately, then joined after the table name.
            insertStatement += insertValueList + ")";
            // Example: after PartId = 7 and Comments = "won't", the result is INSERT INTO
            // vPartStatus(PartId,Comments) VALUES (7,'won''t'). With no flags set, the result is
            // an empty string, which Insert treats as nothing to do.
            return delimiter.Length > 0 ? insertStatement : "";
        }

        /// <summary>
        /// Runs the statement from CreateInsert, and returns null without touching the database
        /// when no column is flagged. If the result reports at least one row, all flags clear and
        /// the current values become the new _ORIG baseline. On a null or zero-row result the flags
        /// stay, so the same insert can be retried.
        /// </summary>
        public InsertResults Insert(Database database)
        {
            InsertResults result = null;
            string insertStatement = this.CreateInsert();
            if (insertStatement.Length > 0)
            {
                result = database.ExecuteInsert(insertStatement);
                if (result != null && result.RowCount > 0)
                {
                    // dirty is cleared together with every column flag, so CreateUpdate returns
                    // empty until a setter runs again.
                    this.dirty = false;
                    this.PartIdDirty = false;
                    this.PartNameDirty = false;
                    this.RootIdDirty = false;
                    this.RootNameDirty = false;
                    this.ComponentTypeIdDirty = false;
                    this.ComponentTypeNameDirty = false;
                    this.LocationStateIdDirty = false;
                    this.LocationStateNameDirty = false;
                    this.TaskIdDirty = false;
                    this.TaskGroupInstanceIdDirty = false;
                    this.PerformTimeDirty = false;
                    this.RefurbishRequiredDateDirty = false;
                    this.RefurbishRequiredByWorkerIdDirty = false;
                    this.RefurbishVendorIdDirty = false;
                    this.DepartureDateDirty = false;
                    this.EstimatedArrivalDateDirty = false;
                    this.ArrivalDateDirty = false;
                    this.CommentsDirty = false;
                    this.PartLifeStateIdDirty = false;
                    this.PartStateIdDirty = false;
                    this.PartInUseStateIdDirty = false;
                    // Taking the snapshot after the insert means ResetRecord and Update(database,
                    // where) now measure changes from the inserted values.
                    this._PartId_ORIG = this._PartId;
                    this._PartName_ORIG = this._PartName;
                    this._RootId_ORIG = this._RootId;
                    this._RootName_ORIG = this._RootName;
                    this._ComponentTypeId_ORIG = this._ComponentTypeId;
                    this._ComponentTypeName_ORIG = this._ComponentTypeName;
                    this._LocationStateId_ORIG = this._LocationStateId;
                    this._LocationStateName_ORIG = this._LocationStateName;
                    this._TaskId_ORIG = this._TaskId;
                    this._TaskGroupInstanceId_ORIG = this._TaskGroupInstanceId;
                    this._PerformTime_ORIG = this._PerformTime;
                    this._RefurbishRequiredDate_ORIG = this._RefurbishRequiredDate;
                    this._RefurbishRequiredByWorkerId_ORIG = this._RefurbishRequiredByWorkerId;
                    this._RefurbishVendorId_ORIG = this._RefurbishVendorId;
                    this._DepartureDate_ORIG = this._DepartureDate;
                    this._EstimatedArrivalDate_ORIG = this._EstimatedArrivalDate;
                    this._ArrivalDate_ORIG = this._ArrivalDate;
                    this._Comments_ORIG = this._Comments;
                    this._PartLifeStateId_ORIG = this._PartLifeStateId;
                    this._PartStateId_ORIG = this._PartStateId;
                    this._PartInUseStateId_ORIG = this._PartInUseStateId;
                }
            }
            return result;

        }

        /// <summary>
        /// Uses the stored database handle.
        /// </summary>
        public InsertResults Insert()
        {
            InsertResults result = null;
            if (this.mySQLObject != null)
            {
                result = this.Insert(this.mySQLObject);
            }
            else
            {
                // Without an attached database, a plain Exception is thrown instead of returning
                // null.
                throw new Exception("SQLObject is null");
            }
            return result;
        }

        ////////////////////////////////////////
        //
        // Update methods
        //
        ////////////////////////////////////////
        public string CreateUpdate()
        {
            // Builds UPDATE vPartStatus SET followed by the flagged columns, with no WHERE clause,
            // so the database applies it to every row of vPartStatus. It returns an empty string
            // when the shared flag is clear or no column flag is set.
            string updateStatement = "";
            if (this.dirty)
            {
                // The shared flag is cleared first and raised again by each flagged column, so it
                // ends true only when at least one SET item was written. Calling this method can
                // therefore change dirty, while the column flags stay as they are.
                this.dirty = false;
                string delimiter = "";
                string setColumn = "";
                updateStatement = "UPDATE vPartStatus SET ";

                if (this.PartIdDirty)
                {
                    // Raised again so that the final check knows a SET item exists.
                    this.dirty = true;
                    setColumn = string.Format("{0}PartId = {1}", delimiter, this._PartId);
                    delimiter = ",";
                    updateStatement += setColumn;
                }

                if (this.PartNameDirty)
                {
                    this.dirty = true;
                    // A PartName equal to the UNDEFINEDSTRING sentinel is written as NULL, not as
                    // quoted text.
                    if (this._PartName == Constants.UNDEFINEDSTRING)
                    {
                        setColumn = string.Format("{0}PartName = NULL", delimiter, this._PartName);
                    }
                    else
                    {
                        string PartNameclean = this.PartName;
                        PartNameclean = PartNameclean.Replace("'", "''");
                        setColumn = string.Format("{0}PartName = '{1}'", delimiter, PartNameclean);
                    }
                    delimiter = ",";
                    updateStatement += setColumn;
                }

                if (this.RootIdDirty)
                {
                    this.dirty = true;
                    if (!this._RootId.HasValue)
                    {
                        // A nullable id without a value becomes NULL; the extra format argument
                        // does not appear in the text.
                        setColumn = string.Format("{0}RootId = NULL", delimiter, this._RootId);
                    }
                    else
                    {
                        setColumn = string.Format("{0}RootId = {1}", delimiter, this._RootId);
                    }
                    delimiter = ",";
                    updateStatement += setColumn;
                }

                if (this.RootNameDirty)
                {
                    this.dirty = true;
                    // RootName is compared with null, not with the sentinel, because its default
                    // is null.
                    if (this._RootName == null)
                    {
                        setColumn = string.Format("{0}RootName = NULL", delimiter, this._RootName);
                    }
                    else
                    {
                        string RootNameclean = this.RootName;
                        RootNameclean = RootNameclean.Replace("'", "''");
                        setColumn = string.Format("{0}RootName = '{1}'", delimiter, RootNameclean);
                    }
                    delimiter = ",";
                    updateStatement += setColumn;
                }

                if (this.ComponentTypeIdDirty)
                {
                    this.dirty = true;
                    setColumn = string.Format("{0}ComponentTypeId = {1}", delimiter, this._ComponentTypeId);
                    delimiter = ",";
                    updateStatement += setColumn;
                }

                if (this.ComponentTypeNameDirty)
                {
                    this.dirty = true;
                    // ComponentTypeName follows PartName's rule: only the sentinel becomes NULL.
                    if (this._ComponentTypeName == Constants.UNDEFINEDSTRING)
                    {
                        setColumn = string.Format("{0}ComponentTypeName = NULL", delimiter, this._ComponentTypeName);
                    }
                    else
                    {
                        string ComponentTypeNameclean = this.ComponentTypeName;
                        ComponentTypeNameclean = ComponentTypeNameclean.Replace("'", "''");
                        setColumn = string.Format("{0}ComponentTypeName = '{1}'", delimiter, ComponentTypeNameclean);
                    }
                    delimiter = ",";
                    updateStatement += setColumn;
                }

                if (this.LocationStateIdDirty)
                {
                    this.dirty = true;
                    if (!this._LocationStateId.HasValue)
                    {
                        setColumn = string.Format("{0}LocationStateId = NULL", delimiter, this._LocationStateId);
                    }
                    else
                    {
                        setColumn = string.Format("{0}LocationStateId = {1}", delimiter, this._LocationStateId);
                    }
                    delimiter = ",";
                    updateStatement += setColumn;
                }

                if (this.LocationStateNameDirty)
                {
                    this.dirty = true;
                    if (this._LocationStateName == null)
                    {
                        setColumn = string.Format("{0}LocationStateName = NULL", delimiter, this._LocationStateName);
                    }
                    else
                    {
                        string LocationStateNameclean = this.LocationStateName;
                        LocationStateNameclean = LocationStateNameclean.Replace("'", "''");
                        setColumn = string.Format("{0}LocationStateName = '{1}'", delimiter, LocationStateNameclean);
                    }
                    delimiter = ",";
                    updateStatement += setColumn;
                }

                if (this.TaskIdDirty)
                {
                    this.dirty = true;
                    if (!this._TaskId.HasValue)
                    {
                        setColumn = string.Format("{0}TaskId = NULL", delimiter, this._TaskId);
                    }
                    else
                    {
                        setColumn = string.Format("{0}TaskId = {1}", delimiter, this._TaskId);
                    }
                    delimiter = ",";
                    updateStatement += setColumn;
                }

                if (this.TaskGroupInstanceIdDirty)
                {
                    this.dirty = true;
                    if (!this._TaskGroupInstanceId.HasValue)
                    {
                        setColumn = string.Format("{0}TaskGroupInstanceId = NULL", delimiter, this._TaskGroupInstanceId);
                    }
                    else
                    {
                        setColumn = string.Format("{0}TaskGroupInstanceId = {1}", delimiter, this._TaskGroupInstanceId);
                    }
                    delimiter = ",";
                    updateStatement += setColumn;
                }

                if (this.PerformTimeDirty)
                {
                    this.dirty = true;
                    if (!this._PerformTime.HasValue)
                    {
                        setColumn = string.Format("{0}PerformTime = NULL", delimiter, this._PerformTime);
                    }
                    else
                    {
                        // Dates use the same invariant pattern as CreateInsert, so both statements
                        // carry identical text for the same value.
                        setColumn = string.Format("{0}PerformTime = '{1}'", delimiter, this._PerformTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    delimiter = ",";
                    updateStatement += setColumn;
                }

                if (this.RefurbishRequiredDateDirty)
                {
                    this.dirty = true;
                    if (!this._RefurbishRequiredDate.HasValue)
                    {
                        setColumn = string.Format("{0}RefurbishRequiredDate = NULL", delimiter, this._RefurbishRequiredDate);
                    }
                    else
                    {
                        setColumn = string.Format("{0}RefurbishRequiredDate = '{1}'", delimiter, this._RefurbishRequiredDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    delimiter = ",";
                    updateStatement += setColumn;
                }

                if (this.RefurbishRequiredByWorkerIdDirty)
                {
                    this.dirty = true;
                    if (!this._RefurbishRequiredByWorkerId.HasValue)
                    {
                        setColumn = string.Format("{0}RefurbishRequiredByWorkerId = NULL", delimiter, this._RefurbishRequiredByWorkerId);
                    }
                    else
                    {
                        setColumn = string.Format("{0}RefurbishRequiredByWorkerId = {1}", delimiter, this._RefurbishRequiredByWorkerId);
                    }
                    delimiter = ",";
                    updateStatement += setColumn;
                }

                if (this.RefurbishVendorIdDirty)
                {
                    this.dirty = true;
                    if (!this._RefurbishVendorId.HasValue)
                    {
                        setColumn = string.Format("{0}RefurbishVendorId = NULL", delimiter, this._RefurbishVendorId);
                    }
                    else
                    {
                        setColumn = string.Format("{0}RefurbishVendorId = {1}", delimiter, this._RefurbishVendorId);
                    }
                    delimiter = ",";
                    updateStatement += setColumn;
                }

                if (this.DepartureDateDirty)
                {
                    this.dirty = true;
                    if (!this._DepartureDate.HasValue)
                    {
                        setColumn = string.Format("{0}DepartureDate = NULL", delimiter, this._DepartureDate);
                    }
                    else
                    {
                        setColumn = string.Format("{0}DepartureDate = '{1}'", delimiter, this._DepartureDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    delimiter = ",";
                    updateStatement += setColumn;
                }

                if (this.EstimatedArrivalDateDirty)
                {
                    this.dirty = true;
                    if (!this._EstimatedArrivalDate.HasValue)
                    {
                        setColumn = string.Format("{0}EstimatedArrivalDate = NULL", delimiter, this._EstimatedArrivalDate);
                    }
                    else
                    {
                        setColumn = string.Format("{0}EstimatedArrivalDate = '{1}'", delimiter, this._EstimatedArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    delimiter = ",";
                    updateStatement += setColumn;
                }

                if (this.ArrivalDateDirty)
                {
                    this.dirty = true;
                    if (!this._ArrivalDate.HasValue)
                    {
                        setColumn = string.Format("{0}ArrivalDate = NULL", delimiter, this._ArrivalDate);
                    }
                    else
                    {
                        setColumn = string.Format("{0}ArrivalDate = '{1}'", delimiter, this._ArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    delimiter = ",";
                    updateStatement += setColumn;
                }

                if (this.CommentsDirty)
                {
                    this.dirty = true;
                    // Comments is checked for null, like the other strings whose default is null.
                    if (this._Comments == null)
                    {
                        setColumn = string.Format("{0}Comments = NULL", delimiter, this._Comments);
                    }
                    else
                    {
                        string Commentsclean = this.Comments;
                        Commentsclean = Commentsclean.Replace("'", "''");
                        setColumn = string.Format("{0}Comments = '{1}'", delimiter, Commentsclean);
                    }
                    delimiter = ",";
                    updateStatement += setColumn;
                }

                if (this.PartLifeStateIdDirty)
                {
                    this.dirty = true;
                    if (!this._PartLifeStateId.HasValue)
                    {
                        setColumn = string.Format("{0}PartLifeStateId = NULL", delimiter, this._PartLifeStateId);
                    }
                    else
                    {
                        setColumn = string.Format("{0}PartLifeStateId = {1}", delimiter, this._PartLifeStateId);
                    }
                    delimiter = ",";
                    updateStatement += setColumn;
                }

                if (this.PartStateIdDirty)
                {
                    this.dirty = true;
                    // PartStateId has no NULL branch; its current int value, sentinel included, is
                    // always written.
                    setColumn = string.Format("{0}PartStateId = {1}", delimiter, this._PartStateId);
                    delimiter = ",";
                    updateStatement += setColumn;
                }

                if (this.PartInUseStateIdDirty)
                {
                    this.dirty = true;
                    if (!this._PartInUseStateId.HasValue)
                    {
                        setColumn = string.Format("{0}PartInUseStateId = NULL", delimiter, this._PartInUseStateId);
                    }
                    else
                    {
                        setColumn = string.Format("{0}PartInUseStateId = {1}", delimiter, this._PartInUseStateId);
                    }
                    delimiter = ",";
                    updateStatement += setColumn;
                }
            }

            // Example: after TaskId = null and PartStateId = 4, the text is UPDATE vPartStatus SET
            // TaskId = NULL,PartStateId = 4, with no space after the comma. With nothing flagged
            // it is empty.
            if (!this.dirty)
            {
                updateStatement = "";
            }
            return updateStatement;
        }

        /// <summary>
        /// Executes the statement from CreateUpdate against every row of vPartStatus. It returns
        /// true without executing when there is nothing to write. Otherwise it returns true only if
        /// the database reports more than zero rows changed, and then clears flags and resets the
        /// baseline as Insert does.
        /// </summary>
        public bool UpdateNoWhereClause(Database database)
        {
            bool result = true;
            string updateStatement = this.CreateUpdate();
            if (updateStatement.Length > 0)
            {
                // A table with no rows yields 0 here. The call then reports false, and the column
                // flags remain pending.
                result = database.ExecuteUpdate(updateStatement) > 0;
                if (result)
                {
                    this.dirty = false;
                    this.PartIdDirty = false;
                    this.PartNameDirty = false;
                    this.RootIdDirty = false;
                    this.RootNameDirty = false;
                    this.ComponentTypeIdDirty = false;
                    this.ComponentTypeNameDirty = false;
                    this.LocationStateIdDirty = false;
                    this.LocationStateNameDirty = false;
                    this.TaskIdDirty = false;
                    this.TaskGroupInstanceIdDirty = false;
                    this.PerformTimeDirty = false;
                    this.RefurbishRequiredDateDirty = false;
                    this.RefurbishRequiredByWorkerIdDirty = false;
                    this.RefurbishVendorIdDirty = false;
                    this.DepartureDateDirty = false;
                    this.EstimatedArrivalDateDirty = false;
                    this.ArrivalDateDirty = false;
                    this.CommentsDirty = false;
                    this.PartLifeStateIdDirty = false;
                    this.PartStateIdDirty = false;
                    this.PartInUseStateIdDirty = false;
                    // From here on, ResetRecord returns to the values just written.
                    this._PartId_ORIG = this._PartId;
                    this._PartName_ORIG = this._PartName;
                    this._RootId_ORIG = this._RootId;
                    this._RootName_ORIG = this._RootName;
                    this._ComponentTypeId_ORIG = this._ComponentTypeId;
                    this._ComponentTypeName_ORIG = this._ComponentTypeName;
                    this._LocationStateId_ORIG = this._LocationStateId;
                    this._LocationStateName_ORIG = this._LocationStateName;
                    this._TaskId_ORIG = this._TaskId;
                    this._TaskGroupInstanceId_ORIG = this._TaskGroupInstanceId;
                    this._PerformTime_ORIG = this._PerformTime;
                    this._RefurbishRequiredDate_ORIG = this._RefurbishRequiredDate;
                    this._RefurbishRequiredByWorkerId_ORIG = this._RefurbishRequiredByWorkerId;
                    this._RefurbishVendorId_ORIG = this._RefurbishVendorId;
                    this._DepartureDate_ORIG = this._DepartureDate;
                    this._EstimatedArrivalDate_ORIG = this._EstimatedArrivalDate;
                    this._ArrivalDate_ORIG = this._ArrivalDate;
                    this._Comments_ORIG = this._Comments;
                    this._PartLifeStateId_ORIG = this._PartLifeStateId;
                    this._PartStateId_ORIG = this._PartStateId;
                    this._PartInUseStateId_ORIG = this._PartInUseStateId;
                }
            }
            return result;
        }

        /// <summary>
        /// Uses the attached database and throws a plain Exception when none is set.
        /// </summary>
        public bool UpdateNoWhereClause()
        {
            bool result = false;
            if (this.mySQLObject != null)
            {
                result = this.UpdateNoWhereClause(this.mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return result;
        }

        /// <summary>
        /// Unlike CreateUpdate, this method picks columns by comparing each current value with its
        /// _ORIG instead of by flags, so assigning a value back to the original leaves it out.
        /// where is appended after a single space with no keyword added, so it must begin with
        /// WHERE itself, for example "WHERE PartId = 7". It returns true without executing when
        /// nothing differs.
        /// </summary>
        public bool Update(Database database, string where)
        {
            bool result = true;
            string delimiter = "";
            string setColumn = "";
            string updateStatement = "UPDATE vPartStatus SET ";
            // Int comparison ignores the setters' flags: PartId set to its own value produces
            // nothing here.
            if (this._PartId != this._PartId_ORIG)
            {
                setColumn = string.Format("{0}PartId = {1}", delimiter, this._PartId);
                delimiter = ",";
                updateStatement += setColumn;
            }

            // One scratch variable is reused for each escaped string.
            string clean;

            // String != compares content with ordinal equality, so only a real text change is
            // written.
            if (this._PartName != this._PartName_ORIG)
            {
                clean = this.PartName;
                clean = clean.Replace("'", "''");
                setColumn = string.Format("{0}PartName = '{1}'", delimiter, clean);
                delimiter = ",";
                updateStatement += setColumn;
            }

            if (this._RootId != this._RootId_ORIG)
            {
                // For nullable ints, ?.ToString() ?? "NULL" writes the number or the NULL keyword
                // in one expression. Example: _RootId_ORIG 12 and _RootId null give RootId = NULL.
                setColumn = string.Format("{0}RootId = {1}", delimiter, this._RootId?.ToString() ?? "NULL");
                delimiter = ",";
                updateStatement += setColumn;
            }

            if (this._RootName != this._RootName_ORIG)
            {
                clean = this.RootName;
                clean = clean?.Replace("'", "''");
                // A null RootName becomes NULL; otherwise the escaped text is quoted.
                setColumn = clean == null ? string.Format("{0}RootName = NULL", delimiter) : string.Format("{0}RootName = '{1}'", delimiter, clean);
                delimiter = ",";
                updateStatement += setColumn;
            }

            if (this._ComponentTypeId != this._ComponentTypeId_ORIG)
            {
                setColumn = string.Format("{0}ComponentTypeId = {1}", delimiter, this._ComponentTypeId);
                delimiter = ",";
                updateStatement += setColumn;
            }

            if (this._ComponentTypeName != this._ComponentTypeName_ORIG)
            {
                clean = this.ComponentTypeName;
                clean = clean.Replace("'", "''");
                setColumn = string.Format("{0}ComponentTypeName = '{1}'", delimiter, clean);
                delimiter = ",";
                updateStatement += setColumn;
            }

            if (this._LocationStateId != this._LocationStateId_ORIG)
            {
                setColumn = string.Format("{0}LocationStateId = {1}", delimiter, this._LocationStateId?.ToString() ?? "NULL");
                delimiter = ",";
                updateStatement += setColumn;
            }

            if (this._LocationStateName != this._LocationStateName_ORIG)
            {
                clean = this.LocationStateName;
                clean = clean?.Replace("'", "''");
                setColumn = clean == null ? string.Format("{0}LocationStateName = NULL", delimiter) : string.Format("{0}LocationStateName = '{1}'", delimiter, clean);
                delimiter = ",";
                updateStatement += setColumn;
            }

            if (this._TaskId != this._TaskId_ORIG)
            {
                setColumn = string.Format("{0}TaskId = {1}", delimiter, this._TaskId?.ToString() ?? "NULL");
                delimiter = ",";
                updateStatement += setColumn;
            }

            if (this._TaskGroupInstanceId != this._TaskGroupInstanceId_ORIG)
            {
                setColumn = string.Format("{0}TaskGroupInstanceId = {1}", delimiter, this._TaskGroupInstanceId?.ToString() ?? "NULL");
                delimiter = ",";
                updateStatement += setColumn;
            }

            if (this._PerformTime != this._PerformTime_ORIG)
            {
                // A date that lost its value is written as NULL; otherwise it is quoted in the
                // same invariant pattern as the other builders.
                setColumn = this._PerformTime.HasValue ? string.Format("{0}PerformTime = '{1}'", delimiter, this._PerformTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}PerformTime = NULL", delimiter);
                delimiter = ",";
                updateStatement += setColumn;
            }

            if (this._RefurbishRequiredDate != this._RefurbishRequiredDate_ORIG)
            {
                setColumn = this._RefurbishRequiredDate.HasValue ? string.Format("{0}RefurbishRequiredDate = '{1}'", delimiter, this._RefurbishRequiredDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}RefurbishRequiredDate = NULL", delimiter);
                delimiter = ",";
                updateStatement += setColumn;
            }

            if (this._RefurbishRequiredByWorkerId != this._RefurbishRequiredByWorkerId_ORIG)
            {
                setColumn = string.Format("{0}RefurbishRequiredByWorkerId = {1}", delimiter, this._RefurbishRequiredByWorkerId?.ToString() ?? "NULL");
                delimiter = ",";
                updateStatement += setColumn;
            }

            if (this._RefurbishVendorId != this._RefurbishVendorId_ORIG)
            {
                setColumn = string.Format("{0}RefurbishVendorId = {1}", delimiter, this._RefurbishVendorId?.ToString() ?? "NULL");
                delimiter = ",";
                updateStatement += setColumn;
            }

            if (this._DepartureDate != this._DepartureDate_ORIG)
            {
                setColumn = this._DepartureDate.HasValue ? string.Format("{0}DepartureDate = '{1}'", delimiter, this._DepartureDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}DepartureDate = NULL", delimiter);
                delimiter = ",";
                updateStatement += setColumn;
            }

            if (this._EstimatedArrivalDate != this._EstimatedArrivalDate_ORIG)
            {
                setColumn = this._EstimatedArrivalDate.HasValue ? string.Format("{0}EstimatedArrivalDate = '{1}'", delimiter, this._EstimatedArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}EstimatedArrivalDate = NULL", delimiter);
                delimiter = ",";
                updateStatement += setColumn;
            }

            if (this._ArrivalDate != this._ArrivalDate_ORIG)
            {
                setColumn = this._ArrivalDate.HasValue ? string.Format("{0}ArrivalDate = '{1}'", delimiter, this._ArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}ArrivalDate = NULL", delimiter);
                delimiter = ",";
                updateStatement += setColumn;
            }

            if (this._Comments != this._Comments_ORIG)
            {
                clean = this.Comments;
                clean = clean?.Replace("'", "''");
                // Comments follows the same null-or-quoted rule as RootName.
                setColumn = clean == null ? string.Format("{0}Comments = NULL", delimiter) : string.Format("{0}Comments = '{1}'", delimiter, clean);
                delimiter = ",";
                updateStatement += setColumn;
            }

            if (this._PartLifeStateId != this._PartLifeStateId_ORIG)
            {
                setColumn = string.Format("{0}PartLifeStateId = {1}", delimiter, this._PartLifeStateId?.ToString() ?? "NULL");
                delimiter = ",";
                updateStatement += setColumn;
            }

            if (this._PartStateId != this._PartStateId_ORIG)
            {
                // PartStateId is written as a plain number whenever it differs from its baseline.
                setColumn = string.Format("{0}PartStateId = {1}", delimiter, this._PartStateId);
                delimiter = ",";
                updateStatement += setColumn;
            }

            if (this._PartInUseStateId != this._PartInUseStateId_ORIG)
            {
                setColumn = string.Format("{0}PartInUseStateId = {1}", delimiter, this._PartInUseStateId?.ToString() ?? "NULL");
                delimiter = ",";
                updateStatement += setColumn;
            }

            updateStatement += " ";
            // Example: only RootId changed to null and where "WHERE PartId = 7" give UPDATE
            // vPartStatus SET RootId = NULL WHERE PartId = 7. An empty where leaves a trailing
            // space and the update reaches every row.
            updateStatement += where;
            // delimiter stays empty when no column differed; the database call is then skipped and
            // the method returns true.
            if (delimiter.Length > 0)
            {
                // Flags and _ORIG values are left as they are after this call, so a second call
                // with the same object sends the same changes again.
                result = database.ExecuteUpdate(updateStatement) > 0;
            }
            return result;
        }

        /// <summary>
        /// Counts every row of vPartStatus. If the count is zero, or the count query returns no
        /// row, the record is inserted. Otherwise UpdateNoWhereClause writes the flagged columns to
        /// every row. The update outcome is wrapped as InsertResults(1) or InsertResults(0), so
        /// callers receive one result type either way.
        /// </summary>
        public InsertResults InsertOrUpdateNoWhereClause(Database database)
        {
            InsertResults result = null;
            bool doInsert = true;
            // COUNT(*) has no condition, so any existing row at all selects the update path.
            string selectStatement = string.Format("SELECT COUNT(*) FROM vPartStatus ");
            DataTable selectResult = database.ExecuteSelect(selectStatement);
            if (selectResult.Rows.Count > 0)
            {
                // Convert.ToInt32 accepts whatever numeric type the driver returns for COUNT(*).
                doInsert = (System.Convert.ToInt32(selectResult.Rows[0][0]) == 0);
            }

            if (doInsert)
            {
                result = this.Insert(database);
                // IdentityValid is called on any non-null insert result before the row count is
                // checked; a null result skips the call.
                result?.IdentityValid();
                if (result != null && result.RowCount > 0)
                {
                    // Insert has already cleared the flags on success; this assignment repeats
                    // that for the shared flag.
                    this.dirty = false;
                }
            }
            else
            {
                // UpdateNoWhereClause returns true when nothing is flagged, so that case also
                // yields InsertResults(1) without any SQL being run.
                if (this.UpdateNoWhereClause(database))
                {
                    result = new InsertResults(1);
                    this.dirty = false;
                }
                else
                {

                    // A zero-row update is reported as a result with a count of zero, not as null.
                    result = new InsertResults(0);
                }
            }
            return result;
        }

        /// <summary>
        /// Uses the attached database and throws a plain Exception when none is set.
        /// </summary>
        public InsertResults InsertOrUpdateNoWhereClause()
        {
            InsertResults result = null;
            if (this.mySQLObject != null)
            {
                result = this.InsertOrUpdateNoWhereClause(this.mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return result;
        }

        ////////////////////////////////////////
        //
        // Delete methods
        //
        ////////////////////////////////////////
        public string CreateDelete()
        {
            // whereColumn starts empty and nothing adds to it, so the check below always throws
            // and no DELETE text is returned.
            string deleteStatement = "DELETE FROM vPartStatus ";
            string whereColumn = "";

            if (whereColumn.Length == 0)
            {
                throw new Exception("No unique key exists for this table.  Cannot call CreateDelete");
            }
            return deleteStatement;
        }

        /// <summary>
        /// CreateDelete throws before any statement exists, so this method ends in that exception
        /// and does not reach ExecuteDelete.
        /// </summary>
        public bool DeleteNoWhereClause(Database database)
        {
            bool result = true;
            string deleteStatement = this.CreateDelete();
            if (deleteStatement.Length > 0)
            {
                result = database.ExecuteDelete(deleteStatement) > 0;
            }
            return result;
        }

        /// <summary>
        /// Checks for an attached database first; with one attached, the call still ends in
        /// CreateDelete's exception.
        /// </summary>
        public bool DeleteNoWhereClause()
        {
            bool result = false;
            if (this.mySQLObject != null)
            {
                result = this.DeleteNoWhereClause(this.mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return result;
        }

        /// <summary>
        /// Here where is only the condition, because WHERE is already in the format string; this is
        /// the reverse of Update(database, where). Example: "PartId = 7" gives DELETE FROM
        /// vPartStatus WHERE PartId = 7. The method returns true only when at least one row was
        /// removed.
        /// </summary>
        public static bool Delete(Database database, string where)
        {
            bool result = true;
            // The condition is placed into the text as given, so it must be valid SQL with any
            // literals escaped by the caller.
            string deleteStatement = string.Format("DELETE FROM vPartStatus WHERE {0}", where);
            if (deleteStatement.Length > 0)
            {
                result = database.ExecuteDelete(deleteStatement) > 0;
            }
            return result;
        }

        /// <summary>
        /// Deletes by condition using the attached database. The object's own values play no part
        /// in the condition and are not changed, and a missing database raises a plain Exception.
        /// </summary>
        public bool Delete(string where)
        {
            bool result = false;
            if (this.mySQLObject != null)
            {
                result = vPartStatus.Delete(this.mySQLObject, where);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return result;
        }
    }
}
