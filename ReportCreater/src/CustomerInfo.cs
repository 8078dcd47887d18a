/*
 * Holds one customer record as trimmed strings, built from the current row of a SqlDataReader on
 * which Read has already returned true, as getCustomerInfo does. Columns are read by name, so the
 * query must return every column named in the constructor, including the host name and BOM key
 * taken from the BOM tables.
 */
using System;
using System.Data.SqlClient;

namespace ReportCreater {
    /// <summary>
    /// Properties can only be set inside the class, and only the constructor sets them, so each
    /// instance keeps the values of the row it was built from.
    /// </summary>
    class CustomerInfo {
        public String SrsId { get; private set; }
        public String CustomerContractNo { get; private set; }
        public String CustomerContractName { get; private set; }
        public String CustomerContractKana { get; private set; }
        public String CustomerInstallationPlace { get; private set; }
        public String CustomerSectionName { get; private set; }
        public String CustomerPostalCode { get; private set; }
        public String CustomerAddress { get; private set; }
        public String CustomerTelephone { get; private set; }
        public String CustomerCustomerName { get; private set; }
        public String CustomerAdminMail { get; private set; }
        public String CustomerModelName { get; private set; }
        public String CustomerEdpCode { get; private set; }
        public String CustomerServerSerial { get; private set; }
        public String CustomerServerOs { get; private set; }
        public String CustomerServicepack { get; private set; }
        public String CustomerEngineerAffiliation { get; private set; }
        public String CustomerEngineerName { get; private set; }
        public String CustomerEngineerNo { get; private set; }
        public String CustomerOperatingAffiliation { get; private set; }
        public String CustomerMaintenanceClass { get; private set; }
        public String CustomerBomLicense { get; private set; }
        public String CustomerUserSystemCode { get; private set; }
        public String CustomerBomVersion { get; private set; }
        public String CustomerAlphaCode { get; private set; }
        public String CustomerSealNo { get; private set; }
        public String CustomerModelClass { get; private set; }
        public String HostName { get; private set; }
        public String BomUniqueKey { get; private set; }
        public String CustomerAlphaCodeOld { get; private set; }
        public String CustomerAlphaCodeDate { get; private set; }

        /// <summary>
        /// Each column is looked up by name, turned into text with ToString and trimmed of
        /// surrounding white space. A database NULL is a DBNull whose text is empty, so it becomes
        /// an empty string; a column missing from the row makes the indexer throw, so no partly
        /// filled object is returned.
        /// </summary>
        public CustomerInfo(SqlDataReader row) {
            // Matches the id used in the WHERE clause of getCustomerInfo.
            SrsId = row["fld_s_srs_id"].ToString().Trim();
            CustomerContractNo = row["fld_s_customer_contract_no"].ToString().Trim();
            CustomerContractName = row["fld_s_customer_contract_name"].ToString().Trim();
            CustomerContractKana = row["fld_s_customer_contract_kana"].ToString().Trim();
            CustomerInstallationPlace = row["fld_s_customer_installation_place"].ToString().Trim();
            CustomerSectionName = row["fld_s_customer_section_name"].ToString().Trim();
            CustomerPostalCode = row["fld_s_customer_postal_code"].ToString().Trim();
            CustomerAddress = row["fld_s_customer_address"].ToString().Trim();
            CustomerTelephone = row["fld_s_customer_telephone"].ToString().Trim();
            CustomerCustomerName = row["fld_s_customer_customer_name"].ToString().Trim();
            CustomerAdminMail = row["fld_s_customer_admin_mail"].ToString().Trim();
            CustomerModelName = row["fld_s_customer_model_name"].ToString().Trim();
            CustomerEdpCode = row["fld_s_customer_edp_code"].ToString().Trim();
            CustomerServerSerial = row["fld_s_customer_server_serial"].ToString().Trim();
            CustomerServerOs = row["fld_s_customer_server_os"].ToString().Trim();
            CustomerServicepack = row["fld_s_customer_servicepack"].ToString().Trim();
            CustomerEngineerAffiliation = row["fld_s_customer_engineer_affiliation"].ToString().Trim();
            CustomerEngineerName = row["fld_s_customer_engineer_name"].ToString().Trim();
            CustomerEngineerNo = row["fld_s_customer_engineer_no"].ToString().Trim();
            CustomerOperatingAffiliation = row["fld_s_customer_operating_affiliation"].ToString().Trim();
            CustomerMaintenanceClass = row["fld_s_customer_maintenance_class"].ToString().Trim();
            CustomerBomLicense = row["fld_s_customer_bom_license"].ToString().Trim();
            CustomerUserSystemCode = row["fld_s_customer_user_system_code"].ToString().Trim();
            CustomerBomVersion = row["fld_s_customer_bom_version"].ToString().Trim();
            CustomerAlphaCode = row["fld_s_customer_alpha_code"].ToString().Trim();
            CustomerSealNo = row["fld_s_customer_seal_no"].ToString().Trim();
            CustomerModelClass = row["fld_s_customer_model_class"].ToString().Trim();
            // These two come from the BOM link and BOM tables in the joined query rather than the
            // customer table.
            HostName = row["fld_s_host_name"].ToString().Trim();
            // Stored as its text form even if the column is numeric, as with every other property
            // here.
            BomUniqueKey = row["fld_n_bom_unique_key"].ToString().Trim();
            CustomerAlphaCodeOld = row["fld_s_customer_alpha_code_old"].ToString().Trim();
            // The property name drops the column's datetime suffix; whatever the column type, only
            // the value's text form is kept, so its format follows how that type turns into text.
            CustomerAlphaCodeDate = row["fld_s_customer_alpha_code_datetime"].ToString().Trim();
        }
    }
}
