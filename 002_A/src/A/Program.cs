/*
 * Starts the UI on an STA thread with visual styles and passes a new MainForm to
 * SingleInstance.RunSingleInstance.
 */
using System;
using System.Windows.Forms;

namespace A
{
  static class Program
  {
    [STAThread]
    static void Main()
    {
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
        SingleInstance.RunSingleInstance(new MainForm());
    }
  }
}
