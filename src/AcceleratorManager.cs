/*
 * A one-shot trigger that reacts to the rocket only while on screen. Visibility callbacks switch
 * its collider and particle object on and off together, and Awake starts both off. The first
 * rocket contact calls Rocket.ShareRocket.AddForceScale with 0.8, attaches a protect circle to the
 * rocket, plays a sound and runs a short particle burst.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AcceleratorManager : MonoBehaviour {
    public ParticleSystem particle;
    public GameObject protectCirclePrefabs;

    /// <summary>
    /// Cleared on the first rocket contact so later contacts are ignored; nothing sets it back.
    /// </summary>
    bool _isActive = true;

    private void Awake() {
        // Particles draw in this object's sorting layer.
        particle.GetComponent<Renderer>().sortingLayerName = GetComponent<Renderer>().sortingLayerName;
        particle.gameObject.SetActive(false);

        var circle = GetComponent<Collider2D>();
        circle.enabled = false;
    }

    private void OnBecameVisible() {
        var circle = GetComponent<Collider2D>();
        circle.enabled = true;

        particle.gameObject.SetActive(true);
    }

    private void OnBecameInvisible() {
        var circle = GetComponent<Collider2D>();
        circle.enabled = false;

        particle.gameObject.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D c) {
        if (_isActive == false)
            return;

        if (c.gameObject.tag == "Rocket") {
            _isActive = false;
            Rocket.ShareRocket.AddForceScale(0.8f);

            GameObject go = Instantiate(protectCirclePrefabs);
            go.transform.SetParent(Rocket.ShareRocket.transform);
            // Parented to the rocket, the circle starts at the rocket's position.
            go.transform.position = Rocket.ShareRocket.transform.position;

            SimpleAudioManager.ShareManager.PlayOneShotSound("Sounds/accelerator");

            StartCoroutine(_showEffect());
        }
    }

    IEnumerator _showEffect() {
        float showTime = 0.5f;
        float runTime = 0;
        // Burst fades from ten times this rate to zero over 0.5 s; with rate 5 it is 50 at start
        // and 25 at 0.25 s.
        float rate = particle.emissionRate;

        runTime = 0;
        while (runTime < showTime) {
            yield return null;
            runTime += Time.deltaTime;
            particle.emissionRate = Mathf.Lerp(10 * rate, 0, runTime / showTime);
        }

        particle.emissionRate = 0;
    }
}
