/*
 * Models one Belote seat, human or computer, whose hand stays sorted by trump and which is linked
 * to the next seat and to its partner so that four seats form a ring. calculeCartesAutorisees
 * marks each card's autorisee flag from the trick on the table, and jouer then reads those flags
 * to pick a card, so it must run after it; jouer simulates tricks through the other seats' own
 * jouer. Bidding scores the hand against jeu.getSeuilPreneur() for the turned-up suit or any
 * other, and the belote flags are reset when the hand goes back to the pack.
 */
using System;

namespace Belote
{
    class Joueur
    {
        /// <summary>
        /// Set through setJoueurPartenaire and setJoueurSuivant; the card-choice code follows both
        /// links, so both must be set and the four seats must close the ring.
        /// </summary>
        protected Joueur joueurPartenaire;
        protected Joueur joueurSuivant;
        public Equipe equipe;
        public String nomJoueur;
        public Jeu jeu;
        public int positionJoueur;
        public bool ordinateurControle;
        /// <summary>
        /// True when the hand held both belote cards of the suit last passed to
        /// verifierBeloteRebelote; cleared with beloteAnnoncee when the hand is returned.
        /// </summary>
        private bool beloteRebelote = false;
        private bool beloteAnnoncee = false;
        public Vector<Carte> cartes;
        public String msg = "";

        public Joueur(Jeu jeu, String nom, int position, bool humain)
        {
            this.positionJoueur = position;
            this.jeu = jeu;
            this.nomJoueur = nom;
            this.cartes = new Vector<Carte>();
            this.ordinateurControle = !humain;
        }

        //La methode pour remettre les cartes dans le paquet
        public void remettreCartePaquet(PaquetCartes p)
        {
            while (cartes.getCount() > 0)
            {
                p.replacerCarteDansPaquet(cartes.removeFirst());
            }
            this.beloteRebelote = false;
            this.beloteAnnoncee = false;
        }

        public void simuleJeu(Pli pliTest)
        {
        }
        /*
         * Calcule les cartes quu'un joueur peut poser en fonction du pli en cours
         * (pli : le pli courant)
         */
        public void calculeCartesAutorisees(Pli pli)
        {
            // Slots are read by index; since Pli fills slots in play order, a null in slot 0 means
            // this seat leads and may play anything.
            Carte premierJoueur = pli.getCarte(0);
            Carte secondJoueur = pli.getCarte(1);
            Carte troisiemeJoueur = pli.getCarte(2);
            if (premierJoueur == null)
            {
                ToutesCartesAutorisees(true);
                return;
            }
            // autoriseCouleur only ever sets flags to true, so every card is cleared first and the
            // rules below only re-admit cards.
            ToutesCartesAutorisees(false);

            // Trump led: the seat must beat the highest trump already on the table, else play any
            // trump, else anything. Example: if the best trump so far scores 10, only trumps
            // scoring above 10 are admitted at first.
            if (premierJoueur.getCouleur() == jeu.couleurAtout)
            {
                int maxPointAtout = premierJoueur.getPoints(jeu.couleurAtout);
                if (secondJoueur != null && secondJoueur.getCouleur() == jeu.couleurAtout && secondJoueur.getPoints(jeu.couleurAtout) > maxPointAtout)
                {
                    maxPointAtout = secondJoueur.getPoints(jeu.couleurAtout);
                }
                if (troisiemeJoueur != null && troisiemeJoueur.getCouleur() == jeu.couleurAtout && troisiemeJoueur.getPoints(jeu.couleurAtout) > maxPointAtout)
                {
                    maxPointAtout = troisiemeJoueur.getPoints(jeu.couleurAtout);
                }

                autoriseCouleur(jeu.couleurAtout, jeu.couleurAtout, maxPointAtout);
                if (nbCartesAutorisees() == 0)
                {
                    autoriseCouleur(jeu.couleurAtout, jeu.couleurAtout);
                    if (nbCartesAutorisees() == 0)
                    {
                        ToutesCartesAutorisees(true);
                    }
                }
            }
            else // si la premiere carte n'est pas un atout
            {
                // Other suit led: any card of the led suit is admitted. Without one, the seat may
                // play anything if its partner currently wins the trick; otherwise it must play a
                // trump, any trump, and may discard freely only when it holds none.
                autoriseCouleur(premierJoueur.getCouleur(), jeu.couleurAtout);
                if (nbCartesAutorisees() == 0)
                {
                    if(pli.getJoueurRemporte() == getJoueurPartenaire())
                    {
                        ToutesCartesAutorisees(true);
                    }
                    autoriseCouleur(jeu.couleurAtout, jeu.couleurAtout);
                    if (nbCartesAutorisees() == 0)
                    {
                        ToutesCartesAutorisees(true);
                    }
                }
            }
        }
        /*
         * Rend toutes les cartes autorisees en fonction du parametre
         */
        public void ToutesCartesAutorisees(bool autorisees)
        {
            for (int i = 0; i < cartes.getCount(); i++)
            {
                cartes.get(i).autorisee = autorisees;
            }
        }
        /*
         * place toutes les carte d'une couleur en autorisee
         */
        private void autoriseCouleur(int couleur, int couleurAtout)
        {
            autoriseCouleur(couleur, couleurAtout, -1);
        }
        /// <summary>
        /// Admits cards of the given suit whose score, counted with couleurAtout as trump, is
        /// strictly above PointsSuperieurA; the two-argument overload passes -1 so any card scoring
        /// 0 or more passes. Flags are never cleared here.
        /// </summary>
        private void autoriseCouleur(int couleur, int couleurAtout, int PointsSuperieurA)
        {
            for (int i = 0; i < cartes.getCount(); i++)
            {
                if (cartes.get(i).getCouleur() == couleur)
                {
                    if (cartes.get(i).getPoints(couleurAtout) > PointsSuperieurA)
                    {
                        cartes.get(i).autorisee = true;
                    }
                }
            }
        }
        /*
			 * Methode de tri pour les cartes, en fonction de l'atout
			 */
        public void trierCartes(int couleurAtout)
        {
            // Bubble sort: repeats full passes, swapping neighbours that TriSuperieurA reports out
            // of order, until a pass makes no swap; the resulting order depends on the trump
            // passed in.
            bool permut = true;
            while (permut)
            {
                permut = false;
                for (int i = 1; i < cartes.getCount(); i++)
                {
                    if (cartes.get(i - 1).TriSuperieurA(cartes.get(i), couleurAtout))
                    {
                        cartes.alterne(i, i - 1);
                        permut = true;
                    }
                }
            }
        }

        /*
		    * Methode à utiliser pour ajouter une carte au joueur
		    */
        public void ajouterCarte(Carte c)
        {
            // The hand is sorted with the trump known at this moment; when jeu.couleurAtout
            // changes later, only a new trierCartes call reorders it.
            this.cartes.addFirst(c);
            trierCartes(jeu.couleurAtout);
        }
        private int nbCartesAutorisees()
        {
            int compteur = 0;
            for (int i = 0; i < cartes.getCount(); i++)
            {
                if (cartes.get(i).autorisee)
                {
                    compteur++;
                }
            }
            return compteur;
        }

        public bool possedeCarteSuperieure(Carte carte)
        {
            for (int i = 0; i < cartes.getCount(); i++)
            {
                if (cartes.get(i).SuperieureA(carte, jeu.couleurAtout))
                {
                    return true;
                }
            }
            return false;
        }
        public bool possedeCouleur(int couleur)
        {
            for (int i = 0; i < cartes.getCount(); i++)
            {
                if (cartes.get(i).getCouleur() == couleur)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Stops at the first card of the suit; possedeCarteAtout and the card-choice code rely on
        /// it.
        /// </summary>
        public bool possedeCarteCouleur(int couleur)
        {
            for (int i = 0; i < cartes.getCount(); i++)
            {
                if (cartes.get(i).getCouleur() == couleur)
                {
                    return true;
                }
            }
            return false;
        }

        public bool possedeCarteAtout()
        {
            return possedeCarteCouleur(jeu.couleurAtout);
        }

        public void setJoueurSuivant(Joueur j)
        {
            this.joueurSuivant = j;
        }

        public Joueur getJoueurSuivant()
        {
            return this.joueurSuivant;
        }

        public void setJoueurPartenaire(Joueur j)
        {
            this.joueurPartenaire = j;
        }
        public Joueur getJoueurPartenaire()
        {
            return this.joueurPartenaire;
        }
        /*
         * Inteligence de jeu : 
         * attention ici c'est l'IA qui guide la carte à jouer (et choisit le moteur à utiliser)
         */
        public Carte jouer(Pli pliCourant)
        {
            // The highest-scoring allowed card that would win the trick right now. On an empty
            // trick every card wins, so this is simply the highest-scoring allowed card, kept only
            // if the leading checks below find nothing better.
            Carte choix = chercherCarteMaitre(pliCourant); //Recherche la carte qui remporte le pli

            Carte c;
            if (pliCourant.nbCartesJouees() == 0)
            {
                // Leading: first try a card that wins a whole simulated trick against the other
                // seats' actual hands; failing that, with trump in hand, lead the weakest card of
                // a side suit that also holds a card scoring 10 or more.
                c = chercherCarteMaitreAbsolue(); //carte maitre hors pli
                if (c != null)
                {
                    choix = c;
                    if (Jeu.debugMode)
                        jeu.objInterface.notifInfo("Carte maitre abs : " + c.ToString());
                }
                else if (possedeCarteAtout())
                {
                    int couleur = chercheCouleurPossedeFaibleEtFort();
                    if (couleur == jeu.couleurAtout)
                    {
                        if (!joueurSuivant.possedeCarteAtout() && !joueurSuivant.joueurPartenaire.possedeCarteAtout())
                        {
                            couleur = 1;
                            if (couleur == jeu.couleurAtout) couleur++;
                            choix = chercherCarteFaible(couleur);
                            while (couleur <= 4 && choix != null)
                            {
                                couleur++;
                                if (couleur == jeu.couleurAtout) couleur++;
                                choix = chercherCarteFaible(couleur);
                            }
                        }
                    }
                    // couleur is 0 when no side suit qualifies, and choix then stays as found
                    // above.
                    if (couleur > 0)
                    {
                        choix = chercherCarteFaible(couleur);
                        if (Jeu.debugMode)
                            jeu.objInterface.notifInfo("Jeu faible pour devenir maitre (" + choix.ToString() + ")");
                    }
                }
            }
            if (choix != null)
            {
                return choix;
            }
            // Reached when nothing wins: the lowest-scoring allowed card.
            return chercherCarteFaible();
        }

        /*
         * Gestion belote / rebelote
         */
        public void verifierBeloteRebelote(int couleur)
        {
            // Looks for cards of the given suit with getNombre 12 and 13; the seat's flag is
            // overwritten, while the team flag is only ever raised here and stays set until Equipe
            // clears it.
            Carte c;
            bool beloteTrouvee = false
               , rebeloteTrouvee = false;
            for (int i = 0; i < cartes.getCount(); i++)
            {
                c = cartes.get(i);
                if (c.getNombre() == 12 && c.getCouleur() == couleur)
                {
                    beloteTrouvee = true;
                }
                if (c.getNombre() == 13 && c.getCouleur() == couleur)
                {
                    rebeloteTrouvee = true;
                }
            }
            this.beloteRebelote = (beloteTrouvee && rebeloteTrouvee);
            this.equipe.beloteRebelote = (this.equipe.beloteRebelote || (beloteTrouvee && rebeloteTrouvee));
        }
        public void setBeloteAnnoncee(bool val)
        {
            this.beloteAnnoncee = val;
        }
        public bool getBeloteAnnoncee()
        {
            return this.beloteAnnoncee;
        }

        public bool possedeBeloteRebelote()
        {
            return this.beloteRebelote;
        }

        /*
         * En fonction du pli, renvoi la carte la plus maitre du reste du jeu
         */
        private Carte chercherCarteMaitre(Pli pliCourant)
        {
            // Tries each allowed card by placing it in the trick, asking who wins and taking it
            // back out with removeCarte. Keeps the winning card with the highest score strictly
            // above 0, and returns null when none qualifies.
            Joueur j;
            Carte maitre = null;
            int pointCarte = 0;
            for (int i = 0; i < cartes.getCount(); i++)
            {
                if (cartes.get(i).autorisee)
                {
                    pliCourant.setCarte(this, cartes.get(i));
                    j = pliCourant.getJoueurRemporte();
                    pliCourant.removeCarte(this);
                    if (j.Equals(this) && cartes.get(i).getPoints(jeu.couleurAtout) > pointCarte)
                    {
                        pointCarte = cartes.get(i).getPoints(jeu.couleurAtout);
                        maitre = cartes.get(i);
                    }
                }
            }
            return maitre;
        }

        private Carte chercherCarteMaitreAbsolue()
        {
            // Tests each card in hand order as a lead: a fresh trick starts with this seat and the
            // three following seats answer with their own jouer, which sees a non-empty trick and
            // so does not come back here. Returns the first card with which this seat wins, or
            // null; no card leaves any hand during the test.
            Pli pli;
            Carte carte;
            Joueur j = this;
            for (int i = 0; i < cartes.getCount(); i++)
            {
                carte = cartes.get(i);
                pli = new Pli(this, jeu.couleurAtout);
                pli.setCarte(this, carte);
                j = this;
                for (int c = 1; c <= 3; c++)
                {
                    j = j.getJoueurSuivant();
                    // Each player follows the rules on the test trick, and its hand is left
                    // unrestricted afterward, as after a real play.
                    j.calculeCartesAutorisees(pli);
                    pli.setCarte(j, j.jouer(pli));
                    j.ToutesCartesAutorisees(true);
                }
                if (pli.getJoueurRemporte().Equals(this))
                {
                    return carte;
                }
            }
            return null;
        }

        private Carte chercherFaireTomberAtouts()
        {
            // j1 is the next seat and j2 the seat after the partner, so both are opponents. It
            // looks for a suit both lack while both still hold trump, then a suit j1 lacks while
            // j1 holds trump, then likewise for j2, and returns this seat's weakest card of it, or
            // null; each loop keeps the highest-numbered matching suit.
            Joueur j1 = this.joueurSuivant;
            Joueur j2 = this.joueurPartenaire.getJoueurSuivant();
            int couleur = 0;
            Carte c = null;
            if (j1.possedeCarteAtout() && j2.possedeCarteAtout())
            {
                for (int i = 1; i <= 4; i++)
                {
                    if (!j1.possedeCarteCouleur(i) && !j2.possedeCarteCouleur(i))
                    {
                        couleur = i;
                    }
                }
                if (couleur > 0)
                {
                    c = chercherCarteFaible(couleur);
                }

                if (c != null)
                {
                    return c;
                }
            }

            if (j1.possedeCarteAtout())
            {
                for (int i = 1; i <= 4; i++)
                {
                    if (!j1.possedeCarteCouleur(i))
                    {
                        couleur = i;
                    }
                }
                if (couleur > 0)
                {
                    c = chercherCarteFaible(couleur);
                }
                if (c != null)
                {
                    return c;
                }
            }

            if (j2.possedeCarteAtout())
            {
                for (int i = 1; i <= 4; i++)
                {
                    if (!j2.possedeCarteCouleur(i))
                    {
                        couleur = i;
                    }
                }
                if (couleur > 0)
                {
                    c = chercherCarteFaible(couleur);
                }
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        /*
         * Renvoi la carte de plus faible valeur
         */
        private Carte chercherCarteFaible(int couleur)
        {
            // Ignores autorisee. The search starts at 21, so only cards scoring below 21 can be
            // chosen; returns null when no card of the suit qualifies.
            int pointFaible = 21;
            Carte cFaible = null;
            for (int i = 0; i < cartes.getCount(); i++)
            {
                if (cartes.get(i).getCouleur() == couleur)
                {
                    if (cartes.get(i).getPoints(jeu.couleurAtout) < pointFaible)
                    {
                        pointFaible = cartes.get(i).getPoints(jeu.couleurAtout);
                        cFaible = cartes.get(i);
                    }
                }
            }
            return cFaible;
        }

        private Carte chercherCarteFaible()
        {
            // The first pass seeds the minimum with the last allowed card, the second takes any
            // allowed card scoring strictly less. Example: allowed scores 3, 0, 3 give the second
            // card. Returns null when no card is allowed.
            int pointFaible = 0;
            Carte cFaible = null;
            for (int i = 0; i < cartes.getCount(); i++)
            {
                if (cartes.get(i).autorisee)
                {
                    pointFaible = cartes.get(i).getPoints(jeu.couleurAtout);
                    cFaible = cartes.get(i);
                }
            }
            for (int i = 0; i < cartes.getCount(); i++)
            {
                if (cartes.get(i).autorisee)
                {
                    if (cartes.get(i).getPoints(jeu.couleurAtout) < pointFaible)
                    {
                        pointFaible = cartes.get(i).getPoints(jeu.couleurAtout);
                        cFaible = cartes.get(i);
                    }
                }
            }
            return cFaible;
        }

        private int chercheCouleurPossedeFaibleEtFort()
        {
            // Walks side suits 1 to 4, skipping trump, tracking each suit's lowest and highest
            // score. pointsMin is set by the suit's first card, so in effect the first side suit
            // holding a card scoring 10 or more is returned, else 0.
            int pointsMin = -1, pointsMax = -1;
            Carte c;
            for (int couleur = 1; couleur <= 4; couleur++)
            {
                if (couleur != jeu.couleurAtout)
                {
                    for (int i = 0; i < cartes.getCount(); i++)
                    {
                        c = cartes.get(i);
                        if (c.getCouleur() == couleur)
                        {
                            if (c.getPoints(jeu.couleurAtout) > pointsMax || pointsMax == -1)
                            {
                                pointsMax = c.getPoints(jeu.couleurAtout);
                            }
                            if (c.getPoints(jeu.couleurAtout) < pointsMin || pointsMin == -1)
                            {
                                pointsMin = c.getPoints(jeu.couleurAtout);
                            }
                            if (pointsMin > -1 && pointsMax >= 10)
                            {
                                return couleur;
                            }
                        }
                    }
                    pointsMin = -1;
                    pointsMax = -1;
                }
            }
            return 0;
        }
        /*
         * prendre ou aller au tour 1
         */
        public bool prendreAtoutPremierTour(Carte carteAtout)
        {
            // Takes the turned-up card's suit only if the weighted hand score is strictly above
            // the threshold.
            if (pointsEnMain(carteAtout, carteAtout.getCouleur()) > jeu.getSeuilPreneur())
            {
                return true;
            }
            return false;
        }

        private int pointsEnMain(Carte carteAtout, int couleurAtout)
        {
            // Trumps count twice, other cards once, and the turned-up card is added once, scored
            // under the tested trump. Example: trumps scoring 20 and 14, side cards 11 and 10,
            // turned card 3 give 40 + 28 + 21 + 3 = 92.
            int pointsEnMain = 0;
            for (int i = 0; i < cartes.getCount(); i++)
            {
                if (cartes.get(i).getCouleur() == couleurAtout)
                {
                    pointsEnMain += cartes.get(i).getPoints(couleurAtout) * 2;
                }
                else
                {
                    pointsEnMain += cartes.get(i).getPoints(couleurAtout);
                }
            }
            pointsEnMain += carteAtout.getPoints(couleurAtout);
            return pointsEnMain;
        }

        public int prendreAtoutDeuxiemeTour(Carte carteAtout)
        {
            // Tries each suit other than the turned-up one as trump and returns the best one
            // strictly above the threshold, the first on ties, or 0 when none qualifies; the
            // turned card is still added, scored against the tested suit.
            bool prendre = false;
            int couleur = 0;
            int pointsMax = 0;
            for (int i = 1; i <= 4; i++)
            {
                if (i != carteAtout.getCouleur() && pointsEnMain(carteAtout, i) > jeu.getSeuilPreneur())
                {
                    prendre = true;
                    if (pointsEnMain(carteAtout, i) > pointsMax)
                    {
                        pointsMax = pointsEnMain(carteAtout, i);
                        couleur = i;
                    }
                }
            }
            if (prendre)
            {
                return couleur;
            }
            return 0;
        }
        public override String ToString()
        {
            return nomJoueur;
        }
    }
}
