/*
 * Loads the first worksheet of an .xlsx user file into a dictionary keyed by trimmed user ID, then
 * answers lookups from it. Parse must run before GetUserInfo. Each call to Parse replaces the
 * previous contents, and a failed parse can leave the table empty or partly filled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using OfficeOpenXml;

namespace ReportCreater
{
    /// <summary>
    /// ユーザー情報ファイル（.xlsx）の読み込み
    /// 先頭シートの1行目は見出し、2行目以降の列は
    /// ユーザーID、契約書番号、会社名、コンピューター名、シール番号、出力月の順。
    /// </summary>
    public class UserInfoExcel
    {
        private Dictionary<string, UserInfo> userInfoTable = new Dictionary<string, UserInfo>();

        /// <summary>
        /// ファイルを読み込む
        /// </summary>
        /// <returns>true:成功 false:開けない、または形式が違う</returns>
        public bool Parse(string path)
        {
            userInfoTable.Clear();
            try
            {
                using (ExcelPackage package = new ExcelPackage(new FileInfo(path)))
                {
                    if (package.Workbook.Worksheets.Count == 0) return false;
                    ExcelWorksheet sheet = package.Workbook.Worksheets[1];
                    // Dimension is null for a sheet with no cells, which is reported as a wrong
                    // format.
                    if (sheet.Dimension == null) return false;
                    for (int row = 2; row <= sheet.Dimension.End.Row; row++)
                    {
                        string userId = sheet.Cells[row, 1].Text.Trim();
                        // Blank IDs are skipped, and for a repeated ID only the first row is kept;
                        // for example, if rows 2 and 5 both hold ID A, row 2 is kept.
                        if (userId.Length == 0 || userInfoTable.ContainsKey(userId)) continue;
                        // Text gives the cell's displayed text, and only the ID is trimmed.
                        userInfoTable.Add(userId, new UserInfo(userId, sheet.Cells[row, 4].Text, sheet.Cells[row, 3].Text,
                            sheet.Cells[row, 2].Text, sheet.Cells[row, 5].Text, sheet.Cells[row, 6].Text));
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("{0}", ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// ユーザーIDで1行を引く
        /// </summary>
        /// <returns>見つからないときは null</returns>
        public UserInfo GetUserInfo(string userId)
        {
            UserInfo userInfo;
            if (userId != null && userInfoTable.TryGetValue(userId, out userInfo)) return userInfo;
            return null;
        }
    }
}
