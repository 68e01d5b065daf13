/*
 * Builds a fixed-size dialog whose label shows the executing assembly's name and version, the
 * version coming from AssemblyVersion.
 */
namespace Belote
{
	/// <summary>
	/// Boîte "A propos" : le nom et la version du programme, tels que l'assembly les donne.
	/// </summary>
	internal class FrmAPropos : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label libNom;
		private System.Windows.Forms.Button btnOK;
		private void InitializeComponent()
		{
			this.libNom = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// libNom
			// 
			this.libNom.Location = new System.Drawing.Point(8, 12);
			this.libNom.Name = "libNom";
			this.libNom.Size = new System.Drawing.Size(184, 22);
			this.libNom.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(62, 44);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// FrmAPropos
			// 
			this.AcceptButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(200, 76);
			this.Controls.Add(this.libNom);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmAPropos";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "A propos";
			this.ResumeLayout(false);
		}

		public FrmAPropos()
		{
			InitializeComponent();
			System.Reflection.AssemblyName nom = System.Reflection.Assembly.GetExecutingAssembly().GetName();
			libNom.Text = nom.Name + " version " + nom.Version;
			// ShowDialog blocks here, so creating the form displays it and returns only after OK
			// or the close box dismisses it.
			ShowDialog();
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			Close();
		}
	}
}
