using System.Collections;

namespace Gameplay
{
    /// <summary>
    /// A teleport that takes the party away as soon as the hero stands in it, such as the one that
    /// opens at a level's end.
    /// </summary>
    public class ArenaTeleport : Teleport
    {
        protected virtual void Start()
        {
            StartCoroutine(WaitForHero());
        }

        private IEnumerator WaitForHero()
        {
            while (!insideTeleport)
            {
                yield return null;
            }
            yield return StartCoroutine(DoTeleport());
        }
    }
}
