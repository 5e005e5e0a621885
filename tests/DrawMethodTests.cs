/*
 * Runs the Y_BQ_N draw method as the host does and checks only the objects it adds to the shared
 * in-memory drawing. xUnit builds a new instance for each test, so the snapshot and the
 * dictionaries s and d start fresh each time, and a test may change them freely.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mrx.Plugin;
using Xunit;

public class DrawMethodTests
{
    // The drawing is shared, so each test looks only at the objects that it adds.
    readonly HashSet<ulong> before = new HashSet<ulong>(CCreateObject.Drawing.Keys);

    readonly Dictionary<string, string> s = new Dictionary<string, string> { ["color"] = "#102030", ["name"] = "wall" };

    readonly Dictionary<string, double> d = new Dictionary<string, double>
    {
        ["BQW1"] = 1, ["BQW2"] = 2, ["BQW3"] = 0.5, ["BQH1"] = 5, ["BQH2"] = 1, ["BQH3"] = 1, ["BQH4"] = 0.5,
        ["BQH5"] = 1, ["BQL"] = 4, ["NTL"] = 1, ["NTW1"] = 1, ["NTW2"] = 1, ["TXCH"] = 1, ["TXCW"] = 0.5,
        ["W"] = 2, ["P"] = 0, ["a"] = 90, ["北偏角"] = Math.PI / 2, ["x"] = 10, ["y"] = 20, ["z"] = 30,
    };

    // Calls the action registered under "Y_BQ_N", as the host does.
    void Draw()
    {
        MainFormWithIterface.IDrawMethod method = new DrawMethod_Y_BQ_N.DrawMethod_Y_BQ_N();
        var (keys, action) = method.DrawMethod();
        Assert.Equal(new[] { "Y_BQ_N" }, keys);
        action(s, d, new List<ulong>());
    }

    /// <summary>
    /// Each coordinate is compared with an absolute tolerance of 1e-9, because the rotation leaves
    /// rounding error.
    /// </summary>
    static void AssertAt(double x, double y, double z, Point p)
    {
        Assert.Equal(x, p.X, 1e-9);
        Assert.Equal(y, p.Y, 1e-9);
        Assert.Equal(z, p.Z, 1e-9);
    }

    List<DrawingObject> Added() => CCreateObject.Drawing.Where(o => !before.Contains(o.Key)).Select(o => o.Value).ToList();

    [Fact]
    public void DrawsOneRotatedMovedColouredSolidWithItsParameters()
    {
        Draw();
        var solid = Assert.Single(Added());
        // Point A of profile A: (BQW1 + BQW2, 0, BQH1 + BQH5) = (3, 0, 6), turned 90° to (0, 3, 6),
        // then moved by (10, 20, 30).
        AssertAt(10, 23, 36, solid.Rings[0][0]);
        // The XData must hold every string parameter and every number as double.ToString() formats
        // it, and nothing else.
        var xdata = s.Concat(d.Select(e => new KeyValuePair<string, string>(e.Key, e.Value.ToString())));
        Assert.Equal(xdata.OrderBy(e => e.Key), solid.XData.OrderBy(e => e.Key));
        // "#102030" read as three hex pairs gives (16, 32, 48).
        Assert.Equal((0x10, 0x20, 0x30), solid.Color);
    }

    [Fact]
    public void ProfileBIsProfileAShifted()
    {
        d["P"] = 5;
        d["a"] = 60;
        d["北偏角"] = Math.PI / 6;
        d["x"] = d["y"] = d["z"] = 0;
        Draw();
        var rings = Assert.Single(Added()).Rings;
        // With a = 60 (π/3 here) and BQL = 4, the shift is 4 / tan 60° ≈ 2.309.
        var dx = d["BQL"] / Math.Tan(Math.PI / 3);
        Assert.Equal(8, rings[1].Length);
        // Each of the 8 points of ring 1 must be ring 0's point moved dx in X and placed at Y =
        // BQL, with Z unchanged.
        for (var i = 0; i < 8; i++) AssertAt(rings[0][i].X + dx, d["BQL"], rings[0][i].Z, rings[1][i]);
    }

    [Fact]
    public void MissingNumberDrawsNothing()
    {
        d.Remove("TXCW");
        // Without TXCW the action must throw before it adds anything to the drawing.
        Assert.Throws<KeyNotFoundException>(Draw);
        Assert.Empty(Added());
    }

    [Fact]
    public void UnparseableColorLeavesTheSolidUncoloured()
    {
        s["color"] = "nonsense";
        // A bad colour still throws, but only after the solid is added, so the solid is left
        // uncoloured.
        Assert.ThrowsAny<Exception>(Draw);
        Assert.Null(Assert.Single(Added()).Color);
    }
}
