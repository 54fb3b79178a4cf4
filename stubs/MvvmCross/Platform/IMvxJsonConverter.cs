// Stand-in for MvvmCross 3 (Cirrious.CrossCore.Platform.IMvxJsonConverter): the JSON text of an object and back.
namespace Cirrious.CrossCore.Platform
{
    public interface IMvxJsonConverter
    {
        string SerializeObject(object toSerialise);
        T DeserializeObject<T>(string inputText);
    }
}
