using System;

namespace Greed
{
	/// <summary>
	/// Holds the 11x11 grid as a flat array of 121 cells: 0 is empty, a player id marks a stone,
	/// 666 marks the center cell (index 60).
	/// </summary>
	public class Board
	{
		public int[] m_Board;

		public Board()
		{
			m_Board = new int[GreedGame.BOARD_SIZE];
			ClearBoard();
		}

		public void ClearBoard()
		{
			//Clear the static board
			for(int y = 0; y < GreedGame.BOARD_SIZE; y++)
				m_Board[y] = 0;

			//Mark the center space
			m_Board[GreedGame.CENTER_SQUARE] = 666;

			return;
		}

		/// <summary>
		/// A cell is playable if it is empty and either lies in the 3x3 block around the center or
		/// touches one of the opponent's stones in any of the eight directions.
		/// </summary>
		public bool ValidMove(int p, int oponent)
		{
			int x,y;

			//Already occupied?
			if(m_Board[p] != 0)
				return false;

			GreedGame.UnPack(p, out x, out y);

			//In the center starter block
			if(Math.Abs(x-GreedGame.CENTER_POS) <= 1 && Math.Abs(y-GreedGame.CENTER_POS) <= 1)
				return true;

			//Another block of the oponent is above
			if(y > 0){
				// The x and y bounds checks stop the scan from reading a neighbour that wraps onto
				// the next row or runs off the array.
				if(x > 0 && m_Board[GreedGame.Pack(x-1,y-1)] == oponent){
					return true;
				}
				if(m_Board[GreedGame.Pack(x,y-1)] == oponent){
					return true;
				}
				if(x < 10 && m_Board[GreedGame.Pack(x+1,y-1)] == oponent){
					return true;
				}
			}
			//To the left or right
			if(x > 0 && m_Board[GreedGame.Pack(x-1,y)] == oponent){
				return true;
			}
			if(x < 10 && m_Board[GreedGame.Pack(x+1,y)] == oponent){
				return true;
			}
			//below
			if(y < 10){
				if(x > 0 && m_Board[GreedGame.Pack(x-1,y+1)] == oponent){
					return true;
				}
				if(m_Board[GreedGame.Pack(x,y+1)] == oponent){
					return true;
				}
				if(x < 10 && m_Board[GreedGame.Pack(x+1,y+1)] == oponent){
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Searches only above lastMove, so passing -1 starts from cell 0. Returns -1 when no later
		/// cell is valid.
		/// </summary>
		public int GetNextValidMove(int lastMove, int opponent)
		{
			//Move to the next one
			lastMove++;

			for(int i = lastMove; i < GreedGame.BOARD_SIZE; i++){
				if(ValidMove(i, opponent) == true)
					return i;
			}

			return -1;
		}

		/// <summary>
		/// The caller's array must hold up to 121 entries. Only the first numValidMoves entries are
		/// written.
		/// </summary>
		public int GetValidMoveList(ref int[] ValidMoves, int opponent)
		{
			int numValidMoves = 0;

			for(int i = 0; i < GreedGame.BOARD_SIZE; i++){
				if(ValidMove(i, opponent) == true){
					ValidMoves[numValidMoves] = i;
					numValidMoves++;
				}
			}
			return numValidMoves;
		}//GetValidMoveList

		//Do NOT Test for valid move!
		public void PlacePiece(int p, int player)
		{
			m_Board[p] = player;
			return;
		}
	}
}
