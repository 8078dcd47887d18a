/*
 * Validates and decodes 25-character license keys and stores or reads an encrypted expiry date.
 * Each key character becomes a 5-bit value, and StringToBit packs all 125 bits into two 64-bit
 * words. GetBitData gathers every fifth bit from a start offset, and Get25BitChunk or
 * Get20BitChunk folds those bits pairwise with XOR into a field value. CheckLicenceKey combines
 * that decoding with a set-bit count, a check value divisible by 19, an add-info quotient
 * divisible by 23 and the range rules in CheckKeyInfo. SetTermValidity writes an encrypted
 * yyyymmdd string that GetTermValidity parses back, with all zeros meaning no expiry.
 */
using System;

namespace ReportCreater
{
    /// <summary>
    /// Archward Lite ライセンスの提供クラス
    /// </summary>
    public class License
    {
        /// <summary>
        /// 有効期限(30日)
        /// </summary>
        public const Int32 TERM_LIMITED = 30;
        /// <summary>
        /// 有効期限(無制限)
        /// </summary>
        public const Int32 TERM_UNLIMITED = 0x00000FFF;
        /// <summary>
        /// 製品コード(最大)
        /// </summary>
        public const Int32 PRODUCT_CODE_MAX = 0x00007fff;
        /// <summary>
        /// 製品コード(最小)
        /// </summary>
        public const Int32 PRODUCT_CODE_MIN = 0x00000001;
        /// <summary>
        /// 監視ライセンス数
        /// </summary>
        public const Int32 WATCHINGE_ITEMS_MAX = 200;
        /// <summary>
        /// 付加情報(最大)
        /// </summary>
        public const Int32 ADDINFO_MAX = 99;
        /// <summary>
        /// 付加情報(最小)
        /// </summary>
        public const Int32 ADDINFO_MIN = 0;


        /// <summary>
        /// Holds the key bits most-significant first: characters 1 to 12 and the top four bits of
        /// character 13 fill hBit. The last bit of character 13 and characters 14 to 25 fill lBit
        /// bits 63 down to 3.
        /// </summary>
        private struct LicenseBitData
        {
            public UInt64 hBit;

            public UInt64 lBit;

            public LicenseBitData(UInt64 hData, UInt64 lData)
            {
                hBit = hData;
                lBit = lData;
            }
        }


        /// <summary>
        /// ライセンスキーの妥当性を検証する。
        /// </summary>  
        /// <param name="str">ライセンスキー</param>
        /// <returns>true:成功   false:ライセンスキーフォーマットエラー</returns>
        public static bool CheckLicenceKey(string str)
        {
            try
            {
                if (str.Length != 25)
                {
                    return false;
                }

                Int32 dwProductCode, dwTerm, dwLicenceNum, dwAddInfo, dwDate, dwBitCheck, dwBitCheckImg, dwAddInfoFraction, dwAddInfoCheck, tmp;
                // The decode result is kept and returned only after every other check passes.
                bool ret = GetLicenceKey(str, out dwProductCode, out dwTerm, out dwLicenceNum, out dwAddInfo);

                dwBitCheck = 0;
                dwAddInfoFraction = 0;
                // The first out value is the set-bit count and the second is the check value. Only
                // the count is used below.
                if (!BitCheck(str, out dwBitCheck, out dwAddInfoFraction))
                {
                    return false;
                }

                LicenseBitData tmpData = new LicenseBitData(0x0000000000000000UL, 0x0000000000000000UL);
                StringToBit(str, ref tmpData);

                //桁チェック
                GetBitData(tmpData, 28, 20, out dwDate);
                Get20BitChunk(dwDate, out dwBitCheckImg);
                if (dwBitCheck != dwBitCheckImg)
                {
                    return false;
                }

                // Splits add-info into its quotient by 100, which must be a multiple of 23, and
                // its last two digits, which CheckKeyInfo checks. For example, 2345 gives 23 and
                // 45 and passes, and so does 45, because 0 % 23 is 0.
                dwAddInfoCheck = dwAddInfo / 100;
                tmp = dwAddInfo - (dwAddInfoCheck * 100);
                if (dwAddInfoCheck % 23 != 0)
                {
                    return false;
                }

                if (!CheckKeyInfo(dwProductCode, dwTerm, tmp, dwLicenceNum))
                {
                    return false;
                }

                return ret;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 文字列からライセンスの情報を取得する。
        /// </summary>  
        /// <param name="str">ライセンスキー</param>
        /// <param name="lpdwProductCode"> 製品コード </param>
        /// <param name="lpdwTerm"> 有効期限 </param>
        /// <param name="lpdwLicenceNum"> 監視ライセンス数 </param>
        /// <param name="lpdwAddInfo"> 付加情報</param>
        /// <returns>true:成功   false:ライセンスキーフォーマットエラー</returns>
        public static bool GetLicenceKey(string str, out Int32 lpdwProductCode, out Int32 lpdwTerm, out Int32 lpdwLicenceNum, out Int32 lpdwAddInfo)
        {
            try
            {
                // Only the length is checked here; characters outside the alphabet decode as 0
                // rather than failing.
                if (str.Length != 25)
                {
                    lpdwProductCode = 0;
                    lpdwTerm = 0;
                    lpdwLicenceNum = 0;
                    lpdwAddInfo = 0;
                    return false;
                }

                LicenseBitData tmpData = new LicenseBitData(0x0000000000000000UL, 0x0000000000000000UL);
                StringToBit(str, ref tmpData);

                Int32 dwProductCodeImg, dwTermImg, dwAddInfoImg, dwLicenceNumImg;
                // Offset 0 takes the top bit of each of the 25 characters, offset 2 the third bit
                // of characters 1 to 20, offset 4 the last bit of all 25 characters, and offset 26
                // the second bit of characters 6 to 25.
                GetBitData(tmpData, 0, 25, out dwProductCodeImg);
                GetBitData(tmpData, 26, 20, out dwAddInfoImg);
                GetBitData(tmpData, 2, 20, out dwTermImg);
                GetBitData(tmpData, 4, 25, out dwLicenceNumImg);
                // Outputs are filled crosswise: the term comes from the offset-26 field, the
                // licence count from the offset-2 field and add-info from the offset-4 field.
                Get25BitChunk(dwProductCodeImg, out lpdwProductCode);
                Get20BitChunk(dwAddInfoImg, out lpdwTerm);
                Get20BitChunk(dwTermImg, out lpdwLicenceNum);
                Get25BitChunk(dwLicenceNumImg, out lpdwAddInfo);
            }
            catch
            {
                lpdwProductCode = 0;
                lpdwTerm = 0;
                lpdwLicenceNum = 0;
                lpdwAddInfo = 0;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Adds dwSpan days and drops the time of day. The result is built from year, month and
        /// day, so its DateTimeKind is Unspecified.
        /// </summary>
        public static void GetNextMidnight(DateTime tFrom, Int32 dwSpan, out DateTime tNextMidnight)
        {
            DateTime tTmp = tFrom.AddDays(dwSpan);
            tNextMidnight = new DateTime(tTmp.Year, tTmp.Month, tTmp.Day);
        }

        public static bool GetTermValidity(string lpData, out DateTime tTermValidty)
        {
            Crypt crypt = new Crypt();

            string sDataD = crypt.Decrypt(lpData);
            if (sDataD == null)
            {
                tTermValidty = DateTime.MinValue;
                return false;
            }


            // Expects the decrypted text to begin with yyyymmdd; a non-numeric part makes the
            // parse below fail.
            string rgwBuff0 = sDataD.Substring(0, 4);
            string rgwBuff1 = sDataD.Substring(4, 2);
            string rgwBuff2 = sDataD.Substring(6, 2);

            int Year = 0;
            int Mon = 0;
            int Day = 0;

            try
            {
                Year = int.Parse(rgwBuff0);
                Mon = int.Parse(rgwBuff1);
                Day = int.Parse(rgwBuff2);
            }
            catch
            {
                tTermValidty = DateTime.MinValue;
                return false;
            }

            // The all-zero string written by SetTermValidity means no expiry and maps to
            // DateTime.MaxValue.
            if((Year == 0) && (Mon == 0) && (Day == 0))
            {
                tTermValidty = DateTime.MaxValue;
            }
            else
            {
                tTermValidty = new DateTime(Year, Mon, Day);
            }

            return true;
        }

        /// <summary>
        /// ライセンスキーから有効期限を算出し、暗号化した文字列を返す
        /// </summary>
        /// <param name="str">ライセンスキー</param>
        /// <param name="tOffset">加算日数</param>
        /// <param name="sData">暗号化した有効期限</param>
        /// <returns>true:成功   false:ライセンスキーフォーマットエラー</returns>
        public static bool SetTermValidity(string str, ulong tOffset, out string sData)
        {
            Int32 dwProductCode, dwTerm, dwLicenceNum, dwAddInfo;

            bool ret = GetLicenceKey(str, out dwProductCode, out dwTerm, out dwLicenceNum, out dwAddInfo);
            if (!ret)
            {
                sData = null;
                return false;
            }
            string sDateF;
            DateTime now, calc;
            // Any positive term produces a real date, TERM_UNLIMITED included. For example, with
            // tOffset 2 and a term of 30 the stored date is 32 days from today. Only a term of
            // zero or less gives the all-zero string.
            if (dwTerm > 0)
            {
                now = DateTime.Now;
                calc = now.AddDays(tOffset);
                calc = calc.AddDays(dwTerm);
                sDateF = string.Format("{0:0000}{1:00}{2:00}", calc.Year, calc.Month, calc.Day); //yyyymmdd
            }
            else
            {
                sDateF = "00000000";
            }

            Crypt encrypt = new Crypt();
            string rgwBuff3 = encrypt.Encrypt(sDateF);
            sData = rgwBuff3;

            return true;
        }

        public static bool CheckKeyInfo(Int32 pdwProductCode, Int32 pdwTerm, Int32 pdwAddInfo, Int32 pdwLicenceNum)
        {
            if (pdwAddInfo > ADDINFO_MAX || pdwAddInfo < ADDINFO_MIN)
            {
                return false;
            }
            // A product code ending in 0 must carry TERM_UNLIMITED and any other code must carry
            // TERM_LIMITED. So 120 passes only with the unlimited term and 121 only with 30.
            if (pdwProductCode % 10 == 0 && pdwTerm != TERM_UNLIMITED)
            {
                return false;
            }
            if (pdwProductCode % 10 != 0 && pdwTerm != TERM_LIMITED)
            {
                return false;
            }

            if (pdwProductCode > PRODUCT_CODE_MAX || pdwProductCode < PRODUCT_CODE_MIN)
            {
                return false;
            }
            if (pdwTerm != TERM_UNLIMITED && pdwTerm != TERM_LIMITED)
            {
                return false;
            }
            // The licence count must be exactly 200, not merely at most 200.
            if (pdwLicenceNum != WATCHINGE_ITEMS_MAX)
            {
                return false;
            }

            return true;
        }


        private static bool GetBitData(LicenseBitData bitData, Int32 dwBeginPos, Int32 dwGetCnt, out Int32 lpdwData)
        {
            lpdwData = 0;

            UInt64 tmpChunk = 0x0000000000000000;
            Int32 ChunkPos = 0;

            Int32 dwPos = 0;

            dwPos = dwBeginPos;
            // Copies the bit at dwPos, counted from the top of hBit, into the next lower result
            // position. From offset 0 this takes 13 bits at positions 0 to 60.
            for(; dwPos < 64; dwPos += 5)
            {
                tmpChunk |= ((bitData.hBit << dwPos) & 0x8000000000000000UL) >> ChunkPos;
                ChunkPos++;
            }
            tmpChunk >>= 32;
            lpdwData = (Int32)tmpChunk;

            tmpChunk = 0x0000000000000000;
            Int32 ChunkPos2 = 0;

            // Carries the five-bit stride into lBit: from offset 0 the first loop stops at 65, so
            // the next bit read is lBit position 1, which is stream bit 65.
            dwPos -= 64;
            for(; dwPos < 64; dwPos += 5)
            {
                tmpChunk |= ((bitData.lBit << dwPos) & 0x8000000000000000UL) >> ChunkPos2;
                ChunkPos2++;

                if (dwGetCnt <= ChunkPos + ChunkPos2)
                {
                    break;
                }
            }

            // Shifts the lBit bits below the ChunkPos bits already taken from hBit, so the
            // dwGetCnt bits sit packed at the top of the Int32, first bit highest.
            tmpChunk = (tmpChunk >> 32) >> ChunkPos;
            lpdwData |= (Int32)tmpChunk;

            return true;
        }

        /// <summary>
        /// Folds 25 bits into eight 2-bit pieces at shifts 0 to 14, covering every position 0 to 24
        /// once. The final shift by 17 keeps only the top 15 of those 16 bits, so results fall in 0
        /// to 0x7FFF.
        /// </summary>
        private static bool Get25BitChunk(Int32 dw25BitData, out Int32 lpdwData)
        {
            int[] rgdwGetPos;
            rgdwGetPos = new int[4];            

            int dwChunk;
            rgdwGetPos[0] = 0;
            rgdwGetPos[1] = 2;
            rgdwGetPos[2] = 4;
            GetBitChunk(dw25BitData, rgdwGetPos, 3, out dwChunk);
            lpdwData = dwChunk;

            rgdwGetPos[0] = 6;
            rgdwGetPos[1] = 8;
            rgdwGetPos[2] = 10;
            GetBitChunk(dw25BitData, rgdwGetPos, 3, out dwChunk);
            // The UInt32 cast makes each shift logical, so a set top bit is not copied downward as
            // an arithmetic shift would do.
            lpdwData |= (Int32)((UInt32)dwChunk >> 2);

            rgdwGetPos[0] = 12;
            rgdwGetPos[1] = 14;
            rgdwGetPos[2] = 16;
            GetBitChunk(dw25BitData, rgdwGetPos, 3, out dwChunk);
            lpdwData |= (Int32)((UInt32)dwChunk >> 4);

            rgdwGetPos[0] = 18;
            rgdwGetPos[1] = 20;
            rgdwGetPos[2] = 22;
            GetBitChunk(dw25BitData, rgdwGetPos, 3, out dwChunk);
            lpdwData |= (Int32)((UInt32)dwChunk >> 6);

            rgdwGetPos[0] = 1;
            rgdwGetPos[1] = 3;
            rgdwGetPos[2] = 5;
            GetBitChunk(dw25BitData, rgdwGetPos, 3, out dwChunk);
            lpdwData |= (Int32)((UInt32)dwChunk >> 8);

            rgdwGetPos[0] = 7;
            rgdwGetPos[1] = 9;
            rgdwGetPos[2] = 11;
            GetBitChunk(dw25BitData, rgdwGetPos, 3, out dwChunk);
            lpdwData |= (Int32)((UInt32)dwChunk >> 10);

            rgdwGetPos[0] = 13;
            rgdwGetPos[1] = 15;
            rgdwGetPos[2] = 17;
            GetBitChunk(dw25BitData, rgdwGetPos, 3, out dwChunk);
            lpdwData |= (Int32)((UInt32)dwChunk >> 12);

            rgdwGetPos[0] = 19;
            rgdwGetPos[1] = 21;
            rgdwGetPos[2] = 23;
            rgdwGetPos[3] = 24;
            GetBitChunk(dw25BitData, rgdwGetPos, 4, out dwChunk);
            lpdwData |= (Int32)((UInt32)dwChunk >> 14);

            lpdwData = (Int32)((UInt32)lpdwData >> 17);

            return true;
        }

        /// <summary>
        /// Folds 20 bits into six 2-bit pieces, and the shift by 20 leaves a 12-bit value from 0 to
        /// 0xFFF.
        /// </summary>
        private static bool Get20BitChunk(Int32 dw20BitData, out Int32 lpdwData)
        {
            int[] rgdwGetPos;
            rgdwGetPos = new int[4];

            int dwChunk;
            rgdwGetPos[0] = 0;
            rgdwGetPos[1] = 2;
            rgdwGetPos[2] = 4;
            GetBitChunk(dw20BitData, rgdwGetPos, 3, out dwChunk);
            lpdwData = dwChunk;

            rgdwGetPos[0] = 6;
            rgdwGetPos[1] = 8;
            rgdwGetPos[2] = 10;
            GetBitChunk(dw20BitData, rgdwGetPos, 3, out dwChunk);
            lpdwData |= (Int32)((UInt32)dwChunk >> 2);

            rgdwGetPos[0] = 12;
            rgdwGetPos[1] = 14;
            rgdwGetPos[2] = 16;
            rgdwGetPos[3] = 18;
            GetBitChunk(dw20BitData, rgdwGetPos, 4, out dwChunk);
            lpdwData |= (Int32)((UInt32)dwChunk >> 4);

            rgdwGetPos[0] = 1;
            rgdwGetPos[1] = 3;
            rgdwGetPos[2] = 5;
            GetBitChunk(dw20BitData, rgdwGetPos, 3, out dwChunk);
            lpdwData |= (Int32)((UInt32)dwChunk >> 6);

            rgdwGetPos[0] = 7;
            rgdwGetPos[1] = 9;
            rgdwGetPos[2] = 11;
            GetBitChunk(dw20BitData, rgdwGetPos, 3, out dwChunk);
            lpdwData |= (Int32)((UInt32)dwChunk >> 8);

            rgdwGetPos[0] = 13;
            rgdwGetPos[1] = 15;
            rgdwGetPos[2] = 17;
            rgdwGetPos[3] = 19;
            GetBitChunk(dw20BitData, rgdwGetPos, 4, out dwChunk);
            lpdwData |= (Int32)((UInt32)dwChunk >> 10);

            lpdwData = (Int32)((UInt32)lpdwData >> 20);

            return true;
        }

        /// <summary>
        /// Gathers the bits at the listed positions into the top of dwTmp and returns two XOR bits
        /// there. With three bits 1,0,1 this gives 1^0 and 0^1, that is 0xC0000000; with four bits
        /// the top bit is b0^b3 and the next is b1^b2.
        /// </summary>
        private static bool GetBitChunk(Int32 dwData, Int32[] lpdwGetPos, Int32 dwNum, out Int32 lpdwChunkBit)
        {
            Int32 dwTmp = 0;
            for (Int32 dwI = 0; dwI < dwNum; dwI++)
            {
                if ((dwData & (Int32)(0x80000000u >> lpdwGetPos[dwI])) != 0)
                {
                    dwTmp |= (Int32)(0x80000000u >> dwI);
                }
            }

            if (dwNum == 3)
            {
                lpdwChunkBit = (Int32)(((dwTmp & 0x80000000) ^ ((dwTmp << 1) & 0x80000000)));
                lpdwChunkBit |= (dwTmp & 0x40000000) ^ ((dwTmp << 1) & 0x40000000);
            }
            else
            {
                lpdwChunkBit = (Int32)(((dwTmp & 0x80000000) ^ ((dwTmp << 3) & 0x80000000)));
                lpdwChunkBit |= (dwTmp & 0x40000000) ^ ((dwTmp << 1) & 0x40000000);
            }

            return true;
        }

        private static bool StringToBit(string str, ref LicenseBitData bitData)
        {
            // Upper-casing lets lowercase keys decode here, and the CharToBit result is ignored,
            // so invalid characters become 0.
            byte[] tmpChar = System.Text.Encoding.ASCII.GetBytes(str.ToUpper());
            Int32 dwStrCnt;
            dwStrCnt = 0;

            byte tmpBit;

            Int32 dwCnt;

            for (dwCnt = 0; dwCnt < 12; dwCnt++)
            {
                CharToBit(tmpChar[dwStrCnt], out tmpBit);
                bitData.hBit |= (((UInt64)tmpBit) << (64 - (5 + dwCnt * 5)));
                dwStrCnt++;
            }

            CharToBit(tmpChar[dwStrCnt++], out tmpBit);
            bitData.hBit |= (((UInt64)tmpBit) >> 1);

            // Only the lowest bit of character 13 survives the shift by 63, which places it at
            // lBit bit 63.
            bitData.lBit |= (((UInt64)tmpBit) << 7) << 56;

            for (dwCnt = 0; dwCnt < 12; dwCnt++)
            {
                CharToBit(tmpChar[dwStrCnt], out tmpBit);
                bitData.lBit |= (((UInt64)tmpBit) << (64 - (1 + (dwCnt * 5)) - 5));
                dwStrCnt++;
            }

            return true;
        }

        /// <summary>
        /// Maps a 32-symbol alphabet without I, O, Y and Z onto 0 to 31, for example J to 18 and X
        /// to 31. Any other byte, lowercase included, returns false with the out value 0.
        /// </summary>
        private static bool CharToBit(byte tChar, out byte lpbBit)
        {
            lpbBit = 0;

            if (tChar >= '0' && tChar <= '9')
            {
                lpbBit = (byte)(tChar - '0');
            }
            else if (tChar >= 'A' && tChar <= 'H')
            {
                lpbBit = (byte)(tChar - 'A' + 10);
            }
            else if (tChar >= 'J' && tChar <= 'N')
            {
                lpbBit = (byte)(tChar - 'A' + 9);
            }
            else if (tChar >= 'P' && tChar <= 'X')
            {
                lpbBit = (byte)(tChar - 'A' + 8);
            }
            else
            {
                return false;
            }

            return true;
        }

        private static bool BitCheck(string str, out Int32 lpdwBitCnt, out Int32 lpdwBitCheck19)
        {
            bool[] rgBitChunk = new bool[512];
            // Unlike StringToBit there is no upper-casing here, so any lowercase letter makes the
            // check fail.
            byte[] tmpChar = System.Text.Encoding.ASCII.GetBytes(str);
            byte tBitData;
            int dwStrCnt;
            int dwNbit;
            int w, ntl;

            lpdwBitCnt = 0;
            lpdwBitCheck19 = 0;

            dwStrCnt = 0;
            w = 0;
            ntl = 0;

            for (int i = 0; i < tmpChar.Length; i++)
            {
                if (!CharToBit(tmpChar[dwStrCnt], out tBitData))
                {
                    return false;
                }

                for (dwNbit = 0; dwNbit < 5; dwNbit++)
                {
                    // Tests bit 4 minus dwNbit, so each character's five bits are stored most
                    // significant first.
                    if ((tBitData << dwNbit & 0x00000010) != 0)
                    {
                        rgBitChunk[ntl] = true;
                    }
                    else
                    {
                        rgBitChunk[ntl] = false;
                    }

                    // Stream positions 28, 33 and so on up to 123 are skipped in the count,
                    // because they hold the stored count itself.
                    if (ntl == 28 + w * 5)
                    {
                        w++;
                    }
                    else if (rgBitChunk[ntl])
                    {
                        lpdwBitCnt++;
                    }
                    ntl++;
                }

                dwStrCnt++;
            }

            Int32 dwBitCheck = 0;
            // Offsets 1 and 3 of characters 1 to 5 plus offset 2 of characters 21 to 25 become
            // bits 0 to 14 of the check value. If only positions 1, 3 and 11 are set, the value is
            // 1+2+16=19 and the check passes.
            int[] rgdwCheckPos = new int[] { 1, 3, 6, 8, 11, 13, 16, 18, 21, 23, 102, 107, 112, 117, 122 };

            w = 0;
            for (int snt = 0; snt < rgdwCheckPos.Length; snt++)
            {
                if (rgBitChunk[rgdwCheckPos[snt]])
                {
                    dwBitCheck |= (1 << w);
                }
                w++;
            }

            lpdwBitCheck19 = dwBitCheck;

            if (dwBitCheck > 0 && dwBitCheck % 19 == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private static bool AddInfoCheck(Int32 dwAddInfo)
        {
            // The same quotient test CheckLicenceKey applies inline; for example, 4699 gives 46,
            // which is a multiple of 23.
            if ((dwAddInfo / 100) % 23 == 0)
            {
                return true;
            }

            return false;
        }

    }
}
