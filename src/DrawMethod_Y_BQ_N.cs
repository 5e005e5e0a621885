/*
 * Registers a drawing action under the name Y_BQ_N that builds one 3D solid from the dimensions in
 * d. It lofts two closed eight-point sections into one solid and two rectangles into another,
 * unions them and deletes the profile polylines. It then applies the Z transform with angle BXA,
 * moves the result from the origin to (x, y, z), attaches every entry of both dictionaries as
 * extended data and colours the result.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Mrx.Plugin;
using System.Web.UI.WebControls;
using Point = Mrx.Plugin.Point;

namespace DrawMethod_Y_BQ_N
{
    public class DrawMethod_Y_BQ_N : MainFormWithIterface.IDrawMethod
    {
        /// <summary>
        /// Every key read below must exist in d, and s must hold color; otherwise the indexer
        /// throws KeyNotFoundException.
        /// </summary>
        public (string[], Action<Dictionary<string, string>, Dictionary<string, double>, List<ulong>>) DrawMethod() => (
                new[] { "Y_BQ_N" },
                (s, d, tempIds) =>
                {
                    var BQW1 = d["BQW1"];
                    var BQW2 = d["BQW2"];
                    var BQW3 = d["BQW3"];
                    var BQH1 = d["BQH1"];
                    var BQH2 = d["BQH2"];
                    var BQH3 = d["BQH3"];
                    var BQH4 = d["BQH4"];
                    var BQH5 = d["BQH5"];
                    var BQL = d["BQL"];
                    var NTL = d["NTL"];
                    var NTW1 = d["NTW1"];
                    var NTW2 = d["NTW2"];
                    var TXCH = d["TXCH"];
                    var TXCW = d["TXCW"];
                    // P and a arrive in degrees. 北偏角 is added later without conversion, so it must
                    // already be in radians.
                    var Phi = d["P"] * Math.PI / 180;
                    var Length = d["W"];
                    var OverLong = 4;
                    var Skew = d["a"] * Math.PI / 180;
                    // Dividing by sin(Skew) turns a width square to the skew line into a length
                    // along x. With a = 60° and BQW1 = 2, L1 ≈ 2.309. An a of 0 or 180 makes the
                    // sine zero and these lengths infinite.
                    var L1 = BQW1 / Math.Sin(Skew);
                    var L2 = BQW2 / Math.Sin(Skew);
                    var L3 = BQW3 / Math.Sin(Skew);
                    var l1 = NTW1 / Math.Sin(Skew);
                    var l2 = NTW2 / Math.Sin(Skew);

                    var B1 = (BQW1 + BQW2) / Math.Sin(Skew);
                    // Moving BQL along y shifts a section by BQL·cot(Skew) in x. For a = 60° and
                    // BQL = 10 that adds about 5.77; at a = 90° it adds nothing.
                    var B2 = B1 + BQL * Math.Tan(Math.PI / 2 - Skew);
                    var b1 = l1 + BQL * Math.Tan(Math.PI / 2 - Skew);
                    var b4 = l1 + (BQL + NTL) * Math.Tan(Math.PI / 2 - Skew);
                    var h1 = BQH3 + BQH4;
                    var LL1 = (TXCW) / Math.Sin(Skew) + OverLong;
                    // LL2 − OverLong equals Length/sin(Skew), the x where the sloped z offsets
                    // below are zero. LL3 and LL5 shift that reference by the same cot(Skew)
                    // amounts as B2 and b4.
                    var LL2 = OverLong + Length / Math.Sin(Skew);
                    var LL3 = LL2 + BQL * Math.Tan(Math.PI / 2 - Skew);
                    var LL5 = LL2 + (BQL + NTL) * Math.Tan(Math.PI / 2 - Skew);

                    var x = d["x"];
                    var y = d["y"];
                    var z = d["z"];
                    var BXA = d["北偏角"] + Skew - Math.PI / 2;


                    // Each z is a height divided by cos(Phi) minus (x − (LL2 −
                    // OverLong))·tan(Phi). The outline therefore follows a cross slope of angle P,
                    // and at P = 0 the heights apply unchanged.
                    var pts1 = new[]
                    {
                new Point(B1,0,(BQH1+BQH5)/Math.Cos(Phi)-((B1-LL2+OverLong)*(Math.Tan(Phi)))),//A
                new Point(B1,0,-(B1-LL2+OverLong)*(Math.Tan(Phi))),//B
                new Point(-L2+B1,0,(LL2-OverLong-B1+L2)*(Math.Tan(Phi))),//C
                new Point(-L2+B1,0,(BQH1-TXCH)/Math.Cos(Phi)+(LL2-OverLong-B1+L2)*(Math.Tan(Phi))),//G
                new Point(-L2+B1-OverLong+LL1,0,(BQH1-TXCH)/Math.Cos(Phi)+(LL2-B1+L2-LL1)*(Math.Tan(Phi))),//H
                new Point(-L2+B1-OverLong+LL1,0,(BQH1)/Math.Cos(Phi)+(LL2-B1+L2-LL1)*(Math.Tan(Phi))),//I
                new Point(-L3+B1,0,(BQH1)/Math.Cos(Phi)-(B1-LL2+OverLong-L3)*(Math.Tan(Phi))),//J
                new Point(-L3+B1,0,(BQH1+BQH5)/Math.Cos(Phi)-(B1-LL2+OverLong-L3)*(Math.Tan(Phi))),//K
                    };
                    var A = CCreateObject.CreatePline(ref pts1[0], pts1.Length, true);

                    // B2 − LL3 equals B1 − LL2, so each point here keeps the z of its partner in
                    // pts1 and only shifts in x. The loft is a sheared prism of constant section.
                    var pts2 = new[]
                    {
                new Point(B2,BQL,(BQH1+BQH5)/Math.Cos(Phi)-((B2-LL3+OverLong)*(Math.Tan(Phi)))),//A
                new Point(B2,BQL,-(B2-LL3+OverLong)*(Math.Tan(Phi))),//B
                new Point(-L2+B2,BQL,(LL3-OverLong-B2+L2)*(Math.Tan(Phi))),//C
                new Point(-L2+B2,BQL,(BQH1-TXCH)/Math.Cos(Phi)+(LL3-OverLong-B2+L2)*(Math.Tan(Phi))),//G
                new Point(-L2+B2+LL1-OverLong,BQL,(BQH1-TXCH)/Math.Cos(Phi)+(LL3-B2+L2-LL1)*(Math.Tan(Phi))),//H
                new Point(-L2+B2+LL1-OverLong,BQL,(BQH1)/Math.Cos(Phi)+(LL3-B2+L2-LL1)*(Math.Tan(Phi))),//I
                new Point(-L3+B2,BQL,(BQH1)/Math.Cos(Phi)-(B2-LL3+OverLong-L3)*(Math.Tan(Phi))),//J
                new Point(-L3+B2,BQL,(BQH1+BQH5)/Math.Cos(Phi)-(B2-LL3+OverLong-L3)*(Math.Tan(Phi))),//K
                    };
                    var B = CCreateObject.CreatePline(ref pts2[0], pts2.Length, true);
                    var pts3 = new[]
                    {
                new Point(b1+l2,BQL,(BQH1-BQH2)/Math.Cos(Phi)-((l2+b1-LL3+OverLong)*(Math.Tan(Phi)))),//A
                new Point(b1+l2,BQL,((BQH1-BQH2-h1)/Math.Cos(Phi))-(l2+b1-LL3+OverLong)*(Math.Tan(Phi))),//B
                new Point(0+b1,BQL,(BQH1 -BQH2-h1)/Math.Cos(Phi)-(b1-LL3+OverLong)*(Math.Tan(Phi))),//C
                new Point(0+b1,BQL,(BQH1-BQH2)/Math.Cos(Phi)-((b1-LL3+OverLong)*(Math.Tan(Phi)))),//D
                 };
                    var C = CCreateObject.CreatePline(ref pts3[0], pts3.Length, true);
                    // The bottom here drops by BQH3 rather than h1 = BQH3 + BQH4, so the second
                    // loft tapers in depth by BQH4 over NTL.
                    var pts4 = new[]
                    {
                new Point(b4+l2,BQL+NTL,(BQH1-BQH2)/Math.Cos(Phi)-((b4+l2-LL5+OverLong)*(Math.Tan(Phi)))),//A
                new Point(b4+l2,BQL+NTL,(BQH1-BQH2-BQH3)/Math.Cos(Phi)-(b4+l2-LL5+OverLong)*(Math.Tan(Phi))),//B
                new Point(0+b4,BQL+NTL,(BQH1-BQH2-BQH3)/Math.Cos(Phi)-(b4-LL5+OverLong)*(Math.Tan(Phi))),//C
                new Point(0+b4,BQL+NTL,(BQH1-BQH2)/Math.Cos(Phi)-((b4-LL5+OverLong)*(Math.Tan(Phi)))),//D
                };
                    var D = CCreateObject.CreatePline(ref pts4[0], pts4.Length, true);
                    var BS1 = new[] { A, B };
                    var BS2 = new[] { C, D };
                    var BullSetid = CCreateObject.LoftSolid(ref BS1[0], BS1.Length);
                    var Bullid = CCreateObject.LoftSolid(ref BS2[0], BS2.Length);

                    var UID = new[] { BullSetid, Bullid };
                    var sid = CCreateObject.BoolUnion(ref UID[0], UID.Length);
                    // The profiles serve only as loft inputs and are deleted once the union
                    // exists.
                    CCreateObject.ObjectDelete(A);
                    CCreateObject.ObjectDelete(B);
                    CCreateObject.ObjectDelete(C);
                    CCreateObject.ObjectDelete(D);
                    // The transform is applied while the solid still sits where it was built, and
                    // only afterwards is it moved to (x, y, z).
                    CCreateObject.ObjectTransform_Z(sid, BXA);
                    CCreateObject.ObjectMove(sid, new Point(), new Point(x, y, z));
                    foreach (var item in s)
                    {
                        Tools.AddXData(sid, item.Key, item.Value);
                    }
                    foreach (var item in d)
                    {
                        // Numbers are stored as double.ToString() text, so their format follows
                        // the current culture.
                        Tools.AddXData(sid, item.Key, item.Value.ToString());
                    }
                    // WebColorConverter accepts colour names or #RRGGBB text, and only the R, G
                    // and B channels are passed on.
                    var bColor = (Color)new WebColorConverter().ConvertFromString(s["color"]);
                    Tools.SetObjectColor(sid, bColor.R, bColor.G, bColor.B);
                });
    }
}
