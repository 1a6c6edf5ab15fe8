/*
 * Parses by recursive descent and evaluates as it goes. Evaluate sets the shared _text and _pos,
 * and each Parse method handles one precedence level, calling the next tighter level for its
 * operands. ParseAtom calls back into ParseSum for parentheses and function arguments. All reading
 * goes through Peek, Eat and Expect, which advance _pos. Because the cursor lives in fields, an
 * instance can run only one evaluation at a time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Assets.Main.Scripts.B83.ExpressionParser
{
  /// <summary>
  /// Evaluates a formula of numbers, named constants, + - * /, unary minus, parentheses, ^ (power,
  /// above * and /, right to left) and the functions min and max of one or more arguments. Names are
  /// case-sensitive; constants are read each time a formula is evaluated. A malformed formula or an
  /// unknown name throws FormatException.
  /// </summary>
  public class ExpressionParser
  {
    private readonly Dictionary<string, Func<double>> _consts = new Dictionary<string, Func<double>>();

    /// <summary>
    /// ParseAtom always passes at least one argument, so p[0] exists; min(3, 1, 2) starts r at 3
    /// and ends at 1.
    /// </summary>
    private readonly Dictionary<string, ExpressionDelegate> _functions = new Dictionary<string, ExpressionDelegate>
    {
      { "min", p => { var r = p[0]; foreach (var v in p) r = Math.Min(r, v); return r; } },
      { "max", p => { var r = p[0]; foreach (var v in p) r = Math.Max(r, v); return r; } },
    };

    private string _text;
    private int _pos;

    public void AddConst(string name, Func<double> value)
    {
      _consts[name] = value;
    }

    public double Evaluate(string expression)
    {
      _text = expression;
      _pos = 0;
      var value = ParseSum();
      // Rejects leftover text: for "2 3", ParseSum stops after 2 and Peek then sees '3', so this
      // throws instead of returning 2.
      if (Peek() != '\0') throw Error("Unexpected '" + Peek() + "'");
      return value;
    }

    private double ParseSum()
    {
      var value = ParseProduct();
      while (true)
      {
        if (Eat('+')) value += ParseProduct();
        else if (Eat('-')) value -= ParseProduct();
        else return value;
      }
    }

    private double ParseProduct()
    {
      var value = ParseUnary();
      while (true)
      {
        if (Eat('*')) value *= ParseUnary();
        else if (Eat('/')) value /= ParseUnary();
        else return value;
      }
    }

    private double ParseUnary()
    {
      // Unary minus binds looser than ^, so -2^2 parses as -(2^2) = -4; the recursion also accepts
      // repeated signs such as --3.
      if (Eat('-')) return -ParseUnary();
      var value = ParseAtom();
      // The exponent comes from ParseUnary, so ^ groups to the right and may carry a sign: 2^3^2
      // is 2^9 = 512, and 2^-1 is 0.5.
      return Eat('^') ? Math.Pow(value, ParseUnary()) : value;
    }

    private double ParseAtom()
    {
      if (Eat('('))
      {
        var value = ParseSum();
        Expect(')');
        return value;
      }

      var start = _pos;
      if (char.IsDigit(Peek()) || Peek() == '.')
      {
        while (_pos < _text.Length && (char.IsDigit(_text[_pos]) || _text[_pos] == '.')) _pos++;
        return double.Parse(_text.Substring(start, _pos - start), CultureInfo.InvariantCulture);
      }

      while (_pos < _text.Length && (char.IsLetterOrDigit(_text[_pos]) || _text[_pos] == '_')) _pos++;
      // An empty name means no atom starts here, as at ")" in "2 + )" or at the end of "2 +"; it
      // reaches the "Missing value" error below.
      var name = _text.Substring(start, _pos - start);

      ExpressionDelegate function;
      // Functions are looked up before constants, so a constant added under the name min or max is
      // never read.
      if (_functions.TryGetValue(name, out function))
      {
        Expect('(');
        var args = new List<double> { ParseSum() };
        while (Eat(',')) args.Add(ParseSum());
        Expect(')');
        return function(args.ToArray());
      }

      Func<double> constant;
      if (_consts.TryGetValue(name, out constant)) return constant();
      throw Error(name.Length == 0 ? "Missing value" : "Unknown name '" + name + "'");
    }

    /// <summary>
    /// Skips white space and returns the next character, or '\0' at the end.
    /// </summary>
    private char Peek()
    {
      while (_pos < _text.Length && char.IsWhiteSpace(_text[_pos])) _pos++;
      return _pos < _text.Length ? _text[_pos] : '\0';
    }

    private bool Eat(char c)
    {
      if (Peek() != c) return false;
      _pos++;
      return true;
    }

    private void Expect(char c)
    {
      if (!Eat(c)) throw Error("Expected '" + c + "'");
    }

    private FormatException Error(string message)
    {
      return new FormatException(message + " at " + _pos + " in \"" + _text + "\"");
    }
  }
}
