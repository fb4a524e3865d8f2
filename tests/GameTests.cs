/*
 * xUnit tests play GreedGame and Board directly, checking moves, the computer's reply, scoring,
 * hints, undo, dealing and edge handling. Cells are indexed by GreedGame.Pack, eleven to a row:
 * (5, 4) is 4 * 11 + 5 = 49. The center (5, 5) is cell 60 and holds the starting stone. NewGame
 * overwrites every dealt value with its index mod 11, so cell i scores Points[i % 11].
 */
using System.Linq;
using Greed;
using Xunit;

namespace Greed.Tests
{
	public class GameTests
	{
		// The points of each cell value, as GreedGame scores them.
		static readonly int[] Points = { 0, -50, -20, -10, -5, 1, 5, 10, 20, 50, 100 };

		/// <summary>
		/// Worked example: cell 49 gets 49 % 11 = 5, and Points[5] is 1 point.
		/// </summary>
		static GreedGame NewGame(bool computerIsPlaying)
		{
			var game = new GreedGame();
			game.NewGame(GreedGame.HUMAN_PLAYER, 1, computerIsPlaying);
			for (int i = 0; i < GreedGame.BOARD_SIZE; i++)
				game.GameBoardValues.m_Values[i] = i % 11;
			return game;
		}

		[Fact]
		public void HumanMoveIsPlacedAndComputerReplies()
		{
			var game = NewGame(true);
			// Cell 49 sits directly above the center stone, so the human may play there.
			Assert.True(game.ValidMoveForCurrentPlayer(5, 4));
			game.PlacePieceForCurrentPlayer(5, 4);
			// With the computer playing, its reply is placed within this call, and the turn comes
			// back to the human.
			Assert.True(game.NextPlayersTurn());

			int reply = game.ComputerLastMove;
			Assert.Equal(GreedGame.COMPUTER_PLAYER, game.GameBoard.m_Board[reply]);
			Assert.Equal(GreedGame.HUMAN_PLAYER, game.CurrentPlayer);
			Assert.Equal(Points[49 % 11], game.HumanScore);
			// The reply is the computer's only move, so its points are both its whole score and
			// its last-move points.
			Assert.Equal(Points[reply % 11], game.ComputerScore);
			Assert.Equal(Points[reply % 11], game.ComputerLastMovePoint);
		}

		[Fact]
		public void InvalidMovesAreRefused()
		{
			var game = NewGame(true);
			// (5, 5) is the center, already occupied; (0, 0) touches no stone.
			Assert.False(game.ValidMoveForCurrentPlayer(5, 5));
			Assert.False(game.ValidMoveForCurrentPlayer(0, 0));
			game.PlacePieceForCurrentPlayer(5, 4);
			Assert.False(game.ValidMoveForCurrentPlayer(5, 4));
		}

		[Fact]
		public void HintIsAValidMoveUntilReset()
		{
			var game = NewGame(true);
			// GetHint stores the cell it returns as HintPosition; ResetHint sets it back to -1.
			int hint = game.GetHint();
			Assert.Equal(hint, game.HintPosition);
			Assert.True(game.GameBoard.ValidMove(hint, -game.CurrentPlayer));
			game.ResetHint();
			Assert.Equal(-1, game.HintPosition);
		}

		[Fact]
		public void UndoTakesBackTheReplyAndTheMove()
		{
			var game = NewGame(true);
			game.PlacePieceForCurrentPlayer(5, 4);
			game.NextPlayersTurn();
			game.Undo();
			// Undo takes back both the reply and the human's move, leaving only the center stone,
			// no last moves and scores summing to 0.
			Assert.Equal(1, game.GameBoard.m_Board.Count(c => c != 0));
			Assert.Equal(GreedGame.HUMAN_PLAYER, game.CurrentPlayer);
			Assert.Equal(-1, game.HumanLastMove);
			Assert.Equal(-1, game.ComputerLastMove);
			Assert.Equal(0, game.HumanScore + game.ComputerScore);

			// When the computer opened, its opening stays and the human is still to move.
			game.NewGame(GreedGame.COMPUTER_PLAYER, 1, true);
			game.Undo();
			Assert.Equal(GreedGame.HUMAN_PLAYER, game.CurrentPlayer);
			Assert.Equal(GreedGame.COMPUTER_PLAYER, game.GameBoard.m_Board[game.ComputerLastMove]);
		}

		[Fact]
		public void NewGameClearsTheBoardAndDealsTheSetCounts()
		{
			var game = NewGame(true);
			game.PlacePieceForCurrentPlayer(5, 4);
			// The next deal uses these counts: one positive value and no negatives.
			game.GameBoardValues.NumberPositiveValues = 1;
			game.GameBoardValues.NumberNegativeValues = 0;
			game.NewGame(GreedGame.HUMAN_PLAYER, 1, true);
			int[] values = game.GameBoardValues.m_Values;
			Assert.Equal(666, game.GameBoard.m_Board[GreedGame.CENTER_SQUARE]);
			Assert.Equal(1, game.GameBoard.m_Board.Count(c => c != 0));
			// One cell gets a positive value, 5 to 10, and the other 120 stay 0.
			Assert.Equal(1, values.Count(v => v >= 5 && v <= 10));
			Assert.Equal(120, values.Count(v => v == 0));

			game.GameBoardValues.NumberPositiveValues = 0;
			game.GameBoardValues.NumberNegativeValues = 1;
			// The old array reference is read again, so this relies on NewGame refilling m_Values
			// in place.
			game.NewGame(GreedGame.HUMAN_PLAYER, 1, true);
			Assert.Equal(1, values.Count(v => v >= 1 && v <= 4));
			Assert.Equal(0, values[GreedGame.CENTER_SQUARE]);
		}

		[Fact]
		public void GameIsOverOnceNoEmptyCellHoldsPoints()
		{
			var game = NewGame(true);
			int[] values = game.GameBoardValues.m_Values;
			for (int i = 0; i < GreedGame.BOARD_SIZE; i++)
				values[i] = i == 49 ? 10 : 1;
			Assert.True(game.AnyPointsLeft());
			game.PlacePieceForCurrentPlayer(5, 4);
			// Only cells worth -50 remain empty, so negative values do not count as points left.
			Assert.False(game.AnyPointsLeft());
			// The computer does not reply once the points are gone.
			game.NextPlayersTurn();
			Assert.Equal(0, game.GameBoard.m_Board.Count(c => c == GreedGame.COMPUTER_PLAYER));
		}

		[Fact]
		public void TwoPlayersTakeTurnsWithoutTheComputer()
		{
			// Without the computer, the second player's stones carry COMPUTER_PLAYER but are
			// placed by hand.
			var game = NewGame(false);
			game.PlacePieceForCurrentPlayer(5, 4);
			game.NextPlayersTurn();
			// NextPlayersTurn only hands over the turn here; no reply is placed.
			Assert.Equal(GreedGame.COMPUTER_PLAYER, game.CurrentPlayer);
			Assert.Equal(0, game.GameBoard.m_Board.Count(c => c == GreedGame.COMPUTER_PLAYER));
			// (5, 3) is cell 38, directly above the human's stone at 49.
			Assert.True(game.ValidMoveForCurrentPlayer(5, 3));
			game.PlacePieceForCurrentPlayer(5, 3);
			game.NextPlayersTurn();
			Assert.Equal(GreedGame.HUMAN_PLAYER, game.CurrentPlayer);
			Assert.Equal(GreedGame.COMPUTER_PLAYER, game.GameBoard.m_Board[GreedGame.Pack(5, 3)]);
		}

		[Fact]
		public void ValidMoveDoesNotWrapAtTheBoardsEdges()
		{
			// A fresh Board already has a stone at the center, and diagonal neighbours count: (4,
			// 4) is diagonal to (5, 5), while (3, 3), cell 0 and cell 120 touch nothing.
			var board = new Board();
			Assert.True(board.ValidMove(GreedGame.Pack(4, 4), GreedGame.HUMAN_PLAYER));
			Assert.False(board.ValidMove(GreedGame.Pack(3, 3), GreedGame.HUMAN_PLAYER));
			Assert.False(board.ValidMove(0, GreedGame.HUMAN_PLAYER));
			Assert.False(board.ValidMove(120, GreedGame.HUMAN_PLAYER));

			// A stone on the left edge touches nothing at the end of the row above.
			board.PlacePiece(GreedGame.Pack(0, 4), GreedGame.HUMAN_PLAYER);
			Assert.False(board.ValidMove(GreedGame.Pack(10, 3), GreedGame.HUMAN_PLAYER));
			Assert.False(board.ValidMove(GreedGame.Pack(10, 2), GreedGame.HUMAN_PLAYER));
			Assert.True(board.ValidMove(GreedGame.Pack(1, 3), GreedGame.HUMAN_PLAYER));
			Assert.True(board.ValidMove(GreedGame.Pack(0, 5), GreedGame.HUMAN_PLAYER));

			// A stone on the right edge touches nothing at the start of the rows below.
			board.PlacePiece(GreedGame.Pack(10, 6), GreedGame.HUMAN_PLAYER);
			Assert.False(board.ValidMove(GreedGame.Pack(0, 7), GreedGame.HUMAN_PLAYER));
			Assert.False(board.ValidMove(GreedGame.Pack(0, 8), GreedGame.HUMAN_PLAYER));
			Assert.True(board.ValidMove(GreedGame.Pack(9, 7), GreedGame.HUMAN_PLAYER));
		}
	}
}
