-- The five district tables that DistrictInfoMySql reads, loaded with the sample of Data/*.xml
-- (the same files DistrictSelect.resx embeds). Run from this folder:
--   mariadb --local-infile=1 DATABASE < District.sql
SET NAMES utf8mb4;

DROP TABLE IF EXISTS district_regionals, district_provinces, district_cities, district_districts, district_township;

CREATE TABLE district_regionals (
    RegionalID INT NOT NULL PRIMARY KEY,
    Name VARCHAR(32) NOT NULL
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE district_provinces (
    ProvinceID INT NOT NULL PRIMARY KEY,
    Name VARCHAR(32) NOT NULL,
    PY VARCHAR(16) NULL,
    RegionalID INT NOT NULL,
    KEY (RegionalID)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE district_cities (
    CityID INT NOT NULL PRIMARY KEY,
    Name VARCHAR(32) NOT NULL,
    PY VARCHAR(16) NULL,
    ZipCode VARCHAR(8) NULL,
    ProvinceID INT NOT NULL,
    KEY (ProvinceID)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE district_districts (
    DistrictID INT NOT NULL PRIMARY KEY,
    Name VARCHAR(32) NOT NULL,
    CityID INT NOT NULL,
    KEY (CityID)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE district_township (
    TownshipID INT NOT NULL PRIMARY KEY,
    Name VARCHAR(32) NOT NULL,
    DistrictID INT NOT NULL,
    KEY (DistrictID)
) DEFAULT CHARSET = utf8mb4;

LOAD XML LOCAL INFILE 'Data/Regionals.xml' INTO TABLE district_regionals CHARACTER SET utf8mb4
    ROWS IDENTIFIED BY '<Regional>' (@ID, @RegionalName)
    SET RegionalID = @ID, Name = @RegionalName;
LOAD XML LOCAL INFILE 'Data/Provinces.xml' INTO TABLE district_provinces CHARACTER SET utf8mb4
    ROWS IDENTIFIED BY '<Province>' (@ID, @ProvinceName, @PY, @RID)
    SET ProvinceID = @ID, Name = @ProvinceName, PY = @PY, RegionalID = @RID;
LOAD XML LOCAL INFILE 'Data/Cities.xml' INTO TABLE district_cities CHARACTER SET utf8mb4
    ROWS IDENTIFIED BY '<City>' (@ID, @CityName, @PY, @PID, @ZipCode)
    SET CityID = @ID, Name = @CityName, PY = @PY, ZipCode = @ZipCode, ProvinceID = @PID;
LOAD XML LOCAL INFILE 'Data/Districts.xml' INTO TABLE district_districts CHARACTER SET utf8mb4
    ROWS IDENTIFIED BY '<District>' (@ID, @DistrictName, @CID)
    SET DistrictID = @ID, Name = @DistrictName, CityID = @CID;
LOAD XML LOCAL INFILE 'Data/Townships.xml' INTO TABLE district_township CHARACTER SET utf8mb4
    ROWS IDENTIFIED BY '<Township>' (@ID, @TownshipName, @DID)
    SET TownshipID = @ID, Name = @TownshipName, DistrictID = @DID;
