/*
 * Builds test inputs on the fly. Dir gives each test a new folder under the temp path, and Data
 * finds a committed input by walking up from the test assembly's folder. Picture and Photo draw
 * images with System.Drawing. Pdf writes a minimal PDF byte by byte: numbered objects, then a
 * cross-reference table of their offsets, then a trailer; TextPdf and ImagePdf call it with only
 * text or only a photo per page.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

namespace PDFCore.Tests
{
    /// <summary>
    /// Test inputs made on the fly: a work folder, plain PDFs written by hand (Helvetica text and
    /// JPEG photos), and pictures.
    /// </summary>
    public static class Fixtures
    {
        public static string Dir(string name)
        {
            // Eight hex digits of a fresh GUID keep the folders of repeated or parallel runs
            // apart; nothing here deletes them.
            string dir = Path.Combine(Path.GetTempPath(), "pdfcore-tests", name + "_" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>A committed input, tests/PDFCore.Tests/data/name, found above the test assembly's folder.</summary>
        public static string Data(string name)
        {
            // Tries BaseDirectory and then each parent up to the root, so the lookup works from
            // any output folder below the one holding tests.
            for (var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string path = Path.Combine(dir.FullName, "tests", "PDFCore.Tests", "data", name);
                if (File.Exists(path))
                    return path;
            }
            throw new FileNotFoundException("No test input " + name);
        }

        /// <summary>A picture with a coloured band, so its pixels are not all alike.</summary>
        public static string Picture(string path, int width, int height, ImageFormat format)
        {
            using (var bmp = new Bitmap(width, height))
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                // For 90 by 60 pixels, the band covers rows 0 to 19 and the ellipse sits in a 45
                // by 30 box at (22, 20).
                g.FillRectangle(Brushes.SteelBlue, 0, 0, width, height / 3);
                g.FillEllipse(Brushes.OrangeRed, width / 4, height / 3, width / 2, height / 2);
                bmp.Save(path, format);
            }
            return path;
        }

        /// <summary>A noisy photo-like JPEG, large when saved at high quality.</summary>
        public static byte[] Photo(int width, int height, long quality = 100)
        {
            // Seeding from the size makes the same width and height give the same pixels on every
            // run; for example, 40 by 30 seeds 1270.
            var rnd = new Random(width * 31 + height);
            using (var bmp = new Bitmap(width, height))
            {
                // Red follows x and green follows y, each with 0 to 59 of noise, and blue is
                // random, so the JPEG stays large at high quality.
                for (int y = 0; y < height; y++)
                    for (int x = 0; x < width; x++)
                        bmp.SetPixel(x, y, Color.FromArgb((x + rnd.Next(60)) % 256, (y + rnd.Next(60)) % 256, rnd.Next(256)));
                // Bitmap.Save with encoder parameters needs an ImageCodecInfo rather than an
                // ImageFormat, so the JPEG encoder is looked up by its format GUID.
                var codec = Array.Find(ImageCodecInfo.GetImageEncoders(), c => c.FormatID == ImageFormat.Jpeg.Guid);
                var parms = new EncoderParameters(1);
                parms.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quality);
                using (var ms = new MemoryStream())
                {
                    bmp.Save(ms, codec, parms);
                    return ms.ToArray();
                }
            }
        }

        /// <summary>An A4 PDF, one page a text (lines split on '\n'), in Helvetica.</summary>
        public static string TextPdf(string path, params string[] pages)
        {
            return Pdf(path, Array.ConvertAll(pages, t => (t, (byte[])null)));
        }

        /// <summary>An A4 PDF, one page a JPEG photo filling most of the page, with no text.</summary>
        public static string ImagePdf(string path, params byte[][] jpegs)
        {
            return Pdf(path, Array.ConvertAll(jpegs, j => ((string)null, j)));
        }

        public static string Pdf(string path, (string text, byte[] jpeg)[] pages)
        {
            var objects = new List<byte[]>();
            Func<string, byte[]> ascii = Encoding.ASCII.GetBytes;
            int n = pages.Length;
            // 1: catalog, 2: pages, 3: font; then per page: page, content, image.
            objects.Add(ascii("<< /Type /Catalog /Pages 2 0 R >>"));
            // Page objects take every third number from 4; for example, two pages give Kids [4 0 R
            // 7 0 R ] and nine objects in all.
            var kids = new StringBuilder();
            for (int i = 0; i < n; i++) kids.AppendFormat("{0} 0 R ", 4 + i * 3);
            objects.Add(ascii("<< /Type /Pages /Kids [" + kids + "] /Count " + n + " >>"));
            objects.Add(ascii("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>"));
            for (int i = 0; i < n; i++)
            {
                int page = 4 + i * 3;
                var content = new StringBuilder();
                // The cm matrix scales the unit image square to 495 by 700 points with its corner
                // at (50, 70), inside the 595 by 842 A4 MediaBox.
                if (pages[i].jpeg != null)
                    content.Append("q 495 0 0 700 50 70 cm /Im1 Do Q\n");
                if (pages[i].text != null)
                {
                    // Text starts at (72, 770) in 14-point Helvetica with 18 points of leading,
                    // and each T* moves down one line.
                    content.Append("BT /F1 14 Tf 72 770 Td 18 TL\n");
                    // Backslashes are escaped before parentheses so that the backslashes added for
                    // parentheses are not doubled; Encoding.ASCII turns any non-ASCII character
                    // into '?'.
                    foreach (var line in pages[i].text.Split('\n'))
                        content.Append("(" + line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ") Tj T*\n");
                    content.Append("ET\n");
                }
                // The resources always name F1 and add Im1 only for a photo page; the content
                // stream is object page + 1 and the image is page + 2.
                objects.Add(ascii("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> "
                    + (pages[i].jpeg != null ? "/XObject << /Im1 " + (page + 2) + " 0 R >> " : "") + ">> /Contents " + (page + 1) + " 0 R >>"));
                objects.Add(Stream("", ascii(content.ToString())));
                // A page without a photo still uses up its third number with a null object, so the
                // step of three holds for every page.
                if (pages[i].jpeg != null)
                {
                    // Width and Height are read from the JPEG itself, whose bytes go into the
                    // stream unchanged under DCTDecode.
                    using (var img = Image.FromStream(new MemoryStream(pages[i].jpeg)))
                        objects.Add(Stream(string.Format("/Type /XObject /Subtype /Image /Width {0} /Height {1} /ColorSpace /DeviceRGB /BitsPerComponent 8 /Filter /DCTDecode ",
                            img.Width, img.Height), pages[i].jpeg));
                }
                else
                    objects.Add(ascii("null"));
            }
            using (var fs = new FileStream(path, FileMode.Create))
            {
                var offsets = new List<long>();
                Action<byte[]> write = b => fs.Write(b, 0, b.Length);
                write(ascii("%PDF-1.4\n"));
                for (int i = 0; i < objects.Count; i++)
                {
                    offsets.Add(fs.Position);
                    write(ascii((i + 1) + " 0 obj\n"));
                    write(objects[i]);
                    write(ascii("\nendobj\n"));
                }
                long xref = fs.Position;
                // Entry 0 is the head of the free list; each entry is exactly 20 bytes: a
                // ten-digit offset, a five-digit generation, n, then a space and a newline.
                var sb = new StringBuilder("xref\n0 " + (objects.Count + 1) + "\n0000000000 65535 f \n");
                foreach (var o in offsets) sb.AppendFormat("{0:D10} 00000 n \n", o);
                // Size counts entry 0 as well, so 9 objects give 10, and startxref is the byte
                // offset of the xref keyword.
                sb.AppendFormat("trailer\n<< /Size {0} /Root 1 0 R >>\nstartxref\n{1}\n%%EOF\n", objects.Count + 1, xref);
                write(ascii(sb.ToString()));
            }
            return path;
        }

        static byte[] Stream(string dict, byte[] data)
        {
            // Length is the data's byte count alone, without the newlines around it; a non-empty
            // dict has to end in a space, as the image dictionary does.
            var head = Encoding.ASCII.GetBytes("<< " + dict + "/Length " + data.Length + " >>\nstream\n");
            var tail = Encoding.ASCII.GetBytes("\nendstream");
            var all = new byte[head.Length + data.Length + tail.Length];
            head.CopyTo(all, 0);
            data.CopyTo(all, head.Length);
            tail.CopyTo(all, head.Length + data.Length);
            return all;
        }
    }
}
