using System;
using System.Windows.Forms;

namespace WMbusConcentratorLocation
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Mono ends Application.Run on an exception in an event handler, where .NET Framework
            // offers to continue; showing the error and continuing keeps the sites in memory.
            Application.ThreadException += (sender, e) => MessageBox.Show(e.Exception.Message, "Error");
            Application.Run(new Form1());
        }
    }
}
