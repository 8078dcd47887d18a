-- Schema of an instance's store for the BomHelperWrap.dll stand-in: $BOMHELPER_STORE_DIR/<instance>.db
-- (SQLite). The tables and columns are those the queries of 001 BomVmCommon/ArchiveDbHelper.cs read.
-- Times are time_t (UTC seconds); Target '' is the ESX host, any other Target is a VM's ID.

-- Inventory: key/value snapshots; one collection writes the host and all VMs with the same DateTime
CREATE TABLE VmInventory(
  Target       TEXT    NOT NULL,
  DateTime     INTEGER NOT NULL,
  PropertyName TEXT    NOT NULL,   -- e.g. config.name, hardware.memorySize, guest.net.0.ipAddress.0
  Value        TEXT);

-- Datastores of the host (Target '') and disks of the guests (Name '/' or a drive letter)
CREATE TABLE VmDatastore(
  Target    TEXT    NOT NULL,
  DateTime  INTEGER NOT NULL,
  Name      TEXT    NOT NULL,
  Type      TEXT,
  Capacity  INTEGER,               -- bytes, > 0
  FreeSpace INTEGER);              -- bytes

-- Performance counters: CPU, Memory, Disk, Network in GroupString
CREATE TABLE VmPerfMaster(
  CounterID   INTEGER PRIMARY KEY,
  CounterName TEXT,
  GroupString TEXT,
  UnitsString TEXT,
  Summary     TEXT);

CREATE TABLE VmPerfDetail(
  Target    TEXT    NOT NULL,
  CounterID INTEGER NOT NULL,      -- VmPerfMaster.CounterID
  Instance  TEXT    NOT NULL,      -- '' = the aggregate
  DateTime  INTEGER NOT NULL,
  Value     REAL);

-- Hardware sensors
CREATE TABLE VmHardwareMaster(
  HardwareID  INTEGER PRIMARY KEY,
  GroupString TEXT,
  Sensor      TEXT);

CREATE TABLE VmHardware(
  HardwareID     INTEGER NOT NULL, -- VmHardwareMaster.HardwareID
  DateTime       INTEGER NOT NULL,
  Status         TEXT,
  CurrentReading TEXT);            -- e.g. "25 C"
