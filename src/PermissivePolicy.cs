/// <summary>
/// Achievement data whose hero-availability check returns true unconditionally.
/// </summary>
public class PermissivePolicy : AchievementData
{
	public PermissivePolicy(int id, DataReader reader)
		: base(id, reader)
	{
	}

	public override bool IsHeroAvailable()
	{
		return true;
	}
}
