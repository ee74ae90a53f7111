/*
 * Plays the world unlock effect at a world's lock. StartUnlock does nothing unless an instance has
 * registered in Awake. Unlock hides the real lock, moves this object onto its position, and runs a
 * timed sequence.
 */
using System.Collections;
using System.Collections.Generic;
using Game.Audio;
using UnityEngine;

public class WorldUnlockAnimation : MonoBehaviour
{
    public static WorldUnlockAnimation instance;
    public OneTimeAnimation unlockLock;
    public GameObject chainLock;

    public static void StartUnlock(Transform originalLock)
    {
        if (instance)
            instance.Unlock(originalLock);
    }

    void Awake()
    {
        instance = this;
    }

    public void Unlock(Transform lockPos)
    {
        // The real lock is hidden so that the animated copy takes its place.
        lockPos.gameObject.SetActive(false);
        unlockLock.gameObject.SetActive(true);
        chainLock.gameObject.SetActive(true);
        transform.position = lockPos.position;
        transform.SetZ(-18f); //Outside story page
        StartCoroutine(UnlockStartDelay());
    }

    public IEnumerator UnlockStartDelay()
    {
        // Timeline: the key animation starts at 0.8 seconds, the unlock sound at 1.2, and the
        // chain's ScaleOverTime and AlphaOverTime are enabled at 2.1.
        yield return new WaitForSeconds(.8f);
        StartKeyUnlock();
        yield return new WaitForSeconds(.4f);
        OtherSFX.PlayUIWorldUnlock();
        yield return new WaitForSeconds(.9f);
        StartChainRemoval();
    }

    public void StartKeyUnlock()
    {
        unlockLock.Play();
    }

    public void StartChainRemoval()
    {
        chainLock.GetComponent<ScaleOverTime>().enabled = true;
        chainLock.GetComponent<AlphaOverTime>().enabled = true;
    }
}
