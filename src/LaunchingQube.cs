/*
 * Moves a launched qube upward each frame while enabled and, as it climbs, collects the qubes it
 * touches into a singly linked list that rides along with it. Speed is built up from power minus
 * the weight of carried qubes; combos with other launching qubes absorb their carried lists and
 * reset power. Once the qube passes the score line, it scores every carried qube and then itself.
 * If speed turns negative, it falls back to its target height, stops and releases everything
 * carried, and zeroes its energy. Awake zeroes speed and power, so SetLaunchingPower must be
 * called before Enable for the qube to rise.
 */
using UnityEngine;

/// <summary>
/// 管理Qube发射升空的类，主要维护一个链表和一些解决组合的算法
/// </summary>
public class LaunchingQube : MonoBehaviour
{
    /// <summary>
    /// Power state read and written every frame by CalcLaunchSpeed and by the combo and pickup
    /// logic in Update.
    /// </summary>
    [System.Serializable]
    // 	本发射qube的power值
    public class EnergyProps
    {
        //	初始时的power值
        public float m_initPower;
        // 当前的power值
        public float m_currentPower;
        //	该Qube身上carrying着的qube数量
        public float m_numQubeCarried;
        // 本发射Qube的速度
        public float m_launchSpeed;

        public EnergyProps() { }
        /// <summary>
        /// Zeroes all four values; called on Awake and again on landing, so the qube then needs
        /// SetLaunchingPower before it can rise.
        /// </summary>
        public void Init()
        {
            m_initPower = 0;
            m_currentPower = 0;
            m_numQubeCarried = 0;
            m_launchSpeed = 0;
        }
    }
    // 该类类已经carry的qube链表节点类
    [System.Serializable]
    public class CarriedQubeNode
    {
        // 当前点指向的qube GameObject
        public QubeObject m_qube;
        // 链表下一个Node
        public CarriedQubeNode m_nextNode;

        /// <summary>
        /// One node per carried qube; nodes are appended at the tail, so list order is pickup
        /// order.
        /// </summary>
        public CarriedQubeNode()
        {
            m_qube = null;
            m_nextNode = null;
        }
    }

    // 与speed相关的变量
    public float	m_fLaunchAccSpeedUnit;
    /// <summary>
    /// Base speed that SetLaunchingPower scales: by 6 in power mode, by 7.5 after a pyramid launch,
    /// by 15 in SetToPyramidLaunchingPower, unscaled otherwise. The other tuning values work as
    /// follows: power lost per second (decline rate), power cost of each carried qube (weight), the
    /// factor that turns net power into acceleration, the combo power multiplier, and the fixed
    /// speed of the fall.
    /// </summary>
    public float	m_fLannchInitSpeed;
    public float	m_fPowerDeclineRate;
    public float	m_fCarriedQubeWeight;	//	Carrying别的Qube时的重量
    public float	m_fComboPowerBonus;
    public float	m_fLaunchDropSpeed;

    // 发射的粒子效果
    public GameObject m_LaunchFirePrefab;
    public AudioClip launchSFX;
    public AudioClip comboSFX;
    private GameObject launchFireGameObj;

    /// <summary>
    /// Update does nothing until Enable sets this, and stops again after Disable.
    /// </summary>
    private bool m_bEnable;
    // 该类的主要power数据
    public EnergyProps m_EnergyProps;

    public bool s_PyramidPower = false;

    public GameObject m_MegaLaunchFX;

    public GameObject m_ComboFX;
    public GameObject m_ComboFXPlus;

    // 该类已经carry的qube链表
    public CarriedQubeNode m_carriedQubeNodeRoot;
    //	当前链表指针
    public CarriedQubeNode m_carriedQubeNodeCurrent;

    //	连击的次数
    public int m_comboTimes;

    /// <summary>
    /// The same object's QubeObject; its table info gives the column index, the row index and the
    /// landing height.
    /// </summary>
    private QubeObject m_qubeObject;

    /// <summary>
    /// Plane whose world y is the scoring height checked each frame.
    /// </summary>
    private GameObject m_scoreLineObj;

    // 内部总初始化函数
    void Awake()
    {			// 设为禁能操作的
        // Starts disabled so the qube stays still until Enable.
        m_bEnable = false;
        m_EnergyProps.Init();
        m_carriedQubeNodeRoot = null;
        m_carriedQubeNodeCurrent = null;
        m_comboTimes = 0;

        launchFireGameObj = null;
    }
    void Start()
    {
        m_qubeObject = gameObject.GetComponent<QubeObject>();
        m_scoreLineObj = BasicGameLogic.GetScoreLinePlane();
    }

    // Update is called once per frame
    void Update()
    {
        // The scoring branch and the movement branch are exclusive within a frame: at or below the
        // score line the qube moves, above it the qube scores.
        if (m_bEnable)
        {
            // 当这个qube到达落分的高度时，立刻开启打分流程
            if (transform.position.y > m_scoreLineObj.transform.position.y)
            {
                // 如果发射这个qube的时候就已经挂载了别的qube，则将挂载的qube开启打分流程
                if (m_carriedQubeNodeRoot != null)
                {
                    // Walks the whole list from the root, scoring each carried qube before the
                    // list is dropped.
                    CarriedQubeNode currentNode = m_carriedQubeNodeRoot;

                    currentNode.m_qube.Score();
                    while (currentNode.m_nextNode != null)
                    {
                        currentNode = currentNode.m_nextNode;
                        currentNode.m_qube.Score();
                    }

                    m_carriedQubeNodeRoot = null;
                    m_carriedQubeNodeCurrent = null;
                }
                // 开启自身的打分流程
                m_qubeObject.Score();
            }
            else
            {
                // 计算发射qube当前帧的升空速度
                float transY = CalcLaunchSpeed() * Time.deltaTime;
                // Carried qubes are moved by the same transY afterwards, so they keep their offset
                // from the launcher.
                transform.Translate(0, transY, 0);
                // 如果有挂载别的qube，则也更新它们的位置
                if (m_carriedQubeNodeRoot != null)
                {
                    UpdateCarriedQubeNodePos(m_carriedQubeNodeRoot, transY);
                }

                // 如果速度小于0，则开始下坠，当下坠到qube底部高度时，立刻停止
                if (m_EnergyProps.m_launchSpeed < 0)
                {
                    // Landing happens only while falling, when the qube drops below its table
                    // target height.
                    if (transform.position.y < m_qubeObject.m_qubeTableInfo.y_target)
                    {
                        // 停止qube升空
                        SetAllCarriedQubeStopDrop();

                        ClearCarriedQubeNodeList();

                        // Resetting energy makes speed zero, so a relaunch must call
                        // SetLaunchingPower again; it starts with no combos.
                        m_EnergyProps.Init();
                        m_comboTimes = 0;
                        m_qubeObject.StopDrop();
                        return;
                    }
                }

                // Scans the qubes in the same column, starting one row index below this qube's own
                // and stepping the index down by one until a slot is empty or a carried qube is
                // met.
                int x_idx = m_qubeObject.m_qubeTableInfo.x_idx;
                int y_idx = m_qubeObject.m_qubeTableInfo.y_idx - 1;
                // 这里的代码是为了找到连击的qube并挂载到发射qube上
                // 只要在纵轴方向下边挨着的qube都给找出来进行判定
                QubeObject checkedQube = BasicGameLogic.GetQubeByIndex(x_idx, y_idx);
                // Every status branch uses the same contact test: launcher top >= checked bottom.
                // With a half size of 0.5, a launcher at y 3.0 touches a qube at y 4.0, since 3.5
                // >= 3.5.
                while (checkedQube != null)
                {
                    // 挂载对象是还处于调整阶段的qube
                    if (checkedQube.m_qubeStatus == QubeObject.QubeStatus.COOLDOWN)
                    {
                        // 如果那个qube的下边给目前的qube挨上了，则立刻将它挂载到当前的发射qube上
                        // 目前规则：发射qube的下沿大于等于挂载qube的上沿，则开始挂载
                        if (transform.position.y + BasicGameLogic.HALF_QUBE_SIZE >= checkedQube.transform.position.y - BasicGameLogic.HALF_QUBE_SIZE)
                        {
                            // 立刻将那个qube置为发射状态
                            checkedQube.m_qubeStatus = QubeObject.QubeStatus.CARRIED;


                            // Points the picked-up qube back at this launcher before it joins the
                            // list.
                            checkedQube.gameObject.GetComponent<CarriedQube>().SetLaunchingQube(gameObject.GetComponent<QubeObject>());
                            // 开启那个qube的carriedQube组件
                            checkedQube.EnableCQComponent();
                            // 把被挂载的qube插入链表
                            InsertCarrideQube(checkedQube);
                            // 设置被挂载qube的位置
                            float dstY = transform.position.y + BasicGameLogic.QUBE_SIZE;
                            Vector3 dstPos = checkedQube.transform.position;
                            dstPos.y = dstY;
                            checkedQube.transform.position = dstPos;
                        }
                    }
                    // 被检查的qube是已经穿越分数线但是没被点击的qube
                    else if (checkedQube.m_qubeStatus == QubeObject.QubeStatus.DROP ||
                            checkedQube.m_qubeStatus == QubeObject.QubeStatus.NONE)
                    {
                        // 用目前下降的qube去判断这个qube是否接触到下者Qube
                        if (transform.position.y + BasicGameLogic.HALF_QUBE_SIZE >= checkedQube.transform.position.y - BasicGameLogic.HALF_QUBE_SIZE)
                        {
                            // 被挂载的qube打分
                            if (m_EnergyProps.m_launchSpeed > 0)
                            {
                                // While rising, a touched dropped qube is scored instead of
                                // carried, and it can cost one power.
                                checkedQube.Score();
                                DecreasePower();
                            }
                            else
                            {
                                // 立刻将那个qube置为发射状态
                                checkedQube.m_qubeStatus = QubeObject.QubeStatus.CARRIED;

                                checkedQube.gameObject.GetComponent<CarriedQube>().SetLaunchingQube(gameObject.GetComponent<QubeObject>());
                                // 开启那个qube的carriedQube组件
                                checkedQube.EnableCQComponent();

                                // While falling, a dropped qube is carried instead and given the
                                // cooldown qube's properties.
                                checkedQube.SetCoolDownQubeProp();

                                // 把被挂载的qube插入链表
                                InsertCarrideQube(checkedQube);
                                // 设置被挂载qube的位置
                                float dstY = gameObject.transform.position.y + BasicGameLogic.QUBE_SIZE;
                                Vector3 dstPos = checkedQube.transform.position;
                                dstPos.y = dstY;
                                checkedQube.transform.position = dstPos;
                            }
                        }
                    }
                    else if (checkedQube.m_qubeStatus == QubeObject.QubeStatus.LAUNCHING)
                    {
                        // A combo only happens while this qube is rising.
                        if (transform.position.y + BasicGameLogic.HALF_QUBE_SIZE >= checkedQube.transform.position.y - BasicGameLogic.HALF_QUBE_SIZE && m_EnergyProps.m_launchSpeed > 0)
                            Combo(checkedQube);
                    }
                    else if (checkedQube.m_qubeStatus == QubeObject.QubeStatus.CARRIED)
                    {
                        // A carried qube marks where another launcher's stack begins, so the scan
                        // stops there.
                        break;
                    }

                    // Pre-decrement moves the scan to the next row index before the lookup.
                    checkedQube = BasicGameLogic.GetQubeByIndex(x_idx, --y_idx);
                }
            }
        }
    }

    //	设置为运行状态
    public void Enable()
    {
        // The fire effect is parented to the qube so it moves with it; CalcLaunchSpeed destroys it
        // once the qube starts to fall.
        m_bEnable = true;
        Vector3 pos = gameObject.transform.position;
        launchFireGameObj = Instantiate(m_LaunchFirePrefab, pos, m_LaunchFirePrefab.transform.rotation) as GameObject;
        launchFireGameObj.transform.parent = gameObject.transform;
        SoundSystem.PlaySFX(launchSFX);

        // Power mode adds a one second effect on launch only; speed is set elsewhere.
        if (BasicGameLogic.ModesInfo[(int)BasicGameLogic.ModeType.POWER].isModeOn)
        {
            GameObject go = Instantiate(m_MegaLaunchFX, pos, Quaternion.Euler(90, 0, 0)) as GameObject;
            Destroy(go, 1f);
        }
    }
    //	设置为停止运行状态
    public void Disable()
    {
        m_bEnable = false;
    }

    /// <summary>
    /// Picks speed and power by mode. Power mode takes precedence, and the pyramid flag applies
    /// only while it is still set. In power mode and pyramid mode, initPower is fixed at 2 or 3,
    /// while the given value sets only currentPower. Combo uses initPower to rebuild power.
    /// </summary>
    public void SetLaunchingPower(int launchingPower)
    {
        if (BasicGameLogic.IsPowerMode())
        {
            m_EnergyProps.m_launchSpeed = m_fLannchInitSpeed * 6;
            m_EnergyProps.m_initPower = 2;
            m_EnergyProps.m_currentPower = launchingPower;
        }
        else if (!s_PyramidPower)
        {
            m_EnergyProps.m_launchSpeed = m_fLannchInitSpeed;
            m_EnergyProps.m_initPower = launchingPower;
            m_EnergyProps.m_currentPower = launchingPower;
        }
        else
        {
            m_EnergyProps.m_launchSpeed = m_fLannchInitSpeed * 7.5f;
            m_EnergyProps.m_initPower = 3;
            m_EnergyProps.m_currentPower = launchingPower;
        }
    }

    /// <summary>
    /// Sets a much faster launch. The flag clears itself after 0.2 seconds, so only a
    /// SetLaunchingPower call made within that window takes the pyramid branch.
    /// </summary>
    public void SetToPyramidLaunchingPower()
    {
        s_PyramidPower = true;
        m_EnergyProps.m_launchSpeed = m_fLannchInitSpeed * 15;
        m_EnergyProps.m_initPower = 20;
        m_EnergyProps.m_currentPower = 30;

        Invoke("DisablePyramidPower", 0.2f);
    }

    void DisablePyramidPower()
    {
        s_PyramidPower = false;
    }

    //	升power的函数
    public void IncreasePower()
    {
        // One unit of power per call, with no upper limit.
        m_EnergyProps.m_currentPower += 1;
    }
    //	泄power的函数
    public void DecreasePower()
    {
        // After two or more combos, touching dropped qubes no longer drains power.
        if (m_comboTimes < 2)
            m_EnergyProps.m_currentPower -= 1;
    }
    // 获取当前power值
    public float GetCurrentPower()
    {
        return m_EnergyProps.m_currentPower;
    }
    // 获取当前speed值
    public float GetCurrentSpeed()
    {
        return m_EnergyProps.m_launchSpeed;
    }
    //	增加Carried Unit
    public void IncreaseCarriedUnit()
    {
        // Changes only the counter that CalcLaunchSpeed uses as carried weight; the list itself is
        // untouched.
        m_EnergyProps.m_numQubeCarried += 1;
    }
    //	减去Carried Unit
    public void DecreaseCarriedUnit()
    {
        m_EnergyProps.m_numQubeCarried -= 1;
    }

    public float GetCurrentLaunchingSpeed()
    {
        return m_EnergyProps.m_launchSpeed;
    }

    // 插入Carrying的链表
    public void InsertCarrideQube(QubeObject carriedQube)
    {
        // Appends at the tail in O(1) by keeping a tail pointer; each insert also adds one carried
        // unit of weight.
        CarriedQubeNode carriedQubeNode = new CarriedQubeNode();

        carriedQubeNode.m_qube = carriedQube;
        // 如果不是第一次添加
        if (m_carriedQubeNodeCurrent != null)
        {
            // 上一个Node永远指向新插入的Node
            m_carriedQubeNodeCurrent.m_nextNode = carriedQubeNode;
            // 指针永远指向新插入的Node
            m_carriedQubeNodeCurrent = carriedQubeNode;
        }
        // 如果是第一次添加则将root节点和指针都指向第一个Node
        else
        {
            m_carriedQubeNodeRoot = carriedQubeNode;
            m_carriedQubeNodeCurrent = carriedQubeNode;
        }
        m_EnergyProps.m_numQubeCarried += 1;
    }

    // 移除Carrying的链表
    public void RemoveCarriedQube(QubeObject carriedQube)
    {
        // 就单纯从当前链表存储起来的数据来看，是没有这个数据的
        if (m_carriedQubeNodeRoot == null)
        {
            // An empty list has nothing to remove, so the call does nothing.
            return;
        }

        CarriedQubeNode currentNode = m_carriedQubeNodeRoot;
        // 如果头节点就是要被移除的就是头节点
        if (currentNode.m_qube == carriedQube)
        {
            // Removing the head clears its qube reference and moves the root to the second node.
            currentNode.m_qube = null;
            // The blocks behind the head stay carried.
            m_carriedQubeNodeRoot = currentNode.m_nextNode;
            currentNode.m_nextNode = null;

            // Emptying the list must also clear the tail, or the next insert would link onto a
            // detached node.
            if (m_carriedQubeNodeRoot == null)
                m_carriedQubeNodeCurrent = null;
        }
        // 头指点不是要去掉的节点
        else
        {
            // 防止链表里面只有头节点这一种情况
            while (currentNode.m_nextNode != null)
            {
                // Looks one node ahead so the node before a match can be relinked around it.
                CarriedQubeNode nextNode = currentNode.m_nextNode;
                // 如果从头指针指向的下一个有要被删除的节点
                if (nextNode.m_qube == carriedQube)
                {
                    nextNode.m_qube = null;
                    // A tail match is unlinked, so the previous node becomes the tail.
                    if (nextNode.m_nextNode != null)
                    {
                        currentNode.m_nextNode = nextNode.m_nextNode;
                    }
                    else
                    {
                        currentNode.m_nextNode = null;
                    }

                    break;
                }
                // If nothing matches, the walk ends on the tail and leaves the tail pointer as it
                // was.
                currentNode = currentNode.m_nextNode;
            }

            // 更新指针的位置
            if (currentNode.m_nextNode == null)
                m_carriedQubeNodeCurrent = currentNode;
        }
    }

    //	计算当前帧的speed
    float CalcLaunchSpeed()
    {
        // Power decays by the decline rate each second before it drives acceleration. Example:
        // power 5, decline 1, dt 0.02 gives 4.98.
        m_EnergyProps.m_currentPower -= m_fPowerDeclineRate * Time.deltaTime;
        // 根据carriedUnit数量与currentPower的关系重新设计的DeclineRate
        float changedSpeed = (m_EnergyProps.m_currentPower - m_EnergyProps.m_numQubeCarried * m_fCarriedQubeWeight) * m_fLaunchAccSpeedUnit * Time.deltaTime;
        // 如果combo过，则只用考虑当前的power
        if (m_comboTimes >= 2)
        {
            // After two combos the carried weight is ignored. With power 5 and unit 2 at dt 0.02,
            // the change is 0.2; with 2 carried of weight 1 and no such combos, it would be
            // (5-2)*2*0.02 = 0.12.
            changedSpeed = m_EnergyProps.m_currentPower * m_fLaunchAccSpeedUnit * Time.deltaTime;
        }

        m_EnergyProps.m_launchSpeed += changedSpeed;

        // 如果speed小于0.而且发射负担qube的动力消掉了，则开始减速
        if (m_EnergyProps.m_launchSpeed <= 0 && changedSpeed <= 0)
        {
            // The fire effect is removed once, the first frame the qube starts falling.
            if (launchFireGameObj)
            {
                Destroy(launchFireGameObj);
                launchFireGameObj = null;
            }
            // From then on, every frame clamps speed to the fixed fall speed, so the fall does not
            // speed up.
            m_EnergyProps.m_launchSpeed = -m_fLaunchDropSpeed;
            return -m_fLaunchDropSpeed;
        }
        return m_EnergyProps.m_launchSpeed;
    }

    // 根据自己的位置更新其余被挂载qube的坐标
    void UpdateCarriedQubeNodePos(CarriedQubeNode carriedQubeNode, float transY)
    {
        // Recursion stops at the first node whose qube is null, so nodes after it are not moved.
        if (carriedQubeNode.m_qube != null)
        {
            // 先位移
            carriedQubeNode.m_qube.gameObject.transform.Translate(0, transY, 0);

            if (carriedQubeNode.m_nextNode != null)
            {
                UpdateCarriedQubeNodePos(carriedQubeNode.m_nextNode, transY);
            }
        }
    }

    // 设置carried的所有qube为停止状态
    public void SetAllCarriedQubeStopDrop()
    {
        if (m_carriedQubeNodeRoot != null)
        {
            // Calls StopDrop on the root's qube and on each later node's non-null qube; if the
            // root's qube is null, no node is stopped.
            CarriedQubeNode currentNode = m_carriedQubeNodeRoot;
            if (currentNode.m_qube != null)
            {
                currentNode.m_qube.StopDrop();

                while (currentNode.m_nextNode != null)
                {
                    currentNode = currentNode.m_nextNode;
                    if (currentNode.m_qube != null)
                        currentNode.m_qube.StopDrop();
                }
            }


        }
    }

    //	爆链表
    public void ClearCarriedQubeNodeList()
    {
        if (m_carriedQubeNodeRoot != null)
        {
            // Clears every node's qube reference, then drops the root and tail. The carried-unit
            // counter is left as it is.
            CarriedQubeNode currentNode = m_carriedQubeNodeRoot;
            currentNode.m_qube = null;

            while (currentNode.m_nextNode != null)
            {
                currentNode = currentNode.m_nextNode;
                currentNode.m_qube = null;
            }
            m_carriedQubeNodeRoot = null;
            m_carriedQubeNodeCurrent = null;
        }
    }

    //	连击
    public void Combo(QubeObject comboObj)
    {
        // The combo count becomes this launcher's count plus one plus the other launcher's count.
        // Example: 0 here and 1 there gives 2.
        m_comboTimes++;
        Debug.Log(m_comboTimes);

        m_comboTimes += comboObj.GetComponent<LaunchingQube>().m_comboTimes;

        if (GlobalConfigObject.GetVibration() == 1)
        {
        }

        // Bonus numbering continues from the current tail qube. A tail bonus of 3 gives the combo
        // qube 4 and its carried qubes 5, 6 and so on.
        int bonusPoint = 0;
        if (m_carriedQubeNodeCurrent != null && m_carriedQubeNodeCurrent.m_qube != null)
            bonusPoint = m_carriedQubeNodeCurrent.m_qube.GetBonusPoint();

        // 立刻将comboObj上移
        // 目前策略是直接依照挂载qube的数量高度进行设置
        float comboHeight = gameObject.transform.position.y;
        // New qubes stack one QUBE_SIZE above the current tail qube, or above the launcher itself
        // if nothing is carried.
        if (m_carriedQubeNodeCurrent != null && m_carriedQubeNodeCurrent.m_qube != null)
        {
            comboHeight = m_carriedQubeNodeCurrent.m_qube.transform.position.y;
        }


        // 立刻将那个qube置为发射状态
        comboObj.m_qubeStatus = QubeObject.QubeStatus.CARRIED;


        comboObj.GetComponent<CarriedQube>().SetLaunchingQube(gameObject.GetComponent<QubeObject>());
        // 把被挂载的qube插入链表
        InsertCarrideQube(comboObj);
        comboObj.SetBonusPoint(++bonusPoint);
        // 设置被挂载qube的位置
        comboHeight += BasicGameLogic.QUBE_SIZE;
        Vector3 dstPos = comboObj.transform.position;
        dstPos.y = comboHeight;
        comboObj.transform.position = dstPos;

        // 顺便把被连击的好儿子也瓜分了
        LaunchingQube comboObjLaunching = comboObj.GetComponent<LaunchingQube>();
        if (comboObjLaunching != null && comboObjLaunching.m_carriedQubeNodeRoot != null)
        {
            CarriedQubeNode comboObjCarriedNode = comboObjLaunching.m_carriedQubeNodeRoot;
            if (comboObjCarriedNode.m_qube != null)
            {
                // Re-points each of the other launcher's carried qubes to this launcher and
                // appends them in their original order above the combo qube.
                comboObjCarriedNode.m_qube.GetComponent<CarriedQube>().SetLaunchingQube(gameObject.GetComponent<QubeObject>());
                InsertCarrideQube(comboObjCarriedNode.m_qube);

                // 设置被挂载qube的位置
                comboObjCarriedNode.m_qube.SetBonusPoint(++bonusPoint);
                comboHeight += BasicGameLogic.QUBE_SIZE;
                dstPos = comboObjCarriedNode.m_qube.transform.position;
                dstPos.y = comboHeight;
                comboObjCarriedNode.m_qube.transform.position = dstPos;

                while (comboObjCarriedNode.m_nextNode != null)
                {
                    comboObjCarriedNode = comboObjCarriedNode.m_nextNode;
                    if (comboObjCarriedNode.m_qube != null)
                    {
                        comboObjCarriedNode.m_qube.GetComponent<CarriedQube>().SetLaunchingQube(gameObject.GetComponent<QubeObject>());
                        InsertCarrideQube(comboObjCarriedNode.m_qube);

                        // 设置被挂载qube的位置
                        comboObjCarriedNode.m_qube.SetBonusPoint(++bonusPoint);
                        comboHeight += BasicGameLogic.QUBE_SIZE;
                        dstPos = comboObjCarriedNode.m_qube.transform.position;
                        dstPos.y = comboHeight;
                        comboObjCarriedNode.m_qube.transform.position = dstPos;
                    }
                }
            }
        }

        // Empties the other launcher's list so its qubes are only held by this list.
        comboObjLaunching.ClearCarriedQubeNodeList();
        // 开启那个qube的carriedQube组件
        comboObj.EnableCQComponent();

        // The speeds add, so a combo can jump the climb speed at once.
        m_EnergyProps.m_launchSpeed += comboObjLaunching.GetCurrentLaunchingSpeed();

        // Power is rebuilt rather than added to. Example: initPower 2, bonus 1.5 and comboTimes 2
        // give 2*1.5*2*2 = 12.
        m_EnergyProps.m_currentPower = m_EnergyProps.m_initPower * m_fComboPowerBonus * 2 * m_comboTimes;

        if (m_comboTimes == 1)
        {
            // The first combo tints the launch fire orange. Two or more tint it a deeper red and
            // spawn the stronger effect, placed at the first carried qube.
            launchFireGameObj.gameObject.renderer.material.SetColor("_TintColor", new Color(1f, 0.42352f, 0f));

            if (m_ComboFX)
            {
                GameObject go = Instantiate(m_ComboFX, m_carriedQubeNodeRoot.m_qube.transform.position, Quaternion.Euler(90, 0, 0)) as GameObject;

                Destroy(go, 1f);
            }
        }
        else if (m_comboTimes >= 2)
        {
            launchFireGameObj.gameObject.renderer.material.SetColor("_TintColor", new Color(1.0f, 0.12549f, 0));

            if (m_ComboFXPlus)
            {
                GameObject go = Instantiate(m_ComboFXPlus, m_carriedQubeNodeRoot.m_qube.transform.position, Quaternion.Euler(90, 0, 0)) as GameObject;
                Destroy(go, 1f);
            }
        }


        // The global counter rises by one per call, even when the other launcher's combos were
        // merged in.
        BasicGameLogic.AddComboTimes(1);
        SoundSystem.PlaySFX(comboSFX);
    }
}
