/*
 * Maps rows of the vHeat table to an object that tracks changes per column and writes them back as
 * SQL text, with every value formatted into the statement as a literal. Objects are filled in one
 * of three ways: from a DataRow, with ResolveColumns and GetAlias deciding which table column
 * feeds each class column; by copying another instance; or through the properties. Each property
 * setter raises both the object-wide dirty flag and that column's own flag, and each load or
 * successful write copies current values into the matching _ORIG fields. CreateInsert and
 * CreateUpdate choose columns by their dirty flags, while Update(database, where) instead compares
 * each value with its _ORIG snapshot. Instance methods without a Database argument use the
 * Database kept in mySQLObject and throw when it is null, so the object must come from a
 * constructor or Select method that stores one.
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
    /// Every column is held in four members: a current value, an _ORIG snapshot, a public property
    /// and a private ...Dirty flag. Adding or retyping a column means editing all of these together
    /// with ColumnNames, both DataRow constructors, CreateInsert, CreateUpdate, Update, Insert,
    /// UpdateNoWhereClause and ResetRecord, because each of them lists the columns by hand.
    /// </summary>
    public class vHeat
    {
		#region Constructors
        /// <summary>
        /// Leaves every column at its field initializer and mySQLObject null, so the parameterless
        /// Insert, UpdateNoWhereClause, InsertOrUpdateNoWhereClause, DeleteNoWhereClause and
        /// Delete(where) overloads throw for such an object; use the overloads that take a Database
        /// instead.
        /// </summary>
        public vHeat() 
        {
        }

        /// <summary>
        /// Stores the Database for the parameterless persistence overloads. Columns keep their
        /// initializer defaults and no dirty flag is raised, so values must be assigned through the
        /// properties before CreateInsert or CreateUpdate produce any SQL.
        /// </summary>
        public vHeat(CommonLibrary.Database.Database database)
        {
            mySQLObject = database;
        }				

        /// <summary>
        /// Reads the source through its public getters but writes this object's fields directly,
        /// bypassing the setters. The copy therefore starts with no dirty flags, and the source's
        /// current values, including unsaved edits, become the copy's _ORIG baseline. Strings and
        /// nullable values are immutable, so later edits to either object do not show in the other.
        /// </summary>
        public vHeat(vHeat source)
        {            
            // Each value is paired at once with its snapshot, so Update(database, where) on the
            // copy finds nothing to write until a property is changed.
            _HeatId = source.HeatId;
            _HeatId_ORIG = _HeatId;
            _HeatName = source.HeatName;
            _HeatName_ORIG = _HeatName;
            _EAFName = source.EAFName;
            _EAFName_ORIG = _EAFName;
            _EAFStartTime = source.EAFStartTime;
            _EAFStartTime_ORIG = _EAFStartTime;
            _TapStartTime = source.TapStartTime;
            _TapStartTime_ORIG = _TapStartTime;
            _LadleOpenTime = source.LadleOpenTime;
            _LadleOpenTime_ORIG = _LadleOpenTime;
            _LadleCloseTime = source.LadleCloseTime;
            _LadleCloseTime_ORIG = _LadleCloseTime;
            _FinishedTime = source.FinishedTime;
            _FinishedTime_ORIG = _FinishedTime;
            _StirMinutes1 = source.StirMinutes1;
            _StirMinutes1_ORIG = _StirMinutes1;
            _StirMinutes2 = source.StirMinutes2;
            _StirMinutes2_ORIG = _StirMinutes2;
            _StirMinutes = source.StirMinutes;
            _StirMinutes_ORIG = _StirMinutes;
            _LanceMinutes = source.LanceMinutes;
            _LanceMinutes_ORIG = _LanceMinutes;
            _ArcMinutes = source.ArcMinutes;
            _ArcMinutes_ORIG = _ArcMinutes;
            _TapTemperature = source.TapTemperature;
            _TapTemperature_ORIG = _TapTemperature;
            _HoldMinutes = source.HoldMinutes;
            _HoldMinutes_ORIG = _HoldMinutes;
            _LMFName = source.LMFName;
            _LMFName_ORIG = _LMFName;
            _CasterCode = source.CasterCode;
            _CasterCode_ORIG = _CasterCode;
            _CasterName = source.CasterName;
            _CasterName_ORIG = _CasterName;
            _SortOrder = source.SortOrder;
            _SortOrder_ORIG = _SortOrder;
            _HeatInSequence = source.HeatInSequence;
            _HeatInSequence_ORIG = _HeatInSequence;
            _SequenceId = source.SequenceId;
            _SequenceId_ORIG = _SequenceId;
            _LadleId = source.LadleId;
            _LadleId_ORIG = _LadleId;
            _TundishId = source.TundishId;
            _TundishId_ORIG = _TundishId;
            _StirPerformanceId = source.StirPerformanceId;
            _StirPerformanceId_ORIG = _StirPerformanceId;
            _LadleOpenTypeId = source.LadleOpenTypeId;
            _LadleOpenTypeId_ORIG = _LadleOpenTypeId;
            _ServiceLocationId = source.ServiceLocationId;
            _ServiceLocationId_ORIG = _ServiceLocationId;
            _HeatStateId = source.HeatStateId;
            _HeatStateId_ORIG = _HeatStateId;
            _IsDumped = source.IsDumped;
            _IsDumped_ORIG = _IsDumped;
            _ReladledToHeatId = source.ReladledToHeatId;
            _ReladledToHeatId_ORIG = _ReladledToHeatId;
            _ReladledFromHeatId = source.ReladledFromHeatId;
            _ReladledFromHeatId_ORIG = _ReladledFromHeatId;
            _ReladledToHeatName = source.ReladledToHeatName;
            _ReladledToHeatName_ORIG = _ReladledToHeatName;
            _ReladledFromHeatName = source.ReladledFromHeatName;
            _ReladledFromHeatName_ORIG = _ReladledFromHeatName;
            _Workers = source.Workers;
            _Workers_ORIG = _Workers;
            _Components = source.Components;
            _Components_ORIG = _Components;
            _PositionInSequence = source.PositionInSequence;
            _PositionInSequence_ORIG = _PositionInSequence;

            // The copy references the same Database instance as the source, so both objects send
            // their statements through it.
            mySQLObject = source.mySQLObject;
        }

        /// <summary>
        /// Fills fields from a DataRow whose column names are resolved by ResolveColumns,
        /// optionally renamed by aliases given as (class column, row column) pairs. Values go
        /// straight into fields, so the result has no dirty flags and mySQLObject stays null;
        /// SelectOne and SelectMany attach the database afterwards.
        /// </summary>
        public vHeat( System.Data.DataRow sourceRow, params System.Tuple<string, string>[] aliases)
        {
            // Reused for every column; each TryGetValue overwrites it before it is used.
            var alias = "";
            // ResolveColumns returns an entry for each of the 35 class column names, either from a
            // full matched run or from the alias fallback, so each TryGetValue below finds its
            // key; what varies is whether that table column exists.
            Dictionary<string, string> columns = ResolveColumns(sourceRow, aliases);

            if (columns != null)
            {
                columns.TryGetValue("HeatId", out alias);
                // The DataColumnCollection string indexer returns null for a name the table does
                // not have, so a missing column is skipped and the field keeps its initializer
                // value.
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    // Field<int> needs a non-null cell; DBNull in HeatId throws
                    // InvalidCastException, whereas the nullable reads below turn DBNull into
                    // null.
                    _HeatId = sourceRow.Field<int>(alias);
                }
                // The snapshot is taken whether or not the column was read, so a skipped column's
                // default also counts as unchanged for Update(database, where).
                _HeatId_ORIG = _HeatId;
                columns.TryGetValue("HeatName", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _HeatName = sourceRow.Field<string>(alias);
                }
                _HeatName_ORIG = _HeatName;
                columns.TryGetValue("EAFName", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _EAFName = sourceRow.Field<string>(alias);
                }
                _EAFName_ORIG = _EAFName;
                columns.TryGetValue("EAFStartTime", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    // A DateTime? read maps DBNull to null instead of throwing.
                    _EAFStartTime = sourceRow.Field<DateTime?>(alias);
                }
                _EAFStartTime_ORIG = _EAFStartTime;
                columns.TryGetValue("TapStartTime", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _TapStartTime = sourceRow.Field<DateTime?>(alias);
                }
                _TapStartTime_ORIG = _TapStartTime;
                columns.TryGetValue("LadleOpenTime", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _LadleOpenTime = sourceRow.Field<DateTime?>(alias);
                }
                _LadleOpenTime_ORIG = _LadleOpenTime;
                columns.TryGetValue("LadleCloseTime", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _LadleCloseTime = sourceRow.Field<DateTime?>(alias);
                }
                _LadleCloseTime_ORIG = _LadleCloseTime;
                columns.TryGetValue("FinishedTime", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _FinishedTime = sourceRow.Field<DateTime?>(alias);
                }
                _FinishedTime_ORIG = _FinishedTime;
                columns.TryGetValue("StirMinutes1", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    // Field<T> unboxes the cell, so the table column must already hold the
                    // matching .NET type; for example a cell holding a double would not unbox to
                    // decimal? and throws InvalidCastException.
                    _StirMinutes1 = sourceRow.Field<decimal?>(alias);
                }
                _StirMinutes1_ORIG = _StirMinutes1;
                columns.TryGetValue("StirMinutes2", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _StirMinutes2 = sourceRow.Field<decimal?>(alias);
                }
                _StirMinutes2_ORIG = _StirMinutes2;
                columns.TryGetValue("StirMinutes", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _StirMinutes = sourceRow.Field<decimal?>(alias);
                }
                _StirMinutes_ORIG = _StirMinutes;
                columns.TryGetValue("LanceMinutes", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _LanceMinutes = sourceRow.Field<decimal?>(alias);
                }
                _LanceMinutes_ORIG = _LanceMinutes;
                columns.TryGetValue("ArcMinutes", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _ArcMinutes = sourceRow.Field<decimal?>(alias);
                }
                _ArcMinutes_ORIG = _ArcMinutes;
                columns.TryGetValue("TapTemperature", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _TapTemperature = sourceRow.Field<decimal?>(alias);
                }
                _TapTemperature_ORIG = _TapTemperature;
                columns.TryGetValue("HoldMinutes", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _HoldMinutes = sourceRow.Field<decimal?>(alias);
                }
                _HoldMinutes_ORIG = _HoldMinutes;
                columns.TryGetValue("LMFName", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _LMFName = sourceRow.Field<string>(alias);
                }
                _LMFName_ORIG = _LMFName;
                columns.TryGetValue("CasterCode", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    // int? requires Int32 cells; a column that arrives as Int64 or Int16 would
                    // fail the unboxing cast.
                    _CasterCode = sourceRow.Field<int?>(alias);
                }
                _CasterCode_ORIG = _CasterCode;
                columns.TryGetValue("CasterName", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _CasterName = sourceRow.Field<string>(alias);
                }
                _CasterName_ORIG = _CasterName;
                columns.TryGetValue("SortOrder", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _SortOrder = sourceRow.Field<int?>(alias);
                }
                _SortOrder_ORIG = _SortOrder;
                columns.TryGetValue("HeatInSequence", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _HeatInSequence = sourceRow.Field<int?>(alias);
                }
                _HeatInSequence_ORIG = _HeatInSequence;
                columns.TryGetValue("SequenceId", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _SequenceId = sourceRow.Field<int?>(alias);
                }
                _SequenceId_ORIG = _SequenceId;
                columns.TryGetValue("LadleId", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _LadleId = sourceRow.Field<int?>(alias);
                }
                _LadleId_ORIG = _LadleId;
                columns.TryGetValue("TundishId", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _TundishId = sourceRow.Field<int?>(alias);
                }
                _TundishId_ORIG = _TundishId;
                columns.TryGetValue("StirPerformanceId", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _StirPerformanceId = sourceRow.Field<int?>(alias);
                }
                _StirPerformanceId_ORIG = _StirPerformanceId;
                columns.TryGetValue("LadleOpenTypeId", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _LadleOpenTypeId = sourceRow.Field<int?>(alias);
                }
                _LadleOpenTypeId_ORIG = _LadleOpenTypeId;
                columns.TryGetValue("ServiceLocationId", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _ServiceLocationId = sourceRow.Field<int?>(alias);
                }
                _ServiceLocationId_ORIG = _ServiceLocationId;
                columns.TryGetValue("HeatStateId", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    // HeatStateId is read as a non-nullable int like HeatId, so a DBNull here
                    // throws.
                    _HeatStateId = sourceRow.Field<int>(alias);
                }
                _HeatStateId_ORIG = _HeatStateId;
                columns.TryGetValue("IsDumped", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    // IsDumped is read as non-nullable bool; a DBNull cell throws, and the cell
                    // must hold a boolean value.
                    _IsDumped = sourceRow.Field<bool>(alias);
                }
                _IsDumped_ORIG = _IsDumped;
                columns.TryGetValue("ReladledToHeatId", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _ReladledToHeatId = sourceRow.Field<int?>(alias);
                }
                _ReladledToHeatId_ORIG = _ReladledToHeatId;
                columns.TryGetValue("ReladledFromHeatId", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _ReladledFromHeatId = sourceRow.Field<int?>(alias);
                }
                _ReladledFromHeatId_ORIG = _ReladledFromHeatId;
                columns.TryGetValue("ReladledToHeatName", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _ReladledToHeatName = sourceRow.Field<string>(alias);
                }
                _ReladledToHeatName_ORIG = _ReladledToHeatName;
                columns.TryGetValue("ReladledFromHeatName", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _ReladledFromHeatName = sourceRow.Field<string>(alias);
                }
                _ReladledFromHeatName_ORIG = _ReladledFromHeatName;
                columns.TryGetValue("Workers", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _Workers = sourceRow.Field<string>(alias);
                }
                _Workers_ORIG = _Workers;
                columns.TryGetValue("Components", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _Components = sourceRow.Field<string>(alias);
                }
                _Components_ORIG = _Components;
                columns.TryGetValue("PositionInSequence", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    // PositionInSequence is read as long?, so the table column must hold Int64
                    // values; an Int32 cell would not unbox to long.
                    _PositionInSequence = sourceRow.Field<long?>(alias);
                }
                _PositionInSequence_ORIG = _PositionInSequence;
            }
        }

        /// <summary>
        /// Same column mapping as the two-argument DataRow constructor, but it also stores the
        /// database so the instance can use the parameterless persistence overloads straight away.
        /// </summary>
        public vHeat (CommonLibrary.Database.Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
        {
            var alias = "";
            Dictionary<string, string> columns = ResolveColumns( sourceRow, aliases );

            if (columns != null)
            {
                // Assigned inside the block together with the column values.
                mySQLObject = database;
                // Each block below repeats the first DataRow constructor's pattern; a column's
                // type change must be made in both constructors or the two will read the row
                // differently.
                columns.TryGetValue("HeatId", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    // As in the other constructor, a DBNull here throws because HeatId is read as
                    // int.
                    _HeatId = sourceRow.Field<int>(alias);
                }
                _HeatId_ORIG = _HeatId;
                columns.TryGetValue("HeatName", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _HeatName = sourceRow.Field<string>(alias);
                }
                _HeatName_ORIG = _HeatName;
                columns.TryGetValue("EAFName", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _EAFName = sourceRow.Field<string>(alias);
                }
                _EAFName_ORIG = _EAFName;
                columns.TryGetValue("EAFStartTime", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _EAFStartTime = sourceRow.Field<DateTime?>(alias);
                }
                _EAFStartTime_ORIG = _EAFStartTime;
                columns.TryGetValue("TapStartTime", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _TapStartTime = sourceRow.Field<DateTime?>(alias);
                }
                _TapStartTime_ORIG = _TapStartTime;
                columns.TryGetValue("LadleOpenTime", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _LadleOpenTime = sourceRow.Field<DateTime?>(alias);
                }
                _LadleOpenTime_ORIG = _LadleOpenTime;
                columns.TryGetValue("LadleCloseTime", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _LadleCloseTime = sourceRow.Field<DateTime?>(alias);
                }
                _LadleCloseTime_ORIG = _LadleCloseTime;
                columns.TryGetValue("FinishedTime", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _FinishedTime = sourceRow.Field<DateTime?>(alias);
                }
                _FinishedTime_ORIG = _FinishedTime;
                columns.TryGetValue("StirMinutes1", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _StirMinutes1 = sourceRow.Field<decimal?>(alias);
                }
                _StirMinutes1_ORIG = _StirMinutes1;
                columns.TryGetValue("StirMinutes2", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _StirMinutes2 = sourceRow.Field<decimal?>(alias);
                }
                _StirMinutes2_ORIG = _StirMinutes2;
                columns.TryGetValue("StirMinutes", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _StirMinutes = sourceRow.Field<decimal?>(alias);
                }
                _StirMinutes_ORIG = _StirMinutes;
                columns.TryGetValue("LanceMinutes", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _LanceMinutes = sourceRow.Field<decimal?>(alias);
                }
                _LanceMinutes_ORIG = _LanceMinutes;
                columns.TryGetValue("ArcMinutes", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _ArcMinutes = sourceRow.Field<decimal?>(alias);
                }
                _ArcMinutes_ORIG = _ArcMinutes;
                columns.TryGetValue("TapTemperature", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _TapTemperature = sourceRow.Field<decimal?>(alias);
                }
                _TapTemperature_ORIG = _TapTemperature;
                columns.TryGetValue("HoldMinutes", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _HoldMinutes = sourceRow.Field<decimal?>(alias);
                }
                _HoldMinutes_ORIG = _HoldMinutes;
                columns.TryGetValue("LMFName", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _LMFName = sourceRow.Field<string>(alias);
                }
                _LMFName_ORIG = _LMFName;
                columns.TryGetValue("CasterCode", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _CasterCode = sourceRow.Field<int?>(alias);
                }
                _CasterCode_ORIG = _CasterCode;
                columns.TryGetValue("CasterName", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _CasterName = sourceRow.Field<string>(alias);
                }
                _CasterName_ORIG = _CasterName;
                columns.TryGetValue("SortOrder", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _SortOrder = sourceRow.Field<int?>(alias);
                }
                _SortOrder_ORIG = _SortOrder;
                columns.TryGetValue("HeatInSequence", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _HeatInSequence = sourceRow.Field<int?>(alias);
                }
                _HeatInSequence_ORIG = _HeatInSequence;
                columns.TryGetValue("SequenceId", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _SequenceId = sourceRow.Field<int?>(alias);
                }
                _SequenceId_ORIG = _SequenceId;
                columns.TryGetValue("LadleId", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _LadleId = sourceRow.Field<int?>(alias);
                }
                _LadleId_ORIG = _LadleId;
                columns.TryGetValue("TundishId", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _TundishId = sourceRow.Field<int?>(alias);
                }
                _TundishId_ORIG = _TundishId;
                columns.TryGetValue("StirPerformanceId", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _StirPerformanceId = sourceRow.Field<int?>(alias);
                }
                _StirPerformanceId_ORIG = _StirPerformanceId;
                columns.TryGetValue("LadleOpenTypeId", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _LadleOpenTypeId = sourceRow.Field<int?>(alias);
                }
                _LadleOpenTypeId_ORIG = _LadleOpenTypeId;
                columns.TryGetValue("ServiceLocationId", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _ServiceLocationId = sourceRow.Field<int?>(alias);
                }
                _ServiceLocationId_ORIG = _ServiceLocationId;
                columns.TryGetValue("HeatStateId", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _HeatStateId = sourceRow.Field<int>(alias);
                }
                _HeatStateId_ORIG = _HeatStateId;
                columns.TryGetValue("IsDumped", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _IsDumped = sourceRow.Field<bool>(alias);
                }
                _IsDumped_ORIG = _IsDumped;
                columns.TryGetValue("ReladledToHeatId", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _ReladledToHeatId = sourceRow.Field<int?>(alias);
                }
                _ReladledToHeatId_ORIG = _ReladledToHeatId;
                columns.TryGetValue("ReladledFromHeatId", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _ReladledFromHeatId = sourceRow.Field<int?>(alias);
                }
                _ReladledFromHeatId_ORIG = _ReladledFromHeatId;
                columns.TryGetValue("ReladledToHeatName", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _ReladledToHeatName = sourceRow.Field<string>(alias);
                }
                _ReladledToHeatName_ORIG = _ReladledToHeatName;
                columns.TryGetValue("ReladledFromHeatName", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _ReladledFromHeatName = sourceRow.Field<string>(alias);
                }
                _ReladledFromHeatName_ORIG = _ReladledFromHeatName;
                columns.TryGetValue("Workers", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _Workers = sourceRow.Field<string>(alias);
                }
                _Workers_ORIG = _Workers;
                columns.TryGetValue("Components", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _Components = sourceRow.Field<string>(alias);
                }
                _Components_ORIG = _Components;
                columns.TryGetValue("PositionInSequence", out alias);
                if (sourceRow.Table.Columns[alias] !=  null)
                {
                    _PositionInSequence = sourceRow.Field<long?>(alias);
                }
                _PositionInSequence_ORIG = _PositionInSequence;
            }
        }
		#endregion
        
		#region SelectOne		
                    
		//  SelectOne
		public static vHeat SelectOne(CommonLibrary.Database.Database database)
        {
            // Stays null when the query returns no rows, so callers must test the result before
            // use.
            vHeat returnValue = null;
            // No WHERE or ORDER BY, so which row comes back first is left to the database; only
            // Rows[0] is used and the rest are discarded.
            string sql = "SELECT * FROM vHeat";

            DataTable results = database.ExecuteSelect( sql );
            if (results.Rows.Count > 0)
            {
                // Built with an empty params array, so GetAlias leaves names unchanged, and a
                // 35-column result goes straight to ResolveColumns' fallback mapping.
                returnValue = new vHeat( results.Rows[0] );                        
                // Attached after construction so the returned object can call Insert(),
                // UpdateNoWhereClause() and the other parameterless overloads.
                returnValue.mySQLObject = database;
            }

            return returnValue;
        }  //  End of SelectOne
		
		#endregion
		
		
		#region SelectMax
		
		//  SelectMax
		public static void SelectMax()
        {
        }  //  End of SelectMax
							
		#endregion
		
				
		#region SelectMany
		
        //  SelectMany
		public static List<vHeat> SelectMany( CommonLibrary.Database.Database database, string where = "", string orderBy = "", int rowCount = 0)
        {
            // Returned empty, not null, when no row matches.
            var returnList = new List<vHeat>();
            string sql = "";


			// A rowCount of zero or less adds no limit; a positive value adds TOP n, which is
			// T-SQL syntax.
			if (rowCount > 0)
			{
				// where and orderBy are inserted verbatim after WHERE and ORDER BY; an empty
				// string omits the clause, and both must be non-null because .Length is read on
				// them.
				if (where.Length > 0)
				{
					sql = string.Format(@"SELECT TOP {0} * FROM vHeat WHERE {1}", rowCount, where);
				}
				else
				{
					sql = string.Format(@"SELECT TOP {0} * FROM vHeat", rowCount);
				}
			}
			else
			{
				if (where.Length > 0)
				{					
					sql = string.Format(@"SELECT * FROM vHeat WHERE {0}", where);
				}
				else
				{					
					sql = string.Format(@"SELECT * FROM vHeat");
				}
			}

			if (orderBy.Length > 0)
			{
				// ORDER BY is appended last, after TOP and WHERE: rowCount 10, where HeatStateId =
				// 3 and orderBy HeatId DESC give SELECT TOP 10 * FROM vHeat WHERE HeatStateId = 3
				// ORDER BY HeatId DESC.
				sql += string.Format(" ORDER BY {0}", orderBy);
			}
            
            // The whole result is loaded into one DataTable before any object is built, so a large
            // result is held in memory twice while this loop runs.
            DataTable results = database.ExecuteSelect( sql );

            foreach( DataRow row in results.Rows )
            {
                // Each row goes through ResolveColumns separately, so a wide result table is
                // scanned again for every row.
                vHeat obj = new vHeat(row);
                // Every returned object shares the same Database instance.
                obj.mySQLObject = database;
                returnList.Add( obj );            
            }

            return returnList;
        }  //  End of SelectMany
		
		#endregion
		
							
		#region Insert
		#region CreateInsert

        //  CreateInsert
        public string CreateInsert()
        {
            // Only columns whose own dirty flag is set are listed; the object-wide dirty flag is
            // not consulted. Values are formatted into the text as SQL literals rather than passed
            // as parameters.
            var sql = "INSERT INTO vHeat";
            var fields = "(";
            var values = @" VALUES (";
            // Empty before the first included column and a comma after it, so neither list ever
            // starts with a comma.
            var delimiter = "";
                    
			if (HeatIdDirty)
			{
				fields += string.Format("{0}HeatId", delimiter);
				// HeatId is a non-nullable int, so there is no NULL branch; whatever value was
				// last assigned is written unquoted.
				values += string.Format("{0}{1}", delimiter, _HeatId);
				delimiter = ",";
			}    
            
			if (HeatNameDirty)
			{
				fields += string.Format("{0}HeatName", delimiter);
				string pvHeatName = this.HeatName;
				// Single quotes are doubled so the value can sit inside a quoted literal: a
				// HeatName of A'1 becomes 'A''1'. HeatName is the one string here whose Replace
				// has no null-conditional, so it must be non-null when dirty.
				pvHeatName = pvHeatName.Replace("'", "''");
				values += string.Format("{0}'{1}'", delimiter, pvHeatName);
				delimiter = ",";
			}    
            
			if (EAFNameDirty)
			{
				fields += string.Format("{0}EAFName", delimiter);
				string pvEAFName = this.EAFName;
				pvEAFName = pvEAFName?.Replace("'", "''");
				// A null string becomes the unquoted keyword null; otherwise the escaped value is
				// wrapped in single quotes.
				values += pvEAFName == null ? string.Format("{0}null", delimiter) : string.Format("{0}'{1}'", delimiter, pvEAFName);
				delimiter = ",";
			}    
            
			if (EAFStartTimeDirty)
			{
				fields += string.Format("{0}EAFStartTime", delimiter);
				// Dates use the invariant pattern yyyy-MM-ddTHH:mm:ss.fff, for example a time of
				// 14:05:09 and 500 ms ends in T14:05:09.500, so the text is the same whatever the
				// thread culture is.
				values += (_EAFStartTime == null) ? string.Format("{0}NULL", delimiter) : string.Format("{0}'{1}'", delimiter, _EAFStartTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
				delimiter = ",";
			}    
            
			if (TapStartTimeDirty)
			{
				fields += string.Format("{0}TapStartTime", delimiter);
				values += (_TapStartTime == null) ? string.Format("{0}NULL", delimiter) : string.Format("{0}'{1}'", delimiter, _TapStartTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
				delimiter = ",";
			}    
            
			if (LadleOpenTimeDirty)
			{
				fields += string.Format("{0}LadleOpenTime", delimiter);
				values += (_LadleOpenTime == null) ? string.Format("{0}NULL", delimiter) : string.Format("{0}'{1}'", delimiter, _LadleOpenTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
				delimiter = ",";
			}    
            
			if (LadleCloseTimeDirty)
			{
				fields += string.Format("{0}LadleCloseTime", delimiter);
				values += (_LadleCloseTime == null) ? string.Format("{0}NULL", delimiter) : string.Format("{0}'{1}'", delimiter, _LadleCloseTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
				delimiter = ",";
			}    
            
			if (FinishedTimeDirty)
			{
				fields += string.Format("{0}FinishedTime", delimiter);
				values += (_FinishedTime == null) ? string.Format("{0}NULL", delimiter) : string.Format("{0}'{1}'", delimiter, _FinishedTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
				delimiter = ",";
			}    
            
			if (StirMinutes1Dirty)
			{
				fields += string.Format("{0}StirMinutes1", delimiter);
				// InvariantCulture keeps a dot as the decimal separator, so 12.5 is written as
				// 12.5 and not 12,5 under a comma-decimal culture.
				values += (_StirMinutes1 == null) ? string.Format("{0}NULL", delimiter) : string.Format(CultureInfo.InvariantCulture, "{0}{1}", delimiter, _StirMinutes1);
				delimiter = ",";
			}    
            
			if (StirMinutes2Dirty)
			{
				fields += string.Format("{0}StirMinutes2", delimiter);
				values += (_StirMinutes2 == null) ? string.Format("{0}NULL", delimiter) : string.Format(CultureInfo.InvariantCulture, "{0}{1}", delimiter, _StirMinutes2);
				delimiter = ",";
			}    
            
			if (StirMinutesDirty)
			{
				fields += string.Format("{0}StirMinutes", delimiter);
				values += (_StirMinutes == null) ? string.Format("{0}NULL", delimiter) : string.Format(CultureInfo.InvariantCulture, "{0}{1}", delimiter, _StirMinutes);
				delimiter = ",";
			}    
            
			if (LanceMinutesDirty)
			{
				fields += string.Format("{0}LanceMinutes", delimiter);
				values += (_LanceMinutes == null) ? string.Format("{0}NULL", delimiter) : string.Format(CultureInfo.InvariantCulture, "{0}{1}", delimiter, _LanceMinutes);
				delimiter = ",";
			}    
            
			if (ArcMinutesDirty)
			{
				fields += string.Format("{0}ArcMinutes", delimiter);
				values += (_ArcMinutes == null) ? string.Format("{0}NULL", delimiter) : string.Format(CultureInfo.InvariantCulture, "{0}{1}", delimiter, _ArcMinutes);
				delimiter = ",";
			}    
            
			if (TapTemperatureDirty)
			{
				fields += string.Format("{0}TapTemperature", delimiter);
				values += (_TapTemperature == null) ? string.Format("{0}NULL", delimiter) : string.Format(CultureInfo.InvariantCulture, "{0}{1}", delimiter, _TapTemperature);
				delimiter = ",";
			}    
            
			if (HoldMinutesDirty)
			{
				fields += string.Format("{0}HoldMinutes", delimiter);
				values += (_HoldMinutes == null) ? string.Format("{0}NULL", delimiter) : string.Format(CultureInfo.InvariantCulture, "{0}{1}", delimiter, _HoldMinutes);
				delimiter = ",";
			}    
            
			if (LMFNameDirty)
			{
				fields += string.Format("{0}LMFName", delimiter);
				string pvLMFName = this.LMFName;
				pvLMFName = pvLMFName?.Replace("'", "''");
				values += pvLMFName == null ? string.Format("{0}null", delimiter) : string.Format("{0}'{1}'", delimiter, pvLMFName);
				delimiter = ",";
			}    
            
			if (CasterCodeDirty)
			{
				fields += string.Format("{0}CasterCode", delimiter);
				// Nullable ints are written as NULL when empty, otherwise as unquoted digits.
				values += (_CasterCode == null) ? string.Format("{0}NULL", delimiter) : string.Format("{0}{1}", delimiter, _CasterCode);
				delimiter = ",";
			}    
            
			if (CasterNameDirty)
			{
				fields += string.Format("{0}CasterName", delimiter);
				string pvCasterName = this.CasterName;
				pvCasterName = pvCasterName?.Replace("'", "''");
				values += pvCasterName == null ? string.Format("{0}null", delimiter) : string.Format("{0}'{1}'", delimiter, pvCasterName);
				delimiter = ",";
			}    
            
			if (SortOrderDirty)
			{
				fields += string.Format("{0}SortOrder", delimiter);
				values += (_SortOrder == null) ? string.Format("{0}NULL", delimiter) : string.Format("{0}{1}", delimiter, _SortOrder);
				delimiter = ",";
			}    
            
			if (HeatInSequenceDirty)
			{
				fields += string.Format("{0}HeatInSequence", delimiter);
				values += (_HeatInSequence == null) ? string.Format("{0}NULL", delimiter) : string.Format("{0}{1}", delimiter, _HeatInSequence);
				delimiter = ",";
			}    
            
			if (SequenceIdDirty)
			{
				fields += string.Format("{0}SequenceId", delimiter);
				values += (_SequenceId == null) ? string.Format("{0}NULL", delimiter) : string.Format("{0}{1}", delimiter, _SequenceId);
				delimiter = ",";
			}    
            
			if (LadleIdDirty)
			{
				fields += string.Format("{0}LadleId", delimiter);
				values += (_LadleId == null) ? string.Format("{0}NULL", delimiter) : string.Format("{0}{1}", delimiter, _LadleId);
				delimiter = ",";
			}    
            
			if (TundishIdDirty)
			{
				fields += string.Format("{0}TundishId", delimiter);
				values += (_TundishId == null) ? string.Format("{0}NULL", delimiter) : string.Format("{0}{1}", delimiter, _TundishId);
				delimiter = ",";
			}    
            
			if (StirPerformanceIdDirty)
			{
				fields += string.Format("{0}StirPerformanceId", delimiter);
				values += (_StirPerformanceId == null) ? string.Format("{0}NULL", delimiter) : string.Format("{0}{1}", delimiter, _StirPerformanceId);
				delimiter = ",";
			}    
            
			if (LadleOpenTypeIdDirty)
			{
				fields += string.Format("{0}LadleOpenTypeId", delimiter);
				values += (_LadleOpenTypeId == null) ? string.Format("{0}NULL", delimiter) : string.Format("{0}{1}", delimiter, _LadleOpenTypeId);
				delimiter = ",";
			}    
            
			if (ServiceLocationIdDirty)
			{
				fields += string.Format("{0}ServiceLocationId", delimiter);
				values += (_ServiceLocationId == null) ? string.Format("{0}NULL", delimiter) : string.Format("{0}{1}", delimiter, _ServiceLocationId);
				delimiter = ",";
			}    
            
			if (HeatStateIdDirty)
			{
				fields += string.Format("{0}HeatStateId", delimiter);
				// HeatStateId, like HeatId, is non-nullable and always written as a plain number
				// when dirty.
				values += string.Format("{0}{1}", delimiter, _HeatStateId);
				delimiter = ",";
			}    
            
			if (IsDumpedDirty)
			{
				fields += string.Format("{0}IsDumped", delimiter);
				// The bool is written as 1 or 0 rather than True or False.
				values += string.Format("{0}{1}", delimiter, _IsDumped ? 1 : 0);
				delimiter = ",";
			}    
            
			if (ReladledToHeatIdDirty)
			{
				fields += string.Format("{0}ReladledToHeatId", delimiter);
				values += (_ReladledToHeatId == null) ? string.Format("{0}NULL", delimiter) : string.Format("{0}{1}", delimiter, _ReladledToHeatId);
				delimiter = ",";
			}    
            
			if (ReladledFromHeatIdDirty)
			{
				fields += string.Format("{0}ReladledFromHeatId", delimiter);
				values += (_ReladledFromHeatId == null) ? string.Format("{0}NULL", delimiter) : string.Format("{0}{1}", delimiter, _ReladledFromHeatId);
				delimiter = ",";
			}    
            
			if (ReladledToHeatNameDirty)
			{
				fields += string.Format("{0}ReladledToHeatName", delimiter);
				string pvReladledToHeatName = this.ReladledToHeatName;
				pvReladledToHeatName = pvReladledToHeatName?.Replace("'", "''");
				values += pvReladledToHeatName == null ? string.Format("{0}null", delimiter) : string.Format("{0}'{1}'", delimiter, pvReladledToHeatName);
				delimiter = ",";
			}    
            
			if (ReladledFromHeatNameDirty)
			{
				fields += string.Format("{0}ReladledFromHeatName", delimiter);
				string pvReladledFromHeatName = this.ReladledFromHeatName;
				pvReladledFromHeatName = pvReladledFromHeatName?.Replace("'", "''");
				values += pvReladledFromHeatName == null ? string.Format("{0}null", delimiter) : string.Format("{0}'{1}'", delimiter, pvReladledFromHeatName);
				delimiter = ",";
			}    
            
			if (WorkersDirty)
			{
				fields += string.Format("{0}Workers", delimiter);
				string pvWorkers = this.Workers;
				pvWorkers = pvWorkers?.Replace("'", "''");
				values += pvWorkers == null ? string.Format("{0}null", delimiter) : string.Format("{0}'{1}'", delimiter, pvWorkers);
				delimiter = ",";
			}    
            
			if (ComponentsDirty)
			{
				fields += string.Format("{0}Components", delimiter);
				string pvComponents = this.Components;
				pvComponents = pvComponents?.Replace("'", "''");
				values += pvComponents == null ? string.Format("{0}null", delimiter) : string.Format("{0}'{1}'", delimiter, pvComponents);
				delimiter = ",";
			}    
            
			if (PositionInSequenceDirty)
			{
				fields += string.Format("{0}PositionInSequence", delimiter);
				// long? follows the same NULL-or-digits rule as the int columns.
				values += (_PositionInSequence == null) ? string.Format("{0}NULL", delimiter) : string.Format("{0}{1}", delimiter, _PositionInSequence);
				delimiter = ",";
			}    
            
            // Both parenthesised lists are assembled even when empty; the check below discards
            // that case.
            sql = sql + fields + ")";
            sql = sql + values + ")";
            
            // With no dirty column the delimiter is still empty and an empty string is returned,
            // for example for a freshly loaded object. Setting only HeatId = 5 and IsDumped = true
            // yields INSERT INTO vHeat(HeatId,IsDumped) VALUES (5,1).
            return delimiter.Length > 0 ? sql : "";
        }  //  End of CreateInsert

        //  Insert
        public InsertResults Insert(CommonLibrary.Database.Database database)
        {
            // Stays null when there is nothing to insert, so callers must handle a null result as
            // well as a zero RowCount.
            InsertResults user = null;
            string sql = CreateInsert();

            // An empty statement skips the database call altogether.
            if (sql.Length > 0)
            {
                user = database.ExecuteInsert(sql);
                
                // State is cleared only when a row was reported; on a null result or zero rows
                // every flag and snapshot stays as it was, so the same insert can be attempted
                // again.
                if ((user != null) && (user.RowCount > 0))
                {
                    // With every per-column flag cleared, a following CreateInsert returns an
                    // empty string and CreateUpdate finds nothing to write.
                    dirty = false;
                    HeatIdDirty = false;                 
                    HeatNameDirty = false;                 
                    EAFNameDirty = false;                 
                    EAFStartTimeDirty = false;                 
                    TapStartTimeDirty = false;                 
                    LadleOpenTimeDirty = false;                 
                    LadleCloseTimeDirty = false;                 
                    FinishedTimeDirty = false;                 
                    StirMinutes1Dirty = false;                 
                    StirMinutes2Dirty = false;                 
                    StirMinutesDirty = false;                 
                    LanceMinutesDirty = false;                 
                    ArcMinutesDirty = false;                 
                    TapTemperatureDirty = false;                 
                    HoldMinutesDirty = false;                 
                    LMFNameDirty = false;                 
                    CasterCodeDirty = false;                 
                    CasterNameDirty = false;                 
                    SortOrderDirty = false;                 
                    HeatInSequenceDirty = false;                 
                    SequenceIdDirty = false;                 
                    LadleIdDirty = false;                 
                    TundishIdDirty = false;                 
                    StirPerformanceIdDirty = false;                 
                    LadleOpenTypeIdDirty = false;                 
                    ServiceLocationIdDirty = false;                 
                    HeatStateIdDirty = false;                 
                    IsDumpedDirty = false;                 
                    ReladledToHeatIdDirty = false;                 
                    ReladledFromHeatIdDirty = false;                 
                    ReladledToHeatNameDirty = false;                 
                    ReladledFromHeatNameDirty = false;                 
                    WorkersDirty = false;                 
                    ComponentsDirty = false;                 
                    PositionInSequenceDirty = false;                 
                    // Current values become the new baseline, so Update(database, where) and
                    // ResetRecord now work against what was just inserted.
                    _HeatId_ORIG = _HeatId;
                    _HeatName_ORIG = _HeatName;
                    _EAFName_ORIG = _EAFName;
                    _EAFStartTime_ORIG = _EAFStartTime;
                    _TapStartTime_ORIG = _TapStartTime;
                    _LadleOpenTime_ORIG = _LadleOpenTime;
                    _LadleCloseTime_ORIG = _LadleCloseTime;
                    _FinishedTime_ORIG = _FinishedTime;
                    _StirMinutes1_ORIG = _StirMinutes1;
                    _StirMinutes2_ORIG = _StirMinutes2;
                    _StirMinutes_ORIG = _StirMinutes;
                    _LanceMinutes_ORIG = _LanceMinutes;
                    _ArcMinutes_ORIG = _ArcMinutes;
                    _TapTemperature_ORIG = _TapTemperature;
                    _HoldMinutes_ORIG = _HoldMinutes;
                    _LMFName_ORIG = _LMFName;
                    _CasterCode_ORIG = _CasterCode;
                    _CasterName_ORIG = _CasterName;
                    _SortOrder_ORIG = _SortOrder;
                    _HeatInSequence_ORIG = _HeatInSequence;
                    _SequenceId_ORIG = _SequenceId;
                    _LadleId_ORIG = _LadleId;
                    _TundishId_ORIG = _TundishId;
                    _StirPerformanceId_ORIG = _StirPerformanceId;
                    _LadleOpenTypeId_ORIG = _LadleOpenTypeId;
                    _ServiceLocationId_ORIG = _ServiceLocationId;
                    _HeatStateId_ORIG = _HeatStateId;
                    _IsDumped_ORIG = _IsDumped;
                    _ReladledToHeatId_ORIG = _ReladledToHeatId;
                    _ReladledFromHeatId_ORIG = _ReladledFromHeatId;
                    _ReladledToHeatName_ORIG = _ReladledToHeatName;
                    _ReladledFromHeatName_ORIG = _ReladledFromHeatName;
                    _Workers_ORIG = _Workers;
                    _Components_ORIG = _Components;
                    _PositionInSequence_ORIG = _PositionInSequence;
                }
            }

            return user;
        } // End of Insert

        /// <summary>
        /// Passes the stored database to Insert(Database) and returns that overload's result
        /// unchanged, including null when nothing was dirty.
        /// </summary>
        public InsertResults Insert()
        {   
            InsertResults returnValue = null;
            
			if (mySQLObject != null)
			{
				returnValue = Insert(mySQLObject);
			}
			else
			{
				// Thrown before any SQL is built, so the object's values and flags are untouched.
				throw new Exception("SQLObject is null");
			}
            
            return returnValue;
        }
		#endregion
		#endregion
		
		
		#region Update
		
		#region CreateUpdate
        /// <summary>
        /// Builds an UPDATE whose SET list holds each column with a raised per-column flag and has
        /// no WHERE clause, so the statement applies to every row of vHeat. It does not compare
        /// values with their _ORIG snapshots: assigning a property its existing value still puts
        /// that column in the list.
        /// </summary>
        public string CreateUpdate()
        {
            var sql = "";
            // A clean object skips the whole build and ends with an empty string.
            if (dirty)
            {
                // dirty is cleared here and raised again by each included column, so calling this
                // method changes Dirty only when no per-column flag was set.
                dirty = false;
                string delimiter   = "";
                string fieldAssign = "";
                // Assignments are joined with commas and no spaces: HeatId set to 7 and CasterName
                // to AB give UPDATE vHeat SET HeatId = 7,CasterName = 'AB'.
                sql = "UPDATE vHeat SET ";
                if (HeatIdDirty)
                {
                    dirty       = true;
                    fieldAssign = string.Format("{0}HeatId = {1}", delimiter, _HeatId);
                    delimiter   = ",";
                    sql += fieldAssign;
                }
                
                if (HeatNameDirty)
                {
                    dirty       = true;
                    // HeatName is tested against its UNDEFINEDSTRING default rather than null:
                    // while it still holds that default, the column is set to NULL.
                    if ( _HeatName == Constants.UNDEFINEDSTRING )
                    {
                        fieldAssign = string.Format("{0}HeatName = NULL", delimiter, _HeatName);
                    }
                    else
                    {
                        string pvHeatName = this.HeatName;
                        pvHeatName = pvHeatName.Replace("'", "''");
                        fieldAssign = string.Format("{0}HeatName = '{1}'", delimiter, pvHeatName);
                    }
                    delimiter   = ",";
                    sql += fieldAssign;
                }
                
                if (EAFNameDirty)
                {
                    dirty       = true;
                    // The other string columns are set to NULL when null; otherwise quotes are
                    // doubled and the value is quoted.
                    if ( _EAFName == null )
                    {
                        fieldAssign = string.Format("{0}EAFName = NULL", delimiter, _EAFName);
                    }
                    else
                    {
                        string pvEAFName = this.EAFName;
                        pvEAFName = pvEAFName.Replace("'", "''");
                        fieldAssign = string.Format("{0}EAFName = '{1}'", delimiter, pvEAFName);
                    }
                    delimiter   = ",";
                    sql += fieldAssign;
                }
                
                if (EAFStartTimeDirty)
                {
                    dirty       = true;
                    if (_EAFStartTime == null)
                    {
                        fieldAssign = string.Format("{0}EAFStartTime = NULL", delimiter, _EAFStartTime);
                    }
                    else
                    {
                        // Same invariant date text as CreateInsert, quoted.
                        fieldAssign = string.Format("{0}EAFStartTime = '{1}'", delimiter, _EAFStartTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    delimiter   = ",";
                    sql += fieldAssign;
                }
                
                if (TapStartTimeDirty)
                {
                    dirty       = true;
                    if (_TapStartTime == null)
                    {
                        fieldAssign = string.Format("{0}TapStartTime = NULL", delimiter, _TapStartTime);
                    }
                    else
                    {
                        fieldAssign = string.Format("{0}TapStartTime = '{1}'", delimiter, _TapStartTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    delimiter   = ",";
                    sql += fieldAssign;
                }
                
                if (LadleOpenTimeDirty)
                {
                    dirty       = true;
                    if (_LadleOpenTime == null)
                    {
                        fieldAssign = string.Format("{0}LadleOpenTime = NULL", delimiter, _LadleOpenTime);
                    }
                    else
                    {
                        fieldAssign = string.Format("{0}LadleOpenTime = '{1}'", delimiter, _LadleOpenTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    delimiter   = ",";
                    sql += fieldAssign;
                }
                
                if (LadleCloseTimeDirty)
                {
                    dirty       = true;
                    if (_LadleCloseTime == null)
                    {
                        fieldAssign = string.Format("{0}LadleCloseTime = NULL", delimiter, _LadleCloseTime);
                    }
                    else
                    {
                        fieldAssign = string.Format("{0}LadleCloseTime = '{1}'", delimiter, _LadleCloseTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    delimiter   = ",";
                    sql += fieldAssign;
                }
                
                if (FinishedTimeDirty)
                {
                    dirty       = true;
                    if (_FinishedTime == null)
                    {
                        fieldAssign = string.Format("{0}FinishedTime = NULL", delimiter, _FinishedTime);
                    }
                    else
                    {
                        fieldAssign = string.Format("{0}FinishedTime = '{1}'", delimiter, _FinishedTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                    }
                    delimiter   = ",";
                    sql += fieldAssign;
                }
                
                if (StirMinutes1Dirty)
                {
                    dirty       = true;
                    if (_StirMinutes1 == null)
                    {
                        fieldAssign = string.Format("{0}StirMinutes1 = NULL", delimiter, _StirMinutes1);
                    }
                    else
                    {
                        // Decimals are formatted with the invariant culture so the separator is a
                        // dot.
                        fieldAssign = string.Format(CultureInfo.InvariantCulture, "{0}StirMinutes1 = {1}", delimiter, _StirMinutes1);
                    }
                    delimiter   = ",";
                    sql += fieldAssign;
                }
                
                if (StirMinutes2Dirty)
                {
                    dirty       = true;
                    if (_StirMinutes2 == null)
                    {
                        fieldAssign = string.Format("{0}StirMinutes2 = NULL", delimiter, _StirMinutes2);
                    }
                    else
                    {
                        fieldAssign = string.Format(CultureInfo.InvariantCulture, "{0}StirMinutes2 = {1}", delimiter, _StirMinutes2);
                    }
                    delimiter   = ",";
                    sql += fieldAssign;
                }
                
                if (StirMinutesDirty)
                {
                    dirty       = true;
                    if (_StirMinutes == null)
                    {
                        fieldAssign = string.Format("{0}StirMinutes = NULL", delimiter, _StirMinutes);
                    }
                    else
                    {
                        fieldAssign = string.Format(CultureInfo.InvariantCulture, "{0}StirMinutes = {1}", delimiter, _StirMinutes);
                    }
                    delimiter   = ",";
                    sql += fieldAssign;
                }
                
                if (LanceMinutesDirty)
                {
                    dirty       = true;
                    if (_LanceMinutes == null)
                    {
                        fieldAssign = string.Format("{0}LanceMinutes = NULL", delimiter, _LanceMinutes);
                    }
                    else
                    {
                        fieldAssign = string.Format(CultureInfo.InvariantCulture, "{0}LanceMinutes = {1}", delimiter, _LanceMinutes);
                    }
                    delimiter   = ",";
                    sql += fieldAssign;
                }
                
                if (ArcMinutesDirty)
                {
                    dirty       = true;
                    if (_ArcMinutes == null)
                    {
                        fieldAssign = string.Format("{0}ArcMinutes = NULL", delimiter, _ArcMinutes);
                    }
                    else
                    {
                        fieldAssign = string.Format(CultureInfo.InvariantCulture, "{0}ArcMinutes = {1}", delimiter, _ArcMinutes);
                    }
                    delimiter   = ",";
                    sql += fieldAssign;
                }
                
                if (TapTemperatureDirty)
                {
                    dirty       = true;
                    if (_TapTemperature == null)
                    {
                        fieldAssign = string.Format("{0}TapTemperature = NULL", delimiter, _TapTemperature);
                    }
                    else
                    {
                        fieldAssign = string.Format(CultureInfo.InvariantCulture, "{0}TapTemperature = {1}", delimiter, _TapTemperature);
                    }
                    delimiter   = ",";
                    sql += fieldAssign;
                }
                
                if (HoldMinutesDirty)
                {
                    dirty       = true;
                    if (_HoldMinutes == null)
                    {
                        fieldAssign = string.Format("{0}HoldMinutes = NULL", delimiter, _HoldMinutes);
                    }
                    else
                    {
                        fieldAssign = string.Format(CultureInfo.InvariantCulture, "{0}HoldMinutes = {1}", delimiter, _HoldMinutes);
                    }
                    delimiter   = ",";
                    sql += fieldAssign;
                }
                
                if (LMFNameDirty)
                {
                    dirty       = true;
                    if ( _LMFName == null )
                    {
                        fieldAssign = string.Format("{0}LMFName = NULL", delimiter, _LMFName);
                    }
                    else
                    {
                        string pvLMFName = this.LMFName;
                        pvLMFName = pvLMFName.Replace("'", "''");
                        fieldAssign = string.Format("{0}LMFName = '{1}'", delimiter, pvLMFName);
                    }
                    delimiter   = ",";
                    sql += fieldAssign;
                }
                
                if (CasterCodeDirty)
                {
                    dirty       = true;
                    if (_CasterCode == null)
                    {
                        fieldAssign = string.Format("{0}CasterCode = NULL", delimiter, _CasterCode);
                    }
                    else
                    {
                        // Nullable ints are written unquoted, or as NULL when empty.
                        fieldAssign = string.Format("{0}CasterCode = {1}", delimiter, _CasterCode);
                    }
                    delimiter   = ",";
                    sql += fieldAssign;
                }
                
                if (CasterNameDirty)
                {
                    dirty       = true;
                    if ( _CasterName == null )
                    {
                        fieldAssign = string.Format("{0}CasterName = NULL", delimiter, _CasterName);
                    }
                    else
                    {
                        string pvCasterName = this.CasterName;
                        pvCasterName = pvCasterName.Replace("'", "''");
                        fieldAssign = string.Format("{0}CasterName = '{1}'", delimiter, pvCasterName);
                    }
                    delimiter   = ",";
                    sql += fieldAssign;
                }
                
                if (SortOrderDirty)
                {
                    dirty       = true;
                    if (_SortOrder == null)
                    {
                        fieldAssign = string.Format("{0}SortOrder = NULL", delimiter, _SortOrder);
                    }
                    else
                    {
                        fieldAssign = string.Format("{0}SortOrder = {1}", delimiter, _SortOrder);
                    }
                    delimiter   = ",";
                    sql += fieldAssign;
                }
                
                if (HeatInSequenceDirty)
                {
                    dirty       = true;
                    if (_HeatInSequence == null)
                    {
                        fieldAssign = string.Format("{0}HeatInSequence = NULL", delimiter, _HeatInSequence);
                    }
                    else
                    {
                        fieldAssign = string.Format("{0}HeatInSequence = {1}", delimiter, _HeatInSequence);
                    }
                    delimiter   = ",";
                    sql += fieldAssign;
                }
                
                if (SequenceIdDirty)
                {
                    dirty       = true;
                    if (_SequenceId == null)
                    {
                        fieldAssign = string.Format("{0}SequenceId = NULL", delimiter, _SequenceId);
                    }
                    else
                    {
                        fieldAssign = string.Format("{0}SequenceId = {1}", delimiter, _SequenceId);
                    }
                    delimiter   = ",";
                    sql += fieldAssign;
                }
                
                if (LadleIdDirty)
                {
                    dirty       = true;
                    if (_LadleId == null)
                    {
                        fieldAssign = string.Format("{0}LadleId = NULL", delimiter, _LadleId);
                    }
                    else
                    {
                        fieldAssign = string.Format("{0}LadleId = {1}", delimiter, _LadleId);
                    }
                    delimiter   = ",";
                    sql += fieldAssign;
                }
                
                if (TundishIdDirty)
                {
                    dirty       = true;
                    if (_TundishId == null)
                    {
                        fieldAssign = string.Format("{0}TundishId = NULL", delimiter, _TundishId);
                    }
                    else
                    {
                        fieldAssign = string.Format("{0}TundishId = {1}", delimiter, _TundishId);
                    }
                    delimiter   = ",";
                    sql += fieldAssign;
                }
                
                if (StirPerformanceIdDirty)
                {
                    dirty       = true;
                    if (_StirPerformanceId == null)
                    {
                        fieldAssign = string.Format("{0}StirPerformanceId = NULL", delimiter, _StirPerformanceId);
                    }
                    else
                    {
                        fieldAssign = string.Format("{0}StirPerformanceId = {1}", delimiter, _StirPerformanceId);
                    }
                    delimiter   = ",";
                    sql += fieldAssign;
                }
                
                if (LadleOpenTypeIdDirty)
                {
                    dirty       = true;
                    if (_LadleOpenTypeId == null)
                    {
                        fieldAssign = string.Format("{0}LadleOpenTypeId = NULL", delimiter, _LadleOpenTypeId);
                    }
                    else
                    {
                        fieldAssign = string.Format("{0}LadleOpenTypeId = {1}", delimiter, _LadleOpenTypeId);
                    }
                    delimiter   = ",";
                    sql += fieldAssign;
                }
                
                if (ServiceLocationIdDirty)
                {
                    dirty       = true;
                    if (_ServiceLocationId == null)
                    {
                        fieldAssign = string.Format("{0}ServiceLocationId = NULL", delimiter, _ServiceLocationId);
                    }
                    else
                    {
                        fieldAssign = string.Format("{0}ServiceLocationId = {1}", delimiter, _ServiceLocationId);
                    }
                    delimiter   = ",";
                    sql += fieldAssign;
                }
                
                if (HeatStateIdDirty)
                {
                    dirty       = true;
                    // The non-nullable columns HeatId, HeatStateId and IsDumped have no NULL
                    // branch.
                    fieldAssign = string.Format("{0}HeatStateId = {1}", delimiter, _HeatStateId);
                    delimiter   = ",";
                    sql += fieldAssign;
                }
                
                if (IsDumpedDirty)
                {
                    dirty       = true;
                    // Booleans become 1 or 0.
                    fieldAssign = string.Format("{0}IsDumped = {1}", delimiter, _IsDumped ? 1 : 0);
                    delimiter   = ",";
                    sql += fieldAssign;
                }
                
                if (ReladledToHeatIdDirty)
                {
                    dirty       = true;
                    if (_ReladledToHeatId == null)
                    {
                        fieldAssign = string.Format("{0}ReladledToHeatId = NULL", delimiter, _ReladledToHeatId);
                    }
                    else
                    {
                        fieldAssign = string.Format("{0}ReladledToHeatId = {1}", delimiter, _ReladledToHeatId);
                    }
                    delimiter   = ",";
                    sql += fieldAssign;
                }
                
                if (ReladledFromHeatIdDirty)
                {
                    dirty       = true;
                    if (_ReladledFromHeatId == null)
                    {
                        fieldAssign = string.Format("{0}ReladledFromHeatId = NULL", delimiter, _ReladledFromHeatId);
                    }
                    else
                    {
                        fieldAssign = string.Format("{0}ReladledFromHeatId = {1}", delimiter, _ReladledFromHeatId);
                    }
                    delimiter   = ",";
                    sql += fieldAssign;
                }
                
                if (ReladledToHeatNameDirty)
                {
                    dirty       = true;
                    if ( _ReladledToHeatName == null )
                    {
                        fieldAssign = string.Format("{0}ReladledToHeatName = NULL", delimiter, _ReladledToHeatName);
                    }
                    else
                    {
                        string pvReladledToHeatName = this.ReladledToHeatName;
                        pvReladledToHeatName = pvReladledToHeatName.Replace("'", "''");
                        fieldAssign = string.Format("{0}ReladledToHeatName = '{1}'", delimiter, pvReladledToHeatName);
                    }
                    delimiter   = ",";
                    sql += fieldAssign;
                }
                
                if (ReladledFromHeatNameDirty)
                {
                    dirty       = true;
                    if ( _ReladledFromHeatName == null )
                    {
                        fieldAssign = string.Format("{0}ReladledFromHeatName = NULL", delimiter, _ReladledFromHeatName);
                    }
                    else
                    {
                        string pvReladledFromHeatName = this.ReladledFromHeatName;
                        pvReladledFromHeatName = pvReladledFromHeatName.Replace("'", "''");
                        fieldAssign = string.Format("{0}ReladledFromHeatName = '{1}'", delimiter, pvReladledFromHeatName);
                    }
                    delimiter   = ",";
                    sql += fieldAssign;
                }
                
                if (WorkersDirty)
                {
                    dirty       = true;
                    if ( _Workers == null )
                    {
                        fieldAssign = string.Format("{0}Workers = NULL", delimiter, _Workers);
                    }
                    else
                    {
                        string pvWorkers = this.Workers;
                        pvWorkers = pvWorkers.Replace("'", "''");
                        fieldAssign = string.Format("{0}Workers = '{1}'", delimiter, pvWorkers);
                    }
                    delimiter   = ",";
                    sql += fieldAssign;
                }
                
                if (ComponentsDirty)
                {
                    dirty       = true;
                    if ( _Components == null )
                    {
                        fieldAssign = string.Format("{0}Components = NULL", delimiter, _Components);
                    }
                    else
                    {
                        string pvComponents = this.Components;
                        pvComponents = pvComponents.Replace("'", "''");
                        fieldAssign = string.Format("{0}Components = '{1}'", delimiter, pvComponents);
                    }
                    delimiter   = ",";
                    sql += fieldAssign;
                }
                
                if (PositionInSequenceDirty)
                {
                    dirty       = true;
                    if (_PositionInSequence == null)
                    {
                        fieldAssign = string.Format("{0}PositionInSequence = NULL", delimiter, _PositionInSequence);
                    }
                    else
                    {
                        fieldAssign = string.Format("{0}PositionInSequence = {1}", delimiter, _PositionInSequence);
                    }
                    delimiter   = ",";
                    sql += fieldAssign;
                }
                
            }

            // Covers both the clean-object case and a dirty object with no flagged column; either
            // way the caller gets an empty string.
            if (!dirty)
            {
                sql = "";
            }

            return sql;
        }  //  End of CreateUpdate

        //  The procedure allows update without a where clause. This is inherently dangerous
        //  and should be used with caution.
        public bool UpdateNoWhereClause(CommonLibrary.Database.Database database)
        {
            // Starts true, so an object with nothing to write reports success without touching the
            // database.
            bool result  = true;
            string sql = CreateUpdate();

            if (sql.Length > 0)
            {
                // Success means ExecuteUpdate reported at least one affected row; an empty table
                // gives false and leaves every flag and snapshot in place.
                result = (database.ExecuteUpdate(sql) > 0) ? true : false;
         
                if (result)
                {
                    // After success, flags and snapshots are reset exactly as after Insert, so a
                    // repeat call builds no SQL and returns true.
                    dirty = false;
                    
						HeatIdDirty = false;
						
						HeatNameDirty = false;
						
						EAFNameDirty = false;
						
						EAFStartTimeDirty = false;
						
						TapStartTimeDirty = false;
						
						LadleOpenTimeDirty = false;
						
						LadleCloseTimeDirty = false;
						
						FinishedTimeDirty = false;
						
						StirMinutes1Dirty = false;
						
						StirMinutes2Dirty = false;
						
						StirMinutesDirty = false;
						
						LanceMinutesDirty = false;
						
						ArcMinutesDirty = false;
						
						TapTemperatureDirty = false;
						
						HoldMinutesDirty = false;
						
						LMFNameDirty = false;
						
						CasterCodeDirty = false;
						
						CasterNameDirty = false;
						
						SortOrderDirty = false;
						
						HeatInSequenceDirty = false;
						
						SequenceIdDirty = false;
						
						LadleIdDirty = false;
						
						TundishIdDirty = false;
						
						StirPerformanceIdDirty = false;
						
						LadleOpenTypeIdDirty = false;
						
						ServiceLocationIdDirty = false;
						
						HeatStateIdDirty = false;
						
						IsDumpedDirty = false;
						
						ReladledToHeatIdDirty = false;
						
						ReladledFromHeatIdDirty = false;
						
						ReladledToHeatNameDirty = false;
						
						ReladledFromHeatNameDirty = false;
						
						WorkersDirty = false;
						
						ComponentsDirty = false;
						
						PositionInSequenceDirty = false;
						
						// New baseline for Update(database, where) and ResetRecord.
						_HeatId_ORIG = _HeatId;
						_HeatName_ORIG = _HeatName;
						_EAFName_ORIG = _EAFName;
						_EAFStartTime_ORIG = _EAFStartTime;
						_TapStartTime_ORIG = _TapStartTime;
						_LadleOpenTime_ORIG = _LadleOpenTime;
						_LadleCloseTime_ORIG = _LadleCloseTime;
						_FinishedTime_ORIG = _FinishedTime;
						_StirMinutes1_ORIG = _StirMinutes1;
						_StirMinutes2_ORIG = _StirMinutes2;
						_StirMinutes_ORIG = _StirMinutes;
						_LanceMinutes_ORIG = _LanceMinutes;
						_ArcMinutes_ORIG = _ArcMinutes;
						_TapTemperature_ORIG = _TapTemperature;
						_HoldMinutes_ORIG = _HoldMinutes;
						_LMFName_ORIG = _LMFName;
						_CasterCode_ORIG = _CasterCode;
						_CasterName_ORIG = _CasterName;
						_SortOrder_ORIG = _SortOrder;
						_HeatInSequence_ORIG = _HeatInSequence;
						_SequenceId_ORIG = _SequenceId;
						_LadleId_ORIG = _LadleId;
						_TundishId_ORIG = _TundishId;
						_StirPerformanceId_ORIG = _StirPerformanceId;
						_LadleOpenTypeId_ORIG = _LadleOpenTypeId;
						_ServiceLocationId_ORIG = _ServiceLocationId;
						_HeatStateId_ORIG = _HeatStateId;
						_IsDumped_ORIG = _IsDumped;
						_ReladledToHeatId_ORIG = _ReladledToHeatId;
						_ReladledFromHeatId_ORIG = _ReladledFromHeatId;
						_ReladledToHeatName_ORIG = _ReladledToHeatName;
						_ReladledFromHeatName_ORIG = _ReladledFromHeatName;
						_Workers_ORIG = _Workers;
						_Components_ORIG = _Components;
						_PositionInSequence_ORIG = _PositionInSequence;
                }
            }

            return result;
        }    //  End of UpdateNoWhereClause

        /// <summary>
        /// Passes the stored database to UpdateNoWhereClause(Database); throws when none was
        /// stored.
        /// </summary>
        public bool UpdateNoWhereClause()
        {
            bool returnValue = false;
            
			if (mySQLObject != null)
			{
				returnValue = UpdateNoWhereClause(mySQLObject);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}
            
            return returnValue;
        }
		
		/// <summary>
		/// Chooses columns by comparing each value with its _ORIG snapshot rather than by dirty
		/// flags, so a property changed and then set back to its loaded value is left out. The
		/// where text is appended as given. Dirty flags and _ORIG snapshots are left as they are
		/// after the statement runs, so a second call with the same where sends the same
		/// assignments again.
		/// </summary>
		public bool Update(CommonLibrary.Database.Database database, string where)
        {
            // Returned as true when no column differs, because the statement is then never sent.
            bool result  = true;
            string delimiter   = "";
            string fieldAssign = "";
            // The SET list is filled only from changed columns; when none changed, the text is
            // still built but not executed.
            string sql = "UPDATE vHeat SET ";
            // Plain int comparison; for the nullable columns below, the lifted != treats two nulls
            // as equal and null against a value as different.
            if (_HeatId != _HeatId_ORIG)
            {
                fieldAssign = string.Format("{0}HeatId = {1}", delimiter, _HeatId);
                delimiter   = ",";
                sql += fieldAssign;
            }
          
            // string != compares contents, so an equal string counts as unchanged even if it is a
            // different object. Here HeatName has no NULL branch and its escaped value is always
            // quoted.
            if (_HeatName != _HeatName_ORIG)
            {
            string pvHeatName = this.HeatName;
            pvHeatName = pvHeatName.Replace("'", "''");
            fieldAssign = string.Format("{0}HeatName = '{1}'", delimiter, pvHeatName);
                delimiter   = ",";
                sql += fieldAssign;
            }
          
            if (_EAFName != _EAFName_ORIG)
            {
            string pvEAFName = this.EAFName;
            pvEAFName = pvEAFName?.Replace("'", "''");
            // Unlike HeatName, EAFName and the later string columns fall back to NULL when null.
            fieldAssign = pvEAFName == null ? string.Format("{0}EAFName = NULL", delimiter) : string.Format("{0}EAFName = '{1}'", delimiter, pvEAFName);
                delimiter   = ",";
                sql += fieldAssign;
            }
          
            if (_EAFStartTime != _EAFStartTime_ORIG)
            {
                // The literal formats match CreateInsert: invariant date text, invariant decimals,
                // unquoted ints, 1 or 0 for booleans and NULL for empty nullables.
                fieldAssign = (_EAFStartTime == null) ? string.Format("{0}EAFStartTime = NULL", delimiter) : string.Format("{0}EAFStartTime = '{1}'", delimiter, _EAFStartTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                delimiter   = ",";
                sql += fieldAssign;
            }
          
            if (_TapStartTime != _TapStartTime_ORIG)
            {
                fieldAssign = (_TapStartTime == null) ? string.Format("{0}TapStartTime = NULL", delimiter) : string.Format("{0}TapStartTime = '{1}'", delimiter, _TapStartTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                delimiter   = ",";
                sql += fieldAssign;
            }
          
            if (_LadleOpenTime != _LadleOpenTime_ORIG)
            {
                fieldAssign = (_LadleOpenTime == null) ? string.Format("{0}LadleOpenTime = NULL", delimiter) : string.Format("{0}LadleOpenTime = '{1}'", delimiter, _LadleOpenTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                delimiter   = ",";
                sql += fieldAssign;
            }
          
            if (_LadleCloseTime != _LadleCloseTime_ORIG)
            {
                fieldAssign = (_LadleCloseTime == null) ? string.Format("{0}LadleCloseTime = NULL", delimiter) : string.Format("{0}LadleCloseTime = '{1}'", delimiter, _LadleCloseTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                delimiter   = ",";
                sql += fieldAssign;
            }
          
            if (_FinishedTime != _FinishedTime_ORIG)
            {
                fieldAssign = (_FinishedTime == null) ? string.Format("{0}FinishedTime = NULL", delimiter) : string.Format("{0}FinishedTime = '{1}'", delimiter, _FinishedTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
                delimiter   = ",";
                sql += fieldAssign;
            }
          
            if (_StirMinutes1 != _StirMinutes1_ORIG)
            {
                fieldAssign = (_StirMinutes1 == null) ? string.Format("{0}StirMinutes1 = NULL", delimiter) : string.Format(CultureInfo.InvariantCulture, "{0}StirMinutes1 = {1}", delimiter, _StirMinutes1);
                delimiter   = ",";
                sql += fieldAssign;
            }
          
            if (_StirMinutes2 != _StirMinutes2_ORIG)
            {
                fieldAssign = (_StirMinutes2 == null) ? string.Format("{0}StirMinutes2 = NULL", delimiter) : string.Format(CultureInfo.InvariantCulture, "{0}StirMinutes2 = {1}", delimiter, _StirMinutes2);
                delimiter   = ",";
                sql += fieldAssign;
            }
          
            if (_StirMinutes != _StirMinutes_ORIG)
            {
                fieldAssign = (_StirMinutes == null) ? string.Format("{0}StirMinutes = NULL", delimiter) : string.Format(CultureInfo.InvariantCulture, "{0}StirMinutes = {1}", delimiter, _StirMinutes);
                delimiter   = ",";
                sql += fieldAssign;
            }
          
            if (_LanceMinutes != _LanceMinutes_ORIG)
            {
                fieldAssign = (_LanceMinutes == null) ? string.Format("{0}LanceMinutes = NULL", delimiter) : string.Format(CultureInfo.InvariantCulture, "{0}LanceMinutes = {1}", delimiter, _LanceMinutes);
                delimiter   = ",";
                sql += fieldAssign;
            }
          
            if (_ArcMinutes != _ArcMinutes_ORIG)
            {
                fieldAssign = (_ArcMinutes == null) ? string.Format("{0}ArcMinutes = NULL", delimiter) : string.Format(CultureInfo.InvariantCulture, "{0}ArcMinutes = {1}", delimiter, _ArcMinutes);
                delimiter   = ",";
                sql += fieldAssign;
            }
          
            if (_TapTemperature != _TapTemperature_ORIG)
            {
                fieldAssign = (_TapTemperature == null) ? string.Format("{0}TapTemperature = NULL", delimiter) : string.Format(CultureInfo.InvariantCulture, "{0}TapTemperature = {1}", delimiter, _TapTemperature);
                delimiter   = ",";
                sql += fieldAssign;
            }
          
            if (_HoldMinutes != _HoldMinutes_ORIG)
            {
                fieldAssign = (_HoldMinutes == null) ? string.Format("{0}HoldMinutes = NULL", delimiter) : string.Format(CultureInfo.InvariantCulture, "{0}HoldMinutes = {1}", delimiter, _HoldMinutes);
                delimiter   = ",";
                sql += fieldAssign;
            }
          
            if (_LMFName != _LMFName_ORIG)
            {
            string pvLMFName = this.LMFName;
            pvLMFName = pvLMFName?.Replace("'", "''");
            fieldAssign = pvLMFName == null ? string.Format("{0}LMFName = NULL", delimiter) : string.Format("{0}LMFName = '{1}'", delimiter, pvLMFName);
                delimiter   = ",";
                sql += fieldAssign;
            }
          
            if (_CasterCode != _CasterCode_ORIG)
            {
                fieldAssign = (_CasterCode == null) ? string.Format("{0}CasterCode = NULL", delimiter) : string.Format("{0}CasterCode = {1}", delimiter, _CasterCode);
                delimiter   = ",";
                sql += fieldAssign;
            }
          
            if (_CasterName != _CasterName_ORIG)
            {
            string pvCasterName = this.CasterName;
            pvCasterName = pvCasterName?.Replace("'", "''");
            fieldAssign = pvCasterName == null ? string.Format("{0}CasterName = NULL", delimiter) : string.Format("{0}CasterName = '{1}'", delimiter, pvCasterName);
                delimiter   = ",";
                sql += fieldAssign;
            }
          
            if (_SortOrder != _SortOrder_ORIG)
            {
                fieldAssign = (_SortOrder == null) ? string.Format("{0}SortOrder = NULL", delimiter) : string.Format("{0}SortOrder = {1}", delimiter, _SortOrder);
                delimiter   = ",";
                sql += fieldAssign;
            }
          
            if (_HeatInSequence != _HeatInSequence_ORIG)
            {
                fieldAssign = (_HeatInSequence == null) ? string.Format("{0}HeatInSequence = NULL", delimiter) : string.Format("{0}HeatInSequence = {1}", delimiter, _HeatInSequence);
                delimiter   = ",";
                sql += fieldAssign;
            }
          
            if (_SequenceId != _SequenceId_ORIG)
            {
                fieldAssign = (_SequenceId == null) ? string.Format("{0}SequenceId = NULL", delimiter) : string.Format("{0}SequenceId = {1}", delimiter, _SequenceId);
                delimiter   = ",";
                sql += fieldAssign;
            }
          
            if (_LadleId != _LadleId_ORIG)
            {
                fieldAssign = (_LadleId == null) ? string.Format("{0}LadleId = NULL", delimiter) : string.Format("{0}LadleId = {1}", delimiter, _LadleId);
                delimiter   = ",";
                sql += fieldAssign;
            }
          
            if (_TundishId != _TundishId_ORIG)
            {
                fieldAssign = (_TundishId == null) ? string.Format("{0}TundishId = NULL", delimiter) : string.Format("{0}TundishId = {1}", delimiter, _TundishId);
                delimiter   = ",";
                sql += fieldAssign;
            }
          
            if (_StirPerformanceId != _StirPerformanceId_ORIG)
            {
                fieldAssign = (_StirPerformanceId == null) ? string.Format("{0}StirPerformanceId = NULL", delimiter) : string.Format("{0}StirPerformanceId = {1}", delimiter, _StirPerformanceId);
                delimiter   = ",";
                sql += fieldAssign;
            }
          
            if (_LadleOpenTypeId != _LadleOpenTypeId_ORIG)
            {
                fieldAssign = (_LadleOpenTypeId == null) ? string.Format("{0}LadleOpenTypeId = NULL", delimiter) : string.Format("{0}LadleOpenTypeId = {1}", delimiter, _LadleOpenTypeId);
                delimiter   = ",";
                sql += fieldAssign;
            }
          
            if (_ServiceLocationId != _ServiceLocationId_ORIG)
            {
                fieldAssign = (_ServiceLocationId == null) ? string.Format("{0}ServiceLocationId = NULL", delimiter) : string.Format("{0}ServiceLocationId = {1}", delimiter, _ServiceLocationId);
                delimiter   = ",";
                sql += fieldAssign;
            }
          
            if (_HeatStateId != _HeatStateId_ORIG)
            {
                fieldAssign = string.Format("{0}HeatStateId = {1}", delimiter, _HeatStateId);
                delimiter   = ",";
                sql += fieldAssign;
            }
          
            if (_IsDumped != _IsDumped_ORIG)
            {
                fieldAssign = string.Format("{0}IsDumped = {1}", delimiter, _IsDumped ? 1 : 0);
                delimiter   = ",";
                sql += fieldAssign;
            }
          
            if (_ReladledToHeatId != _ReladledToHeatId_ORIG)
            {
                fieldAssign = (_ReladledToHeatId == null) ? string.Format("{0}ReladledToHeatId = NULL", delimiter) : string.Format("{0}ReladledToHeatId = {1}", delimiter, _ReladledToHeatId);
                delimiter   = ",";
                sql += fieldAssign;
            }
          
            if (_ReladledFromHeatId != _ReladledFromHeatId_ORIG)
            {
                fieldAssign = (_ReladledFromHeatId == null) ? string.Format("{0}ReladledFromHeatId = NULL", delimiter) : string.Format("{0}ReladledFromHeatId = {1}", delimiter, _ReladledFromHeatId);
                delimiter   = ",";
                sql += fieldAssign;
            }
          
            if (_ReladledToHeatName != _ReladledToHeatName_ORIG)
            {
            string pvReladledToHeatName = this.ReladledToHeatName;
            pvReladledToHeatName = pvReladledToHeatName?.Replace("'", "''");
            fieldAssign = pvReladledToHeatName == null ? string.Format("{0}ReladledToHeatName = NULL", delimiter) : string.Format("{0}ReladledToHeatName = '{1}'", delimiter, pvReladledToHeatName);
                delimiter   = ",";
                sql += fieldAssign;
            }
          
            if (_ReladledFromHeatName != _ReladledFromHeatName_ORIG)
            {
            string pvReladledFromHeatName = this.ReladledFromHeatName;
            pvReladledFromHeatName = pvReladledFromHeatName?.Replace("'", "''");
            fieldAssign = pvReladledFromHeatName == null ? string.Format("{0}ReladledFromHeatName = NULL", delimiter) : string.Format("{0}ReladledFromHeatName = '{1}'", delimiter, pvReladledFromHeatName);
                delimiter   = ",";
                sql += fieldAssign;
            }
          
            if (_Workers != _Workers_ORIG)
            {
            string pvWorkers = this.Workers;
            pvWorkers = pvWorkers?.Replace("'", "''");
            fieldAssign = pvWorkers == null ? string.Format("{0}Workers = NULL", delimiter) : string.Format("{0}Workers = '{1}'", delimiter, pvWorkers);
                delimiter   = ",";
                sql += fieldAssign;
            }
          
            if (_Components != _Components_ORIG)
            {
            string pvComponents = this.Components;
            pvComponents = pvComponents?.Replace("'", "''");
            fieldAssign = pvComponents == null ? string.Format("{0}Components = NULL", delimiter) : string.Format("{0}Components = '{1}'", delimiter, pvComponents);
                delimiter   = ",";
                sql += fieldAssign;
            }
          
            if (_PositionInSequence != _PositionInSequence_ORIG)
            {
                fieldAssign = (_PositionInSequence == null) ? string.Format("{0}PositionInSequence = NULL", delimiter) : string.Format("{0}PositionInSequence = {1}", delimiter, _PositionInSequence);
                delimiter   = ",";
                sql += fieldAssign;
            }
            
            // A where that is blank, null or already begins with WHERE (any case, after leading
            // spaces) gets only a separating space; otherwise WHERE is inserted. So HeatId = 7
            // gives ... WHERE HeatId = 7, where HeatId = 7 gives ... where HeatId = 7, and an
            // empty where leaves no WHERE at all, so the update reaches every row.
            sql += (string.IsNullOrWhiteSpace(where) || where.TrimStart().StartsWith("WHERE", StringComparison.OrdinalIgnoreCase)) ? " " : " WHERE ";
            sql += where;

            // delimiter is non-empty only if some column differed; the where argument has no say
            // in whether SQL is sent.
            if (delimiter.Length > 0)
            {
                // true only when at least one row was affected.
                result = (database.ExecuteUpdate(sql) > 0) ? true : false;
                
            }
            return result;
        }    //  End of Update	
		#endregion
		
		#region InsertOrUpdate
        //  The procedure tries to determine if the record exists in the DB based on the
        //  rows in the DB. If no records exist the procedure inserts some records. If records exist 
		//  then an update is performed based on the number of records affected by the where clause.
		//
		//  This method must be used with caution. This procedure does not check to see
		//  if related records already exist. If there are too many rows in the table
        //  the procedure can consume a lot of time and become unusable.
        public InsertResults InsertOrUpdateNoWhereClause(CommonLibrary.Database.Database database)
        {
            // Stays null only when the insert path is taken and Insert itself returns null.
            InsertResults returnValue = null;
            bool performInsert = true;
            // Counts every row of vHeat; the object's own values play no part in choosing between
            // insert and update.
            string sql = string.Format("SELECT COUNT(*) FROM vHeat ");
            DataTable results = database.ExecuteSelect( sql );
            if (results.Rows.Count > 0)
            {
                // With no result row performInsert stays true; otherwise the count decides: a
                // count of 0 inserts, while a count of 12 runs the update, which has no WHERE and
                // so applies to all 12 rows.
                performInsert = (Convert.ToInt32(results.Rows[0][0]) == 0);                            
            }
            
            if (performInsert)
            {
                // Insert returns null when no column is dirty; the null-conditional call and the
                // null check below handle that case, and the null is passed back to the caller.
                returnValue = Insert( database );
                // Called only on a non-null result; its return value is not used.
                returnValue?.IdentityValid();
                
                if ((returnValue != null) && (returnValue.RowCount > 0))
                {
                    dirty = false;
                }
                
            }
            else
            {
                // The update path reuses UpdateNoWhereClause, whose SET list comes from the
                // per-column dirty flags. An object with nothing dirty reports success there
                // without running SQL, which still yields a result with a count of 1.
                if ( UpdateNoWhereClause( database ) )
                {
                    // The update outcome is reported as an InsertResults with a count of 1 or 0,
                    // not the number of rows actually changed.
                    returnValue = new InsertResults( 1, null, false);                        
                    dirty = false;
                }
                else
                {
                    returnValue = new InsertResults( 0, null, false);
                }
            }

            return returnValue;
        }
        
        /// <summary>
        /// Passes the stored database to InsertOrUpdateNoWhereClause(Database); throws when none
        /// was stored.
        /// </summary>
        public InsertResults InsertOrUpdateNoWhereClause()
        {
            InsertResults returnValue = null;
            
			if (mySQLObject != null)
			{
                returnValue = InsertOrUpdateNoWhereClause( mySQLObject );
			}
			else
			{
				throw new Exception("SQLObject is null");
			}

            return returnValue;
        }
		#endregion		
		#endregion
		
		
		#region Delete
		#region CreateDelete
        public string CreateDelete()
        {
            string whereClause = "";
            var sql            = "DELETE FROM vHeat ";
            
            if (whereClause.Length == 0)
            {
                throw new Exception("No unique key exists for this table.  Cannot call CreateDelete");
            }
            
            return sql;
        }
        //  Delete database records from this method. This method is only available if a
        //  unique key exists for this table.
        public bool DeleteNoWhereClause(CommonLibrary.Database.Database database)
        {
            // Whatever CreateDelete throws passes straight to the caller; the database call runs
            // only for a non-empty statement.
            bool result = true;
            string sql = CreateDelete();

            if (sql.Length > 0)
            {
                // true only when ExecuteDelete reports at least one affected row.
                result = (database.ExecuteDelete(sql) > 0) ? true : false;
            }

            return result;
        }
    
        /// <summary>
        /// Passes the stored database to DeleteNoWhereClause(Database); throws when none was
        /// stored.
        /// </summary>
        public bool DeleteNoWhereClause()
        {
            bool returnValue = false;
            
			if (mySQLObject != null)
			{
				returnValue = DeleteNoWhereClause(mySQLObject);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}
            
            return returnValue;
        } 
		#endregion
		
		#region Delete
        //  Delete database records from vHeat based on the where clause
        public static bool Delete(CommonLibrary.Database.Database database, string where)
        {
            bool result = true;
            // where is placed after WHERE without checks: HeatId = 7 gives DELETE FROM vHeat WHERE
            // HeatId = 7. Unlike Update, a leading WHERE in the argument is not detected, so it
            // must be passed without one.
            string sql = string.Format("DELETE FROM vHeat WHERE {0}", where);

            if (sql.Length > 0)
            {
                // Returns false when no row was deleted.
                result = (database.ExecuteDelete(sql) > 0) ? true : false;
            }

            return result;
        }
       
		/// <summary>
		/// Supplies only the stored database; no condition is taken from this object's own values,
		/// so the where text alone decides which rows go.
		/// </summary>
		public bool Delete(string where)
        {
            bool returnValue = false;
            
			if (mySQLObject != null)
			{
				returnValue = Delete(mySQLObject, where);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}
            
            return returnValue;
        }  // End of Delete
		#endregion		
		#endregion			
		
		#region Public members
        /// <summary>
        /// These mirror the numbers passed to Left in the string setters; the setters use literal
        /// numbers, so changing a column width means editing both the constant and its setter.
        /// </summary>
        public static readonly int HeatNameMaxLength = 50;
        public static readonly int EAFNameMaxLength = 50;
        public static readonly int LMFNameMaxLength = 50;
        /// <summary>
        /// CasterName is the only short string column; its setter passes 4 to Left.
        /// </summary>
        public static readonly int CasterNameMaxLength = 4;
        public static readonly int ReladledToHeatNameMaxLength = 50;
        public static readonly int ReladledFromHeatNameMaxLength = 50;
        public static readonly int WorkersMaxLength = -1; //  Signifies column is defined as TEXT.
        public static readonly int ComponentsMaxLength = -1; //  Signifies column is defined as TEXT.
        #endregion
        
        
		#region Properties Dirty Flag
		/// <summary>
		/// Object-wide flag raised by every property setter. Insert and UpdateNoWhereClause clear
		/// it on success, InsertOrUpdateNoWhereClause clears it on success, ResetRecord always
		/// clears it, and CreateUpdate clears it when no per-column flag is set.
		/// </summary>
		private bool dirty = false;
		/// <summary>
		/// Read-only from outside; callers can test for pending edits but only the methods above
		/// can clear it.
		/// </summary>
		public bool Dirty { get { return dirty; } }
		#endregion
		
		#region Properties
		/// <summary>
		/// Set only through the property; ResetRecord puts it back to false.
		/// </summary>
		private bool markForDelete = false;
        public bool MarkForDelete
        {
            get { return markForDelete; }
            set { markForDelete = value; }
        }
		
		#endregion

		#region Fields

        /// <summary>
        /// Order and spelling both matter: ResolveColumns matches these 35 names in sequence
        /// against consecutive table columns, and the strings must equal the keys the DataRow
        /// constructors look up.
        /// </summary>
        private string[] ColumnNames = new string[]{"HeatId","HeatName","EAFName","EAFStartTime","TapStartTime","LadleOpenTime","LadleCloseTime","FinishedTime","StirMinutes1","StirMinutes2","StirMinutes","LanceMinutes","ArcMinutes","TapTemperature","HoldMinutes","LMFName","CasterCode","CasterName","SortOrder","HeatInSequence","SequenceId","LadleId","TundishId","StirPerformanceId","LadleOpenTypeId","ServiceLocationId","HeatStateId","IsDumped","ReladledToHeatId","ReladledFromHeatId","ReladledToHeatName","ReladledFromHeatName","Workers","Components","PositionInSequence"};

        #region HeatId Column
		/// <summary>
		/// Value and snapshot both start at the shared UNDEFINEDINT sentinel, so a row without a
		/// HeatId column leaves them equal and Update(database, where) skips the column.
		/// </summary>
		private int _HeatId = SYTENEX.REF.Models.Constants.UNDEFINEDINT;
		private int _HeatId_ORIG = SYTENEX.REF.Models.Constants.UNDEFINEDINT;
		public int HeatId
		{
			get { return _HeatId; }
			// Every setter raises both flags even when the new value equals the old one; no
			// comparison is made.
			set { _HeatId = value; dirty=true; HeatIdDirty = true; }
		}
		   
        /// <summary>
        /// Read by CreateInsert and CreateUpdate; Update(database, where) ignores it and compares
        /// with _HeatId_ORIG instead.
        /// </summary>
        private bool HeatIdDirty = false;
        #endregion
        
        #region HeatName Column
		/// <summary>
		/// HeatName alone defaults to UNDEFINEDSTRING instead of null, and CreateUpdate writes NULL
		/// while that default is still held.
		/// </summary>
		private string _HeatName = SYTENEX.REF.Models.Constants.UNDEFINEDSTRING;
		private string _HeatName_ORIG = SYTENEX.REF.Models.Constants.UNDEFINEDSTRING;
		public string HeatName
		{
			get { return _HeatName; }
			// Calls Left(50) on the incoming value before it is stored and flagged, the same
			// number as HeatNameMaxLength.
			set { _HeatName = value.Left( 50 ); dirty=true; HeatNameDirty = true; }
		}
   
        private bool HeatNameDirty = false;
        #endregion
        
        #region EAFName Column
		private string _EAFName = null;
		private string _EAFName_ORIG = null;
		public string EAFName
		{
			get { return _EAFName; }
			set { _EAFName = value.Left( 50 ); dirty=true; EAFNameDirty = true; }
		}
   
        private bool EAFNameDirty = false;
        #endregion
        
        #region EAFStartTime Column
		private DateTime? _EAFStartTime = null;
		private DateTime? _EAFStartTime_ORIG = null;
		public DateTime? EAFStartTime
		{
			get { return _EAFStartTime; }
			// Assigning null is allowed and still marks the column dirty, which makes CreateInsert
			// and CreateUpdate write NULL.
			set { _EAFStartTime = value; dirty=true; EAFStartTimeDirty = true; }
		}
		   
        private bool EAFStartTimeDirty = false;
        #endregion
        
        #region TapStartTime Column
		private DateTime? _TapStartTime = null;
		private DateTime? _TapStartTime_ORIG = null;
		public DateTime? TapStartTime
		{
			get { return _TapStartTime; }
			set { _TapStartTime = value; dirty=true; TapStartTimeDirty = true; }
		}
		   
        private bool TapStartTimeDirty = false;
        #endregion
        
        #region LadleOpenTime Column
		private DateTime? _LadleOpenTime = null;
		private DateTime? _LadleOpenTime_ORIG = null;
		public DateTime? LadleOpenTime
		{
			get { return _LadleOpenTime; }
			set { _LadleOpenTime = value; dirty=true; LadleOpenTimeDirty = true; }
		}
		   
        private bool LadleOpenTimeDirty = false;
        #endregion
        
        #region LadleCloseTime Column
		private DateTime? _LadleCloseTime = null;
		private DateTime? _LadleCloseTime_ORIG = null;
		public DateTime? LadleCloseTime
		{
			get { return _LadleCloseTime; }
			set { _LadleCloseTime = value; dirty=true; LadleCloseTimeDirty = true; }
		}
		   
        private bool LadleCloseTimeDirty = false;
        #endregion
        
        #region FinishedTime Column
		private DateTime? _FinishedTime = null;
		private DateTime? _FinishedTime_ORIG = null;
		public DateTime? FinishedTime
		{
			get { return _FinishedTime; }
			set { _FinishedTime = value; dirty=true; FinishedTimeDirty = true; }
		}
		   
        private bool FinishedTimeDirty = false;
        #endregion
        
        #region StirMinutes1 Column
		private decimal? _StirMinutes1 = null;
		private decimal? _StirMinutes1_ORIG = null;
		public decimal? StirMinutes1
		{
			get { return _StirMinutes1; }
			// Decimal columns carry no length rule; the value is stored as given.
			set { _StirMinutes1 = value; dirty=true; StirMinutes1Dirty = true; }
		}
		   
        private bool StirMinutes1Dirty = false;
        #endregion
        
        #region StirMinutes2 Column
		private decimal? _StirMinutes2 = null;
		private decimal? _StirMinutes2_ORIG = null;
		public decimal? StirMinutes2
		{
			get { return _StirMinutes2; }
			set { _StirMinutes2 = value; dirty=true; StirMinutes2Dirty = true; }
		}
		   
        private bool StirMinutes2Dirty = false;
        #endregion
        
        #region StirMinutes Column
		private decimal? _StirMinutes = null;
		private decimal? _StirMinutes_ORIG = null;
		public decimal? StirMinutes
		{
			get { return _StirMinutes; }
			set { _StirMinutes = value; dirty=true; StirMinutesDirty = true; }
		}
		   
        private bool StirMinutesDirty = false;
        #endregion
        
        #region LanceMinutes Column
		private decimal? _LanceMinutes = null;
		private decimal? _LanceMinutes_ORIG = null;
		public decimal? LanceMinutes
		{
			get { return _LanceMinutes; }
			set { _LanceMinutes = value; dirty=true; LanceMinutesDirty = true; }
		}
		   
        private bool LanceMinutesDirty = false;
        #endregion
        
        #region ArcMinutes Column
		private decimal? _ArcMinutes = null;
		private decimal? _ArcMinutes_ORIG = null;
		public decimal? ArcMinutes
		{
			get { return _ArcMinutes; }
			set { _ArcMinutes = value; dirty=true; ArcMinutesDirty = true; }
		}
		   
        private bool ArcMinutesDirty = false;
        #endregion
        
        #region TapTemperature Column
		private decimal? _TapTemperature = null;
		private decimal? _TapTemperature_ORIG = null;
		public decimal? TapTemperature
		{
			get { return _TapTemperature; }
			set { _TapTemperature = value; dirty=true; TapTemperatureDirty = true; }
		}
		   
        private bool TapTemperatureDirty = false;
        #endregion
        
        #region HoldMinutes Column
		private decimal? _HoldMinutes = null;
		private decimal? _HoldMinutes_ORIG = null;
		public decimal? HoldMinutes
		{
			get { return _HoldMinutes; }
			set { _HoldMinutes = value; dirty=true; HoldMinutesDirty = true; }
		}
		   
        private bool HoldMinutesDirty = false;
        #endregion
        
        #region LMFName Column
		private string _LMFName = null;
		private string _LMFName_ORIG = null;
		public string LMFName
		{
			get { return _LMFName; }
			set { _LMFName = value.Left( 50 ); dirty=true; LMFNameDirty = true; }
		}
   
        private bool LMFNameDirty = false;
        #endregion
        
        #region CasterCode Column
		private int? _CasterCode = null;
		private int? _CasterCode_ORIG = null;
		public int? CasterCode
		{
			get { return _CasterCode; }
			set { _CasterCode = value; dirty=true; CasterCodeDirty = true; }
		}
		   
        private bool CasterCodeDirty = false;
        #endregion
        
        #region CasterName Column
		private string _CasterName = null;
		private string _CasterName_ORIG = null;
		public string CasterName
		{
			get { return _CasterName; }
			// Uses Left(4), matching CasterNameMaxLength.
			set { _CasterName = value.Left( 4 ); dirty=true; CasterNameDirty = true; }
		}
   
        private bool CasterNameDirty = false;
        #endregion
        
        #region SortOrder Column
		private int? _SortOrder = null;
		private int? _SortOrder_ORIG = null;
		public int? SortOrder
		{
			get { return _SortOrder; }
			set { _SortOrder = value; dirty=true; SortOrderDirty = true; }
		}
		   
        private bool SortOrderDirty = false;
        #endregion
        
        #region HeatInSequence Column
		private int? _HeatInSequence = null;
		private int? _HeatInSequence_ORIG = null;
		public int? HeatInSequence
		{
			get { return _HeatInSequence; }
			set { _HeatInSequence = value; dirty=true; HeatInSequenceDirty = true; }
		}
		   
        private bool HeatInSequenceDirty = false;
        #endregion
        
        #region SequenceId Column
		private int? _SequenceId = null;
		private int? _SequenceId_ORIG = null;
		public int? SequenceId
		{
			get { return _SequenceId; }
			set { _SequenceId = value; dirty=true; SequenceIdDirty = true; }
		}
		   
        private bool SequenceIdDirty = false;
        #endregion
        
        #region LadleId Column
		private int? _LadleId = null;
		private int? _LadleId_ORIG = null;
		public int? LadleId
		{
			get { return _LadleId; }
			set { _LadleId = value; dirty=true; LadleIdDirty = true; }
		}
		   
        private bool LadleIdDirty = false;
        #endregion
        
        #region TundishId Column
		private int? _TundishId = null;
		private int? _TundishId_ORIG = null;
		public int? TundishId
		{
			get { return _TundishId; }
			set { _TundishId = value; dirty=true; TundishIdDirty = true; }
		}
		   
        private bool TundishIdDirty = false;
        #endregion
        
        #region StirPerformanceId Column
		private int? _StirPerformanceId = null;
		private int? _StirPerformanceId_ORIG = null;
		public int? StirPerformanceId
		{
			get { return _StirPerformanceId; }
			set { _StirPerformanceId = value; dirty=true; StirPerformanceIdDirty = true; }
		}
		   
        private bool StirPerformanceIdDirty = false;
        #endregion
        
        #region LadleOpenTypeId Column
		private int? _LadleOpenTypeId = null;
		private int? _LadleOpenTypeId_ORIG = null;
		public int? LadleOpenTypeId
		{
			get { return _LadleOpenTypeId; }
			set { _LadleOpenTypeId = value; dirty=true; LadleOpenTypeIdDirty = true; }
		}
		   
        private bool LadleOpenTypeIdDirty = false;
        #endregion
        
        #region ServiceLocationId Column
		private int? _ServiceLocationId = null;
		private int? _ServiceLocationId_ORIG = null;
		public int? ServiceLocationId
		{
			get { return _ServiceLocationId; }
			set { _ServiceLocationId = value; dirty=true; ServiceLocationIdDirty = true; }
		}
		   
        private bool ServiceLocationIdDirty = false;
        #endregion
        
        #region HeatStateId Column
		/// <summary>
		/// Non-nullable like HeatId and starting at the same sentinel; this property offers no way
		/// to store NULL.
		/// </summary>
		private int _HeatStateId = SYTENEX.REF.Models.Constants.UNDEFINEDINT;
		private int _HeatStateId_ORIG = SYTENEX.REF.Models.Constants.UNDEFINEDINT;
		public int HeatStateId
		{
			get { return _HeatStateId; }
			set { _HeatStateId = value; dirty=true; HeatStateIdDirty = true; }
		}
		   
        private bool HeatStateIdDirty = false;
        #endregion
        
        #region IsDumped Column
		/// <summary>
		/// Defaults to false in both the value and the snapshot, so a row without an IsDumped
		/// column compares as unchanged.
		/// </summary>
		private bool _IsDumped = false;
		private bool _IsDumped_ORIG = false;
		public bool IsDumped
		{
			get { return _IsDumped; }
			set { _IsDumped = value; dirty=true; IsDumpedDirty = true; }
		}
		   
        private bool IsDumpedDirty = false;
        #endregion
        
        #region ReladledToHeatId Column
		private int? _ReladledToHeatId = null;
		private int? _ReladledToHeatId_ORIG = null;
		public int? ReladledToHeatId
		{
			get { return _ReladledToHeatId; }
			set { _ReladledToHeatId = value; dirty=true; ReladledToHeatIdDirty = true; }
		}
		   
        private bool ReladledToHeatIdDirty = false;
        #endregion
        
        #region ReladledFromHeatId Column
		private int? _ReladledFromHeatId = null;
		private int? _ReladledFromHeatId_ORIG = null;
		public int? ReladledFromHeatId
		{
			get { return _ReladledFromHeatId; }
			set { _ReladledFromHeatId = value; dirty=true; ReladledFromHeatIdDirty = true; }
		}
		   
        private bool ReladledFromHeatIdDirty = false;
        #endregion
        
        #region ReladledToHeatName Column
		private string _ReladledToHeatName = null;
		private string _ReladledToHeatName_ORIG = null;
		public string ReladledToHeatName
		{
			get { return _ReladledToHeatName; }
			set { _ReladledToHeatName = value.Left( 50 ); dirty=true; ReladledToHeatNameDirty = true; }
		}
   
        private bool ReladledToHeatNameDirty = false;
        #endregion
        
        #region ReladledFromHeatName Column
		private string _ReladledFromHeatName = null;
		private string _ReladledFromHeatName_ORIG = null;
		public string ReladledFromHeatName
		{
			get { return _ReladledFromHeatName; }
			set { _ReladledFromHeatName = value.Left( 50 ); dirty=true; ReladledFromHeatNameDirty = true; }
		}
   
        private bool ReladledFromHeatNameDirty = false;
        #endregion
        
        #region Workers Column
		private string _Workers = null;
		private string _Workers_ORIG = null;
		public string Workers
		{
			get { return _Workers; }
			// Left is given the -1 that WorkersMaxLength defines for TEXT columns.
			set { _Workers = value.Left( -1 ); dirty=true; WorkersDirty = true; }
		}
   
        private bool WorkersDirty = false;
        #endregion
        
        #region Components Column
		private string _Components = null;
		private string _Components_ORIG = null;
		public string Components
		{
			get { return _Components; }
			// Same -1 as ComponentsMaxLength.
			set { _Components = value.Left( -1 ); dirty=true; ComponentsDirty = true; }
		}
   
        private bool ComponentsDirty = false;
        #endregion
        
        #region PositionInSequence Column
		private long? _PositionInSequence = null;
		private long? _PositionInSequence_ORIG = null;
		public long? PositionInSequence
		{
			get { return _PositionInSequence; }
			// long? here matches the long? read in the DataRow constructors.
			set { _PositionInSequence = value; dirty=true; PositionInSequenceDirty = true; }
		}
		   
        private bool PositionInSequenceDirty = false;
        #endregion
        
		/// <summary>
		/// Set by the Database-taking constructors, the copy constructor and the Select methods;
		/// the parameterless overloads throw when it is null.
		/// </summary>
		private CommonLibrary.Database.Database mySQLObject;
		#endregion Fields
		
		
		#region Methods
        //  This method will reset the record to its original state
        public void ResetRecord( )
        {
        	
			// Restores the last snapshot, taken at load, copy, or a successful Insert or
			// UpdateNoWhereClause, and clears the column flag; fields are assigned directly so no
			// flag is raised again.
			_HeatId = _HeatId_ORIG;			
			HeatIdDirty = false;
			
			_HeatName = _HeatName_ORIG;			
			HeatNameDirty = false;
			
			_EAFName = _EAFName_ORIG;			
			EAFNameDirty = false;
			
			_EAFStartTime = _EAFStartTime_ORIG;			
			EAFStartTimeDirty = false;
			
			_TapStartTime = _TapStartTime_ORIG;			
			TapStartTimeDirty = false;
			
			_LadleOpenTime = _LadleOpenTime_ORIG;			
			LadleOpenTimeDirty = false;
			
			_LadleCloseTime = _LadleCloseTime_ORIG;			
			LadleCloseTimeDirty = false;
			
			_FinishedTime = _FinishedTime_ORIG;			
			FinishedTimeDirty = false;
			
			_StirMinutes1 = _StirMinutes1_ORIG;			
			StirMinutes1Dirty = false;
			
			_StirMinutes2 = _StirMinutes2_ORIG;			
			StirMinutes2Dirty = false;
			
			_StirMinutes = _StirMinutes_ORIG;			
			StirMinutesDirty = false;
			
			_LanceMinutes = _LanceMinutes_ORIG;			
			LanceMinutesDirty = false;
			
			_ArcMinutes = _ArcMinutes_ORIG;			
			ArcMinutesDirty = false;
			
			_TapTemperature = _TapTemperature_ORIG;			
			TapTemperatureDirty = false;
			
			_HoldMinutes = _HoldMinutes_ORIG;			
			HoldMinutesDirty = false;
			
			_LMFName = _LMFName_ORIG;			
			LMFNameDirty = false;
			
			_CasterCode = _CasterCode_ORIG;			
			CasterCodeDirty = false;
			
			_CasterName = _CasterName_ORIG;			
			CasterNameDirty = false;
			
			_SortOrder = _SortOrder_ORIG;			
			SortOrderDirty = false;
			
			_HeatInSequence = _HeatInSequence_ORIG;			
			HeatInSequenceDirty = false;
			
			_SequenceId = _SequenceId_ORIG;			
			SequenceIdDirty = false;
			
			_LadleId = _LadleId_ORIG;			
			LadleIdDirty = false;
			
			_TundishId = _TundishId_ORIG;			
			TundishIdDirty = false;
			
			_StirPerformanceId = _StirPerformanceId_ORIG;			
			StirPerformanceIdDirty = false;
			
			_LadleOpenTypeId = _LadleOpenTypeId_ORIG;			
			LadleOpenTypeIdDirty = false;
			
			_ServiceLocationId = _ServiceLocationId_ORIG;			
			ServiceLocationIdDirty = false;
			
			_HeatStateId = _HeatStateId_ORIG;			
			HeatStateIdDirty = false;
			
			_IsDumped = _IsDumped_ORIG;			
			IsDumpedDirty = false;
			
			_ReladledToHeatId = _ReladledToHeatId_ORIG;			
			ReladledToHeatIdDirty = false;
			
			_ReladledFromHeatId = _ReladledFromHeatId_ORIG;			
			ReladledFromHeatIdDirty = false;
			
			_ReladledToHeatName = _ReladledToHeatName_ORIG;			
			ReladledToHeatNameDirty = false;
			
			_ReladledFromHeatName = _ReladledFromHeatName_ORIG;			
			ReladledFromHeatNameDirty = false;
			
			_Workers = _Workers_ORIG;			
			WorkersDirty = false;
			
			_Components = _Components_ORIG;			
			ComponentsDirty = false;
			
			_PositionInSequence = _PositionInSequence_ORIG;			
			PositionInSequenceDirty = false;
			
            // With every flag cleared, CreateInsert and CreateUpdate both return empty strings
            // until a property is set again.
            dirty = false;
	        // Also drops any delete mark; mySQLObject is kept, so the object stays bound to its
	        // database.
	        markForDelete = false;
        }  //  End of ResetRecord


        //  This method will resolve that columns based on an alias within a class
        //  This method expects a DataRow as input.
        public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
        {
            string alias = "";
            // Maps each class column name to the table column name to read; the returned map ends
            // with 35 entries either way.
            Dictionary<string, string> columnNames = new Dictionary<string, string>();

            //  Check to see if this is a queried table.  If this is a queried table
            //  all columns will be visible in the select list therefore we much match
            //  the column alias in order during the call to columns.Add()
            if (sourceRow.Table.Columns.Count > ColumnNames.Length) // Must be a queried table
            {
                //  If the columns within the table match then match the order
                //  If where matching the order it is not necessary to resolve the columns.
                int ndx = 0;
                int colCnt = sourceRow.Table.Columns.Count;
                int scndx = 0;
                int scCount = ColumnNames.Length;

                // ndx walks table columns and scndx walks ColumnNames; a match advances both, so
                // success needs all 35 names matched by 35 consecutive table columns in
                // ColumnNames order.
                while(ndx < colCnt && scndx < scCount)
                {
                    // The prefix sought is the alias for the current class column, or the class
                    // column name itself when no alias pair names it.
                    alias = GetAlias(aliases, ColumnNames[scndx]);

                    // A prefix test, so a column that a DataTable renamed with a numeric suffix,
                    // such as HeatId1 for a second HeatId in a join, still matches HeatId.
                    if (sourceRow.Table.Columns[ndx].ColumnName.StartsWith(alias))
                    {
                        // Stores the actual table column name, which may carry such a suffix, so
                        // the constructors read the exact name present.
                        columnNames.Add(ColumnNames[scndx], sourceRow.Table.Columns[ndx].ColumnName);
                        ndx++;
                        scndx++;
                    }
                    else
                    {
                        // On a mismatch the run restarts at ColumnNames[0]. The table index
                        // advances only when the first name failed; after a partial run the same
                        // table column is tried again as a new start. With columns X, HeatId,
                        // HeatName and so on, X fails at scndx 0 so ndx moves to 1, and the run
                        // starting at HeatId then completes.
                        if (scndx == 0) ndx++;
                        scndx = 0;
                        columnNames.Clear();
                    }
                }
                
                // A run cut off by the end of the table leaves scndx short of 35, so the partial
                // map is discarded.
                if (scndx != ColumnNames.Length)
                {
                    columnNames.Clear();
                }
            }

            // Used for tables with 35 or fewer columns and for wide tables without a complete run:
            // each class name maps to its alias or itself, and the constructors then read only
            // names the table really has.
            if (columnNames.Count == 0)
            {
                foreach (string colName in ColumnNames)
                {
                    columnNames.Add(colName, GetAlias(aliases, colName));
                }
            }

            return columnNames;
        }  //  End of ResolveColumns


        /// <summary>
        /// aliases are (class column name, table column name) pairs; the first pair whose Item1
        /// equals columnName exactly wins. A pair of HeatId and H_ID turns HeatId into H_ID, while
        /// HeatName without a pair comes back unchanged, and a null or empty array returns every
        /// name as given.
        /// </summary>
        public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
        {
            if (aliases != null)
            {
                Tuple<string, string> res = Array.Find(aliases, x => x.Item1 == columnName);
                columnName = res != null ? res.Item2 : columnName;     
            }

            return columnName;
        }  //  End of GetAlias
		#endregion		
		
    }  //  End of vHeat
}  //  End of namespace
