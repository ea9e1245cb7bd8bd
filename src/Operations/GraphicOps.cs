using System;
using System.Windows;

namespace GrapeCity.Installers.WijmoInstaller.Operations
{
    using System.Windows.Media.Animation;
    /// <summary>
    /// Static helpers that animate the setup window's size and then re-center it on the work area.
    /// </summary>
    internal static class GraphicOps
    {
        /// <summary>
        /// Resizing the main window if the window has to be displayed in the center
        /// </summary>
        /// <param name="newHeight"></param>
        /// <param name="newWidth"></param>
        internal static void AnimateSize(double newHeight, double newWidth)
        {
            int speedFactor = 100;

            int h = (int)Application.Current.MainWindow.Height;
            int w = (int)Application.Current.MainWindow.Width;
            DoubleAnimation animationWidth = new DoubleAnimation(w, newWidth, new Duration(new TimeSpan(0, 0, 0, 0, speedFactor)));
            DoubleAnimation animationHeight = new DoubleAnimation(h, newHeight, new Duration(new TimeSpan(0, 0, 0, 0, speedFactor)));
            // Width animates first and height only starts once width completes, so one resize
            // takes about two times speedFactor milliseconds.
            ChangeWidth(animationWidth, animationHeight, speedFactor);
        }

        /// <summary>
        /// Changes the width of the window
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="speedFactor"></param>
        private static void ChangeWidth(DoubleAnimation width, DoubleAnimation height, int speedFactor)
        {
            Storyboard sb = new Storyboard { Duration = new Duration(new TimeSpan(0, 0, 0, 0, speedFactor)) };
            Storyboard.SetTarget(width, Application.Current.MainWindow);
            Storyboard.SetTargetProperty(width, new PropertyPath(FrameworkElement.WidthProperty));
            sb.Children.Add(width);
            // The height animation is passed through the closure so it starts only after the width
            // storyboard finishes.
            sb.Completed += (sender, e) => WidthStoryBoard_Completed(sender, e, height, speedFactor);
            sb.Begin();
        }

        /// <summary>
        /// Changes the height of the window
        /// </summary>
        /// <param name="height"></param>
        /// <param name="speedFactor"></param>
        private static void ChangeHeight(DoubleAnimation height, int speedFactor)
        {
            Storyboard sb = new Storyboard { Duration = new Duration(new TimeSpan(0, 0, 0, 0, speedFactor)) };
            Storyboard.SetTarget(height, Application.Current.MainWindow);
            Storyboard.SetTargetProperty(height, new PropertyPath(FrameworkElement.HeightProperty));
            sb.Children.Add(height);
            sb.Completed += (sender, e) => HeightStoryBoard_Completed(sender, e);
            sb.Begin();
        }

        /// <summary>
        /// Triggered when the width animation is completed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="height"></param>
        /// <param name="speedFactor"></param>
        private static void WidthStoryBoard_Completed(Object sender, EventArgs e, DoubleAnimation height, int speedFactor)
        {
            ChangeHeight(height, speedFactor);
        }

        /// <summary>
        /// Triggered when the height animation is completed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void HeightStoryBoard_Completed(object sender, EventArgs e)
        {
            //Resetting Window position as it gets messed up after animation
            double windowWidth = Application.Current.MainWindow.Width;
            double windowHeight = Application.Current.MainWindow.Height;
            // Centers within the work area, not the full screen, so the taskbar is excluded. For
            // example, a work area 1920 wide with a 600 wide window gives Left = 660 plus the work
            // area's Left.
            Application.Current.MainWindow.Left = (SystemParameters.WorkArea.Width - windowWidth) / 2 + SystemParameters.WorkArea.Left;
            Application.Current.MainWindow.Top = (SystemParameters.WorkArea.Height - windowHeight) / 2 + SystemParameters.WorkArea.Top;
        }
    }
}
