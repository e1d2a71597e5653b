namespace Solbevan.Virtual_RDS
{
	partial class ListSetupDlgBase
	{
		/// <summary>
		/// 필수 디자이너 변수입니다.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// 사용 중인 모든 리소스를 정리합니다.
		/// </summary>
		/// <param name="disposing">관리되는 리소스를 삭제해야 하면 true이고, 그렇지 않으면 false입니다.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form 디자이너에서 생성한 코드

		/// <summary>
		/// 디자이너 지원에 필요한 메서드입니다. 
		/// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ListSetupDlgBase));
			this.ItemList = new System.Windows.Forms.DataGridView();
			this.ItemSource = new System.Windows.Forms.BindingSource(this.components);
			this.Cancel = new System.Windows.Forms.Button();
			this.Save = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.ItemList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ItemSource)).BeginInit();
			this.SuspendLayout();
			// 
			// ItemList
			// 
			this.ItemList.AutoGenerateColumns = false;
			this.ItemList.AllowUserToAddRows = false;
			this.ItemList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.ItemList.DataSource = this.ItemSource;
			resources.ApplyResources(this.ItemList, "ItemList");
			this.ItemList.MultiSelect = false;
			this.ItemList.Name = "ItemList";
			this.ItemList.UserDeletedRow += new System.Windows.Forms.DataGridViewRowEventHandler(this.ItemList_UserDeletedRow);
			this.ItemList.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.ItemList_CellEndEdit);
			// 
			// Cancel
			// 
			resources.ApplyResources(this.Cancel, "Cancel");
			this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Cancel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(28)))), ((int)(((byte)(37)))), ((int)(((byte)(68)))));
			this.Cancel.Name = "Cancel";
			this.Cancel.UseVisualStyleBackColor = true;
			// 
			// Save
			// 
			resources.ApplyResources(this.Save, "Save");
			this.Save.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.Save.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(28)))), ((int)(((byte)(37)))), ((int)(((byte)(68)))));
			this.Save.Name = "Save";
			this.Save.UseVisualStyleBackColor = true;
			// 
			// ListSetupDlgBase
			// 
			this.AcceptButton = this.Save;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(28)))), ((int)(((byte)(37)))), ((int)(((byte)(68)))));
			this.CancelButton = this.Cancel;
			this.ControlBox = false;
			this.Controls.Add(this.ItemList);
			this.Controls.Add(this.Cancel);
			this.Controls.Add(this.Save);
			this.Name = "ListSetupDlgBase";
			((System.ComponentModel.ISupportInitialize)(this.ItemList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ItemSource)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		protected System.Windows.Forms.BindingSource ItemSource;
		protected System.Windows.Forms.DataGridView ItemList;
		protected System.Windows.Forms.Button Cancel;
		protected System.Windows.Forms.Button Save;
	}
}
