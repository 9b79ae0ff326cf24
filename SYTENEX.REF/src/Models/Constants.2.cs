/*
 * Holds one public static sentinel per primitive type, set to that type's minimum value, or
 * String.Empty for strings.
 */
using System;
using CommonLibrary;
using CommonLibrary.Database;

namespace SYTENEX.REF.Models
{
	public class Constants
	{
		public static Int16 UNDEFINEDSHORT = Int16.MinValue;
		public static Int32 UNDEFINEDINT = Int32.MinValue;
		public static Int64 UNDEFINEDLONG = Int64.MinValue;
		public static decimal UNDEFINEDDECIMAL = decimal.MinValue;
		/// <summary>
		/// float.MinValue is the most negative finite float, not the smallest positive one.
		/// </summary>
		public static float UNDEFINEDFLOAT = float.MinValue;
		public static double UNDEFINEDDOUBLE = double.MinValue;
		public static string UNDEFINEDSTRING = String.Empty;
		public static DateTime UNDEFINEDTIME = DateTime.MinValue;
	}
}
