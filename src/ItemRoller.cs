/// <summary>Chances and weights that decide which kind of item a loot roll gives.</summary>
public class ItemRoller {

	/// <summary>
	/// The three chances are percentages, each passed to RandomSource.RollChance.
	/// </summary>
	private int		m_ActiveChance;
	private int		m_MaterialChance;
	private int		m_PassiveChance;
	private int[]	m_ActiveTypeWeights;
	private int[]	m_ElementWeights;
	private int[]	m_PassiveTypeWeights;

	/// <summary>
	/// Reads the three chances, then three weight tables. Their lengths come from the enums, not
	/// from the data.
	/// </summary>
	public ItemRoller( DataReader reader ) {
		m_ActiveChance = reader.ReadInt();
		m_MaterialChance = reader.ReadInt();
		m_PassiveChance = reader.ReadInt();
		m_ActiveTypeWeights = ReadWeights( reader, (int)eItemActiveTypes.COUNT );
		// Covers every element value up to and including Leviathan. Adding an enum member changes
		// how many ints are read and shifts the rest of the record.
		m_ElementWeights = ReadWeights( reader, (int)eElements.Leviathan + 1 );
		m_PassiveTypeWeights = ReadWeights( reader, (int)eItemPassiveTypes.COUNT );
	}

	private static int[] ReadWeights( DataReader reader, int inCount ) {
		int[] weights = new int[inCount];
		for ( int i = 0; i < inCount; ++i ) {
			weights[i] = reader.ReadInt();
		}
		return weights;
	}

	//chances are in percent; type and element are only set when the roll succeeds
	public bool RollActive( ref eItemActiveTypes type, ref eElements element, ref bool useMaterial ) {
		if ( !RandomSource.RollChance( m_ActiveChance ) ) {
			return false;
		}
		// The element weights are shared with RollPassive. Material is a separate percent roll
		// made after the type and element.
		type = (eItemActiveTypes)RandomSource.WeightedIndex( m_ActiveTypeWeights );
		element = (eElements)RandomSource.WeightedIndex( m_ElementWeights );
		useMaterial = RandomSource.RollChance( m_MaterialChance );
		return true;
	}

	public bool RollPassive( ref eItemPassiveTypes type, ref eElements element ) {
		// A failed roll leaves all ref arguments as the caller passed them.
		if ( !RandomSource.RollChance( m_PassiveChance ) ) {
			return false;
		}
		type = (eItemPassiveTypes)RandomSource.WeightedIndex( m_PassiveTypeWeights );
		element = (eElements)RandomSource.WeightedIndex( m_ElementWeights );
		return true;
	}
}
