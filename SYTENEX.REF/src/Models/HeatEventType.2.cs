using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CommonLibrary;
using CommonLibrary.Database;

namespace SYTENEX.REF.Models
{
    public class HeatEventType
    {
        #region member variables

        private bool dirty = false;
        private bool markForDelete = false;
        private bool Dirty { get { return dirty; } }
        private bool MarkForDelete { get { return markForDelete; } set { markForDelete = value; } }

        /// <summary>
        /// Field order matters to ResolveColumns, which expects matching columns to appear in this
        /// sequence.
        /// </summary>
        private string[] ColumnNames = {
			"HeatEventTypeId",
			"HeatEventTypeName",
			"IsRelevantToQuality"
			};

        private Database mySQLObject;
        public static readonly int HeatEventTypeNameMaxLength = 50;

        #endregion

        #region Properties

        private bool HeatEventTypeIdDirty = false;
        private bool HeatEventTypeNameDirty = false;
        private bool IsRelevantToQualityDirty = false;

        #region HeatEventTypeId

        /// <summary>
        /// Undefined sentinel until the id is loaded or set. An insert without setting it leaves
        /// the id column out and lets the database assign it.
        /// </summary>
        private int _HeatEventTypeId = Constants.UNDEFINEDINT;
        private int _HeatEventTypeId_ORIG = Constants.UNDEFINEDINT;

        public int HeatEventTypeId
        {
            get
            {
                return _HeatEventTypeId;
            }
            set
            {
                _HeatEventTypeId = value;
                dirty = true;
                HeatEventTypeIdDirty = true;
            }
        }

        #endregion

        #region HeatEventTypeName

        private string _HeatEventTypeName = Constants.UNDEFINEDSTRING;
        private string _HeatEventTypeName_ORIG = Constants.UNDEFINEDSTRING;

        public string HeatEventTypeName
        {
            get
            {
                return _HeatEventTypeName;
            }
            set
            {
                // The value is cut to 50 characters, matching HeatEventTypeNameMaxLength. Setting
                // any property marks both the object and that column dirty, even when the value is
                // unchanged.
                _HeatEventTypeName = StringExtention.Left(value, 50);
                dirty = true;
                HeatEventTypeNameDirty = true;
            }
        }

        #endregion

        #region IsRelevantToQuality

        private bool _IsRelevantToQuality = false;
        private bool _IsRelevantToQuality_ORIG = false;

        public bool IsRelevantToQuality
        {
            get
            {
                return _IsRelevantToQuality;
            }
            set
            {
                _IsRelevantToQuality = value;
                dirty = true;
                IsRelevantToQualityDirty = true;
            }
        }


        #endregion

        /// <summary>
        /// Reset all values to their original values
        /// </summary>
        public void ResetRecord()
        {
            // Restores the values last loaded or saved and clears every dirty
            // and delete flag.
            _HeatEventTypeId = _HeatEventTypeId_ORIG;
            HeatEventTypeIdDirty = false;
            _HeatEventTypeName = _HeatEventTypeName_ORIG;
            HeatEventTypeNameDirty = false;
            _IsRelevantToQuality = _IsRelevantToQuality_ORIG;
            IsRelevantToQualityDirty = false;
            dirty = false;
            markForDelete = false;
        }

        #endregion

        #region constructors

        public HeatEventType() { }

        public HeatEventType(Database database)
        {
            this.mySQLObject = database;
        }

        /// <summary>
        /// Copy constructor
        /// NOTE: Only copies data members (does not copy calculated fields)
        /// </summary>
        /// <param name="source">The source object to copy from</param>
        public HeatEventType(HeatEventType source)
        {
            // The originals are set to the copied current values, and the dirty flags stay false,
            // so the copy starts clean even if the source had pending changes.
            this._HeatEventTypeId = source.HeatEventTypeId;
            this._HeatEventTypeId_ORIG = _HeatEventTypeId;

            this._HeatEventTypeName = source.HeatEventTypeName;
            this._HeatEventTypeName_ORIG = _HeatEventTypeName;

            this._IsRelevantToQuality = source.IsRelevantToQuality;
            this._IsRelevantToQuality_ORIG = _IsRelevantToQuality;
            this.mySQLObject = source.mySQLObject;
        }

        public HeatEventType(DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string columnName = "";
            Dictionary<string, string> colMap = ResolveColumns(sourceRow, aliases);
            if (colMap != null)
            {
                if (colMap.TryGetValue("HeatEventTypeId", out columnName))
                {
                    // A column missing from the table leaves the field at its default. Field<int>
                    // and Field<bool> throw on a DBNull value, while Field<string> yields null.
                    if (sourceRow.Table.Columns[columnName] != null) _HeatEventTypeId = sourceRow.Field<int>(columnName);
                }
                // The originals are taken after loading and no dirty flags are set, so a freshly
                // loaded object is clean.
                _HeatEventTypeId_ORIG = _HeatEventTypeId;

                if (colMap.TryGetValue("HeatEventTypeName", out columnName))
                {
                    if (sourceRow.Table.Columns[columnName] != null) _HeatEventTypeName = sourceRow.Field<string>(columnName);
                }
                _HeatEventTypeName_ORIG = _HeatEventTypeName;

                if (colMap.TryGetValue("IsRelevantToQuality", out columnName))
                {
                    if (sourceRow.Table.Columns[columnName] != null) _IsRelevantToQuality = sourceRow.Field<bool>(columnName);
                }
                _IsRelevantToQuality_ORIG = _IsRelevantToQuality;
            }
        }

        /// <summary>
        /// Instantiation constructor that sets the Database object and populates from database record.
        /// </summary>
        /// <param name="database">Database object</param>
        /// <param name="sourceRow">The datrow to pull from</param>
        public HeatEventType(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string columnName = "";
            Dictionary<string, string> colMap = ResolveColumns(sourceRow, aliases);
            // When colMap is null, the database reference is not stored either.
            if (colMap != null)
            {
                mySQLObject = database;
                if (colMap.TryGetValue("HeatEventTypeId", out columnName))
                {
                    if (sourceRow.Table.Columns[columnName] != null) _HeatEventTypeId = sourceRow.Field<int>(columnName);
                }
                _HeatEventTypeId_ORIG = _HeatEventTypeId;

                if (colMap.TryGetValue("HeatEventTypeName", out columnName))
                {
                    if (sourceRow.Table.Columns[columnName] != null) _HeatEventTypeName = sourceRow.Field<string>(columnName);
                }
                _HeatEventTypeName_ORIG = _HeatEventTypeName;

                if (colMap.TryGetValue("IsRelevantToQuality", out columnName))
                {
                    if (sourceRow.Table.Columns[columnName] != null) _IsRelevantToQuality = sourceRow.Field<bool>(columnName);
                }
                _IsRelevantToQuality_ORIG = _IsRelevantToQuality;
            }
        }

        #endregion



        #region static select methods

        /// <summary>
        /// Retrieve a single record from the DataBase based on the passed in database parameter and primary key.
        /// </summary>
        /// <param name="database">Database object for database connection</param>
        /// <param name="HeatEventTypeId">Primary key of the record to retrieve</param>
        /// <returns>New HeatEventType object if the record is found; null if not</returns>
        public static HeatEventType SelectOne(Database database, int HeatEventTypeId)
        {
            HeatEventType returnObject = null;
            string sqlString = "SELECT * FROM HeatEventType WHERE ";
            // The id is an int formatted into the text, so no quoting is needed.
            sqlString += String.Format("HeatEventTypeId = {0}", HeatEventTypeId);
            DataTable dataTable = database.ExecuteSelect(sqlString);
            if (dataTable.Rows.Count > 0)
            {
                // The row constructor used here leaves mySQLObject unset, so it is assigned
                // afterwards to let the parameterless Insert, Update and Delete methods work.
                returnObject = new HeatEventType(dataTable.Rows[0]);
                returnObject.mySQLObject = database;
            }
            return returnObject;
        }

        /// <summary>
        /// Gets the HeatEventType with the highest primary key from the SQL database, if any
        /// </summary>
        /// <param name="database">Database object for database connection</param>
        /// <returns>New HeatEventType object if the record is found; null if not</returns>
        public static HeatEventType SelectMax(Database database)
        {
            HeatEventType returnObject = null;
            string sqlString = "SELECT * FROM HeatEventType WHERE HeatEventTypeId = (SELECT MAX(HeatEventTypeId) FROM HeatEventType) ";
            DataTable dataTable = database.ExecuteSelect(sqlString);
            if (dataTable.Rows.Count > 0)
            {
                returnObject = new HeatEventType(dataTable.Rows[0]);
                returnObject.mySQLObject = database;
            }
            return returnObject;
        }

        /// <summary>
        /// Instantiate a collection of HeatEventType objects; use where claue to filter records if needed
        /// </summary>
        /// <param name="database">Database object for database connection</param>
        /// <param name="where">Where clause to filter records; leave empty when not required</param>
        /// <param name="orderBy">Order by clause to sort records; leave empty when not required</param>
        /// <param name="rowCount"> Top X; leave zero for all</param>
        /// <returns>Collection of HeatEventType objects found</returns>
        public static List<HeatEventType> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            List<HeatEventType> collection = new List<HeatEventType>();

            string sqlString = "";
            // A rowCount of zero or less omits TOP. A non-empty where is placed after WHERE
            // unescaped, and orderBy is appended after ORDER BY as given.
            if (rowCount > 0)
            {
                if (where.Length > 0)
                {
                    sqlString = String.Format("SELECT TOP {0} * FROM HeatEventType WHERE {1}", rowCount, where);
                }
                else
                {
                    sqlString = String.Format("SELECT TOP {0} * FROM HeatEventType", rowCount);
                }
            }
            else
            {
                if (where.Length > 0)
                {
                    sqlString = String.Format("SELECT * FROM HeatEventType WHERE {0}", where);
                }
                else
                {
                    sqlString = String.Format("SELECT * FROM HeatEventType");
                }
            }

            if (orderBy.Length > 0)
            {
                sqlString += String.Format(" ORDER BY {0}", orderBy);
            }

            DataTable dataTable = database.ExecuteSelect(sqlString);
            foreach (DataRow dr in dataTable.Rows)
            {
                HeatEventType tempOject = new HeatEventType(dr);
                tempOject.mySQLObject = database;
                collection.Add(tempOject);
            }
            return collection;
        }

        /// <summary>
        /// Instantiate a collection of HeatEventType objects; use where claue to filter records if needed
        /// </summary>
        /// <param name="database">Database object for database connection</param>
        /// <param name="where">Where clause to filter records; leave empty when not required</param>
        /// <param name="orderBy">Order by clause to sort records; leave empty when not required</param>
        /// <param name="rowCount"> Top X; leave zero for all</param>
        /// <returns>Collection of HeatEventType objects found, will be empty when none are found</returns>
        public static Dictionary<int, HeatEventType> SelectManyDictionary(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            List<HeatEventType> collection = SelectMany(database, where, orderBy, rowCount);
            // ToDictionary throws if two selected rows share an HeatEventTypeId.
            Dictionary<int, HeatEventType> dictionaryCollection = collection.ToDictionary(z => z.HeatEventTypeId, z => z);
            return dictionaryCollection;
        }
        #endregion


        #region CreateInsert

        /// <summary>
        /// Builds the insert statement to save the current record to the Database
        /// </summary>
        /// <returns>string of the insert statement containing only the dirty columns</returns>
        public string CreateInsert()
        {
            // Lists only the columns whose dirty flag is set, in the order id, name, flag. With no
            // dirty column the result is "INSERT INTO HeatEventType() VALUES ()", which is not
            // empty, so Insert still sends it.
            string sqlString = "INSERT INTO HeatEventType";
            string columnString = "(";
            string valueString = " VALUES (";
            string columnSeparator = "";

            if (HeatEventTypeIdDirty)
            {
                columnString += String.Format("{0}HeatEventTypeId", columnSeparator);
                valueString += String.Format("{0}{1}", columnSeparator, _HeatEventTypeId);
                columnSeparator = ",";
            }

            if (HeatEventTypeNameDirty)
            {
                columnString += String.Format("{0}HeatEventTypeName", columnSeparator);
                string tempString = this.HeatEventTypeName;
                // Doubling single quotes keeps a name such as O'Brien inside the string literal,
                // giving 'O''Brien'.
                tempString = tempString?.Replace("'", "''");
                valueString += tempString == null ? String.Format("{0}null", columnSeparator) : String.Format("{0}'{1}'", columnSeparator, tempString);
                columnSeparator = ",";
            }

            if (IsRelevantToQualityDirty)
            {
                columnString += String.Format("{0}IsRelevantToQuality", columnSeparator);
                // The bit column gets 1 or 0, since the bool is not formatted as True or False.
                valueString += String.Format("{0}{1}", columnSeparator, _IsRelevantToQuality ? 1 : 0);
                columnSeparator = ",";
            }

            sqlString += columnString + ")";
            sqlString += valueString + ")";

            return columnSeparator.Length > 0 ? sqlString : "";
        }

        #endregion

        #region Insert

        /// <summary>
        /// Saves the current object to the database
        /// </summary>
        /// <param name="database">Database object for database connection</param>
        /// <returns>InsertResults object with results of the insert</returns>
        public InsertResults Insert(Database database)
        {
            InsertResults results = null;
            string sqlString = CreateInsert();

            if (sqlString.Length > 0)
            {
                results = database.ExecuteInsert(sqlString);
                if (results != null)
                {
                    // The dirty flags are cleared only when a row was written, so a failed insert
                    // can be retried with the same columns.
                    if (results.RowCount > 0)
                    {
                        dirty = false;
                        HeatEventTypeIdDirty = false;
                        HeatEventTypeNameDirty = false;
                        IsRelevantToQualityDirty = false;
                        _HeatEventTypeId_ORIG = _HeatEventTypeId;
                        _HeatEventTypeName_ORIG = _HeatEventTypeName;
                        _IsRelevantToQuality_ORIG = _IsRelevantToQuality;
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// Saves the current object to the database (if the mySQLObject is set to something)
        /// USAGE: Instantiate object with database connection using the "HeatEventType(databaseObject)" constructor
        /// </summary>
        /// <returns>InsertResults object with results of the insert</returns>
        public InsertResults Insert()
        {
            InsertResults results = null;
            if (mySQLObject != null)
            {
                results = Insert(mySQLObject);
            }
            else
            {
                // The parameterless overloads require a database set through a constructor or a
                // select method. Otherwise they throw.
                throw new System.Exception(@"SQLObject is null");
            }
            return results;
        }

        #endregion

        #region CreateUpdate

        /// <summary>
        /// Builds the update command for the current object
        /// </summary>
        /// <returns>Update command as a string; empty string if no data members are dirty</returns>
        public string CreateUpdate()
        {
            string sqlString = "";

            if (dirty)
            {
                // Cleared here so that an object marked dirty with no per-column flag set yields
                // an empty string. Any dirty column sets it again below.
                dirty = false; // set again below when any column is dirty
                string columnSeparator = "";
                string columnString = "";
                sqlString = "UPDATE HeatEventType SET ";

                if (HeatEventTypeIdDirty)
                {
                    dirty = true;
                    columnString = String.Format("{0}HeatEventTypeId = {1}", columnSeparator, _HeatEventTypeId);
                    columnSeparator = ",";
                    sqlString += columnString;
                }

                if (HeatEventTypeNameDirty)
                {
                    dirty = true;
                    // The undefined-string sentinel is written as SQL NULL, not as a literal. The
                    // insert and the where-based Update do not make this distinction.
                    if (_HeatEventTypeName == Constants.UNDEFINEDSTRING)
                    {
                        columnString = String.Format("{0}HeatEventTypeName = NULL", columnSeparator, _HeatEventTypeName);
                    }
                    else
                    {
                        string tempString = this.HeatEventTypeName;
                        tempString = tempString?.Replace("'", "''");
                        columnString = tempString == null ? String.Format("{0}HeatEventTypeName = NULL", columnSeparator) : String.Format("{0}HeatEventTypeName = '{1}'", columnSeparator, tempString);
                    }
                    columnSeparator = ",";
                    sqlString += columnString;
                }

                if (IsRelevantToQualityDirty)
                {
                    dirty = true;
                    columnString = String.Format("{0}IsRelevantToQuality = {1}", columnSeparator, _IsRelevantToQuality == true ? 1 : 0);
                    columnSeparator = ",";
                    sqlString += columnString;
                }

                sqlString += " WHERE ";
                // Keys on the loaded id value, so a changed id still updates the loaded row.
                columnString = String.Format("HeatEventTypeId = {0}", _HeatEventTypeId_ORIG != Constants.UNDEFINEDINT ? _HeatEventTypeId_ORIG : _HeatEventTypeId);
                sqlString += columnString;
            }
            // Reached both when nothing was dirty on entry and when no column flag was set. Either
            // way the result is empty, and Update treats that as success with nothing sent.
            if (!dirty)
            {
                sqlString = "";
            }
            return sqlString;
        }

        #endregion

        #region Update


        /// <summary>
        /// Commits the updates the data to the database only for record that are dirty (been updated)
        /// </summary>
        /// <param name="database">Database object for connection</param>
        /// <returns>true when updated; false when update failed</returns>
        public bool Update(Database database)
        {
            bool results = true;
            string sqlString = CreateUpdate();

            if (sqlString.Length > 0)
            {
                // Any positive affected row count counts as success. The flags stay set on
                // failure, so a later call rebuilds the same statement.
                results = (database.ExecuteUpdate(sqlString) > 0);
                if (results == true)
                {
                    dirty = false;
                    HeatEventTypeIdDirty = false;
                    HeatEventTypeNameDirty = false;
                    IsRelevantToQualityDirty = false;
                    _HeatEventTypeId_ORIG = _HeatEventTypeId;
                    _HeatEventTypeName_ORIG = _HeatEventTypeName;
                    _IsRelevantToQuality_ORIG = _IsRelevantToQuality;
                }
            }
            return results;
        }

        /// <summary>
        /// Commits the updates the data to the database (when  the mySQLObject is set to something)
        /// ONLY updates when a record is dirty
        /// USAGE: Instantiate object with database connection using the "HeatEventType(databaseObject)" constructor
        /// </summary>
        /// <returns>true when updated; false when update failed</returns>
        public bool Update()
        {
            bool results = false;
            if (mySQLObject != null)
            {
                results = Update(mySQLObject);
            }
            else
            {
                throw new System.Exception(@"SQLObject is null");
            }
            return results;
        }

        /// <summary>
        /// Updates the records in the SQL database selected by the where clause (empty updates all - USE WITH CAUTION!) based on the changed data in the current object.
        /// </summary>
        /// <param name="database">Database object for database connection</param>
        /// <param name="where">Where clause (including the WHERE keyword) to filter records; leave empty if no where clause is required</param>
        /// <returns>true when updated; false when update failed</returns>
        public bool Update(Database database, string where)
        {
            bool results = true;
            string columnSeparator = "";
            string columnString = "";
            string sqlString = "UPDATE HeatEventType SET ";

            // This overload compares against the loaded originals instead of the dirty flags, and
            // it never clears flags or originals. If nothing differs, nothing is sent and true is
            // returned.
            if (_HeatEventTypeId != _HeatEventTypeId_ORIG)
            {
                columnString = String.Format("{0}HeatEventTypeId = {1}", columnSeparator, _HeatEventTypeId);
                columnSeparator = ",";
                sqlString += columnString;
            }

            if (_HeatEventTypeName != _HeatEventTypeName_ORIG)
            {
                string tempString = this.HeatEventTypeName;
                tempString = tempString?.Replace("'", "''");
                columnString = tempString == null ? String.Format("{0}HeatEventTypeName = NULL", columnSeparator) : String.Format("{0}HeatEventTypeName = '{1}'", columnSeparator, tempString);
                columnSeparator = ",";
                sqlString += columnString;
            }

            if (_IsRelevantToQuality != _IsRelevantToQuality_ORIG)
            {
                columnString = String.Format("{0}IsRelevantToQuality = {1}", columnSeparator, _IsRelevantToQuality ? 1 : 0);
                columnSeparator = ",";
                sqlString += columnString;
            }

            sqlString += " ";
            // The where text is appended verbatim after a space, so it must include the WHERE
            // keyword. An empty where updates every row.
            sqlString += where;

            if (columnSeparator.Length > 0)
            {
                results = (database.ExecuteUpdate(sqlString) > 0);
            }
            return results;
        }
        #endregion

        #region InsertOrUpdate

        /// <summary>
        /// Tests the data (by checking primary key) to determine whether to insert or update.
        /// If primary key is filled, checks to see if it exists first that determines which procedure to run (insert or update)
        /// Updates the current object's auto highest primary key as needed when determined
        /// </summary>
        /// <param name="database">Database object for database connection</param>
        /// <returns>InsertResults object with results of the insert or update</returns>
        public InsertResults InsertOrUpdate(Database database)
        {
            InsertResults results = null;
            bool needToInsert = true;

            string sqlString = String.Format("SELECT COUNT(*) FROM HeatEventType ");
            sqlString += " WHERE ";
            sqlString += String.Format(String.Format("HeatEventTypeId = {0} ", this.HeatEventTypeId));
            DataTable dt = database.ExecuteSelect(sqlString);
            if (dt.Rows.Count > 0)
            {
                // A count of zero, or no rows returned, means insert. Otherwise the existing row
                // is updated.
                needToInsert = (Convert.ToInt32(dt.Rows[0][0]) == 0);
            }
            if (needToInsert)
            {
                results = Insert(database);
                // A null result from Insert skips the identity step. On success the new identity
                // replaces the id and becomes its
                // original value, keeping later updates and deletes keyed on it.
                if (results != null && results.IdentityValid())
                {
                    _HeatEventTypeId = results.Identity32.Value;
                    _HeatEventTypeId_ORIG = _HeatEventTypeId;
                }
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
                if (Update(database))
                {
                    // Update returns only a boolean, so it is wrapped in an InsertResults with a
                    // row count of 1 or 0 and no identity.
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
        /// Tests the data (by checking primary key) to determine whether to insert or update (if the mySQLObject is set to something)
        /// Updates the current object's auto highest primary key as needed when determined
        /// USAGE: Instantiate object with database connection using the "HeatEventType(databaseObject)" constructor
        /// </summary>   
        /// <returns>InsertResults object with results of the insert or update</returns>
        public InsertResults InsertOrUpdate()
        {
            InsertResults results = null;
            if (mySQLObject != null)
            {
                results = InsertOrUpdate(mySQLObject);
            }
            else
            {
                throw new System.Exception(@"SQLObject is null");
            }
            return results;
        }
        #endregion

        #region CreateDelete

        /// <summary>
        /// Builds the delete statement for the current object (based on primary key)
        /// </summary>
        /// <returns>Delete command as a string</returns>
        public string CreateDelete()
        {
            // Deletes by the loaded id, even if the id was changed.
            string sqlString = "DELETE FROM HeatEventType ";
            string columnString = "";

            sqlString += " WHERE ";
            columnString = String.Format("HeatEventTypeId = {0}", _HeatEventTypeId_ORIG != Constants.UNDEFINEDINT ? _HeatEventTypeId_ORIG : _HeatEventTypeId);
            sqlString += columnString;

            return sqlString;
        }


        #endregion

        #region Delete

        /// <summary>
        /// Deletes the current object in the database (based on primary key)
        /// </summary>
        /// <param name="database">Database object for the database connection</param>
        /// <returns>true when delete is successful; false when delete fails</returns>
        public bool Delete(Database database)
        {
            bool results = true;
            string sqlString = CreateDelete();

            if (sqlString.Length > 0)
            {
                // A delete that hits no row returns false, and nothing on the object changes
                // either way.
                results = (database.ExecuteDelete(sqlString) > 0);
            }
            return results;
        }

        /// <summary>
        /// Deletes the current object in the database (if the mySQLObject is set to something)
        /// USAGE: Instantiate object with database connection using the "HeatEventType(databaseObject)" constructor
        /// </summary>
        /// <returns>true when delete is successful; false when delete fails</returns>
        public bool Delete()
        {
            bool results = false;
            if (mySQLObject != null)
            {
                results = this.Delete(mySQLObject);
            }
            else
            {
                throw new System.Exception(@"SQLObject is null");
            }
            return results;

        }

        /// <summary>
        /// Deletes one or more records from the database
        /// </summary>
        /// <param name="database">Database object for database connection</param>
        /// <param name="where">where clause to use when deleting - USE WITH CAUTION AS NO WHERE CLAUSE WILL DELETE ALL RECORDS!</param>
        /// <returns>true when delete is successful; false when delete fails</returns>
        public static bool Delete(Database database, string where)
        {
            bool results = true;
            // Unlike the update overload, the WHERE keyword is supplied here, so where must hold
            // only the condition. An empty where gives invalid SQL rather than deleting
            // everything.
            string sqlString = String.Format("DELETE FROM HeatEventType WHERE {0}", where);

            if (sqlString.Length > 0)
            {
                results = (database.ExecuteDelete(sqlString) > 0);
            }
            return results;
        }

        /// <summary>
        /// Deletes one or more records from the database (if the mySQLObject is set to something)
        /// USAGE: Instantiate object with database connection using the "HeatEventType(databaseObject)" constructor
        /// </summary>
        /// <param name="where">where clause to use when deleting - USE WITH CAUTION AS NO WHERE CLAUSE WILL DELETE ALL RECORDS!</param>
        /// <returns>true when delete is successful; false when delete fails</returns>
        public bool Delete(string where)
        {
            bool results = false;
            if (mySQLObject != null)
            {
                results = HeatEventType.Delete(mySQLObject, where);
            }
            else
            {
                throw new System.Exception(@"SQLObject is null");
            }
            return results;
        }

        #endregion

        #region Helpers
        public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
        {
            string foundColumnName = "";
            Dictionary<string, string> results = new Dictionary<string, string>();

            // Sequential matching is used only when the row has more columns than this record has
            // fields, as with a joined select that repeats column names. Otherwise each field maps
            // straight to its name or alias.
            if (sourceRow.Table.Columns.Count > this.ColumnNames.Length)
            {
                // need to deal with multiple copies of the same column in the data row by sequential search
                // find first Column that partial matches our ColumnNames array and on the next loop search after it looking for the next column
                // Example select (without alias for the duplicates)
                // SELECT t1.ID, t2.Mnemonic, t1.ChannelDescription, t2.ShortDescription, t1.MnemonicTemplate, t3.Name,
                // t3.ID, t3.Name, t3.InstrumentTypeClass, t3.TypeClass, t3.SN, t3.Description, t4.ID, t4.Name, 
                // t4.ID, t4.PhysicalLocation, t5.ID, t5.Name, t5.ID, t5.Name, t6.ID, t6.Name 
                // FROM Channel AS t1, Mnemonic AS t2, Instrument AS t3, Location AS t4, Project AS t5, Vehicle AS t6 
                // WHERE t1.MnemonicUID = t2.UID AND t1.Instrument = t3.ID AND t1.Location = t4.ID AND t2.Project = t5.ID 
                // AND t1.Vehicle = t6.ID 
                // AND t1.Vehicle = 11

                int colIndex = 0;
                int matchIndex = 0;
                // Finds the first run of consecutive columns whose names start with ColumnNames in
                // order (after aliasing). A mismatch restarts matching at the first name and drops
                // partial results, retrying the column that broke a partial run.
                while (colIndex < sourceRow.Table.Columns.Count && matchIndex < ColumnNames.Length)
                {
                    foundColumnName = GetAlias(aliases, ColumnNames[matchIndex]);
                    // StartsWith rather than equality, so a prefixed or suffixed duplicate column
                    // name in a joined result still matches.
                    if (sourceRow.Table.Columns[colIndex].ColumnName.StartsWith(foundColumnName))
                    {
                        results.Add(ColumnNames[matchIndex], sourceRow.Table.Columns[colIndex].ColumnName);
                        colIndex++; matchIndex++;
                    }
                    else
                    {
                        if (matchIndex == 0) colIndex++;
                        matchIndex = 0;
                        results.Clear();
                    }
                }
                // A run that ends before every name is matched counts as no match, so the plain
                // name or alias mapping below is used instead.
                if (matchIndex != ColumnNames.Length)
                {
                    results.Clear();
                }
            }

            // Used when there are no extra columns or the sequential search found no full run.
            // Each field maps to its alias, or to its own name when no alias is given.
            if (results.Count == 0)
            {
                foreach (string columnName in ColumnNames)
                {
                    results.Add(columnName, GetAlias(aliases, columnName));
                }
            }
            return results;
        }

        public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
        {
            if (aliases != null)
            {
                // Only the first alias whose Item1 equals the field name applies. Comparison is
                // ordinal and case sensitive.
                var item = Array.Find(aliases, x => x.Item1 == columnName);
                columnName = item != null ? item.Item2 : columnName;
            }
            return columnName;
        }


        #endregion
    }
}
