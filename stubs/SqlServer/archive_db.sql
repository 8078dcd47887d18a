-- Schema of the archive database on Microsoft SQL Server, as the SQL Server stand-in (SqlServerStandIn) serves it
-- from SQLite: the tables and columns that ReportCreater's ArchiveDb and ReportWizard's ArchiveDb query.
-- Dates are stored as text 'yyyy-MM-dd HH:mm:ss.fff'; text compares without case, as SQL Server's default collation.
CREATE TABLE bom_machine (
    machine_id INT PRIMARY KEY,
    machine_name NVARCHAR(256) COLLATE NOCASE
);

CREATE TABLE bom_product_info (
    product_code NVARCHAR(16) COLLATE NOCASE,
    service_release_code NVARCHAR(16) COLLATE NOCASE,
    product_name NVARCHAR(256) COLLATE NOCASE,
    service_release_name NVARCHAR(256) COLLATE NOCASE,
    product_type NVARCHAR(256) COLLATE NOCASE,
    PRIMARY KEY (product_code, service_release_code)
);

CREATE TABLE bom_instance (
    instance_setup_id INT PRIMARY KEY,
    machine_id INT,
    instance_name NVARCHAR(256) COLLATE NOCASE,
    instance_num INT,
    product_code NVARCHAR(16) COLLATE NOCASE,
    service_release_code NVARCHAR(16) COLLATE NOCASE
);

CREATE TABLE bom_appl (
    appl_setup_id INT PRIMARY KEY,
    instance_setup_id INT,
    appl_num INT
);

CREATE TABLE bom_watch (
    watch_setup_id INT PRIMARY KEY,
    appl_setup_id INT,
    watch_num INT,
    watch_on BIT,
    watch_name NVARCHAR(256) COLLATE NOCASE,
    watch_kind NVARCHAR(64) COLLATE NOCASE,
    watch_int_y NVARCHAR(64) COLLATE NOCASE,
    watch_int_y_chktype INT,
    watch_int_r NVARCHAR(64) COLLATE NOCASE,
    watch_int_r_chktype INT,
    watch_comment NVARCHAR(1024) COLLATE NOCASE,
    watch_delete BIT
);

CREATE TABLE bom_watch_condition (
    watch_setup_id INT,
    watch_object_name NVARCHAR(256) COLLATE NOCASE,
    watch_value_name NVARCHAR(256) COLLATE NOCASE,
    watch_option NVARCHAR(256) COLLATE NOCASE,
    watch_scale INT,
    watch_unit_symol NVARCHAR(64) COLLATE NOCASE
);

CREATE TABLE bom_watch_value_string (
    watch_kind NVARCHAR(64) COLLATE NOCASE,
    archive_watch_value BIGINT,
    watch_value_string NVARCHAR(256) COLLATE NOCASE
);

CREATE TABLE bom_archive_watch (
    instance_setup_id INT,
    watch_setup_id INT,
    archive_watch_time DATETIME,
    archive_watch_value NVARCHAR(64) COLLATE NOCASE,
    archive_watch_status INT
);

CREATE TABLE bom_archive_history (
    instance_setup_id INT,
    archive_status_category_num INT,
    archive_status_applname NVARCHAR(256) COLLATE NOCASE,
    archive_status_time DATETIME,
    archive_status_message NVARCHAR(4000) COLLATE NOCASE
);

CREATE TABLE bom_archive_sysinfo_id (
    sysinfo_id INT PRIMARY KEY,
    name_space NVARCHAR(256) COLLATE NOCASE,
    class_name NVARCHAR(256) COLLATE NOCASE,
    property_name NVARCHAR(256) COLLATE NOCASE
);

CREATE TABLE bom_archive_sysinfo (
    instance_setup_id INT,
    sysinfo_id INT,
    archive_time DATETIME,
    set_num INT,
    value NVARCHAR(4000) COLLATE NOCASE
);

CREATE TABLE bom_archive_ntevent (
    instance_setup_id INT,
    archive_ntevent_log_name NVARCHAR(256) COLLATE NOCASE,
    archive_ntevent_generate_time DATETIME,
    archive_ntevent_source NVARCHAR(256) COLLATE NOCASE,
    archive_ntevent_event_type INT,
    archive_ntevent_event_id BIGINT,
    archive_ntevent_category NVARCHAR(256) COLLATE NOCASE,
    archive_ntevent_comp NVARCHAR(256) COLLATE NOCASE,
    archive_ntevent_user NVARCHAR(256) COLLATE NOCASE,
    archive_ntevent_message NVARCHAR(4000) COLLATE NOCASE
);
