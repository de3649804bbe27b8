-- Schema of a new database: one table per entity class (ID, the EntityBase columns, then the
-- class's properties in declaration order), the tables that only the SQL names, and the
-- functions and the procedure the SQL calls.
--
-- The code inserts into A002, A004, A007, A008, A009, B001, B002, B003, B016, C001, C002, C003,
-- C007, C025 and C026 with a column list built at run time from the request, so any column can
-- be missing there: their NOT NULL columns have defaults (0, or getdate() for datetimes).
-- B002.B001ID and C008.C008003, C008008, C008011, C008012, C008013 are used by the SQL but are
-- not entity properties, so EF never writes them: they are nullable or have a default. Their
-- types follow how the SQL uses them and, for C008, the matching command columns of B008.

CREATE TABLE dbo.A001 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL,
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    A001001 nvarchar(max) NULL,
    A001001_EN nvarchar(max) NULL,
    A001001_ZH_TW nvarchar(max) NULL,
    A001002 int NOT NULL,
    A001003 int NOT NULL,
    A001004 nvarchar(max) NULL,
    A001005 nvarchar(max) NULL,
    A001006 int NOT NULL,
    A001007 nvarchar(max) NULL,
    A001008 int NOT NULL,
    A001009 int NOT NULL
);
GO

CREATE TABLE dbo.A002 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL DEFAULT getdate(),
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    A002001 nvarchar(max) NULL,
    A002002 nvarchar(max) NULL
);
GO

CREATE TABLE dbo.A003 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL,
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    C001ID int NOT NULL,
    A002ID int NOT NULL
);
GO

CREATE TABLE dbo.A004 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL DEFAULT getdate(),
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    A002ID int NOT NULL DEFAULT 0,
    A004001 nvarchar(max) NULL,
    A004002 nvarchar(max) NULL,
    A004003 nvarchar(max) NULL,
    A004004 nvarchar(max) NULL,
    A004005 datetime NOT NULL DEFAULT getdate(),
    A004006 datetime NOT NULL DEFAULT getdate(),
    A004007 int NOT NULL DEFAULT 0,
    A004008 int NOT NULL DEFAULT 0,
    A004009 nvarchar(max) NULL,
    A004010 datetime NULL,
    A004011 nvarchar(max) NULL,
    A004012 nvarchar(max) NULL,
    A004013 int NOT NULL DEFAULT 0,
    A004014 int NOT NULL DEFAULT 0,
    A004015 nvarchar(max) NULL,
    A004016 int NOT NULL DEFAULT 0
);
GO

CREATE TABLE dbo.A005 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL,
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    A004ID int NOT NULL,
    A001ID int NOT NULL,
    A005001 int NOT NULL
);
GO

CREATE TABLE dbo.A006 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL,
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    A004ID int NOT NULL,
    C002ID int NOT NULL,
    A006001 nvarchar(max) NULL,
    A006002 nvarchar(max) NULL,
    A006003 nvarchar(max) NULL,
    A006004 nvarchar(max) NULL,
    A006005 nvarchar(max) NULL,
    A006006 nvarchar(max) NULL,
    A006007 nvarchar(max) NULL,
    A006008 nvarchar(max) NULL,
    A006009 nvarchar(max) NULL,
    A006010 nvarchar(max) NULL
);
GO

CREATE TABLE dbo.A007 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL DEFAULT getdate(),
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    A007001 nvarchar(max) NULL,
    A007002 nvarchar(max) NULL,
    A007003 nvarchar(max) NULL,
    A007004 nvarchar(max) NULL,
    A007005 nvarchar(max) NULL,
    A007006 nvarchar(max) NULL,
    A007007 datetime NOT NULL DEFAULT getdate(),
    A007008 nvarchar(max) NULL,
    A007009 datetime NOT NULL DEFAULT getdate(),
    A007010 nvarchar(max) NULL,
    A007011 int NOT NULL DEFAULT 0
);
GO

CREATE TABLE dbo.A008 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL DEFAULT getdate(),
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    A008001 int NOT NULL DEFAULT 0,
    A008002 nvarchar(max) NULL,
    A008003 nvarchar(max) NULL,
    A008003_EN nvarchar(max) NULL,
    A008003_ZH_TW nvarchar(max) NULL,
    A008004 int NOT NULL DEFAULT 0,
    A008005 nvarchar(max) NULL,
    A008006 nvarchar(max) NULL,
    A008007 int NOT NULL DEFAULT 0,
    A008008 nvarchar(max) NULL,
    A008009 int NOT NULL DEFAULT 0,
    A008010 int NOT NULL DEFAULT 0,
    A008011 int NOT NULL DEFAULT 0
);
GO

CREATE TABLE dbo.A009 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL DEFAULT getdate(),
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    A009001 int NOT NULL DEFAULT 0,
    A009002 nvarchar(max) NULL,
    A009003 int NOT NULL DEFAULT 0,
    A009004 int NOT NULL DEFAULT 0,
    A009005 int NOT NULL DEFAULT 0,
    A009006 nvarchar(max) NULL,
    A009007 int NOT NULL DEFAULT 0
);
GO

CREATE TABLE dbo.A010 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL,
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    A010001 nvarchar(max) NULL,
    A010002 nvarchar(max) NULL,
    A010003 nvarchar(max) NULL,
    A010004 nvarchar(max) NULL,
    A010005 nvarchar(max) NULL,
    A010006 nvarchar(max) NULL,
    A010007 nvarchar(max) NULL,
    A010008 nvarchar(max) NULL
);
GO

CREATE TABLE dbo.A011 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL,
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    A011001 int NOT NULL,
    A011002 int NOT NULL,
    A011003 int NOT NULL,
    A011004 int NOT NULL,
    A011005 int NOT NULL,
    A011006 int NOT NULL,
    A011007 nvarchar(max) NULL,
    A011008 nvarchar(max) NULL,
    A011009 nvarchar(max) NULL,
    A011010 nvarchar(max) NULL,
    A011011 nvarchar(max) NULL,
    A011012 nvarchar(max) NULL,
    A011013 nvarchar(max) NULL,
    A011014 nvarchar(max) NULL,
    A011015 int NOT NULL,
    A011016 int NOT NULL,
    A011017 int NOT NULL,
    A011018 datetime NULL,
    A011019 datetime NULL,
    A011020 nvarchar(max) NULL
);
GO

CREATE TABLE dbo.B001 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL DEFAULT getdate(),
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    B001001 nvarchar(max) NULL,
    B001002 nvarchar(max) NULL,
    B001003 datetime NOT NULL DEFAULT getdate(),
    B001004 datetime NOT NULL DEFAULT getdate(),
    B001005 int NOT NULL DEFAULT 0,
    B001006 int NOT NULL DEFAULT 0,
    B001007 nvarchar(max) NULL,
    B001008 int NOT NULL DEFAULT 0,
    B001009 nvarchar(max) NULL
);
GO

CREATE TABLE dbo.B002 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL DEFAULT getdate(),
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    B002001 nvarchar(max) NULL,
    B002002 nvarchar(max) NULL,
    B002003 nvarchar(max) NULL,
    B002004 nvarchar(max) NULL,
    B002005 nvarchar(max) NULL,
    B002006 int NOT NULL DEFAULT 0,
    B002007 int NOT NULL DEFAULT 0,
    B002008 nvarchar(max) NULL,
    B002009 nvarchar(max) NULL,
    B002010 nvarchar(max) NULL,
    B002011 nvarchar(max) NULL,
    B002012 int NOT NULL DEFAULT 0,
    B002013 nvarchar(max) NULL,
    B002014 nvarchar(max) NULL,
    B002015 int NOT NULL DEFAULT 0,
    B002016 nvarchar(max) NULL,
    B002017 nvarchar(max) NULL,
    B002018 nvarchar(max) NULL,
    B002019 int NOT NULL DEFAULT 0,
    B002020 datetime NULL,
    B002021 int NOT NULL DEFAULT 0,
    B002022 int NOT NULL DEFAULT 0,
    B002023 int NOT NULL DEFAULT 0,
    B002024 int NOT NULL DEFAULT 0,
    B002025 int NOT NULL DEFAULT 0,
    B001ID int NULL
);
GO

CREATE TABLE dbo.B003 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL DEFAULT getdate(),
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    B002ID int NOT NULL DEFAULT 0,
    B003001 int NOT NULL DEFAULT 0,
    B003002 nvarchar(max) NULL,
    B003003 nvarchar(max) NULL,
    B003004 nvarchar(max) NULL,
    B003005 int NOT NULL DEFAULT 0,
    B003006 int NOT NULL DEFAULT 0,
    B003007 int NOT NULL DEFAULT 0,
    B003008 int NOT NULL DEFAULT 0,
    B003009 int NOT NULL DEFAULT 0,
    B003010 int NOT NULL DEFAULT 0,
    B003011 int NOT NULL DEFAULT 0,
    B003012 int NOT NULL DEFAULT 0,
    B003013 int NOT NULL DEFAULT 0,
    B003014 int NOT NULL DEFAULT 0,
    B003015 int NOT NULL DEFAULT 0,
    B003016 int NOT NULL DEFAULT 0,
    B003017 nvarchar(max) NULL,
    B003018 nvarchar(max) NULL,
    B003019 int NOT NULL DEFAULT 0,
    B003020 nvarchar(max) NULL,
    B003021 nvarchar(max) NULL,
    B003022 nvarchar(max) NULL,
    B003023 int NOT NULL DEFAULT 0,
    B003024 int NOT NULL DEFAULT 0,
    B003025 int NOT NULL DEFAULT 0,
    B003026 int NOT NULL DEFAULT 0,
    B003027 int NOT NULL DEFAULT 0,
    B003028 int NOT NULL DEFAULT 0,
    B003029 int NOT NULL DEFAULT 0,
    B003030 int NOT NULL DEFAULT 0,
    B003031 int NOT NULL DEFAULT 0,
    B003032 int NOT NULL DEFAULT 0,
    B003033 int NOT NULL DEFAULT 0,
    B003034 int NOT NULL DEFAULT 0,
    B003035 int NOT NULL DEFAULT 0,
    B003036 int NOT NULL DEFAULT 0,
    B003037 int NOT NULL DEFAULT 0,
    B003038 int NOT NULL DEFAULT 0,
    B003039 int NOT NULL DEFAULT 0,
    B003040 int NOT NULL DEFAULT 0
);
GO

CREATE TABLE dbo.B004 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL,
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    B002ID int NOT NULL,
    B004001 int NOT NULL,
    B004002 nvarchar(max) NULL,
    B004003 nvarchar(max) NULL,
    B004004 nvarchar(max) NULL,
    B004005 int NOT NULL,
    B004006 nvarchar(max) NULL,
    B004007 int NOT NULL,
    B004008 nvarchar(max) NULL,
    B004009 int NOT NULL,
    B004010 int NOT NULL
);
GO

CREATE TABLE dbo.B005 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL,
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    B002ID int NOT NULL,
    C002ID int NOT NULL,
    B005001 nvarchar(max) NULL,
    B005002 nvarchar(max) NULL
);
GO

CREATE TABLE dbo.B006 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL,
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    B002ID int NOT NULL,
    C002ID int NOT NULL,
    B006001 nvarchar(max) NULL,
    B006002 int NOT NULL,
    B006003 int NOT NULL
);
GO

CREATE TABLE dbo.B007 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL,
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    B002ID int NOT NULL,
    C002ID int NOT NULL,
    B007001 nvarchar(max) NULL,
    B007002 int NOT NULL,
    B007003 int NOT NULL,
    B007004 int NOT NULL,
    B007005 nvarchar(max) NULL,
    B007006 nvarchar(max) NULL,
    B007007 nvarchar(max) NULL
);
GO

CREATE TABLE dbo.B008 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL,
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    B002ID int NOT NULL,
    C002ID int NOT NULL,
    B008001 nvarchar(max) NULL,
    B008002 int NOT NULL,
    B008003 nvarchar(max) NULL,
    B008004 int NOT NULL,
    B008005 int NOT NULL,
    B008006 int NOT NULL,
    B008007 nvarchar(max) NULL,
    B008008 nvarchar(max) NULL,
    B008009 datetime NULL,
    B008010 datetime NULL,
    B008011 datetime NULL,
    B008012 int NOT NULL,
    B008013 nvarchar(max) NULL,
    B008014 int NOT NULL,
    B008015 int NOT NULL,
    B008016 nvarchar(max) NULL
);
GO

CREATE TABLE dbo.B009 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL,
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    B002ID int NOT NULL,
    C002ID int NOT NULL,
    B009001 nvarchar(max) NULL,
    B009002 int NOT NULL,
    B009003 nvarchar(max) NULL,
    B009004 int NOT NULL,
    B009005 int NOT NULL,
    B009006 int NOT NULL,
    B009007 nvarchar(max) NULL,
    B009008 nvarchar(max) NULL,
    B009009 datetime NULL,
    B009010 datetime NULL,
    B009011 datetime NULL,
    B009012 int NOT NULL,
    B009013 nvarchar(max) NULL,
    B009014 int NOT NULL,
    B009015 int NOT NULL,
    B009016 nvarchar(max) NULL
);
GO

CREATE TABLE dbo.B010 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL,
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    B002ID int NOT NULL,
    C002ID int NOT NULL,
    B010001 nvarchar(max) NULL,
    B010002 nvarchar(max) NULL,
    B010003 nvarchar(max) NULL,
    B010004 nvarchar(max) NULL,
    B010005 datetime NOT NULL,
    B010006 nvarchar(max) NULL,
    B010007 int NOT NULL,
    B010008 int NOT NULL,
    B010009 int NOT NULL,
    B010010 nvarchar(max) NULL,
    B010011 int NOT NULL,
    B010012 int NOT NULL
);
GO

CREATE TABLE dbo.B011 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL,
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    B002ID int NOT NULL,
    C002ID int NOT NULL,
    B011001 nvarchar(max) NULL,
    B011002 nvarchar(max) NULL,
    B011003 nvarchar(max) NULL,
    B011004 nvarchar(max) NULL,
    B011005 datetime NOT NULL,
    B011006 nvarchar(max) NULL,
    B011007 int NOT NULL,
    B011008 int NOT NULL,
    B011009 int NOT NULL,
    B011010 nvarchar(max) NULL,
    B011011 int NOT NULL,
    B011012 int NOT NULL
);
GO

CREATE TABLE dbo.B012 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL,
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    B012001 nvarchar(max) NULL,
    B012002 nvarchar(max) NULL,
    B012003 nvarchar(max) NULL,
    B012004 nvarchar(max) NULL,
    B012005 nvarchar(max) NULL,
    B012006 nvarchar(max) NULL,
    B012007 nvarchar(max) NULL,
    B012008 nvarchar(max) NULL
);
GO

CREATE TABLE dbo.B013 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL,
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    B013001 datetime NOT NULL,
    B013002 nvarchar(max) NULL,
    B013003 nvarchar(max) NULL,
    B013004 nvarchar(max) NULL,
    B013005 nvarchar(max) NULL,
    B013006 nvarchar(max) NULL,
    B013007 nvarchar(max) NULL,
    B013008 nvarchar(max) NULL,
    B013009 nvarchar(max) NULL,
    B013010 datetime NOT NULL,
    B013011 nvarchar(max) NULL
);
GO

CREATE TABLE dbo.B014 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL,
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    B002ID int NOT NULL,
    C002ID int NOT NULL,
    B014001 nvarchar(max) NULL,
    B014002 nvarchar(max) NULL,
    B014003 int NOT NULL,
    B014004 int NOT NULL,
    B014005 int NOT NULL,
    B014006 nvarchar(max) NULL
);
GO

CREATE TABLE dbo.B015 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL,
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    B002ID int NOT NULL,
    C002ID int NOT NULL,
    B015001 nvarchar(max) NULL,
    B015002 nvarchar(max) NULL,
    B015003 int NOT NULL,
    B015004 int NOT NULL,
    B015005 int NOT NULL
);
GO

CREATE TABLE dbo.B016 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL DEFAULT getdate(),
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    B016001 nvarchar(max) NULL,
    B016002 nvarchar(max) NULL,
    B016003 int NOT NULL DEFAULT 0,
    B016004 int NOT NULL DEFAULT 0,
    B016005 int NOT NULL DEFAULT 0,
    B016006 int NOT NULL DEFAULT 0,
    B016007 int NOT NULL DEFAULT 0,
    B016008 int NOT NULL DEFAULT 0,
    B016009 int NOT NULL DEFAULT 0,
    B016010 nvarchar(max) NULL,
    B016011 nvarchar(max) NULL,
    B016012 nvarchar(max) NULL,
    B016013 nvarchar(max) NULL,
    B016014 nvarchar(max) NULL,
    B016015 int NOT NULL DEFAULT 0,
    B016016 int NOT NULL DEFAULT 0
);
GO

CREATE TABLE dbo.B017 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL,
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    B016ID int NOT NULL,
    B002ID int NOT NULL,
    B017001 nvarchar(max) NULL,
    B017002 int NOT NULL,
    B017003 int NOT NULL,
    B017004 int NOT NULL,
    B017005 nvarchar(max) NULL
);
GO

CREATE TABLE dbo.B018 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL,
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    B016ID int NOT NULL,
    B018001 int NOT NULL,
    B018002 int NOT NULL,
    B018003 int NOT NULL,
    B018004 nvarchar(max) NULL
);
GO

CREATE TABLE dbo.B019 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL,
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    B016ID int NOT NULL,
    C002ID int NOT NULL,
    B019001 int NOT NULL,
    B019002 int NOT NULL
);
GO

CREATE TABLE dbo.B020 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL,
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    B016ID int NOT NULL,
    C001ID int NOT NULL,
    B020001 int NOT NULL
);
GO

CREATE TABLE dbo.B021 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL,
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    B002ID int NOT NULL,
    B016ID int NOT NULL,
    C002ID int NOT NULL
);
GO

CREATE TABLE dbo.B022 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL,
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    C002ID int NOT NULL,
    B022001 int NOT NULL,
    B022002 datetime NOT NULL,
    B022003 datetime NOT NULL,
    B022004 nvarchar(max) NULL,
    B022005 int NOT NULL
);
GO

CREATE TABLE dbo.B023 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL,
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    B016ID int NOT NULL,
    B002ID int NOT NULL,
    C002ID int NOT NULL,
    B023001 int NOT NULL,
    B023002 datetime NOT NULL,
    B023003 datetime NOT NULL,
    B023004 nvarchar(max) NULL,
    B023005 int NOT NULL,
    B023006 int NOT NULL
);
GO

CREATE TABLE dbo.B024 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL,
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    B016ID int NOT NULL,
    C002ID int NOT NULL,
    B024001 int NOT NULL,
    B024002 int NOT NULL
);
GO

CREATE TABLE dbo.B025 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL,
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    B016ID int NOT NULL,
    B002ID int NOT NULL,
    B025001 nvarchar(max) NULL,
    B025002 int NOT NULL,
    B025003 datetime NOT NULL,
    B025004 int NOT NULL,
    B025005 datetime NOT NULL,
    B025006 nvarchar(max) NULL,
    B025007 nvarchar(max) NULL
);
GO

CREATE TABLE dbo.B026 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL,
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    B002ID int NOT NULL,
    B026001 int NOT NULL,
    B026002 nvarchar(max) NULL,
    B026003 nvarchar(max) NULL,
    B026004 int NOT NULL,
    B026005 nvarchar(max) NULL
);
GO

CREATE TABLE dbo.B027 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL,
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    B002ID int NOT NULL,
    B027001 int NOT NULL,
    B027002 int NOT NULL,
    B027003 nvarchar(max) NULL,
    B027004 int NOT NULL,
    B027005 nvarchar(max) NULL,
    B027006 nvarchar(max) NULL,
    B027007 nvarchar(max) NULL,
    B027008 int NOT NULL,
    B027009 int NOT NULL,
    B027010 int NOT NULL,
    B027011 nvarchar(max) NULL,
    B027012 int NOT NULL,
    B027013 int NOT NULL
);
GO

CREATE TABLE dbo.C001 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL DEFAULT getdate(),
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    C001001 nvarchar(max) NULL,
    C001002 nvarchar(max) NULL,
    C001003 int NOT NULL DEFAULT 0,
    C001004 nvarchar(max) NULL,
    C001005 int NOT NULL DEFAULT 0,
    C001006 int NOT NULL DEFAULT 0,
    C001007 int NOT NULL DEFAULT 0,
    C001008 nvarchar(max) NULL,
    C001009 int NOT NULL DEFAULT 0
);
GO

CREATE TABLE dbo.C002 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL DEFAULT getdate(),
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    C001ID int NOT NULL DEFAULT 0,
    C002001 nvarchar(max) NULL,
    C002002 nvarchar(max) NULL,
    C002003 int NOT NULL DEFAULT 0,
    C002004 datetime NULL,
    C002005 int NOT NULL DEFAULT 0,
    C002006 nvarchar(max) NULL,
    C002007 nvarchar(max) NULL,
    C002008 nvarchar(max) NULL,
    C002009 nvarchar(max) NULL,
    C002010 nvarchar(max) NULL,
    C002011 nvarchar(max) NULL,
    C002012 nvarchar(max) NULL,
    C002013 nvarchar(max) NULL,
    C002014 nvarchar(max) NULL,
    C002015 nvarchar(max) NULL,
    C002016 nvarchar(max) NULL,
    C002017 nvarchar(max) NULL,
    C002018 nvarchar(max) NULL,
    C002019 nvarchar(max) NULL,
    C002020 datetime NULL,
    C002021 nvarchar(max) NULL,
    C002022 nvarchar(max) NULL,
    C002023 nvarchar(max) NULL,
    C002024 nvarchar(max) NULL,
    C002025 nvarchar(max) NULL,
    C002026 nvarchar(max) NULL,
    C002027 nvarchar(max) NULL,
    C002028 nvarchar(max) NULL,
    C002029 nvarchar(max) NULL,
    C002030 nvarchar(max) NULL,
    C002031 nvarchar(max) NULL,
    C002032 nvarchar(max) NULL,
    C002033 nvarchar(max) NULL,
    C002034 nvarchar(max) NULL,
    C002035 datetime NULL
);
GO

CREATE TABLE dbo.C003 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL DEFAULT getdate(),
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    C002ID int NOT NULL DEFAULT 0,
    C003001 int NOT NULL DEFAULT 0,
    C003002 nvarchar(max) NULL,
    C003003 nvarchar(max) NULL,
    C003004 datetime NULL,
    C003005 datetime NULL,
    C003006 nvarchar(max) NULL,
    C003007 nvarchar(max) NULL,
    C003008 nvarchar(max) NULL,
    C003009 nvarchar(max) NULL,
    C003010 nvarchar(max) NULL,
    C003011 nvarchar(max) NULL,
    C003012 nvarchar(max) NULL,
    C003013 nvarchar(max) NULL,
    C003014 nvarchar(max) NULL,
    C003015 nvarchar(max) NULL,
    C003016 nvarchar(max) NULL,
    C003017 nvarchar(max) NULL,
    C003018 nvarchar(max) NULL,
    C003019 nvarchar(max) NULL,
    C003020 nvarchar(max) NULL,
    C003021 nvarchar(max) NULL,
    C003022 nvarchar(max) NULL,
    C003023 nvarchar(max) NULL,
    C003024 nvarchar(max) NULL,
    C003025 nvarchar(max) NULL,
    C003026 int NOT NULL DEFAULT 0,
    C003027 datetime NULL,
    C003028 datetime NULL,
    C003029 datetime NULL,
    C003030 nvarchar(max) NULL,
    C003031 nvarchar(max) NULL,
    C003032 nvarchar(max) NULL
);
GO

CREATE TABLE dbo.C004 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL,
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    A024ID int NOT NULL,
    C004001 nvarchar(max) NULL,
    C004002 nvarchar(max) NULL,
    C004003 int NOT NULL,
    C004004 datetime NOT NULL,
    C004005 int NOT NULL,
    C004006 nvarchar(max) NULL,
    C004007 nvarchar(max) NULL,
    C004008 nvarchar(max) NULL,
    C004009 nvarchar(max) NULL,
    C004010 nvarchar(max) NULL,
    C004011 nvarchar(max) NULL,
    C004012 nvarchar(max) NULL,
    C004013 nvarchar(max) NULL,
    C004014 nvarchar(max) NULL,
    C004015 nvarchar(max) NULL,
    C004016 nvarchar(max) NULL,
    C004017 nvarchar(max) NULL,
    C004018 nvarchar(max) NULL,
    C004019 nvarchar(max) NULL,
    C004020 datetime NOT NULL,
    C004021 nvarchar(max) NULL,
    C004022 nvarchar(max) NULL,
    C004023 nvarchar(max) NULL,
    C004024 nvarchar(max) NULL,
    C004025 nvarchar(max) NULL,
    C004026 nvarchar(max) NULL,
    C004027 nvarchar(max) NULL,
    C004028 nvarchar(max) NULL,
    C004029 nvarchar(max) NULL,
    C004030 nvarchar(max) NULL,
    C004031 nvarchar(max) NULL,
    C004032 nvarchar(max) NULL,
    C004033 nvarchar(max) NULL,
    C004034 nvarchar(max) NULL,
    C004035 nvarchar(max) NULL,
    C004036 int NOT NULL,
    C004037 nvarchar(max) NULL,
    C004038 nvarchar(max) NULL,
    C004039 datetime NULL,
    C004040 datetime NULL,
    C004041 nvarchar(max) NULL,
    C004042 nvarchar(max) NULL,
    C004043 nvarchar(max) NULL,
    C004044 nvarchar(max) NULL,
    C004045 nvarchar(max) NULL,
    C004046 nvarchar(max) NULL,
    C004047 nvarchar(max) NULL,
    C004048 nvarchar(max) NULL,
    C004049 nvarchar(max) NULL,
    C004050 nvarchar(max) NULL,
    C004051 nvarchar(max) NULL,
    C004052 nvarchar(max) NULL,
    C004053 nvarchar(max) NULL,
    C004054 nvarchar(max) NULL,
    C004055 nvarchar(max) NULL,
    C004056 nvarchar(max) NULL,
    C004057 nvarchar(max) NULL,
    C004058 nvarchar(max) NULL,
    C004059 nvarchar(max) NULL,
    C004060 nvarchar(max) NULL,
    C004061 int NOT NULL,
    C004062 datetime NOT NULL,
    C004063 datetime NOT NULL,
    C004064 datetime NOT NULL,
    C004065 nvarchar(max) NULL,
    C004066 nvarchar(max) NULL,
    C004067 nvarchar(max) NULL
);
GO

CREATE TABLE dbo.C005 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL,
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    C002ID int NOT NULL,
    C005001 int NOT NULL,
    C005002 nvarchar(max) NULL,
    C005003 nvarchar(max) NULL,
    C005004 nvarchar(max) NULL,
    C005005 datetime NOT NULL,
    C005006 int NOT NULL,
    C005007 int NOT NULL,
    C005008 int NOT NULL,
    C005009 int NOT NULL,
    C005010 int NOT NULL,
    C005011 int NOT NULL,
    C005012 nvarchar(max) NULL,
    C005013 datetime NOT NULL,
    C005014 datetime NOT NULL
);
GO

CREATE TABLE dbo.C006 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL,
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    C002ID int NOT NULL,
    C006001 int NOT NULL,
    C006002 nvarchar(max) NULL,
    C006003 nvarchar(max) NULL,
    C006004 nvarchar(max) NULL,
    C006005 datetime NOT NULL,
    C006006 datetime NOT NULL,
    C006007 int NOT NULL,
    C006008 nvarchar(max) NULL
);
GO

CREATE TABLE dbo.C007 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL DEFAULT getdate(),
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    C002ID int NOT NULL DEFAULT 0,
    C007001 int NOT NULL DEFAULT 0,
    C007002 nvarchar(max) NULL,
    C007003 datetime NOT NULL DEFAULT getdate(),
    C007004 nvarchar(max) NULL
);
GO

CREATE TABLE dbo.C008 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL,
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    C002ID int NOT NULL,
    C008001 int NOT NULL,
    C008002 nvarchar(max) NULL,
    C008003 nvarchar(max) NULL,
    C008008 nvarchar(max) NULL,
    C008011 datetime NULL,
    C008012 int NOT NULL DEFAULT 0,
    C008013 nvarchar(max) NULL
);
GO

CREATE TABLE dbo.C009 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL,
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    C002ID int NOT NULL,
    C009001 int NOT NULL,
    C009002 int NOT NULL,
    C009003 nvarchar(max) NULL,
    C009004 nvarchar(max) NULL,
    C009005 nvarchar(max) NULL,
    C009006 nvarchar(max) NULL
);
GO

CREATE TABLE dbo.C010 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL,
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    C002ID int NOT NULL,
    C010001 int NOT NULL,
    C010002 nvarchar(max) NULL,
    C010003 nvarchar(max) NULL,
    C010004 int NOT NULL,
    C010005 nvarchar(max) NULL
);
GO

CREATE TABLE dbo.C011 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL,
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    C002ID int NOT NULL,
    C011001 nvarchar(max) NULL,
    C011002 nvarchar(max) NULL
);
GO

CREATE TABLE dbo.C025 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL DEFAULT getdate(),
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    C025001 nvarchar(max) NULL,
    C025002 nvarchar(max) NULL,
    C025003 nvarchar(max) NULL,
    C025004 nvarchar(max) NULL,
    C025005 nvarchar(max) NULL
);
GO

CREATE TABLE dbo.C026 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL DEFAULT getdate(),
    Updater nvarchar(50) NULL,
    UpdateTime datetime NULL,
    C026001 nvarchar(max) NULL,
    C026002 nvarchar(max) NULL,
    C026003 nvarchar(max) NULL,
    C026004 nvarchar(max) NULL,
    C026005 nvarchar(max) NULL,
    C026006 nvarchar(max) NULL
);
GO

-- Tables that only the SQL names (no entity class). Columns are those the SQL and the result
-- models use.

-- A020/A021: read only as SELECT * FROM dbo.A021 a LEFT JOIN dbo.A020 b ON a.A020ID=b.ID
-- WHERE b.A020001=1, into a model with ID, A021001, A021002. A021's ID comes first in that
-- result, so it is the ID the model receives.
CREATE TABLE dbo.A020 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    A020001 int NULL
);
GO

CREATE TABLE dbo.A021 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    A020ID int NULL,
    A021001 nvarchar(max) NULL,
    A021002 nvarchar(max) NULL
);
GO

-- A025: operator to department pairs, written as (A004ID, C001ID, Creator, CreateTime).
CREATE TABLE dbo.A025 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    A004ID int NOT NULL,
    C001ID int NOT NULL,
    Creator nvarchar(50) NULL,
    CreateTime datetime NOT NULL DEFAULT getdate()
);
GO

-- C015: terminal settings, only selected (as DiningMode, Quota, DiningLimit, WalletMode,
-- Deduction, SchoolTime) into a model that has none of those names, so nothing fixes their
-- types; text holds any value.
CREATE TABLE dbo.C015 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    C015005 nvarchar(max) NULL,
    C015006 nvarchar(max) NULL,
    C015007 nvarchar(max) NULL,
    C015008 nvarchar(max) NULL,
    C015009 nvarchar(max) NULL,
    C015010 nvarchar(max) NULL
);
GO

-- D002: time periods. D002007 is read as 60 groups of 4 decimal digits (at least 240
-- characters); D002001 is only selected.
CREATE TABLE dbo.D002 (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    D002001 nvarchar(max) NULL,
    D002005 int NULL,
    D002007 nvarchar(max) NULL
);
GO

-- Integer to upper-case hex digits without prefix or padding (0 gives '0'); callers pad with
-- right('0000'+...,4). A negative value gives its 32-bit two's complement.
CREATE FUNCTION dbo.f_int2hex(@i int)
RETURNS nvarchar(50)
AS
BEGIN
    DECLARE @n bigint;
    DECLARE @r nvarchar(50);
    IF @i IS NULL
        RETURN NULL;
    SET @n = @i;
    IF @n < 0
        SET @n = @n + 4294967296;
    SET @r = '';
    WHILE @n > 0
    BEGIN
        SET @r = SUBSTRING('0123456789ABCDEF', @n % 16 + 1, 1) + @r;
        SET @n = @n / 16;
    END
    IF @r = ''
        SET @r = '0';
    RETURN @r;
END
GO

-- Hex digits (either case) to int; 8 digits are read as a 32-bit value ('FFFFFFFF' gives -1).
-- An empty string gives 0; a character that is not a hex digit gives NULL.
CREATE FUNCTION dbo.f_hex2int(@h nvarchar(50))
RETURNS int
AS
BEGIN
    DECLARE @r bigint;
    DECLARE @p int;
    DECLARE @d int;
    IF @h IS NULL
        RETURN NULL;
    SET @r = 0;
    SET @p = 1;
    WHILE @p <= LEN(@h)
    BEGIN
        SET @d = CHARINDEX(SUBSTRING(@h, @p, 1), '0123456789ABCDEF0123456789abcdef');
        IF @d = 0
            RETURN NULL;
        SET @r = @r * 16 + (@d - 1) % 16;
        SET @p = @p + 1;
    END
    IF @r > 2147483647
        SET @r = @r - 4294967296;
    RETURN @r;
END
GO

-- One dining record from a canteen terminal, stored as a B010 record the way terminal swipes
-- are stored: the terminal is the single B002 row whose serial (B002004) is @sn, otherwise
-- nothing is stored; the person is the C002 row whose number (C002001) is @person, or 0; the
-- point number comes from the terminal's B016 point. The caller passes '' for @name, @mark and
-- @replyresult and reads nothing back, so those three are accepted and not used.
CREATE PROCEDURE p_devicerecord
    @person nvarchar(50),
    @name nvarchar(50),
    @skkh nvarchar(50),
    @sn nvarchar(50),
    @dtime datetime,
    @mark nvarchar(50),
    @replyresult nvarchar(200)
AS
BEGIN
    DECLARE @devices int;
    DECLARE @B002ID int;
    DECLARE @C002ID int;
    DECLARE @point nvarchar(max);
    SET @devices = 0;
    SET @B002ID = 0;
    SET @C002ID = 0;
    SET @point = '';
    SELECT @devices = count(*) FROM B002 WHERE B002004 = @sn;
    IF @devices = 1
    BEGIN
        SELECT @B002ID = ID FROM B002 WHERE B002004 = @sn;
        SELECT @C002ID = ID FROM C002 WHERE C002001 = @person;
        SELECT @point = b.B016001 FROM B016 b INNER JOIN B017 a ON a.B016ID = b.ID WHERE a.B002ID = @B002ID;
        INSERT INTO B010(B002ID, C002ID, B010001, B010002, B010003, B010004, B010005, B010006,
                         B010007, B010008, B010009, B010010, B010011, B010012, Creator, CreateTime)
        VALUES(@B002ID, @C002ID, @sn, @point, '', '', @dtime, @skkh,
               0, 0, 0, '', 0, 0, 'nhsys', getdate());
    END
END
GO
