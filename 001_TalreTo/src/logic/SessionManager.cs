/*
 * Keeps one SessionManager for each pair of Uri and API key in a static table. Each manager logs
 * in to the Auth service once and keeps the returned session id for later calls. Callers get a
 * manager through GetInstance; GetSID then logs in lazily under the manager's own lock.
 */
namespace TalreTo.logic {
    using System;
    using System.Collections.Generic;
    using TalreTo.bean;
    using TalreTo.util;

    /// <summary>
    /// One manager per account (same Uri and API key); it opens the account's shared session on
    /// first use.
    /// </summary>
    public class SessionManager {
        private static readonly Dictionary<String, SessionManager> instances = new Dictionary<String, SessionManager>();

        private readonly LDAccount account;
        private String sid;

        private SessionManager(LDAccount account) {
            this.account = account;
        }

        public static SessionManager GetInstance(LDAccount account) {
            // The newline keeps the two parts apart, so Uri "a" with key "bc" and Uri "ab" with
            // key "c" give different keys.
            String key = account.Uri + "\n" + account.ApiKey;
            lock (instances) {
                SessionManager sm;
                if (!instances.TryGetValue(key, out sm)) {
                    sm = new SessionManager(account);
                    instances[key] = sm;
                }
                return sm;
            }
        }

        public String GetSID() {
            lock (this) {
                // If the login throws or returns null, sid stays null, so the next call tries
                // again.
                if (sid == null) {
                    TalreTo.Auth.SoapAuthServiceService authService = new TalreTo.Auth.SoapAuthServiceService();
                    authService.Url = Util.UrlCombine(account.Uri, "services/Auth");
                    sid = authService.loginApiKey(account.ApiKey);
                }
                return sid;
            }
        }
    }
}
