-- The procedures of the XML message broker (the REF API's XmlArchiveDAL, XmlSettingsDAL) over the tables XmlFiles,
-- XmlSourceStatus and XmlSettings (02_tables_other.sql), and the settings' starting values. Times are UTC.
-- The procedures are called by name with named parameters (Database.ExecuteStoredProcedure).

INSERT IGNORE INTO XmlSettings (SettingName, SettingValue) VALUES
  ('XML_SOURCE_FAILURE_THRESHOLD', '3'),
  ('XML_FILES_RETENTION_DAYS', '30'),
  ('XML_SERVICE_SILENCE_SECONDS', '300');

DELIMITER //

CREATE OR REPLACE PROCEDURE XmlFiles_Insert(IN SourceId VARCHAR(100), IN EventName VARCHAR(100), IN Message LONGTEXT)
BEGIN
  INSERT INTO XmlFiles (SourceId, EventName, Message, ReceivedAt) VALUES (SourceId, EventName, Message, UTC_TIMESTAMP(3));
  SELECT LAST_INSERT_ID() AS XmlFileId;
END //

CREATE OR REPLACE PROCEDURE XmlFiles_Complete(IN XmlFileId BIGINT, IN EventName VARCHAR(100), IN Success TINYINT(1), IN Result LONGTEXT)
BEGIN
  UPDATE XmlFiles f SET f.EventName = COALESCE(EventName, f.EventName), f.Success = Success, f.Result = Result,
    f.ProcessedAt = UTC_TIMESTAMP(3)
  WHERE f.XmlFileId = XmlFileId;
END //

CREATE OR REPLACE PROCEDURE XmlFiles_GetMessages(IN FromReceivedAt DATETIME(3), IN ToReceivedAt DATETIME(3), IN MaxRows INT)
BEGIN
  SELECT f.XmlFileId, f.SourceId, f.EventName, f.ReceivedAt, f.ProcessedAt, f.Success, f.Result,
    COUNT(*) OVER () AS TotalCount
  FROM XmlFiles f
  WHERE (FromReceivedAt IS NULL OR f.ReceivedAt >= FromReceivedAt)
    AND (ToReceivedAt IS NULL OR f.ReceivedAt <= ToReceivedAt)
  ORDER BY f.ReceivedAt DESC, f.XmlFileId DESC
  LIMIT MaxRows;
END //

CREATE OR REPLACE PROCEDURE XmlFiles_GetById(IN XmlFileId BIGINT)
BEGIN
  SELECT f.* FROM XmlFiles f WHERE f.XmlFileId = XmlFileId;
END //

CREATE OR REPLACE PROCEDURE XmlFiles_CountToPurge(IN Days INT)
BEGIN
  SELECT COUNT(*) AS FileCount FROM XmlFiles f WHERE f.ReceivedAt < UTC_TIMESTAMP(3) - INTERVAL Days DAY;
END //

CREATE OR REPLACE PROCEDURE XmlSourceStatus_Report(IN SourceId VARCHAR(100), IN SourceName VARCHAR(200), IN IsReadable TINYINT(1),
  IN LastError LONGTEXT, IN LoopSeconds INT)
BEGIN
  INSERT INTO XmlSourceStatus (SourceId, SourceName, IsReadable, LastError, LoopSeconds, ReportedAt)
  VALUES (SourceId, SourceName, IsReadable, LastError, LoopSeconds, UTC_TIMESTAMP(3));
END //

CREATE OR REPLACE PROCEDURE XmlSourceStatus_GetLatest()
BEGIN
  SELECT s.SourceId, s.SourceName, s.IsReadable, s.LastError, s.LoopSeconds, s.ReportedAt
  FROM XmlSourceStatus s
  WHERE s.XmlSourceStatusId = (SELECT MAX(l.XmlSourceStatusId) FROM XmlSourceStatus l WHERE l.SourceId = s.SourceId)
  ORDER BY s.SourceId;
END //

CREATE OR REPLACE PROCEDURE XmlSourceStatus_GetHistory(IN SourceId VARCHAR(100), IN FromTime DATETIME(3), IN ToTime DATETIME(3), IN MaxRows INT)
BEGIN
  SELECT s.SourceId, s.SourceName, s.IsReadable, s.LastError, s.LoopSeconds, s.ReportedAt
  FROM XmlSourceStatus s
  WHERE (SourceId IS NULL OR s.SourceId = SourceId)
    AND (FromTime IS NULL OR s.ReportedAt >= FromTime)
    AND (ToTime IS NULL OR s.ReportedAt <= ToTime)
  ORDER BY s.ReportedAt DESC, s.XmlSourceStatusId DESC
  LIMIT MaxRows;
END //

CREATE OR REPLACE PROCEDURE XmlSettings_Get()
BEGIN
  SELECT s.SettingName, s.SettingValue FROM XmlSettings s ORDER BY s.SettingName;
END //

CREATE OR REPLACE PROCEDURE XmlSettings_Set(IN SettingName VARCHAR(100), IN SettingValue VARCHAR(1000))
BEGIN
  INSERT INTO XmlSettings (SettingName, SettingValue) VALUES (SettingName, SettingValue)
  ON DUPLICATE KEY UPDATE SettingValue = VALUES(SettingValue);
END //

DELIMITER ;
