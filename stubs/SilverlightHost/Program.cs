// Stand-in for the browser's Silverlight plug-in: prints the page, then reads the user's actions
// from standard input, one a line, and prints the lines of the page that each action changed.
using System;
using System.Collections.Generic;

class Program
{
    static int Main()
    {
        try
        {
            PlugIn plugIn = new PlugIn();
            List<string> page = plugIn.Page();
            page.ForEach(Console.WriteLine);
            string action;
            while ((action = Console.ReadLine()) != null)
            {
                if (!plugIn.Act(action)) Console.WriteLine("No button or combo box answers: " + action);
                List<string> now = plugIn.Page();
                for (int i = 0; i < now.Count; i++)
                {
                    if (now[i] != page[i]) Console.WriteLine(now[i]);
                }
                page = now;
            }
            plugIn.Exit();
            return 0;
        }
        catch (Exception e)
        {
            Console.Error.WriteLine(e);
            return 1;
        }
    }
}
