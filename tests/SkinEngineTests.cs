/*
 * Packs a skin zip holding a string table, a colour table, a bitmap table and one PNG, opens it
 * with SkinEngine and checks one lookup in each table. The bitmap entry names its image by a path
 * inside the zip, and the decoded image must keep the size and pixel set before saving. The
 * temporary folder is deleted in finally even when a check fails.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using CommonUIManaged.Engine;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

public class SkinEngineTests
{
    [Fact]
    public void SkinEngineReadsStringColourAndImageFromSkinZip()
    {
        string dir = Path.Combine(Path.GetTempPath(), "skin-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        string skin = Path.Combine(dir, "SOLDANEX.skn");
        try
        {
            // Only the encoded bytes are kept; the drawing bitmap is disposed once it is saved.
            var png = new MemoryStream();
            using (var bmp = new Bitmap(4, 3))
            {
                bmp.SetPixel(1, 2, Color.FromArgb(255, 200, 100, 50));
                bmp.Save(png, ImageFormat.Png);
            }
            using (var zip = new ZipOutputStream(File.Create(skin)))
            {
                AddEntry(zip, "Text.xml", Encoding.UTF8.GetBytes("<Strings><button.ok>OK</button.ok></Strings>"));
                // The colour entry gives no alpha, and the lookup is expected to return it fully
                // opaque (255).
                AddEntry(zip, "Colors.xml", Encoding.UTF8.GetBytes("<Colors><text.normal R=\"10\" G=\"20\" B=\"30\"/></Colors>"));
                AddEntry(zip, "Bitmaps.xml", Encoding.UTF8.GetBytes("<Bitmaps><hello.bg file=\"img/hello_bg.png\"/></Bitmaps>"));
                AddEntry(zip, "img/hello_bg.png", png.ToArray());
            }

            var engine = new SkinEngine(skin, null, 0, null, "ENU");

            Assert.Equal("OK", engine.DefaultString["button.ok"]);
            Assert.Equal(Color.FromArgb(255, 10, 20, 30), engine.Color["text.normal"]);
            using (Bitmap image = engine.Image.NativeImage("hello.bg"))
            {
                Assert.NotNull(image);
                Assert.Equal(new Size(4, 3), image.Size);
                // Compared through ToArgb, because Color equality also weighs whether a colour is
                // named.
                Assert.Equal(Color.FromArgb(255, 200, 100, 50).ToArgb(), image.GetPixel(1, 2).ToArgb());
            }
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }

    private static void AddEntry(ZipOutputStream zip, string name, byte[] data)
    {
        zip.PutNextEntry(new ZipEntry(name));
        zip.Write(data, 0, data.Length);
        // Each entry is closed before the next is started.
        zip.CloseEntry();
    }
}
