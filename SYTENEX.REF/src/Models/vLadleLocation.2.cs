/*
 * Reads rows of the vLadleLocation view into objects that track changes per column, and builds SQL
 * text to select, insert, update and delete rows. Each column has a current field, an _ORIG
 * snapshot and a dirty flag. The snapshot is taken when a row is loaded, when an object is copied,
 * or after a successful insert or update. Property setters raise the dirty flags. Row constructors
 * use ResolveColumns and GetAlias to find each column, possibly under an alias, in the row's
 * table. CreateInsert and CreateUpdate build statements from the dirty flags, while
 * Update(database, where) compares current values with the snapshots. Methods without a database
 * argument use the stored Database and throw when none was stored.
 */
using CommonLibrary;
using SYTENEX.REF.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace SYTENEX.REF.Models
{
    /// <summary>
    /// Model of the vLadleLocation view
    /// </summary>
    public class vLadleLocation
    {
        /// <summary>
        /// MaxLength is 50
        /// </summary>
        public static readonly int LocationNameMaxLength = 50;
        /// <summary>
        /// MaxLength is 50
        /// </summary>
        public static readonly int HeatNameMaxLength = 50;

        /// <summary>
        /// Record-level change flag. Every property setter sets it, and ResetRecord and a
        /// successful Insert or UpdateNoWhereClause clear it. CreateUpdate also clears it and sets
        /// it again, so that call changes its value.
        /// </summary>
        private bool dirty = false;
        /// <summary>
        /// Reached only through the private MarkForDelete property, and cleared by ResetRecord.
        /// </summary>
        private bool markForDelete = false;
        /// <summary>
        /// The order matters. ResolveColumns matches these ten names in this order against
        /// consecutive table columns, and compares their count with the table's column count to
        /// decide whether to look for aliased columns at all.
        /// </summary>
        private string[] ColumnNames = { "LocationId", "RootTypeId", "LocationName", "IsActive", "LocationTypeId", "SortOrder", "RootId", "HeatId", "HeatName", "LocationStateId" };
        /// <summary>
        /// The database used by the parameterless Insert, UpdateNoWhereClause,
        /// InsertOrUpdateNoWhereClause, DeleteNoWhereClause and Delete(string). It is set by the
        /// database constructors, the copy constructor, SelectOne and SelectMany, and stays null
        /// after the default or DataRow-only constructor.
        /// </summary>
        private CommonLibrary.Database.Database mySQLObject;
        /// <summary>
        /// Each column uses three members: the current value, a dirty flag raised by its setter,
        /// and an _ORIG snapshot. The int columns start at Constants.UNDEFINEDINT, so a row without
        /// the column keeps that marker in both the value and the snapshot.
        /// </summary>
        private int _LocationId = Constants.UNDEFINEDINT;
        private bool LocationIdDirty = false;
        /// <summary>
        /// The snapshot is what Update(database, where) compares against and what ResetRecord
        /// restores.
        /// </summary>
        private int _LocationId_ORIG = Constants.UNDEFINEDINT;
        private int _RootTypeId = Constants.UNDEFINEDINT;
        private bool RootTypeIdDirty = false;
        private int _RootTypeId_ORIG = Constants.UNDEFINEDINT;
        /// <summary>
        /// LocationName starts at Constants.UNDEFINEDSTRING. CreateUpdate writes SQL NULL while the
        /// value still equals that marker.
        /// </summary>
        private string _LocationName = Constants.UNDEFINEDSTRING;
        private bool LocationNameDirty = false;
        private string _LocationName_ORIG = Constants.UNDEFINEDSTRING;
        /// <summary>
        /// The bool and nullable fields have no initializer, so they start as false or null until a
        /// row or source object fills them.
        /// </summary>
        private bool _IsActive;
        private bool _IsActive_ORIG;
        private bool IsActiveDirty = false;
        private int? _LocationTypeId;
        private int? _LocationTypeId_ORIG;
        private bool LocationTypeIdDirty = false;
        private int? _SortOrder;
        private int? _SortOrder_ORIG;
        private bool SortOrderDirty = false;
        private int? _RootId;
        private int? _RootId_ORIG;
        private bool RootIdDirty = false;
        private int? _HeatId;
        private int? _HeatId_ORIG;
        private bool HeatIdDirty = false;
        /// <summary>
        /// HeatName starts as null, and all three statement builders write a null HeatName as SQL
        /// NULL.
        /// </summary>
        private string _HeatName;
        private string _HeatName_ORIG;
        private bool HeatNameDirty = false;
        private int? _LocationStateId;
        private int? _LocationStateId_ORIG;
        private bool LocationStateIdDirty = false;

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
        /// maps to sql column LocationId in table vLadleLocation
        /// </summary>
        public int LocationId
        {
            get
            {
                return _LocationId;
            }
            // The setter raises the flags even when the new value equals the old one. CreateInsert
            // and CreateUpdate therefore include the column, but Update(database, where) skips it.
            // For example, setting LocationId to 5 when it was loaded as 5 adds "LocationId = 5"
            // to CreateUpdate but nothing to Update.
            set
            {
                _LocationId = value;
                dirty = true;
                LocationIdDirty = true;
            }
        }

        /// <summary>
        /// maps to sql column RootTypeId in table vLadleLocation
        /// </summary>
        public int RootTypeId
        {
            get
            {
                return _RootTypeId;
            }
            set
            {
                _RootTypeId = value;
                dirty = true;
                RootTypeIdDirty = true;
            }
        }

        /// <summary>
        /// maps to sql column LocationName in table vLadleLocation
        /// - maximum allowed length is 50
        /// - any string set to this property will be clipped at a length of 50.
        /// </summary>
        public string LocationName
        {
            get
            {
                return _LocationName;
            }
            set
            {

                // The literal 50 repeats LocationNameMaxLength, so a change to the column size
                // must touch both.
                _LocationName = value.Left(50);
                dirty = true;
                LocationNameDirty = true;
            }
        }

        /// <summary>
        /// maps to sql column IsActive in table vLadleLocation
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
        /// maps to sql column LocationTypeId in table vLadleLocation
        /// </summary>
        public int? LocationTypeId
        {
            get
            {
                return _LocationTypeId;
            }
            set
            {
                // Null is a valid value here; every builder writes it as the SQL null literal
                // instead of a number.
                _LocationTypeId = value;
                dirty = true;
                LocationTypeIdDirty = true;
            }
        }

        /// <summary>
        /// maps to sql column SortOrder in table vLadleLocation
        /// </summary>
        public int? SortOrder
        {
            get
            {
                return _SortOrder;
            }
            set
            {
                _SortOrder = value;
                dirty = true;
                SortOrderDirty = true;
            }
        }

        /// <summary>
        /// maps to sql column RootId in table vLadleLocation
        /// </summary>
        public int? RootId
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
        /// maps to sql column HeatId in table vLadleLocation
        /// </summary>
        public int? HeatId
        {
            get
            {
                return _HeatId;
            }
            set
            {
                _HeatId = value;
                dirty = true;
                HeatIdDirty = true;
            }
        }

        /// <summary>
        /// maps to sql column HeatName in table vLadleLocation
        /// - maximum allowed length is 50
        /// - any string set to this property will be clipped at a length of 50.
        /// </summary>
        public string HeatName
        {
            get
            {
                return _HeatName;
            }
            set
            {

                // The literal 50 repeats HeatNameMaxLength. Because the builders test for null
                // after this point, a null is expected to reach them as null.
                _HeatName = value.Left(50);
                dirty = true;
                HeatNameDirty = true;
            }
        }

        /// <summary>
        /// maps to sql column LocationStateId in table vLadleLocation
        /// </summary>
        public int? LocationStateId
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
        /// Resets all fields to default values and resets dirty flag
        /// </summary>
        public void ResetRecord()
        {
            // Restores each value from its snapshot, which reflects the last load, copy or
            // successful write rather than the class defaults. For example, with LocationName
            // loaded as "A" and then set to "B", this puts back "A" and clears every flag.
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

            // Clearing the record flag here makes CreateUpdate return an empty string until
            // another setter runs.
            dirty = false;
            markForDelete = false;
        }

        /// <summary>
        /// Resolve column names.
        /// </summary>
        /// <param name="sourceRow">The data row.</param>
        /// <param name="aliases">The column aliases.</param>
        /// <returns>A dictionary of columns.</returns>
        public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
        {
            var alias = "";
            var aliasColumnNames = new Dictionary<string, string>();
            // Assign property names to their aliased name.
            if (sourceRow.Table.Columns.Count > ColumnNames.Length) // This is a sufficient check, because all columns would have to be alias for this class to be valid
            {
                // Scans the table's columns for one unbroken run that matches all ten expected
                // names, in ColumnNames order, each compared through its alias. For example, in an
                // 11-column table whose first column is an unrelated X followed by the ten view
                // columns, X fails at expected position 0 so colStart moves past it, and the next
                // ten columns match one after another.
                var colStart = 0;
                var colEnd = sourceRow.Table.Columns.Count;
                var expectedColStart = 0;
                var expectedColEnd = ColumnNames.Length;

                while (colStart < colEnd && expectedColStart < expectedColEnd)
                {
                    alias = GetAlias(aliases, ColumnNames[expectedColStart]);
                    // This is a prefix test, so a table column named, say, "LocationIdA" also
                    // counts as a match for an expected name of "LocationId".
                    if (sourceRow.Table.Columns[colStart].ColumnName.StartsWith(alias))
                    {
                        aliasColumnNames.Add(ColumnNames[expectedColStart], sourceRow.Table.Columns[colStart].ColumnName);
                        colStart++;
                        expectedColStart++;
                    }
                    else
                    {
                        // After a partial run breaks, colStart stays where it is, so the same
                        // table column is tried again as the first expected name. Only a failure
                        // at the first expected name advances past a column. The partial mapping
                        // is dropped in either case.
                        if (expectedColStart == 0) colStart++;
                        expectedColStart = 0;
                        aliasColumnNames.Clear();
                    }
                }
                // The scan can stop early when the table's columns run out. Only a full run of all
                // ten names keeps the aliased mapping.
                if (expectedColStart != ColumnNames.Length)
                {
                    //if we did not match all the expected column names, we have failed and should just pass in the columns as they are
                    aliasColumnNames.Clear();
                }
            }

            // Nothing found; return the aliases as the name.
            // This is the default expected for generated models.
            if (aliasColumnNames.Count == 0)
            {
                // This fallback also covers every table with ten or fewer columns. It maps each
                // property name to its alias, or to itself, so the result always holds all ten
                // keys and the constructors' TryGetValue calls find every name.
                foreach (var item in ColumnNames)
                {
                    aliasColumnNames.Add(item, GetAlias(aliases, item));
                }
            }

            return aliasColumnNames;
        }

        /// <summary>
        /// Returns the alias of this property or the column name itself if not found.
        /// </summary>
        /// <param name="aliases">The known table aliases</param>
        /// <param name="columnName">The variable name.</param>
        public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
        {
            // Item1 is matched against the property name, and Item2 is the column name to use.
            // Array.Find returns the first match, so the earliest tuple for a name wins. For
            // example, ("HeatName", "H_Name") turns "HeatName" into "H_Name". Null or empty
            // aliases leave the name unchanged.
            if (aliases != null)
            {
                var foundAlias = Array.Find(aliases, x => x.Item1 == columnName);
                columnName = foundAlias != null ? foundAlias.Item2 : columnName;
            }
            return columnName;
        }

        /// <summary>
        /// The default constructor
        /// </summary>
        public vLadleLocation()
        {
        }

        /// <summary>
        /// A constructor that assigns the database value to the local variable 'mySQLObject'
        /// </summary>
        public vLadleLocation(CommonLibrary.Database.Database database)
        {
            // Only stores the database. All columns keep their initial markers and every flag
            // stays clear.
            mySQLObject = database;
        }

        /// <summary>
        /// A copy constructor that accepts a source of the same type
        /// </summary>
        public vLadleLocation(vLadleLocation source)
        {
            // Copies the source's current values into both the value and the snapshot fields, so
            // the copy starts with no pending changes even when the source had some. The copy
            // keeps the same Database object reference.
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
        /// A constructor that accepts a DataRow thats from a data source that has field names exactly like those in this class (vLadleLocation)
        /// </summary>
        public vLadleLocation(DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string alias = "";
            // Resolves every property name to the column name to read from this row's table,
            // applying any aliases.
            var aliasColumnNames = ResolveColumns(sourceRow, aliases);

            if (aliasColumnNames != null)
            {
                aliasColumnNames.TryGetValue("LocationId", out alias);
                // The collection's name indexer gives null when the table has no such column, and
                // then the field keeps its initial value. Field<int> and Field<bool> cannot read
                // DBNull, so LocationId, RootTypeId and IsActive must be non-null in the row. The
                // int? and string reads turn DBNull into null.
                if (sourceRow.Table.Columns[alias] != null)
                {
                    _LocationId = sourceRow.Field<int>(alias);
                }
                // The snapshot is taken right after each read, so a freshly loaded object compares
                // equal to its snapshot and Update(database, where) sends nothing.
                _LocationId_ORIG = _LocationId;
                aliasColumnNames.TryGetValue("RootTypeId", out alias);
                if (sourceRow.Table.Columns[alias] != null)
                {
                    _RootTypeId = sourceRow.Field<int>(alias);
                }
                _RootTypeId_ORIG = _RootTypeId;
                aliasColumnNames.TryGetValue("LocationName", out alias);
                if (sourceRow.Table.Columns[alias] != null)
                {
                    _LocationName = sourceRow.Field<string>(alias);
                }
                _LocationName_ORIG = _LocationName;
                aliasColumnNames.TryGetValue("IsActive", out alias);
                if (sourceRow.Table.Columns[alias] != null)
                {
                    _IsActive = sourceRow.Field<bool>(alias);
                }
                _IsActive_ORIG = _IsActive;
                aliasColumnNames.TryGetValue("LocationTypeId", out alias);
                if (sourceRow.Table.Columns[alias] != null)
                {
                    _LocationTypeId = sourceRow.Field<int?>(alias);
                }
                _LocationTypeId_ORIG = _LocationTypeId;
                aliasColumnNames.TryGetValue("SortOrder", out alias);
                if (sourceRow.Table.Columns[alias] != null)
                {
                    _SortOrder = sourceRow.Field<int?>(alias);
                }
                _SortOrder_ORIG = _SortOrder;
                aliasColumnNames.TryGetValue("RootId", out alias);
                if (sourceRow.Table.Columns[alias] != null)
                {
                    _RootId = sourceRow.Field<int?>(alias);
                }
                _RootId_ORIG = _RootId;
                aliasColumnNames.TryGetValue("HeatId", out alias);
                if (sourceRow.Table.Columns[alias] != null)
                {
                    _HeatId = sourceRow.Field<int?>(alias);
                }
                _HeatId_ORIG = _HeatId;
                aliasColumnNames.TryGetValue("HeatName", out alias);
                if (sourceRow.Table.Columns[alias] != null)
                {
                    _HeatName = sourceRow.Field<string>(alias);
                }
                _HeatName_ORIG = _HeatName;
                aliasColumnNames.TryGetValue("LocationStateId", out alias);
                if (sourceRow.Table.Columns[alias] != null)
                {
                    _LocationStateId = sourceRow.Field<int?>(alias);
                }
                _LocationStateId_ORIG = _LocationStateId;
            }
        }

        /// <summary>
        /// A constructor that accepts a sql database object source and a DataRow thats from a data source that has field names exactly like those in this class (vLadleLocation)
        /// </summary>
        public vLadleLocation(CommonLibrary.Database.Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string alias = "";
            // Reads columns the same way as the DataRow-only constructor, and also attaches the
            // database so the parameterless write methods can run.
            var aliasColumnNames = ResolveColumns(sourceRow, aliases);

            if (aliasColumnNames != null)
            {
                // The database is stored inside this block, before any column is read.
                mySQLObject = database;
                aliasColumnNames.TryGetValue("LocationId", out alias);
                if (sourceRow.Table.Columns[alias] != null)
                {
                    _LocationId = sourceRow.Field<int>(alias);
                }
                _LocationId_ORIG = _LocationId;
                aliasColumnNames.TryGetValue("RootTypeId", out alias);
                if (sourceRow.Table.Columns[alias] != null)
                {
                    _RootTypeId = sourceRow.Field<int>(alias);
                }
                _RootTypeId_ORIG = _RootTypeId;
                aliasColumnNames.TryGetValue("LocationName", out alias);
                if (sourceRow.Table.Columns[alias] != null)
                {
                    _LocationName = sourceRow.Field<string>(alias);
                }
                _LocationName_ORIG = _LocationName;
                aliasColumnNames.TryGetValue("IsActive", out alias);
                if (sourceRow.Table.Columns[alias] != null)
                {
                    _IsActive = sourceRow.Field<bool>(alias);
                }
                _IsActive_ORIG = _IsActive;
                aliasColumnNames.TryGetValue("LocationTypeId", out alias);
                if (sourceRow.Table.Columns[alias] != null)
                {
                    _LocationTypeId = sourceRow.Field<int?>(alias);
                }
                _LocationTypeId_ORIG = _LocationTypeId;
                aliasColumnNames.TryGetValue("SortOrder", out alias);
                if (sourceRow.Table.Columns[alias] != null)
                {
                    _SortOrder = sourceRow.Field<int?>(alias);
                }
                _SortOrder_ORIG = _SortOrder;
                aliasColumnNames.TryGetValue("RootId", out alias);
                if (sourceRow.Table.Columns[alias] != null)
                {
                    _RootId = sourceRow.Field<int?>(alias);
                }
                _RootId_ORIG = _RootId;
                aliasColumnNames.TryGetValue("HeatId", out alias);
                if (sourceRow.Table.Columns[alias] != null)
                {
                    _HeatId = sourceRow.Field<int?>(alias);
                }
                _HeatId_ORIG = _HeatId;
                aliasColumnNames.TryGetValue("HeatName", out alias);
                if (sourceRow.Table.Columns[alias] != null)
                {
                    _HeatName = sourceRow.Field<string>(alias);
                }
                _HeatName_ORIG = _HeatName;
                aliasColumnNames.TryGetValue("LocationStateId", out alias);
                if (sourceRow.Table.Columns[alias] != null)
                {
                    _LocationStateId = sourceRow.Field<int?>(alias);
                }
                _LocationStateId_ORIG = _LocationStateId;
            }
        }

        /// <summary>
        /// A shared method of which returns a single vLadleLocation if found in the .Database.
        /// </summary>
        /// <param name="database">A CommonLibrary.Database object to perform the select on</param>
        /// <returns>vLadleLocation</returns>
        public static vLadleLocation SelectOne(CommonLibrary.Database.Database database)
        {
            vLadleLocation selectResult = null;

            // The query has no filter, so the result is built from the first row the view returns.
            // It is null when the view is empty.
            string selectQuery = string.Format("SELECT * FROM vLadleLocation");
            DataTable selectTable = database.ExecuteSelect(selectQuery);
            if (selectTable.Rows.Count > 0)
            {
                // Built without aliases, so the columns are looked up by their plain names, and
                // then the database is attached.
                selectResult = new vLadleLocation(selectTable.Rows[0]);
                selectResult.mySQLObject = database;
            }
            return selectResult;
        }

        /// <summary>
        /// A shared method of which returns a max record
        /// </summary>
        public static void SelectMax()
        {
        }

        /// <summary>
        /// A shared method of which returns a list of vLadleLocation objects found in the given sql .Database.
        /// if the optional parameter rowCount is set to a non-zero value, the query will utilize "TOP (@RowCount)" in the sql syntax
        /// </summary>
        /// <param name="where">A valid SQL where clause; ie... x=c or b=c and x=f</param>
        /// <param name="orderBy">A valid SQL Order By clause; ie... ID ASC</param>
        /// <param name="database">A CommonLibrary.Database object to perform the select on</param>
        /// <returns>List<vLadleLocation></returns>
        public static List<vLadleLocation> SelectMany(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            List<vLadleLocation> selectResults = new List<vLadleLocation>();
            string selectQuery = "";

            // Builds the statement from the arguments. A positive rowCount adds TOP n, while zero
            // or a negative value adds nothing. The where and orderBy texts are inserted verbatim
            // after the WHERE and ORDER BY keywords. For example, rowCount 5, where "HeatId = 3"
            // and orderBy "SortOrder" give "SELECT TOP 5 * FROM vLadleLocation WHERE HeatId = 3
            // ORDER BY SortOrder". A null where or orderBy throws when its Length is read.
            if (rowCount > 0)
            {
                if (where.Length > 0)
                {
                    selectQuery = string.Format("SELECT TOP {0} * FROM vLadleLocation WHERE {1}", rowCount, where);
                }
                else
                {
                    selectQuery = string.Format("SELECT TOP {0} * FROM vLadleLocation", rowCount);
                }
            }
            else if (where.Length > 0)
            {
                selectQuery = string.Format("SELECT * FROM vLadleLocation WHERE {0}", where);
            }
            else
            {
                selectQuery = string.Format("SELECT * FROM vLadleLocation");
            }

            if (orderBy.Length > 0)
            {
                selectQuery += string.Format(" ORDER BY {0}", orderBy);
            }
            var selectTable = database.ExecuteSelect(selectQuery);
            foreach (DataRow selectRow in selectTable.Rows)
            {
                // Each row becomes an object with its snapshot taken and the same database
                // attached, so later parameterless calls on it work.
                var result = new vLadleLocation(selectRow);
                result.mySQLObject = database;
                selectResults.Add(result);
            }

            return selectResults;
        }

        /// <summary>
        /// Creates the insert command for the changed fields.
        /// </summary>
        /// <returns>The sql command created.</returns>
        public string CreateInsert()
        {
            // Lists only the columns whose flags are set. delim stays empty until the first column
            // is added, which also tells whether anything was added. For example, after setting
            // only IsActive = true and HeatId = null, the result is "INSERT INTO
            // vLadleLocation(IsActive,HeatId) VALUES (1,null)".
            string insertCommand = "INSERT INTO vLadleLocation";
            string columns = "(";
            string values = " VALUES (";
            string delim = "";

            if (LocationIdDirty)
            {
                columns += string.Format("{0}LocationId", delim);
                values += string.Format("{0}{1}", delim, _LocationId);
                delim = ",";
            }
            if (RootTypeIdDirty)
            {
                columns += string.Format("{0}RootTypeId", delim);
                values += string.Format("{0}{1}", delim, _RootTypeId);
                delim = ",";
            }
            if (LocationNameDirty)
            {
                columns += string.Format("{0}LocationName", delim);
                string LocationName = this.LocationName;
                // Single quotes are doubled for the SQL string literal; for example, Bay 'A'
                // becomes 'Bay ''A'''.
                LocationName = LocationName.Replace("'", "''");
                values += string.Format("{0}'{1}'", delim, LocationName);
                delim = ",";
            }
            if (IsActiveDirty)
            {
                columns += string.Format("{0}IsActive", delim);
                // The bool is written as the literal 1 or 0.
                values += string.Format("{0}{1}", delim, _IsActive ? "1" : "0");
                delim = ",";
            }
            if (LocationTypeIdDirty)
            {
                columns += string.Format("{0}LocationTypeId", delim);
                if (_LocationTypeId == null)
                {
                    values += string.Format("{0}null", delim);
                }
                else
                {
                    values += string.Format("{0}{1}", delim, _LocationTypeId);
                }
                delim = ",";
            }
            if (SortOrderDirty)
            {
                columns += string.Format("{0}SortOrder", delim);
                if (_SortOrder == null)
                {
                    values += string.Format("{0}null", delim);
                }
                else
                {
                    values += string.Format("{0}{1}", delim, _SortOrder);
                }
                delim = ",";
            }
            if (RootIdDirty)
            {
                columns += string.Format("{0}RootId", delim);
                if (_RootId == null)
                {
                    values += string.Format("{0}null", delim);
                }
                else
                {
                    values += string.Format("{0}{1}", delim, _RootId);
                }
                delim = ",";
            }
            if (HeatIdDirty)
            {
                columns += string.Format("{0}HeatId", delim);
                if (_HeatId == null)
                {
                    values += string.Format("{0}null", delim);
                }
                else
                {
                    values += string.Format("{0}{1}", delim, _HeatId);
                }
                delim = ",";
            }
            if (HeatNameDirty)
            {
                columns += string.Format("{0}HeatName", delim);
                string HeatName = this.HeatName;
                // The null-conditional keeps a null HeatName as null, so the next line writes the
                // null literal instead of a quoted string.
                HeatName = HeatName?.Replace("'", "''");
                values += HeatName == null ? string.Format("{0}null", delim) : string.Format("{0}'{1}'", delim, HeatName);
                delim = ",";
            }
            if (LocationStateIdDirty)
            {
                columns += string.Format("{0}LocationStateId", delim);
                if (_LocationStateId == null)
                {
                    values += string.Format("{0}null", delim);
                }
                else
                {
                    values += string.Format("{0}{1}", delim, _LocationStateId);
                }
                delim = ",";
            }
            // With no flagged column the result is an empty string, which Insert treats as nothing
            // to send.
            if (delim.Length == 0) return "";
            insertCommand += columns + ")";
            insertCommand += values + ")";
            return insertCommand;
        }

        /// <summary>
        /// A Generic method to call the Insert method with.
        /// </summary>
        /// <param name="database">'Database object.</param>
        /// <returns>A InsertResults Object</returns>
        public CommonLibrary.Database.InsertResults Insert(CommonLibrary.Database.Database database)
        {
            // Returns null when there is nothing to insert. The ExecuteInsert result decides
            // whether local state is committed.
            CommonLibrary.Database.InsertResults insertResult = null;
            string insertCommand = CreateInsert();
            if (insertCommand.Length > 0)
            {
                insertResult = database.ExecuteInsert(insertCommand);
                // On at least one affected row, clears every flag and copies the current values
                // into the snapshots, so ResetRecord and Update(database, where) afterwards start
                // from the inserted values. On zero rows the flags stay set, so a retry sends the
                // same columns.
                if ((insertResult != null) && (insertResult.RowCount > 0))
                {   // Reset dirty properties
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

            return insertResult;
        }

        /// <summary>
        /// A Generic method to call the Insert method with.
        /// </summary>
        /// <returns>A InsertResults Object</returns>
        public CommonLibrary.Database.InsertResults Insert()
        {
            CommonLibrary.Database.InsertResults insertResult = null;
            // Throws when no database was stored through a constructor, SelectOne or SelectMany.
            if (mySQLObject != null)
            {
                insertResult = Insert(mySQLObject);
            }
            else
            {
                throw new System.Exception("SQLObject is null");
            }
            return insertResult;
        }

        /// <summary>
        /// Creates the update command for the changed fields.
        /// </summary>
        /// <returns>The sql command created.</returns>
        public string CreateUpdate()
        {
            string updateCommand = "";

            // Clears the record flag and sets it again for each flagged column, so it ends true
            // only if some column flag is set. The statement has no WHERE clause, and
            // UpdateNoWhereClause sends it exactly as built.
            if (dirty)
            {
                dirty = false;
                string delim = "";
                string newpart = "";
                updateCommand = "UPDATE vLadleLocation SET ";
                if (LocationIdDirty)
                {
                    dirty = true;
                    newpart = string.Format("{0}LocationId = {1}", delim, _LocationId);
                    delim = ",";
                    updateCommand += newpart;
                }
                if (RootTypeIdDirty)
                {
                    dirty = true;
                    newpart = string.Format("{0}RootTypeId = {1}", delim, _RootTypeId);
                    delim = ",";
                    updateCommand += newpart;
                }
                if (LocationNameDirty)
                {
                    dirty = true;
                    // A LocationName that still equals Constants.UNDEFINEDSTRING is written as
                    // NULL. Any other value is quoted after its single quotes are doubled.
                    if (_LocationName == Constants.UNDEFINEDSTRING)
                    {
                        newpart = string.Format("{0}LocationName = NULL", delim, _LocationName);
                    }
                    else
                    {
                        string LocationName = this.LocationName;
                        LocationName = LocationName.Replace("'", "''");
                        newpart = string.Format("{0}LocationName = '{1}'", delim, LocationName);
                    }
                    delim = ",";
                    updateCommand += newpart;
                }
                if (IsActiveDirty)
                {
                    dirty = true;
                    newpart = string.Format("{0}IsActive = {1}", delim, _IsActive ? "1" : "0");
                    delim = ",";
                    updateCommand += newpart;
                }
                if (LocationTypeIdDirty)
                {
                    dirty = true;
                    if (_LocationTypeId == null)
                    {
                        newpart = string.Format("{0}LocationTypeId = NULL", delim, _LocationTypeId);
                    }
                    else
                    {
                        newpart = string.Format("{0}LocationTypeId = {1}", delim, _LocationTypeId);
                    }
                    delim = ",";
                    updateCommand += newpart;
                }
                if (SortOrderDirty)
                {
                    dirty = true;
                    if (_SortOrder == null)
                    {
                        newpart = string.Format("{0}SortOrder = NULL", delim, _SortOrder);
                    }
                    else
                    {
                        newpart = string.Format("{0}SortOrder = {1}", delim, _SortOrder);
                    }
                    delim = ",";
                    updateCommand += newpart;
                }
                if (RootIdDirty)
                {
                    dirty = true;
                    if (_RootId == null)
                    {
                        newpart = string.Format("{0}RootId = NULL", delim, _RootId);
                    }
                    else
                    {
                        newpart = string.Format("{0}RootId = {1}", delim, _RootId);
                    }
                    delim = ",";
                    updateCommand += newpart;
                }
                if (HeatIdDirty)
                {
                    dirty = true;
                    if (_HeatId == null)
                    {
                        newpart = string.Format("{0}HeatId = NULL", delim, _HeatId);
                    }
                    else
                    {
                        newpart = string.Format("{0}HeatId = {1}", delim, _HeatId);
                    }
                    delim = ",";
                    updateCommand += newpart;
                }
                if (HeatNameDirty)
                {
                    dirty = true;
                    if (_HeatName == null)
                    {
                        newpart = string.Format("{0}HeatName = NULL", delim, _HeatName);
                    }
                    else
                    {
                        string HeatName = this.HeatName;
                        HeatName = HeatName.Replace("'", "''");
                        newpart = string.Format("{0}HeatName = '{1}'", delim, HeatName);
                    }
                    delim = ",";
                    updateCommand += newpart;
                }
                if (LocationStateIdDirty)
                {
                    dirty = true;
                    if (_LocationStateId == null)
                    {
                        newpart = string.Format("{0}LocationStateId = NULL", delim, _LocationStateId);
                    }
                    else
                    {
                        newpart = string.Format("{0}LocationStateId = {1}", delim, _LocationStateId);
                    }
                    delim = ",";
                    updateCommand += newpart;
                }
            }
            // Without a flagged column this returns an empty string rather than the bare "UPDATE
            // vLadleLocation SET " prefix.
            if (!dirty)
            {
                updateCommand = "";
            }
            return updateCommand;
        }

        /// <summary>
        /// A Generic method to call the Update method with.
        /// </summary>
        /// <param name="database">'Database object.</param>
        /// <returns>True or False on success or failure</returns>
        public bool UpdateNoWhereClause(CommonLibrary.Database.Database database)
        {
            // Starts as true, so having nothing to update counts as success. Otherwise success
            // means ExecuteUpdate reported more than zero rows.
            bool Success = true;
            string updateCommand = CreateUpdate();
            if (updateCommand.Length > 0)
            {
                Success = (database.ExecuteUpdate(updateCommand) > 0);
                // Only on success are the flags cleared and the snapshots refreshed. A failed
                // update leaves them set for a retry.
                if (Success)
                {   // Reset dirty properties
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
            return Success;
        }

        /// <summary>
        /// A Generic method to call the Update method with.
        /// </summary>
        /// <returns>True or False on success or failure</returns>
        public bool UpdateNoWhereClause()
        {
            // Throws when no database was stored on this object.
            bool Success = false;
            if (mySQLObject != null)
            {
                Success = UpdateNoWhereClause(mySQLObject);
            }
            else
            {
                throw new System.Exception("SQLObject is null");
            }
            return Success;
        }

        /// <summary>
        /// A Generic method to call the Update method with.
        /// </summary>
        /// <param name="database">'Database object.</param>
        /// <param name="where">The where clause to use</param>
        /// <returns>True or False on success or failure</returns>
        public bool Update(CommonLibrary.Database.Database database, string where)
        {
            // Unlike CreateUpdate, this picks columns by comparing each value with its snapshot,
            // not by the dirty flags. It also never clears the flags or refreshes the snapshots,
            // so calling it again sends the same changes.
            bool Success = true;
            string delim = "";
            string newpart = "";
            string updateCommand = "UPDATE vLadleLocation SET ";
            // Nullable comparisons below are lifted, so two nulls are equal and a null differs
            // from any number.
            if (_LocationId != _LocationId_ORIG)
            {
                newpart = string.Format("{0}LocationId = {1}", delim, _LocationId);
                delim = ",";
                updateCommand += newpart;
            }
            if (_RootTypeId != _RootTypeId_ORIG)
            {
                newpart = string.Format("{0}RootTypeId = {1}", delim, _RootTypeId);
                delim = ",";
                updateCommand += newpart;
            }
            if (_LocationName != _LocationName_ORIG)
            {
                string LocationName = this.LocationName;
                LocationName = LocationName.Replace("'", "''");
                newpart = string.Format("{0}LocationName = '{1}'", delim, LocationName);
                delim = ",";
                updateCommand += newpart;
            }
            if (_IsActive != _IsActive_ORIG)
            {
                newpart = string.Format("{0}IsActive = {1}", delim, _IsActive ? "1" : "0");
                delim = ",";
                updateCommand += newpart;
            }
            if (_LocationTypeId != _LocationTypeId_ORIG)
            {
                // A null value is written as the literal NULL, and any other value as its number.
                newpart = string.Format("{0}LocationTypeId = {1}", delim, _LocationTypeId?.ToString() ?? "NULL");
                delim = ",";
                updateCommand += newpart;
            }
            if (_SortOrder != _SortOrder_ORIG)
            {
                newpart = string.Format("{0}SortOrder = {1}", delim, _SortOrder?.ToString() ?? "NULL");
                delim = ",";
                updateCommand += newpart;
            }
            if (_RootId != _RootId_ORIG)
            {
                newpart = string.Format("{0}RootId = {1}", delim, _RootId?.ToString() ?? "NULL");
                delim = ",";
                updateCommand += newpart;
            }
            if (_HeatId != _HeatId_ORIG)
            {
                newpart = string.Format("{0}HeatId = {1}", delim, _HeatId?.ToString() ?? "NULL");
                delim = ",";
                updateCommand += newpart;
            }
            if (_HeatName != _HeatName_ORIG)
            {
                string HeatName = this.HeatName;
                // The null-conditional keeps a null HeatName null, so the next line writes NULL
                // instead of a quoted string.
                HeatName = HeatName?.Replace("'", "''");
                newpart = HeatName == null ? string.Format("{0}HeatName = NULL", delim) : string.Format("{0}HeatName = '{1}'", delim, HeatName);
                delim = ",";
                updateCommand += newpart;
            }
            if (_LocationStateId != _LocationStateId_ORIG)
            {
                newpart = string.Format("{0}LocationStateId = {1}", delim, _LocationStateId?.ToString() ?? "NULL");
                delim = ",";
                updateCommand += newpart;
            }
            // The where text is appended after a single space, so the caller supplies the WHERE
            // keyword. For example, with LocationName changed from "A" to "B" and where "WHERE
            // LocationId = 7", the statement is "UPDATE vLadleLocation SET LocationName = 'B'
            // WHERE LocationId = 7".
            updateCommand += " ";
            updateCommand += where;
            // The statement runs only when at least one column differed; otherwise the method
            // returns true without contacting the database.
            if (delim.Length > 0)
            {
                Success = (database.ExecuteUpdate(updateCommand) > 0);
            }

            return Success;
        }

        /// <summary>
        /// inserts or updates based on NotFound.
        /// </summary>
        /// <param name="database">'Database object.</param>
        /// <returns>A InsertResults Object</returns>
        public CommonLibrary.Database.InsertResults InsertOrUpdateNoWhereClause(CommonLibrary.Database.Database database)
        {
            CommonLibrary.Database.InsertResults insertResult = null;
            bool insert = true;

            // Look for the existance of this record.
            string query = string.Format("SELECT COUNT(*) FROM vLadleLocation ");
            // Counts every row of the view, with no filter, to choose between inserting and
            // updating.
            var selectTable = database.ExecuteSelect(query);
            if (selectTable.Rows.Count > 0)
            {
                // Inserts only when the count is zero. If the query returns no rows at all, insert
                // keeps its initial true.
                insert = Convert.ToInt32(selectTable.Rows[0][0]) == 0;
            }

            if (insert)
            {   // No records found, create a new one
                insertResult = Insert(database);
                if (insertResult != null) insertResult.IdentityValid();
                if ((insertResult != null) && (insertResult.RowCount > 0))
                {   // Reset dirty properties
                    dirty = false;
                }
            }
            else
            {   // We found records, update them
                // When rows exist, the update built from the dirty flags is sent without a WHERE
                // clause. Its boolean result is wrapped in an InsertResults built with 1 on
                // success and 0 otherwise.
                if (UpdateNoWhereClause(database))
                {
                    insertResult = new CommonLibrary.Database.InsertResults(1);
                    dirty = false;
                }
                else
                {
                    insertResult = new CommonLibrary.Database.InsertResults(0);
                }
            }

            return insertResult;
        }

        /// <summary>
        /// inserts or updates based on NotFound.
        /// </summary>
        /// <returns>A InsertResults Object</returns>
        public CommonLibrary.Database.InsertResults InsertOrUpdateNoWhereClause()
        {
            // Throws when no database was stored on this object.
            CommonLibrary.Database.InsertResults insertResult = null;
            if (mySQLObject != null)
            {
                insertResult = InsertOrUpdateNoWhereClause(mySQLObject);
            }
            else
            {
                throw new System.Exception("SQLObject is null");
            }
            return insertResult;
        }

        /// <summary>
        /// Creates the delete command; this table has no unique key.
        /// </summary>
        /// <returns>The command that was created.</returns>
        public string CreateDelete()
        {
            // whereClause starts empty and nothing adds to it, so this throws on every call. The
            // two DeleteNoWhereClause methods therefore pass that exception on instead of reaching
            // ExecuteDelete.
            string deleteCommand = "DELETE FROM vLadleLocation ";
            string whereClause = "";

            if (whereClause.Length == 0)
            {
                throw new System.Exception("No unique key exists for this table.  Cannot call CreateDelete");
            }
            return deleteCommand;
        }

        /// <summary>
        /// A Generic method to call the Delete method with.
        /// </summary>
        /// <param name="database">'Database object.</param>
        /// <returns>True or False on success or failure</returns>
        public bool DeleteNoWhereClause(CommonLibrary.Database.Database database)
        {
            // Success means ExecuteDelete reported more than zero rows.
            bool Success = true;
            string deleteCommand = CreateDelete();
            if (deleteCommand.Length > 0)
            {
                Success = (database.ExecuteDelete(deleteCommand) > 0);
            }
            return Success;
        }

        /// <summary>
        /// A Generic method to call the Delete method with.
        /// </summary>
        /// <returns>True or False on success or failure</returns>
        public bool DeleteNoWhereClause()
        {
            // Throws when no database was stored, before CreateDelete is reached.
            bool Success = false;
            if (mySQLObject != null)
            {
                Success = DeleteNoWhereClause(mySQLObject);
            }
            else
            {
                throw new System.Exception("SQLObject is null");
            }
            return Success;
        }

        /// <summary>
        /// A Generic method to call the static Delete method with.
        /// </summary>
        /// <param name="database">'Database object.</param>
        /// <param name="where">The where clause to use</param>
        /// <returns>True or False on success or failure</returns>
        public static bool Delete(CommonLibrary.Database.Database database, string where)
        {
            bool Success = true;
            // Unlike Update(database, where), this inserts the WHERE keyword itself, so the caller
            // passes only the condition. For example, "HeatId = 3" gives "DELETE FROM
            // vLadleLocation WHERE HeatId = 3". Success means more than zero rows were deleted.
            string deleteCommand = string.Format("DELETE FROM vLadleLocation WHERE {0}", where);
            if (deleteCommand.Length > 0)
            {
                Success = (database.ExecuteDelete(deleteCommand) > 0);
            }
            return Success;
        }

        /// <summary>
        /// A Generic method to call the instance Delete method with.
        /// </summary>
        /// <param name="where">The where clause to use</param>
        /// <returns>True or False on success or failure</returns>
        public bool Delete(string where)
        {
            bool Success = false;
            // Throws when no database was stored on this object.
            if (mySQLObject != null)
            {
                Success = Delete(mySQLObject, where);
            }
            else
            {
                throw new System.Exception("SQLObject is null");
            }
            return Success;
        }

        /// <summary>
        /// A Generic method to call the static SelectMany method with.
        /// </summary>
        /// <param name="database">'Database object.</param>
        /// <param name="where">A valid SQL where clause; ie... x=c or b=c and x=f</param>
        /// <param name="orderBy">A valid SQL Order By clause; ie... ID ASC</param>
        /// <param name="rowCount">Used for the TOP clause so that you get the last X records.</param>
        /// <returns>Returns a Dictionary of vLadleLocation objects keyed by LocationId.</returns>
        public static Dictionary<int, vLadleLocation> SelectManyDictionary(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            List<vLadleLocation> List = SelectMany(database, where, orderBy, rowCount);
            // ToDictionary throws an ArgumentException when two rows share a LocationId. Rows from
            // a table without a LocationId column all keep Constants.UNDEFINEDINT, so two such
            // rows collide.
            return List.ToDictionary(z => z._LocationId, z => z);
        }
    }
}
