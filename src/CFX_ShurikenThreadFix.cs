using UnityEngine;
using System.Collections;

//Fix for some frame rates causing a bug that silences newly spawned Shuriken particle systems
public class CFX_ShurikenThreadFix : MonoBehaviour
{
    private ParticleSystem[] systems;

    void OnEnable()
    {
        // Only children present at enable time are captured; systems added later are not
        // re-enabled.
        systems = GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem ps in systems)
            ps.enableEmission = false;
        StartCoroutine("WaitFrame");
    }

    IEnumerator WaitFrame()
    {
        yield return null;

        foreach (ParticleSystem ps in systems)
        {
            // Emission is turned on one frame after enable, and each system and its children are
            // replayed.
            ps.enableEmission = true;
            ps.Play(true);
        }
    }
}
