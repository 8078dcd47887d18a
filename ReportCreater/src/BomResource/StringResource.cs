/*
 * Maps an integer threshold code to the display text for that code, taken from the project's
 * resource strings. The nested enum defines codes 0 through 11. GetThresholdString compares a raw
 * int against each enum member cast to int, so callers can pass stored numbers without converting
 * them to the enum first.
 */
using System;
using System.Resources;

namespace ReportCreater.BomResource {    
    internal static class StringResource {        
        /// <summary>
        /// These numeric values are the codes that GetThresholdString matches. Renumbering a member
        /// changes which resource string an already stored code resolves to.
        /// </summary>
        public enum Thresholds {
            MCT_NONE = 0,
            MCT_EQUAL = 1,
            MCT_NOT_EQUAL = 2,
            MCT_GREATER = 3,
            MCT_GREATER_EQUAL = 4,
            MCT_LESS = 5,
            MCT_LESS_EQUAL = 6,
            MCT_WITHIN_RANGE = 7,
            MCT_OUT_OF_RANGE = 8,
            MCT_IN_LIST = 9,
            MCT_NOT_IN_LIST = 10,
            MCT_CONT_YELLOW = 11,
        }
        
        /// <summary>
        /// Each case casts an enum member to int and compares it with the argument. For example, 4
        /// matches MCT_GREATER_EQUAL and returns that resource text, and 0 returns the MCT_NONE
        /// text.
        /// </summary>
        public static String GetThresholdString(int Threshold) {
            switch (Threshold) {
                case ((int) (Thresholds.MCT_EQUAL)):
                    return Properties.Resources.MCT_EQUAL;
                case ((int) (Thresholds.MCT_NOT_EQUAL)):
                    return Properties.Resources.MCT_NOT_EQUAL;
                case ((int) (Thresholds.MCT_GREATER)):
                    return Properties.Resources.MCT_GREATER;
                case ((int) (Thresholds.MCT_GREATER_EQUAL)):
                    return Properties.Resources.MCT_GREATER_EQUAL;
                case ((int) (Thresholds.MCT_LESS)):
                    return Properties.Resources.MCT_LESS;
                case ((int) (Thresholds.MCT_LESS_EQUAL)):
                    return Properties.Resources.MCT_LESS_EQUAL;
                case ((int) (Thresholds.MCT_WITHIN_RANGE)):
                    return Properties.Resources.MCT_WITHIN_RANGE;
                case ((int) (Thresholds.MCT_OUT_OF_RANGE)):
                    return Properties.Resources.MCT_OUT_OF_RANGE;
                case ((int) (Thresholds.MCT_IN_LIST)):
                    return Properties.Resources.MCT_IN_LIST;
                case ((int) (Thresholds.MCT_NOT_IN_LIST)):
                    return Properties.Resources.MCT_NOT_IN_LIST;
                case ((int) (Thresholds.MCT_CONT_YELLOW)):
                    return Properties.Resources.MCT_CONT_YELLOW;
                case ((int) (Thresholds.MCT_NONE)):
                    return Properties.Resources.MCT_NONE;
            }
            // A code outside 0 to 11, such as -1 or 12, matches no case and yields an empty string
            // instead of an exception.
            return string.Empty;
        }
    }
}
