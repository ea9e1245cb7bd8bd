/*
 * Shows the product name, validity date and serial key passed to the constructor. The copy button
 * raises SerialCopied with the serial in a SerialArgs, and writing to the clipboard is left to the
 * subscriber.
 */
using GrapeCity.Installers.WijmoInstaller.Containers;
using System;
using System.Windows;
using System.Windows.Controls;

namespace GrapeCity.Installers.WijmoInstaller.Controls
{    
    public partial class SerialKeyInfo : UserControl
    {
        /// <summary>
        /// Invokes when serial is copied to the clipboard.
        /// </summary>
        public event SerialCopiedEventHandler SerialCopied;

        public SerialKeyInfo(string productName, string validTill, string serialKey)
        {
            InitializeComponent();
            txtBlockProductName.Text = productName;
            txtBlockValidDate.Text = validTill;
            txtBlockSerialKey.Text = serialKey;            
        }               

        private void copyBtn_Click(object sender, RoutedEventArgs e)
        {
            // Trim drops surrounding whitespace from the displayed text, so " ABC " is sent as
            // "ABC".
            OnSerialCopied(new SerialArgs {Serial = txtBlockSerialKey.Text.Trim()});
        }

        #region delegate

        public delegate void SerialCopiedEventHandler(object sender, EventArgs e);

        #endregion delegate

        #region eventinvoker

        /// <summary>
        /// Handlers receive the SerialArgs typed as EventArgs and must cast it to read Serial.
        /// </summary>
        protected virtual void OnSerialCopied(EventArgs e)
        {
            if (SerialCopied != null)
            {
                SerialCopied(this, e);
            }
        } 

        #endregion eventinvoker
    }
}
