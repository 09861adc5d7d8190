/*
 * Declares audio playback operations: opening, playing, pausing, seeking and closing a named file,
 * querying its length and position, and raising events when opening or playback completes.
 */
using System;
using Xamarin.Forms;

namespace MiveLio
{
    public interface IAudioPlayer
    {
        bool IsFileMP3(string name);

        void Open(string name, bool autoplay);

        bool Check(string name);

        void Close();

        void Play();

        void Pause();

        void Release();

        long GetLength();

        long GetCurrentPosition();

        void Seek(long Position);

        void PlaySound(string name);

        event EventHandler PlayCompleted;

        event EventHandler OpenCompleted;

        bool IsOpened { get; }

        bool IsPlaying { get; }
    }
}
