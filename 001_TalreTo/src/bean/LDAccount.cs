namespace TalreTo.bean {
    using System;

    /// <summary>
    /// The DMS account: the server base URI (the root that hosts "services/") and the API key.
    /// </summary>
    public class LDAccount {
        public String Uri { get; set; }
        public String ApiKey { get; set; }
    }
}
