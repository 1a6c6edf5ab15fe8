namespace Assets.NGettext.Plural
{
  /// <summary>
  /// Should be implemented by parsers that get their plural rules from a string.
  /// </summary>
  public interface IPluralRuleTextParser : IPluralRuleGenerator
  {
    /// <summary>
    /// Sets the plural rule text.
    /// </summary>
    /// <param name="pluralRuleText">The plural rule text.</param>
    void SetPluralRuleText(string pluralRuleText);
  }
}
