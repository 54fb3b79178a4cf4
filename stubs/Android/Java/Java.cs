// Stand-in for Mono.Android's Java.Lang.Object (the base of classes that implement Android interfaces) and
// Java.IO.File (a path).
namespace Java.Lang
{
    public class Object
    {
    }
}

namespace Java.IO
{
    public class File
    {
        public File(string path)
        {
            // The path is kept as given, so a relative path stays relative; Java resolves it
            // against the working directory.
            AbsolutePath = path;
        }

        public string AbsolutePath { get; }
    }
}
