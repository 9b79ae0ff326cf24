using System.Data;
using System.Globalization;
using System.Linq;

namespace SYTENEX.REF.Models
{
    /// <summary>
    /// Summary description for PLRefurbishment
    /// </summary>
    public class PLRefurbishment
    {
        /// <summary>
        /// Returns true if one or some fields on this row have changed from their original state;
        /// otherwise, false if they are all unchanged.
        /// </summary>
        bool dirty = false;
        /// <summary>
        /// Set by every property setter and by nothing that loads data. It is cleared by
        /// ResetRecord, a successful Insert or Update, and by CreateUpdate when no column flag is
        /// set.
        /// </summary>
        bool Dirty
        {
            get { return dirty; }
        }

        bool markForDelete = false;
        /// <summary>
        /// Only written here and by ResetRecord; nothing in this class reads it to decide a delete.
        /// </summary>
        bool MarkForDelete
        {
            set { markForDelete = value; }
            get { return markForDelete; }
        }
        /// <summary>
        /// The order of these names matters: ResolveColumns only finds an aligned run when the data
        /// columns appear in this same order. Every name here must also have a branch in the
        /// DataRow constructors, CreateInsert and both Update builders.
        /// </summary>
        private string[] ColumnNames = { "PLRefurbishmentId", "TundishId", "RefurbishRequiredDate", "RefurbishRequiredByWorkerId", "RefurbishVendorId", "DepartureDate", "EstimatedArrivalDate", "ArrivalDate", "PartLifeStateId", "Comments", "LiningInstalledDate" };

/// <summary>
/// Determines a default character length for the Comments property and database field.
/// </summary>
public static readonly int CommentsMaxLength = 1000;

      
        /// <summary>
        /// Set by the database constructors, the copy constructor and the Select methods. The
        /// parameterless Insert, Update, InsertOrUpdate and Delete overloads throw while it is
        /// null.
        /// </summary>
        CommonLibrary.Database.Database mySQLObject = null;
        /// <summary>
        /// Each column keeps three values: the current value, the value it had when loaded (_ORIG),
        /// and a flag set by the property setter. CreateInsert and CreateUpdate read the flags,
        /// while Update(database, where) compares current against _ORIG.
        /// </summary>
        private int _PLRefurbishmentId                          = Constants.UNDEFINEDINT;
        private int _PLRefurbishmentId_ORIG                     = Constants.UNDEFINEDINT;
        private bool PLRefurbishmentIdDirty                     = false;

        private int _TundishId                                  = Constants.UNDEFINEDINT;
        private int _TundishId_ORIG                             = Constants.UNDEFINEDINT;
        private bool TundishIdDirty                             = false;

        private System.DateTime? _RefurbishRequiredDate         = null;
        private System.DateTime? _RefurbishRequiredDate_ORIG    = null;
        private bool RefurbishRequiredDateDirty                 = false;

        private int? _RefurbishRequiredByWorkerId               = null;
        private int? _RefurbishRequiredByWorkerId_ORIG          = null;
        private bool RefurbishRequiredByWorkerIdDirty           = false;

        private int? _RefurbishVendorId                         = null;
        private int? _RefurbishVendorId_ORIG                    = null;
        private bool RefurbishVendorIdDirty                     = false;

        private System.DateTime? _DepartureDate                 = null;
        private System.DateTime? _DepartureDate_ORIG            = null;
        private bool DepartureDateDirty                         = false;

        private System.DateTime? _EstimatedArrivalDate          = null;
        private System.DateTime? _EstimatedArrivalDate_ORIG     = null;
        private bool EstimatedArrivalDateDirty                  = false;

        private System.DateTime? _ArrivalDate                   = null;
        private System.DateTime? _ArrivalDate_ORIG              = null;
        private bool ArrivalDateDirty                           = false;

        private int _PartLifeStateId                            = Constants.UNDEFINEDINT;
        private int _PartLifeStateId_ORIG                       = Constants.UNDEFINEDINT;
        private bool PartLifeStateIdDirty                       = false;

        private string _Comments                                = null;
        private string _Comments_ORIG                           = null;
        private bool CommentsDirty                              = false;

        private System.DateTime? _LiningInstalledDate           = null;
        private System.DateTime? _LiningInstalledDate_ORIG      = null;
        private bool LiningInstalledDateDirty                   = false;

        /// <summary>
        /// Assigning the same value still marks the column dirty, so it will be written again.
        /// </summary>
        public int PLRefurbishmentId
        {
            set
            {
                _PLRefurbishmentId = value;
                dirty = true;
                PLRefurbishmentIdDirty = true;
            }
            get { return _PLRefurbishmentId; }
        }

        public int TundishId
        {
            set
            {
                _TundishId = value;
                dirty = true;
                TundishIdDirty = true;
            }
            get { return _TundishId; }
        }

        public System.DateTime? RefurbishRequiredDate
        {
            set
            {
                _RefurbishRequiredDate = value;
                dirty = true;
                RefurbishRequiredDateDirty = true;
            }
            get { return _RefurbishRequiredDate; }
        }

        public int? RefurbishRequiredByWorkerId
        {
            set
            {
                _RefurbishRequiredByWorkerId = value;
                dirty = true;
                RefurbishRequiredByWorkerIdDirty = true;
            }
            get { return _RefurbishRequiredByWorkerId; }
        }

        public int? RefurbishVendorId
        {
            set
            {
                _RefurbishVendorId = value;
                dirty = true;
                RefurbishVendorIdDirty = true;
            }
            get { return _RefurbishVendorId; }
        }

        public System.DateTime? DepartureDate
        {
            set
            {
                _DepartureDate = value;
                dirty = true;
                DepartureDateDirty = true;
            }
            get { return _DepartureDate; }
        }

        public System.DateTime? EstimatedArrivalDate
        {
            set
            {
                _EstimatedArrivalDate = value;
                dirty = true;
                EstimatedArrivalDateDirty = true;
            }
            get { return _EstimatedArrivalDate; }
        }

        public System.DateTime? ArrivalDate
        {
            set
            {
                _ArrivalDate = value;
                dirty = true;
                ArrivalDateDirty = true;
            }
            get { return _ArrivalDate; }
        }

        public int PartLifeStateId
        {
            set
            {
                _PartLifeStateId = value;
                dirty = true;
                PartLifeStateIdDirty = true;
            }
            get { return _PartLifeStateId; }
        }

        public string Comments
        {
            set
            {
                // Input is cut to its first 1000 characters. This literal and CommentsMaxLength
                // must be changed together. Values loaded from a DataRow or copied from another
                // instance skip this setter and are not cut.
                _Comments = CommonLibrary.StringExtention.Left(value, 1000);
                dirty = true;
                CommentsDirty = true;
            }
            get { return _Comments; }
        }

        public System.DateTime? LiningInstalledDate
        {
            set
            {
                _LiningInstalledDate = value;
                dirty = true;
                LiningInstalledDateDirty = true;
            }
            get { return _LiningInstalledDate; }
        }

        /// <summary>
        /// Sets all the local fields back to match their respective database fields.  Also considered useful for reverting local values before they were changed since no database call is performed.
        /// </summary>
        public void ResetRecord()
        {
            // The _ORIG values change in the constructors, after a successful Insert or Update
            // and when InsertOrUpdate stores a new identity, so this reset returns to what was
            // last loaded or written.
            _PLRefurbishmentId = _PLRefurbishmentId_ORIG;
            PLRefurbishmentIdDirty = false;

            _TundishId = _TundishId_ORIG;
            TundishIdDirty = false;

            _RefurbishRequiredDate = _RefurbishRequiredDate_ORIG;
            RefurbishRequiredDateDirty = false;

            _RefurbishRequiredByWorkerId = _RefurbishRequiredByWorkerId_ORIG;
            RefurbishRequiredByWorkerIdDirty = false;

            _RefurbishVendorId = _RefurbishVendorId_ORIG;
            RefurbishVendorIdDirty = false;

            _DepartureDate = _DepartureDate_ORIG;
            DepartureDateDirty = false;

            _EstimatedArrivalDate = _EstimatedArrivalDate_ORIG;
            EstimatedArrivalDateDirty = false;

            _ArrivalDate = _ArrivalDate_ORIG;
            ArrivalDateDirty = false;

            _PartLifeStateId = _PartLifeStateId_ORIG;
            PartLifeStateIdDirty = false;

            _Comments = _Comments_ORIG;
            CommentsDirty = false;

            _LiningInstalledDate = _LiningInstalledDate_ORIG;
            LiningInstalledDateDirty = false;

            // Clears the overall flag last, so no column flag is left set while dirty reads false.
            dirty = false;
            markForDelete = false;
        }

        /// <summary>
        /// Tries to resolve incoming DataRow column names to a sub-group of this model's members
        /// </summary>
        /// <param name="sourceRow">A DataRow to resolve string based column names to this model</param>
        /// <param name="aliases">Optional parameters in tuple format to explicitly define what column to member mappings to use</param>
        /// <returns></returns>
        public System.Collections.Generic.Dictionary<string, string> ResolveColumns(System.Data.DataRow sourceRow, System.Tuple<string, string>[] aliases)
        {
            // Maps each model column name to the column name to read from the row. It tries an
            // ordered run of matching names first, then falls back to plain names or aliases.
            string currentColumn = "";
            var columns = new System.Collections.Generic.Dictionary<string, string>();

            // Test for column alignment first, it should be faster then the second one.
            if (sourceRow.Table.Columns.Count > ColumnNames.Length)
            {
                // Only used when the row has more columns than the model, as in a joined query.
                // With exactly eleven columns, the aligned search is skipped and the name mapping
                // below is used.
                int currentDataColumn = 0;
                int maxDataColumns = sourceRow.Table.Columns.Count;
                int currentModelColumn = 0;
                int maxModelColumns = ColumnNames.Length;

                // Example: twelve data columns where the first belongs to another table. Data
                // column 0 fails, the search moves to column 1, and columns 1 to 11 then match the
                // eleven model names in order.
                while (currentDataColumn < maxDataColumns && currentModelColumn < maxModelColumns)
                {
                    // The alias, when one is given, is the prefix looked for in the data column
                    // name.
                    currentColumn = GetAlias(aliases, ColumnNames[currentModelColumn]);

                    // StartsWith is a case-sensitive prefix test, so a column named "CommentsText"
                    // is accepted for Comments.
                    if (sourceRow.Table.Columns[currentDataColumn].ColumnName.StartsWith(currentColumn))
                    {
                        columns.Add(ColumnNames[currentModelColumn], sourceRow.Table.Columns[currentDataColumn].ColumnName);
                        currentDataColumn++;
                        currentModelColumn++;
                    }
                    else
                    {
                        // If the column doesn't align as expected, then reclaim and try again
                        if (currentModelColumn == 0) currentDataColumn++;
                        // The run restarts at the first model column, tested against this data
                        // column again when a run broke here. Partial matches gathered so far are
                        // dropped.
                        currentModelColumn = 0;
                        columns.Clear();
                    }
                }

                // If alignment was incomplete, the reclaim and try another way.
                if (currentModelColumn != ColumnNames.Length)
                {
                    // The run ran out of data columns before all eleven model names were matched.
                    columns.Clear();
                }
            }

            // Try the safe way.
            if (columns.Count == 0)
            {
                // These names are returned whether or not the row has them; the constructors test
                // each one before reading.
                foreach (string columnName in ColumnNames)
                {
                    // Without a matching alias, the model name itself is used.
                    columns.Add(columnName, GetAlias(aliases, columnName));
                }
            }

            return columns;
        }

        /// <summary>
        /// Returns a value of the potential aliased string provided.  If none is found, the original string is returned.
        /// </summary>
        /// <param name="aliases">A Tuple of aliases paired as {modelName, aliasName}</param>
        /// <param name="columnName">The string to test and return its pair alias, or itself if the alias is not found</param>
        /// <returns></returns>
        public static string GetAlias(System.Tuple<string, string>[] aliases, string columnName)
        {
            // A null array leaves the name unchanged. So does an empty array, which is what a
            // params call with no aliases passes.
            if (aliases != null)
            {
                // Matching is on Item1, exact and case-sensitive; the first matching tuple wins.
                var tuple = System.Array.Find(aliases, x => x.Item1 == columnName);
                columnName = tuple != null ? tuple.Item2 : columnName;
            }
            return columnName;
        }

/// <summary>
/// Constructor method.  Instantiates a new instance of this class.
/// </summary>
public PLRefurbishment()
        {
        }
        /// <summary>
        /// Constructor method.  Accepts a active Database connection object and additionally intializes injects a local reference of the Database as a default for other methods. 
        /// </summary>
        /// <param name="database">Represents an active database connection.</param>
        public PLRefurbishment(CommonLibrary.Database.Database database)
        {
            // Used by the parameterless Insert, Update, InsertOrUpdate and Delete overloads.
            mySQLObject = database;
        }
        public PLRefurbishment(SYTENEX.REF.Models.PLRefurbishment source)
        {
            // The source's current values become this instance's originals and no column flag is
            // set. Unsaved changes on the source therefore count as the baseline here.
            _PLRefurbishmentId = source.PLRefurbishmentId;
            _PLRefurbishmentId_ORIG = _PLRefurbishmentId;

            _TundishId = source.TundishId;
            _TundishId_ORIG = _TundishId;

            _RefurbishRequiredDate = source.RefurbishRequiredDate;
            _RefurbishRequiredDate_ORIG = _RefurbishRequiredDate;

            _RefurbishRequiredByWorkerId = source.RefurbishRequiredByWorkerId;
            _RefurbishRequiredByWorkerId_ORIG = _RefurbishRequiredByWorkerId;

            _RefurbishVendorId = source.RefurbishVendorId;
            _RefurbishVendorId_ORIG = _RefurbishVendorId;

            _DepartureDate = source.DepartureDate;
            _DepartureDate_ORIG = _DepartureDate;

            _EstimatedArrivalDate = source.EstimatedArrivalDate;
            _EstimatedArrivalDate_ORIG = _EstimatedArrivalDate;

            _ArrivalDate = source.ArrivalDate;
            _ArrivalDate_ORIG = _ArrivalDate;

            _PartLifeStateId = source.PartLifeStateId;
            _PartLifeStateId_ORIG = _PartLifeStateId;

            _Comments = source.Comments;
            _Comments_ORIG = _Comments;

            _LiningInstalledDate = source.LiningInstalledDate;
            _LiningInstalledDate_ORIG = _LiningInstalledDate;

            // The same database object is shared with the source, not a new one.
            mySQLObject = source.mySQLObject;
        }

        /// <summary>
        /// Constructor method.  Used to populate a new instance of this class with values retrieved from a standard DataRow.
        /// </summary>
        /// <param name="sourceRow">A standard DataRow retrieved from another query method.  The DataRow must contain fields that match this class's properties.</param>
        public PLRefurbishment(System.Data.DataRow sourceRow, params System.Tuple<string, string>[] aliases)
        {
            // Fields are assigned directly rather than through the setters, so a loaded record
            // starts with no column marked dirty.
            string currentColumnName = "";
            // ResolveColumns always returns a dictionary, so the block below always runs.
            var columns = ResolveColumns(sourceRow, aliases);

            if (columns != null)
            {
                columns.TryGetValue("PLRefurbishmentId", out currentColumnName);
                // A column absent from the row leaves the field at its default (UNDEFINEDINT or
                // null). Its _ORIG takes the same default.
                if (sourceRow.Table.Columns[currentColumnName] != null)
                {
                    // Field<int> throws if the column holds DBNull, since int cannot hold null.
                    _PLRefurbishmentId = sourceRow.Field<int>(currentColumnName);
                }
                // Each _ORIG is taken right after its field, so Update(database, where) sees no
                // change until a setter is called.
                _PLRefurbishmentId_ORIG = _PLRefurbishmentId;
                columns.TryGetValue("TundishId", out currentColumnName);
                if (sourceRow.Table.Columns[currentColumnName] != null)
                {
                    _TundishId = sourceRow.Field<int>(currentColumnName);
                }
                _TundishId_ORIG = _TundishId;
                columns.TryGetValue("RefurbishRequiredDate", out currentColumnName);
                if (sourceRow.Table.Columns[currentColumnName] != null)
                {
                    _RefurbishRequiredDate = sourceRow.Field<System.Nullable<System.DateTime>>(currentColumnName);
                }
                _RefurbishRequiredDate_ORIG = _RefurbishRequiredDate;
                columns.TryGetValue("RefurbishRequiredByWorkerId", out currentColumnName);
                if (sourceRow.Table.Columns[currentColumnName] != null)
                {
                    _RefurbishRequiredByWorkerId = sourceRow.Field<System.Nullable<int>>(currentColumnName);
                }
                _RefurbishRequiredByWorkerId_ORIG = _RefurbishRequiredByWorkerId;
                columns.TryGetValue("RefurbishVendorId", out currentColumnName);
                if (sourceRow.Table.Columns[currentColumnName] != null)
                {
                    _RefurbishVendorId = sourceRow.Field<System.Nullable<int>>(currentColumnName);
                }
                _RefurbishVendorId_ORIG = _RefurbishVendorId;
                columns.TryGetValue("DepartureDate", out currentColumnName);
                if (sourceRow.Table.Columns[currentColumnName] != null)
                {
                    _DepartureDate = sourceRow.Field<System.Nullable<System.DateTime>>(currentColumnName);
                }
                _DepartureDate_ORIG = _DepartureDate;
                columns.TryGetValue("EstimatedArrivalDate", out currentColumnName);
                if (sourceRow.Table.Columns[currentColumnName] != null)
                {
                    _EstimatedArrivalDate = sourceRow.Field<System.Nullable<System.DateTime>>(currentColumnName);
                }
                _EstimatedArrivalDate_ORIG = _EstimatedArrivalDate;
                columns.TryGetValue("ArrivalDate", out currentColumnName);
                if (sourceRow.Table.Columns[currentColumnName] != null)
                {
                    _ArrivalDate = sourceRow.Field<System.Nullable<System.DateTime>>(currentColumnName);
                }
                _ArrivalDate_ORIG = _ArrivalDate;
                columns.TryGetValue("PartLifeStateId", out currentColumnName);
                if (sourceRow.Table.Columns[currentColumnName] != null)
                {
                    _PartLifeStateId = sourceRow.Field<int>(currentColumnName);
                }
                _PartLifeStateId_ORIG = _PartLifeStateId;
                columns.TryGetValue("Comments", out currentColumnName);
                if (sourceRow.Table.Columns[currentColumnName] != null)
                {
                    // Comments read here are not cut to 1000 characters.
                    _Comments = sourceRow.Field<string>(currentColumnName);
                }
                _Comments_ORIG = _Comments;
                columns.TryGetValue("LiningInstalledDate", out currentColumnName);
                if (sourceRow.Table.Columns[currentColumnName] != null)
                {
                    _LiningInstalledDate = sourceRow.Field<System.Nullable<System.DateTime>>(currentColumnName);
                }
                _LiningInstalledDate_ORIG = _LiningInstalledDate;
            }

        }

        /// <summary>
        /// Constructor method.  Used to populate a new instance of this class with values retrieved from a standard active Database connection object and a standard DataRow.
        /// </summary>
        /// <param name="database">Represents an active database connection.</param>
        /// <param name="sourceRow">A standard DataRow retrieved from another query method.  The DataRow must contain fields that match this class's properties.</param>
        /// <param name="aliases">Optional parameters</param>
        public PLRefurbishment(CommonLibrary.Database.Database database, System.Data.DataRow sourceRow, params System.Tuple<string, string>[] aliases)
        {
            // Same loading rules as the DataRow-only constructor, but the database object is also
            // stored for the parameterless overloads.
            string currentColumnName = "";
            var columns = ResolveColumns(sourceRow, aliases);

            if (columns != null)
            {
                // Stored before the fields are read, so the instance has its database even when
                // some columns are absent.
                mySQLObject = database;

                columns.TryGetValue("PLRefurbishmentId", out currentColumnName);
                if (sourceRow.Table.Columns[currentColumnName] != null)
                {
                    _PLRefurbishmentId = sourceRow.Field<int>(currentColumnName);
                }
                _PLRefurbishmentId_ORIG = _PLRefurbishmentId;
                columns.TryGetValue("TundishId", out currentColumnName);
                if (sourceRow.Table.Columns[currentColumnName] != null)
                {
                    _TundishId = sourceRow.Field<int>(currentColumnName);
                }
                _TundishId_ORIG = _TundishId;
                columns.TryGetValue("RefurbishRequiredDate", out currentColumnName);
                if (sourceRow.Table.Columns[currentColumnName] != null)
                {
                    _RefurbishRequiredDate = sourceRow.Field<System.Nullable<System.DateTime>>(currentColumnName);
                }
                _RefurbishRequiredDate_ORIG = _RefurbishRequiredDate;
                columns.TryGetValue("RefurbishRequiredByWorkerId", out currentColumnName);
                if (sourceRow.Table.Columns[currentColumnName] != null)
                {
                    _RefurbishRequiredByWorkerId = sourceRow.Field<System.Nullable<int>>(currentColumnName);
                }
                _RefurbishRequiredByWorkerId_ORIG = _RefurbishRequiredByWorkerId;
                columns.TryGetValue("RefurbishVendorId", out currentColumnName);
                if (sourceRow.Table.Columns[currentColumnName] != null)
                {
                    _RefurbishVendorId = sourceRow.Field<System.Nullable<int>>(currentColumnName);
                }
                _RefurbishVendorId_ORIG = _RefurbishVendorId;
                columns.TryGetValue("DepartureDate", out currentColumnName);
                if (sourceRow.Table.Columns[currentColumnName] != null)
                {
                    _DepartureDate = sourceRow.Field<System.Nullable<System.DateTime>>(currentColumnName);
                }
                _DepartureDate_ORIG = _DepartureDate;
                columns.TryGetValue("EstimatedArrivalDate", out currentColumnName);
                if (sourceRow.Table.Columns[currentColumnName] != null)
                {
                    _EstimatedArrivalDate = sourceRow.Field<System.Nullable<System.DateTime>>(currentColumnName);
                }
                _EstimatedArrivalDate_ORIG = _EstimatedArrivalDate;
                columns.TryGetValue("ArrivalDate", out currentColumnName);
                if (sourceRow.Table.Columns[currentColumnName] != null)
                {
                    _ArrivalDate = sourceRow.Field<System.Nullable<System.DateTime>>(currentColumnName);
                }
                _ArrivalDate_ORIG = _ArrivalDate;
                columns.TryGetValue("PartLifeStateId", out currentColumnName);
                if (sourceRow.Table.Columns[currentColumnName] != null)
                {
                    _PartLifeStateId = sourceRow.Field<int>(currentColumnName);
                }
                _PartLifeStateId_ORIG = _PartLifeStateId;
                columns.TryGetValue("Comments", out currentColumnName);
                if (sourceRow.Table.Columns[currentColumnName] != null)
                {
                    _Comments = sourceRow.Field<string>(currentColumnName);
                }
                _Comments_ORIG = _Comments;
                columns.TryGetValue("LiningInstalledDate", out currentColumnName);
                if (sourceRow.Table.Columns[currentColumnName] != null)
                {
                    _LiningInstalledDate = sourceRow.Field<System.Nullable<System.DateTime>>(currentColumnName);
                }
                _LiningInstalledDate_ORIG = _LiningInstalledDate;
            }
        }
        /// <summary>
        /// Used to select one row from the database in the form of a fully populated instance of this class.  If no record is found a null value is returned.
        /// </summary>
        /// <param name="database">Represents an active database connection.</param>
        /// <param name="PLRefurbishmentId">The same as the left operand in a SQL statement's WHERE clause.</param>
        public static PLRefurbishment SelectOne(CommonLibrary.Database.Database database, int PLRefurbishmentId)
        {
            PLRefurbishment retVal = null;
            string sqlQuery = "SELECT * FROM PLRefurbishment WHERE ";
            // The key is an int, so it is written straight into the SQL text as a number.
            sqlQuery += string.Format("PLRefurbishmentId = {0}", PLRefurbishmentId);
            System.Data.DataTable table = database.ExecuteSelect(sqlQuery);
            if (table.Rows.Count > 0)
            {
                // Only the first row is used; with SELECT *, the column names are mapped through
                // ResolveColumns.
                retVal = new PLRefurbishment(table.Rows[0]);
                retVal.mySQLObject = database;
            }
            return (retVal);
        }

        /// <summary>
        /// This provides simplified way to get the maximum record when sorted on the key.  If no record is found a null value is returned.
        /// </summary>
        /// <param name="database"></param>
        /// <returns></returns>
        public static PLRefurbishment SelectMax(CommonLibrary.Database.Database database)
        {
            PLRefurbishment retVal = null;
            // An empty table makes MAX return NULL, which matches no row, so null is returned.
            string sqlQuery = "SELECT * FROM PLRefurbishment WHERE PLRefurbishmentId = (SELECT MAX(PLRefurbishmentId) FROM PLRefurbishment) ";
            System.Data.DataTable table = database.ExecuteSelect(sqlQuery);
            if (table.Rows.Count > 0)
            {
                retVal = new PLRefurbishment(table.Rows[0]);
                retVal.mySQLObject = database;
            }
            return (retVal);
        }

        /// <summary>
        /// Used to select multiple rows from the database and return the rows in the form of a list of fully populated instances of this class.
        /// </summary>
        /// <param name="database">Represents an active database connection.</param>
        /// <param name="where">Represents a string that will be used as the WHERE-clause in a standard SQL SELECT statement.  For example, the first motion picture directed by John Huston can be selected by 
        /// using this 'where' clause: @where = "directorName = 'John Huston' ORDER BY releaseYear ASC"</param>
        /// <param name="rowCount">Represents how many rows in the table should be returned, starting from the first row in the result set and going down.</param>
        public static System.Collections.Generic.List<PLRefurbishment> SelectMany(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            System.Collections.Generic.List<PLRefurbishment> retVal = new System.Collections.Generic.List<PLRefurbishment>();
            string sqlQuery = "";
            // A rowCount of zero or less means no limit; a positive one adds TOP n.
            if (rowCount > 0)
            {
                if(where.Length > 0)
                {
                    // where is placed after the WHERE keyword already written here, so it must
                    // hold only the condition. where and orderBy must not be null, because their
                    // Length is read; an empty string leaves the clause out.
                    sqlQuery = string.Format("SELECT TOP {0} * FROM PLRefurbishment WHERE {1}", rowCount, where);
                }
                else
                {
                    sqlQuery = string.Format("SELECT TOP {0} * FROM PLRefurbishment", rowCount);
                }
            }
            else
            {
                if(where.Length > 0)
                {
                    sqlQuery = string.Format("SELECT * FROM PLRefurbishment WHERE {0}", where);
                }
                else
                {
                    sqlQuery = string.Format("SELECT * FROM PLRefurbishment");
                }
            }
            // Example: rowCount 5, where "TundishId = 3" and orderBy "ArrivalDate DESC" give
            // "SELECT TOP 5 * FROM PLRefurbishment WHERE TundishId = 3 ORDER BY ArrivalDate DESC".
            if (orderBy.Length > 0)
            {
                sqlQuery += string.Format(" ORDER BY {0}",orderBy);
            }
            System.Data.DataTable table = database.ExecuteSelect(sqlQuery);
            foreach (System.Data.DataRow row in table.Rows)
            {
                // Each instance gets the database so the parameterless save and delete methods
                // work on it.
                PLRefurbishment instance = new PLRefurbishment(row);
                instance.mySQLObject = database;
                retVal.Add(instance);
            }
            return (retVal);
        }

        /// <summary>
        /// Provides a dictionarized list of objects. 
        /// </summary>
        /// <param name="database"></param>
        /// <param name="where"></param>
        /// <param name="orderBy"></param>
        /// <param name="rowCount"></param>
        /// <returns></returns>
        public static System.Collections.Generic.Dictionary<int, PLRefurbishment> SelectManyDictionary(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            var list = SelectMany(database, where, orderBy, rowCount);
            // ToDictionary throws if two rows share the same PLRefurbishmentId.
            return list.ToDictionary(z => z.PLRefurbishmentId, z => z);
        }

        /// <summary>
        /// Creates a SQL statement in the form of a string that can be executed to insert the values of this object instance into a corresponding database table in a database.
        /// </summary>
        public string CreateInsert()
        {
            // Only columns whose flag is set are listed. A column never assigned is left to the
            // table's default.
            string sqlInsert = "INSERT INTO PLRefurbishment";
            string sqlFields = "(";
            string sqlValues = " VALUES (";
            string sqlSeperator = "";
            // The separator starts empty and becomes a comma after the first listed column, so the
            // lists never begin with a comma.
            if (PLRefurbishmentIdDirty)
            {
                sqlFields += string.Format("{0}PLRefurbishmentId", sqlSeperator); ;
                sqlValues += string.Format("{0}{1}", sqlSeperator, PLRefurbishmentId); ;
                sqlSeperator = ",";
            }
            if (TundishIdDirty)
            {
                sqlFields += string.Format("{0}TundishId", sqlSeperator); ;
                sqlValues += string.Format("{0}{1}", sqlSeperator, TundishId); ;
                sqlSeperator = ",";
            }
            if (RefurbishRequiredDateDirty)
            {
                sqlFields += string.Format("{0}RefurbishRequiredDate", sqlSeperator);
                if(!RefurbishRequiredDate.HasValue)
                {
                    sqlValues += string.Format("{0}null",sqlSeperator);
                }
                else
                {
                    // Dates are written as quoted invariant ISO text.
                    sqlValues += string.Format("{0}'{1}'",sqlSeperator,RefurbishRequiredDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                }
                sqlSeperator = ",";
            }
            if (RefurbishRequiredByWorkerIdDirty)
            {
                sqlFields += string.Format("{0}RefurbishRequiredByWorkerId", sqlSeperator);
                if(!RefurbishRequiredByWorkerId.HasValue)
                {
                    sqlValues += string.Format("{0}null",sqlSeperator);
                }
                else
                {
                    sqlValues += string.Format("{0}{1}",sqlSeperator,RefurbishRequiredByWorkerId);
                }
                sqlSeperator = ",";
            }
            if (RefurbishVendorIdDirty)
            {
                sqlFields += string.Format("{0}RefurbishVendorId", sqlSeperator);
                if(!RefurbishVendorId.HasValue)
                {
                    sqlValues += string.Format("{0}null",sqlSeperator);
                }
                else
                {
                    sqlValues += string.Format("{0}{1}",sqlSeperator,RefurbishVendorId);
                }
                sqlSeperator = ",";
            }
            if (DepartureDateDirty)
            {
                sqlFields += string.Format("{0}DepartureDate", sqlSeperator);
                if(!DepartureDate.HasValue)
                {
                    sqlValues += string.Format("{0}null",sqlSeperator);
                }
                else
                {
                    sqlValues += string.Format("{0}'{1}'",sqlSeperator,DepartureDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                }
                sqlSeperator = ",";
            }
            if (EstimatedArrivalDateDirty)
            {
                sqlFields += string.Format("{0}EstimatedArrivalDate", sqlSeperator);
                if(!EstimatedArrivalDate.HasValue)
                {
                    sqlValues += string.Format("{0}null",sqlSeperator);
                }
                else
                {
                    sqlValues += string.Format("{0}'{1}'",sqlSeperator,EstimatedArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                }
                sqlSeperator = ",";
            }
            if (ArrivalDateDirty)
            {
                sqlFields += string.Format("{0}ArrivalDate", sqlSeperator);
                if(!ArrivalDate.HasValue)
                {
                    sqlValues += string.Format("{0}null",sqlSeperator);
                }
                else
                {
                    sqlValues += string.Format("{0}'{1}'",sqlSeperator,ArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                }
                sqlSeperator = ",";
            }
            if (PartLifeStateIdDirty)
            {
                sqlFields += string.Format("{0}PartLifeStateId", sqlSeperator); ;
                sqlValues += string.Format("{0}{1}", sqlSeperator, PartLifeStateId); ;
                sqlSeperator = ",";
            }
            if (CommentsDirty)
            {
                sqlFields += string.Format("{0}Comments", sqlSeperator);
                string comments = Comments;
                // Single quotes are doubled to stay inside the SQL string literal. Example: with
                // TundishId 7 and Comments "it's", the statement is "INSERT INTO
                // PLRefurbishment(TundishId,Comments) VALUES (7,'it''s')".
                sqlValues += comments == null
                    ? string.Format("{0}null", sqlSeperator)
                    : string.Format("{0}'{1}'", sqlSeperator, comments.Replace("'", "''"));
                sqlSeperator = ",";
            }
            if (LiningInstalledDateDirty)
            {
                sqlFields += string.Format("{0}LiningInstalledDate", sqlSeperator);
                if(!LiningInstalledDate.HasValue)
                {
                    sqlValues += string.Format("{0}null",sqlSeperator);
                }
                else
                {
                    sqlValues += string.Format("{0}'{1}'",sqlSeperator,LiningInstalledDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                }
                sqlSeperator = ",";
            }
            // With no column set, the string is empty.
            sqlInsert += sqlFields + ")";
            sqlInsert += sqlValues + ")";
            return sqlSeperator.Length > 0 ? sqlInsert : "";
        }
        /// <summary>
        /// Performs a database INSERT action for the values of this class instance using a database connection returns a number indicating how many rows were affected.
        /// </summary>
        /// <param name="database">Represents an active database connection.</param>
        public CommonLibrary.Database.InsertResults Insert(CommonLibrary.Database.Database database)
        {
            CommonLibrary.Database.InsertResults results = null;
            string sqlInsert = CreateInsert();
            // CreateInsert returns an empty string when no column is set.
            if (sqlInsert.Length > 0)
            {
                results = database.ExecuteInsert(sqlInsert);
                // Flags stay set when no row was inserted, so the same insert can be tried again.
                // The _ORIG values are refreshed on success.
                if(results!= null && results.RowCount > 0)
                {
                    dirty = false;
                    
                    PLRefurbishmentIdDirty = false;
                    TundishIdDirty = false;
                    RefurbishRequiredDateDirty = false;
                    RefurbishRequiredByWorkerIdDirty = false;
                    RefurbishVendorIdDirty = false;
                    DepartureDateDirty = false;
                    EstimatedArrivalDateDirty = false;
                    ArrivalDateDirty = false;
                    PartLifeStateIdDirty = false;
                    CommentsDirty = false;
                    LiningInstalledDateDirty = false;
                    _PLRefurbishmentId_ORIG = _PLRefurbishmentId;
                    _TundishId_ORIG = _TundishId;
                    _RefurbishRequiredDate_ORIG = _RefurbishRequiredDate;
                    _RefurbishRequiredByWorkerId_ORIG = _RefurbishRequiredByWorkerId;
                    _RefurbishVendorId_ORIG = _RefurbishVendorId;
                    _DepartureDate_ORIG = _DepartureDate;
                    _EstimatedArrivalDate_ORIG = _EstimatedArrivalDate;
                    _ArrivalDate_ORIG = _ArrivalDate;
                    _PartLifeStateId_ORIG = _PartLifeStateId;
                    _Comments_ORIG = _Comments;
                    _LiningInstalledDate_ORIG = _LiningInstalledDate;
                }
            }

            return (results);
        }

        /// <summary>
        /// Performs a database INSERT action for the values of this class instance using injected database connection provided at instantiation (if used) or returns a number indicating how many rows were affected.
        /// NOTE: This call is unavailable unless the Database object is injected correctly via a constructor method which accepts that specific parameter.
        /// </summary>
        public CommonLibrary.Database.InsertResults Insert()
        {
            CommonLibrary.Database.InsertResults results = null;
            // Throws rather than returning null when no database was given to a constructor or a
            // Select method.
            if (mySQLObject != null)
            {
                results = Insert(mySQLObject);
            }
            else
            {
                throw new System.Exception("SQLObject is null");
            }
            return results;
        }

        /// <summary>
        /// Creates a SQL statement in the form of a string that can be executed to update the database.
        /// </summary>
        public string CreateUpdate()
        {
            string sqlUpdate = "";
            // Without the overall flag, no statement is built and an empty string is returned.
            if (dirty)
            {
                // The overall flag is cleared and then set again by every column flag found. It
                // stays false only when no column is flagged, and then the statement is dropped
                // below. Calling this method changes the instance's dirty state.
                dirty = false;
                string sqlSeperator = "";
                string sqlSET = "";
                sqlUpdate = "UPDATE PLRefurbishment SET ";
                if (PLRefurbishmentIdDirty)
                {
                    // The key column is written too when its setter was used.
                    dirty = true;
                    sqlSET = string.Format("{0}PLRefurbishmentId = {1}", sqlSeperator, PLRefurbishmentId);
                    sqlSeperator = ",";
                    sqlUpdate += sqlSET;
                }
                if (TundishIdDirty)
                {
                    dirty = true;
                    sqlSET = string.Format("{0}TundishId = {1}", sqlSeperator, TundishId);
                    sqlSeperator = ",";
                    sqlUpdate += sqlSET;
                }
                if (RefurbishRequiredDateDirty)
                {
                    dirty = true;
                    if(!RefurbishRequiredDate.HasValue)
                    {
                        sqlSET = string.Format("{0}RefurbishRequiredDate = NULL", sqlSeperator, RefurbishRequiredDate);
                    }
                    else
                    {
                        sqlSET = string.Format("{0}RefurbishRequiredDate = '{1}'", sqlSeperator, RefurbishRequiredDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    sqlSeperator = ",";
                    sqlUpdate += sqlSET;
                }
                if (RefurbishRequiredByWorkerIdDirty)
                {
                    dirty = true;
                    if(!RefurbishRequiredByWorkerId.HasValue)
                    {
                        sqlSET = string.Format("{0}RefurbishRequiredByWorkerId = NULL", sqlSeperator, RefurbishRequiredByWorkerId);
                    }
                    else
                    {
                        sqlSET = string.Format("{0}RefurbishRequiredByWorkerId = {1}", sqlSeperator, RefurbishRequiredByWorkerId);
                    }
                    sqlSeperator = ",";
                    sqlUpdate += sqlSET;
                }
                if (RefurbishVendorIdDirty)
                {
                    dirty = true;
                    if(!RefurbishVendorId.HasValue)
                    {
                        sqlSET = string.Format("{0}RefurbishVendorId = NULL", sqlSeperator, RefurbishVendorId);
                    }
                    else
                    {
                        sqlSET = string.Format("{0}RefurbishVendorId = {1}", sqlSeperator, RefurbishVendorId);
                    }
                    sqlSeperator = ",";
                    sqlUpdate += sqlSET;
                }
                if (DepartureDateDirty)
                {
                    dirty = true;
                    if(!DepartureDate.HasValue)
                    {
                        sqlSET = string.Format("{0}DepartureDate = NULL", sqlSeperator, DepartureDate);
                    }
                    else
                    {
                        sqlSET = string.Format("{0}DepartureDate = '{1}'", sqlSeperator, DepartureDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    sqlSeperator = ",";
                    sqlUpdate += sqlSET;
                }
                if (EstimatedArrivalDateDirty)
                {
                    dirty = true;
                    if(!EstimatedArrivalDate.HasValue)
                    {
                        sqlSET = string.Format("{0}EstimatedArrivalDate = NULL", sqlSeperator, EstimatedArrivalDate);
                    }
                    else
                    {
                        sqlSET = string.Format("{0}EstimatedArrivalDate = '{1}'", sqlSeperator, EstimatedArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    sqlSeperator = ",";
                    sqlUpdate += sqlSET;
                }
                if (ArrivalDateDirty)
                {
                    dirty = true;
                    if(!ArrivalDate.HasValue)
                    {
                        sqlSET = string.Format("{0}ArrivalDate = NULL", sqlSeperator, ArrivalDate);
                    }
                    else
                    {
                        sqlSET = string.Format("{0}ArrivalDate = '{1}'", sqlSeperator, ArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    sqlSeperator = ",";
                    sqlUpdate += sqlSET;
                }
                if (PartLifeStateIdDirty)
                {
                    dirty = true;
                    sqlSET = string.Format("{0}PartLifeStateId = {1}", sqlSeperator, PartLifeStateId);
                    sqlSeperator = ",";
                    sqlUpdate += sqlSET;
                }
                if (CommentsDirty)
                {
                    dirty = true;
                    if(Comments == null)
                    {
                        sqlSET = string.Format("{0}Comments = NULL", sqlSeperator, Comments);
                    }
                    else
                    {
                        string escapedComments = Comments;
                        escapedComments = escapedComments.Replace("'", "''");
                        sqlSET = string.Format("{0}Comments = '{1}'", sqlSeperator, escapedComments);
                    }
                    sqlSeperator = ",";
                    sqlUpdate += sqlSET;
                }
                if (LiningInstalledDateDirty)
                {
                    dirty = true;
                    if(!LiningInstalledDate.HasValue)
                    {
                        sqlSET = string.Format("{0}LiningInstalledDate = NULL", sqlSeperator, LiningInstalledDate);
                    }
                    else
                    {
                        sqlSET = string.Format("{0}LiningInstalledDate = '{1}'", sqlSeperator, LiningInstalledDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    sqlSeperator = ",";
                    sqlUpdate += sqlSET;
                }
                // The WHERE uses the loaded key, _PLRefurbishmentId_ORIG, so a changed key still
                // matches the loaded row.
                sqlUpdate += " WHERE ";
                sqlSET = string.Format("PLRefurbishmentId = {0}", _PLRefurbishmentId_ORIG != Constants.UNDEFINEDINT ? _PLRefurbishmentId_ORIG : _PLRefurbishmentId);
                sqlUpdate += sqlSET;
            }
            // An empty string tells Update there is nothing to send.
            if (dirty == false)
                {
                    // Nothing to update, so return empty.
                    sqlUpdate = "";
                }
                return(sqlUpdate);
        }
        /// <summary>
        /// Performs a database UPDATE action using a database connection for the values of this class instance and returns whether any rows were affected.  
        /// </summary>
        /// <param name="database">Represents an active database connection.</param>
        public bool Update(CommonLibrary.Database.Database database)
        {
            // Returns true when there was nothing to update, since no statement is run.
            bool results = true;
            string sqlUpdate = CreateUpdate();
            if (sqlUpdate.Length > 0)
            {
                results = (database.ExecuteUpdate(sqlUpdate) > 0);
                // On zero rows affected, the column flags stay set and dirty stays true from
                // CreateUpdate, so the update can be retried.
                if(results)
                {
                    dirty = false;
                    
                    PLRefurbishmentIdDirty = false;
                    TundishIdDirty = false;
                    RefurbishRequiredDateDirty = false;
                    RefurbishRequiredByWorkerIdDirty = false;
                    RefurbishVendorIdDirty = false;
                    DepartureDateDirty = false;
                    EstimatedArrivalDateDirty = false;
                    ArrivalDateDirty = false;
                    PartLifeStateIdDirty = false;
                    CommentsDirty = false;
                    LiningInstalledDateDirty = false;
                    _PLRefurbishmentId_ORIG = _PLRefurbishmentId;
                    _TundishId_ORIG = _TundishId;
                    _RefurbishRequiredDate_ORIG = _RefurbishRequiredDate;
                    _RefurbishRequiredByWorkerId_ORIG = _RefurbishRequiredByWorkerId;
                    _RefurbishVendorId_ORIG = _RefurbishVendorId;
                    _DepartureDate_ORIG = _DepartureDate;
                    _EstimatedArrivalDate_ORIG = _EstimatedArrivalDate;
                    _ArrivalDate_ORIG = _ArrivalDate;
                    _PartLifeStateId_ORIG = _PartLifeStateId;
                    _Comments_ORIG = _Comments;
                    _LiningInstalledDate_ORIG = _LiningInstalledDate;
                }
            }

            return results;
        }

        /// <summary>
        /// Performs a database UPDATE action using the injected database connection provided at instantiation (if used) for the values of this class instance and returns whether any rows were affected.
        /// NOTE: This call is unavailable unless the MySQLObject object is injected correctly via a constructor method which accepts that specific parameter.
        /// </summary>
        public bool Update()
        {
            bool results = false;
            if (mySQLObject != null)
            {
                results = Update(mySQLObject);
            }
            else
            {
                throw new System.Exception("SQLObject is null");
            }
            return results;
        }

        /// <summary>
        /// Mainly for internal usage, this method allows for the database request to be fully defined without relying on the internal definitions of this class.
        /// By allowing for a 1 to 1 relationship between class instance definitions and database fields allows for the local class values to be completely 
        /// overwritten with different or additional values.
        /// </summary>
        /// <param name="database"></param>
        /// <param name="where">Represents a string that will be used as the WHERE-clause in a standard SQL SELECT statement.  For example, the first motion picture directed by John Huston can be selected by 
        /// using this 'where' clause: @where = "directorName = 'John Huston' ORDER BY releaseYear ASC"</param>
        public bool Update(CommonLibrary.Database.Database database, string where)
        {
            // Unlike the other Update overload, changes are found by comparing each value with its
            // _ORIG rather than by flags. Neither flags nor _ORIG are changed afterwards, so the
            // same columns differ again on the next call.
            bool results = true;
            string sqlUpdate = "";
            string sqlSeperator = "";
            string sqlUpdateValues = "";
            sqlUpdate = "UPDATE PLRefurbishment SET ";
            // Changes are detected against the loaded values, so setting a field back to its
            // loaded value leaves it out.
            if (_PLRefurbishmentId != _PLRefurbishmentId_ORIG)
            {
                sqlUpdateValues = string.Format("{0}PLRefurbishmentId = {1}", sqlSeperator, PLRefurbishmentId);
                sqlSeperator = ",";
                sqlUpdate += sqlUpdateValues;
            }
            if (_TundishId != _TundishId_ORIG)
            {
                sqlUpdateValues = string.Format("{0}TundishId = {1}", sqlSeperator, TundishId);
                sqlSeperator = ",";
                sqlUpdate += sqlUpdateValues;
            }
            // For nullable dates, a change between null and a value, or between two values, both
            // count. Two nulls count as unchanged.
            if ((_RefurbishRequiredDate != _RefurbishRequiredDate_ORIG) && (_RefurbishRequiredDate.HasValue != _RefurbishRequiredDate_ORIG.HasValue || (_RefurbishRequiredDate.HasValue && _RefurbishRequiredDate.Value != _RefurbishRequiredDate_ORIG.Value)))
            {
                sqlUpdateValues = RefurbishRequiredDate.HasValue
                    ? string.Format("{0}RefurbishRequiredDate = '{1}'", sqlSeperator, RefurbishRequiredDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture))
                    : string.Format("{0}RefurbishRequiredDate = NULL", sqlSeperator);
                sqlSeperator = ",";
                sqlUpdate += sqlUpdateValues;
            }
            if (_RefurbishRequiredByWorkerId != _RefurbishRequiredByWorkerId_ORIG)
            {
                sqlUpdateValues = RefurbishRequiredByWorkerId.HasValue
                    ? string.Format("{0}RefurbishRequiredByWorkerId = {1}", sqlSeperator, RefurbishRequiredByWorkerId)
                    : string.Format("{0}RefurbishRequiredByWorkerId = NULL", sqlSeperator);
                sqlSeperator = ",";
                sqlUpdate += sqlUpdateValues;
            }
            if (_RefurbishVendorId != _RefurbishVendorId_ORIG)
            {
                sqlUpdateValues = RefurbishVendorId.HasValue
                    ? string.Format("{0}RefurbishVendorId = {1}", sqlSeperator, RefurbishVendorId)
                    : string.Format("{0}RefurbishVendorId = NULL", sqlSeperator);
                sqlSeperator = ",";
                sqlUpdate += sqlUpdateValues;
            }
            if ((_DepartureDate != _DepartureDate_ORIG) && (_DepartureDate.HasValue != _DepartureDate_ORIG.HasValue || (_DepartureDate.HasValue && _DepartureDate.Value != _DepartureDate_ORIG.Value)))
            {
                sqlUpdateValues = DepartureDate.HasValue
                    ? string.Format("{0}DepartureDate = '{1}'", sqlSeperator, DepartureDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture))
                    : string.Format("{0}DepartureDate = NULL", sqlSeperator);
                sqlSeperator = ",";
                sqlUpdate += sqlUpdateValues;
            }
            if ((_EstimatedArrivalDate != _EstimatedArrivalDate_ORIG) && (_EstimatedArrivalDate.HasValue != _EstimatedArrivalDate_ORIG.HasValue || (_EstimatedArrivalDate.HasValue && _EstimatedArrivalDate.Value != _EstimatedArrivalDate_ORIG.Value)))
            {
                sqlUpdateValues = EstimatedArrivalDate.HasValue
                    ? string.Format("{0}EstimatedArrivalDate = '{1}'", sqlSeperator, EstimatedArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture))
                    : string.Format("{0}EstimatedArrivalDate = NULL", sqlSeperator);
                sqlSeperator = ",";
                sqlUpdate += sqlUpdateValues;
            }
            if ((_ArrivalDate != _ArrivalDate_ORIG) && (_ArrivalDate.HasValue != _ArrivalDate_ORIG.HasValue || (_ArrivalDate.HasValue && _ArrivalDate.Value != _ArrivalDate_ORIG.Value)))
            {
                sqlUpdateValues = ArrivalDate.HasValue
                    ? string.Format("{0}ArrivalDate = '{1}'", sqlSeperator, ArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture))
                    : string.Format("{0}ArrivalDate = NULL", sqlSeperator);
                sqlSeperator = ",";
                sqlUpdate += sqlUpdateValues;
            }
            if (_PartLifeStateId != _PartLifeStateId_ORIG)
            {
                sqlUpdateValues = string.Format("{0}PartLifeStateId = {1}", sqlSeperator, PartLifeStateId);
                sqlSeperator = ",";
                sqlUpdate += sqlUpdateValues;
            }
            // Comments that are null on one side and not on the other also count as a change.
            if (_Comments != _Comments_ORIG)
            {
                string comments = Comments;
                sqlUpdateValues = comments == null
                    ? string.Format("{0}Comments = NULL", sqlSeperator)
                    : string.Format("{0}Comments = '{1}'", sqlSeperator, comments.Replace("'", "''"));
                sqlSeperator = ",";
                sqlUpdate += sqlUpdateValues;
            }
            if ((_LiningInstalledDate != _LiningInstalledDate_ORIG) && (_LiningInstalledDate.HasValue != _LiningInstalledDate_ORIG.HasValue || (_LiningInstalledDate.HasValue && _LiningInstalledDate.Value != _LiningInstalledDate_ORIG.Value)))
            {
                sqlUpdateValues = LiningInstalledDate.HasValue
                    ? string.Format("{0}LiningInstalledDate = '{1}'", sqlSeperator, LiningInstalledDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture))
                    : string.Format("{0}LiningInstalledDate = NULL", sqlSeperator);
                sqlSeperator = ",";
                sqlUpdate += sqlUpdateValues;
            }
            // where is appended after a space with no keyword added, so it must start with WHERE.
            // Example: "WHERE TundishId = 3".
            sqlUpdate += " ";
            sqlUpdate += where;
            if (sqlSeperator.Length > 0)
            {
                results = (database.ExecuteUpdate(sqlUpdate) > 0);
            }

            return results;
        }

        /// <summary>
        /// Determines whether this instance should be an INSERT or an UPDATE in the database and performs the database action using a database connection.
        /// Returns an InsertResult object containing the number of rows affected and if applicable, the key value of any inserted row in the database.
        /// </summary>
        /// <param name="database">Represents an active database connection.</param>
        public CommonLibrary.Database.InsertResults InsertOrUpdate(CommonLibrary.Database.Database database)
        {
            CommonLibrary.Database.InsertResults results = null;
            bool isNew = true;
            // Whether the current key already exists decides between INSERT and UPDATE.
            string sqlQuery = string.Format("SELECT COUNT(*) FROM PLRefurbishment ");
            sqlQuery += " WHERE ";

            // Add key value for query. Ignore any value in 'clientProvidedData'
            sqlQuery += string.Format(string.Format("PLRefurbishmentId = {0} ", PLRefurbishmentId));

            System.Data.DataTable table = database.ExecuteSelect(sqlQuery);
            if (table.Rows.Count > 0)
            {
                // COUNT(*) returns a single row; zero matches means the record is inserted.
                isNew = (System.Convert.ToInt32(table.Rows[0][0]) == 0);
            }
            if (isNew)
            {
                results = Insert(database);
                // When the database reports an identity, it becomes both the current and the
                // original key. Later updates and deletes then target the inserted row.
                if (results != null && results.IdentityValid())
                {
                    _PLRefurbishmentId = results.Identity32.Value;
                    _PLRefurbishmentId_ORIG = _PLRefurbishmentId;
                }
                // Insert already cleared the flags on success; only the overall flag is cleared
                // here again.
                if(results!= null && results.RowCount > 0)
                {
                    dirty = false;
                }
            }
            else
            {
                // Update also returns true when nothing was dirty, so an unchanged existing record
                // still reports one row.
                if (Update(database))
                {
                    // A successful update is reported as exactly one row with no identity,
                    // whatever the real affected count was.
                    results = new CommonLibrary.Database.InsertResults(1, null, false);
                    dirty = false;
                }
                else
                {
                    results = new CommonLibrary.Database.InsertResults(0, null, false);
                }
            }
            return results;
        }

        /// <summary>
        /// Determines whether this instance should be an INSERT or an UPDATE in the database and performs the database action using the injected database connection provided at instantiation (if used).
        /// Returns an InsertResult object containing the number of rows affected and if applicable, the key value of any inserted row in the database.
        /// NOTE: This call is unavailable unless the MySQLObject object is injected correctly via a constructor method which accepts that specific parameter.
        /// </summary>
        public CommonLibrary.Database.InsertResults InsertOrUpdate()
        {
            CommonLibrary.Database.InsertResults results = null;
            if (mySQLObject != null)
            {
                results = InsertOrUpdate(mySQLObject);
            }
            else
            {
                throw new System.Exception("SQLObject is null");
            }
            return results;
        }

        /// <summary>
        /// Creates a SQL statement in the form of a string that can be executed to delete a specific row in the database corresponding to the key fields of this instance of this class.
        /// </summary>
        public string CreateDelete()
        {
            string sqlDelete = "DELETE FROM PLRefurbishment ";
            string sqlSET = "";
            sqlDelete += " WHERE ";
            // Uses the loaded key; if the key was changed through its setter, the loaded row is
            // still deleted.
            sqlSET = string.Format("PLRefurbishmentId = {0}", _PLRefurbishmentId_ORIG != Constants.UNDEFINEDINT ? _PLRefurbishmentId_ORIG : _PLRefurbishmentId);
            sqlDelete += sqlSET;
            return(sqlDelete);
        }

        /// <summary>
        /// Deletes a specific row in the database corresponding to the key fields of this instance of this class using an active Database object and returns whether any rows were affected. 
        /// </summary>
        /// <param name="database">Represents an active database connection.</param>
        public bool Delete(CommonLibrary.Database.Database database)
        {
            // True only when at least one row was removed.
            bool results = true;
            string sqlDelete = CreateDelete();
            if (sqlDelete.Length > 0)
            {
                results = (database.ExecuteDelete(sqlDelete) > 0);
            }

            return results;
        }

        /// <summary>
        /// Deletes a specific row in the database corresponding to the key fields of this instance of this class, using the injected database connection provided at instantiation (if used) and returns whether any rows were affected.  
        /// NOTE: This call is unavailable unless the Database object is injected correctly via a constructor method which accepts that specific parameter.
        /// </summary>
        public bool Delete()
        {
            bool results = false;
            if (mySQLObject != null)
            {
                results = Delete(mySQLObject);
            }
            else
            {
                throw new System.Exception("SQLObject is null");
            }
            return results;
        }

        /// <summary>
        /// Deletes database rows that match the where-clause provided using the provided active database connection.
        /// </summary>
        /// <param name="database">Represents an active database connection.</param>
        /// <param name="where">Represents a string that will be used as the WHERE-clause in a standard SQL DELETE statement.  For example, the U.S. presidents for the last 92 years can be removed from the database by 
        /// using this 'where' clause: @where = "foundedDate < '" + DateTime.UtcNow.AddDays(-(365*92)).ToShortDateString() + "'"</param>
        public static bool Delete(CommonLibrary.Database.Database database, string where)
        {
            bool results = true;
            // where is placed after the WHERE keyword already written here, so it must hold only
            // the condition.
            string sqlDelete = string.Format("DELETE FROM PLRefurbishment WHERE {0}",where);
            if (sqlDelete.Length > 0)
            {
                results = (database.ExecuteDelete(sqlDelete) > 0);
            }

            return results;
        }

        /// <summary>
        /// Deletes database rows that match the where-clause provided using the injected database connection provided at instantiation (if used).
        /// NOTE: This call is unavailable unless the Database object is injected correctly via a constructor method which accepts that specific parameter.
        /// </summary>
        public bool Delete(string where)
        {
            bool results = false;
            if (mySQLObject != null)
            {
                results = Delete(mySQLObject,where);
            }
            else
            {
                throw new System.Exception("SQLObject is null");
            }
            return results;
        }

    }
// End of Class
}
// End of File
