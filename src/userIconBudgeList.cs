using System.Collections.Generic;
using zenlara;

/// <summary>
/// userInfo keeps one instance of this list, so a reply merges into it: each entry replaces the
/// one of the same iconType, and types not sent keep their counts.
/// </summary>
public class userIconBudgeList : JSonBasedList<userIconBudge> {
	public userIconBudgeList() : base("userIconBudgeList") {
	}

	public override bool ParseJSON(JSONObject json) {
		List<userIconBudge> old = new List<userIconBudge>(this);
		if (!base.ParseJSON(json)) {
			return false;
		}
		foreach (userIconBudge o in old) {
			if (!Exists(i => i.iconType == o.iconType)) {
				Add(o);
			}
		}
		return true;
	}
};
