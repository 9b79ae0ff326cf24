/*
 * Maps rows of the vRootEvent view to objects that track which columns changed, and builds SQL
 * text to read, insert, update and delete them. SelectOne and SelectMany run SELECT statements
 * through a Database. They pass each DataRow to a constructor that finds its columns through
 * ResolveColumns and GetAlias, and attach the Database for the overloads that take no Database
 * argument. Each column setter stores the value and sets a per-column flag plus the record-wide
 * dirty flag, while an _ORIG field keeps the value last loaded or saved. CreateInsert and
 * CreateUpdate write only flagged columns, and Update(database, where) writes columns that differ
 * from _ORIG. A successful Insert or UpdateNoWhereClause clears the flags and rebases _ORIG, which
 * ResetRecord restores from.
 */
#pragma warning disable

using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

using System.Data;
using System.Data.Common;
using CommonLibrary;
using CommonLibrary.Database;

namespace SYTENEX.REF.Models
{
    /// <summary>
    /// The private fields, ColumnNames among them, sit at the end of the class; instance field
    /// initializers still run before any constructor body, so the DataRow constructors can call
    /// ResolveColumns, which reads ColumnNames.
    /// </summary>
    public class vRootEvent
    {
        #region Public Fields

        /// <summary>
        /// Published limits matching the numbers the RootEventTypeName and LocationName setters
        /// pass to Left.
        /// </summary>
        public static readonly int RootEventTypeNameMaxLength = 50;

        public static readonly int LocationNameMaxLength = 50;

        /// <summary>
        /// -1 is the number the Description and Comments setters pass to Left.
        /// </summary>
        public static readonly int DescriptionMaxLength = -1;
        public static readonly int CommentsMaxLength = -1;

        #endregion Public Fields

        #region Public Properties

        /// <summary>
        /// True after any column assignment; false after construction, ResetRecord, or a successful
        /// Insert or UpdateNoWhereClause. CreateUpdate also rewrites the underlying flag while
        /// building its statement.
        /// </summary>
        public bool Dirty
        {
            get
            {
                return dirty;
            }
        }

        /// <summary>
        /// Stored for callers and cleared by ResetRecord; the delete methods here choose their rows
        /// from a where text and do not read it.
        /// </summary>
        public bool MarkForDelete
        {
            get
            {
                return markForDelete;
            }
            set
            {
                markForDelete = value;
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
                // Every assignment marks the column and the record dirty with no comparison to the
                // old value, so assigning the same number still puts RootId in the next
                // CreateInsert or CreateUpdate statement.
                dirty = true;
                RootIdDirty = true;

            }
        }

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

        public string RootEventTypeName
        {
            get
            {
                return _RootEventTypeName;
            }
            set
            {
                // The value goes through Left(50), the number published as
                // RootEventTypeNameMaxLength, before it is stored.
                _RootEventTypeName = value.Left(50);
                dirty = true;
                RootEventTypeNameDirty = true;
            }
        }

        /// <summary>
        /// Nullable: a null LocationId is written as NULL by CreateInsert, CreateUpdate and Update.
        /// </summary>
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

        public string LocationName
        {
            get
            {
                return _LocationName;
            }
            set
            {
                _LocationName = value.Left(50);
                dirty = true;
                LocationNameDirty = true;
            }
        }

        /// <summary>
        /// Starts at Constants.UNDEFINEDTIME; CreateUpdate writes NULL for that value, while
        /// CreateInsert and Update(database, where) always write it as formatted text.
        /// </summary>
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

        public string Description
        {
            get
            {
                return _Description;
            }
            set
            {
                // Left receives -1 here, the value published as DescriptionMaxLength; Comments
                // follows the same pattern.
                _Description = value.Left(-1);
                dirty = true;
                DescriptionDirty = true;
            }
        }

        public string Comments
        {
            get
            {
                return _Comments;
            }
            set
            {
                _Comments = value.Left(-1);
                dirty = true;
                CommentsDirty = true;
            }
        }

        #endregion Public Properties

        #region Public Constructors

        /// <summary>
        /// No Database is attached, so the overloads without a Database argument throw for an
        /// instance built this way.
        /// </summary>
        public vRootEvent()
        {
        }

        public vRootEvent(Database database)
        {
            mySQLObject = database;
        }

        /// <summary>
        /// Copies the source's current values, including unsaved edits, into both each field and
        /// its _ORIG copy while every flag stays false, so the copy starts clean with the source's
        /// present state as its baseline; the Database reference is shared with the source.
        /// </summary>
        public vRootEvent(vRootEvent source)
        {

            this._RootId = source.RootId;
            this._RootId_ORIG = this._RootId;

            this._RootEventId = source.RootEventId;
            this._RootEventId_ORIG = this._RootEventId;

            this._RootEventTypeId = source.RootEventTypeId;
            this._RootEventTypeId_ORIG = this._RootEventTypeId;

            this._RootEventTypeName = source.RootEventTypeName;
            this._RootEventTypeName_ORIG = this._RootEventTypeName;

            this._LocationId = source.LocationId;
            this._LocationId_ORIG = this._LocationId;

            this._LocationName = source.LocationName;
            this._LocationName_ORIG = this._LocationName;

            this._Timestamp = source.Timestamp;
            this._Timestamp_ORIG = this._Timestamp;

            this._Description = source.Description;
            this._Description_ORIG = this._Description;

            this._Comments = source.Comments;
            this._Comments_ORIG = this._Comments;

            this.mySQLObject = source.mySQLObject;
        }

        /// <summary>
        /// Each field is read through the source column name that ResolveColumns picked;
        /// DataColumnCollection's string indexer returns null for an unknown name, so a column
        /// absent from the row leaves that field at its default. The _ORIG copy is taken either way
        /// so the loaded state counts as unchanged, and no Database is attached here.
        /// </summary>
        public vRootEvent(DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string columnName = "";
            Dictionary<string, string> mapping = ResolveColumns(sourceRow, aliases);
            if (mapping != null)
            {

                mapping.TryGetValue("RootId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    // Field<int> throws on a DBNull cell, so RootId must have a value in every
                    // row; the same holds for RootEventId, RootEventTypeId and Timestamp below.
                    this._RootId = sourceRow.Field<int>(columnName);
                }
                this._RootId_ORIG = this._RootId;

                mapping.TryGetValue("RootEventId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._RootEventId = sourceRow.Field<int>(columnName);
                }
                this._RootEventId_ORIG = this._RootEventId;

                mapping.TryGetValue("RootEventTypeId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._RootEventTypeId = sourceRow.Field<int>(columnName);
                }
                this._RootEventTypeId_ORIG = this._RootEventTypeId;

                mapping.TryGetValue("RootEventTypeName", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    // Field<string> returns null for a DBNull cell, so the string columns need no
                    // separate DBNull test.
                    this._RootEventTypeName = sourceRow.Field<string>(columnName);
                }
                this._RootEventTypeName_ORIG = this._RootEventTypeName;

                mapping.TryGetValue("LocationId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    // Field<int?> returns null for a DBNull cell, so a NULL LocationId loads as
                    // null without a separate test.
                    this._LocationId = sourceRow.Field<int?>(columnName);
                }
                this._LocationId_ORIG = this._LocationId;

                mapping.TryGetValue("LocationName", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._LocationName = sourceRow.Field<string>(columnName);
                }
                this._LocationName_ORIG = this._LocationName;

                mapping.TryGetValue("Timestamp", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._Timestamp = sourceRow.Field<DateTime>(columnName);
                }
                this._Timestamp_ORIG = this._Timestamp;

                mapping.TryGetValue("Description", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._Description = sourceRow.Field<string>(columnName);
                }
                this._Description_ORIG = this._Description;

                mapping.TryGetValue("Comments", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._Comments = sourceRow.Field<string>(columnName);
                }
                this._Comments_ORIG = this._Comments;
            }
        }

        /// <summary>
        /// Same column mapping as the DataRow-only constructor, with the Database also stored so
        /// the argument-free overloads can run on this instance.
        /// </summary>
        public vRootEvent(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string columnName = "";
            Dictionary<string, string> mapping = ResolveColumns(sourceRow, aliases);
            if (mapping != null)
            {
                mySQLObject = database;
                mapping.TryGetValue("RootId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._RootId = sourceRow.Field<int>(columnName);
                }
                this._RootId_ORIG = this._RootId;

                mapping.TryGetValue("RootEventId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._RootEventId = sourceRow.Field<int>(columnName);
                }
                this._RootEventId_ORIG = this._RootEventId;

                mapping.TryGetValue("RootEventTypeId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._RootEventTypeId = sourceRow.Field<int>(columnName);
                }
                this._RootEventTypeId_ORIG = this._RootEventTypeId;

                mapping.TryGetValue("RootEventTypeName", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._RootEventTypeName = sourceRow.Field<string>(columnName);
                }
                this._RootEventTypeName_ORIG = this._RootEventTypeName;

                mapping.TryGetValue("LocationId", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._LocationId = sourceRow.Field<int?>(columnName);
                }
                this._LocationId_ORIG = this._LocationId;

                mapping.TryGetValue("LocationName", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._LocationName = sourceRow.Field<string>(columnName);
                }
                this._LocationName_ORIG = this._LocationName;

                mapping.TryGetValue("Timestamp", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._Timestamp = sourceRow.Field<DateTime>(columnName);
                }
                this._Timestamp_ORIG = this._Timestamp;

                mapping.TryGetValue("Description", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._Description = sourceRow.Field<string>(columnName);
                }
                this._Description_ORIG = this._Description;

                mapping.TryGetValue("Comments", out columnName);
                if (sourceRow.Table.Columns[columnName] != null)
                {
                    this._Comments = sourceRow.Field<string>(columnName);
                }
                this._Comments_ORIG = this._Comments;
            }
        }

        #endregion Public Constructors

        #region Public Methods

        public static vRootEvent SelectOne(Database database)
        {
            vRootEvent retVal = null;

            string SQL = "SELECT * FROM vRootEvent";

            DataTable dt = database.ExecuteSelect(SQL);
            // No filter is applied, so the object is built from the first row returned, with plain
            // column names since no aliases are passed; null comes back when the view is empty.
            if (dt.Rows.Count > 0)
            {

                retVal = new vRootEvent(dt.Rows[0]);
                retVal.mySQLObject = database;
            }

            return retVal;
        }

        public static void SelectMax()
        {
        }

        /// <summary>
        /// The where and orderBy texts follow WHERE and ORDER BY exactly as given, so callers leave
        /// those keywords out, and both must be non-null because their Length is read. A rowCount
        /// of 0 or less omits TOP. Example: rowCount 10, where RootEventTypeId = 2 and orderBy
        /// Timestamp DESC give SELECT TOP 10 * FROM vRootEvent WHERE RootEventTypeId = 2 ORDER BY
        /// Timestamp DESC.
        /// </summary>
        public static List<vRootEvent> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            List<vRootEvent> retVal = new List<vRootEvent>();

            string SQL = "";

            if (rowCount > 0)
            {
                if (where.Length > 0)
                {
                    SQL = String.Format("SELECT TOP {0} * FROM vRootEvent WHERE {1}", rowCount, where);
                }
                else
                {
                    SQL = String.Format("SELECT TOP {0} * FROM vRootEvent", rowCount);
                }
            }

            else if (where.Length > 0)
            {
                SQL = String.Format("SELECT * FROM vRootEvent WHERE {0}", where);
            }

            else
            {
                SQL = String.Format("SELECT * FROM vRootEvent");
            }

            if (orderBy.Length > 0)
            {
                SQL = SQL + String.Format(" ORDER BY {0}", orderBy);
            }
            DataTable dt = database.ExecuteSelect(SQL);
            foreach (DataRow row in dt.Rows)
            {

                vRootEvent record = new vRootEvent(row);
                // Each row object keeps the Database so its own insert, update and delete
                // overloads can run without one.
                record.mySQLObject = database;
                retVal.Add(record);
            }

            return retVal;
        }

        /// <summary>
        /// Builds the column list and value list side by side, adding only flagged columns and
        /// separating them with comma once the first is written. Example: with only Comments set to
        /// it's done, the result is INSERT INTO vRootEvent(Comments) VALUES ('it''s done').
        /// </summary>
        public string CreateInsert()
        {

            string SQL = "INSERT INTO vRootEvent";
            string SQLColumns = "(";
            string SQLValues = " VALUES (";
            string comma = "";
            if (RootIdDirty)
            {
                SQLColumns = SQLColumns + String.Format("{0}RootId", comma);

                SQLValues = SQLValues + String.Format("{0}{1}", comma, RootId);
                comma = ",";
            }

            if (RootEventIdDirty)
            {
                SQLColumns = SQLColumns + String.Format("{0}RootEventId", comma);

                SQLValues = SQLValues + String.Format("{0}{1}", comma, RootEventId);
                comma = ",";
            }

            if (RootEventTypeIdDirty)
            {
                SQLColumns = SQLColumns + String.Format("{0}RootEventTypeId", comma);

                SQLValues = SQLValues + String.Format("{0}{1}", comma, RootEventTypeId);
                comma = ",";
            }

            if (RootEventTypeNameDirty)
            {
                SQLColumns = SQLColumns + String.Format("{0}RootEventTypeName", comma);

                String vRootEventTypeName = this.RootEventTypeName;
                // Single quotes are doubled so the text stays inside its SQL literal; a null value
                // stays null and is written as the unquoted keyword null.
                vRootEventTypeName = vRootEventTypeName?.Replace("'", "''");

                SQLValues = SQLValues + (vRootEventTypeName == null ? String.Format("{0}null", comma) : String.Format("{0}'{1}'", comma, vRootEventTypeName));
                comma = ",";
            }

            if (LocationIdDirty)
            {
                SQLColumns = SQLColumns + String.Format("{0}LocationId", comma);

                // A null LocationId becomes the literal NULL; otherwise its number text is
                // written.
                SQLValues = SQLValues + String.Format("{0}{1}", comma, LocationId?.ToString() ?? "NULL");
                comma = ",";
            }

            if (LocationNameDirty)
            {
                SQLColumns = SQLColumns + String.Format("{0}LocationName", comma);

                String vLocationName = this.LocationName;
                vLocationName = vLocationName?.Replace("'", "''");

                SQLValues = SQLValues + (vLocationName == null ? String.Format("{0}null", comma) : String.Format("{0}'{1}'", comma, vLocationName));
                comma = ",";
            }

            if (TimestampDirty)
            {
                SQLColumns = SQLColumns + String.Format("{0}Timestamp", comma);

                // Timestamp is written as quoted text in yyyy-MM-dd'T'HH:mm:ss.fff form with the
                // invariant culture, so the output does not depend on the current thread's
                // culture, and it is written this way even when it still holds
                // Constants.UNDEFINEDTIME.
                SQLValues = SQLValues + String.Format("{0}'{1}'", comma, Timestamp.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                comma = ",";
            }

            if (DescriptionDirty)
            {
                SQLColumns = SQLColumns + String.Format("{0}Description", comma);

                String vDescription = this.Description;
                vDescription = vDescription?.Replace("'", "''");

                SQLValues = SQLValues + (vDescription == null ? String.Format("{0}null", comma) : String.Format("{0}'{1}'", comma, vDescription));
                comma = ",";
            }

            if (CommentsDirty)
            {
                SQLColumns = SQLColumns + String.Format("{0}Comments", comma);

                String vComments = this.Comments;
                vComments = vComments?.Replace("'", "''");

                SQLValues = SQLValues + (vComments == null ? String.Format("{0}null", comma) : String.Format("{0}'{1}'", comma, vComments));
                comma = ",";
            }

            // No flagged column means an empty string, which Insert treats as nothing to do and
            // answers with null.
            if (comma.Length == 0) return "";
            SQL = SQL + SQLColumns + ")";
            SQL = SQL + SQLValues + ")";

            return SQL;
        }

        public InsertResults Insert(Database database)
        {
            InsertResults retVal = null;

            string SQL = CreateInsert();

            if (SQL.Length > 0)
            {
                retVal = database.ExecuteInsert(SQL);

                if (retVal != null)
                {
                    // Only a result reporting at least one row clears the flags and moves current
                    // values into _ORIG; a null result or zero rows leaves everything flagged so
                    // the insert can be built again.
                    if (retVal.RowCount > 0)
                    {
                        dirty = false;
                        RootIdDirty = false;
                        RootEventIdDirty = false;
                        RootEventTypeIdDirty = false;
                        RootEventTypeNameDirty = false;
                        LocationIdDirty = false;
                        LocationNameDirty = false;
                        TimestampDirty = false;
                        DescriptionDirty = false;
                        CommentsDirty = false;
                        _RootId_ORIG = _RootId;
                        _RootEventId_ORIG = _RootEventId;
                        _RootEventTypeId_ORIG = _RootEventTypeId;
                        _RootEventTypeName_ORIG = _RootEventTypeName;
                        _LocationId_ORIG = _LocationId;
                        _LocationName_ORIG = _LocationName;
                        _Timestamp_ORIG = _Timestamp;
                        _Description_ORIG = _Description;
                        _Comments_ORIG = _Comments;
                    }
                }
            }

            return retVal;
        }

        public InsertResults Insert()
        {
            InsertResults retVal = null;

            if (mySQLObject != null)
            {
                retVal = Insert(mySQLObject);
            }
            else
            {
                // Thrown when no Database was attached; the other argument-free overloads follow
                // the same pattern.
                throw new Exception("SQLObject is null");
            }

            return retVal;
        }

        public string CreateUpdate()
        {

            string SQL = "";

            if (dirty)
            {
                // dirty is cleared first and set again by each flagged column, so it ends true
                // only if at least one SET entry was written; the check after the block then
                // returns an empty string instead of a bare UPDATE ... SET.
                dirty = false;

                string comma = "";
                string SQLColumn = "";

                // The statement carries no WHERE clause, so when run it targets every row of
                // vRootEvent.
                SQL = "UPDATE vRootEvent SET ";

                if (RootIdDirty)
                {
                    dirty = true;

                    SQLColumn = String.Format("{0}RootId = {1}", comma, RootId);

                    comma = ",";
                    SQL = SQL + SQLColumn;
                }

                if (RootEventIdDirty)
                {
                    dirty = true;

                    SQLColumn = String.Format("{0}RootEventId = {1}", comma, RootEventId);

                    comma = ",";
                    SQL = SQL + SQLColumn;
                }

                if (RootEventTypeIdDirty)
                {
                    dirty = true;

                    SQLColumn = String.Format("{0}RootEventTypeId = {1}", comma, RootEventTypeId);

                    comma = ",";
                    SQL = SQL + SQLColumn;
                }

                if (RootEventTypeNameDirty)
                {
                    dirty = true;

                    // The null test comes before Replace is called, so a null name is written as
                    // NULL.
                    if (RootEventTypeName == null)
                    {
                        SQLColumn = String.Format("{0}RootEventTypeName = NULL", comma, RootEventTypeName);
                    }
                    else
                    {
                        String vRootEventTypeName = this.RootEventTypeName;
                        vRootEventTypeName = vRootEventTypeName.Replace("'", "''");

                        SQLColumn = String.Format("{0}RootEventTypeName = '{1}'", comma, vRootEventTypeName);
                    }

                    comma = ",";
                    SQL = SQL + SQLColumn;
                }

                if (LocationIdDirty)
                {
                    dirty = true;

                    if (LocationId == null)
                    {
                        SQLColumn = String.Format("{0}LocationId = NULL", comma, LocationId);
                    }
                    else
                    {
                        SQLColumn = String.Format("{0}LocationId = {1}", comma, LocationId);
                    }

                    comma = ",";
                    SQL = SQL + SQLColumn;
                }

                if (LocationNameDirty)
                {
                    dirty = true;

                    if (LocationName == null)
                    {
                        SQLColumn = String.Format("{0}LocationName = NULL", comma, LocationName);
                    }
                    else
                    {
                        String vLocationName = this.LocationName;
                        vLocationName = vLocationName.Replace("'", "''");

                        SQLColumn = String.Format("{0}LocationName = '{1}'", comma, vLocationName);
                    }

                    comma = ",";
                    SQL = SQL + SQLColumn;
                }

                if (TimestampDirty)
                {
                    dirty = true;

                    // Constants.UNDEFINEDTIME, the field's starting value, is written as NULL
                    // here; any other value goes out as invariant-culture
                    // yyyy-MM-dd'T'HH:mm:ss.fff text.
                    if (Timestamp == Constants.UNDEFINEDTIME)
                    {
                        SQLColumn = String.Format("{0}Timestamp = NULL", comma, Timestamp);
                    }
                    else
                    {
                        SQLColumn = String.Format("{0}Timestamp = '{1}'", comma, Timestamp.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }

                    comma = ",";
                    SQL = SQL + SQLColumn;
                }

                if (DescriptionDirty)
                {
                    dirty = true;

                    if (Description == null)
                    {
                        SQLColumn = String.Format("{0}Description = NULL", comma, Description);
                    }
                    else
                    {
                        String vDescription = this.Description;
                        vDescription = vDescription.Replace("'", "''");

                        SQLColumn = String.Format("{0}Description = '{1}'", comma, vDescription);
                    }

                    comma = ",";
                    SQL = SQL + SQLColumn;
                }

                if (CommentsDirty)
                {
                    dirty = true;

                    if (Comments == null)
                    {
                        SQLColumn = String.Format("{0}Comments = NULL", comma, Comments);
                    }
                    else
                    {
                        String vComments = this.Comments;
                        vComments = vComments.Replace("'", "''");

                        SQLColumn = String.Format("{0}Comments = '{1}'", comma, vComments);
                    }

                    comma = ",";
                    SQL = SQL + SQLColumn;
                }
            }

            if (!dirty)
            {
                SQL = "";
            }

            return SQL;
        }

        public bool UpdateNoWhereClause(Database database)
        {
            // Starts true so that a record with nothing to write reports success without touching
            // the database.
            bool retVal = true;

            string SQL = CreateUpdate();

            if (SQL.Length > 0)
            {
                retVal = database.ExecuteUpdate(SQL) > 0;

                // Success means at least one affected row; only then are the flags cleared and
                // _ORIG rebased, so a failed update can be built again.
                if (retVal)
                {
                    dirty = false;
                    RootIdDirty = false;
                    RootEventIdDirty = false;
                    RootEventTypeIdDirty = false;
                    RootEventTypeNameDirty = false;
                    LocationIdDirty = false;
                    LocationNameDirty = false;
                    TimestampDirty = false;
                    DescriptionDirty = false;
                    CommentsDirty = false;
                    _RootId_ORIG = _RootId;
                    _RootEventId_ORIG = _RootEventId;
                    _RootEventTypeId_ORIG = _RootEventTypeId;
                    _RootEventTypeName_ORIG = _RootEventTypeName;
                    _LocationId_ORIG = _LocationId;
                    _LocationName_ORIG = _LocationName;
                    _Timestamp_ORIG = _Timestamp;
                    _Description_ORIG = _Description;
                    _Comments_ORIG = _Comments;
                }
            }

            return retVal;
        }

        public bool UpdateNoWhereClause()
        {
            bool retVal = false;

            if (mySQLObject != null)
            {
                retVal = UpdateNoWhereClause(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }

            return retVal;
        }

        public bool Update(Database database, String where)
        {
            bool retVal = true;

            string comma = "";
            string SQLColumn = "";

            string SQL = "UPDATE vRootEvent SET ";

            // Changes are found by comparing each property with its _ORIG value rather than by the
            // flags, so a column set back to its original value is left out, and string !=
            // compares text. Flags and _ORIG are left untouched, so calling this twice sends the
            // same changes again.
            if (RootId != _RootId_ORIG)
            {
                SQLColumn = String.Format("{0}RootId = {1}", comma, RootId);

                comma = ",";
                SQL = SQL + SQLColumn;
            }

            if (RootEventId != _RootEventId_ORIG)
            {
                SQLColumn = String.Format("{0}RootEventId = {1}", comma, RootEventId);

                comma = ",";
                SQL = SQL + SQLColumn;
            }

            if (RootEventTypeId != _RootEventTypeId_ORIG)
            {
                SQLColumn = String.Format("{0}RootEventTypeId = {1}", comma, RootEventTypeId);

                comma = ",";
                SQL = SQL + SQLColumn;
            }

            if (RootEventTypeName != _RootEventTypeName_ORIG)
            {
                if (RootEventTypeName == null)
                {
                    SQLColumn = String.Format("{0}RootEventTypeName = NULL", comma);
                }
                else
                {
                    String vRootEventTypeName = this.RootEventTypeName;
                    vRootEventTypeName = vRootEventTypeName.Replace("'", "''");

                    SQLColumn = String.Format("{0}RootEventTypeName = '{1}'", comma, vRootEventTypeName);
                }

                comma = ",";
                SQL = SQL + SQLColumn;
            }

            if (LocationId != _LocationId_ORIG)
            {
                if (LocationId == null)
                {
                    SQLColumn = String.Format("{0}LocationId = NULL", comma);
                }
                else
                {
                    SQLColumn = String.Format("{0}LocationId = {1}", comma, LocationId);
                }

                comma = ",";
                SQL = SQL + SQLColumn;
            }

            if (LocationName != _LocationName_ORIG)
            {
                if (LocationName == null)
                {
                    SQLColumn = String.Format("{0}LocationName = NULL", comma);
                }
                else
                {
                    String vLocationName = this.LocationName;
                    vLocationName = vLocationName.Replace("'", "''");

                    SQLColumn = String.Format("{0}LocationName = '{1}'", comma, vLocationName);
                }

                comma = ",";
                SQL = SQL + SQLColumn;
            }

            // Unlike CreateUpdate, no Constants.UNDEFINEDTIME check is made here; a changed
            // Timestamp is always written as formatted text.
            if (Timestamp != _Timestamp_ORIG)
            {
                SQLColumn = String.Format("{0}Timestamp = '{1}'", comma, Timestamp.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));

                comma = ",";
                SQL = SQL + SQLColumn;
            }

            if (Description != _Description_ORIG)
            {
                if (Description == null)
                {
                    SQLColumn = String.Format("{0}Description = NULL", comma);
                }
                else
                {
                    String vDescription = this.Description;
                    vDescription = vDescription.Replace("'", "''");

                    SQLColumn = String.Format("{0}Description = '{1}'", comma, vDescription);
                }

                comma = ",";
                SQL = SQL + SQLColumn;
            }

            if (Comments != _Comments_ORIG)
            {
                if (Comments == null)
                {
                    SQLColumn = String.Format("{0}Comments = NULL", comma);
                }
                else
                {
                    String vComments = this.Comments;
                    vComments = vComments.Replace("'", "''");

                    SQLColumn = String.Format("{0}Comments = '{1}'", comma, vComments);
                }

                comma = ",";
                SQL = SQL + SQLColumn;
            }

            // The where text is appended after one space exactly as given, so it must carry its
            // own WHERE keyword. Example: WHERE RootEventId = 4 limits the update to that event,
            // while an empty or null where leaves the statement with no condition.
            SQL += " ";
            SQL = SQL + where;

            // With no changed column the statement is never sent and true is returned.
            if (comma.Length > 0)
            {
                retVal = database.ExecuteUpdate(SQL) > 0;
            }

            return retVal;
        }

        public InsertResults InsertOrUpdateNoWhereClause(Database database)
        {
            InsertResults retVal = null;
            bool doInsert = true;

            // No condition is given, so the count covers the whole view: an empty view leads to
            // Insert, and any existing row leads to UpdateNoWhereClause, whose statement also has
            // no WHERE clause.
            string SQL = $"SELECT COUNT(*) FROM vRootEvent ";

            DataTable dt = database.ExecuteSelect(SQL);
            if (dt.Rows.Count > 0)
            {
                doInsert = Convert.ToInt32(dt.Rows[0][0]) == 0;
            }

            if (doInsert)
            {
                retVal = Insert(database);
                // IdentityValid is called only when Insert returned a result; a null result from
                // an empty insert statement is passed back as is.
                if (retVal != null) retVal.IdentityValid();
                if (retVal != null)
                {
                    if (retVal.RowCount > 0)
                    {
                        dirty = false;
                    }
                }
            }
            else
            {
                // A true result includes the case where nothing was flagged and no UPDATE ran,
                // which still yields a result built with 1; a false result yields one built with
                // 0.
                if (UpdateNoWhereClause(database))
                {
                    retVal = new InsertResults(1, null, false);
                    dirty = false;
                }
                else
                {
                    retVal = new InsertResults(0, null, false);
                }
            }

            return retVal;
        }

        public InsertResults InsertOrUpdateNoWhereClause()
        {
            InsertResults retVal = null;

            if (mySQLObject != null)
            {
                retVal = InsertOrUpdateNoWhereClause(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }

            return retVal;
        }

        public string CreateDelete()
        {

            string SQL = "DELETE FROM vRootEvent ";
            string WHERE = "";

            // WHERE is empty at this point, so this check throws on each call, and
            // DeleteNoWhereClause passes that exception on to its caller.
            if (WHERE.Length == 0)
            {
                throw new Exception("No unique key exists for this table.  Cannot call CreateDelete");
            }

            SQL = SQL + WHERE;

            return SQL;
        }

        public bool DeleteNoWhereClause(Database database)
        {
            bool retVal = true;

            string SQL = CreateDelete();

            if (SQL.Length > 0)
            {
                retVal = database.ExecuteDelete(SQL) > 0;
            }
            return retVal;
        }

        public bool DeleteNoWhereClause()
        {
            bool retVal = false;

            if (mySQLObject != null)
            {
                retVal = DeleteNoWhereClause(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }

            return retVal;
        }

        public static bool Delete(Database database, string where)
        {
            bool retVal = true;

            // Here the where text follows WHERE directly, so unlike Update(database, where) in
            // this class it must not include the WHERE keyword; true is returned only when at
            // least one row was deleted.
            string SQL = string.Format("DELETE FROM vRootEvent WHERE {0}", where);

            if (SQL.Length > 0)
            {
                retVal = database.ExecuteDelete(SQL) > 0;
            }

            return retVal;
        }

        public bool Delete(string where)
        {
            bool retVal = false;

            if (mySQLObject != null)
            {
                // The rows removed depend only on the where text, not on this record's values or
                // its MarkForDelete setting.
                retVal = Delete(mySQLObject, where);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }

            return retVal;
        }

        public void ResetRecord()
        {

            // Restoring from _ORIG undoes every edit since construction or the last successful
            // Insert or UpdateNoWhereClause; Update(database, where) does not refresh _ORIG, so a
            // reset after it returns to the values from before that update.
            _RootId = _RootId_ORIG;
            RootIdDirty = false;

            _RootEventId = _RootEventId_ORIG;
            RootEventIdDirty = false;

            _RootEventTypeId = _RootEventTypeId_ORIG;
            RootEventTypeIdDirty = false;

            _RootEventTypeName = _RootEventTypeName_ORIG;
            RootEventTypeNameDirty = false;

            _LocationId = _LocationId_ORIG;
            LocationIdDirty = false;

            _LocationName = _LocationName_ORIG;
            LocationNameDirty = false;

            _Timestamp = _Timestamp_ORIG;
            TimestampDirty = false;

            _Description = _Description_ORIG;
            DescriptionDirty = false;

            _Comments = _Comments_ORIG;
            CommentsDirty = false;

            dirty = false;
            markForDelete = false;
        }

        #pragma warning restore
        /// <summary>
        /// Maps each name in ColumnNames to the source column to read. When the row has more
        /// columns than ColumnNames it looks for nine consecutive columns whose names start, in
        /// order, with each alias. Example: columns X, RootId, RootEventId and so on through
        /// Comments, ten in all: column 0 fails while destinyCol is 0, so sourceCol moves to 1, the
        /// next nine columns match and the mapping holds the real column names.
        /// </summary>
        public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
        {
            string columnName = "";
            Dictionary<string, string> mapping = new Dictionary<string, string>();
            if (sourceRow.Table.Columns.Count > ColumnNames.Length)
            {
                int sourceCol = 0;
                int sourceRowCount = sourceRow.Table.Columns.Count;
                int destinyCol = 0;
                int destinyColCount = ColumnNames.Length;

                while (sourceCol < sourceRowCount && destinyCol < destinyColCount)
                {
                    columnName = GetAlias(aliases, ColumnNames[destinyCol]);
                    // StartsWith lets a suffixed name match, so a source column named RootId2
                    // would be taken for RootId.
                    if (sourceRow.Table.Columns[sourceCol].ColumnName.StartsWith(columnName))
                    {
                        mapping.Add(ColumnNames[destinyCol], sourceRow.Table.Columns[sourceCol].ColumnName);
                        sourceCol++;
                        destinyCol++;
                    }
                    else
                    {
                        // When a partial run breaks, the failing column is retried as the start of
                        // a new run and the half-built mapping is discarded; only a mismatch on
                        // the first name advances sourceCol, which keeps the loop moving forward.
                        if (destinyCol == 0) sourceCol++;
                        destinyCol = 0;
                        mapping.Clear();
                    }
                }
                // Running out of source columns partway through a run leaves destinyCol below
                // nine, so the partial mapping is dropped and the fallback below is used, with the
                // constructors skipping any mapped name that is not a column of the row.
                if (destinyCol != ColumnNames.Length)
                {
                    mapping.Clear();
                }
            }

            if (mapping.Count == 0)
            {
                // default to standard aliasing
                foreach (string col in ColumnNames)
                {
                    mapping.Add(col, GetAlias(aliases, col));
                }
            }

            return mapping;
        }

        /// <summary>
        /// Returns Item2 of the first tuple whose Item1 equals columnName, or columnName itself
        /// when aliases is null or has no match. Example: an alias tuple (RootId, R_ID) turns
        /// RootId into R_ID and leaves other names unchanged.
        /// </summary>
        public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
        {
            if (aliases != null)
            {
                Tuple<string, string> found = Array.Find(aliases, x => x.Item1 == columnName);
                columnName = found != null ? found.Item2 : columnName;
            }

            return columnName;
        }
        #endregion Public Methods

        #region Private Fields

        /// <summary>
        /// Order matters: ResolveColumns matches source columns against these names in this
        /// sequence.
        /// </summary>
        private string[] ColumnNames = new string[] { "RootId", "RootEventId", "RootEventTypeId", "RootEventTypeName", "LocationId", "LocationName", "Timestamp", "Description", "Comments" };

        /// <summary>
        /// Record-wide change flag behind Dirty; set by each column setter and reused by
        /// CreateUpdate as its marker for whether any SET entry was written.
        /// </summary>
        private bool dirty = false;

        private bool markForDelete = false;

        private int _RootId = Constants.UNDEFINEDINT;

        /// <summary>
        /// Value as last loaded or saved; Update(database, where) compares against it and
        /// ResetRecord restores from it, and every column has such a pair.
        /// </summary>
        private int _RootId_ORIG = Constants.UNDEFINEDINT;

        /// <summary>
        /// Per-column flag that CreateInsert and CreateUpdate read to decide whether the column
        /// appears in their statement.
        /// </summary>
        private bool RootIdDirty = false;

        private int _RootEventId = Constants.UNDEFINEDINT;

        private int _RootEventId_ORIG = Constants.UNDEFINEDINT;

        private bool RootEventIdDirty = false;

        private int _RootEventTypeId = Constants.UNDEFINEDINT;

        private int _RootEventTypeId_ORIG = Constants.UNDEFINEDINT;

        private bool RootEventTypeIdDirty = false;

        private string _RootEventTypeName;

        private string _RootEventTypeName_ORIG;

        private bool RootEventTypeNameDirty = false;

        private int? _LocationId;

        private int? _LocationId_ORIG;

        private bool LocationIdDirty = false;

        private string _LocationName;

        private string _LocationName_ORIG;

        private bool LocationNameDirty = false;

        private DateTime _Timestamp = Constants.UNDEFINEDTIME;

        private DateTime _Timestamp_ORIG = Constants.UNDEFINEDTIME;

        private bool TimestampDirty = false;

        private string _Description;

        private string _Description_ORIG;

        private bool DescriptionDirty = false;

        private string _Comments;

        private string _Comments_ORIG;

        private bool CommentsDirty = false;

        /// <summary>
        /// Database used by the argument-free overloads; filled by the Database constructors, the
        /// copy constructor, SelectOne and SelectMany.
        /// </summary>
        private Database mySQLObject;

        #endregion Private Fields
    }
}
