/*
 * Keeps two line lists and rebuilds the whole text mesh after every change. Initialize must run
 * first, since it binds the Action whose state WriteState and ReadState carry after the log lines.
 */
using System.Collections.Generic;
using UnityEngine;
using Extensions;

/// <summary>The battle log: the lines of this turn and of the turn before. Its save block also carries the playing Action's state.</summary>
public class LogScreen : MonoBehaviour {
	public tk2dTextMesh v_Text;

	private Action m_Action;
	private List<string> m_OldTurn = new List<string>();
	private List<string> m_NewTurn = new List<string>();

	public void Initialize(Action action) {
		m_Action = action;
		m_OldTurn.Clear();
		m_NewTurn.Clear();
		Refresh();
	}

	public void Add(string line) {
		m_NewTurn.Add(line);
		Refresh();
	}

	public void NewTurn() {
		// Lines older than the previous turn are dropped here.
		m_OldTurn = m_NewTurn;
		m_NewTurn = new List<string>();
		Refresh();
	}

	public void WriteState(BattleWriter w) {
		// The order is old turn then new turn, each as a count followed by its lines, then the
		// Action; ReadState must consume exactly this order.
		foreach (List<string> turn in new[] { m_OldTurn, m_NewTurn }) {
			w.Write(turn.Count);
			foreach (string line in turn) w.Write(line);
		}
		m_Action.WriteState(w);
	}

	public void ReadState(DataReader r) {
		foreach (List<string> turn in new[] { m_OldTurn, m_NewTurn }) {
			turn.Clear();
			for (int n = r.ReadInt(); n > 0; n--) turn.Add(r.ReadString());
		}
		m_Action.ReadState(r);
		Refresh();
	}

	private void Refresh() {
		if (m_OldTurn.Count + m_NewTurn.Count == 0) {
			v_Text.SetText(this.Translate(ET.Logscreen_Empty));
			return;
		}
		string s = this.Translate(ET.Logscreen_NewTurn);
		foreach (string line in m_NewTurn) s += "\n" + line;
		// The new turn is listed first; the old-turn header appears only when that list has lines.
		if (m_OldTurn.Count > 0) s += "\n" + this.Translate(ET.Logscreen_OldTurn);
		foreach (string line in m_OldTurn) s += "\n" + line;
		v_Text.SetText(s);
	}
}
