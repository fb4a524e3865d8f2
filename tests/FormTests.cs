/*
 * xUnit tests drive the main form and the options dialog through their private fields, which Field
 * reads by reflection. StartInOutputFolder sets the process-wide working folder before building
 * the form. ShowAndClickOK opens the options dialog modally, applies a change once it is on
 * screen, then clicks OK. The assembly attribute makes tests run one at a time.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Greed;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Greed.Tests
{
	public class FormTests
	{
		/// <summary>
		/// Reads a private instance field by name; a wrong name makes GetField return null, so the
		/// call throws, and a wrong T fails the cast.
		/// </summary>
		static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
		}

		static GreedForm StartInOutputFolder()
		{
			// The form loads its images from the working folder, as when started beside Greed.exe.
			Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
			return new GreedForm();
		}

		[Fact]
		public void StartsAndDealsAGame()
		{
			using (var form = StartInOutputFolder())
			{
				Assert.NotNull(form.Icon);
				var game = Field<GreedGame>(form, "m_Game");
				// The constructor has already started a game: its state is 1 and the human moves
				// first.
				Assert.Equal(1, game.m_GameState);
				Assert.Equal(GreedGame.HUMAN_PLAYER, game.CurrentPlayer);
			}
		}

		[Fact]
		public void NoControlCoversTheBoardOrTheScore()
		{
			// The rectangle spans x 10 to 230 and y 10 to 260; the client area must hold it and no
			// child control may overlap it.
			var boardAndScore = new Rectangle(10, 10, 220, 250);
			using (var form = StartInOutputFolder())
			{
				form.Show();
				Assert.True(form.ClientRectangle.Contains(boardAndScore));
				// The control's type name is the failure message, naming the control that
				// overlaps.
				foreach (Control control in form.Controls)
					Assert.False(control.Bounds.IntersectsWith(boardAndScore), control.GetType().Name);
			}
		}

		// Shows the dialog as GreedForm does, makes the change once it is shown, then clicks OK.
		static DialogResult ShowAndClickOK(Options options, Action change)
		{
			// Known settings go in before the dialog opens, so each test starts from the same
			// values.
			options.Level = 1;
			options.FirstPlayer = GreedGame.HUMAN_PLAYER;
			options.ComputerPlaying = true;
			options.Positives = 40;
			options.Negatives = 25;
			options.Sound = true;
			// The handler runs while ShowDialog is still in its modal loop, so the change and the
			// click happen before ShowDialog returns.
			options.Shown += delegate
			{
				try
				{
					change();
					Field<Button>(options, "btnOK").PerformClick();
				}
				finally
				{
					// If the change throws or OK leaves the dialog open, closing it here ends
					// ShowDialog so the test cannot hang.
					if (options.Visible)
						options.Close();
				}
			};
			return options.ShowDialog();
		}

		[Fact]
		public void OptionsReturnOKWithTheChangedSettings()
		{
			using (var options = new Options())
			{
				// Index 1 of the second-player list turns the computer opponent off, which also
				// ticks the new-game box.
				var result = ShowAndClickOK(options, () => Field<ComboBox>(options, "ddlPlayer2").SelectedIndex = 1);
				Assert.Equal(DialogResult.OK, result);
				Assert.False(options.ComputerPlaying);
				Assert.True(options.NewGame);
			}
		}

		[Fact]
		public void UntickingStartNewGameSticksThroughLaterChanges()
		{
			using (var options = new Options())
			{
				bool tickedByChange = false;
				ShowAndClickOK(options, () =>
				{
					var newGame = Field<CheckBox>(options, "cbNewGame");
					Field<ComboBox>(options, "ddlLevel").SelectedIndex = 2;
					// Records whether changing the level ticked the new-game box by itself.
					tickedByChange = newGame.Checked;
					// A click on the box sets CheckState, which raises CheckStateChanged.
					newGame.CheckState = CheckState.Unchecked;
					// A later change must not tick the box again; the asserts check that the
					// untick held and that both changes were kept.
					Field<TrackBar>(options, "tbPositives").Value = 10;
				});
				Assert.True(tickedByChange);
				Assert.False(options.NewGame);
				Assert.Equal(2, options.Level);
				Assert.Equal(10, options.Positives);
			}
		}
	}
}
