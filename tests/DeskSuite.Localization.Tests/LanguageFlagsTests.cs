/*
 * Tests the language flags by rasterizing them with Skia on Avalonia's headless platform, which
 * the assembly attribute sets up through TestApp, and sampling single pixel colours; it also
 * checks a flag's size, null for blank or unknown codes, and caching across letter case.
 */
using System.Runtime.InteropServices;
using Avalonia;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using DeskSuite.Localization.Avalonia;
using DeskSuite.Localization.Tests;
using Xunit;

[assembly: AvaloniaTestApplication(typeof(TestApp))]

namespace DeskSuite.Localization.Tests;

public class TestApp
{
    public static AppBuilder BuildAvaloniaApp() => AppBuilder.Configure<Application>().UseSkia()
        .UseHeadless(new AvaloniaHeadlessPlatformOptions { UseHeadlessDrawing = false });
}

public class LanguageFlagsTests
{
    /// <summary>Draws the image at its own size and reads the colour of one pixel.</summary>
    private static Color Pixel(IImage image, int x, int y)
    {
        // The bitmap has the image's own size, truncated to whole pixels, so x and y are in the
        // image's units.
        using var bitmap = new RenderTargetBitmap(new PixelSize((int)image.Size.Width, (int)image.Size.Height));
        using (var context = bitmap.CreateDrawingContext())
            image.Draw(context, new Rect(image.Size), new Rect(image.Size));
        var pixel = new uint[1];
        // Pinning keeps the address fixed while CopyPixels writes one 4-byte pixel, with stride
        // and buffer size both 4.
        var handle = GCHandle.Alloc(pixel, GCHandleType.Pinned);
        bitmap.CopyPixels(new PixelRect(x, y, 1, 1), handle.AddrOfPinnedObject(), 4, 4);
        handle.Free();
        return Color.FromUInt32(pixel[0]);
    }

    // fr's blue band stands on the left; es's yellow band is twice as tall as each red one (5 to 15 of 20).
    [AvaloniaTheory]
    [InlineData("fr", 5, 10, "#002654")]
    [InlineData("ES", 15, 6, "#F1BF00")]
    public void Bands_are_drawn_in_order_and_by_weight(string code, int x, int y, string color) =>
        Assert.Equal(Color.Parse(color), Pixel(LanguageFlags.Get(code)!, x, y));

    [AvaloniaFact]
    public void Union_Jack_fills_its_60_by_30_field()
    {
        var flag = LanguageFlags.Get("en")!;
        Assert.Equal(new Size(60, 30), flag.Size);
        // (30, 15) is the centre of the 60 by 30 field.
        Assert.Equal(Color.Parse("#C8102E"), Pixel(flag, 30, 15));
        Assert.Equal(Color.Parse("#012169"), Pixel(flag, 5, 8));
    }

    [AvaloniaFact]
    public void Blank_and_unknown_codes_have_no_flag_and_flags_are_cached()
    {
        Assert.Null(LanguageFlags.Get(" "));
        Assert.Null(LanguageFlags.Get("xx"));
        // Assert.Same needs one instance, so "de" and "DE" must share a cached flag.
        Assert.Same(LanguageFlags.Get("de"), LanguageFlags.Get("DE"));
    }
}
