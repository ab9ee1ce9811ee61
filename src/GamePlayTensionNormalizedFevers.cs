/*
 * Holds three fixed bands of normalized tension, each worth 0.165, and reports the first band
 * containing the current tension along with its index. A false result leaves amount at 0 and index
 * at 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class GamePlayTensionNormalizedFevers
{
	private class Interval {
		public float start;
		public float end;
		public float amount;
		
		public Interval(float _start, float _end, float _amount) {
			start = _start;
			end = _end;
			amount = _amount;
		}
	}

	private List<Interval> m_intervals = new List<Interval>();

	public GamePlayTensionNormalizedFevers()
	{	
	}

	public void initialize()
	{
		// Calling initialize again appends duplicates, but the loop returns the first match, so
		// results stay the same.
		m_intervals.Add(new Interval(0.390f, 0.425f, 0.165f));
		m_intervals.Add(new Interval(0.575f, 0.640f, 0.165f));
		m_intervals.Add(new Interval(0.785f, 0.860f, 0.165f));
	}

	public bool check(float tensionCurAmount, out float amount, out int intervalIndex)
	{
		amount = 0.0f;
		intervalIndex = 0;

		for(int i = 0; i < m_intervals.Count; i++)
		{
			Interval interval = m_intervals[i];

			// Bands are open at start and closed at end: 0.390 is outside the first band and 0.425
			// is inside it.
			if(interval.start < tensionCurAmount && interval.end >= tensionCurAmount) {
				amount = interval.amount;
				intervalIndex = i;
				return true;
			}
		}

		return false;
	}
}
