/*
 * Runs a delegate on the control's UI thread. From another thread it goes through Control.Invoke,
 * which blocks until the delegate finishes; otherwise it calls the delegate directly.
 */
using System;
using System.Windows.Forms;

namespace VallaLor.Tools
{
    public static class ControlExtentions
    {
        public static void InvokeIfNeeded(this Control control, Action doit)
        {
            if (control.InvokeRequired)
                control.Invoke(doit);
            else
                doit();
        }

        public static void InvokeIfNeeded<T>(this Control control, Action<T> doit, T arg)
        {
            if (control.InvokeRequired)
                control.Invoke(doit, arg);
            else
                doit(arg);
        }
    }
}
