-- Schema of the update server's database on Microsoft SQL Server, as the SQL Server stand-in (SqlServerStandIn)
-- serves it from SQLite: the tables and columns that ReportCreater's BOMUpdateDb.getCustomerInfo reads.
CREATE TABLE tbl_m_bom (
    fld_n_bom_unique_key INT PRIMARY KEY,
    fld_s_host_name NVARCHAR(256) COLLATE NOCASE
);

CREATE TABLE tbl_m_bom_srs (
    fld_s_srs_id NVARCHAR(64) COLLATE NOCASE,
    fld_n_bom_unique_key INT
);

CREATE TABLE tbl_m_srs_customer (
    fld_s_srs_id NVARCHAR(64) COLLATE NOCASE PRIMARY KEY,
    fld_s_customer_contract_no NVARCHAR(256) COLLATE NOCASE,
    fld_s_customer_contract_name NVARCHAR(256) COLLATE NOCASE,
    fld_s_customer_contract_kana NVARCHAR(256) COLLATE NOCASE,
    fld_s_customer_installation_place NVARCHAR(256) COLLATE NOCASE,
    fld_s_customer_section_name NVARCHAR(256) COLLATE NOCASE,
    fld_s_customer_postal_code NVARCHAR(256) COLLATE NOCASE,
    fld_s_customer_address NVARCHAR(256) COLLATE NOCASE,
    fld_s_customer_telephone NVARCHAR(256) COLLATE NOCASE,
    fld_s_customer_customer_name NVARCHAR(256) COLLATE NOCASE,
    fld_s_customer_admin_mail NVARCHAR(256) COLLATE NOCASE,
    fld_s_customer_model_name NVARCHAR(256) COLLATE NOCASE,
    fld_s_customer_edp_code NVARCHAR(256) COLLATE NOCASE,
    fld_s_customer_server_serial NVARCHAR(256) COLLATE NOCASE,
    fld_s_customer_server_os NVARCHAR(256) COLLATE NOCASE,
    fld_s_customer_servicepack NVARCHAR(256) COLLATE NOCASE,
    fld_s_customer_engineer_affiliation NVARCHAR(256) COLLATE NOCASE,
    fld_s_customer_engineer_name NVARCHAR(256) COLLATE NOCASE,
    fld_s_customer_engineer_no NVARCHAR(256) COLLATE NOCASE,
    fld_s_customer_operating_affiliation NVARCHAR(256) COLLATE NOCASE,
    fld_s_customer_maintenance_class NVARCHAR(256) COLLATE NOCASE,
    fld_s_customer_bom_license NVARCHAR(256) COLLATE NOCASE,
    fld_s_customer_user_system_code NVARCHAR(256) COLLATE NOCASE,
    fld_s_customer_bom_version NVARCHAR(256) COLLATE NOCASE,
    fld_s_customer_alpha_code NVARCHAR(256) COLLATE NOCASE,
    fld_s_customer_seal_no NVARCHAR(256) COLLATE NOCASE,
    fld_s_customer_model_class NVARCHAR(256) COLLATE NOCASE,
    fld_s_customer_alpha_code_old NVARCHAR(256) COLLATE NOCASE,
    fld_s_customer_alpha_code_datetime NVARCHAR(256) COLLATE NOCASE
);
