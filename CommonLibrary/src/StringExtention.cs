namespace CommonLibrary
{
  /// <summary>
  /// Left(value, n): the first n characters, as the models cut values to their column length.
  /// A negative length (varchar(max) columns) keeps the whole value; null stays null.
  /// </summary>
  public static class StringExtention
  {
    public static string Left(this string value, int maxLength)
    {
      if (value == null || maxLength < 0 || value.Length <= maxLength)
        return value;
      return value.Substring(0, maxLength);
    }
  }
}
