// Stand-ins for three MaterialUI types (not the library itself): the game's MaterialUI interfaces
// name them and call none of their members.
namespace MaterialUI
{
    public class OptionDataList
    {
    }

    public class RippleData
    {
    }

    public class MaterialInputField
    {
    }
}
