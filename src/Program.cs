using System;
using System.Windows.Forms;

namespace DaldaDor
{
    static class Program
    {
        /// <summary>
        /// Runs the main window; the arguments name the console program that prints the counter.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.Run(new MainForm(args));
        }
    }
}
