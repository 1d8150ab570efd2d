using System.Collections.Generic;
using Epic.DataCommon.Responses;

/// <summary>
/// The player's Facebook friends, looked up by a query on their id ("id = 123" or "id = '123'").
/// The SDK gives ids alone here, so a friend shows by id and with no picture.
/// </summary>
public class FacebookSNS
{
    private static readonly FacebookSNS instance = new FacebookSNS();

    public static FacebookSNS Instance()
    {
        return instance;
    }

    public List<FacebookUserInfo> QueryFriends(string query)
    {
        string id = query.Substring(query.IndexOf('=') + 1).Trim().Trim('\'');
        List<FacebookUserInfo> found = new List<FacebookUserInfo>();
        FB.GetFriends((friends, error) =>
        {
            if (error == null && friends.Contains(id))
            {
                found.Add(new FacebookUserInfo { id = id, firstName = FacebookHelper.GetUserName(id), lastName = FacebookHelper.GetUserName(id) });
            }
        });
        return found;
    }
}
