// Plays the host program's part: registers each key of the draw method, calls the one given on
// the command line with the key=value lines of a parameter file, then prints the drawing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Mrx.Plugin;

static class Program
{
    static int Main(string[] args)
    {
        var actions = new Dictionary<string, Action<Dictionary<string, string>, Dictionary<string, double>, List<ulong>>>();
        MainFormWithIterface.IDrawMethod method = new DrawMethod_Y_BQ_N.DrawMethod_Y_BQ_N();
        var (keys, action) = method.DrawMethod();
        foreach (var key in keys) actions[key] = action;

        var s = new Dictionary<string, string>();
        var d = new Dictionary<string, double>();
        foreach (var kv in File.ReadAllLines(args[1]).Select(l => l.Split(new[] { '=' }, 2)).Where(kv => kv.Length == 2))
        {
            if (double.TryParse(kv[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var n)) d[kv[0]] = n;
            else s[kv[0]] = kv[1];
        }

        var rc = 0;
        try { actions[args[0]](s, d, new List<ulong>()); }
        catch (Exception e) { Console.WriteLine(e.Message); rc = 1; }

        foreach (var o in CCreateObject.Drawing)
        {
            Console.WriteLine($"object {o.Key}");
            foreach (var r in o.Value.Rings)
                Console.WriteLine("  ring " + string.Join(" ", r.Select(p => FormattableString.Invariant($"({p.X:0.###}, {p.Y:0.###}, {p.Z:0.###})"))));
            foreach (var x in o.Value.XData) Console.WriteLine($"  xdata {x.Key}={x.Value}");
            Console.WriteLine($"  color {o.Value.Color?.ToString() ?? "none"}");
        }
        return rc;
    }
}
