namespace Epic.DataCommon.Responses
{
    /// <summary>
    /// A Facebook friend of the player's, as the SDK describes one.
    /// </summary>
    public class FacebookUserInfo
    {
        public string id;
        public string firstName;
        public string lastName;
        public string profilePicture;
    }
}
