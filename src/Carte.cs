/*
 * Represents one playing card as a number plus a suit code from 1 to 4. It ranks the card against
 * another under a given trump suit and draws its face into a bitmap once, at construction. The
 * first card built also draws the two shared card backs, upright and sideways, and every later
 * card reuses them. The values from getPoints drive both SuperieureA, which tells whether one card
 * beats another, and TriSuperieurA, which orders a hand by suit with trump last and then by
 * points. ToString gives the long French name and ToStringCourt gives the short label printed on
 * the face.
 */
using System.Drawing;

namespace Belote
{
    class Carte
    {
        /// <summary>
        /// Pixel size of every card. dessinerImage derives the suit-symbol size and picks its
        /// layout from largeurCarte, so changing it changes how faces are drawn.
        /// </summary>
        static public int largeurCarte = 29;
        static public int hauteurCarte = 41;

        /// <summary>
        /// Shared backs: dos is largeurCarte by hauteurCarte, and dos_hor has the width and height
        /// swapped for cards shown sideways.
        /// </summary>
        static public Bitmap dos = null, dos_hor=null;

        /// <summary>
        /// Face bitmap of this card. It is sized from the static dimensions when the instance is
        /// created, so those must be set before any card is built.
        /// </summary>
        public Bitmap image = new Bitmap(largeurCarte, hauteurCarte);
        public int x,y;
        public int x_plateau, y_plateau;

        public bool autorisee, enDeplacement;
        /// <summary>
        /// 1 is the ace and 11, 12, 13 are Valet, Dame, Roi. Any other number is shown as its
        /// digits.
        /// </summary>
        protected int nombre;
        /// <summary>
        /// 1 Coeur, 2 Carreau, 3 Pique, 4 Trefle, as in ToString. Codes 1 and 2 are drawn in red.
        /// </summary>
        protected int couleur;

        public Carte(int nombre, int couleur)
        {
            // The backs are built by the first card constructed. Both are needed, so if either is
            // null both are redrawn.
            if (dos == null || dos_hor == null)
            {
                dos = new Bitmap(largeurCarte, hauteurCarte);
                dos_hor = new Bitmap(hauteurCarte, largeurCarte);
                dessinerImage(dos, null, false);
                dessinerImage(dos_hor, null, true);
            }

            this.nombre = nombre;
            this.couleur = couleur;
            // The face is drawn only after nombre and couleur are set, because dessinerImage reads
            // them.
            dessinerImage(image, this, false);
        }

        /// <summary>
        /// True when this card's points are at least those of c, so a tie counts as superior. For
        /// example, a 7 and an 8 both score 0, so each is superior to the other. Suits are not
        /// compared here.
        /// </summary>
        public bool SuperieureA(Carte c, int couleurAtout)
        {
            return (c.getPoints(couleurAtout) <= getPoints(couleurAtout));
        }

        /// <summary>
        /// Within one suit, strictly higher points win. Across suits, the suit codes are compared
        /// with trump promoted to 5, so trump sorts after every other suit. For example, with trump
        /// 2, a Pique (3) against any trump (5) gives 3 &gt; 5, which is false.
        /// </summary>
        public bool TriSuperieurA(Carte c, int couleurAtout)
        {
            if (c.getCouleur() == couleur)
                return (getPoints(couleurAtout) > c.getPoints(couleurAtout));
            else
            {
                int valC1 = couleur, valC2 = c.getCouleur();
                if (valC1 == couleurAtout)
                    valC1 = 5;
                if (valC2 == couleurAtout)
                    valC2 = 5;

                return valC1 > valC2;
            }
        }

        /// <summary>
        /// In trump, the Valet scores 20 and the 9 scores 14, so the trump Valet beats the trump
        /// ace (11). Outside trump the Valet scores only 2 and the 9 scores nothing. The ace, 10,
        /// Roi and Dame score 11, 10, 4 and 3 in either case.
        /// </summary>
        public int getPoints(int couleurAtout)
        {
            if (couleur == couleurAtout)
            {
                if (nombre == 1)
                    return 11;
                if (nombre == 13)
                    return 4;
                if (nombre == 12)
                    return 3;
                if (nombre == 11)
                    return 20;
                if (nombre == 10)
                    return 10;
                if (nombre == 9)
                    return 14;
            }
            else
            {
                if (nombre == 1)
                    return 11;
                if (nombre == 13)
                    return 4;
                if (nombre == 12)
                    return 3;
                if (nombre == 11)
                    return 2;
                if (nombre == 10)
                    return 10;
            }
            // Reached for 7, 8 and any number not listed, in both branches.
            return 0;
        }

        /// <summary>
        /// With c null, draws a card back scaled over the whole image, using the sideways resource
        /// when horizontal is true. Otherwise it fills i with white, prints c's short label and
        /// places suit symbols in a layout chosen by the card width.
        /// </summary>
        static private void dessinerImage(Image i, Carte c, bool horizontal)
        {
            Color couleur;
            Graphics g = Graphics.FromImage(i);

            // utilisation d'images vga(sans "trou") si la résolution permet ce haut niveau de détail
            bool butilisationImagesVGA = largeurCarte * .28 > 8;

            Bitmap imgCoeur = null;
            if (c == null)
            {
                if (horizontal)
                {
                    imgCoeur = Properties.Resources.Couleur_0_hor;
                }
                else
                {
                    imgCoeur = Properties.Resources.Couleur_0;
                }
            }
            else {
                // couleur must be 1 to 4 for a suit image to be chosen. The VGA variant is taken
                // when the symbol would exceed 8 px: with width 29, 29 × 0.28 = 8.12, so VGA
                // images are used.
                switch(c.couleur) {
                    case 1:
                        if (butilisationImagesVGA)
                            imgCoeur = Properties.Resources.vga_Couleur_1;
                        else
                            imgCoeur = Properties.Resources.Couleur_1;
                        break;
                    case 2:
                        if (butilisationImagesVGA)
                            imgCoeur = Properties.Resources.vga_Couleur_2;
                        else
                            imgCoeur = Properties.Resources.Couleur_2;
                        break;
                    case 3:
                        if (butilisationImagesVGA)
                            imgCoeur = Properties.Resources.vga_Couleur_3;
                        else
                            imgCoeur = Properties.Resources.Couleur_3;
                        break;
                    case 4:
                        if (butilisationImagesVGA)
                            imgCoeur = Properties.Resources.vga_Couleur_4;
                        else
                            imgCoeur = Properties.Resources.Couleur_4;
                        break;
                }
            }

            if (c != null)
            {
                Font f = new Font("Arial", 8.0f, FontStyle.Bold);
                SizeF sizeString = g.MeasureString(c.ToStringCourt(), f);

                // calulcer la hauteur et largeur du cadre de texte
                int largeurCadreTexte = (int)sizeString.Width;
                int hauteurCadreTexte = (int)sizeString.Height;
                // calulcer la grosseur du symbole coeur sur la carte
                int sizeImgCoeur = (int)(largeurCarte * .28);
                // The symbol is at least 8 px. At width 29, (int)8.12 = 8.
                if (sizeImgCoeur < 8)
                    sizeImgCoeur = 8;
                Rectangle rectImg = new Rectangle(0, 0, imgCoeur.Width, imgCoeur.Height);

                // determiner la couleur du texte
                if (c.couleur <= 2)
                    couleur = Color.Red;
                else
                    couleur = Color.Black;
                Brush brCouleur = new SolidBrush(couleur);

                // effacer la surface à dessiner
                g.FillRectangle(Brushes.White, new Rectangle(0, 0, largeurCarte, hauteurCarte));

                // important!! sinon, la méthode drawString ne tient pas cotre des dimensions fournies dans 'largeurCadreTexte'
                StringFormat sf = new StringFormat(StringFormatFlags.NoClip);
                sf.Alignment = StringAlignment.Center;

                // Below 28 px, one label goes top-left and one symbol bottom-right. At 28 px or
                // more, as with the current 29, labels go in the top-left and bottom-right corners
                // with symbols beside them.
                if (Carte.largeurCarte < 28)
                {
                    // Carte Petite
                    g.DrawString(c.ToStringCourt(), f, brCouleur, new RectangleF(3, 0, largeurCadreTexte, hauteurCadreTexte), sf);
                    g.DrawImage(imgCoeur, new Rectangle(Carte.largeurCarte - sizeImgCoeur -3, Carte.hauteurCarte - sizeImgCoeur-3, 
                                sizeImgCoeur, sizeImgCoeur), rectImg, GraphicsUnit.Pixel);
                }
                else { 
                    // Carte Grande
                    g.DrawString(c.ToStringCourt(), f, brCouleur, new RectangleF(3, 0, largeurCadreTexte, hauteurCadreTexte), sf);
                    // One symbol below the top-left label and one to its right.
                    g.DrawImage(imgCoeur, new Rectangle(4, hauteurCadreTexte + 2, sizeImgCoeur, sizeImgCoeur), rectImg, GraphicsUnit.Pixel);
                    g.DrawImage(imgCoeur, new Rectangle(5 + largeurCadreTexte, 3, sizeImgCoeur, sizeImgCoeur), rectImg, GraphicsUnit.Pixel);

                    g.DrawString(c.ToStringCourt(), f, brCouleur, new RectangleF(Carte.largeurCarte-largeurCadreTexte - 3, Carte.hauteurCarte - hauteurCadreTexte, largeurCadreTexte, hauteurCadreTexte), sf);
                    // The two extra bottom symbols are drawn only when enough width remains. With
                    // a label 10 px wide, 29 − 10 − 8 − 3 = 8 > 4, so they are drawn. With a label
                    // 14 px wide the result is 4, so they are skipped.
                    if (Carte.largeurCarte - largeurCadreTexte - sizeImgCoeur - 3 > 4)
                    {
                        // il reste de la place sur la largeur de carte
                        g.DrawImage(imgCoeur, new Rectangle(Carte.largeurCarte - sizeImgCoeur - 3, Carte.hauteurCarte - hauteurCadreTexte - sizeImgCoeur,
                            sizeImgCoeur, sizeImgCoeur), rectImg, GraphicsUnit.Pixel);
                        g.DrawImage(imgCoeur, new Rectangle(Carte.largeurCarte - largeurCadreTexte - sizeImgCoeur - 3, Carte.hauteurCarte - sizeImgCoeur - 3,
                            sizeImgCoeur, sizeImgCoeur), rectImg, GraphicsUnit.Pixel);
                    }
                }
                // The font, brush and format are created on each call and released here.
                f.Dispose();
                brCouleur.Dispose();
                sf.Dispose();
            }
            else
            {
                // dessiner le dos de la carte
                g.DrawImage(imgCoeur,
                    new Rectangle(0, 0, i.Width, i.Height),
                    new Rectangle(0, 0, imgCoeur.Width, imgCoeur.Height),
                    GraphicsUnit.Pixel
                );
            }
        
            // The border uses the upright dimensions, so only upright images get it. The sideways
            // back has none.
            if (!horizontal)
                g.DrawRectangle(Pens.Black, new Rectangle(0, 0, Carte.largeurCarte-1, Carte.hauteurCarte-1));
            imgCoeur.Dispose();
            g.Dispose();
        }

        public int getCouleur()
        {
            return couleur;
        }
        public int getNombre()
        {
            return nombre;
        }


        /// <summary>
        /// For example, nombre 11 with couleur 3 gives "Valet de Pique", and 7 with couleur 1 gives
        /// "7 de Coeur". An unknown couleur leaves the suit part empty.
        /// </summary>
        public override string ToString()
        {
            string s = "" + nombre;
            if (nombre == 11)
                s = "Valet";
            if (nombre == 12)
                s = "Dame";
            if (nombre == 13)
                s = "Roi";
            if (nombre == 1)
                s = "As";

            s = s + " de ";

            string couleur="";
            if (this.couleur == 1)
                couleur = "Coeur";
            if (this.couleur == 2)
                couleur = "Carreau";
            if (this.couleur == 3)
                couleur = "Pique";
            if (this.couleur == 4)
                couleur = "Trefle";

            return s+couleur;
        }
        /// <summary>
        /// V, D and R stand for 11, 12 and 13. The ace stays "1".
        /// </summary>
        public string ToStringCourt()
        {
            string s = "" + nombre;
            if (nombre == 11)
                s = "V";
            if (nombre == 12)
                s = "D";
            if (nombre == 13)
                s = "R";

            return s;
        }
    }
}
