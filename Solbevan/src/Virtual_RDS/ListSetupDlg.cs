/*
 * Shows a list of T in a grid with one text column for each public instance property. The grid
 * edits clones of the items, which are copied into the caller's list only when Save is clicked.
 * The constructor runs in this order: designer setup, then column creation, then storing the list,
 * then filling the binding source. Closing with Cancel leaves the caller's list unchanged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Reflection;

namespace Solbevan.Virtual_RDS
{
	public partial class ListSetupDlg<T> : ListSetupDlgBase where T : ICloneable
    {
		/// <summary>
		/// The title comes from the type name, for example "ListItem" gives "List Item".
		/// </summary>
		public ListSetupDlg(List<T> list)
			: this(list, SplitPascalCaseString(typeof(T).Name))
		{
		}

		public ListSetupDlg(List<T> list, string title)
		{
			InitializeComponent();
			InitializeSource();
			this.Text = title;
			this.items = list;
			SetupControls();
		}

		public T Selected
		{
			get
			{
				// Returns the bound clone, not the original list entry.
				return ItemList.CurrentRow == null ? default(T) : (T)ItemList.CurrentRow.DataBoundItem;
			}
		}

		static string SplitPascalCaseString(string source)
		{
			// Each capital letter gets a leading space, and the leading space is then trimmed, so
			// "ABItem" becomes "A B Item".
			return Regex.Replace(source, "[A-Z]", " $&").Trim();
		}

		void InitializeSource()
		{
			var properties = typeof(T).GetProperties(BindingFlags.Instance | BindingFlags.Public);

			// Setting a Type gives the binding source the item schema before any items are added.
			// Columns bind through DataPropertyName because AutoGenerateColumns is off.
			ItemSource.DataSource = typeof(T);
			
			foreach (var item in properties)
			{
				DataGridViewColumn column = new DataGridViewTextBoxColumn();
				column.DataPropertyName = item.Name;
				column.Name = item.Name + "Column";
				column.HeaderText = item.Name;
				ItemList.Columns.Add(column);
			}
		}

		void SetupControls()
		{
			foreach (var item in items)
			{
				ItemSource.Add(item.Clone());
			}

			ItemList.UserDeletedRow += new DataGridViewRowEventHandler(ItemList_UserDeletedRow);
			ItemList.CellEndEdit += new DataGridViewCellEventHandler(ItemList_CellEndEdit);
		}

		private void Save_Click(object sender, EventArgs e)
		{
			// Clearing and refilling keeps the caller's list instance and carries row deletions
			// into it.
			items.Clear();

			foreach (T item in this.ItemSource)
			{
				items.Add(item);
			}
		}

		private List<T> items = null;
	}
}
