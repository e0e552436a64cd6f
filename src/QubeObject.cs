/*
 * Drives one cube on the board as a state machine over QubeStatus. SetProps gives it a type and
 * starts a drop, and StopDrop settles it into IDLE or COOLDOWN. Tapping an IDLE normal cube that
 * touches a matching IDLE neighbour puts it in LOADINGPOWER and flood-fills its same-type group
 * into COLLECTING. Collecting cubes grow, then score and destroy themselves after m_fCollectTime.
 * The tapped cube launches after m_fLaunchTime, taking the IDLE cubes stacked toward lower row
 * indices as CARRIED. The grid lives in BasicGameLogic and is read and written by column and row
 * index.
 */
using UnityEngine;

public class QubeObject : MonoBehaviour
{
    /// <summary>
    /// Type IDs as passed to SetProps; TabedQube compares against QUBE_ID_SPECIAL_PYRAMID to send
    /// taps to the pyramid behaviour.
    /// </summary>
    private const int QUBE_ID_NORMAL_RED = 0;
    private const int QUBE_ID_NORMAL_BLUE = 1;
    private const int QUBE_ID_NORMAL_YELLOW = 2;
    private const int QUBE_ID_NORMAL_GREEN = 3;
    private const int QUBE_ID_SPECIAL_PYRAMID = 4;

    public GameObject QubeFragPrefab;
	public GameObject QubeEnegyPrefab;
	public GameObject ClickFlashPrefab;
	public GameObject QubeDestoryEffPrefab;
	public GameObject SpecialQubeEffPrefab;

	/// <summary>
	/// Two entries per normal type: id*2 is the normal look set by SetProps and id*2+1 the
	/// collecting look, so type 2 uses entries 4 and 5.
	/// </summary>
	public Material[] g_QubeMat;
	/// <summary>
	/// Applied by SetCoolDownQubeProp to launching and carried cubes.
	/// </summary>
	public Material g_cdQubeMat;
	
	//Set qube life at idle in second
	public float	m_fCollectTime;
	/// <summary>
	/// Seconds the tapped cube stays in LOADINGPOWER before it launches.
	/// </summary>
	public float	m_fLaunchTime;
	/// <summary>
	/// Copied into m_fCDTimeLeft each time SetCoolDownQubeProp runs.
	/// </summary>
	public float	m_fCoolDownTime;
    /// <summary>
    /// Positive while a cooldown is pending. StopDrop reads it to pick COOLDOWN over IDLE, and
    /// DestroyQube reads it to pick the fragment effect.
    /// </summary>
    private float m_fCDTimeLeft;
	public int m_iQubePoint = 0;
	public int m_iCollectPoint;

	//For combo
    private int m_iBonusPoint = 0;
    private int m_iComboTimes = 0;

    private Color m_qubeColor;
    //Qube status
    public QubeStatus m_qubeStatus;

    //me ID
    private int m_qubeID;

    //original material
    private Material m_qubeMat;

    /// <summary>
    /// Elapsed seconds in COLLECTING and in LOADINGPOWER; each goes back to 0 when its timer fires.
    /// </summary>
    private float m_fConnectionDuration = 0;
    private float m_fLaunchingDuration = 0;
    //for finding the table position(idx) of the tabbed qube object
    [System.Serializable]
    public class QubeTableInfo
    {
        /// <summary>
        /// Column and row in BasicGameLogic's table, plus target coordinates; FixPosition snaps y
        /// to y_target.
        /// </summary>
        public int x_idx;
        public int y_idx;

        public float x_target;
        public float y_target;
    }
    public QubeTableInfo m_qubeTableInfo;

    //comboing indicator
    public int m_numQubeCollected = 0;

    //Components
    private DropQube dqComponent;
    private CarriedQube cqComponent;
    private LaunchingQube lqComponent;
    /// <summary>
    /// States switched on in Update; NONE has no case there and falls to default.
    /// </summary>
    public enum QubeStatus
    {
        IDLE = 0,
        DROP,
        COLLECTING,
        LOADINGPOWER,
        LAUNCHING,
        CARRIED,
        COOLDOWN,
        NONE
    };

    //Link the qube tabbed
    private QubeObject m_tabbedQubeObj;
	
	
	/// <summary>
	/// Captured in Start; COLLECTING scales up from it.
	/// </summary>
	Vector3 m_origScale;

	#region Debug
	public bool isKeyCube;
	/// <summary>
	/// Set to COLLECTING only by SetQubeCollectingProps for a cube at y 510; elsewhere it is only
	/// compared before writing a log line.
	/// </summary>
	public QubeStatus last_qubeStatus;
	#endregion
	/// <summary>
	/// Optional; ShowTappedFX does nothing while it is unset.
	/// </summary>
	public GameObject TappedFX;
    // Use this for initialization
    void Awake()
    {
        m_qubeStatus = QubeStatus.IDLE;
		if(last_qubeStatus == QubeStatus.COLLECTING){
			Debug.Log("Bug Here");	
		}
        m_qubeID = -1;

        m_fConnectionDuration = 0;
        m_fLaunchingDuration = 0;
        m_numQubeCollected = 0;

        // DropQube, CarriedQube and LaunchingQube must be on the same object, since later calls
        // use these references without null checks.
        dqComponent = GetComponent<DropQube>();
        cqComponent = GetComponent<CarriedQube>();
        lqComponent = GetComponent<LaunchingQube>();
        m_fCDTimeLeft = 0;

        m_iBonusPoint = 0;
        m_iComboTimes = 0;
    }

    // Use this for initialization
    void Start()
    {	
		m_origScale = gameObject.transform.localScale;
    }

    /// <summary>
    /// Normal types get material id*2, while other IDs keep the renderer's current material.
    /// m_qubeMat is read after StartDrop and is what cooldown's end and DestroyQube restore.
    /// </summary>
    public void SetProps(int qubeIdx)
    {
        m_qubeID = qubeIdx;
        renderer.enabled = true;
        m_qubeStatus = QubeStatus.IDLE;
		if(last_qubeStatus == QubeStatus.COLLECTING){
			Debug.Log("Bug Here");	
		}
        if (qubeIdx < BasicGameLogic.TYPES_OF_NORMAL_QUBE)
        {
            renderer.material = g_QubeMat[qubeIdx * 2];
        }
        StartDrop();
        m_qubeMat = renderer.material;
    }
    void Update()
    {
        // DROP, LAUNCHING and CARRIED have no per-frame work in this class.
        switch (m_qubeStatus)
        {
            case QubeStatus.IDLE:
                FixPosition();
                break;
            case QubeStatus.DROP:
                break;
            case QubeStatus.COLLECTING:
                m_fConnectionDuration += Time.deltaTime;
                if (m_fConnectionDuration >= m_fCollectTime)
                {
                    Score();
                    m_fConnectionDuration = 0;
                }
				else
				{
					// With deltaTime 0, for example at Time.timeScale 0, the scale is left
					// untouched.
					if(Time.deltaTime > 0)
					{
						// Growth is linear up to one third above the original. With m_fCollectTime
						// 1.5 and 0.75 s elapsed, the factor is 1 + 0.5/3 ≈ 1.17, nearing 1.33
						// just before scoring.
						Vector3 scale = m_origScale * (1 + m_fConnectionDuration/m_fCollectTime/3);
						transform.localScale = scale;
					}
				}
                break;
            case QubeStatus.LOADINGPOWER:
                m_fLaunchingDuration += Time.deltaTime;
                if (m_fLaunchingDuration >= m_fLaunchTime)
                {
                    //LAUNCH!!!
                    m_qubeStatus = QubeStatus.LAUNCHING;
                    // The movement components are switched to launching first. Power comes from
                    // the group size, so a tap that collected 3 cubes launches with 4. Then the
                    // stacked cubes are attached, the board is notified and this cube takes the
                    // cooldown look.
                    dqComponent.Disable();
                    cqComponent.Disable();
                    lqComponent.Enable();
                    lqComponent.SetLaunchingPower(m_numQubeCollected + 1);

                    FindCarriedQube(this, 1);
                    BasicGameLogic.SetCoolDownBeforeLaunching(this, m_qubeTableInfo.x_idx, m_qubeTableInfo.y_idx);
                    SetCoolDownQubeProp();
                    m_fLaunchingDuration = 0;
                }
                break;
            case QubeStatus.LAUNCHING:
                break;
            case QubeStatus.CARRIED:
                break;
            case QubeStatus.COOLDOWN:
                FixPosition();
                // The countdown only runs while not dropping. In PUZZLE mode the cube never leaves
                // COOLDOWN here, even once the time is used up.
                if (!dqComponent.IsEnabled())
                {
                    m_fCDTimeLeft -= Time.deltaTime;
                    if (m_fCDTimeLeft <= 0 && GlobalConfigObject.GetGameMode() != GlobalConfigObject.GameMode.PUZZLE)
                    {
                        m_qubeStatus = QubeStatus.IDLE;
						if(last_qubeStatus == QubeStatus.COLLECTING){
							Debug.Log("Bug Here");	
						}
                        // Restores the type material recorded by SetProps.
                        renderer.material = m_qubeMat;
                        m_fCDTimeLeft = 0;
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Keeps x, snaps y to the row target and z to 0, so an IDLE or COOLDOWN cube is pinned to its
    /// row every frame.
    /// </summary>
    private void FixPosition()
    {
        Vector3 pos = transform.position;
        pos.y = m_qubeTableInfo.y_target;
        transform.position = pos;
        transform.position = new Vector3(transform.position.x, transform.position.y, 0);
    }

    void FixedUpdate()
    {

    }

    /*
	 * DROP method
	 */
    public void StartDrop()
    {
        // Only an IDLE cube changes status to DROP. From any other state the status is kept, but
        // DropQube is still enabled and the other two components disabled.
        if (m_qubeStatus == QubeStatus.IDLE)
        {
            m_qubeStatus = QubeStatus.DROP;
            if (transform.position.y == 510)
            {
                Debug.Log("Top should fall");
                dqComponent.Enable();
                Debug.Log(dqComponent.IsEnabled());
            }
        }
        dqComponent.Enable();
        cqComponent.Disable();
        lqComponent.Disable();

    }

    /// <summary>
    /// Any remaining cooldown gives COOLDOWN; both other branches give IDLE. All three movement
    /// components are switched off either way.
    /// </summary>
    public void StopDrop()
    {
        if (m_fCDTimeLeft > 0)
        {
            m_qubeStatus = QubeStatus.COOLDOWN;
        }
        else if (m_qubeTableInfo.y_target != 510f)
        {
            m_qubeStatus = QubeStatus.IDLE;
			if(last_qubeStatus == QubeStatus.COLLECTING){
				Debug.Log("Bug Here");	
			}
        }
        else
        {
            m_qubeStatus = QubeStatus.IDLE;
        }

        dqComponent.Disable();
        cqComponent.Disable();
        lqComponent.Disable();
    }

    public void SetQubeTableInfo(int x_idx, int y_idx, float x_target, float y_target)
    {
        m_qubeTableInfo.x_idx = x_idx;
        m_qubeTableInfo.y_idx = y_idx;
        m_qubeTableInfo.x_target = x_target;
        m_qubeTableInfo.y_target = y_target;
    }

    /// <summary>
    /// Empties this cube's cell in the table without destroying the object.
    /// </summary>
    public void RemoveFromQubeTable()
    {
        BasicGameLogic.SetQubeTableByIdx(null, m_qubeTableInfo.x_idx, m_qubeTableInfo.y_idx);
    }



    /*
	 * COLLECTION method
	 */
    public void TabedQube()
    {
		// A lone cube ignores the tap, since QuickCheckNeighborhood needs at least one matching
		// IDLE neighbour. The tapped cube leaves IDLE before the flood fill, so the fill cannot
		// add it to its own group.
		if(m_qubeID < BasicGameLogic.TYPES_OF_NORMAL_QUBE)
		{
			if (m_qubeStatus == QubeStatus.IDLE && QuickCheckNeighborhood())
			{
	            m_qubeStatus = QubeStatus.LOADINGPOWER;
	            CollectNeighboringQubes(this, this);
				Vector3 pos = gameObject.transform.position;
				pos.z = 60;
	            Instantiate(ClickFlashPrefab, pos, gameObject.transform.rotation);
			}
		}
		else if(m_qubeID == QUBE_ID_SPECIAL_PYRAMID)
		{
			TabedPyramidCube();			
		}

    }

    /// <summary>
    /// Reports IDLE for a cube whose row target is 510 and that sits at y 510 but is still flagged
    /// DROP; every other case returns the stored status.
    /// </summary>
    public QubeStatus GetStatus()
    {
        if (m_qubeTableInfo.y_target == 510f)
        {
            if (transform.position.y == 510 && m_qubeStatus == QubeStatus.DROP)
            {
                return QubeStatus.IDLE;
            }
        }
        return m_qubeStatus;
    }

	/// <summary>
	/// Probes the cells at y-1, y+1, x-1 and x+1 in that order and stops at the first match.
	/// </summary>
	public bool QuickCheckNeighborhood()
	{
		QubeObject tempObj = null;
		tempObj = BasicGameLogic.GetQubeByIndex(m_qubeTableInfo.x_idx, m_qubeTableInfo.y_idx - 1);
		if (CheckQubeProps(this, tempObj))
		{
			return true;
		}
		tempObj = BasicGameLogic.GetQubeByIndex(m_qubeTableInfo.x_idx, m_qubeTableInfo.y_idx + 1);
		if (CheckQubeProps(this, tempObj))
		{
			return true;
		}
		tempObj = BasicGameLogic.GetQubeByIndex(m_qubeTableInfo.x_idx - 1, m_qubeTableInfo.y_idx);
		if (CheckQubeProps(this, tempObj))
		{
			return true;
		}
		tempObj = BasicGameLogic.GetQubeByIndex(m_qubeTableInfo.x_idx + 1, m_qubeTableInfo.y_idx);
		if (CheckQubeProps(this, tempObj))
		{
			return true;
		}	
		return false;	
	}


	/// <summary>
	/// Recursive depth-first flood fill over same-type IDLE neighbours. Each match is set
	/// COLLECTING before recursing, and CheckQubeProps requires IDLE, so no cube is visited twice.
	/// Counts land on the instance running the fill, so tapping one end of a row of four matching
	/// cubes adds 3 to its m_numQubeCollected.
	/// </summary>
	public void CollectNeighboringQubes(QubeObject qubeObj, QubeObject tabbedQubeObj)
	{
		QubeObject tempObj = null;
		tempObj = BasicGameLogic.GetQubeByIndex(qubeObj.m_qubeTableInfo.x_idx, qubeObj.m_qubeTableInfo.y_idx - 1);
		if (CheckQubeProps(qubeObj, tempObj))
		{
			SetQubeCollectingProps(tempObj, tabbedQubeObj);
			CollectNeighboringQubes(tempObj, tabbedQubeObj);
		}
		tempObj = BasicGameLogic.GetQubeByIndex(qubeObj.m_qubeTableInfo.x_idx, qubeObj.m_qubeTableInfo.y_idx + 1);
		if (CheckQubeProps(qubeObj, tempObj))
		{
			SetQubeCollectingProps(tempObj, tabbedQubeObj);
			CollectNeighboringQubes(tempObj, tabbedQubeObj);
		}
		tempObj = BasicGameLogic.GetQubeByIndex(qubeObj.m_qubeTableInfo.x_idx - 1, qubeObj.m_qubeTableInfo.y_idx);
		if (CheckQubeProps(qubeObj, tempObj))
		{
			SetQubeCollectingProps(tempObj, tabbedQubeObj);
			CollectNeighboringQubes(tempObj, tabbedQubeObj);
		}
		tempObj = BasicGameLogic.GetQubeByIndex(qubeObj.m_qubeTableInfo.x_idx + 1, qubeObj.m_qubeTableInfo.y_idx);
		if (CheckQubeProps(qubeObj, tempObj))
		{
			SetQubeCollectingProps(tempObj, tabbedQubeObj);
			CollectNeighboringQubes(tempObj, tabbedQubeObj);
		}
	}

    /// <summary>
    /// A null cell, a non-IDLE cube or a different type all give false.
    /// </summary>
    private bool CheckQubeProps(QubeObject oriQube, QubeObject checkingQube)
    {
		if (checkingQube && checkingQube.m_qubeStatus == QubeStatus.IDLE
			&& oriQube.m_qubeID == checkingQube.m_qubeID)
		{
			return true;
		}
		else
		{
			return false;
		}
    }
	
	
	/// <summary>
	/// For every other column, the cube in the pyramid's row becomes LOADINGPOWER if it is an IDLE
	/// normal cube. Each IDLE normal cube from that row up to NUM_OF_ROW-1 in the column becomes
	/// COLLECTING, counted on the row cube. The row cube was already moved out of IDLE, so the
	/// inner loop skips it. Finally the pyramid clears its cell, marks a gap and is destroyed.
	/// </summary>
	private void TabedPyramidCube()
	{
		int y_idx = m_qubeTableInfo.y_idx;
		for(int i=0; i<BasicGameLogic.NUM_OF_COL; i++)
		{
			if(i != m_qubeTableInfo.x_idx)
			{
				QubeObject qubeObj = BasicGameLogic.GetQubeByIndex(i, y_idx);
				if(qubeObj != null)
				{
					if(qubeObj.m_qubeStatus == QubeStatus.IDLE 
						&& qubeObj.m_qubeID < BasicGameLogic.TYPES_OF_NORMAL_QUBE)
					{
						qubeObj.m_qubeStatus = QubeStatus.LOADINGPOWER;
					}
					for(int j=y_idx; j<BasicGameLogic.NUM_OF_ROW; j++)
					{
						QubeObject qubeObj2 = BasicGameLogic.GetQubeByIndex(i, j);
						if(qubeObj2 != null 
							&& qubeObj2.m_qubeStatus == QubeStatus.IDLE
							&& qubeObj2.m_qubeID < BasicGameLogic.TYPES_OF_NORMAL_QUBE)
						{
							qubeObj2.m_qubeStatus = QubeStatus.COLLECTING;
							qubeObj.m_numQubeCollected++;
						}
					}
				}
			}
		}
		RemoveFromQubeTable();
		BasicGameLogic.SetQubeTableGap(m_qubeTableInfo.x_idx, y_idx);
		Destroy(gameObject);
	}
	

    public void IncreaseQubeCollected()
    {
        m_numQubeCollected++;
    }

    /// <summary>
    /// Links the neighbour to the tapped cube and gives it this cube's collecting material, id*2+1,
    /// counting it on this cube.
    /// </summary>
    private void SetQubeCollectingProps(QubeObject qubeObj, QubeObject tabbedQubeObj)
    {
        qubeObj.m_tabbedQubeObj = tabbedQubeObj;
        qubeObj.m_qubeStatus = QubeStatus.COLLECTING;
        if (qubeObj.transform.position.y == 510)
        {
            Debug.Log("Top Cube Should be COLLECTING");
			qubeObj.last_qubeStatus = QubeStatus.COLLECTING;
        }
        qubeObj.renderer.material = g_QubeMat[m_qubeID * 2 + 1];
        m_numQubeCollected++;
    }

    /// <summary>
    /// Walks from row y-1 toward lower indices and stops at the first empty or non-IDLE cell. Each
    /// IDLE cube found is linked to the launcher, set CARRIED with the cooldown look, registered
    /// with its LaunchingQube and switched to CarriedQube.
    /// </summary>
    private void FindCarriedQube(QubeObject launchQubeObj, int bonusPoint)
    {
        int x_idx = m_qubeTableInfo.x_idx;
        int y_idx = m_qubeTableInfo.y_idx - 1;
        while (true)
        {
            QubeObject carriedQubeObj = BasicGameLogic.GetQubeByIndex(x_idx, y_idx);
            if (carriedQubeObj == null || carriedQubeObj.m_qubeStatus != QubeStatus.IDLE)
            {
                break;
            }

            carriedQubeObj.cqComponent.SetLaunchingQube(launchQubeObj);
            carriedQubeObj.m_qubeStatus = QubeStatus.CARRIED;
            carriedQubeObj.SetCoolDownQubeProp();
            launchQubeObj.GetComponent<LaunchingQube>().InsertCarrideQube(carriedQubeObj);
            carriedQubeObj.EnableCQComponent();
            y_idx--;
            bonusPoint += 1;
        }
    }

    public int GetQubeID()
    {
        return m_qubeID;
    }

    public Material GetOrigMat()
    {
        return m_qubeMat;
    }

   // Record bonus point
    public void SetBonusPoint(int i)
    {
        m_iBonusPoint = i;
    }

    public int GetBonusPoint()
    {
        return m_iBonusPoint;
    }

   // Record combo times
    public void SetComboTimes(int i)
    {
        m_iComboTimes = i;
    }
	
	/// <summary>
	/// Parenting keeps the effect at local z 0.07 as the cube moves.
	/// </summary>
	public void ShowTappedFX(){
		if(TappedFX){
			GameObject fx = Instantiate(TappedFX,transform.position,Quaternion.identity) as GameObject;
			fx.transform.parent = transform;
			fx.transform.localPosition = new Vector3(0,0,0.07f);
		}
	}

    public int GetComboTimes()
    {
        return m_iComboTimes;
    }

	/*
	 * SCORE method
	 */
	public void Score()
    {
        //Add the base point and bonus point
        int basePoint = m_iQubePoint + m_iBonusPoint;

        //combo times bonus
        if (m_iComboTimes >= 1)
        {
            // Points are (m_iQubePoint + m_iBonusPoint) × 2 × combo. For example, 10 + 5 with
            // combo 3 gives 15 × 6 = 90, while combo 0 leaves 15.
            basePoint *= (m_iComboTimes * 2);
        }
		// After game over nothing is added, but the cube is still destroyed.
		if(!BasicGameLogic.IsGameOver()){
			//Add point
			BasicGameLogic.IncreaseGameScore(basePoint);
	        BasicGameLogic.IncreaseGameGubes();
		}
        DestroyQube();
    }

    public void EnableCQComponent()
    {
        dqComponent.Disable();
        cqComponent.Enable();
        lqComponent.Disable();
    }
	
	/// <summary>
	/// Also restarts the timer, so the cube later runs the full m_fCoolDownTime once it settles.
	/// </summary>
	public void SetCoolDownQubeProp()
	{
		gameObject.renderer.material = g_cdQubeMat;
		m_fCDTimeLeft = m_fCoolDownTime;
	}

    /// <summary>
    /// The cell is marked as a gap before the components are stopped. Normal types spawn fragments
    /// 60 further along z, and the object is then removed from the table and destroyed.
    /// </summary>
    public void DestroyQube()
    {
        if (gameObject == null)
        {
            return;
        }

        //update the information of the qubeTable
		BasicGameLogic.SetQubeTableGap(m_qubeTableInfo.x_idx, 
			m_qubeTableInfo.y_idx);
        //Disable all components before destroying so that we won't need to 
        //do precheck and postcheck in all components just because we use coroutine.
        dqComponent.Disable();
        cqComponent.Disable();
        lqComponent.Disable();


        if (m_qubeID < BasicGameLogic.TYPES_OF_NORMAL_QUBE)
        {
            Vector3 pos = gameObject.transform.position;
            pos.z += 60;
            GameObject go = (GameObject)Instantiate(QubeFragPrefab, pos, QubeFragPrefab.transform.rotation);
            // Exactly 0 means no cooldown was pending, so the type-coloured fragments are used;
            // any other value picks the cooldown fragments.
            if (m_fCDTimeLeft == 0)
            {
                go.GetComponent<FragQubeSpawner>().SpawnerQubeFragEffect(m_qubeID);
            }
            else
            {
                go.GetComponent<FragQubeSpawner>().SpawnerCDQubeFragEffect();
            }
        }
        BasicGameLogic.SetQubeTableByIdx(null, m_qubeTableInfo.x_idx, m_qubeTableInfo.y_idx);

        gameObject.renderer.material = m_qubeMat;
        Destroy(gameObject);
    }

}
