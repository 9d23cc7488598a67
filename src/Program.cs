/*
 * Starts the app: an optional first argument sets the suggested save folder, with slashes turned
 * into backslashes, then the extraction form runs.
 */
using System;
using System.Windows.Forms;

namespace APIs
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        
        [STAThread]
        static void Main(string[] args)
        {
            if (args.Length > 0)
                {
                // The save dialog reads this static field as its initial folder; with no argument
                // it stays null.
                EcranArbre.chemin = args[0].Replace("/", "\\");
                }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            EcranArbre EcranPrincipal = new EcranArbre();
            Application.Run(EcranPrincipal);
 
        }

    }
}
