// Stand-in for MvvmCross 3's Json plugin (Cirrious.MvvmCross.Plugins.Json.MvxJsonConverter): IMvxJsonConverter over
// Newtonsoft.Json. The platform setup registers it (the core resolves it and never registers it).
using Cirrious.CrossCore.Platform;
using Newtonsoft.Json;

namespace Cirrious.MvvmCross.Plugins.Json
{
    public class MvxJsonConverter : IMvxJsonConverter
    {
        public string SerializeObject(object toSerialise)
        {
            return JsonConvert.SerializeObject(toSerialise);
        }

        public T DeserializeObject<T>(string inputText)
        {
            return JsonConvert.DeserializeObject<T>(inputText);
        }
    }
}
