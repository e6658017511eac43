/*
 * Starts Avalonia headless without running an app, with UseHeadlessDrawing off so Skia really
 * rasterizes; then renders each argument's flag at four times its size and saves it as <code>.png,
 * skipping codes without a flag.
 */
using System;
using Avalonia;
using Avalonia.Headless;
using Avalonia.Media.Imaging;
using DeskSuite.Localization.Avalonia;

// Writes <code>.png for each language code given, the flag drawn four times its size.
AppBuilder.Configure<Application>().UseSkia()
    .UseHeadless(new AvaloniaHeadlessPlatformOptions { UseHeadlessDrawing = false })
    .SetupWithoutStarting();

foreach (var code in args)
{
    if (LanguageFlags.Get(code) is not { } flag)
    {
        Console.WriteLine($"'{code}' has no flag");
        continue;
    }
    // Width and height are truncated to int before scaling, so a 60 by 30 flag gives 240 x 120.
    using var bitmap = new RenderTargetBitmap(new PixelSize((int)flag.Size.Width * 4, (int)flag.Size.Height * 4));
    using (var context = bitmap.CreateDrawingContext())
        flag.Draw(context, new Rect(flag.Size), new Rect(bitmap.Size));
    bitmap.Save($"{code}.png", PngBitmapEncoderOptions.Default);
    Console.WriteLine($"{code}.png: {bitmap.PixelSize.Width} x {bitmap.PixelSize.Height}");
}
