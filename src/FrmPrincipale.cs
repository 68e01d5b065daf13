/*
 * Main window of a Belote card game: it draws the whole table into an off-screen bitmap shown in a
 * picture box, and passes bidding-button clicks and dragged cards to the Jeu engine. The
 * constructor lays out anchor points and card sizes, creates Jeu with the preferences and
 * registers the form through setInterface, then loads the background. Jeu calls back through the
 * notif methods: notifDemandePreneur opens the bidding panel, and notifJouer arms joueCarte so the
 * mouse handlers can drag a card and hand it to jouerCarte. The shared state is joueurActuel,
 * carteSelectionnee, joueCarte and each card's x_plateau/y_plateau, which drawing writes and
 * hit-testing reads.
 */
namespace Belote
{
	internal class FrmPrincipale : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.PictureBox picPlateau;
		private System.Windows.Forms.MenuItem menu_Partie;
		private System.Windows.Forms.MenuItem menu_nouvellePartie;
		private System.Windows.Forms.MenuItem menu_quitter;
		private System.Windows.Forms.Panel panel_Message;
		private System.Windows.Forms.Button btn_Trefle;
		private System.Windows.Forms.Button btn_Pique;
		private System.Windows.Forms.Button btn_Carreaux;
		private System.Windows.Forms.Button btn_Coeur;
		private System.Windows.Forms.Button btn_Non;
		private System.Windows.Forms.Button btn_Oui;
		private System.Windows.Forms.Label libMessage;
		private System.Windows.Forms.PictureBox picAtout;
		private System.Windows.Forms.Label libPreneur;
		private System.Windows.Forms.Label libInfo;
		private System.Windows.Forms.MenuItem menu_Separateur1;
		private System.Windows.Forms.MenuItem menu_Preferences;
		private System.Windows.Forms.MenuItem menu_APropos;
		private System.Windows.Forms.MenuItem menu_Separateur2;
		private System.Windows.Forms.Button btnLog;
		private System.Windows.Forms.MenuItem menu_Outils;
		private System.Windows.Forms.MenuItem menu_Scores;
		/// <summary>
		/// Only the designer container is released here, and only on explicit disposal;
		/// InitializeComponent never creates components, so the null check is needed.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// Lays the controls out for a 240x268 client area; the constructor reads picPlateau's size
		/// afterwards, so this call must run first. The bidding panel starts hidden over the top of
		/// the board.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menu_Partie = new System.Windows.Forms.MenuItem();
			this.menu_nouvellePartie = new System.Windows.Forms.MenuItem();
			this.menu_Scores = new System.Windows.Forms.MenuItem();
			this.menu_Separateur1 = new System.Windows.Forms.MenuItem();
			this.menu_Preferences = new System.Windows.Forms.MenuItem();
			this.menu_Separateur2 = new System.Windows.Forms.MenuItem();
			this.menu_quitter = new System.Windows.Forms.MenuItem();
			this.menu_Outils = new System.Windows.Forms.MenuItem();
			this.menu_APropos = new System.Windows.Forms.MenuItem();
			this.picPlateau = new System.Windows.Forms.PictureBox();
			this.panel_Message = new System.Windows.Forms.Panel();
			this.btn_Trefle = new System.Windows.Forms.Button();
			this.btn_Pique = new System.Windows.Forms.Button();
			this.btn_Carreaux = new System.Windows.Forms.Button();
			this.btn_Coeur = new System.Windows.Forms.Button();
			this.btn_Non = new System.Windows.Forms.Button();
			this.btn_Oui = new System.Windows.Forms.Button();
			this.libMessage = new System.Windows.Forms.Label();
			this.picAtout = new System.Windows.Forms.PictureBox();
			this.libPreneur = new System.Windows.Forms.Label();
			this.libInfo = new System.Windows.Forms.Label();
			this.btnLog = new System.Windows.Forms.Button();
			this.panel_Message.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menu_Partie,
            this.menu_Outils});
			// 
			// menu_Partie
			// 
			this.menu_Partie.Index = 0;
			this.menu_Partie.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menu_nouvellePartie,
            this.menu_Scores,
            this.menu_Separateur1,
            this.menu_Preferences,
            this.menu_Separateur2,
            this.menu_quitter});
			this.menu_Partie.Text = "Partie";
			this.menu_Partie.Popup += new System.EventHandler(this.menu_Partie_Popup);
			// 
			// menu_nouvellePartie
			// 
			this.menu_nouvellePartie.Index = 0;
			this.menu_nouvellePartie.Text = "Nouvelle partie";
			this.menu_nouvellePartie.Click += new System.EventHandler(this.menu_nouvellePartie_Click);
			// 
			// menu_Scores
			// 
			this.menu_Scores.Index = 1;
			this.menu_Scores.Text = "Scores...";
			this.menu_Scores.Click += new System.EventHandler(this.menu_Scores_Click);
			// 
			// menu_Separateur1
			// 
			this.menu_Separateur1.Index = 2;
			this.menu_Separateur1.Text = "-";
			// 
			// menu_Preferences
			// 
			this.menu_Preferences.Index = 3;
			this.menu_Preferences.Text = "Préférences...";
			this.menu_Preferences.Click += new System.EventHandler(this.menu_Preferences_Click);
			// 
			// menu_Separateur2
			// 
			this.menu_Separateur2.Index = 4;
			this.menu_Separateur2.Text = "-";
			// 
			// menu_quitter
			// 
			this.menu_quitter.Index = 5;
			this.menu_quitter.Text = "Quitter";
			this.menu_quitter.Click += new System.EventHandler(this.menu_quitter_Click_1);
			// 
			// menu_Outils
			// 
			this.menu_Outils.Index = 1;
			this.menu_Outils.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menu_APropos});
			this.menu_Outils.Text = "Outils";
			// 
			// menu_APropos
			// 
			this.menu_APropos.Index = 0;
			this.menu_APropos.Text = "A propos de MaBelote...";
			this.menu_APropos.Click += new System.EventHandler(this.menu_APropos_Click);
			// 
			// picPlateau
			// 
			this.picPlateau.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
			this.picPlateau.Location = new System.Drawing.Point(0, 0);
			this.picPlateau.Name = "picPlateau";
			this.picPlateau.Size = new System.Drawing.Size(240, 243);
			this.picPlateau.Click += new System.EventHandler(this.picPlateau_Click);
			this.picPlateau.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picPlateau_MouseDown);
			this.picPlateau.MouseMove += new System.Windows.Forms.MouseEventHandler(this.picPlateau_MouseMove);
			this.picPlateau.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picPlateau_MouseUp);
			// 
			// panel_Message
			// 
			this.panel_Message.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
			this.panel_Message.Controls.Add(this.btn_Trefle);
			this.panel_Message.Controls.Add(this.btn_Pique);
			this.panel_Message.Controls.Add(this.btn_Carreaux);
			this.panel_Message.Controls.Add(this.btn_Coeur);
			this.panel_Message.Controls.Add(this.btn_Non);
			this.panel_Message.Controls.Add(this.btn_Oui);
			this.panel_Message.Controls.Add(this.libMessage);
			this.panel_Message.Location = new System.Drawing.Point(0, 0);
			this.panel_Message.Name = "panel_Message";
			this.panel_Message.Size = new System.Drawing.Size(240, 62);
			this.panel_Message.Visible = false;
			// 
			// btn_Trefle
			// 
			this.btn_Trefle.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.btn_Trefle.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.btn_Trefle.Location = new System.Drawing.Point(196, 32);
			this.btn_Trefle.Name = "btn_Trefle";
			this.btn_Trefle.Size = new System.Drawing.Size(36, 23);
			this.btn_Trefle.TabIndex = 6;
			this.btn_Trefle.Text = "Trèfle";
			this.btn_Trefle.Click += new System.EventHandler(this.btn_Trefle_Click);
			// 
			// btn_Pique
			// 
			this.btn_Pique.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.btn_Pique.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.btn_Pique.Location = new System.Drawing.Point(159, 32);
			this.btn_Pique.Name = "btn_Pique";
			this.btn_Pique.Size = new System.Drawing.Size(36, 23);
			this.btn_Pique.TabIndex = 5;
			this.btn_Pique.Text = "Pique";
			this.btn_Pique.Click += new System.EventHandler(this.btn_Pique_Click);
			// 
			// btn_Carreaux
			// 
			this.btn_Carreaux.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.btn_Carreaux.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.btn_Carreaux.Location = new System.Drawing.Point(122, 32);
			this.btn_Carreaux.Name = "btn_Carreaux";
			this.btn_Carreaux.Size = new System.Drawing.Size(36, 23);
			this.btn_Carreaux.TabIndex = 4;
			this.btn_Carreaux.Text = "Carreau";
			this.btn_Carreaux.Click += new System.EventHandler(this.btn_Carreaux_Click);
			// 
			// btn_Coeur
			// 
			this.btn_Coeur.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.btn_Coeur.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.btn_Coeur.Location = new System.Drawing.Point(85, 32);
			this.btn_Coeur.Name = "btn_Coeur";
			this.btn_Coeur.Size = new System.Drawing.Size(36, 23);
			this.btn_Coeur.TabIndex = 3;
			this.btn_Coeur.Text = "Coeur";
			this.btn_Coeur.Click += new System.EventHandler(this.btn_Coeur_Click);
			// 
			// btn_Non
			// 
			this.btn_Non.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.btn_Non.Location = new System.Drawing.Point(43, 32);
			this.btn_Non.Name = "btn_Non";
			this.btn_Non.Size = new System.Drawing.Size(36, 23);
			this.btn_Non.TabIndex = 2;
			this.btn_Non.Text = "Non";
			this.btn_Non.Click += new System.EventHandler(this.btn_Non_Click);
			// 
			// btn_Oui
			// 
			this.btn_Oui.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.btn_Oui.Location = new System.Drawing.Point(6, 32);
			this.btn_Oui.Name = "btn_Oui";
			this.btn_Oui.Size = new System.Drawing.Size(36, 23);
			this.btn_Oui.TabIndex = 1;
			this.btn_Oui.Text = "Oui";
			this.btn_Oui.Click += new System.EventHandler(this.btn_Oui_Click);
			// 
			// libMessage
			// 
			this.libMessage.Location = new System.Drawing.Point(8, 7);
			this.libMessage.Name = "libMessage";
			this.libMessage.Size = new System.Drawing.Size(229, 22);
			this.libMessage.Text = "Message";
			// 
			// picAtout
			// 
			this.picAtout.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.picAtout.Location = new System.Drawing.Point(222, 248);
			this.picAtout.Name = "picAtout";
			this.picAtout.Size = new System.Drawing.Size(10, 10);
			// 
			// libPreneur
			// 
			this.libPreneur.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
			this.libPreneur.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
			this.libPreneur.Location = new System.Drawing.Point(105, 246);
			this.libPreneur.Name = "libPreneur";
			this.libPreneur.Size = new System.Drawing.Size(110, 22);
			this.libPreneur.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// libInfo
			// 
			this.libInfo.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.libInfo.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
			this.libInfo.Location = new System.Drawing.Point(0, 246);
			this.libInfo.Name = "libInfo";
			this.libInfo.Size = new System.Drawing.Size(121, 22);
			// 
			// btnLog
			// 
			this.btnLog.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnLog.Location = new System.Drawing.Point(196, 1);
			this.btnLog.Name = "btnLog";
			this.btnLog.Size = new System.Drawing.Size(43, 20);
			this.btnLog.TabIndex = 11;
			this.btnLog.Text = "Log";
			this.btnLog.Click += new System.EventHandler(this.btnLog_Click);
			// 
			// FrmPrincipale
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.btnLog);
			this.Controls.Add(this.picAtout);
			this.Controls.Add(this.libInfo);
			this.Controls.Add(this.panel_Message);
			this.Controls.Add(this.picPlateau);
			this.Controls.Add(this.libPreneur);
			this.Menu = this.mainMenu1;
			this.Name = "FrmPrincipale";
			this.Text = "Belote TorleZo";
			this.panel_Message.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		/// <summary>
		/// Game engine created in the constructor; the buttons and card drops report to it.
		/// </summary>
		private Jeu partie;
		/// <summary>
		/// Player that Jeu last asked to act; the bidding buttons and cartePointee use it, so they
		/// rely on a notif call having set it first.
		/// </summary>
		private Joueur joueurActuel;
		private Preferences pref = new Preferences();
		/// <summary>
		/// Off-screen image rebuilt by every dessiner_plateau and then assigned to
		/// picPlateau.Image.
		/// </summary>
		public System.Drawing.Bitmap plateau;
		/// <summary>
		/// Background already scaled to the board size, so each redraw copies it without scaling.
		/// </summary>
		public System.Drawing.Bitmap tapis;
		/// <summary>
		/// Card being dragged; it is non-null only between mouse down and mouse up. The hand
		/// drawing skips it, and dessiner_plateau draws it last at its x,y.
		/// </summary>
		public Carte carteSelectionnee;
		/// <summary>
		/// Set by notifJouer and cleared on a valid drop; MouseDown ignores presses while it is
		/// false.
		/// </summary>
		public bool joueCarte; //indique sur la carte peut être jouée
		/// <summary>
		/// Anchors: 0 bottom, 1 left, 2 top, 3 right, 4 centre.
		/// </summary>
		public System.Drawing.Point[] pointAncrage;
		/// <summary>
		/// Pointer position at the press, used as the origin of the drag offset.
		/// </summary>
		int mouseX;
		int mouseY;
		
		public FrmPrincipale()
		{
			InitializeComponent();
			pointAncrage = new System.Drawing.Point[5];
			// Integer division throughout: on the 240x243 board the bottom anchor is (120, 243/8*7
			// = 30*7 = 210).
			pointAncrage[0] = new System.Drawing.Point(picPlateau.Width / 2, picPlateau.Height / 8 * 7);
			pointAncrage[1] = new System.Drawing.Point(picPlateau.Width / 8, picPlateau.Height / 2);
			pointAncrage[2] = new System.Drawing.Point(picPlateau.Width / 2, picPlateau.Height / 8);
			pointAncrage[3] = new System.Drawing.Point(picPlateau.Width / 8 * 7, picPlateau.Height / 2);
			pointAncrage[4] = new System.Drawing.Point(picPlateau.Width / 2, picPlateau.Height / 2);
			// Card height is a sixth of the board, 40 pixels for 243; width is 0.7 of that,
			// truncated.
			Carte.hauteurCarte = picPlateau.Height / 6;
			Carte.largeurCarte = (int)(Carte.hauteurCarte * 0.7);
			
			// Large cards get a 20x20 trump icon. notifPreneur tests picAtout.Height > 10 to
			// choose the vga_ images, so this resize must come before any notifPreneur call.
			if (Carte.largeurCarte > 29)
			{
				picAtout.Width = 20;
				picAtout.Height = 20;
			}
			
			
			plateau = new System.Drawing.Bitmap(picPlateau.Width, picPlateau.Height);
			
			
			// The Log button is shown only in debug mode.
			btnLog.Visible = Jeu.debugMode;
			
			partie = new Jeu(pref);
			partie.setInterface(this);
			
			System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
			// The background is an embedded resource whose name is prefixed with the assembly
			// name.
			System.IO.Stream fluxTapis = assembly.GetManifestResourceStream(assembly.GetName().Name + ".Images.Tapis.gif");
			System.Drawing.Bitmap imgTapis = new System.Drawing.Bitmap(fluxTapis);
			tapis = new System.Drawing.Bitmap(picPlateau.Width, picPlateau.Height);
			System.Drawing.Graphics gTapis = System.Drawing.Graphics.FromImage(tapis);
			// Stretches the whole source image over the board rectangle once.
			gTapis.DrawImage(imgTapis, new System.Drawing.Rectangle(0, 0, picPlateau.Width, picPlateau.Height), new System.Drawing.Rectangle(0, 0, imgTapis.Width, imgTapis.Height), System.Drawing.GraphicsUnit.Pixel);
			gTapis.Dispose();
			imgTapis.Dispose();
			fluxTapis.Dispose();
			
			dessiner();
		}
		
		public void nouveauJeu()
		{
			partie.commencerJeu();
			dessiner();
		}		

		private void menu_nouvellePartie_Click(object sender, System.EventArgs e)
		{
			nouveauJeu();
		}
		
	
		public void cacheMessage()
		{
			panel_Message.Visible = false;
		}
		
		/// <summary>
		/// Draws in painting order: green fill, background, deck, centre card, then for each seat
		/// its hand, its card in the current trick and its speech bubble, and finally the dragged
		/// card on top. It also records every card's position, which cartePointee reads.
		/// </summary>
		public void dessiner_plateau()
		{
			System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(plateau);
			int w = plateau.Width;
			int h = plateau.Height;
			g.FillRectangle(System.Drawing.Brushes.Green, new System.Drawing.Rectangle(0, 0, w, h));
			g.DrawImage(tapis, 0, 0);
			
			Carte c;
			Joueur j;
			
			j = partie.joueur[0];
			// The stack depth hints at the count: one back if any card is left, a second offset 2
			// px above 8 cards, a third above 20. For example, 12 cards draw two backs.
			if (partie.paquet.resteCartes() > 0)
			{
				g.DrawImage(Carte.dos, pointAncrage[4].X - Carte.largeurCarte, pointAncrage[4].Y - Carte.hauteurCarte / 2);
				if (partie.paquet.resteCartes() > 8)
					g.DrawImage(Carte.dos, pointAncrage[4].X - Carte.largeurCarte - 2, pointAncrage[4].Y - Carte.hauteurCarte / 2 - 2);
				if (partie.paquet.resteCartes() > 20)
					g.DrawImage(Carte.dos, pointAncrage[4].X - Carte.largeurCarte - 4, pointAncrage[4].Y - Carte.hauteurCarte / 2 - 4);
			}
			// The turned-up card sits just right of the centre, beside the deck.
			if (partie.carteCentrale != null)
			{
				g.DrawImage(partie.carteCentrale.image, pointAncrage[4].X, pointAncrage[4].Y - Carte.hauteurCarte / 2);
			}


			//joueur du bas
			dessinerJoueurDevant(g, j, pointAncrage[0]);
			
			// Each seat's trick card is placed around the centre on its own side: bottom below,
			// left to the left, top above, right to the right.
			if (partie.pliCourant != null)
			{
				c = partie.pliCourant.getCarte(j);
				if (c != null)
				{
					g.DrawImage(c.image, pointAncrage[4].X - Carte.largeurCarte / 2, pointAncrage[4].Y);
				}
			}
			
			if (j.msg != "")
			{
				dessine_message(g, pointAncrage[0].X, pointAncrage[0].Y, j.msg);
			}
			

			//joueur de gauche
			j = partie.joueur[1];

			dessinerJoueurLatteral(g, j, pointAncrage[1]);

			if (partie.pliCourant != null)
			{
				c = partie.pliCourant.getCarte(j);
				if (c != null)
				{
					g.DrawImage(c.image, pointAncrage[4].X - (int)(Carte.largeurCarte * 1.5), pointAncrage[4].Y - Carte.hauteurCarte / 2);
				}
			}
			
			if (j.msg != "")
			{
				dessine_message(g, pointAncrage[1].X, pointAncrage[1].Y, j.msg);
			}
			
			//joueur du haut
			j = partie.joueur[2];
			dessinerJoueurOppose(g, j, pointAncrage[2]);
			
			if (partie.pliCourant != null)
			{
				c = partie.pliCourant.getCarte(j);
				if (c != null)
				{
					g.DrawImage(c.image, pointAncrage[4].X - Carte.largeurCarte / 2, pointAncrage[4].Y - Carte.hauteurCarte);
				}
			}
			
			if (j.msg != "")
			{
				dessine_message(g, pointAncrage[2].X, pointAncrage[2].Y, j.msg);
			}
			
			//joueur de droite
			j = partie.joueur[3];
			
			dessinerJoueurLatteral(g, j, pointAncrage[3]);

			if (partie.pliCourant != null)
			{
				c = partie.pliCourant.getCarte(j);
				if (c != null)
				{
					g.DrawImage(c.image, pointAncrage[4].X + Carte.largeurCarte / 2, pointAncrage[4].Y - Carte.hauteurCarte / 2);
				}
			}
			
			if (j.msg != "")
			{
				dessine_message(g, pointAncrage[3].X, pointAncrage[3].Y, j.msg);
			}
			
			//dessine de la carte selectionnée, superposée
			
			if (carteSelectionnee != null)
			{
				g.DrawImage(carteSelectionnee.image, carteSelectionnee.x, carteSelectionnee.y);
			}
			g.Dispose();
		}
		
		/// <summary>
		/// The ellipse is the text width plus 20 and four times the text height, centred on the
		/// anchor and then clamped. A 60x13 text at (120,210) gives an 80x52 bubble at (80,184); at
		/// the left anchor (30,121), x would be -10 and is clamped to 0.
		/// </summary>
		private void dessine_message(System.Drawing.Graphics g, int _x, int _y, string msg)
		{
			System.Drawing.Font fnt = new System.Drawing.Font("Arial", 8, System.Drawing.FontStyle.Bold);
		
			int width;
			int pos_x;
			int height;
			int pos_y;
			
			System.Drawing.SizeF sz = g.MeasureString(msg, fnt);
			width = (int)sz.Width + 20;
			height = (int)sz.Height * 4;
			
			pos_x = _x - width / 2;
			pos_y = _y - height / 2;
			
			if (pos_x < 0) pos_x = 0;
			if (pos_y < 0) pos_y = 0;
			// The right and bottom clamps run last, so a bubble larger than the board ends at
			// negative coordinates.
			if (pos_x + width > picPlateau.Width) pos_x = picPlateau.Width - width;
			if (pos_y + height > picPlateau.Height) pos_y = picPlateau.Height - height;
			
			
			
			//fond
			g.FillEllipse(System.Drawing.Brushes.White,
						  pos_x,
						  pos_y,
						  width,
						  height);
		
			g.DrawEllipse(System.Drawing.Pens.Black, pos_x, pos_y, width, height);
			
			System.Drawing.StringFormat strFmt;
			strFmt = new System.Drawing.StringFormat(System.Drawing.StringFormatFlags.NoClip);
			strFmt.Alignment = System.Drawing.StringAlignment.Center;
			
			// The text goes in a band a quarter of the bubble's height, whose top is height/2 -
			// height/8, so it sits vertically centred.
			g.DrawString(msg,
						 fnt,
						 System.Drawing.Brushes.Black,
						 new System.Drawing.RectangleF(pos_x, pos_y + height / 2 - height/8, width, height / 4),
						 strFmt);
			strFmt.Dispose();
			fnt.Dispose();


		}
		
		/// <summary>
		/// Every state change needs this to show; finDessin alone only re-shows the existing
		/// bitmap.
		/// </summary>
		public void dessiner()
		{
			dessiner_plateau();
			finDessin();
		}
		
		public void finDessin()
		{
			// The same bitmap object is reassigned and Refresh forces an immediate repaint.
			picPlateau.Image = plateau;
			picPlateau.Refresh();
		}
		
		public void dessiner_donneCarte(Joueur j, Carte c, bool carteVisible)
		{
		}
		
		/// <summary>
		/// Cards are spread 20 px apart and centred on the board width, not on the anchor X. For
		/// example, 8 cards start at 120 - 80 = 40 and the last is at 180.
		/// </summary>
		protected void dessinerJoueurDevant(System.Drawing.Graphics g, Joueur j, System.Drawing.Point pointAncrage)
		{		
			Carte cc;
			int i;
			int pos_x = picPlateau.Width / 2 - j.cartes.getCount() * 20 / 2;
			for (i = 0; i < j.cartes.getCount(); i++)
			{
				cc = j.cartes.get(i);
				cc.x_plateau = pos_x;
				cc.y_plateau = pointAncrage.Y - Carte.hauteurCarte / 2;
			
				int y;
				
				// When the allowed-cards preference is on, disallowed cards are drawn 5 px lower.
				if (cc.autorisee || pref.getCarteAutorisees() == false)
				{
					y = 0;
				}
				else
				{
					y = 5;
				}
				
				// The dragged card's position is still updated, so its drag origin stays current;
				// only its image is left out here.
				if (carteSelectionnee != cc)
				{
					g.DrawImage(cc.image,
						   	   	cc.x_plateau,
						   	   	cc.y_plateau + y);
				}
				pos_x += 20;
			}
		}
		
		/// <summary>
		/// Card backs are spread 10 px apart, centred on the anchor X.
		/// </summary>
		protected void dessinerJoueurOppose(System.Drawing.Graphics g, Joueur j, System.Drawing.Point pointAncrage)
		{		
			Carte cc;
			int i;
			int pos_x = pointAncrage.X - j.cartes.getCount() * 10 / 2;
			for (i = 0; i < j.cartes.getCount(); i++)
			{
				cc = j.cartes.get(i);
				cc.x_plateau = pos_x;
				cc.y_plateau = pointAncrage.Y - Carte.hauteurCarte / 2;
				
				g.DrawImage(Carte.dos,
						   	cc.x_plateau,
						   	cc.y_plateau);
				
				pos_x += 10 ;
			}
		}

		/// <summary>
		/// Horizontal backs are stacked 10 px apart downward; X is offset by half the card height
		/// because the card lies rotated.
		/// </summary>
		public void dessinerJoueurLatteral(System.Drawing.Graphics g, Joueur j, System.Drawing.Point pointAncrage)
		{
			Carte cc = null;
			int i;
			int pos_y = pointAncrage.Y - j.cartes.getCount() * 10 / 2;
			for (i = 0; i < j.cartes.getCount(); i++)
			{
				cc = j.cartes.get(i);
				cc.x_plateau = pointAncrage.X - Carte.hauteurCarte / 2;
				cc.y_plateau = pos_y;
				g.DrawImage(Carte.dos_hor,
						   	cc.x_plateau,
						   	cc.y_plateau);
				
				pos_y += 10 ;
							
			}
		}
		
		public void notifInfo(string msg)
		{
			info(msg);
		}
		
		/// <summary>
		/// A null player or colour 0 clears the display. Colours 1 to 4 match Coeur, Carreau, Pique
		/// and Trefle, as the bidding buttons pass them; any other value leaves the image null.
		/// </summary>
		public void notifPreneur(Joueur j, int couleurAtout)
		{
			if (j == null || couleurAtout == 0)
			{
				picAtout.Image = null;
				libPreneur.Text = "";
				return;
			}
			
			if (j == partie.joueur[0])
			{
				libPreneur.Text = "Vous prenez à";
			}
			else
			{
				libPreneur.Text = j.nomJoueur + " prend à";
			}
			
			System.Drawing.Bitmap imgPreneur = null;
			
			bool normal = picAtout.Height > 10;
			switch (couleurAtout)
			{
				case 1: imgPreneur = normal ? Properties.Resources.vga_Couleur_1 : Properties.Resources.Couleur_1;break;
				case 2: imgPreneur = normal ? Properties.Resources.vga_Couleur_2 : Properties.Resources.Couleur_2;break;
				case 3: imgPreneur = normal ? Properties.Resources.vga_Couleur_3 : Properties.Resources.Couleur_3;break;
				case 4: imgPreneur = normal ? Properties.Resources.vga_Couleur_4 : Properties.Resources.Couleur_4;break;
			}
			
			picAtout.Image = imgPreneur;
		}
		
		/// <summary>
		/// In round one only Oui (take the turned suit) is usable. In round two Oui is disabled,
		/// and every suit except the turned card's suit can be named. The turned suit is read from
		/// partie.carteAtout, not from the atout parameter.
		/// </summary>
		public void notifDemandePreneur(Joueur j, Carte atout, bool tour1)
		{
			joueurActuel = j;
			dessiner();
			libMessage.Text = "Voulez-vous prendre ?";
			btn_Oui.Enabled = tour1;

			btn_Coeur.Enabled = !tour1 && partie.carteAtout.getCouleur() != 1;
			btn_Carreaux.Enabled = !tour1 && partie.carteAtout.getCouleur() != 2;
			btn_Pique.Enabled = !tour1 && partie.carteAtout.getCouleur() != 3;
			btn_Trefle.Enabled = !tour1 && partie.carteAtout.getCouleur() != 4;
			
			panel_Message.Visible = true;
		}
		
		public void notifJouer(Joueur j, Pli p)
		{
			joueurActuel = j;

			// With advice on, the player's jouer result is shown in the info line before drawing.
			if (pref.getConseil()) notifConseil(j.jouer(p));

			dessiner();
			joueCarte = true;
		}

		public void notifConseil(Carte c)
		{
			notifInfo("Aide : " + c.ToString());
		}
		
		public void notifJoueurActuel(Joueur j)
		{
			joueurActuel = j;
		}
		
		public void info(string msg)
		{
			libInfo.Text = msg;
		}
		
		/// <summary>
		/// Hit-tests against the positions stored by the last draw, with strict bounds. Later cards
		/// overwrite the result, so where fanned cards overlap, the one drawn on top wins: with
		/// cards at x 40 and 60 and width 28, x=65 returns the card at 60.
		/// </summary>
		public Carte cartePointee(int x, int y)
		{
			Carte c;
			Carte rt = null;
			for (int i = 0; i < joueurActuel.cartes.getCount(); i++)
			{
				c = joueurActuel.cartes.get(i);
				if (x > c.x_plateau && x < c.x_plateau + Carte.largeurCarte && y > c.y_plateau && y < c.y_plateau + Carte.hauteurCarte)
				{
					rt = c;
				}
			}
			
			return rt;
		}
		
		
		private void button1_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.Application.Exit();
		}

		private void menu_quitter_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.Application.Exit();
		}

		private void menu_quitter_Click_1(object sender, System.EventArgs e)
		{
			System.Windows.Forms.Application.Exit();
		}

		private void btn_Oui_Click(object sender, System.EventArgs e)
		{
			cacheMessage();
			// Oui takes at the turned card's suit with the flag true; the suit buttons pass false.
			partie.joueurPrendAtout(joueurActuel, partie.carteAtout.getCouleur(), true);
		}

		private void btn_Coeur_Click(object sender, System.EventArgs e)
		{
			cacheMessage();
			partie.joueurPrendAtout(joueurActuel, 1, false);
		}

		private void btn_Carreaux_Click(object sender, System.EventArgs e)
		{
			cacheMessage();
			partie.joueurPrendAtout(joueurActuel, 2, false);
		}

		private void btn_Pique_Click(object sender, System.EventArgs e)
		{
			cacheMessage();
			partie.joueurPrendAtout(joueurActuel, 3, false);
		}

		private void btn_Trefle_Click(object sender, System.EventArgs e)
		{
			cacheMessage();
			partie.joueurPrendAtout(joueurActuel, 4, false);
		}

		private void btn_Non_Click(object sender, System.EventArgs e)
		{
			cacheMessage();
			// Passing reports which bidding round is in progress.
			partie.joueurPrendPasAtout(joueurActuel, partie.tour1);
		}

		private void picPlateau_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// l'utilisateur vient d'appuyer sur un donne.
		/// on cherche s'il ets sur une carte.
		/// si oui, on l'identifie
		/// </summary>
		private void picPlateau_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (joueCarte == false) return;
			
			mouseX = e.X;
			mouseY = e.Y;
			
			carteSelectionnee = cartePointee(e.X, e.Y);
			
			if (carteSelectionnee != null)
			{
				if (carteSelectionnee.autorisee)
				{
					// mouseX/mouseY were just set to this press, so the offset is zero and the
					// card starts at its hand position.
					carteSelectionnee.x = carteSelectionnee.x_plateau + (e.X - mouseX);
					carteSelectionnee.y = carteSelectionnee.y_plateau + (e.Y - mouseY);

					dessiner();
				}
				else
				{
					// A disallowed card is not selected, so no drag starts.
					carteSelectionnee = null;
				}
			}
		}

		/// <summary>
		/// l'utilisateur a encore le bouton appuyé
		/// on a trouvé une carte.
		/// donc on met a jour sa position graphique
		/// </summary>
		private void picPlateau_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (carteSelectionnee != null)
			{
				// The card follows the pointer with the same offset from the press point.
				carteSelectionnee.x = carteSelectionnee.x_plateau + (e.X - mouseX);
				carteSelectionnee.y = carteSelectionnee.y_plateau + (e.Y - mouseY);

				dessiner();
			}
		}

		/// <summary>
		/// l'utilisateur vient de lever son doigt
		/// on demande à l'interface de jouer
		/// </summary>
		private void picPlateau_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			Carte c;
			c = carteSelectionnee;
			carteSelectionnee = null;

			if (c != null)
			{
				// The card is played if its top is above the midpoint between the centre and
				// bottom anchors: on a 243 board (121+210)/2 = 165. joueCarte is cleared first so
				// presses are ignored until the next notifJouer; otherwise the redraw puts the
				// card back in the hand.
				if (c.y < (pointAncrage[4].Y + pointAncrage[0].Y) / 2)
				{
					joueCarte = false;
					notifInfo("");
					partie.jouerCarte(joueurActuel, c);
				}
				else {
					dessiner();
				}
			}
			else
			{
				dessiner();
			}
		}

		private void menu_Partie_Popup(object sender, System.EventArgs e)
		{
			// New game is disabled while a game is in progress.
			menu_nouvellePartie.Enabled = !partie.bJeuEnCours;
		}
		
					
		private void menu_Scores_Click(object sender, System.EventArgs e)
		{
			new Scores(partie.equipe1, partie.equipe2, partie.pointsConflit);
		}

		private void menu_Preferences_Click(object sender, System.EventArgs e)
		{
			new FrmPreferences(pref);
		}

		private void menu_APropos_Click(object sender, System.EventArgs e)
		{
			new FrmAPropos();
		}

		private void menu_Log_Click(object sender, System.EventArgs e)
		{
		}

		private void btnLog_Click(object sender, System.EventArgs e)
		{
		}

		private void menuActivation_Click(object sender, System.EventArgs e)
		{
			
		}
	}
}
