using CommonLibrary;
using CommonLibrary.Database;

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Serialization;

namespace SYTENEX.REF.Models
{
    /// <summary>
    /// Table name: LocationType
    /// Primary Key: LocationTypeId
    /// </summary>
    public class LocationType
    {
        // Dirty flags
        private bool dirty = false;
        private bool Dirty
        {
            get
            {
                return dirty;
            }
        }

        static public readonly int LocationTypeNameMaxLength = 50;

        #region Members
        private bool markForDelete = false;
        private bool MarkForDelete { get => markForDelete; set => markForDelete = value; }

        private Database mySQLObject = null;

        private string[] ColumnNames = { "LocationTypeId", "LocationTypeName" };

        private int _LocationTypeId = Constants.UNDEFINEDINT;
        private int _LocationTypeId_ORIG = Constants.UNDEFINEDINT;
        private bool LocationTypeIdDirty = false;
        public int LocationTypeId
        {
            get
            {
                return _LocationTypeId;
            }

            set
            {
                _LocationTypeId = value;
                dirty = true;
                LocationTypeIdDirty = true;
            }
        }

        private string _LocationTypeName = Constants.UNDEFINEDSTRING;
        private string _LocationTypeName_ORIG = Constants.UNDEFINEDSTRING;
        private bool LocationTypeNameDirty = false;
        public string LocationTypeName
        {
            get
            {
                return _LocationTypeName;
            }

            set
            {
                _LocationTypeName = value.Left(LocationTypeNameMaxLength);
                dirty = true;
                LocationTypeNameDirty = true;
            }
        }
        #endregion

        #region Record Functions


        public void ResetRecord()
        {
            _LocationTypeId = _LocationTypeId_ORIG;
            LocationTypeIdDirty = false;

            _LocationTypeName = _LocationTypeName_ORIG;
            LocationTypeNameDirty = false;

            dirty = false;
            
            markForDelete = false;
        }

        public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
        {
            string sSourceColumn = "";

            Dictionary<string, string> ret = new Dictionary<string, string>();

            if (sourceRow.Table.Columns.Count > ColumnNames.Length)
            {
                // cursor
                int sourceColIndex = 0;
                int sourceColMax = sourceRow.Table.Columns.Count;
                // target
                int colfoundIndex = 0;
                int colIndexMax = ColumnNames.Length;
                // match columns
                while (sourceColIndex < sourceColMax && colfoundIndex < colIndexMax)
                {
                    sSourceColumn = GetAlias(aliases, ColumnNames[colfoundIndex]);

                    if (sourceRow.Table.Columns[sourceColIndex].ColumnName.StartsWith(sSourceColumn))
                    {
                        ret.Add(ColumnNames[colfoundIndex], sourceRow.Table.Columns[sourceColIndex].ColumnName);
                        sourceColIndex++;
                        colfoundIndex++;
                    }
                    else
                    {
                        if (colfoundIndex == 0) sourceColIndex++;
                        colfoundIndex = 0;
                        ret.Clear();
                    }
                }

                if (colfoundIndex != ColumnNames.Length)
                {
                    ret.Clear();
                }
            }

            if (ret.Count == 0)
            {
                foreach (string sName in ColumnNames)
                {
                    ret.Add(sName, GetAlias(aliases, sName));
                }
            }

            return ret;
        }

        public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
        {
            if (aliases != null)
            {
                Tuple<string, string>? tuple = Array.Find<Tuple<string, string>>(aliases, x => x.Item1 == columnName);
                columnName = tuple != null ? tuple.Item2 : columnName;
            }
            return columnName;
        }

        #endregion

        #region Constructor

        public LocationType()
        {
        }

        public LocationType(Database database)
        {
            mySQLObject = database;
        }

        public LocationType(LocationType source)
        {
            _LocationTypeId = source.LocationTypeId;
            _LocationTypeId_ORIG = _LocationTypeId;

            _LocationTypeName = source.LocationTypeName;
            _LocationTypeName_ORIG = _LocationTypeName;

            mySQLObject = source.mySQLObject;
        }

        public LocationType(DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string sSourceColumn = "";
            Dictionary<string, string> colMap = ResolveColumns(sourceRow, aliases);

            if (colMap != null)
            {

                colMap.TryGetValue("LocationTypeId", out sSourceColumn);
                if (sourceRow.Table.Columns[sSourceColumn] != null)
                {
                    _LocationTypeId = sourceRow.Field<int>(sSourceColumn);
                }
                _LocationTypeId_ORIG = _LocationTypeId;

                colMap.TryGetValue("LocationTypeName", out sSourceColumn);
                if (sourceRow.Table.Columns[sSourceColumn] != null)
                {
                    _LocationTypeName = sourceRow.Field<string>(sSourceColumn);
                }
                _LocationTypeName_ORIG = _LocationTypeName;

            }
        }

        public LocationType(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string sSourceColumn = "";
            Dictionary<string, string> colMap = ResolveColumns(sourceRow, aliases);

            if (colMap != null)
            {
                mySQLObject = database;

                colMap.TryGetValue("LocationTypeId", out sSourceColumn);
                if (sourceRow.Table.Columns[sSourceColumn] != null)
                {
                    _LocationTypeId = sourceRow.Field<int>(sSourceColumn);
                }
                _LocationTypeId_ORIG = _LocationTypeId;

                colMap.TryGetValue("LocationTypeName", out sSourceColumn);
                if (sourceRow.Table.Columns[sSourceColumn] != null)
                {
                    _LocationTypeName = sourceRow.Field<string>(sSourceColumn);
                }
                _LocationTypeName_ORIG = _LocationTypeName;

            }
        }
        #endregion

        #region GetRecords

        /// <summary>
        /// Selects an single LocationType object by using it's primary key/index
        /// </summary>
        /// <returns>A LocationType object exists with the given LocationTypeId.  The function will 
        /// return null if does not exist.</returns>
        public static LocationType SelectOne(Database database, int LocationTypeId)
        {
            LocationType retVal = null;
            string sSQL = "SELECT * FROM LocationType WHERE ";
            sSQL += String.Format("LocationTypeId = {0}", LocationTypeId);

            DataTable oDataTable = database.ExecuteSelect(sSQL);
            if (oDataTable.Rows.Count > 0)
            {
                retVal = new LocationType(oDataTable.Rows[0]);
                retVal.mySQLObject = database;
            }
            return retVal;
        }

        /// <summary>
        /// Selects the LocationType record with the maximum primary key/index
        /// </summary>
        /// <returns>The maximum LocationType object or null if it does not exist</returns>
        public static LocationType SelectMax(Database database)
        {
            LocationType retVal = null;
            string sSQL = "SELECT * FROM LocationType WHERE LocationTypeId = (SELECT MAX(LocationTypeId) FROM LocationType) ";

            DataTable oDataTable = database.ExecuteSelect(sSQL);
            if (oDataTable.Rows.Count > 0)
            {
                retVal = new LocationType(oDataTable.Rows[0]);
                retVal.mySQLObject = database;
            }
            return retVal;
        }

        /// <summary>
        /// Selects an List<LocationType> collection given a dynamic condition, order by, and the number
        /// of records to retrieve (0 indicates all in select)
        /// </summary>
        /// <param name="where">Valid SQL Select WHere command.  For Example: "LocationTypeId = 123".  Default 
        /// will return all rows in LocationType table</param>
        /// <param name="orderBy">Valid SQL Order By command.  For Example: "LocationTypeId desc".  Default 
        /// will order by primary key</param>
        /// <param name="rowCount">Number of rows that will be returned in collection.  Default value of 0 
        /// will return all rows.</param>
        public static List<LocationType> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            List<LocationType> ret = new List<LocationType>();

            string sSelect = "";
            if (rowCount > 0)
            {
                if (where.Length > 0)
                {
                    sSelect = String.Format("SELECT TOP {0} * FROM LocationType WHERE {1}", rowCount, where);
                }
                else
                {
                    sSelect = String.Format("SELECT TOP {0} * FROM LocationType", rowCount);
                }
            }
            else if (where.Length > 0)
            {
                sSelect = String.Format("SELECT * FROM LocationType WHERE {0}", where);
            }
            else
            {
                sSelect = String.Format("SELECT * FROM LocationType");
            }

            if (orderBy.Length > 0)
            {
                sSelect += String.Format(" ORDER BY {0}", orderBy);
            }

            DataTable oDataTable = database.ExecuteSelect(sSelect);
            foreach (DataRow row in oDataTable.Rows)
            {
                LocationType cls = new LocationType(row);
                cls.mySQLObject = database;
                ret.Add(cls);
            }

            return ret;
        }

        /// <summary>
        /// Selects an Dictionary<int, LocationType> collection given a dynamic condition, order by, and the number
        /// of records to retrieve (0 indicates all in select).  The dictionary will be organized by LocationTypeId
        /// and contain the LocationType object as the value.
        /// </summary>
        /// <param name="where">Valid SQL Select WHere command.  For Example: "LocationTypeId = 123".  Default 
        /// will return all rows in LocationType table</param>
        /// <param name="orderBy">Valid SQL Order By command.  For Example: "LocationTypeId desc".  Default 
        /// will order by primary key</param>
        /// <param name="rowCount">Number of rows that will be returned in collection.  Default value of 0 
        /// will return all rows.</param>
        /// <returns>Dictionary object organized by LocationTypeId with the value containing the LocationType object or an emtpy dictionary</returns>
        public static Dictionary<int, LocationType> SelectManyDictionary(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            List<LocationType> LocationTypes = SelectMany(database, where, orderBy, rowCount);
            return LocationTypes.ToDictionary(z => z.LocationTypeId, z => z);
        }

        #endregion

        #region Database Functions
        
        public string CreateInsert()
        {
            string sInsertCommand = "INSERT INTO LocationType";
            string sColumnNames = "(";
            string sValues = " VALUES (";
            string comma = "";

            if (LocationTypeIdDirty)
            {
                sColumnNames += String.Format("{0}LocationTypeId", comma);
                sValues += String.Format("{0}{1}", comma, _LocationTypeId);
                comma = ",";
            }

            if (LocationTypeNameDirty)
            {
                sColumnNames += String.Format("{0}LocationTypeName", comma);
                string sSafeSQL = LocationTypeName;
                sSafeSQL = sSafeSQL?.Replace("'", "''");
                sValues += sSafeSQL == null ? String.Format("{0}null", comma) : String.Format("{0}'{1}'", comma, sSafeSQL);
                comma = ",";
            }

            sInsertCommand += sColumnNames + ")";
            sInsertCommand += sValues + ")";

            return comma.Length > 0 ? sInsertCommand : "";
        }


        /// <summary>
        /// Inserts an object instance into the database.
        /// </summary>
        public InsertResults Insert(Database database)
        {
            InsertResults nInsertId = null;
            string sInsertCommand = CreateInsert();
            if (sInsertCommand.Length > 0)
            {
                nInsertId = database.ExecuteInsert(sInsertCommand);
                if (nInsertId != null)
                {
                    if (nInsertId.RowCount>0)
                    {
                        dirty = false;
                        LocationTypeIdDirty = false;
                        LocationTypeNameDirty = false;
                        _LocationTypeId_ORIG = _LocationTypeId;
                        _LocationTypeName_ORIG = _LocationTypeName;
                    }
                }
            }

            return nInsertId;
        }

        public InsertResults Insert()
        {
            InsertResults nInsertId = null;
            if (mySQLObject != null)
            {
                nInsertId = Insert(mySQLObject);
            }
            else
            {
                throw new System.Exception("SQLObject is null");
            }
            return nInsertId;
        }

        public string CreateUpdate()
        {
            string sqlCommand = "";
            if (dirty)
            {
                dirty = false; ;
                string comma = "";
                string sqlColumn = "";
                sqlCommand = "UPDATE LocationType SET ";

                if (LocationTypeIdDirty)
                {
                    dirty = true;
                    sqlColumn = String.Format("{0}LocationTypeId = {1}", comma, _LocationTypeId);
                    comma = ",";
                    sqlCommand += sqlColumn;
                }

                if (LocationTypeNameDirty)
                {
                    dirty = true;
                    if (_LocationTypeName == Constants.UNDEFINEDSTRING)
                    {
                        sqlColumn = String.Format("{0}LocationTypeName = NULL", comma, _LocationTypeName);
                    }
                    else
                    {
                        string sSafeSQL = LocationTypeName;
                        sSafeSQL = sSafeSQL?.Replace("'", "''");
                        sqlColumn = sSafeSQL == null ? String.Format("{0}LocationTypeName = NULL", comma) : String.Format("{0}LocationTypeName = '{1}'", comma, sSafeSQL);
                    }
                    comma = ",";
                    sqlCommand += sqlColumn;
                }
                sqlCommand += " WHERE ";
                sqlColumn = String.Format("LocationTypeId = {0}", _LocationTypeId_ORIG != Constants.UNDEFINEDINT ? _LocationTypeId_ORIG : _LocationTypeId);

                sqlCommand += sqlColumn;
            }

            if (!dirty)
            {
                sqlCommand = "";
            }

            return sqlCommand;
        }

        /// <summary>
        /// Updates an object instance in the database.  Only the dirty fields will updated.  If there
        /// are no dirty fields, no action is performed.
        /// </summary>
        /// <returns>true if commit is successful or if there are no dirty fields.  false if the commit fails.</returns>
        public bool Update(Database database)
        {
            bool ret = true;

            string sqlCommand = CreateUpdate();
            if (sqlCommand.Length > 0)
            {
                ret = (database.ExecuteUpdate(sqlCommand) > 0);
                if (ret)
                {
                    _LocationTypeId_ORIG = _LocationTypeId;
                    dirty = false;
                    LocationTypeIdDirty = false;
                    LocationTypeNameDirty = false;
                    _LocationTypeName_ORIG = _LocationTypeName;
                }
            }

            return ret;
        }

        /// <summary>
        /// Updates an object instance in the database.  Only the dirty fields will updated.  If there
        /// are no dirty fields, no action is performed.
        /// </summary>
        /// <returns>true if commit is successful or if there are no dirty fields.  false if the commit fails.</returns>
        public bool Update()
        {
            bool ret = false;

            if (mySQLObject != null)
            {
                ret = Update(mySQLObject);
            }
            else
            {
                throw new System.Exception("SQLObject is null");
            }

            return ret;
        }

        public bool Update(Database database, string where)
        {
            bool ret = true;

            string comma = "";
            string sqlColumn = "";
            string sqlCommand = "UPDATE LocationType SET ";

            if (_LocationTypeId != _LocationTypeId_ORIG)
            {
                sqlColumn = String.Format("{0}LocationTypeId = {1}", comma, _LocationTypeId);
                comma = ",";
                sqlCommand += sqlColumn;
            }

            if (_LocationTypeName != _LocationTypeName_ORIG)
            {
                string sSafeSQL = LocationTypeName;
                sSafeSQL = sSafeSQL?.Replace("'", "''");
                sqlColumn = sSafeSQL == null ? String.Format("{0}LocationTypeName = NULL", comma) : String.Format("{0}LocationTypeName = '{1}'", comma, sSafeSQL);
                comma = ",";
                sqlCommand += sqlColumn;
            }
            
            sqlCommand += " ";
            sqlCommand += where;

            if (comma.Length > 0)
            {
                ret = (database.ExecuteUpdate(sqlCommand) > 0);
            }

            return ret;
        }

        /// <summary>
        /// Inserts the current object instance into the database if it's a new instance.  If the
        /// object is a tracked instance in the database, the database is updated with only the
        /// dirty fields.
        /// </summary>
        /// <returns>An InsertResult object which contains the results of the insert statement</returns>
        public InsertResults InsertOrUpdate(Database database)
        {
            InsertResults inserResults = null;

            bool isInsert = true;

            string sSelect = String.Format("SELECT COUNT(*) FROM LocationType ");
            sSelect += " WHERE ";
            sSelect += String.Format($"LocationTypeId = {LocationTypeId} ");

            DataTable oDataTable = database.ExecuteSelect(sSelect);
            if (oDataTable.Rows.Count > 0)
            {
                isInsert = Convert.ToInt32(oDataTable.Rows[0][0]) == 0;
            }

            if (isInsert)
            {
                inserResults = Insert(database);
                if (inserResults != null && inserResults.IdentityValid())
                {
                    _LocationTypeId = inserResults.Identity32.Value;
                    _LocationTypeId_ORIG = _LocationTypeId;
                }
                if (inserResults!=null)
                {
                    if (inserResults.RowCount > 0)
                    {
                        dirty = false;
                    }
                }
            }
            else
            {
                if (Update(database))
                {
                    inserResults = new InsertResults(1, null);
                    dirty = false;
                }
                else
                {
                    inserResults = new InsertResults(0, null);
                }
            }
            return inserResults;
        }

        /// <summary>
        /// Inserts the current object instance into the database if it's a new instance.  If the
        /// object is a tracked instance in the database, the database is updated with only the
        /// dirty fields.
        /// </summary>
        /// <returns>An InsertResult object which contains the results of the insert statement</returns>
        public InsertResults InsertOrUpdate()
        {
            InsertResults nInsertResults = null;
            if (mySQLObject != null)
            {
                nInsertResults = InsertOrUpdate(mySQLObject);
            }
            else
            {
                throw new System.Exception("SQLObject is null");
            }
            return nInsertResults;
        }

        public string CreateDelete()
        {
            string sqlCommand = "DELETE FROM LocationType ";
            string sqlColumn = "";

            sqlCommand += " WHERE ";
            sqlColumn = String.Format("LocationTypeId = {0}", _LocationTypeId_ORIG != Constants.UNDEFINEDINT ? _LocationTypeId_ORIG : _LocationTypeId);
            sqlCommand += sqlColumn;

            return sqlCommand;
        }

        /// <summary>
        /// Deletes an object instance in the database.  The delete is based on the primary key.
        /// </summary>
        /// <returns>true if commit is successful.  false if the commit fails.</returns>
        public Boolean Delete(Database database)
        {
            Boolean ret = true;
            string sqlCommand = CreateDelete();
            if (sqlCommand.Length > 0)
            {
                ret = (database.ExecuteDelete(sqlCommand) > 0);
            }

            return ret;
        }

        /// <summary>
        /// Deletes an object instance in the database.  The delete is based on the primary key.
        /// </summary>
        /// <returns>true if commit is successful.  false if the commit fails.</returns>
        public Boolean Delete()
        {
            Boolean ret = false;

            if (mySQLObject != null)
            {
                ret = this.Delete(mySQLObject);
            }
            else
            {
                throw new System.Exception("SQLObject is null");
            }

            return ret;
        }

        public static Boolean Delete(Database database, string where)
        {
            Boolean ret = true;

            string sqlCommand = "DELETE FROM LocationType WHERE " + where;
            if (sqlCommand.Length > 0)
            {
                ret = (database.ExecuteDelete(sqlCommand) > 0);
            }

            return ret;
        }

        public Boolean Delete(string where)
        {
            Boolean ret = false;

            if (mySQLObject != null)
            {
                ret = LocationType.Delete(mySQLObject, where);
            }
            else
            {
                throw new System.Exception("SQLObject is null");
            }

            return ret;
        }

        #endregion
    }
}
