using UnityEngine;

/// <summary>
/// Kept for the whole run; tells the title whether the cash-play tournament service is there.
/// </summary>
public class CashPAgent : MonoBehaviour
{
    public static CashPAgent Instance;

    public bool HasCashplay
    {
        get { return Cashplay.Client.IsAvailable; }
    }

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(this);
    }
}
