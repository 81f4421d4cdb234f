/*
 * Converts WPF brushes to color strings, back from strings, and into Direct2D brushes. Only
 * SolidColorBrush is handled; any other brush type throws NotImplementedException. The Direct2D
 * conversion scales each 0–255 channel to a 0–1 float for the given render target.
 */
#region Using declarations
using System;
using System.Windows.Media;
using SharpDX.Direct2D1;
#endregion

public static class SerializeBrush
{

    public static string BrushToString(System.Windows.Media.Brush brush)
    {
        if (brush is System.Windows.Media.SolidColorBrush)
        {
            var colorBrush = (System.Windows.Media.SolidColorBrush)brush;
            // Color.ToString gives the hex ARGB form (#AARRGGBB), which StringToBrush can parse
            // back.
            return colorBrush.Color.ToString();
        }
        else
        {
            throw new NotImplementedException("Brush type not supported");
        }
    }

    public static System.Windows.Media.Brush StringToBrush(string brushString)
    {
        // ColorConverter accepts hex or named colors; an unparseable string throws
        // FormatException.
        return new System.Windows.Media.SolidColorBrush((Color)ColorConverter.ConvertFromString(brushString));
    }
}

public static class BrushExtensionsVPS
{
    public static SharpDX.Direct2D1.Brush ToDxBrush2(this System.Windows.Media.Brush brush, RenderTarget renderTarget)
    {
        if (brush is System.Windows.Media.SolidColorBrush)
        {
            var solidBrush = (System.Windows.Media.SolidColorBrush)brush;
            System.Windows.Media.Color color = solidBrush.Color;
            // Each call creates a new Direct2D brush tied to renderTarget; for example, a channel
            // of 128 becomes 128/255f ≈ 0.502.
            return new SharpDX.Direct2D1.SolidColorBrush(
                renderTarget,
                new SharpDX.Color4(color.R / 255f, color.G / 255f, color.B / 255f, color.A / 255f)
            );
        }
        else
        {
            throw new NotImplementedException("Brush type not supported");
        }
    }
}
