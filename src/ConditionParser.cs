// Reads the conditions file, one rule a line: "<part> : hide <object>" (an original piece of the car or another part) or "<part> : disable <button>", in force while the part is fitted.
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

public static class ConditionParser
{
	class Rule
	{
		public string part;
		public bool disable;
		public string target;
	}

	static List<Rule> _rules = new List<Rule>();
	static List<string> _fittedParts = new List<string>();

	public static void Deserialize(string text)
	{
		_rules = new List<Rule>();
		_fittedParts = new List<string>();

		StringReader reader = new StringReader(text);
		string s;
		while ((s = reader.ReadLine()) != null)
		{
			if (s.Trim() == string.Empty)
				continue;

			Match match = Regex.Match(s, @"(.+?)\s*:\s*(hide|disable)\s+(.+)");
			if (match.Success)
			{
				_rules.Add(new Rule() { part = match.Groups[1].Value.Trim(), disable = match.Groups[2].Value == "disable", target = match.Groups[3].Value.Trim() });
			}
			else
			{
				Debug.LogWarning("Couldn't deduce condition from line: " + s);
			}
		}
	}

	// From the parts fitted at the last fix-up
	public static bool ShouldBeDisabled(string buttonName)
	{
		return Applies(true, buttonName);
	}

	// Each original piece that a rule names shows unless a fitted part hides it
	public static void FixUpOriginals(CarBuilderController cbc)
	{
		TakeFittedParts(cbc);
		Transform car = cbc._car.transform.Find("Tordavik 208 Full");
		foreach (Rule rule in _rules)
		{
			Transform original = rule.disable ? null : car.Find(rule.target);
			if (original != null)
				original.gameObject.active = !Applies(false, rule.target);
		}
	}

	// Each fitted part's model shows unless another fitted part hides it
	public static void FixUpMeshes(CarBuilderController cbc)
	{
		TakeFittedParts(cbc);
		foreach (CarBuilderController.PartEntry pe in cbc._parts)
		{
			foreach (CarBuilderController.PartMesh pm in pe._currentPrefabs)
			{
				if (pm._instantiatedPrefab != null)
					pm._instantiatedPrefab.active = !Applies(false, pm.name);
			}
		}
	}

	static bool Applies(bool disable, string target)
	{
		return _rules.Exists(r => r.disable == disable && r.target == target && _fittedParts.Contains(r.part));
	}

	static void TakeFittedParts(CarBuilderController cbc)
	{
		_fittedParts = new List<string>();
		foreach (CarBuilderController.PartEntry pe in cbc._parts)
		{
			foreach (CarBuilderController.PartMesh pm in pe._currentPrefabs)
				_fittedParts.Add(pm.name);
		}
	}
}
