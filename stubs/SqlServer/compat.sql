-- A stand-in for SQL Server (not a product): the T-SQL functions the programs' SQL calls and MariaDB
-- lacks. stubs/start.sh loads this file into each database (REF, SYTENEX, MPS).
DELIMITER //
-- LEN: characters without the trailing blanks.
CREATE OR REPLACE FUNCTION LEN(s LONGTEXT) RETURNS INT DETERMINISTIC
  RETURN CHAR_LENGTH(RTRIM(s))//
-- ISNUMERIC: 1 when the text reads as a number, else 0 (also for NULL).
CREATE OR REPLACE FUNCTION ISNUMERIC(s LONGTEXT) RETURNS INT DETERMINISTIC
  RETURN IF(TRIM(s) REGEXP '^[+-]?([0-9]+[.]?[0-9]*|[.][0-9]+)([eE][+-]?[0-9]+)?$', 1, 0)//
DELIMITER ;
