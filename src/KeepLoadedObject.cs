/*
 * Keeps one object per GameObject name alive across scene loads; a later object whose name is
 * already registered destroys itself in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class KeepLoadedObject : MonoBehaviour
{
    static List<string> instances;

	void Awake ()
    {
        if (instances == null)
            instances = new List<string>();

        if (instances.Contains(gameObject.name))
        {
            Destroy(gameObject);
            return;
        }

        instances.Add(gameObject.name);

        DontDestroyOnLoad(this.gameObject);
	}
}
