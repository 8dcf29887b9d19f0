/*
 * Named list of stagePartner entries, with no extra lookups.
 */
using UnityEngine;
using zenlara;

public class stagePartnerList : JSonBasedList<stagePartner> {
	public stagePartnerList() : base("stagePartnerList") { 
	}
};
