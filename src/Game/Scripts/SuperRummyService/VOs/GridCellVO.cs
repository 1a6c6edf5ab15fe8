/*
 * Holds one grid cell's tile, position and lucky-number data. Equality and hashing go by Position
 * alone, so two cells at the same coordinates are equal whatever they contain.
 */
using System;

namespace Assets.Game.Scripts.SuperRummyService.VOs
{
	[Serializable]
	public class GridCellVO
	{
		public TileVO Type;
		public GridPositionVO Position = GridPositionVO.Zero;
		public int LuckyNumber;
		public bool LuckyNumberPlacingBonusGived;

		public GridCellVO()
		{
		}

		public bool IsEmpty()
		{
			return Type == null || Type.IsEmpty();
		}

		/// <summary>
		/// Copies every field from values and returns this for chaining. Position and Type are
		/// shared by reference, whereas Clone copies Position.
		/// </summary>
		public GridCellVO Update(GridCellVO values)
		{
			Type = values.Type;
			Position = values.Position;
			LuckyNumber = values.LuckyNumber;
			LuckyNumberPlacingBonusGived = values.LuckyNumberPlacingBonusGived;
			return this;
		}

		public GridCellVO Clone()
		{
			return new GridCellVO
				{
					Type = Type,
					Position = Position.Clone(),
					LuckyNumber = LuckyNumber,
					LuckyNumberPlacingBonusGived = LuckyNumberPlacingBonusGived
				};
		}

		public override int GetHashCode()
		{
			return Position != null ? Position.GetHashCode() : 0;
		}

		public override bool Equals(object obj)
		{
			GridCellVO target = null;

			try
			{
				// A failed cast throws and is caught, which leaves null, so the typed Equals
				// returns false.
				target = (GridCellVO)obj;
			}
			catch (Exception)
			{
				target = null;
			}

			return Equals(target);
		}

		public bool Equals(GridCellVO target)
		{
			if (target == null)
			{
				return false;
			}
			return Position.Equals(target.Position);
		}

		public override string ToString()
		{
			return string.Format("[Type: {0}, Position: {1}, LuckyNumber: {2}]", Type, Position, LuckyNumber);
		}
	}
}
