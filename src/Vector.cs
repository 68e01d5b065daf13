/*
 * A minimal generic list over a plain array that is reallocated on every insertion or removal,
 * copying all elements, so each add or remove costs time in proportion to the length; hands, won
 * tricks and score history all rely on its index order.
 */
using System;

namespace Belote
{
    class Vector<TE>
    {

        TE[] tab;

        public Vector()
        {
            tab = new TE[0];
        }
        public void addFirst(TE e)
        {
            TE[] newTab = new TE[tab.Length + 1];
            newTab[0] = e;
            for (int i = 1; i < newTab.Length; i++)
            {
                newTab[i] = tab[i - 1];
            }
            tab = newTab;
        }
        public void addLast(TE e)
        {
            TE[] newTab = new TE[tab.Length + 1];
            for (int i = 0; i < tab.Length; i++)
            {
                newTab[i] = tab[i];
            }
            newTab[newTab.Length - 1] = e;
            tab = newTab;
        }
        public TE getFirst()
        {
            return get(0);
        }
        public TE get(int i)
        {
            // An empty vector yields default(TE) for any index; on a non-empty one an out-of-range
            // index throws IndexOutOfRangeException.
            if (tab.Length > 0)
            {
                return tab[i];
            }
            return default(TE);
        }

        public void set(TE e, int i)
        {
            tab[i] = e;
        }

        public TE remove(int rang)
        {
            // rang must be a valid index; on an empty vector removeFirst throws here.
            TE eRetire = tab[rang];

            TE[] newTab = new TE[tab.Length - 1];
            for (int i = 0; i < rang; i++)
            {
                newTab[i] = tab[i];
            }
            for (int i = rang + 1; i < tab.Length; i++)
            {
                newTab[i - 1] = tab[i];
            }
            tab = newTab;
            return eRetire;
        }

        /// <summary>
        ///  enleve la 1ere occurence de e, retourne null si on ne l'a pas trouvé
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public TE remove(TE e)
        {
            for(int i=0; i<tab.Length; i++)
            {
                // Calls Equals on each stored element, so elements must not be null; the first
                // match is removed and returned, default(TE) otherwise.
                if(tab[i].Equals(e))
                {
                    return remove(i);
                }
            }
            return default(TE);
        }
        public TE removeFirst()
        {
            return remove(0);
        }

        public void vider()
        {
            tab = new TE[0];
        }

        public int getCount()
        {
            return tab.Length;
        }

        public void alterne(int i, int j)
        {
            TE c = tab[i];
            tab[i] = tab[j];
            tab[j] = c;
        }
        public override string ToString()
        {
            string s = "";
            for (int i = 0; i < tab.Length; i++)
            {
                // Each element is prefixed by a comma, so a non-empty result starts with one.
                s += "," + tab[i].ToString();
            }
            return s;
        }
    }
}
