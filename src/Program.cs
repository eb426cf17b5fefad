/*
 * Starts the forms application with a SignForm, which gets the first command-line argument as the
 * file path, or null without one.
 */
using System;
using System.Windows.Forms;

namespace ElneVex
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new SignForm(args.Length > 0 ? args[0] : null));
        }
    }
}
