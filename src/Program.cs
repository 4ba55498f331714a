using System;
using System.Windows.Forms;

namespace ScaleUpConverter
{
    static class Program
    {
        /// <summary>
        /// Opens the main window.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.Run(new ConverterForm());
        }
    }
}
