/*
 * List box that wraps each generated item in a Button and uses items that are already Buttons as
 * their own containers.
 */
namespace Zenmezo.Controls
{
	public class CustomListBox : System.Windows.Controls.ListBox
	{
		public CustomListBox()
		{
		}

		protected override System.Windows.DependencyObject GetContainerForItemOverride()
		{
			return new System.Windows.Controls.Button();
		}

		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			return item is System.Windows.Controls.Button;
		}
	}
}
