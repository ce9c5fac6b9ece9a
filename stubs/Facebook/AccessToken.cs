// Stands in for the Facebook SDK's Facebook.Unity.AccessToken: the token a Facebook login gives.
using System;

namespace Facebook.Unity
{
    public class AccessToken
    {
        public AccessToken(string tokenString, DateTime expirationTime)
        {
            TokenString = tokenString;
            ExpirationTime = expirationTime;
        }

        public string TokenString { get; }

        public DateTime ExpirationTime { get; }
    }
}
