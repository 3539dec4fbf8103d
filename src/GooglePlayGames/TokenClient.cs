/*
 * Declares token access: email and access token return directly, while the ID token arrives by
 * callback, alongside a progress-report delegate.
 */
using System;

namespace GooglePlayGames {
    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);

    internal interface TokenClient {
        string GetEmail();

        string GetAccessToken();

        void GetIdToken(string serverClientId, Action<string> idTokenCallback);

        void SetRationale(string rationale);
    }
}
