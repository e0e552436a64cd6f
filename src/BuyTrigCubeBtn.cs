/*
 * Handles the shop toggle for the trigger cube item (ID 4, cost 1000 by default), with the same
 * flow as BuyPowCubeBtn. Start looks up the shared on/off sprites by name, so they must exist in
 * the scene. Update keeps the grey or valid look current and passes mouse clicks on this collider
 * to Touched. Touched charges or refunds the cost and tells BuyCubesLogic which item changed.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuyTrigCubeBtn : MonoBehaviour
{
    public Camera uiCamera;
    public BuyCubesLogic BCL;
    public AudioClip pressSFX;
    public int expCubeID = 4;
    public int cubeCost = 1000;
    /// <summary>
    /// Shared by all instances and assigned only in Start; On, Off, Vaild and Invaild use them
    /// without checks.
    /// </summary>
    static GameObject m_triggerCubeOn = null;
    static GameObject m_triggerCubeOff = null;
    public List<Texture2D> JPMat;
    private Color m_invalidColor;
    private Color m_validColor;

    void Start()
    {
        if (PlayerPrefs.HasKey("DailyPassEXP"))
        {
            CheckisFree();
        }
        m_triggerCubeOn = GameObject.Find("triggerCubeOn_ex2D");
        m_triggerCubeOn.renderer.enabled = false;

        m_triggerCubeOff = GameObject.Find("triggerCubeOff_ex2D");
        m_triggerCubeOff.renderer.enabled = true;

        m_invalidColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        m_validColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);

        if (GlobalConfigObject.GetNumCubes() < cubeCost)
            Invaild();
    }

    /// <summary>
    /// Adding two days to both sides of each comparison leaves the result unchanged. The cost drops
    /// to 0 when now &lt; pass end &lt; now + 1 day, so a pass ending in 6 hours makes the item
    /// free.
    /// </summary>
    private void CheckisFree()
    {
        System.DateTime endTime = GlobalConfigObject.GetDailyPassEndTime();
        endTime = GlobalConfigObject.GetDailyPassEndTime().AddDays(2.0);
        System.DateTime startTime = endTime.AddDays(-1.0);
        if (System.DateTime.Compare(endTime,System.DateTime.UtcNow.AddDays(2.0)) > 0)
        {
            if (System.DateTime.Compare(startTime, System.DateTime.UtcNow.AddDays(2.0)) < 0)
            {
                cubeCost = 0;
            }
        }
    }

    void Update()
    {
        if (FadeInOut.IsFade()) return;

        // Once three other items are held, this item can't be picked, and the early return also
        // skips click handling.
        if (GlobalConfigObject.GetPurchasedCubeID().Count == 3
           && !GlobalConfigObject.GetPurchasedCubeID().Contains(expCubeID))
        {
            Invaild();
            return;
        }
        Vaild();
        // Unaffordable items are greyed, but unlike the case above, clicks still reach Touched,
        // which then shows the mask.
        if (BCL.GetNumCubes() < cubeCost)
        {
            Invaild();
        }

        if (BCL.Blocked)
            return;

        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                BuyTrigCubeBtn btn = hit.collider.GetComponent<BuyTrigCubeBtn>();
                if (btn)
                {
                    btn.Touched();
                }
            }
        }


    }

    public void Touched()
    {

		Debug.Log("Trigger");
		if(BCL.GetNumCubes()<cubeCost && !GlobalConfigObject.GetPurchasedCubeID().Contains(expCubeID))
        {
            BCL.ShowMask();
            return;
        }

        // The purchase branch lights the On sprite and deducts the cost. The else branch restores
        // the Off sprite, refunds the same cost, and passes ChangeInfo an extra leading 0
        // argument.
        if (!GlobalConfigObject.GetPurchasedCubeID().Contains(expCubeID))
        {
            On();
            GlobalConfigObject.SetPurchasedCubeID(expCubeID);
            BuyCubesLogic.DecreaseCubes(cubeCost);
            BCL.ChangeInfo(expCubeID);
        }
        else
        {
            Off();
            GlobalConfigObject.SetPurchasedCubeID(expCubeID);
            BuyCubesLogic.IncreaseCubes(cubeCost);
            BCL.ChangeInfo(0, expCubeID);
        }
        SoundSystem.PlaySFX(pressSFX);
    }

    public void On()
    {
        m_triggerCubeOn.renderer.enabled = true;
        m_triggerCubeOff.renderer.enabled = false;
    }

    public void Off()
    {
        m_triggerCubeOn.renderer.enabled = false;
        m_triggerCubeOff.renderer.enabled = true;
    }

    public void Vaild()
    {
        m_triggerCubeOff.GetComponent<exSprite>().color = m_validColor;
        m_triggerCubeOff.transform.localPosition = new Vector3(0, 0, 1);
    }
    public void Invaild()
    {
        m_triggerCubeOff.GetComponent<exSprite>().color = m_invalidColor;
        m_triggerCubeOff.transform.localPosition = new Vector3(0, 0, -201);
    }
}
