/// <summary>
/// The mode indices of ModesInfo and the build index of the title menu.
/// </summary>
public partial class BasicGameLogic
{
    public enum ModeType
    {
        POWER,
        FREEZE,
        BULLETTIME,
        DOUBLE_SCORE
    }

    public enum LEVELS
    {
        LEVEL_MENU = 1
    }
}
