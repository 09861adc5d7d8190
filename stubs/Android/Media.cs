// Stand-in for Mono.Android's Android.Media.MediaPlayer, as a device without a speaker: it opens
// the file, reads the length of its MP3 stream from the first frame header, and lets the position
// follow the clock while it plays; no sound.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Android.App;

namespace Android.Media
{
    public class MediaPlayer
    {
        // Bitrates in kbit/s by bitrate index: MPEG 1 layer I, II, III, then MPEG 2/2.5 layer I, II and III.
        private static readonly int[][] bitrates =
        {
            new[] { 0, 32, 64, 96, 128, 160, 192, 224, 256, 288, 320, 352, 384, 416, 448 },
            new[] { 0, 32, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320, 384 },
            new[] { 0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320 },
            new[] { 0, 32, 48, 56, 64, 80, 96, 112, 128, 144, 160, 176, 192, 224, 256 },
            new[] { 0, 8, 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 144, 160 },
        };

        private readonly Stopwatch clock = new Stopwatch();
        private string path;
        private long offset;
        private long length;
        private bool prepared;
        private int duration;
        private int position;
        private Timer endTimer;
        private int generation;

        public event EventHandler Prepared;
        public event EventHandler Completion;

        public bool IsPlaying { get; private set; }

        public int Duration => prepared ? duration : 0;

        public int CurrentPosition => IsPlaying ? (int)Math.Min(position + clock.ElapsedMilliseconds, duration) : position;

        public void SetDataSource(string path)
        {
            if (!File.Exists(path))
                throw new Java.IO.IOException("setDataSource failed.");
            SetDataSource(new Java.IO.FileDescriptor(path), 0, new FileInfo(path).Length);
        }

        public void SetDataSource(Java.IO.FileDescriptor fd, long offset, long length)
        {
            if (this.path != null)
                throw new Java.Lang.IllegalStateException("setDataSource called in state " + (prepared ? "prepared" : "initialized"));
            if (!File.Exists(fd.Path))
                throw new Java.IO.IOException("setDataSource failed.");
            this.path = fd.Path;
            this.offset = offset;
            this.length = length;
        }

        /// <summary>
        /// Finds the first MPEG audio frame after an optional ID3v2 tag; the length is the bytes
        /// after the tag at that frame's bitrate. The listener hears of it on the UI thread.
        /// </summary>
        public void Prepare()
        {
            if (path == null)
                throw new Java.Lang.IllegalStateException("prepare called in state idle");
            long tag = 0;
            int kbps = 0;
            using (FileStream stream = File.OpenRead(path))
            {
                stream.Position = offset;
                byte[] head = ReadUpTo(stream, (int)Math.Min(length, 10));
                if (head.Length == 10 && head[0] == 'I' && head[1] == 'D' && head[2] == '3')
                    tag = 10 + (head[6] << 21 | head[7] << 14 | head[8] << 7 | head[9]) + ((head[5] & 0x10) != 0 ? 10 : 0);
                stream.Position = offset + tag;
                byte[] data = ReadUpTo(stream, (int)Math.Max(0, Math.Min(length - tag, 1 << 16)));
                for (int i = 0; i + 2 < data.Length && kbps == 0; i++)
                    kbps = FrameBitrate(data[i], data[i + 1], data[i + 2]);
            }
            if (kbps == 0)
                throw new Java.IO.IOException("Prepare failed.: status=0x1");
            // The whole stream is treated as constant bitrate at the first frame's rate. For
            // example, 1,000,000 bytes at 128 kbit/s gives 8,000,000 / 128 = 62,500 ms. A
            // variable-bitrate file can therefore get a duration other than the one Android
            // reports.
            duration = (int)((length - tag) * 8 / kbps);
            position = 0;
            prepared = true;
            Phone.Post(() => Prepared?.Invoke(this, EventArgs.Empty));
        }

        public void Start()
        {
            if (!prepared || IsPlaying)
                return;
            if (position >= duration)
                position = 0;
            IsPlaying = true;
            Run();
        }

        public void Pause()
        {
            if (!IsPlaying)
                return;
            position = CurrentPosition;
            IsPlaying = false;
            Halt();
        }

        public void SeekTo(int msec)
        {
            if (!prepared)
                return;
            bool playing = IsPlaying;
            Pause();
            position = Math.Max(0, Math.Min(msec, duration));
            if (playing)
                Start();
        }

        public void Stop()
        {
            Pause();
            prepared = false;
        }

        public void Reset()
        {
            Stop();
            path = null;
            position = 0;
        }

        private void Run()
        {
            clock.Restart();
            int run = ++generation;
            endTimer = new Timer(_ => Phone.Post(() =>
            {
                if (run != generation)
                    return;
                position = duration;
                IsPlaying = false;
                Halt();
                Completion?.Invoke(this, EventArgs.Empty);
            }), null, duration - position, Timeout.Infinite);
        }

        private void Halt()
        {
            generation++;
            clock.Stop();
            endTimer?.Dispose();
            endTimer = null;
        }

        private static byte[] ReadUpTo(Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            int read = 0, n;
            while (read < count && (n = stream.Read(buffer, read, count - read)) > 0)
                read += n;
            Array.Resize(ref buffer, read);
            return buffer;
        }

        /// <summary>The bitrate of an MPEG audio frame header starting with these bytes, or 0 if none.</summary>
        private static int FrameBitrate(byte b0, byte b1, byte b2)
        {
            int version = (b1 >> 3) & 3, layer = (b1 >> 1) & 3, index = b2 >> 4, rate = (b2 >> 2) & 3;
            if (b0 != 0xFF || (b1 & 0xE0) != 0xE0 || version == 1 || layer == 0 || index == 0 || index == 15 || rate == 3)
                return 0;
            int row = version == 3 ? 3 - layer : (layer == 3 ? 3 : 4);
            return bitrates[row][index];
        }
    }
}
