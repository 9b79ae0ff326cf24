/*
 * Maps rows of the vLadleWOComponents view to an in-memory record and builds the SQL text that
 * reads, inserts, updates and deletes it. Each property setter stores its value and raises both a
 * record-wide dirty flag and a per-column flag, while every column also keeps an _ORIG snapshot.
 * Loading, copying, and any Insert or UpdateNoWhereClause call that reports affected rows set that
 * snapshot. CreateInsert and CreateUpdate emit only flagged columns, and Update(database, where)
 * emits only columns that differ from their snapshot. DataRow loading goes through ResolveColumns
 * and GetAlias, and the parameterless CRUD overloads use the stored Database or throw when none is
 * stored.
 */
namespace SYTENEX.REF.Models
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;

    using CommonLibrary;
    using CommonLibrary.Database;

    #endregion

    /// <summary>
    /// Data model for table vLadleWOComponents.
    /// </summary>
    public class vLadleWOComponents
    {
        #region Public properties
        /// <summary>
        /// RootId property
        /// </summary>
        public int RootId
        {
            get
            {
                return _RootId;
            }
            
            // Every write through this setter raises both the record-wide flag and the RootId
            // flag, even when the new value equals the old one. CreateInsert and CreateUpdate then
            // include RootId until a successful save or ResetRecord clears the flags.
            set
            {
                _RootId = value;
                dirty = true;
                RootIdDirty = true;
            }
        }

        /// <summary>
        /// RootName property
        /// </summary>
        public string RootName
        {
            get
            {
                return _RootName;
            }
            
            set
            {
                // The 50 passed to Left is the same figure as RootNameMaxLength at the end of the
                // class, so the two should change together. The DataRow constructors write the
                // field directly and so do not pass loaded text through Left.
                _RootName = value.Left(50);
                dirty = true;
                RootNameDirty = true;
            }
        }

        /// <summary>
        /// RootTypeId property
        /// </summary>
        public int RootTypeId
        {
            get
            {
                return _RootTypeId;
            }
            
            set
            {
                // Setting the type id marks it for CreateInsert and CreateUpdate exactly like
                // RootId; Update(database, where) ignores this flag and compares against
                // _RootTypeId_ORIG instead.
                _RootTypeId = value;
                dirty = true;
                RootTypeIdDirty = true;
            }
        }

        /// <summary>
        /// IsActive property
        /// </summary>
        public bool IsActive
        {
            get
            {
                return _IsActive;
            }
            
            set
            {
                // The value is kept as a bool here, but every statement builder writes it to SQL
                // as 1 for true and 0 for false.
                _IsActive = value;
                dirty = true;
                IsActiveDirty = true;
            }
        }

        /// <summary>
        /// LocationId property
        /// </summary>
        public int? LocationId
        {
            get
            {
                return _LocationId;
            }
            
            set
            {
                // A null assigned here stays null, and CreateInsert, CreateUpdate and Update each
                // write it as a SQL null literal rather than a number.
                _LocationId = value;
                dirty = true;
                LocationIdDirty = true;
            }
        }

        /// <summary>
        /// RootStateId property
        /// </summary>
        public int? RootStateId
        {
            get
            {
                return _RootStateId;
            }
            
            set
            {
                // Like LocationId, this nullable id accepts null, and the builders turn that into
                // a SQL null.
                _RootStateId = value;
                dirty = true;
                RootStateIdDirty = true;
            }
        }

        /// <summary>
        /// StateComments property
        /// </summary>
        public string StateComments
        {
            get
            {
                return _StateComments;
            }
            
            set
            {
                // The -1 matches StateCommentsMaxLength; AttentionComments, SupervisorInstructions
                // and WorkerComments pair their setters with their length fields in the same way.
                _StateComments = value.Left(-1);
                dirty = true;
                StateCommentsDirty = true;
            }
        }

        /// <summary>
        /// NeedsAttention property
        /// </summary>
        public bool NeedsAttention
        {
            get
            {
                return _NeedsAttention;
            }
            
            set
            {
                // Flag columns such as this one are written as 1 or 0 by the builders, the same as
                // IsActive.
                _NeedsAttention = value;
                dirty = true;
                NeedsAttentionDirty = true;
            }
        }

        /// <summary>
        /// AttentionComments property
        /// </summary>
        public string AttentionComments
        {
            get
            {
                return _AttentionComments;
            }
            
            set
            {
                _AttentionComments = value.Left(-1);
                dirty = true;
                AttentionCommentsDirty = true;
            }
        }

        /// <summary>
        /// SupervisorInstructions property
        /// </summary>
        public string SupervisorInstructions
        {
            get
            {
                return _SupervisorInstructions;
            }
            
            set
            {
                _SupervisorInstructions = value.Left(-1);
                dirty = true;
                SupervisorInstructionsDirty = true;
            }
        }

        /// <summary>
        /// WorkerComments property
        /// </summary>
        public string WorkerComments
        {
            get
            {
                return _WorkerComments;
            }
            
            set
            {
                _WorkerComments = value.Left(-1);
                dirty = true;
                WorkerCommentsDirty = true;
            }
        }

        /// <summary>
        /// SlideGateLeftOpenForPreheat property
        /// </summary>
        public int? SlideGateLeftOpenForPreheat
        {
            get
            {
                return _SlideGateLeftOpenForPreheat;
            }
            
            set
            {
                // This nullable int is handled like LocationId: null becomes SQL null, and any
                // other value is written as a bare number.
                _SlideGateLeftOpenForPreheat = value;
                dirty = true;
                SlideGateLeftOpenForPreheatDirty = true;
            }
        }

        #endregion

        #region Private members
        /// <summary>
        /// Record-wide change flag. CreateUpdate first tests it, then clears it and sets it again
        /// from the column flags, and returns an empty statement if it ends up false.
        /// </summary>
        private bool dirty;
        /// <summary>
        /// Cleared by ResetRecord and exposed only through the private MarkForDelete property.
        /// </summary>
        private bool markForDelete;
        /// <summary>
        /// Database used by the parameterless Insert, UpdateNoWhereClause,
        /// InsertOrUpdateNoWhereClause, DeleteNoWhereClause and Delete overloads, each of which
        /// throws when this is still null.
        /// </summary>
        private Database mySQLObject;

        /// <summary>
        /// Reset all of the member variables to their original values and clear the dirty flags
        /// </summary>
        public void ResetRecord()
        {
            // Each current value is put back from its _ORIG snapshot. That snapshot holds the
            // values from construction or from the last Insert or UpdateNoWhereClause that
            // affected rows, so unsaved edits are discarded.
            _RootId = this._RootId_ORIG;
            // Clearing each column flag along with its value means CreateInsert and CreateUpdate
            // return empty strings afterwards, until a setter is used again.
            RootIdDirty = false;

            _RootName = this._RootName_ORIG;
            RootNameDirty = false;

            _RootTypeId = this._RootTypeId_ORIG;
            RootTypeIdDirty = false;

            _IsActive = this._IsActive_ORIG;
            IsActiveDirty = false;

            _LocationId = this._LocationId_ORIG;
            LocationIdDirty = false;

            _RootStateId = this._RootStateId_ORIG;
            RootStateIdDirty = false;

            _StateComments = this._StateComments_ORIG;
            StateCommentsDirty = false;

            _NeedsAttention = this._NeedsAttention_ORIG;
            NeedsAttentionDirty = false;

            _AttentionComments = this._AttentionComments_ORIG;
            AttentionCommentsDirty = false;

            _SupervisorInstructions = this._SupervisorInstructions_ORIG;
            SupervisorInstructionsDirty = false;

            _WorkerComments = this._WorkerComments_ORIG;
            WorkerCommentsDirty = false;

            _SlideGateLeftOpenForPreheat = this._SlideGateLeftOpenForPreheat_ORIG;
            SlideGateLeftOpenForPreheatDirty = false;

            // The record-wide flags are cleared last, so after a reset neither CreateUpdate nor
            // the Dirty property reports pending changes.
            dirty = false;
            markForDelete = false;
        }
        /// <summary>
        /// The order here is the order ResolveColumns expects to find in a wide source table, and
        /// each entry is also the dictionary key the DataRow constructors look up. A new column
        /// therefore needs an entry here, in both constructors and in every builder.
        /// </summary>
        private string[] ColumnNames = new string[] {"RootId", "RootName", "RootTypeId", "IsActive", "LocationId", "RootStateId", "StateComments", "NeedsAttention", "AttentionComments", "SupervisorInstructions", "WorkerComments", "SlideGateLeftOpenForPreheat"};

        /// <summary>
        /// Resolve the column names with tableName and aliases.
        /// </summary>
        /// <param name="sourceRow">The database row to copy the columns from</param>.
        /// <param name="aliases">The table column alias mappings to be overridden.</param>.
        /// <returns>A dictionary of aliases if there's only one result for each column in sourceRow or the column name will be returned</returns>
        public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
        {
            // Holds the alias-resolved name currently expected by the matching loop.
            string columnName = "";
            // The result maps each model column name to the source column name that holds its
            // data.
            Dictionary<string, string> columns = new Dictionary<string, string>();
            // Prefix matching is attempted only when the source table has more columns than this
            // model, for example a wider or joined result. With 12 columns or fewer, the loop is
            // skipped and the plain or aliased names are used directly.
            if (sourceRow.Table.Columns.Count > ColumnNames.Length)
            {
                // x indexes source columns and y indexes ColumnNames; a match advances both, so
                // the loop looks for 12 consecutive source columns in ColumnNames order.
                int x = 0;
                int numSourceColumns = sourceRow.Table.Columns.Count;
                int y = 0;
                int numColumns = ColumnNames.Length;

                // Example with 13 source columns, Id followed by the 12 model names: Id fails
                // against RootId while y is 0, so x moves to 1. Columns 1 to 12 then match y 0 to
                // 11, and the loop stops with y at 12.
                while (x < numSourceColumns && y < numColumns)
                {
                    // The expected name is re-derived through GetAlias on every pass, so an alias
                    // replaces the model name for the prefix test too.
                    columnName = GetAlias(aliases, ColumnNames[y]);
                    // StartsWith makes this a prefix test, so a source column whose name merely
                    // begins with the expected name, such as RootIdA for RootId, also counts as a
                    // match.
                    if (sourceRow.Table.Columns[x].ColumnName.StartsWith(columnName))
                    {
                        // The dictionary records the full source column name, not the prefix, so
                        // the constructors read the exact column that matched.
                        columns.Add(ColumnNames[y], sourceRow.Table.Columns[x].ColumnName);
                        x ++;
                        y ++;
                    }
                    else
                    {
                        // After a mismatch part-way through a run, x is not advanced, so the same
                        // source column is retried as the start of a fresh run. Only a mismatch on
                        // the first name moves past a source column.
                        if (y == 0) x ++;
                        y = 0;
                        // Partial runs are discarded, so only a complete, unbroken run of all 12
                        // names survives to the end of the loop.
                        columns.Clear();
                    }
                }

                // y stops short of 12 when the source columns run out before a full run is found,
                // for example when the last model column is absent.
                if (y != numColumns)
                {
                    // We've failed to find all the right columns, don't return a list of columns.
                    columns.Clear();
                }
            }

            // Apply aliases for resolving columns
            if (columns.Count == 0)
            {
                // In the fallback, each model name maps to its alias when one is given and
                // otherwise to itself. Every path therefore returns a dictionary with all 12 keys,
                // never null and never partially filled.
                foreach (string columnNameString in ColumnNames)
                {
                    columns.Add(columnNameString, GetAlias(aliases, columnNameString));
                }
            }

            // Keys missing from the source table are still present here; the constructors detect
            // those through the column indexer returning null.
            return columns;
        }

        /// <summary>
        /// Resolve the column name with aliases.
        /// </summary>
        /// <param name="aliases">The table column alias mappings to be overridden.</param>.
        /// <param name="columnName">The column name to be overriden by its alias if existent.</param>
        /// <returns>A string representing the column name or its alias if existent.</returns>
        public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
        {
            // A null alias array returns the name unchanged.
            if (aliases != null)
            {
                // Array.Find returns the first pair whose Item1 equals the name exactly, using
                // case-sensitive string equality. With the pair ("RootId", "R_Id"), RootId
                // resolves to R_Id and RootName stays RootName.
                Tuple<string, string> alias = Array.Find(aliases, x => x.Item1 == columnName);
                columnName = alias != null ? alias.Item2 : columnName;
            }

            return columnName;
        }
        /// <summary>
        /// Non-nullable ints start at Constants.UNDEFINEDINT, so a source row that lacks the column
        /// leaves this sentinel in both the current and _ORIG fields.
        /// </summary>
        private int _RootId = Constants.UNDEFINEDINT;
        /// <summary>
        /// Each _ORIG field is the baseline that ResetRecord restores and that Update(database,
        /// where) compares against; it is refreshed only by construction and by successful saves.
        /// </summary>
        private int _RootId_ORIG = Constants.UNDEFINEDINT;
        
        /// <summary>
        /// Column flags are raised only by the property setters and are cleared by ResetRecord and
        /// by successful Insert or UpdateNoWhereClause calls.
        /// </summary>
        private bool RootIdDirty;
        /// <summary>
        /// RootName starts at Constants.UNDEFINEDSTRING, and CreateUpdate writes NULL instead of a
        /// quoted literal while the value still equals that constant.
        /// </summary>
        private string _RootName = Constants.UNDEFINEDSTRING;
        private string _RootName_ORIG = Constants.UNDEFINEDSTRING;
        
        private bool RootNameDirty;
        private int _RootTypeId = Constants.UNDEFINEDINT;
        private int _RootTypeId_ORIG = Constants.UNDEFINEDINT;
        
        private bool RootTypeIdDirty;
        /// <summary>
        /// Bool columns default to false, which CreateInsert and CreateUpdate would write as 0 once
        /// flagged.
        /// </summary>
        private bool _IsActive;
        private bool _IsActive_ORIG;
        
        private bool IsActiveDirty;
        /// <summary>
        /// Nullable columns default to null, so an unset but flagged value is written as SQL null.
        /// </summary>
        private int? _LocationId;
        private int? _LocationId_ORIG;
        
        private bool LocationIdDirty;
        private int? _RootStateId;
        private int? _RootStateId_ORIG;
        
        private bool RootStateIdDirty;
        /// <summary>
        /// The comment and instruction strings default to null; when flagged, the builders check
        /// for null and emit NULL instead of a quoted value.
        /// </summary>
        private string _StateComments;
        private string _StateComments_ORIG;
        
        private bool StateCommentsDirty;
        private bool _NeedsAttention;
        private bool _NeedsAttention_ORIG;
        
        private bool NeedsAttentionDirty;
        private string _AttentionComments;
        private string _AttentionComments_ORIG;
        
        private bool AttentionCommentsDirty;
        private string _SupervisorInstructions;
        private string _SupervisorInstructions_ORIG;
        
        private bool SupervisorInstructionsDirty;
        private string _WorkerComments;
        private string _WorkerComments_ORIG;
        
        private bool WorkerCommentsDirty;
        private int? _SlideGateLeftOpenForPreheat;
        private int? _SlideGateLeftOpenForPreheat_ORIG;
        
        private bool SlideGateLeftOpenForPreheatDirty;
        /// <summary>
        /// Has this data model cache been changed since it was last synced with the database?
        /// </summary>
        private bool Dirty
        {
            get
            {
                return dirty;
            }
        }

        /// <summary>
        /// Mark this record for deletion
        /// </summary>
        private bool MarkForDelete
        {
            get
            {
                return markForDelete;
            }

            set
            {
                // The field written here is the same one ResetRecord clears.
                markForDelete = value;
            }
        }        

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public vLadleWOComponents()
        {
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="database">A database to associate this class with.</param>
        public vLadleWOComponents(Database database)
        {
            // Only the database is stored; no column flag is raised, so CreateInsert returns an
            // empty string and CreateUpdate returns nothing until properties are assigned.
            mySQLObject = database;
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="source">A DataModel instance to copy with a deep copy.</param>
        public vLadleWOComponents(vLadleWOComponents source)
        {
            // Values are read through the source's getters and written straight into both the
            // current and _ORIG fields. The copy therefore starts with no flags raised, and any
            // unsaved edits in the source become its baseline.
            _RootId = source.RootId;
            _RootId_ORIG = _RootId;
            _RootName = source.RootName;
            _RootName_ORIG = _RootName;
            _RootTypeId = source.RootTypeId;
            _RootTypeId_ORIG = _RootTypeId;
            _IsActive = source.IsActive;
            _IsActive_ORIG = _IsActive;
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
            _SlideGateLeftOpenForPreheat = source.SlideGateLeftOpenForPreheat;
            _SlideGateLeftOpenForPreheat_ORIG = _SlideGateLeftOpenForPreheat;
            // Taking the source's database means the parameterless CRUD overloads on the copy
            // throw exactly when they would on the source.
            mySQLObject = source.mySQLObject;
        }

        /// <summary>
        /// Construct a new instance of the table with the data from a DataRow.
        /// </summary>
        /// <param name="sourceRow">The database row to copy the data from</param>.
        public vLadleWOComponents(DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            // Receives each source column name from TryGetValue before the presence check.
            string columnName = "";

            // With no aliases passed, params supplies an empty array rather than null, so GetAlias
            // searches it and returns each name unchanged.
            Dictionary<string, string> columns = ResolveColumns(sourceRow, aliases);

            if (columns != null)
            {
                // Column: RootId
                columns.TryGetValue("RootId", out columnName);
                // The string indexer of DataColumnCollection returns null for an unknown name, so
                // a column absent from the row leaves the field at its initial value. The _ORIG
                // assignment still runs, so the snapshot matches.
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    // Field<int> throws InvalidCastException when the cell holds DBNull, so this
                    // column must be non-null in the source. The int? and string reads below
                    // return null instead.
                    _RootId = sourceRow.Field<int>(columnName);
                }
                // Fields are written directly rather than through the setters, so every dirty flag
                // stays false and a freshly loaded record produces no INSERT or UPDATE text.
                _RootId_ORIG = _RootId;

                // Column: RootName
                columns.TryGetValue("RootName", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    // Writing the field directly skips the setter's Left(50) call, so the loaded
                    // text is kept exactly as the row holds it.
                    _RootName = sourceRow.Field<string>(columnName);
                }
                _RootName_ORIG = _RootName;

                // Column: RootTypeId
                columns.TryGetValue("RootTypeId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _RootTypeId = sourceRow.Field<int>(columnName);
                }
                _RootTypeId_ORIG = _RootTypeId;

                // Column: IsActive
                columns.TryGetValue("IsActive", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    // Field<bool> also throws on DBNull, so IsActive and NeedsAttention need a
                    // value in every loaded row.
                    _IsActive = sourceRow.Field<bool>(columnName);
                }
                _IsActive_ORIG = _IsActive;

                // Column: LocationId
                columns.TryGetValue("LocationId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    // For int? columns, a DBNull cell becomes null rather than an exception.
                    _LocationId = sourceRow.Field<int?>(columnName);
                }
                _LocationId_ORIG = _LocationId;

                // Column: RootStateId
                columns.TryGetValue("RootStateId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _RootStateId = sourceRow.Field<int?>(columnName);
                }
                _RootStateId_ORIG = _RootStateId;

                // Column: StateComments
                columns.TryGetValue("StateComments", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    // A DBNull text cell becomes null, which the update builders later turn back
                    // into SQL NULL.
                    _StateComments = sourceRow.Field<string>(columnName);
                }
                _StateComments_ORIG = _StateComments;

                // Column: NeedsAttention
                columns.TryGetValue("NeedsAttention", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _NeedsAttention = sourceRow.Field<bool>(columnName);
                }
                _NeedsAttention_ORIG = _NeedsAttention;

                // Column: AttentionComments
                columns.TryGetValue("AttentionComments", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _AttentionComments = sourceRow.Field<string>(columnName);
                }
                _AttentionComments_ORIG = _AttentionComments;

                // Column: SupervisorInstructions
                columns.TryGetValue("SupervisorInstructions", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _SupervisorInstructions = sourceRow.Field<string>(columnName);
                }
                _SupervisorInstructions_ORIG = _SupervisorInstructions;

                // Column: WorkerComments
                columns.TryGetValue("WorkerComments", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _WorkerComments = sourceRow.Field<string>(columnName);
                }
                _WorkerComments_ORIG = _WorkerComments;

                // Column: SlideGateLeftOpenForPreheat
                columns.TryGetValue("SlideGateLeftOpenForPreheat", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _SlideGateLeftOpenForPreheat = sourceRow.Field<int?>(columnName);
                }
                // After this last column, every current value equals its snapshot, which is why
                // Update(database, where) on a freshly loaded record sends nothing.
                _SlideGateLeftOpenForPreheat_ORIG = _SlideGateLeftOpenForPreheat;
            }
        }

        /// <summary>
        /// Construct a new instance of the table with the data from a DataRow, and the reference to the database.
        /// </summary>
        /// <param name="database">A database to associate this class with.</param>
        /// <param name="sourceRow">The database row to copy the data from</param>.
        public vLadleWOComponents(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string columnName = "";

            // Column resolution is identical to the DataRow-only constructor, including the prefix
            // run search for tables wider than 12 columns.
            Dictionary<string, string> columns = ResolveColumns(sourceRow, aliases);

            if (columns != null)
            {
                // The database is stored first. The column reads below repeat the DataRow-only
                // constructor, so a change to either constructor needs the same change in the
                // other.
                mySQLObject = database;

                // Column: RootId
                columns.TryGetValue("RootId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    // As in the other constructor, Field<int> throws on a DBNull RootId.
                    _RootId = sourceRow.Field<int>(columnName);
                }
                _RootId_ORIG = _RootId;

                // Column: RootName
                columns.TryGetValue("RootName", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _RootName = sourceRow.Field<string>(columnName);
                }
                _RootName_ORIG = _RootName;

                // Column: RootTypeId
                columns.TryGetValue("RootTypeId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _RootTypeId = sourceRow.Field<int>(columnName);
                }
                _RootTypeId_ORIG = _RootTypeId;

                // Column: IsActive
                columns.TryGetValue("IsActive", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _IsActive = sourceRow.Field<bool>(columnName);
                }
                _IsActive_ORIG = _IsActive;

                // Column: LocationId
                columns.TryGetValue("LocationId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    // As in the other constructor, a DBNull LocationId becomes null.
                    _LocationId = sourceRow.Field<int?>(columnName);
                }
                _LocationId_ORIG = _LocationId;

                // Column: RootStateId
                columns.TryGetValue("RootStateId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _RootStateId = sourceRow.Field<int?>(columnName);
                }
                _RootStateId_ORIG = _RootStateId;

                // Column: StateComments
                columns.TryGetValue("StateComments", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _StateComments = sourceRow.Field<string>(columnName);
                }
                _StateComments_ORIG = _StateComments;

                // Column: NeedsAttention
                columns.TryGetValue("NeedsAttention", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _NeedsAttention = sourceRow.Field<bool>(columnName);
                }
                _NeedsAttention_ORIG = _NeedsAttention;

                // Column: AttentionComments
                columns.TryGetValue("AttentionComments", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _AttentionComments = sourceRow.Field<string>(columnName);
                }
                _AttentionComments_ORIG = _AttentionComments;

                // Column: SupervisorInstructions
                columns.TryGetValue("SupervisorInstructions", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _SupervisorInstructions = sourceRow.Field<string>(columnName);
                }
                _SupervisorInstructions_ORIG = _SupervisorInstructions;

                // Column: WorkerComments
                columns.TryGetValue("WorkerComments", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _WorkerComments = sourceRow.Field<string>(columnName);
                }
                _WorkerComments_ORIG = _WorkerComments;

                // Column: SlideGateLeftOpenForPreheat
                columns.TryGetValue("SlideGateLeftOpenForPreheat", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    // Direct field writes keep every flag false here too, so the loaded record
                    // starts clean but is bound to the given database.
                    _SlideGateLeftOpenForPreheat = sourceRow.Field<int?>(columnName);
                }
                _SlideGateLeftOpenForPreheat_ORIG = _SlideGateLeftOpenForPreheat;
            }
        }

        #endregion

        #region Static methods
        /// <summary>
        /// Selects one record from the table and fills this instance with the resulting data.
        /// </summary>
        /// <param name="database">The database instance belonging to the data table.</param>
        public static vLadleWOComponents SelectOne(Database database)
        {
            vLadleWOComponents model = null;

            // The query has no WHERE or ORDER BY, so the record returned is simply the first row
            // the view yields. An empty view returns null.
            string sqlCommand = @"SELECT * FROM vLadleWOComponents";
            DataTable results = database.ExecuteSelect(sqlCommand);

            if (results.Rows.Count > 0)
            {
                // The row is loaded without aliases, and the database is attached afterwards so
                // the parameterless CRUD overloads work on the result.
                model = new vLadleWOComponents(results.Rows[0]);
                model.mySQLObject = database;
            }
            
            return model;
        }

        /// <summary>
        /// Selects the max value from the table and fills this instance with the resulting data.
        /// </summary>
        public static void SelectMax()
        {
        }

        /// <summary>
        /// Selects many records from the table and fills this instance with the resulting data.
        /// </summary>
        /// <param name="database">The database instance belonging to the data table.</param>
        /// <param name="where">The WHERE portion of a SQL statement, not including the WHERE keyword.</param>
        /// <param name="orderBy">"orderBy" should be column-names separated by commas, with no ORDER BY
        /// keywords in the string, otherwise a blank string for no order by</param>
        /// <param name="rowCount">The maximum number of rows to return, 0 means return all rows.</param>
        public static List<vLadleWOComponents> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            // An empty list, never null, is returned when nothing matches.
            List<vLadleWOComponents> rowList = new List<vLadleWOComponents>();
            string sqlCommand = "";

            // rowCount and where select one of four query shapes. For example, rowCount 5, where
            // "IsActive = 1" and orderBy "RootName" give SELECT TOP 5 * FROM vLadleWOComponents
            // WHERE IsActive = 1 ORDER BY RootName. A rowCount of 0 or less omits TOP.
            if (rowCount > 0)
            {
                // where and orderBy are read through Length and pasted in as given, so passing
                // null for either throws NullReferenceException; an empty string means no filter
                // or ordering.
                if (where.Length > 0)
                {
                    sqlCommand = String.Format("SELECT TOP {0} * FROM vLadleWOComponents WHERE {1}", rowCount, where);
                }
                else
                {
                    sqlCommand = String.Format("SELECT TOP {0} * FROM vLadleWOComponents", rowCount);
                }
            }
            else
            {
                if (where.Length > 0)
                {
                    sqlCommand = String.Format("SELECT * FROM vLadleWOComponents WHERE {0}", where);
                }
                else
                {
                    sqlCommand = String.Format("SELECT * FROM vLadleWOComponents");
                }
            }

            if (orderBy.Length > 0)
            {
                // ORDER BY is appended after any WHERE text, so the where argument must not carry
                // its own ORDER BY.
                sqlCommand += String.Format(" ORDER BY {0}", orderBy);
            }

            DataTable results = database.ExecuteSelect(sqlCommand);
            foreach (DataRow row in results.Rows)
            {
                // Each row is loaded without aliases and bound to the same database that ran the
                // query.
                vLadleWOComponents model = new vLadleWOComponents(row);
                model.mySQLObject = database;
                rowList.Add(model);
            }

            return rowList;
        }
        #endregion


        #region Public CRUD methods
        /// <summary>
        /// Generates the insert portion of a sql string which can then be appended
        /// with a where statement for where you're trying to inserting rows.
        /// </summary>
        public string CreateInsert()
        {
            // Create the insert line
            string sqlCommand = @"INSERT INTO vLadleWOComponents";
            // The column list and the value list are built side by side in the same order, so
            // position n of each refers to the same column.
            string columns = @"(";
            string values = " VALUES (";

            // separator is empty until the first flagged column and a comma afterwards; its length
            // at the end also tells whether anything was added.
            string separator = "";

            // Only flagged columns appear, so any column never assigned is left out of the
            // statement. For example, setting RootId to 7 and IsActive to true gives INSERT INTO
            // vLadleWOComponents(RootId,IsActive) VALUES (7,1).
            if (this.RootIdDirty)
            {
                columns += String.Format("{0}RootId", separator);
                values += String.Format("{0}{1}", separator, this._RootId);
                separator = ",";
            }

            if (this.RootNameDirty)
            {
                columns += String.Format("{0}RootName", separator);
                String holdRootName = this.RootName;
                // Single quotes are doubled before the text is wrapped in quotes, so O'Neil is
                // written as 'O''Neil'.
                holdRootName = holdRootName.Replace("'", "''");
                values += String.Format("{0}'{1}'", separator, holdRootName);
                separator = ",";
            }

            if (this.RootTypeIdDirty)
            {
                columns += String.Format("{0}RootTypeId", separator);
                values += String.Format("{0}{1}", separator, this._RootTypeId);
                separator = ",";
            }

            if (this.IsActiveDirty)
            {
                columns += String.Format("{0}IsActive", separator);
                // The bool is written as 1 or 0, because the literals true and false would not
                // form a numeric value.
                values += String.Format("{0}{1}", separator, this._IsActive ? 1 : 0);
                separator = ",";
            }

            if (this.LocationIdDirty)
            {
                columns += String.Format("{0}LocationId", separator);
                // A null id is written as the bare word null; formatting it through {1} would
                // produce an empty slot and leave a dangling comma.
                if(this._LocationId == null)
                {
                    values += String.Format("{0}null", separator);
                }
                else
                {
                    values += String.Format("{0}{1}", separator, this._LocationId);
                }
                separator = ",";
            }

            if (this.RootStateIdDirty)
            {
                columns += String.Format("{0}RootStateId", separator);
                if(this._RootStateId == null)
                {
                    values += String.Format("{0}null", separator);
                }
                else
                {
                    values += String.Format("{0}{1}", separator, this._RootStateId);
                }
                separator = ",";
            }

            if (this.StateCommentsDirty)
            {
                columns += String.Format("{0}StateComments", separator);
                String holdStateComments = this.StateComments;
                // The ?. keeps a null comment null, so the next line can emit null rather than
                // quoting an empty string.
                holdStateComments = holdStateComments?.Replace("'", "''");
                values += holdStateComments == null ? String.Format("{0}null", separator) : String.Format("{0}'{1}'", separator, holdStateComments);
                separator = ",";
            }

            if (this.NeedsAttentionDirty)
            {
                columns += String.Format("{0}NeedsAttention", separator);
                values += String.Format("{0}{1}", separator, this._NeedsAttention ? 1 : 0);
                separator = ",";
            }

            if (this.AttentionCommentsDirty)
            {
                columns += String.Format("{0}AttentionComments", separator);
                String holdAttentionComments = this.AttentionComments;
                holdAttentionComments = holdAttentionComments?.Replace("'", "''");
                values += holdAttentionComments == null ? String.Format("{0}null", separator) : String.Format("{0}'{1}'", separator, holdAttentionComments);
                separator = ",";
            }

            if (this.SupervisorInstructionsDirty)
            {
                columns += String.Format("{0}SupervisorInstructions", separator);
                String holdSupervisorInstructions = this.SupervisorInstructions;
                holdSupervisorInstructions = holdSupervisorInstructions?.Replace("'", "''");
                values += holdSupervisorInstructions == null ? String.Format("{0}null", separator) : String.Format("{0}'{1}'", separator, holdSupervisorInstructions);
                separator = ",";
            }

            if (this.WorkerCommentsDirty)
            {
                columns += String.Format("{0}WorkerComments", separator);
                String holdWorkerComments = this.WorkerComments;
                holdWorkerComments = holdWorkerComments?.Replace("'", "''");
                values += holdWorkerComments == null ? String.Format("{0}null", separator) : String.Format("{0}'{1}'", separator, holdWorkerComments);
                separator = ",";
            }

            if (this.SlideGateLeftOpenForPreheatDirty)
            {
                columns += String.Format("{0}SlideGateLeftOpenForPreheat", separator);
                if(this._SlideGateLeftOpenForPreheat == null)
                {
                    values += String.Format("{0}null", separator);
                }
                else
                {
                    values += String.Format("{0}{1}", separator, this._SlideGateLeftOpenForPreheat);
                }
                separator = ",";
            }


            // With no flagged column, an empty string is returned instead of an INSERT with empty
            // lists, and Insert treats that as nothing to do.
            if (separator.Length == 0) return "";
            sqlCommand += columns;
            sqlCommand += ")";
            sqlCommand += values;
            sqlCommand += ")";

            return sqlCommand;
        }

        /// <summary>
        /// Perfoms an insert into the database.  Depending on if the table is Identity 
        ///                 will either return the Identity or the success of the update.
        /// </summary>
        /// <param name="database">The database object.</param>
        public InsertResults Insert(Database database)
        {
        
            InsertResults results = null;

            string sqlCommand = CreateInsert();

            // When CreateInsert returns nothing, no call is made and null is returned, so callers
            // must handle a null result.
            if (sqlCommand.Length > 0)
            {
                results = database.ExecuteInsert(sqlCommand);

                if (results != null)
                {
                    // Flags are cleared and snapshots refreshed only when the insert reports
                    // affected rows. On a zero count or a null result, everything stays flagged,
                    // so the same statement can be built and sent again.
                    if (results.RowCount > 0)
                    {
                        // Clear the dirty flag.
                        this.dirty = false;
                        RootIdDirty = false;
                        RootNameDirty = false;
                        RootTypeIdDirty = false;
                        IsActiveDirty = false;
                        LocationIdDirty = false;
                        RootStateIdDirty = false;
                        StateCommentsDirty = false;
                        NeedsAttentionDirty = false;
                        AttentionCommentsDirty = false;
                        SupervisorInstructionsDirty = false;
                        WorkerCommentsDirty = false;
                        SlideGateLeftOpenForPreheatDirty = false;
                        _RootId_ORIG = _RootId;
                        _RootName_ORIG = _RootName;
                        _RootTypeId_ORIG = _RootTypeId;
                        _IsActive_ORIG = _IsActive;
                        _LocationId_ORIG = _LocationId;
                        _RootStateId_ORIG = _RootStateId;
                        _StateComments_ORIG = _StateComments;
                        _NeedsAttention_ORIG = _NeedsAttention;
                        _AttentionComments_ORIG = _AttentionComments;
                        _SupervisorInstructions_ORIG = _SupervisorInstructions;
                        _WorkerComments_ORIG = _WorkerComments;
                        _SlideGateLeftOpenForPreheat_ORIG = _SlideGateLeftOpenForPreheat;
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Inserts this instance into the database. Only applies to Identity
        ///                 columns.  The Identity will either return the Identity from an Identity
        ///                 column or a new GUID into the database based
        ///                 on what needs to be done.
        /// </summary>
        public InsertResults Insert()
        {
            
            InsertResults results = null;

            // Throws when no database is stored, whereas Insert(database) returns null when there
            // is nothing to insert.
            if (this.mySQLObject != null)
            {
                results = Insert(this.mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }

            return results;
        }

        /// <summary>
        /// Generates an update statement for the columns that have changed.
        /// </summary>
        public string CreateUpdate()
        {
            // Set the update chunk to an empty string in the event
            // not data has been changed.
            string sqlCommand = "";
            
            // A record whose dirty flag is false skips the builder entirely and falls through to
            // the empty return.
            if (this.dirty == true)
            {
                // Set the dirty flag to false.  This way if the update fails the operation
                // can be retied
                this.dirty = false;
                string separator = "";
                string updateData = "";

                // The statement has no WHERE clause, so when UpdateNoWhereClause executes it, it
                // applies to every row the view exposes.
                sqlCommand = @"UPDATE vLadleWOComponents SET ";

                if (this.RootIdDirty)
                {
                    // Each flagged column sets dirty back to true, so after all the checks dirty
                    // is true exactly when at least one SET item was added. For example, with only
                    // IsActive flagged and true, the result is UPDATE vLadleWOComponents SET
                    // IsActive = 1.
                    dirty = true;
                    updateData = String.Format("{0}RootId = {1}", separator, this._RootId);
                    separator = ",";
                    sqlCommand += updateData;
                }

                if (this.RootNameDirty)
                {
                    dirty = true;
                    // A RootName still equal to Constants.UNDEFINEDSTRING, its starting value, is
                    // sent as NULL; any other value is quoted with its single quotes doubled.
                    if(this._RootName == Constants.UNDEFINEDSTRING)
                    {
                        updateData = String.Format("{0}RootName = NULL", separator, this._RootName);
                    }
                    else
                    {
                        String holdRootName = this.RootName;
                        holdRootName = holdRootName.Replace("'", "''");
                        updateData = String.Format("{0}RootName = '{1}'", separator, holdRootName);
                    }
                    separator = ",";
                    sqlCommand += updateData;
                }

                if (this.RootTypeIdDirty)
                {
                    dirty = true;
                    updateData = String.Format("{0}RootTypeId = {1}", separator, this._RootTypeId);
                    separator = ",";
                    sqlCommand += updateData;
                }

                if (this.IsActiveDirty)
                {
                    dirty = true;
                    updateData = String.Format("{0}IsActive = {1}", separator, this._IsActive ? 1 : 0);
                    separator = ",";
                    sqlCommand += updateData;
                }

                if (this.LocationIdDirty)
                {
                    dirty = true;
                    // A null LocationId is sent as NULL, and any other value as a bare number.
                    if(this._LocationId == null)
                    {
                        updateData = String.Format("{0}LocationId = NULL", separator, this._LocationId);
                    }
                    else
                    {
                        updateData = String.Format("{0}LocationId = {1}", separator, this._LocationId);
                    }
                    separator = ",";
                    sqlCommand += updateData;
                }

                if (this.RootStateIdDirty)
                {
                    dirty = true;
                    if(this._RootStateId == null)
                    {
                        updateData = String.Format("{0}RootStateId = NULL", separator, this._RootStateId);
                    }
                    else
                    {
                        updateData = String.Format("{0}RootStateId = {1}", separator, this._RootStateId);
                    }
                    separator = ",";
                    sqlCommand += updateData;
                }

                if (this.StateCommentsDirty)
                {
                    dirty = true;
                    // For the comment and instruction columns, null rather than a sentinel selects
                    // NULL; a non-null value has its single quotes doubled before quoting.
                    if(this._StateComments == null)
                    {
                        updateData = String.Format("{0}StateComments = NULL", separator, this._StateComments);
                    }
                    else
                    {
                        String holdStateComments = this.StateComments;
                        holdStateComments = holdStateComments.Replace("'", "''");
                        updateData = String.Format("{0}StateComments = '{1}'", separator, holdStateComments);
                    }
                    separator = ",";
                    sqlCommand += updateData;
                }

                if (this.NeedsAttentionDirty)
                {
                    dirty = true;
                    // The bool flag is written as 1 or 0, matching CreateInsert.
                    updateData = String.Format("{0}NeedsAttention = {1}", separator, this._NeedsAttention ? 1 : 0);
                    separator = ",";
                    sqlCommand += updateData;
                }

                if (this.AttentionCommentsDirty)
                {
                    dirty = true;
                    if(this._AttentionComments == null)
                    {
                        updateData = String.Format("{0}AttentionComments = NULL", separator, this._AttentionComments);
                    }
                    else
                    {
                        String holdAttentionComments = this.AttentionComments;
                        holdAttentionComments = holdAttentionComments.Replace("'", "''");
                        updateData = String.Format("{0}AttentionComments = '{1}'", separator, holdAttentionComments);
                    }
                    separator = ",";
                    sqlCommand += updateData;
                }

                if (this.SupervisorInstructionsDirty)
                {
                    dirty = true;
                    if(this._SupervisorInstructions == null)
                    {
                        updateData = String.Format("{0}SupervisorInstructions = NULL", separator, this._SupervisorInstructions);
                    }
                    else
                    {
                        String holdSupervisorInstructions = this.SupervisorInstructions;
                        holdSupervisorInstructions = holdSupervisorInstructions.Replace("'", "''");
                        updateData = String.Format("{0}SupervisorInstructions = '{1}'", separator, holdSupervisorInstructions);
                    }
                    separator = ",";
                    sqlCommand += updateData;
                }

                if (this.WorkerCommentsDirty)
                {
                    dirty = true;
                    if(this._WorkerComments == null)
                    {
                        updateData = String.Format("{0}WorkerComments = NULL", separator, this._WorkerComments);
                    }
                    else
                    {
                        String holdWorkerComments = this.WorkerComments;
                        holdWorkerComments = holdWorkerComments.Replace("'", "''");
                        updateData = String.Format("{0}WorkerComments = '{1}'", separator, holdWorkerComments);
                    }
                    separator = ",";
                    sqlCommand += updateData;
                }

                if (this.SlideGateLeftOpenForPreheatDirty)
                {
                    dirty = true;
                    // The last nullable column follows the same NULL-or-number rule as LocationId.
                    if(this._SlideGateLeftOpenForPreheat == null)
                    {
                        updateData = String.Format("{0}SlideGateLeftOpenForPreheat = NULL", separator, this._SlideGateLeftOpenForPreheat);
                    }
                    else
                    {
                        updateData = String.Format("{0}SlideGateLeftOpenForPreheat = {1}", separator, this._SlideGateLeftOpenForPreheat);
                    }
                    separator = ",";
                    sqlCommand += updateData;
                }
                
            }

            // If the object hasn't changed we don't want to perform
            // an unnecssary update.
            if (!dirty)
            {
                // If dirty was true on entry but no column flag was set, dirty is now false and an
                // empty string comes back. That call also leaves the record clean.
                sqlCommand = "";
            }

            return sqlCommand;
        }

        /// <summary>
        /// Updates this object into the database.
        /// </summary>
        /// <param name="database">The database object.</param>
        public bool UpdateNoWhereClause(Database database)
        {
            // Starts true, so a record with nothing to write reports success without touching the
            // database.
            bool results = true;

            // Update Chunk
            // This variable stores the majority of the sql
            // statement.
            string sqlCommand = CreateUpdate();
                        
            if (sqlCommand.Length > 0)
            {
                // Update the database
                results = database.ExecuteUpdate(sqlCommand) > 0;

                // Success means at least one row was affected; only then are the column flags
                // cleared and the snapshots refreshed. On failure, CreateUpdate has left dirty
                // true and every column flag is still set, so calling again rebuilds the same
                // statement.
                if (results)
                {
                    // Clear the dirty flag.
                    this.dirty = false;
                    RootIdDirty = false;
                    RootNameDirty = false;
                    RootTypeIdDirty = false;
                    IsActiveDirty = false;
                    LocationIdDirty = false;
                    RootStateIdDirty = false;
                    StateCommentsDirty = false;
                    NeedsAttentionDirty = false;
                    AttentionCommentsDirty = false;
                    SupervisorInstructionsDirty = false;
                    WorkerCommentsDirty = false;
                    SlideGateLeftOpenForPreheatDirty = false;
                    _RootId_ORIG = _RootId;
                    _RootName_ORIG = _RootName;
                    _RootTypeId_ORIG = _RootTypeId;
                    _IsActive_ORIG = _IsActive;
                    _LocationId_ORIG = _LocationId;
                    _RootStateId_ORIG = _RootStateId;
                    _StateComments_ORIG = _StateComments;
                    _NeedsAttention_ORIG = _NeedsAttention;
                    _AttentionComments_ORIG = _AttentionComments;
                    _SupervisorInstructions_ORIG = _SupervisorInstructions;
                    _WorkerComments_ORIG = _WorkerComments;
                    _SlideGateLeftOpenForPreheat_ORIG = _SlideGateLeftOpenForPreheat;
                }
            }

            return results;
        }
        
        /// <summary>
        /// Updates this object into the database.
        /// </summary>
        public bool UpdateNoWhereClause()
        {
            bool results = false;

            if (this.mySQLObject != null)
            {
                // Delegates to the overload above with the stored database, or throws if none was
                // stored.
                results = UpdateNoWhereClause(this.mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }

            return results;
        }

        /// <summary> 
        /// Updates vLadleWOComponents that matches the where clause
        /// using the data in this object.
        /// </summary>
        /// <param name="database">The database object.</param>
        /// <param name="where">The WHERE portion of a SQL statement, not including the WHERE keyword.</param>
        public bool Update(Database database, string where)
        {
            // Starts true, so when no column differs from its snapshot nothing is executed and
            // true is returned.
            bool result = true;
            string separator = "";
            string updateData = "";
            string sqlCommand = "UPDATE vLadleWOComponents SET ";

            // Changes are found by comparing each value with its _ORIG snapshot rather than by the
            // dirty flags. For example, RootId loaded as 4 and set to 9 gives RootId = 9, but
            // setting it back to 4 leaves RootId out.
            if (this._RootId != this._RootId_ORIG)
            {
                updateData = String.Format("{0}RootId = {1}", separator, this._RootId);
                separator = ",";
                sqlCommand += updateData;
            }

            // String != compares text content, so assigning an identical string adds no SET item.
            if (this._RootName != this._RootName_ORIG)
            {
                String holdRootName = this.RootName;
                holdRootName = holdRootName.Replace("'", "''");
                updateData = String.Format("{0}RootName = '{1}'", separator, holdRootName);
                separator = ",";
                sqlCommand += updateData;
            }

            if (this._RootTypeId != this._RootTypeId_ORIG)
            {
                updateData = String.Format("{0}RootTypeId = {1}", separator, this._RootTypeId);
                separator = ",";
                sqlCommand += updateData;
            }

            if (this._IsActive != this._IsActive_ORIG)
            {
                updateData = String.Format("{0}IsActive = {1}", separator, this._IsActive ? 1 : 0);
                separator = ",";
                sqlCommand += updateData;
            }

            // Comparing int? values treats null and a number as different, so changing 5 to null
            // yields LocationId = NULL.
            if (this._LocationId != this._LocationId_ORIG)
            {
                if (this._LocationId == null)
                {
                    updateData = String.Format("{0}LocationId = NULL", separator);
                }
                else
                {
                    updateData = String.Format("{0}LocationId = {1}", separator, this._LocationId);
                }
                separator = ",";
                sqlCommand += updateData;
            }

            if (this._RootStateId != this._RootStateId_ORIG)
            {
                if (this._RootStateId == null)
                {
                    updateData = String.Format("{0}RootStateId = NULL", separator);
                }
                else
                {
                    updateData = String.Format("{0}RootStateId = {1}", separator, this._RootStateId);
                }
                separator = ",";
                sqlCommand += updateData;
            }

            if (this._StateComments != this._StateComments_ORIG)
            {
                String holdStateComments = this.StateComments;
                // The ?. keeps null as null, so the next line chooses NULL instead of a quoted
                // empty string.
                holdStateComments = holdStateComments?.Replace("'", "''");
                updateData = holdStateComments == null ? String.Format("{0}StateComments = NULL", separator) : String.Format("{0}StateComments = '{1}'", separator, holdStateComments);
                separator = ",";
                sqlCommand += updateData;
            }

            if (this._NeedsAttention != this._NeedsAttention_ORIG)
            {
                updateData = String.Format("{0}NeedsAttention = {1}", separator, this._NeedsAttention ? 1 : 0);
                separator = ",";
                sqlCommand += updateData;
            }

            if (this._AttentionComments != this._AttentionComments_ORIG)
            {
                String holdAttentionComments = this.AttentionComments;
                holdAttentionComments = holdAttentionComments?.Replace("'", "''");
                updateData = holdAttentionComments == null ? String.Format("{0}AttentionComments = NULL", separator) : String.Format("{0}AttentionComments = '{1}'", separator, holdAttentionComments);
                separator = ",";
                sqlCommand += updateData;
            }

            if (this._SupervisorInstructions != this._SupervisorInstructions_ORIG)
            {
                String holdSupervisorInstructions = this.SupervisorInstructions;
                holdSupervisorInstructions = holdSupervisorInstructions?.Replace("'", "''");
                updateData = holdSupervisorInstructions == null ? String.Format("{0}SupervisorInstructions = NULL", separator) : String.Format("{0}SupervisorInstructions = '{1}'", separator, holdSupervisorInstructions);
                separator = ",";
                sqlCommand += updateData;
            }

            if (this._WorkerComments != this._WorkerComments_ORIG)
            {
                String holdWorkerComments = this.WorkerComments;
                holdWorkerComments = holdWorkerComments?.Replace("'", "''");
                updateData = holdWorkerComments == null ? String.Format("{0}WorkerComments = NULL", separator) : String.Format("{0}WorkerComments = '{1}'", separator, holdWorkerComments);
                separator = ",";
                sqlCommand += updateData;
            }

            if (this._SlideGateLeftOpenForPreheat != this._SlideGateLeftOpenForPreheat_ORIG)
            {
                if (this._SlideGateLeftOpenForPreheat == null)
                {
                    updateData = String.Format("{0}SlideGateLeftOpenForPreheat = NULL", separator);
                }
                else
                {
                    updateData = String.Format("{0}SlideGateLeftOpenForPreheat = {1}", separator, this._SlideGateLeftOpenForPreheat);
                }
                separator = ",";
                sqlCommand += updateData;
            }


            // The where text is appended after WHERE exactly as given; the separator check below
            // still decides whether anything is sent.
            sqlCommand += " WHERE " + where;

            if (separator.Length > 0)
            {
                // Neither the flags nor the snapshots are touched after this write, so the same
                // differences remain and a later call sends them again.
                result = database.ExecuteUpdate(sqlCommand) > 0;
            }

            return result;
        }

        /// <summary>
        /// Same as an Upsert – means, “Update, else Insert.”
        ///                 This function will first try an Update; if no rows are affected, it presumes
        ///                 that the record does not exist yet and will do an Insert. This method may
        ///                 return either the Identity of the row that was inserted or the number of
        ///                 rows that were updated, depending on the method used.
        /// </summary>
        /// <param name="database">The database object.</param>
        public InsertResults InsertOrUpdateNoWhereClause(Database database)
        {
            InsertResults results = null;

            // We're going to assume an insert
            bool insert = true; 

            // Whether to insert is decided by counting every row of the view, not by any key of
            // this record. A count of zero leads to Insert, and any other count to
            // UpdateNoWhereClause, which updates all rows.
            string sqlCommand = string.Format(@"SELECT COUNT(*) FROM vLadleWOComponents ");

            DataTable result = database.ExecuteSelect(sqlCommand);
            // If the count query returns no rows at all, insert stays true and the record is
            // inserted.
            if (result.Rows.Count > 0)
            {
                int rowCount = Convert.ToInt32(result.Rows[0][0]);
                insert = rowCount == 0;
            }

            // If we're inserting
            if (insert)
            {
                // On success, Insert has already cleared the column flags and refreshed the
                // snapshots; the dirty assignment below repeats that only for the record-wide
                // flag.
                results = Insert(database);
                if (results != null) results.IdentityValid();
                if (results != null)
                {
                    if (results.RowCount > 0)
                    {
                        // Clear the dirty flag.
                        this.dirty = false;
                    }
                }
            }
            else
            {
                // UpdateNoWhereClause also returns true when nothing had changed, so a clean
                // record in a non-empty view gets InsertResults(1) without anything being written.
                if (UpdateNoWhereClause(database))
                {
                    results = new InsertResults(1);

                    // Clear the dirty flag.
                    this.dirty = false;
                }
                else
                {
                    // A failed update leaves dirty and the column flags raised, so the same call
                    // can be repeated.
                    results = new InsertResults(0);
                }
            }

            return results;
        }
        
        /// <summary>
        /// Same as an Upsert – means, “Update, else Insert.”
        ///                 This function will first try an Update; if no rows are affected, it presumes
        ///                 that the record does not exist yet and will do an Insert. This method may
        ///                 return either the Identity of the row that was inserted or the number of
        ///                 rows that were updated, depending on the method used.
        /// </summary>
        public InsertResults InsertOrUpdateNoWhereClause()
        {
            InsertResults results = null;

            if (this.mySQLObject != null)
            {
                // Delegates with the stored database; without one the call throws instead of
                // returning null.
                results = InsertOrUpdateNoWhereClause(this.mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }

            return results;
        }
        
        /// <summary>
        /// Generates a where clause based on the unique keys and the current data.
        /// </summary>
        public string CreateDelete()
        {
            string sqlCommand = "DELETE FROM vLadleWOComponents ";

            string where = "";

            if (where.Length == 0)
            {
                throw new Exception("No unique key exists for this table.  Cannot call CreateDelete");
            }

            return sqlCommand;

        }

    
        /// <summary>
        /// Deletes this instance utilizing the unique keys from the database.
        /// </summary>
        /// <param name="database">The database object.</param>
        public bool DeleteNoWhereClause(Database database)
        {
            bool results = true;

            string sqlCommand = CreateDelete();
            if (sqlCommand.Length > 0)
            {
                // Update the database and check for success.
                results = database.ExecuteDelete(sqlCommand) > 0;
            }

            return results;
        }
        
        /// <summary>
        /// Deletes this instance utilizing the unique keys from the database.
        /// </summary>
        public bool DeleteNoWhereClause()
        {
            bool results = false;

            if (this.mySQLObject != null)
            {
                results = DeleteNoWhereClause(this.mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }

            return results;
        }

        /// <summary>
        /// Delete records from database that match a where clause.
        /// </summary>
        /// <param name="database">The database object.</param>
        /// <param name="where">The WHERE portion of a SQL statement, not including the WHERE keyword.</param>
        public static bool Delete(Database database, string where)
        {
            bool results = true;

            // vLadleWOComponents DELETE
            string sqlCommand = String.Format("DELETE FROM vLadleWOComponents WHERE {0}", where);
            
            if (sqlCommand.Length > 0)
            {
                // Update the database and check for success.
                results = database.ExecuteDelete(sqlCommand) > 0;
            }

            return results;
        }
        
        /// <summary>
        /// Delete records from database that match a where clause.
        /// </summary>
        /// <param name="where">The WHERE portion of a SQL statement, not including the WHERE keyword.</param>
        public bool Delete(string where)
        {
            bool results = false;

            // Although this is an instance method, it deletes by the where text alone, not by this
            // record's values, using the stored database.
            if (this.mySQLObject != null)
            {
                results = Delete(this.mySQLObject, where);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }

            return results;
        }
        #endregion


        #region Public column string lengths
        /// <summary>
        /// This 50 equals the argument passed to Left in the RootName setter.
        /// </summary>
        public static readonly int RootNameMaxLength = 50;
        /// <summary>
        /// These -1 values mirror the Left(-1) calls in the StateComments, AttentionComments,
        /// SupervisorInstructions and WorkerComments setters.
        /// </summary>
        public static readonly int StateCommentsMaxLength = -1;
        public static readonly int AttentionCommentsMaxLength = -1;
        public static readonly int SupervisorInstructionsMaxLength = -1;
        public static readonly int WorkerCommentsMaxLength = -1;
        #endregion
    }
}
