/*
 * Provides a base for response data types, with a helper that turns a received item list into an
 * ArrayList.
 */
using System.Collections;
using Epic.DataCommon.Types;

public abstract class AbstractResponseData
{
    protected AbstractResponseData()
	{
	}
	
	protected static ArrayList ProcessReceivedItems(object value)
    {
        if (value is ArrayList) return (ArrayList) value;
        if (value.GetType().IsArray) return new ArrayList((object[]) value);
        
        // Any other type, such as a dictionary, is logged and yields an empty list rather than an
        // exception.
        Log.e("Incorrect game item list: " + value.GetType());
        return new ArrayList();
    }
}
