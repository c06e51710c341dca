/*
 * Forwards an enemy's collisions to the CrashCall callback inherited from CharacterCrash, passing
 * this character and the other transform.
 */
using UnityEngine;
public class EnemyCrash : CharacterCrash
{
    CharacterStatus chStatus;
    private void Awake()
    {
        chStatus = GetComponent<CharacterStatus>();
    }
    public void OnTriggerStay(Collider other) 
    {
        if (other.CompareTag("PlayerBody") || other.CompareTag("EnemyBody"))
        {
            CrashCall.Invoke(chStatus, other.transform);
        }
    }
    public void OnTriggerEnter(Collider other)
    {
        // Path points tagged Enemy that belong to this same character are skipped, so it never
        // crashes into its own trail.
        if (other.CompareTag("Enemy") && other.GetComponent<PathPoint>().Owner == transform)
        {
            return;
        }
        
        CrashCall?.Invoke(chStatus, other.transform);
    }
}
