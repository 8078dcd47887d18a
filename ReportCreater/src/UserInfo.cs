/*
 * Holds one row of the user information sheet as public string fields, set once through the
 * constructor and looked up elsewhere by user ID.
 */
namespace ReportCreater
{
    /// <summary>
    /// ユーザー情報（情報シートの1行）
    /// </summary>
    public class UserInfo
    {
        public string UserId;           // ユーザーID（インスタンス名）
        public string ContractNumber;   // 契約書番号
        public string CompanyName;      // 会社名
        public string ComputerName;     // コンピューター名
        public string SealNumber;       // シール番号
        public string OutputMonth;      // 出力月

        /// <summary>
        /// Parameter order differs from the field order: computer name comes second and contract
        /// number fourth.
        /// </summary>
        public UserInfo(string userId, string computerName, string companyName, string contractNumber, string sealNumber, string outputMonth)
        {
            UserId = userId;
            ComputerName = computerName;
            CompanyName = companyName;
            ContractNumber = contractNumber;
            SealNumber = sealNumber;
            OutputMonth = outputMonth;
        }
    }
}
