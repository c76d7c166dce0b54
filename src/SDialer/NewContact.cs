/*
 * Holds a form for entering a new Pocket Outlook contact: names, company, a memo, a photo and one
 * phone number whose type is picked in the combo box. New resets the fields to a given number and
 * shows the form. Closing the form, the Detail menu or the next New copies the fields into
 * ContactItm through AddContact, which creates the item only once per New. Closing is cancelled
 * and the form is only hidden, so one instance is reused. When the input panel's state changes,
 * the tab control, memo box and scroll bar shrink by its height, and the scroll bar moves
 * pnGeneral by setting a negative Top.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using WindowsCE.Win32;
using Microsoft.WindowsCE.Forms;
using Microsoft.WindowsMobile.Forms;
using Microsoft.WindowsMobile.PocketOutlook;

namespace SDialer
{
	/// <summary>
	/// 新規コンタクト登録フォーム
	/// </summary>
	public class NewContact : System.Windows.Forms.Form
	{
        /// <summary>
        /// Window message id that New sends to the handle saved in hWnd while the picture dialog is
        /// open.
        /// </summary>
        private const int WM_CLOSE = 0x0010;
		/// <summary>
		/// Pocket Outlook のコンタクトアイテムのコレクション
		/// </summary>
		public ContactCollection collContacts;	// Contact collection

		/// <summary>
		/// Pocket Outlook のコンタクトアイテム
		/// </summary>
		private  Contact ContactItm = null;		// Contact item
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		private TextBoxSIP textBox5;
		private Microsoft.WindowsCE.Forms.InputPanel inputPanel1;
		private System.Windows.Forms.MenuItem mnDetail;
		private System.Windows.Forms.MenuItem mnCancel;
		private System.Windows.Forms.VScrollBar vScrollBarGeneral;
		private System.Windows.Forms.Panel pnGeneral;
		private System.Windows.Forms.ComboBox comboBox1;
		private SDialer.AddEditLabel CallNumber;
		private SDialer.AddEditLabel tbCompanyName;
		private SDialer.AddEditLabel lbCompanyName;
		private SDialer.AddEditLabel tbLastName;
		private SDialer.AddEditLabel tbMiddleName;
		private SDialer.AddEditLabel tbFirstName;
		private SDialer.AddEditLabel lbLastName;
		private SDialer.AddEditLabel lbMiddleName;
		private SDialer.AddEditLabel lbFirstName;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Button btPictClear;
		private System.Windows.Forms.Button btPictSelect;
		private SDialer.PictureBoxEx pictPhoto;
		private System.Windows.Forms.Label lbPhoto;
        /// <summary>
        /// True only while btPictSelect_Click has the picture dialog open; New reads it to decide
        /// whether to send WM_CLOSE.
        /// </summary>
        private bool  blPictDialog = false;
        /// <summary>
        /// Set from GetActiveWindow each time this form loses activation, for example when the
        /// picture dialog opens over it.
        /// </summary>
        private IntPtr hWnd;
        /// <summary>
        /// An empty name means no photo to store; AddContact only calls SetPicture when it is
        /// non-empty.
        /// </summary>
        private string strPictFileName = "";
		private int intDlgHeight;
		private int intScrollBarHeight;
		protected System.Drawing.SizeF ScaleFactor = new System.Drawing.SizeF(1f, 1f);
		public  NewContact()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
			// The designed heights, which inputPanel1_EnabledChanged shrinks by the input panel's.
			intDlgHeight = tabControl1.Height;
			intScrollBarHeight = vScrollBarGeneral.Height;
		}

		#region Windows フォーム デザイナで生成されたコード 
		#region 変数
		private System.Windows.Forms.MainMenu mainMenu1;
		#endregion
		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{ 
            base.Dispose(disposing);
		}

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewContact));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.mnDetail = new System.Windows.Forms.MenuItem();
            this.mnCancel = new System.Windows.Forms.MenuItem();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.vScrollBarGeneral = new System.Windows.Forms.VScrollBar();
            this.pnGeneral = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.pictPhoto = new SDialer.PictureBoxEx();
            this.CallNumber = new SDialer.AddEditLabel();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.lbFirstName = new SDialer.AddEditLabel();
            this.tbFirstName = new SDialer.AddEditLabel();
            this.lbMiddleName = new SDialer.AddEditLabel();
            this.tbMiddleName = new SDialer.AddEditLabel();
            this.lbLastName = new SDialer.AddEditLabel();
            this.tbLastName = new SDialer.AddEditLabel();
            this.lbCompanyName = new SDialer.AddEditLabel();
            this.tbCompanyName = new SDialer.AddEditLabel();
            this.lbPhoto = new System.Windows.Forms.Label();
            this.btPictSelect = new System.Windows.Forms.Button();
            this.btPictClear = new System.Windows.Forms.Button();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.textBox5 = new SDialer.TextBoxSIP();
            this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel();
            this.mainMenu1.MenuItems.Add(this.mnDetail);
            this.mainMenu1.MenuItems.Add(this.mnCancel);
            //
            // mnDetail
            //
            this.mnDetail.Enabled = ((bool)(resources.GetObject("mnDetail.Enabled")));
            this.mnDetail.Text = resources.GetString("mnDetail.Text");
            this.mnDetail.Click += new System.EventHandler(this.btDetail_Click);
            //
            // mnCancel
            //
            this.mnCancel.Enabled = ((bool)(resources.GetObject("mnCancel.Enabled")));
            this.mnCancel.Text = resources.GetString("mnCancel.Text");
            this.mnCancel.Click += new System.EventHandler(this.mnCancel_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Font = ((System.Drawing.Font)(resources.GetObject("tabControl1.Font")));
            this.tabControl1.Location = ((System.Drawing.Point)(resources.GetObject("tabControl1.Location")));
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = ((System.Drawing.Size)(resources.GetObject("tabControl1.Size")));
            this.tabControl1.Visible = ((bool)(resources.GetObject("tabControl1.Visible")));
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.vScrollBarGeneral);
            this.tabPage1.Controls.Add(this.pnGeneral);
            this.tabPage1.Location = ((System.Drawing.Point)(resources.GetObject("tabPage1.Location")));
            this.tabPage1.Size = ((System.Drawing.Size)(resources.GetObject("tabPage1.Size")));
            this.tabPage1.Text = resources.GetString("tabPage1.Text");
            // 
            // vScrollBarGeneral
            // 
            this.vScrollBarGeneral.Location = ((System.Drawing.Point)(resources.GetObject("vScrollBarGeneral.Location")));
            this.vScrollBarGeneral.Size = ((System.Drawing.Size)(resources.GetObject("vScrollBarGeneral.Size")));
            this.vScrollBarGeneral.Visible = ((bool)(resources.GetObject("vScrollBarGeneral.Visible")));
            this.vScrollBarGeneral.ValueChanged += new System.EventHandler(this.vScrollBarGeneral_ValueChanged);
            // 
            // pnGeneral
            // 
            this.pnGeneral.Controls.Add(this.panel2);
            this.pnGeneral.Controls.Add(this.CallNumber);
            this.pnGeneral.Controls.Add(this.comboBox1);
            this.pnGeneral.Controls.Add(this.lbFirstName);
            this.pnGeneral.Controls.Add(this.tbFirstName);
            this.pnGeneral.Controls.Add(this.lbMiddleName);
            this.pnGeneral.Controls.Add(this.tbMiddleName);
            this.pnGeneral.Controls.Add(this.lbLastName);
            this.pnGeneral.Controls.Add(this.tbLastName);
            this.pnGeneral.Controls.Add(this.lbCompanyName);
            this.pnGeneral.Controls.Add(this.tbCompanyName);
            this.pnGeneral.Controls.Add(this.lbPhoto);
            this.pnGeneral.Controls.Add(this.btPictSelect);
            this.pnGeneral.Controls.Add(this.btPictClear);
            this.pnGeneral.Location = ((System.Drawing.Point)(resources.GetObject("pnGeneral.Location")));
            this.pnGeneral.Size = ((System.Drawing.Size)(resources.GetObject("pnGeneral.Size")));
            this.pnGeneral.Visible = ((bool)(resources.GetObject("pnGeneral.Visible")));
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.SystemColors.WindowFrame;
            this.panel2.Controls.Add(this.pictPhoto);
            this.panel2.Location = ((System.Drawing.Point)(resources.GetObject("panel2.Location")));
            this.panel2.Size = ((System.Drawing.Size)(resources.GetObject("panel2.Size")));
            this.panel2.Visible = ((bool)(resources.GetObject("panel2.Visible")));
            // 
            // pictPhoto
            // 
            this.pictPhoto.Font = ((System.Drawing.Font)(resources.GetObject("pictPhoto.Font")));
            this.pictPhoto.Location = ((System.Drawing.Point)(resources.GetObject("pictPhoto.Location")));
            this.pictPhoto.Size = ((System.Drawing.Size)(resources.GetObject("pictPhoto.Size")));
            this.pictPhoto.Text = resources.GetString("pictPhoto.Text");
            this.pictPhoto.Visible = ((bool)(resources.GetObject("pictPhoto.Visible")));
            this.pictPhoto.Click += new System.EventHandler(this.btPictSelect_Click);
            // 
            // CallNumber
            // 
            this.CallNumber.BorderColor = System.Drawing.SystemColors.GrayText;
            this.CallNumber.Editable = true;
            this.CallNumber.EmptyText = "-- Phone Number --";
            this.CallNumber.FocusedBkgColor = System.Drawing.SystemColors.Highlight;
            this.CallNumber.FocusudTextColor = System.Drawing.SystemColors.Window;
            this.CallNumber.Font = ((System.Drawing.Font)(resources.GetObject("CallNumber.Font")));
            this.CallNumber.Location = ((System.Drawing.Point)(resources.GetObject("CallNumber.Location")));
            this.CallNumber.Size = ((System.Drawing.Size)(resources.GetObject("CallNumber.Size")));
            this.CallNumber.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.CallNumber.Underlined = true;
            this.CallNumber.Visible = ((bool)(resources.GetObject("CallNumber.Visible")));
            // 
            // comboBox1
            // 
            this.comboBox1.Font = ((System.Drawing.Font)(resources.GetObject("comboBox1.Font")));
            this.comboBox1.Items.Add(resources.GetString("comboBox1.Items"));
            this.comboBox1.Items.Add(resources.GetString("comboBox1.Items1"));
            this.comboBox1.Items.Add(resources.GetString("comboBox1.Items2"));
            this.comboBox1.Items.Add(resources.GetString("comboBox1.Items3"));
            this.comboBox1.Items.Add(resources.GetString("comboBox1.Items4"));
            this.comboBox1.Items.Add(resources.GetString("comboBox1.Items5"));
            this.comboBox1.Items.Add(resources.GetString("comboBox1.Items6"));
            this.comboBox1.Items.Add(resources.GetString("comboBox1.Items7"));
            this.comboBox1.Items.Add(resources.GetString("comboBox1.Items8"));
            this.comboBox1.Items.Add(resources.GetString("comboBox1.Items9"));
            this.comboBox1.Items.Add(resources.GetString("comboBox1.Items10"));
            this.comboBox1.Location = ((System.Drawing.Point)(resources.GetObject("comboBox1.Location")));
            this.comboBox1.Size = ((System.Drawing.Size)(resources.GetObject("comboBox1.Size")));
            this.comboBox1.Visible = ((bool)(resources.GetObject("comboBox1.Visible")));
            // 
            // lbFirstName
            // 
            this.lbFirstName.Font = ((System.Drawing.Font)(resources.GetObject("lbFirstName.Font")));
            this.lbFirstName.Location = ((System.Drawing.Point)(resources.GetObject("lbFirstName.Location")));
            this.lbFirstName.Size = ((System.Drawing.Size)(resources.GetObject("lbFirstName.Size")));
            this.lbFirstName.Text = resources.GetString("lbFirstName.Text");
            this.lbFirstName.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.lbFirstName.Visible = ((bool)(resources.GetObject("lbFirstName.Visible")));
            // 
            // tbFirstName
            // 
            this.tbFirstName.BorderColor = System.Drawing.SystemColors.GrayText;
            this.tbFirstName.Editable = true;
            this.tbFirstName.FocusedBkgColor = System.Drawing.SystemColors.Highlight;
            this.tbFirstName.FocusudTextColor = System.Drawing.SystemColors.Window;
            this.tbFirstName.Font = ((System.Drawing.Font)(resources.GetObject("tbFirstName.Font")));
            this.tbFirstName.Location = ((System.Drawing.Point)(resources.GetObject("tbFirstName.Location")));
            this.tbFirstName.Size = ((System.Drawing.Size)(resources.GetObject("tbFirstName.Size")));
            this.tbFirstName.ToUpperFLetter = true;
            this.tbFirstName.Underlined = true;
            this.tbFirstName.Visible = ((bool)(resources.GetObject("tbFirstName.Visible")));
            // 
            // lbMiddleName
            // 
            this.lbMiddleName.Font = ((System.Drawing.Font)(resources.GetObject("lbMiddleName.Font")));
            this.lbMiddleName.Location = ((System.Drawing.Point)(resources.GetObject("lbMiddleName.Location")));
            this.lbMiddleName.Size = ((System.Drawing.Size)(resources.GetObject("lbMiddleName.Size")));
            this.lbMiddleName.Text = resources.GetString("lbMiddleName.Text");
            this.lbMiddleName.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.lbMiddleName.Visible = ((bool)(resources.GetObject("lbMiddleName.Visible")));
            // 
            // tbMiddleName
            // 
            this.tbMiddleName.BorderColor = System.Drawing.SystemColors.GrayText;
            this.tbMiddleName.Editable = true;
            this.tbMiddleName.FocusedBkgColor = System.Drawing.SystemColors.Highlight;
            this.tbMiddleName.FocusudTextColor = System.Drawing.SystemColors.Window;
            this.tbMiddleName.Font = ((System.Drawing.Font)(resources.GetObject("tbMiddleName.Font")));
            this.tbMiddleName.Location = ((System.Drawing.Point)(resources.GetObject("tbMiddleName.Location")));
            this.tbMiddleName.Size = ((System.Drawing.Size)(resources.GetObject("tbMiddleName.Size")));
            this.tbMiddleName.ToUpperFLetter = true;
            this.tbMiddleName.Underlined = true;
            this.tbMiddleName.Visible = ((bool)(resources.GetObject("tbMiddleName.Visible")));
            // 
            // lbLastName
            // 
            this.lbLastName.Font = ((System.Drawing.Font)(resources.GetObject("lbLastName.Font")));
            this.lbLastName.Location = ((System.Drawing.Point)(resources.GetObject("lbLastName.Location")));
            this.lbLastName.Size = ((System.Drawing.Size)(resources.GetObject("lbLastName.Size")));
            this.lbLastName.Text = resources.GetString("lbLastName.Text");
            this.lbLastName.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.lbLastName.Visible = ((bool)(resources.GetObject("lbLastName.Visible")));
            // 
            // tbLastName
            // 
            this.tbLastName.BorderColor = System.Drawing.SystemColors.GrayText;
            this.tbLastName.Editable = true;
            this.tbLastName.FocusedBkgColor = System.Drawing.SystemColors.Highlight;
            this.tbLastName.FocusudTextColor = System.Drawing.SystemColors.Window;
            this.tbLastName.Font = ((System.Drawing.Font)(resources.GetObject("tbLastName.Font")));
            this.tbLastName.Location = ((System.Drawing.Point)(resources.GetObject("tbLastName.Location")));
            this.tbLastName.Size = ((System.Drawing.Size)(resources.GetObject("tbLastName.Size")));
            this.tbLastName.ToUpperFLetter = true;
            this.tbLastName.Underlined = true;
            this.tbLastName.Visible = ((bool)(resources.GetObject("tbLastName.Visible")));
            // 
            // lbCompanyName
            // 
            this.lbCompanyName.Font = ((System.Drawing.Font)(resources.GetObject("lbCompanyName.Font")));
            this.lbCompanyName.Location = ((System.Drawing.Point)(resources.GetObject("lbCompanyName.Location")));
            this.lbCompanyName.Size = ((System.Drawing.Size)(resources.GetObject("lbCompanyName.Size")));
            this.lbCompanyName.Text = resources.GetString("lbCompanyName.Text");
            this.lbCompanyName.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.lbCompanyName.Visible = ((bool)(resources.GetObject("lbCompanyName.Visible")));
            // 
            // tbCompanyName
            // 
            this.tbCompanyName.BorderColor = System.Drawing.SystemColors.GrayText;
            this.tbCompanyName.Editable = true;
            this.tbCompanyName.FocusedBkgColor = System.Drawing.SystemColors.Highlight;
            this.tbCompanyName.FocusudTextColor = System.Drawing.SystemColors.Window;
            this.tbCompanyName.Font = ((System.Drawing.Font)(resources.GetObject("tbCompanyName.Font")));
            this.tbCompanyName.Location = ((System.Drawing.Point)(resources.GetObject("tbCompanyName.Location")));
            this.tbCompanyName.Size = ((System.Drawing.Size)(resources.GetObject("tbCompanyName.Size")));
            this.tbCompanyName.ToUpperFLetter = true;
            this.tbCompanyName.Underlined = true;
            this.tbCompanyName.Visible = ((bool)(resources.GetObject("tbCompanyName.Visible")));
            // 
            // lbPhoto
            // 
            this.lbPhoto.Font = ((System.Drawing.Font)(resources.GetObject("lbPhoto.Font")));
            this.lbPhoto.Location = ((System.Drawing.Point)(resources.GetObject("lbPhoto.Location")));
            this.lbPhoto.Size = ((System.Drawing.Size)(resources.GetObject("lbPhoto.Size")));
            this.lbPhoto.Text = resources.GetString("lbPhoto.Text");
            this.lbPhoto.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbPhoto.TextAlign")));
            this.lbPhoto.Visible = ((bool)(resources.GetObject("lbPhoto.Visible")));
            // 
            // btPictSelect
            // 
            this.btPictSelect.Font = ((System.Drawing.Font)(resources.GetObject("btPictSelect.Font")));
            this.btPictSelect.Location = ((System.Drawing.Point)(resources.GetObject("btPictSelect.Location")));
            this.btPictSelect.Size = ((System.Drawing.Size)(resources.GetObject("btPictSelect.Size")));
            this.btPictSelect.Text = resources.GetString("btPictSelect.Text");
            this.btPictSelect.Visible = ((bool)(resources.GetObject("btPictSelect.Visible")));
            this.btPictSelect.Click += new System.EventHandler(this.btPictSelect_Click);
            // 
            // btPictClear
            // 
            this.btPictClear.Font = ((System.Drawing.Font)(resources.GetObject("btPictClear.Font")));
            this.btPictClear.Location = ((System.Drawing.Point)(resources.GetObject("btPictClear.Location")));
            this.btPictClear.Size = ((System.Drawing.Size)(resources.GetObject("btPictClear.Size")));
            this.btPictClear.Text = resources.GetString("btPictClear.Text");
            this.btPictClear.Visible = ((bool)(resources.GetObject("btPictClear.Visible")));
            this.btPictClear.Click += new System.EventHandler(this.btPictClear_Click);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.textBox5);
            this.tabPage2.Location = ((System.Drawing.Point)(resources.GetObject("tabPage2.Location")));
            this.tabPage2.Size = ((System.Drawing.Size)(resources.GetObject("tabPage2.Size")));
            this.tabPage2.Text = resources.GetString("tabPage2.Text");
            // 
            // textBox5
            // 
            this.textBox5.Font = ((System.Drawing.Font)(resources.GetObject("textBox5.Font")));
            this.textBox5.Location = ((System.Drawing.Point)(resources.GetObject("textBox5.Location")));
            this.textBox5.MaxLength = ((int)(resources.GetObject("textBox5.MaxLength")));
            this.textBox5.Multiline = ((bool)(resources.GetObject("textBox5.Multiline")));
            this.textBox5.PasswordChar = ((char)(resources.GetObject("textBox5.PasswordChar")));
            this.textBox5.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("textBox5.ScrollBars")));
            this.textBox5.Size = ((System.Drawing.Size)(resources.GetObject("textBox5.Size")));
            this.textBox5.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("textBox5.TextAlign")));
            this.textBox5.Visible = ((bool)(resources.GetObject("textBox5.Visible")));
            this.textBox5.WordWrap = ((bool)(resources.GetObject("textBox5.WordWrap")));
            this.textBox5.GotFocus += new System.EventHandler(this.textBox5_GotFocus);
            this.textBox5.TextChanged += new System.EventHandler(this.textBox5_TextChanged);
            // 
            // inputPanel1
            // 
            this.inputPanel1.EnabledChanged += new System.EventHandler(this.inputPanel1_EnabledChanged);
            // 
            // NewContact
            // 
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Controls.Add(this.tabControl1);
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Text = resources.GetString("$this.Text");
            this.Deactivate += new System.EventHandler(this.NewContact_Deactivate);
            this.Activated += new System.EventHandler(this.NewContact_Activated);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.NewContact_Closing);

        }
		#endregion
		/// <summary>
		/// ユーザー情報の入力画面内容をコンタクトアイテムに書き込みます
		/// </summary>
		private void AddContact(){

			// コンタクトアイテムがないときは追加する
			if (collContacts.AllowNew && ContactItm == null)
			{
				// AddNew runs only while ContactItm is null, so later saves for the same entry
				// update one item rather than adding duplicates. If AllowNew is false, ContactItm
				// stays null and nothing below is written. collContacts must be assigned before
				// this runs.
				ContactItm = collContacts.AddNew();
			}

			if (ContactItm != null){
                // 写真ファイルがあるときは写真も登録
                if (strPictFileName.Length > 0){
                    ContactItm.SetPicture(strPictFileName);
                }

                ContactItm.FirstName = tbFirstName.Text;			// 名
				ContactItm.MiddleName = tbMiddleName.Text;			// ミドルネーム
				ContactItm.LastName = tbLastName.Text;				// 姓
				ContactItm.CompanyName = tbCompanyName.Text;		// 会社名
				ContactItm.Body = textBox5.Text;					// メモ欄
				// Only one phone field is written. The case numbers follow the order of
				// comboBox1's items, so index 5 stores CallNumber in HomeTelephoneNumber. An index
				// outside 0 to 10, such as -1, writes no number.
				switch(comboBox1.SelectedIndex){
					case 0 :
						ContactItm.MobileTelephoneNumber = CallNumber.Text;    // 携帯電話
						break;
					case 1 :
						ContactItm.BusinessTelephoneNumber = CallNumber.Text;  // 勤務先
						break;
					case 2 :
						ContactItm.Business2TelephoneNumber = CallNumber.Text; // 勤務先2
						break;
					case 3 :
						ContactItm.CompanyTelephoneNumber = CallNumber.Text;   // 会社代表番号
						break;
					case 4 :
						ContactItm.AssistantTelephoneNumber = CallNumber.Text; // アシスタント(助手)
						break;
					case 5 :
						ContactItm.HomeTelephoneNumber = CallNumber.Text;       // 自宅
						break;
					case 6 :
						ContactItm.Home2TelephoneNumber = CallNumber.Text;      // 自宅2
						break;
					case 7 :
						ContactItm.RadioTelephoneNumber = CallNumber.Text;      // 無線
						break;
					case 8 :
						ContactItm.CarTelephoneNumber = CallNumber.Text;        // 車
						break;
					case 9 :
						ContactItm.BusinessFaxNumber = CallNumber.Text;         // ＦＡＸ(勤務先)
						break;
					case 10 :
						ContactItm.HomeFaxNumber = CallNumber.Text;             // ＦＡＸ(自宅)
						break;
				}
                // Until Update runs, the values set above are only on the item and not in the
                // store.
                ContactItm.Update();    // コンタクトアイテムを更新
                
			}

		}

        /// <summary>
        ///  クローズ時に、コンタクトアイテムに登録してキャンセル
        /// </summary>
		private void NewContact_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Save first, then cancel the close and hide, so the form survives and New can show it
			// again.
			AddContact();
			e.Cancel = true;
			this.Hide();            // 非表示にする
		}
		/// <summary>
		/// アクティブになったら、入力パネルの状態に合わせて領域を調整
		/// </summary>
		private void NewContact_Activated(object sender, System.EventArgs e){
			// The input panel may have opened or closed while another window was active, so the
			// layout is recomputed on return.
			inputPanel1_EnabledChanged(sender, e);
		}
		/// <summary>
		/// ディアクティブになったら、表示中のウインドウハンドルを保存
		/// </summary>
		private void NewContact_Deactivate(object sender, System.EventArgs e)
		{
            hWnd = Windows.GetActiveWindow();
		}

		/// <summary>
		/// コンタクトアイテムの追加
		/// </summary>
		/// <param name="phNum">追加する電話番号</param>
		public void New(string phNum){

            // 写真ダイアログを表示中のときは、写真ダイアログを閉じる
            if (blPictDialog)
            {
                // Sent to the window recorded at deactivation, so the open picture dialog closes
                // before the fields are reset.
                Microsoft.WindowsCE.Forms.Message msg = Microsoft.WindowsCE.Forms.Message.Create(hWnd,
                    NewContact.WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
                Microsoft.WindowsCE.Forms.MessageWindow.SendMessage(ref msg);
            }

            // 現在編集しているコンタクトアイテムがあるときは登録する
            if (this.Visible)
            {
                // A visible form still shows a previous entry, so it is saved before the fields
                // are cleared.
                AddContact();
            }

            // Dropping the item makes the next AddContact create a new contact instead of
            // overwriting the previous one.
            ContactItm = null;						// コンタクトアイテムを破棄
            strPictFileName = "";
            tbFirstName.Text = "";					// 名前欄クリア
            tbMiddleName.Text = "";					// ミドルネーム欄クリア
			tbLastName.Text = "";					// 姓欄クリア
			tbCompanyName.Text = "";				// 会社名クリア
			textBox5.Text = "";						// メモ欄クリア
			// Index 0 selects the mobile number field in AddContact.
			comboBox1.SelectedIndex = 0;
			pictPhoto.Image=null;
            CallNumber.Text = phNum;                 // 電話番号欄に、渡された番号
            this.Show();
		}

		/// <summary>
		/// 詳細ボタンが押されたとき、コンタクトアイテムを登録し、詳細を表示
		/// </summary>
		private void btDetail_Click(object sender, System.EventArgs e){
			// Saves before hiding so that Outlook's own dialog opens on current data. ContactItm
			// is null when AddNew was not allowed, and then no dialog is shown.
			AddContact();		// コンタクトアイテムに登録し

			this.Hide();		// 非表示にする

			if (ContactItm != null){    // コンタクトアイテムがあるとき
				ContactItm.ShowDialog();
			}
		}

		/// <summary>
		/// キャンセルボタンが押されたとき非表示にする
		/// </summary>
		private void mnCancel_Click(object sender, System.EventArgs e){
			// Hiding does not raise Closing, so nothing is saved here. The next New sees Visible
			// false and discards these entries.
			this.Hide();
		}

		/// <summary>入力パネルの状態が変わったとき、呼び出される
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void inputPanel1_EnabledChanged(object sender, System.EventArgs e)
		{
			int i = 0;
			// 入力パネルが表示されてるときハイトを示すため、iに値を
			if (inputPanel1.Enabled == true){
				// Example: designed heights of 240 for the tab control and 200 for the scroll bar,
				// with an 80-pixel panel, give 160 and 120.
				i = inputPanel1.Bounds.Height;
			}
			// 領域の調整
			tabControl1.Height = intDlgHeight - i;
			// The memo box is sized from the scroll bar's designed height, not its own.
			textBox5.Height = intScrollBarHeight - i;
			vScrollBarGeneral.Height = intScrollBarHeight - i;
			SetScrollBarValues(this.vScrollBarGeneral, this.pnGeneral);
		}

		/// <summary>メモ欄にテキストが書き込まれるとき、1文字のとき大文字にして、書き込みポジションを末尾にする
		/// </summary>
		private void textBox5_TextChanged(object sender, System.EventArgs e)
		{
			// 1文字のとき、大文字にして位置調整
			if (textBox5.Text.Length == 1)	{
				// Assigning Text moves the caret, so Select(1,0) puts it back after the first
				// character.
				textBox5.Text = textBox5.Text.ToUpper();
				textBox5.Select(1,0);
			}
		}

		/// <summary>メモ欄がフォーカスを得たとき、入力パネルをオンに
		/// </summary>
		private void textBox5_GotFocus(object sender, System.EventArgs e)
		{
			// Opens the soft input panel, which raises EnabledChanged and shrinks the layout.
			inputPanel1.Enabled = true;
		}

		private void btPictSelect_Click(object sender, System.EventArgs e)
		{
			//コンタクトに入れるための写真ダイアログ
			SelectPictureDialog PicDlg = new SelectPictureDialog();
			PicDlg.CameraAccess = true;
			PicDlg.Owner = this;
            // Set before ShowDialog blocks, so New can close the dialog while it is open.
            blPictDialog = true;
			if (PicDlg.ShowDialog() == DialogResult.OK){
				strPictFileName = PicDlg.FileName;
				// The bitmap only previews the photo; the file name is kept for AddContact to pass
				// to SetPicture.
				pictPhoto.Image = new Bitmap(strPictFileName);
			}
            blPictDialog = false;
		}

		private void btPictClear_Click(object sender, System.EventArgs e)
		{
			// Clearing the name also stops AddContact from setting a picture.
			pictPhoto.Image = null;
            strPictFileName = "";
		}

		/// <summary>　垂直スクロールバーを有効化&非有効化するとともに、入力パネルの状態に
		///  合わせて、自身の領域を調整する
		/// </summary>
		/// <param name="sb">垂直スクロールバー</param>
		/// <param name="pn">垂直スクロールバーが表示される際の入れ物になるパネル</param>
		private void SetScrollBarValues(VScrollBar sb, Panel pn){
			sb.Minimum = 0;	// 最小値
			// The bar is needed only when the panel is taller than the visible bar height.
			if (pn.Height - sb.Height > 0){		// スクロールバーを表示しなくては行けないとき
				// 表示中にする
				sb.Visible = true; 	
				// 大きさを入力パネルが表示されたときと非表示のときの大きさにする
				sb.Maximum = pn.Height - sb.Height;
				// Example: a panel of 400 and a bar of 200 give Maximum 200, LargeChange 50,
				// SmallChange 25, then Maximum 250. The extra LargeChange lets Value reach the 200
				// hidden pixels.
				sb.LargeChange = sb.Maximum / 4;
				sb.SmallChange = sb.Maximum / 8;
				// データの大きさ + LargeChangeで最大値になる。
				sb.Maximum = sb.Maximum + sb.LargeChange;
			}else{
				// 値を先頭に
				sb.Value = 0; 
				// 非表示に
				sb.Visible = false; 
			}
		}
		/// <summary>　垂直スクロールバーの値が変更されたとき、パネルの位置を更新する
		/// </summary>
		private void vScrollBarGeneral_ValueChanged(object sender, System.EventArgs e)
		{
			// Negative Top shifts the panel up by Value pixels inside tabPage1; Value 0 puts it
			// back at the top.
			pnGeneral.Top = - vScrollBarGeneral.Value;
		}
   }
}
