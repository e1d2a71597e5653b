// Stand-in for the RDS encoder device, which this machine lacks: a plain console program on the device end
// of a serial line (e.g. the ENCODER end of a socat pty pair). It reads the frames that Virtual_RDS sends
// (STX, type, pointer, data, ETX, then the XOR checksum of every byte before it), answers NACK to a bad
// checksum or an unknown password and ACK otherwise, remembers which device the last password selected, and
// prints each station-name page and radiotext when it changes.
// Usage: mono RdsEncoder.exe <device end path> <password of RDS 1> [<password of RDS 2> ...]
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Solbevan.RdsEncoder {
    static class Program {
        const byte STX = 0x02, ETX = 0x03, ACK = 0x06, NACK = 0x15;
        const byte PassCode = 0x08, PsnPageCode = 0x1C, RtCode = 0x07;

        static int Main(string[] args) {
            if (args.Length < 2) {
                Console.Error.WriteLine("usage: RdsEncoder <device end path> <password of RDS 1> [<password of RDS 2> ...]");
                return 1;
            }
            List<string> passwords = new List<string>(args);
            passwords.RemoveAt(0);
            Encoding text = Encoding.GetEncoding(1252);
            Dictionary<string, string> shown = new Dictionary<string, string>();
            int device = 0;
            using (FileStream input = new FileStream(args[0], FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1))
            using (FileStream output = new FileStream(args[0], FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1)) {
                List<byte> frame = new List<byte>();
                int b;
                while ((b = input.ReadByte()) >= 0) {
                    if (frame.Count == 0 && b != STX) {
                        continue;
                    }
                    frame.Add((byte)b);
                    // The byte after ETX is the checksum: the frame is complete.
                    if (frame.Count < 5 || frame[frame.Count - 2] != ETX) {
                        continue;
                    }
                    byte sum = 0;
                    for (int i = 0; i < frame.Count - 1; i++) {
                        sum ^= frame[i];
                    }
                    byte type = frame[1], pointer = frame[2];
                    string data = text.GetString(frame.ToArray(), 3, frame.Count - 5);
                    byte answer = ACK;
                    if (sum != frame[frame.Count - 1]) {
                        answer = NACK;
                    }
                    else if (type == PassCode) {
                        int index = passwords.IndexOf(data);
                        if (index < 0) {
                            answer = NACK;
                        }
                        else {
                            device = index + 1;
                        }
                    }
                    else if (type == PsnPageCode && data.Length > 3) {
                        // Page row, two rotation digits, then the 8 characters of the page.
                        Show(shown, device, "PSN", pointer, data.Substring(3));
                    }
                    else if (type == RtCode && data.Length > 2) {
                        // Two rotation digits, then 64 characters of radiotext.
                        Show(shown, device, "RT", pointer, data.Substring(2).TrimEnd());
                    }
                    output.WriteByte(answer);
                    output.Flush();
                    frame.Clear();
                }
            }
            return 0;
        }

        static void Show(Dictionary<string, string> shown, int device, string kind, int pointer, string text) {
            string key = device + kind + pointer;
            string before;
            if (shown.TryGetValue(key, out before) && before == text) {
                return;
            }
            shown[key] = text;
            Console.WriteLine("RDS {0} {1} {2}: {3}", device, kind, pointer, text);
        }
    }
}
