namespace Assets.NGettext.Plural
{
  /// <summary>
  /// Evaluates a number and determines what plural to use.
  /// </summary>
  public interface IPluralRule
  {
    /// <summary>
    /// The number of total plurals given the current culture. 
    /// 
    /// As example, given English the number of plurals are 2 (since 
    /// English has only 1 for singular and 1 for plural).
    /// </summary>
    int NumPlurals { get; }

    /// <summary>
    /// Determines which plural to use given the specified number and cultureinfo.
    /// </summary>
    /// <param name="number">The number to evaluate.</param>
    /// <returns>An integer specifying which plural to use (where 0 = first, 1 = second etc).</returns>
    int Evaluate(long number);
  }
}
