/*
 * Reads the stored license keys, decodes each into product code, term, licence count and extra
 * info through License, and narrows them down to one active report license. GetLicenseList pairs
 * each key with the Data and Mark entries at the same index in the settings.
 * GetReportLicenseInfoList keeps the entries whose Mark is "0" and whose product code is
 * PRODUCT_CODE or PRODUCT_CODE_EX, and GetActiveLicenseInfo picks one of those. A Term equal to
 * TERM_LIFETIME means no expiry; otherwise the expiry date comes from Data.
 */
using System;
using System.Collections.Generic;
using ReportCreater;
using ReportWizard.Properties;

namespace ReportWizard
{
    /// <summary>
    /// ライセンス情報管理クラスです。
    /// </summary>
    class LicenseInfo
    {
        #region Constrant

        /// <summary>
        /// 部品構成レポート ActivePackは 12500 レポート ProResはカスタマイズなしで作成されたライセンスキーにのみ有効
        /// </summary>
        public const int PRODUCT_CODE = 12500;
        /// <summary>
        /// The second report product code accepted alongside PRODUCT_CODE; IsEvaluationVersion
        /// still treats it as evaluation.
        /// </summary>
        public const int PRODUCT_CODE_EX = 12501;

        /// <summary>
        /// 無期限を表す有効期限の値。
        /// </summary>
        private const int TERM_LIFETIME = 4095;

        #endregion


        #region Fields

        /// <summary>
        /// 有効期限データ。
        /// </summary>
        public string Data;

        /// <summary>
        /// マーク。
        /// </summary>
        public string Mark;

        #endregion


        #region public static メソッド

        /// <summary>
        /// レジストリから有効な登録キーを取得します。
        /// </summary>
        /// <returns>有効な登録キー一覧</returns>
        public static List<LicenseInfo> GetLicenseList()
        {
            List<LicenseInfo> licenseList = new List<LicenseInfo>();
            // LicenseKey, Data and Mark are parallel collections indexed together. If Data or Mark
            // is shorter, or a key fails to decode, the exception is swallowed and that entry is
            // left out, so the result can be shorter than LicenseKey.
            for (int i = 0; i < Properties.Settings.Default.LicenseKey.Count; i++)
            {
                try
                {
                    string licenceKey = Settings.Default.LicenseKey[i];
                    string data = Settings.Default.Data[i];
                    string mark = Settings.Default.Mark[i];
                    LicenseInfo licenseInfo = new LicenseInfo(licenceKey);
                    licenseInfo.Data = data;
                    licenseInfo.Mark = mark;
                    licenseList.Add(licenseInfo);
                }
                catch 
                {
                
                }
            }
            return licenseList;
        }

        /// <summary>
        /// レポートのライセンス情報を取得します。
        /// </summary>
        /// <returns>レポートのライセンス情報</returns>
        public static List<LicenseInfo> GetReportLicenseInfoList()
        {
            List<LicenseInfo> retList = new List<LicenseInfo>();
            List<LicenseInfo> licenseInfoList = LicenseInfo.GetLicenseList();
            foreach (LicenseInfo licenseInfo in licenseInfoList)
            {
                // Only entries whose Mark is exactly "0" count; a null Mark is skipped as well.
                if (licenseInfo.Mark != "0")
                {
                    continue;
                }
                if (licenseInfo.ProductCode == LicenseInfo.PRODUCT_CODE ||
                    licenseInfo.ProductCode == LicenseInfo.PRODUCT_CODE_EX)
                {
                    retList.Add(licenseInfo);
                }
            }
            return retList;
        }

        /// <summary>
        /// 有効レポートが所持しているライセンス情報を取得します。
        /// </summary>
        /// <returns>有効レポートが所持しているライセンス情報</returns>
        public static LicenseInfo GetActiveLicenseInfo()
        {
            LicenseInfo ret = null;
            List<LicenseInfo> licenseInfoList = LicenseInfo.GetReportLicenseInfoList();
            foreach (LicenseInfo licenseInfo in licenseInfoList)
            {
                if (licenseInfo.Term != TERM_LIFETIME)
                {
                    DateTime date;
                    License.GetTermValidity(licenseInfo.Data.ToString(), out date);
                }

                // This test is false only when the current pick has PRODUCT_CODE and the candidate
                // has PRODUCT_CODE_EX. Once a PRODUCT_CODE key is chosen, no EX key can replace
                // it, while a PRODUCT_CODE key can still replace an EX one.
                if (ret == null ||
                    ret.ProductCode != LicenseInfo.PRODUCT_CODE || licenseInfo.ProductCode != LicenseInfo.PRODUCT_CODE_EX) // ActivePack選択中はProに切り替えない
                {
                    // Among allowed candidates the larger Term wins, and <= lets a later entry win
                    // a tie. Example: with an EX key of term 100 chosen, a PRODUCT_CODE key of
                    // term 50 fails 100 <= 50 and is rejected, while one of term 100 passes and
                    // replaces it.
                    if (ret == null || // 初回のみ true
                        ret.Term <= licenseInfo.Term) // 期限が長いものを優先して使用
                    {
                        ret = licenseInfo;
                    }
                }
            }
            // Null when no stored key passes the filters.
            return ret;
        }

        #endregion


        #region Properties

        /// <summary>
        /// 登録キー。
        /// </summary>
        public string LicenseKey
        {
            get;
            private set;
        }

        /// <summary>
        /// 使用可否。
        /// </summary>
        public bool Enable
        {
            get;
            private set;
        }

        /// <summary>
        /// 製品コード。
        /// </summary>
        public int ProductCode
        {
            get;
            private set;
        }

        /// <summary>
        /// 有効期限を表す値。
        /// </summary>
        public int Term
        {
            get;
            private set;
        }

        /// <summary>
        /// ライセンス数。
        /// </summary>
        public int LicenceNum
        {
            get;
            private set;
        }

        /// <summary>
        /// 予備領域。
        /// </summary>
        public int AddInfo
        {
            get;
            private set;
        }

        #endregion


        /// <summary>
        /// 初期化を行います。
        /// </summary>
        /// <param name="licenseKey">登録キー</param>
        public LicenseInfo(string licenseKey)
        {
             int productCode;
             int term;
             int licenceNum;
             int addInfo;
             // Decoding happens once here, so the numeric properties are fixed afterwards; Data
             // and Mark start null until GetLicenseList assigns them.
             License.GetLicenceKey(licenseKey, out productCode, out term, out licenceNum, out addInfo);

             LicenseKey = licenseKey;
             // Enable comes from a separate License.CheckLicenceKey call and is not consulted by
             // the selection methods above.
             Enable = License.CheckLicenceKey(licenseKey);
             ProductCode = productCode;
             Term = term;
             LicenceNum = licenceNum;
             AddInfo = addInfo;
             Data = null;
             Mark = null;
        }

        /// <summary>
        /// 評価版か判定します。
        /// </summary>
        /// <returns></returns>
        public bool IsEvaluationVersion()
        {
            // Any product code other than PRODUCT_CODE, including PRODUCT_CODE_EX, counts as
            // evaluation.
            return this.ProductCode != PRODUCT_CODE; 
        }

        // 有効期限
        public DateTime GetExpirationDate()
        {
            DateTime date;

            // A lifetime term maps to DateTime.MaxValue, which is later than any real date; other
            // terms are read from Data.
            if (this.Term == TERM_LIFETIME)
            {
                date = DateTime.MaxValue;
            }
            else
            {
                License.GetTermValidity(this.Data, out date);
            }

            return date;
        }

        public override string ToString()
        {
            System.Text.StringBuilder buf = new System.Text.StringBuilder();
            buf.Append("Key:[").Append(this.LicenseKey);
            buf.Append("] Enable:[").Append(this.Enable);
            buf.Append("] ProductCode:[").Append(this.ProductCode);
            buf.Append("] Term:[").Append(this.Term);
            buf.Append("] LicenceNum:[").Append(this.LicenceNum);
            buf.Append("] AddInfo:[").Append(this.AddInfo);
            buf.Append("] Data:[").Append(this.Data);
            buf.Append("] Mark:[").Append(this.Mark);
            // Goes through GetExpirationDate, so a non-lifetime license reads its Data here as
            // well.
            buf.Append("] ExpirationDate:[").Append(this.GetExpirationDate());
            buf.Append("]");
            return buf.ToString();
        }
    }
}
