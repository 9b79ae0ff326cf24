/*
 * Maps a row of the RootEvent table to an object that tracks its own changes and writes them back
 * as SQL text built by string formatting. Rows arrive through the DataRow constructors, which the
 * Select methods call, and each loaded value is also stored as an original. Property setters raise
 * a per-column flag and the overall dirty flag. CreateInsert and CreateUpdate emit only flagged
 * columns, and a successful Insert or Update clears the flags and copies the current values into
 * the originals. Overloads without a database argument use the handle kept in mySQLObject and
 * throw when none was set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Globalization;
using CommonLibrary;
namespace SYTENEX.REF.Models
{
    /// <summary>
    /// A new instance starts with the ids and the timestamp at the Constants placeholders, the text
    /// fields and LocationId null, and no flags set, so nothing is written until a property is
    /// assigned.
    /// </summary>
    public class RootEvent
    {
                /// <summary>
                /// Order matters here: ResolveColumns looks for these seven names as a consecutive
                /// run of source columns in exactly this order, and the DataRow constructors use
                /// these names as the keys of the map it returns.
                /// </summary>
                private string[] ColumnNames = {
                    "RootEventId",
                    "RootId",
                    "RootEventTypeId",
                    "LocationId",
                    "Timestamp",
                    "Description",
                    "Comments"
                };

                // These strings hold the original values that were initially read out of the database.  They are
		// not updated when the properties change so that the application logic may determine if any
		// values has changed.

                private int _RootEventId = Constants.UNDEFINEDINT; private int _RootEventId_ORIG = Constants.UNDEFINEDINT;
                private int _RootId = Constants.UNDEFINEDINT; private int _RootId_ORIG = Constants.UNDEFINEDINT;
                private int _RootEventTypeId = Constants.UNDEFINEDINT; private int _RootEventTypeId_ORIG = Constants.UNDEFINEDINT;
                /// <summary>
                /// LocationId is the only nullable value. It is read with Field&lt;int?&gt;, so a
                /// database null loads as null, and the insert and update builders write a null as
                /// the literal NULL.
                /// </summary>
                private int? _LocationId = null; private int? _LocationId_ORIG = null;
                private DateTime _Timestamp = Constants.UNDEFINEDTIME; private DateTime _Timestamp_ORIG = Constants.UNDEFINEDTIME;
                private string _Description = null; private string _Description_ORIG = null;
                private string _Comments = null; private string _Comments_ORIG = null;

                /// <summary>
                /// Overall flag raised by every setter. CreateUpdate recomputes it from the
                /// per-column flags, and Insert, Update and ResetRecord clear it.
                /// </summary>
                private bool dirty = false;
                private bool markForDelete = false;
                /// <summary>
                /// Database handle used by the parameterless Insert, Update, InsertOrUpdate and
                /// Delete overloads. It stays null after the parameterless and DataRow-only
                /// constructors unless a Select method or the copy constructor sets it.
                /// </summary>
                private CommonLibrary.Database.Database mySQLObject = null;
                /// <summary>
                /// Per-column flags decide which columns go into an INSERT or UPDATE. A setter
                /// raises its flag even when the new value equals the old one.
                /// </summary>
                private bool RootEventIdDirty = false;
                private bool RootIdDirty = false;
                private bool RootEventTypeIdDirty = false;
                private bool LocationIdDirty = false;
                private bool TimestampDirty = false;
                private bool DescriptionDirty = false;
                private bool CommentsDirty = false;
                public bool Dirty => dirty;

                /// <summary>
                /// Only stored here. In this class nothing but ResetRecord, which clears it,
                /// touches it, and none of the Delete methods consult it.
                /// </summary>
                public bool MarkForDelete
                {
                    get => markForDelete;
                    set
                    {
                        markForDelete = value;
                    }
                }
                /// <summary>
                /// Assigning the key raises its flag, which makes CreateUpdate and CreateDelete
                /// locate the row by the loaded original key rather than by this new value.
                /// </summary>
                public int RootEventId
                {
                    get
                    {
                        return _RootEventId;
                    }
                    set
                    {
                        _RootEventId = value;
                        dirty = true;
                        RootEventIdDirty = true;
                    }
                }
                public int RootId
                {
                    get
                    {
                        return _RootId;
                    }
                    set
                    {
                        _RootId = value;
                        dirty = true;
                        RootIdDirty = true;
                    }
                }
                public int RootEventTypeId
                {
                    get
                    {
                        return _RootEventTypeId;
                    }
                    set
                    {
                        _RootEventTypeId = value;
                        dirty = true;
                        RootEventTypeIdDirty = true;
                    }
                }
                public int? LocationId
                {
                    get
                    {
                        return _LocationId;
                    }
                    set
                    {
                        _LocationId = value;
                        dirty = true;
                        LocationIdDirty = true;
                    }
                }
                public DateTime Timestamp
                {
                    get
                    {
                        return _Timestamp;
                    }
                    set
                    {
                        _Timestamp = value;
                        dirty = true;
                        TimestampDirty = true;
                    }
                }

                public static readonly int DescriptionMaxLength = -1;
                public string Description
                {
                    get
                    {
                        return _Description;
                    }
                    set
                    {
                        _Description = StringExtention.Left(value, -1);
                        dirty = true;
                        DescriptionDirty = true;
                    }
                }

                public static readonly int CommentsMaxLength = -1;
                public string Comments
                {
                    get
                    {
                        return _Comments;
                    }
                    set
                    {
                        _Comments = StringExtention.Left(value, -1);
                        dirty = true;
                        CommentsDirty = true;
                    }
                }

                // This function should only be used by the corresponding view model in order to reset the initial state of a record after an update.

                public void ResetRecord()
                {
                    _RootEventId = _RootEventId_ORIG; RootEventIdDirty = false;
                    _RootId = _RootId_ORIG; RootIdDirty = false;
                    _RootEventTypeId = _RootEventTypeId_ORIG; RootEventTypeIdDirty = false;
                    _LocationId = _LocationId_ORIG; LocationIdDirty = false;
                    _Timestamp = _Timestamp_ORIG; TimestampDirty = false;
                    _Description = _Description_ORIG; DescriptionDirty = false;
                    _Comments = _Comments_ORIG; CommentsDirty = false;
                    dirty = false;
                    markForDelete = false;
                }

                /// <summary>
                /// Builds a map from each name in ColumnNames to the source column to read. When
                /// the table has more columns than ColumnNames, it first looks for a run of
                /// consecutive columns whose names start with the expected names, after aliasing,
                /// in order. This lets a wide row hold this record's columns as one block. If no
                /// full run is found, or the table has seven or fewer columns, each name maps to
                /// its alias or to itself.
                /// </summary>
                public Dictionary<string,string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases ) {
                    var tempColumnName = "";
                    Dictionary<string,string> result = new Dictionary<string,string>();

                    // With exactly seven columns the ordinal search is skipped, so the names are
                    // matched only by the fallback below.
                    if ( sourceRow.Table.Columns.Count > ColumnNames.Length ) {
                        int i = 0;
                        int iColumn = sourceRow.Table.Columns.Count;
                        var j = 0;
                        var jColumn = ColumnNames.Length;
                        // Example: columns X, RootEventId, RootId, RootEventTypeId, LocationId,
                        // Timestamp, Description, Comments. At i=0, X fails while j=0, so i moves
                        // to 1. Columns 1 to 7 then match j=0 to 6 in turn, and the loop ends with
                        // j=7, a full match.
                        while ( i < iColumn && j < jColumn ) {
                            // lookup required column name alias
                            tempColumnName = GetAlias(aliases, ColumnNames[j]);

                            // if ordinal column name and sourceRow column name match, then use it
                            if ( sourceRow.Table.Columns[i].ColumnName.StartsWith(tempColumnName) ) {
                                // this source column matches expected required column name
                                result.Add(ColumnNames[j], sourceRow.Table.Columns[i].ColumnName);

                                // just move onto next column
                                ++i;
                                ++j;
                            }
                            else {
                                // we need to try again with source table column starting from first required column name
                                if (j == 0) ++i;
                                // On a miss partway through a run, i is not advanced, so the same
                                // column is tried again as the start of a new run. Only a miss on
                                // the first expected name moves past the column. Partial matches
                                // collected so far are discarded.
                                j = 0;
                                result.Clear();
                            }
                        }
                        // If the source columns run out before all seven match, j stays short and
                        // the partial map is dropped so the fallback takes over.
                        if ( j != ColumnNames.Length ) {
                            // if the required columns were not found in sequence, then not using ordinal ordering
                            result.Clear();
                        }
                    }

                    // The fallback does not check that the named columns exist. The constructors
                    // make that check for each column.
                    if ( result.Count == 0 ) {
                        foreach ( var columnName in ColumnNames ) {
                            result.Add(columnName, GetAlias(aliases, columnName));
                        }
                    }

                    return result;
                }

                /// <summary>
                /// Returns Item2 of the first tuple whose Item1 equals columnName. It returns
                /// columnName itself when aliases is null, when no tuple matches, or when the match
                /// has a null Item2. Example: with ("RootId", "ParentId") passed, RootId resolves
                /// to ParentId and every other name is unchanged.
                /// </summary>
                public static string GetAlias(Tuple<string, string>[] aliases, string columnName) {
                    if ( aliases != null ) {
                        // check incoming aliases for corresponding alias value
                        Tuple<string, string> alias = Array.Find<Tuple<string, string>>(
                            aliases,
                            (x) => { return x.Item1 == columnName; }                            
                        );
                        columnName = alias?.Item2 ?? columnName;
                    }
                    return columnName;
                }


                /// <summary>
                /// Neither of these constructors loads data. The record stays empty and unflagged
                /// until properties are set.
                /// </summary>
                public RootEvent() { mySQLObject = null; }
                public RootEvent(CommonLibrary.Database.Database database) { mySQLObject = database; }
                /// <summary>
                /// Copies the source's current values and treats them as originals, so the copy
                /// starts unflagged even if the source had unsaved changes. Flags and the delete
                /// mark are not copied. The database handle is carried over.
                /// </summary>
                public RootEvent(RootEvent source)
                { 
                                _RootEventId = source.RootEventId; _RootEventId_ORIG = _RootEventId;
                                _RootId = source.RootId; _RootId_ORIG = _RootId;
                                _RootEventTypeId = source.RootEventTypeId; _RootEventTypeId_ORIG = _RootEventTypeId;
                                _LocationId = source.LocationId; _LocationId_ORIG = _LocationId;
                                _Timestamp = source.Timestamp; _Timestamp_ORIG = _Timestamp;
                                _Description = source.Description; _Description_ORIG = _Description;
                                _Comments = source.Comments; _Comments_ORIG = _Comments;
                    mySQLObject = source.mySQLObject;
                }
                /// <summary>
                /// Loads a record from a row without a database handle. Aliases rename the expected
                /// columns as GetAlias describes. A value is read only when the resolved name
                /// exists in the table, because DataColumnCollection returns null for an unknown
                /// name; otherwise the default stays. Either way the original is set equal to the
                /// field, so a loaded record has nothing pending.
                /// </summary>
                public RootEvent(DataRow sourceRow, params Tuple<string, string>[] aliases) {
                    var tempColumnName = "";
                    var lookup  = ResolveColumns(sourceRow, aliases);

                    if ( lookup != null ) {
                                lookup.TryGetValue("RootEventId", out tempColumnName);
                                if ( sourceRow.Table.Columns[tempColumnName] != null )
                                    _RootEventId = sourceRow.Field<int>(tempColumnName);
                                _RootEventId_ORIG = _RootEventId;
            
                                lookup.TryGetValue("RootId", out tempColumnName);
                                if ( sourceRow.Table.Columns[tempColumnName] != null )
                                    _RootId = sourceRow.Field<int>(tempColumnName);
                                _RootId_ORIG = _RootId;
            
                                lookup.TryGetValue("RootEventTypeId", out tempColumnName);
                                if ( sourceRow.Table.Columns[tempColumnName] != null )
                                    _RootEventTypeId = sourceRow.Field<int>(tempColumnName);
                                _RootEventTypeId_ORIG = _RootEventTypeId;
            
                                // LocationId is read as int?, so a database null loads as null.
                                // The int columns and Timestamp use non-nullable Field types,
                                // which require those columns to hold a value in the row.
                                lookup.TryGetValue("LocationId", out tempColumnName);
                                if ( sourceRow.Table.Columns[tempColumnName] != null )
                                    _LocationId = sourceRow.Field<int?>(tempColumnName);
                                _LocationId_ORIG = _LocationId;
            
                                lookup.TryGetValue("Timestamp", out tempColumnName);
                                if ( sourceRow.Table.Columns[tempColumnName] != null )
                                    _Timestamp = sourceRow.Field<DateTime>(tempColumnName);
                                _Timestamp_ORIG = _Timestamp;
            
                                lookup.TryGetValue("Description", out tempColumnName);
                                if ( sourceRow.Table.Columns[tempColumnName] != null )
                                    _Description = sourceRow.Field<string>(tempColumnName);
                                _Description_ORIG = _Description;
            
                                lookup.TryGetValue("Comments", out tempColumnName);
                                if ( sourceRow.Table.Columns[tempColumnName] != null )
                                    _Comments = sourceRow.Field<string>(tempColumnName);
                                _Comments_ORIG = _Comments;
                    }
                }

                /// <summary>
                /// Loads the same way as the DataRow constructor and also stores the database
                /// handle, so the parameterless save and delete overloads work on the result.
                /// </summary>
                public RootEvent(CommonLibrary.Database.Database database, DataRow sourceRow, params Tuple<string, string>[] aliases) {
                    var tempColumnName = "";
                    var lookup  = ResolveColumns(sourceRow, aliases);

                    if ( lookup != null ) {
                                    mySQLObject = database;
                                    lookup.TryGetValue("RootEventId", out tempColumnName);
                                    if ( sourceRow.Table.Columns[tempColumnName] != null )
                                        _RootEventId = sourceRow.Field<int>(tempColumnName);
                                    _RootEventId_ORIG = _RootEventId;
                
                                    lookup.TryGetValue("RootId", out tempColumnName);
                                    if ( sourceRow.Table.Columns[tempColumnName] != null )
                                        _RootId = sourceRow.Field<int>(tempColumnName);
                                    _RootId_ORIG = _RootId;
                
                                    lookup.TryGetValue("RootEventTypeId", out tempColumnName);
                                    if ( sourceRow.Table.Columns[tempColumnName] != null )
                                        _RootEventTypeId = sourceRow.Field<int>(tempColumnName);
                                    _RootEventTypeId_ORIG = _RootEventTypeId;
                
                                    lookup.TryGetValue("LocationId", out tempColumnName);
                                    if ( sourceRow.Table.Columns[tempColumnName] != null )
                                        _LocationId = sourceRow.Field<int?>(tempColumnName);
                                    _LocationId_ORIG = _LocationId;
                
                                    lookup.TryGetValue("Timestamp", out tempColumnName);
                                    if ( sourceRow.Table.Columns[tempColumnName] != null )
                                        _Timestamp = sourceRow.Field<DateTime>(tempColumnName);
                                    _Timestamp_ORIG = _Timestamp;
                
                                    lookup.TryGetValue("Description", out tempColumnName);
                                    if ( sourceRow.Table.Columns[tempColumnName] != null )
                                        _Description = sourceRow.Field<string>(tempColumnName);
                                    _Description_ORIG = _Description;
                
                                    lookup.TryGetValue("Comments", out tempColumnName);
                                    if ( sourceRow.Table.Columns[tempColumnName] != null )
                                        _Comments = sourceRow.Field<string>(tempColumnName);
                                    _Comments_ORIG = _Comments;
                    }
                }

                /// <summary>
                /// Formats the key into the WHERE clause and returns the first returned row as a
                /// record bound to database, or null when no row matches. Example: RootEventId 42
                /// runs SELECT * FROM RootEvent WHERE RootEventId = 42.
                /// </summary>
                public static RootEvent SelectOne(CommonLibrary.Database.Database database, int RootEventId)
                {
                    RootEvent tempRootEvent = null;
                    string selectString = "SELECT * FROM RootEvent WHERE ";
            
                    selectString += string.Format("RootEventId = {0}", RootEventId);
                    DataTable tempTable = database.ExecuteSelect(selectString);
                    if ( tempTable.Rows.Count > 0 ) {
                        // Built through the DataRow constructor with no aliases, so columns
                        // resolve by their plain names. The handle is attached afterwards.
                        tempRootEvent = new RootEvent(tempTable.Rows[0]);
                        tempRootEvent.mySQLObject = database;
                    }
                    return tempRootEvent;
                }

                /// <summary>
                /// Returns the row holding the largest RootEventId, or null when the table has no
                /// rows.
                /// </summary>
                public static RootEvent SelectMax(CommonLibrary.Database.Database database)
                {
                    RootEvent tempRootEvent = null;
                    string selectString = "SELECT * FROM RootEvent WHERE RootEventId = (SELECT MAX(RootEventId) FROM RootEvent) ";
            
                    DataTable tempTable = database.ExecuteSelect(selectString);
                    if ( tempTable.Rows.Count > 0 ) {
                        tempRootEvent = new RootEvent(tempTable.Rows[0]);
                        tempRootEvent.mySQLObject = database;
                    }
                    return tempRootEvent;
                }

                /// <summary>
                /// where and orderBy are inserted verbatim, without their keywords, and a positive
                /// rowCount adds TOP. Example: where "RootId = 5", orderBy "Timestamp DESC" and
                /// rowCount 10 give SELECT TOP 10 * FROM RootEvent WHERE RootId = 5 ORDER BY
                /// Timestamp DESC. A rowCount of zero or less returns every matching row, and no
                /// match gives an empty list rather than null.
                /// </summary>
                public static List<RootEvent> SelectMany(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
                {
                    List<RootEvent> list = new List<RootEvent>();
                    string selectString = "";
                    
                    if (rowCount > 0) {
                        if ( where.Length > 0 ) {
                            selectString = string.Format("SELECT TOP {0} * FROM RootEvent WHERE {1}", rowCount, where);
                        }
                        else {
                            selectString = string.Format("SELECT TOP {0} * FROM RootEvent", rowCount);
                        }
                    }
                    else {
                        if ( where.Length > 0 ) {
                            selectString = string.Format("SELECT * FROM RootEvent WHERE {0}", where);
                        }
                        else {
                            selectString = string.Format("SELECT * FROM RootEvent");
                        }
                    }
                    if (orderBy.Length > 0 ) {
                        selectString += string.Format(" ORDER BY {0}", orderBy);
                    }

                    DataTable tempTable = database.ExecuteSelect(selectString);

                    foreach (DataRow tempRow in tempTable.Rows)
                        {
                        // Each record gets the handle so it can later save or delete itself
                        // through the parameterless overloads.
                        RootEvent dataItem = new RootEvent(tempRow);
                        dataItem.mySQLObject = database;
                        list.Add(dataItem);
                        }
                    return list;
                }

                /// <summary>
                /// Lists only flagged columns, so unset columns are left to the database. Example:
                /// after setting RootId to 3 and Description to it's, the result is INSERT INTO
                /// RootEvent(RootId,Description) VALUES (3,'it''s'). Returns an empty string when
                /// no column is flagged, which Insert treats as nothing to do.
                /// </summary>
                public string CreateInsert() {
                    string insertString = "INSERT INTO RootEvent";
                    string columnsString = "(";
                    string valueString = " VALUES (";
                    // comma stays empty until the first flagged column is added, so at the end it
                    // also shows whether any column was written.
                    string comma = "";

                    if (RootEventIdDirty) 
                    {
                        columnsString += string.Format("{0}RootEventId", comma);
                        valueString += string.Format("{0}{1}", comma, _RootEventId);
                        comma = ",";
                    }

                    if (RootIdDirty) 
                    {
                        columnsString += string.Format("{0}RootId", comma);
                        valueString += string.Format("{0}{1}", comma, _RootId);
                        comma = ",";
                    }

                    if (RootEventTypeIdDirty) 
                    {
                        columnsString += string.Format("{0}RootEventTypeId", comma);
                        valueString += string.Format("{0}{1}", comma, _RootEventTypeId);
                        comma = ",";
                    }

                    if (LocationIdDirty) 
                    {
                        columnsString += string.Format("{0}LocationId", comma);
                        // A null LocationId becomes the unquoted literal NULL.
                        valueString += string.Format("{0}{1}", comma, _LocationId?.ToString() ?? "NULL");
                        comma = ",";
                    }
            
                    if (TimestampDirty) 
                    {
                        columnsString += string.Format("{0}Timestamp", comma);
                        // Timestamps are written as ISO 8601 text with milliseconds in the
                        // invariant culture, so the text does not depend on the current culture.
                        // There is no NULL case here: the undefined placeholder time is written as
                        // a value.
                        valueString += string.Format("{0}'{1}'", comma, _Timestamp.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                        comma = ",";
                    }

                    if (DescriptionDirty) 
                    {
		                // Single quotes are doubled inside the quoted literal, and a null text
		                // becomes the unquoted literal NULL.
		                string temp_Description = Description == null ? "NULL" : "'" + Description.Replace("'", "''") + "'"; 
                        columnsString += string.Format("{0}Description", comma);
                        valueString += string.Format("{0}{1}", comma, temp_Description);
                        comma = ",";
                    }

                    if (CommentsDirty) 
                    {
		                string temp_Comments = Comments == null ? "NULL" : "'" + Comments.Replace("'", "''") + "'"; 
                        columnsString += string.Format("{0}Comments", comma);
                        valueString += string.Format("{0}{1}", comma, temp_Comments);
                        comma = ",";
                    }
            
                    insertString += columnsString + ")";
                    insertString += valueString + ")";
                    return comma.Length > 0 ? insertString : "";
                }

                /// <summary>
                /// Runs the statement only when CreateInsert produced one, and returns null when
                /// nothing was flagged. Only when the database reports at least one row are the
                /// flags cleared and the current values copied to the originals. A failed insert
                /// therefore keeps its pending changes for a retry.
                /// </summary>
                public CommonLibrary.Database.InsertResults Insert(CommonLibrary.Database.Database database)
                {
                    CommonLibrary.Database.InsertResults results = null;
                    string insertString = CreateInsert();

                    if (insertString.Length > 0)
                    {
                        results = database.ExecuteInsert(insertString);
                        if (results != null && results.RowCount > 0)
                        {
                            dirty = false;
                            RootEventIdDirty = false;
                            RootIdDirty = false;
                            RootEventTypeIdDirty = false;
                            LocationIdDirty = false;
                            TimestampDirty = false;
                            DescriptionDirty = false;
                            CommentsDirty = false;
                            _RootEventId_ORIG = _RootEventId;
                            _RootId_ORIG = _RootId;
                            _RootEventTypeId_ORIG = _RootEventTypeId;
                            _LocationId_ORIG = _LocationId;
                            _Timestamp_ORIG = _Timestamp;
                            _Description_ORIG = _Description;
                            _Comments_ORIG = _Comments;
                        }
                    }
                    return results;
                }

                /// <summary>
                /// Uses the stored handle and throws when the record was built without one.
                /// </summary>
                public CommonLibrary.Database.InsertResults Insert()
                {
                    CommonLibrary.Database.InsertResults results = null;
                    if (mySQLObject != null) 
                    {
                        results = Insert(mySQLObject);
                    }
                    else {
                        throw new Exception("SQLObject is null");
                    }
                    return results;
                }

                /// <summary>
                /// Builds an UPDATE that sets only flagged columns. dirty is cleared first and
                /// raised again by any flagged column, so this call also resyncs dirty. If dirty
                /// was set but no column is flagged, it returns an empty string and leaves dirty
                /// false. If dirty was already false, it returns empty without looking at the
                /// flags.
                /// </summary>
                public string CreateUpdate() {
                    string updateString = "";
                    string dirtyString = "";
                    string tempString = "";

                    if (dirty) {
                        dirty = false;
                        dirtyString = "";
                        tempString = "";
                        updateString = "UPDATE RootEvent SET ";

                        if (RootEventIdDirty) {
                            dirty = true;
                            tempString = string.Format("{0}RootEventId = {1}", dirtyString, _RootEventId);
                            dirtyString = ",";
                            updateString += tempString;
                        }

                        if (RootIdDirty) {
                            dirty = true;
                            tempString = string.Format("{0}RootId = {1}", dirtyString, _RootId);
                            dirtyString = ",";
                            updateString += tempString;
                        }

                        if (RootEventTypeIdDirty) {
                            dirty = true;
                            tempString = string.Format("{0}RootEventTypeId = {1}", dirtyString, _RootEventTypeId);
                            dirtyString = ",";
                            updateString += tempString;
                        }

                        if (LocationIdDirty) {
                            dirty = true;
                            if ( _LocationId == null ) {
                                tempString = string.Format("{0}LocationId = NULL", dirtyString, _LocationId);
                            } else {
                                tempString = string.Format("{0}LocationId = {1}", dirtyString, _LocationId);
                            }
                            dirtyString = ",";
                            updateString += tempString;
                        }

                        if (TimestampDirty) {
                            dirty = true;
                            // Here the undefined placeholder time is written as NULL, unlike in
                            // CreateInsert and the where-clause Update.
                            if ( _Timestamp == Constants.UNDEFINEDTIME ) {
                                tempString = string.Format("{0}Timestamp = NULL", dirtyString, _Timestamp);
                            } else {
                                tempString = string.Format("{0}Timestamp = '{1}'", dirtyString, _Timestamp.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                            }
                            dirtyString = ",";
                            updateString += tempString;
                        }

                        if (DescriptionDirty) {
                            dirty = true;
                            if ( _Description == null ) {
                                tempString = string.Format("{0}Description = NULL", dirtyString, _Description);
                            } else {
		                        // Quotes are doubled so the text stays inside its single-quoted
		                        // literal.
		                        string temp_Description = Description; 
                                temp_Description = temp_Description.Replace("'", "''");
                                tempString = string.Format("{0}Description = '{1}'", dirtyString, temp_Description);
                            }
                            dirtyString = ",";
                            updateString += tempString;
                        }

                        if (CommentsDirty) {
                            dirty = true;
                            if ( _Comments == null ) {
                                tempString = string.Format("{0}Comments = NULL", dirtyString, _Comments);
                            } else {
		                        string temp_Comments = Comments; 
                                temp_Comments = temp_Comments.Replace("'", "''");
                                tempString = string.Format("{0}Comments = '{1}'", dirtyString, temp_Comments);
                            }
                            dirtyString = ",";
                            updateString += tempString;
                        }
            
                        updateString += " WHERE ";
                        // The row is located by the original key when the key itself was changed
                        // and an original exists. Example: a record loaded with RootEventId 7 and
                        // then set to 9 gives UPDATE RootEvent SET RootEventId = 9 WHERE
                        // RootEventId = 7. On a record never loaded, the original is undefined and
                        // the current key is used.
                        tempString = string.Format("RootEventId = {0}", RootEventIdDirty && _RootEventId_ORIG != Constants.UNDEFINEDINT ? _RootEventId_ORIG : _RootEventId);
                        updateString += tempString;
                    }
                    if (!dirty)
                        updateString = "";                    
                    return updateString;
                }

                // Look to the individual properties in order to determine the isDirty flag.

                public bool Update(CommonLibrary.Database.Database database)
                {
                    // Returns true both when nothing needs writing and when the database reports
                    // at least one changed row. It returns false only when the statement changed
                    // no rows, and then all flags and pending values are kept.
                    bool results = true;
                    string updateString = CreateUpdate();

                    if (updateString.Length > 0) 
                    {
                        results = (database.ExecuteUpdate(updateString) > 0);
                        if (results)
                        {
                            dirty = false;
                            // The key's original must move before its flag is cleared on the next
                            // line, because the flag decides whether it moves. The other originals
                            // are copied unconditionally.
                            if (RootEventIdDirty) _RootEventId_ORIG = _RootEventId;
                            RootEventIdDirty = false;
                            RootIdDirty = false;
                            RootEventTypeIdDirty = false;
                            LocationIdDirty = false;
                            TimestampDirty = false;
                            DescriptionDirty = false;
                            CommentsDirty = false;
                            _RootId_ORIG = _RootId;
                            _RootEventTypeId_ORIG = _RootEventTypeId;
                            _LocationId_ORIG = _LocationId;
                            _Timestamp_ORIG = _Timestamp;
                            _Description_ORIG = _Description;
                            _Comments_ORIG = _Comments;
                        }
                    }
                    return results;
                }

                /// <summary>
                /// Uses the stored handle and throws when the record was built without one.
                /// </summary>
                public bool Update()
                {
                    bool results = false;
                    if (mySQLObject != null) 
                    {
                        results = Update(mySQLObject);
                    }
                    else {
                        throw new Exception("SQLObject is null");
                    }
                    return results;
                }

                // Allow a specific update based on a WHERE construct supplied by the programmer.
                // This version uses a comparison of the orginial values put in place when the record was filled from the database.  
                // These values are not updated when the properties change.

                public bool Update(CommonLibrary.Database.Database database, string where)
                {
                    // This overload ignores the flags and compares each field to its original, so
                    // a property set back to its loaded value is left out. where is appended
                    // verbatim after a space and must carry its own WHERE keyword, for example
                    // "WHERE RootId = 3". Neither flags nor originals are reset afterwards, so the
                    // same changes stay pending for the other Update and Insert methods. It
                    // returns true without calling the database when no field differs.
                    bool results = true;
                    string dirtyString = "";
                    string tempString = "";
                    string updateString = "UPDATE RootEvent SET ";

                    if (_RootEventId != _RootEventId_ORIG) {
                        tempString = string.Format("{0}RootEventId = {1}", dirtyString, _RootEventId);
                        dirtyString = ",";
                        updateString += tempString;
                    }

                    if (_RootId != _RootId_ORIG) {
                        tempString = string.Format("{0}RootId = {1}", dirtyString, _RootId);
                        dirtyString = ",";
                        updateString += tempString;
                    }

                    if (_RootEventTypeId != _RootEventTypeId_ORIG) {
                        tempString = string.Format("{0}RootEventTypeId = {1}", dirtyString, _RootEventTypeId);
                        dirtyString = ",";
                        updateString += tempString;
                    }

                    if (_LocationId != _LocationId_ORIG) {
                        tempString = string.Format("{0}LocationId = {1}", dirtyString, _LocationId?.ToString() ?? "NULL");
                        dirtyString = ",";
                        updateString += tempString;
                    }

                    // Timestamp is always written as a quoted value here, with no NULL case.
                    if (_Timestamp != _Timestamp_ORIG) {
                        tempString = string.Format("{0}Timestamp = '{1}'", dirtyString, _Timestamp.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                        dirtyString = ",";
                        updateString += tempString;
                    }

                    // C# compares strings by value, so reassigning equal text does not count as a
                    // change.
                    if (_Description != _Description_ORIG) {
                        string temp_Description = Description == null ? "NULL" : "'" + Description.Replace("'", "''") + "'"; 
                        tempString = string.Format("{0}Description = {1}", dirtyString, temp_Description);
                        dirtyString = ",";
                        updateString += tempString;
                    }

                    if (_Comments != _Comments_ORIG) {
                        string temp_Comments = Comments == null ? "NULL" : "'" + Comments.Replace("'", "''") + "'"; 
                        tempString = string.Format("{0}Comments = {1}", dirtyString, temp_Comments);
                        dirtyString = ",";
                        updateString += tempString;
                    }

                    updateString += " ";
                    updateString += where;

                    // dirtyString stays empty when no field differs, which skips the database
                    // call.
                    if (dirtyString.Length > 0) 
                    {
                        results = (database.ExecuteUpdate(updateString) > 0);
                    }
                    return results;
                }

                /// <summary>
                /// Counts the rows with the current RootEventId to choose the action: a count of
                /// zero, or no result row, leads to an insert; otherwise it updates. The update it
                /// then runs locates the row by the original key when the key was changed.
                /// </summary>
                public CommonLibrary.Database.InsertResults InsertOrUpdate(CommonLibrary.Database.Database database)
                {
                    CommonLibrary.Database.InsertResults results = null;
                    bool tempBool = true;
                    string tempString = string.Format("SELECT COUNT(*) FROM RootEvent ");
                    tempString += " WHERE ";
                    tempString += string.Format(string.Format("RootEventId = {0} ", RootEventId));
                    DataTable tempTable = database.ExecuteSelect(tempString);
                    if ( tempTable.Rows.Count > 0 ) {
                        tempBool = (Convert.ToInt32(tempTable.Rows[0][0]) == 0);
                    }
            
                    if (tempBool) {
                        results = Insert(database);
                        // After an insert, a valid identity reported by the database replaces the
                        // key and its original, so later updates and deletes target the new row.
                        // results stays null when no column was flagged for insert.
                        if ( results != null && results.IdentityValid() ) {
                            _RootEventId = (int)results.Identity32;
                            _RootEventId_ORIG = _RootEventId;
                        }
                        if (results != null && results.RowCount > 0)
                            dirty = false;
                    }
                    else {
                        // The bool from Update is wrapped as InsertResults(1) on success and
                        // InsertResults(0) otherwise. A record with nothing to update also gets
                        // InsertResults(1), because Update returns true in that case.
                        if (Update(database)) {
                            results = new CommonLibrary.Database.InsertResults(1);
                            dirty = false;
                        }
                        else
                            results = new CommonLibrary.Database.InsertResults(0);
                    }

                    return results;
                }

                /// <summary>
                /// Uses the stored handle and throws when the record was built without one.
                /// </summary>
                public CommonLibrary.Database.InsertResults InsertOrUpdate()
                {
                    CommonLibrary.Database.InsertResults results = null;
                    if (mySQLObject != null) 
                    {
                        results = InsertOrUpdate(mySQLObject);
                    }
                    else {
                        throw new Exception("SQLObject is null");
                    }
                    return results;
                }

                /// <summary>
                /// Always returns a statement. The key is chosen as in CreateUpdate, so a record
                /// whose key was changed but not saved deletes the row it was loaded from.
                /// </summary>
                public string CreateDelete() {
                    string deleteString = "DELETE FROM RootEvent ";
                    string tempString = "";

                    deleteString += " WHERE ";
                    tempString = string.Format("RootEventId = {0}", RootEventIdDirty && _RootEventId_ORIG != Constants.UNDEFINEDINT ? _RootEventId_ORIG : _RootEventId);
                    deleteString += tempString;
                    return deleteString;
                }

                /// <summary>
                /// Returns true only when the database reports at least one deleted row. The
                /// record's fields, flags and delete mark are left unchanged.
                /// </summary>
                public bool Delete(CommonLibrary.Database.Database database)
                {
                    bool results = true;
                    string deleteString = CreateDelete();

                    if (deleteString.Length > 0) 
                    {
                        results = (database.ExecuteDelete(deleteString) > 0);
                    }
                    return results;
                }

                /// <summary>
                /// Uses the stored handle and throws when the record was built without one.
                /// </summary>
                public bool Delete()
                {
                    bool results = false;
                    if (mySQLObject != null) 
                    {
                        results = Delete(mySQLObject);
                    }
                    else {
                        throw new Exception("SQLObject is null");
                    }
                    return results;
                }

                /// <summary>
                /// where is the bare condition placed after WHERE, so "RootId = 3" deletes every
                /// event with that RootId. This differs from Update(database, where), which expects
                /// the keyword in its argument. The built string is never empty, so the statement
                /// always runs.
                /// </summary>
                public static bool Delete(CommonLibrary.Database.Database database, string where)
                {
                    bool results = true;
                    string deleteString = string.Format("DELETE FROM RootEvent WHERE {0}", where);
                    if (deleteString.Length > 0) 
                    {
                        results = (database.ExecuteDelete(deleteString) > 0);
                    }
                    return results;
                }

                /// <summary>
                /// Uses the stored handle and throws when the record was built without one. The
                /// condition follows the same bare form as the static overload.
                /// </summary>
                public bool Delete(string where)
                {
                    bool results = false;
                    if (mySQLObject != null) 
                    {
                        results = Delete(mySQLObject, @where);
                    }
                    else {
                        throw new Exception("SQLObject is null");
                    }
                    return results;
                }
    }
}
