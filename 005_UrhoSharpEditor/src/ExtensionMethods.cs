/*
 * Holds small extension helpers. One awaits a process exit, with optional cancellation. One reads
 * a zero-terminated string from a binary stream. The rest write a string or byte array to a path,
 * with the content as the receiver.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UrhoSharpEditor
{
    public static class ExtensionMethods
    {
        public static Task WaitForExitAsync(this Process process, CancellationToken cancellationToken = default)
        {
            TaskCompletionSource<object> tcs = new TaskCompletionSource<object>();
            // Exited is raised only when EnableRaisingEvents is true, so without this line the
            // task would never complete on exit.
            process.EnableRaisingEvents = true;

            process.Exited += (sender, args) =>
            {
                // TrySet is used because exit and cancellation race, and whichever arrives first
                // decides the outcome; the later one is ignored.
                tcs.TrySetResult(null);
            };

            // A default token can never be cancelled, so no registration is made for it.
            if (cancellationToken != default(CancellationToken))
                cancellationToken.Register(() => tcs.TrySetCanceled());

            return tcs.Task;

        }

        public static string ReadStringSZ(this BinaryReader reader)
        {
            return ReadStringSZ(reader, Encoding.UTF8);
        }
        
        /// <summary>
        /// Reads bytes until a zero byte or the end of the stream, whichever comes first. The
        /// terminator is consumed but not decoded. For example, bytes 48 69 00 give "Hi", with the
        /// stream positioned after the zero.
        /// </summary>
        public static string ReadStringSZ(this BinaryReader reader, Encoding encoding)
        {
            var bytes = new List<byte>(16);
            while (true)
            {
                var value = reader.BaseStream.ReadByte();
                if (value < 0 || value == '\0')
                {
                    return encoding.GetString(bytes.ToArray(), 0, bytes.Count);
                }

                bytes.Add((byte) value);
            }
        }

        public static void WriteAllText(this string text, string path)
        {
            File.WriteAllText(path, text);
        }

        public static void WriteAllText(this string text, string path, Encoding encoding)
        {
            File.WriteAllText(path, text, encoding);
        }

        public static void WriteAllBytes(this byte[] bytes, string path)
        {
            File.WriteAllBytes(path, bytes);
        }
    }
}
