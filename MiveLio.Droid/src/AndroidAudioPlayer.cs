/*
 * Plays audio through one MediaPlayer, created in the constructor and reused for every source.
 * PlaySound plays a bundled asset right away. Open loads a path and installs a Prepared handler
 * that may start playback, then sets IsOpened and raises OpenCompleted. Check sets a source behind
 * a handler that only raises OpenCompleted, and reports whether that setup threw. Play, Pause,
 * Seek and the position queries act on whichever source was loaded last, and the player's
 * Completion is forwarded as PlayCompleted.
 */
using System;
using System.IO;
using Android.Content.Res;
using Android.Media;
using Android.Util;

namespace MiveLio
{
    public class AndroidAudioPlayer : IAudioPlayer
    {
        private const int bufferSize = 32768;

        private MediaPlayer mediaPlayer;
        /// <summary>
        /// The one Prepared handler of the last Open or Check; each call replaces it.
        /// </summary>
        private EventHandler prepared;
        public event EventHandler OpenCompleted;
        public event EventHandler PlayCompleted;

        public AndroidAudioPlayer()
        {
            mediaPlayer = new MediaPlayer();
            mediaPlayer.Completion += MediaPlayer_Completion;
        }
        public bool IsOpened { get; private set; }

        public void PlaySound(string name)
        {
            try
            {
                // name is a path inside the app's bundled assets, not a file on disk; if the asset
                // is missing or any setup step throws, the exception is swallowed and nothing
                // plays.
                AssetManager assets = Android.App.Application.Context.Assets;
                AssetFileDescriptor afd = assets.OpenFd(name);
                // Reset puts the player back in its idle state, which MediaPlayer requires before
                // a new data source can be set, whatever it was doing before.
                mediaPlayer.Reset();
                mediaPlayer.SetDataSource(afd.FileDescriptor, afd.StartOffset, afd.Length);
                afd.Close();
                // Prepare blocks until the source is ready, so Start can follow at once.
                mediaPlayer.Prepare();
                mediaPlayer.Start();

            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Returns true only when the first three bytes are the ASCII text ID3, the tag that can
        /// open an MP3 file; a file shorter than three bytes leaves zero bytes in the buffer, so
        /// the result is false.
        /// </summary>
        public bool IsFileMP3(string name)
        {
            byte[] buffer = new byte[3];
            int bytesRead;
            using (var stream = new FileStream(name, FileMode.Open))
            {
                stream.Position = 0;
                bytesRead = 0;
                do
                {
                    bytesRead += stream.Read(buffer, bytesRead, 3 - bytesRead);
                }
                while (bytesRead != 3 && stream.Position < stream.Length);
            }
            string header = System.Text.Encoding.UTF8.GetString(buffer);

            return header.Equals("ID3");
        }


        public void Open(string name, bool autoplay)
        {
            try
            {
                // Cleared first, so if any step below throws, IsOpened stays false.
                IsOpened = false;
                mediaPlayer.Stop();
                // The handler of an earlier call is removed, so only this call's autoplay counts.
                mediaPlayer.Prepared -= prepared;
                prepared = (s, e) =>
                {
                    if (autoplay) { mediaPlayer.Start(); }

                    IsOpened = true;
                    OpenCompleted?.Invoke(this, new EventArgs());
                };
                mediaPlayer.Prepared += prepared;
                mediaPlayer.Reset();
                mediaPlayer.SetDataSource(name);
                mediaPlayer.Prepare();

            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Sets name as the source without preparing it, returning false when stopping, resetting
        /// or setting the source throws and true otherwise; IsOpened is left as it was.
        /// </summary>
        public bool Check(string name)
        {
            try
            {
                mediaPlayer.Stop();
                mediaPlayer.Prepared -= prepared;
                prepared = (s, e) =>
                {
                    OpenCompleted?.Invoke(this, new EventArgs());
                };
                mediaPlayer.Prepared += prepared;
                mediaPlayer.Reset();
                mediaPlayer.SetDataSource(name);
                
            }
            catch(Exception)
            {
                return false;
            }
            return true;
        }

        public void Close()
        {
            IsOpened = false;
        }

        private void MediaPlayer_Completion(object sender, EventArgs e)
        {
            PlayCompleted?.Invoke(this, new EventArgs());
        }

        public void Pause()
        {
            mediaPlayer.Pause();
        }

        public void Play()
        {
            mediaPlayer.Start();
        }

        public void Release()
        {
            mediaPlayer.Stop();
        }

        public void Seek(long Position)
        {
            mediaPlayer.SeekTo((int)Position);
        }

        public long GetCurrentPosition()
        {

            // Falls back to 0 when reading the position throws, so callers always get a number.
            long position = 0;
            try
            {
                position = mediaPlayer.CurrentPosition;
            }
            catch(Exception)
            {
                position= 0;
            }
            return position;
        }

        public long GetLength()
        {
            return mediaPlayer.Duration;
        }

        public bool IsPlaying { get { return mediaPlayer.IsPlaying; } }
    }
}
