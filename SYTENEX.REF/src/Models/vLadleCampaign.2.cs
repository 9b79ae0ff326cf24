/*
 * Maps rows of the vLadleCampaign view to an in-memory record and builds the SQL text to read,
 * insert, update and delete them through a Database object. Each column is kept three ways: a
 * current value, an _ORIG snapshot taken when the record is loaded or last saved, and a per-column
 * dirty flag set by its property setter. CreateInsert and CreateUpdate choose columns by the dirty
 * flags, while Update(database, where) compares current values with the snapshots instead. A
 * successful Insert or UpdateNoWhereClause moves the snapshots forward and clears the flags. Rows
 * from a DataTable go through ResolveColumns, which can find the view's columns inside a wider
 * result set or under alias names. Overloads without a Database parameter use the one stored on
 * the record and throw when none is set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using CommonLibrary;
using CommonLibrary.Database;

namespace SYTENEX.REF.Models
{
    /// <summary>
    /// A record built by any constructor starts clean, because the constructors write the backing
    /// fields directly and no dirty flag is set until a property setter runs. Values read at load
    /// time double as the _ORIG baseline.
    /// </summary>
    public class vLadleCampaign
   {
      /// <summary>
      /// Logical column order of the view. ResolveColumns matches these names in exactly this order
      /// against consecutive result-set columns, and CreateInsert and both update builders emit
      /// columns in the same order. Reordering entries changes which wide result sets can be
      /// mapped.
      /// </summary>
      private String[] ColumnNames = new String[] 
        {
            "RootId", "TaskId", "RootName", "ComponentTypeId", "ComponentTypeName", "PartName", "VendorName", "TaskGroupInstanceId", "InstallTime", "InstallWorkerId", "RemoveTime", "RemoveWorkerId", "LastEvent", "Metrics", "Workers"
        };

      #region Fields

      /// <summary>
      /// Record-level change flag. It is set by every property setter and cleared by ResetRecord, a
      /// successful Insert or a successful UpdateNoWhereClause. CreateUpdate returns an empty
      /// string while it is false.
      /// </summary>
      private bool dirty = false;
      /// <summary>
      /// Written only through the MarkForDelete property and by ResetRecord.
      /// </summary>
      private bool markForDelete = false;
      /// <summary>
      /// Database used by the parameterless Insert, UpdateNoWhereClause,
      /// InsertOrUpdateNoWhereClause and DeleteNoWhereClause overloads and by Delete(where). Each
      /// of these throws when this field is null.
      /// </summary>
      private Database mySQLObject = null;

      /// <summary>
      /// Each column uses the same three fields: the current value, an _ORIG snapshot of the last
      /// loaded or saved value, and a flag set only by that column's property setter. Non-nullable
      /// integer columns start at Constants.UNDEFINEDINT rather than zero, so a column missing from
      /// a loaded row keeps that marker.
      /// </summary>
      private int _RootId = Constants.UNDEFINEDINT;
      private int _RootId_ORIG = Constants.UNDEFINEDINT;
      private bool RootIdDirty = false;

      private int _TaskId = Constants.UNDEFINEDINT;
      private int _TaskId_ORIG = Constants.UNDEFINEDINT;
      private bool TaskIdDirty = false;

      /// <summary>
      /// String columns start as null. A null string is written to SQL as the NULL keyword and
      /// never as an empty quoted literal.
      /// </summary>
      private string _RootName = null;
      private string _RootName_ORIG = null;
      private bool RootNameDirty = false;
      /// <summary>
      /// Same number that the RootName setter passes to StringExtention.Left. Each MaxLength
      /// constant matches the argument used in its own setter.
      /// </summary>
      public static readonly int RootNameMaxLength = 50;

      /// <summary>
      /// Nullable columns start as null. CreateInsert and both update builders turn a null value
      /// into SQL NULL.
      /// </summary>
      private int? _ComponentTypeId = null;
      private int? _ComponentTypeId_ORIG = null;
      private bool ComponentTypeIdDirty = false;

      private string _ComponentTypeName = null;
      private string _ComponentTypeName_ORIG = null;
      private bool ComponentTypeNameDirty = false;
      public static readonly int ComponentTypeNameMaxLength = 50;

      private string _PartName = null;
      private string _PartName_ORIG = null;
      private bool PartNameDirty = false;
      public static readonly int PartNameMaxLength = 50;

      private string _VendorName = null;
      private string _VendorName_ORIG = null;
      private bool VendorNameDirty = false;
      public static readonly int VendorNameMaxLength = 50;

      private int? _TaskGroupInstanceId = null;
      private int? _TaskGroupInstanceId_ORIG = null;
      private bool TaskGroupInstanceIdDirty = false;

      /// <summary>
      /// Date columns are written into SQL text with the pattern yyyy-MM-dd'T'HH:mm:ss.fff under
      /// the invariant culture, so the output does not depend on the thread's regional settings.
      /// </summary>
      private DateTime? _InstallTime = null;
      private DateTime? _InstallTime_ORIG = null;
      private bool InstallTimeDirty = false;

      private string _InstallWorkerId = null;
      private string _InstallWorkerId_ORIG = null;
      private bool InstallWorkerIdDirty = false;
      /// <summary>
      /// The -1 here matches the -1 that the InstallWorkerId setter passes to StringExtention.Left.
      /// </summary>
      public static readonly int InstallWorkerIdMaxLength = -1;

      private DateTime? _RemoveTime = null;
      private DateTime? _RemoveTime_ORIG = null;
      private bool RemoveTimeDirty = false;

      private string _RemoveWorkerId = null;
      private string _RemoveWorkerId_ORIG = null;
      private bool RemoveWorkerIdDirty = false;
      public static readonly int RemoveWorkerIdMaxLength = -1;

      private string _LastEvent = null;
      private string _LastEvent_ORIG = null;
      private bool LastEventDirty = false;
      public static readonly int LastEventMaxLength = 50;

      private string _Metrics = null;
      private string _Metrics_ORIG = null;
      private bool MetricsDirty = false;
      public static readonly int MetricsMaxLength = -1;

      private string _Workers = null;
      private string _Workers_ORIG = null;
      private bool WorkersDirty = false;
      public static readonly int WorkersMaxLength = -1;

      #endregion
      #region Constructors

      /// <summary>
      /// Produces an unbound record. The parameterless persistence overloads throw until a Database
      /// is assigned by a Select method or one of the binding constructors.
      /// </summary>
      public vLadleCampaign() { }

      /// <summary>
      /// Binds the database but leaves every column at its default with no dirty flags set. Only
      /// values assigned afterwards through the properties are emitted by CreateInsert.
      /// </summary>
      public vLadleCampaign( Database database ) { mySQLObject = database; }

      /// <summary>
      /// Copies the source's current values but not its dirty flags, and takes those values as this
      /// copy's _ORIG baseline. As a result, the copy starts clean even when the source holds
      /// unsaved edits. The Database reference is shared with the source rather than duplicated.
      /// </summary>
      public vLadleCampaign( vLadleCampaign source ) 
      {
         _RootId = source.RootId;
         _RootId_ORIG = _RootId;

         _TaskId = source.TaskId;
         _TaskId_ORIG = _TaskId;

         _RootName = source.RootName;
         _RootName_ORIG = _RootName;

         _ComponentTypeId = source.ComponentTypeId;
         _ComponentTypeId_ORIG = _ComponentTypeId;

         _ComponentTypeName = source.ComponentTypeName;
         _ComponentTypeName_ORIG = _ComponentTypeName;

         _PartName = source.PartName;
         _PartName_ORIG = _PartName;

         _VendorName = source.VendorName;
         _VendorName_ORIG = _VendorName;

         _TaskGroupInstanceId = source.TaskGroupInstanceId;
         _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;

         _InstallTime = source.InstallTime;
         _InstallTime_ORIG = _InstallTime;

         _InstallWorkerId = source.InstallWorkerId;
         _InstallWorkerId_ORIG = _InstallWorkerId;

         _RemoveTime = source.RemoveTime;
         _RemoveTime_ORIG = _RemoveTime;

         _RemoveWorkerId = source.RemoveWorkerId;
         _RemoveWorkerId_ORIG = _RemoveWorkerId;

         _LastEvent = source.LastEvent;
         _LastEvent_ORIG = _LastEvent;

         _Metrics = source.Metrics;
         _Metrics_ORIG = _Metrics;

         _Workers = source.Workers;
         _Workers_ORIG = _Workers;

         mySQLObject = source.mySQLObject;
      }

      /// <summary>
      /// Loads a record from a DataRow without binding a database. Each logical column name is
      /// translated through ResolveColumns and the aliases. A column the row's table lacks is
      /// skipped and keeps its default, and each value read also becomes that column's _ORIG
      /// snapshot.
      /// </summary>
      public vLadleCampaign( DataRow sourceRow, params Tuple<string, string>[] aliases ) 
      {
            // ResolveColumns returns an entry for each of the fifteen names in ColumnNames. Each
            // entry holds either the matched table column or the alias-resolved name.
            var columnMap = ResolveColumns(sourceRow, aliases);

            if (columnMap != null)
            {
                // Reused for every column lookup, because TryGetValue overwrites it on each call.
                String columnName = "";
                columnMap.TryGetValue("RootId", out columnName);
                // DataColumnCollection's string indexer yields null for an unknown name, so this
                // check is what lets a row with only some of the columns load.
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    // Field<int> cannot convert DBNull, so a present RootId or TaskId column
                    // holding NULL throws here. The nullable columns below are read as int? or
                    // DateTime?, which map DBNull to null.
                    _RootId = sourceRow.Field<int>(columnName);
                }
                _RootId_ORIG = _RootId;

                columnMap.TryGetValue("TaskId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _TaskId = sourceRow.Field<int>(columnName);
                }
                _TaskId_ORIG = _TaskId;

                columnMap.TryGetValue("RootName", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _RootName = sourceRow.Field<string>(columnName);
                }
                _RootName_ORIG = _RootName;

                columnMap.TryGetValue("ComponentTypeId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    // Field<int?> turns a database NULL into a null ComponentTypeId instead of
                    // throwing.
                    _ComponentTypeId = sourceRow.Field<int?>(columnName);
                }
                _ComponentTypeId_ORIG = _ComponentTypeId;

                columnMap.TryGetValue("ComponentTypeName", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _ComponentTypeName = sourceRow.Field<string>(columnName);
                }
                _ComponentTypeName_ORIG = _ComponentTypeName;

                columnMap.TryGetValue("PartName", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _PartName = sourceRow.Field<string>(columnName);
                }
                _PartName_ORIG = _PartName;

                columnMap.TryGetValue("VendorName", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _VendorName = sourceRow.Field<string>(columnName);
                }
                _VendorName_ORIG = _VendorName;

                columnMap.TryGetValue("TaskGroupInstanceId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _TaskGroupInstanceId = sourceRow.Field<int?>(columnName);
                }
                _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;

                columnMap.TryGetValue("InstallTime", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    // Field<DateTime?> keeps a NULL install time as null, which later serializes
                    // back as SQL NULL.
                    _InstallTime = sourceRow.Field<DateTime?>(columnName);
                }
                _InstallTime_ORIG = _InstallTime;

                columnMap.TryGetValue("InstallWorkerId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _InstallWorkerId = sourceRow.Field<string>(columnName);
                }
                _InstallWorkerId_ORIG = _InstallWorkerId;

                columnMap.TryGetValue("RemoveTime", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _RemoveTime = sourceRow.Field<DateTime?>(columnName);
                }
                _RemoveTime_ORIG = _RemoveTime;

                columnMap.TryGetValue("RemoveWorkerId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _RemoveWorkerId = sourceRow.Field<string>(columnName);
                }
                _RemoveWorkerId_ORIG = _RemoveWorkerId;

                columnMap.TryGetValue("LastEvent", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _LastEvent = sourceRow.Field<string>(columnName);
                }
                _LastEvent_ORIG = _LastEvent;

                columnMap.TryGetValue("Metrics", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _Metrics = sourceRow.Field<string>(columnName);
                }
                _Metrics_ORIG = _Metrics;

                columnMap.TryGetValue("Workers", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _Workers = sourceRow.Field<string>(columnName);
                }
                _Workers_ORIG = _Workers;

            }
      }
      
      /// <summary>
      /// Performs the same loading as the DataRow-only constructor and also stores the Database, so
      /// the parameterless overloads work on the result. The Database is assigned inside the
      /// columnMap null check, together with the column reads.
      /// </summary>
      public vLadleCampaign( Database database, DataRow sourceRow, params Tuple<string, string>[] aliases )
      {
            var columnMap = ResolveColumns(sourceRow, aliases);

            if (columnMap != null)
            {
                mySQLObject = database;
                String columnName = "";
                columnMap.TryGetValue("RootId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _RootId = sourceRow.Field<int>(columnName);
                }
                _RootId_ORIG = _RootId;

                columnMap.TryGetValue("TaskId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _TaskId = sourceRow.Field<int>(columnName);
                }
                _TaskId_ORIG = _TaskId;

                columnMap.TryGetValue("RootName", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _RootName = sourceRow.Field<string>(columnName);
                }
                _RootName_ORIG = _RootName;

                columnMap.TryGetValue("ComponentTypeId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _ComponentTypeId = sourceRow.Field<int?>(columnName);
                }
                _ComponentTypeId_ORIG = _ComponentTypeId;

                columnMap.TryGetValue("ComponentTypeName", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _ComponentTypeName = sourceRow.Field<string>(columnName);
                }
                _ComponentTypeName_ORIG = _ComponentTypeName;

                columnMap.TryGetValue("PartName", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _PartName = sourceRow.Field<string>(columnName);
                }
                _PartName_ORIG = _PartName;

                columnMap.TryGetValue("VendorName", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _VendorName = sourceRow.Field<string>(columnName);
                }
                _VendorName_ORIG = _VendorName;

                columnMap.TryGetValue("TaskGroupInstanceId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _TaskGroupInstanceId = sourceRow.Field<int?>(columnName);
                }
                _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;

                columnMap.TryGetValue("InstallTime", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _InstallTime = sourceRow.Field<DateTime?>(columnName);
                }
                _InstallTime_ORIG = _InstallTime;

                columnMap.TryGetValue("InstallWorkerId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _InstallWorkerId = sourceRow.Field<string>(columnName);
                }
                _InstallWorkerId_ORIG = _InstallWorkerId;

                columnMap.TryGetValue("RemoveTime", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _RemoveTime = sourceRow.Field<DateTime?>(columnName);
                }
                _RemoveTime_ORIG = _RemoveTime;

                columnMap.TryGetValue("RemoveWorkerId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _RemoveWorkerId = sourceRow.Field<string>(columnName);
                }
                _RemoveWorkerId_ORIG = _RemoveWorkerId;

                columnMap.TryGetValue("LastEvent", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _LastEvent = sourceRow.Field<string>(columnName);
                }
                _LastEvent_ORIG = _LastEvent;

                columnMap.TryGetValue("Metrics", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _Metrics = sourceRow.Field<string>(columnName);
                }
                _Metrics_ORIG = _Metrics;

                columnMap.TryGetValue("Workers", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    _Workers = sourceRow.Field<string>(columnName);
                }
                _Workers_ORIG = _Workers;

            }
      }

      #endregion

      #region Database Wrappers

      /// <summary>
      /// This function resolve the columns and alias names needed
      /// for the passed in data row.  This is useful because the column
      /// names of the views are all different but we can't create aliases
      /// for all the column names on the view because it might break other
      /// code that depends on the view.
      /// </summary>
      /// <param name="sourceRow"></param>
      public Dictionary<String, String> ResolveColumns(DataRow sourceRow, Tuple<String, String>[] aliases )
      {
         // Returns a map from each logical name in ColumnNames to the result-set column to read.
         // For a table wider than fifteen columns, it looks for fifteen consecutive columns whose
         // names start with the alias-resolved names in ColumnNames order. If the table is not
         // wider, or no complete run is found, each name maps to its alias or to itself.
         String columnName = "";
         Dictionary<String, String> columns = new Dictionary<String, String>();

         // Only a result set with more columns than ColumnNames is scanned. A table of equal or
         // smaller width goes straight to the alias fallback below.
         if (sourceRow.Table.Columns.Count > ColumnNames.Length)
         {
            //Is some kind of view
            int fieldCount = sourceRow.Table.Columns.Count;
            int i = 0;
            int j = 0;
            // i walks the table columns and j walks ColumnNames. Example with columns X, RootId,
            // TaskId, …, Workers (16 in all): X fails against RootId while j is 0, so i moves to
            // 1. The next fifteen columns then match one by one, and the loop ends with j at 15.
            while (i < fieldCount && j < ColumnNames.Length)
            {
               // Is a column defined in this set
               columnName = GetAlias(aliases, ColumnNames[j]);
               // StartsWith makes this a prefix match, so a table column named RootId2 also
               // satisfies RootId, and the real table column name is what gets stored in the map.
               if (sourceRow.Table.Columns[i].ColumnName.StartsWith(columnName))
               {
                  // Table column found
                  columns.Add(ColumnNames[j], sourceRow.Table.Columns[i].ColumnName);

                  // Map next column
                  i++;
                  j++;
               }
               else
               {
                  // Table Column does not match
                  if (j == 0) i++;
                  // Together with the i++ just above, which runs only when the first name fails, a
                  // mismatch partway through a run retries the same column i against
                  // ColumnNames[0] and discards the partial map. Advancing i on a first-name miss
                  // keeps the scan moving, so the loop ends.
                  j = 0;
                  columns.Clear();
               }
            }

            // See if all define columns are mapped
            if (j != ColumnNames.Length)
            {
               // All column not mapped
               columns.Clear();
            }
         }

         // Reached when the table is not wider than ColumnNames, or when the scan found no
         // complete run of fifteen. Each logical name then maps to its alias or to itself, and the
         // constructors' per-column existence check decides what is actually read.
         if (columns.Count == 0)
         {
            foreach ( string col in ColumnNames )
            {
               columns.Add(col, GetAlias(aliases, col));
            }
         }
         return columns;
      }

      /// <summary>
      /// Returns Item2 of the first tuple whose Item1 equals columnName, otherwise columnName
      /// unchanged, and a null aliases array also returns it unchanged. Example: with ("RootId",
      /// "LadleRootId") passed in, GetAlias(aliases, "RootId") gives LadleRootId, and any other
      /// name comes back as given.
      /// </summary>
      public static String GetAlias(Tuple<String, String>[] aliases, String columnName)
      {
         // Resolve column alias
         if (aliases != null)
         {
            // String == is ordinal and case-sensitive, so an alias keyed rootid would not match
            // RootId. When two tuples share the same Item1, the earlier one wins.
            Tuple<String, String> column = Array.Find(aliases, x => x.Item1 == columnName);
            columnName = column != null ? column.Item2 : columnName;
         }
         return columnName;
      }


      /// <summary>
      /// Runs an unfiltered SELECT and builds a record from the first row, or returns null when the
      /// view is empty. Without ORDER BY, the first row is whichever one the database returns
      /// first. The record is bound to the database after construction because the DataRow
      /// constructor does not bind one.
      /// </summary>
      public static vLadleCampaign SelectOne( Database database )
      {
         vLadleCampaign model = null;

         String sqlText = "SELECT * FROM vLadleCampaign";

         // Only Rows[0] of the returned table is used, and the remaining rows are ignored.
         DataTable dt = database.ExecuteSelect(sqlText);

         if ( dt.Rows.Count > 0 )
         {
            model = new vLadleCampaign(dt.Rows[0]);
            model.mySQLObject = database;
         }

         return model;
      }

      public static void SelectMax()
      {
         
      }

      /// <summary>
      /// Builds one SELECT from the optional pieces and returns one bound record per row, in result
      /// order. An empty view gives an empty list, never null. where and orderBy are SQL fragments
      /// without their keywords and are inserted verbatim. Example: rowCount 10, where RootId = 3
      /// and orderBy InstallTime DESC produce SELECT TOP 10 * FROM vLadleCampaign WHERE RootId = 3
      /// ORDER BY InstallTime DESC.
      /// </summary>
      public static List<vLadleCampaign> SelectMany( Database database, String where = "", String orderBy = "", int rowCount = 0 )
      {
         List<vLadleCampaign> objects = new List<vLadleCampaign>();
         String sqlText = "";

         // A rowCount of zero or less means no TOP limit at all.
         if ( rowCount > 0 )
         {
            // Reading .Length means a null where or orderBy throws a NullReferenceException. Pass
            // an empty string to leave a clause out.
            if( where.Length > 0 )
            {
               sqlText = String.Format("SELECT TOP {0} * FROM vLadleCampaign WHERE {1}", rowCount, where);
            }
            else
            {
               sqlText = String.Format("SELECT TOP {0} * FROM vLadleCampaign", rowCount);
            }
         }
         else
         {
            if ( where.Length > 0 )
            {
               sqlText = String.Format("SELECT * FROM vLadleCampaign WHERE {0}", where);
            }
            else
            {
               sqlText = String.Format("SELECT * FROM vLadleCampaign");
            }
         }

         // ORDER BY is appended last so that it follows whichever TOP or WHERE form was chosen
         // above.
         if ( orderBy.Length > 0 )
         {
            sqlText = sqlText + String.Format(" ORDER BY {0}", orderBy);
         }

         DataTable dt = database.ExecuteSelect(sqlText);

         foreach ( DataRow dr in dt.Rows )
         {
            // Rows are read with no aliases, so ResolveColumns uses the plain names unless the
            // result is wider than the view. Each record is then bound to the same database.
            vLadleCampaign model = new vLadleCampaign(dr);
            model.mySQLObject = database;

            objects.Add(model);
         }

         return objects;
      }

      /// <summary>
      /// Builds an INSERT that lists only the columns whose setter has run since the last load or
      /// save, in ColumnNames order, and returns an empty string when none has run. Example: after
      /// setting TaskId to 7 and RootName to Ladle 'A', it returns INSERT INTO
      /// vLadleCampaign(TaskId,RootName) VALUES (7,'Ladle ''A''').
      /// </summary>
      public String CreateInsert()
      {
         // Base insert command text.
         String sqlText = @"INSERT INTO vLadleCampaign";

         // The column list and the value list are built side by side, so the nth name always pairs
         // with the nth value.
         String insertText = "(";
         String valueText = " VALUES (";
         // seperator stays empty until the first column is added, and each later column is
         // prefixed with a comma. If seperator is still empty at the end, nothing was dirty.
         String seperator = "";

         // Construct insert column/value list
         if( RootIdDirty == true )
         {
            insertText += String.Format("{0}RootId", seperator);
            // Integer values are written unquoted through String.Format.
            valueText += String.Format("{0}{1}", seperator, _RootId);
            seperator = ",";
         }
          
         if( TaskIdDirty == true )
         {
            insertText += String.Format("{0}TaskId", seperator);
            valueText += String.Format("{0}{1}", seperator, _TaskId);
            seperator = ",";
         }
          
         if( RootNameDirty == true )
         {
            insertText += String.Format("{0}RootName", seperator);

            // Reads through the property and doubles each single quote so the value can sit inside
            // a quoted SQL literal. A null value is written as the bare keyword null instead.
            String tmpRootName = RootName;
            tmpRootName = tmpRootName?.Replace("'", "''");
            valueText += tmpRootName == null ? String.Format("{0}null", seperator) : String.Format("{0}'{1}'", seperator, tmpRootName);
            seperator = ",";
         }
          
         if( ComponentTypeIdDirty == true )
         {
            insertText += String.Format("{0}ComponentTypeId", seperator);
            // A null nullable int prints NULL through the ?? fallback, and any other value prints
            // as the plain number.
            valueText += String.Format("{0}{1}", seperator, _ComponentTypeId?.ToString() ?? "NULL");
            seperator = ",";
         }
          
         if( ComponentTypeNameDirty == true )
         {
            insertText += String.Format("{0}ComponentTypeName", seperator);

            String tmpComponentTypeName = ComponentTypeName;
            tmpComponentTypeName = tmpComponentTypeName?.Replace("'", "''");
            valueText += tmpComponentTypeName == null ? String.Format("{0}null", seperator) : String.Format("{0}'{1}'", seperator, tmpComponentTypeName);
            seperator = ",";
         }
          
         if( PartNameDirty == true )
         {
            insertText += String.Format("{0}PartName", seperator);

            String tmpPartName = PartName;
            tmpPartName = tmpPartName?.Replace("'", "''");
            valueText += tmpPartName == null ? String.Format("{0}null", seperator) : String.Format("{0}'{1}'", seperator, tmpPartName);
            seperator = ",";
         }
          
         if( VendorNameDirty == true )
         {
            insertText += String.Format("{0}VendorName", seperator);

            String tmpVendorName = VendorName;
            tmpVendorName = tmpVendorName?.Replace("'", "''");
            valueText += tmpVendorName == null ? String.Format("{0}null", seperator) : String.Format("{0}'{1}'", seperator, tmpVendorName);
            seperator = ",";
         }
          
         if( TaskGroupInstanceIdDirty == true )
         {
            insertText += String.Format("{0}TaskGroupInstanceId", seperator);
            valueText += String.Format("{0}{1}", seperator, _TaskGroupInstanceId?.ToString() ?? "NULL");
            seperator = ",";
         }
          
         if( InstallTimeDirty == true )
         {
            insertText += String.Format("{0}InstallTime", seperator);
            // A null date becomes null. Any other date is quoted in the invariant pattern, with a
            // literal T between date and time and three fractional-second digits.
            valueText += _InstallTime == null ? String.Format("{0}null", seperator) : String.Format("{0}'{1}'", seperator, _InstallTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
            seperator = ",";
         }
          
         if( InstallWorkerIdDirty == true )
         {
            insertText += String.Format("{0}InstallWorkerId", seperator);

            String tmpInstallWorkerId = InstallWorkerId;
            tmpInstallWorkerId = tmpInstallWorkerId?.Replace("'", "''");
            valueText += tmpInstallWorkerId == null ? String.Format("{0}null", seperator) : String.Format("{0}'{1}'", seperator, tmpInstallWorkerId);
            seperator = ",";
         }
          
         if( RemoveTimeDirty == true )
         {
            insertText += String.Format("{0}RemoveTime", seperator);
            // RemoveTime follows the same null and quoting rules as InstallTime.
            valueText += _RemoveTime == null ? String.Format("{0}null", seperator) : String.Format("{0}'{1}'", seperator, _RemoveTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
            seperator = ",";
         }
          
         if( RemoveWorkerIdDirty == true )
         {
            insertText += String.Format("{0}RemoveWorkerId", seperator);

            String tmpRemoveWorkerId = RemoveWorkerId;
            tmpRemoveWorkerId = tmpRemoveWorkerId?.Replace("'", "''");
            valueText += tmpRemoveWorkerId == null ? String.Format("{0}null", seperator) : String.Format("{0}'{1}'", seperator, tmpRemoveWorkerId);
            seperator = ",";
         }
          
         if( LastEventDirty == true )
         {
            insertText += String.Format("{0}LastEvent", seperator);

            String tmpLastEvent = LastEvent;
            tmpLastEvent = tmpLastEvent?.Replace("'", "''");
            valueText += tmpLastEvent == null ? String.Format("{0}null", seperator) : String.Format("{0}'{1}'", seperator, tmpLastEvent);
            seperator = ",";
         }
          
         if( MetricsDirty == true )
         {
            insertText += String.Format("{0}Metrics", seperator);

            String tmpMetrics = Metrics;
            tmpMetrics = tmpMetrics?.Replace("'", "''");
            valueText += tmpMetrics == null ? String.Format("{0}null", seperator) : String.Format("{0}'{1}'", seperator, tmpMetrics);
            seperator = ",";
         }
          
         if( WorkersDirty == true )
         {
            insertText += String.Format("{0}Workers", seperator);

            String tmpWorkers = Workers;
            tmpWorkers = tmpWorkers?.Replace("'", "''");
            valueText += tmpWorkers == null ? String.Format("{0}null", seperator) : String.Format("{0}'{1}'", seperator, tmpWorkers);
            seperator = ",";
         }
          
         // Returning an empty string instead of an INSERT with an empty column list lets Insert
         // skip the database call entirely.
         if (seperator.Length == 0) return "";
         sqlText += insertText + ")";
         sqlText += valueText + ")";

         return sqlText;
      }

      /// <summary>
      /// Executes CreateInsert's statement and returns the database's InsertResults, or null when
      /// no column was dirty. The flags are cleared and the _ORIG snapshots advanced only when the
      /// result reports at least one affected row. On a null result or zero rows, the record stays
      /// dirty, so a retry sends the same columns again.
      /// </summary>
      public InsertResults Insert( Database database )
      {
         InsertResults ir = null;

         String sqlText = CreateInsert();

         if ( sqlText.Length > 0 )
         {
            // A null InsertResults from the database is handled like a failed insert and leaves
            // every flag in place.
            ir = database.ExecuteInsert(sqlText);

            if (ir != null && ir.RowCount > 0 )
            {
               // Make object not dirty
               dirty = false;
               RootIdDirty = false;
               TaskIdDirty = false;
               RootNameDirty = false;
               ComponentTypeIdDirty = false;
               ComponentTypeNameDirty = false;
               PartNameDirty = false;
               VendorNameDirty = false;
               TaskGroupInstanceIdDirty = false;
               InstallTimeDirty = false;
               InstallWorkerIdDirty = false;
               RemoveTimeDirty = false;
               RemoveWorkerIdDirty = false;
               LastEventDirty = false;
               MetricsDirty = false;
               WorkersDirty = false;
               // Advancing the snapshots makes the saved values the new baseline for ResetRecord
               // and for the change comparison in Update(database, where).
               _RootId_ORIG = _RootId;
               _TaskId_ORIG = _TaskId;
               _RootName_ORIG = _RootName;
               _ComponentTypeId_ORIG = _ComponentTypeId;
               _ComponentTypeName_ORIG = _ComponentTypeName;
               _PartName_ORIG = _PartName;
               _VendorName_ORIG = _VendorName;
               _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
               _InstallTime_ORIG = _InstallTime;
               _InstallWorkerId_ORIG = _InstallWorkerId;
               _RemoveTime_ORIG = _RemoveTime;
               _RemoveWorkerId_ORIG = _RemoveWorkerId;
               _LastEvent_ORIG = _LastEvent;
               _Metrics_ORIG = _Metrics;
               _Workers_ORIG = _Workers;
      }
         }

         return ir;
      }

      /// <summary>
      /// Uses the Database bound at construction or by a Select method, and throws before any SQL
      /// is built when none is bound.
      /// </summary>
      public InsertResults Insert()
      {
         InsertResults ir = null;

         if (mySQLObject != null)
         {
             ir = Insert(mySQLObject);
         }
         else
         {
             throw new Exception("SQLObject is null");
         }

         return ir;
      }

      // Update methods

      public String CreateUpdate()
      {
         // Builds an UPDATE with one SET entry per dirty column, in ColumnNames order, and no
         // WHERE clause, so executing it changes every row of vLadleCampaign. It returns an empty
         // string whenever the record-level dirty flag is false.
         String sqlText = "";

         if ( dirty == true )
         {     
               // dirty is cleared first and set again by each dirty column, so it ends true only
               // if at least one column contributed to the SET list. Example: with only LastEvent
               // set to Cast, the result is UPDATE vLadleCampaign SET LastEvent = 'Cast'.
               dirty = false;

               String seperator = "";
               String setText = "";

               // Base update command text.
               sqlText = "UPDATE vLadleCampaign SET ";

               // Construct set column/value list

               if (RootIdDirty == true)
               {
                  // The per-column flags are left set here, and only a successful
                  // UpdateNoWhereClause clears them. Calling CreateUpdate on its own therefore
                  // returns the same text on each call.
                  dirty = true;
                  
                     setText = String.Format("{0}RootId = {1}", seperator, _RootId);
                     
                     seperator = ",";
                     sqlText += setText;
                  }
                  
               if( TaskIdDirty == true )
               {
                  dirty = true;
                  
                     setText = String.Format("{0}TaskId = {1}", seperator, _TaskId);
                     
                     seperator = ",";
                     sqlText += setText;
                  }
                  
               if( RootNameDirty == true )
               {
                  dirty = true;
                  // The null check comes first because the else branch calls Replace without a
                  // null guard. A null string is written as NULL.
                  if( RootName == null )
                        {
                           setText = String.Format("{0}RootName = NULL", seperator, _RootName);
                        }
                        else
                        {

                           String tmpRootName = RootName;
                           tmpRootName = tmpRootName.Replace("'", "''");
                  setText = String.Format("{0}RootName = '{1}'", seperator, tmpRootName);
                        }
                  
                     seperator = ",";
                     sqlText += setText;
                  }
                  
               if( ComponentTypeIdDirty == true )
               {
                  dirty = true;
                  // A null ComponentTypeId becomes NULL, and any other value is printed as an
                  // unquoted number.
                  if ( _ComponentTypeId == null )
                  {
                     setText = String.Format("{0}ComponentTypeId = NULL", seperator, _ComponentTypeId);
                  }
                  else
                  {
                     setText = String.Format("{0}ComponentTypeId = {1}", seperator, _ComponentTypeId);
                  }
                  
                  seperator = ",";
                  sqlText += setText;
               }
                  
               if( ComponentTypeNameDirty == true )
               {
                  dirty = true;
                  if( ComponentTypeName == null )
                        {
                           setText = String.Format("{0}ComponentTypeName = NULL", seperator, _ComponentTypeName);
                        }
                        else
                        {

                           String tmpComponentTypeName = ComponentTypeName;
                           tmpComponentTypeName = tmpComponentTypeName.Replace("'", "''");
                  setText = String.Format("{0}ComponentTypeName = '{1}'", seperator, tmpComponentTypeName);
                        }
                  
                     seperator = ",";
                     sqlText += setText;
                  }
                  
               if( PartNameDirty == true )
               {
                  dirty = true;
                  if( PartName == null )
                        {
                           setText = String.Format("{0}PartName = NULL", seperator, _PartName);
                        }
                        else
                        {

                           String tmpPartName = PartName;
                           tmpPartName = tmpPartName.Replace("'", "''");
                  setText = String.Format("{0}PartName = '{1}'", seperator, tmpPartName);
                        }
                  
                     seperator = ",";
                     sqlText += setText;
                  }
                  
               if( VendorNameDirty == true )
               {
                  dirty = true;
                  if( VendorName == null )
                        {
                           setText = String.Format("{0}VendorName = NULL", seperator, _VendorName);
                        }
                        else
                        {

                           String tmpVendorName = VendorName;
                           tmpVendorName = tmpVendorName.Replace("'", "''");
                  setText = String.Format("{0}VendorName = '{1}'", seperator, tmpVendorName);
                        }
                  
                     seperator = ",";
                     sqlText += setText;
                  }
                  
               // TaskGroupInstanceId follows the same nullable-integer rule as ComponentTypeId.
               if( TaskGroupInstanceIdDirty == true )
               {
                  dirty = true;
                  if ( _TaskGroupInstanceId == null )
                  {
                     setText = String.Format("{0}TaskGroupInstanceId = NULL", seperator, _TaskGroupInstanceId);
                  }
                  else
                  {
                     setText = String.Format("{0}TaskGroupInstanceId = {1}", seperator, _TaskGroupInstanceId);
                  }
                  
                  seperator = ",";
                  sqlText += setText;
               }
                  
               if( InstallTimeDirty == true )
               {
                  dirty = true;
                  if ( _InstallTime == null )
                  {
                     setText = String.Format("{0}InstallTime = NULL", seperator, _InstallTime);
                  }
                  else
                  {
                     // The date is quoted in the same invariant format that CreateInsert uses, so
                     // inserts and updates write identical text for the same value.
                     setText = String.Format("{0}InstallTime = '{1}'", seperator, _InstallTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                  }
                  
                  seperator = ",";
                  sqlText += setText;
               }
                  
               if( InstallWorkerIdDirty == true )
               {
                  dirty = true;
                  if( InstallWorkerId == null )
                        {
                           setText = String.Format("{0}InstallWorkerId = NULL", seperator, _InstallWorkerId);
                        }
                        else
                        {

                           String tmpInstallWorkerId = InstallWorkerId;
                           tmpInstallWorkerId = tmpInstallWorkerId.Replace("'", "''");
                  setText = String.Format("{0}InstallWorkerId = '{1}'", seperator, tmpInstallWorkerId);
                        }
                  
                     seperator = ",";
                     sqlText += setText;
                  }
                  
               if( RemoveTimeDirty == true )
               {
                  dirty = true;
                  if ( _RemoveTime == null )
                  {
                     setText = String.Format("{0}RemoveTime = NULL", seperator, _RemoveTime);
                  }
                  else
                  {
                     setText = String.Format("{0}RemoveTime = '{1}'", seperator, _RemoveTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                  }
                  
                  seperator = ",";
                  sqlText += setText;
               }
                  
               // RemoveWorkerId, like every string column here, has its quotes doubled before
               // being wrapped in single quotes.
               if( RemoveWorkerIdDirty == true )
               {
                  dirty = true;
                  if( RemoveWorkerId == null )
                        {
                           setText = String.Format("{0}RemoveWorkerId = NULL", seperator, _RemoveWorkerId);
                        }
                        else
                        {

                           String tmpRemoveWorkerId = RemoveWorkerId;
                           tmpRemoveWorkerId = tmpRemoveWorkerId.Replace("'", "''");
                  setText = String.Format("{0}RemoveWorkerId = '{1}'", seperator, tmpRemoveWorkerId);
                        }
                  
                     seperator = ",";
                     sqlText += setText;
                  }
                  
               if( LastEventDirty == true )
               {
                  dirty = true;
                  if( LastEvent == null )
                        {
                           setText = String.Format("{0}LastEvent = NULL", seperator, _LastEvent);
                        }
                        else
                        {

                           String tmpLastEvent = LastEvent;
                           tmpLastEvent = tmpLastEvent.Replace("'", "''");
                  setText = String.Format("{0}LastEvent = '{1}'", seperator, tmpLastEvent);
                        }
                  
                     seperator = ",";
                     sqlText += setText;
                  }
                  
               if( MetricsDirty == true )
               {
                  dirty = true;
                  if( Metrics == null )
                        {
                           setText = String.Format("{0}Metrics = NULL", seperator, _Metrics);
                        }
                        else
                        {

                           String tmpMetrics = Metrics;
                           tmpMetrics = tmpMetrics.Replace("'", "''");
                  setText = String.Format("{0}Metrics = '{1}'", seperator, tmpMetrics);
                        }
                  
                     seperator = ",";
                     sqlText += setText;
                  }
                  
               if( WorkersDirty == true )
               {
                  dirty = true;
                  if( Workers == null )
                        {
                           setText = String.Format("{0}Workers = NULL", seperator, _Workers);
                        }
                        else
                        {

                           String tmpWorkers = Workers;
                           tmpWorkers = tmpWorkers.Replace("'", "''");
                  setText = String.Format("{0}Workers = '{1}'", seperator, tmpWorkers);
                        }
                  
                     seperator = ",";
                     sqlText += setText;
                  }

         }

         // if nothing changed then don't update
         if( dirty == false )
         {
            // Runs both when the record was clean on entry and when no column flag was set.
            // Callers therefore receive either a complete statement or an empty string, never the
            // bare SET prefix.
            sqlText = "";
         }

         return sqlText;
      }

      /// <summary>
      /// Executes CreateUpdate's statement and reports success when at least one row changed. With
      /// nothing dirty, no SQL runs and it returns true. On success, all flags are cleared and the
      /// snapshots advanced. On zero affected rows they stay set, and CreateUpdate has already left
      /// dirty true.
      /// </summary>
      public Boolean UpdateNoWhereClause( Database database )
      {
         Boolean successFlag = true;

         String sqlText = CreateUpdate();

         if ( sqlText.Length > 0 )
         {
            // ExecuteUpdate's count is compared with zero, so an update that touches no rows
            // counts as a failure.
            successFlag = database.ExecuteUpdate(sqlText)>0;

            if ( successFlag == true )
            {
               // Make object not dirty
               dirty = false;
               // Flags and snapshots are reset only after rows were actually affected, which keeps
               // a failed update retryable.
               RootIdDirty = false;
               TaskIdDirty = false;
               RootNameDirty = false;
               ComponentTypeIdDirty = false;
               ComponentTypeNameDirty = false;
               PartNameDirty = false;
               VendorNameDirty = false;
               TaskGroupInstanceIdDirty = false;
               InstallTimeDirty = false;
               InstallWorkerIdDirty = false;
               RemoveTimeDirty = false;
               RemoveWorkerIdDirty = false;
               LastEventDirty = false;
               MetricsDirty = false;
               WorkersDirty = false;
               _RootId_ORIG = _RootId;
               _TaskId_ORIG = _TaskId;
               _RootName_ORIG = _RootName;
               _ComponentTypeId_ORIG = _ComponentTypeId;
               _ComponentTypeName_ORIG = _ComponentTypeName;
               _PartName_ORIG = _PartName;
               _VendorName_ORIG = _VendorName;
               _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
               _InstallTime_ORIG = _InstallTime;
               _InstallWorkerId_ORIG = _InstallWorkerId;
               _RemoveTime_ORIG = _RemoveTime;
               _RemoveWorkerId_ORIG = _RemoveWorkerId;
               _LastEvent_ORIG = _LastEvent;
               _Metrics_ORIG = _Metrics;
               _Workers_ORIG = _Workers;
            }
         }

         return successFlag;
      }

      /// <summary>
      /// Throws when no Database is bound, and otherwise delegates to
      /// UpdateNoWhereClause(Database).
      /// </summary>
      public Boolean UpdateNoWhereClause()
      {
         Boolean successFlag = false;
         
         if(mySQLObject !=null)
         {
             successFlag = UpdateNoWhereClause(mySQLObject);
         }
         else
         {
             throw new Exception("SQLObject is null");
         }


         return successFlag;
      }
      
      /// <summary>
      /// Picks columns by comparing each current value with its _ORIG snapshot, so a setter that
      /// stored the same value adds nothing. It leaves the dirty flags and snapshots as they were,
      /// so a second call sends the same SET list again. where is appended after a single space and
      /// must carry its own WHERE keyword.
      /// </summary>
      public Boolean Update( Database database, String where )
      {
         Boolean successFlag = true;

               String seperator = "";
               String setText = "";

               // Base update command text.
               String sqlText = "UPDATE vLadleCampaign SET ";

               // Construct set column/value list

               if (_RootId != _RootId_ORIG)
               {
                  setText = String.Format("{0}RootId = {1}", seperator, _RootId);
                     
                  seperator = ",";
                  sqlText += setText;
               }
                  
               if( _TaskId != _TaskId_ORIG )
               {
                  setText = String.Format("{0}TaskId = {1}", seperator, _TaskId);
                     
                  seperator = ",";
                  sqlText += setText;
               }
                  
               if( _RootName != _RootName_ORIG )
               {

                  String tmpRootName = RootName;
                  // Uses the same quoting rule as CreateInsert, so a null string becomes NULL and
                  // embedded quotes are doubled.
                  tmpRootName = tmpRootName?.Replace("'", "''");
                  setText = tmpRootName == null ? String.Format("{0}RootName = NULL", seperator) : String.Format("{0}RootName = '{1}'", seperator, tmpRootName);
                     
                  seperator = ",";
                  sqlText += setText;
               }
                  
               // Lifted != on int? treats two nulls as equal and null as different from any
               // number, so clearing a loaded value counts as a change.
               if( _ComponentTypeId != _ComponentTypeId_ORIG )
               {
                  // A null prints NULL through the ?? fallback, matching CreateInsert.
                  setText = String.Format("{0}ComponentTypeId = {1}", seperator, _ComponentTypeId?.ToString() ?? "NULL");
                  
                  seperator = ",";
                  sqlText += setText;
               }
                  
               // String != compares contents, not references, so reassigning an equal string does
               // not add a SET entry.
               if( _ComponentTypeName != _ComponentTypeName_ORIG )
               {

                  String tmpComponentTypeName = ComponentTypeName;
                  tmpComponentTypeName = tmpComponentTypeName?.Replace("'", "''");
                  setText = tmpComponentTypeName == null ? String.Format("{0}ComponentTypeName = NULL", seperator) : String.Format("{0}ComponentTypeName = '{1}'", seperator, tmpComponentTypeName);
                     
                  seperator = ",";
                  sqlText += setText;
               }
                  
               if( _PartName != _PartName_ORIG )
               {

                  String tmpPartName = PartName;
                  tmpPartName = tmpPartName?.Replace("'", "''");
                  setText = tmpPartName == null ? String.Format("{0}PartName = NULL", seperator) : String.Format("{0}PartName = '{1}'", seperator, tmpPartName);
                     
                  seperator = ",";
                  sqlText += setText;
               }
                  
               if( _VendorName != _VendorName_ORIG )
               {

                  String tmpVendorName = VendorName;
                  tmpVendorName = tmpVendorName?.Replace("'", "''");
                  setText = tmpVendorName == null ? String.Format("{0}VendorName = NULL", seperator) : String.Format("{0}VendorName = '{1}'", seperator, tmpVendorName);
                     
                  seperator = ",";
                  sqlText += setText;
               }
                  
               if( _TaskGroupInstanceId != _TaskGroupInstanceId_ORIG )
               {
                  setText = String.Format("{0}TaskGroupInstanceId = {1}", seperator, _TaskGroupInstanceId?.ToString() ?? "NULL");
                  
                  seperator = ",";
                  sqlText += setText;
               }
                  
               // DateTime? comparison is lifted in the same way as int?, and the SET value uses
               // the shared invariant date format.
               if( _InstallTime != _InstallTime_ORIG )
               {
                  setText = _InstallTime == null ? String.Format("{0}InstallTime = NULL", seperator) : String.Format("{0}InstallTime = '{1}'", seperator, _InstallTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                  
                  seperator = ",";
                  sqlText += setText;
               }
                  
               if( _InstallWorkerId != _InstallWorkerId_ORIG )
               {

                  String tmpInstallWorkerId = InstallWorkerId;
                  tmpInstallWorkerId = tmpInstallWorkerId?.Replace("'", "''");
                  setText = tmpInstallWorkerId == null ? String.Format("{0}InstallWorkerId = NULL", seperator) : String.Format("{0}InstallWorkerId = '{1}'", seperator, tmpInstallWorkerId);
                     
                  seperator = ",";
                  sqlText += setText;
               }
                  
               if( _RemoveTime != _RemoveTime_ORIG )
               {
                  setText = _RemoveTime == null ? String.Format("{0}RemoveTime = NULL", seperator) : String.Format("{0}RemoveTime = '{1}'", seperator, _RemoveTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                  
                  seperator = ",";
                  sqlText += setText;
               }
                  
               if( _RemoveWorkerId != _RemoveWorkerId_ORIG )
               {

                  String tmpRemoveWorkerId = RemoveWorkerId;
                  tmpRemoveWorkerId = tmpRemoveWorkerId?.Replace("'", "''");
                  setText = tmpRemoveWorkerId == null ? String.Format("{0}RemoveWorkerId = NULL", seperator) : String.Format("{0}RemoveWorkerId = '{1}'", seperator, tmpRemoveWorkerId);
                     
                  seperator = ",";
                  sqlText += setText;
               }
                  
               if( _LastEvent != _LastEvent_ORIG )
               {

                  String tmpLastEvent = LastEvent;
                  tmpLastEvent = tmpLastEvent?.Replace("'", "''");
                  setText = tmpLastEvent == null ? String.Format("{0}LastEvent = NULL", seperator) : String.Format("{0}LastEvent = '{1}'", seperator, tmpLastEvent);
                     
                  seperator = ",";
                  sqlText += setText;
               }
                  
               if( _Metrics != _Metrics_ORIG )
               {

                  String tmpMetrics = Metrics;
                  tmpMetrics = tmpMetrics?.Replace("'", "''");
                  setText = tmpMetrics == null ? String.Format("{0}Metrics = NULL", seperator) : String.Format("{0}Metrics = '{1}'", seperator, tmpMetrics);
                     
                  seperator = ",";
                  sqlText += setText;
               }
                  
               // Workers is the last candidate column, after which seperator shows whether any
               // column differed.
               if( _Workers != _Workers_ORIG )
               {

                  String tmpWorkers = Workers;
                  tmpWorkers = tmpWorkers?.Replace("'", "''");
                  setText = tmpWorkers == null ? String.Format("{0}Workers = NULL", seperator) : String.Format("{0}Workers = '{1}'", seperator, tmpWorkers);
                     
                  seperator = ",";
                  sqlText += setText;
               }
                  
         // The where text is appended before the emptiness check, but the statement only runs when
         // at least one column differed.
         sqlText += " ";
         sqlText += where;

         // If no column differs, no SQL is sent and the method returns true.
         if ( seperator.Length > 0 )
         {
            successFlag = database.ExecuteUpdate(sqlText)>0;
         }
         
         return successFlag;
      }

      /// <summary>
      /// Counts every row in vLadleCampaign. When the view is empty it inserts the dirty columns,
      /// otherwise it runs UpdateNoWhereClause, which applies to every row. The update outcome is
      /// reported as an InsertResults built with 1 on success or 0 on failure, with null and false
      /// as the other arguments.
      /// </summary>
      public InsertResults InsertOrUpdateNoWhereClause( Database database )
      {
         InsertResults ir = null;
         
         Boolean doInsert = true;

         String sqlText = String.Format("SELECT COUNT(*) FROM vLadleCampaign ");

         // Runs a COUNT(*) with no filter, so the whole view is considered, not a row tied to this
         // record.
         DataTable dt = database.ExecuteSelect(sqlText);

         // COUNT(*) returns a single row, so Rows[0][0] holds the total. doInsert stays true only
         // when that total is 0.
         if( dt.Rows.Count>0 )
         {
            doInsert = System.Convert.ToInt32(dt.Rows[0][0])==0;
         }

         if( doInsert )
         {
            ir = Insert(database);

            // IdentityValid is called on every non-null result before its row count is checked.
            if (ir != null) ir.IdentityValid();
            
            // Insert has already cleared dirty on success, so clearing it here repeats that state.
            if(ir !=null && ir.RowCount > 0 )
            {
               // Remove dirty flag
               dirty = false;
            }
         }
         else if ( UpdateNoWhereClause(database) )
         {
            // UpdateNoWhereClause also returns true when nothing was dirty, so a clean record
            // against a non-empty view is reported this way without any SQL having run.
            ir = new InsertResults(1, null, false);
            // Remove dirty flag
            dirty = false;
         }
         else
         {
            ir = new InsertResults(0, null, false);
         }

         return ir;
      }

      public InsertResults InsertOrUpdateNoWhereClause()
      {
         InsertResults ir = null;
         
         if(mySQLObject != null)
         {
            ir = InsertOrUpdateNoWhereClause(mySQLObject);
         }
         else
         {
            throw new Exception("SQLObject is null");
         }

         return ir;
      }

      /// <summary>
      /// where is the empty literal, so the length check always holds and every call throws with
      /// the message below. No DELETE text is ever returned.
      /// </summary>
      public String CreateDelete()
      {
         String sqlText = "DELETE FROM vLadleCampaign ";

         String where = "";

         if ( where.Length == 0 )
         { 
           throw new Exception("No unique key exists for this table.  Cannot call CreateDelete"); 
         }

         return sqlText;
      }

      /// <summary>
      /// Calls CreateDelete first, so its exception propagates out of this method before the
      /// database is used.
      /// </summary>
      public Boolean DeleteNoWhereClause( Database database )
      {
         Boolean successFlag = true;

         String sqlText = CreateDelete();

         if ( sqlText.Length > 0 )
         {
            // ExecuteDelete's count is compared with zero, following the same success rule as the
            // update methods.
            successFlag = database.ExecuteDelete(sqlText)>0;
         }
         
         return successFlag;
      }
      
      /// <summary>
      /// Throws when no Database is bound. Otherwise it delegates to DeleteNoWhereClause(Database),
      /// which throws from CreateDelete.
      /// </summary>
      public Boolean DeleteNoWhereClause()
      {
         Boolean successFlag = false;
         
         if( mySQLObject !=null )
         {
             successFlag = DeleteNoWhereClause(mySQLObject);
         }
         else
         {
             throw new Exception("SQLObject is null");
         }
      
         return successFlag;
      }

      /// <summary>
      /// Deletes the rows matching where, which is given without its keyword. For example, TaskId =
      /// 4 yields DELETE FROM vLadleCampaign WHERE TaskId = 4. Returns true only when at least one
      /// row was removed. No record state is involved, and the filter comes only from where.
      /// </summary>
      public static Boolean Delete( Database database, String where )
      {
         Boolean successFlag = true;

         String sqlText = String.Format("DELETE FROM vLadleCampaign WHERE {0}", where);

         if ( sqlText.Length > 0 )
         {
            successFlag = database.ExecuteDelete(sqlText)>0;
         }
         
         return successFlag;
      }
      
      /// <summary>
      /// Instance wrapper that passes where to the static Delete through the bound Database and
      /// throws when none is bound. It leaves this record's values, flags and snapshots unchanged.
      /// </summary>
      public Boolean Delete( String where )
      {
         Boolean successFlag = false;
         
         if( mySQLObject !=null )
         {
             successFlag = Delete(mySQLObject, where);
         }
         else
         {
             throw new Exception("SQLObject is null");
         }
      
         return successFlag;  
      }
   
      #endregion
  
      #region Auto properties

      /// <summary>
      /// Every setter marks its column and the whole record dirty, even when the new value equals
      /// the old one. CreateInsert and CreateUpdate rely on these flags, while Update(database,
      /// where) compares against the snapshots instead.
      /// </summary>
      public int RootId
      {
         get { return _RootId; }
         set { _RootId = value;    dirty = true; RootIdDirty = true; }
      }

      public int TaskId
      {
         get { return _TaskId; }
         set { _TaskId = value;    dirty = true; TaskIdDirty = true; }
      }

      public String RootName
      {
         get { return _RootName; }
         // The value passes through StringExtention.Left with 50, the same number as
         // RootNameMaxLength, before it is stored and flagged.
         set { _RootName = CommonLibrary.StringExtention.Left(value, 50); dirty = true; RootNameDirty = true; }
      }

      public int? ComponentTypeId
      {
         get { return _ComponentTypeId; }
         // Accepts null, which CreateInsert and the update builders later write as SQL NULL.
         set { _ComponentTypeId = value;    dirty = true; ComponentTypeIdDirty = true; }
      }

      public String ComponentTypeName
      {
         get { return _ComponentTypeName; }
         set { _ComponentTypeName = CommonLibrary.StringExtention.Left(value, 50); dirty = true; ComponentTypeNameDirty = true; }
      }

      public String PartName
      {
         get { return _PartName; }
         set { _PartName = CommonLibrary.StringExtention.Left(value, 50); dirty = true; PartNameDirty = true; }
      }

      public String VendorName
      {
         get { return _VendorName; }
         set { _VendorName = CommonLibrary.StringExtention.Left(value, 50); dirty = true; VendorNameDirty = true; }
      }

      public int? TaskGroupInstanceId
      {
         get { return _TaskGroupInstanceId; }
         set { _TaskGroupInstanceId = value;    dirty = true; TaskGroupInstanceIdDirty = true; }
      }

      public DateTime? InstallTime
      {
         get { return _InstallTime; }
         // No formatting happens on assignment, because conversion to SQL text is deferred to
         // CreateInsert, CreateUpdate and Update.
         set { _InstallTime = value;    dirty = true; InstallTimeDirty = true; }
      }

      public String InstallWorkerId
      {
         get { return _InstallWorkerId; }
         // Left is called with -1, the same value as InstallWorkerIdMaxLength.
         set { _InstallWorkerId = CommonLibrary.StringExtention.Left(value, -1); dirty = true; InstallWorkerIdDirty = true; }
      }

      public DateTime? RemoveTime
      {
         get { return _RemoveTime; }
         set { _RemoveTime = value;    dirty = true; RemoveTimeDirty = true; }
      }

      public String RemoveWorkerId
      {
         get { return _RemoveWorkerId; }
         set { _RemoveWorkerId = CommonLibrary.StringExtention.Left(value, -1); dirty = true; RemoveWorkerIdDirty = true; }
      }

      public String LastEvent
      {
         get { return _LastEvent; }
         set { _LastEvent = CommonLibrary.StringExtention.Left(value, 50); dirty = true; LastEventDirty = true; }
      }

      public String Metrics
      {
         get { return _Metrics; }
         set { _Metrics = CommonLibrary.StringExtention.Left(value, -1); dirty = true; MetricsDirty = true; }
      }

      public String Workers
      {
         get { return _Workers; }
         // Workers goes through Left with -1, matching WorkersMaxLength, like the other string
         // setters whose constant is -1.
         set { _Workers = CommonLibrary.StringExtention.Left(value, -1); dirty = true; WorkersDirty = true; }
      }

      #endregion

      #region private methods

      /// <summary>
      /// Read-only access to the record-level change flag.
      /// </summary>
      private Boolean Dirty
      {
         get { return dirty; }
      }

      private Boolean MarkForDelete
      {
         get { return markForDelete; }
         set { markForDelete = value; }
      }

      /// <summary>
      /// Discards unsaved edits. Each column returns to its _ORIG snapshot, which is the loaded
      /// value or the value from the last successful Insert or UpdateNoWhereClause, and every flag
      /// is cleared. Afterwards CreateInsert and CreateUpdate return empty strings and
      /// Update(database, where) finds no differing column.
      /// </summary>
      public void ResetRecord()
      {
         _RootId = _RootId_ORIG;
         RootIdDirty = false;

         _TaskId = _TaskId_ORIG;
         TaskIdDirty = false;

         _RootName = _RootName_ORIG;
         RootNameDirty = false;

         _ComponentTypeId = _ComponentTypeId_ORIG;
         ComponentTypeIdDirty = false;

         _ComponentTypeName = _ComponentTypeName_ORIG;
         ComponentTypeNameDirty = false;

         _PartName = _PartName_ORIG;
         PartNameDirty = false;

         _VendorName = _VendorName_ORIG;
         VendorNameDirty = false;

         _TaskGroupInstanceId = _TaskGroupInstanceId_ORIG;
         TaskGroupInstanceIdDirty = false;

         _InstallTime = _InstallTime_ORIG;
         InstallTimeDirty = false;

         _InstallWorkerId = _InstallWorkerId_ORIG;
         InstallWorkerIdDirty = false;

         _RemoveTime = _RemoveTime_ORIG;
         RemoveTimeDirty = false;

         _RemoveWorkerId = _RemoveWorkerId_ORIG;
         RemoveWorkerIdDirty = false;

         _LastEvent = _LastEvent_ORIG;
         LastEventDirty = false;

         _Metrics = _Metrics_ORIG;
         MetricsDirty = false;

         _Workers = _Workers_ORIG;
         WorkersDirty = false;

         // Main dirty flag to false too
         dirty = false;
         // markForDelete is cleared along with the change flags, so a reset record carries no
         // pending state of any kind.
         markForDelete = false;
      }

      #endregion
   }
}
