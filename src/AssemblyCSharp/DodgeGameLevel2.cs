/// <summary>
/// 有两种敌人的一关
/// </summary>
public class DodgeGameLevel2 : DodgeGameLevel
{
    public void SetSpecies(int species)
    {
    }
}
