CREATE TABLE Components (ID INTEGER PRIMARY KEY, TableName TEXT, "Group" INTEGER, SubComponentKey TEXT, Picture TEXT);
CREATE TABLE Groups (ID INTEGER PRIMARY KEY, ParentID INTEGER, PathKey TEXT, Picture TEXT);
CREATE TABLE PathKeys (PathKey TEXT PRIMARY KEY, Path TEXT);
CREATE TABLE Fingerprint (ID INTEGER PRIMARY KEY, Guid TEXT, Picture TEXT);
CREATE TABLE Gauges (Gauge TEXT PRIMARY KEY, Thickness REAL);
-- one size table per component, named by Components.TableName:
-- (ID INTEGER PRIMARY KEY, DESCRIPTION TEXT, PICTURE TEXT, then the component's own size fields)
