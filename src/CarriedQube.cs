/*
 * Drives a qube that rides on a launching qube. While enabled, each frame it scans the qubes at
 * lower y indices in its column and reacts to each one its top edge reaches. Cooled-down qubes are
 * chained on as carried qubes, linked to the same launcher. Dropped or idle qubes are also chained
 * on when the launch has no upward speed; with speed they are scored and cost launch power.
 * Launching qubes trigger a combo. LateUpdate scores this qube and unlinks it once it rises past
 * the score line.
 */
using UnityEngine;

public class CarriedQube : MonoBehaviour
{
    /// <summary>
    /// Set through SetLaunchingQube; Update does nothing while it is null.
    /// </summary>
    QubeObject m_launchingQubeObj     = null;
    QubeObject m_qubeObject           = null;

    GameObject m_scoreLineObj = null;
    bool m_bEnable;
    
    void Awake()
    {
        m_launchingQubeObj = null;
        m_bEnable = false;
    }

    void Start()
    {
        m_qubeObject        = gameObject.GetComponent<QubeObject>();
        m_scoreLineObj      = BasicGameLogic.GetScoreLinePlane();
    }

    void Update()
    {
        if (m_bEnable)
        {
            if (m_launchingQubeObj == null) return;

            LaunchingQube launchingQubeSc = m_launchingQubeObj.GetComponent<LaunchingQube>();
            if (launchingQubeSc == null) return;

            float speed = launchingQubeSc.GetCurrentLaunchingSpeed();
            int x_idx = m_qubeObject.m_qubeTableInfo.x_idx;
            // The scan starts one index below this qube's y_idx and keeps decreasing; a qube
            // picked up there is snapped one QUBE_SIZE above this one.
            int y_idx = m_qubeObject.m_qubeTableInfo.y_idx-1;

            QubeObject _qubeObj = BasicGameLogic.GetQubeByIndex(x_idx, y_idx);
            while(_qubeObj != null)
            {
                if (	QubeObject.QubeStatus.COOLDOWN == _qubeObj.m_qubeStatus)
                {
                    // The overlap test holds when the centres are at most two HALF_QUBE_SIZE
                    // apart. For example, with HALF_QUBE_SIZE 0.5, centres at 3.0 and 3.9 touch
                    // while 3.0 and 4.1 do not.
                    if (	m_qubeObject.transform.position.y + BasicGameLogic.HALF_QUBE_SIZE >= 
						    _qubeObj.transform.position.y - BasicGameLogic.HALF_QUBE_SIZE )
					{
					_qubeObj.m_qubeStatus = QubeObject.QubeStatus.CARRIED;
                        _qubeObj.GetComponent<CarriedQube>().SetLaunchingQube(m_launchingQubeObj);
                        _qubeObj.EnableCQComponent();
                        launchingQubeSc.InsertCarrideQube(_qubeObj);
					Vector3 pos = _qubeObj.transform.position;
					pos.y = m_qubeObject.transform.position.y + BasicGameLogic.QUBE_SIZE;
					_qubeObj.transform.position = pos;
                    }
                }
                else if (	QubeObject.QubeStatus.DROP == _qubeObj.m_qubeStatus || 
                            QubeObject.QubeStatus.NONE == _qubeObj.m_qubeStatus) 
                {
                    if (	m_qubeObject.transform.position.y + BasicGameLogic.HALF_QUBE_SIZE >= 
						    _qubeObj.transform.position.y - BasicGameLogic.HALF_QUBE_SIZE)
					{
					// Any positive launch speed breaks through the qube for score; zero or
					// negative speed picks it up instead.
					if(0<speed)
					{
						_qubeObj.Score();
						launchingQubeSc.DecreasePower();
					}
					else
					{
					    _qubeObj.m_qubeStatus = QubeObject.QubeStatus.CARRIED;
                        _qubeObj.GetComponent<CarriedQube>().SetLaunchingQube(m_launchingQubeObj);
                        _qubeObj.EnableCQComponent();
                            _qubeObj.SetCoolDownQubeProp();
                        launchingQubeSc.InsertCarrideQube(_qubeObj);
					    Vector3 pos = _qubeObj.transform.position;
					    pos.y = m_qubeObject.transform.position.y + ( BasicGameLogic.QUBE_SIZE);
					    _qubeObj.transform.position = pos;
				    }
			    }
                }
                else if (QubeObject.QubeStatus.LAUNCHING == _qubeObj.m_qubeStatus)
                {
                    if (m_qubeObject.transform.position.y + BasicGameLogic.HALF_QUBE_SIZE >=
                        _qubeObj.transform.position.y - BasicGameLogic.HALF_QUBE_SIZE && speed > 0.0f)
                    {
                        launchingQubeSc.Combo(_qubeObj);
                    }
                }
                else if (QubeObject.QubeStatus.CARRIED == _qubeObj.m_qubeStatus)
                {
                    // The walk stops at the first carried qube it meets; nothing beyond it is
                    // checked.
                    break;
                }
                _qubeObj = BasicGameLogic.GetQubeByIndex(x_idx, --y_idx);
            }
        }
    }

    void LateUpdate()
    {
        if (m_bEnable)
        {
            // m_launchingQubeObj must be set while enabled, since it is dereferenced here without
            // a null check; removal from the launcher's list comes before Score.
            if (m_qubeObject.transform.position.y > m_scoreLineObj.transform.position.y)
            {
                LaunchingQube launchingQubeSc = m_launchingQubeObj.GetComponent<LaunchingQube>();
                launchingQubeSc.RemoveCarriedQube(m_qubeObject);

                m_qubeObject.Score();
            }
        }
    }

    public void Enable()
    {
        m_bEnable = true;
    }

    public void Disable()
    {
        m_bEnable = false;
    }

    public void SetLaunchingQube(QubeObject launchingQubeObj)
    {
        m_launchingQubeObj = launchingQubeObj;
    }

    public QubeObject GetLaunchingQube()
    {
        return m_launchingQubeObj;
    }
}
