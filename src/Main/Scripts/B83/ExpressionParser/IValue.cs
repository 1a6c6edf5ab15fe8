/*
 * Declares anything that exposes a read-only double value.
 */
namespace Assets.Main.Scripts.B83.ExpressionParser
{
  using UnityEngine;

  public interface IValue
  {
    double Value { get; }
  }
}
