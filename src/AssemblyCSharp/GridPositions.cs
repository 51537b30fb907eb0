/*
 * Precomputes positions for a 7x7 grid laid out in staggered columns. Init must run before
 * GetGridPosition, or that method returns zero vectors. Init fills each cell from INIT_POS,
 * stepping PADDING.x to the right per column and PADDING.y down per row.
 */
using UnityEngine;
namespace AssemblyCSharp
{
	public static class GridPositions
	{
		public static Coord MAX_COORD = new Coord(7, 7);
		public static Vector2 INIT_POS = new Vector2(-2.49f, 2.64f);
		public static Vector2 PADDING = new Vector2(0.834f, 0.969f);
		public static float COLUMN_PADDING = 0.48f;
		
		private static Vector2[,] m_gridPositions = new Vector2[MAX_COORD.Row, MAX_COORD.Column];
		
		public static void Init()
		{
			for (int i = 0; i < MAX_COORD.Column; i ++)
			{
				for (int j = 0; j < MAX_COORD.Row; j ++)
				{
					m_gridPositions[j,i] = new Vector2();
					m_gridPositions[j, i].x = INIT_POS.x + PADDING.x * i; 
					
					if (i % 2 == 0)
					{
						m_gridPositions[j, i].y = INIT_POS.y - PADDING.y * j;
					}
					else
					{
						// Odd columns sit COLUMN_PADDING higher; row 0, column 1 is (-1.656,
						// 3.12).
						m_gridPositions[j, i].y = INIT_POS.y + COLUMN_PADDING - PADDING.y * j;
					}
				}
			}
		}
		
		public static Vector3 GetGridPosition(int row, int column)
		{
			// Row and column must each be 0 to 6, or the array access throws.
			return new Vector3(m_gridPositions[row, column].x, m_gridPositions[row, column].y, 0);
		}
	}
}
