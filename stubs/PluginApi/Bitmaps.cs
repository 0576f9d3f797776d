// Stand-in for the device host's images: nothing is drawn; an image is its bytes and the text put on it.
namespace Zalbevan
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Runtime.CompilerServices;

    public enum TextAlignment
    {
        Left,
        Center,
        Right,
    }

    public enum TextVerticalAlignment
    {
        Top,
        Center,
        Bottom,
    }

    public record BitmapColor(int Red, int Green, int Blue);

    public class BitmapImage : IDisposable
    {
        public BitmapImage(byte[] bytes, string text = null)
        {
            this.Bytes = bytes;
            this.Text = text;
        }

        public byte[] Bytes { get; }

        public string Text { get; }

        public void Dispose() { }

        public override string ToString() => $"{this.Bytes.Length}-byte image" + (this.Text is null ? string.Empty : $" with text \"{this.Text}\"");
    }

    public class BitmapBuilder : IDisposable
    {
        private BitmapImage background;
        private string text;

        public void SetBackgroundImage(BitmapImage image) => this.background = image;

        public void DrawText(string text, int x, int y, int width, int height, BitmapColor color, int fontSize, TextAlignment alignment, TextVerticalAlignment verticalAlignment) => this.text = text;

        public BitmapImage ToImage() => new BitmapImage(this.background?.Bytes ?? Array.Empty<byte>(), this.text);

        public void Dispose() { }
    }

    public static class EmbeddedResources
    {
        /// <summary>
        /// Reads the image that the calling assembly embeds under exactly this name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static BitmapImage ReadImage(string resourceName)
        {
            using var stream = Assembly.GetCallingAssembly().GetManifestResourceStream(resourceName)
                ?? throw new FileNotFoundException("Missing image resource: " + resourceName);
            using var bytes = new MemoryStream();
            stream.CopyTo(bytes);
            return new BitmapImage(bytes.ToArray());
        }
    }
}
