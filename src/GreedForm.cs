using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Greed
{
	public class GreedForm : System.Windows.Forms.Form
	{
		System.Windows.Forms.MainMenu mainMenu1;
		private GreedGame m_Game = null;

		//This is set to false when the device is in landscape (wide) mode
		bool m_Portrait;

		//Graphic stuff
		Bitmap m_ScoreBarBmp;
		Bitmap m_OffScreenBmp;		//This is the offscreen double buffer
		Bitmap[] m_StoneImages;		//Array of the bitmaps of the stones
		Bitmap[] m_BoardImages;		//array of bitmaps of the board
		System.Drawing.Imaging.ImageAttributes m_TransparentAttr;

		//Sound Stuff
		Sound m_InvalidSound;
		Sound m_PlaceSound;
		bool m_Sound;

		//Count of games played
		int m_GameCount;

		//Stuff to remember for the game
		int m_FirstPlayer;
		int m_Level;		//the level to play the game at
		bool m_ComputerPlaying;//True if it's human vs comp, False if it's human vs human

		//Hint Stuff
		bool m_HintVisable;
		bool m_ShowInvalidMessage;
		int m_InvalidMovePos;
		int m_HintShowCount;
		System.Windows.Forms.Timer timerHint;

		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem menuItemNew;
		private System.Windows.Forms.MenuItem menuItemOptions;
		private System.Windows.Forms.MenuItem menuItemHint;
		private System.Windows.Forms.MenuItem menuItemUndo;
		private System.Windows.Forms.MenuItem menuItemAbout;
		private ToolBar toolBar1;
		private ToolBarButton toolBarButton1;
		private ToolBarButton toolBarButton2;
		private ImageList imageList1;

		//*************************************  Private Routines  ***********************
		//
		//
		//
		//Mouse Down Event
		protected override void OnMouseDown(MouseEventArgs e)
		{
			ClearHint();
			// State 0 means the game is over, so clicks are ignored until a new game starts.
			if(m_Game.m_GameState == 0 || m_Portrait == false)
				return;

			int xpos, ypos, sx, sy;
			Graphics gx;

			// Cells are 20 pixels square with a 10-pixel margin. For example, a click at (55,35)
			// gives cell (2,1).
			xpos = e.X - 10;
			ypos = e.Y - 10;
			sx = xpos/20;
			sy = ypos/20;

			gx = this.CreateGraphics();

			// Checking xpos < 0 separately is needed because integer division rounds -5/20 to 0,
			// which would otherwise accept a click in the margin.
			if(xpos < 0 || sx >= GreedGame.BOARD_WIDTH || ypos < 0 || sy >= GreedGame.BOARD_WIDTH){
				if(m_Sound == true)
					m_InvalidSound.Play();
			}
			else if(m_Game.ValidMoveForCurrentPlayer(sx,sy) == true){
				m_Game.PlacePieceForCurrentPlayer(sx,sy);
				if(m_Sound == true) m_PlaceSound.Play();

				Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
				// Shows the human's stone before NextPlayersTurn, which may take a while if the
				// computer has to choose its reply.
				DrawScreen(gx, Rectangle.Empty, false);

				m_Game.NextPlayersTurn();

				Cursor.Current = System.Windows.Forms.Cursors.Default;

				//This might be the first move for the human!
				toolBar1.Buttons[0].Enabled = true;
				menuItemUndo.Enabled = true;
			}
			else{
				//Not a valid move
				m_InvalidMovePos = GreedGame.Pack(sx, sy);
				if(m_Sound == true) m_InvalidSound.Play();

				m_ShowInvalidMessage = true;
				m_HintShowCount = 0;
				timerHint.Enabled = true;
			}

			DrawScreen(gx, Rectangle.Empty, false);
			gx.Dispose();

			// Checked after every click, so the game can end on either player's move.
			if(m_Game.AnyPointsLeft() == false){
				DoGameOver();
			}
			return;

		}//OnMouseDown

		private void NewGame()
		{

			m_Game.NewGame(m_FirstPlayer, m_Level, m_ComputerPlaying);
			toolBar1.Buttons[1].Enabled = true;
			menuItemHint.Enabled = true;
			toolBar1.Buttons[0].Enabled = false;
			menuItemUndo.Enabled = false;
			m_GameCount++;
			return;
		}

		private void DoGameOver()
		{
			string message;
			// A tie falls through to the "lost" or "Player 2" message.
			if(m_Game.HumanScore > m_Game.ComputerScore){
				if(m_ComputerPlaying == true)
					message = "You Won!";
				else
					message = "Player 1 Won!";
			}
			else{
				if(m_ComputerPlaying == true)
					message = "You Lost";
				else
					message = "Player 2 Won!";
			}
			toolBar1.Buttons[1].Enabled = false;
			menuItemHint.Enabled = false;

			MessageBox.Show(message, "Game Over");
			// Setting state 0 afterwards blocks further clicks until a new game.
			m_Game.m_GameState = 0;
			return;
		}

		private void DrawScreen(Graphics gx, Rectangle cr, bool useClip)
		{
			// A new screen-sized buffer is made and disposed on every draw.
			m_OffScreenBmp = new Bitmap(Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height);
			//Create the graphics object for the offscreen buffer
			var gxOff = System.Drawing.Graphics.FromImage(m_OffScreenBmp);

			//Is this device setup for the wrong way (landscape)
			if(m_Portrait == false){
				DrawDoNotSupportLandscape(gxOff);
			}
			else{
				//Clear to display to green
				gxOff.Clear(Color.Green);
				DrawBoard(gxOff);
				DrawScore(gxOff);
				DrawHint(gxOff);
			}

			//Finished writing the offscreen bitmap out
			if(useClip == true)
				gx.DrawImage(m_OffScreenBmp, cr.X, cr.Y, cr, GraphicsUnit.Pixel);
			else
				gx.DrawImage(m_OffScreenBmp,0,0);

			//Clean up the garbage and destroy the offscreen bitmap and graphics context
			gxOff.Dispose();
			m_OffScreenBmp.Dispose();
		}//DrawScreen

		private void DrawDoNotSupportLandscape(Graphics gx)
		{
			System.Drawing.Font itdFont = new System.Drawing.Font("Arial", 10, FontStyle.Regular);
			var blueBrush = new System.Drawing.SolidBrush(Color.Blue);

			gx.Clear(Color.White);
			gx.DrawString("Landscape mode is not supported by Greed", itdFont, blueBrush, 10, 50);
			gx.DrawString("Please set your device to Portrait mode.", itdFont, blueBrush, 10, 70);
			gx.DrawString("Check for updates at:", itdFont, blueBrush, 10, 110);
			gx.DrawString("http://www.gamestudio.example/Greed", itdFont, blueBrush, 10, 130);

			blueBrush.Dispose();
			itdFont.Dispose();
			return;
		}

		//Draw the Board (Grid plus markers)
		private void DrawBoard(Graphics gx)
		{
			int x, y, bx, by;

			//Draw the pieces and background
			for(int i = 0; i < GreedGame.BOARD_SIZE; i++){

				GreedGame.UnPack(i, out bx, out by);
				x = bx * 20 + 10;
				y = by * 20 + 10;
				// The center and the two last-move markers are drawn before the cell contents, so
				// they take priority.
				if(i == GreedGame.CENTER_SQUARE){
					//Center square
					gx.DrawImage(m_StoneImages[4], x, y);
				}
				else if(i == m_Game.HumanLastMove){
					gx.DrawImage(m_StoneImages[2], x, y);
				}
				else if(i == m_Game.ComputerLastMove){
					gx.DrawImage(m_StoneImages[3], x, y);
				}
				else{
					switch(m_Game.GameBoard.m_Board[i]){
						case GreedGame.HUMAN_PLAYER:
							gx.DrawImage(m_StoneImages[0], x, y);
							break;
						case GreedGame.COMPUTER_PLAYER:
							gx.DrawImage(m_StoneImages[1], x, y);
							break;
						case 0:
							// The value 0-10 indexes the 11 board images, so a value outside that
							// range would throw.
							gx.DrawImage(m_BoardImages[m_Game.GameBoardValues.m_Values[i]], x, y);
							break;
						default:
							break;
					}
				}
			}

			return;

		}//DrawBoard

		private void DrawHint(Graphics gx)
		{
			int x, y;
			int bx, by;

			if(m_HintVisable == false)
				return;

			// An invalid-move flash takes priority over a move hint.
			if(m_ShowInvalidMessage == true){
				if(m_InvalidMovePos < 0)
					return;

				GreedGame.UnPack(m_InvalidMovePos, out bx, out by);
				x = bx * 20 + 10;
				y = by * 20 + 10;
				gx.DrawImage(m_StoneImages[5], new Rectangle(x,y,20,20), 0, 0, 20, 20, GraphicsUnit.Pixel, m_TransparentAttr);
				return;
			}

			if(m_Game.HintPosition < 0)
				return;

			GreedGame.UnPack(m_Game.HintPosition, out bx, out by);
			x = bx * 20 + 10;
			y = by * 20 + 10;
			// The hint is drawn in the current player's stone colour.
			if(m_Game.CurrentPlayer == GreedGame.HUMAN_PLAYER)
				gx.DrawImage(m_StoneImages[0], x, y);
			else
				gx.DrawImage(m_StoneImages[1], x, y);

		}

		private void DrawScore(Graphics gx)
		{
			System.Drawing.Font itdFont = new System.Drawing.Font("Arial", 10, FontStyle.Regular);

			//Create the color objects needed
			System.Drawing.SolidBrush blueBrush = new System.Drawing.SolidBrush(Color.Blue);
			System.Drawing.SolidBrush greenBrush = new System.Drawing.SolidBrush(Color.Green);
			System.Drawing.SolidBrush redBrush = new System.Drawing.SolidBrush(Color.Red);

			//Clear the score box
			gx.DrawImage(m_ScoreBarBmp, 10, 240);

			//display player's current score
			string str;
			str = m_Game.HumanScore.ToString();
			gx.DrawString(str, itdFont, blueBrush, 40, 240);

			//display computer's current score
			str = m_Game.ComputerScore.ToString();
			gx.DrawString(str, itdFont, redBrush, 140, 240);

			//last human move
			str = "[" + m_Game.HumanLastMovePoint.ToString() + "]";
			if(m_Game.HumanLastMovePoint < 0)
				gx.DrawString(str, itdFont, redBrush, 70, 240);
			else
				gx.DrawString(str, itdFont, greenBrush, 70, 240);

			//last computer move
			str = "[" + m_Game.ComputerLastMovePoint.ToString() + "]";
			if(m_Game.ComputerLastMovePoint < 0)
				gx.DrawString(str, itdFont, redBrush, 180, 240);
			else
				gx.DrawString(str, itdFont, greenBrush, 180, 240);

			//Destroy the Brushes that we used to draw the text
			blueBrush.Dispose();
			redBrush.Dispose();
			greenBrush.Dispose();

			//Free the resources used for the font
			itdFont.Dispose();

			return;
		}//DrawScore

		/// <summary>
		/// Left empty so the background is not erased before each paint; DrawScreen covers the
		/// whole form.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			//Do nothing to stop the CF from erasing the background
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics gx = e.Graphics;

			DrawScreen(gx, e.ClipRectangle, true);

			return;
		}//OnPaint

		private void ClearHint()
		{
			m_Game.ResetHint();
			m_ShowInvalidMessage = false;
			timerHint.Enabled = false;
			m_HintVisable = false;
		}

		/// <summary>
		/// Each tick toggles visibility. With a 250 ms interval, the hint blinks for about 2
		/// seconds (9 ticks) before it is cleared.
		/// </summary>
		private void timerHint_Tick(object sender, System.EventArgs e)
		{
			m_HintVisable = !(m_HintVisable);
			if(m_HintShowCount > 7)
				ClearHint();

			var gx = this.CreateGraphics();

			DrawScreen(gx, Rectangle.Empty, false);
			gx.Dispose();
			m_HintShowCount++;
		}

		public static Icon GetIcon(string name)
		{
			var asm = Assembly.GetExecutingAssembly();
			// The resource name is built from the assembly name plus the icon name and ".ico".
			var strm = asm.GetManifestResourceStream(asm.GetName().Name + "." + name + ".ico");
			return new Icon(strm);
		}

		private void InitializeToolbar()
		{
			toolBar1 = new ToolBar();
			toolBarButton1 = new ToolBarButton();
			toolBarButton2 = new ToolBarButton();
			imageList1 = new ImageList();
			//
			// toolBar1
			//
			toolBar1.Buttons.Add(toolBarButton1);
			toolBar1.Buttons.Add(toolBarButton2);
			toolBar1.ButtonClick += new ToolBarButtonClickEventHandler(toolBar1_ButtonClick);
			toolBar1.Dock = DockStyle.Bottom;
			this.Controls.Add(toolBar1);

			toolBar1.ImageList = imageList1;
			imageList1.Images.Add(GetIcon("Undo"));
			imageList1.Images.Add(GetIcon("Hint"));
			toolBar1.Buttons[0].ImageIndex = 0;
			toolBar1.Buttons[1].ImageIndex = 1;

		}

		//************************************** Public Routines   ****************
		public GreedForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			InitializeToolbar();

			//Setup some variables
			m_Portrait = true;

			//Read the images in from the file
			var file = Assembly.GetExecutingAssembly().GetName().CodeBase;
			// Keeps the folder part of the code base path, including the trailing backslash.
			file = file.Substring(0, file.LastIndexOf("\\") + 1);

			m_StoneImages = new Bitmap[6];
			try{
				m_StoneImages[0] = new Bitmap(file + "piece_blue.bmp");
			}
			catch(Exception){
				//Ok, lets go look in the dev directory
				file = "..\\..\\Images\\";
				m_StoneImages[0] = new Bitmap(file + "piece_blue.bmp");
			}

			m_StoneImages[1] = new Bitmap(file + "piece_red.bmp");
			m_StoneImages[2] = new Bitmap(file + "piecePlayed_blue.bmp");
			m_StoneImages[3] = new Bitmap(file + "piecePlayed_red.bmp");
			m_StoneImages[4] = new Bitmap(file + "piece_Middle.bmp");
			m_StoneImages[5] = new Bitmap(file + "invalid_move.bmp");

			m_BoardImages = new Bitmap[11];
			for(int i = 0; i < 11; i++)
				m_BoardImages[i] = new Bitmap(file + i.ToString() + ".bmp");

			m_ScoreBarBmp = new Bitmap(file + "scoreBar.bmp");
			m_TransparentAttr = new System.Drawing.Imaging.ImageAttributes();
			// White pixels become transparent when the invalid-move image is drawn.
			m_TransparentAttr.SetColorKey(Color.White, Color.White);

			//Create the sounds we want to play
			m_PlaceSound = new Sound(Assembly.GetExecutingAssembly().GetManifestResourceStream("Greed.place.wav"));
			m_InvalidSound = new Sound(Assembly.GetExecutingAssembly().GetManifestResourceStream("Greed.invalid.wav"));

			//Create and initialize the game object
			m_Game = new GreedGame();

			//Create the initial Game Varables
			m_FirstPlayer = GreedGame.HUMAN_PLAYER;
			m_Level = 1; //Medium level
			m_ComputerPlaying = true; //Play vs Computer

			// These override the defaults of 15 and 30 set in BoardValues.
			m_Game.GameBoardValues.NumberNegativeValues = 25;
			m_Game.GameBoardValues.NumberPositiveValues = 40;

			//Clear some variables
			m_InvalidMovePos = -1;
			m_Sound = true;

			//Make sure to set the first game count to zero
			m_GameCount = 0;

			//Draw the new game board!
			NewGame();

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(GreedForm));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItemAbout = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuItemNew = new System.Windows.Forms.MenuItem();
			this.menuItemOptions = new System.Windows.Forms.MenuItem();
			this.menuItemHint = new System.Windows.Forms.MenuItem();
			this.menuItemUndo = new System.Windows.Forms.MenuItem();
			this.timerHint = new System.Windows.Forms.Timer();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItem1);
			// 
			// menuItem1
			// 
			this.menuItem1.MenuItems.Add(this.menuItemAbout);
			this.menuItem1.MenuItems.Add(this.menuItem7);
			this.menuItem1.MenuItems.Add(this.menuItemNew);
			this.menuItem1.MenuItems.Add(this.menuItemOptions);
			this.menuItem1.MenuItems.Add(this.menuItemHint);
			this.menuItem1.MenuItems.Add(this.menuItemUndo);
			this.menuItem1.Text = "Game";
			// 
			// menuItemAbout
			// 
			this.menuItemAbout.Text = "About...";
			this.menuItemAbout.Click += new System.EventHandler(this.menuItemAbout_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Text = "-";
			// 
			// menuItemNew
			// 
			this.menuItemNew.Text = "New";
			this.menuItemNew.Click += new System.EventHandler(this.menuItemNew_Click);
			// 
			// menuItemOptions
			// 
			this.menuItemOptions.Text = "Options...";
			this.menuItemOptions.Click += new System.EventHandler(this.menuItemOptions_Click);
			// 
			// menuItemHint
			// 
			this.menuItemHint.Text = "Hint";
			this.menuItemHint.Click += new System.EventHandler(this.menuItemHint_Click);
			// 
			// menuItemUndo
			// 
			this.menuItemUndo.Text = "Undo";
			this.menuItemUndo.Click += new System.EventHandler(this.menuItemUndo_Click);
			// 
			// timerHint
			// 
			this.timerHint.Interval = 250;
			this.timerHint.Tick += new System.EventHandler(this.timerHint_Tick);
			// 
			// GreedForm
			// 
			this.ClientSize = new System.Drawing.Size(240, 300);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu1;
			this.Text = "Greed";
			this.Resize += new System.EventHandler(this.GreedForm_Resize);
		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		static void Main()
		{
			Application.Run(new GreedForm());
		}

		private void menuItemNew_Click(object sender, System.EventArgs e)
		{
			ClearHint();
			NewGame();
			Invalidate();
		}

		private void menuItemHint_Click(object sender, System.EventArgs e)
		{
			DoHint();
			return;
		}

		private void DoHint() {
			ClearHint();
			if(m_Game.GetHint() >= 0){
				m_HintShowCount = 0;
				timerHint.Enabled = true;
			}
			Invalidate();
		}

		private void menuItemOptions_Click(object sender, System.EventArgs e)
		{
			ClearHint();
			Options optionsForm = new Options();

			//First setup any values
			optionsForm.Level = m_Level;
			optionsForm.FirstPlayer = m_FirstPlayer;
			optionsForm.ComputerPlaying = m_ComputerPlaying;
			optionsForm.Positives = m_Game.GameBoardValues.NumberPositiveValues;
			optionsForm.Negatives = m_Game.GameBoardValues.NumberNegativeValues;
			optionsForm.Sound = m_Sound;
			// Settings apply only when the dialog returns OK; the board is regenerated only if the
			// form asks for a new game.
			if(optionsForm.ShowDialog() == DialogResult.OK){

				m_Level = optionsForm.Level;
				m_FirstPlayer = optionsForm.FirstPlayer;
				m_ComputerPlaying = optionsForm.ComputerPlaying;
				m_Game.GameBoardValues.NumberPositiveValues = optionsForm.Positives;
				m_Game.GameBoardValues.NumberNegativeValues = optionsForm.Negatives;
				m_Sound = optionsForm.Sound;
				if(optionsForm.NewGame == true){
					NewGame();
					Invalidate();
				}

			}//if NewGame

			return;
		}//Options

		private void menuItemUndo_Click(object sender, System.EventArgs e)
		{
			DoUndo();
			return;
		}
		void DoUndo(){
			ClearHint();

			m_Game.Undo();
			var gx = this.CreateGraphics();
			DrawScreen(gx, Rectangle.Empty, false);
			gx.Dispose();
			// A negative ComputerLastMove is treated as meaning nothing is left to undo.
			if(m_Game.ComputerLastMove < 0){
				//They are undone. Disable the Undo MenuItem
				toolBar1.Buttons[0].Enabled = false;
				menuItemUndo.Enabled = false;
			}
		}

		private void menuItemAbout_Click(object sender, System.EventArgs e)
		{
			About aboutForm = new About();
			aboutForm.ShowDialog();
			return;
		}

		private void toolBar1_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			// The buttons are told apart by image index: 0 is Undo, anything else is Hint.
			if(e.Button.ImageIndex == 0) {
				DoUndo();
			}
			else {
				DoHint();
			}
		}

		private void GreedForm_Resize(object sender, EventArgs e)
		{
			// Orientation is read from the screen, not the form size. OnMouseDown ignores input
			// while the screen is in landscape.
			if(Screen.PrimaryScreen.Bounds.Width > Screen.PrimaryScreen.Bounds.Height) {
				m_Portrait = false;
			}
			else {
				m_Portrait = true;
			}
		}
	}//End of GreedForm
}//End of Greed namespace
