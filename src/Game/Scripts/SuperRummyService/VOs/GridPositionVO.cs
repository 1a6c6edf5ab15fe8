/*
 * Integer grid coordinates with value equality, componentwise arithmetic and conversion to and
 * from Unity Vector2. Every operator and factory returns a new instance, so a result never aliases
 * its operands.
 */
using System;
using UnityEngine;

namespace Assets.Game.Scripts.SuperRummyService.VOs
{
	[Serializable]
	public class GridPositionVO
	{
		public int X;
		public int Y;

		public GridPositionVO(){}

		/// <summary>
		/// Returns a fresh instance on every call, so a caller that changes the returned object
		/// cannot change what later callers get.
		/// </summary>
		public static GridPositionVO Zero
		{
			get
			{
				return new GridPositionVO {X = 0, Y = 0};
			}
		}

		public static GridPositionVO One
		{
			get
			{
				return new GridPositionVO { X = 1, Y = 1 };
			}
		}

		public GridPositionVO Clone()
		{
			return new GridPositionVO
				{
					X = X,
					Y = Y
				};
		}

		public override string ToString()
		{
			return string.Format("[X: {0}, Y: {1}]", X, Y);
		}

		public override int GetHashCode()
		{
			// Multiplication binds before XOR, so this computes (X * 397) ^ Y; for (1, 2) that is
			// 397 ^ 2 = 399. Equal positions always get the same hash, which matches Equals.
			return X * 397 ^ Y;
		}

		public override bool Equals(object obj)
		{
			GridPositionVO target = null;

			try
			{
				target = (GridPositionVO)obj;
			}
			catch (Exception)
			{
				target = null;
			}

			return Equals(target);
		}

		public bool Equals(GridPositionVO target)
		{
			if (target == null)
			{
				return false;
			}
			return X.Equals(target.X) && Y.Equals(target.Y);
		}

		/// <summary>
		/// The int overloads apply the same value to both axes, so adding 1 moves one step
		/// diagonally: (2, 3) + 1 gives (3, 4).
		/// </summary>
		public static GridPositionVO operator +(GridPositionVO position, int value)
		{
			return new GridPositionVO { X = position.X + value, Y = position.Y + value };
		}
		public static GridPositionVO operator +(GridPositionVO position1, GridPositionVO position2)
		{
			return new GridPositionVO { X = position1.X + position2.X, Y = position1.Y + position2.Y };
		}

		public static GridPositionVO operator -(GridPositionVO position, int value)
		{
			return new GridPositionVO { X = position.X - value, Y = position.Y - value };
		}
		public static GridPositionVO operator -(GridPositionVO position1, GridPositionVO position2)
		{
			return new GridPositionVO { X = position1.X - position2.X, Y = position1.Y - position2.Y };
		}

		public static GridPositionVO operator *(GridPositionVO position, int value)
		{
			return new GridPositionVO { X = position.X * value, Y = position.Y * value };
		}
		public static GridPositionVO operator *(GridPositionVO position1, GridPositionVO position2)
		{
			return new GridPositionVO { X = position1.X * position2.X, Y = position1.Y * position2.Y };
		}

		/// <summary>
		/// Integer division truncates toward zero, so (-3, 5) / 2 gives (-1, 2). A zero divisor
		/// throws DivideByZeroException.
		/// </summary>
		public static GridPositionVO operator /(GridPositionVO position, int value)
		{
			return new GridPositionVO { X = position.X / value, Y = position.Y / value };
		}
		public static GridPositionVO operator /(GridPositionVO position1, GridPositionVO position2)
		{
			return new GridPositionVO { X = position1.X / position2.X, Y = position1.Y / position2.Y };
		}
	}

	public static class GridPositionVOHelpers
	{
		/// <summary>
		/// Each component is rounded to the nearest integer, so (2.6, -1.4) becomes (3, -1).
		/// </summary>
		public static GridPositionVO ToGridPosition(this Vector2 vector)
		{
			return new GridPositionVO
			{
				X = Mathf.RoundToInt(vector.x),
				Y = Mathf.RoundToInt(vector.y)
			};
		}

		public static Vector2 ToVector(this GridPositionVO position)
		{
			return new Vector2(
				position.X,
				position.Y);
		}
	}
}
