/*
 * Named list of DistIosPurchaseResult entries, with a lookup by receipt string.
 */
using UnityEngine;
using System;
using zenlara;

public class DistIosPurchaseResultList : JSonBasedList<DistIosPurchaseResult> {
	public DistIosPurchaseResultList(): base( "DistIosPurchaseResultList" ) {
	}

	// ==========================================================================
	public DistIosPurchaseResult FindByReceipt( string receipt ) {
		// Ordinal, case-sensitive comparison; a stored entry with a null receipt makes this throw.
		return Find( (i) => i.receipt.Equals(receipt) );
	}
}
