/*
 * Modal notice shown when another copy of the program is already running; its only button closes
 * it and hands control back to the caller.
 */
using System.Windows.Controls;

namespace GrapeCity.Installers.WijmoInstaller
{
    /// <summary>
    /// Interaction logic for AnotherInstanceWindow.xaml
    /// </summary>
    public partial class AnotherInstanceWindow : System.Windows.Window
    {
        public AnotherInstanceWindow()
        {
            InitializeComponent();
        }

        private void CloseBtn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Setting DialogResult closes the modal window and ends ShowDialog.
            this.DialogResult = true;
        }
    }
}
