/*
 * Exposes an option data list that can be read and replaced.
 */
namespace MaterialUI
{
    public interface IOptionDataListContainer
    {
        OptionDataList optionDataList { get; set; }
    }
}
