// Stand-in for the code that the Silverlight build generates from MainPage.xaml.
using System;
using System.Windows;
using System.Windows.Controls;
using Alleza.Silverlight.VideoCapture;

namespace VideoCapture
{
    public partial class MainPage : UserControl
    {
        internal VideoCaptureControl videoCaptureControl1;
        internal ComboBox comboBox1;
        internal ComboBox comboBox2;

        public void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/VideoCapture;component/MainPage.xaml", UriKind.Relative));
            this.videoCaptureControl1 = ((VideoCaptureControl)(this.FindName("videoCaptureControl1")));
            this.comboBox1 = ((ComboBox)(this.FindName("comboBox1")));
            this.comboBox2 = ((ComboBox)(this.FindName("comboBox2")));
        }
    }
}
