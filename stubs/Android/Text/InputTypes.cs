// Stand-in for Mono.Android's Android.Text.InputTypes: the input types of a text field.
namespace Android.Text
{
    public enum InputTypes
    {
        Null = 0,
        TextVariationPassword = 128
    }
}
