/*
 * Lists each finished deal's points for both teams in a modal window that the constructor opens,
 * with one row per entry of equipe1.points and the summed totals shown below.
 */
namespace Belote
{
	/// <summary>
	/// Les points de chaque donne terminée pour les deux équipes, leurs totaux et les points en
	/// litige.
	/// </summary>
	internal class Scores : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListView lstScores;
		private System.Windows.Forms.ColumnHeader colNous;
		private System.Windows.Forms.ColumnHeader colEux;
		private System.Windows.Forms.Label libTotal;
		private System.Windows.Forms.Label libConflit;
		private System.Windows.Forms.Button btnOK;
		private void InitializeComponent()
		{
			this.lstScores = new System.Windows.Forms.ListView();
			this.colNous = new System.Windows.Forms.ColumnHeader();
			this.colEux = new System.Windows.Forms.ColumnHeader();
			this.libTotal = new System.Windows.Forms.Label();
			this.libConflit = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lstScores
			// 
			this.lstScores.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colNous,
            this.colEux});
			this.lstScores.FullRowSelect = true;
			this.lstScores.Location = new System.Drawing.Point(8, 8);
			this.lstScores.Name = "lstScores";
			this.lstScores.Size = new System.Drawing.Size(184, 150);
			this.lstScores.View = System.Windows.Forms.View.Details;
			// 
			// colNous
			// 
			this.colNous.Text = "Nous";
			this.colNous.Width = 88;
			// 
			// colEux
			// 
			this.colEux.Text = "Eux";
			this.colEux.Width = 88;
			// 
			// libTotal
			// 
			this.libTotal.Location = new System.Drawing.Point(8, 164);
			this.libTotal.Name = "libTotal";
			this.libTotal.Size = new System.Drawing.Size(184, 18);
			// 
			// libConflit
			// 
			this.libConflit.Location = new System.Drawing.Point(8, 184);
			this.libConflit.Name = "libConflit";
			this.libConflit.Size = new System.Drawing.Size(184, 18);
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(62, 206);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// Scores
			// 
			this.AcceptButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(200, 237);
			this.Controls.Add(this.lstScores);
			this.Controls.Add(this.libTotal);
			this.Controls.Add(this.libConflit);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Scores";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Scores";
			this.ResumeLayout(false);
		}

		public Scores(Equipe equipe1, Equipe equipe2, int pointsConflit)
		{
			InitializeComponent();
			int total1 = 0;
			int total2 = 0;
			// The rows follow equipe1's count, so equipe2.points needs at least as many entries;
			// with no deals, both totals stay 0.
			for (int i = 0; i < equipe1.points.getCount(); i++)
			{
				lstScores.Items.Add(new System.Windows.Forms.ListViewItem(new string[] { "" + equipe1.points.get(i), "" + equipe2.points.get(i) }));
				total1 += equipe1.points.get(i);
				total2 += equipe2.points.get(i);
			}
			libTotal.Text = "Total : Nous " + total1 + " - Eux " + total2;
			libConflit.Text = "Points en litige : " + pointsConflit;
			// The dispute line shows only while some points are held back, for example 81.
			libConflit.Visible = (pointsConflit != 0);
			ShowDialog();
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			Close();
		}
	}
}
