/*
 * Maps rows of the Part table to objects and writes their changes back as SQL text. Each column
 * has a current field, an _ORIG copy holding the value from the last load or successful save, and
 * a per-column flag that its property setter raises. Objects are built from a DataRow, with
 * ResolveColumns and GetAlias finding the row's column names, or copied from another Part.
 * CreateInsert and CreateUpdate turn the flags into statements. Insert and Update run those
 * statements through the attached or passed Database and, on success, clear the flags and copy the
 * current values into the _ORIG fields, which ResetRecord restores from.
 */
using System.Data;
using System.Globalization;
using CommonLibrary;

namespace SYTENEX.REF.Models
{
    /// <summary>
    /// Column values live in private fields behind properties. No constructor raises a flag, so a
    /// freshly loaded or copied object yields an empty INSERT and no UPDATE until a property is
    /// set.
    /// </summary>
    public class Part
    {
        #region Members

        /// <summary>
        /// Every property setter sets this flag. It is cleared by a successful Insert or Update, by
        /// InsertOrUpdate, by ResetRecord, and by CreateUpdate when no column flag is set.
        /// CreateUpdate checks it before it looks at any per-column flag.
        /// </summary>
        private bool dirty = false;
        /// <summary>
        /// Exposed through MarkForDelete and reset to false by ResetRecord.
        /// </summary>
        private bool markForDelete = false;
        /// <summary>
        /// The database used by the parameterless Insert, Update, InsertOrUpdate and Delete
        /// overloads, which throw when it is null. The database constructors set it, the copy
        /// constructor copies it, and SelectOne, SelectMax and SelectMany set it on every object
        /// they return.
        /// </summary>
        private CommonLibrary.Database.Database mySQLObject = null;

        /// <summary>
        /// The order here drives ResolveColumns, which looks for these sixteen names as one
        /// consecutive run of columns in the source table, so reordering or adding an entry changes
        /// which row columns are matched. The same strings are the keys of the alias dictionary
        /// that the DataRow constructors read.
        /// </summary>
        private string[] ColumnNames = new string[] { "PartId", "PartName", "Description", "SKU", "Unit", "VendorId", "PartStateId", "IsActive", "RefurbishRequiredDate", "RefurbishRequiredByWorkerId", "RefurbishVendorId", "DepartureDate", "EstimatedArrivalDate", "ArrivalDate", "PartLifeStateId", "PartNameOldLadleTrack" };

        #region PartId
        /// <summary>
        /// Starts at the library's undefined-int marker. CreateUpdate and CreateDelete put
        /// _PartId_ORIG in the WHERE clause unless it still holds that marker; in that case they
        /// fall back to the current _PartId.
        /// </summary>
        private int _PartId = CommonLibrary.Constants.UNDEFINEDINT;
        private int _PartId_ORIG = CommonLibrary.Constants.UNDEFINEDINT;
        /// <summary>
        /// Each column keeps three fields: the current value, the _ORIG value from the last load or
        /// successful save, and a flag telling CreateInsert and CreateUpdate to include the column.
        /// </summary>
        private bool PartIdDirty = false;
        #endregion


        #region PartName
        /// <summary>
        /// Matches the 50 passed to Left in the PartName setter. The setter uses the literal rather
        /// than this field, so changing one does not change the other.
        /// </summary>
        public static readonly int PartNameMaxLength = 50;

        /// <summary>
        /// PartName starts at the library's undefined-string marker, which CreateUpdate writes as
        /// NULL; the other string columns start as null.
        /// </summary>
        private string _PartName = CommonLibrary.Constants.UNDEFINEDSTRING;
        private string _PartName_ORIG = CommonLibrary.Constants.UNDEFINEDSTRING;
        private bool PartNameDirty = false;
        #endregion


        #region Description
        /// <summary>
        /// Holds -1, the same number the Description setter passes to Left.
        /// </summary>
        public static readonly int DescriptionMaxLength = -1;

        private string _Description;
        private string _Description_ORIG;
        private bool DescriptionDirty = false;
        #endregion


        #region SKU
        public static readonly int SkuMaxLength = 50;

        private string _SKU;
        private string _SKU_ORIG;
        private bool SkuDirty = false;
        #endregion


        #region Unit
        public static readonly int UnitMaxLength = 50;

        private string _Unit;
        private string _Unit_ORIG;
        private bool UnitDirty = false;
        #endregion


        #region VendorId
        /// <summary>
        /// Nullable columns start as null and hold null for a database NULL when read with
        /// Field&lt;int?&gt;.
        /// </summary>
        private int? _VendorId;
        private int? _VendorId_ORIG;
        private bool VendorIdDirty = false;
        #endregion


        #region PartStateId
        private int? _PartStateId;
        private int? _PartStateId_ORIG;
        private bool PartStateIdDirty = false;
        #endregion


        #region IsActive
        /// <summary>
        /// Not nullable: the DataRow constructors read it with Field&lt;bool&gt;, and every SQL
        /// builder writes it as 1 or 0.
        /// </summary>
        private bool _IsActive;
        private bool _IsActive_ORIG;
        private bool IsActiveDirty = false;
        #endregion


        #region RefurbishRequiredDate
        /// <summary>
        /// Every SQL builder writes nullable dates in the invariant yyyy-MM-ddTHH:mm:ss.fff form
        /// inside single quotes, or as null when the value is empty.
        /// </summary>
        private DateTime? _RefurbishRequiredDate;
        private DateTime? _RefurbishRequiredDate_ORIG;
        private bool RefurbishRequiredDateDirty = false;
        #endregion


        #region RefurbishRequiredByWorkerId
        private int? _RefurbishRequiredByWorkerId;
        private int? _RefurbishRequiredByWorkerId_ORIG;
        private bool RefurbishRequiredByWorkerIdDirty = false;
        #endregion


        #region RefurbishVendorId
        private int? _RefurbishVendorId;
        private int? _RefurbishVendorId_ORIG;
        private bool RefurbishVendorIdDirty = false;
        #endregion


        #region DepartureDate
        private DateTime? _DepartureDate;
        private DateTime? _DepartureDate_ORIG;
        private bool DepartureDateDirty = false;
        #endregion


        #region EstimatedArrivalDate
        private DateTime? _EstimatedArrivalDate;
        private DateTime? _EstimatedArrivalDate_ORIG;
        private bool EstimatedArrivalDateDirty = false;
        #endregion


        #region ArrivalDate
        private DateTime? _ArrivalDate;
        private DateTime? _ArrivalDate_ORIG;
        private bool ArrivalDateDirty = false;
        #endregion


        #region PartLifeStateId
        /// <summary>
        /// Not nullable, like PartId, and starts at the undefined-int marker. The DataRow
        /// constructors read it with Field&lt;int&gt;, which cannot convert a database null, unlike
        /// the int? columns.
        /// </summary>
        private int _PartLifeStateId = CommonLibrary.Constants.UNDEFINEDINT;
        private int _PartLifeStateId_ORIG = CommonLibrary.Constants.UNDEFINEDINT;
        private bool PartLifeStateIdDirty = false;
        #endregion


        #region PartNameOldLadleTrack
        public static readonly int PartNameOldLadleTrackMaxLength = 50;

        private string _PartNameOldLadleTrack;
        private string _PartNameOldLadleTrack_ORIG;
        private bool PartNameOldLadleTrackDirty = false;
        #endregion

        #endregion Members

        #region Properties

        /// <summary>
        /// Read-only outside the class. Only the setters, CreateUpdate, Insert, Update,
        /// InsertOrUpdate and ResetRecord change the field behind it.
        /// </summary>
        public bool Dirty { get { return dirty; } }

        /// <summary>
        /// A plain get and set with no tracking; ResetRecord is the only method here that writes
        /// the field.
        /// </summary>
        public bool MarkForDelete
        {
            get { return markForDelete; }
            set { markForDelete = value; }
        }

        #region PartId
        /// <summary>
        /// Setting PartId raises its flag, so CreateInsert names PartId in its column list.
        /// CreateUpdate writes the new id in SET while it still finds the row by _PartId_ORIG.
        /// </summary>
        public int PartId
        {
            get { return _PartId; }
            set
            {
                _PartId = value;
                dirty = true;
                PartIdDirty = true;
            }
        }
        #endregion


        #region PartName
        /// <summary>
        /// Every setter follows this pattern: store the value, then set the object-wide dirty flag
        /// and the column's own flag. String setters pass the value through Left with the column's
        /// length. Setting the same value again still marks the column dirty.
        /// </summary>
        public string PartName
        {
            get { return _PartName; }
            set
            {
                _PartName = value.Left(50);
                dirty = true;
                PartNameDirty = true;
            }
        }
        #endregion


        #region Description
        public string Description
        {
            get { return _Description; }
            set
            {
                _Description = value.Left(-1);
                dirty = true;
                DescriptionDirty = true;
            }
        }
        #endregion


        #region SKU
        /// <summary>
        /// The property is named Sku, while the fields and the column use SKU; the column name is
        /// the one used in SQL text and in ColumnNames.
        /// </summary>
        public string Sku
        {
            get { return _SKU; }
            set
            {
                _SKU = value.Left(50);
                dirty = true;
                SkuDirty = true;
            }
        }
        #endregion


        #region Unit
        public string Unit
        {
            get { return _Unit; }
            set
            {
                _Unit = value.Left(50);
                dirty = true;
                UnitDirty = true;
            }
        }
        #endregion


        #region VendorId
        public int? VendorId
        {
            get { return _VendorId; }
            set
            {
                _VendorId = value;
                dirty = true;
                VendorIdDirty = true;
            }
        }
        #endregion


        #region PartStateId
        public int? PartStateId
        {
            get { return _PartStateId; }
            set
            {
                _PartStateId = value;
                dirty = true;
                PartStateIdDirty = true;
            }
        }
        #endregion


        #region IsActive
        /// <summary>
        /// Setting IsActive to its current value still raises the flag, so CreateUpdate sends
        /// IsActive again. Update(database, where) compares against _IsActive_ORIG instead and
        /// would leave the column out.
        /// </summary>
        public bool IsActive
        {
            get { return _IsActive; }
            set
            {
                _IsActive = value;
                dirty = true;
                IsActiveDirty = true;
            }
        }
        #endregion


        #region RefurbishRequiredDate
        public DateTime? RefurbishRequiredDate
        {
            get { return _RefurbishRequiredDate; }
            set
            {
                _RefurbishRequiredDate = value;
                dirty = true;
                RefurbishRequiredDateDirty = true;
            }
        }
        #endregion


        #region RefurbishRequiredByWorkerId
        public int? RefurbishRequiredByWorkerId
        {
            get { return _RefurbishRequiredByWorkerId; }
            set
            {
                _RefurbishRequiredByWorkerId = value;
                dirty = true;
                RefurbishRequiredByWorkerIdDirty = true;
            }
        }
        #endregion


        #region RefurbishVendorId
        public int? RefurbishVendorId
        {
            get { return _RefurbishVendorId; }
            set
            {
                _RefurbishVendorId = value;
                dirty = true;
                RefurbishVendorIdDirty = true;
            }
        }
        #endregion


        #region DepartureDate
        public DateTime? DepartureDate
        {
            get { return _DepartureDate; }
            set
            {
                _DepartureDate = value;
                dirty = true;
                DepartureDateDirty = true;
            }
        }
        #endregion


        #region EstimatedArrivalDate
        public DateTime? EstimatedArrivalDate
        {
            get { return _EstimatedArrivalDate; }
            set
            {
                _EstimatedArrivalDate = value;
                dirty = true;
                EstimatedArrivalDateDirty = true;
            }
        }
        #endregion


        #region ArrivalDate
        public DateTime? ArrivalDate
        {
            get { return _ArrivalDate; }
            set
            {
                _ArrivalDate = value;
                dirty = true;
                ArrivalDateDirty = true;
            }
        }
        #endregion


        #region PartLifeStateId
        public int PartLifeStateId
        {
            get { return _PartLifeStateId; }
            set
            {
                _PartLifeStateId = value;
                dirty = true;
                PartLifeStateIdDirty = true;
            }
        }
        #endregion


        #region PartNameOldLadleTrack
        public string PartNameOldLadleTrack
        {
            get { return _PartNameOldLadleTrack; }
            set
            {
                _PartNameOldLadleTrack = value.Left(50);
                dirty = true;
                PartNameOldLadleTrackDirty = true;
            }
        }
        #endregion

        #endregion Properties

        /// <summary>
        /// Discards unsaved edits: each current field takes back its _ORIG value, every flag is
        /// cleared, and MarkForDelete returns to false. After a successful Insert or Update the
        /// _ORIG fields equal the saved values, so a reset then changes nothing. On an object built
        /// with the parameterless or database-only constructor, a reset restores the field initial
        /// values.
        /// </summary>
        public void ResetRecord()
        {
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
            dirty = false;
            markForDelete = false;
        }

        //
        // Loop over all of the columns matching up the parameter alias to the current
        //   table column.  The .Net provider will blowup if the ordinal fields are
        //   not in order so we need to loop through the columns to check for a change
        //   in the number and/or order of the fields.
        //
        public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
        {
            string strColumnName = "";
            // Filled either by the scan or by the fallback. The scan clears it on every broken
            // run, so only one complete run of sixteen entries can survive.
            Dictionary<string, string> columnAliasEntries = new Dictionary<string, string>();
            // The scan runs only when the table has more columns than the sixteen names, as with a
            // joined query. With sixteen or fewer columns, control goes straight to the one-to-one
            // mapping below.
            if (sourceRow.Table.Columns.Count > ColumnNames.Count())
            {
                // colIdx indexes the table's columns and schIdx the expected names; both start at
                // the first position.
                int colIdx = 0;
                int colCount = sourceRow.Table.Columns.Count;
                int schIdx = 0;
                int schCount = ColumnNames.Count();
                // Walks table columns and expected names in step, looking for sixteen consecutive
                // table columns whose names begin with the expected names in order. Example: for
                // columns Qty, PartId, PartName, …, PartNameOldLadleTrack, Extra, the match starts
                // at index 1, and the loop stops once schIdx reaches sixteen.
                while ((colIdx < colCount) && (schIdx < schCount))
                {
                    strColumnName = GetAlias(aliases, ColumnNames[schIdx]);
                    // The test is StartsWith, not equality, so a table column named PartId1 also
                    // matches PartId. The comparison is case-sensitive and uses the alias when one
                    // is given for that name.
                    if (sourceRow.Table.Columns[colIdx].ColumnName.StartsWith(strColumnName))
                    {
                        // The key is the name from ColumnNames and the value is the actual table
                        // column name, so PartId can map to a column named PartId1.
                        columnAliasEntries.Add(ColumnNames[schIdx], sourceRow.Table.Columns[colIdx].ColumnName);
                        colIdx++;
                        schIdx++;
                    }
                    else
                    {
                        // On a mismatch the partial run is dropped. colIdx advances only when the
                        // mismatch was on the first expected name; otherwise the same column is
                        // tried again as the start of a new run. So a run broken at PartName can
                        // restart at that column if its name begins with PartId.
                        if (schIdx == 0) colIdx++;
                        schIdx = 0;
                        columnAliasEntries.Clear();
                    }
                }
                // If the table ran out before all sixteen names matched, the partial run is
                // discarded, which sends control to the fallback below.
                if (schIdx != ColumnNames.Count())
                {
                    columnAliasEntries.Clear();
                }
            }

            // Fallback for narrow tables or a failed scan: each name maps to its alias from
            // GetAlias, or to itself. Either way the result holds all sixteen keys, so the
            // constructors' TryGetValue calls always find a name, though that name may not exist
            // in the table.
            if (columnAliasEntries.Count == 0)
            {
                foreach (string columnName in ColumnNames)
                {
                    columnAliasEntries.Add(columnName, GetAlias(aliases, columnName));
                }
            }

            // Keys are the names in ColumnNames; values are the table column names to read.
            return columnAliasEntries;
        }

        // Looks for the name in the column alias parameter, returns the aliased value.
        public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
        {
            // A null aliases array leaves the name unchanged. Otherwise the first tuple whose
            // Item1 equals the name exactly (ordinal and case-sensitive) supplies the result from
            // its Item2, and with no match the name comes back as given. Example:
            // [("PartName","P_Name")] turns PartName into P_Name and leaves SKU as SKU.
            if (aliases != null)
            {
                // When nothing matches, Array.Find returns null for this reference type, and the
                // next line then keeps columnName.
                Tuple<string, string>? tempTuple = Array.Find(aliases, x => x.Item1 == columnName);
                columnName = (tempTuple != null) ? tempTuple.Item2 : columnName;
            }

            return columnName;
        }

        #region Constructors

        /// <summary>
        /// Leaves every field at its initializer and mySQLObject null, so the parameterless Insert,
        /// Update, InsertOrUpdate and Delete overloads throw; call the overloads that take a
        /// Database instead.
        /// </summary>
        public Part()
        {
        }

        /// <summary>
        /// Attaches the database for the parameterless overloads. All column fields keep their
        /// initial values and no flag is set.
        /// </summary>
        public Part(CommonLibrary.Database.Database database)
        {
            mySQLObject = database;
        }

        /// <summary>
        /// Copies every column through the source's public getters into both the current and the
        /// _ORIG fields, without touching flags. The copy is therefore clean even when the source
        /// had unsaved edits: the source's current values become the copy's baseline. The copy
        /// shares the source's database reference.
        /// </summary>
        public Part(Part source)
        {

            _PartId = source.PartId;
            _PartId_ORIG = _PartId;

            _PartName = source.PartName;
            _PartName_ORIG = _PartName;

            _Description = source.Description;
            _Description_ORIG = _Description;

            _SKU = source.Sku;
            _SKU_ORIG = _SKU;

            _Unit = source.Unit;
            _Unit_ORIG = _Unit;

            _VendorId = source.VendorId;
            _VendorId_ORIG = _VendorId;

            _PartStateId = source.PartStateId;
            _PartStateId_ORIG = _PartStateId;

            _IsActive = source.IsActive;
            _IsActive_ORIG = _IsActive;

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

            _PartNameOldLadleTrack = source.PartNameOldLadleTrack;
            _PartNameOldLadleTrack_ORIG = _PartNameOldLadleTrack;

            mySQLObject = source.mySQLObject;
        }

        /// <summary>
        /// Reads one row without attaching a database; SelectOne, SelectMax and SelectMany set
        /// mySQLObject afterwards. aliases lets a caller read renamed columns, for example
        /// ("PartId","P_PartId") for a query that returned PartId under another name.
        /// </summary>
        public Part(DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            // Each TryGetValue below overwrites this with the table column name for the next
            // field.
            string ColumnName = "";
            // Maps each name in ColumnNames to the table column to read, using the consecutive-run
            // scan for wide tables and the alias mapping otherwise.
            Dictionary<string, string> columnAliases = ResolveColumns(sourceRow, aliases);
            if (columnAliases != null)
            {
                //PartId:
                columnAliases.TryGetValue("PartId", out ColumnName);
                // The DataColumnCollection string indexer yields null for an unknown name, so a
                // column missing from the row leaves the field at its initializer.
                if (sourceRow.Table.Columns[ColumnName] != null)
                {
                    // Field<int> cannot convert a database null, so this column must hold a value
                    // when present. The nullable columns below use Field<int?> and
                    // Field<DateTime?>.
                    _PartId = sourceRow.Field<int>(ColumnName);
                }

                // The _ORIG copy is taken even when the column was missing, so current and
                // original stay equal, and ResetRecord and Update(database, where) see no change
                // for that column.
                _PartId_ORIG = _PartId;
                //PartName:
                columnAliases.TryGetValue("PartName", out ColumnName);
                // Strings are stored exactly as read; the setters' Left call is not applied on
                // this path.
                if (sourceRow.Table.Columns[ColumnName] != null)
                {
                    _PartName = sourceRow.Field<string>(ColumnName);
                }

                _PartName_ORIG = _PartName;
                //Description:
                columnAliases.TryGetValue("Description", out ColumnName);
                if (sourceRow.Table.Columns[ColumnName] != null)
                {
                    _Description = sourceRow.Field<string>(ColumnName);
                }

                _Description_ORIG = _Description;
                //SKU:
                columnAliases.TryGetValue("SKU", out ColumnName);
                if (sourceRow.Table.Columns[ColumnName] != null)
                {
                    _SKU = sourceRow.Field<string>(ColumnName);
                }

                _SKU_ORIG = _SKU;
                //Unit:
                columnAliases.TryGetValue("Unit", out ColumnName);
                if (sourceRow.Table.Columns[ColumnName] != null)
                {
                    _Unit = sourceRow.Field<string>(ColumnName);
                }

                _Unit_ORIG = _Unit;
                //VendorId:
                columnAliases.TryGetValue("VendorId", out ColumnName);
                if (sourceRow.Table.Columns[ColumnName] != null)
                {
                    _VendorId = sourceRow.Field<int?>(ColumnName);
                }

                _VendorId_ORIG = _VendorId;
                //PartStateId:
                columnAliases.TryGetValue("PartStateId", out ColumnName);
                if (sourceRow.Table.Columns[ColumnName] != null)
                {
                    _PartStateId = sourceRow.Field<int?>(ColumnName);
                }

                _PartStateId_ORIG = _PartStateId;
                //IsActive:
                columnAliases.TryGetValue("IsActive", out ColumnName);
                if (sourceRow.Table.Columns[ColumnName] != null)
                {
                    _IsActive = sourceRow.Field<bool>(ColumnName);
                }

                _IsActive_ORIG = _IsActive;
                //RefurbishRequiredDate:
                columnAliases.TryGetValue("RefurbishRequiredDate", out ColumnName);
                if (sourceRow.Table.Columns[ColumnName] != null)
                {
                    _RefurbishRequiredDate = sourceRow.Field<DateTime?>(ColumnName);
                }

                _RefurbishRequiredDate_ORIG = _RefurbishRequiredDate;
                //RefurbishRequiredByWorkerId:
                columnAliases.TryGetValue("RefurbishRequiredByWorkerId", out ColumnName);
                if (sourceRow.Table.Columns[ColumnName] != null)
                {
                    _RefurbishRequiredByWorkerId = sourceRow.Field<int?>(ColumnName);
                }

                _RefurbishRequiredByWorkerId_ORIG = _RefurbishRequiredByWorkerId;
                //RefurbishVendorId:
                columnAliases.TryGetValue("RefurbishVendorId", out ColumnName);
                if (sourceRow.Table.Columns[ColumnName] != null)
                {
                    _RefurbishVendorId = sourceRow.Field<int?>(ColumnName);
                }

                _RefurbishVendorId_ORIG = _RefurbishVendorId;
                //DepartureDate:
                columnAliases.TryGetValue("DepartureDate", out ColumnName);
                if (sourceRow.Table.Columns[ColumnName] != null)
                {
                    _DepartureDate = sourceRow.Field<DateTime?>(ColumnName);
                }

                _DepartureDate_ORIG = _DepartureDate;
                //EstimatedArrivalDate:
                columnAliases.TryGetValue("EstimatedArrivalDate", out ColumnName);
                if (sourceRow.Table.Columns[ColumnName] != null)
                {
                    _EstimatedArrivalDate = sourceRow.Field<DateTime?>(ColumnName);
                }

                _EstimatedArrivalDate_ORIG = _EstimatedArrivalDate;
                //ArrivalDate:
                columnAliases.TryGetValue("ArrivalDate", out ColumnName);
                if (sourceRow.Table.Columns[ColumnName] != null)
                {
                    _ArrivalDate = sourceRow.Field<DateTime?>(ColumnName);
                }

                _ArrivalDate_ORIG = _ArrivalDate;
                //PartLifeStateId:
                columnAliases.TryGetValue("PartLifeStateId", out ColumnName);
                if (sourceRow.Table.Columns[ColumnName] != null)
                {
                    _PartLifeStateId = sourceRow.Field<int>(ColumnName);
                }

                _PartLifeStateId_ORIG = _PartLifeStateId;
                //PartNameOldLadleTrack:
                columnAliases.TryGetValue("PartNameOldLadleTrack", out ColumnName);
                if (sourceRow.Table.Columns[ColumnName] != null)
                {
                    _PartNameOldLadleTrack = sourceRow.Field<string>(ColumnName);
                }

                _PartNameOldLadleTrack_ORIG = _PartNameOldLadleTrack;
            }
        }

        /// <summary>
        /// Reads the row with the same logic as the DataRow constructor, and also attaches the
        /// given database so the parameterless overloads work without a further call.
        /// </summary>
        public Part(CommonLibrary.Database.Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            string ColumnName = "";
            Dictionary<string, string> columnAliases = ResolveColumns(sourceRow, aliases);
            if (columnAliases != null)
            {
                mySQLObject = database;

                //PartId:
                columnAliases.TryGetValue("PartId", out ColumnName);
                if (sourceRow.Table.Columns[ColumnName] != null)
                {
                    _PartId = sourceRow.Field<int>(ColumnName);
                }

                _PartId_ORIG = _PartId;
                //PartName:
                columnAliases.TryGetValue("PartName", out ColumnName);
                if (sourceRow.Table.Columns[ColumnName] != null)
                {
                    _PartName = sourceRow.Field<string>(ColumnName);
                }

                _PartName_ORIG = _PartName;
                //Description:
                columnAliases.TryGetValue("Description", out ColumnName);
                if (sourceRow.Table.Columns[ColumnName] != null)
                {
                    _Description = sourceRow.Field<string>(ColumnName);
                }

                _Description_ORIG = _Description;
                //SKU:
                columnAliases.TryGetValue("SKU", out ColumnName);
                if (sourceRow.Table.Columns[ColumnName] != null)
                {
                    _SKU = sourceRow.Field<string>(ColumnName);
                }

                _SKU_ORIG = _SKU;
                //Unit:
                columnAliases.TryGetValue("Unit", out ColumnName);
                if (sourceRow.Table.Columns[ColumnName] != null)
                {
                    _Unit = sourceRow.Field<string>(ColumnName);
                }

                _Unit_ORIG = _Unit;
                //VendorId:
                columnAliases.TryGetValue("VendorId", out ColumnName);
                if (sourceRow.Table.Columns[ColumnName] != null)
                {
                    _VendorId = sourceRow.Field<int?>(ColumnName);
                }

                _VendorId_ORIG = _VendorId;
                //PartStateId:
                columnAliases.TryGetValue("PartStateId", out ColumnName);
                if (sourceRow.Table.Columns[ColumnName] != null)
                {
                    _PartStateId = sourceRow.Field<int?>(ColumnName);
                }

                _PartStateId_ORIG = _PartStateId;
                //IsActive:
                columnAliases.TryGetValue("IsActive", out ColumnName);
                if (sourceRow.Table.Columns[ColumnName] != null)
                {
                    _IsActive = sourceRow.Field<bool>(ColumnName);
                }

                _IsActive_ORIG = _IsActive;
                //RefurbishRequiredDate:
                columnAliases.TryGetValue("RefurbishRequiredDate", out ColumnName);
                if (sourceRow.Table.Columns[ColumnName] != null)
                {
                    _RefurbishRequiredDate = sourceRow.Field<DateTime?>(ColumnName);
                }

                _RefurbishRequiredDate_ORIG = _RefurbishRequiredDate;
                //RefurbishRequiredByWorkerId:
                columnAliases.TryGetValue("RefurbishRequiredByWorkerId", out ColumnName);
                if (sourceRow.Table.Columns[ColumnName] != null)
                {
                    _RefurbishRequiredByWorkerId = sourceRow.Field<int?>(ColumnName);
                }

                _RefurbishRequiredByWorkerId_ORIG = _RefurbishRequiredByWorkerId;
                //RefurbishVendorId:
                columnAliases.TryGetValue("RefurbishVendorId", out ColumnName);
                if (sourceRow.Table.Columns[ColumnName] != null)
                {
                    _RefurbishVendorId = sourceRow.Field<int?>(ColumnName);
                }

                _RefurbishVendorId_ORIG = _RefurbishVendorId;
                //DepartureDate:
                columnAliases.TryGetValue("DepartureDate", out ColumnName);
                if (sourceRow.Table.Columns[ColumnName] != null)
                {
                    _DepartureDate = sourceRow.Field<DateTime?>(ColumnName);
                }

                _DepartureDate_ORIG = _DepartureDate;
                //EstimatedArrivalDate:
                columnAliases.TryGetValue("EstimatedArrivalDate", out ColumnName);
                if (sourceRow.Table.Columns[ColumnName] != null)
                {
                    _EstimatedArrivalDate = sourceRow.Field<DateTime?>(ColumnName);
                }

                _EstimatedArrivalDate_ORIG = _EstimatedArrivalDate;
                //ArrivalDate:
                columnAliases.TryGetValue("ArrivalDate", out ColumnName);
                if (sourceRow.Table.Columns[ColumnName] != null)
                {
                    _ArrivalDate = sourceRow.Field<DateTime?>(ColumnName);
                }

                _ArrivalDate_ORIG = _ArrivalDate;
                //PartLifeStateId:
                columnAliases.TryGetValue("PartLifeStateId", out ColumnName);
                if (sourceRow.Table.Columns[ColumnName] != null)
                {
                    _PartLifeStateId = sourceRow.Field<int>(ColumnName);
                }

                _PartLifeStateId_ORIG = _PartLifeStateId;
                //PartNameOldLadleTrack:
                columnAliases.TryGetValue("PartNameOldLadleTrack", out ColumnName);
                if (sourceRow.Table.Columns[ColumnName] != null)
                {
                    _PartNameOldLadleTrack = sourceRow.Field<string>(ColumnName);
                }

                _PartNameOldLadleTrack_ORIG = _PartNameOldLadleTrack;
            }
        }

        #endregion Constructors

        #region Select

        /// <summary>
        /// Formats PartId into the query text and returns the first row as a Part with the database
        /// attached, or null when no row has that id.
        /// </summary>
        public static Part SelectOne(CommonLibrary.Database.Database database, int PartId)
        {
            Part dataObject = null;
            string strSQL  = "SELECT * FROM Part WHERE ";
                   strSQL += string.Format("PartId = {0}", PartId);

            // Only the first row of the returned DataTable is read; any further rows are ignored.
            DataTable results = database.ExecuteSelect(strSQL);
            if (results.Rows.Count > 0)
            {
                // The row constructor is called without aliases, so the columns are matched by
                // their own names. ResolveColumns maps them one to one unless the result has more
                // than sixteen columns.
                dataObject = new Part(results.Rows[0]);
                dataObject.mySQLObject = database;
            }

            return dataObject;
        }



        /// <summary>
        /// Returns the row whose PartId equals the largest PartId in the table. It returns null
        /// when the table is empty, because MAX then yields NULL and the equality matches no row.
        /// </summary>
        public static Part SelectMax(CommonLibrary.Database.Database database)
        {
            Part dataObject = null;
            string strSQL  = "SELECT * FROM Part WHERE ";
                   // The subquery keeps the lookup in a single statement, so finding the largest
                   // id needs no second round trip.
                   strSQL += "PartId = (SELECT MAX(PartId) FROM Part) ";
            DataTable results = database.ExecuteSelect(strSQL);
            if (results.Rows.Count > 0)
            {
                dataObject = new Part(results.Rows[0]);
                dataObject.mySQLObject = database;
            }
            return dataObject;
        }

        /// <summary>
        /// where and orderBy are inserted as raw SQL text after WHERE and ORDER BY, so they must
        /// not repeat those keywords and must not be null, since their Length is read. A rowCount
        /// above zero adds TOP; zero or less returns every matching row. Example: where IsActive =
        /// 1, orderBy PartName and rowCount 10 give SELECT TOP 10 * FROM Part WHERE IsActive = 1
        /// ORDER BY PartName.
        /// </summary>
        public static List<Part> SelectMany(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            List<Part> dataObjectCollection = new List<Part>();
            string strSQL = "";

            // rowCount chooses between the TOP and plain forms, and where chooses between the
            // filtered and unfiltered forms, giving four combinations.
            if (rowCount > 0)
            {
                if (where.Length > 0)
                {
                    strSQL = string.Format("SELECT TOP {0} * FROM Part WHERE {1}", rowCount, where);
                }
                else
                {
                    strSQL = string.Format("SELECT TOP {0} * FROM Part", rowCount);
                }
            }
            else
            {
                if (where.Length > 0)
                {
                    strSQL = string.Format("SELECT * FROM Part WHERE {0}", where);
                }
                else
                {
                    strSQL = string.Format("SELECT * FROM Part");
                }
            }

            // ORDER BY is appended after whichever form was built, so it follows TOP and WHERE as
            // SQL requires.
            if (orderBy.Length > 0)
            {
                strSQL += string.Format(" ORDER BY {0}", orderBy);
            }

            DataTable results = database.ExecuteSelect(strSQL);
            foreach (DataRow dataRow in results.Rows)
            {
                // Each row becomes a clean object sharing the same database. An empty result gives
                // an empty list, not null.
                Part dataObject = new Part(dataRow);
                dataObject.mySQLObject = database;
                dataObjectCollection.Add(dataObject);
            }

            return dataObjectCollection;
        }
        /// <summary>
        /// Keys the result of SelectMany by PartId. ToDictionary throws if two returned rows share
        /// a PartId, and a Dictionary makes no promise to keep the ORDER BY sequence when
        /// enumerated.
        /// </summary>
        public static Dictionary<int, Part> SelectManyDictionary(CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            List<Part> dataObjectCollection = SelectMany(database, where, orderBy, rowCount);
            return dataObjectCollection.ToDictionary(dataObject => dataObject.PartId, dataObject => dataObject);
        }
        #endregion Select

        #region Insert

        /// <summary>
        /// Builds an INSERT that names only the columns whose flags are set, with the values in the
        /// same order, so unset columns are left out of the statement. Strings have single quotes
        /// doubled and are quoted, null values are written as null, IsActive becomes 1 or 0, and
        /// dates use the invariant yyyy-MM-ddTHH:mm:ss.fff form. Example: after VendorId = 12 and
        /// IsActive = true the text is INSERT INTO Part(VendorId,IsActive) VALUES (12,1).
        /// </summary>
        public string CreateInsert()
        {
            string strColumns = "INSERT INTO Part";
            string strColumnNames = "(";
            string strColumnValues = " VALUES (";
            // Empty until the first flagged column is written. It also serves as the did-anything
            // marker checked in the return.
            string strDelimiter = "";
            // PartId is written only when it was set explicitly; leaving it unset omits it from
            // the INSERT. InsertOrUpdate then reads an identity back from the results when one is
            // valid.
            if (PartIdDirty)
            {
                strColumnNames += string.Format("{0}PartId", strDelimiter);
                strColumnValues += string.Format("{0}{1}", strDelimiter, _PartId);
                strDelimiter = ",";
            }
            if (PartNameDirty)
            {
                strColumnNames += string.Format("{0}PartName", strDelimiter);
                string tempPartName = PartName;
                // Doubling each single quote keeps the text inside its literal: a value of a'b is
                // written as 'a''b'.
                tempPartName = tempPartName.Replace("'", "''");
                strColumnValues += string.Format("{0}'{1}'", strDelimiter, tempPartName);
                strDelimiter = ",";
            }
            if (DescriptionDirty)
            {
                strColumnNames += string.Format("{0}Description", strDelimiter);
                string tempDescription = Description;
                tempDescription = tempDescription?.Replace("'", "''");
                // The null test runs after the null-conditional Replace, so a null Description is
                // written as the bare word null rather than as a quoted string.
                strColumnValues += tempDescription == null ? string.Format("{0}null", strDelimiter) : string.Format("{0}'{1}'", strDelimiter, tempDescription);
                strDelimiter = ",";
            }
            if (SkuDirty)
            {
                strColumnNames += string.Format("{0}SKU", strDelimiter);
                string tempSku = Sku;
                tempSku = tempSku?.Replace("'", "''");
                strColumnValues += tempSku == null ? string.Format("{0}null", strDelimiter) : string.Format("{0}'{1}'", strDelimiter, tempSku);
                strDelimiter = ",";
            }
            if (UnitDirty)
            {
                strColumnNames += string.Format("{0}Unit", strDelimiter);
                string tempUnit = Unit;
                tempUnit = tempUnit?.Replace("'", "''");
                strColumnValues += tempUnit == null ? string.Format("{0}null", strDelimiter) : string.Format("{0}'{1}'", strDelimiter, tempUnit);
                strDelimiter = ",";
            }
            if (VendorIdDirty)
            {
                strColumnNames += string.Format("{0}VendorId", strDelimiter);
                // A null int? prints null through the ?? fallback; a value prints as its number.
                strColumnValues += string.Format("{0}{1}", strDelimiter, _VendorId?.ToString() ?? "null");
                strDelimiter = ",";
            }
            if (PartStateIdDirty)
            {
                strColumnNames += string.Format("{0}PartStateId", strDelimiter);
                strColumnValues += string.Format("{0}{1}", strDelimiter, _PartStateId?.ToString() ?? "null");
                strDelimiter = ",";
            }
            if (IsActiveDirty)
            {
                strColumnNames += string.Format("{0}IsActive", strDelimiter);
                // IsActive has no null case because bool is not nullable; true is written as 1 and
                // false as 0.
                strColumnValues += string.Format("{0}{1}", strDelimiter, _IsActive ? 1 : 0);
                strDelimiter = ",";
            }
            if (RefurbishRequiredDateDirty)
            {
                strColumnNames += string.Format("{0}RefurbishRequiredDate", strDelimiter);
                // The format quotes the T so it appears literally between date and time.
                // CultureInfo.InvariantCulture keeps the separators and digits independent of the
                // thread culture.
                strColumnValues += _RefurbishRequiredDate.HasValue ? string.Format("{0}'{1}'", strDelimiter, _RefurbishRequiredDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}null", strDelimiter);
                strDelimiter = ",";
            }
            if (RefurbishRequiredByWorkerIdDirty)
            {
                strColumnNames += string.Format("{0}RefurbishRequiredByWorkerId", strDelimiter);
                strColumnValues += string.Format("{0}{1}", strDelimiter, _RefurbishRequiredByWorkerId?.ToString() ?? "null");
                strDelimiter = ",";
            }
            if (RefurbishVendorIdDirty)
            {
                strColumnNames += string.Format("{0}RefurbishVendorId", strDelimiter);
                strColumnValues += string.Format("{0}{1}", strDelimiter, _RefurbishVendorId?.ToString() ?? "null");
                strDelimiter = ",";
            }
            if (DepartureDateDirty)
            {
                strColumnNames += string.Format("{0}DepartureDate", strDelimiter);
                strColumnValues += _DepartureDate.HasValue ? string.Format("{0}'{1}'", strDelimiter, _DepartureDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}null", strDelimiter);
                strDelimiter = ",";
            }
            if (EstimatedArrivalDateDirty)
            {
                strColumnNames += string.Format("{0}EstimatedArrivalDate", strDelimiter);
                strColumnValues += _EstimatedArrivalDate.HasValue ? string.Format("{0}'{1}'", strDelimiter, _EstimatedArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}null", strDelimiter);
                strDelimiter = ",";
            }
            if (ArrivalDateDirty)
            {
                strColumnNames += string.Format("{0}ArrivalDate", strDelimiter);
                strColumnValues += _ArrivalDate.HasValue ? string.Format("{0}'{1}'", strDelimiter, _ArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}null", strDelimiter);
                strDelimiter = ",";
            }
            if (PartLifeStateIdDirty)
            {
                strColumnNames += string.Format("{0}PartLifeStateId", strDelimiter);
                // Written as a plain number, like PartId; there is no null branch because the
                // field is a non-nullable int.
                strColumnValues += string.Format("{0}{1}", strDelimiter, _PartLifeStateId);
                strDelimiter = ",";
            }
            if (PartNameOldLadleTrackDirty)
            {
                strColumnNames += string.Format("{0}PartNameOldLadleTrack", strDelimiter);
                string tempPartNameOldLadleTrack = PartNameOldLadleTrack;
                tempPartNameOldLadleTrack = tempPartNameOldLadleTrack?.Replace("'", "''");
                strColumnValues += tempPartNameOldLadleTrack == null ? string.Format("{0}null", strDelimiter) : string.Format("{0}'{1}'", strDelimiter, tempPartNameOldLadleTrack);
                strDelimiter = ",";
            }
            // The column list and the value list are closed separately, giving INSERT INTO
            // Part(a,b) VALUES (x,y).
            strColumns = strColumns + strColumnNames + ")";
            strColumns = strColumns + strColumnValues + ")";

            // With no flagged column the delimiter is still empty, and an empty string is returned
            // instead of INSERT INTO Part() VALUES ().
            return strDelimiter.Length > 0 ? strColumns : "";
        }



        /// <summary>
        /// Runs CreateInsert and, when the database reports at least one row, commits the object:
        /// dirty and every flag are cleared and each current value is copied into its _ORIG field.
        /// After that, CreateUpdate finds nothing to send, and CreateUpdate and CreateDelete target
        /// _PartId as it stood at the insert. Returns null when there was nothing to insert. On a
        /// zero row count the flags stay set, so the same insert is rebuilt on the next call.
        /// </summary>
        public CommonLibrary.Database.InsertResults Insert(CommonLibrary.Database.Database database)
        {
            CommonLibrary.Database.InsertResults insertResults = null;
            string strSQL = CreateInsert();
            if (strSQL.Length > 0)
            {
                insertResults = database.ExecuteInsert(strSQL);
                // insertResults is checked for null before RowCount is read, so a null from
                // ExecuteInsert leaves the object dirty and is passed back to the caller.
                if ((insertResults != null) && (insertResults.RowCount > 0))
                {
                    // dirty and every flag are cleared together; a flag left set would make the
                    // next CreateUpdate resend that column.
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
                    // _ORIG values are refreshed only after a reported success, so a later
                    // ResetRecord restores the saved values.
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

            return insertResults;
        }


        /// <summary>
        /// Delegates to Insert(database) with the attached database. When none is attached it
        /// throws a plain Exception rather than returning null.
        /// </summary>
        public CommonLibrary.Database.InsertResults Insert()
        {
            CommonLibrary.Database.InsertResults insertResults = null;
            if (mySQLObject != null)
            {
                insertResults = Insert(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }

            return insertResults;
        }

        #endregion Insert

        #region Update

        /// <summary>
        /// Builds an UPDATE that sets only the flagged columns, or returns an empty string. dirty
        /// is cleared first and set again by each flagged column, so it ends true only if at least
        /// one column was written; a call that finds no flag leaves dirty false as a side effect.
        /// The row is found by _PartId_ORIG, so changing PartId moves the row's key: loaded as 7
        /// and set to 9 gives UPDATE Part SET PartId = 9 WHERE PartId = 7.
        /// </summary>
        public string CreateUpdate()
        {
            string strSQL = "";
            if (dirty)
            {
                dirty = false;
                string strDelimiter = "";
                string strColumnValue = "";
                strSQL = "UPDATE Part SET ";
                // SET entries are joined by commas through strDelimiter, which is empty before the
                // first entry.
                if (PartIdDirty)
                {
                    dirty = true;
                    strColumnValue = string.Format("{0}PartId = {1}", strDelimiter, _PartId);
                    strDelimiter = ",";
                    strSQL += strColumnValue;
                }
                if (PartNameDirty)
                {
                    dirty = true;
                    // PartName is compared with the library's undefined-string marker rather than
                    // with null. A name that was never loaded, or was set to that marker, is
                    // written as NULL.
                    if (_PartName == CommonLibrary.Constants.UNDEFINEDSTRING)
                    {
                        strColumnValue = string.Format("{0}PartName = NULL", strDelimiter, _PartName);
                    }
                    else
                    {
                        string tempPartName = PartName;
                        tempPartName = tempPartName.Replace("'", "''");
                        strColumnValue = string.Format("{0}PartName = '{1}'", strDelimiter, tempPartName);
                    }
                    strDelimiter = ",";
                    strSQL += strColumnValue;
                }
                if (DescriptionDirty)
                {
                    dirty = true;
                    // For the nullable string columns the null branch writes the literal NULL;
                    // otherwise the value has its quotes doubled and is wrapped in single quotes.
                    if (_Description == null)
                    {
                        strColumnValue = string.Format("{0}Description = NULL", strDelimiter, _Description);
                    }
                    else
                    {
                        string tempDescription = Description;
                        tempDescription = tempDescription.Replace("'", "''");
                        strColumnValue = string.Format("{0}Description = '{1}'", strDelimiter, tempDescription);
                    }
                    strDelimiter = ",";
                    strSQL += strColumnValue;
                }
                if (SkuDirty)
                {
                    dirty = true;
                    if (_SKU == null)
                    {
                        strColumnValue = string.Format("{0}SKU = NULL", strDelimiter, _SKU);
                    }
                    else
                    {
                        string tempSku = Sku;
                        tempSku = tempSku.Replace("'", "''");
                        strColumnValue = string.Format("{0}SKU = '{1}'", strDelimiter, tempSku);
                    }
                    strDelimiter = ",";
                    strSQL += strColumnValue;
                }
                if (UnitDirty)
                {
                    dirty = true;
                    if (_Unit == null)
                    {
                        strColumnValue = string.Format("{0}Unit = NULL", strDelimiter, _Unit);
                    }
                    else
                    {
                        string tempUnit = Unit;
                        tempUnit = tempUnit.Replace("'", "''");
                        strColumnValue = string.Format("{0}Unit = '{1}'", strDelimiter, tempUnit);
                    }
                    strDelimiter = ",";
                    strSQL += strColumnValue;
                }
                if (VendorIdDirty)
                {
                    dirty = true;
                    // Nullable ints write NULL when empty and the bare number otherwise;
                    // string.Format prints the int? value itself.
                    if (!_VendorId.HasValue)
                    {
                        strColumnValue = string.Format("{0}VendorId = NULL", strDelimiter, _VendorId);
                    }
                    else
                    {
                        strColumnValue = string.Format("{0}VendorId = {1}", strDelimiter, _VendorId);
                    }
                    strDelimiter = ",";
                    strSQL += strColumnValue;
                }
                if (PartStateIdDirty)
                {
                    dirty = true;
                    if (!_PartStateId.HasValue)
                    {
                        strColumnValue = string.Format("{0}PartStateId = NULL", strDelimiter, _PartStateId);
                    }
                    else
                    {
                        strColumnValue = string.Format("{0}PartStateId = {1}", strDelimiter, _PartStateId);
                    }
                    strDelimiter = ",";
                    strSQL += strColumnValue;
                }
                if (IsActiveDirty)
                {
                    dirty = true;
                    // The bool becomes 1 or 0, the same encoding CreateInsert uses.
                    strColumnValue = string.Format("{0}IsActive = {1}", strDelimiter, _IsActive ? 1 : 0);
                    strDelimiter = ",";
                    strSQL += strColumnValue;
                }
                if (RefurbishRequiredDateDirty)
                {
                    dirty = true;
                    if (!_RefurbishRequiredDate.HasValue)
                    {
                        strColumnValue = string.Format("{0}RefurbishRequiredDate = NULL", strDelimiter, _RefurbishRequiredDate);
                    }
                    else
                    {
                        // Dates use the same invariant format as CreateInsert, inside single
                        // quotes.
                        strColumnValue = string.Format("{0}RefurbishRequiredDate = '{1}'", strDelimiter, _RefurbishRequiredDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    strDelimiter = ",";
                    strSQL += strColumnValue;
                }
                if (RefurbishRequiredByWorkerIdDirty)
                {
                    dirty = true;
                    if (!_RefurbishRequiredByWorkerId.HasValue)
                    {
                        strColumnValue = string.Format("{0}RefurbishRequiredByWorkerId = NULL", strDelimiter, _RefurbishRequiredByWorkerId);
                    }
                    else
                    {
                        strColumnValue = string.Format("{0}RefurbishRequiredByWorkerId = {1}", strDelimiter, _RefurbishRequiredByWorkerId);
                    }
                    strDelimiter = ",";
                    strSQL += strColumnValue;
                }
                if (RefurbishVendorIdDirty)
                {
                    dirty = true;
                    if (!_RefurbishVendorId.HasValue)
                    {
                        strColumnValue = string.Format("{0}RefurbishVendorId = NULL", strDelimiter, _RefurbishVendorId);
                    }
                    else
                    {
                        strColumnValue = string.Format("{0}RefurbishVendorId = {1}", strDelimiter, _RefurbishVendorId);
                    }
                    strDelimiter = ",";
                    strSQL += strColumnValue;
                }
                if (DepartureDateDirty)
                {
                    dirty = true;
                    if (!_DepartureDate.HasValue)
                    {
                        strColumnValue = string.Format("{0}DepartureDate = NULL", strDelimiter, _DepartureDate);
                    }
                    else
                    {
                        strColumnValue = string.Format("{0}DepartureDate = '{1}'", strDelimiter, _DepartureDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    strDelimiter = ",";
                    strSQL += strColumnValue;
                }
                if (EstimatedArrivalDateDirty)
                {
                    dirty = true;
                    if (!_EstimatedArrivalDate.HasValue)
                    {
                        strColumnValue = string.Format("{0}EstimatedArrivalDate = NULL", strDelimiter, _EstimatedArrivalDate);
                    }
                    else
                    {
                        strColumnValue = string.Format("{0}EstimatedArrivalDate = '{1}'", strDelimiter, _EstimatedArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    strDelimiter = ",";
                    strSQL += strColumnValue;
                }
                if (ArrivalDateDirty)
                {
                    dirty = true;
                    if (!_ArrivalDate.HasValue)
                    {
                        strColumnValue = string.Format("{0}ArrivalDate = NULL", strDelimiter, _ArrivalDate);
                    }
                    else
                    {
                        strColumnValue = string.Format("{0}ArrivalDate = '{1}'", strDelimiter, _ArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    strDelimiter = ",";
                    strSQL += strColumnValue;
                }
                if (PartLifeStateIdDirty)
                {
                    dirty = true;
                    strColumnValue = string.Format("{0}PartLifeStateId = {1}", strDelimiter, _PartLifeStateId);
                    strDelimiter = ",";
                    strSQL += strColumnValue;
                }
                if (PartNameOldLadleTrackDirty)
                {
                    dirty = true;
                    if (_PartNameOldLadleTrack == null)
                    {
                        strColumnValue = string.Format("{0}PartNameOldLadleTrack = NULL", strDelimiter, _PartNameOldLadleTrack);
                    }
                    else
                    {
                        string tempPartNameOldLadleTrack = PartNameOldLadleTrack;
                        tempPartNameOldLadleTrack = tempPartNameOldLadleTrack.Replace("'", "''");
                        strColumnValue = string.Format("{0}PartNameOldLadleTrack = '{1}'", strDelimiter, tempPartNameOldLadleTrack);
                    }
                    strDelimiter = ",";
                    strSQL += strColumnValue;
                }

                strSQL += " WHERE ";
                // Falls back to the current _PartId only while _PartId_ORIG still holds the
                // undefined-int marker, as on an object that was never loaded or saved.
                strColumnValue = string.Format("PartId = {0}", _PartId_ORIG != CommonLibrary.Constants.UNDEFINEDINT ? _PartId_ORIG : _PartId);
                strSQL += strColumnValue;
            }

            // Reached with dirty false either when nothing was dirty on entry or when no column
            // flag was set; in both cases the result is an empty string.
            if (!dirty)
            {
                strSQL = "";
            }
            return strSQL;
        }

        /// <summary>
        /// Returns true without touching the database when CreateUpdate has nothing to send. When
        /// the update affects at least one row, the flags are cleared and the _ORIG values
        /// refreshed, as in Insert. When it affects none, CreateUpdate has already set dirty back
        /// to true and the flags remain, so the same UPDATE is rebuilt next time.
        /// </summary>
        public bool Update(CommonLibrary.Database.Database database)
        {
            bool success = true;
            string strSQL = CreateUpdate();
            if (strSQL.Length > 0)
            {
                success = database.ExecuteUpdate(strSQL) > 0;
                if (success)
                {
                    // Same commit as in Insert(database): the flags are cleared and the current
                    // values become the new _ORIG baseline.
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

            return success;
        }

        /// <summary>
        /// Runs Update(database) with the attached database and throws when none is attached.
        /// </summary>
        public bool Update()
        {
            bool success = false;
            if (mySQLObject != null)
            {
                success = Update(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return success;
        }

        /// <summary>
        /// Unlike Update(database), this overload chooses columns by comparing each current value
        /// with its _ORIG value, ignoring the flags, and it selects rows with the caller's where
        /// text instead of PartId. It neither clears the flags nor refreshes _ORIG, so the object
        /// stays dirty afterwards.
        /// </summary>
        public bool Update(CommonLibrary.Database.Database database, string where)
        {
            bool success = true;
            string strDelimiter = "";
            string strColumnValue = "";
            string strSQL = "UPDATE Part SET ";
            // The comparisons use value equality: == on strings compares text, and for int? and
            // DateTime? two nulls are equal while null differs from any value.
            if (this._PartId != _PartId_ORIG)
            {
                strColumnValue = string.Format("{0}PartId = {1}", strDelimiter, _PartId);
                strDelimiter = ",";
                strSQL += strColumnValue;
            }
            if (this._PartName != _PartName_ORIG)
            {
                string tempPartName = PartName;
                tempPartName = tempPartName.Replace("'", "''");
                strColumnValue = string.Format("{0}PartName = '{1}'", strDelimiter, tempPartName);
                strDelimiter = ",";
                strSQL += strColumnValue;
            }
            if (this._Description != _Description_ORIG)
            {
                string tempDescription = Description;
                tempDescription = tempDescription?.Replace("'", "''");
                strColumnValue = tempDescription == null ? string.Format("{0}Description = NULL", strDelimiter) : string.Format("{0}Description = '{1}'", strDelimiter, tempDescription);
                strDelimiter = ",";
                strSQL += strColumnValue;
            }
            if (this._SKU != _SKU_ORIG)
            {
                string tempSku = Sku;
                tempSku = tempSku?.Replace("'", "''");
                strColumnValue = tempSku == null ? string.Format("{0}SKU = NULL", strDelimiter) : string.Format("{0}SKU = '{1}'", strDelimiter, tempSku);
                strDelimiter = ",";
                strSQL += strColumnValue;
            }
            if (this._Unit != _Unit_ORIG)
            {
                string tempUnit = Unit;
                tempUnit = tempUnit?.Replace("'", "''");
                strColumnValue = tempUnit == null ? string.Format("{0}Unit = NULL", strDelimiter) : string.Format("{0}Unit = '{1}'", strDelimiter, tempUnit);
                strDelimiter = ",";
                strSQL += strColumnValue;
            }
            if (this._VendorId != _VendorId_ORIG)
            {
                strColumnValue = string.Format("{0}VendorId = {1}", strDelimiter, _VendorId?.ToString() ?? "NULL");
                strDelimiter = ",";
                strSQL += strColumnValue;
            }
            if (this._PartStateId != _PartStateId_ORIG)
            {
                strColumnValue = string.Format("{0}PartStateId = {1}", strDelimiter, _PartStateId?.ToString() ?? "NULL");
                strDelimiter = ",";
                strSQL += strColumnValue;
            }
            if (this._IsActive != _IsActive_ORIG)
            {
                strColumnValue = string.Format("{0}IsActive = {1}", strDelimiter, _IsActive ? 1 : 0);
                strDelimiter = ",";
                strSQL += strColumnValue;
            }
            if (this._RefurbishRequiredDate != _RefurbishRequiredDate_ORIG)
            {
                strColumnValue = _RefurbishRequiredDate.HasValue ? string.Format("{0}RefurbishRequiredDate = '{1}'", strDelimiter, _RefurbishRequiredDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}RefurbishRequiredDate = NULL", strDelimiter);
                strDelimiter = ",";
                strSQL += strColumnValue;
            }
            if (this._RefurbishRequiredByWorkerId != _RefurbishRequiredByWorkerId_ORIG)
            {
                strColumnValue = string.Format("{0}RefurbishRequiredByWorkerId = {1}", strDelimiter, _RefurbishRequiredByWorkerId?.ToString() ?? "NULL");
                strDelimiter = ",";
                strSQL += strColumnValue;
            }
            if (this._RefurbishVendorId != _RefurbishVendorId_ORIG)
            {
                strColumnValue = string.Format("{0}RefurbishVendorId = {1}", strDelimiter, _RefurbishVendorId?.ToString() ?? "NULL");
                strDelimiter = ",";
                strSQL += strColumnValue;
            }
            if (this._DepartureDate != _DepartureDate_ORIG)
            {
                strColumnValue = _DepartureDate.HasValue ? string.Format("{0}DepartureDate = '{1}'", strDelimiter, _DepartureDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}DepartureDate = NULL", strDelimiter);
                strDelimiter = ",";
                strSQL += strColumnValue;
            }
            if (this._EstimatedArrivalDate != _EstimatedArrivalDate_ORIG)
            {
                strColumnValue = _EstimatedArrivalDate.HasValue ? string.Format("{0}EstimatedArrivalDate = '{1}'", strDelimiter, _EstimatedArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}EstimatedArrivalDate = NULL", strDelimiter);
                strDelimiter = ",";
                strSQL += strColumnValue;
            }
            if (this._ArrivalDate != _ArrivalDate_ORIG)
            {
                strColumnValue = _ArrivalDate.HasValue ? string.Format("{0}ArrivalDate = '{1}'", strDelimiter, _ArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)) : string.Format("{0}ArrivalDate = NULL", strDelimiter);
                strDelimiter = ",";
                strSQL += strColumnValue;
            }
            if (this._PartLifeStateId != _PartLifeStateId_ORIG)
            {
                strColumnValue = string.Format("{0}PartLifeStateId = {1}", strDelimiter, _PartLifeStateId);
                strDelimiter = ",";
                strSQL += strColumnValue;
            }
            if (this._PartNameOldLadleTrack != _PartNameOldLadleTrack_ORIG)
            {
                string tempPartNameOldLadleTrack = PartNameOldLadleTrack;
                tempPartNameOldLadleTrack = tempPartNameOldLadleTrack?.Replace("'", "''");
                strColumnValue = tempPartNameOldLadleTrack == null ? string.Format("{0}PartNameOldLadleTrack = NULL", strDelimiter) : string.Format("{0}PartNameOldLadleTrack = '{1}'", strDelimiter, tempPartNameOldLadleTrack);
                strDelimiter = ",";
                strSQL += strColumnValue;
            }

            // where may begin with WHERE in any letter case, after leading spaces, and is then
            // used as it stands; otherwise WHERE is added in front of it. A null, empty or blank
            // where adds no WHERE clause, so the statement covers every row of Part. Example:
            // where PartLifeStateId = 3 ends the statement with WHERE PartLifeStateId = 3.
            strSQL += (string.IsNullOrWhiteSpace(where) || where.TrimStart().StartsWith("WHERE", System.StringComparison.OrdinalIgnoreCase)) ? " " : " WHERE ";
            strSQL += where;
            // strDelimiter is still empty only when no column differed. In that case no statement
            // is sent and success stays true.
            if (strDelimiter.Length > 0)
            {
                success = database.ExecuteUpdate(strSQL) > 0;
            }

            return success;
        }

        #endregion Update

        #region InsertOrUpdate

        /// <summary>
        /// Chooses between insert and update by counting rows with the current PartId. On insert, a
        /// valid identity from the results replaces PartId and its _ORIG copy, so later UPDATE and
        /// DELETE statements find the new row. On update it returns an InsertResults built from 1
        /// or 0 and null, so callers can read both paths the same way. Because Update returns true
        /// when nothing changed, an unchanged object gets the one built from 1.
        /// </summary>
        public CommonLibrary.Database.InsertResults InsertOrUpdate(CommonLibrary.Database.Database database)
        {
            CommonLibrary.Database.InsertResults insertResults = null;
            bool insert = true;
            // The COUNT query formats the current PartId into the text, as SelectOne does.
            string strSQL = string.Format("SELECT COUNT(*) FROM Part ");
            strSQL += " WHERE ";
            strSQL += string.Format(string.Format("PartId = {0} ", PartId) + " ");
            DataTable results = database.ExecuteSelect(strSQL);
            // Insert is chosen when the count query returns no row at all, as well as when the
            // count is 0.
            if (results.Rows.Count > 0)
            {
                // Convert.ToInt32 accepts whichever numeric type the provider returns for
                // COUNT(*).
                insert = Convert.ToInt32(results.Rows[0][0]) == 0;
            }

            if (insert)
            {
                insertResults = Insert(database);
                // IdentityValid guards the read of Identity32.Value. Without a valid identity,
                // PartId keeps whatever value it had before the insert.
                if (insertResults != null && insertResults.IdentityValid())
                {
                    this._PartId = insertResults.Identity32.Value;
                    this._PartId_ORIG = _PartId;
                }
                if ((insertResults != null) && (insertResults.RowCount > 0))
                {
                    dirty = false;
                }
            }
            else
            {
                // Update(database) filters by _PartId_ORIG, while the count above used the current
                // PartId; the two agree unless PartId was changed after loading.
                if (Update(database))
                {
                    insertResults = new CommonLibrary.Database.InsertResults(1, null);
                    dirty = false;
                }
                else
                {
                    // A failed Update is reported through an InsertResults built from 0 and null,
                    // and the object stays dirty.
                    insertResults = new CommonLibrary.Database.InsertResults(0, null);
                }
            }

            return insertResults;
        }

        /// <summary>
        /// Runs InsertOrUpdate(database) with the attached database and throws when none is
        /// attached.
        /// </summary>
        public CommonLibrary.Database.InsertResults InsertOrUpdate()
        {
            CommonLibrary.Database.InsertResults insertResults = null;
            if (mySQLObject != null)
            {
                insertResults = InsertOrUpdate(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return insertResults;
        }

        #endregion InsertOrUpdate

        #region Delete

        /// <summary>
        /// Always produces a statement: WHERE PartId uses _PartId_ORIG, or the current _PartId when
        /// _PartId_ORIG still holds the undefined-int marker. Flags and MarkForDelete are not read,
        /// so pending edits do not change which row is targeted, except a PartId set on an object
        /// that was never loaded or saved.
        /// </summary>
        public string CreateDelete()
        {
            string strSQL = "DELETE FROM Part ";
            string strColumnValue = "";

            strSQL += " WHERE ";
            strColumnValue = string.Format("PartId = {0}", _PartId_ORIG != CommonLibrary.Constants.UNDEFINEDINT ? _PartId_ORIG : _PartId);
            strSQL += strColumnValue;

            return strSQL;
        }

        /// <summary>
        /// Returns true only when the database reports at least one deleted row. The object's
        /// fields, flags and MarkForDelete are left as they were, so it still holds the deleted
        /// values.
        /// </summary>
        public bool Delete(CommonLibrary.Database.Database database)
        {
            bool success = true;
            string strSQL = CreateDelete();
            if (strSQL.Length > 0)
            {
                success = database.ExecuteDelete(strSQL) > 0;
            }

            return success;
        }

        /// <summary>
        /// Runs Delete(database) with the attached database and throws when none is attached.
        /// </summary>
        public bool Delete()
        {
            bool success = false;
            if (mySQLObject != null)
            {
                success = this.Delete(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return success;
        }


        /// <summary>
        /// Static overload: where is placed after WHERE as written, so unlike Update(database,
        /// where) it must not begin with WHERE itself. Returns true when at least one row was
        /// removed. Example: where IsActive = 0 gives DELETE FROM Part WHERE IsActive = 0.
        /// </summary>
        public static bool Delete(CommonLibrary.Database.Database database, string where)
        {
            bool success = true;
            string strSQL = string.Format("DELETE FROM Part WHERE {0}", where);
            if (strSQL.Length > 0)
            {
                success = database.ExecuteDelete(strSQL) > 0;
            }
            return success;
        }

        /// <summary>
        /// Instance wrapper that passes the attached database to the static Delete. Only the
        /// database is taken from the object, none of its field values.
        /// </summary>
        public bool Delete(string where)
        {
            bool success = false;
            if (mySQLObject != null)
            {
                success = Delete(mySQLObject, where);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return success;
        }
        #endregion Delete
    }

}
