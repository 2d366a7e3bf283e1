/*
 * Displays one composite image's frame number and duration, and edits that duration through a
 * slider. SetData stores the item and its list index, then SetFormInfo copies them into the
 * labels, slider and delete button. While the slider is dragged only the duration label changes;
 * the new duration is written to the image only when ValueChanged fires. Paint draws the row's
 * outline, yellow and thicker when the row is selected.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using AltaRex.ControlGeneric;

namespace AltaRex.Control
{
	public class APSubEditCompoImg : APListBlock.CSubCtrl
	{
		private APLabel lblFrameId;
		private APLabel lblFrameDur;
		private APLabel lblFrameDurValue;
		private APLabel lblFrameIdValue;
		private APButtonImage btnDelete;

		private CCompoImg		m_CompoImg;					// 複合画像
		private AltaRex.ControlGeneric.APSlideNum slideFrameDur;
		//ペン
		private System.Drawing.Pen								m_penNormal			= new Pen( Brushes.Gray	 , 1f );		// 普通
		private System.Drawing.Pen								m_penHighlight		= new Pen( Brushes.Yellow , 4f );		// 強調
		// 必須コンポーネント
		private System.ComponentModel.Container components = null;

		// デフォルトコンストラクタ
		public APSubEditCompoImg()
		{
			InitializeComponent();
		}

		// パレント指定
		public APSubEditCompoImg( APListBlock ctrlListBlock )
			: base( ctrlListBlock )
		{
			InitializeComponent();
		}

		// データセット
		public override void SetData( object obj, int iDataIndex, bool bCanDelete)
		{
			// Runs before SetFormInfo, which reads m_iDataIndex and m_bCanDelete.
			base.SetData( obj, iDataIndex, bCanDelete);

			// A non-null object of another type throws InvalidCastException here; a null object
			// passes and gets the placeholder branch in SetFormInfo.
			m_CompoImg = (CCompoImg)obj;

			SetFormInfo();
		}

		// データをフォームに反映
		private void SetFormInfo()
		{
			if( m_CompoImg != null ) {
				// The index is zero-based but shown from one, so index 0 displays "1".
				lblFrameIdValue.Text = (m_iDataIndex+1).ToString();
				btnDelete.Visible = m_bCanDelete;												// 削除ボタンを設定
				slideFrameDur.SetValue( m_CompoImg.GetDuration() );									// フレーム時間

			} else {
				lblFrameIdValue.Text = "xx";
				lblFrameDurValue.Text = "xx";
				btnDelete.Visible = false;														// 削除ボタンを設定
				slideFrameDur.SetValue( 0 );
			}
		}

		// 使用しているリソースに後始末をします
		protected override void Dispose( bool disposing )
		{
			if( disposing ) {
				if( components != null ) {
					components.Dispose();
				}
				m_penNormal.Dispose();
				m_penHighlight.Dispose();
			}
			base.Dispose( disposing );
		}

		// デザインサポートに必要なメソッドです。
		// このメソッドの内容をコード エディタで変更しないでください。
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(APSubEditCompoImg));
			this.lblFrameId = new APLabel();
			this.lblFrameDur = new APLabel();
			this.lblFrameDurValue = new APLabel();
			this.lblFrameIdValue = new APLabel();
			this.btnDelete = new APButtonImage();
			this.slideFrameDur = new AltaRex.ControlGeneric.APSlideNum();
			this.SuspendLayout();
			this.lblFrameId.Enabled = false;
			this.lblFrameId.FontSize = CRuntimeFont.EFontSize.SizeSmall;
			this.lblFrameId.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)),
				((System.Byte)(255)),
				((System.Byte)(255)));
			this.lblFrameId.Location = new System.Drawing.Point(8, 4);
			this.lblFrameId.Name = "lblFrameId";
			this.lblFrameId.Size = new System.Drawing.Size(80, 12);
			this.lblFrameId.TabIndex = 2;
            this.lblFrameId.Text = "Frame number :";
			this.lblFrameId.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

			this.lblFrameDur.Enabled = false;
			this.lblFrameDur.FontSize = CRuntimeFont.EFontSize.SizeSmall;
			this.lblFrameDur.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)),
				((System.Byte)(255)),
				((System.Byte)(255)));
			this.lblFrameDur.Location = new System.Drawing.Point(8, 16);
			this.lblFrameDur.Name = "lblFrameDur";
			this.lblFrameDur.Size = new System.Drawing.Size(56, 12);
			this.lblFrameDur.TabIndex = 3;
            this.lblFrameDur.Text = "Duration :";
			this.lblFrameDur.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

			this.lblFrameDurValue.Enabled = false;
			this.lblFrameDurValue.FontSize = CRuntimeFont.EFontSize.SizeMediumBold;
			this.lblFrameDurValue.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)),
				((System.Byte)(255)),
				((System.Byte)(255)));
			this.lblFrameDurValue.Location = new System.Drawing.Point(72, 16);
			this.lblFrameDurValue.Name = "lblFrameDurValue";
			this.lblFrameDurValue.Size = new System.Drawing.Size(76, 12);
			this.lblFrameDurValue.TabIndex = 4;
			this.lblFrameDurValue.Text = "00";
			this.lblFrameDurValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

			this.lblFrameIdValue.Enabled = false;
			this.lblFrameIdValue.FontSize = CRuntimeFont.EFontSize.SizeMediumBold;
			this.lblFrameIdValue.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)),
				((System.Byte)(255)),
				((System.Byte)(255)));
			this.lblFrameIdValue.Location = new System.Drawing.Point(96, 4);
			this.lblFrameIdValue.Name = "lblFrameIdValue";
			this.lblFrameIdValue.Size = new System.Drawing.Size(52, 12);
			this.lblFrameIdValue.TabIndex = 5;
			this.lblFrameIdValue.Text = "00";
			this.lblFrameIdValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

			this.btnDelete.BorderSize = 2;
			this.btnDelete.ButtonImage = ((System.Drawing.Image)(resources.GetObject("btnDelete.ButtonImage")));
			this.btnDelete.Location = new System.Drawing.Point(176, 4);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(20, 20);
			this.btnDelete.TabIndex = 6;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);

			this.slideFrameDur.Location = new System.Drawing.Point(156, 4);
			this.slideFrameDur.MaxSlideValue = 50;
			this.slideFrameDur.MinSlideValue = 1;
			this.slideFrameDur.MoveScale = 5;
			this.slideFrameDur.Name = "slideFrameDur";
			this.slideFrameDur.Size = new System.Drawing.Size(13, 24);
			this.slideFrameDur.TabIndex = 0;
            this.slideFrameDur.Click += new System.EventHandler(this.slideFrameDur_Click);
			this.slideFrameDur.ValueSlided += new APSlideNum.ValueChangeHandler(this.slideFrameDur_ValueSlided);
			this.slideFrameDur.ValueChanged += new APSlideNum.ValueChangeHandler(this.slideFrameDur_ValueChanged);

			this.Controls.Add(this.slideFrameDur);
			this.Controls.Add(this.btnDelete);
			this.Controls.Add(this.lblFrameIdValue);
			this.Controls.Add(this.lblFrameDurValue);
			this.Controls.Add(this.lblFrameDur);
			this.Controls.Add(this.lblFrameId);
			this.Name = "APSubEditCompoImg";
			this.Size = new System.Drawing.Size(200, 32);
			this.Click += new System.EventHandler(this.APSubEditCompoImg_Click);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.APSubEditCompoImg_Paint);
			this.ResumeLayout(false);

		}

		// 描画 ----------------------------------------------------------------------
		private void APSubEditCompoImg_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Subtracting 1 keeps the outline inside the control, so on a 200x32 row it spans
			// pixels 0 to 199 by 0 to 31.
			e.Graphics.DrawRectangle( (IsSelectedData() ? m_penHighlight : m_penNormal) , 0, 0, this.Width - 1, this.Height - 1 );
		}

		// クリックイベント ----------------------------------------------------------------------
		private void APSubEditCompoImg_Click(object sender, System.EventArgs e)
		{
			// A bitmask test, so Shift held together with other modifier keys still moves the row.
			if( (System.Windows.Forms.Control.ModifierKeys & Keys.Shift) == Keys.Shift ) {
				MoveData();																				// データ移動
			} else {
				SetSelectedData();																		// 選択化
			}
		}

		// フレーム時間スライドクリック
		private void slideFrameDur_Click(object sender, System.EventArgs e)
		{
			SetSelectedData();																			// 選択化
		}

		// フレーム時間スライド中----------------------------------------------------------------------
		private void slideFrameDur_ValueSlided(int nValue)
		{
			// Only the label changes while dragging; the image's duration is left as it was until
			// ValueChanged.
			lblFrameDurValue.Text = FCToText.DurationToText( (byte)nValue );								// 時間文字列化

			Invalidate();
		}

		// フレーム時間スライド終了 ----------------------------------------------------------------------
		private void slideFrameDur_ValueChanged(int nValue)
		{
			if( m_CompoImg != null ) {
				lblFrameDurValue.Text = FCToText.DurationToText( nValue );								// 時間文字列化

				// The slider range of 1 to 50 fits in a byte, so this cast does not truncate.
				m_CompoImg.SetDuration( (byte)nValue );													// 時間設定
			}
		}

		// 消去ボタンクリック ---------------------------------------------------------------------
		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			// 最終確認
			DialogResult ret = MessageBox.Show(( IWin32Window)this,
				"Are you sure you want to delete this frame?",
				"Frame deletion",
				MessageBoxButtons.YesNo, MessageBoxIcon.Question );
			// Any answer other than Yes leaves the frame in place.
			if( ret != (DialogResult)DialogResult.Yes ) return ;

			DeleteData();
		}
	}
}
