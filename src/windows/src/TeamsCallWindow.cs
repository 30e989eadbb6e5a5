/*
 * Reports the state of a Teams call as one line on standard output. It prints the identity
 * "pid:handle" of a visible top-level window that contains a hang-up control, or "prejoin" if only
 * a join control was seen. Otherwise it prints "unknown" if any window could not be inspected
 * reliably, and "absent" if not. Probe collects the Teams process IDs, walks the top-level windows
 * and searches each one through UI Automation, while Main passes in an optional identity reported
 * earlier.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Automation;

static class TeamsCallWindow
{
    delegate bool WindowCallback(IntPtr window, IntPtr data);
    [System.Runtime.InteropServices.DllImport("user32.dll")]
    static extern bool EnumWindows(WindowCallback callback, IntPtr data);
    [System.Runtime.InteropServices.DllImport("user32.dll")]
    static extern uint GetWindowThreadProcessId(IntPtr window, out int processId);
    [System.Runtime.InteropServices.DllImport("user32.dll")]
    static extern bool IsWindowVisible(IntPtr window);
    [System.Runtime.InteropServices.DllImport("user32.dll")]
    static extern IntPtr SendMessageTimeout(IntPtr window, uint message, IntPtr wParam, IntPtr lParam, uint flags, uint timeout, out IntPtr result);

    static string Probe(string previousWindow)
    {
        // A set is used so that a process matched under more than one name counts once; each
        // Process is disposed after its ID is taken.
        var owners = new HashSet<int>();
        foreach (var name in new[] { "ms-teams", "msteams", "Teams" })
            foreach (var process in Process.GetProcessesByName(name))
                using (process) owners.Add(process.Id);
        if (owners.Count == 0) return "absent";
        var leave = new OrCondition(
            new PropertyCondition(AutomationElement.AutomationIdProperty, "hangup-button"),
            new PropertyCondition(AutomationElement.AutomationIdProperty, "hangup-btn"));
        var join = new OrCondition(
            new PropertyCondition(AutomationElement.AutomationIdProperty, "prejoin-join-button"),
            new PropertyCondition(AutomationElement.AutomationIdProperty, "rejoin-button"));
        string found = null;
        var uncertain = false; var prejoin = false;
        // Returning false from the callback stops enumeration and makes EnumWindows return false,
        // so found is checked before enumerated.
        var enumerated = EnumWindows((window, ignored) =>
        {
            int owner;
            GetWindowThreadProcessId(window, out owner);
            if (!owners.Contains(owner)) return true;
            // For process 1234 and handle 0x1A2B, the identity is "1234:6699".
            var identity = owner + ":" + window.ToInt64();
            if (!IsWindowVisible(window)) return true;
            try
            {
                IntPtr result;
                // A zero return means the window did not answer within 200 ms, so its contents
                // count as unknown rather than empty.
                if (SendMessageTimeout(window, 0x003D, IntPtr.Zero, new IntPtr(-4), 0x2, 200, out result) == IntPtr.Zero) { uncertain = true; return true; }
                var automation = AutomationElement.FromHandle(window);
                if (automation.FindFirst(TreeScope.Descendants, leave) != null) { found = identity; return false; }
                if (automation.FindFirst(TreeScope.Descendants, join) != null) prejoin = true;
                else if (identity == previousWindow)
                    // The previous identity was the newly attached host. Silence is uncertainty.
                    uncertain = true;
            }
            catch (ElementNotAvailableException) { uncertain = true; }
            catch (System.Runtime.InteropServices.COMException) { uncertain = true; }
            return true;
        }, IntPtr.Zero);
        if (found != null) return found;
        // A late match remains authoritative; an early end plus silence is not.
        if (uncertain || !enumerated) return "unknown";
        return prejoin ? "prejoin" : "absent";
    }

    [MTAThread] static int Main(string[] args)
    {
        // Any argument count other than one means there is no previous identity; exit code 1
        // reports an exception from Probe or from the write.
        try { Console.WriteLine(Probe(args.Length == 1 ? args[0] : null)); return 0; }
        catch (Exception) { return 1; }
    }
}
