-- The stored procedures of the REF schema that the programs call (the REF API's DALs, the feed of FeedFromV1 and XMLReader).
-- MariaDB dialect. The SQL Server stand-in calls them by name with named parameters: it maps each
-- name to its position from information_schema.PARAMETERS and passes NULL for a parameter the
-- caller left out, so every optional parameter gets its default from IFNULL/COALESCE below.
-- A parameter shares its name with a column in several procedures; MariaDB then reads the bare
-- name as the parameter, so columns are always written with their table alias here.
-- Result sets are plain SELECTs; a procedure that returns nothing selects nothing.

DELIMITER //

-- Metrics per source event (a heat of a ladle, a sequence of a tundish), per metric type of the
-- root's type: CalcSum and CalcCount are the sum and the number of the values the event brings,
-- Value their sum (their average for CalculationCode 'A'). By CalculationCode:
--   'T': the TaskMetric values entered on the tasks of the event's task group instances;
--   'H': heats (a ladle event is one heat; a tundish event counts the heats of its sequence);
--   'M': minutes (ladle: tap start to ladle close of the heat; tundish: stopper rod open to close);
--   'A': tap temperatures (of the heat; of the sequence's heats), averaged;
--   otherwise: MetricType.ProjectedAmountPerSourceEvent.
-- A campaign's amount is then the sum of Value over the events of the campaign (the views).
-- Only events at or after Timestamp are rewritten (all when it is NULL); RootId NULL means every
-- root of RootTypeId, RootTypeId NULL every type.
DROP PROCEDURE IF EXISTS UpdateMetricCache //
CREATE PROCEDURE UpdateMetricCache(IN RootTypeId INT, IN RootId INT, IN Timestamp DATETIME(3))
BEGIN
  DROP TEMPORARY TABLE IF EXISTS tmpMetricValue;
  CREATE TEMPORARY TABLE tmpMetricValue (
    SourceEventId INT NOT NULL, MetricTypeId INT NOT NULL, CalculationCode VARCHAR(1) NULL,
    CalcSum DECIMAL(18,4) NULL, CalcCount INT NULL, PRIMARY KEY (SourceEventId, MetricTypeId));

  INSERT INTO tmpMetricValue (SourceEventId, MetricTypeId, CalculationCode, CalcSum, CalcCount)
  SELECT se.SourceEventId, mt.MetricTypeId, mt.CalculationCode,
         CASE mt.CalculationCode
           WHEN 'T' THEN (SELECT SUM(tm.Value) FROM TaskGroupInstance tgi
                          JOIN Task t ON t.TaskGroupInstanceId = tgi.TaskGroupInstanceId
                          JOIN TaskMetric tm ON tm.TaskId = t.TaskId AND tm.MetricTypeId = mt.MetricTypeId
                          WHERE tgi.SourceEventId = se.SourceEventId)
           WHEN 'H' THEN IF(r.RootTypeId = 3, (SELECT COUNT(*) FROM Heat h WHERE h.SequenceId = se.Identifier), 1)
           WHEN 'M' THEN IF(r.RootTypeId = 3,
                            (SELECT TIMESTAMPDIFF(SECOND, s.StopperRodOpen, s.StopperRodClose) / 60
                             FROM Sequence s WHERE s.SequenceId = se.Identifier),
                            (SELECT TIMESTAMPDIFF(SECOND, h.TapStartTime, h.LadleCloseTime) / 60
                             FROM Heat h WHERE h.HeatId = se.Identifier))
           WHEN 'A' THEN IF(r.RootTypeId = 3,
                            (SELECT SUM(h.TapTemperature) FROM Heat h WHERE h.SequenceId = se.Identifier),
                            (SELECT h.TapTemperature FROM Heat h WHERE h.HeatId = se.Identifier))
           ELSE mt.ProjectedAmountPerSourceEvent
         END,
         CASE mt.CalculationCode
           WHEN 'T' THEN (SELECT COUNT(*) FROM TaskGroupInstance tgi
                          JOIN Task t ON t.TaskGroupInstanceId = tgi.TaskGroupInstanceId
                          JOIN TaskMetric tm ON tm.TaskId = t.TaskId AND tm.MetricTypeId = mt.MetricTypeId
                          WHERE tgi.SourceEventId = se.SourceEventId)
           WHEN 'A' THEN IF(r.RootTypeId = 3,
                            (SELECT COUNT(h.TapTemperature) FROM Heat h WHERE h.SequenceId = se.Identifier),
                            (SELECT COUNT(h.TapTemperature) FROM Heat h WHERE h.HeatId = se.Identifier))
           ELSE 1
         END
  FROM SourceEvent se
  JOIN Root r ON r.RootId = se.RootId
  JOIN MetricType mt ON mt.RootTypeId = r.RootTypeId
  WHERE (RootTypeId IS NULL OR r.RootTypeId = RootTypeId)
    AND (RootId IS NULL OR se.RootId = RootId)
    AND (Timestamp IS NULL OR se.Timestamp >= Timestamp);

  DELETE mc FROM MetricCache mc
  JOIN tmpMetricValue v ON v.SourceEventId = mc.SourceEventId AND v.MetricTypeId = mc.MetricTypeId;

  INSERT INTO MetricCache (SourceEventId, MetricTypeId, Value, CalcSum, CalcCount)
  SELECT v.SourceEventId, v.MetricTypeId,
         IF(v.CalculationCode = 'A', v.CalcSum / NULLIF(v.CalcCount, 0), v.CalcSum), v.CalcSum, v.CalcCount
  FROM tmpMetricValue v;

  DROP TEMPORARY TABLE tmpMetricValue;
END //

-- What was installed at each source event: per component type of the root's type, the latest
-- performed task of that type on the root at or before the event (TaskId; no row when there is
-- none), and the first event of the root at or after that task (InstallSourceEventId, where that
-- dress began).
-- Rewrites the events at or after Timestamp (all when NULL) of RootId (all roots when NULL).
DROP PROCEDURE IF EXISTS UpdateDressCache //
CREATE PROCEDURE UpdateDressCache(IN RootId INT, IN Timestamp DATETIME(3))
BEGIN
  DELETE dc FROM DressCache dc
  JOIN SourceEvent se ON se.SourceEventId = dc.SourceEventId
  WHERE (RootId IS NULL OR se.RootId = RootId)
    AND (Timestamp IS NULL OR se.Timestamp >= Timestamp);

  INSERT INTO DressCache (SourceEventId, ComponentTypeId, TaskId, InstallSourceEventId)
  SELECT d.SourceEventId, d.ComponentTypeId, d.TaskId,
         (SELECT se2.SourceEventId FROM SourceEvent se2 JOIN Task t2 ON t2.TaskId = d.TaskId
          WHERE se2.RootId = d.RootId AND se2.Timestamp >= t2.PerformTime
          ORDER BY se2.Timestamp, se2.SourceEventId LIMIT 1)
  FROM (SELECT se.SourceEventId, se.RootId, ct.ComponentTypeId,
               (SELECT t.TaskId FROM Task t
                WHERE t.RootId = se.RootId AND t.ComponentTypeId = ct.ComponentTypeId
                  AND t.PerformTime IS NOT NULL AND t.PerformTime <= se.Timestamp
                ORDER BY t.PerformTime DESC, t.TaskId DESC LIMIT 1) AS TaskId
        FROM SourceEvent se
        JOIN Root r ON r.RootId = se.RootId
        JOIN ComponentType ct ON ct.RootTypeId = r.RootTypeId
        WHERE (RootId IS NULL OR se.RootId = RootId)
          AND (Timestamp IS NULL OR se.Timestamp >= Timestamp)) d
  WHERE d.TaskId IS NOT NULL;
END //

-- The heats of a sequence are the heats on its caster whose ladle opened between its stopper rod
-- open and close (no close yet: open-ended). Heats outside the window leave it, heats inside join
-- it; they are numbered 1..n in ladle-open order (HeatInSequence), and the sequence's first and last
-- heat and heat count follow. Without a stopper rod open only the numbering is redone.
DROP PROCEDURE IF EXISTS UpdateSequenceHeats //
CREATE PROCEDURE UpdateSequenceHeats(IN SequenceId INT)
BEGIN
  DECLARE vOpen, vClose DATETIME(3);
  DECLARE vCaster INT;
  DECLARE vCount INT DEFAULT 0;
  SELECT s.StopperRodOpen, s.StopperRodClose, s.CasterCode INTO vOpen, vClose, vCaster
  FROM Sequence s WHERE s.SequenceId = SequenceId;

  IF vOpen IS NOT NULL THEN
    UPDATE Heat h SET h.SequenceId = NULL, h.HeatInSequence = NULL
    WHERE h.SequenceId = SequenceId
      AND (h.LadleOpenTime IS NULL OR h.LadleOpenTime < vOpen
           OR (vClose IS NOT NULL AND h.LadleOpenTime > vClose)
           OR NOT (h.CasterCode <=> vCaster));
    UPDATE Heat h SET h.SequenceId = SequenceId
    WHERE h.CasterCode <=> vCaster AND h.LadleOpenTime >= vOpen
      AND (vClose IS NULL OR h.LadleOpenTime <= vClose);
  END IF;

  UPDATE Heat h
  JOIN (SELECT h2.HeatId,
               ROW_NUMBER() OVER (ORDER BY h2.LadleOpenTime IS NULL, h2.LadleOpenTime, h2.HeatId) AS Position
        FROM Heat h2 WHERE h2.SequenceId = SequenceId) p ON p.HeatId = h.HeatId
  SET h.HeatInSequence = p.Position;

  SELECT COUNT(*) INTO vCount FROM Heat h WHERE h.SequenceId = SequenceId;
  UPDATE Sequence s
  SET s.Heats = NULLIF(vCount, 0),
      s.FirstHeatId = (SELECT h.HeatId FROM Heat h WHERE h.SequenceId = SequenceId AND h.HeatInSequence = 1),
      s.LastHeatId = (SELECT h.HeatId FROM Heat h WHERE h.SequenceId = SequenceId AND h.HeatInSequence = vCount)
  WHERE s.SequenceId = SequenceId;
END //

-- Run after a root is inserted: every pair of a tundish metric type and a tundish component type
-- gets its MetricTypeLimit row (relevant, no limits yet, as a missing row reads), and
-- every tundish source event without metrics gets its MetricCache rows.
DROP PROCEDURE IF EXISTS InitializeTundishMetrics //
CREATE PROCEDURE InitializeTundishMetrics()
BEGIN
  INSERT INTO MetricTypeLimit (MetricTypeId, ComponentTypeId, IsRelevant, Limit1, Limit2)
  SELECT mt.MetricTypeId, ct.ComponentTypeId, 1, NULL, NULL
  FROM MetricType mt
  JOIN ComponentType ct ON ct.RootTypeId = mt.RootTypeId
  WHERE mt.RootTypeId = 3
    AND NOT EXISTS (SELECT 1 FROM MetricTypeLimit l
                    WHERE l.MetricTypeId = mt.MetricTypeId AND l.ComponentTypeId = ct.ComponentTypeId);

  IF EXISTS (SELECT 1 FROM SourceEvent se JOIN Root r ON r.RootId = se.RootId
             JOIN MetricType mt ON mt.RootTypeId = r.RootTypeId
             WHERE r.RootTypeId = 3
               AND NOT EXISTS (SELECT 1 FROM MetricCache mc
                               WHERE mc.SourceEventId = se.SourceEventId AND mc.MetricTypeId = mt.MetricTypeId)) THEN
    CALL UpdateMetricCache(3, NULL, NULL);
  END IF;
END //

-- Free tundish build stands: the same rule as Helpers.IsAvailableBuildStand (active tundish
-- location named "Build Stand..." or "Floor Stand...", no root on it).
DROP PROCEDURE IF EXISTS GetAvailableBuildStands //
CREATE PROCEDURE GetAvailableBuildStands()
BEGIN
  SELECT l.LocationId, l.LocationName, l.RootTypeId, l.LocationTypeId, l.SortOrder, l.IsActive
  FROM Location l
  WHERE l.RootTypeId = 3 AND l.IsActive = 1
    AND (l.LocationName LIKE 'Build Stand%' OR l.LocationName LIKE 'Floor Stand%')
    AND l.LocationId NOT IN (SELECT r.LocationId FROM Root r WHERE r.LocationId IS NOT NULL)
  ORDER BY l.SortOrder IS NULL, l.SortOrder, l.LocationName;
END //

-- An AMEPA test of a ladle: logs the root event the test row points to, stores the test and
-- closes the ladle's open pending request. Runs inside the caller's transaction.
DROP PROCEDURE IF EXISTS InsertLadleAmepaTest //
CREATE PROCEDURE InsertLadleAmepaTest(IN RootId INT, IN Stage VARCHAR(50), IN Result VARCHAR(50),
  IN Comment VARCHAR(1000), IN WorkerId INT, IN CreatedBy VARCHAR(100))
BEGIN
  DECLARE vNow DATETIME(3) DEFAULT UTC_TIMESTAMP(3);
  DECLARE vRootEventId, vTestId INT;
  DECLARE vWorkerName VARCHAR(50);
  SELECT w.WorkerName INTO vWorkerName FROM Worker w WHERE w.WorkerId = WorkerId;
  IF NOT EXISTS (SELECT 1 FROM Root r WHERE r.RootId = RootId) THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'InsertLadleAmepaTest: ladle not found';
  END IF;

  INSERT INTO RootEvent (RootId, RootEventTypeId, LocationId, Timestamp, Description, Comments)
  SELECT r.RootId,
         (SELECT et.RootEventTypeId FROM RootEventType et WHERE et.RootEventTypeName = 'AMEPA Test' LIMIT 1),
         r.LocationId, vNow,
         CONCAT('AMEPA test ', Stage, ': ', Result, ' by ', COALESCE(vWorkerName, CONCAT('worker ', WorkerId)),
                ' (', CreatedBy, ')'),
         Comment
  FROM Root r WHERE r.RootId = RootId;
  SET vRootEventId = LAST_INSERT_ID();

  INSERT INTO LadleAmepaTest (RootId, Stage, Result, Comment, WorkerId, CreatedBy, Timestamp, RootEventId)
  VALUES (RootId, Stage, Result, Comment, WorkerId, CreatedBy, vNow, vRootEventId);
  SET vTestId = LAST_INSERT_ID();

  UPDATE LadleAmepaPendingTest p SET p.LadleAmepaTestId = vTestId
  WHERE p.RootId = RootId AND p.LadleAmepaTestId IS NULL;
END //

-- An open AMEPA test request for a ladle (one open request per ladle).
DROP PROCEDURE IF EXISTS InsertLadleAmepaPendingTest //
CREATE PROCEDURE InsertLadleAmepaPendingTest(IN RootId INT, IN CreatedBy VARCHAR(100))
BEGIN
  IF NOT EXISTS (SELECT 1 FROM LadleAmepaPendingTest p WHERE p.RootId = RootId AND p.LadleAmepaTestId IS NULL) THEN
    INSERT INTO LadleAmepaPendingTest (RootId, CreatedBy, Timestamp, LadleAmepaTestId)
    VALUES (RootId, CreatedBy, UTC_TIMESTAMP(3), NULL);
  END IF;
END //

DROP PROCEDURE IF EXISTS GetLadleTapTempAlertConfiguration //
CREATE PROCEDURE GetLadleTapTempAlertConfiguration()
BEGIN
  SELECT c.LadleTapTempAlertConfigurationId, c.AlertCode, c.Threshold, c.IsActive, c.SendEmailNotifications,
         c.NotificationEmails, c.OperatorRequired, c.CommentsEnabled, c.UpdateTimestamp, c.UpdatedBy
  FROM LadleTapTempAlertConfiguration c
  ORDER BY c.LadleTapTempAlertConfigurationId
  LIMIT 1;
END //

-- Writes the single configuration row (created on first use), stamped with the time and the
-- user (Source), and returns it. A NULL value keeps what is stored.
DROP PROCEDURE IF EXISTS UpdateLadleTapTempAlertConfiguration //
CREATE PROCEDURE UpdateLadleTapTempAlertConfiguration(IN Threshold DECIMAL(18,4), IN IsActive TINYINT(1),
  IN SendEmailNotifications TINYINT(1), IN NotificationEmails VARCHAR(4000), IN OperatorRequired TINYINT(1),
  IN CommentsEnabled TINYINT(1), IN Source VARCHAR(100))
BEGIN
  IF NOT EXISTS (SELECT 1 FROM LadleTapTempAlertConfiguration) THEN
    INSERT INTO LadleTapTempAlertConfiguration (AlertCode, Threshold, IsActive, SendEmailNotifications,
      NotificationEmails, OperatorRequired, CommentsEnabled, UpdateTimestamp, UpdatedBy)
    VALUES ('LadleTapTemp', COALESCE(Threshold, 0), COALESCE(IsActive, 1), COALESCE(SendEmailNotifications, 0),
      NotificationEmails, COALESCE(OperatorRequired, 1), COALESCE(CommentsEnabled, 1), UTC_TIMESTAMP(3), Source);
  ELSE
    UPDATE LadleTapTempAlertConfiguration c
    SET c.Threshold = COALESCE(Threshold, c.Threshold),
        c.IsActive = COALESCE(IsActive, c.IsActive),
        c.SendEmailNotifications = COALESCE(SendEmailNotifications, c.SendEmailNotifications),
        c.NotificationEmails = NotificationEmails,
        c.OperatorRequired = COALESCE(OperatorRequired, c.OperatorRequired),
        c.CommentsEnabled = COALESCE(CommentsEnabled, c.CommentsEnabled),
        c.UpdateTimestamp = UTC_TIMESTAMP(3),
        c.UpdatedBy = Source;
  END IF;
  CALL GetLadleTapTempAlertConfiguration();
END //

-- Tap temperature alerts, one per heat: a heat tapped into a ladle in the last 24 hours whose
-- TapTemperature is below the configured threshold raises one (FirstTriggeredAt = now). An alert
-- not yet acknowledged follows its heat (temperature, threshold, ladle) and goes inactive when
-- the heat is no longer below the threshold or the configuration is missing or switched off;
-- an acknowledged alert stays closed.
DROP PROCEDURE IF EXISTS SyncLadleTapTempAlerts //
CREATE PROCEDURE SyncLadleTapTempAlerts()
BEGIN
  DECLARE vThreshold DECIMAL(18,4);
  DECLARE vActive TINYINT(1) DEFAULT 0;
  SELECT c.Threshold, c.IsActive INTO vThreshold, vActive
  FROM LadleTapTempAlertConfiguration c ORDER BY c.LadleTapTempAlertConfigurationId LIMIT 1;

  IF vActive = 1 AND vThreshold IS NOT NULL THEN
    INSERT INTO LadleTapTempAlert (HeatId, RootId, HeatName, TapTemperature, Threshold, TapStartTime,
      FirstTriggeredAt, IsActive)
    SELECT h.HeatId, h.LadleId, h.HeatName, h.TapTemperature, vThreshold, h.TapStartTime, UTC_TIMESTAMP(3), 1
    FROM Heat h
    WHERE h.LadleId IS NOT NULL AND h.TapTemperature IS NOT NULL AND h.TapTemperature < vThreshold
      AND h.TapStartTime >= UTC_TIMESTAMP(3) - INTERVAL 1 DAY
      AND NOT EXISTS (SELECT 1 FROM LadleTapTempAlert a WHERE a.HeatId = h.HeatId);
  END IF;

  UPDATE LadleTapTempAlert a
  LEFT JOIN Heat h ON h.HeatId = a.HeatId
  SET a.RootId = COALESCE(h.LadleId, a.RootId),
      a.HeatName = COALESCE(h.HeatName, a.HeatName),
      a.TapTemperature = COALESCE(h.TapTemperature, a.TapTemperature),
      a.TapStartTime = COALESCE(h.TapStartTime, a.TapStartTime),
      a.Threshold = COALESCE(vThreshold, a.Threshold),
      a.IsActive = CASE WHEN vActive = 1 AND h.TapTemperature < vThreshold AND h.LadleId IS NOT NULL
                        THEN 1 ELSE 0 END
  WHERE a.AcknowledgedAt IS NULL;
END //

-- Closes the listed alerts ([{"heatId":5}] or [{"HeatId":5}]) with the operator, comment, time and
-- user (Source) of the acknowledgement.
DROP PROCEDURE IF EXISTS AcknowledgeLadleTapTempAlerts //
CREATE PROCEDURE AcknowledgeLadleTapTempAlerts(IN AlertsJson LONGTEXT, IN OperatorWorkerId INT,
  IN Comments LONGTEXT, IN Source VARCHAR(100))
BEGIN
  UPDATE LadleTapTempAlert a
  JOIN (SELECT DISTINCT COALESCE(j.HeatId, j.heatIdLower) AS HeatId
        FROM JSON_TABLE(COALESCE(AlertsJson, '[]'), '$[*]' COLUMNS (
               HeatId INT PATH '$.HeatId', heatIdLower INT PATH '$.heatId')) j) k ON k.HeatId = a.HeatId
  SET a.IsActive = 0,
      a.AcknowledgedAt = UTC_TIMESTAMP(3),
      a.AcknowledgedByWorkerId = OperatorWorkerId,
      a.AcknowledgeComments = COALESCE(Comments, ''),
      a.AcknowledgedBy = Source
  WHERE a.AcknowledgedAt IS NULL;
END //

DROP PROCEDURE IF EXISTS GetTundishAlarmConfiguration //
CREATE PROCEDURE GetTundishAlarmConfiguration()
BEGIN
  SELECT c.TundishAlarmConfigurationId, c.AlarmCode, c.AlarmName, c.TriggerAfterDays, c.ExpiresAfterDays,
         c.RepeatPopupAfterHours, c.OperatorRequired, c.CommentsEnabled, c.IsActive, c.UpdateTimestamp, c.UpdatedBy
  FROM TundishAlarmConfiguration c
  WHERE c.AlarmCode = 'ReadyForUseExpiration'
  ORDER BY c.TundishAlarmConfigurationId
  LIMIT 1;
END //

-- Writes the ReadyForUseExpiration configuration (created on first use), stamped with the time
-- and the user (Source), and returns it. A NULL value keeps what is stored.
DROP PROCEDURE IF EXISTS UpdateTundishAlarmConfiguration //
CREATE PROCEDURE UpdateTundishAlarmConfiguration(IN TriggerAfterDays INT, IN ExpiresAfterDays INT,
  IN RepeatPopupAfterHours INT, IN OperatorRequired TINYINT(1), IN CommentsEnabled TINYINT(1), IN Source VARCHAR(100))
BEGIN
  IF NOT EXISTS (SELECT 1 FROM TundishAlarmConfiguration c WHERE c.AlarmCode = 'ReadyForUseExpiration') THEN
    INSERT INTO TundishAlarmConfiguration (AlarmCode, AlarmName, TriggerAfterDays, ExpiresAfterDays,
      RepeatPopupAfterHours, OperatorRequired, CommentsEnabled, IsActive, UpdateTimestamp, UpdatedBy)
    VALUES ('ReadyForUseExpiration', 'Tundish ready for use expiration', COALESCE(TriggerAfterDays, 5),
      COALESCE(ExpiresAfterDays, 7), COALESCE(RepeatPopupAfterHours, 24), COALESCE(OperatorRequired, 1),
      COALESCE(CommentsEnabled, 1), 1, UTC_TIMESTAMP(3), Source);
  ELSE
    UPDATE TundishAlarmConfiguration c
    SET c.TriggerAfterDays = COALESCE(TriggerAfterDays, c.TriggerAfterDays),
        c.ExpiresAfterDays = COALESCE(ExpiresAfterDays, c.ExpiresAfterDays),
        c.RepeatPopupAfterHours = COALESCE(RepeatPopupAfterHours, c.RepeatPopupAfterHours),
        c.OperatorRequired = COALESCE(OperatorRequired, c.OperatorRequired),
        c.CommentsEnabled = COALESCE(CommentsEnabled, c.CommentsEnabled),
        c.UpdateTimestamp = UTC_TIMESTAMP(3),
        c.UpdatedBy = Source
    WHERE c.AlarmCode = 'ReadyForUseExpiration';
  END IF;
  CALL GetTundishAlarmConfiguration();
END //

-- Ready-for-use alarms, one per tundish and ready-for-use time: a tundish in service (RootStateId
-- 302) that has been ready for use (vTundish.ReadyForUseSince) for TriggerAfterDays or longer has
-- an active alarm, first due at once. An alarm is active exactly while that holds, so it ends
-- when the tundish is used, changes state, or the configuration is missing or switched off.
DROP PROCEDURE IF EXISTS SyncTundishReadyForUseAlarms //
CREATE PROCEDURE SyncTundishReadyForUseAlarms()
BEGIN
  DECLARE vTriggerDays INT;
  DECLARE vActive TINYINT(1) DEFAULT 0;
  SELECT c.TriggerAfterDays, c.IsActive INTO vTriggerDays, vActive
  FROM TundishAlarmConfiguration c WHERE c.AlarmCode = 'ReadyForUseExpiration'
  ORDER BY c.TundishAlarmConfigurationId LIMIT 1;

  DROP TEMPORARY TABLE IF EXISTS tmpReadyForUse;
  CREATE TEMPORARY TABLE tmpReadyForUse (RootId INT NOT NULL PRIMARY KEY, ReadyForUseSince DATETIME(3) NOT NULL);
  IF vActive = 1 THEN
    INSERT INTO tmpReadyForUse (RootId, ReadyForUseSince)
    SELECT t.RootId, t.ReadyForUseSince
    FROM vTundish t JOIN Root r ON r.RootId = t.RootId
    WHERE r.IsActive = 1 AND r.RootStateId = 302 AND t.ReadyForUseSince IS NOT NULL
      AND t.ReadyForUseSince <= UTC_TIMESTAMP(3) - INTERVAL COALESCE(vTriggerDays, 0) DAY;
  END IF;

  INSERT INTO TundishReadyForUseAlarm (RootId, ReadyForUseSince, NextPopupDueAt, IsActive)
  SELECT q.RootId, q.ReadyForUseSince, UTC_TIMESTAMP(3), 1
  FROM tmpReadyForUse q
  WHERE NOT EXISTS (SELECT 1 FROM TundishReadyForUseAlarm a
                    WHERE a.RootId = q.RootId AND a.ReadyForUseSince = q.ReadyForUseSince);

  UPDATE TundishReadyForUseAlarm a
  LEFT JOIN tmpReadyForUse q ON q.RootId = a.RootId AND q.ReadyForUseSince = a.ReadyForUseSince
  SET a.IsActive = CASE WHEN q.RootId IS NULL THEN 0 ELSE 1 END;

  DROP TEMPORARY TABLE tmpReadyForUse;
END //

-- Acknowledges the listed alarms ([{"RootId":1,"ReadyForUseSince":"2024-01-01T10:00:00"}], the
-- time as Newtonsoft writes it, matched to the second) with the operator (optional), comment, time
-- and user (Source); the popup comes back RepeatPopupAfterHours later (24 without configuration).
DROP PROCEDURE IF EXISTS AcknowledgeTundishReadyForUseAlarms //
CREATE PROCEDURE AcknowledgeTundishReadyForUseAlarms(IN AlarmsJson LONGTEXT, IN OperatorWorkerId INT,
  IN Comments LONGTEXT, IN Source VARCHAR(100))
BEGIN
  DECLARE vRepeatHours INT;
  SELECT c.RepeatPopupAfterHours INTO vRepeatHours
  FROM TundishAlarmConfiguration c WHERE c.AlarmCode = 'ReadyForUseExpiration'
  ORDER BY c.TundishAlarmConfigurationId LIMIT 1;

  UPDATE TundishReadyForUseAlarm a
  JOIN (SELECT j.RootId,
               CAST(REPLACE(REGEXP_SUBSTR(j.Since, '^[0-9]{4}-[0-9]{2}-[0-9]{2}[T ][0-9]{2}:[0-9]{2}:[0-9]{2}(\.[0-9]{1,6})?'),
                            'T', ' ') AS DATETIME(3)) AS Since
        FROM JSON_TABLE(COALESCE(AlarmsJson, '[]'), '$[*]' COLUMNS (
               RootId INT PATH '$.RootId', Since VARCHAR(40) PATH '$.ReadyForUseSince')) j) k
    ON k.RootId = a.RootId AND ABS(TIMESTAMPDIFF(MICROSECOND, a.ReadyForUseSince, k.Since)) < 1000000
  SET a.LastAcknowledgedAt = UTC_TIMESTAMP(3),
      a.LastAcknowledgedByWorkerId = OperatorWorkerId,
      a.LastAcknowledgeComments = COALESCE(Comments, ''),
      a.LastAcknowledgedBy = Source,
      a.NextPopupDueAt = UTC_TIMESTAMP(3) + INTERVAL COALESCE(vRepeatHours, 24) HOUR;
END //

-- The header of a task group change preview: the instance's current group, the new group and
-- whether the change is allowed (the lists of tasks kept, orphaned and created are the caller's
-- own queries).
DROP PROCEDURE IF EXISTS sp_PreviewTaskGroupChange //
CREATE PROCEDURE sp_PreviewTaskGroupChange(IN TaskGroupInstanceId INT, IN NewTaskGroupId INT)
BEGIN
  DECLARE vCurrentId, vRootTypeId, vNewRootTypeId INT;
  DECLARE vCurrentName, vNewName VARCHAR(50);
  DECLARE vNewActive, vValid TINYINT(1);
  DECLARE vMessage VARCHAR(200);
  SELECT tgi.TaskGroupId, tg.TaskGroupName, r.RootTypeId INTO vCurrentId, vCurrentName, vRootTypeId
  FROM TaskGroupInstance tgi
  LEFT JOIN TaskGroup tg ON tg.TaskGroupId = tgi.TaskGroupId
  LEFT JOIN Root r ON r.RootId = tgi.RootId
  WHERE tgi.TaskGroupInstanceId = TaskGroupInstanceId;
  SELECT tg.TaskGroupName, tg.IsActive, tg.RootTypeId INTO vNewName, vNewActive, vNewRootTypeId
  FROM TaskGroup tg WHERE tg.TaskGroupId = NewTaskGroupId;

  SET vMessage = CASE
    WHEN vCurrentId IS NULL THEN CONCAT('Task group instance ', COALESCE(TaskGroupInstanceId, 'NULL'), ' not found')
    WHEN vNewActive IS NULL THEN CONCAT('Task group ', COALESCE(NewTaskGroupId, 'NULL'), ' not found')
    WHEN vCurrentId = NewTaskGroupId THEN 'The instance already belongs to this task group'
    WHEN vNewActive = 0 THEN CONCAT('Task group ', vNewName, ' is not active')
    WHEN vNewRootTypeId IS NOT NULL AND NOT (vNewRootTypeId <=> vRootTypeId)
      THEN CONCAT('Task group ', vNewName, ' is for another root type')
    ELSE NULL END;

  SET vValid = vMessage IS NULL;
  SELECT COALESCE(vCurrentId, 0) AS CurrentTaskGroupId, COALESCE(vCurrentName, '') AS CurrentTaskGroupName,
         COALESCE(NewTaskGroupId, 0) AS NewTaskGroupId, COALESCE(vNewName, '') AS NewTaskGroupName,
         vValid AS IsValid, COALESCE(vMessage, 'OK') AS ValidationMessage;
END //

-- Changes the task group of an instance: tasks whose component type is in the new group's
-- templates stay, the listed ids (TaskIdsToDelete, '4,9') among the instance's other tasks are
-- deleted with their workers, metrics and dress-cache rows, the rest are orphaned (kept on the
-- root, out of the instance), a task is created for each template component type the instance
-- lacks, and the change goes to TaskGroupInstanceChangeLog. Returns one status row.
DROP PROCEDURE IF EXISTS sp_ChangeTaskGroupInstanceType //
CREATE PROCEDURE sp_ChangeTaskGroupInstanceType(IN TaskGroupInstanceId INT, IN NewTaskGroupId INT,
  IN ChangedBy VARCHAR(100), IN Reason VARCHAR(1000), IN TaskIdsToDelete VARCHAR(4000))
BEGIN
  DECLARE vOldId, vRootId, vRootTypeId, vNewRootTypeId INT;
  DECLARE vNewName VARCHAR(50);
  DECLARE vNewActive, vValid TINYINT(1);
  DECLARE vMessage VARCHAR(200);
  DECLARE vKept, vOrphaned, vCreated, vDeleted INT DEFAULT 0;
  DECLARE vNewTaskIds VARCHAR(4000);
  DECLARE vOwnTransaction TINYINT(1) DEFAULT 0;
  DECLARE EXIT HANDLER FOR SQLEXCEPTION
  BEGIN
    IF vOwnTransaction = 1 THEN ROLLBACK; END IF;
    RESIGNAL;
  END;

  SELECT tgi.TaskGroupId, tgi.RootId, r.RootTypeId INTO vOldId, vRootId, vRootTypeId
  FROM TaskGroupInstance tgi LEFT JOIN Root r ON r.RootId = tgi.RootId
  WHERE tgi.TaskGroupInstanceId = TaskGroupInstanceId;
  SELECT tg.TaskGroupName, tg.IsActive, tg.RootTypeId INTO vNewName, vNewActive, vNewRootTypeId
  FROM TaskGroup tg WHERE tg.TaskGroupId = NewTaskGroupId;

  SET vMessage = CASE
    WHEN vOldId IS NULL THEN CONCAT('Task group instance ', COALESCE(TaskGroupInstanceId, 'NULL'), ' not found')
    WHEN vNewActive IS NULL THEN CONCAT('Task group ', COALESCE(NewTaskGroupId, 'NULL'), ' not found')
    WHEN vOldId = NewTaskGroupId THEN 'The instance already belongs to this task group'
    WHEN vNewActive = 0 THEN CONCAT('Task group ', vNewName, ' is not active')
    WHEN vNewRootTypeId IS NOT NULL AND NOT (vNewRootTypeId <=> vRootTypeId)
      THEN CONCAT('Task group ', vNewName, ' is for another root type')
    ELSE NULL END;

  IF vMessage IS NULL THEN
    IF @@in_transaction = 0 THEN
      SET vOwnTransaction = 1;
      START TRANSACTION;
    END IF;

    DROP TEMPORARY TABLE IF EXISTS tmpTaskToDelete;
    CREATE TEMPORARY TABLE tmpTaskToDelete (TaskId INT NOT NULL PRIMARY KEY);
    INSERT IGNORE INTO tmpTaskToDelete (TaskId)
    SELECT t.TaskId FROM Task t
    WHERE t.TaskGroupInstanceId = TaskGroupInstanceId
      AND FIND_IN_SET(t.TaskId, REPLACE(COALESCE(TaskIdsToDelete, ''), ' ', '')) > 0
      AND t.ComponentTypeId NOT IN (SELECT tt.ComponentTypeId FROM TaskTemplate tt WHERE tt.TaskGroupId = NewTaskGroupId);
    SELECT COUNT(*) INTO vDeleted FROM tmpTaskToDelete;
    DELETE tw FROM TaskWorker tw JOIN tmpTaskToDelete d ON d.TaskId = tw.TaskId;
    DELETE tm FROM TaskMetric tm JOIN tmpTaskToDelete d ON d.TaskId = tm.TaskId;
    DELETE dc FROM DressCache dc JOIN tmpTaskToDelete d ON d.TaskId = dc.TaskId;
    DELETE t FROM Task t JOIN tmpTaskToDelete d ON d.TaskId = t.TaskId;

    UPDATE Task t SET t.TaskGroupInstanceId = NULL
    WHERE t.TaskGroupInstanceId = TaskGroupInstanceId
      AND t.ComponentTypeId NOT IN (SELECT tt.ComponentTypeId FROM TaskTemplate tt WHERE tt.TaskGroupId = NewTaskGroupId);
    SET vOrphaned = ROW_COUNT();
    SELECT COUNT(*) INTO vKept FROM Task t WHERE t.TaskGroupInstanceId = TaskGroupInstanceId;

    DROP TEMPORARY TABLE IF EXISTS tmpTaskBefore;
    CREATE TEMPORARY TABLE tmpTaskBefore (TaskId INT NOT NULL PRIMARY KEY);
    INSERT INTO tmpTaskBefore (TaskId) SELECT t.TaskId FROM Task t WHERE t.RootId = vRootId;
    INSERT INTO Task (RootId, ComponentTypeId, TaskGroupInstanceId)
    SELECT DISTINCT vRootId, tt.ComponentTypeId, TaskGroupInstanceId
    FROM TaskTemplate tt
    WHERE tt.TaskGroupId = NewTaskGroupId
      AND tt.ComponentTypeId NOT IN (SELECT t.ComponentTypeId FROM Task t WHERE t.TaskGroupInstanceId = TaskGroupInstanceId);
    SET vCreated = ROW_COUNT();
    SELECT GROUP_CONCAT(t.TaskId ORDER BY t.TaskId SEPARATOR ',') INTO vNewTaskIds
    FROM Task t WHERE t.TaskGroupInstanceId = TaskGroupInstanceId
      AND t.TaskId NOT IN (SELECT b.TaskId FROM tmpTaskBefore b);

    UPDATE TaskGroupInstance tgi SET tgi.TaskGroupId = NewTaskGroupId
    WHERE tgi.TaskGroupInstanceId = TaskGroupInstanceId;

    INSERT INTO TaskGroupInstanceChangeLog (TaskGroupInstanceId, OldTaskGroupId, NewTaskGroupId, ChangedBy,
      Reason, ChangeTimestamp, TasksKept, TasksOrphaned, TasksCreated, TasksDeleted)
    VALUES (TaskGroupInstanceId, vOldId, NewTaskGroupId, ChangedBy, Reason, UTC_TIMESTAMP(3), vKept, vOrphaned,
      vCreated, (SELECT GROUP_CONCAT(d.TaskId ORDER BY d.TaskId SEPARATOR ',') FROM tmpTaskToDelete d));

    IF vDeleted > 0 THEN
      CALL UpdateDressCache(vRootId, NULL);
      CALL UpdateMetricCache(vRootTypeId, vRootId, NULL);
    END IF;
    DROP TEMPORARY TABLE tmpTaskToDelete;
    DROP TEMPORARY TABLE tmpTaskBefore;
    IF vOwnTransaction = 1 THEN COMMIT; END IF;
  END IF;

  SET vValid = vMessage IS NULL;
  SELECT vValid AS Success,
         COALESCE(vMessage, CONCAT('Task group changed to ', vNewName, ': ', vKept, ' kept, ', vOrphaned,
                                   ' orphaned, ', vDeleted, ' deleted, ', vCreated, ' created')) AS Message,
         vKept AS TasksKept, vOrphaned AS TasksOrphaned, vCreated AS TasksCreated, vNewTaskIds AS NewTaskIds;
END //

-- A sequence reassigned to another tundish: its name and casting data (caster, stopper rod and deskull
-- times, car, skull, slag, hold minutes, mandrel, state, heats) goes into the destination sequence
-- (the target tundish's current one) and is cleared on the source; its heats point to the
-- destination; the task group instances (with their tasks) of the source sequence's event move to
-- the destination sequence's event and tundish. The old tundish's caches are rebuilt; the caller
-- refreshes the destination's (UpdateSourceEventForTundish).
DROP PROCEDURE IF EXISTS MoveSequenceData //
CREATE PROCEDURE MoveSequenceData(IN SourceSequenceId INT, IN DestinationSequenceId INT)
BEGIN
  DECLARE vSourceTundish, vDestTundish, vSourceEvent, vDestEvent INT;
  DECLARE vSourceTime DATETIME(3);
  SELECT s.TundishId INTO vSourceTundish FROM Sequence s WHERE s.SequenceId = SourceSequenceId;
  SELECT s.TundishId INTO vDestTundish FROM Sequence s WHERE s.SequenceId = DestinationSequenceId;
  IF vSourceTundish IS NULL OR vDestTundish IS NULL OR SourceSequenceId = DestinationSequenceId THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'MoveSequenceData: source or destination sequence not found';
  END IF;

  UPDATE Sequence d JOIN Sequence s ON s.SequenceId = SourceSequenceId
  SET d.SequenceName = COALESCE(s.SequenceName, d.SequenceName),
      d.CasterCode = COALESCE(s.CasterCode, d.CasterCode),
      d.CasterName = COALESCE(s.CasterName, d.CasterName),
      d.StopperRodOpen = COALESCE(s.StopperRodOpen, d.StopperRodOpen),
      d.StopperRodClose = COALESCE(s.StopperRodClose, d.StopperRodClose),
      d.AimDeskullTime = COALESCE(s.AimDeskullTime, d.AimDeskullTime),
      d.DeskullTime = COALESCE(s.DeskullTime, d.DeskullTime),
      d.TundishCar = COALESCE(s.TundishCar, d.TundishCar),
      d.SkullWeight = COALESCE(s.SkullWeight, d.SkullWeight),
      d.SlagDepth = COALESCE(s.SlagDepth, d.SlagDepth),
      d.HoldMinutes = COALESCE(s.HoldMinutes, d.HoldMinutes),
      d.MandrelUsed = COALESCE(s.MandrelUsed, d.MandrelUsed),
      d.SequenceStateId = s.SequenceStateId,
      d.FirstHeatId = COALESCE(s.FirstHeatId, d.FirstHeatId),
      d.LastHeatId = COALESCE(s.LastHeatId, d.LastHeatId),
      d.Heats = COALESCE(s.Heats, d.Heats)
  WHERE d.SequenceId = DestinationSequenceId;

  UPDATE Sequence s
  SET s.SequenceName = NULL, s.StopperRodOpen = NULL, s.StopperRodClose = NULL, s.AimDeskullTime = NULL, s.DeskullTime = NULL,
      s.TundishCar = NULL, s.SkullWeight = NULL, s.SlagDepth = NULL, s.HoldMinutes = NULL, s.MandrelUsed = NULL,
      s.FirstHeatId = NULL, s.LastHeatId = NULL, s.Heats = NULL
  WHERE s.SequenceId = SourceSequenceId;

  UPDATE Heat h SET h.SequenceId = DestinationSequenceId WHERE h.SequenceId = SourceSequenceId;

  SELECT se.SourceEventId, se.Timestamp INTO vSourceEvent, vSourceTime FROM SourceEvent se
  WHERE se.RootId = vSourceTundish AND se.Identifier = SourceSequenceId
  ORDER BY se.Timestamp DESC LIMIT 1;
  IF vSourceEvent IS NOT NULL THEN
    SELECT se.SourceEventId INTO vDestEvent FROM SourceEvent se
    WHERE se.RootId = vDestTundish AND se.Identifier = DestinationSequenceId
    ORDER BY se.Timestamp DESC LIMIT 1;
    IF vDestEvent IS NULL THEN
      INSERT INTO SourceEvent (RootId, Timestamp, Identifier) VALUES (vDestTundish, vSourceTime, DestinationSequenceId);
      SET vDestEvent = LAST_INSERT_ID();
    END IF;
    UPDATE Task t JOIN TaskGroupInstance tgi ON tgi.TaskGroupInstanceId = t.TaskGroupInstanceId
    SET t.RootId = vDestTundish
    WHERE tgi.SourceEventId = vSourceEvent;
    UPDATE TaskGroupInstance tgi SET tgi.SourceEventId = vDestEvent, tgi.RootId = vDestTundish
    WHERE tgi.SourceEventId = vSourceEvent;
  END IF;

  CALL UpdateSequenceHeats(DestinationSequenceId);
  CALL UpdateDressCache(vSourceTundish, NULL);
  CALL UpdateMetricCache(3, vSourceTundish, NULL);
END //

-- The V1 logs newer than Start, as three result sets in the order FeedFromV1 and XMLReader read them: root status
-- entries, task group instances, tasks. Oldest first.
DROP PROCEDURE IF EXISTS GetTransactionsFromV1 //
CREATE PROCEDURE GetTransactionsFromV1(IN Start DATETIME(3))
BEGIN
  SELECT l.LogId, l.Timestamp, l.Heat, l.Root, l.Location, l.State, l.StateComments, l.NeedsAttention,
         l.SupervisorInstructions, l.OperatorComments, l.AttentionComments, l.LadleOpenTime, l.LadleCloseTime,
         l.FreeOpen
  FROM V1RootLog l WHERE l.Timestamp > COALESCE(Start, '1900-01-01') ORDER BY l.Timestamp, l.LogId;
  SELECT l.LogId, l.Timestamp, l.TaskGroup, l.Root, l.HeatName, l.Description, l.SourceEventId
  FROM V1TaskGroupLog l WHERE l.Timestamp > COALESCE(Start, '1900-01-01') ORDER BY l.Timestamp, l.LogId;
  SELECT l.LogId, l.Timestamp, l.StartTime, l.Comments, l.PerformedBy, l.Name, l.ComponentType, l.TaskName,
         l.TaskGroupLogId
  FROM V1TaskLog l WHERE l.Timestamp > COALESCE(Start, '1900-01-01') ORDER BY l.Timestamp, l.LogId;
END //

DELIMITER ;
