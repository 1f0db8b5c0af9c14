/*
 * Counts per int key, kept in a list that grows on demand and is saved and loaded as one int list.
 */
using System.Collections.Generic;

/// <summary>A count per int key.</summary>
public class TallyBook {
	public List<int> Counts;

	public TallyBook() {
		Counts = new List<int>();
	}

	public TallyBook(DataReader r) {
		Counts = r.ReadIntList();
	}

	public void Save(BattleWriter w) {
		w.WriteIntList(Counts);
	}

	public void Add(int key) {
		// Pads with zeros up to the key, so key 3 on an empty list gives [0,0,0,1].
		while (Counts.Count <= key) {
			Counts.Add(0);
		}
		Counts[key]++;
	}
}
