/*
 * Builds the help popup's status-effect table and its attribute and derived-stat label lists.
 * Refresh clears four parallel text meshes (tick count, icon, name, description) and appends
 * exactly one line to each per entry, so the columns stay row-aligned. It then commits them, fills
 * the two translated label lists and calls the base Refresh.
 */
using System.Collections.Generic;
using Extensions;
using UnityEngine;
public class PopupHelp : Popup
{
	public tk2dTextMesh v_TextMesh_StatusEffects_Ticks;
	public tk2dTextMesh v_TextMesh_StatusEffects_StatusIcons;
	public tk2dTextMesh v_TextMesh_StatusEffects_StatusNames;
	public tk2dTextMesh v_TextMesh_StatusEffects_Texts;
	public tk2dTextMesh v_TextMesh_Attributes;
	public tk2dTextMesh v_TextMesh_Derived;
	public override void Refresh()
	{
		v_TextMesh_StatusEffects_Ticks.text = string.Empty;
		v_TextMesh_StatusEffects_StatusIcons.text = string.Empty;
		v_TextMesh_StatusEffects_StatusNames.text = string.Empty;
		v_TextMesh_StatusEffects_Texts.text = string.Empty;
		// Fixed display order of effects; each COUNT entry is not an effect but a group separator
		// that becomes a blank row in all four columns.
		List<eStatusEffects> list = new List<eStatusEffects>();
		list.Add(eStatusEffects.Burning);
		list.Add(eStatusEffects.Poisoned);
		list.Add(eStatusEffects.Bleeding);
		list.Add(eStatusEffects.Infested);
		list.Add(eStatusEffects.COUNT);
		list.Add(eStatusEffects.Hard);
		list.Add(eStatusEffects.Soft);
		list.Add(eStatusEffects.Witty);
		list.Add(eStatusEffects.Dull);
		list.Add(eStatusEffects.COUNT);
		list.Add(eStatusEffects.Blessed);
		list.Add(eStatusEffects.Sick);
		list.Add(eStatusEffects.Frenzied);
		list.Add(eStatusEffects.COUNT);
		list.Add(eStatusEffects.Concealed);
		list.Add(eStatusEffects.Cursed);
		list.Add(eStatusEffects.COUNT);
		list.Add(eStatusEffects.Stunned);
		list.Add(eStatusEffects.Confused);
		list.Add(eStatusEffects.Barreled);
		// Starts at 1, so value 0 is never added; any effect from 1 to COUNT-1 not already listed
		// is appended after the last group in enum order.
		for (int i = 1; i < (int)eStatusEffects.COUNT; i++)
		{
			if (!list.Contains((eStatusEffects)i))
			{
				list.Add((eStatusEffects)i);
			}
		}
		for (int j = 0; j < list.Count; j++)
		{
			eStatusEffects statusEffect = list[j];
			// A separator adds a newline to every column so later rows stay aligned.
			if (statusEffect == eStatusEffects.COUNT)
			{
				v_TextMesh_StatusEffects_Ticks.text += "\n";
				v_TextMesh_StatusEffects_StatusIcons.text += "\n";
				v_TextMesh_StatusEffects_StatusNames.text += "\n";
				v_TextMesh_StatusEffects_Texts.text += "\n";
				continue;
			}
			StatusEffectInfo statusEffectInfo = StatusEffectLookup.GetInfo(statusEffect);
			int ticks = statusEffectInfo.Ticks;
			// Effects with no ticks get an empty tick cell, but the newline below is still added
			// so the row count matches the other columns.
			if (ticks > 0)
			{
				v_TextMesh_StatusEffects_Ticks.text = v_TextMesh_StatusEffects_Ticks.text + StatusEffectFormatter.TickIcon() + "|" + ticks;
			}
			v_TextMesh_StatusEffects_Ticks.text += "\n";
			v_TextMesh_StatusEffects_StatusIcons.text = v_TextMesh_StatusEffects_StatusIcons.text + StatusEffectFormatter.Icon(statusEffect) + "\n";
			v_TextMesh_StatusEffects_StatusNames.text = v_TextMesh_StatusEffects_StatusNames.text + statusEffectInfo.DisplayName + "\n";
			v_TextMesh_StatusEffects_Texts.text = v_TextMesh_StatusEffects_Texts.text + ":|" + statusEffectInfo.Description + "\n";
		}
		// Commit after all appends applies the accumulated text to each mesh.
		v_TextMesh_StatusEffects_Ticks.Commit();
		v_TextMesh_StatusEffects_StatusIcons.Commit();
		v_TextMesh_StatusEffects_StatusNames.Commit();
		v_TextMesh_StatusEffects_Texts.Commit();
		// Five attribute labels, one per line; the derived list below has six.
		v_TextMesh_Attributes.SetText(this.Translate(ET.GUI_HL_T_Heroes_AttributesLIF) + "\n" + this.Translate(ET.GUI_HL_T_Heroes_AttributesSTR) + "\n" + this.Translate(ET.GUI_HL_T_Heroes_AttributesDEX) + "\n" + this.Translate(ET.GUI_HL_T_Heroes_AttributesINT) + "\n" + this.Translate(ET.GUI_HL_T_Heroes_AttributesFAI));
		v_TextMesh_Derived.SetText(this.Translate(ET.GUI_HL_T_Heroes_DerivedPWR) + "\n" + this.Translate(ET.GUI_HL_T_Heroes_DerivedACC) + "\n" + this.Translate(ET.GUI_HL_T_Heroes_DerivedMAG) + "\n" + this.Translate(ET.GUI_HL_T_Heroes_DerivedSPR) + "\n" + this.Translate(ET.GUI_HL_T_Heroes_DerivedDefPhy) + "\n" + this.Translate(ET.GUI_HL_T_Heroes_DerivedDefMag));
		base.Refresh();
	}
}
