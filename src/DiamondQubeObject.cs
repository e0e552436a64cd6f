/// <summary>
/// Trigger cube: a tap collects every idle cube of the colour it shows.
/// </summary>
public class DiamondQubeObject : ColourSwitchQube
{
    public int GetCurDiamondID()
    {
        return m_curID;
    }
}
