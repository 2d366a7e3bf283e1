/*
 * Abstract base for the scene editor's mouse tools. It holds the shared selection object, from
 * which derived tools read the current scene and time. It provides do-nothing defaults for the
 * mouse callbacks, extra drawing, disposal and the info-bar caption, so a tool overrides only what
 * it uses. The nested CToolInfo classes carry a layer number plus, depending on the subclass, a
 * scenery component, actor or action index.
 */
using System.Drawing;
using System.Windows.Forms;

namespace AltaRex
{
	public abstract class CEditSceneTool
	{
        protected CEditMovieSelection   m_selection;

		//===============================
		// Constructor
		//===============================
        public  CEditSceneTool(CEditMovieSelection sel)
        {
            m_selection = sel;
        }

		//===============================
		// Tools
		//===============================
        protected CMovieScene   GetScene()
        {
            // Reads the selection at each call, so a tool works on the scene selected now, not the
            // one selected when it was created.
            return  m_selection.GetCurrentScene();
        }

        protected int   GetTime()
        {
            return  m_selection.GetTimeSelected();
        }

        //===============================
		// Call back (mouse)
		//===============================
		public virtual int MouseDown(int nPointerX, int nPointerY, bool bSnapTo)
        {
            // The default mouse callbacks do nothing and return 0.
            return  0;
        }

		public virtual int MouseMove(int nPointerX, int nPointerY)
        {
            return  0;
        }

		public virtual int MouseUp(int nPointerX, int nPointerY)
        {
            return  0;
        }

        public virtual  int MouseUpDelete()
        {
            return  0;
        }

        //===============================
        // Destructor
        //===============================
        public  virtual  void   Dispose()
        {
        }

        //===============================
        // Draw Extra (Dans un autre
	    // Bitmap ! pr le mouse move)
        //===============================
        public virtual void     DrawExtra(int nPointerX, int nPointerY, Graphics graph)
        {
        }

        public virtual void     DrawExtraDelete(Graphics graph)
        {
        }

        //
        // Return text caption displayed in the info bar
        //
        public  virtual string  GetToolCaptionText()
        {
            // Returns null by default; overrides return the caption text.
            return  null;
        }

        //===============================
        // Define Class
        //===============================
        //	This class is a trick to establish a link
        //	between : eve,film,anuar projects
	    public class CToolInfo
	    {
            public		            int     m_nLayer;
	    }

        public class CToolInfoScenery : CToolInfo
        {
            public              int     m_nCompoIndex;
        }

        public class CToolInfoActor : CToolInfo
        {
            public              int     m_nActorIndex;
        }

        public class CToolInfoDialog : CToolInfo
        {
            public              int     m_nActionIndex;
        }

        /// <summary>
        /// Adds no field beyond the inherited layer.
        /// </summary>
        public class CToolInfoFraming : CToolInfo
        {
        }
    }
}
