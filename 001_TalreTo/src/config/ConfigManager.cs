namespace TalreTo.config {
    using System;
    using System.Windows.Forms;

    public class ConfigManager {
        public static readonly ConfigManager GlobalConfiguration = new ConfigManager();

        /// <summary>
        /// The product name of the running program.
        /// </summary>
        public String ProductName {
            get { return Application.ProductName; }
        }
    }
}
