/*
 * Represents one MetricType row and generates the SQL text to read, insert, update and delete it
 * through a CommonLibrary Database. State for each of the five columns is split into a live value,
 * an _ORIG copy and a change flag. Property setters raise the flags, while loading from a DataRow
 * and a successful Insert or Update copy the live values into _ORIG. The static Select methods run
 * queries, turn each result row into an object through ResolveColumns and GetAlias, and attach the
 * Database. The parameterless instance methods reuse that Database and throw when none is
 * attached.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using CommonLibrary;

namespace SYTENEX.REF.Models
{
    public class MetricType
    {
        /// <summary>
        /// Class column order; ResolveColumns looks for a run of source columns in exactly this
        /// order.
        /// </summary>
        private String[] ColumnNames = { "MetricTypeId", "RootTypeId", "MetricTypeName", "ProjectedAmountPerSourceEvent", "CalculationCode" };


        private int _MetricTypeId = Constants.UNDEFINEDINT;
        /// <summary>
        /// The _ORIG fields hold the last loaded or saved values. CreateUpdate and CreateDelete key
        /// on _MetricTypeId_ORIG, and Update(database, where) compares every live value against its
        /// copy.
        /// </summary>
        private int _MetricTypeId_ORIG = Constants.UNDEFINEDINT;
        private int _RootTypeId = Constants.UNDEFINEDINT;
        private int _RootTypeId_ORIG = Constants.UNDEFINEDINT;
        private string _MetricTypeName = Constants.UNDEFINEDSTRING;
        private string _MetricTypeName_ORIG = Constants.UNDEFINEDSTRING;
        /// <summary>
        /// Same figure as the Left call in the MetricTypeName setter.
        /// </summary>
        public static readonly int MetricTypeNameMaxLength = 50;
        private decimal? _ProjectedAmountPerSourceEvent;
        private decimal? _ProjectedAmountPerSourceEvent_ORIG;
        private string _CalculationCode = Constants.UNDEFINEDSTRING;
        private string _CalculationCode_ORIG = Constants.UNDEFINEDSTRING;
        public static readonly int CalculationCodeMaxLength = 1;
        /// <summary>
        /// dirty is raised by any setter and cleared by Insert, Update, ResetRecord and
        /// InsertOrUpdate. CreateUpdate returns nothing while it is false.
        /// </summary>
        private bool dirty;
        private bool Dirty
        {
            get { return dirty; }
        }

        private bool markForDelete;
        private bool MarkForDelete
        {
            get { return markForDelete; }
            set { markForDelete = value; }
        }
        /// <summary>
        /// Set by constructors and Select methods, and used by the parameterless Insert, Update,
        /// InsertOrUpdate and Delete overloads.
        /// </summary>
        private CommonLibrary.Database.Database mySQLObject;

        /// <summary>
        /// Per-column change flags; only columns whose flag is true appear in CreateInsert and
        /// CreateUpdate output.
        /// </summary>
        private bool MetricTypeIdDirty;
        private bool RootTypeIdDirty;
        private bool MetricTypeNameDirty;
        private bool ProjectedAmountPerSourceEventDirty;
        private bool CalculationCodeDirty;

        // Data fields---------------------------------------------------------------------
        public int MetricTypeId
        {
            get { return _MetricTypeId; }
            // The flag is raised on every assignment without comparing values, so even writing
            // back the same id puts MetricTypeId into the next INSERT or UPDATE.
            set { _MetricTypeId = value; dirty = true; MetricTypeIdDirty = true; }
        }

        public int RootTypeId
        {
            get { return _RootTypeId; }
            set { _RootTypeId = value; dirty = true; RootTypeIdDirty = true; }
        }

        public string MetricTypeName
        {
            get { return _MetricTypeName; }
            // StringExtention.Left is called with 50, the value of MetricTypeNameMaxLength.
            set { _MetricTypeName = StringExtention.Left(value, 50); dirty = true; MetricTypeNameDirty = true; }
        }

        public decimal? ProjectedAmountPerSourceEvent
        {
            get { return _ProjectedAmountPerSourceEvent; }
            set { _ProjectedAmountPerSourceEvent = value; dirty = true; ProjectedAmountPerSourceEventDirty = true; }
        }

        public string CalculationCode
        {
            get { return _CalculationCode; }
            // Left with 1 matches CalculationCodeMaxLength.
            set { _CalculationCode = StringExtention.Left(value, 1); dirty = true; CalculationCodeDirty = true; }
        }

        /// <summary>
        /// Rolls the record back to its last loaded or saved state: live values take their _ORIG
        /// copies, and the record flag and every column flag become false. The stored Database is
        /// kept.
        /// </summary>
        public void ResetRecord()
        {
            _MetricTypeId = _MetricTypeId_ORIG;
            MetricTypeIdDirty = false;
            _RootTypeId = _RootTypeId_ORIG;
            RootTypeIdDirty = false;
            _MetricTypeName = _MetricTypeName_ORIG;
            MetricTypeNameDirty = false;
            _ProjectedAmountPerSourceEvent = _ProjectedAmountPerSourceEvent_ORIG;
            ProjectedAmountPerSourceEventDirty = false;
            _CalculationCode = _CalculationCode_ORIG;
            CalculationCodeDirty = false;

            dirty = false;
            markForDelete = false;
        }
        /// <summary>
        /// Builds a map from class column name to source column name. If the source has at most
        /// five columns, or no complete run is found, every name maps to GetAlias of itself.
        /// Otherwise the code scans left to right for five adjacent source columns whose names
        /// start with the aliased class names in order, and the first complete run wins. In a join
        /// returning A, MetricTypeId, RootTypeId, MetricTypeName, ProjectedAmountPerSourceEvent,
        /// CalculationCode, B, the map points at columns 1 through 5.
        /// </summary>
        public Dictionary<string, string> ResolveColumns(System.Data.DataRow sourceRow, Tuple<string, string>[] aliases)
        {
            string source;
            Dictionary<string, string> dict;
            //resolve columns
            source = "";
            dict = new Dictionary<string, string>();
            if (sourceRow.Table.Columns.Count > ColumnNames.Length) //test column count, odds are it's a join statement
            {
                int i = 0;
                int count = sourceRow.Table.Columns.Count;
                int j = 0;
                int count2 = ColumnNames.Length;
                while (i < count && j < count2)
                {
                    source = GetAlias(aliases, ColumnNames[j]);
                    // A prefix test, so a column named MetricTypeName2 satisfies MetricTypeName.
                    // An alias changes the prefix being sought.
                    if (sourceRow.Table.Columns[i].ColumnName.StartsWith(source))
                    {
                        dict.Add(ColumnNames[j], sourceRow.Table.Columns[i].ColumnName);
                        i++;
                        j++;
                    }
                    else
                    {
                        // On a miss, the partial map is dropped and matching restarts at the first
                        // class name. The cursor i advances only when the miss was on the first
                        // name, so the column that broke a partial run is retried as a possible
                        // start. For MetricTypeId, X, the break at X leaves i on X; X then misses
                        // MetricTypeId, and i moves on.
                        if (j == 0) i++;
                        j = 0;
                        dict.Clear();
                    }
                }
                // Reaching the end of the source columns mid-run leaves j below five. The partial
                // map is then cleared so the fallback below applies.
                if (j != ColumnNames.Length)
                {
                    dict.Clear(); //zero for array.length indicates it did not find all the columns
                }
            }
            //if there are aliases resolve them
            if (dict.Count == 0)
            {
                // The fallback may name columns that sourceRow lacks. The constructors check
                // Columns[name] for null and leave those fields at their defaults.
                foreach (string columnName in ColumnNames)
                {
                    dict.Add(columnName, GetAlias(aliases, columnName));
                }
            }
            return dict;
        }
        /// <summary>
        /// Finds the first tuple whose Item1 equals columnName under ordinal, case-sensitive
        /// comparison and returns its Item2. With no match, or a null array, the name comes back
        /// unchanged. For example, the pair (RootTypeId, ParentId) turns RootTypeId into ParentId,
        /// while MetricTypeId stays MetricTypeId.
        /// </summary>
        public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
        {
            //if there are aliases resolve them
            if (aliases != null)
            {
                Tuple<string, string> item = Array.Find(aliases, x => x.Item1 == columnName);
                columnName = item != null ? item.Item2 : columnName;
            }
            return columnName;
        }
        public MetricType()
        {

        }

        /// <summary>
        /// Holds only the Database. All fields stay at their initial values and no flags are set,
        /// so CreateInsert returns an empty string until a property is assigned.
        /// </summary>
        public MetricType(CommonLibrary.Database.Database database)
        {
            mySQLObject = database;
        }

        /// <summary>
        /// Creates a copy whose baseline is source's live values: both the live and the _ORIG
        /// fields receive them, and all flags stay false. CreateUpdate on the copy therefore
        /// returns empty even if source had unsaved edits. The Database reference is shared with
        /// source.
        /// </summary>
        public MetricType(MetricType source)
        {
            _MetricTypeId = source.MetricTypeId;
            _MetricTypeId_ORIG = _MetricTypeId;
            _RootTypeId = source.RootTypeId;
            _RootTypeId_ORIG = _RootTypeId;
            _MetricTypeName = source.MetricTypeName;
            _MetricTypeName_ORIG = _MetricTypeName;
            _ProjectedAmountPerSourceEvent = source.ProjectedAmountPerSourceEvent;
            _ProjectedAmountPerSourceEvent_ORIG = _ProjectedAmountPerSourceEvent;
            _CalculationCode = source.CalculationCode;
            _CalculationCode_ORIG = _CalculationCode;

            mySQLObject = source.mySQLObject;
        }

        /// <summary>
        /// Loads each field from sourceRow using the map from ResolveColumns. TryGetValue always
        /// finds the key, because ResolveColumns maps all five names in both of its branches. The
        /// Columns lookup returns null for a name the row lacks, which leaves that field at its
        /// initial value. Each _ORIG copy is taken after the read, so the record starts with no
        /// changes.
        /// </summary>
        public MetricType(DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string source = "";
            Dictionary<string, string> dict = ResolveColumns(sourceRow, aliases);
            if (dict != null)
            {

                dict.TryGetValue("MetricTypeId", out source);
                if (sourceRow.Table.Columns[source] != null)
                {
                    // Field<int> throws when the column contains a database null, because int
                    // cannot hold null. The string reads give null, and the decimal? read gives
                    // null, in that case.
                    _MetricTypeId = sourceRow.Field<int>(source);
                }
                _MetricTypeId_ORIG = _MetricTypeId;
                dict.TryGetValue("RootTypeId", out source);
                if (sourceRow.Table.Columns[source] != null)
                {
                    _RootTypeId = sourceRow.Field<int>(source);
                }
                _RootTypeId_ORIG = _RootTypeId;
                dict.TryGetValue("MetricTypeName", out source);
                if (sourceRow.Table.Columns[source] != null)
                {
                    _MetricTypeName = sourceRow.Field<string>(source);
                }
                _MetricTypeName_ORIG = _MetricTypeName;
                dict.TryGetValue("ProjectedAmountPerSourceEvent", out source);
                if (sourceRow.Table.Columns[source] != null)
                {
                    _ProjectedAmountPerSourceEvent = sourceRow.Field<decimal?>(source);
                }
                _ProjectedAmountPerSourceEvent_ORIG = _ProjectedAmountPerSourceEvent;
                dict.TryGetValue("CalculationCode", out source);
                if (sourceRow.Table.Columns[source] != null)
                {
                    _CalculationCode = sourceRow.Field<string>(source);
                }
                _CalculationCode_ORIG = _CalculationCode;
            }
        }

        /// <summary>
        /// Performs the same load as the DataRow constructor, with database stored first so the
        /// persistence methods without arguments work on the result.
        /// </summary>
        public MetricType(CommonLibrary.Database.Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string source  ="";
            Dictionary<string, string> dict = ResolveColumns(sourceRow, aliases);
            if (dict != null)
            {
                mySQLObject = database;
                dict.TryGetValue("MetricTypeId", out source);
                if (sourceRow.Table.Columns[source] != null)
                {
                    _MetricTypeId = sourceRow.Field<int>(source);
                }
                _MetricTypeId_ORIG = _MetricTypeId;
                dict.TryGetValue("RootTypeId", out source);
                if (sourceRow.Table.Columns[source] != null)
                {
                    _RootTypeId = sourceRow.Field<int>(source);
                }
                _RootTypeId_ORIG = _RootTypeId;
                dict.TryGetValue("MetricTypeName", out source);
                if (sourceRow.Table.Columns[source] != null)
                {
                    _MetricTypeName = sourceRow.Field<string>(source);
                }
                _MetricTypeName_ORIG = _MetricTypeName;
                dict.TryGetValue("ProjectedAmountPerSourceEvent", out source);
                if (sourceRow.Table.Columns[source] != null)
                {
                    _ProjectedAmountPerSourceEvent = sourceRow.Field<decimal?>(source);
                }
                _ProjectedAmountPerSourceEvent_ORIG = _ProjectedAmountPerSourceEvent;
                dict.TryGetValue("CalculationCode", out source);
                if (sourceRow.Table.Columns[source] != null)
                {
                    _CalculationCode = sourceRow.Field<string>(source);
                }
                _CalculationCode_ORIG = _CalculationCode;
            }
        }

        /// <summary>
        /// Returns the matching row bound to database, or null. Only Rows[0] is used, and it is
        /// built without aliases, so result columns are looked up under the class names.
        /// </summary>
        public static MetricType? SelectOne(CommonLibrary.Database.Database database, int MetricTypeId)
        {
            MetricType? reply = null;
            string sqlCommand = "SELECT * FROM MetricType WHERE ";

            sqlCommand += String.Format("MetricTypeId = {0}", MetricTypeId);

            System.Data.DataTable queryResults = database.ExecuteSelect(sqlCommand);

            if (queryResults.Rows.Count > 0)
            {
                reply = new MetricType(queryResults.Rows[0]);
                reply.mySQLObject = database;
            }
            return reply;
        }

        /// <summary>
        /// Fetches the row whose MetricTypeId equals the table's maximum through a subquery, or
        /// null for an empty table.
        /// </summary>
        public static MetricType? SelectMax(CommonLibrary.Database.Database database)
        {
            MetricType? reply = null;
            string sqlCommand = "SELECT * FROM MetricType WHERE MetricTypeId = (SELECT MAX(MetricTypeId) FROM MetricType) ";

            System.Data.DataTable queryResults = database.ExecuteSelect(sqlCommand);

            if (queryResults.Rows.Count > 0)
            {
                reply = new MetricType(queryResults.Rows[0]);
                reply.mySQLObject = database;
            }
            return reply;
        }

        /// <summary>
        /// Composes SELECT [TOP n] * FROM MetricType [WHERE where] [ORDER BY orderBy]. where and
        /// orderBy are raw fragments without keywords, an empty string omits them, and TOP appears
        /// only for rowCount above zero. For example, rowCount 0, an empty where and orderBy
        /// MetricTypeId DESC give SELECT * FROM MetricType ORDER BY MetricTypeId DESC. A null where
        /// or orderBy throws when its Length is read.
        /// </summary>
        public static List<MetricType> SelectMany(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            List<MetricType> reply = new List<MetricType>();
            string sqlCommand = "";
            if (rowCount > 0)
            {
                if (where.Length > 0)
                {
                    sqlCommand = string.Format("SELECT TOP {0} * FROM MetricType WHERE {1}", rowCount, where);
                }
                else
                {
                    sqlCommand = string.Format("SELECT TOP {0} * FROM MetricType", rowCount);
                }
            }
            else
            {
                if (where.Length > 0)
                {
                    sqlCommand = string.Format("SELECT * FROM MetricType WHERE {0}", where);
                }
                else
                {
                    sqlCommand = $"SELECT * FROM MetricType";
                }
            }
            if (orderBy.Length > 0)
                sqlCommand += string.Format(" ORDER BY {0}", orderBy);
            System.Data.DataTable queryResults = database.ExecuteSelect(sqlCommand);

            foreach (DataRow sourceRow in queryResults.Rows)
            {
                // Each result row is loaded without aliases and bound to database, so it can later
                // update or delete itself.
                MetricType MetricType = new MetricType(sourceRow);
                MetricType.mySQLObject = database;
                reply.Add(MetricType);
            }
            return reply;
        }
        
        /// <summary>
        /// Keys the list by MetricTypeId; duplicate ids in the result make ToDictionary throw
        /// ArgumentException.
        /// </summary>
        public static Dictionary<int, MetricType> SelectManyDictionary(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            List<MetricType> listOf = MetricType.SelectMany(database, where: where, orderBy: orderBy, rowCount: rowCount);
            return listOf.ToDictionary(z => z.MetricTypeId, z => z);
        } 

        /// <summary>
        /// Lists only flagged columns, putting a leading comma before each one after the first.
        /// Strings are quoted with embedded single quotes doubled, and null strings and decimals
        /// become null. For example, with MetricTypeId 12 and ProjectedAmountPerSourceEvent 2.5
        /// flagged, the result is INSERT INTO
        /// MetricType(MetricTypeId,ProjectedAmountPerSourceEvent) VALUES (12,2.5). With nothing
        /// flagged, leadingComma is still empty and an empty string is returned.
        /// </summary>
        public string CreateInsert()
        {
            string statement = "INSERT INTO MetricType";
            string columns = "(";
            string values = " VALUES (";
            string leadingComma = "";

            if (MetricTypeIdDirty)
            {
                columns += string.Format("{0}MetricTypeId", leadingComma);
                values += string.Format("{0}{1}", leadingComma, _MetricTypeId);
                leadingComma = ",";
            }

            if (RootTypeIdDirty)
            {
                columns += string.Format("{0}RootTypeId", leadingComma);
                values += string.Format("{0}{1}", leadingComma, _RootTypeId);
                leadingComma = ",";
            }

            if (MetricTypeNameDirty)
            {
                columns += string.Format("{0}MetricTypeName", leadingComma);
                string formattedValue = MetricTypeName;
                formattedValue = formattedValue?.Replace("'", "''");
                values += formattedValue == null ? string.Format("{0}null", leadingComma) : string.Format("{0}'{1}'", leadingComma, formattedValue);
                leadingComma = ",";
            }

            if (ProjectedAmountPerSourceEventDirty)
            {
                columns += string.Format("{0}ProjectedAmountPerSourceEvent", leadingComma);
                // InvariantCulture keeps the decimal separator a period, so 2.5 is never written
                // as 2,5 under a culture that uses a comma.
                if (_ProjectedAmountPerSourceEvent == null)
                    values += string.Format("{0}null", leadingComma);
                else
                    values += string.Format(CultureInfo.InvariantCulture, "{0}{1}", leadingComma, _ProjectedAmountPerSourceEvent);
                leadingComma = ",";
            }

            if (CalculationCodeDirty)
            {
                columns += string.Format("{0}CalculationCode", leadingComma);
                string formattedValue = CalculationCode;
                formattedValue = formattedValue?.Replace("'", "''");
                values += formattedValue == null ? string.Format("{0}null", leadingComma) : string.Format("{0}'{1}'", leadingComma, formattedValue);
                leadingComma = ",";
            }

            statement += columns + ")";
            statement += values + ")";
            return leadingComma.Length > 0 ? statement : "";
        }

        /// <summary>
        /// Returns null when CreateInsert is empty. When the database reports at least one row, all
        /// flags clear and the live values become the _ORIG baseline. A null result or zero rows
        /// leaves the flags set, so the insert can be retried.
        /// </summary>
        public CommonLibrary.Database.InsertResults Insert(CommonLibrary.Database.Database database)
        {
            CommonLibrary.Database.InsertResults reply = null;
            string sqlCommand = CreateInsert();
            if (sqlCommand.Length > 0)
            {
                reply = database.ExecuteInsert(sqlCommand);
                if (reply != null && reply.RowCount > 0)
                {
                    dirty = false;

                    MetricTypeIdDirty = false;
                    RootTypeIdDirty = false;
                    MetricTypeNameDirty = false;
                    ProjectedAmountPerSourceEventDirty = false;
                    CalculationCodeDirty = false;
                    _MetricTypeId_ORIG = _MetricTypeId;
                    _RootTypeId_ORIG = _RootTypeId;
                    _MetricTypeName_ORIG = _MetricTypeName;
                    _ProjectedAmountPerSourceEvent_ORIG = _ProjectedAmountPerSourceEvent;
                    _CalculationCode_ORIG = _CalculationCode;
                }
            }
            return reply;
        }

        /// <summary>
        /// Uses the Database stored on the object, and throws an Exception with the message
        /// SQLObject is null when none was stored.
        /// </summary>
        public CommonLibrary.Database.InsertResults Insert()
        {
            CommonLibrary.Database.InsertResults reply = null;
            if (mySQLObject != null)
            {
                reply = Insert(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return reply;
        }

        /// <summary>
        /// Returns an UPDATE that sets each flagged column and is keyed on the old id. dirty is
        /// cleared on entry and set again by any flagged column, so a record marked dirty with no
        /// column flag set produces an empty string and leaves dirty false.
        /// </summary>
        public string CreateUpdate()
        {
            string statement = "";
            if (dirty)
            {
                dirty = false;
                string leadingComma = "";
                string columnAssignment = "";

                statement =	"UPDATE MetricType SET ";
                if (MetricTypeIdDirty)
                {
                    dirty = true;
                    columnAssignment = String.Format("{0}MetricTypeId = {1}", leadingComma, _MetricTypeId);
                    leadingComma = ",";
                    statement += columnAssignment;
                }

                if (RootTypeIdDirty)
                {
                    dirty = true;
                    columnAssignment = String.Format("{0}RootTypeId = {1}", leadingComma, _RootTypeId);
                    leadingComma = ",";
                    statement += columnAssignment;
                }

                if (MetricTypeNameDirty)
                {
                    dirty = true;
                    // A name equal to Constants.UNDEFINEDSTRING, or a null name, is written as
                    // NULL. Other names are quoted with single quotes doubled, so O'Neil becomes
                    // 'O''Neil'.
                    if (_MetricTypeName == Constants.UNDEFINEDSTRING)
                    {
                        columnAssignment = String.Format("{0}MetricTypeName = NULL", leadingComma, _MetricTypeName);
                    }
                    else
                    {
                        string formattedValue = MetricTypeName;
                        formattedValue = formattedValue?.Replace("'", "''");
                        columnAssignment = formattedValue == null ? String.Format("{0}MetricTypeName = NULL", leadingComma) : String.Format("{0}MetricTypeName = '{1}'", leadingComma, formattedValue);
                    }
                    leadingComma = ",";
                    statement += columnAssignment;
                }

                if (ProjectedAmountPerSourceEventDirty)
                {
                    dirty= true;
                    if (_ProjectedAmountPerSourceEvent == null)
                    {
                        columnAssignment = String.Format("{0}ProjectedAmountPerSourceEvent = NULL", leadingComma, _ProjectedAmountPerSourceEvent);
                    }
                    else
                    {
                        // Invariant formatting is used here too, so 1234.5 is written as 1234.5 in
                        // every locale.
                        columnAssignment = String.Format(CultureInfo.InvariantCulture, "{0}ProjectedAmountPerSourceEvent = {1}", leadingComma, _ProjectedAmountPerSourceEvent);
                    }
                    leadingComma = ",";
                    statement += columnAssignment;
                }

                if (CalculationCodeDirty)
                {
                    dirty= true;
                    if (_CalculationCode == Constants.UNDEFINEDSTRING)
                    {
                        columnAssignment = String.Format("{0}CalculationCode = NULL", leadingComma, _CalculationCode);
                    }
                    else
                    {
                        string formattedValue = CalculationCode;
                        formattedValue = formattedValue?.Replace("'", "''");
                        columnAssignment = formattedValue == null ? String.Format("{0}CalculationCode = NULL", leadingComma) : String.Format("{0}CalculationCode = '{1}'", leadingComma, formattedValue);
                    }
                    leadingComma = ",";
                    statement += columnAssignment;
                }

                statement += " WHERE ";

                // Keying on _MetricTypeId_ORIG lets MetricTypeId itself change: a record loaded as
                // 5 and then given MetricTypeId 9 yields WHERE MetricTypeId = 5. The live id
                // serves as the key only when the snapshot equals UNDEFINEDINT.
                columnAssignment = String.Format("MetricTypeId = {0}", _MetricTypeId_ORIG != Constants.UNDEFINEDINT ? _MetricTypeId_ORIG : _MetricTypeId);
                statement += columnAssignment;
            }
            if (!dirty)
            {
                statement = "";
            }
            return statement;
        }

        /// <summary>
        /// Returns true without a database call when there is nothing to write. Otherwise true
        /// means ExecuteUpdate reported at least one affected row; the snapshots then take the live
        /// values and the flags clear. False keeps the flags, so the same UPDATE is built again
        /// next time.
        /// </summary>
        public bool Update(CommonLibrary.Database.Database database)
        {
            bool reply = true;
            string sqlCommand = CreateUpdate();
            if (sqlCommand.Length > 0)
            {
                reply = database.ExecuteUpdate(sqlCommand) > 0;
                if (reply)
                {
                    dirty = false;

                    _MetricTypeId_ORIG = _MetricTypeId;
                    _RootTypeId_ORIG = _RootTypeId;
                    _MetricTypeName_ORIG = _MetricTypeName;
                    _ProjectedAmountPerSourceEvent_ORIG = _ProjectedAmountPerSourceEvent;
                    _CalculationCode_ORIG = _CalculationCode;

                    MetricTypeIdDirty = false;
                    RootTypeIdDirty = false;
                    MetricTypeNameDirty = false;
                    ProjectedAmountPerSourceEventDirty = false;
                    CalculationCodeDirty = false;
                }
            }
            return reply;
        }

        public bool Update()
        {
            bool reply = false;
            if (mySQLObject != null)
            {
                reply = Update(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return reply;
        }

        /// <summary>
        /// Builds its SET list from the differences between live values and _ORIG and ignores the
        /// flags, so a field set back to its original value writes nothing. where is appended
        /// verbatim after a space and must start with WHERE. If no field differs, nothing runs and
        /// the method returns true. After a write, the flags and _ORIG copies are not updated. For
        /// example, RootTypeId changed from 3 to 4 with WHERE RootTypeId = 3 gives UPDATE
        /// MetricType SET RootTypeId = 4 WHERE RootTypeId = 3.
        /// </summary>
        public bool Update(CommonLibrary.Database.Database database, string where)
        {
            bool reply = true;
            string leadingComma = "";

            string sqlCommand = "UPDATE MetricType SET ";
            string columnAssignment;
            if (_MetricTypeId != _MetricTypeId_ORIG)
            {
                columnAssignment = string.Format("{0}MetricTypeId = {1}", leadingComma, _MetricTypeId);
                leadingComma = ",";
                sqlCommand += columnAssignment;
            }
            if (_RootTypeId != _RootTypeId_ORIG)
            {
                columnAssignment = string.Format("{0}RootTypeId = {1}", leadingComma, _RootTypeId);
                leadingComma = ",";
                sqlCommand += columnAssignment;
            }
            if (_MetricTypeName != _MetricTypeName_ORIG)
            {
                string formattedValue = MetricTypeName;
                formattedValue = formattedValue?.Replace("'", "''");
                columnAssignment = formattedValue == null ? string.Format("{0}MetricTypeName = NULL", leadingComma) : string.Format("{0}MetricTypeName = '{1}'", leadingComma, formattedValue);
                leadingComma = ",";
                sqlCommand += columnAssignment;
            }
            if (_ProjectedAmountPerSourceEvent != _ProjectedAmountPerSourceEvent_ORIG)
            {
                if (_ProjectedAmountPerSourceEvent == null)
                    columnAssignment = string.Format("{0}ProjectedAmountPerSourceEvent = NULL", leadingComma);
                else
                    columnAssignment = string.Format(CultureInfo.InvariantCulture, "{0}ProjectedAmountPerSourceEvent = {1}", leadingComma, _ProjectedAmountPerSourceEvent);
                leadingComma = ",";
                sqlCommand += columnAssignment;
            }
            if (_CalculationCode != _CalculationCode_ORIG)
            {
                string formattedValue = CalculationCode;
                formattedValue = formattedValue?.Replace("'", "''");
                columnAssignment = formattedValue == null ? string.Format("{0}CalculationCode = NULL", leadingComma) : string.Format("{0}CalculationCode = '{1}'", leadingComma, formattedValue);
                leadingComma = ",";
                sqlCommand += columnAssignment;
            }

            sqlCommand += " ";
            sqlCommand += where;

            if (leadingComma.Length > 0)
            {
                reply = database.ExecuteUpdate(sqlCommand) > 0;
            }
            return reply;
        }

        /// <summary>
        /// Chooses between insert and update by counting rows with the live MetricTypeId. A zero
        /// count, or no result rows, means insert, and a valid identity from the insert replaces
        /// MetricTypeId and its snapshot. A positive count means Update(database), whose outcome is
        /// reported as a new InsertResults built with 1 or 0. An update with nothing to write
        /// reports 1.
        /// </summary>
        public CommonLibrary.Database.InsertResults InsertOrUpdate(CommonLibrary.Database.Database database)
        {
            CommonLibrary.Database.InsertResults reply = null;
            bool insert = true;
            string sqlCommand = string.Format($"SELECT COUNT(*) FROM MetricType ");
            sqlCommand += " WHERE ";
            sqlCommand += string.Format($"MetricTypeId = {MetricTypeId} ");
            System.Data.DataTable queryResults = database.ExecuteSelect(sqlCommand);
            if (queryResults.Rows.Count > 0)
            {
                // Convert.ToInt32 accepts whichever numeric type the provider returns for
                // COUNT(*).
                insert = Convert.ToInt32(queryResults.Rows[0][0]) == 0;
            }
            if (insert)
            {
                reply = Insert(database);
                if (reply != null && reply.IdentityValid())
                {
                    _MetricTypeId = reply.Identity32.Value;
                    _MetricTypeId_ORIG = _MetricTypeId;
                }
                if (reply != null && reply.RowCount > 0)
                {
                    dirty = false;
                }
            }
            else
            {
                if (Update(database))
                {
                    reply = new CommonLibrary.Database.InsertResults(1);
                    dirty = false;
                }
                else
                {
                    reply = new CommonLibrary.Database.InsertResults(0);
                }
            }
            return reply;
        }

        /// <summary>
        /// Uses the stored Database, and throws when none was stored.
        /// </summary>
        public CommonLibrary.Database.InsertResults InsertOrUpdate()
        {
            CommonLibrary.Database.InsertResults reply = null;
            if (mySQLObject != null)
            {
                reply = InsertOrUpdate(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return reply;
        }

        /// <summary>
        /// Follows the same key rule as CreateUpdate: the snapshot id, unless it equals
        /// UNDEFINEDINT. The statement is never empty, so Delete always reaches the database.
        /// </summary>
        public string CreateDelete()
        {
            string statement = "DELETE FROM MetricType ";
            string columnAssignment = "";
            statement += " WHERE ";

            columnAssignment = string.Format("MetricTypeId = {0}", _MetricTypeId_ORIG != Constants.UNDEFINEDINT ? _MetricTypeId_ORIG : _MetricTypeId);
            statement += columnAssignment;
            return statement;
        }

        /// <summary>
        /// Reports true only if at least one row was removed. The object's values and flags are
        /// left as they were.
        /// </summary>
        public bool Delete(CommonLibrary.Database.Database database)
        {
            bool reply = true;
            string sqlCommand = CreateDelete();
            if (sqlCommand.Length > 0)
            {
                reply = database.ExecuteDelete(sqlCommand) > 0;
            }
            return reply;
        }

        /// <summary>
        /// Uses the stored Database, and throws when none was stored.
        /// </summary>
        public bool Delete()
        {
            bool reply = false;
            if (mySQLObject != null)
            {
                reply = Delete(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return reply;
        }

        /// <summary>
        /// Removes every row matching where, a bare condition without the WHERE keyword, unlike the
        /// where passed to Update(database, where). For example, RootTypeId = 3 gives DELETE FROM
        /// MetricType WHERE RootTypeId = 3.
        /// </summary>
        public static bool Delete(CommonLibrary.Database.Database database, string where)
        {
            bool reply = true;
            string sqlCommand = string.Format($"DELETE FROM MetricType WHERE {where}");

            if (sqlCommand.Length > 0)
            {
                reply = database.ExecuteDelete(sqlCommand) > 0;
            }
            return reply;
        }

        /// <summary>
        /// Routes to the static Delete with the stored Database, and throws when none was stored.
        /// </summary>
        public bool Delete(string where)
        {
            bool reply = false;
            if (mySQLObject != null)
            {
                reply = Delete(mySQLObject, where);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return reply;
        }
    }
}
