-- Database schema and seed data for the service item form: tables, the three stored procedures
-- it calls, item categories and item levels. T-SQL for SQL Server (a Chinese_PRC_CI_AS database,
-- as the varchar columns hold Chinese text); the SQLite-based stand-in in stubs/SqlServer runs it too.
create table P_ITEMS (
    ITEMCODE varchar(12) primary key,
    ITEMNAME varchar(100),
    SPELL varchar(50),
    WBX varchar(50),
    ITEMSORTCODE varchar(12),
    UNIT varchar(20),
    SPEC varchar(50),
    LIMITPRICE decimal(18,2),
    ITEMSLEVEL varchar(12),
    APPLYSCOPE varchar(1),
    WRITERATE decimal(18,2),
    HAVINGSEGMENTS varchar(1),
    ISMEDICINE varchar(1),
    SINGLEUSEABLE varchar(1),
    ChinaMedi varchar(1),
    STATE varchar(1)
)
GO
create table P_ITEMSORT (
    ITEMSORTCODE varchar(12) primary key,
    ITEMSORTNAME varchar(50),
    SPELL varchar(50),
    WBX varchar(50),
    STATE varchar(1)
)
GO
create table P_DATADICTIONARYLIST (
    DICTIONARYCODE varchar(12),
    NO varchar(12),
    NAME varchar(50),
    SPELL varchar(50),
    WBX varchar(50)
)
GO
-- Reimbursement bands of an item, one per 序号; every column may be null (a blank band row).
create table P_ITEMSSEGMENT (
    ITEMCODE varchar(12),
    IDNO int,
    STARTFEE decimal(18,2),
    ENDFEE decimal(18,2),
    WRITERATE decimal(18,2),
    unique (ITEMCODE, IDNO)
)
GO
create procedure Pro_AddITEMS
    @ITEMCODE varchar(12), @ITEMNAME varchar(100), @SPELL varchar(50), @WBX varchar(50),
    @ITEMSORTCODE varchar(12), @UNIT varchar(20), @SPEC varchar(50), @LIMITPRICE decimal(18,2),
    @ITEMSLEVEL varchar(12), @APPLYSCOPE varchar(1), @WRITERATE decimal(18,2), @HAVINGSEGMENTS varchar(1),
    @ISMEDICINE varchar(1), @SINGLEUSEABLE varchar(1), @ChinaMedi varchar(1), @STATE varchar(1)
as
insert into P_ITEMS (ITEMCODE, ITEMNAME, SPELL, WBX, ITEMSORTCODE, UNIT, SPEC, LIMITPRICE, ITEMSLEVEL,
    APPLYSCOPE, WRITERATE, HAVINGSEGMENTS, ISMEDICINE, SINGLEUSEABLE, ChinaMedi, STATE)
values (@ITEMCODE, @ITEMNAME, @SPELL, @WBX, @ITEMSORTCODE, @UNIT, @SPEC, @LIMITPRICE, @ITEMSLEVEL,
    @APPLYSCOPE, @WRITERATE, @HAVINGSEGMENTS, @ISMEDICINE, @SINGLEUSEABLE, @ChinaMedi, @STATE)
GO
create procedure Pro_UpdateITEMS
    @ITEMCODE varchar(12), @ITEMNAME varchar(100), @SPELL varchar(50), @WBX varchar(50),
    @ITEMSORTCODE varchar(12), @UNIT varchar(20), @SPEC varchar(50), @LIMITPRICE decimal(18,2),
    @ITEMSLEVEL varchar(12), @APPLYSCOPE varchar(1), @WRITERATE decimal(18,2), @HAVINGSEGMENTS varchar(1),
    @ISMEDICINE varchar(1), @SINGLEUSEABLE varchar(1), @ChinaMedi varchar(1)
as
update P_ITEMS set ITEMNAME = @ITEMNAME, SPELL = @SPELL, WBX = @WBX, ITEMSORTCODE = @ITEMSORTCODE,
    UNIT = @UNIT, SPEC = @SPEC, LIMITPRICE = @LIMITPRICE, ITEMSLEVEL = @ITEMSLEVEL, APPLYSCOPE = @APPLYSCOPE,
    WRITERATE = @WRITERATE, HAVINGSEGMENTS = @HAVINGSEGMENTS, ISMEDICINE = @ISMEDICINE,
    SINGLEUSEABLE = @SINGLEUSEABLE, ChinaMedi = @ChinaMedi
where ITEMCODE = @ITEMCODE
GO
-- Band values arrive as text from the form's grid; an empty cell is stored as null.
create procedure Pro_P_ITEMSSEGMENT
    @ITEMCODE varchar(12), @IDNO varchar(20), @STARTFEE varchar(20), @ENDFEE varchar(20), @WRITERATE varchar(20)
as
insert into P_ITEMSSEGMENT (ITEMCODE, IDNO, STARTFEE, ENDFEE, WRITERATE)
values (@ITEMCODE, nullif(@IDNO, ''), nullif(@STARTFEE, ''), nullif(@ENDFEE, ''), nullif(@WRITERATE, ''))
GO
insert into P_ITEMSORT (ITEMSORTCODE, ITEMSORTNAME, SPELL, WBX, STATE) values
    ('01', '检查费', 'jcf', 'ssx', '1'),
    ('02', '治疗费', 'zlf', 'iux', '1'),
    ('03', '手术费', 'ssf', 'rsx', '1'),
    ('04', '停用类别', 'tylb', 'weok', '0')
GO
-- Item levels are dictionary 1002; the 1001 row only shows that the form filters on it.
insert into P_DATADICTIONARYLIST (DICTIONARYCODE, NO, NAME, SPELL, WBX) values
    ('1002', '1', '甲类', 'jl', 'lo'),
    ('1002', '2', '乙类', 'yl', 'no'),
    ('1002', '3', '丙类', 'bl', 'go'),
    ('1001', '1', '门诊', 'mz', 'uy')
GO
