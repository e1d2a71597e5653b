/*
 * A non-generic form that holds the grid, the binding source and the Save and Cancel buttons; a
 * finished cell edit or a row deletion enables Save.
 */
using System.Windows.Forms;

namespace Solbevan.Virtual_RDS
{
	public partial class ListSetupDlgBase : Form
    {
		public ListSetupDlgBase()
		{
			InitializeComponent();
		}

		protected void ItemList_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
			Save.Enabled = true;
		}

		protected void ItemList_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
		{
			Save.Enabled = true;
		}
    }
}
