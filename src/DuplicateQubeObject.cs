/// <summary>
/// Duplicate cube: a tap recolours every idle normal cube to the colour it shows.
/// </summary>
public class DuplicateQubeObject : ColourSwitchQube
{
    public int GetCurDuplicateID()
    {
        return m_curID;
    }
}
