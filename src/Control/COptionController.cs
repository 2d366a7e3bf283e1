using System.Windows.Forms;

namespace AltaRex.Control
{
    using Control = System.Windows.Forms.Control;

    /// <summary>
	/// This class is to manage several USER CONTROL
	/// and allow to sellect one among them and get it 
	/// </summary>
    public class COptionController
    {
        // Delegates Management
        public delegate void SelectionChangedEventHandler(System.Windows.Forms.Control ctrl);
		public event SelectionChangedEventHandler SelectionChanged;
      
		
        // Constructor
        public COptionController()
        {
            // List of ctrl
            m_lstCtrl = new System.Collections.ArrayList();
            // Selected ctrl
            m_ctrlSelected = null;
			// Last selected ctrl
			m_ctrlLast = null;
            // Backuped Ctrl selected
            m_ctrlBackuped = null;
        }

        // Man functions
        public void Register(Control ctrl) { m_lstCtrl.Add(ctrl); }
		public Control GetCtrlSelected() { return m_ctrlSelected; }
		public Control GetCtrlLast() { return m_ctrlLast; }
		
        //! Change the selection
		public void SetCtrlSelected(Control ctrl)
        {
            SetCtrlSelected(ctrl, true);
        }
        //! Change the selection, but allows to not call OnSelectionChanged
		public void SetCtrlSelected(Control ctrl, bool bOnSelectionChanged)
		{
            if (m_ctrlSelected != ctrl)
            {
                m_ctrlLast = m_ctrlSelected;
                m_ctrlSelected = ctrl;
                RefreshCtrlState();
                if (bOnSelectionChanged)
                    OnSelectionChanged();
            }
        }
        //! Backup the selected and set the selection to null
        public void BackupSelected(bool bOnSelectionChanged)
        {
            m_ctrlBackuped = m_ctrlSelected;
            SetCtrlSelected(null, bOnSelectionChanged);
        }
        //! Restor the backuped control
        public void RestorSelected(bool bOnSelectionChanged)
        {
            SetCtrlSelected(m_ctrlBackuped, bOnSelectionChanged);
            m_ctrlBackuped = null;
        }
        // The controls
        public bool IsSelected() { return m_ctrlSelected != null; }
        public bool IsSelected(Control ctrl) { return m_ctrlSelected == ctrl; }
        public Control GetCtrl(int i) { return (Control)m_lstCtrl[i]; }
        public int GetCtrlCount() { return m_lstCtrl.Count; }
        // Manage Controls
        public void SetVisible(bool bVisible)
        {
            for (int i = 0; i < GetCtrlCount(); i++)
            {
                Control ctrl = GetCtrl(i);
                ctrl.Visible = bVisible;
            }
        }
        //! Allows to refresh the state of all the ctrl to Register
        public void RefreshCtrlState()
        {
            for (int i = 0; i < GetCtrlCount(); i++)
            {
                Control ctrl = GetCtrl(i);
                ctrl.Invalidate();
            }
        }
        //! Appel les callbacks OnSelectionChanged
        protected void OnSelectionChanged()
        {
            if (SelectionChanged != null)
                SelectionChanged(m_ctrlSelected);
        }

        private System.Collections.ArrayList m_lstCtrl;
        private Control m_ctrlSelected;
		private Control m_ctrlLast;
        private Control m_ctrlBackuped;
    }
}
