/*
 * A plain bag of settable values: an index, a name, a second index and a serialized object string.
 */
using System;

namespace Amt2k.Core
{
    public class DetailParameters
    {
        public int Index { get; set; }
        public String Name { get; set; }
        public int IndexAux { get; set; }
        public String SerializedObject { get; set; }
    }
}
