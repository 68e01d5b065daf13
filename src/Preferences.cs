/*
 * Reads eight game settings from preferences.ini beside the executable when constructed, keeps
 * them in private fields behind get/set pairs, and writes them back under the same section and
 * keys with enregistrerPreferences. initDefault restores the in-memory values only, so a save is
 * needed to persist them.
 */
using System;
using System.Windows.Forms;

namespace Belote
{
    class Preferences
    {
        private bool varMelangePaquet;
        private string chemin = "";
        private int varVitesseJeu = 5;
        private bool varSensHoraire = true;
        public Preferences()
        {
            // GetDirectoryName drops the file name from the assembly path, and the backslash is
            // appended by hand before the file name.
            chemin = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\";
            chemin += "preferences.ini";
            String section = "Preferences";
            IniFile objIniFile = new IniFile(chemin);
            objIniFile.Load(chemin);

            // Missing keys fall back to the given defaults. Integers go through Int32.Parse, which
            // throws FormatException on a non-numeric value; flags are true for any value other
            // than "0", matching the "1"/"0" written on save.
            varVitesseJeu = Int32.Parse(objIniFile.GetValue(section, "VitesseJeu", "5"));
            varSensHoraire = (objIniFile.GetValue(section, "SensHoraire", "1") != "0");
            varMelangePaquet = (objIniFile.GetValue(section, "MelangePaquet", "1") != "0");
            varNiveauJeuOrdiPrend = Int32.Parse(objIniFile.GetValue(section, "NiveauJeuOrdiPrend", "5"));
            varCoupeJeu = (objIniFile.GetValue(section, "CoupeJeu", "1") != "0");
            varConseil = (objIniFile.GetValue(section, "Conseil", "1") != "0");
            varCarteAutorisees = (objIniFile.GetValue(section, "CarteAutorisees", "1") != "0");
            varArrondirPoints = (objIniFile.GetValue(section, "ArrondirPoints", "1") != "0");

        }
        /// <summary>
        /// Same values as the fallbacks used when reading the file.
        /// </summary>
        public void initDefault()
        {
            varVitesseJeu = 5;
            varSensHoraire = true;
            varMelangePaquet = true;
            varNiveauJeuOrdiPrend = 5;
            varCoupeJeu = true;
            varConseil = true;
            varCarteAutorisees = true;
            varArrondirPoints = true;
        }
        public void enregistrerPreferences()
        {
            // A fresh IniFile on the same path is filled with every key and saved; it is not
            // loaded first.
            IniFile objIniFile = new IniFile(chemin);

            String section = "Preferences";

            objIniFile.AddSection(section);
            objIniFile.SetValue(section, "VitesseJeu", "" + varVitesseJeu);
            objIniFile.SetValue(section, "SensHoraire", (varSensHoraire)?"1":"0");
            objIniFile.SetValue(section, "MelangePaquet", (varMelangePaquet)?"1":"0");
            objIniFile.SetValue(section, "NiveauJeuOrdiPrend", "" + varNiveauJeuOrdiPrend);
            objIniFile.SetValue(section, "CoupeJeu", (varCoupeJeu)?"1":"0");
            objIniFile.SetValue(section, "Conseil", (varConseil)?"1":"0");
            objIniFile.SetValue(section, "CarteAutorisees", (varCarteAutorisees)?"1":"0");
            objIniFile.SetValue(section, "ArrondirPoints", (varArrondirPoints)?"1":"0");
            objIniFile.Save();
        }

        /// <summary>
        /// These initializers run before the constructor body wherever they sit in the class, so
        /// values read from the file replace them.
        /// </summary>
        private int varNiveauJeuOrdiPrend = 5;
        private bool varCoupeJeu = true;
        private bool varConseil = true;
        private bool varCarteAutorisees = true;
        private bool varArrondirPoints = true;
        public int getVitesseJeu() { return varVitesseJeu; }
        public void setVitesseJeu(int v) { varVitesseJeu = v; }
        public bool getSensHoraire() { return varSensHoraire; }
        public void setSensHoraire(bool v) { varSensHoraire = v; }
        public bool getMelangePaquet() { return varMelangePaquet; }
        public void setMelangePaquet(bool v) { varMelangePaquet = v; }
        public int getNiveauJeuOrdiPrend() { return varNiveauJeuOrdiPrend; }
        public void setNiveauJeuOrdiPrend(int v) { varNiveauJeuOrdiPrend = v; }
        public bool getCoupeJeu() { return varCoupeJeu; }
        public void setCoupeJeu(bool v) { varCoupeJeu = v; }
        public bool getConseil() { return varConseil; }
        public void setConseil(bool v) { varConseil = v; }
        public bool getCarteAutorisees() { return varCarteAutorisees; }
        public void setCarteAutorisees(bool v) { varCarteAutorisees = v; }
        public bool getArrondirPoints() { return varArrondirPoints; }
        public void setArrondirPoints(bool v) { varArrondirPoints = v; }
    }
}
