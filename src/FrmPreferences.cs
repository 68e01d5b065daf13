/*
 * Edits a Preferences object in a modal dialog that the constructor opens. afficher copies the
 * eight values into the controls. OK copies them back, saves them with enregistrerPreferences and
 * closes, while Annuler closes without touching pref. Défaut resets pref itself with initDefault
 * and then redisplays it, so the object already holds the defaults before OK is pressed.
 */
namespace Belote
{
	/// <summary>
	/// Les huit réglages de Preferences : OK les enregistre dans preferences.ini, Défaut remet les
	/// valeurs par défaut, Annuler ferme sans rien changer.
	/// </summary>
	internal class FrmPreferences : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label libVitesseJeu;
		private System.Windows.Forms.NumericUpDown numVitesseJeu;
		private System.Windows.Forms.Label libNiveauJeuOrdiPrend;
		private System.Windows.Forms.NumericUpDown numNiveauJeuOrdiPrend;
		private System.Windows.Forms.CheckBox chkSensHoraire;
		private System.Windows.Forms.CheckBox chkMelangePaquet;
		private System.Windows.Forms.CheckBox chkCoupeJeu;
		private System.Windows.Forms.CheckBox chkConseil;
		private System.Windows.Forms.CheckBox chkCarteAutorisees;
		private System.Windows.Forms.CheckBox chkArrondirPoints;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnDefaut;
		private System.Windows.Forms.Button btnAnnuler;
		private void InitializeComponent()
		{
			this.libVitesseJeu = new System.Windows.Forms.Label();
			this.numVitesseJeu = new System.Windows.Forms.NumericUpDown();
			this.libNiveauJeuOrdiPrend = new System.Windows.Forms.Label();
			this.numNiveauJeuOrdiPrend = new System.Windows.Forms.NumericUpDown();
			this.chkSensHoraire = new System.Windows.Forms.CheckBox();
			this.chkMelangePaquet = new System.Windows.Forms.CheckBox();
			this.chkCoupeJeu = new System.Windows.Forms.CheckBox();
			this.chkConseil = new System.Windows.Forms.CheckBox();
			this.chkCarteAutorisees = new System.Windows.Forms.CheckBox();
			this.chkArrondirPoints = new System.Windows.Forms.CheckBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnDefaut = new System.Windows.Forms.Button();
			this.btnAnnuler = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.numVitesseJeu)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numNiveauJeuOrdiPrend)).BeginInit();
			this.SuspendLayout();
			// 
			// libVitesseJeu
			// 
			this.libVitesseJeu.Location = new System.Drawing.Point(8, 10);
			this.libVitesseJeu.Name = "libVitesseJeu";
			this.libVitesseJeu.Size = new System.Drawing.Size(170, 20);
			this.libVitesseJeu.Text = "Vitesse du jeu (0 à 10) :";
			// 
			// numVitesseJeu
			// 
			this.numVitesseJeu.Location = new System.Drawing.Point(184, 8);
			this.numVitesseJeu.Maximum = new decimal(new int[] {10, 0, 0, 0});
			this.numVitesseJeu.Name = "numVitesseJeu";
			this.numVitesseJeu.Size = new System.Drawing.Size(48, 20);
			this.numVitesseJeu.TabIndex = 0;
			// 
			// libNiveauJeuOrdiPrend
			// 
			this.libNiveauJeuOrdiPrend.Location = new System.Drawing.Point(8, 36);
			this.libNiveauJeuOrdiPrend.Name = "libNiveauJeuOrdiPrend";
			this.libNiveauJeuOrdiPrend.Size = new System.Drawing.Size(170, 20);
			this.libNiveauJeuOrdiPrend.Text = "Niveau de prise (0 à 10) :";
			// 
			// numNiveauJeuOrdiPrend
			// 
			this.numNiveauJeuOrdiPrend.Location = new System.Drawing.Point(184, 34);
			this.numNiveauJeuOrdiPrend.Maximum = new decimal(new int[] {10, 0, 0, 0});
			this.numNiveauJeuOrdiPrend.Name = "numNiveauJeuOrdiPrend";
			this.numNiveauJeuOrdiPrend.Size = new System.Drawing.Size(48, 20);
			this.numNiveauJeuOrdiPrend.TabIndex = 1;
			// 
			// chkSensHoraire
			// 
			this.chkSensHoraire.Location = new System.Drawing.Point(8, 62);
			this.chkSensHoraire.Name = "chkSensHoraire";
			this.chkSensHoraire.Size = new System.Drawing.Size(224, 20);
			this.chkSensHoraire.TabIndex = 2;
			this.chkSensHoraire.Text = "Jouer dans le sens horaire";
			// 
			// chkMelangePaquet
			// 
			this.chkMelangePaquet.Location = new System.Drawing.Point(8, 84);
			this.chkMelangePaquet.Name = "chkMelangePaquet";
			this.chkMelangePaquet.Size = new System.Drawing.Size(224, 20);
			this.chkMelangePaquet.TabIndex = 3;
			this.chkMelangePaquet.Text = "Mélanger le paquet";
			// 
			// chkCoupeJeu
			// 
			this.chkCoupeJeu.Location = new System.Drawing.Point(8, 106);
			this.chkCoupeJeu.Name = "chkCoupeJeu";
			this.chkCoupeJeu.Size = new System.Drawing.Size(224, 20);
			this.chkCoupeJeu.TabIndex = 4;
			this.chkCoupeJeu.Text = "Couper le jeu";
			// 
			// chkConseil
			// 
			this.chkConseil.Location = new System.Drawing.Point(8, 128);
			this.chkConseil.Name = "chkConseil";
			this.chkConseil.Size = new System.Drawing.Size(224, 20);
			this.chkConseil.TabIndex = 5;
			this.chkConseil.Text = "Conseiller une carte";
			// 
			// chkCarteAutorisees
			// 
			this.chkCarteAutorisees.Location = new System.Drawing.Point(8, 150);
			this.chkCarteAutorisees.Name = "chkCarteAutorisees";
			this.chkCarteAutorisees.Size = new System.Drawing.Size(224, 20);
			this.chkCarteAutorisees.TabIndex = 6;
			this.chkCarteAutorisees.Text = "Montrer les cartes autorisées";
			// 
			// chkArrondirPoints
			// 
			this.chkArrondirPoints.Location = new System.Drawing.Point(8, 172);
			this.chkArrondirPoints.Name = "chkArrondirPoints";
			this.chkArrondirPoints.Size = new System.Drawing.Size(224, 20);
			this.chkArrondirPoints.TabIndex = 7;
			this.chkArrondirPoints.Text = "Arrondir les points à la dizaine";
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(8, 202);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(72, 23);
			this.btnOK.TabIndex = 8;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnDefaut
			// 
			this.btnDefaut.Location = new System.Drawing.Point(84, 202);
			this.btnDefaut.Name = "btnDefaut";
			this.btnDefaut.Size = new System.Drawing.Size(72, 23);
			this.btnDefaut.TabIndex = 9;
			this.btnDefaut.Text = "Défaut";
			this.btnDefaut.Click += new System.EventHandler(this.btnDefaut_Click);
			// 
			// btnAnnuler
			// 
			this.btnAnnuler.Location = new System.Drawing.Point(160, 202);
			this.btnAnnuler.Name = "btnAnnuler";
			this.btnAnnuler.Size = new System.Drawing.Size(72, 23);
			this.btnAnnuler.TabIndex = 10;
			this.btnAnnuler.Text = "Annuler";
			this.btnAnnuler.Click += new System.EventHandler(this.btnAnnuler_Click);
			// 
			// FrmPreferences
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnAnnuler;
			this.ClientSize = new System.Drawing.Size(240, 233);
			this.Controls.Add(this.libVitesseJeu);
			this.Controls.Add(this.numVitesseJeu);
			this.Controls.Add(this.libNiveauJeuOrdiPrend);
			this.Controls.Add(this.numNiveauJeuOrdiPrend);
			this.Controls.Add(this.chkSensHoraire);
			this.Controls.Add(this.chkMelangePaquet);
			this.Controls.Add(this.chkCoupeJeu);
			this.Controls.Add(this.chkConseil);
			this.Controls.Add(this.chkCarteAutorisees);
			this.Controls.Add(this.chkArrondirPoints);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnDefaut);
			this.Controls.Add(this.btnAnnuler);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmPreferences";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Préférences";
			((System.ComponentModel.ISupportInitialize)(this.numVitesseJeu)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numNiveauJeuOrdiPrend)).EndInit();
			this.ResumeLayout(false);
		}
		/// <summary>
		/// The caller's object; OK writes into it before saving, and the rest of the game reads the
		/// same instance.
		/// </summary>
		private Preferences pref;

		public FrmPreferences(Preferences pref)
		{
			InitializeComponent();
			this.pref = pref;
			afficher();
			ShowDialog();
		}

		private void afficher()
		{
			// Both spinners accept only 0 to 10, so setting Value throws if pref returns a number
			// outside that range.
			numVitesseJeu.Value = pref.getVitesseJeu();
			numNiveauJeuOrdiPrend.Value = pref.getNiveauJeuOrdiPrend();
			chkSensHoraire.Checked = pref.getSensHoraire();
			chkMelangePaquet.Checked = pref.getMelangePaquet();
			chkCoupeJeu.Checked = pref.getCoupeJeu();
			chkConseil.Checked = pref.getConseil();
			chkCarteAutorisees.Checked = pref.getCarteAutorisees();
			chkArrondirPoints.Checked = pref.getArrondirPoints();
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// The spinner shows no decimal places, so Value is a whole number from 0 to 10 and the
			// cast loses nothing.
			pref.setVitesseJeu((int)numVitesseJeu.Value);
			pref.setNiveauJeuOrdiPrend((int)numNiveauJeuOrdiPrend.Value);
			pref.setSensHoraire(chkSensHoraire.Checked);
			pref.setMelangePaquet(chkMelangePaquet.Checked);
			pref.setCoupeJeu(chkCoupeJeu.Checked);
			pref.setConseil(chkConseil.Checked);
			pref.setCarteAutorisees(chkCarteAutorisees.Checked);
			pref.setArrondirPoints(chkArrondirPoints.Checked);
			pref.enregistrerPreferences();
			Close();
		}

		private void btnDefaut_Click(object sender, System.EventArgs e)
		{
			pref.initDefault();
			afficher();
		}

		private void btnAnnuler_Click(object sender, System.EventArgs e)
		{
			Close();
		}
	}
}
