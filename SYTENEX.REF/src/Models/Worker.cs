/*
 * Maps a Worker row to an object and saves it through a Database object, using SQL built as text.
 * Setters for the name, type and active columns raise per-column flags and a shared flag, which
 * CreateInsert and CreateUpdate read to choose columns. WorkerId carries no flag and serves only
 * as the key. With no original-value fields, UPDATE and DELETE target the current WorkerId, and
 * successful Insert and Update calls clear the flags.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CommonLibrary;
using CommonLibrary.Database;
namespace SYTENEX.REF.Models
{
    /// <summary>
    /// Define a Class object to hold the properties of a Worker
    /// </summary>
    public class Worker
    {
        #region Pubic Properties
        public int WorkerId
        {
            get { return _WorkerId; }
            // Assigning WorkerId raises no flag, and the column is never written. Changing it only
            // redirects Update and Delete to another row.
            set
            {
                _WorkerId = value;
            }
        }

        public string WorkerName
        {
            get { return _WorkerName; }
            set
            {
                // The name passes through Left with WorkerNameMaxLength before it is stored.
                _WorkerName = value.Left(WorkerNameMaxLength);
                dirty = true;
                WorkerNameDirty = true;
            }
        }

        public int WorkerTypeId
        {
            get { return _WorkerTypeId; }
            set
            {
                _WorkerTypeId = value;
                dirty = true;
                WorkerTypeIdDirty = true;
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
        #endregion Properties

        #region Functions
        private bool dirty = false;
        /// <summary>
        /// Used by the parameterless Insert, Update and Delete, which throw when it is null.
        /// </summary>
        private Database? mySQLObject;

        int _WorkerId = Constants.UNDEFINEDINT;
        string _WorkerName = Constants.UNDEFINEDSTRING;
        bool WorkerNameDirty;
        int _WorkerTypeId = Constants.UNDEFINEDINT;
        bool WorkerTypeIdDirty;
        /// <summary>
        /// _IsActive and every flag start false, so a new record that never sets IsActive leaves
        /// that column out of the INSERT.
        /// </summary>
        bool _IsActive;
        bool IsActiveDirty;
        public static readonly int WorkerNameMaxLength = 50;

        /// <summary>
        /// Define a constructor that will accept the MySQLObject
        /// </summary>
        public Worker(Database database)
        {
            // Only the database is stored. Columns keep their defaults, and nothing is flagged
            // until a setter runs.
            this.mySQLObject = database;
        }

        /// <summary>
        /// Define a constructor that will accept a DataRow of the table's columns
        /// </summary>
        public Worker(DataRow sourceRow)
        {
            // Reads fixed column names with no alias support, so a column missing from the row
            // makes Field throw. No flags are raised and no Database is attached, so the record
            // starts clean.
            this._WorkerId = sourceRow.Field<int>("WorkerId");
            this._WorkerName = sourceRow.Field<string>("WorkerName");
            // A NULL WorkerTypeId becomes UNDEFINEDINT instead of throwing.
            this._WorkerTypeId = sourceRow.Field<int?>("WorkerTypeId") ?? Constants.UNDEFINEDINT;
            this._IsActive = sourceRow.Field<bool>("IsActive");
        }

        /// <summary>
        /// Retrieve a Worker based on it's primary key
        /// </summary>
        public static Worker? SelectOne(Database database, int WorkerId)
        {
            // Returns null when no row matches. The Database is attached afterwards because the
            // row constructor takes none.
            Worker? selected = null;
            string selectQuery = "SELECT * FROM Worker WHERE ";
            selectQuery += string.Format("WorkerId = {0}", WorkerId);
            DataTable selectedRows = database.ExecuteSelect(selectQuery);
            if (selectedRows.Rows.Count > 0)
            {
                selected = new Worker(selectedRows.Rows[0]);
                selected.mySQLObject = database;
            }
            return selected;
        }

        /// <summary>
        /// Retrieve a list of Worker records
        /// </summary>
        public static List<Worker> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            // The where and orderBy strings are inserted as raw SQL without their keywords, and a
            // positive rowCount adds TOP. Example: rowCount 5 with where "WorkerTypeId = 2" gives
            // SELECT TOP 5 * FROM Worker WHERE WorkerTypeId = 2.
            List<Worker> selected = new List<Worker>();
            string selectQuery = "";

            if (rowCount > 0)
            {
                if (where.Length > 0) { selectQuery = string.Format("SELECT TOP {0} * FROM Worker WHERE {1}", rowCount, where); }
                else { selectQuery = string.Format("SELECT TOP {0} * FROM Worker", rowCount); }
            }
            else
            {
                if (where.Length > 0) { selectQuery = string.Format("SELECT * FROM Worker WHERE {0}", where); }
                else { selectQuery = string.Format("SELECT * FROM Worker"); }
            }

            if (orderBy.Length > 0)
            {
                selectQuery += string.Format(" ORDER BY {0}", orderBy);
            }

            DataTable selectedRows = database.ExecuteSelect(selectQuery);
            foreach (DataRow selectedRow in selectedRows.Rows)
            {
                Worker selectedObject = new Worker(selectedRow);
                selectedObject.mySQLObject = database;
                selected.Add(selectedObject);
            }

            return selected;
        }

        /// <summary>Retrieve a Dictionary of Worker objects with WorkerId as a key</summary>
        public static Dictionary<int, Worker> SelectManyDictionary(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            // ToDictionary throws if two records share a WorkerId.
            List<Worker> queryList = SelectMany(database, where, orderBy, rowCount);
            return queryList.ToDictionary(z => z.WorkerId, z => z);
        }

        /// <summary>
        /// Build the INSERT statement for this Worker instance
        /// </summary>
        public string CreateInsert()
        {
            // WorkerId is never listed, so the table has to supply the key. Example: WorkerName
            // Sam's with IsActive true gives INSERT INTO Worker(WorkerName,IsActive) VALUES
            // ('Sam''s',1). With no flags set the result is an empty string.
            string insert = "INSERT INTO Worker";
            string columns = "(";
            string parameters = " VALUES (";
            string seperator = "";

            if (WorkerNameDirty)
            {
                columns += string.Format("{0}WorkerName", seperator);
                parameters += WorkerName == null ? string.Format("{0}null", seperator) : string.Format("{0}'{1}'", seperator, WorkerName.Replace("'", "''"));
                seperator = ",";
            }

            if (WorkerTypeIdDirty)
            {
                columns += string.Format("{0}WorkerTypeId", seperator);
                parameters += string.Format("{0}{1}", seperator, _WorkerTypeId);
                seperator = ",";
            }

            if (IsActiveDirty)
            {
                columns += string.Format("{0}IsActive", seperator);
                parameters += string.Format("{0}{1}", seperator, _IsActive ? 1 : 0);
                seperator = ",";
            }

            insert += columns + ")";
            insert += parameters + ")";
            return seperator.Length > 0 ? insert : "";
        }

        /// <summary>
        /// Perform an INSERT on this Worker instance's database; the new WorkerId is kept.
        /// </summary>
        public InsertResults? Insert(Database database)
        {
            // When there is nothing to insert, no call is made and null is returned. On success a
            // valid identity becomes WorkerId, so later Update and Delete target the new row, and
            // all flags are cleared.
            string insert = CreateInsert();
            InsertResults? InsertResults = insert.Length > 0 ? database.ExecuteInsert(insert) : null;
            if (InsertResults != null && InsertResults.RowCount > 0)
            {
                if (InsertResults.IdentityValid())
                    _WorkerId = InsertResults.Identity32.Value;
                dirty = false;
                WorkerNameDirty = false;
                WorkerTypeIdDirty = false;
                IsActiveDirty = false;
            }
            return InsertResults;
        }

        /// <summary>
        /// Throws when no Database was attached.
        /// </summary>
        public InsertResults? Insert()
        {
            if (mySQLObject == null) throw new Exception("SQLObject is null");
            return Insert(mySQLObject);
        }

        /// <summary>
        /// Build the UPDATE statement for this Worker instance
        /// </summary>
        /// <returns>The UPDATE statement, or an empty string when nothing has changed</returns>
        public string CreateUpdate()
        {
            // Returns nothing when no setter has run since the last successful save. The flagged
            // assignments are joined with commas and keyed on the current WorkerId, for example
            // UPDATE Worker SET WorkerTypeId = 3,IsActive = 0 WHERE WorkerId = 12.
            if (!dirty)
                return "";

            List<string> updates = new List<string>();
            if (WorkerNameDirty)
            {
                // Both UNDEFINEDSTRING and null are written as NULL.
                if (_WorkerName == Constants.UNDEFINEDSTRING || _WorkerName == null)
                    updates.Add("WorkerName = NULL");
                else
                    updates.Add(string.Format("WorkerName = '{0}'", WorkerName.Replace("'", "''")));
            }
            if (WorkerTypeIdDirty)
                updates.Add(string.Format("WorkerTypeId = {0}", _WorkerTypeId));
            if (IsActiveDirty)
                updates.Add(string.Format("IsActive = {0}", _IsActive ? 1 : 0));

            if (updates.Count == 0)
                return "";
            return string.Format("UPDATE Worker SET {0} WHERE WorkerId = {1}", string.Join(",", updates), _WorkerId);
        }

        /// <summary>
        /// Perform an UPDATE on this Worker instance's database
        /// </summary>
        /// <returns>true if the update succeeded or nothing needed updating</returns>
        public bool Update(Database database)
        {
            // Reports true when nothing needed writing and false when no row changed. Flags are
            // cleared only on success, so after a failure the same columns are sent again next
            // time.
            bool success = true;
            string update = CreateUpdate();
            if (update.Length > 0)
            {
                if (database.ExecuteUpdate(update) <= 0)
                    success = false;
                else
                {
                    dirty = false;
                    WorkerNameDirty = false;
                    WorkerTypeIdDirty = false;
                    IsActiveDirty = false;
                }
            }
            return success;
        }

        /// <summary>
        /// Throws when no Database was attached.
        /// </summary>
        public bool Update()
        {
            if (mySQLObject == null) throw new Exception("SQLObject is null");
            return Update(mySQLObject);
        }

        /// <summary>
        /// Perform a DELETE on this Worker instance's database
        /// </summary>
        /// <returns>true if any rows were deleted</returns>
        public bool Delete(Database database)
        {
            // Deletes by the current WorkerId and leaves the object's fields and flags as they
            // are.
            return database.ExecuteDelete(string.Format("DELETE FROM Worker WHERE WorkerId = {0}", _WorkerId)) > 0;
        }

        /// <summary>
        /// Throws when no Database was attached.
        /// </summary>
        public bool Delete()
        {
            if (mySQLObject == null) throw new Exception("SQLObject is null");
            return Delete(mySQLObject);
        }
        #endregion Functions

    }//End of class Worker
}//End of namespace
