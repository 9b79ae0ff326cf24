/*
 * Maps one row of the Vendor table to an object and writes changes back through a Database object,
 * using SQL built as text. Each column keeps a current value, an _ORIG value captured at load or
 * at the last successful save, and its own dirty flag; there is also one shared dirty flag.
 * Setters raise the flags, and the Create methods read them to decide which columns go into INSERT
 * and UPDATE text. Records are built from a DataRow, and the static Select methods attach the
 * Database they used so the parameterless save overloads can run later.
 */
namespace SYTENEX.REF.Models
{
   using System;
   using System.Collections.Generic;
   using System.Linq;
   using System.Data;
   using System.Data.Common;
   using System.Data.SqlClient;
   using System.Xml.Serialization;
   using CommonLibrary;
   using CommonLibrary.Database;

   public class Vendor
   {
      #region (::Constants::)
      /// <summary>
      /// Same limit as the 50 that the VendorName setter passes to Left.
      /// </summary>
      public static readonly int VendorNameMaxLength = 50;
      #endregion

      #region (::Instance Members::)
      /// <summary>
      /// Logical column names in the order ResolveColumns expects them in a row. They are also the
      /// keys of the dictionary it returns.
      /// </summary>
      private string[] ColumnNames = { "VendorId", "VendorName", "NSBLVendorId", "IsActive" };

      #region (::VendorId::)
      /// <summary>
      /// The _ORIG key is what CreateUpdate and CreateDelete target, so a record whose VendorId was
      /// changed still finds its old row. They fall back to _VendorId only while the original is
      /// still UNDEFINEDINT.
      /// </summary>
      private int _VendorId = Constants.UNDEFINEDINT;
      private int _VendorId_ORIG = Constants.UNDEFINEDINT;
      private bool VendorIdDirty = false;
      public int VendorId
      {
         get { return _VendorId; }
         // Raising this flag makes CreateInsert send an explicit key and makes CreateUpdate
         // rewrite the key column.
         set { _VendorId = value; dirty = true; VendorIdDirty = true; }
      }
      #endregion
      #region (::VendorName::)
      /// <summary>
      ///Varchar(50) - 
      ///</summary>
      private string _VendorName = Constants.UNDEFINEDSTRING;
      private string _VendorName_ORIG = Constants.UNDEFINEDSTRING;
      private bool VendorNameDirty = false;
      /// <summary>
      ///Varchar(50) - 
      ///</summary>
      public string VendorName
      {
         get { return _VendorName; }
         // Every assignment marks the column dirty, even one that repeats the current value. The
         // value passes through Left(50) before it is stored.
         set { _VendorName = value.Left(50); dirty = true; VendorNameDirty = true; }
      }
      #endregion
      #region (::NSBLVendorId::)
      /// <summary>
      /// Null here stands for a database NULL, and CreateInsert and the update methods write it as
      /// NULL.
      /// </summary>
      private int? _NSBLVendorId = null;
      private int? _NSBLVendorId_ORIG = null;
      private bool NSBLVendorIdDirty = false;
      public int? NSBLVendorId
      {
         get { return _NSBLVendorId; }
         set { _NSBLVendorId = value; dirty = true; NSBLVendorIdDirty = true; }
      }
      #endregion
      #region (::IsActive::)
      private bool _IsActive = false;
      private bool _IsActive_ORIG = false;
      private bool IsActiveDirty = false;
      public bool IsActive
      {
         get { return _IsActive; }
         set { _IsActive = value; dirty = true; IsActiveDirty = true; }
      }
      #endregion

      #region (::Common Members::)
      /// <summary>
      /// Shared flag raised by any setter. CreateUpdate reads it first and then rebuilds it from
      /// the per-column flags.
      /// </summary>
      private Boolean dirty = false;
      private bool Dirty
      {
         get { return dirty; }
      }

      private Boolean markForDelete = false;
      private Boolean MarkForDelete
      {
         get { return markForDelete; }
         set { markForDelete = value; }
      }

      /// <summary>
      /// Undoes unsaved edits by putting every column back to its _ORIG value and clearing all
      /// flags, so a following Update builds no SQL. For a record made with a constructor that
      /// loads nothing, the originals are the field defaults.
      /// </summary>
      public void ResetRecord()
      {
         _VendorId = _VendorId_ORIG;
         VendorIdDirty = false;
         _VendorName = _VendorName_ORIG;
         VendorNameDirty = false;
         _NSBLVendorId = _NSBLVendorId_ORIG;
         NSBLVendorIdDirty = false;
         _IsActive = _IsActive_ORIG;
         IsActiveDirty = false;

         dirty = false;
         markForDelete = false;
      }

      /// <summary>
      /// Connection used by the parameterless Insert, Update, InsertOrUpdate and Delete overloads.
      /// Each of them throws when this is null.
      /// </summary>
      private Database mySQLObject;

      /// <summary>
      /// Returns a map from each logical name in ColumnNames to the column to read in sourceRow.
      /// When the row has more than four columns, it looks for four consecutive columns whose names
      /// start, in order, with the aliased names, as in a joined row whose Vendor columns carry a
      /// suffix. Otherwise, or when no complete run is found, each name maps to its alias or to
      /// itself.
      /// </summary>
      public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
      {
         string tempColumnName = "";
         Dictionary<string, string> sourceColumns = new Dictionary<string, string>();

         // A row with four or fewer columns has no extra columns to skip over, so the scan is
         // bypassed and plain or aliased names are used.
         if (sourceRow.Table.Columns.Count > ColumnNames.Length)
         {
            int sourceColumnIndex = 0;
            int sourceColumnCount = sourceRow.Table.Columns.Count;
            int columnNamesIndex = 0;
            int columnNamesCount = ColumnNames.Length;
            // Example with columns OrderId, VendorId, VendorName, NSBLVendorId, IsActive: OrderId
            // fails against VendorId while the run index is 0, so only the source index moves on.
            // The next four columns each match in turn, and the loop ends with columnNamesIndex at
            // 4.
            while (sourceColumnIndex < sourceColumnCount && columnNamesIndex < columnNamesCount)
            {
               tempColumnName = GetAlias(aliases, ColumnNames[columnNamesIndex]);
               // StartsWith is a prefix match, so a column named VendorName2 also satisfies
               // VendorName.
               if (sourceRow.Table.Columns[sourceColumnIndex].ColumnName.StartsWith(tempColumnName))
               {
                  sourceColumns.Add(ColumnNames[columnNamesIndex],sourceRow.Table.Columns[sourceColumnIndex].ColumnName);
                  sourceColumnIndex++;
                  columnNamesIndex++;
               }
               else
               {
                  // When a partial run breaks, the source index stays put so the breaking column
                  // is tested again as the start of a new run. Only a failure at the first name
                  // moves past that column.
                  if (columnNamesIndex == 0) sourceColumnIndex++;
                  columnNamesIndex = 0;
                  sourceColumns.Clear();
               }
            }
            // The loop can stop because the source columns ran out in the middle of a run. A run
            // shorter than four is discarded.
            if (columnNamesIndex != columnNamesCount)
            {
               sourceColumns.Clear();
            }
         }
         // Fallback for a skipped or failed scan. The names are used whether or not the row has
         // such columns; the constructors check existence afterwards.
         if (sourceColumns.Count == 0)
         {
            foreach (string columnName in ColumnNames)
            {
               sourceColumns.Add(columnName, GetAlias(aliases, columnName));
            }
         }
         return sourceColumns;
      }

      /// <summary>
      /// Takes the first tuple whose Item1 equals columnName exactly (case-sensitive) and returns
      /// its Item2. With null aliases or no match, the name comes back unchanged. Example: aliases
      /// [("VendorName","Name")] turn VendorName into Name and leave IsActive as it is.
      /// </summary>
      public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
      {
         if(aliases != null)
         {
            Tuple<string, string> aliasMap = Array.Find(aliases, x => x.Item1 == columnName);
            columnName = aliasMap != null ? aliasMap.Item2 : columnName;
         }
         return columnName;
      }
      #endregion
      #endregion
      #region (::Constructors::)
      /// <summary>
      /// Leaves every column at its default with no Database attached, so the parameterless save
      /// overloads throw.
      /// </summary>
      public Vendor():base()
      {
      }

      /// <summary>
      /// Builds an empty record bound to database. Only the columns assigned afterwards are flagged
      /// and therefore inserted.
      /// </summary>
      public Vendor(Database database)
      {
         mySQLObject=database;
      }

      /// <summary>
      /// Copies the source's current values into both the current and the original fields, and
      /// shares its Database. Dirty flags are not copied, so the copy starts clean even when the
      /// source has unsaved edits.
      /// </summary>
      public Vendor(Vendor source)
      {

      #region (::VendorId::)
         _VendorId = source.VendorId;
         _VendorId_ORIG = _VendorId;
      #endregion
      #region (::VendorName::)
         _VendorName = source.VendorName;
         _VendorName_ORIG = _VendorName;
      #endregion
      #region (::NSBLVendorId::)
         _NSBLVendorId = source.NSBLVendorId;
         _NSBLVendorId_ORIG = _NSBLVendorId;
      #endregion
      #region (::IsActive::)
         _IsActive = source.IsActive;
         _IsActive_ORIG = _IsActive;
      #endregion
         mySQLObject = source.mySQLObject;
      }

      /// <summary>
      /// Loads a record with no Database attached; the static Select methods assign one afterwards.
      /// Columns missing from the row keep their defaults, each _ORIG field equals the loaded
      /// value, and no flag is raised, so the record starts clean.
      /// </summary>
      public Vendor(DataRow sourceRow, params Tuple<string, string>[] aliases ):base()
      {
         string tempColumnName = "";
         Dictionary<string, string> columns = ResolveColumns(sourceRow, aliases);

         if(columns != null)
         {
            #region (::VendorId::)

            columns.TryGetValue("VendorId", out tempColumnName);
            // The DataColumnCollection string indexer returns null for an unknown name, which is
            // how a missing column gets skipped.
            if(sourceRow.Table.Columns[tempColumnName] != null)
            {
               // Field<int> throws on a DBNull value, so VendorId must be non-null whenever the
               // column is present.
               _VendorId = sourceRow.Field<int>(tempColumnName);
            }
            _VendorId_ORIG = _VendorId;
            #endregion
            #region (::VendorName::)

            columns.TryGetValue("VendorName", out tempColumnName);
            if(sourceRow.Table.Columns[tempColumnName] != null)
            {
               _VendorName = sourceRow.Field<string>(tempColumnName);
            }
            _VendorName_ORIG = _VendorName;
            #endregion
            #region (::NSBLVendorId::)

            columns.TryGetValue("NSBLVendorId", out tempColumnName);
            if(sourceRow.Table.Columns[tempColumnName] != null)
            {
               // Reading as int? turns a NULL in the row into null instead of throwing.
               _NSBLVendorId = sourceRow.Field<int?>(tempColumnName);
            }
            _NSBLVendorId_ORIG = _NSBLVendorId;
            #endregion
            #region (::IsActive::)

            columns.TryGetValue("IsActive", out tempColumnName);
            if(sourceRow.Table.Columns[tempColumnName] != null)
            {
               _IsActive = sourceRow.Field<bool>(tempColumnName);
            }
            _IsActive_ORIG = _IsActive;
            #endregion
         }
      }

      /// <summary>
      /// Loads the same way as the row-only constructor, but with the Database attached so the
      /// parameterless overloads work directly.
      /// </summary>
      public Vendor(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases ):base()
      {
         string tempColumnName = "";
         Dictionary<string, string> columns = ResolveColumns(sourceRow, aliases);

         if(columns != null)
         {
            mySQLObject =  database;
            #region (::VendorId::)

            columns.TryGetValue("VendorId", out tempColumnName);
            if(sourceRow.Table.Columns[tempColumnName] != null)
            {
               _VendorId = sourceRow.Field<int>(tempColumnName);
            }
            _VendorId_ORIG = _VendorId;
            #endregion
            #region (::VendorName::)

            columns.TryGetValue("VendorName", out tempColumnName);
            if(sourceRow.Table.Columns[tempColumnName] != null)
            {
               _VendorName = sourceRow.Field<string>(tempColumnName);
            }
            _VendorName_ORIG = _VendorName;
            #endregion
            #region (::NSBLVendorId::)

            columns.TryGetValue("NSBLVendorId", out tempColumnName);
            if(sourceRow.Table.Columns[tempColumnName] != null)
            {
               _NSBLVendorId = sourceRow.Field<int?>(tempColumnName);
            }
            _NSBLVendorId_ORIG = _NSBLVendorId;
            #endregion
            #region (::IsActive::)

            columns.TryGetValue("IsActive", out tempColumnName);
            if(sourceRow.Table.Columns[tempColumnName] != null)
            {
               _IsActive = sourceRow.Field<bool>(tempColumnName);
            }
            _IsActive_ORIG = _IsActive;
            #endregion
         }
      }
      #endregion
      #region (::Select::)
      /// <summary>
      /// Returns null when no row has this key. The key is an int, so the formatted WHERE clause
      /// holds only a number.
      /// </summary>
      public static Vendor SelectOne(Database database, int VendorId)
      {
         Vendor record = null;
         string sql = @"SELECT * FROM Vendor WHERE ";
         sql += string.Format(@"VendorId = {0}", VendorId);
         DataTable table = database.ExecuteSelect(sql);
         if (table.Rows.Count > 0)
         {
            record = new Vendor(table.Rows[0]);
            record.mySQLObject = database;
         }
         return record;
      }

      /// <summary>
      /// Loads the row with the largest VendorId. On an empty table the subquery yields NULL, no
      /// row matches, and null is returned.
      /// </summary>
      public static Vendor SelectMax(Database database)
      {
         Vendor record = null;
         string sql = @"SELECT * FROM Vendor WHERE VendorId = (SELECT MAX(VendorId) FROM Vendor) ";
         DataTable table = database.ExecuteSelect(sql);
         if (table.Rows.Count > 0)
         {
            record = new Vendor(table.Rows[0]);
            record.mySQLObject = database;
         }
         return record;
      }

      /// <summary>
      /// The where and orderBy strings are pasted into the SQL as given, without their keywords,
      /// and a rowCount above zero adds TOP. Example: rowCount 10, where "IsActive = 1" and orderBy
      /// "VendorName" give SELECT TOP 10 * FROM Vendor WHERE IsActive = 1 ORDER BY VendorName.
      /// </summary>
      public static List<Vendor> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
      {
         List<Vendor> recordList = new List<Vendor>();
         string sql="";
         if(rowCount > 0)
         { 
            if (where.Length > 0)
            {
               sql = String.Format(@"SELECT TOP {0} * FROM Vendor WHERE {1}", rowCount, where);
            }
            else
            {
               sql = String.Format(@"SELECT TOP {0} * FROM Vendor", rowCount);
            }
         }
         else
         { 
            if (where.Length > 0)
            {
               sql = String.Format(@"SELECT * FROM Vendor WHERE {0}", where);
            }
            else
            {
               sql = String.Format(@"SELECT * FROM Vendor");
            }
         }
         if(orderBy.Length > 0)
         {
            sql += String.Format(@" ORDER BY {0}", orderBy);
         }

         DataTable table = database.ExecuteSelect(sql);
         foreach(DataRow row in table.Rows)
         {
            Vendor record = new Vendor(row);
            record.mySQLObject = database;
            recordList.Add(record);
         }

         return recordList;
      }

      /// <summary>
      /// ToDictionary throws if two loaded records share a VendorId.
      /// </summary>
      public static Dictionary<int, Vendor> SelectManyDictionary(Database database, string where = "", string orderBy = "", int rowCount = 0)
      {
         List<Vendor> list = SelectMany(database, where, orderBy, rowCount);
         return list.ToDictionary(z => z.VendorId, z => z);
      }

      /// <summary>
      /// This method returns the SQl insert statement for the Vendor table. 
      /// </summary>
      /// <returns>A string that contains the insert SQL</returns>
      public string CreateInsert()
      {
         // Lists only the columns whose setter has run, so unset columns take the table's defaults
         // and VendorId appears only when it was assigned. Example: setting only VendorName to
         // Acme and IsActive to true gives INSERT INTO Vendor(VendorName,IsActive) VALUES
         // ('Acme',1).
         string sql = "INSERT INTO Vendor";
         string columnList="(";
         string valueList=" VALUES (";
         string comma="";

         if (VendorIdDirty)
         {
            columnList += string.Format(@"{0}VendorId", comma);
            valueList += string.Format(@"{0}{1}", comma, _VendorId);
            comma = ",";
         }
         if (VendorNameDirty)
         {
            columnList += string.Format(@"{0}VendorName", comma);
            string valueString=VendorName;
            // Doubling apostrophes keeps the value inside its quotes, so O'Neil becomes 'O''Neil'.
            valueString=valueString?.Replace(@"'", @"''");
            valueList += valueString == null ? string.Format(@"{0}null", comma) : string.Format(@"{0}'{1}'", comma, valueString);
            comma = ",";
         }
         if (NSBLVendorIdDirty)
         {
            columnList += string.Format(@"{0}NSBLVendorId", comma);
            if( _NSBLVendorId == null)
            {
               valueList += string.Format(@"{0}null", comma);
            }
            else
            {
               valueList += string.Format(@"{0}{1}", comma, _NSBLVendorId);
            }
            comma = ",";
         }
         if (IsActiveDirty)
         {
            columnList += string.Format(@"{0}IsActive", comma);
            // Booleans are written as 1 or 0.
            valueList += string.Format(@"{0}{1}", comma, _IsActive?1:0);
            comma = ",";
         }
         sql = sql + columnList + ")";
         sql = sql + valueList + ")";
         // comma stays empty when no column was flagged, so a record with no changes yields an
         // empty string, which Insert treats as nothing to do.
         return comma.Length > 0 ? sql : "";
      }

      /// <summary>
      /// Returns null without touching the database when there is nothing to insert. On a positive
      /// row count it copies current values into the _ORIG fields and clears every flag, so a later
      /// Update sends only new edits. The generated identity is not read here; InsertOrUpdate does
      /// that.
      /// </summary>
      public InsertResults Insert(Database database)
      {
         InsertResults iResults = null;
         string sql = CreateInsert();
         if(sql.Length>0)
         {
            iResults = database.ExecuteInsert(sql);
            if(iResults != null && iResults.RowCount>0)
            {
               dirty=false;
               _VendorId_ORIG = _VendorId;
               _VendorName_ORIG = _VendorName;
               _NSBLVendorId_ORIG = _NSBLVendorId;
               _IsActive_ORIG = _IsActive;

               VendorIdDirty = false;
               VendorNameDirty = false;
               NSBLVendorIdDirty = false;
               IsActiveDirty = false;
            }
         }
         return iResults;
      }

      /// <summary>
      /// Throws when no Database was attached by a constructor or a Select method.
      /// </summary>
      public InsertResults Insert()
      {
         InsertResults iResults = null;
         if(mySQLObject != null)
         {
            iResults = Insert(mySQLObject);
         }
         else
         {
            throw new Exception("SQLObject is null");
         }
         return iResults;
      }
      #endregion
      #region (::Update::)

      /// <summary>
      /// Builds UPDATE text for the flagged columns, keyed on the original VendorId, or returns an
      /// empty string. It clears the shared flag and raises it again for each flagged column, so a
      /// set shared flag with no column flags ends false and yields nothing. The column flags are
      /// cleared only by Update.
      /// </summary>
      public string CreateUpdate()
      {
         string sql="";
         if(dirty)
         {
            dirty = false;
            string comma="";
            string setValue="";
            sql = @"UPDATE Vendor SET ";
            if (VendorIdDirty)
            {
               dirty = true;
               setValue = string.Format(@"{0}VendorId = {1}", comma,_VendorId);
               comma = ",";
               sql += setValue;
            }

            if (VendorNameDirty)
            {
               dirty = true;
               // A name still equal to UNDEFINEDSTRING is written as NULL rather than as that
               // text.
               if(_VendorName == Constants.UNDEFINEDSTRING)
               {
                  setValue = string.Format(@"{0}VendorName = NULL", comma, _VendorName);
               }
               else
               {               
                  string valueString=VendorName;
                  valueString=valueString?.Replace(@"'", @"''");
                  setValue = valueString == null ? string.Format(@"{0}VendorName = NULL", comma) : string.Format(@"{0}VendorName = '{1}'", comma,valueString);
               }
               comma = ",";
               sql += setValue;
            }

            if (NSBLVendorIdDirty)
            {
               dirty = true;
               if(_NSBLVendorId == null)
               {
                  setValue = string.Format(@"{0}NSBLVendorId = NULL", comma, _NSBLVendorId);
               }
               else
               {
                  setValue = string.Format(@"{0}NSBLVendorId = {1}", comma, _NSBLVendorId);
               }
               comma = ",";
               sql += setValue;
            }

            if (IsActiveDirty)
            {
               dirty = true;
               setValue = string.Format(@"{0}IsActive = {1}", comma, _IsActive?1:0);
               comma = ",";
               sql += setValue;
            }
            sql += @" WHERE ";
            // Example: a record loaded with VendorId 7 and then given VendorId 9 produces SET
            // VendorId = 9 WHERE VendorId = 7, so the old row is the one changed.
            setValue = string.Format(@"VendorId = {0}", _VendorId_ORIG != Constants.UNDEFINEDINT ? _VendorId_ORIG : _VendorId);
            sql += setValue;
         }
         if(!dirty)
         {
            sql ="";
         }
         return sql;
      }

      /// <summary>
      /// Returns true when there is nothing to write and false when the statement changes no rows.
      /// On success the current values become the new originals, so later updates and deletes key
      /// on the new VendorId.
      /// </summary>
      public Boolean Update(Database database)
      {
         Boolean returnValue=true;
         string sql = CreateUpdate();
         if(sql.Length>0)
         {
            returnValue = database.ExecuteUpdate(sql)>0;
            if(returnValue)
            {
               dirty=false;
               _VendorId_ORIG = _VendorId;
               _VendorName_ORIG = _VendorName;
               _NSBLVendorId_ORIG = _NSBLVendorId;
               _IsActive_ORIG = _IsActive;

               VendorIdDirty = false;
               VendorNameDirty = false;
               NSBLVendorIdDirty = false;
               IsActiveDirty = false;
            }
         }
         return returnValue;
      }

      public Boolean Update()
      {
         Boolean returnValue=false;
         if(mySQLObject != null)
         {
            returnValue = Update(mySQLObject);
         }
         else
         {
            throw new Exception("SQLObject is null");
         }
         return returnValue;
      }

      /// <summary>
      /// Picks columns by comparing current values with _ORIG values rather than by the flags, so
      /// reassigning an unchanged value writes nothing. The where text follows SET after one space
      /// and must carry its own WHERE keyword, unlike the static Delete. Returns true when nothing
      /// differs. Originals and flags stay as they were even after a write, and an undefined name
      /// is sent as its text rather than as NULL.
      /// </summary>
      public Boolean Update(Database database, string where)
      {
         Boolean returnValue=true;
         string comma="";
         string setValue="";
         string sql = @"UPDATE Vendor SET ";

         if (_VendorId != _VendorId_ORIG)
         {
            setValue = string.Format(@"{0}VendorId = {1}", comma,_VendorId);
            comma = ",";
            sql += setValue;
         }

         if (_VendorName != _VendorName_ORIG)
         {
            string valueString=VendorName;
            valueString=valueString?.Replace(@"'", @"''");
            setValue = valueString == null ? string.Format(@"{0}VendorName = NULL", comma) : string.Format(@"{0}VendorName = '{1}'", comma,valueString);
            comma = ",";
            sql += setValue;
         }

         if (_NSBLVendorId != _NSBLVendorId_ORIG)
         {
            if(_NSBLVendorId == null)
            {
               setValue = string.Format(@"{0}NSBLVendorId = NULL", comma);
            }
            else
            {
               setValue = string.Format(@"{0}NSBLVendorId = {1}", comma, _NSBLVendorId);
            }
            comma = ",";
            sql += setValue;
         }

         if (_IsActive != _IsActive_ORIG)
         {
            setValue = string.Format(@"{0}IsActive = {1}", comma, _IsActive?1:0);
            comma = ",";
            sql += setValue;
         }
         sql += @" ";
         sql += where;
         if(comma.Length>0)
         {
            returnValue = database.ExecuteUpdate(sql)>0;
         }
         return returnValue;
      }
      #endregion
      #region (::InsertOrUpdate::)

      /// <summary>
      /// Counts rows with the current VendorId to choose between Insert and Update. After an insert
      /// that reports a valid identity, the generated key becomes both the current and the original
      /// VendorId. The update path wraps its boolean in an InsertResults with a row count of 1 or 0
      /// and no identity. Because Update returns true when nothing changed, that case is reported
      /// as one row.
      /// </summary>
      public InsertResults InsertOrUpdate(Database database)
      {
         InsertResults iResults = null;
         Boolean needsInsert = true;
         string sql=String.Format(@"SELECT COUNT(*) FROM Vendor ");
         sql += @" WHERE ";
         sql += String.Format(@"VendorId = {0} ", VendorId); ;
         DataTable table = database.ExecuteSelect(sql);
         // If the count query returns no rows, needsInsert stays true and an insert is attempted.
         if(table.Rows.Count>0)
         {
            needsInsert = Convert.ToInt32(table.Rows[0][0]) == 0;
         }

         if (needsInsert)
         {
            iResults = Insert(database);
            if(iResults != null && iResults.IdentityValid())
            {
               _VendorId = iResults.Identity32.Value;
               _VendorId_ORIG = _VendorId;
            }
            if(iResults != null && iResults.RowCount>0)
            {
               dirty=false;
            }
         }
         else
         {
            if(Update(database))
            {
               iResults = new InsertResults(1, null, false);
               dirty=false;
            }
            else
            {
               iResults = new InsertResults(0, null, false);
            }
         }
         return iResults;
      }

      public InsertResults InsertOrUpdate()
      {
         InsertResults iResults = null;
         if(mySQLObject != null)
         {
            iResults = InsertOrUpdate(mySQLObject);
         }
         else
         {
            throw new Exception("SQLObject is null");
         }
         return iResults;
      }
      #endregion
      #region (::Delete::)

      /// <summary>
      /// Keys on the original VendorId when one was loaded or saved, and otherwise on the current
      /// value. The text is never empty, so Delete always executes it.
      /// </summary>
      public string CreateDelete()
      {
         string sql = @"DELETE FROM Vendor ";
         string where = "";
         sql += @" WHERE ";
         where = String.Format(@"VendorId = {0}", _VendorId_ORIG != Constants.UNDEFINEDINT ? _VendorId_ORIG : _VendorId);
         sql += where;
         return sql;
      }

      /// <summary>
      /// True only when at least one row is removed. The object's fields and flags are left
      /// unchanged.
      /// </summary>
      public Boolean Delete(Database database)
      {
         Boolean returnValue=true;
         string sql = CreateDelete();
         if(sql.Length>0)
         {
            returnValue = database.ExecuteDelete(sql)>0;
         }
         return returnValue;
      }

      public Boolean Delete()
      {
         Boolean returnValue=false;
         if(mySQLObject != null)
         {
            returnValue = Delete(mySQLObject);
         }
         else
         {
            throw new Exception("SQLObject is null");
         }
         return returnValue;
      }

      /// <summary>
      /// where is a bare condition appended after WHERE, for example IsActive = 0; an empty where
      /// leaves the statement ending in WHERE.
      /// </summary>
      public static Boolean Delete(Database database, string where)
      {
         Boolean returnValue=true;
         string sql = @"DELETE FROM Vendor WHERE " + where;
         if(sql.Length>0)
         {
            returnValue = database.ExecuteDelete(sql)>0;
         }
         return returnValue;
      }

      /// <summary>
      /// Runs the static Delete through the attached Database. The condition is applied as given
      /// and is not limited to this record.
      /// </summary>
      public Boolean Delete(string where)
      {
         Boolean returnValue=false;
         if(mySQLObject != null)
         {
            returnValue = Delete(mySQLObject, where);
         }
         else
         {
            throw new Exception("SQLObject is null");
         }
         return returnValue;
      }
      #endregion
   }
}
