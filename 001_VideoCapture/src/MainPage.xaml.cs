/*
 * Code-behind for the main page, which drives a video capture control from combo boxes and
 * buttons. When the layout root loads, the control's video and audio device names are added to two
 * combo boxes in index order, and the first entry of each is selected. Button handlers start and
 * stop capture, save a JPEG snapshot to a user-chosen file, clear the UseEffect flag, or call one
 * of the control's effect methods with fixed values. Several of these load the packaged Desert.jpg
 * into a new ImageBrush on every click. Device choice is read only when the start button is
 * clicked, and nothing here reads the audio selection.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.IO;

namespace VideoCapture
{
    public partial class MainPage : UserControl
    {
        public MainPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Starts the preview on the selected camera. At -1, when no camera was listed,
        /// SetVideoDevice is not called.
        /// </summary>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            if (comboBox1.SelectedIndex >= 0)
            {
                // Names were added at load in index order, so the selected index is the same
                // device index passed to GetVideoDeviceName.
                videoCaptureControl1.SetVideoDevice(comboBox1.SelectedIndex);
            }
            // Start runs whether or not SetVideoDevice was called just before.
            videoCaptureControl1.Start();
        }

        private void button2_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the other effect buttons, this call takes no arguments.
            videoCaptureControl1.InvertEffect();
        }

        private void button3_Click(object sender, RoutedEventArgs e)
        {
            // Only the UseEffect flag is changed here; no effect method is called.
            videoCaptureControl1.UseEffect = false;
        }

        private void button4_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog fd = new SaveFileDialog();
            // The filter shows only the .jpg pattern in the dialog.
            fd.Filter = "JPEG File(*.jpg)|*.jpg";
            // ShowDialog returns a nullable bool, so a cancelled dialog (false) skips the save.
            if (fd.ShowDialog() == true)
            {
                // This handler owns the stream and closes it as soon as Snapshot returns, so
                // Snapshot must finish writing before it returns.
                Stream s = fd.OpenFile();
                videoCaptureControl1.Snapshot(s);
                s.Close();
            }
        }

        private void button6_Click(object sender, RoutedEventArgs e)
        {
            Point center = new Point(0.5, 0.5);
            // The center (0.5, 0.5) is followed by three fixed numbers, in the order the method
            // declares.
            videoCaptureControl1.BandedSwirlEffect(center, 10.0, 0.5, 1.5);
        }

        private void button7_Click(object sender, RoutedEventArgs e)
        {
            videoCaptureControl1.BloomEffect(0.59, 0.45, 0.2, 0.13);
        }

        private void button8_Click(object sender, RoutedEventArgs e)
        {
            videoCaptureControl1.BrightnessEffect(0.25);
        }

        private void button9_Click(object sender, RoutedEventArgs e)
        {
            Color blue = Colors.Blue;
            // Colors.Blue is passed as the color argument, with 0.62 as the second value.
            videoCaptureControl1.ColorKeyAlphaEffect(blue, 0.62);
        }

        private void button10_Click(object sender, RoutedEventArgs e)
        {
            Color orange = Colors.Orange;
            Color green = Colors.Green;
            // Two colors, orange then green, come before the two numeric values.
            videoCaptureControl1.ColorToneEffect(orange, green, 0.3, 0.9);
        }

        private void button11_Click(object sender, RoutedEventArgs e)
        {
            videoCaptureControl1.ContrastEffect(0.21, 1.75);
        }

        private void button12_Click(object sender, RoutedEventArgs e)
        {
            // The second argument is 0.0, so only the first value is non-zero.
            videoCaptureControl1.DirectionalBlurEffect(50.03, 0.0);
        }

        private void button13_Click(object sender, RoutedEventArgs e)
        {
            videoCaptureControl1.EmbossedEffect(0.3, 0.005);
        }

        private void button14_Click(object sender, RoutedEventArgs e)
        {
            videoCaptureControl1.GloomEffect(0.95, 0.73, 1.0, 0.0);
        }

        private void button15_Click(object sender, RoutedEventArgs e)
        {
            // The size argument is 1000 by 1000, independent of the actual video size.
            Size size = new Size(1000.0, 1000.0);
            videoCaptureControl1.GrowablePoissonDiskEffect(size, 5.34);
        }

        private void button16_Click(object sender, RoutedEventArgs e)
        {
            Point center = new Point(0.5, 0.5);
            // Same center as the other point-based effects, with three fixed values after it.
            videoCaptureControl1.MagnifyEffect(center, 0.2, 2.0, 1.5);
        }

        private void button17_Click(object sender, RoutedEventArgs e)
        {
            Color color = Colors.Gray;
            // Colors.Gray is the only argument.
            videoCaptureControl1.MonochromeEffect(color);
        }

        private void button18_Click(object sender, RoutedEventArgs e)
        {
            Point center = new Point(0.5, 0.5);
            videoCaptureControl1.PinchEffect(center, 0.33, 1.18, 1.33);
        }

        private void button20_Click(object sender, RoutedEventArgs e)
        {
            Point center = new Point(0.5, 0.5);
            // The ripple call takes a center and four numbers; the fourth of them is 0.0.
            videoCaptureControl1.RippleEffect(center, 0.06, 70.0, 0.0, 1.5);
        }

        private void button21_Click(object sender, RoutedEventArgs e)
        {
            Size sharpsize = new Size(800.0, 600.0);
            // The size argument is fixed at 800 by 600.
            videoCaptureControl1.SharpenEffect(sharpsize, 1.0);
        }

        private void button22_Click(object sender, RoutedEventArgs e)
        {
            Point center = new Point(0.5, 0.5);
            videoCaptureControl1.SmoothMagnifyEffect(center, 0.19, 0.22, 2.0, 1.5);
        }

        private void button23_Click(object sender, RoutedEventArgs e)
        {
            Point center = new Point(0.5, 0.5);
            videoCaptureControl1.SwirlEffect(center, 9.24, 1.44);
        }

        private void button24_Click(object sender, RoutedEventArgs e)
        {
            Color black = Colors.Black;
            Point center = new Point(0.5, 0.5);
            // Black and the center (0.5, 0.5) come first, followed by six fixed numbers.
            videoCaptureControl1.ToneMappingEffect(center, black, 1.0, 0.50, 1.07, 1.0, 0.47, 0.81);
        }

        private void button25_Click(object sender, RoutedEventArgs e)
        {
            videoCaptureControl1.ToonShaderEffect(9.25);
        }

        private void button26_Click(object sender, RoutedEventArgs e)
        {
            Point center = new Point(0.5, 0.5);
            videoCaptureControl1.ZoomBlurEffect(center, 0.07);
        }

        private void button27_Click(object sender, RoutedEventArgs e)
        {
            ImageBrush oldImage = new ImageBrush();
            // The relative component URI names Desert.jpg as a resource inside the VideoCapture
            // assembly; a new BitmapImage and ImageBrush are created on each click.
            BitmapImage bitmapImage = new BitmapImage(new Uri("/VideoCapture;component/Desert.jpg", UriKind.Relative));
            oldImage.ImageSource = bitmapImage;
            Point centerPoint = new Point(0.5, 0.5);
            // The target point is the same as the center point.
            Point targetPoint = new Point(0.5, 0.5);
            videoCaptureControl1.OldMovieEffect(oldImage, centerPoint, targetPoint, 0.34, 0.24, 0.44);
        }

        private void button28_Click(object sender, RoutedEventArgs e)
        {
            ImageBrush brush = new ImageBrush();
            BitmapImage bitmapImage = new BitmapImage(new Uri("/VideoCapture;component/Desert.jpg", UriKind.Relative));
            brush.ImageSource = bitmapImage;
            // The same packaged image is used here, loaded into a separate brush.
            videoCaptureControl1.Transition_PixelateInEffect(brush, 36.33);
        }

        private void button29_Click(object sender, RoutedEventArgs e)
        {
            videoCaptureControl1.PaperFoldEffect(0.2);
        }

        private void button30_Click(object sender, RoutedEventArgs e)
        {
            Point dimensions = new Point(260.0, 434.0);
            // The dimensions are passed as a Point (260, 434), not as a Size like the other size
            // arguments.
            videoCaptureControl1.ParametricEdgeDetectionEffect(dimensions, 0.3, 1.76, 4.78, -0.27);
        }

        private void button31_Click(object sender, RoutedEventArgs e)
        {
            videoCaptureControl1.PivotEffect(0.3, 0.3);
        }

        private void button32_Click(object sender, RoutedEventArgs e)
        {
            videoCaptureControl1.SketchPencilStrokeEffect(0.01);
        }

        private void button33_Click(object sender, RoutedEventArgs e)
        {
            // The single argument is 0.0.
            videoCaptureControl1.SketchGraniteEffect(0.0);
        }

        private void button34_Click(object sender, RoutedEventArgs e)
        {
            videoCaptureControl1.SplinterEffect(0.62, 0.55, 0.57);
        }

        private void button35_Click(object sender, RoutedEventArgs e)
        {
            // The last two arguments are 0.0.
            videoCaptureControl1.TilerEffect(4.25, 2.24, 0.0, 0.0);
        }

        private void button36_Click(object sender, RoutedEventArgs e)
        {
            Point dim = new Point(512.0, 512.0);
            // The dimensions are passed as a Point of 512 by 512.
            videoCaptureControl1.TransparentAlternatingPixelsMultipliedEffect(dim);
        }

        private void button37_Click(object sender, RoutedEventArgs e)
        {
            videoCaptureControl1.WaveWarperEffect(440.71, 256.00);
        }

        private void button38_Click(object sender, RoutedEventArgs e)
        {
            Color color = Colors.Green;
            // Green comes first, then three numbers.
            videoCaptureControl1.GlassTilesEffect(color, 5.0, 2.90, 1.0);
        }

        private void button39_Click(object sender, RoutedEventArgs e)
        {
            videoCaptureControl1.FrostyOutlineEffect(474.0, 400.0);
        }

        private void button40_Click(object sender, RoutedEventArgs e)
        {
            ImageBrush textureImage = new ImageBrush();
            BitmapImage bitmapImage = new BitmapImage(new Uri("/VideoCapture;component/Desert.jpg", UriKind.Relative));
            textureImage.ImageSource = bitmapImage;
            // A fresh texture brush from Desert.jpg is passed with five numeric values.
            videoCaptureControl1.ApplyTextureMapEffect(textureImage, 2.27, 4.39, 0.39, 0.46, 1.0);
        }

        private void button41_Click(object sender, RoutedEventArgs e)
        {
            videoCaptureControl1.BandsEffect(65.0, 0.13);
        }

        private void button42_Click(object sender, RoutedEventArgs e)
        {
            ImageBrush transitionImage = new ImageBrush();
            BitmapImage bitmapImage = new BitmapImage(new Uri("/VideoCapture;component/Desert.jpg", UriKind.Relative));
            transitionImage.ImageSource = bitmapImage;
            // The brush is built from Desert.jpg in the same way as the other image-based effects.
            videoCaptureControl1.TransitionWaveEffect(transitionImage, 62.91);
        }

        private void button43_Click(object sender, RoutedEventArgs e)
        {
            ImageBrush img = new ImageBrush();
            BitmapImage bitmapImage = new BitmapImage(new Uri("/VideoCapture;component/Desert.jpg", UriKind.Relative));
            img.ImageSource = bitmapImage;
            // Each click loads another copy of the image; 48.0 is passed as the only number.
            videoCaptureControl1.ImageMixingEffect(img, 48.0);
        }

        private void button5_Click(object sender, RoutedEventArgs e)
        {
            videoCaptureControl1.Stop();
        }

        private void LayoutRoot_Loaded(object sender, RoutedEventArgs e)
        {
            int count1 = videoCaptureControl1.GetVideoDeviceCount();
            // With a count of zero the loop adds nothing, and SelectedIndex keeps its default.
            for (int i = 0; i < count1; i++)
            {
                comboBox1.Items.Add(videoCaptureControl1.GetVideoDeviceName(i));
            }
            if (comboBox1.Items.Count > 0)
            {
                // Setting SelectedIndex raises SelectionChanged, which reaches the empty handler
                // below.
                comboBox1.SelectedIndex = 0;
            }

            int count2 = videoCaptureControl1.GetAudioDeviceCount();
            for (int i = 0; i < count2; i++)
            {
                // The audio names are listed with the same index-order pattern as the video names.
                comboBox2.Items.Add(videoCaptureControl1.GetAudioDeviceName(i));
            }
            if (comboBox2.Items.Count > 0)
            {
                comboBox2.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Empty, so changing the selection has no effect until the start button reads
        /// SelectedIndex.
        /// </summary>
        private void comboBox1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// Empty; the audio selection is not passed to the capture control anywhere in this page.
        /// </summary>
        private void comboBox2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
    }
}
