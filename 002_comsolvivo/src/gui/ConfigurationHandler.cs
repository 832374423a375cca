using com.solvivo.bean;

namespace com.solvivo.gui {
	/// <summary>
	/// Receives the outcome of the configuration dialogs; the main window implements it.
	/// </summary>
	public interface ConfigurationHandler {
		void configurationButtonAccepted(ConfigBean configBean);
		void configurationButtonCancelled();
	}
}
