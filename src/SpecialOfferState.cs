/*
 * Outcomes recorded for a special offer; their order alone sets their values.
 */
using UnityEngine;

public enum SpecialOfferState
{
	Shown,
	Skipped,
	Purchased,
}
