using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The item database: the scene object that holds every base item (set in the inspector).
/// </summary>
public class InvDatabase : MonoBehaviour
{
    public List<InvBaseItem> items = new List<InvBaseItem>();

    private static InvDatabase instance;

    /// <summary>
    /// The active database of the scene, found on first use, since other objects read it in their
    /// own Awake.
    /// </summary>
    public static InvDatabase Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (InvDatabase)FindObjectOfType(typeof(InvDatabase));
            }
            return instance;
        }
    }

    /// <summary>
    /// Null for an id that is no item, such as the gold and crystal ids.
    /// </summary>
    public InvBaseItem GetItem(int id16)
    {
        return items.Find((item) => item.id16 == id16);
    }
}
