// Stand-in for the map tile server (not its code): for each requested "17,a,b" tile pair, records
// in the format the client decodes (UTF-8), computed from the tile: a named green region, a road and a building.
using System;
using System.Collections.Generic;
using System.Text;

namespace GameServer
{
    public partial class Server
    {
        const string Digits = "ASDFGHJKLQWERTYUIO!sdfghjkle";

        /// <summary>A point of the tile (0..256 each way, y down) as four base-27 characters.</summary>
        static string Point(int x, int y)
        {
            int a = x + 333, b = 256 - y + 333;
            return "" + Digits[a / 27] + Digits[a % 27] + Digits[b / 27] + Digits[b % 27];
        }
        static string Shape(params int[] xy)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < xy.Length; i += 2) sb.Append(Point(xy[i], xy[i + 1]));
            return sb.ToString();
        }

        public string Tiles(string t)
        {
            var sb = new StringBuilder("tiles");
            foreach (var pair in t.Split(';'))
            {
                var p = pair.Split(',');
                if (p.Length != 3 || !int.TryParse(p[1], out var a) || !int.TryParse(p[2], out var b)) continue;
                // The client interleaves the high bits of one block coordinate with the low bits of the other.
                int x = (a & 130560) | (b & 511), y = (b & 130560) | (a & 511);
                string key = "17-" + x + "-" + y + "-";
                // A concave green region with its name, a road across the tile and a building whose height grows with x.
                sb.Append("|[\"").Append(key).Append("region\",[[\"").Append(Shape(16, 16, 240, 16, 240, 240, 128, 128, 16, 240)).Append("\"],0,0,\"regions:green\",\"绿地\"]]");
                sb.Append("|[\"").Append(key).Append("road\",[[\"").Append(Shape(0, 128, 128, 140, 256, 128)).Append("\"],0,0,\"roads:secondaryRoad\"]]");
                sb.Append("|[\"").Append(key).Append("building\",[[\"").Append(Shape(40, 40, 90, 40, 90, 90, 40, 90)).Append("\"],0,0,").Append(20 + x % 7 * 10).Append("]]");
            }
            return sb.ToString();
        }

        /// <summary>For any "*.png" an 8x8 picture of one colour computed from the name (the
        /// avatars handed out in user data); else null.</summary>
        public byte[] Image(string name)
        {
            if (!name.EndsWith(".png")) return null;
            int h = name.GetHashCode();
            return Png(8, 8, (byte)h, (byte)(h >> 8), (byte)(h >> 16));
        }

        static byte[] Png(int w, int h, byte r, byte g, byte b)
        {
            var raw = new System.IO.MemoryStream();
            for (int y = 0; y < h; y++) { raw.WriteByte(0); for (int x = 0; x < w; x++) { raw.WriteByte(r); raw.WriteByte(g); raw.WriteByte(b); raw.WriteByte(255); } }
            var z = new System.IO.MemoryStream();
            using (var zs = new System.IO.Compression.ZLibStream(z, System.IO.Compression.CompressionLevel.Optimal, true)) raw.WriteTo(zs);
            var png = new System.IO.MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            void Chunk(string type, byte[] data)
            {
                var t = Encoding.ASCII.GetBytes(type);
                png.Write(BitConverter.GetBytes(System.Buffers.Binary.BinaryPrimitives.ReverseEndianness(data.Length)));
                png.Write(t); png.Write(data);
                var all = new byte[t.Length + data.Length]; t.CopyTo(all, 0); data.CopyTo(all, t.Length);
                png.Write(BitConverter.GetBytes(System.Buffers.Binary.BinaryPrimitives.ReverseEndianness(Crc(all))));
            }
            var ihdr = new byte[13];
            System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(ihdr, w);
            System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(ihdr.AsSpan(4), h);
            ihdr[8] = 8; ihdr[9] = 6;
            Chunk("IHDR", ihdr); Chunk("IDAT", z.ToArray()); Chunk("IEND", new byte[0]);
            return png.ToArray();
        }
        static uint Crc(byte[] data)
        {
            uint c = 0xFFFFFFFF;
            foreach (var d in data) { c ^= d; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1; }
            return c ^ 0xFFFFFFFF;
        }
    }
}
