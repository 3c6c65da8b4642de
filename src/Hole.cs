/*
 * Teleports the rocket between holes. When the rocket enters an active hole, the hole waits a
 * frame, then searches a static registry for a hole in the same column, a different row, and not
 * lower on screen. It then moves the rocket there and calls ForceScaleToZero, ProtectRocket(2) and
 * VelocityToZero. Both holes are deactivated, and each hole switches off its collider and animator
 * while off screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Hole : MonoBehaviour 
{
    private Collider2D _collider2D;
    /// <summary>
    /// Holes register in Awake and unregister in OnDestroy; null entries are skipped during the
    /// search.
    /// </summary>
    private static List<Hole> _allHoles = new List<Hole>(); 

    public Sprite holeYellowSprite;
    public Sprite holeBlueSprite;
    public int row = 0;
    public int col = 0;

    private SpriteRenderer _renderer;
    private Animator _animator;
    private bool _isActive = true;

    public int typeFlag = 1; //1.蓝色穿透洞;   2.黄色穿透洞

	void Awake () 
    {
        _collider2D = GetComponent<Collider2D>();
        _renderer = GetComponent<SpriteRenderer>();
        _animator = GetComponent<Animator>();
        _allHoles.Add(this);
	}

    void OnDestroy()
    {
        _allHoles.Remove(this);
    }

    public void Start() 
    {
        if (typeFlag == 1)
        {
            _renderer.sprite = holeBlueSprite;
        }
        else
        {
            _renderer.sprite = holeYellowSprite;
        }
    }

    public void OnTriggerEnter2D(Collider2D c) 
    {
        if (!_isActive)
            return;
        if (c.gameObject.tag == "Rocket")
        {
            // Cleared before the coroutine starts, so later contacts with this hole are ignored.
            _isActive = false;
            StartCoroutine(_work());
        }
    }

    private IEnumerator _work()
    {
        yield return null;
        Hole h = _findClosedHole();
        if (h != null)
        {
            // Deactivating the destination stops the rocket, which arrives inside its trigger,
            // from teleporting again.
            h._isActive = false;
            Rocket.ShareRocket.transform.position = h.transform.position;
            Rocket.ShareRocket.ForceScaleToZero();
            Rocket.ShareRocket.ProtectRocket(2);
            Rocket.ShareRocket.VelocityToZero();
        }
    }

    private Hole _findClosedHole()
    {
        // Returns the first match in registration order. For example, for a hole at row 3, col 2,
        // a row 5, col 2 hole higher up qualifies, while other row 3 holes or lower holes are
        // skipped.
        for (int i = 0; i < _allHoles.Count; i++)
        {
            if (_allHoles[i] == null)
                continue;
            if (_allHoles[i].row == row || _allHoles[i].transform.position.y < transform.position.y)
                continue;
            if (_allHoles[i].col == col)
                return _allHoles[i];
        }
        return null;
    }

    public void OnBecameVisible()
    {
        _collider2D.enabled = true;
        _animator.enabled = true;
    }

    public void OnBecameInvisible()
    {
        _collider2D.enabled = false;
        _animator.enabled = false;
    }
}
