/*
 * Shows a hide-actor action. SetDataToFrom looks up the actor's name through the scene's action
 * list and puts it in the single value label; nothing is editable, so SetFormToData writes nothing
 * back. DrawView draws the action as an icon plus "hide [name]" in the action list, and
 * DeleteAction removes it from the scene.
 */
using System.Drawing;
using System.ComponentModel;

namespace AltaRex.Control
{
	/// <summary>
	/// ActionViewHideActor の概要の説明です。
	/// </summary>
	public class APActionViewHideActor : APActionViewBase, APActionList.IActionView
	{
		private APLabel lblTitle;
		private APLabel lblActorName;
		private APLabel lblActorNameValue;
		/// <summary> 必要なデザイナ変数です。 </summary>
		private System.ComponentModel.Container components = null;

		public APActionViewHideActor()
		{
			InitializeComponent();
		}
		protected override void SetDataToFrom(CMovieActionBase action, CMovieScene scene)
		{
			this.lblActorNameValue.Text = scene.GetActionList().GetActorName(action.GetActorID());
		}
		protected override bool SetFormToData(CMovieActionBase action, CMovieScene scene)
		{
			// No field is written to the action here, and the result is false rather than the true
			// the framing panel returns after writing.
			return false;
		}
		public override bool ValidateContent()
		{
			return true;
		}
		
		// @implements[interface APActionList.IActionView] /////////////////////////////////////////
		// 指定アクションをシーンのビューに描画する
		public void DrawView(CMovieActionBase action, 
							 Rectangle rect, 
							 CMovieScene scene,  
							 Graphics graph)
		{
			CMovieActionHideActor curAction = (CMovieActionHideActor)action;
			string strContent = "hide [" + scene.GetActionList().GetActorName(curAction.GetActorID()) + "]";
			// Same layout as the other action rows: icon at the top-left, text 12 px right and 2
			// px down.
			graph.DrawImageUnscaled(CImgResource.Instance.GetImgActionHide(), rect.Left, rect.Top);
			graph.DrawString(strContent, CRuntimeFont.Instance.GetFontPixelSmall(), Brushes.White, rect.Left + 12, rect.Top + 2);
		}
        public void DeleteAction(CMovieActionBase action,
                                 CMovieScene scene,
                                 out bool bActionDeleted)
        {
            scene.GetActionList().DeleteAction(action);
            // Reports deletion unconditionally.
            bActionDeleted = true;
        }

		/// <summary> 使用されているリソースに後処理を実行します。 </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region コンポーネント デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.lblTitle = new APLabel();
			this.lblActorName = new APLabel();
			this.lblActorNameValue = new APLabel();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.FontSize = CRuntimeFont.EFontSize.SizeLargeUnderLine;
			this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblTitle.Location = new System.Drawing.Point(0, 0);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(248, 24);
			this.lblTitle.TabIndex = 1;
			this.lblTitle.Text = "Hide Actor Properties :";
			// 
			// lblActorName
			// 
			this.lblActorName.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblActorName.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblActorName.Location = new System.Drawing.Point(16, 32);
			this.lblActorName.Name = "lblActorName";
			this.lblActorName.Size = new System.Drawing.Size(80, 23);
			this.lblActorName.TabIndex = 2;
			this.lblActorName.Text = "Actor Name :";
			// 
			// lblActorNameValue
			// 
			this.lblActorNameValue.FontSize = CRuntimeFont.EFontSize.SizeMedium;
			this.lblActorNameValue.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.lblActorNameValue.Location = new System.Drawing.Point(96, 32);
			this.lblActorNameValue.Name = "lblActorNameValue";
			this.lblActorNameValue.Size = new System.Drawing.Size(152, 23);
			this.lblActorNameValue.TabIndex = 3;
			this.lblActorNameValue.Text = "xxx";
			// 
			// APActionViewHideActor
			// 
			this.Controls.Add(this.lblActorNameValue);
			this.Controls.Add(this.lblActorName);
			this.Controls.Add(this.lblTitle);
			this.Name = "APActionViewHideActor";
			this.Size = new System.Drawing.Size(248, 64);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
