/*
 * Starts socat to make two linked raw pseudo-terminals in the given folder, then runs a background
 * thread that reads the DEVICE end byte by byte, cuts the stream into frames, queues each one and
 * writes back the byte that Answer returns for it. Tests take queued frames with Next, which also
 * checks the XOR checksum, throw pending ones away with Drain, and decode a frame's payload with
 * Data. Dispose kills socat before closing the streams, which ends the reader loop through end of
 * stream or an IOException.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

namespace Solbevan.Tests {
    /// <summary>
    /// A socat pty pair in the working folder: COM1 for the program, DEVICE for the test, which plays the
    /// encoder: it collects each frame (STX, type, pointer, data, ETX, checksum) and answers it.
    /// </summary>
    public class DeviceLine : IDisposable {
        public const byte ACK = 0x06, NACK = 0x15;
        private readonly Process socat;
        private readonly FileStream input, output;
        /// <summary>
        /// Filled by the reader thread and emptied by the test thread through Next and Drain.
        /// </summary>
        private readonly BlockingCollection<byte[]> frames = new BlockingCollection<byte[]>();
        /// <summary>
        /// Called on the reader thread for every complete frame, and its byte is written before the
        /// next byte is read; a test can swap it, for example to return NACK.
        /// </summary>
        public Func<byte[], byte> Answer = frame => ACK;

        public DeviceLine(string folder) {
            ProcessStartInfo start = new ProcessStartInfo("socat", "pty,raw,echo=0,link=COM1 pty,raw,echo=0,link=DEVICE");
            start.WorkingDirectory = folder;
            start.UseShellExecute = false;
            socat = Process.Start(start);
            string device = Path.Combine(folder, "DEVICE");
            // Waits at most 100 × 50 ms = 5 s for socat to create both links; if they are still
            // missing, the open below throws.
            for (int i = 0; i < 100 && !(File.Exists(device) && File.Exists(Path.Combine(folder, "COM1"))); i++) Thread.Sleep(50);
            // A buffer of one byte lets each read return as soon as a byte arrives; reading and
            // writing use separate streams on the same device.
            input = new FileStream(device, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
            output = new FileStream(device, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
            Thread reader = new Thread(Collect);
            reader.IsBackground = true;
            reader.Start();
        }

        private void Collect() {
            List<byte> frame = new List<byte>();
            try {
                for (int b = input.ReadByte(); b >= 0; b = input.ReadByte()) {
                    // Bytes before an STX (0x02) are dropped, so a frame always starts with STX.
                    if (frame.Count > 0 || b == 0x02) frame.Add((byte)b);
                    // A frame ends once it has at least five bytes and the byte before the last
                    // one is ETX (0x03), which makes the last byte the checksum; for example 02 41
                    // 00 03 42 ends at its fifth byte.
                    if (frame.Count < 5 || frame[frame.Count - 2] != 0x03) continue;
                    byte[] done = frame.ToArray();
                    frame.Clear();
                    frames.Add(done);
                    Write(Answer(done));
                }
            }
            catch (IOException) {
            }
        }

        public void Write(params byte[] bytes) {
            output.Write(bytes, 0, bytes.Length);
            output.Flush();
        }

        public byte[] Next() {
            byte[] frame;
            // Fails the test if the reader has queued no frame within 10 s.
            Assert.True(frames.TryTake(out frame, 10000), "no frame came");
            byte sum = 0;
            // The checksum is the XOR of every byte before it, STX and ETX included.
            for (int i = 0; i < frame.Length - 1; i++) sum ^= frame[i];
            Assert.Equal(sum, frame[frame.Length - 1]);
            return frame;
        }

        /// <summary>
        /// Drops the frames already sent, once the line has been quiet for a while.
        /// </summary>
        public void Drain() {
            byte[] frame;
            // Returns only after 1.5 s pass with no frame queued.
            while (frames.TryTake(out frame, 1500)) {
            }
        }

        public static string Data(byte[] frame) {
            // Skips STX, type and pointer (three bytes) and leaves out ETX and the checksum, so an
            // eight-byte frame yields three characters of Windows-1252 text.
            return Encoding.GetEncoding(1252).GetString(frame, 3, frame.Length - 5);
        }

        public void Dispose() {
            socat.Kill();
            socat.WaitForExit();
            input.Close();
            output.Close();
        }
    }
}
