/*
 * Pairs a grid cell with a Counts position. Equality compares only the cell reference and ignores
 * Counts.
 */
using System;

namespace Assets.Game.Scripts.SuperRummyService.VOs
{
	[Serializable]
	public class HintVO
	{
		public GridPositionVO Counts;
		public GridCellVO Cell;

		public HintVO()
		{
		}

		public override bool Equals(object obj)
		{
			HintVO target = null;

			try
			{
				target = (HintVO)obj;
			}
			catch (Exception)
			{
				target = null;
			}

			if (target == null)
			{
				return false;
			}
			// GridCellVO has no == overload, so this tests reference identity: two distinct cell
			// objects at the same position give unequal hints.
			return Cell == target.Cell;
		}

		public override int GetHashCode()
		{
			if (Cell == null)
			{
				return 0;
			}
			return Cell.Position.GetHashCode();
		}

		public override string ToString()
		{
			return "HintVO[" + Counts + ", " + Cell + "]";
		}

	}
}
