-- REF tables: one per generated model in SYTENEX.REF/src/Models (columns and types from its ColumnNames and
-- the C# type each column is read as), plus Worker (read through Worker.*) and the columns the hand-written SQL
-- uses beyond the models (Location.RequiresAmepaTest, Sequence.Unused*). MariaDB dialect, loaded into REF.
-- bit -> TINYINT(1), datetime -> DATETIME(3), float -> DOUBLE, varchar(max) -> LONGTEXT; identity columns
-- (read back through SCOPE_IDENTITY) are AUTO_INCREMENT.

CREATE TABLE RootType (
  RootTypeId INT AUTO_INCREMENT PRIMARY KEY,
  RootTypeName VARCHAR(50) NULL
);

CREATE TABLE RootState (
  RootStateId INT AUTO_INCREMENT PRIMARY KEY,
  RootStateName VARCHAR(50) NULL,
  RootTypeId INT NOT NULL
);

CREATE TABLE LocationType (
  LocationTypeId INT AUTO_INCREMENT PRIMARY KEY,
  LocationTypeName VARCHAR(50) NULL
);

CREATE TABLE Location (
  LocationId INT AUTO_INCREMENT PRIMARY KEY,
  RootTypeId INT NOT NULL,
  LocationName VARCHAR(50) NULL,
  IsActive TINYINT(1) NOT NULL DEFAULT 1,
  LocationTypeId INT NULL,
  SortOrder INT NULL,
  TemporaryHeatId INT NULL,
  RequiresAmepaTest TINYINT(1) NULL,
  KEY IX_Location_Name (LocationName)
);

CREATE TABLE Root (
  RootId INT AUTO_INCREMENT PRIMARY KEY,
  RootName VARCHAR(50) NULL,
  RootTypeId INT NOT NULL,
  IsActive TINYINT(1) NOT NULL DEFAULT 1,
  LocationId INT NULL,
  RootStateId INT NULL,
  StateComments LONGTEXT NULL,
  NeedsAttention TINYINT(1) NOT NULL DEFAULT 0,
  AttentionComments LONGTEXT NULL,
  SupervisorInstructions LONGTEXT NULL,
  WorkerComments LONGTEXT NULL,
  KEY IX_Root_Name (RootName),
  KEY IX_Root_Location (LocationId)
);

CREATE TABLE RootEventType (
  RootEventTypeId INT AUTO_INCREMENT PRIMARY KEY,
  RootEventTypeName VARCHAR(50) NULL,
  RootTypeId INT NOT NULL
);

CREATE TABLE RootEvent (
  RootEventId INT AUTO_INCREMENT PRIMARY KEY,
  RootId INT NOT NULL,
  RootEventTypeId INT NOT NULL,
  LocationId INT NULL,
  Timestamp DATETIME(3) NOT NULL DEFAULT CURRENT_TIMESTAMP(3),
  Description LONGTEXT NULL,
  Comments LONGTEXT NULL,
  KEY IX_RootEvent_Root (RootId, Timestamp)
);

CREATE TABLE WorkerType (
  WorkerTypeId INT AUTO_INCREMENT PRIMARY KEY,
  WorkerTypeName VARCHAR(50) NULL
);

CREATE TABLE Worker (
  WorkerId INT AUTO_INCREMENT PRIMARY KEY,
  WorkerName VARCHAR(50) NULL,
  WorkerTypeId INT NULL,
  IsActive TINYINT(1) NOT NULL DEFAULT 1,
  KEY IX_Worker_Name (WorkerName)
);

CREATE TABLE Vendor (
  VendorId INT AUTO_INCREMENT PRIMARY KEY,
  VendorName VARCHAR(50) NULL,
  NSBLVendorId INT NULL,
  IsActive TINYINT(1) NOT NULL DEFAULT 1
);

CREATE TABLE ComponentType (
  ComponentTypeId INT AUTO_INCREMENT PRIMARY KEY,
  RootTypeId INT NOT NULL,
  ComponentTypeName VARCHAR(50) NULL,
  IsRepair TINYINT(1) NOT NULL DEFAULT 0,
  IsTracked TINYINT(1) NOT NULL DEFAULT 0,
  SortOrder INT NULL
);

CREATE TABLE PartState (
  PartStateId INT AUTO_INCREMENT PRIMARY KEY,
  PartStateName VARCHAR(50) NULL
);

CREATE TABLE PartLifeState (
  PartLifeStateId INT AUTO_INCREMENT PRIMARY KEY,
  PartLifeStateName VARCHAR(50) NULL
);

CREATE TABLE Part (
  PartId INT AUTO_INCREMENT PRIMARY KEY,
  PartName VARCHAR(50) NULL,
  Description LONGTEXT NULL,
  SKU VARCHAR(50) NULL,
  Unit VARCHAR(50) NULL,
  VendorId INT NULL,
  PartStateId INT NULL DEFAULT 3,
  IsActive TINYINT(1) NOT NULL DEFAULT 1,
  RefurbishRequiredDate DATETIME(3) NULL,
  RefurbishRequiredByWorkerId INT NULL,
  RefurbishVendorId INT NULL,
  DepartureDate DATETIME(3) NULL,
  EstimatedArrivalDate DATETIME(3) NULL,
  ArrivalDate DATETIME(3) NULL,
  PartLifeStateId INT NOT NULL DEFAULT 1,
  PartNameOldLadleTrack VARCHAR(50) NULL
);

CREATE TABLE PartComponentType (
  ComponentTypeId INT NOT NULL,
  PartId INT NOT NULL,
  PRIMARY KEY (ComponentTypeId, PartId),
  KEY IX_PartComponentType_Part (PartId)
);

CREATE TABLE PartEventType (
  PartEventTypeId INT AUTO_INCREMENT PRIMARY KEY,
  PartEventTypeName VARCHAR(50) NULL
);

CREATE TABLE PartEvent (
  PartEventId INT AUTO_INCREMENT PRIMARY KEY,
  PartId INT NOT NULL,
  PartEventTypeId INT NOT NULL,
  Timestamp DATETIME(3) NOT NULL DEFAULT CURRENT_TIMESTAMP(3),
  Description LONGTEXT NULL,
  Comments LONGTEXT NULL,
  KEY IX_PartEvent_Part (PartId)
);

CREATE TABLE PartRefurbishment (
  PartRefurbishmentId INT AUTO_INCREMENT PRIMARY KEY,
  PartId INT NOT NULL,
  RefurbishRequiredDate DATETIME(3) NULL,
  RefurbishRequiredByWorkerId INT NULL,
  RefurbishVendorId INT NULL,
  DepartureDate DATETIME(3) NULL,
  EstimatedArrivalDate DATETIME(3) NULL,
  ArrivalDate DATETIME(3) NULL,
  PartLifeStateId INT NOT NULL DEFAULT 1,
  Comments VARCHAR(1000) NULL,
  KEY IX_PartRefurbishment_Part (PartId)
);

CREATE TABLE PLRefurbishment (
  PLRefurbishmentId INT AUTO_INCREMENT PRIMARY KEY,
  TundishId INT NOT NULL,
  RefurbishRequiredDate DATETIME(3) NULL,
  RefurbishRequiredByWorkerId INT NULL,
  RefurbishVendorId INT NULL,
  DepartureDate DATETIME(3) NULL,
  EstimatedArrivalDate DATETIME(3) NULL,
  ArrivalDate DATETIME(3) NULL,
  PartLifeStateId INT NOT NULL DEFAULT 1,
  Comments VARCHAR(1000) NULL,
  LiningInstalledDate DATETIME(3) NULL,
  KEY IX_PLRefurbishment_Tundish (TundishId)
);

CREATE TABLE HeatState (
  HeatStateId INT AUTO_INCREMENT PRIMARY KEY,
  HeatStateName VARCHAR(50) NULL
);

CREATE TABLE HeatEventType (
  HeatEventTypeId INT AUTO_INCREMENT PRIMARY KEY,
  HeatEventTypeName VARCHAR(50) NULL,
  IsRelevantToQuality TINYINT(1) NOT NULL DEFAULT 0
);

CREATE TABLE StirPerformance (
  StirPerformanceId INT AUTO_INCREMENT PRIMARY KEY,
  StirPerformanceName VARCHAR(50) NULL
);

CREATE TABLE LadleOpenType (
  LadleOpenTypeId INT AUTO_INCREMENT PRIMARY KEY,
  LadleOpenTypeName VARCHAR(50) NULL
);

CREATE TABLE LadleStatus (
  LadleId INT NOT NULL PRIMARY KEY,
  SlideGateLeftOpenForPreheat TINYINT(1) NOT NULL DEFAULT 0
);

CREATE TABLE Heat (
  HeatId INT AUTO_INCREMENT PRIMARY KEY,
  HeatName VARCHAR(50) NULL,
  EAFName VARCHAR(50) NULL,
  EAFStartTime DATETIME(3) NULL,
  LadleId INT NULL,
  TapStartTime DATETIME(3) NULL,
  CasterCode INT NULL,
  SequenceId INT NULL,
  HeatInSequence INT NULL,
  LadleOpenTime DATETIME(3) NULL,
  LadleCloseTime DATETIME(3) NULL,
  FinishedTime DATETIME(3) NULL,
  IsDumped TINYINT(1) NOT NULL DEFAULT 0,
  ReladledToHeatId INT NULL,
  ReladledFromHeatId INT NULL,
  StirPerformanceId INT NULL,
  LadleOpenTypeId INT NULL,
  StirMinutes1 DECIMAL(18,4) NULL,
  StirMinutes2 DECIMAL(18,4) NULL,
  LanceMinutes DECIMAL(18,4) NULL,
  ArcMinutes DECIMAL(18,4) NULL,
  TapTemperature DECIMAL(18,4) NULL,
  ServiceLocationId INT NULL,
  SortOrder INT NULL,
  LMFName VARCHAR(50) NULL,
  DrainHeat TINYINT(1) NULL,
  DrainLadle TINYINT(1) NULL,
  Hidden TINYINT(1) NOT NULL DEFAULT 0,
  HeatStateId INT NOT NULL DEFAULT 1,
  CasterName VARCHAR(4) NULL,
  StirMinutes DECIMAL(18,4) NULL,
  HoldMinutes DECIMAL(18,4) NULL,
  CastMinutes DECIMAL(18,4) NULL,
  KEY IX_Heat_Name (HeatName),
  KEY IX_Heat_Ladle (LadleId, TapStartTime),
  KEY IX_Heat_Sequence (SequenceId)
);

CREATE TABLE HeatWorker (
  HeatId INT NOT NULL,
  WorkerId INT NOT NULL,
  PRIMARY KEY (HeatId, WorkerId)
);

CREATE TABLE HeatEvent (
  HeatEventId INT AUTO_INCREMENT PRIMARY KEY,
  HeatId INT NOT NULL,
  HeatName VARCHAR(50) NULL,
  HeatEventTypeId INT NOT NULL,
  LadleName VARCHAR(50) NULL,
  LocationName VARCHAR(50) NULL,
  Timestamp DATETIME(3) NOT NULL DEFAULT CURRENT_TIMESTAMP(3),
  Description LONGTEXT NULL,
  Comments LONGTEXT NULL,
  Value LONGTEXT NULL,
  KEY IX_HeatEvent_Heat (HeatId)
);

CREATE TABLE SequenceState (
  SequenceStateId INT AUTO_INCREMENT PRIMARY KEY,
  SequenceStateName VARCHAR(50) NULL
);

CREATE TABLE Sequence (
  SequenceId INT AUTO_INCREMENT PRIMARY KEY,
  CasterCode INT NULL,
  FirstHeatId INT NULL,
  LastHeatId INT NULL,
  SequenceName VARCHAR(50) NULL,
  TundishId INT NOT NULL,
  StopperRodOpen DATETIME(3) NULL,
  StopperRodClose DATETIME(3) NULL,
  AimDeskullTime DATETIME(3) NULL,
  DeskullTime DATETIME(3) NULL,
  TundishCar INT NULL,
  SkullWeight DECIMAL(18,4) NULL,
  SlagDepth DECIMAL(18,4) NULL,
  Heats INT NULL,
  IsFirstAfterRelining TINYINT(1) NULL,
  MandrelUsed INT NULL,
  SequenceStateId INT NOT NULL DEFAULT 1,
  HoldMinutes DECIMAL(18,4) NULL,
  CasterName VARCHAR(4) NULL,
  UnusedTime DATETIME(3) NULL,
  UnusedReasonId INT NULL,
  UnusedComment VARCHAR(500) NULL,
  UnusedBy VARCHAR(100) NULL,
  KEY IX_Sequence_Tundish (TundishId),
  KEY IX_Sequence_Name (SequenceName)
);

CREATE TABLE SourceEvent (
  SourceEventId INT AUTO_INCREMENT PRIMARY KEY,
  RootId INT NOT NULL,
  Timestamp DATETIME(3) NOT NULL,
  Identifier INT NOT NULL,
  KEY IX_SourceEvent_Root (RootId, Timestamp)
);

CREATE TABLE TaskGroup (
  TaskGroupId INT AUTO_INCREMENT PRIMARY KEY,
  TaskGroupName VARCHAR(50) NULL,
  RootTypeId INT NULL,
  IsActive TINYINT(1) NOT NULL DEFAULT 1
);

CREATE TABLE TaskTemplate (
  TaskTemplateId INT AUTO_INCREMENT PRIMARY KEY,
  TaskTemplateName VARCHAR(50) NULL,
  TaskGroupId INT NOT NULL,
  ComponentTypeId INT NOT NULL,
  Instructions LONGTEXT NULL,
  IsQuantityRequired TINYINT(1) NOT NULL DEFAULT 0,
  KEY IX_TaskTemplate_Group (TaskGroupId)
);

CREATE TABLE TaskGroupInstance (
  TaskGroupInstanceId INT AUTO_INCREMENT PRIMARY KEY,
  TaskGroupId INT NOT NULL,
  RootId INT NOT NULL,
  SourceEventId INT NOT NULL,
  LocationId INT NULL,
  CreationTimestamp DATETIME(3) NOT NULL,
  KEY IX_TaskGroupInstance_Root (RootId, CreationTimestamp),
  KEY IX_TaskGroupInstance_SourceEvent (SourceEventId)
);

CREATE TABLE Task (
  TaskId INT AUTO_INCREMENT PRIMARY KEY,
  RootId INT NOT NULL,
  ComponentTypeId INT NOT NULL,
  PartId INT NULL,
  TaskGroupInstanceId INT NULL,
  PerformTime DATETIME(3) NULL,
  Quantity DOUBLE NULL,
  Comments LONGTEXT NULL,
  RemoveComments LONGTEXT NULL,
  KEY IX_Task_Root (RootId, ComponentTypeId, PerformTime),
  KEY IX_Task_TaskGroupInstance (TaskGroupInstanceId),
  KEY IX_Task_Part (PartId)
);

CREATE TABLE TaskWorker (
  TaskId INT NOT NULL,
  WorkerId INT NOT NULL,
  PRIMARY KEY (TaskId, WorkerId)
);

CREATE TABLE MetricType (
  MetricTypeId INT AUTO_INCREMENT PRIMARY KEY,
  RootTypeId INT NOT NULL,
  MetricTypeName VARCHAR(50) NULL,
  ProjectedAmountPerSourceEvent DECIMAL(18,4) NULL,
  CalculationCode VARCHAR(1) NULL
);

CREATE TABLE MetricTypeLimit (
  MetricTypeId INT NOT NULL,
  ComponentTypeId INT NOT NULL,
  IsRelevant TINYINT(1) NOT NULL DEFAULT 1,
  Limit1 DECIMAL(18,4) NULL,
  Limit2 DECIMAL(18,4) NULL,
  PRIMARY KEY (MetricTypeId, ComponentTypeId)
);

CREATE TABLE TaskMetric (
  TaskId INT NOT NULL,
  MetricTypeId INT NOT NULL,
  Value DECIMAL(18,4) NOT NULL,
  PRIMARY KEY (TaskId, MetricTypeId)
);

CREATE TABLE MetricCache (
  SourceEventId INT NOT NULL,
  MetricTypeId INT NOT NULL,
  Value DECIMAL(18,4) NULL,
  CalcSum DECIMAL(18,4) NULL,
  CalcCount INT NULL,
  PRIMARY KEY (SourceEventId, MetricTypeId)
);

CREATE TABLE DressCache (
  SourceEventId INT NOT NULL,
  ComponentTypeId INT NOT NULL,
  TaskId INT NULL,
  InstallSourceEventId INT NULL,
  PRIMARY KEY (SourceEventId, ComponentTypeId),
  KEY IX_DressCache_Install (InstallSourceEventId)
);
