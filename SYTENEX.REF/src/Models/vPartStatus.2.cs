// This file contains the vPartStatus class definitions

using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using CommonLibrary;
using CommonLibrary.Database;

namespace SYTENEX.REF.Models
{
    /// <summary>
    /// POCO class for table vPartStatus
    /// Date Created: 10/2/2024
    /// </summary>
    public class vPartStatus
    {

        /// <summary>
        /// Length caps for the five string columns. Each setter passes its incoming value to Left
        /// with the matching cap before storing it. Values read by the DataRow constructors or the
        /// copy constructor skip the setters, so they are stored without this step.
        /// </summary>
        public static readonly int PartNameMaxLength = 50;
        public static readonly int RootNameMaxLength = 50;
        public static readonly int ComponentTypeNameMaxLength = 50;
        public static readonly int LocationStateNameMaxLength = 50;
        public static readonly int CommentsMaxLength = 1000;

        /// <summary>
        /// The 21 logical column names, in the order ResolveColumns expects them as consecutive
        /// columns of a wider result set. The array length is also the threshold that decides
        /// whether that scan runs at all. A name added here also needs a matching block in both
        /// DataRow constructors, the copy constructor, ResetRecord, CreateInsert, CreateUpdate,
        /// Update and the flag resets in Insert and UpdateNoWhereClause.
        /// </summary>
        private string[] ColumnNames = new string[]{"PartId","PartName","RootId","RootName","ComponentTypeId","ComponentTypeName","LocationStateId","LocationStateName","TaskId","TaskGroupInstanceId","PerformTime","RefurbishRequiredDate","RefurbishRequiredByWorkerId","RefurbishVendorId","DepartureDate","EstimatedArrivalDate","ArrivalDate","Comments","PartLifeStateId","PartStateId","PartInUseStateId"};

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public vPartStatus()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public vPartStatus(Database database)
        {
            // Only the database is kept. Every column field stays at its declared default and
            // every dirty flag stays false, so CreateInsert returns an empty string until setters
            // are called.
            mySQLObject = database;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public vPartStatus(vPartStatus source)
        {
            // Values are read through the source's public getters but written straight to the
            // backing fields, bypassing the setters. No dirty flag is raised, and each _ORIG
            // snapshot equals the copied value. The copy therefore starts with no pending changes
            // even when the source had some: the source's unsaved edits become the copy's baseline
            // for ResetRecord and Update(database, where).
            _PartId = source.PartId;
            _PartId_ORIG = _PartId;
            _PartName = source.PartName;
            _PartName_ORIG = _PartName;
            _RootId = source.RootId;
            _RootId_ORIG = _RootId;
            _RootName = source.RootName;
            _RootName_ORIG = _RootName;
            _ComponentTypeId = source.ComponentTypeId;
            _ComponentTypeId_ORIG = _ComponentTypeId;
            _ComponentTypeName = source.ComponentTypeName;
            _ComponentTypeName_ORIG = _ComponentTypeName;
            _LocationStateId = source.LocationStateId;
            _LocationStateId_ORIG = _LocationStateId;
            _LocationStateName = source.LocationStateName;
            _LocationStateName_ORIG = _LocationStateName;
            _TaskId = source.TaskId;
            _TaskId_ORIG = _TaskId;
            _TaskGroupInstanceId = source.TaskGroupInstanceId;
            _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
            _PerformTime = source.PerformTime;
            _PerformTime_ORIG = _PerformTime;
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
            _Comments = source.Comments;
            _Comments_ORIG = _Comments;
            _PartLifeStateId = source.PartLifeStateId;
            _PartLifeStateId_ORIG = _PartLifeStateId;
            _PartStateId = source.PartStateId;
            _PartStateId_ORIG = _PartStateId;
            _PartInUseStateId = source.PartInUseStateId;
            _PartInUseStateId_ORIG = _PartInUseStateId;
            
            // The copy runs its parameterless SQL overloads against the same Database object as
            // the source.
            mySQLObject = source.mySQLObject;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public vPartStatus(DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            // Fields are filled by resolved column name, not by position. Any column the table
            // lacks leaves its field at the declared default. No dirty flag is raised, because the
            // backing fields are written directly.
            string name = "";
            // When no aliases are passed, params supplies an empty array and each name maps to
            // itself. The exception is when the wide-table prefix scan in ResolveColumns finds a
            // complete run of matching columns first.
            Dictionary<string, string> resolvedAliases = ResolveColumns(sourceRow, aliases);
            if(resolvedAliases != null)
            {
            // ResolveColumns always returns an entry for every name in ColumnNames, so this lookup
            // always finds one. If the resolved name is not a column of the table, the Columns
            // indexer yields null and PartId keeps Constants.UNDEFINEDINT.
            resolvedAliases.TryGetValue("PartId", out name);
                if(sourceRow.Table.Columns[name] != null) 
                {
                    // Field<int> is used for the non-nullable PartId, ComponentTypeId and
                    // PartStateId. With the standard DataRowExtensions, a DBNull in one of these
                    // columns raises InvalidCastException, so they must hold values. The nullable
                    // columns use Field<int?> or Field<DateTime?>, which map DBNull to null.
                    _PartId = (int)sourceRow.Field<int >(name);
                }
                // The snapshot is taken whether or not the column was found, so it always mirrors
                // what was loaded. Update(database, where) compares against these snapshots, and
                // ResetRecord restores them.
                _PartId_ORIG = _PartId;
                resolvedAliases.TryGetValue("PartName", out name);
                if(sourceRow.Table.Columns[name] != null) 
                {
                    // String columns are copied as stored, without the Left step the setter
                    // applies, so a loaded PartName can be longer than PartNameMaxLength.
                    _PartName = (string)sourceRow.Field<string >(name);
                }
                _PartName_ORIG = _PartName;
                resolvedAliases.TryGetValue("RootId", out name);
                if(sourceRow.Table.Columns[name] != null) 
                {
                    _RootId = (int?)sourceRow.Field<int? >(name);
                }
                _RootId_ORIG = _RootId;
                resolvedAliases.TryGetValue("RootName", out name);
                if(sourceRow.Table.Columns[name] != null) 
                {
                    _RootName = (string)sourceRow.Field<string >(name);
                }
                _RootName_ORIG = _RootName;
                resolvedAliases.TryGetValue("ComponentTypeId", out name);
                if(sourceRow.Table.Columns[name] != null) 
                {
                    // A table without this column leaves Constants.UNDEFINEDINT in both the value
                    // and its snapshot, so Update(database, where) sees no change for it.
                    _ComponentTypeId = (int)sourceRow.Field<int >(name);
                }
                _ComponentTypeId_ORIG = _ComponentTypeId;
                resolvedAliases.TryGetValue("ComponentTypeName", out name);
                if(sourceRow.Table.Columns[name] != null) 
                {
                    _ComponentTypeName = (string)sourceRow.Field<string >(name);
                }
                _ComponentTypeName_ORIG = _ComponentTypeName;
                resolvedAliases.TryGetValue("LocationStateId", out name);
                if(sourceRow.Table.Columns[name] != null) 
                {
                    _LocationStateId = (int?)sourceRow.Field<int? >(name);
                }
                _LocationStateId_ORIG = _LocationStateId;
                resolvedAliases.TryGetValue("LocationStateName", out name);
                if(sourceRow.Table.Columns[name] != null) 
                {
                    _LocationStateName = (string)sourceRow.Field<string >(name);
                }
                _LocationStateName_ORIG = _LocationStateName;
                resolvedAliases.TryGetValue("TaskId", out name);
                if(sourceRow.Table.Columns[name] != null) 
                {
                    _TaskId = (int?)sourceRow.Field<int? >(name);
                }
                _TaskId_ORIG = _TaskId;
                resolvedAliases.TryGetValue("TaskGroupInstanceId", out name);
                if(sourceRow.Table.Columns[name] != null) 
                {
                    _TaskGroupInstanceId = (int?)sourceRow.Field<int? >(name);
                }
                _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
                resolvedAliases.TryGetValue("PerformTime", out name);
                if(sourceRow.Table.Columns[name] != null) 
                {
                    // Dates keep their full DataRow value here, including any fraction below a
                    // millisecond. Only the SQL builders reduce them to millisecond text.
                    _PerformTime = (DateTime?)sourceRow.Field<DateTime? >(name);
                }
                _PerformTime_ORIG = _PerformTime;
                resolvedAliases.TryGetValue("RefurbishRequiredDate", out name);
                if(sourceRow.Table.Columns[name] != null) 
                {
                    _RefurbishRequiredDate = (DateTime?)sourceRow.Field<DateTime? >(name);
                }
                _RefurbishRequiredDate_ORIG = _RefurbishRequiredDate;
                resolvedAliases.TryGetValue("RefurbishRequiredByWorkerId", out name);
                if(sourceRow.Table.Columns[name] != null) 
                {
                    _RefurbishRequiredByWorkerId = (int?)sourceRow.Field<int? >(name);
                }
                _RefurbishRequiredByWorkerId_ORIG = _RefurbishRequiredByWorkerId;
                resolvedAliases.TryGetValue("RefurbishVendorId", out name);
                if(sourceRow.Table.Columns[name] != null) 
                {
                    _RefurbishVendorId = (int?)sourceRow.Field<int? >(name);
                }
                _RefurbishVendorId_ORIG = _RefurbishVendorId;
                resolvedAliases.TryGetValue("DepartureDate", out name);
                if(sourceRow.Table.Columns[name] != null) 
                {
                    _DepartureDate = (DateTime?)sourceRow.Field<DateTime? >(name);
                }
                _DepartureDate_ORIG = _DepartureDate;
                resolvedAliases.TryGetValue("EstimatedArrivalDate", out name);
                if(sourceRow.Table.Columns[name] != null) 
                {
                    _EstimatedArrivalDate = (DateTime?)sourceRow.Field<DateTime? >(name);
                }
                _EstimatedArrivalDate_ORIG = _EstimatedArrivalDate;
                resolvedAliases.TryGetValue("ArrivalDate", out name);
                if(sourceRow.Table.Columns[name] != null) 
                {
                    _ArrivalDate = (DateTime?)sourceRow.Field<DateTime? >(name);
                }
                _ArrivalDate_ORIG = _ArrivalDate;
                resolvedAliases.TryGetValue("Comments", out name);
                if(sourceRow.Table.Columns[name] != null) 
                {
                    // Comments may arrive longer than CommentsMaxLength here, since the loaded
                    // value does not pass through the setter.
                    _Comments = (string)sourceRow.Field<string >(name);
                }
                _Comments_ORIG = _Comments;
                resolvedAliases.TryGetValue("PartLifeStateId", out name);
                if(sourceRow.Table.Columns[name] != null) 
                {
                    _PartLifeStateId = (int?)sourceRow.Field<int? >(name);
                }
                _PartLifeStateId_ORIG = _PartLifeStateId;
                resolvedAliases.TryGetValue("PartStateId", out name);
                if(sourceRow.Table.Columns[name] != null) 
                {
                    // PartStateId is the last non-nullable read. A DBNull here raises an exception
                    // even though the earlier fields have already been filled.
                    _PartStateId = (int)sourceRow.Field<int >(name);
                }
                _PartStateId_ORIG = _PartStateId;
                resolvedAliases.TryGetValue("PartInUseStateId", out name);
                if(sourceRow.Table.Columns[name] != null) 
                {
                    _PartInUseStateId = (int?)sourceRow.Field<int? >(name);
                }
                // Once this last snapshot is set, every _ORIG value equals the loaded state, which
                // is the baseline both ResetRecord and Update(database, where) work from.
                _PartInUseStateId_ORIG = _PartInUseStateId;
                
            }
            
        }

          /// <summary>
        /// Constructor
        /// </summary>
        public vPartStatus(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            // Same loading as the alias-only constructor, but it also attaches the database. That
            // lets the parameterless Insert, UpdateNoWhereClause, InsertOrUpdateNoWhereClause and
            // Delete overloads run on the result without a database argument.
            string name = "";
            Dictionary<string, string> resolvedAliases = ResolveColumns(sourceRow, aliases);
            if(resolvedAliases != null)
            {
                mySQLObject = database;
                resolvedAliases.TryGetValue("PartId", out name);
                if(sourceRow.Table.Columns[name] != null) 
                {
                    // The per-column reading logic is repeated from the alias-only constructor. A
                    // change to how one column is read has to be made in both places to keep the
                    // two constructors consistent.
                    _PartId = (int)sourceRow.Field<int >(name);
                }
                _PartId_ORIG = _PartId;
                resolvedAliases.TryGetValue("PartName", out name);
                if(sourceRow.Table.Columns[name] != null) 
                {
                    _PartName = (string)sourceRow.Field<string >(name);
                }
                _PartName_ORIG = _PartName;
                resolvedAliases.TryGetValue("RootId", out name);
                if(sourceRow.Table.Columns[name] != null) 
                {
                    _RootId = (int?)sourceRow.Field<int? >(name);
                }
                _RootId_ORIG = _RootId;
                resolvedAliases.TryGetValue("RootName", out name);
                if(sourceRow.Table.Columns[name] != null) 
                {
                    _RootName = (string)sourceRow.Field<string >(name);
                }
                _RootName_ORIG = _RootName;
                resolvedAliases.TryGetValue("ComponentTypeId", out name);
                if(sourceRow.Table.Columns[name] != null) 
                {
                    _ComponentTypeId = (int)sourceRow.Field<int >(name);
                }
                _ComponentTypeId_ORIG = _ComponentTypeId;
                resolvedAliases.TryGetValue("ComponentTypeName", out name);
                if(sourceRow.Table.Columns[name] != null) 
                {
                    _ComponentTypeName = (string)sourceRow.Field<string >(name);
                }
                _ComponentTypeName_ORIG = _ComponentTypeName;
                resolvedAliases.TryGetValue("LocationStateId", out name);
                if(sourceRow.Table.Columns[name] != null) 
                {
                    _LocationStateId = (int?)sourceRow.Field<int? >(name);
                }
                _LocationStateId_ORIG = _LocationStateId;
                resolvedAliases.TryGetValue("LocationStateName", out name);
                if(sourceRow.Table.Columns[name] != null) 
                {
                    _LocationStateName = (string)sourceRow.Field<string >(name);
                }
                _LocationStateName_ORIG = _LocationStateName;
                resolvedAliases.TryGetValue("TaskId", out name);
                if(sourceRow.Table.Columns[name] != null) 
                {
                    _TaskId = (int?)sourceRow.Field<int? >(name);
                }
                _TaskId_ORIG = _TaskId;
                resolvedAliases.TryGetValue("TaskGroupInstanceId", out name);
                if(sourceRow.Table.Columns[name] != null) 
                {
                    _TaskGroupInstanceId = (int?)sourceRow.Field<int? >(name);
                }
                _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
                resolvedAliases.TryGetValue("PerformTime", out name);
                if(sourceRow.Table.Columns[name] != null) 
                {
                    _PerformTime = (DateTime?)sourceRow.Field<DateTime? >(name);
                }
                _PerformTime_ORIG = _PerformTime;
                resolvedAliases.TryGetValue("RefurbishRequiredDate", out name);
                if(sourceRow.Table.Columns[name] != null) 
                {
                    _RefurbishRequiredDate = (DateTime?)sourceRow.Field<DateTime? >(name);
                }
                _RefurbishRequiredDate_ORIG = _RefurbishRequiredDate;
                resolvedAliases.TryGetValue("RefurbishRequiredByWorkerId", out name);
                if(sourceRow.Table.Columns[name] != null) 
                {
                    _RefurbishRequiredByWorkerId = (int?)sourceRow.Field<int? >(name);
                }
                _RefurbishRequiredByWorkerId_ORIG = _RefurbishRequiredByWorkerId;
                resolvedAliases.TryGetValue("RefurbishVendorId", out name);
                if(sourceRow.Table.Columns[name] != null) 
                {
                    _RefurbishVendorId = (int?)sourceRow.Field<int? >(name);
                }
                _RefurbishVendorId_ORIG = _RefurbishVendorId;
                resolvedAliases.TryGetValue("DepartureDate", out name);
                if(sourceRow.Table.Columns[name] != null) 
                {
                    _DepartureDate = (DateTime?)sourceRow.Field<DateTime? >(name);
                }
                _DepartureDate_ORIG = _DepartureDate;
                resolvedAliases.TryGetValue("EstimatedArrivalDate", out name);
                if(sourceRow.Table.Columns[name] != null) 
                {
                    _EstimatedArrivalDate = (DateTime?)sourceRow.Field<DateTime? >(name);
                }
                _EstimatedArrivalDate_ORIG = _EstimatedArrivalDate;
                resolvedAliases.TryGetValue("ArrivalDate", out name);
                if(sourceRow.Table.Columns[name] != null) 
                {
                    _ArrivalDate = (DateTime?)sourceRow.Field<DateTime? >(name);
                }
                _ArrivalDate_ORIG = _ArrivalDate;
                resolvedAliases.TryGetValue("Comments", out name);
                if(sourceRow.Table.Columns[name] != null) 
                {
                    _Comments = (string)sourceRow.Field<string >(name);
                }
                _Comments_ORIG = _Comments;
                resolvedAliases.TryGetValue("PartLifeStateId", out name);
                if(sourceRow.Table.Columns[name] != null) 
                {
                    _PartLifeStateId = (int?)sourceRow.Field<int? >(name);
                }
                _PartLifeStateId_ORIG = _PartLifeStateId;
                resolvedAliases.TryGetValue("PartStateId", out name);
                if(sourceRow.Table.Columns[name] != null) 
                {
                    _PartStateId = (int)sourceRow.Field<int >(name);
                }
                _PartStateId_ORIG = _PartStateId;
                resolvedAliases.TryGetValue("PartInUseStateId", out name);
                if(sourceRow.Table.Columns[name] != null) 
                {
                    _PartInUseStateId = (int?)sourceRow.Field<int? >(name);
                }
                _PartInUseStateId_ORIG = _PartInUseStateId;
                
            }
            
        }
        #endregion

        #region Property Definitions

        /// <summary>
        /// Database used by the parameterless SQL overloads. It stays null unless a constructor
        /// supplies it, the copy constructor takes it from the source, or SelectOne or SelectMany
        /// attaches it. While it is null, those overloads throw an Exception with the message
        /// SQLObject is null.
        /// </summary>
        private Database mySQLObject = null;

        /// <summary>
        /// Record-level change flag, raised by every setter alongside that column's own flag.
        /// CreateUpdate uses it as a gate and then recomputes it from the column flags. ResetRecord
        /// and a successful Insert or UpdateNoWhereClause clear it.
        /// </summary>
        private bool dirty = false;
        private bool Dirty
        {
            get
            {
                return dirty;
            }

        }
        
        private bool markForDelete = false;

        /// <summary>
        /// DO NOT USE - THIS PROPERTY IS NOT FUNCTIONAL
        /// </summary>
        /// <remarks>
        /// This method has no functionality and is meant for future use only
        /// 
        /// </remarks>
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
        /// Every column follows the same pattern: the current value, an _ORIG snapshot of the last
        /// loaded or saved value, and a per-column dirty flag. The setter raises both flags without
        /// comparing values, so assigning the same value still puts the column into the next
        /// CreateInsert or CreateUpdate. Update(database, where) instead compares value with
        /// snapshot. Non-nullable ints start at Constants.UNDEFINEDINT and nullable ones at null.
        /// </summary>
        private int  _PartId = Constants.UNDEFINEDINT;
        private int  _PartId_ORIG = Constants.UNDEFINEDINT;
        private bool PartIdDirty = false;
        public int  PartId
        {
            get
            {
                return _PartId;
            }
            set
            {
            _PartId = value;
                dirty = true;
                PartIdDirty = true;
        }
    }

        /// <summary>
        /// PartName and ComponentTypeName start at Constants.UNDEFINEDSTRING rather than null.
        /// CreateUpdate sends NULL for these two when the value still equals that constant, while
        /// CreateInsert and Update(database, where) always write them as quoted text.
        /// </summary>
        private string _PartName = Constants.UNDEFINEDSTRING;
        private string _PartName_ORIG = Constants.UNDEFINEDSTRING;
        private bool PartNameDirty = false;
        public string PartName
        {
            get
            {
                return _PartName;
            }
            set
            {
            // The incoming value goes through Left with PartNameMaxLength before it is stored.
            // Both flags are raised whether or not the stored value differs from the previous one.
            _PartName = value.Left(PartNameMaxLength);
                dirty = true;
                PartNameDirty = true;
        }
    }

        /// <summary>
        /// Nullable columns default to null, and null is a real value here: CreateInsert,
        /// CreateUpdate and Update all write the SQL null keyword for it instead of a number.
        /// </summary>
        private int? _RootId = null;
        private int? _RootId_ORIG = null;
        private bool RootIdDirty = false;
        public int? RootId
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

        /// <summary>
        /// RootName, LocationStateName and Comments default to null, unlike PartName. The SQL
        /// builders test them against null, not Constants.UNDEFINEDSTRING, before deciding between
        /// NULL and a quoted literal.
        /// </summary>
        private string _RootName = null;
        private string _RootName_ORIG = null;
        private bool RootNameDirty = false;
        public string RootName
        {
            get
            {
                return _RootName;
            }
            set
            {
            _RootName = value.Left(RootNameMaxLength);
                dirty = true;
                RootNameDirty = true;
        }
    }

        /// <summary>
        /// ComponentTypeId is non-nullable, like PartId and PartStateId. It is always written as a
        /// bare number, so this class has no way to send NULL for it.
        /// </summary>
        private int  _ComponentTypeId = Constants.UNDEFINEDINT;
        private int  _ComponentTypeId_ORIG = Constants.UNDEFINEDINT;
        private bool ComponentTypeIdDirty = false;
        public int  ComponentTypeId
        {
            get
            {
                return _ComponentTypeId;
            }
            set
            {
            _ComponentTypeId = value;
                dirty = true;
                ComponentTypeIdDirty = true;
        }
    }

        private string _ComponentTypeName = Constants.UNDEFINEDSTRING;
        private string _ComponentTypeName_ORIG = Constants.UNDEFINEDSTRING;
        private bool ComponentTypeNameDirty = false;
        public string ComponentTypeName
        {
            get
            {
                return _ComponentTypeName;
            }
            set
            {
            _ComponentTypeName = value.Left(ComponentTypeNameMaxLength);
                dirty = true;
                ComponentTypeNameDirty = true;
        }
    }

        private int? _LocationStateId = null;
        private int? _LocationStateId_ORIG = null;
        private bool LocationStateIdDirty = false;
        public int? LocationStateId
        {
            get
            {
                return _LocationStateId;
            }
            set
            {
            _LocationStateId = value;
                dirty = true;
                LocationStateIdDirty = true;
        }
    }

        private string _LocationStateName = null;
        private string _LocationStateName_ORIG = null;
        private bool LocationStateNameDirty = false;
        public string LocationStateName
        {
            get
            {
                return _LocationStateName;
            }
            set
            {
            _LocationStateName = value.Left(LocationStateNameMaxLength);
                dirty = true;
                LocationStateNameDirty = true;
        }
    }

        private int? _TaskId = null;
        private int? _TaskId_ORIG = null;
        private bool TaskIdDirty = false;
        public int? TaskId
        {
            get
            {
                return _TaskId;
            }
            set
            {
            _TaskId = value;
                dirty = true;
                TaskIdDirty = true;
        }
    }

        private int? _TaskGroupInstanceId = null;
        private int? _TaskGroupInstanceId_ORIG = null;
        private bool TaskGroupInstanceIdDirty = false;
        public int? TaskGroupInstanceId
        {
            get
            {
                return _TaskGroupInstanceId;
            }
            set
            {
            _TaskGroupInstanceId = value;
                dirty = true;
                TaskGroupInstanceIdDirty = true;
        }
    }

        /// <summary>
        /// Date columns go into SQL as quoted invariant-culture text of the form
        /// yyyy-MM-ddTHH:mm:ss.fff. Any fraction below a millisecond and the DateTime Kind are not
        /// carried over; a value whose seconds read 9.1234567 is sent as :09.123.
        /// </summary>
        private DateTime? _PerformTime = null;
        private DateTime? _PerformTime_ORIG = null;
        private bool PerformTimeDirty = false;
        public DateTime? PerformTime
        {
            get
            {
                return _PerformTime;
            }
            set
            {
            _PerformTime = value;
                dirty = true;
                PerformTimeDirty = true;
        }
    }

        private DateTime? _RefurbishRequiredDate = null;
        private DateTime? _RefurbishRequiredDate_ORIG = null;
        private bool RefurbishRequiredDateDirty = false;
        public DateTime? RefurbishRequiredDate
        {
            get
            {
                return _RefurbishRequiredDate;
            }
            set
            {
            _RefurbishRequiredDate = value;
                dirty = true;
                RefurbishRequiredDateDirty = true;
        }
    }

        private int? _RefurbishRequiredByWorkerId = null;
        private int? _RefurbishRequiredByWorkerId_ORIG = null;
        private bool RefurbishRequiredByWorkerIdDirty = false;
        public int? RefurbishRequiredByWorkerId
        {
            get
            {
                return _RefurbishRequiredByWorkerId;
            }
            set
            {
            _RefurbishRequiredByWorkerId = value;
                dirty = true;
                RefurbishRequiredByWorkerIdDirty = true;
        }
    }

        private int? _RefurbishVendorId = null;
        private int? _RefurbishVendorId_ORIG = null;
        private bool RefurbishVendorIdDirty = false;
        public int? RefurbishVendorId
        {
            get
            {
                return _RefurbishVendorId;
            }
            set
            {
            _RefurbishVendorId = value;
                dirty = true;
                RefurbishVendorIdDirty = true;
        }
    }

        private DateTime? _DepartureDate = null;
        private DateTime? _DepartureDate_ORIG = null;
        private bool DepartureDateDirty = false;
        public DateTime? DepartureDate
        {
            get
            {
                return _DepartureDate;
            }
            set
            {
            _DepartureDate = value;
                dirty = true;
                DepartureDateDirty = true;
        }
    }

        private DateTime? _EstimatedArrivalDate = null;
        private DateTime? _EstimatedArrivalDate_ORIG = null;
        private bool EstimatedArrivalDateDirty = false;
        public DateTime? EstimatedArrivalDate
        {
            get
            {
                return _EstimatedArrivalDate;
            }
            set
            {
            _EstimatedArrivalDate = value;
                dirty = true;
                EstimatedArrivalDateDirty = true;
        }
    }

        private DateTime? _ArrivalDate = null;
        private DateTime? _ArrivalDate_ORIG = null;
        private bool ArrivalDateDirty = false;
        public DateTime? ArrivalDate
        {
            get
            {
                return _ArrivalDate;
            }
            set
            {
            _ArrivalDate = value;
                dirty = true;
                ArrivalDateDirty = true;
        }
    }

        /// <summary>
        /// Comments accepts up to CommentsMaxLength characters through the setter. Like the other
        /// nullable strings, null is written as NULL and any other value as a quoted literal with
        /// doubled quotes.
        /// </summary>
        private string _Comments = null;
        private string _Comments_ORIG = null;
        private bool CommentsDirty = false;
        public string Comments
        {
            get
            {
                return _Comments;
            }
            set
            {
            _Comments = value.Left(CommentsMaxLength);
                dirty = true;
                CommentsDirty = true;
        }
    }

        private int? _PartLifeStateId = null;
        private int? _PartLifeStateId_ORIG = null;
        private bool PartLifeStateIdDirty = false;
        public int? PartLifeStateId
        {
            get
            {
                return _PartLifeStateId;
            }
            set
            {
            _PartLifeStateId = value;
                dirty = true;
                PartLifeStateIdDirty = true;
        }
    }

        /// <summary>
        /// PartStateId is read with Field&lt;int&gt; and has no NULL branch in any SQL builder, so
        /// a loaded row must carry a value for it.
        /// </summary>
        private int  _PartStateId = Constants.UNDEFINEDINT;
        private int  _PartStateId_ORIG = Constants.UNDEFINEDINT;
        private bool PartStateIdDirty = false;
        public int  PartStateId
        {
            get
            {
                return _PartStateId;
            }
            set
            {
            _PartStateId = value;
                dirty = true;
                PartStateIdDirty = true;
        }
    }

        /// <summary>
        /// PartInUseStateId is the last name in ColumnNames. In the ResolveColumns scan, a run only
        /// counts once this column has matched as well.
        /// </summary>
        private int? _PartInUseStateId = null;
        private int? _PartInUseStateId_ORIG = null;
        private bool PartInUseStateIdDirty = false;
        public int? PartInUseStateId
        {
            get
            {
                return _PartInUseStateId;
            }
            set
            {
            _PartInUseStateId = value;
                dirty = true;
                PartInUseStateIdDirty = true;
        }
    }
        #endregion

        #region Methods
        /// <summary>
        /// Discards unsaved edits by copying every _ORIG snapshot back and clearing every flag. The
        /// snapshot is whatever was last loaded, copied, or written by a successful Insert or
        /// UpdateNoWhereClause. Update(database, where) does not refresh snapshots, so after it
        /// ResetRecord returns to the values from before that update. Example: load PartStateId 2,
        /// set it to 5, call ResetRecord; PartStateId is 2 again and CreateUpdate returns an empty
        /// string.
        /// </summary>
        public void ResetRecord()
        {
            _PartId = _PartId_ORIG;
            PartIdDirty = false;

            _PartName = _PartName_ORIG;
            PartNameDirty = false;

            _RootId = _RootId_ORIG;
            RootIdDirty = false;

            _RootName = _RootName_ORIG;
            RootNameDirty = false;

            _ComponentTypeId = _ComponentTypeId_ORIG;
            ComponentTypeIdDirty = false;

            _ComponentTypeName = _ComponentTypeName_ORIG;
            ComponentTypeNameDirty = false;

            _LocationStateId = _LocationStateId_ORIG;
            LocationStateIdDirty = false;

            _LocationStateName = _LocationStateName_ORIG;
            LocationStateNameDirty = false;

            _TaskId = _TaskId_ORIG;
            TaskIdDirty = false;

            _TaskGroupInstanceId = _TaskGroupInstanceId_ORIG;
            TaskGroupInstanceIdDirty = false;

            _PerformTime = _PerformTime_ORIG;
            PerformTimeDirty = false;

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

            _Comments = _Comments_ORIG;
            CommentsDirty = false;

            _PartLifeStateId = _PartLifeStateId_ORIG;
            PartLifeStateIdDirty = false;

            _PartStateId = _PartStateId_ORIG;
            PartStateIdDirty = false;

            _PartInUseStateId = _PartInUseStateId_ORIG;
            PartInUseStateIdDirty = false;

            // Clearing the record flag as well stops CreateUpdate at its gate, so no statement is
            // built after a reset.
            dirty = false;
            markForDelete = false;
        }

        /// <summary>
        /// ResolveColumns - Determines if the expected columns are defined in the sourceRow.
        /// Will handle Table.Columns collection sizes less than or greater than the
        /// sourceRow.Table.Columns collection.
        /// </summary>
        public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
        {
            // Builds a map from each name in ColumnNames to the column to read in sourceRow's
            // table. The returned dictionary always holds all 21 names: either the complete run
            // found by the scan below or, when there is none, each name mapped through GetAlias.
            string columnAlias = "";
            Dictionary <string, string> resolvedAliases = new Dictionary<string, string>();
            // The scan runs only when the table is strictly wider than ColumnNames, as with a
            // result that has extra columns around these 21. With 21 or fewer columns the names
            // map straight through GetAlias, and the constructors skip whichever are missing from
            // the table.
            if (sourceRow.Table.Columns.Count > ColumnNames.Length)
            {
                int columnIndex = 0;
                int totalColumns = sourceRow.Table.Columns.Count;
                int aliasIndex = 0;
                int totalAliases = ColumnNames.Length;
                // Looks for 21 consecutive columns whose names start with the aliases of
                // ColumnNames, in order. A match advances both indexes. A mismatch restarts at the
                // first name and clears the partial map. Example with 23 columns [Extra, PartId,
                // PartName, …, PartInUseStateId, Other]: Extra fails against PartId and is
                // skipped, the next 21 match, and the loop stops with aliasIndex at 21.
                while (columnIndex < totalColumns && aliasIndex < totalAliases)
                {
                    columnAlias = GetAlias(aliases, ColumnNames[aliasIndex]);
                    // StartsWith makes this a prefix test, so a column named PartId1 also matches
                    // PartId. The actual column name is what gets stored, so the constructors read
                    // that column.
                    if (sourceRow.Table.Columns[columnIndex].ColumnName.StartsWith(columnAlias))
                    {
                        resolvedAliases.Add(ColumnNames[aliasIndex], sourceRow.Table.Columns[columnIndex].ColumnName);
                        ++columnIndex;
                        ++aliasIndex;
                    }
                    else
                    {
                        // The table column only advances when the mismatch was on the first name;
                        // otherwise the column that broke a run is retried as the start of a new
                        // one. Without this increment, a first-name mismatch would move neither
                        // index and the loop would never end.
                        if (aliasIndex == 0) ++columnIndex;
                        aliasIndex = 0;
                        resolvedAliases.Clear();
                    }
                }

                // A run cut short by the end of the table, before all 21 names matched, is
                // discarded here, so a partial map never reaches the constructors.
                if (aliasIndex != ColumnNames.Length)
                {
                    resolvedAliases.Clear();
                }
            }
            // Reached when the scan was skipped or found no complete run. Every name then maps to
            // its alias or to itself, and the constructors check each one against the table
            // separately.
            if(resolvedAliases.Count == 0)
            {
                foreach (string columnName in ColumnNames)
                {
                    resolvedAliases.Add(columnName, GetAlias(aliases, columnName));
                }
            }

            return resolvedAliases;
        }

        /// <summary>
        /// Returns the alias name, if the columnName is given in an alias name replacement list.
        /// </summary>
        public static string GetAlias(Tuple<string,string>[] aliases, string columnName)
        {
      // Aliases are (column name, replacement) pairs. The first pair whose Item1 equals columnName
      // by case-sensitive string equality supplies the result. Example: with [(PartName, Name)],
      // GetAlias returns Name for PartName and RootName unchanged for RootName. A null array also
      // returns the name unchanged.
      if(aliases!= null)
      {
          Tuple<string, string> alias = Array.Find(aliases, x=> x.Item1 == columnName);
          columnName =   alias !=null ? alias.Item2 : columnName;
          }
          return columnName;
        }
        #endregion data methods

        #region SQL Methods

        /// <summary>
        /// Select a single row from the table and return
        /// </summary>
        public static vPartStatus SelectOne(Database database)
        {
            // Runs an unfiltered select with no ORDER BY and wraps only the first returned row.
            // When vPartStatus holds several rows, the database's row order decides which one
            // comes back. An empty result gives null.
            vPartStatus member =  null;
            string query = "SELECT * FROM vPartStatus";
            DataTable results = database.ExecuteSelect(query);
            if (results.Rows.Count > 0)
            {
                // The row is loaded without aliases, so column names resolve as ResolveColumns
                // describes. The database is then attached for the parameterless overloads.
                member = new vPartStatus(results.Rows[0]);
                member.mySQLObject = database;
            }

            return member;
        }

        public static void SelectMax()
        {
        }

        /// <summary>
        /// Select many rows from the table
        /// </summary>
        public static List<vPartStatus> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            // Builds the query from up to three optional parts. where and orderBy are inserted as
            // raw SQL after the WHERE and ORDER BY keywords this method adds, so callers pass only
            // the condition and the sort list, or empty strings (not null) to omit them. A
            // rowCount above zero adds TOP; zero or less returns all rows. Example: SelectMany(db,
            // "PartStateId = 2", "PartName", 10) runs SELECT TOP 10 * FROM vPartStatus WHERE
            // PartStateId = 2 ORDER BY PartName.
            List<vPartStatus> members = new List<vPartStatus>();
            string query = "";
            if (rowCount > 0)
            {
                if (where.Length > 0)
                {
                  query = string.Format("SELECT TOP {0} * FROM vPartStatus WHERE {1}", rowCount, where);
                }
                else{
                 query = string.Format("SELECT TOP {0} * FROM vPartStatus", rowCount);
                }
            }
            else if (where.Length > 0)
            {
                query = string.Format("SELECT * FROM vPartStatus WHERE {0}", where);
            }
            else{
                query = string.Format("SELECT * FROM vPartStatus");
            }

            // ORDER BY is appended after whichever of the four select forms was chosen, so it
            // comes after the WHERE condition when both are given.
            if (orderBy.Length > 0)
            {
                query += string.Format(" ORDER BY {0}", orderBy);
            }
            DataTable results = database.ExecuteSelect(query);
            // Each row becomes a record with no pending changes and the same database attached. An
            // empty result gives an empty list, never null.
            foreach (DataRow row in results.Rows)
            {
                vPartStatus member = new vPartStatus(row);
                member.mySQLObject = database;
                members.Add(member);
            }

            return members;
        }

        /// <summary>
        /// Create insert sql command 
        /// </summary>
        public string CreateInsert()
        {
            // Builds an INSERT naming only the columns whose dirty flag is set, in ColumnNames
            // order. Names and values grow in two parallel strings sharing one delimiter, so the
            // Nth name always pairs with the Nth value. Example: after PartId = 7 and Comments =
            // "it's", the result is INSERT INTO vPartStatus(PartId,Comments) VALUES (7,'it''s').
            // The flags are only read here; clearing them is left to Insert.
            string sqlInsertFields = "INSERT INTO vPartStatus";
            string sqlFields = "(";
            string sqlInsertValues = " VALUES (";

            // The delimiter is empty until the first column is written and a comma afterwards. It
            // also serves as the test for whether anything was written at all.
            string sqlDelimiter = "";
            if (PartIdDirty)
            {
            sqlFields += string.Format("{0}PartId", sqlDelimiter);
            sqlInsertValues += string.Format("{0}{1}", sqlDelimiter, _PartId);
                sqlDelimiter = ",";
            }

            if (PartNameDirty)
            {
            sqlFields += string.Format("{0}PartName", sqlDelimiter);
                string PartNameTemp = PartName; 
                // Single quotes are doubled so the text stays one SQL string literal. PartName and
                // ComponentTypeName have no null branch here and are always written as quoted
                // text.
                PartNameTemp = PartNameTemp.Replace("'", "''");
            sqlInsertValues += string.Format("{0}'{1}'", sqlDelimiter, PartNameTemp);
                sqlDelimiter = ",";
            }

            if (RootIdDirty)
            {
            sqlFields += string.Format("{0}RootId", sqlDelimiter);
                // Nullable numbers become the null keyword when empty and the bare number
                // otherwise.
                if (_RootId == null)
                {
                       sqlInsertValues += string.Format("{0}null", sqlDelimiter);
                }else{
                  sqlInsertValues += string.Format("{0}{1}", sqlDelimiter, _RootId);
                 }
                sqlDelimiter = ",";
            }

            if (RootNameDirty)
            {
            sqlFields += string.Format("{0}RootName", sqlDelimiter);
                string RootNameTemp = RootName; 
                // The null-conditional Replace keeps a null RootName null, and the next step then
                // writes null instead of a quoted string.
                RootNameTemp = RootNameTemp?.Replace("'", "''");
            sqlInsertValues += RootNameTemp == null ? string.Format("{0}null", sqlDelimiter) : string.Format("{0}'{1}'", sqlDelimiter, RootNameTemp);
                sqlDelimiter = ",";
            }

            if (ComponentTypeIdDirty)
            {
            sqlFields += string.Format("{0}ComponentTypeId", sqlDelimiter);
            // Non-nullable ids are written as the plain int with no null branch, including
            // Constants.UNDEFINEDINT if that is the current value.
            sqlInsertValues += string.Format("{0}{1}", sqlDelimiter, _ComponentTypeId);
                sqlDelimiter = ",";
            }

            if (ComponentTypeNameDirty)
            {
            sqlFields += string.Format("{0}ComponentTypeName", sqlDelimiter);
                string ComponentTypeNameTemp = ComponentTypeName; 
                ComponentTypeNameTemp = ComponentTypeNameTemp.Replace("'", "''");
            sqlInsertValues += string.Format("{0}'{1}'", sqlDelimiter, ComponentTypeNameTemp);
                sqlDelimiter = ",";
            }

            if (LocationStateIdDirty)
            {
            sqlFields += string.Format("{0}LocationStateId", sqlDelimiter);
                if (_LocationStateId == null)
                {
                       sqlInsertValues += string.Format("{0}null", sqlDelimiter);
                }else{
                  sqlInsertValues += string.Format("{0}{1}", sqlDelimiter, _LocationStateId);
                 }
                sqlDelimiter = ",";
            }

            if (LocationStateNameDirty)
            {
            sqlFields += string.Format("{0}LocationStateName", sqlDelimiter);
                string LocationStateNameTemp = LocationStateName; 
                LocationStateNameTemp = LocationStateNameTemp?.Replace("'", "''");
            sqlInsertValues += LocationStateNameTemp == null ? string.Format("{0}null", sqlDelimiter) : string.Format("{0}'{1}'", sqlDelimiter, LocationStateNameTemp);
                sqlDelimiter = ",";
            }

            if (TaskIdDirty)
            {
            sqlFields += string.Format("{0}TaskId", sqlDelimiter);
                if (_TaskId == null)
                {
                       sqlInsertValues += string.Format("{0}null", sqlDelimiter);
                }else{
                  sqlInsertValues += string.Format("{0}{1}", sqlDelimiter, _TaskId);
                 }
                sqlDelimiter = ",";
            }

            if (TaskGroupInstanceIdDirty)
            {
            sqlFields += string.Format("{0}TaskGroupInstanceId", sqlDelimiter);
                if (_TaskGroupInstanceId == null)
                {
                       sqlInsertValues += string.Format("{0}null", sqlDelimiter);
                }else{
                  sqlInsertValues += string.Format("{0}{1}", sqlDelimiter, _TaskGroupInstanceId);
                 }
                sqlDelimiter = ",";
            }

            if (PerformTimeDirty)
            {
            sqlFields += string.Format("{0}PerformTime", sqlDelimiter);
                if (_PerformTime == null)
                {
                       sqlInsertValues += string.Format("{0}null", sqlDelimiter);
                }else{
                  // The invariant culture keeps the date and time separators independent of the
                  // machine's regional settings. The T between date and time is a quoted literal
                  // in the format string.
                  sqlInsertValues += string.Format("{0}'{1}'", sqlDelimiter, _PerformTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                }
                sqlDelimiter = ",";
            }

            if (RefurbishRequiredDateDirty)
            {
            sqlFields += string.Format("{0}RefurbishRequiredDate", sqlDelimiter);
                if (_RefurbishRequiredDate == null)
                {
                       sqlInsertValues += string.Format("{0}null", sqlDelimiter);
                }else{
                  sqlInsertValues += string.Format("{0}'{1}'", sqlDelimiter, _RefurbishRequiredDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                }
                sqlDelimiter = ",";
            }

            if (RefurbishRequiredByWorkerIdDirty)
            {
            sqlFields += string.Format("{0}RefurbishRequiredByWorkerId", sqlDelimiter);
                if (_RefurbishRequiredByWorkerId == null)
                {
                       sqlInsertValues += string.Format("{0}null", sqlDelimiter);
                }else{
                  sqlInsertValues += string.Format("{0}{1}", sqlDelimiter, _RefurbishRequiredByWorkerId);
                 }
                sqlDelimiter = ",";
            }

            if (RefurbishVendorIdDirty)
            {
            sqlFields += string.Format("{0}RefurbishVendorId", sqlDelimiter);
                if (_RefurbishVendorId == null)
                {
                       sqlInsertValues += string.Format("{0}null", sqlDelimiter);
                }else{
                  sqlInsertValues += string.Format("{0}{1}", sqlDelimiter, _RefurbishVendorId);
                 }
                sqlDelimiter = ",";
            }

            if (DepartureDateDirty)
            {
            sqlFields += string.Format("{0}DepartureDate", sqlDelimiter);
                if (_DepartureDate == null)
                {
                       sqlInsertValues += string.Format("{0}null", sqlDelimiter);
                }else{
                  sqlInsertValues += string.Format("{0}'{1}'", sqlDelimiter, _DepartureDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                }
                sqlDelimiter = ",";
            }

            if (EstimatedArrivalDateDirty)
            {
            sqlFields += string.Format("{0}EstimatedArrivalDate", sqlDelimiter);
                if (_EstimatedArrivalDate == null)
                {
                       sqlInsertValues += string.Format("{0}null", sqlDelimiter);
                }else{
                  sqlInsertValues += string.Format("{0}'{1}'", sqlDelimiter, _EstimatedArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                }
                sqlDelimiter = ",";
            }

            if (ArrivalDateDirty)
            {
            sqlFields += string.Format("{0}ArrivalDate", sqlDelimiter);
                if (_ArrivalDate == null)
                {
                       sqlInsertValues += string.Format("{0}null", sqlDelimiter);
                }else{
                  sqlInsertValues += string.Format("{0}'{1}'", sqlDelimiter, _ArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                }
                sqlDelimiter = ",";
            }

            if (CommentsDirty)
            {
            sqlFields += string.Format("{0}Comments", sqlDelimiter);
                string CommentsTemp = Comments; 
                CommentsTemp = CommentsTemp?.Replace("'", "''");
            // Comments gets the same quote doubling, so every apostrophe in text up to
            // CommentsMaxLength long becomes two inside the literal.
            sqlInsertValues += CommentsTemp == null ? string.Format("{0}null", sqlDelimiter) : string.Format("{0}'{1}'", sqlDelimiter, CommentsTemp);
                sqlDelimiter = ",";
            }

            if (PartLifeStateIdDirty)
            {
            sqlFields += string.Format("{0}PartLifeStateId", sqlDelimiter);
                if (_PartLifeStateId == null)
                {
                       sqlInsertValues += string.Format("{0}null", sqlDelimiter);
                }else{
                  sqlInsertValues += string.Format("{0}{1}", sqlDelimiter, _PartLifeStateId);
                 }
                sqlDelimiter = ",";
            }

            if (PartStateIdDirty)
            {
            sqlFields += string.Format("{0}PartStateId", sqlDelimiter);
            // PartStateId, the last non-nullable column, is written as a bare number like PartId
            // and ComponentTypeId.
            sqlInsertValues += string.Format("{0}{1}", sqlDelimiter, _PartStateId);
                sqlDelimiter = ",";
            }

            if (PartInUseStateIdDirty)
            {
            sqlFields += string.Format("{0}PartInUseStateId", sqlDelimiter);
                if (_PartInUseStateId == null)
                {
                       sqlInsertValues += string.Format("{0}null", sqlDelimiter);
                }else{
                  sqlInsertValues += string.Format("{0}{1}", sqlDelimiter, _PartInUseStateId);
                 }
                sqlDelimiter = ",";
            }

          // With no dirty column, the method returns an empty string rather than an INSERT with
          // empty lists, and Insert treats that as nothing to do.
          if (sqlDelimiter.Length == 0) return "";
          string sqlCommand = sqlInsertFields;
            sqlCommand += sqlFields + ")";
            sqlCommand += sqlInsertValues + ")";
            return sqlCommand;
       }

        /// <summary>
        /// Insert a row to the table
        /// </summary>
        public  InsertResults Insert(Database database)
        {
            // Sends the CreateInsert statement. When nothing is dirty, it returns null without
            // calling the database. When the insert reports no rows or returns null, all flags
            // stay set, so a later call sends the same statement again.
            InsertResults ret = null;
            string sqlCommand = CreateInsert();
            if (sqlCommand.Length > 0)
            {
                ret = database.ExecuteInsert(sqlCommand);
                if(ret != null && ret.RowCount > 0)
                {
                     // Only a non-null result with a positive RowCount counts as success and makes
                     // the current values the new baseline.
                     dirty = false;
                    
                     PartIdDirty = false;
                     PartNameDirty = false;
                     RootIdDirty = false;
                     RootNameDirty = false;
                     ComponentTypeIdDirty = false;
                     ComponentTypeNameDirty = false;
                     LocationStateIdDirty = false;
                     LocationStateNameDirty = false;
                     TaskIdDirty = false;
                     TaskGroupInstanceIdDirty = false;
                     PerformTimeDirty = false;
                     RefurbishRequiredDateDirty = false;
                     RefurbishRequiredByWorkerIdDirty = false;
                     RefurbishVendorIdDirty = false;
                     DepartureDateDirty = false;
                     EstimatedArrivalDateDirty = false;
                     ArrivalDateDirty = false;
                     CommentsDirty = false;
                     PartLifeStateIdDirty = false;
                     PartStateIdDirty = false;
                     PartInUseStateIdDirty = false;
                     // Refreshing the snapshots means a later Update(database, where) sees no
                     // difference for the columns just inserted, and ResetRecord returns to the
                     // inserted values.
                     _PartId_ORIG = _PartId;
                     _PartName_ORIG = _PartName;
                     _RootId_ORIG = _RootId;
                     _RootName_ORIG = _RootName;
                     _ComponentTypeId_ORIG = _ComponentTypeId;
                     _ComponentTypeName_ORIG = _ComponentTypeName;
                     _LocationStateId_ORIG = _LocationStateId;
                     _LocationStateName_ORIG = _LocationStateName;
                     _TaskId_ORIG = _TaskId;
                     _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
                     _PerformTime_ORIG = _PerformTime;
                     _RefurbishRequiredDate_ORIG = _RefurbishRequiredDate;
                     _RefurbishRequiredByWorkerId_ORIG = _RefurbishRequiredByWorkerId;
                     _RefurbishVendorId_ORIG = _RefurbishVendorId;
                     _DepartureDate_ORIG = _DepartureDate;
                     _EstimatedArrivalDate_ORIG = _EstimatedArrivalDate;
                     _ArrivalDate_ORIG = _ArrivalDate;
                     _Comments_ORIG = _Comments;
                     _PartLifeStateId_ORIG = _PartLifeStateId;
                     _PartStateId_ORIG = _PartStateId;
                     _PartInUseStateId_ORIG = _PartInUseStateId;
                    
                }
            }
            return ret;
        }

        /// <summary>
        /// Insert a row to the table
        /// </summary>
        public InsertResults Insert()
        {
            // Uses the attached database and throws when there is none. This keeps a missing
            // database distinct from the null that Insert(database) returns when nothing is dirty.
            InsertResults ret = null;
            if (mySQLObject != null)
            {
                ret =  Insert(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return ret; 
        }
        /// <summary>
        /// Create update sql command for the current record
        /// </summary>
        public string CreateUpdate()
        {
            // Builds an UPDATE from the per-column dirty flags, with no WHERE clause. The record
            // flag is cleared first and raised again by each dirty column, so calling this method
            // changes the dirty state. Example: after RootId = null and PartStateId = 3, it
            // returns UPDATE vPartStatus SET RootId = NULL,PartStateId = 3.
            string sqlCommand = "";
            if (dirty)
            {
                dirty = false;
                string sqlDelimiter = "";
                string sqlClause = "";

                sqlCommand = "UPDATE vPartStatus SET ";

                if (PartIdDirty)
                {
                    dirty = true;
                    // A non-nullable column is written unconditionally as a number once its flag
                    // is set.
                    sqlClause = string.Format("{0}PartId = {1}", sqlDelimiter, _PartId);
                    sqlDelimiter = ",";
                    sqlCommand += sqlClause;
                }

                if (PartNameDirty)
                {
                    dirty = true;
                    // PartName is sent as NULL when it holds Constants.UNDEFINEDSTRING, its
                    // declared default, and as quoted text otherwise. ComponentTypeName follows
                    // the same rule.
                    if (_PartName == Constants.UNDEFINEDSTRING)
                    {
                        sqlClause = string.Format("{0}PartName = NULL", sqlDelimiter, _PartName);
                    }
                    else
                    {
                        string PartNameTemp = PartName;
                        PartNameTemp = PartNameTemp.Replace("'", "''");
                        sqlClause = string.Format("{0}PartName = '{1}'", sqlDelimiter, PartNameTemp);
                    }
                    sqlDelimiter = ",";
                    sqlCommand += sqlClause;
                }

                if (RootIdDirty)
                {
                    dirty = true;
                    if (_RootId == null)
                    {
                        sqlClause = string.Format("{0}RootId = NULL", sqlDelimiter, _RootId);
                    }
                    else
                    {
                        sqlClause = string.Format("{0}RootId = {1}", sqlDelimiter, _RootId);
                    }
                    sqlDelimiter = ",";
                    sqlCommand += sqlClause;
                }

                if (RootNameDirty)
                {
                    dirty = true;
                    // Nullable strings test for null, not Constants.UNDEFINEDSTRING, before
                    // quoting.
                    if (_RootName == null)
                    {
                        sqlClause = string.Format("{0}RootName = NULL", sqlDelimiter, _RootName);
                    }
                    else
                    {
                        string RootNameTemp = RootName;
                        RootNameTemp = RootNameTemp.Replace("'", "''");
                        sqlClause = string.Format("{0}RootName = '{1}'", sqlDelimiter, RootNameTemp);
                    }
                    sqlDelimiter = ",";
                    sqlCommand += sqlClause;
                }

                if (ComponentTypeIdDirty)
                {
                    dirty = true;
                    sqlClause = string.Format("{0}ComponentTypeId = {1}", sqlDelimiter, _ComponentTypeId);
                    sqlDelimiter = ",";
                    sqlCommand += sqlClause;
                }

                if (ComponentTypeNameDirty)
                {
                    dirty = true;
                    if (_ComponentTypeName == Constants.UNDEFINEDSTRING)
                    {
                        sqlClause = string.Format("{0}ComponentTypeName = NULL", sqlDelimiter, _ComponentTypeName);
                    }
                    else
                    {
                        string ComponentTypeNameTemp = ComponentTypeName;
                        ComponentTypeNameTemp = ComponentTypeNameTemp.Replace("'", "''");
                        sqlClause = string.Format("{0}ComponentTypeName = '{1}'", sqlDelimiter, ComponentTypeNameTemp);
                    }
                    sqlDelimiter = ",";
                    sqlCommand += sqlClause;
                }

                if (LocationStateIdDirty)
                {
                    dirty = true;
                    if (_LocationStateId == null)
                    {
                        sqlClause = string.Format("{0}LocationStateId = NULL", sqlDelimiter, _LocationStateId);
                    }
                    else
                    {
                        sqlClause = string.Format("{0}LocationStateId = {1}", sqlDelimiter, _LocationStateId);
                    }
                    sqlDelimiter = ",";
                    sqlCommand += sqlClause;
                }

                if (LocationStateNameDirty)
                {
                    dirty = true;
                    if (_LocationStateName == null)
                    {
                        sqlClause = string.Format("{0}LocationStateName = NULL", sqlDelimiter, _LocationStateName);
                    }
                    else
                    {
                        string LocationStateNameTemp = LocationStateName;
                        LocationStateNameTemp = LocationStateNameTemp.Replace("'", "''");
                        sqlClause = string.Format("{0}LocationStateName = '{1}'", sqlDelimiter, LocationStateNameTemp);
                    }
                    sqlDelimiter = ",";
                    sqlCommand += sqlClause;
                }

                if (TaskIdDirty)
                {
                    dirty = true;
                    if (_TaskId == null)
                    {
                        sqlClause = string.Format("{0}TaskId = NULL", sqlDelimiter, _TaskId);
                    }
                    else
                    {
                        sqlClause = string.Format("{0}TaskId = {1}", sqlDelimiter, _TaskId);
                    }
                    sqlDelimiter = ",";
                    sqlCommand += sqlClause;
                }

                if (TaskGroupInstanceIdDirty)
                {
                    dirty = true;
                    if (_TaskGroupInstanceId == null)
                    {
                        sqlClause = string.Format("{0}TaskGroupInstanceId = NULL", sqlDelimiter, _TaskGroupInstanceId);
                    }
                    else
                    {
                        sqlClause = string.Format("{0}TaskGroupInstanceId = {1}", sqlDelimiter, _TaskGroupInstanceId);
                    }
                    sqlDelimiter = ",";
                    sqlCommand += sqlClause;
                }

                if (PerformTimeDirty)
                {
                    dirty = true;
                    if (_PerformTime == null)
                    {
                        sqlClause = string.Format("{0}PerformTime = NULL", sqlDelimiter, _PerformTime);
                    }
                    else
                    {
                        // Same millisecond invariant-culture text as CreateInsert, so an inserted
                        // and an updated date are written identically.
                        sqlClause = string.Format("{0}PerformTime = '{1}'", sqlDelimiter, _PerformTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    sqlDelimiter = ",";
                    sqlCommand += sqlClause;
                }

                if (RefurbishRequiredDateDirty)
                {
                    dirty = true;
                    if (_RefurbishRequiredDate == null)
                    {
                        sqlClause = string.Format("{0}RefurbishRequiredDate = NULL", sqlDelimiter, _RefurbishRequiredDate);
                    }
                    else
                    {
                        sqlClause = string.Format("{0}RefurbishRequiredDate = '{1}'", sqlDelimiter, _RefurbishRequiredDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    sqlDelimiter = ",";
                    sqlCommand += sqlClause;
                }

                if (RefurbishRequiredByWorkerIdDirty)
                {
                    dirty = true;
                    if (_RefurbishRequiredByWorkerId == null)
                    {
                        sqlClause = string.Format("{0}RefurbishRequiredByWorkerId = NULL", sqlDelimiter, _RefurbishRequiredByWorkerId);
                    }
                    else
                    {
                        sqlClause = string.Format("{0}RefurbishRequiredByWorkerId = {1}", sqlDelimiter, _RefurbishRequiredByWorkerId);
                    }
                    sqlDelimiter = ",";
                    sqlCommand += sqlClause;
                }

                if (RefurbishVendorIdDirty)
                {
                    dirty = true;
                    if (_RefurbishVendorId == null)
                    {
                        sqlClause = string.Format("{0}RefurbishVendorId = NULL", sqlDelimiter, _RefurbishVendorId);
                    }
                    else
                    {
                        sqlClause = string.Format("{0}RefurbishVendorId = {1}", sqlDelimiter, _RefurbishVendorId);
                    }
                    sqlDelimiter = ",";
                    sqlCommand += sqlClause;
                }

                if (DepartureDateDirty)
                {
                    dirty = true;
                    if (_DepartureDate == null)
                    {
                        sqlClause = string.Format("{0}DepartureDate = NULL", sqlDelimiter, _DepartureDate);
                    }
                    else
                    {
                        sqlClause = string.Format("{0}DepartureDate = '{1}'", sqlDelimiter, _DepartureDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    sqlDelimiter = ",";
                    sqlCommand += sqlClause;
                }

                if (EstimatedArrivalDateDirty)
                {
                    dirty = true;
                    if (_EstimatedArrivalDate == null)
                    {
                        sqlClause = string.Format("{0}EstimatedArrivalDate = NULL", sqlDelimiter, _EstimatedArrivalDate);
                    }
                    else
                    {
                        sqlClause = string.Format("{0}EstimatedArrivalDate = '{1}'", sqlDelimiter, _EstimatedArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    sqlDelimiter = ",";
                    sqlCommand += sqlClause;
                }

                if (ArrivalDateDirty)
                {
                    dirty = true;
                    if (_ArrivalDate == null)
                    {
                        sqlClause = string.Format("{0}ArrivalDate = NULL", sqlDelimiter, _ArrivalDate);
                    }
                    else
                    {
                        sqlClause = string.Format("{0}ArrivalDate = '{1}'", sqlDelimiter, _ArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    sqlDelimiter = ",";
                    sqlCommand += sqlClause;
                }

                if (CommentsDirty)
                {
                    dirty = true;
                    if (_Comments == null)
                    {
                        sqlClause = string.Format("{0}Comments = NULL", sqlDelimiter, _Comments);
                    }
                    else
                    {
                        string CommentsTemp = Comments;
                        CommentsTemp = CommentsTemp.Replace("'", "''");
                        sqlClause = string.Format("{0}Comments = '{1}'", sqlDelimiter, CommentsTemp);
                    }
                    sqlDelimiter = ",";
                    sqlCommand += sqlClause;
                }

                if (PartLifeStateIdDirty)
                {
                    dirty = true;
                    if (_PartLifeStateId == null)
                    {
                        sqlClause = string.Format("{0}PartLifeStateId = NULL", sqlDelimiter, _PartLifeStateId);
                    }
                    else
                    {
                        sqlClause = string.Format("{0}PartLifeStateId = {1}", sqlDelimiter, _PartLifeStateId);
                    }
                    sqlDelimiter = ",";
                    sqlCommand += sqlClause;
                }

                if (PartStateIdDirty)
                {
                    dirty = true;
                    sqlClause = string.Format("{0}PartStateId = {1}", sqlDelimiter, _PartStateId);
                    sqlDelimiter = ",";
                    sqlCommand += sqlClause;
                }

                if (PartInUseStateIdDirty)
                {
                    dirty = true;
                    if (_PartInUseStateId == null)
                    {
                        sqlClause = string.Format("{0}PartInUseStateId = NULL", sqlDelimiter, _PartInUseStateId);
                    }
                    else
                    {
                        sqlClause = string.Format("{0}PartInUseStateId = {1}", sqlDelimiter, _PartInUseStateId);
                    }
                    sqlDelimiter = ",";
                    sqlCommand += sqlClause;
                }

            }
            // Empties the command when no column flag was set, so callers never receive a bare
            // UPDATE vPartStatus SET with no assignments.
            if (!dirty)
            {
                sqlCommand = "";
            }

            return sqlCommand;
        }

        /// <summary>
        /// Update a record in the table
        /// </summary>
        public bool UpdateNoWhereClause(Database database)
        {
            // Runs the CreateUpdate statement, which has no WHERE clause, so the database applies
            // the assignments to all rows of vPartStatus. When nothing is dirty, it returns true
            // without calling the database. Success means at least one affected row.
            bool updatestatus = true;
            string sqlCommand = CreateUpdate();
            if (sqlCommand.Length > 0)
            {
                updatestatus = database.ExecuteUpdate(sqlCommand) > 0;
                if (updatestatus)
                {
                    // On success every flag is cleared and every snapshot refreshed, as after
                    // Insert. On failure the flags remain, and dirty stays true because
                    // CreateUpdate left it raised.
                    dirty = false;
                    
                     PartIdDirty = false;
                     PartNameDirty = false;
                     RootIdDirty = false;
                     RootNameDirty = false;
                     ComponentTypeIdDirty = false;
                     ComponentTypeNameDirty = false;
                     LocationStateIdDirty = false;
                     LocationStateNameDirty = false;
                     TaskIdDirty = false;
                     TaskGroupInstanceIdDirty = false;
                     PerformTimeDirty = false;
                     RefurbishRequiredDateDirty = false;
                     RefurbishRequiredByWorkerIdDirty = false;
                     RefurbishVendorIdDirty = false;
                     DepartureDateDirty = false;
                     EstimatedArrivalDateDirty = false;
                     ArrivalDateDirty = false;
                     CommentsDirty = false;
                     PartLifeStateIdDirty = false;
                     PartStateIdDirty = false;
                     PartInUseStateIdDirty = false;
                     _PartId_ORIG = _PartId;
                     _PartName_ORIG = _PartName;
                     _RootId_ORIG = _RootId;
                     _RootName_ORIG = _RootName;
                     _ComponentTypeId_ORIG = _ComponentTypeId;
                     _ComponentTypeName_ORIG = _ComponentTypeName;
                     _LocationStateId_ORIG = _LocationStateId;
                     _LocationStateName_ORIG = _LocationStateName;
                     _TaskId_ORIG = _TaskId;
                     _TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
                     _PerformTime_ORIG = _PerformTime;
                     _RefurbishRequiredDate_ORIG = _RefurbishRequiredDate;
                     _RefurbishRequiredByWorkerId_ORIG = _RefurbishRequiredByWorkerId;
                     _RefurbishVendorId_ORIG = _RefurbishVendorId;
                     _DepartureDate_ORIG = _DepartureDate;
                     _EstimatedArrivalDate_ORIG = _EstimatedArrivalDate;
                     _ArrivalDate_ORIG = _ArrivalDate;
                     _Comments_ORIG = _Comments;
                     _PartLifeStateId_ORIG = _PartLifeStateId;
                     _PartStateId_ORIG = _PartStateId;
                     _PartInUseStateId_ORIG = _PartInUseStateId;
                    
                }
            }
            return updatestatus;
        }

        /// <summary>
        /// Update a record in the table
        /// </summary>
        public bool UpdateNoWhereClause()
        {
        // Uses the attached database, throwing when there is none.
        bool ret = false;
            if (mySQLObject != null)
            {
                ret = UpdateNoWhereClause(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return ret;
        }
        /// <summary>
        /// Create an update a record in the table based on the current records key
        /// </summary>
        public bool Update(Database database, string where)
        {
            // Builds its SET list by comparing each current value with its _ORIG snapshot, not by
            // reading dirty flags. A column set and then set back to its old value is skipped
            // here, although CreateUpdate would include it. The where text is appended after one
            // space with no keyword added, so it must contain WHERE itself, unlike SelectMany and
            // Delete. Example: with PartStateId changed from 2 to 3, Update(db, "WHERE PartId =
            // 7") sends UPDATE vPartStatus SET PartStateId = 3 WHERE PartId = 7.
            bool updatestatus = true;
            string sqlDelimiter = "";
            string sqlClause = "";
            string sqlCommand = "UPDATE vPartStatus SET ";

            if (_PartId != _PartId_ORIG)
            {
                sqlClause = string.Format("{0}PartId = {1}", sqlDelimiter, _PartId);
                sqlDelimiter = ",";
                sqlCommand += sqlClause;
            }
            // String != compares by value, so only an actual text change produces a clause.
            if (_PartName != _PartName_ORIG)
            {
                string PartNameTemp = PartName;
                PartNameTemp = PartNameTemp.Replace("'", "''");
                sqlClause = string.Format("{0}PartName = '{1}'", sqlDelimiter, PartNameTemp);
                sqlDelimiter = ",";
                sqlCommand += sqlClause;
            }
            if (_RootId != _RootId_ORIG)
            {
                // ?.ToString() ?? "NULL" writes the NULL keyword for an empty nullable and the
                // number otherwise. Comparing int? with != counts a change between null and a
                // value as a difference.
                sqlClause = string.Format("{0}RootId = {1}", sqlDelimiter, _RootId?.ToString() ?? "NULL");
                sqlDelimiter = ",";
                sqlCommand += sqlClause;
            }
            if (_RootName != _RootName_ORIG)
            {
                string RootNameTemp = RootName;
                RootNameTemp = RootNameTemp?.Replace("'", "''");
                sqlClause = RootNameTemp == null ? string.Format("{0}RootName = NULL", sqlDelimiter) : string.Format("{0}RootName = '{1}'", sqlDelimiter, RootNameTemp);
                sqlDelimiter = ",";
                sqlCommand += sqlClause;
            }
            if (_ComponentTypeId != _ComponentTypeId_ORIG)
            {
                sqlClause = string.Format("{0}ComponentTypeId = {1}", sqlDelimiter, _ComponentTypeId);
                sqlDelimiter = ",";
                sqlCommand += sqlClause;
            }
            if (_ComponentTypeName != _ComponentTypeName_ORIG)
            {
                string ComponentTypeNameTemp = ComponentTypeName;
                ComponentTypeNameTemp = ComponentTypeNameTemp.Replace("'", "''");
                sqlClause = string.Format("{0}ComponentTypeName = '{1}'", sqlDelimiter, ComponentTypeNameTemp);
                sqlDelimiter = ",";
                sqlCommand += sqlClause;
            }
            if (_LocationStateId != _LocationStateId_ORIG)
            {
                sqlClause = string.Format("{0}LocationStateId = {1}", sqlDelimiter, _LocationStateId?.ToString() ?? "NULL");
                sqlDelimiter = ",";
                sqlCommand += sqlClause;
            }
            if (_LocationStateName != _LocationStateName_ORIG)
            {
                string LocationStateNameTemp = LocationStateName;
                LocationStateNameTemp = LocationStateNameTemp?.Replace("'", "''");
                sqlClause = LocationStateNameTemp == null ? string.Format("{0}LocationStateName = NULL", sqlDelimiter) : string.Format("{0}LocationStateName = '{1}'", sqlDelimiter, LocationStateNameTemp);
                sqlDelimiter = ",";
                sqlCommand += sqlClause;
            }
            if (_TaskId != _TaskId_ORIG)
            {
                sqlClause = string.Format("{0}TaskId = {1}", sqlDelimiter, _TaskId?.ToString() ?? "NULL");
                sqlDelimiter = ",";
                sqlCommand += sqlClause;
            }
            if (_TaskGroupInstanceId != _TaskGroupInstanceId_ORIG)
            {
                sqlClause = string.Format("{0}TaskGroupInstanceId = {1}", sqlDelimiter, _TaskGroupInstanceId?.ToString() ?? "NULL");
                sqlDelimiter = ",";
                sqlCommand += sqlClause;
            }
            if (_PerformTime != _PerformTime_ORIG)
            {
                // A date that changed to null is written as NULL; otherwise it uses the same
                // millisecond invariant-culture text as the other builders.
                sqlClause = _PerformTime == null ? string.Format("{0}PerformTime = NULL", sqlDelimiter) : string.Format("{0}PerformTime = '{1}'", sqlDelimiter, _PerformTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                sqlDelimiter = ",";
                sqlCommand += sqlClause;
            }
            if (_RefurbishRequiredDate != _RefurbishRequiredDate_ORIG)
            {
                sqlClause = _RefurbishRequiredDate == null ? string.Format("{0}RefurbishRequiredDate = NULL", sqlDelimiter) : string.Format("{0}RefurbishRequiredDate = '{1}'", sqlDelimiter, _RefurbishRequiredDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                sqlDelimiter = ",";
                sqlCommand += sqlClause;
            }
            if (_RefurbishRequiredByWorkerId != _RefurbishRequiredByWorkerId_ORIG)
            {
                sqlClause = string.Format("{0}RefurbishRequiredByWorkerId = {1}", sqlDelimiter, _RefurbishRequiredByWorkerId?.ToString() ?? "NULL");
                sqlDelimiter = ",";
                sqlCommand += sqlClause;
            }
            if (_RefurbishVendorId != _RefurbishVendorId_ORIG)
            {
                sqlClause = string.Format("{0}RefurbishVendorId = {1}", sqlDelimiter, _RefurbishVendorId?.ToString() ?? "NULL");
                sqlDelimiter = ",";
                sqlCommand += sqlClause;
            }
            if (_DepartureDate != _DepartureDate_ORIG)
            {
                sqlClause = _DepartureDate == null ? string.Format("{0}DepartureDate = NULL", sqlDelimiter) : string.Format("{0}DepartureDate = '{1}'", sqlDelimiter, _DepartureDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                sqlDelimiter = ",";
                sqlCommand += sqlClause;
            }
            if (_EstimatedArrivalDate != _EstimatedArrivalDate_ORIG)
            {
                sqlClause = _EstimatedArrivalDate == null ? string.Format("{0}EstimatedArrivalDate = NULL", sqlDelimiter) : string.Format("{0}EstimatedArrivalDate = '{1}'", sqlDelimiter, _EstimatedArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                sqlDelimiter = ",";
                sqlCommand += sqlClause;
            }
            if (_ArrivalDate != _ArrivalDate_ORIG)
            {
                sqlClause = _ArrivalDate == null ? string.Format("{0}ArrivalDate = NULL", sqlDelimiter) : string.Format("{0}ArrivalDate = '{1}'", sqlDelimiter, _ArrivalDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                sqlDelimiter = ",";
                sqlCommand += sqlClause;
            }
            if (_Comments != _Comments_ORIG)
            {
                string CommentsTemp = Comments;
                CommentsTemp = CommentsTemp?.Replace("'", "''");
                sqlClause = CommentsTemp == null ? string.Format("{0}Comments = NULL", sqlDelimiter) : string.Format("{0}Comments = '{1}'", sqlDelimiter, CommentsTemp);
                sqlDelimiter = ",";
                sqlCommand += sqlClause;
            }
            if (_PartLifeStateId != _PartLifeStateId_ORIG)
            {
                sqlClause = string.Format("{0}PartLifeStateId = {1}", sqlDelimiter, _PartLifeStateId?.ToString() ?? "NULL");
                sqlDelimiter = ",";
                sqlCommand += sqlClause;
            }
            if (_PartStateId != _PartStateId_ORIG)
            {
                sqlClause = string.Format("{0}PartStateId = {1}", sqlDelimiter, _PartStateId);
                sqlDelimiter = ",";
                sqlCommand += sqlClause;
            }
            if (_PartInUseStateId != _PartInUseStateId_ORIG)
            {
                sqlClause = string.Format("{0}PartInUseStateId = {1}", sqlDelimiter, _PartInUseStateId?.ToString() ?? "NULL");
                sqlDelimiter = ",";
                sqlCommand += sqlClause;
            }
     // The where text is added even when no column changed, but the statement is only sent when at
     // least one clause was written. Otherwise the method returns true without a database call.
     sqlCommand += " " + where;
      if (sqlDelimiter.Length > 0)
            {
                // Returns true when at least one row was affected. Flags and snapshots are left as
                // they are, so another call with no further edits sends the same SET list, and
                // ResetRecord still returns to the pre-update values.
                updatestatus = database.ExecuteUpdate(sqlCommand) > 0;
      }
            return updatestatus;
      }
        /// <summary>
        /// Will update properties when a duplicate key is found, else will insert a new row
        /// </summary>
        public InsertResults InsertOrUpdateNoWhereClause(Database database)
        {
            // Chooses between insert and update by counting every row in vPartStatus, not by
            // looking up this record. An empty table leads to Insert, and any existing row leads
            // to UpdateNoWhereClause. A result with no rows leaves insert true.
            InsertResults ret = null;
            bool insert = true;

            string sqlCommand = string.Format("SELECT COUNT(*) FROM vPartStatus ");

            DataTable results = database.ExecuteSelect(sqlCommand);

            if (results.Rows.Count > 0)
            {
                // Convert.ToInt32 accepts whichever numeric type the count column arrives as in
                // the DataTable.
                insert = (Convert.ToInt32(results.Rows[0][0]) == 0);
            }

            if (insert)
            {
                ret = Insert(database);
                if (ret != null) ret.IdentityValid();
                // The record flag is cleared again after a successful insert; Insert has already
                // cleared it along with the column flags and snapshots.
                if (ret != null && ret.RowCount > 0)
                {
                    dirty = false;
                }
            }
            else
            {
                // UpdateNoWhereClause returns true without sending SQL when nothing is dirty, so
                // this branch can build InsertResults(1) even though no statement ran. A failed
                // update builds InsertResults(0).
                if (UpdateNoWhereClause(database))
                {
                    ret = new InsertResults(1);
                    dirty = false;
                }
                else
                {
                    ret = new InsertResults(0);
                }

            }

            return ret;
        }
        /// <summary>
        /// Will update properties when a duplicate key is found, else will insert a new row
        /// </summary>
        public InsertResults InsertOrUpdateNoWhereClause()
        {
            // Uses the attached database and throws when there is none, as the other parameterless
            // overloads do.
            InsertResults ret = null;
            if (mySQLObject != null)
            {
                ret = InsertOrUpdateNoWhereClause(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return ret;
        }
        /// <summary>
        /// Create a delete sql command for the current record
        /// </summary>
        public string CreateDelete()
        {
            string sqlCommand = "DELETE FROM vPartStatus ";
            string sqlClause = "";
            if (sqlClause.Length == 0){
            throw new Exception("No unique key exists for this table.  Cannot call CreateDelete");
            }

            return sqlCommand;
            }
        /// <summary>
        /// Delete a row from table based on its primary key.
        /// </summary>
        public bool DeleteNoWhereClause(Database database)
        {
            bool deletestatus = true;
            string sqlCommand = CreateDelete();
            if (sqlCommand.Length > 0)
            {
                deletestatus = database.ExecuteDelete(sqlCommand) > 0;

            }
            return deletestatus;
        }

        /// <summary>
        /// Delete a row from table based on its primary key.
        /// </summary>
        public bool DeleteNoWhereClause()
        {
        bool ret = false;
            if (mySQLObject != null)
            {
                ret = DeleteNoWhereClause(mySQLObject);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return ret;
    }
        /// <summary>
        /// Delete row(s) from the database that match the sqlStatement parameter
        /// </summary>
        public static bool Delete(Database database, string where)
            {
            // Deletes every row matching the condition. The WHERE keyword is added here, so where
            // is the bare condition. Example: Delete(db, "PartId = 7") sends DELETE FROM
            // vPartStatus WHERE PartId = 7. Returns true only when at least one row was removed,
            // so a condition matching nothing gives false. Being static, it needs no loaded
            // record.
            bool deletestatus = true;
            string sqlCommand = string.Format("DELETE FROM vPartStatus WHERE {0}", where);
            if(sqlCommand.Length > 0)
                {
                deletestatus = database.ExecuteDelete(sqlCommand) > 0;
                }
                return deletestatus;
            }
   
        /// <summary>
        /// Delete row(s) from the database that match the sqlStatement parameter
        /// </summary>
        public bool Delete(string where)
        {
        // Instance form of the static Delete, using the attached database. The condition does not
        // depend on this record's values, and its fields, snapshots and flags are left unchanged.
        bool ret = false;
            if (mySQLObject != null)
            {
                ret = Delete(mySQLObject, where);
            }
            else
            {
                throw new Exception("SQLObject is null");
            }
            return ret;
    }
        #endregion
 }
}
