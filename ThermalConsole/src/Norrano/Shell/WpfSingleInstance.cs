// Stand-in for the maker's framework (Norrano.Shell): keeps one instance of a WPF program. The first start holds a
// named mutex and waits on a named event; a later start signals that event, so the running instance brings its window
// to the front, and exits.
using System;
using System.Reflection;
using System.Threading;
using System.Windows;

namespace Norrano.Shell
{
    public static class WpfSingleInstance
    {
        private static Mutex s_instanceMutex;
        private static EventWaitHandle s_wakeUpEvent;

        public static void Make()
        {
            Make(SingleInstanceModes.ForEveryUser);
        }

        public static void Make(SingleInstanceModes mode)
        {
            // ForEveryUser: one instance on the machine, whoever started it; otherwise one per session.
            string name = (mode == SingleInstanceModes.ForEveryUser ? @"Global\" : @"Local\") + Assembly.GetEntryAssembly().GetName().Name;
            bool bFirstInstance;

            s_instanceMutex = new Mutex(true, name + ".Instance", out bFirstInstance);
            s_wakeUpEvent = new EventWaitHandle(false, EventResetMode.AutoReset, name + ".WakeUp");
            if (!bFirstInstance)
            {
                s_wakeUpEvent.Set();
                Environment.Exit(0);
            }

            Thread waitThread = new Thread(WaitForLaterInstances) { IsBackground = true };
            waitThread.Start(Application.Current.Dispatcher);
        }

        private static void WaitForLaterInstances(object dispatcher)
        {
            while (s_wakeUpEvent.WaitOne())
            {
                ((System.Windows.Threading.Dispatcher)dispatcher).BeginInvoke(new Action(BringToFront));
            }
        }

        // The first shown window: the main window, or the one shown while it is hidden.
        private static void BringToFront()
        {
            foreach (Window window in Application.Current.Windows)
            {
                if (window.IsVisible)
                {
                    if (window.WindowState == WindowState.Minimized)
                    {
                        window.WindowState = WindowState.Normal;
                    }
                    window.Activate();
                    return;
                }
            }
        }
    }
}
