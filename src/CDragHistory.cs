/*
 * Samples touch positions at most every 0.02 s of real time into a four-slot window and turns the
 * vector from oldest to newest sample into a corridor index. Reset must run before each drag.
 */
using UnityEngine;

public class CDragHistory
{
	private const float c_PositionAcceptTime	=	0.02f;
	private const float c_MinSwipeSize			=	10f;

	float		m_LastPositionTime;
	int			m_DragHistoryCount;
	
	Vector2[]	m_DragHistory = new Vector2[4];

	public void Reset()
	{
		// A negative start time means the first AddPosition after Reset is always accepted.
		m_LastPositionTime		=	-c_PositionAcceptTime;
		m_DragHistoryCount		=	0;		
	}
	
	public void AddPosition(Vector2 actPos)
	{
		if (Time.realtimeSinceStartup - m_LastPositionTime >= c_PositionAcceptTime)
		{
			m_LastPositionTime	=	Time.realtimeSinceStartup;

			// When the buffer is full, the oldest sample is dropped and the rest shift down.
			if ( m_DragHistoryCount == m_DragHistory.Length )
			{
				for (int i = 0; i < m_DragHistory.Length - 1; ++i)
				{
					m_DragHistory[i] = m_DragHistory[i + 1];
				}
				m_DragHistory[ m_DragHistory.Length - 1 ] = actPos;
			}
			else
			{
				m_DragHistory[ m_DragHistoryCount ++ ] = actPos;
			}

		}
	}
	
	public int GetCorridor(CCorridors corridors)
	{
		if ( m_DragHistoryCount > 0 )
		{
			Vector2 swipeVector = m_DragHistory[ m_DragHistoryCount - 1 ] - m_DragHistory[ 0 ];

			// The squared comparison against 100 avoids a square root; swipes of 10 units or less,
			// or no samples at all, give -1.
			if ( swipeVector.sqrMagnitude > c_MinSwipeSize * c_MinSwipeSize )
			{
				return corridors.GetCorridorByVector(swipeVector);
			}
		}
		return -1;
	}
}
