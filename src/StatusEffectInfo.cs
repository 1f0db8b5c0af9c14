/// <summary>One status effect record: its duration in ticks, name and description.</summary>
public class StatusEffectInfo {

	public int		Ticks;
	public string	DisplayName;
	public string	Description;

	public StatusEffectInfo( DataReader reader ) {
		Ticks = reader.ReadInt();
		DisplayName = GameSettings.ReadString( reader );
		Description = GameSettings.ReadString( reader );
	}
}
