/*
 * Installs the application for the current Windows user by copying embedded resources into a
 * folder under local application data, then creating Start menu and desktop shortcuts and
 * launching the copied executable. Main asks for confirmation first, and any failure while
 * copying, creating shortcuts or launching is shown in a single error dialog. With the single
 * argument "--verificar", it only checks that every listed resource is embedded and non-empty,
 * exiting with code 1 otherwise and showing no dialog.
 */
using System;
using System.Reflection;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

internal static class Instalar {
    private static readonly string Folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Mundo PelvaFen", "Aplicacion");
    private static readonly string Executable = Path.Combine(Folder, "Mundo PelvaFen.exe");
    /// <summary>
    /// Each name is both the manifest resource name and the output file name. A name missing from
    /// the assembly gives a null stream, which --verificar reports as exit code 1.
    /// </summary>
    private static readonly string[] Files = {"Mundo PelvaFen.exe", "Microsoft.Web.WebView2.Core.dll", "Microsoft.Web.WebView2.WinForms.dll", "WebView2Loader.dll", "NOTICE.txt", "LICENSE.txt"};
    [STAThread] private static void Main(string[] args) {
        Assembly package = Assembly.GetExecutingAssembly();
        if (args.Length == 1 && args[0] == "--verificar") {
            foreach (string name in Files) {
                using (Stream source = package.GetManifestResourceStream(name)) if (source == null || source.Length == 0) Environment.Exit(1);
            }
            return;
        }
        if (MessageBox.Show("¿Querés instalar Mundo PelvaFen para tu usuario de Windows?", "Mundo PelvaFen", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK) return;
        try {
            Directory.CreateDirectory(Folder);
            foreach (string name in Files) {
                // File.Create overwrites existing files, so reinstalling replaces them. A running
                // copy keeps its executable locked, and the resulting error is the case the catch
                // message describes.
                using (Stream resource = package.GetManifestResourceStream(name)) using (FileStream target = File.Create(Path.Combine(Folder, name))) resource.CopyTo(target);
            }
            Shortcut(Environment.SpecialFolder.Programs);
            Shortcut(Environment.SpecialFolder.DesktopDirectory);
            var start = new ProcessStartInfo(Executable);
            start.WorkingDirectory = Folder;
            Process.Start(start);
        } catch (Exception error) {
            MessageBox.Show("No se pudo completar la instalación. Cerrá Mundo PelvaFen si está abierta y volvé a intentar.\n\n" + error.Message, "Mundo PelvaFen", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
    /// <summary>
    /// Builds the .lnk through late-bound COM calls on WScript.Shell. Save writes the link,
    /// replacing any existing one with the same name.
    /// </summary>
    private static void Shortcut(Environment.SpecialFolder folder) {
        string link = Path.Combine(Environment.GetFolderPath(folder), "Mundo PelvaFen.lnk");
        object shell = Activator.CreateInstance(Type.GetTypeFromProgID("WScript.Shell"));
        object item = shell.GetType().InvokeMember("CreateShortcut", BindingFlags.InvokeMethod, null, shell, new object[] {link});
        try {
            Type itemType = item.GetType();
            itemType.InvokeMember("TargetPath", BindingFlags.SetProperty, null, item, new object[] {Executable});
            itemType.InvokeMember("WorkingDirectory", BindingFlags.SetProperty, null, item, new object[] {Folder});
            itemType.InvokeMember("Save", BindingFlags.InvokeMethod, null, item, null);
        } finally {
            // This runs in finally so both COM objects are released even if setting a property or
            // saving throws.
            Marshal.FinalReleaseComObject(item);
            Marshal.FinalReleaseComObject(shell);
        }
    }
}
