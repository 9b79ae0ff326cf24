/*
 * Maps rows of the vTundishCampaign view to an object with fourteen columns and writes changes
 * back as SQL text built by string concatenation. Each column keeps a current value, a baseline
 * copy taken when the row was loaded, copied or last saved, and a per-column flag that its setter
 * raises; constructors fill values and baselines directly, so a freshly built object starts with
 * no flags set. Reads go through SelectOne or SelectMany, which run SELECT * and hand each DataRow
 * to the row constructor, whose source column names come from ResolveColumns and GetAlias. Writes
 * pick columns in two ways: CreateInsert and CreateUpdate follow the per-column flags, while
 * Update(database, where) compares values with their baselines; a successful Insert or
 * UpdateNoWhereClause clears the flags and moves the baselines. The parameterless write overloads
 * use the Database held in mySQLObject and throw when none was attached.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using CommonLibrary;
using CommonLibrary.Database;

namespace SYTENEX.REF.Models
{
    /// <summary>
    /// One record of vTundishCampaign. Fields come in groups per column: a per-column flag, the
    /// current value, its baseline and the public property, and the string columns also publish a
    /// MaxLength value.
    /// </summary>
    public class vTundishCampaign
    {
        /// <summary>
        /// Object-wide change flag. Every setter raises it. ResetRecord, a successful Insert or
        /// UpdateNoWhereClause, and InsertOrUpdateNoWhereClause clear it, and so does CreateUpdate
        /// when no per-column flag is set. CreateUpdate builds nothing while it is false.
        /// </summary>
        private bool dirty;
        private bool markForDelete;
        private Database mySQLObject;   // Saved via the second constructor.  This is used to enable Save without any parameters on Update, Insert, Delete, or InsertOrUpdateNoWhereClause
        //These 2 items are so the getter is accessable but the setter is not.
        private bool Dirty { get { return dirty; } }
        /// <summary>
        /// Private in both directions, so markForDelete can only change inside this class;
        /// ResetRecord sets it back to false.
        /// </summary>
        private bool MarkForDelete { set { markForDelete = value; } get { return markForDelete; } }
        /// <summary>
        /// Per-column flag. Only the RootId setter raises it, and ResetRecord or a successful
        /// Insert or UpdateNoWhereClause clears it. CreateInsert and CreateUpdate include RootId
        /// only while it is true. Every other column has a flag with the same life cycle.
        /// </summary>
        private bool RootIdDirty;
        /// <summary>
        /// Starts at Constants.UNDEFINEDINT and keeps that value when the row constructors find no
        /// RootId column in the table.
        /// </summary>
        private int _RootId = Constants.UNDEFINEDINT;
        /// <summary>
        /// Baseline: the value as loaded, copied or last saved. ResetRecord restores from it, and
        /// Update(database, where) sends RootId only when the current value differs from it.
        /// </summary>
        private int _RootId_ORIG = Constants.UNDEFINEDINT;
        /// <summary>
        /// Every assignment raises both dirty and RootIdDirty, even when the new value equals the
        /// old one, so CreateInsert and CreateUpdate still write the column. Update(database,
        /// where) skips it in that case because it compares against _RootId_ORIG instead of the
        /// flag.
        /// </summary>
        public int RootId
        {
            set
            {
                _RootId = value;
                dirty = true;
                RootIdDirty = true;
            }
            get
            {
                return _RootId;
            }
        }
        private bool TaskIdDirty;
        private int _TaskId = Constants.UNDEFINEDINT;
        private int _TaskId_ORIG = Constants.UNDEFINEDINT;
        public int TaskId
        {
            set
            {
                _TaskId = value;
                dirty = true;
                TaskIdDirty = true;
            }
            get
            {
                return _TaskId;
            }
        }
        private bool RootNameDirty;
        private string _RootName;
        private string _RootName_ORIG;
        /// <summary>
        /// Publishes the same 50 that the setter passes to Left, so callers can check a length
        /// before assigning. The MaxLength fields set to -1 likewise hold the number their setters
        /// pass.
        /// </summary>
        public readonly static int RootNameMaxLength = 50;
        public string RootName
        {
            set
            {
                _RootName = value.Left(50);
                dirty = true;
                RootNameDirty = true;
            }
            get { return _RootName; }
        }
        private bool ComponentTypeIdDirty;
        /// <summary>
        /// Nullable. The insert and update builders write null as the SQL keyword, and a NULL in
        /// the data loads as null instead of failing.
        /// </summary>
        private int? _ComponentTypeId;
        private int? _ComponentTypeId_ORIG;
        public int? ComponentTypeId
        {
            set
            {
                _ComponentTypeId = value;
                dirty = true;
                ComponentTypeIdDirty = true;
            }
            get { return _ComponentTypeId; }
        }
        private bool ComponentTypeNameDirty;
        private string _ComponentTypeName;
        private string _ComponentTypeName_ORIG;
        public readonly static int ComponentTypeNameMaxLength = 50;
        public string ComponentTypeName
        {
            set
            {
                _ComponentTypeName = value.Left(50);
                dirty = true;
                ComponentTypeNameDirty = true;
            }
            get { return _ComponentTypeName; }
        }
        private bool PartNameDirty;
        private string _PartName;
        private string _PartName_ORIG;
        public readonly static int PartNameMaxLength = 50;
        public string PartName
        {
            set
            {
                _PartName = value.Left(50);
                dirty = true;
                PartNameDirty = true;
            }
            get { return _PartName; }
        }
        private bool VendorNameDirty;
        private string _VendorName;
        private string _VendorName_ORIG;
        public readonly static int VendorNameMaxLength = 50;
        public string VendorName
        {
            set
            {
                _VendorName = value.Left(50);
                dirty = true;
                VendorNameDirty = true;
            }
            get { return _VendorName; }
        }
        private bool InstallTimeDirty;
        private DateTime? _InstallTime;
        private DateTime? _InstallTime_ORIG;
        public DateTime? InstallTime
        {
            set
            {
                _InstallTime = value;
                dirty = true;
                InstallTimeDirty = true;
            }
            get { return _InstallTime; }
        }
        private bool InstallWorkerIdDirty;
        private string _InstallWorkerId;
        private string _InstallWorkerId_ORIG;
        public readonly static int InstallWorkerIdMaxLength = -1;
        public string InstallWorkerId
        {
            set
            {
                _InstallWorkerId = value.Left(-1);
                dirty = true;
                InstallWorkerIdDirty = true;
            }
            get { return _InstallWorkerId; }
        }
        private bool RemoveTimeDirty;
        private DateTime? _RemoveTime;
        private DateTime? _RemoveTime_ORIG;
        public DateTime? RemoveTime
        {
            set
            {
                _RemoveTime = value;
                dirty = true;
                RemoveTimeDirty = true;
            }
            get { return _RemoveTime; }
        }
        private bool RemoveWorkerIdDirty;
        private string _RemoveWorkerId;
        private string _RemoveWorkerId_ORIG;
        public readonly static int RemoveWorkerIdMaxLength = -1;
        public string RemoveWorkerId
        {
            set
            {
                _RemoveWorkerId = value.Left(-1);
                dirty = true;
                RemoveWorkerIdDirty = true;
            }
            get { return _RemoveWorkerId; }
        }
        private bool LastEventDirty;
        private string _LastEvent;
        private string _LastEvent_ORIG;
        public readonly static int LastEventMaxLength = 50;
        public string LastEvent
        {
            set
            {
                _LastEvent = value.Left(50);
                dirty = true;
                LastEventDirty = true;
            }
            get { return _LastEvent; }
        }
        private bool MetricsDirty;
        private string _Metrics;
        private string _Metrics_ORIG;
        public readonly static int MetricsMaxLength = -1;
        public string Metrics
        {
            set
            {
                _Metrics = value.Left(-1);
                dirty = true;
                MetricsDirty = true;
            }
            get { return _Metrics; }
        }
        private bool WorkersDirty;
        private string _Workers;
        private string _Workers_ORIG;
        public readonly static int WorkersMaxLength = -1;
        public string Workers
        {
            set
            {
                _Workers = value.Left(-1);
                dirty = true;
                WorkersDirty = true;
            }
            get { return _Workers; }
        }

        /// <summary>
        /// Undoes local edits. Every value returns to its baseline, and every flag, markForDelete
        /// included, is cleared, so CreateInsert and CreateUpdate then return empty strings and
        /// Update(database, where) finds no change. Example: RootName loaded as "A" and set to "B"
        /// reads "A" again after this call, with RootNameDirty false.
        /// </summary>
        public void ResetRecord()
        {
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

            dirty = false;
            markForDelete = false;
        }
        /// <summary>
        /// Canonical column order. ResolveColumns depends on this order when it looks for the
        /// view's columns as one consecutive run inside a wider JOIN result, and both builders emit
        /// columns in this order.
        /// </summary>
        private string[] ColumnNames = new string[] { "RootId", "TaskId", "RootName", "ComponentTypeId", "ComponentTypeName", "PartName", "VendorName", "InstallTime", "InstallWorkerId", "RemoveTime", "RemoveWorkerId", "LastEvent", "Metrics", "Workers" };

        /// <summary>
        /// Maps each canonical column name to the column name to read from sourceRow. When the
        /// table is wider than fourteen columns, it first looks for fourteen consecutive table
        /// columns whose names begin with the aliased canonical names in order. If that search
        /// fails, or the table is not wider, each name maps to its alias or to itself. The returned
        /// dictionary is never null and, on either path, holds all fourteen keys.
        /// </summary>
        public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
        {
            string colName = "";
            Dictionary<string, string> foundColumnNames = new Dictionary<string, string>();

            // Are we dealing with a JOIN query?
            if (sourceRow.Table.Columns.Count > ColumnNames.Length)
            {
                // Example: a sixteen-column JOIN result ordered Id, RootId, TaskId, ..., Workers,
                // Extra. At i=0, "Id" fails against "RootId" with j=0, so only i moves to 1. From
                // there fourteen matches advance i and j together to i=15, j=14, and the loop
                // stops with a full map.
                int i = 0;
                int n = sourceRow.Table.Columns.Count;

                int j = 0;
                int m = ColumnNames.Length;
                // Invariant: foundColumnNames holds exactly the first j canonical names, matched
                // to consecutive table columns ending just before column i.
                while (i < n && j < m)
                {
                    colName = GetAlias(aliases, ColumnNames[j]);

                    // StartsWith makes this a prefix test, so a column such as "RootId1" also
                    // counts as RootId. The default StartsWith comparison is case-sensitive and
                    // culture-sensitive.
                    if (sourceRow.Table.Columns[i].ColumnName.StartsWith(colName))
                    {
                        // Within a run each canonical name is added once, because j only moves
                        // forward and the map is cleared whenever j restarts, so Add never meets a
                        // duplicate key.
                        foundColumnNames.Add(ColumnNames[j], sourceRow.Table.Columns[i].ColumnName);
                        i++;
                        j++;
                    }
                    else
                    {
                        // On a mismatch mid-run, the partial map is dropped and j restarts at 0
                        // while i stays put, so the column that broke the run is retested as the
                        // start of a new run. i only advances when even the first name fails,
                        // which guarantees the loop ends.
                        if (j == 0) i++;
                        j = 0;
                        foundColumnNames.Clear();
                    }
                }
                // Reached when the table columns ran out before all fourteen names matched in one
                // run.
                if (j != ColumnNames.Length)
                {
                    // We didn't find them all, so we have to look for aliases
                    foundColumnNames.Clear();
                }
            }
            // Also taken when the table has fourteen or fewer columns. Names are mapped without
            // checking that the table has them; the row constructors make that check column by
            // column.
            if (foundColumnNames.Count == 0)
            {
                foreach (string columnName in ColumnNames)
                {
                    foundColumnNames.Add(columnName, GetAlias(aliases, columnName));
                }
            }
            return foundColumnNames;
        }

        /// <summary>
        /// aliases holds (canonical name, actual name) pairs. The first pair whose Item1 equals
        /// columnName exactly (ordinal, case-sensitive) wins, and a name with no pair, or a null
        /// array, comes back unchanged. Example: with ("RootId", "r_id") passed, "RootId" gives
        /// "r_id" and "TaskId" gives "TaskId".
        /// </summary>
        static public string GetAlias(Tuple<string, string>[] aliases, string columnName)
        {
            if (aliases != null)
            {
                Tuple<string, string> alias = Array.Find(aliases, x => x.Item1 == columnName);
                columnName = alias != null ? alias.Item2 : columnName;
            }

            return columnName;
        }
        /// <summary>
        /// Leaves the ints at Constants.UNDEFINEDINT, everything else null and every flag false. No
        /// Database is stored, so the parameterless write overloads throw on this object.
        /// </summary>
        public vTundishCampaign()
        {
        }
        /// <summary>
        /// Only stores the Database for the parameterless overloads. Column values stay at the same
        /// defaults as with the empty constructor.
        /// </summary>
        public vTundishCampaign(Database database)
        {
            //Save the database connection
            mySQLObject = database;
        }
        /// <summary>
        /// Copies source's current values into both the values and the baselines, so edits still
        /// pending on source become this object's starting point, with no flag raised. The Database
        /// reference is shared with source.
        /// </summary>
        public vTundishCampaign(vTundishCampaign source)
        {
            // Reads go through source's public getters, and the writes go straight to the backing
            // fields so no setter raises a flag.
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

            mySQLObject = source.mySQLObject;
        }
        /// <summary>
        /// Loads one DataRow. Values go into the backing fields rather than through the setters, so
        /// no flag is raised and each baseline equals the loaded value, which is what ResetRecord
        /// later returns to. No Database is stored, so SelectOne and SelectMany assign mySQLObject
        /// after calling this.
        /// </summary>
        public vTundishCampaign(DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string colName = "";
            // The map may point at prefixed JOIN column names or at alias names rather than the
            // canonical names.
            Dictionary<string, string> foundColumnNames = ResolveColumns(sourceRow, aliases);

            if (foundColumnNames != null)
            {
                // ResolveColumns always returns all fourteen keys, so TryGetValue finds a name
                // here. The next check decides whether the table actually has that column; a
                // missing column leaves the field at its default.
                foundColumnNames.TryGetValue("RootId", out colName);
                if (sourceRow.Table.Columns[colName] != null)
                {
                    // Field<int> needs a non-null value, so a DBNull in RootId makes this read
                    // throw. The nullable columns below read DBNull as null instead.
                    _RootId = sourceRow.Field<int>(colName);
                }
                // The baseline is set even when the column was absent, so it always matches
                // whatever value the field kept.
                _RootId_ORIG = _RootId;

                foundColumnNames.TryGetValue("TaskId", out colName);
                if (sourceRow.Table.Columns[colName] != null)
                {
                    _TaskId = sourceRow.Field<int>(colName);
                }
                _TaskId_ORIG = _TaskId;

                foundColumnNames.TryGetValue("RootName", out colName);
                if (sourceRow.Table.Columns[colName] != null)
                {
                    _RootName = sourceRow.Field<string>(colName);
                }
                _RootName_ORIG = _RootName;

                foundColumnNames.TryGetValue("ComponentTypeId", out colName);
                if (sourceRow.Table.Columns[colName] != null)
                {
                    // int? so a NULL ComponentTypeId loads as null instead of throwing.
                    _ComponentTypeId = sourceRow.Field<int?>(colName);
                }
                _ComponentTypeId_ORIG = _ComponentTypeId;

                foundColumnNames.TryGetValue("ComponentTypeName", out colName);
                if (sourceRow.Table.Columns[colName] != null)
                {
                    _ComponentTypeName = sourceRow.Field<string>(colName);
                }
                _ComponentTypeName_ORIG = _ComponentTypeName;

                foundColumnNames.TryGetValue("PartName", out colName);
                if (sourceRow.Table.Columns[colName] != null)
                {
                    _PartName = sourceRow.Field<string>(colName);
                }
                _PartName_ORIG = _PartName;

                foundColumnNames.TryGetValue("VendorName", out colName);
                if (sourceRow.Table.Columns[colName] != null)
                {
                    _VendorName = sourceRow.Field<string>(colName);
                }
                _VendorName_ORIG = _VendorName;

                foundColumnNames.TryGetValue("InstallTime", out colName);
                if (sourceRow.Table.Columns[colName] != null)
                {
                    _InstallTime = sourceRow.Field<DateTime?>(colName);
                }
                _InstallTime_ORIG = _InstallTime;

                foundColumnNames.TryGetValue("InstallWorkerId", out colName);
                if (sourceRow.Table.Columns[colName] != null)
                {
                    _InstallWorkerId = sourceRow.Field<string>(colName);
                }
                _InstallWorkerId_ORIG = _InstallWorkerId;

                foundColumnNames.TryGetValue("RemoveTime", out colName);
                if (sourceRow.Table.Columns[colName] != null)
                {
                    _RemoveTime = sourceRow.Field<DateTime?>(colName);
                }
                _RemoveTime_ORIG = _RemoveTime;

                foundColumnNames.TryGetValue("RemoveWorkerId", out colName);
                if (sourceRow.Table.Columns[colName] != null)
                {
                    _RemoveWorkerId = sourceRow.Field<string>(colName);
                }
                _RemoveWorkerId_ORIG = _RemoveWorkerId;

                foundColumnNames.TryGetValue("LastEvent", out colName);
                if (sourceRow.Table.Columns[colName] != null)
                {
                    _LastEvent = sourceRow.Field<string>(colName);
                }
                _LastEvent_ORIG = _LastEvent;

                foundColumnNames.TryGetValue("Metrics", out colName);
                if (sourceRow.Table.Columns[colName] != null)
                {
                    _Metrics = sourceRow.Field<string>(colName);
                }
                _Metrics_ORIG = _Metrics;

                foundColumnNames.TryGetValue("Workers", out colName);
                if (sourceRow.Table.Columns[colName] != null)
                {
                    _Workers = sourceRow.Field<string>(colName);
                }
                _Workers_ORIG = _Workers;
            }
        }

        /// <summary>
        /// Same loading steps as the DataRow constructor, with the Database also stored so the
        /// parameterless write overloads can run on the result.
        /// </summary>
        public vTundishCampaign(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string colName = "";
            Dictionary<string, string> foundColumnNames = ResolveColumns(sourceRow, aliases);

            if (foundColumnNames != null)
            {
                //Save the database connection
                this.mySQLObject = database;

                foundColumnNames.TryGetValue("RootId", out colName);
                if (sourceRow.Table.Columns[colName] != null)
                {
                    _RootId = sourceRow.Field<int>(colName);
                }
                _RootId_ORIG = _RootId;

                foundColumnNames.TryGetValue("TaskId", out colName);
                if (sourceRow.Table.Columns[colName] != null)
                {
                    _TaskId = sourceRow.Field<int>(colName);
                }
                _TaskId_ORIG = _TaskId;

                foundColumnNames.TryGetValue("RootName", out colName);
                if (sourceRow.Table.Columns[colName] != null)
                {
                    _RootName = sourceRow.Field<string>(colName);
                }
                _RootName_ORIG = _RootName;

                foundColumnNames.TryGetValue("ComponentTypeId", out colName);
                if (sourceRow.Table.Columns[colName] != null)
                {
                    _ComponentTypeId = sourceRow.Field<int?>(colName);
                }
                _ComponentTypeId_ORIG = _ComponentTypeId;

                foundColumnNames.TryGetValue("ComponentTypeName", out colName);
                if (sourceRow.Table.Columns[colName] != null)
                {
                    _ComponentTypeName = sourceRow.Field<string>(colName);
                }
                _ComponentTypeName_ORIG = _ComponentTypeName;

                foundColumnNames.TryGetValue("PartName", out colName);
                if (sourceRow.Table.Columns[colName] != null)
                {
                    _PartName = sourceRow.Field<string>(colName);
                }
                _PartName_ORIG = _PartName;

                foundColumnNames.TryGetValue("VendorName", out colName);
                if (sourceRow.Table.Columns[colName] != null)
                {
                    _VendorName = sourceRow.Field<string>(colName);
                }
                _VendorName_ORIG = _VendorName;

                foundColumnNames.TryGetValue("InstallTime", out colName);
                if (sourceRow.Table.Columns[colName] != null)
                {
                    _InstallTime = sourceRow.Field<DateTime?>(colName);
                }
                _InstallTime_ORIG = _InstallTime;

                foundColumnNames.TryGetValue("InstallWorkerId", out colName);
                if (sourceRow.Table.Columns[colName] != null)
                {
                    _InstallWorkerId = sourceRow.Field<string>(colName);
                }
                _InstallWorkerId_ORIG = _InstallWorkerId;

                foundColumnNames.TryGetValue("RemoveTime", out colName);
                if (sourceRow.Table.Columns[colName] != null)
                {
                    _RemoveTime = sourceRow.Field<DateTime?>(colName);
                }
                _RemoveTime_ORIG = _RemoveTime;

                foundColumnNames.TryGetValue("RemoveWorkerId", out colName);
                if (sourceRow.Table.Columns[colName] != null)
                {
                    _RemoveWorkerId = sourceRow.Field<string>(colName);
                }
                _RemoveWorkerId_ORIG = _RemoveWorkerId;

                foundColumnNames.TryGetValue("LastEvent", out colName);
                if (sourceRow.Table.Columns[colName] != null)
                {
                    _LastEvent = sourceRow.Field<string>(colName);
                }
                _LastEvent_ORIG = _LastEvent;

                foundColumnNames.TryGetValue("Metrics", out colName);
                if (sourceRow.Table.Columns[colName] != null)
                {
                    _Metrics = sourceRow.Field<string>(colName);
                }
                _Metrics_ORIG = _Metrics;

                foundColumnNames.TryGetValue("Workers", out colName);
                if (sourceRow.Table.Columns[colName] != null)
                {
                    _Workers = sourceRow.Field<string>(colName);
                }
                _Workers_ORIG = _Workers;
            }
        }

        /// <summary>
        /// Runs an unfiltered SELECT * and keeps only the first row returned; with no ORDER BY, the
        /// database decides which row that is. Returns null for an empty result. The row uses the
        /// default column mapping with no aliases, and the Database is attached afterwards so the
        /// parameterless overloads work on the record.
        /// </summary>
        public static vTundishCampaign SelectOne(Database database)
        {
            vTundishCampaign record = null;

            string cmdText = "SELECT * FROM vTundishCampaign";
            DataTable myDataTable = database.ExecuteSelect(cmdText);
            if (myDataTable.Rows.Count > 0)
            {
                record = new vTundishCampaign(myDataTable.Rows[0]);
                record.mySQLObject = database;
            }
            return record;
        }

        public static void SelectMax()
        {
        }

        /// <summary>
        /// where and orderBy are pasted into the SQL text exactly as given, after the WHERE and
        /// ORDER BY keywords that are added here. They must not be null, since their Length is
        /// read, and an empty string leaves the clause out. rowCount above 0 adds TOP n, and 0 or
        /// less means no limit. Example: 5, "TaskId = 3", "InstallTime DESC" gives SELECT TOP 5 *
        /// FROM vTundishCampaign WHERE TaskId = 3 ORDER BY InstallTime DESC.
        /// </summary>
        public static List<vTundishCampaign> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            List<vTundishCampaign> records = new List<vTundishCampaign>();
            string cmdText = "";
            if (rowCount > 0)
            {
                if (where.Length > 0)
                {
                    cmdText = string.Format("SELECT TOP {0} * FROM vTundishCampaign WHERE {1}", rowCount, where);
                }
                else
                {
                    cmdText = string.Format("SELECT TOP {0} * FROM vTundishCampaign", rowCount);
                }
            }
            else
            {
                if (where.Length > 0)
                {
                    cmdText = string.Format("SELECT * FROM vTundishCampaign WHERE {0}", where);
                }
                else
                {
                    cmdText = string.Format("SELECT * FROM vTundishCampaign");
                }
            }
            if (orderBy.Length > 0)
            {
                cmdText += string.Format(" ORDER BY {0}", orderBy);
            }

            DataTable myDataTable = database.ExecuteSelect(cmdText);

            // Each row is loaded with the default mapping and bound to the same Database. An empty
            // result gives an empty list, never null.
            foreach (DataRow row in myDataTable.Rows)
            {
                vTundishCampaign record = new vTundishCampaign(row);
                record.mySQLObject = database;
                records.Add(record);
            }
            return records;
        }
        /// <summary>
        /// Builds an INSERT that lists only the columns whose per-column flag is set, in
        /// ColumnNames order, with the values inlined as SQL literals. del becomes "," after the
        /// first column, so only later columns get a separating comma. Example: after RootId = 7
        /// and RootName = "Ladle 'A'", the text is INSERT INTO vTundishCampaign(RootId,RootName)
        /// VALUES (7,'Ladle ''A''').
        /// </summary>
        public string CreateInsert()
        {
            string insert = "INSERT INTO vTundishCampaign";
            string fields = "(";

            string values = " VALUES (";

            string del = "";

            // Flags, not comparisons with the baselines, decide inclusion. A column that was never
            // assigned is left out of the statement, and the database supplies its value.
            if (RootIdDirty)
            {
                fields += string.Format("{0}RootId", del);
                // Integers go in unquoted, formatted by string.Format.
                values += string.Format("{0}{1}", del, _RootId);
                del = ",";
            }

            if (TaskIdDirty)
            {
                fields += string.Format("{0}TaskId", del);
                values += string.Format("{0}{1}", del, _TaskId);
                del = ",";
            }

            if (RootNameDirty)
            {
                fields += string.Format("{0}RootName", del);
                string tempRootName = RootName;
                // Doubling each single quote keeps the text inside one SQL string literal. The ?.
                // leaves null as null, so it is written as the bare keyword null rather than as a
                // quoted string.
                tempRootName = tempRootName?.Replace("'", "''");
                values += tempRootName == null ? string.Format("{0}null", del) : string.Format("{0}'{1}'", del, tempRootName);
                del = ",";
            }

            if (ComponentTypeIdDirty)
            {
                fields += string.Format("{0}ComponentTypeId", del);
                if (_ComponentTypeId == null)
                {
                    values += string.Format("{0}null", del);
                }
                else
                {
                    values += string.Format("{0}{1}", del, _ComponentTypeId);
                }
                del = ",";
            }

            if (ComponentTypeNameDirty)
            {
                fields += string.Format("{0}ComponentTypeName", del);
                string tempComponentTypeName = ComponentTypeName;
                tempComponentTypeName = tempComponentTypeName?.Replace("'", "''");
                values += tempComponentTypeName == null ? string.Format("{0}null", del) : string.Format("{0}'{1}'", del, tempComponentTypeName);
                del = ",";
            }

            if (PartNameDirty)
            {
                fields += string.Format("{0}PartName", del);
                string tempPartName = PartName;
                tempPartName = tempPartName?.Replace("'", "''");
                values += tempPartName == null ? string.Format("{0}null", del) : string.Format("{0}'{1}'", del, tempPartName);
                del = ",";
            }

            if (VendorNameDirty)
            {
                fields += string.Format("{0}VendorName", del);
                string tempVendorName = VendorName;
                tempVendorName = tempVendorName?.Replace("'", "''");
                values += tempVendorName == null ? string.Format("{0}null", del) : string.Format("{0}'{1}'", del, tempVendorName);
                del = ",";
            }

            if (InstallTimeDirty)
            {
                fields += string.Format("{0}InstallTime", del);
                if (_InstallTime == null)
                {
                    values += string.Format("{0}null", del);
                }
                else
                {
                    // Dates are written as quoted invariant-culture text with a literal T,
                    // millisecond precision and no time-zone offset, so the thread culture cannot
                    // change the output; ticks finer than a millisecond are dropped.
                    values += string.Format("{0}'{1}'", del, _InstallTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                }
                del = ",";
            }

            if (InstallWorkerIdDirty)
            {
                fields += string.Format("{0}InstallWorkerId", del);
                string tempInstallWorkerId = InstallWorkerId;
                tempInstallWorkerId = tempInstallWorkerId?.Replace("'", "''");
                values += tempInstallWorkerId == null ? string.Format("{0}null", del) : string.Format("{0}'{1}'", del, tempInstallWorkerId);
                del = ",";
            }

            if (RemoveTimeDirty)
            {
                fields += string.Format("{0}RemoveTime", del);
                if (_RemoveTime == null)
                {
                    values += string.Format("{0}null", del);
                }
                else
                {
                    values += string.Format("{0}'{1}'", del, _RemoveTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                }
                del = ",";
            }

            if (RemoveWorkerIdDirty)
            {
                fields += string.Format("{0}RemoveWorkerId", del);
                string tempRemoveWorkerId = RemoveWorkerId;
                tempRemoveWorkerId = tempRemoveWorkerId?.Replace("'", "''");
                values += tempRemoveWorkerId == null ? string.Format("{0}null", del) : string.Format("{0}'{1}'", del, tempRemoveWorkerId);
                del = ",";
            }

            if (LastEventDirty)
            {
                fields += string.Format("{0}LastEvent", del);
                string tempLastEvent = LastEvent;
                tempLastEvent = tempLastEvent?.Replace("'", "''");
                values += tempLastEvent == null ? string.Format("{0}null", del) : string.Format("{0}'{1}'", del, tempLastEvent);
                del = ",";
            }

            if (MetricsDirty)
            {
                fields += string.Format("{0}Metrics", del);
                string tempMetrics = Metrics;
                tempMetrics = tempMetrics?.Replace("'", "''");
                values += tempMetrics == null ? string.Format("{0}null", del) : string.Format("{0}'{1}'", del, tempMetrics);
                del = ",";
            }

            if (WorkersDirty)
            {
                fields += string.Format("{0}Workers", del);
                string tempWorkers = Workers;
                tempWorkers = tempWorkers?.Replace("'", "''");
                values += tempWorkers == null ? string.Format("{0}null", del) : string.Format("{0}'{1}'", del, tempWorkers);
                del = ",";
            }

            insert += fields + ")";
            insert += values + ")";

            // When no flag was set, del is still empty, and the method returns an empty string
            // instead of the column-less text built above.
            return del.Length > 0 ? insert : "";
        }

        /// <summary>
        /// Sends CreateInsert's text and returns the database's InsertResults, or returns null
        /// without touching the database when nothing is flagged. The flags are cleared and the
        /// baselines moved to the current values only when RowCount is above 0. A null result or
        /// zero rows leaves them in place, so the same insert can be sent again.
        /// </summary>
        public InsertResults Insert(Database database)
        {
            InsertResults results = null;
            string commitCMD = CreateInsert();

            if (commitCMD.Length > 0)
            {
                results = database.ExecuteInsert(commitCMD);
                if (results != null)
                {
                    if (results.RowCount > 0)
                    {
                        // Everything is saved to the DB, so clear all Dirty flags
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
                        // Moving the baselines makes ResetRecord return to the saved values and
                        // makes Update(database, where) see no pending change.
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
            }
            return results;
        }

        /// <summary>
        /// Performs an INSERT using a database connection that was originally defined using the 
        /// second constructor taking a Database as a parameter.
        /// </summary>
        /// <returns></returns>
        public InsertResults Insert()
        {
            InsertResults results = null;
            // mySQLObject is set by the Database constructors, copied by the copy constructor, and
            // assigned by SelectOne and SelectMany. On any other object this throws before any SQL
            // is built.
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
        /// Builds an UPDATE whose SET list follows the per-column flags, in ColumnNames order.
        /// There is no WHERE clause, so the statement applies to every row the view exposes. The
        /// flags are left as they are; UpdateNoWhereClause clears them after a successful run.
        /// </summary>
        public string CreateUpdate()
        {
            string commitCMD = "";
            if (dirty)
            {
                // dirty is dropped here, and each flagged column below raises it again. If dirty
                // was set without any column flag, the method returns an empty string and leaves
                // dirty false as a side effect.
                dirty = false;
                string del = "";

                string statement = "";

                commitCMD = "UPDATE vTundishCampaign SET ";

                if (RootIdDirty)
                {
                    // Raising dirty again records that this call produced at least one SET item.
                    dirty = true;
                    statement = string.Format("{0}RootId = {1}", del, _RootId);
                    del = ",";
                    commitCMD += statement;
                }

                if (TaskIdDirty)
                {
                    dirty = true;
                    statement = string.Format("{0}TaskId = {1}", del, _TaskId);
                    del = ",";
                    commitCMD += statement;
                }

                if (RootNameDirty)
                {
                    dirty = true;
                    // Null is tested before quoting because the Replace below is called without ?.
                    // and would throw on a null string.
                    if (_RootName == null)
                    {
                        statement = string.Format("{0}RootName = NULL", del, _RootName);
                    }
                    else
                    {
                        string tempRootName = RootName;
                        tempRootName = tempRootName.Replace("'", "''");
                        statement = string.Format("{0}RootName = '{1}'", del, tempRootName);
                    }
                    del = ",";
                    commitCMD += statement;
                }

                if (ComponentTypeIdDirty)
                {
                    dirty = true;
                    if (_ComponentTypeId == null)
                    {
                        statement = string.Format("{0}ComponentTypeId = NULL", del, _ComponentTypeId);
                    }
                    else
                    {
                        statement = string.Format("{0}ComponentTypeId = {1}", del, _ComponentTypeId);
                    }
                    del = ",";
                    commitCMD += statement;
                }

                if (ComponentTypeNameDirty)
                {
                    dirty = true;
                    if (_ComponentTypeName == null)
                    {
                        statement = string.Format("{0}ComponentTypeName = NULL", del, _ComponentTypeName);
                    }
                    else
                    {
                        string tempComponentTypeName = ComponentTypeName;
                        tempComponentTypeName = tempComponentTypeName.Replace("'", "''");
                        statement = string.Format("{0}ComponentTypeName = '{1}'", del, tempComponentTypeName);
                    }
                    del = ",";
                    commitCMD += statement;
                }

                if (PartNameDirty)
                {
                    dirty = true;
                    if (_PartName == null)
                    {
                        statement = string.Format("{0}PartName = NULL", del, _PartName);
                    }
                    else
                    {
                        string tempPartName = PartName;
                        tempPartName = tempPartName.Replace("'", "''");
                        statement = string.Format("{0}PartName = '{1}'", del, tempPartName);
                    }
                    del = ",";
                    commitCMD += statement;
                }

                if (VendorNameDirty)
                {
                    dirty = true;
                    if (_VendorName == null)
                    {
                        statement = string.Format("{0}VendorName = NULL", del, _VendorName);
                    }
                    else
                    {
                        string tempVendorName = VendorName;
                        tempVendorName = tempVendorName.Replace("'", "''");
                        statement = string.Format("{0}VendorName = '{1}'", del, tempVendorName);
                    }
                    del = ",";
                    commitCMD += statement;
                }

                if (InstallTimeDirty)
                {
                    dirty = true;
                    if (_InstallTime == null)
                    {
                        statement = string.Format("{0}InstallTime = NULL", del, _InstallTime);
                    }
                    else
                    {
                        // Uses the same invariant date text as CreateInsert, so inserted and
                        // updated timestamps are formatted the same way.
                        statement = string.Format("{0}InstallTime = '{1}'", del, _InstallTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    del = ",";
                    commitCMD += statement;
                }

                if (InstallWorkerIdDirty)
                {
                    dirty = true;
                    if (_InstallWorkerId == null)
                    {
                        statement = string.Format("{0}InstallWorkerId = NULL", del, _InstallWorkerId);
                    }
                    else
                    {
                        string tempInstallWorkerId = InstallWorkerId;
                        tempInstallWorkerId = tempInstallWorkerId.Replace("'", "''");
                        statement = string.Format("{0}InstallWorkerId = '{1}'", del, tempInstallWorkerId);
                    }
                    del = ",";
                    commitCMD += statement;
                }

                if (RemoveTimeDirty)
                {
                    dirty = true;
                    if (_RemoveTime == null)
                    {
                        statement = string.Format("{0}RemoveTime = NULL", del, _RemoveTime);
                    }
                    else
                    {
                        statement = string.Format("{0}RemoveTime = '{1}'", del, _RemoveTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    del = ",";
                    commitCMD += statement;
                }

                if (RemoveWorkerIdDirty)
                {
                    dirty = true;
                    if (_RemoveWorkerId == null)
                    {
                        statement = string.Format("{0}RemoveWorkerId = NULL", del, _RemoveWorkerId);
                    }
                    else
                    {
                        string tempRemoveWorkerId = RemoveWorkerId;
                        tempRemoveWorkerId = tempRemoveWorkerId.Replace("'", "''");
                        statement = string.Format("{0}RemoveWorkerId = '{1}'", del, tempRemoveWorkerId);
                    }
                    del = ",";
                    commitCMD += statement;
                }

                if (LastEventDirty)
                {
                    dirty = true;
                    if (_LastEvent == null)
                    {
                        statement = string.Format("{0}LastEvent = NULL", del, _LastEvent);
                    }
                    else
                    {
                        string tempLastEvent = LastEvent;
                        tempLastEvent = tempLastEvent.Replace("'", "''");
                        statement = string.Format("{0}LastEvent = '{1}'", del, tempLastEvent);
                    }
                    del = ",";
                    commitCMD += statement;
                }

                if (MetricsDirty)
                {
                    dirty = true;
                    if (_Metrics == null)
                    {
                        statement = string.Format("{0}Metrics = NULL", del, _Metrics);
                    }
                    else
                    {
                        string tempMetrics = Metrics;
                        tempMetrics = tempMetrics.Replace("'", "''");
                        statement = string.Format("{0}Metrics = '{1}'", del, tempMetrics);
                    }
                    del = ",";
                    commitCMD += statement;
                }

                if (WorkersDirty)
                {
                    dirty = true;
                    if (_Workers == null)
                    {
                        statement = string.Format("{0}Workers = NULL", del, _Workers);
                    }
                    else
                    {
                        string tempWorkers = Workers;
                        tempWorkers = tempWorkers.Replace("'", "''");
                        statement = string.Format("{0}Workers = '{1}'", del, tempWorkers);
                    }
                    del = ",";
                    commitCMD += statement;
                }
            }

            // Covers both cases: no change on entry, and dirty set with no column flag. In the
            // second case commitCMD still holds "UPDATE vTundishCampaign SET " and is discarded
            // here.
            if (!dirty)
            {
                commitCMD = "";
            }
            return commitCMD;
        }

        /// <summary>
        /// Returns true without calling the database when CreateUpdate has nothing to send.
        /// Otherwise it returns true only when ExecuteUpdate reports at least one row. On success
        /// every flag is cleared and every baseline set to the current value. On failure both stay
        /// as they were, so the same SET list is rebuilt on the next call.
        /// </summary>
        public bool UpdateNoWhereClause(Database database)
        {
            bool results = true;
            string commitCMD = CreateUpdate();

            if (commitCMD.Length > 0)
            {
                // A result of zero rows counts as failure, which includes the case of an empty
                // view.
                results = (database.ExecuteUpdate(commitCMD) > 0);
                if (results)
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

            return results;
        }
        /// <summary>
        /// Performs an UPDATE using a database connection that was originally defined using the 
        /// second constructor taking a Database as a parameter.
        /// </summary>
        /// <returns></returns>
        public bool UpdateNoWhereClause()
        {
            // Uses the stored Database and throws if none was attached.
            bool results = false;
            if (mySQLObject != null)
            {
                results = UpdateNoWhereClause(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }

            return results;
        }

        /// <summary>
        /// Unlike CreateUpdate, this picks columns by comparing each value with its baseline, so a
        /// setter call that restores the original value sends nothing for that column. where is
        /// appended after one space and no keyword is added, so it must carry its own WHERE.
        /// Example: TaskId changed from 3 to 4 with where "WHERE RootId = 7" gives UPDATE
        /// vTundishCampaign SET TaskId = 4 WHERE RootId = 7.
        /// </summary>
        public bool Update(Database database, string where)
        {
            bool results = true;
            string del = "";

            string statement = "";

            string commitCMD = "UPDATE vTundishCampaign SET ";

            // Strings are compared by value with !=, and two null nullables count as equal, so
            // only a real change in content emits a SET item.
            if (_RootId != _RootId_ORIG)
            {
                statement = string.Format("{0}RootId = {1}", del, _RootId);
                del = ",";
                commitCMD += statement;
            }

            if (_TaskId != _TaskId_ORIG)
            {
                statement = string.Format("{0}TaskId = {1}", del, _TaskId);
                del = ",";
                commitCMD += statement;
            }

            if (_RootName != _RootName_ORIG)
            {
                string tempRootName = RootName;
                tempRootName = tempRootName?.Replace("'", "''");
                statement = tempRootName == null ? string.Format("{0}RootName = NULL", del) : string.Format("{0}RootName = '{1}'", del, tempRootName);
                del = ",";
                commitCMD += statement;
            }

            if (_ComponentTypeId != _ComponentTypeId_ORIG)
            {
                if (_ComponentTypeId == null)
                {
                    statement = string.Format("{0}ComponentTypeId = NULL", del);
                }
                else
                {
                    statement = string.Format("{0}ComponentTypeId = {1}", del, _ComponentTypeId);
                }
                del = ",";
                commitCMD += statement;
            }

            if (_ComponentTypeName != _ComponentTypeName_ORIG)
            {
                string tempComponentTypeName = ComponentTypeName;
                tempComponentTypeName = tempComponentTypeName?.Replace("'", "''");
                statement = tempComponentTypeName == null ? string.Format("{0}ComponentTypeName = NULL", del) : string.Format("{0}ComponentTypeName = '{1}'", del, tempComponentTypeName);
                del = ",";
                commitCMD += statement;
            }

            if (_PartName != _PartName_ORIG)
            {
                string tempPartName = PartName;
                tempPartName = tempPartName?.Replace("'", "''");
                statement = tempPartName == null ? string.Format("{0}PartName = NULL", del) : string.Format("{0}PartName = '{1}'", del, tempPartName);
                del = ",";
                commitCMD += statement;
            }

            if (_VendorName != _VendorName_ORIG)
            {
                string tempVendorName = VendorName;
                tempVendorName = tempVendorName?.Replace("'", "''");
                statement = tempVendorName == null ? string.Format("{0}VendorName = NULL", del) : string.Format("{0}VendorName = '{1}'", del, tempVendorName);
                del = ",";
                commitCMD += statement;
            }

            if (_InstallTime != _InstallTime_ORIG)
            {
                if (_InstallTime == null)
                {
                    statement = string.Format("{0}InstallTime = NULL", del);
                }
                else
                {
                    statement = string.Format("{0}InstallTime = '{1}'", del, _InstallTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                }
                del = ",";
                commitCMD += statement;
            }

            if (_InstallWorkerId != _InstallWorkerId_ORIG)
            {
                string tempInstallWorkerId = InstallWorkerId;
                tempInstallWorkerId = tempInstallWorkerId?.Replace("'", "''");
                statement = tempInstallWorkerId == null ? string.Format("{0}InstallWorkerId = NULL", del) : string.Format("{0}InstallWorkerId = '{1}'", del, tempInstallWorkerId);
                del = ",";
                commitCMD += statement;
            }

            if (_RemoveTime != _RemoveTime_ORIG)
            {
                if (_RemoveTime == null)
                {
                    statement = string.Format("{0}RemoveTime = NULL", del);
                }
                else
                {
                    statement = string.Format("{0}RemoveTime = '{1}'", del, _RemoveTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                }
                del = ",";
                commitCMD += statement;
            }

            if (_RemoveWorkerId != _RemoveWorkerId_ORIG)
            {
                string tempRemoveWorkerId = RemoveWorkerId;
                tempRemoveWorkerId = tempRemoveWorkerId?.Replace("'", "''");
                statement = tempRemoveWorkerId == null ? string.Format("{0}RemoveWorkerId = NULL", del) : string.Format("{0}RemoveWorkerId = '{1}'", del, tempRemoveWorkerId);
                del = ",";
                commitCMD += statement;
            }

            if (_LastEvent != _LastEvent_ORIG)
            {
                string tempLastEvent = LastEvent;
                tempLastEvent = tempLastEvent?.Replace("'", "''");
                statement = tempLastEvent == null ? string.Format("{0}LastEvent = NULL", del) : string.Format("{0}LastEvent = '{1}'", del, tempLastEvent);
                del = ",";
                commitCMD += statement;
            }

            if (_Metrics != _Metrics_ORIG)
            {
                string tempMetrics = Metrics;
                tempMetrics = tempMetrics?.Replace("'", "''");
                statement = tempMetrics == null ? string.Format("{0}Metrics = NULL", del) : string.Format("{0}Metrics = '{1}'", del, tempMetrics);
                del = ",";
                commitCMD += statement;
            }

            if (_Workers != _Workers_ORIG)
            {
                string tempWorkers = Workers;
                tempWorkers = tempWorkers?.Replace("'", "''");
                statement = tempWorkers == null ? string.Format("{0}Workers = NULL", del) : string.Format("{0}Workers = '{1}'", del, tempWorkers);
                del = ",";
                commitCMD += statement;
            }

            commitCMD += " ";
            commitCMD += where;

            // If no column changed, del is still empty and nothing runs, so the method returns
            // true. Neither the flags nor the baselines are touched, so a second call sends the
            // same changes again.
            if (del.Length > 0)
            {
                results = (database.ExecuteUpdate(commitCMD) > 0);
            }
            return results;
        }


        /// <summary>
        /// Chooses between INSERT and the UPDATE without WHERE by checking whether the view holds
        /// any row at all. On the update path it returns a built InsertResults of 1 for success or
        /// 0 for failure, both with null as the second argument.
        /// </summary>
        public InsertResults InsertOrUpdateNoWhereClause(Database database)
        {
            InsertResults results = null;
            bool doInsert = true;
            // Has no filter, so it asks whether the view has any row, not whether this record's
            // row exists.
            string query = string.Format(
                @"SELECT COUNT(*) FROM vTundishCampaign "
                );
            DataTable records = database.ExecuteSelect(query);
            // If the count query returns no rows, doInsert stays true and the insert path runs.
            if (records.Rows.Count > 0)
            {
                doInsert = (Convert.ToInt32(records.Rows[0][0]) == 0);
            }
            if (doInsert)
            {
                results = Insert(database);
                // IdentityValid runs only when a result came back; the ?. skips it for the null
                // that Insert returns when nothing is flagged.
                results?.IdentityValid();
                if (results != null)
                {
                    if (results.RowCount > 0)
                    {
                        dirty = false;
                    }
                }
            }
            else
            {
                // UpdateNoWhereClause also returns true when nothing was flagged and no SQL ran,
                // so this path can report 1 without writing anything.
                if (UpdateNoWhereClause(database))
                {
                    results = new InsertResults(1, null); // Success
                    dirty = false;
                }
                else
                {
                    results = new InsertResults(0, null); // Failed
                }
            }
            return results;
        }
        /// <summary>
        /// Performs an INSERT OR UPDATE using a database connection that was originally defined using the 
        /// second constructor taking a Database as a parameter.
        /// </summary>
        /// <returns></returns>
        public InsertResults InsertOrUpdateNoWhereClause()
        {
            // Uses the stored Database and throws if none was attached.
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

        /// <summary>
        /// keyWhere is declared empty and nothing adds to it, so the check below fires on every
        /// call. The method throws with the message about the missing unique key, and the DELETE
        /// text is never returned.
        /// </summary>
        public string CreateDelete()
        {
            string commitCMD = "DELETE FROM vTundishCampaign ";
            string keyWhere = "";
            if (keyWhere.Length == 0)
            {
                throw new Exception("No unique key exists for this table.  Cannot call CreateDelete");
            }
            return commitCMD;
        }
        /// <summary>
        /// CreateDelete throws before any SQL exists, so ExecuteDelete is never reached from here,
        /// and the exception passes to the caller.
        /// </summary>
        public bool DeleteNoWhereClause(Database database)
        {
            bool results = true;
            string commitCMD = CreateDelete();

            if (commitCMD.Length > 0)
            {
                results = (database.ExecuteDelete(commitCMD) > 0);
            }
            return results;
        }
        /// <summary>
        /// Performs an DELETE using a database connection that was originally defined using the 
        /// second constructor taking a Database as a parameter.
        /// </summary>
        /// <returns></returns>
        public bool DeleteNoWhereClause()
        {
            // Throws either because no Database is stored or, when one is stored, through
            // CreateDelete.
            bool results = false;
            if (mySQLObject != null)
            {
                results = DeleteNoWhereClause(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }

            return results;
        }

        /// <summary>
        /// Here where is only the condition, because the WHERE keyword is already in the text,
        /// unlike Update, whose where must include the keyword. The condition is inserted as given.
        /// Returns true only when at least one row was deleted. Example: "RootId = 7" gives DELETE
        /// FROM vTundishCampaign WHERE RootId = 7.
        /// </summary>
        public static bool Delete(Database database, string where)
        {
            bool results = true;
            string commitCMD = string.Format("DELETE FROM vTundishCampaign WHERE {0}", where);

            if (commitCMD.Length > 0)
            {
                results = (database.ExecuteDelete(commitCMD) > 0);
            }
            return results;
        }
        /// <summary>
        /// Passes the stored Database to the static Delete and throws if none was attached. It
        /// neither reads nor resets this object's values or flags.
        /// </summary>
        public bool Delete(string where)
        {
            bool results = false;
            if (mySQLObject != null)
            {
                results = Delete(mySQLObject, where);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return results;
        }
    }
}
