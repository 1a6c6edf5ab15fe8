/*
 * Defines a function that takes any number of doubles and returns one.
 */
namespace Assets.Main.Scripts.B83.ExpressionParser
{
  public delegate double ExpressionDelegate(params double[] aParams);
}
