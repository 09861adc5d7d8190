// Stand-in for the Java types of Mono.Android (Java.IO, Java.Lang) that the Android stand-ins
// throw or hand out: the exceptions an Android call raises, file descriptors, char sequences.
using System;

namespace Java.Lang
{
    /// <summary>A Java text: its ToString() is the text.</summary>
    public interface ICharSequence
    {
    }

    public class IllegalStateException : Exception
    {
        public IllegalStateException(string message) : base(message)
        {
        }
    }
}

namespace Java.IO
{
    public class IOException : Exception
    {
        public IOException(string message) : base(message)
        {
        }
    }

    public class FileNotFoundException : IOException
    {
        public FileNotFoundException(string message) : base(message)
        {
        }
    }

    /// <summary>An open file: here the path of the file it stands for.</summary>
    public sealed class FileDescriptor
    {
        internal FileDescriptor(string path)
        {
            Path = path;
        }

        internal string Path { get; }
    }
}
