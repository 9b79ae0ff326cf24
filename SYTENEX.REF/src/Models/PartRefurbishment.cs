/*
 * Maps one row of the PartRefurbishment table to an object and builds the SQL text to read,
 * insert, update and delete that row. Each column keeps three things: a current value, an _ORIG
 * baseline and a dirty flag. Property setters raise the flags, CreateInsert and CreateUpdate write
 * only the flagged columns, and a successful Insert or Update copies current values into the
 * baselines and clears the flags. Rows enter through constructors that map DataRow columns with
 * ResolveColumns. The static Select methods attach the Database they queried, so the parameterless
 * Insert, Update, InsertOrUpdate and Delete overloads can reuse it, and ResetRecord rolls unsaved
 * edits back to the baselines.
 */
namespace SYTENEX.REF.Models
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.Linq;
    using CommonLibrary;
    using CommonLibrary.Database;

    /// <summary>
    /// Each column's current value sits in a private field next to an _ORIG copy. The int columns
    /// start at Constants.UNDEFINEDINT and the nullable and string columns start at null, so a new
    /// object holds no loaded data.
    /// </summary>
    public class PartRefurbishment
    {
       /// <summary>
       /// Same limit as the literal 1000 in the Comments setter. The setter does not read this
       /// field, so the two values must be changed together.
       /// </summary>
       public static readonly int CommentsMaxLength = 1000;
       /// <summary>
       /// Raised by every property setter, even when the new value equals the old one. CreateUpdate
       /// returns an empty string unless this flag is set.
       /// </summary>
       private bool dirty = false;
       private bool markForDelete = false;
       /// <summary>
       /// The parameterless Insert, Update, InsertOrUpdate and Delete overloads use this Database
       /// and throw a plain Exception when it is null. It is set by the Database constructors, the
       /// copy constructor and the Select methods.
       /// </summary>
       private Database mySQLObject;
       /// <summary>
       /// These per-column flags decide which columns CreateInsert and CreateUpdate write. Only the
       /// setters raise them; ResetRecord and a successful Insert or Update clear them.
       /// </summary>
       private bool PartRefurbishmentIdDirty = false;
       private bool PartIdDirty = false;
       private DateTime? _RefurbishRequiredDate = null;
       /// <summary>
       /// Each _ORIG field holds the value last loaded, copied or saved. ResetRecord restores from
       /// it, and Update(Database, string) compares the current value against it to decide what to
       /// send.
       /// </summary>
       private DateTime? _RefurbishRequiredDate_ORIG = null;
       private bool RefurbishRequiredDateDirty = false;
       private int? _RefurbishRequiredByWorkerId = null;
       private int? _RefurbishRequiredByWorkerId_ORIG = null;
       private bool RefurbishRequiredByWorkerIdDirty = false;
       private int? _RefurbishVendorId = null;
       private int? _RefurbishVendorId_ORIG = null;
       private bool RefurbishVendorIdDirty = false;
       private DateTime? _DepartureDate = null;
       private DateTime? _DepartureDate_ORIG = null;
       private bool DepartureDateDirty = false;
       private DateTime? _EstimatedArrivalDate = null;
       private DateTime? _EstimatedArrivalDate_ORIG = null;
       private bool EstimatedArrivalDateDirty = false;
       private DateTime? _ArrivalDate = null;
       private DateTime? _ArrivalDate_ORIG = null;
       private bool ArrivalDateDirty = false;
       private bool PartLifeStateIdDirty = false;
       private string _Comments = null;
       private string _Comments_ORIG = null;
       private bool CommentsDirty = false;
       private bool Dirty
       {
           get
           {
              return dirty;
           }
       }
       private bool MarkForDelete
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

       /// <summary>
       /// Changing the key marks it dirty. CreateUpdate then writes the new id in SET while its
       /// WHERE still targets the baseline id, which moves the row to the new key.
       /// </summary>
       public int PartRefurbishmentId
       {
           get { return _PartRefurbishmentId; }
           set
           {
               _PartRefurbishmentId = value;
               this.dirty = true;
               this.PartRefurbishmentIdDirty = true;
           }
       }

       public int PartId
       {
           get { return _PartId; }
           set
           {
               _PartId = value;
               this.dirty = true;
               this.PartIdDirty = true;
           }
       }

       /// <summary>
       /// Assigning null also raises the flags, and the save methods then write a SQL NULL for this
       /// column.
       /// </summary>
       public DateTime? RefurbishRequiredDate
       {
           get { return _RefurbishRequiredDate; }
           set
           {
               _RefurbishRequiredDate = value;
               this.dirty = true;
               this.RefurbishRequiredDateDirty = true;
           }
       }

       /// <summary>
       /// A null worker id is a real value here: it raises the flags and becomes NULL in the
       /// generated SQL, not a skipped column.
       /// </summary>
       public int? RefurbishRequiredByWorkerId
       {
           get { return _RefurbishRequiredByWorkerId; }
           set
           {
               _RefurbishRequiredByWorkerId = value;
               this.dirty = true;
               this.RefurbishRequiredByWorkerIdDirty = true;
           }
       }

       public int? RefurbishVendorId
       {
           get { return _RefurbishVendorId; }
           set
           {
               _RefurbishVendorId = value;
               this.dirty = true;
               this.RefurbishVendorIdDirty = true;
           }
       }

       public DateTime? DepartureDate
       {
           get { return _DepartureDate; }
           set
           {
               _DepartureDate = value;
               this.dirty = true;
               this.DepartureDateDirty = true;
           }
       }

       public DateTime? EstimatedArrivalDate
       {
           get { return _EstimatedArrivalDate; }
           set
           {
               _EstimatedArrivalDate = value;
               this.dirty = true;
               this.EstimatedArrivalDateDirty = true;
           }
       }

       public DateTime? ArrivalDate
       {
           get { return _ArrivalDate; }
           set
           {
               _ArrivalDate = value;
               this.dirty = true;
               this.ArrivalDateDirty = true;
           }
       }

       /// <summary>
       /// Non-nullable like the two id columns, so it can never be written as NULL. It starts at
       /// UNDEFINEDINT until it is loaded or set.
       /// </summary>
       public int PartLifeStateId
       {
           get { return _PartLifeStateId; }
           set
           {
               _PartLifeStateId = value;
               this.dirty = true;
               this.PartLifeStateIdDirty = true;
           }
       }

       public string Comments
       {
           get { return _Comments; }
           set
           {
               _Comments = value;
               // The text is passed through StringExtention.Left with the limit 1000, the same
               // number as CommentsMaxLength, before the flags are set. Text read from a DataRow
               // skips this step, because the constructors assign _Comments directly.
               _Comments = StringExtention.Left(_Comments, 1000);
               this.dirty = true;
               this.CommentsDirty = true;
           }
       }

       /// <summary>
       /// Undoes unsaved edits. Every column returns to its baseline and every dirty flag and the
       /// delete mark are cleared. CreateInsert then returns an empty string and CreateUpdate
       /// produces nothing until a setter runs again.
       /// </summary>
       public void ResetRecord()
       {
          _PartRefurbishmentId = _PartRefurbishmentId_ORIG;
          PartRefurbishmentIdDirty = false;

          _PartId = _PartId_ORIG;
          PartIdDirty = false;

          _RefurbishRequiredDate = _RefurbishRequiredDate_ORIG;
          RefurbishRequiredDateDirty = false;

          _RefurbishRequiredByWorkerId = _RefurbishRequiredByWorkerId_ORIG;
          RefurbishRequiredByWorkerIdDirty = false;

          _RefurbishVendorId = _RefurbishVendorId_ORIG;
          RefurbishVendorIdDirty = false;

          _DepartureDate = _DepartureDate_ORIG;
          DepartureDateDirty = false;

          _EstimatedArrivalDate = _EstimatedArrivalDate_ORIG;
          EstimatedArrivalDateDirty = false;

          _ArrivalDate = _ArrivalDate_ORIG;
          ArrivalDateDirty = false;

          _PartLifeStateId = _PartLifeStateId_ORIG;
          PartLifeStateIdDirty = false;

          _Comments = _Comments_ORIG;
          CommentsDirty = false;

          this.dirty = false;
          this.markForDelete = false;
       }

        /// <summary>
        /// Order matters. ResolveColumns expects these names, after alias lookup, as one
        /// consecutive run of source columns in exactly this sequence. In its fallback it maps each
        /// entry by name.
        /// </summary>
        private String[] ColumnNames = new String[] {"PartRefurbishmentId", "PartId", "RefurbishRequiredDate", "RefurbishRequiredByWorkerId", "RefurbishVendorId", "DepartureDate", "EstimatedArrivalDate", "ArrivalDate", "PartLifeStateId", "Comments"};
        /// <summary>
        /// UNDEFINEDINT marks an int column that has not been loaded or set. CreateUpdate and
        /// CreateDelete test for it to decide whether a baseline id exists.
        /// </summary>
        private int _PartRefurbishmentId = Constants.UNDEFINEDINT;
        private int _PartRefurbishmentId_ORIG = Constants.UNDEFINEDINT;
        private int _PartId = Constants.UNDEFINEDINT;
        private int _PartId_ORIG = Constants.UNDEFINEDINT;
        private int _PartLifeStateId = Constants.UNDEFINEDINT;
        private int _PartLifeStateId_ORIG = Constants.UNDEFINEDINT;

        /// <summary>
        /// Resolves the aliased columns into a matching dataset.
        /// </summary>
        /// <param name="sourceRow">The incoming data row</param>
        /// <param name="aliases">The list of aliased columns</param>
        public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
        {
            var result = "";
            Dictionary<string, string> destination = new Dictionary<string, string>();

            // The run search is tried only when the row has more columns than the ten this class
            // knows. A row with ten or fewer columns goes straight to the name lookup below.
            if (sourceRow.Table.Columns.Count > this.ColumnNames.Length)
            {
                // potentially an annalyzed dataset and not a direct match
                int sourceIndex = 0;
                int sourceLength = sourceRow.Table.Columns.Count;
                int destinationIndex = 0;
                int destinationLength = this.ColumnNames.Length;

                // Looks for ten consecutive source columns whose names start with the expected
                // names in ColumnNames order; StartsWith lets a suffixed column such as PartId1
                // match PartId. Example: columns X, PartRefurbishmentId, PartId … Comments, Y,
                // twelve in all. X fails at destination 0, so the source moves to 1, ten matches
                // follow, and the loop exits with destinationIndex 10.
                while (sourceIndex < sourceLength && destinationIndex < destinationLength)
                {
                    result = GetAlias(aliases, this.ColumnNames[destinationIndex]);
                    if (sourceRow.Table.Columns[sourceIndex].ColumnName.StartsWith(result))
                    {
                        // found a match
                        destination.Add(
                            this.ColumnNames[destinationIndex], 
                            sourceRow.Table.Columns[sourceIndex].ColumnName);
                        // Both indexes advance together on a match, so the mapping keeps the
                        // source columns' order exactly.
                        sourceIndex += 1;
                        destinationIndex += 1;
                    }
                    else
                    {
                        // not a match
                        if (destinationIndex == 0) sourceIndex += 1;
                        // A mismatch after a partial run keeps sourceIndex, so the column that
                        // broke the run is tried again as the start of a new run. Only a mismatch
                        // at the first expected name moves the source forward, and that guarantees
                        // the loop ends.
                        destinationIndex = 0;
                        destination.Clear();
                    }
                }

                // If the source columns run out before all ten names match, the partial mapping is
                // discarded. Only a complete set of ten entries survives the run search.
                if (destinationIndex != this.ColumnNames.Length)
                {
                    destination.Clear();
                }
            }

            // check for a direct match
            if (destination.Count == 0)
            {
                // no match, revert to direct mode
                foreach (var columnName in this.ColumnNames)
                {
                    // Direct mode maps each property column to its alias, or to its own name when
                    // no alias exists. A name the row lacks is caught later by the constructors'
                    // Columns[name] checks, and the field keeps its default.
                    destination.Add(columnName, GetAlias(aliases, columnName));
                }
            }

            // The result holds exactly ten entries in both modes, so each TryGetValue in the
            // constructors finds its key.
            return destination;
        }

        /// <summary>
        /// Gets the alias.
        /// </summary>
        /// <param name="aliases">The aliases.</param>
        /// <param name="columnName">Name of the column.</param>
        public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
        {
            // A null alias array leaves the name unchanged. Otherwise the first tuple whose Item1
            // equals the name exactly, case-sensitive, supplies Item2. For example, ("Comments",
            // "Notes") turns Comments into Notes, and a name with no tuple is returned as given.
            if (aliases != null)
            {
                Tuple<string, string> alias = Array.Find(aliases, x => x.Item1 == columnName);
                columnName = alias != null ? alias.Item2 : columnName;
            }

            return columnName;
        }


       /// <summary>
       /// No Database is attached, so the parameterless save and delete overloads throw until a
       /// Database constructor or a Select method supplies one.
       /// </summary>
       public PartRefurbishment()
       {
       }

       public PartRefurbishment(Database database)
       {
          mySQLObject = database;
       }

       /// <summary>
       /// Copies every column through the public getters and makes the copied values the new
       /// baseline, with all dirty flags false. Pending edits on the source therefore arrive as
       /// plain data, not as edits: CreateInsert on the copy returns an empty string until a setter
       /// runs. The Database reference is shared, not duplicated.
       /// </summary>
       public PartRefurbishment(PartRefurbishment source)
       {
          _PartRefurbishmentId = source.PartRefurbishmentId;
          _PartRefurbishmentId_ORIG = _PartRefurbishmentId;
          _PartId = source.PartId;
          _PartId_ORIG = _PartId;
          _RefurbishRequiredDate = source.RefurbishRequiredDate;
          _RefurbishRequiredDate_ORIG = _RefurbishRequiredDate;
          _RefurbishRequiredByWorkerId = source.RefurbishRequiredByWorkerId;
          _RefurbishRequiredByWorkerId_ORIG = _RefurbishRequiredByWorkerId;
          _RefurbishVendorId = source.RefurbishVendorId;
          _RefurbishVendorId_ORIG = _RefurbishVendorId;
          _DepartureDate = source.DepartureDate;
          _DepartureDate_ORIG = _DepartureDate;
          _EstimatedArrivalDate = source.EstimatedArrivalDate;
          _EstimatedArrivalDate_ORIG = _EstimatedArrivalDate;
          _ArrivalDate = source.ArrivalDate;
          _ArrivalDate_ORIG = _ArrivalDate;
          _PartLifeStateId = source.PartLifeStateId;
          _PartLifeStateId_ORIG = _PartLifeStateId;
          _Comments = source.Comments;
          _Comments_ORIG = _Comments;
          this.mySQLObject = source.mySQLObject;
       }

       /// <summary>
       /// Reads each column through the name chosen by ResolveColumns. A column missing from the
       /// row keeps its default, because Columns[name] returns null for an unknown name. Each
       /// baseline is set to the loaded value and no dirty flag is raised, so a freshly read object
       /// produces no UPDATE. No Database is attached here; the Select methods set it afterwards.
       /// </summary>
       public PartRefurbishment(DataRow sourceRow, params Tuple<string,string>[] aliases)
       {
          string columnName = "";

          var columnAliases = ResolveColumns(sourceRow, aliases);
          if (columnAliases != null)
          {

          columnAliases.TryGetValue("PartRefurbishmentId", out columnName);
          if (sourceRow.Table.Columns[columnName] != null)
          {
              // Field<int> throws on a DBNull cell, so PartRefurbishmentId, PartId and
              // PartLifeStateId must hold values in any row passed in. The nullable columns read
              // DBNull as null.
              _PartRefurbishmentId = sourceRow.Field<int>(columnName);
          }
          _PartRefurbishmentId_ORIG = _PartRefurbishmentId;

          columnAliases.TryGetValue("PartId", out columnName);
          if (sourceRow.Table.Columns[columnName] != null)
          {
              _PartId = sourceRow.Field<int>(columnName);
          }
          _PartId_ORIG = _PartId;

          columnAliases.TryGetValue("RefurbishRequiredDate", out columnName);
          if (sourceRow.Table.Columns[columnName] != null)
          {
              _RefurbishRequiredDate = sourceRow.Field<DateTime?>(columnName);
          }
          _RefurbishRequiredDate_ORIG = _RefurbishRequiredDate;

          columnAliases.TryGetValue("RefurbishRequiredByWorkerId", out columnName);
          if (sourceRow.Table.Columns[columnName] != null)
          {
              _RefurbishRequiredByWorkerId = sourceRow.Field<int?>(columnName);
          }
          _RefurbishRequiredByWorkerId_ORIG = _RefurbishRequiredByWorkerId;

          columnAliases.TryGetValue("RefurbishVendorId", out columnName);
          if (sourceRow.Table.Columns[columnName] != null)
          {
              _RefurbishVendorId = sourceRow.Field<int?>(columnName);
          }
          _RefurbishVendorId_ORIG = _RefurbishVendorId;

          columnAliases.TryGetValue("DepartureDate", out columnName);
          if (sourceRow.Table.Columns[columnName] != null)
          {
              _DepartureDate = sourceRow.Field<DateTime?>(columnName);
          }
          _DepartureDate_ORIG = _DepartureDate;

          columnAliases.TryGetValue("EstimatedArrivalDate", out columnName);
          if (sourceRow.Table.Columns[columnName] != null)
          {
              _EstimatedArrivalDate = sourceRow.Field<DateTime?>(columnName);
          }
          _EstimatedArrivalDate_ORIG = _EstimatedArrivalDate;

          columnAliases.TryGetValue("ArrivalDate", out columnName);
          if (sourceRow.Table.Columns[columnName] != null)
          {
              _ArrivalDate = sourceRow.Field<DateTime?>(columnName);
          }
          _ArrivalDate_ORIG = _ArrivalDate;

          columnAliases.TryGetValue("PartLifeStateId", out columnName);
          if (sourceRow.Table.Columns[columnName] != null)
          {
              _PartLifeStateId = sourceRow.Field<int>(columnName);
          }
          _PartLifeStateId_ORIG = _PartLifeStateId;

          columnAliases.TryGetValue("Comments", out columnName);
          if (sourceRow.Table.Columns[columnName] != null)
          {
              _Comments = sourceRow.Field<string>(columnName);
          }
          _Comments_ORIG = _Comments;

          }
       }

       /// <summary>
       /// Same mapping as the DataRow constructor, but the Database is attached first, so the
       /// parameterless overloads work without a Select call.
       /// </summary>
       public PartRefurbishment(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
       {
          string columnName = "";

          var columnAliases = ResolveColumns(sourceRow, aliases);
          if (columnAliases != null)
          {

          mySQLObject = database;
          columnAliases.TryGetValue("PartRefurbishmentId", out columnName);
          if (sourceRow.Table.Columns[columnName] != null)
          {
              _PartRefurbishmentId = sourceRow.Field<int>(columnName);
          }
          _PartRefurbishmentId_ORIG = _PartRefurbishmentId;

          columnAliases.TryGetValue("PartId", out columnName);
          if (sourceRow.Table.Columns[columnName] != null)
          {
              _PartId = sourceRow.Field<int>(columnName);
          }
          _PartId_ORIG = _PartId;

          columnAliases.TryGetValue("RefurbishRequiredDate", out columnName);
          if (sourceRow.Table.Columns[columnName] != null)
          {
              _RefurbishRequiredDate = sourceRow.Field<DateTime?>(columnName);
          }
          _RefurbishRequiredDate_ORIG = _RefurbishRequiredDate;

          columnAliases.TryGetValue("RefurbishRequiredByWorkerId", out columnName);
          if (sourceRow.Table.Columns[columnName] != null)
          {
              _RefurbishRequiredByWorkerId = sourceRow.Field<int?>(columnName);
          }
          _RefurbishRequiredByWorkerId_ORIG = _RefurbishRequiredByWorkerId;

          columnAliases.TryGetValue("RefurbishVendorId", out columnName);
          if (sourceRow.Table.Columns[columnName] != null)
          {
              _RefurbishVendorId = sourceRow.Field<int?>(columnName);
          }
          _RefurbishVendorId_ORIG = _RefurbishVendorId;

          columnAliases.TryGetValue("DepartureDate", out columnName);
          if (sourceRow.Table.Columns[columnName] != null)
          {
              _DepartureDate = sourceRow.Field<DateTime?>(columnName);
          }
          _DepartureDate_ORIG = _DepartureDate;

          columnAliases.TryGetValue("EstimatedArrivalDate", out columnName);
          if (sourceRow.Table.Columns[columnName] != null)
          {
              _EstimatedArrivalDate = sourceRow.Field<DateTime?>(columnName);
          }
          _EstimatedArrivalDate_ORIG = _EstimatedArrivalDate;

          columnAliases.TryGetValue("ArrivalDate", out columnName);
          if (sourceRow.Table.Columns[columnName] != null)
          {
              _ArrivalDate = sourceRow.Field<DateTime?>(columnName);
          }
          _ArrivalDate_ORIG = _ArrivalDate;

          columnAliases.TryGetValue("PartLifeStateId", out columnName);
          if (sourceRow.Table.Columns[columnName] != null)
          {
              _PartLifeStateId = sourceRow.Field<int>(columnName);
          }
          _PartLifeStateId_ORIG = _PartLifeStateId;

          columnAliases.TryGetValue("Comments", out columnName);
          if (sourceRow.Table.Columns[columnName] != null)
          {
              _Comments = sourceRow.Field<string>(columnName);
          }
          _Comments_ORIG = _Comments;

          }
       }

          /// <summary>
          /// Returns null when no row has the id; otherwise it builds the object from the first row
          /// and attaches the Database. The id is an int, so it enters the SQL text as plain
          /// digits.
          /// </summary>
          public static PartRefurbishment SelectOne(Database database, int PartRefurbishmentId)
          {
              PartRefurbishment result = null;
              string sqlCommand = "SELECT * FROM PartRefurbishment WHERE ";
              sqlCommand += $"PartRefurbishmentId = {PartRefurbishmentId}";
              DataTable sourceTable = database.ExecuteSelect(sqlCommand);
              if (sourceTable.Rows.Count > 0)
              {
                  result = new PartRefurbishment(sourceTable.Rows[0]);
                  result.mySQLObject = database;
              }
              return result;
          }

        /// <summary>
        /// Fetches the row with the highest PartRefurbishmentId. On an empty table MAX yields NULL,
        /// the equality matches nothing, and null is returned.
        /// </summary>
        public static PartRefurbishment SelectMax(Database database)
        {
            PartRefurbishment result =

            null;
            string sqlCommand =
                "SELECT * FROM PartRefurbishment WHERE PartRefurbishmentId = (SELECT MAX(PartRefurbishmentId) FROM PartRefurbishment) ";
            DataTable sourceTable = database.ExecuteSelect(sqlCommand);
            if (sourceTable.Rows.Count > 0)
            {
                result = new PartRefurbishment(sourceTable.Rows[0]);
                result.mySQLObject =
                    database;
            }

            return result;
        }
        /// <summary>
        /// where and orderBy are inserted verbatim as clause bodies, and this method adds the WHERE
        /// and ORDER BY keywords. Empty strings leave a clause out, while null ones throw when
        /// Length is read. A rowCount above zero adds TOP: rowCount 5, where "PartId = 3" and
        /// orderBy "ArrivalDate" give SELECT TOP 5 * FROM PartRefurbishment WHERE PartId = 3 ORDER
        /// BY ArrivalDate.
        /// </summary>
        public static List<PartRefurbishment> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
           List<PartRefurbishment> result = new List<PartRefurbishment>();
           string sqlCommand = "";
           if (rowCount > 0)
           {
              if (where.Length > 0)
              {
                 sqlCommand = $"SELECT TOP {rowCount} * FROM PartRefurbishment WHERE {where}";
              }
              else
              {
                 sqlCommand = $"SELECT TOP {rowCount} * FROM PartRefurbishment";
              }
           }
           else
           {
              if (where.Length > 0)
              {
                 sqlCommand = $"SELECT * FROM PartRefurbishment WHERE {where}";
              }
              else
              {
                 sqlCommand = $"SELECT * FROM PartRefurbishment";
              }
           }
           if (orderBy.Length > 0)
           {
              sqlCommand += $" ORDER BY {orderBy}";
           }
           DataTable sourceTable = database.ExecuteSelect(sqlCommand);
           // Each row becomes an object with the Database attached, kept in the order the query
           // returned them. No rows gives an empty list, never null.
           foreach (DataRow row in sourceTable.Rows)
           {
              PartRefurbishment partrefurbishment = new PartRefurbishment(row);
              partrefurbishment.mySQLObject = database;
              result.Add(partrefurbishment);
           }
           return result;
        }

        /// <summary>
        /// Keys the list by PartRefurbishmentId. ToDictionary throws ArgumentException if two
        /// loaded objects share an id.
        /// </summary>
        public static Dictionary<int, PartRefurbishment> SelectManyDictionary(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            List<PartRefurbishment> source = SelectMany(database, where, orderBy, rowCount);
            return source.ToDictionary(z => z.PartRefurbishmentId, z => z);
        }

       /// <summary>
       /// Lists only flagged columns, in ColumnNames order, so a PartRefurbishmentId that was never
       /// set is left out of the INSERT. Dates are written as quoted invariant-culture
       /// yyyy-MM-ddTHH:mm:ss.fff text, and null nullable values as null. Returns an empty string
       /// when no flag is set, because the delimiter then stays empty.
       /// </summary>
       public string CreateInsert()
       {
          string sqlCommand = "INSERT INTO PartRefurbishment";
          string columnNames = "(";
          string values = " VALUES (";
          string delimiter = "";

          if (this.PartRefurbishmentIdDirty)
          {
              columnNames += $"{delimiter}PartRefurbishmentId";
              values += $"{delimiter}{this._PartRefurbishmentId}";
              delimiter = ",";
          }
          if (this.PartIdDirty)
          {
              columnNames += $"{delimiter}PartId";
              values += $"{delimiter}{this._PartId}";
              delimiter = ",";
          }
          if (this.RefurbishRequiredDateDirty)
          {
              columnNames += $"{delimiter}RefurbishRequiredDate";
              if (this._RefurbishRequiredDate == null)
              {
                  values += $"{delimiter}null";
              }
              else
              {
                  values += $"{delimiter}'{this._RefurbishRequiredDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
              }
              delimiter = ",";
          }
          if (this.RefurbishRequiredByWorkerIdDirty)
          {
              columnNames += $"{delimiter}RefurbishRequiredByWorkerId";
              if (this._RefurbishRequiredByWorkerId == null)
              {
                  values += $"{delimiter}null";
              }
              else
              {
                  values += $"{delimiter}{this._RefurbishRequiredByWorkerId}";
              }
              delimiter = ",";
          }
          if (this.RefurbishVendorIdDirty)
          {
              columnNames += $"{delimiter}RefurbishVendorId";
              if (this._RefurbishVendorId == null)
              {
                  values += $"{delimiter}null";
              }
              else
              {
                  values += $"{delimiter}{this._RefurbishVendorId}";
              }
              delimiter = ",";
          }
          if (this.DepartureDateDirty)
          {
              columnNames += $"{delimiter}DepartureDate";
              if (this._DepartureDate == null)
              {
                  values += $"{delimiter}null";
              }
              else
              {
                  values += $"{delimiter}'{this._DepartureDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
              }
              delimiter = ",";
          }
          if (this.EstimatedArrivalDateDirty)
          {
              columnNames += $"{delimiter}EstimatedArrivalDate";
              if (this._EstimatedArrivalDate == null)
              {
                  values += $"{delimiter}null";
              }
              else
              {
                  values += $"{delimiter}'{this._EstimatedArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
              }
              delimiter = ",";
          }
          if (this.ArrivalDateDirty)
          {
              columnNames += $"{delimiter}ArrivalDate";
              if (this._ArrivalDate == null)
              {
                  values += $"{delimiter}null";
              }
              else
              {
                  values += $"{delimiter}'{this._ArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
              }
              delimiter = ",";
          }
          if (this.PartLifeStateIdDirty)
          {
              columnNames += $"{delimiter}PartLifeStateId";
              values += $"{delimiter}{this._PartLifeStateId}";
              delimiter = ",";
          }
          if (this.CommentsDirty)
          {
              columnNames += $"{delimiter}Comments";
                    // Single quotes are doubled to fit inside the SQL literal. Example: PartId 5
                    // and Comments it's, with no other flags, give INSERT INTO
                    // PartRefurbishment(PartId,Comments) VALUES (5,'it''s').
                    string escapedString = this.Comments;
                    escapedString = escapedString?.Replace("'", "''");
                    values += escapedString == null ? $"{delimiter}null" : $"{delimiter}'{escapedString}'";
              delimiter = ",";
          }
          sqlCommand += columnNames + ")";
          sqlCommand += values + ")";

          return delimiter.Length > 0 ? sqlCommand : "";
       }

       // Insert
       public InsertResults Insert(Database database)
       {
          // Returns null without touching the database when nothing is dirty. Only a result with
          // RowCount above zero clears the flags and moves current values into the baselines;
          // after a failed insert a later call builds the same INSERT. The new identity is not
          // copied into PartRefurbishmentId here; InsertOrUpdate does that.
          InsertResults insertResults = null;
          string sqlInsert = this.CreateInsert();
          if (sqlInsert.Length > 0)
          {
             insertResults = database.ExecuteInsert(sqlInsert);
             if ((insertResults != null ) && (insertResults.RowCount > 0 ))
             {
                    dirty = false;
                    PartRefurbishmentIdDirty = false;
                    PartIdDirty = false;
                    RefurbishRequiredDateDirty = false;
                    RefurbishRequiredByWorkerIdDirty = false;
                    RefurbishVendorIdDirty = false;
                    DepartureDateDirty = false;
                    EstimatedArrivalDateDirty = false;
                    ArrivalDateDirty = false;
                    PartLifeStateIdDirty = false;
                    CommentsDirty = false;
                    _PartRefurbishmentId_ORIG = _PartRefurbishmentId;
                    _PartId_ORIG = _PartId;
                    _RefurbishRequiredDate_ORIG = _RefurbishRequiredDate;
                    _RefurbishRequiredByWorkerId_ORIG = _RefurbishRequiredByWorkerId;
                    _RefurbishVendorId_ORIG = _RefurbishVendorId;
                    _DepartureDate_ORIG = _DepartureDate;
                    _EstimatedArrivalDate_ORIG = _EstimatedArrivalDate;
                    _ArrivalDate_ORIG = _ArrivalDate;
                    _PartLifeStateId_ORIG = _PartLifeStateId;
                    _Comments_ORIG = _Comments;
             }
          }
          return insertResults;
       }

       // Insert
       public InsertResults Insert()
       {
          InsertResults insertResults = null;
          // Needs an attached Database and throws a plain Exception without one.
          if (mySQLObject != null)
          {
             insertResults = this.Insert(mySQLObject);
          }
          else
          {
             throw new Exception("SQLObject is null");
          }
          return insertResults;
       }

       // update
       public string CreateUpdate()
       {
          // Returns an empty string when nothing is dirty. Otherwise dirty is cleared first and
          // raised again by each SET entry, so the check at the end returns an empty string if no
          // column flag produced an entry.
          string sqlCommand = "";
          if (dirty)
          {
             // Prime the flag to not dirty.
                dirty = false;
                string delimiter = "";
                string setClause = "";
                sqlCommand = "UPDATE PartRefurbishment SET ";
                if (this.PartRefurbishmentIdDirty)
                {
                    this.dirty = true;
                    setClause = $"{delimiter}PartRefurbishmentId = {this._PartRefurbishmentId}";
                    delimiter = ",";
                    sqlCommand += setClause;
                }
                if (this.PartIdDirty)
                {
                    this.dirty = true;
                    setClause = $"{delimiter}PartId = {this._PartId}";
                    delimiter = ",";
                    sqlCommand += setClause;
                }
                if (this.RefurbishRequiredDateDirty)
                {
                    this.dirty = true;
                    if (this._RefurbishRequiredDate == null)
                    {
                        setClause = $"{delimiter}RefurbishRequiredDate = NULL";
                    }
                    else
                    {
                        setClause = $"{delimiter}RefurbishRequiredDate = '{this._RefurbishRequiredDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
                    }
                    delimiter = ",";
                    sqlCommand += setClause;
                }
                if (this.RefurbishRequiredByWorkerIdDirty)
                {
                    this.dirty = true;
                    if (this._RefurbishRequiredByWorkerId == null)
                    {
                        setClause = $"{delimiter}RefurbishRequiredByWorkerId = NULL";
                    }
                    else
                    {
                        setClause = $"{delimiter}RefurbishRequiredByWorkerId = {this._RefurbishRequiredByWorkerId}";
                    }
                    delimiter = ",";
                    sqlCommand += setClause;
                }
                if (this.RefurbishVendorIdDirty)
                {
                    this.dirty = true;
                    if (this._RefurbishVendorId == null)
                    {
                        setClause = $"{delimiter}RefurbishVendorId = NULL";
                    }
                    else
                    {
                        setClause = $"{delimiter}RefurbishVendorId = {this._RefurbishVendorId}";
                    }
                    delimiter = ",";
                    sqlCommand += setClause;
                }
                if (this.DepartureDateDirty)
                {
                    this.dirty = true;
                    if (this._DepartureDate == null)
                    {
                        setClause = $"{delimiter}DepartureDate = NULL";
                    }
                    else
                    {
                        setClause = $"{delimiter}DepartureDate = '{this._DepartureDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
                    }
                    delimiter = ",";
                    sqlCommand += setClause;
                }
                if (this.EstimatedArrivalDateDirty)
                {
                    this.dirty = true;
                    if (this._EstimatedArrivalDate == null)
                    {
                        setClause = $"{delimiter}EstimatedArrivalDate = NULL";
                    }
                    else
                    {
                        setClause = $"{delimiter}EstimatedArrivalDate = '{this._EstimatedArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
                    }
                    delimiter = ",";
                    sqlCommand += setClause;
                }
                if (this.ArrivalDateDirty)
                {
                    this.dirty = true;
                    if (this._ArrivalDate == null)
                    {
                        setClause = $"{delimiter}ArrivalDate = NULL";
                    }
                    else
                    {
                        setClause = $"{delimiter}ArrivalDate = '{this._ArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
                    }
                    delimiter = ",";
                    sqlCommand += setClause;
                }
                if (this.PartLifeStateIdDirty)
                {
                    this.dirty = true;
                    setClause = $"{delimiter}PartLifeStateId = {this._PartLifeStateId}";
                    delimiter = ",";
                    sqlCommand += setClause;
                }
                if (this.CommentsDirty)
                {
                    this.dirty = true;
                    // A null comment is written as NULL. Only non-null text goes through quote
                    // doubling, because Replace here has no null guard.
                    if (this._Comments == null)
                    {
                        setClause = $"{delimiter}Comments = NULL";
                    }
                    else
                    {
                        string escapedString = this.Comments;
                        escapedString = escapedString.Replace("'", "''");
                        setClause = $"{delimiter}Comments = '{escapedString}'";
                    }
                    delimiter = ",";
                    sqlCommand += setClause;
                }
                sqlCommand += " WHERE ";
                // The WHERE uses the baseline id when one exists, so a changed key still updates
                // the row it was loaded from. Loaded as 7 and set to 9, this gives UPDATE
                // PartRefurbishment SET PartRefurbishmentId = 9 WHERE PartRefurbishmentId = 7.
                // With no baseline (UNDEFINEDINT), the current id is used.
                setClause = $"PartRefurbishmentId = {(this._PartRefurbishmentId_ORIG != Constants.UNDEFINEDINT ? this._PartRefurbishmentId_ORIG : this._PartRefurbishmentId)}";
                sqlCommand += setClause;

          }
          if (!dirty)
          {
             sqlCommand = "";
          }
          return sqlCommand;
       }

       // update
       public bool Update(Database database)
       {
          // Returns true without a database call when there is nothing to update. Only a positive
          // row count clears the flags and resets the baselines; zero rows leaves the edits
          // pending and returns false.
          bool result = true;
          string sqlUpdate = this.CreateUpdate();
          if (sqlUpdate.Length > 0)
          {
             result = database.ExecuteUpdate(sqlUpdate) > 0;
             if ( result )
             {
                    dirty = false;
                    PartRefurbishmentIdDirty = false;
                    PartIdDirty = false;
                    RefurbishRequiredDateDirty = false;
                    RefurbishRequiredByWorkerIdDirty = false;
                    RefurbishVendorIdDirty = false;
                    DepartureDateDirty = false;
                    EstimatedArrivalDateDirty = false;
                    ArrivalDateDirty = false;
                    PartLifeStateIdDirty = false;
                    CommentsDirty = false;
                    _PartRefurbishmentId_ORIG = _PartRefurbishmentId;
                    _PartId_ORIG = _PartId;
                    _RefurbishRequiredDate_ORIG = _RefurbishRequiredDate;
                    _RefurbishRequiredByWorkerId_ORIG = _RefurbishRequiredByWorkerId;
                    _RefurbishVendorId_ORIG = _RefurbishVendorId;
                    _DepartureDate_ORIG = _DepartureDate;
                    _EstimatedArrivalDate_ORIG = _EstimatedArrivalDate;
                    _ArrivalDate_ORIG = _ArrivalDate;
                    _PartLifeStateId_ORIG = _PartLifeStateId;
                    _Comments_ORIG = _Comments;
             }
          }
          return result;
       }

       // update
       public bool Update()
       {
          bool rowsAffected = false;
          // Uses the attached Database and throws a plain Exception when none is set.
          if (mySQLObject != null)
          {
             rowsAffected = this.Update(mySQLObject);
          }
          else
          {
             throw new Exception("SQLObject is null");
          }
          return rowsAffected;
       }

       public bool Update(Database database, string where)
       {
          // Chooses columns by comparing each current value with its baseline, not by dirty flags,
          // so setting a column back to its old value writes nothing. Returns true when no column
          // differs. Flags and baselines are left unchanged, so a later Update(Database) still
          // sends the flagged changes.
          bool results = true;
          string delimiter = "";
          string setClause = "";
          string sqlCommand = "UPDATE PartRefurbishment SET ";
          if (this._PartRefurbishmentId != this._PartRefurbishmentId_ORIG) 
          { 
              setClause = $"{delimiter}PartRefurbishmentId = {this._PartRefurbishmentId}";
              delimiter = ",";
              sqlCommand += setClause;
          }
          if (this._PartId != this._PartId_ORIG) 
          { 
              setClause = $"{delimiter}PartId = {this._PartId}";
              delimiter = ",";
              sqlCommand += setClause;
          }
          // Lifted comparison on nullable values: null against null counts as equal, and null
          // against a date counts as different and writes NULL.
          if (this._RefurbishRequiredDate != this._RefurbishRequiredDate_ORIG) 
          { 
              setClause = this._RefurbishRequiredDate == null ? $"{delimiter}RefurbishRequiredDate = NULL" : $"{delimiter}RefurbishRequiredDate = '{this._RefurbishRequiredDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
              delimiter = ",";
              sqlCommand += setClause;
          }
          if (this._RefurbishRequiredByWorkerId != this._RefurbishRequiredByWorkerId_ORIG) 
          { 
              setClause = $"{delimiter}RefurbishRequiredByWorkerId = {this._RefurbishRequiredByWorkerId?.ToString() ?? "NULL"}";
              delimiter = ",";
              sqlCommand += setClause;
          }
          if (this._RefurbishVendorId != this._RefurbishVendorId_ORIG) 
          { 
              setClause = $"{delimiter}RefurbishVendorId = {this._RefurbishVendorId?.ToString() ?? "NULL"}";
              delimiter = ",";
              sqlCommand += setClause;
          }
          if (this._DepartureDate != this._DepartureDate_ORIG) 
          { 
              setClause = this._DepartureDate == null ? $"{delimiter}DepartureDate = NULL" : $"{delimiter}DepartureDate = '{this._DepartureDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
              delimiter = ",";
              sqlCommand += setClause;
          }
          if (this._EstimatedArrivalDate != this._EstimatedArrivalDate_ORIG) 
          { 
              setClause = this._EstimatedArrivalDate == null ? $"{delimiter}EstimatedArrivalDate = NULL" : $"{delimiter}EstimatedArrivalDate = '{this._EstimatedArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
              delimiter = ",";
              sqlCommand += setClause;
          }
          if (this._ArrivalDate != this._ArrivalDate_ORIG) 
          { 
              setClause = this._ArrivalDate == null ? $"{delimiter}ArrivalDate = NULL" : $"{delimiter}ArrivalDate = '{this._ArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
              delimiter = ",";
              sqlCommand += setClause;
          }
          if (this._PartLifeStateId != this._PartLifeStateId_ORIG) 
          { 
              setClause = $"{delimiter}PartLifeStateId = {this._PartLifeStateId}";
              delimiter = ",";
              sqlCommand += setClause;
          }
          if (this._Comments != this._Comments_ORIG) 
          { 
              string escapedString = this.Comments;
              escapedString = escapedString?.Replace("'","''");
              setClause = escapedString == null ? $"{delimiter}Comments = NULL" : $"{delimiter}Comments = '{escapedString}'";
              delimiter = ",";
              sqlCommand += setClause;
          }
          sqlCommand += " ";
          // where is appended after a single space with no keyword added, so the text must carry
          // its own WHERE.
          sqlCommand += where;
          if (delimiter.Length > 0)
          {
             results = database.ExecuteUpdate(sqlCommand)>0;
          }
          return results;
       }

       // InsertOrUpdate
       public InsertResults InsertOrUpdate(Database database)
       {
          InsertResults insertResults = null;
          bool isInsert = true;
          // Counts rows with the current PartRefurbishmentId, not the baseline id that
          // CreateUpdate targets. A zero count, or no result row at all, chooses the insert path.
          string sqlCommand = $"SELECT COUNT(*) FROM PartRefurbishment ";
                
          sqlCommand += " WHERE ";

          sqlCommand += String.Format($"PartRefurbishmentId = {this.PartRefurbishmentId} ");
          DataTable sourceTable = database.ExecuteSelect(sqlCommand);
          if (sourceTable.Rows.Count > 0)
          {
             // Convert.ToInt32 reads the COUNT from the first cell. Any nonzero count means the
             // row exists, and Update is used.
             isInsert = (Convert.ToInt32(sourceTable.Rows[0][0]) == 0);
          }

          if (isInsert)
          {
             insertResults = Insert(database);
             // When the insert result carries a valid identity, it becomes both the current and
             // the baseline id, so later updates and deletes target the new row.
             if (insertResults != null && insertResults.IdentityValid())
             {
                this._PartRefurbishmentId = (int)insertResults.Identity32;
                this._PartRefurbishmentId_ORIG = _PartRefurbishmentId;
             }
             if ((insertResults != null) &&(insertResults.RowCount > 0))
             {
                    // On success Insert has already cleared the flags and baselines; this line
                    // repeats the step for the overall flag only.
                    dirty = false;
             }
          }
          else
          {
             // Update returns true when nothing is dirty, so an existing unchanged row still
             // yields new InsertResults(1, null), the same as a successful update.
             if (Update(database) == true)
             {
                insertResults = new InsertResults( 1, null );
                dirty = false;
             }
             else
             {
                insertResults = new InsertResults( 0, null );
             }
          }
          return insertResults;
       }

       // InsertOrUpdate
       public InsertResults InsertOrUpdate()
       {
          InsertResults insertResults = null;
          // Uses the attached Database and throws a plain Exception when none is set.
          if (mySQLObject != null)
          {
             insertResults = this.InsertOrUpdate(mySQLObject);
          }
          else
          {
             throw new Exception("SQLObject is null");
          }
          return insertResults;
       }

       // delete
       public string CreateDelete()
       {
          // Targets the baseline id when one exists, otherwise the current id, matching the WHERE
          // in CreateUpdate. The returned text is never empty.
          string sqlCommand = "DELETE FROM PartRefurbishment ";
          string setClause = "";
          sqlCommand += " WHERE ";
          setClause = $"PartRefurbishmentId = {(this._PartRefurbishmentId_ORIG != Constants.UNDEFINEDINT ? this._PartRefurbishmentId_ORIG : this._PartRefurbishmentId)}";
          sqlCommand += setClause;
                
          return sqlCommand;
       }

       // delete
       public bool Delete(Database database)
       {
          // Returns true only when at least one row was deleted. The object's fields, baselines
          // and flags are left as they were, so it can still be inserted again.
          bool results = true;
          string sqlDelete = this.CreateDelete();
          if (sqlDelete.Length > 0)
          {
             results = database.ExecuteDelete(sqlDelete)>0;
          }
          return results;
       }

       // delete
       public bool Delete()
       {
          bool rowsAffected = false;
          // Uses the attached Database and throws a plain Exception when none is set.
          if (mySQLObject != null)
          {
             rowsAffected = this.Delete(mySQLObject);
          }
          else
          {
             throw new Exception("SQLObject is null");
          }
          return rowsAffected;
       }

       public static bool Delete(Database database, string where)
       {
          bool results = true;
          // where is the condition body after the WHERE keyword, inserted verbatim. Returns true
          // only when at least one row was deleted.
          string sqlDelete = $"DELETE FROM PartRefurbishment WHERE {where}";
          if (sqlDelete.Length > 0)
          {
             results = database.ExecuteDelete(sqlDelete) >0;
          }
          return results;
        }

        public bool Delete(string where)
        {
            // Instance form of the static overload, using the attached Database; it throws a plain
            // Exception without one.
            bool rowsAffected = false;
            if (mySQLObject != null)
            {
                rowsAffected = Delete(mySQLObject, where);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return rowsAffected;
        }
    }
}
