using UnityEngine;
using System.Collections;

public class CFX_ShurikenThreadFix : MonoBehaviour
{
    private ParticleSystem[] systems;

    void OnEnable()
    {
        //Disable shurikens
        systems = GetComponentsInChildren<ParticleSystem>();
        // Systems are cached at enable; children added afterwards are never re-enabled or played.
        foreach (ParticleSystem ps in systems)
        {
			ps.enableEmission = false;
        }
        StartCoroutine("WaitFrame");
    }

    // Wait one frame and reactivate shurikens (because of shuriken's bug)
    IEnumerator WaitFrame()
    {
        yield return null;
        foreach (ParticleSystem ps in systems)
        {
			ps.enableEmission = true;
			// Play(true) also starts the child systems.
			ps.Play(true);
        }
    }
}
