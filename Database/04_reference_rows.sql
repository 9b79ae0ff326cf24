-- Reference rows the code pins by id (the enums of SYTENEX.REF/src/Models/Enums.cs and the ids the DALs
-- write as numbers) or looks up by name. Names are the enum members' names; the tundish states carry the
-- names the code's messages use. Nothing else: the plant's own roots, locations, parts and workers are data.

INSERT INTO RootType (RootTypeId, RootTypeName) VALUES (1, 'Roll'), (2, 'Ladle'), (3, 'Tundish');

INSERT INTO RootState (RootStateId, RootStateName, RootTypeId) VALUES
  (201, 'Out Of Service', 2), (202, 'OOS - Drain', 2), (203, 'OOS - Slag Line', 2), (204, 'Return To Service Now', 2),
  (205, 'OOS - Complete', 2), (206, 'OOS - Complete Complete', 2), (207, 'OOS - Other', 2),
  (301, 'OOS - At Vendor', 3), (302, 'In Service', 3), (303, 'OOS - Returned - Maintenance', 3);

INSERT INTO HeatState (HeatStateId, HeatStateName) VALUES
  (1, 'Scheduled'), (2, 'EafStart'), (3, 'InLadle'), (4, 'Casting'), (5, 'Closed'), (6, 'Cycling'), (7, 'Accepted'),
  (8, 'Tapped'), (9, 'Complete'), (10, 'InPlant'), (11, 'LD4'), (12, 'INCAS'), (13, 'CAS2COMPLETE');

INSERT INTO HeatEventType (HeatEventTypeId, HeatEventTypeName, IsRelevantToQuality) VALUES
  (1, 'Unknown', 0), (2, 'Schedule', 0), (3, 'Update', 0), (4, 'Delete', 0), (5, 'EAFStart', 0), (6, 'AssignedLadle', 0),
  (7, 'Moved', 0), (8, 'Reladle', 0), (9, 'LadleOpen', 0), (10, 'LadleOpenType', 0), (11, 'LadleClose', 0),
  (12, 'Finished', 0), (13, 'Dump', 0), (14, 'DrainHeat', 0), (15, 'DrainLadle', 0), (16, 'LanceMinutes', 0),
  (17, 'StirMinutes1', 0), (18, 'StirMinutes2', 0), (19, 'StirPerformance', 0);

INSERT INTO RootEventType (RootEventTypeId, RootEventTypeName, RootTypeId) VALUES
  (1, 'ChangeState', 2), (2, 'ChangeStatus', 2), (3, 'Move', 2), (4, 'AssignHeat', 2), (5, 'ScheduleHeat', 2),
  (6, 'Reladle', 2), (7, 'LadleOpen', 2), (8, 'Dump', 2), (9, 'Bump', 2), (10, 'AddTGI', 2), (11, 'UpdateTask', 2),
  (12, 'Refurbish', 3), (13, 'RefurbishReceived', 3), (14, 'UndoRefurbishmentRequest', 3),
  (15, 'ReceiveTundishFromVendor', 3), (16, 'TundishToMaintenance', 3), (17, 'TundishToRefurbish', 3),
  (18, 'TundishBackToService', 3), (19, 'TundishLiningInstalled', 3), (20, 'TundishReset', 3),
  (21, 'PermanentLiningInstalled', 3), (22, 'HistoricRefurbishment', 3), (23, 'RefurbishRequested', 3),
  (24, 'SequenceMarkedUnused', 3), (25, 'SequenceUnusedUndone', 3);

INSERT INTO LocationType (LocationTypeId, LocationTypeName) VALUES
  (1, 'LadleTD'), (2, 'BuildStand'), (3, 'Queue'), (4, 'OutOfService'), (5, 'Strip'), (6, 'TundishCar'),
  (7, 'TundishReturnedQueue');

-- The furnaces a ladle is tapped at (Helpers.GetLastTapLocation: EAF1..EAF3 = 56..58).
INSERT INTO Location (LocationId, RootTypeId, LocationName, IsActive, LocationTypeId, SortOrder) VALUES
  (56, 2, 'EAF1', 1, NULL, NULL), (57, 2, 'EAF2', 1, NULL, NULL), (58, 2, 'EAF3', 1, NULL, NULL);

INSERT INTO LadleOpenType (LadleOpenTypeId, LadleOpenTypeName) VALUES (1, 'Free'), (2, 'Slow'), (3, 'Casted');

INSERT INTO PartState (PartStateId, PartStateName) VALUES (3, 'InStock');
INSERT INTO PartLifeState (PartLifeStateId, PartLifeStateName) VALUES (1, 'Active');
INSERT INTO PartEventType (PartEventTypeId, PartEventTypeName) VALUES (1, 'ChangeState');

-- Component types the code writes by id (301, the tundish's permanent lining) or finds by name ('Deskull').
INSERT INTO ComponentType (ComponentTypeId, RootTypeId, ComponentTypeName, IsRepair, IsTracked, SortOrder) VALUES
  (301, 3, 'Permanent Lining', 0, 1, NULL), (302, 3, 'Deskull', 0, 0, NULL);

-- The task metric the deskull writes (MetricsEnum.DeskullType; 'T' = entered on a task).
INSERT INTO MetricType (MetricTypeId, RootTypeId, MetricTypeName, ProjectedAmountPerSourceEvent, CalculationCode) VALUES
  (1, 3, 'DeskullType', NULL, 'T');

-- Task groups the code finds by name.
INSERT INTO TaskGroup (TaskGroupName, RootTypeId, IsActive) VALUES ('Ladle Turnaround', 2, 1), ('Tundish Turnaround', 3, 1);

-- Sequence.UnusedReasonId 3 = sent to vendor (TundishDAL.cs SentToVendorUnusedReasonId).
INSERT INTO UnusedReason (UnusedReasonId, UnusedReasonName, IsActive) VALUES (3, 'Sent to Vendor', 1);
