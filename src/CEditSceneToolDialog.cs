/*
 * Moves or deletes a dialog action by dragging its rendered image over the scene. MouseDown checks
 * that the tool's action index is in range and refers to a dialog, then stores its position and
 * the pointer's offset from it, and renders the dialog to a bitmap. DrawExtra shows that bitmap
 * following the pointer, MouseUp moves the dialog through the action list and selects the result,
 * and MouseUpDelete deletes it. Unlike the component tools, positions here are not passed through
 * any validation.
 */
using System.Drawing;

namespace AltaRex
{
	public class CEditSceneToolDialog : CEditSceneTool
	{
        private CToolInfoDialog m_toolInfo;
		private SPoint m_ptInitialPos;
		private Bitmap m_bitmap;
		private int m_nOffsetX;
		private int m_nOffsetY;
		private Pen m_penDel;
		private Pen m_pen;

		public CEditSceneToolDialog(CEditSceneTool.CToolInfo inf, CEditMovieSelection sel) : base(sel)
        {
			m_toolInfo = (CToolInfoDialog)inf;
			m_bitmap = null;
			m_nOffsetX = 0;
			m_nOffsetY = 0;
			m_penDel = new Pen(Brushes.Red, 2f);
			m_pen = new Pen(Brushes.Yellow, 1f);
		}

        public override int MouseDown(int nPointerX, int nPointerY, bool bSnapTo)
        {
            if (m_toolInfo.m_nActionIndex >= 0 && m_toolInfo.m_nActionIndex < GetScene().GetActionList().GetActionCount())
            {
                CMovieActionBase action = GetScene().GetActionList().GetAction(m_toolInfo.m_nActionIndex);
                if (action.GetTypeAction() == CMovieActionBase.EType.DIALOG)
                {
                    CMovieActionDialog dialog = (CMovieActionDialog)action;
                    m_ptInitialPos = dialog.GetPos();
                    // Example: a dialog at (100, 60) pressed at (150, 90) gives an offset of (50,
                    // 30). A later pointer at (200, 120) then places the dialog at (150, 90).
                    m_nOffsetX = nPointerX - m_ptInitialPos.m_nX;
                    m_nOffsetY = nPointerY - m_ptInitialPos.m_nY;
                    this.m_bitmap = FCDialogHelper.DrawDialogToBitmap((CMovieActionDialog)action);
                    return 0;
                }
            }
            return 0;
		}

		public override int MouseMove(int nPointerX, int nPointerY)
        {
			return 0;
		}

		public override int MouseUp(int nPointerX, int nPointerY)
        {
			SPoint posDialog = GetCompoPosFromPointer(nPointerX, nPointerY);
			// MoveDialog returns the index of the resulting action, and that index becomes the
			// selection.
			int num = GetScene().GetActionList().MoveDialog(this.m_toolInfo.m_nActionIndex, posDialog);
			this.m_selection.SetActionSelected(num);
			return 1040;
		}

		public override int MouseUpDelete()
        {
			// The action is fetched again and re-checked as a dialog before deletion. The
			// selection is cleared whether or not anything was deleted.
			CMovieActionBase action = GetScene().GetActionList().GetAction(m_toolInfo.m_nActionIndex);
			if (action != null && action.GetTypeAction() == CMovieActionBase.EType.DIALOG)
            {
				GetScene().GetActionList().DeleteAction(action);
			}
			this.m_selection.UnSelectAction();
            return 1040;
		}

		public override void Dispose()
        {
			if (this.m_bitmap != null)
            {
				this.m_bitmap.Dispose();
			}
		}

		public override void DrawExtra(int nPointerX, int nPointerY, Graphics graph)
        {
			if (this.m_bitmap == null)
            {
				return;
			}
			SPoint posDialog = this.GetCompoPosFromPointer(nPointerX, nPointerY);
			graph.DrawImageUnscaled(this.m_bitmap, posDialog.m_nX, posDialog.m_nY);
            graph.DrawRectangle(this.m_pen, posDialog.m_nX, posDialog.m_nY, this.m_bitmap.Width, this.m_bitmap.Height);
		}

		public override void DrawExtraDelete(Graphics graph)
        {
            if (this.m_bitmap == null)
            {
                return;
            }
            // The cross marks the dialog's press-time position, not the pointer position.
            Rectangle rect = new Rectangle(this.m_ptInitialPos.m_nX, this.m_ptInitialPos.m_nY, this.m_bitmap.Width, this.m_bitmap.Height);
			graph.DrawRectangle(this.m_penDel, rect);
			graph.DrawLine(this.m_penDel, rect.Left, rect.Top, rect.Right, rect.Bottom);
			graph.DrawLine(this.m_penDel, rect.Left, rect.Bottom, rect.Right, rect.Top);
		}

		public override string GetToolCaptionText()
        {
			return "MOVE the selected DIALOG position over the scene.";
		}

		private SPoint GetCompoPosFromPointer(int nPointerX, int nPointerY)
        {
			// This is plain offset subtraction, with no validation call as the component tools
			// have.
			return new SPoint(nPointerX - this.m_nOffsetX, nPointerY - this.m_nOffsetY);
		}
	}

}
