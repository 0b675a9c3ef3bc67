// Does the host's part and no more: hands the plug-in a session, asks it for its window, moves it to
// an employee and, once the window is closed, asks it to check for changes.
// Usage: Host.exe CONNECTIONSTRING EMPLOYEENO
using CTimEmployeeCategoryLib;
using System;
using System.Dynamic;
using System.Windows;

namespace Host
{
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            // Created first, so that the plug-in's window belongs to it.
            var application = new Application();
            dynamic session = new ExpandoObject();
            session.ConnectionString = args[0];

            var plugin = new GenerateWindow();
            plugin.us = session;
            if (plugin.ActivateForDx() == IntPtr.Zero)
                return;
            plugin.SetCurrent(int.Parse(args[1]));

            application.Run();
            plugin.CheckSave();
        }
    }
}
