/*
 * Maps rows of the PartRefurbishment table onto objects with ten column properties, each held as a
 * current value, an original value and a per-column dirty flag. Rows come in through the DataRow
 * constructors, which resolve column names, optionally through aliases, via ResolveColumns and
 * load current and original values together, so a freshly loaded object is clean. The static
 * Select methods build SELECT text, run it on a Database and attach that Database to each object
 * they return. Property setters mark columns dirty, and CreateInsert and CreateUpdate turn only
 * the dirty columns into SQL text. Insert and Update clear the flags and copy current values into
 * the originals once the database reports an affected row, while the parameterless overloads reuse
 * the stored Database and throw when none was supplied.
 */
using CommonLibrary;
using CommonLibrary.Database;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace SYTENEX.REF.Models
{
    /// <summary>
    /// After a load, a copy, a successful Insert or a successful Update(database), each _ORIG value
    /// equals its current value and every per-column flag is false; only property setters break
    /// that state again, and ResetRecord restores it.
    /// </summary>
    public class PartRefurbishment
    {
        /// <summary>
        /// The order of these names matters: ResolveColumns looks for them as one contiguous run of
        /// source columns in exactly this order, and they are also the keys of the dictionary it
        /// returns, which the DataRow constructors look up by these literal strings.
        /// </summary>
        private string[] ColumnNames = { "PartRefurbishmentId", "PartId", "RefurbishRequiredDate", "RefurbishRequiredByWorkerId", "RefurbishVendorId", "DepartureDate", "EstimatedArrivalDate", "ArrivalDate", "PartLifeStateId", "Comments" };
        /// <summary>
        /// Only property setters set this to true; CreateUpdate recomputes it from the per-column
        /// flags, and Insert, Update(database), InsertOrUpdate and ResetRecord clear it.
        /// </summary>
        private bool dirty = false;
        private bool markForDelete = false;
        /// <summary>
        /// Database used by the parameterless Insert, Update, InsertOrUpdate and Delete overloads;
        /// it is set by the Database constructors, copied by the copy constructor, and attached by
        /// SelectOne, SelectMax and SelectMany.
        /// </summary>
        private Database mySQLObject;
        private bool Dirty { get { return dirty; } }
        private bool MarkForDelete { get { return markForDelete; } set { markForDelete = value; } }
        /// <summary>
        /// Each column follows one pattern: a current value, an _ORIG value holding what was last
        /// loaded or saved, and a flag recording that the setter ran. UNDEFINEDINT marks an id that
        /// was never loaded; CreateUpdate and CreateDelete test the original id against it to
        /// choose which id goes in the WHERE clause.
        /// </summary>
        private int _PartRefurbishmentId = Constants.UNDEFINEDINT;
        private int _PartRefurbishmentId_ORIG = Constants.UNDEFINEDINT;
        private bool PartRefurbishmentIdDirty = false;
        public int PartRefurbishmentId
        {
            get
            {
                return _PartRefurbishmentId;
            }
            set
            {
                _PartRefurbishmentId = value;
                // Assigning marks the column dirty even when the new value equals the old one, so
                // CreateInsert and CreateUpdate will still write it; only Update(database, where)
                // compares values instead.
                dirty = true;
                PartRefurbishmentIdDirty = true;
            }
        }
        private int _PartId = Constants.UNDEFINEDINT;
        private int _PartId_ORIG = Constants.UNDEFINEDINT;
        private bool PartIdDirty = false;
        public int PartId
        {
            get
            {
                return _PartId;
            }
            set
            {
                _PartId = value;
                dirty = true;
                PartIdDirty = true;
            }
        }
        private DateTime? _RefurbishRequiredDate = null;
        private DateTime? _RefurbishRequiredDate_ORIG = null;
        private bool RefurbishRequiredDateDirty = false;
        /// <summary>
        /// A null date is written as the null keyword by CreateInsert and as NULL by both Update
        /// paths; a value is sent as quoted text at millisecond precision.
        /// </summary>
        public DateTime? RefurbishRequiredDate
        {
            get
            {
                return _RefurbishRequiredDate;
            }
            set
            {
                _RefurbishRequiredDate = value;
                dirty = true;
                RefurbishRequiredDateDirty = true;
            }
        }
        private int? _RefurbishRequiredByWorkerId = null;
        private int? _RefurbishRequiredByWorkerId_ORIG = null;
        private bool RefurbishRequiredByWorkerIdDirty = false;
        /// <summary>
        /// Nullable like RefurbishVendorId: a DBNull in the source row loads as null and is written
        /// back as null, while a value is written as an unquoted number.
        /// </summary>
        public int? RefurbishRequiredByWorkerId
        {
            get
            {
                return _RefurbishRequiredByWorkerId;
            }
            set
            {
                _RefurbishRequiredByWorkerId = value;
                dirty = true;
                RefurbishRequiredByWorkerIdDirty = true;
            }
        }
        private int? _RefurbishVendorId = null;
        private int? _RefurbishVendorId_ORIG = null;
        private bool RefurbishVendorIdDirty = false;
        public int? RefurbishVendorId
        {
            get
            {
                return _RefurbishVendorId;
            }
            set
            {
                _RefurbishVendorId = value;
                dirty = true;
                RefurbishVendorIdDirty = true;
            }
        }
        private DateTime? _DepartureDate = null;
        private DateTime? _DepartureDate_ORIG = null;
        private bool DepartureDateDirty = false;
        public DateTime? DepartureDate
        {
            get
            {
                return _DepartureDate;
            }
            set
            {
                _DepartureDate = value;
                dirty = true;
                DepartureDateDirty = true;
            }
        }
        private DateTime? _EstimatedArrivalDate = null;
        private DateTime? _EstimatedArrivalDate_ORIG = null;
        private bool EstimatedArrivalDateDirty = false;
        public DateTime? EstimatedArrivalDate
        {
            get
            {
                return _EstimatedArrivalDate;
            }
            set
            {
                _EstimatedArrivalDate = value;
                dirty = true;
                EstimatedArrivalDateDirty = true;
            }
        }
        private DateTime? _ArrivalDate = null;
        private DateTime? _ArrivalDate_ORIG = null;
        private bool ArrivalDateDirty = false;
        public DateTime? ArrivalDate
        {
            get
            {
                return _ArrivalDate;
            }
            set
            {
                _ArrivalDate = value;
                dirty = true;
                ArrivalDateDirty = true;
            }
        }
        /// <summary>
        /// Non-nullable like the two ids, so a DBNull in its source column cannot be loaded,
        /// because Field&lt;int&gt; throws, and a dirty value is always written as a number.
        /// </summary>
        private int _PartLifeStateId = Constants.UNDEFINEDINT;
        private int _PartLifeStateId_ORIG = Constants.UNDEFINEDINT;
        private bool PartLifeStateIdDirty = false;
        public int PartLifeStateId
        {
            get
            {
                return _PartLifeStateId;
            }
            set
            {
                _PartLifeStateId = value;
                dirty = true;
                PartLifeStateIdDirty = true;
            }
        }
        /// <summary>
        /// The setter passes each assigned value through Left with this limit of 1000 before
        /// storing it; values loaded from a row or copied by the copy constructor skip the setter
        /// and are stored as given.
        /// </summary>
        public static readonly int CommentsMaxLength = 1000;
        private string _Comments = null;
        private string _Comments_ORIG = null;
        private bool CommentsDirty = false;
        public string Comments
        {
            get
            {
                return _Comments;
            }
            set
            {
                _Comments = value.Left(CommentsMaxLength);
                dirty = true;
                CommentsDirty = true;
            }
        }
        /// <summary>
        /// Discards unsaved edits by copying every _ORIG value back over its current value and
        /// clearing all flags, including markForDelete. After a successful Insert or
        /// Update(database) the originals equal what was written, so a reset returns to that state;
        /// on an object built by the parameterless or Database constructor it returns to
        /// UNDEFINEDINT ids and nulls.
        /// </summary>
        public void ResetRecord()
        {
            this._PartRefurbishmentId = _PartRefurbishmentId_ORIG;
            PartRefurbishmentIdDirty = false;

            this._PartId = _PartId_ORIG;
            PartIdDirty = false;

            this._RefurbishRequiredDate = _RefurbishRequiredDate_ORIG;
            RefurbishRequiredDateDirty = false;

            this._RefurbishRequiredByWorkerId = _RefurbishRequiredByWorkerId_ORIG;
            RefurbishRequiredByWorkerIdDirty = false;

            this._RefurbishVendorId = _RefurbishVendorId_ORIG;
            RefurbishVendorIdDirty = false;

            this._DepartureDate = _DepartureDate_ORIG;
            DepartureDateDirty = false;

            this._EstimatedArrivalDate = _EstimatedArrivalDate_ORIG;
            EstimatedArrivalDateDirty = false;

            this._ArrivalDate = _ArrivalDate_ORIG;
            ArrivalDateDirty = false;

            this._PartLifeStateId = _PartLifeStateId_ORIG;
            PartLifeStateIdDirty = false;

            this._Comments = _Comments_ORIG;
            CommentsDirty = false;

            dirty = false;
            markForDelete = false;
        }
        /// <summary>
        /// Returns a map from each of the ten names in ColumnNames to the source column that holds
        /// it. It first tries to find them as prefixes of one contiguous run of source columns,
        /// which lets a wide row carry this table's columns among others; if that fails it maps
        /// every name to its alias or to itself and leaves the constructors to check whether each
        /// column exists.
        /// </summary>
        public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
        {
            string columnName = "";
            Dictionary<string, string> results = new Dictionary<string, string>();

            // Check if all columns are present w/o aliases (saves dynamic columns name creations)
            if (sourceRow.Table.Columns.Count > ColumnNames.Length)
            {
                // First column might not be PK, but check whole range
                for (int iSource = 0, iSourceCount = sourceRow.Table.Columns.Count, iSelf = 0, iSelfCount = ColumnNames.Length; iSource < iSourceCount && iSelf < iSelfCount;)
                {
                    // Matching is by prefix with StartsWith, on the alias when one exists, so a
                    // source column named PartId2 would also be taken for PartId. Example: eleven
                    // source columns Extra, PartRefurbishmentId, PartId and so on to Comments;
                    // Extra fails with iSelf 0, so iSource moves on, then the next ten match in
                    // order and results holds all ten.
                    columnName = GetAlias(aliases, ColumnNames[iSelf]);
                    if (sourceRow.Table.Columns[iSource].ColumnName.StartsWith(columnName))
                    {
                        // Add column a Key
                        results.Add(ColumnNames[iSelf], sourceRow.Table.Columns[iSource].ColumnName);

                        // Both indexes advance together only on a match; the loop stops as soon as
                        // either the source columns or the ten names run out.
                        iSource++;
                        iSelf++;
                    }
                    else
                    {
                        // A mismatch restarts the match at the first name, so a contiguous run in
                        // the same order as ColumnNames is required. The source column that broke
                        // the run is retried against the first name.
                        if (iSelf == 0) iSource++;
                        iSelf = 0;
                        results.Clear();
                    }
                }
                // Check required columns not found
                if (results.Keys.Count != ColumnNames.Length)
                {
                    // A run cut short by the end of the source columns leaves fewer than ten
                    // entries; clearing them sends control to the fallback below instead of
                    // returning a partial map.
                    results.Clear();
                }
            }

            // All columns has aliases
            if (results.Count == 0)
            {
                // Reached when the table has ten or fewer columns or no complete run was found.
                // Every name maps to its alias or to itself whether or not such a column exists;
                // the constructors check existence before reading, so absent columns keep their
                // defaults.
                for (int i = 0; i < this.ColumnNames.Length; i++)
                {
                    results.Add(ColumnNames[i], PartRefurbishment.GetAlias(aliases, ColumnNames[i]));
                }
            }
            return results;
        }
        /// <summary>
        /// Returns Item2 of the first tuple whose Item1 equals columnName under string ==, which is
        /// ordinal and case-sensitive; with a null array or no match the name comes back unchanged.
        /// Example: with aliases ("PartId", "P_Id"), GetAlias(aliases, "PartId") returns "P_Id" and
        /// GetAlias(aliases, "Comments") returns "Comments".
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
        /// Create a new Class.
        /// </summary>
        /// <usage>PartRefurbishment part = new PartRefurbishment();</usage>
        public PartRefurbishment()
        {
        }
        /// <summary>
        /// Create a new Class with a database.
        /// </summary>
        /// <usage>PartRefurbishment part = new PartRefurbishment(database);</usage>
        public PartRefurbishment(Database database)
        {
            this.mySQLObject = database;
        }
        /// <summary>
        /// Create a new Class from a PartRefurbishment.
        /// </summary>
        /// <usage>PartRefurbishment source = new PartRefurbishment();
        /// PartRefurbishment part = new PartRefurbishment(source);
        /// </usage>
        public PartRefurbishment(PartRefurbishment source)
        {
            // Backing fields are written directly and each _ORIG takes the copied current value,
            // so the copy starts clean even if the source had unsaved edits; the source's flags
            // are not carried over, and CreateUpdate on the copy returns an empty string until a
            // property is set.
            this._PartRefurbishmentId = source.PartRefurbishmentId;
            this._PartRefurbishmentId_ORIG = this._PartRefurbishmentId;
            this._PartId = source.PartId;
            this._PartId_ORIG = this._PartId;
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
            this._PartLifeStateId = source.PartLifeStateId;
            this._PartLifeStateId_ORIG = this._PartLifeStateId;
            this._Comments = source.Comments;
            this._Comments_ORIG = this._Comments;

            // Only the reference is copied, so the parameterless overloads of the source and the
            // copy run against the same Database instance.
            this.mySQLObject = source.mySQLObject;
        }
        /// <summary>
        /// Create a new PartRefurbishment from the columns of the passed row.
        /// </summary>
        /// <usage>PartRefurbishment part = new PartRefurbishment(row);</usage>
        public PartRefurbishment(DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string columnName = "";
            // aliases is a params array, so a call with no aliases passes an empty array rather
            // than null, and GetAlias then returns each name unchanged.
            Dictionary<string, string> columns = ResolveColumns(sourceRow, aliases);
            if (columns != null)
            {
                columns.TryGetValue("PartRefurbishmentId", out columnName);
                // The DataColumnCollection name indexer returns null for an unknown name, so a
                // column absent from the row leaves the field at its default; _ORIG is still
                // copied from it, keeping the object clean.
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    // Field<int> cannot represent DBNull and throws when this column is null in
                    // the row; the nullable columns below use Field<int?> or Field<DateTime?> and
                    // load null instead.
                    this._PartRefurbishmentId = sourceRow.Field<int>(columnName);
                }
                this._PartRefurbishmentId_ORIG = this._PartRefurbishmentId;
                columns.TryGetValue("PartId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._PartId = sourceRow.Field<int>(columnName);
                }
                this._PartId_ORIG = this._PartId;
                columns.TryGetValue("RefurbishRequiredDate", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._RefurbishRequiredDate = sourceRow.Field<DateTime?>(columnName);
                }
                this._RefurbishRequiredDate_ORIG = this._RefurbishRequiredDate;
                columns.TryGetValue("RefurbishRequiredByWorkerId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._RefurbishRequiredByWorkerId = sourceRow.Field<int?>(columnName);
                }
                this._RefurbishRequiredByWorkerId_ORIG = this._RefurbishRequiredByWorkerId;
                columns.TryGetValue("RefurbishVendorId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._RefurbishVendorId = sourceRow.Field<int?>(columnName);
                }
                this._RefurbishVendorId_ORIG = this._RefurbishVendorId;
                columns.TryGetValue("DepartureDate", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._DepartureDate = sourceRow.Field<DateTime?>(columnName);
                }
                this._DepartureDate_ORIG = this._DepartureDate;
                columns.TryGetValue("EstimatedArrivalDate", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._EstimatedArrivalDate = sourceRow.Field<DateTime?>(columnName);
                }
                this._EstimatedArrivalDate_ORIG = this._EstimatedArrivalDate;
                columns.TryGetValue("ArrivalDate", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._ArrivalDate = sourceRow.Field<DateTime?>(columnName);
                }
                this._ArrivalDate_ORIG = this._ArrivalDate;
                columns.TryGetValue("PartLifeStateId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._PartLifeStateId = sourceRow.Field<int>(columnName);
                }
                this._PartLifeStateId_ORIG = this._PartLifeStateId;
                columns.TryGetValue("Comments", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._Comments = sourceRow.Field<string>(columnName);
                }
                this._Comments_ORIG = this._Comments;
            }
        }
        /// <summary>
        /// Create a new PartRefurbishment from the columns of the passed row.
        /// </summary>
        /// <usage>PartRefurbishment part = new PartRefurbishment(database, row);</usage>
        public PartRefurbishment(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string columnName = "";
            Dictionary<string, string> columns = ResolveColumns(sourceRow, aliases);
            if (columns != null)
            {
                // Same loading as the constructor above, with the Database stored first so the
                // parameterless Insert, Update, InsertOrUpdate and Delete overloads work on the
                // result.
                this.mySQLObject = database;

                columns.TryGetValue("PartRefurbishmentId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._PartRefurbishmentId = sourceRow.Field<int>(columnName);
                }
                this._PartRefurbishmentId_ORIG = this._PartRefurbishmentId;
                columns.TryGetValue("PartId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._PartId = sourceRow.Field<int>(columnName);
                }
                this._PartId_ORIG = this._PartId;
                columns.TryGetValue("RefurbishRequiredDate", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._RefurbishRequiredDate = sourceRow.Field<DateTime?>(columnName);
                }
                this._RefurbishRequiredDate_ORIG = this._RefurbishRequiredDate;
                columns.TryGetValue("RefurbishRequiredByWorkerId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._RefurbishRequiredByWorkerId = sourceRow.Field<int?>(columnName);
                }
                this._RefurbishRequiredByWorkerId_ORIG = this._RefurbishRequiredByWorkerId;
                columns.TryGetValue("RefurbishVendorId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._RefurbishVendorId = sourceRow.Field<int?>(columnName);
                }
                this._RefurbishVendorId_ORIG = this._RefurbishVendorId;
                columns.TryGetValue("DepartureDate", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._DepartureDate = sourceRow.Field<DateTime?>(columnName);
                }
                this._DepartureDate_ORIG = this._DepartureDate;
                columns.TryGetValue("EstimatedArrivalDate", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._EstimatedArrivalDate = sourceRow.Field<DateTime?>(columnName);
                }
                this._EstimatedArrivalDate_ORIG = this._EstimatedArrivalDate;
                columns.TryGetValue("ArrivalDate", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._ArrivalDate = sourceRow.Field<DateTime?>(columnName);
                }
                this._ArrivalDate_ORIG = this._ArrivalDate;
                columns.TryGetValue("PartLifeStateId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._PartLifeStateId = sourceRow.Field<int>(columnName);
                }
                this._PartLifeStateId_ORIG = this._PartLifeStateId;
                columns.TryGetValue("Comments", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._Comments = sourceRow.Field<string>(columnName);
                }
                this._Comments_ORIG = this._Comments;
            }
        }
        /// <summary>
        /// Find and return a PartRefurbishment.
        /// </summary>
        /// <usage>
        /// PartRefurbishment part = PartRefurbishment.SelectOne(Database database, int PartRefurbishmentId);
        /// </usage>
        public static PartRefurbishment SelectOne(Database database, int PartRefurbishmentId)
        {
            PartRefurbishment part = null;
            string query = "SELECT * FROM PartRefurbishment WHERE ";
            // The id is formatted into the statement as a number. When no row matches, the method
            // returns null, so callers must check before use; with several matching rows only the
            // first is used.
            query += String.Format("PartRefurbishmentId = {0}", PartRefurbishmentId);

            DataTable selectTable = database.ExecuteSelect(query);
            if (selectTable.Rows.Count > 0)
            {
                // SELECT * returns the table's own columns, so ResolveColumns finds them under
                // their plain names; the object loads clean and then receives the Database for its
                // parameterless overloads.
                part = new PartRefurbishment(selectTable.Rows[0]);
                part.mySQLObject = database;
            }
            return part;
        }
        /// <summary>
        /// Find and return the last PartRefurbishment.
        /// </summary>
        /// <usage>
        /// PartRefurbishment part = PartRefurbishment.SelectMax(Database database);
        /// </usage>
        public static PartRefurbishment SelectMax(Database database)
        {
            PartRefurbishment part = null;
            // The subquery picks the largest PartRefurbishmentId, so this returns the row with the
            // highest id, or null when the table is empty.
            string query = "SELECT * FROM PartRefurbishment WHERE PartRefurbishmentId = (SELECT MAX(PartRefurbishmentId) FROM PartRefurbishment) ";

            DataTable selectTable = database.ExecuteSelect(query);
            if (selectTable.Rows.Count > 0)
            {
                part = new PartRefurbishment(selectTable.Rows[0]);
                part.mySQLObject = database;
            }
            return part;
        }
        /// <summary>
        /// Find and return a List of PartRefurbishments.
        /// </summary>
        /// <param name="database">Database object</param>
        /// <param name="where">A string representing a WHERE clause.</param>
        /// <param name="orderBy">A string representing a ORDERBY clause.</param>
        /// <param name="rowCount">A number > 0 will limit the amount of records returned (leaving it unset will return everything).</param>
        /// <usage>
        /// List<PartRefurbishment> partList = PartRefurbishment.SelectMany(Database database, string where = "", string orderBy = "");
        /// </usage>
        public static List<PartRefurbishment> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            List<PartRefurbishment> results = new List<PartRefurbishment>();

            string query = "";
            // where and orderBy go into the statement text as given and must not be null, because
            // their Length is read; a rowCount above zero adds TOP n. Example: rowCount 5, where
            // "PartId = 3" and orderBy "ArrivalDate" give SELECT TOP 5 * FROM PartRefurbishment
            // WHERE PartId = 3 ORDER BY ArrivalDate.
            if (rowCount > 0)
            {
                if (where.Length > 0)
                {
                    query = String.Format("SELECT TOP {0} * FROM PartRefurbishment WHERE {1}", rowCount, where);
                }
                else
                {
                    query = String.Format("SELECT TOP {0} * FROM PartRefurbishment", rowCount);
                }
            }
            else
            {
                if (where.Length > 0)
                {
                    query = String.Format("SELECT * FROM PartRefurbishment WHERE {0}", where);
                }
                else
                {
                    query = String.Format("SELECT * FROM PartRefurbishment");
                }
            }
            // ORDER BY is appended after whichever of the four forms was chosen, so it always
            // follows the WHERE condition.
            if (orderBy.Length > 0)
            {
                query += String.Format(" ORDER BY {0}", orderBy);
            }

            DataTable selectTable = database.ExecuteSelect(query);
            foreach (DataRow dr in selectTable.Rows)
            {
                // Each row becomes a clean object bound to the same Database instance; a query
                // with no rows gives an empty list, not null.
                PartRefurbishment part = new PartRefurbishment(dr);
                part.mySQLObject = database;
                results.Add(part);
            }
            return results;
        }
        /// <summary>
        /// Find and return a Dictionary of PartRefurbishments.
        /// </summary>
        /// <param name="database">Database object</param>
        /// <param name="where">A string representing a WHERE clause.</param>
        /// <param name="orderBy">A string representing a ORDERBY clause.</param>
        /// <param name="rowCount">A number > 0 will limit the amount of records returned (leaving it unset will return everything).</param>
        /// <usage>
        /// Dictionary<int, PartRefurbishment> partList = PartRefurbishment.SelectManyDictionary(Database database, string where = "", string orderBy = "");
        /// </usage>
        public static Dictionary<int, PartRefurbishment> SelectManyDictionary(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            Dictionary<int, PartRefurbishment> results = new Dictionary<int, PartRefurbishment>();
            List<PartRefurbishment> list = PartRefurbishment.SelectMany(database, where, orderBy, rowCount);
            // ToDictionary keys each object by its PartRefurbishmentId and throws
            // ArgumentException if two returned rows share one; rowCount and where limit the rows
            // exactly as in SelectMany.
            results = list.ToDictionary(z => z.PartRefurbishmentId, z => z);
            return results;
        }
        /// <summary>
        /// Create the Sql statement to save this record to the PartRefurbishment table.
        /// </summary>
        /// <usage>
        /// PartRefurbishment part = new PartRefurbishment();
        /// string query = part.CreateInsert();
        /// if (query.Length > 0)
        /// {
        ///     database.ExecuteInsert(query);
        /// }
        /// </usage>
        public string CreateInsert()
        {
            // Builds the column list and the VALUES list side by side from the same dirty flags in
            // ColumnNames order, so positions always line up. comma starts empty and becomes ","
            // after the first dirty column, which both separates entries and records whether
            // anything was added.
            string sql = "INSERT INTO PartRefurbishment";
            string fields = "(";
            string values = " VALUES (";
            string comma = "";

            if (PartRefurbishmentIdDirty)
            {
                fields += String.Format("{0}PartRefurbishmentId", comma);
                // PartRefurbishmentId is included only when its setter ran; otherwise the column
                // is left out of the statement, and InsertOrUpdate can take the id from the
                // identity value the insert reports.
                values += String.Format("{0}{1}", comma, _PartRefurbishmentId);
                comma = ",";
            }
            if (PartIdDirty)
            {
                fields += String.Format("{0}PartId", comma);
                values += String.Format("{0}{1}", comma, _PartId);
                comma = ",";
            }
            if (RefurbishRequiredDateDirty)
            {
                fields += String.Format("{0}RefurbishRequiredDate", comma);
                if (_RefurbishRequiredDate == null)
                {
                    values += String.Format("{0}null", comma);
                }
                else
                {
                    // Dates are formatted as invariant ISO text and wrapped in quotes.
                    values += String.Format("{0}'{1}'", comma, _RefurbishRequiredDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                }
                comma = ",";
            }
            if (RefurbishRequiredByWorkerIdDirty)
            {
                fields += String.Format("{0}RefurbishRequiredByWorkerId", comma);
                // A null id is written as the bare null keyword; a value is formatted as an
                // unquoted number.
                if (_RefurbishRequiredByWorkerId == null)
                {
                    values += String.Format("{0}null", comma);
                }
                else
                {
                    values += String.Format("{0}{1}", comma, _RefurbishRequiredByWorkerId);
                }
                comma = ",";
            }
            if (RefurbishVendorIdDirty)
            {
                fields += String.Format("{0}RefurbishVendorId", comma);
                if (_RefurbishVendorId == null)
                {
                    values += String.Format("{0}null", comma);
                }
                else
                {
                    values += String.Format("{0}{1}", comma, _RefurbishVendorId);
                }
                comma = ",";
            }
            if (DepartureDateDirty)
            {
                fields += String.Format("{0}DepartureDate", comma);
                if (_DepartureDate == null)
                {
                    values += String.Format("{0}null", comma);
                }
                else
                {
                    values += String.Format("{0}'{1}'", comma, _DepartureDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                }
                comma = ",";
            }
            if (EstimatedArrivalDateDirty)
            {
                fields += String.Format("{0}EstimatedArrivalDate", comma);
                if (_EstimatedArrivalDate == null)
                {
                    values += String.Format("{0}null", comma);
                }
                else
                {
                    values += String.Format("{0}'{1}'", comma, _EstimatedArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                }
                comma = ",";
            }
            if (ArrivalDateDirty)
            {
                fields += String.Format("{0}ArrivalDate", comma);
                if (_ArrivalDate == null)
                {
                    values += String.Format("{0}null", comma);
                }
                else
                {
                    values += String.Format("{0}'{1}'", comma, _ArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                }
                comma = ",";
            }
            if (PartLifeStateIdDirty)
            {
                fields += String.Format("{0}PartLifeStateId", comma);
                values += String.Format("{0}{1}", comma, _PartLifeStateId);
                comma = ",";
            }
            if (CommentsDirty)
            {
                fields += String.Format("{0}Comments", comma);
                // Single quotes are doubled so that the text stays inside the SQL string literal.
                // For example, O'Neil becomes 'O''Neil'. A null Comments value is written as null,
                // as in CreateUpdate.
                String sql_Comments = Comments;
                sql_Comments = sql_Comments?.Replace("'", "''");
                values += String.Format("{0}{1}", comma, sql_Comments == null ? "null" : "'" + sql_Comments + "'");
                comma = ",";
            }

            sql += fields + ")";
            sql += values + ")";

            // With no dirty column the text would be INSERT INTO PartRefurbishment() VALUES (), so
            // an empty string is returned instead and Insert skips the database. Example: after
            // setting PartId to 5 and PartLifeStateId to 2 the result is INSERT INTO
            // PartRefurbishment(PartId,PartLifeStateId) VALUES (5,2).
            return comma.Length > 0 ? sql : "";
        }
        /// <summary>
        /// Insert this record to the PartRefurbishment table.
        /// </summary>
        /// <param name="database">Database object</param>
        /// <usage>
        /// PartRefurbishment part = new PartRefurbishment();
        /// part.Comments = "test";
        /// InsertResults results = part.Insert(database);
        /// </usage>
        public InsertResults Insert(Database database)
        {
            InsertResults result = null;
            // When nothing is dirty, no statement is run and the method returns null, leaving the
            // object as it was.
            string sql = CreateInsert();
            if (sql.Length > 0)
            {
                result = database.ExecuteInsert(sql);
                // The dirty flags are cleared and the _ORIG values refreshed only when a row was
                // actually written.
                if (result != null && result.RowCount > 0)
                {
                    dirty = false;

                    PartRefurbishmentIdDirty = false;
                    PartIdDirty = false;
                    RefurbishRequiredDateDirty = false;
                    RefurbishRequiredByWorkerIdDirty = false;
                    RefurbishVendorIdDirty = false;
                    DepartureDateDirty = false;
                    EstimatedArrivalDateDirty = false;
                    ArrivalDateDirty = false;
                    PartLifeStateIdDirty = false;
                    CommentsDirty = false;
                    // Refreshing the originals makes ResetRecord, the WHERE clause of CreateUpdate
                    // and the comparisons in Update(database, where) treat the values just written
                    // as the saved state.
                    _PartRefurbishmentId_ORIG = _PartRefurbishmentId;
                    _PartId_ORIG = _PartId;
                    _RefurbishRequiredDate_ORIG = _RefurbishRequiredDate;
                    _RefurbishRequiredByWorkerId_ORIG = _RefurbishRequiredByWorkerId;
                    _RefurbishVendorId_ORIG = _RefurbishVendorId;
                    _DepartureDate_ORIG = _DepartureDate;
                    _EstimatedArrivalDate_ORIG = _EstimatedArrivalDate;
                    _ArrivalDate_ORIG = _ArrivalDate;
                    _PartLifeStateId_ORIG = _PartLifeStateId;
                    _Comments_ORIG = _Comments;

                }
            }
            return result;
        }
        /// <summary>
        /// Insert this record to the PartRefurbishment table.
        /// </summary>
        /// <usage>
        /// PartRefurbishment part = new PartRefurbishment(database);
        /// part.Comments = "test";
        /// InsertResults results = part.Insert();
        /// </usage>
        public InsertResults Insert()
        {
            InsertResults results = null;
            // Requires a Database passed at construction, copied from a source, or attached by a
            // Select method; without one a plain Exception is thrown rather than null returned.
            if (mySQLObject != null)
            {
                results = this.Insert(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return results;
        }
        /// <summary>
        /// Create the Sql statement to update this record to the PartRefurbishment table.
        /// </summary>
        /// <usage>
        /// PartRefurbishment part = new PartRefurbishment();
        /// string query = part.CreateUpdate();
        /// if (query.Length > 0)
        /// {
        ///     database.ExecuteUpdate(query);
        /// }
        /// </usage>
        public string CreateUpdate()
        {
            string sql = "";
            // No statement is built unless some setter has run since the last load, save or reset.
            if (dirty == true)
            {
                // dirty is cleared and then set again by each column whose flag is set, so after
                // the block it is true only if at least one SET entry was written; CreateUpdate
                // therefore changes dirty as a side effect of building text.
                dirty = false;
                // Build SQL statement
                string comma = "";
                string set = "";
                sql = "UPDATE PartRefurbishment SET ";
                if (PartRefurbishmentIdDirty)
                {
                    dirty = true;
                    set = String.Format("{0}PartRefurbishmentId = {1}", comma, _PartRefurbishmentId);
                    comma = ",";
                    sql += set;
                }
                if (PartIdDirty)
                {
                    dirty = true;
                    set = String.Format("{0}PartId = {1}", comma, _PartId);
                    comma = ",";
                    sql += set;
                }
                if (RefurbishRequiredDateDirty)
                {
                    dirty = true;
                    if (_RefurbishRequiredDate == null)
                    {
                        set = String.Format("{0}RefurbishRequiredDate = NULL", comma, _RefurbishRequiredDate);
                    }
                    else
                    {
                        set = String.Format("{0}RefurbishRequiredDate = '{1}'", comma, _RefurbishRequiredDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    comma = ",";
                    sql += set;
                }
                if (RefurbishRequiredByWorkerIdDirty)
                {
                    dirty = true;
                    if (_RefurbishRequiredByWorkerId == null)
                    {
                        set = String.Format("{0}RefurbishRequiredByWorkerId = NULL", comma, _RefurbishRequiredByWorkerId);
                    }
                    else
                    {
                        set = String.Format("{0}RefurbishRequiredByWorkerId = {1}", comma, _RefurbishRequiredByWorkerId);
                    }
                    comma = ",";
                    sql += set;
                }
                if (RefurbishVendorIdDirty)
                {
                    dirty = true;
                    if (_RefurbishVendorId == null)
                    {
                        set = String.Format("{0}RefurbishVendorId = NULL", comma, _RefurbishVendorId);
                    }
                    else
                    {
                        set = String.Format("{0}RefurbishVendorId = {1}", comma, _RefurbishVendorId);
                    }
                    comma = ",";
                    sql += set;
                }
                if (DepartureDateDirty)
                {
                    dirty = true;
                    if (_DepartureDate == null)
                    {
                        set = String.Format("{0}DepartureDate = NULL", comma, _DepartureDate);
                    }
                    else
                    {
                        set = String.Format("{0}DepartureDate = '{1}'", comma, _DepartureDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    comma = ",";
                    sql += set;
                }
                if (EstimatedArrivalDateDirty)
                {
                    dirty = true;
                    if (_EstimatedArrivalDate == null)
                    {
                        set = String.Format("{0}EstimatedArrivalDate = NULL", comma, _EstimatedArrivalDate);
                    }
                    else
                    {
                        set = String.Format("{0}EstimatedArrivalDate = '{1}'", comma, _EstimatedArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    comma = ",";
                    sql += set;
                }
                if (ArrivalDateDirty)
                {
                    dirty = true;
                    if (_ArrivalDate == null)
                    {
                        set = String.Format("{0}ArrivalDate = NULL", comma, _ArrivalDate);
                    }
                    else
                    {
                        set = String.Format("{0}ArrivalDate = '{1}'", comma, _ArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    comma = ",";
                    sql += set;
                }
                if (PartLifeStateIdDirty)
                {
                    dirty = true;
                    set = String.Format("{0}PartLifeStateId = {1}", comma, _PartLifeStateId);
                    comma = ",";
                    sql += set;
                }
                if (CommentsDirty)
                {
                    dirty = true;
                    if (_Comments == null)
                    {
                        set = String.Format("{0}Comments = NULL", comma, _Comments);
                    }
                    else
                    {
                        String sql_Comments = Comments;
                        // Comments is not null on this branch, so single quotes are doubled
                        // directly, as in CreateInsert.
                        sql_Comments = sql_Comments.Replace("'", "''");
                        set = String.Format("{0}Comments = '{1}'", comma, sql_Comments);
                    }
                    comma = ",";
                    sql += set;
                }


                // The row is matched only on the loaded PartRefurbishmentId.
                sql += " WHERE ";
                // Example: a row loaded with id 7 whose PartRefurbishmentId is then set to 9
                // yields UPDATE PartRefurbishment SET PartRefurbishmentId = 9 WHERE
                // PartRefurbishmentId = 7, moving the row to the new key; an object never loaded,
                // whose original is UNDEFINEDINT, is matched on its current id.
                set = String.Format("PartRefurbishmentId = {0}", _PartRefurbishmentId_ORIG != Constants.UNDEFINEDINT ? _PartRefurbishmentId_ORIG : _PartRefurbishmentId);
                sql += set;
            }
            // If dirty was false on entry, or no column flag was set, the text is dropped and an
            // empty string returned, which Update(database) treats as nothing to do.
            if (dirty == false)
            {
                sql = "";
            }
            return sql;
        }
        /// <summary>
        /// Update this record to the PartRefurbishment table.
        /// </summary>
        /// <param name="database">Database object</param>
        /// <usage>
        /// PartRefurbishment part = PartRefurbishment.SelectOne(database, 1);
        /// part.Comments = "test2";
        /// part.Update(database);
        /// </usage>
        public bool Update(Database database)
        {
            // result starts true, so a record with no changes reports success without any database
            // call.
            Boolean result = true;
            string sql = CreateUpdate();
            if (sql.Length > 0)
            {
                // Success means ExecuteUpdate reported more than zero rows. When the id matches no
                // row, the result is false and every flag and original stays as it was, so the
                // same changes can be sent again.
                result = (database.ExecuteUpdate(sql) > 0);
                if (result == true)
                {
                    dirty = false;
                    PartRefurbishmentIdDirty = false;
                    PartIdDirty = false;
                    RefurbishRequiredDateDirty = false;
                    RefurbishRequiredByWorkerIdDirty = false;
                    RefurbishVendorIdDirty = false;
                    DepartureDateDirty = false;
                    EstimatedArrivalDateDirty = false;
                    ArrivalDateDirty = false;
                    PartLifeStateIdDirty = false;
                    CommentsDirty = false;
                    // After this the loaded id equals the current id, so a later CreateUpdate or
                    // CreateDelete matches on any new key just written.
                    _PartRefurbishmentId_ORIG = _PartRefurbishmentId;
                    _PartId_ORIG = _PartId;
                    _RefurbishRequiredDate_ORIG = _RefurbishRequiredDate;
                    _RefurbishRequiredByWorkerId_ORIG = _RefurbishRequiredByWorkerId;
                    _RefurbishVendorId_ORIG = _RefurbishVendorId;
                    _DepartureDate_ORIG = _DepartureDate;
                    _EstimatedArrivalDate_ORIG = _EstimatedArrivalDate;
                    _ArrivalDate_ORIG = _ArrivalDate;
                    _PartLifeStateId_ORIG = _PartLifeStateId;
                    _Comments_ORIG = _Comments;
                }
            }
            return result;

        }
        /// <summary>
        /// Update this record to the PartRefurbishment table.
        /// </summary>
        /// <usage>
        /// PartRefurbishment part = PartRefurbishment.SelectOne(database, 1);
        /// part.Comments = "test2";
        /// part.Update();
        /// </usage>
        public bool Update()
        {
            Boolean results = false;
            // Delegates to Update(mySQLObject); when no Database is stored, the call throws
            // instead of returning false.
            if (mySQLObject != null)
            {
                results = this.Update(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return results;
        }
        /// <summary>
        /// Update this record to the PartRefurbishment table.
        /// </summary>
        /// <param name="database">Database object</param>
        /// <param name="where">A string appended after the SET list.</param>
        /// <usage>
        /// PartRefurbishment part = new PartRefurbishment();
        /// part.Comments = "test";
        /// bool results = part.Update(database, "WHERE Comments = 'test'");
        /// </usage>
        public bool Update(Database database, string where)
        {
            // This overload finds changes by comparing each current value with its _ORIG value, so
            // setting a property back to its loaded value writes nothing for it. Dirty flags are
            // neither read nor cleared and originals are not refreshed, so a repeated call sends
            // the same SET list again; with nothing changed it returns true without a database
            // call.
            Boolean result = true;
            string comma = "";
            string set = "";
            string sql = "UPDATE PartRefurbishment SET ";
            if (_PartRefurbishmentId != _PartRefurbishmentId_ORIG)
            {
                set = String.Format("{0}PartRefurbishmentId = {1}", comma, _PartRefurbishmentId);
                comma = ",";
                sql += set;
            }
            if (_PartId != _PartId_ORIG)
            {
                set = String.Format("{0}PartId = {1}", comma, _PartId);
                comma = ",";
                sql += set;
            }
            // != on DateTime? is lifted: two nulls count as equal, while null against a value
            // counts as a change and writes NULL.
            if (_RefurbishRequiredDate != _RefurbishRequiredDate_ORIG)
            {
                set = String.Format("{0}RefurbishRequiredDate = {1}", comma, _RefurbishRequiredDate == null ? "NULL" : "'" + _RefurbishRequiredDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture) + "'");
                comma = ",";
                sql += set;
            }
            if (_RefurbishRequiredByWorkerId != _RefurbishRequiredByWorkerId_ORIG)
            {
                set = String.Format("{0}RefurbishRequiredByWorkerId = {1}", comma, _RefurbishRequiredByWorkerId == null ? "NULL" : _RefurbishRequiredByWorkerId.ToString());
                comma = ",";
                sql += set;
            }
            if (_RefurbishVendorId != _RefurbishVendorId_ORIG)
            {
                set = String.Format("{0}RefurbishVendorId = {1}", comma, _RefurbishVendorId == null ? "NULL" : _RefurbishVendorId.ToString());
                comma = ",";
                sql += set;
            }
            if (_DepartureDate != _DepartureDate_ORIG)
            {
                set = String.Format("{0}DepartureDate = {1}", comma, _DepartureDate == null ? "NULL" : "'" + _DepartureDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture) + "'");
                comma = ",";
                sql += set;
            }
            if (_EstimatedArrivalDate != _EstimatedArrivalDate_ORIG)
            {
                set = String.Format("{0}EstimatedArrivalDate = {1}", comma, _EstimatedArrivalDate == null ? "NULL" : "'" + _EstimatedArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture) + "'");
                comma = ",";
                sql += set;
            }
            if (_ArrivalDate != _ArrivalDate_ORIG)
            {
                set = String.Format("{0}ArrivalDate = {1}", comma, _ArrivalDate == null ? "NULL" : "'" + _ArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture) + "'");
                comma = ",";
                sql += set;
            }
            if (_PartLifeStateId != _PartLifeStateId_ORIG)
            {
                set = String.Format("{0}PartLifeStateId = {1}", comma, _PartLifeStateId);
                comma = ",";
                sql += set;
            }
            // string != compares content, so assigning an equal string leaves Comments out of the
            // SET list, and a null Comments is written as NULL.
            if (_Comments != _Comments_ORIG)
            {
                String sql_Comments = Comments;
                sql_Comments = sql_Comments?.Replace("'", "''");
                set = String.Format("{0}Comments = {1}", comma, sql_Comments == null ? "NULL" : "'" + sql_Comments + "'");
                comma = ",";
                sql += set;
            }
            sql += " ";
            // where is appended after one space exactly as passed, so it must carry its own WHERE
            // keyword, as in the usage example; an empty where applies the SET list to every row.
            sql += where;
            // ExecuteUpdate runs only when some column changed.
            if (comma.Length > 0)
            {
                result = (database.ExecuteUpdate(sql) > 0);
            }
            return result;
        }
        /// <summary>
        /// Update or Insert this record to the PartRefurbishment table.
        /// </summary>
        /// <param name="database">Database object</param>
        /// <usage>
        /// PartRefurbishment part = new PartRefurbishment();
        /// part.Comments = "test";
        /// part.InsertOrUpdate(database);
        /// </usage>
        public InsertResults InsertOrUpdate(Database database)
        {
            InsertResults results = null;
            bool Insert = true;
            // Existence is tested on the current PartRefurbishmentId, not the loaded one, so an
            // object whose id was changed to a key not present in the table is inserted as a new
            // row rather than updated.
            string sql = String.Format("SELECT COUNT(*) FROM PartRefurbishment ");
            sql += " WHERE ";
            sql += String.Format(String.Format("PartRefurbishmentId = {0} ", PartRefurbishmentId));
            DataTable existsTable = database.ExecuteSelect(sql);
            // If the count query returns no rows, Insert stays true and the record goes down the
            // insert path.
            if (existsTable.Rows.Count > 0)
            {
                // Convert.ToInt32 accepts whatever numeric type the COUNT column comes back as;
                // only a count of zero selects the insert.
                Insert = Convert.ToInt32(existsTable.Rows[0][0]) == 0;
            }
            if (Insert == true)
            {
                results = this.Insert(database);
                // After a successful identity insert, both the current and the loaded id take the
                // new key, so later updates target that row.
                if (results != null && results.IdentityValid())
                {
                    _PartRefurbishmentId = results.Identity32.Value;
                    _PartRefurbishmentId_ORIG = _PartRefurbishmentId;
                }
                if (results != null && results.RowCount > 0)
                {
                    dirty = false;
                }
            }
            else
            {
                // The update path goes through Update(database), which works from the dirty flags;
                // with no dirty column it returns true without a database call, and this method
                // still builds the result with 1 as its first argument, or 0 when the update
                // fails.
                if (this.Update(database))
                {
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
        /// <summary>
        /// Update or Insert this record to the PartRefurbishment table.
        /// </summary>
        /// <usage>
        /// PartRefurbishment part = new PartRefurbishment(database);
        /// part.Comments = "test";
        /// part.InsertOrUpdate();
        /// </usage>
        public InsertResults InsertOrUpdate()
        {
            InsertResults results = null;
            // Uses the Database held in mySQLObject and throws when the object was built without
            // one.
            if (mySQLObject != null)
            {
                results = this.InsertOrUpdate(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return results;
        }
        /// <summary>
        /// Create the Sql statement to remove this record from the PartRefurbishment table.
        /// </summary>
        /// <usage>
        /// PartRefurbishment part = new PartRefurbishment();
        /// string query = part.CreateDelete();
        /// if (query.Length > 0)
        /// {
        ///     database.ExecuteDelete(query);
        /// }
        /// </usage>
        public string CreateDelete()
        {
            // The text is never empty: the row is matched on the loaded id, or on the current id
            // when the original is UNDEFINEDINT, so a record whose id was edited but not saved
            // deletes the row it was loaded from.
            string sql = "DELETE FROM PartRefurbishment ";
            string where = "";
            sql += " WHERE ";
            where = String.Format("PartRefurbishmentId = {0}", _PartRefurbishmentId_ORIG != Constants.UNDEFINEDINT ? _PartRefurbishmentId_ORIG : _PartRefurbishmentId);
            sql += where;
            return sql;
        }
        /// <summary>
        /// Delete this record in the PartRefurbishment table. The record is matched on PartRefurbishmentId
        /// </summary>
        /// <param name="database">Database to work with</param>
        /// <returns>Boolean true if successful</returns>
        public bool Delete(Database database)
        {
            Boolean result = true;

            // Success means at least one row was deleted, so deleting an id no longer in the table
            // returns false; the object's fields, flags and originals are left unchanged either
            // way.
            string sql = this.CreateDelete();
            if (sql.Length > 0)
            {
                result = (database.ExecuteDelete(sql) > 0);
            }
            return result;
        }
        /// <summary>
        /// Delete this record in the PartRefurbishment table. The record is matched on PartRefurbishmentId
        /// </summary>
        /// <returns>Boolean true if successful</returns>
        public bool Delete()
        {
            Boolean results = false;
            // Same as the overload above but using mySQLObject; throws when no Database was
            // supplied.
            if (mySQLObject != null)
            {
                results = this.Delete(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return results;
        }
        /// <summary>
        /// Delete the records in the PartRefurbishment table that match a where clause
        /// </summary> 
        /// <param name="database">Database to work with</param>
        /// <param name="where">A string representing a WHERE clause.</param> 
        /// <returns>Boolean true if at least one record was deleted.</returns>
        /// <usage>
        /// bool results = PartRefurbishment.Delete(database, "Comments = 'test'");
        /// </usage>        
        public static bool Delete(Database database, string where)
        {
            Boolean result = true;

            // Unlike Update(database, where), the WHERE keyword is supplied here, so where holds
            // only the condition and is inserted as given. Because the keyword is always present
            // the text is never empty, and an empty where leaves a bare WHERE with no condition.
            string sql = String.Format("DELETE FROM PartRefurbishment WHERE {0}", where);
            if (sql.Length > 0)
            {
                result = (database.ExecuteDelete(sql) > 0);
            }
            return result;
        }
        /// <summary>
        /// Delete the records in the PartRefurbishment table that match a where clause
        /// </summary> 
        /// <param name="where">A string representing a WHERE clause.</param> 
        /// <returns>Boolean true if at least one record was deleted.</returns>
        /// <usage>
        /// PartRefurbishment part = new PartRefurbishment(database);
        /// bool results = part.Delete("Comments = 'test'");
        /// </usage>        
        public bool Delete(string where)
        {
            Boolean results = false;
            if (mySQLObject != null)
            {
                // Calls the static overload with the stored Database; the condition alone selects
                // the rows, and this object's own id plays no part.
                results = PartRefurbishment.Delete(mySQLObject, where);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return results;
        }
    }
}
