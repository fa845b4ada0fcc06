/*
 * Starts the Silverlight application with MainPage as its root visual and reports unhandled
 * exceptions to the hosting web page. The constructor attaches the startup, exit and
 * unhandled-exception handlers, then loads the XAML. With no debugger attached, an unhandled
 * exception is marked handled and later rethrown as a JavaScript Error in the browser.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace VideoCapture
{
    public partial class App : Application
    {

        public App()
        {
            // The handlers are attached in the constructor, so they are in place before the
            // Startup event is raised.
            this.Startup += this.Application_Startup;
            this.Exit += this.Application_Exit;
            this.UnhandledException += this.Application_UnhandledException;

            InitializeComponent();
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            this.RootVisual = new MainPage();
        }

        private void Application_Exit(object sender, EventArgs e)
        {

        }

        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // When a debugger is attached, Handled stays false and the exception is not sent to
            // the page.
            if (!System.Diagnostics.Debugger.IsAttached)
            {
                e.Handled = true;
                // The report is queued on the dispatcher, so it runs after this handler has
                // returned.
                Deployment.Current.Dispatcher.BeginInvoke(delegate { ReportErrorToDOM(e); });
            }
        }

        private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
        {
            try
            {
                string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                // The message goes inside a double-quoted JavaScript literal, so double quotes
                // become single quotes and CRLF becomes a literal backslash-n; for example, Bad
                // "x" becomes Bad 'x'.
                errorMsg = errorMsg.Replace('"', '\'').Replace("\r\n", @"\n");

                // The evaluated script throws in the browser; if building or running it fails, the
                // empty catch ignores that.
                System.Windows.Browser.HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight Application " + errorMsg + "\");");
            }
            catch (Exception)
            {
            }
        }
    }
}
