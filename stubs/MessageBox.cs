// Stand-in for the Extended WPF Toolkit's Microsoft.Windows.Controls.MessageBox, which no
// registry here serves: it hands on to WPF's own System.Windows.MessageBox.
using System.Windows;

namespace Microsoft.Windows.Controls
{
    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return System.Windows.MessageBox.Show(messageText, caption, button, icon);
        }
    }
}
