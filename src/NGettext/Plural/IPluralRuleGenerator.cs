using System.Globalization;

namespace Assets.NGettext.Plural
{
  /// <summary>
  /// Interface used to generate plural rules.
  /// </summary>
  public interface IPluralRuleGenerator
  {
    /// <summary>
    /// Creates the pluralrule.
    /// </summary>
    /// <param name="cultureInfo">The culture to create the rule for.</param>
    /// <returns>A <see cref="IPluralRule"/></returns>
    IPluralRule CreateRule(CultureInfo cultureInfo);
  }
}
