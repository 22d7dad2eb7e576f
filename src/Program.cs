/*
 * Runs the Windows Forms message loop with frmMain as its main form.
 */
using System;
using System.Windows.Forms;

namespace ServerConfigurator {
    internal static class Program {
        [STAThread]
        private static void Main() {
            Application.Run( new frmMain() );
        }
    }
}
