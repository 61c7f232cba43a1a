/*
 * Bound to an input field by Init, then reports whether text is valid.
 */
namespace MaterialUI
{
	public interface ITextValidator
	{
		void Init(MaterialInputField materialInputField);

		bool IsTextValid();
	}
}
