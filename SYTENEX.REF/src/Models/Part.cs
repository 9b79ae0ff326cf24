/*
 * Maps one row of the Part table to an object that tracks edits and writes them back as SQL text.
 * Each column has a current field, an _ORIG copy of the value as loaded or last saved, and a
 * per-column dirty flag. Property setters raise the flags, the DataRow constructors fill both
 * copies, and ResetRecord copies _ORIG back. The static Select methods run queries through a
 * Database and turn each result row into a Part with that Database attached, so the parameterless
 * Insert, Update, InsertOrUpdate and Delete overloads can reuse it. The Create methods build
 * INSERT, UPDATE and DELETE strings from the flagged columns, and a successful write clears the
 * flags and refreshes the _ORIG values.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using CommonLibrary;
using CommonLibrary.Database;

namespace SYTENEX.REF.Models
{
    /// <summary>
    /// An instance comes from SelectOne, SelectMax or SelectMany, or from a constructor. Its _ORIG
    /// values, not the edited ones, decide which row the generated UPDATE and DELETE statements
    /// target.
    /// </summary>
    public class Part
    {

        /// <summary>
        /// Column length limits that callers can read. The setters below pass the literal 50 to
        /// Left rather than reading these fields, so changing one of these values does not change
        /// what the setters store.
        /// </summary>
        public static readonly int PartNameMaxLength = 50;
        public static readonly int DescriptionMaxLength = -1;

        public static readonly int SkuMaxLength = 50;

        public static readonly int UnitMaxLength = 50;

        public static readonly int PartNameOldLadleTrackMaxLength = 50;

    /// <summary>
    /// Set to true by every property setter. It is cleared by ResetRecord, by a successful Insert
    /// or Update(database), and by InsertOrUpdate. CreateUpdate returns an empty string unless this
    /// flag is set and at least one per-column flag is also set.
    /// </summary>
    private bool dirty = false;

    public bool Dirty { get { return dirty; } }

    /// <summary>
    /// A flag that callers set. ResetRecord clears it together with the pending edits.
    /// </summary>
    private bool markForDelete = false;

    public bool MarkForDelete
    {
      get{ return markForDelete; }
      set { markForDelete = value; }
    }

    /// <summary>
    /// The 16 canonical column names, in the order ResolveColumns expects to find them as a
    /// contiguous run in a result table. The keys of the dictionary it returns are always these
    /// names, so the constructors depend on this spelling.
    /// </summary>
    private string[] ColumnNames = { "PartId", "PartName", "Description", "SKU", "Unit", "VendorId", "PartStateId", "IsActive", "RefurbishRequiredDate", "RefurbishRequiredByWorkerId", "RefurbishVendorId", "DepartureDate", "EstimatedArrivalDate", "ArrivalDate", "PartLifeStateId", "PartNameOldLadleTrack" };

        private int _PartId = Constants.UNDEFINEDINT;
        /// <summary>
        /// Every _ORIG field holds the value as loaded or as last saved. ResetRecord restores from
        /// it, and Update(database, where) compares against it. CreateUpdate and CreateDelete use
        /// _PartId_ORIG to target the stored row even after PartId has been changed.
        /// </summary>
        private int _PartId_ORIG = Constants.UNDEFINEDINT;
        /// <summary>
        /// The connection used by the parameterless Insert, Update, InsertOrUpdate and Delete
        /// overloads. The default constructor and Part(DataRow) leave it null, so those overloads
        /// throw until a Select method or the Database constructors set it.
        /// </summary>
        Database mySQLObject = null;

    /// <summary>
    /// allows the PartId field to be updated
    /// </summary>
    private bool PartIdDirty=false;
    /// <summary>
    /// gets and sets the PartId field in the Part table.
    /// </summary>      
    public int PartId
    {
      get{ return _PartId; }
      // Each setter raises both the record-wide dirty flag and this column's flag, even when the
      // new value equals the old one. CreateInsert and CreateUpdate emit a column only when its
      // flag is set.
      set { _PartId = value; dirty=true; PartIdDirty=true; }
    }

        private string _PartName = Constants.UNDEFINEDSTRING;
        private string _PartName_ORIG = Constants.UNDEFINEDSTRING;

    /// <summary>
    /// allows the PartName field to be updated
    /// </summary>
    private bool PartNameDirty=false;
    /// <summary>
    /// gets and sets the PartName field in the Part table.
    /// <para>Max Length=50</para>
    /// </summary>      
    public string PartName
    {
      get{ return _PartName; }
      set {
                // The incoming value goes through Left(50) before it is stored, so the stored
                // value and the value written to SQL are the one Left returns.
                _PartName = value.Left(50);
                dirty = true; PartNameDirty = true;
            }
    }

        private string _Description = null;
        private string _Description_ORIG = null;

    /// <summary>
    /// allows the Description field to be updated
    /// </summary>
    private bool DescriptionDirty=false;
    /// <summary>
    /// gets and sets the Description field in the Part table.
    /// <para>Max Length=-1</para>
    /// </summary>      
    public string Description
    {
      get{ return _Description; }
      set {
                _Description = value.Left(-1);
                dirty = true; DescriptionDirty = true;
            }
    }

        private string _SKU = null;
        private string _SKU_ORIG = null;

    /// <summary>
    /// allows the Sku field to be updated
    /// </summary>
    private bool SkuDirty=false;
    /// <summary>
    /// gets and sets the SKU field in the Part table.
    /// <para>Max Length=50</para>
    /// <para>Allows Nulls</para>
    /// </summary>      
    public string Sku
    {
      get{ return _SKU; }
      set {
                _SKU = value.Left(50);
                dirty = true; SkuDirty = true;
            }
    }

        private string _Unit = null;
        private string _Unit_ORIG = null;

    /// <summary>
    /// allows the Unit field to be updated
    /// </summary>
    private bool UnitDirty=false;
    /// <summary>
    /// gets and sets the Unit field in the Part table.
    /// <para>Max Length=50</para>
    /// <para>Allows Nulls</para>
    /// </summary>      
    public string Unit
    {
      get{ return _Unit; }
      set {
                _Unit = value.Left(50);
                dirty = true; UnitDirty = true;
            }
    }

        /// <summary>
        /// VendorId and the other nullable ids and dates are written as the SQL keyword NULL when
        /// they have no value, in both the INSERT and UPDATE builders.
        /// </summary>
        private int? _VendorId = null;
        private int? _VendorId_ORIG = null;

    /// <summary>
    /// allows the VendorId field to be updated
    /// </summary>
    private bool VendorIdDirty=false;
    /// <summary>
    /// gets and sets the VendorId field in the Part table.
    /// <para>Allows Nulls</para>
    /// </summary>      
    public int? VendorId
    {
      get{ return _VendorId; }
      set { _VendorId = value; dirty=true; VendorIdDirty=true; }
    }

        private int? _PartStateId = null;
        private int? _PartStateId_ORIG = null;

    /// <summary>
    /// allows the PartStateId field to be updated
    /// </summary>
    private bool PartStateIdDirty=false;
    /// <summary>
    /// gets and sets the PartStateId field in the Part table.
    /// <para>Allows Nulls</para>
    /// </summary>      
    public int? PartStateId
    {
      get{ return _PartStateId; }
      set { _PartStateId = value; dirty=true; PartStateIdDirty=true; }
    }

        /// <summary>
        /// IsActive is a non-nullable bool. Every SQL builder writes it as 1 for true and 0 for
        /// false, never as NULL.
        /// </summary>
        private bool _IsActive = Constants.UNDEFINEDBOOL;
        private bool _IsActive_ORIG = Constants.UNDEFINEDBOOL;

    /// <summary>
    /// allows the IsActive field to be updated
    /// </summary>
    private bool IsActiveDirty=false;
    /// <summary>
    /// gets and sets the IsActive field in the Part table.
    /// </summary>      
    public bool IsActive
    {
      get{ return _IsActive; }
      set { _IsActive = value; dirty=true; IsActiveDirty=true; }
    }

        private DateTime? _RefurbishRequiredDate = null;
        private DateTime? _RefurbishRequiredDate_ORIG = null;

    /// <summary>
    /// allows the RefurbishRequiredDate field to be updated
    /// </summary>
    private bool RefurbishRequiredDateDirty=false;
    /// <summary>
    /// gets and sets the RefurbishRequiredDate field in the Part table.
    /// <para>Allows Nulls</para>
    /// </summary>      
    public DateTime? RefurbishRequiredDate
    {
      get{ return _RefurbishRequiredDate; }
      set { _RefurbishRequiredDate = value; dirty=true; RefurbishRequiredDateDirty=true; }
    }

        private int? _RefurbishRequiredByWorkerId = null;
        private int? _RefurbishRequiredByWorkerId_ORIG = null;

    /// <summary>
    /// allows the RefurbishRequiredByWorkerId field to be updated
    /// </summary>
    private bool RefurbishRequiredByWorkerIdDirty=false;
    /// <summary>
    /// gets and sets the RefurbishRequiredByWorkerId field in the Part table.
    /// <para>Allows Nulls</para>
    /// </summary>      
    public int? RefurbishRequiredByWorkerId
    {
      get{ return _RefurbishRequiredByWorkerId; }
      set { _RefurbishRequiredByWorkerId = value; dirty=true; RefurbishRequiredByWorkerIdDirty=true; }
    }

        private int? _RefurbishVendorId = null;
        private int? _RefurbishVendorId_ORIG = null;

    /// <summary>
    /// allows the RefurbishVendorId field to be updated
    /// </summary>
    private bool RefurbishVendorIdDirty=false;
    /// <summary>
    /// gets and sets the RefurbishVendorId field in the Part table.
    /// <para>Allows Nulls</para>
    /// </summary>      
    public int? RefurbishVendorId
    {
      get{ return _RefurbishVendorId; }
      set { _RefurbishVendorId = value; dirty=true; RefurbishVendorIdDirty=true; }
    }

        private DateTime? _DepartureDate = null;
        private DateTime? _DepartureDate_ORIG = null;

    /// <summary>
    /// allows the DepartureDate field to be updated
    /// </summary>
    private bool DepartureDateDirty=false;
    /// <summary>
    /// gets and sets the DepartureDate field in the Part table.
    /// <para>Allows Nulls</para>
    /// </summary>      
    public DateTime? DepartureDate
    {
      get{ return _DepartureDate; }
      set { _DepartureDate = value; dirty=true; DepartureDateDirty=true; }
    }

        private DateTime? _EstimatedArrivalDate = null;
        private DateTime? _EstimatedArrivalDate_ORIG = null;

    /// <summary>
    /// allows the EstimatedArrivalDate field to be updated
    /// </summary>
    private bool EstimatedArrivalDateDirty=false;
    /// <summary>
    /// gets and sets the EstimatedArrivalDate field in the Part table.
    /// <para>Allows Nulls</para>
    /// </summary>      
    public DateTime? EstimatedArrivalDate
    {
      get{ return _EstimatedArrivalDate; }
      set { _EstimatedArrivalDate = value; dirty=true; EstimatedArrivalDateDirty=true; }
    }

        private DateTime? _ArrivalDate = null;
        private DateTime? _ArrivalDate_ORIG = null;

    /// <summary>
    /// allows the ArrivalDate field to be updated
    /// </summary>
    private bool ArrivalDateDirty=false;
    /// <summary>
    /// gets and sets the ArrivalDate field in the Part table.
    /// <para>Allows Nulls</para>
    /// </summary>      
    public DateTime? ArrivalDate
    {
      get{ return _ArrivalDate; }
      set { _ArrivalDate = value; dirty=true; ArrivalDateDirty=true; }
    }

        /// <summary>
        /// PartLifeStateId is non-nullable. Every builder writes its number directly, so the column
        /// never receives NULL from this class.
        /// </summary>
        private int _PartLifeStateId = Constants.UNDEFINEDINT;
        private int _PartLifeStateId_ORIG = Constants.UNDEFINEDINT;

    /// <summary>
    /// allows the PartLifeStateId field to be updated
    /// </summary>
    private bool PartLifeStateIdDirty=false;
    /// <summary>
    /// gets and sets the PartLifeStateId field in the Part table.
    /// </summary>      
    public int PartLifeStateId
    {
      get{ return _PartLifeStateId; }
      set { _PartLifeStateId = value; dirty=true; PartLifeStateIdDirty=true; }
    }

        private string _PartNameOldLadleTrack = null;
        private string _PartNameOldLadleTrack_ORIG = null;

    /// <summary>
    /// allows the PartNameOldLadleTrack field to be updated
    /// </summary>
    private bool PartNameOldLadleTrackDirty=false;
    /// <summary>
    /// gets and sets the PartNameOldLadleTrack field in the Part table.
    /// <para>Max Length=50</para>
    /// <para>Allows Nulls</para>
    /// </summary>      
    public string PartNameOldLadleTrack
    {
      get{ return _PartNameOldLadleTrack; }
      set {
                _PartNameOldLadleTrack = value.Left(50);
                dirty = true; PartNameOldLadleTrackDirty = true;
            }
    }

    /// <summary>
    /// Cancels out any pending changes
    /// </summary>
    public void ResetRecord()
    {
      // Each current field is restored from its _ORIG copy and its flag is cleared. After this
      // call CreateInsert returns an empty string and CreateUpdate finds nothing to write.
      _PartId = _PartId_ORIG;
      PartIdDirty = false; 

      _PartName = _PartName_ORIG;
      PartNameDirty = false; 

      _Description = _Description_ORIG;
      DescriptionDirty = false; 

      _SKU = _SKU_ORIG;
      SkuDirty = false; 

      _Unit = _Unit_ORIG;
      UnitDirty = false; 

      _VendorId = _VendorId_ORIG;
      VendorIdDirty = false; 

      _PartStateId = _PartStateId_ORIG;
      PartStateIdDirty = false; 

      _IsActive = _IsActive_ORIG;
      IsActiveDirty = false; 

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

      _PartNameOldLadleTrack = _PartNameOldLadleTrack_ORIG;
      PartNameOldLadleTrackDirty = false; 

      // Clearing the record-wide flag last matches the cleared per-column flags, so Dirty reports
      // false after a reset.
      dirty = false;

      markForDelete = false;
    }

        /// <summary>
        /// Determine the correct nect column format
        /// </summary>
        /// <param name="sourceRow"></param>
        /// <param name="aliases"></param>
        /// <returns></returns>
        public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
        {
            // s2 receives the aliased name of the canonical column currently being matched.
            string s2 = "";

            Dictionary<string, string> newColumns = new Dictionary<string, string>();


            // The scan runs only when the row's table has more than 16 columns, as a wider joined
            // result would. With 16 or fewer columns the method goes straight to the default alias
            // mapping.
            if (sourceRow.Table.Columns.Count > ColumnNames.Length)
            {


                int index1 = 0;
                int countExisting = sourceRow.Table.Columns.Count;

                int index2 = 0;
                int countNewColumns = ColumnNames.Length;

                // Walks the table columns (index1) against the canonical names (index2), looking
                // for the first run of consecutive table columns that match all 16 names in order.
                // Example: with table columns X, Y and then the 16 Part columns, X and Y fail
                // against PartId while index2 is 0, so index1 moves to 2. The next 16 comparisons
                // succeed, index2 reaches 16, and the loop stops with a full map.
                while (index1 < countExisting && index2 < countNewColumns)
                {
                    s2 = GetAlias(aliases, ColumnNames[index2]);
                    // A prefix test rather than equality, so suffixed duplicates from a join, such
                    // as PartId1 and PartName1, still match. Because it is a prefix test, a
                    // canonical name also matches any longer column name that starts with it.
                    if (sourceRow.Table.Columns[index1].ColumnName.StartsWith(s2))
                    {
                        newColumns.Add(ColumnNames[index2], sourceRow.Table.Columns[index1].ColumnName);
                        index1++;
                        index2++;

                    }
                    else
                    {
                        // On a mismatch partway through a run, index1 is not advanced, so the same
                        // table column is retried against PartId as the start of a new run.
                        // Example: columns PartId, Foo, PartId1 match PartId, fail Foo against
                        // PartName, then retry Foo against PartId, fail with index2 at 0, and move
                        // on to PartId1.
                        if (index2 == 0) index1++;
                        index2 = 0;
                        newColumns.Clear();
                    }
                }

                // A run cut off by the end of the table leaves fewer than 16 entries. The partial
                // map is discarded, which lets the default mapping below take over.
                if (index2 != ColumnNames.Length)
                {
                    //reset the dictionary
                    newColumns.Clear();
                }


            }


            // The fallback maps each canonical name to its alias, or to itself when no alias
            // applies. The constructors then look up columns by those names, and any column the
            // table lacks leaves that field at its initial value.
            if (newColumns.Count == 0)
            {
                foreach (string s in ColumnNames)
                {
                    newColumns.Add(s, GetAlias(aliases, s));
                }
            }




            return newColumns;
        }
        /// <summary>
        /// Return the column name from the alias
        /// </summary>
        /// <param name="aliases"></param>
        /// <param name="columnName"></param>
        /// <returns></returns>
        public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
        {
            // The aliases are pairs of canonical name and column name. Array.Find returns the
            // first pair whose Item1 equals the name exactly, and its Item2 is used. A null array
            // or no matching pair returns the name unchanged, as the default constructors' callers
            // rely on.
            if (aliases != null)
            {
                // Array.Find returns null for a reference-type element when no pair matches, which
                // is the case the next line tests.
                Tuple<string, string> x = Array.Find(aliases, x => x.Item1 == columnName);
                columnName = x != null ? x.Item2 : columnName;
            }

            return columnName;
        }
    /// <summary>
    /// Returns an '*EMPTY*' Part record
    /// </summary>
    public Part()
    {
    }

    /// <summary>
    /// Returns an '*EMPTY*' Part record and allows you 
    /// to set database property
    /// </summary>
    public Part(Database database) { mySQLObject = database; }

    /// <summary>
    /// Returns a copy of Part
    /// </summary>
    public Part(Part source)
    {

      // Each value is copied into both the current field and its _ORIG field, and no flag is
      // raised. The copy therefore starts clean even if the source had pending edits, and those
      // edits become the copy's baseline.
      this._PartId = source.PartId; _PartId_ORIG = _PartId;

      this._PartName = source.PartName; _PartName_ORIG = _PartName;

      this._Description = source.Description; _Description_ORIG = _Description;

      this._SKU = source.Sku; _SKU_ORIG = _SKU;

      this._Unit = source.Unit; _Unit_ORIG = _Unit;

      this._VendorId = source.VendorId; _VendorId_ORIG = _VendorId;

      this._PartStateId = source.PartStateId; _PartStateId_ORIG = _PartStateId;

      this._IsActive = source.IsActive; _IsActive_ORIG = _IsActive;

      this._RefurbishRequiredDate = source.RefurbishRequiredDate; _RefurbishRequiredDate_ORIG = _RefurbishRequiredDate;

      this._RefurbishRequiredByWorkerId = source.RefurbishRequiredByWorkerId; _RefurbishRequiredByWorkerId_ORIG = _RefurbishRequiredByWorkerId;

      this._RefurbishVendorId = source.RefurbishVendorId; _RefurbishVendorId_ORIG = _RefurbishVendorId;

      this._DepartureDate = source.DepartureDate; _DepartureDate_ORIG = _DepartureDate;

      this._EstimatedArrivalDate = source.EstimatedArrivalDate; _EstimatedArrivalDate_ORIG = _EstimatedArrivalDate;

      this._ArrivalDate = source.ArrivalDate; _ArrivalDate_ORIG = _ArrivalDate;

      this._PartLifeStateId = source.PartLifeStateId; _PartLifeStateId_ORIG = _PartLifeStateId;

      this._PartNameOldLadleTrack = source.PartNameOldLadleTrack; _PartNameOldLadleTrack_ORIG = _PartNameOldLadleTrack;

      // The copy shares the source's Database reference, so the parameterless write methods work
      // on it without further setup.
      this.mySQLObject = source.mySQLObject;
    }

    /// <summary>
    /// Returns a Part filled with the data row values
    /// </summary>
    public Part(DataRow sourceRow, params Tuple<String, String>[] aliases)
    {
      string s2 = "";

      // ResolveColumns returns a dictionary holding all 16 canonical names as keys, each mapped to
      // the actual column name in this row's table.
      Dictionary<String, String> newColumns = ResolveColumns(sourceRow, aliases);


      if (newColumns != null)
      {
        // For each column, the mapped name is looked up in the table. The DataColumnCollection
        // string indexer returns null for a missing column, which skips the read and keeps the
        // field's initializer. PartId, IsActive and PartLifeStateId are read with non-nullable
        // Field types, so their cells must not hold DBNull.
        newColumns.TryGetValue("PartId", out s2);
        if (sourceRow.Table.Columns[s2] != null)
         _PartId = sourceRow.Field<Int32>(s2);
      // The baseline is set whether or not the column was present. A freshly built record
      // therefore has matching current and _ORIG values and no raised flags.
      _PartId_ORIG = _PartId;

        newColumns.TryGetValue("PartName", out s2);
        if (sourceRow.Table.Columns[s2] != null)
         _PartName = sourceRow.Field<String>(s2);
      _PartName_ORIG = _PartName;

        newColumns.TryGetValue("Description", out s2);
        if (sourceRow.Table.Columns[s2] != null)
         _Description = sourceRow.Field<String>(s2);
      _Description_ORIG = _Description;

        newColumns.TryGetValue("SKU", out s2);
        if (sourceRow.Table.Columns[s2] != null)
         _SKU = sourceRow.Field<String>(s2);
      _SKU_ORIG = _SKU;

        newColumns.TryGetValue("Unit", out s2);
        if (sourceRow.Table.Columns[s2] != null)
         _Unit = sourceRow.Field<String>(s2);
      _Unit_ORIG = _Unit;

        newColumns.TryGetValue("VendorId", out s2);
        if (sourceRow.Table.Columns[s2] != null)
         _VendorId = sourceRow.Field<Int32?>(s2);
      _VendorId_ORIG = _VendorId;

        newColumns.TryGetValue("PartStateId", out s2);
        if (sourceRow.Table.Columns[s2] != null)
         _PartStateId = sourceRow.Field<Int32?>(s2);
      _PartStateId_ORIG = _PartStateId;

        newColumns.TryGetValue("IsActive", out s2);
        // Field<Boolean> reads the cell as a plain bool. IsActive therefore needs a non-null value
        // in the row, unlike the nullable columns read with Field<Int32?> or Field<DateTime?>.
        if (sourceRow.Table.Columns[s2] != null)
         _IsActive = sourceRow.Field<Boolean>(s2);
      _IsActive_ORIG = _IsActive;

        newColumns.TryGetValue("RefurbishRequiredDate", out s2);
        if (sourceRow.Table.Columns[s2] != null)
         _RefurbishRequiredDate = sourceRow.Field<DateTime?>(s2);
      _RefurbishRequiredDate_ORIG = _RefurbishRequiredDate;

        newColumns.TryGetValue("RefurbishRequiredByWorkerId", out s2);
        if (sourceRow.Table.Columns[s2] != null)
         _RefurbishRequiredByWorkerId = sourceRow.Field<Int32?>(s2);
      _RefurbishRequiredByWorkerId_ORIG = _RefurbishRequiredByWorkerId;

        newColumns.TryGetValue("RefurbishVendorId", out s2);
        if (sourceRow.Table.Columns[s2] != null)
         _RefurbishVendorId = sourceRow.Field<Int32?>(s2);
      _RefurbishVendorId_ORIG = _RefurbishVendorId;

        newColumns.TryGetValue("DepartureDate", out s2);
        if (sourceRow.Table.Columns[s2] != null)
         _DepartureDate = sourceRow.Field<DateTime?>(s2);
      _DepartureDate_ORIG = _DepartureDate;

        newColumns.TryGetValue("EstimatedArrivalDate", out s2);
        if (sourceRow.Table.Columns[s2] != null)
         _EstimatedArrivalDate = sourceRow.Field<DateTime?>(s2);
      _EstimatedArrivalDate_ORIG = _EstimatedArrivalDate;

        newColumns.TryGetValue("ArrivalDate", out s2);
        if (sourceRow.Table.Columns[s2] != null)
         _ArrivalDate = sourceRow.Field<DateTime?>(s2);
      _ArrivalDate_ORIG = _ArrivalDate;

        newColumns.TryGetValue("PartLifeStateId", out s2);
        if (sourceRow.Table.Columns[s2] != null)
         _PartLifeStateId = sourceRow.Field<Int32>(s2);
      _PartLifeStateId_ORIG = _PartLifeStateId;

        newColumns.TryGetValue("PartNameOldLadleTrack", out s2);
        if (sourceRow.Table.Columns[s2] != null)
         _PartNameOldLadleTrack = sourceRow.Field<String>(s2);
      _PartNameOldLadleTrack_ORIG = _PartNameOldLadleTrack;
      }



    }


    /// <summary>
    /// Returns a Part filled with the data row values
    /// </summary>
    public Part(Database database, DataRow sourceRow, params Tuple<String, String>[] aliases)
    {
      string s2 = "";

    
      
      // Builds the same field values as Part(DataRow) and also stores the given Database, so the
      // record can be written back without a later assignment.
      Dictionary<String, String> newColumns = ResolveColumns(sourceRow, aliases);


      if (newColumns != null)
      {
        // The database is stored only inside this branch, so it is set whenever the columns
        // resolve.
        mySQLObject = database;

        newColumns.TryGetValue("PartId", out s2);
        if (sourceRow.Table.Columns[s2] != null)
          _PartId = sourceRow.Field<Int32>(s2);
        _PartId_ORIG = _PartId;

        newColumns.TryGetValue("PartName", out s2);
        if (sourceRow.Table.Columns[s2] != null)
          _PartName = sourceRow.Field<String>(s2);
        _PartName_ORIG = _PartName;

        newColumns.TryGetValue("Description", out s2);
        if (sourceRow.Table.Columns[s2] != null)
          _Description = sourceRow.Field<String>(s2);
        _Description_ORIG = _Description;

        newColumns.TryGetValue("SKU", out s2);
        if (sourceRow.Table.Columns[s2] != null)
          _SKU = sourceRow.Field<String>(s2);
        _SKU_ORIG = _SKU;

        newColumns.TryGetValue("Unit", out s2);
        if (sourceRow.Table.Columns[s2] != null)
          _Unit = sourceRow.Field<String>(s2);
        _Unit_ORIG = _Unit;

        newColumns.TryGetValue("VendorId", out s2);
        if (sourceRow.Table.Columns[s2] != null)
          _VendorId = sourceRow.Field<Int32?>(s2);
        _VendorId_ORIG = _VendorId;

        newColumns.TryGetValue("PartStateId", out s2);
        if (sourceRow.Table.Columns[s2] != null)
          _PartStateId = sourceRow.Field<Int32?>(s2);
        _PartStateId_ORIG = _PartStateId;

        newColumns.TryGetValue("IsActive", out s2);
        if (sourceRow.Table.Columns[s2] != null)
          _IsActive = sourceRow.Field<Boolean>(s2);
        _IsActive_ORIG = _IsActive;

        newColumns.TryGetValue("RefurbishRequiredDate", out s2);
        if (sourceRow.Table.Columns[s2] != null)
          _RefurbishRequiredDate = sourceRow.Field<DateTime?>(s2);
        _RefurbishRequiredDate_ORIG = _RefurbishRequiredDate;

        newColumns.TryGetValue("RefurbishRequiredByWorkerId", out s2);
        if (sourceRow.Table.Columns[s2] != null)
          _RefurbishRequiredByWorkerId = sourceRow.Field<Int32?>(s2);
        _RefurbishRequiredByWorkerId_ORIG = _RefurbishRequiredByWorkerId;

        newColumns.TryGetValue("RefurbishVendorId", out s2);
        if (sourceRow.Table.Columns[s2] != null)
          _RefurbishVendorId = sourceRow.Field<Int32?>(s2);
        _RefurbishVendorId_ORIG = _RefurbishVendorId;

        newColumns.TryGetValue("DepartureDate", out s2);
        if (sourceRow.Table.Columns[s2] != null)
          _DepartureDate = sourceRow.Field<DateTime?>(s2);
        _DepartureDate_ORIG = _DepartureDate;

        newColumns.TryGetValue("EstimatedArrivalDate", out s2);
        if (sourceRow.Table.Columns[s2] != null)
          _EstimatedArrivalDate = sourceRow.Field<DateTime?>(s2);
        _EstimatedArrivalDate_ORIG = _EstimatedArrivalDate;

        newColumns.TryGetValue("ArrivalDate", out s2);
        if (sourceRow.Table.Columns[s2] != null)
          _ArrivalDate = sourceRow.Field<DateTime?>(s2);
        _ArrivalDate_ORIG = _ArrivalDate;

        newColumns.TryGetValue("PartLifeStateId", out s2);
        if (sourceRow.Table.Columns[s2] != null)
          _PartLifeStateId = sourceRow.Field<Int32>(s2);
        _PartLifeStateId_ORIG = _PartLifeStateId;

        newColumns.TryGetValue("PartNameOldLadleTrack", out s2);
        if (sourceRow.Table.Columns[s2] != null)
          _PartNameOldLadleTrack = sourceRow.Field<String>(s2);
        _PartNameOldLadleTrack_ORIG = _PartNameOldLadleTrack;
      }
    }

    /// <summary>
    /// Performs a SELECT against the Part table for the passed PartId.
    /// Returns null if no Part record is found.
    /// </summary>
    public static Part SelectOne(Database database, int PartId)
    {
      // Looks up one row by key and returns null when the query returns no rows.
      Part Part = null;

      string s;
      s = "SELECT * FROM Part WHERE ";
      // The id is an int formatted straight into the statement, so the text contains only digits
      // and an optional sign.
      s += String.Format("PartId = {0}", PartId);

      DataTable dt = database.ExecuteSelect(s);
      if (dt.Rows.Count > 0)
      {
        // Only the first returned row is used. The Database is attached afterwards because
        // Part(DataRow) does not take one.
        Part = new Part(dt.Rows[0]);
        Part.mySQLObject = database;
      }

      return Part;
    }

    /// <summary>
    /// Returns the part with the highest identity value.
    /// </summary>
    public static Part SelectMax(Database database)
    {
        Part Part = null;
        string s;
        // The subquery picks the largest PartId, and the outer query returns that row. An empty
        // table gives no rows, and the method returns null.
        s = "SELECT * FROM Part WHERE PartId = (SELECT MAX(PartId) FROM Part) ";

        DataTable dt = database.ExecuteSelect(s);
        if (dt.Rows.Count > 0)
        {
            Part = new Part(dt.Rows[0]);
            Part.mySQLObject = database;
        }

        return Part;
    }

    /// <summary>
    /// Performs a SELECT against the Part table using the where and order by  
    /// clauses that are passed in.  Returns a List of Part records.
    /// </summary>
    public static List<Part> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
    {
      List<Part> myList = new List<Part>();

      string s;
      // Builds the statement from the optional pieces. rowCount above 0 adds TOP n. The where text
      // is inserted after WHERE, so callers pass only the condition, and orderBy is appended after
      // ORDER BY. Example: rowCount 5, where "IsActive = 1" and orderBy "PartName" give "SELECT
      // TOP 5 * FROM Part WHERE IsActive = 1 ORDER BY PartName". Both strings have their Length
      // read, so they must be empty rather than null.
      if (rowCount > 0)
      {
        if (where.Length > 0)
        {
          s = String.Format("SELECT TOP {0} * FROM Part WHERE {1}", rowCount, where);
        }
        else
        {
          s = String.Format("SELECT TOP {0} * FROM Part", rowCount);
        }
      }
      else if (where.Length > 0)
      {
        s = String.Format("SELECT * FROM Part WHERE {0}", where);
      }
      else
      {
        s = String.Format("SELECT * FROM Part");
      }
      // The ORDER BY is appended in all three cases, so TOP n returns the first n rows in that
      // order.
      if (orderBy.Length > 0)
      {
        s += String.Format(" ORDER BY {0}", orderBy);
      }

      DataTable dt = database.ExecuteSelect(s);
      // Each row becomes its own Part with the same Database attached. An empty result gives an
      // empty list, not null.
      foreach(DataRow dr in dt.Rows)
      {
        Part Part = new Part(dr);
        Part.mySQLObject = database;
        myList.Add(Part);
      }

      return myList;
    }

        /// <summary>
        /// Executes a select statement and returns the reults in a Dictionary
        /// </summary>
        /// <param name="database"></param>
        /// <param name="where"></param>
        /// <param name="orderBy"></param>
        /// <param name="rowCount"></param>
        /// <returns></returns>
        public static Dictionary<int, Part> SelectManyDictionary(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            List<Part> myList = SelectMany(database, where, orderBy, rowCount);

            // Keyed by PartId. ToDictionary throws ArgumentException if two returned rows share a
            // PartId, and an empty result gives an empty dictionary.
            return myList.ToDictionary(z => z.PartId, z => z);

        }

    /// <summary>
    /// Create the Insert SQL statement
    /// </summary>
    public String CreateInsert()
    {            
      // Only flagged columns go into the column list and the value list, in ColumnNames order.
      // Example: with PartName set to "A'B" and IsActive set to true, the result is "INSERT INTO
      // Part(PartName,IsActive) VALUES ('A''B',1)".
      string s = "INSERT INTO Part";
      string sColList = "(";
      string sValueList = " VALUES (";
      string sComma = "";

     // PartId is included only when its setter was called. A new record whose PartId was never
     // assigned leaves the column out, and the value comes from the database.
     if (PartIdDirty)
     {
       sColList += string.Format("{0}PartId", sComma);
       sValueList += string.Format("{0}{1}", sComma, _PartId);
          sComma = ",";
     }

     if (PartNameDirty)
     {
       sColList += string.Format("{0}PartName", sComma);
        string PartNameTemp = PartName;
        // Single quotes are doubled so the text stays inside its SQL string literal. The
        // null-conditional call turns a null value into the keyword NULL instead of throwing.
        PartNameTemp = PartNameTemp?.Replace("'", "''");
        sValueList += PartNameTemp == null ? string.Format("{0}NULL", sComma) : string.Format("{0}'{1}'", sComma, PartNameTemp);
          sComma = ",";
     }

     if (DescriptionDirty)
     {
       sColList += string.Format("{0}Description", sComma);
        string DescriptionTemp = Description;
        DescriptionTemp = DescriptionTemp?.Replace("'", "''");
        sValueList += DescriptionTemp == null ? string.Format("{0}NULL", sComma) : string.Format("{0}'{1}'", sComma, DescriptionTemp);
          sComma = ",";
     }

     if (SkuDirty)
     {
       sColList += string.Format("{0}SKU", sComma);
        string SkuTemp = Sku;
        SkuTemp = SkuTemp?.Replace("'", "''");
        sValueList += SkuTemp == null ? string.Format("{0}NULL", sComma) : string.Format("{0}'{1}'", sComma, SkuTemp);
          sComma = ",";
     }

     if (UnitDirty)
     {
       sColList += string.Format("{0}Unit", sComma);
        string UnitTemp = Unit;
        UnitTemp = UnitTemp?.Replace("'", "''");
        sValueList += UnitTemp == null ? string.Format("{0}NULL", sComma) : string.Format("{0}'{1}'", sComma, UnitTemp);
          sComma = ",";
     }

     if (VendorIdDirty)
     {
       sColList += string.Format("{0}VendorId", sComma);
       // Nullable ids write their number, or NULL when they have no value.
       sValueList += string.Format("{0}{1}", sComma, _VendorId.HasValue ? _VendorId.ToString() : "NULL");
          sComma = ",";
     }

     if (PartStateIdDirty)
     {
       sColList += string.Format("{0}PartStateId", sComma);
       sValueList += string.Format("{0}{1}", sComma, _PartStateId.HasValue ? _PartStateId.ToString() : "NULL");
          sComma = ",";
     }

     if (IsActiveDirty)
     {
       sColList += string.Format("{0}IsActive", sComma);
       // The bool becomes the digit 1 or 0 for the bit column.
       sValueList += string.Format("{0}{1}", sComma, (_IsActive == true ? 1 : 0));
          sComma = ",";
     }

     if (RefurbishRequiredDateDirty)
     {
       sColList += string.Format("{0}RefurbishRequiredDate", sComma);
       // Dates are written with the invariant culture as year-month-day, a literal T, then hours,
       // minutes, seconds and milliseconds, so the text does not depend on the thread culture. No
       // time-zone offset is written, and DateTime.Kind is ignored.
       sValueList += _RefurbishRequiredDate.HasValue ? string.Format("{0}'{1}'", sComma, _RefurbishRequiredDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}NULL", sComma);
          sComma = ",";
     }

     if (RefurbishRequiredByWorkerIdDirty)
     {
       sColList += string.Format("{0}RefurbishRequiredByWorkerId", sComma);
       sValueList += string.Format("{0}{1}", sComma, _RefurbishRequiredByWorkerId.HasValue ? _RefurbishRequiredByWorkerId.ToString() : "NULL");
          sComma = ",";
     }

     if (RefurbishVendorIdDirty)
     {
       sColList += string.Format("{0}RefurbishVendorId", sComma);
       sValueList += string.Format("{0}{1}", sComma, _RefurbishVendorId.HasValue ? _RefurbishVendorId.ToString() : "NULL");
          sComma = ",";
     }

     if (DepartureDateDirty)
     {
       sColList += string.Format("{0}DepartureDate", sComma);
       sValueList += _DepartureDate.HasValue ? string.Format("{0}'{1}'", sComma, _DepartureDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}NULL", sComma);
          sComma = ",";
     }

     if (EstimatedArrivalDateDirty)
     {
       sColList += string.Format("{0}EstimatedArrivalDate", sComma);
       sValueList += _EstimatedArrivalDate.HasValue ? string.Format("{0}'{1}'", sComma, _EstimatedArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}NULL", sComma);
          sComma = ",";
     }

     if (ArrivalDateDirty)
     {
       sColList += string.Format("{0}ArrivalDate", sComma);
       sValueList += _ArrivalDate.HasValue ? string.Format("{0}'{1}'", sComma, _ArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}NULL", sComma);
          sComma = ",";
     }

     if (PartLifeStateIdDirty)
     {
       sColList += string.Format("{0}PartLifeStateId", sComma);
       sValueList += string.Format("{0}{1}", sComma, _PartLifeStateId);
          sComma = ",";
     }

     if (PartNameOldLadleTrackDirty)
     {
       sColList += string.Format("{0}PartNameOldLadleTrack", sComma);
        string PartNameOldLadleTrackTemp = PartNameOldLadleTrack;
        PartNameOldLadleTrackTemp = PartNameOldLadleTrackTemp?.Replace("'", "''");
        sValueList += PartNameOldLadleTrackTemp == null ? string.Format("{0}NULL", sComma) : string.Format("{0}'{1}'", sComma, PartNameOldLadleTrackTemp);
          sComma = ",";
     }

      s += sColList + ")";
      s += sValueList + ")";
      // sComma becomes "," once any column is added, so it also records whether anything was
      // written. With no flagged column the method returns an empty string instead of an INSERT
      // with empty lists.
      return sComma.Length > 0 ? s : "";
    }

    /// <summary>
    /// Insert the Part record using the passed database
    /// </summary>
    public CommonLibrary.Database.InsertResults Insert(Database database)
    {
            //run the insert
        CommonLibrary.Database.InsertResults ir = null;

        // An empty statement skips the database call, and the method returns null.
        string s = CreateInsert();

      if(s.Length > 0)
      {
        ir = database.ExecuteInsert(s);

        if (ir != null)
        {
            // State is reset only when the database reports at least one inserted row. All flags
            // are cleared and every current value becomes the baseline, so a later CreateUpdate
            // sends nothing until a setter runs again. The identity value is not copied into
            // PartId here; InsertOrUpdate does that.
            if (ir.RowCount > 0)
            { 
            dirty = false;
            PartIdDirty = false;
            PartNameDirty = false;
            DescriptionDirty = false;
            SkuDirty = false;
            UnitDirty = false;
            VendorIdDirty = false;
            PartStateIdDirty = false;
            IsActiveDirty = false;
            RefurbishRequiredDateDirty = false;
            RefurbishRequiredByWorkerIdDirty = false;
            RefurbishVendorIdDirty = false;
            DepartureDateDirty = false;
            EstimatedArrivalDateDirty = false;
            ArrivalDateDirty = false;
            PartLifeStateIdDirty = false;
            PartNameOldLadleTrackDirty = false;
            _PartId_ORIG = _PartId;
            _PartName_ORIG = _PartName;
            _Description_ORIG = _Description;
            _SKU_ORIG = _SKU;
            _Unit_ORIG = _Unit;
            _VendorId_ORIG = _VendorId;
            _PartStateId_ORIG = _PartStateId;
            _IsActive_ORIG = _IsActive;
            _RefurbishRequiredDate_ORIG = _RefurbishRequiredDate;
            _RefurbishRequiredByWorkerId_ORIG = _RefurbishRequiredByWorkerId;
            _RefurbishVendorId_ORIG = _RefurbishVendorId;
            _DepartureDate_ORIG = _DepartureDate;
            _EstimatedArrivalDate_ORIG = _EstimatedArrivalDate;
            _ArrivalDate_ORIG = _ArrivalDate;
            _PartLifeStateId_ORIG = _PartLifeStateId;
            _PartNameOldLadleTrack_ORIG = _PartNameOldLadleTrack;
        }
        }
      }
        // The result is null when nothing was flagged, and otherwise whatever ExecuteInsert
        // returned.
        return ir;
    }

    /// <summary>
    /// Insert the Part record using the assigned sqlObject
    /// </summary>
    public CommonLibrary.Database.InsertResults Insert()
    {
            CommonLibrary.Database.InsertResults ir = null;
            // Uses the attached Database and throws a plain Exception when none was set.
            if (mySQLObject != null)
      {
                ir = this.Insert(mySQLObject);
      }
      else
      {
        throw new Exception("SQLObject is null");
      }
      return ir;
    }

    /// <summary>
    /// Create the Update SQL statement
    /// </summary>
    public String CreateUpdate()
    {
      // Emits a SET entry for every flagged column, even one whose value equals its baseline, and
      // targets the row by its loaded key.
      string s = "";
      string sComma = "";
      string sName = "";

      if (dirty == true)
      {
        // dirty is cleared here, and each flagged column below sets it again. After the block it
        // is true only if at least one SET entry was written, which is what the check at the end
        // relies on. The method changes dirty even though it only builds text.
        dirty = false;

        s = "UPDATE Part SET ";

        if (PartIdDirty == true)
        {
          // This reassignment inside each flagged branch is what keeps dirty true when a column
          // was written.
          dirty = true; //mark as dirty because the Update cname be turned off after each field
                       sName = string.Format("{0}PartId = {1}", sComma, _PartId);
          sComma = ",";
                       s += sName;
        }

        if (PartNameDirty == true)
        {
          dirty = true; //mark as dirty because the Update cname be turned off after each field
                       // When the name still equals Constants.UNDEFINEDSTRING, the column is set
                       // to NULL. Otherwise the quoted text is written, with single quotes
                       // doubled.
                       if(_PartName == Constants.UNDEFINEDSTRING)
          { 

            sName = string.Format("{0}PartName = NULL", sComma, _PartName);
          }
          else
          { 

            string PartNameTemp = PartName;
            PartNameTemp = PartNameTemp?.Replace("'", "''");
            sName = PartNameTemp == null ? string.Format("{0}PartName = NULL", sComma) : string.Format("{0}PartName = '{1}'", sComma, PartNameTemp);
          }
          sComma = ",";
                       s += sName;
        }

        if (DescriptionDirty == true)
        {
          dirty = true; //mark as dirty because the Update cname be turned off after each field
                       // For the other string columns a null value writes NULL. Otherwise the text
                       // is quoted with single quotes doubled, and Replace is called only after
                       // the null test.
                       if(_Description == null)
          { 

            sName = string.Format("{0}Description = NULL", sComma, _Description);
          }
          else
          { 

            string DescriptionTemp = Description;
            DescriptionTemp = DescriptionTemp.Replace("'", "''");
            sName = string.Format("{0}Description = '{1}'", sComma, DescriptionTemp);
          }
          sComma = ",";
                       s += sName;
        }

        if (SkuDirty == true)
        {
          dirty = true; //mark as dirty because the Update cname be turned off after each field
                       if(_SKU == null)
          { 

            sName = string.Format("{0}SKU = NULL", sComma, _SKU);
          }
          else
          { 

            string SkuTemp = Sku;
            SkuTemp = SkuTemp.Replace("'", "''");
            sName = string.Format("{0}SKU = '{1}'", sComma, SkuTemp);
          }
          sComma = ",";
                       s += sName;
        }

        if (UnitDirty == true)
        {
          dirty = true; //mark as dirty because the Update cname be turned off after each field
                       if(_Unit == null)
          { 

            sName = string.Format("{0}Unit = NULL", sComma, _Unit);
          }
          else
          { 

            string UnitTemp = Unit;
            UnitTemp = UnitTemp.Replace("'", "''");
            sName = string.Format("{0}Unit = '{1}'", sComma, UnitTemp);
          }
          sComma = ",";
                       s += sName;
        }

        if (VendorIdDirty == true)
        {
          dirty = true; //mark as dirty because the Update cname be turned off after each field
                       if(!_VendorId.HasValue)
          { 

            sName = string.Format("{0}VendorId = NULL", sComma, _VendorId);
          }
          else
          { 

            sName = string.Format("{0}VendorId = {1}", sComma, _VendorId);
          }
          sComma = ",";
                       s += sName;
        }

        if (PartStateIdDirty == true)
        {
          dirty = true; //mark as dirty because the Update cname be turned off after each field
                       if(!_PartStateId.HasValue)
          { 

            sName = string.Format("{0}PartStateId = NULL", sComma, _PartStateId);
          }
          else
          { 

            sName = string.Format("{0}PartStateId = {1}", sComma, _PartStateId);
          }
          sComma = ",";
                       s += sName;
        }

        if (IsActiveDirty == true)
        {
          dirty = true; //mark as dirty because the Update cname be turned off after each field
                       sName = string.Format("{0}IsActive = {1}", sComma, (_IsActive == true ? 1 : 0));
          sComma = ",";
                       s += sName;
        }

        if (RefurbishRequiredDateDirty == true)
        {
          dirty = true; //mark as dirty because the Update cname be turned off after each field
                       if(!_RefurbishRequiredDate.HasValue)
          { 

            sName = string.Format("{0}RefurbishRequiredDate = NULL", sComma, _RefurbishRequiredDate);
          }
          else
          { 

            sName = string.Format("{0}RefurbishRequiredDate = '{1}'", sComma, _RefurbishRequiredDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
          }
          sComma = ",";
                       s += sName;
        }

        if (RefurbishRequiredByWorkerIdDirty == true)
        {
          dirty = true; //mark as dirty because the Update cname be turned off after each field
                       if(!_RefurbishRequiredByWorkerId.HasValue)
          { 

            sName = string.Format("{0}RefurbishRequiredByWorkerId = NULL", sComma, _RefurbishRequiredByWorkerId);
          }
          else
          { 

            sName = string.Format("{0}RefurbishRequiredByWorkerId = {1}", sComma, _RefurbishRequiredByWorkerId);
          }
          sComma = ",";
                       s += sName;
        }

        if (RefurbishVendorIdDirty == true)
        {
          dirty = true; //mark as dirty because the Update cname be turned off after each field
                       if(!_RefurbishVendorId.HasValue)
          { 

            sName = string.Format("{0}RefurbishVendorId = NULL", sComma, _RefurbishVendorId);
          }
          else
          { 

            sName = string.Format("{0}RefurbishVendorId = {1}", sComma, _RefurbishVendorId);
          }
          sComma = ",";
                       s += sName;
        }

        if (DepartureDateDirty == true)
        {
          dirty = true; //mark as dirty because the Update cname be turned off after each field
                       if(!_DepartureDate.HasValue)
          { 

            sName = string.Format("{0}DepartureDate = NULL", sComma, _DepartureDate);
          }
          else
          { 

            sName = string.Format("{0}DepartureDate = '{1}'", sComma, _DepartureDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
          }
          sComma = ",";
                       s += sName;
        }

        if (EstimatedArrivalDateDirty == true)
        {
          dirty = true; //mark as dirty because the Update cname be turned off after each field
                       if(!_EstimatedArrivalDate.HasValue)
          { 

            sName = string.Format("{0}EstimatedArrivalDate = NULL", sComma, _EstimatedArrivalDate);
          }
          else
          { 

            sName = string.Format("{0}EstimatedArrivalDate = '{1}'", sComma, _EstimatedArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
          }
          sComma = ",";
                       s += sName;
        }

        if (ArrivalDateDirty == true)
        {
          dirty = true; //mark as dirty because the Update cname be turned off after each field
                       if(!_ArrivalDate.HasValue)
          { 

            sName = string.Format("{0}ArrivalDate = NULL", sComma, _ArrivalDate);
          }
          else
          { 

            sName = string.Format("{0}ArrivalDate = '{1}'", sComma, _ArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
          }
          sComma = ",";
                       s += sName;
        }

        if (PartLifeStateIdDirty == true)
        {
          dirty = true; //mark as dirty because the Update cname be turned off after each field
                       sName = string.Format("{0}PartLifeStateId = {1}", sComma, _PartLifeStateId);
          sComma = ",";
                       s += sName;
        }

        if (PartNameOldLadleTrackDirty == true)
        {
          dirty = true; //mark as dirty because the Update cname be turned off after each field
                       if(_PartNameOldLadleTrack == null)
          { 

            sName = string.Format("{0}PartNameOldLadleTrack = NULL", sComma, _PartNameOldLadleTrack);
          }
          else
          { 

            string PartNameOldLadleTrackTemp = PartNameOldLadleTrack;
            PartNameOldLadleTrackTemp = PartNameOldLadleTrackTemp.Replace("'", "''");
            sName = string.Format("{0}PartNameOldLadleTrack = '{1}'", sComma, PartNameOldLadleTrackTemp);
          }
          sComma = ",";
                       s += sName;
        }

        s += " WHERE ";

          // The row is chosen by _PartId_ORIG unless it still holds Constants.UNDEFINEDINT, in
          // which case the current _PartId is used. Example: a Part loaded with PartId 7 whose
          // PartId is then set to 9, with no other edits, produces "UPDATE Part SET PartId = 9
          // WHERE PartId = 7".
          sName = string.Format("PartId = {0}", _PartId_ORIG != Constants.UNDEFINEDINT ? _PartId_ORIG : _PartId);

        s += sName;
      }

      // When no column was flagged, dirty was left false above and the partial text is discarded,
      // so callers receive an empty string.
      if (dirty == false)
      {
        s = "";
      }
      return s;
    }

    /// <summary>
    /// Update the Part record modified
    /// </summary>
    public bool Update(Database database)
    {
      bool op = true;
      // op starts as true, so when CreateUpdate returns an empty string the method reports success
      // without contacting the database.
      string s = CreateUpdate();

      if (s.Length > 0)
      {
                // The result of ExecuteUpdate is treated as a row count. Zero rows counts as
                // failure, which leaves every flag and baseline untouched so the same changes can
                // be sent again.
                op = database.ExecuteUpdate(s) > 0;
        if (op == true)
        { 
            dirty = false;
          PartIdDirty = false; 

          PartNameDirty = false; 

          DescriptionDirty = false; 

          SkuDirty = false; 

          UnitDirty = false; 

          VendorIdDirty = false; 

          PartStateIdDirty = false; 

          IsActiveDirty = false; 

          RefurbishRequiredDateDirty = false; 

          RefurbishRequiredByWorkerIdDirty = false; 

          RefurbishVendorIdDirty = false; 

          DepartureDateDirty = false; 

          EstimatedArrivalDateDirty = false; 

          ArrivalDateDirty = false; 

          PartLifeStateIdDirty = false; 

          PartNameOldLadleTrackDirty = false; 
          _PartId_ORIG = _PartId;
          _PartName_ORIG = _PartName;
          _Description_ORIG = _Description;
          _SKU_ORIG = _SKU;
          _Unit_ORIG = _Unit;
          _VendorId_ORIG = _VendorId;
          _PartStateId_ORIG = _PartStateId;
          _IsActive_ORIG = _IsActive;
          _RefurbishRequiredDate_ORIG = _RefurbishRequiredDate;
          _RefurbishRequiredByWorkerId_ORIG = _RefurbishRequiredByWorkerId;
          _RefurbishVendorId_ORIG = _RefurbishVendorId;
          _DepartureDate_ORIG = _DepartureDate;
          _EstimatedArrivalDate_ORIG = _EstimatedArrivalDate;
          _ArrivalDate_ORIG = _ArrivalDate;
          _PartLifeStateId_ORIG = _PartLifeStateId;
          _PartNameOldLadleTrack_ORIG = _PartNameOldLadleTrack;

        }
      }

      return op;
    }

    /// <summary>
    /// Update the Part using the assigned sqlObject
    /// </summary>
    public bool Update()
    {
      // Uses the attached Database and throws when none was set.
      bool op = false;
      
      if (mySQLObject != null)
      {
        op = this.Update(mySQLObject);
      }
      else
      {
        throw new Exception("SQLObject is null");
      }
      return op;
    }

    /// <summary>
    /// Update the changed fields in a Part where custom where clause is true
    /// </summary>
    public bool Update(Database database, string where)
    {
      // Chooses columns by comparing each current value with its _ORIG baseline instead of using
      // the flags. A column set back to its loaded value is not written, while an unflagged
      // difference would be. Neither the flags nor the baselines are changed afterwards, so
      // repeating the call sends the same SET list again.
      bool op = true;
      string s;
      string sComma = "";
      string sName = "";

      s = "UPDATE Part SET ";

      // Nullable values compare by value here, so null versus a number counts as a change. The
      // string columns use string equality.
      if (_PartId != _PartId_ORIG)
      {
        sName = string.Format("{0}PartId = {1}", sComma, _PartId);
        sComma = ",";
        s += sName;
      }

      if (_PartName != _PartName_ORIG)
      {
        string PartNameTemp = PartName;
        PartNameTemp = PartNameTemp?.Replace("'", "''");
        sName = PartNameTemp == null ? string.Format("{0}PartName = NULL", sComma) : string.Format("{0}PartName = '{1}'", sComma, PartNameTemp);
        sComma = ",";
        s += sName;
      }

      if (_Description != _Description_ORIG)
      {
        string DescriptionTemp = Description;
        DescriptionTemp = DescriptionTemp?.Replace("'", "''");
        sName = DescriptionTemp == null ? string.Format("{0}Description = NULL", sComma) : string.Format("{0}Description = '{1}'", sComma, DescriptionTemp);
        sComma = ",";
        s += sName;
      }

      if (_SKU != _SKU_ORIG)
      {
        string SkuTemp = Sku;
        SkuTemp = SkuTemp?.Replace("'", "''");
        sName = SkuTemp == null ? string.Format("{0}SKU = NULL", sComma) : string.Format("{0}SKU = '{1}'", sComma, SkuTemp);
        sComma = ",";
        s += sName;
      }

      if (_Unit != _Unit_ORIG)
      {
        string UnitTemp = Unit;
        UnitTemp = UnitTemp?.Replace("'", "''");
        sName = UnitTemp == null ? string.Format("{0}Unit = NULL", sComma) : string.Format("{0}Unit = '{1}'", sComma, UnitTemp);
        sComma = ",";
        s += sName;
      }

      if (_VendorId != _VendorId_ORIG)
      {
        sName = string.Format("{0}VendorId = {1}", sComma, _VendorId.HasValue ? _VendorId.ToString() : "NULL");
        sComma = ",";
        s += sName;
      }

      if (_PartStateId != _PartStateId_ORIG)
      {
        sName = string.Format("{0}PartStateId = {1}", sComma, _PartStateId.HasValue ? _PartStateId.ToString() : "NULL");
        sComma = ",";
        s += sName;
      }

      if (_IsActive != _IsActive_ORIG)
      {
        sName = string.Format("{0}IsActive = {1}", sComma, (_IsActive == true ? 1 : 0));
        sComma = ",";
        s += sName;
      }

      if (_RefurbishRequiredDate != _RefurbishRequiredDate_ORIG)
      {
        sName = _RefurbishRequiredDate.HasValue ? string.Format("{0}RefurbishRequiredDate = '{1}'", sComma, _RefurbishRequiredDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}RefurbishRequiredDate = NULL", sComma);
        sComma = ",";
        s += sName;
      }

      if (_RefurbishRequiredByWorkerId != _RefurbishRequiredByWorkerId_ORIG)
      {
        sName = string.Format("{0}RefurbishRequiredByWorkerId = {1}", sComma, _RefurbishRequiredByWorkerId.HasValue ? _RefurbishRequiredByWorkerId.ToString() : "NULL");
        sComma = ",";
        s += sName;
      }

      if (_RefurbishVendorId != _RefurbishVendorId_ORIG)
      {
        sName = string.Format("{0}RefurbishVendorId = {1}", sComma, _RefurbishVendorId.HasValue ? _RefurbishVendorId.ToString() : "NULL");
        sComma = ",";
        s += sName;
      }

      if (_DepartureDate != _DepartureDate_ORIG)
      {
        sName = _DepartureDate.HasValue ? string.Format("{0}DepartureDate = '{1}'", sComma, _DepartureDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}DepartureDate = NULL", sComma);
        sComma = ",";
        s += sName;
      }

      if (_EstimatedArrivalDate != _EstimatedArrivalDate_ORIG)
      {
        sName = _EstimatedArrivalDate.HasValue ? string.Format("{0}EstimatedArrivalDate = '{1}'", sComma, _EstimatedArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}EstimatedArrivalDate = NULL", sComma);
        sComma = ",";
        s += sName;
      }

      if (_ArrivalDate != _ArrivalDate_ORIG)
      {
        sName = _ArrivalDate.HasValue ? string.Format("{0}ArrivalDate = '{1}'", sComma, _ArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}ArrivalDate = NULL", sComma);
        sComma = ",";
        s += sName;
      }

      if (_PartLifeStateId != _PartLifeStateId_ORIG)
      {
        sName = string.Format("{0}PartLifeStateId = {1}", sComma, _PartLifeStateId);
        sComma = ",";
        s += sName;
      }

      if (_PartNameOldLadleTrack != _PartNameOldLadleTrack_ORIG)
      {
        string PartNameOldLadleTrackTemp = PartNameOldLadleTrack;
        PartNameOldLadleTrackTemp = PartNameOldLadleTrackTemp?.Replace("'", "''");
        sName = PartNameOldLadleTrackTemp == null ? string.Format("{0}PartNameOldLadleTrack = NULL", sComma) : string.Format("{0}PartNameOldLadleTrack = '{1}'", sComma, PartNameOldLadleTrackTemp);
        sComma = ",";
        s += sName;
      }

      // Adds the WHERE keyword unless the caller already wrote it. Example: "PartLifeStateId = 2"
      // gives "UPDATE Part SET ... WHERE PartLifeStateId = 2", while "WHERE PartLifeStateId = 2"
      // is appended after a single space. With a blank where, only a space is added, so the
      // statement has no condition and applies to every row in Part.
      s += (string.IsNullOrWhiteSpace(where) || where.TrimStart().StartsWith("WHERE", StringComparison.OrdinalIgnoreCase)) ? " " : " WHERE ";
      s +=  where;

      // Executes only when at least one column differs. Otherwise it returns true without running
      // the statement.
      if (sComma.Length > 0)
        op = (database.ExecuteUpdate(s) > 0);
      return op;

    }

    /// <summary>
    /// Check for record existence then Insert or Update the Part record
    /// </summary>
    public CommonLibrary.Database.InsertResults InsertOrUpdate(Database database)
    {
            CommonLibrary.Database.InsertResults ir = null;
            bool recordNotFound = true;

            //Check for record existence
            string s;
      // Counts rows with the current PartId, not _PartId_ORIG, to decide between INSERT and
      // UPDATE. The nested string.Format receives a string with no placeholders, so it returns
      // that text unchanged.
      s = string.Format("SELECT COUNT(*) FROM Part ");      
      s += " WHERE ";
      s += string.Format(string.Format("PartId = {0} ", PartId));      

      DataTable dt  = database.ExecuteSelect(s);
            if (dt.Rows.Count > 0)
      {
        // The first cell holds the COUNT(*) result. If the query returns no rows, recordNotFound
        // stays true and an insert is attempted.
        recordNotFound = (Convert.ToInt32(dt.Rows[0][0]) == 0);
      }

      //if record exists then create Update statement 
      if (recordNotFound == true)
      {
                //otherwise create insert statement
                ir = Insert(database);
                // After a successful insert, Insert(database) has already refreshed the baselines.
                // When the result reports a valid identity, its Identity32 value then replaces
                // PartId and its baseline, so later updates and deletes target the new row.
                if (ir != null && ir.IdentityValid())
                {
                    _PartId = (Int32)ir.Identity32;
                    _PartId_ORIG = _PartId;
                }

        if (ir != null)
        {
            if (ir.RowCount > 0)
            {
                dirty = false;
            }
        }
      }
      else
      {
        // The update result is wrapped in an InsertResults with row count 1 for success or 0 for
        // failure, so both paths return the same type. Update returns true when nothing was
        // flagged, so an unchanged existing record still reports 1.
        if (Update(database) == true)
                {
                    ir = new InsertResults(1, null);
                    dirty = false;
                }
                else
                {
                    ir = new InsertResults(0, null);
                }

      }
            return ir;
    }

    /// <summary>
    /// Check for record existence then Insert or Update the Part record
    /// </summary>
    public CommonLibrary.Database.InsertResults InsertOrUpdate()
    {
            // Uses the attached Database and throws when none was set.
            CommonLibrary.Database.InsertResults ir = null;
            if (mySQLObject != null)
      {
                ir = InsertOrUpdate(mySQLObject);
      }
      else
      {
        throw new Exception("SQLObject is null");
      }
      return ir;
    }

    /// <summary>
    /// Create the Delete SQL statement
    /// </summary>
    public String CreateDelete()
    {
      // Targets the row by _PartId_ORIG unless it is Constants.UNDEFINEDINT, the same rule
      // CreateUpdate uses, so an edited PartId still deletes the loaded row.
      string s = "DELETE FROM Part ";
      string sName = "";
      s += " WHERE ";
          sName = string.Format("PartId = {0}", _PartId_ORIG != Constants.UNDEFINEDINT ? _PartId_ORIG : _PartId);
      s += sName;

      return s;
    }

    /// <summary>
    /// Delete the Part record
    /// </summary>
    public bool Delete(Database database)
    {
      // Returns true only when ExecuteDelete reports at least one removed row. The object's
      // fields, flags and markForDelete are left as they were.
      bool op = true;
      string s = CreateDelete();

      if (s.Length > 0)
        op = (database.ExecuteDelete(s) > 0);      
      return op;
    }

    /// <summary>
    /// Delete the Part using the assigned sqlObject
    /// </summary>
    public bool Delete()
    {
      bool op = false;      
      if (mySQLObject != null)
      {
        op = this.Delete(mySQLObject);
      }
      else
      {
        throw new Exception("SQLObject is null");
      }
      return op;
    }

    /// <summary>
    /// Delete the Part records where custom where clause is true
    /// </summary>
    public static bool Delete(Database database, string where)
    {
      // The where text is placed after a fixed WHERE keyword, so callers pass only the condition.
      // Example: "IsActive = 0" gives "DELETE FROM Part WHERE IsActive = 0". The result is true
      // when one or more rows were removed.
      bool op = true;
      string s;

      s = string.Format("DELETE FROM Part WHERE {0}", where);

      if (s.Length > 0)
        op = ( database.ExecuteDelete(s) > 0);
      return op;

    }

    /// <summary>
    /// Delete using the assigned sqlObject
    /// </summary>
    public bool Delete(string where)
    {
      // Forwards to the static overload using the attached Database, and throws when none was set.
      bool op = false;
      if (mySQLObject != null)
      {
        op = Delete(mySQLObject, where);
      }
      else
      {
        throw new Exception("SQLObject is null");
      }
      return op;
    }
  }

}
