/*
 * Maps rows of the vLadleLocation source to objects and builds SQL text that reads, inserts,
 * updates and deletes them. Each column has three parts: a current backing field, an _ORIG
 * baseline and its own dirty flag. Property setters raise the column flag and the object-wide
 * dirty flag, and the constructors that load data copy current values into the baselines.
 * ClearDirtyFlags moves the baseline forward after a successful write. Rows come in through
 * SelectOne and SelectMany, which run a query on a Database and build one instance per DataRow by
 * way of ResolveColumns. CreateInsert and CreateUpdate write only flagged columns, while
 * Update(database, where) compares each value with its baseline instead.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Linq;
using CommonLibrary;
using CommonLibrary.Database;

namespace SYTENEX.REF.Models
{
    /// <summary>
    /// An instance with no Database handle can still build SQL text and reset itself. The
    /// parameterless Insert, UpdateNoWhereClause, InsertOrUpdateNoWhereClause, DeleteNoWhereClause
    /// and Delete(string) throw until a handle is given through a constructor or a Select call.
    /// </summary>
    public class vLadleLocation
    {
        /// <summary>
        /// Both limits equal the literal 50 that the LocationName and HeatName setters pass to
        /// StringExtention.Left. The setters use the literal rather than these fields, so changing
        /// a value here does not change what the setters store.
        /// </summary>
        public static readonly int LocationNameMaxLength = 50;
        public static readonly int HeatNameMaxLength = 50;

        /// <summary>
        /// Logical column names, in the order ResolveColumns expects to find them as one contiguous
        /// run of source columns. The same names are the keys of the map that the DataRow
        /// constructor reads from.
        /// </summary>
        private String[] ColumnNames = {
            "LocationId",
            "RootTypeId",
            "LocationName",
            "IsActive",
            "LocationTypeId",
            "SortOrder",
            "RootId",
            "HeatId",
            "HeatName",
            "LocationStateId"};

        /// <summary>
        /// Set by every property setter and cleared by ResetRecord and ClearDirtyFlags.
        /// CreateUpdate recomputes it from the per-column flags each time it runs.
        /// </summary>
        private bool dirty;
        private bool markForDelete;
        /// <summary>
        /// Handle used by the parameterless overloads. The Database constructors set it, the copy
        /// constructor copies it, and SelectOne and SelectMany assign it to every row they build.
        /// </summary>
        private Database mySQLObject;

        /// <summary>
        /// The _ORIG baseline is what ResetRecord restores and what Update(database, where)
        /// compares against. The flag is what CreateInsert and CreateUpdate check. The int and
        /// string fields start at Constants values rather than at zero or an empty string.
        /// </summary>
        private int _LocationId = Constants.UNDEFINEDINT;
        private int _LocationId_ORIG = Constants.UNDEFINEDINT;
        private bool LocationIdDirty;
        private int _RootTypeId = Constants.UNDEFINEDINT;
        private int _RootTypeId_ORIG = Constants.UNDEFINEDINT;
        private bool RootTypeIdDirty;
        private string _LocationName = Constants.UNDEFINEDSTRING;
        private string _LocationName_ORIG = Constants.UNDEFINEDSTRING;
        private bool LocationNameDirty;
        /// <summary>
        /// Left at false until set. An object that never assigns IsActive leaves the column out of
        /// CreateInsert, because its flag stays clear.
        /// </summary>
        private bool _IsActive;
        private bool _IsActive_ORIG;
        private bool IsActiveDirty;
        /// <summary>
        /// The nullable columns start as null. Each SQL builder writes null for them when they have
        /// no value.
        /// </summary>
        private int? _LocationTypeId;
        private int? _LocationTypeId_ORIG;
        private bool LocationTypeIdDirty;
        private int? _SortOrder;
        private int? _SortOrder_ORIG;
        private bool SortOrderDirty;
        private int? _RootId;
        private int? _RootId_ORIG;
        private bool RootIdDirty;
        private int? _HeatId;
        private int? _HeatId_ORIG;
        private bool HeatIdDirty;
        /// <summary>
        /// HeatName starts as null. Every SQL builder writes NULL for it while it is still null
        /// instead of quoting it.
        /// </summary>
        private string _HeatName;
        private string _HeatName_ORIG;
        private bool HeatNameDirty;
        private int? _LocationStateId;
        private int? _LocationStateId_ORIG;
        private bool LocationStateIdDirty;

        private bool Dirty
        {
            get { return dirty; }
        }

        private bool MarkForDelete
        {
            get { return markForDelete; }
            set { markForDelete = value; }
        }

        /// <summary>
        /// Every setter flags the column even when the new value equals the old one. Assigning the
        /// same value again therefore still puts the column into the next CreateInsert or
        /// CreateUpdate.
        /// </summary>
        public int LocationId
        {
            get { return _LocationId; }
            set
            {
                _LocationId = value;
                dirty = true;
                LocationIdDirty = true;
            }
        }

        public int RootTypeId
        {
            get { return _RootTypeId; }
            set
            {
                _RootTypeId = value;
                dirty = true;
                RootTypeIdDirty = true;
            }
        }

        public string LocationName
        {
            get { return _LocationName; }
            set
            {
                // The value goes through StringExtention.Left with 50 before it is stored. This is
                // the figure held in LocationNameMaxLength.
                _LocationName = StringExtention.Left(value, 50);
                dirty = true;
                LocationNameDirty = true;
            }
        }

        public bool IsActive
        {
            get { return _IsActive; }
            set
            {
                _IsActive = value;
                dirty = true;
                IsActiveDirty = true;
            }
        }

        public int? LocationTypeId
        {
            get { return _LocationTypeId; }
            set
            {
                _LocationTypeId = value;
                dirty = true;
                LocationTypeIdDirty = true;
            }
        }

        public int? SortOrder
        {
            get { return _SortOrder; }
            set
            {
                _SortOrder = value;
                dirty = true;
                SortOrderDirty = true;
            }
        }

        public int? RootId
        {
            get { return _RootId; }
            set
            {
                _RootId = value;
                dirty = true;
                RootIdDirty = true;
            }
        }

        public int? HeatId
        {
            get { return _HeatId; }
            set
            {
                _HeatId = value;
                dirty = true;
                HeatIdDirty = true;
            }
        }

        public string HeatName
        {
            get { return _HeatName; }
            set
            {
                // Same treatment as LocationName, with the figure held in HeatNameMaxLength.
                _HeatName = StringExtention.Left(value, 50);
                dirty = true;
                HeatNameDirty = true;
            }
        }

        public int? LocationStateId
        {
            get { return _LocationStateId; }
            set
            {
                _LocationStateId = value;
                dirty = true;
                LocationStateIdDirty = true;
            }
        }

        /// <summary>
        /// All flags start clear, so CreateInsert returns an empty string and CreateUpdate returns
        /// an empty string until some property is assigned.
        /// </summary>
        public vLadleLocation()
        {
        }

        public vLadleLocation(Database database)
        {
            mySQLObject = database;
        }

        /// <summary>
        /// Copies values straight into the fields, skipping the setters, so the copy starts with
        /// every flag clear. Its baseline equals the source's current values. Changes still pending
        /// in the source become the copy's baseline rather than changes waiting to be written.
        /// </summary>
        public vLadleLocation(vLadleLocation source)
        {
            _LocationId = source.LocationId;
            _LocationId_ORIG = _LocationId;
            _RootTypeId = source.RootTypeId;
            _RootTypeId_ORIG = _RootTypeId;
            _LocationName = source.LocationName;
            _LocationName_ORIG = _LocationName;
            _IsActive = source.IsActive;
            _IsActive_ORIG = _IsActive;
            _LocationTypeId = source.LocationTypeId;
            _LocationTypeId_ORIG = _LocationTypeId;
            _SortOrder = source.SortOrder;
            _SortOrder_ORIG = _SortOrder;
            _RootId = source.RootId;
            _RootId_ORIG = _RootId;
            _HeatId = source.HeatId;
            _HeatId_ORIG = _HeatId;
            _HeatName = source.HeatName;
            _HeatName_ORIG = _HeatName;
            _LocationStateId = source.LocationStateId;
            _LocationStateId_ORIG = _LocationStateId;
            mySQLObject = source.mySQLObject;
        }

        /// <summary>
        /// ResolveColumns supplies the actual column name for each logical name. A logical column
        /// the table lacks leaves its field at the default. Every _ORIG field is set afterwards, so
        /// the new object starts with nothing to write. Field&lt;int&gt; and Field&lt;bool&gt;
        /// throw on DBNull, while the int? and string reads return null.
        /// </summary>
        public vLadleLocation(DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string columnName = "";
            Dictionary<string, string> columnMap = ResolveColumns(sourceRow, aliases);
            if (columnMap != null)
            {
                // The map from ResolveColumns holds every name in ColumnNames, so TryGetValue
                // finds an entry. The Columns indexer returns null when the table has no column of
                // that name, and that is how an absent column is skipped.
                columnMap.TryGetValue("LocationId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _LocationId = sourceRow.Field<int>(columnName);
                }
                _LocationId_ORIG = _LocationId;

                columnMap.TryGetValue("RootTypeId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _RootTypeId = sourceRow.Field<int>(columnName);
                }
                _RootTypeId_ORIG = _RootTypeId;

                columnMap.TryGetValue("LocationName", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _LocationName = sourceRow.Field<string>(columnName);
                }
                _LocationName_ORIG = _LocationName;

                columnMap.TryGetValue("IsActive", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _IsActive = sourceRow.Field<bool>(columnName);
                }
                _IsActive_ORIG = _IsActive;

                columnMap.TryGetValue("LocationTypeId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _LocationTypeId = sourceRow.Field<int?>(columnName);
                }
                _LocationTypeId_ORIG = _LocationTypeId;

                columnMap.TryGetValue("SortOrder", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _SortOrder = sourceRow.Field<int?>(columnName);
                }
                _SortOrder_ORIG = _SortOrder;

                columnMap.TryGetValue("RootId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _RootId = sourceRow.Field<int?>(columnName);
                }
                _RootId_ORIG = _RootId;

                columnMap.TryGetValue("HeatId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _HeatId = sourceRow.Field<int?>(columnName);
                }
                _HeatId_ORIG = _HeatId;

                columnMap.TryGetValue("HeatName", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _HeatName = sourceRow.Field<string>(columnName);
                }
                _HeatName_ORIG = _HeatName;

                columnMap.TryGetValue("LocationStateId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _LocationStateId = sourceRow.Field<int?>(columnName);
                }
                _LocationStateId_ORIG = _LocationStateId;
            }
        }

        public vLadleLocation(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
            : this(sourceRow, aliases)
        {
            mySQLObject = database;
        }

        /// <summary>
        /// Puts each column back to its _ORIG baseline and clears every flag. This undoes setter
        /// calls made since the last load or successful write. The baseline itself is not touched,
        /// so a second call has no further effect.
        /// </summary>
        public void ResetRecord()
        {
            _LocationId = _LocationId_ORIG;
            LocationIdDirty = false;
            _RootTypeId = _RootTypeId_ORIG;
            RootTypeIdDirty = false;
            _LocationName = _LocationName_ORIG;
            LocationNameDirty = false;
            _IsActive = _IsActive_ORIG;
            IsActiveDirty = false;
            _LocationTypeId = _LocationTypeId_ORIG;
            LocationTypeIdDirty = false;
            _SortOrder = _SortOrder_ORIG;
            SortOrderDirty = false;
            _RootId = _RootId_ORIG;
            RootIdDirty = false;
            _HeatId = _HeatId_ORIG;
            HeatIdDirty = false;
            _HeatName = _HeatName_ORIG;
            HeatNameDirty = false;
            _LocationStateId = _LocationStateId_ORIG;
            LocationStateIdDirty = false;
            dirty = false;
            markForDelete = false;
        }

        /// <summary>
        /// When the table has more columns than ColumnNames, as in a joined result, this searches
        /// for a run of consecutive source columns that match ColumnNames in order. A column
        /// matches when its name starts with the expected name or its alias. Example: with 11
        /// columns [X, LocationId, RootTypeId, ..., LocationStateId], "X" fails and the search
        /// moves on, then columns 1 to 10 match all ten names. If no full run is found, or the
        /// table is not wider, each name or its alias is used directly.
        /// </summary>
        public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
        {
            string alias = "";
            Dictionary<string, string> columnMap = new Dictionary<string, string>();
            if (sourceRow.Table.Columns.Count > ColumnNames.Length)
            {
                int sourceIndex = 0;
                int sourceCount = sourceRow.Table.Columns.Count;
                int nameIndex = 0;
                int nameCount = ColumnNames.Length;
                // A mismatch part-way resets nameIndex to 0 and empties the map. sourceIndex stays
                // on the column that failed, so that column is retried as the start of a new run.
                // The search only steps past a column when even the first name fails on it.
                while (sourceIndex < sourceCount && nameIndex < nameCount)
                {
                    alias = GetAlias(aliases, ColumnNames[nameIndex]);
                    // This is a prefix test. For example, a source column named LocationId2 is
                    // accepted for LocationId.
                    if (sourceRow.Table.Columns[sourceIndex].ColumnName.StartsWith(alias))
                    {
                        columnMap.Add(ColumnNames[nameIndex], sourceRow.Table.Columns[sourceIndex].ColumnName);
                        sourceIndex++;
                        nameIndex++;
                    }
                    else
                    {
                        if (nameIndex == 0) sourceIndex++;
                        nameIndex = 0;
                        columnMap.Clear();
                    }
                }
                // Reached when the source ran out before all names matched. The partial map is
                // dropped so that the fallback below fills it instead.
                if (nameIndex != ColumnNames.Length)
                {
                    columnMap.Clear();
                }
            }
            // Fallback: each logical name maps to itself, or to its alias. The DataRow constructor
            // then skips any of these names the table does not have.
            if (columnMap.Count == 0)
            {
                foreach (string name in ColumnNames)
                {
                    columnMap.Add(name, GetAlias(aliases, name));
                }
            }
            return columnMap;
        }

        /// <summary>
        /// Each tuple pairs a logical name (Item1) with the column name to use (Item2), and the
        /// first matching tuple wins. A null array or no match returns the name unchanged. Example:
        /// with ("HeatName", "Heat"), the call for "HeatName" returns "Heat" and the call for
        /// "HeatId" returns "HeatId".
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
        /// Reads the whole view and keeps only the first row returned, with no ORDER BY, so which
        /// row that is depends on the database. Returns null when the result is empty. The row is
        /// built without aliases.
        /// </summary>
        public static vLadleLocation SelectOne(Database database)
        {
            vLadleLocation result = null;
            string sql = "SELECT * FROM vLadleLocation";
            DataTable table = database.ExecuteSelect(sql);
            if (table.Rows.Count > 0)
            {
                result = new vLadleLocation(table.Rows[0]);
                result.mySQLObject = database;
            }
            return result;
        }

        public static void SelectMax()
        {
        }

        /// <summary>
        /// where is the condition without the WHERE keyword, and orderBy is the list without ORDER
        /// BY. Both are inserted as given. A rowCount of zero or less means no TOP clause. Example:
        /// rowCount 5 and where "HeatId = 3" build "SELECT TOP 5 * FROM vLadleLocation WHERE HeatId
        /// = 3".
        /// </summary>
        public static List<vLadleLocation> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            List<vLadleLocation> result = new List<vLadleLocation>();
            string sql = "";
            if (rowCount > 0)
            {
                if (where.Length > 0)
                {
                    sql = string.Format("SELECT TOP {0} * FROM vLadleLocation WHERE {1}", rowCount, where);
                }
                else
                {
                    sql = string.Format("SELECT TOP {0} * FROM vLadleLocation", rowCount);
                }
            }
            else if (where.Length > 0)
            {
                sql = string.Format("SELECT * FROM vLadleLocation WHERE {0}", where);
            }
            else
            {
                sql = "SELECT * FROM vLadleLocation";
            }
            if (orderBy.Length > 0)
            {
                sql += string.Format(" ORDER BY {0}", orderBy);
            }
            DataTable table = database.ExecuteSelect(sql);
            foreach (DataRow row in table.Rows)
            {
                vLadleLocation item = new vLadleLocation(row);
                item.mySQLObject = database;
                result.Add(item);
            }
            return result;
        }

        public static Dictionary<int, vLadleLocation> SelectManyDictionary(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            List<vLadleLocation> items = SelectMany(database, where, orderBy, rowCount);
            // Keyed by LocationId, so ToDictionary throws ArgumentException if two rows share a
            // LocationId.
            return items.ToDictionary(z => z._LocationId, z => z);
        }

        /// <summary>
        /// Writes only flagged columns, in the fixed order below. Strings are quoted with their
        /// single quotes doubled, bools become 1 or 0, and nullable columns without a value become
        /// null. Example: with only IsActive = true and HeatName = "A'1" set, the result is INSERT
        /// INTO vLadleLocation(IsActive,HeatName) VALUES (1,'A''1').
        /// </summary>
        public string CreateInsert()
        {
            string sql = "INSERT INTO vLadleLocation";
            string columns = "(";
            string values = " VALUES (";
            string separator = "";
            if (LocationIdDirty)
            {
                columns += string.Format("{0}LocationId", separator);
                values += string.Format("{0}{1}", separator, _LocationId);
                separator = ",";
            }
            if (RootTypeIdDirty)
            {
                columns += string.Format("{0}RootTypeId", separator);
                values += string.Format("{0}{1}", separator, _RootTypeId);
                separator = ",";
            }
            if (LocationNameDirty)
            {
                columns += string.Format("{0}LocationName", separator);
                string locationName = LocationName;
                // Doubling each single quote keeps the value inside its SQL string literal. For
                // example, A'B becomes 'A''B'.
                locationName = locationName.Replace("'", "''");
                values += string.Format("{0}'{1}'", separator, locationName);
                separator = ",";
            }
            if (IsActiveDirty)
            {
                columns += string.Format("{0}IsActive", separator);
                values += string.Format("{0}{1}", separator, _IsActive ? 1 : 0);
                separator = ",";
            }
            if (LocationTypeIdDirty)
            {
                columns += string.Format("{0}LocationTypeId", separator);
                if (!_LocationTypeId.HasValue)
                {
                    values += string.Format("{0}null", separator);
                }
                else
                {
                    values += string.Format("{0}{1}", separator, _LocationTypeId);
                }
                separator = ",";
            }
            if (SortOrderDirty)
            {
                columns += string.Format("{0}SortOrder", separator);
                if (!_SortOrder.HasValue)
                {
                    values += string.Format("{0}null", separator);
                }
                else
                {
                    values += string.Format("{0}{1}", separator, _SortOrder);
                }
                separator = ",";
            }
            if (RootIdDirty)
            {
                columns += string.Format("{0}RootId", separator);
                if (!_RootId.HasValue)
                {
                    values += string.Format("{0}null", separator);
                }
                else
                {
                    values += string.Format("{0}{1}", separator, _RootId);
                }
                separator = ",";
            }
            if (HeatIdDirty)
            {
                columns += string.Format("{0}HeatId", separator);
                if (!_HeatId.HasValue)
                {
                    values += string.Format("{0}null", separator);
                }
                else
                {
                    values += string.Format("{0}{1}", separator, _HeatId);
                }
                separator = ",";
            }
            if (HeatNameDirty)
            {
                columns += string.Format("{0}HeatName", separator);
                string heatName = HeatName;
                heatName = heatName?.Replace("'", "''");
                // A null HeatName is written as an unquoted null instead of a quoted string.
                values += heatName == null ? string.Format("{0}null", separator) : string.Format("{0}'{1}'", separator, heatName);
                separator = ",";
            }
            if (LocationStateIdDirty)
            {
                columns += string.Format("{0}LocationStateId", separator);
                if (!_LocationStateId.HasValue)
                {
                    values += string.Format("{0}null", separator);
                }
                else
                {
                    values += string.Format("{0}{1}", separator, _LocationStateId);
                }
                separator = ",";
            }
            sql = sql + columns + ")";
            sql = sql + values + ")";
            // separator only becomes "," once some column has been added. An empty separator
            // therefore means nothing was flagged, and an empty string is returned instead of a
            // statement with no columns.
            return separator.Length > 0 ? sql : "";
        }

        /// <summary>
        /// Returns null when no column is flagged, so callers must handle a null result. Flags are
        /// cleared and the baseline moved forward only when ExecuteInsert returns a result whose
        /// RowCount is above zero.
        /// </summary>
        public InsertResults Insert(Database database)
        {
            InsertResults result = null;
            string sql = CreateInsert();
            if (sql.Length > 0)
            {
                result = database.ExecuteInsert(sql);
                if (result != null && result.RowCount > 0)
                {
                    ClearDirtyFlags();
                }
            }
            return result;
        }

        public InsertResults Insert()
        {
            InsertResults result = null;
            if (mySQLObject != null)
            {
                result = Insert(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return result;
        }

        /// <summary>
        /// Builds a SET list from the flagged columns with no WHERE clause attached. dirty is
        /// cleared first and raised again by each flagged column. The method returns an empty
        /// string when no flag is set, and repeated calls return the same text until the flags are
        /// cleared.
        /// </summary>
        public string CreateUpdate()
        {
            string sql = "";
            if (dirty)
            {
                dirty = false;
                string separator = "";
                string assignment = "";
                sql = "UPDATE vLadleLocation SET ";
                if (LocationIdDirty)
                {
                    dirty = true;
                    assignment = string.Format("{0}LocationId = {1}", separator, _LocationId);
                    separator = ",";
                    sql += assignment;
                }
                if (RootTypeIdDirty)
                {
                    dirty = true;
                    assignment = string.Format("{0}RootTypeId = {1}", separator, _RootTypeId);
                    separator = ",";
                    sql += assignment;
                }
                if (LocationNameDirty)
                {
                    dirty = true;
                    // A LocationName equal to Constants.UNDEFINEDSTRING, the value the field
                    // starts with, is written as NULL rather than as a quoted string.
                    if (_LocationName == Constants.UNDEFINEDSTRING)
                    {
                        assignment = string.Format("{0}LocationName = NULL", separator);
                    }
                    else
                    {
                        string locationName = LocationName;
                        locationName = locationName.Replace("'", "''");
                        assignment = string.Format("{0}LocationName = '{1}'", separator, locationName);
                    }
                    separator = ",";
                    sql += assignment;
                }
                if (IsActiveDirty)
                {
                    dirty = true;
                    assignment = string.Format("{0}IsActive = {1}", separator, _IsActive ? 1 : 0);
                    separator = ",";
                    sql += assignment;
                }
                if (LocationTypeIdDirty)
                {
                    dirty = true;
                    if (!_LocationTypeId.HasValue)
                    {
                        assignment = string.Format("{0}LocationTypeId = NULL", separator);
                    }
                    else
                    {
                        assignment = string.Format("{0}LocationTypeId = {1}", separator, _LocationTypeId);
                    }
                    separator = ",";
                    sql += assignment;
                }
                if (SortOrderDirty)
                {
                    dirty = true;
                    if (!_SortOrder.HasValue)
                    {
                        assignment = string.Format("{0}SortOrder = NULL", separator);
                    }
                    else
                    {
                        assignment = string.Format("{0}SortOrder = {1}", separator, _SortOrder);
                    }
                    separator = ",";
                    sql += assignment;
                }
                if (RootIdDirty)
                {
                    dirty = true;
                    if (!_RootId.HasValue)
                    {
                        assignment = string.Format("{0}RootId = NULL", separator);
                    }
                    else
                    {
                        assignment = string.Format("{0}RootId = {1}", separator, _RootId);
                    }
                    separator = ",";
                    sql += assignment;
                }
                if (HeatIdDirty)
                {
                    dirty = true;
                    if (!_HeatId.HasValue)
                    {
                        assignment = string.Format("{0}HeatId = NULL", separator);
                    }
                    else
                    {
                        assignment = string.Format("{0}HeatId = {1}", separator, _HeatId);
                    }
                    separator = ",";
                    sql += assignment;
                }
                if (HeatNameDirty)
                {
                    dirty = true;
                    if (_HeatName == null)
                    {
                        assignment = string.Format("{0}HeatName = NULL", separator);
                    }
                    else
                    {
                        string heatName = HeatName;
                        heatName = heatName.Replace("'", "''");
                        assignment = string.Format("{0}HeatName = '{1}'", separator, heatName);
                    }
                    separator = ",";
                    sql += assignment;
                }
                if (LocationStateIdDirty)
                {
                    dirty = true;
                    if (!_LocationStateId.HasValue)
                    {
                        assignment = string.Format("{0}LocationStateId = NULL", separator);
                    }
                    else
                    {
                        assignment = string.Format("{0}LocationStateId = {1}", separator, _LocationStateId);
                    }
                    separator = ",";
                    sql += assignment;
                }
            }
            // Also covers the case where dirty was false on entry, which returns an empty string.
            if (!dirty)
            {
                sql = "";
            }
            return sql;
        }

        /// <summary>
        /// Returns true without touching the database when CreateUpdate yields nothing. Otherwise
        /// it returns true only when ExecuteUpdate reports more than zero rows. In that case the
        /// flags are cleared and the baseline is moved forward.
        /// </summary>
        public bool UpdateNoWhereClause(Database database)
        {
            bool result = true;
            string sql = CreateUpdate();
            if (sql.Length > 0)
            {
                result = database.ExecuteUpdate(sql) > 0;
                if (result)
                {
                    ClearDirtyFlags();
                }
            }
            return result;
        }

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
        /// Chooses columns by comparing each value with its _ORIG baseline rather than by flags.
        /// Setting a value back to its original therefore leaves it out. where must include the
        /// WHERE keyword, since it is appended after one space. Example: HeatId changed to 4 and
        /// where "WHERE LocationId = 7" build UPDATE vLadleLocation SET HeatId = 4 WHERE LocationId
        /// = 7.
        /// </summary>
        public bool Update(Database database, string where)
        {
            bool result = true;
            string separator = "";
            string assignment = "";
            string sql = "UPDATE vLadleLocation SET ";
            if (_LocationId != _LocationId_ORIG)
            {
                assignment = string.Format("{0}LocationId = {1}", separator, _LocationId);
                separator = ",";
                sql += assignment;
            }
            if (_RootTypeId != _RootTypeId_ORIG)
            {
                assignment = string.Format("{0}RootTypeId = {1}", separator, _RootTypeId);
                separator = ",";
                sql += assignment;
            }
            // String != compares contents, so a string column assigned the same text does not
            // count as changed here.
            if (_LocationName != _LocationName_ORIG)
            {
                string locationName = LocationName;
                locationName = locationName.Replace("'", "''");
                assignment = string.Format("{0}LocationName = '{1}'", separator, locationName);
                separator = ",";
                sql += assignment;
            }
            if (_IsActive != _IsActive_ORIG)
            {
                assignment = string.Format("{0}IsActive = {1}", separator, _IsActive ? 1 : 0);
                separator = ",";
                sql += assignment;
            }
            if (_LocationTypeId != _LocationTypeId_ORIG)
            {
                // The cast to object lets ?? substitute the text NULL when the nullable has no
                // value. A present value formats as its number.
                assignment = string.Format("{0}LocationTypeId = {1}", separator, (object)_LocationTypeId ?? "NULL");
                separator = ",";
                sql += assignment;
            }
            if (_SortOrder != _SortOrder_ORIG)
            {
                assignment = string.Format("{0}SortOrder = {1}", separator, (object)_SortOrder ?? "NULL");
                separator = ",";
                sql += assignment;
            }
            if (_RootId != _RootId_ORIG)
            {
                assignment = string.Format("{0}RootId = {1}", separator, (object)_RootId ?? "NULL");
                separator = ",";
                sql += assignment;
            }
            if (_HeatId != _HeatId_ORIG)
            {
                assignment = string.Format("{0}HeatId = {1}", separator, (object)_HeatId ?? "NULL");
                separator = ",";
                sql += assignment;
            }
            // HeatName can be null here, so the quote doubling uses ?. and the null case writes
            // NULL unquoted.
            if (_HeatName != _HeatName_ORIG)
            {
                string heatName = HeatName;
                heatName = heatName?.Replace("'", "''");
                assignment = heatName == null ? string.Format("{0}HeatName = NULL", separator) : string.Format("{0}HeatName = '{1}'", separator, heatName);
                separator = ",";
                sql += assignment;
            }
            if (_LocationStateId != _LocationStateId_ORIG)
            {
                assignment = string.Format("{0}LocationStateId = {1}", separator, (object)_LocationStateId ?? "NULL");
                separator = ",";
                sql += assignment;
            }
            sql += " ";
            sql += where;
            // Returns true without executing when no column differs. Flags and the baseline are
            // never updated here, so a later call writes the same assignments again.
            if (separator.Length > 0)
            {
                result = database.ExecuteUpdate(sql) > 0;
            }
            return result;
        }

        /// <summary>
        /// The COUNT(*) covers the whole view, not rows matching this object. The object is
        /// inserted only when the view is empty, and otherwise the flagged-column update runs.
        /// Example: if nothing is flagged and the view has rows, UpdateNoWhereClause returns true
        /// and the result reports one row.
        /// </summary>
        public InsertResults InsertOrUpdateNoWhereClause(Database database)
        {
            InsertResults result = null;
            bool isNew = true;
            string sql = "SELECT COUNT(*) FROM vLadleLocation ";
            DataTable table = database.ExecuteSelect(sql);
            if (table.Rows.Count > 0)
            {
                isNew = Convert.ToInt32(table.Rows[0][0]) == 0;
            }
            if (isNew)
            {
                // On this path the result is whatever Insert returned, which is null when no
                // column was flagged.
                result = Insert(database);
                result?.IdentityValid();
                if (result != null && result.RowCount > 0)
                {
                    dirty = false;
                }
            }
            else if (UpdateNoWhereClause(database))
            {
                result = new InsertResults(1, null, false);
                dirty = false;
            }
            else
            {
                // Reached when the update ran but ExecuteUpdate reported zero rows.
                result = new InsertResults(0, null, false);
            }
            return result;
        }

        public InsertResults InsertOrUpdateNoWhereClause()
        {
            InsertResults result = null;
            if (mySQLObject != null)
            {
                result = InsertOrUpdateNoWhereClause(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return result;
        }

        public string CreateDelete()
        {
            string sql = "DELETE FROM vLadleLocation ";
            string whereClause = "";
            if (whereClause.Length == 0)
            {
                throw new Exception("No unique key exists for this table.  Cannot call CreateDelete");
            }
            return sql;
        }

        public bool DeleteNoWhereClause(Database database)
        {
            bool result = true;
            string sql = CreateDelete();
            if (sql.Length > 0)
            {
                result = database.ExecuteDelete(sql) > 0;
            }
            return result;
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
        /// Unlike Update(database, where), here where is only the condition: the WHERE keyword is
        /// already in the format string. Returns true only when ExecuteDelete reports more than
        /// zero rows.
        /// </summary>
        public static bool Delete(Database database, string where)
        {
            bool result = true;
            string sql = string.Format("DELETE FROM vLadleLocation WHERE {0}", where);
            if (sql.Length > 0)
            {
                result = database.ExecuteDelete(sql) > 0;
            }
            return result;
        }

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

        /// <summary>
        /// Clears every flag and makes the current values the new baseline. After this, ResetRecord
        /// restores the values just written, and Update(database, where) finds no differences until
        /// a column changes again.
        /// </summary>
        private void ClearDirtyFlags()
        {
            dirty = false;
            LocationIdDirty = false;
            RootTypeIdDirty = false;
            LocationNameDirty = false;
            IsActiveDirty = false;
            LocationTypeIdDirty = false;
            SortOrderDirty = false;
            RootIdDirty = false;
            HeatIdDirty = false;
            HeatNameDirty = false;
            LocationStateIdDirty = false;
            _LocationId_ORIG = _LocationId;
            _RootTypeId_ORIG = _RootTypeId;
            _LocationName_ORIG = _LocationName;
            _IsActive_ORIG = _IsActive;
            _LocationTypeId_ORIG = _LocationTypeId;
            _SortOrder_ORIG = _SortOrder;
            _RootId_ORIG = _RootId;
            _HeatId_ORIG = _HeatId;
            _HeatName_ORIG = _HeatName;
            _LocationStateId_ORIG = _LocationStateId;
        }
    }
}
