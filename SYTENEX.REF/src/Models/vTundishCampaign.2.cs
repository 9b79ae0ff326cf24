/*
 * Maps one row of vTundishCampaign onto an object with fourteen typed fields, and reads and writes
 * that table with SQL text built by string concatenation. Each field keeps a current value, a
 * _ORIG snapshot and its own dirty flag. Property setters change the value and raise the flags.
 * The row and copy constructors set the snapshot without raising any flag, and a successful Insert
 * or UpdateNoWhereClause clears the flags and refreshes the snapshot. Rows enter through SelectOne
 * or SelectMany, whose rows pass through ResolveColumns and GetAlias to find each field's column.
 * CreateInsert and CreateUpdate emit only flagged columns, while Update(database, where) emits
 * only columns that differ from the snapshot; the parameterless overloads route through the stored
 * database object and throw when there is none.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using CommonLibrary;

namespace SYTENEX.REF.Models
{
    public class vTundishCampaign
    {
        /// <summary>
        /// Gets a value indicating whether the record is dirty.
        /// </summary>
        private bool Dirty
        {
            // Reports the record-wide flag. It is true after any setter runs and false again after
            // ResetRecord, a successful Insert, UpdateNoWhereClause or
            // InsertOrUpdateNoWhereClause, or a CreateUpdate call that finds no column flag set.
            get { return dirty; }
        }
        /// <summary>
        /// Gets or sets a value indicating whether [mark for delete].
        /// </summary>
        private bool MarkForDelete
        {
            // The setter stores the flag without raising dirty or any column flag. ResetRecord
            // clears it along with the other state.
            get { return markForDelete; }
            set { markForDelete = value; }
        }
        /// <summary>
        /// Gets or sets the root unique identifier.
        /// </summary>
        public int RootId
        {
            get { return _RootId; }
            set
            {
                _RootId = value;
                // Both flags are raised even when the new value equals the current one, so
                // CreateInsert and CreateUpdate will still send the column. Update(database,
                // where) instead compares with the snapshot and would skip such a value.
                dirty = true;
                RootIdDirty = true;
            }
        }
        /// <summary>
        /// Gets or sets the task unique identifier.
        /// </summary>
        public int TaskId
        {
            get { return _TaskId; }
            set
            {
                _TaskId = value;
                dirty = true;
                TaskIdDirty = true;
            }
        }
        /// <summary>
        /// Gets or sets the name of the root.
        /// </summary>
        public string RootName
        {
            get { return _RootName; }
            set
            {
            // The value is passed through Left with 50, the same number held in RootNameMaxLength.
            // What the builders later quote is the stored field, not the raw argument.
            _RootName = value.Left(50);
                dirty = true;
                RootNameDirty = true;
            }
        }
        /// <summary>
        /// Per-column flag read by CreateInsert and CreateUpdate. The row and copy constructors
        /// leave it false, so loaded values are not resent until a setter runs.
        /// </summary>
        private bool RootNameDirty;
        /// <summary>
        /// Gets or sets the component type identifier.
        /// </summary>
        public int? ComponentTypeId
        {
            get { return _ComponentTypeId; }
            set
            {
                // Null is accepted here. It reaches SQL as the null literal in CreateInsert and as
                // NULL in both update builders.
                _ComponentTypeId = value;
                dirty = true;
                ComponentTypeIdDirty = true;
            }
        }
        /// <summary>
        /// Gets or sets the name of the component type.
        /// </summary>
        public string ComponentTypeName
        {
            get { return _ComponentTypeName; }
            set
            {
            // Same Left call with 50 as RootName, matching ComponentTypeNameMaxLength; the string
            // is stored and sent exactly as Left returns it.
            _ComponentTypeName = value.Left(50);
                dirty = true;
                ComponentTypeNameDirty = true;
            }
        }
        private bool ComponentTypeNameDirty;
        /// <summary>
        /// Gets or sets the name of the part.
        /// </summary>
        public string PartName
        {
            get { return _PartName; }
            set
            {
            // Left with 50, matching PartNameMaxLength; the per-column flag is raised even when
            // the stored text is unchanged.
            _PartName = value.Left(50);
                dirty = true;
                PartNameDirty = true;
            }
        }
        private bool PartNameDirty;
        /// <summary>
        /// Gets or sets the name of the vendor.
        /// </summary>
        public string VendorName
        {
            get { return _VendorName; }
            set
            {
            // Left with 50, matching VendorNameMaxLength, followed by the same two flag writes as
            // every other setter.
            _VendorName = value.Left(50);
                dirty = true;
                VendorNameDirty = true;
            }
        }
        private bool VendorNameDirty;
        /// <summary>
        /// Gets or sets the install time.
        /// </summary>
        public DateTime? InstallTime
        {
            get { return _InstallTime; }
            set
            {
                // Stored as given. The builders write it with only three fractional digits and no
                // offset, so digits below a millisecond and any time zone information do not reach
                // the SQL text.
                _InstallTime = value;
                dirty = true;
                InstallTimeDirty = true;
            }
        }
        /// <summary>
        /// Gets or sets the install worker identifier.
        /// </summary>
        public string InstallWorkerId
        {
            get { return _InstallWorkerId; }
            set
            {
            // Passed through Left with -1, the value also held in InstallWorkerIdMaxLength.
            // RemoveWorkerId, Metrics and Workers use the same -1.
            _InstallWorkerId = value.Left(-1);
                dirty = true;
                InstallWorkerIdDirty = true;
            }
        }
        /// <summary>
        /// Gets or sets the remove time.
        /// </summary>
        public DateTime? RemoveTime
        {
            get { return _RemoveTime; }
            set
            {
                // Treated like InstallTime: null becomes NULL in the builders, and a value is
                // formatted to milliseconds in invariant culture.
                _RemoveTime = value;
                dirty = true;
                RemoveTimeDirty = true;
            }
        }
        /// <summary>
        /// Gets or sets the remove worker identifier.
        /// </summary>
        public string RemoveWorkerId
        {
            get { return _RemoveWorkerId; }
            set
            {
            // Left with -1, matching RemoveWorkerIdMaxLength, followed by the usual record and
            // column flags.
            _RemoveWorkerId = value.Left(-1);
                dirty = true;
                RemoveWorkerIdDirty = true;
            }
        }
        /// <summary>
        /// Gets or sets the last event.
        /// </summary>
        public string LastEvent
        {
            get { return _LastEvent; }
            set
            {
            // Left with 50, matching LastEventMaxLength; the other string setters follow the same
            // pattern.
            _LastEvent = value.Left(50);
                dirty = true;
                LastEventDirty = true;
            }
        }
        /// <summary>
        /// Gets or sets the metrics.
        /// </summary>
        public string Metrics
        {
            get { return _Metrics; }
            set
            {
            // Left with -1, matching MetricsMaxLength. Quotes inside the text are doubled only
            // later, when a statement is built.
            _Metrics = value.Left(-1);
                dirty = true;
                MetricsDirty = true;
            }
        }
        /// <summary>
        /// Gets or sets the workers.
        /// </summary>
        public string Workers
        {
            get { return _Workers; }
            set
            {
            // Left with -1, matching WorkersMaxLength; this is the last column in ColumnNames
            // order and in every statement builder.
            _Workers = value.Left(-1);
                dirty = true;
                WorkersDirty = true;
            }
        }
        /// <summary>
        /// Resets the record returning the record to the last save point
        /// </summary>
        public void ResetRecord()
        {
            // Restores each value from its snapshot, which the constructors and a successful
            // Insert or UpdateNoWhereClause wrote. Edits made since then are lost, and the stored
            // database object is left untouched.
            _RootId = _RootId_ORIG;
            RootIdDirty = false;

            _TaskId = _TaskId_ORIG;
            TaskIdDirty = false;

            _RootName = _RootName_ORIG;
            RootNameDirty = false;

            _ComponentTypeId = _ComponentTypeId_ORIG;
            ComponentTypeIdDirty = false;

            _ComponentTypeName = _ComponentTypeName_ORIG;
            ComponentTypeNameDirty = false;

            _PartName = _PartName_ORIG;
            PartNameDirty = false;

            _VendorName = _VendorName_ORIG;
            VendorNameDirty = false;

            _InstallTime = _InstallTime_ORIG;
            InstallTimeDirty = false;

            _InstallWorkerId = _InstallWorkerId_ORIG;
            InstallWorkerIdDirty = false;

            _RemoveTime = _RemoveTime_ORIG;
            RemoveTimeDirty = false;

            _RemoveWorkerId = _RemoveWorkerId_ORIG;
            RemoveWorkerIdDirty = false;

            _LastEvent = _LastEvent_ORIG;
            LastEventDirty = false;

            _Metrics = _Metrics_ORIG;
            MetricsDirty = false;

            _Workers = _Workers_ORIG;
            WorkersDirty = false;

            // Clearing dirty together with every column flag makes a following CreateUpdate return
            // an empty string at once, and a following CreateInsert also yields nothing.
            dirty = false;
            markForDelete = false;
        }
        /// <summary>
        /// The order matters: ResolveColumns accepts a source table only if columns matching these
        /// 14 names appear contiguously and in exactly this sequence. The entries are also the keys
        /// the row constructors look up in the returned map.
        /// </summary>
        private string[] ColumnNames = new string[] {"RootId", "TaskId", "RootName", "ComponentTypeId", "ComponentTypeName", "PartName", "VendorName", "InstallTime", "InstallWorkerId", "RemoveTime", "RemoveWorkerId", "LastEvent", "Metrics", "Workers" };
        public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
        {
            string checkValue = "";

            Dictionary<string, string> columnMap = new Dictionary<string, string>();
            // The prefix scan runs only when the source table has more columns than this list has
            // names. With 14 or fewer columns the code goes straight to the alias fallback below.
            if (sourceRow.Table.Columns.Count > ColumnNames.Length)
            {

                int sourceCount = sourceRow.Table.Columns.Count;
                int thisCount = ColumnNames.Length;

                // i walks the source columns; j counts how many names of the current run have
                // matched so far and indexes the next expected name.
                int i = 0;
                int j = 0;

                // The loop stops when the source columns run out or all 14 names have matched.
                // Example: with 15 columns X, RootId, TaskId and so on through Workers, X fails
                // against RootId and i moves to 1. The next 14 columns then match in turn, and j
                // ends at 14.
                while (i < sourceCount && j < thisCount)
                {
                    checkValue = GetAlias(aliases, ColumnNames[j]);

                    // StartsWith is a prefix test, so a source column named RootIdX also matches
                    // RootId. When an alias is given, the alias rather than the property name is
                    // the prefix looked for.
                    if (sourceRow.Table.Columns[i].ColumnName.StartsWith(checkValue))
                    {
                        columnMap.Add(ColumnNames[j], sourceRow.Table.Columns[i].ColumnName);
                        i++; j++;
                    }
                    else
                    {
                        // j = 0 runs on every mismatch, because only i++ belongs to the if. During
                        // a run (j > 0) i stays put, so the same source column is retried as the
                        // start of a new run. Example: for columns RootId, RootId, TaskId, the
                        // second RootId fails against TaskId, j resets, then that column matches
                        // RootId and the run continues.
                        if (j == 0) i++; j = 0;
                        // Clearing the map on every mismatch keeps Add from meeting a key left
                        // over from an abandoned run when a new run starts.
                        columnMap.Clear();
                    }
                }

                // A run cut short by the end of the table is discarded. Example: if only the first
                // 10 names match at the last 10 columns, the loop exits with j = 10 and the map is
                // emptied.
                if (j != ColumnNames.Length)
                {
                    columnMap.Clear();
                }
            }

            // Reached when the scan was skipped or found no complete run. Each name maps to its
            // alias, or to itself, whether or not such a column exists; the constructors check
            // existence before reading.
            if (columnMap.Count == 0)
            {
                foreach (string columnName in ColumnNames)
                {
                    columnMap.Add(columnName, GetAlias(aliases, columnName));
                }
            }

            return columnMap;
        }
        /// <summary>
        /// Returns Item2 of the first tuple whose Item1 equals the name. The == test is ordinal and
        /// case-sensitive. Null aliases, an empty array or no match all return the name unchanged.
        /// </summary>
        public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
        {
            if (aliases != null)
            {
                Tuple<string, string> alias = Array.Find(aliases, x => x.Item1 == columnName);
                columnName = alias != null ? alias.Item2 : columnName;
            }

            return columnName;
        }
        /// <summary>
        /// Starts at Constants.UNDEFINEDINT, and so does its snapshot. A new record, or one loaded
        /// from a row without a RootId column, therefore looks unchanged to Update(database,
        /// where).
        /// </summary>
        private int _RootId = Constants.UNDEFINEDINT;
        private int _RootId_ORIG = Constants.UNDEFINEDINT;
        private bool RootIdDirty;
        private int _TaskId = Constants.UNDEFINEDINT;
        private int _TaskId_ORIG = Constants.UNDEFINEDINT;
        private bool TaskIdDirty;
        /// <summary>
        /// String and nullable fields start null, as do their snapshots, so an untouched field
        /// compares equal to its snapshot.
        /// </summary>
        private string _RootName;
        private string _RootName_ORIG;
        private int? _ComponentTypeId;
        private int? _ComponentTypeId_ORIG;
        private bool ComponentTypeIdDirty;
        private string _ComponentTypeName;
        private string _ComponentTypeName_ORIG;
        private string _PartName;
        private string _PartName_ORIG;
        private string _VendorName;
        private string _VendorName_ORIG;
        private DateTime? _InstallTime;
        private DateTime? _InstallTime_ORIG;
        private bool InstallTimeDirty;
        private string _InstallWorkerId;
        private string _InstallWorkerId_ORIG;
        private bool InstallWorkerIdDirty;
        private DateTime? _RemoveTime;
        private DateTime? _RemoveTime_ORIG;
        private bool RemoveTimeDirty;
        private string _RemoveWorkerId;
        private string _RemoveWorkerId_ORIG;
        private bool RemoveWorkerIdDirty;
        private string _LastEvent;
        private string _LastEvent_ORIG;
        private bool LastEventDirty;
        private string _Metrics;
        private string _Metrics_ORIG;
        private bool MetricsDirty;
        private string _Workers;
        private string _Workers_ORIG;
        private bool WorkersDirty;
        /// <summary>
        /// Initializes a new instance of the <see cref="vTundishCampaign"/> class.
        /// </summary>
        public vTundishCampaign()
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="vTundishCampaign"/> class.
        /// </summary>
        /// <param name="database">The database.</param>
        public vTundishCampaign(CommonLibrary.Database.Database database)
        {
            // Stores the database for the parameterless Insert, UpdateNoWhereClause,
            // InsertOrUpdateNoWhereClause and Delete overloads. All values keep their defaults,
            // and no flag is set.
            mySQLObject = database;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="vTundishCampaign"/> class.
        /// </summary>
        /// <param name="source">The source.</param>
        public vTundishCampaign(vTundishCampaign source)
        {
            // Reads the source's current values through its getters, including edits it has not
            // saved, and makes them this copy's snapshot. The copy starts with no flags set, so
            // CreateInsert on it returns an empty string until a setter runs. A null source throws
            // on the first member access.
            _RootId = source.RootId;
            _RootId_ORIG = _RootId;
            _TaskId = source.TaskId;
            _TaskId_ORIG = _TaskId;
            _RootName = source.RootName;
            _RootName_ORIG = _RootName;
            _ComponentTypeId = source.ComponentTypeId;
            _ComponentTypeId_ORIG = _ComponentTypeId;
            _ComponentTypeName = source.ComponentTypeName;
            _ComponentTypeName_ORIG = _ComponentTypeName;
            _PartName = source.PartName;
            _PartName_ORIG = _PartName;
            _VendorName = source.VendorName;
            _VendorName_ORIG = _VendorName;
            _InstallTime = source.InstallTime;
            _InstallTime_ORIG = _InstallTime;
            _InstallWorkerId = source.InstallWorkerId;
            _InstallWorkerId_ORIG = _InstallWorkerId;
            _RemoveTime = source.RemoveTime;
            _RemoveTime_ORIG = _RemoveTime;
            _RemoveWorkerId = source.RemoveWorkerId;
            _RemoveWorkerId_ORIG = _RemoveWorkerId;
            _LastEvent = source.LastEvent;
            _LastEvent_ORIG = _LastEvent;
            _Metrics = source.Metrics;
            _Metrics_ORIG = _Metrics;
            _Workers = source.Workers;
            _Workers_ORIG = _Workers;

            // Both objects now refer to the same database object, so parameterless calls on either
            // one use that database.
            mySQLObject = source.mySQLObject;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="vTundishCampaign"/> class.
        /// </summary>
        /// <param name="sourceRow">The source row.</param>
        public vTundishCampaign(DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string checkValue = "";

            // With no aliases passed, params supplies an empty array, which GetAlias treats the
            // same as no aliases: each name maps to itself.
            Dictionary<string, string> columnMap = ResolveColumns(sourceRow, aliases);

            if (columnMap != null)
            {
        
                // Every key is present because both ResolveColumns paths add all 14 names. The
                // indexer below returns null when the table has no column with that name, and the
                // field then keeps its default.
                columnMap.TryGetValue("RootId", out checkValue);
                if (sourceRow.Table.Columns[checkValue] != null)
                {
                    // Field<int> throws when the cell holds DBNull, so a null RootId aborts
                    // construction. The nullable and string reads further down turn DBNull into
                    // null instead.
                    _RootId = sourceRow.Field<int>(checkValue);
                }
                // The snapshot is taken whether or not the column existed. Because the fields are
                // written directly, no flag is raised, and Left is not applied to loaded strings.
                _RootId_ORIG = _RootId;

                columnMap.TryGetValue("TaskId", out checkValue);
                if (sourceRow.Table.Columns[checkValue] != null)
                {
                    _TaskId = sourceRow.Field<int>(checkValue);
                }
                _TaskId_ORIG = _TaskId;

                columnMap.TryGetValue("RootName", out checkValue);
                if (sourceRow.Table.Columns[checkValue] != null)
                {
                    _RootName = sourceRow.Field<string>(checkValue);
                }
                _RootName_ORIG = _RootName;

                columnMap.TryGetValue("ComponentTypeId", out checkValue);
                if (sourceRow.Table.Columns[checkValue] != null)
                {
                    // Field<int?> maps DBNull to null. A cell of another type throws a cast
                    // exception rather than being converted.
                    _ComponentTypeId = sourceRow.Field<int?>(checkValue);
                }
                _ComponentTypeId_ORIG = _ComponentTypeId;

                columnMap.TryGetValue("ComponentTypeName", out checkValue);
                if (sourceRow.Table.Columns[checkValue] != null)
                {
                    _ComponentTypeName = sourceRow.Field<string>(checkValue);
                }
                _ComponentTypeName_ORIG = _ComponentTypeName;

                columnMap.TryGetValue("PartName", out checkValue);
                if (sourceRow.Table.Columns[checkValue] != null)
                {
                    _PartName = sourceRow.Field<string>(checkValue);
                }
                _PartName_ORIG = _PartName;

                columnMap.TryGetValue("VendorName", out checkValue);
                if (sourceRow.Table.Columns[checkValue] != null)
                {
                    _VendorName = sourceRow.Field<string>(checkValue);
                }
                _VendorName_ORIG = _VendorName;

                columnMap.TryGetValue("InstallTime", out checkValue);
                if (sourceRow.Table.Columns[checkValue] != null)
                {
                    // Field<DateTime?> requires the column to hold DateTime values or DBNull; text
                    // or numbers in the cell throw instead of being parsed.
                    _InstallTime = sourceRow.Field<DateTime?>(checkValue);
                }
                _InstallTime_ORIG = _InstallTime;

                columnMap.TryGetValue("InstallWorkerId", out checkValue);
                if (sourceRow.Table.Columns[checkValue] != null)
                {
                    _InstallWorkerId = sourceRow.Field<string>(checkValue);
                }
                _InstallWorkerId_ORIG = _InstallWorkerId;

                columnMap.TryGetValue("RemoveTime", out checkValue);
                if (sourceRow.Table.Columns[checkValue] != null)
                {
                    _RemoveTime = sourceRow.Field<DateTime?>(checkValue);
                }
                _RemoveTime_ORIG = _RemoveTime;

                columnMap.TryGetValue("RemoveWorkerId", out checkValue);
                if (sourceRow.Table.Columns[checkValue] != null)
                {
                    _RemoveWorkerId = sourceRow.Field<string>(checkValue);
                }
                _RemoveWorkerId_ORIG = _RemoveWorkerId;

                columnMap.TryGetValue("LastEvent", out checkValue);
                if (sourceRow.Table.Columns[checkValue] != null)
                {
                    _LastEvent = sourceRow.Field<string>(checkValue);
                }
                _LastEvent_ORIG = _LastEvent;

                columnMap.TryGetValue("Metrics", out checkValue);
                if (sourceRow.Table.Columns[checkValue] != null)
                {
                    _Metrics = sourceRow.Field<string>(checkValue);
                }
                _Metrics_ORIG = _Metrics;

                columnMap.TryGetValue("Workers", out checkValue);
                if (sourceRow.Table.Columns[checkValue] != null)
                {
                    _Workers = sourceRow.Field<string>(checkValue);
                }
                _Workers_ORIG = _Workers;
            }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="vTundishCampaign"/> class.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <param name="sourceRow">The source row.</param>
        public vTundishCampaign(CommonLibrary.Database.Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string checkValue = "";

            Dictionary<string, string> columnMap = ResolveColumns(sourceRow, aliases);

            if (columnMap != null)
            {
                // Apart from storing the database here, this constructor reads each column,
                // handles missing columns and sets the snapshot exactly as the constructor without
                // a database does.
                mySQLObject = database;

                columnMap.TryGetValue("RootId", out checkValue);
                if (sourceRow.Table.Columns[checkValue] != null)
                {
                    // The same Field<int> rule applies: a DBNull RootId throws, while a missing
                    // column leaves Constants.UNDEFINEDINT.
                    _RootId = sourceRow.Field<int>(checkValue);
                }
                _RootId_ORIG = _RootId;

                columnMap.TryGetValue("TaskId", out checkValue);
                if (sourceRow.Table.Columns[checkValue] != null)
                {
                    _TaskId = sourceRow.Field<int>(checkValue);
                }
                _TaskId_ORIG = _TaskId;

                columnMap.TryGetValue("RootName", out checkValue);
                if (sourceRow.Table.Columns[checkValue] != null)
                {
                    _RootName = sourceRow.Field<string>(checkValue);
                }
                _RootName_ORIG = _RootName;

                columnMap.TryGetValue("ComponentTypeId", out checkValue);
                if (sourceRow.Table.Columns[checkValue] != null)
                {
                    _ComponentTypeId = sourceRow.Field<int?>(checkValue);
                }
                _ComponentTypeId_ORIG = _ComponentTypeId;

                columnMap.TryGetValue("ComponentTypeName", out checkValue);
                if (sourceRow.Table.Columns[checkValue] != null)
                {
                    _ComponentTypeName = sourceRow.Field<string>(checkValue);
                }
                _ComponentTypeName_ORIG = _ComponentTypeName;

                columnMap.TryGetValue("PartName", out checkValue);
                if (sourceRow.Table.Columns[checkValue] != null)
                {
                    _PartName = sourceRow.Field<string>(checkValue);
                }
                _PartName_ORIG = _PartName;

                columnMap.TryGetValue("VendorName", out checkValue);
                if (sourceRow.Table.Columns[checkValue] != null)
                {
                    _VendorName = sourceRow.Field<string>(checkValue);
                }
                _VendorName_ORIG = _VendorName;

                columnMap.TryGetValue("InstallTime", out checkValue);
                if (sourceRow.Table.Columns[checkValue] != null)
                {
                    _InstallTime = sourceRow.Field<DateTime?>(checkValue);
                }
                _InstallTime_ORIG = _InstallTime;

                columnMap.TryGetValue("InstallWorkerId", out checkValue);
                if (sourceRow.Table.Columns[checkValue] != null)
                {
                    _InstallWorkerId = sourceRow.Field<string>(checkValue);
                }
                _InstallWorkerId_ORIG = _InstallWorkerId;

                columnMap.TryGetValue("RemoveTime", out checkValue);
                if (sourceRow.Table.Columns[checkValue] != null)
                {
                    _RemoveTime = sourceRow.Field<DateTime?>(checkValue);
                }
                _RemoveTime_ORIG = _RemoveTime;

                columnMap.TryGetValue("RemoveWorkerId", out checkValue);
                if (sourceRow.Table.Columns[checkValue] != null)
                {
                    _RemoveWorkerId = sourceRow.Field<string>(checkValue);
                }
                _RemoveWorkerId_ORIG = _RemoveWorkerId;

                columnMap.TryGetValue("LastEvent", out checkValue);
                if (sourceRow.Table.Columns[checkValue] != null)
                {
                    _LastEvent = sourceRow.Field<string>(checkValue);
                }
                _LastEvent_ORIG = _LastEvent;

                columnMap.TryGetValue("Metrics", out checkValue);
                if (sourceRow.Table.Columns[checkValue] != null)
                {
                    _Metrics = sourceRow.Field<string>(checkValue);
                }
                _Metrics_ORIG = _Metrics;

                columnMap.TryGetValue("Workers", out checkValue);
                if (sourceRow.Table.Columns[checkValue] != null)
                {
                    _Workers = sourceRow.Field<string>(checkValue);
                }
                _Workers_ORIG = _Workers;
            }
        }
        /// <summary>
        /// These mirror the numbers passed to Left in the string setters, so changing one without
        /// the other makes them disagree. The non-string fields have no entry.
        /// </summary>
        public static readonly int RootNameMaxLength = 50;
        public static readonly int ComponentTypeNameMaxLength = 50;
        public static readonly int PartNameMaxLength = 50;
        public static readonly int VendorNameMaxLength = 50;
        public static readonly int InstallWorkerIdMaxLength = -1;
        public static readonly int RemoveWorkerIdMaxLength = -1;
        public static readonly int LastEventMaxLength = 50;
        public static readonly int MetricsMaxLength = -1;
        public static readonly int WorkersMaxLength = -1;
        /// <summary>
        /// Selects the one.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <returns></returns>
        public static vTundishCampaign SelectOne(CommonLibrary.Database.Database database)
        {
            vTundishCampaign record = null;
            // Unfiltered and unordered, so with more than one row the database decides which row
            // comes first. An empty result returns null.
            string sel = $"SELECT * FROM vTundishCampaign";
            DataTable data = database.ExecuteSelect(sel);
            if (data.Rows.Count > 0)
            {
                // The row constructor is called without aliases. Columns must therefore carry the
                // property names, directly or as a prefix run, or the fields keep their defaults.
                record = new vTundishCampaign(data.Rows[0]);
                // Attaching the database after construction lets the parameterless Insert and
                // update overloads work on the returned record.
                record.mySQLObject = database;
            }
            return record;
        }
        /// <summary>
        /// Selects the max.
        /// </summary>
        public static void SelectMax()
        {
        }
        /// <summary>
        /// Selects the many.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <param name="where">The where.</param>
        /// <param name="orderBy">The order by.</param>
        /// <param name="rowCount">The row count.</param>
        /// <returns></returns>
        public static List<vTundishCampaign> SelectMany(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            List<vTundishCampaign> recordList = new List<vTundishCampaign>();
            string sel = "";
            // A rowCount of 0 or less means no TOP clause and no row limit.
            if (rowCount > 0)
            {
                // where is tested with Length, so passing null instead of the default empty string
                // throws a NullReferenceException; the same holds for orderBy. The text is placed
                // after WHERE verbatim, so callers omit the keyword.
                if (where.Length > 0)
                {
                    sel = $"SELECT TOP {rowCount} * FROM vTundishCampaign WHERE {where}";
                }
                else
                {
                    sel = $"SELECT TOP {rowCount} * FROM vTundishCampaign";
                }
            }
            else
            {
                if (where.Length > 0)
                {
                    sel = $"SELECT * FROM vTundishCampaign WHERE {where}";
                }
                else
                {
                    sel = string.Format($"SELECT * FROM vTundishCampaign");
                }
            }
            if (orderBy.Length > 0)
            {
                // ORDER BY goes after any TOP and WHERE text. Example: rowCount 5, where TaskId =
                // 3 and orderBy InstallTime DESC give SELECT TOP 5 * FROM vTundishCampaign WHERE
                // TaskId = 3 ORDER BY InstallTime DESC.
                sel += $" ORDER BY {orderBy}";
            }

            DataTable data = database.ExecuteSelect(sel);

            foreach (DataRow row in data.Rows)
            {
                // ResolveColumns runs again for each row. Every record gets the same database
                // attached, so its parameterless overloads work.
                vTundishCampaign record = new vTundishCampaign(row);
                record.mySQLObject = database;
                recordList.Add(record);
            }

            return recordList;
        }
        /// <summary>
        /// Creates the insert.
        /// </summary>
        /// <returns></returns>
        public string CreateInsert()
        {
            // Only columns whose flag is set appear, in ColumnNames order. A record that was
            // loaded from a row or copied, with no setter called since, yields an empty string.
            string insert = "INSERT INTO vTundishCampaign";
            string fieldList = "(";
            string valueList = " VALUES (";
            string delimiter = "";
                    
            if (RootIdDirty)
            {
                fieldList += $"{delimiter}RootId";
                // Integers are written unquoted through interpolation; there is no null branch
                // because the field is not nullable.
                valueList += $"{delimiter}{_RootId}";
                delimiter = ",";
            }
            if (TaskIdDirty)
            {
                fieldList += $"{delimiter}TaskId";
                valueList += $"{delimiter}{_TaskId}";
                delimiter = ",";
            }
            if (RootNameDirty)
            {
                fieldList += $"{delimiter}RootName";
                string _StringRootName = RootName;
                // Single quotes are doubled so the text stays inside its SQL literal, and null
                // passes through ?. and becomes the null literal. Example: RootId 5 and RootName
                // x'y set give INSERT INTO vTundishCampaign(RootId,RootName) VALUES (5,'x''y').
                _StringRootName = _StringRootName?.Replace("'", "''");
                valueList += _StringRootName == null ? $"{delimiter}null" : $"{delimiter}'{_StringRootName}'";
                delimiter = ",";
            }
            if (ComponentTypeIdDirty)
            {
                fieldList += $"{delimiter}ComponentTypeId";
                // Nullable numbers are tested with HasValue: no value writes null, a value is
                // written unquoted.
                if (!_ComponentTypeId.HasValue)
                {
                    valueList += $"{delimiter}null";
                }
                else
                {
                    valueList += $"{delimiter}{_ComponentTypeId}";
                }
                delimiter = ",";
            }
            if (ComponentTypeNameDirty)
            {
                fieldList += $"{delimiter}ComponentTypeName";
                string _StringComponentTypeName = ComponentTypeName;
                _StringComponentTypeName = _StringComponentTypeName?.Replace("'", "''");
                valueList += _StringComponentTypeName == null ? $"{delimiter}null" : $"{delimiter}'{_StringComponentTypeName}'";
                delimiter = ",";
            }
            if (PartNameDirty)
            {
                fieldList += $"{delimiter}PartName";
                string _StringPartName = PartName;
                _StringPartName = _StringPartName?.Replace("'", "''");
                valueList += _StringPartName == null ? $"{delimiter}null" : $"{delimiter}'{_StringPartName}'";
                delimiter = ",";
            }
            if (VendorNameDirty)
            {
                fieldList += $"{delimiter}VendorName";
                string _StringVendorName = VendorName;
                _StringVendorName = _StringVendorName?.Replace("'", "''");
                valueList += _StringVendorName == null ? $"{delimiter}null" : $"{delimiter}'{_StringVendorName}'";
                delimiter = ",";
            }
            if (InstallTimeDirty)
            {
                fieldList += $"{delimiter}InstallTime";
                if (!_InstallTime.HasValue)
                {
                    valueList += $"{delimiter}null";
                }
                else
                {
                    // The format gives a four-digit year, month and day, a literal T, 24-hour time
                    // and three millisecond digits. Invariant culture keeps the output independent
                    // of the machine's culture, and no offset is written.
                    valueList += $"{delimiter}'{_InstallTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
                }
                delimiter = ",";
            }
            if (InstallWorkerIdDirty)
            {
                fieldList += $"{delimiter}InstallWorkerId";
                string _StringInstallWorkerId = InstallWorkerId;
                _StringInstallWorkerId = _StringInstallWorkerId?.Replace("'", "''");
                valueList += _StringInstallWorkerId == null ? $"{delimiter}null" : $"{delimiter}'{_StringInstallWorkerId}'";
                delimiter = ",";
            }
            if (RemoveTimeDirty)
            {
                fieldList += $"{delimiter}RemoveTime";
                if (!_RemoveTime.HasValue)
                {
                    valueList += $"{delimiter}null";
                }
                else
                {
                    valueList += $"{delimiter}'{_RemoveTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
                }
                delimiter = ",";
            }
            if (RemoveWorkerIdDirty)
            {
                fieldList += $"{delimiter}RemoveWorkerId";
                string _StringRemoveWorkerId = RemoveWorkerId;
                _StringRemoveWorkerId = _StringRemoveWorkerId?.Replace("'", "''");
                valueList += _StringRemoveWorkerId == null ? $"{delimiter}null" : $"{delimiter}'{_StringRemoveWorkerId}'";
                delimiter = ",";
            }
            if (LastEventDirty)
            {
                fieldList += $"{delimiter}LastEvent";
                string _StringLastEvent = LastEvent;
                _StringLastEvent = _StringLastEvent?.Replace("'", "''");
                valueList += _StringLastEvent == null ? $"{delimiter}null" : $"{delimiter}'{_StringLastEvent}'";
                delimiter = ",";
            }
            if (MetricsDirty)
            {
                fieldList += $"{delimiter}Metrics";
                string _StringMetrics = Metrics;
                _StringMetrics = _StringMetrics?.Replace("'", "''");
                valueList += _StringMetrics == null ? $"{delimiter}null" : $"{delimiter}'{_StringMetrics}'";
                delimiter = ",";
            }
            if (WorkersDirty)
            {
                fieldList += $"{delimiter}Workers";
                string _StringWorkers = Workers;
                _StringWorkers = _StringWorkers?.Replace("'", "''");
                valueList += _StringWorkers == null ? $"{delimiter}null" : $"{delimiter}'{_StringWorkers}'";
                delimiter = ",";
            }

            // delimiter stays empty only when no flag was set. Insert treats the empty result as
            // nothing to do and makes no database call.
            if (delimiter.Length == 0) return "";
            insert += fieldList + ")";
            insert += valueList + ")";
            return insert;
        }
        /// <summary>
        /// Inserts the specified database.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <returns></returns>
        public CommonLibrary.Database.InsertResults Insert(CommonLibrary.Database.Database database)
        {
            CommonLibrary.Database.InsertResults returnValue = null;
            string insert = CreateInsert();

            // An empty statement skips the database and returns null, which callers must allow
            // for.
            if (insert.Length > 0)
            {
                returnValue = database.ExecuteInsert(insert);

                // Flags are cleared and the snapshot taken only when the result reports at least
                // one row. After a null result or zero rows the record stays dirty, so a later
                // call resends the same columns.
                if (returnValue != null && returnValue.RowCount > 0)
                {
                    dirty = false;
                    RootIdDirty = false;
                    TaskIdDirty = false;
                    RootNameDirty = false;
                    ComponentTypeIdDirty = false;
                    ComponentTypeNameDirty = false;
                    PartNameDirty = false;
                    VendorNameDirty = false;
                    InstallTimeDirty = false;
                    InstallWorkerIdDirty = false;
                    RemoveTimeDirty = false;
                    RemoveWorkerIdDirty = false;
                    LastEventDirty = false;
                    MetricsDirty = false;
                    WorkersDirty = false;
                    _RootId_ORIG = _RootId;
                    _TaskId_ORIG = _TaskId;
                    _RootName_ORIG = _RootName;
                    _ComponentTypeId_ORIG = _ComponentTypeId;
                    _ComponentTypeName_ORIG = _ComponentTypeName;
                    _PartName_ORIG = _PartName;
                    _VendorName_ORIG = _VendorName;
                    _InstallTime_ORIG = _InstallTime;
                    _InstallWorkerId_ORIG = _InstallWorkerId;
                    _RemoveTime_ORIG = _RemoveTime;
                    _RemoveWorkerId_ORIG = _RemoveWorkerId;
                    _LastEvent_ORIG = _LastEvent;
                    _Metrics_ORIG = _Metrics;
                    _Workers_ORIG = _Workers;
                }
            }

            return returnValue;
        }
        /// <summary>
        /// Inserts this instance.
        /// </summary>
        /// <returns></returns>
        public CommonLibrary.Database.InsertResults Insert()
        {
            CommonLibrary.Database.InsertResults returnValue = null;
            // Delegates to Insert(database) with the stored object, and throws instead of
            // returning null when no database was attached.
            if (mySQLObject != null)
            {
                returnValue = Insert(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return returnValue;
        }
        /// <summary>
        /// Creates the update.
        /// </summary>
        /// <returns></returns>
        public string CreateUpdate()
        {
            string updateString = "";
            // Builds an UPDATE with no WHERE clause from the flagged columns, so executing it
            // changes every row of vTundishCampaign. Calling it also rewrites dirty, which ends
            // true only if some column flag is set.
            if (dirty)
            {//Put the dirty back to false so you in case one of the set statements
             // below sets the dirty flag to true once again. Should have not performance affect
            dirty = false;
            string delimiter = "";
            string clause = "";
            // Example: TaskId set to 7 and LastEvent set to a give UPDATE vTundishCampaign SET
            // TaskId = 7,LastEvent = 'a'. Clauses are joined by a bare comma.
            updateString = $"UPDATE vTundishCampaign SET ";

                    if (RootIdDirty)
                    {
                        dirty = true;//preset the dirty back to true because it must have been
                                        //if we are in this if statement. Just in case someone dirties this
                                        //instance in one of the set statements below, we preset to true first.
                        clause = $"{delimiter}RootId = {_RootId}";
        delimiter = ",";
    updateString += clause;
    }
                    if (TaskIdDirty)
                    {
                        dirty = true;//preset the dirty back to true because it must have been
                                        //if we are in this if statement. Just in case someone dirties this
                                        //instance in one of the set statements below, we preset to true first.
                        clause = $"{delimiter}TaskId = {_TaskId}";
        delimiter = ",";
    updateString += clause;
    }
                    if (RootNameDirty)
                    {
                        dirty = true;//preset the dirty back to true because it must have been
                                        //if we are in this if statement. Just in case someone dirties this
                                        //instance in one of the set statements below, we preset to true first.
                        if (_RootName == null)
                        {
                            clause = $"{delimiter}RootName = NULL";
                        }
                        else
                        {
                            string _StringRootName = RootName;
                            _StringRootName = _StringRootName.Replace("'", "''");
                            clause = $"{delimiter}RootName = '{_StringRootName}'";
                        }
        delimiter = ",";
    updateString += clause;
    }
                    if (ComponentTypeIdDirty)
                    {
                        dirty = true;//preset the dirty back to true because it must have been
                                        //if we are in this if statement. Just in case someone dirties this
                                        //instance in one of the set statements below, we preset to true first.
                        if (!_ComponentTypeId.HasValue)
                        {
                            clause = $"{delimiter}ComponentTypeId = NULL";
                        }
                        else
                        {
                            clause = $"{delimiter}ComponentTypeId = {_ComponentTypeId}";
                        }
        delimiter = ",";
    updateString += clause;
    }
                    if (ComponentTypeNameDirty)
                    {
                        dirty = true;//preset the dirty back to true because it must have been
                                        //if we are in this if statement. Just in case someone dirties this
                                        //instance in one of the set statements below, we preset to true first.
                        if (_ComponentTypeName == null)
                        {
                            clause = $"{delimiter}ComponentTypeName = NULL";
                        }
                        else
                        {
                            string _StringComponentTypeName = ComponentTypeName;
                            _StringComponentTypeName = _StringComponentTypeName.Replace("'", "''");
                            clause = $"{delimiter}ComponentTypeName = '{_StringComponentTypeName}'";
                        }
        delimiter = ",";
    updateString += clause;
    }
                    if (PartNameDirty)
                    {
                        dirty = true;//preset the dirty back to true because it must have been
                                        //if we are in this if statement. Just in case someone dirties this
                                        //instance in one of the set statements below, we preset to true first.
                        if (_PartName == null)
                        {
                            clause = $"{delimiter}PartName = NULL";
                        }
                        else
                        {
                            string _StringPartName = PartName;
                            _StringPartName = _StringPartName.Replace("'", "''");
                            clause = $"{delimiter}PartName = '{_StringPartName}'";
                        }
        delimiter = ",";
    updateString += clause;
    }
                    if (VendorNameDirty)
                    {
                        dirty = true;//preset the dirty back to true because it must have been
                                        //if we are in this if statement. Just in case someone dirties this
                                        //instance in one of the set statements below, we preset to true first.
                        if (_VendorName == null)
                        {
                            clause = $"{delimiter}VendorName = NULL";
                        }
                        else
                        {
                            string _StringVendorName = VendorName;
                            _StringVendorName = _StringVendorName.Replace("'", "''");
                            clause = $"{delimiter}VendorName = '{_StringVendorName}'";
                        }
        delimiter = ",";
    updateString += clause;
    }
                    if (InstallTimeDirty)
                    {
                        dirty = true;//preset the dirty back to true because it must have been
                                        //if we are in this if statement. Just in case someone dirties this
                                        //instance in one of the set statements below, we preset to true first.
                        if (!_InstallTime.HasValue)
                        {
                            clause = $"{delimiter}InstallTime = NULL";
                        }
                        else
                        {
                            // Same invariant millisecond format as CreateInsert, so both
                            // statements write identical text for the same value.
                            clause = $"{delimiter}InstallTime = '{_InstallTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
                        }
        delimiter = ",";
    updateString += clause;
    }
                    if (InstallWorkerIdDirty)
                    {
                        dirty = true;//preset the dirty back to true because it must have been
                                        //if we are in this if statement. Just in case someone dirties this
                                        //instance in one of the set statements below, we preset to true first.
                        if (_InstallWorkerId == null)
                        {
                            clause = $"{delimiter}InstallWorkerId = NULL";
                        }
                        else
                        {
                            string _StringInstallWorkerId = InstallWorkerId;
                            _StringInstallWorkerId = _StringInstallWorkerId.Replace("'", "''");
                            clause = $"{delimiter}InstallWorkerId = '{_StringInstallWorkerId}'";
                        }
        delimiter = ",";
    updateString += clause;
    }
                    if (RemoveTimeDirty)
                    {
                        dirty = true;//preset the dirty back to true because it must have been
                                        //if we are in this if statement. Just in case someone dirties this
                                        //instance in one of the set statements below, we preset to true first.
                        if (!_RemoveTime.HasValue)
                        {
                            clause = $"{delimiter}RemoveTime = NULL";
                        }
                        else
                        {
                            clause = $"{delimiter}RemoveTime = '{_RemoveTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
                        }
        delimiter = ",";
    updateString += clause;
    }
                    if (RemoveWorkerIdDirty)
                    {
                        dirty = true;//preset the dirty back to true because it must have been
                                        //if we are in this if statement. Just in case someone dirties this
                                        //instance in one of the set statements below, we preset to true first.
                        if (_RemoveWorkerId == null)
                        {
                            clause = $"{delimiter}RemoveWorkerId = NULL";
                        }
                        else
                        {
                            string _StringRemoveWorkerId = RemoveWorkerId;
                            _StringRemoveWorkerId = _StringRemoveWorkerId.Replace("'", "''");
                            clause = $"{delimiter}RemoveWorkerId = '{_StringRemoveWorkerId}'";
                        }
        delimiter = ",";
    updateString += clause;
    }
                    if (LastEventDirty)
                    {
                        dirty = true;//preset the dirty back to true because it must have been
                                        //if we are in this if statement. Just in case someone dirties this
                                        //instance in one of the set statements below, we preset to true first.
                        if (_LastEvent == null)
                        {
                            clause = $"{delimiter}LastEvent = NULL";
                        }
                        else
                        {
                            string _StringLastEvent = LastEvent;
                            _StringLastEvent = _StringLastEvent.Replace("'", "''");
                            clause = $"{delimiter}LastEvent = '{_StringLastEvent}'";
                        }
        delimiter = ",";
    updateString += clause;
    }
                    if (MetricsDirty)
                    {
                        dirty = true;//preset the dirty back to true because it must have been
                                        //if we are in this if statement. Just in case someone dirties this
                                        //instance in one of the set statements below, we preset to true first.
                        if (_Metrics == null)
                        {
                            clause = $"{delimiter}Metrics = NULL";
                        }
                        else
                        {
                            string _StringMetrics = Metrics;
                            _StringMetrics = _StringMetrics.Replace("'", "''");
                            clause = $"{delimiter}Metrics = '{_StringMetrics}'";
                        }
        delimiter = ",";
    updateString += clause;
    }
                    if (WorkersDirty)
                    {
                        dirty = true;//preset the dirty back to true because it must have been
                                        //if we are in this if statement. Just in case someone dirties this
                                        //instance in one of the set statements below, we preset to true first.
                        if (_Workers == null)
                        {
                            clause = $"{delimiter}Workers = NULL";
                        }
                        else
                        {
                            string _StringWorkers = Workers;
                            _StringWorkers = _StringWorkers.Replace("'", "''");
                            clause = $"{delimiter}Workers = '{_StringWorkers}'";
                        }
        delimiter = ",";
    updateString += clause;
    }

            }

            // Reached both when dirty was false on entry and when no column flag was set. Either
            // way, callers see an empty string and UpdateNoWhereClause sends nothing.
            if(!dirty)
            {
                updateString = "";//No dirty fields were detected. Don't build an update string.
            }

            return updateString;
        }
        /// <summary>
        /// Updates the no where clause.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <returns></returns>
        public bool UpdateNoWhereClause(CommonLibrary.Database.Database database)
        {
            // Starting at true means having nothing to update counts as success without any
            // database call.
            bool returnValue = true;

            string updateString = CreateUpdate();

            if (updateString.Length > 0)
            {
                // Success means the database reported more than zero affected rows. Only then are
                // the flags cleared and the snapshot refreshed, as in Insert.
                returnValue = (database.ExecuteUpdate(updateString) > 0 ? true : false);
                if (returnValue == true)
                {
                    dirty = false;
                    RootIdDirty = false;
                    TaskIdDirty = false;
                    RootNameDirty = false;
                    ComponentTypeIdDirty = false;
                    ComponentTypeNameDirty = false;
                    PartNameDirty = false;
                    VendorNameDirty = false;
                    InstallTimeDirty = false;
                    InstallWorkerIdDirty = false;
                    RemoveTimeDirty = false;
                    RemoveWorkerIdDirty = false;
                    LastEventDirty = false;
                    MetricsDirty = false;
                    WorkersDirty = false;
                    _RootId_ORIG = _RootId;
                    _TaskId_ORIG = _TaskId;
                    _RootName_ORIG = _RootName;
                    _ComponentTypeId_ORIG = _ComponentTypeId;
                    _ComponentTypeName_ORIG = _ComponentTypeName;
                    _PartName_ORIG = _PartName;
                    _VendorName_ORIG = _VendorName;
                    _InstallTime_ORIG = _InstallTime;
                    _InstallWorkerId_ORIG = _InstallWorkerId;
                    _RemoveTime_ORIG = _RemoveTime;
                    _RemoveWorkerId_ORIG = _RemoveWorkerId;
                    _LastEvent_ORIG = _LastEvent;
                    _Metrics_ORIG = _Metrics;
                    _Workers_ORIG = _Workers;
                }

            }

            return returnValue;
        }
        /// <summary>
        /// Updates the no where clause.
        /// </summary>
        /// <returns></returns>
        public bool UpdateNoWhereClause()
        {
            bool returnValue = false;
            // Uses the stored database, and throws when none was attached rather than reporting
            // false.
            if (mySQLObject != null)
            {
                returnValue = UpdateNoWhereClause(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return returnValue;
        }
        /// <summary>
        /// Updates the specified database.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <returns></returns>
        public bool Update(CommonLibrary.Database.Database database, string where)
        {
            // Chooses columns by comparing each value with its snapshot, not by the flags. A value
            // set and then set back to its original is skipped here but still sent by
            // CreateUpdate. Flags and snapshot are left as they are afterwards, so the same
            // columns are sent again on the next call.
            bool returnValue = true;

            string clause = "";
            string delimiter = "";
            // where is appended after one space exactly as given, so it must carry its own WHERE
            // keyword, unlike SelectMany and the static Delete. Example: TaskId changed from 3 to
            // 4 with where WHERE RootId = 1 gives UPDATE vTundishCampaign SET TaskId = 4 WHERE
            // RootId = 1.
            string updateString = "UPDATE vTundishCampaign SET ";

            if (_RootId != _RootId_ORIG)
            {
                clause = $"{delimiter}RootId = {_RootId}";
                delimiter = ",";
                updateString += clause;
            }
            if (_TaskId != _TaskId_ORIG)
            {
                clause = $"{delimiter}TaskId = {_TaskId}";
                delimiter = ",";
                updateString += clause;
            }
            // String != compares contents, so an equal string from another source is not resent.
            // Null against text counts as a change and is written as NULL.
            if (_RootName != _RootName_ORIG)
            {
                string _StringRootName = RootName;
                _StringRootName = _StringRootName?.Replace("'", "''");
                clause = _StringRootName == null ? $"{delimiter}RootName = NULL" : $"{delimiter}RootName = '{_StringRootName}'";
                delimiter = ",";
                updateString += clause;
            }
            if (_ComponentTypeId != _ComponentTypeId_ORIG)
            {
                // A null id becomes NULL through ?. and ??; a value is written unquoted.
                clause = $"{delimiter}ComponentTypeId = {_ComponentTypeId?.ToString() ?? "NULL"}";
                delimiter = ",";
                updateString += clause;
            }
            if (_ComponentTypeName != _ComponentTypeName_ORIG)
            {
                string _StringComponentTypeName = ComponentTypeName;
                _StringComponentTypeName = _StringComponentTypeName?.Replace("'", "''");
                clause = _StringComponentTypeName == null ? $"{delimiter}ComponentTypeName = NULL" : $"{delimiter}ComponentTypeName = '{_StringComponentTypeName}'";
                delimiter = ",";
                updateString += clause;
            }
            if (_PartName != _PartName_ORIG)
            {
                string _StringPartName = PartName;
                _StringPartName = _StringPartName?.Replace("'", "''");
                clause = _StringPartName == null ? $"{delimiter}PartName = NULL" : $"{delimiter}PartName = '{_StringPartName}'";
                delimiter = ",";
                updateString += clause;
            }
            if (_VendorName != _VendorName_ORIG)
            {
                string _StringVendorName = VendorName;
                _StringVendorName = _StringVendorName?.Replace("'", "''");
                clause = _StringVendorName == null ? $"{delimiter}VendorName = NULL" : $"{delimiter}VendorName = '{_StringVendorName}'";
                delimiter = ",";
                updateString += clause;
            }
            // The comparison is lifted, so null against a value counts as changed and null against
            // null as equal.
            if (_InstallTime != _InstallTime_ORIG)
            {
                clause = _InstallTime == null ? $"{delimiter}InstallTime = NULL" : $"{delimiter}InstallTime = '{_InstallTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
                delimiter = ",";
                updateString += clause;
            }
            if (_InstallWorkerId != _InstallWorkerId_ORIG)
            {
                string _StringInstallWorkerId = InstallWorkerId;
                _StringInstallWorkerId = _StringInstallWorkerId?.Replace("'", "''");
                clause = _StringInstallWorkerId == null ? $"{delimiter}InstallWorkerId = NULL" : $"{delimiter}InstallWorkerId = '{_StringInstallWorkerId}'";
                delimiter = ",";
                updateString += clause;
            }
            if (_RemoveTime != _RemoveTime_ORIG)
            {
                clause = _RemoveTime == null ? $"{delimiter}RemoveTime = NULL" : $"{delimiter}RemoveTime = '{_RemoveTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
                delimiter = ",";
                updateString += clause;
            }
            if (_RemoveWorkerId != _RemoveWorkerId_ORIG)
            {
                string _StringRemoveWorkerId = RemoveWorkerId;
                _StringRemoveWorkerId = _StringRemoveWorkerId?.Replace("'", "''");
                clause = _StringRemoveWorkerId == null ? $"{delimiter}RemoveWorkerId = NULL" : $"{delimiter}RemoveWorkerId = '{_StringRemoveWorkerId}'";
                delimiter = ",";
                updateString += clause;
            }
            if (_LastEvent != _LastEvent_ORIG)
            {
                string _StringLastEvent = LastEvent;
                _StringLastEvent = _StringLastEvent?.Replace("'", "''");
                clause = _StringLastEvent == null ? $"{delimiter}LastEvent = NULL" : $"{delimiter}LastEvent = '{_StringLastEvent}'";
                delimiter = ",";
                updateString += clause;
            }
            if (_Metrics != _Metrics_ORIG)
            {
                string _StringMetrics = Metrics;
                _StringMetrics = _StringMetrics?.Replace("'", "''");
                clause = _StringMetrics == null ? $"{delimiter}Metrics = NULL" : $"{delimiter}Metrics = '{_StringMetrics}'";
                delimiter = ",";
                updateString += clause;
            }
            if (_Workers != _Workers_ORIG)
            {
                string _StringWorkers = Workers;
                _StringWorkers = _StringWorkers?.Replace("'", "''");
                clause = _StringWorkers == null ? $"{delimiter}Workers = NULL" : $"{delimiter}Workers = '{_StringWorkers}'";
                delimiter = ",";
                updateString += clause;
            }
            updateString += " ";
            updateString += where;

            // With no changed column, the statement is never run and the method reports true.
            if (delimiter.Length > 0)
            {
                returnValue = (database.ExecuteUpdate(updateString) > 0 ? true : false);
            }

            return returnValue;
        }
        /// <summary>
        /// Inserts or updates the no where clause.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <returns></returns>
        public CommonLibrary.Database.InsertResults InsertOrUpdateNoWhereClause(CommonLibrary.Database.Database database)
        {
            CommonLibrary.Database.InsertResults returnValue = null;

            bool doInsert = true;
            // Counts every row of vTundishCampaign with no filter. An empty table gets an INSERT
            // of the flagged columns; any other count sends UpdateNoWhereClause, which changes
            // every row.
            string count = $"SELECT COUNT(*) FROM vTundishCampaign ";
            DataTable data = database.ExecuteSelect(count);

            if (data.Rows.Count > 0)
            {
                // If the count query returns no rows at all, doInsert keeps its starting value of
                // true.
                doInsert = (Convert.ToInt32(data.Rows[0][0]) == 0);
            }

            if (doInsert)
            {
                returnValue = Insert(database);
                if (returnValue != null) returnValue.IdentityValid();

                if(returnValue != null && returnValue.RowCount > 0)
                {
                    dirty = false;
                }
            }
            else
            {
                // UpdateNoWhereClause returns true when nothing was flagged, so a clean record
                // also gets the result built with 1 even though no statement ran.
                if (UpdateNoWhereClause(database))
                {
                    returnValue = new CommonLibrary.Database.InsertResults(1, null, false);
                    dirty = false;
                }
                else
                {
                    // A failed update yields a result built with 0 rather than null, so callers on
                    // this path always receive an object.
                    returnValue = new CommonLibrary.Database.InsertResults(0, null, false);
                }
            }

            return returnValue;
        }
        /// <summary>
        /// Inserts or updates the no where clause.
        /// </summary>
        /// <returns></returns>
        public CommonLibrary.Database.InsertResults InsertOrUpdateNoWhereClause()
        {
            CommonLibrary.Database.InsertResults returnValue = null;
            if (mySQLObject != null)
            {
                returnValue = InsertOrUpdateNoWhereClause(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return returnValue;
        }
        /// <summary>
        /// Creates the delete.
        /// </summary>
        /// <returns></returns>
        public string CreateDelete()
        {
            string deleteString = "DELETE FROM vTundishCampaign ";

            string where = "";

            // where is never filled in, so this throws on each call with the message below.
            // DeleteNoWhereClause and its parameterless overload therefore raise the same
            // exception before reaching the database.
            if (where.Length == 0)
            {
                throw new Exception("No unique key exists for this table.  Cannot call CreateDelete");
            }

            return deleteString;

        }
        /// <summary>
        /// Deletes the no where clause.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <returns></returns>
        public bool DeleteNoWhereClause(CommonLibrary.Database.Database database)
        {
            bool returnValue = true;

            string deleteString = CreateDelete();

            if (deleteString.Length > 0)
            {
                // Would report true only when at least one row was deleted, but CreateDelete
                // throws before this point.
                returnValue = (database.ExecuteDelete(deleteString) > 0 ? true : false);
            }

            return returnValue;
        }
        /// <summary>
        /// Deletes the no where clause.
        /// </summary>
        /// <returns></returns>
        public bool DeleteNoWhereClause()
        {
            bool returnValue = false;
            // Checks for a stored database first, and throws when none is attached; otherwise any
            // exception from CreateDelete propagates.
            if (mySQLObject != null)
            {
                returnValue = DeleteNoWhereClause(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return returnValue;
        }
        /// <summary>
        /// Deletes the specified database.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <returns></returns>
        public static bool Delete(CommonLibrary.Database.Database database, string where)
        {
            bool returnValue = true;

            // The caller's text follows WHERE verbatim, so it must not repeat the keyword.
            // Example: where RootId = 1 gives DELETE FROM vTundishCampaign WHERE RootId = 1. The
            // method returns true only when at least one row was deleted.
            string deleteString = $"DELETE FROM vTundishCampaign WHERE {where}";

            if (deleteString.Length > 0)
            {
                returnValue = (database.ExecuteDelete(deleteString) > 0 ? true : false);
            }

            return returnValue;
        }
        /// <summary>
        /// Deletes the specified database.
        /// </summary>
        /// <returns></returns>
        public bool Delete(string where)
        {
            bool returnValue = false;
            // Deletes by the caller's condition using the stored database. None of this record's
            // values enter the statement, and its flags and snapshot stay unchanged.
            if (mySQLObject != null)
            {
                returnValue = Delete(mySQLObject, where);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return returnValue;
        }
        /// <summary>
        /// Record-wide change flag. Setters raise it and CreateUpdate recomputes it; ResetRecord, a
        /// successful Insert or UpdateNoWhereClause, and a successful InsertOrUpdateNoWhereClause
        /// clear it.
        /// </summary>
        private bool dirty;
        /// <summary>
        /// Cleared by ResetRecord along with dirty; it is otherwise written only through the
        /// MarkForDelete setter.
        /// </summary>
        private bool markForDelete;
        /// <summary>
        /// Database used by every parameterless overload. It is set by the constructors that take a
        /// database, by the copy constructor and by SelectOne and SelectMany. It stays null after
        /// the parameterless or row-only constructor, which makes those overloads throw.
        /// </summary>
        CommonLibrary.Database.Database mySQLObject;
    }
}
