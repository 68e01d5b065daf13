using System;
using System.Windows.Forms;

namespace Belote
{
    static class Program
    {
        /// <summary>
        /// Point d'entrée principal de l'application.
        /// </summary>
        [MTAThread]
        static void Main()
        {
            // Runs the message loop until the main form closes.
            Application.Run(new FrmPrincipale());
        }
    }
}
