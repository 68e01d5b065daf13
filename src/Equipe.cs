/*
 * Keeps one team's tricks won in the current deal, its per-deal score history and the last-trick
 * and belote bonuses, and sums them into the current deal's score; tricks go back to the pack
 * through remettreCartePaquet, while initNouvellePartie clears only the two bonus flags.
 */
namespace Belote
{
    class Equipe
    {
        public Vector<int> points = new Vector<int>();
        public Vector<Pli> plisGagnes = new Vector<Pli>();
        public bool dernierePli = false;
        public bool beloteRebelote = false;

        public Equipe()
        {
        }
        public void RAZ()
        {
            points = new Vector<int>();
            plisGagnes = new Vector<Pli>();
            dernierePli = false;
            beloteRebelote = false;
        }
        public void pliGagne(Pli p)
        {
            plisGagnes.addFirst(p);
        }
        public void nouveauScore(int n)
        {
            points.addLast(n);
        }

        public void initNouvellePartie()
        {
            dernierePli = false;
            beloteRebelote = false;
        }
        /// <summary>
        /// Example: tricks worth 62 in all, with dernierePli and beloteRebelote both set, give 62 +
        /// 10 + 20 = 92.
        /// </summary>
        public int getPointsPartieEnCours()
        {
            int points = 0;
            if (dernierePli)
            {
                points += 10;
            }
            if (beloteRebelote)
            {
                points += 20;
            }
            for (int i = 0; i < plisGagnes.getCount(); i++)
            {
                points += plisGagnes.get(i).nbPoints();
            }
            return points;
        }

        public void remettreCartePaquet(PaquetCartes p)
        {
            for (int i = 0; i < plisGagnes.getCount(); i++)
            {
                plisGagnes.get(i).remettreCartesPaquet(p);
            }
            plisGagnes.vider();
        }
    }
}
