/*
 * Plays a one-second spawn effect at a world position through a static call routed to the most
 * recently awakened instance. Awake loads the prefab from Resources and registers itself;
 * OnDestroy clears that registration, after which PlayEffect does nothing. Each spawned effect is
 * parented under DynamicObjectController.DynamicObject and then told to destroy itself.
 */
using UnityEngine;
using System.Collections;

public class BirthEffect : MonoBehaviour
{
    private GameObject _defaultBirthEffectPrefab;
    private static BirthEffect _current;

    void Awake()
    {
        _defaultBirthEffectPrefab = Resources.Load("MobBirthEffect") as GameObject;
        _current = this;
    }
	
    private void PlayDefaultEffect(Vector3 spawnPosition)
    {
        StartCoroutine("PlayBirthEffect", spawnPosition);
    }

	private IEnumerator PlayBirthEffect(Vector3 spawnPosition)
    {
        GameObject birthEffect = Instantiate(_defaultBirthEffectPrefab, spawnPosition, Quaternion.identity) as GameObject;

        if (birthEffect != null)
        {
            birthEffect.transform.parent = DynamicObjectController.DynamicObject;
            // The effect stays visible for one second of scaled game time before SpawnEnemyEffect
            // removes it.
            yield return new WaitForSeconds(1.0f);
            birthEffect.GetComponent<SpawnEnemyEffect>().DestroyEffect();
        }
    }

    private void OnDestroy()
    {
        // Clearing the static reference makes later PlayEffect calls no-ops instead of starting
        // coroutines on a destroyed object.
        _current = null;
    }

    public static void PlayEffect(Vector3 spawnPosition)
    {
        if (_current != null)
        {
            _current.PlayDefaultEffect(spawnPosition);
        }
    }
}
