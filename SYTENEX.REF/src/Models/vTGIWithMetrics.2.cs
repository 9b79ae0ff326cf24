/*
 * Maps rows of the vTGIWithMetrics table or view to objects and writes changes back as SQL text
 * built by string formatting. Objects come from SelectOne or SelectMany, or from a DataRow whose
 * columns ResolveColumns matches to the thirteen fields, possibly through aliases; each field
 * keeps a _ORIG twin holding its loaded value so that ResetRecord can roll back. Property setters
 * mark both the whole object and the single field as changed, and CreateInsert and CreateUpdate
 * emit only flagged fields, while Update(database, where) instead compares current values with the
 * _ORIG twins. After a successful Insert or UpdateNoWhereClause the flags clear and the twins take
 * the current values. Instance methods without a Database argument use the one stored at
 * construction or by the select methods and throw when it is null.
 */
using CommonLibrary;
using CommonLibrary.Database;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;


namespace SYTENEX.REF.Models;

    public class vTGIWithMetrics
    {
        #region Instance Variables
        /// <summary>
        /// Sits next to the ComponentTypeName setter, which passes the literal 50 to Left rather
        /// than reading this field, so changing one does not change the other.
        /// </summary>
        public readonly static int ComponentTypeNameMaxLength = 50;
        public readonly static int MetricsMaxLength = -1;
        public readonly static int WorkersMaxLength = -1;
        public readonly static int PartMaxLength = -1;

        /// <summary>
        /// Logical column names in the order ResolveColumns expects to find them as one contiguous
        /// run in a wider result set; they are also the keys of the dictionary it returns, so
        /// renaming or reordering an entry changes how rows bind.
        /// </summary>
        private string[] ColumnNames = { "TaskGroupInstanceId","TaskId","RootId","ComponentTypeId","PartId","PerformTime","ComponentTypeName","IsRepair","IsOrphan","Timestamp","Metrics","Workers","Part" };
        /// <summary>
        /// Raised by every property setter and cleared after a successful insert or where-less
        /// update; CreateUpdate also uses it as an accumulator while it builds the SET list.
        /// </summary>
        private bool dirty;
        /// <summary>
        /// Cleared by ResetRecord; the only writer shown besides that is the private MarkForDelete
        /// property.
        /// </summary>
        private bool markForDelete;
        /// <summary>
        /// Database used by the overloads that take no Database argument; set by the Database
        /// constructors, the copy constructor, SelectOne and SelectMany, and left null by the other
        /// constructors, so those overloads throw for such objects.
        /// </summary>
        private Database mySQLObject;

        /// <summary>
        /// Non-nullable ids start at Constants.UNDEFINEDINT rather than zero, and keep that value
        /// when a loaded row lacks the column.
        /// </summary>
        private int _TaskGroupInstanceId = Constants.UNDEFINEDINT;
        /// <summary>
        /// Each _ORIG twin holds the value as last loaded, copied, inserted or updated; ResetRecord
        /// restores from it and Update(database, where) diffs against it.
        /// </summary>
        private int _TaskGroupInstanceId_ORIG = Constants.UNDEFINEDINT;
        /// <summary>
        /// Per-field flag raised by the setter even when the new value equals the old one;
        /// CreateInsert and CreateUpdate include a column only when its flag is set.
        /// </summary>
        private bool TaskGroupInstanceIdDirty;

        private int? _TaskId;
        private int? _TaskId_ORIG;
        private bool TaskIdDirty;

        private int _RootId = Constants.UNDEFINEDINT;
        private int _RootId_ORIG = Constants.UNDEFINEDINT;
        private bool RootIdDirty;

        private int? _ComponentTypeId;
        private int? _ComponentTypeId_ORIG;
        private bool ComponentTypeIdDirty;

        private int? _PartId;
        private int? _PartId_ORIG;
        private bool PartIdDirty;

        private DateTime? _PerformTime;
        private DateTime? _PerformTime_ORIG;
        private bool PerformTimeDirty;

        private string _ComponentTypeName;
        private string _ComponentTypeName_ORIG;
        private bool ComponentTypeNameDirty;

        private bool? _IsRepair;
        private bool? _IsRepair_ORIG;
        private bool IsRepairDirty;

        private bool? _IsOrphan;
        private bool? _IsOrphan_ORIG;
        private bool IsOrphanDirty;

        private DateTime? _Timestamp;
        private DateTime? _Timestamp_ORIG;
        private bool TimestampDirty;

        private string _Metrics;
        private string _Metrics_ORIG;
        private bool MetricsDirty;

        private string _Workers;
        private string _Workers_ORIG;
        private bool WorkersDirty;

        private string _Part;
        private string _Part_ORIG;
        private bool PartDirty;

        bool Dirty { get { return dirty; } }
        bool MarkForDelete { get { return markForDelete; } set { markForDelete = value; } }
        #endregion instance variables
        #region Properties

        /// <summary>
        /// Every setter follows the same pattern: store the value, then raise the object-wide dirty
        /// flag and this field's flag, with no comparison to the previous value.
        /// </summary>
        public int TaskGroupInstanceId
        {
            get { return _TaskGroupInstanceId; }
            set
            {
                _TaskGroupInstanceId = value;
                dirty = true;
                TaskGroupInstanceIdDirty = true;
            }
        }
        public int? TaskId
        {
            get { return _TaskId; }
            set
            {
                _TaskId = value;
                dirty = true;
                TaskIdDirty = true;
            }
        }
        public int RootId
        {
            get { return _RootId; }
            set
            {
                _RootId = value;
                dirty = true;
                RootIdDirty = true;
            }
        }
        public int? ComponentTypeId
        {
            get { return _ComponentTypeId; }
            set
            {
                _ComponentTypeId = value;
                dirty = true;
                ComponentTypeIdDirty = true;
            }
        }
        public int? PartId
        {
            get { return _PartId; }
            set
            {
                _PartId = value;
                dirty = true;
                PartIdDirty = true;
            }
        }
        public DateTime? PerformTime
        {
            get { return _PerformTime; }
            set
            {
                _PerformTime = value;
                dirty = true;
                PerformTimeDirty = true;
            }
        }
        public string ComponentTypeName
        {
            get { return _ComponentTypeName; }
            set
            {
                // The stored value is what Left returns for the bound 50, not the raw argument, so
                // CreateInsert and CreateUpdate send that returned text.
                _ComponentTypeName = value.Left(50);
                dirty = true;
                ComponentTypeNameDirty = true;
            }
        }
        public bool? IsRepair
        {
            get { return _IsRepair; }
            set
            {
                _IsRepair = value;
                dirty = true;
                IsRepairDirty = true;
            }
        }
        public bool? IsOrphan
        {
            get { return _IsOrphan; }
            set
            {
                _IsOrphan = value;
                dirty = true;
                IsOrphanDirty = true;
            }
        }
        public DateTime? Timestamp
        {
            get { return _Timestamp; }
            set
            {
                _Timestamp = value;
                dirty = true;
                TimestampDirty = true;
            }
        }
        public string Metrics
        {
            get { return _Metrics; }
            set
            {
                // Metrics, Workers and Part pass -1 to Left, matching their -1 MaxLength fields,
                // and store whatever Left returns.
                _Metrics = value.Left(-1);
                dirty = true;
                MetricsDirty = true;
            }
        }
        public string Workers
        {
            get { return _Workers; }
            set
            {
                _Workers = value.Left(-1);
                dirty = true;
                WorkersDirty = true;
            }
        }
        public string Part
        {
            get { return _Part; }
            set
            {
                _Part = value.Left(-1);
                dirty = true;
                PartDirty = true;
            }
        }

        #endregion properties
        #region Operations
        /// <summary>
        /// Rolls every field back to its _ORIG snapshot and clears all change flags, so a following
        /// CreateInsert or CreateUpdate returns an empty string until a property is set again.
        /// </summary>
        public void ResetRecord()
        {
            _TaskGroupInstanceId = _TaskGroupInstanceId_ORIG;
            TaskGroupInstanceIdDirty = false;

            _TaskId = _TaskId_ORIG;
            TaskIdDirty = false;

            _RootId = _RootId_ORIG;
            RootIdDirty = false;

            _ComponentTypeId = _ComponentTypeId_ORIG;
            ComponentTypeIdDirty = false;

            _PartId = _PartId_ORIG;
            PartIdDirty = false;

            _PerformTime = _PerformTime_ORIG;
            PerformTimeDirty = false;

            _ComponentTypeName = _ComponentTypeName_ORIG;
            ComponentTypeNameDirty = false;

            _IsRepair = _IsRepair_ORIG;
            IsRepairDirty = false;

            _IsOrphan = _IsOrphan_ORIG;
            IsOrphanDirty = false;

            _Timestamp = _Timestamp_ORIG;
            TimestampDirty = false;

            _Metrics = _Metrics_ORIG;
            MetricsDirty = false;

            _Workers = _Workers_ORIG;
            WorkersDirty = false;

            _Part = _Part_ORIG;
            PartDirty = false;

            dirty = false;
            markForDelete = false;
        }

        /// <summary>
        /// Builds a map from each of the thirteen logical names to the actual column name to read
        /// in sourceRow. The dictionary holds either all thirteen names found as a run in the
        /// source, or, through the fallback, every name passed through GetAlias; it is never null
        /// and never partial.
        /// </summary>
        public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
        {
            var columnName = "";
            var columnsToUse = new Dictionary<string, string>();

            //Determine if the source row was an outer join to another table.  If so we need to make sure that the resulting object gets the values from the sourceRow
            //  and not the table row that was outer joined.  We will know that this has happened if the number of columns in the source row
            //  is greater than the number of columns in this table.  If this has happened then the columns might not be in the same order so
            //  we will go through and look for a exact match as we go.
            if (sourceRow.Table.Columns.Count > ColumnNames.Length)
            {
                // Two cursors walk the source columns and the expected names; a match advances
                // both, a miss restarts the expected names from the first and empties the map.
                var sourceColPos = 0;
                var sourceColCount = sourceRow.Table.Columns.Count;
                var targetColPos = 0;
                var targetColCount = ColumnNames.Length;
                while (sourceColPos < sourceColCount && targetColPos < targetColCount)
                {
                    columnName = GetAlias(aliases, ColumnNames[targetColPos]);
                    //We can't just check to see if the column name is the exact match because they might have aliased it to be something else.  So we will
                    //  use the StartsWith so aliasing a column take the form of ColumnName + AnythingElse, where what ever else is would be the alias
                    if (sourceRow.Table.Columns[sourceColPos].ColumnName.StartsWith(columnName))
                    {
                        // Records the actual source column name under the logical name; since
                        // StartsWith is used, a source column named TaskIdExtra also counts as a
                        // match for TaskId.
                        columnsToUse.Add(ColumnNames[targetColPos], sourceRow.Table.Columns[sourceColPos].ColumnName);
                        sourceColPos++;
                        targetColPos++;
                    }
                    else
                    {
                        // The source cursor moves only when the miss happened on the first
                        // expected name, so after a partial run the same source column is retried
                        // against the first name. Example: with source columns X,
                        // TaskGroupInstanceId, TaskId, Y, X misses at target 0 and the source
                        // moves to 1; two matches follow; Y misses at target 2, the map is
                        // cleared, Y is tried against TaskGroupInstanceId, misses at target 0, and
                        // the source moves on.
                        if (targetColPos == 0) sourceColPos++;
                        targetColPos = 0;
                        columnsToUse.Clear();
                    }
                }
                // A run cut off by the end of the source columns before all thirteen names matched
                // counts as no match, so the partial map is dropped and the fallback below runs.
                if (targetColPos != ColumnNames.Length)
                {
                    columnsToUse.Clear();
                }
            }
            //If the columns did not match then lets attempt to process them by assuming that the select statement have the wildcard (*) for the columns and we can match them up by index
            if (columnsToUse.Count == 0)
            {
                // Fallback maps each logical name to its alias or to itself, and the constructors
                // then look columns up by that name; names absent from the row leave their fields
                // at defaults.
                foreach (var column in ColumnNames)
                {
                    columnsToUse.Add(column, GetAlias(aliases, column));
                }
            }

            return columnsToUse;
        }

        /// <summary>
        /// Returns Item2 of the first pair whose Item1 equals columnName under ordinal,
        /// case-sensitive comparison; with null aliases or no match the name comes back unchanged.
        /// Example: aliases [("Part","PartText")] give "PartText" for "Part" and "TaskId" for
        /// "TaskId".
        /// </summary>
        public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
        {
            if(aliases!=null)
            {
                var alias = Array.Find(aliases,x=>x.Item1==columnName);
                columnName = alias != null? alias.Item2 : columnName;
            }
            return columnName;
        }
        /// <summary>
        /// Leaves mySQLObject null, so Insert(), UpdateNoWhereClause(),
        /// InsertOrUpdateNoWhereClause(), DeleteNoWhereClause() and Delete(string) throw on this
        /// object.
        /// </summary>
        public vTGIWithMetrics() { }
        public vTGIWithMetrics(Database database)
        {
            mySQLObject = database;
        }
        /// <summary>
        /// Copies the source's current values, not its _ORIG values, and makes them the new
        /// snapshot, so the copy starts with no pending changes even when source has unsaved edits;
        /// the database reference is shared with source.
        /// </summary>
        public vTGIWithMetrics(vTGIWithMetrics source)
        {
            _TaskGroupInstanceId = source.TaskGroupInstanceId;
            _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;

            _TaskId = source.TaskId;
            _TaskId_ORIG = _TaskId;

            _RootId = source.RootId;
            _RootId_ORIG = _RootId;

            _ComponentTypeId = source.ComponentTypeId;
            _ComponentTypeId_ORIG = _ComponentTypeId;

            _PartId = source.PartId;
            _PartId_ORIG = _PartId;

            _PerformTime = source.PerformTime;
            _PerformTime_ORIG = _PerformTime;

            _ComponentTypeName = source.ComponentTypeName;
            _ComponentTypeName_ORIG = _ComponentTypeName;

            _IsRepair = source.IsRepair;
            _IsRepair_ORIG = _IsRepair;

            _IsOrphan = source.IsOrphan;
            _IsOrphan_ORIG = _IsOrphan;

            _Timestamp = source.Timestamp;
            _Timestamp_ORIG = _Timestamp;

            _Metrics = source.Metrics;
            _Metrics_ORIG = _Metrics;

            _Workers = source.Workers;
            _Workers_ORIG = _Workers;

            _Part = source.Part;
            _Part_ORIG = _Part;

            mySQLObject = source.mySQLObject;
        }
        /// <summary>
        /// Reads each field through the name ResolveColumns chose; every one of the thirteen keys
        /// is in the map, so each TryGetValue finds a name. The Columns indexer gives null for a
        /// name the table lacks, which leaves the field at its default, and each _ORIG twin is set
        /// afterwards so a freshly loaded object has nothing pending.
        /// </summary>
        public vTGIWithMetrics(DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            var columnName = "";
            var columnsToUse = ResolveColumns(sourceRow, aliases);

            if (columnsToUse != null)
            {
                //TaskGroupInstanceId
                columnsToUse.TryGetValue("TaskGroupInstanceId", out columnName);
                // Field<int> throws InvalidCastException when the cell is DBNull, unlike the
                // Field<int?> reads below that yield null.
                if (sourceRow.Table.Columns[columnName] != null) { _TaskGroupInstanceId = sourceRow.Field<int>(columnName); }
                _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;

                //TaskId
                columnsToUse.TryGetValue("TaskId", out columnName);
                // Field<int?>, Field<DateTime?>, Field<bool?> and Field<string> map DBNull to
                // null, so those fields load a NULL cell as null.
                if (sourceRow.Table.Columns[columnName] != null) { _TaskId = sourceRow.Field<int?>(columnName); }
                _TaskId_ORIG = _TaskId;

                //RootId
                columnsToUse.TryGetValue("RootId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null) { _RootId = sourceRow.Field<int>(columnName); }
                _RootId_ORIG = _RootId;

                //ComponentTypeId
                columnsToUse.TryGetValue("ComponentTypeId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null) { _ComponentTypeId = sourceRow.Field<int?>(columnName); }
                _ComponentTypeId_ORIG = _ComponentTypeId;

                //PartId
                columnsToUse.TryGetValue("PartId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null) { _PartId = sourceRow.Field<int?>(columnName); }
                _PartId_ORIG = _PartId;

                //PerformTime
                columnsToUse.TryGetValue("PerformTime", out columnName);
                if (sourceRow.Table.Columns[columnName] != null) { _PerformTime = sourceRow.Field<DateTime?>(columnName); }
                _PerformTime_ORIG = _PerformTime;

                //ComponentTypeName
                columnsToUse.TryGetValue("ComponentTypeName", out columnName);
                if (sourceRow.Table.Columns[columnName] != null) { _ComponentTypeName = sourceRow.Field<string>(columnName); }
                _ComponentTypeName_ORIG = _ComponentTypeName;

                //IsRepair
                columnsToUse.TryGetValue("IsRepair", out columnName);
                if (sourceRow.Table.Columns[columnName] != null) { _IsRepair = sourceRow.Field<bool?>(columnName); }
                _IsRepair_ORIG = _IsRepair;

                //IsOrphan
                columnsToUse.TryGetValue("IsOrphan", out columnName);
                if (sourceRow.Table.Columns[columnName] != null) { _IsOrphan = sourceRow.Field<bool?>(columnName); }
                _IsOrphan_ORIG = _IsOrphan;

                //Timestamp
                columnsToUse.TryGetValue("Timestamp", out columnName);
                if (sourceRow.Table.Columns[columnName] != null) { _Timestamp = sourceRow.Field<DateTime?>(columnName); }
                _Timestamp_ORIG = _Timestamp;

                //Metrics
                columnsToUse.TryGetValue("Metrics", out columnName);
                if (sourceRow.Table.Columns[columnName] != null) { _Metrics = sourceRow.Field<string>(columnName); }
                _Metrics_ORIG = _Metrics;

                //Workers
                columnsToUse.TryGetValue("Workers", out columnName);
                if (sourceRow.Table.Columns[columnName] != null) { _Workers = sourceRow.Field<string>(columnName); }
                _Workers_ORIG = _Workers;

                //Part
                columnsToUse.TryGetValue("Part", out columnName);
                if (sourceRow.Table.Columns[columnName] != null) { _Part = sourceRow.Field<string>(columnName); }
                _Part_ORIG = _Part;

            }
        }
        /// <summary>
        /// Same column binding as the DataRow-only constructor, plus storing the database so the
        /// parameterless instance methods work.
        /// </summary>
        public vTGIWithMetrics(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            var columnName = "";
            var columnsToUse = ResolveColumns(sourceRow, aliases);
            if (columnsToUse != null)
            {
                mySQLObject = database;
                //TaskGroupInstanceId
                columnsToUse.TryGetValue("TaskGroupInstanceId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null) { _TaskGroupInstanceId = sourceRow.Field<int>(columnName); }
                _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;

                //TaskId
                columnsToUse.TryGetValue("TaskId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null) { _TaskId = sourceRow.Field<int?>(columnName); }
                _TaskId_ORIG = _TaskId;

                //RootId
                columnsToUse.TryGetValue("RootId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null) { _RootId = sourceRow.Field<int>(columnName); }
                _RootId_ORIG = _RootId;

                //ComponentTypeId
                columnsToUse.TryGetValue("ComponentTypeId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null) { _ComponentTypeId = sourceRow.Field<int?>(columnName); }
                _ComponentTypeId_ORIG = _ComponentTypeId;

                //PartId
                columnsToUse.TryGetValue("PartId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null) { _PartId = sourceRow.Field<int?>(columnName); }
                _PartId_ORIG = _PartId;

                //PerformTime
                columnsToUse.TryGetValue("PerformTime", out columnName);
                if (sourceRow.Table.Columns[columnName] != null) { _PerformTime = sourceRow.Field<DateTime?>(columnName); }
                _PerformTime_ORIG = _PerformTime;

                //ComponentTypeName
                columnsToUse.TryGetValue("ComponentTypeName", out columnName);
                if (sourceRow.Table.Columns[columnName] != null) { _ComponentTypeName = sourceRow.Field<string>(columnName); }
                _ComponentTypeName_ORIG = _ComponentTypeName;

                //IsRepair
                columnsToUse.TryGetValue("IsRepair", out columnName);
                if (sourceRow.Table.Columns[columnName] != null) { _IsRepair = sourceRow.Field<bool?>(columnName); }
                _IsRepair_ORIG = _IsRepair;

                //IsOrphan
                columnsToUse.TryGetValue("IsOrphan", out columnName);
                if (sourceRow.Table.Columns[columnName] != null) { _IsOrphan = sourceRow.Field<bool?>(columnName); }
                _IsOrphan_ORIG = _IsOrphan;

                //Timestamp
                columnsToUse.TryGetValue("Timestamp", out columnName);
                if (sourceRow.Table.Columns[columnName] != null) { _Timestamp = sourceRow.Field<DateTime?>(columnName); }
                _Timestamp_ORIG = _Timestamp;

                //Metrics
                columnsToUse.TryGetValue("Metrics", out columnName);
                if (sourceRow.Table.Columns[columnName] != null) { _Metrics = sourceRow.Field<string>(columnName); }
                _Metrics_ORIG = _Metrics;

                //Workers
                columnsToUse.TryGetValue("Workers", out columnName);
                if (sourceRow.Table.Columns[columnName] != null) { _Workers = sourceRow.Field<string>(columnName); }
                _Workers_ORIG = _Workers;

                //Part
                columnsToUse.TryGetValue("Part", out columnName);
                if (sourceRow.Table.Columns[columnName] != null) { _Part = sourceRow.Field<string>(columnName); }
                _Part_ORIG = _Part;

            }
        }

        /// <summary>
        /// Runs an unfiltered select and wraps only the first row returned, or returns null when
        /// there are no rows; which row comes first is up to the database, since no ORDER BY is
        /// sent.
        /// </summary>
        public static vTGIWithMetrics SelectOne(Database database)
        {
            vTGIWithMetrics task = null;
            var sql = "SELECT * FROM vTGIWithMetrics";
            DataTable results = database.ExecuteSelect(sql);
            if (results.Rows.Count > 0)
            {
                // Unless the result has more columns than ColumnNames, ResolveColumns binds these
                // columns by name through its fallback.
                task = new vTGIWithMetrics(results.Rows[0]);
                task.mySQLObject = database;
            }

            return task;
        }

        public static void SelectMax()
        {

        }

        public static List<vTGIWithMetrics> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            var results = new List<vTGIWithMetrics>();
            var sql = "";

            // Example: rowCount 5, where "RootId = 3" and orderBy "PerformTime DESC" give "SELECT
            // TOP 5 * FROM vTGIWithMetrics WHERE RootId = 3 ORDER BY PerformTime DESC". where and
            // orderBy are inserted as given, so where must be the condition alone without the
            // WHERE keyword; an explicit null where or orderBy throws NullReferenceException on
            // Length.
            if (rowCount > 0)
            {
                if (where.Length > 0)
                {
                    sql = string.Format("SELECT TOP {0} * FROM vTGIWithMetrics WHERE {1}", rowCount, where);
                }
                else
                {
                    sql = string.Format("SELECT TOP {0} * FROM vTGIWithMetrics", rowCount);
                }
            }
            else
            {
                if (where.Length > 0)
                {
                    sql = string.Format("SELECT * FROM vTGIWithMetrics WHERE {0}", where);
                }
                else
                {
                    sql = string.Format("SELECT * FROM vTGIWithMetrics");
                }
            }
            if (orderBy.Length > 0)
            {
                sql += string.Format(" ORDER BY {0}", orderBy);
            }


            DataTable dt = database.ExecuteSelect(sql);
            // Each wrapped row gets the database, so the returned objects can use the
            // parameterless overloads.
            foreach (DataRow dr in dt.Rows)
            {
                var task = new vTGIWithMetrics(dr);
                task.mySQLObject = database;
                results.Add(task);
            }

            return results;
        }

        /// <summary>
        /// Lists only flagged columns, in ColumnNames order, writing null as the literal null,
        /// booleans as 1 or 0, dates as invariant yyyy-MM-ddTHH:mm:ss.fff text in quotes, and
        /// strings in single quotes with inner quotes doubled. Example: after setting
        /// TaskGroupInstanceId to 7 and ComponentTypeName to "it's", the result is "INSERT INTO
        /// vTGIWithMetrics(TaskGroupInstanceId,ComponentTypeName) VALUES (7,'it''s')".
        /// </summary>
        public string CreateInsert()
        {
            var results = "INSERT INTO vTGIWithMetrics";
            var fields = "(";
            var values = " VALUES (";
            var comma = "";

            if (TaskGroupInstanceIdDirty) { fields += string.Format("{0}TaskGroupInstanceId",comma); values += string.Format("{0}{1}",comma,_TaskGroupInstanceId); comma = ","; }
            if (TaskIdDirty) { fields += string.Format("{0}TaskId", comma); if (_TaskId == null) { values += string.Format("{0}null", comma, _TaskId); } else { values += string.Format("{0}{1}", comma, _TaskId); } comma = ","; }
            if (RootIdDirty) { fields += string.Format("{0}RootId",comma); values += string.Format("{0}{1}",comma,_RootId); comma = ","; }
            if (ComponentTypeIdDirty) { fields += string.Format("{0}ComponentTypeId", comma); if (_ComponentTypeId == null) { values += string.Format("{0}null", comma, _ComponentTypeId); } else { values += string.Format("{0}{1}", comma, _ComponentTypeId); } comma = ","; }
            if (PartIdDirty) { fields += string.Format("{0}PartId", comma); if (_PartId == null) { values += string.Format("{0}null", comma, _PartId); } else { values += string.Format("{0}{1}", comma, _PartId); } comma = ","; }
            if (PerformTimeDirty) { fields += string.Format("{0}PerformTime", comma); if (_PerformTime == null) { values += string.Format("{0}null", comma, _PerformTime); } else { values += string.Format("{0}'{1}'", comma, _PerformTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)); } comma = ","; }
            if (ComponentTypeNameDirty) { fields += string.Format("{0}ComponentTypeName",comma); var temp = ComponentTypeName; temp = temp?.Replace("'","''"); values += temp == null ? string.Format("{0}null",comma) : string.Format("{0}'{1}'",comma,temp); comma = ","; }
            // GetValueOrDefault is reached only for a non-null value here, so it just yields the
            // stored boolean for the 1 or 0 choice.
            if (IsRepairDirty) { fields += string.Format("{0}IsRepair", comma); if (_IsRepair == null) { values += string.Format("{0}null", comma, _IsRepair); } else { values += string.Format("{0}{1}", comma, (_IsRepair.GetValueOrDefault() ? 1 : 0)); } comma = ","; }
            if (IsOrphanDirty) { fields += string.Format("{0}IsOrphan", comma); if (_IsOrphan == null) { values += string.Format("{0}null", comma, _IsOrphan); } else { values += string.Format("{0}{1}", comma, (_IsOrphan.GetValueOrDefault() ? 1 : 0)); } comma = ","; }
            if (TimestampDirty) { fields += string.Format("{0}Timestamp", comma); if (_Timestamp == null) { values += string.Format("{0}null", comma, _Timestamp); } else { values += string.Format("{0}'{1}'", comma, _Timestamp.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)); } comma = ","; }
            if (MetricsDirty) { fields += string.Format("{0}Metrics",comma); var temp = Metrics; temp = temp?.Replace("'","''"); values += temp == null ? string.Format("{0}null",comma) : string.Format("{0}'{1}'",comma,temp); comma = ","; }
            if (WorkersDirty) { fields += string.Format("{0}Workers",comma); var temp = Workers; temp = temp?.Replace("'","''"); values += temp == null ? string.Format("{0}null",comma) : string.Format("{0}'{1}'",comma,temp); comma = ","; }
            if (PartDirty) { fields += string.Format("{0}Part",comma); var temp = Part; temp = temp?.Replace("'","''"); values += temp == null ? string.Format("{0}null",comma) : string.Format("{0}'{1}'",comma,temp); comma = ","; }
            // comma is still empty only when no flag was set, so with nothing to insert the result
            // is an empty string, which Insert treats as a no-op returning null.
            if (comma.Length == 0) return "";
            results += fields + ")";
            results += values + ")";


            return results;
        }

        /// <summary>
        /// Flags and snapshots change only when ExecuteInsert returns a result with RowCount above
        /// zero; on a null result or zero rows they stay as they were, so a retry sends the same
        /// columns.
        /// </summary>
        public InsertResults Insert(Database database)
        {
            InsertResults results = null;
            string insert = CreateInsert();
            if (insert.Length > 0)
            {
                results = database.ExecuteInsert(insert);
                if (results != null)
                {
                    if (results.RowCount > 0)
                    {
                       
                        // After success the current values become the new _ORIG snapshot, so a
                        // later ResetRecord returns to the inserted state and Update(database,
                        // where) sees no difference.
                        dirty = false;

                        TaskGroupInstanceIdDirty = false;
                        TaskIdDirty = false;
                        RootIdDirty = false;
                        ComponentTypeIdDirty = false;
                        PartIdDirty = false;
                        PerformTimeDirty = false;
                        ComponentTypeNameDirty = false;
                        IsRepairDirty = false;
                        IsOrphanDirty = false;
                        TimestampDirty = false;
                        MetricsDirty = false;
                        WorkersDirty = false;
                        PartDirty = false;
                        _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
                        _TaskId_ORIG = _TaskId;
                        _RootId_ORIG = _RootId;
                        _ComponentTypeId_ORIG = _ComponentTypeId;
                        _PartId_ORIG = _PartId;
                        _PerformTime_ORIG = _PerformTime;
                        _ComponentTypeName_ORIG = _ComponentTypeName;
                        _IsRepair_ORIG = _IsRepair;
                        _IsOrphan_ORIG = _IsOrphan;
                        _Timestamp_ORIG = _Timestamp;
                        _Metrics_ORIG = _Metrics;
                        _Workers_ORIG = _Workers;
                        _Part_ORIG = _Part;
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Same pattern as the other parameterless overloads: delegates with mySQLObject and throws
        /// a plain Exception when it is null.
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
        /// The dirty flag is cleared and then raised again by each flagged field, so it ends true
        /// only if at least one field flag is set; otherwise the string is reset to empty. The
        /// statement carries no WHERE clause, so the database applies it to every row, and no field
        /// flag is cleared here; UpdateNoWhereClause does that after success.
        /// </summary>
        public string CreateUpdate()
        {
            var results = "";

            if (dirty == true)
            {
                dirty = false;

                var comma = "";
                var temp = "";
                results = "UPDATE vTGIWithMetrics SET ";

                // Example: with TaskId set to null and RootId set to 4, the result is "UPDATE
                // vTGIWithMetrics SET TaskId = NULL,RootId = 4", columns following the order of
                // these checks.
                if (TaskGroupInstanceIdDirty) { dirty = true; temp = string.Format("{0}TaskGroupInstanceId = {1}",comma,_TaskGroupInstanceId); comma = ","; results += temp; }
                if (TaskIdDirty) { dirty = true; if (_TaskId == null) { temp = string.Format("{0}TaskId = NULL",comma,_TaskId); } else { temp = string.Format("{0}TaskId = {1}",comma,_TaskId); } comma = ","; results += temp; }
                if (RootIdDirty) { dirty = true; temp = string.Format("{0}RootId = {1}",comma,_RootId); comma = ","; results += temp; }
                if (ComponentTypeIdDirty) { dirty = true; if (_ComponentTypeId == null) { temp = string.Format("{0}ComponentTypeId = NULL",comma,_ComponentTypeId); } else { temp = string.Format("{0}ComponentTypeId = {1}",comma,_ComponentTypeId); } comma = ","; results += temp; }
                if (PartIdDirty) { dirty = true; if (_PartId == null) { temp = string.Format("{0}PartId = NULL",comma,_PartId); } else { temp = string.Format("{0}PartId = {1}",comma,_PartId); } comma = ","; results += temp; }
                if (PerformTimeDirty) { dirty = true; if (_PerformTime == null) { temp = string.Format("{0}PerformTime = NULL",comma,_PerformTime); } else { temp = string.Format("{0}PerformTime = '{1}'",comma,_PerformTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)); } comma = ","; results += temp; }
                if (ComponentTypeNameDirty) { dirty = true; if (_ComponentTypeName == null) { temp = string.Format("{0}ComponentTypeName = NULL",comma,_ComponentTypeName); } else { var stringTemp = ComponentTypeName; stringTemp = stringTemp.Replace("'","''"); temp = string.Format("{0}ComponentTypeName = '{1}'",comma,stringTemp); } comma = ","; results += temp; }
                if (IsRepairDirty) { dirty = true; if (_IsRepair == null) { temp = string.Format("{0}IsRepair = NULL",comma,_IsRepair); } else { temp = string.Format("{0}IsRepair = {1}",comma,(_IsRepair.GetValueOrDefault() ? 1 : 0)); } comma = ","; results += temp; }
                if (IsOrphanDirty) { dirty = true; if (_IsOrphan == null) { temp = string.Format("{0}IsOrphan = NULL",comma,_IsOrphan); } else { temp = string.Format("{0}IsOrphan = {1}",comma,(_IsOrphan.GetValueOrDefault() ? 1 : 0)); } comma = ","; results += temp; }
                if (TimestampDirty) { dirty = true; if (_Timestamp == null) { temp = string.Format("{0}Timestamp = NULL",comma,_Timestamp); } else { temp = string.Format("{0}Timestamp = '{1}'",comma,_Timestamp.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)); } comma = ","; results += temp; }
                if (MetricsDirty) { dirty = true; if (_Metrics == null) { temp = string.Format("{0}Metrics = NULL",comma,_Metrics); } else { var stringTemp = Metrics; stringTemp = stringTemp.Replace("'","''"); temp = string.Format("{0}Metrics = '{1}'",comma,stringTemp); } comma = ","; results += temp; }
                if (WorkersDirty) { dirty = true; if (_Workers == null) { temp = string.Format("{0}Workers = NULL",comma,_Workers); } else { var stringTemp = Workers; stringTemp = stringTemp.Replace("'","''"); temp = string.Format("{0}Workers = '{1}'",comma,stringTemp); } comma = ","; results += temp; }
                if (PartDirty) { dirty = true; if (_Part == null) { temp = string.Format("{0}Part = NULL",comma,_Part); } else { var stringTemp = Part; stringTemp = stringTemp.Replace("'","''"); temp = string.Format("{0}Part = '{1}'",comma,stringTemp); } comma = ","; results += temp; }
            }
            if (dirty == false) { results = ""; }
            return results;
        }

        /// <summary>
        /// Returns true without touching the database when CreateUpdate yields nothing; otherwise
        /// returns whether ExecuteUpdate reported any affected rows, and only then clears the flags
        /// and refreshes the snapshots as Insert does.
        /// </summary>
        public bool UpdateNoWhereClause(Database database)
        {
            var results = true;

            string update = CreateUpdate();
            if (update.Length > 0)
            {
                results = database.ExecuteUpdate(update) > 0;
                if (results == true)
                {
                    dirty = false;

                        TaskGroupInstanceIdDirty = false;
                        TaskIdDirty = false;
                        RootIdDirty = false;
                        ComponentTypeIdDirty = false;
                        PartIdDirty = false;
                        PerformTimeDirty = false;
                        ComponentTypeNameDirty = false;
                        IsRepairDirty = false;
                        IsOrphanDirty = false;
                        TimestampDirty = false;
                        MetricsDirty = false;
                        WorkersDirty = false;
                        PartDirty = false;
                        _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
                        _TaskId_ORIG = _TaskId;
                        _RootId_ORIG = _RootId;
                        _ComponentTypeId_ORIG = _ComponentTypeId;
                        _PartId_ORIG = _PartId;
                        _PerformTime_ORIG = _PerformTime;
                        _ComponentTypeName_ORIG = _ComponentTypeName;
                        _IsRepair_ORIG = _IsRepair;
                        _IsOrphan_ORIG = _IsOrphan;
                        _Timestamp_ORIG = _Timestamp;
                        _Metrics_ORIG = _Metrics;
                        _Workers_ORIG = _Workers;
                        _Part_ORIG = _Part;
                }
            }

            return results;
        }

        public bool UpdateNoWhereClause()
        {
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
        /// Chooses columns by comparing each field with its _ORIG twin rather than by flags, so a
        /// field set and then set back to its loaded value is skipped. Flags and snapshots are left
        /// as they are, so a repeat call sends the same SET list again.
        /// </summary>
        public bool Update(Database database, string where)
        {
            var results = true;


            var comma = "";
            var temp = "";
            var update = "UPDATE vTGIWithMetrics SET ";
            if (_TaskGroupInstanceId != _TaskGroupInstanceId_ORIG) { temp = string.Format("{0}TaskGroupInstanceId = {1}",comma,_TaskGroupInstanceId); comma = ","; update += temp; }
            // Nullable comparison treats two nulls as equal, and a null value is written as NULL
            // through the ?? fallback.
            if (_TaskId != _TaskId_ORIG) { temp = string.Format("{0}TaskId = {1}",comma,_TaskId?.ToString() ?? "NULL"); comma = ","; update += temp; }
            if (_RootId != _RootId_ORIG) { temp = string.Format("{0}RootId = {1}",comma,_RootId); comma = ","; update += temp; }
            if (_ComponentTypeId != _ComponentTypeId_ORIG) { temp = string.Format("{0}ComponentTypeId = {1}",comma,_ComponentTypeId?.ToString() ?? "NULL"); comma = ","; update += temp; }
            if (_PartId != _PartId_ORIG) { temp = string.Format("{0}PartId = {1}",comma,_PartId?.ToString() ?? "NULL"); comma = ","; update += temp; }
            if (_PerformTime != _PerformTime_ORIG) { temp = _PerformTime == null ? string.Format("{0}PerformTime = NULL",comma) : string.Format("{0}PerformTime = '{1}'",comma,_PerformTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)); comma = ","; update += temp; }
            if (_ComponentTypeName != _ComponentTypeName_ORIG) { var stringTemp = ComponentTypeName; stringTemp = stringTemp?.Replace("'","''"); temp = stringTemp == null ? string.Format("{0}ComponentTypeName = NULL",comma) : string.Format("{0}ComponentTypeName = '{1}'",comma,stringTemp); comma = ","; update += temp; }
            if (_IsRepair != _IsRepair_ORIG) { temp = _IsRepair == null ? string.Format("{0}IsRepair = NULL",comma) : string.Format("{0}IsRepair = {1}",comma,(_IsRepair.GetValueOrDefault() ? 1 : 0)); comma = ","; update += temp; }
            if (_IsOrphan != _IsOrphan_ORIG) { temp = _IsOrphan == null ? string.Format("{0}IsOrphan = NULL",comma) : string.Format("{0}IsOrphan = {1}",comma,(_IsOrphan.GetValueOrDefault() ? 1 : 0)); comma = ","; update += temp; }
            if (_Timestamp != _Timestamp_ORIG) { temp = _Timestamp == null ? string.Format("{0}Timestamp = NULL",comma) : string.Format("{0}Timestamp = '{1}'",comma,_Timestamp.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)); comma = ","; update += temp; }
            if (_Metrics != _Metrics_ORIG) { var stringTemp = Metrics; stringTemp = stringTemp?.Replace("'","''"); temp = stringTemp == null ? string.Format("{0}Metrics = NULL",comma) : string.Format("{0}Metrics = '{1}'",comma,stringTemp); comma = ","; update += temp; }
            if (_Workers != _Workers_ORIG) { var stringTemp = Workers; stringTemp = stringTemp?.Replace("'","''"); temp = stringTemp == null ? string.Format("{0}Workers = NULL",comma) : string.Format("{0}Workers = '{1}'",comma,stringTemp); comma = ","; update += temp; }
            if (_Part != _Part_ORIG) { var stringTemp = Part; stringTemp = stringTemp?.Replace("'","''"); temp = stringTemp == null ? string.Format("{0}Part = NULL",comma) : string.Format("{0}Part = '{1}'",comma,stringTemp); comma = ","; update += temp; }
            // A where that is blank, or already begins with WHERE in any case after leading
            // spaces, gets only a space; any other text gets " WHERE " in front. Example: "RootId
            // = 3" and "where RootId = 3" both end up as a WHERE condition, while an empty or null
            // where leaves the statement with no condition at all.
            update += (string.IsNullOrWhiteSpace(where) || where.TrimStart().StartsWith("WHERE", StringComparison.OrdinalIgnoreCase)) ? " " : " WHERE ";
            update += where;
            // When no field differs from its snapshot, nothing is executed and true is returned.
            if (comma.Length > 0)
            {
                results = database.ExecuteUpdate(update) > 0;
            }
            return results;
        }

        /// <summary>
        /// Counts the rows of vTGIWithMetrics: with zero rows it inserts this object, otherwise it
        /// runs the where-less update. An empty result table from the count leaves insert true.
        /// </summary>
        public InsertResults InsertOrUpdateNoWhereClause(Database database)
        {
            InsertResults results = null;
            bool insert = true;
            var sql = string.Format("SELECT COUNT(*) FROM vTGIWithMetrics ");
            DataTable dt = database.ExecuteSelect(sql);
            if (dt.Rows.Count > 0)
            {
                // Any non-zero count sends the update path, whatever rows that count comes from.
                insert = (Convert.ToInt32(dt.Rows[0][0]) == 0);
            }
            if (insert == true)
            {
                results = Insert(database);
                if (results != null) results.IdentityValid();
                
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
                if (UpdateNoWhereClause(database) == true)
                {
                    // The update branch reports 1 on success and 0 otherwise through a new
                    // InsertResults rather than a result from the database.
                    results = new InsertResults(1, null, false);
                    dirty = false;
                }
                else
                {
                    results = new InsertResults(0, null, false);
                }
            }

            return results;
        }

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
            var results = "DELETE FROM vTGIWithMetrics ";
            var where = "";

            if (where.Length == 0)
            {
                throw new Exception("No unique key exists for this table.  Cannot call CreateDelete");
            }
            return results;
        }

        public bool DeleteNoWhereClause(Database database)
        {
            bool results = true;

            string delete = CreateDelete();
            if (delete.Length > 0)
            {
                results = database.ExecuteDelete(delete) > 0;
            }

            return results;
        }

        public bool DeleteNoWhereClause()
        {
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
        /// Prefixes where with "WHERE ", so callers pass the condition alone; returns whether
        /// ExecuteDelete reported at least one row removed.
        /// </summary>
        public static bool Delete(Database database, string where)
        {
            bool results = true;

            string delete = string.Format("DELETE FROM vTGIWithMetrics WHERE {0}", where);
            if (delete.Length > 0)
            {
                results = database.ExecuteDelete(delete) > 0;
            }

            return results;
        }

        /// <summary>
        /// Delegates to the static Delete with mySQLObject, throwing when no database is stored.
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

        #endregion operations
    }
