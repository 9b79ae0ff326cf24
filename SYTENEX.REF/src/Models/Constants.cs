/*
 * Defines shared sentinel values meaning "undefined" for short, int, long, decimal, float, double,
 * string and date fields.
 */
using System;
using System.Data.SqlClient;

namespace SYTENEX.REF.Models
{
    public class Constants
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public Constants()
        {
        }

        /// <summary>
        /// Each numeric sentinel is its type's most negative value; Int16.MinValue is -32768.
        /// </summary>
        public static Int16 UNDEFINEDSHORT = Int16.MinValue;
        public static Int32 UNDEFINEDINT = Int32.MinValue;
        public static Int64 UNDEFINEDLONG = Int64.MinValue;
        public static Decimal UNDEFINEDDECIMAL = Decimal.MinValue;
        /// <summary>
        /// Single.MinValue and Double.MinValue are the most negative finite values, not the
        /// smallest positive ones.
        /// </summary>
        public static Single UNDEFINEDFLOAT = Single.MinValue;
        public static Double UNDEFINEDDOUBLE = Double.MinValue;
        public static string UNDEFINEDSTRING = "";
        public static DateTime UNDEFINEDTIME = DateTime.MinValue;
    }
}
