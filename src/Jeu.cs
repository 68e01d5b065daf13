/*
 * Runs a four-player Belote game on the interface thread, one deal after another. commencerPartie
 * gives five cards to each player and turns up a card. premierTour and deuxiemeTour then ask each
 * seat in turn whether it takes trump, joueurPrendAtout completes the hands, and jouerPliSuivante,
 * jouerCarte and continuerPli alternate until the hands are empty. finManche then scores the deal
 * and starts the next one. Computer seats act inside this chain of calls. At a human seat the
 * chain stops after objInterface is notified with bJeuEnCours cleared, and it resumes when one of
 * these public methods is called again. Pauses go through sleep, which processes pending window
 * messages so the table redraws between steps.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace Belote
{
    class Jeu
    {
        public static bool debugMode = false;

        /// <summary>
        /// Seat 0 is the human at the bottom, 1 is left, 2 is the facing partner and 3 is right.
        /// The teams are seats 0 and 2 against seats 1 and 3.
        /// </summary>
        public Joueur[] joueur;

        public PaquetCartes paquet;
        public Equipe equipe1, equipe2;
        /// <summary>
        /// Total of a tied deal, held over and added to the winning team of a later deal.
        /// </summary>
        public int pointsConflit;
        /// <summary>
        /// joueurCommence bids first, then leads the current trick. continuerPli and
        /// joueurPrendPasAtout compare against it to detect a full round.
        /// </summary>
        public Joueur joueurCommence, joueurDistribueur, joueurPreneur;
        public Carte carteAtout;
        public int couleurAtout;
        public Pli pliCourant;
        public Vector<Pli> plis = new Vector<Pli>();
        public bool tour1;
        /// <summary>
        /// The turned-up card shown during bidding. It is cleared once a player takes trump.
        /// </summary>
        public Carte carteCentrale;
        public FrmPrincipale objInterface;
        public bool bJeuEnCours; // fait présage que l'action est déjà en cours (empêche de lancer 1 tache en parallèle)

        private Preferences pref;
        private int nbPartie;

        public Jeu(Preferences pref)
        {
            this.pref = pref;
            paquet = new PaquetCartes();

            // création des joueurs
            initialiserJoueurs();
        }

        public void setInterface(FrmPrincipale o)
        {
            objInterface = o;
        }

        /// <summary>
        /// Setting false also clears the info message. jouerPliSuivante instead assigns bJeuEnCours
        /// directly, which keeps the message.
        /// </summary>
        public void jeuEnCours(bool val)
        {
            bJeuEnCours = val;
            if (val == false)
                objInterface.notifInfo("");
        }

        /// <summary>
        /// The speed setting is read in tenths. At speed 5 this gives (1 − 0.5) × 800 + 200 = 600
        /// ms, and at 10 it gives the minimum of 200 ms.
        /// </summary>
        private int getDelaiJouer()
        {
            // le délai est calculé selon la paramètre fourni par l'utilisateur
            return (int)((1 - (pref.getVitesseJeu() / 10.0)) * 800 + 200);
        }
        /// <summary>
        /// At speed 5 this gives 0.5 × 700 + 500 = 850 ms, with a minimum of 500 ms.
        /// </summary>
        private int getDelaiNouvellePli()
        {
            // le délai est calculé selon la paramètre fourni par l'utilisateur
            return (int)((1 - (pref.getVitesseJeu() / 10.0)) * 700 + 500);
        }
        /// <summary>
        /// At speed 5 this gives 750 ms, with a minimum of 400 ms.
        /// </summary>
        private int getDelaiJePrendOuPas()
        {
            // le délai est calculé selon la paramètre fourni par l'utilisateur
            return (int)((1 - (pref.getVitesseJeu() / 10.0)) * 700 + 400);
        }

        /// <summary>
        /// At level 5 this gives 0.5 × 30 + 50 = 65. It runs from 50 at level 0 to 80 at level 10.
        /// </summary>
        public int getSeuilPreneur()
        {
            // le seuil est calculé selon la paramètre fourni par l'utilisateur
            return (int)((pref.getNiveauJeuOrdiPrend() / 10.0) * 30 + 50);
        }

        public void initialiserJoueurs()
        {
            // les joueurs sont disposés dans la table comme suit :
            //              face
            //       gauche      droite
            //              bas
            joueur = new Joueur[4];
            joueur[0] = new Joueur(this, "Vous", 0, true);
            joueur[1] = new Joueur(this, "Joueur gauche", 1, false);
            joueur[2] = new Joueur(this, "Co-équipier", 2, false);
            joueur[3] = new Joueur(this, "Joueur droite", 3, false);
            equipe1 = new Equipe();
            equipe2 = new Equipe();
            joueur[0].equipe = equipe1;
            joueur[1].equipe = equipe2;
            joueur[2].equipe = equipe1;
            joueur[3].equipe = equipe2;
            // Neighbour links must exist before any deal, because every turn walks
            // getJoueurSuivant.
            verifiSensJeu();
        }

        /// <summary>
        /// Refused while an action is running. Otherwise every card goes back to the pack from the
        /// teams, the hands, the trump card and the current trick, both teams and the carried
        /// points are reset, and a deal starts. commencerPartie moves the dealer on by one seat, so
        /// the first dealer is the seat after joueur[3]: joueur[0] clockwise, joueur[2] the other
        /// way.
        /// </summary>
        public void commencerJeu()
        {
            if (bJeuEnCours == false) {
                equipe1.remettreCartePaquet(paquet);
                equipe2.remettreCartePaquet(paquet);
                for (int i = 0; i <= 3; i++)
                {
                    joueur[i].remettreCartePaquet(paquet);
                }
                if (carteAtout != null)
                    paquet.replacerCarteDansPaquet(carteAtout);
                if (pliCourant != null)
                    pliCourant.remettreCartesPaquet(paquet);
                equipe1.RAZ();
                equipe2.RAZ();
                pointsConflit = 0;
                joueurCommence = joueur[3];
                joueurDistribueur = joueur[3];
                verifiSensJeu();
                commencerPartie();
            }
            else {
                objInterface.notifInfo("Impossible, jeu en cours !");
            }
        }
        /// <summary>
        /// The next seat is (i + 1) % 4 in one direction and (i + 3) % 4 in the other, and the
        /// partner is always the opposite seat. For example, going counter-clockwise, seat 0 passes
        /// to 3, then 2. This runs again at each new game, so a changed preference takes effect.
        /// </summary>
        private void verifiSensJeu()
        {
            if (pref.getSensHoraire())
            {
                for (int i = 0; i <= 3; i++)
                {
                    joueur[i].setJoueurSuivant(joueur[(i + 1) % 4]);
                    joueur[i].setJoueurPartenaire(joueur[(i + 2) % 4]);
                }
            }
            else
            {
                for (int i = 0; i <= 3; i++)
                {
                    joueur[i].setJoueurSuivant(joueur[(i + 4 -1) % 4]);
                    joueur[i].setJoueurPartenaire(joueur[(i + 2) % 4]);
                }
            }
        }

        public void commencerPartie()
        {
            jeuEnCours(true);
            nbPartie++;

            // premier joueur a distribuer change à chaque partie
            joueurDistribueur = joueurDistribueur.getJoueurSuivant();
            joueurCommence = joueurDistribueur.getJoueurSuivant();
            joueurPreneur = null;

            equipe1.remettreCartePaquet(paquet);
            equipe2.remettreCartePaquet(paquet);
            for (int i = 0; i <= 3; i++)
            {
                joueur[i].remettreCartePaquet(paquet);
            }
            if (carteAtout != null)
            {
                paquet.replacerCarteDansPaquet(carteAtout);
            }
            if (pliCourant != null)
            {
                pliCourant.remettreCartesPaquet(paquet);
            }
            carteAtout = null;
            carteCentrale = null;
            pliCourant = null;
            couleurAtout = 0;

            objInterface.notifPreneur(null, 0);
            objInterface.cacheMessage();

            // mélange le paquet
            if (pref.getMelangePaquet())
            {
                paquet.melangePaquet();
            }
            if (pref.getCoupeJeu())
            {
                paquet.coupePaquet();
            }

            paquet.interditTout();

            objInterface.notifJoueurActuel(joueur[0]);

            // Three cards each, then two more each, starting at the seat after the dealer. The
            // next card of the pack is then turned up as the proposed trump suit.
            distribuerCartesTous(joueurDistribueur, 3);
            distribuerCartesTous(joueurDistribueur, 2);
            carteAtout = paquet.prendrePremiere();
            couleurAtout = carteAtout.getCouleur();
            carteCentrale = carteAtout;

            premierTour(joueurCommence);
        }

        public void premierTour(Joueur joueurContinu)
        {
            tour1 = true;

            // A computer seat decides on the turned card at once. For a human seat the chain ends
            // here, and the interface is asked to offer the card.
            if (joueurContinu.ordinateurControle)
            {
                // l'ordinateur doit décider s'il prends l'atout montré
                if (joueurContinu.prendreAtoutPremierTour(carteAtout))
                {
                    joueurPrendAtout(joueurContinu, carteAtout.getCouleur(), true);
                }
                else
                {
                    joueurPrendPasAtout(joueurContinu, true);
                }
            }
            else
            {
                jeuEnCours(false);
                objInterface.notifDemandePreneur(joueurContinu, carteAtout, true);
            }
        }

        public void deuxiemeTour(Joueur joueurContinu)
        {
            int nCouleur = 0;

            tour1 = false;

            if (joueurContinu.ordinateurControle)
            {
                // l'ordinateur doit décider s'il prends l'une des couleurs disponibles
                nCouleur = joueurContinu.prendreAtoutDeuxiemeTour(carteAtout);
                // The computer returns a suit code, and a value of 0 or less means it passes.
                if (nCouleur > 0)
                {
                    joueurPrendAtout(joueurContinu, nCouleur, false);
                }
                else
                {
                    joueurPrendPasAtout(joueurContinu, false);
                }
            }
            else
            {
                jeuEnCours(false);
                objInterface.notifDemandePreneur(joueurContinu, carteAtout, false);
            }
        }



        public void aucunPreneur()
        {
            // recommencer le jeu
            commencerPartie();
        }

        /// <summary>
        /// tour1 tells which round the bid came from. The taker receives the turned card, then the
        /// hands are completed starting from the first bidder: two cards for the taker and three
        /// for the others. Every hand therefore ends with eight cards (5 + 1 + 2 or 5 + 3), and
        /// each player checks for belote in the trump suit.
        /// </summary>
        public void joueurPrendAtout(Joueur joueurPreneur, int couleurAtout, bool tour1)
        {
            // This local copy walks the seats, so the field still holds the first bidder, who
            // leads the first trick.
            Joueur joueurCommence = this.joueurCommence;
            this.joueurPreneur = joueurPreneur;
            this.couleurAtout = couleurAtout;
            jeuEnCours(true);

            if (tour1)
                joueurPreneur.msg = "Je prend !";
            else
                joueurPreneur.msg = "je prend à " + couleurToString(couleurAtout);
            objInterface.dessiner();

            objInterface.notifPreneur(joueurPreneur, couleurAtout);

            sleep(getDelaiJePrendOuPas());
            joueurPreneur.msg = "";
            objInterface.dessiner();
            carteCentrale = null;

            // donner la carte retournée au joueur preneur
            joueurPreneur.ajouterCarte(carteAtout);
            objInterface.dessiner();

            // distribuer une seconde fois
            for (int i = 0; i < 4; i++)
            {
                distribuerCartesJoueur(joueurCommence, joueurCommence == joueurPreneur ? 2 : 3);
                joueurCommence.verifierBeloteRebelote(couleurAtout);
                joueurCommence = joueurCommence.getJoueurSuivant();
            }

            objInterface.dessiner();

            jouerPliSuivante(this.joueurCommence);
        }

        public void joueurPrendPasAtout(Joueur j, bool tour1)
        {
            jeuEnCours(true);

            j.msg = "Je ne prends pas";
            objInterface.dessiner();
            sleep(getDelaiJePrendOuPas());
            j.msg = "";
            objInterface.dessiner();

            // The next seat is asked in the same round. Once the turn would come back to
            // joueurCommence, round one moves to round two starting from joueurCommence, and round
            // two ends in a redeal.
            if (tour1)
            {
                if (j.getJoueurSuivant() != joueurCommence)
                    premierTour(j.getJoueurSuivant());
                else
                    deuxiemeTour(joueurCommence);
            } else {
                if (j.getJoueurSuivant() != joueurCommence)
                    deuxiemeTour(j.getJoueurSuivant());
                else
                    aucunPreneur();
            }
        }


        public void sleep(int ms) {
            // Window messages are processed before the blocking sleep, because the interface
            // cannot repaint while the thread sleeps.
            Application.DoEvents();
            Thread.Sleep(ms);
        }

        public void jouerPliSuivante(Joueur joueurCommence)
        {
            jeuEnCours(true);

            // The leader becomes joueurCommence, and its allowed cards are computed from the empty
            // trick before it plays.
            this.joueurCommence = joueurCommence;

            pliCourant = new Pli(joueurCommence, couleurAtout);
            joueurCommence.calculeCartesAutorisees(pliCourant);

            if (joueurCommence.ordinateurControle)
            {
                jouerCarte(joueurCommence, joueurCommence.jouer(pliCourant));
            }
            else
            {
                bJeuEnCours = false;
                objInterface.notifJouer(joueurCommence, pliCourant);
            }
        }

        /// <summary>
        /// permet d'activer le processus et vérifier si le joueur doit être controlé par l'orinateur
        /// </summary>
        public void continuerPli(Joueur joueurActuel)
        {
            jeuEnCours(true);
            // Allowed cards depend on the cards already in the trick.
            joueurActuel.calculeCartesAutorisees(pliCourant);

            // voir si le pli est fini
            if (joueurActuel == joueurCommence)
            {
                // When the turn is back at the leader, the winning team takes the trick and its
                // winner leads the next one.
                pliCourant.getJoueurRemporte().equipe.pliGagne(pliCourant);
                jouerPliSuivante(pliCourant.getJoueurRemporte());
                sleep(getDelaiNouvellePli());
            }
            else {
                if (joueurActuel.ordinateurControle)
                {
                    jouerCarte(joueurActuel, joueurActuel.jouer(pliCourant));
                }
                else
                {
                    jeuEnCours(false);
                    objInterface.notifJouer(joueurActuel, pliCourant);
                }

            }

        }

        public void jouerCarte(Joueur j, Carte c)
        {
            jeuEnCours(true);

            j.ToutesCartesAutorisees(true);
            // The card is recorded in the trick, then removed from the hand.
            pliCourant.setCarte(j, c);
            j.cartes.remove(c);
            // verifier si ce joueur à "BELOTE, REBELOTE" annoncer
            if (c.getCouleur() == couleurAtout && j.possedeBeloteRebelote())
            {
                // When a player holding belote-rebelote plays a trump Dame or Roi, the first one
                // announces "Belote !" and the second "Rebelote !".
                if (c.getNombre() == 12 || c.getNombre() == 13)
                {
                    // cette carte est un de ceux de BELOTE/REBELOTE
                    if (j.getBeloteAnnoncee() == false)
                        j.msg = "Belote !";
                    else
                        j.msg = "Rebelote !";
                    j.setBeloteAnnoncee(true);
                }
            }

            objInterface.dessiner();

            sleep(getDelaiJouer());

            j.msg = "";
            // A second pause is added when a computer seat plays next or the trick is full, so a
            // human seat playing next waits only one delay.
            if (j.getJoueurSuivant().ordinateurControle || pliCourant.complet())
                sleep(getDelaiJouer());

            if (!pliCourant.complet())
            {
                continuerPli(j.getJoueurSuivant());
            } else {
                pliCourant.getJoueurRemporte().equipe.pliGagne(pliCourant);

                // All hands empty together, so this player's count tells whether the deal is over.
                if (j.cartes.getCount() > 0)
                {
                    sleep(getDelaiNouvellePli());
                    jouerPliSuivante(pliCourant.getJoueurRemporte());
                }
                else
                {
                    finManche();
                }
            }
        }

        private void finManche()
        {
            Equipe equipeDefense, equipeCourante, equipePerdante;

            pliCourant.getJoueurRemporte().equipe.dernierePli = true;

            // on calule les points marqués pour chacune des équipes
            // équipe adverse du preneur
            if (joueurPreneur == joueur[0] || joueurPreneur == joueur[2])
            {
                // The defence is the team that does not contain the taker.
                equipeDefense = joueur[1].equipe;
            }
            else
            {
                equipeDefense = joueur[0].equipe;
            }

            // When the totals are equal, the taker's team is treated as equipeCourante. Otherwise
            // equipeCourante is the team with the higher total.
            if (joueur[0].equipe.getPointsPartieEnCours() == joueur[1].equipe.getPointsPartieEnCours())
            {
                if (joueurPreneur == joueur[0] || joueurPreneur == joueur[2])
                {
                    equipeCourante = joueur[0].equipe;
                    equipePerdante = joueur[1].equipe;
                }
                else
                {
                    equipeCourante = joueur[1].equipe;
                    equipePerdante = joueur[0].equipe;
                }
            }
            else
            {
                if (joueur[0].equipe.getPointsPartieEnCours() > joueur[1].equipe.getPointsPartieEnCours())
                {
                    equipeCourante = joueur[0].equipe;
                    equipePerdante = joueur[1].equipe;
                }
                else
                {
                    equipeCourante = joueur[1].equipe;
                    equipePerdante = joueur[0].equipe;
                }
            }

            int nPointsCourant = equipeCourante.getPointsPartieEnCours();
            int nPointsPerdant = equipePerdante.getPointsPartieEnCours();

            // On a tie, the taker's team scores 0 and its total goes into pointsConflit, while the
            // defence keeps its own total. For example, at 81 each the taker's team scores 0, the
            // defence scores 81, and 81 is held over.
            if (nPointsCourant == nPointsPerdant)
            {
                // les 2 équipes à 81 points, sans "dix de der"
                pointsConflit = pointsConflit + nPointsCourant;
                nPointsCourant = 0;
            }
            else
            {
                // on vérifi si il y a "Capot"
                if (nPointsPerdant == 0)
                {
                    // If the losing total is 0, the winner scores 252, plus 20 when it holds
                    // belote-rebelote.
                    nPointsCourant = 252 + (equipeCourante.beloteRebelote ? 20 : 0); // 162 + 90(fin de partie) = 252
                    nPointsPerdant = 0;
                }
                else
                {
                    // si le preneur est dedans, l'équipe adverse marque 162 points
                    if (equipeCourante == equipeDefense)
                    {
                        // If the defence outscored the taker, the defence scores 162 (plus 20 for
                        // belote-rebelote) and the taker's team scores 0.
                        nPointsCourant = 162 + (equipeCourante.beloteRebelote ? 20 : 0);
                        nPointsPerdant = 0;
                    }
                }
                // Points held over from a tie go to this deal's winner and are then cleared.
                nPointsCourant = nPointsCourant + pointsConflit;
                pointsConflit = 0;
            }

            if (pref.getArrondirPoints())
            {
                // Math.Round rounds halves to even. So 85 gives 8.5, then 8, then 80, while 95
                // gives 9.5, then 10, then 100, and 84 gives 80.
                nPointsCourant = ((int)Math.Round(nPointsCourant / 10f)) * 10;
                nPointsPerdant = ((int)Math.Round(nPointsPerdant / 10f)) * 10;
            }

            equipeCourante.nouveauScore(nPointsCourant);
            equipePerdante.nouveauScore(nPointsPerdant);

            pliCourant.remettreCartesPaquet(paquet);
            pliCourant = null;

            objInterface.dessiner();

            // Per-deal team state is reset only after both scores are recorded.
            equipeCourante.initNouvellePartie();
            equipePerdante.initNouvellePartie();

            sleep(500);
            // Built with both teams and the remaining held-over points, before the next deal
            // starts.
            new Scores(joueur[0].equipe, joueur[1].equipe, pointsConflit);

            commencerPartie();
        }


        private string couleurToString(int c)
        {
            switch (c)
            {
                case 1:
                    return "Coeur";
                case 2:
                    return "Carreau";
                case 3:
                    return "Pique";
                case 4:
                    return "Trefle";
            }
            // Returned for any code other than 1 to 4.
            return "";
        }


        /// <summary>
        /// Gives nbCartes to each seat, starting at the seat after joueur and ending with joueur,
        /// the dealer.
        /// </summary>
        private void distribuerCartesTous(Joueur joueur, int nbCartes)
        {
            for (int i = 0; i <= 3; i++)
            {
                distribuerCartesJoueur(joueur.getJoueurSuivant(), nbCartes);
                joueur = joueur.getJoueurSuivant();
            }
        }
        private void distribuerCartesJoueur(Joueur joueur, int nbCartes)
        {
            // The pause per card is an eighth of the play delay, for example 75 ms at speed 5.
            int delai = getDelaiJouer() / 8;
            for (int i = 1; i <= nbCartes; i++)
            {
                joueur.ajouterCarte(paquet.prendrePremiere());
                objInterface.dessiner();
                sleep(delai);
            }

        }
    }
}
