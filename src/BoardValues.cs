/*
 * Fills a per-square value array with randomly placed low values (1-4) and then high values
 * (5-10), skipping the center square. The counts can be set through the properties before
 * GenerateValues runs. A later draw that lands on an already valued square overwrites it, so fewer
 * squares than the counts may end up valued.
 */
using System;

namespace Greed
{
	public class BoardValues
	{
		public int[] m_Values;
		int m_NumberPositiveValues;
		int m_NumberNegativeValues;

		public int NumberPositiveValues{
			get{
				return m_NumberPositiveValues;
			}
			set{
				m_NumberPositiveValues = value;
			}
		}
		public int NumberNegativeValues{
			get{
				return m_NumberNegativeValues;
			}
			set{
				m_NumberNegativeValues = value;
			}
		}

		public BoardValues()
		{
			m_Values = new int[GreedGame.BOARD_SIZE];
			m_NumberNegativeValues = 15;
			m_NumberPositiveValues = 30;
		}

		public void GenerateValues()
		{
			var rand = new System.Random();

			// Zeroes every square so values from an earlier call don't carry over.
			for(var i = 0; i < GreedGame.BOARD_SIZE; m_Values[i++] = 0);

			for(var i = 0; i < m_NumberNegativeValues; i++){
				var Value = (int)(rand.NextDouble() * 4) + 1; //Get 1-4
				var p = (int)(rand.NextDouble() * GreedGame.BOARD_SIZE); //Get 0-120
				// Redraws without counting this pass, so the center never gets a value.
				if(p == GreedGame.CENTER_SQUARE){
					i--;
					continue;
				}
				m_Values[p] = Value;
			}

			for(var i = 0; i < m_NumberPositiveValues; i++){
				var Value = (int)(rand.NextDouble() * 6) + 5; //Get 5-10
				var p = (int)(rand.NextDouble() * GreedGame.BOARD_SIZE); //Get 0-120
				if(p == GreedGame.CENTER_SQUARE){
					i--;
					continue;
				}
				m_Values[p] = Value;
			}
			return;
		}

		public int BoardTotal()
		{
			var sum = 0;
			for(var i = 0; i < GreedGame.BOARD_SIZE; i++){
				if(i != GreedGame.CENTER_SQUARE)
					sum += m_Values[i];
			}
			return sum;
		}
	}
}
