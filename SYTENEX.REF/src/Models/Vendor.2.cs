/*
 * Maps one row of the Vendor table to an object that tracks its own edits and builds SQL text to
 * select, insert, update, upsert and delete rows. Each property setter raises a per-field dirty
 * flag and a shared dirty flag, while the _ORIG fields keep the values as last loaded or saved.
 * ResetRecord rolls back to those values, and the update and delete paths use the original
 * VendorId to find the stored row. Rows are read from a DataTable through ResolveColumns, which
 * maps the expected column names to actual ones, optionally through alias pairs. Every database
 * call takes a Database passed in or one stored earlier, and the parameterless overloads throw
 * when none was stored.
 */
using CommonLibrary.Database;
using CommonLibrary.UserSettings;
using System.Data;

namespace SYTENEX.REF.Models
{
    public class Vendor
    {
        #region member variables
        /// <summary>
        /// The order matters: ResolveColumns looks for table columns that appear consecutively in
        /// exactly this order.
        /// </summary>
        private string[] ColumnNames = new string[] { "VendorId", "VendorName", "NSBLVendorId", "IsActive" };
        private int _VendorId = Constants.UNDEFINEDINT;
        /// <summary>
        /// The _ORIG fields hold values as last loaded or successfully saved. ResetRecord copies
        /// them back, and the WHERE clauses in CreateUpdate and CreateDelete use _VendorId_ORIG so
        /// a changed key still targets the stored row.
        /// </summary>
        private int _VendorId_ORIG = Constants.UNDEFINEDINT;
        /// <summary>
        /// The per-field dirty flags decide which columns appear in the statements built by
        /// CreateInsert and CreateUpdate.
        /// </summary>
        private bool VendorIdDirty = false;
        private string _VendorName = Constants.UNDEFINEDSTRING;
        private string _VendorName_ORIG = Constants.UNDEFINEDSTRING;
        private bool VendorNameDirty = false;
        /// <summary>
        /// A null value here is written to SQL as a null in both insert and update.
        /// </summary>
        private int? _NSBLVendorId = null;
        private int? _NSBLVendorId_ORIG = null;
        private bool NSBLVendorIdDirty = false;
        private bool _IsActive;
        private bool _IsActive_ORIG;
        private bool IsActiveDirty = false;

        /// <summary>
        /// This is the shared change flag, raised by every setter. CreateUpdate returns an empty
        /// string while it is false.
        /// </summary>
        private bool dirty = false;
        private bool markForDelete = false;
        /// <summary>
        /// This is the handle used by the parameterless Insert, Update, InsertOrUpdate and Delete
        /// overloads.
        /// </summary>
        private Database mySQLObject = null;
        #endregion

        #region properties
        /// <summary>
        /// This matches the literal 50 passed to Left in the VendorName setter.
        /// </summary>
        public static readonly int VendorNameMaxLength = 50;

        private bool Dirty
        {
            get { return dirty; }
        }
        private bool MarkForDelete
        {
            get { return markForDelete; }
            set { markForDelete = value; }
        }
        public int VendorId
        {
            get { return this._VendorId; }
            // Setters mark the field dirty even when the new value equals the old one, so
            // assigning an unchanged value still puts the column in the next INSERT or UPDATE.
            set { this._VendorId = value; dirty = true; VendorIdDirty = true; }
        }
        public string VendorName
        {
            get { return this._VendorName; }
            // The stored value is the result of Left(value, 50), not the raw argument.
            set { this._VendorName = CommonLibrary.StringExtention.Left(value, 50); dirty = true; VendorNameDirty = true; }
        }
        public int? NSBLVendorId
        {
            get { return this._NSBLVendorId; }
            set { this._NSBLVendorId = value; dirty = true; NSBLVendorIdDirty = true; }
        }
        public bool IsActive
        {
            get { return this._IsActive; }
            set { this._IsActive = value; dirty = true; IsActiveDirty = true; }
        }
        #endregion

        #region functions
        /// <summary>
        /// This only restores the in-memory state and clears every flag. Nothing is sent to the
        /// database.
        /// </summary>
        public void ResetRecord()
        {
            this._VendorId = _VendorId_ORIG;
            this.VendorIdDirty = false;
            this._VendorName = _VendorName_ORIG;
            this.VendorNameDirty = false;
            this._NSBLVendorId = _NSBLVendorId_ORIG;
            this.NSBLVendorIdDirty = false;
            this._IsActive = _IsActive_ORIG;
            this.IsActiveDirty = false;
            dirty = false;
            markForDelete = false;
        }

        /// <summary>
        /// Returns a map from each expected column name to the table column that supplies it. When
        /// the table has more than four columns, the method scans for a consecutive run whose names
        /// start with the aliased expected names, in order. For columns [X, VendorId, VendorName,
        /// NSBLVendorId, IsActive], X fails and the scan moves to index 1, where all four match. If
        /// no full run is found, or the table has four columns or fewer, each name simply maps to
        /// its alias or to itself.
        /// </summary>
        public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
        {
            string columnName = "";
            Dictionary<string, string> columnDictionary = new Dictionary<string, string>();
            //ResolvedColumns requires all column names to be present, but if the table has the same number of columns in the exact
            //expected order, we can bypass that check.  This avoids an issue with using the ResolvedColumns check on tables
            //that contain columns from a union of several tables (such as in a left-join).
            if (sourceRow.Table.Columns.Count > ColumnNames.Length)
            {
                int i = 0;
                int j = sourceRow.Table.Columns.Count;
                int k = 0;
                int l = this.ColumnNames.Length;

                while ((i < j) && (k < l))
                {
                    columnName = GetAlias(aliases, this.ColumnNames[k]);

                    // The test is a prefix match, so a column named VendorName1 is accepted for
                    // VendorName.
                    if (sourceRow.Table.Columns[i].ColumnName.StartsWith(columnName))
                    {
                        columnDictionary.Add(ColumnNames[k], sourceRow.Table.Columns[i].ColumnName);
                        i++; k++;
                    }
                    else
                    {
                        // This restarts one column after where the failed run began. For
                        // [VendorId, Foo, VendorId, ...], the mismatch at Foo with k=1 sets i back
                        // to 1, Foo fails again, and the run starting at index 2 is tried.
                        i = i - k + 1; k = 0;
                        columnDictionary.Clear();
                    }
                }

                // The loop can end because the columns ran out partway through a run. A partial
                // match is discarded here so that the fallback mapping applies.
                if (k != ColumnNames.Length)
                {
                    columnDictionary.Clear();
                }
            }

            if (columnDictionary.Count == 0)
            {
                foreach (string columnname in ColumnNames)
                {
                    columnDictionary.Add(columnname, GetAlias(aliases, columnname));
                }
            }

            return columnDictionary;
        }

        /// <summary>
        /// Item1 is the expected column name and Item2 the name to use instead. Array.Find returns
        /// the first exact, case-sensitive match, and a null array or no match leaves the name
        /// unchanged.
        /// </summary>
        public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
        {
            if (aliases != null)
            {
                Tuple<string, string> match = Array.Find(aliases, x => x.Item1 == columnName);
                columnName = match != null ? match.Item2 : columnName;
            }
            return columnName;
        }
        #endregion

        #region Constructors
        public Vendor()
        {
        }
        public Vendor(Database database)
        {
            this.mySQLObject = database;
        }
        /// <summary>
        /// The source's current values become both the current and the original values of the copy,
        /// so the copy starts with no dirty flags even if the source had unsaved edits. The copy
        /// also shares the source's database handle.
        /// </summary>
        public Vendor(Vendor source)
        {
            this._VendorId = source.VendorId; this._VendorId_ORIG = this._VendorId;
            this._VendorName = source.VendorName; this._VendorName_ORIG = this._VendorName;
            this._NSBLVendorId = source.NSBLVendorId; this._NSBLVendorId_ORIG = this._NSBLVendorId;
            this._IsActive = source.IsActive; this._IsActive_ORIG = this._IsActive;
            this.mySQLObject = source.mySQLObject;
        }
        /// <summary>
        /// Loads fields from a row without setting any dirty flag. A field whose resolved column is
        /// absent from the table keeps its default, since Columns[name] yields null there.
        /// NSBLVendorId is read as int?, so a database null becomes null. VendorId, VendorName and
        /// IsActive are read through Field&lt;int&gt;, Field&lt;string&gt; and Field&lt;bool&gt;.
        /// </summary>
        public Vendor(DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string columnName = "";
            Dictionary<string, string> columnDictionary = ResolveColumns(sourceRow, aliases);
            if (columnDictionary != null)
            {
                columnDictionary.TryGetValue("VendorId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._VendorId = sourceRow.Field<int>(columnName);
                }
                this._VendorId_ORIG = this._VendorId;

                columnDictionary.TryGetValue("VendorName", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._VendorName = sourceRow.Field<string>(columnName);
                }
                this._VendorName_ORIG = this._VendorName;

                columnDictionary.TryGetValue("NSBLVendorId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._NSBLVendorId = sourceRow.Field<int?>(columnName);
                }
                this._NSBLVendorId_ORIG = this._NSBLVendorId;

                columnDictionary.TryGetValue("IsActive", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._IsActive = sourceRow.Field<bool>(columnName);
                }
                this._IsActive_ORIG = this._IsActive;
            }
        }
        /// <summary>
        /// This works the same way as the row constructor above, but also stores the database
        /// handle for the parameterless CRUD overloads.
        /// </summary>
        public Vendor(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string columnName = "";
            Dictionary<string, string> columnDictionary = ResolveColumns(sourceRow, aliases);
            if (columnDictionary != null)
            {
                this.mySQLObject = database;

                columnDictionary.TryGetValue("VendorId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._VendorId = sourceRow.Field<int>(columnName);
                }
                this._VendorId_ORIG = this._VendorId;

                columnDictionary.TryGetValue("VendorName", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._VendorName = sourceRow.Field<string>(columnName);
                }
                this._VendorName_ORIG = this._VendorName;

                columnDictionary.TryGetValue("NSBLVendorId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._NSBLVendorId = sourceRow.Field<int?>(columnName);
                }
                this._NSBLVendorId_ORIG = this._NSBLVendorId;

                columnDictionary.TryGetValue("IsActive", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._IsActive = sourceRow.Field<bool>(columnName);
                }
                this._IsActive_ORIG = this._IsActive;
            }
        }
        #endregion

        #region Database CRUD
        #region select
        /// <summary>
        /// The id is formatted into the query text. The method returns null when no row matches, or
        /// else an object built from the first row and bound to this database.
        /// </summary>
        public static Vendor SelectOne(Database database, int VendorId)
        {
            Vendor item = null;
            string whereClause = "SELECT * FROM Vendor WHERE ";
            whereClause += string.Format("VendorId = {0}", VendorId);
            DataTable results = database.ExecuteSelect(whereClause);
            if (results.Rows.Count > 0)
            {
                item = new Vendor(results.Rows[0]);
                item.mySQLObject = database;
            }
            return item;
        }
        /// <summary>
        /// Returns the row holding the largest VendorId, or null when the table is empty.
        /// </summary>
        public static Vendor SelectMax(Database database)
        {
            Vendor item = null;
            string whereClause = "SELECT * FROM Vendor WHERE VendorId = (SELECT MAX(VendorId) FROM Vendor) ";
            DataTable results = database.ExecuteSelect(whereClause);
            if (results.Rows.Count > 0)
            {
                item = new Vendor(results.Rows[0]);
                item.mySQLObject = database;
            }
            return item;
        }
        /// <summary>
        /// The where and orderBy strings are inserted verbatim after the WHERE and ORDER BY
        /// keywords, so callers pass only the conditions. A rowCount above zero adds TOP. For
        /// example, where "IsActive = 1", orderBy "VendorName" and rowCount 10 give "SELECT TOP 10
        /// * FROM Vendor WHERE IsActive = 1 ORDER BY VendorName".
        /// </summary>
        public static List<Vendor> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            List<Vendor> items = new List<Vendor>();
            string whereClause = "";
            if (rowCount > 0)
            {
                if (where.Length > 0)
                {
                    whereClause = string.Format("SELECT TOP {0} * FROM Vendor WHERE {1}", rowCount, where);
                }
                else
                {
                    whereClause = string.Format("SELECT TOP {0} * FROM Vendor", rowCount);
                }
            }
            else if (where.Length > 0)
            {
                whereClause = string.Format("SELECT * FROM Vendor WHERE {0}", where);
            }
            else
            {
                whereClause = string.Format("SELECT * FROM Vendor");
            }

            if (orderBy.Length > 0)
            {
                whereClause += string.Format(" ORDER BY {0}", orderBy);
            }

            DataTable results = database.ExecuteSelect(whereClause);
            foreach (DataRow row in results.Rows)
            {
                Vendor item = new Vendor(row);
                item.mySQLObject = database;
                items.Add(item);
            }
            return items;
        }
        /// <summary>
        /// The result is keyed by VendorId, and ToDictionary throws if two returned rows share a
        /// VendorId.
        /// </summary>
        public static Dictionary<int, Vendor> SelectManyDictionary(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            List<Vendor> items = Vendor.SelectMany(database, where, orderBy, rowCount);
            return items.ToDictionary(z => z.VendorId, z => z);
        }
        #endregion

        #region insert
        /// <summary>
        /// Only the dirty columns are listed. Setting VendorName to "A'B" and IsActive to true
        /// yields "INSERT INTO Vendor(VendorName,IsActive) VALUES ('A''B',1)".
        /// </summary>
        public String CreateInsert()
        {
            string sql = "INSERT INTO Vendor";
            string cols = "(";
            string vals = " VALUES (";
            string delimiter = "";
            // VendorId is sent only if it was assigned explicitly, leaving the key to the database
            // otherwise. InsertOrUpdate reads it back from the identity result.
            if (this.VendorIdDirty)
            {
                cols += string.Format("{0}VendorId", delimiter);
                vals += string.Format("{0}{1}", delimiter, this._VendorId);
                delimiter = ",";
            }

            if (this.VendorNameDirty)
            {
                cols += string.Format("{0}VendorName", delimiter);
                string valstr = this.VendorName;
                valstr = valstr.Replace("'", "''");
                vals += string.Format("{0}'{1}'", delimiter, valstr);
                delimiter = ",";
            }

            if (this.NSBLVendorIdDirty)
            {
                cols += string.Format("{0}NSBLVendorId", delimiter);
                if(_NSBLVendorId.HasValue == false)
                {
                    vals += string.Format("{0}null", delimiter);
                }
                else
                {
                    vals += string.Format("{0}{1}", delimiter, this._NSBLVendorId);
                }
                delimiter = ",";
            }

            if (this.IsActiveDirty)
            {
                cols += string.Format("{0}IsActive", delimiter);
                // Booleans are written as 1 or 0.
                vals += string.Format("{0}{1}", delimiter, ((this._IsActive) ? (1) : (0)));
                delimiter = ",";
            }

            sql += cols + ")";
            sql += vals + ")";
            // The delimiter is non-empty only if at least one column was added, so a record with
            // no dirty fields yields an empty string.
            return delimiter.Length > 0 ? sql : "";
        }
        /// <summary>
        /// Returns null when there is nothing to insert. When the database reports affected rows,
        /// the flags are cleared and the current values become the originals. VendorId is not
        /// refreshed from the generated identity here.
        /// </summary>
        public InsertResults Insert(Database database)
        {
            InsertResults results = null;
            string sql = CreateInsert();
            if (sql.Length > 0)
            {
                results = database.ExecuteInsert(sql);
                if (results != null && results.RowCount > 0)
                {
                    dirty = false;
                    this.VendorIdDirty = false;
                    this.VendorNameDirty = false;
                    this.NSBLVendorIdDirty = false;
                    this.IsActiveDirty = false;
                    this._VendorId_ORIG = this._VendorId;
                    this._VendorName_ORIG = this._VendorName;
                    this._NSBLVendorId_ORIG = this._NSBLVendorId;
                    this._IsActive_ORIG = this._IsActive;
                }
            }
            return results;
        }
        /// <summary>
        /// This throws when no database handle was stored by a constructor or a Select method.
        /// </summary>
        public InsertResults Insert()
        {
            InsertResults results = null;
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
        #endregion

        #region update
        /// <summary>
        /// The shared dirty flag is cleared first and raised again by each dirty field, so a call
        /// with no field marked returns an empty string and leaves dirty false. Otherwise dirty
        /// stays true until Update succeeds.
        /// </summary>
        public String CreateUpdate()
        {
            string sql = "";
            if (dirty)
            {
                dirty = false;
                string delimiter = "";
                string assignStr = "";
                sql = "UPDATE Vendor SET ";
                if (VendorIdDirty)
                {
                    dirty = true;
                    assignStr = string.Format("{0}VendorId = {1}", delimiter, this._VendorId);
                    delimiter = ",";
                    sql += assignStr;
                }

                if (VendorNameDirty)
                {
                    dirty = true;
                    // A name still equal to Constants.UNDEFINEDSTRING is written as NULL instead
                    // of a quoted string.
                    if(this._VendorName == Constants.UNDEFINEDSTRING)
                    {
                        assignStr = string.Format("{0}VendorName = NULL", delimiter, this._VendorName);
                    }
                    else
                    { 
                        string valstr = this.VendorName;
                        valstr = valstr.Replace("'", "''");
                        assignStr = string.Format("{0}VendorName = '{1}'", delimiter, valstr);
                    }
                    delimiter = ",";
                    sql += assignStr;
                }

                if (NSBLVendorIdDirty)
                {
                    dirty = true;
                    if(_NSBLVendorId.HasValue == false)
                    {
                        assignStr = string.Format("{0}NSBLVendorId = NULL", delimiter, this._NSBLVendorId);
                    }
                    else
                    {
                        assignStr = string.Format("{0}NSBLVendorId = {1}", delimiter, this._NSBLVendorId);
                    }
                    delimiter = ",";
                    sql += assignStr;
                }

                if (this.IsActiveDirty)
                {
                    dirty = true;
                    assignStr = string.Format("{0}IsActive = {1}", delimiter, (this._IsActive) ? (1) : (0));
                    delimiter = ",";
                    sql += assignStr;
                }
                sql += " WHERE ";
                // The row is found by its original key unless that key was never set. For a record
                // loaded with VendorId 7 and then set to 9, this yields "UPDATE Vendor SET
                // VendorId = 9 WHERE VendorId = 7".
                assignStr = string.Format("VendorId = {0}", this._VendorId_ORIG != Constants.UNDEFINEDINT ? this._VendorId_ORIG : this._VendorId);
                sql += assignStr;
            }
            if (dirty == false)
            {
                sql = "";
            }
            return sql;
        }
        /// <summary>
        /// This returns true without touching the database when CreateUpdate has nothing to write.
        /// Otherwise it is true only if rows were affected, and in that case the flags are cleared
        /// and the originals updated.
        /// </summary>
        public bool Update(Database database)
        {
            bool bSuccess = true;
            string sql = CreateUpdate();
            if (sql.Length > 0)
            {
                bSuccess = (database.ExecuteUpdate(sql) > 0);
                if (bSuccess)
                {
                    dirty = false;
                    this.VendorIdDirty = false;
                    this.VendorNameDirty = false;
                    this.NSBLVendorIdDirty = false;
                    this.IsActiveDirty = false;
                    this._VendorId_ORIG = this._VendorId;
                    this._VendorName_ORIG = this._VendorName;
                    this._NSBLVendorId_ORIG = this._NSBLVendorId;
                    this._IsActive_ORIG = this._IsActive;
                }
            }
            return bSuccess;
        }
        public bool Update()
        {
            bool bSuccess = false;
            if (this.mySQLObject != null)
            {
                bSuccess = Update(this.mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return bSuccess;
        }
        /// <summary>
        /// Changes are found by comparing current values with the originals rather than by the
        /// dirty flags. The where text follows a single space, so it must include the WHERE keyword
        /// itself, unlike SelectMany and the static Delete. This returns true without executing
        /// when nothing differs, and it never clears flags or updates the originals.
        /// </summary>
        public bool Update(Database database, string where)
        {
            bool bSuccess = true;
            string delimiter = "";
            string assignStr = "";
            string sql = "UPDATE Vendor SET ";

            if (this._VendorId != this._VendorId_ORIG)
            {
                assignStr = string.Format("{0}VendorId = {1}", delimiter, this._VendorId);
                delimiter = ",";
                sql += assignStr;
            }

            if (this._VendorName != this._VendorName_ORIG)
            {
                string valstr = this.VendorName;
                valstr = valstr.Replace("'", "''");
                assignStr = string.Format("{0}VendorName = '{1}'", delimiter, valstr);
                delimiter = ",";
                sql += assignStr;
            }

            // Comparing two int? values is false only when both are null or both hold the same
            // value.
            if (this._NSBLVendorId != this._NSBLVendorId_ORIG)
            {
                if (_NSBLVendorId.HasValue == false)
                {
                    assignStr = string.Format("{0}NSBLVendorId = NULL", delimiter);
                }
                else
                {
                    assignStr = string.Format("{0}NSBLVendorId = {1}", delimiter, this._NSBLVendorId);
                }
                delimiter = ",";
                sql += assignStr;
            }

            if (this._IsActive != this._IsActive_ORIG)
            {
                assignStr = string.Format("{0}IsActive = {1}", delimiter, ((this._IsActive) ? (1) : (0)));
                delimiter = ",";
                sql += assignStr;
            }
            sql += " ";
            sql += where;

            if (delimiter.Length > 0)
            {
                bSuccess = (database.ExecuteUpdate(sql) > 0);
            }
            return bSuccess;
        }

        #endregion

        #region upsert
        /// <summary>
        /// Decides between insert and update by counting rows with the current VendorId. When the
        /// count is zero, or no result row comes back, the record is inserted and a valid identity
        /// is copied into both VendorId and its original. Otherwise Update runs, matching the row
        /// by the original key, and its outcome is reported as InsertResults with a row count of 1
        /// or 0.
        /// </summary>
        public InsertResults InsertOrUpdate(Database database)
        {
            InsertResults results = null;
            bool insert = true;
            string sql = string.Format("SELECT COUNT(*) FROM Vendor ");
            sql += " WHERE ";
            sql += string.Format(string.Format("VendorId = {0} ", this.VendorId));

            DataTable dt = database.ExecuteSelect(sql);
            if (dt.Rows.Count > 0)
            {
                insert = (Convert.ToInt32(dt.Rows[0][0]) == 0);
            }

            if (insert)
            {
                results = Insert(database);
                if (results != null && results.IdentityValid())
                {
                    this._VendorId = results.Identity32.Value;
                    this._VendorId_ORIG = this._VendorId;
                }
                if (results != null && results.RowCount > 0)
                {
                    dirty = false;
                }
            }
            else
            {
                if (Update(database))
                {
                    results = new InsertResults(1, null);
                    dirty = false;
                }
                else
                {
                    results = new InsertResults(0, null);
                }

            }
            return results;
        }
        /// <summary>
        /// This delegates to InsertOrUpdate with the stored handle and throws if none was stored.
        /// </summary>
        public InsertResults InsertOrUpdate()
        {
            InsertResults results = null;
            if (this.mySQLObject != null)
            {
                results = InsertOrUpdate(this.mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return results;
        }
        #endregion

        #region delete
        /// <summary>
        /// The row is chosen by the original key when one exists, otherwise by the current
        /// VendorId, so the statement is never empty.
        /// </summary>
        public String CreateDelete()
        {
            string sql = "DELETE FROM Vendor ";
            string assignStr = "";
            sql += " WHERE ";
            assignStr = string.Format("VendorId = {0}", this._VendorId_ORIG != Constants.UNDEFINEDINT ? this._VendorId_ORIG : this._VendorId);
            sql += assignStr;
            return sql;
        }
        /// <summary>
        /// This is true only if the database reports deleted rows. The object's fields and flags
        /// are left as they were.
        /// </summary>
        public bool Delete(Database database)
        {
            bool bSuccess = true;
            string sql = CreateDelete();
            if (sql.Length > 0)
            {
                bSuccess = (database.ExecuteDelete(sql) > 0);
            }
            return bSuccess;
        }
        public bool Delete()
        {
            bool bSuccess = false;
            if (this.mySQLObject != null)
            {
                bSuccess = this.Delete(this.mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return bSuccess;
        }
        /// <summary>
        /// The where text is a bare condition, because the WHERE keyword is already supplied. It is
        /// inserted verbatim and can match many rows.
        /// </summary>
        public static bool Delete(Database database, string where)
        {
            bool bSuccess = true;
            string sql = string.Format("DELETE FROM Vendor WHERE {0}", where);
            if (sql.Length > 0)
            {
                bSuccess = (database.ExecuteDelete(sql) > 0);
            }
            return bSuccess;
        }
        /// <summary>
        /// This runs the static Delete with the stored handle and throws if none was stored.
        /// </summary>
        public bool Delete(string where)
        {
            bool bSuccess = false;
            if (this.mySQLObject != null)
            {
                bSuccess = Vendor.Delete(this.mySQLObject, where);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return bSuccess;
        }
        #endregion
        #endregion
    }
}
