/*
 * Defines a function that takes any number of doubles and returns an array of them.
 */
namespace Assets.Main.Scripts.B83.ExpressionParser
{
  public delegate double[] MultiResultDelegate(params double[] aParams);
}
