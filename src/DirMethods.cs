namespace ProjectMap
{
    using System.Windows;
    using Microsoft.Win32;

    public class DirMethods
    {
        // Asks where to save; the chosen path, or null when the user cancels
        public string getSaveLoc(Window owner, string filter, string defaultName)
        {
            SaveFileDialog dlg = new SaveFileDialog { Filter = filter, FileName = defaultName };
            return dlg.ShowDialog(owner) == true ? dlg.FileName : null;
        }
    }
}
