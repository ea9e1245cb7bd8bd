/*
 * Exposes the password typed into the control's password box by copying it into the control's Tag
 * each time it changes.
 */
using System.Windows;
using System.Windows.Controls;

namespace GrapeCity.Installers.WijmoInstaller.Controls
{
    /// <summary>
    /// Interaction logic for RegPassWord.xaml
    /// </summary>
    public partial class RegPassWord : UserControl
    {
        public RegPassWord()
        {
            InitializeComponent();
        }

        private void RegPasswrdBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // The cast throws unless this handler is attached only to a PasswordBox.
            this.Tag = ((PasswordBox)sender).Password;
        }
    }
}
