// Stand-in for the Silverlight 4 runtime (a host program that is not rebuilt here): the
// application, element and control types, with only the members that the project calls.
using System;

namespace System.Windows
{
    public enum MessageBoxResult { None = 0, OK = 1 }

    public static class MessageBox
    {
        /// <summary>The host's dialog: the text goes to standard output and the answer is OK.</summary>
        public static MessageBoxResult Show(string messageBoxText)
        {
            Console.WriteLine(messageBoxText);
            return MessageBoxResult.OK;
        }
    }
}
