/*
 * Polls the attached particle system every half second once enabled. When it and its children are
 * no longer alive, it either deactivates or destroys the object, depending on OnlyDeactivate, and
 * ends the loop.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
    public bool OnlyDeactivate;

    void OnEnable()
    {
        StartCoroutine("CheckIfAlive");
    }

    IEnumerator CheckIfAlive()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            if (!GetComponent<ParticleSystem>().IsAlive(true))
            {
                if (OnlyDeactivate)
                {
                    gameObject.SetActive(false);
                }
                else
                    Destroy(gameObject);
                break;
            }
        }
    }
}
