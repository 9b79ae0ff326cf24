-- REF tables the code reaches only through hand-written SQL and stored procedures (no generated model):
-- the AMEPA tests of ladles, the tap-temperature alerts, the tundish ready-for-use alarms, the reasons a
-- sequence goes unused, the log of task-group changes, the XML broker's archive, feed status and settings,
-- and the V1 log tables that REF.GetTransactionsFromV1 reads (its three result sets: roots, TGIs, tasks).

CREATE TABLE LadleAmepaTest (
  LadleAmepaTestId INT AUTO_INCREMENT PRIMARY KEY,
  RootId INT NOT NULL,
  Stage VARCHAR(50) NOT NULL,
  Result VARCHAR(10) NOT NULL,
  Comment VARCHAR(1000) NULL,
  WorkerId INT NOT NULL,
  CreatedBy VARCHAR(100) NULL,
  Timestamp DATETIME(3) NOT NULL,
  RootEventId INT NOT NULL,
  KEY IX_LadleAmepaTest_Root (RootId, Timestamp)
);

CREATE TABLE LadleAmepaPendingTest (
  LadleAmepaPendingTestId INT AUTO_INCREMENT PRIMARY KEY,
  RootId INT NOT NULL,
  CreatedBy VARCHAR(100) NULL,
  Timestamp DATETIME(3) NOT NULL,
  LadleAmepaTestId INT NULL,
  KEY IX_LadleAmepaPendingTest_Root (RootId)
);

CREATE TABLE LadleTapTempAlertConfiguration (
  LadleTapTempAlertConfigurationId INT AUTO_INCREMENT PRIMARY KEY,
  AlertCode VARCHAR(50) NOT NULL,
  Threshold DECIMAL(18,4) NOT NULL,
  IsActive TINYINT(1) NOT NULL DEFAULT 1,
  SendEmailNotifications TINYINT(1) NOT NULL DEFAULT 0,
  NotificationEmails VARCHAR(1000) NULL,
  OperatorRequired TINYINT(1) NULL,
  CommentsEnabled TINYINT(1) NULL,
  UpdateTimestamp DATETIME(3) NULL,
  UpdatedBy VARCHAR(100) NULL
);

-- One alert per tapped heat whose tap temperature fell below the threshold.
CREATE TABLE LadleTapTempAlert (
  HeatId INT NOT NULL PRIMARY KEY,
  RootId INT NOT NULL,
  HeatName VARCHAR(50) NULL,
  TapTemperature DECIMAL(18,4) NOT NULL,
  Threshold DECIMAL(18,4) NOT NULL,
  TapStartTime DATETIME(3) NULL,
  FirstTriggeredAt DATETIME(3) NOT NULL,
  IsActive TINYINT(1) NOT NULL DEFAULT 1,
  AcknowledgedAt DATETIME(3) NULL,
  AcknowledgedByWorkerId INT NULL,
  AcknowledgeComments VARCHAR(1000) NULL,
  AcknowledgedBy VARCHAR(100) NULL
);

CREATE TABLE TundishAlarmConfiguration (
  TundishAlarmConfigurationId INT AUTO_INCREMENT PRIMARY KEY,
  AlarmCode VARCHAR(50) NOT NULL,
  AlarmName VARCHAR(100) NULL,
  TriggerAfterDays INT NOT NULL,
  ExpiresAfterDays INT NOT NULL,
  RepeatPopupAfterHours INT NOT NULL,
  OperatorRequired TINYINT(1) NOT NULL DEFAULT 1,
  CommentsEnabled TINYINT(1) NOT NULL DEFAULT 1,
  IsActive TINYINT(1) NOT NULL DEFAULT 1,
  UpdateTimestamp DATETIME(3) NULL,
  UpdatedBy VARCHAR(100) NULL,
  UNIQUE KEY UX_TundishAlarmConfiguration_Code (AlarmCode)
);

-- (RootId, ReadyForUseSince) identifies an alarm: one per stay of a tundish in the ready-for-use state.
CREATE TABLE TundishReadyForUseAlarm (
  TundishReadyForUseAlarmId INT AUTO_INCREMENT PRIMARY KEY,
  RootId INT NOT NULL,
  ReadyForUseSince DATETIME(3) NOT NULL,
  NextPopupDueAt DATETIME(3) NOT NULL,
  IsActive TINYINT(1) NOT NULL DEFAULT 1,
  LastAcknowledgedAt DATETIME(3) NULL,
  LastAcknowledgedByWorkerId INT NULL,
  LastAcknowledgeComments VARCHAR(1000) NULL,
  LastAcknowledgedBy VARCHAR(100) NULL,
  UNIQUE KEY UX_TundishReadyForUseAlarm (RootId, ReadyForUseSince)
);

CREATE TABLE UnusedReason (
  UnusedReasonId INT AUTO_INCREMENT PRIMARY KEY,
  UnusedReasonName VARCHAR(100) NOT NULL,
  IsActive TINYINT(1) NOT NULL DEFAULT 1
);

CREATE TABLE TaskGroupInstanceChangeLog (
  TaskGroupInstanceChangeLogId INT AUTO_INCREMENT PRIMARY KEY,
  TaskGroupInstanceId INT NOT NULL,
  OldTaskGroupId INT NOT NULL,
  NewTaskGroupId INT NOT NULL,
  ChangedBy VARCHAR(100) NULL,
  Reason VARCHAR(1000) NULL,
  TasksKept INT NULL,
  TasksOrphaned INT NULL,
  TasksCreated INT NULL,
  TasksDeleted VARCHAR(1000) NULL,
  ChangeTimestamp DATETIME(3) NOT NULL,
  CONSTRAINT FK_TaskGroupInstanceChangeLog_TGI FOREIGN KEY (TaskGroupInstanceId)
    REFERENCES TaskGroupInstance (TaskGroupInstanceId)
);

-- XML broker: every message received (BrokerController), the feeds' liveness reports, editable settings.
CREATE TABLE XmlFiles (
  XmlFileId BIGINT AUTO_INCREMENT PRIMARY KEY,
  EventName VARCHAR(100) NULL,
  Message LONGTEXT NULL,
  SourceId VARCHAR(100) NULL,
  ReceivedAt DATETIME(3) NOT NULL,
  ProcessedAt DATETIME(3) NULL,
  Success TINYINT(1) NULL,
  Result LONGTEXT NULL,
  KEY IX_XmlFiles_ReceivedAt (ReceivedAt)
);

CREATE TABLE XmlSourceStatus (
  XmlSourceStatusId BIGINT AUTO_INCREMENT PRIMARY KEY,
  SourceId VARCHAR(100) NOT NULL,
  SourceName VARCHAR(200) NULL,
  IsReadable TINYINT(1) NOT NULL,
  LastError LONGTEXT NULL,
  LoopSeconds INT NULL,
  ReportedAt DATETIME(3) NOT NULL,
  KEY IX_XmlSourceStatus_Source (SourceId, ReportedAt)
);

CREATE TABLE XmlSettings (
  SettingName VARCHAR(100) NOT NULL PRIMARY KEY,
  SettingValue VARCHAR(1000) NULL
);

-- V1 log tables (the previous system's transaction log), read by REF.GetTransactionsFromV1.
CREATE TABLE V1RootLog (
  LogId INT AUTO_INCREMENT PRIMARY KEY,
  Timestamp DATETIME(3) NULL,
  Heat VARCHAR(50) NULL,
  Root VARCHAR(50) NULL,
  Location VARCHAR(50) NULL,
  State VARCHAR(50) NULL,
  StateComments LONGTEXT NULL,
  NeedsAttention TINYINT(1) NULL,
  SupervisorInstructions LONGTEXT NULL,
  OperatorComments LONGTEXT NULL,
  AttentionComments LONGTEXT NULL,
  LadleOpenTime DATETIME(3) NULL,
  LadleCloseTime DATETIME(3) NULL,
  FreeOpen VARCHAR(50) NULL,
  KEY IX_V1RootLog_Timestamp (Timestamp)
);

CREATE TABLE V1TaskGroupLog (
  LogId INT AUTO_INCREMENT PRIMARY KEY,
  Timestamp DATETIME(3) NULL,
  TaskGroup VARCHAR(50) NULL,
  Root VARCHAR(50) NULL,
  HeatName VARCHAR(50) NULL,
  Description LONGTEXT NULL,
  SourceEventId INT NULL,
  KEY IX_V1TaskGroupLog_Timestamp (Timestamp)
);

CREATE TABLE V1TaskLog (
  LogId INT AUTO_INCREMENT PRIMARY KEY,
  Timestamp DATETIME(3) NULL,
  StartTime DATETIME(3) NULL,
  Comments LONGTEXT NULL,
  PerformedBy VARCHAR(200) NULL,
  Name VARCHAR(50) NULL,
  ComponentType VARCHAR(50) NULL,
  TaskName VARCHAR(50) NULL,
  TaskGroupLogId INT NULL,
  KEY IX_V1TaskLog_Timestamp (Timestamp)
);
