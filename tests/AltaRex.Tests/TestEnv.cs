using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using AltaRex.Control;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AltaRex.Tests
{
	/// <summary>
	/// What every test starts from: the working directory of AltaRex.exe, a data folder of its own under
	/// a temporary folder, and the licence manager in the state that InitLicenceManager leaves for an
	/// unregistered author (read by CLicenceInfo.Load from plain test strings; no licence file is made).
	/// </summary>
	public static class TestEnv
	{
		public const string UNREG_CODE = "UNREGI0000";

		// --- reflection helpers of the form tests: fields, handlers and option clicks reached as the
		// form's own events reach them.
		public const BindingFlags BF = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
		public static readonly Type MsgBox = typeof(MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic);

		public static object F(object o, string name)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, BF | BindingFlags.Static);
				if (f != null) return f.GetValue(o);
			}
			throw new MissingFieldException(o.GetType().Name, name);
		}

		public static T F<T>(object o, string name) { return (T)F(o, name); }

		public static object Call(object o, string name, params object[] args)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BF | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == args.Length)
						return m.Invoke(o, args);
			throw new MissingMethodException(o.GetType().Name, name);
		}

		public static void Click(object o, string ctrl) { Call(o, ctrl + "_Click", null, EventArgs.Empty); }

		public static void ClickOption(object o, string opt)
		{
			object ctrl = F(o, opt);
			Call(ctrl, "APSelectOption_Click", ctrl, EventArgs.Empty);
		}

		public static string Init()
		{
			Directory.SetCurrentDirectory(Path.GetDirectoryName(typeof(FCGlobal).Assembly.Location));
			string strData = Path.Combine(Path.GetTempPath(), "altarex-test-" + Guid.NewGuid().ToString("N")) + "/";
			foreach (string strDir in new string[] { "compo", "movie", "palette", "produced" })
				Directory.CreateDirectory(strData + strDir);
			FCGlobal.SetDataPath(strData);
			SetUnregisteredLicence();
			return strData;
		}

		private static void SetUnregisteredLicence()
		{
			MemoryStream stm = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stm, Encoding.UTF8);
			foreach (string str in new string[] { UNREG_CODE, "Unregistered", "Unregistered", "", "" })
				writer.Write(str);
			writer.Flush();
			stm.Position = 0;
			CLicenceInfo info = CLicenceInfo.CreateEmpty();
			info.Load(new BinaryReader(stm, Encoding.UTF8));

			BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
			CLicenceManager mng = (CLicenceManager)Activator.CreateInstance(typeof(CLicenceManager), true);
			typeof(CLicenceAuthor).GetField("m_licence", flags).SetValue(mng.GetAuthor(), info);
			typeof(CLicenceManager).GetField("m_instance", flags).SetValue(null, mng);
		}

		/// <summary>Makes a component with one solid frame and saves it into compo/, as the component editor does.</summary>
		public static string SaveCompo(CComponent.EType type, string name, int w, int h)
		{
			CComponent compo = CComponent.CreateNew(type, name, "desc", "misc", new Size(w, h));
			ArrayList imgs = new ArrayList();
			if (type == CComponent.EType.SCENERY)
			{
				CCompoImgAnim anim = ((CCompoDataScenery)compo.GetData()).GetImgAnim();
				anim.AddEmptyImage();
				imgs.Add(anim.GetCompoImg(0));
			}
			if (type == CComponent.EType.SPRITE)
			{
				CCompoDataSprite data = (CCompoDataSprite)compo.GetData();
				foreach (string seq in new string[] { "$Y$_UP", "$Y$_RG", "$Y$_DN", "$Y$_LF" })
				{
					data.GetImgSeq().AddAnim(seq);
					data.GetImgSeq().GetAnim(seq).AddEmptyImage();
					imgs.Add(data.GetImgSeq().GetAnim(seq).GetCompoImg(0));
				}
			}
			if (type == CComponent.EType.TILE)
				imgs.Add(((CCompoDataTile)compo.GetData()).GetCompoImg());
			foreach (CCompoImg img in imgs)
				img.GetImage().Fill(new CAPColor(200, 40, 40, CAPColor.EFLAG.SOLID));
			compo.SaveToFile(FCGlobal.GetCompoDirectory());
			return compo.GetCode();
		}

		/// <summary>
		/// Answers every message box that opens (any modal form that is not one of the program's own)
		/// with the given result, until the returned timer is disposed.
		/// </summary>
		public static IDisposable AnswerMessageBoxes(DialogResult nResult)
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form frm in Application.OpenForms)
					if (frm.Modal && !frm.GetType().FullName.StartsWith("AltaRex."))
					{
						frm.DialogResult = nResult;
						return;
					}
			};
			timer.Start();
			return timer;
		}

		/// <summary>
		/// Answers the next modal form or message box that opens: once a form of the given type (or any
		/// new form when null) is open, act runs on it on the UI thread.
		/// </summary>
		public static void OnNextModal(Type typeForm, Action<Form> act)
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form frm in Application.OpenForms)
				{
					if (frm.Modal && (typeForm == null || typeForm.IsInstanceOfType(frm)))
					{
						timer.Stop();
						timer.Dispose();
						act(frm);
						return;
					}
				}
			};
			timer.Start();
		}

		// --- the movie editor, opened as the main window opens it

		public static FormMovie OpenNew()
		{
			OnNextModal(typeof(FormMovieProp), f => Click(f, "btnClose"));
			FormMovie frm = new FormMovie(true);
			frm.Show();
			Application.DoEvents();
			return frm;
		}

		public static CEditMovieSelection Sel(FormMovie frm) { return (CEditMovieSelection)F(frm, "m_selection"); }
		public static CMovieScene Scene(FormMovie frm) { return Sel(frm).GetCurrentScene(); }

		/// <summary>Selects the list's row whose first column is name.</summary>
		public static void Pick(object frm, string lst, string name)
		{
			APListBox lb = (APListBox)F(frm, lst);
			foreach (object item in (ArrayList)F(lb, "m_lstItem"))
				if (((string[])F(item, "m_arrValue"))[0] == name)
				{
					lb.SetSelectedKey(F(item, "m_objKey"));
					return;
				}
			throw new InvalidOperationException(name + " not listed");
		}

		/// <summary>Adds a component to the scene's stock: the list's Add button and FormCompoLoad.</summary>
		public static void AddStock(FormMovie frm, string view, string name)
		{
			ClickOption(frm, view);
			OnNextModal(typeof(FormCompoLoad), f => { Pick(f, "lstBoxCompo", name); Click(f, "btnLoad"); });
			Click(F(frm, "lstblkStock"), "btnAddNew");
		}

		public static APSubCompoStock Row(FormMovie frm, int i)
		{
			return (APSubCompoStock)((Array)F(F(frm, "lstblkStock"), "m_arrSubCtrl")).GetValue(i);
		}

		public static MouseEventArgs M(int x, int y) { return new MouseEventArgs(MouseButtons.Left, 1, x, y, 0); }

		/// <summary>Drags the stock row from the list and drops it on the scene at (x, y).</summary>
		public static void DragStock(FormMovie frm, int iRow, int x, int y)
		{
			APSubCompoStock row = Row(frm, iRow);
			Call(row, "APSubCompoStock_MouseDown", row, M(5, 5));
			Call(row, "APSubCompoStock_MouseMove", row, M(12, 5));
			object scene = F(frm, "ctrlEditScene");
			Call(scene, "APSceneEdit_MouseMove", scene, M(x, y));
			Call(scene, "APSceneEdit_MouseUp", scene, M(x, y));
		}

		public static void GridOff(FormMovie frm) { ClickOption(frm, "optGridOn"); }
	}
}
