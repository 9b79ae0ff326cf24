-- Views, one per v* model of the REF API (plus SYTENEX.vLadleCampaigns), computed from the tables. Their column
-- types are those the models read: a model reads int with Field<int>, so counts and ids that MariaDB would
-- type BIGINT go through AsInt, flags through AsBit (BIT(1): a TINYINT(1) result comes back as TINYINT(4)
-- when a plan runs the view through a temporary table, and would reach the programs as tinyint, not bit).
-- JSON columns are built with JSON_OBJECT / JSON_ARRAYAGG, keys spelled like the columns, dates as
-- yyyy-MM-ddTHH:mm:ss.fff.
-- Terms used below: a task is "performed" when its PerformTime is set; the performed tasks of one root and
-- component type follow each other, each one's campaign lasting until the next one (its remove time);
-- the newest is the component's current task, and its part the installed part. A tundish's current
-- sequence is the one of its newest SourceEvent (Identifier = SequenceId).

DELIMITER //

CREATE FUNCTION AsInt(v BIGINT) RETURNS INT DETERMINISTIC RETURN v //
CREATE FUNCTION AsBit(v BIGINT) RETURNS BIT(1) DETERMINISTIC RETURN v <> 0 //
CREATE FUNCTION JsonDate(d DATETIME(3)) RETURNS VARCHAR(23) DETERMINISTIC
  RETURN LEFT(DATE_FORMAT(d, '%Y-%m-%dT%H:%i:%s.%f'), 23) //

-- Worker list of a task: JSON, and the ids as a comma list.
CREATE FUNCTION TaskWorkersJson(pTaskId INT) RETURNS LONGTEXT READS SQL DATA
  RETURN (SELECT JSON_ARRAYAGG(JSON_OBJECT('WorkerId', tw.WorkerId, 'WorkerName', w.WorkerName) ORDER BY tw.WorkerId)
          FROM TaskWorker tw LEFT JOIN Worker w ON w.WorkerId = tw.WorkerId WHERE tw.TaskId = pTaskId) //
CREATE FUNCTION TaskWorkerIds(pTaskId INT) RETURNS LONGTEXT READS SQL DATA
  RETURN (SELECT GROUP_CONCAT(tw.WorkerId ORDER BY tw.WorkerId SEPARATOR ',') FROM TaskWorker tw WHERE tw.TaskId = pTaskId) //

CREATE FUNCTION PartJson(pPartId INT) RETURNS LONGTEXT READS SQL DATA
  RETURN (SELECT JSON_OBJECT('PartId', p.PartId, 'PartName', p.PartName, 'Description', p.Description, 'SKU', p.SKU,
                             'Unit', p.Unit, 'VendorId', p.VendorId, 'VendorName', v.VendorName,
                             'PartStateId', p.PartStateId, 'PartLifeStateId', p.PartLifeStateId)
          FROM Part p LEFT JOIN Vendor v ON v.VendorId = p.VendorId WHERE p.PartId = pPartId) //

-- The metrics a task records (TaskMetric).
CREATE FUNCTION TaskMetricsJson(pTaskId INT) RETURNS LONGTEXT READS SQL DATA
  RETURN (SELECT JSON_ARRAYAGG(JSON_OBJECT('MetricTypeId', tm.MetricTypeId, 'MetricTypeName', mt.MetricTypeName, 'Value', tm.Value)
                               ORDER BY tm.MetricTypeId)
          FROM TaskMetric tm LEFT JOIN MetricType mt ON mt.MetricTypeId = tm.MetricTypeId WHERE tm.TaskId = pTaskId) //

-- End of the campaign a performed task starts: the next performed task of the same root and component type.
CREATE FUNCTION CampaignEnd(pTaskId INT) RETURNS DATETIME(3) READS SQL DATA
  RETURN (SELECT MIN(n.PerformTime) FROM Task t JOIN Task n
            ON n.RootId = t.RootId AND n.ComponentTypeId = t.ComponentTypeId AND n.PerformTime IS NOT NULL
           AND (n.PerformTime > t.PerformTime OR (n.PerformTime = t.PerformTime AND n.TaskId > t.TaskId))
          WHERE t.TaskId = pTaskId) //
CREATE FUNCTION CampaignEndTaskId(pTaskId INT) RETURNS INT READS SQL DATA
  RETURN (SELECT n.TaskId FROM Task t JOIN Task n
            ON n.RootId = t.RootId AND n.ComponentTypeId = t.ComponentTypeId AND n.PerformTime IS NOT NULL
           AND (n.PerformTime > t.PerformTime OR (n.PerformTime = t.PerformTime AND n.TaskId > t.TaskId))
          WHERE t.TaskId = pTaskId ORDER BY n.PerformTime, n.TaskId LIMIT 1) //

-- Metrics of the campaign a performed task starts: per metric type of the root's type that is relevant to the
-- component type, the MetricCache values of the root's source events from the install up to the removal.
CREATE FUNCTION CampaignMetricsJson(pTaskId INT) RETURNS LONGTEXT READS SQL DATA
BEGIN
  DECLARE vRootId, vComponentTypeId, vRootTypeId INT;
  DECLARE vStart, vEnd DATETIME(3);
  SELECT t.RootId, t.ComponentTypeId, r.RootTypeId, t.PerformTime INTO vRootId, vComponentTypeId, vRootTypeId, vStart
    FROM Task t JOIN Root r ON r.RootId = t.RootId WHERE t.TaskId = pTaskId;
  IF vStart IS NULL THEN RETURN NULL; END IF;
  SET vEnd = CampaignEnd(pTaskId);
  RETURN (SELECT JSON_ARRAYAGG(JSON_OBJECT('MetricTypeId', m.MetricTypeId, 'MetricTypeName', m.MetricTypeName,
                                           'Value', m.Value, 'Limit1', m.Limit1, 'Limit2', m.Limit2) ORDER BY m.MetricTypeId)
          FROM (SELECT mt.MetricTypeId, mt.MetricTypeName, mtl.Limit1, mtl.Limit2,
                       CASE WHEN mt.CalculationCode = 'A' THEN SUM(mc.CalcSum) / NULLIF(SUM(mc.CalcCount), 0)
                            ELSE COALESCE(SUM(mc.Value), 0) END AS Value
                FROM MetricType mt
                LEFT JOIN MetricTypeLimit mtl ON mtl.MetricTypeId = mt.MetricTypeId AND mtl.ComponentTypeId = vComponentTypeId
                LEFT JOIN (MetricCache mc JOIN SourceEvent se ON se.SourceEventId = mc.SourceEventId)
                       ON mc.MetricTypeId = mt.MetricTypeId AND se.RootId = vRootId
                      AND se.Timestamp >= vStart AND (vEnd IS NULL OR se.Timestamp < vEnd)
                WHERE mt.RootTypeId = vRootTypeId
                  AND COALESCE(mtl.IsRelevant, 1) = 1
                GROUP BY mt.MetricTypeId, mt.MetricTypeName, mt.CalculationCode, mtl.Limit1, mtl.Limit2) m);
END //

-- The newest performed task of a root and component type (optionally only those with a part).
CREATE FUNCTION CurrentTaskId(pRootId INT, pComponentTypeId INT) RETURNS INT READS SQL DATA
  RETURN (SELECT t.TaskId FROM Task t WHERE t.RootId = pRootId AND t.ComponentTypeId = pComponentTypeId
            AND t.PerformTime IS NOT NULL ORDER BY t.PerformTime DESC, t.TaskId DESC LIMIT 1) //
CREATE FUNCTION CurrentPartId(pRootId INT, pComponentTypeId INT) RETURNS INT READS SQL DATA
  RETURN (SELECT t.PartId FROM Task t WHERE t.RootId = pRootId AND t.ComponentTypeId = pComponentTypeId
            AND t.PerformTime IS NOT NULL AND t.PartId IS NOT NULL ORDER BY t.PerformTime DESC, t.TaskId DESC LIMIT 1) //

CREATE FUNCTION TaskJson(pTaskId INT) RETURNS LONGTEXT READS SQL DATA
  RETURN (SELECT JSON_OBJECT('TaskId', t.TaskId, 'RootId', t.RootId, 'ComponentTypeId', t.ComponentTypeId,
                             'ComponentTypeName', ct.ComponentTypeName, 'TaskGroupInstanceId', t.TaskGroupInstanceId,
                             'PerformTime', JsonDate(t.PerformTime), 'PartId', t.PartId, 'PartName', p.PartName,
                             'Quantity', t.Quantity, 'Comments', t.Comments, 'RemoveComments', t.RemoveComments,
                             'Workers', JSON_EXTRACT(TaskWorkersJson(t.TaskId), '$'),
                             'Metrics', JSON_EXTRACT(TaskMetricsJson(t.TaskId), '$'))
          FROM Task t LEFT JOIN ComponentType ct ON ct.ComponentTypeId = t.ComponentTypeId
          LEFT JOIN Part p ON p.PartId = t.PartId WHERE t.TaskId = pTaskId) //

-- The components of a root: every component type of its root type with the current task, part and campaign.
CREATE FUNCTION RootComponentsJson(pRootId INT) RETURNS LONGTEXT READS SQL DATA
  RETURN (SELECT JSON_ARRAYAGG(JSON_OBJECT(
                   'ComponentTypeId', c.ComponentTypeId, 'ComponentTypeName', c.ComponentTypeName,
                   'IsRepair', JSON_EXTRACT(IF(c.IsRepair, 'true', 'false'), '$'),
                   'IsTracked', JSON_EXTRACT(IF(c.IsTracked, 'true', 'false'), '$'),
                   'TaskId', t.TaskId, 'InstallTime', JsonDate(t.PerformTime),
                   'PartId', p.PartId, 'PartName', p.PartName, 'VendorName', v.VendorName,
                   'Metrics', JSON_EXTRACT(CampaignMetricsJson(c.TaskId), '$'),
                   'LastTask', JSON_EXTRACT(TaskJson(c.TaskId), '$')) ORDER BY c.SortOrder, c.ComponentTypeId)
          FROM (SELECT ct.*, CurrentTaskId(r.RootId, ct.ComponentTypeId) AS TaskId
                FROM Root r JOIN ComponentType ct ON ct.RootTypeId = r.RootTypeId WHERE r.RootId = pRootId) c
          LEFT JOIN Task t ON t.TaskId = c.TaskId
          LEFT JOIN Part p ON p.PartId = t.PartId
          LEFT JOIN Vendor v ON v.VendorId = p.VendorId) //

-- A ladle's components at a moment (the heat's tap): the task each component type had at that time.
CREATE FUNCTION ComponentsAtJson(pRootId INT, pAt DATETIME(3)) RETURNS LONGTEXT READS SQL DATA
  RETURN (SELECT JSON_ARRAYAGG(JSON_OBJECT('ComponentTypeId', c.ComponentTypeId, 'ComponentTypeName', c.ComponentTypeName,
                   'TaskId', t.TaskId, 'InstallTime', JsonDate(t.PerformTime), 'PartId', p.PartId, 'PartName', p.PartName,
                   'VendorName', v.VendorName) ORDER BY c.SortOrder, c.ComponentTypeId)
          FROM (SELECT ct.*, (SELECT t2.TaskId FROM Task t2 WHERE t2.RootId = r.RootId AND t2.ComponentTypeId = ct.ComponentTypeId
                                AND t2.PerformTime <= pAt ORDER BY t2.PerformTime DESC, t2.TaskId DESC LIMIT 1) AS TaskId
                FROM Root r JOIN ComponentType ct ON ct.RootTypeId = r.RootTypeId WHERE r.RootId = pRootId) c
          JOIN Task t ON t.TaskId = c.TaskId
          LEFT JOIN Part p ON p.PartId = t.PartId
          LEFT JOIN Vendor v ON v.VendorId = p.VendorId) //

-- The newest refurbishment of a tundish's permanent lining (the order GetPermanentLiningRefurbishment uses).
CREATE FUNCTION LastPLRefurbishmentId(pTundishId INT) RETURNS INT READS SQL DATA
  RETURN (SELECT PLRefurbishmentId FROM PLRefurbishment WHERE TundishId = pTundishId
          ORDER BY CASE WHEN LiningInstalledDate IS NULL THEN 0 ELSE 1 END, RefurbishRequiredDate DESC, PLRefurbishmentId DESC
          LIMIT 1) //

DELIMITER ;

-- The sequences of the tundishes in the order of their source events: Recency 1 is the current one.
CREATE VIEW vTundishSequence AS
SELECT se.RootId AS TundishId, se.Identifier AS SequenceId, se.SourceEventId, se.Timestamp,
       ROW_NUMBER() OVER (PARTITION BY se.RootId ORDER BY se.Timestamp DESC, se.SourceEventId DESC) AS Recency,
       LAG(s.DeskullTime) OVER (PARTITION BY se.RootId ORDER BY se.Timestamp, se.SourceEventId) AS PreviousDeskullTime
FROM SourceEvent se
JOIN Root r ON r.RootId = se.RootId AND r.RootTypeId = 3
LEFT JOIN Sequence s ON s.SequenceId = se.Identifier;

-- The state of the tundish side of a location (LocationStateEnum): 3 in use (a root stands there), 2 reserved
-- (the tundish car of a tundish's current sequence, the tundish not on it yet), 1 available.
CREATE VIEW vTundishState AS
SELECT r.RootId, ts.SequenceId, ts.SourceEventId, ts.PreviousDeskullTime,
       (SELECT MAX(p.StopperRodClose) FROM vTundishSequence tp JOIN Sequence p ON p.SequenceId = tp.SequenceId
         WHERE tp.TundishId = r.RootId AND p.StopperRodClose IS NOT NULL AND p.DeskullTime IS NULL
           AND NOT EXISTS (SELECT 1 FROM vTundishSequence tl JOIN Sequence l ON l.SequenceId = tl.SequenceId
                            WHERE tl.TundishId = r.RootId AND tl.Recency < tp.Recency AND l.StopperRodOpen IS NOT NULL)
       ) AS TundishFinalSince,
       CASE WHEN r.RootStateId = 302 AND s.StopperRodOpen IS NULL THEN
         (SELECT MAX(t.PerformTime) FROM TaskGroupInstance tgi JOIN Task t ON t.TaskGroupInstanceId = tgi.TaskGroupInstanceId
           WHERE tgi.SourceEventId = ts.SourceEventId) END AS ReadyForUseSince
FROM Root r
LEFT JOIN vTundishSequence ts ON ts.TundishId = r.RootId AND ts.Recency = 1
LEFT JOIN Sequence s ON s.SequenceId = ts.SequenceId
WHERE r.RootTypeId = 3;

CREATE VIEW vRootEvent AS
SELECT re.RootId, re.RootEventId, re.RootEventTypeId, ret.RootEventTypeName, re.LocationId, l.LocationName,
       re.Timestamp, re.Description, re.Comments
FROM RootEvent re
LEFT JOIN RootEventType ret ON ret.RootEventTypeId = re.RootEventTypeId
LEFT JOIN Location l ON l.LocationId = re.LocationId;

CREATE VIEW vShortTaskGroupInstance AS
SELECT tgi.TaskGroupInstanceId, tgi.RootId, tgi.CreationTimestamp, tgi.TaskGroupId
FROM TaskGroupInstance tgi;

CREATE VIEW vTaskGroup AS
SELECT tg.TaskGroupId, tg.TaskGroupName, tg.RootTypeId, tg.IsActive,
       (SELECT JSON_ARRAYAGG(JSON_OBJECT('TaskTemplateId', tt.TaskTemplateId, 'TaskTemplateName', tt.TaskTemplateName,
                 'TaskGroupId', tt.TaskGroupId, 'ComponentTypeId', tt.ComponentTypeId, 'ComponentTypeName', ct.ComponentTypeName,
                 'Instructions', tt.Instructions,
                 'IsQuantityRequired', JSON_EXTRACT(IF(tt.IsQuantityRequired, 'true', 'false'), '$'))
                 ORDER BY ct.SortOrder, tt.TaskTemplateId)
        FROM TaskTemplate tt LEFT JOIN ComponentType ct ON ct.ComponentTypeId = tt.ComponentTypeId
        WHERE tt.TaskGroupId = tg.TaskGroupId) AS Template
FROM TaskGroup tg;

CREATE VIEW vTask AS
SELECT t.TaskId, t.RootId, t.ComponentTypeId, t.TaskGroupInstanceId, t.PerformTime, t.PartId, t.Comments, t.Quantity,
       t.RemoveComments, ct.IsRepair, PartJson(t.PartId) AS Part,
       (SELECT JSON_OBJECT('TaskGroupInstanceId', tgi.TaskGroupInstanceId, 'TaskGroupId', tgi.TaskGroupId,
                           'TaskGroupName', tg.TaskGroupName, 'RootId', tgi.RootId, 'SourceEventId', tgi.SourceEventId,
                           'LocationId', tgi.LocationId, 'CreationTimestamp', JsonDate(tgi.CreationTimestamp))
        FROM TaskGroupInstance tgi LEFT JOIN TaskGroup tg ON tg.TaskGroupId = tgi.TaskGroupId
        WHERE tgi.TaskGroupInstanceId = t.TaskGroupInstanceId) AS TaskGroupInstance,
       TaskWorkersJson(t.TaskId) AS Workers
FROM Task t
LEFT JOIN ComponentType ct ON ct.ComponentTypeId = t.ComponentTypeId;

-- One row per task of a TGI (one row with no task for a TGI without tasks). A task is an orphan when the TGI's
-- task group has no template for its component type.
CREATE VIEW vTGIWithMetrics AS
SELECT tgi.TaskGroupInstanceId, t.TaskId, tgi.RootId, t.ComponentTypeId, t.PartId, t.PerformTime, ct.ComponentTypeName,
       ct.IsRepair,
       AsBit(CASE WHEN t.TaskId IS NULL THEN NULL
                  ELSE NOT EXISTS (SELECT 1 FROM TaskTemplate tt WHERE tt.TaskGroupId = tgi.TaskGroupId
                                                                   AND tt.ComponentTypeId = t.ComponentTypeId) END) AS IsOrphan,
       se.Timestamp, TaskMetricsJson(t.TaskId) AS Metrics, TaskWorkersJson(t.TaskId) AS Workers, PartJson(t.PartId) AS Part
FROM TaskGroupInstance tgi
LEFT JOIN Task t ON t.TaskGroupInstanceId = tgi.TaskGroupInstanceId
LEFT JOIN ComponentType ct ON ct.ComponentTypeId = t.ComponentTypeId
LEFT JOIN SourceEvent se ON se.SourceEventId = tgi.SourceEventId;

-- One row per TGI; TaskId is its newest task (getTasks orders by it).
CREATE VIEW vTaskGroupInstance AS
SELECT tgi.TaskGroupInstanceId, tgi.RootId, tgi.CreationTimestamp, tgi.TaskGroupId,
       (SELECT JSON_ARRAYAGG(JSON_EXTRACT(TaskJson(t.TaskId), '$') ORDER BY t.TaskId)
        FROM Task t WHERE t.TaskGroupInstanceId = tgi.TaskGroupInstanceId) AS Tasks,
       (SELECT MAX(t.TaskId) FROM Task t WHERE t.TaskGroupInstanceId = tgi.TaskGroupInstanceId) AS TaskId
FROM TaskGroupInstance tgi;

-- Per TGI, one row per template of its task group, with the part installed now on the TGI's root.
CREATE VIEW vPreviewOfChangeAllForTGI AS
SELECT tgi.TaskGroupInstanceId, tgi.TaskGroupId, tg.TaskGroupName, tt.TaskTemplateName, tt.ComponentTypeId,
       tt.Instructions, p.PartId, p.PartName, v.VendorName
FROM TaskGroupInstance tgi
JOIN TaskGroup tg ON tg.TaskGroupId = tgi.TaskGroupId
JOIN TaskTemplate tt ON tt.TaskGroupId = tgi.TaskGroupId
LEFT JOIN Part p ON p.PartId = CurrentPartId(tgi.RootId, tt.ComponentTypeId)
LEFT JOIN Vendor v ON v.VendorId = p.VendorId;

CREATE VIEW vLadleWOComponents AS
SELECT r.RootId, r.RootName, r.RootTypeId, r.IsActive, r.LocationId, r.RootStateId, r.StateComments, r.NeedsAttention,
       r.AttentionComments, r.SupervisorInstructions, r.WorkerComments,
       AsInt(ls.SlideGateLeftOpenForPreheat) AS SlideGateLeftOpenForPreheat
FROM Root r
LEFT JOIN LadleStatus ls ON ls.LadleId = r.RootId
WHERE r.RootTypeId = 2;

CREATE VIEW vLadle AS
SELECT l.*, RootComponentsJson(l.RootId) AS Components
FROM vLadleWOComponents l;

-- One row per ladle location: the ladle standing there and the heat it holds (tapped, not finished), or the
-- heat held for the location (TemporaryHeatId).
CREATE VIEW vLadleLocation AS
SELECT x.LocationId, x.RootTypeId, x.LocationName, x.IsActive, x.LocationTypeId, x.SortOrder, x.RootId,
       h.HeatId, h.HeatName,
       AsInt(CASE WHEN x.RootId IS NOT NULL THEN 3 WHEN x.TemporaryHeatId IS NOT NULL THEN 2 ELSE 1 END) AS LocationStateId
FROM (SELECT l.*,
             (SELECT MIN(r.RootId) FROM Root r WHERE r.LocationId = l.LocationId AND r.RootTypeId = 2 AND r.IsActive = 1) AS RootId
      FROM Location l WHERE l.RootTypeId = 2) x
LEFT JOIN Heat h ON h.HeatId = COALESCE(
        (SELECT h2.HeatId FROM Heat h2 WHERE h2.LadleId = x.RootId AND h2.TapStartTime IS NOT NULL
            AND h2.FinishedTime IS NULL AND h2.IsDumped = 0 ORDER BY h2.TapStartTime DESC, h2.HeatId DESC LIMIT 1),
        x.TemporaryHeatId);

-- One row per campaign (performed task) of a ladle component.
CREATE VIEW vLadleCampaign AS
SELECT c.RootId, c.TaskId, r.RootName, c.ComponentTypeId, ct.ComponentTypeName, p.PartName, v.VendorName,
       c.TaskGroupInstanceId, c.InstallTime, TaskWorkerIds(c.TaskId) AS InstallWorkerId, c.RemoveTime,
       TaskWorkerIds(c.RemoveTaskId) AS RemoveWorkerId,
       (SELECT ret.RootEventTypeName FROM RootEvent re JOIN RootEventType ret ON ret.RootEventTypeId = re.RootEventTypeId
         WHERE re.RootId = c.RootId AND re.Timestamp >= c.InstallTime AND (c.RemoveTime IS NULL OR re.Timestamp < c.RemoveTime)
         ORDER BY re.Timestamp DESC, re.RootEventId DESC LIMIT 1) AS LastEvent,
       CampaignMetricsJson(c.TaskId) AS Metrics, TaskWorkersJson(c.TaskId) AS Workers
FROM (SELECT t.TaskId, t.RootId, t.ComponentTypeId, t.PartId, t.TaskGroupInstanceId, t.PerformTime AS InstallTime,
             CampaignEnd(t.TaskId) AS RemoveTime, CampaignEndTaskId(t.TaskId) AS RemoveTaskId
      FROM Task t WHERE t.PerformTime IS NOT NULL) c
JOIN Root r ON r.RootId = c.RootId AND r.RootTypeId = 2
LEFT JOIN ComponentType ct ON ct.ComponentTypeId = c.ComponentTypeId
LEFT JOIN Part p ON p.PartId = c.PartId
LEFT JOIN Vendor v ON v.VendorId = p.VendorId;

CREATE VIEW vTundishCampaign AS
SELECT c.RootId, c.TaskId, r.RootName, c.ComponentTypeId, ct.ComponentTypeName, p.PartName, v.VendorName,
       c.InstallTime, TaskWorkerIds(c.TaskId) AS InstallWorkerId, c.RemoveTime,
       TaskWorkerIds(c.RemoveTaskId) AS RemoveWorkerId,
       (SELECT ret.RootEventTypeName FROM RootEvent re JOIN RootEventType ret ON ret.RootEventTypeId = re.RootEventTypeId
         WHERE re.RootId = c.RootId AND re.Timestamp >= c.InstallTime AND (c.RemoveTime IS NULL OR re.Timestamp < c.RemoveTime)
         ORDER BY re.Timestamp DESC, re.RootEventId DESC LIMIT 1) AS LastEvent,
       CampaignMetricsJson(c.TaskId) AS Metrics, TaskWorkersJson(c.TaskId) AS Workers
FROM (SELECT t.TaskId, t.RootId, t.ComponentTypeId, t.PartId, t.PerformTime AS InstallTime,
             CampaignEnd(t.TaskId) AS RemoveTime, CampaignEndTaskId(t.TaskId) AS RemoveTaskId
      FROM Task t WHERE t.PerformTime IS NOT NULL) c
JOIN Root r ON r.RootId = c.RootId AND r.RootTypeId = 3
LEFT JOIN ComponentType ct ON ct.ComponentTypeId = c.ComponentTypeId
LEFT JOIN Part p ON p.PartId = c.PartId
LEFT JOIN Vendor v ON v.VendorId = p.VendorId;

-- The heat currently on each furnace: the newest EAF start per EAFName.
CREATE VIEW vEAFStatus AS
SELECT x.EAFName, x.EAFStartTime, x.HeatName, x.HeatId
FROM (SELECT h.EAFName, h.EAFStartTime, h.HeatName, h.HeatId,
             ROW_NUMBER() OVER (PARTITION BY h.EAFName ORDER BY h.EAFStartTime DESC, h.HeatId DESC) AS Recency
      FROM Heat h WHERE h.EAFName IS NOT NULL AND h.EAFStartTime IS NOT NULL) x
WHERE x.Recency = 1;

-- The place of a heat in its sequence. A view of its own, so that vHeat hands PositionInSequence on as a bigint
-- column of a table (the SQL Server stand-in reads a computed bigint whose values fit as int).
CREATE VIEW vHeatPosition AS
SELECT h.HeatId, ROW_NUMBER() OVER (PARTITION BY h.SequenceId ORDER BY h.HeatInSequence, h.TapStartTime, h.HeatId)
         AS PositionInSequence
FROM Heat h
WHERE h.SequenceId IS NOT NULL;

CREATE VIEW vHeat AS
SELECT h.HeatId, h.HeatName, h.EAFName, h.EAFStartTime, h.TapStartTime, h.LadleOpenTime, h.LadleCloseTime, h.FinishedTime,
       h.StirMinutes1, h.StirMinutes2, h.StirMinutes, h.LanceMinutes, h.ArcMinutes, h.TapTemperature, h.HoldMinutes,
       h.LMFName, h.CasterCode, h.CasterName, h.SortOrder, h.HeatInSequence, h.SequenceId, h.LadleId, s.TundishId,
       h.StirPerformanceId, h.LadleOpenTypeId, h.ServiceLocationId, h.HeatStateId, h.IsDumped, h.ReladledToHeatId,
       h.ReladledFromHeatId, rt.HeatName AS ReladledToHeatName, rf.HeatName AS ReladledFromHeatName,
       (SELECT JSON_ARRAYAGG(JSON_OBJECT('WorkerId', hw.WorkerId, 'WorkerName', w.WorkerName) ORDER BY hw.WorkerId)
        FROM HeatWorker hw LEFT JOIN Worker w ON w.WorkerId = hw.WorkerId WHERE hw.HeatId = h.HeatId) AS Workers,
       CASE WHEN h.LadleId IS NOT NULL
            THEN ComponentsAtJson(h.LadleId, COALESCE(h.TapStartTime, h.EAFStartTime, UTC_TIMESTAMP(3))) END AS Components,
       hp.PositionInSequence, h.Hidden
FROM Heat h
LEFT JOIN vHeatPosition hp ON hp.HeatId = h.HeatId
LEFT JOIN Sequence s ON s.SequenceId = h.SequenceId
LEFT JOIN Heat rt ON rt.HeatId = h.ReladledToHeatId
LEFT JOIN Heat rf ON rf.HeatId = h.ReladledFromHeatId;

DELIMITER //
CREATE FUNCTION LocationStateName(pLocationStateId INT) RETURNS VARCHAR(50) DETERMINISTIC
  RETURN CASE pLocationStateId WHEN 1 THEN 'Available' WHEN 2 THEN 'Reserved' WHEN 3 THEN 'InUse' END //
-- The root a part is installed on now: the part is on the current task of that root's component type.
CREATE FUNCTION PartRootTaskId(pPartId INT) RETURNS INT READS SQL DATA
  RETURN (SELECT t.TaskId FROM Task t WHERE t.PartId = pPartId AND t.PerformTime IS NOT NULL
            AND t.TaskId = CurrentTaskId(t.RootId, t.ComponentTypeId) ORDER BY t.PerformTime DESC, t.TaskId DESC LIMIT 1) //
CREATE FUNCTION LastPartRefurbishmentId(pPartId INT) RETURNS INT READS SQL DATA
  RETURN (SELECT PartRefurbishmentId FROM PartRefurbishment WHERE PartId = pPartId
          ORDER BY RefurbishRequiredDate DESC, PartRefurbishmentId DESC LIMIT 1) //
-- Minutes from the previous sequence's deskull to the dry-vibe task done for this sequence.
CREATE FUNCTION DeskullToDryVibeMinutes(pSourceEventId INT, pPreviousDeskullTime DATETIME(3)) RETURNS INT READS SQL DATA
  RETURN (SELECT TIMESTAMPDIFF(MINUTE, pPreviousDeskullTime, MIN(t.PerformTime))
          FROM TaskGroupInstance tgi JOIN Task t ON t.TaskGroupInstanceId = tgi.TaskGroupInstanceId
          JOIN ComponentType ct ON ct.ComponentTypeId = t.ComponentTypeId
          WHERE tgi.SourceEventId = pSourceEventId AND t.PerformTime IS NOT NULL
            AND REPLACE(ct.ComponentTypeName, ' ', '') LIKE '%DryVibe%') //
DELIMITER ;

CREATE VIEW vSequence AS
SELECT s.SequenceId, s.SequenceName, s.CasterCode, s.CasterName, s.TundishId, s.StopperRodOpen, s.StopperRodClose,
       s.DeskullTime, s.HoldMinutes, s.TundishCar, s.SkullWeight, s.SlagDepth, s.MandrelUsed, s.Heats, s.SequenceStateId,
       s.FirstHeatId, s.LastHeatId, s.AimDeskullTime, fh.HeatName AS FirstHeatName, lh.HeatName AS LastHeatName,
       (SELECT MAX(tgi.TaskGroupInstanceId) FROM TaskGroupInstance tgi WHERE tgi.SourceEventId = ts.SourceEventId)
         AS TaskGroupInstanceId,
       ComponentsAtJson(s.TundishId, COALESCE(s.StopperRodOpen, ts.Timestamp, UTC_TIMESTAMP(3))) AS Components,
       ts.PreviousDeskullTime, DeskullToDryVibeMinutes(ts.SourceEventId, ts.PreviousDeskullTime) AS FromDeskullTimeToDryVibe,
       s.UnusedTime
FROM Sequence s
LEFT JOIN vTundishSequence ts ON ts.SequenceId = s.SequenceId AND ts.TundishId = s.TundishId
LEFT JOIN Heat fh ON fh.HeatId = s.FirstHeatId
LEFT JOIN Heat lh ON lh.HeatId = s.LastHeatId;

CREATE VIEW vSequenceV2 AS
SELECT s.SequenceId, s.CasterCode, s.FirstHeatId, s.LastHeatId, s.SequenceName, s.TundishId, s.StopperRodOpen,
       s.StopperRodClose, s.AimDeskullTime, s.DeskullTime, s.TundishCar, s.SkullWeight, s.SlagDepth, s.Heats,
       s.SequenceStateId, fh.HeatName AS FirstHeatName, lh.HeatName AS LastHeatName, s.HoldMinutes, s.CasterName,
       s.MandrelUsed,
       (SELECT MAX(tgi.TaskGroupInstanceId) FROM TaskGroupInstance tgi WHERE tgi.SourceEventId = se.SourceEventId)
         AS TaskGroupInstanceId,
       (SELECT JSON_ARRAYAGG(JSON_EXTRACT(TaskJson(t.TaskId), '$') ORDER BY t.TaskId)
        FROM TaskGroupInstance tgi JOIN Task t ON t.TaskGroupInstanceId = tgi.TaskGroupInstanceId
        WHERE tgi.SourceEventId = se.SourceEventId) AS Tasks
FROM Sequence s
LEFT JOIN SourceEvent se ON se.SourceEventId =
      (SELECT MAX(x.SourceEventId) FROM SourceEvent x WHERE x.RootId = s.TundishId AND x.Identifier = s.SequenceId)
LEFT JOIN Heat fh ON fh.HeatId = s.FirstHeatId
LEFT JOIN Heat lh ON lh.HeatId = s.LastHeatId;

CREATE VIEW vTundish AS
SELECT r.RootId, r.RootName, r.LocationId, r.RootStateId, r.StateComments, r.NeedsAttention, r.AttentionComments,
       r.SupervisorInstructions, r.WorkerComments, s.SequenceId, s.SequenceName, s.StopperRodOpen, s.StopperRodClose,
       s.SequenceStateId, s.Heats, s.DeskullTime, s.AimDeskullTime, s.TundishCar, s.SkullWeight, s.SlagDepth, s.HoldMinutes,
       s.CasterName, s.MandrelUsed, fh.HeatName AS FirstHeatName, lh.HeatName AS LastHeatName,
       (SELECT MAX(tgi.TaskGroupInstanceId) FROM TaskGroupInstance tgi WHERE tgi.SourceEventId = st.SourceEventId)
         AS TaskGroupInstanceId,
       RootComponentsJson(r.RootId) AS Components,
       AsInt(CASE WHEN r.LocationId IS NOT NULL THEN 3 WHEN s.TundishCar IS NOT NULL THEN 2 ELSE 1 END) AS LocationStateId,
       st.TundishFinalSince, st.ReadyForUseSince, st.PreviousDeskullTime
FROM Root r
JOIN vTundishState st ON st.RootId = r.RootId
LEFT JOIN Sequence s ON s.SequenceId = st.SequenceId
LEFT JOIN Heat fh ON fh.HeatId = s.FirstHeatId
LEFT JOIN Heat lh ON lh.HeatId = s.LastHeatId
WHERE r.RootTypeId = 3;

-- One row per tundish location: the tundish standing there, or else the tundish whose current sequence has this
-- location as its tundish car; its current sequence and newest permanent-lining refurbishment.
-- VendorStatusId: 1 refurbishment requested, 2 departed to the vendor, 3 arrived back.
CREATE VIEW vTundishLocation AS
SELECT x.LocationId, x.LocationName, x.RootId, s.SequenceId, s.SequenceName,
       AsInt(CASE WHEN x.OccupantId IS NOT NULL THEN 3 WHEN x.RootId IS NOT NULL THEN 2 ELSE 1 END) AS LocationStateId,
       LocationStateName(CASE WHEN x.OccupantId IS NOT NULL THEN 3 WHEN x.RootId IS NOT NULL THEN 2 ELSE 1 END)
         AS LocationStateName,
       st.TundishFinalSince, st.ReadyForUseSince, s.AimDeskullTime, r.SupervisorInstructions AS SupervisorComments,
       r.WorkerComments AS OperatorComments, pl.RefurbishRequiredDate, w.WorkerName AS RefurbishRequiredByWorkerName,
       v.VendorName AS RefurbishVendorName, pl.DepartureDate, pl.EstimatedArrivalDate, pl.ArrivalDate,
       AsInt(CASE WHEN pl.ArrivalDate IS NOT NULL THEN 3 WHEN pl.DepartureDate IS NOT NULL THEN 2
                  WHEN pl.RefurbishRequiredDate IS NOT NULL THEN 1 END) AS VendorStatusId
FROM (SELECT l.LocationId, l.LocationName, o.OccupantId,
             COALESCE(o.OccupantId,
                      (SELECT MIN(ts.TundishId) FROM vTundishSequence ts JOIN Sequence sq ON sq.SequenceId = ts.SequenceId
                        WHERE ts.Recency = 1 AND sq.TundishCar = l.LocationId)) AS RootId
      FROM Location l
      LEFT JOIN (SELECT r.LocationId, MIN(r.RootId) AS OccupantId FROM Root r WHERE r.RootTypeId = 3 GROUP BY r.LocationId) o
             ON o.LocationId = l.LocationId
      WHERE l.RootTypeId = 3) x
LEFT JOIN Root r ON r.RootId = x.RootId
LEFT JOIN vTundishState st ON st.RootId = x.RootId
LEFT JOIN Sequence s ON s.SequenceId = st.SequenceId
LEFT JOIN PLRefurbishment pl ON pl.PLRefurbishmentId = LastPLRefurbishmentId(x.RootId)
LEFT JOIN Worker w ON w.WorkerId = pl.RefurbishRequiredByWorkerId
LEFT JOIN Vendor v ON v.VendorId = pl.RefurbishVendorId;

-- Permanent lining (component type 301) status per tundish.
CREATE VIEW vPLStatus AS
SELECT r.RootId, r.RootName, r.IsActive, r.RootStateId, r.LocationId, l.LocationName, s.SequenceId, s.SequenceName,
       AsInt(CASE WHEN r.LocationId IS NOT NULL THEN 3 WHEN s.TundishCar IS NOT NULL THEN 2 ELSE 1 END) AS LocationStateId,
       LocationStateName(CASE WHEN r.LocationId IS NOT NULL THEN 3 WHEN s.TundishCar IS NOT NULL THEN 2 ELSE 1 END)
         AS LocationStateName,
       st.TundishFinalSince, st.ReadyForUseSince, s.AimDeskullTime, r.SupervisorInstructions AS SupervisorComments,
       r.WorkerComments AS OperatorComments, CampaignMetricsJson(CurrentTaskId(r.RootId, 301)) AS Metrics,
       (SELECT JSON_OBJECT('PLRefurbishmentId', pl.PLRefurbishmentId, 'TundishId', pl.TundishId,
                           'RefurbishRequiredDate', JsonDate(pl.RefurbishRequiredDate),
                           'RefurbishRequiredByWorkerId', pl.RefurbishRequiredByWorkerId,
                           'RefurbishVendorId', pl.RefurbishVendorId, 'DepartureDate', JsonDate(pl.DepartureDate),
                           'EstimatedArrivalDate', JsonDate(pl.EstimatedArrivalDate), 'ArrivalDate', JsonDate(pl.ArrivalDate),
                           'PartLifeStateId', pl.PartLifeStateId, 'Comments', pl.Comments,
                           'LiningInstalledDate', JsonDate(pl.LiningInstalledDate))
        FROM PLRefurbishment pl WHERE pl.PLRefurbishmentId = LastPLRefurbishmentId(r.RootId)) AS LastRefurbishment
FROM Root r
JOIN Location l ON l.LocationId = r.LocationId
JOIN vTundishState st ON st.RootId = r.RootId
LEFT JOIN Sequence s ON s.SequenceId = st.SequenceId
WHERE r.RootTypeId = 3;

CREATE VIEW vPart AS
SELECT p.PartId, p.PartName, p.Description, p.SKU, p.Unit, it.RootId, p.PartLifeStateId, p.PartStateId,
       p.RefurbishRequiredByWorkerId, p.RefurbishRequiredDate, p.DepartureDate, p.EstimatedArrivalDate, p.ArrivalDate,
       pr.Comments, p.IsActive,
       (SELECT GROUP_CONCAT(pct.ComponentTypeId ORDER BY pct.ComponentTypeId SEPARATOR ',')
        FROM PartComponentType pct WHERE pct.PartId = p.PartId) AS ComponentTypeIds,
       (SELECT AsInt(MAX(ct.IsTracked)) FROM PartComponentType pct JOIN ComponentType ct ON ct.ComponentTypeId = pct.ComponentTypeId
         WHERE pct.PartId = p.PartId) AS IsTracked,
       v.VendorName AS Vendor, rv.VendorName AS RefurbishVendor
FROM Part p
LEFT JOIN Task it ON it.TaskId = PartRootTaskId(p.PartId)
LEFT JOIN PartRefurbishment pr ON pr.PartRefurbishmentId = LastPartRefurbishmentId(p.PartId)
LEFT JOIN Vendor v ON v.VendorId = p.VendorId
LEFT JOIN Vendor rv ON rv.VendorId = p.RefurbishVendorId;

-- PartInUseStateId: 3 when the part is installed on a root now, else 1 (LocationStateEnum).
CREATE VIEW vPartComponentType AS
SELECT ct.ComponentTypeId, p.PartId, p.PartName, p.Description, p.SKU, p.Unit, rv.VendorName AS RefurbishVendor,
       p.RefurbishRequiredByWorkerId, p.RefurbishRequiredDate, p.DepartureDate, p.EstimatedArrivalDate, p.ArrivalDate,
       p.IsActive, v.VendorName AS Vendor, p.PartStateId,
       AsInt(CASE WHEN p.PartId IS NULL THEN NULL WHEN PartRootTaskId(p.PartId) IS NOT NULL THEN 3 ELSE 1 END) AS PartInUseStateId,
       p.PartLifeStateId
FROM ComponentType ct
LEFT JOIN PartComponentType pct ON pct.ComponentTypeId = ct.ComponentTypeId
LEFT JOIN Part p ON p.PartId = pct.PartId
LEFT JOIN Vendor v ON v.VendorId = p.VendorId
LEFT JOIN Vendor rv ON rv.VendorId = p.RefurbishVendorId;

-- One row per part: where it is installed (the task that installed it, its root and that root's location state)
-- and its newest refurbishment.
CREATE VIEW vPartStatus AS
SELECT p.PartId, p.PartName, it.RootId, r.RootName,
       AsInt(COALESCE(it.ComponentTypeId, (SELECT MIN(pct.ComponentTypeId) FROM PartComponentType pct WHERE pct.PartId = p.PartId)))
         AS ComponentTypeId,
       ct.ComponentTypeName,
       AsInt(CASE WHEN r.LocationId IS NOT NULL THEN 3 END) AS LocationStateId,
       LocationStateName(CASE WHEN r.LocationId IS NOT NULL THEN 3 END) AS LocationStateName,
       it.TaskId, it.TaskGroupInstanceId, it.PerformTime, pr.RefurbishRequiredDate, pr.RefurbishRequiredByWorkerId,
       pr.RefurbishVendorId, pr.DepartureDate, pr.EstimatedArrivalDate, pr.ArrivalDate, pr.Comments, p.PartLifeStateId,
       p.PartStateId, AsInt(CASE WHEN it.TaskId IS NOT NULL THEN 3 ELSE 1 END) AS PartInUseStateId
FROM Part p
LEFT JOIN Task it ON it.TaskId = PartRootTaskId(p.PartId)
LEFT JOIN Root r ON r.RootId = it.RootId
LEFT JOIN ComponentType ct ON ct.ComponentTypeId =
      COALESCE(it.ComponentTypeId, (SELECT MIN(pct.ComponentTypeId) FROM PartComponentType pct WHERE pct.PartId = p.PartId))
LEFT JOIN PartRefurbishment pr ON pr.PartRefurbishmentId = LastPartRefurbishmentId(p.PartId)
WHERE ct.ComponentTypeId IS NOT NULL;

-- Per tundish, each tracked component type: the installed part, its campaign metrics and the last task.
CREATE VIEW vSpecialComponent AS
SELECT x.ComponentTypeId, x.RootId, x.LocationId, PartJson(t.PartId) AS Part, CampaignMetricsJson(x.TaskId) AS PartMetrics,
       TaskJson(x.TaskId) AS LastTask
FROM (SELECT ct.ComponentTypeId, r.RootId, r.LocationId, CurrentTaskId(r.RootId, ct.ComponentTypeId) AS TaskId
      FROM Root r JOIN ComponentType ct ON ct.RootTypeId = r.RootTypeId AND ct.IsTracked = 1
      WHERE r.RootTypeId = 3) x
LEFT JOIN Task t ON t.TaskId = x.TaskId;

-- Ladle campaigns (SYTENEX): from one barrel relining of a ladle to the next.
CREATE VIEW SYTENEX.vLadleCampaigns AS
SELECT c.TaskId AS LadleCampaignId, c.RootId, r.RootName, c.StartTime, c.EndTime, REF.AsBit(c.EndTime IS NULL) AS IsOpen,
       CAST(TIMESTAMPDIFF(SECOND, c.StartTime, COALESCE(c.EndTime, UTC_TIMESTAMP(3))) / 86400 AS DECIMAL(18,4)) AS DurationDays,
       bp.PartName AS BarrelPartName, bv.VendorName AS BarrelVendorName, sp.PartName AS SlagLinePartName,
       sv.VendorName AS SlagLineVendorName, c.TaskGroupInstanceId,
       (SELECT REF.AsInt(COUNT(*)) FROM REF.Heat h WHERE h.LadleId = c.RootId AND h.TapStartTime >= c.StartTime
          AND (c.EndTime IS NULL OR h.TapStartTime < c.EndTime)) AS HeatCount
FROM (SELECT t.TaskId, t.RootId, t.PartId, t.TaskGroupInstanceId, t.PerformTime AS StartTime, REF.CampaignEnd(t.TaskId) AS EndTime
      FROM REF.Task t JOIN REF.ComponentType ct ON ct.ComponentTypeId = t.ComponentTypeId
      WHERE t.PerformTime IS NOT NULL AND ct.RootTypeId = 2 AND ct.ComponentTypeName LIKE '%Barrel%') c
JOIN REF.Root r ON r.RootId = c.RootId
LEFT JOIN REF.Part bp ON bp.PartId = c.PartId
LEFT JOIN REF.Vendor bv ON bv.VendorId = bp.VendorId
LEFT JOIN REF.Task st ON st.TaskId =
      (SELECT s.TaskId FROM REF.Task s JOIN REF.ComponentType sct ON sct.ComponentTypeId = s.ComponentTypeId
        WHERE s.RootId = c.RootId AND sct.ComponentTypeName LIKE '%Slag%' AND s.PerformTime IS NOT NULL
          AND (c.EndTime IS NULL OR s.PerformTime < c.EndTime)
        ORDER BY CASE WHEN s.PerformTime <= c.StartTime THEN 0 ELSE 1 END,
                 ABS(TIMESTAMPDIFF(SECOND, s.PerformTime, c.StartTime)),
                 s.TaskId DESC
        LIMIT 1)
LEFT JOIN REF.Part sp ON sp.PartId = st.PartId
LEFT JOIN REF.Vendor sv ON sv.VendorId = sp.VendorId;
