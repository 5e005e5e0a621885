// Stand-in for the CAD system's API Mrx.Plugin, which can't be had here: an in-memory drawing
// of objects, each with its vertex rings, its XData and its colour.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Mrx.Plugin
{
    public struct Point
    {
        public double X, Y, Z;
        public Point(double x, double y, double z) { X = x; Y = y; Z = z; }
    }

    public class DrawingObject
    {
        public List<Point[]> Rings = new List<Point[]>();
        public Dictionary<string, string> XData = new Dictionary<string, string>();
        public (int R, int G, int B)? Color;
    }

    public static unsafe class CCreateObject
    {
        static readonly SortedDictionary<ulong, DrawingObject> objects = new SortedDictionary<ulong, DrawingObject>();
        static ulong lastId;

        /// <summary>The drawing, read-only, by id.</summary>
        public static IReadOnlyDictionary<ulong, DrawingObject> Drawing => objects;

        static ulong Add(DrawingObject o)
        {
            objects.Add(++lastId, o);
            return lastId;
        }

        /// <summary>Copies the count items that start at first.</summary>
        static T[] Copy<T>(ref T first, int count) where T : unmanaged
        {
            var a = new T[count];
            fixed (T* p = &first) for (var i = 0; i < count; i++) a[i] = p[i];
            return a;
        }

        public static ulong CreatePline(ref Point first, int count, bool closed) =>
            Add(new DrawingObject { Rings = { Copy(ref first, count) } });

        public static ulong LoftSolid(ref ulong first, int count)
        {
            var o = new DrawingObject();
            foreach (var id in Copy(ref first, count)) o.Rings.AddRange(objects[id].Rings.Select(r => (Point[])r.Clone()));
            return Add(o);
        }

        public static ulong BoolUnion(ref ulong first, int count)
        {
            var o = new DrawingObject();
            foreach (var id in Copy(ref first, count))
            {
                o.Rings.AddRange(objects[id].Rings);
                objects.Remove(id);
            }
            return Add(o);
        }

        public static void ObjectDelete(ulong id) => objects.Remove(id);

        static void Map(ulong id, Func<Point, Point> f)
        {
            foreach (var r in objects[id].Rings)
                for (var i = 0; i < r.Length; i++) r[i] = f(r[i]);
        }

        /// <summary>Rotates about the Z axis through the origin, counter-clockwise, angle in radians.</summary>
        public static void ObjectTransform_Z(ulong id, double angle) => Map(id, p => new Point(
            p.X * Math.Cos(angle) - p.Y * Math.Sin(angle), p.X * Math.Sin(angle) + p.Y * Math.Cos(angle), p.Z));

        public static void ObjectMove(ulong id, Point from, Point to) =>
            Map(id, p => new Point(p.X + to.X - from.X, p.Y + to.Y - from.Y, p.Z + to.Z - from.Z));
    }

    public static class Tools
    {
        public static void AddXData(ulong id, string key, string value) => CCreateObject.Drawing[id].XData[key] = value;

        public static void SetObjectColor(ulong id, int r, int g, int b) => CCreateObject.Drawing[id].Color = (r, g, b);
    }
}
