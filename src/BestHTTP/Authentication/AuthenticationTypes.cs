namespace BestHTTP.Authentication
{
    /// <summary>
    /// Currently supported authentication types.
    /// </summary>
    public enum AuthenticationTypes
    {
        /// <summary>
        /// Unknown authentication type, we don't supports it.
        /// </summary>
        Unknown,

        /// <summary>
        /// This authentication type is dangerous but very common.
        /// </summary>
        Basic,

        /// <summary>
        /// More safe than the Basic, and has support for both Unity's and BouncyCastle's crypto engines.
        /// </summary>
        Digest
    }
}
