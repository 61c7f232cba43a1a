/*
 * Options naming which variant of a control to create, such as label, icon or layout.
 */
namespace MaterialUI
{
    public enum InstantiationOptions
    {
        None,
        Label,
        Icon,
        Raised,
        Mini,
        HasContent,
        HasDropdown,
        HasInputField,
        Discrete,
        Light,
        Vertical,
        Fitted,
        HasLayoutHorizontal,
        HasLayoutVertical
    }
}
