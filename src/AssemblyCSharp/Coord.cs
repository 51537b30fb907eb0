/*
 * Mutable row and column pair that addresses cells in a grid such as GridPositions.
 */
namespace AssemblyCSharp
{
	public class Coord
	{
		public Coord (int row, int column)
		{
			m_row = row;
			m_column = column;
		}
		public int Row
		{
			get { return m_row; }
			set { m_row = value; }
		}
	
		public int Column
		{
			get { return m_column; }
			set { m_column = value; }
		}
	
		private int m_row;
		private int m_column; 
	}
}
