/*
 * Flies one player rocket built at start-up from part prefabs listed by GameDataManager, and turns
 * the parts' combined thrust and turn rate into Rigidbody2D motion. Touch, rotate-gesture, tilt
 * and Space input only set the thrust flag and _rotateState. Update passes the thrust flag to the
 * parts through _workUpdate, and FixedUpdate applies force, drag, rotation and camera movement. A
 * part is shed when it reports isWaitDropOut while working, or when hit points reach zero; after
 * every add or remove, _updateMainWorkItem picks a new main part, which decides which other parts
 * may work. When the robot stage ends, _waitToRemoveRobot blows it up and opens the result layer
 * with the payout.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Rocket : MonoBehaviour
{
    public enum CollisionState { Enter, Stay, Exit, None}
    public enum RocketRotateState{Left, Right, Forward}
    public static int FlyTop = 10000;
    public GameCameraManager cameraManager;
    public RotaterManager rotateManager;
    public ClickViewManager clickManager;
    public GameObject explodePrefab;
    public GameObject resultLayerPrefab;
    /// <summary>
    /// The summed part mass times this gives the Rigidbody2D mass, so a total of 2000 becomes 1.
    /// </summary>
    private static float MASS_SCALE = 0.0005f;
    /// <summary>
    /// Multiplies each part's reported force and angleVelocity before they are summed.
    /// </summary>
    private static float FORCE_SCALE = 17;
    private static float ANGLE_SCALE = 5;

    /// <summary>
    /// Forward means _rotateUpdate turns nothing; Left raises the body's rotation and Right lowers
    /// it.
    /// </summary>
    private RocketRotateState _rotateState = RocketRotateState.Forward;
    private bool _isProtecting;
    public bool IsProtecting { get
        { return _isProtecting; }
    }

    private bool _isForceWorking = true;

    private bool _isActive = true;

    public GameObject coinAwardPrefab;

    public bool isActive
    {
        get
        {
            return _isActive;
        }
    }

    public float valueProtectTime
    {
        get
        {
            return _valueProtectTime;
        }
    }

    /// <summary>
    /// Holds the running protection coroutine so ProtectRocket can stop it before starting a new
    /// one.
    /// </summary>
    public IEnumerator _protectHoldEnumerator;

    private Rigidbody2D _rigidbody2D;
    private SpriteRenderer _renderer;

    /// <summary>
    /// Sets how many times the robot stage may refuel itself before it stops for good; Awake adds
    /// half the body tech level.
    /// </summary>
    private int _robotFreeCount = 10;

    private List<RocketItem> _rocketItems = new List<RocketItem>();

    /// <summary>
    /// Written by UpdateCollision and read once per frame in LateUpdate; _enterCollsionCount is
    /// enter events minus exit events.
    /// </summary>
    private Collision2D _collision;
    private int _enterCollsionCount;
    private bool _isCollisionChange;

    private Transform _mainTransform;
    private Vector3 _startPos;

    private bool _isRobotFree;
    private float _velocity;
    private float _hp = 100;
    private float _totalHp = 100;
    private RocketItem _robotItem;
    private RocketItem _mainWorkingRocktItem;
    private bool _isAutoRotateUp = true;
    /// <summary>
    /// A fraction of incoming damage that is ignored: at 0.2, a hit of 50 removes 40.
    /// </summary>
    private float _valueHPProtectScale;
    private float _valueMassScale;
    private float _valueBodyOilCostScale;
    private int _valueBodyTechLevel;
    private float _valueThuderScale;
    private float _valueSuctionScale;
    private float _valueGetCoinScale;
    private float _valueAirResistanceScale;
    private float _valueHeadOilCostScale;
    private float _valueProtectTime;
    private float _mass;
    private float _force;
    private float _angleVelocity;
    /// <summary>
    /// Multiplies thrust; FixedUpdate moves it back toward 1 at 0.7 per second from below and 0.5
    /// per second from above.
    /// </summary>
    private float _forceScale = 1;
    private float _startRotateAngle;
    /// <summary>
    /// Rotation applied since the current rotate gesture began, compared against the gesture angle
    /// in _onRotating.
    /// </summary>
    private float _rotatingAngleOffset;
    private int _maxHeight;
    private static Rocket _shareRocket;

    private GameDataManager.ControlType _controlType;

    private GameObject _lastCollisionObject;

    public float coinScale
    {
        get
        {
            // A coin tech value of 0.3 gives a coin multiplier of 1.3.
            return 1 + _valueGetCoinScale;
        }
    }

    public float FlyHeight
    {
        get
        {
            // Measured from the position recorded in Awake, not from world zero.
            return transform.position.y - _startPos.y;
        }
    }

    public float HP
    {
        get
        {
            return _hp;
        }
    }

    public float HpPercent
    {
        get
        {
            // _totalHp stays at 100 in this class, so 50 hit points gives 0.5.
            return _hp/_totalHp;
        }
    }

    public float Velocity
    {
        get
        {
            return _velocity;
        }
    }

    public static Rocket ShareRocket
    {
        get
        {
            return _shareRocket;
        }
    }

    /// <summary>
    /// Only the current main part receives the oil. Resetting the coin timer keeps a coin streak
    /// alive for another three seconds.
    /// </summary>
    public void AddOil(float value)
    {
        if(_mainWorkingRocktItem != null)
        _mainWorkingRocktItem.addOil(value);
        _continueGetCoinTime = 0;
    }
    
	/// <summary>
	/// Tech values are loaded before any part is added, because _addRocketItem discounts each
	/// part's mass by _valueMassScale.
	/// </summary>
	void Awake ()
    {
        _shareRocket = this;
	    _startPos = transform.position;
	    _rigidbody2D = GetComponent<Rigidbody2D>();
        // Stays kinematic, so gravity and forces have no effect until StartFlyUp.
        _rigidbody2D.isKinematic = true;
        _mainTransform = transform.FindChild("Main");
        _controlType = GameDataManager.ShareManager.getControlType();
        if (_controlType == GameDataManager.ControlType.Rotate)
        {
            rotateManager.onRotateStart = _onRotateStart;
            rotateManager.onRotating = _onRotating;
            rotateManager.onRotateEnd = _onRotateEnd;
        }
        else
        {
            // Control types other than Rotate never level the rocket automatically.
            _isAutoRotateUp = false;
        }
        clickManager.onTouchUp = _onClickUp;
	    clickManager.onTouchDown = _onClickDown;
        // Removes whatever children "Main" already holds, so only the parts listed by
        // GameDataManager remain.
        List<GameObject> mainItems = new List<GameObject>();
        for (int i = 0; i < _mainTransform.childCount; i++)
        {
            mainItems.Add(_mainTransform.GetChild(i).gameObject);
        }
        for (int i = 0; i < mainItems.Count; i++)
        {
            Destroy(mainItems[i]);
        }
        _updateTechData();
        List<RocketItemInfo> rockets = GameDataManager.ShareManager.getUsingRocktItems();
        for (int i = 0; i < rockets.Count; i++)
        {
            _addRocketItem(rockets[i].itemType, rockets[i].id);
        }
        // From zero, FixedUpdate raises this by 0.7 per second, so it reaches 1 after about 1.43
        // seconds.
        _forceScale = 0;
        // Integer division: body tech level 5 adds 2, giving 12 refuels.
        _robotFreeCount += _valueBodyTechLevel / 2;
	}

    public void StartFlyUp()
    {
        // Update does nothing until this flag is set, so parts neither burn nor push before
        // launch.
        _isStartFlyUp = true;
        _rigidbody2D.isKinematic = false;
    }

    private float _continueGetCoinTime = 0;
    private int _continueGetCoinCount = 0;
    /// <summary>
    /// Counts coins collected less than three seconds apart, since Update clears the count after
    /// three idle seconds. Every tenth coin in a streak spawns an award showing the count, for
    /// example 10, then 20.
    /// </summary>
    public void GetCoinCall()
    {
        _continueGetCoinCount++;
        _continueGetCoinTime = 0;
        if (_continueGetCoinCount != 0 && _continueGetCoinCount%10 == 0)
        {
            GameObject o = Instantiate(coinAwardPrefab);
            o.transform.position = transform.position+new Vector3(0,3,0);
            o.GetComponent<CoinAwakeManager>().Value = _continueGetCoinCount;
        }
    }
    public void ShowRedEffect()
    {
        for (int i = 0; i < _rocketItems.Count; i++)
        {
            _rocketItems[i].ShowRedEffect();
        }
    }

    /// <summary>
    /// Protection for int.MaxValue seconds does not end within a game. _isFinish makes the touch
    /// and rotate handlers ignore input, so thrust stays on and the heading stays at zero.
    /// </summary>
    public void AutoUp()
    {
        ProtectRocket(int.MaxValue);
        transform.eulerAngles = Vector3.zero;
        _isActive = true;
        _isForceWorking = true;
        _isFinish = true;
        _rotateState = RocketRotateState.Forward;
     }

    private bool _isFinish;

    public void ProtectRocket(float time)
    {
        // Stopping the old coroutine first keeps an earlier, shorter timer from turning collisions
        // back on too soon.
        if(_protectHoldEnumerator != null)
        {
            StopCoroutine(_protectHoldEnumerator);
            _protectHoldEnumerator = null;
        }
        _protectHoldEnumerator = _protectRocket(time);
        
        StartCoroutine(_protectHoldEnumerator);
    }

    /// <summary>
    /// Colliders become triggers for the given time and are then made solid again. Parts added in
    /// the meantime are not covered.
    /// </summary>
    private IEnumerator _protectRocket(float time)
    {
        SetCollisionUnAble();
        yield return new WaitForSeconds(time);
        SetCollisionAble();
        _protectHoldEnumerator = null;
    }

    void OnDestroy()
    {
        _shareRocket = null;
    }

	void _onClickDown()
    {
        if (_isFinish) return;
        _isForceWorking = true;
        Debug.Log(">>");
    }

    void _onClickUp()
    {
        if (_isFinish) return;
        _isForceWorking = false;
        Debug.Log("<<");
    }

    public void onCollision(GameObject o,int value)
    {
        Debug.Log(value);
        _onCollision(o,value);
    }

    /// <summary>
    /// Repeated hits from the same object in a row are ignored; only a hit from a different object
    /// can deal damage again. With value 30 and protection 0.2, hit points drop by 24. Thrust falls
    /// to zero and ramps back up in FixedUpdate.
    /// </summary>
    private void _onCollision(GameObject o,int value)
    {
        if (o == _lastCollisionObject) return;
        _lastCollisionObject = o;
        ShowRedEffect();
        _hp -= value * (1 - _valueHPProtectScale);
        if (_hp < 0f)
        {
            _hp = 0;
        }
        _onHPChange();
        _forceScale = 0;
        SimpleAudioManager.ShareManager.PlayOneShotSound("Sounds/dropout");
    }

    /// <summary>
    /// Only losses are reduced by protection: -50 at 0.2 removes 40, while +50 is added in full.
    /// The value is capped at _totalHp, and _onHPChange runs only when hit points reach zero.
    /// </summary>
    public void addHP(int value)
    {
        if (value < 0)
        {
            _hp += value*(1-_valueHPProtectScale);
        }
        else
        {
            _hp += value;
        }
        if (_hp > _totalHp)
        {
            _hp = _totalHp;
        }
        if (_hp <= 0f)
        {
            _hp = 0;
            _onHPChange();
        }
    }

    /// <summary>
    /// At zero hit points with a non-robot main part, hit points reset to half (50) and every
    /// non-robot part is shed, which leaves the robot as main part if one exists. Because hit
    /// points are then 50, the second branch cannot also fire in the same call. At zero with the
    /// robot already main, _isActive makes sure destruction starts only once.
    /// </summary>
    private void _onHPChange()
    {
        if (_hp == 0 && _mainWorkingRocktItem.itemType != RocketItemType.Robot)
        {
            _hp = _totalHp/2;
            List<RocketItem> result = new List<RocketItem>();
            for (int i = 0; i < _rocketItems.Count; i++)
            {
                if (_rocketItems[i].itemType != RocketItemType.Robot)
                {
                    result.Add(_rocketItems[i]);
                }

            }
            for (int i = 0; i < result.Count; i++)
            {
                _removeRocketItem(result[i]);
            }
            _updateMainWorkItem();
        }
        if (_hp == 0 && _mainWorkingRocktItem.itemType == RocketItemType.Robot && _isActive)
        {
            _isActive = false;
            _robotItem.HideFire();
            StartCoroutine(_waitToRemoveRobot());
            }
        }

    /// <summary>
    /// Starts a manual turn: clears the applied offset and stops the auto-levelling coroutine so
    /// the two cannot fight.
    /// </summary>
    void _onRotateStart()
    {
        if (_isFinish) return;
        _startRotateAngle = transform.eulerAngles.z;
        _isAutoRotateUp = false;
        _rotatingAngleOffset = 0;
        StopCoroutine("_autoRotateUp");
    }

    /// <summary>
    /// The gesture angle is multiplied by 4 and compared with the rotation already applied. A gap
    /// smaller than one frame's turn (angleVelocity 100 at 0.02 s gives 2 degrees) holds Forward,
    /// so the rocket stops turning instead of overshooting.
    /// </summary>
    void _onRotating(float angle)
    {
        if (_isFinish) return;
        angle = 4*angle;

        _rotateState = RocketRotateState.Forward;
        if (Mathf.Abs(_rotatingAngleOffset - angle) < _angleVelocity * Time.deltaTime)
        {
            return;
        }
        if (_rotatingAngleOffset < angle)
        {
            _rotateState = RocketRotateState.Left;
        }
        else
        {
            _rotateState = RocketRotateState.Right;
        }
    }

    void _onRotateEnd()
    {
        if (_isFinish) return;
        _rotateState = RocketRotateState.Forward;
        _isAutoRotateUp = true;
        StartCoroutine("_autoRotateUp");
    }

    /// <summary>
    /// While thrust is on, this turns the rocket back toward zero degrees each frame. With z at 30,
    /// Right lowers the rotation; with z at 300, Left raises it toward 360. It never chooses
    /// Forward, so it keeps sweeping around upright at 8 degrees per second.
    /// </summary>
    IEnumerator _autoRotateUp()
    {
        while (enabled)
        {
            yield return null;
            if (_isForceWorking)
            {
                _rotateState = (transform.eulerAngles.z < 180f) ? RocketRotateState.Right : RocketRotateState.Left;
            }
        }
    }

    /// <summary>
    /// The prefab path uses the lower-case type name and id, so Tail with id 2 loads
    /// "Prefabs/RocketItems/rocket_tail_2". A part of mass 400 with a mass tech value of 0.25 adds
    /// 300, which becomes 0.15 of Rigidbody2D mass.
    /// </summary>
    RocketItem _addRocketItem(RocketItemType itemType, int itemId)
    {
        GameObject obj = Instantiate(Resources.Load("Prefabs/RocketItems/rocket_" + itemType.ToString().ToLower() + "_" + itemId)) as GameObject;
        RocketItem rocketItem = obj.GetComponent<RocketItem>();
        obj.transform.parent = _mainTransform;
        rocketItem.transform.localPosition = new Vector3(rocketItem.offset.x, rocketItem.offset.y, 0);
        _rocketItems.Add(rocketItem);
        rocketItem.onCollision = _onCollision;
        if (rocketItem.itemType == RocketItemType.Robot)
        {
            _robotItem = rocketItem;
        }
        _mass += rocketItem.mass * (1 - _valueMassScale);
        _rigidbody2D.mass = _mass * MASS_SCALE;
        _updateMainWorkItem();
        return rocketItem;
    }


    /// <summary>
    /// Tech entries are read by position, so the list needs at least nine of them. Only entry 0 is
    /// divided by 100 to make a fraction; the others are used as they are. Entry 2 also supplies
    /// the integer body tech level.
    /// </summary>
    private void _updateTechData()
    {
        List<TechItemInfo> techItemInfos = GameDataManager.ShareManager.getTechItemInfos();
        _valueHPProtectScale = (techItemInfos[0].level*techItemInfos[0].perLevelUp)/100;
        _valueMassScale = techItemInfos[1].level*techItemInfos[1].perLevelUp;
        _valueBodyOilCostScale = techItemInfos[2].level*techItemInfos[2].perLevelUp;
        _valueThuderScale = techItemInfos[3].level*techItemInfos[3].perLevelUp;
        _valueSuctionScale = techItemInfos[4].level * techItemInfos[4].perLevelUp;
        _valueGetCoinScale = techItemInfos[5].level*techItemInfos[5].perLevelUp;
        _valueAirResistanceScale = techItemInfos[6].level*techItemInfos[6].perLevelUp;
        _valueHeadOilCostScale = techItemInfos[7].level*techItemInfos[7].perLevelUp;
        _valueProtectTime = techItemInfos[8].level*techItemInfos[8].perLevelUp;
        _valueBodyTechLevel = techItemInfos[2].level;

    }
    public float getSuction()
    {
        // Gives 4 with no tech, and 6 at a suction value of 0.5.
        return 4 + _valueSuctionScale*4;
    }

    /// <summary>
    /// Turns a part into a loose falling object. Its collider becomes a trigger, and it gets its
    /// own Rigidbody2D with the rocket's drag and gravity, half its velocity and a spin. It is then
    /// unparented, its mass is subtracted and a new main part is picked. A part not in the list
    /// only logs an error; the removal still goes ahead.
    /// </summary>
    void _removeRocketItem(RocketItem item)
    {
        if (!_rocketItems.Contains(item))
        {
            Debug.LogError("Remove RocketItem Error");
        }
        item.HideFire();
        item.onCollision = null;
        item.gameObject.GetComponent<Collider2D>().isTrigger = true;
        _rocketItems.Remove(item);
        if(item.itemType == RocketItemType.Robot){
            _robotItem = null;
        }
        _mass -= item.mass * (1 - _valueMassScale);
        _rigidbody2D.mass = _mass * MASS_SCALE;

        Rigidbody2D r = item.gameObject.AddComponent<Rigidbody2D>();
        r.drag = _rigidbody2D.drag;
        r.angularDrag = _rigidbody2D.angularDrag;
        r.velocity = _rigidbody2D.velocity * 0.5f;
        r.gravityScale = _rigidbody2D.gravityScale;
        r.AddTorque(10);
        item.transform.parent = null;
        _updateMainWorkItem();
    }

	void FixedUpdate ()
    {
    	_velocity = Vector2.Distance(Vector2.zero, _rigidbody2D.velocity);
        // The drag vector points along the velocity with magnitude speed squared times mass; it is
        // applied with a negative sign below.
        Vector2 dragForce = _rigidbody2D.velocity.normalized*_velocity*_rigidbody2D.mass;
        // Adding 90 degrees makes z = 0 push straight up, along (0,1).
        float angle = (transform.eulerAngles.z + 90) * Mathf.Deg2Rad;
        Vector2 workDirection = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
        if (_isForceWorking && _isActive)
        {
            // While thrusting, drag is scaled by -60 and reduced by the air-resistance tech. While
            // coasting, it uses a flat -20.
            _rigidbody2D.AddForce(workDirection*Time.fixedDeltaTime*_force*_forceScale
                + dragForce * Time.fixedDeltaTime * -60 * (1 - _valueAirResistanceScale));
        }
        else
        {
            _rigidbody2D.AddForce(dragForce*Time.fixedDeltaTime*-20);
        }
        if (_forceScale < 1)
        {
            _forceScale += 0.7f*Time.fixedDeltaTime;
            _forceScale = _forceScale > 1 ? 1 : _forceScale;
        } 
        else if (_forceScale > 1)
        {
            _forceScale -= 0.5f*Time.fixedDeltaTime;
            _forceScale = _forceScale < 1 ? 1 : _forceScale;
        }
        _cameraUpdate();
        _rotateUpdate();
	}

    public void SetCollisionUnAble()
    {
        _isProtecting = true;
        for (int i = 0; i < _rocketItems.Count; i++)
        {
            _rocketItems[i].gameObject.GetComponent<Collider2D>().isTrigger = true;
        }
    }

    public void SetCollisionAble()
    {
        _isProtecting = false;
        for (int i = 0; i < _rocketItems.Count; i++)
        {
            _rocketItems[i].gameObject.GetComponent<Collider2D>().isTrigger = false;
        }
    }

    public void AddForceScale(float value)
    {
        _forceScale += value;
    }

    public void ForceScaleToZero()
    {
        _forceScale = 0;
    }

    public void VelocityToZero()
    {
        _rigidbody2D.velocity = Vector2.zero;
    }

    void _cameraUpdate()
    {
        // The camera aims ahead of the rocket by half its x velocity and 0.6 of its y velocity,
        // and eases toward that point at 3 times the step length.
        Vector3 moveTarget = transform.position + new Vector3(_rigidbody2D.velocity.x * 0.5f, _rigidbody2D.velocity.y * 0.6f,0);
        Vector3 cameraMoveTarget = Vector3.Lerp(cameraManager.transform.position, moveTarget, 3 * Time.fixedDeltaTime);
        // Zoom is speed over 10, clamped to the range 1 to 1.5, so speed 12 gives 1.2. It is then
        // blended only 0.5% per step toward that value.
        float scale = _velocity/10;
        scale = scale < 1 ? 1 : scale;
        scale = scale > 1.5f ? 1.5f : scale;
        scale = Mathf.Lerp(cameraManager.CameraScale(), scale, 0.005f);
        cameraManager.UpdateCamera(new Vector2(cameraMoveTarget.x, cameraMoveTarget.y),scale);
    }

    /// <summary>
    /// Auto-levelling turns at a fixed 8 degrees per second. A manual turn uses the parts' summed
    /// angle velocity and adds the step to _rotatingAngleOffset, which _onRotating uses to stop.
    /// </summary>
    void _rotateUpdate()
    {
        if (_rotateState == RocketRotateState.Forward)
            return;
        if (_isAutoRotateUp)
        {
            int dir = _rotateState == RocketRotateState.Left ? 1 : -1;
            _rigidbody2D.rotation += Time.deltaTime * 8 * dir;
        }
        else
        {
            int dir = _rotateState == RocketRotateState.Left ? 1 : -1;
            float angle = Time.deltaTime * _angleVelocity*dir;
            _rigidbody2D.rotation += angle;
            _rotatingAngleOffset += angle;
        }
    }

     
    
    bool _isStartFlyUp;
    void Update()
    {
        if (!_isStartFlyUp) return;

        // A streak ends after more than three seconds without GetCoinCall or AddOil.
        _continueGetCoinTime += Time.deltaTime;
        if (_continueGetCoinTime > 3)
        {
            _continueGetCoinTime = 0;
            _continueGetCoinCount = 0;
        }
        _workUpdate();
        if (_controlType == GameDataManager.ControlType.Gravity)
        {
            _gravityUpdate();
        }
        // Holding Space forces thrust on; releasing it turns thrust off, whatever touch input
        // says.
        if (Input.GetKey(KeyCode.Space))
        {
            _isForceWorking = true;
        }
        if (Input.GetKeyUp(KeyCode.Space))
        {
            _isForceWorking = false;
        }
    }

    void _gravityUpdate()
    {
        // Sideways tilt maps to a target heading, so 0.25 gives -45 degrees.
        float angle = -1 * Input.acceleration.x * 180;
        float oldAngle = transform.eulerAngles.z;
        // Brings the current angle into the range (-180, 180], so 350 becomes -10 and can be
        // compared with the target.
        oldAngle -= ((int)(oldAngle/360))*360;
        oldAngle = oldAngle > 180 ? oldAngle-360:oldAngle;
        _rotateState = RocketRotateState.Forward;
        if (Mathf.Abs(oldAngle - angle) < _angleVelocity * Time.deltaTime)
        {
            return;
        }
        if (oldAngle < angle)
        {
            _rotateState = RocketRotateState.Left;
        }
        else
        {
            _rotateState = RocketRotateState.Right;
        }
    }

    void _workUpdate()
    {
        if (_mainWorkingRocktItem == null || !_isActive)
        {
            return;
        }
        if (_mainWorkingRocktItem.itemType != RocketItemType.Robot)
        {
            _normalWorkUpdate();
        }
        else
        {
            _robotWorkUpdate();
        }
    }

    /// <summary>
    /// Only the robot supplies force. While it refuels, it gets no thrust and cannot trigger
    /// another drop-out. Each drop-out while working uses one refuel; when none are left, the
    /// rocket deactivates and the robot is destroyed.
    /// </summary>
    void _robotWorkUpdate()
    {
        _force = 0;
        bool isWorking = _isForceWorking;
        isWorking = !_isRobotFree && isWorking;
        RocketItemWorkInfo info = _mainWorkingRocktItem.WorkUpdate(
            isWorking, 2.5f, Time.deltaTime);
        _force += info.force * FORCE_SCALE;

        if (!_isRobotFree && info.isWaitDropOut && isWorking)
        {
            if (_robotFreeCount > 0)
            {
                _robotFreeCount--;
                StartCoroutine(_robotFreeAndAddOil());
            }
            else if (_robotFreeCount <= 0)
            {
                _isActive = false;
                _robotItem.HideFire();
                StartCoroutine(_waitToRemoveRobot());
            }
        }
    }

    public bool isRobot()
    {
        if (_mainWorkingRocktItem.itemType == RocketItemType.Robot)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Saves the flight height for the result, and stores the world y value through setMaxHeight.
    /// After five seconds the robot is hidden, detached and blown up. Drag of 10 slows what is
    /// left, and the result layer opens two seconds later.
    /// </summary>
    IEnumerator _waitToRemoveRobot()
    {
        _maxHeight = (int)FlyHeight;
        GameDataManager.ShareManager.setMaxHeight((int)transform.position.y);
        SimpleAudioManager.ShareManager.PlayOneShotSound("Sounds/dead");
        yield return new WaitForSeconds(5);
        _robotItem.GetComponent<Renderer>().enabled = false;
        _removeRocketItem(_robotItem);
        Instantiate(explodePrefab,transform.position,Quaternion.identity);
        SimpleAudioManager.ShareManager.PlayOneShotSound("Sounds/bomb");
        _rigidbody2D.drag = 10;
        yield return new WaitForSeconds(2);
        _showResultLayer();
    }

    /// <summary>
    /// The payout sum is coins plus height in hundreds plus seconds (capped at 1000) plus 100 per
    /// diamond. For example, 250 coins, height 5230 (counts as 52), 90 seconds and 2 diamonds give
    /// 250 + 52 + 90 + 200 = 592. The negated sum goes to payCoin and the negated diamonds to
    /// payDiamond.
    /// </summary>
    void _showResultLayer()
    {
        GameObject o = Instantiate(resultLayerPrefab);
        ResultLayerManager p = o.GetComponent<ResultLayerManager>();
        int coin = (int)MainUIManager.ShareInstance.coin;
        int diamond = MainUIManager.ShareInstance.diamond;
        int height = (int)(_maxHeight / 100f);
        int seconds = MainUIManager.ShareInstance.time;
        seconds = seconds > 1000 ? 1000 : seconds; 
        int sum = coin + height + seconds + diamond*100; 
        GameDataManager.ShareManager.payCoin(-1*sum);
        if(diamond > 0)
        {
            GameDataManager.ShareManager.payDiamond(-1 * diamond);
        }
        p.Set(seconds, height, coin, diamond, sum);
    }

    /// <summary>
    /// Refills the robot at 16 oil per second until full. _isRobotFree holds off thrust and further
    /// drop-outs until then.
    /// </summary>
    IEnumerator _robotFreeAndAddOil()
    {
        _isRobotFree = true;
        while (_robotItem.oil < _robotItem.MaxOil)
        {
            yield return null;
            _robotItem.addOil(16 * Time.deltaTime);
        }
        _isRobotFree = false;
    }

    /// <summary>
    /// Rebuilds force and turn rate from every part each frame. Parts that _canWorking rejects
    /// still get WorkUpdate, but with thrust off. On the first Tail, Body or Pusher drop-out, speed
    /// is cut to 80% and _forceScale drops by one, possibly below zero. The loop then breaks
    /// because the part list has just changed.
    /// </summary>
    void _normalWorkUpdate()
    {
        _force = 0;
        _angleVelocity = 0;
        for (int i = 0; i < _rocketItems.Count; i++)
        {
            RocketItem item = _rocketItems[i];
            bool isWorking = _canWorking(item);
            isWorking = _isForceWorking && isWorking;
            RocketItemWorkInfo info = item.WorkUpdate(isWorking, 2f, Time.deltaTime);
            _force += info.force * FORCE_SCALE;
            _angleVelocity += info.angleVelocity * ANGLE_SCALE;
            if (item.itemType == RocketItemType.Tail 
                || item.itemType == RocketItemType.Body
                || item.itemType == RocketItemType.Pusher)
            {
                if (info.isWaitDropOut && isWorking)
                {
                    _rigidbody2D.velocity *= 0.8f;
                    _forceScale--;
                    List<RocketItem> removeItems = _getRemovesItems(item);
                    for (int j = 0; j < removeItems.Count; j++)
                    {
                        SimpleAudioManager.ShareManager.PlayOneShotSound("Sounds/dropout");
                        _removeRocketItem(removeItems[j]);
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// A Body drop-out sheds every non-robot part, including the body itself. A Tail or Pusher
    /// drop-out sheds only itself.
    /// </summary>
    List<RocketItem> _getRemovesItems(RocketItem item)
    {
        List<RocketItem> result = new List<RocketItem>();
        if (item.itemType == RocketItemType.Body)
        {
            for (int i = 0; i < _rocketItems.Count; i++)
            {
                if (_rocketItems[i].itemType == RocketItemType.Robot) continue;
                result.Add(_rocketItems[i]);
            }
        }
        else if (item.itemType == RocketItemType.Tail ||
                item.itemType == RocketItemType.Pusher)
        {
            result.Add(item);
        }
        return result;
    }

    /// <summary>
    /// Empennage parts always work. Beyond that, the main part's type decides: Tail lets tails and
    /// pushers work; Body lets bodies, pushers, tyres and head pushers work; Robot lets only robots
    /// work. So while a tail is main, the body stays idle.
    /// </summary>
    bool _canWorking(RocketItem item)
    {
        if (item.itemType == RocketItemType.Empennage) return true;
        if (_mainWorkingRocktItem.itemType == RocketItemType.Tail)
        {
            if (item.itemType == RocketItemType.Tail ||
                item.itemType == RocketItemType.Pusher)
            {
                return true;
            }
        }
        if (_mainWorkingRocktItem.itemType == RocketItemType.Body)
        {
            if ((item.itemType == RocketItemType.Body ||
                item.itemType == RocketItemType.Pusher ||
                item.itemType == RocketItemType.Tyre ||
                item.itemType == RocketItemType.HeadPusher))
            {
                return true;
            }
        }
        if (_mainWorkingRocktItem.itemType == RocketItemType.Robot)
        {
            if (item.itemType == RocketItemType.Robot)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Priority is the index in itemTypes, and the higher index wins: Tail beats Body, and Body
    /// beats Robot. On a tie the first part in the list stays. The result is null when no part has
    /// one of these types.
    /// </summary>
    void _updateMainWorkItem()
    {
        RocketItemType[] itemTypes = new RocketItemType[]{ RocketItemType.Robot,RocketItemType.Body,RocketItemType.Tail};
        int mainOrder = -1;
        _mainWorkingRocktItem = null;
        for (int i = 0; i < _rocketItems.Count; i++)
        {
            RocketItem item = _rocketItems[i];
            int order = -1;
            for (int j = 0; j < itemTypes.Length; j++)
            {
                if (item.itemType == itemTypes[j])
                {
                    order = j;
                }
            }
            if (order >= 0)
            if (order > mainOrder)
            {
                mainOrder = order;
                _mainWorkingRocktItem = item;
            }
        }
    }

    void LateUpdate()
    {
        _collisionUpdate();
    }

    /// <summary>
    /// Stay only marks a change; the latest collision replaces the stored one.
    /// </summary>
    public void UpdateCollision(CollisionState state,Collision2D c)
    {
        if (state == CollisionState.Enter)
        {
            _enterCollsionCount++;
        }
        else if (state == CollisionState.Exit)
        {
            _enterCollsionCount--;
        }
        _isCollisionChange = true;
        _collision = c;
    }

    void _collisionUpdate()
    {
        // Runs at most once per frame, and reacts only when exactly one contact remains after a
        // change.
        if (_enterCollsionCount == 1 && _isCollisionChange)
        {
            _onCollisionEnter2D(_collision);
        }
        else if (_enterCollsionCount == 0 && _isCollisionChange)
        {
            Debug.Log(">>");
        }
        _isCollisionChange = false;
    }

    void _onCollisionEnter2D(Collision2D c)
    {
        Debug.Log(c.gameObject.name);
    }

    public RocketItem getShowRocket()
    {
        return _mainWorkingRocktItem;
    }
}
