/*
 * Walks a menu tree depth-first and replaces each item's text with its entry in the language table
 * whenever that text is a key; execute() always returns an empty Hashtable.
 */
using System.Collections;
using System.Windows.Forms;

namespace GraphLib
{
	/// <summary>
	/// メニューの表示文字列を言語設定に従って書き換える
	/// </summary>
	public class SetMenuLanguageCommand : Command
	{
		private Menu.MenuItemCollection menuItems;
		private Hashtable languageSetting;

		public SetMenuLanguageCommand(Menu.MenuItemCollection menuItems, Hashtable languageSetting)
		{
			this.menuItems = menuItems;
			this.languageSetting = languageSetting;
		}

		public Hashtable execute()
		{
			setLanguage(menuItems);
			return new Hashtable();
		}

		/// <summary>
		/// Textが言語設定のキーであるメニューを、サブメニューも含めて書き換える
		/// </summary>
		private void setLanguage(Menu.MenuItemCollection items)
		{
			foreach(MenuItem item in items)
			{
				// An item with no entry keeps its text, but its submenus are still visited.
				if(languageSetting.ContainsKey(item.Text))
				{
					item.Text = (string)languageSetting[item.Text];
				}
				setLanguage(item.MenuItems);
			}
		}
	}
}
