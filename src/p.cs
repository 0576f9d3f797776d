using System.IO;

/// <summary>
/// The stream step that h's constant table reads through: it hands back the stream it is given.
/// </summary>
internal static class p
{
    internal static Stream ax(Stream stream) => stream;
}
