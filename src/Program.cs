using System;
using System.Windows.Forms;

namespace LanroRen
{
    public static class Program
    {
        /// <summary>
        /// The folder whose files the animation chooser lists; null when none was given.
        /// </summary>
        public static string AnimationsFolder { get; set; }

        [STAThread]
        public static void Main(string[] args)
        {
            AnimationsFolder = args.Length > 0 ? args[0] : null;
            Application.EnableVisualStyles();
            Application.Run(new hkMainForm());
        }
    }
}
