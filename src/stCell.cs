using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One cell of the track. The cells of a run form a chain that grows with Run cells as it is
/// walked.
/// </summary>
public class stCell
{
	public enCellType CellType;
	public List<Coin> m_Coins = new List<Coin>();
	
	private stCell m_NextCell;
	
	public stCell(enCellType cellType, stCell nextCell)
	{
		CellType = cellType;
		m_NextCell = nextCell;
	}
	
	public stCell GetNextCell()
	{
		if (m_NextCell == null)
			m_NextCell = new stCell(enCellType.Run, null);
		return m_NextCell;
	}
}
