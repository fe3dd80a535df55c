// Stand-in for WPF's System.Windows.MessageBox, used only by the tests: WPF runs on Windows
// alone. Show opens no dialog; it keeps each text so that a test can read what was shown.
using System.Collections.Generic;

namespace System.Windows
{
    public static class MessageBox
    {
        public static List<string> Shown = new List<string>();

        public static void Show(string messageBoxText)
        {
            Shown.Add(messageBoxText);
        }
    }
}
