using System;
using Evveto.Update.Notifier;

/// <summary>
/// Stands in for the host program (a COM client): calls UpdateNotification.Execute with
/// &lt;release file&gt; &lt;installed version&gt; [&lt;upgrade protection expiry, yyyy-MM-dd&gt;] [trace].
/// </summary>
static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        bool protection = args.Length > 2 && args[2] != "trace";
        DateTime expire = protection ? DateTime.ParseExact(args[2], "yyyy-MM-dd", null) : DateTime.MinValue;
        new UpdateNotification().Execute(args[0], protection, expire, args[1], Array.IndexOf(args, "trace") > 1);
    }
}
