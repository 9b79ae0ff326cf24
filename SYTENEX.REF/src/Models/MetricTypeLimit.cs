using CommonLibrary.Database;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
namespace SYTENEX.REF.Models
{
    public class MetricTypeLimit
    {
        //Private Data Members ...
        private bool dirty = false;
        private bool markForDelete = false;
        private CommonLibrary.Database.Database mySQLObject = null;
        private string[] ColumnNames = { "MetricTypeId", "ComponentTypeId", "IsRelevant", "Limit1", "Limit2" };
        private int _MetricTypeId = Constants.UNDEFINEDINT;
        private int _MetricTypeId_ORIG = Constants.UNDEFINEDINT;
        private bool MetricTypeIdDirty = false;
        private int _ComponentTypeId = Constants.UNDEFINEDINT;
        private int _ComponentTypeId_ORIG = Constants.UNDEFINEDINT;
        private bool ComponentTypeIdDirty = false;
        private bool _IsRelevant;
        private bool _IsRelevant_ORIG;
        private bool IsRelevantDirty = false;
        private decimal? _Limit1;
        private decimal? _Limit1_ORIG;
        private bool Limit1Dirty = false;
        private decimal? _Limit2;
        private decimal? _Limit2_ORIG;
        private bool Limit2Dirty = false;
        //Private Properties ...
        private bool Dirty { get { return dirty; } }
        private bool MarkForDelete { get { return markForDelete; } set { markForDelete = value; } }

        //Public Properties ...
        public int MetricTypeId { get { return _MetricTypeId; } set { _MetricTypeId = value; dirty = true; MetricTypeIdDirty = true; } }
        public int ComponentTypeId { get { return _ComponentTypeId; } set { _ComponentTypeId = value; dirty = true; ComponentTypeIdDirty = true; } }
        public bool IsRelevant { get { return _IsRelevant; } set { _IsRelevant = value; dirty = true; IsRelevantDirty = true; } }
        public decimal? Limit1 { get { return _Limit1; } set { _Limit1 = value; dirty = true; Limit1Dirty = true; } }
        public decimal? Limit2 { get { return _Limit2; } set { _Limit2 = value; dirty = true; Limit2Dirty = true; } }
        
        //Public Methods ...
        public void ResetRecord()
        {
            _MetricTypeId = _MetricTypeId_ORIG; MetricTypeIdDirty = false;
            _ComponentTypeId = _ComponentTypeId_ORIG; ComponentTypeIdDirty = false;
            _IsRelevant = _IsRelevant_ORIG; IsRelevantDirty = false;
            _Limit1 = _Limit1_ORIG; Limit1Dirty = false;
            _Limit2 = _Limit2_ORIG; Limit2Dirty = false;
            dirty = false; markForDelete = false;
        }

        //The resolvecolumns method returns and dictionary containing the resolved column names.
        //It compares the incoming sourceRow for column names with or without aliases and
        //compares them with the aliases supplied by the calling method.  It then creates a dictionary 
        //with column name as the key and the resolved alias as the data.  This is then used
        //throughout the constructors to resolve which column name to be used when assigning data
        //to the internal members.  Since there are different numbers of columns in tables when compared to
        //queries, this solution will resolve the differences.
        public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
        {
            //Allocate the string that will be used to resolve columns ...
            string resolvedColumns = "";
            //Allocate the dictionary that will be resolved from the columns names ...
            Dictionary<string, string> resolveColumns = new Dictionary<string, string>();
            
            //Just to be safe, we need to make sure that the column counts rows are greater ...
            if(sourceRow.Table.Columns.Count > ColumnNames.Length)
            {
                //Loop through all source row columns ...
                int sourceCounter = 0;
                int sourceCount = sourceRow.Table.Columns.Count;
                //Loop through our column count ...
                int compareCounter = 0;
                int compareCount = ColumnNames.Length;
                while(sourceCounter < sourceCount && compareCounter < compareCount)
                {
                    resolvedColumns = GetAlias(aliases, ColumnNames[compareCounter]);
                    if(sourceRow.Table.Columns[sourceCounter].ColumnName.StartsWith(resolvedColumns))
                    { resolveColumns.Add(ColumnNames[compareCounter], sourceRow.Table.Columns[sourceCounter].ColumnName); sourceCounter++; compareCounter++; }
                    else { if (compareCounter == 0) sourceCounter++; compareCounter = 0; resolveColumns.Clear(); }
                }
                //Peform a final check to see if we've found everything, if not then we won't be using native names ...
                if(compareCounter != ColumnNames.Length) { resolveColumns.Clear(); }
            }
            //After checking for naming problems, predefine the resolve names...
            if(resolveColumns.Count == 0) { foreach (string name in ColumnNames) { resolveColumns.Add(name, GetAlias(aliases, name)); } }
            return resolveColumns;
        }

        //Static Methods ...
        public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
        {
            if (aliases != null)
            { Tuple<string, string>? resolveTuple = Array.Find(aliases, x => x.Item1 == columnName); if (resolveTuple != null) { columnName = resolveTuple.Item2; } }
            return columnName;
        }

        //Constructors ...
        public MetricTypeLimit() { }

        public MetricTypeLimit(CommonLibrary.Database.Database database)
        {
            mySQLObject = database;
        }

        public MetricTypeLimit(MetricTypeLimit source)
        { //Clone the provided source ...
            _MetricTypeId = source.MetricTypeId; _MetricTypeId_ORIG = _MetricTypeId; ;_ComponentTypeId = source.ComponentTypeId; _ComponentTypeId_ORIG = _ComponentTypeId; ;_IsRelevant = source.IsRelevant; _IsRelevant_ORIG = _IsRelevant; ;_Limit1 = source.Limit1; _Limit1_ORIG = _Limit1; ;_Limit2 = source.Limit2; _Limit2_ORIG = _Limit2; ;
            mySQLObject = source.mySQLObject;
        }

        public MetricTypeLimit(DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            //Allocate the string that is going to be used for populating each interal member ...
            string columnName = "";
            //ResolveColumns ...  This solution allows for native or aliased column names of queries...
            Dictionary<string, string> resolveColumns = ResolveColumns(sourceRow, aliases);
            //Populate the dictionary with the resolved columns...
            if(resolveColumns != null)
            {
                resolveColumns.TryGetValue("MetricTypeId", out columnName); if(sourceRow.Table.Columns[columnName] != null) { _MetricTypeId = sourceRow.Field<int>(columnName); } _MetricTypeId_ORIG = _MetricTypeId;
            resolveColumns.TryGetValue("ComponentTypeId", out columnName); if(sourceRow.Table.Columns[columnName] != null) { _ComponentTypeId = sourceRow.Field<int>(columnName); } _ComponentTypeId_ORIG = _ComponentTypeId;
                resolveColumns.TryGetValue("IsRelevant", out columnName); if(sourceRow.Table.Columns[columnName] != null) { _IsRelevant = sourceRow.Field<bool>(columnName); } _IsRelevant_ORIG = _IsRelevant;
                resolveColumns.TryGetValue("Limit1", out columnName); if(sourceRow.Table.Columns[columnName] != null) { _Limit1 = sourceRow.Field<decimal?>(columnName); } _Limit1_ORIG = _Limit1;
                resolveColumns.TryGetValue("Limit2", out columnName); if(sourceRow.Table.Columns[columnName] != null) { _Limit2 = sourceRow.Field<decimal?>(columnName); } _Limit2_ORIG = _Limit2;
            }
        }
        public MetricTypeLimit(CommonLibrary.Database.Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            //Allocate the string that is going to be used for populating each interal member ...
            string columnName = "";
            //ResolveColumns ...  This solution allows for native or aliased column names of queries...
            Dictionary<string, string> resolveColumns = ResolveColumns(sourceRow, aliases);
            //Populate the dictionary with the resolved columns...
            if(resolveColumns != null)
            {
                mySQLObject = database;
                resolveColumns.TryGetValue("MetricTypeId", out columnName); if(sourceRow.Table.Columns[columnName] != null) { _MetricTypeId = sourceRow.Field<int>(columnName); } _MetricTypeId_ORIG = _MetricTypeId;
            resolveColumns.TryGetValue("ComponentTypeId", out columnName); if(sourceRow.Table.Columns[columnName] != null) { _ComponentTypeId = sourceRow.Field<int>(columnName); } _ComponentTypeId_ORIG = _ComponentTypeId;
                resolveColumns.TryGetValue("IsRelevant", out columnName); if(sourceRow.Table.Columns[columnName] != null) { _IsRelevant = sourceRow.Field<bool>(columnName); } _IsRelevant_ORIG = _IsRelevant;
                resolveColumns.TryGetValue("Limit1", out columnName); if(sourceRow.Table.Columns[columnName] != null) { _Limit1 = sourceRow.Field<decimal?>(columnName); } _Limit1_ORIG = _Limit1;
                resolveColumns.TryGetValue("Limit2", out columnName); if(sourceRow.Table.Columns[columnName] != null) { _Limit2 = sourceRow.Field<decimal?>(columnName); } _Limit2_ORIG = _Limit2;
            }
        }

        //Generic List ...
        public static MetricTypeLimit? SelectOne(CommonLibrary.Database.Database database, int MetricTypeId, int ComponentTypeId)
        {
            MetricTypeLimit? myClass = null;
            string selectStatement = "SELECT * FROM MetricTypeLimit WHERE ";
            selectStatement += string.Format("MetricTypeId = {0}", MetricTypeId);
            selectStatement += string.Format(" AND ComponentTypeId = {0}", ComponentTypeId);
            DataTable theseResults = database.ExecuteSelect(selectStatement);
            if(theseResults.Rows.Count > 0)
            {
                myClass = new MetricTypeLimit(theseResults.Rows[0]);
                myClass.mySQLObject = database;
            }
                return myClass;
        }
        public static void SelectMax() { ;}

        public static List<MetricTypeLimit> SelectMany(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            //Allocate the List<> that is going to be returned ...
            List<MetricTypeLimit> myClass = new List<MetricTypeLimit>();
            //Let us create the string that can have the rowCount inserted ... (SQL Server Specific?)
            string selectStatement = "";
              if(rowCount > 0)
              { if(where.Length > 0) { selectStatement = string.Format("SELECT TOP {0} * FROM MetricTypeLimit WHERE {1}", rowCount, where); } else { selectStatement = string.Format("SELECT TOP {0} * FROM MetricTypeLimit", rowCount); } }
              else
              { if(where.Length > 0) { selectStatement = string.Format("SELECT * FROM MetricTypeLimit WHERE {0}", where); } else { selectStatement = string.Format("SELECT * FROM MetricTypeLimit"); } }
              if(orderBy.Length > 0) { selectStatement += string.Format(" ORDER BY {0}", orderBy); }
            DataTable theseResults = database.ExecuteSelect(selectStatement);
            foreach(DataRow row in theseResults.Rows){ MetricTypeLimit eachClass = new MetricTypeLimit(row); eachClass.mySQLObject = database; myClass.Add(eachClass); }
            return myClass;
        }

        //SQL Methods ...
        public string CreateInsert()
        {
            string insertStatement = "INSERT INTO MetricTypeLimit";
            string columns = "(";
            string values = " VALUES (";
            string delimiter = "";
            //Columns and Values ...
            if(MetricTypeIdDirty) { columns += string.Format("{0}MetricTypeId", delimiter); values += string.Format("{0}{1}", delimiter, _MetricTypeId); delimiter = ","; }
            if(ComponentTypeIdDirty) { columns += string.Format("{0}ComponentTypeId", delimiter); values += string.Format("{0}{1}", delimiter, _ComponentTypeId); delimiter = ","; }
            if(IsRelevantDirty) { columns += string.Format("{0}IsRelevant", delimiter); values += string.Format("{0}{1}", delimiter, (_IsRelevant == false ? 0 : 1)); delimiter = ","; }
            if(Limit1Dirty) { columns += string.Format("{0}Limit1", delimiter); if(_Limit1 == null) { values += string.Format("{0}null", delimiter); } else { values += string.Format(CultureInfo.InvariantCulture, "{0}{1}", delimiter, _Limit1); } delimiter = ","; }
            if(Limit2Dirty) { columns += string.Format("{0}Limit2", delimiter); if(_Limit2 == null) { values += string.Format("{0}null", delimiter); } else { values += string.Format(CultureInfo.InvariantCulture, "{0}{1}", delimiter, _Limit2); } delimiter = ","; }
            insertStatement += columns + ")";
            insertStatement += values + ")";
            return delimiter.Length > 0 ? insertStatement : "";
        }
        public InsertResults? Insert(Database database)
        {
            InsertResults? myResults = null;
            //Create the insert statement....
            string insertStatement = CreateInsert();
            if(insertStatement.Length > 0)
            {
                //Execute the insert using the database object ...
                  myResults = database.ExecuteInsert(insertStatement);
                  if(myResults != null && myResults.RowCount > 0)
                  {
                    dirty = false;
                    _MetricTypeId_ORIG = _MetricTypeId; _ComponentTypeId_ORIG = _ComponentTypeId; _IsRelevant_ORIG = _IsRelevant; _Limit1_ORIG = _Limit1; _Limit2_ORIG = _Limit2;
                    MetricTypeIdDirty = false;
                    ComponentTypeIdDirty = false;
                    IsRelevantDirty = false;
                    Limit1Dirty = false;
                    Limit2Dirty = false;
                }
            }
            return myResults;
        }
        public InsertResults? Insert()
        {
            InsertResults? myResults = null;
            //Execute the insert using the database object ...
            if(mySQLObject != null) { myResults = Insert(mySQLObject); }
            else { throw new System.Exception("SQLObject is null"); }
            return myResults;
        }

        public string CreateUpdate()
        {
            string updateStatement = "";
            if(dirty)
            {
                dirty = false;
                string delimiter = "";
                string column = "";
                updateStatement = "UPDATE MetricTypeLimit SET ";
                { if(MetricTypeIdDirty) { dirty = true; column = string.Format("{0}MetricTypeId = {1}", delimiter, _MetricTypeId); delimiter = ","; updateStatement += column; }
                if(ComponentTypeIdDirty) { dirty = true; column = string.Format("{0}ComponentTypeId = {1}", delimiter, _ComponentTypeId); delimiter = ","; updateStatement += column; }
                if(IsRelevantDirty) { dirty = true; column = string.Format("{0}IsRelevant = {1}", delimiter, (_IsRelevant == false ? 0 : 1)); delimiter = ","; updateStatement += column; }
                if(Limit1Dirty) { dirty = true; if(_Limit1 == null) { column = string.Format("{0}Limit1 = NULL", delimiter, _Limit1); } else { column = string.Format(CultureInfo.InvariantCulture, "{0}Limit1 = {1}", delimiter, _Limit1); } delimiter = ","; updateStatement += column; }
                if(Limit2Dirty) { dirty = true; if(_Limit2 == null) { column = string.Format("{0}Limit2 = NULL", delimiter, _Limit2); } else { column = string.Format(CultureInfo.InvariantCulture, "{0}Limit2 = {1}", delimiter, _Limit2); } delimiter = ","; updateStatement += column; }
                updateStatement += " WHERE ";
                column = string.Format("MetricTypeId = {0}", _MetricTypeId_ORIG != Constants.UNDEFINEDINT ? _MetricTypeId_ORIG : _MetricTypeId); updateStatement += column; updateStatement += " AND ";
                column = string.Format("ComponentTypeId = {0}", _ComponentTypeId_ORIG != Constants.UNDEFINEDINT ? _ComponentTypeId_ORIG : _ComponentTypeId); updateStatement += column; }
            }
            if(!dirty) { updateStatement = ""; }
            return updateStatement;
        }
        public bool Update(Database database)
        {
            bool isUpdated = true;
            //Create the updated statement ...
            string updateStatement = CreateUpdate();
            if(updateStatement.Length > 0)
            {
                //Execute the update using the database object ...
                isUpdated = (database.ExecuteUpdate(updateStatement) > 0);
                if(isUpdated)
                  {
                    dirty = false;
                    _MetricTypeId_ORIG = _MetricTypeId; _ComponentTypeId_ORIG = _ComponentTypeId; _IsRelevant_ORIG = _IsRelevant; _Limit1_ORIG = _Limit1; _Limit2_ORIG = _Limit2;
                    MetricTypeIdDirty = false;
                    ComponentTypeIdDirty = false;
                    IsRelevantDirty = false;
                    Limit1Dirty = false;
                    Limit2Dirty = false;
                }
            }
            return isUpdated;
        }
        public bool Update()
        {
            bool isUpdated = false;
            //Execute the update using the database object ...
            if(mySQLObject != null) { isUpdated = Update(mySQLObject); }
            else { throw new System.Exception("SQLObject is null"); }
            return isUpdated;
        }

        public bool Update(Database database, string where)
        { //Regarding the where, it would be used along the lines of 'Where Id = 100', etc ...
        //Ignoring the Dirty property, we do the same as a standard update but 'is equal' wouldn't be used ...
        //This gives us the abiltity to update many records with one call if necessary ...
            bool isUpdated = true;
            //Our update will be created manually...
            string delimiter = "";
            string column = "";
            string updateStatement = "UPDATE MetricTypeLimit SET ";
            { if(_MetricTypeId != _MetricTypeId_ORIG) { column = string.Format("{0}MetricTypeId = {1}", delimiter, _MetricTypeId); delimiter = ","; updateStatement += column; }
            if(_ComponentTypeId != _ComponentTypeId_ORIG) { column = string.Format("{0}ComponentTypeId = {1}", delimiter, _ComponentTypeId); delimiter = ","; updateStatement += column; }
            if(_IsRelevant != _IsRelevant_ORIG) { column = string.Format("{0}IsRelevant = {1}", delimiter, (_IsRelevant == false ? 0 : 1)); delimiter = ","; updateStatement += column; }
            if(_Limit1 != _Limit1_ORIG) { column = string.Format(CultureInfo.InvariantCulture, "{0}Limit1 = {1}", delimiter, (object?)_Limit1 ?? "NULL"); delimiter = ","; updateStatement += column; }
            if(_Limit2 != _Limit2_ORIG) { column = string.Format(CultureInfo.InvariantCulture, "{0}Limit2 = {1}", delimiter, (object?)_Limit2 ?? "NULL"); delimiter = ","; updateStatement += column; }
            updateStatement += " ";
            updateStatement += where; }
            if(delimiter.Length > 0)
            {
                //Execute the update using the database object ...
                isUpdated = (database.ExecuteUpdate(updateStatement) > 0);
            }
            return isUpdated;
        }

        public InsertResults? InsertOrUpdate(Database database)
        {
            InsertResults? insertResults = null;
            bool yesInsert = true;
            //We need to do another parse for primary keys in our where clause ...
            string selectStatement = string.Format("SELECT COUNT(*) FROM MetricTypeLimit ");
            selectStatement += " WHERE ";
            selectStatement += string.Format(string.Format("MetricTypeId = {0} ", MetricTypeId));
            selectStatement += " AND ";
            selectStatement += string.Format(string.Format("ComponentTypeId = {0} ", ComponentTypeId));
            DataTable theseResults = database.ExecuteSelect(selectStatement);
            if(theseResults.Rows.Count > 0) { yesInsert = Convert.ToInt32(theseResults.Rows[0][0]) == 0; }
            if(yesInsert)
            {
                //Insert of insertOrUpdate operation ...
                insertResults = Insert(database);
                insertResults?.IdentityValid();
                if(insertResults != null && insertResults.RowCount > 0)
                {
                    //Make sure that our internal dirty flag has been reset ...
                    dirty = false;
                }
            }
            else
            {
                //Update of insertOrUpdate operation ...
                if(Update(database))
                {
                    insertResults = new InsertResults(1);
                    dirty = false;
                }
                else insertResults = new InsertResults(0);
            }
            return insertResults;
        }
        public InsertResults? InsertOrUpdate()
        {
            InsertResults? insertResults = null;
            //Execute the update using the database object ...
            if(mySQLObject != null) { insertResults = InsertOrUpdate(mySQLObject); }
            else { throw new System.Exception("SQLObject is null"); }
            return insertResults;
        }

        public string CreateDelete()
        {
            string deleteStatement = "DELETE FROM MetricTypeLimit ";
            string column = "";
            deleteStatement += " WHERE ";
            column = string.Format("MetricTypeId = {0}", _MetricTypeId_ORIG != Constants.UNDEFINEDINT ? _MetricTypeId_ORIG : _MetricTypeId); deleteStatement += column; deleteStatement += " AND ";
            column = string.Format("ComponentTypeId = {0}", _ComponentTypeId_ORIG != Constants.UNDEFINEDINT ? _ComponentTypeId_ORIG : _ComponentTypeId); deleteStatement += column;
            return deleteStatement;
        }
        public bool Delete(Database database)
        {
            bool isDeleted = true;
            string deleteStatement = CreateDelete();
            if(deleteStatement.Length > 0)
            {
                  isDeleted = (database.ExecuteDelete(deleteStatement) > 0);
            }
            return isDeleted;
        }
        public bool Delete()
        {
              bool isDeleted = false;
              if(mySQLObject != null) { isDeleted = Delete(mySQLObject); }
              else { throw new System.Exception("SQLObject is null"); }
              return isDeleted;
        }
        public static bool Delete(Database database, string where)
        {//Regarding the where, it would be used along the lines of 'MetricTypeId = 100', etc ...
            bool isDeleted = true;
            //Our delete will be created manually...
            string deleteStatement = string.Format("DELETE FROM MetricTypeLimit WHERE {0}", where);
            if(deleteStatement.Length > 0)
            {
                //Execute the delete using the database object ...
                isDeleted = (database.ExecuteDelete(deleteStatement) > 0);
            }
            return isDeleted;
        }
        public bool Delete(string where)
        {
            bool isDeleted = false;
            //Execute the delete using the database object ...
            if(mySQLObject != null) { isDeleted = Delete(mySQLObject, where); }
            else { throw new System.Exception("SQLObject is null"); }
            return isDeleted;
        }
    }
}
