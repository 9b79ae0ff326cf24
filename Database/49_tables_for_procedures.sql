-- Tables and rows that only the stored procedures (50_*, 51_*) need, beside the schema (01-04).

-- The V1 logs that REF.GetTransactionsFromV1 hands to 002/006, in their plainest form: one table
-- per result set, with the columns the feed reads (002/006 FeedFromLogsService, RootService,
-- TaskService). Times are UTC.
CREATE TABLE IF NOT EXISTS V1RootLog (
  LogId INT AUTO_INCREMENT PRIMARY KEY,
  Timestamp DATETIME NOT NULL,
  Heat VARCHAR(50) NULL,
  Root VARCHAR(50) NULL,
  Location VARCHAR(50) NULL,
  State VARCHAR(50) NULL,
  StateComments LONGTEXT NULL,
  NeedsAttention TINYINT(1) NOT NULL DEFAULT 0,
  SupervisorInstructions LONGTEXT NULL,
  OperatorComments LONGTEXT NULL,
  AttentionComments LONGTEXT NULL,
  LadleOpenTime DATETIME NULL,
  LadleCloseTime DATETIME NULL,
  FreeOpen VARCHAR(10) NULL,
  KEY IX_V1RootLog_Timestamp (Timestamp)
);

CREATE TABLE IF NOT EXISTS V1TaskGroupLog (
  LogId INT AUTO_INCREMENT PRIMARY KEY,
  Timestamp DATETIME NOT NULL,
  TaskGroup VARCHAR(50) NULL,
  Root VARCHAR(50) NULL,
  HeatName VARCHAR(50) NULL,
  Description LONGTEXT NULL,
  SourceEventId INT NULL,
  KEY IX_V1TaskGroupLog_Timestamp (Timestamp)
);

CREATE TABLE IF NOT EXISTS V1TaskLog (
  LogId INT AUTO_INCREMENT PRIMARY KEY,
  Timestamp DATETIME NOT NULL,
  StartTime DATETIME NULL,
  Comments LONGTEXT NULL,
  PerformedBy VARCHAR(500) NULL,
  Name VARCHAR(50) NULL,
  ComponentType VARCHAR(50) NULL,
  TaskName VARCHAR(50) NULL,
  TaskGroupLogId INT NULL,
  KEY IX_V1TaskLog_Timestamp (Timestamp)
);

-- The root event an AMEPA test points to (LadleAmepaTest.RootEventId) is of this type.
INSERT INTO RootEventType (RootEventTypeName, RootTypeId)
SELECT 'AMEPA Test', 2 FROM DUAL
WHERE NOT EXISTS (SELECT 1 FROM RootEventType WHERE RootEventTypeName = 'AMEPA Test');
