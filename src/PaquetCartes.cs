/*
 * Builds the 32 cards suit by suit, and prendrePremiere then deals them from the front.
 * melangePaquet and coupePaquet reorder the list in place, and replacerCarteDansPaquet appends a
 * card at the back unless it is already there. interditTout clears the autorisee flag of every
 * card still in the deck.
 */
using System;

namespace Belote
{
    /// <summary>
    /// The 32-card deck: 1 (ace) and 7 to 13 in each of the four suits. A card is never held
    /// twice.
    /// </summary>
    class PaquetCartes
    {
        private static Random hasard = new Random();
        private Vector<Carte> cartes = new Vector<Carte>();

        public PaquetCartes()
        {
            int[] nombres = { 1, 7, 8, 9, 10, 11, 12, 13 };
            for (int couleur = 1; couleur <= 4; couleur++)
            {
                foreach (int nombre in nombres)
                {
                    cartes.addLast(new Carte(nombre, couleur));
                }
            }
        }

        public Carte prendrePremiere()
        {
            return cartes.removeFirst();
        }

        public void replacerCarteDansPaquet(Carte c)
        {
            if (c == null)
            {
                return;
            }
            for (int i = 0; i < cartes.getCount(); i++)
            {
                // A card already in the deck (compared with ==) is not added a second time, so the
                // 32 cards stay unique.
                if (cartes.get(i) == c)
                {
                    return;
                }
            }
            cartes.addLast(c);
        }

        public void melangePaquet()
        {
            // Fisher–Yates pattern: position i is paired with a random index from 0 to i, because
            // Next(i + 1) excludes i + 1.
            for (int i = cartes.getCount() - 1; i > 0; i--)
            {
                cartes.alterne(i, hasard.Next(i + 1));
            }
        }

        public void coupePaquet()
        {
            // Next(1, count) moves between 1 and count - 1 cards from front to back, so a 32-card
            // deck moves 1 to 31 cards. An empty deck makes Next throw.
            int coupe = hasard.Next(1, cartes.getCount());
            for (int i = 0; i < coupe; i++)
            {
                cartes.addLast(cartes.removeFirst());
            }
        }

        public void interditTout()
        {
            for (int i = 0; i < cartes.getCount(); i++)
            {
                cartes.get(i).autorisee = false;
            }
        }

        public int resteCartes()
        {
            return cartes.getCount();
        }
    }
}
