// Part of the AVPro Video stand-in: the duration of a clip, read from the file's movie header (the
// 'mvhd' box inside 'moov' of an MP4/MOV file: time scale and duration). Nothing is decoded.
using System;
using System.IO;

namespace RenderHeads.Media.AVProVideo
{
    static class MovieHeader
    {
        /// <summary>The clip's duration in milliseconds, or -1 when the file holds no movie header.</summary>
        public static float DurationMs(string path)
        {
            using var file = File.OpenRead(path);
            var reader = new BinaryReader(file);
            try
            {
                return Find(reader, file.Length, "moov") is long moovEnd && Find(reader, moovEnd, "mvhd") is long
                    ? ReadMvhd(reader) : -1f;
            }
            catch (EndOfStreamException)
            {
                return -1f;
            }
        }

        /// <summary>Walks the boxes from the current position up to end; leaves the reader inside the named box and returns its end.</summary>
        static long? Find(BinaryReader reader, long end, string type)
        {
            var stream = reader.BaseStream;
            while (stream.Position + 8 <= end)
            {
                long start = stream.Position;
                long size = BigEndian(reader.ReadBytes(4));
                string name = System.Text.Encoding.ASCII.GetString(reader.ReadBytes(4));
                if (size == 1) size = BigEndian(reader.ReadBytes(8));
                else if (size == 0) size = end - start;
                if (size < 8 || start + size > end) return null;
                if (name == type) return start + size;
                stream.Position = start + size;
            }
            return null;
        }

        static float ReadMvhd(BinaryReader reader)
        {
            int version = reader.ReadByte();
            reader.ReadBytes(3);
            reader.ReadBytes(version == 1 ? 16 : 8);
            long timeScale = BigEndian(reader.ReadBytes(4));
            long duration = BigEndian(reader.ReadBytes(version == 1 ? 8 : 4));
            return timeScale > 0 ? duration * 1000f / timeScale : -1f;
        }

        static long BigEndian(byte[] bytes)
        {
            if (bytes.Length < 4) throw new EndOfStreamException();
            long value = 0;
            foreach (byte b in bytes) value = value << 8 | b;
            return value;
        }
    }
}
