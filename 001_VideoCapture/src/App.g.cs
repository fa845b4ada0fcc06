// Stand-in for the code that the Silverlight build generates from App.xaml.
using System;
using System.Windows;

namespace VideoCapture
{
    public partial class App : Application
    {
        public void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/VideoCapture;component/App.xaml", UriKind.Relative));
        }
    }
}
