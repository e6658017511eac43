using System;
using System.Collections.Generic;
using System.Linq;
using Avalonia;
using Avalonia.Media;

namespace DeskSuite.Localization.Avalonia;

/// <summary>
/// Built-in flag images, drawn as geometry rather than bitmap assets so no resource plumbing is
/// needed and every flag scales cleanly at UI zoom. Codes without a flag return null.
/// </summary>
public static class LanguageFlags
{
    private static readonly Dictionary<string, IImage> Cache = new(StringComparer.OrdinalIgnoreCase);

    public static IImage? Get(string code)
    {
        // Null or blank codes return before the cache, so they never become keys.
        if (string.IsNullOrWhiteSpace(code)) return null;
        // Keys compare case-insensitively and Create sees the lowercased code, so "FR" and "fr"
        // share one entry. Unknown codes cache their null too, so repeat lookups skip the switch.
        if (!Cache.TryGetValue(code, out var image)) Cache[code] = image = Create(code.ToLowerInvariant());
        return image;
    }

    private static IImage? Create(string code) => code switch
    {
        "fr" => Bands(vertical: true, ("#002654", 1), ("#FFFFFF", 1), ("#CE1126", 1)),
        "en" => UnitedKingdom(),
        "de" => Bands(vertical: false, ("#000000", 1), ("#DD0000", 1), ("#FFCE00", 1)),
        "it" => Bands(vertical: true, ("#009246", 1), ("#FFFFFF", 1), ("#CE2B37", 1)),
        "nl" => Bands(vertical: false, ("#AE1C28", 1), ("#FFFFFF", 1), ("#21468B", 1)),
        "es" => Bands(vertical: false, ("#AA151B", 1), ("#F1BF00", 2), ("#AA151B", 1)),
        _ => null,
    };

    /// <summary>Builds a flag from weighted horizontal or vertical bands.</summary>
    private static IImage Bands(bool vertical, params (string Color, double Weight)[] bands)
    {
        var total = bands.Sum(b => b.Weight);
        var group = new DrawingGroup();
        var offset = 0d;
        foreach (var (color, weight) in bands)
        {
            // Each band takes its share of a 30x20 box. For Spain the weights 1,2,1 total 4,
            // giving horizontal bands 5, 10 and 5 high.
            var length = (vertical ? 30d : 20d) * weight / total;
            var rect = vertical
                ? new Rect(offset, 0, length, 20)
                : new Rect(0, offset, 30, length);
            group.Children.Add(Fill(color, rect));
            offset += length;
        }
        return new DrawingImage(group);
    }

    /// <summary>
    /// The Union Jack is the one standard flag a horizontal weighting cannot capture: its white
    /// and red crosses run through the middle, so the clip, the X and the + must be drawn over
    /// the navy field.
    /// </summary>
    private static IImage UnitedKingdom()
    {
        const double Width = 60, Height = 30;
        // The clip trims the diagonal strokes' corners, which the pens draw past the field edge.
        var group = new DrawingGroup { ClipGeometry = new RectangleGeometry(new Rect(0, 0, Width, Height)) };
        group.Children.Add(Fill("#012169", new Rect(0, 0, Width, Height)));
        var crossBrush = Brush("#C8102E");
        var saltire = StreamGeometry.Parse("M0,0 L60,30 M60,0 L0,30");
        // Wide white first, then a narrow red over it, so the cross reads as red fimbriated with white.
        group.Children.Add(new GeometryDrawing
        {
            Geometry = saltire,
            Pen = new Pen(Brushes.White, 6, lineCap: PenLineCap.Flat),
        });
        group.Children.Add(new GeometryDrawing
        {
            Geometry = saltire,
            Pen = new Pen(crossBrush, 2, lineCap: PenLineCap.Flat),
        });
        // The + is drawn after the saltire so it covers the X at the centre. Red is 6 wide inside
        // white 10, leaving 2 of white each side (25+2=27).
        group.Children.Add(Fill("#FFFFFF", new Rect(25, 0, 10, Height)));
        group.Children.Add(Fill("#FFFFFF", new Rect(0, 10, Width, 10)));
        group.Children.Add(Fill("#C8102E", new Rect(27, 0, 6, Height)));
        group.Children.Add(Fill("#C8102E", new Rect(0, 12, Width, 6)));
        return new DrawingImage(group) { Viewbox = new Rect(0, 0, Width, Height) };
    }

    private static GeometryDrawing Fill(string color, Rect rect) => new()
    {
        Brush = Brush(color),
        Geometry = new RectangleGeometry(rect),
    };

    private static IBrush Brush(string color) => new SolidColorBrush(Color.Parse(color));
}
