/*
 * Starts the Windows Forms application. Main sets visual styles and text rendering before any form
 * exists, then runs the form that CreateForm builds from the command-line arguments.
 */
using System;
using System.Windows.Forms;

namespace GeoView
{
    public static class Program
    {
        /// <summary>
        /// GeoView [background.tif|.dxf [foreground.dxf|.cdt]]: shows the files named, else the form's defaults.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(CreateForm(args));
        }

        public static Form1 CreateForm(string[] args)
        {
            // Arguments after the second are ignored. No arguments at all gives the parameterless
            // constructor.
            if (args.Length >= 2)
            {
                return new Form1(args[0], args[1]);
            }
            if (args.Length == 1)
            {
                return new Form1(args[0]);
            }
            return new Form1();
        }
    }
}
