namespace Assets.NGettext.Plural
{
  /// <summary>
  /// Type for the method which evalutes a number
  /// and returns which plural to use.
  /// </summary>
  public delegate int PluralRuleEvaluatorDelegate(long number);
}
