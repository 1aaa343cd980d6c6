using System.Diagnostics;
using System.IO;

namespace ZalveRex.SSCXL.Panel.Classes
{
    /// <summary>
    /// Shows a text in Notepad: the text is written to a temporary file named after the title, which
    /// Notepad then opens.
    /// </summary>
    public static class NotepadHelper
    {
        public static void ShowMessage(string message, string title)
        {
            string file = Path.Combine(Path.GetTempPath(), title + ".txt");
            File.WriteAllText(file, message);
            Process.Start("notepad", "\"" + file + "\"");
        }
    }
}
