using System;
using System.Threading;
using System.Windows.Forms;
using com.solvivo.gui;
using TalreTo.util;

namespace PelroLix {
	static class Program {
		/// <summary>
		/// Starts the main window; an exception a dialog throws is shown instead of ending the program.
		/// </summary>
		[STAThread]
		static void Main() {
			Application.EnableVisualStyles();
			Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
			Application.ThreadException += ShowException;
			Application.Run(new MainForm());
		}

		internal static void ShowException(object sender, ThreadExceptionEventArgs e) {
			Exception ex = e.Exception;
			string message = ex.Message;
			for (Exception inner = ex.InnerException; inner != null; inner = inner.InnerException)
				message += ": " + inner.Message;
			MessageBoxHandler.ShowError("{0}", message);
		}
	}
}
