/*
 * Looks up one customer record for an SRS id by joining a BOM-to-SRS link table, the customer
 * table and the BOM table, and wraps the first matching row in a CustomerInfo. Single quotes in
 * the id are doubled so it stays inside one quoted literal of the SQL text. BOMSrsInfo holds a BOM
 * key and SRS id pair.
 */
using System;
using System.Data.SqlClient;

namespace ReportCreater {
    class BOMUpdateDb : ArchiveDbBase {
        public BOMUpdateDb(String serverName, String dbName, String userId, String password, int connectTimeout, int commandTimeout)
            : base(serverName, dbName, userId, password, connectTimeout, commandTimeout) {
        }

        // CustomerInfo取得
        // 入力項目：
        //   String       srsId SRSID
        // 入力戻り値：
        //   成功： CustomerInfoデータ
        //   失敗： null
        public CustomerInfo getCustomerInfo(String srsId) {
            // SELECT文創成
            String select_str = String.Format(" SELECT" +
            "\tbom.fld_s_host_name," +
            "\tbas.fld_n_bom_unique_key," +
            "\tcus.* FROM " +
            "\ttbl_m_bom_srs AS bas," +
            " tbl_m_srs_customer AS cus," +
            " tbl_m_bom AS bom WHERE " +
            "\tbas.fld_s_srs_id = '{0}' AND" +
            "\tbas.fld_n_bom_unique_key = bom.fld_n_bom_unique_key AND bas.fld_s_srs_id = cus.fld_s_srs_id",
                srsId.Replace("'", "''"));
            // 検索実行
            using (SqlDataReader dr = dbAccessor.ExecuteQuery(select_str)) {
                // 読み込み実行
                if (dr.Read()) {
                    // Only the first row is used; any further rows from the join are ignored, and
                    // the using block closes the reader on return.
                    return new CustomerInfo(dr);
                }
            }
            // Reached when the join yields no row, for example an id that has no customer row or
            // no BOM row.
            return null;
        }
    }
    class BOMSrsInfo {
        public String NBomUniqueKey { get; private set; }
        public String SSrsId { get; private set; }

        public BOMSrsInfo(String bomUniqueKey, String srsId) {
            NBomUniqueKey = bomUniqueKey;
            SSrsId = srsId;
        }
    }
}
