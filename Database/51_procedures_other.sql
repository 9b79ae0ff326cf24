-- The procedures XmlWriter calls outside the REF schema. They read the REF tables.

USE MPS;
DELIMITER //

-- One row per active ladle (its number is the digits of its name): its state and, since the last
-- performed barrel and slag-line install tasks (all its heats when never installed), the heats
-- tapped into it and their minutes from tap start to ladle close.
DROP PROCEDURE IF EXISTS LadleGetStatus_GetList //
CREATE PROCEDURE LadleGetStatus_GetList()
BEGIN
  SELECT x.LadleNumber, x.LadleStateName,
         (SELECT COUNT(*) FROM REF.Heat h WHERE h.LadleId = x.RootId AND h.TapStartTime >= x.BarrelSince) AS HeatsOnBarrelCount,
         (SELECT COUNT(*) FROM REF.Heat h WHERE h.LadleId = x.RootId AND h.TapStartTime >= x.SlagLineSince) AS HeatsOnSlaglineCount,
         (SELECT COALESCE(SUM(GREATEST(TIMESTAMPDIFF(MINUTE, h.TapStartTime, h.LadleCloseTime), 0)), 0) FROM REF.Heat h
          WHERE h.LadleId = x.RootId AND h.TapStartTime >= x.BarrelSince AND h.LadleCloseTime IS NOT NULL) AS MinutesOnBarrelCount,
         (SELECT COALESCE(SUM(GREATEST(TIMESTAMPDIFF(MINUTE, h.TapStartTime, h.LadleCloseTime), 0)), 0) FROM REF.Heat h
          WHERE h.LadleId = x.RootId AND h.TapStartTime >= x.SlagLineSince AND h.LadleCloseTime IS NOT NULL) AS MinutesOnSlaglineCount
  FROM (SELECT r.RootId, CAST(REGEXP_REPLACE(r.RootName, '[^0-9]', '') AS INTEGER) AS LadleNumber,
               COALESCE(rs.RootStateName, '') AS LadleStateName,
               COALESCE((SELECT MAX(t.PerformTime) FROM REF.Task t
                         JOIN REF.ComponentType ct ON ct.ComponentTypeId = t.ComponentTypeId
                         WHERE t.RootId = r.RootId AND ct.ComponentTypeName LIKE '%Barrel%'), '1900-01-01') AS BarrelSince,
               COALESCE((SELECT MAX(t.PerformTime) FROM REF.Task t
                         JOIN REF.ComponentType ct ON ct.ComponentTypeId = t.ComponentTypeId
                         WHERE t.RootId = r.RootId AND ct.ComponentTypeName LIKE '%Slag%'), '1900-01-01') AS SlagLineSince
        FROM REF.Root r
        LEFT JOIN REF.RootState rs ON rs.RootStateId = r.RootStateId
        WHERE r.RootTypeId = 2 AND r.IsActive = 1 AND REGEXP_REPLACE(r.RootName, '[^0-9]', '') <> '') x
  ORDER BY x.LadleNumber;
END //

DELIMITER ;
USE SYTENEX;
DELIMITER //

-- One row per tundish car (LocationTypeId 6) that holds an active tundish: the car, the tundish's
-- number (the digits of its name) and when it arrived there (the first root event at the car after
-- its last event elsewhere; now when none is logged).
DROP PROCEDURE IF EXISTS GetTundishCarAssignment //
CREATE PROCEDURE GetTundishCarAssignment()
BEGIN
  SELECT l.LocationId, CAST(REGEXP_REPLACE(r.RootName, '[^0-9]', '') AS INTEGER) AS TundishNumber,
         COALESCE((SELECT MIN(e.Timestamp) FROM REF.RootEvent e
                   WHERE e.RootId = r.RootId AND e.LocationId = l.LocationId
                     AND e.Timestamp > COALESCE((SELECT MAX(o.Timestamp) FROM REF.RootEvent o
                                                 WHERE o.RootId = r.RootId AND NOT (o.LocationId <=> l.LocationId)),
                                                '1900-01-01')),
                  UTC_TIMESTAMP()) AS Timestamp
  FROM REF.Root r
  JOIN REF.Location l ON l.LocationId = r.LocationId
  WHERE r.RootTypeId = 3 AND r.IsActive = 1 AND l.LocationTypeId = 6
    AND REGEXP_REPLACE(r.RootName, '[^0-9]', '') <> ''
  ORDER BY l.LocationId;
END //

DELIMITER ;
USE REF;
