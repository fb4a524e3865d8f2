/*
 * Runs a two-player Greed game on an 11x11 board: each square holds 1 for the computer, -1 for the
 * human or 0 for empty, and a parallel BoardValues table maps squares to point values. NewGame
 * resets the board and history, then hands control to NextPlayersTurn, which flips the side to
 * move and, when the computer is playing, lets it answer at once. The computer's move comes from
 * PlayPlayer, which tries every valid move and scores each with a depth-limited alpha-beta search
 * (MinMaxAB) over Evaluate. Both searches place and then clear pieces on the shared board, so it
 * ends as it started.
 */
using System;

namespace Greed
{
	public class GreedGame
	{
		public const bool TRIAL = false;
		public const int BOARD_WIDTH = 11;
		/// <summary>
		/// BOARD_SIZE is BOARD_WIDTH squared, and CENTER_SQUARE is Pack(5, 5) = 5 * 11 + 5 = 60.
		/// </summary>
		public const int BOARD_SIZE = 121;
		public const int CENTER_SQUARE = 60;
		public const int CENTER_POS = 5;
		/// <summary>
		/// These values are also the piece values stored on the board, so multiplying a player by
		/// -1 gives the opponent.
		/// </summary>
		public const int COMPUTER_PLAYER = 1;
		public const int HUMAN_PLAYER = -1;

		/// <summary>
		/// 0 until NewGame runs, then 1 while a game is being played.
		/// </summary>
		public int m_GameState;

		private Board			m_GameBoard;
		private BoardValues		m_BoardValues;
		/// <summary>
		/// Index 0 holds -1 as a "no move yet" marker; SetLastMove pre-increments, so real moves
		/// fill slots 1 to count, and the array fits at most 69 moves.
		/// </summary>
		private int[]			m_HumanMoves;
		private int[]			m_ComputerMoves;
		private int				m_HumanMoveCount;
		private int				m_ComputerMoveCount;
		private int				m_CurrentPlayer;
		private int				m_HumanScore;
		private int				m_ComputerScore;
		private int				m_Level;
		private int				m_HumanLastMovePoint;
		private int				m_ComputerLastMovePoint;
		private int				m_HintPos;
		private bool			m_ComputerIsPlaying;
		/// <summary>
		/// Scratch buffers for PlayPlayer: all valid moves, and the indexes into that list of the
		/// moves tied for best.
		/// </summary>
		private int[]			nAvailMoves = new int[100];
		private int[]			nBestMoves = new int[100];

		/// <summary>
		/// Indexed by a square's board value, for example a value of 7 scores 10 points and a value
		/// of 1 scores -50.
		/// </summary>
		private int[] ValueToScoreMap = 
			{ 0, -50, -20, -10, -5, 1, 5, 10, 20, 50, 100 };

		/// <summary>
		/// Row-major index, for example Pack(3, 2) = 2 * 11 + 3 = 25, and UnPack(25) gives c = 3, r
		/// = 2.
		/// </summary>
		public static int Pack(int c, int r)
		{
			return r * BOARD_WIDTH + c;
		}

		public static void UnPack(int p, out int c, out int r)
		{
			r = p / BOARD_WIDTH;
			c = p % BOARD_WIDTH;
		}

		public GreedGame()
		{
			m_GameState = 0;
			m_GameBoard = new Board();
			m_BoardValues = new BoardValues();
			m_HumanMoves = new int[70];
			m_ComputerMoves = new int[70];
		}
		public Board GameBoard
		{
			get { return m_GameBoard; }
		}
		public BoardValues GameBoardValues
		{
			get { return m_BoardValues; }
		}
		public int CurrentPlayer
		{
			get { return m_CurrentPlayer; }
		}
		public int HumanScore
		{
			get { return m_HumanScore; }
		}
		public int ComputerScore
		{
			get { return m_ComputerScore; }
		}
		public int HumanLastMovePoint
		{
			get { return m_HumanLastMovePoint; }
		}
		public int ComputerLastMovePoint
		{
			get { return m_ComputerLastMovePoint; }
		}
		public int HumanLastMove
		{
			get { return m_HumanMoves[m_HumanMoveCount]; }
		}
		public int ComputerLastMove
		{
			get { return m_ComputerMoves[m_ComputerMoveCount]; }
		}
		public int HintPosition
		{
			get { return m_HintPos; }
		}
		public bool ValidMoveForCurrentPlayer(int c, int r)
		{	
			int pos = GreedGame.Pack(c, r);
			// The board's move checks take the opposite of the mover, matching the player * -1
			// passed to GetValidMoveList and GetNextValidMove.
			return (m_GameBoard.ValidMove(pos, m_CurrentPlayer * -1));
		}
		public void PlacePieceForCurrentPlayer(int c, int r)
		{	
			int pos = GreedGame.Pack(c, r);
			m_GameBoard.PlacePiece(pos, m_CurrentPlayer);
			SetLastMove(pos, m_CurrentPlayer);
		}
		/// <summary>
		/// After the flip, if the computer is to move and a positive square is still empty, it
		/// moves and the turn flips back, so control returns with the human to move; returns false
		/// only when the computer found no valid move.
		/// </summary>
		public bool NextPlayersTurn()
		{	
			bool ret = true;
			m_CurrentPlayer *= -1;
			if (AnyPointsLeft() && m_ComputerIsPlaying && m_CurrentPlayer == COMPUTER_PLAYER)
			{
				ret = MakeBestMove(GreedGame.COMPUTER_PLAYER);
				m_CurrentPlayer *= -1;
			}
			UpdateScore();
			return ret;
		}
		public int GetHint()
		{
			// Runs the same full search the computer uses, but for the side to move; -1 means no
			// valid move.
			m_HintPos = PlayPlayer(m_CurrentPlayer);
			return(m_HintPos);	
		}
		public void ResetHint()
		{	
			m_HintPos = -1;
		}
		public void NewGame(int FirstPlayer, int Level, bool ComputerIsPlaying)
		{
			// Set to the opposite side because NextPlayersTurn flips it first, so a computer first
			// player moves immediately.
			m_CurrentPlayer = FirstPlayer * -1;
			m_Level = Level;
			m_ComputerIsPlaying = ComputerIsPlaying;
			m_GameBoard.ClearBoard();
			m_BoardValues.GenerateValues();
			m_HumanScore = 0;
			m_ComputerScore = 0;
			m_GameState = 1; // set state to playing
			m_HumanMoveCount = 0;
			m_ComputerMoveCount = 0;
			m_HumanMoves[0] = -1;
			m_ComputerMoves[0] = -1;
			m_HintPos = -1;
			NextPlayersTurn();
		}
		public void Undo()
		{	
			// The computer's opening move has no human move before it, so it is not taken back.
			if (m_ComputerIsPlaying && m_HumanMoveCount == 0)
				return;
			UndoLastMove();
			if (m_ComputerIsPlaying)
				UndoLastMove();
			UpdateScore();
		}

		/// <summary>
		/// When the human is to move, the last stored move is the computer's, so that one is
		/// cleared, and vice versa; the side to move flips only when a move was actually removed.
		/// </summary>
		private void UndoLastMove()
		{	
			if (m_CurrentPlayer == HUMAN_PLAYER)
			{
				if (m_ComputerMoveCount > 0)
				{	
					m_GameBoard.PlacePiece(m_ComputerMoves[m_ComputerMoveCount], 0);
					m_ComputerMoveCount--;
					m_CurrentPlayer *= -1;
				}
			}
			else
			{	
				if (m_HumanMoveCount > 0)
				{	
					m_GameBoard.PlacePiece(m_HumanMoves[m_HumanMoveCount], 0);
					m_HumanMoveCount--;
					m_CurrentPlayer *= -1;
				}
			}
		}
		private void SetLastMove(int p, int player)
		{	
			if (player == HUMAN_PLAYER)
			{	
				m_HumanMoveCount++;
				m_HumanMoves[m_HumanMoveCount] = p;
			}
			else
			{	
				m_ComputerMoveCount++;
				m_ComputerMoves[m_ComputerMoveCount] = p;
			}
		}
		private bool MakeBestMove(int player)
		{	
			int move = PlayPlayer(player);
			if (move >= 0)
			{	
				m_GameBoard.PlacePiece(move, player);
				SetLastMove(move, player);
				return(true);
			}
			return(false);
		}
		/// <summary>
		/// The computer maximizes and the human minimizes the search result, so bestmove starts at
		/// the worst value for that side.
		/// </summary>
		private int PlayPlayer(int player)
		{	
			int count;
			int ret;
			int bestmove = 0;
			int num_bestmoves = 0;
			int num_levels = m_Level;

			// bestmove initialized to worst case
			if (player == COMPUTER_PLAYER)
				bestmove = int.MinValue;
			else
				bestmove = int.MaxValue;

			count = m_GameBoard.GetValidMoveList(ref nAvailMoves, player * -1);
			if (count == 0)
				return(-1);
			
			// With more than 25 choices, one level of search depth is dropped to limit the work,
			// but never below one.
			if (count > 25 && num_levels > 1)
				num_levels--;

			for (int i = 0; i < count; i++) 
			{
				m_GameBoard.PlacePiece(nAvailMoves[i], player);

				ret = MinMaxAB(num_levels, player * -1, 
					int.MinValue, int.MaxValue);

				// Ties are checked before improvements; a strictly better score restarts the tie
				// list at one entry.
				if (ret == bestmove)
				{	
					nBestMoves[num_bestmoves] = i;
					num_bestmoves++;
				}
				if (player == COMPUTER_PLAYER)
				{
					if (ret > bestmove)
					{	
						bestmove = ret;
						nBestMoves[0] = i;
						num_bestmoves = 1;
					}
				}
				else
				{
					if (ret < bestmove)
					{	
						bestmove = ret;
						nBestMoves[0] = i;
						num_bestmoves = 1;
					}
				}
				m_GameBoard.PlacePiece(nAvailMoves[i], 0);
			}

			Random rnd = new Random();
			// Picks one of the equally good moves at random, so the same position can get
			// different answers.
			int idx = (int)(rnd.NextDouble() * num_bestmoves);
			return(nAvailMoves[nBestMoves[idx]]);
		}
		/// <summary>
		/// At depth 0 the board is scored by Evaluate; otherwise the loops stop once alpha passes
		/// beta, and the updated bound is the result.
		/// </summary>
		private int MinMaxAB(int depth, int player, int alpha, int beta)
		{	
			int val;
			int move;

			if (depth <= 0)
				return(Evaluate());
			
			move = m_GameBoard.GetNextValidMove(-1, player * -1);
			if (move < 0)
			{	
				// If the side to move has no valid move, this returns +9999999 when the computer
				// is to move and -9999999 when the human is.
				return player * 9999999;
			}
			if (player == COMPUTER_PLAYER)
			{	
				// maximizing function
				while (move > -1 && alpha <= beta)
				{
					m_GameBoard.PlacePiece(move, player);
					val = MinMaxAB(depth - 1, player * -1, alpha, beta);
					if (val > alpha)
						alpha = val;
					m_GameBoard.PlacePiece(move, 0);

					move = m_GameBoard.GetNextValidMove(move, player * -1);
				}
				return alpha;
			}
			else
			{	
				// minimizing function
				while (move > -1 && alpha <= beta)
				{
					m_GameBoard.PlacePiece(move, player);
					val = MinMaxAB(depth - 1, player * -1, alpha, beta);
					if (val < beta)
						beta = val;
					m_GameBoard.PlacePiece(move, 0);

					move = m_GameBoard.GetNextValidMove(move, player * -1);
				}
				return beta;
			}
		}
		/// <summary>
		/// Totals are rebuilt from the whole board each time, so they stay right after an undo; the
		/// last-move points use the -1 marker to report 0 before any move.
		/// </summary>
		public void UpdateScore()
		{
			m_HumanScore = 0;
			m_ComputerScore = 0;
			for (int i = 0; i < BOARD_SIZE; i++)
			{
				if (m_GameBoard.m_Board[i] == HUMAN_PLAYER)
				{	
					m_HumanScore += ValueToScoreMap[m_BoardValues.m_Values[i]];
				}
				if (m_GameBoard.m_Board[i] == COMPUTER_PLAYER)
				{
					m_ComputerScore += ValueToScoreMap[m_BoardValues.m_Values[i]];
				}
			}
			if (m_HumanMoves[m_HumanMoveCount] >= 0)
				m_HumanLastMovePoint = ValueToScoreMap[m_BoardValues.m_Values[m_HumanMoves[m_HumanMoveCount]]];
			else
				m_HumanLastMovePoint = 0;
			if (m_ComputerMoves[m_ComputerMoveCount] >= 0)
				m_ComputerLastMovePoint = ValueToScoreMap[m_BoardValues.m_Values[m_ComputerMoves[m_ComputerMoveCount]]];
			else
				m_ComputerLastMovePoint = 0;
		}
		/// <summary>
		/// Sums piece times points, so a positive result favours the computer; for example a
		/// computer square scoring 20 adds +20, while a human square scoring 20 adds -20.
		/// </summary>
		public int Evaluate()
		{
			int val = 0;
			bool pointsLeft = false;
			for (int i = 0; i < BOARD_SIZE; i++)
			{	
				if (m_GameBoard.m_Board[i] == 0 && ValueToScoreMap[m_BoardValues.m_Values[i]] > 0)
					pointsLeft = true;
				val += m_GameBoard.m_Board[i] * 
					ValueToScoreMap[m_BoardValues.m_Values[i]];
			}
			// Once no positive square is empty, the result is scaled up, for example 30 becomes
			// 300000, so settled endings outweigh positions still in play.
			if (!pointsLeft)
				val *= 10000;
			return val;
		}
		public bool AnyPointsLeft()
		{	
			for (int i = 0; i < BOARD_SIZE; i++)
			{	
				if (m_GameBoard.m_Board[i] == 0 && ValueToScoreMap[m_BoardValues.m_Values[i]] > 0)
					return true;
			}
			return false;
		}
	}
}
