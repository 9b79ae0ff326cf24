-- Rows that only the stored procedures (50_*, 51_*) need, beside the schema (01-04).

-- The root event an AMEPA test points to (LadleAmepaTest.RootEventId) is of this type.
INSERT INTO RootEventType (RootEventTypeName, RootTypeId)
SELECT 'AMEPA Test', 2 FROM DUAL
WHERE NOT EXISTS (SELECT 1 FROM RootEventType WHERE RootEventTypeName = 'AMEPA Test');
