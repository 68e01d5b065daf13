/*
 * Drives the real main window and its dialogs from NUnit, reading and calling private members by
 * reflection. Each test starts from a fresh FrmPrincipale with no preferences file, fast play and
 * an unshuffled, uncut deck, so the deals come out the same on every run. Dialogs open modally
 * inside their constructors, so pendant arms a timer before the click that opens them. Cards are
 * written as number times ten plus suit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;

namespace Belote.Tests
{
    [TestFixture]
    public class BeloteTests
    {
        /// <summary>
        /// Reaches private fields and methods as well as public ones.
        /// </summary>
        private const BindingFlags Tout = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private FrmPrincipale frm;

        private static T champ<T>(object o, string nom)
        {
            // GetField returns null for a wrong name, so a misspelt field fails here with a
            // NullReferenceException.
            return (T)o.GetType().GetField(nom, Tout).GetValue(o);
        }

        private static void appeler(object o, string nom, params object[] args)
        {
            o.GetType().GetMethod(nom, Tout).Invoke(o, args);
        }

        /// <summary>
        /// Runs the action on the open form of type T from a timer, since each dialog is modal
        /// and shown by its own constructor.
        /// </summary>
        private static void pendant<T>(Action<T> action) where T : Form
        {
            // A Windows Forms timer ticks on the UI thread, so it still fires inside the modal
            // loop that ShowDialog runs.
            Timer minuterie = new Timer();
            minuterie.Interval = 50;
            minuterie.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (f is T && f.Visible)
                    {
                        // Stopped first, so the action runs only once, on the first visible form
                        // of type T.
                        minuterie.Stop();
                        action((T)f);
                        return;
                    }
                }
            };
            minuterie.Start();
        }

        private static string fichierPreferences()
        {
            // The file sits beside the assembly that holds Jeu. Deleting it before and after each
            // test lets every new Preferences start from its defaults.
            return Path.Combine(Path.GetDirectoryName(typeof(Jeu).Assembly.Location), "preferences.ini");
        }

        private static FrmPrincipale fenetre()
        {
            FrmPrincipale f = new FrmPrincipale();
            Preferences p = champ<Preferences>(f, "pref");
            // Speed 10 with no shuffle and no cut keeps play quick and the deal the same on each
            // run; enregistrerPreferences is not called here.
            p.setVitesseJeu(10);
            p.setMelangePaquet(false);
            p.setCoupeJeu(false);
            f.Show();
            return f;
        }

        [SetUp]
        public void ouvrir()
        {
            File.Delete(fichierPreferences());
            frm = fenetre();
        }

        [TearDown]
        public void fermer()
        {
            frm.Dispose();
            File.Delete(fichierPreferences());
        }

        private Jeu partie()
        {
            return champ<Jeu>(frm, "partie");
        }

        private void cliquer(string bouton)
        {
            champ<Button>(frm, bouton).PerformClick();
        }

        /// <summary>
        /// nombre * 10 + couleur: 111 is the Valet de Coeur, 14 the As de Trefle.
        /// </summary>
        private static Carte carte(int code)
        {
            // Example: 111 gives number 11 and suit 1, and 83 gives 8 and 3. The suits used here
            // are 1 Coeur, 2 Carreau, 3 Pique and 4 Trefle.
            return new Carte(code / 10, code % 10);
        }

        private static int code(Carte c)
        {
            return c.getNombre() * 10 + c.getCouleur();
        }

        private static void main(Joueur j, params int[] codes)
        {
            // Replaces the whole hand, so these cards come from nowhere and cartesEnJeu no longer
            // adds up to 32 for that game.
            j.cartes.vider();
            foreach (int c in codes)
            {
                j.cartes.addLast(carte(c));
            }
        }

        private void glisser(Carte c)
        {
            // The press lands 2 pixels inside the card's top-left corner so that the card is hit,
            // and the release falls on anchor 4.
            System.Drawing.Point centre = frm.pointAncrage[4];
            appeler(frm, "picPlateau_MouseDown", frm, new MouseEventArgs(MouseButtons.Left, 1, c.x_plateau + 2, c.y_plateau + 2, 0));
            appeler(frm, "picPlateau_MouseMove", frm, new MouseEventArgs(MouseButtons.Left, 0, centre.X, centre.Y, 0));
            appeler(frm, "picPlateau_MouseUp", frm, new MouseEventArgs(MouseButtons.Left, 1, centre.X, centre.Y, 0));
        }

        private static Carte autorisee(Joueur j, bool valeur)
        {
            for (int i = 0; i < j.cartes.getCount(); i++)
            {
                if (j.cartes.get(i).autorisee == valeur)
                {
                    return j.cartes.get(i);
                }
            }
            return null;
        }

        private static int cartesEnJeu(Jeu jeu)
        {
            // Every card is in exactly one place: the deck, the turned-up card, the current trick,
            // a won trick of four, or a hand. Example right after the first deal: 11 + 1 + 0 + 0 +
            // 20 = 32.
            int n = jeu.paquet.resteCartes() + (jeu.carteCentrale != null ? 1 : 0);
            n += (jeu.pliCourant != null ? jeu.pliCourant.nbCartesJouees() : 0);
            n += 4 * (jeu.equipe1.plisGagnes.getCount() + jeu.equipe2.plisGagnes.getCount());
            foreach (Joueur j in jeu.joueur)
            {
                n += j.cartes.getCount();
            }
            return n;
        }

        [Test]
        public void Demarrage_TapisVertEtMenus()
        {
            Assert.AreEqual("Partie", frm.Menu.MenuItems[0].Text);
            Assert.AreEqual("Outils", frm.Menu.MenuItems[1].Text);
            System.Drawing.Color c = frm.tapis.GetPixel(frm.tapis.Width / 2, frm.tapis.Height / 2);
            Assert.That(c.G > c.R && c.G > c.B);
        }

        [Test]
        public void NouvellePartie_DistribueCinqCartesEtRefuseUnRedemarrageEnCours()
        {
            frm.nouveauJeu();
            Jeu jeu = partie();
            foreach (Joueur j in jeu.joueur)
            {
                Assert.AreEqual(5, j.cartes.getCount());
            }
            Assert.AreSame(jeu.carteAtout, jeu.carteCentrale);
            Assert.AreEqual(11, jeu.paquet.resteCartes());

            // Fakes a deal in progress. Raising the Partie menu's Popup then disables Nouvelle
            // partie, and a direct nouveauJeu call only shows a message and leaves the deck at 11.
            jeu.bJeuEnCours = true;
            appeler(champ<MenuItem>(frm, "menu_Partie"), "OnPopup", EventArgs.Empty);
            Assert.IsFalse(champ<MenuItem>(frm, "menu_nouvellePartie").Enabled);
            frm.nouveauJeu();
            Assert.AreEqual("Impossible, jeu en cours !", champ<Label>(frm, "libInfo").Text);
            Assert.AreEqual(11, jeu.paquet.resteCartes());
        }

        [Test]
        public void Encheres_NonAuPremierTour_JoueurGaucheNommeCarreau()
        {
            frm.nouveauJeu();
            Jeu jeu = partie();
            Assert.IsTrue(champ<Button>(frm, "btn_Oui").Enabled);
            Assert.IsFalse(champ<Button>(frm, "btn_Coeur").Enabled);

            // With this fixed deal the human passes and joueur[1] takes with Carreau. The
            // remaining 11 cards are then dealt, so the human holds 8 and the deck is empty.
            cliquer("btn_Non");
            Assert.AreSame(jeu.joueur[1], jeu.joueurPreneur);
            Assert.AreEqual(2, jeu.couleurAtout);
            Assert.AreEqual("Joueur gauche prend à", champ<Label>(frm, "libPreneur").Text);
            Assert.IsNotNull(champ<PictureBox>(frm, "picAtout").Image);
            Assert.AreEqual(0, jeu.paquet.resteCartes());
            Assert.AreEqual(8, jeu.joueur[0].cartes.getCount());
            Assert.AreEqual(32, cartesEnJeu(jeu));
        }

        [Test]
        public void Encheres_PersonneNePrend_NouvelleDonne()
        {
            frm.nouveauJeu();
            Jeu jeu = partie();
            // Forces the second round: a pass here ends the bidding without a taker, so the deal
            // moves to joueur[1] and the cards are dealt again, still 32 in all.
            jeu.tour1 = false;
            cliquer("btn_Non");
            Assert.AreSame(jeu.joueur[1], jeu.joueurDistribueur);
            Assert.AreEqual(32, cartesEnJeu(jeu));
        }

        [Test]
        public void Encheres_SecondTour_OrdinateurNommeSaCouleurForte()
        {
            Joueur j = partie().joueur[1];
            // Valet, 9 and As of Trefle make Trefle the named suit when a 7 de Coeur is turned;
            // the same three cards in Coeur win when a 7 de Pique is turned.
            main(j, 114, 94, 14, 72, 82);
            Assert.AreEqual(4, j.prendreAtoutDeuxiemeTour(carte(71)));
            main(j, 111, 91, 11, 72, 82);
            Assert.AreEqual(1, j.prendreAtoutDeuxiemeTour(carte(73)));
        }

        [Test]
        public void Jeu_GlisserUneCarteAutoriseeLaJoue_UneInterditeResteEnMain()
        {
            frm.nouveauJeu();
            cliquer("btn_Oui");
            Joueur moi = partie().joueur[0];
            Assert.AreEqual(8, moi.cartes.getCount());
            StringAssert.StartsWith("Aide : ", champ<Label>(frm, "libInfo").Text);

            Carte interdite;
            // Plays allowed cards until the hand holds a forbidden one. Dropping that card must be
            // refused, and dropping an allowed one must play it.
            while ((interdite = autorisee(moi, false)) == null)
            {
                glisser(autorisee(moi, true));
            }
            int enMain = moi.cartes.getCount();
            glisser(interdite);
            Assert.AreEqual(enMain, moi.cartes.getCount());

            glisser(autorisee(moi, true));
            Assert.AreEqual(enMain - 1, moi.cartes.getCount());
            Assert.AreEqual(32, cartesEnJeu(partie()));
        }

        [Test]
        public void FinDeDonne_ComptePointsAfficheScoresEtRedistribue()
        {
            champ<Preferences>(frm, "pref").setArrondirPoints(false);
            frm.nouveauJeu();
            cliquer("btn_Oui");
            Jeu jeu = partie();
            // Stays at -1 if the Scores window never opens, so the row-count check fails.
            int lignes = -1;
            pendant<Scores>(s => { lignes = champ<ListView>(s, "lstScores").Items.Count; s.Close(); });
            // The human drags all 8 of its cards, the deal ends, and Scores must show once, with
            // one row.
            for (int i = 0; i < 8; i++)
            {
                glisser(autorisee(jeu.joueur[0], true));
            }
            Assert.AreEqual(1, lignes);
            // 152 in the cards, 10 for the last trick and 20 for the belote-rebelote of joueur[1],
            // split 91 each: the taker's 91 are held in dispute.
            Assert.AreEqual(182, jeu.equipe1.points.get(0) + jeu.equipe2.points.get(0) + jeu.pointsConflit);
            Assert.AreEqual(91, jeu.pointsConflit);
            Assert.AreEqual(32, cartesEnJeu(jeu));
        }

        /// <summary>
        /// Ends a deal with trump Coeur: the named cards are won by joueur[1], the rest by
        /// joueur[0].
        /// </summary>
        private static Jeu terminerDonne(int preneur, bool arrondir, int conflit, bool dernierPourEux, params string[] cartesEux)
        {
            // A separate window, so the deal is built without touching frm; it is disposed once
            // finManche has run.
            FrmPrincipale f = fenetre();
            champ<Preferences>(f, "pref").setArrondirPoints(arrondir);
            Jeu jeu = champ<Jeu>(f, "partie");
            jeu.joueurDistribueur = jeu.joueur[3];
            jeu.joueurPreneur = jeu.joueur[preneur];
            jeu.couleurAtout = 1;
            jeu.pointsConflit = conflit;
            Pli dernierNous = null, dernierEux = null;
            int nous = 0, eux = 0;
            while (jeu.paquet.resteCartes() > 0)
            {
                Carte c = jeu.paquet.prendrePremiere();
                // Cards are matched by their ToString text, such as "Valet de Coeur".
                if (Array.IndexOf(cartesEux, c.ToString()) >= 0)
                {
                    dernierEux = ranger(jeu.joueur[1], dernierEux, eux++, c);
                }
                else
                {
                    dernierNous = ranger(jeu.joueur[0], dernierNous, nous++, c);
                }
            }
            // pliCourant stands as the final trick, so this choice decides which side gets the 10
            // points for the last trick.
            jeu.pliCourant = dernierPourEux ? dernierEux : dernierNous;
            // finManche is expected to open Scores modally, and this closes it.
            pendant<Scores>(s => s.Close());
            appeler(jeu, "finManche");
            f.Dispose();
            return jeu;
        }

        private static Pli ranger(Joueur gagnant, Pli pli, int rang, Carte c)
        {
            // Every fourth card opens a new trick credited to the winner's team, so 24 cards make
            // 6 tricks.
            if (rang % 4 == 0)
            {
                pli = new Pli(gagnant, 1);
                gagnant.equipe.pliGagne(pli);
            }
            pli.setCarte(gagnant, c);
            return pli;
        }

        [Test]
        public void FinDeDonne_CapotDedansLitigeEtArrondi()
        {
            string[] quatreAtouts = { "Valet de Coeur", "9 de Coeur", "As de Coeur", "10 de Coeur" };
            string[] moitie = { "Valet de Coeur", "9 de Coeur", "As de Coeur", "10 de Coeur",
                                "As de Carreau", "10 de Carreau", "Dame de Carreau", "Valet de Carreau" };

            // The taker joueur[1] wins nothing, so joueur[0]'s side gets 252 and the takers get 0.
            Jeu capot = terminerDonne(1, false, 0, false);
            Assert.AreEqual(252, capot.equipe1.points.get(0));
            Assert.AreEqual(0, capot.equipe2.points.get(0));

            // The named cards are worth 81, so with the last trick the other side has 91 against
            // 71. The taker's side gets 0, and the others get 162, rounded to 160.
            Jeu dedans = terminerDonne(0, true, 0, true, moitie);
            Assert.AreEqual(0, dedans.equipe1.points.get(0));
            Assert.AreEqual(160, dedans.equipe2.points.get(0));

            // Without the last trick each side holds 81. The defenders keep theirs, rounded to 80,
            // and the taker's 81 are held in dispute.
            Jeu litige = terminerDonne(0, true, 0, false, moitie);
            Assert.AreEqual(0, litige.equipe1.points.get(0));
            Assert.AreEqual(80, litige.equipe2.points.get(0));
            Assert.AreEqual(81, litige.pointsConflit);

            // The four trumps are worth 55, rounded to 60. Joueur[0]'s side has 107 plus the 81 in
            // dispute, which makes 188, rounded to 190, and the dispute is cleared.
            Jeu reprise = terminerDonne(0, true, 81, false, quatreAtouts);
            Assert.AreEqual(190, reprise.equipe1.points.get(0));
            Assert.AreEqual(60, reprise.equipe2.points.get(0));
            Assert.AreEqual(0, reprise.pointsConflit);
        }

        [Test]
        public void Scores_AucuneDonnePuisDeuxDonnesEtLitige()
        {
            Jeu jeu = partie();
            string total = null;
            int lignes = -1;
            bool litige = true;
            // pendant is armed before the click, because the menu opens Scores modally and the
            // click returns only after Scores closes.
            Action ouvrir = delegate
            {
                pendant<Scores>(s =>
                {
                    lignes = champ<ListView>(s, "lstScores").Items.Count;
                    total = champ<Label>(s, "libTotal").Text;
                    litige = champ<Label>(s, "libConflit").Visible;
                    s.Close();
                });
                champ<MenuItem>(frm, "menu_Scores").PerformClick();
            };
            ouvrir();
            Assert.AreEqual(0, lignes);
            Assert.AreEqual("Total : Nous 0 - Eux 0", total);
            Assert.IsFalse(litige);

            // Two deals: Nous 90 + 0 = 90 and Eux 70 + 80 = 150.
            jeu.equipe1.nouveauScore(90);
            jeu.equipe2.nouveauScore(70);
            jeu.equipe1.nouveauScore(0);
            jeu.equipe2.nouveauScore(80);
            jeu.pointsConflit = 81;
            ouvrir();
            Assert.AreEqual(2, lignes);
            Assert.AreEqual("Total : Nous 90 - Eux 150", total);
            Assert.IsTrue(litige);
        }

        [Test]
        public void Preferences_OkEnregistreAnnulerGardeDefautRetablit()
        {
            Preferences p = champ<Preferences>(frm, "pref");
            Assert.AreEqual(5, new Preferences().getNiveauJeuOrdiPrend());

            pendant<FrmPreferences>(f =>
            {
                champ<CheckBox>(f, "chkSensHoraire").Checked = false;
                champ<NumericUpDown>(f, "numNiveauJeuOrdiPrend").Value = 8;
                champ<Button>(f, "btnOK").PerformClick();
            });
            champ<MenuItem>(frm, "menu_Preferences").PerformClick();
            Preferences relue = new Preferences();
            Assert.IsFalse(relue.getSensHoraire());
            Assert.AreEqual(8, relue.getNiveauJeuOrdiPrend());
            // OK saves every control, so the speed of 10 set by fenetre reaches the file too.
            Assert.AreEqual(10, relue.getVitesseJeu());
            frm.nouveauJeu();
            // Anticlockwise play makes joueur[3] follow joueur[0].
            Assert.AreSame(partie().joueur[3], partie().joueur[0].getJoueurSuivant());

            pendant<FrmPreferences>(f =>
            {
                champ<CheckBox>(f, "chkSensHoraire").Checked = true;
                champ<Button>(f, "btnAnnuler").PerformClick();
            });
            champ<MenuItem>(frm, "menu_Preferences").PerformClick();
            // Annuler leaves the shared object as the OK above left it.
            Assert.IsFalse(p.getSensHoraire());

            pendant<FrmPreferences>(f =>
            {
                // Défaut then OK writes the defaults: clockwise play, speed 5 and shuffling on.
                champ<Button>(f, "btnDefaut").PerformClick();
                champ<Button>(f, "btnOK").PerformClick();
            });
            champ<MenuItem>(frm, "menu_Preferences").PerformClick();
            relue = new Preferences();
            Assert.IsTrue(relue.getSensHoraire());
            Assert.AreEqual(5, relue.getVitesseJeu());
            Assert.IsTrue(relue.getMelangePaquet());
        }

        [Test]
        public void APropos_NomEtVersion()
        {
            string texte = null;
            pendant<FrmAPropos>(f =>
            {
                texte = champ<Label>(f, "libNom").Text;
                champ<Button>(f, "btnOK").PerformClick();
            });
            champ<MenuItem>(frm, "menu_APropos").PerformClick();
            Assert.AreEqual("Belote version 1.0.0.0", texte);
        }

        [Test]
        public void Quitter_TermineLeProgramme()
        {
            Timer minuterie = new Timer();
            minuterie.Interval = 50;
            minuterie.Tick += delegate
            {
                minuterie.Stop();
                champ<MenuItem>(frm, "menu_quitter").PerformClick();
            };
            minuterie.Start();
            // Application.Run gives the timer a message loop and returns once Quitter has closed
            // the main form.
            Application.Run(frm);
            Assert.IsTrue(frm.IsDisposed);
        }

        /// <summary>
        /// Builds a trick led by joueur[0], with the given cards played by joueur[0], joueur[1] and
        /// joueur[2] in turn. It then asks joueur[3] for its allowed cards and returns their codes
        /// in hand order.
        /// </summary>
        private string autorisees(int atout, params int[] pli)
        {
            Jeu jeu = partie();
            jeu.couleurAtout = atout;
            Pli p = new Pli(jeu.joueur[0], atout);
            for (int i = 0; i < pli.Length; i++)
            {
                p.setCarte(jeu.joueur[i], carte(pli[i]));
            }
            Joueur j = jeu.joueur[3];
            j.calculeCartesAutorisees(p);
            string s = "";
            for (int i = 0; i < j.cartes.getCount(); i++)
            {
                if (j.cartes.get(i).autorisee)
                {
                    s += " " + code(j.cartes.get(i));
                }
            }
            return s.Trim();
        }

        [Test]
        public void CartesAutorisees_FournirCouperMonterEtPartenaireMaitre()
        {
            // The hand is the 8 de Pique, the 9 and 7 de Coeur and the As de Carreau, and trump is
            // Coeur in every case below.
            main(partie().joueur[3], 83, 91, 71, 12);
            // Pique is led, so only the 8 de Pique may be played.
            Assert.AreEqual("83", autorisees(1, 13, 73, 103));
            // Trefle is led and joueur[0] is winning with the As. The hand has no Trefle, so
            // either trump must be played.
            Assert.AreEqual("91 71", autorisees(1, 14, 74, 84));
            // Partner joueur[1] is winning with the As de Trefle, so any card is allowed.
            Assert.AreEqual("83 91 71 12", autorisees(1, 74, 14, 84));
            // The 8 of trump is led: the 9 beats it and must be played, and the 7 cannot be.
            Assert.AreEqual("91", autorisees(1, 81, 73, 74));
            // The Valet de Coeur is led and no trump in the hand beats it, so either trump may
            // follow.
            Assert.AreEqual("91 71", autorisees(1, 111, 73, 74));
        }

        [Test]
        public void Ordinateur_EntameUneCarteMaitreSelonLesCartesPermisesAuxAutres()
        {
            Jeu jeu = partie();
            jeu.couleurAtout = 1;
            main(jeu.joueur[1], 133, 111);
            main(jeu.joueur[2], 13, 121);
            main(jeu.joueur[3], 83);
            main(jeu.joueur[0], 93);
            // Joueur[1] leads, and the other hands set above decide which of its cards is master.
            Pli pli = new Pli(jeu.joueur[1], 1);
            jeu.joueur[1].calculeCartesAutorisees(pli);
            // The As de Pique beats the Roi de Pique; the Dame de Coeur cannot beat the Valet.
            Assert.AreEqual(111, code(jeu.joueur[1].jouer(pli)));
        }

        /// <summary>
        /// Plays the four cards for joueur[0] to joueur[3] in a trick led by joueur[0], and returns
        /// the winner's index.
        /// </summary>
        private int remporte(int atout, params int[] pli)
        {
            Jeu jeu = partie();
            Pli p = new Pli(jeu.joueur[0], atout);
            for (int i = 0; i < 4; i++)
            {
                p.setCarte(jeu.joueur[i], carte(pli[i]));
            }
            return Array.IndexOf(jeu.joueur, p.getJoueurRemporte());
        }

        [Test]
        public void Pli_CouleurDemandeeAtoutEtSurcoupe()
        {
            // The As de Pique wins its suit, a 7 de Coeur trumps the As, and the Valet de Coeur
            // overtrumps. When trump is led, the Valet beats the 9.
            Assert.AreEqual(2, remporte(1, 73, 103, 13, 12));
            Assert.AreEqual(1, remporte(1, 13, 71, 103, 12));
            Assert.AreEqual(2, remporte(1, 13, 71, 111, 91));
            Assert.AreEqual(1, remporte(1, 91, 111, 13, 71));
        }

        [Test]
        public void Paquet_TrenteDeuxCartesSansDoublon()
        {
            PaquetCartes paquet = new PaquetCartes();
            paquet.melangePaquet();
            paquet.coupePaquet();
            Carte premiere = paquet.prendrePremiere();
            // Putting back null does nothing and the same card twice is added only once, so the
            // count returns to 32.
            paquet.replacerCarteDansPaquet(null);
            paquet.replacerCarteDansPaquet(premiere);
            paquet.replacerCarteDansPaquet(premiere);
            Assert.AreEqual(32, paquet.resteCartes());
            HashSet<int> vues = new HashSet<int>();
            while (paquet.resteCartes() > 0)
            {
                Carte c = paquet.prendrePremiere();
                // Every number is 1 or 7 to 13, and 32 distinct codes mean no card appears twice.
                Assert.That(c.getNombre() == 1 || c.getNombre() >= 7 && c.getNombre() <= 13);
                vues.Add(code(c));
            }
            Assert.AreEqual(32, vues.Count);
        }
    }
}
