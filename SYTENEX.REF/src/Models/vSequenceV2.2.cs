using System;
using System.Data;
using System.Globalization;
using System.Collections.Generic;
using CommonLibrary;
using CommonLibrary.Database;

namespace SYTENEX.REF.Models
{
	public class vSequenceV2
	{
		private string[] ColumnNames = new string[] {
        	 "SequenceId"
        	,"CasterCode"
        	,"FirstHeatId"
        	,"LastHeatId"
        	,"SequenceName"
        	,"TundishId"
        	,"StopperRodOpen"
        	,"StopperRodClose"
        	,"AimDeskullTime"
        	,"DeskullTime"
        	,"TundishCar"
        	,"SkullWeight"
        	,"SlagDepth"
        	,"Heats"
        	,"SequenceStateId"
        	,"FirstHeatName"
        	,"LastHeatName"
        	,"HoldMinutes"
        	,"CasterName"
        	,"MandrelUsed"
        	,"TaskGroupInstanceId"
        	,"Tasks"
        	};

		private bool				dirty		= false;
		private bool				markForDelete	= false;
		private Database	mySQLObject	= null;		
	
		public static readonly int SequenceNameMaxLength = 50;	
		public static readonly int FirstHeatNameMaxLength = 50;	
		public static readonly int LastHeatNameMaxLength = 50;	
		public static readonly int CasterNameMaxLength = 4;	
		public static readonly int TasksMaxLength = -1;	

		private bool			SequenceIdDirty	= false;
		private int				_SequenceId	= Constants.UNDEFINEDINT;
		private int				_SequenceId_ORIG	= Constants.UNDEFINEDINT;

		private int?			_CasterCode	= null;
		private int?			_CasterCode_ORIG	= null;
		private bool			CasterCodeDirty	= false;

		private int?			_FirstHeatId	= null;
		private int?			_FirstHeatId_ORIG	= null;
		private bool			FirstHeatIdDirty	= false;

		private int?			_LastHeatId	= null;
		private int?			_LastHeatId_ORIG	= null;
		private bool			LastHeatIdDirty	= false;

		private string			_SequenceName	= null;
		private string			_SequenceName_ORIG	= null;
		private bool			SequenceNameDirty	= false;

		private bool			TundishIdDirty	= false;
		private int				_TundishId	= Constants.UNDEFINEDINT;
		private int				_TundishId_ORIG	= Constants.UNDEFINEDINT;

		private DateTime?			_StopperRodOpen	= null;
		private DateTime?			_StopperRodOpen_ORIG	= null;
		private bool			StopperRodOpenDirty	= false;

		private DateTime?			_StopperRodClose	= null;
		private DateTime?			_StopperRodClose_ORIG	= null;
		private bool			StopperRodCloseDirty	= false;

		private DateTime?			_AimDeskullTime	= null;
		private DateTime?			_AimDeskullTime_ORIG	= null;
		private bool			AimDeskullTimeDirty	= false;

		private DateTime?			_DeskullTime	= null;
		private DateTime?			_DeskullTime_ORIG	= null;
		private bool			DeskullTimeDirty	= false;

		private int?			_TundishCar	= null;
		private int?			_TundishCar_ORIG	= null;
		private bool			TundishCarDirty	= false;

		private decimal?			_SkullWeight	= null;
		private decimal?			_SkullWeight_ORIG	= null;
		private bool			SkullWeightDirty	= false;

		private decimal?			_SlagDepth	= null;
		private decimal?			_SlagDepth_ORIG	= null;
		private bool			SlagDepthDirty	= false;

		private int?			_Heats	= null;
		private int?			_Heats_ORIG	= null;
		private bool			HeatsDirty	= false;

		private bool			SequenceStateIdDirty	= false;
		private int				_SequenceStateId	= Constants.UNDEFINEDINT;
		private int				_SequenceStateId_ORIG	= Constants.UNDEFINEDINT;

		private string			_FirstHeatName	= null;
		private string			_FirstHeatName_ORIG	= null;
		private bool			FirstHeatNameDirty	= false;

		private string			_LastHeatName	= null;
		private string			_LastHeatName_ORIG	= null;
		private bool			LastHeatNameDirty	= false;

		private decimal?			_HoldMinutes	= null;
		private decimal?			_HoldMinutes_ORIG	= null;
		private bool			HoldMinutesDirty	= false;

		private string			_CasterName	= null;
		private string			_CasterName_ORIG	= null;
		private bool			CasterNameDirty	= false;

		private int?			_MandrelUsed	= null;
		private int?			_MandrelUsed_ORIG	= null;
		private bool			MandrelUsedDirty	= false;

		private int?			_TaskGroupInstanceId	= null;
		private int?			_TaskGroupInstanceId_ORIG	= null;
		private bool			TaskGroupInstanceIdDirty	= false;

		private string			_Tasks	= null;
		private string			_Tasks_ORIG	= null;
		private bool			TasksDirty	= false;

		#pragma warning restore 0414

		/// <summary>
		/// Determines if record has been market as dirty - meaning data was updated without going
		/// through the insert, update, or delete methods
		/// </summary>
		public bool Dirty
		{
			get{return dirty;}
		}

		/// <summary>
		/// Get or Set a flag that allows the record to be marked for deletion or not.  This field is used
		/// by a view model that is bound to a view, where the view has a 'delete row' checkbox - that when 
		/// checked, the view model can delete the record after updates are completed.   
		/// </summary>
		public bool MarkForDelete
		{
			get{return markForDelete;}
			set{markForDelete = value;}
		}

		public int SequenceId
		{
			set { _SequenceId = value; dirty = true; SequenceIdDirty = true; } 
			get { return _SequenceId;}
		}

		public int? CasterCode
		{
			set { _CasterCode = value; dirty = true; CasterCodeDirty = true; } 
			get { return _CasterCode;}
		}

		public int? FirstHeatId
		{
			set { _FirstHeatId = value; dirty = true; FirstHeatIdDirty = true; } 
			get { return _FirstHeatId;}
		}

		public int? LastHeatId
		{
			set { _LastHeatId = value; dirty = true; LastHeatIdDirty = true; } 
			get { return _LastHeatId;}
		}

		public string SequenceName
		{
			set { _SequenceName = value.Left(50); dirty = true; SequenceNameDirty = true; } 
			get { return _SequenceName;}
		}

		public int TundishId
		{
			set { _TundishId = value; dirty = true; TundishIdDirty = true; } 
			get { return _TundishId;}
		}

		public DateTime? StopperRodOpen
		{
			set { _StopperRodOpen = value; dirty = true; StopperRodOpenDirty = true; } 
			get { return _StopperRodOpen;}
		}

		public DateTime? StopperRodClose
		{
			set { _StopperRodClose = value; dirty = true; StopperRodCloseDirty = true; } 
			get { return _StopperRodClose;}
		}

		public DateTime? AimDeskullTime
		{
			set { _AimDeskullTime = value; dirty = true; AimDeskullTimeDirty = true; } 
			get { return _AimDeskullTime;}
		}

		public DateTime? DeskullTime
		{
			set { _DeskullTime = value; dirty = true; DeskullTimeDirty = true; } 
			get { return _DeskullTime;}
		}

		public int? TundishCar
		{
			set { _TundishCar = value; dirty = true; TundishCarDirty = true; } 
			get { return _TundishCar;}
		}

		public decimal? SkullWeight
		{
			set { _SkullWeight = value; dirty = true; SkullWeightDirty = true; } 
			get { return _SkullWeight;}
		}

		public decimal? SlagDepth
		{
			set { _SlagDepth = value; dirty = true; SlagDepthDirty = true; } 
			get { return _SlagDepth;}
		}

		public int? Heats
		{
			set { _Heats = value; dirty = true; HeatsDirty = true; } 
			get { return _Heats;}
		}

		public int SequenceStateId
		{
			set { _SequenceStateId = value; dirty = true; SequenceStateIdDirty = true; } 
			get { return _SequenceStateId;}
		}

		public string FirstHeatName
		{
			set { _FirstHeatName = value.Left(50); dirty = true; FirstHeatNameDirty = true; } 
			get { return _FirstHeatName;}
		}

		public string LastHeatName
		{
			set { _LastHeatName = value.Left(50); dirty = true; LastHeatNameDirty = true; } 
			get { return _LastHeatName;}
		}

		public decimal? HoldMinutes
		{
			set { _HoldMinutes = value; dirty = true; HoldMinutesDirty = true; } 
			get { return _HoldMinutes;}
		}

		public string CasterName
		{
			set { _CasterName = value.Left(4); dirty = true; CasterNameDirty = true; } 
			get { return _CasterName;}
		}

		public int? MandrelUsed
		{
			set { _MandrelUsed = value; dirty = true; MandrelUsedDirty = true; } 
			get { return _MandrelUsed;}
		}

		public int? TaskGroupInstanceId
		{
			set { _TaskGroupInstanceId = value; dirty = true; TaskGroupInstanceIdDirty = true; } 
			get { return _TaskGroupInstanceId;}
		}

		public string Tasks
		{
			set { _Tasks = value.Left(-1); dirty = true; TasksDirty = true; } 
			get { return _Tasks;}
		}

        /// <summary>
        /// Resets all the record data to the values they had when the record was loaded
        /// from the database typically undoing a series of unwanted changes before
        /// doing an insert or update
        /// </summary>
        public void ResetRecord()
        {
			 _SequenceId = _SequenceId_ORIG;
			SequenceIdDirty = false;

			 _CasterCode = _CasterCode_ORIG;
			CasterCodeDirty = false;

			 _FirstHeatId = _FirstHeatId_ORIG;
			FirstHeatIdDirty = false;

			 _LastHeatId = _LastHeatId_ORIG;
			LastHeatIdDirty = false;

			 _SequenceName = _SequenceName_ORIG;
			SequenceNameDirty = false;

			 _TundishId = _TundishId_ORIG;
			TundishIdDirty = false;

			 _StopperRodOpen = _StopperRodOpen_ORIG;
			StopperRodOpenDirty = false;

			 _StopperRodClose = _StopperRodClose_ORIG;
			StopperRodCloseDirty = false;

			 _AimDeskullTime = _AimDeskullTime_ORIG;
			AimDeskullTimeDirty = false;

			 _DeskullTime = _DeskullTime_ORIG;
			DeskullTimeDirty = false;

			 _TundishCar = _TundishCar_ORIG;
			TundishCarDirty = false;

			 _SkullWeight = _SkullWeight_ORIG;
			SkullWeightDirty = false;

			 _SlagDepth = _SlagDepth_ORIG;
			SlagDepthDirty = false;

			 _Heats = _Heats_ORIG;
			HeatsDirty = false;

			 _SequenceStateId = _SequenceStateId_ORIG;
			SequenceStateIdDirty = false;

			 _FirstHeatName = _FirstHeatName_ORIG;
			FirstHeatNameDirty = false;

			 _LastHeatName = _LastHeatName_ORIG;
			LastHeatNameDirty = false;

			 _HoldMinutes = _HoldMinutes_ORIG;
			HoldMinutesDirty = false;

			 _CasterName = _CasterName_ORIG;
			CasterNameDirty = false;

			 _MandrelUsed = _MandrelUsed_ORIG;
			MandrelUsedDirty = false;

			 _TaskGroupInstanceId = _TaskGroupInstanceId_ORIG;
			TaskGroupInstanceIdDirty = false;

			 _Tasks = _Tasks_ORIG;
			TasksDirty = false;

 			dirty = false;
			markForDelete = false;
        }

		public Dictionary<string, string> ResolveColumns(DataRow sourceRow, Tuple<string, string>[] aliases)
		{
			string columnName = "";
			Dictionary<string, string> resolvedCols = new Dictionary<string, string>();

			if (sourceRow.Table.Columns.Count > ColumnNames.Length) // if a subclass added more columns - check all columns are present
			{
				int si = 0;
				int scmax = sourceRow.Table.Columns.Count;
				int ci = 0;
				int ccount = ColumnNames.Length;
				while (si < scmax && ci < ccount)
				{
					columnName = GetAlias(aliases, ColumnNames[ci]);
					if (sourceRow.Table.Columns[si].ColumnName.StartsWith(columnName))
					{
						resolvedCols.Add(ColumnNames[ci], sourceRow.Table.Columns[si].ColumnName);
						si++;
						ci++;
					}
					else
					{
						if (ci == 0) si++;
						ci = 0;
						resolvedCols.Clear();
					}
				}
				if (ci != ColumnNames.Length)
				{
					resolvedCols.Clear();
				}
			}

			if (resolvedCols.Count == 0)
			{
				//load up loaded column names
				foreach (var s in ColumnNames)
				{
					resolvedCols.Add(s, GetAlias(aliases, s));
				}
			}

			return resolvedCols;
		}

		public static string GetAlias(Tuple<string, string>[] aliases, string columnName)
		{
			if (aliases != null)
			{
				//see if alias is given
				Tuple<string, string> t = Array.Find(aliases, x => x.Item1 == columnName);
				columnName = (t != null) ? t.Item2 : columnName;
			}

			return columnName;
		}
		
		

		#region Constructors

		public vSequenceV2()
		{
		}
		
		/// <summary>
		/// Constructor that takes a Database object
		/// </summary>
		/// <param name="database">A connected CommonLibrary.Database.Database object</param>
		public vSequenceV2(Database database)
		{
			mySQLObject = database;
		}

		/// <summary>
		/// Initialize this object from another object of the same type
		/// </summary>
		/// <param name="source">vSequenceV2 object that is the source for this object</param>
		public vSequenceV2(vSequenceV2 source)
		{

			_SequenceId = source.SequenceId;
			_SequenceId_ORIG = _SequenceId;
			_CasterCode = source.CasterCode;
			_CasterCode_ORIG = _CasterCode;
			_FirstHeatId = source.FirstHeatId;
			_FirstHeatId_ORIG = _FirstHeatId;
			_LastHeatId = source.LastHeatId;
			_LastHeatId_ORIG = _LastHeatId;
			_SequenceName = source.SequenceName;
			_SequenceName_ORIG = _SequenceName;
			_TundishId = source.TundishId;
			_TundishId_ORIG = _TundishId;
			_StopperRodOpen = source.StopperRodOpen;
			_StopperRodOpen_ORIG = _StopperRodOpen;
			_StopperRodClose = source.StopperRodClose;
			_StopperRodClose_ORIG = _StopperRodClose;
			_AimDeskullTime = source.AimDeskullTime;
			_AimDeskullTime_ORIG = _AimDeskullTime;
			_DeskullTime = source.DeskullTime;
			_DeskullTime_ORIG = _DeskullTime;
			_TundishCar = source.TundishCar;
			_TundishCar_ORIG = _TundishCar;
			_SkullWeight = source.SkullWeight;
			_SkullWeight_ORIG = _SkullWeight;
			_SlagDepth = source.SlagDepth;
			_SlagDepth_ORIG = _SlagDepth;
			_Heats = source.Heats;
			_Heats_ORIG = _Heats;
			_SequenceStateId = source.SequenceStateId;
			_SequenceStateId_ORIG = _SequenceStateId;
			_FirstHeatName = source.FirstHeatName;
			_FirstHeatName_ORIG = _FirstHeatName;
			_LastHeatName = source.LastHeatName;
			_LastHeatName_ORIG = _LastHeatName;
			_HoldMinutes = source.HoldMinutes;
			_HoldMinutes_ORIG = _HoldMinutes;
			_CasterName = source.CasterName;
			_CasterName_ORIG = _CasterName;
			_MandrelUsed = source.MandrelUsed;
			_MandrelUsed_ORIG = _MandrelUsed;
			_TaskGroupInstanceId = source.TaskGroupInstanceId;
			_TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
			_Tasks = source.Tasks;
			_Tasks_ORIG = _Tasks;


			mySQLObject = source.mySQLObject;
		}
		
 
		/// <summary>
		/// Constructor which initializes the Generated object with a DataRow 
		/// </summary>
		/// <param name="sourceRow">Usually from a DataTable Rows collection, source DataRow to initialize object </param>
		public vSequenceV2(DataRow sourceRow, params Tuple<string, string>[] aliases)
		{
			string columnName = "";

			Dictionary<string, string> resolvedCols = ResolveColumns(sourceRow, aliases);

			if (resolvedCols != null)
			{

				resolvedCols.TryGetValue("SequenceId", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_SequenceId = sourceRow.Field<int>(columnName);
				}
				_SequenceId_ORIG = _SequenceId;
				resolvedCols.TryGetValue("CasterCode", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_CasterCode = sourceRow.Field<int?>(columnName);
				}
				_CasterCode_ORIG = _CasterCode;
				resolvedCols.TryGetValue("FirstHeatId", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_FirstHeatId = sourceRow.Field<int?>(columnName);
				}
				_FirstHeatId_ORIG = _FirstHeatId;
				resolvedCols.TryGetValue("LastHeatId", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_LastHeatId = sourceRow.Field<int?>(columnName);
				}
				_LastHeatId_ORIG = _LastHeatId;
				resolvedCols.TryGetValue("SequenceName", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_SequenceName = sourceRow.Field<String>(columnName);
				}
				_SequenceName_ORIG = _SequenceName;
				resolvedCols.TryGetValue("TundishId", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_TundishId = sourceRow.Field<int>(columnName);
				}
				_TundishId_ORIG = _TundishId;
				resolvedCols.TryGetValue("StopperRodOpen", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_StopperRodOpen = sourceRow.Field<DateTime?>(columnName);
				}
				_StopperRodOpen_ORIG = _StopperRodOpen;
				resolvedCols.TryGetValue("StopperRodClose", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_StopperRodClose = sourceRow.Field<DateTime?>(columnName);
				}
				_StopperRodClose_ORIG = _StopperRodClose;
				resolvedCols.TryGetValue("AimDeskullTime", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_AimDeskullTime = sourceRow.Field<DateTime?>(columnName);
				}
				_AimDeskullTime_ORIG = _AimDeskullTime;
				resolvedCols.TryGetValue("DeskullTime", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_DeskullTime = sourceRow.Field<DateTime?>(columnName);
				}
				_DeskullTime_ORIG = _DeskullTime;
				resolvedCols.TryGetValue("TundishCar", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_TundishCar = sourceRow.Field<int?>(columnName);
				}
				_TundishCar_ORIG = _TundishCar;
				resolvedCols.TryGetValue("SkullWeight", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_SkullWeight = sourceRow.Field<decimal?>(columnName);
				}
				_SkullWeight_ORIG = _SkullWeight;
				resolvedCols.TryGetValue("SlagDepth", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_SlagDepth = sourceRow.Field<decimal?>(columnName);
				}
				_SlagDepth_ORIG = _SlagDepth;
				resolvedCols.TryGetValue("Heats", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_Heats = sourceRow.Field<int?>(columnName);
				}
				_Heats_ORIG = _Heats;
				resolvedCols.TryGetValue("SequenceStateId", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_SequenceStateId = sourceRow.Field<int>(columnName);
				}
				_SequenceStateId_ORIG = _SequenceStateId;
				resolvedCols.TryGetValue("FirstHeatName", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_FirstHeatName = sourceRow.Field<String>(columnName);
				}
				_FirstHeatName_ORIG = _FirstHeatName;
				resolvedCols.TryGetValue("LastHeatName", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_LastHeatName = sourceRow.Field<String>(columnName);
				}
				_LastHeatName_ORIG = _LastHeatName;
				resolvedCols.TryGetValue("HoldMinutes", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_HoldMinutes = sourceRow.Field<decimal?>(columnName);
				}
				_HoldMinutes_ORIG = _HoldMinutes;
				resolvedCols.TryGetValue("CasterName", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_CasterName = sourceRow.Field<String>(columnName);
				}
				_CasterName_ORIG = _CasterName;
				resolvedCols.TryGetValue("MandrelUsed", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_MandrelUsed = sourceRow.Field<int?>(columnName);
				}
				_MandrelUsed_ORIG = _MandrelUsed;
				resolvedCols.TryGetValue("TaskGroupInstanceId", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_TaskGroupInstanceId = sourceRow.Field<int?>(columnName);
				}
				_TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
				resolvedCols.TryGetValue("Tasks", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_Tasks = sourceRow.Field<String>(columnName);
				}
				_Tasks_ORIG = _Tasks;
			}
		}


        /// <summary>
	    /// Constructor which initializes the generated object with a database connection and a DataRow 
	    /// </summary>
	    /// <param name="database">A connected Database object</param>
	    /// <param name="sourceRow">Usually from a DataTable Rows collection, source DataRow to initialize object </param>
		public vSequenceV2(Database database, DataRow sourceRow, params Tuple<string, string>[] aliases)
		{

			string columnName = "";

			Dictionary<string, string> resolvedCols = ResolveColumns(sourceRow, aliases);

			if (resolvedCols != null)
			{
				mySQLObject = database;


				resolvedCols.TryGetValue("SequenceId", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_SequenceId = sourceRow.Field<int>(columnName);
				}
				_SequenceId_ORIG = _SequenceId;
				resolvedCols.TryGetValue("CasterCode", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_CasterCode = sourceRow.Field<int?>(columnName);
				}
				_CasterCode_ORIG = _CasterCode;
				resolvedCols.TryGetValue("FirstHeatId", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_FirstHeatId = sourceRow.Field<int?>(columnName);
				}
				_FirstHeatId_ORIG = _FirstHeatId;
				resolvedCols.TryGetValue("LastHeatId", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_LastHeatId = sourceRow.Field<int?>(columnName);
				}
				_LastHeatId_ORIG = _LastHeatId;
				resolvedCols.TryGetValue("SequenceName", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_SequenceName = sourceRow.Field<String>(columnName);
				}
				_SequenceName_ORIG = _SequenceName;
				resolvedCols.TryGetValue("TundishId", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_TundishId = sourceRow.Field<int>(columnName);
				}
				_TundishId_ORIG = _TundishId;
				resolvedCols.TryGetValue("StopperRodOpen", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_StopperRodOpen = sourceRow.Field<DateTime?>(columnName);
				}
				_StopperRodOpen_ORIG = _StopperRodOpen;
				resolvedCols.TryGetValue("StopperRodClose", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_StopperRodClose = sourceRow.Field<DateTime?>(columnName);
				}
				_StopperRodClose_ORIG = _StopperRodClose;
				resolvedCols.TryGetValue("AimDeskullTime", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_AimDeskullTime = sourceRow.Field<DateTime?>(columnName);
				}
				_AimDeskullTime_ORIG = _AimDeskullTime;
				resolvedCols.TryGetValue("DeskullTime", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_DeskullTime = sourceRow.Field<DateTime?>(columnName);
				}
				_DeskullTime_ORIG = _DeskullTime;
				resolvedCols.TryGetValue("TundishCar", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_TundishCar = sourceRow.Field<int?>(columnName);
				}
				_TundishCar_ORIG = _TundishCar;
				resolvedCols.TryGetValue("SkullWeight", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_SkullWeight = sourceRow.Field<decimal?>(columnName);
				}
				_SkullWeight_ORIG = _SkullWeight;
				resolvedCols.TryGetValue("SlagDepth", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_SlagDepth = sourceRow.Field<decimal?>(columnName);
				}
				_SlagDepth_ORIG = _SlagDepth;
				resolvedCols.TryGetValue("Heats", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_Heats = sourceRow.Field<int?>(columnName);
				}
				_Heats_ORIG = _Heats;
				resolvedCols.TryGetValue("SequenceStateId", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_SequenceStateId = sourceRow.Field<int>(columnName);
				}
				_SequenceStateId_ORIG = _SequenceStateId;
				resolvedCols.TryGetValue("FirstHeatName", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_FirstHeatName = sourceRow.Field<String>(columnName);
				}
				_FirstHeatName_ORIG = _FirstHeatName;
				resolvedCols.TryGetValue("LastHeatName", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_LastHeatName = sourceRow.Field<String>(columnName);
				}
				_LastHeatName_ORIG = _LastHeatName;
				resolvedCols.TryGetValue("HoldMinutes", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_HoldMinutes = sourceRow.Field<decimal?>(columnName);
				}
				_HoldMinutes_ORIG = _HoldMinutes;
				resolvedCols.TryGetValue("CasterName", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_CasterName = sourceRow.Field<String>(columnName);
				}
				_CasterName_ORIG = _CasterName;
				resolvedCols.TryGetValue("MandrelUsed", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_MandrelUsed = sourceRow.Field<int?>(columnName);
				}
				_MandrelUsed_ORIG = _MandrelUsed;
				resolvedCols.TryGetValue("TaskGroupInstanceId", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_TaskGroupInstanceId = sourceRow.Field<int?>(columnName);
				}
				_TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
				resolvedCols.TryGetValue("Tasks", out columnName);
				if (sourceRow.Table.Columns[columnName] != null)
				{
					_Tasks = sourceRow.Field<String>(columnName);
				}
				_Tasks_ORIG = _Tasks;
			}
		}

		#endregion Constructors
		
		#region Select

		 /// <summary>
		 /// Select one record from the database
		 /// </summary>
		 /// <param name="database">A connected CommonLibrary.Database.Database object</param>
		 /// <returns>A valid vSequenceV2 object if found or else Null if not found</returns>
		public static vSequenceV2 SelectOne(Database database)
		{
			vSequenceV2 vsequencev2 = null;

			string sqlStmt = "SELECT * FROM vSequenceV2";


			DataTable sourceTable = database.ExecuteSelect(sqlStmt);
			if (sourceTable.Rows.Count > 0)
			{
				vsequencev2 = new vSequenceV2(sourceTable.Rows[0]);
				vsequencev2.mySQLObject = database;
			}

			return vsequencev2;
		}	
		
		public static void SelectMax()
		{
		}



		 /// <summary>
		 /// Select all records from table for particular value of the where clause. 
		 /// </summary>
		 /// <param name="database">A connected CommonLibrary.Database.Database object</param>
		 /// <param name="where">A valid SQL where clause</param>
		 /// <param name="orderBy">A valid SQL orderBy clause</param>
		 /// <param name="rowCount">The max number of rows to return, 0 return all rows</param>
		 /// <returns>A List of type vSequenceV2</returns>
		 public static List<vSequenceV2> SelectMany(Database database, string where = "", string orderBy = "", int rowCount = 0)
		{
			List<vSequenceV2> vsequencev2List = new List<vSequenceV2>();

			string sqlStmt = "";
			
			if (rowCount > 0)
			{
				if (where.Length > 0)
				{
					sqlStmt = $"SELECT TOP {rowCount} * FROM vSequenceV2 WHERE {where}";
				}
				else
				{
					sqlStmt = $"SELECT TOP {rowCount} * FROM vSequenceV2";
				}

			}
			else if (where.Length > 0)
			{
				sqlStmt = $"SELECT * FROM vSequenceV2 WHERE {where}";
			}
			else
			{
				sqlStmt = $"SELECT * FROM vSequenceV2";
			}
			
			if (orderBy.Length > 0)
			{
				sqlStmt += $" ORDER BY {orderBy}";
			}

			DataTable sourceTable = database.ExecuteSelect(sqlStmt);
			foreach (DataRow row in sourceTable.Rows)
			{
				vSequenceV2 tmpvsequencev2 = new vSequenceV2(row);
				tmpvsequencev2.mySQLObject = database;
				vsequencev2List.Add(tmpvsequencev2);
			} 
			
			return vsequencev2List;
		}

		#endregion select

		#region Insert

	    /// <summary>
	    /// Return a string that can be called to insert a record into the database
	    /// </summary>
		/// <returns>Valid SQL string that can be used for an insert</returns>
		public string CreateInsert()
		{
			string sqlStmt = "INSERT INTO vSequenceV2";
			string fieldsStmt = "(";
			string valuesStmt = " VALUES (";
			string sep = "";
			


			if (this.SequenceIdDirty)
			{ 
				fieldsStmt += $"{sep}SequenceId";
				valuesStmt += $"{sep}{_SequenceId}";
				sep = ",";
			}
			if (this.CasterCodeDirty)
			{ 
				fieldsStmt += $"{sep}CasterCode";
				valuesStmt += $"{sep}{_CasterCode?.ToString() ?? "NULL"}";
				sep = ",";
			}
			if (this.FirstHeatIdDirty)
			{ 
				fieldsStmt += $"{sep}FirstHeatId";
				valuesStmt += $"{sep}{_FirstHeatId?.ToString() ?? "NULL"}";
				sep = ",";
			}
			if (this.LastHeatIdDirty)
			{ 
				fieldsStmt += $"{sep}LastHeatId";
				valuesStmt += $"{sep}{_LastHeatId?.ToString() ?? "NULL"}";
				sep = ",";
			}
			if (this.SequenceNameDirty)
			{ 
				fieldsStmt += $"{sep}SequenceName";
				string tmpSequenceName = this.SequenceName;
				tmpSequenceName = tmpSequenceName?.Replace("'", "''");
				valuesStmt += tmpSequenceName == null ? $"{sep}null" : $"{sep}'{tmpSequenceName}'";
				sep = ","; 
			}
			if (this.TundishIdDirty)
			{ 
				fieldsStmt += $"{sep}TundishId";
				valuesStmt += $"{sep}{_TundishId}";
				sep = ",";
			}
			if (this.StopperRodOpenDirty)
			{ 
				fieldsStmt += $"{sep}StopperRodOpen";
				valuesStmt += _StopperRodOpen == null ? $"{sep}null" : $"{sep}'{_StopperRodOpen.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
				sep = ","; 
			}
			if (this.StopperRodCloseDirty)
			{ 
				fieldsStmt += $"{sep}StopperRodClose";
				valuesStmt += _StopperRodClose == null ? $"{sep}null" : $"{sep}'{_StopperRodClose.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
				sep = ","; 
			}
			if (this.AimDeskullTimeDirty)
			{ 
				fieldsStmt += $"{sep}AimDeskullTime";
				valuesStmt += _AimDeskullTime == null ? $"{sep}null" : $"{sep}'{_AimDeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
				sep = ","; 
			}
			if (this.DeskullTimeDirty)
			{ 
				fieldsStmt += $"{sep}DeskullTime";
				valuesStmt += _DeskullTime == null ? $"{sep}null" : $"{sep}'{_DeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
				sep = ","; 
			}
			if (this.TundishCarDirty)
			{ 
				fieldsStmt += $"{sep}TundishCar";
				valuesStmt += $"{sep}{_TundishCar?.ToString() ?? "NULL"}";
				sep = ",";
			}
			if (this.SkullWeightDirty)
			{ 
				fieldsStmt += $"{sep}SkullWeight";
				valuesStmt += $"{sep}{_SkullWeight?.ToString(CultureInfo.InvariantCulture) ?? "NULL"}";
				sep = ",";
			}
			if (this.SlagDepthDirty)
			{ 
				fieldsStmt += $"{sep}SlagDepth";
				valuesStmt += $"{sep}{_SlagDepth?.ToString(CultureInfo.InvariantCulture) ?? "NULL"}";
				sep = ",";
			}
			if (this.HeatsDirty)
			{ 
				fieldsStmt += $"{sep}Heats";
				valuesStmt += $"{sep}{_Heats?.ToString() ?? "NULL"}";
				sep = ",";
			}
			if (this.SequenceStateIdDirty)
			{ 
				fieldsStmt += $"{sep}SequenceStateId";
				valuesStmt += $"{sep}{_SequenceStateId}";
				sep = ",";
			}
			if (this.FirstHeatNameDirty)
			{ 
				fieldsStmt += $"{sep}FirstHeatName";
				string tmpFirstHeatName = this.FirstHeatName;
				tmpFirstHeatName = tmpFirstHeatName?.Replace("'", "''");
				valuesStmt += tmpFirstHeatName == null ? $"{sep}null" : $"{sep}'{tmpFirstHeatName}'";
				sep = ","; 
			}
			if (this.LastHeatNameDirty)
			{ 
				fieldsStmt += $"{sep}LastHeatName";
				string tmpLastHeatName = this.LastHeatName;
				tmpLastHeatName = tmpLastHeatName?.Replace("'", "''");
				valuesStmt += tmpLastHeatName == null ? $"{sep}null" : $"{sep}'{tmpLastHeatName}'";
				sep = ","; 
			}
			if (this.HoldMinutesDirty)
			{ 
				fieldsStmt += $"{sep}HoldMinutes";
				valuesStmt += $"{sep}{_HoldMinutes?.ToString(CultureInfo.InvariantCulture) ?? "NULL"}";
				sep = ",";
			}
			if (this.CasterNameDirty)
			{ 
				fieldsStmt += $"{sep}CasterName";
				string tmpCasterName = this.CasterName;
				tmpCasterName = tmpCasterName?.Replace("'", "''");
				valuesStmt += tmpCasterName == null ? $"{sep}null" : $"{sep}'{tmpCasterName}'";
				sep = ","; 
			}
			if (this.MandrelUsedDirty)
			{ 
				fieldsStmt += $"{sep}MandrelUsed";
				valuesStmt += $"{sep}{_MandrelUsed?.ToString() ?? "NULL"}";
				sep = ",";
			}
			if (this.TaskGroupInstanceIdDirty)
			{ 
				fieldsStmt += $"{sep}TaskGroupInstanceId";
				valuesStmt += $"{sep}{_TaskGroupInstanceId?.ToString() ?? "NULL"}";
				sep = ",";
			}
			if (this.TasksDirty)
			{ 
				fieldsStmt += $"{sep}Tasks";
				string tmpTasks = this.Tasks;
				tmpTasks = tmpTasks?.Replace("'", "''");
				valuesStmt += tmpTasks == null ? $"{sep}null" : $"{sep}'{tmpTasks}'";
				sep = ","; 
			}

			if (sep.Length == 0) return "";
			sqlStmt += fieldsStmt + ")";
			sqlStmt += valuesStmt + ")";
				
			return sqlStmt;
		}

	    /// <summary>
	    /// Insert the current row into the database
	    /// </summary>
	    /// <param name="database">A connected CommonLibrary.Database.Database object</param>
		/// <returns>An InsertResults object containing rows affected, identity o the row inserted, and if the identity is valid</returns>
		public InsertResults Insert(Database database)
		{

			InsertResults iResults = null;

			string sqlStmt = CreateInsert();
			if (sqlStmt.Length > 0)
			{
				iResults = database.ExecuteInsert(sqlStmt);
				if (iResults != null)
				{
					if (iResults.RowCount > 0)
					{
						dirty = false;
						SequenceIdDirty = false; 
						CasterCodeDirty = false; 
						FirstHeatIdDirty = false; 
						LastHeatIdDirty = false; 
						SequenceNameDirty = false; 
						TundishIdDirty = false; 
						StopperRodOpenDirty = false; 
						StopperRodCloseDirty = false; 
						AimDeskullTimeDirty = false; 
						DeskullTimeDirty = false; 
						TundishCarDirty = false; 
						SkullWeightDirty = false; 
						SlagDepthDirty = false; 
						HeatsDirty = false; 
						SequenceStateIdDirty = false; 
						FirstHeatNameDirty = false; 
						LastHeatNameDirty = false; 
						HoldMinutesDirty = false; 
						CasterNameDirty = false; 
						MandrelUsedDirty = false; 
						TaskGroupInstanceIdDirty = false; 
						TasksDirty = false; 
						_SequenceId_ORIG = _SequenceId;
						_CasterCode_ORIG = _CasterCode;
						_FirstHeatId_ORIG = _FirstHeatId;
						_LastHeatId_ORIG = _LastHeatId;
						_SequenceName_ORIG = _SequenceName;
						_TundishId_ORIG = _TundishId;
						_StopperRodOpen_ORIG = _StopperRodOpen;
						_StopperRodClose_ORIG = _StopperRodClose;
						_AimDeskullTime_ORIG = _AimDeskullTime;
						_DeskullTime_ORIG = _DeskullTime;
						_TundishCar_ORIG = _TundishCar;
						_SkullWeight_ORIG = _SkullWeight;
						_SlagDepth_ORIG = _SlagDepth;
						_Heats_ORIG = _Heats;
						_SequenceStateId_ORIG = _SequenceStateId;
						_FirstHeatName_ORIG = _FirstHeatName;
						_LastHeatName_ORIG = _LastHeatName;
						_HoldMinutes_ORIG = _HoldMinutes;
						_CasterName_ORIG = _CasterName;
						_MandrelUsed_ORIG = _MandrelUsed;
						_TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
						_Tasks_ORIG = _Tasks;
					}
				}
			}
				
			return iResults;
		}

	    /// <summary>
	    /// Insert the current row into the database, make sure a MySQLObject has been 
		/// provided to this object
	    /// </summary>
		/// <returns>An InsertResults object containing rows affected, identity o the row inserted, and if the identity is valid</returns>
		public InsertResults Insert()
		{
			InsertResults iResults = null;

			if (mySQLObject != null)
			{
				iResults = Insert(mySQLObject);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}

			return iResults;
		}

		#endregion Insert
		
		#region Update

	    /// <summary>
	    /// Return a string that can be called to update a record into the database.
		/// Note - will return an empty string if there are no updated fields
		/// </summary>
		/// <returns>Valid SQL string that can be used for an update</returns>
		public string CreateUpdate()
		{						
			string sqlStmt = "";
						
			if (dirty)
			{
				dirty = false;
				string sep = "";
				string setClause = "";
				sqlStmt = $"UPDATE vSequenceV2 SET ";
				

				if (SequenceIdDirty)
				{
					dirty = true;
					setClause = $"{sep}SequenceId = {_SequenceId}";
					sep = ","; 
					sqlStmt += setClause;
				}
				if (CasterCodeDirty)
				{
					dirty = true;
					if (_CasterCode == null)
					{
						setClause = $"{sep}CasterCode = NULL";
					}
					else
					{
						setClause = $"{sep}CasterCode = {_CasterCode}";
					}
					sep = ","; 
					sqlStmt += setClause;
				}
				if (FirstHeatIdDirty)
				{
					dirty = true;
					if (_FirstHeatId == null)
					{
						setClause = $"{sep}FirstHeatId = NULL";
					}
					else
					{
						setClause = $"{sep}FirstHeatId = {_FirstHeatId}";
					}
					sep = ","; 
					sqlStmt += setClause;
				}
				if (LastHeatIdDirty)
				{
					dirty = true;
					if (_LastHeatId == null)
					{
						setClause = $"{sep}LastHeatId = NULL";
					}
					else
					{
						setClause = $"{sep}LastHeatId = {_LastHeatId}";
					}
					sep = ","; 
					sqlStmt += setClause;
				}
				if (SequenceNameDirty)
				{
					dirty = true;
					if (_SequenceName == null)
					{
						setClause = $"{sep}SequenceName = NULL";
					}
					else
					{
						string tmpSequenceName = this.SequenceName;
						tmpSequenceName = tmpSequenceName.Replace("'", "''");
						setClause = $"{sep}SequenceName = '{tmpSequenceName}'";
					}
					sep = ","; 
					sqlStmt += setClause;
				} 
				if (TundishIdDirty)
				{
					dirty = true;
					setClause = $"{sep}TundishId = {_TundishId}";
					sep = ","; 
					sqlStmt += setClause;
				}
				if (StopperRodOpenDirty)
				{
					dirty = true;
					if (_StopperRodOpen == null)
					{
						setClause = $"{sep}StopperRodOpen = NULL";
					}
					else
					{
						setClause = $"{sep}StopperRodOpen = '{_StopperRodOpen.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
					}
					sep = ","; 
					sqlStmt += setClause;
				} 
				if (StopperRodCloseDirty)
				{
					dirty = true;
					if (_StopperRodClose == null)
					{
						setClause = $"{sep}StopperRodClose = NULL";
					}
					else
					{
						setClause = $"{sep}StopperRodClose = '{_StopperRodClose.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
					}
					sep = ","; 
					sqlStmt += setClause;
				} 
				if (AimDeskullTimeDirty)
				{
					dirty = true;
					if (_AimDeskullTime == null)
					{
						setClause = $"{sep}AimDeskullTime = NULL";
					}
					else
					{
						setClause = $"{sep}AimDeskullTime = '{_AimDeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
					}
					sep = ","; 
					sqlStmt += setClause;
				} 
				if (DeskullTimeDirty)
				{
					dirty = true;
					if (_DeskullTime == null)
					{
						setClause = $"{sep}DeskullTime = NULL";
					}
					else
					{
						setClause = $"{sep}DeskullTime = '{_DeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
					}
					sep = ","; 
					sqlStmt += setClause;
				} 
				if (TundishCarDirty)
				{
					dirty = true;
					if (_TundishCar == null)
					{
						setClause = $"{sep}TundishCar = NULL";
					}
					else
					{
						setClause = $"{sep}TundishCar = {_TundishCar}";
					}
					sep = ","; 
					sqlStmt += setClause;
				}
				if (SkullWeightDirty)
				{
					dirty = true;
					if (_SkullWeight == null)
					{
						setClause = $"{sep}SkullWeight = NULL";
					}
					else
					{
						setClause = $"{sep}SkullWeight = {_SkullWeight.Value.ToString(CultureInfo.InvariantCulture)}";
					}
					sep = ","; 
					sqlStmt += setClause;
				}
				if (SlagDepthDirty)
				{
					dirty = true;
					if (_SlagDepth == null)
					{
						setClause = $"{sep}SlagDepth = NULL";
					}
					else
					{
						setClause = $"{sep}SlagDepth = {_SlagDepth.Value.ToString(CultureInfo.InvariantCulture)}";
					}
					sep = ","; 
					sqlStmt += setClause;
				}
				if (HeatsDirty)
				{
					dirty = true;
					if (_Heats == null)
					{
						setClause = $"{sep}Heats = NULL";
					}
					else
					{
						setClause = $"{sep}Heats = {_Heats}";
					}
					sep = ","; 
					sqlStmt += setClause;
				}
				if (SequenceStateIdDirty)
				{
					dirty = true;
					setClause = $"{sep}SequenceStateId = {_SequenceStateId}";
					sep = ","; 
					sqlStmt += setClause;
				}
				if (FirstHeatNameDirty)
				{
					dirty = true;
					if (_FirstHeatName == null)
					{
						setClause = $"{sep}FirstHeatName = NULL";
					}
					else
					{
						string tmpFirstHeatName = this.FirstHeatName;
						tmpFirstHeatName = tmpFirstHeatName.Replace("'", "''");
						setClause = $"{sep}FirstHeatName = '{tmpFirstHeatName}'";
					}
					sep = ","; 
					sqlStmt += setClause;
				} 
				if (LastHeatNameDirty)
				{
					dirty = true;
					if (_LastHeatName == null)
					{
						setClause = $"{sep}LastHeatName = NULL";
					}
					else
					{
						string tmpLastHeatName = this.LastHeatName;
						tmpLastHeatName = tmpLastHeatName.Replace("'", "''");
						setClause = $"{sep}LastHeatName = '{tmpLastHeatName}'";
					}
					sep = ","; 
					sqlStmt += setClause;
				} 
				if (HoldMinutesDirty)
				{
					dirty = true;
					if (_HoldMinutes == null)
					{
						setClause = $"{sep}HoldMinutes = NULL";
					}
					else
					{
						setClause = $"{sep}HoldMinutes = {_HoldMinutes.Value.ToString(CultureInfo.InvariantCulture)}";
					}
					sep = ","; 
					sqlStmt += setClause;
				}
				if (CasterNameDirty)
				{
					dirty = true;
					if (_CasterName == null)
					{
						setClause = $"{sep}CasterName = NULL";
					}
					else
					{
						string tmpCasterName = this.CasterName;
						tmpCasterName = tmpCasterName.Replace("'", "''");
						setClause = $"{sep}CasterName = '{tmpCasterName}'";
					}
					sep = ","; 
					sqlStmt += setClause;
				} 
				if (MandrelUsedDirty)
				{
					dirty = true;
					if (_MandrelUsed == null)
					{
						setClause = $"{sep}MandrelUsed = NULL";
					}
					else
					{
						setClause = $"{sep}MandrelUsed = {_MandrelUsed}";
					}
					sep = ","; 
					sqlStmt += setClause;
				}
				if (TaskGroupInstanceIdDirty)
				{
					dirty = true;
					if (_TaskGroupInstanceId == null)
					{
						setClause = $"{sep}TaskGroupInstanceId = NULL";
					}
					else
					{
						setClause = $"{sep}TaskGroupInstanceId = {_TaskGroupInstanceId}";
					}
					sep = ","; 
					sqlStmt += setClause;
				}
				if (TasksDirty)
				{
					dirty = true;
					if (_Tasks == null)
					{
						setClause = $"{sep}Tasks = NULL";
					}
					else
					{
						string tmpTasks = this.Tasks;
						tmpTasks = tmpTasks.Replace("'", "''");
						setClause = $"{sep}Tasks = '{tmpTasks}'";
					}
					sep = ","; 
					sqlStmt += setClause;
				}
			} //if
				
			if (!dirty)
			{
				sqlStmt = "";
			}

			return sqlStmt;
		}

	    /// <summary>
	    /// Update the current row into the database, but does not use
		///  a "where" clause - meaning it attempts to update all records
		/// </summary>
	    /// <param name="database">A connected CommonLibrary.Database.Database object</param>
		/// <returns>True if update successful, else False</returns>
 		public bool UpdateNoWhereClause(Database database)
		{
			bool retVal = true;

			string sqlStmt = CreateUpdate();
			if (sqlStmt.Length > 0)
			{
				retVal = (database.ExecuteUpdate(sqlStmt) > 0);
				if (retVal)
				{
					//We have saved the data, make sure dirty flags are all false
					dirty = false;
					SequenceIdDirty = false; 
					CasterCodeDirty = false; 
					FirstHeatIdDirty = false; 
					LastHeatIdDirty = false; 
					SequenceNameDirty = false; 
					TundishIdDirty = false; 
					StopperRodOpenDirty = false; 
					StopperRodCloseDirty = false; 
					AimDeskullTimeDirty = false; 
					DeskullTimeDirty = false; 
					TundishCarDirty = false; 
					SkullWeightDirty = false; 
					SlagDepthDirty = false; 
					HeatsDirty = false; 
					SequenceStateIdDirty = false; 
					FirstHeatNameDirty = false; 
					LastHeatNameDirty = false; 
					HoldMinutesDirty = false; 
					CasterNameDirty = false; 
					MandrelUsedDirty = false; 
					TaskGroupInstanceIdDirty = false; 
					TasksDirty = false; 
					_SequenceId_ORIG = _SequenceId;
					_CasterCode_ORIG = _CasterCode;
					_FirstHeatId_ORIG = _FirstHeatId;
					_LastHeatId_ORIG = _LastHeatId;
					_SequenceName_ORIG = _SequenceName;
					_TundishId_ORIG = _TundishId;
					_StopperRodOpen_ORIG = _StopperRodOpen;
					_StopperRodClose_ORIG = _StopperRodClose;
					_AimDeskullTime_ORIG = _AimDeskullTime;
					_DeskullTime_ORIG = _DeskullTime;
					_TundishCar_ORIG = _TundishCar;
					_SkullWeight_ORIG = _SkullWeight;
					_SlagDepth_ORIG = _SlagDepth;
					_Heats_ORIG = _Heats;
					_SequenceStateId_ORIG = _SequenceStateId;
					_FirstHeatName_ORIG = _FirstHeatName;
					_LastHeatName_ORIG = _LastHeatName;
					_HoldMinutes_ORIG = _HoldMinutes;
					_CasterName_ORIG = _CasterName;
					_MandrelUsed_ORIG = _MandrelUsed;
					_TaskGroupInstanceId_ORIG = _TaskGroupInstanceId;
					_Tasks_ORIG = _Tasks;
				}
			}

			return retVal;
		}

	    /// <summary>
	    /// Update the current row into the database without a "where clause", make sure a MySQLObject has been 
		/// provided to this object - meaning it attempts to update all records
	    /// </summary>
		/// <returns>True if update successful, else False</returns>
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

	    /// <summary>
	    /// Update the current row into the database - using user supplied 
		/// "where clause" to determine what row(s) to update
	    /// </summary>
	    /// <param name="database">A connected CommonLibrary.Database.Database object</param>
		/// <param name="where">A valid SQL where clause</param>
		/// <returns>True if update successful, else False</returns>
 		public bool Update(Database database, string where)
		{
			bool retVal = true;

			string sep = "";
			string setClause = "";
			string sqlStmt = $"UPDATE vSequenceV2 SET ";

			if (this.SequenceId != _SequenceId_ORIG) // SequenceId is not part of the primary key, or it would be in the where clause so check if the value has changed
			{
				setClause = $"{sep}SequenceId = {_SequenceId}";
				sep = ","; 
				sqlStmt += setClause;
			}
			if (this.CasterCode != _CasterCode_ORIG) // CasterCode is not part of the primary key, or it would be in the where clause so check if the value has changed
			{
				setClause = $"{sep}CasterCode = {_CasterCode?.ToString() ?? "NULL"}";
				sep = ","; 
				sqlStmt += setClause;

			}
			if (this.FirstHeatId != _FirstHeatId_ORIG) // FirstHeatId is not part of the primary key, or it would be in the where clause so check if the value has changed
			{
				setClause = $"{sep}FirstHeatId = {_FirstHeatId?.ToString() ?? "NULL"}";
				sep = ","; 
				sqlStmt += setClause;

			}
			if (this.LastHeatId != _LastHeatId_ORIG) // LastHeatId is not part of the primary key, or it would be in the where clause so check if the value has changed
			{
				setClause = $"{sep}LastHeatId = {_LastHeatId?.ToString() ?? "NULL"}";
				sep = ","; 
				sqlStmt += setClause;

			}
			if (this.SequenceName != _SequenceName_ORIG) // SequenceName is not part of the primary key, or it would be in the where clause so check if the value has changed
			{
				string tmpSequenceName = this.SequenceName;
				tmpSequenceName = tmpSequenceName?.Replace("'", "''");
				setClause = tmpSequenceName == null ? $"{sep}SequenceName = NULL" : $"{sep}SequenceName = '{tmpSequenceName}'";
				sep = ","; 
				sqlStmt += setClause;

			}
			if (this.TundishId != _TundishId_ORIG) // TundishId is not part of the primary key, or it would be in the where clause so check if the value has changed
			{
				setClause = $"{sep}TundishId = {_TundishId}";
				sep = ","; 
				sqlStmt += setClause;

			}
			if (this.StopperRodOpen != _StopperRodOpen_ORIG) // StopperRodOpen is not part of the primary key, or it would be in the where clause so check if the value has changed
			{
				setClause = _StopperRodOpen == null ? $"{sep}StopperRodOpen = NULL" : $"{sep}StopperRodOpen = '{_StopperRodOpen.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
				sep = ","; 
				sqlStmt += setClause;

			}
			if (this.StopperRodClose != _StopperRodClose_ORIG) // StopperRodClose is not part of the primary key, or it would be in the where clause so check if the value has changed
			{
				setClause = _StopperRodClose == null ? $"{sep}StopperRodClose = NULL" : $"{sep}StopperRodClose = '{_StopperRodClose.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
				sep = ","; 
				sqlStmt += setClause;

			}
			if (this.AimDeskullTime != _AimDeskullTime_ORIG) // AimDeskullTime is not part of the primary key, or it would be in the where clause so check if the value has changed
			{
				setClause = _AimDeskullTime == null ? $"{sep}AimDeskullTime = NULL" : $"{sep}AimDeskullTime = '{_AimDeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
				sep = ","; 
				sqlStmt += setClause;

			}
			if (this.DeskullTime != _DeskullTime_ORIG) // DeskullTime is not part of the primary key, or it would be in the where clause so check if the value has changed
			{
				setClause = _DeskullTime == null ? $"{sep}DeskullTime = NULL" : $"{sep}DeskullTime = '{_DeskullTime.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture)}'";
				sep = ","; 
				sqlStmt += setClause;

			}
			if (this.TundishCar != _TundishCar_ORIG) // TundishCar is not part of the primary key, or it would be in the where clause so check if the value has changed
			{
				setClause = $"{sep}TundishCar = {_TundishCar?.ToString() ?? "NULL"}";
				sep = ","; 
				sqlStmt += setClause;

			}
			if (this.SkullWeight != _SkullWeight_ORIG) // SkullWeight is not part of the primary key, or it would be in the where clause so check if the value has changed
			{
				setClause = $"{sep}SkullWeight = {_SkullWeight?.ToString(CultureInfo.InvariantCulture) ?? "NULL"}";
				sep = ","; 
				sqlStmt += setClause;

			}
			if (this.SlagDepth != _SlagDepth_ORIG) // SlagDepth is not part of the primary key, or it would be in the where clause so check if the value has changed
			{
				setClause = $"{sep}SlagDepth = {_SlagDepth?.ToString(CultureInfo.InvariantCulture) ?? "NULL"}";
				sep = ","; 
				sqlStmt += setClause;

			}
			if (this.Heats != _Heats_ORIG) // Heats is not part of the primary key, or it would be in the where clause so check if the value has changed
			{
				setClause = $"{sep}Heats = {_Heats?.ToString() ?? "NULL"}";
				sep = ","; 
				sqlStmt += setClause;

			}
			if (this.SequenceStateId != _SequenceStateId_ORIG) // SequenceStateId is not part of the primary key, or it would be in the where clause so check if the value has changed
			{
				setClause = $"{sep}SequenceStateId = {_SequenceStateId}";
				sep = ","; 
				sqlStmt += setClause;

			}
			if (this.FirstHeatName != _FirstHeatName_ORIG) // FirstHeatName is not part of the primary key, or it would be in the where clause so check if the value has changed
			{
				string tmpFirstHeatName = this.FirstHeatName;
				tmpFirstHeatName = tmpFirstHeatName?.Replace("'", "''");
				setClause = tmpFirstHeatName == null ? $"{sep}FirstHeatName = NULL" : $"{sep}FirstHeatName = '{tmpFirstHeatName}'";
				sep = ","; 
				sqlStmt += setClause;

			}
			if (this.LastHeatName != _LastHeatName_ORIG) // LastHeatName is not part of the primary key, or it would be in the where clause so check if the value has changed
			{
				string tmpLastHeatName = this.LastHeatName;
				tmpLastHeatName = tmpLastHeatName?.Replace("'", "''");
				setClause = tmpLastHeatName == null ? $"{sep}LastHeatName = NULL" : $"{sep}LastHeatName = '{tmpLastHeatName}'";
				sep = ","; 
				sqlStmt += setClause;

			}
			if (this.HoldMinutes != _HoldMinutes_ORIG) // HoldMinutes is not part of the primary key, or it would be in the where clause so check if the value has changed
			{
				setClause = $"{sep}HoldMinutes = {_HoldMinutes?.ToString(CultureInfo.InvariantCulture) ?? "NULL"}";
				sep = ","; 
				sqlStmt += setClause;

			}
			if (this.CasterName != _CasterName_ORIG) // CasterName is not part of the primary key, or it would be in the where clause so check if the value has changed
			{
				string tmpCasterName = this.CasterName;
				tmpCasterName = tmpCasterName?.Replace("'", "''");
				setClause = tmpCasterName == null ? $"{sep}CasterName = NULL" : $"{sep}CasterName = '{tmpCasterName}'";
				sep = ","; 
				sqlStmt += setClause;

			}
			if (this.MandrelUsed != _MandrelUsed_ORIG) // MandrelUsed is not part of the primary key, or it would be in the where clause so check if the value has changed
			{
				setClause = $"{sep}MandrelUsed = {_MandrelUsed?.ToString() ?? "NULL"}";
				sep = ","; 
				sqlStmt += setClause;

			}
			if (this.TaskGroupInstanceId != _TaskGroupInstanceId_ORIG) // TaskGroupInstanceId is not part of the primary key, or it would be in the where clause so check if the value has changed
			{
				setClause = $"{sep}TaskGroupInstanceId = {_TaskGroupInstanceId?.ToString() ?? "NULL"}";
				sep = ","; 
				sqlStmt += setClause;

			}
			if (this.Tasks != _Tasks_ORIG) // Tasks is not part of the primary key, or it would be in the where clause so check if the value has changed
			{
				string tmpTasks = this.Tasks;
				tmpTasks = tmpTasks?.Replace("'", "''");
				setClause = tmpTasks == null ? $"{sep}Tasks = NULL" : $"{sep}Tasks = '{tmpTasks}'";
				sep = ","; 
				sqlStmt += setClause;

			}

			sqlStmt += $" WHERE {where}";

			if (sep.Length > 0)
			{
				retVal = (database.ExecuteUpdate(sqlStmt) > 0);
			}


			return retVal;
		}

		#endregion Update

		#region InsertOrUpdate

	    /// <summary>
	    /// Insert the current row into the database or updates the 
		/// current row in the database if a match exists
		/// Update is done without a "where clause" 
	    /// </summary>
	    /// <param name="database">A connected CommonLibrary.Database.Database object</param>
		/// <returns>null if both insert and update fail, else returns an InsertResults object</returns>
		public InsertResults InsertOrUpdateNoWhereClause(Database database)
		{			
			InsertResults iResults = null;
			bool doInsert = true;

			// Attempt to determine record exists
			string sqlCheckCount = $"SELECT COUNT(*) FROM vSequenceV2 ";

			DataTable sourceTable = database.ExecuteSelect(sqlCheckCount);
			if (sourceTable.Rows.Count > 0)
			{
				doInsert = (Convert.ToInt32(sourceTable.Rows[0][0]) == 0);
			}

			if (doInsert)
			{
				iResults = this.Insert(database);
				if (iResults != null) iResults.IdentityValid();
				if (iResults != null)
				{
					if (iResults.RowCount > 0)
					{
						dirty = false;
					}
				}
			}
			else
			{
				if (UpdateNoWhereClause(database))
				{
					iResults = new InsertResults(1, null, false);
					dirty = false;
				}
				else
				{
					iResults = new InsertResults(0, null, false);
				}
			}
			
			return iResults;
		}

	    /// <summary>
	    /// Insert the current row into the database or updates the 
		/// current row in the database if a match exists
		/// Update is done without a "where clause" 
	    /// </summary>
	    ///	<returns>An InsertResults object containing rows affected, identity o the row inserted, and if the identity is valid</returns>
		public InsertResults InsertOrUpdateNoWhereClause()
		{
			InsertResults iResults = null;	

			if (mySQLObject != null)
			{
				iResults = InsertOrUpdateNoWhereClause(mySQLObject);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}

			return iResults;
		}

 		#endregion InsertOrUpdate

		#region Delete
		
	    /// <summary>
	    /// Return a string that can be called to delete a record into the database.
		/// The current row loaded into this object must have at least one 
		/// unique key available, meaning all the fields that make the key must 
		/// have been loaded with a valid value using the constructor that takes a DataRow
		/// </summary>
		/// <returns>Valid SQL string that can be used for a delete</returns>
		public string CreateDelete()
		{
			string sqlStmt = $"DELETE FROM vSequenceV2 ";
			string where = "";

			if (where.Length == 0)
			{
				throw new Exception("No unique key exists for this table.  Cannot call CreateDelete");
			}
							
			return sqlStmt;
		}

		/// <summary>
	    /// Delete the current row into the database.  This method uses the 
		/// default table keys contained in this object
		/// </summary>
	    /// <param name="database">A connected CommonLibrary.Database.Database object</param>
		/// <returns>True if deleted was successful, else False</returns>
 		public bool DeleteNoWhereClause(Database database)
		{
			bool retVal = true;

			string sqlStmt = CreateDelete();
			if (sqlStmt.Length > 0)
			{
				retVal = (database.ExecuteDelete(sqlStmt) > 0);
			}

			return retVal;
		}

	    /// <summary>
	    /// Delete the current row into the database; requires 
		/// a valid MySQLObject to be present in this object for the 
		/// database connection
	    /// </summary>
		/// <returns>True if deleted was successful, else False</returns>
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

		/// <summary>
	    /// Delete the current row into the database based upon the 
		/// user provided "where clause"
	    /// </summary>
	    /// <param name="database">A connected CommonLibrary.Database.Database object</param>
		/// <param name="where">A valid SQL where clause</param>
		/// <returns>True if deleted was successful, else False</returns>
		public static bool Delete(Database database, string where)
		{
			bool retVal = true;

			string sqlStmt = $"DELETE FROM vSequenceV2 WHERE {where}";
			
			if (sqlStmt.Length > 0)
			{
				retVal = (database.ExecuteDelete(sqlStmt) > 0);
			}

			return retVal;
		}

	    /// <summary>
	    /// Delete the current row into the database based upon the 
		/// user provided "where clause", requires 
		/// a valid MySQLObject to be present in this object for the 
		/// database connection
	    /// </summary>
		/// <param name="where">A valid SQL where clause</param>
		/// <returns>True if deleted was successful, else False</returns>
		public bool Delete(string where)
		{

			bool retVal = false;
			if (mySQLObject != null)
			{
				retVal = Delete(mySQLObject, where);
			}
			else
			{
				throw new Exception("SQLObject is null");
			}

			return retVal;
		}

		#endregion Delete
	}
}
