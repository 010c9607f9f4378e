// Stand-in for OnBarcode's Linear barcode generator, handing on to ZXing.Net for Code 128
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using ZXing.OneD;

namespace OnBarcode.Barcode
{
    public enum BarcodeType
    {
        CODE128
    }

    public enum UnitOfMeasure
    {
        PIXEL
    }

    public enum Rotate
    {
        Rotate0
    }

    /// <summary>
    /// A linear barcode drawn as a PNG image. Sizes (X, Y and the margins) are in UOM units.
    /// </summary>
    public class Linear
    {
        public BarcodeType Type { get; set; }
        public string Data { get; set; }
        public bool ShowText { get; set; }
        /// <summary>Wide to narrow bar ratio; Code 128 has bars of four widths and does not use it.</summary>
        public float N { get; set; }
        public UnitOfMeasure UOM { get; set; }
        /// <summary>Width of the narrowest bar (one module).</summary>
        public float X { get; set; }
        /// <summary>Height of the bars.</summary>
        public float Y { get; set; }
        public float LeftMargin { get; set; }
        public float RightMargin { get; set; }
        public float TopMargin { get; set; }
        public float BottomMargin { get; set; }
        /// <summary>Dots per inch recorded in the image; it sets the image's printed size.</summary>
        public int Resolution { get; set; }
        public Rotate Rotate { get; set; }

        /// <summary>
        /// Encodes Data and returns the barcode as PNG bytes.
        /// </summary>
        public byte[] drawBarcodeAsBytes()
        {
            bool[] modules = new Code128Writer().encode(Data);

            int left = (int)Math.Round(LeftMargin);
            int top = (int)Math.Round(TopMargin);
            int barsWidth = Math.Max(1, (int)Math.Round(modules.Length * X));
            int barsHeight = Math.Max(1, (int)Math.Round(Y));

            Font font = ShowText ? SystemFonts.DefaultFont : null;
            int textHeight = ShowText ? (int)Math.Ceiling(font.GetHeight()) : 0;

            int width = left + barsWidth + (int)Math.Round(RightMargin);
            int height = top + barsHeight + textHeight + (int)Math.Round(BottomMargin);

            using (Bitmap bitmap = new Bitmap(width, height))
            {
                bitmap.SetResolution(Resolution, Resolution);
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.White);
                    // Each pixel column takes the colour of the module it falls in.
                    for (int c = 0; c < barsWidth; c++)
                    {
                        int m = Math.Min(modules.Length - 1, (int)(c / X));
                        if (modules[m])
                            g.FillRectangle(Brushes.Black, left + c, top, 1, barsHeight);
                    }
                    if (ShowText)
                    {
                        StringFormat format = new StringFormat { Alignment = StringAlignment.Center };
                        g.DrawString(Data, font, Brushes.Black, new RectangleF(left, top + barsHeight, barsWidth, textHeight), format);
                    }
                }
                using (MemoryStream stream = new MemoryStream())
                {
                    bitmap.Save(stream, ImageFormat.Png);
                    return stream.ToArray();
                }
            }
        }
    }
}
