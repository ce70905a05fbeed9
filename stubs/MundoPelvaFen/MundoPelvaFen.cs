// A stand-in for Mundo PelvaFen, the program that Instalar installs, whose code is not part of this
// project: it only opens a window that shows the folder it runs from.
using System;
using System.Windows.Forms;

internal static class MundoPelvaFen {
    [STAThread] private static void Main() {
        Application.Run(new Form {Text = "Mundo PelvaFen", Controls = {new Label {Text = Environment.CurrentDirectory, Dock = DockStyle.Fill}}});
    }
}
