namespace CommonLibrary
{
  /// <summary>
  /// The "not set" sentinels of the generated models, the same values as SYTENEX.REF.Models.Constants.
  /// </summary>
  public class Constants
  {
    public static int UNDEFINEDINT = int.MinValue;
    public static string UNDEFINEDSTRING = "";
  }
}
