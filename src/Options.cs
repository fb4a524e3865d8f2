/*
 * Settings dialog for a Greed game. Options_Load copies the property values into the controls, and
 * OnClosing reads them back, so callers set the properties, show the form, then read them.
 * Changing level, opponent, first player or either slider marks a new game as needed and ticks the
 * "Start New Game" box. If the user has unticked it after that, later changes leave it unticked.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Windows.Forms;

namespace Greed
{
	public class Options : System.Windows.Forms.Form
	{
		/// <summary>
		/// Index into the Easy, Medium and Hard list, from 0 to 2.
		/// </summary>
		private int m_Level = 0;
		private int m_FirstPlayer;
		private bool m_ComputerPlaying;
		private int m_Positives;
		private int m_Negatives;
		private bool m_NewGame = false;
		/// <summary>
		/// Set once the user unticks an automatically ticked box, so CheckNewGame stops ticking it
		/// again.
		/// </summary>
		private bool m_NewGameUnchecked = false;
		private bool m_Sound = false;

		// getters and setters

		public int Negatives
		{
			get { return m_Negatives; }
			set { m_Negatives = value; }
		}
		public int Positives
		{
			get { return m_Positives; }
			set { m_Positives = value; }
		}
		public int Level 
		{
			get { return m_Level; }
			set { m_Level = value; }
		}
		public int FirstPlayer 
		{
			get { return m_FirstPlayer; }
			set { m_FirstPlayer = value; }
		}
		public bool ComputerPlaying
		{
			get { return m_ComputerPlaying; }
			set { m_ComputerPlaying = value; }
		}
		
		public bool NewGame
		{
			get { return m_NewGame; }
		}

		public bool Sound 
		{
			get { return m_Sound; }
			set { m_Sound = value; }
		}
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TrackBar tbPositives;
		private System.Windows.Forms.TrackBar tbNegatives;
		private System.Windows.Forms.ComboBox ddlPlayer2;
		private System.Windows.Forms.ComboBox ddlLevel;
		private System.Windows.Forms.ComboBox ddlPlaysFirst;
		private System.Windows.Forms.CheckBox cbSound;
		private System.Windows.Forms.CheckBox cbNewGame;
		private System.Windows.Forms.Button btnOK;
		public Options()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{	
			base.Dispose( disposing );
		}
		
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.tbPositives = new System.Windows.Forms.TrackBar();
			this.tbNegatives = new System.Windows.Forms.TrackBar();
			this.ddlPlayer2 = new System.Windows.Forms.ComboBox();
			this.ddlLevel = new System.Windows.Forms.ComboBox();
			this.ddlPlaysFirst = new System.Windows.Forms.ComboBox();
			this.cbNewGame = new System.Windows.Forms.CheckBox();
			this.cbSound = new System.Windows.Forms.CheckBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Text = "Level";
			this.label2.Location = new System.Drawing.Point(8, 32);
			this.label2.Text = "Player 2";
			this.label3.Location = new System.Drawing.Point(8, 56);
			this.label3.Text = "Play First";
			this.label4.Location = new System.Drawing.Point(8, 96);
			this.label4.Size = new System.Drawing.Size(136, 20);
			this.label4.Text = "Number of Positives";
			this.label5.Location = new System.Drawing.Point(8, 160);
			this.label5.Size = new System.Drawing.Size(136, 20);
			this.label5.Text = "Number of Negatives";
			this.tbPositives.Location = new System.Drawing.Point(24, 112);
			this.tbPositives.Maximum = 70;
			this.tbPositives.Size = new System.Drawing.Size(208, 45);
			this.tbPositives.TickFrequency = 5;
			this.tbPositives.ValueChanged += new System.EventHandler(this.tbPositives_ValueChanged);
			this.tbNegatives.Location = new System.Drawing.Point(24, 176);
			this.tbNegatives.Maximum = 70;
			this.tbNegatives.Size = new System.Drawing.Size(208, 45);
			this.tbNegatives.TickFrequency = 5;
			this.tbNegatives.ValueChanged += new System.EventHandler(this.tbNegatives_ValueChanged);
			this.ddlPlayer2.Items.Add("Computer");
			this.ddlPlayer2.Items.Add("Human");
			this.ddlPlayer2.Location = new System.Drawing.Point(128, 32);
			this.ddlPlayer2.SelectedIndexChanged += new System.EventHandler(this.ddlPlayer2_SelectedIndexChanged);
			this.ddlLevel.Items.Add("Easy");
			this.ddlLevel.Items.Add("Medium");
			this.ddlLevel.Items.Add("Hard");
			this.ddlLevel.Location = new System.Drawing.Point(128, 8);
			this.ddlLevel.SelectedIndexChanged += new System.EventHandler(this.ddlLevel_SelectedIndexChanged);
			this.ddlPlaysFirst.Items.Add("Player 1");
			this.ddlPlaysFirst.Items.Add("Player 2");
			this.ddlPlaysFirst.Location = new System.Drawing.Point(128, 56);
			this.ddlPlaysFirst.SelectedIndexChanged += new System.EventHandler(this.ddlPlaysFirst_SelectedIndexChanged);
			this.cbNewGame.Location = new System.Drawing.Point(112, 248);
			this.cbNewGame.Size = new System.Drawing.Size(120, 16);
			this.cbNewGame.Text = "Start New Game";
			this.cbNewGame.CheckStateChanged += new System.EventHandler(this.cbNewGame_CheckStateChanged);
			this.cbSound.Location = new System.Drawing.Point(112, 224);
			this.cbSound.Text = "Sound";
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(8, 240);
			this.btnOK.Size = new System.Drawing.Size(72, 24);
			this.btnOK.Text = "OK";
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.cbSound);
			this.Controls.Add(this.cbNewGame);
			this.Controls.Add(this.ddlPlaysFirst);
			this.Controls.Add(this.ddlLevel);
			this.Controls.Add(this.ddlPlayer2);
			this.Controls.Add(this.tbNegatives);
			this.Controls.Add(this.tbPositives);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.AcceptButton = this.btnOK;
			this.Text = "Greed Options";
			this.Load += new System.EventHandler(this.Options_Load);
		}
		private void Options_Load(object sender, System.EventArgs e)
		{	
			ddlLevel.SelectedIndex = m_Level;
			if (m_ComputerPlaying)
				ddlPlayer2.SelectedIndex = 0;
			else
				ddlPlayer2.SelectedIndex = 1;
			if (m_FirstPlayer == GreedGame.HUMAN_PLAYER)
				ddlPlaysFirst.SelectedIndex = 0;
			else
				ddlPlaysFirst.SelectedIndex = 1;
			// Both sliders span 0 to 70, so the properties must be in that range before the form
			// loads.
			tbNegatives.Value = m_Negatives;
			tbPositives.Value = m_Positives;
			// Setting the controls above raises their change events, which call CheckNewGame;
			// these resets must follow them to undo that.
			m_NewGameUnchecked = false;
			m_NewGame = false;
			cbNewGame.Checked = false;
			cbSound.Checked = m_Sound;
		}
		protected override void OnClosing(CancelEventArgs e)
		{	
			base.OnClosing(e);
			m_Level = ddlLevel.SelectedIndex;
			// Index 0, "Player 1", is the human, and index 1 is the computer, matching how
			// Options_Load chose the index.
			if (ddlPlaysFirst.SelectedIndex == 1)
				m_FirstPlayer = GreedGame.COMPUTER_PLAYER;
			else
				m_FirstPlayer = GreedGame.HUMAN_PLAYER;
			if (ddlPlayer2.SelectedIndex == 0)
				m_ComputerPlaying = true;
			else
				m_ComputerPlaying = false;
			m_Negatives = tbNegatives.Value;
			m_Positives = tbPositives.Value;
			// The checkbox has the final say, so a new game the user unticked is not reported even
			// if settings changed.
			m_NewGame = cbNewGame.Checked;
			m_Sound = cbSound.Checked;
		}
		private void CheckNewGame()
		{	
			m_NewGame = true;
			if (!m_NewGameUnchecked)
				cbNewGame.Checked = true;
		}
		private void ddlLevel_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			CheckNewGame();
		}
		private void cbNewGame_CheckStateChanged(object sender, System.EventArgs e)
		{
			// Only an untick that comes after a change counts, because m_NewGame is still false
			// before any change.
			if (!cbNewGame.Checked && m_NewGame)
				m_NewGameUnchecked = true;
		}
		private void ddlPlayer2_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			CheckNewGame();
		}
		private void ddlPlaysFirst_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			CheckNewGame();
		}
		private void tbPositives_ValueChanged(object sender, System.EventArgs e)
		{
			CheckNewGame();
		}
		private void tbNegatives_ValueChanged(object sender, System.EventArgs e)
		{
			CheckNewGame();
		}
	}
}
