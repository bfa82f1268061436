// Stand-in for the Unity build of ZXing.Net (not its code): the BarcodeReader that takes Unity's
// Color32 pixels. It hands the decoding to the ZXing.Net package.
using UnityEngine;

namespace ZXing
{
    public class BarcodeReader : BarcodeReaderGeneric
    {
        public Result Decode(Color32[] colors, int width, int height)
        {
            var bytes = new byte[colors.Length * 4];
            for (int i = 0; i < colors.Length; i++)
            {
                bytes[i * 4] = colors[i].r; bytes[i * 4 + 1] = colors[i].g; bytes[i * 4 + 2] = colors[i].b; bytes[i * 4 + 3] = colors[i].a;
            }
            return Decode(bytes, width, height, RGBLuminanceSource.BitmapFormat.RGBA32);
        }
    }
}

namespace ZXing
{
    /// <summary>The Unity build's writer; Encode gives the BitMatrix through the ZXing.Net package.</summary>
    public class BarcodeWriter : BarcodeWriterGeneric { }
}
