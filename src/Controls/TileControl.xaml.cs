/*
 * A selectable tile whose check box backs IsTileSelected and raises TileChecked or TileUnChecked.
 * Its image is read from application resources by the key in TileImage once the control is loaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace GrapeCity.Installers.WijmoInstaller.Controls
{
    /// <summary>
    /// Interaction logic for TileControl.xaml
    /// </summary>
    public partial class TileControl : UserControl
    {
        public bool IsTileSelected
        {
            get
            {
                // IsChecked is a nullable bool, so .Value throws if the box is ever in the
                // indeterminate null state.
                return cbSelect.IsChecked.Value;
            }
            set
            {
                cbSelect.IsChecked = value;
            }
        }
        public string TileImage { get; set; }

        /// <summary>
        /// The empty default delegates let the handlers below raise these events without a null
        /// check.
        /// </summary>
        public event EventHandler TileChecked = delegate { };
        public event EventHandler TileUnChecked = delegate { };


        public TileControl()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(TileControl_Loaded);
        }

        void TileControl_Loaded(object sender, RoutedEventArgs e)
        {
            // TileImage must be set before Loaded fires; a missing key or an entry that is not a
            // BitmapImage makes the as cast yield null, leaving no image.
            imgTileImage.Source = Application.Current.Resources[TileImage] as BitmapImage;
        }

        private void cbSelect_Click(object sender, RoutedEventArgs e)
        {
        }

        private void cbSelect_Checked(object sender, RoutedEventArgs e)
        {
            TileChecked(sender, null);
        }

        private void cbSelect_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unlike TileChecked, this event passes null as sender, so handlers cannot rely on it.
            TileUnChecked(null, null);
        }

        private void PrdButton_Click(object sender, RoutedEventArgs e)
        {

        }


    }
}
