/*
 * Maps rows of vLadleCampaign onto objects with fifteen typed columns, and builds SQL text to
 * read, insert, update and delete them through a CommonLibrary Database object. Each column keeps
 * three things: a current value, an _ORIG snapshot taken when the row was loaded, copied or last
 * written, and a flag that its setter raises. CreateInsert and CreateUpdate emit only flagged
 * columns, while Update(database, where) emits only columns whose value differs from the snapshot.
 * Rows come in through the DataRow constructors, which use ResolveColumns and GetAlias to find
 * each column by name or alias. After a successful Insert or UpdateNoWhereClause the flags are
 * cleared and the snapshots refreshed, so ResetRecord rolls back only edits made since then.
 */
using System;
using System.Data;
using CommonLibrary.Database;
using CommonLibrary;
using CommonLibrary.DataAccess;
using System.Collections.Generic;
using System.Globalization;

namespace SYTENEX.REF.Models {
  public class vLadleCampaign
  {
    /// <summary>
    /// These lengths match the figures the string setters pass to StringExtention.Left. The setters
    /// use literal numbers rather than these fields, so a change here must be repeated in the
    /// setter. The -1 entries are passed to Left as they stand.
    /// </summary>
    public static readonly int RootNameMaxLength= 50;
    public static readonly int ComponentTypeNameMaxLength= 50;
    public static readonly int PartNameMaxLength= 50;
    public static readonly int VendorNameMaxLength= 50;
    public static readonly int InstallWorkerIdMaxLength= -1;
    public static readonly int RemoveWorkerIdMaxLength= -1;
    public static readonly int LastEventMaxLength= 50;
    public static readonly int MetricsMaxLength= -1;
    public static readonly int WorkersMaxLength= -1;
 #region ColumnNames
    /// <summary>
    /// Order matters here. When a row carries more columns than are listed, ResolveColumns looks
    /// for these names as one consecutive run in exactly this order. The DataRow constructors and
    /// the default mapping also key on these exact strings.
    /// </summary>
    private string[] ColumnNames = new string[] { "RootId", "TaskId", "RootName", "ComponentTypeId", "ComponentTypeName", "PartName", "VendorName", "TaskGroupInstanceId", "InstallTime", "InstallWorkerId", "RemoveTime", "RemoveWorkerId", "LastEvent", "Metrics", "Workers" };
#endregion
#region Definition
   /// <summary>
   /// This is the Database used by the parameterless Insert, UpdateNoWhereClause,
   /// InsertOrUpdateNoWhereClause and DeleteNoWhereClause, and by Delete(where). It is set by the
   /// database constructors, the copy constructor, SelectOne and SelectMany. It stays null after
   /// the parameterless constructor or the plain DataRow constructor.
   /// </summary>
   private CommonLibrary.Database.Database mySQLObject;
   /// <summary>
   /// Each column has three fields: the current value, an _ORIG snapshot and a Dirty flag. Integer
   /// keys start at Constants.UNDEFINEDINT and the rest at null. A column keeps that starting value
   /// when a loaded row does not contain it.
   /// </summary>
   private int _RootId=Constants.UNDEFINEDINT;
   private int _RootId_ORIG=Constants.UNDEFINEDINT;
   /// <summary>
   /// The setter sets this flag even when the value is unchanged. CreateInsert and CreateUpdate
   /// read these flags, while Update(database, where) ignores them and compares against _ORIG
   /// instead.
   /// </summary>
   private bool RootIdDirty=false;
   private int _TaskId=Constants.UNDEFINEDINT;
   private int _TaskId_ORIG=Constants.UNDEFINEDINT;
   private bool TaskIdDirty=false;
   private string _RootName=null;
   private string _RootName_ORIG=null;
   private bool RootNameDirty=false;
   private int? _ComponentTypeId=null;
   private int? _ComponentTypeId_ORIG=null;
   private bool ComponentTypeIdDirty=false;
   private string _ComponentTypeName=null;
   private string _ComponentTypeName_ORIG=null;
   private bool ComponentTypeNameDirty=false;
   private string _PartName=null;
   private string _PartName_ORIG=null;
   private bool PartNameDirty=false;
   private string _VendorName=null;
   private string _VendorName_ORIG=null;
   private bool VendorNameDirty=false;
   private int? _TaskGroupInstanceId=null;
   private int? _TaskGroupInstanceId_ORIG=null;
   private bool TaskGroupInstanceIdDirty=false;
   private DateTime? _InstallTime=null;
   private DateTime? _InstallTime_ORIG=null;
   private bool InstallTimeDirty=false;
   private string _InstallWorkerId=null;
   private string _InstallWorkerId_ORIG=null;
   private bool InstallWorkerIdDirty=false;
   private DateTime? _RemoveTime=null;
   private DateTime? _RemoveTime_ORIG=null;
   private bool RemoveTimeDirty=false;
   private string _RemoveWorkerId=null;
   private string _RemoveWorkerId_ORIG=null;
   private bool RemoveWorkerIdDirty=false;
   private string _LastEvent=null;
   private string _LastEvent_ORIG=null;
   private bool LastEventDirty=false;
   private string _Metrics=null;
   private string _Metrics_ORIG=null;
   private bool MetricsDirty=false;
   private string _Workers=null;
   private string _Workers_ORIG=null;
   private bool WorkersDirty=false;
   /// <summary>
   /// Any setter raises this together with its column flag. CreateUpdate lowers it again when no
   /// column flag is set, and the write methods lower it after success.
   /// </summary>
   private bool dirty = false;
   private bool Dirty{ get { return dirty;} }
   private bool markForDelete = false;
   private bool MarkForDelete{ get { return markForDelete;} set {markForDelete=value;}}
#endregion
#region Public Properties

      public int  RootId
      {
         get {return _RootId;}
         // The setter assigns straight to the backing field with no equality test, so assigning
         // RootId its own value still marks the column. It then goes into the next INSERT or
         // flag-based UPDATE.
         set { _RootId =  value; dirty = true; RootIdDirty=true; }
      }

      public int  TaskId
      {
         get {return _TaskId;}
         set { _TaskId =  value; dirty = true; TaskIdDirty=true; }
      }

      public string  RootName
      {
         get {return _RootName;}
         // The value goes through StringExtention.Left with 50, the RootNameMaxLength figure,
         // before it is stored. The DataRow and copy constructors write _RootName directly and
         // skip this step.
         set { _RootName =   StringExtention.Left(value, 50) ; dirty = true; RootNameDirty=true; }
      }

      public int?  ComponentTypeId
      {
         get {return _ComponentTypeId;}
         // A null set here is not skipped: CreateInsert and CreateUpdate write it as the SQL
         // keyword null. A column is left out only while its flag is unset.
         set { _ComponentTypeId =  value; dirty = true; ComponentTypeIdDirty=true; }
      }

      public string  ComponentTypeName
      {
         get {return _ComponentTypeName;}
         set { _ComponentTypeName =   StringExtention.Left(value, 50) ; dirty = true; ComponentTypeNameDirty=true; }
      }

      public string  PartName
      {
         get {return _PartName;}
         set { _PartName =   StringExtention.Left(value, 50) ; dirty = true; PartNameDirty=true; }
      }

      public string  VendorName
      {
         get {return _VendorName;}
         set { _VendorName =   StringExtention.Left(value, 50) ; dirty = true; VendorNameDirty=true; }
      }

      public int?  TaskGroupInstanceId
      {
         get {return _TaskGroupInstanceId;}
         set { _TaskGroupInstanceId =  value; dirty = true; TaskGroupInstanceIdDirty=true; }
      }

      public DateTime?  InstallTime
      {
         get {return _InstallTime;}
         // The value is stored as given. The SQL builders format it as yyyy-MM-dd'T'HH:mm:ss.fff
         // in the invariant culture, so any part below one millisecond does not reach the
         // statement.
         set { _InstallTime =  value; dirty = true; InstallTimeDirty=true; }
      }

      public string  InstallWorkerId
      {
         get {return _InstallWorkerId;}
         // The Left limit here is -1, the same figure as InstallWorkerIdMaxLength.
         set { _InstallWorkerId =   StringExtention.Left(value, -1) ; dirty = true; InstallWorkerIdDirty=true; }
      }

      public DateTime?  RemoveTime
      {
         get {return _RemoveTime;}
         set { _RemoveTime =  value; dirty = true; RemoveTimeDirty=true; }
      }

      public string  RemoveWorkerId
      {
         get {return _RemoveWorkerId;}
         set { _RemoveWorkerId =   StringExtention.Left(value, -1) ; dirty = true; RemoveWorkerIdDirty=true; }
      }

      public string  LastEvent
      {
         get {return _LastEvent;}
         set { _LastEvent =   StringExtention.Left(value, 50) ; dirty = true; LastEventDirty=true; }
      }

      public string  Metrics
      {
         get {return _Metrics;}
         set { _Metrics =   StringExtention.Left(value, -1) ; dirty = true; MetricsDirty=true; }
      }

      public string  Workers
      {
         get {return _Workers;}
         set { _Workers =   StringExtention.Left(value, -1) ; dirty = true; WorkersDirty=true; }
      }

#endregion

#region ResetOriginalData

/// <summary>
/// Rolls back edits made since the last load, copy, Insert or UpdateNoWhereClause by copying each
/// _ORIG snapshot into its field and clearing every flag, dirty and markForDelete. The database is
/// not touched. Because the values go into the fields directly, the Left call in the string setters
/// is not applied again.
/// </summary>
public void ResetRecord()
{
   _RootId = _RootId_ORIG;
   RootIdDirty=false;
   _TaskId = _TaskId_ORIG;
   TaskIdDirty=false;
   _RootName = _RootName_ORIG;
   RootNameDirty=false;
   _ComponentTypeId = _ComponentTypeId_ORIG;
   ComponentTypeIdDirty=false;
   _ComponentTypeName = _ComponentTypeName_ORIG;
   ComponentTypeNameDirty=false;
   _PartName = _PartName_ORIG;
   PartNameDirty=false;
   _VendorName = _VendorName_ORIG;
   VendorNameDirty=false;
   _TaskGroupInstanceId = _TaskGroupInstanceId_ORIG;
   TaskGroupInstanceIdDirty=false;
   _InstallTime = _InstallTime_ORIG;
   InstallTimeDirty=false;
   _InstallWorkerId = _InstallWorkerId_ORIG;
   InstallWorkerIdDirty=false;
   _RemoveTime = _RemoveTime_ORIG;
   RemoveTimeDirty=false;
   _RemoveWorkerId = _RemoveWorkerId_ORIG;
   RemoveWorkerIdDirty=false;
   _LastEvent = _LastEvent_ORIG;
   LastEventDirty=false;
   _Metrics = _Metrics_ORIG;
   MetricsDirty=false;
   _Workers = _Workers_ORIG;
   WorkersDirty=false;
   dirty=false;
   markForDelete=false;
}

#endregion
#region Constructors
      /// <summary>
      /// Maps each name in ColumnNames to the column name to read from sourceRow. When the table is
      /// no wider than ColumnNames, or no complete run is found, each name maps to its alias from
      /// GetAlias, or to itself. The returned dictionary always holds all fifteen keys, so the
      /// constructors' TryGetValue calls always find a value.
      /// </summary>
      public Dictionary <string, string> ResolveColumns ( DataRow sourceRow, Tuple< string, string>[] aliases ) //returns dictionary of column vs alias
    {
       string alias = "";
       Dictionary <string, string> columnAliasCollection = new Dictionary <string, string>();
      //tests to see if we got the default row or a bigger aliased row
      if(sourceRow.Table.Columns.Count > this.ColumnNames.Length)
      {
         int columns = sourceRow.Table.Columns.Count;
          int columnNames = this.ColumnNames.Length;

          int i = 0; 
          int j = 0;

          // Walks the table columns (i) and ColumnNames (j) together, looking for fifteen
          // consecutive columns whose names start with each expected alias in order. On a mismatch
          // the partial match is dropped and j restarts at 0. i moves on only when the mismatch
          // was at j = 0, so the column that broke a run is retried as the start of a new one.
          // Example: columns X, RootId, TaskId, …, Workers (16 in all): X fails at j=0 so i=1,
          // then fifteen matches end the loop with j=15.
          while (i < columns && j < columnNames)
          {
              alias = GetAlias(aliases, ColumnNames[j]);
              // StartsWith makes this a prefix test. With the alias RootId, a column named RootId2
              // also matches, and the first matching column in table order is taken.
              if (sourceRow.Table.Columns[i].ColumnName.StartsWith(alias))
              {
                  // Add would throw on a duplicate key. The Clear on every mismatch and the
                  // strictly rising j mean each name is added only once per run.
                  columnAliasCollection.Add(ColumnNames[j], sourceRow.Table.Columns[i].ColumnName);       
                  i++;
                  j++;
              }
              else
              {
                  if (j == 0) i++;
                  j = 0;
                  columnAliasCollection.Clear();
              }
          }

          // The loop can also end because the table columns ran out in the middle of a run. Only j
          // equal to the full count means all fifteen names were matched, so a partial run is
          // discarded here.
          if(j != this.ColumnNames.Length)
          {
              columnAliasCollection.Clear();
          }

      }

       // Default mapping: each expected name maps to its alias or to itself. Columns missing from
       // the row are skipped later by the constructors' Columns[alias] check.
       if(columnAliasCollection.Count == 0) //no complete aliased column set found; use default
       {
          foreach (string s in ColumnNames)
          {
             columnAliasCollection.Add(s, GetAlias(aliases, s));
          }
       }
       return columnAliasCollection;
    }

     /// <summary>
     /// Returns Item2 of the first tuple whose Item1 equals columnName (ordinal, case-sensitive
     /// ==). It returns columnName itself when aliases is null, empty or has no match. Example:
     /// aliases [(RootId, r.RootId)] turn RootId into r.RootId and leave TaskId as TaskId. An empty
     /// params array reaches this as an empty array, not null.
     /// </summary>
     public static string GetAlias (  Tuple <string,string>[] aliases, string columnName)
    {
         //if we are here, we can scan by alias column names
         if(aliases != null)
            {
                        Tuple<string,string> tempO = Array.Find(aliases, x=> x.Item1 == columnName);
                        columnName = tempO != null ? tempO.Item2 : columnName;
            }

            return columnName;
    }

   //Basic constructor
     public vLadleCampaign( )
      {
      }
      //Constructor with a database object
     public vLadleCampaign( CommonLibrary.Database.Database database )
      {
         // Only the Database is stored. Every column stays at its starting value and no flag is
         // set, so CreateInsert returns an empty string until a setter is used.
         mySQLObject = database;
      }
      //Constructor based on the source object passed to it ( Copy constructor )
      public vLadleCampaign( vLadleCampaign source )
      {
         // Copies values through the source's getters into the backing fields and sets each _ORIG
         // to the copied value, so the copy starts clean: no flag set, dirty false, and
         // Update(database, where) finds no change. The source's pending flags are not carried
         // over. Both objects end up holding the same Database reference.
         this._RootId=source.RootId;
         this._RootId_ORIG=_RootId;
         this._TaskId=source.TaskId;
         this._TaskId_ORIG=_TaskId;
         this._RootName=source.RootName;
         this._RootName_ORIG=_RootName;
         this._ComponentTypeId=source.ComponentTypeId;
         this._ComponentTypeId_ORIG=_ComponentTypeId;
         this._ComponentTypeName=source.ComponentTypeName;
         this._ComponentTypeName_ORIG=_ComponentTypeName;
         this._PartName=source.PartName;
         this._PartName_ORIG=_PartName;
         this._VendorName=source.VendorName;
         this._VendorName_ORIG=_VendorName;
         this._TaskGroupInstanceId=source.TaskGroupInstanceId;
         this._TaskGroupInstanceId_ORIG=_TaskGroupInstanceId;
         this._InstallTime=source.InstallTime;
         this._InstallTime_ORIG=_InstallTime;
         this._InstallWorkerId=source.InstallWorkerId;
         this._InstallWorkerId_ORIG=_InstallWorkerId;
         this._RemoveTime=source.RemoveTime;
         this._RemoveTime_ORIG=_RemoveTime;
         this._RemoveWorkerId=source.RemoveWorkerId;
         this._RemoveWorkerId_ORIG=_RemoveWorkerId;
         this._LastEvent=source.LastEvent;
         this._LastEvent_ORIG=_LastEvent;
         this._Metrics=source.Metrics;
         this._Metrics_ORIG=_Metrics;
         this._Workers=source.Workers;
         this._Workers_ORIG=_Workers;
      mySQLObject = source.mySQLObject;
      }

//Populated from a data row
      public vLadleCampaign( DataRow sourceRow, params Tuple <string, string> [] aliases )
      {
         // Reads the row into the backing fields, bypassing the setters, so no flags are raised.
         // No Database is stored here, so the parameterless write methods throw until one is
         // assigned. SelectOne and SelectMany assign it right after calling this constructor.
         Dictionary <string, string> columnCollection = ResolveColumns (sourceRow, aliases);
         string alias= "";

      if(columnCollection != null) 
         {
         columnCollection.TryGetValue("RootId", out alias);
         // The DataColumnCollection indexer returns null for an unknown name, so a column absent
         // from the table leaves the field at its starting value. Field<int> throws on a DBNull
         // cell, so RootId and TaskId must be non-null in any row that carries them.
         if  (sourceRow.Table.Columns[alias] != null)     
               _RootId=(int)sourceRow.Field<int>(alias);
         // _ORIG is set even when the column was absent. The snapshot therefore always equals the
         // loaded field, and nothing counts as changed until a setter runs.
         _RootId_ORIG=_RootId;
         columnCollection.TryGetValue("TaskId", out alias);
         if  (sourceRow.Table.Columns[alias] != null)     
               _TaskId=(int)sourceRow.Field<int>(alias);
         _TaskId_ORIG=_TaskId;
         columnCollection.TryGetValue("RootName", out alias);
         // String columns need no IsNull test, because Field<string> yields null for DBNull.
         if  (sourceRow.Table.Columns[alias] != null)     
               _RootName=(string)sourceRow.Field<string>(alias);
         _RootName_ORIG=_RootName;
         columnCollection.TryGetValue("ComponentTypeId", out alias);
         // Nullable columns test IsNull first, so a DBNull cell leaves the field at its null
         // starting value.
         if  (sourceRow.Table.Columns[alias] != null)     
            if ( (!sourceRow.IsNull(alias)))
               _ComponentTypeId=(int?)sourceRow.Field<int?>(alias);
         _ComponentTypeId_ORIG=_ComponentTypeId;
         columnCollection.TryGetValue("ComponentTypeName", out alias);
         if  (sourceRow.Table.Columns[alias] != null)     
               _ComponentTypeName=(string)sourceRow.Field<string>(alias);
         _ComponentTypeName_ORIG=_ComponentTypeName;
         columnCollection.TryGetValue("PartName", out alias);
         if  (sourceRow.Table.Columns[alias] != null)     
               _PartName=(string)sourceRow.Field<string>(alias);
         _PartName_ORIG=_PartName;
         columnCollection.TryGetValue("VendorName", out alias);
         if  (sourceRow.Table.Columns[alias] != null)     
               _VendorName=(string)sourceRow.Field<string>(alias);
         _VendorName_ORIG=_VendorName;
         columnCollection.TryGetValue("TaskGroupInstanceId", out alias);
         if  (sourceRow.Table.Columns[alias] != null)     
            if ( (!sourceRow.IsNull(alias)))
               _TaskGroupInstanceId=(int?)sourceRow.Field<int?>(alias);
         _TaskGroupInstanceId_ORIG=_TaskGroupInstanceId;
         columnCollection.TryGetValue("InstallTime", out alias);
         if  (sourceRow.Table.Columns[alias] != null)     
            if ( (!sourceRow.IsNull(alias)))
               _InstallTime=(DateTime?)sourceRow.Field<DateTime?>(alias);
         _InstallTime_ORIG=_InstallTime;
         columnCollection.TryGetValue("InstallWorkerId", out alias);
         if  (sourceRow.Table.Columns[alias] != null)     
               _InstallWorkerId=(string)sourceRow.Field<string>(alias);
         _InstallWorkerId_ORIG=_InstallWorkerId;
         columnCollection.TryGetValue("RemoveTime", out alias);
         if  (sourceRow.Table.Columns[alias] != null)     
            if ( (!sourceRow.IsNull(alias)))
               _RemoveTime=(DateTime?)sourceRow.Field<DateTime?>(alias);
         _RemoveTime_ORIG=_RemoveTime;
         columnCollection.TryGetValue("RemoveWorkerId", out alias);
         if  (sourceRow.Table.Columns[alias] != null)     
               _RemoveWorkerId=(string)sourceRow.Field<string>(alias);
         _RemoveWorkerId_ORIG=_RemoveWorkerId;
         columnCollection.TryGetValue("LastEvent", out alias);
         if  (sourceRow.Table.Columns[alias] != null)     
               _LastEvent=(string)sourceRow.Field<string>(alias);
         _LastEvent_ORIG=_LastEvent;
         columnCollection.TryGetValue("Metrics", out alias);
         if  (sourceRow.Table.Columns[alias] != null)     
               _Metrics=(string)sourceRow.Field<string>(alias);
         _Metrics_ORIG=_Metrics;
         columnCollection.TryGetValue("Workers", out alias);
         if  (sourceRow.Table.Columns[alias] != null)     
               _Workers=(string)sourceRow.Field<string>(alias);
         _Workers_ORIG=_Workers;
      }
      }

//Populated from a data row
      public vLadleCampaign( CommonLibrary.Database.Database database, DataRow sourceRow, params Tuple <string, string> [] aliases )
      {
    
         // Loads the row with the same steps as the DataRow-only constructor, except that the
         // Database is stored first. The object can then call the parameterless write methods
         // straight away.
         Dictionary <string, string> columnCollection = ResolveColumns (sourceRow, aliases);
         string alias= "";

      if(columnCollection != null) 
         {
            mySQLObject = database;
         columnCollection.TryGetValue("RootId", out alias);
         if  (sourceRow.Table.Columns[alias] != null)     
               _RootId=(int)sourceRow.Field<int>(alias);
         _RootId_ORIG=_RootId;
         columnCollection.TryGetValue("TaskId", out alias);
         if  (sourceRow.Table.Columns[alias] != null)     
               _TaskId=(int)sourceRow.Field<int>(alias);
         _TaskId_ORIG=_TaskId;
         columnCollection.TryGetValue("RootName", out alias);
         if  (sourceRow.Table.Columns[alias] != null)     
               _RootName=(string)sourceRow.Field<string>(alias);
         _RootName_ORIG=_RootName;
         columnCollection.TryGetValue("ComponentTypeId", out alias);
         if  (sourceRow.Table.Columns[alias] != null)     
            if ( (!sourceRow.IsNull(alias)))
               _ComponentTypeId=(int?)sourceRow.Field<int?>(alias);
         _ComponentTypeId_ORIG=_ComponentTypeId;
         columnCollection.TryGetValue("ComponentTypeName", out alias);
         if  (sourceRow.Table.Columns[alias] != null)     
               _ComponentTypeName=(string)sourceRow.Field<string>(alias);
         _ComponentTypeName_ORIG=_ComponentTypeName;
         columnCollection.TryGetValue("PartName", out alias);
         if  (sourceRow.Table.Columns[alias] != null)     
               _PartName=(string)sourceRow.Field<string>(alias);
         _PartName_ORIG=_PartName;
         columnCollection.TryGetValue("VendorName", out alias);
         if  (sourceRow.Table.Columns[alias] != null)     
               _VendorName=(string)sourceRow.Field<string>(alias);
         _VendorName_ORIG=_VendorName;
         columnCollection.TryGetValue("TaskGroupInstanceId", out alias);
         if  (sourceRow.Table.Columns[alias] != null)     
            if ( (!sourceRow.IsNull(alias)))
               _TaskGroupInstanceId=(int?)sourceRow.Field<int?>(alias);
         _TaskGroupInstanceId_ORIG=_TaskGroupInstanceId;
         columnCollection.TryGetValue("InstallTime", out alias);
         if  (sourceRow.Table.Columns[alias] != null)     
            if ( (!sourceRow.IsNull(alias)))
               _InstallTime=(DateTime?)sourceRow.Field<DateTime?>(alias);
         _InstallTime_ORIG=_InstallTime;
         columnCollection.TryGetValue("InstallWorkerId", out alias);
         if  (sourceRow.Table.Columns[alias] != null)     
               _InstallWorkerId=(string)sourceRow.Field<string>(alias);
         _InstallWorkerId_ORIG=_InstallWorkerId;
         columnCollection.TryGetValue("RemoveTime", out alias);
         if  (sourceRow.Table.Columns[alias] != null)     
            if ( (!sourceRow.IsNull(alias)))
               _RemoveTime=(DateTime?)sourceRow.Field<DateTime?>(alias);
         _RemoveTime_ORIG=_RemoveTime;
         columnCollection.TryGetValue("RemoveWorkerId", out alias);
         if  (sourceRow.Table.Columns[alias] != null)     
               _RemoveWorkerId=(string)sourceRow.Field<string>(alias);
         _RemoveWorkerId_ORIG=_RemoveWorkerId;
         columnCollection.TryGetValue("LastEvent", out alias);
         if  (sourceRow.Table.Columns[alias] != null)     
               _LastEvent=(string)sourceRow.Field<string>(alias);
         _LastEvent_ORIG=_LastEvent;
         columnCollection.TryGetValue("Metrics", out alias);
         if  (sourceRow.Table.Columns[alias] != null)     
               _Metrics=(string)sourceRow.Field<string>(alias);
         _Metrics_ORIG=_Metrics;
         columnCollection.TryGetValue("Workers", out alias);
         if  (sourceRow.Table.Columns[alias] != null)     
               _Workers=(string)sourceRow.Field<string>(alias);
         _Workers_ORIG=_Workers;
      }
      }
#endregion

#region CRUD Methods
   //Static methods Select One and Select Many
   public static vLadleCampaign SelectOne( CommonLibrary.Database.Database database ) 
   {
      // Reads the whole table with no WHERE or ORDER BY and keeps only the first row returned, so
      // which row comes back is left to the database. It returns null when the table is empty. The
      // row is mapped with no aliases, then the Database is attached for later parameterless
      // calls.
      vLadleCampaign target = null;
      string SQLString = "SELECT * FROM vLadleCampaign";
      DataTable objDataTable = database.ExecuteSelect( SQLString ) ;
      if( objDataTable.Rows.Count>0)
      {
         target = new vLadleCampaign (objDataTable.Rows[0], new Tuple <string, string>[] { }  );
         target.mySQLObject = database;
      }
      return target;
   }

 public static void SelectMax()
{
   }

  

    /// <summary>
    /// Builds the SELECT text from pieces: a rowCount above 0 adds TOP n, a non-empty where goes
    /// after WHERE, and a non-empty orderBy goes after ORDER BY. Example: rowCount 5, where "RootId
    /// = 3" and orderBy "InstallTime DESC" give SELECT TOP 5 * FROM vLadleCampaign WHERE RootId = 3
    /// ORDER BY InstallTime DESC. where and orderBy go in as written, so they must not include the
    /// keywords. They must not be null either, since their Length is read.
    /// </summary>
    public static List<vLadleCampaign> SelectMany( CommonLibrary.Database.Database database, string where="", string orderBy="", int rowCount=0 )
   {
      List<vLadleCampaign> targetList = new List< vLadleCampaign >( );
      string SQLString = "";
      if (rowCount >0)
      { 
         if (where.Length>0)
         {
            SQLString = string.Format ("SELECT TOP {0} * FROM vLadleCampaign WHERE {1}",rowCount,where);
         }
         else
         {
            SQLString = string.Format ("SELECT TOP {0} * FROM vLadleCampaign",rowCount);
         }
      }
      else
      {
         if (where.Length>0)
         {
           SQLString = string.Format ("SELECT * FROM vLadleCampaign WHERE {0}",where);
         }
         else
         {
           SQLString = string.Format ("SELECT * FROM vLadleCampaign");
         }
      }
       // ORDER BY is appended after the TOP/WHERE choice, so it attaches to any of the four forms
       // above.
       if (orderBy.Length>0)
       {
         SQLString = SQLString + string.Format (" ORDER BY {0}",orderBy);
       }
      DataTable objDataTable = database.ExecuteSelect( SQLString ) ;
      // Each row becomes a clean object with the same Database attached. An empty result gives an
      // empty list, never null.
      for(int loop =0; loop< objDataTable.Rows.Count;loop++)
      {
         vLadleCampaign target = new vLadleCampaign (objDataTable.Rows[loop], new Tuple <string, string>[] { });
         target.mySQLObject = database;
         targetList.Add(target);
      }
      return targetList;
   }




  //Non static method Insert
   public  string CreateInsert()
   {
      // Lists only columns whose flag is set, in the fixed order below. Example: after RootId = 7
      // and RootName = "O'Neil" it returns INSERT INTO vLadleCampaign(RootId,RootName) VALUES
      // (7,'O''Neil'). The string is returned without being run, and the object's state is not
      // changed.
      string InsertString = "INSERT INTO vLadleCampaign";
      string fldList = "(";
      string valList = " VALUES (";
      string sep = "";
      // Every block below has the same shape: add the column name to fldList and its literal to
      // valList, then set sep so each later entry is led by a comma.
      if (RootIdDirty)
      {
         fldList = fldList + string.Format ("{0}RootId",sep);
         // _RootId is written even when it still holds Constants.UNDEFINEDINT, because only the
         // flag decides whether the column is included.
         valList = valList + string.Format (@"{0}{1}",sep,(_RootId));
         sep = ",";
      }
      if (TaskIdDirty)
      {
         fldList = fldList + string.Format ("{0}TaskId",sep);
         valList = valList + string.Format (@"{0}{1}",sep,(_TaskId));
         sep = ",";
      }
      if (RootNameDirty)
      {
         fldList = fldList + string.Format ("{0}RootName",sep);
         string RootName_temp = RootName;
         // Single quotes are doubled so the value stays inside its SQL string literal. A null
         // value becomes the bare keyword null rather than a quoted string.
         RootName_temp=RootName_temp?.Replace("'","''");
         valList = valList + (RootName_temp == null ? string.Format (@"{0}null",sep) : string.Format (@"{0}'{1}'",sep,(RootName_temp)));
         sep = ",";
      }
      if (ComponentTypeIdDirty)
      {
         fldList = fldList + string.Format ("{0}ComponentTypeId",sep);
         // A null int? yields the text null through ?. and ??, so the SQL keyword is written;
         // otherwise the number goes in unquoted.
         valList = valList + string.Format (@"{0}{1}",sep,(_ComponentTypeId?.ToString() ?? "null"));
         sep = ",";
      }
      if (ComponentTypeNameDirty)
      {
         fldList = fldList + string.Format ("{0}ComponentTypeName",sep);
         string ComponentTypeName_temp = ComponentTypeName;
         ComponentTypeName_temp=ComponentTypeName_temp?.Replace("'","''");
         valList = valList + (ComponentTypeName_temp == null ? string.Format (@"{0}null",sep) : string.Format (@"{0}'{1}'",sep,(ComponentTypeName_temp)));
         sep = ",";
      }
      if (PartNameDirty)
      {
         fldList = fldList + string.Format ("{0}PartName",sep);
         string PartName_temp = PartName;
         PartName_temp=PartName_temp?.Replace("'","''");
         valList = valList + (PartName_temp == null ? string.Format (@"{0}null",sep) : string.Format (@"{0}'{1}'",sep,(PartName_temp)));
         sep = ",";
      }
      if (VendorNameDirty)
      {
         fldList = fldList + string.Format ("{0}VendorName",sep);
         string VendorName_temp = VendorName;
         VendorName_temp=VendorName_temp?.Replace("'","''");
         valList = valList + (VendorName_temp == null ? string.Format (@"{0}null",sep) : string.Format (@"{0}'{1}'",sep,(VendorName_temp)));
         sep = ",";
      }
      if (TaskGroupInstanceIdDirty)
      {
         fldList = fldList + string.Format ("{0}TaskGroupInstanceId",sep);
         valList = valList + string.Format (@"{0}{1}",sep,(_TaskGroupInstanceId?.ToString() ?? "null"));
         sep = ",";
      }
      if (InstallTimeDirty)
      {
         fldList = fldList + string.Format ("{0}InstallTime",sep);
         // Dates go in as quoted text in a fixed pattern. The invariant culture keeps the
         // separators the same whatever the thread culture, and the fff part stops at
         // milliseconds.
         valList = valList + (_InstallTime.HasValue ? string.Format (@"{0}'{1}'",sep,(_InstallTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture))) : string.Format (@"{0}null",sep));
         sep = ",";
      }
      if (InstallWorkerIdDirty)
      {
         fldList = fldList + string.Format ("{0}InstallWorkerId",sep);
         string InstallWorkerId_temp = InstallWorkerId;
         InstallWorkerId_temp=InstallWorkerId_temp?.Replace("'","''");
         valList = valList + (InstallWorkerId_temp == null ? string.Format (@"{0}null",sep) : string.Format (@"{0}'{1}'",sep,(InstallWorkerId_temp)));
         sep = ",";
      }
      if (RemoveTimeDirty)
      {
         fldList = fldList + string.Format ("{0}RemoveTime",sep);
         valList = valList + (_RemoveTime.HasValue ? string.Format (@"{0}'{1}'",sep,(_RemoveTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture))) : string.Format (@"{0}null",sep));
         sep = ",";
      }
      if (RemoveWorkerIdDirty)
      {
         fldList = fldList + string.Format ("{0}RemoveWorkerId",sep);
         string RemoveWorkerId_temp = RemoveWorkerId;
         RemoveWorkerId_temp=RemoveWorkerId_temp?.Replace("'","''");
         valList = valList + (RemoveWorkerId_temp == null ? string.Format (@"{0}null",sep) : string.Format (@"{0}'{1}'",sep,(RemoveWorkerId_temp)));
         sep = ",";
      }
      if (LastEventDirty)
      {
         fldList = fldList + string.Format ("{0}LastEvent",sep);
         string LastEvent_temp = LastEvent;
         LastEvent_temp=LastEvent_temp?.Replace("'","''");
         valList = valList + (LastEvent_temp == null ? string.Format (@"{0}null",sep) : string.Format (@"{0}'{1}'",sep,(LastEvent_temp)));
         sep = ",";
      }
      if (MetricsDirty)
      {
         fldList = fldList + string.Format ("{0}Metrics",sep);
         string Metrics_temp = Metrics;
         Metrics_temp=Metrics_temp?.Replace("'","''");
         valList = valList + (Metrics_temp == null ? string.Format (@"{0}null",sep) : string.Format (@"{0}'{1}'",sep,(Metrics_temp)));
         sep = ",";
      }
      if (WorkersDirty)
      {
         fldList = fldList + string.Format ("{0}Workers",sep);
         string Workers_temp = Workers;
         Workers_temp=Workers_temp?.Replace("'","''");
         valList = valList + (Workers_temp == null ? string.Format (@"{0}null",sep) : string.Format (@"{0}'{1}'",sep,(Workers_temp)));
         sep = ",";
      }
      // Closes both lists. With nothing flagged this would give INSERT INTO vLadleCampaign()
      // VALUES (), which the next line replaces with an empty string.
      InsertString = InsertString + fldList + ")";
      InsertString = InsertString + valList + ")";
      
      // sep stays empty only when no flag was set. An empty string is then returned, and Insert
      // treats that as nothing to do.
      return sep.Length > 0 ? InsertString : "";
   }

   /// <summary>
   /// Builds the INSERT and runs it through ExecuteInsert only when it is non-empty. With nothing
   /// flagged it returns null without touching the database.
   /// </summary>
   public CommonLibrary.Database.InsertResults Insert( CommonLibrary.Database.Database database)
   {
      InsertResults results = null;
      string aString = CreateInsert();
      if (aString.Length > 0)
      {
         results = database.ExecuteInsert( aString );
	   // Only a non-null result with RowCount above 0 counts as success. Then every flag is
	   // cleared and each _ORIG takes the current value, so a repeat call builds an empty INSERT
	   // and ResetRecord rolls back to the written values. On failure the flags stay set, so the
	   // same INSERT can be built again.
	   if (results !=null && results.RowCount >0)
         {
        dirty=false;
      RootIdDirty=false;
      TaskIdDirty=false;
      RootNameDirty=false;
      ComponentTypeIdDirty=false;
      ComponentTypeNameDirty=false;
      PartNameDirty=false;
      VendorNameDirty=false;
      TaskGroupInstanceIdDirty=false;
      InstallTimeDirty=false;
      InstallWorkerIdDirty=false;
      RemoveTimeDirty=false;
      RemoveWorkerIdDirty=false;
      LastEventDirty=false;
      MetricsDirty=false;
      WorkersDirty=false;
      _RootId_ORIG=_RootId;
      _TaskId_ORIG=_TaskId;
      _RootName_ORIG=_RootName;
      _ComponentTypeId_ORIG=_ComponentTypeId;
      _ComponentTypeName_ORIG=_ComponentTypeName;
      _PartName_ORIG=_PartName;
      _VendorName_ORIG=_VendorName;
      _TaskGroupInstanceId_ORIG=_TaskGroupInstanceId;
      _InstallTime_ORIG=_InstallTime;
      _InstallWorkerId_ORIG=_InstallWorkerId;
      _RemoveTime_ORIG=_RemoveTime;
      _RemoveWorkerId_ORIG=_RemoveWorkerId;
      _LastEvent_ORIG=_LastEvent;
      _Metrics_ORIG=_Metrics;
      _Workers_ORIG=_Workers;
      }
      }
    return results;
   }

   /// <summary>
   /// Runs Insert with the stored Database, and throws a plain Exception when none was set.
   /// </summary>
   public CommonLibrary.Database.InsertResults Insert()
   {
     CommonLibrary.Database.InsertResults results = null;
     if (mySQLObject!=null){
        results = Insert( mySQLObject );}
     else{
        throw new Exception("SQLObject is null");}
      return results;
   }

  //Non static method Update
  public string CreateUpdate()
   {
      // Builds UPDATE vLadleCampaign SET with one assignment per flagged column and no WHERE
      // clause, so running it touches every row. Example: after TaskId = 9 and LastEvent = null it
      // returns UPDATE vLadleCampaign SET TaskId = 9,LastEvent = NULL. It returns an empty string
      // when nothing is flagged.
      string UpdateString="";
      if (dirty==true)
      {
         // dirty is lowered here and raised again by each flagged column. It therefore ends true
         // exactly when at least one assignment was added, and that final value decides whether
         // the text is returned. Unlike CreateInsert, this method can change the object's state.
         dirty=false;
         string aString = "";
         string sep = "";
         UpdateString = "UPDATE vLadleCampaign SET ";

      // Integer columns are written unquoted as their formatted value.
      if (RootIdDirty==true)
      {
      dirty=true;
         aString = string.Format (@"{0}RootId = {1}",sep,_RootId);
         sep = ",";
         UpdateString = UpdateString + aString;
      }

      if (TaskIdDirty==true)
      {
      dirty=true;
         aString = string.Format (@"{0}TaskId = {1}",sep,_TaskId);
         sep = ",";
         UpdateString = UpdateString + aString;
      }

      if (RootNameDirty==true)
      {
      dirty=true;
      // A null value is written as NULL. Otherwise quotes are doubled and the text is quoted, the
      // same way as in CreateInsert.
      if (_RootName == null)
      {
         aString = string.Format (@"{0}RootName = NULL",sep,_RootName);
      }
      else
      {
          string RootName_temp=RootName;
          RootName_temp=RootName_temp.Replace("'","''");
         aString = string.Format (@"{0}RootName = '{1}'",sep,RootName_temp);
      }
         sep = ",";
         UpdateString = UpdateString + aString;
      }

      if (ComponentTypeIdDirty==true)
      {
      dirty=true;
      if (_ComponentTypeId == null)
      {
         aString = string.Format (@"{0}ComponentTypeId = NULL",sep,_ComponentTypeId);
      }
      else
      {
         aString = string.Format (@"{0}ComponentTypeId = {1}",sep,_ComponentTypeId);
      }
         sep = ",";
         UpdateString = UpdateString + aString;
      }

      if (ComponentTypeNameDirty==true)
      {
      dirty=true;
      if (_ComponentTypeName == null)
      {
         aString = string.Format (@"{0}ComponentTypeName = NULL",sep,_ComponentTypeName);
      }
      else
      {
          string ComponentTypeName_temp=ComponentTypeName;
          ComponentTypeName_temp=ComponentTypeName_temp.Replace("'","''");
         aString = string.Format (@"{0}ComponentTypeName = '{1}'",sep,ComponentTypeName_temp);
      }
         sep = ",";
         UpdateString = UpdateString + aString;
      }

      if (PartNameDirty==true)
      {
      dirty=true;
      if (_PartName == null)
      {
         aString = string.Format (@"{0}PartName = NULL",sep,_PartName);
      }
      else
      {
          string PartName_temp=PartName;
          PartName_temp=PartName_temp.Replace("'","''");
         aString = string.Format (@"{0}PartName = '{1}'",sep,PartName_temp);
      }
         sep = ",";
         UpdateString = UpdateString + aString;
      }

      if (VendorNameDirty==true)
      {
      dirty=true;
      if (_VendorName == null)
      {
         aString = string.Format (@"{0}VendorName = NULL",sep,_VendorName);
      }
      else
      {
          string VendorName_temp=VendorName;
          VendorName_temp=VendorName_temp.Replace("'","''");
         aString = string.Format (@"{0}VendorName = '{1}'",sep,VendorName_temp);
      }
         sep = ",";
         UpdateString = UpdateString + aString;
      }

      if (TaskGroupInstanceIdDirty==true)
      {
      dirty=true;
      if (_TaskGroupInstanceId == null)
      {
         aString = string.Format (@"{0}TaskGroupInstanceId = NULL",sep,_TaskGroupInstanceId);
      }
      else
      {
         aString = string.Format (@"{0}TaskGroupInstanceId = {1}",sep,_TaskGroupInstanceId);
      }
         sep = ",";
         UpdateString = UpdateString + aString;
      }

      if (InstallTimeDirty==true)
      {
      dirty=true;
      if (_InstallTime == null)
      {
         aString = string.Format (@"{0}InstallTime = NULL",sep,_InstallTime);
      }
      else
      {
         // Uses the same date text form as CreateInsert.
         aString = string.Format (@"{0}InstallTime = '{1}'",sep,_InstallTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
      }
         sep = ",";
         UpdateString = UpdateString + aString;
      }

      if (InstallWorkerIdDirty==true)
      {
      dirty=true;
      if (_InstallWorkerId == null)
      {
         aString = string.Format (@"{0}InstallWorkerId = NULL",sep,_InstallWorkerId);
      }
      else
      {
          string InstallWorkerId_temp=InstallWorkerId;
          InstallWorkerId_temp=InstallWorkerId_temp.Replace("'","''");
         aString = string.Format (@"{0}InstallWorkerId = '{1}'",sep,InstallWorkerId_temp);
      }
         sep = ",";
         UpdateString = UpdateString + aString;
      }

      if (RemoveTimeDirty==true)
      {
      dirty=true;
      if (_RemoveTime == null)
      {
         aString = string.Format (@"{0}RemoveTime = NULL",sep,_RemoveTime);
      }
      else
      {
         aString = string.Format (@"{0}RemoveTime = '{1}'",sep,_RemoveTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
      }
         sep = ",";
         UpdateString = UpdateString + aString;
      }

      if (RemoveWorkerIdDirty==true)
      {
      dirty=true;
      if (_RemoveWorkerId == null)
      {
         aString = string.Format (@"{0}RemoveWorkerId = NULL",sep,_RemoveWorkerId);
      }
      else
      {
          string RemoveWorkerId_temp=RemoveWorkerId;
          RemoveWorkerId_temp=RemoveWorkerId_temp.Replace("'","''");
         aString = string.Format (@"{0}RemoveWorkerId = '{1}'",sep,RemoveWorkerId_temp);
      }
         sep = ",";
         UpdateString = UpdateString + aString;
      }

      if (LastEventDirty==true)
      {
      dirty=true;
      if (_LastEvent == null)
      {
         aString = string.Format (@"{0}LastEvent = NULL",sep,_LastEvent);
      }
      else
      {
          string LastEvent_temp=LastEvent;
          LastEvent_temp=LastEvent_temp.Replace("'","''");
         aString = string.Format (@"{0}LastEvent = '{1}'",sep,LastEvent_temp);
      }
         sep = ",";
         UpdateString = UpdateString + aString;
      }

      if (MetricsDirty==true)
      {
      dirty=true;
      if (_Metrics == null)
      {
         aString = string.Format (@"{0}Metrics = NULL",sep,_Metrics);
      }
      else
      {
          string Metrics_temp=Metrics;
          Metrics_temp=Metrics_temp.Replace("'","''");
         aString = string.Format (@"{0}Metrics = '{1}'",sep,Metrics_temp);
      }
         sep = ",";
         UpdateString = UpdateString + aString;
      }

      if (WorkersDirty==true)
      {
      dirty=true;
      if (_Workers == null)
      {
         aString = string.Format (@"{0}Workers = NULL",sep,_Workers);
      }
      else
      {
          string Workers_temp=Workers;
          Workers_temp=Workers_temp.Replace("'","''");
         aString = string.Format (@"{0}Workers = '{1}'",sep,Workers_temp);
      }
         sep = ",";
         UpdateString = UpdateString + aString;
      }

      }
    // This is also reached when dirty was false on entry, in which case UpdateString is already
    // empty.
    if (dirty==false)
      UpdateString = "";

   return UpdateString;
   }

  // This version of update does not use a where clause for the update.
   public bool UpdateNoWhereClause( CommonLibrary.Database.Database database)
   {
      // Runs the flag-based UPDATE against every row of vLadleCampaign. results starts true, so
      // with nothing flagged the call reports success without touching the database. Otherwise
      // success means ExecuteUpdate reported more than zero rows.
      bool results = true;
      string cmd = CreateUpdate();
      if (cmd.Length > 0)
        {
            results = database.ExecuteUpdate( cmd ) >0;
            if (results == true)
            {       
               // On success the flags are cleared and the snapshots refreshed, as in Insert, so a
               // later Update(database, where) sees no change. On failure they stay set.
               dirty=false;
      RootIdDirty=false;
      TaskIdDirty=false;
      RootNameDirty=false;
      ComponentTypeIdDirty=false;
      ComponentTypeNameDirty=false;
      PartNameDirty=false;
      VendorNameDirty=false;
      TaskGroupInstanceIdDirty=false;
      InstallTimeDirty=false;
      InstallWorkerIdDirty=false;
      RemoveTimeDirty=false;
      RemoveWorkerIdDirty=false;
      LastEventDirty=false;
      MetricsDirty=false;
      WorkersDirty=false;
      _RootId_ORIG=_RootId;
      _TaskId_ORIG=_TaskId;
      _RootName_ORIG=_RootName;
      _ComponentTypeId_ORIG=_ComponentTypeId;
      _ComponentTypeName_ORIG=_ComponentTypeName;
      _PartName_ORIG=_PartName;
      _VendorName_ORIG=_VendorName;
      _TaskGroupInstanceId_ORIG=_TaskGroupInstanceId;
      _InstallTime_ORIG=_InstallTime;
      _InstallWorkerId_ORIG=_InstallWorkerId;
      _RemoveTime_ORIG=_RemoveTime;
      _RemoveWorkerId_ORIG=_RemoveWorkerId;
      _LastEvent_ORIG=_LastEvent;
      _Metrics_ORIG=_Metrics;
      _Workers_ORIG=_Workers;
            }

         }
        return results;
   }

  // This version of update does not use a where clause for the update.
   public bool UpdateNoWhereClause( )
   {
      bool results = false;
      if (mySQLObject!=null){
         // Runs the overload above with the stored Database, and throws when none was set.
         results = UpdateNoWhereClause( mySQLObject );}
      else{
         throw new Exception("SQLObject is null");}
      return results;
   }

  //Non static method Update
   public bool  Update( CommonLibrary.Database.Database database, string where )
   {
      // Unlike UpdateNoWhereClause, this chooses columns by comparing each value with its _ORIG
      // snapshot, so a setter that stores the same value adds nothing here. where is appended
      // after one space with no keyword, so the caller supplies it. Example: where "WHERE RootId =
      // 7" after TaskId changed from 3 to 9 gives UPDATE vLadleCampaign SET TaskId = 9 WHERE
      // RootId = 7.
      bool results = true;
      string aString = "";
      string sep = "";
      string UpdateString = "UPDATE vLadleCampaign SET ";

      // ints compare by value and strings by content through string !=. Nullable values are
      // lifted, so null to 5 and 5 to null both count as a change, while null to null does not.
      if (_RootId != _RootId_ORIG)
      {
         aString = string.Format (@"{0}RootId = {1}",sep,_RootId);
         sep = ",";
         UpdateString = UpdateString + aString;
      }

      if (_TaskId != _TaskId_ORIG)
      {
         aString = string.Format (@"{0}TaskId = {1}",sep,_TaskId);
         sep = ",";
         UpdateString = UpdateString + aString;
      }

      if (_RootName != _RootName_ORIG)
      {
        // The getter returns the same field; ?. keeps a null value null so that the NULL branch is
        // taken.
        string RootName_temp=RootName;
          RootName_temp=RootName_temp?.Replace("'","''");
         aString = RootName_temp == null ? string.Format (@"{0}RootName = NULL",sep) : string.Format (@"{0}RootName = '{1}'",sep,RootName_temp);
         sep = ",";
         UpdateString = UpdateString + aString;
      }

      if (_ComponentTypeId != _ComponentTypeId_ORIG)
      {
         // A null value turns into the text NULL through ?. and ??; otherwise the number goes in
         // unquoted.
         aString = string.Format (@"{0}ComponentTypeId = {1}",sep,_ComponentTypeId?.ToString() ?? "NULL");
         sep = ",";
         UpdateString = UpdateString + aString;
      }

      if (_ComponentTypeName != _ComponentTypeName_ORIG)
      {
        string ComponentTypeName_temp=ComponentTypeName;
          ComponentTypeName_temp=ComponentTypeName_temp?.Replace("'","''");
         aString = ComponentTypeName_temp == null ? string.Format (@"{0}ComponentTypeName = NULL",sep) : string.Format (@"{0}ComponentTypeName = '{1}'",sep,ComponentTypeName_temp);
         sep = ",";
         UpdateString = UpdateString + aString;
      }

      if (_PartName != _PartName_ORIG)
      {
        string PartName_temp=PartName;
          PartName_temp=PartName_temp?.Replace("'","''");
         aString = PartName_temp == null ? string.Format (@"{0}PartName = NULL",sep) : string.Format (@"{0}PartName = '{1}'",sep,PartName_temp);
         sep = ",";
         UpdateString = UpdateString + aString;
      }

      if (_VendorName != _VendorName_ORIG)
      {
        string VendorName_temp=VendorName;
          VendorName_temp=VendorName_temp?.Replace("'","''");
         aString = VendorName_temp == null ? string.Format (@"{0}VendorName = NULL",sep) : string.Format (@"{0}VendorName = '{1}'",sep,VendorName_temp);
         sep = ",";
         UpdateString = UpdateString + aString;
      }

      if (_TaskGroupInstanceId != _TaskGroupInstanceId_ORIG)
      {
         aString = string.Format (@"{0}TaskGroupInstanceId = {1}",sep,_TaskGroupInstanceId?.ToString() ?? "NULL");
         sep = ",";
         UpdateString = UpdateString + aString;
      }

      if (_InstallTime != _InstallTime_ORIG)
      {
         // Null dates become NULL; other dates get the quoted millisecond text used by
         // CreateInsert and CreateUpdate.
         aString = _InstallTime.HasValue ? string.Format (@"{0}InstallTime = '{1}'",sep,_InstallTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format (@"{0}InstallTime = NULL",sep);
         sep = ",";
         UpdateString = UpdateString + aString;
      }

      if (_InstallWorkerId != _InstallWorkerId_ORIG)
      {
        string InstallWorkerId_temp=InstallWorkerId;
          InstallWorkerId_temp=InstallWorkerId_temp?.Replace("'","''");
         aString = InstallWorkerId_temp == null ? string.Format (@"{0}InstallWorkerId = NULL",sep) : string.Format (@"{0}InstallWorkerId = '{1}'",sep,InstallWorkerId_temp);
         sep = ",";
         UpdateString = UpdateString + aString;
      }

      if (_RemoveTime != _RemoveTime_ORIG)
      {
         aString = _RemoveTime.HasValue ? string.Format (@"{0}RemoveTime = '{1}'",sep,_RemoveTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format (@"{0}RemoveTime = NULL",sep);
         sep = ",";
         UpdateString = UpdateString + aString;
      }

      if (_RemoveWorkerId != _RemoveWorkerId_ORIG)
      {
        string RemoveWorkerId_temp=RemoveWorkerId;
          RemoveWorkerId_temp=RemoveWorkerId_temp?.Replace("'","''");
         aString = RemoveWorkerId_temp == null ? string.Format (@"{0}RemoveWorkerId = NULL",sep) : string.Format (@"{0}RemoveWorkerId = '{1}'",sep,RemoveWorkerId_temp);
         sep = ",";
         UpdateString = UpdateString + aString;
      }

      if (_LastEvent != _LastEvent_ORIG)
      {
        string LastEvent_temp=LastEvent;
          LastEvent_temp=LastEvent_temp?.Replace("'","''");
         aString = LastEvent_temp == null ? string.Format (@"{0}LastEvent = NULL",sep) : string.Format (@"{0}LastEvent = '{1}'",sep,LastEvent_temp);
         sep = ",";
         UpdateString = UpdateString + aString;
      }

      if (_Metrics != _Metrics_ORIG)
      {
        string Metrics_temp=Metrics;
          Metrics_temp=Metrics_temp?.Replace("'","''");
         aString = Metrics_temp == null ? string.Format (@"{0}Metrics = NULL",sep) : string.Format (@"{0}Metrics = '{1}'",sep,Metrics_temp);
         sep = ",";
         UpdateString = UpdateString + aString;
      }

      if (_Workers != _Workers_ORIG)
      {
        string Workers_temp=Workers;
          Workers_temp=Workers_temp?.Replace("'","''");
         aString = Workers_temp == null ? string.Format (@"{0}Workers = NULL",sep) : string.Format (@"{0}Workers = '{1}'",sep,Workers_temp);
         sep = ",";
         UpdateString = UpdateString + aString;
      }

      // where is added even when nothing changed, but the text is run only when sep shows at least
      // one assignment. With no change the method returns true without a database call.
      UpdateString = UpdateString + " ";
      UpdateString = UpdateString + where;

      if (sep.Length > 0)
      {
         // Success means more than zero rows were affected. The flags and _ORIG snapshots are left
         // as they are, so calling again with no new edits sends the same SET list.
         results = database.ExecuteUpdate( UpdateString ) >0;
      }

      return results;
   }


   /// <summary>
   /// Counts every row in vLadleCampaign. With none it inserts the flagged columns; otherwise it
   /// runs the flag-based UPDATE across all rows. If the count query returns no row at all,
   /// processInsert stays true and the insert path is taken.
   /// </summary>
   public CommonLibrary.Database.InsertResults InsertOrUpdateNoWhereClause( CommonLibrary.Database.Database database)
   {
      InsertResults results = null;
      bool processInsert = true;
      string countSql = string.Format( "SELECT COUNT(*) FROM vLadleCampaign ");
      DataTable objDataTable = database.ExecuteSelect( countSql ) ;
      if( objDataTable.Rows.Count>0)
      {
         // Convert.ToInt32 reads the first cell of the count result, and any non-zero count picks
         // the update path.
         processInsert = (Convert.ToInt32(objDataTable.Rows[0][0]) ==0);
      }
      if (processInsert == true)
      {
         results = Insert( database );
	   // Runs only when Insert returned a result. With nothing flagged, Insert returns null and
	   // this call is skipped.
	   results?.IdentityValid();
	   if (results !=null && results.RowCount >0)
         {
            dirty=false;
         }
      }
      else
      {
         // The update outcome is wrapped as new InsertResults(1) on success or (0) otherwise, so
         // both paths hand back the same result type. An UPDATE with nothing flagged also counts
         // as success here.
         if (UpdateNoWhereClause (database) == true)
         {      results = new InsertResults (1);
         dirty=false;}
         else
            results = new InsertResults (0);
      }
      return results;
   }

   public CommonLibrary.Database.InsertResults InsertOrUpdateNoWhereClause()
   {
      CommonLibrary.Database.InsertResults results = null;
      // Runs the overload above with the stored Database, and throws when none was set.
      if (mySQLObject!=null){
         results = InsertOrUpdateNoWhereClause( mySQLObject );}
      else{
         throw new Exception("SQLObject is null");}
      return results;
   }

  //Non static method Delete
   public string CreateDelete()
   {
      string sep = "";

      string DeleteString = "DELETE FROM vLadleCampaign ";
      if (sep.Equals(""))
      {
         throw new Exception("No unique key exists for this table.  Cannot call CreateDelete");
      }
      return DeleteString;
   }

   //This version of delete does not use a where clause for the delete
   public bool DeleteNoWhereClause( CommonLibrary.Database.Database database)
   {
      bool results = true;
      string DeleteString = CreateDelete();
      if (DeleteString.Length > 0)
      {
         results = database.ExecuteDelete( DeleteString ) >0;
      }
      return results;
   }

   //This version of delete does not use a where clause for the delete
   public bool DeleteNoWhereClause()
   {
      bool results = false;
      if (mySQLObject!=null){
         results = DeleteNoWhereClause( mySQLObject );}
      else{
         throw new Exception("SQLObject is null");}
      return results;
   }

   /// <summary>
   /// Deletes the rows matching where, which is placed after WHERE as written, so unlike Update it
   /// must not start with the keyword. Example: where "RootId = 7" gives DELETE FROM vLadleCampaign
   /// WHERE RootId = 7. True means at least one row was removed. No object state is read or
   /// changed.
   /// </summary>
   public static bool Delete( CommonLibrary.Database.Database database, string where )
   {
      bool results = true;
      String DeleteString = string.Format("DELETE FROM vLadleCampaign WHERE {0}", where);
      if (DeleteString.Length > 0)
      {
         results = database.ExecuteDelete( DeleteString ) >0;
      }
      return results;
   }

   /// <summary>
   /// Calls the static Delete with the stored Database. The object's own column values play no part
   /// in which rows are removed.
   /// </summary>
   public bool Delete( string where )
   {
      bool results = false;
      if (mySQLObject!=null){
         results = Delete( mySQLObject, where );}
      else{
         throw new Exception("SQLObject is null");}
      return results;
   }
   #endregion

}


}
