/*
 * Holds one trick as four card slots paired with the seats that played them. The constructor fills
 * the seat slots by walking getJoueurSuivant from the leader, setCarte drops each card into the
 * first empty slot, and getJoueurRemporte and nbPoints read the slots to settle the trick. The
 * card-choice code also adds and withdraws trial cards through setCarte and removeCarte.
 */
namespace Belote
{
    class Pli
    {
        Carte[] tabCarte;
        Joueur[] tabJoueur;
        int couleurAtout;

        public Pli(Joueur joueurCommence, int couleurAtout)
        {
            Joueur j = joueurCommence;
            this.couleurAtout = couleurAtout;
            tabCarte = new Carte[4];
            tabJoueur = new Joueur[4];
            for (int i = 0; i <= 3; i++)
            {
                tabCarte[i] = null;
                tabJoueur[i] = j;
                j = j.getJoueurSuivant();
            }
        }

        /// <summary>
        /// Fills the first empty slot and records the given seat there, replacing the seat placed
        /// by the constructor; nothing happens on a full trick.
        /// </summary>
        public void setCarte(Joueur j, Carte c)
        {
            for (int i = 0; i <= 3; i++)
            {
                if (tabCarte[i] == null)
                {
                    tabCarte[i] = c;
                    tabJoueur[i] = j;
                    return;
                }
            }
        }
        /// <summary>
        /// Clears the card of the first slot recorded for j and leaves the seat in place, so the
        /// next setCarte reuses that slot when it is the first empty one.
        /// </summary>
        public void removeCarte(Joueur j)
        {
            for (int i = 0; i <= 3; i++)
            {
                if (tabJoueur[i] == j)
                {
                    tabCarte[i] = null;
                    return;
                }
            }
        }
        public Carte getCarte(Joueur j)
        {
            for (int i = 0; i <= 3; i++)
            {
                if (tabJoueur[i] == j)
                {
                    return tabCarte[i];
                }
            }
            return null;
        }
        public Carte getCarte(int i)
        {
            return tabCarte[i];
        }

        public bool complet()
        {
            for (int i = 0; i <= 3; i++)
            {
                if (tabCarte[i] == null)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The index of the first empty slot equals the card count because setCarte fills slots in
        /// order.
        /// </summary>
        public int nbCartesJouees()
        {
            for (int i = 0; i <= 3; i++)
            {
                if (tabCarte[i] == null)
                {
                    return i;
                }
            }
            return 4;
        }

        public Joueur getJoueurRemporte()
        {
            // Slot 0 must hold a card. If it is trump, the best trump wins; otherwise the best
            // card of the led suit wins until a trump appears, after which only a higher trump
            // takes over. Example: suit 1 led, then a trump, then a higher card of suit 1: the
            // trump's seat wins.
            Joueur jRemporte = tabJoueur[0];
            Carte cRemporte = tabCarte[0];
            bool maitreATout = false;
            if (tabCarte[0].getCouleur() == couleurAtout)
            {
                for (int i = 1; i <= 3; i++)
                {
                    if (tabCarte[i] != null && tabCarte[i].getCouleur() == couleurAtout)
                    {
                        if (tabCarte[i].SuperieureA(cRemporte, couleurAtout))
                        {
                            cRemporte = tabCarte[i];
                            jRemporte = tabJoueur[i];
                        }
                    }
                }
            }
            else
            {
                for (int i = 1; i <= 3; i++)
                {
                    if (tabCarte[i] != null)
                    {
                        if (!maitreATout)
                        {
                            if (tabCarte[i].getCouleur() == couleurAtout)
                            {
                                maitreATout = true;
                                cRemporte = tabCarte[i];
                                jRemporte = tabJoueur[i];
                            }
                            else if (tabCarte[i].getCouleur() == tabCarte[0].getCouleur() && tabCarte[i].SuperieureA(cRemporte, couleurAtout))
                            {
                                cRemporte = tabCarte[i];
                                jRemporte = tabJoueur[i];
                            }
                        }
                        else // maitre atout est true
                        {
                            if (tabCarte[i].getCouleur() == couleurAtout && tabCarte[i].SuperieureA(cRemporte, couleurAtout))//on a deja trouve 1 atout maitre on cherche le plus fort
                            {
                                cRemporte = tabCarte[i];
                                jRemporte = tabJoueur[i];
                            }
                        }
                    }
                }
            }
            return jRemporte;
        }
        public int nbPoints()
        {
            // Needs all four slots filled, as each card is dereferenced.
            int points = 0;
            for (int i = 0; i <= 3; i++)
            {
                points += tabCarte[i].getPoints(couleurAtout);//Utilise normalement pas l'atout. on met donc couleurAtout et pas jeu.couleurAtout
            }
            return points;
        }
        public void remettreCartesPaquet(PaquetCartes p)
        {
            // Passes the four slot cards to the pack in play order.
            for (int i = 0; i <= 3; i++)
            {
                p.replacerCarteDansPaquet(getCarte(i));
            }
        }
    }
}
